/*
 * Dialog content for attaching a file to the page. The user browses for a file, and its path and
 * display name sit in two text boxes that are also published through PlayFunction. On OK the file
 * is copied into the resource folder when that succeeds, and its path is made relative to the
 * startup folder. The attachment is then either stored in PlayFunction for later placement
 * (Config.OverPage) or added straight to the canvas given to the constructor. OK, Cancel and
 * window closing all return the screen to ObjectSelecting; OK and Cancel also close the hosting
 * FloatableWindow.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Browser;
using System.Windows.Shapes;
using System;
using eBook.Utility;
using System.Windows.Media.Effects;
using eBook.Resources;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Threading;
using eBook.Model;
using eBook.WhiteBoard;
using eBook.Interface;
using eBook.Utility;
using System.Collections.Generic;


namespace eBook.Control
{
    public partial class InsertObject : UserControl
    {
        public InsertObject(Canvas canvas)
        {
            InitializeComponent();

            // The type starts as None. SelectedAttachmentType and AttachmentImageSource are public
            // and are not set anywhere else in this class, yet OK passes both into the attachment
            // object.
            SelectedAttachmentType = AttachmentType.None;
            this.CanvaBase = canvas;         
            // The dialog's own FilePath and FileName text boxes are published through
            // PlayFunction, and btnEnter_Click reads them back through PlayFunction when it
            // compares names.
            PlayFunction.AttachmentFilePath = this.FilePath;
            PlayFunction.AttachmentFileName = this.FileName;
            // Labels and button captions come from Localization; a full-width colon is appended to
            // each label.
            this.label1.Text = Localization.Name.ToString() +"：";
            this.label2.Text = Localization.Path.ToString()+ "：";
            this.btnEnter.Content= Localization.OK.ToString();
            this.btnCancel.Content = Localization.Cancel.ToString();
            this.btnFileOpen.Content = Localization.Browse.ToString();
        }
        public enum AttachmentType { PPT, Word, Execl, Picture,Vedio,Flash,Voice, URL,PDF,None};
       public AttachmentType SelectedAttachmentType;
       public ImageSource AttachmentImageSource;
        public Canvas CanvaBase;
        public string ImagePath;
        public string UserInputFileName;

        private void ChildWindow_Closed(object sender, EventArgs e)
        {
            // However the window is closed, the screen goes back into object selection.
            PlayFunction.ScreenOpState = eBook.Utility.ScreenOpState.ObjectSelecting;
           
        }

        //选择文件:
        private void btnFileOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = false;
            ofd.Filter = "All Files(*.*)|*.*";

            bool? dr = ofd.ShowDialog();

            // s1 is filled only inside the catch, from the exception message passed to
            // StringExtensions.SearchForFilePathName. If the copy succeeds, FilePath is set to an
            // empty string.
            string s1 = "";
            try
            {
                ofd.File.CopyTo("C:\\1.jpg");
            }
            catch (Exception ex)
            {
               string se = ex.Message;
               s1 = StringExtensions.SearchForFilePathName(se);
            }
            FilePath.Text = s1;
        }

        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            // An empty path only shows a prompt; the dialog stays open because the second check
            // below skips everything else.
            if (this.FilePath.Text == "" || this.FilePath.Text == null)
            {
                MessageBox.Show(Localization.ChooseAFilePlease);
            }

            if (this.FilePath.Text != "" && this.FilePath.Text != null)
            {
                // The path is split on slashes and dots, and its last two pieces rebuild name.ext.
                // For C:\docs\plan.pdf, a FileName of plan.pdf marks the name as default. A path
                // with no dot or separator gives a single piece, and then temp[temp.Length - 2]
                // throws.
                string[] temp = PlayFunction.AttachmentFilePath.Text.Split('\\', '/', '.');
                if (PlayFunction.AttachmentFileName.Text == temp[temp.Length - 2]+"."+temp[temp.Length-1])
                {
                    PlayFunction.isDefaultFileName = true;
                }
                else
                    PlayFunction.isDefaultFileName = false;

               // The extension is taken from the chosen path before the path is rewritten below.
               string ext= System.IO.Path.GetExtension(FilePath.Text);

               // A non-empty result means the file was copied into the resource folder, and its
               // new path replaces the chosen one. Either way, the path is then made relative to
               // Config.LocalStartupFolderPath.
               string copiedPath = eBook.Utility.IO.TryToCopyToResourceFolder(this.FilePath.Text);
               if (!string.IsNullOrEmpty(copiedPath))
                   FilePath.Text = copiedPath;

               FilePath.Text = eBook.Utility.IO.TryToGetRelatedUri(Config.LocalStartupFolderPath, this.FilePath.Text);

                if (Config.OverPage)
                {
                    // With OverPage the attachment is only stored in PlayFunction, with insert
                    // type Attachment; it is not added to any canvas here.
                    PlayFunction.InsertedObjectV2 = new AttachmentObjectV2(SelectedAttachmentType.ToString(), AttachmentImageSource, FileName.Text, FilePath.Text, ext, PlayFunction.isDefaultFileName);

                    PlayFunction.objectInsertType = eBook.Utility.ObjectInsertType.Attachment;
                }
                else
                {
                    AttachmentObject attachmentObject = new AttachmentObject(SelectedAttachmentType.ToString(), AttachmentImageSource, FileName.Text, FilePath.Text, ext, PlayFunction.isDefaultFileName);
                    // CanvaBase must be a DefaultMotherboard, or this cast throws; its Bounds give
                    // the new object its initial size.
                    attachmentObject.InitialTargetSize = ((DefaultMotherboard)CanvaBase).Bounds;
                    CanvaBase.Children.Add(attachmentObject);
                }

                PlayFunction.ScreenOpState = eBook.Utility.ScreenOpState.ObjectSelecting;

                // Closing assumes this control sits directly in a Grid inside a FloatableWindow;
                // if not, one of the as-casts yields null and FW.Close throws.
                Grid ParentChildWindow = this.Parent as Grid;
                FloatableWindow FW = ParentChildWindow.Parent as FloatableWindow;
                FW.Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel discards the inputs and returns to object selection, then closes the host
            // window the same way OK does.
            PlayFunction.ScreenOpState = eBook.Utility.ScreenOpState.ObjectSelecting;

            Grid ParentChildWindow = this.Parent as Grid;
            FloatableWindow FW = ParentChildWindow.Parent as FloatableWindow;
            FW.Close();
        }
    }
}
