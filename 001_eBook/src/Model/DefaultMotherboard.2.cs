using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Xml.Linq;
using eBook.Control;
using eBook.Utility;
using System.Windows.Controls.Primitives;
using System.Diagnostics;
using GifImageLib;
using System.Windows.Printing;
using eBook.Resources;
using System.Windows.Media.Imaging;
using SLMitsuControls;

namespace eBook.Model
{
    /// <summary>
    /// Default Motherboard Canvas
    /// Position: (0.0)
    /// Size: Same as its parent Slice Canvas
    /// </summary>
    public class DefaultMotherboard : System.Windows.Controls.Canvas
    {
        public EventHandler WhiteboardObjectActionEvent;
        public EventHandler MouseUpEvent;
        public EventHandler MotherboardClickedEvent;
        public EventHandler ImageLoadedEvent;

        protected bool CanDrawOnMotherboard = false;
        protected System.Windows.Shapes.Rectangle rectangle;
        protected double ClickedX;
        protected double ClickedY;
        protected bool IsDrawing = false;
        protected bool IsSpecifiedForDrawing = false;

        #region public properties
        /// <summary>
        /// Setting this also sets the control's own Opacity. Changing base.Opacity directly does
        /// not update the stored value.
        /// </summary>
        public double opacity
        {
            get { return _opacity; }
            set { _opacity = value; base.Opacity = _opacity; }
        }
        protected double _opacity = 1;
        protected string _BackgroundImage;
        protected System.Windows.Rect _Bounds;
        protected string _Comment;
        protected string _FormatterType;
        protected string _Name;
        protected string _ThumbnailImage;
        protected string _Type;
        protected int _sliceIndex = 0;

        public bool hasVideo = false;

        protected string _procedureSliceType;

        protected double originMotherboardWidth, originMotherboardHeight;
        #endregion

        #region Event Declarations
        public EventHandler ImageLoaded;
        public EventHandler VideoLoaded;
        public PrintPageEventArgs printEvent;
        #endregion

        protected System.Windows.Controls.Canvas objDrawObject;

        public bool hasLoadMedia = false;

        public bool ImageReady = false;

        private BitmapImage pic = new BitmapImage();

        private ImageBrush imageBrush = new ImageBrush();

        public bool DraggingWithPictureObject = false;

        public bool ShowCrossAtMouseDragging = true;

        public bool ShowLineAtMouseDragging = true;

        public bool hasTextSection = false;

        public bool hasImageSection = false;

        private MarginOrigin MarginSituation = MarginOrigin.Center;

        /// <summary>
        /// Only this constructor wires the mouse move and left-button handlers. The other
        /// constructors leave the motherboard without margin page turning.
        /// </summary>
        public DefaultMotherboard()
        {
            base.Opacity = _opacity;
            base.MouseMove += new MouseEventHandler(OnMouseMove);
            base.MouseLeftButtonDown += new MouseButtonEventHandler(OnMouseDown);
        }

        public DefaultMotherboard(string _sliceType)
        {
            base.Opacity  = _opacity;
            this._procedureSliceType = _sliceType;
            Initial();
        }

        #region An Object from an XmlElement

        public DefaultMotherboard(XElement el)
        {
        }
        #endregion

        #region public properties

        /// <summary>
        /// Meta data: The name of current format class
        /// </summary>
        public string FormatterType
        {
            get { return _FormatterType; }
            set { _FormatterType = value; }
        }

        /// <summary>
        /// Meta data: The type of current format
        /// </summary>
        public string Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        /// <summary>
        /// Meta data: Where the background image is
        /// </summary>
        public string BackgroundImage
        {
            get { return _BackgroundImage; }
            set { _BackgroundImage = value; }
        }

        /// <summary>
        /// Meta data: Where the thumbnail image is
        /// </summary>
        public string ThumbnailImage
        {
            get { return _ThumbnailImage; }
            set { _ThumbnailImage = value; }
        }

        /// <summary>
        /// Meta data: Name of this format
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Meta data: Comment of this format
        /// </summary>
        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; }
        }

        /// <summary>
        /// Meta data: Where the Background
        /// </summary>
        public System.Windows.Rect Bounds
        {
            get { return _Bounds; }
            set { _Bounds = value; }
        }

        public string ProcedureSliceType
        {
            get { return _procedureSliceType; }
            set { _procedureSliceType=value; }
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

        private Size _boundsSize;
        public Size BoundsSize
        {
            get { return _boundsSize; }
            set { _boundsSize = value; }
        }
        #endregion

        /// <summary>
        /// This is the bounds location. It is (0, 0) once LoadObjectsFromXML or the non-transform
        /// rescale has run.
        /// </summary>
        public System.Windows.Point Offset
        {
            get
            {
                return new Point() { X = _Bounds.X, Y = _Bounds.Y };
            }
        }

        private void Initial()
        {
            double canvasWidth = 50;

            if (canvasWidth <= 0) canvasWidth = 50;

            base.Opacity = _opacity;
        }

        /// <summary>
        /// Change the size and scale of objects on this motherboard
        /// width: target width
        /// height: target height
        /// borderWidth: adjustment on x-axist. the real border thickness should be two times of this.
        /// </summary>
        public virtual void ReScaling(double width, double height, double borderWidth)
        {
            double originalWidth = width;
            // In single-page-turn presentation mode the first and last slices show one page where
            // other slices show two. Only half the target width is used there, so 1024 becomes
            // 512.
            if (Config.SinglePageTurn == "1" && PlayFunction.OpMode == OperationMode.Presentation && 
                    (PlayFunction.PlayController.Project.CurrentSliceIndex == 0 
                    || PlayFunction.PlayController.Project.CurrentSliceIndex == PlayFunction.PlayController.Project.LastSliceIndex)) {
                width = originalWidth / 2;
            } else {
                width = originalWidth;
            }

            if (Config.UsingTransform)
            {
                this.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                this.VerticalAlignment = System.Windows.VerticalAlignment.Top;

                // The scale maps design bounds to the target size. A bounds width of 800 drawn
                // into 1600 gives scaleX 2, and the two axes may differ, which stretches content.
                double scaleX = width / _Bounds.Width;
                double scaleY = height / _Bounds.Height;

                // Keyboard and knob slices in practice mode use the smaller axis scale for both
                // axes. Scales of 2 and 1.5 both become 1.5, so the layout keeps its proportions.
                if ((this.ProcedureSliceType == "eBook.Model.KeyboardProcedureSlice" || this.ProcedureSliceType == "eBook.Model.KnobProcedureSlice")
                    && PlayFunction.OpMode == OperationMode.Practice)
                {
                    // According to PM, we should preserve the original scale, not deform.
                    double minValue = Math.Min(scaleX, scaleY);
                    scaleX = scaleY = minValue;
                }
                else if ((this.ProcedureSliceType == "eBook.Model.GeneralProcedureSlice"
                    || this.ProcedureSliceType == "eBook.Model.FrameProcedureSlice")
                    && PlayFunction.OpMode == OperationMode.Practice)
                {
                    // find any lightable keyboards and use its scale for all objects
                    foreach (UIElement child in this.Children)
                    {
                        if ((child).GetType() == typeof(PracticeLightableKeyboardSection)
                            || (child).GetType() == typeof(LightableKeyboardSection))
                        {
                            double minValue = Math.Min(scaleX, scaleY);
                            scaleX = scaleY = minValue;

                            break;
                        }
                    }
                }


                TransformGroup groups = new TransformGroup();
                ScaleTransform scale = new ScaleTransform();
                scale.ScaleX = scaleX;
                scale.ScaleY = scaleY;

                // Scaling starts at the top-left corner. The translate is added after the scale in
                // the group, so its offset is in target pixels, not design pixels.
                this.RenderTransformOrigin = new Point(0, 0);
                groups.Children.Add(scale);

                if ((this.ProcedureSliceType == "eBook.Model.KeyboardProcedureSlice"
                    || this.ProcedureSliceType == "eBook.Model.KnobProcedureSlice")
                    && PlayFunction.OpMode == OperationMode.Practice) 
                {
                    // Put the object at the center of motherboard
                    TranslateTransform translate = new TranslateTransform();
                    // This centres the uniformly scaled content in the leftover space. With width
                    // 1600 and 800 * 1.5 = 1200 used, X becomes (1600 - 1200) / 2 = 200. The axis
                    // whose scale was kept gets 0.
                    translate.X = (width - _Bounds.Width * scaleX) / 2;
                    translate.Y = (height - _Bounds.Height * scaleY) / 2;

                    groups.Children.Add(translate);
                }
                else if ((this.ProcedureSliceType == "eBook.Model.GeneralProcedureSlice"
                    || this.ProcedureSliceType == "eBook.Model.FrameProcedureSlice")
                    && PlayFunction.OpMode == OperationMode.Practice)
                {
                    // Put the object at the center of motherboard
                    foreach (UIElement child in this.Children)
                    {
                        if ((child).GetType() == typeof(PracticeLightableKeyboardSection)
                            || (child).GetType() == typeof(LightableKeyboardSection))
                        {
                            TranslateTransform translate = new TranslateTransform();
                            translate.X = (width - _Bounds.Width * scaleX) / 2;
                            translate.Y = (height - _Bounds.Height * scaleY) / 2;

                            groups.Children.Add(translate);
                            break;
                        }
                    }
                }
                
                this.RenderTransform = groups;
            }
            else
            {
                // Without transforms, children are resized directly. Nothing changes unless both
                // target sizes are positive.
                double offSetX = 0, offSetY = 0;
                if (width > 0 && height > 0)
                {
                    // Here the ratios work out to 1 for scale and 0 for offset, since X + (0 - X)
                    // is 0. The motherboard therefore moves to (borderWidth, borderWidth), and the
                    // stored bounds move to the origin at the full target size.
                    offSetX = 0 - _Bounds.X;
                    offSetY = 0 - _Bounds.Y;
                    // scale ratio
                    double ScaleWidth = _Bounds.Width / _Bounds.Width;
                    double ScaleHeight = _Bounds.Height / _Bounds.Height;
                    // offset ratio
                    double OffsetWidth = (_Bounds.X + offSetX) / _Bounds.Width;
                    double OffsetHeight = (_Bounds.Y + offSetY) / _Bounds.Height;
                    double ScaledWidth = width * ScaleWidth;
                    double ScaledHeight = height * ScaleHeight;
                    double ScaledOffsetX = width * OffsetWidth;
                    double ScaledOffsetY = height * OffsetHeight;
                    width = ScaledWidth;
                    height = ScaledHeight;
                    SetValue(System.Windows.Controls.Canvas.LeftProperty, ScaledOffsetX + borderWidth);
                    SetValue(System.Windows.Controls.Canvas.TopProperty, ScaledOffsetY + borderWidth);
                    // The border is taken off both sides. A width of 1000 with borderWidth 5 gives
                    // Left 5 and Width 990, while _Bounds.Width stays 1000.
                    Width = ScaledWidth - borderWidth * 2;
                    Height = ScaledHeight - borderWidth * 2;
                    _Bounds.X = ScaledOffsetX;
                    _Bounds.Y = ScaledOffsetY;
                    _Bounds.Width = ScaledWidth;
                    _Bounds.Height = ScaledHeight;
                    // A text section counts only when its Rtf is non-empty. Image sections are
                    // tallied here as well.
                    bool hasText = false;
                    bool hasImage = false;
                    foreach (UIElement child in this.Children)
                    {
                        if (child is TextSection)
                        {
                            TextSection ts = child as TextSection;
                            if (!string.IsNullOrEmpty(ts.Rtf) && ts.Rtf != "")
                            {
                                hasText = true;
                            }
                        }
                        if (child is ImageSection)
                        {
                            hasImage = true;
                        }
                    }
                    // This runs as a second pass so hasText is known for the whole page before any
                    // section rescales. The offsets passed are the negated old bounds location.
                    foreach (UIElement child in this.Children)
                    {
                        if (child is ISection) { ((ISection)child).ReScaling(ScaledWidth, ScaledHeight, hasText, offSetX, offSetY); }
                        if (child is WhiteboardObjectBase) { ((WhiteboardObjectBase)child).ReScaling(ScaledWidth, ScaledHeight, offSetX, offSetY); }
                    }
                }
            }
        }

        /// <summary>
        /// below aimed to correct wrong original bounds attribute
        /// </summary>
        private void initialScaling(double width, double height, double borderWidth)
        {
            double offSetX = 0, offSetY = 0;
            if (width > 0 && height > 0)
            {
                offSetX = 0 - _Bounds.X;
                offSetY = 0 - _Bounds.Y;
                // scale ratio
                double ScaleWidth = _Bounds.Width / _Bounds.Width;
                double ScaleHeight = _Bounds.Height / _Bounds.Height;
                // offset ratio
                double OffsetWidth = (_Bounds.X + offSetX) / _Bounds.Width;
                double OffsetHeight = (_Bounds.Y + offSetY) / _Bounds.Height;
                double ScaledWidth = width * ScaleWidth;
                double ScaledHeight = height * ScaleHeight;
                double ScaledOffsetX = width * OffsetWidth;
                double ScaledOffsetY = height * OffsetHeight;
                width = ScaledWidth;
                height = ScaledHeight;
                SetValue(System.Windows.Controls.Canvas.LeftProperty, ScaledOffsetX + borderWidth);
                SetValue(System.Windows.Controls.Canvas.TopProperty, ScaledOffsetY + borderWidth);
                Width = ScaledWidth - borderWidth * 2;
                Height = ScaledHeight - borderWidth * 2;
                _Bounds.X = ScaledOffsetX;
                _Bounds.Y = ScaledOffsetY;
                _Bounds.Width = ScaledWidth;
                _Bounds.Height = ScaledHeight;
                foreach (UIElement child in this.Children)
                {
                    if (child is WhiteboardObjectBase) { ((WhiteboardObjectBase)child).ReScaling(ScaledWidth, ScaledHeight, offSetX, offSetY); }
                }
            }
        }


        #region Load XML element into current class
        /// <summary>
        /// Create childs from XML
        /// </summary>
        /// <param name="el">Root Element</param>
        public void LoadXML(XElement el)
        {
            // Every attribute read here must be present. A missing one makes .Value fail on null.
            // The Bounds values are parsed with double.Parse under the current culture.
            _FormatterType = el.Attribute("FormatterType").Value;
            _Type = el.Attribute("Type").Value;
            _BackgroundImage = el.Attribute("BackgroundImage").Value;
            _ThumbnailImage = el.Attribute("ThumbnailImage").Value;
            _Name = el.Attribute("Name").Value;
            _Comment = el.Attribute("Comment").Value;

            // InitialTargetSize, when present, overrides Bounds.Size for the working size, while
            // BoundsSize below always comes from Bounds.Size.
            Rect bnd = new Rect()
            {
                X = double.Parse(el.Attribute("Bounds.Location.X").Value),
                Y = double.Parse(el.Attribute("Bounds.Location.Y").Value),
                Width = double.Parse(el.Attribute("InitialTargetSize.Width") != null
                    ? el.Attribute("InitialTargetSize.Width").Value
                    : el.Attribute("Bounds.Size.Width").Value),
                Height = double.Parse(el.Attribute("InitialTargetSize.Height") != null
                    ? el.Attribute("InitialTargetSize.Height").Value
                    : el.Attribute("Bounds.Size.Height").Value)
            };
            _Bounds = bnd;

            // The original width and height are recorded once here and are not touched by the
            // rescaling code in this class.
            base.Width = _Bounds.Width;
            originMotherboardWidth = _Bounds.Width;
            base.Height = _Bounds.Height;
            originMotherboardHeight = _Bounds.Height;

            if (Config.UsingTransform)
            {
                // Use clip to Keep things within motherboard
                RectangleGeometry clipRect = new RectangleGeometry();
                clipRect.Rect = new Rect(0, 0, this.Width, this.Height);
                base.Clip = clipRect;
            }

            // int.TryParse leaves 0 for non-integer text. A value such as "800.5" gives a
            // BoundsSize width of 0.
            int width = 0, height = 0;

            int.TryParse(el.Attribute("Bounds.Size.Width").Value, out width);
            int.TryParse(el.Attribute("Bounds.Size.Height").Value, out height);
            BoundsSize = new System.Windows.Size(width, height);
        }
        # endregion


        public void DrawObject()
        {
        }

        /// <summary>
        /// Method to catch left button down event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void MouseLeftButton_Down(object sender, MouseEventArgs e)
        {
            // isSelect records that a jump area or attached file took the click. In that case the
            // generic clicked event and CatchDrawingTarget are skipped.
            bool isSelect = false;
            PlayFunction.SliceTypeWhenSelectItem = _procedureSliceType;
            // Jump rectangles only react on switch slices, and only when no drawing tool is active
            // in a presentation mode.
            if (_procedureSliceType == "eBook.Model.SwitchProcedureSlice"
                && PlayFunction.DrawingType == DrawingType.None)
            {
                if (PlayFunction.OpMode == OperationMode.Presentation
                    || PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    double x = e.GetPosition(this).X;
                    double y = e.GetPosition(this).Y;

                    UIElement selectedItem = null;
                    selectedItem = PlayFunction.GetSelectedItem(this, x, y);
                    if (selectedItem != null)
                    {
                        if (selectedItem is JumpRectangleObject)
                        {
                            // The action and click events are invoked directly, so a handler must
                            // be attached before any click reaches this method.
                            WhiteboardObjectActionEvent(selectedItem, new EventArgs());
                            isSelect = true;
                        }
                    }
                }
            }

            if (PlayFunction.DrawingType == DrawingType.None)
            {
                if (PlayFunction.OpMode == OperationMode.Presentation
                    || PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    double x = e.GetPosition(this).X;
                    double y = e.GetPosition(this).Y;
                    UIElement selectedItem = null;
                    selectedItem = PlayFunction.GetSelectedItem(this, x, y);
                    if (selectedItem != null)
                    {
                        if (selectedItem is AdditionalFileObject)
                        {
                            WhiteboardObjectActionEvent(selectedItem, new EventArgs());

                            isSelect = true;
                        }
                    }
                }
            }

            if (isSelect == false)
            {
                MotherboardClickedEvent(_sliceIndex, new EventArgs());

                CatchDrawingTarget();
            }

            #region Light the range on mouse down
            // The hand cursor issue
            if (Config.SelectedLaunchMode == LaunchMode.Launch_Description  // only Launch_Description will highlight keyboard
                && PlayFunction.AnswerHintSwitch == AnswerHint.Hidden       // only 'Keyboard' slice has highlight range option.
                && PlayFunction.DrawingType == DrawingType.None            // only trigger button is clicked, will light the range
                && (PlayFunction.OpMode == OperationMode.Presentation ||
                PlayFunction.OpMode == OperationMode.Presentation2))
            {
                double x = e.GetPosition(this).X;
                double y = e.GetPosition(this).Y;
                UIElement selectedItem = null;
                selectedItem = PlayFunction.GetSelectedItem(this, x, y);
                if (selectedItem != null)
                {
                    if (selectedItem is InteractiveTouchRectangleObject)
                    {
                        // On drag-drop slices the touch area is not lit on its own. Instead every
                        // connector touching its Identifier is lit, together with the touch areas
                        // at both ends of that connector, inside each image section.
                        if (_procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice")
                        {
                            ConnectorObject line = null;
                            foreach (UIElement itemFromMotherBoard in this.Children)
                            {
                                if ((itemFromMotherBoard is PracticeImageSection)
                                    || (itemFromMotherBoard is PresentationImageSection))
                                {
                                    foreach (UIElement itemFromCanvas in (itemFromMotherBoard as Canvas).Children)
                                    {
                                        if (itemFromCanvas is ConnectorObject)
                                        {
                                            line = (ConnectorObject)itemFromCanvas;
                                            if ((selectedItem as InteractiveTouchRectangleObject).Identifier == line.From
                                                || (selectedItem as InteractiveTouchRectangleObject).Identifier == line.To)
                                            {
                                                line.ShowColor(true);
                                                foreach (UIElement itemRect in (itemFromMotherBoard as Canvas).Children)
                                                {
                                                    if (itemRect is InteractiveTouchRectangleObject)
                                                    {
                                                        if ((itemRect as InteractiveTouchRectangleObject).Identifier == line.From
                                                            || (itemRect as InteractiveTouchRectangleObject).Identifier == line.To)
                                                        {
                                                            (itemRect as InteractiveTouchRectangleObject).ShowColor(true);
                                                        }
                                                    }
                                                }
                                            }// if select object is connected
                                        }// if that should be ConnectorObject
                                    }//foreach itemFromCanvas
                                }//if I can getchildren(type of Canvas)
                            }// foreach itemFromMotherBoard
                        }
                        else
                        {
                            (selectedItem as InteractiveTouchRectangleObject).ShowColor(true);
                            (selectedItem as InteractiveTouchRectangleObject).ShowHand(true);
                        }
                    }
                }
            }
            #endregion
        }

        // Switch off catching drawing target event
        public virtual void CatchDrawingTarget()
        {
        }

        #region Mouse handling
        /// <summary>
        /// The focus item must be a Control, since it is cast before focusing. Page turns happen
        /// only with no drawing tool active and no partial zoom.
        /// </summary>
        public void OnMouseDown(object sender, MouseEventArgs e)
        {
            ((Control)PlayFunction.CalvaVo.FocusItem).Focus();

            if (PlayFunction.DrawingType == DrawingType.None
                && PlayFunction.ScreenOpState != ScreenOpState.PartialZoomIn)
            {
                // PageTurnMode sets which margin goes back. With "left" the left margin goes to
                // the previous page and the right margin to the next. With "right" this is
                // reversed. Any other mode, or a centre MarginSide, does nothing.
                switch (((DefaultProject)PlayFunction.PlayController.Project).PageTurnMode)
                {
                    // right & left margins can be used at presentation mode.
                    case "left":
                        if (PlayFunction.MarginSide == MarginOrigin.Left)
                        {
                            switch (PlayFunction.OpMode)
                            {
                                // Each mode assumes a matching controller type. If it differs, the
                                // as-cast yields null and the call fails.
                                case OperationMode.Presentation:
                                    (PlayFunction.PlayController as PresentationPlayFunctionsControl1).prevPage();
                                    break;  
                                case OperationMode.Presentation2:
                                    (PlayFunction.PlayController as DoublePagePlayControl).prevPage();
                                    break;
                                case OperationMode.Practice:
                                    (PlayFunction.PlayController as PracticePlayFunctionsControl1).prevPageifAllowed();
                                    break;
                            }
                        }
                        else if (PlayFunction.MarginSide == MarginOrigin.Right)
                        {
                            switch (PlayFunction.OpMode)
                            {
                                case OperationMode.Presentation:
                                    (PlayFunction.PlayController as PresentationPlayFunctionsControl1).nextPage();
                                    break;
                                case OperationMode.Presentation2:
                                    (PlayFunction.PlayController as DoublePagePlayControl).nextPage();
                                    break;
                                case OperationMode.Practice:
                                    (PlayFunction.PlayController as PracticePlayFunctionsControl1).nextPageifAllowed();
                                    break;
                            }
                        }
                        break;

                    case "right":
                        if (PlayFunction.MarginSide == MarginOrigin.Left)
                        {
                            switch (PlayFunction.OpMode)
                            {
                                case OperationMode.Presentation:
                                    (PlayFunction.PlayController as PresentationPlayFunctionsControl1).nextPage();
                                    break;
                                case OperationMode.Presentation2:
                                    (PlayFunction.PlayController as DoublePagePlayControl).nextPage();
                                    break;
                                case OperationMode.Practice:
                                    (PlayFunction.PlayController as PracticePlayFunctionsControl1).nextPageifAllowed();
                                    break;
                            }
                        }
                        else if (PlayFunction.MarginSide == MarginOrigin.Right)
                        {
                            switch (PlayFunction.OpMode)
                            {
                                case OperationMode.Presentation:
                                    (PlayFunction.PlayController as PresentationPlayFunctionsControl1).prevPage();
                                    break;
                                case OperationMode.Presentation2:
                                    (PlayFunction.PlayController as DoublePagePlayControl).prevPage();
                                    break;
                                case OperationMode.Practice:
                                    (PlayFunction.PlayController as PracticePlayFunctionsControl1).prevPageifAllowed();
                                    break;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Hover tracking applies only with SinglePageTurn "1" and a single-page presentation or
        /// practice controller.
        /// </summary>
        public void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Config.SinglePageTurn == "1")
            {
                if ((PlayFunction.PlayController is PresentationPlayFunctionsControl1 ||
                    PlayFunction.PlayController is PracticePlayFunctionsControl1))
                {
                    double x1 = e.GetPosition(this).X;
                    double y1 = e.GetPosition(this).Y;
                    double x2 = x1;
                    // x3 and y3 are the distances from the right and bottom edges. A point 10 px
                    // from the right of an 800-wide page gives x3 = 10.
                    double x3 = Math.Abs(this.Bounds.Width - x1);
                    double y2 = y1;
                    double y3 = Math.Abs(this.Bounds.Height - y1);
                    // Corners are 30 x 30 squares. The side margins are 30-wide strips that leave
                    // out those corners.
                    double widthDetectLimit = 30;

                    // Practice mode never shows the corner turn effect, but it still updates
                    // MarginSide below.
                    if (!(PlayFunction.OpMode == OperationMode.Practice))
                    {
                        if ((x2 <= widthDetectLimit && y2 <= widthDetectLimit) ||
                            (x2 <= widthDetectLimit && y3 <= widthDetectLimit))
                        {
                            // A left corner only offers the turn when a previous slice exists, and
                            // a right corner only when a next slice exists.
                            if (PlayFunction.PlayController.Project.CurrentSliceIndex > 0)
                            {
                                (PlayFunction.PlayController as SinglePagePlayControlBase).ChangeElement((PlayFunction.PlayController as SinglePagePlayControlBase).Project.CurrentSliceIndex);
                                (PlayFunction.PlayController as SinglePagePlayControlBase).ShowPageTurnEffect(true);
                            }
                        }
                        else if ((x3 <= widthDetectLimit && y2 <= widthDetectLimit) ||
                            (x3 <= widthDetectLimit && y3 <= widthDetectLimit))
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

                    Point motionPoint = new Point(x2, y2);
                    Point motionPointReverse = new Point(x3, y3);
                    // Both rectangles are the same left strip. The reverse one is tested against
                    // distances from the right and bottom edges, so it covers the right strip, at
                    // y from 30 to Height - 30 inclusive.
                    Rect margin = new Rect(0, widthDetectLimit, widthDetectLimit, this.Bounds.Height - widthDetectLimit * 2);
                    Rect marginReverse = new Rect(0, widthDetectLimit, widthDetectLimit, this.Bounds.Height - widthDetectLimit * 2);

                    MarginOrigin marginOriginCopy = MarginOrigin.Center;
                    if (margin.Contains(motionPoint)) marginOriginCopy = MarginOrigin.Left;
                    // This is checked second, so Right wins over Left if a very narrow page puts a
                    // point in both.
                    if (marginReverse.Contains(motionPointReverse)) marginOriginCopy = MarginOrigin.Right;
                    // The change is logged only when the side changes. The shared MarginSide is
                    // written on every move.
                    if (!(MarginSituation == marginOriginCopy))
                    {
                        Debug.WriteLine("[WB][MarginSide] " + marginOriginCopy.ToString());
                    }
                    MarginSituation = marginOriginCopy;
                    PlayFunction.MarginSide = MarginSituation;
                }
            }            
        }
        #endregion

        protected virtual void OnMouseEnetr(object sender, MouseEventArgs e)
        {

        }

        protected virtual void OnMouseUp(object sender, MouseEventArgs e)
        {
        }

        #region Input Question
        /// <summary>
        /// Show InputDialog to get input
        /// </summary>
        /// <param name="strQuestion">Question</param>
        public virtual void ShowInputDialog(string strQuestion)
        {
        }
        #endregion

        /// <summary>
        /// Each object is added to Children before Initial, LoadXML and DrawObject run on it.
        /// Unknown FormatterType values are skipped.
        /// </summary>
        public virtual void LoadObjectsFromXML(System.Collections.Generic.IEnumerable<XElement> eles)
        {
            try
            {
                foreach (XElement child in eles)
                {
                    WhiteboardObjectBase p = null;
                    WhiteboardObjectBaseV2 pV2 = null;
                    switch (child.Attribute("FormatterType").Value)
                    {
                        case "LineNoteObject":
                            // LineNoteObject is created only in OverPage mode. Other types pick
                            // the V1 class without OverPage and the V2/V3 class with it.
                            if (Config.OverPage)
                            {
                                pV2 = new LineNoteObjectV2();
                                pV2.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(pV2);
                                pV2.Initial();
                                pV2.LoadXML(child);
                                pV2.DrawObject();
                            }
                            break;
                        case "EllipseObject":
                            if (!Config.OverPage)
                            {
                                p = new EllipseObject();
                                p.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(p);
                                p.Initial();
                                p.LoadXML(child);
                                p.DrawObject();
                            }
                            else
                            {
                                pV2 = new EllipseObjectV2();
                                pV2.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(pV2);
                                pV2.Initial();
                                pV2.LoadXML(child);
                                pV2.DrawObject();
                            }
                            break;
                        case "TextObject":
                            p = new TextObject();
                            p.ProcedureSliceType = _procedureSliceType;
                            this.Children.Add(p);
                            p.Initial();
                            p.LoadXML(child);
                            p.DrawObject();
                            break;
                        case "TextObjectV2":
                            if (!Config.OverPage)
                            {
                                p = new TextObjectV2();
                                p.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(p);
                                p.Initial();
                                p.LoadXML(child);
                                p.DrawObject();
                            }
                            else
                            {
                                pV2 = new TextObjectV3();
                                pV2.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(pV2);
                                pV2.Initial();
                                pV2.LoadXML(child);
                                pV2.DrawObject();
                            }
                            break;
                        case "LineObject":
                            if (!Config.OverPage)
                            {
                                p = new LineObject();
                                p.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(p);
                                p.Initial();
                                p.LoadXML(child);
                                p.DrawObject();
                            }
                            else
                            {
                                pV2 = new LineObjectV2();
                                pV2.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(pV2);
                                pV2.Initial();
                                pV2.LoadXML(child);
                                pV2.DrawObject();
                            }
                            break;
                        case "RectangleObject":
                            if (!Config.OverPage)
                            {
                                p = new RectangleObject();
                                p.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(p);
                                p.Initial();
                                p.LoadXML(child);
                                p.DrawObject();
                            }
                            else
                            {
                                pV2 = new RectangleObjectV2();
                                pV2.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(pV2);
                                pV2.Initial();
                                pV2.LoadXML(child);
                                pV2.DrawObject();
                            }
                            break;
                        case "ArrowLineObject":
                            if (!Config.OverPage)
                            {
                                p = new ArrowLineObject();
                                p.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(p);
                                p.Initial();
                                p.LoadXML(child);
                                p.DrawObject();
                            }
                            else
                            {
                                pV2 = new ArrowLineObjectV2();
                                pV2.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(pV2);
                                pV2.Initial();
                                pV2.LoadXML(child);
                                pV2.DrawObject();
                            }
                            break;
                        case "BrushObject":
                            if (!Config.OverPage)
                            {
                                p = new BrushObject();
                                p.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(p);
                                p.Initial();
                                p.LoadXML(child);
                                p.DrawObject();
                            }
                            else
                            {
                                pV2 = new BrushObjectV2();
                                pV2.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(pV2);
                                pV2.Initial();
                                pV2.LoadXML(child);
                                pV2.DrawObject();
                            }
                            break;
                        case "PictureObject":
                            if (!Config.OverPage)
                            {
                                p = new PictureObject();
                                p.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(p);
                                p.Initial();
                                p.LoadXML(child);
                                p.DrawObject();
                            }
                            else
                            {
                                pV2 = new PictureObjectV2();
                                pV2.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(pV2);
                                pV2.Initial();
                                pV2.LoadXML(child);
                                pV2.DrawObject();
                            }
                            break;
                        case "VideoObject":
                            if (!Config.OverPage)
                            {
                                p = new VideoObject();
                                p.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(p);
                                p.Initial();
                                p.LoadXML(child);
                                p.DrawObject();
                            }
                            else
                            {
                                pV2 = new VideoObjectV2();
                                pV2.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(pV2);
                                pV2.Initial();
                                pV2.LoadXML(child);
                                pV2.DrawObject();
                            }
                            break;
                        case "AttachmentObject":
                            if (!Config.OverPage)
                            {
                                p = new AttachmentObject();
                                p.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(p);
                                // Attachments run LoadXML before Initial, unlike the other types.
                                // The V1 attachment never calls DrawObject here.
                                p.LoadXML(child);
                                p.Initial();
                            }
                            else
                            {
                                pV2 = new AttachmentObjectV2();
                                pV2.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(pV2);
                                pV2.LoadXML(child);
                                pV2.Initial();
                                pV2.DrawObject();
                            }

                            break;
                        case "AnimationPictureObject":
                            if (!Config.OverPage)
                            {
                                p = new AnimationPictureObject();
                                p.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(p);
                                p.Initial();
                                p.LoadXML(child);
                                p.DrawObject();
                            }
                            else
                            {
                                pV2 = new AnimationPictureObjectV2();
                                pV2.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(pV2);
                                pV2.Initial();
                                pV2.LoadXML(child);
                                pV2.DrawObject();
                            }
                            break;
                        default:
                            break;
                    }


                    // Z-index, the priority handler and the permissions apply only to V1 objects.
                    // V2 objects keep whatever they set themselves.
                    if (p != null)
                    {
                        // Removing the handler before adding it keeps exactly one subscription
                        // even if this runs twice for the same object.
                        p.GetPriorityEvent -= new EventHandler(ChangeObjectPriority);
                        p.GetPriorityEvent += new EventHandler(ChangeObjectPriority);
                        System.Windows.Controls.Canvas.SetZIndex(p, 2000);
                        //2015.01.26 new objs permissions
                        p.IsChangeable = true;
                        p.IsEraseable = true;
                        p.IsMoveable = true;
                        p.IsSizeable = true;
                        p.IsUserDrawing = true;
                    }

    

                }
            }
            catch (Exception error)
            {
               MessageBox.Show(Localization.ErrorLoadingFileErr);
            }

            // This runs even after a load error. It moves the stored bounds to the origin and
            // shifts whiteboard objects by the old bounds location.
            initialScaling(_Bounds.Width, _Bounds.Height, 0);
        }

        public virtual void ChangeObjectPriority(object sender, EventArgs e)
        {
            // Only V1 objects pass this check. Any other sender is ignored.
            var obj = sender as WhiteboardObjectBase;

            if (obj != null)
            {
                PlayFunction.ChangeObjectPriority(this, obj);
            }
        }

        /// <summary>
        /// Removing before adding leaves at most one MouseEnter handler however often it is called
        /// with true.
        /// </summary>
        public virtual void CombineMouseEvent(bool isDo)
        {
            if (isDo)
            {
                this.MouseEnter -= new MouseEventHandler(OnMouseEnetr);
                this.MouseEnter += new MouseEventHandler(OnMouseEnetr);
            }
            else
            {
                this.MouseEnter -= new MouseEventHandler(OnMouseEnetr);
            }
        }

        public void DeleteAll()
        {
            // The loop runs backwards so removing an element doesn't shift the indexes still to be
            // visited. Only V2 whiteboard objects are deleted, and sections stay.
            for (int i = this.Children.Count - 1; i > -1; i--)
            {
                var obj = this.Children[i] as WhiteboardObjectBaseV2;

                if (obj != null)
                {
                    obj.Delete();
                    this.Children.Remove(obj);
                }
            }
        }

        public void EraseObject(Rect r)
        {
            for (int i = this.Children.Count - 1; i > -1; i--)
            {
                var obj = this.Children[i] as WhiteboardObjectBaseV2;

                if (obj != null)
                {
                    // Every V2 object for which GetUnion returns non-null for the rectangle is
                    // deleted and removed.
                    if (obj.GetUnion(r) != null)
                    {
                        obj.Delete();
                        this.Children.Remove(obj);
                    }
                }
            }
        }

        public virtual void ChangeBackgroundImage(System.Windows.Media.Imaging.BitmapImage newImage)
        {
            ImageBrush bg = new ImageBrush();
            bg.ImageSource = newImage;
            this.Background = bg;
        }

        public virtual void LoadMedia()
        {
            LoadBackground();

            foreach (UIElement child in this.Children)
            {
                ImageSection imgSect = child as ImageSection;
                if (imgSect != null)
                {
                    // GIF complete loading is turned off before every image load.
                    imgSect.CanLoadGifCompletely = false;
                    // Presentation2 uses loadimage. All other modes use LoadImageA.
                    if (PlayFunction.OpMode == OperationMode.Presentation2)
                        imgSect.loadimage();
                    else
                        imgSect.LoadImageA();
                }

                VideoSection vSection = child as VideoSection;
                if (vSection != null)//2014.5.2
                {
                    vSection.LoadVideo(false, "uri");
                    // hasVideo is only ever set true here and is not cleared by ReleaseMedia.
                    hasVideo = true;
                }

                FlashSection flashSection = child as FlashSection;
                if (flashSection != null)//2014.5.2
                {
                    flashSection.LoadImage();
                }

            }
            // hasLoadMedia tracks whether LoadMedia or ReleaseMedia ran last. It says nothing
            // about whether the loads finished.
            hasLoadMedia = true;
        }

        public virtual void ReleaseMedia()
        {
            ReleaseBackground();

            foreach (UIElement child in this.Children)
            {
                ImageSection imgSect = child as ImageSection;
                if (imgSect != null)
                {
                    imgSect.ReleaseImage();
                }

                VideoSection vSection = child as VideoSection;
                if (vSection != null)
                {
                    vSection.ReleaseVideo();
                }

                FlashSection flashSection = child as FlashSection;
                if (flashSection != null)
                {
                    flashSection.ReleaseImage();
                }

            }
            hasLoadMedia = false;
        }

        protected virtual void LoadBackground()
        {
            // The image returned by GetProjectImage replaces pic whatever it is. A null result
            // leaves a light gray background instead of an image.
            if (pic == null)
            {
                pic = new BitmapImage();
            }
            pic = PlayFunction.GetProjectImage(_BackgroundImage);
            if (pic != null)
            {
                // One ImageBrush instance is reused for every load.
                imageBrush.ImageSource = pic;
                this.Background = imageBrush;
            }
            else
            {
                this.Background = new SolidColorBrush(Colors.LightGray);
            }
        }

        protected virtual void ReleaseBackground()
        {
            if (pic != null)
            {
                // The source of the last loaded background image is cleared before the background
                // is removed. After a load that returned null, pic is null and only the background
                // is cleared.
                pic.UriSource = null;
            }
            this.Background = null;
        }
    }

}
