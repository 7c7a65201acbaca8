/*
 * Lists the media files that a project's XML refers to and sorts them by file extension into
 * video, audio, image, animation and other. ReGenerateList walks every slice and fills the shared
 * MediaList, and each category icon then refills the list box from MediaList with only that type
 * and highlights its own icon. Clicking an entry asks a script function on the host page to open
 * the resolved file path. The panel can be dragged by its bar when placed in a Canvas, centred
 * relative to the play control, or collapsed with its close button.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using eBook.Model;
using eBook.Model.PlayFunction;
using eBook.Resources;
using eBook.Utility;
using ImageTools;
using ImageTools.IO.Gif;

namespace eBook.Control
{
    public partial class MediaListControl : UserControl
    {
        /// <summary>
        /// One FileObject element per reference, carrying Type, Filename and OrininalName
        /// attributes; no duplicate check is made, so a file referenced twice is listed twice.
        /// </summary>
        private List<XElement> MediaList;

        public MediaListControl()
        {
            InitializeComponent();

            this.txtVideo.Text = Localization.Video.ToString();
            this.txtAudio.Text = Localization.Audio.ToString();
            this.txtImage.Text = Localization.Image.ToString();
            this.txtAnimation.Text = Localization.Animation.ToString();
            this.txtOther.Text = Localization.Other.ToString();

            // MediaList must be filled before CopyIntoListBox reads it; the panel then opens on
            // the image category with that icon highlighted.
            ReGenerateList();

            //默认显示图片
            CopyIntoListBox("IMAGE");
            ChangeImage("image");
        }

        public void MoveToCenter()
        {
            this.SetValue(Grid.RowProperty, 1);//将界面放在主窗口的第二行位置。
            this.HorizontalAlignment = HorizontalAlignment.Center;
            this.VerticalAlignment = VerticalAlignment.Center;
            if (PlayControlProperty.PlayControlHeight > 0 && PlayControlProperty.PlayControlWidth > 0)
            {
                // An unset Height is NaN and fails this test, so only a panel with an explicit
                // height is resized.
                if (this.Height > 0)
                {
                    // For a play control 600 high the panel becomes 540 and the list 430, the list
                    // keeping what is left after 110 pixels, never below zero.
                    this.Height = PlayControlProperty.PlayControlHeight * 0.9;
                    double listheight = this.Height - 110;
                    if (listheight<0)
                    {
                        listheight = 0;
                    }
                    this.lstFileList.Height = listheight;
                }
            }
        }

        //关闭面板
        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            CalvaVo.buttonImageControl.ChangeImage();
        }

        #region move board
        //为移动媒体列表表窗口而声明的变量
        public bool isMouseCaptured;
        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;

        //移动媒体列表窗口
        public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            // Capturing the mouse keeps MouseMove coming to the bar even when a fast drag carries
            // the pointer outside it.
            Grid senderElement = sender as Grid;
            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;
            isMouseCaptured = true;
            senderElement.CaptureMouse();
        }

        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid senderElement = sender as Grid;
            if (isMouseCaptured)
            {
                // Moves by the distance since the last event, measured in root coordinates: the
                // pointer going from (100,50) to (110,45) with Top 200 and Left 300 gives Top 195
                // and Left 310.
                double dragV = args.GetPosition(null).Y - mouseVerticalPosition;
                double dragH = args.GetPosition(null).X - mouseHorizontalPosition;

                double newTop = dragV + (double)this.GetValue(Canvas.TopProperty);
                double newLeft = dragH + (double)this.GetValue(Canvas.LeftProperty);

                // Only Canvas.Top and Canvas.Left change, so the panel moves only when a Canvas
                // hosts it.
                this.SetValue(Canvas.TopProperty, newTop);
                this.SetValue(Canvas.LeftProperty, newLeft);

                //Save starting points for next time
                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }

        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            Grid senderElement = sender as Grid;
            isMouseCaptured = false;
            senderElement.ReleaseMouseCapture();
            // These markers are overwritten by the next button-down before any move reads them.
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
        }
        #endregion

        public void ReGenerateList()
        {
            // Reuses and clears the list so repeated rebuilds do not pile up entries from earlier
            // calls.
            if (MediaList == null)
            {
                MediaList = new List<XElement>();
            }
            else
            {
                MediaList.Clear();
            }

            string filename;
            string originalName;

            XDocument ProjectDocument = ((PlayController.Project as DefaultProject).GetXMLDocument());//获取整个项目的属性列表
            // The root, Project, ProcedureSliceList, each Motherboard and each
            // MotherboardSectionObjectList are followed without checks, so the document must
            // contain them all.
            XElement element_xml_sliceObjectList = ProjectDocument.Element("Dorsatro.EzSTEP").Element("Project").Element("ProcedureSliceList");
            IEnumerable<XElement> slices = element_xml_sliceObjectList.Elements("ProcedureSlice");
            XElement motherboardElement;
            IEnumerable<XElement> previousMotherboardList;
            XElement whiteboardElement;
            IEnumerable<XElement> whiteboardObjectList;
            foreach (XElement slice in slices)//遍历每一页slice
            {
                motherboardElement = slice.Element("Motherboard");//获取slice页的主面板节点
                previousMotherboardList = motherboardElement.Element("MotherboardSectionObjectList").Elements("MotherboardSectionObject"); //获取主面板节点上的所有节点
                if (previousMotherboardList != null)
                {
                    foreach (XElement mbObject in previousMotherboardList)
                    {
                        #region 获得视频名
                        // Each pair gives the stored file name and the name shown in the list; an
                        // absent attribute becomes an empty string, which GetElement ignores.
                        filename = ((mbObject.Attribute("VideoFileName")) != null) ? mbObject.Attribute("VideoFileName").Value : "";
                        originalName = ((mbObject.Attribute("VideoFileNameMapping")) != null) ? mbObject.Attribute("VideoFileNameMapping").Value : "";
                        GetElement(filename, originalName); 
                        #endregion
                        #region 获得声音名
                        filename = ((mbObject.Attribute("AudioFileName")) != null) ? mbObject.Attribute("AudioFileName").Value : "";
                        originalName = ((mbObject.Attribute("AudioFileNameMapping")) != null) ? mbObject.Attribute("AudioFileNameMapping").Value : "";
                        GetElement(filename, originalName); 
                        #endregion
                        #region 获得动画名
                        filename = ((mbObject.Attribute("SwfFileName")) != null) ? mbObject.Attribute("SwfFileName").Value : "";
                        originalName = ((mbObject.Attribute("SwfFileNameMapping")) != null) ? mbObject.Attribute("SwfFileNameMapping").Value : "";
                        GetElement(filename, originalName); 
                        #endregion


                        // A section object with no Whiteboard contributes only its video, audio
                        // and swf files.
                        whiteboardElement = mbObject.Element("Whiteboard");
                        if (whiteboardElement == null)
                        {
                            continue;
                        }
                        whiteboardObjectList = whiteboardElement.Element("WhiteboardObjectList").Elements("WhiteboardObject"); //获取图片的节点
                        if (whiteboardObjectList != null)
                        {
                            foreach (XElement wbObject in whiteboardObjectList)
                            {
                                #region 获得图片名
                                // Each whiteboard object is checked for seven file pairs: image,
                                // video, X file, flash, highlight image and path file, each mapped
                                // the same way.
                                filename = ((wbObject.Attribute("Image")) != null) ? wbObject.Attribute("Image").Value : "";
                                originalName = ((wbObject.Attribute("ImageNameMapping")) != null) ? wbObject.Attribute("ImageNameMapping").Value : "";
                                GetElement(filename, originalName); 
                                #endregion
                                #region 获得视频名
                                filename = ((wbObject.Attribute("VideoFileName")) != null) ? wbObject.Attribute("VideoFileName").Value : "";
                                originalName = ((wbObject.Attribute("VideoFileNameMapping")) != null) ? wbObject.Attribute("VideoFileNameMapping").Value : "";
                                GetElement(filename, originalName); 
                                #endregion
                                #region 获得动画名
                                filename = ((wbObject.Attribute("XFileName")) != null) ? wbObject.Attribute("XFileName").Value : "";
                                originalName = ((wbObject.Attribute("XFileNameMapping")) != null) ? wbObject.Attribute("XFileNameMapping").Value : "";
                                GetElement(filename, originalName); 
                                #endregion
                                #region 获得flash动画名
                                filename = ((wbObject.Attribute("FlashFileName")) != null) ? wbObject.Attribute("FlashFileName").Value : "";
                                originalName = ((wbObject.Attribute("FlashFileNameMapping")) != null) ? wbObject.Attribute("FlashFileNameMapping").Value : "";
                                GetElement(filename, originalName); 
                                #endregion
                                #region 获得高亮色名
                                filename = ((wbObject.Attribute("LightImage")) != null) ? wbObject.Attribute("LightImage").Value : "";
                                originalName = ((wbObject.Attribute("LightImageMapping")) != null) ? wbObject.Attribute("LightImageMapping").Value : "";
                                GetElement(filename, originalName); 
                                #endregion
                                #region 获得图片轨迹名
                                filename = ((wbObject.Attribute("PathFileName")) != null) ? wbObject.Attribute("PathFileName").Value : "";
                                originalName = ((wbObject.Attribute("PathFileNameMapping")) != null) ? wbObject.Attribute("PathFileNameMapping").Value : "";
                                GetElement(filename, originalName); 
                                #endregion
                            }
                        }
                    }
                }
            }
            // The list gets the panel height less 110 pixels after every rebuild.
            this.lstFileList.Height = this.Height - 110;
        }

        private void GetElement(string filename, string originalName)
        {
            string type;

            // Empty names and names with no dot are skipped; the type comes from the text after
            // the last dot, lower-cased.
            if (string.IsNullOrEmpty(filename))
                return;
            char[] c = { '.' };
            string[] list = filename.Split(c);
            if (list.Length <= 1)
                return;
            
            // For "clip.Final.WMV" the key is "wmv", giving VIDEO; "notes.txt" and "photo.jpeg"
            // both fall to OTHER, and gif counts as ANIMATION, not IMAGE.
            switch (list[list.Length - 1].ToLower())
            {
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
            // The attribute names here must match exactly those read back in CopyIntoListBox,
            // spelling included.
            XElement xe = new XElement("FileObject",
                   new XAttribute("Type", type),
                   new XAttribute("Filename", filename),
                   new XAttribute("OrininalName", originalName));
            MediaList.Add(xe);

        }


        #region 选择一个列表
        private void CopyIntoListBox(string type)
        {
            // Clears first, so each category click replaces the list instead of appending to it.
            lstFileList.Items.Clear();
            if (MediaList != null)
            {
                foreach (XElement ele in MediaList)
                {
                    // The comparison is case-sensitive, so callers must pass the same upper-case
                    // keys GetElement stores.
                    if (ele.Attribute("Type").Value == type)
                        AddOneItemIntoListBox(ele.Attribute("Filename").Value, ele.Attribute("OrininalName").Value);
                }
            }

        }

        private void AddOneItemIntoListBox(string filename, string displayName)
        {
            ListBoxItem listItem = new ListBoxItem();
            TextBlock txt = new TextBlock();
            // The stored file name rides in Tag for the click handler, while the visible text is
            // the mapping name, which is empty when the mapping attribute was absent.
            txt.Tag = filename;
            txt.Text = displayName;
            txt.FontSize = 14;
            txt.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            txt.TextDecorations = TextDecorations.Underline;
            txt.Cursor = System.Windows.Input.Cursors.Hand;
            txt.Margin = new System.Windows.Thickness(20, 0, 0, 0);
            txt.Foreground = new SolidColorBrush(Colors.Blue);
            txt.MouseLeftButtonDown += new MouseButtonEventHandler(txt_MouseLeftButtonDown);
            listItem.Content = txt;
            lstFileList.Items.Add(listItem);
        }
        #endregion

        #region 按多媒体选择
        private void imgVideo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each icon handler passes the upper-case type key to the filter and the matching
            // lower-case key to ChangeImage.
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
        #endregion

        #region 点开文件名执行操作
        /// <summary>
        /// 点开文件名
        /// </summary>
        private void txt_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock txt = sender as TextBlock;
            // Tag always holds the stored file name set in AddOneItemIntoListBox.
            string filename=txt.Tag.ToString();
            try
            {
                // The stored name is turned into a resource path and handed to the page's
                // OpenFileCMD script function; any exception from the call is reported with one
                // localized message.
                HtmlPage.Window.Invoke("OpenFileCMD", new object[] { Config.GetResourceFilePathByName(filename) });
            }
            catch (Exception)
            {
                MessageBox.Show(Localization.NotAllowSecurityAction);
            }
        }
        #endregion

        #region 控制图片
        /// <summary>
        /// 控制图片的选择与否
        /// </summary>
        /// <param name="choice"></param>
        public void ChangeImage(string choice)
        {
            // All five icons are first reset to their plain image; the switch then swaps in the
            // variant ending in 2 for the chosen category, and an unknown choice leaves none
            // highlighted.
            this.imgVideo.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-video1.png", UriKind.Relative));
            this.imgAudio.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-audio1.png", UriKind.Relative));
            this.imgAnimation.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-animation1.png", UriKind.Relative));
            this.imgImage.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-image1.png", UriKind.Relative));
            this.imgOther.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-other1.png", UriKind.Relative));
            switch (choice)
            {
                case "video":
                    this.imgVideo.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-video2.png", UriKind.Relative));
                    break;
                case "audio":
                    this.imgAudio.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-audio2.png", UriKind.Relative));
                    break;
                case "image":
                    this.imgImage.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-image2.png", UriKind.Relative));
                    break;
                case "animation":
                    this.imgAnimation.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-animation2.png", UriKind.Relative));
                    break;
                case "other":
                    this.imgOther.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/media-other2.png", UriKind.Relative));
                    break;
            }
        } 
        #endregion
    }
}
