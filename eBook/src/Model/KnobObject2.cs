/*
 * Implements a rotary knob on a whiteboard canvas. LoadXML reads its settings, DrawObject builds
 * an ellipse ring, an arc, a red needle, a value label and two direction arrows, and ReScaling
 * fits them to the parent and builds the ClassCircle that pointer and needle positions are
 * computed from. While the left button is held, each mouse move turns the pointer position into an
 * angle, moves the needle there and shows that angle mapped onto the MinDegree to MaxDegree scale.
 * On release, the shape of the drag sets LastMouseDirection and HasTurned is raised. A "Range"
 * knob limits turning to the span from StartDegree to EndDegree along KnobPath, while any other
 * type maps a full turn onto the scale. ReScaling must run after DrawObject and before the mouse
 * handlers or ShowColor, since they use the shapes and the circle it creates.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using System.Windows.Shapes;
using System.Windows.Input;
using Microsoft.Expression.Controls;
using Microsoft.Expression.Shapes;

using eBook.Utility;

namespace eBook.Model
{
    public class KnobObject2 : WhiteboardObjectBase
    {
        private String _Description;
        public String Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private String _BackgroundImage;
        public String BackgroundImage
        {
            get { return _BackgroundImage; }
            set { _BackgroundImage = value; }
        }

        private double _Degree;
        /// <summary>
        /// Raw needle angle in the circle's degrees. LoadXML sets it from the Degree attribute,
        /// using 0 when that is empty or not numeric, and each accepted mouse move overwrites it;
        /// Degree1 gives the scaled value instead.
        /// </summary>
        public double Degree
        {
            get { return _Degree; }
            set { _Degree = value; }
        }

        // 用於泝源
        public double Degree1
        {
            // Gets the needle angle on the knob's scale by parsing the same text
            // QuantifyDegreeAsString shows. When that text is empty, as for a Range knob whose
            // angle lies outside its span, the parse fails and MinDegree is returned.
            get
            {
                double value;
                return Double.TryParse(QuantifyDegreeAsString(_Degree), out value) ? value : _MinDegree;
            }
        }

        private double _CircleCenterX;
        public double CircleCenterX
        {
            get { return _CircleCenterX; }
            set { _CircleCenterX = value; }
        }

        private double _CircleCenterY;
        public double CircleCenterY
        {
            get { return _CircleCenterY; }
            set { _CircleCenterY = value; }
        }

        private double _CircleRadius;
        public double CircleRadius
        {
            get { return _CircleRadius; }
            set { _CircleRadius = value; }
        }

        private double _MaxDegree;
        public double MaxDegree
        {
            get { return _MaxDegree; }
            set { _MaxDegree = value; }
        }

        private double _MinDegree;
        public double MinDegree
        {
            get { return _MinDegree; }
            set { _MinDegree = value; }
        }

        private DrawingTool.KnobDirection _Direction;
        public DrawingTool.KnobDirection Direction
        {
            get { return _Direction; }
            set { _Direction = value; }
        }

        private double _Threshold;
        public double Threshold
        {
            get { return _Threshold; }
            set { _Threshold = value; }
        }

        private String _CanShowDegree;
        public String CanShowDegree
        {
            get { return _CanShowDegree; }
            set { _CanShowDegree = value; }
        }

        // 新加的，給Knob7用的
        private String _BorderStyle;
        /// <summary>
        /// BorderStyle sets the dash pattern of the ring and arc, and BorderColor sets the arc
        /// stroke; the other values here are filled in by LoadXML.
        /// </summary>
        private String _ShapeStyle;
        private String _BorderColor;
        private double _BorderWidth;
        private int _RectangleOrderIndex;
        public String BorderStyle
        {
            get { return _BorderStyle; }
            set { _BorderStyle = value; }
        }
        public String ShapeStyle
        {
            get { return _ShapeStyle; }
            set { _ShapeStyle = value; }
        }
        public String BorderColor
        {
            get { return _BorderColor; }
            set { _BorderColor = value; }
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

        // 除了colorModel之外的Model
        private Ellipse obj = null;
        /// <summary>
        /// obj is the ellipse ring and _barLine the two-point needle from the centre. _IsDrawing is
        /// true between left button down and up, degree holds the last accepted pointer angle, and
        /// _circle is the geometry that ReScaling builds from the boundary.
        /// </summary>
        private Polyline _barLine = null;
        private Boolean _IsDrawing = false;
        private double degree = 0.0;
        private ClassCircle _circle;

        // 用於加離開眼中
        private DrawingTool.KnobDirection lastMouseDirection = DrawingTool.KnobDirection.None;
        /// <summary>
        /// Turn direction detected from the last drag in OnMouseLeftButtonUp. When the configured
        /// direction is None, detection is skipped and this keeps its previous value.
        /// </summary>
        public DrawingTool.KnobDirection LastMouseDirection
        {
            get { return lastMouseDirection; }
            set { lastMouseDirection = value; }
        }
        private PointLocusList pointLocusList = new PointLocusList(); //紀錄滑鼠移動軌跡

        /// <summary>
        /// LoadXML copies _Direction here, and OnMouseLeftButtonUp detects a drag direction only
        /// when this is not None.
        /// </summary>
        protected DrawingTool.KnobDirection direction = DrawingTool.KnobDirection.None; //紀錄自訂的旋轉方向

        #region 物件的尺寸,描邊，文字和節點
        /// <summary>
        /// Position and size all read and write _BoundaryPoint, which ReScaling treats as a frame
        /// relative to _InitialTargetSize.
        /// </summary>
        public override double OBJ_X
        {
            get { return _BoundaryPoint.X; }
            set { _BoundaryPoint.X = value; }
        }
        public override double OBJ_Y
        {
            get { return _BoundaryPoint.Y; }
            set { _BoundaryPoint.Y = value; }
        }
        public override double OBJ_W
        {
            get { return _BoundaryPoint.Width; }
            set { _BoundaryPoint.Width = value; }
        }
        public override double OBJ_H
        {
            get { return _BoundaryPoint.Height; }
            set { _BoundaryPoint.Height = value; }
        }

        // 先顯示 0度
        private TextBlock txt = new TextBlock();
        // 為了旋轉多加的
        private LineArrow arrowClockwise = null;
        /// <summary>
        /// DrawArrow positions the two arrows and shows or hides them. DrawKnob sets arc to a full
        /// ring or to the Range span.
        /// </summary>
        private LineArrow arrowCounterClockwise = null;
        private Arc arc = null;
        #endregion

        /// <summary>
        /// Only the value "Range" changes behaviour. LoadXML uses "Normal" when the Type attribute
        /// is missing.
        /// </summary>
        private String _KnobType;
        public String KnobType
        {
            get { return _KnobType; }
            set { _KnobType = value; }
        }

        /// <summary>
        /// Compared with "Clockwise" and "CounterClockwise" in GetTotalDegree; any other text makes
        /// every span 0.
        /// </summary>
        private String _KnobPath;
        public String KnobPath
        {
            get { return _KnobPath; }
            set { _KnobPath = value; }
        }

        private double _StartDegree;
        public double StartDegree
        {
            get { return _StartDegree; }
            set { _StartDegree = value; }
        }

        private double _EndDegree;
        public double EndDegree
        {
            get { return _EndDegree; }
            set { _EndDegree = value; }
        }

        /// <summary>
        /// Leaves all shapes null, so LoadXML and DrawObject must run before ReScaling or any mouse
        /// handler uses them.
        /// </summary>
        public KnobObject2()
        {
        }
        public KnobObject2(XElement el)
        {
            // The shapes are built straight from the XML, but _circle is still null here, so no
            // needle is placed until ReScaling creates the circle.
            LoadXML(el);
            DrawObject();
        }

        public override void Initial()
        {
            base.Initial();

            // ReScaling calls Initial on every resize, so each handler is removed before it is
            // added to keep a single subscription.
            this.MouseLeftButtonDown -= OnMouseLeftButtonDown;
            this.MouseLeftButtonDown += OnMouseLeftButtonDown;
            this.MouseMove -= OnMouseMove;
            this.MouseMove += OnMouseMove;
            this.MouseLeftButtonUp -= OnMouseLeftButtonUp;
            this.MouseLeftButtonUp += OnMouseLeftButtonUp;
            this.MouseEnter -= OnMouseEnter;
            this.MouseEnter += OnMouseEnter;
            this.MouseLeave -= OnMouseLeave;
            this.MouseLeave += OnMouseLeave;
        }
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            Initial();
            _ParentWidth = parentW;
            _ParentHeight = parentH;
            // The boundary is kept as fractions of the previous target size and applied to the new
            // parent. For example, X 100 and width 200 in a 1000x800 target become x 50 and w 100
            // in a 500x400 parent.
            double scaleW = _BoundaryPoint.Width / _InitialTargetSize.Width;
            double scaleH = _BoundaryPoint.Height / _InitialTargetSize.Height;
            double scaleX = _BoundaryPoint.X / _InitialTargetSize.Width;
            double scaleY = _BoundaryPoint.Y / _InitialTargetSize.Height;
            double w = _ParentWidth * scaleW;
            double h = _ParentHeight * scaleH;
            double x = _ParentWidth * scaleX;
            double y = _ParentHeight * scaleY;
            this.Width = w;
            this.Height = h;
            this.SetValue(Canvas.LeftProperty, x);
            this.SetValue(Canvas.TopProperty, y);
            // The ring and arc fill the whole control from its own top-left corner, so obj and arc
            // must already exist from DrawObject.
            obj.Width = w;
            obj.Height = h;
            obj.SetValue(Canvas.LeftProperty, 0.0);
            obj.SetValue(Canvas.TopProperty, 0.0);
            arc.Width = w;
            arc.Height = h;
            arc.SetValue(Canvas.LeftProperty, 0.0);
            arc.SetValue(Canvas.TopProperty, 0.0);

            // The new frame is stored with the new parent size, so the next call scales relative
            // to this one and repeated resizes do not compound.
            _BoundaryPoint.X = x;
            _BoundaryPoint.Y = y;
            _BoundaryPoint.Width = w;
            _BoundaryPoint.Height = h;
            _InitialTargetSize.Width = parentW;
            _InitialTargetSize.Height = parentH;

            // The circle is rebuilt from the new frame, and the needle is reset to StartDegree
            // rather than to the current Degree.
            _circle = new ClassCircle(this._BoundaryPoint);
            DrawLine(_circle.Center, _circle.GetCoordinate(this._StartDegree));
            DrawArrow(_circle, true);

            // Centres a 20 by 20 label in the ellipse; for a ring 100 wide, its Left is 50 - 10 =
            // 40.
            txt.Width = 20;
            txt.Height = 20;
            txt.SetValue(Canvas.LeftProperty, obj.Width / 2 - txt.Width / 2);
            txt.SetValue(Canvas.TopProperty, obj.Height / 2 - txt.Height / 2);
        }

        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);

            // Attributes read with .Value are required. A missing one throws
            // NullReferenceException, and Double.Parse or Int32.Parse throw FormatException on
            // text they cannot read.
            _BorderStyle = el.Attribute("BorderStyle").Value;
            _ShapeStyle = el.Attribute("ShapeStyle").Value;
            _BorderColor = el.Attribute("BorderColor").Value;
            _BorderWidth = Double.Parse(el.Attribute("BorderWidth").Value);
            if (el.Attribute("RectangleOrderIndex") != null)
                _RectangleOrderIndex = Int32.Parse(el.Attribute("RectangleOrderIndex").Value);
            else
                _RectangleOrderIndex = 0;

            _Description = el.Attribute("Description").Value;
            _BackgroundImage = el.Attribute("BackgroundImage").Value;
            String degreeValue = el.Attribute("Degree").Value;
            _Degree = 0.0;
            // An empty or non-numeric Degree leaves the angle at 0 instead of failing the load.
            if (!String.IsNullOrEmpty(degreeValue) && Text.IsNumeric(degreeValue))
            {
                _Degree = Double.Parse(degreeValue);
            }

            _CircleCenterX = Double.Parse(el.Attribute("Circle.Center.X").Value);
            _CircleCenterY = Double.Parse(el.Attribute("Circle.Center.Y").Value);
            _CircleRadius = Double.Parse(el.Attribute("Circle.Radius").Value);
            _MaxDegree = Double.Parse(el.Attribute("MaxDegree").Value);
            _MinDegree = Double.Parse(el.Attribute("MinDegree").Value);
            _Direction = DrawingTool.StringParseToKnobDirection(el.Attribute("Direction").Value);
            _Threshold = Double.Parse(el.Attribute("Threshold").Value);
            _CanShowDegree = el.Attribute("CanShowDegree").Value;
            direction = _Direction;

            // When the optional attributes are missing, the knob is a normal knob turning
            // counterclockwise from 0 to 0 degrees.
            _KnobType = el.Attribute("Type") != null ? el.Attribute("Type").Value : "Normal";
            _KnobPath = el.Attribute("Path") != null ? el.Attribute("Path").Value : "CounterClockwise";
            _StartDegree = el.Attribute("StartDegree") != null ? Double.Parse(el.Attribute("StartDegree").Value) : 0;
            _EndDegree = el.Attribute("EndDegree") != null ? Double.Parse(el.Attribute("EndDegree").Value) : 0;
        }

        public override void DrawObject()
        {
            arc = new Arc();
            obj = new Ellipse();
            // The ring and arc share the dash pattern from BorderStyle. The ellipse stroke is
            // yellow in both branches, while the arc takes BorderColor or orange.
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(this._BorderStyle);
            arc.StrokeDashArray = PlayFunction.BorderStyleDefinition(this._BorderStyle);
            if (_BorderColor != null)
            {
                obj.Stroke = new SolidColorBrush(Colors.Yellow);
                arc.Stroke = DrawingTool.ColorParser(_BorderColor);                   
            }
            else
            {
                obj.Stroke = new SolidColorBrush(Colors.Yellow);
                arc.Stroke = new SolidColorBrush(Colors.Orange);   
            }
            obj.StrokeThickness = _PixelSize;
            // The arc is 3 pixels thicker than the ring, so it shows as a band around it.
            arc.StrokeThickness = this._PixelSize+3;
            
            // Children are added in the order ring, arc, label, needle, arrows, so when no z-index
            // is set, later ones are drawn over earlier ones.
            this.Children.Add(obj);
            this.Children.Add(arc);
            this._barLine = new Polyline();


            // A new TextBlock replaces the one created at field initialisation, so settings made
            // on the old label before this call are not kept.
            txt = new TextBlock();
            txt.Text = "";
            this.Children.Add(txt);

            this.Children.Add(this._barLine);

            // 文字的呈現
            txt.FontSize = 14;
            txt.Foreground = new SolidColorBrush(Colors.Blue);
            txt.TextAlignment = System.Windows.TextAlignment.Right;
            txt.FontWeight = FontWeights.Bold;


            this.arrowClockwise = new LineArrow();
            this.arrowCounterClockwise = new LineArrow();
            this.Children.Add(this.arrowClockwise);
            this.Children.Add(this.arrowCounterClockwise);

            // 給0度的Knob Ex. knob slider
            DrawKnob(this._StartDegree);
        }

        private void DrawKnob(Double degree)
        {
            // The arc is created on demand, so this method does not depend on DrawObject having
            // run first.
            if (arc == null)
            {
                arc = new Arc();
            }
            if (this._KnobType == "Range")
            {
                // A Range arc starts at 360 minus StartDegree, or at its absolute value when
                // StartDegree is negative, shifted by 90. For example, StartDegree 30, EndDegree
                // 90 and path CounterClockwise give StartAngle 330 + 90 = 420 and a span of 60 +
                // 90 = 150, which is negated to -150 because the path is not Clockwise.
                Double sDegree = this._StartDegree < 0 ? Math.Abs(this._StartDegree) : 360 - this._StartDegree;
                Double tDegree = GetTotalDegree(_StartDegree, _EndDegree, _KnobPath);
                sDegree += 90;
                tDegree += 90;
                if (tDegree == 0)
                {
                    tDegree = 360;
                }
                else
                {
                    tDegree = this._KnobPath == "Clockwise" ? tDegree : -tDegree;
                }
                arc.StartAngle = sDegree;
                arc.EndAngle = tDegree;
            }else{
                // Every type other than Range shows the full ring.
                arc.StartAngle = 0;
                arc.EndAngle = 360;
            }
            // Needle points are added only when ReScaling has already built the circle; DrawLine
            // later replaces them.
            if (_circle != null)
            {
                Point pIn = this._circle.Center;
                Point pOut = this._circle.GetCoordinate(degree);
                this._barLine.Points.Add(pIn);
                this._barLine.Points.Add(pOut);
            }
        }

        protected Double GetTotalDegree(Double p_StartDegree, Double p_EndDegree, String p_KnobPath)
        {
            // Returns the angle swept from start to end along the path. Clockwise counts downward,
            // so 90 to 30 gives 60 and 30 to 90 gives 30 - 90 + 360 = 300. CounterClockwise counts
            // upward, so 30 to 90 gives 60 and 90 to 30 gives 300. Equal angles or an unknown path
            // give 0.
            switch (p_KnobPath)
            {
                case "Clockwise":
                    if (p_StartDegree > p_EndDegree)
                    {
                        return p_StartDegree - p_EndDegree;
                    }
                    else if (p_StartDegree < p_EndDegree)
                    {
                        return p_StartDegree - p_EndDegree + 360;
                    }
                    break;
                case "CounterClockwise":
                    if (p_StartDegree < p_EndDegree)
                    {
                        return p_EndDegree - p_StartDegree;
                    }
                    else if (p_StartDegree > p_EndDegree)
                    {
                        return p_EndDegree - p_StartDegree + 360;
                    }
                    break;
            }
            return 0;
        }

        // 用於離開眼中，為了淡化Example或是答案，在離開時、shape一樣呈現，只是把顏色淡化為透明
        public void ShowColor(Boolean canShow, Double degree1)
        {
            // With canShow true, the ring takes BorderColor or red, the needle and label move to
            // degree1 and the arrows appear. With false, the ring turns transparent, the needle
            // returns to angle 0 and the arrows are hidden. Both branches use _circle, so
            // ReScaling must have run first.
            if (canShow)
            {//顯示 變成紅色的subLine
                if (obj != null)
                {
                    if (_BorderColor != null)
                        obj.Stroke = DrawingTool.ColorParser(_BorderColor);
                    else
                        obj.Stroke = new SolidColorBrush(Colors.Red);
                    
                }
                DrawLine(_circle.Center, _circle.GetCoordinate(degree1));
                txt.Text = QuantifyDegreeAsString(degree1);
                DrawArrow(_circle, true);
            }
            else
            {//離開
                if (obj != null)
                {
                    obj.Stroke = new SolidColorBrush(Colors.Transparent);
                }
                DrawLine(_circle.Center, _circle.GetCoordinate(0));
                // For a Range knob whose span does not include angle 0, this label text is empty.
                txt.Text = QuantifyDegreeAsString(0);
                DrawArrow(_circle, false);
            }
        }
        #region mouse event
        // 用於更新觸控面板，當知了轉動時，角度data模型會被觸發，轉動觸發的event在此呼叫後發生
        public event EventHandler HasTurned;

        private void OnMouseLeftButtonDown(object sender, MouseEventArgs e) //開始畫圓
        {
            double x = e.GetPosition(this).X;
            double y = e.GetPosition(this).Y;
            Point p = new Point(x, y);

            // Starts a drag. The locus is cleared so that direction detection sees only the points
            // of this drag.
            this._IsDrawing = true;
            pointLocusList.Clear();
            pointLocusList.Add(p);
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            double x = e.GetPosition(this).X;
            double y = e.GetPosition(this).Y;
            Point p = new Point(x, y);
            if (_IsDrawing)//畫圓錠滑開始
            {
                if (_KnobType == "Range")
                {
                    // A Range knob ignores positions outside its span. GetStrValue returns an
                    // empty string for them, so the needle stays at the last accepted angle and
                    // the point is not recorded.
                    if (GetStrValue(_StartDegree, _EndDegree, _circle.GetDegree(p), _KnobPath) == "") { return; }
                }
                // The raw pointer angle becomes both the needle angle and Degree, and the label
                // shows its scaled value.
                degree = _circle.GetDegree(p);
                _Degree = degree;
                Point p1 = _circle.GetCoordinate(degree);
                DrawLine(_circle.Center, p1);
                txt.Text = QuantifyDegreeAsString(_Degree);
                pointLocusList.Add(p);
            }
        }

        // 用起始角度與終止角度會算出數值
        // 數值合理的話就回傳 value, 否則回傳 Empty 代表數值不在範圍內。以此來控制轉動。
        protected String GetStrValue(double p_StartDegree, Double p_EndDegree, Double p_Degree, String p_KnobPath)
        {
            // Maps p_Degree linearly from the span onto MinDegree to MaxDegree, rounded to a whole
            // number by "f0". For example, with StartDegree 0, EndDegree 270, CounterClockwise,
            // MinDegree 0 and MaxDegree 100, angle 135 gives 135 * 100 / 270 = 50, while angle 300
            // lies past the 270 span and gives an empty string.
            Double TotalDegree = GetTotalDegree(p_StartDegree, p_EndDegree, p_KnobPath);
            Double DegreeFromStart = GetTotalDegree(p_StartDegree, p_Degree, p_KnobPath);
            if (DegreeFromStart <= TotalDegree )
            {
                return ((DegreeFromStart) * (MaxDegree - MinDegree) / TotalDegree + MinDegree).ToString("f0");
            }
            else return "";
        }

        protected String GetStrNormalValue(Double p_Degree){
            // A normal knob maps a full 360-degree turn from StartDegree onto the scale. For
            // example, with StartDegree 0, CounterClockwise, MinDegree 0 and MaxDegree 100, angle
            // 90 gives 90 * 100 / 360 = 25, shown as "25"; the start angle itself gives MinDegree.
            Double DegreeFromStart = GetTotalDegree(this._StartDegree, p_Degree, this._KnobPath);
            return (( DegreeFromStart ) * (MaxDegree - MinDegree) / 360 + this._MinDegree).ToString("f0");
        }

        private void OnMouseLeftButtonUp(object sender, MouseEventArgs e)//畫圓滑結束
        {
            if (_IsDrawing)
            {
                Point p = new Point(e.GetPosition(this).X, e.GetPosition(this).Y);
                pointLocusList.Add(p); //add the last point

                // The direction comes from the shape of the drag. GetProductZ is taken for two
                // vectors: from the quarter point to the middle point of the locus, and from the
                // middle point to the three-quarter point. A positive result picks Clockwise, a
                // negative one CounterClockwise, and zero gives None.
                if (direction != DrawingTool.KnobDirection.None)
                {
                    Vector vectorP1toP2 = new Vector(pointLocusList.QuarterPoint, pointLocusList.MiddlePoint);
                    Vector vectorP2toP3 = new Vector(pointLocusList.MiddlePoint, pointLocusList.ThreeFourthsPoint);
                    Double z = vectorP1toP2.GetProductZ(vectorP2toP3);

                    if (z > 0)
                        lastMouseDirection = DrawingTool.KnobDirection.Clockwise;
                    else if (z < 0)
                        lastMouseDirection = DrawingTool.KnobDirection.CounterClockwise;
                    else
                        lastMouseDirection = DrawingTool.KnobDirection.None;
                }
                // _IsDrawing is cleared before HasTurned is raised, so handlers see a finished
                // drag with Degree and LastMouseDirection already set.
                _IsDrawing = false;
                if (HasTurned != null)
                {
                    HasTurned(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        public string QuantifyDegreeAsString(double degree)
        {
            // Range knobs use the bounded span; every other type uses the full-turn mapping.
            if (_KnobType == "Range"){
                return GetStrRangeValue(degree);
            } else {
                return GetStrNormalValue(degree);
            }
        }

        protected String GetStrRangeValue(Double p_Degree)
        {
            return GetStrValue(_StartDegree, _EndDegree, p_Degree, _KnobPath);
        }

        // 滑鼠滑過的變色
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // On hover, the ring gets a faint yellow fill at opacity 0.1 and the arc turns blue at
            // 0.3.
            obj.Stroke = new SolidColorBrush(Colors.Yellow);
            obj.Fill = new SolidColorBrush(Colors.Yellow);
            obj.Opacity = 0.1;
            arc.Stroke = new SolidColorBrush(Colors.Blue);
            arc.Fill = new SolidColorBrush(Colors.Blue);
            arc.Opacity = 0.3;
           
        }
        // 離開的變色
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving clears both fills and restores the arc to full opacity. The stroke is then
            // set again by the same BorderColor-or-orange rule as DrawObject, overriding the
            // orange set just above.
            obj.Stroke = new SolidColorBrush(Colors.Yellow);
            obj.Fill = new SolidColorBrush(Colors.Transparent);
            obj.Opacity = 0.1;
            arc.Stroke = new SolidColorBrush(Colors.Orange);
            arc.Fill = new SolidColorBrush(Colors.Transparent);
            arc.Opacity = 1;
            if (_BorderColor != null)
            {
                obj.Stroke = new SolidColorBrush(Colors.Yellow);
                arc.Stroke = DrawingTool.ColorParser(_BorderColor);
            }
            else
            {
                obj.Stroke = new SolidColorBrush(Colors.Yellow);
                arc.Stroke = new SolidColorBrush(Colors.Orange);
            }
        }

        private void DrawLine(Point p1, Point p2)
        {
            // The polyline is cleared first, so after this call it holds just the centre and the
            // tip.
            _barLine.Points.Clear();
            this._barLine.Points.Add(p1);
            this._barLine.Points.Add(p2);
            _barLine.Stroke = new SolidColorBrush(Colors.Red);
            _barLine.StrokeThickness = 2;
        }

        
        private void DrawArrow(ClassCircle circle, Boolean canShow)
        {
            // Both arrows are hidden first, so only those matching _Direction become visible, and
            // None shows both. A hidden arrow keeps its last size and position.
            this.arrowCounterClockwise.Stroke = new SolidColorBrush(Colors.Transparent);
            this.arrowClockwise.Stroke = new SolidColorBrush(Colors.Transparent);
            if (canShow)
            {
                Double width;
                Double height;
                Point pIn;
                if (this._Direction == DrawingTool.KnobDirection.CounterClockwise || this._Direction == DrawingTool.KnobDirection.None)
                {
                    // The arrow box is 0.6 of the radius and placed relative to the circle point
                    // at angle 0. The counterclockwise arrow sits above and to the left of that
                    // point, with its arrowhead at the start.
                    width = circle.Radius * 0.6;
                    height = circle.Radius * 0.6;
                    pIn = circle.GetCoordinate(0);
                    this.arrowCounterClockwise.Width = width;
                    this.arrowCounterClockwise.Height = height;
                    this.arrowCounterClockwise.StartArrow = Microsoft.Expression.Media.ArrowType.Arrow;
                    this.arrowCounterClockwise.EndArrow = Microsoft.Expression.Media.ArrowType.NoArrow;
                    this.arrowCounterClockwise.Stroke = new SolidColorBrush(Colors.Blue);
                    this.arrowCounterClockwise.StrokeThickness = 3;
                    this.arrowCounterClockwise.ArrowSize = 3;
                    this.arrowCounterClockwise.SetValue(Canvas.LeftProperty, pIn.X - width * 1.3);
                    this.arrowCounterClockwise.SetValue(Canvas.TopProperty, pIn.Y - height * 1.2 );
                }
                
                if (this._Direction == DrawingTool.KnobDirection.Clockwise || this._Direction == DrawingTool.KnobDirection.None)
                {
                    width = circle.Radius * 0.6;
                    height = circle.Radius * 0.6;
                    pIn = circle.GetCoordinate(0);
                    this.arrowClockwise.Width = width;
                    this.arrowClockwise.Height = height;
                    
                    this.arrowClockwise.StartArrow = Microsoft.Expression.Media.ArrowType.NoArrow;
                    this.arrowClockwise.EndArrow = Microsoft.Expression.Media.ArrowType.Arrow;
                    this.arrowClockwise.Stroke = new SolidColorBrush(Colors.Blue);
                    this.arrowClockwise.StrokeThickness = 3;
                    this.arrowClockwise.ArrowSize = 3;
                    // The clockwise arrow takes the opposite bend and is mirrored by ScaleX -1
                    // around its top-left corner. With Left at pIn.X - 0.3 width, it spans pIn.X -
                    // 1.3 width to pIn.X - 0.3 width, the same horizontal range as the
                    // counterclockwise arrow. Its Top of pIn.Y + 0.2 height mirrors the other
                    // arrow's position below the point.
                    this.arrowClockwise.SetValue(Canvas.LeftProperty, pIn.X - width * 0.3);
                    this.arrowClockwise.SetValue(Canvas.TopProperty, pIn.Y + height * 0.2);
                    this.arrowClockwise.BendAmount = arrowCounterClockwise.BendAmount*-1;

                    TransformGroup transforms = new TransformGroup();
                    ScaleTransform scaleTransform = new ScaleTransform();
                    transforms.Children.Add(scaleTransform);
                    scaleTransform.ScaleX = -1;
                    scaleTransform.ScaleY = 1;
                    this.arrowClockwise.RenderTransform = transforms;
                    this.arrowClockwise.RenderTransformOrigin = new Point(0.0, 0.0);
                    
                }
            }


        }
    }
}
