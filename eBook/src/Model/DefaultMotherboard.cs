/*
 * Holds one book page as a Canvas: LoadXML reads its size and background name from XML, LoadMedia
 * and ReleaseMedia load and free the background and the media of its section children, and
 * ReScaling fits it to the viewer either with a render transform or by rewriting positions. Mouse
 * handlers hit-test children through PlayFunction.GetSelectedItem and route clicks to picture
 * scrollers, introduction windows, jump or attachment objects, page turns and answer highlights.
 * LoadObjectsFromNoteXML rewrites saved note entries in place and passes them to
 * LoadObjectsFromXML, which builds annotation children. One shared popup window shows mirrored
 * objects full screen and puts them back when it closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Printing;
using System.Windows.Shapes;
using System.Xml.Linq;
using eBook.Model;
using eBook.Utility;
using eBook.Utility.EventArgsTypes;
using Microsoft.Expression.Shapes;
using eBook.Control;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using SilverlightLearningRecord;
using SLMitsuControls; 

namespace eBook.Model
{
    public partial class DefaultMotherboard : Canvas
    {


        /// <summary>
        /// Public delegate field rather than an event, so outside code can assign or invoke it
        /// directly. The class raises it with the acted-on object as sender: a JumpRectangleObject,
        /// an AdditionalFileObject, or an InteractiveTouchRectangleObject on Enter. Apart from
        /// CallWhiteboardObjectAction, those call sites invoke it without a null check, so a
        /// handler must be attached before clicks or keys reach them.
        /// </summary>
        public EventHandler WhiteboardObjectActionEvent;
        public EventHandler<DoubleArrayEventArgs> MouseDownEvent;        
        public EventHandler<DoubleArrayEventArgs> MouseUpEvent;
        /// <summary>
        /// Raised by MouseLeftButton_Down when a click triggered no object action. The sender is
        /// the boxed _sliceIndex rather than this board, so handlers read the page index from
        /// sender. It is invoked without a null check, so a handler must be attached.
        /// </summary>
        public EventHandler MotherboardClickedEvent;
        public EventHandler ImageLoadedEvent;
        
        protected bool CanDrawOnMotherboard;
        protected Rectangle rectangle;
        protected double ClickedX;
        protected double ClickedY;
        protected bool IsDrawing;
        protected bool IsSpecifiedForDrawing;



        /// <summary>
        /// Backing value for opacity. The parameterless and slice-type constructors copy it into
        /// the inherited Opacity, so a board made by them starts fully opaque.
        /// </summary>
        protected double _opacity = 1.0;
        /// <summary>
        /// Lower-case wrapper that keeps _opacity and the inherited Opacity in step. Setting the
        /// inherited Opacity directly does not update _opacity.
        /// </summary>
        public double opacity { get { return _opacity; } set { _opacity = value; this.Opacity = _opacity; } }
        protected string _BackgroundImage;
        /// <summary>
        /// Page rectangle in source coordinates. LoadXML fills it, and the transform path of
        /// ReScaling divides by its size. The non-transform path of ReScaling overwrites it with
        /// the fitted position and size, so after that call it no longer holds the loaded values.
        /// </summary>
        protected Rect _Bounds;
        protected string _Comment;
        protected string _FormatterType;
        protected string _Name;
        protected string _ThumbnailImage;//ver.3.2.0 增加了縮圖的類別
        protected string _Type;
        /// <summary>
        /// Page index of this board in the project. MotherboardClickedEvent sends it as sender,
        /// OnMouseDown tests its parity in Presentation2, and LoadObjectsFromXML copies it into
        /// each V2 annotation.
        /// </summary>
        protected int _sliceIndex = 0;
        /// <summary>
        /// Full type name of the owning procedure slice, compared as a string such as
        /// "eBook.Model.KeyboardProcedureSlice". It selects aspect-preserving scaling in ReScaling
        /// and the special click handling, and it is copied into every annotation that
        /// LoadObjectsFromXML creates.
        /// </summary>
        public string _procedureSliceType;

        /// <summary>
        /// Size parsed by LoadXML. Unlike _Bounds, ReScaling does not touch it, so it keeps the
        /// loaded page size.
        /// </summary>
        protected double originMotherboardWidth;
        protected double originMotherboardHeight;

        //原始播放設定
        public bool hasVideo = false;
        /// <summary>
        /// Set true at the end of LoadMedia and false at the end of ReleaseMedia, so it tells
        /// whether page media is currently loaded.
        /// </summary>
        public bool hasLoadMedia = false;
        /// <summary>
        /// ReleaseMedia clears this flag whenever it releases an ImageSection child.
        /// </summary>
        public bool ImageReady = false;
        /// <summary>
        /// Points at the LayerCanvas of the most recently launched IntroductionObject.
        /// LaunchIntroductionObjectMethod replaces it on each launch that finds an ImageSection
        /// child.
        /// </summary>
        public Canvas IntroductionWindow = null;

        public bool IsLoadingNote;

        public EventHandler ImageLoaded;
        public EventHandler VideoLoaded;
        public PrintPageEventArgs printEvent;
        protected Canvas objDrawObject = null;

        /// <summary>
        /// LoadBackground reuses this bitmap field and the brush below. ReleaseBackground clears
        /// the bitmap's UriSource and detaches the brush from the board.
        /// </summary>
        BitmapImage pic = new BitmapImage();
        System.Windows.Media.ImageBrush imageBrush = new ImageBrush();

 

        #region global variants



        public int NoteStartIdx = 0;
        public bool DraggingWithPictureObject = false;
        public bool ShowCrossAtMouseDragging = true;
        public bool ShowLineAtMouseDragging = true;
        public bool hasTextSection = false;
        public bool hasImageSection = false;
        /// <summary>
        /// Object that owns the current mouse gesture. MouseLeftButton_Down sets it when a
        /// PictureScrollObject is hit, and OnMouseMove then forwards moves to it instead of doing
        /// page-turn tracking. OnMouseUp forwards the release and clears it. While it is non-null,
        /// clicks skip the jump, attachment and highlight handling.
        /// </summary>
        public PictureScrollObject MouseEventReceiver = null;


        /// <summary>
        /// Last margin side computed by OnMouseMove. It is compared only to log when the side
        /// changes, while PlayFunction.MarginSide carries the value out to other code.
        /// </summary>
        private MarginOrigin MarginSituation = MarginOrigin.None;

        /// <summary>
        /// Single popup window shared by ModalPopupWindow, ModalPopupWindowVideo and
        /// ModalPopupWindowRotationImage and reused across shows. Its IsClosed flag decides whether
        /// the RequestClose methods and DisplayImageWindow_Closed act.
        /// </summary>
        private ChildWindow_ShowImage DisplayImageWindow = new ChildWindow_ShowImage();
        /// <summary>
        /// Panel that a mirrored object was taken from when it moved into the popup.
        /// DisplayImageWindow_Closed adds the object back to it. The three popup methods all write
        /// this one field.
        /// </summary>
        private Panel fullscreenObjectParent = null;
        private Panel videoObjParent = null;
        private Panel rotationImageObjParent = null;
        private VideoObject remoteVideoObject = null;
        /// <summary>
        /// Picture scroller whose scrolling ModalPopupWindow stopped. DisplayImageWindow_Closed
        /// restarts it.
        /// </summary>
        private PictureScrollObject remotePictureScrollObject = null;

        #endregion

        #region Properties
        public string FormatterType
        {
            get { return _FormatterType; }
            set { _FormatterType = value; }
        }

        public string Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        public string BackgroundImage
        {
            get { return _BackgroundImage; }
            set { _BackgroundImage = value; }
        }

        public string ThumbnailImage
        {
            get { return _ThumbnailImage; }
            set { _ThumbnailImage = value; }
        }

        /// <summary>
        /// Declared without new, this hides FrameworkElement.Name. Through a DefaultMotherboard
        /// reference it reads and writes _Name from the XML, while the element's own Name stays
        /// unchanged.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; }
        }

        public Rect Bounds
        {
            get { return _Bounds; }
            set
            {
                _Bounds = value;
            }
        }

        // This part added to motherboard for control the procedureslice behavior
        public string ProcedureSliceType
        {
            get { return _procedureSliceType; }
            set { _procedureSliceType = value; }
        }

        public int SliceIndex
        {
            get { return _sliceIndex; }
            set { _sliceIndex = value; }
        }

        public double OriginMotherboardWidth
        {
            get { return originMotherboardWidth; }
            set { originMotherboardWidth = value; }
        }

        public double OriginMotherboardHeight
        {
            get { return originMotherboardHeight; }
            set { originMotherboardHeight = value; }
        }

        Size boundsSize;
        /// <summary>
        /// Bounds.Size read as whole numbers by LoadXML, ignoring InitialTargetSize. It stays zero
        /// for any value that Int32.TryParse rejects, such as one with a decimal point.
        /// </summary>
        public Size BoundsSize
        {
            get { return boundsSize; }
            set { boundsSize = value; }
        }

        /// <summary>
        /// Location part of Bounds, rebuilt on each read. After the non-transform ReScaling path
        /// with a non-zero bounds size, it is (0, 0).
        /// </summary>
        public Point Offset
        {
            get
            {
                return new Point { X = _Bounds.X, Y = _Bounds.Y };
            }
        }

        /// <summary>
        /// Returns the first direct child that is an ImageSection, or null when there is none.
        /// Nested sections are not searched.
        /// </summary>
        public ImageSection ImageSection
        {
            get
            {
                if (this.Children.Count > 0)
                    foreach (UIElement child in Children)
                    {
                        if (child is ImageSection)
                            return child as ImageSection;
                    }
                return null;
            }
        }

        /// <summary>
        /// Extra callback that ModalPopupWindow's click-to-close handler invokes with a null sender
        /// and null arguments after closing the popup.
        /// </summary>
        public MouseButtonEventHandler closeEvent { get; set; }

        #endregion

        #region Construct

        /// <summary>
        /// Of the three constructors, only this one subscribes OnMouseMove and OnMouseDown. Boards
        /// made through the other constructors get no page-turn or move forwarding from this class.
        /// </summary>
        public DefaultMotherboard()
        {
            this.Opacity = _opacity;
            MouseMove += OnMouseMove;
            MouseLeftButtonDown += OnMouseDown;
        }

        /// <summary>
        /// Stores the slice type used by ReScaling and the click handlers, then runs Initial. It
        /// attaches no mouse handlers.
        /// </summary>
        public DefaultMotherboard(string _sliceType)
        {
            this.Opacity = _opacity;
            _procedureSliceType = _sliceType;
            this.Initial();
        }

        /// <summary>
        /// 用於從原本的player Convert用的
        /// </summary>
        /// <param name="el"></param>
        public DefaultMotherboard(XElement el)
        {
        }
        #endregion

        /// <summary>
        /// Applies _opacity to the inherited Opacity.
        /// </summary>
        private void Initial()
        {
            var motherboardWidth = 50;
            if (motherboardWidth <= 0)
                motherboardWidth = 50;
            this.Opacity = _opacity;
        }

        /// <summary>
        /// Fits the page to a target width and height. With Config.UsingTransform it leaves the
        /// layout size alone and sets a RenderTransform. Otherwise it places the board at the
        /// border offset, sets Width and Height, rewrites _Bounds, and calls ReScaling on each
        /// ISection and WhiteboardObjectBase child. borderWidth matters only on the non-transform
        /// path.
        /// </summary>
        public virtual void ReScaling(double width, double height, double borderWidth)
        {
            // In single-page Presentation mode, the first and last slices get half the passed
            // width unless ExtendCoverInSinglePage is set. Example: width 1200 on slice 0 becomes
            // 600; on a middle slice it stays 1200.
            double originWidth = width;
            //ver.3.2.7 單頁也是兩頁，要乘以 0.5
            if (eBook.Utility.Config.SinglePageTurn == "1" && PlayFunction.OpMode == OperationMode.Presentation && (PlayFunction.PlayController.Project.CurrentSliceIndex == 0 || PlayFunction.PlayController.Project.CurrentSliceIndex == PlayFunction.PlayController.Project.LastSliceIndex))
            {
                if (eBook.Utility.Config.ExtendCoverInSinglePage)
                    width = originWidth;
                else
                    width = originWidth / 2;
            }
            else
            {
                width = originWidth;
            }
            // Transform path: each axis gets its own factor mapping _Bounds onto the target, so
            // the page stretches to fill it. Example: bounds 800x600 into 1000x900 gives scaleX
            // 1.25 and scaleY 1.5.
            if (eBook.Utility.Config.UsingTransform == true)
            {
                double scaleX;
                double scaleY;
                this.HorizontalAlignment = HorizontalAlignment.Left;
                this.VerticalAlignment = VerticalAlignment.Top;
                scaleX = width / _Bounds.Width;
                scaleY = height / _Bounds.Height;
                // Keyboard and knob slices in Practice mode keep the aspect ratio by using the
                // smaller factor on both axes. With the example above, both factors become 1.25.
                if ((ProcedureSliceType == "eBook.Model.KeyboardProcedureSlice" || ProcedureSliceType == "eBook.Model.KnobProcedureSlice") && PlayFunction.OpMode == OperationMode.Practice)
                {
                    var _min = Math.Min(scaleX, scaleY);
                    scaleX = _min;
                    scaleY = _min;
                }
                else
                    if ((ProcedureSliceType == "eBook.Model.GeneralProcedureSlice" || ProcedureSliceType == "eBook.Model.FrameProcedureSlice") && PlayFunction.OpMode == OperationMode.Practice)
                    {
                        // General and frame slices in Practice mode switch to the smaller factor
                        // only when a direct child is exactly a PracticeLightableKeyboardSection
                        // or LightableKeyboardSection. Because the test uses GetType equality,
                        // subclasses of those types do not count.
                        foreach (UIElement child in this.Children)
                        {
                            if (child.GetType() == typeof(PracticeLightableKeyboardSection) || child.GetType() == typeof(LightableKeyboardSection))
                            {
                                var _min = Math.Min(scaleX, scaleY);
                                scaleX = _min;
                                scaleY = _min;
                                break;
                            }
                        }
                    }
                TransformGroup transformGroup = new TransformGroup();
                var scaleTransform = new ScaleTransform();
                scaleTransform.ScaleX = scaleX;
                scaleTransform.ScaleY = scaleY;
                RenderTransformOrigin = new Point(0, 0);
                transformGroup.Children.Add(scaleTransform);
                // When uniform scaling was chosen, the leftover space is split evenly to centre
                // the page. With a 1000x900 target, 800x600 bounds and factor 1.25, the shift is
                // (1000-1000)/2 = 0 horizontally and (900-750)/2 = 75 vertically. These conditions
                // repeat the ones above, so the shift matches the scale.
                if ((ProcedureSliceType == "eBook.Model.KeyboardProcedureSlice" || ProcedureSliceType == "eBook.Model.KnobProcedureSlice") && PlayFunction.OpMode == OperationMode.Practice)
                {
                    var translateTransform = new TranslateTransform();
                    translateTransform.X = (width - _Bounds.Width * scaleX) / 2;
                    translateTransform.Y = (height - _Bounds.Height * scaleY) / 2;
                    transformGroup.Children.Add(translateTransform);
                }
                else
                    if ((ProcedureSliceType == "eBook.Model.GeneralProcedureSlice" || ProcedureSliceType == "eBook.Model.FrameProcedureSlice") && PlayFunction.OpMode == OperationMode.Practice)
                    {
                        foreach (UIElement child in this.Children)
                        {
                            if (child.GetType() == typeof(PracticeLightableKeyboardSection) || child.GetType() == typeof(LightableKeyboardSection))
                            {
                                var translateTransform = new TranslateTransform();
                                translateTransform.X = (width - _Bounds.Width * scaleX) / 2;
                                translateTransform.Y = (height - _Bounds.Height * scaleY) / 2;
                                transformGroup.Children.Add(translateTransform);
                                break;
                            }
                        }
                    }
                this.RenderTransform = transformGroup;
            }
            else
            {
                // Non-transform path, run only for a positive width and height. offsetX and
                // offsetY move the bounds origin to zero, so for a non-zero bounds size originX
                // and originY come out 0 and the scale factors 1. Example: bounds (30, 40, 800,
                // 600), target 1000x700 and border 5 give the following result. The board is
                // placed at (5, 5) and sized 990x690. _Bounds becomes (0, 0, 1000, 700), and
                // offsets -30 and -40 are passed to the children.
                double offsetX = 0;
                double offsetY = 0;
                if ((width > 0) && (height > 0))
                {
                    offsetX = 0 - _Bounds.X;
                    offsetY = 0 - _Bounds.Y;
                    var scaleX = _Bounds.Width / _Bounds.Width;
                    var scaleY = _Bounds.Height / _Bounds.Height;
                    var originX = (_Bounds.X + offsetX) / _Bounds.Width;
                    var originY = (_Bounds.Y + offsetY) / _Bounds.Height;
                    var rWidth = width * scaleX;
                    var rHeight = height * scaleY;
                    var addedX = width * originX;
                    var addedY = height * originY;
                    width = rWidth;
                    height = rHeight;
                    // The border comes off both sides. The board sits borderWidth in from the
                    // origin and is shrunk by twice the border in each direction, while _Bounds
                    // keeps the unshrunk size.
                    this.SetValue(Canvas.LeftProperty, addedX + borderWidth);
                    this.SetValue(Canvas.TopProperty, addedY + borderWidth);
                    this.Width = rWidth - (borderWidth * 2);
                    this.Height = rHeight - (borderWidth * 2);
                    _Bounds.X = addedX;
                    _Bounds.Y = addedY;
                    _Bounds.Width = rWidth;
                    _Bounds.Height = rHeight;
                    // existText becomes true when any TextSection child has a non-empty Rtf, and
                    // it is passed to every ISection child's ReScaling.
                    var existText = false;
                    var existImage = false;
                    foreach (UIElement each in this.Children)
                    {
                        if (each is TextSection)
                        {
                            var textSection = each as TextSection;
                            if (!String.IsNullOrEmpty(textSection.Rtf))
                                if (textSection.Rtf != "")
                                {
                                    existText = true;
                                }
                        }
                        if (each is ImageSection)
                        {
                            existImage = true;
                        }
                    }
                    // Children are rescaled to the full target size, not to the border-reduced
                    // Width and Height, together with the offsets that moved the page origin.
                    foreach (UIElement each in Children)
                    {
                        if (each is ISection)
                            ((ISection)each).ReScaling(rWidth, rHeight, existText, offsetX, offsetY);
                        if (each is WhiteboardObjectBase)
                            ((WhiteboardObjectBase)each).ReScaling(rWidth, rHeight, offsetX, offsetY);
                    }
                }

            }
        }
        /// <summary>
        /// Reads the page description from attributes. FormatterType, Type, BackgroundImage, Name,
        /// Comment and the Bounds attributes must be present: for a missing one, Attribute returns
        /// null and reading Value throws NullReferenceException. ThumbnailImage is optional. Sizes
        /// are parsed with PlayFunction.CurrentCultureInfo, and Width and Height are applied at
        /// once, so layout uses the loaded size until ReScaling runs.
        /// </summary>
        public void LoadXML(XElement el)
        {
            _FormatterType = el.Attribute("FormatterType").Value;
            _Type = el.Attribute("Type").Value;
            _BackgroundImage = el.Attribute("BackgroundImage").Value;
            if (el.Attribute("ThumbnailImage") != null)
                _ThumbnailImage = el.Attribute("ThumbnailImage").Value;
            _Name = el.Attribute("Name").Value;
            _Comment = el.Attribute("Comment").Value;
            // Size prefers InitialTargetSize and falls back to Bounds.Size, while the location
            // always comes from Bounds.Location. Example: InitialTargetSize.Width 1024 with
            // Bounds.Size.Width 800 gives a width of 1024.
            var _bounds = new Rect
            {
                X = Double.Parse(el.Attribute("Bounds.Location.X").Value, PlayFunction.CurrentCultureInfo),
                Y = Double.Parse(el.Attribute("Bounds.Location.Y").Value, PlayFunction.CurrentCultureInfo),
                // 原本只有由Bounds找，有新版本更改為計算用
                Width = Double.Parse(el.Attribute("InitialTargetSize.Width") != null ? el.Attribute("InitialTargetSize.Width").Value : el.Attribute("Bounds.Size.Width").Value, PlayFunction.CurrentCultureInfo),
                Height = Double.Parse(el.Attribute("InitialTargetSize.Height") != null ? el.Attribute("InitialTargetSize.Height").Value : el.Attribute("Bounds.Size.Height").Value, PlayFunction.CurrentCultureInfo)
            };
            _Bounds = _bounds;
            this.Width = _Bounds.Width;
            originMotherboardWidth = _Bounds.Width;
            this.Height = _Bounds.Height;
            originMotherboardHeight = _Bounds.Height;
            // With transforms on, a clip the size of the unscaled page stops children from drawing
            // outside it. The clip is in the element's own coordinates, so the later
            // ScaleTransform scales it along with the content.
            if (eBook.Utility.Config.UsingTransform)
            {
                RectangleGeometry rectClip = new RectangleGeometry();
                rectClip.Rect = new Rect(0, 0, this.Width, this.Height);
                this.Clip = rectClip;
            }
            // Parsed with Int32.TryParse and no culture argument, unlike the Double.Parse calls
            // above.
            int compW = 0, compH = 0;
            Int32.TryParse(el.Attribute("Bounds.Size.Width").Value, out compW);
            Int32.TryParse(el.Attribute("Bounds.Size.Height").Value, out compH);
            BoundsSize = new Size(Convert.ToDouble(compW), Convert.ToDouble(compH));
        }

        public void DrawObject()
        {
        }

        /// <summary>
        /// Handle the MOUSE LEFT button down event
        /// </summary>
        protected virtual void MouseLeftButton_Down(object sender, MouseButtonEventArgs e)
        {
            // Left-button handler. It first hit-tests to capture picture scrollers and toggle
            // introduction windows. Unless a scroller owns the gesture, it then checks the same
            // point for jump rectangles on switch slices, for attachments, and for answer
            // highlighting. It raises MotherboardClickedEvent when no object action happened. Each
            // step calls PlayFunction.GetSelectedItem with the click position relative to this
            // board.
            UIElement selectedItem = null;

            selectedItem = PlayFunction.GetSelectedItem(this, e.GetPosition(this).X, e.GetPosition(this).Y);
            // 加入判斷點中的物件是不是圖片或影片，如果是的話就把MouseEventReceiver設成selectedItem，由後續的產生器來區隔
            if (selectedItem != null)
            {
                // A hit PictureScrollObject takes over the gesture through MouseEventReceiver and
                // keeps it until OnMouseUp clears the field.
                var picScrollObj = selectedItem as PictureScrollObject;
                if (picScrollObj != null)
                {
                    MouseEventReceiver = picScrollObj;
                }
                // For a hit IntroductionObject, every other IntroductionObject directly inside an
                // ImageSection child is hidden first, so at most one of those windows stays open.
                // Then the hit one is toggled.
                var introductionObject = selectedItem as IntroductionObject;
                if (introductionObject != null)
                {
                    //只把目前點選中的IntroductionObject的WINDOW顯示出來
                    foreach (var child in this.Children)
                    {
                        if (child is ImageSection)
                        {
                            var imageSection = child as ImageSection;
                            if (imageSection != null)
                            {
                                foreach (var imageSectionChild in imageSection.Children)
                                {
                                    if (imageSectionChild is IntroductionObject)
                                    {
                                        if (imageSectionChild != introductionObject)
                                        {
                                            var _objCK = imageSectionChild as IntroductionObject;
                                            _objCK.HideWindow();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    this.LaunchIntroductionObjectMethod(introductionObject);
                }
            }

            // MouseEventReceiver may hold a scroller from this press or an earlier one; when it is
            // non-null, all the object and page handling below is skipped. The GetType check
            // forwards the press only to an exact PictureScrollObject, not to a subclass.
            if (this.MouseEventReceiver != null)
            {
                if (this.MouseEventReceiver.GetType() == typeof(PictureScrollObject))
                    this.MouseEventReceiver.OnMouseDown(e);
            }
            else
            {
                var isActionable = false;
                // Published before any action runs, so handlers of the selected item can tell
                // which slice type it came from.
                PlayFunction.SliceTypeWhenSelectItem = this._procedureSliceType;
                //ver 3.2.7 SwitchProcedureSlice 補上遺漏的_procedureSliceType，不然selectItem做動作時會誤判
                if (this._procedureSliceType == "eBook.Model.SwitchProcedureSlice" && PlayFunction.DrawingType == DrawingType.None)
                {
                    // On a switch slice with no drawing tool active, a click in either
                    // presentation mode on a JumpRectangleObject raises
                    // WhiteboardObjectActionEvent with that object and marks the click as handled.
                    if (PlayFunction.OpMode == OperationMode.Presentation || PlayFunction.OpMode == OperationMode.Presentation2)
                    {
                        var mousePoint = e.GetPosition(this);
                        var mouseX = mousePoint.X;
                        var mouseY = mousePoint.Y;
                        UIElement selectedObject1 = null;
                        selectedObject1 = PlayFunction.GetSelectedItem(this, mouseX, mouseY);
                        if (selectedObject1 != null)
                        {
                            if (selectedObject1 is JumpRectangleObject)
                            {
                                WhiteboardObjectActionEvent.Invoke((selectedObject1) as JumpRectangleObject, EventArgs.Empty);
                                isActionable = true;
                            }
                        }
                    }
                }
                // Attachments are handled on every slice type when no drawing tool is active in
                // either presentation mode. A hit AdditionalFileObject raises the action event and
                // marks the click handled.
                if (PlayFunction.DrawingType == DrawingType.None)
                {
                    if (PlayFunction.OpMode == OperationMode.Presentation || PlayFunction.OpMode == OperationMode.Presentation2)
                    {
                        var mousePoint = e.GetPosition(this);
                        var mouseX = mousePoint.X;
                        var mouseY = mousePoint.Y;
                        UIElement selectedObject1 = null;
                        selectedObject1 = PlayFunction.GetSelectedItem(this, mouseX, mouseY);
                        if (selectedObject1 != null)
                        {
                            if (selectedObject1 is AdditionalFileObject)
                            {
                                // With Config.IsFurGallanex set, opening an attachment is recorded as
                                // an action with the attachment's Identifier and the local time.
                                if (Config.IsFurGallanex)
                                {
                                    var element = new XElement("Action", new XAttribute("target", (selectedObject1 as AdditionalFileObject).Identifier),
                                                                       new XAttribute("type", "OpenAttachment"),
                                                                       new XAttribute("time", DateTime.Now.ToLongTimeString()));
                                    // E-Learning record
                                    SingletonOperationRecorder.Instance.GALLANEXActionHappen(SingletonOperationRecorder.GALLANEXActionTpyes.ObjectSelect, element);
                                }
                                WhiteboardObjectActionEvent.Invoke((selectedObject1) as AdditionalFileObject, EventArgs.Empty);
                                isActionable = true;
                            }
                        }
                        else
                        {
                            // A click that hits nothing at this point triggers a full garbage
                            // collection.
                            GC.Collect();
                        }
                    }
                }
                // When no jump or attachment action ran, the click goes to the page itself: first
                // MotherboardClickedEvent, then the virtual CatchDrawingTarget hook, which is
                // empty here.
                if (!isActionable)
                {
                    MotherboardClickedEvent.Invoke(this._sliceIndex, EventArgs.Empty);
                    CatchDrawingTarget();
                }
                // Answer highlighting runs only in Complex launch mode with answers hidden, no
                // drawing tool and a presentation mode. It runs even when an action was raised
                // above.
                if (eBook.Utility.Config.SelectedLaunchMode == LaunchMode.Complex && PlayFunction.AnswerHintSwitch == AnswerHint.Hidden && PlayFunction.DrawingType == DrawingType.None && (PlayFunction.OpMode == OperationMode.Presentation || PlayFunction.OpMode == OperationMode.Presentation2))
                {
                    var mousePoint = e.GetPosition(this);
                    var mouseX = mousePoint.X;
                    var mouseY = mousePoint.Y;
                    UIElement selectedObject = null;
                    selectedObject = PlayFunction.GetSelectedItem(this, mouseX, mouseY);
                    if (selectedObject != null)
                    {
                        if (selectedObject is InteractiveTouchRectangleObject)
                        {
                            // On drag-and-drop slices, every ConnectorObject in a Practice or
                            // Presentation image section whose From or To equals the clicked
                            // rectangle's Identifier is coloured, along with the rectangles at
                            // both of its ends in that section. Example: clicking A with
                            // connectors A-B and C-A colours both connectors and rectangles A, B
                            // and C. On other slice types, only the clicked rectangle is coloured
                            // and shows the hand.
                            if (this._procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice")
                            {
                                ConnectorObject targetConnector = null;
                                foreach (var child in this.Children)
                                {
                                    if (child is PracticeImageSection || child is PresentationImageSection)
                                    {
                                        foreach (var grandchild in ((Canvas)child).Children)
                                        {
                                            if (grandchild is ConnectorObject)
                                            {
                                                targetConnector = (ConnectorObject)grandchild;
                                                if ((selectedObject as InteractiveTouchRectangleObject).Identifier == targetConnector.From || (selectedObject as InteractiveTouchRectangleObject).Identifier == targetConnector.To)
                                                {
                                                    targetConnector.ShowColor(true);

                                                    foreach (var greatgrandChild in ((Canvas)child).Children)
                                                    {
                                                        if (greatgrandChild is InteractiveTouchRectangleObject)
                                                        {
                                                            if ((greatgrandChild as InteractiveTouchRectangleObject).Identifier == targetConnector.From || (greatgrandChild as InteractiveTouchRectangleObject).Identifier == targetConnector.To)
                                                            {
                                                                ((InteractiveTouchRectangleObject)greatgrandChild).ShowColor(true);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                ((InteractiveTouchRectangleObject)selectedObject).ShowColor(true);
                                ((InteractiveTouchRectangleObject)selectedObject).ShowHand(true);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Shows or hides the window of an IntroductionObject. Its LayerCanvas is first detached
        /// from the Canvas holding it, then attached to the first ImageSection child unless the
        /// object has its own controller. Then the open state flips: a closed window opens, and an
        /// open one closes only when NeedClose is set. With no ImageSection child, the LayerCanvas
        /// stays detached and nothing toggles.
        /// </summary>
        public void LaunchIntroductionObjectMethod(IntroductionObject introObject)
        {
            if (introObject.LayerCanvas.Parent != null)
            {
                var introParent = introObject.LayerCanvas.Parent as Canvas;
                introParent.Children.Remove(introObject.LayerCanvas);
            }
            foreach (UIElement child in this.Children)
            {
                if (child is ImageSection)
                {
                    var imageSection = child as ImageSection;
                    IntroductionWindow = new Canvas();
                    IntroductionWindow = introObject.LayerCanvas;
                    Canvas.SetZIndex(IntroductionWindow, 1200);
                    if (!introObject.HasController) imageSection.Children.Add(IntroductionWindow);
                    var introductionWindowChildren = IntroductionWindow.Children.Select(i => i);
                    var introductionWindowChildrenCount = introductionWindowChildren.Count();
                    if (introObject.isOpening)
                    {
                        if (introObject.NeedClose)
                        {
                            introObject.HideWindow();
                            introObject.isOpening = false;
                        }
                    }
                    else
                    {
                        introObject.OpenTheIntroductionObjectWindow();
                        introObject.isOpening = true;
                    }
                    // Only the first ImageSection child is used; any later ones are left alone.
                    break;
                }
            }
            // A full garbage collection runs after each launch, whether or not a window was
            // toggled.
            GC.Collect();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="selectedItem"></param>
        public void CallWhiteboardObjectAction(UIElement selectedItem)
        {
            // Unlike the click paths in MouseLeftButton_Down, this checks for a handler before
            // raising WhiteboardObjectActionEvent. It clears PlayFunction.IsInActionAbleObject
            // first, so the handler starts with that flag false. Both log lines are written
            // whether or not a handler exists.
            PlayFunction.CalvaVo.silverlightWirteLog("CallWhiteboardObjectAction Start." + WhiteboardObjectActionEvent);
            if (WhiteboardObjectActionEvent != null)
            {
                PlayFunction.IsInActionAbleObject = false;
                this.WhiteboardObjectActionEvent.Invoke(selectedItem, EventArgs.Empty);
            }
            PlayFunction.CalvaVo.silverlightWirteLog("CallWhiteboardObjectAction End.");
        }

        /// <summary>
        /// Virtual hook called after a click that raised no object action; empty in this class.
        /// </summary>
        public virtual void CatchDrawingTarget()
        {
        }

        #region motherboard mouse event
        /// <summary>
        /// Turns pages on clicks in the edge strips. It first moves keyboard focus to
        /// PlayFunction.CalvaVo.FocusItem, then acts only when no drawing tool is active and no
        /// partial zoom is on. The project must be a DefaultProject, because its PageTurnMode is
        /// read through an as cast. A null mode, or a value other than "left" or "right", turns
        /// nothing.
        /// </summary>
        public void OnMouseDown(object sender, MouseEventArgs e)
        {
            PlayFunction.CalvaVo.FocusItem.Focus();
            if ((PlayFunction.DrawingType == DrawingType.None) && (PlayFunction.ScreenOpState != ScreenOpState.PartialZoomIn))
            {
                var pageTurnMode = (PlayFunction.PlayController.Project as DefaultProject).PageTurnMode;
                if (pageTurnMode != null)
                    switch (pageTurnMode)
                    {
                        case "left":
                            {
                                var mousePoint = e.GetPosition(this);
                                // In "left" mode, the left 50 pixels go back a page and the strip
                                // beyond Width - 50 goes forward; with Width 1024 that means X <
                                // 50 or X > 974. In Presentation2, a back turn needs an odd
                                // _sliceIndex and a forward turn an even one. isFlingTurningPage
                                // is set before each turn.
                                if (mousePoint.X < 50)
                                {
                                    if (PlayFunction.OpMode == OperationMode.Presentation2)
                                    {
                                        if (_sliceIndex % 2 == 1)
                                        {
                                            PlayFunction.CalvaVo.isFlingTurningPage = true;
                                            new eBook.Buttons.ClickFunction.PrevPage().click();
                                        }
                                    }
                                    else
                                    {
                                        PlayFunction.CalvaVo.isFlingTurningPage = true;
                                        new eBook.Buttons.ClickFunction.PrevPage().click();
                                    }
                                }
                                else if (mousePoint.X > this.Width - 50)
                                {
                                    // With nextButtonPlayAnimation set, a forward click first asks
                                    // the current procedure's motherboard to play its group
                                    // animation; that board can differ from this one. The page
                                    // turns only when that call returns false, so a playing
                                    // animation consumes the click.
                                    if (eBook.Utility.Config.nextButtonPlayAnimation)
                                    {
                                        DefaultProject defaultProject = null;
                                        bool isPageturnAnimationPlaying = false;
                                        defaultProject = CalvaVo.presentationProject as DefaultProject;
                                        if (defaultProject != null)
                                        {
                                            if (defaultProject.CurrentProcedure != null)
                                            {
                                                DefaultMotherboard defaultMotherboard = defaultProject.CurrentProcedure.Motherboard as DefaultMotherboard;
                                                if (defaultMotherboard != null)
                                                {
                                                    isPageturnAnimationPlaying = defaultMotherboard.playGroupPlayerObjectAnimation();
                                                }
                                            }
                                        }

                                        if (!isPageturnAnimationPlaying)
                                        {
                                            if (PlayFunction.OpMode == OperationMode.Presentation2)
                                            {
                                                if (_sliceIndex % 2 == 0)
                                                {
                                                    PlayFunction.CalvaVo.isFlingTurningPage = true;
                                                    var fd = new eBook.Buttons.ClickFunction.NextPage();
                                                    fd.click();
                                                }
                                            }
                                            else
                                            {
                                                PlayFunction.CalvaVo.isFlingTurningPage = true;
                                                var fd = new eBook.Buttons.ClickFunction.NextPage();
                                                fd.click();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (PlayFunction.OpMode == OperationMode.Presentation2)
                                        {
                                            if (_sliceIndex % 2 == 0)
                                            {
                                                PlayFunction.CalvaVo.isFlingTurningPage = true;
                                                var fd = new eBook.Buttons.ClickFunction.NextPage();
                                                fd.click();
                                            }
                                        }
                                        else
                                        {
                                            PlayFunction.CalvaVo.isFlingTurningPage = true;
                                            var fd = new eBook.Buttons.ClickFunction.NextPage();
                                            fd.click();
                                        }
                                    }
                                }
                            }
                            break;
                        // In "right" mode the strips are swapped: the left strip goes forward and
                        // the right strip goes back. This mode has no parity check and does not
                        // set isFlingTurningPage.
                        case "right":
                            {
                                var mousePoint = e.GetPosition(this);
                                if (mousePoint.X < 50)
                                {
                                    //ver 3.2.7 修正兩頁的push
                                    var fd = new eBook.Buttons.ClickFunction.NextPage();
                                    fd.click();
                                }
                                else if (mousePoint.X > this.Width - 50)
                                {
                                    var fd = new eBook.Buttons.ClickFunction.PrevPage();
                                    fd.click();
                                }
                            }
                            break;
                    }
            }
        }
        /// <summary>
        /// Move handler. While a gesture owner exists, moves go only to the owner. Otherwise,
        /// single-page controllers get corner detection for the page-curl effect plus margin-side
        /// tracking. The double-page controller instead gets its previous and next enable flags
        /// recomputed for the visible spread.
        /// </summary>
        public void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (this.MouseEventReceiver != null)
            {
                System.Diagnostics.Debug.WriteLine("picRoll Move!");
                this.MouseEventReceiver.OnMouseMove(e);
            }
            else
            {
                // This tracking needs SinglePageTurn "1". Without it, moves with no gesture owner
                // do nothing.
                if (Config.SinglePageTurn=="1")
                {
                    if(PlayFunction.PlayController is PresentationPlayFunctionsControl1 || PlayFunction.PlayController is PracticePlayFunctionsControl1)
                    {
                        var pointX = e.GetPosition(this).X;
                        var pointY = e.GetPosition(this).Y;
                        // Distances from the pointer to each edge of Bounds. The right and bottom
                        // ones use Math.Abs, so a pointer past those edges still counts as near.
                        // judgedEdge sets the 30-pixel size of the corner and margin zones.
                        double rightDistanceLeft = pointX;
                        double rightDistanceRight = Math.Abs(this.Bounds.Width-pointX);
                        double rightDistanceTop = pointY;
                        double rightDistanceBottom = Math.Abs(this.Bounds.Height - pointY);
                        double judgedEdge = 30;
                        
                        if (PlayFunction.OpMode != OperationMode.Practice)
                        {
                            // Outside Practice, the Flip control's enable flags follow the current
                            // slice's EnablePrevPage and EnableNextPage on every move. In
                            // Practice, neither those flags nor the curl effect are touched; only
                            // the margin side is tracked.
                            IProcedureSlice currentSlice = (PlayFunction.PlayController.Project as DefaultProject).CurrentProcedure;
                            bool prevPageEnable = currentSlice.EnablePrevPage;
                            bool nextPageEnable = currentSlice.EnableNextPage;
                            (PlayFunction.PlayController as SinglePagePlayControlBase).Flip.PrevpageEnable = prevPageEnable;
                            (PlayFunction.PlayController as SinglePagePlayControlBase).Flip.NextpageEnable = nextPageEnable;
                            // A corner is a 30x30 zone at the top or bottom of an edge. Left
                            // corners show the curl only past the first slice, and right corners
                            // only before the last; ChangeElement gets the current index in both
                            // cases. A corner hit on the first or last slice leaves the effect as
                            // it was. Example: on an 800x600 page, pointer (10, 590) is 10 from
                            // the left and 10 from the bottom, so it is a left corner.
                            if ((rightDistanceLeft <= judgedEdge && rightDistanceTop <= judgedEdge) || (rightDistanceLeft <= judgedEdge && rightDistanceBottom <= judgedEdge))
                            {
                                if (PlayFunction.PlayController.Project.CurrentSliceIndex > 0)
                                {
                                    (PlayFunction.PlayController as SinglePagePlayControlBase).ChangeElement((PlayFunction.PlayController as SinglePagePlayControlBase).Project.CurrentSliceIndex);
                                    (PlayFunction.PlayController as SinglePagePlayControlBase).ShowPageTurnEffect(true);
                                }
                            }
                            else if ((rightDistanceRight <= judgedEdge && rightDistanceTop <= judgedEdge) || (rightDistanceRight <= judgedEdge && rightDistanceBottom <= judgedEdge))
                            {
                                if (PlayFunction.PlayController.Project.CurrentSliceIndex < PlayFunction.PlayController.Project.LastSliceIndex)
                                {
                                    (PlayFunction.PlayController as SinglePagePlayControlBase).ChangeElement((PlayFunction.PlayController as SinglePagePlayControlBase).Project.CurrentSliceIndex);
                                    (PlayFunction.PlayController as SinglePagePlayControlBase).ShowPageTurnEffect(true);
                                }
                            }
                            else
                            {
                                (PlayFunction.PlayController as SinglePagePlayControlBase).ShowPageTurnEffect(false);
                            }
                        }
                        // Margin zones are tested in distance space. pointLeft holds the distances
                        // from the left and top edges, and pointRight those from the right and
                        // bottom edges, so one rectangle (0, 30, 30, Height - 60) serves both
                        // sides. Example: with Height 600, a pointer 10 from the right edge and
                        // 300 from the bottom lies inside it, giving Right.
                        Point pointLeft = new Point(rightDistanceLeft, rightDistanceTop);
                        Point pointRight = new Point(rightDistanceRight, rightDistanceBottom);

                        Rect rectLeft = new Rect(0, judgedEdge, judgedEdge, Bounds.Height - (judgedEdge * 2));
                        Rect rectRight = new Rect(0, judgedEdge, judgedEdge, Bounds.Height - (judgedEdge * 2));
                        MarginOrigin showOrigin = MarginOrigin.None;
                        if (rectLeft.Contains(pointLeft))
                            showOrigin = MarginOrigin.Left;
                        // Right is tested second, so on a board narrow enough for both zones to
                        // match, Right wins.
                        if (rectRight.Contains(pointRight))
                            showOrigin = MarginOrigin.Right;
                        if (MarginSituation != showOrigin)
                        {
                            System.Diagnostics.Debug.WriteLine("[WB][MarginSide] " + showOrigin.ToString());
                        }
                        MarginSituation = showOrigin;
                        // The side is published on every move through PlayFunction.MarginSide,
                        // which OnMouseUp resets to None.
                        PlayFunction.MarginSide = MarginSituation;
                    }
                    else if (PlayFunction.PlayController is DoublePagePlayControl)
                    {

                        // Double-page controller: the enable flags start true and, outside
                        // Practice, are recomputed for the pair of slices on screen. In Practice,
                        // nothing is written to Flip.
                        bool prevPageEnable = true;
                        bool nextPageEnable = true;
                        bool tmp1pre = true;
                        bool tmp2pre = true;
                        bool tmp1next = true;
                        bool tmp2next = true;
                        if (PlayFunction.OpMode != OperationMode.Practice)
                        {
                            DefaultProject dp = (PlayFunction.PlayController.Project as DefaultProject);
                            // The cover at index 0 stands alone, so only its own flags count.
                            if (dp.CurrentSliceIndex == 0)//封面
                            {
                                IProcedureSlice currentSlice = (PlayFunction.PlayController.Project as DefaultProject).CurrentProcedure;
                                prevPageEnable = currentSlice.EnablePrevPage;
                                nextPageEnable = currentSlice.EnableNextPage;
                            }
                            else//其它頁面
                            {
                                if (dp.CurrentSliceIndex == dp.ProcedureList.ProcedureSlice.Count - 1)
                                {
                                    if ((dp.ProcedureList.ProcedureSlice.Count % 2) != 0)//總數的奇偶性，0為正常，始於一；1為異常，始於一->有三個頁面的處理是不同的
                                    {

                                        // Example: with 5 slices and current index 4, slices 3 and
                                        // 4 are shown together, and each flag is the AND of both,
                                        // so either slice can block a turn. With 4 slices and
                                        // index 3, the branch below uses slice 3 alone.
                                        IProcedureSlice tmpSlice1 = dp.ProcedureList.ProcedureSlice[dp.CurrentSliceIndex - 1];
                                        IProcedureSlice tmpSlice2 = dp.ProcedureList.ProcedureSlice[dp.CurrentSliceIndex];
                                        tmp1pre = tmpSlice1.EnablePrevPage;
                                        tmp2pre = tmpSlice2.EnablePrevPage;
                                        tmp1next = tmpSlice1.EnableNextPage;
                                        tmp2next = tmpSlice2.EnableNextPage;
                                        prevPageEnable = tmp1pre && tmp2pre;
                                        nextPageEnable = tmp1next && tmp2next;
                                    }
                                    else
                                    {
                                        IProcedureSlice currentSlice = (PlayFunction.PlayController.Project as DefaultProject).CurrentProcedure;
                                        prevPageEnable = currentSlice.EnablePrevPage;
                                        nextPageEnable = currentSlice.EnableNextPage;
                                    }
                                }
                                else//通常
                                {
                                    // Any other index is taken as a spread with the next slice;
                                    // index 1 of 5 combines slices 1 and 2. The next index exists
                                    // here because the last index is handled above.
                                    IProcedureSlice tmpSlice1 = dp.ProcedureList.ProcedureSlice[dp.CurrentSliceIndex];
                                    IProcedureSlice tmpSlice2 = dp.ProcedureList.ProcedureSlice[dp.CurrentSliceIndex + 1];
                                    tmp1pre = tmpSlice1.EnablePrevPage;
                                    tmp2pre = tmpSlice2.EnablePrevPage;
                                    tmp1next = tmpSlice1.EnableNextPage;
                                    tmp2next = tmpSlice2.EnableNextPage;
                                    prevPageEnable = tmp1pre && tmp2pre;
                                    nextPageEnable = tmp1next && tmp2next;
                                }
                            }
                            (PlayFunction.PlayController as DoublePagePlayControl).Flip.PrevpageEnable = prevPageEnable;
                            (PlayFunction.PlayController as DoublePagePlayControl).Flip.NextpageEnable = nextPageEnable;
                        }
                    }
                }
            }
        }
        protected virtual void OnMouseEnetr(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// Ends a forwarded gesture: the owner gets the release, and MouseEventReceiver is cleared
        /// so later clicks and moves go back to the board. The margin side is reset whether or not
        /// an owner existed.
        /// </summary>
        protected virtual void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (this.MouseEventReceiver != null)
            {
                System.Diagnostics.Debug.WriteLine("picRoll Up!");
                this.MouseEventReceiver.OnMouseUp(e);
                this.MouseEventReceiver = null;
            }
            PlayFunction.MarginSide = MarginOrigin.None;
        }
        #endregion

        public virtual void ShowInputDialog(string strQuestion, string answerDefaultValue)
        {
        }


        /// <summary>
        /// Imports notes saved in a formatter-based layout. For each input element with a
        /// UserCreateObjectList child, its entries are converted in place to shapes that
        /// LoadObjectsFromXML accepts, collected, and loaded as one batch; the collection is then
        /// reset for the next element. Because the XElements are changed in place, the caller's XML
        /// holds the converted form afterwards. Entries without FormatterType, or with an unlisted
        /// formatter, are dropped.
        /// </summary>
        public void LoadObjectsFromNoteXML(IEnumerable<XElement> eles)
        {
            var newEles = new List<XElement>();




            foreach (var ele_ in eles)
            {
                if (ele_.Element("UserCreateObjectList") != null)//有就進，沒有就跳過
                {
                    foreach (var e in ele_.Element("UserCreateObjectList").Elements())
                    {
                        // Errors are caught per entry: a failing entry is logged with its XML and
                        // skipped, while the rest of the list continues.
                        try
                        {
                            if (e.Attribute("FormatterType") != null)
                            {
                                // Exchange factors map coordinates saved on a page of
                                // InitialTargetSize onto the current _Bounds; without both size
                                // attributes they stay 1. Only the brush and sticky cases use
                                // them. Example: a bounds width of 1024 and a saved width of 512
                                // give 2, so a point X of 100 becomes 200.
                                var _initialTargetSizeWidth = _Bounds.Width;
                                var _initialTargetSizeHeight = _Bounds.Height;
                                double _exchangeWidth = 1;
                                double _exchangeHeight = 1;
                                if (e.Attribute("InitialTargetSize.Width") != null && e.Attribute("InitialTargetSize.Height") != null)
                                {
                                    double.TryParse(e.Attribute("InitialTargetSize.Width").Value, out _initialTargetSizeWidth);
                                    double.TryParse(e.Attribute("InitialTargetSize.Height").Value, out _initialTargetSizeHeight);
                                    _exchangeWidth = _Bounds.Width / _initialTargetSizeWidth;
                                    _exchangeHeight = _Bounds.Height / _initialTargetSizeHeight;
                                }
                                var type_ = e.Attribute("FormatterType").Value;
                                if (type_ != null)
                                {
                                    switch (type_)
                                    {
                                        // Brush strokes: every point is scaled by the exchange
                                        // factors, and the element is renamed WhiteboardObject.
                                        // eBook.Utility.Data.AddAttribute then gives it a new
                                        // Identifier, FormatterType BrushObject and fixed display
                                        // values, so LoadObjectsFromXML later builds it in its
                                        // BrushObject case. A missing Points element throws and
                                        // the entry is skipped.
                                        case "Dorsatro.AddIns.Whiteboard.BrushObjectFormatter":
                                            {
                                                foreach (var point in e.Element("Points").Elements())
                                                {
                                                    double pointX = 0;
                                                    double pointY = 0;
                                                    double.TryParse(point.Attribute("X").Value, out pointX);
                                                    double.TryParse(point.Attribute("Y").Value, out pointY);
                                                    pointX *= _exchangeWidth;
                                                    pointY *= _exchangeHeight;
                                                    point.Attribute("X").Value = pointX.ToString();
                                                    point.Attribute("Y").Value = pointY.ToString();
                                                }
                                                e.Name = "WhiteboardObject";
                                                eBook.Utility.Data.AddAttribute(e, "Identifier", Guid.NewGuid().ToString(), true);
                                                eBook.Utility.Data.AddAttribute(e, "FormatterType", "BrushObject", true);
                                                eBook.Utility.Data.AddAttribute(e, "BackColor", "16777215", true);
                                                eBook.Utility.Data.AddAttribute(e, "Name", "BrushObject" + DateTime.Now.ToString(), true);
                                                eBook.Utility.Data.AddAttribute(e, "Scale.X", "1", true);
                                                eBook.Utility.Data.AddAttribute(e, "Scale.Y", "1", true);
                                                eBook.Utility.Data.AddAttribute(e, "IsSelected", "0", true);
                                                eBook.Utility.Data.AddAttribute(e, "LayerIndex", "1", true);
                                                eBook.Utility.Data.AddAttribute(e, "OrderIndex", "1", true);
                                                eBook.Utility.Data.AddAttribute(e, "Visible", "true", true);
                                                eBook.Utility.Data.AddAttribute(e, "Opacity", "1", true);
                                                eBook.Utility.Data.AddAttribute(e, "SheetOwner", "0", true);
                                                eBook.Utility.Data.AddAttribute(e, "isOverPage", "false", true);
                                                eBook.Utility.Data.AddAttribute(e, "ShapeStyle", "Brush", true);
                                                eBook.Utility.Data.AddAttribute(e, "DashStyle", "Solid", true);
                                                newEles.Add(e);
                                                break;
                                            }
                                        // Sticky notes: points under each IntegerPath's Points
                                        // child and under a nested IntegerPath child are scaled,
                                        // and missing containers are passed over instead of
                                        // failing. The entry is then retyped as TextObjectV2 with
                                        // Type Sticky and a black ForeColor, so it loads as a text
                                        // object.
                                        case "Dorsatro.AddIns.Whiteboard.StickyObjectFormatter":
                                            {
                                                if (e.Element("StickyDraw.IntegerPathList") != null && e.Element("StickyDraw.IntegerPathList").Element("IntegerPath") != null)
                                                {
                                                    foreach (var path in e.Element("StickyDraw.IntegerPathList").Elements("IntegerPath"))
                                                    {
                                                        if (path.Element("Points") != null)
                                                        {
                                                            foreach (var point in path.Element("Points").Elements())
                                                            {
                                                                double pointX = 0;
                                                                double pointY = 0;
                                                                double.TryParse(point.Attribute("X").Value, out pointX);
                                                                double.TryParse(point.Attribute("Y").Value, out pointY);
                                                                pointX *= _exchangeWidth;
                                                                pointY *= _exchangeHeight;
                                                                point.Attribute("X").Value = pointX.ToString();
                                                                point.Attribute("Y").Value = pointY.ToString();
                                                            }
                                                        }
                                                        if (path.Element("IntegerPath") != null)
                                                        {
                                                            foreach (var point in path.Element("IntegerPath").Elements())
                                                            {
                                                                double pointX = 0;
                                                                double pointY = 0;
                                                                double.TryParse(point.Attribute("X").Value, out pointX);
                                                                double.TryParse(point.Attribute("Y").Value, out pointY);
                                                                pointX *= _exchangeWidth;
                                                                pointY *= _exchangeHeight;
                                                                point.Attribute("X").Value = pointX.ToString();
                                                                point.Attribute("Y").Value = pointY.ToString();
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Name = "WhiteboardObject";
                                                eBook.Utility.Data.AddAttribute(e, "Identifier", Guid.NewGuid().ToString(), true);
                                                eBook.Utility.Data.AddAttribute(e, "FormatterType", "TextObjectV2", true);
                                                eBook.Utility.Data.AddAttribute(e, "BackColor", "16777215", true);
                                                eBook.Utility.Data.AddAttribute(e, "ForeColor", DrawingTool.ToArgb(Colors.Black).ToString(), true);
                                                eBook.Utility.Data.AddAttribute(e, "Name", "BrushObject" + DateTime.Now.ToString(), true);
                                                eBook.Utility.Data.AddAttribute(e, "Scale.X", "1", true);
                                                eBook.Utility.Data.AddAttribute(e, "Scale.Y", "1", true);
                                                eBook.Utility.Data.AddAttribute(e, "IsSelected", "0", true);
                                                eBook.Utility.Data.AddAttribute(e, "LayerIndex", "1", true);
                                                eBook.Utility.Data.AddAttribute(e, "OrderIndex", "1", true);
                                                eBook.Utility.Data.AddAttribute(e, "Visible", "true", true);
                                                eBook.Utility.Data.AddAttribute(e, "Opacity", "1", true);
                                                eBook.Utility.Data.AddAttribute(e, "SheetOwner", "0", true);
                                                eBook.Utility.Data.AddAttribute(e, "isOverPage", "false", true);
                                                eBook.Utility.Data.AddAttribute(e, "ShapeStyle", "Brush", true);
                                                eBook.Utility.Data.AddAttribute(e, "DashStyle", "Solid", true);
                                                eBook.Utility.Data.AddAttribute(e, "PixelSize", "1", true);
                                                eBook.Utility.Data.AddAttribute(e, "Type", "Sticky", true);
                                                newEles.Add(e);
                                                break;
                                            }
                                        // Photo entries ignore the exchange factors and scale to a
                                        // fixed reference page: 525x740 in Presentation2,
                                        // otherwise 1024x768. The rates make InitialTargetSize
                                        // equal that reference and scale the boundary rectangle by
                                        // the same rates. Example: a saved 512x384 outside
                                        // Presentation2 gives rates 2 and 2, so InitialTargetSize
                                        // becomes 1024x768 and a boundary X of 100 becomes 200.
                                        // The FormatterType is kept, so LoadObjectsFromXML matches
                                        // it directly.
                                        case "Dorsatro.AddIns.Whiteboard.PhotoObjectFormatter":
                                            {
                                                // int.Parse needs whole-number sizes. A decimal or
                                                // missing value throws, and the catch below skips
                                                // the entry.
                                                var newWidth = int.Parse(e.Attribute("InitialTargetSize.Width").Value);
                                                var newHeight = int.Parse(e.Attribute("InitialTargetSize.Height").Value);
                                                float rateW, rateH;
                                                if (PlayFunction.OpMode == OperationMode.Presentation2)
                                                {
                                                    rateW = (float)525 / (float)newWidth;
                                                    rateH = (float)740 / (float)newHeight;
                                                }
                                                else
                                                {
                                                    rateW = (float)1024 / (float)newWidth;
                                                    rateH = (float)768 / (float)newHeight;
                                                }
                                                e.Attribute("InitialTargetSize.Width").Value = (float.Parse(e.Attribute("InitialTargetSize.Width").Value) * rateW).ToString();
                                                e.Attribute("InitialTargetSize.Height").Value = (float.Parse(e.Attribute("InitialTargetSize.Height").Value) * rateH).ToString();
                                                e.Attribute("BoundaryPoint.Bounds.Location.X").Value = (float.Parse(e.Attribute("BoundaryPoint.Bounds.Location.X").Value) * rateW).ToString();
                                                e.Attribute("BoundaryPoint.Bounds.Location.Y").Value = (float.Parse(e.Attribute("BoundaryPoint.Bounds.Location.Y").Value) * rateH).ToString();
                                                e.Attribute("BoundaryPoint.Bounds.Size.Width").Value = (float.Parse(e.Attribute("BoundaryPoint.Bounds.Size.Width").Value) * rateW).ToString();
                                                e.Attribute("BoundaryPoint.Bounds.Size.Height").Value = (float.Parse(e.Attribute("BoundaryPoint.Bounds.Size.Height").Value) * rateH).ToString();
                                                newEles.Add(e);
                                                break;
                                            }
                                        // Audio memos use the same reference-page scaling as
                                        // photos.
                                        case "Dorsatro.AddIns.Whiteboard.AudioMemoObjectFormatter":
                                            {
                                                var newWidth = int.Parse(e.Attribute("InitialTargetSize.Width").Value);
                                                var newHeight = int.Parse(e.Attribute("InitialTargetSize.Height").Value);
                                                float rateW, rateH;
                                                if (PlayFunction.OpMode == OperationMode.Presentation2)
                                                {
                                                    rateW = (float)525 / (float)newWidth;
                                                    rateH = (float)740 / (float)newHeight;
                                                }
                                                else
                                                {
                                                    rateW = (float)1024 / (float)newWidth;
                                                    rateH = (float)768 / (float)newHeight;
                                                }
                                                e.Attribute("InitialTargetSize.Width").Value = (float.Parse(e.Attribute("InitialTargetSize.Width").Value) * rateW).ToString();
                                                e.Attribute("InitialTargetSize.Height").Value = (float.Parse(e.Attribute("InitialTargetSize.Height").Value) * rateH).ToString();
                                                e.Attribute("BoundaryPoint.Bounds.Location.X").Value = (float.Parse(e.Attribute("BoundaryPoint.Bounds.Location.X").Value) * rateW).ToString();
                                                e.Attribute("BoundaryPoint.Bounds.Location.Y").Value = (float.Parse(e.Attribute("BoundaryPoint.Bounds.Location.Y").Value) * rateH).ToString();
                                                e.Attribute("BoundaryPoint.Bounds.Size.Width").Value = (float.Parse(e.Attribute("BoundaryPoint.Bounds.Size.Width").Value) * rateW).ToString();
                                                e.Attribute("BoundaryPoint.Bounds.Size.Height").Value = (float.Parse(e.Attribute("BoundaryPoint.Bounds.Size.Height").Value) * rateH).ToString();
                                                newEles.Add(e);
                                                break;
                                            }
                                        // Web search and edit-text entries use the same rates but
                                        // scale only InitialTargetSize and the boundary location;
                                        // the boundary size stays as saved.
                                        case "Dorsatro.AddIns.Whiteboard.WebSearchObjectFormatter":
                                        case "Dorsatro.AddIns.Whiteboard.EditTextObjectFormatter":
                                            {
                                                var newWidth = int.Parse(e.Attribute("InitialTargetSize.Width").Value);
                                                var newHeight = int.Parse(e.Attribute("InitialTargetSize.Height").Value);
                                                float rateW, rateH;
                                                if (PlayFunction.OpMode == OperationMode.Presentation2)
                                                {
                                                    rateW = (float)525 / (float)newWidth;
                                                    rateH = (float)740 / (float)newHeight;
                                                }
                                                else
                                                {
                                                    rateW = (float)1024 / (float)newWidth;
                                                    rateH = (float)768 / (float)newHeight;
                                                }
                                                e.Attribute("InitialTargetSize.Width").Value = (float.Parse(e.Attribute("InitialTargetSize.Width").Value) * rateW).ToString();
                                                e.Attribute("InitialTargetSize.Height").Value = (float.Parse(e.Attribute("InitialTargetSize.Height").Value) * rateH).ToString();
                                                e.Attribute("BoundaryPoint.Bounds.Location.X").Value = (float.Parse(e.Attribute("BoundaryPoint.Bounds.Location.X").Value) * rateW).ToString();
                                                e.Attribute("BoundaryPoint.Bounds.Location.Y").Value = (float.Parse(e.Attribute("BoundaryPoint.Bounds.Location.Y").Value) * rateH).ToString();
                                                newEles.Add(e);
                                                break;
                                            }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Utilities.Log("LoadObjectsFromNoteXML occur error:" + ex.Message + "Xml:" + e.ToString());
                        }
                    }
                    // This runs once per outer element, after its whole list has been converted.
                    // Entries collected for that element are passed to LoadObjectsFromXML.
                    this.LoadObjectsFromXML(newEles);
                    newEles = new List<XElement>();
                }
            }
        }

        /// <summary>
        /// Sets an attribute's value, creating the attribute when it is absent. A null source is
        /// ignored.
        /// </summary>
        public void AddAttribute(XElement source, string attributeName, string value)
        {
            if (source == null) return;
            if (source.Attribute(attributeName) != null)
                source.Attribute(attributeName).Value = value;
            else
                source.Add(new XAttribute(attributeName, value));
        }

        /// <summary>
        /// Builds annotation children from XML entries keyed by FormatterType. Most cases create
        /// the object, set ProcedureSliceType (and SliceIndex for V2 types), add it to Children,
        /// then call Initial, LoadXML and DrawObject, so each object is already in the tree when it
        /// reads its XML. Config.OverPage chooses the V2 classes. After the switch, each created
        /// object is wired to ChangeObjectPriority and made changeable, erasable, movable, sizable
        /// and user-drawn.
        /// </summary>
        public virtual void LoadObjectsFromXML(IEnumerable<XElement> eles)
        {
            // One try covers the whole loop, so the first failing entry stops the remaining
            // entries of the batch. The error is logged with its stack trace, and initialScaling
            // still runs.
            try
            {
                foreach (var e in eles)
                {
                    WhiteboardObjectBase newAnnotation = null;
                    WhiteboardObjectBaseV2 newAnnotationV2 = null;
                    var type = e.Attribute("FormatterType").Value;
                    System.Diagnostics.Debug.WriteLine(">>>>> " + type);
                    Utilities.Log("LoadObjectsFromXML FormatterType:" + type);
                    switch (e.Attribute("FormatterType").Value)
                    {
                        // NoteSticky and LineNoteObject exist only as V2 types; with
                        // Config.OverPage off, these entries create nothing.
                        case "NoteSticky":
                            {
                                if (Config.OverPage)
                                {
                                    newAnnotationV2 = new NoteSticky();
                                    ((NoteSticky)newAnnotationV2).ProcedureSliceType = _procedureSliceType;
                                    ((NoteSticky)newAnnotationV2).SliceIndex = SliceIndex;
                                    this.Children.Add(newAnnotationV2);
                                    ((NoteSticky)newAnnotationV2).Initial();
                                    ((NoteSticky)newAnnotationV2).LoadXML(e);
                                    ((NoteSticky)newAnnotationV2).DrawObject();
                                }
                                break;
                            }
                        //NoteSticky
                        case "LineNoteObject":
                            {
                                if (Config.OverPage)
                                {
                                    newAnnotationV2 = new LineNoteObjectV2();
                                    ((LineNoteObjectV2)newAnnotationV2).ProcedureSliceType = _procedureSliceType;
                                    ((LineNoteObjectV2)newAnnotationV2).SliceIndex = SliceIndex;
                                    this.Children.Add(newAnnotationV2);
                                    ((LineNoteObjectV2)newAnnotationV2).Initial();
                                    ((LineNoteObjectV2)newAnnotationV2).LoadXML(e);
                                    ((LineNoteObjectV2)newAnnotationV2).DrawObject();
                                }
                                break;
                            }
                        //LineNoteObject
                        case "EllipseObject":
                            {
                                if (Config.OverPage)
                                {
                                    newAnnotationV2 = new EllipseObjectV2();
                                    newAnnotationV2.ProcedureSliceType = _procedureSliceType;
                                    newAnnotationV2.SliceIndex = SliceIndex;
                                    this.Children.Add(newAnnotationV2);
                                    newAnnotationV2.Initial();
                                    newAnnotationV2.LoadXML(e);
                                    newAnnotationV2.DrawObject();
                                }
                                else
                                {
                                    newAnnotation = new EllipseObject();
                                    newAnnotation.ProcedureSliceType = _procedureSliceType;
                                    this.Children.Add(newAnnotation);
                                    newAnnotation.Initial();
                                    newAnnotation.LoadXML(e);
                                    newAnnotation.DrawObject();
                                }
                                break;
                            }
                        //EllipseObject
                        case "TextObject":
                            {
                                // Plain TextObject has no V2 variant and loads the same way in
                                // both settings.
                                newAnnotation = new TextObject();
                                newAnnotation.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(newAnnotation);
                                newAnnotation.Initial();
                                newAnnotation.LoadXML(e);
                                newAnnotation.DrawObject();
                                break;
                            }
                        //TextObject
                        case "TextObjectV2":
                            {
                                // With OverPage, TextObjectV2 entries become TextObjectV3 objects.
                                // Each is resized to its OBJ_W by OBJ_H, put in Draw presentation
                                // mode, and given a boundary rectangle from OBJ_X, OBJ_Y and that
                                // size; these values are read after LoadXML and DrawObject.
                                if (Config.OverPage)
                                {
                                    newAnnotationV2 = new eBook.Model.ObjectV2.TextObjectV3();
                                    newAnnotationV2.ProcedureSliceType = _procedureSliceType;
                                    newAnnotationV2.SliceIndex = SliceIndex;
                                    this.Children.Add(newAnnotationV2);
                                    newAnnotationV2.Initial();
                                    newAnnotationV2.LoadXML(e);
                                    newAnnotationV2.DrawObject();
                                    var _target = (newAnnotationV2 as eBook.Model.ObjectV2.TextObjectV3);
                                    double _w = newAnnotationV2.OBJ_W;
                                    double _h = newAnnotationV2.OBJ_H;
                                    double _x = newAnnotationV2.OBJ_X;
                                    double _y = newAnnotationV2.OBJ_Y;
                                    _target.SetSize(new Point(0, 0),
                                        new Point(_w, _h));
                                    _target.PressentMode = Model.ObjectV2.TextObjectV3.PressentModes.Draw;
                                    Rect _bPoint = new Rect();
                                    _bPoint.X = _x;
                                    _bPoint.Y = _y;
                                    _bPoint.Width = _w;
                                    _bPoint.Height = _h;
                                    _target.BoundaryPoint = _bPoint;
                                    // A Contents attribute selects text drawing mode; without it
                                    // the object uses draw mode.
                                    if (e.Attribute("Contents") != null)
                                    {
                                        _target.DrawingMode = Model.ObjectV2.TextObjectV3.DrawingModes.text;
                                    }
                                    else
                                    {
                                        _target.DrawingMode = Model.ObjectV2.TextObjectV3.DrawingModes.draw;
                                    }
                                }
                                else
                                {
                                    newAnnotation = new TextObjectV2();
                                    newAnnotation.ProcedureSliceType = _procedureSliceType;
                                    this.Children.Add(newAnnotation);
                                    newAnnotation.Initial();
                                    newAnnotation.LoadXML(e);
                                    newAnnotation.DrawObject();
                                }
                                break;
                            }
                        // The imported edit-text formatter shares this case with TextObjectV3O.
                        // Without OverPage it loads as a TextObjectV2, with a log line before and
                        // after.
                        case "Dorsatro.AddIns.Whiteboard.EditTextObjectFormatter":
                        case "TextObjectV3O":
                            {
                                if (Config.OverPage)
                                {
                                    newAnnotationV2 = new TextObjectV3O();
                                    newAnnotationV2.ProcedureSliceType = _procedureSliceType;
                                    newAnnotationV2.SliceIndex = SliceIndex;
                                    this.Children.Add(newAnnotationV2);
                                    newAnnotationV2.Initial();
                                    newAnnotationV2.LoadXML(e);
                                    newAnnotationV2.DrawObject();
                                    var _target = (newAnnotationV2 as TextObjectV3O);
                                    double _w = newAnnotationV2.OBJ_W;
                                    double _h = newAnnotationV2.OBJ_H;
                                    double _x = newAnnotationV2.OBJ_X;
                                    double _y = newAnnotationV2.OBJ_Y;
                                    _target.SetSize(new Point(0, 0),
                                        new Point(_w, _h));
                                    Rect _bPoint = new Rect();
                                    _bPoint.X = _x;
                                    _bPoint.Y = _y;
                                    _bPoint.Width = _w;
                                    _bPoint.Height = _h;
                                    _target.BoundaryPoint = _bPoint;
                                    var _ele = e.Attribute("Contents");
                                    _target.IsUserDrawing = (_ele == null);
                                }
                                else
                                {
                                    Utilities.Log(e.Attribute("FormatterType").Value + "Start Load...");
                                    newAnnotation = new TextObjectV2();
                                    newAnnotation.ProcedureSliceType = _procedureSliceType;
                                    this.Children.Add(newAnnotation);
                                    newAnnotation.Initial();
                                    newAnnotation.LoadXML(e);
                                    newAnnotation.DrawObject();
                                    Utilities.Log(e.Attribute("FormatterType").Value + "Load Complete...");
                                }
                                break;
                            }
                        //TextObjectV2
                        case "LineObject":
                            {
                                if (Config.OverPage)
                                {
                                    newAnnotationV2 = new LineObjectV2();
                                    newAnnotationV2.ProcedureSliceType = _procedureSliceType;
                                    newAnnotationV2.SliceIndex = SliceIndex;
                                    this.Children.Add(newAnnotationV2);
                                    newAnnotationV2.Initial();
                                    newAnnotationV2.LoadXML(e);
                                    newAnnotationV2.DrawObject();
                                }
                                else
                                {
                                    newAnnotation = new LineObject();
                                    newAnnotation.ProcedureSliceType = _procedureSliceType;
                                    this.Children.Add(newAnnotation);
                                    newAnnotation.Initial();
                                    newAnnotation.LoadXML(e);
                                    newAnnotation.DrawObject();
                                }
                                break;
                            }
                        //LineObject
                        case "RectangleObject":
                            {
                                if (Config.OverPage)
                                {
                                    newAnnotationV2 = new RectangleObjectV2();
                                    newAnnotationV2.ProcedureSliceType = _procedureSliceType;
                                    newAnnotationV2.SliceIndex = SliceIndex;
                                    this.Children.Add(newAnnotationV2);
                                    newAnnotationV2.Initial();
                                    newAnnotationV2.LoadXML(e);
                                    newAnnotationV2.DrawObject();
                                }
                                else
                                {
                                    newAnnotation = new RectangleObject();
                                    newAnnotation.ProcedureSliceType = _procedureSliceType;
                                    this.Children.Add(newAnnotation);
                                    newAnnotation.Initial();
                                    newAnnotation.LoadXML(e);
                                    newAnnotation.DrawObject();
                                }
                                break;
                            }
                        //RectangleObject
                        case "ArrowLineObject":
                            {
                                if (Config.OverPage)
                                {
                                    newAnnotationV2 = new ArrowLineObjectV2();
                                    newAnnotationV2.ProcedureSliceType = _procedureSliceType;
                                    newAnnotationV2.SliceIndex = SliceIndex;
                                    this.Children.Add(newAnnotationV2);
                                    newAnnotationV2.Initial();
                                    newAnnotationV2.LoadXML(e);
                                    newAnnotationV2.DrawObject();
                                }
                                else
                                {
                                    newAnnotation = new ArrowLineObject();
                                    newAnnotation.ProcedureSliceType = _procedureSliceType;
                                    this.Children.Add(newAnnotation);
                                    newAnnotation.Initial();
                                    newAnnotation.LoadXML(e);
                                    newAnnotation.DrawObject();
                                }
                                break;
                            }
                        //ArrowLineObject
                        case "BrushObject":
                            {
                                if (Config.OverPage)
                                {
                                    newAnnotationV2 = new BrushObjectV2();
                                    newAnnotationV2.ProcedureSliceType = _procedureSliceType;
                                    newAnnotationV2.SliceIndex = SliceIndex;
                                    this.Children.Add(newAnnotationV2);
                                    newAnnotationV2.Initial();
                                    newAnnotationV2.LoadXML(e);
                                    newAnnotationV2.DrawObject();
                                }
                                else
                                {
                                    newAnnotation = new BrushObject();
                                    newAnnotation.ProcedureSliceType = _procedureSliceType;
                                    this.Children.Add(newAnnotation);
                                    newAnnotation.Initial();
                                    newAnnotation.LoadXML(e);
                                    newAnnotation.DrawObject();
                                }
                                break;
                            }
                        //BrushObject
                        case "PictureObject":
                            {
                                if (Config.OverPage)
                                {
                                    newAnnotationV2 = new PictureObjectV2();
                                    newAnnotationV2.ProcedureSliceType = _procedureSliceType;
                                    newAnnotationV2.SliceIndex = SliceIndex;
                                    this.Children.Add(newAnnotationV2);
                                    newAnnotationV2.Initial();
                                    newAnnotationV2.LoadXML(e);
                                    newAnnotationV2.DrawObject();
                                }
                                else
                                {
                                    newAnnotation = new PictureObject();
                                    newAnnotation.ProcedureSliceType = _procedureSliceType;
                                    this.Children.Add(newAnnotation);
                                    newAnnotation.Initial();
                                    newAnnotation.LoadXML(e);
                                    newAnnotation.DrawObject();
                                }
                                break;
                            }
                        //PictureObject
                        case "Dorsatro.AddIns.Whiteboard.PhotoObjectFormatter":
                            {
                                // Photo, audio memo and web search objects are V2 types whatever
                                // the OverPage setting. They are added to Children before their
                                // slice fields are set.
                                newAnnotationV2 = new eBook.Model.ObjectV2.PhotoObject();
                                this.Children.Add(newAnnotationV2);
                                newAnnotationV2.ProcedureSliceType = _procedureSliceType;
                                newAnnotationV2.SliceIndex = SliceIndex;
                                newAnnotationV2.Initial();
                                newAnnotationV2.LoadXML(e);
                                newAnnotationV2.DrawObject();
                                newAnnotationV2.IsChangeable = true;
                                newAnnotationV2.IsSizeable = true;
                                newAnnotationV2.IsEraseable = true;
                                newAnnotationV2.IsMoveable = true;
                                break;
                            }
                        //PhotoObject
                        case "Dorsatro.AddIns.Whiteboard.AudioMemoObjectFormatter":
                            {
                                newAnnotationV2 = new eBook.Model.ObjectV2.AudioMemoObject();
                                this.Children.Add(newAnnotationV2);
                                newAnnotationV2.ProcedureSliceType = _procedureSliceType;
                                newAnnotationV2.SliceIndex = SliceIndex;
                                newAnnotationV2.Initial();
                                newAnnotationV2.LoadXML(e);
                                newAnnotationV2.DrawObject();
                                newAnnotationV2.IsChangeable = true;
                                newAnnotationV2.IsEraseable = true;
                                newAnnotationV2.IsMoveable = true;
                                break;
                            }
                        //AudioMemoObject
                        case "VideoObject":
                            {
                                if (Config.OverPage)
                                {
                                    newAnnotationV2 = new VideoObjectV2();
                                    newAnnotationV2.ProcedureSliceType = _procedureSliceType;
                                    newAnnotationV2.SliceIndex = SliceIndex;
                                    this.Children.Add(newAnnotationV2);
                                    newAnnotationV2.Initial();
                                    newAnnotationV2.LoadXML(e);
                                    newAnnotationV2.DrawObject();
                                }
                                else
                                {
                                    newAnnotation = new VideoObject();
                                    newAnnotation.ProcedureSliceType = _procedureSliceType;
                                    this.Children.Add(newAnnotation);
                                    newAnnotation.Initial();
                                    newAnnotation.LoadXML(e);
                                    newAnnotation.DrawObject();
                                }
                                break;
                            }
                        //VideoObject
                        case "AttachmentObject":
                            {
                                // Attachments call LoadXML before Initial, the reverse of the
                                // other cases, and the legacy AttachmentObject gets no DrawObject
                                // call.
                                if (Config.OverPage)
                                {
                                    newAnnotationV2 = new AttachmentObjectV2();
                                    newAnnotationV2.ProcedureSliceType = _procedureSliceType;
                                    newAnnotationV2.SliceIndex = SliceIndex;
                                    this.Children.Add(newAnnotationV2);
                                    newAnnotationV2.LoadXML(e);
                                    newAnnotationV2.Initial();
                                    newAnnotationV2.DrawObject();
                                }
                                else
                                {
                                    newAnnotation = new AttachmentObject();
                                    newAnnotation.ProcedureSliceType = _procedureSliceType;
                                    this.Children.Add(newAnnotation);
                                    newAnnotation.LoadXML(e);
                                    newAnnotation.Initial();
                                }
                                break;
                            }
                        //AttachmentObject
                        case "AnimationPictureObject":
                            {
                                if (Config.OverPage)
                                {
                                    newAnnotationV2 = new AnimationPictureObjectV2();
                                    newAnnotationV2.ProcedureSliceType = _procedureSliceType;
                                    newAnnotationV2.SliceIndex = SliceIndex;
                                    this.Children.Add(newAnnotationV2);
                                    newAnnotationV2.Initial();
                                    newAnnotationV2.LoadXML(e);
                                    newAnnotationV2.DrawObject();
                                }
                                else
                                {
                                    newAnnotation = new AnimationPictureObject();
                                    newAnnotation.ProcedureSliceType = _procedureSliceType;
                                    this.Children.Add(newAnnotation);
                                    newAnnotation.Initial();
                                    newAnnotation.LoadXML(e);
                                    newAnnotation.DrawObject();
                                }
                                break;
                            }
                        //AnimationPictureObject
                        case "Dorsatro.AddIns.Whiteboard.WebSearchObjectFormatter": 
                            {
                                newAnnotationV2 = new eBook.Model.ObjectV2.WebSearchObjectV2();
                                this.Children.Add(newAnnotationV2);
                                newAnnotationV2.ProcedureSliceType = _procedureSliceType;
                                newAnnotationV2.SliceIndex = SliceIndex;
                                newAnnotationV2.Initial();
                                newAnnotationV2.LoadXML(e);
                                newAnnotationV2.DrawObject();
                                newAnnotationV2.IsChangeable = true;
                                newAnnotationV2.IsEraseable = true;
                                newAnnotationV2.IsMoveable = true;

                                break;
                            }
                        //WebSearchObject
                        default:
                            {
                                // Unknown formatter types create nothing. Both locals stay null,
                                // so the wiring below is skipped.
                                newAnnotation = null;
                                break;
                            }
                    }

                    // Removing ChangeObjectPriority before adding it keeps a single subscription.
                    // Legacy objects take their z-index from LayerIndex.
                    if ((newAnnotation as WhiteboardObjectBase) != null)
                    {
                        newAnnotation.GetPriorityEvent -= ChangeObjectPriority;
                        newAnnotation.GetPriorityEvent += ChangeObjectPriority;
                        Canvas.SetZIndex(newAnnotation, newAnnotation.LayerIndex);
                        newAnnotation.IsChangeable = true;
                        newAnnotation.IsEraseable = true;
                        newAnnotation.IsMoveable = true;
                        newAnnotation.IsSizeable = true;
                        newAnnotation.IsUserDrawing = true;
                    }
                    if (newAnnotationV2 != null)
                    {
                        newAnnotationV2.GetPriorityEvent -= ChangeObjectPriority;
                        newAnnotationV2.GetPriorityEvent += ChangeObjectPriority;
                        // V2 objects are raised to z-index 2000 unless the iPad style is in use;
                        // in that case this step leaves their z-index unchanged.
                        if (!Config.IsUsingiPadStyle)
                            Canvas.SetZIndex(newAnnotationV2, 2000);
                        newAnnotationV2.IsChangeable = true;
                        newAnnotationV2.IsEraseable = true;
                        newAnnotationV2.IsMoveable = true;
                        newAnnotationV2.IsSizeable = true;
                        newAnnotationV2.IsUserDrawing = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.Log("LoadObjectsFromXML occur error:" + ex.StackTrace);
            }
            // Runs after every batch, including an empty or failed one, with the page size from
            // _Bounds and zero as the last argument.
            this.initialScaling(this._Bounds.Width, this._Bounds.Height, 0);
        }

        /// <summary>
        /// Attaches or detaches OnMouseEnetr on MouseEnter. Removing first makes repeated true
        /// calls leave a single subscription.
        /// </summary>
        public virtual void CombineMouseEvent(bool isDo)
        {
            if (isDo)
            {
                MouseEnter -= OnMouseEnetr;
                MouseEnter += OnMouseEnetr;
            }
            else
            {
                MouseEnter -= OnMouseEnetr;
            }
        }
        /// <summary>
        /// Deletes and removes every child that is a WhiteboardObjectBaseV2; other children stay.
        /// The loop runs from the last index down, so removing a child does not shift the ones not
        /// yet visited.
        /// </summary>
        public void DeleteAll()
        {
            for (var i = this.Children.Count - 1; i > -1; i--)
            {
                var item = this.Children[i] as WhiteboardObjectBaseV2;
                if (item != null)
                {
                    item.Delete();
                    this.Children.Remove(item);
                }
            }
        }


        /// <summary>
        /// Erases the V2 annotations for which GetUnion with r returns non-null, walking backwards
        /// for the same reason as DeleteAll. Objects with a null result stay.
        /// </summary>
        public void EraseObject(Rect r)
        {
            for (var i = this.Children.Count - 1; i > -1; i--)
            {
                var item = this.Children[i] as WhiteboardObjectBaseV2;
                if (item != null)
                {
                    if (item.GetUnion(r) != null)
                    {
                        item.Delete();
                        this.Children.Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new brush on each call, separate from the imageBrush field that LoadBackground
        /// reuses.
        /// </summary>
        public virtual void ChangeBackgroundImage(System.Windows.Media.Imaging.BitmapImage newImage)
        {
            System.Windows.Media.ImageBrush brush = new System.Windows.Media.ImageBrush();
            brush.ImageSource = newImage;
            this.Background = brush;
        }
        /// <summary>
        /// Loads everything the page shows: the background first, then, for each child section, its
        /// image, whiteboard objects, video or flash content. Image sections have
        /// CanLoadGifCompletely cleared, then load through loadimage in Presentation2 and
        /// LoadImageA otherwise. Watermarks are initialized once, on the last ImageSection found.
        /// ReleaseMedia undoes this.
        /// </summary>
        public virtual void LoadMedia()
        {
            LoadBackground();
            ImageSection foundSection = null;
            foreach (UIElement child in this.Children)
            {
                if (child is ImageSection)
                {
                    var section = child as ImageSection;
                    foundSection = section;
                    section.Visibility = Visibility.Visible;
                    section.CanLoadGifCompletely = false;
                    if (PlayFunction.OpMode == eBook.Utility.OperationMode.Presentation2)
                        section.loadimage();
                    else
                        section.LoadImageA();
                    // With loadReleaseWhiteBoardObjectV2 set, whiteboard objects load with the
                    // section, and the rectangles of a PracticeImageSection get their text-box
                    // handlers. Each handler is removed before being added, so repeated LoadMedia
                    // calls do not stack handlers.
                    if (eBook.Utility.Config.loadReleaseWhiteBoardObjectV2)
                    {
                        section.LoadWhiteboard();
                        if (section is PracticeImageSection)
                        {
                            foreach (UIElement _grandChild in (section as PracticeImageSection).Children)
                            {
                                if (_grandChild is InteractiveTouchRectangleObject)
                                {
                                    (_grandChild as InteractiveTouchRectangleObject).OnTextBoxKeyDownWithEnterEvent -= InteractiveTouchRectangleObject_KeyDownWithEnter;
                                    (_grandChild as InteractiveTouchRectangleObject).OnTextBoxKeyDownWithEnterEvent += InteractiveTouchRectangleObject_KeyDownWithEnter;
                                    (_grandChild as InteractiveTouchRectangleObject).OnTextBoxKeyDownEvent -= InteractiveTouchRectangleObject_KeyDown;
                                    (_grandChild as InteractiveTouchRectangleObject).OnTextBoxKeyDownEvent += InteractiveTouchRectangleObject_KeyDown;
                                    (_grandChild as InteractiveTouchRectangleObject).OnTextBoxGotFocusEvent -= OnTextBoxGotFocus;
                                    (_grandChild as InteractiveTouchRectangleObject).OnTextBoxGotFocusEvent += OnTextBoxGotFocus;
                                }
                            }
                        }
                    }
                    section.UpdateLayout();
                    section.Visibility = Visibility.Visible;
                }
                // Video sections load with the arguments false and "uri", and hasVideo becomes
                // true when any video section is present.
                if (child is VideoSection)
                {
                    var videoSection = child as VideoSection;
                    videoSection.LoadVideo(false, "uri");
                    hasVideo = true;
                }
                if (child is FlashSection)
                {
                    var flashSection = child as FlashSection;
                    flashSection.LoadImage();
                }
            }

            if (foundSection != null)
            {
                foundSection.initailPrintWatermark();
                foundSection.initailOnlineWatermark();
            }

            hasLoadMedia = true;
        }
        /// <summary>
        /// Frees what LoadMedia loaded: the background, images, whiteboard objects when
        /// loadReleaseWhiteBoardObjectV2 is set, video and flash content. It then clears
        /// hasLoadMedia.
        /// </summary>
        public virtual void ReleaseMedia()
        {
            ReleaseBackground();
            ImageSection foundSection = null;
            foreach (UIElement child in this.Children)
            {
                if (child is ImageSection)
                {
                    var section = child as ImageSection;
                    foundSection = section;
                    section.ReleaseImage();
                    ImageReady = false;
                    if (eBook.Utility.Config.loadReleaseWhiteBoardObjectV2)
                        section.ReleaseWhiteBoardObject();
                }
                if (child is VideoSection)
                {
                    var videoSection = child as VideoSection;
                    videoSection.ReleaseVideo();
                }
                if (child is FlashSection)
                {
                    var flashSection = child as FlashSection;
                    flashSection.ReleaseImage();
                }
            }

            hasLoadMedia = false;


        }


        /// <summary>
        /// Fetches the background through PlayFunction.GetProjectImage using the name read by
        /// LoadXML; when that returns null, the page shows a light gray fill. The field brush is
        /// reused, so each load replaces its ImageSource.
        /// </summary>
        protected virtual void LoadBackground()
        {
            if (pic == null)
                pic = new BitmapImage();
            pic = PlayFunction.GetProjectImage(_BackgroundImage);
            if (pic != null)
            {
                imageBrush.ImageSource = pic;
                this.Background = imageBrush;
            }
            else
                this.Background = new SolidColorBrush(Colors.LightGray);

        }
        /// <summary>
        /// Clears the bitmap's UriSource and removes the background brush. LoadBackground fetches a
        /// fresh bitmap next time.
        /// </summary>
        protected virtual void ReleaseBackground()
        {
            if (pic != null)
                pic.UriSource = null;
            this.Background = null;
        }

        /// <summary>
        /// Enter in a rectangle's text box raises WhiteboardObjectActionEvent with the rectangle as
        /// sender, as a click would; other keys do nothing.
        /// </summary>
        public void InteractiveTouchRectangleObject_KeyDownWithEnter(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.WhiteboardObjectActionEvent.Invoke(sender, EventArgs.Empty);
            }
        }

        public void InteractiveTouchRectangleObject_KeyDown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Keeps one rectangle in typing state. When a rectangle with a text box gains focus, every
        /// rectangle with a text box directly inside an ImageSection child is set not typing and
        /// loses the OnTextBoxLostFocus handler. Then the focused one is set typing. The sender
        /// must be the rectangle itself, not its text box; other senders are ignored.
        /// </summary>
        private void OnTextBoxGotFocus(object sender, EventArgs e)
        {
            InteractiveTouchRectangleObject _interactiveTouchRectangleObject = sender as InteractiveTouchRectangleObject;
            if (_interactiveTouchRectangleObject != null)
            {
                if (_interactiveTouchRectangleObject.TxtBox != null)
                {
                    foreach (UIElement _child in this.Children)
                    {
                        if (_child is ImageSection)
                        {
                            foreach (UIElement _grandChild in (_child as ImageSection).Children)
                            {
                                if (_grandChild is InteractiveTouchRectangleObject)
                                {
                                    if ((_grandChild as InteractiveTouchRectangleObject).TxtBox != null)
                                    {
                                        (_grandChild as InteractiveTouchRectangleObject).IsTyping = false;
                                        (_grandChild as InteractiveTouchRectangleObject).TxtBox.LostFocus -= this.OnTextBoxLostFocus;
                                    }
                                }
                            }
                        }
                    }
                    _interactiveTouchRectangleObject.IsTyping = true;
                }
            }
        }

        /// <summary>
        /// Returns focus to the rectangle's text box while the rectangle is still in typing state.
        /// The sender must be the rectangle.
        /// </summary>
        public void OnTextBoxLostFocus(object sender, EventArgs e)
        {
            InteractiveTouchRectangleObject _interactiveTouchRectangleObject = sender as InteractiveTouchRectangleObject;
            if (_interactiveTouchRectangleObject != null)
            {
                if (_interactiveTouchRectangleObject.TxtBox != null)
                {
                    if (_interactiveTouchRectangleObject.IsTyping)
                    {
                        ((System.Windows.Controls.Control)_interactiveTouchRectangleObject.TxtBox).Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the shared popup at the full size of PlayFunction.CalvaVo. With a file name, it
        /// shows that image, stretched uniformly, as the background and stops the scroller. Without
        /// one, it moves the mirrored picture scroller into the popup, remembering its old parent.
        /// A click on the popup closes it and then calls closeEvent.
        /// </summary>
        public void ModalPopupWindow(PictureScrollObject picscrollobj, string imagefilename)
        {

            var targetUriString = Config.GetResourceURI(imagefilename).ToString();

            var imageBrush = new System.Windows.Media.ImageBrush();
            BitmapImage bitmap = new BitmapImage();

            DisplayImageWindow.Width = PlayFunction.CalvaVo.ActualWidth;
            DisplayImageWindow.Height = PlayFunction.CalvaVo.ActualHeight;

            if (!String.IsNullOrEmpty(imagefilename))
            {
                // A resolved address starting with "/" becomes a relative Uri; any other address
                // must be absolute, or the Uri constructor throws.
                bitmap.UriSource = (targetUriString.Substring(0, 1) == "/" ? new Uri(targetUriString, UriKind.Relative) : new Uri(targetUriString, UriKind.Absolute));
                imageBrush.ImageSource = bitmap;
                imageBrush.Stretch = Stretch.Uniform;

                DisplayImageWindow.Background = imageBrush;
                picscrollobj.StopScroll();
            }
            else
            {
                // The mirrored object is removed from its current Panel before being added,
                // because an element can have only one parent. That parent is kept in
                // fullscreenObjectParent for the return trip.
                if (!PlayFunction.MirrorPictureScrollObject.IsNull)
                {
                    if (PlayFunction.MirrorPictureScrollObject.Parent != null)
                    {
                        fullscreenObjectParent = PlayFunction.MirrorPictureScrollObject.Parent as Panel;
                        fullscreenObjectParent.Children.Remove(PlayFunction.MirrorPictureScrollObject);
                    }

                    DisplayImageWindow.Background = new SolidColorBrush(Colors.Red);
                    DisplayImageWindow.Add(PlayFunction.MirrorPictureScrollObject);
                    PlayFunction.MirrorPictureScrollObject.ZoomToFill();
                    DisplayImageWindow.Background = new SolidColorBrush(DrawingTool.ToColor("#01010101"));
                }
            }
            // The handler removes itself before closing, so click handlers from earlier shows of
            // the shared window do not pile up.
            MouseButtonEventHandler _closeEvent = null;
            _closeEvent = (object ss, MouseButtonEventArgs ee) =>
                {
                    System.Diagnostics.Debug.WriteLine("MouseLeftButtonDownEvent=>Close " + DateTime.Now.Millisecond.ToString());
                    DisplayImageWindow.MouseLeftButtonDown -= _closeEvent;
                    DisplayImageWindow.Close();
                    if (closeEvent != null)
                    {
                        closeEvent(null, null);
                    }
                };
            DisplayImageWindow.MouseLeftButtonDown += _closeEvent;
            DisplayImageWindow.OverlayOpacity = 0;
            // DisplayImageWindow_Closed is added on each show and removes itself when it runs, so
            // one subscription is active per open window.
            DisplayImageWindow.Closed += DisplayImageWindow_Closed;

            remotePictureScrollObject = picscrollobj;

            DisplayImageWindow.Show();
        }
        /// <summary>
        /// Uses the same move-into-popup steps for the mirrored video object, zoomed to fill; the
        /// remembered parent receives it back on close.
        /// </summary>
        public void ModalPopupWindowVideo()
        {
            DisplayImageWindow.Width = PlayFunction.CalvaVo.ActualWidth;
            DisplayImageWindow.Height = PlayFunction.CalvaVo.ActualHeight;
            if (!PlayFunction.MirrorVideoObject.IsNull)
            {
                if (PlayFunction.MirrorVideoObject.Parent != null)
                {
                    fullscreenObjectParent = PlayFunction.MirrorVideoObject.Parent as Panel;
                    fullscreenObjectParent.Children.Remove(PlayFunction.MirrorVideoObject);
                }
                DisplayImageWindow.Add(PlayFunction.MirrorVideoObject);
                PlayFunction.MirrorVideoObject.ZoomToFill();
                DisplayImageWindow.Background = new SolidColorBrush(DrawingTool.ToColor("#01010101"));
            }
            MouseButtonEventHandler _closeEvent = null;
            DisplayImageWindow.MouseLeftButtonDown += _closeEvent = (object ss, MouseButtonEventArgs ee) =>
            {
            };
            DisplayImageWindow.OverlayOpacity = 0;
            DisplayImageWindow.Closed += DisplayImageWindow_Closed;

            DisplayImageWindow.Show();
        }
        /// <summary>
        /// Uses the same steps for the mirrored rotation image.
        /// </summary>
        public void ModalPopupWindowRotationImage()
        {
            DisplayImageWindow.Width = PlayFunction.CalvaVo.ActualWidth;
            DisplayImageWindow.Height = PlayFunction.CalvaVo.ActualHeight;
            if (!PlayFunction.MirrorRotationImageObject.IsNull)
            {
                if (PlayFunction.MirrorRotationImageObject.Parent != null)
                {
                    fullscreenObjectParent = PlayFunction.MirrorRotationImageObject.Parent as Panel;
                    fullscreenObjectParent.Children.Remove(PlayFunction.MirrorRotationImageObject);
                }
                DisplayImageWindow.Add(PlayFunction.MirrorRotationImageObject);
                PlayFunction.MirrorRotationImageObject.ZoomToFill();
                DisplayImageWindow.Background = new SolidColorBrush(DrawingTool.ToColor("#01010101"));
            }
            MouseButtonEventHandler _closeEvent = null;
            DisplayImageWindow.MouseLeftButtonDown += _closeEvent = (object ss, MouseButtonEventArgs ee) =>
            {
            };
            DisplayImageWindow.OverlayOpacity = 0;
            DisplayImageWindow.Closed += DisplayImageWindow_Closed;

            DisplayImageWindow.Show();
        }
        /// <summary>
        /// The three RequestClose methods close the same shared window, and each does nothing when
        /// the window is already marked closed.
        /// </summary>
        public void RequestCloseDisplayImageWindow()
        {
            if (!DisplayImageWindow.IsClosed)
                DisplayImageWindow.Close();
        }
        public void RequestCloseDisplayVideoWindow()
        {
            if (!DisplayImageWindow.IsClosed)
                DisplayImageWindow.Close();
        }
        public void RequestCloseDisplayRoatationImageWindow()
        {
            if (!DisplayImageWindow.IsClosed)
                DisplayImageWindow.Close();
        }
        private void DisplayImageWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        /// <summary>
        /// Runs when the popup closes. While the window is not yet marked closed, each mirrored
        /// object still set is detached from the popup, put back into fullscreenObjectParent,
        /// unzoomed, and cleared from PlayFunction. Then the window is emptied and marked closed,
        /// and the stopped scroller restarts. The root visual is re-enabled in every case.
        /// </summary>
        private void DisplayImageWindow_Closed(object sender, EventArgs e)
        {
            if (!DisplayImageWindow.IsClosed)
            {
                DisplayImageWindow.Closed -= DisplayImageWindow_Closed;
                System.Diagnostics.Debug.WriteLine("DisplayImageWindow_Closed " + DateTime.Now.Millisecond.ToString());
                if (PlayFunction.MirrorPictureScrollObject != null)
                {
                    if (!PlayFunction.MirrorPictureScrollObject.IsNull)
                    {
                        if (PlayFunction.MirrorPictureScrollObject.Parent != null)
                        {
                            var parent = PlayFunction.MirrorPictureScrollObject.Parent as Panel;
                            parent.Children.Remove(PlayFunction.MirrorPictureScrollObject);
                        }
                        // fullscreenObjectParent holds the parent saved by the latest show, and
                        // the object goes back there.
                        fullscreenObjectParent.Children.Add(PlayFunction.MirrorPictureScrollObject);
                        PlayFunction.MirrorPictureScrollObject.RestoreZoom();
                        PlayFunction.MirrorPictureScrollObject = null;
                    }
                }
                if (PlayFunction.MirrorVideoObject != null)
                {
                    if (!PlayFunction.MirrorVideoObject.IsNull)
                    {
                        if (PlayFunction.MirrorVideoObject.Parent != null)
                        {
                            var parent = PlayFunction.MirrorVideoObject.Parent as Panel;
                            parent.Children.Remove(PlayFunction.MirrorVideoObject);
                        }
                        fullscreenObjectParent.Children.Add(PlayFunction.MirrorVideoObject);
                        PlayFunction.MirrorVideoObject.RestoreZoom();
                        PlayFunction.MirrorVideoObject = null;
                    }
                }
                if (PlayFunction.MirrorRotationImageObject != null)
                {
                    if (!PlayFunction.MirrorRotationImageObject.IsNull)
                    {
                        if (PlayFunction.MirrorRotationImageObject.Parent != null)
                        {
                            var parent = PlayFunction.MirrorRotationImageObject.Parent as Panel;
                            parent.Children.Remove(PlayFunction.MirrorRotationImageObject);
                        }
                        fullscreenObjectParent.Children.Add(PlayFunction.MirrorRotationImageObject);
                        PlayFunction.MirrorRotationImageObject.RestoreZoom();
                        PlayFunction.MirrorRotationImageObject = null;
                    }
                }
                DisplayImageWindow.Clear();
                DisplayImageWindow.IsClosed = true;
                if (remotePictureScrollObject != null)
                    remotePictureScrollObject.StartScroll();
            }
            Application.Current.RootVisual.SetValue(System.Windows.Controls.Control.IsEnabledProperty, true);
        }

        /// <summary>
        /// 將物件復原回原本的大小，方法來自 switchSlider
        /// </summary>
        internal void RestoreObjects()
        {
            // Asks every ImageSection child to restore its whiteboard objects, then collapses
            // whichever drawing box is in use, DrawBoxV2 or DrawBox, if it exists.
            foreach (UIElement _child in this.Children)
            {
                var _imageSection = _child as ImageSection;
                if (_imageSection != null)
                {
                    _imageSection.RestoreWhiteboardObjects();
                }
            }
            if (eBook.Utility.Config.IsUseDrawBoxV2)
            {
                if (PlayFunction.DrawBoxV2 != null)
                    PlayFunction.DrawBoxV2.Visibility = Visibility.Collapsed;
            }
            else
            {
                if (PlayFunction.DrawBox != null)
                    PlayFunction.DrawBox.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Forwards the call to every ImageSection child; the page-change, exam and watermark
        /// methods below follow the same pattern.
        /// </summary>
        public void restoreAllObject()
        {
            foreach (UIElement child in this.Children)
            {
                if (child is ImageSection)
                {
                    (child as ImageSection).restoreAllObject();
                }
            }
        }
        /// <summary>
        /// Tells every ImageSection child that a page change is starting.
        /// </summary>
        public void onPageIndexChangeStart()
        {
            foreach (UIElement child in this.Children)
            {
                if (child is ImageSection)
                {
                    (child as ImageSection).onPageIndexChangeStart();
                }
            }
        }

        /// <summary>
        /// Starts the exam in every ImageSection child.
        /// </summary>
        public void startExam()
        {
            foreach (UIElement child in this.Children)
            {
                if (child is ImageSection)
                {
                    (child as ImageSection).startExam();
                }
            }
        }

        public void showPrintWatermark()
        {
            foreach (UIElement child in this.Children)
            {
                ImageSection _imgSection = child as ImageSection;
                if (_imgSection != null)
                {
                    _imgSection.showPrintWatermark();
                }
            }
        }

        public void hidePrintWatermark()
        {
            foreach (UIElement child in this.Children)
            {
                ImageSection _imgSection = child as ImageSection;
                if (_imgSection != null)
                {
                    _imgSection.hidePrintWatermark();
                }
            }
        }

        /// <summary>
        /// Returns the result from the first ImageSection child only, or false when there is none
        /// or the call throws. OnMouseDown treats true as an animation that consumes the forward
        /// click.
        /// </summary>
        public bool playGroupPlayerObjectAnimation()
        {
            try
            {
                foreach (UIElement child in this.Children)
                {
                    ImageSection _imgSection = child as ImageSection;
                    if (_imgSection != null)
                    {
                        return _imgSection.playGroupPlayerObjectAnimation();
                    }
                }
            }
            catch (Exception e)
            {
                Utilities.Log(e.Message + e.StackTrace);
            }
            return false;
        }
    }
}
