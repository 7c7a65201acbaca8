/*
 * Implements a rectangular answer hotspot for a page: a click toggles a selection state, shows or
 * hides a tick image centred inside it, and adds or removes its Identifier under the current slice
 * index in PlayFunction.affectTable. An object is built either from an existing Rectangle or from
 * an XElement; on the XElement path LoadXML must run before DrawObject because drawing reads the
 * loaded border fields, and SaveObject writes the same attributes back. Geometry is held twice, in
 * _BoundaryPoint and in the Rectangle's size and Canvas position, and the position setters,
 * SetSize, Resizing and ReScaling write both. When imageSection is set, a click first checks its
 * page-wide counts and then reports a new selection to it through affectAction.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Shapes;
using eBook.Model.Object;
using eBook.Utility;
using System.Windows.Input;
using System.Xml.Linq;

namespace eBook.Model.Object 
{
    /// <summary>
    /// Invisible rectangular hotspot whose click toggles a hand marker and records the choice for
    /// the current page in PlayFunction.affectTable. The marker image is created by DrawObject, or
    /// on first use otherwise.
    /// </summary>
    public class AffectObject : WhiteboardObjectBase, ISaveable, ICloneable, IDeleteable
    {
        /// <summary>
        /// The drawn hotspot. It is null after the parameterless constructor until DrawObject
        /// creates it, so the OBJ_ setters and the border setters need one of the other
        /// constructors or DrawObject to have run first.
        /// </summary>
        Rectangle obj;
        private string _BorderStyle;
        private string _ShapeStyle;
        private string _BorderColor;
        private double _BorderWidth;
        private int _RectangleOrderIndex;
        /// <summary>
        /// Stored and saved, but never applied to the rectangle's Fill in this class; LoadXML falls
        /// back to the transparent ARGB string when the attribute is absent.
        /// </summary>
        private string _Brush = string.Empty;
        private bool IsMouseDown = false;
        /// <summary>
        /// Read from and written to the AffectValue attribute; it stays empty when the loaded
        /// element has no such attribute.
        /// </summary>
        public String AffectValue = string.Empty;
        /// <summary>
        /// Click toggle state, separate from the editor selection that SwitchSelectedStyle shows;
        /// it alone decides whether the hand marker is visible.
        /// </summary>
        private bool _isSelected = false;

        public string BorderStyle
        {
            get { return _BorderStyle; }
            set { _BorderStyle = value; }
        }
        public string ShapeStyle
        {
            get { return _ShapeStyle; }
            set { _ShapeStyle = value; }
        }
        public string BorderColor
        {
            get { return _BorderColor; }
            set { _BorderColor = value; }
        }
        public string Brush
        {
            get { return _Brush; }
            set { _Brush = value; }
        }
        public double BorderWidth
        {
            get { return _BorderWidth; }
            set { _BorderWidth = value; }
        }
        public int RectangleOrderIndex
        {
            get { return _RectangleOrderIndex; }
            set { _RectangleOrderIndex = value; }
        }

        /// <summary>
        /// Each position and size setter writes _BoundaryPoint and the rectangle together, so saved
        /// bounds and the drawn shape stay aligned; none of them moves the hand marker.
        /// </summary>
        public override double OBJ_X
        {
            get
            { return _BoundaryPoint.X; }
            set
            {
                _BoundaryPoint.X = value;
                obj.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
            }
        }
        public override double OBJ_Y
        {
            get
            { return _BoundaryPoint.Y; }
            set
            {
                _BoundaryPoint.Y = value;
                obj.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
            }
        }
        public override double OBJ_W
        {
            get
            { return _BoundaryPoint.Width; }
            set
            {
                _BoundaryPoint.Width = value;
                obj.Width = _BoundaryPoint.Width;
            }
        }
        public override double OBJ_H
        {
            get
            { return _BoundaryPoint.Height; }
            set
            {
                _BoundaryPoint.Height = value;
                obj.Height = _BoundaryPoint.Height;
            }
        }

        public override double ClickedX
        {
            get
            {
                return Clicked_X;
            }
            set
            {
                Clicked_X = value;
            }
        }
        public override double ClickedY
        {
            get
            {
                return Clicked_Y;
            }
            set
            {
                Clicked_Y = value;
            }
        }

        /// <summary>
        /// Tick marker image, created by DrawObject or lazily by UpdateImageHand, and shown only
        /// while isSelected is true.
        /// </summary>
        Image imgHand;
        /// <summary>
        /// Page-level coordinator assigned from outside; when it is null, a click only toggles this
        /// object and updates the table.
        /// </summary>
        public ImageSection imageSection;
        public bool isSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
            }
        }

        public AffectObject()
        {

        }
        /// <summary>
        /// Builds a new hotspot around an existing rectangle with default metadata. No marker image
        /// is created here; UpdateImageHand creates it on the first click.
        /// </summary>
        public AffectObject(Rectangle rectangle)
        {
            obj = rectangle;
            obj.Stroke = new SolidColorBrush(Colors.Black);
            obj.StrokeThickness = 3;
            this.Children.Add(obj);

            //設定物件基本資訊
            _FormatterType = "AffectObject";
            // The identifier is an MD5 hash of the type name plus a new Guid, and it is
            // the key used in the affect table.
            _Identifier = MD5Core.GetHashString(new StringBuilder("AffectObject").Append(System.Guid.NewGuid().ToString()).ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _BorderColor = DrawingTool.ToArgb(Colors.Black).ToString();
            this._BorderStyle = "Solid";
            _PixelSize = 3.0d;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_BorderStyle);
            _Name = "AffectObject-" + System.DateTime.Now.ToString();
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";

            //設定事件處理

            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
            this.MouseLeftButtonDown += new MouseButtonEventHandler(AffectObject_MouseLeftButtonDown);
            this.MouseLeftButtonUp += new MouseButtonEventHandler(AffectObject_MouseLeftButtonUp);

        }

        void AffectObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (imageSection != null)
            {
                // When every affect object on the page is already selected, for example 3 of 3,
                // the page state is cleared before this object toggles; a page count of 0 skips
                // the check. The toggle below then reads isSelected as it stands after that call.
                Int32 num =  imageSection.getPageAffectCount();
                if (num != 0)
                {
                    Int32 num2 = imageSection.getCurrentSelectedAffectObjectCount();
                    if (num2 == num)
                    {
                        imageSection.clearAffectedObjectState();
                    }
                }
            }
            // Selecting adds the Identifier under the current slice index string and then notifies
            // imageSection; deselecting only removes the entry and sends no notification.
            if (isSelected)
            {
                isSelected = false;
                PlayFunction.affectTable.removeFromClickAffectList(PlayFunction.CalvaVo.CurrentProjectSliceIndex.ToString(), this.Identifier);
            }
            else
            {
                isSelected = true;
                PlayFunction.affectTable.addToClickAffectList(PlayFunction.CalvaVo.CurrentProjectSliceIndex.ToString(), this.Identifier);
                this.checkAction();
            }
            UpdateImageHand();
            // Marking the release handled stops it from reaching handlers on parent elements.
            e.Handled = true;
        }

        public void checkAction()
        {
            if (imageSection != null)
                imageSection.affectAction(this);
        }
                
        void AffectObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the press as well keeps it from reaching parent handlers, so the release
            // above is the only click action.
            e.Handled = true;
        }

        /// <summary>
        /// Clears the toggle and hides the marker without touching affectTable, so any table entry
        /// for this object is left as it is.
        /// </summary>
        public void reset() {
            isSelected = false;
            UpdateImageHand();
        }

        /// <summary>
        /// Requires imgHand, which only CreateImageObject creates. On an object built with the
        /// Rectangle constructor it is created here on first use.
        /// </summary>
        public void UpdateImageHand() {
            if (imgHand == null)
                CreateImageObject();
            if (isSelected)
                imgHand.Visibility = System.Windows.Visibility.Visible;
            else
            {
                imgHand.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Sizes the marker to 30% of each bound, clamps each side to 25..40 pixels, squares it
        /// using the smaller side and centres it in the bounds. Example: bounds 200x60 at (10,20)
        /// give 60x18, which clamps to 40x25 and squares to 25x25, placed at (97.5, 37.5).
        /// </summary>
        private void AdjustTickAndHandPos()
        {
            double newX = 0;
            double newY = 0;

            double newWidth = 0;
            double newHeight = 0;

            newWidth = (double)(this._BoundaryPoint.Width * 0.3);
            newHeight = (double)(this._BoundaryPoint.Height * 0.3);


            if (newWidth < 25)
            {
                newWidth = 25;
            }
            if (newHeight < 25)
            {
                newHeight = 25;
            }

            if (newWidth > 40)
            {
                newWidth = 40;
            }
            if (newHeight > 40)
            {
                newHeight = 40;
            }

            // Clamping runs before squaring, so the final side is the smaller clamped value and
            // always stays within 25..40.
            if (newWidth < newHeight)
            {
                newHeight = newWidth;
            }
            if (newHeight < newWidth)
            {
                newWidth = newHeight;
            }

            newX = this._BoundaryPoint.X + this._BoundaryPoint.Width / 2.0 - newWidth / 2.0;
            newY = this._BoundaryPoint.Y + this._BoundaryPoint.Height / 2.0 - newHeight / 2.0;


            imgHand.SetValue(Canvas.LeftProperty, newX);
            imgHand.SetValue(Canvas.TopProperty, newY);
            imgHand.Width = newWidth;
            imgHand.Height = newHeight;
        }

        /// <summary>
        /// The image starts collapsed and is placed from _BoundaryPoint as it is at this moment;
        /// after that, only ReScaling repositions it.
        /// </summary>
        private void CreateImageObject()
        {
            // Relative pack URI naming an image resource inside the eBook assembly.
            string file = "/eBook;component/Images/AnswerHook.png";
            imgHand = new System.Windows.Controls.Image();
            string uri = file;
            BitmapImage myBitmapImage = new BitmapImage(new Uri(uri, UriKind.Relative));
            imgHand.Source = myBitmapImage;
            imgHand.Opacity = 1;
            
            this.Children.Add(imgHand);

            imgHand.Visibility = System.Windows.Visibility.Collapsed;
            AdjustTickAndHandPos();
        }

        /// <summary>
        /// LoadXML fills the border fields that DrawObject reads, so this order is required. This
        /// path attaches no click handlers; Initial adds them.
        /// </summary>
        public AffectObject(XElement el)
        {
            LoadXML(el);
            DrawObject();
        }

        /// <summary>
        /// Normalises two drag points taken in either direction into a rectangle with positive
        /// size. Example: p1 (100,50) and p2 (40,80) give left 40, width 60, top 50, height 30.
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            double w = p2.X - p1.X;
            double h = p2.Y - p1.Y;

            if (w < 0)
            {
                obj.SetValue(Canvas.LeftProperty, p2.X);
                _BoundaryPoint.X = p2.X;

                obj.Width = Math.Abs(p2.X - p1.X);
                _BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }
            else
            {
                obj.SetValue(Canvas.LeftProperty, p1.X);
                _BoundaryPoint.X = p1.X;
                obj.Width = Math.Abs(p2.X - p1.X);
                _BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }
            if (h < 0)
            {
                obj.SetValue(Canvas.TopProperty, p2.Y);
                _BoundaryPoint.Y = p2.Y;
                obj.Height = Math.Abs(p2.Y - p1.Y);
                _BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y);
            }
            else
            {
                obj.SetValue(Canvas.TopProperty, p1.Y);
                _BoundaryPoint.Y = p1.Y;
                obj.Height = Math.Abs(p2.Y - p1.Y);
                _BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y);
            }
        }
        /// <summary>
        /// Moves the edges named by corner by the drag delta from p1 to p2. Top and left edges
        /// shrink the size by the delta and snap their position to p2; right and bottom edges grow
        /// it. A result of 10 or less is refused: the bounds are reset to the rectangle's current
        /// size and nothing moves. Example: Left with originW 100 and dx 30 gives width 70 at p2.X,
        /// while dx 95 gives 5 and is ignored.
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;

            double newW;
            double newH;

            double min_limit = 10;

            switch (corner)
            {
                case PositionCorner.Top:
                    {
                        newH = originH - dy;
                        if (newH <= min_limit)
                        { _BoundaryPoint.Height = obj.Height; }
                        else
                        {
                            _BoundaryPoint.Height = newH;
                            obj.Height = _BoundaryPoint.Height;

                            obj.SetValue(Canvas.TopProperty, p2.Y);
                            _BoundaryPoint.Y = p2.Y;
                        }

                    }
                    break;
                case PositionCorner.LeftTop:
                    {
                        newW = originW - dx;
                        newH = originH - dy;

                        // For corner handles both dimensions must pass the limit; if either is too
                        // small, the whole step is dropped.
                        if (newW <= min_limit || newH <= min_limit)
                        {
                            _BoundaryPoint.Width = obj.Width;
                            _BoundaryPoint.Height = obj.Height;
                        }
                        else
                        {
                            _BoundaryPoint.Width = newW;
                            _BoundaryPoint.Height = newH;


                            obj.Width = _BoundaryPoint.Width;
                            obj.Height = _BoundaryPoint.Height;

                            obj.SetValue(Canvas.LeftProperty, p2.X);
                            _BoundaryPoint.X = p2.X;

                            obj.SetValue(Canvas.TopProperty, p2.Y);
                            _BoundaryPoint.Y = p2.Y;
                        }

                    }
                    break;
                case PositionCorner.Left:
                    {
                        newW = originW - dx;
                        if (newW <= min_limit)
                        { _BoundaryPoint.Width = obj.Width; }
                        else
                        {
                            _BoundaryPoint.Width = newW;
                            obj.Width = _BoundaryPoint.Width;
                            obj.SetValue(Canvas.LeftProperty, p2.X);
                            _BoundaryPoint.X = p2.X;
                        }


                    }
                    break;
                // LeftDown moves only the X position and RightTop only the Y position, because the
                // other edge of each pair is the one that grows from the fixed origin.
                case PositionCorner.LeftDown:
                    {
                        newW = originW - dx;
                        newH = originH + dy;
                        if (newW <= min_limit || newH <= min_limit)
                        {
                            _BoundaryPoint.Width = obj.Width;
                            _BoundaryPoint.Height = obj.Height;
                        }
                        else
                        {
                            _BoundaryPoint.Width = newW;
                            _BoundaryPoint.Height = newH;

                            
                            obj.Width = _BoundaryPoint.Width;
                            obj.Height = _BoundaryPoint.Height;

                            obj.SetValue(Canvas.LeftProperty, p2.X);
                            _BoundaryPoint.X = p2.X;
                        }

                    }
                    break;
                case PositionCorner.RightTop:
                    {
                        newW = originW + dx;
                        newH = originH - dy;

                        if (newW <= min_limit || newH <= min_limit)
                        {
                            _BoundaryPoint.Width = obj.Width;
                            _BoundaryPoint.Height = obj.Height;
                        }
                        else
                        {
                            _BoundaryPoint.Width = newW;
                            _BoundaryPoint.Height = newH;


                            obj.Width = _BoundaryPoint.Width;
                            obj.Height = _BoundaryPoint.Height;

                            obj.SetValue(Canvas.TopProperty, p2.Y);
                            _BoundaryPoint.Y = p2.Y;
                        }
                    }
                    break;
                case PositionCorner.Right:
                    {
                        newW = originW + dx;
                        if (newW <= min_limit)
                        { _BoundaryPoint.Width = obj.Width; }
                        else
                        {
                            _BoundaryPoint.Width = newW;
                            obj.Width = _BoundaryPoint.Width;
                        }

                    }
                    break;
                case PositionCorner.RightDown:
                    {
                        newW = originW + dx;
                        newH = originH + dy;
                        if (newW <= min_limit || newH <= min_limit)
                        {
                            _BoundaryPoint.Width = obj.Width;
                            _BoundaryPoint.Height = obj.Height;
                        }
                        else
                        {
                            _BoundaryPoint.Width = newW;
                            _BoundaryPoint.Height = newH;
                            obj.Width = _BoundaryPoint.Width;
                            obj.Height = _BoundaryPoint.Height;
                        }
                    }
                    break;
                case PositionCorner.Bottom:
                    {
                        newH = originH + dy;
                        if (newH <= min_limit)
                        {
                            _BoundaryPoint.Height = obj.Height;
                        }
                        else
                        {
                            _BoundaryPoint.Height = newH;
                            obj.Height = _BoundaryPoint.Height;
                        }
                    }
                    break;

            }
        }
        /// <summary>
        /// Adds the click handlers for objects not built with the Rectangle constructor, such as
        /// those loaded from XML.
        /// </summary>
        public override void Initial()
        {
            base.Initial();
            this.MouseLeftButtonDown += new MouseButtonEventHandler(AffectObject_MouseLeftButtonDown);
            this.MouseLeftButtonUp += new MouseButtonEventHandler(AffectObject_MouseLeftButtonUp);

        }

        /// <summary>
        /// Scales the bounds by the ratio of the new parent size to _InitialTargetSize, then stores
        /// the new size so the next call scales from here. Example: X 100 and W 200 against width
        /// 800, with parent 1200, give ratios 0.125 and 0.25, so X becomes 150 and W becomes 300.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            try
            {
                this._ParentWidth = parentW;
                this._ParentHeight = parentH;

                // Double division does not throw, so a zero _InitialTargetSize yields infinite or
                // NaN bounds rather than an exception.
                double ratioW = _BoundaryPoint.Width / _InitialTargetSize.Width;
                double ratioH = _BoundaryPoint.Height / _InitialTargetSize.Height;

                double ratioX = _BoundaryPoint.X / _InitialTargetSize.Width;
                double ratioY = _BoundaryPoint.Y / _InitialTargetSize.Height;

                double newW = _ParentWidth * ratioW;
                double newH = _ParentHeight * ratioH;
                double newX = _ParentWidth * ratioX;
                double newY = _ParentHeight * ratioY;

                obj.Width = newW;
                obj.Height = newH;
                obj.SetValue(Canvas.LeftProperty, newX);
                obj.SetValue(Canvas.TopProperty, newY);

                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;

                _BoundaryPoint.X = newX;
                _BoundaryPoint.Y = newY;
                _BoundaryPoint.Width = newW;
                _BoundaryPoint.Height = newH;

                // The marker is repositioned only if it already exists; otherwise
                // CreateImageObject places it from these new bounds when it is created later.
                if (imgHand != null)
                    AdjustTickAndHandPos();
            }
            catch (Exception)
            {
                throw;
            }

        }

        void Mouse_Leave(object sender, MouseEventArgs e)
        {
        }

        void Mouse_Enter(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// The four border attributes are required: a missing one makes Attribute return null, and
        /// reading Value then throws. RectangleOrderIndex, AffectValue and Brush are optional.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            _BorderStyle = el.Attribute("BorderStyle").Value;
            _ShapeStyle = el.Attribute("ShapeStyle").Value;
            _BorderColor = el.Attribute("BorderColor").Value;
            // Parsed with PlayFunction.CurrentCultureInfo, so the decimal separator follows that
            // culture rather than the thread's current one.
            _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value,PlayFunction.CurrentCultureInfo);

            if (el.Attribute("RectangleOrderIndex") != null)
                _RectangleOrderIndex = int.Parse(el.Attribute("RectangleOrderIndex").Value, PlayFunction.CurrentCultureInfo);
            else
                _RectangleOrderIndex = 0;

            // An element whose base info gives no formatter type is treated as a RectangleObject.
            if (String.IsNullOrEmpty(_FormatterType))
            {
                _FormatterType = "RectangleObject";
            }

            if (el.Attribute("AffectValue") != null)
                AffectValue = el.Attribute("AffectValue").Value;
            this._Brush = el.Attribute("Brush") != null ? el.Attribute("Brush").Value : DrawingTool.ToArgb(Colors.Transparent).ToString();
            
        }

        public override void DrawObject()
        {
            // Builds a fresh rectangle from the loaded fields and then creates the marker image,
            // so loaded objects have the marker from the start.
            obj = new Rectangle();
            obj.Fill = new SolidColorBrush( Colors.Transparent);
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_BorderStyle);
            if (_BorderColor != null)
                obj.Stroke = DrawingTool.ColorParser(_BorderColor);
            else
                obj.Stroke = new SolidColorBrush(Colors.Red);

            // This replaces whatever the branch above chose, so after DrawObject the outline is
            // always transparent until SetBorderColor or SwitchSelectedStyle assigns a stroke.
            obj.Stroke = new SolidColorBrush(Colors.Transparent);

            obj.StrokeThickness = this.BorderWidth;

            this.Children.Add(obj);
            CreateImageObject();
        }

        /// <summary>
        /// Raises GetPriorityEvent with this object as sender on enter and with null on leave, so a
        /// listener can tell which hotspot is under the pointer, or that none is.
        /// </summary>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {

            if (GetPriorityEvent != null)
            {
                GetPriorityEvent(this, EventArgs.Empty);
            }


        }
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {

            if (GetPriorityEvent != null)
            {
                GetPriorityEvent(null, EventArgs.Empty);
            }



        }
        /// <summary>
        /// Stores the width in _PixelSize, which SaveObject writes as BorderWidth; LoadXML reads
        /// that attribute into _BorderWidth, and DrawObject uses _BorderWidth.
        /// </summary>
        public override void SetBorderWidth(double w)
        {
			_PixelSize = w;
            obj.StrokeThickness = _PixelSize;
        }
        public override void SetBorderStyle(string borderStyle)
        {
            _BorderStyle = borderStyle;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_BorderStyle);
        }
        /// <summary>
        /// The colour is kept as its ARGB string so that SaveObject and SwitchSelectedStyle can
        /// restore it.
        /// </summary>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            obj.Stroke = borderColor;
            _BorderColor = DrawingTool.ToArgb(borderColor.Color).ToString();
        }
        /// <summary>
        /// The translucent highlight appears only when the object is sizeable, moveable, erasable
        /// or changeable; hiding always restores a transparent, fully opaque fill.
        /// </summary>
        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow)
            {
				if(_IsSizeable||_IsMoveable||_IsEraseable||_IsChangeable)
				{
					obj.Fill = new SolidColorBrush(this._BackupgroundColorWhenEnter);
                    obj.Opacity = 0.2;
				}
            }
            else
            {
                obj.Fill = new SolidColorBrush(Colors.Transparent);
                obj.Opacity = 1;
            }
        }

        /// <summary>
        /// XAttribute rejects null values, so _BorderStyle and _BorderColor must be set before
        /// saving; the two optional strings fall back to empty. ShapeStyle is written as Rectangle
        /// whatever _ShapeStyle holds.
        /// </summary>
        public XElement SaveObject()
        {
            XElement OBJ = new XElement("WhiteboardObject");
            //將物件基本資訊寫出XML
            SaveObjectBaseInfo(OBJ);
            //將物件特徵寫出XML 
            OBJ.Add(new XAttribute("BorderStyle", _BorderStyle));
            OBJ.Add(new XAttribute("ShapeStyle", "Rectangle"));
            OBJ.Add(new XAttribute("BorderColor", _BorderColor));
            OBJ.Add(new XAttribute("BorderWidth", _PixelSize.ToString()));
            OBJ.Add(new XAttribute("RectangleOrderIndex", _RectangleOrderIndex));
            OBJ.Add(new XAttribute("AffectValue", AffectValue ?? string.Empty));
            OBJ.Add(new XAttribute("Brush", _Brush ?? string.Empty));
            return OBJ;
        }

        /// <summary>
        /// Returns a RectangleObject, not an AffectObject. The overload below only casts its
        /// argument, so the copy is drawn from the state a RectangleObject starts with.
        /// </summary>
        public WhiteboardObjectBase Clone()
        {
            RectangleObject r = new RectangleObject();
            this.Clone(r);
            r.DrawObject();
            return r;
        }
        public void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {
            RectangleObject tmp = whiteboardObjectBase as RectangleObject;
        }
        /// <summary>
        /// Goes through the OBJ_X and OBJ_Y setters, so the bounds and the rectangle's Canvas
        /// position move together.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            OBJ_X = x;
            OBJ_Y = y;

        }

        /// <summary>
        /// Returns this object when its bounds overlap r, and null otherwise. Rect.Intersect turns
        /// a touch along an edge into a zero-size rectangle that is not Empty, so touching counts
        /// as a hit.
        /// </summary>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            Rect r1;
            r1 = new Rect();
            r1.Width = this._BoundaryPoint.Width;
            r1.Height = this._BoundaryPoint.Height;
            r1.X = this._BoundaryPoint.X;
            r1.Y = this._BoundaryPoint.Y;
            r1.Intersect(r);
            if (r1.IsEmpty == false)
            {
                return this;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The parameter hides the isSelected property and refers to editor selection: the outline
        /// is orange while selected, and otherwise the stored border colour is parsed back into a
        /// brush.
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                this.obj.Stroke = new SolidColorBrush(Colors.Orange);
            }
            else
            {
                this.obj.Stroke = DrawingTool.ColorParser(this._BorderColor);
            }
        }
    }
}
