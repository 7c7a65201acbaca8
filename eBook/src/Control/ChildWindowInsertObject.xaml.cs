/*
 * A dialog for inserting an attachment onto the canvas passed to its constructor. Each radio
 * button's Checked handler records an attachment kind along with a matching icon source and pack
 * path. The Enter button then builds an AttachmentObject from the FileName and FilePath text boxes
 * and adds it to that canvas. The constructor stores both text boxes in PlayFunction, where code
 * outside the dialog can fill them after the browse button calls the page's JavaScript. Every
 * close sets PlayFunction's screen state back to ObjectSelecting.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Browser;
using eBook.Resources;
using eBook.Model;
using eBook.Utility;
using System.IO;

namespace eBook.Control
{
    public partial class ChildWindowInsertObject : ChildWindow
    {
        /// <summary>
        /// Stays None until a radio button's Checked handler runs. Enter passes its ToString name,
        /// such as "PPT", to the AttachmentObject.
        /// </summary>
        public AttachmentType SelectedAttachmentType;
        /// <summary>
        /// This stays null if no radio button has been checked, or if the matching image element
        /// did not exist when the handler ran.
        /// </summary>
        public ImageSource AttachmentImageSource;
        public Canvas CanvaBase;
        /// <summary>
        /// A pack URI to the icon for the chosen kind, set together with AttachmentImageSource.
        /// </summary>
        public String ImagePath;

        public ChildWindowInsertObject(Canvas canvas)
        {
            InitializeComponent();
            SelectedAttachmentType = AttachmentType.None;
            CanvaBase = canvas;
            // Hands the dialog's own text boxes to PlayFunction, so code outside this window can
            // write the chosen file's path and name into them.
            PlayFunction.AttachmentFilePath = FilePath;
            PlayFunction.AttachmentFileName = FileName;
            base.Title = Localization.InsertObjectButton.ToString();
        }

        private void ChildWindow_Closed(object sender, EventArgs e)
        {
            // Runs on every close, whether it comes from Enter, from Cancel or from the window's
            // own close button.
            PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
        }

        private void rdoPPT_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.PPT;
            // The image element can still be null if Checked fires while the XAML is loading. In
            // that case only the kind is recorded, and the icon fields keep their earlier values.
            if (imgPPT != null)
            {
                AttachmentImageSource = imgPPT.Source;
                ImagePath = @"/eBook;component/Images/LaST_Cobalt_Powerpoint.png";
            }
        }

        private void rdoWord_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.Word;
            if (imgWord != null)
            {
                AttachmentImageSource = imgWord.Source;
                ImagePath = @"/eBook;component/Images/LaST_Cobalt_Word.png";
            }                
        }

        private void rdoExecl_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.Execl;
            if (imgExecl != null)
            {
                AttachmentImageSource = imgExecl.Source;
                ImagePath = @"/eBook;component/Images/LaST_Cobalt_Excel.png";
            }                
        }

        private void rdoPicture_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.Picture;
            if (imgPicture != null)
            {
                AttachmentImageSource = imgPicture.Source;
                ImagePath = @"/eBook;component/Images/btnPic1.png";
            }                
        }

        private void rdoVideo_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.Vedio;
            if (imgVedio != null)
            {
                AttachmentImageSource = imgVedio.Source;
                ImagePath = @"/eBook;component/Images/ImageBackgroundImage.png";
            }                
        }

        private void rdoFlash_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.Flash;
            if (imgFlash != null)
            {
                AttachmentImageSource = imgFlash.Source;
                // The %20 is an escaped space in the resource file name.
                ImagePath = @"/eBook;component/Images/macromedia_luiscds%20flash_metalic128x128.png";
            }                
        }

        private void rdoVoice_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.Voice;
            if (imgVoice != null)
            {
                AttachmentImageSource = imgVoice.Source;
                ImagePath = @"/eBook;component/Images/WMP_5.png";
            }                
        }

        private void rdoURL_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.URL;
            if (imgURL != null)
            {
                AttachmentImageSource = imgURL.Source;
                ImagePath = @"/eBook;component/Images/IE%20INDIGO.png";
            }                
        }

        private void rdoPDF_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAttachmentType = AttachmentType.PDF;
            if (imgPDF != null)
            {
                AttachmentImageSource = imgPDF.Source;
                ImagePath = @"/eBook;component/Images/acroread.png";
            }
        }

        private void btnFileOpen_Click(object sender, RoutedEventArgs e)
        {
            // Calls a JavaScript function named openFileDialog on the hosting page with the
            // argument "getpath". The return value is ignored, so the path can only reach the text
            // boxes through PlayFunction.
            HtmlPage.Window.Invoke("openFileDialog", "getpath");
        }

        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            // The warning does not stop the method. If FileName is empty but FilePath is not, the
            // object is still created, with an empty name.
            if (FileName.Text == "" || FilePath.Text == "")
            {
                MessageBox.Show(Localization.ChooseAFilePlease);
            }

            if (!String.IsNullOrEmpty(FilePath.Text))
            {
                // For example, "C:\docs\a.pptx" gives ".pptx". A path without an extension gives
                // an empty string.
                String strFileSuffixName = System.IO.Path.GetExtension(FilePath.Text);

                AttachmentObject attachmentObj = new AttachmentObject(SelectedAttachmentType.ToString(), AttachmentImageSource,
                    FileName.Text, FilePath.Text, strFileSuffixName, PlayFunction.isDefaultFileName);

                // The constructor's canvas must be a DefaultMotherboard, or this cast throws. Its
                // Bounds become the new object's starting target size.
                attachmentObj.InitialTargetSize = ((DefaultMotherboard)CanvaBase).Bounds;

                //直接將物件加入現行版面的畫布上
                CanvaBase.Children.Add(attachmentObj);
                // Closing raises ChildWindow_Closed, which resets the screen state.
                this.Close();
            }
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Enter turns these member names into strings with ToString, so renaming a member changes
        /// the type string that AttachmentObject receives. None is the state before any choice is
        /// made.
        /// </summary>
        public enum AttachmentType
        {
            PPT,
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
    }
}
