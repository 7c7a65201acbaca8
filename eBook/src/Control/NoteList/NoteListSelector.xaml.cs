/*
 * Shows a list of notes parsed from XML and tracks the one the user clicks. LoadNote puts a
 * default row with no NoteData first, then adds one NoteRow for each Note child of the root.
 * Clicking a row repaints every row as unselected, highlights the clicked row, and records its
 * note and position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;

namespace eBook.Control.NoteList
{
    public partial class NoteListSelector
    {
        private int _selectedIndex;
        private Note _selectedNote;
        public NoteListSelector()
        {
            InitializeComponent();
            btnOK.Text = Utility.GlobalSetting.GetLocalizationString("OK");
            btnCancel.Text = Utility.GlobalSetting.GetLocalizationString("Cancel");
            // -1 means nothing has been clicked yet. Clicking the default row gives index 0 with a
            // null SelectedNote.
            _selectedIndex = -1;
        }

        public Note SelectedNote
        {
            get { return _selectedNote; }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
        }

        public void LoadNote(string xmlstr)
        {
            try
            {
                Panel.Children.Clear(); //清除舊索引

                var defaultRow = new NoteRow();
                Panel.Children.Add(defaultRow);
                defaultRow.MouseLeftButtonUp += RowOnMouseLeftButtonUp;

                // If the string cannot be parsed, only the default row remains and the error text
                // is shown in a message box.
                XElement noteXmlElement = XElement.Parse(xmlstr);//解析所有行
                foreach (XElement element in noteXmlElement.Elements("Note"))
                {
                    var row = new NoteRow(element);
                    row.MouseLeftButtonUp += RowOnMouseLeftButtonUp;
                    Panel.Children.Add(row);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error:\n" + ex.Message);
            }
        }

        private void RowOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            NoteRow neusRow = sender as NoteRow;

            //所有的行的背景色重設
            foreach (UIElement element in Panel.Children)
            {
                if (element is NoteRow)
                {
                    NoteRow noteRow = element as NoteRow;
                    var cr = (Color)noteRow.Resources["UnSelectedColor"];
                    noteRow.LayoutRoot.Background = new SolidColorBrush(cr);

                    //如果有選到的行, 改變此行的背景色(預設行的NoteData都會是null

                    if ((noteRow.NoteData != null && neusRow.NoteData != null && noteRow == neusRow) //兩個都不是預設行, 且為同一行
                        ||                                       //or
                        (noteRow.NoteData == null && Panel.Children.IndexOf(neusRow) == 0)   //neusRow是預設行,且該行是第一行
                        )
                    {
                        //變色
                        cr = (Color)noteRow.Resources["SelectedColor"];
                        // A note row is matched to the clicked row by reference. The default row,
                        // whose NoteData is null, is matched when the clicked row is at index 0.
                        noteRow.LayoutRoot.Background = new SolidColorBrush(cr);

                        _selectedNote = noteRow.NoteData;
                        // The index counts the default row, so the first note from the XML is at
                        // index 1.
                        _selectedIndex = Panel.Children.IndexOf(noteRow);
                    }
                }
            }
        }
    }
}
