/*
 * Shows a sequence of images inside one whiteboard object. The pictures advance by a timer, by a
 * left-button release or by an upward swipe, and change either by swapping one Image's Source or
 * by fading the outgoing image away. LoadXML must run first, filling the file name list and the
 * looping, interval, play-mode and transition settings. DrawObject then builds the image cache, a
 * transparent input canvas and the first picture; ReScaling needs that canvas, so it must follow
 * DrawObject. Start runs the timer only in Auto mode, and every trigger ends in Next, which moves
 * CurrentShowIndex and hands it to ShowNextImage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using eBook.Utility;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media.Animation;

namespace eBook.Model.Object
{
	public class SlideshowObject : WhiteboardObjectBase
    {
        /// <summary>
        /// Created in DrawObject and null until then; it receives taps and swipes because the
        /// images drawn over it have hit testing turned off.
        /// </summary>
        private System.Windows.Controls.Canvas MouseEventResponder;
        private System.Windows.Controls.Image objImage;

        //圖檔清單
        private List<String> ImagesFilenameList = new List<String>();

        //圖檔清單xml
        private XElement ImagesList;

        //是否循環
        private bool Looping;

        //幻燈片輪播間隔時間
        private int AutoplayInterval;
        /// <summary>
        /// Non-null only while auto play runs; StopTimer sets it back to null, and Next and
        /// StartTimer check that.
        /// </summary>
        private DispatcherTimer AutoPlayTimer;
        /// <summary>
        /// Kept index for index with ImagesFilenameList, with null where a name is empty; it stays
        /// empty when the XML list has no images, and GetImage then returns null for every index.
        /// </summary>
        private List<BitmapImage> imagesCache = new List<BitmapImage>();

        /// <summary>
        /// DrawObject assigns this only in None mode, where its Source is swapped on each advance.
        /// </summary>
        public System.Windows.Controls.Image obj { get { return this.objImage; } set { this.objImage = value; } }
        /// <summary>
        /// Each position and size setter updates the boundary rectangle, mirrors the value onto obj
        /// when obj exists, and raises DirtyEvent if it has listeners; in Fadeout mode only the
        /// boundary changes.
        /// </summary>
        public override double OBJ_X
        {
            get { return _BoundaryPoint.X; }
            set
            {
                _BoundaryPoint.X = value;
                if (obj != null) obj.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
                if (this.DirtyEvent != null) { this.DirtyEvent(this, EventArgs.Empty); }
            }
        }

        public override double OBJ_Y
        {
            get { return _BoundaryPoint.Y; }
            set
            {
                _BoundaryPoint.Y = value;
                if (obj != null) obj.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
                if (this.DirtyEvent != null) { this.DirtyEvent(this, EventArgs.Empty); }
            }
        }

        public override double OBJ_W
        {
            get { return _BoundaryPoint.Width; }
            set
            {
                _BoundaryPoint.Width = value;
                if (obj != null) obj.Width = _BoundaryPoint.Width;
                if (this.DirtyEvent != null) { this.DirtyEvent(this, EventArgs.Empty); }
            }
        }

        public override double OBJ_H
        {
            get { return _BoundaryPoint.Height; }
            set
            {
                _BoundaryPoint.Height = value;
                if (obj != null) obj.Height = _BoundaryPoint.Height;
                if (this.DirtyEvent != null) { this.DirtyEvent(this, EventArgs.Empty); }
            }
        }

        #region object Fields
        /// <summary>
        /// Both enums start at 1, and Enum.TryParse in LoadXML accepts either the member name or
        /// its number, such as "2" for Fadeout.
        /// </summary>
        public enum SlideshowCutscenes { None = 1, Fadeout = 2 }
        public enum SlideshowPlayMode { Auto = 1, Tap = 2, Swipe = 3 }

        public SlideshowPlayMode PlayMode { get; private set; }
        public SlideshowCutscenes Cutscenes { get; private set; }
        public int CurrentShowIndex { get; private set; }
        /// <summary>
        /// The picture on top in Fadeout mode; it stays null in None mode.
        /// </summary>
        public Image CurrentImage { get; private set; }
        #endregion

        public SlideshowObject()
        {
            this.CurrentShowIndex = 0;
        }

        /// <summary>
        /// Requires an ImageList child in which every element carries an XFileName attribute;
        /// otherwise a NullReferenceException is thrown.
        /// </summary>
        public override void LoadXML(System.Xml.Linq.XElement el)
        {
            baseLoadXML(el);

            //讀取圖檔清單
            this.ImagesList = new XElement("ImageList");
            foreach (XElement imageItemEl in el.Element("ImageList").Elements())
            {
                // These elements already belong to el, so Add copies them and the source tree
                // keeps its children.
                this.ImagesList.Add(imageItemEl);
                string filename = imageItemEl.Attribute("XFileName").Value;
                this.ImagesFilenameList.Add(filename);
            }

            //循環屬性
            this.Looping = (el.Attribute("Looping") != null) ?
                            (el.Attribute("Looping").Value == "0") ? false : true
                            : true;

            //幻燈片輪播間隔時間                
            if (el.Attribute("AutoplayInterval") != null)
            {
                // The interval is in milliseconds; a non-integer value makes int.Parse throw.
                this.AutoplayInterval = int.Parse(el.Attribute("AutoplayInterval").Value);
            }
            else
            {
                //預設0.5秒
                this.AutoplayInterval = 500;
            }

            // Play mode and transition start at Auto and None, and keep those values when the
            // attribute is missing or does not parse.
            PlayMode = SlideshowPlayMode.Auto;
            if (el.Attribute("PlayMode") != null)
            {
                SlideshowPlayMode newSandcClock;
                if (Enum.TryParse(el.Attribute("PlayMode").Value, out newSandcClock))
                {
                    PlayMode = newSandcClock;
                }
            }

            Cutscenes = SlideshowCutscenes.None;
            if (el.Attribute("Cutscenes") != null)
            {
                SlideshowCutscenes newSandcClock;
                if (Enum.TryParse(el.Attribute("Cutscenes").Value, out newSandcClock))
                {
                    Cutscenes = newSandcClock;
                }
            }

            
        }

        /// <summary>
        /// Converts the boundary to fractions of the previous target size, multiplies them by the
        /// new size, then stores w and h so the next call scales from them.
        /// </summary>
        public override void ReScaling(double w, double h, double offsetX, double offsetY)
        {
            this.Initial();

            // Example: X 100 and Width 200 on an 800-wide target, rescaled to w 1600, give ratioX
            // 0.125 and ratioW 0.25, so newX is 200 and newWidth is 400.
            double ratioW = _BoundaryPoint.Width / _InitialTargetSize.Width;
            double ratioH = _BoundaryPoint.Height / _InitialTargetSize.Height;

            double ratioX = _BoundaryPoint.X / _InitialTargetSize.Width;
            double ratioY = _BoundaryPoint.Y / _InitialTargetSize.Height;

            double newWidth = w * ratioW;
            double newHeight = h * ratioH;

            double newX = w * ratioX;
            double newY = h * ratioY;

            _BoundaryPoint.X = newX;
            _BoundaryPoint.Y = newY;
            _BoundaryPoint.Width = newWidth;
            _BoundaryPoint.Height = newHeight;
            this._InitialTargetSize.Width = w;
            this._InitialTargetSize.Height = h;

            // MouseEventResponder is created in DrawObject, so calling this earlier throws.
            MouseEventResponder.Width = newWidth;
            MouseEventResponder.Height = newHeight;
            MouseEventResponder.SetValue(Canvas.LeftProperty, newX);
            MouseEventResponder.SetValue(Canvas.TopProperty, newY);

            // The fields are written directly instead of through OBJ_X and the other setters, so
            // no DirtyEvent fires; every Image child, including ones still fading, is resized.
            foreach (var child in base.Children)
            {
                if (child is System.Windows.Controls.Image)
                {
                    (child as System.Windows.Controls.Image).Width = newWidth;
                    (child as System.Windows.Controls.Image).Height = newHeight;
                    (child as System.Windows.Controls.Image).SetValue(Canvas.LeftProperty, newX);
                    (child as System.Windows.Controls.Image).SetValue(Canvas.TopProperty, newY);
                }
            }

            UpdateLayout();
        }

        /// <summary>
        /// LoadImages has to come first so GetImage(0) finds the cache filled.
        /// </summary>
        public override void DrawObject()
        {
            LoadImages();

            ////這個是為了相應用戶操作的相應區域
            MouseEventResponder = new Canvas();
            // A transparent brush, unlike no brush, lets the empty canvas receive mouse input.
            MouseEventResponder.Background = new SolidColorBrush(Colors.Transparent);
            base.Children.Add(MouseEventResponder);

            switch (PlayMode)
            {
                case SlideshowPlayMode.Auto:
                    //預設實現
                    break;
                case SlideshowPlayMode.Tap:
                    AddTap();
                    break;
                case SlideshowPlayMode.Swipe:
                    AddSwipGesture();
                    break;
            }

            switch (Cutscenes)
            {
                case SlideshowCutscenes.None:
                    obj = new Image();
                    // Hit testing is off so clicks fall through to MouseEventResponder underneath.
                    obj.IsHitTestVisible = false;
                    obj.Stretch = Stretch.Fill;

                    obj.Source = GetImage(0);
                    base.Children.Add(obj);
                    break;
                // With no current image yet, Fedout only inserts the first picture, so the zero
                // duration never drives an animation.
                case SlideshowCutscenes.Fadeout:
                    //初始狀態為第一張
                    Fedout(GetImage(0), 0);
                    break;
            }
        }

        private void LoadImages()
        {
            if (!this.ImagesList.HasElements)
                //表示為無圖檔
                return;

            for (int i = 0; i < ImagesFilenameList.Count; i++)
            {
                BitmapImage bitmapImage = null;
                string filename = ImagesFilenameList[i];

                // An empty name gets a null placeholder so cache indices stay aligned with the
                // file names.
                if (filename != "")
                {
                    var pathstr = Config.GetResourceURI(filename).ToString();
                    // A path starting with "/" becomes a relative Uri; anything else must parse as
                    // an absolute Uri, or the Uri constructor throws.
                    if (pathstr.Substring(0, 1) == "/")
                    {
                        //絕對路徑
                        bitmapImage = new BitmapImage(new Uri(pathstr, UriKind.Relative));
                    }
                    else
                    {
                        //相對路徑
                        bitmapImage = new BitmapImage(new Uri(pathstr, UriKind.Absolute));
                    }
                    imagesCache.Add(bitmapImage);
                }
                else imagesCache.Add(null);


            }
        }

        /// <summary>
        /// Returns null for an index past the cache; a null slot is rebuilt from its file name and
        /// stored, though an empty name still gives null.
        /// </summary>
        private BitmapImage GetImage(int i)
        {
            BitmapImage bitmapImage = null;

            if (i >= imagesCache.Count)
                return null;
            bitmapImage = imagesCache[i];

            if (bitmapImage == null)
            {
                string filename = ImagesFilenameList[i];

                if (filename != "")
                {
                    var pathstr = Config.GetResourceURI(filename).ToString();
                    if (pathstr.Substring(0, 1) == "/")
                    {
                        //絕對路徑
                        bitmapImage = new BitmapImage(new Uri(pathstr, UriKind.Relative));
                    }
                    else
                    {
                        //相對路徑
                        bitmapImage = new BitmapImage(new Uri(pathstr, UriKind.Absolute));
                    }
                    //加入緩存
                    imagesCache[i] = bitmapImage;
                }
            }
            return bitmapImage;
        }

        /// <summary>
        /// 開始輪播
        /// </summary>
        public void Start()
        {
            //只有為自動播放模式才需要開啟timer
            if (PlayMode == SlideshowPlayMode.Auto)
            {
                StartTimer();
            }
        }

        /// <summary>
        /// 停止輪播
        /// </summary>
        public void Stop()
        {
            // For Tap and Swipe there is no timer, so this has no effect and the input handlers
            // stay attached.
            StopTimer();
        }

        /// <summary>
        /// 開啟timer
        /// </summary>
        private void StartTimer()
        {
            if (AutoPlayTimer != null)
            {
                //防止重複創建timer，所以要先stop
                StopTimer();
            }

            AutoPlayTimer = new DispatcherTimer();
            AutoPlayTimer.Tick += new EventHandler(AutoPlayTimer_Tick);
            // The fifth TimeSpan argument is milliseconds, so the default 500 gives two advances
            // per second.
            AutoPlayTimer.Interval = new TimeSpan(0, 0, 0, 0, AutoplayInterval);
            AutoPlayTimer.Start();
        }

        private void AutoPlayTimer_Tick(object sender, EventArgs e)
        {
            Next();
        }

        /// <summary>
        /// 停止timer
        /// </summary>
        private void StopTimer()
        {
            if (AutoPlayTimer != null)
            {
                AutoPlayTimer.Stop();
                AutoPlayTimer = null;
            }
        }

        /// <summary>
        /// 滑鼠單點播放
        /// </summary>
        private void AddTap()
        {
            // Removing before adding keeps the handler attached once even if AddTap runs again.
            MouseEventResponder.MouseLeftButtonUp -= new MouseButtonEventHandler(obj_MouseLeftButtonUp);
            MouseEventResponder.MouseLeftButtonUp += new MouseButtonEventHandler(obj_MouseLeftButtonUp);
        }

        private void obj_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Next();
        }

        private void AddSwipGesture()
        {
            // The gesture is built on MouseEventResponder, and each recognition it reports
            // advances one picture through Next.
            SwipeGesture swipGesturef = new SwipeGesture(MouseEventResponder);
            //控制input的方向為上
            swipGesturef.Direction = (uint)Utility.SwipeGesture.SwipeDirection.SwipeDirectionUp;
            swipGesturef.SwipeGestureRecognized -= new EventHandler<SwipEventArgs>(SwipeGestureRecognized);
            swipGesturef.SwipeGestureRecognized += new EventHandler<SwipEventArgs>(SwipeGestureRecognized);
        }

        private void SwipeGestureRecognized(object sender, SwipEventArgs swipEventArgs)
        {
            Next();
        }

        /// <summary>
        /// 顯示下一張圖
        /// </summary>
        private void Next()
        {
            // Without looping, the index stops at the last picture and any auto-play timer is
            // stopped; with 3 images at index 2, 2 + 1 < 3 fails, so taps and swipes there also do
            // nothing.
            if (!Looping)
            {
                //非循環模式的時候
                if (CurrentShowIndex + 1 < ImagesFilenameList.Count)
                {
                    CurrentShowIndex++;
                    ShowNextImage(CurrentShowIndex);
                }
                else
                {
                    if (AutoPlayTimer != null)
                    {
                        StopTimer();
                    }
                }
            }
            else
            {
                // With looping, 3 images at index 2 give (2 + 1) % 3 = 0, back to the first; an
                // empty list makes the modulo divide by zero and throw.
                CurrentShowIndex++;
                CurrentShowIndex = CurrentShowIndex % ImagesFilenameList.Count;
                ShowNextImage(CurrentShowIndex);
            }
        }

        /// <summary>
        /// 顯示下一張圖
        /// </summary>
        /// <param name="index"></param>
        private void ShowNextImage(int index)
        {
            var bitmapImage = GetImage(index);

            switch (Cutscenes)
            {
                case SlideshowCutscenes.None:

                    // BeginInvoke queues the swap on obj's dispatcher and returns at once; a null
                    // image leaves the picture blank.
                    obj.Dispatcher.BeginInvoke(() =>
                    {
                        obj.Source = bitmapImage;

                    });
                    break;
                case SlideshowCutscenes.Fadeout:
                    // Advances always fade over 500 ms, whatever AutoplayInterval is.
                    Fedout(bitmapImage, 500);
                    break;
            }

        }

        /// <summary>
        /// 過場動畫
        /// </summary>
        private void Fedout(BitmapImage bitmapImage, int duration)
        {
            Image nextImage = new Image();
            nextImage.IsHitTestVisible = false;
            nextImage.Stretch = Stretch.Fill;
            nextImage.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
            nextImage.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
            nextImage.Width = _BoundaryPoint.Width;
            nextImage.Height = _BoundaryPoint.Height;

            nextImage.Source = bitmapImage;
            // Position 1 places the new image just after the first child, beneath the current
            // image, which sits later in the list or carries ZIndex 2, so fading the old picture
            // reveals the new one.
            base.Children.Insert(1, nextImage);

            if (CurrentImage != null)
            {
                //部會有fadein
                Storyboard storyboard = new Storyboard();

                Duration time = new Duration(new TimeSpan(0, 0, 0, 0, duration));
                DoubleAnimation doubleAnimation = new DoubleAnimation();
                storyboard.Children.Add(doubleAnimation);
                doubleAnimation.From = 1;
                doubleAnimation.To = 0;
                doubleAnimation.Duration = time;

                // The storyboard's hash, stored as text in the outgoing image's Tag, lets
                // Fedout_Completed find which image this animation belongs to, since fast advances
                // can leave several fades running at once.
                CurrentImage.Tag = storyboard.GetHashCode().ToString();
                Storyboard.SetTarget(doubleAnimation, CurrentImage);
                Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("(Canvas.Opacity)"));
                storyboard.Completed += Fedout_Completed;
                storyboard.BeginTime = TimeSpan.FromSeconds(0);

                storyboard.Begin();
            }

            // CurrentImage moves to the new picture before the fade ends, so the next advance
            // fades this one.
            CurrentImage = nextImage;

            
        }

        /// <summary>
        /// fadeout效果完成
        /// UnLoaded the CurrentImage
        /// </summary>
        private void Fedout_Completed(object sender, EventArgs eventArgs)
        {
            // sender is the finished storyboard; its hash picks out the image that Fedout tagged.
            string storyboardIDString = sender.GetHashCode().ToString();
            for (int i = 0; i < base.Children.Count; i++)
            {
                Image image = base.Children[i] as Image;
                if (image != null)
                {
                    if (image.Tag != null && image.Tag.ToString() == storyboardIDString)
                    {
                        // Only the first match is removed; CurrentImage, which may be newer than
                        // the faded picture, is then raised to ZIndex 2 so images inserted later
                        // at position 1 stay under it.
                        base.Children.Remove(image);
                        break;
                    }
                }
            }

            //需要確保圖片在上層不被蓋住
            CurrentImage.SetValue(Canvas.ZIndexProperty, 2);
        }
    }
}
