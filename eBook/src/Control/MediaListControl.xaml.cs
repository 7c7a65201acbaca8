/*
 * A floating, draggable panel that lists the media files referenced by the loaded project, sorted
 * into video, audio, image, animation and other tabs. ReGenerateList walks the project XML, and
 * GetElement sorts each file name by its extension into MediaList as FileObject elements.
 * CopyIntoListBox then fills the list box with the entries of one type, and ChangeImage highlights
 * the matching tab icon. The constructor builds the list and opens the image tab. Clicking an
 * entry asks the hosting page's script to open the file, and the drag-bar handlers move the panel
 * by changing its Canvas.Top and Canvas.Left.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using eBook.Resources;
using static eBook.Model.PlayFunction;
using System.Windows.Media.Imaging;
using ImageTools.IO;
using ImageTools;
using eBook.Model;
using eBook.Utility;

namespace eBook.Control
{
    /// <summary>
    /// 媒体素材列表控件
    /// </summary>
    public partial class MediaListControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// True only between a left-button press and release on the drag bar; the move handler
        /// ignores pointer movement while it is false.
        /// </summary>
        public bool isMouseCaptured = false;//鼠标是否已经按下
        /// <summary>
        /// Holds the last pointer position seen during a drag, and -1 when no drag is in progress;
        /// it is updated on each move so that each move applies only the delta since the previous
        /// event.
        /// </summary>
        public double mouseVerticalPosition = -1;//鼠标垂直方向位置
        public double mouseHorizontalPosition = -1;//鼠标水平方向位置
        /// <summary>
        /// Holds FileObject elements with Type, Filename and OrininalName attributes. It stays null
        /// until ReGenerateList first runs, and CopyIntoListBox then shows nothing.
        /// </summary>
        private List<XElement> MediaList;

        /// <summary>
        /// 创建一个<see cref="MediaListControl"/>的实例
        /// </summary>
        public MediaListControl()
        {
            InitializeComponent();

            txtVideo.Text = Localization.Video;
            txtAudio.Text = Localization.Audio;
            txtImage.Text = Localization.Image;
            txtAnimation.Text = Localization.Animation;
            txtOther.Text = Localization.Other;
                        
            // Builds the list before the first tab is filled, so PlayController.Project must
            // already be loaded when this control is constructed.
            ReGenerateList();
            CopyIntoListBox("IMAGE");
            ChangeImage("image");

        }
        /// <summary>
        /// Places the panel centred in grid row 1. It resizes only when the play control size is
        /// known and the panel's own Height is positive; an unset (NaN) Height fails the test. For
        /// example, a play control height of 600 gives a panel height of 540 and a list height of
        /// 430. If the panel is shorter than 110, the list height is clamped to 0.
        /// </summary>
        public void MoveToCenter()
        {
            this.SetValue(Grid.RowProperty, 1);
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            this.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            if (PlayControlProperty.PlayControlHeight > 0 && PlayControlProperty.PlayControlWidth > 0)
            {
                if (this.Height > 0)
                {
                    this.Height = PlayControlProperty.PlayControlHeight * 0.9;
                    double tmp = this.Height - 110; // 110=标题+底部图标
                    if (tmp < 0)
                    {
                        tmp = 0;
                    }
                    lstFileList.Height = tmp;
                }
            }
        }

        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            // Hides the panel, then asks CalvaVo.buttonImageControl to refresh its image.
            this.Visibility = System.Windows.Visibility.Collapsed;
            CalvaVo.buttonImageControl.ChangeImage();
        }
        /// <summary>
        /// 拖拉条
        /// </summary>
        #region dragBar
        public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            Grid _temp = sender as Grid;
            // GetPosition(null) measures against the root visual, so the stored point does not
            // shift as the panel moves. Capturing the mouse keeps move and up events coming to the
            // bar even when the pointer leaves it.
            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;
            isMouseCaptured = true;
            _temp.CaptureMouse();
        }

        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid _temp = sender as Grid;
            if (isMouseCaptured)
            {
                // Adds the pointer delta to the current Canvas offsets. For example, with a last Y
                // of 100, a new Y of 112 and Top at 50, Top becomes 62 and 112 is stored for the
                // next move.
                double tmpTop = args.GetPosition(null).Y - mouseVerticalPosition;
                double tmpLeft = args.GetPosition(null).X - mouseHorizontalPosition;
                double tmpY = tmpTop + (double)this.GetValue(Canvas.TopProperty);
                double tmpX = tmpLeft + (double)this.GetValue(Canvas.LeftProperty);
                this.SetValue(Canvas.TopProperty, tmpY);
                this.SetValue(Canvas.LeftProperty, tmpX);
                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }

        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            Grid _temp = sender as Grid;
            // Ends the drag and returns both positions to the -1 marker.
            isMouseCaptured = false;
            _temp.ReleaseMouseCapture();
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
        }
        #endregion

        /// <summary>
        /// Walks every section object and whiteboard object in the project XML and records each
        /// media file it references. The list is cleared and reused, so repeated calls do not
        /// accumulate entries. Element() returns null when a node is missing, so a project without
        /// Dorsatro.EzSTEP/Project/ProcedureSliceList or a Motherboard throws here.
        /// </summary>
        public void ReGenerateList()
        {
            String fileName, origFileName;
            if (MediaList != null)
            {
                MediaList.Clear();
            }
            else
            {
                MediaList = new List<XElement>();
            }
            // The project must be a DefaultProject; any other type makes the as-cast null, and the
            // next line throws.
            XDocument _project = (PlayController.Project as DefaultProject).GetXMLDocument();

            XElement _procedureSliceList = _project.Element("Dorsatro.EzSTEP").Element("Project").Element("ProcedureSliceList");
            IEnumerable<XElement> _procedureSlices = _procedureSliceList.Elements("ProcedureSlice");
            foreach (XElement _procedureSlice in _procedureSlices)
            {
                XElement _motherboard = _procedureSlice.Element("Motherboard");
                // A Motherboard without MotherboardSectionObjectList also throws here.
                IEnumerable<XElement> _SectionObjs = _motherboard.Element("MotherboardSectionObjectList").Elements("MotherboardSectionObject");
                if (_SectionObjs != null)
                {
                    foreach (XElement _secObj in _SectionObjs)
                    {
                        // A missing attribute becomes an empty string, which GetElement skips. The
                        // same file referenced in several places is added once for each reference.
                        fileName = _secObj.Attribute("VideoFileName") != null ? _secObj.Attribute("VideoFileName").Value : "";
                        origFileName = _secObj.Attribute("VideoFileNameMapping") != null ? _secObj.Attribute("VideoFileNameMapping").Value : "";
                        GetElement(fileName, origFileName);
                        fileName = _secObj.Attribute("AudioFileName") != null ? _secObj.Attribute("AudioFileName").Value : "";
                        origFileName = _secObj.Attribute("AudioFileNameMapping") != null ? _secObj.Attribute("AudioFileNameMapping").Value : "";
                        GetElement(fileName, origFileName);
                        fileName = _secObj.Attribute("SwfFileName") != null ? _secObj.Attribute("SwfFileName").Value : "";
                        origFileName = _secObj.Attribute("SwfFileNameMapping") != null ? _secObj.Attribute("SwfFileNameMapping").Value : "";
                        GetElement(fileName, origFileName);
                        // Whiteboard
                        XElement _whiteboard = _secObj.Element("Whiteboard");
                        if (_whiteboard == null)
                        {
                            continue;
                        }
                        IEnumerable<XElement> _whiteboardObjs = _whiteboard.Element("WhiteboardObjectList").Elements("WhiteboardObject");
                        if (_whiteboardObjs != null)
                        {
                            foreach (XElement _whiteboardObj in _whiteboardObjs)
                            {
                                // Six file attributes are checked on each whiteboard object, in
                                // this order, and the list keeps that document order.
                                fileName = _whiteboardObj.Attribute("Image") != null ? _whiteboardObj.Attribute("Image").Value : "";
                                origFileName = _whiteboardObj.Attribute("ImageNameMapping") != null ? _whiteboardObj.Attribute("ImageNameMapping").Value : "";
                                GetElement(fileName, origFileName);
                                fileName = _whiteboardObj.Attribute("VideoFileName") != null ? _whiteboardObj.Attribute("VideoFileName").Value : "";
                                origFileName = _whiteboardObj.Attribute("VideoFileNameMapping") != null ? _whiteboardObj.Attribute("VideoFileNameMapping").Value : "";
                                GetElement(fileName, origFileName);
                                fileName = _whiteboardObj.Attribute("XFileName") != null ? _whiteboardObj.Attribute("XFileName").Value : "";
                                origFileName = _whiteboardObj.Attribute("XFileNameMapping") != null ? _whiteboardObj.Attribute("XFileNameMapping").Value : "";
                                GetElement(fileName, origFileName);
                                fileName = _whiteboardObj.Attribute("FlashFileName") != null ? _whiteboardObj.Attribute("FlashFileName").Value : "";
                                origFileName = _whiteboardObj.Attribute("FlashFileNameMapping") != null ? _whiteboardObj.Attribute("FlashFileNameMapping").Value : "";
                                GetElement(fileName, origFileName);
                                fileName = _whiteboardObj.Attribute("LightImage") != null ? _whiteboardObj.Attribute("LightImage").Value : "";
                                origFileName = _whiteboardObj.Attribute("LightImageMapping") != null ? _whiteboardObj.Attribute("LightImageMapping").Value : "";
                                GetElement(fileName, origFileName);
                                fileName = _whiteboardObj.Attribute("PathFileName") != null ? _whiteboardObj.Attribute("PathFileName").Value : "";
                                origFileName = _whiteboardObj.Attribute("PathFileNameMapping") != null ? _whiteboardObj.Attribute("PathFileNameMapping").Value : "";
                                GetElement(fileName, origFileName);
                            }
                        }

                    }
                }
            }
            lstFileList.Height = this.Height - 110; // 110=标题+底部图标
        }

        /// <summary>
        /// Sorts by the text after the last dot, compared in lower case. For example,
        /// "clip.Final.MP4" splits into three parts, the last one gives "mp4", and the type is
        /// VIDEO. A name with no dot is skipped. Unlisted extensions such as "jpeg" or "txt" fall
        /// into OTHER, and gif is grouped with swf as ANIMATION.
        /// </summary>
        private void GetElement(String filename, String originalName)
        {
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }
            string[] fileExtensions = filename.Split('.');
            if (fileExtensions.Length <= 1)
            {
                return;
            }
            string type = "";
            switch (fileExtensions[fileExtensions.Length - 1].ToLower())
            {
                case "mp4":
                case "wmv":
                    type = "VIDEO";
                    break;
                case "mp3":
                    type = "AUDIO";
                    break;
                case "wav":
                    type = "AUDIO";
                    break;
                case "wma":
                    type = "AUDIO";
                    break;
                case "jpg":
                    type = "IMAGE";
                    break;
                case "png":
                    type = "IMAGE";
                    break;
                case "gif":
                    type = "ANIMATION";
                    break;
                case "swf":
                    type = "ANIMATION";
                    break;
                default:
                    type = "OTHER";
                    break;
            }
            // The attribute names written here must match the names CopyIntoListBox reads back,
            // including the spelling OrininalName.
            XElement tmp_Item = new XElement("FileObject", new XAttribute("Type", type),
                                                               new XAttribute("Filename", filename),
                                                               new XAttribute("OrininalName", originalName));
            MediaList.Add(tmp_Item);
        }

        /// <summary>
        /// Clears the list, then adds each entry whose Type exactly equals the given uppercase
        /// type, in MediaList order.
        /// </summary>
        private void CopyIntoListBox(String type)
        {
            lstFileList.Items.Clear();
            if (MediaList != null)
            {
                foreach (XElement item in MediaList)
                {
                    if (item.Attribute("Type").Value == type)
                    {
                        AddOneItemIntoListBox(item.Attribute("Filename").Value, item.Attribute("OrininalName").Value);
                    }
                }
            }

        }

        /// <summary>
        /// The entry shows the mapped display name, while the Tag keeps the stored file name that
        /// the click handler turns into a path. An empty display name gives an entry with no text.
        /// </summary>
        private void AddOneItemIntoListBox(String filename, String displayName)
        {
            ListBoxItem lbi = new ListBoxItem();
            TextBlock tb = new TextBlock();
            tb.Tag = filename;
            tb.Text = displayName;
            tb.FontSize = 14;
            tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            tb.TextDecorations = TextDecorations.Underline; // Underline
            tb.Cursor = Cursors.Hand;
            tb.Margin = new Thickness(20, 0, 0, 0);
            tb.Foreground = new SolidColorBrush(Colors.Blue);
            tb.MouseLeftButtonDown += new MouseButtonEventHandler(txt_MouseLeftButtonDown);
            lbi.Content = tb;
            lstFileList.Items.Add(lbi);
        }

        // Click file name to open
        private void txt_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock txtblock = sender as TextBlock;
            // Every TextBlock wired to this handler gets its Tag in AddOneItemIntoListBox.
            String fileName = txtblock.Tag.ToString();
            try
            {
                // Calls the page's script function OpenFileCMD with the resolved resource path.
                // Any exception from the call is caught and shown to the user as a localized
                // message instead.
                System.Windows.Browser.HtmlPage.Window.Invoke("OpenFileCMD", Utility.Config.GetResourceFilePathByName(fileName));
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show(Localization.NotAllowSecurityAction);
            }
        }


        #region ImageSwitch

        /// <summary>
        /// Each tab handler pairs an uppercase list type with a lowercase icon name.
        /// </summary>
        private void imgVideo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CopyIntoListBox("VIDEO");
            ChangeImage("video");
        }

        private void imgAudio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            CopyIntoListBox("AUDIO");
            ChangeImage("audio");
        }

        private void imgAnimation_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CopyIntoListBox("ANIMATION");
            ChangeImage("animation");
        }

        private void imgImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CopyIntoListBox("IMAGE");
            ChangeImage("image");
        }

        private void imgOther_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CopyIntoListBox("OTHER");
            ChangeImage("other");
        }

        /// <summary>
        /// First resets all five icons to their "1" images, then switches the chosen one to its "2"
        /// image. An unrecognised choice leaves every icon in its unselected state.
        /// </summary>
        public void ChangeImage(String choice)
        {
            imgVideo.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-video1.png", UriKind.Relative));
            imgAudio.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-audio1.png", UriKind.Relative));
            imgAnimation.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-animation1.png", UriKind.Relative));
            imgImage.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-image1.png", UriKind.Relative));
            imgOther.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-other1.png", UriKind.Relative));
            switch (choice)
            {
                case "video":
                    imgVideo.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-video2.png", UriKind.Relative));
                    break;
                case "audio":
                    imgAudio.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-audio2.png", UriKind.Relative));
                    break;
                case "image":
                    imgImage.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-image2.png", UriKind.Relative));
                    break;
                case "animation":
                    imgAnimation.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-animation2.png", UriKind.Relative));
                    break;
                case "other":
                    imgOther.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-other2.png", UriKind.Relative));
                    break;

            }
        }

        #endregion
    }
}
