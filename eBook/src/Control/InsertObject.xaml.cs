/*
 * Dialog content that turns one chosen file into an attachment on the page. Browse fills the path
 * box. Enter copies the file into the resource folder and rewrites the path relative to the
 * startup folder. It then either hands an AttachmentObjectV2 to PlayFunction, for page-flip books,
 * or adds an AttachmentObject straight to the canvas given to the constructor. The name and path
 * boxes are shared through PlayFunction, and Enter, Cancel and ChildWindow_Closed each put
 * PlayFunction.ScreenOpState back to ObjectSelecting.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Utility;
using eBook.Model;
using eBook.Resources;

namespace eBook.Control
{
    public partial class InsertObject : UserControl
    {
        /// <summary>
        /// Member names reach the attachment as text through SelectedAttachmentType.ToString() in
        /// btnEnter_Click, so renaming a member changes the stored type string.
        /// </summary>
        public enum AttachmentType { PPT, Word, Execl, Picture, Vedio, Flash, Voice, URL, PDF, None }

        public InsertObject(Canvas canvas)
        {
            // Required to initialize variables
            InitializeComponent();
            SelectedAttachmentType = AttachmentType.None;
            CanvaBase = canvas;
            // PlayFunction now holds this dialog's own path and name boxes, and btnEnter_Click
            // reads them back through PlayFunction. If another InsertObject is built later, it
            // takes over these references.
            PlayFunction.AttachmentFilePath = FilePath;
            PlayFunction.AttachmentFileName = FileName;

            label1.Text = Localization.Name + "：";
            label2.Text = Localization.Path + "：";
            btnEnter.Content = Localization.OK;
            btnCancel.Content = Localization.Cancel;
            btnFileOpen.Content = Localization.Browse;
        }
        /// <summary>
        /// Starts as None in the constructor; only its ToString() text is passed on to the
        /// attachment.
        /// </summary>
        public AttachmentType SelectedAttachmentType;
        /// <summary>
        /// 所选附件的图标, 用于初始化Attachment以显示图标
        /// </summary>
        public System.Windows.Media.ImageSource AttachmentImageSource;
        public Canvas CanvaBase;
        public string ImagePath;
        public string UserInputFileName;

        private void ChildWindow_Closed(object sender, EventArgs e)
        {
            PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
        }

        private void btnFileOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog open = new OpenFileDialog();
            open.Multiselect = false;
            open.Filter = "All Files(*.*)|*.*";
            // The dialog's result is not checked; the path is worked out below whatever the user
            // chose.
            bool? result = open.ShowDialog();

            string filePath = string.Empty;
            try
            {
                // The path shown to the user is not read from the dialog. It is pulled by
                // StringExtensions.SearchForFilePathName out of the message of an exception thrown
                // by this copy. If the copy does not throw, filePath stays empty.
                open.File.CopyTo(@"C:\1.jpg");
            }
            catch (Exception ex)
            {
                filePath = Utility.StringExtensions.SearchForFilePathName(ex.Message);
            }

            // 屏蔽用户手动输入附件, 仅显示选择后的附件地址
            FilePath.Text = filePath;
        }

        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(FilePath.Text))
            {
                MessageBox.Show(Localization.ChooseAFilePlease);
            }
            if (!string.IsNullOrEmpty(FilePath.Text))
            {
                // Example: "C:\docs\report.pdf" splits into "C:", "", "docs", "report", "pdf", so
                // the default name is "report.pdf". When the name box still holds that text,
                // isDefaultFileName is true.
                string[] strs = PlayFunction.AttachmentFilePath.Text.Split(new char[] { '\\', '/', '.' });
             
                if (PlayFunction.AttachmentFileName.Text == strs[strs.Length - 2] + "." + strs[strs.Length - 1])
                {
                    PlayFunction.isDefaultFileName = true;
                }
                else
                PlayFunction.isDefaultFileName = false;
                // The extension is taken from the chosen path before FilePath.Text may be replaced
                // by the relative path below.
                string ext = System.IO.Path.GetExtension(FilePath.Text);
                string newPath = IO.TryToCopyToResourceFolder(FilePath.Text);
                string relativePath = IO.TryToGetRelatedUri(Config.LocalStartupFolderPath, newPath);
                // If no relative path can be made, the box keeps the full path from the
                // resource-folder copy.
                if (!string.IsNullOrEmpty(relativePath))
                    FilePath.Text = relativePath;

                // 如果是翻页本
                if (Config.OverPage)
                {
                    // In this branch nothing is added to the canvas here; the object is left in
                    // PlayFunction.InsertedObjectV2, marked as an attachment insert.
                    PlayFunction.InsertedObjectV2 = new AttachmentObjectV2(SelectedAttachmentType.ToString(), AttachmentImageSource, FileName.Text, FilePath.Text, ext, PlayFunction.isDefaultFileName);
                    PlayFunction.objectInsertType = ObjectInsertType.Attachment;
                }

                else
                {
                    AttachmentObject attachmentObject = new AttachmentObject(SelectedAttachmentType.ToString(), AttachmentImageSource, FileName.Text, FilePath.Text, ext, PlayFunction.isDefaultFileName);
                    // CanvaBase is cast to DefaultMotherboard for its Bounds, so in this branch
                    // the canvas must be one.
                    attachmentObject.InitialTargetSize = (CanvaBase as DefaultMotherboard).Bounds;
                    CanvaBase.Children.Add(attachmentObject);
                }

                PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;

                ((this.Parent as Grid).Parent as System.Windows.Controls.FloatableWindow).Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
            ((this.Parent as Grid).Parent as System.Windows.Controls.FloatableWindow).Close();
        }
    }
}
