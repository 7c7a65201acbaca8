/*
 * Wraps a freehand stroke in a WPF Polyline child and keeps its points, bounding box and style in
 * step as the stroke is moved, resized, rescaled, restyled, selected, cloned, saved to XML and
 * loaded from it. The polyline's Points collection holds the drawn geometry, while linePath is a
 * second list that LoadXML fills, SaveLinePath writes and Clone hands on. SetProperties, ReScaling
 * and the LinePath getter rebuild linePath from the polyline, so one of them must run before
 * saving if the points were moved. SetProperties also derives the bounding rectangle and the
 * _objX/_objY/_objW/_objH snapshot, which Resizing treats as the fixed original box during a drag.
 * An object built from XML runs base.LoadXML, then LoadXML, then DrawObject, which creates the
 * polyline from the loaded points.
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
using System.Windows.Shapes;
using System.Xml.Linq;
using eBook.Utility;

namespace eBook.Model
{
    /// <summary>
    /// 畫筆
    /// </summary>
    public class BrushObject : WhiteboardObjectBase, ISaveable, ICloneable, IDeleteable
    {
        /// <summary>
        /// The polyline that renders the stroke. It is created by the Polyline constructor,
        /// DrawObject or Clone, and the OBJ_ setters, SetSize, SetBorderWidth and the other style
        /// methods use it directly, so it must exist before they run.
        /// </summary>
        private Polyline obj = null;

        /// <summary>
        /// Running extremes of the point coordinates. They are seeded with 9999 and -9999 so that
        /// the first point compared replaces them. SetProperties turns them into the bounding box,
        /// and Resizing reuses leftLimit and topLimit for its own minima.
        /// </summary>
        private double leftLimit = 9999;
        private double rightLimit = -9999;
        private double topLimit = 9999;
        private double bottomLimit = -9999;

        /// <summary>
        /// Dash style name passed to PlayFunction.BorderStyleDefinition to build StrokeDashArray.
        /// LoadXML replaces it with the DashStyle attribute.
        /// </summary>
        private string _LineDashStyle = "Solid"; // 實線
        /// <summary>
        /// Fallback stroke colour that SetBackgroundColor uses when _ForeColor parses to the same
        /// colour as DrawingTool.ColorParser(0).
        /// </summary>
        private Color _LineColor = Colors.Black;
        /// <summary>
        /// Copy of the stroke points that is saved, cloned and copied into a new polyline by
        /// DrawObject. It can lag behind obj.Points until SetProperties, ReScaling or the LinePath
        /// getter rebuild it.
        /// </summary>
        protected List<Point> linePath = new List<Point>();

        # region Position Property
        /// <summary>
        /// Snapshot of the bounding box taken by SetProperties. The OBJ_ setters leave it alone, so
        /// Resizing scales against the box as it was at the last SetProperties call.
        /// </summary>
        private double _objX;
        private double _objY;
        private double _objW;
        private double _objH;
        /// <summary>
        /// Left, top, width and height of the stroke as computed by SetProperties and shifted by
        /// the OBJ_X and OBJ_Y setters.
        /// </summary>
        public Rect BoundaryPoint
        {
            get { return _BoundaryPoint; }
            set { _BoundaryPoint = value; }
        }

        /// <summary>
        /// These four setters write the snapshot without moving any point or raising DirtyEvent.
        /// That lets a caller set the reference box Resizing divides by.
        /// </summary>
        public double OnlySetObj_X
        {
            get { return _objX; }
            set { _objX = value; }
        }

        public double OnlySetObj_Y
        {
            get { return _objY; }
            set { _objY = value; }
        }

        public double OnlySetObj_W
        {
            get { return _objW; }
            set { _objW = value; }
        }

        public double OnlySetObj_H
        {
            get { return _objH; }
            set { _objH = value; }
        }

        public override double OBJ_X
        {
            get
            {
                return _BoundaryPoint.X;
            }
            // Moving horizontally shifts every polyline point by the gap between the new and the
            // current left edge. For example, a left edge of 100 set to 130 adds 30 to each X.
            set
            {
                double d = value - _BoundaryPoint.X;

                // 取原始線段
                List<Point> v = new List<Point>();
                // The shifted points are gathered into a separate list and written back after
                // Clear, so the Points collection is not changed while the loop enumerates it.
                foreach (Point tp in this.obj.Points)
                {
                    v.Add(new Point(tp.X + d, tp.Y));
                }

                // 修改線段
                this.obj.Points.Clear();
                foreach (Point tp in v)
                {
                    this.obj.Points.Add(tp);
                }

                _BoundaryPoint.X = value;
                // DirtyEvent tells listeners that the object changed. linePath is left as it was
                // here.
                if (DirtyEvent != null)
                    DirtyEvent(this, EventArgs.Empty);
            }
        }

        public override double OBJ_Y
        {
            get
            {
                return _BoundaryPoint.Y;
            }
            // Same shift along Y. For example, a top of 50 set to 40 subtracts 10 from each Y.
            set
            {
                double d = value - _BoundaryPoint.Y;

                // 取原始線段
                List<Point> v = new List<Point>();
                foreach (Point tp in this.obj.Points)
                {
                    v.Add(new Point(tp.X, tp.Y + d));
                }

                // 修改線段
                this.obj.Points.Clear();
                foreach (Point tp in v)
                {
                    this.obj.Points.Add(tp);
                }


                _BoundaryPoint.Y = value;
                if (DirtyEvent != null)
                    DirtyEvent(this, EventArgs.Empty);
            }
        }

        public override double OBJ_W
        {
            get
            {
                return _BoundaryPoint.Width;
            }
            // Width changes only the bounding record and the Polyline's Width property. The points
            // themselves are not rescaled.
            set
            {
                _BoundaryPoint.Width = value;
                this.obj.Width = _BoundaryPoint.Width;

                if (DirtyEvent != null)
                    DirtyEvent(this, EventArgs.Empty);
            }
        }

        public override double OBJ_H
        {
            get
            {
                return _BoundaryPoint.Height;
            }
            // Height behaves like OBJ_W: it records the value, sets the Polyline's Height property
            // and raises DirtyEvent without moving any point.
            set
            {
                _BoundaryPoint.Height = value;
                this.obj.Height = _BoundaryPoint.Height;

                if (DirtyEvent != null)
                    DirtyEvent(this, EventArgs.Empty);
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
        # endregion
        /// <summary>
        /// Reading rebuilds linePath from the live polyline points and returns that new list, so
        /// the result reflects moves made through OBJ_X and OBJ_Y. The setter only swaps the stored
        /// list and does not redraw.
        /// </summary>
        public List<Point> LinePath
        {
            get
            {
                linePath = new List<Point>();
                foreach (Point p in obj.Points)
                {
                    linePath.Add(p);
                }
                return this.linePath;
            }
            set { this.linePath = value; }
        }

        /// <summary>
        /// Leaves obj null with no child added. Clone relies on this and builds the polyline
        /// itself.
        /// </summary>
        public BrushObject()
        {
        }

        /// <summary>
        /// Adopts a polyline the user is drawing, styles it as a black solid stroke, adds it to
        /// Children and fills in the default identity and display fields.
        /// </summary>
        public BrushObject(Polyline line)
        {

            obj = line;
            obj.Stroke = new SolidColorBrush(_LineColor);
            obj.StrokeThickness = _PixelSize;
            // The fixed thickness of 3 replaces the _PixelSize value assigned on the line above.
            obj.StrokeThickness = 3;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);

            this.Children.Add(obj);

            this._FormatterType = "BrushObject";
            // The identifier is built by MD5Core.GetHashString from a prefix plus a fresh Guid on
            // each construction.
            this._Identifier = MD5Core.GetHashString("BrushObject" + Guid.NewGuid().ToString());

            //背景與框線顏色設定=黑色
            this._ForeColor = DrawingTool.ToArgb(Colors.Black).ToString();
            this._LineColor = Colors.Black;

            //背景與框線style設定=Solid
            this._LineDashStyle = "Solid";
            this._BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();

            // The name ends with the current date and time in DateTime.ToString form.
            this._Name = "BrushObject" + DateTime.Now.ToString();

            // 未被選擇
            this._IsSelected = "0";

            // Layer 1 and order 1 place a new stroke on the first layer.
            this._LayerIndex = 1;

            // 顯示第一前景
            this._OrderIndex = 1;

            this._Visible = "true";
        }

        /// <summary>
        /// Rebuilds a saved stroke. base.LoadXML reads the shared attributes, this class's LoadXML
        /// reads the dash style and points into linePath, and DrawObject then creates the polyline.
        /// DrawObject must come last because obj is null until it runs.
        /// </summary>
        public BrushObject(XElement el)
        {
            base.LoadXML(el);

            LoadXML(el);
            this.DrawObject();
        }

        /// <summary>
        /// 裝Initial部份
        /// </summary>
        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// 裝ReScaling部份
        /// </summary>
        /// <param name="parentW"></param>
        /// <param name="parentH"></param>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            // Maps each point from the size the stroke was last laid out for (_InitialTargetSize)
            // to the new parent size, then makes the new size the reference so the next call
            // scales relative to it. The base Initial() runs first.
            Initial();
            _ParentWidth = parentW;
            _ParentHeight = parentH;
            if (obj != null)
            {
                //暫存目前obj.Points
                linePath = new List<Point>();
                // The points are copied out before Clear because the rescaled points are written
                // back into the same collection.
                foreach (Point p in obj.Points)
                    linePath.Add(p);

                //清空obj.Point
                obj.Points.Clear();

                double x, y, xx, yy;
                foreach (Point p in this.linePath)
                {
                    // Each coordinate is normalised to 0..1 of the reference size and multiplied
                    // by the parent size. For example, (200, 150) with a reference of 800x600 and
                    // a parent of 400x300 becomes (100, 75).
                    x = p.X / _InitialTargetSize.Width;
                    y = p.Y / _InitialTargetSize.Height;
                    xx = _ParentWidth * x;
                    yy = _ParentHeight * y;
                    Point p1 = new Point();
                    p1.X = xx;
                    p1.Y = yy;
                    obj.Points.Add(p1);
                }

                //再用目前obj.Points計算新的寬高、位置等資訊
                SetProperties();

                // The reference size changes only after SetProperties and only when a polyline
                // exists. When obj is null the parent size is stored but the reference stays the
                // same.
                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;
            }
        }

        public override void SetSize(Point p1, Point p2)
        {
            // Overwrites just the first two points, so the stroke needs at least two points, and
            // any later points stay where they were.
            obj.Points[0] = p1;
            obj.Points[1] = p2;
        }

        #region Resizing
        /// <summary>
        /// Rescales the stroke while a handle is dragged. p1 and p2 are the drag start and current
        /// points, and orgLinepath is the stroke as it was when the drag began. Each case scales
        /// the original points along the dragged axes by newSize/_objW or newSize/_objH. Because
        /// absolute coordinates are scaled, the minimum moves, so the case finds the new minimum
        /// and shifts the points until it sits on _objX or _objY. Left and top handles also add the
        /// drag delta so the opposite edge stays put. Bounds and snapshot are not refreshed here;
        /// call SetProperties afterwards.
        /// </summary>
        public void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH, List<Point> orgLinepath)
        {
            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;

            // A drag that would make the affected width or height 10 or less hits break before
            // Clear, so the polyline keeps whatever points it already had.
            double scaleLimit = 10;

            double resizeW = _objW;
            double resizeH = _objH;

            double left = _objX;
            double top = _objY;

            Point temp = new Point();
            double temp_y = 0;
            double temp_x = 0;

            switch (corner)
            {
                // Bottom handle example: with _objY 100, _objH 50 and dy 10, resizeH is 60. The
                // top point at Y 100 scales to 120 and the bottom point at 150 scales to 180.
                // Subtracting 20 gives a span of 100 to 160.
                case PositionCorner.Bottom:
                    resizeH = resizeH + dy;
                    if (resizeH <= scaleLimit) break;
                    this.obj.Points.Clear();
                    // linePath receives the scaled points before the shift, so after this method
                    // it differs from obj.Points until SetProperties rebuilds it.
                    this.linePath = new List<Point>();

                    foreach (Point point1 in orgLinepath)
                    {
                        temp_y = point1.Y / _objH * resizeH;
                        temp = new Point(point1.X, temp_y);
                        linePath.Add(temp);
                    }

                    topLimit = 9999;
                    foreach (Point point1 in linePath)
                    {
                        if (point1.Y < topLimit)
                        {
                            topLimit = point1.Y;
                        }
                    }

                    foreach (Point point1 in linePath)
                    {
                        temp_y = point1.Y - ((topLimit - _objY));
                        temp = new Point(point1.X, temp_y);
                        this.obj.Points.Add(temp);
                    }

                    break;
                // Top handle: dragging upward gives a negative dy and a larger height. Adding dy
                // moves the top to _objY + dy. For example, _objY 100, _objH 50 and dy -10 give a
                // height of 60 spanning 90 to 150, so the bottom stays at 150.
                case PositionCorner.Top:
                    resizeH = resizeH - dy;
                    if (resizeH <= scaleLimit) break;

                    this.obj.Points.Clear();
                    this.linePath = new List<Point>();

                    foreach (Point point1 in orgLinepath)
                    {
                        temp_y = point1.Y / _objH * resizeH;
                        temp = new Point(point1.X, temp_y);
                        linePath.Add(temp);
                    }

                    topLimit = 9999;
                    foreach (Point point1 in linePath)
                    {
                        if (point1.Y < topLimit)
                        {
                            topLimit = point1.Y;
                        }
                    }

                    foreach (Point point1 in linePath)
                    {
                        temp_y = point1.Y - ((topLimit - _objY)) + dy;
                        temp = new Point(point1.X, temp_y);
                        this.obj.Points.Add(temp);
                    }

                    break;
                // Left handle mirrors the top case on X. The width grows by -dx, and adding dx
                // places the left edge at _objX + dx, keeping the right edge fixed.
                case PositionCorner.Left:
                    resizeW = resizeW - dx;
                    if (resizeW <= scaleLimit) break;

                    this.obj.Points.Clear();
                    this.linePath = new List<Point>();

                    foreach (Point point1 in orgLinepath)
                    {
                        temp_x = point1.X / _objW * resizeW;
                        temp = new Point(temp_x, point1.Y);
                        linePath.Add(temp);
                    }

                    leftLimit = 9999;
                    foreach (Point point1 in linePath)
                    {
                        if (point1.X < leftLimit)
                        {
                            leftLimit = point1.X;
                        }
                    }

                    foreach (Point point1 in linePath)
                    {
                        temp_x = point1.X - ((leftLimit - _objX)) + dx;
                        temp = new Point(temp_x, point1.Y);
                        this.obj.Points.Add(temp);
                    }

                    break;
                // Right handle mirrors the bottom case on X. The width grows by dx and the left
                // edge is re-anchored at _objX.
                case PositionCorner.Right:
                    resizeW = resizeW + dx;
                    if (resizeW <= scaleLimit) break;

                    this.obj.Points.Clear();
                    this.linePath = new List<Point>();

                    foreach (Point point1 in orgLinepath)
                    {
                        temp_x = point1.X / _objW * resizeW;
                        temp = new Point(temp_x, point1.Y);
                        linePath.Add(temp);
                    }

                    leftLimit = 9999;
                    foreach (Point point1 in linePath)
                    {
                        if (point1.X < leftLimit)
                        {
                            leftLimit = point1.X;
                        }
                    }

                    foreach (Point point1 in linePath)
                    {
                        temp_x = point1.X - ((leftLimit - _objX));
                        temp = new Point(temp_x, point1.Y);
                        this.obj.Points.Add(temp);
                    }

                    break;
                // Left-top handle scales both axes. Both deltas are added after re-anchoring, so
                // the right and bottom edges stay fixed.
                case PositionCorner.LeftTop:
                    resizeW = resizeW - dx;
                    resizeH = resizeH - dy;
                    if ((resizeW <= scaleLimit) || (resizeH <= scaleLimit)) break;

                    this.obj.Points.Clear();
                    this.linePath = new List<Point>();

                    foreach (Point point1 in orgLinepath)
                    {
                        temp_x = point1.X / _objW * resizeW;
                        temp_y = point1.Y / _objH * resizeH;
                        temp = new Point(temp_x, temp_y);
                        linePath.Add(temp);
                    }

                    leftLimit = 9999;
                    foreach (Point point1 in linePath)
                    {
                        if (point1.X < leftLimit)
                        {
                            leftLimit = point1.X;
                        }
                    }
                    topLimit = 9999;
                    foreach (Point point1 in linePath)
                    {
                        if (point1.Y < topLimit)
                        {
                            topLimit = point1.Y;
                        }
                    }


                    foreach (Point point1 in linePath)
                    {
                        temp_x = point1.X - ((leftLimit - _objX)) + dx;
                        temp_y = point1.Y - ((topLimit - _objY)) + dy;
                        temp = new Point(temp_x, temp_y);
                        this.obj.Points.Add(temp);
                    }
                    break;
                // Right-top handle: X is anchored at _objX and Y is shifted by dy, keeping the
                // left and bottom edges fixed.
                case PositionCorner.RightTop:
                    resizeW = resizeW + dx;
                    resizeH = resizeH - dy;
                    if ((resizeW <= scaleLimit) || (resizeH <= scaleLimit)) break;

                    this.obj.Points.Clear();
                    this.linePath = new List<Point>();

                    foreach (Point point1 in orgLinepath)
                    {
                        temp_x = point1.X / _objW * resizeW;
                        temp_y = point1.Y / _objH * resizeH;
                        temp = new Point(temp_x, temp_y);
                        linePath.Add(temp);
                    }

                    leftLimit = 9999;
                    foreach (Point point1 in linePath)
                    {
                        if (point1.X < leftLimit)
                        {
                            leftLimit = point1.X;
                        }
                    }
                    topLimit = 9999;
                    foreach (Point point1 in linePath)
                    {
                        if (point1.Y < topLimit)
                        {
                            topLimit = point1.Y;
                        }
                    }


                    foreach (Point point1 in linePath)
                    {
                        temp_x = point1.X - ((leftLimit - _objX));
                        temp_y = point1.Y - ((topLimit - _objY)) + dy;
                        temp = new Point(temp_x, temp_y);
                        this.obj.Points.Add(temp);
                    }

                    break;
                // Left-down handle: X is shifted by dx and Y is anchored at _objY, keeping the
                // right and top edges fixed.
                case PositionCorner.LeftDown:

                    resizeW = resizeW - dx;
                    resizeH = resizeH + dy;
                    if ((resizeW <= scaleLimit) || (resizeH <= scaleLimit)) break;

                    this.obj.Points.Clear();
                    this.linePath = new List<Point>();

                    foreach (Point point1 in orgLinepath)
                    {
                        temp_x = point1.X / _objW * resizeW;
                        temp_y = point1.Y / _objH * resizeH;
                        temp = new Point(temp_x, temp_y);
                        linePath.Add(temp);
                    }

                    leftLimit = 9999;
                    foreach (Point point1 in linePath)
                    {
                        if (point1.X < leftLimit)
                        {
                            leftLimit = point1.X;
                        }
                    }
                    topLimit = 9999;
                    foreach (Point point1 in linePath)
                    {
                        if (point1.Y < topLimit)
                        {
                            topLimit = point1.Y;
                        }
                    }


                    foreach (Point point1 in linePath)
                    {
                        temp_x = point1.X - ((leftLimit - _objX)) + dx;
                        temp_y = point1.Y - ((topLimit - _objY));
                        temp = new Point(temp_x, temp_y);
                        this.obj.Points.Add(temp);
                    }
                    break;
                // Right-down handle: both axes are re-anchored to _objX and _objY, so only the
                // right and bottom edges move.
                case PositionCorner.RightDown:
                    resizeW = resizeW + dx;
                    resizeH = resizeH + dy;
                    if ((resizeW <= scaleLimit) || (resizeH <= scaleLimit)) break;

                    this.obj.Points.Clear();
                    this.linePath = new List<Point>();

                    foreach (Point point1 in orgLinepath)
                    {
                        temp_x = point1.X / _objW * resizeW;
                        temp_y = point1.Y / _objH * resizeH;
                        temp = new Point(temp_x, temp_y);
                        linePath.Add(temp);
                    }

                    leftLimit = 9999;
                    foreach (Point point1 in linePath)
                    {
                        if (point1.X < leftLimit)
                        {
                            leftLimit = point1.X;
                        }
                    }
                    topLimit = 9999;
                    foreach (Point point1 in linePath)
                    {
                        if (point1.Y < topLimit)
                        {
                            topLimit = point1.Y;
                        }
                    }

                    foreach (Point point1 in linePath)
                    {
                        temp_x = point1.X - ((leftLimit - _objX));
                        temp_y = point1.Y - ((topLimit - _objY));
                        temp = new Point(temp_x, temp_y);
                        this.obj.Points.Add(temp);
                    }
                    break;
            }
        }
        #endregion

        private void ReScaling1(double parentW, double parentH, double offsetX, double offsetY)
        {
            // Like ReScaling, but it reads from linePath rather than obj.Points and multiplies
            // each normalised coordinate by offsetX or offsetY. For example, X 200 on a reference
            // width of 800 with offsetX 1 and a parent of 400 gives 100. It leaves
            // _InitialTargetSize unchanged.
            Initial();
            _ParentWidth = parentW;
            _ParentHeight = parentH;
            if (obj != null)
            {
                obj.Points.Clear();

                double x, y, xx, yy;
                foreach (Point p in linePath)
                {
                    x = p.X / _InitialTargetSize.Width * offsetX;
                    y = p.Y / _InitialTargetSize.Height * offsetY;
                    xx = _ParentWidth * x;
                    yy = _ParentHeight * y;
                    Point p1 = new Point();
                    p1.X = xx;
                    p1.Y = yy;
                    obj.Points.Add(p1);
                }
                SetProperties();
            }
        }

        /// <summary>
        /// Appends to both lists so they stay in step while drawing. The bounds are updated only
        /// when SetProperties runs.
        /// </summary>
        public void AddPoint(Point p1)
        {
            this.obj.Points.Add(p1);
            this.linePath.Add(p1);
        }

        /// <summary>
        /// Scans obj.Points once, rebuilding linePath and taking the minimum and maximum of X and Y
        /// to form the bounding box and the snapshot. For example, (10,40), (30,20) and (25,60)
        /// give X 10, Y 20, width 20 and height 40. With no points, linePath becomes empty but the
        /// box and snapshot keep their old values.
        /// </summary>
        public void SetProperties()
        {
            linePath = new List<Point>();
            leftLimit = 9999;
            rightLimit = -9999;
            topLimit = 9999;
            bottomLimit = -9999;
            if (this.obj.Points.Count > 0)
            {
                foreach (Point var in this.obj.Points)
                {
                    // The sentinels are always beaten by the first point. A single point yields a
                    // zero-size box at that point.
                    if (var.X <= leftLimit) leftLimit = var.X;
                    if (var.X >= rightLimit) rightLimit = var.X;
                    if (var.Y <= topLimit) topLimit = var.Y;
                    if (var.Y >= bottomLimit) bottomLimit = var.Y;
                    linePath.Add(var);
                }

                _BoundaryPoint.X = leftLimit;
                _BoundaryPoint.Y = topLimit;
                _BoundaryPoint.Width = rightLimit - leftLimit;
                _BoundaryPoint.Height = bottomLimit - topLimit;

                _objX = _BoundaryPoint.X;
                _objY = _BoundaryPoint.Y;
                _objW = _BoundaryPoint.Width;
                _objH = _BoundaryPoint.Height;
            }
        }

        /// <summary>
        /// Reads DashStyle and each Points/Point X,Y pair, parsed with
        /// PlayFunction.CurrentCultureInfo, and appends them to linePath. Points are added to any
        /// already in the list. A missing DashStyle attribute or Points element makes the access
        /// throw. The polyline is created later by DrawObject.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);

            _LineDashStyle = el.Attribute("DashStyle").Value;

            // Load Points

            IEnumerable<XElement> points = el.Element("Points").Elements("Point");
            Point p;
            foreach (XElement e in points)
            {
                p = new Point();
                p.X = double.Parse(e.Attribute("X").Value, PlayFunction.CurrentCultureInfo);
                p.Y = double.Parse(e.Attribute("Y").Value, PlayFunction.CurrentCultureInfo);
                linePath.Add(p);
            }
            // A formatter type left empty after loading defaults to the class name.
            if (string.IsNullOrEmpty(this._FormatterType))
            {
                this._FormatterType = "BrushObject";
            }
        }

        /// <summary>
        /// Creates a fresh polyline styled from _ForeColor, or red when it is null, and from
        /// _PixelSize, which defaults to 2 when it is 0. It copies linePath into the polyline and
        /// adds it to Children. When IsUserDrawing is set, linePath is cleared first, so the
        /// polyline starts empty for a stroke being drawn.
        /// </summary>
        public override void DrawObject()
        {
            obj = new Polyline();

            if (IsUserDrawing)
                linePath = new List<Point>();

            if (_ForeColor != null)
            {
                obj.Stroke = DrawingTool.ColorParser(_ForeColor);
                this._LineColor = DrawingTool.ColorParser(_ForeColor).Color;
            }
            else
                obj.Stroke = new SolidColorBrush(Colors.Red);

            if (_PixelSize == 0)
                _PixelSize = 2;
            obj.StrokeThickness = this._PixelSize;

            if (this.linePath.Count > 0)
            {
                this.obj.Points.Clear();
                foreach (Point p in this.linePath)
                {
                    this.obj.Points.Add(p);
                }
            }

            this.Children.Add(obj);
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
        }

        public void CombineEvents(Boolean isDo)
        {
            // Removing each handler before adding it means repeated calls with true leave one
            // subscription each. Delegates made from the same method on the same instance compare
            // equal, so -= finds them. Passing false only removes them.
            if (isDo)
            {
                this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
                this.MouseLeave -= new MouseEventHandler(OnMouseLeave);

                this.MouseEnter += new MouseEventHandler(OnMouseEnter);
                this.MouseLeave += new MouseEventHandler(OnMouseLeave);
            }
            else
            {
                this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
                this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            }
        }

        /// <summary>
        /// Stores the thickness in _PixelSize, applies it, re-applies the dash pattern for the
        /// current style and raises DirtyEvent.
        /// </summary>
        public override void SetBorderWidth(double w)
        {
            this._PixelSize = w;
            obj.StrokeThickness = this._PixelSize;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);

            if (DirtyEvent != null)
                DirtyEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Entering reports this object through GetPriorityEvent. Leaving sends null as the sender
        /// instead.
        /// </summary>
        void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (GetPriorityEvent != null) GetPriorityEvent(this, EventArgs.Empty);
        }

        void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (GetPriorityEvent != null) GetPriorityEvent(null, EventArgs.Empty);
        }

        /// <summary>
        /// With isShow true, the stroke takes _BackupgroundColorWhenEnter, but only when at least
        /// one of the sizeable, moveable, eraseable or changeable flags is set. With false, the
        /// _ForeColor brush is restored, falling back to _LineColor when _ForeColor parses to the
        /// same colour as DrawingTool.ColorParser(0). In both cases a zero _PixelSize becomes 3
        /// before the thickness is applied.
        /// </summary>
        public override void SetBackgroundColor(Boolean isShow)
        {
            if (isShow == true)
            {
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable)
                {
                    this.obj.Stroke = new SolidColorBrush(this._BackupgroundColorWhenEnter);
                }
            }
            else
            {
                this.obj.Stroke = DrawingTool.ColorParser(_ForeColor);
                SolidColorBrush scb = DrawingTool.ColorParser(_ForeColor);
                SolidColorBrush blackbrush = DrawingTool.ColorParser(0);
                if (scb.Color == blackbrush.Color)
                {
                    this.obj.Stroke = new SolidColorBrush(this._LineColor);
                }
            }

            if (this._PixelSize == 0)
                this._PixelSize = 3;
            obj.StrokeThickness = this._PixelSize;
        }

        /// <summary>
        /// Applies the dash pattern, stores the style name for later redraws and raises DirtyEvent.
        /// </summary>
        public override void SetBorderStyle(String borderStyle)
        {
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(borderStyle);
            this._LineDashStyle = borderStyle;

            if (DirtyEvent != null)
                DirtyEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Keeps three forms of the colour in step: the live brush, _LineColor, and _ForeColor as
        /// the ARGB string from DrawingTool.ToArgb, which DrawObject and SetBackgroundColor parse
        /// back.
        /// </summary>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            this.obj.Stroke = borderColor;
            this._LineColor = borderColor.Color;

            this._ForeColor = DrawingTool.ToArgb(borderColor.Color).ToString();

            if (DirtyEvent != null)
                DirtyEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds a WhiteboardObject element from the base info plus this stroke's bounds and
        /// points. Coordinates are converted to the current operation mode's reference size:
        /// Presentation uses 1024x768 and Presentation2 uses 525x740. The divisor is the stored
        /// InitialTargetSize over that reference, and the stored size is replaced by the reference.
        /// For example, a stored width of 2048 in Presentation gives a divisor of 2, so a point X
        /// of 300 is saved as 150.
        /// </summary>
        public XElement SaveObject()
        {
            XElement el = new XElement("WhiteboardObject");
            // 錄製時：整個影片區原始資料顯示檢視區全/半，執行錄製指令前，依比例將整個影片區等比縮小或放大至目前檢視區大小
            // 播級時：先將所有資料讀出，依比例放大置原始儲存大小-並記錄原始儲存大小為 InitialTargetSize
            // 當遇到父畫面調整時(playFrame_SizeChanged)，依InitialTargetSize縮放元素大小，僅呼叫還原子元素大小方法
            SaveObjectBaseInfo(el);

            double width = 0;
            double height = 0;
            // SaveObjectBaseInfo must already have written both InitialTargetSize attributes,
            // because their Value is read without a check.
            string initialWidth = el.Attribute("InitialTargetSize.Width").Value;
            string initialHeight = el.Attribute("InitialTargetSize.Height").Value;
            if (PlayFunction.OpMode == OperationMode.Presentation)
            {
                width = double.Parse(initialWidth) / 1024;
                height = double.Parse(initialHeight) / 768;
                el.Attribute("InitialTargetSize.Width").Value = 1024.ToString();
                el.Attribute("InitialTargetSize.Height").Value = 768.ToString();
            }
            else if (PlayFunction.OpMode == OperationMode.Presentation2)
            {
                width = double.Parse(initialWidth) / 525;
                height = double.Parse(initialHeight) / 740;
                el.Attribute("InitialTargetSize.Width").Value = 525.ToString();
                el.Attribute("InitialTargetSize.Height").Value = 740.ToString();
            }

            el.Add(new XAttribute("BoundaryPoint.Bounds.Size.Width", _BoundaryPoint.Width / width));
            el.Add(new XAttribute("BoundaryPoint.Bounds.Size.Height", _BoundaryPoint.Height / height));
            el.Add(new XAttribute("BoundaryPoint.Bounds.Location.X", _BoundaryPoint.X / width));
            el.Add(new XAttribute("BoundaryPoint.Bounds.Location.Y", _BoundaryPoint.Y / height));

            // The points come from linePath and are rewritten in place with the same divisors as
            // the bounds. Each point is logged before and after the change.
            XElement sub_el = this.SaveLinePath();
            foreach (XElement pointElement in sub_el.Elements("Point"))
            {
                eBook.Utility.Utilities.Log($"調整前：X:{pointElement.Attribute("X").Value} Y:{pointElement.Attribute("Y").Value}");
                pointElement.Attribute("X").Value = (double.Parse(pointElement.Attribute("X").Value) / width).ToString();
                pointElement.Attribute("Y").Value = (double.Parse(pointElement.Attribute("Y").Value) / height).ToString();
                eBook.Utility.Utilities.Log($"調整後：X:{pointElement.Attribute("X").Value} Y:{pointElement.Attribute("Y").Value}");
            }

            el.Add(sub_el);
            // An element whose Points list is empty is discarded and null returned, so a stroke
            // with no saved points produces nothing.
            if (!(sub_el.Elements("Point").Any()))
                return null;
            else
                return el;
        }

        public XElement SaveLinePath()
        {
            // Writes linePath, not obj.Points, as Point elements with X and Y attributes. An empty
            // list yields an empty Points element.
            XElement el = new XElement("Points");
            if (linePath.Count > 0)
            {
                XElement el1;
                foreach (Point p in linePath)
                {
                    el1 = new XElement("Point");
                    el1.Add(new XAttribute("X", p.X));
                    el1.Add(new XAttribute("Y", p.Y));
                    el.Add(el1);
                }
            }
            return el;
        }

        public WhiteboardObjectBase Clone()
        {
            // Creates an empty BrushObject, copies this object's state into it through
            // Clone(WhiteboardObjectBase), then builds its polyline from the copied point list.
            BrushObject bo = new BrushObject();
            this.Clone(bo);
            bo.DrawObject(bo.linePath);

            return bo;
        }

        public void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {
            // Anything that is not a BrushObject is ignored. For a BrushObject target, base
            // properties are copied by CloneProperties, along with the extremes, dash style and
            // colour, and it gets a new, still empty Polyline.
            BrushObject bo = whiteboardObjectBase as BrushObject;

            if (bo != null)
            {
                bo.obj = new Polyline();
                this.CloneProperties(bo);
                bo.leftLimit = this.leftLimit;
                bo.rightLimit = this.rightLimit;
                bo.topLimit = this.topLimit;
                bo.bottomLimit = this.bottomLimit;

                bo._LineDashStyle = this._LineDashStyle;
                bo._LineColor = this._LineColor;

                bo.linePath = new List<Point>();
                // The target receives this object's List<Point> instance itself, not a copy.
                bo.linePath = this.linePath;
            }
        }

        private void DrawObject(List<Point> linepathlist)
        {
            // Like DrawObject, but it takes the point list directly and defaults a zero _PixelSize
            // to 1.
            obj = new Polyline();
            linePath = new List<Point>();
            linePath = linepathlist;

            if (this._ForeColor != null)
            {
                obj.Stroke = DrawingTool.ColorParser(this._ForeColor);
                this._LineColor = DrawingTool.ColorParser(this._ForeColor).Color;
            }
            else
                obj.Stroke = new SolidColorBrush(Colors.Red);

            if (this._PixelSize == 0)
                this._PixelSize = 1;
            obj.StrokeThickness = this._PixelSize;

            if (linePath.Count > 0)
            {
                this.obj.Points.Clear();
                foreach (Point p in linePath)
                {
                    this.obj.Points.Add(p);
                    // SetProperties runs after each point is added, so the bounds and snapshot are
                    // ready when the loop ends. It reassigns linePath, so a clone ends up with its
                    // own list. The foreach keeps enumerating the list that was passed in.
                    this.SetProperties();
                }
            }

            this.Children.Add(obj);
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
        }

        /// <summary>
        /// Moves X first and then Y, each shifting all points, so DirtyEvent fires twice.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }

        /// <summary>
        /// Returns this object when its bounding box overlaps r, and null otherwise. Rect.Intersect
        /// turns rr into Rect.Empty when the rectangles do not meet. Boxes that only touch on an
        /// edge give a zero-size, non-empty result and count as overlapping.
        /// </summary>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            Rect rr = new Rect();
            rr.Width = this._BoundaryPoint.Width;
            rr.Height = this._BoundaryPoint.Height;
            rr.X = this._BoundaryPoint.X;
            rr.Y = this._BoundaryPoint.Y;
            rr.Intersect(r);

            if (!rr.IsEmpty)
            {
                return this;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Selection paints the stroke orange. Deselecting restores the _ForeColor brush without
        /// the _LineColor fallback that SetBackgroundColor applies.
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                this.obj.Stroke = new SolidColorBrush(Colors.Orange);
            }
            else
            {
                this.obj.Stroke = DrawingTool.ColorParser(_ForeColor);
            }
        }
    }
}
