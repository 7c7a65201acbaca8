/*
 * Dialog window for inserting a link or file: OK and Cancel set DialogResult to true or false,
 * which closes the ChildWindow and tells the opener which was chosen. InsertObject, shaped as an
 * event handler, picks an OpenFileDialog filter from the clicking button's name and shows the
 * dialog, or for the hyperlink button checks the link text instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using eBook.Utility;
using eBook.Resources;

namespace eBook.Control
{
    public partial class ChildWindowInsertLink : ChildWindow
    {
        public ChildWindowInsertLink()
        {
            InitializeComponent();

            Initial();
        }
        private void Initial()
        {

        }
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void txtLink_GotFocus(object sender, RoutedEventArgs e)
        {
           
        }

        private void txtLink_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }
        void InsertObject(object sender, EventArgs e)
        {
            bool isInternetURL = false;

            // A sender that is not a Button leaves button null, and the method then does nothing.
            Button button = sender as Button;
            OpenFileDialog ofd = new OpenFileDialog();

            if (button != null)
            {
                // Names are upper-cased first, so "btnInsertWord" and "BTNINSERTWORD" both match
                // the Word case.
                switch (button.Name.ToUpper())
                {
                    case "BTNINSERTWORD":
                        ofd.Filter = "(*.doc)|*.doc|(*.docx)|*.docx";
                        break;
                    case "BTNINSERTEXCEL":
                        ofd.Filter = "(*.xls)|*.xls|(*.xlsx)|*.xlsx";
                        break;
                    case "BTNINSERTPOWERPOINT":
                        ofd.Filter = "(*.ppt)|*.ppt|(*.pptx)|*.pptx";
                        break;
                    case "BTNINSERTPICTURE":
                        ofd.Filter = "(*.png)|*.png|(*.jpg)|*.jpg|(*.gif)|*.gif|(*.bmp)|*.bmp";
                        break;
                    case "BTNINSERTMUSIC":
                        ofd.Filter = "(*.mp3)|*.mp3|(*.wma)|*.wma|(*.wav)|*.wav|(*.mid)|*.mid";
                        break;
                    case "BTNINSERTVIDEO":
                        ofd.Filter = "(*.asf)|*.asf|(*.wmv)|*.wmv|(*.mpg)|*.mpg|(*.avi)|*.avi";
                        break;
                    case "BTNINSERTFLASH":
                        ofd.Filter = "(*.swf)|*.swf";
                        break;
                    case "BTNINSERTHYPERLINK":
                        isInternetURL = true;
                        break;
                    default:
                        // Any other name also opens the file dialog, with no filter set by this
                        // switch.
                        isInternetURL = false;
                        break;
                }

                if (isInternetURL == false)
                {
                    ofd.ShowDialog();
                }
                else
                {
                    string strLink = "";
                    // strLink starts empty, so this branch always shows the enter-URL message; a
                    // prompt text is treated the same as no input.
                    if (strLink == "請輸入網址..." || strLink == "")
                    {
                        System.Windows.MessageBox.Show(Localization.EnterURLplease);
                    }
                }
            }
        }
    }
}
