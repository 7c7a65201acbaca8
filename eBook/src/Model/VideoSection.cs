/*
 * Displays one video page of a book as a Canvas that holds an optional background image and a
 * MediaElement, and moves playback on to the next item after a delay. LoadXML fills the fields
 * from an XML element's attributes. DrawObject then rebuilds the children from those fields: it
 * matches the background reference against PlayFunction.ProjectImages and points the MediaElement
 * at the file through LoadVideo. SyncSize stretches both the canvas and the media to the full
 * motherboard size, taken from the parent DefaultMotherboard when Config.UsingTransform is set and
 * from PlayFunction.PlayControlProperty otherwise. BeginTimer and Timer_Tick poll elapsed time
 * every 10 ms and call PlayNext once the current procedure's interval has passed, if playback is
 * running in Auto mode.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using eBook.Utility;
using System.Windows.Threading;
using System.IO;
using System.Windows.Media;
namespace eBook.Model
{
    public class VideoSection : Canvas
    {
        #region attriutes
        protected String _AudioData;
        protected String _AudioFileName;
        /// <summary>
        /// May hold a reference of the form "#Ref-" plus an image identifier; DrawObject removes
        /// the "#Ref-" text before matching.
        /// </summary>
        protected String _BackgroundImage;
        protected Rect _Bounds;
        protected String _Comment;
        protected String _FormatterType;
        protected String _Identifier;
        protected Rect _InitialBoundaryPoint;
        protected Rect _InitialTargetSize;
        protected Boolean _IsPlaying;
        protected String _Name;
        protected MediaElement _ObjMedia;
        protected Double _ParentHeight;
        protected Double _ParentWidth;
        protected Double _ParentX;
        protected Double _ParentY;
        protected Point _Scale;
        protected String _TargetType;
        protected String _VideoData;
        protected String _VideoFileName;
        protected String _VideoFileNameMapping;
        /// <summary>
        /// Recreated by every BeginTimer call; it ticks every 10 ms and is stopped by Timer_Tick
        /// once the delay has passed.
        /// </summary>
        protected DispatcherTimer timer;
        /// <summary>
        /// Wall-clock time at which the current delay started; Timer_Tick measures elapsed
        /// milliseconds from here.
        /// </summary>
        protected DateTime startTime;
        public EventHandler Completed;
        protected Duration duration;
        /// <summary>
        /// Raised with a null sender when the MediaElement fires its Loaded event.
        /// </summary>
        public EventHandler VideoLoaded;
        protected FileStream _filestream;
        #endregion
        #region properties

        public String FormatterType
        {
            get { return _FormatterType; }
            set { _FormatterType = value; }
        }
        public String Identifier
        {
            get { return _Identifier; }
            set { _Identifier = value; }
        }
        public String TargetType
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
        public String BackgroundImage
        {
            get { return _BackgroundImage; }
            set { _BackgroundImage = value; }
        }
        public String Comment
        {
            get { return _Comment; }
            set { _Comment = value; }
        }
        public String AudioFileName
        {
            get { return _AudioFileName; }
            set { _AudioFileName = value; }
        }
        public String AudioData
        {
            get { return _AudioData; }
            set { _AudioData = value; }
        }
        public String VideoFileName
        {
            get { return _VideoFileName; }
            set { _VideoFileName = value; }
        }
        public String VideoData
        {
            get { return _VideoData; }
            set { _VideoData = value; }
        }
        public String VideoFileNameMapping
        {
            get { return _VideoFileNameMapping; }
            set { _VideoFileNameMapping = value; }
        }

        public MediaElement ObjMedia
        {
            get { return _ObjMedia; }
            set { _ObjMedia = value; }
        }
        #endregion
        /// <summary>
        /// All arguments are ignored, so the section always fills the motherboard through SyncSize
        /// whatever scale or offset is asked for.
        /// </summary>
        public virtual void ReScaling(double width,double height, bool hasTextSection,double offsetX,double offsetY)
        {
            SyncSize();
        }
        /// <summary>
        /// Attributes read through .Value directly are required, and a missing one throws
        /// NullReferenceException. A number that does not parse under
        /// PlayFunction.CurrentCultureInfo throws FormatException. Only AudioFileName, AudioData
        /// and VideoData are optional, and each falls back to an empty string.
        /// </summary>
        public void LoadXML(XElement el)
        {
            _FormatterType = el.Attribute("FormatterType").Value;
            _Identifier = el.Attribute("Identifier").Value;
            _TargetType = el.Attribute("TargetType").Value;
            // Numbers are parsed with the configured culture, so the XML must use that culture's
            // decimal separator.
            Rect boundryRect = new Rect
            {
                X = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Location.X").Value, PlayFunction.CurrentCultureInfo),
                Y = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Location.Y").Value, PlayFunction.CurrentCultureInfo),
                Width = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Size.Width").Value, PlayFunction.CurrentCultureInfo),
                Height = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Size.Height").Value, PlayFunction.CurrentCultureInfo)
            };
            _InitialBoundaryPoint = boundryRect;

            // Only a size is stored here; X and Y stay 0.
            boundryRect = new Rect
            {
                Width = Double.Parse(el.Attribute("InitialTargetSize.Width").Value, PlayFunction.CurrentCultureInfo),
                Height = Double.Parse(el.Attribute("InitialTargetSize.Height").Value, PlayFunction.CurrentCultureInfo)
            };
            _InitialTargetSize = boundryRect;

            boundryRect = new Rect
            {
                X = Double.Parse(el.Attribute("Bounds.Location.X").Value, PlayFunction.CurrentCultureInfo),
                Y = Double.Parse(el.Attribute("Bounds.Location.Y").Value, PlayFunction.CurrentCultureInfo),
                Width = Double.Parse(el.Attribute("Bounds.Size.Width").Value, PlayFunction.CurrentCultureInfo),
                Height = Double.Parse(el.Attribute("Bounds.Size.Height").Value, PlayFunction.CurrentCultureInfo)
            };
            _Bounds = boundryRect;

            Point pt = new Point
            {
                X = Double.Parse(el.Attribute("Scale.X").Value, PlayFunction.CurrentCultureInfo),
                Y = Double.Parse(el.Attribute("Scale.Y").Value, PlayFunction.CurrentCultureInfo)
            };
            _Scale = pt;

           

            _BackgroundImage = el.Attribute("BackgroundImage").Value;
            _Name = el.Attribute("Name").Value;
            _Comment = el.Attribute("Comment").Value;
            _AudioFileName = (el.Attribute("AudioFileName") != null) ? el.Attribute("AudioFileName").Value : "";
            _AudioData = (el.Attribute("AudioData") != null) ? el.Attribute("AudioData").Value : "";
            _VideoFileName = el.Attribute("VideoFileName").Value;
            _VideoData = (el.Attribute("VideoData") != null) ? el.Attribute("VideoData").Value : "";
            _VideoFileNameMapping = el.Attribute("VideoFileNameMapping").Value;
        }

        /// <summary>
        /// Rebuilds the children from scratch, so repeated calls do not stack images or media
        /// elements. The media is added after the background image, so it draws on top of it.
        /// </summary>
        public void DrawObject()
        {
            Image imgMain = null;
            BitmapImage bmpi = null;
            Children.Clear();
            // Removes the prefix to get the identifier. For example, "#Ref-cover.png" becomes
            // "cover.png", which must equal a ProjectImage Identifier and is also used as the file
            // name under Config.BookResourcePath. A null _BackgroundImage throws here.
            string n = _BackgroundImage.ToString().Replace("#Ref-", "");
            foreach (ProjectImage pi in PlayFunction.ProjectImages)
            {
                if (pi.Identifier == n)
                {
                    // The first matching identifier wins and the loop stops there; with no match,
                    // no background image is added.
                    bmpi = new BitmapImage(new Uri("/" + Config.BookResourcePath + n,UriKind.Relative));
                    break;
                }
            }

            // background image
            if ((bmpi != null))
            {
                // Sized to the canvas's current Width and Height and stretched to fill, so the
                // image covers the whole section.
                imgMain = new Image();
                imgMain.Source = bmpi;
                imgMain.Width = Width;
                imgMain.Height = Height;
                imgMain.SetValue(Canvas.LeftProperty, 0.0);
                imgMain.SetValue(Canvas.TopProperty, 0.0);
                imgMain.Stretch = Stretch.Fill;
                Children.Add(imgMain);
            }
            // Reuses the existing MediaElement when one is already set.
            if (_ObjMedia == null){
                 _ObjMedia = new MediaElement();
            }
            if (_ObjMedia != null)
            {
                _ObjMedia.Loaded += ImageLoadedEvent;
            }
            Children.Add(_ObjMedia);
            // Loads without autoplay. An empty _VideoFileName leaves Source null, which makes
            // LoadVideo show an "error" message box.
            LoadVideo(false,"uri");
            
            _ObjMedia.Visibility = Visibility.Visible;
            // LoadVideo has already called SyncSize, so this call repeats the sizing in transform
            // mode.
            if (Config.UsingTransform)
                SyncSize();
            // Runs last, so DrawObject leaves the element with its Source cleared; playback needs
            // a later LoadVideo call to set it again.
            ReleaseVideo();
        }

       
        /// <summary>
        /// Forwards the element's Loaded event to VideoLoaded subscribers, passing null instead of
        /// the real sender.
        /// </summary>
        private void ImageLoadedEvent(object sender, EventArgs e)
        {
            if (VideoLoaded != null)
            {
                VideoLoaded(null, EventArgs.Empty);                
            }
        }

        /// <summary>
        /// Detaches MediaStateChanged and rewinds to zero before anything else. This overload
        /// always clears and reassigns Source. Only the "uri" source kind sets a new one; any other
        /// value leaves Source null and ends in the error message box.
        /// </summary>
        public void LoadVideo(bool autoPlay,String fromSource)
        {
            if (_ObjMedia != null){
                _ObjMedia.CurrentStateChanged -= MediaStateChanged;
                _ObjMedia.Position = new TimeSpan(0);
            }
            else
            {
                _ObjMedia = new MediaElement();
            }

            _ObjMedia.AutoPlay = autoPlay;
            if (!string.IsNullOrEmpty(_VideoFileName))
            {
            
                    String VideoFileName = _VideoFileName;
                    // Clearing first means the null check below always passes, so Source is
                    // reassigned on every call.
                    if (_ObjMedia.Source != null)
                    {
                        _ObjMedia.Source = null;
                    }
                    if (_ObjMedia.Source == null)
                    {
                        
                        String projectPath;
                        String relativePath;
                        DefaultMotherboard dm;
                        switch (fromSource)
                        {
                            case "uri":
                                projectPath = "/" + Config.BookResourcePath + _VideoFileName;
                                // Config.GetResourceURI decides the final path. A result beginning
                                // with "/", such as "/media/intro.wmv", becomes a relative Uri,
                                // and anything else is treated as absolute.
                                relativePath = Config.GetResourceURI(_VideoFileName).ToString();

                                if(relativePath.Substring(0,1)=="/")
                                _ObjMedia.Source = new Uri(relativePath,UriKind.Relative);
                                else
                                    _ObjMedia.Source = new Uri(relativePath,UriKind.Absolute);
                                _ObjMedia.IsMuted = false;
                                // Flags the hosting motherboard as containing video when the
                                // parent is a DefaultMotherboard; the three-argument overload does
                                // not set this flag.
                                if(Parent!=null)
                                {
                                    dm = Parent as DefaultMotherboard;
                                    if(dm!=null)
                                    {
                                        dm.hasVideo = true;
                                    }
                                }
                                break;
                           
                        }
                    }
                
            }
            
            // Calls Play explicitly as well as setting AutoPlay, so playback starts right away.
            if (autoPlay)
                _ObjMedia.Play();
            // SyncSize runs whether or not a Source was set.
            SyncSize();
            if (_ObjMedia.Source == null)
            {
                MessageBox.Show("error");
            }
        }



        /// <summary>
        /// Works like the two-argument LoadVideo, except that an existing Source is kept unless
        /// force is true.
        /// </summary>
        public void LoadVideo(bool autoPlay, String fromSource,Boolean force)
        {
            if (_ObjMedia != null)
            {
                _ObjMedia.CurrentStateChanged -= MediaStateChanged;
                _ObjMedia.Position = new TimeSpan(0);
            }
            else
            {
                _ObjMedia = new MediaElement();
            }

            _ObjMedia.AutoPlay = autoPlay;
            if (!string.IsNullOrEmpty(_VideoFileName))
            {

                String VideoFileName = _VideoFileName;
                if (_ObjMedia.Source == null || force == true)
                {

                    String projectPath;
                    String relativePath;
                    switch (fromSource)
                    {
                        case "uri":
                            projectPath = "/" + Config.BookResourcePath + _VideoFileName;
                            relativePath = Config.GetResourceURI(_VideoFileName).ToString();
                            if(relativePath.Substring(0,1)=="/")
                            _ObjMedia.Source = new Uri(relativePath, UriKind.Relative);
                            else
                                _ObjMedia.Source = new Uri(relativePath, UriKind.Absolute);
                            _ObjMedia.IsMuted = false;
                            break;
                    }
                }

            }

            if (autoPlay)
                _ObjMedia.Play();
            SyncSize();
            if (_ObjMedia.Source == null)
            {
                MessageBox.Show("error");
            }
        }


        /// <summary>
        /// Restores Fill stretching, the given autoplay setting and full volume, then resizes to
        /// the motherboard.
        /// </summary>
        private void ReAddinCanvas(bool autoPlay)
        {
            _ObjMedia.Stretch = Stretch.Fill;
            _ObjMedia.AutoPlay = autoPlay;
            _ObjMedia.Volume = 1.0;
            SyncSize();
        }

        /// <summary>
        /// Restarts the advance delay when the play controller is Playing but the element is in any
        /// state other than Playing or Opening. In that case the media is rewound to the start and
        /// BeginTimer starts counting toward the next item.
        /// </summary>
        protected void MediaStateChanged(object sender, RoutedEventArgs e)
        {
            if ((PlayFunction.playState == PlayState.Playing) &&
                (_ObjMedia.CurrentState != MediaElementState.Playing) &&
                (_ObjMedia.CurrentState != MediaElementState.Opening))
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
                    // Rethrows unchanged, so exceptions still reach the caller.
                    throw ;
                    
                }
               

            }
        }
         

        /// <summary>
        /// Only starts playback; passing false does nothing and does not pause.
        /// </summary>
        public void Play(Boolean isplaying)
        {
            if (isplaying)
                _ObjMedia.Play();

        }

        /// <summary>
        /// MediaElement volume runs from 0 to 1.
        /// </summary>
        public void SetVolume(double volume)
        {
            _ObjMedia.Volume = volume;
        }


        /// <summary>
        /// Forces the canvas and the media to the full motherboard size at the origin with
        /// Stretch.Fill, so the video is scaled to fit without keeping its aspect ratio. In
        /// transform mode Parent must be a DefaultMotherboard, or the cast gives null and the
        /// property access throws. Nothing happens while _ObjMedia is null.
        /// </summary>
        private void SyncSize()
        {
            if (_ObjMedia != null)
            {
                if (Config.UsingTransform)
                {
                    Height = (Parent as DefaultMotherboard).Height;
                    Width = (Parent as DefaultMotherboard).Width;
                    SetValue(Canvas.LeftProperty, 0.0);
                    SetValue(Canvas.TopProperty, 0.0);

                    _ObjMedia.Height = (Parent as DefaultMotherboard).Height;
                    _ObjMedia.Width = (Parent as DefaultMotherboard).Width;
                    _ObjMedia.SetValue(Canvas.LeftProperty, 0.00);
                    _ObjMedia.SetValue(Canvas.TopProperty, 0.00);
                    _ObjMedia.Stretch = Stretch.Fill;
                    // A high z-index keeps the video above other children such as the background
                    // image. The other branch relies only on the media having been added after the
                    // image.
                    Canvas.SetZIndex(_ObjMedia, 1000);
                }
                else
                {
                    Height = PlayFunction.PlayControlProperty.MotherboardHeight;
                    Width = PlayFunction.PlayControlProperty.MotherboardWidth;
                    SetValue(Canvas.LeftProperty, 0.0);
                    SetValue(Canvas.TopProperty, 0.0);

                    _ObjMedia.Height = PlayFunction.PlayControlProperty.MotherboardHeight;
                    _ObjMedia.Width = PlayFunction.PlayControlProperty.MotherboardWidth;
                    _ObjMedia.SetValue(Canvas.LeftProperty, 0.00);
                    _ObjMedia.SetValue(Canvas.TopProperty, 0.00);
                    _ObjMedia.Stretch = Stretch.Fill;
   
                }
                
            }
        }

        /// <summary>
        /// Each call stops any previous timer, creates a new DispatcherTimer and resets startTime,
        /// so the delay is measured from this call.
        /// </summary>
        public virtual void BeginTimer()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= Timer_Tick;
            }
            timer = new DispatcherTimer();
            startTime = DateTime.Now;
            int _triggerCount = 0;    
            if (PlayFunction.PlayController.Project as DefaultProject != null)
            {
                IProcedureSlice ips = (PlayFunction.PlayController.Project as DefaultProject).CurrentProcedure;
                _triggerCount = ips.IntervalSeconds * 100;
            }
             
            // The 10 ms interval only sets how often the delay is checked. Timer_Tick compares
            // elapsed wall-clock time, so late ticks do not lengthen the delay.
            timer.Interval = TimeSpan.FromMilliseconds(10);
            timer.Tick += new EventHandler(Timer_Tick);
            timer.Start();
        }

        /// <summary>
        /// Each tick reads the delay afresh: IntervalSeconds × 1000 ms from the current procedure
        /// when the project is a DefaultProject, else 2000 ms. With IntervalSeconds = 3, the first
        /// tick more than 3000 ms after startTime stops the timer and, if playback is Playing in
        /// Auto mode, calls PlayNext once.
        /// </summary>
        public virtual void Timer_Tick(object sender, EventArgs e)
        {
            int _triggerCount = 0;     
            if(PlayFunction.PlayController.Project as DefaultProject!=null)
            {
                IProcedureSlice ips = (PlayFunction.PlayController.Project as DefaultProject).CurrentProcedure;
                _triggerCount = ips.IntervalSeconds * 1000;
            }
            else
            {
                _triggerCount = 2000;  
            }

            double nowQ1 = DateTime.Now.Subtract(startTime).TotalMilliseconds;
            // The comparison is strict, so with a 0-second interval the first tick after any
            // elapsed time fires.
            if (nowQ1 > _triggerCount)
            {
                // The timer stops before the mode checks, so it also ends when playback is not
                // Playing or the mode is not Auto, and in those cases nothing advances.
                if(timer !=null)
                timer.Stop();            
                if (PlayFunction.playState == PlayState.Playing)
                {
                    if (PlayFunction.PlayController.playMode == PlayMode.Auto)
                    {
                        PlayFunction.PlayController.PlayNext();
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the state handler and drops the Source. The MediaElement stays in Children and
        /// in _ObjMedia for reuse, and the timer is left running.
        /// </summary>
        public virtual void ReleaseVideo()
        {
            if (_ObjMedia != null)
            {
                _ObjMedia.CurrentStateChanged -= MediaStateChanged;
                _ObjMedia.Source = null;
            }


        }
       

    }
}
