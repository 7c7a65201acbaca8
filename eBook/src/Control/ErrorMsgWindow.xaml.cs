/*
 * Shows a modal error or notice dialog whose body is XAML text, and which can also list file
 * links, open a flagged file at once, or play a flagged video. Callers set the body through
 * SetErrorMsg, CustomizeErrorMessage or SetDefaultErrorMessage. SetFileLink then fills the link
 * list and records in FiletoOpenAutomatically the file marked to open immediately.
 * OpenImageDirectly, OpenVideo and OpenFileDirectly all read that field, so it must be set before
 * they run. Files are opened through the host page's OpenFileCMD script function, and the end of a
 * video is reported through a book sync message built from SliceIndex and SliceIdentifier.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Control
{
    /// <summary>
    /// This is a error messaage window
    /// </summary>
    public partial class ErrorMsgWindow : ChildWindow
    {
        #region Private member
        /// <summary>
        /// SetErrorMsg passes the font name as format argument {0} and the size as {1}, so message
        /// templates can embed them in their XAML.
        /// </summary>
        private string FontSize = "24";
        private string FontName = "PMingLiu";
        private string DefaultErrorMessage = String.Empty;
        /// <summary>
        /// Backing field for CustomizeErrorMessage; while it is empty no body is applied and the
        /// content defined in the markup stays.
        /// </summary>
        private string customizeErrorMessage = String.Empty;
        
        /// <summary>
        /// SliceIndex and SliceIdentifier are only used in the sync message that FinishEvent raises
        /// when a video ends.
        /// </summary>
        public int SliceIndex;
        public string SliceIdentifier;
        private delegate void delegateHtmlPageInvoke();	  			
	   #endregion

        /// <summary>
        /// File name taken by SetFileLink from the last entry flagged to open immediately, and read
        /// by the three Open methods.
        /// </summary>
        public string FiletoOpenAutomatically = "";
        
        public ErrorMsgWindow()
        {
            InitializeComponent();
            // Italian builds replace the heading and prompt text set in the markup.
            if (Config.Language == "it")
            {
                incorrectmsg.Text = "Questa operazione non è corretta";
                incorrectmsgcontent.Text = "Scegli un file da aprire";
            }
            // At construction the backing field is still empty, so this call leaves the markup
            // content as it is.
            SetCustomizeErrMessage();
            // Removing the handler before adding it keeps it attached only once.
            this.KeyDown -= new KeyEventHandler(OnKeyDown);
            this.KeyDown += new KeyEventHandler(OnKeyDown);
            this.MouseLeftButtonDown += new MouseButtonEventHandler(ErrorMsgWindow_MouseLeftButtonDown);

        }

        void ErrorMsgWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left click dismisses the window only in Kinect mode; otherwise the click is
            // ignored and the window must be closed with the buttons or Enter.
            if (Config.IsUsingKinect)
            {
                 
                DialogResult = true;
            }
        }

        public void SetErrorMsg(string msg)
        {
            // Example: msg "<Run FontFamily='{0}' FontSize='{1}'/>" becomes FontFamily='PMingLiu'
            // FontSize='24'; braces meant literally must be doubled, or Format throws.
            CustomizeErrorMessage = string.Format(msg,FontName, FontSize);
        }
        

        private void SetCustomizeErrMessage()
        {
            try
            {
                // XAML that fails to parse is caught and logged, and the body shown before stays.
                if (customizeErrorMessage != String.Empty) ErrorMessageContent.Xaml = customizeErrorMessage.MarginFilter();
            }
            catch(Exception e)
            {
                Utilities.Log("SetCustomizeErrMessage occour error:" + e.ToString());
            }
        }

        public string CustomizeErrorMessage
        {
            get
            {
                return customizeErrorMessage;
            }
            set
            {
                customizeErrorMessage = value;
                // Every assignment re-renders the body at once, even when the same text is
                // assigned again.
                SetCustomizeErrMessage();
            }
        }
      

        

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Close leaves DialogResult unset, unlike the OK and Cancel buttons.
                this.Close();
            }
        }
        
        /// <summary>
        /// This accepts two entry forms. One is Dorsatro.Project.Filelink elements with Name, Path
        /// and IsImmediatelyOpen attributes. The other is elements whose value reads
        /// "title|path|flag". A null or empty list hides the panel and keeps the existing items.
        /// </summary>
        public void SetFileLink(List<XElement> FileLinkList)
        {
            if (FileLinkList == null) FileLinkList = new List<XElement>();
            {
                if (FileLinkList.Count > 0)
                {
                    // The list is cleared before the loop, so an early return below leaves the
                    // entries added so far in the list, but with the panel hidden.
                    cmbFileLink.Items.Clear();

                    foreach (XElement element in FileLinkList)
                    {
                        string filelinktitle = string.Empty;
                        string file = string.Empty;

                        string ShowFileImmediately = string.Empty;

                        if (element.Name == "Dorsatro.Project.Filelink")
                        {
                            if (element.Attribute("Name") != null)
                            {
                                filelinktitle = element.Attribute("Name").Value;
                            }

                            if (element.Attribute("Path") != null)
                            {
                                file = element.Attribute("Path").Value;
                            }

                            if (element.Attribute("IsImmediatelyOpen") != null)
                            {
                                // "1" maps to "True"; any other value, or a missing attribute,
                                // leaves the entry out of automatic opening.
                                ShowFileImmediately = element.Attribute("IsImmediatelyOpen").Value == "1" ? "True" : "False";
                            }

                            // Entries without a Path add no link.
                            if (string.IsNullOrEmpty(file))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            string[] trimChar = element.Value.Split('|');
                            // One malformed entry hides the whole panel and stops processing, even
                            // when earlier entries were valid.
                            if (trimChar.Length < 3)
                            {
                                panelFileLinks.Visibility = Visibility.Collapsed;
                                return;
                            }
                            ShowFileImmediately = trimChar[2];
                            filelinktitle = trimChar[0];
                            // Only the last backslash segment is kept. Example:
                            // "Chart|C:\docs\a.png|True" gives title "Chart", file "a.png" and
                            // flag "True"; the flag is compared case-sensitively.
                            string[] temp = trimChar[1].Split('\\');
                            file = temp[temp.Length - 1];
                        }

                        TextBlock linkText = new TextBlock();
                        StackPanel itemSP = new StackPanel();
                        itemSP.Orientation = Orientation.Horizontal;
                        linkText.Text = filelinktitle;
                        linkText.Foreground = new SolidColorBrush(Colors.Blue);
                        linkText.FontStyle = FontStyles.Italic;
                        linkText.TextDecorations = TextDecorations.Underline;
                        // The lambda captures the file variable declared inside this loop pass, so
                        // each link opens its own file.
                        linkText.MouseLeftButtonDown += (sender, args) =>
                        {
                            HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(file));
                        };
                        linkText.MouseEnter += (sender, args) =>
                        {
                            linkText.Cursor = Cursors.Hand;
                        };
                        linkText.MouseLeave += (sender, args) =>
                        {
                            linkText.Cursor = Cursors.Arrow;
                        };
                        itemSP.Children.Add(linkText);
                        cmbFileLink.Items.Add(itemSP);

                        // If several entries are flagged, the last one wins.
                        if (ShowFileImmediately == "True")
                        {
                            FiletoOpenAutomatically = file;

                        }
                    }
                    panelFileLinks.Visibility = System.Windows.Visibility.Visible;
                
                }
                else
                {
                    panelFileLinks.Visibility = System.Windows.Visibility.Collapsed;
                }
                
            }
        }

        
        private void cmbFileLinkList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        internal void OpenImageDirectly()
        {
            String localpath = Config.GetResourceURI(FiletoOpenAutomatically).ToString();
            ImageBrush imagebrush = new ImageBrush();
            BitmapImage imagesource = new BitmapImage();
            // A URI string starting with '/' is treated as relative to the application; anything
            // else is treated as absolute.
            imagesource.UriSource = localpath.Substring(0, 1) == "/" ? new System.Uri(localpath, UriKind.Relative) : new System.Uri(localpath, UriKind.Absolute); ;
            imagebrush.ImageSource = imagesource;
            this.Background = imagebrush;

            // The style is looked up by key in the window's own resources; a missing key gives
            // null through the as cast.
            Style chwindowShowImg = this.Resources["chwindowShowImg"] as Style;
            this.SetValue(FrameworkElement.StyleProperty, chwindowShowImg);
            this.Show();


        }

        internal void OpenVideo()
        {
            // Nothing happens when no file was flagged; the window itself is not shown here, and
            // playback goes to the shared full-screen video control.
            if (!string.IsNullOrEmpty(FiletoOpenAutomatically))
            {

                try
                {
                    var resPath = "/" + Config.BookResourcePath + FiletoOpenAutomatically;

                    String localpath = Config.GetResourceURI(FiletoOpenAutomatically).ToString();
                    PlayFunction.CalvaVo.fullScreenVideoControl.setMediaSource(localpath.Substring(0, 1) == "/" ? new System.Uri(localpath, UriKind.Relative) : new System.Uri(localpath, UriKind.Absolute));
                    PlayFunction.CalvaVo.fullScreenVideoControl.StartPlayVideo();
                    // FinishEvent is attached after playback starts, at most once per window.
                    PlayFunction.CalvaVo.fullScreenVideoControl.FinishEvent -= FinishEvent;
                    PlayFunction.CalvaVo.fullScreenVideoControl.FinishEvent += FinishEvent;
                }
                catch (Exception ex)
                {
                    Utilities.Log(ex.Message + ex.StackTrace);
                }

            }
        }

        internal void OpenFileDirectly()
        {
            try
            {
                // The script call is queued on the dispatcher, so it runs after OnClosed below has
                // already raised the closed notification.
                this.Dispatcher.BeginInvoke(new delegateHtmlPageInvoke(HtmlPageInvoke));
            }
            catch (Exception)
            {
                MessageBox.Show(Localization.FailToOpenAndTryAgain);
            }
            this.OnClosed(new System.EventArgs());


        }

        void FinishEvent(object sender, EventArgs e)
        {
            // The handler detaches itself first, so a later video end does not fire it again for
            // this window.
            PlayFunction.CalvaVo.fullScreenVideoControl.FinishEvent -= FinishEvent;
            // Example: SliceIndex 3 and SliceIdentifier "p7" send
            // "3,p7,CLOSE_ERROR_MESSAGE_WINDOW".
            PlayFunction.PlayController.AriseBookSyncMessage(SliceIndex + "," + SliceIdentifier + ",CLOSE_ERROR_MESSAGE_WINDOW");
            this.OnClosed(new System.EventArgs());
        }

        void HtmlPageInvoke()
        {
            // Config maps the file name to a path before it is handed to the page script.
            HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(FiletoOpenAutomatically));	   
        }
		
		void HtmlPageInvoke(string file)
        {
            HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(FiletoOpenAutomatically));	   

        }
		
        internal void SetDefaultErrorMessage(string p)
        {
            DefaultErrorMessage = p;
            // Unlike CustomizeErrorMessage, this sets the body without a try/catch, so malformed
            // XAML throws to the caller.
            if (DefaultErrorMessage != String.Empty) ErrorMessageContent.Xaml = DefaultErrorMessage.MarginFilter(); 
            
        }
    }
}
