/*
 * Represents one freehand stroke as a WPF Polyline added to this whiteboard object's children.
 * While drawing, AddPoint appends points and EndDraw moves them so the smallest X and Y become
 * zero, then places and sizes the object on its Canvas. Stroke colour, width and dash style are
 * copied into fields (_ForeColor, _LineColor, _PixelSize, _LineDashStyle), and SaveObject writes
 * those fields to XML. The XElement constructor reads them back through LoadXML and then rebuilds
 * the Polyline in DrawObject. Resizing scales a snapshot taken by SavePoint, and ReScaling maps
 * the points from _InitialTargetSize onto a new parent size.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Xml.Linq;
using eBook.Utility;

namespace eBook.Model
{
	// 手寫
	public class BrushObjectV2 : WhiteboardObjectBaseV2, ISaveable
	{
		#region Fields (3)

		/// <summary>
		/// The stroke's Polyline. It stays null after the parameterless constructor until
		/// DrawObject assigns one, so HasPoint, AddPoint, Paint and the Set* methods need one of
		/// those to run first.
		/// </summary>
		private Polyline obj = null;

        /// <summary>
        /// Point extremes used by SetProperties. They start at 9999 and -9999 so the first point
        /// replaces each one. EndDraw declares locals with the same names and leaves these fields
        /// alone.
        /// </summary>
        private double leftLimit = 9999, rightLimit = -9999, topLimit = 9999, bottomLimit = -9999;

		/// <summary>
		/// Dash style name that is passed to PlayFunction.BorderStyleDefinition and saved as the
		/// DashStyle attribute.
		/// </summary>
		private string _LineDashStyle = "Solid";

        /// <summary>
        /// Plain stroke colour kept beside _ForeColor. SaveObject puts the opacity into its alpha
        /// and rebuilds _ForeColor from it, and SetBackgroundColor falls back to it.
        /// </summary>
        private Color _LineColor = Colors.Black;

        /// <summary>
        /// Working copy of the points. LoadXML appends to it so DrawObject can fill the Polyline,
        /// while the LinePath getter, ReScaling and SetProperties replace it with a fresh copy of
        /// obj.Points.
        /// </summary>
        protected List<Point> linePath = new List<Point>();

        /// <summary>
        /// Snapshot that Resizing scales from. SavePoint has to fill it before a resize, or
        /// Resizing walks a null list and throws.
        /// </summary>
        private List<Point> orgLinepath;

		#endregion Fields

		#region Properties (4)

        /// <summary>
        /// 取得手寫的邊界（位置與大小）
        /// </summary>
        public Rect BoundaryPoint
        {
            // Backed by _BoundaryPoint, which SetProperties fills from the point extremes.
            // CompleteDraw changes only its location and keeps its width and height.
            get { return _BoundaryPoint; }
            set { _BoundaryPoint = value; }
        }

        public bool HasPoint
        {
            get
            {
                if (obj.Points.Count > 0)
                    return true;
                else
                    return false;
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

        /// <summary>
        /// Every read rebuilds linePath from the live Polyline, so a list given to the setter lasts
        /// only until the next read. Each read returns a new list, which later edits of obj.Points
        /// do not change.
        /// </summary>
        public List<Point> LinePath
        {
            get
            {
                linePath = new List<Point>();
                foreach (Point p1 in obj.Points)
                {
                    linePath.Add(p1);
                }

                return linePath;
            }
            set { linePath = value; }
        }

		#endregion Properties

		#region Constructors (3)

		/// <summary>
		/// Creates no Polyline, so DrawObject must follow before the stroke can be used.
		/// </summary>
		public BrushObjectV2()
		{
            // With Config.brushObjectMoveable off, the stroke takes no hit testing, so mouse
            // clicks and drags pass through it.
            if (!Config.brushObjectMoveable)
                IsHitTestVisible = false;
		}

		/// <summary>
		/// Used for live drawing. It takes the Polyline being drawn and applies the colour, width
		/// and dash style currently selected in PlayFunction.
		/// </summary>
		public BrushObjectV2(Polyline line)
		{
			obj = line;
			obj.Stroke = PlayFunction.SelectedBorderColor;
			_PixelSize = PlayFunction.SelectedBorderWidth;
			obj.StrokeThickness = _PixelSize;
			obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle);

			this.Children.Add(obj);

			// When global opacity is on, the whole object is faded. SaveObject later folds this
			// same rate into the saved colour's alpha.
			if (PlayFunction.isOpacity)
				base.Opacity = PlayFunction.opacityRate;

			_FormatterType = "BrushObject";
            // The identifier is a hash of the type name and a new Guid.
            _Identifier = MD5Core.GetHashString(_FormatterType + Guid.NewGuid().ToString());

            // The colour is also kept as the string form of its ARGB value, which is the form
            // SaveObject and DrawObject pass through DrawingTool.
            _ForeColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            _LineColor = PlayFunction.SelectedBorderColor.Color;
			_LineDashStyle = PlayFunction.SelectedBorderStyle;
			_BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
			// Base state is kept as strings and indexes, not booleans, and is saved in that form.
			_IsSelected = "0";
			_LayerIndex = 1;
			_OrderIndex = 1;
			_Visible = "true";

            if (!Config.brushObjectMoveable)
                IsHitTestVisible = false;
		}

		/// <summary>
		/// LoadXML has to run before DrawObject, because DrawObject reads _ForeColor, _PixelSize,
		/// _LineDashStyle and the linePath filled from the Points element.
		/// </summary>
		public BrushObjectV2(XElement el)
		{
			base.LoadXML(el);
			LoadXML(el);
			DrawObject();
		}

		#endregion Constructors

		#region Methods (28)

		// Public Methods (16) 

		#region modified version 20140305

        public override void Paint()
        {
			// Reapplies the current PlayFunction selection to the stroke and mirrors it into the
			// saved fields, so a later SaveObject writes the new style.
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
        /// Scales every point by the ratio of the new parent size to _InitialTargetSize. For
        /// example, with an initial size of 1000x500 and a new parent of 2000x1000, the point
        /// (100,50) becomes (200,100). The new size is then stored, so the next call scales from
        /// it.
        /// </summary>
        public override void ReScaling(double parentW, double parentH ,double offsetX, double offsetY)
        {
            Initial();
            _ParentWidth = parentW;
            _ParentHeight = parentH;

            if (obj != null)
            {
                // The points are copied first because obj.Points is cleared before the scaled
                // points are added back.
                linePath = new List<Point>();

                foreach (Point p1 in obj.Points)
                {
                    linePath.Add(p1);
                }

                obj.Points.Clear();

                double pX = 0, pY = 0, pW = 0, pH = 0;
                Point p2;

                foreach (Point p1 in linePath)
                {
                    pX = p1.X / _InitialTargetSize.Width;
                    pY = p1.Y / _InitialTargetSize.Height;
                    pW = _ParentWidth * pX;
                    pH = _ParentHeight * pY;
                    p2 = new Point();
                    p2.X = pW;
                    p2.Y = pH;
                    obj.Points.Add(p2);
                }

                // Recomputes linePath and the boundary from the scaled points before the target
                // size is updated.
                SetProperties();
                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;
            }
        }

        /// <summary>
        /// Takes a copy of the current points as the base for the next Resizing calls.
        /// </summary>
        public override void SavePoint()
        {
            orgLinepath = LinePath;
        }

        /// <summary>
        /// p1 is where the drag started and p2 is where the pointer is now. Each case works out a
        /// new width or height from originW and originH and scales every snapshot point by new/old.
        /// For example, with originH 100 and a bottom drag of +50, desH is 150 and a point at Y 40
        /// moves to 60. Top and left drags subtract the distance, so dragging those edges inward
        /// shrinks the stroke.
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            double distanceX = p2.X - p1.X;
            double distanceY = p2.Y - p1.Y;

            double desW, desH;
            double desX = OBJ_W, desY = OBJ_H;
            Point pTemp;
            Point p;

            switch (corner)
            {
                case PositionCorner.Bottom:
                    desH = originH + distanceY;
                    // A size of 10 or less breaks out before clearing, so the points and OBJ_H
                    // keep their previous values.
                    if (desH <= 10)
                        break;

                    obj.Points.Clear();
                    foreach (Point pp in orgLinepath)
                    {
                        pTemp = pp;
                        desY = pTemp.Y / originH * desH;
                        p = new Point(pTemp.X, desY);
                        obj.Points.Add(p);
                    }

                    OBJ_H = desH;
                    break;
                case PositionCorner.Top:
                    // Dragging the top edge down makes distanceY positive and the height smaller.
                    // Points are still scaled from a zero origin, so OBJ_Y is set to the pointer
                    // to move the stroke.
                    desH = originH - distanceY;
                    if (desH <= 10)
                        break;
                    
                    obj.Points.Clear();
                    foreach (Point pp in orgLinepath)
                    {
                        pTemp = pp;
                        desY = pTemp.Y / originH * desH;
                        p = new Point(pTemp.X, desY);
                        obj.Points.Add(p);
                    }
                    
                    OBJ_H = desH;
                    OBJ_Y = p2.Y;
                    break;
                case PositionCorner.Left:
                    // For the left edge, OBJ_X follows the pointer in the same way that OBJ_Y does
                    // for the top edge.
                    desW = originW - distanceX;
                    System.Diagnostics.Debug.WriteLine(desW + " " + distanceX);
                    if (desW <= 10)
                        break;

                    obj.Points.Clear();
                    foreach (Point pp in orgLinepath)
                    {
                        pTemp = pp;
                        desX = pTemp.X / originW * desW;
                        p = new Point(desX, pTemp.Y);
                        obj.Points.Add(p);
                    }

                    OBJ_W = desW;
                    OBJ_X = p2.X;
                    break;
                case PositionCorner.Right:
                    desW = originW + distanceX;
                    if (desW <= 10)
                        break;

                    obj.Points.Clear();
                    foreach (Point pp in orgLinepath)
                    {
                        pTemp = pp;
                        desX = pTemp.X / originW * desW;
                        p = new Point(desX, pTemp.Y);
                        obj.Points.Add(p);
                    }

                    OBJ_W = desW;
                    break;
                // In corner cases both new dimensions must be above 10, or nothing changes. OBJ_X
                // and OBJ_Y move only for corners on the left or top side.
                case PositionCorner.LeftTop:
                    desW = originW - distanceX;
                    desH = originH - distanceY;
                    if (desW <= 10 || desH <= 10)
                        break;

                    obj.Points.Clear();
                    foreach (Point pp in orgLinepath)
                    {
                        pTemp = pp;
                        desX = pTemp.X / originW * desW;
                        desY = pTemp.Y / originH * desH;
                        p = new Point(desX, desY);
                        obj.Points.Add(p);
                    }

                    OBJ_W = desW;
                    OBJ_H = desH;
                    OBJ_X = p2.X;
                    OBJ_Y = p2.Y;
                    break;
                case PositionCorner.RightTop:
                    desW = originW + distanceX;
                    desH = originH - distanceY;
                    if (desW <= 10 || desH <= 10)
                        break;

                    obj.Points.Clear();
                    foreach (Point pp in orgLinepath)
                    {
                        pTemp = pp;
                        desX = pTemp.X / originW * desW;
                        desY = pTemp.Y / originH * desH;
                        p = new Point(desX, desY);
                        obj.Points.Add(p);
                    }

                    OBJ_W = desW;
                    OBJ_H = desH;
                    OBJ_Y = p2.Y;
                    break;
                case PositionCorner.LeftDown:
                    desW = originW - distanceX;
                    desH = originH + distanceY;
                    if (desW <= 10 || desH <= 10)
                        break;

                    obj.Points.Clear();
                    foreach (Point pp in orgLinepath)
                    {
                        pTemp = pp;
                        desX = pTemp.X / originW * desW;
                        desY = pTemp.Y / originH * desH;
                        p = new Point(desX, desY);
                        obj.Points.Add(p);
                    }

                    OBJ_W = desW;
                    OBJ_H = desH;
                    OBJ_X = p2.X;
                    break;
                case PositionCorner.RightDown:
                    desW = originW + distanceX;
                    desH = originH + distanceY;
                    if (desW <= 10 || desH <= 10)
                        break;

                    obj.Points.Clear();
                    foreach (Point pp in orgLinepath)
                    {
                        pTemp = pp;
                        desX = pTemp.X / originW * desW;
                        desY = pTemp.Y / originH * desH;
                        p = new Point(desX, desY);
                        obj.Points.Add(p);
                    }

                    OBJ_W = desW;
                    OBJ_H = desH;
                    break;
            }
        }

        /// <summary>
        /// Appends a point without updating any bounds. EndDraw or SetProperties works those out
        /// later.
        /// </summary>
        public void AddPoint(Point p1)
        {
            obj.Points.Add(p1);
        }

        /// <summary>
        /// Moves the stroke to its own origin. For example, points (120,80) and (150,100) become
        /// (0,0) and (30,20), and the object is placed at Left 120 and Top 80 with size 30x20. An
        /// empty stroke is left as it is.
        /// </summary>
        public void EndDraw()
        {
            if (obj.Points.Count > 0)
            {
                double topLimit = int.MaxValue;
                double bottomLimit = 0;
                double leftLimit = int.MaxValue;
                double rightLimit = 0;
                for (int i = 0; i < obj.Points.Count; i++)
                {
                    if (obj.Points[i].X < leftLimit)
                        leftLimit = obj.Points[i].X;
                    if (obj.Points[i].X > rightLimit)
                        rightLimit = obj.Points[i].X;
                    if (obj.Points[i].Y < topLimit)
                        topLimit = obj.Points[i].Y;
                    if (obj.Points[i].Y > bottomLimit)
                        bottomLimit = obj.Points[i].Y;
                }

                // A new PointCollection is built and assigned, not edited in place, and each Point
                // is a struct copy that is shifted before it is added.
                PointCollection tempPointCollections = new PointCollection();
                foreach (Point item in obj.Points)
                {
                    Point point = item;
                    point.X -= leftLimit;
                    point.Y -= topLimit;
                    tempPointCollections.Add(point);
                }
                obj.Points = tempPointCollections;
                this.SetValue(Canvas.TopProperty, topLimit);
                this.SetValue(Canvas.LeftProperty, leftLimit);
                this.Width = rightLimit - leftLimit;
                this.Height = bottomLimit - topLimit;
            }
        }

        /// <summary>
        /// Keeps the current boundary size and moves only its location to (x, y).
        /// </summary>
        public void CompleteDraw(double x, double y)
        {
            BoundaryPoint = new Rect(x, y, BoundaryPoint.Width, BoundaryPoint.Height);
        }

        /// <summary>
        /// Rebuilds linePath from the Polyline in one pass while tracking the extremes, then stores
        /// them as the boundary rectangle. With no points, linePath is left empty and the boundary
        /// is not changed.
        /// </summary>
        public void SetProperties()
        {
            linePath = new List<Point>();
            leftLimit = 9999;
            rightLimit = -9999;
            topLimit = 9999;
            bottomLimit = -9999;
            if (obj.Points.Count > 0)
            {
                foreach (Point p in obj.Points)
                {
                    if (p.X <= leftLimit)
                        leftLimit = p.X;
                    if (p.X >= rightLimit)
                        rightLimit = p.X;
                    if (p.Y <= topLimit)
                        topLimit = p.Y;
                    if (p.Y >= bottomLimit)
                        bottomLimit = p.Y;
                    linePath.Add(p);
                }
                _BoundaryPoint.X = leftLimit;
                _BoundaryPoint.Y = topLimit;
                _BoundaryPoint.Width = rightLimit - leftLimit;
                _BoundaryPoint.Height = bottomLimit - topLimit;
            }
        }

        /// <summary>
        /// Reads the DashStyle attribute and each Points/Point X and Y. A missing attribute or
        /// Points element throws a NullReferenceException. Points are appended to linePath, so
        /// DrawObject has to follow to show them.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);

            _LineDashStyle = el.Attribute("DashStyle").Value;

            foreach (XElement item in el.Element("Points").Elements("Point"))
            {
                Point p = new Point();
                // Numbers are parsed with PlayFunction.CurrentCultureInfo, so saved values must
                // match that culture's number format.
                p.X = double.Parse(item.Attribute("X").Value, PlayFunction.CurrentCultureInfo);
                p.Y = double.Parse(item.Attribute("Y").Value, PlayFunction.CurrentCultureInfo);
                linePath.Add(p);
            }

            // Older or partial data without a formatter type is treated as a brush stroke.
            if (String.IsNullOrEmpty(_FormatterType))
            {
                _FormatterType = "BrushObject";
            }
        }

        /// <summary>
        /// Builds a new Polyline from the fields and adds it to the children. When IsUserDrawing is
        /// set, linePath is emptied first, so the stroke starts with no points and is filled
        /// through AddPoint.
        /// </summary>
        public override void DrawObject()
        {
            obj = new Polyline();

            if (IsUserDrawing)
                linePath = new List<Point>();

            // Without a stored colour the stroke is red. A width of 0 becomes 2.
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
                _PixelSize = 2;
            obj.StrokeThickness = _PixelSize;

            if (linePath.Count > 0)
            {
                obj.Points.Clear();
                foreach (Point p in linePath)
                {
                    obj.Points.Add(p);
                }
            } 

            this.Children.Add(obj);

            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
        }

        /// <summary>
        /// Removing the handlers before adding them means repeated calls with true still leave only
        /// one subscription of each.
        /// </summary>
        public void CombineEvents(bool isDo)
        {
            if (isDo)
            {
                this.MouseEnter -= OnMouseEnter;
                this.MouseLeave -= OnMouseLeave;

                this.MouseEnter += OnMouseEnter;
                this.MouseLeave += OnMouseLeave;
            }
            else
            {
                this.MouseEnter -= OnMouseEnter;
                this.MouseLeave -= OnMouseLeave;
            }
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

        /// <summary>
        /// Raises GetPriorityEvent with this stroke as the sender when the pointer enters, and with
        /// a null sender when it leaves. Listeners can use this to track which stroke, if any, is
        /// under the pointer.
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
        /// When isShow is true, the hover colour is used only if the stroke can be sized, moved,
        /// erased or changed. Otherwise the stored colour comes back, and if it parses to the same
        /// colour as ColorParser(0), _LineColor is used instead. A width of 0 becomes 3 here.
        /// </summary>
        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow == true)
            {
                if (_IsSizeable == true || _IsMoveable == true || _IsEraseable == true || _IsChangeable == true)
                {
                    obj.Stroke = new SolidColorBrush(_BackupgroundColorWhenEnter);
                }
            }
            else
            {
                obj.Stroke = DrawingTool.ColorParser(_ForeColor);
                SolidColorBrush s = DrawingTool.ColorParser(_ForeColor);
                SolidColorBrush s2 = DrawingTool.ColorParser(0);
                if (s.Color == s2.Color)
                {
                    obj.Stroke = new SolidColorBrush(_LineColor);
                }

            }
            //若線寬為0，就用預設值
            if (_PixelSize == 0)
                _PixelSize = 3;
            obj.StrokeThickness = _PixelSize;
        }

        /// <summary>
        /// Stores the style name so DrawObject, SetBorderWidth and SaveObject use it. It then
        /// raises DirtyEvent so listeners know there are unsaved changes.
        /// </summary>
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
        /// Updates the drawn brush and both colour fields together, so the saved colour matches
        /// what is shown.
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
		///  處理 Save ，轉換為 XElement，在註記本的 Save 中被呼叫
		/// </summary>
		/// <returns></returns>
		public XElement SaveObject()
		{
			// Clears _Name, puts the opacity rate into the colour's alpha, and writes the base
			// attributes, ShapeStyle and DashStyle.
			Utilities.Log(String.Format("SaveObject:{0}", this.GetType()));
			XElement item = new XElement("WhiteboardObject");

			_Name = "";
			if (base.Opacity < 1)
			{
				_LineColor.A = (byte)(PlayFunction.opacityRate * 255);
			}
			_ForeColor = DrawingTool.ToArgb(_LineColor).ToString();

			SaveObjectBaseInfo(item);
			Data.AddAttribute(item, "ShapeStyle", "Brush", true);
			Data.AddAttribute(item, "DashStyle", _LineDashStyle, true);

            // Returns null when the stroke has no points. The method then returns null instead of
            // an element.
            XElement linepath = SaveLinePath();

            double ratioX = 0, ratioY = 0;
            // Parses the base attributes without a culture argument, while the point values below
            // are parsed as invariant because XAttribute writes doubles in that format.
            string orgW = item.Attribute("InitialTargetSize.Width").Value;
            string orgH = item.Attribute("InitialTargetSize.Height").Value;
            // Only the two presentation modes set the ratios. They rewrite the coordinates against
            // a 1024x768 or 525x740 reference. For example, a width of 2048 gives ratioX 2, the
            // saved target width becomes 1024, and a point X of 300 is saved as 150.
            if (PlayFunction.OpMode == OperationMode.Presentation)
            {
                ratioX = double.Parse(orgW) / 1024;
                ratioY = double.Parse(orgH) / 768;
                item.Attribute("InitialTargetSize.Width").Value = 1024.ToString();
                item.Attribute("InitialTargetSize.Height").Value = 768.ToString();
            }
            else if (PlayFunction.OpMode == OperationMode.Presentation2)
            {
                ratioX = double.Parse(orgW) / 525;
                ratioY = double.Parse(orgH) / 740;
                item.Attribute("InitialTargetSize.Width").Value = 525.ToString();
                item.Attribute("InitialTargetSize.Height").Value = 740.ToString();
            }
            // Bounds are divided by the ratios and cut to integers before they are written.
            Data.AddAttribute(item, "BoundaryPoint.Bounds.Size.Width", ((int)(OBJ_W / ratioX)).ToString(), true);
            Data.AddAttribute(item, "BoundaryPoint.Bounds.Size.Height", ((int)(OBJ_H / ratioY)).ToString(), true);
            Data.AddAttribute(item, "BoundaryPoint.Bounds.Location.X", ((int)(OBJ_X / ratioX)).ToString(), true);
            Data.AddAttribute(item, "BoundaryPoint.Bounds.Location.Y", ((int)(OBJ_Y / ratioY)).ToString(), true);
            if (linepath != null)
            {
                foreach (XElement p in linepath.Elements("Point"))
                {
                    p.Attribute("X").Value = ((int)(double.Parse(p.Attribute("X").Value, System.Globalization.CultureInfo.InvariantCulture) / ratioX)).ToString();
                    p.Attribute("Y").Value = ((int)(double.Parse(p.Attribute("Y").Value, System.Globalization.CultureInfo.InvariantCulture) / ratioY)).ToString();
                }
                item.Add(linepath);
            }
            else
                return null;

			return item;
		}

        /// <summary>
        /// Writes each point of the Polyline as a Point element with X and Y attributes under
        /// Points. It returns null for an empty stroke, so callers must check for null.
        /// </summary>
        public XElement SaveLinePath()
        {
            #region Line Path
			XElement pathEl = new XElement("Points");
            foreach (Point p in obj.Points)
            {
				XElement pointEl = new XElement("Point");
                pointEl.Add(new XAttribute("X", p.X));
                pointEl.Add(new XAttribute("Y", p.Y));
                pathEl.Add(pointEl);
            }
            if (!obj.Points.Any()) return null;
            else return pathEl;
            #endregion
        }

        /// <summary>
        /// Works like DrawObject but takes the list directly and uses width 1 when _PixelSize is 0.
        /// SetProperties runs after each point, so the last call sets the bounds from all the
        /// points.
        /// </summary>
        private void DrawObject(List<Point> linepathlist)
        {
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
                _PixelSize = 1;
            obj.StrokeThickness = _PixelSize;

            if (linePath.Count > 0)
            {
                obj.Points.Clear();
                foreach (Point p in linePath)
                {
                    obj.Points.Add(p);
                    SetProperties();
                }
            }

            this.Children.Add(obj);

            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle); 

        }

        /// <summary>
        /// Changes only OBJ_X and OBJ_Y. The stroke's own points keep their positions relative to
        /// the object.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            OBJ_X = x;
            OBJ_Y = y;
        }

        /// <summary>
        /// Selection turns the stroke orange. Deselecting restores the stored colour without the
        /// _LineColor fallback that SetBackgroundColor uses.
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

        /// <summary>
        /// Writes the points as absolute positions under IntegerPath by adding base.BoundaryPoint's
        /// location and subtracting 0.057 times its width from X. For example, X 10 with a base X
        /// of 100 and a width of 200 gives 98.6. It returns null when there are no points.
        /// </summary>
        internal XElement SaveAbsluteLinePath()
        {
            #region Line Path
            XElement pathEl = new XElement("IntegerPath");
            foreach (Point p in obj.Points)
            {
                XElement pointEl = new XElement("Point");
                pointEl.Add(new XAttribute("X", p.X + base.BoundaryPoint.X - base.BoundaryPoint.Width * 0.057));
                pointEl.Add(new XAttribute("Y", p.Y + base.BoundaryPoint.Y));
                pathEl.Add(pointEl);
            }
            if (!obj.Points.Any()) return null;
            else return pathEl;
            #endregion
        }

        /// <summary>
        /// Moves every point in place by the given offset. The boundary and linePath are not
        /// recomputed, so call SetProperties afterwards if they are needed.
        /// </summary>
        public void Shift(Point point)
        {
            for (int i = 0; i < obj.Points.Count; i++)
            {
                obj.Points[i] = new Point(obj.Points[i].X + point.X, obj.Points[i].Y + point.Y);
            }
        }

		#endregion modified version 20140305

		#endregion Methods
    }
}
