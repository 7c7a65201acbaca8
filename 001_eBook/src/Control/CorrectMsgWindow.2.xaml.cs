using System;
using System.Windows;
using System.Windows.Controls;
using eBook.Control;
using System.Windows.Markup;
using eBook.Resources;
using System.Windows.Browser;
using eBook.Utility;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;

namespace eBook.Control
{
    public partial class CorrectMsgWindow : ChildWindow
    {
        /// <summary>
        /// These are slotted into {0} and {1} of the message template by SetErrorMsg.
        /// </summary>
        private string FontSize = "24";
        private string FontName = "PMingLiu";

        public string FiletoOpenAutomatically = "";

        private string customizeErrorMessage = string.Empty;

        public CorrectMsgWindow()
        {
            InitializeComponent();

            SetCustomizeErrMessage();

            #region for switching to last scene

            // The handler is removed before it is added so it is attached only once.
            this.KeyDown -= new KeyEventHandler(OnKeyDown);
            this.KeyDown += new KeyEventHandler(OnKeyDown);

            #endregion
        }

        public void SetErrorMsg(string msg)
        {
            // msg is a format template. Literal braces in the XAML must be doubled, or Format
            // throws.
            CustomizeErrorMessage = string.Format(msg, FontName, FontSize);
        }

        private void SetCustomizeErrMessage()
        {
            // An empty message keeps the rich text box content from the XAML.
            if (customizeErrorMessage != string.Empty)
                ErrorMessageContent.Xaml = customizeErrorMessage.MarginFilter();
        }

        public string CustomizeErrorMessage
        {
            get { return customizeErrorMessage; }
            set { customizeErrorMessage = value; SetCustomizeErrMessage(); }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        #region for switching to last scene

        /// <summary>
        /// Space closes the window without setting DialogResult.
        /// </summary>
        void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                this.Close();
            }
        }

        #endregion


        #region 反馈窗体的文件链接

        /// <summary>
        /// Each entry has the form "title|path" with an optional third part "True". The file name
        /// is the last part of the path after a backslash, so "Doc|a\b\c.pdf" lists "Doc" and opens
        /// "c.pdf".
        /// </summary>
        public void SetFileLink(List<XElement> FileLinkList)
        {
            if (FileLinkList.Count > 0)
            {
                cmbFileLink.Items.Clear();
                foreach (XElement xnode in FileLinkList)
                {
                    FileAndLink fileandlink = new FileAndLink();
                    char[] delimiter = "|".ToCharArray();

                    string[] str = xnode.Value.Split(delimiter);
                    // One malformed entry hides the whole panel and stops processing, but the
                    // entries added before it stay in the combo box.
                    if (str.Length < 2)
                    {
                        panelFileLinks.Visibility = Visibility.Collapsed;
                        return;
                    }
                    string title = str[0];
                    string file = str[1];

                    char[] delimiter2 = "\\".ToCharArray();
                    string[] strpath = file.Split(delimiter2);
                    fileandlink.filename = strpath[strpath.Length - 1];
                    fileandlink.link = new TextBlock();
                    StackPanel sp = new StackPanel();
                    sp.Orientation = Orientation.Horizontal;
                    fileandlink.link.Text = title;
                    fileandlink.link.Foreground = new SolidColorBrush(Colors.Blue);
                    fileandlink.link.FontStyle = FontStyles.Italic;
                    fileandlink.link.TextDecorations = TextDecorations.Underline;
                    fileandlink.link.MouseLeftButtonDown += new MouseButtonEventHandler(fileandlink.text_MouseLeftButtonDown);
                    fileandlink.link.MouseEnter += new MouseEventHandler(fileandlink.text_MouseEnter);
                    fileandlink.link.MouseLeave += new MouseEventHandler(fileandlink.text_MouseLeave);
                    sp.Children.Add(fileandlink.link);
                    cmbFileLink.Items.Add(sp);
                    // If several entries are flagged True, the last one becomes the file to open
                    // automatically.
                    if (str.Length > 2 && str[2] == "True")
                    {
                        this.FiletoOpenAutomatically = fileandlink.filename;
                    }
                }
                panelFileLinks.Visibility = Visibility.Visible;
            }
            else
            {
                panelFileLinks.Visibility = Visibility.Collapsed;
            }

        }

        private void cmbFileLinkList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// The open call is queued on the dispatcher. The catch only covers queuing, not a failure
        /// inside HtmlPageInvoke.
        /// </summary>
        internal void OpenFileDirectly()
        {
            try
            {
                this.Dispatcher.BeginInvoke(new delegateHtmlPageInvoke(HtmlPageInvoke));
            }
            catch (Exception)
            {
                MessageBox.Show(Localization.FailToOpenAndTryAgain);
            }
            // Closed handlers run right after the call is queued, before the file is opened.
            OnClosed(EventArgs.Empty);
        }

        private delegate void delegateHtmlPageInvoke();

        private void HtmlPageInvoke()
        {
            HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(FiletoOpenAutomatically));
        }

        /// <summary>
        /// Keeps one link's file name with its TextBlock so the click handler knows which file to
        /// open.
        /// </summary>
        private sealed class FileAndLink
        {
            public string filename;
            public TextBlock link;

            public void text_MouseLeftButtonDown(object sender, MouseButtonEventArgs args)
            {
                HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(filename));
            }

            public void text_MouseEnter(object sender, MouseEventArgs args)
            {
                link.Cursor = Cursors.Hand;
            }

            public void text_MouseLeave(object sender, MouseEventArgs args)
            {
                link.Cursor = Cursors.Arrow;
            }
        }
        #endregion

    }
}
