/*
 * Displays one note entry in a note list and lets the user ask the host page to delete it. The
 * XElement constructor deserializes the element into a Note, writes a "Date-Author-(Device)" label
 * and wires the delete button. The parameterless constructor instead shows a local-note label and
 * makes the delete image transparent.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.Xml.Serialization;
using eBook.Model;
using System.Windows.Browser;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Control.NoteList
{
    public partial class NoteRow : UserControl
    {
        private Note _note;
        private XElement elementSelf;

        public XElement NoteElement
        {
            get
            {
                return this.elementSelf;
            }
            set
            {
                this.elementSelf = value;
            }
        }

        public NoteRow()
        {
            InitializeComponent();
            lbNote.Content = Localization.LocalNote;
            // Opacity 0 keeps the button in the layout but invisible, and its Click is never wired
            // in this constructor.
            imgDelete.Opacity = 0;
        }

        public NoteRow(XElement element)
        {
            InitializeComponent();
            imgDelete.NormalImageSource = new BitmapImage(new Uri("/eBook;component/Images/Standard/deleteButton.png", UriKind.RelativeOrAbsolute));
            SetNoteData(element);
        }

        public Note NoteData
        {
            get
            {
                return _note;
            }
        }

        private void SetNoteData(XElement element)
        {
            _note = new Note();
            StringReader reader = new StringReader(element.ToString());
            XmlSerializer deserializer = new XmlSerializer(typeof(Note));
            // The element must match Note's XmlSerializer layout; otherwise Deserialize throws out
            // of the constructor.
            _note = (Note)deserializer.Deserialize(reader);
            lbNote.Content = String.Format("{0}-{1}-({2})", _note.Date, _note.Author, _note.Device);
            imgDelete.Visibility = _note.DeleteChoice ? Visibility.Visible : Visibility.Collapsed;
            // The handler is wired even when the button is collapsed.
            imgDelete.Click += new EventHandler(Click);
        }

        private void Click(object sender, EventArgs eventArgs)
        {
            MessageBoxResult msgResult = MessageBox.Show(GlobalSetting.GetLocalizationString("ConfirmBeforeDelete"), "", MessageBoxButton.OKCancel);
            if (msgResult == MessageBoxResult.OK)
            {
                XDocument xDocument = new XDocument();
                // For id 42 this sends "<BookNotesId>42</BookNotesId>" to the page's
                // deleteSelectedNote function; the row itself is not removed here.
                XElement element = new XElement("BookNotesId", _note.BookNotesId);
                xDocument.Add(element);
                HtmlPage.Window.Invoke("deleteSelectedNote", xDocument.ToString());
            }
        }
    }
}
