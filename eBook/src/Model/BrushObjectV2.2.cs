/*
 * Holds one freehand whiteboard stroke as a WPF Polyline that is a child of this object, plus
 * stored style fields that go into the saved XML. A live stroke is built from a Polyline and
 * styled from the current PlayFunction selection; AddPoint then extends it, and EndDraw moves its
 * points so they are relative to the object's own canvas position. A stored stroke is rebuilt by
 * the XElement constructor: LoadXML fills linePath, then DrawObject turns it into the Polyline.
 * ReScaling maps points between whiteboard sizes through _InitialTargetSize, and Resizing scales
 * from the snapshot that SavePoint takes, so SavePoint has to run before a resize drag.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Xml.Linq;

using eBook.Utility;

namespace eBook.Model
{
    public class BrushObjectV2 : WhiteboardObjectBaseV2, ISaveable
    {
        /// <summary>
        /// Bounding box of the points, in the Polyline's own coordinates; SetProperties fills it
        /// in.
        /// </summary>
        public Rect BoundaryPoint
        {
            get { return _BoundaryPoint; }
            set { _BoundaryPoint = value; }
        }

        // 擴充屬性
        public override double ClickedX { get { return Clicked_X; } set { Clicked_X = value; } }

        // 擴充屬性
        public override double ClickedY { get { return Clicked_Y; } set { Clicked_Y = value; } }

        /// <summary>
        /// Each read builds a new list from obj.Points and also overwrites the linePath field, so a
        /// list set here or loaded by LoadXML is replaced by the live points. obj must exist before
        /// this is read.
        /// </summary>
        public List<Point> LinePath
        {
            get
            {
                linePath = new List<Point>();
                foreach (Point pt in obj.Points)
                {
                    linePath.Add(pt);
                }
                return linePath;
            }
            set { linePath = value; }
        }
        /// <summary>
        /// The drawn stroke. After EndDraw its points are offsets from this object's
        /// Canvas.Left/Top, not whiteboard coordinates. It stays null after the parameterless
        /// constructor.
        /// </summary>
        private Polyline obj = null;

        /// <summary>
        /// These limits start reversed so the first point examined by SetProperties sets both ends
        /// on each axis.
        /// </summary>
        private double leftLimit = 9999;
        private double rightLimit = -9999;
        private double topLimit = 9999;
        private double bottomLimit = -9999;

        private string _LineDashStyle = "Solid";
        private Color _LineColor = System.Windows.Media.Colors.Black;

        /// <summary>
        /// Point list used as the source for DrawObject and refreshed by SetProperties; it does not
        /// always match obj.Points.
        /// </summary>
        protected List<Point> linePath = new List<Point>();

        /// <summary>
        /// Snapshot taken by SavePoint. Resizing always scales from it rather than from the current
        /// points, so repeated drag events do not compound.
        /// </summary>
        private List<Point> orgLinepath;    // 原始座標


        public BrushObjectV2() { }

        /// <summary>
        /// A new stroke takes its colour, width, dash and opacity from the current PlayFunction
        /// selection. The identifier and name come from the creation time and a new Guid.
        /// </summary>
        public BrushObjectV2(Polyline line)
        {

            obj = line;
            obj.Stroke = PlayFunction.SelectedBorderColor;
            _PixelSize = PlayFunction.SelectedBorderWidth;
            obj.StrokeThickness = _PixelSize;
            // The stored style below is recorded from the same selection that sets the dash array.
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle);
            this.Children.Add(obj);

            if (PlayFunction.isOpacity)
                base.Opacity = PlayFunction.opacityRate;

            _FormatterType = "BrushObject";
            // One suffix is shared by _Identifier and _Name, so both come from the same creation
            // time and Guid.
            string uniqueSuffix = DateTime.Now.ToString() + " " + Guid.NewGuid().ToString();
            // The identifier is the hash of the same text used for _Name.
            _Identifier = MD5Core.GetHashString("BrushObject" + uniqueSuffix);
            _ForeColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            _LineColor = PlayFunction.SelectedBorderColor.Color;
            _LineDashStyle = PlayFunction.SelectedBorderStyle;
            _BackColor = DrawingTool.ToArgb(System.Windows.Media.Colors.Transparent).ToString();
            _Name = "BrushObject" + uniqueSuffix;
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";
        }


        /// <summary>
        /// Base fields load first, then the stroke's own fields. DrawObject must come after LoadXML
        /// because it reads linePath, _ForeColor, _PixelSize and _LineDashStyle.
        /// </summary>
        public BrushObjectV2(XElement el) : base()
        {
            base.LoadXML(el);
            LoadXML(el);

            DrawObject();
        }

        /// <summary>
        /// 增加筆刷的畫筆擦拭功能，類似 DotObject
        /// </summary>
        public override void Paint()
        {
            // Restyles the existing stroke with the current selection and keeps _ForeColor,
            // _LineDashStyle and _PixelSize in step, so a later SaveObject writes the new style.
            // Unlike the SetBorder methods it does not raise DirtyEvent, and it leaves opacity
            // alone.
            obj.Stroke = PlayFunction.SelectedBorderColor;
            _ForeColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle);
            _LineDashStyle = PlayFunction.SelectedBorderStyle;
            obj.StrokeThickness = PlayFunction.SelectedBorderWidth;
            _PixelSize = PlayFunction.SelectedBorderWidth;

        }

        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// 螢幕為 1024*618，因此本軟體設定初始化大小為(1000,593)，也就是預設的ParentW、H。
        /// 原本的 OBJ 之寬高，是以這個大小為基準，去求出他的比例，然後乘上某一大小的比例，指定出OBJ的大小。
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            // ReScaling 本身 method 的呼叫，是 PageObject 內所有白板物件各自進入去執行的
            // parentW 和 parentH 對應的是 PageInfo 檔案中的 tempWBFrame.Width / Height
            // 而 PageInfo 中的 Width / Height 對應的是 this.ActualWidth / Height

            // Initial() 中的 _ParentWidth = 1000; _ParentHeight = 593;  這相當於是 PageObject 的大小 => 目的是記算與歷史紀錄最初設定的白板大小為何
            // 然而實際上的白板，在整個畫面上最大會到1024*593，因為歷史紀錄中的初始化大小 (嚴格來說的初始化應該是1024*618)
            // 所以不使用整個最大化畫面的設定的話，最大使用(1000,593)。
            // 在切換白板大小為不同比例時，都會以這個大小去求出有所不同的白板大小。
            // 也因為目前白板和初始化的白板大小比例，在於寬高，其比例往往不統一，會有不同的比例程度來使用。

            // _ParentWidth, _ParentHeight 紀錄目前白板是在什麼大小下執行的。
            // _InitialTargetSize.Width/Height 則是紀錄此物件在白板大小(parentW, parentH)，這個色座標下執行的。
            // _InitialTargetSize.Width/Height 依據上面紀錄的兩個大小做計算。

            Initial();
            // The parent size is recorded even when there is no stroke to scale.
            _ParentWidth = parentW;
            _ParentHeight = parentH;

            if (obj != null)
            {
                // The points are copied out first because the collection is cleared before the
                // scaled points are added back.
                linePath = new List<Point>();
                foreach (Point pts in obj.Points)
                {
                    linePath.Add(pts);
                }

                obj.Points.Clear();
                foreach (Point p in linePath)
                {
                    double pointXPercentage = p.X / _InitialTargetSize.Width;   // 此 point 在先前 ParentWidth_1*定施定標 下的 X ， 除以現階段的白板寬 _ParentWidth_1  就可以知道此 X 座標在這個白板寬下的比例是佔多少。
                    double pointYPercentage = p.Y / _InitialTargetSize.Height;  // 此 point 在先前 ParentHeight_1*定施定標 下的 Y ， 除以現階段的白板高 _ParentHeight_1 就可以知道此 Y 座標在這個白板高下的比例是佔多少。

                    // 接下來將想 "要切換為" 的白板大小 _ParentWidth_2 與所求的比例乘上去，才是 "要切換為" 的 Width
                    double pointX = _ParentWidth * pointXPercentage;
                    // Example: with _InitialTargetSize 1000x593 and a new size of 2000x1186, the
                    // point (500, 296.5) becomes (1000, 593).
                    double pointY = _ParentHeight * pointYPercentage;

                    Point point = new Point();
                    point.X = pointX;
                    point.Y = pointY;

                    obj.Points.Add(point);
                }

                // Refreshes linePath and BoundaryPoint from the scaled points.
                SetProperties();

                // The new size becomes the base for the next ReScaling, so each call scales from
                // the previous size and not from the first one.
                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;
            }
        }

        public override void SavePoint()
        {
            // LinePath returns a new list, so later changes to obj.Points do not alter this
            // snapshot.
            orgLinepath = this.LinePath;
        }

        /// <summary>
        /// OBJ_X、OBJ_Y 是基於 Canvas 的訂位，所以 p2 是向量的座標值
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {

            // Drag vector from the grab point to the current pointer; for each edge it either
            // grows or shrinks the size.
            double newXMovement = p2.X - p1.X;
            double newYMovement = p2.Y - p1.Y;

            // These start as the current size, but each handled case overwrites the axis it
            // changes.
            double W = this.OBJ_W;
            double H = this.OBJ_H;

            // 控制 BrushObj 走向的方法
            switch(corner)
            {
                // Bottom edge: height becomes originH + dy, and each snapshot Y is scaled by
                // H/originH while X is kept. Example: originH 100 and a drag of +50 gives H 150,
                // so y 40 becomes 60. A height of 10 or less leaves the stroke and size unchanged.
                case PositionCorner.Bottom:

                    H = originH + newYMovement;
                    if (H <= 10)
                        break;

                    obj.Points.Clear();

                    foreach (Point orgp in orgLinepath)
                    {

                        double newPointY = orgp.Y / originH * H;
                        Point newPoint = new Point(orgp.X, newPointY);

                        obj.Points.Add(newPoint);
                    }
                    this.OBJ_H = H;
                    break;

                // Top edge: dragging down (positive dy) shrinks the height, and the object's top
                // follows the pointer. Example: originH 100 and dy 30 gives H 70, so y 50 becomes
                // 35.
                case PositionCorner.Top:

                    H = originH - newYMovement;
                    if (H <= 10)
                        break;
                    obj.Points.Clear();
                    foreach (Point orgp in orgLinepath)
                    {

                        double newPointY = orgp.Y / originH * H;
                        Point newPoint = new Point(orgp.X, newPointY);

                        obj.Points.Add(newPoint);
                    }
                    this.OBJ_H = H;
                    this.OBJ_Y = p2.Y;
                    break;

                // Left edge: the mirror of Top on the X axis. Width shrinks as the pointer moves
                // right, and the object's left follows p2.X.
                case PositionCorner.Left:

                    W = originW - newXMovement;

                    // Writes the computed width and movement to debug output only.
                    System.Diagnostics.Debug.WriteLine(W + " " + newXMovement);

                    if (W <= 10)
                        break;

                    obj.Points.Clear();

                    foreach (Point orgp in orgLinepath)
                    {

                        double newPointX = orgp.X / originW * W;
                        Point newPoint = new Point(newPointX, orgp.Y);

                        obj.Points.Add(newPoint);
                    }
                    this.OBJ_W = W;
                    this.OBJ_X = p2.X;
                    break;

                // Right edge: width grows with the pointer and X values are scaled by W/originW;
                // the position stays put.
                case PositionCorner.Right:

                    W = originW + newXMovement;
                    if (W <= 10)
                        break;

                    obj.Points.Clear();
                    foreach (Point orgp in orgLinepath)
                    {

                        double newPointX = orgp.X / originW * W;
                        Point newPoint = new Point(newPointX, orgp.Y);

                        obj.Points.Add(newPoint);
                    }
                    this.OBJ_W = W;

                    break;

                // Corners combine the two edge rules. If either dimension would reach 10 or less,
                // nothing changes, not even the other axis.
                case PositionCorner.LeftTop:

                    W = originW - newXMovement;
                    H = originH - newYMovement;

                    if (W <= 10 || H <= 10)
                        break;

                    obj.Points.Clear();
                    foreach (Point orgp in orgLinepath)
                    {

                        double newPointX = orgp.X / originW * W;
                        double newPointY = orgp.Y / originH * H;

                        Point newPoint = new Point(newPointX, newPointY);

                        obj.Points.Add(newPoint);
                    }
                    this.OBJ_W = W;
                    this.OBJ_H = H;
                    this.OBJ_X = p2.X;
                    this.OBJ_Y = p2.Y;
                    break;

                // Top-right corner: width grows with dx, height shrinks with dy, and only the top
                // moves.
                case PositionCorner.RightTop:

                    W = originW + newXMovement;
                    H = originH - newYMovement;

                    if (W <= 10 || H <= 10)
                        break;

                    obj.Points.Clear();
                    foreach (Point orgp in orgLinepath)
                    {

                        double newPointX = orgp.X / originW * W;
                        double newPointY = orgp.Y / originH * H;

                        Point newPoint = new Point(newPointX, newPointY);

                        obj.Points.Add(newPoint);
                    }
                    this.OBJ_W = W;
                    this.OBJ_H = H;
                    this.OBJ_Y = p2.Y;
                    break;

                // Bottom-left corner: width shrinks with dx, height grows with dy, and only the
                // left moves.
                case PositionCorner.LeftDown:

                    W = originW - newXMovement;
                    H = originH + newYMovement;

                    if (W <= 10 || H <= 10)
                        break;

                    obj.Points.Clear();
                    foreach (Point orgp in orgLinepath)
                    {

                        double newPointX = orgp.X / originW * W;
                        double newPointY = orgp.Y / originH * H;

                        Point newPoint = new Point(newPointX, newPointY);

                        obj.Points.Add(newPoint);
                    }
                    this.OBJ_W = W;
                    this.OBJ_H = H;
                    this.OBJ_X = p2.X;
                    break;

                // Bottom-right corner: both dimensions grow and the position stays put. Any corner
                // value not listed here leaves the stroke untouched.
                case PositionCorner.RightDown:

                    W = originW + newXMovement;
                    H = originH + newYMovement;

                    if (W <= 10 || H <= 10)
                        break;

                    obj.Points.Clear();
                    foreach (Point orgp in orgLinepath)
                    {

                        double newPointX = orgp.X / originW * W;
                        double newPointY = orgp.Y / originH * H;

                        Point newPoint = new Point(newPointX, newPointY);

                        obj.Points.Add(newPoint);
                    }
                    this.OBJ_W = W;
                    this.OBJ_H = H;

                    break;
            }
        }

        /// <summary>
        /// 這是白板繪畫時呼叫
        /// </summary>
        /// <param name="p1"></param>
        public void AddPoint(Point p1)
        {
            // During drawing the points are raw whiteboard coordinates; EndDraw later converts
            // them to offsets.
            obj.Points.Add(p1);
        }

        /// <summary>
        /// 使用者停止繪筆動作後的 EndDraw
        /// </summary>
        public void EndDraw()
        {
            // An empty stroke is left as it is. Otherwise the bounding box is found, the points
            // are shifted so its top-left becomes (0,0), and the object is placed and sized to
            // that box.
            if (this.obj.Points.Count > 0)
            {
                // Right and bottom start at 0, and top and left at int.MaxValue, so the first
                // point narrows each bound.
                double top = 2147483647, bot = 0, left = 2147483647, right = 0;
                for (int i = 0; i < this.obj.Points.Count; i++)
                {
                    if (this.obj.Points[i].X < left) left = this.obj.Points[i].X;
                    if (this.obj.Points[i].X > right) right = this.obj.Points[i].X;
                    if (this.obj.Points[i].Y < top) top = this.obj.Points[i].Y;
                    if (this.obj.Points[i].Y > bot) bot = this.obj.Points[i].Y;
                }

                // Example: points (110,50) and (150,80) give left 110 and top 50; they become
                // (0,0) and (40,30), and the object is 40 wide and 30 high at (110,50). A single
                // point gives zero width and height.
                PointCollection recPoints = new PointCollection();
                foreach (Point ptn in this.obj.Points)
                {
                    Point newPoint = ptn;
                    newPoint.X -= left;
                    newPoint.Y -= top;

                    recPoints.Add(newPoint);
                }

                // The shifted points go into a new collection that replaces the old one.
                this.obj.Points = recPoints;

                base.SetValue(Canvas.TopProperty, top);
                base.SetValue(Canvas.LeftProperty, left);
                base.Width = right - left;
                base.Height = bot - top;
            }
        }

        /// <summary>
        /// 儲存 linePath 的值
        /// </summary>
        public void SetProperties()
        {
            // Rebuilds linePath from obj.Points and recomputes BoundaryPoint. With no points,
            // linePath ends up empty and BoundaryPoint keeps its previous value.
            linePath = new List<Point>();

            leftLimit = 9999;
            rightLimit = -9999;
            topLimit = 9999;
            bottomLimit = -9999;

            if (obj.Points.Count > 0)
            {
                foreach (Point pts in obj.Points)
                {
                    if (pts.X <= leftLimit) leftLimit = pts.X;
                    if (pts.X >= rightLimit) rightLimit = pts.X;
                    if (pts.Y <= topLimit) topLimit = pts.Y;
                    if (pts.Y >= bottomLimit) bottomLimit = pts.Y;

                    linePath.Add(pts);
                }

                _BoundaryPoint.X = leftLimit;
                _BoundaryPoint.Y = topLimit;
                _BoundaryPoint.Width = rightLimit - leftLimit;
                _BoundaryPoint.Height = bottomLimit - topLimit;
            }

        }


        public override void LoadXML(XElement el)
        {

            // baseLoadXML is called here in addition to the base.LoadXML call made by the XElement
            // constructor.
            baseLoadXML(el);
            // The DashStyle attribute, the Points element and each Point's X and Y are required; a
            // missing one makes .Value or Elements fail on null.
            _LineDashStyle = el.Attribute("DashStyle").Value;

            IEnumerable<XElement> pointElements = el.Element("Points").Elements("Point");   // 此 XML 檔中有一個 points 的節點，然後將每個 point 包裝成可查詢的 XML 卻別
            foreach (XElement point in pointElements)
            {
                Point p = new Point();
                p.X = double.Parse(point.Attribute("X").Value);
                p.Y = double.Parse(point.Attribute("Y").Value);
                // Points are appended to the existing linePath rather than replacing it.
                linePath.Add(p);
            }
            // If no formatter type was loaded, it defaults so the object is still recognised as a
            // brush stroke.
            if (String.IsNullOrEmpty(_FormatterType))
            {
                _FormatterType = "BrushObject";
            }
        }

        public override void DrawObject()
        {
            // Each call creates a new Polyline and adds it as another child; obj then refers only
            // to the newest one.
            obj = new Polyline();

            // While the user is drawing, the list is cleared so the new Polyline starts empty and
            // is filled by AddPoint.
            if (IsUserDrawing)  // 白板中用來紀錄使用者目前畫筆資訊的
                linePath = new List<Point>();

            // With no stored colour the stroke falls back to red. With a stored colour, _LineColor
            // is set to match so SetBackgroundColor can restore it.
            if (_ForeColor != null)
            {
                obj.Stroke = DrawingTool.ColorParser(_ForeColor);
                _LineColor = DrawingTool.ColorParser(_ForeColor).Color;
            }
            else
                obj.Stroke = new SolidColorBrush(Colors.Red);

            // A zero width would make the line invisible, so it is raised to 1.
            if (_PixelSize == 0)
            {
                _PixelSize = 1;
            }

            obj.StrokeThickness = _PixelSize;

            if (linePath.Count > 0)
            {
                obj.Points.Clear();
                // 從 BrushObjectV2 XML 中塞入 Point，並沒有 X、Y 軸
                foreach (Point pts in linePath)
                {
                    obj.Points.Add(pts);
                }
            }

            // The dash array is applied after the Polyline is added, using the stored style rather
            // than the current selection.
            this.Children.Add(obj);
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
        }

        /// <summary>
        /// 使用依附在 WhiteboardObjectV2 還未衍生 BrushObjectV2 前呼叫的
        /// </summary>
        /// <param name="isDo"></param>
        public void CombineEvents(bool isDo)
        {
            // Removing before adding keeps at most one subscription per handler, however often
            // this is called with true.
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

        public override void SetBorderWidth(double w)
        {
            // Also re-applies the stored dash style, then raises DirtyEvent so listeners know the
            // object changed.
            _PixelSize = w;
            obj.StrokeThickness = _PixelSize;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
            if (DirtyEvent != null)
                DirtyEvent(this, EventArgs.Empty);
        }
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Entering passes this object to claim priority; leaving passes null to release it.
            if (GetPriorityEvent != null)
                GetPriorityEvent(this, EventArgs.Empty);
        }
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (GetPriorityEvent != null)
                GetPriorityEvent(null, EventArgs.Empty);
        }

        public override void SetBackgroundColor(bool isShow)
        {
            // The highlight colour is shown only when at least one editing permission is set, so
            // locked strokes do not react.
            if (isShow)
            {
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable)
                {
                    obj.Stroke = new SolidColorBrush(_BackupgroundColorWhenEnter);
                }
            }
            else
            {
                // The stroke goes back to the stored foreground colour. If that equals the colour
                // parsed from 0, _LineColor is used instead.
                obj.Stroke = DrawingTool.ColorParser(_ForeColor);
                SolidColorBrush recForeColor, recBackColor;
                recForeColor = DrawingTool.ColorParser(_ForeColor);
                recBackColor = DrawingTool.ColorParser(0);
                if (recForeColor.Color == recBackColor.Color)
                {
                    obj.Stroke = new SolidColorBrush(_LineColor);
                }
            }
            // This fallback width is 3, whereas DrawObject falls back to 1.
            if (_PixelSize == 0)
            {
                _PixelSize = 3;
            }
            obj.StrokeThickness = _PixelSize;
        }

        public override void SetBorderStyle(string borderStyle)
        {
            // The dash array and the stored name change together, so the saved DashStyle matches
            // what is shown.
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(borderStyle);
            _LineDashStyle = borderStyle;
            if (DirtyEvent != null)
                DirtyEvent(this, EventArgs.Empty);
        }

        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            // Stroke, _LineColor and the ARGB string _ForeColor are all updated, because saving
            // and restoring read _ForeColor.
            obj.Stroke = borderColor;
            _LineColor = borderColor.Color;
            _ForeColor = DrawingTool.ToArgb(borderColor.Color).ToString();
            if (DirtyEvent != null)
                DirtyEvent(this, EventArgs.Empty);
        }

        public XElement SaveObject()
        {
            XElement BrushObjectElement = new XElement("WhiteboardObject");
            // Shared fields go first; ShapeStyle, DashStyle and the Points child follow, and
            // LoadXML reads the last two back.
            SaveObjectBaseInfo(BrushObjectElement);
            BrushObjectElement.Add(new XAttribute("ShapeStyle", "Brush"));
            BrushObjectElement.Add(new XAttribute("DashStyle", _LineDashStyle));
            // Points come from obj.Points, not linePath, so after EndDraw they are offsets from
            // the object's position.
            BrushObjectElement.Add(SaveLinePath());
            return BrushObjectElement;
        }

        public XElement SaveLinePath()
        {
            XElement pointsElement = new XElement("Points");
            // Writes one Point element with X and Y attributes for each vertex, in drawing order.
            foreach (Point point in obj.Points)
            {
                XElement pointElement = new XElement("Point");
                pointElement.Add(new XAttribute("X", point.X));
                pointElement.Add(new XAttribute("Y", point.Y));
                pointsElement.Add(pointElement);
            }
            return pointsElement;
        }

        private void DrawObject(List<Point> linepathlist)
        {
            obj = new Polyline();
            // This empty list is replaced at once by the caller's list, which is then shared
            // rather than copied.
            linePath = new List<Point>();

            linePath = linepathlist;

            if (_ForeColor != null)
            {
                obj.Stroke = DrawingTool.ColorParser(_ForeColor);
                _LineColor = DrawingTool.ColorParser(_ForeColor).Color;
            }
            else
                obj.Stroke = new SolidColorBrush(Colors.Red);

            if (_PixelSize == 0)
            {
                _PixelSize = 1;
            }

            obj.StrokeThickness = _PixelSize;

            if (linePath.Count > 0)
            {
                obj.Points.Clear();
                foreach (Point pts in linePath)
                {
                    obj.Points.Add(pts);
                    // SetProperties runs after each added point and rescans all points so far;
                    // only the pass after the last point gives the final bounds.
                    SetProperties();
                }
            }

            this.Children.Add(obj);
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
        }

        public override void MoveTo(double x, double y)
        {
            // Only the object's position changes. The points are relative offsets, so the stroke
            // moves as a whole.
            OBJ_X = x;
            OBJ_Y = y;
        }

        public void SwitchSelectedStyle(bool isSelected)
        {
            // Selection shows an orange stroke; clearing it restores the colour parsed from
            // _ForeColor, with no _LineColor fallback.
            if (isSelected)
                obj.Stroke = new SolidColorBrush(Colors.Orange);
            else
            {
                obj.Stroke = DrawingTool.ColorParser(_ForeColor);
            }
        }
    }

}
