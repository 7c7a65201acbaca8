/*
 * Implements a clickable rectangular hotspot. When the mouse button is released over it, it checks
 * the shared affect table for the current slice index and opens either the CorrectPathFileName or
 * the ErrorPathFileName attachment. LoadXML reads the border, fill, file names and the optional
 * display rectangle. DrawObject draws the hotspot and an empty, collapsed DisplayWindow. The first
 * Launch calls DrawWhenClick, which fills that window with an image, or builds a VideoObject and
 * close button, depending on the file extension. Launch then plays mp3 files on a shared media
 * element, pops up the inner window, or asks the host page to open the file; Hidden closes it
 * again. The flags isOpen, enable and IsDrawed and the X, Y, W, H rectangle are the state these
 * methods share.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using eBook.Utility;
using eBook.Control;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.Windows.Browser;
using System.Windows.Input;
using System.Collections.Generic;
using System.Json;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace eBook.Model.Object
{
    public class AffectFinishObject : WhiteboardObjectBase
    {
        /// <summary>
        /// Raised with a null sender once the inner content is ready: after a video is built in
        /// DrawWhenClick, and after each ImageOpened of the display image.
        /// </summary>
        public EventHandler InitialOpen;
        public String Brush
        {
            get
            {
                return _Brush;
            }
            set
            {
                _Brush = value;
            }
        }

        /// <summary>
        /// Read from the SingleSelect attribute in LoadXML. Launch consults it only when deciding
        /// whether to notify a controller before opening.
        /// </summary>
        public Boolean SingleSelect
        {
            get
            {
                return singleSelect;
            }
        }

        #region variables
        private string _BorderStyle;
        private string _BorderColor;
        private string _PathFileName;
        /// <summary>
        /// Gradient frame drawn around the popup content when Background is true. It is created
        /// lazily and may be replaced on every ImageOpened.
        /// </summary>
        private Border borderbg;
        /// <summary>
        /// Hotspot rectangle created by DrawObject. ReScaling and ShowColor dereference it, so
        /// DrawObject must have run before either is called.
        /// </summary>
        private Rectangle obj = null;
        private string _ShapeStyle = "";
        private double _BorderWidth = 0;
        private int _RectangleOrderIndex = 1;
        private bool singleSelect = false;
        private string _Brush = string.Empty;
        public bool Background = false;
        public bool IsUseInnerDisplay = false;
        /// <summary>
        /// Frame thickness in pixels. Content is offset by this amount inside the frame, and the
        /// frame is two thicknesses wider and taller than the content.
        /// </summary>
        private int borderwidth = 5;
        public string AdditionalGroup = "";
        public string ComparedGroupId = "";
        public VideoObject VideoInnerObject = null;
        public Image videoCloseBtn = null;
        /// <summary>
        /// True between a Launch that opens content and the next Hidden. A Launch while it is true
        /// takes the request-back branch instead of opening again.
        /// </summary>
        private bool isOpen = false;
        /// <summary>
        /// Click gate: Launch clears it when opening and a 500 ms timer sets it back. Clicks during
        /// that interval are ignored.
        /// </summary>
        private bool enable = true;
        private PopupWindowAnimation DisplayWindowAnimation = null;
        private bool isPositionSet = false;
        /// <summary>
        /// Toggle for mp3 playback on the shared MediaElement3. True means the next mp3 Launch
        /// stops playback instead of starting it.
        /// </summary>
        public bool isMediaPlaying = false;
        /// <summary>
        /// Canvas that hosts the popup image, or the video frame. It starts Collapsed, and
        /// DisplayWindowAnimation shows and hides it.
        /// </summary>
        public Canvas DisplayWindow = null;
        #endregion

        #region override hm4 methods
        public string Identifier = "";
        /// <summary>
        /// Runs the base initialisation, gives the object a fresh GUID tag and attaches the click
        /// handlers. Each handler is removed before being added, so repeated calls (ReScaling calls
        /// this every time) never leave it attached more than once.
        /// </summary>
        public override void Initial()
        {
            base.Initial();

            this.Tag = System.Guid.NewGuid().ToString();

            this.MouseLeftButtonDown -= MouseLeftButton_Down;
            this.MouseLeftButtonDown += MouseLeftButton_Down;
            this.MouseLeftButtonUp -= MouseLeftButton_Up;
            this.MouseLeftButtonUp += MouseLeftButton_Up;
        }

        /// <summary>
        /// Marks the press as handled so it does not bubble to the page behind the hotspot. The
        /// real action happens on release.
        /// </summary>
        private void MouseLeftButton_Down(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Picks the file to show from the answer state of the current slice, opens it, then resets
        /// the section's affected objects and the table's click list so the next attempt starts
        /// empty.
        /// </summary>
        private void MouseLeftButton_Up(object sender, MouseButtonEventArgs e)
        {
            // The slice index is passed as its decimal string, for example slice 3 becomes "3".
            if (PlayFunction.affectTable.checkAllCorrect2((PlayFunction.CalvaVo.CurrentProjectSliceIndex).ToString()))
            {
                // PathFileName is what Launch and DrawWhenClick read, so it must be set before
                // Launch runs.
                PathFileName = CorrectPathFileName;
            }
            else
            {
                PathFileName = ErrorPathFileName;
            }
            Launch();

            if (imageSection != null)
            {
                imageSection.clearAffectedObjectState();
            }

            PlayFunction.affectTable.alreadyClickAffectList.Clear();

            e.Handled = true;
        }
        
        /// <summary>
        /// Position of the hotspot as a fraction of the reference size, recomputed by each
        /// ReScaling.
        /// </summary>
        private double ScaleX = 0;
        private double ScaleY = 0;

        /// <summary>
        /// Maps the stored boundary from the old reference size to the new parent size. Example:
        /// boundary X=100, Width=200 against a reference width of 1000 gives ScaleX 0.1 and eW 0.2.
        /// With parentW 1500 the rectangle moves to X=150 and becomes 300 wide. The new parent size
        /// then becomes the reference, so the next call scales from these values.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            // Reattaches the click handlers; this also replaces Tag with a new GUID on every
            // rescale.
            this.Initial();

            this._ParentWidth = parentW;
            this._ParentHeight = parentH;

            // Width and height of the hotspot relative to the reference size. A zero reference
            // dimension would make these infinite or NaN.
            double eW = this._BoundaryPoint.Width / this._InitialTargetSize.Width;
            double eH = this._BoundaryPoint.Height / this._InitialTargetSize.Height;

            this.ScaleX = this._BoundaryPoint.X / this._InitialTargetSize.Width;
            this.ScaleY = this._BoundaryPoint.Y / this._InitialTargetSize.Height;

            double finalW = (this._ParentWidth) * eW;
            double finalH = (this._ParentHeight) * eH;

            double posX = (this._ParentWidth) * this.ScaleX;
            double posY = (this._ParentHeight) * this.ScaleY;

            obj.Width = finalW;
            obj.Height = finalH;
            obj.SetValue(Canvas.LeftProperty, posX);
            obj.SetValue(Canvas.TopProperty, posY);

            //同步proxy object
            this._BoundaryPoint.X = posX;
            this._BoundaryPoint.Y = posY;
            this._BoundaryPoint.Width = finalW;
            this._BoundaryPoint.Height = finalH;

            // Storing the parent size as the new reference keeps later rescales relative, instead
            // of compounding from the original size.
            this._InitialTargetSize.Width = parentW;
            this._InitialTargetSize.Height = parentH;
        }

        /// <summary>
        /// Exposes the click gate; false during the 500 ms after an opening Launch.
        /// </summary>
        public bool Enable
        {
            get
            {
                return enable;
            }
        }

        public override double OBJ_X
        {
            get
            {
                return this._BoundaryPoint.X;
            }
            set
            {
                this._BoundaryPoint.X = value;
            }
        }

        public override double OBJ_Y
        {
            get
            {
                return this._BoundaryPoint.Y;
            }
            set
            {
                this._BoundaryPoint.Y = value;
            }
        }

        public override double OBJ_W
        {
            get
            {
                return this._BoundaryPoint.Width;
            }
            set
            {
                this._BoundaryPoint.Width = value;
            }
        }

        public override double OBJ_H
        {
            get
            {
                return this._BoundaryPoint.Height;
            }
            set
            {
                this._BoundaryPoint.Height = value;
            }
        }

        public string PathFileName
        {
            get
            {
                return this._PathFileName;
            }
            set
            {
                this._PathFileName = value;
            }
        }

        /// <summary>
        /// True while the attachment is considered open, from Launch until Hidden.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return isOpen;
            }
        }

        /// <summary>
        /// Reads the object's settings from its XML element. BorderColor, BorderStyle and
        /// BorderWidth must be present, because their Value is read without a null check. Every
        /// other attribute has a default. Numbers are parsed with PlayFunction.CurrentCultureInfo,
        /// so the decimal separator must match that culture.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            this.baseLoadXML(el);

            this._BorderColor = el.Attribute("BorderColor").Value;
            this._BorderStyle = el.Attribute("BorderStyle").Value;
            this._BorderWidth = Double.Parse(el.Attribute("BorderWidth").Value, PlayFunction.CurrentCultureInfo);

            // A missing ShapeStyle falls back to an outline-only rectangle; only "FillRectangle"
            // makes DrawObject use Brush.
            this._ShapeStyle = el.Attribute("ShapeStyle") != null ? el.Attribute("ShapeStyle").Value : "Rectangle";
            this._Brush = el.Attribute("Brush") != null ? el.Attribute("Brush").Value : DrawingTool.ToArgb(Colors.Transparent).ToString();

            if (el.Attribute("CorrectPathFileName") != null)
            {
                this.CorrectPathFileName = el.Attribute("CorrectPathFileName").Value;
            }

            if (el.Attribute("ErrorPathFileName") != null)
            {
                this.ErrorPathFileName = el.Attribute("ErrorPathFileName").Value;
            }

            if (el.Attribute("AdditionalGroup") != null)
            {
                this.AdditionalGroup = el.Attribute("AdditionalGroup").Value;
            }

            if (el.Attribute("ComparedGroupId") != null)
            {
                this.ComparedGroupId = el.Attribute("ComparedGroupId").Value;
            }


            if (el.Attribute("Identifier") != null)
            {
                Identifier = el.Attribute("Identifier").Value;
            }

            // An explicit IsSetLocation decides inner display: "1" enables it and any other value
            // disables it. Without that attribute, inner display is enabled only when all five of
            // X, Y, H, W and Background are present.
            if (el.Attribute("IsSetLocation") != null)
            {
                if (el.Attribute("IsSetLocation").Value == "1")
                {
                    this.IsUseInnerDisplay = true;
                }
                else
                {
                    this.IsUseInnerDisplay = false;
                }
            }
            else
            {
                if (el.Attribute("X") != null && el.Attribute("Y") != null && el.Attribute("H") != null && el.Attribute("W") != null && el.Attribute("Background") != null)
                    this.IsUseInnerDisplay = true;
                else
                    this.IsUseInnerDisplay = false;
            }

            // A missing coordinate becomes 0. When X, Y, W and H are all 0, the image and video
            // handlers size and centre the content inside the parent instead.
            this.X = el.Attribute("X") != null ? Double.Parse(el.Attribute("X").Value, PlayFunction.CurrentCultureInfo) : 0;
            this.Y = el.Attribute("Y") != null ? Double.Parse(el.Attribute("Y").Value, PlayFunction.CurrentCultureInfo) : 0;
            this.H = el.Attribute("H") != null ? Double.Parse(el.Attribute("H").Value, PlayFunction.CurrentCultureInfo) : 0;
            this.W = el.Attribute("W") != null ? Double.Parse(el.Attribute("W").Value, PlayFunction.CurrentCultureInfo) : 0;
            // bool.Parse accepts only "True" or "False" in any letter case; a value such as "1"
            // throws FormatException.
            this.Background = el.Attribute("Background") != null ? bool.Parse(el.Attribute("Background").Value) : false;
            // "0" turns single select off and any other value turns it on; a missing attribute
            // uses Config.AddObjSingalSelectDefault.
            singleSelect = el.Attribute("SingleSelect") != null ? (el.Attribute("SingleSelect").Value == "0") ? false : true : Config.AddObjSingalSelectDefault;
        }

        /// <summary>
        /// Popup rectangle in the parent's coordinates. The image and video handlers may overwrite
        /// it with a fitted, centred size the first time content opens.
        /// </summary>
        public double X;
        public double Y;
        public double W;
        public double H;
        #endregion

        #region public method
        /// <summary>
        /// Opens or re-requests the attachment named by PathFileName. It first builds the inner
        /// content once through DrawWhenClick, then acts only when enable is true. For a closed
        /// attachment it plays an mp3, pops up the inner display, or hands the file to the host
        /// page, and re-enables itself after 500 ms. For an open one it asks an ImageSection
        /// controller to call related objects back.
        /// </summary>
        public void Launch()
        {
            // Must come before the branch below: DrawWhenClick can reset isOpen and enable and
            // clears IsUseInnerDisplay for unsupported extensions.
            DrawWhenClick();

            if (enable)
            {
                if (!isOpen)
                {
                    if (singleSelect)
                    {
                        if (controller != null)
                        {
                            if (controller.GetType() == typeof(IntroductionObject))
                            {
                                IntroductionObject io = controller as IntroductionObject;
                                io.CallOnePictureShown(this);
                            }
                            ImageSection iS = controller as ImageSection;
                            if (iS != null)
                            {
                                iS.CallOnePictureShown(this);
                            }
                        }
                    }
                    // Closes the gate at once so rapid repeated clicks do not open the content
                    // twice; myDispatcherTimer2 reopens it.
                    enable = false;

                    string ext = string.Empty;
                    // The extension is the text after the last dot, lower-cased, so
                    // "music/Track.MP3" gives "mp3". A name without a dot skips all opening and
                    // only the timer and isOpen below run.
                    if (!(_PathFileName.LastIndexOf(".") < 0))
                    {
                        ext = _PathFileName.Substring(_PathFileName.LastIndexOf(".") + 1).ToLower();

                        if (ext == "mp3")
                        {
                            string source = Config.GetResourceURI(_PathFileName).ToString();
                            if (isMediaPlaying)
                            {
                                PlayFunction.CalvaVo.MediaElement3.Stop();
                                isMediaPlaying = false;
                            }
                            else
                            {
                                // A resource URI that begins with "/" is treated as relative to
                                // the application package; anything else must be absolute.
                                PlayFunction.CalvaVo.MediaElement3.Source = (source.Substring(0, 1) == "/") ? new Uri(source, UriKind.Relative) : new Uri(source, UriKind.Absolute);
                                PlayFunction.CalvaVo.MediaElement3.Play();
                                isMediaPlaying = true;
                            }
                        }
                        else
                        {
                            #region
                            // Inner display needs three things: the XML asked for it, a window
                            // exists, and the global ShowAttachmentInside setting is on. Otherwise
                            // the file is opened by the host page.
                            if (IsUseInnerDisplay && DisplayWindow != null && Config.ShowAttachmentInside)
                            {

                                // The image source is reassigned if the image has not finished
                                // opening yet, and on every launch in Practice mode.
                                if (!isImageOpenedExecuted || PlayFunction.OpMode == OperationMode.Practice)
                                {
                                    foreach (UIElement ui in DisplayWindow.Children)
                                    {
                                        if (ui is Image)
                                        {
                                            Image img = ui as Image;
                                            BitmapImage bi = null;
                                            if (_PathFileName != "")
                                            {
                                                string source = Config.GetResourceURI(_PathFileName).ToString();
                                                if (source.Substring(0, 1) == "/")
                                                {
                                                    bi = new BitmapImage(new Uri(source, UriKind.Relative));
                                                    img.Source = bi;
                                                }
                                                else
                                                {
                                                    img.Source = new ImageSourceConverter().ConvertFromString(source) as ImageSource;
                                                }
                                            }

                                        }
                                    }
                                }

                                DisplayWindowAnimation.Popup();
                                // These handlers are added on every launch and removed again in
                                // Hidden, so each open-close pair leaves them attached once at
                                // most.
                                DisplayWindow.MouseLeftButtonDown += DisplayWindow_MouseLeftButtonDown;
                                DisplayWindow.MouseLeftButtonUp += DisplayWindow_MouseLeftButtonUp;

                                if (VideoInnerObject != null)
                                {
                                    // A video released by Release is reloaded before it is shown
                                    // again.
                                    if (VideoInnerObject.IsReleased)
                                        VideoInnerObject.Reload();
                                    VideoInnerObject.MouseLeftButtonDown += VideoInnerObject_MouseLeftButtonDown;
                                    VideoInnerObject.MouseLeftButtonUp += VideoInnerObject_MouseLeftButtonUp;
                                    VideoInnerObject.Visibility = Visibility.Visible;
                                    if (videoCloseBtn != null)
                                    {
                                        videoCloseBtn.MouseLeftButtonDown += videoCloseBtn_MouseLeftButtonDown;
                                        videoCloseBtn.MouseLeftButtonUp += videoCloseBtn_MouseLeftButtonUp;
                                        videoCloseBtn.Visibility = Visibility.Visible;
                                    }

                                    // Polls every 350 ms, calling StartPlayVideo until the media
                                    // reports Playing. It gives up if the attachment is closed in
                                    // the meantime. The first tick comes after Launch has set
                                    // isOpen to true at its end, so the isOpen check does not stop
                                    // it on the first tick.
                                    DispatcherTimer myDispatcherTimer = new System.Windows.Threading.DispatcherTimer();
                                    myDispatcherTimer.Interval = new System.TimeSpan(0, 0, 0, 0, 350);
                                    myDispatcherTimer.Tick += new EventHandler((sender, ee) =>
                                    {
                                        if (!isOpen)
                                        {
                                            myDispatcherTimer.Stop();
                                            return;
                                        }
                                        VideoInnerObject.StartPlayVideo();
                                        if (VideoInnerObject.MediaObject.CurrentState == MediaElementState.Playing)
                                        {
                                            myDispatcherTimer.Stop();
                                        }
                                    });
                                    myDispatcherTimer.Start();

                                    // When the media opens and no rectangle was configured (all
                                    // four values 0), the video is fitted to the parent canvas and
                                    // centred. Example: parent 800 wide with a fitted width of 640
                                    // gives X = 400 - 320 = 80. With Background, the video sits
                                    // borderwidth pixels inside that point (left 85) and the frame
                                    // starts at X.
                                    VideoInnerObject.MediaOpen += (ss, ee) =>
                                    {
                                        double naturalWidth = VideoInnerObject.MediaObject.NaturalVideoWidth;
                                        double naturalHeight = VideoInnerObject.MediaObject.NaturalVideoHeight;
                                        if (X == 0 && Y == 0 && W == 0 && H == 0)
                                        {
                                            double areaWidth = (base.Parent as Canvas).ActualWidth;
                                            double areaHeight = (base.Parent as Canvas).ActualHeight;

                                            Size tempsize = new Size();
                                            tempsize = DrawingTool.KeepScaleAndZoomOutToFitA(new Size(naturalWidth, naturalHeight), new Size(areaWidth, areaHeight));

                                            W = tempsize.Width;
                                            H = tempsize.Height;

                                            X = areaWidth / 2 - W / 2;
                                            Y = areaHeight / 2 - H / 2;
                                            VideoInnerObject.OBJ_W = W;
                                            VideoInnerObject.OBJ_H = H;
                                            VideoInnerObject.OBJ_X = X;
                                            VideoInnerObject.OBJ_Y = Y;
                                        }
                                        double ox = 0;
                                        double oy = 0;
                                        double left = Canvas.GetLeft(VideoInnerObject);
                                        double top = Canvas.GetTop(VideoInnerObject);
                                        // ox and oy stay 0 unless the position actually changed;
                                        // SetBackground then places the frame at those
                                        // coordinates.
                                        if (Background)
                                        {
                                            if (left != X + borderwidth)
                                            {
                                                Canvas.SetLeft(VideoInnerObject, X + borderwidth);
                                                ox = X;
                                            }

                                            if (top != Y + borderwidth)
                                            {
                                                Canvas.SetTop(VideoInnerObject, Y + borderwidth);
                                                oy = Y;
                                            }
                                        }
                                        else
                                        {
                                            if (left != X)
                                            {
                                                Canvas.SetLeft(VideoInnerObject, X);
                                                ox = X;
                                            }

                                            if (top != Y)
                                            {
                                                Canvas.SetTop(VideoInnerObject, Y);
                                                oy = Y;
                                            }
                                        }
                                        VideoInnerObject.SyncSizeAnotBoundary(0, 0, W, H);
                                        SetBackground(W, H, ox, oy);
                                    };
                                    // Applies the current rectangle right away, before MediaOpen
                                    // fires, so the video appears at the configured position with
                                    // the same frame offset rules as above.
                                    VideoInnerObject.OBJ_W = W;
                                    VideoInnerObject.OBJ_H = H;
                                    VideoInnerObject.OBJ_X = X;
                                    VideoInnerObject.OBJ_Y = Y;

                                    double currentLeft = Canvas.GetLeft(VideoInnerObject);
                                    double currentTop = Canvas.GetTop(VideoInnerObject);
                                    if (Background)
                                    {
                                        if (currentLeft != X + borderwidth)
                                            Canvas.SetLeft(VideoInnerObject, X + borderwidth);
                                        if (currentTop != Y + borderwidth)
                                            Canvas.SetTop(VideoInnerObject, Y + borderwidth);
                                    }
                                    else
                                    {
                                        if (currentLeft != X)
                                            Canvas.SetLeft(VideoInnerObject, X);
                                        if (currentTop != Y)
                                            Canvas.SetTop(VideoInnerObject, Y);
                                    }
                                    VideoInnerObject.SyncSizeAnotBoundary(0, 0, W, H);
                                    // Keeps the video above ordinary page content; the close
                                    // button is placed above it at 1000.
                                    Canvas.SetZIndex(VideoInnerObject, 999);
                                }
                            }
                            else
                            {
                                // Calls the JavaScript function OpenFileCMD on the hosting HTML
                                // page with the file's resource path; this needs HTML access from
                                // the plug-in.
                                HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(PathFileName));
                            }
                            #endregion
                        }
                    }

                    // Reopens the click gate 500 ms after opening and stops itself after one tick.
                    System.Windows.Threading.DispatcherTimer myDispatcherTimer2 = new System.Windows.Threading.DispatcherTimer();
                    myDispatcherTimer2.Interval = new System.TimeSpan(0, 0, 0, 0, 500);
                    myDispatcherTimer2.Tick += new EventHandler((ss, ee) =>
                    {
                        enable = true;
                        myDispatcherTimer2.Stop();
                    });
                    myDispatcherTimer2.Start();

                    // Set after all opening work, so the next Launch goes to the request-back
                    // branch until Hidden clears it.
                    isOpen = true;
                }
                else
                {
                    // Already open: asks an ImageSection controller to call its related objects
                    // back.
                    if (controller != null)
                    {
                        if (controller.GetType() == typeof(IntroductionObject))
                        {
                            IntroductionObject io = controller as IntroductionObject;
                        }
                        ImageSection iS = controller as ImageSection;
                        if (iS != null)
                        {
                            iS.RequestAllRelatedBack(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Detaches itself after one release and swallows the event; the close action itself
        /// happens on press.
        /// </summary>
        void videoCloseBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (videoCloseBtn != null)
                videoCloseBtn.MouseLeftButtonUp -= videoCloseBtn_MouseLeftButtonUp;
            e.Handled = true;
        }

        /// <summary>
        /// Swallows the release on the video so it does not reach the hotspot or the page, and
        /// detaches after one use.
        /// </summary>
        void VideoInnerObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (VideoInnerObject != null)
                VideoInnerObject.MouseLeftButtonUp -= VideoInnerObject_MouseLeftButtonUp;
            e.Handled = true;

        }

        /// <summary>
        /// Records the popup as the last clicked whiteboard object and stops the press from
        /// bubbling.
        /// </summary>
        void DisplayWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PlayFunction.LastWhiteobjectOnClick = DisplayWindow;
            e.Handled = true;
        }

        /// <summary>
        /// A release anywhere on the popup window closes it.
        /// </summary>
        void DisplayWindow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Hidden();
            e.Handled = true;
        }

        /// <summary>
        /// Sizes and places the gradient frame around content of size W by H whose frame corner is
        /// at X, Y. Example: W=640 and borderwidth 5 give a 650-wide frame. Does nothing when
        /// Background is false. borderbg must already exist.
        /// </summary>
        private void SetBackground(double W, double H, double X, double Y)
        {
            if (Background)
            {
                #region add_background
                borderbg.Height = H + borderwidth * 2;
                borderbg.Width = W + borderwidth * 2;
                borderbg.BorderThickness = new Thickness(borderwidth);

                Canvas.SetTop(borderbg, Y);
                Canvas.SetLeft(borderbg, X);

                // Gradient runs from the bottom-right corner (black at offset 0) to the top-left
                // corner (the fixed colour at offset 1).
                LinearGradientBrush gradientBrush = new LinearGradientBrush();
                gradientBrush.StartPoint = new Point(1, 1);
                gradientBrush.EndPoint = new Point(0, 0);
                GradientStop stop1 = new GradientStop();
                stop1.Color = Colors.Black;
                gradientBrush.GradientStops.Add(stop1);
                GradientStop stop2 = new GradientStop();
                string colorstr = "FFA3A3A3";
                stop2.Color = eBook.Utility.DrawingTool.ToColor(colorstr);
                stop2.Offset = 1;
                gradientBrush.GradientStops.Add(stop2);
                borderbg.BorderBrush = gradientBrush;
                #endregion
            }
        }
        /// <summary>
        /// Closes whatever Launch opened. It animates the window away only if it is visible,
        /// detaches the window's click handlers, stops the video and rewinds it to zero, and
        /// collapses the video and its close button. It then clears isOpen. Repeated calls leave
        /// the event lists unchanged, since removing a handler that is not attached has no effect.
        /// </summary>
        public void Hidden()
        {
            if (this.DisplayWindow != null)
            {
                if (this.DisplayWindow.Visibility == Visibility.Visible)
                    this.DisplayWindowAnimation.Hide();
                this.DisplayWindow.MouseLeftButtonDown -= DisplayWindow_MouseLeftButtonDown;
                this.DisplayWindow.MouseLeftButtonUp -= DisplayWindow_MouseLeftButtonUp;
            }
            if (VideoInnerObject != null)
            {
                VideoInnerObject.MediaObject.Stop();
                VideoInnerObject.MediaObject.Position = new TimeSpan(0, 0, 0);
                VideoInnerObject.Visibility = Visibility.Collapsed;
            }
            if (videoCloseBtn != null)
                videoCloseBtn.Visibility = Visibility.Collapsed;
            isOpen = false;

        }
        #endregion

        #region Object方法
        /// <summary>
        /// Rebuilds the hotspot rectangle from the loaded style and creates a fresh, collapsed
        /// DisplayWindow with its popup animation. The old rectangle is removed first, so a redraw
        /// never stacks two of them.
        /// </summary>
        public override void DrawObject()
        {
            if (obj != null)
                this.Children.Remove(obj);
            obj = new Rectangle();
            if (_ShapeStyle == "FillRectangle")
                obj.Fill = DrawingTool.ColorParser(Brush);
            else
                obj.Fill = new SolidColorBrush(Colors.Transparent);

            string backgroundColor = DrawingTool.ToArgb(Colors.Black).ToString();
            // Border styles map to dash patterns 0 to 4; an unknown or missing style uses the
            // solid pattern.
            switch (_BorderStyle)
            {
                case "Solid":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(0);
                    break;
                case "Dot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(1);
                    break;
                case "Dash":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(2);
                    break;
                case "DashDot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(3);
                    break;
                case "DashDotDot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(4);
                    break;
                default:
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(0);
                    break;
            }

            // Without a border colour the outline is red; ShowColor applies the same rule.
            if (_BorderColor != null)
                obj.Stroke = DrawingTool.ColorParser(_BorderColor);
            else
                obj.Stroke = new SolidColorBrush(Colors.Red);

            obj.StrokeThickness = (double)_BorderWidth;
            this.Children.Add(obj);


            // The new window is not attached to any parent here; DrawWhenClick positions it and
            // adds it to the visual tree on the next launch.
            this.DisplayWindow = new Canvas();
            this.DisplayWindow.Visibility = Visibility.Collapsed;

            // MouseEnter is removed before being added so repeated redraws keep one handler.
            this.MouseEnter -= OnMouseEnter;
            this.MouseEnter += OnMouseEnter;
            this.MouseLeave += new MouseEventHandler(AdditionalFileObject_MouseLeave);

            DisplayWindowAnimation = new PopupWindowAnimation(this.DisplayWindow);
        }

        private bool IsDrawed = false;

        Storyboard ShowWindow = null;
        public double imageWidth = 0;
        public double imageHeight = 0;
        public bool isImageOpenedExecuted = false;
        private bool StoryboardFinish = true;
        /// <summary>
        /// Builds the popup content once per IsDrawed cycle; ReloadPicture clears the flag to allow
        /// a rebuild. Only jpg and png (an Image in DisplayWindow) and wmv and mp4 (a VideoObject
        /// beside the hotspot) are built. Any other extension, or a name with no dot, turns inner
        /// display off so Launch hands the file to the host page. _PathFileName must be non-null.
        /// </summary>
        public void DrawWhenClick()
        {
            if (IsDrawed)
                return;
            bool doDraw = false;
            ext = string.Empty;
            if (!(_PathFileName.LastIndexOf(".") < 0))
            {
                ext = _PathFileName.Substring(_PathFileName.LastIndexOf(".") + 1).ToLower();

                if (ext == "jpg" || ext == "png" || ext == "wmv" || ext == "mp4")
                    doDraw = true;
            }

            if (doDraw)
            {
                // Building content resets the open and gate flags so Launch treats it as closed
                // and clickable.
                isOpen = false;
                enable = true;
                #region
                if (this.DisplayWindow == null)
                {
                    this.DisplayWindow = new Canvas();
                    DisplayWindowAnimation = new PopupWindowAnimation(this.DisplayWindow);
                }
                #endregion
                #region 根據類型決定畫法
                // The window takes the configured rectangle and stays collapsed until Launch pops
                // it up.
                Canvas.SetLeft(this.DisplayWindow, X);
                Canvas.SetTop(this.DisplayWindow, Y);
                this.DisplayWindow.Width = W;
                this.DisplayWindow.Height = H;
                this.DisplayWindow.Visibility = Visibility.Collapsed;
                if (ext == "jpg" || ext == "png")
                {
                    BitmapImage bi = null;
                    // A previous image is taken out of its panel first, so a rebuild does not
                    // leave a stale image behind.
                    if (displayImage != null)
                    {
                        Panel tp = displayImage.Parent as Panel;
                        if (tp != null)
                            tp.Children.Remove(displayImage);
                        displayImage = null;
                    }
                    displayImage = new Image();
                    // Reset before the new image loads; displayImage_ImageOpened sets it, and
                    // Launch then skips reassigning the source outside Practice mode.
                    isImageOpenedExecuted = false;
                    displayImage.ImageOpened += new EventHandler<RoutedEventArgs>(displayImage_ImageOpened);

                    if (_PathFileName != "")
                    {
                        string source = Config.GetResourceURI(_PathFileName).ToString();
                        if (source.Substring(0, 1) == "/")
                        {
                            bi = new BitmapImage(new Uri(source, UriKind.Relative));
                            displayImage.Source = bi;
                        }
                        else
                        {
                            displayImage.Source = new ImageSourceConverter().ConvertFromString(source) as ImageSource;
                        }
                    }

                    displayImage.VerticalAlignment = VerticalAlignment.Stretch;
                    displayImage.HorizontalAlignment = HorizontalAlignment.Stretch;
                    displayImage.Margin = new Thickness(0, 0, 0, 0);

                    this.DisplayWindow.Children.Add(displayImage);

                    if (Background)
                    {
                        if (borderbg == null)
                        {
                            borderbg = new Border();
                        }

                        borderbg.Height = DisplayWindow.Height + borderwidth * 2;
                        borderbg.Width = DisplayWindow.Width + borderwidth * 2;
                        borderbg.BorderThickness = new Thickness(borderwidth);

                        // The frame starts at minus borderwidth (-5, -5) inside the window, so it
                        // surrounds content that starts at 0, 0.
                        Canvas.SetTop(borderbg, -borderwidth);
                        Canvas.SetLeft(borderbg, -borderwidth);

                        LinearGradientBrush gradientBrush = new LinearGradientBrush();
                        gradientBrush.StartPoint = new Point(1, 1);
                        gradientBrush.EndPoint = new Point(0, 0);
                        GradientStop stop1 = new GradientStop();
                        stop1.Color = Colors.Black;
                        gradientBrush.GradientStops.Add(stop1);
                        GradientStop stop2 = new GradientStop();
                        string colorstr = "FFA3A3A3";
                        stop2.Color = eBook.Utility.DrawingTool.ToColor(colorstr);
                        stop2.Offset = 1;
                        gradientBrush.GradientStops.Add(stop2);
                        borderbg.BorderBrush = gradientBrush;
                        if (!this.DisplayWindow.Children.Contains(borderbg))
                            this.DisplayWindow.Children.Add(borderbg);
                    }

                    // Inside an ImageSection the window goes into the section itself at z-index
                    // 100, above the other hotspots; otherwise it is nested inside this object.
                    bool started = false;
                    Canvas area = base.Parent as Canvas;
                    if (area != null)
                        if (area is ImageSection)
                        {
                            started = true;
                            area.Children.Add(this.DisplayWindow);
                            Canvas.SetZIndex(this.DisplayWindow, 100);
                        }

                    if (!started)
                        this.Children.Add(this.DisplayWindow);
                }
                else if (ext == "wmv" || ext == "mp4")
                {
                    // The video is created from an XML description filled with a new GUID
                    // identifier, this file name and the current W and H at location 0, 0.
                    // Initial, LoadXML and DrawObject are called in that order, and it is added
                    // hidden to the same parent panel as the hotspot.
                    VideoObject vo = new VideoObject();
                    string documentXML = String.Format(@"<WhiteboardObject FormatterType=""Dorsatro.AddIns.Whiteboard.VideoObjectFormatter""  BackColor=""-16776961"" BoundaryPoint.Bounds.Location.X=""{2}"" BoundaryPoint.Bounds.Location.Y=""{3}"" BoundaryPoint.Bounds.Size.Width=""{4}"" BoundaryPoint.Bounds.Size.Height=""{5}"" ForeColor=""255"" InitialTargetSize.Width=""1018"" InitialTargetSize.Height=""763"" Name=""影片1"" PixelSize=""3.0000"" Scale.X=""0.818271119843"" Scale.Y=""0.817824377457"" _CustomerCusor=""radioButtonDefault"" IsSelected=""1"" LayerIndex=""0"" OrderIndex=""1"" Visible=""0"" BorderStyle=""Solid"" ShapeStyle=""Rectangle"" BorderColor=""255"" BorderWidth=""0.0000"" Description="""" RectangleOrderIndex=""0""  AutoPlay=""0"" SliderBar=""false"" Fadeout=""false"" VideoFileNameMapping=""005_c517b0a1-4dc1-4031-a805-69bb58fdf360.mp4""  Identifier=""{0}"" VideoFileName=""{1}""/>", Guid.NewGuid().ToString(), _PathFileName, "0", "0", W.ToString(), H.ToString());
                    XElement x = XElement.Parse(documentXML);
                    vo.Visibility = Visibility.Collapsed;
                    vo.Initial();
                    vo.LoadXML(x);
                    vo.DrawObject();
                    (this.Parent as Panel).Children.Add(vo);
                    VideoInnerObject = vo;
                    Canvas.SetZIndex(vo, 999);
                    // The close button is 40 by 40 and sits in the video's top-right corner.
                    // Example: X=100, W=400 gives left 455, so the button ends at 495, 5 px inside
                    // the right edge, and 5 px below the top.
                    videoCloseBtn = new Image() { Source = new BitmapImage(new Uri("/eBook;component/Images/videoclose2.png", UriKind.Relative)), Width = 40, Height = 40 };
                    (this.Parent as Panel).Children.Add(videoCloseBtn);
                    Canvas.SetZIndex(videoCloseBtn, 1000);
                    Canvas.SetLeft(videoCloseBtn, X + W - 45);
                    Canvas.SetTop(videoCloseBtn, Y + 5);
                    

                    Canvas.SetLeft(vo, X);
                    Canvas.SetTop(vo, Y);
                    vo.Width = W;
                    vo.Height = H;
                    vo.MediaObject.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    vo.MediaObject.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    vo.MediaObject.Margin = new Thickness(0, 0, 0, 0);

                    //加上背景
                    if (Background)
                    {
                        borderbg = new Border() { Height = (DisplayWindow.Height + borderwidth * 2), Width = (DisplayWindow.Width + borderwidth * 2), BorderThickness = new Thickness(borderwidth) };
                        SetBackground(W, H, X, Y);
                        DisplayWindow.Children.Add(borderbg);
                    }

                    bool started = false;
                    Canvas area = base.Parent as Canvas;
                    if (area != null)
                        if (area is ImageSection)
                        {
                            started = true;
                            area.Children.Add(this.DisplayWindow);
                            Canvas.SetZIndex(this.DisplayWindow, 100);
                        }

                    if (!started)
                        this.Children.Add(this.DisplayWindow);

                    //記入Invoke
                    if (InitialOpen != null)
                        InitialOpen(null, EventArgs.Empty);
                }
                #endregion
            }
            else
                IsUseInnerDisplay = false;
            IsDrawed = true;
        }

        void videoCloseBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (videoCloseBtn != null)
                videoCloseBtn.MouseLeftButtonDown -= videoCloseBtn_MouseLeftButtonDown;
            Hidden();
            e.Handled = true;
        }

        void VideoInnerObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (VideoInnerObject != null)
                VideoInnerObject.MouseLeftButtonDown -= VideoInnerObject_MouseLeftButtonDown;
            e.Handled = true;

        }

        /// <summary>
        /// Releases the inner video and closes the popup, then removes the window from its parent
        /// and drops it. After this, DisplayWindow is null until DrawObject or DrawWhenClick
        /// creates a new one.
        /// </summary>
        public override void Release()
        {
            if (VideoInnerObject != null)
                VideoInnerObject.Release();
            if (this.DisplayWindow != null)
            {
                Hidden();
                if (this.DisplayWindow.Parent != null)
                {
                    Panel pa = this.DisplayWindow.Parent as Panel;
                    pa.Children.Remove(this.DisplayWindow);
                }

                this.DisplayWindow = null;
            }
        }

        /// <summary>
        /// Runs when the display image has loaded and its real size is known. If no rectangle was
        /// configured (all four values 0), it takes the image's actual size, shrinks it to fit the
        /// parent when it is larger, and centres it. Example: a 400 by 300 image in an 800 by 600
        /// area gives X=200, Y=150. Otherwise it stretches the image to fill the configured
        /// rectangle. It then raises InitialOpen.
        /// </summary>
        void displayImage_ImageOpened(object sender, RoutedEventArgs e)
        {
            //Seek Size
            isImageOpenedExecuted = true;

            Image img = sender as Image;

            // ActualWidth and ActualHeight are read from the loaded image; these become W and H in
            // the unconfigured case.
            imageWidth = (double)img.GetValue(Image.ActualWidthProperty);
            imageHeight = (double)img.GetValue(Image.ActualHeightProperty);

            if (X == 0 && Y == 0 && H == 0 & W == 0)
            {
                W = imageWidth;
                H = imageHeight;

                double areaWidth = (base.Parent as Canvas).ActualWidth;
                double areaHeight = (base.Parent as Canvas).ActualHeight;

                Size tempsize = new Size();
                if (W > areaWidth || H > areaHeight)
                {
                    tempsize = DrawingTool.KeepScaleAndZoomOutToFit(new Size(W, H), new Size(areaWidth, areaHeight));
                }
                else
                {
                    tempsize = new Size(W, H);
                }

                W = tempsize.Width;
                H = tempsize.Height;

                X = areaWidth / 2 - W / 2;
                Y = areaHeight / 2 - H / 2;
                img.Width = W;
                img.Height = H;
                Canvas.SetLeft(DisplayWindow, X);
                Canvas.SetTop(DisplayWindow, Y);
                DisplayWindow.Width = W;
                DisplayWindow.Height = H;
                if (Background)
                {
                    LinearGradientBrush gradientBrush = new LinearGradientBrush();
                    gradientBrush.StartPoint = new Point(1, 1);
                    gradientBrush.EndPoint = new Point(0, 0);
                    GradientStop stop1 = new GradientStop();
                    stop1.Color = Colors.Black;
                    gradientBrush.GradientStops.Add(stop1);
                    GradientStop stop2 = new GradientStop();
                    string colorstr = "FFA3A3A3";
                    stop2.Color = eBook.Utility.DrawingTool.ToColor(colorstr);
                    stop2.Offset = 1;
                    gradientBrush.GradientStops.Add(stop2);
                    if (borderbg != null && this.DisplayWindow.Children.Contains(borderbg))
                        this.DisplayWindow.Children.Remove(borderbg);
                    borderbg = new Border();
                    // The frame is 4 px smaller than the full border box and shifted 2 px inward.
                    // With borderwidth 5 it starts at -3 and is W+6 wide, overlapping the image
                    // edge by 2 px. Inserting at index 0 draws it beneath the image.
                    borderbg.Height = DisplayWindow.Height + (borderwidth * 2) - 4;
                    borderbg.Width = DisplayWindow.Width + (borderwidth * 2) - 4;
                    borderbg.BorderThickness = new Thickness(borderwidth);
                    borderbg.BorderBrush = gradientBrush;
                    borderbg.CornerRadius = new CornerRadius(borderwidth);
                    Canvas.SetTop(borderbg, -borderwidth + 2);
                    Canvas.SetLeft(borderbg, -borderwidth + 2);
                    this.DisplayWindow.Children.Insert(0, borderbg);
                }
            }
            else
            {
                Canvas.SetLeft(DisplayWindow, X);
                Canvas.SetTop(DisplayWindow, Y);
                DisplayWindow.Width = W;
                DisplayWindow.Height = H;
                // The window is emptied and rebuilt so the image and frame are added in a known
                // order; the frame is added first and so is drawn under the image.
                DisplayWindow.Children.Clear();

                img.Stretch = System.Windows.Media.Stretch.Fill;
                img.Width = DisplayWindow.Width;
                img.Height = DisplayWindow.Height;
                if (Background)
                {
                    LinearGradientBrush gradientBrush = new LinearGradientBrush();
                    gradientBrush.StartPoint = new Point(1, 1);
                    gradientBrush.EndPoint = new Point(0, 0);
                    GradientStop stop1 = new GradientStop();
                    stop1.Color = Colors.Black;
                    gradientBrush.GradientStops.Add(stop1);
                    GradientStop stop2 = new GradientStop();
                    string colorstr = "FFA3A3A3";
                    stop2.Color = eBook.Utility.DrawingTool.ToColor(colorstr);
                    stop2.Offset = 1;
                    gradientBrush.GradientStops.Add(stop2);
                    borderbg = new Border();
                    borderbg.Height = DisplayWindow.Height + (borderwidth * 2) - 4;
                    borderbg.Width = DisplayWindow.Width + (borderwidth * 2) - 4;
                    borderbg.BorderThickness = new Thickness(borderwidth);
                    borderbg.BorderBrush = gradientBrush;
                    borderbg.CornerRadius = new CornerRadius(borderwidth);
                    Canvas.SetTop(borderbg, -borderwidth + 2);
                    Canvas.SetLeft(borderbg, -borderwidth + 2);
                    if (!this.DisplayWindow.Children.Contains(borderbg))
                        this.DisplayWindow.Children.Add(borderbg);
                }

                // After Clear the image normally has no parent. The check covers an image that
                // sits in another panel, since an element can have only one parent.
                if (img.Parent != null)
                {
                    Panel p = img.Parent as Panel;
                    p.Children.Remove(img);
                }
                if (!DisplayWindow.Children.Contains(img))
                    this.DisplayWindow.Children.Add(img);

            }

            //記入Invoke
            if (InitialOpen != null)
                InitialOpen(null, EventArgs.Empty);
        }
        #endregion

        #region void method
        /// <summary>
        /// Clears the flag OnMouseEnter may have set, once the pointer leaves the hotspot.
        /// </summary>
        private void AdditionalFileObject_MouseLeave(object sender, MouseEventArgs e)
        {
            PlayFunction.IsInActionAbleObject = false;
        }
        /// <summary>
        /// Shows or hides the hotspot outline by swapping its stroke. Hiding uses a transparent
        /// stroke, so the rectangle keeps its size and stays clickable.
        /// </summary>
        public void ShowColor(bool canShow)
        {
            if (canShow)
            {
                if (this._BorderColor != null)
                {
                    SolidColorBrush tempBrush = DrawingTool.ColorParser(this._BorderColor);
                    this.obj.Stroke = tempBrush;
                }
                else
                    this.obj.Stroke = new SolidColorBrush(Colors.Red);

            }
            else
            {
                this.obj.Stroke = new SolidColorBrush(Colors.Transparent);
            }
        }

        private Size SectionSizeWhenAddDisplayWindow = new Size();
        #endregion

        #region CT related
        private string ext = "";
        private Image displayImage = null;

        /// <summary>
        /// 重新調用ControllerType用
        ///   </summary>
        public void ReloadPicture()
        {
            // Tears down the popup and the video so the next Launch rebuilds them. DrawObject
            // recreates the rectangle and an empty window, and clearing IsDrawed lets
            // DrawWhenClick fill it again. The video is removed through the parent cast to
            // ImageSection, so this object is expected to sit inside one.
            if (this.DisplayWindow != null)
            {
                Hidden();
                if (this.DisplayWindow != null)
                    if (this.DisplayWindow.Parent != null)
                    {
                        Panel p = this.DisplayWindow.Parent as Panel;
                        p.Children.Remove(this.DisplayWindow);
                    }

                this.DisplayWindow = null;
            }
            if (VideoInnerObject != null)
            {
                (this.Parent as ImageSection).Children.Remove(VideoInnerObject);
            }

            this.DrawObject();

            IsDrawed = false;
        }

        /// <summary>
        /// Marks the pointer as over an actionable object only while a drawing tool is active or
        /// the screen is not in its normal state; AdditionalFileObject_MouseLeave clears the mark.
        /// </summary>
        void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (PlayFunction.DrawingType != DrawingToolType.None || PlayFunction.ScreenOpState != ScreenOpState.Normal)
            {
                PlayFunction.IsInActionAbleObject = true;
            }
        }

        #endregion



        private UIElement controller = null;
        /// <summary>
        /// File opened when the affect table reports the current slice as correct; read from the
        /// CorrectPathFileName attribute.
        /// </summary>
        public string CorrectPathFileName;
        /// <summary>
        /// File opened in every other case; read from the ErrorPathFileName attribute.
        /// </summary>
        public string ErrorPathFileName;

        /// <summary>
        /// Section whose affected objects are cleared after each click on the hotspot; the click
        /// handler skips that step when it is null.
        /// </summary>
        public ImageSection imageSection;
    }
}
