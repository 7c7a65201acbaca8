using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;
using System.Windows;
using eBook.Utility;

namespace eBook.Model
{
    /// <summary>
    /// Rectangle shape on the drawing board: wraps one Rectangle child and mirrors its position and
    /// size in _BoundaryPoint, which every other method reads back as the shape's bounds.
    /// </summary>
    public class RectangleObject : WhiteboardObjectBase, ISaveable, ICloneable, IDeleteable
    {

        /// <summary>
        /// Replaced, not reused, by DrawObject and Clone; the constructor that takes an XElement
        /// builds it only through DrawObject.
        /// </summary>
        private Rectangle obj;
        private string _BorderStyle;
        public string BorderStyle
        {
            get { return _BorderStyle; }
            set { _BorderStyle = value; }
        }

        private string _ShapeStyle;
        public string ShapeStyle
        {
            get { return _ShapeStyle; }
            set { _ShapeStyle = value; }
        }

        private string _BorderColor;
        public string BorderColor
        {
            get { return _BorderColor; }
            set { _BorderColor = value; }
        }

        private double _BorderWidth;
        public double BorderWidth
        {
            get { return _BorderWidth; }
            set { _BorderWidth = value; }
        }

        private int _RectangleOrderIndex;
        public int RectangleOrderIndex
        {
            get { return _RectangleOrderIndex; }
            set { _RectangleOrderIndex = value; }
        }
        /// <summary>
        /// 物件的邊界X
        /// </summary>
        public override double OBJ_X
        {
            get
            {
                return _BoundaryPoint.X;
            }
            set
            {
                // The stored bound and the Canvas.Left of the visual are set together so later
                // hit-tests and rescaling see the same value as the screen.
                _BoundaryPoint.X = value;
                obj.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
            }
        }
        /// <summary>
        /// 物件的邊界Y
        /// </summary>
        public override double OBJ_Y
        {
            get
            {
                return _BoundaryPoint.Y;
            }
            set
            {
                _BoundaryPoint.Y = value;
                obj.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
            }
        }
        /// <summary>
        /// 物件的邊界W
        /// </summary>
        public override double OBJ_W
        {
            get
            {
                return _BoundaryPoint.Width;
            }
            set
            {
                // Width is written to both the bound and the visual; updating only one would make
                // ReScaling start from a size that is not on screen.
                _BoundaryPoint.Width = value;
                obj.Width = _BoundaryPoint.Width;
            }
        }
        /// <summary>
        /// 物件的邊界height
        /// </summary>
        public override double OBJ_H
        {
            get
            {
                return _BoundaryPoint.Height;
            }
            set
            {
                _BoundaryPoint.Height = value;
                obj.Height = _BoundaryPoint.Height;
            }
        }

        public override double ClickedX
        {
            get { return Clicked_X; }
            set { Clicked_X = value; }
        }

        public override double ClickedY
        {
            get { return Clicked_Y; }
            set { Clicked_Y = value; }
        }

        private Boolean IsMouseDown = false;

        /// <summary>
        /// Leaves obj null; the caller must fill it, as Clone does, before any setter or
        /// DrawObject-dependent member is used.
        /// </summary>
        public RectangleObject()
            : base()
        {

        }
        // 新增的物件會呼叫這個function
        public RectangleObject(Rectangle rectangle)
        {
            obj = rectangle;
            obj.Stroke = new SolidColorBrush(Colors.Black);
            obj.StrokeThickness = 3;
            this.Children.Add(obj);

            _FormatterType = "RectangleObject";
            // The identifier hashes the type name plus the current time text, so two rectangles
            // made within the same clock tick get the same identifier.
            this._Identifier = MD5Core.GetHashString(_FormatterType + System.DateTime.Now.ToString());
            this._BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            this._ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            this._BorderColor = DrawingTool.ToArgb(Colors.Black).ToString();
            _BorderStyle = "Solid";
            // Border width lives in _PixelSize, which SaveObject writes as BorderWidth;
            // _BorderWidth is not set here.
            _PixelSize = 3;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_BorderStyle);

            this._Name = "RetangleObject-" + System.DateTime.Now.ToString();
            this._IsSelected = "0";
            this._LayerIndex = 1;
            this._OrderIndex = 1;
            this._Visible = "true";

            // Removing before adding keeps a single subscription even if this code runs twice for
            // the same instance.
            MouseEnter -= new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            MouseEnter += new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            MouseLeave -= new System.Windows.Input.MouseEventHandler(OnMouseLeave);
            MouseLeave += new System.Windows.Input.MouseEventHandler(OnMouseLeave);
        }

        // 場景物件重繪會呼叫這個function
        public RectangleObject(XElement el)
        {
            // Load must come first: DrawObject reads _BorderStyle, _BorderColor and BorderWidth
            // that LoadXML fills.
            LoadXML(el);
            DrawObject();
        }

        /// <summary>
        /// Builds the bounds from two drag points in any order. Example: p1 (50,40), p2 (20,70)
        /// gives left 20, top 40, width 30, height 30.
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
        /// Resizes from the grabbed edge or corner. originW/originH are the size at drag start and
        /// p2 - p1 is the drag offset, so dragging a top or left edge subtracts it and a right or
        /// bottom edge adds it. Example: Left with originW 100 and drag +30 gives width 70 and left
        /// at p2.X.
        /// </summary>
        public override void Resizing(Point p1, Point p2, Utility.PositionCorner corner, double originW, double originH)
        {
            double w = p2.X - p1.X;
            double h = p2.Y - p1.Y;
            // A side that would become 10 or less leaves the shape as it is; the bound is reset
            // from the visual so the two stay equal.
            double minSize = 10;
            double tempW, tempH;

            switch (corner)
            {
                case Utility.PositionCorner.Top:
                    tempH = originH - h;
                    // Only this edge moves the top, so the bottom stays fixed while height
                    // changes.
                    if (tempH <= minSize)
                    {
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        _BoundaryPoint.Height = tempH;
                        obj.Height = _BoundaryPoint.Height;
                        obj.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case Utility.PositionCorner.LeftTop:
                    tempW = originW - w;
                    tempH = originH - h;
                    // If either side would fall to the minimum, neither changes, so a corner drag
                    // never resizes just one side.
                    if (tempW <= minSize || tempH <= minSize) { _BoundaryPoint.Width = obj.Width; _BoundaryPoint.Height = obj.Height; }
                    else
                    {
                        _BoundaryPoint.Width = tempW;
                        _BoundaryPoint.Height = tempH;
                        obj.Width = _BoundaryPoint.Width;
                        obj.Height = _BoundaryPoint.Height;
                        obj.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                        obj.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case Utility.PositionCorner.Left:
                    tempW = originW - w;
                    if (tempW <= minSize) _BoundaryPoint.Width = obj.Width;
                    else
                    {
                        _BoundaryPoint.Width = tempW;
                        obj.Width = _BoundaryPoint.Width;
                        obj.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }
                    break;
                case Utility.PositionCorner.LeftDown:
                    tempW = originW - w;
                    // Width grows leftward, height downward, so only the left edge is moved.
                    tempH = originH + h;
                    if (tempW <= minSize || tempH <= minSize) { _BoundaryPoint.Width = obj.Width; _BoundaryPoint.Height = obj.Height; }
                    else
                    {
                        _BoundaryPoint.Width = tempW;
                        _BoundaryPoint.Height = tempH;
                        obj.Width = _BoundaryPoint.Width;
                        obj.Height = _BoundaryPoint.Height;
                        obj.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }
                    break;
                case Utility.PositionCorner.RightTop:
                    // Width grows rightward, height upward, so only the top edge is moved.
                    tempW = originW + w;
                    tempH = originH - h;
                    if (tempW <= minSize || tempH <= minSize) { _BoundaryPoint.Width = obj.Width; _BoundaryPoint.Height = obj.Height; }
                    else
                    {
                        _BoundaryPoint.Width = tempW;
                        _BoundaryPoint.Height = tempH;
                        obj.Width = _BoundaryPoint.Width;
                        obj.Height = _BoundaryPoint.Height;
                        obj.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case Utility.PositionCorner.Right:
                    tempW = originW + w;
                    if (tempW <= minSize) _BoundaryPoint.Width = obj.Width;
                    else
                    {
                        _BoundaryPoint.Width = tempW;
                        obj.Width = _BoundaryPoint.Width;
                    }
                    break;
                case Utility.PositionCorner.RightDown:
                    tempW = originW + w;
                    // The left-top point is anchored here; only the size changes.
                    tempH = originH + h;
                    if (tempW <= minSize || tempH <= minSize)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        _BoundaryPoint.Width = tempW;
                        _BoundaryPoint.Height = tempH;
                        obj.Width = _BoundaryPoint.Width;
                        obj.Height = _BoundaryPoint.Height;
                    }
                    break;
                case Utility.PositionCorner.Bottom:
                    tempH = originH + h;
                    if (tempH <= minSize)
                    {
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        _BoundaryPoint.Height = tempH;
                        obj.Height = _BoundaryPoint.Height;
                    }
                    break;
            }
        }

        public override void Initial()
        {
            base.Initial();

        }

        /// <summary>
        /// Keeps the shape at the same fraction of the page when the page is resized. Example: X
        /// 100 on a previous width of 800 becomes 125 on a new width of 1000. _InitialTargetSize
        /// must be non-zero; a zero gives infinite or NaN sizes.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            _ParentWidth = parentW;
            _ParentHeight = parentH;

            try
            {
                //return relative rate
                double rW = (Double)_BoundaryPoint.Width / (Double)_InitialTargetSize.Width;
                double rH = (Double)_BoundaryPoint.Height / (Double)_InitialTargetSize.Height;
                double rX = (Double)_BoundaryPoint.X / (Double)_InitialTargetSize.Width;
                double rY = (Double)_BoundaryPoint.Y / (Double)_InitialTargetSize.Height;

                // new width and height
                double neww = _ParentWidth * rW;
                double newh = _ParentHeight * rH;
                double newx = _ParentWidth * rX;
                double newy = _ParentHeight * rY;
                //set new width and height
                obj.Width = neww;
                obj.Height = newh;

                obj.SetValue(Canvas.LeftProperty, (Double)newx);
                obj.SetValue(Canvas.TopProperty, (Double)newy);
                //set initial target info
                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;


                // for caculate drawing tools
                _BoundaryPoint.X = newx;
                _BoundaryPoint.Y = newy;
                _BoundaryPoint.Width = neww;
                _BoundaryPoint.Height = newh;

            }
            catch (Exception)
            {
                throw;
            }
        }


        private void Mouse_Leave(object sender, System.Windows.Input.MouseEventArgs e)
        {

        }

        private void Mouse_Enter(object sender, System.Windows.Input.MouseEventArgs e)
        {

        }

        /// <summary>
        /// 解析Xml檔案，在xml檔案中提取出DrawObject物件
        /// </summary>
        /// <param name="el"></param>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            // BorderStyle, ShapeStyle, BorderColor and BorderWidth must be present; a missing one
            // throws. RectangleOrderIndex is optional and defaults to 0.
            _BorderStyle = el.Attribute("BorderStyle").Value;
            _ShapeStyle = el.Attribute("ShapeStyle").Value;
            _BorderColor = el.Attribute("BorderColor").Value;
            // Parsed with the current culture, so text saved under one decimal separator may not
            // read under another.
            _BorderWidth = (Double)double.Parse(el.Attribute("BorderWidth").Value);
            if (el.Attribute("RectangleOrderIndex") != null)
                _RectangleOrderIndex = int.Parse(el.Attribute("RectangleOrderIndex").Value);
            else
                _RectangleOrderIndex = 0;

            if (string.IsNullOrEmpty(_FormatterType))
            {
                _FormatterType = "RectangleObject";
            }
        }

        /// <summary>
        /// 物件初始化
        /// </summary>
        public override void DrawObject()
        {
            obj = new Rectangle();
            obj.Fill = new SolidColorBrush(Colors.Transparent);
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_BorderStyle);
            // With no stored colour the border is drawn red.
            if (_BorderColor != null)
                obj.Stroke = DrawingTool.ColorParser(_BorderColor);
            else
                obj.Stroke = new SolidColorBrush(Colors.Red);
            // Thickness comes from _BorderWidth, but SetBorderWidth changes only _PixelSize, so
            // the two can differ until the next load.
            obj.StrokeThickness = BorderWidth;
            this.Children.Add(obj);

            this.MouseEnter -= new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new System.Windows.Input.MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new System.Windows.Input.MouseEventHandler(OnMouseLeave);
        }


        private void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Enter passes this shape as sender and leave passes null, so the listener can tell
            // which shape, if any, is under the pointer.
            if (GetPriorityEvent != null)
            {
                GetPriorityEvent(this, EventArgs.Empty);
            }
        }

        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (GetPriorityEvent != null)
            {
                GetPriorityEvent(null, EventArgs.Empty);
            }
        }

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

        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            obj.Stroke = borderColor;
            _BorderColor = DrawingTool.ToArgb(borderColor.Color).ToString();
        }


        /// <summary>
        /// Mouse Enter or Leave Canvas Event of Expand or Shrink 針對object的背景顏色做設定
        /// </summary>
        /// <param name="isShow"></param>
        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow)
            {
                // The hover highlight is shown only when the shape can be sized, moved, erased or
                // changed.
                if ((_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable))
                {
                    obj.Fill = new SolidColorBrush(_BackupgroundColorWhenEnter);
                    // Opacity applies to the whole shape, so the border also fades while hovered;
                    // leaving restores 1.
                    obj.Opacity = 0.20;
                }

            }
            else
            {
                obj.Fill = new SolidColorBrush(Colors.Transparent);
                obj.Opacity = 1;
            }
        }

        /// <summary>
        /// Save--將現在這個小白板的物件轉成xml
        /// </summary>
        /// <returns></returns>
        public XElement SaveObject()
        {
            XElement xmlObj;

            xmlObj = new XElement("WhiteboardObject");

            SaveObjectBaseInfo(xmlObj);
            xmlObj.Add(new XAttribute("BorderStyle", _BorderStyle));
            // Always saved as "Rectangle", whatever _ShapeStyle holds.
            xmlObj.Add(new XAttribute("ShapeStyle", "Rectangle"));
            xmlObj.Add(new XAttribute("BorderColor", _BorderColor));
            // Border width is saved from _PixelSize, the field SetBorderWidth updates.
            xmlObj.Add(new XAttribute("BorderWidth", _PixelSize.ToString()));
            xmlObj.Add(new XAttribute("RectangleOrderIndex", _RectangleOrderIndex));

            return xmlObj;
        }

        /// <summary>
        /// The copy gets a fresh visual from DrawObject, so it shares no Rectangle with the
        /// original.
        /// </summary>
        public WhiteboardObjectBase Clone()
        {
            RectangleObject cloneObject = new RectangleObject();
            Clone(cloneObject);
            cloneObject.DrawObject();
            return cloneObject;
        }

        public void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {
            // A target that is not a RectangleObject is left untouched.
            RectangleObject cloneObject = whiteboardObjectBase as RectangleObject;

            if (cloneObject != null)
            {
                cloneObject.obj = new Rectangle();

                CloneProperties(cloneObject);
                cloneObject._BorderStyle = _BorderStyle;
                cloneObject._ShapeStyle = _ShapeStyle;
                cloneObject._BorderColor = _BorderColor;
                cloneObject._BorderWidth = _BorderWidth;
                cloneObject._RectangleOrderIndex = _RectangleOrderIndex;
            }
        }

        public override void MoveTo(double x, double y)
        {
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }

        public WhiteboardObjectBase GetUnion(Rect r)
        {
            Rect objRect;


            objRect = new Rect();
            objRect.Width = _BoundaryPoint.Width;
            objRect.Height = _BoundaryPoint.Height;
            objRect.X = _BoundaryPoint.X;
            objRect.Y = _BoundaryPoint.Y;
            // Intersect leaves an empty rect when the shapes do not overlap, so this returns the
            // shape only when it meets r.
            objRect.Intersect(r);

            if (!objRect.IsEmpty)
            {
                return this;
            }
            else
            {
                return null;
            }

        }

        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                obj.Stroke = new SolidColorBrush(Colors.Orange);
            }
            else
            {
                // Deselecting restores the stored colour, so any stroke set without SetBorderColor
                // is lost.
                obj.Stroke = DrawingTool.ColorParser(_BorderColor);
            }
        }





    }

}
