/*
 * Shows a video inside a canvas section, or a background image in its place when no video file
 * name is set. Building from XML loads the section's state and then calls DrawObject, which
 * rebuilds the content through CombineVideoFile with autoplay turned off. CombineVideoFile clears
 * the children, unhooks the old MediaElement's state handler, and then either creates a new
 * stretched MediaElement or, when the file name is empty, looks up the background among the
 * project images. Initial records the parent's position and size, and uses the motherboard size at
 * the origin when there is no parent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace eBook.Model
{
    public class PracticeVideoSection : VideoSection, ISection
    {
        #region 建構子(Construc)

        public PracticeVideoSection()
        {
        }

        public PracticeVideoSection(XElement el)
        {
            // Loading comes before drawing, because DrawObject builds from fields such as the
            // video file name.
            LoadXML(el);
            DrawObject();
        }
        #endregion 建構子(Construc)
        #region 方法(Method)
        /// <summary>
        /// 初始化(Initial)
        /// </summary>
        public void Initial()
        {

            // A parent supplies its Canvas.Left, Canvas.Top, Width and Height as the reference
            // area.
            if (this.Parent != null)
            {
                //依父類別實作
                _ParentX = (Double)this.Parent.GetValue(Canvas.LeftProperty);
                _ParentY = (Double)this.Parent.GetValue(Canvas.TopProperty);
                _ParentWidth = (Double)this.Parent.GetValue(FrameworkElement.WidthProperty);
                _ParentHeight = (Double)this.Parent.GetValue(FrameworkElement.HeightProperty);
            }
            else
            {
                // With no parent, the whole motherboard at (0,0) is the reference area.
                _ParentX = 0;
                _ParentY = 0;
                _ParentWidth = PlayFunction.PlayControlProperty.MotherboardWidth;
                _ParentHeight = PlayFunction.PlayControlProperty.MotherboardHeight;
            }
        }
        /// <summary>
        /// 依Actor物件描繪出物件
        /// </summary>
        public void DrawObject()
        {
        
            this.Children.Clear();

           
            // Autoplay is always false here, so a freshly drawn section does not start playing by
            // itself.
            CombineVideoFile(_VideoFileName, false);
        }

        private void MediaStateChanged(object sender, EventArgs e) 
        {
        }


        #region IAudioSectionObject 成員

        public void SetVolume(double volume)
        {
            // Does nothing when no media element exists, for example when the section shows only a
            // background image.
            if (_ObjMedia != null)
                _ObjMedia.Volume = volume;
        }


        #endregion

        /// <summary>
        /// 將影音檔合併為video顯示於播放面板中
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="IsAutoPlay"></param>
        public void CombineVideoFile(string FileName, bool IsAutoPlay)
        {
            // The old MediaElement or image leaves the visual tree before new content is built.
            this.Children.Clear();
            //自動播放為false
            _IsPlaying = false;

            //切換新檔案前取消原有連結
            if (_ObjMedia != null)
            {
                // Unhooking keeps the replaced element from calling MediaStateChanged after it is
                // dropped.
                _ObjMedia.CurrentStateChanged -= MediaStateChanged;
            }

            if (FileName != "")
            {
                _ObjMedia = new MediaElement();
                _ObjMedia.CurrentStateChanged += new RoutedEventHandler(MediaStateChanged);
                _ObjMedia.Volume = 1;
                _ObjMedia.AutoPlay = IsAutoPlay;
                // _IsPlaying follows the autoplay flag, so it is true only when the media was told
                // to start on its own.
                _IsPlaying = IsAutoPlay;
                string strURL = Utility.Config.GetResourceURI(FileName).ToString();

                // A resource URI starting with "/" is made relative, and any other is made
                // absolute.
                _ObjMedia.Source = strURL.Substring(0, 1) == "/" ? new Uri(strURL, UriKind.Relative) : new Uri(strURL, UriKind.Absolute);
                // The video takes the initial boundary's size, while the fallback image takes the
                // section's current Width and Height.
                _ObjMedia.Width = _InitialBoundaryPoint.Width;
                _ObjMedia.Height = _InitialBoundaryPoint.Height;
                _ObjMedia.Stretch = Stretch.Fill;
                this.Children.Add(_ObjMedia);
                Canvas.SetZIndex(_ObjMedia, 15);
            }
            else
            {
                // Clearing the field sends an empty file name into the background image branch
                // below.
                _ObjMedia = null;
            }

            if (_ObjMedia == null)
            {
                Image image = null;
                BitmapImage _background = null;

                //在專案圖形集合中找出對應的圖片
                string imgIdentifier = _BackgroundImage.ToString().Replace("#Ref-", "");
                foreach (ProjectImage Item in PlayFunction.ProjectImages)
                {
                    if (Item.Identifier == imgIdentifier)
                    {
                        string strURLz = Utility.Config.GetResourceURI(imgIdentifier).ToString();

                        _background = strURLz.Substring(0, 1) == "/" ? new BitmapImage(new Uri(strURLz, UriKind.Relative)) :
                                                                        new BitmapImage(new Uri(strURLz, UriKind.Absolute));
                        // The first project image with a matching identifier wins.
                        break;
                    }
                }

                // If no project image matches, the section is left with no children.
                if (_background != null)
                {

                    image = new Image();
                    image.Source = _background;
                    image.Width = this.Width;
                    image.Height = this.Height;
                    image.SetValue(Canvas.LeftProperty, 0d);
                    image.SetValue(Canvas.TopProperty, 0d);
                    image.Stretch = Stretch.Fill;

                    this.Children.Add(image);
                }
            }
        }

        #endregion 方法(Method)

        #region ISection 成員

        /// <summary>
        /// The explicit ISection.Name reads and writes the element's own Name.
        /// </summary>
        string ISection.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        #endregion
    }
}
