/*
 * Shows a success dialog that can also list file links built from XML elements, and can open a
 * flagged file through a host page script or play it as full-screen video. The message comes from
 * SetCorrectMsg, the CustomizeCorrectMsg setter or SetDefaultErrorMessage. Each one is passed
 * through StringExtensions.MarginFilter and then assigned as rich-text XAML. SetFileLink records
 * the flagged entry in FiletoOpenAutomatically, which OpenVideo and OpenFileDirectly read, so it
 * must run before them. When the video finishes, a book sync message built from SliceIndex and
 * SliceIdentifier is raised and the Closed event fires.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using eBook.Resources;
using eBook.Utility;
using Microsoft.Xna.Framework.Audio;
using System.Windows.Browser;
using System.Collections.Generic;
using System.Xml.Linq;
using SilverlightLearningRecord;

namespace eBook.Control
{
    public partial class CorrectMsgWindow : ChildWindow
    {
        public CorrectMsgWindow()
        {
            InitializeComponent();
            // When Config.Language is "it", the two header texts are replaced before any custom
            // message is applied.
            if (Config.Language == "it")
            {
                msgcorrect.Text = "Questa operazione è corretta";
                msgcorrectcontent.Text = "Scegli un file da aprire";
            }
            // At construction customizeCorrectMsg is still empty, so this leaves the content as
            // declared in XAML until the property is set.
            SetCustomizeCorrectMsg();
            // Removing before adding keeps a single OnKeyDown subscription.
            KeyDown -= new KeyEventHandler(OnKeyDown);
            KeyDown += new KeyEventHandler(OnKeyDown);
            MouseLeftButtonDown += new MouseButtonEventHandler(CorrectMsgWindow_MouseLeftButtonDown);
        }

        /// <summary>
        /// A left click anywhere on the window dismisses it with a true result, but only in Kinect
        /// mode.
        /// </summary>
        void CorrectMsgWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Config.IsUsingKinect)
            {
                this.DialogResult = true;
            }
            
        }

        private string FontSize = "24";
        private string FontName = "PMingLiu";

        /// <summary>
        /// msg is a composite format string where {0} receives FontName and {1} receives FontSize.
        /// For example, "{0}/{1}" becomes "PMingLiu/24".
        /// </summary>
        public void SetCorrectMsg(string msg)
        {
            CustomizeCorrectMsg = string.Format(msg, FontName, FontSize);
        }
        private string customizeCorrectMsg = string.Empty;
        private string DefaultCorrectMessage = string.Empty;

        private void SetCustomizeCorrectMsg()
        {
            // An empty value keeps whatever content is already shown.
            if (customizeCorrectMsg != string.Empty)
                ErrorMessageContent.Xaml = StringExtensions.MarginFilter(customizeCorrectMsg);
        }
      
        public string CustomizeCorrectMsg
        {
            get { return customizeCorrectMsg; }
            // Setting the property refreshes the displayed content at once.
            set
            {
                customizeCorrectMsg = value;
                SetCustomizeCorrectMsg();
            }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Escape closes the window without setting DialogResult.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }

        }
        /// <summary>
        /// Holds the file of the last entry flagged for immediate opening; it stays empty if no
        /// entry is flagged.
        /// </summary>
        public string FiletoOpenAutomatically = "";

        public void SetFileLink(List<XElement> FileLinkList)
        {
            // An empty list hides the link panel; otherwise the list is cleared and rebuilt.
            if (FileLinkList.Count > 0)
            {
                cmbFileLink.Items.Clear();
                foreach (var f in FileLinkList)
                {
                    string name = string.Empty, filename = string.Empty, isImmediatelyOpen = string.Empty, lastname = string.Empty;
                    // Attribute-based entries: an IsImmediatelyOpen of "1" maps to "True" and any
                    // other value to "False". Entries without a Path are skipped.
                    if (f.Name == "Dorsatro.Project.Filelink")
                    {
                        if (f.Attribute("Name") != null)
                        {
                            name = f.Attribute("Name").Value;
                        }
                        if (f.Attribute("Path") != null)
                        {
                            filename = f.Attribute("Path").Value;
                        }
                        if (f.Attribute("IsImmediatelyOpen") != null)
                        {
                            isImmediatelyOpen = f.Attribute("IsImmediatelyOpen").Value == "1" ? "True" : "False";
                        }
                        if (string.IsNullOrEmpty(filename))
                            continue;
                    }
                    else //兼容舊restype
                    {
                        // Other elements hold text in the form name|path|flag, and only the last
                        // backslash-separated segment of the path is kept. For example,
                        // "Intro|docs\a\b.pdf|True" gives name Intro, filename b.pdf and flag
                        // True.
                        char[] delimiters = new char[] { '|' };
                        string[] strValue = f.Value.Split(delimiters);
                        if (strValue.Length == 0)
                        {
                            panelFileLinks.Visibility = Visibility.Collapsed;
                            return;
                        }
                        else
                        {
                            isImmediatelyOpen = strValue[2];
                            name = strValue[0];
                            string[] tmp = strValue[1].Split(new Char[] { '\\' });

                            filename = tmp[tmp.Length - 1];
                        }
                    }

                    TextBlock tempLink = new TextBlock();
                    StackPanel final = new StackPanel();
                    final.Orientation = System.Windows.Controls.Orientation.Horizontal;
                    tempLink.Text = name;
                    tempLink.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Blue);
                    tempLink.FontStyle = FontStyles.Italic;
                    tempLink.TextDecorations = TextDecorations.Underline;
                    // Each link captures its own filename and asks the host page script
                    // OpenFileCMD to open the resolved path.
                    tempLink.MouseLeftButtonDown += delegate(object sender, MouseButtonEventArgs args)
                    {
                        HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(filename));
                    };
                    tempLink.MouseEnter += delegate(object sender, MouseEventArgs args)
                    {
                        tempLink.Cursor = Cursors.Hand;

                    };
                    tempLink.MouseLeave += delegate(object sender, MouseEventArgs args)
                    {
                        tempLink.Cursor = Cursors.Arrow;

                    };
                    final.Children.Add(tempLink);
                    cmbFileLink.Items.Add(final);
                    // The flag must equal "True" exactly, with that casing.
                    if (isImmediatelyOpen == "True")
                    {
                        FiletoOpenAutomatically = filename;
                    }
                }
                // The panel becomes visible even if every entry was skipped.
                panelFileLinks.Visibility = Visibility.Visible;
            }
            else
            {
                panelFileLinks.Visibility = Visibility.Collapsed;
            }
        }
        
        private void cmbFileLinkList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Unlike SetCorrectMsg, the text is used as given, without format arguments.
        /// </summary>
        internal void SetDefaultErrorMessage(string p)
        {
            DefaultCorrectMessage = p;
            if (DefaultCorrectMessage != string.Empty)
                ErrorMessageContent.Xaml = StringExtensions.MarginFilter(DefaultCorrectMessage);
        }
        /// <summary>
        /// Used only to build the sync message after video playback ends.
        /// </summary>
        public int SliceIndex;
        public string SliceIdentifier;
      

        internal void OpenVideo()
        {
            try
            {
                var res_uri = "/" + Config.BookResourcePath + FiletoOpenAutomatically;

                //play video
                var furi=Config.GetResourceURI(FiletoOpenAutomatically).ToString();
                // A URI starting with "/" is treated as relative to the application; anything else
                // is treated as absolute.
                if (furi.Substring(0, 1) == "/")
                    Model.PlayFunction.CalvaVo.fullScreenVideoControl.setMediaSource(new Uri(furi, UriKind.Relative));
                else
                    Model.PlayFunction.CalvaVo.fullScreenVideoControl.setMediaSource(new Uri(furi, UriKind.Absolute));
                Model.PlayFunction.CalvaVo.fullScreenVideoControl.StartPlayVideo();
                // Removing before adding prevents duplicate FinishEvent handlers when OpenVideo
                // runs more than once.
                Model.PlayFunction.CalvaVo.fullScreenVideoControl.FinishEvent -= new EventHandler(FinishEvent);
                Model.PlayFunction.CalvaVo.fullScreenVideoControl.FinishEvent += new EventHandler(FinishEvent);
            }
            catch (Exception)
            {
                // Any failure while building the URI or starting playback shows the localized
                // retry message.
                MessageBox.Show(Localization.FailToOpenAndTryAgain);
            }
        }


        internal void OpenFileDirectly()
        {
            try
            {
                // The script call is queued on the dispatcher, so this catch covers only the
                // scheduling and not the later call.
                this.Dispatcher.BeginInvoke(new delegateHtmlPageInvoke(HtmlPageInvoke));
            }
            catch (Exception)
            {
                MessageBox.Show(Localization.FailToOpenAndTryAgain);
            }
            // Raises the Closed event straight away, before the queued script call runs.
            this.OnClosed(new EventArgs());
        }

        private void FinishEvent(object sender, EventArgs e)
        {
            // Detaching here means the handler fires once per playback.
            Model.PlayFunction.CalvaVo.fullScreenVideoControl.FinishEvent -= new EventHandler(FinishEvent);
            
            // For example, SliceIndex 3 and SliceIdentifier "s1" give
            // "3,s1,CLOSE_CORRECT_MESSAGE_WINDOW".
            Model.PlayFunction.PlayController.AriseBookSyncMessage(SliceIndex + "," + SliceIdentifier + ",CLOSE_CORRECT_MESSAGE_WINDOW");
            this.OnClosed(new EventArgs());
        }        

        private delegate void delegateHtmlPageInvoke();

        private void HtmlPageInvoke()
        {
            HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(FiletoOpenAutomatically));
        }
    }
}
