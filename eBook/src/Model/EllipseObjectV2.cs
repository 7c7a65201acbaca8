/*
 * Draws an ellipse on a whiteboard and keeps its look in string and number fields that SaveObject
 * writes to XML and LoadXML reads back. An instance is built either from a live Ellipse, taking
 * the current PlayFunction tool settings, or from XML, where LoadXML fills the fields and
 * DrawObject rebuilds the shape from them. SetSize and Resizing turn mouse points into OBJ_X,
 * OBJ_Y, OBJ_W and OBJ_H, and ReScaling maps _BoundaryPoint onto a new parent size. Edits raise
 * DirtyEvent, and mouse enter and leave raise GetPriorityEvent.
 */
using System;
using System.Windows;
using System.Xml.Linq;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Controls;
using eBook.Utility;
using System.Windows.Input;

namespace eBook.Model
{
    public class EllipseObjectV2 : WhiteboardObjectBaseV2, ISaveable
    {
        #region Private Variables
        // 用來畫橢圓用的物件
        private Ellipse obj;

        private string _BorderStyle;
        private string _ShapeStyle;
        private string _BorderColor;

        private Double _BorderWidth;
        private int _RectangleOrderIndex;
        #endregion

        #region Public Variables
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

        #endregion

        #region Public Methods
        public EllipseObjectV2()
        {
            
        }

        public EllipseObjectV2(Ellipse ellipse)
        {
            obj = ellipse;
            // The stroke, thickness and dash pattern come from the current PlayFunction tool
            // settings; the same values are copied into the saved fields below so a later save
            // matches what is drawn.
            obj.Stroke = PlayFunction.SelectedBorderColor;
            obj.StrokeThickness = PlayFunction.SelectedBorderWidth;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle);
            Children.Add(obj);


            _FormatterType = "EllipseObject";
            // The identifier comes from a new Guid and the name from the current time, so two
            // ellipses created within the same clock tick get the same name only.
            _Identifier = MD5Core.GetHashString("EllipseObject" + Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            _BorderStyle = PlayFunction.SelectedBorderStyle;
            _BorderColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            _Name = "EllipseObject-" + DateTime.Now.ToString();
            _IsSelected = "N";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _PixelSize = PlayFunction.SelectedBorderWidth;
            _Visible = "true";

            // Removing before adding keeps exactly one subscription per handler, because
            // DrawObject hooks the same two handlers.
            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
        }



        public EllipseObjectV2(XElement el)
        {
            // LoadXML must run first because DrawObject reads _BorderStyle, _BorderColor,
            // _PixelSize, OBJ_W and OBJ_H.
            LoadXML(el);

            DrawObject(); 
        }

        /// <summary>
        /// 填色
        /// </summary>
        public override void Fill()
        {
            // The fill uses the selected border brush, so a filled ellipse takes the same color as
            // the current stroke setting.
            obj.Fill = PlayFunction.SelectedBorderColor;
        }

        /// <summary>
        /// 顏色
        /// </summary>
        public override void Paint()
        {
            // Each visual change is copied to its saved field so that SaveObject writes what is
            // shown. Both _BorderColor and _ForeColor are updated here.
            obj.Stroke = PlayFunction.SelectedBorderColor;
            _ForeColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            _BorderColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();

            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle);
            _BorderStyle = PlayFunction.SelectedBorderStyle;

            obj.StrokeThickness = PlayFunction.SelectedBorderWidth;
            _PixelSize = PlayFunction.SelectedBorderWidth;
        }

        public override void Initial()
        {
            base.Initial();
        }

        public override void ReScaling(double parentW, double parentH,double offsetX,double offsetY)
        {
            this.Initial();

            //* offsetX, offsetY 不需要特別處理, 在 WhiteboardObjectBaseV2 Canvas.SetLeft 時已加在x, y 上

            _ParentWidth = parentW;
            _ParentHeight = parentH;

            // Size and position are kept as fractions of the previous target size. For example, a
            // boundary of (40, 20, 100, 50) on a 400 by 200 target gives ratios 0.25 and 0.25 for
            // size and 0.1 and 0.1 for position; on an 800 by 400 parent that becomes w 200, h
            // 100, x1 80, y1 40.
            double ratioX = _BoundaryPoint.Width / _InitialTargetSize.Width;
            double ratioY = _BoundaryPoint.Height / _InitialTargetSize.Height;

            double ratioX1 = _BoundaryPoint.X / _InitialTargetSize.Width;
            double ratioY1 = _BoundaryPoint.Y / _InitialTargetSize.Height;

            double w = _ParentWidth * ratioX;
            double h = _ParentHeight * ratioY;

            double x1 = _ParentWidth * ratioX1;
            double y1 = _ParentHeight * ratioY1;
            
            obj.Width = w;
            obj.Height = h;
            obj.SetValue(Canvas.LeftProperty, x1);
            obj.SetValue(Canvas.TopProperty, y1);

            // The new boundary and target size are stored so the next call scales from this state
            // and not from the original one; repeated calls with the same parent size therefore
            // leave the shape unchanged.
            _BoundaryPoint.X = x1;
            _BoundaryPoint.Y = y1;
            _BoundaryPoint.Width = w;
            _BoundaryPoint.Height = h;
            _InitialTargetSize.Width = parentW; 
            _InitialTargetSize.Height = parentH;
        }

        public override void SetSize(Point p1, Point p2)
        {
            // A negative difference means the drag went left or up, so the left or top edge is p2
            // and not p1. For example, p1 (100, 100) to p2 (60, 130) gives OBJ_X 60, OBJ_W 40,
            // OBJ_Y 100 and OBJ_H 30.
            double x = p2.X - p1.X;
            double y = p2.Y - p1.Y;

            if (x < 0)
            {
                // The ellipse is pinned at 0,0 inside this object in every branch; placement is
                // carried by OBJ_X and OBJ_Y instead.
                obj.SetValue(Canvas.LeftProperty, (double)(0));
                obj.Width = Math.Abs(p2.X - p1.X);
                OBJ_X = p2.X;
                OBJ_W = Math.Abs(p2.X - p1.X);
            }
            else
            {
                obj.SetValue(Canvas.LeftProperty, (double)(0));
                obj.Width = Math.Abs(p2.X - p1.X);
                OBJ_X = p1.X;
                OBJ_W = Math.Abs(p2.X - p1.X);
            }

            if (y < 0)
            {
                obj.SetValue(Canvas.TopProperty, (double)(0));
                obj.Height = Math.Abs(p2.Y - p1.Y);
                OBJ_Y = p2.Y;
                OBJ_H = Math.Abs(p2.Y - p1.Y);
            }
            else
            {
                obj.SetValue(Canvas.TopProperty, (double)(0));
                obj.Height = Math.Abs(p2.Y - p1.Y);
                OBJ_Y = p1.Y;
                OBJ_H = Math.Abs(p2.Y - p1.Y);
            }
            System.Diagnostics.Debug.WriteLine(obj.Width + " " + obj.Height);

            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        ///<summary>
        ///走正向，配合滑鼠的方向在設定大小，
        ///另外，要記得記錄已改變的大小，以供儲存之用
        ///</summary>
        /// <param name="p1">按下的座標</param>
        /// <param name="p2">移動到的座標</param>
        /// <param name="corner">框框左上左下右上右下左右上下哪一點</param>
        /// <param name="originW">框框的原來寬度</param>
        /// <param name="originH">框框的原來高度</param>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            // Each case adds the drag delta to the original size for right and bottom handles and
            // subtracts it for left and top handles. For example, RightDown with an original size
            // of 100 by 50 and a drag from (200, 200) to (230, 190) gives w 130 and h 40. Handles
            // on the left or top also move OBJ_X or OBJ_Y to p2, so the opposite edge stays put.
            double deltaX = p2.X - p1.X;
            double deltaY = p2.Y - p1.Y;
            double minSize = 10;    //至少還有 10 X 10 大

            double w, h;
            switch (corner)
            {
                case PositionCorner.Top:
                    h = originH - deltaY;
                    // When the result would be 10 or smaller, the stored size is reset to the
                    // ellipse's current size and the position is not moved, so the shape and its
                    // saved values stay in step.
                    if (h <= minSize)
                        OBJ_H = obj.Height;
                    else
                    {
                        OBJ_H = h;
                        obj.Height = OBJ_H;
                        OBJ_Y = p2.Y;
                    }
                    break;

                case PositionCorner.LeftTop:
                    w = originW - deltaX;
                    h = originH - deltaY;
                    // Corner handles reject the whole step if either side gets too small, so width
                    // and height never change separately at a corner.
                    if (w <= minSize || h <= minSize)
                    {
                        OBJ_W = obj.Width;
                        OBJ_H = obj.Height;
                    }
                    else
                    {
                        OBJ_W = w;
                        OBJ_H = h;
                        obj.Width = OBJ_W;
                        obj.Height = OBJ_H;
                        OBJ_X = p2.X;
                        OBJ_Y = p2.Y;
                    }
                    break;

                case PositionCorner.Left:
                    w = originW - deltaX;
                    if (w <= minSize)
                    {
                        OBJ_W = obj.Width;
                    }
                    else
                    {
                        OBJ_W = w;
                        obj.Width = OBJ_W;
                        OBJ_X = p2.X;
                    }
                    break;

                case PositionCorner.LeftDown:
                    w = originW - deltaX;
                    h = originH + deltaY;
                    if (w <= minSize || h <= minSize)
                    {
                        OBJ_W = obj.Width;
                        OBJ_H = obj.Height;
                    }
                    else
                    {
                        OBJ_W = w;
                        OBJ_H = h;
                        obj.Width = OBJ_W;
                        obj.Height = OBJ_H;
                        OBJ_X = p2.X;
                    }
                    break;

                case PositionCorner.RightTop:
                    w = originW + deltaX;
                    h = originH - deltaY;
                    if (w <= minSize || h <= minSize)
                    {
                        OBJ_W = obj.Width;
                        OBJ_H = obj.Height;
                    }
                    else
                    {
                        OBJ_W = w;
                        OBJ_H = h;
                        obj.Width = OBJ_W;
                        obj.Height = OBJ_H;
                        OBJ_Y = p2.Y;
                    }
                    break;

                case PositionCorner.Right:
                    w = originW + deltaX;
                    if (w <= minSize)
                    {
                        OBJ_W = obj.Width;
                    }
                    else
                    {
                        OBJ_W = w;
                        obj.Width = OBJ_W;
                    }
                    break;

                case PositionCorner.RightDown:
                    w = originW + deltaX;
                    h = originH + deltaY;
                    if (w <= minSize || h <= minSize)
                    {
                        OBJ_W = obj.Width;
                        OBJ_H = obj.Height;
                    }
                    else
                    {
                        OBJ_W = w;
                        OBJ_H = h;
                        obj.Width = OBJ_W;
                        obj.Height = OBJ_H;
                    }
                    break;

                case PositionCorner.Bottom:
                    h = originH + deltaY;
                    if (h <= minSize)
                    {
                        OBJ_H = obj.Height;
                    }
                    else
                    {
                        OBJ_H = h;
                        obj.Height = OBJ_H;
                    }
                    break;


                default:
                    break;
            }
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        public override void LoadXML(XElement el)
        {            
            baseLoadXML(el);

            // Both attributes must be present: Attribute returns null for a missing one, and
            // reading Value then throws.
            _BorderStyle = el.Attribute("BorderStyle").Value;
            _BorderColor = el.Attribute("BorderColor").Value;

            //* 這是為了跟舊資料庫相容, 2011/5/16 以前進資料庫的資料有此問題
            if (string.IsNullOrEmpty(_FormatterType)) { _FormatterType = "EllipseObject"; }
        }

        public override void DrawObject()
        {
            // A new Ellipse is created and added on each call, so calling this again adds another
            // shape to Children.
            obj = new Ellipse();
            obj.Fill = new SolidColorBrush(Colors.Transparent);
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_BorderStyle);
            // A null _BorderColor, for example when XML data did not set it, is drawn red instead
            // of being parsed.
            if (_BorderColor != null) obj.Stroke = DrawingTool.ColorParser(_BorderColor);
            else obj.Stroke = new SolidColorBrush(Colors.Red);
            obj.StrokeThickness = _PixelSize;
            Children.Add(obj);
            obj.Width = OBJ_W;
            obj.Height = OBJ_H;


            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // GetPriorityEvent is raised with this object on enter and with a null sender on
            // leave, so a subscriber can tell "pointer over this ellipse" from "pointer left".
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

        public override void SetBorderWidth(double w)
        {
            // The stored width and the drawn thickness change together, and DirtyEvent tells
            // subscribers there are unsaved changes.
            _PixelSize = w;
            obj.StrokeThickness = _PixelSize;
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow)
            {
                // The highlight shows only when at least one editing permission is set. Opacity
                // 0.2 applies to the whole ellipse, stroke included, and turning the highlight off
                // restores full opacity.
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable)
                {
                    obj.Fill = new SolidColorBrush(_BackupgroundColorWhenEnter);
                    this.Background = new SolidColorBrush(_BackupgroundColorWhenEnter);
                    obj.Opacity = 0.2;
                }
            }
            else
            {
                obj.Fill = new SolidColorBrush(Colors.Transparent);
                this.Background = new SolidColorBrush(Colors.Transparent);
                obj.Opacity = 1;
            }
        }

        public override void SetBorderStyle(string borderStyle)
        {
            _BorderStyle = borderStyle;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_BorderStyle);
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            obj.Stroke = borderColor;
            // The color is kept as an ARGB string so SaveObject and SwitchSelectedStyle can
            // rebuild the brush later.
            _BorderColor = DrawingTool.ToArgb(borderColor.Color).ToString();
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        
        /// <summary>
        ///傳回將此物件存下時，所要儲存的 XElement。
        ///這個方法為 Interface ISaveable 的實作方法。
        ///</summary>    
        public XElement SaveObject()
        {
            XElement el = new XElement("WhiteboardObject");

            // The base fields are written first; the attributes added after them are the ones
            // LoadXML reads back, with ShapeStyle fixed to "Ellipse".
            SaveObjectBaseInfo(el);
            
            el.Add(new XAttribute("BorderStyle", _BorderStyle));
            el.Add(new XAttribute("ShapeStyle","Ellipse"));
            el.Add(new XAttribute("BorderColor", _BorderColor));
            el.Add(new XAttribute("BorderWidth", _PixelSize));
            el.Add(new XAttribute("RectangleOrderIndex", _RectangleOrderIndex));
            return el;
        }

        /// <summary>
        /// Only the stored coordinates change; the ellipse is not touched and no DirtyEvent is
        /// raised.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            OBJ_X = x;
            OBJ_Y = y;
        }

        public WhiteboardObjectBaseV2 GetUnion(Rect r)
        {
            Rect c;
            c = new Rect();
            // The bounds are copied into a local Rect because Intersect changes the Rect it is
            // called on.
            c.Width = this._BoundaryPoint.Width;
            c.Height = this._BoundaryPoint.Height;
            c.X = this._BoundaryPoint.X;
            c.Y = this._BoundaryPoint.Y;

            // In WPF, Intersect turns the rect into Rect.Empty only when there is no overlap;
            // rects that just touch leave a zero-size rect that is not empty, so this object is
            // still returned for them.
            c.Intersect(r);
            if (!c.IsEmpty)
            {
                return this;
            }
            else
            {
                return null;
            }
        }

        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                // Selection shows an orange stroke without touching _BorderColor, so deselecting
                // restores the saved color from that string.
                obj.Stroke = new SolidColorBrush(Colors.Orange);
            }
            else
            {
                obj.Stroke = DrawingTool.ColorParser(_BorderColor);
            }
        }
        #endregion
    }
}
