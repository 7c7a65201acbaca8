/*
 * Represents an embedded flash file on a whiteboard as a fixed icon image sized to the object's
 * bounds. It also carries the file name, name mapping, description and border settings. A new
 * object is built either from a file path with default styling, or from an XElement by LoadXML
 * followed by DrawObject, and SaveObject writes the same attributes back. Geometry lives in
 * _BoundaryPoint and is mirrored into Canvas.Left/Top and Width/Height. SetSize, Resizing and
 * ReScaling update both copies, and the last two also resize the child image. Pointer enter and
 * leave raise GetPriorityEvent, and selection is shown by dimming the image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using eBook.Utility;
using System.Xml.Linq;
using System.Linq;

namespace eBook.Model
{
    public class FlashObject : WhiteboardObjectBase, IDeleteable
    {
        #region FlashObject
        private string _BorderStyle;
        private string _ShapeStyle;
        private string _BorderColor;
        private double _BorderWidth;
        private int _RectangleOrderIndex;
        private string _Description;

        /// <summary>
        /// The icon child element. It is replaced by the path constructor, DrawObject and Clone.
        /// Resizing, ReScaling and SwitchSelectedStyle dereference it, so one of those must have
        /// run first.
        /// </summary>
        public Image _Image { get; set; }

        private string _FlashFileName;
        public string FlashFileName
        {
            get
            {
                return _FlashFileName;
            }
            set
            {
                _FlashFileName = value;
            }
        }

        private string _FlashFileNameMapping;
        public string FlashFileNameMapping
        {
            get
            {
                return _FlashFileNameMapping;
            }
            set
            {
                _FlashFileNameMapping = value;
            }
        }

        protected string _BackgroundImageFilename;
        public string BackgroundImageFilename
        {
            get { return _BackgroundImageFilename; }
            set { _BackgroundImageFilename = value; }
        }

        public string BorderStyle
        {
            get
            {
                return _BorderStyle;
            }
            set
            {
                _BorderStyle = value;
            }
        }

        public string ShapeStyle
        {
            get
            {
                return _ShapeStyle;
            }
            set
            {
                _ShapeStyle = value;
            }
        }

        public string BorderColor
        {
            get
            {
                return _BorderColor;
            }
            set
            {
                _BorderColor = value;
            }
        }

        public double BorderWidth
        {
            get
            {
                return _BorderWidth;
            }
            set
            {
                _BorderWidth = value;
            }
        }

        public int RectangleOrderIndex
        {
            get
            {
                return _RectangleOrderIndex;
            }
            set
            {
                _RectangleOrderIndex = value;
            }
        }

        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }

        bool IsMouseDown = false;
        protected BitmapImage fisrtFrameImage = null;
        protected ImageBrush imageBrush = null;

        #endregion

        #region XXXObject
        /// <summary>
        /// Each setter below writes the stored bound and the matching Canvas or size property
        /// together, so the saved model and the displayed element stay in step.
        /// </summary>
        public override double OBJ_X
        {
            get
            {
                return _BoundaryPoint.X;
            }
            set
            {
                _BoundaryPoint.X = value;
                SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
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
                SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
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
                this.Width = _BoundaryPoint.Width;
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
                this.Height = _BoundaryPoint.Height;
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

        #endregion

        #region 初始FlashObject的處理，及給外部呼叫新增Flash。
        /// <summary>
        /// Leaves every field unset; Clone uses it and then fills the fields and calls DrawObject.
        /// </summary>
        public FlashObject()
        {
        }

        public FlashObject(string flashPath)
        {
            _FormatterType = "FlashObject";
            // The identifier is a hash of a fixed prefix plus a new Guid, so each object gets its
            // own identifier.
            _Identifier = MD5Core.GetHashString("RectangleObject" + Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _BorderColor = DrawingTool.ToArgb(Colors.Black).ToString();
            _BorderStyle = "Solid";
            _PixelSize = 3;
            // The name embeds the current local time, so it is only a readable label; uniqueness
            // comes from _Identifier.
            _Name = "FlashObject-" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";
            _FlashFileName = flashPath;

            BitmapImage bi = null;
            Children.Clear();
            string strFlashIconPath = "/eBook;component/Images/EBOOK_FLASHICON.png";
            bi = new BitmapImage(new Uri(strFlashIconPath, UriKind.Relative));
            // Width and Height have not been assigned yet, so the image starts at the element's
            // default size until Resizing or ReScaling sets it. Unlike DrawObject, this
            // constructor adds the icon whatever Config.ProjectVersion is.
            _Image = new Image() { Source = bi, Width = this.Width, Height = this.Height };

            _Image.SetValue(Canvas.LeftProperty, (double)0);
            _Image.SetValue(Canvas.TopProperty, (double)0);
            Children.Add(_Image);
            // Removing before adding keeps each handler attached once, however often this setup
            // runs.
            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);

            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
        }

        public FlashObject(XElement el)
        {
            // State is loaded first because DrawObject rebuilds the children from that loaded
            // state.
            LoadXML(el);
            DrawObject();
        }

        /// <summary>
        /// Turns two drag points in any direction into a top-left corner and a non-negative size.
        /// For p1=(100,50) and p2=(40,80), deltaX is -60, so left becomes 40 with width 60; deltaY
        /// is 30, so top stays 50 with height 30. The child image is not resized here.
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            double deltaX = (p2.X - p1.X);
            double deltaY = (p2.Y - p1.Y);

            if (deltaX < 0)
            {
                SetValue(Canvas.LeftProperty, p2.X);
                _BoundaryPoint.X = p2.X;
                Width = Math.Abs(p2.X - p1.X);
                _BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }
            else
            {
                SetValue(Canvas.LeftProperty, p1.X);
                _BoundaryPoint.X = p1.X;
                Width = Math.Abs(p2.X - p1.X);
                _BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }

            if (deltaY < 0)
            {
                SetValue(Canvas.TopProperty, p2.Y);
                _BoundaryPoint.Y = p2.Y;
                Height = Math.Abs(p2.Y - p1.Y);
                _BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y);
            }
            else
            {
                SetValue(Canvas.TopProperty, p1.Y);
                _BoundaryPoint.Y = p1.Y;
                Height = Math.Abs(p2.Y - p1.Y);
                _BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y);
            }
        }

        /// <summary>
        /// p1 is where the drag started, p2 is the current pointer position, and originW/originH
        /// are the size at the start of the drag. Each side grows or shrinks by the delta, and
        /// dragging a left or top edge also moves that edge to p2. A result of 10 or less in any
        /// affected dimension is rejected, and the bound falls back to the current Width/Height.
        /// For RightDown with originW 100: deltaX -50 gives w 50, which is accepted; deltaX -95
        /// gives w 5, which is rejected.
        /// </summary>
        public override void Resizing(Point p1, Point p2, Utility.PositionCorner corner, double originW, double originH)
        {
            double deltaX = (p2.X - p1.X);  //... Positive: Right, Negative: Left
            double deltaY = (p2.Y - p1.Y);  //... Positive: Down, Negative: Up

            double h = 0;
            double w = 0;
            double minW = 10;
            double minH = 10;

            // A corner value with no case here changes no size; the image is still set to the
            // current Width/Height below.
            switch (corner)
            {
                case PositionCorner.Top:
                    // Dragging up makes deltaY negative, which makes the height larger; the top
                    // edge then moves to the pointer's Y.
                    h = originH - deltaY;
                    if (h <= minH)
                    {
                        _BoundaryPoint.Height = Height;
                    }
                    else
                    {
                        _BoundaryPoint.Height = h;
                        Height = _BoundaryPoint.Height;
                        SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;

                case PositionCorner.LeftTop:
                    w = originW - deltaX;
                    h = originH - deltaY;
                    if (w <= minW || h <= minH)
                    {
                        _BoundaryPoint.Width = Width;
                        _BoundaryPoint.Height = Height;
                    }
                    else
                    {
                        _BoundaryPoint.Width = w;
                        _BoundaryPoint.Height = h;
                        Width = _BoundaryPoint.Width;
                        Height = _BoundaryPoint.Height;
                        SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                        SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;

                case PositionCorner.Left:

                    w = originW - deltaX;

                    if (w <= minW)
                    {
                        _BoundaryPoint.Width = Width;
                    }
                    else
                    {
                        _BoundaryPoint.Width = w;
                        Width = _BoundaryPoint.Width;
                        SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }
                    break;

                case PositionCorner.LeftDown:
                    w = originW - deltaX;
                    h = originH + deltaY;
                    if (w <= minW || h <= minH)
                    {
                        _BoundaryPoint.Width = Width;
                        _BoundaryPoint.Height = Height;
                    }
                    else
                    {
                        _BoundaryPoint.Width = w;
                        _BoundaryPoint.Height = h;
                        Width = _BoundaryPoint.Width;
                        Height = _BoundaryPoint.Height;
                        SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }
                    break;

                case PositionCorner.RightTop:
                    w = originW + deltaX;
                    h = originH - deltaY;
                    if (w <= minW || h <= minH)
                    {
                        _BoundaryPoint.Width = Width;
                        _BoundaryPoint.Height = Height;
                    }
                    else
                    {
                        _BoundaryPoint.Width = w;
                        _BoundaryPoint.Height = h;
                        Width = _BoundaryPoint.Width;
                        Height = _BoundaryPoint.Height;
                        SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;

                case PositionCorner.Right:

                    w = originW + deltaX;

                    if (w <= minW)
                    {
                        _BoundaryPoint.Width = Width;
                    }
                    else
                    {
                        _BoundaryPoint.Width = w;
                        Width = _BoundaryPoint.Width;
                    }
                    break;

                case PositionCorner.RightDown:
                    w = originW + deltaX;
                    h = originH + deltaY;
                    if (w <= minW || h <= minH)
                    {
                        _BoundaryPoint.Width = Width;
                        _BoundaryPoint.Height = Height;
                    }
                    else
                    {
                        _BoundaryPoint.Width = w;
                        _BoundaryPoint.Height = h;
                        Width = _BoundaryPoint.Width;
                        Height = _BoundaryPoint.Height;
                    }
                    break;

                case PositionCorner.Bottom:

                    h = originH + deltaY;

                    if (h <= minH)
                    {
                        _BoundaryPoint.Height = Height;
                    }
                    else
                    {
                        _BoundaryPoint.Height = h;
                        Height = _BoundaryPoint.Height;
                    }
                    break;
            }

            // The image always follows the element's size, including when a resize was rejected.
            _Image.Width = Width;
            _Image.Height = Height;
        }

        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// Scales position and size from the reference size _InitialTargetSize to the new parent
        /// size, then makes the new parent size the reference, so the next call scales from here.
        /// With a reference of 800x600, X 80 and W 200, a 1600x1200 parent gives X 160 and W 400,
        /// and the reference becomes 1600x1200.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            _ParentWidth = parentW;
            _ParentHeight = parentH;

            try
            {
                //... 畫面統一等比縮放(依初始化大小為基準)
                double PercentageOfWidth = _BoundaryPoint.Width / _InitialTargetSize.Width;
                double PercentageOfHeight = _BoundaryPoint.Height / _InitialTargetSize.Height;

                double OriginalX = (this._BoundaryPoint.X / _InitialTargetSize.Width);
                double OriginalY = (this._BoundaryPoint.Y / _InitialTargetSize.Height);

                double ReMapObjectW = _ParentWidth * PercentageOfWidth;
                double ReMapObjectH = _ParentHeight * PercentageOfHeight;

                double ReMapObjectX = _ParentWidth * OriginalX;
                double ReMapObjectY = _ParentHeight * OriginalY;

                this.Width = ReMapObjectW;
                this.Height = ReMapObjectH;

                SetValue(Canvas.LeftProperty, ReMapObjectX);
                SetValue(Canvas.TopProperty, ReMapObjectY);


                _Image.Width = ReMapObjectW;
                _Image.Height = ReMapObjectH;
                _Image.SetValue(Canvas.LeftProperty, (double)0);
                _Image.SetValue(Canvas.TopProperty, (double)0);
                

                //... 初始化尺寸
                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;

                _BoundaryPoint.X = ReMapObjectX;
                _BoundaryPoint.Y = ReMapObjectY;
                
                _BoundaryPoint.Width = ReMapObjectW;
                _BoundaryPoint.Height = ReMapObjectH;

            }
            catch (Exception)
            { throw; }
        }

        private void Mouse_Leave(object sender, MouseEventArgs e)
        {
         
        }

        private void Mouse_Enter(object sender, MouseEventArgs e)
        {
            
        }

        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            // BorderStyle, ShapeStyle, BorderColor, BorderWidth, Description, FlashFileName and
            // FlashFileNameMapping must all be present: a missing one makes .Value throw
            // NullReferenceException. BorderWidth must also parse as a double. Only
            // RectangleOrderIndex is optional and defaults to 0.
            _BorderStyle = el.Attribute("BorderStyle").Value;
            _ShapeStyle = el.Attribute("ShapeStyle").Value;
            _BorderColor = el.Attribute("BorderColor").Value;
            _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value);

            // Both rectangles shrink inward by the border width on every side. A saved X of 10 and
            // width of 100 with BorderWidth 3 become X 13 and width 94.
            bound2.X += BorderWidth;
            bound2.Y += BorderWidth;
            bound2.Width -= (BorderWidth * 2);
            bound2.Height -= (BorderWidth * 2);

            _BoundaryPoint.X += BorderWidth;
            _BoundaryPoint.Y += BorderWidth;
            _BoundaryPoint.Width -= (BorderWidth * 2);
            _BoundaryPoint.Height -= (BorderWidth * 2);

            if (el.Attribute("RectangleOrderIndex") != null)
                _RectangleOrderIndex = int.Parse(el.Attribute("RectangleOrderIndex").Value);
            else
                _RectangleOrderIndex = 0;

            // Keeps any formatter type set by baseLoadXML and falls back to "FlashObject" only
            // when it is empty.
            if (string.IsNullOrEmpty(_FormatterType))
            {
                _FormatterType = "FlashObject";
            }

            _Description = el.Attribute("Description").Value;
            _FlashFileName = el.Attribute("FlashFileName").Value;
            _FlashFileNameMapping = el.Attribute("FlashFileNameMapping").Value;
        }

        /// <summary>
        /// Rebuilds the children from scratch with a fresh icon image. The image is created and
        /// later resized in every case, but it is added to the element only when
        /// Config.ProjectVersion is not "1".
        /// </summary>
        public override void DrawObject()
        {
            BitmapImage bi = null;
            
            Children.Clear();
            string strFlashIconPath = "/eBook;component/Images/EBOOK_FLASHICON.png";
            bi = new BitmapImage(new Uri(strFlashIconPath, UriKind.Relative));
            _Image = new Image() { Source = bi, Width = this.Width, Height = this.Height };

            _Image.SetValue(Canvas.LeftProperty, (double)0);
            _Image.SetValue(Canvas.TopProperty, (double)0);
            if (Config.ProjectVersion != "1")
            {
                Children.Add(_Image);
            }
            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);

            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
        }

        void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // The sender is this object on enter and null on leave, so a listener can tell which
            // object is under the pointer, with null meaning none.
            if (GetPriorityEvent != null)
            {
                GetPriorityEvent(this, EventArgs.Empty);
            }
        }

        void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (GetPriorityEvent != null)
            {
                GetPriorityEvent(null, EventArgs.Empty);
            }
        }

        #endregion

        #region SetFuncitons
        public override void SetBorderWidth(double w)
        {
            // Stores the width in _PixelSize, which SaveObject writes as BorderWidth;
            // _BorderWidth, read by LoadXML, is left unchanged.
            _PixelSize = w;
        }

        public override void SetBorderStyle(string borderStyle)
        {
            _BorderStyle = borderStyle;
        }

        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            // Kept as the ARGB integer in string form, the same format the path constructor uses
            // for its default colours.
            _BorderColor = DrawingTool.ToArgb(borderColor.Color).ToString();
        }

        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow)
            {
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable)
                {
                }
            }
            else
            {
            }
        }

        public XElement SaveObject()
        {
            XElement el = new XElement("WhiteboardObject");

            // ShapeStyle is always written as "Rectangle", whatever value was loaded. Description
            // and the flash file names are written too, since LoadXML requires them.
            SaveObjectBaseInfo(el);

            el.Add(new XAttribute("BorderStyle", _BorderStyle));
            el.Add(new XAttribute("ShapeStyle", "Rectangle"));
            el.Add(new XAttribute("BorderColor", _BorderColor));
            // The saved BorderWidth comes from _PixelSize, not from _BorderWidth.
            el.Add(new XAttribute("BorderWidth", _PixelSize.ToString()));
            // Always written, so reloading this element never takes the default-0 path in LoadXML.
            el.Add(new XAttribute("RectangleOrderIndex", _RectangleOrderIndex));
            el.Add(new XAttribute("Description", _Description ?? string.Empty));
            el.Add(new XAttribute("FlashFileName", _FlashFileName ?? string.Empty));
            el.Add(new XAttribute("FlashFileNameMapping", _FlashFileNameMapping ?? string.Empty));

            return el;
        }

        public WhiteboardObjectBase Clone()
        {
            FlashObject m = new FlashObject();
            Clone(m);
            // DrawObject builds the clone its own icon image, so the copy never shares a UI
            // element with this object.
            m.DrawObject();
            return m;
        }

        public void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {
            // A target that is not a FlashObject is ignored without error.
            FlashObject m = whiteboardObjectBase as FlashObject;
            if (m != null)
            {
                // Gives a target that is cloned directly its own image object; Clone() then
                // replaces it through DrawObject.
                m._Image = new Image();
                CloneProperties(m);
                m._BorderStyle = this._BorderStyle;
                m._ShapeStyle = this._ShapeStyle;
                m._BorderColor = this._BorderColor;
                m._BorderWidth = this._BorderWidth;
                m._RectangleOrderIndex = this._RectangleOrderIndex;
                m._FlashFileName = this._FlashFileName;
                m._FlashFileNameMapping = this._FlashFileNameMapping;
                m._Description = this._Description;
            }
        }

        public WhiteboardObjectBase GetUnion(Rect r)
        {
            Rect ObjRect = new Rect();
            ObjRect.Width = _BoundaryPoint.Width;
            ObjRect.Height = _BoundaryPoint.Height;
            ObjRect.X = _BoundaryPoint.X;
            ObjRect.Y = _BoundaryPoint.Y;
            // Rect.Intersect turns ObjRect into Rect.Empty when the two rectangles do not overlap,
            // which makes this return null.
            ObjRect.Intersect(r);

            if (!ObjRect.IsEmpty)
            {
                return this;
            }
            return null;
        }

        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                // Half opacity marks the object as selected, and full opacity restores it; _Image
                // must already exist.
                _Image.Opacity = 0.5;    //設定為半透明
            }
            else
            {
                _Image.Opacity = 1;
                
            }
        }

        #endregion
    }
}
