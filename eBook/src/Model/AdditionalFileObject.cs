/*
 * Turns a rectangle on a book page into a trigger that opens an attached file. A picture, GIF or
 * video appears in a popup canvas, an audio file plays, and any other file type is handed to the
 * host web page. LoadXML reads the settings and the popup geometry, and DrawObject then builds the
 * trigger rectangle and an empty hidden popup. Launch, which can be called by a click, by the
 * controller set through SetClickAction, or by startSync, first calls DrawWhenClick to build the
 * content for the file type and then shows or plays it. Hidden and Release close it again. The
 * methods share isOpen, enable, DisplayWindow, VideoInnerObject and the shared player
 * PlayFunction.CalvaVo.MediaElement3, and they expect LoadXML, then DrawObject, then Launch.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;
using eBook.Control;
using System.Xml.Linq;
using System.Windows.Media.Animation;
using System.Windows.Input;
using eBook.Utility;
using System.Collections.Generic;
using System.Linq;
using eBook.Model.Interface;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Browser;
using SilverlightLearningRecord;
using static SilverlightLearningRecord.Utility.Enums;
using System.Windows.Threading;

namespace eBook.Model
{
    /// <summary>
    /// Page object that owns a trigger rectangle plus, once it has been drawn, a popup
    /// DisplayWindow placed either in this object's own Children or in an ImageSection parent. It
    /// also implements book sync, so TAP and CLOSE actions can be sent to other views and replayed
    /// from them.
    /// </summary>
    public class AdditionalFileObject : WhiteboardObjectBase , ISyncAbleObject
    {
        /// <summary>
        /// Raised with a null sender once the video or GIF popup has been built, and again after a
        /// picture has loaded and been sized.
        /// </summary>
        public EventHandler InitialOpen;
        /// <summary>
        /// Popup geometry read from XML, in the parent canvas's coordinates. When all four are
        /// zero, the size and position are taken later from the loaded picture or video and centred
        /// in the parent.
        /// </summary>
        public double X, Y, W, H;

        private string _BorderStyle, _BorderColor, _PathFileName, _AudioPathFileName;
        /// <summary>
        /// Trigger rectangle drawn by DrawObject. Hidden, ShowColor, the mp3 branch of
        /// DrawWhenClick and SetClickAction read it without creating it, so DrawObject must have
        /// run first.
        /// </summary>
        private Rectangle obj = null;
        private string _ShapeStyle = "";
        private double _BorderWidth = 0;
        private int _RectangleOrderIndex = 1;
        private Border borderbg;
        /// <summary>
        /// Thickness in pixels of the framed background border. The border is sized as content plus
        /// twice this value, for example 400 + 2*5 = 410 wide.
        /// </summary>
        private int borderwidth = 5;
        /// <summary>
        /// When true, Launch tells the controller that this item is being shown, by calling
        /// CallOnePictureShown on an IntroductionObject or an ImageSection.
        /// </summary>
        private bool singleSelect = false;
        private XElement el;
        private string _Brush = string.Empty;
        public bool SingleSelect
        { get { return singleSelect; } }

        public string AdditionalGroup = ""; // 附加本身所屬群組
        public string ComparedGroupId = ""; // 比對群組
        
        /// <summary>
        /// Video popup built by DrawWhenClick for wmv and mp4 files. Hidden releases it and sets it
        /// back to null.
        /// </summary>
        public VideoObject VideoInnerObject = null;
        /// <summary>
        /// Per-object narration created by PrepareAudioElement for pictures and GIFs. It is added
        /// to Children only when it starts to play and is removed again by stopAudio.
        /// </summary>
        private MediaElement audioElement;
        private IntroductionObject nx;
        private List<WhiteboardObjectBase> ny;
        /// <summary>
        /// Both flags are set only from "1"/other attribute values in LoadXML and stay false when
        /// the attribute is absent.
        /// </summary>
        private bool _AutoCloseAfterFinishPlaying,_PlayingStateShow;
        /// <summary>
        /// Close button for the video popup, added to the parent panel with a z-index above the
        /// video.
        /// </summary>
        public System.Windows.Controls.Image videoCloseBtn = null;

        /// <summary>
        /// Fill colour string for the trigger rectangle, used when the ShapeStyle is FillRectangle
        /// and for the mp3 playing-state highlight.
        /// </summary>
        public string Brush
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

        public AnimationPictureObject AnimationPictureInnerObject = null;

        public string PathFileName
        {
            get { return _PathFileName; }
            set { _PathFileName = value; }
        }
        public string AudioPathFileName
        {
            get { return _AudioPathFileName; }
            set { _AudioPathFileName = value; }
        }
        /// <summary>
        /// True while the attachment is shown or playing. Launch opens only when it is false, and
        /// obj_MouseLeftButtonDown and startSync use it to choose between opening and closing.
        /// </summary>
        private bool isOpen = false;
        public bool IsOpen
        {
            get
            {
                return isOpen;
            }
        }
        /// <summary>
        /// Cleared by Launch and set again 500 ms later by a timer or by DrawWhenClick, so repeated
        /// taps in that window do nothing.
        /// </summary>
        private bool enable = true;
        public bool Enable
        {
            get
            {
                return enable;
            }
        }
        /// <summary>
        /// Drives the show and hide animation of DisplayWindow. It is recreated every time
        /// DrawObject or DrawWhenClick creates a new DisplayWindow.
        /// </summary>
        private PopupWindowAnimation DisplayWindowAnimation = null;
        /// <summary>
        /// The four OBJ_ properties read and write the trigger's bounds in _BoundaryPoint, which
        /// ReScaling rescales.
        /// </summary>
        public override double OBJ_X
        {
            get
            {
                return _BoundaryPoint.X;
            }
            set
            {
                _BoundaryPoint.X = value;
            }
        }

        public override double OBJ_Y
        {
            get
            {
                return _BoundaryPoint.Y;
            }
            set
            {
                _BoundaryPoint.Y = value;
            }
        }

        public override double OBJ_W
        {
            get
            {
                return _BoundaryPoint.Width;
            }
            set
            {
                _BoundaryPoint.Width = value;
                
            }
        }

        public override double OBJ_H
        {
            get
            {
                return _BoundaryPoint.Height;
            }
            set
            {
                _BoundaryPoint.Height = value;
            }
        }
        /// <summary>
        /// Key used in sync messages, in the learning record and in the BookUtility media lists,
        /// and passed to the generated video and GIF objects.
        /// </summary>
        public String Identifier = "";
        /// <summary>
        /// Position of the trigger as a fraction of the last target size, as computed in ReScaling.
        /// </summary>
        double ScaleX = 0, ScaleY = 0;
        bool isPositionSet = false;
        bool _fadeOut = false;
        /// <summary>
        /// Each call gives the object a new GUID as its Tag, and ReScaling calls it too.
        /// </summary>
        public override void Initial()
        {
            base.Initial();
            Tag = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// True only while the shared MediaElement3 is playing this object's mp3, so stopAudio and
        /// Launch stop the shared player only when this object started it.
        /// </summary>
        public bool isMediaPlaying = false;
        /// <summary>
        /// Read from the Background attribute; when true, a framed border is drawn around the popup
        /// content.
        /// </summary>
        public bool IsBackground = false;
        /// <summary>
        /// Popup canvas holding the picture, GIF or border. It is null until DrawObject or
        /// DrawWhenClick creates it and is set back to null by Release and ReloadPicture.
        /// </summary>
        public Canvas DisplayWindow = null;
        Canvas MediaDisplay = null;
        bool StoryboardFinish = true;
        /// <summary>
        /// True when the attachment is shown in DisplayWindow instead of being handed to the host
        /// page. LoadXML sets it, and DrawWhenClick clears it for unsupported extensions.
        /// </summary>
        public bool IsUseInnerDisplay = false;
        /// <summary>
        /// Picture element for jpg and png popups. DrawWhenClick replaces it, and its ImageOpened
        /// event sizes the popup.
        /// </summary>
        private Image displayImage = null;
        public bool audioElementPlaying = false;
        /// <summary>
        /// Maps the trigger's bounds from the previous target size to a new parent size. Example:
        /// bounds (100, 50, 200, 100) with a 1000x500 target and a 500x250 parent give fractions
        /// 0.1, 0.1, 0.2 and 0.2, so the new bounds are (50, 25, 100, 50). The target size is then
        /// set to the parent size, so a second call with the same parent changes nothing.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            Initial();
            _ParentWidth = parentW;
            _ParentHeight = parentH;

            // Width and height as fractions of the old target size.
            double tmpW = _BoundaryPoint.Width / _InitialTargetSize.Width;
            double tmpH = _BoundaryPoint.Height / _InitialTargetSize.Height;

            ScaleX = _BoundaryPoint.X / _InitialTargetSize.Width;
            ScaleY = _BoundaryPoint.Y / _InitialTargetSize.Height;

            // Scaling the fractions back up by the new parent size gives the new pixel bounds.
            double w = _ParentWidth * tmpW;
            double h = _ParentHeight * tmpH;
            double x = _ParentWidth * ScaleX;
            double y = _ParentHeight * ScaleY;

            if (obj != null)
            {
                obj.Width = w;
                obj.Height = h;
                obj.SetValue(Canvas.LeftProperty, x);
                obj.SetValue(Canvas.TopProperty, y);
            }

            // The stored bounds and target size are updated together so the fractions stay
            // consistent for the next rescale.
            _BoundaryPoint.X = x;
            _BoundaryPoint.Y = y;
            _BoundaryPoint.Width = w;
            _BoundaryPoint.Height = h;
            _InitialTargetSize.Width = (double)parentW;
            _InitialTargetSize.Height = (double)parentH;
        }

        /// <summary>
        /// Reads this object's settings from its XML element. BorderColor, BorderStyle and
        /// BorderWidth must be present, because their Value is read without a null check and a
        /// missing one throws NullReferenceException. Optional flags that are absent keep their
        /// previous values.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);

            // The element is kept in the el field.
            this.el = el;

            _BorderColor = el.Attribute("BorderColor").Value;
            _BorderStyle = el.Attribute("BorderStyle").Value;
            // Numbers are parsed with the player's culture, so the decimal separator must match
            // it.
            _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value, PlayFunction.CurrentCultureInfo);
            // A missing ShapeStyle means a plain rectangle, and a missing Brush means a
            // transparent fill.
            _ShapeStyle = el.Attribute("ShapeStyle") != null ? el.Attribute("ShapeStyle").Value : "Rectangle";
            _Brush = el.Attribute("Brush") != null ? el.Attribute("Brush").Value : DrawingTool.ToArgb(Colors.Transparent).ToString();
            if (el.Attribute("PathFileName") != null){ PathFileName = el.Attribute("PathFileName").Value; }
            if (el.Attribute("AudioPathFileName") != null) { AudioPathFileName = el.Attribute("AudioPathFileName").Value; }
            if (el.Attribute("AdditionalGroup") != null) { AdditionalGroup = el.Attribute("AdditionalGroup").Value; }
            if (el.Attribute("ComparedGroupId") != null) { ComparedGroupId = el.Attribute("ComparedGroupId").Value; }
            if (el.Attribute("Identifier") != null) { Identifier = el.Attribute("Identifier").Value; }
            // An IsSetLocation of "1" turns on the inner display and any other value turns it off.
            // Without the attribute, the inner display is used only when X, Y, H, W and Background
            // are all present.
            if (el.Attribute("IsSetLocation") != null)
            {
                IsUseInnerDisplay = true;
                if (el.Attribute("IsSetLocation").Value == "1")
                {
                    IsUseInnerDisplay = true;
                }
                else
                {
                    IsUseInnerDisplay = false;
                }
            }
            else
            {
                if (el.Attribute("X") != null && el.Attribute("Y") != null && el.Attribute("H") != null && el.Attribute("W") != null && el.Attribute("Background") != null)
                    IsUseInnerDisplay = true;
                else
                    IsUseInnerDisplay = false;
            }
            // AutoCloseAfterFinishPlaying makes PrepareAudioElement hook Mediacomplete, so the end
            // of the narration closes the popup.
            if (el.Attribute("AutoCloseAfterFinishPlaying") != null)
            {
                if (el.Attribute("AutoCloseAfterFinishPlaying").Value == "1")
                {
                    _AutoCloseAfterFinishPlaying = true;
                }
                else
                {
                    _AutoCloseAfterFinishPlaying = false;
                }
            }
            // PlayingStateShow switches DrawObject to a transparent rectangle that the mp3 branch
            // of DrawWhenClick colours while the audio plays.
            if (el.Attribute("PlayingStateShow") != null)
            {
                if (el.Attribute("PlayingStateShow").Value == "1")
                {
                    _PlayingStateShow = true;
                }
                else
                {
                    _PlayingStateShow = false;
                }
            }
            
            // Missing geometry attributes become 0. When all four are zero, the popup later takes
            // its size from the content.
            X = el.Attribute("X") != null ? double.Parse(el.Attribute("X").Value, PlayFunction.CurrentCultureInfo) : 0;
            Y = el.Attribute("Y") != null ? double.Parse(el.Attribute("Y").Value, PlayFunction.CurrentCultureInfo) : 0;
            H = el.Attribute("H") != null ? double.Parse(el.Attribute("H").Value, PlayFunction.CurrentCultureInfo) : 0;
            W = el.Attribute("W") != null ? double.Parse(el.Attribute("W").Value, PlayFunction.CurrentCultureInfo) : 0;
            // bool.Parse accepts only "true" or "false" in any letter case, so a value such as "1"
            // throws FormatException.
            IsBackground = el.Attribute("Background") != null ? bool.Parse(el.Attribute("Background").Value) : false;


            // Any SingleSelect value other than "0" counts as true, and a missing attribute falls
            // back to the configured default.
            singleSelect = el.Attribute("SingleSelect") != null ? !(el.Attribute("SingleSelect").Value == "0") : Config.AddObjSingalSelectDefault;

            // Only "1" turns Fadeout on. The value is passed into the generated video element.
            if (el.Attribute("Fadeout") != null)
            {
                _fadeOut = "1".Equals(el.Attribute("Fadeout").Value);
            }

            // _PathFileName must already be set, by the attribute or earlier, because LastIndexOf
            // is called on it. A name without a dot is left out of the media lists.
            if (_PathFileName.LastIndexOf(".") >= 0)
            {
                // The extension is the text after the last dot, lower-cased, so "intro.Final.PNG"
                // gives "png".
                string _ext = _PathFileName.Substring(_PathFileName.LastIndexOf(".") + 1).ToLower();

                switch (_ext)
                {
                    // The Identifier is recorded in a BookUtility list chosen by type. jpeg is
                    // listed as an image here, but DrawWhenClick builds no picture popup for it,
                    // and wmv is not listed at all.
                    case "mp3":
                        BookUtility.VoiceList.Add(Identifier); break;
                    case "jpg":
                    case "jpeg":
                    case "png":
                    case "gif":
                        BookUtility.ImageList.Add(Identifier); break;
                    case "mp4":
                        BookUtility.VideoList.Add(Identifier); break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Opens the attachment, or when it is already open, asks an ImageSection controller to
        /// bring related items back. Nothing happens while enable is false.
        /// </summary>
        public void Launch()
        {
            // Builds the popup content on demand. Because IsDrawed is set only for jpg and png,
            // the video and GIF branches are rebuilt on every call, which also sets enable back to
            // true.
            DrawWhenClick();

            if (enable)
            {
                if (!isOpen)
                {
                    // For single-select items, the controller is told before anything opens.
                    // IntroductionObject is matched by exact type, so a subclass would not match
                    // here.
                    if (singleSelect)
                    {
                        if ( controller!= null)
                        {
                            if (controller.GetType() == typeof(IntroductionObject))
                            {
                                IntroductionObject aio = controller as IntroductionObject;
                                aio.CallOnePictureShown(this);
                            }
                            ImageSection sec = controller as ImageSection;
                            if (sec != null)
                            {
                                sec.CallOnePictureShown(this);
                                // The narration element is attached to the visual tree only when
                                // it first plays, so it is not added twice.
                                if (audioElement != null)
                                {
                                    audioElement.Play();
                                    audioElementPlaying = true;
                                    PlayFunction.CalvaVo.checkPlayBGMusicBySlice();
                                    if (audioElement.Parent == null)this.Children.Add(audioElement);
                                }
                            }
                        }
                    }
                    
                    // The TAP sync message is sent before opening, so other views replay the same
                    // action through startSync.
                    sendBookSyncMessage("TAP");
                    enable = false;

                    string _padding = string.Empty;
                    // A name without a dot opens nothing, but the re-enable timer below still runs
                    // and isOpen is still set.
                    if (_PathFileName.LastIndexOf(".") >= 0)
                    {
                        bool enableCheck = false;

                        if (_PathFileName.LastIndexOf(".") >= 0)
                        {
                            _padding = _PathFileName.Substring(_PathFileName.LastIndexOf(".") + 1).ToLower();
                            // enableCheck marks the extensions that have their own viewer. It is
                            // only used below to decide whether a local-file window is centred at
                            // half the page size.
                            if (_padding == "jpg" ||
                                 _padding == "png" ||
                                 _padding == "wmv" ||
                                 _padding == "mp4" ||
                                 _padding == "gif" ||
                                 _padding == "mp3") enableCheck = true;
                        }


                        // mp3 files use the shared MediaElement3 and act as a toggle: a tap while
                        // this object's track is playing stops it.
                        if (_padding == "mp3")
                        {
                            string URIResource = Config.GetResourceURI(_PathFileName).ToString();
                            if (this.isMediaPlaying == true)
                            {
                                PlayFunction.CalvaVo.MediaElement3.Stop();
                                isMediaPlaying = false;
                            }
                            else
                            {
                                //stop other additional audio only
                                stopOtherAudio();
                                // A resource URI that begins with "/" is treated as relative to
                                // the application, and any other value as absolute.
                                PlayFunction.CalvaVo.MediaElement3.Source = URIResource.Substring(0, 1) == "/" ? new Uri(URIResource, UriKind.Relative) : new Uri(URIResource, UriKind.Absolute);
                                PlayFunction.CalvaVo.MediaElement3.Play();
                                // Removing the handler before adding it keeps a single MediaEnded
                                // subscription across repeated taps.
                                PlayFunction.CalvaVo.MediaElement3.MediaEnded -= MediaElement3_MediaEnded;
                                PlayFunction.CalvaVo.MediaElement3.MediaEnded += MediaElement3_MediaEnded;
                                isMediaPlaying = true;
                            }
                        }
                        else
                        {
                            // The popup is used only when the inner display is on, the window
                            // exists and the configuration allows attachments inside the page.
                            // Otherwise the file is handed to the host page.
                            if (IsUseInnerDisplay && DisplayWindow != null && Config.ShowAttachmentInside)
                            {
                                // The picture source is set again when ImageOpened has not run
                                // yet, and in every case in Practice or Presentation mode.
                                if (isImageOpenedExecuted == false || PlayFunction.OpMode == OperationMode.Practice || PlayFunction.OpMode == OperationMode.Presentation)
                                {

                                    if (Utilities.GetRunningOnMode() == LaunchFrom.LocalFile)
                                    {
                                        Canvas Page_Canvas = DisplayWindow.Parent as Canvas;
                                        if (Page_Canvas != null)
                                        {
                                            // Only a local-file launch of an extension outside the
                                            // list above gets a centred window at half the page
                                            // size, for example 512x384 on a 1024x768 page.
                                            if (!enableCheck)
                                            {
                                                ViewUtility.SetCenter(Page_Canvas, DisplayWindow);
                                                DisplayWindow.Width = Page_Canvas.Width / 2;
                                                DisplayWindow.Height = Page_Canvas.Height / 2;
                                            }
                                        }
                                    }

                                    // Every Image already in the popup gets the picture source
                                    // again and the object's Alpha as its opacity.
                                    foreach (UIElement ui in DisplayWindow.Children)
                                    {
                                        if (ui is Image)
                                        {
                                            Image DisplayImage = ui as Image;

                                            #region Prepare and set Image's Source
                                            BitmapImage bi3 = null;
                                            if (_PathFileName != "")
                                            {
                                                string URIResource = Config.GetResourceURI(_PathFileName).ToString();
                                                if (URIResource.Substring(0, 1) == "/")
                                                {
                                                    bi3 = new BitmapImage(new Uri(URIResource, UriKind.Relative));
                                                    DisplayImage.Source = bi3;
                                                }
                                                else
                                                {
                                                    DisplayImage.Source = new ImageSourceConverter().ConvertFromString(URIResource) as ImageSource;
                                                }

                                                // A window with no stored size yet leaves the picture at its
                                                // own size, which ImageOpened then reads.
                                                if (Utilities.GetRunningOnMode() == LaunchFrom.LocalFile && DisplayWindow.Width > 0)
                                                {
                                                    DisplayImage.Width = DisplayWindow.Width;
                                                    DisplayImage.Height = DisplayWindow.Height;
                                                }
                                            }

                                            #endregion

                                            // The image and the window both take the object's
                                            // Alpha value.
                                            DisplayImage.Opacity = Alpha;
                                        }
                                    }

                                    DisplayWindow.Visibility = Visibility.Visible;
                                    DisplayWindow.Opacity = Alpha;
                                }
                                
                                // Other additional audio in the same section is stopped before
                                // this object's narration starts.
                                if (audioElement != null)
                                {
                                    stopOtherAudio();
                                        audioElement.Play();
                                        audioElementPlaying = true;
                                        PlayFunction.CalvaVo.checkPlayBGMusicBySlice();
                                        if (audioElement.Parent == null)this.Children.Add(audioElement);
                                }
                                
                                // The popup animation starts before the close-on-click handler is
                                // attached.
                                DisplayWindowAnimation.Popup();

                                // A click anywhere in the popup closes it. Hidden removes this
                                // handler again.
                                DisplayWindow.MouseLeftButtonDown += new MouseButtonEventHandler(DisplayWindow_MouseLeftButtonDown);

                                // for video object here
                                // **************************************************************************
                                if (VideoInnerObject != null)
                                {
                                    // A video released by an earlier Hidden is reloaded before it
                                    // is shown.
                                    if (VideoInnerObject.IsReleased) VideoInnerObject.Reload();

                                    // The video and close-button handlers mark mouse events as
                                    // handled, so a click on the video does not bubble up and
                                    // close the popup. Each handler removes itself after one use.
                                    VideoInnerObject.MouseLeftButtonDown += new MouseButtonEventHandler(VideoInnerObject_MouseLeftButtonDown);
                                    VideoInnerObject.MouseLeftButtonUp += new MouseButtonEventHandler(VideoInnerObject_MouseLeftButtonUp);

                                    VideoInnerObject.Visibility = Visibility.Visible;
                                    if (videoCloseBtn != null)
                                    {
                                        videoCloseBtn.MouseLeftButtonDown += new MouseButtonEventHandler(videoCloseBtn_MouseLeftButtonDown);
                                        videoCloseBtn.MouseLeftButtonUp += new MouseButtonEventHandler(videoCloseBtn_MouseLeftButtonUp);
                                        videoCloseBtn.Visibility = Visibility.Visible;
                                    }

                                    // Runs when the media opens. If no geometry was stored, the
                                    // natural video size is fitted into the parent canvas and
                                    // centred; for example, a 600x400 fit in a 1000x800 parent is
                                    // placed at (200, 200). The video is then moved only if its
                                    // position differs from the target.
                                    VideoInnerObject.MediaOpen += (ss, ee) =>
                                    {
                                        if (VideoInnerObject == null) return;

                                        double videoW = VideoInnerObject.MediaObject.NaturalVideoWidth;
                                        double videoH = VideoInnerObject.MediaObject.NaturalVideoHeight;
                                        // When all four geometry values are zero, the video's
                                        // natural size is fitted to the parent canvas's actual
                                        // size.
                                        if (X == 0 && Y == 0 && W == 0 && H == 0)
                                        {
                                            double thisW = (this.Parent as Canvas).ActualWidth;
                                            double thisH = (this.Parent as Canvas).ActualHeight;

                                            Size vdosize = new Size();
                                            vdosize = DrawingTool.KeepScaleAndZoomOutToFitA(new Size(videoW, videoH), new Size(thisW, thisH));
                                            W = vdosize.Width;
                                            H = vdosize.Height;

                                           
                                            X = thisW / 2 - W / 2;
                                            Y = thisH / 2 - H / 2;
                                            VideoInnerObject.OBJ_W = W;
                                            VideoInnerObject.OBJ_H = H;
                                            VideoInnerObject.OBJ_X = X;
                                            VideoInnerObject.OBJ_Y = Y;
                                        }

                                        // chleft and chtop stay 0 unless the video had to be
                                        // moved, and SetBackground receives them as the border
                                        // position.
                                        double chleft = 0;
                                        double chtop = 0;
                                        double left = Canvas.GetLeft(VideoInnerObject);
                                        double top = Canvas.GetTop(VideoInnerObject);
                                        // With a background frame, the video is set in by
                                        // borderwidth so the frame surrounds it.
                                        if (IsBackground)
                                        {
                                            if (left != X + borderwidth)
                                            {
                                                Canvas.SetLeft(VideoInnerObject, X + borderwidth);
                                                chleft = X;
                                            }
                                            if (top != Y + borderwidth)
                                            {
                                                Canvas.SetTop(VideoInnerObject, Y + borderwidth);
                                                chtop = Y;
                                            }
                                        }
                                        else
                                        {
                                            if (left != X)
                                            {
                                                Canvas.SetLeft(VideoInnerObject, X );
                                                chleft = X;
                                            }
                                            if (top != Y)
                                            {
                                                Canvas.SetTop(VideoInnerObject, Y );
                                                chtop = Y;
                                            }
                                        }

                                        // The video's own bounds are synced to the final width and
                                        // height before the frame is sized.
                                        VideoInnerObject.SyncSizeAnotBoundary(0, 0, W, H);
                                        SetBackground(W, H, chleft, chtop);
                                    };


                                    // The stored geometry is applied at once. The MediaOpen
                                    // handler above may recompute it when the media actually
                                    // opens.
                                    VideoInnerObject.OBJ_W = W;
                                    VideoInnerObject.OBJ_H = H;
                                    VideoInnerObject.OBJ_X = X;
                                    VideoInnerObject.OBJ_Y = Y;

                                    // Same placement rule as in the MediaOpen handler, without
                                    // recording the change.
                                    double left = Canvas.GetLeft(VideoInnerObject);
                                    double top = Canvas.GetTop(VideoInnerObject);
                                    if (IsBackground)
                                    {
                                        if (left != X + borderwidth) Canvas.SetLeft(VideoInnerObject, X + borderwidth);
                                        if (top != Y + borderwidth) Canvas.SetTop(VideoInnerObject, Y + borderwidth);
                                    }
                                    else
                                    {
                                        if (left != X) Canvas.SetLeft(VideoInnerObject, X);
                                        if (top != Y) Canvas.SetTop(VideoInnerObject, Y);
                                    }


                                    VideoInnerObject.SyncSizeAnotBoundary(0, 0, W, H);

                                    // The video's z-index is the layer index when layer ordering
                                    // is enabled, and otherwise 999, below the close button at
                                    // 1000.
                                    if (Config.whiteBoardObjectLayerIndexEnable)
                                        Canvas.SetZIndex(VideoInnerObject, LayerIndex);
                                    else
                                        Canvas.SetZIndex(VideoInnerObject, 999);

                                    // Every 350 ms, StartPlayVideo is called again, and the timer
                                    // stops only once the media state reads Playing.
                                    var myDispatcherTimer = new DispatcherTimer();
                                    myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 350);
                                    myDispatcherTimer.Tick += (sender, ee) =>
                                    {
                                        if (VideoInnerObject != null)
                                        {
                                            VideoInnerObject.StartPlayVideo();
                                            if (VideoInnerObject.MediaObject.CurrentState == System.Windows.Media.MediaElementState.Playing)
                                            {
                                                myDispatcherTimer.Stop();
                                            }
                                        }
                                    };
                                    myDispatcherTimer.Start();
                                    // The video path returns here, so the 500 ms re-enable timer
                                    // below is not started for it.
                                    isOpen = true;
                                    return;
                                }
                                // ******************************************************
                                // End of playing a video object

                            }
                            else
                            {
                                try
                                {
                                    // Files without a popup are passed to a JavaScript function of
                                    // the host page through the HTML bridge. Failures are only
                                    // logged.
                                    HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(PathFileName));
                                }
                                catch (Exception err)
                                {
                                    Utilities.Log(err.Message + err.StackTrace);
                                }
                            }
                        }
                    }

                    // enable was cleared above, and this one-shot timer sets it back after 500 ms,
                    // so a second tap that arrives sooner is ignored.
                    var myDispatcherTimer1 = new DispatcherTimer();
                    myDispatcherTimer1.Interval = new TimeSpan(0, 0, 0, 0, 500);
                    myDispatcherTimer1.Tick += (ss,ee) =>
                    {
                        enable = true;
                        myDispatcherTimer1.Stop();
                    };
                    myDispatcherTimer1.Start();

                    isOpen = true;
                }
                else
                {
                    
                    // A tap on an already open item is forwarded only to an ImageSection
                    // controller; other controllers get nothing here.
                    if (controller != null)
                    {
                        ImageSection sec = controller as ImageSection;
                        if (sec != null)
                        {
                            sec.RequestAllRelatedBack(this); 
                        }
                        
                    } 

                }
            }
        }

        /// <summary>
        /// End of this object's track on the shared player. The handler removes itself, clears the
        /// playing and open state, and closes.
        /// </summary>
        void MediaElement3_MediaEnded(object sender, RoutedEventArgs e)
        {
            PlayFunction.CalvaVo.MediaElement3.MediaEnded -= MediaElement3_MediaEnded;
            isMediaPlaying = false;
            isOpen = false;
            Hidden();
        }

        /// <summary>
        /// Closing the video through its button. The handler removes itself because Launch adds it
        /// again on each opening.
        /// </summary>
        void videoCloseBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (videoCloseBtn != null) videoCloseBtn.MouseLeftButtonUp -= videoCloseBtn_MouseLeftButtonUp;
            Hidden();
            e.Handled = true;
        }

        /// <summary>
        /// Swallows the mouse-up on the video so it does not reach the popup's close handler.
        /// </summary>
        void VideoInnerObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (VideoInnerObject != null) VideoInnerObject.MouseLeftButtonUp -= VideoInnerObject_MouseLeftButtonUp;
            e.Handled = true;
        }

        /// <summary>
        /// Records the clicked canvas for the player and closes the popup.
        /// </summary>
        void DisplayWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PlayFunction.LastWhiteobjectOnClick = (sender as Canvas);
            Hidden();
            e.Handled = true;
        }
        /// <summary>
        /// Sizes and positions the framed border around content of width W and height H. Example
        /// with borderwidth 5: 400x300 content gives a 410x310 border. borderbg must already exist
        /// when IsBackground is true.
        /// </summary>
        void SetBackground(double W, double H, double X, double Y)
        {
            if (IsBackground)
            {
                borderbg.Height = H + borderwidth * 2;
                borderbg.Width = W + borderwidth * 2;
                borderbg.BorderThickness = new Thickness(borderwidth);
                Canvas.SetTop(borderbg, Y);
                Canvas.SetLeft(borderbg, X);

                // The frame's brush is a diagonal gradient from bottom-right to top-left, between
                // black and a second colour parsed from a fixed ARGB string.
                LinearGradientBrush newbrush = new LinearGradientBrush();
                newbrush.StartPoint = new Point(1, 1);
                newbrush.EndPoint = new Point(0, 0);
                GradientStop gs = new GradientStop();
                gs.Color = Colors.Black;
                newbrush.GradientStops.Add(gs);
                GradientStop gs2 = new GradientStop();
                string colorconvert = "FFA3A3A3";
                gs2.Color = DrawingTool.ToColor(colorconvert);
                gs2.Offset = 1;
                newbrush.GradientStops.Add(gs2);
                borderbg.BorderBrush = newbrush;
            }
        }
        /// <summary>
        /// Walks up the visual tree through Grid and Canvas parents until it reaches an
        /// ImageSection, then asks it to stop the additional music of the other items, passing this
        /// object. Any other parent, including null, ends the search without effect.
        /// </summary>
        private void stopOtherAudio()
        {
            DependencyObject p = this.Parent;
            while(true){
            // ImageSection is tested before Canvas because a Canvas-typed parent can be an
            // ImageSection, and the order keeps the walk from passing it.
            if (p is ImageSection)
            {
                (p as ImageSection).stopAllAdditionalMusic(this);
                break;
            }
            else if (p is Grid)
            {
                p = (p as Grid).Parent;
            }
            else if (p is Canvas)
            {
                p = (p as Canvas).Parent;
            }
            else
            {
                break;
            }
            }
        }
        /// <summary>
        /// Stops both audio sources this object can own: its own narration element, and the shared
        /// MediaElement3 when this object started it.
        /// </summary>
        public void stopAudio()
        {
            if (audioElement != null)
            {
                audioElement.Stop();
                audioElementPlaying = false;
                PlayFunction.CalvaVo.checkPlayBGMusicBySlice();
                // The narration element is taken out of the tree, so the next play adds it again.
                this.Children.Remove(audioElement);
            }
            if (isMediaPlaying == true)
            {
                PlayFunction.CalvaVo.MediaElement3.Stop();
                isMediaPlaying = false;
            }
        }
        /// <summary>
        /// Closes the attachment: it stops audio, hides the popup, clears the playing-state
        /// highlight, sends CLOSE to the other views and releases any video. After this, isOpen is
        /// false and Launch can open the item again.
        /// </summary>
        public void Hidden()
        {
            stopAudio();
            if (DisplayWindow != null)
            {
                if (DisplayWindow.Visibility == Visibility.Visible)
                {
                    // With no dot in the name, LastIndexOf gives -1, so the whole name in lower
                    // case is compared.
                    string _padding = _PathFileName.Substring(_PathFileName.LastIndexOf(".") + 1).ToLower();
                    // GIF popups are collapsed at once; the other types use the hide animation.
                    if (_padding != "gif")
                    {
                        DisplayWindowAnimation.Hide();
                    }
                    else
                    {
                        DisplayWindow.Visibility = Visibility.Collapsed;
                    }
                }

                // Removes the close-on-click handler that Launch added.
                DisplayWindow.MouseLeftButtonDown -= DisplayWindow_MouseLeftButtonDown;
            }

            // stopAudio has already cleared isMediaPlaying, so in playing-state mode the rectangle
            // is always made transparent again here.
            if (_PlayingStateShow)
            {
                if (!isMediaPlaying)
                {
                    obj.Fill = new SolidColorBrush(Colors.Transparent);
                    obj.Stroke = new SolidColorBrush(Colors.Transparent);
                }
               
            } 

            if (videoCloseBtn != null) videoCloseBtn.Visibility = Visibility.Collapsed;
            isOpen = false;

            // The CLOSE sync message is sent even when nothing was open.
            sendBookSyncMessage("CLOSE");

            // The video is rewound to the start and released, and the reference is dropped, so the
            // next DrawWhenClick builds a new one.
            if (VideoInnerObject != null)
            {
                VideoInnerObject.Stop();
                VideoInnerObject.MediaObject.Position = new TimeSpan(0, 0, 0);
                PlayFunction.CalvaVo.checkPlayBGMusicBySlice();
                VideoInnerObject.Visibility = Visibility.Collapsed;
                VideoInnerObject.Release();
                VideoInnerObject = null;
            }
        }
        /// <summary>
        /// Builds the trigger rectangle. In playing-state mode it creates one transparent
        /// rectangle, only once, and no popup. Otherwise each call adds a new bordered rectangle
        /// and a new hidden DisplayWindow, and hooks the mouse handlers.
        /// </summary>
        public override void DrawObject()
        {
            string tmpBorderStyle;
            if (_PlayingStateShow)
            {
                if (obj == null)
                {
                    obj = new Rectangle();
                    obj.Fill = new SolidColorBrush(Colors.Transparent);
                    // Border styles map to dash patterns 0 to 4, and an unknown style falls back
                    // to solid (0).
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
                    obj.Stroke = new SolidColorBrush(Colors.Transparent);
                    obj.StrokeThickness = _BorderWidth;
                    obj.Opacity = 1;
                    this.Children.Add(obj);
                }

            }
            else
            {
                obj = new Rectangle();
                // Only the FillRectangle shape is filled with Brush; any other shape stays
                // transparent inside.
                if (_ShapeStyle == "FillRectangle")
                    obj.Fill = DrawingTool.ColorParser(Brush);
                else
                    obj.Fill = new SolidColorBrush(Colors.Transparent);

                tmpBorderStyle = _BorderStyle;

                switch (tmpBorderStyle)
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

                // A missing border colour draws red.
                if (_BorderColor != null)
                    obj.Stroke = DrawingTool.ColorParser(_BorderColor);
                else
                    obj.Stroke = new SolidColorBrush(Colors.Red);
                obj.StrokeThickness = _BorderWidth;
                this.Children.Add(obj);

                // A new popup canvas replaces any earlier one, and DrawWhenClick later fills and
                // parents it.
                DisplayWindow = new Canvas();
                DisplayWindow.Visibility = Visibility.Collapsed;
                // MouseEnter is removed before being added so repeated calls subscribe it only
                // once. MouseLeave is added as is.
                base.MouseEnter -= OnMouseEnter;
                base.MouseEnter += OnMouseEnter;
                base.MouseLeave += AdditionalFileObject_MouseLeave;

                // The animation is bound to the new canvas.
                DisplayWindowAnimation = new PopupWindowAnimation(DisplayWindow);
            }
        }

        /// <summary>
        /// Prepares the audio element when the additional expands.
        /// </summary>
        private void PrepareAudioElement()
        {
            // Each call creates a new MediaElement, so any earlier narration element is dropped,
            // not reused.
            string URIResource = Config.GetResourceURI(AudioPathFileName).ToString();
            this.audioElement = new MediaElement();
            // Mediacomplete closes the popup when the narration ends, but only when auto-close was
            // requested.
            if (_AutoCloseAfterFinishPlaying )
                {
                this.audioElement.MediaEnded -= Mediacomplete;
                this.audioElement.MediaEnded += Mediacomplete;
                }
            // The same rule applies as elsewhere: a leading "/" marks a relative URI.
            this.audioElement.Source = URIResource.Substring(0, 1) == "/" ? new Uri(URIResource, UriKind.Relative) : new Uri(URIResource, UriKind.Absolute);
            PlayFunction.CalvaVo.checkPlayBGMusicBySlice();
        }

        #region DrawWhenClick
        /// <summary>
        /// Builds the popup content for the file's extension and, when external recording is on,
        /// reports the opening to the learning record. For jpg and png the work is done once, until
        /// Release or ReloadPicture clears IsDrawed. Other supported types are rebuilt on each
        /// call, and unsupported ones turn the inner display off.
        /// </summary>
        public void DrawWhenClick()
        {
            if (IsDrawed)
                return;

            bool enableCheck = false;

            string _padding = string.Empty;
            // Same extension rule as Launch: text after the last dot, lower-cased.
            if (_PathFileName.LastIndexOf(".") >= 0)
            {
                _padding = _PathFileName.Substring(_PathFileName.LastIndexOf(".") + 1).ToLower();
                if (_padding == "jpg" ||
                     _padding == "png" ||
                     _padding == "wmv" ||
                     _padding == "mp4" ||
                     _padding == "gif" ||
                     _padding == "mp3") enableCheck = true;
            }

            if (enableCheck)
            {
                // Preparing content resets the open and enabled state, so Launch can go on to open
                // it.
                isOpen = false;
                enable = true;
                // The popup is created here if DrawObject did not create one, as in playing-state
                // mode.
                if (DisplayWindow == null)
                {
                    DisplayWindow = new Canvas();
                    DisplayWindowAnimation = new PopupWindowAnimation(DisplayWindow);
                }
                // The popup starts at the stored geometry and hidden. For pictures, ImageOpened
                // may recompute it.
                Canvas.SetLeft(DisplayWindow, X);
                Canvas.SetTop(DisplayWindow, Y);
                DisplayWindow.Width = W;
                DisplayWindow.Height = H;
                DisplayWindow.Visibility = Visibility.Collapsed;


                // ACTIVITY is the starting value; each branch below replaces it before the
                // recording check.
                MediaType mediaType = MediaType.ACTIVITY;
                string actionDescription = "";

                // Only jpg and png use this branch; jpeg has no viewer here.
                if (_padding == "jpg" || _padding == "png")
                {
                    if (!string.IsNullOrEmpty(AudioPathFileName))
                    {
                        PrepareAudioElement();
                    }
                    
                    // IsDrawed is set only here, so only pictures skip later rebuilds.
                    IsDrawed = true;

                    #region Display a picture within a small window
                    BitmapImage bi3 = null;
                    // The earlier picture element is taken off its panel before being replaced, so
                    // the popup does not collect stale images.
                    if (displayImage != null)
                    {
                        Panel panel = displayImage.Parent as Panel;
                        if (panel != null) panel.Children.Remove(displayImage);
                        displayImage = null;
                    }
                    displayImage = new Image();
                    displayImage.ImageOpened += displayImage_ImageOpened;
                    
                    #region Prepare and set Image's Source
                    // Cleared so that ImageOpened, which sets it again, marks when the new picture
                    // has loaded. Launch checks it.
                    isImageOpenedExecuted = false;
                    if (_PathFileName != "")
                    {
                        string URIResource = Config.GetResourceURI(_PathFileName).ToString();
                        if (URIResource.Substring(0, 1) == "/")
                        {
                            bi3 = new BitmapImage(new Uri(URIResource, UriKind.Relative));
                            displayImage.Source = bi3;
                        }
                        else
                        {
                            displayImage.Source = new ImageSourceConverter().ConvertFromString(URIResource) as ImageSource;
                        }
                    }
                    #endregion

                    displayImage.VerticalAlignment = VerticalAlignment.Stretch;
                    displayImage.HorizontalAlignment = HorizontalAlignment.Stretch;
                    displayImage.Margin = new Thickness(0, 0, 0, 0);
                    // The image goes into the popup before the border, so the border is drawn over
                    // it.
                    DisplayWindow.Children.Add(displayImage);

                    // The border is reused if it exists, resized to the popup plus borderwidth on
                    // each side, and offset by -borderwidth so it surrounds the content.
                    if (IsBackground)
                    {
                        if (borderbg == null)
                        {
                            borderbg = new Border();
                        }
                        borderbg.Height = DisplayWindow.Height + borderwidth * 2;
                        borderbg.Width = DisplayWindow.Width + borderwidth * 2;
                        borderbg.BorderThickness = new Thickness(borderwidth);
                        Canvas.SetTop(borderbg, -borderwidth);
                        Canvas.SetLeft(borderbg, -borderwidth);
                        LinearGradientBrush newbrush = new LinearGradientBrush();
                        newbrush.StartPoint = new Point(1, 1);
                        newbrush.EndPoint = new Point(0, 0);
                        GradientStop gs = new GradientStop();
                        gs.Color = Colors.Black;
                        newbrush.GradientStops.Add(gs);
                        GradientStop gs2 = new GradientStop();
                        string colorconvert = "FFA3A3A3";
                        gs2.Color = DrawingTool.ToColor(colorconvert);
                        gs2.Offset = 1;
                        newbrush.GradientStops.Add(gs2);
                        borderbg.BorderBrush = newbrush;
                        if (!DisplayWindow.Children.Contains(borderbg)) DisplayWindow.Children.Add(borderbg);
                    }
                    // Inside an ImageSection, the popup is added to the section itself with a
                    // section-level z-index. Otherwise it becomes a child of this object.
                    bool isinnertype = false; //是在Morphing，Morphing Multiple，Morphing Area中
                    // The Children check keeps a second call from adding the same popup twice.
                    Canvas parent = this.Parent as Canvas;
                    if (parent != null)
                        if (parent is ImageSection)
                        {
                            isinnertype = true;
                            if (!parent.Children.Contains(DisplayWindow))
                            {
                                parent.Children.Add(DisplayWindow);
                            }
                            if (Config.whiteBoardObjectLayerIndexEnable)
                                Canvas.SetZIndex(DisplayWindow, LayerIndex);
                            else
                                Canvas.SetZIndex(DisplayWindow, 100);
                        }
                        
                    // For a non-section parent, the popup is added to Children without a duplicate
                    // check.
                    if (!isinnertype)
                        this.Children.Add(DisplayWindow);
                    mediaType = MediaType.PICTURE;
                    actionDescription = "另開附件(圖片檔)";
                    #endregion

                }
                else if (_padding == "wmv" || _padding == "mp4")
                {
                    // Videos are shown by a separate VideoObject placed beside this object in the
                    // parent panel, not inside DisplayWindow.
                    VideoObject vdo = new VideoObject();

                    // Fixed XML template for the video object. The placeholders are filled in
                    // order: identifier, file name, x and y (both "0"), width, height and fade-out
                    // flag.
                    string WOS = "<WhiteboardObject FormatterType=\"Dorsatro.AddIns.Whiteboard.VideoObjectFormatter\"  BackColor=\"-16776961\" BoundaryPoint.Bounds.Location.X=\"{2}\" BoundaryPoint.Bounds.Location.Y=\"{3}\" BoundaryPoint.Bounds.Size.Width=\"{4}\" BoundaryPoint.Bounds.Size.Height=\"{5}\" ForeColor=\"255\" InitialTargetSize.Width=\"1018\" InitialTargetSize.Height=\"763\" Name=\"影片1\" PixelSize=\"3.0000\" Scale.X=\"0.818271119843\" Scale.Y=\"0.817824377457\" _CustomerCusor=\"radioButtonDefault\" IsSelected=\"1\" LayerIndex=\"0\" OrderIndex=\"1\" Visible=\"0\" BorderStyle=\"Solid\" ShapeStyle=\"Rectangle\" BorderColor=\"255\" BorderWidth=\"0.0000\" Description=\"\" RectangleOrderIndex=\"0\"  AutoPlay=\"0\" SliderBar=\"true\" Fadeout=\"{6}\" VideoFileNameMapping=\"005_c517b0a1-4dc1-4031-a805-69bb58fdf360.mp4\"  Identifier=\"{0}\" VideoFileName=\"{1}\"/>";
                    // W and H are formatted with the current culture, and the bool flag becomes
                    // "True" or "False".
                    string wos = string.Format(WOS, this.Identifier, this._PathFileName, "0", "0", W.ToString(), H.ToString(),_fadeOut);
                    XElement e = XElement.Parse(wos);

                    vdo.Page = Page;
                    vdo.introductionObject = introductionObject;
                    // The video joins the sync child list when one was given.
                    if (childObjectList != null) childObjectList.Add(vdo);
                    vdo.Visibility = Visibility.Collapsed;
                    vdo.Initial();
                    vdo.LoadXML(e);
                    vdo.DrawObject();

                    (this.Parent as Panel).Children.Add(vdo);

                    // Any earlier video of this object is removed from the parent once the new one
                    // has been added.
                    if (VideoInnerObject != null)
                    {
                        (this.Parent as Panel).Children.Remove(VideoInnerObject);
                    }

                    // The parent must be a Panel here; the video and close button are both added
                    // to it.
                    VideoInnerObject = vdo;

                    if (Config.whiteBoardObjectLayerIndexEnable)
                        Canvas.SetZIndex(vdo, LayerIndex);
                    else
                        Canvas.SetZIndex(vdo, 999);

                    // The earlier close button is replaced by a 40x40 image linked to the video.
                    if (videoCloseBtn != null) (this.Parent as Panel).Children.Remove(videoCloseBtn);

                    videoCloseBtn = new System.Windows.Controls.Image();
                    vdo.outterCloseBtn = videoCloseBtn;
                    videoCloseBtn.Source = new BitmapImage(new Uri("/eBook;component/Images/videoclose2.png", UriKind.Relative));
                    videoCloseBtn.Width = 40;
                    videoCloseBtn.Height = 40;

                    (this.Parent as Panel).Children.Add(videoCloseBtn);


                    Canvas.SetZIndex(videoCloseBtn, 1000);

                    // The button sits 5 px inside the top-right corner. Example: X=100, W=400 and
                    // Y=50 give left 455, so its right edge is at 495, and top 55.
                    Canvas.SetLeft(videoCloseBtn, X + W - 45);
                    Canvas.SetTop(videoCloseBtn, Y + 5);

                    // The video is placed at the stored geometry. The MediaOpen handler added in
                    // Launch may reposition it.
                    Canvas.SetLeft(vdo, this.X);
                    Canvas.SetTop(vdo, this.Y);

                    vdo.Width = W;
                    vdo.Height = H;

                    // The media is aligned to the top-left with no margin, so its origin matches
                    // the object's placement.
                    vdo.MediaObject.HorizontalAlignment = HorizontalAlignment.Left;
                    vdo.MediaObject.VerticalAlignment = VerticalAlignment.Top;

                    vdo.MediaObject.Margin = new Thickness(0, 0, 0, 0);

                    // A new border is created and sized around the video, and it is placed in
                    // DisplayWindow, not in the parent panel.
                    if (IsBackground)
                    {
                        borderbg = new Border() { Height = DisplayWindow.Height + borderwidth * 2, Width = DisplayWindow.Width + borderwidth * 2, BorderThickness = new Thickness(borderwidth) };
                        SetBackground(W, H, X, Y);
                        DisplayWindow.Children.Add(borderbg);
                    }
                    bool isinnertype = false; //是在Morphing，Morphing Multiple，Morphing Area中
                    // The popup is attached only when it has no parent yet, under the same
                    // ImageSection rule as for pictures.
                    if (DisplayWindow.Parent == null)
                    {
                        Canvas parent = this.Parent as Canvas;
                        if (parent != null)
                            if (parent is ImageSection)
                            {
                                isinnertype = true;
                                parent.Children.Add(DisplayWindow);
                                if (Config.whiteBoardObjectLayerIndexEnable)
                                    Canvas.SetZIndex(DisplayWindow, LayerIndex);
                                else
                                    Canvas.SetZIndex(DisplayWindow, 100);
                            }

                        if (!isinnertype)
                            this.Children.Add(DisplayWindow);
                    }

                    // Listeners learn that the video popup has been built.
                    if (InitialOpen != null) InitialOpen(null, EventArgs.Empty);

                    // A finished fade-out closes the popup.
                    vdo.FadeOutCompleted += new EventHandler(vdo_FadeOutCompleted);

                    mediaType = MediaType.VEDIO;
                    actionDescription = "另開附件(影片檔)";
                }
                else if (_padding == "gif")
                {
                    if (!string.IsNullOrEmpty(AudioPathFileName))
                    {
                        PrepareAudioElement();
                    }
                    // GIFs are played by an AnimationPictureObject inside the popup, built from a
                    // fixed template and then rescaled to the popup size.
                    AnimationPictureObject pic = new AnimationPictureObject();

                    string WOS = "<WhiteboardObject FormatterType=\"Dorsatro.AddIns.Whiteboard.AnimationPictureObjectFormatter\"  BackColor=\"-16776961\" BoundaryPoint.Bounds.Location.X=\"{2}\" BoundaryPoint.Bounds.Location.Y=\"{3}\" BoundaryPoint.Bounds.Size.Width=\"{4}\" BoundaryPoint.Bounds.Size.Height=\"{5}\" ForeColor=\"255\" InitialTargetSize.Width=\"1020\" InitialTargetSize.Height=\"764\" Name=\"圖片1\" PixelSize=\"3.0000\" Scale.X=\"1.181372549020\" Scale.Y=\"1.181937172775\" _CustomerCusor=\"radioButtonDefault\" IsSelected=\"0\" LayerIndex=\"0\" OrderIndex=\"1\" Visible=\"0\" BorderStyle=\"Solid\" ShapeStyle=\"Rectangle\" BorderColor=\"255\" BorderWidth=\"0.0000\" Description=\"\" RectangleOrderIndex=\"0\" XFileNameMapping=\"005_c517b0a1-4dc1-4031-a805-69bb58fdf360.mp4\"  Identifier=\"{0}\" XFileName=\"{1}\"/>";
                    // The template is filled with identifier, file name, origin 0,0 and a 1020x764
                    // size; ReScaling then maps that size onto W and H.
                    string wos = string.Format(WOS, this.Identifier, this._PathFileName, "0", "0", "1020", "764");
                    // Earlier GIF objects are released before the popup is emptied. Clearing also
                    // removes the border, which is added back below.
                    if (DisplayWindow.Children.Count > 0)
                    {
                        foreach (var v in DisplayWindow.Children)
                        {
                            AnimationPictureObject picz = v as AnimationPictureObject;
                            if (picz != null)
                            {
                                picz.Release();
                            }
                        }
                        DisplayWindow.Children.Clear();
                    }
                    XElement e = XElement.Parse(wos);

                    pic.Page = Page;
                    if (childObjectList != null) childObjectList.Add(pic);
                    pic.Visibility = Visibility.Visible;
                    pic.Initial();
                    pic.LoadXML(e);
                    pic.DrawObject();

                    DisplayWindow.Children.Add(pic);
                    // ReScaling is called after the GIF is added to the popup; it sets the new
                    // size to W by H and the new target size.
                    pic.ReScaling(W, H, 0, 0);

                    pic.VerticalAlignment = VerticalAlignment.Stretch;
                    pic.HorizontalAlignment = HorizontalAlignment.Stretch;
                    pic.Margin = new Thickness(0, 0, 0, 0);

                    // Same frame as for pictures, but no gradient brush is set here.
                    if (IsBackground)
                    {
                        if (borderbg == null)
                        {
                            borderbg = new Border();
                        }
                        borderbg.Height = DisplayWindow.Height + borderwidth * 2;
                        borderbg.Width = DisplayWindow.Width + borderwidth * 2;
                        borderbg.BorderThickness = new Thickness(borderwidth);
                        Canvas.SetTop(borderbg, -borderwidth);
                        Canvas.SetLeft(borderbg, -borderwidth);
                        if (!DisplayWindow.Children.Contains(borderbg)) DisplayWindow.Children.Add(borderbg);
                    }
                    bool isinnertype = false; //是在Morphing，Morphing Multiple，Morphing Area中
                    if (DisplayWindow.Parent == null)
                    {
                        Canvas parent = this.Parent as Canvas;
                        if (parent != null)
                            if (parent is ImageSection)
                            {
                                isinnertype = true;
                                parent.Children.Add(DisplayWindow);
                                if (Config.whiteBoardObjectLayerIndexEnable)
                                    Canvas.SetZIndex(DisplayWindow, LayerIndex);
                                else
                                    Canvas.SetZIndex(DisplayWindow, 100);
                            }

                        if (!isinnertype)
                            this.Children.Add(DisplayWindow);
                    }

                    // Listeners learn that the GIF popup has been built.
                    if (InitialOpen != null) InitialOpen(null, EventArgs.Empty);
                    mediaType = MediaType.PICTURE;
                    actionDescription = "另開附件(GIF檔)";

                }
                else if (_padding == "mp3")
                {
                    // In playing-state mode, the trigger rectangle shows its fill and border
                    // colours while the audio plays; Hidden makes it transparent again.
                    if (_PlayingStateShow)
                    {
                        obj.Fill = DrawingTool.ColorParser(Brush);
                        obj.Stroke = DrawingTool.ColorParser(_BorderColor);
                        this.UpdateLayout();
                    }


                    mediaType = MediaType.AUDIO;
                    actionDescription = "另開附件(音樂檔)";
                }
                
                
                // Learning-record reporting happens only when external recording is configured and
                // a media type was chosen.
                if (Config.IsRecordByExternal && mediaType != MediaType.ACTIVITY)
                {
                    // The page title is the description of the current slice.
                    string pageTitle = PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.CurrentProjectSliceIndex].Description;
                    // The report is queued on the player's dispatcher. The page number is
                    // CurrentIndex + 1, so the first page is reported as 1.
                    PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                        LearningRecoder.Instance.BookClick(
                            PlayFunction.CurrentSilceIdentifier,
                            PlayFunction.CalvaVo.CurrentIndex + 1,
                            mediaType,
                            this.Identifier,
                            pageTitle,
                            GlobalSetting.ClassID,
                            actionDescription
                        ));
                }

            }
            else
                IsUseInnerDisplay = false;
        }
        #endregion


        /// <summary>
        /// Narration end, hooked only with auto-close on, closes the popup.
        /// </summary>
        void Mediacomplete(object sender, RoutedEventArgs routedEventArgs)
        {
            Hidden();
        }

        /// <summary>
        /// Swallows the close-button mouse-down and removes itself; the close happens on mouse-up.
        /// </summary>
        void videoCloseBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (videoCloseBtn != null) videoCloseBtn.MouseLeftButtonDown -= videoCloseBtn_MouseLeftButtonDown;
            e.Handled = true;
        }

        /// <summary>
        /// Swallows the mouse-down on the video once per opening.
        /// </summary>
        void VideoInnerObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (VideoInnerObject != null) VideoInnerObject.MouseLeftButtonDown -= VideoInnerObject_MouseLeftButtonDown;
            e.Handled = true;
        }

        /// <summary>
        /// Set after a picture popup is built, so DrawWhenClick can skip the work. It is cleared by
        /// Release and ReloadPicture.
        /// </summary>
        bool IsDrawed = false;
        /// <summary>
        /// Releases the video and, if a popup exists, closes it, detaches it from its parent panel
        /// and drops it, so the next DrawWhenClick builds new content.
        /// </summary>
        public override void Release()
        {
            if (VideoInnerObject != null) VideoInnerObject.Release();
            if (DisplayWindow != null)
            {
                Hidden();
                // The parent is expected to be a Panel when one is present.
                if (DisplayWindow.Parent != null)
                {
                    Panel parent = DisplayWindow.Parent as Panel;
                    parent.Children.Remove(DisplayWindow);
                }
                DisplayWindow = null;
                IsDrawed = false;
            }
        }

        Storyboard ShowWindow = null;
        public double imageWidth = 0;
        public double imageHeight = 0;

        /// <summary>
        /// Set by ImageOpened once the picture has loaded. Launch reloads the source while it is
        /// still false.
        /// </summary>
        public bool isImageOpenedExecuted = false;

        private Size SectionSizeWhenAddDisplayWindow = default(Size);

        /// <summary>
        /// Sizes the popup when the picture has loaded. With no stored geometry, the natural size
        /// is kept, or reduced to fit the parent when it is larger, and the picture is centred.
        /// With stored geometry, the picture is stretched to fill the popup.
        /// </summary>
        private void displayImage_ImageOpened(object sender, RoutedEventArgs e)
        {
            isImageOpenedExecuted = true;

            Image i = sender as Image;

            // The picture's actual size is recorded in imageWidth and imageHeight.
            imageWidth = (double)i.GetValue(Image.ActualWidthProperty);
            imageHeight = (double)i.GetValue(Image.ActualHeightProperty);
            // All four geometry values being zero means no popup geometry was stored.
            if (X == 0 && Y == 0 && H == 0 & W == 0)
            {
                W = imageWidth;
                H = imageHeight;

                // The parent must be a Canvas, whose actual size is the limit for fitting and the
                // frame for centring.
                double thisw = (this.Parent as Canvas).ActualWidth;
                double thish = (this.Parent as Canvas).ActualHeight;
                Size imgsize = new Size();
                // Shrinking happens only when a side exceeds the parent. A 300x200 picture in an
                // 800x600 parent stays 300x200 and is placed at (250, 200).
                if (W > thisw || H > thish)
                    imgsize = DrawingTool.KeepScaleAndZoomOutToFit(new Size(W, H), new Size(thisw, thish));
                else
                    imgsize = new Size(W, H);
                W = imgsize.Width;
                H = imgsize.Height;

                X = thisw / 2 - W / 2;
                Y = thish / 2 - H / 2;
                i.Width = W;
                i.Height = H;

                Canvas.SetLeft(DisplayWindow, X);
                Canvas.SetTop(DisplayWindow, Y);
                DisplayWindow.Width = W;
                DisplayWindow.Height = H;


                // A border is prepared with rounded corners, and it is kept in borderbg.
                if (IsBackground)
                {
                    LinearGradientBrush newbrush = new LinearGradientBrush();
                    newbrush.StartPoint = new Point(1, 1);
                    newbrush.EndPoint = new Point(0, 0);
                    GradientStop gs = new GradientStop();
                    gs.Color = Colors.Black;
                    newbrush.GradientStops.Add(gs);
                    GradientStop gs2 = new GradientStop();
                    string colorconvert = "FFA3A3A3";
                    gs2.Color = DrawingTool.ToColor(colorconvert);
                    gs2.Offset = 1;
                    newbrush.GradientStops.Add(gs2);

                    borderbg = new Border();
                    // The border is borderwidth*2 - 4 larger and offset by -borderwidth + 2; with
                    // borderwidth 5, a 400-wide popup gets a 406-wide border at -3.
                    borderbg.Height = DisplayWindow.Height + borderwidth * 2 - 4;
                    borderbg.Width = DisplayWindow.Width + borderwidth * 2-4;
                    borderbg.BorderThickness = new Thickness(borderwidth);
                    borderbg.BorderBrush = newbrush;
                    borderbg.CornerRadius = new CornerRadius(borderwidth);
                    Canvas.SetTop(borderbg, -borderwidth + 2);
                    Canvas.SetLeft(borderbg, -borderwidth + 2);
                }
            }
            else
            {
                // With stored geometry, the popup takes that geometry, and the picture is forced
                // to the same size.
                Canvas.SetLeft(DisplayWindow, X);
                Canvas.SetTop(DisplayWindow, Y);
                DisplayWindow.Width = W;
                DisplayWindow.Height = H;

                // The popup is emptied first, so the border is added before the picture and the
                // picture ends up on top.
                DisplayWindow.Children.Clear();
                // Fill stretches the picture to the stored size without keeping its aspect ratio.
                i.Stretch = Stretch.Fill;
                i.Width = DisplayWindow.Width;
                i.Height = DisplayWindow.Height;

                // The same frame as above, added to the popup here.
                if (IsBackground)
                {
                    LinearGradientBrush newbrush = new LinearGradientBrush();
                    newbrush.StartPoint = new Point(1, 1);
                    newbrush.EndPoint = new Point(0, 0);
                    GradientStop gs = new GradientStop();
                    gs.Color = Colors.Black;
                    newbrush.GradientStops.Add(gs);
                    GradientStop gs2 = new GradientStop();
                    string colorconvert = "FFA3A3A3";
                    gs2.Color = DrawingTool.ToColor(colorconvert);
                    gs2.Offset = 1;
                    newbrush.GradientStops.Add(gs2);

                    borderbg = new Border();
                    borderbg.Height = DisplayWindow.Height + borderwidth * 2 - 4;
                    borderbg.Width = DisplayWindow.Width + borderwidth * 2-4;
                    borderbg.BorderThickness = new Thickness(borderwidth);
                    borderbg.BorderBrush = newbrush;
                    borderbg.CornerRadius = new CornerRadius(borderwidth);
                    Canvas.SetTop(borderbg, -borderwidth+2);
                    Canvas.SetLeft(borderbg, -borderwidth+2);

                    if (!DisplayWindow.Children.Contains(borderbg)) DisplayWindow.Children.Add(borderbg);
                }


                // The picture is detached from whatever panel still holds it before it is added to
                // the popup again.
                if (i.Parent != null)
                {
                    Panel parent = i.Parent as Panel;
                    parent.Children.Remove(i);
                }
                if (!DisplayWindow.Children.Contains(i)) DisplayWindow.Children.Add(i);



            }

            // Listeners are told in both cases that the popup is sized and ready.
            if (InitialOpen != null) InitialOpen(null, EventArgs.Empty);
        }

        /// <summary>
        /// Leaving the trigger always clears the player's action-object flag.
        /// </summary>
        private void AdditionalFileObject_MouseLeave(object sender, MouseEventArgs e)
        {
            PlayFunction.IsInActionAbleObject = false;
        }

        /// <summary>
        /// Shows the border colour, or red when none is set, or hides the border. DrawObject must
        /// have created obj first.
        /// </summary>
        public void ShowColor(bool canShow)
        {
            if (canShow)
            {
                if (_BorderColor != null)
                {
                    SolidColorBrush myBrush = DrawingTool.ColorParser(_BorderColor);
                    obj.Stroke = myBrush;
                }
                else
                    obj.Stroke = new SolidColorBrush(Colors.Red);
            }
            else
            {
                obj.Stroke = new SolidColorBrush(Colors.Transparent);
            }
        }

        /// <summary>
        /// Rebuilds the object: it closes and detaches the popup, removes any video from an
        /// ImageSection parent and redraws the trigger. Clearing IsDrawed afterwards makes the next
        /// Launch build the content again.
        /// </summary>
        public void ReloadPicture()
        {
            if (DisplayWindow != null)
            {
                // Hidden must run while DisplayWindow still exists, so it can animate and unhook
                // the popup.
                Hidden();
                if (DisplayWindow != null) if (DisplayWindow.Parent != null)
                    {
                        Panel parent = DisplayWindow.Parent as Panel;
                        parent.Children.Remove(DisplayWindow);
                    }
                DisplayWindow = null;
            }
            // The video is removed from the parent, which here must be an ImageSection.
            if (VideoInnerObject != null)
            {
                (this.Parent as ImageSection).Children.Remove(VideoInnerObject);
            }
            // DrawObject is called again, so outside playing-state mode it creates a new popup
            // canvas.
            DrawObject();
            IsDrawed = false;
        }
        /// <summary>
        /// The action-object flag is set only while a drawing tool is selected or the screen is not
        /// in its normal state.
        /// </summary>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (PlayFunction.DrawingType != DrawingType.None || PlayFunction.ScreenOpState != ScreenOpState.Normal)
            {
                PlayFunction.IsInActionAbleObject = true;
            }
        }

        /// <summary>
        /// Set by SetClickAction. Launch checks whether it is an IntroductionObject or an
        /// ImageSection.
        /// </summary>
        UIElement controller = null;
        /// <summary>
        /// Stores the controller. Only for an exact IntroductionObject does the trigger rectangle
        /// itself open and close on click; the -= before += keeps to one subscription.
        /// </summary>
        public void SetClickAction(UIElement mother)
        {
            this.controller = mother;
            if (mother.GetType() == typeof(IntroductionObject))
            {
                if (obj != null)
                {
                    obj.MouseLeftButtonDown -= new MouseButtonEventHandler(obj_MouseLeftButtonDown);
                    obj.MouseLeftButtonDown += new MouseButtonEventHandler(obj_MouseLeftButtonDown);
                }
            }
        }

        /// <summary>
        /// Tapping the trigger toggles between Launch and Hidden, and the event is marked handled.
        /// </summary>
        void obj_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!isOpen) Launch();
            else Hidden();
            e.Handled = true;
        }
        
        
        

        #region ISyncAbleObject 成員

        /// <summary>
        /// When set, sync messages go through this introduction object instead of the global play
        /// controller.
        /// </summary>
        public IntroductionObject introductionObject
        {
            get { return nx; }
            set { nx = value; }
        }
        
        /// <summary>
        /// List that the generated video and GIF objects join, when it is set.
        /// </summary>
        public List<WhiteboardObjectBase> childObjectList
        {
            get { return ny; }
            set { ny = value; }
        }

        /// <summary>
        /// Sends an action to other views. Through an introduction object the text is
        /// "Identifier:ACTION"; otherwise it is "Page,Identifier,ACTION" raised on the play
        /// controller.
        /// </summary>
        public void sendBookSyncMessage(string params3)
        {
            if (introductionObject != null)
                introductionObject.sendBookSyncMessage(Identifier + ":" + params3);
            else
                PlayFunction.PlayController.AriseBookSyncMessage(Page +","+  Identifier + "," + params3);
        }

        /// <summary>
        /// Replays a received action. A message containing TAP opens the item if it is closed, and
        /// one containing CLOSE closes it if it is open. TAP is checked first, so a message
        /// containing both counts as TAP.
        /// </summary>
        public void startSync(string params3)
        {
            if (params3.IndexOf("TAP") != -1)
            {
                if (!IsOpen)
                    Launch();
            }
            else if (params3.IndexOf("CLOSE") != -1)
            {
                if (IsOpen)
                    Hidden();
            }
        }

        

        /// <summary>
        /// Returns the Identifier used to match sync messages to this object.
        /// </summary>
        public string getIdentifier()
        {
            return Identifier;
        }
        #endregion

        /// <summary>
        /// A finished video fade-out closes the popup like the close button does.
        /// </summary>
        private void vdo_FadeOutCompleted(object Sender, EventArgs E)
        {
            Hidden();
        }
    }
}
