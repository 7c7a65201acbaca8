/*
 * Dialog for inserting a link or a file. OK and Cancel only set DialogResult. InsertObject chooses
 * a file-type filter from the clicked button's name and opens a file dialog, or, for the hyperlink
 * button, checks the entered address.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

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
            // On a ChildWindow, setting DialogResult closes the window and reports the value to
            // whoever opened it.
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

        /// <summary>
        /// Does nothing when sender is not a Button; the name is upper-cased first, so the match
        /// ignores case.
        /// </summary>
        private void InsertObject(object sender, EventArgs e)
        {
            bool isLink = false;
            string LinkHref = "";
            Button btn = sender as Button;
            OpenFileDialog fileDialog = new OpenFileDialog();
            if (btn != null)
            {
                switch (btn.Name.ToUpper())
                {
                    case "BTNINSERTWORD":
                        // Filters are description|pattern pairs, so Word files appear as two
                        // separate choices, .doc and .docx.
                        fileDialog.Filter = "(*.doc)|*.doc|(*.docx)|*.docx";
                        break;
                    case "BTNINSERTEXCEL":
                        fileDialog.Filter = "(*.xls)|*.xls|(*.xlsx)|*.xlsx";
                        break;
                    case "BTNINSERTPOWERPOINT":
                        fileDialog.Filter = "(*.ppt)|*.ppt|(*.pptx)|*.pptx";
                        break;
                    case "BTNINSERTPICTURE":
                        fileDialog.Filter =
                            "(*.png)|*.png|(*.jpg)|*.jpg|(*.gif)|*.gif|(*.bmp)|*.bmp";
                        break;
                    case "BTNINSERTMUSIC":
                        fileDialog.Filter =
                            "(*.mp3)|*.mp3|(*.wma)|*.wma|(*.wav)|*.wav|(*.mid)|*.mid";
                        break;
                    case "BTNINSERTVIDEO":
                        fileDialog.Filter =
                            "(*.asf)|*.asf|(*.wmv)|*.wmv|(*.mpg)|*.mpg|(*.avi)|*.avi";
                        break;
                    case "BTNINSERTFLASH":
                        fileDialog.Filter = "(*.swf)|*.swf";
                        break;
                    case "BTNINSERTHYPERLINK":
                        isLink = true;
                        break;
                    // An unrecognised button name sets no filter, so the file dialog opens without
                    // one.
                    default:
                        isLink = false;
                        break;
                }

                if (!isLink)
                {
                    fileDialog.ShowDialog();
                }
                else
                {
                    // An empty address or the placeholder prompt text counts as missing input and
                    // shows the localized request for a URL.
                    if (LinkHref == "請輸入網址..." || LinkHref == "")
                    {
                        MessageBox.Show(Resources.Localization.EnterURLplease);
                    }
                    else
                    {
                    }
                }
            }


        }
    }
}
