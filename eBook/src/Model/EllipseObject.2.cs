/*
 * An ellipse shape on the whiteboard keeps its _BoundaryPoint box and the Canvas position and size
 * of the wrapped Ellipse in step. It can be built three ways: from a freshly drawn Ellipse with
 * default black styling, from an XML element through LoadXML then DrawObject, or as a copy through
 * Clone. SetSize handles the first drag, Resizing handles handle drags with a 10-unit floor, and
 * ReScaling follows parent size changes. The OBJ_* setters, the border setters and the sizing
 * methods raise DirtyEvent after changing state. Mouse enter and leave raise GetPriorityEvent with
 * this or null as sender. SaveObject writes the state back out for LoadXML to read again.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Xml.Serialization;
using eBook.Utility;
using System.Xml.Linq;
namespace eBook.Model
{
    /// <summary>
    /// Implements the save, clone and delete contracts on top of the shared whiteboard base. Most
    /// members assume obj has already been created by a constructor, DrawObject or Clone.
    /// </summary>
    public  class EllipseObject : WhiteboardObjectBase, ISaveable, ICloneable, IDeleteable
    {
        /// <summary>
        /// The rendered shape. DrawObject replaces it with a new Ellipse each time it runs.
        /// </summary>
        private Ellipse obj;
        //跨软體沒辦法存,在這邊決定
        private string _BorderStyle;
        private string _ShapeStyle;
        private string _BorderColor;
        /// <summary>
        /// Holds the width as text, and DrawObject parses it. SetBorderWidth changes _PixelSize
        /// instead, and SaveObject writes _PixelSize, so this field only carries the loaded or
        /// initial value.
        /// </summary>
        private string _BorderWidth;
        private int _RectangleOrderIndex;

        //目前文件搬移的X座標轉換
        public override double OBJ_X
        {
            // Each OBJ_* setter updates the box, pushes the value onto the ellipse's Canvas
            // position or size, and raises DirtyEvent. Assigning the four in a row therefore
            // raises DirtyEvent four times.
            get
            {
                return _BoundaryPoint.X;
            }
            set
            {
                _BoundaryPoint.X = value;
                obj.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }


        }
        public override double OBJ_Y
        {
            get
            {
                return _BoundaryPoint.Y;
            }
            set
            {
                _BoundaryPoint.Y = value;
                obj.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }

        }
        public override double OBJ_W
        {
            get
            {
                return _BoundaryPoint.Width;
            }
            set
            {
                _BoundaryPoint.Width = value;
                obj.Width = _BoundaryPoint.Width;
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
                _BoundaryPoint.Height = value;
                obj.Height = _BoundaryPoint.Height;
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }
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
        /// Leaves obj and the border fields unset. It is used by Clone and by the XElement
        /// constructor, which fill them before drawing.
        /// </summary>
        public EllipseObject() : base() { }

        /// <summary>
        /// Adopts an ellipse the user has just drawn, giving it a black 3-pixel stroke and default
        /// metadata. Colors are stored as ARGB integer text, which DrawingTool.ColorParser reads
        /// back.
        /// </summary>
        public EllipseObject(Ellipse ellipse)
        {
            this.obj = ellipse;
            this.obj.Stroke = new SolidColorBrush(Colors.Black);
            this.obj.StrokeThickness = 3;

            this.Children.Add(obj);

            this._FormatterType = typeof(EllipseObject).Name;
            //用名稱產生Unique識別碼
            this._Identifier = eBook.Utility.MD5Core.GetHashString(typeof(EllipseObject).Name + Guid.NewGuid().ToString());
            this._BackColor = eBook.Utility.DrawingTool.ToArgb(Colors.Transparent).ToString();//"Transparent";
            this._ForeColor = eBook.Utility.DrawingTool.ToArgb(Colors.Black).ToString(); //"Black";//手繪的forecolor為黑色
            // _BorderWidth matches the stroke thickness above, since DrawObject parses it.
            this._BorderWidth = "3";
            this._BorderStyle = "Solid";
            this._BorderColor = eBook.Utility.DrawingTool.ToArgb(Colors.Black).ToString();//"Black"
            this._Name = typeof(EllipseObject).Name + "-" + DateTime.Now.ToString();
            this._IsSelected = "N";
            this._LayerIndex = 1;
            this._OrderIndex = 1;
            this._PixelSize = 3;
            this._Visible = "true";

            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
        }

        /// <summary>
        /// LoadXML must come before DrawObject, because DrawObject reads the border fields that
        /// LoadXML sets.
        /// </summary>
        public EllipseObject(XElement el)
            : this()
        {
            LoadXML(el);
            DrawObject();
        }

        public override void Initial()
        {
            base.Initial();

        }

        /// <summary>
        /// Same proportional rescale as the other whiteboard shapes. Example: Y 60 and height 120
        /// measured against a height of 600, with a new parent height of 300, give Y 30 and height
        /// 60.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            Initial();
            this._ParentWidth = parentW;
            this._ParentHeight = parentH;

            //取得比例值
            double ITRatioWidth = _BoundaryPoint.Width / _InitialTargetSize.Width;
            double ITRatioHeight = _BoundaryPoint.Height / _InitialTargetSize.Height;
            double ITRatioBPX = _BoundaryPoint.X / _InitialTargetSize.Width;
            double ITRatioBPY = _BoundaryPoint.Y / _InitialTargetSize.Height;

            //重設圖型大小和位置
            double newWidth = _ParentWidth * ITRatioWidth;
            double newHeight = _ParentHeight * ITRatioHeight;
            double newX = _ParentWidth * ITRatioBPX;
            double newY = _ParentHeight * ITRatioBPY;

            this.obj.Width = newWidth;
            this.obj.Height = newHeight;
            //如果放在左下角X瑞變成負的會出Bug 所以改成設定就好 
            this.obj.SetValue(Canvas.LeftProperty, newX);
            this.obj.SetValue(Canvas.TopProperty, newY);

            //下面的設定會影響到錄製
            _BoundaryPoint.X = newX;
            _BoundaryPoint.Y = newY;
            _BoundaryPoint.Width = newWidth;
            _BoundaryPoint.Height = newHeight;
            // Storing the new parent size makes the next call's ratios relative to the current
            // layout.
            _InitialTargetSize.Width = parentW;
            _InitialTargetSize.Height = parentH;
        }

        /// <summary>
        /// Turns a drag from p1 to p2 into a box whose left and top are the smaller coordinates and
        /// whose sizes are the absolute differences. Example: p1 (50,80) and p2 (20,120) give dx
        /// -30 and dy 40, so left 20, width 30, top 80 and height 40.
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            //計算滑鼠拖曳後的XY與移動前的XY差
            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;
            if (dx < 0)//往左移動
            {
                this.obj.SetValue(Canvas.LeftProperty, p2.X);
                this.obj.Width = Math.Abs(p2.X - p1.X);
                // The OBJ_* setters repeat the Canvas placement and each one raises DirtyEvent, so
                // one SetSize call can raise it five times.
                this.OBJ_X = p2.X;
                this.OBJ_W = this.obj.Width;
            }
            else//往右下
            {
                this.obj.SetValue(Canvas.LeftProperty, p1.X);
                this.obj.Width = Math.Abs(p2.X - p1.X);
                this.OBJ_X = p1.X;
                this.OBJ_W = this.obj.Width;
            }

            if (dy < 0)
            {
                this.obj.SetValue(Canvas.TopProperty, p2.Y);
                this.obj.Height = Math.Abs(p2.Y - p1.Y);
                this.OBJ_Y = p2.Y;
                this.OBJ_H = this.obj.Height;
            }
            else
            {
                this.obj.SetValue(Canvas.TopProperty, p1.Y);
                this.obj.Height = Math.Abs(p2.Y - p1.Y);
                this.OBJ_Y = p1.Y;
                this.OBJ_H = this.obj.Height;
            }
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handle drags: edges on the top or left move to p2 and shrink by the delta, while edges
        /// on the right or bottom grow by it. Example with Left: originW 100, p1.X 50 and p2.X 80
        /// give dx 30, newW 70 and left 80. With p2.X 145, newW is 5, which fails the floor, so the
        /// ellipse keeps its size.
        /// </summary>
        public override void Resizing(Point p1, Point p2, eBook.Utility.PositionCorner corner, double originW, double originH)
        {
            //計算滑鼠拖曳後的XY與移動前的XY差
            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;
            // The smallest width or height a handle drag may produce. At or below it, the box is
            // resynced to the ellipse's current size and nothing moves.
            double iuMIN = 10;
            double newW;
            double newH;
            switch (corner)
            {
                case eBook.Utility.PositionCorner.Top:
                    newH = originH - dy;
                    // For two-axis corners, if either new size fails the floor then neither axis
                    // changes.
                    if (newH <= iuMIN)
                    {
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Height = newH;
                        this.obj.Height = this._BoundaryPoint.Height;
                        this.obj.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case eBook.Utility.PositionCorner.LeftTop:
                    newW = originW - dx;
                    newH = originH - dy;
                    if (newW <= iuMIN || newH <= iuMIN)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = newW;
                        this._BoundaryPoint.Height = newH;

                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.Height = this._BoundaryPoint.Height;
                        this.obj.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                        this.obj.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case eBook.Utility.PositionCorner.Left:
                    newW = originW - dx;
                    if (newW <= iuMIN)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = newW;
                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                    }
                    break;
                // Dragging the bottom-left handle moves only the left edge. The top stays fixed
                // while the height grows downward with dy.
                case eBook.Utility.PositionCorner.LeftDown:
                    newW = originW - dx;
                    newH = originH + dy;
                    if (newW <= iuMIN || newH <= iuMIN)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = newW; ;
                        this._BoundaryPoint.Height = newH;
                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.Height = this._BoundaryPoint.Height;
                        this.obj.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                    }
                    break;
                // Dragging the top-right handle moves only the top edge. The left stays fixed
                // while the width grows with dx.
                case eBook.Utility.PositionCorner.RightTop:
                    newW = originW + dx;
                    newH = originH - dy;
                    if (newW <= iuMIN || newH <= iuMIN)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = newW;
                        this._BoundaryPoint.Height = newH;
                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.Height = this._BoundaryPoint.Height;
                        this.obj.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case eBook.Utility.PositionCorner.Right:
                    newW = originW + dx;
                    if (newW <= iuMIN)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = newW;
                        this.obj.Width = this._BoundaryPoint.Width;
                    }
                    break;
                case eBook.Utility.PositionCorner.RightDown:
                    newW = originW + dx;
                    newH = originH + dy;
                    if (newW <= iuMIN || newH <= iuMIN)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = newW;
                        this._BoundaryPoint.Height = newH;
                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.Height = this._BoundaryPoint.Height;
                    }
                    break;
                case eBook.Utility.PositionCorner.Bottom:
                    newH = originH + dy;
                    if (newH <= iuMIN)
                    {
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Height = newH;
                        this.obj.Height = this._BoundaryPoint.Height;
                    }
                    break;
            }
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// BorderStyle, BorderColor and BorderWidth must all be present because they are read
        /// without a null check. The formatter type is filled in only when the base load left it
        /// empty.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            this.baseLoadXML(el);
            this._BorderStyle = el.Attribute("BorderStyle").Value;
            this._BorderColor = el.Attribute("BorderColor").Value;
            this._BorderWidth = el.Attribute("BorderWidth").Value;
            if (string.IsNullOrEmpty(this._FormatterType))
            {
                this._FormatterType = typeof(EllipseObject).Name;
            }
        }

        /// <summary>
        /// Builds a fresh transparent-filled Ellipse from the stored style fields and re-hooks the
        /// mouse handlers. Removing each handler before adding it keeps one subscription per event.
        /// </summary>
        public override void DrawObject()
        {

            obj = new Ellipse();
            obj.Fill = new SolidColorBrush(Colors.Transparent);
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(this._BorderStyle);
            if (this._BorderColor != null)
                obj.Stroke = DrawingTool.ColorParser(_BorderColor);
            else
                obj.Stroke = new SolidColorBrush(Colors.Red);
            // Throws if _BorderWidth is null or not a number. That makes LoadXML, the Ellipse
            // constructor or Clone a precondition for this call.
            obj.StrokeThickness = double.Parse(this._BorderWidth);
            this.Children.Add(obj);
           
            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
         
        }
        //請道具列 更換狀態 在錄製的時候 會受到影響才加的
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {

            // The shape passes itself as sender so listeners know which object has the pointer.
            if (GetPriorityEvent != null)
            {
                GetPriorityEvent(this, EventArgs.Empty);
            }
        }
        //請道具列 更換狀態 在錄製的時候 會受到影響才加的
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (GetPriorityEvent != null)
            {
                // A null sender tells listeners that the pointer has left.
                GetPriorityEvent(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Updates _PixelSize, so the new width is the one SaveObject persists.
        /// </summary>
        public override void SetBorderWidth(double w)
        {
            this._PixelSize = w;
            this.obj.StrokeThickness = this._PixelSize;
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The highlight only applies to objects that can be sized, moved, erased or changed. The
        /// 0.2 opacity fades the whole ellipse, stroke included, until the highlight is removed and
        /// opacity is reset to 1.
        /// </summary>
        public override void SetBackgroundColor(bool isShow)
        {

            if (isShow)//設定背景色
            {
                if (this._IsSizeable || this._IsMoveable || this._IsEraseable || this._IsChangeable)
                {
                    this.obj.Fill = new SolidColorBrush(_BackupgroundColorWhenEnter);
                    this.Background = new SolidColorBrush(_BackupgroundColorWhenEnter);
                    this.obj.Opacity = 0.2;
                }
            }
            else//除掉背景色
            {
                this.obj.Fill = new SolidColorBrush(Colors.Transparent);
                this.Background = new SolidColorBrush(Colors.Transparent);
                this.obj.Opacity = 1;
            }
        }

        /// <summary>
        /// The style name is kept so that SaveObject writes the current style.
        /// </summary>
        public override void SetBorderStyle(String borderStyle)
        {
            this._BorderStyle = borderStyle;
    
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(this._BorderStyle);
     
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }

        }

        /// <summary>
        /// The color is stored as ARGB text so that SwitchSelectedStyle and a later reload can
        /// rebuild the same brush.
        /// </summary>
        public override void SetBorderColor(System.Windows.Media.SolidColorBrush borderColor)
        {

            this.obj.Stroke = borderColor;
            this._BorderColor = DrawingTool.ToArgb(borderColor.Color).ToString();
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Writes base information plus the border attributes that LoadXML reads back. BorderWidth
        /// is taken from _PixelSize.
        /// </summary>
        public XElement SaveObject()
        {
            XElement el = new XElement("WhiteboardObject");

            base.SaveObjectBaseInfo(el);
            el.Add(new XAttribute("BorderStyle", this._BorderStyle));
            // ShapeStyle is always written as "Ellipse", whatever _ShapeStyle holds.
            el.Add(new XAttribute("ShapeStyle", "Ellipse"));
            el.Add(new XAttribute("BorderColor", this._BorderColor));
            el.Add(new XAttribute("BorderWidth", this._PixelSize));
            el.Add(new XAttribute("RectangleOrderIndex", this._RectangleOrderIndex));
            return el;
        }
        /// <summary>
        /// DrawObject runs after the copy, so the clone gets its own ellipse built from the copied
        /// style fields.
        /// </summary>
        public  WhiteboardObjectBase Clone()
        {
            EllipseObject emptyObj = new EllipseObject();

             this.Clone(emptyObj);
             emptyObj.DrawObject();
             return emptyObj;
        }

         /// <summary>
         /// Copies base state through CloneProperties, then the shape fields. If the target is not
         /// an EllipseObject, nothing is copied.
         /// </summary>
         public  void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {
            EllipseObject emptyObj = whiteboardObjectBase as EllipseObject;
            if (emptyObj != null)
            {
                emptyObj.obj = new Ellipse();
                this.CloneProperties(emptyObj);
                emptyObj._BorderStyle = this._BorderStyle;
                emptyObj._ShapeStyle = this._ShapeStyle;
                emptyObj._BorderColor = this._BorderColor;
                emptyObj._BorderWidth = this._BorderWidth;
                emptyObj._RectangleOrderIndex = this._RectangleOrderIndex;
            }

        }

         /// <summary>
         /// Goes through the setters, so the ellipse moves and DirtyEvent is raised twice.
         /// </summary>
         public override void MoveTo(double x, double y)
         {
             this.OBJ_X = x;
             this.OBJ_Y = y;
         }
         /// <summary>
         /// Returns this object when its box overlaps r and null otherwise. Rect.Intersect turns t
         /// into Rect.Empty when there is no overlap. Boxes that only share an edge leave a
         /// zero-size Rect that is not Empty, so they still count as overlapping.
         /// </summary>
         public WhiteboardObjectBase GetUnion(Rect r)
         {
             Rect t = new Rect();
             t.Width = this._BoundaryPoint.Width;
             t.Height = this._BoundaryPoint.Height;
             t.X = this._BoundaryPoint.X;
             t.Y = this._BoundaryPoint.Y;
             t.Intersect(r);
             if (!t.IsEmpty)
             {
                 return this;
             }
             else
             {
                 return null;
             }

         }

         /// <summary>
         /// Selection draws an orange stroke. Deselection reparses the stored color, so
         /// _BorderColor must be set.
         /// </summary>
         public void SwitchSelectedStyle(bool isSelected)
         {
             if (isSelected)
             {
                 this.obj.Stroke = new SolidColorBrush(Colors.Orange);  
             }
             else
             {
                 this.obj.Stroke = DrawingTool.ColorParser(this._BorderColor);
             }
         }
   }

}
