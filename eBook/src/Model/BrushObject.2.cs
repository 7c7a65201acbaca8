/*
 * Represents a freehand stroke on the whiteboard as a Polyline, keeping its points both in that
 * Polyline and in the linePath list and caching their bounding box in the limit fields,
 * _BoundaryPoint and the _objX/_objY/_objW/_objH snapshot. A stroke is built in one of two ways:
 * live, from a Polyline that AddPoint extends, or from saved XML, where LoadXML fills linePath and
 * DrawObject turns it into a new Polyline. SetProperties copies the Polyline's points back into
 * linePath and recomputes the box, and rescaling, moving, resizing and saving all read the box or
 * linePath it leaves behind. SaveObject writes linePath out in the same XML shape that LoadXML
 * reads, and Clone rebuilds a copy from the point list it is handed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Xml.Linq;
using eBook.Utility;
using System.Windows.Printing;
using System.Windows.Controls;
using System.Globalization;

namespace eBook.Model
{
    public class BrushObject : WhiteboardObjectBase, ISaveable, ICloneable, IDeleteable
    {
        #region Member

        /// <summary>
        /// The Polyline that renders the stroke; it is null after the parameterless constructor
        /// until DrawObject or Clone sets it, and most methods here dereference it without a null
        /// check.
        /// </summary>
        private Polyline obj = null;
        /// <summary>
        /// Sentinels for the min/max scans: any real coordinate replaces them as long as every
        /// coordinate lies between -9999 and 9999, and each scan resets the limits it uses before
        /// it starts.
        /// </summary>
        private double leftLimit = 9999;
        private double rightLimit = -9999;
        private double topLimit = 9999;
        private double bottomLimit = -9999;
        private string _LineDashStyle = "Solid";
        private Color _LineColor = Colors.Black;
        /// <summary>
        /// Point list that shadows obj.Points; SaveLinePath writes it and DrawObject draws from it,
        /// so it must be refreshed through SetProperties or the LinePath getter after the
        /// Polyline's points change.
        /// </summary>
        protected List<Point> linePath = new List<Point>();

        /// <summary>
        /// Bounding-box snapshot written only by SetProperties and the OnlySetObj_ setters;
        /// Resizing scales against it and never updates it, so every call during one drag starts
        /// from the same baseline.
        /// </summary>
        private double _objX;
        private double _objY;
        private double _objW;
        private double _objH;

        /// <summary>
        /// Exposes the same cached box that OBJ_X, OBJ_Y, OBJ_W, OBJ_H and GetUnion read.
        /// </summary>
        public Rect BoundaryPoint
        {
            get
            {
                return _BoundaryPoint;
            }
            set
            {
                _BoundaryPoint = value;
            }
        }

        /// <summary>
        /// Direct access to the snapshot; assigning here changes the baseline that Resizing scales
        /// from without moving any point.
        /// </summary>
        public double OnlySetObj_X
        {
            get
            {
                return _objX;
            }
            set
            {
                _objX = value;
            }
        }

        public double OnlySetObj_Y
        {
            get
            {
                return _objY;
            }
            set
            {
                _objY = value;
            }
        }

        public double OnlySetObj_W
        {
            get
            {
                return _objW;
            }
            set
            {
                _objW = value;
            }
        }

        public double OnlySetObj_H
        {
            get
            {
                return _objH;
            }
            set
            {
                _objH = value;
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// 建構子
        /// </summary>
        public BrushObject()
            : base()
        {
        }

        /// <summary>
        /// 建構子
        /// </summary>
        /// <param name="line">輪廓線條</param>
        public BrushObject(Polyline line)
            : base()
        {
            // Takes over the caller's Polyline as the rendered stroke; any points it already has
            // are kept, but linePath stays empty until AddPoint or SetProperties fills it.
            obj = line;
            obj.Stroke = new SolidColorBrush(_LineColor);
            obj.StrokeThickness = _PixelSize;
            obj.StrokeThickness = 3;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
            Children.Add(obj);

            _FormatterType = "BrushObject";
            // The identifier comes from a new Guid and the name from the current time, so two
            // brushes created within the same clock tick get the same name only.
            _Identifier = MD5Core.GetHashString("BrushObject" + Guid.NewGuid().ToString());
            // Colors are stored as the string form of DrawingTool.ToArgb's result, the form that
            // DrawingTool.ColorParser reads back in DrawObject, SetBackgroundColor and
            // SwitchSelectedStyle.
            _ForeColor = DrawingTool.ToArgb(Colors.Black).ToString();
            _LineColor = Colors.Black;
            _LineDashStyle = "Solid";
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _Name = "BrushObject" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";
        }

        /// <summary>
        /// 建構子
        /// </summary>
        /// <param name="el">XML物件</param>
        public BrushObject(XElement el)
            : base()
        {
            // Base fields load first, then the brush's dash style and points, and only then is the
            // Polyline built, because DrawObject draws from linePath and _ForeColor.
            base.LoadXML(el);
            LoadXML(el);
            DrawObject();
        }


        /// <summary>
        /// 設置物件的初始化屬性
        /// </summary>
        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// 設置物件的初始化屬性
        /// </summary>
        /// <param name="parentW">父容器的寬</param>
        /// <param name="parentH">父容器的寬</param>
        /// <param name="offsetX">相對父容器的寬 縮放度(0.0 - 1.0)</param>
        /// <param name="offsetY">相對父容器的高 縮放度(0.0 - 1.0)</param>
        public override void ReScaling(Double parentW, Double parentH, Double offsetX, Double offsetY)
        {
            // Maps every point from the old container size to the new one by ratio: with
            // _InitialTargetSize 800×600 and a new parent of 400×300, the point (200,150) becomes
            // (100,75).
            Initial();

            _ParentWidth = parentW;
            _ParentHeight = parentH;
            if (obj != null)
            {
                // The current points are copied out first because obj.Points is cleared before the
                // scaled ones are added.
                linePath = new List<Point>();
                foreach (Point p in obj.Points)
                {
                    linePath.Add(p);
                }
                obj.Points.Clear();
                foreach (Point p in linePath)
                {
                    double a = p.X / _InitialTargetSize.Width;
                    double b = p.Y / _InitialTargetSize.Height;
                    double c = _ParentWidth * a;
                    double d = _ParentHeight * b;
                    Point tempPoint = new Point();
                    tempPoint.X = c;
                    tempPoint.Y = d;
                    obj.Points.Add(tempPoint);
                }
                // SetProperties runs after the points are replaced, so the box and linePath
                // describe the scaled stroke; _InitialTargetSize is updated last because the loop
                // divides by the old size, and a repeat call with the same size then leaves the
                // points unchanged.
                SetProperties();
                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;
            }
        }

        /// <summary>
        /// 設置物件的大小
        /// </summary>
        /// <param name="p1">起點</param>
        /// <param name="p2">終點</param>
        public override void SetSize(Point p1, Point p2)
        {
            // Overwrites only the first two points, and throws if the Polyline has fewer than two;
            // points after index 1 are left as they are.
            obj.Points[0] = p1;
            obj.Points[1] = p2;
        }

        /// <summary>
        /// Stretches the stroke while a resize handle is dragged: p1 is the drag start and p2 the
        /// current position, and the new size is the snapshot size plus or minus the drag distance,
        /// depending on which edge moves. orgLinepath should hold the points as they were when the
        /// snapshot was taken, because each call rescales those points afresh. A drag that would
        /// bring a scaled side to 10 or less returns without changing anything, and neither the
        /// snapshot nor the box is updated here.
        /// </summary>
        public void Resizing(Point p1, Point p2, PositionCorner corner, Double originW, Double originH, List<Point> orgLinepath)
        {
            
            double moveW = p2.X - p1.X;
            double moveH = p2.Y - p1.Y;
            double tmpW = _objW, tmpH = _objH,tmpX=_objX,tmpY=_objY;
            switch (corner)
            { 
                // Dragging the bottom edge keeps the top fixed. Example: snapshot Y=100, H=50,
                // points with Y from 100 to 150, moveH=25 gives tmpH=75; scaling by 75/50 gives Y
                // from 150 to 225, topLimit=150, and shifting by 150-100 places them from 100 to
                // 175.
                case PositionCorner.Bottom:
                    tmpH = tmpH + moveH;
                    if (tmpH <= 10)  { return; }
                    

                    obj.Points.Clear();
                    // linePath receives the scaled but unshifted points while obj.Points gets the
                    // shifted ones, so the two differ after a resize until SetProperties copies
                    // obj.Points back.
                    this.linePath = new List<Point>();
                    foreach (Point po in orgLinepath)
                    {
                        // The absolute Y is multiplied by the ratio, which moves the stroke as
                        // well as stretching it; the topLimit shift below undoes the move.
                        double offY = (po.Y / _objH) * tmpH;
                        Point offpo = new Point(po.X, offY);
                        this.linePath.Add(offpo);
                    }
                    //重設高四個邊界線若超出則歸零
                    topLimit = 9999;
                    foreach (Point tpo in linePath)
                    {
                        if (tpo.Y < topLimit)
                            topLimit = tpo.Y;
                    }

                    foreach (Point tpo in linePath)
                    {
                        double wY = tpo.Y - (topLimit - _objY);
                        Point wPot = new Point(tpo.X, wY);

                        obj.Points.Add(wPot);
                    }
                    break;
                // Dragging the top edge keeps the bottom fixed: the scaled stroke is aligned to
                // the old top and then shifted by moveH. With the numbers above but moveH=-25,
                // tmpH=75 and the points land from 75 to 150, so the bottom stays at 150.
                case PositionCorner.Top:
                    tmpH = tmpH - moveH;
                    if (tmpH <= 10) { return; }

                    obj.Points.Clear();
                    this.linePath = new List<Point>();
                    foreach (Point po in orgLinepath)
                    {
                        double offY = (po.Y / _objH) * tmpH;
                        Point offpo = new Point(po.X, offY);
                        this.linePath.Add(offpo);
                    }
                    //重設高四個邊界線若超出則歸零
                    topLimit = 9999;
                    foreach (Point tpo in linePath)
                    {
                        if (tpo.Y < topLimit)
                            topLimit = tpo.Y;
                    }

                    foreach (Point tpo in linePath)
                    {
                        double wY = tpo.Y - (topLimit - _objY) + moveH;
                        Point wPot = new Point(tpo.X, wY);

                        obj.Points.Add(wPot);
                    }
                    break;
                // Mirrors the top-edge rule on X: the scaled stroke is aligned to _objX and then
                // shifted by moveW, so the right edge stays where it was.
                case PositionCorner.Left:
                    tmpW = tmpW - moveW;
                    if (tmpW <= 10) { return; }
                    

                    obj.Points.Clear();
                    this.linePath = new List<Point>();
                    foreach (Point po in orgLinepath)
                    {
                        double offX = (po.X / _objW) * tmpW;
                        Point offpo = new Point(offX, po.Y);
                        this.linePath.Add(offpo);
                    }
                    //重設寬四個邊界線若超出則歸零
                    leftLimit = 9999;
                    foreach (Point tpo in linePath)
                    {
                        if (tpo.X < leftLimit)
                            leftLimit = tpo.X;
                    }

                    foreach (Point tpo in linePath)
                    {
                        double wX = tpo.X - (leftLimit - _objX) + moveW;
                        Point wPot = new Point(wX, tpo.Y);

                        obj.Points.Add(wPot);
                    }
                    break;
                // Mirrors the bottom-edge rule on X: the scaled stroke is aligned to _objX with no
                // drag offset, so the left edge stays fixed.
                case PositionCorner.Right:
                    tmpW = tmpW + moveW;
                    if (tmpW <= 10) { return; }
                    

                    obj.Points.Clear();
                    this.linePath = new List<Point>();
                    foreach (Point po in orgLinepath)
                    {
                        double offX = (po.X / _objW) * tmpW;
                        Point offpo = new Point(offX, po.Y);
                        this.linePath.Add(offpo);
                    }
                    //重設寬四個邊界線若超出則歸零
                    leftLimit = 9999;
                    foreach (Point tpo in linePath)
                    {
                        if (tpo.X < leftLimit)
                            leftLimit = tpo.X;
                    }

                    foreach (Point tpo in linePath)
                    {
                        double wX = tpo.X - (leftLimit - _objX);
                        Point wPot = new Point(wX, tpo.Y);

                        obj.Points.Add(wPot);
                    }
                    break;
                // Corner handles combine two edge rules and give up if either side would be 10 or
                // less; LeftTop adds both moveW and moveH, so the bottom-right corner stays fixed.
                case PositionCorner.LeftTop:
                    tmpW = tmpW - moveW;
                    tmpH = tmpH - moveH;
                    if (tmpW <= 10 || tmpH <= 10) { return; }
                    

                    obj.Points.Clear();
                    this.linePath = new List<Point>();
                    foreach (Point po in orgLinepath)
                    {
                        double offX = (po.X / _objW) * tmpW;
                        double offY = (po.Y / _objH) * tmpH;
                        Point offpo = new Point(offX, offY);
                        this.linePath.Add(offpo);
                    }
                    //重設寬四個邊界線若超出則歸零
                    leftLimit = 9999;
                    foreach (Point tpo in linePath)
                    {
                        if (tpo.X < leftLimit)
                            leftLimit = tpo.X;
                    }
                    topLimit = 9999;
                    foreach (Point tpo in linePath)
                    {
                        if (tpo.Y < topLimit)
                            topLimit = tpo.Y;
                    }
                    foreach (Point tpo in linePath)
                    {
                        double wX = tpo.X - (leftLimit - _objX) + moveW;
                        double wY = tpo.Y - (topLimit - _objY) + moveH;
                        Point wPot = new Point(wX, wY);

                        obj.Points.Add(wPot);
                    }
                    break;
                // Keeps the left and bottom edges fixed: only Y receives the moveH shift.
                case PositionCorner.RightTop:
                    tmpW = tmpW + moveW;
                    tmpH = tmpH - moveH;
                    if (tmpW <= 10 || tmpH <= 10) { return; }


                    obj.Points.Clear();
                    this.linePath = new List<Point>();
                    foreach (Point po in orgLinepath)
                    {
                        double offX = (po.X / _objW) * tmpW;
                        double offY = (po.Y / _objH) * tmpH;
                        Point offpo = new Point(offX, offY);
                        this.linePath.Add(offpo);
                    }
                    //重設寬四個邊界線若超出則歸零
                    leftLimit = 9999;
                    foreach (Point tpo in linePath)
                    {
                        if (tpo.X < leftLimit)
                            leftLimit = tpo.X;
                    }
                    topLimit = 9999;
                    foreach (Point tpo in linePath)
                    {
                        if (tpo.Y < topLimit)
                            topLimit = tpo.Y;
                    }
                    foreach (Point tpo in linePath)
                    {
                        double wX = tpo.X - (leftLimit - _objX);
                        double wY = tpo.Y - (topLimit - _objY) + moveH;
                        Point wPot = new Point(wX, wY);

                        obj.Points.Add(wPot);
                    }
                    break;
                // Keeps the right and top edges fixed: only X receives the moveW shift.
                case PositionCorner.LeftDown:
                    tmpW = tmpW - moveW;
                    tmpH = tmpH + moveH;
                    if (tmpW <= 10 || tmpH <= 10) { return; }

                    
                    obj.Points.Clear();
                    this.linePath = new List<Point>();
                    foreach (Point po in orgLinepath)
                    {
                        double offX = (po.X / _objW) * tmpW;
                        double offY = (po.Y / _objH) * tmpH;
                        Point offpo = new Point(offX, offY);
                        this.linePath.Add(offpo);
                    }
                    //重設寬四個邊界線若超出則歸零
                    leftLimit = 9999;
                    foreach (Point tpo in linePath)
                    {
                        if (tpo.X < leftLimit)
                            leftLimit = tpo.X;
                    }
                    topLimit = 9999;
                    foreach (Point tpo in linePath)
                    {
                        if (tpo.Y < topLimit)
                            topLimit = tpo.Y;
                    }
                    foreach (Point tpo in linePath)
                    {
                        double wX = tpo.X - (leftLimit - _objX) + moveW;
                        double wY = tpo.Y - (topLimit - _objY);
                        Point wPot = new Point(wX, wY);

                        obj.Points.Add(wPot);
                    }
                    break;
                // Keeps the top-left corner at the snapshot's X and Y; no drag offset is added on
                // either axis.
                case PositionCorner.RightDown:
                    tmpW = tmpW + moveW;
                    tmpH = tmpH + moveH;
                    if (tmpW <= 10 || tmpH <= 10) { return; }

                    
                    obj.Points.Clear();
                    this.linePath = new List<Point>();
                    foreach (Point po in orgLinepath)
                    {
                        double offX = (po.X / _objW) * tmpW;
                        double offY = (po.Y / _objH) * tmpH;
                        Point offpo = new Point(offX, offY);
                        this.linePath.Add(offpo);
                    }
                    //重設寬四個邊界線若超出則歸零
                    leftLimit = 9999;
                    foreach (Point tpo in linePath)
                    {
                        if (tpo.X < leftLimit)
                            leftLimit = tpo.X;
                    }
                    topLimit = 9999;
                    foreach (Point tpo in linePath)
                    {
                        if (tpo.Y < topLimit)
                            topLimit = tpo.Y;
                    }
                    foreach (Point tpo in linePath)
                    {
                        double wX = tpo.X - (leftLimit - _objX);
                        double wY = tpo.Y - (topLimit - _objY);
                        Point wPot = new Point(wX, wY);

                        obj.Points.Add(wPot);
                    }
                    break;
            }
        }

        /// <summary>
        /// 設置物件的初始化屬性
        /// </summary>
        /// <param name="parentW">父容器的寬</param>
        /// <param name="parentH">父容器的寬</param>
        /// <param name="offsetX">相對父容器的寬 縮放度(0.0 - 1.0)</param>
        /// <param name="offsetY">相對父容器的高 縮放度(0.0 - 1.0)</param>
        private void ReScaling1(Double parentW, Double parentH, Double offsetX, Double offsetY)
        {       
            // Redraws from linePath rather than the current points, multiplies by offsetX and
            // offsetY as well, and leaves _InitialTargetSize as it is. With an initial width of
            // 800, a parent width of 400 and offsetX 0.5, X=200 becomes 50.
            Initial();

            _ParentWidth = parentW;
            _ParentHeight = parentH;
            if (obj != null)
            {
                obj.Points.Clear();
                foreach (Point p in linePath)
                {
                    double a = p.X / _InitialTargetSize.Width * offsetX;
                    double b = p.Y / _InitialTargetSize.Height * offsetY;
                    double c = _ParentWidth * a;
                    double d = _ParentHeight * b;
                    Point tempPoint = new Point();
                    tempPoint.X = c;
                    tempPoint.Y = d;
                    obj.Points.Add(tempPoint);
                }
                SetProperties();
            }
        }

        /// <summary>
        /// 增加座標點
        /// </summary>
        /// <param name="p1">起點</param>
        public void AddPoint(Point p1)
        {
            // Keeps both lists in step while a stroke is drawn live; the box is not updated until
            // SetProperties runs.
            obj.Points.Add(p1);
            linePath.Add(p1);
        }

        public void SetProperties()
        {
            // Rebuilds linePath from the Polyline and finds the extremes in the same pass.
            // Example: points (10,40), (30,20), (25,60) give X=10, Y=20, Width=20, Height=40. With
            // no points, linePath ends empty while the limits stay at their sentinels and the box
            // and snapshot keep their old values.
            this.linePath = new List<Point>();

            leftLimit = 9999;
            rightLimit = -9999;
            topLimit = 9999;
            bottomLimit = -9999;

            if (obj.Points.Count > 0)
            {
                foreach (Point p in obj.Points)
                {
                    if (p.X <= leftLimit) leftLimit = p.X;
                    if (p.X >= rightLimit) rightLimit = p.X;
                    if (p.Y <= topLimit) topLimit = p.Y;
                    if (p.Y >= bottomLimit) bottomLimit = p.Y;

                    this.linePath.Add(p);
                }
                
                _BoundaryPoint.X = leftLimit;
                _BoundaryPoint.Y = topLimit;
                _BoundaryPoint.Width = rightLimit - leftLimit;
                _BoundaryPoint.Height = bottomLimit - topLimit;

                // The snapshot copies the box so that Resizing has a fixed baseline while the box
                // itself can later change through the OBJ_ setters.
                _objX = _BoundaryPoint.X;
                _objY = _BoundaryPoint.Y;
                _objW = _BoundaryPoint.Width;
                _objH = _BoundaryPoint.Height;
            }      
        }

        public override double OBJ_X
        {
            get
            {                
                return _BoundaryPoint.X;
            }

            set
            {
                // Shifts every point by the difference from the cached box: with a box X of 100,
                // setting 130 moves each point 30 to the right. linePath and _objX are not changed
                // here, so SaveLinePath and Resizing see the old position until SetProperties
                // runs.
                double _offsetX = value - _BoundaryPoint.X;
                List<Point> tmpPoint = new List<Point>();
                foreach (Point po in this.obj.Points)
                {
                    tmpPoint.Add(new Point(po.X + _offsetX, po.Y));
                }

                this.obj.Points.Clear();
                foreach (Point po in tmpPoint)
                {
                    this.obj.Points.Add(po);
                }

                _BoundaryPoint.X = value;
                // DirtyEvent is raised with this object as sender only after the points and the
                // box are both updated.
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        public override double OBJ_Y
        {
            get {                
                return _BoundaryPoint.Y; 
            }

            set
            {
                // Same shift as OBJ_X, applied to Y.
                double _offsetY = value - _BoundaryPoint.Y ;
                List<Point> tmpPoint = new List<Point>();
                foreach (Point po in this.obj.Points)
                {
                    tmpPoint.Add(new Point(po.X, po.Y+_offsetY));
                }

                this.obj.Points.Clear();
                foreach (Point po in tmpPoint)
                {
                    this.obj.Points.Add(po);
                }

                _BoundaryPoint.Y = value;
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        public override Double OBJ_W
        {
            get
            {              
                return _BoundaryPoint.Width;
            }

            set
            {
                // Unlike X and Y, setting the width moves no points: it stores the value in the
                // box and sets the Polyline element's Width, which changes the element's layout
                // size and leaves its points as they are.
                _BoundaryPoint.Width = value;
                this.obj.Width = _BoundaryPoint.Width;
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
                // Same as OBJ_W, on the height.
                _BoundaryPoint.Height = value;
                this.obj.Height = _BoundaryPoint.Height;
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        public override Double ClickedX
        {
            get
            {
                return this.Clicked_X;
            }

            set
            {
                this.Clicked_X = value;
            }
        }

        public override Double ClickedY
        {
            get
            {
                return Clicked_Y;
            }

            set
            {
                this.Clicked_Y = value;
            }
        }
        
        public List<Point> LinePath
        {
            get {
                // Each read replaces the field with a fresh copy of the Polyline's points and
                // returns that list, so callers get a snapshot and the field is brought up to date
                // as a side effect; the setter stores the caller's list itself.
                linePath = new List<Point>();
                foreach (Point p in obj.Points)
                {
                    linePath.Add(p);
                }
                return linePath; 
            }
            set
            {
                linePath = value;
            }
        }

        /// <summary>
        /// 讀取WhiteboardObject XML格式
        /// </summary>
        /// <param name="el">XML元件</param>
        public override void LoadXML(XElement el)
        {
            // Points are appended to linePath without clearing it first, so loading into an object
            // that already has points adds to them.
            baseLoadXML(el);
            // A missing DashStyle attribute, Points element or X/Y attribute throws. Double.Parse
            // uses the invariant culture.
            _LineDashStyle = el.Attribute("DashStyle").Value;
            IEnumerable<XElement> pointNodes = el.Element("Points").Elements("Point");
            Point tmpPoint;
            foreach (XElement pointEl in pointNodes)
            {
                tmpPoint = new Point();
                tmpPoint.X = Double.Parse(pointEl.Attribute("X").Value, CultureInfo.InvariantCulture);
                tmpPoint.Y = Double.Parse(pointEl.Attribute("Y").Value, CultureInfo.InvariantCulture);
                this.linePath.Add(tmpPoint);
            }

            // A saved element whose base data carries no formatter type still loads as a brush.
            if (string.IsNullOrEmpty(_FormatterType))
                _FormatterType = "BrushObject";
        }

        /// <summary>
        /// 繪製物件
        /// </summary>
        public override void DrawObject()
        {
            // Each call creates a new Polyline and adds it to Children. An object flagged as user
            // drawing starts with an empty linePath, so its points come from AddPoint later;
            // otherwise the loaded points are copied into the Polyline.
            obj = new Polyline();
            if (this.IsUserDrawing)
            {
                this.linePath = new List<Point>();
            }
            // Without a foreground color the stroke is drawn red and _LineColor keeps its previous
            // value.
            if (_ForeColor != null)
            {
                obj.Stroke = DrawingTool.ColorParser(_ForeColor);
                _LineColor = DrawingTool.ColorParser(_ForeColor).Color;
            }
            else
            {
                obj.Stroke = new SolidColorBrush(Colors.Red);
            }
            // A zero thickness is raised to 1 here; SetBackgroundColor raises it to 3 instead.
            if (_PixelSize == 0)
            {
                _PixelSize = 1;
            }
            obj.StrokeThickness = _PixelSize;
            if (this.linePath.Count > 0)
            {
                obj.Points.Clear();
                Point sPoint;
                foreach (Point p in this.linePath)
                {
                    sPoint = p;
                    obj.Points.Add(sPoint);
                }
            }
            Children.Add(obj);
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
        }

        public void CombineEvents(bool isDo)
        {
            // Handlers are removed before they are added, so calling this with true more than once
            // still leaves one subscription each; false only detaches them.
            if (isDo)
            {
                this.MouseEnter -= this.OnMouseEnter;
                this.MouseLeave -= this.OnMouseLeave;
                this.MouseEnter += this.OnMouseEnter;
                this.MouseLeave += this.OnMouseLeave;
            }
            else
            {
                this.MouseEnter -= this.OnMouseEnter;
                this.MouseLeave -= this.OnMouseLeave;
            }
        }

        #region 繪圖規格

        /// <summary>
        /// 設定範圍框線寬度
        /// </summary>
        /// <param name="w">邊框寬度</param>
        public override void SetBorderWidth(Double w)
        {
            // A zero width is stored as given; only DrawObject and SetBackgroundColor replace a
            // zero thickness later.
            _PixelSize = w;
            obj.StrokeThickness = _PixelSize;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        private void OnMouseEnter(Object sender, System.Windows.Input.MouseEventArgs e)
        {            
            // Entering sends this object as the sender of GetPriorityEvent and leaving sends null,
            // so a listener can tell which stroke, if any, is under the pointer.
            if (this.GetPriorityEvent != null)
            {
                GetPriorityEvent(this, EventArgs.Empty);
            }
        }

        private void OnMouseLeave(Object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (this.GetPriorityEvent != null)
            {
                GetPriorityEvent(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 設定背景顏色
        /// </summary>
        /// <param name="isShow">傳True或False，是否顯示背景色</param>
        public override void SetBackgroundColor(Boolean isShow)
        {
            // The flag switches the stroke color, not a fill: showing applies the hover color only
            // when the object can be sized, moved, erased or changed, and hiding restores the
            // foreground color.
            if (isShow)
            {
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable)
                {
                    obj.Stroke = new SolidColorBrush(this._BackupgroundColorWhenEnter);
                }
            }
            else
            {                
                obj.Stroke = DrawingTool.ColorParser(_ForeColor);
                //背景為透明色時線條會消失，故增加一判斷，如果是背景透明時，會在顯示線條為原本的顏色
                SolidColorBrush _back = DrawingTool.ColorParser(_ForeColor) as SolidColorBrush;
                SolidColorBrush _trans = DrawingTool.ColorParser(0) as SolidColorBrush;
                if (_back.Color == _trans.Color)
                {
                    obj.Stroke = new SolidColorBrush(_LineColor);
                }

            }
            // A zero thickness becomes 3 here, whereas DrawObject and DrawObject(List) use 1.
            if (_PixelSize == 0)
            {
                _PixelSize = 3;
            }
            obj.StrokeThickness = _PixelSize;
        }

        /// <summary>
        /// 設定範圍框線樣式
        /// </summary>
        /// <param name="borderStyle">range borderstyle</param>
        public override void SetBorderStyle(string borderStyle)
        {
            // The style name is stored so that SaveObject writes it as DashStyle and later redraws
            // reuse it.
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(borderStyle);
            _LineDashStyle = borderStyle;
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 設定範圍框線顏色
        /// </summary>
        /// <param name="borderColor">範圍框線顏色</param>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            // The color is kept in three places: on the Polyline, as _LineColor for the
            // transparent fallback in SetBackgroundColor, and as the ARGB string in _ForeColor
            // that the drawing methods parse back.
            obj.Stroke = borderColor;
            _LineColor = borderColor.Color;
            _ForeColor = DrawingTool.ToArgb(borderColor.Color).ToString();
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        #endregion
        

        /// <summary>
        /// 將物件內容轉存成XElement
        /// </summary>
        /// <returns>XElement物件</returns>
        public XElement SaveObject()
        {
            // The element mirrors what LoadXML reads: base attributes, a DashStyle attribute and a
            // Points child; the ShapeStyle attribute is written but is not read by LoadXML in this
            // class.
            XElement objectNode = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(objectNode);

            objectNode.Add(new XAttribute("ShapeStyle", "Brush"));
            objectNode.Add(new XAttribute("DashStyle", _LineDashStyle));

            objectNode.Add(SaveLinePath());

            return objectNode;
        }
        
        /// <summary>
        /// 儲存記錄的座標點資料成XElement
        /// </summary>
        /// <returns>XElement物件</returns>
        public XElement SaveLinePath()
        {
            // Writes linePath, not obj.Points, so the field must be current. An empty list still
            // yields an empty Points element, which loads back as a stroke with no points.
            // XAttribute formats the doubles through XmlConvert, which is culture-invariant and
            // matches the invariant parsing in LoadXML.
            XElement lineNode = new XElement("Points");
            if (this.linePath.Count > 0)
            {                
                XElement pointNode;
                foreach (Point p in this.linePath)
                {
                    pointNode = new XElement("Point");
                    pointNode.Add(new XAttribute("X", p.X));
                    pointNode.Add(new XAttribute("Y", p.Y));
                    lineNode.Add(pointNode);
                }
            }

            return lineNode;
        }

        //回撤
        public WhiteboardObjectBase Clone()
        {
            // Copies the fields through Clone(WhiteboardObjectBase), then builds the copy's
            // Polyline from the point list the copy received.
            BrushObject temp = new BrushObject();            
            Clone(temp);
            temp.DrawObject(temp.linePath);
            return temp;
        }

        public void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {
            // Anything that is not a BrushObject is left untouched.
            BrushObject temp = whiteboardObjectBase as BrushObject;
            if (temp != null)
            {
                // This Polyline is not added to Children here; Clone() replaces it through
                // DrawObject(List).
                temp.obj = new Polyline();

                base.CloneProperties(temp);

                temp.leftLimit = leftLimit;
                temp.rightLimit = rightLimit;
                temp.topLimit = topLimit;
                temp.bottomLimit = bottomLimit;
                temp._LineDashStyle = _LineDashStyle;
                temp._LineColor = this._LineColor;
                temp.linePath = new List<Point>();

                // The copy receives the same list instance as this object, and DrawObject(List)
                // later gives it a list of its own through SetProperties.
                temp.linePath = this.linePath;
            }
        }
        private void DrawObject(List<Point> linepathlist)
        {
            // Follows the same drawing steps as DrawObject, but takes the point list as a
            // parameter and ignores IsUserDrawing.
            obj = new Polyline();
            linePath = new List<Point>();
            linePath = linepathlist;
            if (_ForeColor != null)
            {
                obj.Stroke = DrawingTool.ColorParser(_ForeColor);
                _LineColor = DrawingTool.ColorParser(_ForeColor).Color;
            }
            else
            {
                obj.Stroke = new SolidColorBrush(Colors.Red);
            }
            if (_PixelSize == 0)
            {
                _PixelSize = 1;
            }
            obj.StrokeThickness = _PixelSize;
            if (this.linePath.Count > 0)
            {
                obj.Points.Clear();
                Point sPoint;
                foreach (Point p in this.linePath)
                {
                    sPoint = p;
                    obj.Points.Add(sPoint);
                    // SetProperties runs after each added point and replaces this.linePath every
                    // time. The foreach keeps walking the list passed in, since its source is
                    // evaluated once, so after the last point the box covers the whole stroke and
                    // linePath is a new list separate from the source object's.
                    SetProperties();
                }
            }
            Children.Add(obj);
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
        }
        public override void MoveTo(Double x, Double y)
        {
            // Each setter shifts the points by the difference from the cached box and raises
            // DirtyEvent, so a move raises it twice.
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }

        public WhiteboardObjectBase GetUnion(Rect r)
        {
            // The box is copied into a local Rect because Rect.Intersect changes the rectangle it
            // is called on; an empty result means no overlap, and the method returns this object
            // or null.
            Rect tempRect = new Rect();
            tempRect.Width = _BoundaryPoint.Width;
            tempRect.Height = _BoundaryPoint.Height;
            tempRect.X = _BoundaryPoint.X;
            tempRect.Y = _BoundaryPoint.Y;
            tempRect.Intersect(r);
            if (!tempRect.IsEmpty)
            {
                return this;
            }
            else
                return null;

        }

        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                // Selection paints the stroke orange; deselecting restores the foreground color
                // but not the transparent fallback that SetBackgroundColor applies.
                obj.Stroke = new SolidColorBrush(Colors.Orange);
            }
            else
            {
                obj.Stroke = DrawingTool.ColorParser(this._ForeColor);                                
            }
        }

        #endregion
    }
}
