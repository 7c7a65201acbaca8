/*
 * Models a straight whiteboard arrow whose two endpoints, kept in linePath, drive a LineArrow
 * shape placed on a Canvas. Geometry flows from the endpoints through SetSize or SetProperties,
 * which size the shape to the endpoints' bounding box, mirror it with a ±1 ScaleTransform when the
 * line runs left or up, and copy the box into _BoundaryPoint. Objects come either from a live
 * LineArrow with default styling or from XML, where LoadXML must run before DrawObject because
 * drawing reads the loaded colour, thickness and dash style. Most setters raise DirtyEvent so
 * listeners learn of unsaved changes, and SaveObject writes back the attributes that LoadXML
 * reads.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Microsoft.Expression.Controls;
using System.Collections.Generic;
using eBook.Utility;

using System.Xml.Linq;
using System.Windows.Controls;


namespace eBook.Model
{
    public class ArrowLineObject : WhiteboardObjectBase, ISaveable, ICloneable, IDeleteable
    {
        /// <summary>
        /// The drawn arrow; most members dereference it, so it must be set by a constructor,
        /// DrawObject or Clone before use.
        /// </summary>
        protected LineArrow obj = null;
        /// <summary>
        /// Endpoints in parent-canvas coordinates: index 0 is the tail and index 1 carries the
        /// arrowhead. Shifting, rescaling and DrawSomething all read both entries.
        /// </summary>
        protected List<Point> linePath = new List<Point>();
        
        private string _LineDashStyle = "Solid";
        private Color _LineColor = Colors.Black;
      

        /// <summary>
        /// Sign of the horizontal mirror applied to the arrow: -1 when the end point lies left of
        /// the start, otherwise 1. _ScaleY is the vertical counterpart.
        /// </summary>
        private double _ScaleX;
        private double _ScaleY;

        /// <summary>
        /// The OBJ_ setters move or resize only the bounding box and the shape; linePath is left as
        /// it is.
        /// </summary>
        public override double OBJ_X
        {
            get { return _BoundaryPoint.X; }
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
            get { return _BoundaryPoint.Y; }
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
            get { return _BoundaryPoint.Width; }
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
            get { return _BoundaryPoint.Height; }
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
            get { return Clicked_X; }
            set { Clicked_X = value; }
        }

        public override double ClickedY
        {
            get { return Clicked_Y; }
            set { Clicked_Y = value; }
        }
        public List<Point> LinePath
        {
            get { return linePath; }
            set { linePath = value; }
        }

        public LineArrow ObjArrow
        {
            get { return obj; }
            set { obj = value; }
        }

        /// <summary>
        /// Moves the whole line horizontally by the difference between the new value and the
        /// current box X. Example: box X 10 and endpoints at X 10 and 100; setting 50 gives a shift
        /// of 40, so the endpoints become 50 and 140. SetProperties then moves the shape to 50 and
        /// stores 50 as the box X.
        /// </summary>
        public double ShiftOBJ_X
        {
            get { return _BoundaryPoint.X; }
            set
            {
                double shiftX = value - _BoundaryPoint.X;
                Point p1 = linePath[0];
                Point p2 = linePath[1];
                p1.X = p1.X + shiftX;
                p2.X = p2.X + shiftX;
                linePath[0] = p1;
                linePath[1] = p2;
                obj.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
                SetProperties(p1, p2);
            }
        }

        /// <summary>
        /// Vertical counterpart of ShiftOBJ_X, using the same
        /// shift-both-endpoints-then-SetProperties sequence.
        /// </summary>
        public double ShiftOBJ_Y
        {
            get { return _BoundaryPoint.Y; }
            set
            {

                double shiftY = value - _BoundaryPoint.Y;
                Point p1 = linePath[0];
                Point p2 = linePath[1];
                p1.Y = p1.Y + shiftY;
                p2.Y = p2.Y + shiftY;
                linePath[0] = p1;
                linePath[1] = p2;
                obj.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
                SetProperties(p1, p2);
            }
        }



        public double pScaleX
        {
            get { return _ScaleX;}
            set { _ScaleX= value;}
        }

        public double pScaleY
        {
            get { return _ScaleY; }
            set { _ScaleY= value; }
        }


        public ArrowLineObject()
            : base()
        {


        }

        /// <summary>
        /// Wraps an existing LineArrow with defaults: a solid black stroke 3 px wide, no bend and
        /// arrow size 10. The identifier hashes the type name with a fresh GUID, so each instance
        /// gets its own id.
        /// </summary>
        public ArrowLineObject(Microsoft.Expression.Controls.LineArrow line)
        {
            obj = line;

            obj.Stroke = new SolidColorBrush(_LineColor);
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
            obj.StrokeThickness = 3;
            _PixelSize = 3;
            obj.BendAmount = 0.0;
            obj.ArrowSize = 10;
            this.Children.Add(obj);
            _FormatterType = "ArrowLineObject";
            _Identifier = MD5Core.GetHashString("ArrowLineObject" + Guid.NewGuid().ToString());
            _ForeColor = DrawingTool.ToArgb(Colors.Black).ToString();
            _LineDashStyle = "Solid";
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _Name = "LineObject" + DateTime.Now.ToString();
            _IsSelected = "0";

            this._LayerIndex = 1;
            this._OrderIndex = 1;
            _Visible = "true";
        }

        /// <summary>
        /// Order matters here: base and own LoadXML fill the colour, pixel size, dash style and
        /// points, and DrawObject then builds the shape from them.
        /// </summary>
        public ArrowLineObject(XElement el)
            : base()
        {
            base.LoadXML(el);

            LoadXML(el);
            DrawObject();
   

        }

        public override void Initial()
        {

            base.Initial();

        }

        /// <summary>
        /// Maps each endpoint proportionally from the previous target size to the new parent size.
        /// Example: point (200,100), previous size 800x600 and new parent 1600x1200 give (400,200).
        /// The target size is then updated, so the next call scales relative to this one. Both
        /// linePath entries are read once the list is non-empty.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            Initial();
            _ParentWidth = parentW;
            _ParentHeight = parentH;
            if (obj != null)
            {
                if (linePath.Count > 0)
                {
                    double percentX, percentY, calW, calH;

                    Point ptPath = linePath[0];
                    Point ptPath2 = linePath[1];

                    percentX = ptPath.X / _InitialTargetSize.Width;
                    percentY = ptPath.Y / _InitialTargetSize.Height;

                    calW = _ParentWidth * percentX;
                    calH = _ParentHeight * percentY;

                    ptPath = new Point(calW, calH);

                    percentX = ptPath2.X / _InitialTargetSize.Width;
                    percentY = ptPath2.Y / _InitialTargetSize.Height;

                    calW = _ParentWidth * percentX;
                    calH = _ParentHeight * percentY;

                    ptPath2 = new Point(calW, calH);

                    linePath[0] = ptPath;
                    linePath[1] = ptPath2;


                    SetProperties(ptPath, ptPath2);
                    obj.EndArrow = Microsoft.Expression.Media.ArrowType.Arrow;
                    obj.StartArrow = Microsoft.Expression.Media.ArrowType.NoArrow;
                    obj.ArrowSize = 10;
                    obj.BorderThickness = new Thickness(3);
                    obj.BendAmount = 0.0;

                }

                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;
            }
        }

        /// <summary>
        /// Repositions the shape from the stored endpoints and reapplies the arrow style: arrowhead
        /// at the end only, size 10 and no bend.
        /// </summary>
        public void DrawSomething()
        {
            Point p1 = linePath[0];
            Point p2 = linePath[1];

            SetProperties(p1, p2);
            obj.EndArrow = Microsoft.Expression.Media.ArrowType.Arrow;
            obj.StartArrow = Microsoft.Expression.Media.ArrowType.NoArrow;
            obj.ArrowSize = 10;
            obj.BorderThickness = new Thickness(3);
            obj.BendAmount = 0.0;

        }

        /// <summary>
        /// Sizes the shape to the endpoints' bounding box anchored at p1, and mirrors it around its
        /// top-left corner when the line runs left or up. Example: p1 (100,100) and p2 (40,160)
        /// give w = -60, so ScaleX = -1, Width = 60 and Left = 100; the flip makes the line extend
        /// left to x = 40. linePath is rebuilt as p1 and p1 + (w,h), which equals p2.
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            double w = p2.X - p1.X;
            double h = p2.Y - p1.Y;

            TransformGroup transformGroup = new TransformGroup();
            ScaleTransform scaleTransform = new ScaleTransform();
            transformGroup.Children.Add(scaleTransform);


            if (w < 0)
            {
                scaleTransform.ScaleX = -1;
                _ScaleX= -1;
            }
            else
            {
                scaleTransform.ScaleX = 1;
                _ScaleX = 1;
            }

            if (h < 0)
            {
                scaleTransform.ScaleY = -1;
                _ScaleY= -1;
            }
            else
            {
                scaleTransform.ScaleY = 1;
                _ScaleY = 1;
            }

            obj.Width = Math.Abs(w);
            obj.Height = Math.Abs(h);
            obj.SetValue(Canvas.LeftProperty, p1.X);
            obj.SetValue(Canvas.TopProperty, p1.Y);
            obj.RenderTransform = transformGroup;
            obj.RenderTransformOrigin = new Point(0, 0);


            // Each OBJ_ setter raises DirtyEvent on its own, so listeners are notified several
            // times per call.
            OBJ_X = p1.X;
            OBJ_Y = p1.Y;
            OBJ_W = obj.Width;
            OBJ_H = obj.Height;

            linePath = new List<Point>();
            linePath.Add(p1);
            linePath.Add(new Point(p1.X + w, p1.Y + h));
            

            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Same geometry as SetSize, but linePath is not rebuilt and DirtyEvent is not raised
        /// directly. The stored scale signs are updated before the range check.
        /// </summary>
        private void SetProperties(Point p1, Point p2)
        {
            double w = p2.X - p1.X;
            double h = p2.Y - p1.Y;

            TransformGroup transformGroup = new TransformGroup();
            ScaleTransform scaleTransform = new ScaleTransform();
            transformGroup.Children.Add(scaleTransform);


            if (w < 0)
            {
                scaleTransform.ScaleX = -1;
                _ScaleX= -1;
            }
            else
            {
                scaleTransform.ScaleX = 1;
                _ScaleX = 1;
            }

            if (h < 0)
            {
                scaleTransform.ScaleY = -1;
                _ScaleY = -1;
            }
            else
            {
                scaleTransform.ScaleY = 1;
                _ScaleY = 1;
            }

            try
            {
                // Leaves the shape and box unchanged when p1.X or p2.Y is 9999 or more, or when
                // either X is 0 or less.
                if (p1.X >= 9999 || p2.Y >= 9999 || p1.X <= 0 || p2.X <= 0)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                throw;
            }


            obj.Width = Math.Abs(w);
            obj.Height = Math.Abs(h);
            obj.SetValue(Canvas.LeftProperty, p1.X);
            obj.SetValue(Canvas.TopProperty, p1.Y);
            obj.RenderTransform = transformGroup;
            obj.RenderTransformOrigin = new Point(0, 0);

            OBJ_X = p1.X;
            OBJ_Y = p1.Y;
            OBJ_W = obj.Width;
            OBJ_H = obj.Height;

            //真正该做的是修改BoundaryPoint!
            _BoundaryPoint.X = OBJ_X;
            _BoundaryPoint.Y = OBJ_Y;
            _BoundaryPoint.Width = OBJ_W;
            _BoundaryPoint.Height = OBJ_H;
        }

        /// <summary>
        /// The chosen endpoint ends exactly at mouseP, because the difference added back equals
        /// mouseP minus the origin. Any p1Orp2 value other than "p1" moves p2, and SetSize then
        /// redraws the line.
        /// </summary>
        public void Resizing(Point originP1, Point originP2, Point mouseP, PositionCorner corner, string p1Orp2)
        {
            double p1XMoveDiff = mouseP.X - originP1.X;
            double p1YMoveDiff = mouseP.Y - originP1.Y;
            double p2XMoveDiff = mouseP.X - originP2.X;
            double p2YMoveDiff = mouseP.Y - originP2.Y;

            Point newP1 = new Point();
            Point newP2 = new Point();

            if (p1Orp2 == "p1")
            {
                newP1.X = originP1.X + p1XMoveDiff;
                newP1.Y = originP1.Y + p1YMoveDiff;
                newP2 = originP2;

            }
            else
            {
                newP1 = originP1;
                newP2.X = originP2.X + p2XMoveDiff;
                newP2.Y = originP2.Y + p2YMoveDiff;
            }

            SetSize(newP1, newP2);

            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }



        /// <summary>
        /// Parsed points are appended to linePath without clearing it first, and they are parsed
        /// with PlayFunction.CurrentCultureInfo. The DashStyle attribute and a Points child are
        /// expected to be present. The formatter type falls back to "ArrowLineObject" when base
        /// loading left it empty.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);

            _LineDashStyle = el.Attribute("DashStyle").Value;

            IEnumerable<XElement> NodePaths = el.Element("Points").Elements("Point");
            Point p;
            foreach (XElement NodePath in NodePaths)
            {
                p = new Point();
                p.X = double.Parse(NodePath.Attribute("X").Value, PlayFunction.CurrentCultureInfo);
                p.Y = double.Parse(NodePath.Attribute("Y").Value, PlayFunction.CurrentCultureInfo);
                linePath.Add(p);
            }
            if (string.IsNullOrEmpty(_FormatterType))
            {
                _FormatterType = "ArrowLineObject";
            }



        }

        /// <summary>
        /// Creates a new LineArrow on each call and adds it as a child. It sets only stroke,
        /// thickness and dashes, because position comes later from DrawSomething, ReScaling or
        /// SetProperties. With no fore colour the stroke is red.
        /// </summary>
        public override void DrawObject()
        {
            obj = new LineArrow();
            if (_ForeColor != null)
            {
                obj.Stroke = DrawingTool.ColorParser(_ForeColor);
                _LineColor = DrawingTool.ColorParser(_ForeColor).Color;
            }
            else
            {
                obj.Stroke = new SolidColorBrush(Colors.Red);
            }
            obj.StrokeThickness = _PixelSize;
            this.Children.Add(obj);
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);

     
        

        }


        /// <summary>
        /// Showing applies the hover colour only when the object is sizeable, moveable, erasable or
        /// changeable. Hiding restores the fore colour, but falls back to _LineColor when the fore
        /// colour parses to the same colour as ColorParser(0). A zero thickness is reset to 3.
        /// </summary>
        public override void SetBackgroundColor(bool isShow)
        {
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
                SolidColorBrush brush = DrawingTool.ColorParser(_ForeColor);
                SolidColorBrush removeBrush = DrawingTool.ColorParser(0);
                if (brush.Color == removeBrush.Color)
                {
                    obj.Stroke = new SolidColorBrush(_LineColor);
                }


            }
            if (_PixelSize == 0) { _PixelSize = 3; }
            obj.StrokeThickness = _PixelSize;
        }



        public override void SetBorderWidth(double w)
        {
            _PixelSize = w;
            obj.StrokeThickness = _PixelSize;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);

            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        public override void SetBorderStyle(string borderStyle)
        {
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(borderStyle);
            _LineDashStyle = borderStyle;
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Keeps the three colour representations in step: the shape's brush, _LineColor, and
        /// _ForeColor as an ARGB string, which is the one that gets saved.
        /// </summary>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            obj.Stroke = borderColor;
            _LineColor = borderColor.Color;
            _ForeColor = DrawingTool.ToArgb(borderColor.Color).ToString();
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Produces the element that the XElement constructor reads back: base info plus DashStyle
        /// and the Points child.
        /// </summary>
        public XElement SaveObject()
        {
            XElement topElement = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(topElement);
            topElement.Add(new XAttribute("ShapeStyle", "ArrowLine"));
            topElement.Add(new XAttribute("DashStyle", _LineDashStyle));
            topElement.Add(SaveLinePath());
            return topElement;
        }






        public XElement SaveLinePath()
        {
            XElement topElement = new XElement("Points");

            if (linePath.Count > 0)
            {
                XElement pathpoint;
                foreach (Point p in linePath)
                {
                    pathpoint = new XElement("Point");
                    pathpoint.Add(new XAttribute("X", p.X));
                    pathpoint.Add(new XAttribute("Y", p.Y));
                    topElement.Add(pathpoint);
                }
            }

            return topElement;
        }

        #region ICloneable Members

        /// <summary>
        /// Builds an empty instance, copies this object's state into it, and then draws a fresh
        /// shape from the copied settings.
        /// </summary>
        public WhiteboardObjectBase Clone()
        {
            ArrowLineObject line = new ArrowLineObject();
            Clone(line);
            line.DrawObject();
            return line;
        }

        /// <summary>
        /// The clone receives its own list, so later edits to either object's endpoint list do not
        /// affect the other. Arguments that are not ArrowLineObject are ignored.
        /// </summary>
        public void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {
            ArrowLineObject line = whiteboardObjectBase as ArrowLineObject;
            if (line != null)
            {
                line.obj = new LineArrow();

                CloneProperties(line);

                line.linePath = new List<Point>();
                line.linePath = new List<Point>(LinePath);
                line._ScaleX = _ScaleX;
                line._ScaleY = _ScaleY;
                line._LineDashStyle = _LineDashStyle;
                line._LineColor = _LineColor;
            }

        }

        #endregion

        /// <summary>
        /// Shifts X first and then Y; each step runs SetProperties on its own.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            this.ShiftOBJ_X = x;
            this.ShiftOBJ_Y = y;
        }

        /// <summary>
        /// Returns this object when its bounding box intersects r, and null when Rect.Intersect
        /// leaves the box empty.
        /// </summary>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            Rect myRect = new Rect();
            myRect.Width = _BoundaryPoint.Width;
            myRect.Height = _BoundaryPoint.Height;
            myRect.X = _BoundaryPoint.X;
            myRect.Y = _BoundaryPoint.Y;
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
        /// <summary>
        /// Selected objects are stroked orange; deselecting restores the saved fore colour.
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected)
        {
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
