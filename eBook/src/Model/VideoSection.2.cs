/*
 * Displays a video that fills the whole board, over an optional background image, and moves on
 * once a timed interval has passed. LoadXML copies the section's XML attributes into the protected
 * fields. DrawObject then rebuilds the children from those fields, adds the shared MediaElement,
 * lets LoadVideo resolve its source and calls SyncSize to stretch both the canvas and the player
 * over the motherboard. MediaStateChanged rewinds the video and calls BeginTimer while the global
 * play state is Playing. The timer's 10 ms ticks compare the time elapsed since startTime with the
 * procedure interval and, in Auto mode, ask the controller to play the next item. When
 * Config.UsingTransform is set, the parent must be a DefaultMotherboard.
 */
using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using eBook.Object;
using System.Windows.Threading;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Controls.Primitives;
using eBook.Utility;

namespace eBook.Model
{
    public class VideoSection : Canvas
    {

        protected string _AudioData;
        protected string _AudioFileName;
        protected string _BackgroundImage;
        protected Rect _Bounds;
        protected string _Comment;
        protected string _FormatterType;
        protected string _Identifier;
        /// <summary>
        /// These rectangles and the scale are filled by LoadXML. The practice section sizes its
        /// player from _InitialBoundaryPoint.
        /// </summary>
        protected Rect _InitialBoundaryPoint;
        protected Rect _InitialTargetSize;
        protected bool _IsPlaying;
        protected string _Name;
        /// <summary>
        /// The single player shared by DrawObject, LoadVideo, SyncSize and the timer logic.
        /// DrawObject and LoadVideo create it on demand when it is null.
        /// </summary>
        protected MediaElement _ObjMedia;
        protected double _ParentHeight;
        protected double _ParentWidth;
        /// <summary>
        /// _ParentX through _ParentHeight are filled by Initial in PracticeVideoSection.
        /// </summary>
        protected double _ParentX;
        protected double _ParentY;
        protected Point _Scale;
        protected string _TargetType;
        protected string _VideoData;
        protected string _VideoFileName;

        /// <summary>
        /// BeginTimer replaces timer and startTime together, and Timer_Tick reads both to measure
        /// the time elapsed since playback restarted.
        /// </summary>
        protected DispatcherTimer timer;
        protected DateTime startTime;

        public EventHandler Completed;
        protected Duration duration;
        /// <summary>
        /// Raised with a null sender each time the media element fires Loaded.
        /// </summary>
        public EventHandler VideoLoaded;
        protected FileStream _filestream;
        protected string _VideoFileNameMapping;

        public string FormatterType
        {
            get { return _FormatterType; }
            set { _FormatterType = value; }
        }

        public string Identifier
        {
            get { return _Identifier; }
            set { _Identifier = value; }
        }

        public string TargetType
        {
            get { return _TargetType; }
            set { _TargetType = value; }
        }

        public Rect InitialBoundaryPoint
        {
            get { return _InitialBoundaryPoint; }
            set { _InitialBoundaryPoint = value; }
        }

        public Rect InitialTargetSize
        {
            get { return _InitialTargetSize; }
            set { _InitialTargetSize = value; }
        }

        public Point Scale
        {
            get { return _Scale; }
            set { _Scale = value; }
        }
        public string BackgroundImage
        {
            get { return _BackgroundImage; }
            set { _BackgroundImage = value; }
        }
        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; }
        }

        public string AudioFileName
        {
            get { return _AudioFileName; }
            set { _AudioFileName = value; }
        }
        public string AudioData
        {
            get { return _AudioData; }
            set { _AudioData = value; }
        }

        public string VideoFileName
        {
            get { return _VideoFileName; }
            set { _VideoFileName = value; }
        }
        public string VideoData
        {
            get { return _VideoData; }
            set { _VideoData = value; }
        }
        public string VideoFileNameMapping
        {
            get {return _VideoFileNameMapping;}
            set { _VideoFileNameMapping = value;}
        }

        public MediaElement ObjMedia {
            get { return _ObjMedia; }
            set { _ObjMedia = value; }
        }

        /// <summary>
        /// Ignores all of its arguments and only resizes to the motherboard, because the video
        /// always fills the whole board.
        /// </summary>
        public virtual void ReScaling(double width, double height, bool hasTextSection, double offsetX, double offsetY)
        {
            SyncSize();
        }

        /// <summary>
        /// Attributes read directly with .Value are required, and a missing one throws a
        /// NullReferenceException. Only AudioFileName, AudioData and VideoData default to an empty
        /// string. double.Parse uses the current culture, so numbers in the XML must use its
        /// decimal separator.
        /// </summary>
        public void LoadXML(XElement el)
        {
            this._FormatterType = el.Attribute("FormatterType").Value;
            this._Identifier = el.Attribute("Identifier").Value;
            this._TargetType = el.Attribute("TargetType").Value;

            // The locals share the field names, so only the this-qualified assignments below
            // actually store the values.
            Rect _InitialBoundaryPoint = new Rect { X = double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Location.X").Value), Y = double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Location.Y").Value), Width = double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Size.Width").Value), Height = double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Size.Height").Value) };

            // Only the size is read, so the rectangle's X and Y stay 0.
            Rect _InitialTargetSize = new Rect { Width = double.Parse(el.Attribute("InitialTargetSize.Width").Value), Height = double.Parse(el.Attribute("InitialTargetSize.Height").Value) };

            Rect _B = new Rect { X = double.Parse(el.Attribute("Bounds.Location.X").Value), Y = double.Parse(el.Attribute("Bounds.Location.Y").Value), Width = double.Parse(el.Attribute("Bounds.Size.Width").Value), Height = double.Parse(el.Attribute("Bounds.Size.Height").Value) };

            Point _S = new Point { X = double.Parse(el.Attribute("Scale.X").Value), Y = double.Parse(el.Attribute("Scale.Y").Value) };

            this._InitialBoundaryPoint = _InitialBoundaryPoint;
            this._InitialTargetSize = _InitialTargetSize;
            this._Bounds = _B;
            this._Scale = _S;

            this._BackgroundImage = el.Attribute("BackgroundImage").Value;
            this._Name = el.Attribute("Name").Value;
            this._Comment = el.Attribute("Comment").Value;
            this._AudioFileName = (el.Attribute("AudioFileName") != null) ? el.Attribute("AudioFileName").Value : "";
            this._AudioData = (el.Attribute("AudioData") != null) ? el.Attribute("AudioData").Value : "";
            this._VideoFileName = el.Attribute("VideoFileName").Value;
            this._VideoData = (el.Attribute("VideoData") != null) ? el.Attribute("VideoData").Value : "";
            this._VideoFileNameMapping = el.Attribute("VideoFileNameMapping").Value;
        }
       
        /// <summary>
        /// Requires LoadXML to have run first, because _BackgroundImage is dereferenced here. When
        /// a background image is found it is added first and the player after it, both at the
        /// canvas origin.
        /// </summary>
        public void DrawObject()
        {            
            Image ObjImage = null;
            BitmapImage bitmapimg = null;

            this.Children.Clear();

            string bgImageRandom = _BackgroundImage.ToString().Replace("#Ref-", "");
            foreach (ProjectImage img in PlayFunction.ProjectImages)
            {
                if (img.Identifier == bgImageRandom)
                {
                    // Unlike the practice section, this builds the URI directly from the book
                    // resource path, and it is always relative.
                    bitmapimg = new BitmapImage(new Uri("/" + Config.BookResourcePath + bgImageRandom, UriKind.Relative));
                    break;
                }
            }
     
            if (bitmapimg != null) {

                ObjImage = new Image();
                ObjImage.Source = bitmapimg;
                ObjImage.Width = this.Width;
                ObjImage.Height = this.Height;
                ObjImage.SetValue(Canvas.LeftProperty, 0.0);
                ObjImage.SetValue(Canvas.TopProperty, 0.0);
                ObjImage.Stretch = System.Windows.Media.Stretch.Fill;
                this.Children.Add(ObjImage);
            }

            if (_ObjMedia == null)
            {
                _ObjMedia = new MediaElement();
            }

            if (_ObjMedia != null)
            {
                // When _ObjMedia survives from an earlier call, the handler is added again. After
                // two DrawObject calls, a single Loaded event therefore raises VideoLoaded twice.
                _ObjMedia.Loaded += new RoutedEventHandler(ImageLoadedEvent);
            }
            this.Children.Add(_ObjMedia);


            // Playback never starts here. The source is set, but nothing plays until Play is
            // called or LoadVideo runs with autoPlay true.
            LoadVideo(false, "uri");
              
            _ObjMedia.Visibility = Visibility.Visible;

            // LoadVideo has already called SyncSize, so this second call happens only in transform
            // mode.
            if (Config.UsingTransform) SyncSize();
        }

        private void ImageLoadedEvent(object sender, EventArgs e)
        {
            if (VideoLoaded != null)
            {
                VideoLoaded(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reuses the existing player, rewound to zero, or creates a new one that is not added to
        /// Children. When a file name is set, the source is reloaded only if fromSource is "uri".
        /// With no file name, any previous Source is kept. If Source is still null at the end, a
        /// message box is shown.
        /// </summary>
        public void LoadVideo(bool autoPlay, string fromSource)
        {

            if (_ObjMedia != null)
            {
                
                _ObjMedia.CurrentStateChanged -= new RoutedEventHandler(MediaStateChanged);
                _ObjMedia.Position = new TimeSpan(0);
            }
            else {
                _ObjMedia = new MediaElement();
            }
            _ObjMedia.AutoPlay = autoPlay;
            if (!String.IsNullOrEmpty(_VideoFileName))
            {
                if (_ObjMedia.Source != null)
                {
                    // Clearing the source first makes the next check always true, so the source is
                    // reloaded even when it was already set.
                    _ObjMedia.Source = null;
                }
                if (_ObjMedia.Source == null)
                {
                    switch (fromSource)                                              
                    {
                        case "uri":
                            string s2 = (Config.GetResourceURI(_VideoFileName)).ToString();

                            _ObjMedia.Source = s2.Substring(0, 1) == "/" ? new Uri(s2, UriKind.Relative) : new Uri(s2, UriKind.Absolute);
                                
                                _ObjMedia.IsMuted = false;

                                // Marks the hosting board as holding a video, but only when the
                                // parent really is a DefaultMotherboard.
                                if (this.Parent != null) {
                                    DefaultMotherboard parentMotherboard = this.Parent as DefaultMotherboard;
                                    if (parentMotherboard != null) {
                                        parentMotherboard.hasVideo = true;
                                    }
                                }

                            break;
                    }
                }
            }

            if (autoPlay)
            {
                _ObjMedia.Play();
            }


            SyncSize();
            
            if (_ObjMedia.Source == null)
            {
                System.Windows.MessageBox.Show("error");
            }


        }

        /// <summary>
        /// Works like the two-argument version, with two differences: an existing Source is kept
        /// unless force is true, and the parent board is never flagged as having a video.
        /// </summary>
        public void LoadVideo(bool autoPlay, string fromSource,bool force)
        {

            if (_ObjMedia != null)
            {
                
                _ObjMedia.CurrentStateChanged -= new RoutedEventHandler(MediaStateChanged);
                _ObjMedia.Position = new TimeSpan(0);
            }
            else {
                _ObjMedia = new MediaElement();
            }
            _ObjMedia.AutoPlay = autoPlay;
            if (!String.IsNullOrEmpty(_VideoFileName))
            {
                if (_ObjMedia.Source == null || force)
                {
                    switch (fromSource)                                              
                    {
                        case "uri":
                            string s2 = (Config.GetResourceURI(_VideoFileName)).ToString();

                            _ObjMedia.Source = s2.Substring(0, 1) == "/" ? new Uri(s2, UriKind.Relative) : new Uri(s2, UriKind.Absolute);
                                
                            _ObjMedia.IsMuted = false;
                                
                            
                            break;
                    }
                }
            }
            
            if (autoPlay)
            {
                _ObjMedia.Play();
            }


            SyncSize();
            
            if (_ObjMedia.Source == null)
            {
                System.Windows.MessageBox.Show("error");
            }


        }

        /// <summary>
        /// Reapplies fill stretch, autoplay and full volume to the current player, which must not
        /// be null, and then resizes it.
        /// </summary>
        private void ReAddinCanvas(bool autoPlay)
        {
            _ObjMedia.Stretch = System.Windows.Media.Stretch.Fill;
            _ObjMedia.AutoPlay = autoPlay;
            _ObjMedia.Volume = 1;
            SyncSize();
        }


        /// <summary>
        /// State changes are ignored while the player is still opening or acquiring a license, so
        /// the timer starts only once the media is open. Each qualifying change rewinds to zero and
        /// restarts the timer from the current time.
        /// </summary>
        protected void MediaStateChanged(object sender, RoutedEventArgs e)
        {
            if (PlayFunction.playState == PlayState.Playing 
                && _ObjMedia.CurrentState != MediaElementState.AcquiringLicense 
                && _ObjMedia.CurrentState != MediaElementState.Opening)
            {
                try
                {
                    if (_ObjMedia != null)
                    {
                        _ObjMedia.Position = new TimeSpan(0);
                        BeginTimer();
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// Passing false does not pause playback; it does nothing.
        /// </summary>
        public void Play(bool isplaying)
        {
            if (isplaying)
            {
                _ObjMedia.Play();
            }
        }

        /// <summary>
        /// Assumes _ObjMedia exists, so call it only after DrawObject or LoadVideo.
        /// </summary>
        public void SetVolume(double volume)
        {
            _ObjMedia.Volume = volume;
        }

       

        /// <summary>
        /// Does nothing until a player exists.
        /// </summary>
        private void SyncSize()
        {
            if (_ObjMedia != null)
            {
                if (Config.UsingTransform)
                {
                    // In transform mode the parent must be a DefaultMotherboard. For any other
                    // parent the as-cast yields null, and reading Height from it throws.
                    this.Height = (this.Parent as DefaultMotherboard).Height;
                    this.Width = (this.Parent as DefaultMotherboard).Width;
                    this.SetValue(Canvas.LeftProperty, 0.0);
                    this.SetValue(Canvas.TopProperty, 0.0);

                    _ObjMedia.Height = (this.Parent as DefaultMotherboard).Height;
                    _ObjMedia.Width = (this.Parent as DefaultMotherboard).Width;
                    _ObjMedia.SetValue(Canvas.LeftProperty, 0.0);
                    _ObjMedia.SetValue(Canvas.TopProperty, 0.0);

                    _ObjMedia.Stretch = System.Windows.Media.Stretch.Fill;
                    Canvas.SetZIndex(_ObjMedia, 1000); //set topmost
                }
                else
                {
                    // Without transforms, the size comes from the play control's motherboard size
                    // rather than from the parent.
                    this.Height = PlayFunction.PlayControlProperty.MotherboardHeight;
                    this.Width = PlayFunction.PlayControlProperty.MotherboardWidth;
                    this.SetValue(Canvas.LeftProperty, 0.0);
                    this.SetValue(Canvas.TopProperty, 0.0);

                    _ObjMedia.Height = PlayFunction.PlayControlProperty.MotherboardHeight;
                    _ObjMedia.Width = PlayFunction.PlayControlProperty.MotherboardWidth;
                    _ObjMedia.SetValue(Canvas.LeftProperty, 0.0);
                    _ObjMedia.SetValue(Canvas.TopProperty, 0.0);
                    _ObjMedia.Stretch = System.Windows.Media.Stretch.Fill;
                }
            }
        }

        /// <summary>
        /// Starts a new 10 ms timer each call, stopping any previous one first.
        /// </summary>
        public virtual void BeginTimer()
        {
            if (timer != null)
            {
                timer.Stop();
                // Removing the handler as well as stopping the timer means an old timer can never
                // call Timer_Tick again. Only the new timer then measures from the new startTime.
                timer.Tick -= Timer_Tick;
            }
            timer = new DispatcherTimer();
            startTime = DateTime.Now;
            int IntervalSecond = 0;

            if (PlayFunction.PlayController.Project as DefaultProject != null)
            {
                IProcedureSlice procedure = (PlayFunction.PlayController.Project as DefaultProject).CurrentProcedure;
                IntervalSecond = procedure.IntervalSeconds * 100;
            }

            timer.Interval = TimeSpan.FromMilliseconds(10);
            timer.Tick += Timer_Tick;
            
            timer.Start();
        }
        /// <summary>
        /// The limit is read again on every tick: the current procedure's IntervalSeconds times
        /// 1000 ms, or 2000 ms when the project is not a DefaultProject. With IntervalSeconds set
        /// to 3, the first tick after 3000 ms stops the timer. If the play state is still Playing
        /// in Auto mode, it then calls PlayNext once.
        /// </summary>
        public virtual void Timer_Tick(object sender, EventArgs e)
        {
            int IntervalSecond = 0;
            if (PlayFunction.PlayController.Project as DefaultProject != null)
            {
                IProcedureSlice procedure = (PlayFunction.PlayController.Project as DefaultProject).CurrentProcedure;
                IntervalSecond = procedure.IntervalSeconds * 1000;
            }
            else
            {
                IntervalSecond = 2000;
            }

            double TotalTime = (double)DateTime.Now.Subtract(startTime).TotalMilliseconds;

            if (TotalTime > IntervalSecond)
            {
                if (timer != null)
                {
                    // The timer is stopped before the play-state check, so a paused or manual
                    // session simply ends the timing without advancing.
                    timer.Stop();
                }
                if (PlayFunction.playState == PlayState.Playing)
                {
                    if (PlayFunction.PlayController.playMode == PlayMode.Auto) 
                    {
                        PlayFunction.PlayController.PlayNext();
                    }
                }
            }
        }

        #region Release

        /// <summary>
        /// Detaching the state handler and clearing Source stops further callbacks. The element
        /// stays in Children, so LoadVideo can later give the same player a new source.
        /// </summary>
        public virtual void ReleaseVideo()
        {
            if (_ObjMedia != null)
            {
                _ObjMedia.CurrentStateChanged -= new RoutedEventHandler(MediaStateChanged);
                _ObjMedia.Source = null;
            }
        }
        
        #endregion
    }
}
