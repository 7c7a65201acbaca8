/*
 * Models a whiteboard line as a Polyline child element with its point list mirrored in linePath
 * and its bounding box held in _BoundaryPoint. Position setters shift every point and raise
 * DirtyEvent, while ReScaling maps linePath from the previous target size to the new parent size
 * and recomputes the bounds. Lines are created either from an existing Polyline with default
 * styling, or from XML, where base loading, local loading and DrawObject run in that order;
 * SaveObject writes back the same Points and DashStyle shape that LoadXML reads. Styling methods
 * keep the Polyline stroke, _LineColor and the _ForeColor ARGB string in step so later restores
 * and saves use the same color.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;
using eBook.Utility;

namespace eBook.Model
{
    //線條資料模型
    public class LineObject : WhiteboardObjectBase, ISaveable, ICloneable, IDeleteable
    {
        #region 1.尺寸  Size  Ok
        #region 1.1 OBJ_X  Ok
        /// <summary>
        /// Bounding-box X; assigning it translates the whole line, for example from 10 to 25 moves
        /// point (12,40) to (27,40).
        /// </summary>
        public override Double OBJ_X
        {
            get { return this._BoundaryPoint.X; }
            set
            {
                Double deltaX = value - this._BoundaryPoint.X;
                List<Point> listP = new List<Point>();
                // New points are gathered in a separate list because obj.Points cannot be modified
                // while it is being enumerated.
                foreach (Point p in obj.Points)
                {
                    listP.Add(new Point(p.X + deltaX, p.Y));
                }
                obj.Points.Clear();
                foreach (Point p in listP) { obj.Points.Add(p); }

                // linePath becomes a new list, so any other object that shared the old list keeps
                // its points.
                this.linePath = listP;

                this._BoundaryPoint.X = value;
                //通知畫面
                if (this.DirtyEvent != null)
                {
                    this.DirtyEvent(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        #region 1.2 OBJ_Y  Ok
        /// <summary>
        /// Same translation as OBJ_X, applied to Y.
        /// </summary>
        public override Double OBJ_Y
        {
            get { return this._BoundaryPoint.Y; }
            set
            {
                Double deltaY = value - this._BoundaryPoint.Y;
                List<Point> listP = new List<Point>();
                foreach (Point p in obj.Points)
                {
                    listP.Add(new Point(p.X, p.Y + deltaY));
                }
                obj.Points.Clear();
                foreach (Point p in listP) { obj.Points.Add(p); }

                this.linePath = listP;

                this._BoundaryPoint.Y = value;
                //通知畫面
                if (this.DirtyEvent != null)
                {
                    this.DirtyEvent(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        #region 1.3 OBJ_W  Ok
        /// <summary>
        /// Changes the bounds width and the Polyline element's Width; point coordinates are not
        /// scaled.
        /// </summary>
        public override Double OBJ_W
        {
            get { return this._BoundaryPoint.Width; }
            set
            {
                this._BoundaryPoint.Width = value;
                this.obj.Width = this._BoundaryPoint.Width;
                //通知畫面
                if (this.DirtyEvent != null)
                {
                    this.DirtyEvent(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        #region 1.4 OBJ_H  Ok
        /// <summary>
        /// Changes the bounds height and the Polyline element's Height; point coordinates are not
        /// scaled.
        /// </summary>
        public override Double OBJ_H
        {
            get { return this._BoundaryPoint.Height; }
            set
            {
                this._BoundaryPoint.Height = value;
                this.obj.Height = this._BoundaryPoint.Height;
                //通知畫面
                if (this.DirtyEvent != null)
                {
                    this.DirtyEvent(this, EventArgs.Empty);
                }
            }
        }
        #endregion
        #endregion

        #region 3.移動照片相關  Ok
        #region 3.1 ClickedX  Ok
        /// <summary>
        /// Stores the click position held in the base field Clicked_X.
        /// </summary>
        public override Double ClickedX
        {
            get { return this.Clicked_X; }
            set { this.Clicked_X = value; }
        }
        #endregion

        #region 3.2 ClickedY  Ok
        public override Double ClickedY
        {
            get { return this.Clicked_Y; }
            set { this.Clicked_Y = value; }
        }
        #endregion
        #endregion

        //物件 - Polyline(LineObject與SymbolObject使用的幾何圖形)
        protected Polyline obj = null;

        /// <summary>
        /// Polyline(LineObject與SymbolObject使用的幾何圖形)
        /// </summary>
        public Polyline ObjLine
        {
            // Null until the Polyline constructor or DrawObject assigns it; most members
            // dereference it without a check.
            get { return this.obj; }
            set { this.obj = value; }
        }


        /// <summary>
        /// Point source for saving and for ReScaling; kept in step with obj.Points by the setters,
        /// SetSize and ReScaling.
        /// </summary>
        public List<Point> linePath = new List<Point>();

        #region 4.共用屬性  Ok
        private string _LineDashStyle = "Solid";
        private Color _LineColor = Colors.Black;
        #endregion

        //建構式
        #region 構造函數
        public LineObject()
        {
        }

        /// <summary>
        /// Takes the given Polyline, styles it black, 3 pixels and solid, and adds it as a child.
        /// </summary>
        public LineObject(Polyline line)
        {
            this.obj = line;
            this.obj.Stroke = new SolidColorBrush(this._LineColor);   //_ForeColor

            // Thickness is kept in _PixelSize so DrawObject, SetBackgroundColor and SetBorderWidth
            // can reapply it.
            this._PixelSize = 3;
            this.obj.StrokeThickness = this._PixelSize;
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(this._LineDashStyle);
            this.Children.Add(this.obj);

            this._FormatterType = "LineObject";
            // The identifier is a hash of the type name plus a new Guid, so each line gets its own
            // identifier.
            this._Identifier = MD5Core.GetHashString("LineObject" + Guid.NewGuid().ToString());
            this._ForeColor = DrawingTool.ToArgb(Colors.Black).ToString();
            this._LineDashStyle = "Solid";
            this._BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            // The name carries the creation time as text.
            this._Name = "LineObject" + DateTime.Now.ToString();
            this._IsSelected = "0";
            this._LayerIndex = 1;
            this._OrderIndex = 1;
            this._Visible = "true";

            // Removing before adding keeps a single subscription per handler.
            MouseEnter -= new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            MouseEnter += new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            MouseLeave -= new System.Windows.Input.MouseEventHandler(OnMouseLeave);
            MouseLeave += new System.Windows.Input.MouseEventHandler(OnMouseLeave);
        }

        /// <summary>
        /// The Polyline created by DrawObject starts without points; ReScaling fills them from
        /// linePath.
        /// </summary>
        public LineObject(XElement el)
        {
            //initial do 
            base.LoadXML(el);
            // local do
            LoadXML(el);
            //Dealer local View
            DrawObject();
        }
        #endregion

        public override void Initial()
        {
            base.Initial();
        }


        /// <summary>
        /// 重新調整大小
        /// </summary>
        public override void ReScaling(Double parentW, Double parentH, Double offsetX, Double offsetY)
        {
            // Scales each point by the ratio of the new parent size to the last target size: with
            // a target of 800x600 and a parent of 1600x1200, point (400,300) becomes (800,600).
            Initial();
            _ParentWidth = parentW;
            _ParentHeight = parentH;
            if (obj != null)
            {
                obj.Points.Clear();
                foreach (Point p1 in linePath)
                {
                    Double scalX = p1.X / _InitialTargetSize.Width;
                    Double scalY = p1.Y / _InitialTargetSize.Height;
                    Double px = _ParentWidth * scalX;
                    Double py = _ParentHeight * scalY;
                    Point p2 = new Point();
                    p2.X = px;
                    p2.Y = py;

                    obj.Points.Add(p2);
                }

                // linePath is replaced by a copy of the scaled points, so the next call scales
                // from these values.
                linePath = new List<Point>();
                foreach (Point p1 in obj.Points)
                {
                    linePath.Add(p1);
                }

                SetProperties();
            }

            // The new parent size becomes the reference for the next call, which keeps repeated
            // rescaling relative rather than cumulative.
            _InitialTargetSize.Width = parentW;
            _InitialTargetSize.Height = parentH;
        }


        //調整大小
        public override void SetSize(Point p1, Point p2)
        {
            // Requires obj.Points to hold at least two points; linePath is reset to just these
            // two.
            obj.Points[0] = p1;
            obj.Points[1] = p2;

            linePath = new List<Point>();
            linePath.Add(p1);
            linePath.Add(p2);

            SetProperties();
            //通知畫面
            if (this.DirtyEvent != null)
            {
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }

        //縮放功能
        public void Resizing(Point originP1, Point originP2, Point mouseP, PositionCorner corner, Double originW, Double originH)
        {
            // Only the first origin point and the mouse point are used; SetSize already raised
            // DirtyEvent, so listeners are notified twice per call.
            SetSize(originP1, mouseP);
            //通知畫面
            if (this.DirtyEvent != null)
            {
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }

        //根據座標重設其他物件值
        private void SetProperties()
        {
            //重新定義外框座標與大小
            Double left = 9999, right = -9999, top = 9999, bottom = -9999;
            foreach (Point p in obj.Points)
            {
                if (p.X <= left) left = p.X;
                if (p.X >= right) right = p.X;
                if (p.Y <= top) top = p.Y;
                if (p.Y >= bottom) bottom = p.Y;
            }
            this._BoundaryPoint.X = left;
            this._BoundaryPoint.Y = top;

            this._BoundaryPoint.Width = right - left;
            this._BoundaryPoint.Height = bottom - top;
        }

        #region 2.讀取與儲存
        /// <summary>
        /// Points are appended to linePath without clearing it; the Points element and the
        /// DashStyle attribute must exist or the lookups throw.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);

            var PointList = el.Element("Points").Elements("Point");
            Point p = new Point();
            foreach (XElement pElement in PointList)
            {
                p = new Point();
                // Double.Parse uses the current culture, so the saved number format must match it.
                p.X = Double.Parse(pElement.Attribute("X").Value);
                p.Y = Double.Parse(pElement.Attribute("Y").Value);
                linePath.Add(p);
            }

            // An empty formatter type from the stored data defaults to LineObject.
            if (string.IsNullOrEmpty(this._FormatterType))
            {
                this._FormatterType = "LineObject";
            }
            this._LineDashStyle = el.Attribute("DashStyle").Value;
        }

        /// <summary>
        /// 依Model內容繪製線條
        /// </summary>
        public override void DrawObject()
        {
            // Each call creates and adds a new Polyline; a null _ForeColor falls back to a red
            // stroke.
            this.obj = new Polyline();
            if (this._ForeColor != null)
            {
                this.obj.Stroke = DrawingTool.ColorParser(this._ForeColor);
                this._LineColor = DrawingTool.ColorParser(this._ForeColor).Color;
            }
            else
            {
                this.obj.Stroke = new SolidColorBrush(Colors.Red);
            }

            this.obj.StrokeThickness = this._PixelSize;
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(this._LineDashStyle);
            this.Children.Add(this.obj);

            MouseEnter -= new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            MouseEnter += new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            MouseLeave -= new System.Windows.Input.MouseEventHandler(OnMouseLeave);
            MouseLeave += new System.Windows.Input.MouseEventHandler(OnMouseLeave);
        }

        /// <summary>
        /// Announces this line on enter and a null sender on leave, so listeners can tell which
        /// object has the pointer.
        /// </summary>
        private void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (this.GetPriorityEvent != null)
            {
                this.GetPriorityEvent(this, EventArgs.Empty);
            }
        }
        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (this.GetPriorityEvent != null)
            {
                this.GetPriorityEvent(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 設定可點擊時之顏色
        /// </summary>
        /// <param name="isShow"></param>
        public override void SetBackgroundColor(bool isShow)
        {
            // The hover color is applied only when at least one editing flag allows interaction.
            if (isShow)
            {
                if (this._IsSizeable || this._IsMoveable || this._IsEraseable || this._IsChangeable)
                {
                    obj.Stroke = new SolidColorBrush(this._BackupgroundColorWhenEnter);
                }
            }
            else
            {
                obj.Stroke = DrawingTool.ColorParser(this._ForeColor);
                // If the stored color equals the color parsed from 0, the remembered _LineColor is
                // used instead.
                var tmepColor = DrawingTool.ColorParser(this._ForeColor);
                var target = DrawingTool.ColorParser(0);
                if (tmepColor.Color == target.Color)
                {
                    obj.Stroke = new SolidColorBrush(this._LineColor);
                }
            }
            this.obj.StrokeThickness = this._PixelSize;
        }

        public override void SetBorderWidth(Double w)
        {
            this._PixelSize = w;
            this.obj.StrokeThickness = this._PixelSize;
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(this._LineDashStyle);
            //通知畫面
            if (this.DirtyEvent != null)
            {
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }
        public override void SetBorderStyle(String borderStyle)
        {
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(borderStyle);
            this._LineDashStyle = borderStyle;
            //通知畫面
            if (this.DirtyEvent != null)
            {
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Updates all three color stores so SaveObject and SetBackgroundColor reproduce this
        /// color.
        /// </summary>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            this.obj.Stroke = borderColor;
            this._LineColor = borderColor.Color;
            this._ForeColor = DrawingTool.ToArgb(borderColor.Color).ToString();
            //通知畫面
            if (this.DirtyEvent != null)
            {
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Writes base info plus ShapeStyle, DashStyle and a Points element, matching what LoadXML
        /// reads.
        /// </summary>
        public XElement SaveObject()
        {
            XElement xelement = new XElement("WhiteboardObject");

            //基本資料 
            this.SaveObjectBaseInfo(xelement);

            xelement.Add(new XAttribute("ShapeStyle", "Line"));
            xelement.Add(new XAttribute("DashStyle", this._LineDashStyle));
            xelement.Add(SaveLinePath());
            return xelement;
        }
        public XElement SaveLinePath()
        {
            XElement xelement = new XElement("Points");
            // An empty linePath yields an empty Points element, which LoadXML reads back as no
            // points.
            if (this.linePath.Count > 0)
            {
                foreach (Point p in linePath)
                {
                    XElement pPoint = new XElement("Point");
                    pPoint.Add(new XAttribute("X", p.X));
                    pPoint.Add(new XAttribute("Y", p.Y));
                    xelement.Add(pPoint);
                }
            }
            return xelement;
        }
        #endregion

        #region 5.複製
        /// <summary>
        /// Builds a blank line, copies state into it, then creates its Polyline with DrawObject.
        /// </summary>
        public WhiteboardObjectBase Clone()
        {
            LineObject Clone = new LineObject();
            this.Clone(Clone);
            Clone.DrawObject();
            return Clone;
        }

        public void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {
            // A target that is not a LineObject is left unchanged.
            LineObject line = whiteboardObjectBase as LineObject;
            if (line != null)
            {
                line.obj = new Polyline();
                this.CloneProperties(line);
                //克隆 自有屬性
                line.linePath = new List<Point>();
                // Both objects then reference the same list until one of them assigns a new one
                // (OBJ_X, OBJ_Y, SetSize and ReScaling do).
                line.linePath = this.linePath;
                line._LineDashStyle = this._LineDashStyle;
                line._LineColor = this._LineColor;
            }
        }

        #endregion

        #region 6.移動圖形 MoveTo
        /// <summary>
        /// Moves through the property setters, so the points shift and DirtyEvent is raised once
        /// for X and once for Y.
        /// </summary>
        public override void MoveTo(Double x, Double y)
        {
            //使用 設定座標值
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }
        #endregion

        #region 7.是否包含於RectangleGeometry
        /// <summary>
        /// Returns this line when its bounding box overlaps r, otherwise null; the test uses the
        /// box, not the line segments.
        /// </summary>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            Rect rect = new Rect();
            rect.Width = this._BoundaryPoint.Width;
            rect.Height = this._BoundaryPoint.Height;
            rect.X = this._BoundaryPoint.X;
            rect.Y = this._BoundaryPoint.Y;
            rect.Intersect(r);
            if (!rect.IsEmpty)
            {
                return this;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Selection shows an orange stroke; deselection restores the stored _ForeColor.
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                this.obj.Stroke = new SolidColorBrush(Colors.Orange);
            }
            else
            {
                this.obj.Stroke = DrawingTool.ColorParser(this._ForeColor);
            }
        }
    }
}
