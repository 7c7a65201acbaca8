/*
 * Wraps a WPF Rectangle as a whiteboard object and keeps a logical bounding box (_BoundaryPoint)
 * in step with the shape's Canvas.Left, Canvas.Top, Width and Height. An instance is built in one
 * of three ways. Interactive drawing passes an existing Rectangle and gets default styling.
 * Loading from XML runs LoadXML and then DrawObject. Cloning uses the parameterless constructor,
 * then Clone(to) and DrawObject. Drawing and editing go through SetSize, Resizing, MoveTo,
 * ReScaling and the border setters, and SaveObject writes the state back as XML. Every member that
 * touches obj needs it to be non-null, so in the clone path DrawObject must run before any of
 * them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;
using System.Windows.Ink;
using System.Linq;
using eBook.Utility;

namespace eBook.Model
{
    public partial class RectangleObject : WhiteboardObjectBase, ISaveable, ICloneable, IDeleteable
    {
        /// <summary>
        /// The rendered shape. It stays null after the parameterless constructor until Clone(to) or
        /// DrawObject assigns it, and every OBJ_* setter and Set* method dereferences it.
        /// </summary>
        Rectangle obj;

        #region Property

        private string _BorderStyle;
        /// <summary>
        /// 外框樣式(Solid…等)
        /// </summary>
        public string BorderStyle { get { return _BorderStyle; } set { _BorderStyle = value; } }


        private string _ShapeStyle;
        /// <summary>
        /// 圖形種類(Ellipse…等)
        /// </summary>
        public string ShapeStyle { get { return _ShapeStyle; } set { _ShapeStyle = value; } }


        private string _BorderColor;
        /// <summary>
        /// 外框顏色
        /// </summary>
        public string BorderColor { get { return _BorderColor; } set { _BorderColor = value; } }


        /// <summary>
        /// Starts as an empty string, not null. It is only used as the fill when _ShapeStyle is
        /// "FillRectangle". LoadXML replaces a missing attribute with the transparent ARGB string.
        /// </summary>
        private string _Brush = string.Empty;
        /// <summary>
        /// 填滿圖片顏色字串(主為Color的ARGB值轉換成字串作儲存)
        /// </summary>
        public string Brush { get { return _Brush; } set { _Brush = value; } }


        /// <summary>
        /// Read from XML and applied as StrokeThickness by DrawObject. SetBorderWidth changes
        /// _PixelSize instead, and SaveObject writes _PixelSize, not this field, as the BorderWidth
        /// attribute.
        /// </summary>
        private double _BorderWidth;
        /// <summary>
        /// 外框寬度
        /// </summary>
        public double BorderWidth { get { return _BorderWidth; } set { _BorderWidth = value; } }


        /// <summary>
        /// LoadXML falls back to 0 when the attribute is absent. Clone copies it and SaveObject
        /// writes it back.
        /// </summary>
        int _RectangleOrderIndex;
        public int RectangleOrderIndex { get { return _RectangleOrderIndex; } set { _RectangleOrderIndex = value; } }

        #endregion


        #region IObjectSource 成員
        /// <summary>
        /// The getter reads only the bounding box. The setter writes both the box and Canvas.Left
        /// so the two stay equal, and it applies no clamping.
        /// </summary>
        public override double OBJ_X
        {
            get
            {
                return this._BoundaryPoint.X;
            }
            set
            {
                this._BoundaryPoint.X = value;
                obj.SetValue(Canvas.LeftProperty, this._BoundaryPoint.X);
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
                obj.SetValue(Canvas.TopProperty, this._BoundaryPoint.Y);
            }
        }

        /// <summary>
        /// Same pattern as the position setters: the box width and the shape width are set
        /// together, and nothing checks that the value is positive.
        /// </summary>
        public override double OBJ_W
        {
            get
            {
                return this._BoundaryPoint.Width;
            }
            set
            {
                this._BoundaryPoint.Width = value;
                obj.Width = this._BoundaryPoint.Width;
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
                obj.Height = this._BoundaryPoint.Height;
            }
        }

        /// <summary>
        /// Pass-through to the base Clicked_X and Clicked_Y fields. No shape state is involved.
        /// </summary>
        public override double ClickedX { get { return this.Clicked_X; } set { this.Clicked_X = value; } }
        public override double ClickedY { get { return this.Clicked_Y; } set { this.Clicked_Y = value; } }


        #endregion



        #region Constructor

        public RectangleObject()
            : base()
        {

        }

        /// <summary>
        /// Drawing path. The given Rectangle becomes this object's child with a black 3-pixel
        /// stroke. _PixelSize is set to the same 3, so SaveObject records 3 as BorderWidth.
        /// _ShapeStyle stays null (saved as "Rectangle") and _Brush stays empty.
        /// </summary>
        public RectangleObject(Rectangle rectangle)
            : base()
        {
            this.obj = rectangle;
            this.obj.Stroke = new SolidColorBrush(Colors.Black);
            this.obj.StrokeThickness = 3;
            this.Children.Add(this.obj);

            base._FormatterType = "RectangleObject";
            // The identifier is built from the type name and a new Guid.
            base._Identifier = MD5Core.GetHashString("RectangleObject" + Guid.NewGuid().ToString());
            // Colours are stored as ARGB strings rather than brushes, the same form that
            // DrawingTool.ColorParser turns back into brushes elsewhere.
            base._BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            base._ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            this._BorderColor = DrawingTool.ToArgb(Colors.Black).ToString();
            this._BorderStyle = "Solid";
            base._PixelSize = 3;
            // Turns the "Solid" style name into the dash pattern so the stored name and the
            // visible stroke agree from the start.
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(this._BorderStyle);
            base._Name = "RetangleObject-" + DateTime.Now.ToString();
            base._IsSelected = "0";
            base._LayerIndex = 1;
            base._OrderIndex = 1;
            base._Visible = "true";


            // Removing before adding leaves exactly one subscription even if these handlers were
            // attached already, because delegates with the same target and method compare equal.
            base.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            base.MouseEnter += new MouseEventHandler(OnMouseEnter);
            base.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            base.MouseLeave += new MouseEventHandler(OnMouseLeave);
        }

        /// <summary>
        /// Loading path. LoadXML must run first, because DrawObject reads _ShapeStyle, _Brush,
        /// _BorderStyle, _BorderColor and BorderWidth to build the shape.
        /// </summary>
        public RectangleObject(XElement el)
        {
            LoadXML(el);

            DrawObject();
        }

        #endregion


        #region Public Member

        /// <summary>
        /// 設定形狀的起點與終點座標值
        /// </summary>
        /// <param name="p1">Endpoint1</param>
        /// <param name="p2">Endpoint2</param>
        public override void SetSize(Point p1, Point p2)
        {
            // Normalises two drag points into a top-left corner plus a non-negative size, whatever
            // the drag direction. Example: p1=(100,50), p2=(40,80) gives width -60, so Left=40 and
            // Width=60, and height 30, so Top=50 and Height=30. A zero delta takes the else branch
            // with size 0.
            double width = p2.X - p1.X;
            double height = p2.Y - p1.Y;

            if (width < 0)
            {
                this.obj.SetValue(Canvas.LeftProperty, p2.X);
                this._BoundaryPoint.X = p2.X;
                this.obj.Width = Math.Abs(p2.X - p1.X);
                this._BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }
            else
            {
                this.obj.SetValue(Canvas.LeftProperty, p1.X);
                this._BoundaryPoint.X = p1.X;
                this.obj.Width = Math.Abs(p2.X - p1.X);
                this._BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }

            if (height < 0)
            {
                this.obj.SetValue(Canvas.TopProperty, p2.Y);
                this._BoundaryPoint.Y = p2.Y;
                this.obj.Height = Math.Abs(p2.Y - p1.Y);
                this._BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y);
            }
            else
            {
                this.obj.SetValue(Canvas.TopProperty, p1.Y);
                this._BoundaryPoint.Y = p1.Y;
                this.obj.Height = Math.Abs(p2.Y - p1.Y);
                this._BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y);
            }
        }

        /// <summary>
        /// 更新內部狀態
        /// </summary>
        /// <param name="p1">起點座標</param>
        /// <param name="p2">終點座標</param>
        /// <param name="corner">正在調整方位</param>
        public override void Resizing(Point p1, Point p2, eBook.Utility.PositionCorner corner, double originW, double originH)
        {
            // width and height are the drag deltas p2 minus p1. Handles on the left or top edge
            // subtract the delta from the original size and move that edge to p2. Right and bottom
            // handles add the delta and leave the position alone. Example with the Left handle:
            // originW=200, p1.X=100, p2.X=130 gives newWidth=170 and Left=130.
            double width = p2.X - p1.X;
            double height = p2.Y - p1.Y;
            // A new size equal to or below 10 is rejected. The box is then reset from the shape's
            // current size and position stays unchanged, so the object stops at its last accepted
            // size.
            double MINsize = 10;
            double newWidth, newHeight;

            // A corner value with no case here leaves both the shape and the box unchanged.
            switch (corner)
            {
                case eBook.Utility.PositionCorner.Top:
                    newHeight = originH - height;

                    if (newHeight <= MINsize)
                    {
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Height = newHeight;
                        this.obj.Height = this._BoundaryPoint.Height;

                        this.obj.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case eBook.Utility.PositionCorner.LeftTop:
                    newWidth = originW - width;
                    newHeight = originH - height;

                    // Corner handles need both dimensions above the minimum. If either fails,
                    // neither width nor height changes.
                    if (newWidth <= MINsize || newHeight <= MINsize)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = newWidth;
                        this._BoundaryPoint.Height = newHeight;
                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.Height = this._BoundaryPoint.Height;

                        this.obj.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                        this.obj.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case eBook.Utility.PositionCorner.Left:
                    newWidth = originW - width;

                    if (newWidth <= MINsize)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = newWidth;
                        this.obj.Width = this._BoundaryPoint.Width;

                        this.obj.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                    }
                    break;
                // Bottom-left moves only the left edge. The bottom edge grows with the delta, so
                // Top is untouched.
                case eBook.Utility.PositionCorner.LeftDown:
                    newWidth = originW - width;
                    newHeight = originH + height;

                    if (newWidth <= MINsize || newHeight <= MINsize)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = newWidth;
                        this._BoundaryPoint.Height = newHeight;
                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.Height = this._BoundaryPoint.Height;

                        this.obj.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                    }
                    break;
                // Top-right moves only the top edge, because the right edge grows in place.
                case eBook.Utility.PositionCorner.RightTop:
                    newWidth = originW + width;
                    newHeight = originH - height;

                    if (newWidth <= MINsize || newHeight <= MINsize)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = newWidth;
                        this._BoundaryPoint.Height = newHeight;
                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.Height = this._BoundaryPoint.Height;

                        this.obj.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case eBook.Utility.PositionCorner.Right:
                    newWidth = originW + width;

                    if (newWidth <= MINsize)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = newWidth;
                        this.obj.Width = this._BoundaryPoint.Width;
                    }
                    break;
                case eBook.Utility.PositionCorner.RightDown:
                    newWidth = originW + width;
                    newHeight = originH + height;

                    if (newWidth <= MINsize || newHeight <= MINsize)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = newWidth;
                        this._BoundaryPoint.Height = newHeight;
                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.Height = this._BoundaryPoint.Height;
                    }
                    break;
                case eBook.Utility.PositionCorner.Bottom:
                    newHeight = originH + height;

                    if (newHeight <= MINsize)
                    {
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Height = newHeight;
                        this.obj.Height = this._BoundaryPoint.Height;
                    }
                    break;
            }
        }

        /// <summary>
        /// 使用初始資料重設相關變數值（應用於必須在播放中接收到聲音事件，需回到初始狀態）
        /// </summary>
        public override void Initial()
        {
            // Delegates entirely to the base reset. This class restores no extra state of its own.
            base.Initial();
        }

        /// <summary>
        /// 根據父物件大小相較於初始設定比例値做相應比例縮放
        /// </summary>
        /// <param name="parentW">父物件寬度</param>
        /// <param name="parentH">父物件高度</param>
        /// <param name="offsetX">父物件座標偏差</param>
        /// <param name="offsetY">父物件座標偏差</param>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            // Maps the current box from the coordinate space of _InitialTargetSize into the new
            // parent size by proportion. Example: X=50 and Width=100 in a reference width of 500,
            // with the parent now 1000, gives scaleX=0.2 and Width=200, and coorScalarX=0.1 and
            // X=100. Double division does not throw, so a zero reference size produces infinite or
            // NaN values.
            this._ParentWidth = parentW;
            this._ParentHeight = parentH;

            try
            {
                //依照與來源之比例値縮放光點
                double scaleX = _BoundaryPoint.Width / _InitialTargetSize.Width;
                double scaleY = _BoundaryPoint.Height / _InitialTargetSize.Height;
                //由比例値換算座標値
                double coorScalarX = _BoundaryPoint.X / _InitialTargetSize.Width;
                double coorScalarY = _BoundaryPoint.Y / _InitialTargetSize.Height;
                double _width = this._ParentWidth * scaleX;
                double _height = this._ParentHeight * scaleY;
                double _X = this._ParentWidth * coorScalarX;
                double _Y = this._ParentHeight * coorScalarY;

                //縮圖調整
                this.obj.Width = _width;
                this.obj.Height = _height;
                this.obj.SetValue(Canvas.LeftProperty, _X);
                this.obj.SetValue(Canvas.TopProperty, _Y);

                //位置轉換
                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;
                _BoundaryPoint.X = _X;
                _BoundaryPoint.Y = _Y;
                _BoundaryPoint.Width = _width;
                _BoundaryPoint.Height = _height;
            }
            catch (Exception)
            {
                throw;
            }
        }




        #endregion

        private void Mouse_Leave(object sender, MouseEventArgs e)
        {

        }

        private void Mouse_Enter(object sender, MouseEventArgs e)
        {

        }


        #region Private Member

        /// <summary>
        /// Base attributes load first. BorderStyle, ShapeStyle, BorderColor and BorderWidth are
        /// required, because a missing attribute makes Attribute() return null and reading .Value
        /// throws, which is rethrown unchanged. Numbers parse with PlayFunction.CurrentCultureInfo.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            base.baseLoadXML(el);

            try
            {
                this._BorderStyle = el.Attribute("BorderStyle").Value;
                this._ShapeStyle = el.Attribute("ShapeStyle").Value;
                this._BorderColor = el.Attribute("BorderColor").Value;
                this._BorderWidth = double.Parse(el.Attribute("BorderWidth").Value, PlayFunction.CurrentCultureInfo);
                if (el.Attribute("RectangleOrderIndex") != null)
                    this._RectangleOrderIndex = int.Parse(el.Attribute("RectangleOrderIndex").Value, PlayFunction.CurrentCultureInfo);
                else
                    this._RectangleOrderIndex = 0;

                // Fills in the type tag when the base loading left it empty.
                if (string.IsNullOrEmpty(this._FormatterType))
                {
                    this._FormatterType = "RectangleObject";
                }

                this._Brush = (el.Attribute("Brush") != null) ? el.Attribute("Brush").Value : DrawingTool.ToArgb(Colors.Transparent).ToString();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 繪出主體物件
        /// </summary>
        public override void DrawObject()
        {
            // Always creates a fresh Rectangle and adds it as a child. Calling it again adds
            // another child, and obj then refers only to the newest one.
            this.obj = new Rectangle();
            // Only the exact string "FillRectangle" uses the saved brush. Any other value, null
            // included, gives a transparent fill.
            if (this._ShapeStyle == "FillRectangle")
                this.obj.Fill = DrawingTool.ColorParser(Brush);
            else
                this.obj.Fill = new SolidColorBrush(Colors.Transparent);
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(this._BorderStyle);
            // A null border colour falls back to a red stroke.
            if (this._BorderColor != null)
                this.obj.Stroke = DrawingTool.ColorParser(this._BorderColor);
            else
                this.obj.Stroke = new SolidColorBrush(Colors.Red);
            // Uses the loaded BorderWidth value, not _PixelSize.
            this.obj.StrokeThickness = this.BorderWidth;
            this.Children.Add(this.obj);

            base.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            base.MouseEnter += new MouseEventHandler(OnMouseEnter);
            base.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            base.MouseLeave += new MouseEventHandler(OnMouseLeave);

        }

        /// <summary>
        /// 設定形狀的外框寬度
        /// </summary>
        /// <param name="w">寬度大小</param>
        public override void SetBorderWidth(double w)
        {
            // Updates _PixelSize, which SaveObject writes as BorderWidth, and the live stroke.
            // _BorderWidth is left unchanged.
            this._PixelSize = w;
            this.obj.StrokeThickness = _PixelSize;
        }

        /// <summary>
        /// 設定形狀的外框風格
        /// </summary>
        /// <param name="borderStyle">外框風格</param>
        public override void SetBorderStyle(string borderStyle)
        {
            // Keeps the stored style name and the visible dash pattern in step. SaveObject writes
            // the name.
            this._BorderStyle = borderStyle;
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(this._BorderStyle);
        }

        /// <summary>
        /// 設定形狀的外框顏色
        /// </summary>
        /// <param name="borderColor">外框顏色</param>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            // Stores the ARGB string form so that SwitchSelectedStyle and SaveObject can rebuild
            // or persist the colour later.
            this.obj.Stroke = borderColor;
            this._BorderColor = DrawingTool.ToArgb(borderColor.Color).ToString();
        }

        /// <summary>
        /// 顯示背景色
        /// </summary>
        /// <param name="isShow">是否顯示</param>
        public override void SetBackgroundColor(bool isShow)
        {
            // The highlight only appears when the object allows at least one kind of editing.
            // Opacity 0.2 dims the whole shape, stroke included. Turning it off restores the
            // style-based fill and full opacity whatever the flags are.
            if (isShow)
            {
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable)
                {
                    this.obj.Fill = new SolidColorBrush(this._BackupgroundColorWhenEnter);
                    this.obj.Opacity = 0.2;
                }
            }
            else
            {
                if (this._ShapeStyle == "FillRectangle")
                    this.obj.Fill = DrawingTool.ColorParser(Brush);
                else
                    this.obj.Fill = new SolidColorBrush(Colors.Transparent);
                this.obj.Opacity = 1;
            }
        }

        #endregion

        #region ISaveable 成員

        /// <summary>
        /// 包裝物件的所有屬性與狀態值，轉換成XML格式
        /// </summary>
        /// <returns></returns>
        public XElement SaveObject()
        {
            // The element is named WhiteboardObject, and the base attributes are written before
            // the rectangle-specific ones. _BorderStyle and _BorderColor must be non-null here,
            // since XAttribute rejects a null value. A null _ShapeStyle is written as "Rectangle".
            XElement element = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(element);
            element.Add(new XAttribute("BorderStyle", _BorderStyle));
            element.Add(new XAttribute("ShapeStyle", _ShapeStyle ?? "Rectangle"));
            element.Add(new XAttribute("Brush", _Brush));
            element.Add(new XAttribute("BorderColor", _BorderColor));
            element.Add(new XAttribute("BorderWidth", _PixelSize.ToString()));
            element.Add(new XAttribute("RectangleOrderIndex", _RectangleOrderIndex));

            return element;
        }

        #endregion

        #region ICloneable 成員

        /// <summary>
        /// The parameterless constructor creates no shape. Clone(to) copies the fields, then
        /// DrawObject builds the visible Rectangle from them, and that Rectangle is the only one
        /// added as a child.
        /// </summary>
        public WhiteboardObjectBase Clone()
        {
            RectangleObject newRect = new RectangleObject();
            this.Clone(newRect);
            newRect.DrawObject();
            return newRect;
        }

        /// <summary>
        /// A target that is not a RectangleObject is ignored without an error.
        /// </summary>
        public void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {
            RectangleObject to = whiteboardObjectBase as RectangleObject;

            if (to != null)
            {
                // Clone() later replaces this bare Rectangle with the one built by DrawObject.
                to.obj = new Rectangle();
                this.CloneProperties(to);
                to._BorderStyle = this._BorderStyle;
                to._ShapeStyle = this._ShapeStyle;
                to._BorderColor = this._BorderColor;
                to._Brush = this._Brush;
                // Copies the live stroke thickness rather than _BorderWidth, so a width changed
                // through SetBorderWidth carries over to the copy.
                to._BorderWidth = this.obj.StrokeThickness;
                to._RectangleOrderIndex = this._RectangleOrderIndex;
            }
        }

        #endregion

        #region IControl 成員

        /// <summary>
        /// 將物件移動到對應的座標
        /// </summary>
        /// <param name="x">橫坐標値</param>
        /// <param name="y">縱座標値</param>
        public override void MoveTo(double x, double y)
        {
            // Goes through the property setters so the box and the Canvas position both move. Size
            // is unchanged.
            OBJ_X = x;
            OBJ_Y = y;
        }

        #endregion


        #region IDeleteable 成員

        /// <summary>
        /// Returns this object when its box overlaps r, otherwise null. Rect.Intersect turns myRect
        /// into Rect.Empty only when there is no overlap at all. Boxes that just touch give a
        /// zero-size result that is not empty, so they count as a hit: (0,0,10,10) against
        /// (10,0,5,5) returns this.
        /// </summary>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            Rect myRect = new Rect();

            myRect.Width = this._BoundaryPoint.Width;
            myRect.Height = this._BoundaryPoint.Height;
            myRect.X = this._BoundaryPoint.X;
            myRect.Y = this._BoundaryPoint.Y;

            myRect.Intersect(r);

            if (!myRect.IsEmpty)
            {
                return this;
            }
            else
            {
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Selection replaces only the stroke, with orange. Deselecting rebuilds the stroke from
        /// the stored _BorderColor string, so a colour set through SetBorderColor survives
        /// selection.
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
