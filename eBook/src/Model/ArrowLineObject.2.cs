/*
 * Represents a straight arrow on a whiteboard as a LineArrow control plus a two-point path,
 * keeping the control, the bounds in _BoundaryPoint and the path in step. SetSize, Resizing and
 * SetProperties turn two points into a box anchored at the first point, flipped with a -1 scale on
 * each axis where the second point lies left of or above the first. ReScaling maps the path
 * proportionally when the parent resizes, and MoveTo shifts it. LoadXML and SaveObject read and
 * write the dash style and points as XML, and the property setters and Set methods raise
 * DirtyEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using WhiteBoard;
using eBook.Utility;
using System.Windows.Controls.Primitives;
using eBook.OperationService;
using System.ServiceModel;
using eBook.Resources;
using eBook.DB_operation;
using System.ServiceModel.Channels;
using eBook.EBOOK_FileService;
using Microsoft.Expression.Controls;
using Microsoft.Expression.Media;

namespace eBook.Model
{
    public class ArrowLineObject : WhiteboardObjectBase, ISaveable, ICloneable, IDeleteable
    {
        /// <summary>
        /// The drawn control. It is null after the parameterless constructor until DrawObject,
        /// Clone or ObjArrow supplies one, and the OBJ_ setters and styling methods all dereference
        /// it.
        /// </summary>
        protected LineArrow obj = null;
        /// <summary>
        /// The end points in canvas coordinates, with index 0 as the anchor the box is placed at.
        /// ShiftOBJ_X, ShiftOBJ_Y and ReScaling read indexes 0 and 1, so once filled the list needs
        /// two points.
        /// </summary>
        protected List<Point> linePath = new List<Point>();        
        /// <summary>
        /// The setter writes the bound and the control's Canvas.Left together, then raises
        /// DirtyEvent. The OBJ_Y, OBJ_W and OBJ_H setters follow the same pattern for top, width
        /// and height.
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
                obj.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }
        public override double OBJ_Y
        {
            get
            {
                return  _BoundaryPoint.Y;
            }
            set
            {
                _BoundaryPoint.Y = value;
                obj.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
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
                obj.Width = _BoundaryPoint.Width;
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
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
                obj.Height = _BoundaryPoint.Height;
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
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
        public List<Point> LinePath
        {
            get
            {
                return linePath;
            }
            set
            {
                linePath = value;
            }
        }
        public LineArrow ObjArrow
        {
            get
            {
                return obj;
            }
            set
            {
                obj = value;
            }
        }

        /// <summary>
        /// Setting this moves the whole line sideways so that its first point, which SetProperties
        /// keeps equal to the bound's X, lands on the new value. Example: the bound X is 50 and the
        /// points are at X 50 and 120. Setting 80 gives dX 30 and points at 80 and 150, and
        /// SetProperties then moves the control and the bounds to X 80.
        /// </summary>
        public double ShiftOBJ_X
        {
            get
            {
                return _BoundaryPoint.X;
            }
            set
            {
                double dX = value - _BoundaryPoint.X;//求偏移量               
                Point p1 = linePath[0];
                Point p2 = linePath[1];
                p1.X = p1.X + dX;
                p2.X = p2.X + dX;
                linePath[0] = p1;
                linePath[1] = p2;
                obj.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
                SetProperties(p1, p2);                
            }
        }

        /// <summary>
        /// The same shift as ShiftOBJ_X, but vertical and driven by the bound's Y.
        /// </summary>
        public double ShiftOBJ_Y
        {
            get
            {
                return _BoundaryPoint.Y;
            }
            set
            {
                double dY = value - _BoundaryPoint.Y;//求偏移量                              
                Point p1 = linePath[0];
                Point p2 = linePath[1];
                p1.Y = p1.Y + dY;
                p2.Y = p2.Y + dY;
                linePath[0] = p1;
                linePath[1] = p2;
                obj.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
                SetProperties(p1, p2);               
            }
        }
        /// <summary>
        /// _ScaleX and _ScaleY hold 1 or -1, the flip last applied by SetSize or SetProperties.
        /// Clone copies them.
        /// </summary>
        private double _ScaleX;
        public double pScaleX
        {
            get
            {
               return _ScaleX;
            }
            set
            {
                _ScaleX = value;                 
            }
        }
        private double _ScaleY;

        public double pScaleY
        {
            get
            {
                return _ScaleY;
            }
            set
            {
                _ScaleY = value;
            }
        }
        /// <summary>
        /// _LineDashStyle is the dash name given to PlayFunction.BorderStyleDefinition and saved as
        /// the DashStyle attribute.
        /// </summary>
        private string _LineDashStyle = "Solid";
        /// <summary>
        /// The last explicit stroke colour, which SetBackgroundColor falls back to.
        /// </summary>
        private Color _LineColor = Colors.Black;
        /// <summary>
        /// 无参构造函数
        /// </summary>
        public ArrowLineObject()
        {
        }
        /// <summary>
        /// 基本构造函数
        /// </summary>
        /// <param name="line">以线段控件为构造参数</param>
        public ArrowLineObject(LineArrow line)
        {
            // Styles the given control with a solid black 3-pixel stroke and sets the default
            // metadata. No points are added, so until SetSize fills linePath, ShiftOBJ_X and
            // ShiftOBJ_Y would index an empty list.
            obj = line;
            obj.Stroke = new SolidColorBrush(_LineColor);
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
            obj.StrokeThickness = 3;
            // Kept equal to the stroke thickness so that DrawObject and SetBackgroundColor reapply
            // the same width.
            this._PixelSize = 3;
            //因为是箭头 设置为0
            obj.BendAmount = 0;
            //设置箭头大小 默认为10
            obj.ArrowSize = 10;
            Children.Add(obj);
            _FormatterType = "ArrowLineObject";
            // Identifier hashes the type name with a new Guid, so each line gets its own value.
            _Identifier = MD5Core.GetHashString("ArrowLineObject" + System.Guid.NewGuid().ToString());
            _ForeColor = DrawingTool.ToArgb(Colors.Black).ToString();
            _LineDashStyle = "Solid";
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            // The name carries the current local time, so two lines made in the same second share
            // it; the Identifier is what tells them apart.
            _Name = "LineObject" + System.DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";
        }
        /// <summary>
        /// XML构造函数
        /// </summary>
        /// <param name="el"></param>
        /// 数据库对象属性赋值到LineObject新实例对象中，并通过数据驱动绘制LineObject新实例对象
        public ArrowLineObject(XElement el)
        {
            // Both loads run before DrawObject, because DrawObject styles the new control from the
            // fields they have just set.
            base.LoadXML(el);
            LoadXML(el);
            DrawObject();
        }
        /// <summary>
        /// 设置可编辑标记组件显示的座标标尺
        /// </summary> 
        public override void Initial()
        {
            base.Initial();
        }
        //计算缩放比例
        public override void ReScaling(double parentW, double parentH,
            double offsetX, double offsetY)
        {
            // Maps both points from the size stored in _InitialTargetSize to the new parent size,
            // so each point stays at the same fraction of the parent. Example: a stored width of
            // 800 and p1.X of 200 give a ratio of 0.25, so with parentW 1000, p1.X becomes 250.
            Initial();
            _ParentWidth = parentW;
            _ParentHeight = parentH;
            if (obj != null)
            {              
                // An empty path, as after XML with no points, skips the mapping but still updates
                // the stored size.
                if (linePath.Count>0)
                {
                    double ratioX,ratioY,pointX,pointY;
                    Point p1 = linePath[0];
                    Point p2 = linePath[1];

                    ratioX = p1.X / this._InitialTargetSize.Width;
                    ratioY = p1.Y / this._InitialTargetSize.Height;
                    pointX = _ParentWidth * ratioX;
                    pointY = _ParentHeight * ratioY;                   
                    p1 = new Point(pointX,pointY);//重置锚点1

                    ratioX = p2.X / this._InitialTargetSize.Width;
                    ratioY = p2.Y / this._InitialTargetSize.Height;
                    pointX = _ParentWidth * ratioX;
                    pointY = _ParentHeight * ratioY;
                    p2 = new Point(pointX, pointY);//重置锚点2

                    linePath[0] = p1;
                    linePath[1] = p2;

                    SetProperties(p1, p2);//设置对象约束属性
                    // Reapplies the arrow shape after the resize: a head at the end only, no bend,
                    // size 10.
                    obj.EndArrow = ArrowType.ArrowHead;
                    obj.StartArrow = ArrowType.NoArrow;
                    obj.ArrowSize = 10;
                    obj.BorderThickness = new Thickness(3);
                    obj.BendAmount = 0;
                    
                }

                // Stores the new size as the reference, so the next call scales relative to this
                // one rather than to the first size.
                this._InitialTargetSize.Width = parentW;
                this._InitialTargetSize.Height = parentH;
            }
        }
        /// <summary>
        /// 设置线段的坐标和大小
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        public override void SetSize(Point p1, Point p2)
        {
            // Builds the box from p1 with the absolute width and height, and flips it about its
            // top-left where p2 lies left of or above p1. Example: p1 (100,100) and p2 (40,130)
            // give width -60 and height 30. That means ScaleX -1 and ScaleY 1, and a 60 by 30
            // control at left 100 mirrored back to x 40.
            double width = p2.X - p1.X;
            double height = p2.Y - p1.Y;
            TransformGroup tfg = new TransformGroup();
            ScaleTransform scale = new ScaleTransform();
            tfg.Children.Add(scale);
            if (width < 0)
            {
                scale.ScaleX = -1;
                _ScaleX = -1;
            }
            else
            {
                scale.ScaleX = 1;
                _ScaleX = 1;
            }
            if (height < 0)
            {
                scale.ScaleY = -1;
                _ScaleY = -1;
            }
            else
            {
                scale.ScaleY = 1;
                _ScaleY = 1;
            }

            obj.Width = Math.Abs(width);

            obj.Height = Math.Abs(height);
            obj.SetValue(Canvas.LeftProperty, p1.X);
            obj.SetValue(Canvas.TopProperty, p1.Y);
            obj.RenderTransform = tfg;
            obj.RenderTransformOrigin = new Point(0, 0);
            // Each OBJ_ setter raises DirtyEvent on its own, so listeners get these four events in
            // addition to the one at the end.
            this.OBJ_X = p1.X;
            this.OBJ_Y = p1.Y;
            this.OBJ_W = obj.Width;
            this.OBJ_H = obj.Height;
            //设置面板属性
            linePath = new List<Point>();
            linePath.Add(p1);
            linePath.Add(new Point(p1.X + width, p1.Y + height));
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 设置约束属性
        /// </summary>
        /// <param name="p1">绘制点1</param>
        /// <param name="p2">绘制点2</param>
        private void SetProperties(Point p1, Point p2)
        {
            // Applies the same flip and box as SetSize but leaves linePath as it is, because its
            // callers have already written the new points.
            double width = p2.X - p1.X;
            double height = p2.Y - p1.Y;
            TransformGroup tfg = new TransformGroup();
            ScaleTransform scale = new ScaleTransform();
            tfg.Children.Add(scale);
            if (width < 0)
            {
                scale.ScaleX = -1;
                _ScaleX = -1;
            }
            else
            {
                scale.ScaleX = 1;
                _ScaleX = 1;
            }
            if (height < 0)
            {
                scale.ScaleY = -1;
                _ScaleY = -1;
            }
            else
            {
                scale.ScaleY = 1;
                _ScaleY = 1;
            }
            try
            {
                // Out-of-range points return early and leave the control and bounds as they were.
                // That happens when p1.X or p2.Y is 9999 or more, or when either X is 0 or less.
                if (p1.X >= 9999 || p2.Y >= 9999 || p1.X <= 0 || p2.X <= 0)
                {
                    return;
                }
                obj.Width = Math.Abs(width);
                obj.Height = Math.Abs(height);
                obj.SetValue(Canvas.LeftProperty, p1.X);
                obj.SetValue(Canvas.TopProperty, p1.Y);
                obj.RenderTransform = tfg;
                obj.RenderTransformOrigin = new Point(0, 0);
                this.OBJ_X = p1.X;
                this.OBJ_Y = p1.Y;
                this.OBJ_W = obj.Width;
                this.OBJ_H = obj.Height;

                _BoundaryPoint.X = this.OBJ_X;
                _BoundaryPoint.Y = this.OBJ_Y;
                _BoundaryPoint.Width = this.OBJ_W;
                _BoundaryPoint.Height = this.OBJ_H;
            }
            catch (Exception)
            {
                throw;
            }
          
        }
        /// <summary>
        /// 禁止缩放时候获取对象组件焦点
        /// </summary>
        /// <param name="originP1">记录点1</param>
        /// <param name="originP2">记录点2</param>
        /// <param name="mouseP">鼠标当前位置</param>
        /// <param name="corner">四个大小调整标记的其中一个点中心位置</param>
        /// <param name="p1Orp2">判断哪个控制点</param>
        public void Resizing(Point originP1, Point originP2, Point mouseP, PositionCorner corner, string p1Orp2)
        {
            // Moves the dragged end to the mouse and keeps the other end fixed, since origin +
            // (mouse - origin) is the mouse position; "p1" moves the first point and any other
            // value moves the second. Example: dragging p2 from (200,150) with the mouse at
            // (260,150) gives p2 (260,150), and SetSize redraws from the unchanged p1.
            double width = mouseP.X - originP1.X;
            double height = mouseP.Y - originP1.Y;
            double width2 = mouseP.X - originP2.X;
            double height2 = mouseP.Y - originP2.Y;
            double _minSize = 10;
            Point p1 = new Point();
            Point p2 = new Point();
            if (p1Orp2 == "p1")
            {
                p1.X = originP1.X + width;
                p1.Y = originP1.Y + height;
                p2 = originP2;
            }
            else
            {
                p1 = originP1;
                p2.X = originP2.X + width2;
                p2.Y = originP2.Y + height2;
            }
            SetSize(p1, p2);           
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 加载XML构造函数参数
        /// </summary>
        /// <param name="el"></param>
        public override void LoadXML(XElement el)
        {
            //注意  ，属性的位置要在绘制之前载入，绘制是局部局性的绘制，不对线段色大小，样式产生影响
            baseLoadXML(el);
            // DashStyle and a Points element are required; a missing one throws a
            // NullReferenceException.
            _LineDashStyle = el.Attribute("DashStyle").Value;
            IEnumerable<XElement> points = el.Element("Points").Elements("Point");
            Point p;
            // Points are appended to whatever linePath already holds, and each coordinate goes
            // through double.Parse, which follows the current culture.
            foreach (XElement xp in points)
            {
                p = new Point();
                p.X = double.Parse(xp.Attribute("X").Value);
                p.Y = double.Parse(xp.Attribute("Y").Value);
                linePath.Add(p);
            }
            // A missing formatter type falls back to this class's name.
            if (string.IsNullOrEmpty(_FormatterType))
            {
                _FormatterType = "ArrowLineObject";
            }
        }
        /// <summary>
        /// 在画布中绘制线段
        /// </summary>
        public override void DrawObject()
        {
            // Creates a new LineArrow and adds it to Children, styled from _ForeColor (red when it
            // is null), _PixelSize and _LineDashStyle. It sets no position or size; SetSize or
            // SetProperties applies those later.
            this.obj = new LineArrow();
            if (_ForeColor != null)
            {
                obj.Stroke = DrawingTool.ColorParser(_ForeColor);
                // _LineColor is kept in step so that SetBackgroundColor can fall back to it.
                _LineColor = DrawingTool.ColorParser(_ForeColor).Color;
            }
            else
            {
                obj.Stroke = new SolidColorBrush(Colors.Red);
            }
            obj.StrokeThickness = _PixelSize;
            this.Children.Add(obj);
            //设置线型
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
        }

        public override void SetBackgroundColor(bool isShow)
        {
            // When shown, the hover colour replaces the stroke only if the object can be sized,
            // moved, erased or changed. When hidden, the stroke goes back to _ForeColor, or to
            // _LineColor if _ForeColor parses to the same colour as ColorParser(0).
            if (isShow)
            {
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable)
                {
                    obj.Stroke = new SolidColorBrush(_BackupgroundColorWhenEnter);
                }
            }
            else
            {
                obj.Stroke = DrawingTool.ColorParser(_ForeColor);
                SolidColorBrush tmpSBrush = DrawingTool.ColorParser(_ForeColor);
                SolidColorBrush tmpSBrush2 = DrawingTool.ColorParser(0);
                if (tmpSBrush.Color == tmpSBrush2.Color)
                {
                    obj.Stroke = new SolidColorBrush(this._LineColor);
                }
            }
            // A zero thickness is reset to the default 3 before it is applied.
            if (_PixelSize == 0)
            {
                _PixelSize = 3;
            }
            obj.StrokeThickness = _PixelSize;

        }
        /// <summary>
        /// Stores the width, applies it, reapplies the dash pattern of the current style, and
        /// raises DirtyEvent.
        /// </summary>
        public override void SetBorderWidth(double w)
        {
            _PixelSize = w;
            obj.StrokeThickness = this._PixelSize;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        public override void SetBorderStyle(string borderStyle)
        {
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(borderStyle);
            // Kept so that SaveObject writes the style and DrawObject can restore it.
            _LineDashStyle = borderStyle;
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            obj.Stroke = borderColor;
            _LineColor = borderColor.Color;
            // The ARGB value is stored as text, the form that DrawObject, SetBackgroundColor and
            // SwitchSelectedStyle parse back.
            _ForeColor = DrawingTool.ToArgb(borderColor.Color).ToString();
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        //功能：保存一条线段笔记到数据库
        public XElement SaveObject()
        {
            // Writes the base info plus ShapeStyle, DashStyle and a Points child, and LoadXML
            // reads DashStyle and Points back. An empty path writes an empty Points element.
            XElement el = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(el);
            el.Add(new XAttribute("ShapeStyle", "ArrowLine"));
            el.Add(new XAttribute("DashStyle", _LineDashStyle));
            el.Add(SaveLinePath());
            return el;
        }

        public XElement SaveLinePath()
        {
            XElement el = new XElement("Points");
            if (LinePath.Count > 0)
            {
                foreach (Point xp in LinePath)
                {
                    XElement pointEl = new XElement("Point");
                    pointEl.Add(new XAttribute("X", xp.X));
                    pointEl.Add(new XAttribute("Y", xp.Y));
                    el.Add(pointEl);
                }
            }
            return el;
        }
        public WhiteboardObjectBase Clone()
        {
            // The parameterless constructor leaves obj null. Clone(ao) copies the state, and
            // DrawObject then gives the copy its own styled control.
            ArrowLineObject ao = new ArrowLineObject();
            this.Clone(ao);
            ao.DrawObject();
            return ao;
        }
        public void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {
            // An argument that is not an ArrowLineObject is left unchanged.
            ArrowLineObject ao = whiteboardObjectBase as ArrowLineObject;
            if (ao != null)
            {
                ao.obj = new LineArrow();
                this.CloneProperties(ao);
                ao.linePath = new List<Point>();
                // The clone gets its own copy of the path, so moving one line leaves the other's
                // points.
                ao.linePath = new List<Point>(this.LinePath);
                // The flip, dash style and colour are copied so the clone draws and saves the same
                // way.
                ao._ScaleX = this._ScaleX;
                ao._ScaleY = this._ScaleY;
                ao._LineDashStyle = _LineDashStyle;
                ao._LineColor = _LineColor;
            }
        }
        /// <summary>
        /// Shifts X first and then Y, each through SetProperties, so (x, y) becomes the first
        /// point's new position; both shifts need the two path points.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            this.ShiftOBJ_X = x;
            this.ShiftOBJ_Y = y;
        }
        /// <summary>
        /// 计算交集
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            // Returns this object when its bounds rectangle meets r, and null when Intersect
            // leaves it empty.
            Rect rect = new Rect();
            rect.Width = _BoundaryPoint.Width;
            rect.Height = _BoundaryPoint.Height;
            rect.X = _BoundaryPoint.X;
            rect.Y = _BoundaryPoint.Y;
            rect.Intersect(r);
            if (!rect.IsEmpty)
            {
                return this;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 显示选中对象
        /// </summary>
        /// <param name="isSelected">是否选中</param>
        public void SwitchSelectedStyle(bool isSelected)
        {
            // Selection shows an orange stroke; deselecting restores the parsed _ForeColor.
            if (isSelected)
            {
                obj.Stroke = new SolidColorBrush(Colors.Orange);
            }
            else
            {
                obj.Stroke = DrawingTool.ColorParser(_ForeColor);
            }
        }
    }
}
