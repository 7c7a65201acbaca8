/*
 * Represents one ellipse on the whiteboard: an Ellipse shape held in obj and added to Children,
 * plus a boundary rectangle (_BoundaryPoint) that position and size changes keep equal to the
 * shape's Canvas.Left/Top and Width/Height. An instance is built either from a live Ellipse with
 * default styling, or from XML, where LoadXML fills the style fields and DrawObject then builds a
 * fresh Ellipse from them; SaveObject writes those fields back out. SetSize, Resizing, ReScaling
 * and MoveTo change geometry, and most edits raise DirtyEvent. Mouse enter and leave raise
 * GetPriorityEvent with this or null as sender.
 */
using System;
using System.Windows;
using System.Xml.Linq;
using eBook.Utility;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace eBook.Model
{
    public class EllipseObject : WhiteboardObjectBase, ISaveable, ICloneable, IDeleteable
    {
        /// <summary>
        /// The drawn shape; members cast and update it directly, so it must be set (by the Ellipse
        /// constructor, DrawObject or Clone) before any geometry or style call.
        /// </summary>
        private Ellipse obj;
        private string _BorderStyle;
        /// <summary>
        /// Only the value "FillEllipse" makes DrawObject fill the shape with Brush; LoadXML and
        /// SaveObject fall back to "Ellipse" when it is missing.
        /// </summary>
        private string _ShapeStyle;
        private string _BorderColor;
        /// <summary>
        /// Border width as culture-formatted text, parsed by DrawObject; SetBorderWidth keeps it
        /// matching _PixelSize, which is the value SaveObject writes.
        /// </summary>
        private string _BorderWidth;
        /// <summary>
        /// Set only by Clone in this class; SaveObject writes it as the RectangleOrderIndex
        /// attribute.
        /// </summary>
        private int _RectangleOrderIndex;
        /// <summary>
        /// ARGB text for the fill colour, parsed by DrawingTool.ColorParser in DrawObject; it
        /// starts empty, and SaveObject writes empty rather than null.
        /// </summary>
        private string _Brush = String.Empty;

        public string Brush
        {
            get { return this._Brush; }
            set { this._Brush = value; }
        }

        /// <summary>
        /// Each geometry setter updates the boundary rectangle and the shape together, then raises
        /// DirtyEvent, so assigning all four properties fires the event four times.
        /// </summary>
        public override double OBJ_X
        {
            get { return this._BoundaryPoint.X; }
            set
            {
                this._BoundaryPoint.X = value;
                Canvas.SetLeft(this.obj, this._BoundaryPoint.X);
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        public override double OBJ_Y
        {
            get { return this._BoundaryPoint.Y; }
            set
            {
                this._BoundaryPoint.Y = value;
                Canvas.SetTop(this.obj, this._BoundaryPoint.Y);
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        public override double OBJ_W
        {
            get { return this._BoundaryPoint.Width; }
            set
            {
                this._BoundaryPoint.Width = value;
                this.obj.Width = this._BoundaryPoint.Width;
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        public override double OBJ_H
        {
            get { return this._BoundaryPoint.Height; }
            set
            {
                this._BoundaryPoint.Height = value;
                this.obj.Height = this._BoundaryPoint.Height;
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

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

        /// <summary>
        /// Leaves obj null; it has to be filled before geometry or style members are used, as
        /// Clone() does through Clone(el) and DrawObject.
        /// </summary>
        public EllipseObject()
        {
        }

        /// <summary>
        /// Adopts an existing Ellipse with a black 3-pixel stroke and default metadata; _ShapeStyle
        /// is left null, so SaveObject records it as "Ellipse".
        /// </summary>
        public EllipseObject(Ellipse ellipse)
        {
            obj = ellipse;
            Ellipse el = (Ellipse)obj;

            el.Stroke = new SolidColorBrush(Colors.Black);
            el.StrokeThickness = 3;
            this.Children.Add(el);
            this._FormatterType = "EllipseObject";
            // The identifier is built from the type name and a new Guid.
            this._Identifier = MD5Core.GetHashString(this._FormatterType + Guid.NewGuid().ToString());
            this._BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            this._ForeColor = DrawingTool.ToArgb(Colors.Black).ToString();
            this._BorderStyle = "Solid";
            this._BorderColor = DrawingTool.ToArgb(Colors.Black).ToString();
            this._Name = "EllipseObject-" + DateTime.Now.ToString();
            this._IsSelected = "N";
            this._LayerIndex = 1;
            this._OrderIndex = 1;
            this._PixelSize = 3.0;
            // Stored with the shared culture so DrawObject can parse it back with the same
            // culture.
            this._BorderWidth = this._PixelSize.ToString(PlayFunction.CurrentCultureInfo);
            this._Visible = "true";
            // Removing before adding keeps at most one subscription of each handler even when
            // setup runs more than once on the same instance.
            this.MouseEnter  -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter  += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
        }

        public EllipseObject(XElement el)
        {
            // LoadXML must run first because DrawObject reads the style fields it sets.
            LoadXML(el); 
            DrawObject();
        }

        #region Implement Some Of Abstract method
        /// <summary>
        /// refresh obj size and save it to initialtargetsize
        /// </summary>
        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// Maps position and size from the previous reference size (_InitialTargetSize) to the new
        /// parent size by keeping each as the same fraction. Example: X 100 and Width 200 against a
        /// reference width of 800 give 0.125 and 0.25; with parentW 400 the shape moves to X 50
        /// with Width 100.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            Initial();
            this._ParentWidth = parentW;
            this._ParentHeight = parentH;
            double wPercent = (double)_BoundaryPoint.Width / (double)_InitialTargetSize.Width;
            double hPercent = (double)_BoundaryPoint.Height / (double)_InitialTargetSize.Height;
            double xPercent = (double)_BoundaryPoint.X / (double)_InitialTargetSize.Width;
            double yPercent = (double)_BoundaryPoint.Y / (double)_InitialTargetSize.Height;

            double width = _ParentWidth * wPercent;
            double height = _ParentHeight * hPercent;
            double x = _ParentWidth * xPercent;
            double y = _ParentHeight * yPercent;
            obj.Width = width;
            obj.Height = height;
            Canvas.SetLeft(obj,  x);
            Canvas.SetTop(obj,  y);

            _BoundaryPoint.X = x ;
            _BoundaryPoint.Y = y ;
            _BoundaryPoint.Width = width ;
            _BoundaryPoint.Height = height ;
            // The new parent size becomes the reference, so the next call scales relative to it
            // rather than to an earlier size.
            _InitialTargetSize.Width = parentW ;
            _InitialTargetSize.Height = parentH ;
        }

        /// <summary>
        /// Drawing shape when mouseup Event
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            // Whichever point is smaller on each axis becomes the left or top edge and the
            // absolute difference becomes the size. Example: p1 (50,40) and p2 (20,70) give
            // modifyW -30, so Left 20 and Width 30, and modifyH 30, so Top 40 and Height 30.
            double modifyW = p2.X - p1.X;
            double modifyH = p2.Y - p1.Y;

            if (modifyW < 0)
            {
                Canvas.SetLeft(obj, p2.X);
                obj.Width = Math.Abs(p2.X - p1.X);
                // Going through the OBJ_ setters repeats the canvas writes but also updates
                // _BoundaryPoint and raises DirtyEvent; with the call at the end the event fires
                // five times per SetSize.
                OBJ_X = p2.X;
                OBJ_W = obj.Width;
            }
            else
            {
                Canvas.SetLeft(obj, p1.X);
                obj.Width = Math.Abs(p2.X - p1.X);
                OBJ_X = p1.X;
                OBJ_W = obj.Width;
            }


            if (modifyH < 0)
            {
                Canvas.SetTop(obj, p2.Y);
                obj.Height = Math.Abs(p2.Y - p1.Y);
                OBJ_Y = p2.Y;
                OBJ_H = obj.Height;
            }
            else
            {
                Canvas.SetTop(obj, p1.Y);
                obj.Height = Math.Abs(p2.Y - p1.Y);
                OBJ_Y = p1.Y;
                OBJ_H = obj.Height;
            }
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Moving Shape when mousemove Event
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            // modifyW and modifyH are the movement from p1 to p2. Left and top handles subtract it
            // from originW/originH, so dragging that edge right or down shrinks the shape, and
            // move that edge to p2; right and bottom handles add it and leave the position
            // unchanged.
            double modifyW = p2.X - p1.X;
            double modifyH = p2.Y - p1.Y;
            // Minimum size: if a new width or height would be 10 or less, the case leaves the
            // shape as it is and copies its current size into _BoundaryPoint. Example: Right
            // handle with originW 100, p1.X 200 and p2.X 230 gives tw 130; p2.X 105 would give 5,
            // so the width stays put.
            double defalutResizeSize = 10.0;

            double tw;
            double th;
            switch (corner)
            {
                case PositionCorner.Top:
                    th = originH - modifyH;
                    if (th <= defalutResizeSize)
                    {
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Height = th;
                        this.obj.Height = this._BoundaryPoint.Height;
                        Canvas.SetTop(this.obj, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case PositionCorner.LeftTop:
                    tw = originW - modifyW;
                    th = originH - modifyH;
                    // Corner handles need both sizes above the minimum; if either fails, neither
                    // axis changes.
                    if (tw <= defalutResizeSize || th <= defalutResizeSize)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tw;
                        this._BoundaryPoint.Height = th;
                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.Height = this._BoundaryPoint.Height;
                        Canvas.SetLeft(this.obj, p2.X);
                        this._BoundaryPoint.X = p2.X;
                        Canvas.SetTop(this.obj, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    
                    break;
                case PositionCorner.Left:
                    tw = originW - modifyW;
                    if (tw <= defalutResizeSize)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tw;
                        this.obj.Width = this._BoundaryPoint.Width;
                        Canvas.SetLeft(this.obj, p2.X);
                        this._BoundaryPoint.X = p2.X;
                    }
                    break;
                // LeftDown moves only the left edge; the top stays fixed because the bottom edge
                // is the one that follows the pointer.
                case PositionCorner.LeftDown:
                    tw = originW - modifyW;
                    th = originH + modifyH;
                    if (tw <= defalutResizeSize || th <= defalutResizeSize)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tw;
                        this._BoundaryPoint.Height = th;
                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.Height = this._BoundaryPoint.Height;
                        Canvas.SetLeft(this.obj, p2.X);
                        this._BoundaryPoint.X = p2.X;
                    }
                    break;
                // RightTop moves only the top edge; the left stays fixed because the right edge
                // grows by modifyW.
                case PositionCorner.RightTop:
                    tw = originW + modifyW;
                    th = originH - modifyH;
                    if (tw <= defalutResizeSize || th <= defalutResizeSize)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tw;
                        this._BoundaryPoint.Height = th;
                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.Height = this._BoundaryPoint.Height;
                        Canvas.SetTop(this.obj, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case PositionCorner.Right:
                    tw = originW + modifyW;
                    if (tw <= defalutResizeSize)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tw;
                        this.obj.Width = this._BoundaryPoint.Width;
                    }
                    break;
                case PositionCorner.RightDown:
                    tw = originW + modifyW;
                    th = originH + modifyH;
                    if (tw <= defalutResizeSize || th <= defalutResizeSize)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tw;
                        this._BoundaryPoint.Height = th;
                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.Height = this._BoundaryPoint.Height;
                    }
                    break;
                case PositionCorner.Bottom:
                    th = originH + modifyH;
                    if (th <= defalutResizeSize)
                    {
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Height = th;
                        this.obj.Height = this._BoundaryPoint.Height;
                    }
                    break;
            }

            // Handles without a case, such as None, change nothing, but DirtyEvent is still
            // raised.
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// to draw object by Deserialization Xml format
        /// </summary>
        /// <param name="el"> xml format from service </param>
        public override void LoadXML(XElement el)
        {
            // The base loader runs first; the three border attributes are read with .Value and so
            // must be present, since Attribute returns null for a missing one.
            baseLoadXML(el);
            this._BorderStyle = el.Attribute("BorderStyle").Value;
            this._BorderColor = el.Attribute("BorderColor").Value;
            this._BorderWidth = el.Attribute("BorderWidth").Value;
           
            if (string.IsNullOrEmpty(this._FormatterType))
            {
                this._FormatterType = "EllipseObject";
            }

            // Brush and ShapeStyle are optional, defaulting to a transparent colour and a plain
            // outline ellipse.
            if (el.Attribute("Brush") != null)
            {
                this._Brush = el.Attribute("Brush").Value;
            }
            else
            {
                this._Brush = DrawingTool.ToArgb(Colors.Transparent).ToString();
            }

            if (el.Attribute("ShapeStyle") != null)
            {
                this._ShapeStyle = el.Attribute("ShapeStyle").Value;
            }
            else
            {
                this._ShapeStyle = "Ellipse";
            }
        }

        /// <summary>
        /// to handle Deserialization Xml format and draw Object in Drawingboard
        /// </summary>
        public override void DrawObject()
        {
            // Builds a new Ellipse on each call and adds it to Children; Width, Height and canvas
            // position are not set here.
            obj = new Ellipse();
            Ellipse el = (Ellipse)obj;

            // Only "FillEllipse" uses the stored Brush; any other style gets a transparent fill,
            // so only the outline shows.
            if (_ShapeStyle == "FillEllipse")
                el.Fill = DrawingTool.ColorParser(Brush);
            else
                el.Fill = new SolidColorBrush(Colors.Transparent);

            el.StrokeDashArray = PlayFunction.BorderStyleDefinition(_BorderStyle);
            
            // A null colour gives a red stroke instead of being passed to the parser.
            if (_BorderColor != null)
                el.Stroke = DrawingTool.ColorParser(_BorderColor);
            else                   
                el.Stroke = new SolidColorBrush(Colors.Red);

            // double.Parse throws if _BorderWidth is null or not a number in
            // PlayFunction.CurrentCultureInfo, so LoadXML or Clone must have set it.
            el.StrokeThickness = double.Parse(_BorderWidth, PlayFunction.CurrentCultureInfo);
            this.Children.Add(el);
            this.MouseEnter  -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
        }

        /// <summary>
        /// Sending this on enter and null on leave lets a listener tell which object, if any, the
        /// pointer is over.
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
        /// Set Border Width
        /// </summary>
        public override void SetBorderWidth(double w)
        {
            // _PixelSize, the shape's stroke and the _BorderWidth text are updated together so
            // drawing, saving and cloning agree.
            this._PixelSize = w;
            Ellipse el = (Ellipse)this.obj;
            el.StrokeThickness = this._PixelSize;
            this._BorderWidth = this._PixelSize.ToString(PlayFunction.CurrentCultureInfo);
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Set Default back color
        /// </summary>
        public override void SetBackgroundColor(bool isShow)
        {
            Ellipse el = (Ellipse)obj;
            if (isShow)
            {
                // The hover highlight only shows on objects that can be sized, moved, erased or
                // changed.
                if (_IsSizeable == true || _IsMoveable == true || _IsEraseable == true || _IsChangeable == true)
                {
                    el.Fill = new SolidColorBrush(_BackupgroundColorWhenEnter);
                    this.Background = new SolidColorBrush(_BackupgroundColorWhenEnter);
                    // Opacity 0.2 applies to the whole ellipse, stroke included, and goes back to
                    // 1 when the highlight is hidden.
                    el.Opacity = 0.2;
                    
                }
            }
            else
            {
                // Hiding sets a transparent fill whatever _ShapeStyle is.
                el.Fill = new SolidColorBrush(Colors.Transparent);
                this.Background = new SolidColorBrush(Colors.Transparent);
                el.Opacity = 1;
            }
        }

        /// <summary>
        /// Set border dashed style
        /// </summary>
        /// <param name="borderStyle"value="Empty,Solid,Dash,Dot,DashDot"/>
        public override void SetBorderStyle(string borderStyle)
        {
            this._BorderStyle = borderStyle;
            Ellipse el = (Ellipse)this.obj;
            el.StrokeDashArray = PlayFunction.BorderStyleDefinition(this._BorderStyle);
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Set border Color
        /// </summary>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            Ellipse el = (Ellipse)this.obj;
            el.Stroke = borderColor;
            // The colour is kept as ARGB text so SaveObject can write it and SwitchSelectedStyle
            // can restore it after selection.
            this._BorderColor = DrawingTool.ToArgb(borderColor.Color).ToString();
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        #endregion

        #region  Other method
        /// <summary>
        /// Output Serialization XML format from Object to send to service
        /// </summary>
        /// <returns> XML format</returns>
        public XElement SaveObject()
        {
            // Base fields are written first by SaveObjectBaseInfo, then the ellipse attributes
            // that LoadXML reads back.
            XElement el = new XElement("WhiteboardObject");

            SaveObjectBaseInfo(el);

            el.Add(new XAttribute("BorderStyle", this._BorderStyle));
            el.Add(new XAttribute("ShapeStyle", this._ShapeStyle ?? "Ellipse"));
            el.Add(new XAttribute("Brush", this._Brush ?? String.Empty));
            el.Add(new XAttribute("BorderColor", this._BorderColor));
            // BorderWidth is written from _PixelSize, the number SetBorderWidth keeps in step with
            // _BorderWidth.
            el.Add(new XAttribute("BorderWidth", this._PixelSize));
            el.Add(new XAttribute("RectangleOrderIndex", this._RectangleOrderIndex));

            return el;
        }

        public WhiteboardObjectBase Clone()
        {
            // Copies fields into a fresh instance through Clone(el), then DrawObject builds its
            // Ellipse from them, so the copy does not share obj with the source.
            EllipseObject el = new EllipseObject();
            this.Clone(el);
            el.DrawObject();
            return el;
        }

        public void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {
            // A target that is not an EllipseObject is left untouched.
            EllipseObject el = whiteboardObjectBase as EllipseObject;
            if (el != null)
            {
                // A fresh Ellipse keeps the copy from touching the source's shape; Clone() then
                // replaces it again in DrawObject.
                el.obj = new Ellipse();
                this.CloneProperties(el);

                el._BorderStyle = this._BorderStyle;
                el._ShapeStyle = this._ShapeStyle;
                el._BorderColor = this._BorderColor;
                el._BorderWidth = this._BorderWidth;
                el._RectangleOrderIndex = this._RectangleOrderIndex;
            }
        }

        public override void MoveTo(double x, double y)
        {
            // Goes through the setters so the shape moves and DirtyEvent fires once per axis.
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }

        /// <summary>
        /// Returns this when the boundary rectangle overlaps r and null otherwise; Rect.Intersect
        /// turns r1 into Rect.Empty when there is no overlap. Example: bounds (0,0,10,10) and r
        /// (5,5,10,10) intersect in (5,5,5,5), so this is returned.
        /// </summary>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            Rect r1;
            r1 = new Rect();
            r1.Width = this._BoundaryPoint.Width;
            r1.Height = this._BoundaryPoint.Height;
            r1.X = this._BoundaryPoint.X;
            r1.Y = this._BoundaryPoint.Y;
            r1.Intersect(r);
            if (!r1.IsEmpty)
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
            // Selection draws an orange stroke; deselecting parses _BorderColor back, so a colour
            // set through SetBorderColor or LoadXML comes back after selection.
            Ellipse el = (Ellipse)obj;
            if (isSelected)
            {
                el.Stroke = new SolidColorBrush( Colors.Orange);
            }
            else
            {
                el.Stroke = DrawingTool.ColorParser(_BorderColor);
            }
        }

        #endregion

    }
}
