/*
 * Represents a straight line on the whiteboard as a container holding a Line from (0,0) to a
 * non-negative width and height. The line's direction is carried by a ScaleTransform, which is
 * flipped to -1 on each axis the drag went backwards. An instance is built either from a freshly
 * drawn Line, taking the currently selected border colour, width and dash style, or from a saved
 * XElement, whose fields are loaded before DrawObject rebuilds the Line. The style setters update
 * the visible Line and the fields SaveObject writes together, and most of them raise DirtyEvent.
 */
using System;
using System.Windows;
using System.Windows.Shapes;
using System.Xml.Linq;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using eBook.Utility;

namespace eBook.Model
{
    public class LineObjectV2 : WhiteboardObjectBaseV2, ISaveable
    {
        public override double ClickedX
        {
            get { return this.Clicked_X; }
            set { this.Clicked_X = value; }
        }

        public override double ClickedY
        {
            get { return this.Clicked_Y; }
            set { this.Clicked_Y = value; }
        }

        private Line obj = null;
        public Line ObjLine
        {
            get { return this.obj; }
            set { this.obj = value; }
        }

        /// <summary>
        /// The dash style name and stroke colour are kept beside the Line so they can be saved and
        /// restored, and SetBackgroundColor falls back to the colour.
        /// </summary>
        private string _LineDashStyle = "Solid";
        private Color _LineColor = Colors.Black;

        public LineObjectV2()
        {
        }

        /// <summary>
        /// Expects a non-null Line; its stroke, thickness and dash come from the current
        /// PlayFunction selections and are copied into the saved fields.
        /// </summary>
        public LineObjectV2(Line line)
        {
            this.obj = line;
            this.obj.Stroke = PlayFunction.SelectedBorderColor;
            this._PixelSize = PlayFunction.SelectedBorderWidth;
            this.obj.StrokeThickness = this._PixelSize;
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle);
            this.Children.Add(obj);

            //基本屬性
            this._FormatterType = "LineObject";
            // The identifier hashes a fresh GUID, so each new line gets its own value, and the
            // name embeds the current time.
            this._Identifier = MD5Core.GetHashString("LineObject" + Guid.NewGuid().ToString());
            this._ForeColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            this._LineDashStyle = PlayFunction.SelectedBorderStyle;
            this._BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            this._Name = "LineObject" + DateTime.Now.ToString();
            this._IsSelected = "0";
            this._LayerIndex = 1;
            this._OrderIndex = 1;
            this._Visible = "true";

            // Removing each handler before adding it keeps a single subscription if this wiring
            // runs again on the same instance.
            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
            // The scale transform starts unflipped inside the group that becomes the render
            // transform, so SetSize only has to change st.
            this.tg.Children.Add(st);
            this.st.ScaleX = 1.0;
            this.st.ScaleY = 1.0;
            this.RenderTransform = tg;
        }

        /// <summary>
        /// Stored fields must be loaded first because DrawObject reads them to create the Line.
        /// </summary>
        public LineObjectV2(XElement el)
        {
            base.LoadXML(el);
            this.LoadXML(el);
            this.DrawObject();
        }

        /// <summary>
        /// Applies the toolbox's current colour, dash style and width to both the Line and the
        /// saved fields; it raises no DirtyEvent.
        /// </summary>
        public override void Paint()
        {
            this.obj.Stroke = PlayFunction.SelectedBorderColor;
            this._ForeColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle);
            this._LineDashStyle = PlayFunction.SelectedBorderStyle;
            this.obj.StrokeThickness = PlayFunction.SelectedBorderWidth;
            this._PixelSize = PlayFunction.SelectedBorderWidth;
        }

        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// Both points are in the parent's coordinates, with p1 as the anchor and p2 as the free
        /// end. For example, p1 (100,100) and p2 (40,160) give width -60 and height 60, so ScaleX
        /// becomes -1, ScaleY 1, the Line runs (0,0)-(60,60), and the stored box is X 100, Y 100, W
        /// 60, H 60.
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            double width = p2.X - p1.X;
            double height = p2.Y - p1.Y;

            if (width < 0)
            {
                if (this.st.ScaleX != -1.0)
                    this.st.ScaleX = -1.0;
            }
            else
            {
                if (this.st.ScaleX != 1.0)
                    this.st.ScaleX = 1.0;
            }

            if (height < 0)
            {
                if (this.st.ScaleY != -1.0)
                    this.st.ScaleY = -1.0;
            }
            else
            {
                if (this.st.ScaleY != 1.0)
                    this.st.ScaleY = 1.0;
            }


            obj.X1 = 0.0;
            obj.Y1 = 0.0;
            obj.X2 = Math.Abs(width);
            obj.Y2 = Math.Abs(height);
            
            this.OBJ_X = p1.X;
            this.OBJ_Y = p1.Y;
            this.OBJ_W = Math.Abs(width);
            this.OBJ_H = Math.Abs(height);

            if (DirtyEvent != null)
                DirtyEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only RightDown and LeftTop change the line: RightDown keeps the stored corner as the
        /// anchor and follows the mouse, while LeftTop uses the mouse as the first point and origin
        /// as the second. Other corners only raise DirtyEvent, and these two raise it twice because
        /// SetSize also does.
        /// </summary>
        public override void Resizing(Point origin, Point mousePoint, PositionCorner corner, double originW, double originH)
        {
            //左上角不能移動
            if (corner == PositionCorner.RightDown)
                this.SetSize(new Point(OBJ_X, OBJ_Y), mousePoint);
            //右下角不能移動
            else if (corner == PositionCorner.LeftTop)
                this.SetSize(mousePoint, origin);

            if (DirtyEvent != null)
                DirtyEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// The ScaleX, ScaleY and DashStyle attributes must be present, since XElement.Attribute
        /// returns null for a missing one and reading Value then throws; SaveObject writes all
        /// three.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            this.tg.Children.Add(st);
            this.st.ScaleX = double.Parse(el.Attribute("ScaleX").Value);
            this.st.ScaleY = double.Parse(el.Attribute("ScaleY").Value);

            if (string.IsNullOrEmpty(this._FormatterType))  //補足_FormatterType屬性
                this._FormatterType = "LineObject";

            this._LineDashStyle = el.Attribute("DashStyle").Value;
        }

        /// <summary>
        /// Builds a new Line from the loaded fields, with red as the fallback stroke when the fore
        /// colour is null. The end point uses OBJ_W and OBJ_H, which SetSize stores as absolute
        /// values, and the loaded flips in tg restore the direction.
        /// </summary>
        public override void DrawObject()
        {
            obj = new Line();
            if (this._ForeColor != null)
            {
                this.obj.Stroke = DrawingTool.ColorParser(this._ForeColor);
                this._LineColor = DrawingTool.ColorParser(this._ForeColor).Color;
            }
            else
                this.obj.Stroke = new SolidColorBrush(Colors.Red);

            this.obj.StrokeThickness = _PixelSize;
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(this._LineDashStyle);
            this.Children.Add(obj);

            obj.X1 = 0;
            obj.Y1 = 0;
            obj.X2 = this.OBJ_W;
            obj.Y2 = this.OBJ_H;

            this.RenderTransform = tg;

            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (this.GetPriorityEvent != null)
                this.GetPriorityEvent(this, EventArgs.Empty);
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Passes null instead of this as the sender, so listeners can tell the pointer has
            // left this object.
            if (this.GetPriorityEvent != null)
                this.GetPriorityEvent(null, EventArgs.Empty);
        }

        /// <summary>
        /// When shown, the highlight colour applies only if the object can be sized, moved, erased
        /// or changed. When hidden, the stroke comes back from _ForeColor, or from _LineColor when
        /// _ForeColor parses to the same colour as ColorParser(0). The thickness is reapplied in
        /// either case.
        /// </summary>
        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow)
            {
                if (this._IsSizeable || this._IsMoveable || this._IsEraseable || this._IsChangeable)
                {
                    this.obj.Stroke = new SolidColorBrush(_BackupgroundColorWhenEnter);
                }
            }
            else
            {
                this.obj.Stroke = DrawingTool.ColorParser(this._ForeColor);

                //由於_ForeColor一開始為黑色(ARGB為4278190080)將value轉為0可確認是否為黑色
                SolidColorBrush colorBrush = DrawingTool.ColorParser(this._ForeColor);
                SolidColorBrush blackBrush = DrawingTool.ColorParser(0);
                if (colorBrush.Color == blackBrush.Color)
                    this.obj.Stroke = new SolidColorBrush(_LineColor);
            }

            this.obj.StrokeThickness = _PixelSize;
        }

        public override void SetBorderWidth(double w)
        {
            this._PixelSize = w;
            this.obj.StrokeThickness = w;
            // Rebuilds the dash array from the stored style each time the width changes.
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(this._LineDashStyle);

            if (DirtyEvent != null)
                DirtyEvent(this, EventArgs.Empty);
        }

        public override void SetBorderStyle(string borderStyle)
        {
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(borderStyle);
            this._LineDashStyle = borderStyle;

            if (DirtyEvent != null)
                DirtyEvent(this, EventArgs.Empty);
        }

        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            // Keeps three copies in step: the Line's brush, _LineColor used by SetBackgroundColor,
            // and the ARGB string that is saved.
            this.obj.Stroke = borderColor;
            this._LineColor = borderColor.Color;
            this._ForeColor = DrawingTool.ToArgb(borderColor.Color).ToString();

            if (DirtyEvent != null)
                DirtyEvent(this, EventArgs.Empty);
        }

        public XElement SaveObject()
        {
            // Writes the shared base attributes plus the dash style and the two flip factors, the
            // three extra attributes LoadXML reads back.
            XElement el = new XElement("WhiteboardObject");
            this.SaveObjectBaseInfo(el);
            el.Add(new XAttribute("ShapeStyle", "Line"));
            el.Add(new XAttribute("DashStyle", _LineDashStyle));
            el.Add(new XAttribute("ScaleX", st.ScaleX));
            el.Add(new XAttribute("ScaleY", st.ScaleY));

            return el;
        }

        public override void MoveTo(double x, double y)
        {
            // Only records the new position and, unlike the style setters, raises no DirtyEvent.
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }

        public void SwitchSelectedStyle(bool isSelected)
        {
            // Selection shows an orange stroke, and deselecting restores the stroke from
            // _ForeColor.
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
