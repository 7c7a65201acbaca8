/*
 * Builds a keyboard practice page on a Canvas from XML. LoadXML reads the layout rectangles and
 * resource references. LoadWhiteboard and LoadWhiteboardObject then create the knob and
 * lightable-button children, and DrawObject adds the background image and a hidden hand hint
 * image. ReScaling sizes and places the section and its WhiteboardObjectBase children. ShowHand
 * records a button in _selectedButton, and later ReScaling calls read it to keep the hand hint
 * over that button. Three slice types named in _procedureSliceType skip child loading and get a
 * zero-size background.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using eBook.Utility;
using System.Collections.Generic;
using System.Windows.Resources;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace eBook.Model
{
    /// <summary>
    /// 第二章範例
    /// </summary>
    public class LightableKeyboardSection : Canvas
    {
        protected string _FormatterType;
        public string FormatterType
        {
            get { return _FormatterType; }
            set { _FormatterType = value; }
        }
        protected string _Identifier;
        public string Identifier
        {
            get { return _Identifier; }
            set { _Identifier = value; }
        }
        protected string _TargetType;
        public string TargetType
        {
            get { return _TargetType; }
            set { _TargetType = value; }
        }
        protected Rect _InitialBoundaryPoint;
        public Rect InitialBoundaryPoint
        {
            get { return _InitialBoundaryPoint; }
            set { _InitialBoundaryPoint = value; }
        }

        protected Rect _InitialTargetSize;
        public Rect InitialTargetSize
        {
            get { return _InitialTargetSize; }
            set { _InitialTargetSize = value; }
        }
        protected Rect _Bounds;
        public Rect Bounds
        {
            get { return _Bounds; }
            set { _Bounds = value; }
        }
        protected Point _Scale;
        public Point Scale
        {
            get { return _Scale; }
            set { _Scale = value; }
        }
        protected string _BackgroundImage;
        public string BackgroundImage
        {
            get { return _BackgroundImage; }
            set { _BackgroundImage = value; }
        }
        protected string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        protected string _Comment;
        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; }
        }
        protected string _AudioFileName;
        public string AudioFileName
        {
            get { return _AudioFileName; }
            set { _AudioFileName = value; }
        }
        protected string _AudioData;
        public string AudioData
        {
            get { return _AudioData; }
            set { _AudioData = value; }
        }


        protected string _ImageFileName;
        public string ImageFileName
        {
            get { return _ImageFileName; }
            set { _ImageFileName = value; }
        }
        protected string _Image;
        public string Image
        {
            get { return _Image; }
            set { _Image = value; }
        }

        protected string _ThumbnailImage;
        public string ThumbnailImage
        {
            get { return _ThumbnailImage; }
            set { _ThumbnailImage = value; }
        }

        protected MediaElement _ObjMedia;
        public MediaElement ObjMedia
        {
            get { return _ObjMedia; }
            set { _ObjMedia = value; }
        }
        /// <summary>
        /// In non-transform mode ReScaling stores the size it was given here; a subclass may also
        /// set these. Variable pages are stretched to this size.
        /// </summary>
        protected double _ParentWidth;
        protected double _ParentHeight;
        protected double _ParentX;
        protected double _ParentY;

        /// <summary>
        /// img is the background image, set in DrawObject only when a project image matches.
        /// imgHand is the hand hint, which DrawObject always creates.
        /// </summary>
        protected Image img = null;
        protected Image imgHand = null;

        /// <summary>
        /// Full type name of the owning procedure slice, compared as an exact string in ReScaling
        /// and LoadWhiteboardObject.
        /// </summary>
        protected string _procedureSliceType;

        /// <summary>
        /// 是否為變動大小的Page
        /// </summary>
        protected bool _isVariablePage = false;
        public bool IsVariablePage
        {
            get { return _isVariablePage; }
            set { _isVariablePage = value; }
        }

        /// <summary>
        /// The button last passed to ShowHand. It stays null until then; once it is set, ReScaling
        /// re-centres the hand over it.
        /// </summary>
        protected LightableKeyboardButtonObject _selectedButton;

        public LightableKeyboardSection()
        {
        }

        /// <summary>
        /// Only records the slice type. Nothing is loaded or drawn until LoadXML, LoadWhiteboard
        /// and DrawObject are called.
        /// </summary>
        public LightableKeyboardSection(string _sliceType)
        {
            _procedureSliceType = _sliceType;
        }


        /// <summary>
        /// Reads attributes only; children and images still need LoadWhiteboard and DrawObject.
        /// </summary>
        public LightableKeyboardSection(XElement el)
        {
            LoadXML(el);
        }


        public Image ImgHand
        {
            get { return imgHand; }
            set { imgHand = value; }
        }

        /// <summary>
        /// Copy of the XML InitialBoundaryPoint rectangle. ReScaling never writes to it, whereas
        /// the non-transform path overwrites _InitialBoundaryPoint.
        /// </summary>
        public Rect bound2 = new Rect();


        /// <summary>
        /// Two sizing modes. With Config.UsingTransform the width and height arguments are ignored
        /// and the XML bounds in bound2 are used, shifted by the parent DefaultMotherboard's
        /// Offset, so Parent must be a DefaultMotherboard. Otherwise the section is scaled from the
        /// ratios held in _InitialBoundaryPoint and _InitialTargetSize. DrawObject must run first,
        /// because img and imgHand are set only there (img only when the background image
        /// reference matches a project image).
        /// </summary>
        public virtual void ReScaling(double width, double height, bool hasTextSection, double offsetX, double offsetY)
        {
            double ww ;
            double hh ;
            double leftx ;
            double topy ;
            if (Config.UsingTransform)
            {
                ww = bound2.Width;
                hh = bound2.Height;
                // Subtracting the parent's Offset turns the XML position into a position inside
                // the parent, e.g. X 120 with Offset.X 20 places Left at 100.
                leftx = bound2.X - (Parent as DefaultMotherboard).Offset.X;
                topy = bound2.Y - (Parent as DefaultMotherboard).Offset.Y;
                // For these three slice types the section, its background image and the size
                // handed to the children all become 0 by 0.
                if (_procedureSliceType == "eBook.Model.FrameProcedureSlice" || _procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice" || _procedureSliceType == "eBook.Model.InteractiveProcedureSlice")
                {
                    ww = 0;
                    hh = 0;
                }
                if (img != null)
                {
                    img.Width = ww;
                    img.Height = hh;
                    // The background fills the section from its top-left corner.
                    img.SetValue(Canvas.LeftProperty, 0.00);
                    img.SetValue(Canvas.TopProperty, 0.00);
                }
                this.Width = ww;
                this.Height = hh;
                this.SetValue(Canvas.LeftProperty, leftx);
                this.SetValue(Canvas.TopProperty, topy);
                if (_selectedButton != null)
                {
                    double w1 = 0;
                    double h1 = 0;
                    double ox = 0;
                    double oy = 0;
                    w1 = 50;
                    h1 = 50;
                    // The hand is a 50 by 50 image. Its left edge sits 15 units left of the
                    // button's centre and its top at the centre, e.g. a button at (100,40) sized
                    // 60 by 20 gives (115,50).
                    ox = _selectedButton.BoundaryPoint.X + (_selectedButton.BoundaryPoint.Width / 2) - (w1 * 0.3);
                    oy = _selectedButton.BoundaryPoint.Y + (_selectedButton.BoundaryPoint.Height / 2);
                    SetHandImageProperty(ox, oy, w1, h1);
                }

                // Variable pages replace the size just set and cover the parent from (0,0). This
                // path does not set _ParentWidth, so it holds whatever an earlier non-transform
                // call or Initial left there.
                if (_isVariablePage)
                {
                    Width = _ParentWidth;
                    Height = _ParentHeight;
                    SetValue(Canvas.LeftProperty, 0.00);
                    SetValue(Canvas.TopProperty, 0.00);
                }

                // Children receive the section's own size, possibly zeroed above, not the width
                // and height arguments.
                foreach (UIElement obj in Children)
                {
                    if (obj is WhiteboardObjectBase)
                        (obj as WhiteboardObjectBase).ReScaling(ww, hh, offsetX, offsetY);
                }
            }
            else
            {
                // The incoming size is stored so that variable pages and later calls can use it.
                _ParentWidth = width;
                _ParentHeight = height;

                // A zero or negative size leaves everything unchanged, including the stored
                // ratios.
                if (_ParentWidth > 0 && _ParentHeight > 0)
                {
                    // Ratios come from the rectangle and target size of the previous call, or from
                    // the XML on the first call, e.g. a 200-wide box in an 800-wide target gives
                    // 0.25, so a new width of 1000 yields 250.
                    double WidthScale = _InitialBoundaryPoint.Width / _InitialTargetSize.Width;
                    double HeightScale = _InitialBoundaryPoint.Height / _InitialTargetSize.Height;
                    // The offset is added before dividing, so it is counted in the old target's
                    // units, e.g. X 100 with offset 0 in an 800 target at new width 1000 gives
                    // Left 125.
                    double XScale = (_InitialBoundaryPoint.X + offsetX) / _InitialTargetSize.Width;
                    double YScale = (_InitialBoundaryPoint.Y + offsetY) / _InitialTargetSize.Height;
                    ww = width * WidthScale;
                    hh = height * HeightScale;

                    this.Width = ww;
                    this.Height = hh;
                    leftx = _ParentWidth * XScale;
                    topy = _ParentHeight * YScale;
                    SetValue(Canvas.LeftProperty, leftx);
                    SetValue(Canvas.TopProperty, topy);
                    // Storing the new rectangle and size keeps the ratios constant, so the next
                    // call scales from the current layout rather than the XML. A non-zero offset
                    // is added anew on each call.
                    _InitialBoundaryPoint.Width = ww;
                    _InitialBoundaryPoint.Height = hh;
                    _InitialBoundaryPoint.X = leftx;
                    _InitialBoundaryPoint.Y = topy;
                    _InitialTargetSize.Width = width;
                    _InitialTargetSize.Height = height;

                    // Zeroing happens after the section's own size and the stored ratios are set,
                    // so only the background image and the children see 0 here.
                    if (_procedureSliceType == "eBook.Model.FrameProcedureSlice" || _procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice" || _procedureSliceType == "eBook.Model.InteractiveProcedureSlice")
                    {
                        ww = 0;
                        hh = 0;
                    }
                    if (img != null)
                    {
                        img.Width = ww;
                        img.Height = hh;
                        img.SetValue(Canvas.LeftProperty, 0.00);
                        img.SetValue(Canvas.TopProperty, 0.00);
                    }

                    foreach (UIElement obj in Children)
                    {
                        if (obj is WhiteboardObjectBase)
                            (obj as WhiteboardObjectBase).ReScaling(ww, hh, offsetX, offsetY);
                    }

                    if (_selectedButton != null)
                    {
                        double w2 = 0;
                        double h2 = 0;
                        double oX = 0;
                        double oY = 0;
                        w2 = 50;
                        h2 = 50;
                        oX = _selectedButton.BoundaryPoint.X + (_selectedButton.BoundaryPoint.Width / 2) - (w2 * 0.3);
                        oY = _selectedButton.BoundaryPoint.Y + (_selectedButton.BoundaryPoint.Height / 2);
                        SetHandImageProperty(oX, oY, w2, h2);
                    }

                    // Runs last, so a variable page always ends up filling the parent whatever was
                    // computed above.
                    if (_isVariablePage)
                    {
                        Width = _ParentWidth;
                        Height = _ParentHeight;
                        SetValue(Canvas.LeftProperty, 0.00);
                        SetValue(Canvas.TopProperty, 0.00);
                    }
                }
            }
        }


        /// <summary>
        /// Every attribute read here must exist, since Attribute returns null for a missing one and
        /// .Value then throws. Numbers are parsed with PlayFunction.CurrentCultureInfo, so the
        /// decimal separator follows that culture.
        /// </summary>
        public void LoadXML(XElement el)
        {
            _FormatterType = el.Attribute("FormatterType").Value;
            _Identifier = el.Attribute("Identifier").Value;
            _TargetType = el.Attribute("TargetType").Value;

            Rect aRect = new Rect();

            aRect.X = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Location.X").Value, PlayFunction.CurrentCultureInfo);
            aRect.Y = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Location.Y").Value, PlayFunction.CurrentCultureInfo);
            aRect.Width = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Size.Width").Value, PlayFunction.CurrentCultureInfo);
            aRect.Height = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Size.Height").Value, PlayFunction.CurrentCultureInfo);
            _InitialBoundaryPoint = aRect;
            // bound2 gets the same values. Rect is a struct, so later writes to
            // _InitialBoundaryPoint do not reach bound2.
            bound2 = aRect;

            // Only the size is read for the target; its X and Y stay 0.
            aRect = new Rect();
            aRect.Width = Double.Parse(el.Attribute("InitialTargetSize.Width").Value, PlayFunction.CurrentCultureInfo);
            aRect.Height = Double.Parse(el.Attribute("InitialTargetSize.Height").Value, PlayFunction.CurrentCultureInfo);
            _InitialTargetSize = aRect;

            aRect = new Rect();
            aRect.X = Double.Parse(el.Attribute("Bounds.Location.X").Value, PlayFunction.CurrentCultureInfo);
            aRect.Y = Double.Parse(el.Attribute("Bounds.Location.Y").Value, PlayFunction.CurrentCultureInfo);
            aRect.Width = Double.Parse(el.Attribute("Bounds.Size.Width").Value, PlayFunction.CurrentCultureInfo);
            aRect.Height = Double.Parse(el.Attribute("Bounds.Size.Height").Value, PlayFunction.CurrentCultureInfo);
            _Bounds = aRect;

            Point aPoint = new Point();
            aPoint.X = Double.Parse(el.Attribute("Scale.X").Value, PlayFunction.CurrentCultureInfo);
            aPoint.Y = Double.Parse(el.Attribute("Scale.Y").Value, PlayFunction.CurrentCultureInfo);
            _Scale = aPoint;

            _BackgroundImage = el.Attribute("BackgroundImage").Value;
            _Name = el.Attribute("Name").Value;
            _Comment = el.Attribute("Comment").Value;
            _AudioFileName = el.Attribute("AudioFileName").Value;
            _AudioData = el.Attribute("AudioData").Value;
            _ImageFileName = el.Attribute("ImageFileName").Value;
            _Image = el.Attribute("Image").Value;
        }

        public void LoadWhiteboard(XElement xElement)
        {
            // Expects a Whiteboard child holding a WhiteboardObjectList, and overwrites the
            // FormatterType and BackgroundImage that LoadXML read.
            XElement eleWbase = xElement.Element("Whiteboard");
            FormatterType = eleWbase.Attribute("FormatterType").Value;
            BackgroundImage = eleWbase.Attribute("BackgroundImage").Value;
            IEnumerable<XElement> elsWbObj = eleWbase.Element("WhiteboardObjectList").Elements("WhiteboardObject");
            LoadWhiteboardObject(elsWbObj);
        }

        public virtual void LoadWhiteboardObject(IEnumerable<XElement> eles)
        {
            // These slice types get no whiteboard children and also return before the transform
            // rescale at the end.
            if (_procedureSliceType == "eBook.Model.FrameProcedureSlice" || _procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice" || _procedureSliceType == "eBook.Model.InteractiveProcedureSlice")
                return;

            WhiteboardObjectBase aWhiteboard = null;
            // One exception ends the loop, so elements after the failing one are not created,
            // while objects created before it stay in Children.
            try
            {
                foreach (XElement el in eles)
                {
                    // Elements with any other formatter type are skipped. Both knob formatter
                    // names create the same KnobObject2.
                    switch (el.Attribute("FormatterType").Value)
                    {
                        case "Dorsatro.AddIns.Whiteboard.KnobObject2Formatter":
                        case "Dorsatro.AddIns.Whiteboard.KnobObjectFormatter":
                            aWhiteboard = new KnobObject2();
                            // Each object is added to Children before Initial, LoadXML and
                            // DrawObject run on it.
                            Children.Add(aWhiteboard);
                            (aWhiteboard as KnobObject2).Initial();
                            (aWhiteboard as KnobObject2).LoadXML(el);
                            (aWhiteboard as KnobObject2).DrawObject();
                            break;
                        case "Dorsatro.AddIns.Whiteboard.LightableKeyboardButtonObjectFormatter":
                            aWhiteboard = new LightableKeyboardButtonObject();
                            Children.Add(aWhiteboard);// 只先Add到Canvas裡面，之後再初始化佈局
                            (aWhiteboard as LightableKeyboardButtonObject).Initial();
                            (aWhiteboard as LightableKeyboardButtonObject).LoadXML(el);
                            (aWhiteboard as LightableKeyboardButtonObject).DrawObject();
                            break;
                    }
                }
            }
            catch (Exception o)
            {
                Utilities.Log(o.Message + o.StackTrace);
            }

            // Transform mode applies the layout immediately. The width and height passed are
            // ignored by that path, and Parent must be a DefaultMotherboard.
            if (Config.UsingTransform)
                ReScaling(bound2.Width, bound2.Height, (Parent as DefaultMotherboard).hasTextSection, 0.00, 0.00);
        }

        public virtual void DrawObject()
        {
            //draw background image
            string imageRef = _BackgroundImage.ToString().Replace("#Ref-", "");
            // The background reference has its "#Ref-" prefix removed before comparing. If several
            // project images match, each is added and img keeps the last one.
            foreach (ProjectImage pi in PlayFunction.ProjectImages)
            {
                if (pi.Identifier == imageRef)
                {
                    img = new Image();
                    img.Source = pi.BitmapImage;
                    img.Stretch = Stretch.Fill;
                    Children.Add(img);
                }
            }

            // The hand hint is a half-transparent packaged image, hidden until ShowHand and placed
            // above its siblings with ZIndex 2000.
            imgHand = new Image();
            string handRef = "/eBook;component/Images/handhints.png";
            Uri urihand = new Uri(handRef, UriKind.Relative);
            BitmapImage bi2 = new BitmapImage(urihand);
            imgHand.Source = bi2;
            imgHand.Opacity = 0.5;
            imgHand.Visibility = Visibility.Collapsed;
            Children.Add(imgHand);
            Canvas.SetZIndex(imgHand, 2000);
        }

        /// <summary>
        /// DrawObject must have run first, since imgHand is null before that.
        /// </summary>
        public virtual void SetHandImageProperty(double x, double y, double w, double h)
        {
            imgHand.SetValue(Canvas.LeftProperty, x);
            imgHand.SetValue(Canvas.TopProperty, y);
            imgHand.Width = w;
            imgHand.Height = h;
        }


        /// <summary>
        /// Buttons get ZIndex 10 and the hand 11, which draws the hand above every button and
        /// lowers it from the 2000 set in DrawObject. The hand is repositioned even when it is to
        /// be hidden, and the button is kept so ReScaling can move the hand with it.
        /// </summary>
        public virtual void ShowHand(LightableKeyboardButtonObject btn, bool canShowHandImage)
        {
            _selectedButton = btn;

            foreach (UIElement obj in Children)
            {
                LightableKeyboardButtonObject objButton = obj as LightableKeyboardButtonObject;
                if (objButton != null)
                {
                    Canvas.SetZIndex(objButton, 10);
                }
            }

            Canvas.SetZIndex(imgHand, 11);
            double w = 50;
            double h = 50;
            double x = btn.BoundaryPoint.X + (btn.BoundaryPoint.Width / 2) - (w * 0.3);
            double y = btn.BoundaryPoint.Y + (btn.BoundaryPoint.Height / 2);
            SetHandImageProperty(x, y, w, h);
            if (canShowHandImage)
            {
                imgHand.Visibility = Visibility.Visible;
            }
            else
            {
                imgHand.Visibility = Visibility.Collapsed;
            }

        }

    }
}
