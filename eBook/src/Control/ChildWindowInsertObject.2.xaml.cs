/*
 * Lets the user pick an attachment kind, a file name and a path, then adds a new AttachmentObject
 * to the canvas given at construction. Each radio button's Checked handler records the kind, a
 * matching icon source and a resource path in public fields, and the Enter button reads them
 * later. The constructor hands the path and name text boxes to PlayFunction so code outside the
 * window can reach them. The file button calls the host page's openFileDialog script function.
 * Closing the window by any route sets the screen state back to object selection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using eBook.Model;
using eBook.Utility;
using System.Windows.Media;
using eBook.Resources;
using System.IO;

namespace eBook.Control
{
    public partial class ChildWindowInsertObject : ChildWindow
    {
        /// <summary>
        /// Only the member name reaches AttachmentObject, because btnEnter_Click passes
        /// SelectedAttachmentType.ToString(). Renaming a member changes the stored type text; for
        /// example, Execl gives "Execl".
        /// </summary>
        public enum AttachmentType
        {
            PPT = 0,
            Word,
            Execl,
            Picture,
            Vedio,
            Flash,
            Voice,
            URL,
            PDF,
            None
        }


        private AttachmentObject attachmentObj;

        public AttachmentType SelectedAttachmentType;
        public ImageSource AttachmentImageSource;
        public Canvas CanvaBase;

        public string ImagePath;

        public ChildWindowInsertObject(Canvas canvas)
        {
            InitializeComponent();
            // This stays None until a radio button is checked. If Enter is pressed first, the
            // attachment is created with the type text "None" and a null icon source.
            SelectedAttachmentType = AttachmentType.None;
            CanvaBase = canvas;
            // These lines publish the text box controls themselves, not their current text, so
            // code that holds PlayFunction can read or fill the same boxes that btnEnter_Click
            // reads.
            PlayFunction.AttachmentFilePath = this.FilePath;
            PlayFunction.AttachmentFileName = this.FileName;
            // Localization.InsertObjectButton is boxed to object before ToString, so the title is
            // its string form whatever its static type is.
            this.Title = ((object)Localization.InsertObjectButton).ToString();
        }


        private void ChildWindow_Closed(object sender, EventArgs e)
        {
            // This runs alike after Enter, after Cancel, or after the window's own close button.
            PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
        }

        private void rdoPPT_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.PPT;

            // The image may not exist yet if Checked fires while the XAML is still loading. In
            // that case only the type is recorded, and the icon fields keep their earlier values.
            if (imgPPT != null)
            {
                AttachmentImageSource = imgPPT.Source;
                // This is a component resource path inside the eBook assembly. Paths containing
                // spaces, such as the Flash and URL paths below, encode each space as %20.
                ImagePath = "/eBook;component/Images/LaST_Cobalt_Powerpoint.png";
            }
        }

        private void rdoWord_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.Word;

            if (imgWord != null)
            {
                AttachmentImageSource = imgWord.Source;
                ImagePath = "/eBook;component/Images/LaST_Cobalt_Word.png";
            }
        }

        private void rdoExecl_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.Execl;

            if (imgExecl != null)
            {
                AttachmentImageSource = imgExecl.Source;
                ImagePath = "/eBook;component/Images/LaST_Cobalt_Excel.png";
            }
        }

        private void rdoPicture_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.Picture;

            if (imgPicture != null)
            {
                AttachmentImageSource = imgPicture.Source;
                ImagePath = "/eBook;component/Images/btnPic1.png";
            }
        }

        private void rdoVideo_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.Vedio;

            if (imgVedio != null)
            {
                AttachmentImageSource = imgVedio.Source;
                ImagePath = "/eBook;component/Images/ImageBackgroundImage.png";
            }
        }

        private void rdoFlash_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.Flash;

            if (imgFlash != null)
            {
                AttachmentImageSource = imgFlash.Source;
                ImagePath = "/eBook;component/Images/macromedia_luiscds%20flash_metalic128x128.png";
            }
        }

        private void rdoVoice_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.Voice;

            if (imgVoice != null)
            {
                AttachmentImageSource = imgVoice.Source;
                ImagePath = "/eBook;component/Images/WMP_5.png";
            }
        }

        private void rdoURL_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.URL;

            if (imgURL != null)
            {
                AttachmentImageSource = imgURL.Source;
                ImagePath = "/eBook;component/Images/IE%20INDIGO.png";
            }
        }

        private void rdoPDF_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.PDF;

            if (imgPDF != null)
            {
                AttachmentImageSource = imgPDF.Source;
                ImagePath = "/eBook;component/Images/acroread.png";
            }
        }

        private void btnFileOpen_Click(object sender, RoutedEventArgs e)
        {
            // This calls a script function on the host page with the argument "getpath", and
            // nothing here waits for a result.
            HtmlPage.Window.Invoke("openFileDialog", "getpath");
        }

        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            // A prompt appears when either box is empty. Creation below depends only on the path
            // box, so a path with an empty name still goes ahead once the message is dismissed.
            if (FileName.Text == "" || FilePath.Text == "")//to avoid empty value
            {
                MessageBox.Show(Localization.ChooseAFilePlease);
            }
            if (!string.IsNullOrEmpty(FilePath.Text))
            {
                // Path.GetExtension keeps the dot, so "notes.pdf" gives ".pdf". A path with no
                // extension gives an empty string.
                string extension = Path.GetExtension(FilePath.Text);
                attachmentObj = new AttachmentObject(SelectedAttachmentType.ToString(), AttachmentImageSource, FileName.Text, FilePath.Text, extension, PlayFunction.isDefaultFileName);
                // The canvas from the constructor must be a DefaultMotherboard, or this cast
                // throws. Its Bounds become the new object's initial target size.
                attachmentObj.InitialTargetSize = ((DefaultMotherboard)CanvaBase).Bounds;
                // Adding the object to the canvas is what shows the attachment. The window closes
                // only on this path, so an empty path leaves it open.
                CanvaBase.Children.Add(attachmentObj);
                this.Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
