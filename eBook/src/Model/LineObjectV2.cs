/*
 * Represents one straight line on the whiteboard as a Line child inside this panel. Mirroring
 * through the scale transform st (held in tg) keeps the Line's local start point at (0,0). An
 * object is built either from the current pen settings in PlayFunction (the Line constructor) or
 * from saved XML (the XElement constructor runs base.LoadXML, then LoadXML, then DrawObject).
 * While drawing or resizing, SetSize turns two points into a length plus a flip direction. Style
 * setters update both the visual Line and the fields that SaveObject writes back, and most of them
 * raise DirtyEvent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;
using eBook.Utility;
namespace eBook.Model
{
    /// <summary>
    /// Whiteboard line object that can be saved to XML through SaveObject and recreated through the
    /// XElement constructor.
    /// </summary>
    public class LineObjectV2 : WhiteboardObjectBaseV2, ISaveable
    {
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
        /// <summary>
        /// Setting this only rebinds the field; it does not add the new Line to Children and does
        /// not apply any stroke settings.
        /// </summary>
        public Line ObjLine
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
        /// Stays null until the Line constructor or DrawObject runs, and nearly every method below
        /// dereferences it, so one of those must come first.
        /// </summary>
        private Line obj = null;
        /// <summary>
        /// Name of the dash style, turned into a dash array by PlayFunction.BorderStyleDefinition
        /// and saved as the DashStyle attribute.
        /// </summary>
        private string _LineDashStyle = "Solid";
        /// <summary>
        /// Last real stroke colour; SetBackgroundColor falls back to it when _ForeColor parses to
        /// the same colour as ColorParser(0).
        /// </summary>
        private Color _LineColor = Colors.Black;
        /// <summary>
        /// 初始化
        /// </summary>
        public LineObjectV2()
        {
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="line"></param>
        public LineObjectV2(Line line)
        {
            // Adopts the caller's Line and styles it from the currently selected pen colour, width
            // and dash style.
            obj = line;
            obj.Stroke = PlayFunction.SelectedBorderColor;
            _PixelSize = PlayFunction.SelectedBorderWidth;
            obj.StrokeThickness = _PixelSize;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle);
            Children.Add(obj);
            _FormatterType = "LineObject";
            // The identifier is built from a new Guid. The name is built from the default DateTime
            // text, which has no milliseconds, so two lines made within the same second get the
            // same name.
            _Identifier = MD5Core.GetHashString("LineObject" + Guid.NewGuid().ToString());
            // The colour is kept as the text of ToArgb's result, which ColorParser reads back in
            // DrawObject, SetBackgroundColor and SwitchSelectedStyle.
            _ForeColor = eBook.Utility.DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            _LineDashStyle = PlayFunction.SelectedBorderStyle;
            _BackColor = eBook.Utility.DrawingTool.ToArgb(Colors.Transparent).ToString();
            _Name = "LineObject" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";
            // Removing each handler before adding it keeps exactly one subscription, even if the
            // same wiring runs again.
            this.MouseEnter -= OnMouseEnter;
            this.MouseEnter += OnMouseEnter;
            this.MouseLeave -= OnMouseLeave;
            this.MouseLeave += OnMouseLeave;
            // st must sit inside tg, and tg must be the RenderTransform, before SetSize flips the
            // line through st's scales.
            tg.Children.Add(st);
            st.ScaleX = 1;
            st.ScaleY = 1;
            this.RenderTransform = tg;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="el"></param>
        public LineObjectV2(XElement el)
        {
            // DrawObject has to come last because it reads _ForeColor, _PixelSize, _LineDashStyle,
            // OBJ_W and OBJ_H, which loading fills in.
            base.LoadXML(el);
            LoadXML(el);
            DrawObject();
        }
        /// <summary>
        /// 播放時塗鴉
        /// </summary>
        public override void Paint()
        {
            // Re-applies the current global pen selection to the drawn line, and to the fields
            // that are saved, without raising DirtyEvent.
            obj.Stroke = PlayFunction.SelectedBorderColor;
            _ForeColor = eBook.Utility.DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle);
            _LineDashStyle = PlayFunction.SelectedBorderStyle;
            obj.StrokeThickness = PlayFunction.SelectedBorderWidth;
            _PixelSize = PlayFunction.SelectedBorderWidth;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initial()
        {
            base.Initial();
        }
        /// <summary>
        /// 繪製時調整大小
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        public override void SetSize(Point p1, Point p2)
        {
            // Example: p1=(100,50), p2=(40,80) gives i=-60 and j=30, so ScaleX becomes -1 and
            // ScaleY becomes 1. The line runs from (0,0) to (60,30), and OBJ_X=100, OBJ_Y=50,
            // OBJ_W=60, OBJ_H=30. The mirror then draws it leftward from the panel origin.
            var i = p2.X - p1.X;
            var j = p2.Y - p1.Y;
            if (i < 0)
            {
                if (st.ScaleX != -1) st.ScaleX = -1;
            }
            else
            {
                if (st.ScaleX != 1) st.ScaleX = 1;
            }
            if (j < 0)
            {
                if (st.ScaleY != -1) st.ScaleY = -1;
            }
            else
            {
                if (st.ScaleY != 1) st.ScaleY = 1;
            }
            //將起始座標設定為0 , 跟unity一致
            obj.X1 = 0;
            obj.Y1 = 0;
            // Only magnitudes go into the Line; the sign of each direction lives solely in st's
            // scales.
            obj.X2 = Math.Abs(i);
            obj.Y2 = Math.Abs(j);
            //拖拉後需變更原始座標
            OBJ_X = p1.X;
            OBJ_Y = p1.Y;
            // Width and height are therefore never negative, and SaveObject stores the flip
            // through ScaleX and ScaleY.
            OBJ_W = Math.Abs(i);
            OBJ_H = Math.Abs(j);

            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 縮放時調整大小
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="mousePoint"></param>
        /// <param name="corner"></param>
        /// <param name="originW"></param>
        /// <param name="originH"></param>
        public override void Resizing(Point origin, Point mousePoint, PositionCorner corner, double originW, double originH)
        {
            // RightDown keeps the stored start (OBJ_X, OBJ_Y) and moves the end to the mouse,
            // while LeftTop treats the mouse as the new start and origin as the end. For any other
            // corner the size is left unchanged and only DirtyEvent fires.
            if (corner == PositionCorner.RightDown)
            {
                SetSize(new Point(OBJ_X, OBJ_Y), mousePoint);
            }
            else if(corner == PositionCorner.LeftTop)
            {
                SetSize(mousePoint , origin);
            }
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 頁面讀取
        /// </summary>
        /// <param name="el"></param>
        public override void LoadXML(XElement el)
        {
            // Fills the common fields through baseLoadXML. The ScaleX, ScaleY and DashStyle
            // attributes are required, because reading .Value on a missing attribute throws
            // NullReferenceException.
            baseLoadXML(el);
            // On the XML path this is where st joins tg; DrawObject later assigns tg as the
            // RenderTransform.
            tg.Children.Add(st);
            st.ScaleX = double.Parse(el.Attribute("ScaleX").Value, PlayFunction.CurrentCultureInfo);
            st.ScaleY = double.Parse(el.Attribute("ScaleY").Value, PlayFunction.CurrentCultureInfo);
            // Files without a formatter type get the same "LineObject" value that the Line
            // constructor assigns.
            if (string.IsNullOrEmpty(_FormatterType))
            {
                _FormatterType = "LineObject";
            }
            _LineDashStyle = el.Attribute("DashStyle").Value;
        }
        /// <summary>
        /// 繪製物件
        /// </summary>
        public override void DrawObject()
        {
            // Each call creates a fresh Line, adds it to Children and rebinds obj to it.
            obj = new Line();
            // When _ForeColor is null the stroke is red and _LineColor keeps its black default.
            if (_ForeColor != null)
            {
                obj.Stroke = eBook.Utility.DrawingTool.ColorParser(_ForeColor);
                _LineColor = eBook.Utility.DrawingTool.ColorParser(_ForeColor).Color;
            }
            else
            {
                obj.Stroke = new SolidColorBrush(Colors.Red);
            }
            obj.StrokeThickness = this._PixelSize;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
            Children.Add(obj);
            obj.X1 = 0;
            obj.Y1 = 0;
            // The line always starts at the local origin; the direction restored from ScaleX and
            // ScaleY comes from tg.
            obj.X2 = OBJ_W;
            obj.Y2 = OBJ_H;
            this.RenderTransform = tg;
            this.MouseEnter -= OnMouseEnter;
            this.MouseEnter += OnMouseEnter;
            this.MouseLeave -= OnMouseLeave;
            this.MouseLeave += OnMouseLeave;
        }
        /// <summary>
        /// Mouse
        /// </summary>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Reports this object on pointer entry; OnMouseLeave reports null instead.
            if (GetPriorityEvent != null)
            {
                GetPriorityEvent(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Mouse
        /// </summary>
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (GetPriorityEvent != null)
            {
                GetPriorityEvent(null, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 設定背景色
        /// </summary>
        /// <param name="isShow"></param>
        public override void SetBackgroundColor(bool isShow)
        {
            // The highlight colour is used only when the object is sizeable, moveable, erasable or
            // changeable; otherwise the stroke is left as it is.
            if (isShow)
            {
                if (this._IsSizeable || this._IsMoveable || this._IsEraseable || this._IsChangeable)
                    obj.Stroke = new SolidColorBrush(_BackupgroundColorWhenEnter);
            }
            else
            {
                // Restores the stored colour. If that colour matches what ColorParser gives for 0,
                // _LineColor is used instead so the line stays visible.
                obj.Stroke = eBook.Utility.DrawingTool.ColorParser(_ForeColor);

                SolidColorBrush color = eBook.Utility.DrawingTool.ColorParser(_ForeColor);
                SolidColorBrush transparent = eBook.Utility.DrawingTool.ColorParser(0);

                if (color.Color == transparent.Color)
                {
                    obj.Stroke = new SolidColorBrush(_LineColor);
                }
            }
            // Both branches re-apply the stored thickness.
            this.obj.StrokeThickness = this._PixelSize;
        }
        /// <summary>
        /// 設定線的粗細
        /// </summary>
        /// <param name="w"></param>
        public override void SetBorderWidth(double w)
        {
            // Updates the stored width, the visible thickness and the dash array together, then
            // marks the object dirty.
            _PixelSize = w;
            this.obj.StrokeThickness = _PixelSize;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(this._LineDashStyle);

            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 設定實虛線style
        /// </summary>
        /// <param name="borderStyle"></param>
        public override void SetBorderStyle(string borderStyle)
        {
            // Keeps the visual dash array and the saved style name in step.
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(borderStyle);
            _LineDashStyle = borderStyle;
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 設定線的顏色
        /// </summary>
        /// <param name="borderColor"></param>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            // Updates the brush, _LineColor and the saved ARGB text together so that drawing,
            // SetBackgroundColor and saving all agree.
            obj.Stroke = borderColor;
            _LineColor = borderColor.Color;
            _ForeColor = eBook.Utility.DrawingTool.ToArgb(borderColor.Color).ToString();
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 儲存XML
        /// </summary>
        /// <returns></returns> 
        public XElement SaveObject()
        {
            // Writes the common base info, then the line attributes. LoadXML reads DashStyle,
            // ScaleX and ScaleY back; ShapeStyle is not read there.
            XElement WhiteboardObject_XML = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(WhiteboardObject_XML);
            WhiteboardObject_XML.Add(new XAttribute("ShapeStyle", "Line"));
            WhiteboardObject_XML.Add(new XAttribute("DashStyle", _LineDashStyle));
            WhiteboardObject_XML.Add(new XAttribute("ScaleX", st.ScaleX));
            WhiteboardObject_XML.Add(new XAttribute("ScaleY", st.ScaleY));
            return WhiteboardObject_XML;
        }
        /// <summary>
        /// 移動
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public override void MoveTo(double x, double y)
        {
            // Changes only the stored coordinates; it neither moves the visual nor raises
            // DirtyEvent.
            OBJ_X = x;
            OBJ_Y = y;
        }
        /// <summary>
        /// 切換物件被選中時的樣式
        /// </summary>
        /// <param name="isSelected"></param>
        public void SwitchSelectedStyle(bool isSelected)
        {
            // Selection shows an orange stroke. Deselecting restores the colour from _ForeColor
            // without the transparent fallback that SetBackgroundColor applies.
            if (isSelected)
            {
                obj.Stroke = new SolidColorBrush(Colors.Orange);
            }
            else
            {
                obj.Stroke = eBook.Utility.DrawingTool.ColorParser(_ForeColor);
            }
        }
    }
}
