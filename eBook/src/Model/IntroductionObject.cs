/*
 * Implements a whiteboard object that draws a transparent bordered rectangle on the page and, when
 * tapped, pops up a separate window canvas (LayerCanvas) holding a title, text, pictures, video
 * and nested objects. LoadXML reads the settings and branches on the Version attribute: "3.0"
 * keeps the raw child elements for DrawObject to turn into child controls, "2.0" reads explicit
 * layout coordinates, and any other version, including the default "1.0" when the attribute is
 * absent, fills in fixed layout numbers. DrawObject must run after LoadXML. It builds the
 * rectangle, the window and its children, then wraps LayerCanvas in a PopupWindowAnimation that
 * PopWinwodow and HideWindow drive. Open, close and drag actions go out as book sync messages of
 * the form page,identifier,command, and startSync replays those commands, passing commands that
 * start with a child identifier on to that child. Nested IntroductionObjects take this object as
 * their controller, so opening one hides its open siblings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Input.Manipulations;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Xml.Linq;
using System.Windows.Threading;
using System.Diagnostics;
using eBook.Utility;
using eBook.Model.Interface;
using eBook.Control;
using eBook.Model.Object;

namespace eBook.Model {    
    /// <summary>
    /// IntroductionObject 表示簡介物件。
    /// </summary>
    public class IntroductionObject : WhiteboardObjectBase, ISaveable, IDeleteable,ISyncAbleObject {
        const int _speed = 2;
        /// <summary>
        /// Last horizontal shift direction. SurroundViewShiftAction sets Left or Right from the
        /// sign of the offset, and the drag-completion handlers reset it to Paused when Looping is
        /// false.
        /// </summary>
        private enum Directions {
            Left,
            Right,
            Paused
        }

        private ManipulationProcessor2D manipulationProcessor;
        private InertiaProcessor2D inertiaProcessor;
        private DispatcherTimer inertiaTimer;
        /// <summary>
        /// Canvas that the OBJ_X, OBJ_Y, OBJ_W and OBJ_H setters move and resize, and that
        /// ReHangMouseEvent attaches mouse inertia to.
        /// </summary>
        public Canvas Frame;
        /// <summary>
        /// tile2 is laid out at left 0 and tile1 directly after it at imageWidth; tile2 is the one
        /// the drag handlers measure and clamp against the frame edges.
        /// </summary>
        public Image tile1;     //滾動資訊
        public Image tile2;     //滾動資訊
        private string _borderStyle;            // 邊框線在資料庫中存放的型態
        private string _shapeStyle;             // 繪製類型在資料庫中存放的型態
        private string _borderColor;
        private double _borderWidth;
        private int _rectangleOrderIndex;         // 長方形繪製順序
        private string _xFileNameMapping;
        public string Orientation;
        /// <summary>
        /// Both flags are reset to false on every LoadXML before parsing. Looping chooses the
        /// larger fixed layout and free scrolling; Paging with Looping false makes drags jump a
        /// page at a time.
        /// </summary>
        public bool Paging;
        public bool Looping;
        /// <summary>
        /// Divisor for paging: a drag must build up FrameInterval = OBJ_W / size pixels before a
        /// jump of imageWidth / size. It defaults to 1 on each LoadXML, and a zero is turned into 1
        /// when the image opens.
        /// </summary>
        public double size;
        public double FrameInterval;
        /// <summary>
        /// The popup window. In version 3.0 it is the background canvas built from the background
        /// child element; otherwise DrawObject creates it. Release sets it to null.
        /// </summary>
        public Canvas LayerCanvas;
        /// <summary>
        /// Copies of _ParentWidth and _ParentHeight, taken only by the fixed-layout branch of
        /// LoadXML to centre the window in the parent.
        /// </summary>
        double parentWidth;
        double parentHeight;
        #region Back-up real data
        #region V1.0 Version
        /// <summary>
        /// Window layout read from 2.0 attributes or filled by the fixed layouts. The window
        /// position is relative to the parent; title, image, text and close-button positions are
        /// relative to the window canvas.
        /// </summary>
        private double _windowLocationX;          // window的開始位置
        private double _windowLocationY;
        private double _windowSizeWidth;          // window的大小
        private double _windowSizeHeight;
        private double _titleLocationX;           // 標題的開始位置
        private double _titleLocationY;
        private double _titleSizeWidth;           // 標題的大小
        private double _titleSizeHeight;
        private double _imageLocationX;           // 圖片的起始位置
        private double _imageLocationY;
        private double _imageSizeWidth;           // 圖片大小
        private double _imageSizeHeight;
        private double _textLocationX;            // 文字區域起始位置
        private double _textLocationY;
        private double _textSizeWidth;            // 文字區域大小
        private double _textSizeHeight;
        private double _closeButtonLocationX;     // 關閉按鈕的開始位置
        private double _closeButtonLocationY;
        private double _closeButtonSizeWidth;     // 關閉按鈕的大小
        private double _closeButtonSizeHeight;

        private double _titleFontSize;            // 標題的字型大小
        private string _titleFontColor;           // 標題的字型顏色
        private string _title;                    // 標題文字
        private string _text;                     // 說明文字
        private string _pathFileName;             // 圖檔名稱
        private string _pathFileNameMapping;      // 圖檔的實際名稱
        private string _backgroundImage;
        private string _backgroundImageMapping;
        private string _closeButtonImage;
        private string _closeButtonImageMapping;
        #endregion
        #endregion
        /// <summary>
        /// Set only when this object is built as a nested child of another IntroductionObject; it
        /// makes sendBookSyncMessage add the parent identifier before this object's identifier.
        /// </summary>
        public string parentIdentifier;
        #region Child object
        /// <summary>
        /// Version 3.0 child elements other than the background and close button, in document
        /// order; DrawObject turns each into a control.
        /// </summary>
        List<XElement> introductionObjects = new List<XElement>();
        /// <summary>
        /// Controls built from introductionObjects and recorded at the end of each DrawObject loop
        /// pass; StopMedia, HideWindow, CallOnePictureShown and Release walk this list.
        /// </summary>
        List<System.Windows.UIElement> introductionObjectsUI = new List<UIElement>();
        /// <summary>
        /// Copy of every attribute on this object's own element. Each child is merged onto a fresh
        /// copy of it, so attributes a child does not carry come from this object.
        /// </summary>
        XElement introductionBaseXML = null;
        /// <summary>
        /// Background child element; DrawObject turns it into introductionBGUI, which becomes
        /// LayerCanvas.
        /// </summary>
        XElement introductionBG = null;
        Canvas introductionBGUI = null;
        /// <summary>
        /// Close button child element and the canvas built from it with the window size as
        /// container.
        /// </summary>
        XElement introductionCloseBtn = null;
        UIElement introductionCloseBtnUI = null;
        #endregion
        /// <summary>
        /// All version 3.0 child whiteboard objects, created anew by each DrawObject. startSync
        /// searches it for the identifier a routed command names, and hasVideoAndPlaying scans it.
        /// </summary>
        private List<WhiteboardObjectBase> childObjectList;
        /// <summary>
        /// Background bounds fitted to InitialTargetSize. Its OriginalBound size is the container
        /// size for the close button and pictures, and RestoreState moves the window back to its
        /// FittedBound position.
        /// </summary>
        BasiceBookObjectBaseStruct DisplayWindowBaseStruct = null;
        #region Public Properties
        string _Brush = string.Empty;
        public string Brush {
            get { return _Brush; }
            set { _Brush = value; }
        }
        public string BorderStyle{
            get { return _borderStyle; }
            set { _borderStyle = value; }
        }
        public string ShapeStyle {
            get { return _shapeStyle; }
            set { _shapeStyle = value; }
        }
        public string BorderColor {
            get { return _borderColor; }
            set { _borderColor = value; }
        }
        public double BorderWidth {
            get { return _borderWidth; }
            set { _borderWidth = value; }
        }
        public int RectangleOrderIndex {
            get { return _rectangleOrderIndex; }
            set { _rectangleOrderIndex = value; }
        }
        public string XFileNameMapping {
            get { return _xFileNameMapping; }
            set { _xFileNameMapping = value; }
        }
        /// <summary>
        /// Video child, if any. When several video children exist, the last one built is kept here.
        /// PopWinwodow puts it back into the window and HideWindow takes it out.
        /// </summary>
        VideoObject VideoInnerObject = null;
        /// <summary>
        /// The current autoplay retry timer. Each PopWinwodow stops the previous one before
        /// replacing it, and HideWindow stops it.
        /// </summary>
        private DispatcherTimer autoPlayTimer = null;
        /// <summary>
        /// In version 3.0 each scroll child replaces this instance, so only the last one stays in
        /// the field while childObjectList keeps all of them. Version 2.0 uses the initializer's
        /// instance.
        /// </summary>
        public PictureScrollObject scrollpic = new PictureScrollObject();
        public RotationImageObject rotatepic = new RotationImageObject();
        public string isResponseMessage="0";
        public bool NeedClose = true;
        /// <summary>
        /// When true, closing the window also hides every AdditionalFileObject inside every
        /// ImageSection of the current project's motherboard, not just this object's children.
        /// </summary>
        public bool CloseAllAdditionalObject = false;
        public string AdditionalGroup = "";

        /// <summary>
        /// The transparent bordered rectangle drawn on the page; tapping it opens the window once
        /// SetClickAction has hooked it.
        /// </summary>
        private Rectangle obj = null;
        private string _base64String = null;
        /// <summary>
        /// Parallel lists indexed by GetImage: a file name and its lazily loaded bitmap share the
        /// same index.
        /// </summary>
        private List<string> rotateImagesFilenameList = new List<string>();
        private List<BitmapImage> imagesCache = new List<BitmapImage>();
        private int rotatePoint = 0;
        /// <summary>
        /// Lowercased orientation for the version 2.0 picture scroll; LoadXML falls back to
        /// "horizontal" when the attribute is absent.
        /// </summary>
        private string oritation = "";
        /// <summary>
        /// Version 3.0 reads it from DragEnable, where only "1" means true and a missing attribute
        /// means true; other versions keep the default true.
        /// </summary>
        private bool DragEnable = true;
        /// <summary>
        /// Set by startSync after a replayed TAP opens the window and cleared by HideWindow;
        /// startSync uses it to ignore a TAP while open and a CLOSE while closed.
        /// </summary>
        public bool isOpening = false;
        public bool open = false;
        /// <summary>
        /// Stays "1.0" when the element has no Version attribute, which sends LoadXML and
        /// DrawObject down the fixed-layout path.
        /// </summary>
        private string Version = "1.0";
        /// <summary>
        /// Drag distance gathered in paging mode while the image stays inside the frame; it is
        /// cleared after a page jump, an edge drag or drag completion.
        /// </summary>
        private double XoffsetBuffer = 0;
        /// <summary>
        /// Cleared once a drag pushes past a frame edge, so no page jump can follow in the same
        /// gesture; the completion handlers set it back to true.
        /// </summary>
        private bool CanMovePage = true;
        private int imagePointonMove = 0;
        private int changeImageLength = 0;
        private Directions _direction = Directions.Paused;
        private PopupWindowAnimation popwindow = null;
        /// <summary>
        /// Window drag state: the capture flag and the last pointer position in root coordinates,
        /// both set on mouse down and used by each mouse move.
        /// </summary>
        private bool isMouseCaptured = false;
        private Point originalp = new Point(0, 0);
        /// <summary>
        /// Created by ReHangMouseEvent; OnMouseDown, OnMouseMove and OnMouseUp forward to it, so
        /// one of those before ReHangMouseEvent meets a null reference.
        /// </summary>
        private eBook.Utility.MouseInteria mi = null;
        /// <summary>
        /// Each of the four bound setters stores the value in _BoundaryPoint, mirrors it onto Frame
        /// and raises DirtyEvent if anyone subscribes.
        /// </summary>
        public override double OBJ_X {
            get { return _BoundaryPoint.X; }
            set {
                _BoundaryPoint.X = value;
                Frame.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
                if (DirtyEvent != null) {
                    DirtyEvent(this, new EventArgs());
                }
            }
        }
        public override double OBJ_Y {
            get { return _BoundaryPoint.Y; }
            set {
                _BoundaryPoint.Y = value;
                Frame.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
                if (DirtyEvent != null) {
                    DirtyEvent(this, new EventArgs());
                }
            }
        }
        public override double OBJ_W {
            get { return _BoundaryPoint.Width; }
            set {
                _BoundaryPoint.Width = value;
                Frame.Width = _BoundaryPoint.Width;
                if (DirtyEvent != null) {
                    DirtyEvent(this, new EventArgs());
                }
            }
        }
        public override double OBJ_H {
            get { return _BoundaryPoint.Height; }
            set {
                _BoundaryPoint.Height = value;
                Frame.Height = _BoundaryPoint.Height;
                if (DirtyEvent != null) {
                    DirtyEvent(this, new EventArgs());
                }
            }
        }
        public override double ClickedX {
            get {
                return Clicked_X;
            }
            set {
                Clicked_X = value;
            }
        }
        public override double ClickedY {
            get {
                return Clicked_Y;
            }
            set {
                Clicked_Y = value;
            }
        }
        #endregion

        #region Constructor and Destructor
        /// <summary>
        /// IntroductionObject預設建構子，建立繪圖層
        /// </summary>
        public IntroductionObject() {
            // Builds only the frame; identity, layout and children come from a later LoadXML and
            // DrawObject, which is how DrawObject creates nested IntroductionObjects.
            Frame = new Canvas();
        }
       
        /// <summary>
        /// Turns each manipulation delta into a horizontal shift. Looping or non-paging mode passes
        /// the delta straight on; paging mode lets edge drags through and otherwise gathers
        /// movement into page jumps.
        /// </summary>
        void onMouseActionEvent(object sender, Manipulation2DDeltaEventArgs ee) {
            if (Looping) SurroundViewShiftAction(ee.Delta.TranslationX);
            else {
                if (!Paging) SurroundViewShiftAction(ee.Delta.TranslationX);
                else {
                    // Dragging right while tile2's left edge would move past 0, or left while its
                    // right edge would move inside OBJ_W, is an edge drag: it shifts directly and
                    // blocks page jumps until release.
                    if (ee.Delta.TranslationX > 0 && Canvas.GetLeft(tile2) + ee.Delta.TranslationX > 0) {
                        SurroundViewShiftAction(ee.Delta.TranslationX);
                        XoffsetBuffer = 0;
                        CanMovePage = false;
                    } else if (ee.Delta.TranslationX < 0 && (Canvas.GetLeft(tile2) + tile2.ActualWidth + ee.Delta.TranslationX) < OBJ_W) {
                        SurroundViewShiftAction(ee.Delta.TranslationX);
                        XoffsetBuffer = 0;
                        CanMovePage = false;
                    } else {
                        if (CanMovePage) {
                            XoffsetBuffer += ee.Delta.TranslationX;
                            // Example: FrameInterval 200 and deltas -80, -70, -60 give a buffer of
                            // -80, -150, then -210; at -210 the call shifts by -(imageWidth /
                            // size), with imageWidth 1800 and size 3 that is -600, and the buffer
                            // restarts at 0.
                            if (Math.Abs(XoffsetBuffer) >= FrameInterval) {
                                if (XoffsetBuffer > 0) { SurroundViewShiftAction( (imageWidth / size)); } else { SurroundViewShiftAction(0 - (imageWidth / size)); }
                                _direction = Directions.Paused;
                                XoffsetBuffer = 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// End of a direct drag. In non-looping mode tile2 is pulled back inside the frame.
        /// Example: OBJ_W 600, tile2 width 1800 and left -1300 leave the right edge at 500, so left
        /// becomes 600 - 1800 = -1200; a left of 30 becomes 0.
        /// </summary>
        void onMouseActionComplete(object sender, EventArgs e) {
            if (!Looping) _direction = Directions.Paused;
            XoffsetBuffer = 0;
            tile2.Opacity = 1;
            if (!Looping) {
                if (Canvas.GetLeft(tile2) > 0) {
                    Canvas.SetLeft(tile2, 0);
                }
                if (Canvas.GetLeft(tile2) + tile2.ActualWidth < OBJ_W) {
                    Canvas.SetLeft(tile2, OBJ_W - tile2.ActualWidth);
                }
                CanMovePage = true;
            }
        }

        /// <summary>
        /// End of an inertia glide; it applies the same reset and edge clamp as
        /// onMouseActionComplete.
        /// </summary>
        void onMouseInertiaActionComplete(object sender, EventArgs e) {
            if (!Looping) _direction = Directions.Paused;
            XoffsetBuffer = 0;
            tile2.Opacity = 1;
            if (!Looping) {
                if (Canvas.GetLeft(tile2) > 0) {
                    Canvas.SetLeft(tile2, 0);
                }
                if (Canvas.GetLeft(tile2) + tile2.ActualWidth < OBJ_W) {
                    Canvas.SetLeft(tile2, OBJ_W - tile2.ActualWidth);
                }
                CanMovePage = true;
            }
        }

        /// <summary>
        /// Forward raw mouse input to the inertia helper made by ReHangMouseEvent, passing this
        /// object as sender.
        /// </summary>
        public void OnMouseDown(MouseButtonEventArgs pe) {
            mi.targetElement_MouseLeftButtonDown(this, pe);
        }
        public void OnMouseMove(MouseEventArgs pe) {
            mi.targetElement_MouseMove(this, pe);
        }
        public void OnMouseUp(MouseButtonEventArgs pe) {
            mi.targetElement_MouseLeftButtonUp(this, pe);
        }

        /// <summary>
        /// IntroductionObject建構子
        /// </summary>
        /// <param name="img">圖檔路徑</param>
        public IntroductionObject(Image img) {
            Frame = new Canvas();
            _FormatterType = "IntroductionObject";
            // Hashing the type name with a fresh Guid gives each new object its own identifier.
            _Identifier = MD5Core.GetHashString("IntroductionObject" + Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _PixelSize = 3;
            _Name = "IntroductionObject-" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";
            // Removing the handler before adding it leaves exactly one subscription even if this
            // code runs twice on the same instance.
            MouseEnter -= new MouseEventHandler(OnMouseEnter);
            MouseEnter += new MouseEventHandler(OnMouseEnter);
            MouseLeave -= new MouseEventHandler(OnMouseLeave);
            MouseLeave += new MouseEventHandler(OnMouseLeave);
        }

        /// <summary>
        /// IntroductionObject建構子
        /// </summary>
        /// <param name="el">XML格式的設定資料</param>
        public IntroductionObject(XElement el) {
            // Settings are loaded before drawing because DrawObject reads Version, the border
            // fields and, for version 3.0, the child elements LoadXML stored.
            LoadXML(el);
            DrawObject();
        }
        /// <summary>
        /// Removes any RenderTransform, so the object draws at its plain layout position.
        /// </summary>
        public void ResotrePictureObjectPosition() {
            TransformGroup mygroup = new TransformGroup();
            mygroup.Children.Add(new TranslateTransform() { X = 0d, Y = 0d });
            RenderTransform = null;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Runs the base initialisation and subscribes to the per-frame rendering event. ReScaling
        /// calls this on every rescale.
        /// </summary>
        public override void Initial() {
            base.Initial();
            CompositionTarget.Rendering += new EventHandler(CompositionTarget_Rendering);
        }

        private void CompositionTarget_Rendering(object sender, EventArgs e) {
        }
        
        private void SurroundViewShiftAction(Directions direction, double speed) {
        }
        /// <summary>
        /// Maps a signed offset to a direction and its size. A positive offset goes Right, a
        /// negative one Left with its absolute value, and zero does nothing and leaves _direction
        /// unchanged.
        /// </summary>
        private void SurroundViewShiftAction(double xoffset) {
            if (xoffset > 0) {
                SurroundViewShiftAction(Directions.Right, xoffset);
                _direction = Directions.Right;
            } else if (xoffset < 0) {
                SurroundViewShiftAction(Directions.Left, Math.Abs(xoffset));
                _direction = Directions.Left;
            }
        }
        /// <summary>
        /// 重新調整圖案大小
        /// </summary>
        /// <param name="w">最後容器的寬度</param>
        /// <param name="h">最後容器的高度</param>
        /// <param name="offsetX">最後容器相對於畫面的水平位置</param>
        /// <param name="offsetY">最後容器相對於畫面的垂直位置</param>
        public override void ReScaling(double w, double h, double offsetX, double offsetY) {
            // Keeps the object's place as fractions of the previous container. Example: X 100 and
            // width 200 in an 800 by 600 container, rescaled to 1600 by 1200, give X 200 and width
            // 400. The new container size is stored so later calls compose, and a zero stored
            // width or height makes the ratios infinite or NaN.
            Initial();
            double tmpScaleW = (double)_BoundaryPoint.Width / (double)_InitialTargetSize.Width;

            double tmpScaleH = (double)_BoundaryPoint.Height / (double)_InitialTargetSize.Height;
            double tmpScaleX = (double)_BoundaryPoint.X / (double)_InitialTargetSize.Width;
            double tmpScaleY = (double)_BoundaryPoint.Y / (double)_InitialTargetSize.Height;

            double resultW = w * tmpScaleW;
            double resultH = h * tmpScaleH;
            double resultX = w * tmpScaleX;
            double resultY = h * tmpScaleY;
            Frame.Width = resultW;
            Frame.Height = resultH;
            Frame.SetValue(Canvas.LeftProperty, resultX);
            Frame.SetValue(Canvas.TopProperty, resultY);

            _BoundaryPoint.X = resultX;
            _BoundaryPoint.Y = resultY;
            _BoundaryPoint.Width = resultW;
            _BoundaryPoint.Height = resultH;
            _InitialTargetSize.Width = w;
            _InitialTargetSize.Height = h;
        }

        /// <summary>
        /// 設定圖案大小
        /// </summary>
        /// <param name="p1">起點座標</param>
        /// <param name="p2">終點座標</param>
        public override void SetSize(Point p1, Point p2) {
        }

        /// <summary>
        /// 調整圖案大小
        /// </summary>
        /// <param name="corner">拖曳大小的定位點</param>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH) {
        }


        /// <summary>
        /// 從XML格式載入
        /// </summary>
        public override void LoadXML(XElement el) {
            // Base attributes are loaded first; then this type's attributes follow, and the
            // Version attribute selects which layout branch runs.
            baseLoadXML(el);
            if (el.Attribute("Version") != null) { Version = el.Attribute("Version").Value; }
            if (el.Attribute("BorderColor") != null) BorderColor = el.Attribute("BorderColor").Value;
            if (el.Attribute("BorderStyle") != null) BorderStyle = (el.Attribute("BorderStyle").Value);
            // Numbers are parsed with PlayFunction.CurrentCultureInfo; a value that does not parse
            // makes double.Parse throw FormatException and stops loading.
            if (el.Attribute("BorderWidth") != null) BorderWidth = (((double.Parse(el.Attribute("BorderWidth").Value, PlayFunction.CurrentCultureInfo))));
            if (el.Attribute("Orientation") != null) {
                Orientation = el.Attribute("Orientation").Value;
            }
            Paging = false;
            // bool.TryParse accepts "true" or "false" in any letter case and leaves false on
            // anything else, such as "1".
            if (el.Attribute("Paging") != null) { bool.TryParse(el.Attribute("Paging").Value, out Paging); }
            Looping = false;
            if (el.Attribute("Looping") != null) { bool.TryParse(el.Attribute("Looping").Value, out Looping); }
            size = 1;
            if (el.Attribute("Size") != null) {
                size = double.Parse(el.Attribute("Size").Value, PlayFunction.CurrentCultureInfo);
            }
            rotatePoint = 0;
            if (el.Attribute("AdditionalGroup") != null) {
                AdditionalGroup = el.Attribute("AdditionalGroup").Value;
            }

            if (el.Attribute("PathFileName") != null) { _pathFileName = el.Attribute("PathFileName").Value; }
            if (el.Attribute("Title") != null) _title = el.Attribute("Title").Value;
            if (el.Attribute("Text") != null) _text = el.Attribute("Text").Value;
            if (el.Attribute("isResponseMessage") != null) isResponseMessage = el.Attribute("isResponseMessage").Value;

            // Only the exact lowercase string "true" turns these flags on; "True" or "1" turns
            // them off.
            if (el.Attribute("NeedClose") != null) { NeedClose = el.Attribute("NeedClose").Value == "true" ? true : false; }
            if (el.Attribute("CloseAllAdditionalObject") != null) { 
                CloseAllAdditionalObject = el.Attribute("CloseAllAdditionalObject").Value == "true" ? true : false; }

            if (el.Attribute("CloseAllAdditionalObject") != null) { 
                CloseAllAdditionalObject = el.Attribute("CloseAllAdditionalObject").Value == "true" ? true : false; }

            // Version 2.0 reads every window, title, image, text and close-button box from the
            // element; a box whose attribute is absent keeps its previous field value.
            if (Version == null || Version.Equals("2.0")) {
                if (el.Attribute("Window.Location.X") != null) _windowLocationX = double.Parse(el.Attribute("Window.Location.X").Value, PlayFunction.CurrentCultureInfo);
                if (el.Attribute("Window.Location.Y") != null) _windowLocationY = double.Parse(el.Attribute("Window.Location.Y").Value, PlayFunction.CurrentCultureInfo);
                if (el.Attribute("Window.Size.Width") != null) _windowSizeWidth = double.Parse(el.Attribute("Window.Size.Width").Value, PlayFunction.CurrentCultureInfo);
                if (el.Attribute("Window.Size.Height") != null) _windowSizeHeight = double.Parse(el.Attribute("Window.Size.Height").Value, PlayFunction.CurrentCultureInfo);

                if (el.Attribute("Title.Location.X") != null) _titleLocationX = double.Parse(el.Attribute("Title.Location.X").Value, PlayFunction.CurrentCultureInfo);
                if (el.Attribute("Title.Location.Y") != null) _titleLocationY = double.Parse(el.Attribute("Title.Location.Y").Value, PlayFunction.CurrentCultureInfo);
                if (el.Attribute("Title.Size.Width") != null) _titleSizeWidth = double.Parse(el.Attribute("Title.Size.Width").Value, PlayFunction.CurrentCultureInfo);
                if (el.Attribute("Title.Size.Height") != null) _titleSizeHeight = double.Parse(el.Attribute("Title.Size.Height").Value, PlayFunction.CurrentCultureInfo);

                if (el.Attribute("Image.Location.X") != null) _imageLocationX = double.Parse(el.Attribute("Image.Location.X").Value, PlayFunction.CurrentCultureInfo);
                if (el.Attribute("Image.Location.Y") != null) _imageLocationY = double.Parse(el.Attribute("Image.Location.Y").Value, PlayFunction.CurrentCultureInfo);
                if (el.Attribute("Image.Size.Width") != null) _imageSizeWidth = double.Parse(el.Attribute("Image.Size.Width").Value, PlayFunction.CurrentCultureInfo);
                if (el.Attribute("Image.Size.Height") != null) _imageSizeHeight = double.Parse(el.Attribute("Image.Size.Height").Value, PlayFunction.CurrentCultureInfo);

                if (el.Attribute("Text.Location.X") != null) _textLocationX = double.Parse(el.Attribute("Text.Location.X").Value, PlayFunction.CurrentCultureInfo);
                if (el.Attribute("Text.Location.Y") != null) _textLocationY = double.Parse(el.Attribute("Text.Location.Y").Value, PlayFunction.CurrentCultureInfo);
                if (el.Attribute("Text.Size.Width") != null) _textSizeWidth = double.Parse(el.Attribute("Text.Size.Width").Value, PlayFunction.CurrentCultureInfo);
                if (el.Attribute("Text.Size.Height") != null) _textSizeHeight = double.Parse(el.Attribute("Text.Size.Height").Value, PlayFunction.CurrentCultureInfo);

                if (el.Attribute("CloseButton.Location.X") != null) _closeButtonLocationX = double.Parse(el.Attribute("CloseButton.Location.X").Value, PlayFunction.CurrentCultureInfo);
                if (el.Attribute("CloseButton.Location.Y") != null) _closeButtonLocationY = double.Parse(el.Attribute("CloseButton.Location.Y").Value, PlayFunction.CurrentCultureInfo);
                if (el.Attribute("CloseButton.Size.Width") != null) _closeButtonSizeWidth = double.Parse(el.Attribute("CloseButton.Size.Width").Value, PlayFunction.CurrentCultureInfo);
                if (el.Attribute("CloseButton.Size.Height") != null) _closeButtonSizeHeight = double.Parse(el.Attribute("CloseButton.Size.Height").Value, PlayFunction.CurrentCultureInfo);

                if (el.Attribute("TitleFontSize") != null) _titleFontSize = double.Parse(el.Attribute("TitleFontSize").Value, PlayFunction.CurrentCultureInfo);
                // A missing or zero title font size becomes 12.
                if (_titleFontSize == 0) _titleFontSize = 12;

                // "0" is a marker for DrawObject to paint the title black instead of parsing a
                // colour.
                _titleFontColor = "0";
                if (el.Attribute("TitleFontColor") != null) _titleFontColor = el.Attribute("TitleFontColor").Value;

                if (el.Attribute("Orientation") != null) oritation = el.Attribute("Orientation").Value.ToLower(); else oritation = "horizontal";
                if (el.Attribute("BackgroundImage") != null) _backgroundImage = el.Attribute("BackgroundImage").Value;
                if (el.Attribute("CloseButtonImage") != null) _closeButtonImage = el.Attribute("CloseButtonImage").Value;
            }else if(Version =="3.0"){
                String cTrasnparent = DrawingTool.ToArgb(Colors.Transparent).ToString();
                
                // Copies every attribute into a new element so children can be merged onto copies
                // of it later without touching the input element.
                introductionBaseXML  = new XElement("WhiteboardObject");
                foreach(var attr in el.Attributes()){
                    introductionBaseXML.Add(new XAttribute(attr.Name,attr.Value));
                }
                DragEnable = el.Attribute("DragEnable") != null ? (el.Attribute("DragEnable").Value == "1") : true;
                if (el.Element("IntroductionObjectList") != null) {
                    // Each child goes by its FormatterType: the background and close-button types
                    // fill single slots, where a later duplicate replaces an earlier one, and
                    // every other type, including a missing type read as "", is queued for
                    // DrawObject.
                    foreach (var introIter in el.Element("IntroductionObjectList").Elements("IntroductionObject") ) {
                        String ftype = introIter.Attribute("FormatterType") == null ? "" : introIter.Attribute("FormatterType").Value;
                        switch (ftype) {
                            case "Dorsatro.AddIns.Introduction.IntroductionBackgroundFormatter":
                                // Parsing the serialized text makes a detached deep copy, so later
                                // edits do not touch the input document.
                                introductionBG =  XElement.Parse(introIter.ToString());
                                break;
                            case "Dorsatro.AddIns.Introduction.IntroductionCloseButtonFormatter":
                                introductionCloseBtn = XElement.Parse(introIter.ToString());
                                break;
                            default:
                                introductionObjects.Add(XElement.Parse(introIter.ToString()));
                                break;
                        }
                    }
                }
            } else {
                // Fixed layouts for versions other than 2.0 and 3.0: Looping picks a larger window
                // and background, and the non-looping layout adds a text area.
                if (Looping) {
                    _windowSizeWidth = 865;
                    _windowSizeHeight = 659;
                } else {
                    _windowSizeWidth = 400;
                    _windowSizeHeight = 496;
                }
                parentWidth = _ParentWidth;
                parentHeight = _ParentHeight;
                // Centres the window in the parent. Example: parent 1024 by 768 and a non-looping
                // 400 by 496 window give X 512 - 200 = 312 and Y 384 - 248 = 136.
                _windowLocationX = (double)parentWidth / 2 - (double)_windowSizeWidth / 2;
                _windowLocationY = (double)parentHeight / 2 - (double)_windowSizeHeight / 2;
                if (Looping) {
                    _titleLocationX = 117;
                    _titleLocationY = 86;
                    _titleSizeWidth = 627;
                    _titleSizeHeight = 36;
                    _titleFontSize = 24;

                    _closeButtonLocationX = 786;
                    _closeButtonLocationY = 21;
                    _closeButtonSizeWidth = 40;
                    _closeButtonSizeHeight = 40;

                    _imageLocationX = 57;
                    _imageLocationY = 142;
                    _imageSizeWidth = 744;
                    _imageSizeHeight = 435;
                    _backgroundImage = "loopviewbg.png";
                } else {
                    _titleLocationX = 43;
                    _titleLocationY = 70;
                    _titleSizeWidth = 314;
                    _titleSizeHeight = 32;
                    _titleFontSize = 18;

                    _closeButtonLocationX = 324;
                    _closeButtonLocationY = 18;
                    _closeButtonSizeWidth = 41;
                    _closeButtonSizeHeight = 41;

                    _textLocationX = 43;
                    _textLocationY = 112;
                    _textSizeWidth = 314;
                    _textSizeHeight = 163;

                    _imageLocationX = 43;
                    _imageLocationY = 283;
                    _imageSizeWidth = 314;
                    _imageSizeHeight = 131;

                    _backgroundImage = "introviewbg.png";
                }

                _closeButtonImage = "introclosebtn.png";
            }
            // Without a Brush attribute the brush is the transparent colour in ARGB integer text.
            _Brush = el.Attribute("Brush") != null ? el.Attribute("Brush").Value : DrawingTool.ToArgb(Colors.Transparent).ToString();
        }
        #endregion
        /// <summary>
        /// This method load the image used in UI.
        /// </summary>
        /// <param name="filename">The image file need to be loaded.</param>
        /// <param name="local">Whether the image is a local resource (currently unused).</param>
        /// <returns></returns>
        private ImageBrush LoadImageBrush(string filename, Boolean local) {
            // A resource path that starts with "/" loads as a relative BitmapImage; any other
            // string goes through ImageSourceConverter. An empty path makes Substring throw
            // ArgumentOutOfRangeException.
            ImageBrush result = new ImageBrush();
            string resourceUri = Config.GetResourceURI(filename).ToString();
            // 假如是讀取專案本身的圖檔
            if (resourceUri.Substring(0, 1) == "/") {
                result.ImageSource = new BitmapImage(new Uri(resourceUri, UriKind.Relative));
            } else {
                result.ImageSource = (ImageSource)(new ImageSourceConverter().ConvertFromString(resourceUri));
            }
            return result;
        }

        /// <summary>
        /// 關閉按鈕點擊處理
        /// </summary>        
        private void CloseButtonClick() {
            // Close action for the version 3.0 close button through ClickHelper and for the older
            // layouts' close button on mouse down: it hides this window and, if
            // CloseAllAdditionalObject is set, every AdditionalFileObject in the motherboard's
            // image sections.
            open = false;
            // 使圖層消失
            HideWindow();
            if (CloseAllAdditionalObject) {
                DefaultMotherboard m = null;
                // With no current DefaultProject, or a motherboard of another type, m stays null
                // and only this window is hidden.
                DefaultProject project = PlayFunction.CalvaVo.GetCurrentProject() as DefaultProject;
                if (project != null) {
                    m = project.CurrentProcedure.Motherboard as DefaultMotherboard;
                }
                if (m != null) {
                    foreach (UIElement ui in m.Children) {
                        if (ui is ImageSection) {
                            foreach (UIElement tar in (ui as ImageSection).Children) {
                                if (tar is AdditionalFileObject) {
                                    AdditionalFileObject ofi = tar as AdditionalFileObject;
                                    ofi.Hidden();
                                }
                            }
                        }
                    }
                }
            }
        }

        private void closeButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs args) {
            // Repeats the close steps of CloseButtonClick on mouse up and marks the event handled,
            // so it does not bubble on to the window canvas's drag handler.
            if (LayerCanvas.Parent != null) { }
            open = false;
            // 使圖層消失
            HideWindow();
            if (CloseAllAdditionalObject) {
                DefaultMotherboard m = null;
                DefaultProject project = PlayFunction.CalvaVo.GetCurrentProject() as DefaultProject;
                if (project != null) {
                    m = project.CurrentProcedure.Motherboard as DefaultMotherboard;
                }
                if (m != null) {
                    foreach (UIElement ui in m.Children) {
                        if (ui is ImageSection) {
                            foreach (UIElement tar in (ui as ImageSection).Children) {
                                if (tar is AdditionalFileObject) {
                                    AdditionalFileObject ofi = tar as AdditionalFileObject;
                                    ofi.Hidden();
                                }
                            }
                        }
                    }
                }
            }
            args.Handled = true;
        }

        private void closeButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs args) {
            // Handling the event keeps the press from reaching the window canvas, where it would
            // start a window drag.
            CloseButtonClick();
            args.Handled = true;
        }


        private void LoadImages() {
        }
       
        private BitmapImage GetImage(int i) {
            // Loads the image at index i on first use and caches it. Both lists must hold at least
            // i + 1 entries; an empty file name returns null and caches nothing, so a later call
            // tries again.
            BitmapImage result = null;
                result = imagesCache[i];
                if (result == null) {
                    string filename = rotateImagesFilenameList[i];
                    if (filename != "") {
                        string imagePath = Config.GetResourceURI(filename).ToString();
                        // Paths starting with "/" are resource-relative; anything else may be
                        // absolute or relative.
                        if (imagePath.Substring(0, 1) == "/") {
                            result = new BitmapImage(new Uri(imagePath, UriKind.Relative));
                        } else {
                            result = new BitmapImage(new Uri(imagePath, UriKind.RelativeOrAbsolute));
                        }

                        imagesCache[i] = result;
                    }
                }
            return result;
        }
        
        /// <summary>
        /// 畫該物件
        /// </summary>
        public override void DrawObject() {

            // The on-page rectangle takes the object's bounds, is filled transparent so it still
            // receives clicks, and gets a dash pattern from BorderStyle.
            obj = new Rectangle();
            obj.Width = OBJ_W;
            obj.Height = OBJ_H;
            Canvas.SetLeft(obj, OBJ_X);
            Canvas.SetTop(obj, OBJ_Y);
            obj.Fill = new SolidColorBrush(Colors.Transparent);
            // Each known style name maps to a PlayFunction pattern index; an unknown or null style
            // falls back to index 0, the same as "Solid".
            switch (BorderStyle) {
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
            // Without a BorderColor the border is red.
            if (BorderColor != null) obj.Stroke = DrawingTool.ColorParser(BorderColor);
            else obj.Stroke = new SolidColorBrush(Colors.Red);
            obj.StrokeThickness = BorderWidth;
           
            Children.Add(obj);
            int lineLength = 24;

            // Version 3.0 builds the window from stored child elements: the background becomes
            // LayerCanvas, the close button and children go inside it, and all child positions are
            // relative to the window.
            if (Version == "3.0") {
                introductionBGUI = InitialV3Background(introductionBG);
                this.LayerCanvas = introductionBGUI;
                HangWindowsMove(this.LayerCanvas);
                this.DisplayWindowBaseStruct = new BasiceBookObjectBaseStruct(introductionBG);
                // Fitting the background to InitialTargetSize gives the window's on-page position;
                // its OriginalBound size becomes the container size for the close button and
                // pictures.
                DisplayWindowBaseStruct.SetFitSize(InitialTargetSize.Width, InitialTargetSize.Height);

                
                introductionCloseBtnUI = InitialV3CloseButton(introductionCloseBtn, new System.Windows.Size(DisplayWindowBaseStruct.OriginalBound.Width, DisplayWindowBaseStruct.OriginalBound.Height));
                // ZIndex 1001 puts the close button above window children with a lower ZIndex.
                Canvas.SetZIndex(introductionCloseBtnUI, 1001);
                this.LayerCanvas.Children.Add(introductionCloseBtnUI);
                // ClickHelper wires the close action here; with Kinect, DrawObject instead hooks a
                // plain mouse-down handler at its end.
                if (!Config.IsUsingKinect) {
                    ClickHelper countinueClick = new ClickHelper(introductionCloseBtnUI as FrameworkElement);
                    countinueClick.AddClick(CloseButtonClick);
                }

                childObjectList = new List<WhiteboardObjectBase>();
                foreach (var introIter in introductionObjects) {
                    WhiteboardObjectBase uiObject = null;
                    BasiceBookObjectBaseStruct introIterStruct = new BasiceBookObjectBaseStruct(introIter);
                    switch (introIterStruct.FormatterType) {
                        case "Dorsatro.AddIns.Introduction.IntroductionSetLocationObjectFormatter":
                            // Merges the child onto a copy of this object's attributes, so the
                            // file object gets a complete element even when the child lists only a
                            // few attributes.
                            XElement introIterAdja = XElement.Parse(introductionBaseXML.ToString());
                            foreach (var attr in introIter.Attributes()) {
                                Data.AddAttribute(introIterAdja, attr.Name.LocalName, attr.Value, true);
                            }
                            try {
                                // The child joins the shared list and gets its page and back
                                // reference before LoadXML, and goes into the window before
                                // DrawObject; ReScaling then places it using the child's initial
                                // size and original position.
                                AdditionalFileObject introAddObject = new AdditionalFileObject() { childObjectList = childObjectList };
                                childObjectList.Add(introAddObject);
                                introAddObject.Page = Page;
                                introAddObject.introductionObject = (IntroductionObject)this;
                                introAddObject.LoadXML(introIterAdja);
                                LayerCanvas.Children.Add(introAddObject);
                                introAddObject.DrawObject();
                                introAddObject.ReScaling(introIterStruct.InitialBound.Width, introIterStruct.InitialBound.Height, introIterStruct.OriginalBound.X, introIterStruct.OriginalBound.Y);
                                //需要合併回來時在這邊呼叫SetClickAction                                
                                introAddObject.SetClickAction(this as UIElement);                                
                                // When the child opens its own display window, that window is
                                // moved out of whatever panel holds it into this window at ZIndex
                                // 1201, unless it is already there.
                                introAddObject.InitialOpen += (Ss, ee) => {
                                    FrameworkElement introUi = introAddObject.DisplayWindow;
                                    if (!LayerCanvas.Children.Contains(introUi)) {
                                        if (introAddObject.Children.Contains(introUi))
                                            introAddObject.Children.Remove(introUi);
                                        if (introUi.Parent != null) (introUi.Parent as System.Windows.Controls.Panel).Children.Remove(introUi);
                                        ((Panel)LayerCanvas).Children.Add(introUi);
                                        Canvas.SetZIndex(introUi, 1201);
                                    }
                                };
                                uiObject = introAddObject;
                            } catch (Exception ex) {
                                Utilities.Log(ex.Message +ex.StackTrace);
                            }
                            break;
                        case "Dorsatro.AddIns.Introduction.IntroductionAdditionalFileObjectFormatter":
                            // Builds an additional file child the same way as the set-location
                            // case, with ReScaling called after SetClickAction.
                            XElement introIterFile = XElement.Parse(introductionBaseXML.ToString());
                            foreach (var attr in introIter.Attributes()) {
                                Data.AddAttribute(introIterFile, attr.Name.LocalName, attr.Value, true);
                            }
                            try {
                                AdditionalFileObject introAddFileObject = new AdditionalFileObject() { childObjectList = childObjectList };
                                childObjectList.Add(introAddFileObject);
                                introAddFileObject.Page = Page;
                                introAddFileObject.introductionObject = (IntroductionObject)this;
                                introAddFileObject.LoadXML(introIterFile);
                                LayerCanvas.Children.Add(introAddFileObject);
                                introAddFileObject.DrawObject();
                                //需要合併回來時在這邊呼叫SetClickAction                                
                                introAddFileObject.SetClickAction(this as UIElement);
                                introAddFileObject.ReScaling(introIterStruct.InitialBound.Width, introIterStruct.InitialBound.Height, introIterStruct.OriginalBound.X, introIterStruct.OriginalBound.Y);
                                introAddFileObject.InitialOpen += (Ss, ee) => {
                                    FrameworkElement introUi = introAddFileObject.DisplayWindow;
                                    if (!LayerCanvas.Children.Contains(introUi)) {
                                        if (introAddFileObject.Children.Contains(introUi))
                                            introAddFileObject.Children.Remove(introUi);
                                        if (introUi.Parent != null) (introUi.Parent as System.Windows.Controls.Panel).Children.Remove(introUi);
                                        ((Panel)LayerCanvas).Children.Add(introUi);
                                        Canvas.SetZIndex(introUi, 1201);
                                    }
                                };
                                uiObject = introAddFileObject;
                            } catch (Exception ex) {
                                Console.Write(ex.Message);
                                Utilities.Log(ex.Message +ex.StackTrace);
                            }
                            break;
                        case "Dorsatro.AddIns.Introduction.IntroductionTextObjectFormatter":
                            // Text child: its merged attributes give the string, font size and
                            // colour; the TextBlock is wrapped in a ScrollViewer with a vertical
                            // bar shown only when needed.
                            XElement introIterF4 = XElement.Parse(introIter.ToString());
                            // 使用先前使用過的型態。
                            XElement introIterF4Assite = XElement.Parse(introductionBaseXML.ToString());
                            foreach (var attr in introIterF4.Attributes()) {
                                Data.AddAttribute(introIterF4Assite, attr.Name.LocalName, attr.Value, true);
                            }
                            TextBlock introFile4;
                                double tmptextFontSize = 12;
                                if (introIterF4Assite.Attribute("TextFontSize") != null)
                                {
                                    double tmpsampleInt;
                                    // A font size that is missing, unparsable (TryParse leaves 0)
                                    // or not positive becomes 12. Example: "abc" becomes 0 and
                                    // then 12.
                                    double.TryParse(introIterF4Assite.Attribute("TextFontSize").Value, out tmpsampleInt);
                                    if (tmpsampleInt <= 0) tmpsampleInt = 12;
                                    tmptextFontSize = tmpsampleInt;
                                }                               
                                string textFontColor = "0";
                                textFontColor = introIterF4Assite.Attribute("TextFontColor") != null ? (introIterF4Assite.Attribute("TextFontColor").Value) : "0";
                                ScrollViewer scrollViewer1 = new ScrollViewer();
                                scrollViewer1.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                                introFile4 = new TextBlock();
                                scrollViewer1.Content = introFile4;
                                string introX4 = introIterF4Assite.Attribute("TextString") == null ? "" : introIterF4Assite.Attribute("TextString").Value;
                                introFile4.Text = StringExtensions.KillBRTail(introX4);
                                introFile4.FontSize = tmptextFontSize;
                                // "0" means black; a colour string that ColorParser rejects also
                                // falls back to black.
                                if (textFontColor != "0")
                                {
                                    try{
                                        introFile4.Foreground = DrawingTool.ColorParser(textFontColor);
                                    }catch(Exception ex){
                                        introFile4.Foreground = new SolidColorBrush(Colors.Black);
                                    }
                                    
                                }
                                else introFile4.Foreground = new SolidColorBrush(Colors.Black);
                                introFile4.TextWrapping = TextWrapping.Wrap;
                                // Right-to-left layouts right-align the text.
                                if (Config.LayoutDirection == "RightToLeft") introFile4.TextAlignment = TextAlignment.Right;
                                else introFile4.TextAlignment = TextAlignment.Left;
                                scrollViewer1.Width = introIterStruct.OriginalBound.Width;
                                scrollViewer1.Height = introIterStruct.OriginalBound.Height;
                                if (Math.Abs(introFile4.ActualHeight - scrollViewer1.ActualHeight) <= 10)
                                    introFile4.Height = scrollViewer1.ActualHeight - 10;
                                // The text box is placed at its original window-relative bounds
                                // and added here directly; uiObject stays null, so it is not
                                // tracked in introductionObjectsUI.
                                Canvas.SetLeft(scrollViewer1, introIterStruct.OriginalBound.X);
                                Canvas.SetTop(scrollViewer1, introIterStruct.OriginalBound.Y);
                                ((Panel)LayerCanvas).Children.Add(scrollViewer1);
                            break;
                        case "Dorsatro.AddIns.Introduction.IntroductionPictureObjectFormatter":
                        case "Dorsatro.AddIns.Introduction.IntroductionImageObjectFormatter":
                            XElement introIterPicture = XElement.Parse(introductionBaseXML.ToString());
                            foreach (var attr in introIter.Attributes()) {
                                Data.AddAttribute(introIterPicture, attr.Name.LocalName, attr.Value, true);
                            }
                            // Picture children are drawn as plain canvases with their PathFileName
                            // as background, sized against the window like the close button; a
                            // LayerIndex that is not an integer makes int.Parse throw.
                            UIElement cbtn = InitialV3CloseButton(introIterPicture, new System.Windows.Size(DisplayWindowBaseStruct.OriginalBound.Width, DisplayWindowBaseStruct.OriginalBound.Height));
                            if (introIterPicture.Attribute("LayerIndex") != null) {
                                Canvas.SetZIndex(cbtn, int.Parse(introIterPicture.Attribute("LayerIndex").Value));
                            }
                            ((Panel)LayerCanvas).Children.Add(cbtn);
                            break;
                        case "Dorsatro.AddIns.Introduction.IntroductionPictureScrollObjectFormatter":
                            #region 圖片捲動區  自動轉換程式碼
                            // Picture scroll child: each setting is read from the merged
                            // attributes with a default, then written into a new
                            // PictureScrollObject element by the template below. A missing Paging
                            // attribute yields an empty string.
                            XElement introIterScroll = XElement.Parse(introductionBaseXML.ToString());
                            foreach (var attr in introIter.Attributes()) {
                                Data.AddAttribute(introIterScroll, attr.Name.LocalName, attr.Value, true);
                            }
                            string shengPinchzoom = "0";
                            shengPinchzoom =
                                (introIterScroll.Attribute("PinchZoom") != null)
                                ? introIterScroll.Attribute("PinchZoom").Value
                                : "0";
                            string shengTapzoom = "0";
                            shengTapzoom =
                                (introIterScroll.Attribute("TapZoom") != null)
                                ? introIterScroll.Attribute("TapZoom").Value
                                : "0";
                            string shengIdentifier = "null";
                            shengIdentifier =
                                (introIterScroll.Attribute("Identifier") != null)
                                ? introIterScroll.Attribute("Identifier").Value
                                : "null";
                            string shengMoveDirection = "null";
                            shengMoveDirection =
                                (introIterScroll.Attribute("MoveDirection") != null)
                                ? introIterScroll.Attribute("MoveDirection").Value
                                : "null";
                            string shengPlayingInterval = "null";
                            shengPlayingInterval =
                                (introIterScroll.Attribute("PlayingInterval") != null)
                                ? introIterScroll.Attribute("PlayingInterval").Value
                                : "null";
                            string shengStartFromEnd = "0";
                            shengStartFromEnd =
                                (introIterScroll.Attribute("StartFromEnd") != null)
                                ? introIterScroll.Attribute("StartFromEnd").Value
                                : "0";
                            string shengXFileName = "";
                            shengXFileName =
                                (introIterScroll.Attribute("XFileName") != null)
                                ? introIterScroll.Attribute("XFileName").Value
                                : "";

                            string shengPaging = "0";
                            shengPaging =
                                (introIterScroll.Attribute("Paging") != null)
                                ? introIterScroll.Attribute("Paging").Value
                                : "";
                            string shengLooping = "0";
                            shengLooping =
                                (introIterScroll.Attribute("Looping") != null)
                                ? introIterScroll.Attribute("Looping").Value
                                : "0";
                            string shengSize = "1";
                            shengSize =
                                (introIterScroll.Attribute("Size") != null)
                                ? introIterScroll.Attribute("Size").Value
                                : "1";
                            string shengOrientation = "0";
                            shengOrientation =
                                (introIterScroll.Attribute("Orientation") != null)
                                ? introIterScroll.Attribute("Orientation").Value
                                : "horizontal";

                            String template = "<WhiteboardObject FormatterType=\"Dorsatro.AddIns.Whiteboard.PictureScrollObjectFormatter\" Identifier=\"{0}\" BackColor=\"-16776961\" BoundaryPoint.Bounds.Location.X=\"{1}\" BoundaryPoint.Bounds.Location.Y=\"{2}\" BoundaryPoint.Bounds.Size.Width=\"{3}\" BoundaryPoint.Bounds.Size.Height=\"{4}\" ForeColor=\"255\" InitialTargetSize.Width=\"{9}\" InitialTargetSize.Height=\"{10}\" Name=\"圖片1\" PixelSize=\"3.0000\" Scale.X=\"0.817708333333\" Scale.Y=\"0.817708333333\" _CustomerCusor=\"radioButtonDefault\" IsSelected=\"0\" LayerIndex=\"0\" OrderIndex=\"1\" Visible=\"0\" BorderStyle=\"Solid\" ShapeStyle=\"Rectangle\" BorderColor=\"255\" BorderWidth=\"12.0000\" XFileName=\"{5}\" RectangleOrderIndex=\"0\" Orientation=\"{11}\" Paging=\"{6}\" Looping=\"{7}\" Size=\"{8}\" XFileNameMapping=\"\" PinchZoom=\"{12}\" TapZoom=\"{13}\" StartFromEnd=\"{14}\" MoveDirection=\"{15}\" PlayingInterval=\"{16}\" />";

                            // Placeholder {0} gets the identifier, {1} to {4} the original X, Y,
                            // width and height, {5} the file name, {6} to {8} paging, looping and
                            // size, {9} and {10} the initial size, {11} the orientation and {12}
                            // to {16} the zoom, start, direction and interval settings. Numbers
                            // are formatted with the current culture.
                            string newString = String.Format(template, shengIdentifier,
                                                              introIterStruct.OriginalBound.X,
                                                              introIterStruct.OriginalBound.Y,
                                                              introIterStruct.OriginalBound.Width,
                                                              introIterStruct.OriginalBound.Height,
                                                              shengXFileName, 
                                                              shengPaging, 
                                                              shengLooping, 
                                                              shengSize, 
                                                              introIterStruct.InitialBound.Width,
                                                              introIterStruct.InitialBound.Height,
                                                              shengOrientation, 
                                                              shengPinchzoom, shengTapzoom, 
                                                              shengStartFromEnd, shengMoveDirection, 
                                                              shengPlayingInterval);
                            XElement introIter7 = XElement.Parse(newString);
                            scrollpic = new PictureScrollObject();
                            childObjectList.Add(scrollpic);
                            scrollpic.Page = Page;
                            scrollpic.introductionObject = (IntroductionObject)this;
                            // The scroll object is put in the window and initialised before
                            // LoadXML; the child's raw ImageList XML is handed over before
                            // DrawObject, and the original bounds are applied last.
                            LayerCanvas.Children.Add(scrollpic);
                            scrollpic.Initial();
                            scrollpic.LoadXML(introIter7);
                            if (introIter.Element("ImageList") != null) { 

                                string imagelist = introIter.Element("ImageList").ToString();
                                scrollpic.SetImageList(imagelist);
                            }
                            scrollpic.DrawObject();
                            scrollpic.Width = introIterStruct.OriginalBound.Width;
                            scrollpic.Height = introIterStruct.OriginalBound.Height;
                            Canvas.SetLeft(scrollpic, introIterStruct.OriginalBound.X);
                            Canvas.SetTop(scrollpic, introIterStruct.OriginalBound.Y);
                            #endregion
                            uiObject = scrollpic;
                            break;
                        case "Dorsatro.AddIns.Introduction.IntroductionRotationImageObjectFormatter":
                            #region 旋轉物件   自動轉換程式碼
                            // Rotation child: its ImageList element, or an empty one when absent,
                            // is added to the merged element and also written as content into the
                            // new element.
                            XElement introIterRotation = XElement.Parse(introductionBaseXML.ToString());
                            foreach (var attr in introIter.Attributes()) {
                                Data.AddAttribute(introIterRotation, attr.Name.LocalName, attr.Value, true);
                            }
                            string fendimages = "<ImageList/>";
                            if (introIter.Element("ImageList") != null) {
                                fendimages = introIter.Element("ImageList").ToString();
                            }
                            introIterRotation.Add(XElement.Parse(fendimages));
                            String fendLooping = "0";
                            fendLooping =
                                (introIterRotation.Attribute("Looping") != null)
                                ? introIterRotation.Attribute("Looping").Value
                                : "0";
                            String fendAutoplay = "0";
                            fendAutoplay =
                                (introIterRotation.Attribute("Autoplay") != null)
                                ? introIterRotation.Attribute("Autoplay").Value
                                : "0";
                            String fendAutoplayInterval = "1000";
                            fendAutoplayInterval =
                                (introIterRotation.Attribute("AutoplayInterval") != null)
                                ? introIterRotation.Attribute("AutoplayInterval").Value
                                : "1000";

                            String fendPinchzoom = "0";
                            fendPinchzoom =
                                (introIterRotation.Attribute("PinchZoom") != null)
                                ? introIterRotation.Attribute("PinchZoom").Value
                                : "0";

                            String fenTemplate = "<WhiteboardObject FormatterType=\"Dorsatro.AddIns.Whiteboard.RotationImageObjectFormatter\" Identifier=\"{0}\" BackColor=\"-16776961\" BoundaryPoint.Bounds.Location.X=\"{1}\" BoundaryPoint.Bounds.Location.Y=\"{2}\" BoundaryPoint.Bounds.Size.Width=\"{3}\" BoundaryPoint.Bounds.Size.Height=\"{4}\" ForeColor=\"-16777216\" InitialTargetSize.Width=\"{7}\" InitialTargetSize.Height=\"{8}\" Autoplay=\"{9}\" AutoplayInterval=\"{10}\" PinchZoom=\"{11}\" Name=\"3608\" PixelSize=\"33.0000\" Scale.X=\"1.122549019608\" Scale.Y=\"1.123036649215\" _CustomerCusor=\"radioButtonDefault\" IsSelected=\"0\" LayerIndex=\"7\" OrderIndex=\"1\" Visible=\"1\" BorderStyle=\"Solid\" ShapeStyle=\"Rectangle\" BorderColor=\"1526661120\" BorderWidth=\"50.0000\" Brush=\"-16777216\" Description=\"\" RectangleOrderIndex=\"0\" Looping=\"{6}\">{5}</WhiteboardObject>";
                            // Because the merged element starts as a copy of this object's
                            // attributes, a child without its own Identifier takes this object's
                            // identifier.
                            String fenPre = string.Format(fenTemplate, introIterRotation.Attribute("Identifier").Value, 
                                                                                    introIterStruct.OriginalBound.X, 
                                                                                    introIterStruct.OriginalBound.Y,
                                                                                    introIterStruct.OriginalBound.Width, 
                                                                                    introIterStruct.OriginalBound.Height, fendimages, fendLooping,
                                                                                    introIterStruct.InitialBound.Width, introIterStruct.InitialBound.Height,
                                                                                    fendAutoplay, fendAutoplayInterval, fendPinchzoom);
                            XElement introIter8 = XElement.Parse(fenPre);
                            // Only the last rotation child stays in rotatepic; childObjectList
                            // holds every one.
                            rotatepic = new RotationImageObject();
                            childObjectList.Add(rotatepic);
                            rotatepic.Page = Page;
                            rotatepic.introductionObject = (IntroductionObject)this;
                            LayerCanvas.Children.Add(rotatepic);
                            rotatepic.Initial();
                            rotatepic.LoadXML(introIter8);
                            rotatepic.DBorderSize = 3;
                            rotatepic.DrawObject();
                            rotatepic.Width = introIterStruct.OriginalBound.Width;
                            rotatepic.Height = introIterStruct.OriginalBound.Height;
                            #endregion
                            uiObject = rotatepic;
                            break;
                        case "Dorsatro.AddIns.Introduction.IntroductionIntroductionObjectFormatter":
                            // Nested introduction child: its own element is copied, chosen display
                            // attributes come from this object, Name is blanked, scale is set to 1
                            // and the element is renamed WhiteboardObject so LoadXML accepts it
                            // like a top-level object.
                            XElement introIterUI = XElement.Parse(introIter.ToString());
                            Data.CloneAttributeTo(introductionBaseXML, introIterUI, new string[] { "BackColor", "ForeColor", "Name", "PixelSize", "_CustomerCusor", "IsSelected", "OrderIndex", "Visible", "BorderStyle", "Brush" });
                            Data.AddAttribute(introIterUI, "Name", "", true);

                            Data.AddAttribute(introIterUI, "Scale.X", "1", true);
                            Data.AddAttribute(introIterUI, "Scale.Y", "1", true);
                            introIterUI.Name = "WhiteboardObject";
                            IntroductionObject ObjectIO = new IntroductionObject();
                            childObjectList.Add(ObjectIO);
                            ObjectIO.Page = Page;
                            // The parent identifier makes the nested object's sync messages carry
                            // both identifiers; Initial runs before LoadXML and DrawObject as with
                            // top-level objects.
                            ObjectIO.parentIdentifier = this.Identifier;
                            ObjectIO.ProcedureSliceType = this.ProcedureSliceType;
                            ObjectIO.Initial();
                            ObjectIO.LoadXML(introIterUI);
                            LayerCanvas.Children.Add(ObjectIO);
                            ObjectIO.DrawObject();
                            //需要合併回來時在這邊呼叫SetClickAction
                            ObjectIO.SetClickAction(this as UIElement);
                            // SetClickAction makes this object the controller, so tapping the
                            // nested rectangle opens its window inside this one. Here the nested
                            // window is taken out of any parent and given ZIndex 1201, and this
                            // object's own window is collapsed.
                            FrameworkElement UI = ObjectIO.LayerCanvas;
                            if (!((Panel)LayerCanvas).Children.Contains(UI)) {
                                if (UI.Parent != null)
                                    (UI.Parent as System.Windows.Controls.Panel).Children.Remove(UI);
                                LayerCanvas.Visibility = Visibility.Collapsed;
                                Canvas.SetZIndex(UI, 1201);
                            }
                            uiObject = ObjectIO;
                            break;
                        case "Dorsatro.AddIns.Introduction.IntroductionVideoObjectFormatter":
                            XElement introIterVideo = XElement.Parse(introductionBaseXML.ToString());
                            foreach (var attr in introIter.Attributes()) {
                                Data.AddAttribute(introIterVideo, attr.Name.LocalName, attr.Value, true);
                            }
                            // Video child: file name, AutoPlay and Fadeout come from the merged
                            // attributes with defaults. SlideBar gets "1" when AutoPlay is "0" and
                            // otherwise gets the AutoPlay text; for example "1" gives "1".
                            string VideoFileName = "";
                            VideoFileName =
                                (introIterVideo.Attribute("VideoFileName") != null)
                                ? introIterVideo.Attribute("VideoFileName").Value
                                : "";

                            string AutoPlay = "0";
                            AutoPlay =
                                (introIterVideo.Attribute("AutoPlay") != null)
                                ? introIterVideo.Attribute("AutoPlay").Value
                                : "0";
                            string Fadeout = "false";
                            Fadeout =
                                (introIterVideo.Attribute("Fadeout") != null)
                                ? introIterVideo.Attribute("Fadeout").Value
                                : "false";

                            VideoObject introFile6 = new VideoObject();


                            String template2 = "<WhiteboardObject FormatterType=\"Dorsatro.AddIns.Whiteboard.VideoObjectFormatter\"  BackColor=\"-16776961\" BoundaryPoint.Bounds.Location.X=\"{2}\" BoundaryPoint.Bounds.Location.Y=\"{3}\" BoundaryPoint.Bounds.Size.Width=\"{4}\" BoundaryPoint.Bounds.Size.Height=\"{5}\" ForeColor=\"255\" InitialTargetSize.Width=\"{6}\" InitialTargetSize.Height=\"{7}\" Name=\"影片1\" PixelSize=\"3.0000\" Scale.X=\"0.818271119843\" Scale.Y=\"0.817824377457\" _CustomerCusor=\"radioButtonDefault\" IsSelected=\"1\" LayerIndex=\"0\" OrderIndex=\"1\" Visible=\"0\" BorderStyle=\"Solid\" ShapeStyle=\"Rectangle\" BorderColor=\"255\" BorderWidth=\"1.0000\" Description=\"\" RectangleOrderIndex=\"0\"  AutoPlay=\"{8}\" Fadeout=\"{9}\" SlideBar=\"{10}\"   VideoFileNameMapping=\"005_c517b0a1-4dc1-4031-a805-69bb58fdf360.mp4\"  Identifier=\"{0}\" VideoFileName=\"{1}\"/>";
                            String introPre2 = string.Format(template2, introIterVideo.Attribute("Identifier").Value, VideoFileName, introIterStruct.OriginalBound.X, introIterStruct.OriginalBound.Y,
                                                                        introIterStruct.OriginalBound.Width, introIterStruct.OriginalBound.Height, introIterStruct.InitialBound.Width, introIterStruct.InitialBound.Height,
                                                                        AutoPlay, Fadeout, AutoPlay == "0" ? "1" : AutoPlay);
                            XElement introIter2 = XElement.Parse(introPre2);

                            // The video starts collapsed; PopWinwodow shows it and starts playback
                            // when its AutoPlay is set.
                            introFile6.Visibility = System.Windows.Visibility.Collapsed;
                            introFile6.introductionObject = (IntroductionObject)this;
                            introFile6.Page = Page;
                            introFile6.Initial();
                            introFile6.LoadXML(introIter2);
                            introFile6.DrawObject();
                            VideoInnerObject = introFile6;
                            // The bound setters receive the window-relative original bounds, and
                            // the control size is set to match.
                            VideoInnerObject.OBJ_W = introIterStruct.OriginalBound.Width;
                            VideoInnerObject.OBJ_H = introIterStruct.OriginalBound.Height;
                            VideoInnerObject.OBJ_X = introIterStruct.OriginalBound.X;
                            VideoInnerObject.OBJ_Y = introIterStruct.OriginalBound.Y;

                            introFile6.Width = introIterStruct.OriginalBound.Width;
                            introFile6.Height = introIterStruct.OriginalBound.Height;
                            introFile6.MediaObject.HorizontalAlignment = HorizontalAlignment.Left;
                            introFile6.MediaObject.VerticalAlignment = VerticalAlignment.Top;
                            introFile6.MediaObject.Margin = new Thickness(0, 0, 0, 0);
                            uiObject = introFile6;
                            childObjectList.Add(introFile6);
                            break;

                        case "Dorsatro.AddIns.Introduction.IntroductionHyperLinkObjectFormatter":
                                // Hyperlink child: the merged element gets the whiteboard
                                // hyperlink formatter type and the child's window-relative bounds,
                                // then is loaded, drawn and rescaled. It is not added to
                                // childObjectList, so startSync cannot route commands to it.
                                XElement introIter9 = XElement.Parse(introductionBaseXML.ToString());
                                foreach (var attr in introIter.Attributes()) {
                                    Data.AddAttribute(introIter9, attr.Name.LocalName, attr.Value, true);
                                }

                                introIter9.SetAttributeValue("FormatterType", "Dorsatro.AddIns.Whiteboard.HyperLinkObjectFormatter");
                                introIter9.SetAttributeValue("Identifier", introIter9.Attribute("Identifier").Value);
                                introIter9.SetAttributeValue("BoundaryPoint.Bounds.Location.X", introIterStruct.OriginalBound.X);
                                introIter9.SetAttributeValue("BoundaryPoint.Bounds.Location.Y", introIterStruct.OriginalBound.Y);
                                introIter9.SetAttributeValue("BoundaryPoint.Bounds.Size.Width", introIterStruct.OriginalBound.Width);
                                introIter9.SetAttributeValue("BoundaryPoint.Bounds.Size.Height", introIterStruct.OriginalBound.Height);
                                introIter9.SetAttributeValue("InitialTargetSize.Width", introIterStruct.InitialBound.Width);
                                introIter9.SetAttributeValue("InitialTargetSize.Height", introIterStruct.InitialBound.Height);

                                HyperlinkObject introFile9 = new HyperlinkObject();
                                introFile9.ProcedureSliceType = this.ProcedureSliceType;
                                LayerCanvas.Children.Add(introFile9);
                                introFile9.Initial();
                                introFile9.LoadXML(introIter9);
                                introFile9.DrawObject();
                                introFile9.ReScaling(introIterStruct.InitialBound.Width, introIterStruct.InitialBound.Height, introIterStruct.OriginalBound.X, introIterStruct.OriginalBound.Y);
                                uiObject = introFile9;
                            break;
                        case "Dorsatro.AddIns.Introduction.IntroductionErasingPictureObjectFormatter":
                            #region 刮刮樂圖片 自動轉換程式碼
                            // Erasing picture child: its file name goes into a fixed template, and
                            // StopMedia later resets it through ResetWriteableBitImage.
                            XElement introIterErasing = XElement.Parse(introductionBaseXML.ToString());
                            foreach (var attr in introIter.Attributes()) {
                                Data.AddAttribute(introIterErasing, attr.Name.LocalName, attr.Value, true);
                            }
                            string efileName = "";
                            efileName =
                                (introIterErasing.Attribute("XFileName") != null)
                                ? introIterErasing.Attribute("XFileName").Value
                                : "";


                            ErasingPictureObject introFile10 = new ErasingPictureObject();

                            String template3 = "<WhiteboardObject FormatterType=\"Dorsatro.AddIns.Whiteboard.ErasingPictureObject\"  BackColor=\"-16776961\" BoundaryPoint.Bounds.Location.X=\"{2}\" BoundaryPoint.Bounds.Location.Y=\"{3}\" BoundaryPoint.Bounds.Size.Width=\"{4}\" BoundaryPoint.Bounds.Size.Height=\"{5}\" ForeColor=\"255\" InitialTargetSize.Width=\"{6}\" InitialTargetSize.Height=\"{7}\" Name=\"塗抹物件1\" PixelSize=\"3.0000\" Scale.X=\"0.818271119843\" Scale.Y=\"0.817824377457\" _CustomerCusor=\"radioButtonDefault\" IsSelected=\"1\" LayerIndex=\"0\" OrderIndex=\"1\" Visible=\"0\" BorderStyle=\"Solid\" ShapeStyle=\"Rectangle\" BorderColor=\"255\" BorderWidth=\"1.0000\" Description=\"\" RectangleOrderIndex=\"0\"  Identifier=\"{0}\" XFileName=\"{1}\"/>";
                            String introPre3 = string.Format(template3, introIterErasing.Attribute("Identifier").Value, efileName,
                                                introIterStruct.OriginalBound.X, introIterStruct.OriginalBound.Y,
                                                introIterStruct.OriginalBound.Width, introIterStruct.OriginalBound.Height, 
                                                introIterStruct.InitialBound.Width, introIterStruct.InitialBound.Height);
                            XElement introIter10 = XElement.Parse(introPre3);
                            introFile10.Page = Page;
                            LayerCanvas.Children.Add(introFile10);
                            introFile10.Initial();
                            introFile10.LoadXML(introIter10);
                            introFile10.DrawObject();
                            introFile10.ReScaling(introIterStruct.InitialBound.Width, introIterStruct.InitialBound.Height, introIterStruct.OriginalBound.X, introIterStruct.OriginalBound.Y);
                            uiObject = introFile10;
                            childObjectList.Add(introFile10);
                            #endregion
                            break;
                    }
                    try {
                        // Children that are not yet in a panel (the video) are added to the window
                        // here; every built child is recorded for later hide, stop and release
                        // passes.
                        if (uiObject != null) {
                            if (uiObject.Parent == null) LayerCanvas.Children.Add(uiObject);
                            introductionObjectsUI.Add(uiObject);
                        }
                    } catch (Exception ex) {
                        Utilities.Log(ex.Message +ex.StackTrace);
                    }
                }
                // The version 3.0 window starts collapsed so that PopWinwodow's collapsed check
                // lets the first open through.
                LayerCanvas.Visibility = Visibility.Collapsed;
            } else {
                #region 舊版處理方式
                // Older versions build the window from the layout fields: a draggable canvas at
                // the window position and size with the background image.
                LayerCanvas = new Canvas();

                LayerCanvas.MouseLeftButtonDown -= LayerCanvas_MouseLeftButtonDown;
                LayerCanvas.MouseLeftButtonDown += LayerCanvas_MouseLeftButtonDown;
                LayerCanvas.MouseMove -= LayerCanvas_MouseMove;
                LayerCanvas.MouseMove += LayerCanvas_MouseMove;
                LayerCanvas.MouseLeftButtonUp -= LayerCanvas_MouseLeftButtonUp;
                LayerCanvas.MouseLeftButtonUp += LayerCanvas_MouseLeftButtonUp;
                Canvas.SetLeft(LayerCanvas, _windowLocationX);
                Canvas.SetTop(LayerCanvas, _windowLocationY);
                LayerCanvas.Width = _windowSizeWidth;
                LayerCanvas.Height = _windowSizeHeight;
                if (Version == "2.0")
                    LayerCanvas.Background = LoadImageBrush(_backgroundImage, false);
                else
                    LayerCanvas.Background = LoadImageBrush(_backgroundImage, true);

                Canvas btnCanvas = new Canvas();
                if (Version == "2.0")
                    btnCanvas.Background = LoadImageBrush(_closeButtonImage, false);
                else
                    btnCanvas.Background = LoadImageBrush(_closeButtonImage, true);
                // In version 2.0 the close button moves right by BorderWidth and shrinks by it.
                // Example: X 324, width 41 and BorderWidth 1 give left 325 and width 40.
                if (Version == "2.0") {
                    Canvas.SetLeft(btnCanvas, _closeButtonLocationX + BorderWidth);
                    Canvas.SetTop(btnCanvas, _closeButtonLocationY);
                } else {
                    Canvas.SetLeft(btnCanvas, _closeButtonLocationX);
                    Canvas.SetTop(btnCanvas, _closeButtonLocationY);
                }
                btnCanvas.Width = _closeButtonSizeWidth - BorderWidth;
                btnCanvas.Height = _closeButtonSizeHeight - BorderWidth;
                // Both press and release of the close button close the window and mark the event
                // handled.
                btnCanvas.MouseLeftButtonDown += closeButton_MouseLeftButtonDown;
                btnCanvas.MouseLeftButtonUp += closeButton_MouseLeftButtonUp;
                LayerCanvas.Children.Add(btnCanvas);

                    TextBlock titleBlock = new TextBlock();
                    titleBlock.Text = _title;
                    // The title uses the loaded font size and colour; "0" or a colour ColorParser
                    // rejects gives black.
                    titleBlock.FontSize = _titleFontSize;
                    if (_titleFontColor != "0")
                    {
                        try
                        {
                            titleBlock.Foreground = DrawingTool.ColorParser(_titleFontColor);
                        }
                        catch (Exception ex)
                        {
                            titleBlock.Foreground = new SolidColorBrush(Colors.Black);
                        }
                        
                    }
                    else
                        titleBlock.Foreground = new SolidColorBrush(Colors.Black);
                    titleBlock.TextInput += new TextCompositionEventHandler(titleBlock_TextInput);
                    titleBlock.TextWrapping = TextWrapping.Wrap;
                    titleBlock.TextAlignment = TextAlignment.Center;
                    titleBlock.Width = _titleSizeWidth;
                    titleBlock.Height = _titleSizeHeight;
                    // Clipping to its own box hides title text that wraps past the set height.
                    titleBlock.Clip = new RectangleGeometry() { RadiusX = 0, RadiusY = 0, Rect = new Rect(0, 0, titleBlock.Width, titleBlock.Height) };
                    if (Version == "2.0") {
                        Canvas.SetLeft(titleBlock, _titleLocationX);
                        Canvas.SetTop(titleBlock, _titleLocationY);
                    } else {
                        Canvas.SetLeft(titleBlock, _titleLocationX);
                        Canvas.SetTop(titleBlock, _titleLocationY);
                    }
                    LayerCanvas.Children.Add(titleBlock);

                    if (!Looping) {
                        // The text area scrolls vertically when needed and uses the configured
                        // introduction font size in black.
                        ScrollViewer scrollViewer = new ScrollViewer();
                        scrollViewer.BorderBrush = new SolidColorBrush(Colors.Transparent);
                        scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                        scrollViewer.Width = _textSizeWidth;
                        scrollViewer.Height = _textSizeHeight;
                        TextBlock textBlock = new TextBlock();
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.Text = _text;
                        textBlock.FontSize = Config.IntroductionContentFontSize;
                        textBlock.Foreground = new SolidColorBrush(Colors.Black);
                        scrollViewer.Content = textBlock;
                        if (Version != "2.0") {
                            Canvas.SetLeft(scrollViewer, _textLocationX);
                            Canvas.SetTop(scrollViewer, _textLocationY);
                        } else {
                            Canvas.SetLeft(scrollViewer, _textLocationX);
                            Canvas.SetTop(scrollViewer, _textLocationY);
                        }
                        LayerCanvas.Children.Add(scrollViewer);
                    } else {
                        ScrollViewer scrollViewer = new ScrollViewer();
                        scrollViewer.BorderBrush = new SolidColorBrush(Colors.Transparent);
                        scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                        scrollViewer.Width = _textSizeWidth;
                        scrollViewer.Height = _textSizeHeight;
                        TextBlock textBlock = new TextBlock();
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.Text = _text;
                        textBlock.FontSize = Config.IntroductionContentFontSize;
                        textBlock.Foreground = new SolidColorBrush(Colors.Black);
                        scrollViewer.Content = textBlock;
                        if (Version != "2.0") {
                            Canvas.SetLeft(scrollViewer, _textLocationX);
                            Canvas.SetTop(scrollViewer, _textLocationY);
                        } else {
                            Canvas.SetLeft(scrollViewer, _textLocationX);
                            Canvas.SetTop(scrollViewer, _textLocationY);
                        }
                        LayerCanvas.Children.Add(scrollViewer);
                    }

                // Only version 2.0 gets a picture scroll: the field's instance is loaded from a
                // template with a new Guid identifier and placed at the image box. Paging and
                // Looping are written as "True" or "False" by bool formatting.
                if (Version=="2.0") {
                    
                    string template3 = "<WhiteboardObject FormatterType=\"Dorsatro.AddIns.Whiteboard.PictureScrollObjectFormatter\" Identifier=\"{0}\" BackColor=\"-16776961\" BoundaryPoint.Bounds.Location.X=\"{1}\" BoundaryPoint.Bounds.Location.Y=\"{2}\" BoundaryPoint.Bounds.Size.Width=\"{3}\" BoundaryPoint.Bounds.Size.Height=\"{4}\" ForeColor=\"255\" InitialTargetSize.Width=\"{9}\" InitialTargetSize.Height=\"{10}\" Name=\"圖片1\" PixelSize=\"3.0000\" Scale.X=\"0.817708333333\" Scale.Y=\"0.817708333333\" _CustomerCusor=\"radioButtonDefault\" IsSelected=\"0\" LayerIndex=\"0\" OrderIndex=\"1\" Visible=\"0\" BorderStyle=\"Solid\" ShapeStyle=\"Rectangle\" BorderColor=\"255\" BorderWidth=\"12.0000\" XFileName=\"{5}\" RectangleOrderIndex=\"0\" Orientation=\"{11}\" Paging=\"{6}\" Looping=\"{7}\" Size=\"{8}\" XFileNameMapping=\"\" />";
                    String bindingXML2 = String.Format(template3, Guid.NewGuid().ToString(), 
                                                                    _imageLocationX,_imageLocationY,
                                                                    _imageSizeWidth,_imageSizeHeight,
                                                                    _pathFileName, Paging, Looping, size,
                                                                    _InitialTargetSize.Width, _InitialTargetSize.Height,
                                                                    oritation);
                    XElement redyXML2 = XElement.Parse(bindingXML2);
                    LayerCanvas.Children.Add(scrollpic);
                    scrollpic.Initial();
                    scrollpic.LoadXML(redyXML2);
                    scrollpic.DrawObject();

                    scrollpic.Width = _imageSizeWidth;
                    scrollpic.Height = _imageSizeHeight;
                    Canvas.SetLeft(scrollpic, _imageLocationX);
                    Canvas.SetTop(scrollpic, _imageLocationY);
                }
                #endregion
            }
            // Common to all versions: the window goes to ZIndex 1999, the popup animation wraps
            // it, and the rectangle's hover handlers are attached once each.
            Canvas.SetZIndex(LayerCanvas, 1999);
            popwindow = new PopupWindowAnimation(LayerCanvas);
            popwindow.HideWindowAnimationComplete += new EventHandler(hidecomplete);
            obj.MouseEnter -= new MouseEventHandler(obj_MouseEnter);
            obj.MouseEnter += new MouseEventHandler(obj_MouseEnter);
            obj.MouseLeave -= new MouseEventHandler(obj_MouseLeave);
            obj.MouseLeave += new MouseEventHandler(obj_MouseLeave);
            // With Kinect, the version 3.0 close button closes on mouse down instead of through
            // ClickHelper.
            if (Config.IsUsingKinect) {
                introductionCloseBtnUI.MouseLeftButtonDown += new MouseButtonEventHandler(closeButton_MouseLeftButtonDown);
            }
        }

        private void obj_MouseLeave(object sender, MouseEventArgs e) {
            // Only while a drawing tool is active or the screen is not in normal state does
            // hovering the rectangle set or clear the shared action flags.
            if (PlayFunction.DrawingType != DrawingType.None || PlayFunction.ScreenOpState != ScreenOpState.Normal) {
                PlayFunction.IsInActionAbleObject = false;
                PlayFunction.IsInJumpObject = false;
            }
        }
        private void obj_MouseEnter(object sender, MouseEventArgs e) {
            if (PlayFunction.DrawingType != DrawingType.None || PlayFunction.ScreenOpState != ScreenOpState.Normal) {
                System.Diagnostics.Debug.WriteLine("IsInActionObject: Enter True" + new System.Random().Next(1000));
                PlayFunction.IsInActionAbleObject = true;
            }
        }
        private void hidecomplete(object sender, EventArgs e) {
            // After the hide animation ends, this object's ZIndex goes back to 0.
            int a1 = Canvas.GetZIndex(this as UIElement);
            int b1 = Canvas.GetZIndex(obj);
            String zzz1 = a1.ToString() + b1.ToString();
            Canvas.SetZIndex(this, 0);
        }
        /// <summary>
        /// 打開window
        /// </summary>
        public void PopWinwodow() {
            // Opening first moves the window back to its stored place and stops or hides child
            // media, so each open starts fresh.
            RestoreState();
            StopMedia();
            if (LayerCanvas.Visibility == Visibility.Collapsed) {
                // A nested object asks its controller to hide the controller's other nested
                // windows before popping up.
                if (controller != null)
                {
                    if (controller.GetType() == typeof(IntroductionObject)) {
                        IntroductionObject ctr = controller as IntroductionObject;
                        ctr.CallOnePictureShown(this);
                    }
                }
                // The popup target is set again if it was lost; UpdateLayout runs at once, and the
                // window opacity follows this object's Alpha.
                if (popwindow != null) {
                    if (popwindow.TargetUI == null) popwindow.TargetUI = LayerCanvas;
                    popwindow.Popup();
                    LayerCanvas.UpdateLayout();
                }
                LayerCanvas.Opacity = Alpha;
            }
            if (VideoInnerObject != null) {
                // HideWindow took the video out of the window, so it is put back here above
                // children with a lower ZIndex.
                if (VideoInnerObject.Parent == null) LayerCanvas.Children.Add(VideoInnerObject);
                Canvas.SetZIndex(VideoInnerObject, 999);
                VideoInnerObject.Visibility = System.Windows.Visibility.Visible;
                if (VideoInnerObject.AutoPlay) {//添加計時器，自動播放狀態才加入
                    // Autoplay is retried every 500 ms while the window is visible, because one
                    // StartPlayVideo call may not reach Playing. The timer stops once the player
                    // reports Playing or the window is hidden, and each opening replaces it.
                    if (autoPlayTimer != null) autoPlayTimer.Stop();
                    DispatcherTimer myDispatcherTimer = new DispatcherTimer();
                    autoPlayTimer = myDispatcherTimer;
                    myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
                    myDispatcherTimer.Tick += (sender, ee) =>
                    {
                        if (LayerCanvas.Visibility == Visibility.Visible) {
                            VideoInnerObject.StartPlayVideo();
                            if (VideoInnerObject.MediaObject.CurrentState == System.Windows.Media.MediaElementState.Playing)
                            {
                                myDispatcherTimer.Stop();
                            }
                        }
                    };
                    myDispatcherTimer.Start();
                }
                else {
                    // Without autoplay the video is stopped so it waits for the user.
                    VideoInnerObject.Stop();
                }
            }
        }
        public void HideWindow() {
            // isOpening is cleared and the autoplay timer stopped on every call; the hide work
            // runs only when the popup exists and the window is visible.
            isOpening = false;
            if (autoPlayTimer != null) autoPlayTimer.Stop();
            if (popwindow != null) {
                if (LayerCanvas != null && LayerCanvas.Visibility == Visibility.Visible) {
                    if (VideoInnerObject != null) {
                        // The video is stopped and taken out of the window; PopWinwodow adds it
                        // back.
                        VideoInnerObject.Visibility = Visibility.Collapsed;
                        VideoInnerObject.Stop();
                        LayerCanvas.Children.Remove(VideoInnerObject);
                    }
                    if (Version == "3.0") {
                        // In version 3.0 every additional file child is hidden and every nested
                        // window is hidden as well.
                        for (int i = 0; i < introductionObjectsUI.Count; i++) {
                            AdditionalFileObject ofi = introductionObjectsUI[i] as AdditionalFileObject;
                            if (ofi != null) ofi.Hidden();
                            IntroductionObject ioft = introductionObjectsUI[i] as IntroductionObject;
                            if (ioft != null) ioft.HideWindow();
                        }
                    }
                    popwindow.Hide();
                    // CLOSE is broadcast only when a visible window was actually hidden;
                    // background music is checked on every call.
                    sendBookSyncMessage("CLOSE");
                }
            }
            PlayFunction.CalvaVo.checkPlayBGMusicBySlice();
        }
        #region "Methods"
        /// <summary>
        /// Detach then attach, so each handler is subscribed once on the given element.
        /// </summary>
        private void HangCloseButtonMouseUp(UIElement ii) {
            ii.MouseLeftButtonUp -= closeButton_MouseLeftButtonUp;
            ii.MouseLeftButtonUp += closeButton_MouseLeftButtonUp;
        }
        private void HangCloseButtonMouseDown(UIElement ii) {
            ii.MouseLeftButtonDown -= closeButton_MouseLeftButtonDown;
            ii.MouseLeftButtonDown += closeButton_MouseLeftButtonDown;
        }

        /// <summary>
        /// Attaches the window drag handlers to the given canvas, each once.
        /// </summary>
        private void HangWindowsMove(Canvas cc) {
            cc.MouseLeftButtonDown -= LayerCanvas_MouseLeftButtonDown;
            cc.MouseLeftButtonDown += LayerCanvas_MouseLeftButtonDown;
            cc.MouseMove -= LayerCanvas_MouseMove;
            cc.MouseMove += LayerCanvas_MouseMove;
            cc.MouseLeftButtonUp -= LayerCanvas_MouseLeftButtonUp;
            cc.MouseLeftButtonUp += LayerCanvas_MouseLeftButtonUp;
        }

        private Canvas InitialV3Background(XElement introductionBg) {
            Canvas rtn = null;
            // Uses the background's own InitialTargetSize when present, else this object's; these
            // parses use the current culture.
            double introGroupTargetWidth = introductionBg.Attribute("InitialTargetSize.Width") != null ? (double.Parse(introductionBg.Attribute("InitialTargetSize.Width").Value)) : (this.InitialTargetSize.Width);
            double introGroupTargetHeight = introductionBg.Attribute("InitialTargetSize.Height") != null ? double.Parse(introductionBg.Attribute("InitialTargetSize.Height").Value) : (this.InitialTargetSize.Height);
            rtn = InitialV3object(introductionBg, new Size(introGroupTargetWidth, introGroupTargetHeight), true);
            return rtn;
        }

        //這個關閉按鈕沒有GROUND(圖層)所以ZINDEX會被忽略
        private Canvas InitialV3CloseButton(XElement introductionCloseBtnXML, Size containerSize) {
            Canvas rtn = null;
            rtn = InitialV3object(introductionCloseBtnXML, containerSize, true);
            return rtn;
        }

        private Canvas InitialV3object(XElement introductionV3ObjectXML, Size containerSize, Boolean LoadBackgroundImage) {
            // Builds a canvas at the element's bounds fitted to the container, with its
            // PathFileName as background when asked and non-empty, and its Alpha as opacity.
            Canvas rtn = null;
            BasiceBookObjectBaseStruct introductionObjStruct = new BasiceBookObjectBaseStruct(introductionV3ObjectXML);
            introductionObjStruct.SetFitSize(containerSize.Width, containerSize.Height); ;
            rtn =new Canvas() { Width = introductionObjStruct.FittedBound.Width, Height = introductionObjStruct.FittedBound.Height };
            Canvas.SetLeft(rtn, introductionObjStruct.FittedBound.X);
            Canvas.SetTop(rtn, introductionObjStruct.FittedBound.Y);
            if (LoadBackgroundImage && !String.IsNullOrEmpty(introductionObjStruct.PathFileName))
                rtn.Background = LoadImageBrush(introductionObjStruct.PathFileName, false);
            rtn.Opacity = introductionObjStruct.Alpha;
            return rtn;
        }


        #endregion
        private void LayerCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // Ends a window drag and broadcasts the window position as fractions of the parent
            // size. Example: left 300 inside an ImageSection 1200 wide gives 0.25, sent as
            // MOVETO:0.25;0.1 with the top fraction.
            if (DragEnable) {
                Canvas canvas = sender as Canvas;
                isMouseCaptured = false;
                canvas.ReleaseMouseCapture();
                if (LayerCanvas.Parent != null) {
                    Canvas parentUI = LayerCanvas.Parent as Canvas;
                    if (parentUI is ImageSection) {
                        double ix = (double)LayerCanvas.GetValue(Canvas.LeftProperty) / _ParentWidth;
                        double iy = (double)LayerCanvas.GetValue(Canvas.TopProperty) / _ParentHeight;
                        sendBookSyncMessage("MOVETO:" + ix + ";" + iy);
                    } else {
                        double ix = (double)LayerCanvas.GetValue(Canvas.LeftProperty) / parentUI.Width;
                        double iy = (double)LayerCanvas.GetValue(Canvas.TopProperty) / parentUI.Height;
                        sendBookSyncMessage("MOVETO:" + ix + ";" + iy);
                    }
                }
            }
        }

        private void LayerCanvas_MouseMove(object sender, MouseEventArgs args) {
            // Moves the window by how far the pointer moved since the last event, in root
            // coordinates. Example: from (100,100) to (110,95) moves it 10 right and 5 up; the new
            // point becomes the reference.
            if (isMouseCaptured) {
                
                double yOffset = args.GetPosition(null).Y - originalp.Y;
                double xOffset = args.GetPosition(null).X - originalp.X;
                double topValue = yOffset + (double)LayerCanvas.GetValue(Canvas.TopProperty);
                double leftValue = xOffset + (double)LayerCanvas.GetValue(Canvas.LeftProperty);
                
                LayerCanvas.SetValue(Canvas.TopProperty, topValue);
                LayerCanvas.SetValue(Canvas.LeftProperty, leftValue);
                originalp = new Point(args.GetPosition(null).X, args.GetPosition(null).Y);
            }
        }

        private void LayerCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // Starts a drag by capturing the mouse on the window canvas.
            if (DragEnable) {
                Canvas canvas = sender as Canvas;
                isMouseCaptured = true;
                originalp = new Point(e.GetPosition(null).X, e.GetPosition(null).Y);
                canvas.CaptureMouse();
                e.Handled = true;
            }
            Canvas acanvas = sender as Canvas;
            // Presses inside the window bounds are marked handled so the page under the window
            // does not take them; presses outside are passed on, whether or not a drag started.
            if (acanvas != null) {
                
                Point e_p = new Point(e.GetPosition(LayerCanvas).X, e.GetPosition(LayerCanvas).Y);
                Point senderpoint = e_p;
                double senderw = LayerCanvas.Width, senderh = LayerCanvas.Height;
                if (senderpoint.X < 0 || senderpoint.Y < 0 || senderpoint.X > senderw || senderpoint.Y > senderh) {
                    e.Handled = false;
                } else {
                    e.Handled = true;//無效化IntroductionObject Parent 的 Mouse Down,否則會被搶走；交由introductionObject的層下的canvas的Mouse Down來解決
                }
            }
        }

        private void titleBlock_TextChanged(object sender, TextChangedEventArgs e) {
            TextBox tb = sender as TextBox;
            tb.Text = _title;
        }

        private void titleBlock_TextInput(object sender, TextCompositionEventArgs e) {
            TextBox tb = sender as TextBox;
            tb.Text = _title;
        }

        public double imageWidth = 0;   //圖片寬度
        public double imageHeight = 0;  //圖片高度
        private void tile1_ImageFailed(object sender, ExceptionRoutedEventArgs e) {
        }

        /// <summary>
        /// Scales the loaded image to the object height at its aspect ratio. Example: a 1200 by 400
        /// image with OBJ_H 200 becomes 600 by 200; with paging and OBJ_W 600 at size 3,
        /// FrameInterval becomes 200.
        /// </summary>
        private void tile1_ImageOpened(object sender, RoutedEventArgs e) {
            imageWidth = (double)tile1.GetValue(Image.ActualWidthProperty);
            imageHeight = (double)tile1.GetValue(Image.ActualHeightProperty);
            // 縮圖等比例縮放
            imageWidth = OBJ_H * imageWidth / imageHeight;
            imageHeight = OBJ_H;
            if (!Looping && Paging) {
                if (size == 0) size = 1;
                FrameInterval = OBJ_W / size;
            }
            tile2.Width = imageWidth;
            tile2.Height = imageHeight;
            tile1.Width = imageWidth;
            tile1.Height = imageHeight;

            // tile2 starts at the left edge with tile1 after it; non-looping mode hides tile1, and
            // the frame is clipped to its own bounds.
            Canvas.SetLeft(tile2, 0);
            Canvas.SetTop(tile2, 0);
            Canvas.SetLeft(tile1, imageWidth);
            Canvas.SetTop(tile1, 0);
            if (!Looping) tile1.Visibility = Visibility.Collapsed;
            Frame.Width = OBJ_W;
            Frame.Height = OBJ_H;
            Frame.Clip = new RectangleGeometry() { RadiusX = 0, RadiusY = 0, Rect = new Rect(0, 0, Frame.Width, Frame.Height) };
            Debug.WriteLine(imageWidth.ToString(), imageHeight.ToString());
        }

        /// <summary>
        /// Creates a new mouse-inertia helper on the frame each call and subscribes to its drag,
        /// completion and inertia-end events; paging turns inertia off so page jumps stay discrete.
        /// </summary>
        public void ReHangMouseEvent() {
            if (this.Frame == null) return;
            mi = new eBook.Utility.MouseInteria(Frame, this);
            mi.EnableInertia = true;
            mi.MouseActionEvent += new EventHandler<Manipulation2DDeltaEventArgs>(onMouseActionEvent);
            mi.ManipulateActionComplete += new EventHandler(onMouseActionComplete);
            mi.InertiaActionComplete += new EventHandler(onMouseInertiaActionComplete);
            if (Paging) mi.EnableInertia = false;
        }

        #region "事件方法區"
        private void OnMouseEnter(object sender, MouseEventArgs e) {
            // The hover highlight shows only when someone listens for GetPriorityEvent, and that
            // event is then raised.
            if (GetPriorityEvent != null) {
                SetBackgroundColor(true);
                GetPriorityEvent(this, new EventArgs());
            }
        }
        private void OnMouseLeave(object sender, MouseEventArgs e) {
            SetBackgroundColor(false);
        }
        #endregion

        /// <summary>
        /// 設定繪製出來的物件是否處於被選擇(背景色標記淡黃色)狀態
        /// </summary>
        /// <param name="isShow">若為True則令物件顯示淡黃色</param>
        public override void SetBackgroundColor(bool isShow) {
            // The highlight is a Frame opacity of 0.8, shown only when the object can be sized,
            // moved, erased or changed.
            if (isShow) {
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable) {
                    Frame.Opacity = 0.8;
                }
            } else {
                Frame.Opacity = 1;
            }
        }

        /// <summary>
        /// 儲存繪製的物件
        /// </summary>
        public XElement SaveObject() {
            // Returns an empty WhiteboardObject element with no attributes.
            XElement version = new XElement("WhiteboardObject");
            return version;
        }

        /// <summary>
        /// 移動繪製物件
        /// </summary>
        /// <param name="x">移動後起始位置X軸座標</param>
        /// <param name="y">移動後起始位置Y軸座標</param>
        public override void MoveTo(double x, double y) {
            // Goes through the bound setters, so Frame moves and DirtyEvent fires once for each
            // axis.
            OBJ_X = x;
            OBJ_Y = y;
        }

        /// <summary>
        /// 針對指定的座標範圍，取得此物件
        /// </summary>
        /// <param name="r">要判斷是否重疊到此物件的座標範圍</param>
        /// <returns></returns>
        public WhiteboardObjectBase GetUnion(Rect r) {
            Rect tmp = new Rect();
            tmp.Width = _BoundaryPoint.Width;
            tmp.Height = _BoundaryPoint.Height;
            tmp.X = _BoundaryPoint.X;
            tmp.Y = _BoundaryPoint.Y;
            // Rect.Intersect leaves an empty rectangle when there is no overlap. Touching edges
            // give a zero-size rectangle that is not empty, so an r that only touches the bounds
            // still returns this object.
            tmp.Intersect(r);
            if (!tmp.IsEmpty) {
                return this;
            }
            return null;
        }

        /// <summary>
        /// 當物件被選中時的顯示方式
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected) {
            if (isSelected) {
                // Selection shows as a Frame opacity of 0.5.
                Frame.Opacity = 0.5;
            } else {
                Frame.Opacity = 1;
            }
        }
        internal void RestoreState() {
            // Version 3.0 moves the window back to the background's fitted position; other
            // versions also reset its size to the layout fields.
            if (Version == "3.0") {
                if (DisplayWindowBaseStruct != null) {
                    Canvas.SetLeft(LayerCanvas, DisplayWindowBaseStruct.FittedBound.X);
                    Canvas.SetTop(LayerCanvas, DisplayWindowBaseStruct.FittedBound.Y);
                }
            } else {
                Canvas.SetLeft(LayerCanvas, _windowLocationX);
                Canvas.SetTop(LayerCanvas, _windowLocationY);
                LayerCanvas.Width = _windowSizeWidth;
                LayerCanvas.Height = _windowSizeHeight;
            }
        }

        #region "ISyncAbleObject"
        public void StopMedia() {
            // Stops videos, hides additional file children, resets erasing pictures, and recurses
            // into nested introduction objects.
            foreach (var uiele in introductionObjectsUI) {
                VideoObject vo = uiele as VideoObject;
                if (vo != null) vo.Stop();
                AdditionalFileObject ao = uiele as AdditionalFileObject;
                if (ao != null) ao.Hidden();
                IntroductionObject ioft = uiele as IntroductionObject;
                if (ioft != null) ioft.StopMedia();
                ErasingPictureObject ec = uiele as ErasingPictureObject;
                if (ec != null) ec.ResetWriteableBitImage();
            }
        }
        internal void CallOnePictureShown(UIElement caller) {
            // Exact type checks are used, so subclasses of either type are not matched. Opening an
            // additional file child hides other additional file children only when both are
            // single-select; opening a nested introduction child hides every other nested window.
            if (caller.GetType() == typeof(AdditionalFileObject)) {
                AdditionalFileObject callerAddFile = caller as AdditionalFileObject;
                foreach (var uiele in this.introductionObjectsUI) {
                    var targetui = uiele;
                    if (targetui != caller) {
                        AdditionalFileObject ao = targetui as AdditionalFileObject;
                        if (ao != null) {
                            if(ao.SingleSelect && callerAddFile.SingleSelect)ao.Hidden();
                        }
                    }
                }
            }
            if (caller.GetType() == typeof(IntroductionObject)) {
                foreach (var uiele in this.introductionObjectsUI) {
                    var targetui = uiele;
                    if (targetui != caller) {
                        IntroductionObject IoO = targetui as IntroductionObject;
                        if (IoO != null) {
                            IoO.HideWindow();
                        }
                    }
                }
            }
        }
        public void SetClickAction(UIElement mother) {
            // The controller is always stored; only an exact IntroductionObject mother hooks the
            // rectangle's click, which needs DrawObject to have created the rectangle.
            this.controller = mother;
            if (mother.GetType() == typeof(IntroductionObject)) {
                obj.MouseLeftButtonDown -= obj_MouseLeftButtonDown;
                obj.MouseLeftButtonDown += obj_MouseLeftButtonDown;
            }
        }

        void obj_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            OpenTheIntroductionObjectWindow();
            e.Handled = true;
        }

        public void OpenTheIntroductionObjectWindow() {
            // A nested window is moved into the controller's window and collapsed, so the
            // collapsed check below always pops it up; TAP is broadcast in every case.
            if (controller != null) {
                if (controller.GetType() == typeof(IntroductionObject)) {
                    IntroductionObject ctr = controller as IntroductionObject;
                    if (LayerCanvas.Parent != null)
                        (ctr.LayerCanvas).Children.Remove(LayerCanvas);
                    (ctr.LayerCanvas).Children.Add(LayerCanvas);
                    LayerCanvas.Visibility = Visibility.Collapsed;
                }
            }
            if (LayerCanvas.Visibility == Visibility.Collapsed) {
                PopWinwodow();
            }
            sendBookSyncMessage("TAP");
        }
        /// <summary>
        /// True only when a controller exists and is an IntroductionObject.
        /// </summary>
        public bool HasController {
            get {
                if (controller == null) return false;
                IntroductionObject ctr = controller as IntroductionObject;
                if (ctr == null) return false;
                return true;
            }

        }
        public override void Release() {
            // Stops media and clears cached image sources first, then drops the window, releases
            // each tracked child type and empties this object's own children.
            StopMedia();
            foreach (var img in imagesCache) {
                img.UriSource = null;
            }
            if (LayerCanvas != null) {
                LayerCanvas.Background = null;
                LayerCanvas = null;
            }
            foreach (var uiele in introductionObjectsUI) {
                VideoObject vo = uiele as VideoObject;
                if (vo != null) {
                    vo.Release();
                }
                AdditionalFileObject ao = uiele as AdditionalFileObject;
                if (ao != null) {
                    ao.Release();
                }
                IntroductionObject ioft = uiele as IntroductionObject;
                if (ioft != null) {
                    ioft.Release();
                }
                PictureScrollObject pso = uiele as PictureScrollObject;
                if (pso != null) {
                    pso.Release();
                }
                RotationImageObject ro = uiele as RotationImageObject;
                if (ro != null) {
                    ro.Release();
                }
            }
            base.Children.Clear();
        }
        private System.Windows.UIElement controller = null;

        public  void sendBookSyncMessage(string params3) {
            // Message format is page,identifier,command, with the parent identifier added for
            // nested objects. Example: page 3, identifier abc and TAP give 3,abc,TAP; nested under
            // p it becomes 3,p,abc,TAP.
            if (!String.IsNullOrEmpty(parentIdentifier)) {
                PlayFunction.PlayController.AriseBookSyncMessage(Page + "," + parentIdentifier + "," + this.Identifier + "," + params3);
            } else {
                PlayFunction.PlayController.AriseBookSyncMessage(Page + "," + Identifier + "," + params3);
            }
        }

        public void startSync(string params3) {
            // Replays a received command; only version 3.0 objects react. TAP first hides every
            // other IntroductionObject in the same ImageSection.
            if (Version == "3.0") {
                if (params3 == "TAP") {
                    if (base.Parent is ImageSection) {
                        ImageSection isp = base.Parent as ImageSection;
                        if (isp != null) {
                            foreach (var item in isp.Children) {
                                if (item is IntroductionObject) {
                                    if (item != this) {
                                        IntroductionObject introc = item as IntroductionObject;
                                        introc.HideWindow();
                                    }
                                }
                            }
                        }
                    }
                    if (!isOpening) {
                        // If this object is not already open, its window is detached and, for a
                        // top-level object in an ImageSection, re-added there at ZIndex 1200
                        // before opening; nested windows are placed by
                        // OpenTheIntroductionObjectWindow instead.
                        if (this.LayerCanvas.Parent != null) {
                            Canvas oc = this.LayerCanvas.Parent as Canvas;
                            oc.Children.Remove(this.LayerCanvas);
                        }
                        Canvas gp = base.Parent as Canvas;
                        if (gp != null) {
                            if (gp is ImageSection) {
                                Canvas gc = new Canvas();
                                gc = this.LayerCanvas;
                                Canvas.SetZIndex(gc, 1200);
                                if (!HasController)
                                    gp.Children.Add(gc);
                            }
                        }
                        this.OpenTheIntroductionObjectWindow();
                        this.isOpening = true;
                    }
                } else if (params3 == "CLOSE") {
                    // CLOSE is ignored unless a replayed TAP opened the window; after hiding, the
                    // window returns to its stored position.
                    if (isOpening) {
                        this.HideWindow();
                        if (Version == "3.0") {
                            RestoreState();
                        }
                    }
                } else if (params3.IndexOf("MOVETO:") == 0) {
                    // Reverses the drag message by multiplying the fractions by the current parent
                    // size. Example: MOVETO:0.25;0.1 in an ImageSection 1200 by 800 gives left 300
                    // and top 80. The parse uses the current culture.
                    string[] ps = params3.Substring(7, params3.Length - 7).Split(';');
                    double ix = double.Parse(ps[0]);
                    double iy = double.Parse(ps[1]);

                    if (this.LayerCanvas.Parent != null) {
                        Canvas cop = this.LayerCanvas.Parent as Canvas;
                        Canvas p = cop;
                        if (p is ImageSection) {
                            double tx = ix * _ParentWidth;
                            double ty = iy * _ParentHeight;
                            this.LayerCanvas.SetValue(Canvas.LeftProperty, tx);
                            this.LayerCanvas.SetValue(Canvas.TopProperty, ty);

                        } else {
                            double tx = ix * p.Width;
                            double ty = iy * p.Height;
                            this.LayerCanvas.SetValue(Canvas.LeftProperty, tx);
                            this.LayerCanvas.SetValue(Canvas.TopProperty, ty);
                        }
                    }

                } else if (params3.IndexOf(",") != -1) {
                    // A command of the form childId,rest is passed on as rest to every
                    // synchronisable child with that identifier. Example: xyz,TAP replays TAP on
                    // child xyz.
                    string id = params3.Substring(0, params3.IndexOf(","));
                    string rest = params3.Substring(params3.IndexOf(",") + 1, params3.Length - params3.IndexOf(",") - 1);
                    foreach (WhiteboardObjectBase item in childObjectList) {
                        if (item is ISyncAbleObject) {
                            ISyncAbleObject v = item as ISyncAbleObject;
                            String tid = v.getIdentifier();
                            if (tid == id) {
                                v.startSync(rest);
                            }
                        }
                    }
                } else if (params3.IndexOf(":") != -1) {
                    // Without a comma, a command of the form childId:rest is routed the same way;
                    // MOVETO has already been matched above.
                    string id = params3.Substring(0, params3.IndexOf(":"));
                    string rest = params3.Substring(params3.IndexOf(":") + 1, params3.Length - params3.IndexOf(":") - 1);
                    foreach (WhiteboardObjectBase item in childObjectList) {
                        if (item is ISyncAbleObject) {
                            ISyncAbleObject v = item as ISyncAbleObject;
                            String tid = v.getIdentifier();
                            if (tid == id) {
                                v.startSync(rest);
                            }
                        }
                    }
                }
            }
        }

        public String getIdentifier() {
            return this.Identifier;
        }
        public Boolean hasVideoAndPlaying() {
            // Returns true at the first playing video; the first nested introduction object met
            // decides the result on its own, and later children are not checked.
            Boolean rtn = false;
            foreach (WhiteboardObjectBase child in childObjectList) {
                if (child is VideoObject) {
                    if ((child as VideoObject).isPlaying) {
                        return true;
                    }
                }else if(child is IntroductionObject){
                    return (child as IntroductionObject).hasVideoAndPlaying();
                }
            }
            return rtn;
        }
        #endregion
    }
}
