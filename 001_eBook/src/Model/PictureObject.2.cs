using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using eBook.Utility;
using System.Windows.Media.Imaging;
using SLMitsuControls;
using System.Windows.Interactivity;
using System.Windows.Controls.Primitives;
using Microsoft.Expression.Interactivity.Layout;

namespace eBook.Model
{
    /// <summary>
    /// A picture on the drawing board. The Image in obj and the inherited boundary rectangle are
    /// kept in step by hand: every path that moves or sizes one also writes the other.
    /// </summary>
    public class PictureObject : WhiteboardObjectBase, ISaveable, IDeleteable
    {
        #region Properties
        public Image obj;
        protected Behavior<FrameworkElement> behavior;
        protected string _xFileName;            // 可辨識圖片物件的來源：URI or XML
        /// <summary>
        /// Filled by LoadXML only when the element has an Image attribute; SaveObject overwrites it
        /// with a fresh encoding of the current source.
        /// </summary>
        private string _base64String = null;    // Base 64 Decode

        private string _borderStyle;
        private string _shapeStyle;
        private string _borderColor;
        private double _borderWidth;
        private int _rectangleOrderIndex;
        private string _xFileNameMapping;       // PictureObject for abstract (grab whiteboard) 專用


        public string BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; }
        }
        public string ShapeStyle
        {
            get { return _shapeStyle; }
            set { _shapeStyle = value; }
        }
        public string BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }
        public double BorderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = value; }
        }
        public int RectangleOrderIndex
        {
            get { return _rectangleOrderIndex; }
            set { _rectangleOrderIndex = value; }
        }
        public String XFileName
        {
            get { return _xFileName; }
            set { _xFileName = value; }
        }
        public String XFileNameMapping
        {
            get { return _xFileNameMapping; }
            set { _xFileNameMapping = value; }
        }
        public override double OBJ_X
        {
            // Setting a coordinate moves the Image on its Canvas at once and raises DirtyEvent, so
            // each OBJ_ setter call counts as one change.
            set
            {
                this._BoundaryPoint.X = value;
                this.obj.SetValue(Canvas.LeftProperty, this._BoundaryPoint.X);

                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
            get { return this._BoundaryPoint.X; }
        }
        public override double OBJ_Y
        {
            set
            {
                this._BoundaryPoint.Y = value;
                this.obj.SetValue(Canvas.TopProperty, this._BoundaryPoint.Y);

                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
            get { return this._BoundaryPoint.Y; }
        }
        public override double OBJ_W
        {
            set
            {
                this._BoundaryPoint.Width = value;
                this.obj.Width = this._BoundaryPoint.Width;

                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
            get { return this._BoundaryPoint.Width; }
        }
        public override double OBJ_H
        {
            set
            {
                this._BoundaryPoint.Height = value;
                this.obj.Height = this._BoundaryPoint.Height;

                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
            get { return this._BoundaryPoint.Height; }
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
        #endregion


        /// <summary>
        /// Guards Attach and Detach so each runs at most once per state change; attaching an
        /// already attached behavior is avoided this way.
        /// </summary>
        bool isMouseDragBehaviorAttached = false;
        #region Constructor
        public PictureObject()
        {
            behavior = new MouseDragElementBehavior();
        }
        /// <summary>
        /// Wraps an existing Image. Identifier and Name come from the current time, so two objects
        /// made within the same clock tick get the same identifier.
        /// </summary>
        public PictureObject(Image img)
        {
            this.obj = img;

            this._FormatterType = "PictureObject";
            this._Identifier = MD5Core.GetHashString("PictureObject" + System.DateTime.Now.ToString());
            this._BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            this._ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            this._PixelSize = 3;
            this._Name = "PictureObject-" + System.DateTime.Now.ToString();
            this._IsSelected = "0";
            this._LayerIndex = 1;
            this._OrderIndex = 1;
            this._Visible = "true";

            this.Children.Add(this.obj);

            // Removing before adding keeps a single handler per event even if this runs again.
            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);

            behavior = new MouseDragElementBehavior();
        }
        /// <summary>
        /// Loading order matters: LoadXML must fill the file name and embedded data before
        /// DrawObject builds the Image from them. This path does not hook the mouse enter and leave
        /// handlers.
        /// </summary>
        public PictureObject(XElement el)
        {
            base.LoadXML(el);
            this.DrawObject();

            behavior = new MouseDragElementBehavior();
        }
        #endregion

        /// <summary>
        /// Makes the object draggable; the flag is set even when the behavior was already attached.
        /// </summary>
        public void HookMouseDragBehavior() {
            if (!this.isMouseDragBehaviorAttached)
            {
                this.behavior.Attach(this);
                System.Diagnostics.Debug.WriteLine("[eBSLW24T01]: PicObj " + this.Identifier + " moveable now.");
            }

            this.isMouseDragBehaviorAttached = true;
        }

        public void ReleaseMouseDragBehavior() {
            if (this.isMouseDragBehaviorAttached)
                this.behavior.Detach();

            this.isMouseDragBehaviorAttached = false;
        }

        /// <summary>
        /// Dragging moves the element through its RenderTransform, so clearing it returns the
        /// picture to its Canvas position.
        /// </summary>
        public void ResotrePictureObjectPosition() {
            this.RenderTransform = null;
        }

        public override void Initial()
        {
            base.Initial();
        }

        // 依輸入比例縮放、位移方式 - 處理 PictureObject 大小
        public override void ReScaling(double w, double h, double offsetX, double offsetY)
        {
            Initial();
            double scaleW2obj_w = this._BoundaryPoint.Width / this._InitialTargetSize.Width;
            double scaleH2obj_h = this._BoundaryPoint.Height / this._InitialTargetSize.Height;
            double positionX = this._BoundaryPoint.X / this._InitialTargetSize.Width;
            double positionY = this._BoundaryPoint.Y / this._InitialTargetSize.Height;

            double obj_w_scaleW = w * scaleW2obj_w;
            double obj_h_scaleH = h * scaleH2obj_h;
            double newPositionX = w * positionX;
            double newPositionY = h * positionY;

            this.obj.Width = obj_w_scaleW;
            this.obj.Height = obj_h_scaleH;
            this.obj.SetValue(Canvas.LeftProperty, newPositionX);
            this.obj.SetValue(Canvas.TopProperty, newPositionY);

            this._BoundaryPoint.X = newPositionX;
            this._BoundaryPoint.Y = newPositionY;
            this._BoundaryPoint.Width = obj_w_scaleW;
            this._BoundaryPoint.Height = obj_h_scaleH;

            this._InitialTargetSize.Width = w;
            this._InitialTargetSize.Height = h;

            // 呈現特性變更
            this.obj.Stretch = Stretch.Fill;
        }

        // Enhancing : (BasePoint) enable to move left or top
        public override void SetSize(Point p1, Point p2)
        {
            double W = p2.X - p1.X;
            double H = p2.Y - p1.Y;

            if (W < 0)
            {
                this.obj.SetValue(Canvas.LeftProperty, p2.X);
                this.obj.Width = System.Math.Abs(p2.X - p1.X);

                this.OBJ_X = p2.X;
                this.OBJ_W = this.obj.Width;
            }
            else
            {
                this.obj.SetValue(Canvas.LeftProperty, p1.X);
                this.obj.Width = System.Math.Abs(p2.X - p1.X);

                this.OBJ_X = p1.X;
                this.OBJ_W = this.obj.Width;
            }


            if (H < 0)
            {
                this.obj.SetValue(Canvas.TopProperty, p2.Y);
                this.obj.Height = System.Math.Abs(p2.Y - p1.Y);

                this.OBJ_Y = p2.Y;
                this.OBJ_H = this.obj.Height;
            }
            else
            {
                this.obj.SetValue(Canvas.TopProperty, p1.Y);
                this.obj.Height = System.Math.Abs(p2.Y - p1.Y);

                this.OBJ_Y = p1.Y;
                this.OBJ_H = this.obj.Height;
            }

            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// p1 is the anchor and p2 the dragged point; originW and originH are the size when the
        /// drag began. Handles on the left or top subtract the drag distance and move the origin to
        /// p2; handles on the right or bottom add it and keep the origin. Example: Left handle,
        /// originW 120, drag 30 to the right gives width 90 with X at p2.X.
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            // --- P1 : Anchor Point, P2 : Drag Point ---

            double W = p2.X - p1.X;
            double H = p2.Y - p1.Y;

            /*
             * Corner Position:
             * Left-Top     RightTop      P(X1, Y1)   P(X2, Y2)   P(X, Y)
             * LeftDown     RightDown     P(X1, Y2)   P(X2, Y1)
             */

            double mindim = 10;  // 圖片縮小限度：10 pixels

            switch (corner)
            {
                #region Top/Bottom

                case PositionCorner.Top:
                    // This early return already makes the check below unreachable; the second
                    // check only restores the old height.
                    if ((originH - H) <= mindim) return;

                    this._BoundaryPoint.Height = originH - H;
                    if (this._BoundaryPoint.Height <= mindim)
                        this._BoundaryPoint.Height = this.obj.Height;
                    else
                    {
                        this.obj.Height = this._BoundaryPoint.Height;
                        this.obj.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }

                    break;

                #endregion

                #region Left-Top/Left/Left-Down

                case PositionCorner.LeftTop:
                    if ((originW - W) <= mindim || (originH - H) <= mindim) return;

                    this._BoundaryPoint.Width = originW - W;
                    this._BoundaryPoint.Height = originH - H;
                    if (this._BoundaryPoint.Width <= mindim || this._BoundaryPoint.Height <= mindim)
                    {
                        this._BoundaryPoint.Width  = this.obj.Width;
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this.obj.Width  = this._BoundaryPoint.Width;
                        this.obj.Height = this._BoundaryPoint.Height;
                        this.obj.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                        this.obj.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }

                    break;

                case PositionCorner.Left:
                    if ((originW - W) <= mindim) return;

                    this._BoundaryPoint.Width = originW - W;
                    if (this._BoundaryPoint.Width <= mindim)
                        this._BoundaryPoint.Width = this.obj.Width;
                    else
                    {
                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                    }

                    break;

                case PositionCorner.LeftDown:
                    if ((originW - W) <= mindim || (originH + H) <= mindim) return;

                    this._BoundaryPoint.Width = originW - W;
                    this._BoundaryPoint.Height = originH + H;
                    if (this._BoundaryPoint.Width <= mindim || this._BoundaryPoint.Height <= mindim)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.Height = this._BoundaryPoint.Height;
                        this.obj.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                    }

                    break;

                #endregion

                #region Right-Top/Right/Right-Down/Bottom

                case PositionCorner.RightTop:
                    if ((originW + W) <= mindim || (originH - H) <= mindim) return;

                    this._BoundaryPoint.Width = originW + W;
                    this._BoundaryPoint.Height = originH - H;
                    if (this._BoundaryPoint.Width <= mindim || this._BoundaryPoint.Height <= mindim)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.Height = this._BoundaryPoint.Height;
                        this.obj.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }

                    break;

                case PositionCorner.Right:
                    if ((originW + W) <= mindim) return;

                    this._BoundaryPoint.Width = originW + W;
                    if (this._BoundaryPoint.Width <= mindim)
                        this._BoundaryPoint.Width = this.obj.Width;
                    else {
                        this.obj.Width = this._BoundaryPoint.Width;
                    }


                    break;

                case PositionCorner.RightDown:
                    if ((originW + W) <= mindim || (originH + H) <= mindim) return;

                    this._BoundaryPoint.Width = originW + W;
                    this._BoundaryPoint.Height = originH + H;
                    if (this._BoundaryPoint.Width <= mindim || this._BoundaryPoint.Height <= mindim)
                    {
                        this._BoundaryPoint.Width = this.obj.Width;
                        this._BoundaryPoint.Height = this.obj.Height;
                    }
                    else
                    {
                        this.obj.Width = this._BoundaryPoint.Width;
                        this.obj.Height = this._BoundaryPoint.Height;
                    }

                    break;

                case PositionCorner.Bottom:
                    if ((originH + H) <= mindim) return;

                    this._BoundaryPoint.Height = originH + H;
                    if (this._BoundaryPoint.Height <= mindim)
                        this._BoundaryPoint.Height = this.obj.Height;
                    else
                    {
                        this.obj.Height = this._BoundaryPoint.Height;
                    }


                    break;

                #endregion
            }

            // 呈現特性變更
            this.obj.Stretch = Stretch.Fill;

            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        public override void LoadXML(XElement el)
        {
            // XFileName is required: a missing attribute throws. Image is optional and only used
            // when XFileName is "Base64String".
            base.baseLoadXML(el);
            this._xFileName = el.Attribute("XFileName").Value;
            if (el.Attribute("Image") != null)
            {
                this._base64String = el.Attribute("Image").Value;      // base64 - 解碼影像
            }
        }

        /// <summary>
        /// Always builds a new Image and adds it as a child. When XFileName is empty the Image has
        /// no source.
        /// </summary>
        public override void DrawObject()
        {
            BitmapImage bi = null;

            obj = new Image();

            if (this._xFileName == "Base64String")      // XML 嵌入的影像
            {
                ProjectImage prjImg = new ProjectImage();

                bi = prjImg.DeserializeImage(this._base64String);    // Decode
                obj.Source = bi;
            }
            else if (this._xFileName != "")             // 滑鼠畫板外部影像來源
            {
                // A resolved path starting with "/" is loaded as a relative Uri; anything else is
                // converted as a full image source string.
                string imgSrc = Config.GetResourceURI(this._xFileName).ToString();
                if (imgSrc.Substring(0, 1) == "/")
                {
                    bi = new BitmapImage(new Uri(imgSrc, UriKind.Relative));
                    obj.Source = bi;
                }
                else
                {
                    obj.Source = (ImageSource)(new ImageSourceConverter()).ConvertFromString(imgSrc);
                }
            }

            this.Children.Add(this.obj);
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Highlights only when someone listens for GetPriorityEvent, and highlights before
            // raising it.
            if (GetPriorityEvent != null)
            {
                this.SetBackgroundColor(true);
                GetPriorityEvent(this, EventArgs.Empty);
            }
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            this.SetBackgroundColor(false);
        }

        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow)
            {
                // Only objects that can be sized, moved, erased or changed dim on hover; leaving
                // always restores full opacity.
                if (this._IsSizeable || this._IsMoveable || this._IsEraseable || this._IsChangeable)
                {
                    this.obj.Opacity = 0.8;
                }
            }
            else
            {
                this.obj.Opacity = 1.0;
            }
        }

        #region ISaveable 成員
        public XElement SaveObject()
        {
            XElement el = new XElement("WhiteboardObject");
            this.SaveObjectBaseInfo(el);

            // 設定呈現類型
            if (String.IsNullOrEmpty(this._xFileName))
                this._xFileName = "Base64String";        // 預設參數

            el.Add(new XAttribute("ShapeStyle", "Rectangle"));
            el.Add(new XAttribute("XFileName", this._xFileName));

            // The image is always written as base64, linked ones too. A source that is not a
            // BitmapSource passes null here.
            WriteableBitmap bitmap = new WriteableBitmap(this.obj.Source as BitmapSource);
            _base64String = PlayFunction.GetBase64Image(bitmap);

            el.Add(new XAttribute("Image", _base64String));

            return el;
        }

        #endregion

        #region IDeleteable 成員
        public override void MoveTo(double x, double y)
        {
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }

        /// <summary>
        /// 計算 Rect 相交部份的物件
        /// </summary>
        /// <returns>相交物件</returns>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            Rect rr = new Rect();

            rr.Width = _BoundaryPoint.Width;
            rr.Height = _BoundaryPoint.Height;
            rr.X = _BoundaryPoint.X;
            rr.Y = _BoundaryPoint.Y;
            
            rr.Intersect(r);

            if (!rr.IsEmpty)
                return this;
            else
                return null;
        }
        #endregion

        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                // toggle color
                this.obj.Opacity = 0.5;
            }
            else
            {
                // toggle color
                this.obj.Opacity = 1.0;
            }
        }
    }
}
