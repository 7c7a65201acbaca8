/*
 * Places a rich-text box on a whiteboard page as an object that can be drawn, moved, resized,
 * edited, saved and cloned, or, when loaded from XML, shown as a background image instead.
 * Geometry lives in _BoundaryPoint, and every sizing path (the OBJ_* setters, SetSize, Resizing,
 * ReScaling) copies it onto the host canvas, the RichTextBox and a cover Rectangle stacked above
 * the box. Objects made with the Canvas constructor get their visual parts at once. Objects made
 * from XML first go through LoadXML, which fills _rtf, _ForeColor and the image fields, and then
 * through DrawObject, which builds the parts from those fields. The cover holds the read-only view
 * until ChangeToEditableMode drops it beneath the box, and ChangeToReadOnlyMode puts it back;
 * SaveObject and Clone read the markup from the live box, not from _rtf.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Xml.Linq;
using eBook.Utility;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace eBook.Model
{
    public class TextObject : WhiteboardObjectBase, ISaveable,ICloneable,IDeleteable
    {
        /// <summary>
        /// The text box that every styling, sizing and editing method works on. It stays null until
        /// the Canvas constructor or the text branch of DrawObject creates it, so a LoadXML call
        /// made before then skips its flow-direction rewrite.
        /// </summary>
        protected RichTextBox rtf = null;
        protected string _Description;
        protected string _BackgroundImage;
        protected string _Comment;
        /// <summary>
        /// Raw XAML markup of the text, read from the Rtf attribute and overwritten by Clone.
        /// DrawObject and DrawObject1 load it into the box, while SaveObject writes the box's
        /// current markup instead of this field.
        /// </summary>
        protected string _rtf;
        /// <summary>
        /// Both canEdit and _isFocus become true only in ChangeToEditableMode and false again in
        /// ChangeToReadOnlyMode; Clone copies both to the copy.
        /// </summary>
        private bool canEdit = false;
        private bool _isFocus = false;
        /// <summary>
        /// Rectangle laid over the box at the same size. Because the box has IsHitTestVisible
        /// false, pointer input lands on the cover while the object is read-only, and the cover's
        /// stroke is what SetBorderWidth, SetBorderStyle, SetBorderColor and SwitchSelectedStyle
        /// change.
        /// </summary>
        private Rectangle _cover;
        /// <summary>
        /// Host canvas holding the box and the cover. Its Canvas.Left, Canvas.Top and size carry
        /// the object's position, while the box and cover sit at 0,0 inside it.
        /// </summary>
        private Canvas _canvasBase;
        private string _IsUseCharSetImg;//是否用图片代替该控件 0文本 1图片
        /// <summary>
        /// Resource name of the image. DrawObject passes it to Config.GetResourceURI and uses the
        /// result only in image mode.
        /// </summary>
        private string _CharSetImg;
        /// <summary>
        /// Read from the BorderWidth attribute and used by DrawObject as the box's border
        /// thickness. SetBorderWidth changes _PixelSize instead, which is what DrawObject1 uses.
        /// </summary>
        private double _BorderWidth;
        /// <summary>
        /// Plain text from the Contents node. When it is non-empty it blocks image mode, and
        /// DrawObject shows it as one paragraph.
        /// </summary>
        private string _contents;
        /// <summary>
        /// Bitmap used in image mode, replaced by a new one on each DrawObject call that takes the
        /// image branch.
        /// </summary>
        private BitmapImage pic = null;
        #region 属性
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
        /// <summary>
        /// _rtf
        /// </summary>
        public string Rtf
        {
            get
            {
                return _rtf;
            }
            set
            {
                _rtf = value;
            }
        }
        /// <summary>
        /// The setter moves only the host canvas; the box and cover follow because they sit at 0,0
        /// inside it. It needs _canvasBase, which the parameterless constructor never creates.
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
                _canvasBase.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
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
                _canvasBase.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
            }
        }
        /// <summary>
        /// The setter resizes the canvas, the box and the cover together so that all three stay the
        /// same size; all three must already exist.
        /// </summary>
        public override double OBJ_W
        {
            get
            {
                return _BoundaryPoint.Width;
            }
            set
            {
                _BoundaryPoint.Width = value;
                _canvasBase.Width = _BoundaryPoint.Width;
                rtf.Width = _BoundaryPoint.Width;
                _cover.Width = _BoundaryPoint.Width;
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
                _canvasBase.Height = _BoundaryPoint.Height;
                rtf.Height = _BoundaryPoint.Height;
                _cover.Height = _BoundaryPoint.Height;
            }
        }
        public override double ClickedX
        {
            get
            {
                return this.Clicked_X;
            }
            set
            {
                this.Clicked_X = value;
            }
        }

        public override double ClickedY
        {
            get
            {
                return this.Clicked_Y;
            }
            set
            {
                this.Clicked_Y = value;
            }
        }

        public bool IsFocus
        {
            get
            {
                return _isFocus;
            }
            set
            {
                _isFocus = value;
            }
        }
        public bool CanEdit
        {
            get
            {
                return canEdit;
            }
            set
            {
                canEdit = value;
            }
        }
        /// <summary>
        /// LoadXML defaults this to "1" when the attribute is absent. ReScaling and DrawObject
        /// compare it only against "1", so any other value counts as text.
        /// </summary>
        public string IsUseCharSetImg
        {
            get { return _IsUseCharSetImg; }
            set { _IsUseCharSetImg = value; }
        }
        public string CharSetImg
        {
            get { return _CharSetImg; }
            set { _CharSetImg = value; }
        }
        public string Contents
        {
            get { return _contents; }
            set { _contents = value; }
        }
        #endregion

        /// <summary>
        /// Builds no visual parts. The OBJ_* setters and the sizing, styling and edit methods all
        /// need the canvas, box and cover that the other constructors create.
        /// </summary>
        public TextObject()
        {
            

        }
        /// <summary>
        /// Builds an empty, read-only text object in the given canvas. The box is created first,
        /// then the cover one z-index above it, then the canvas is added as this object's child,
        /// and finally default identity and style values are set.
        /// </summary>
        public TextObject(Canvas canvas)
        {
            _canvasBase = canvas;


            rtf = new RichTextBox();
            // A right-to-left layout only changes the box's text alignment; flow direction is not
            // set here.
            if (eBook.Utility.Config.LayoutDirection == "RightToLeft") rtf.TextAlignment = TextAlignment.Right;
            rtf.BorderBrush = new SolidColorBrush(Colors.Black);
            rtf.BorderThickness = new Thickness(1,1,1,1);
            rtf.Background = new SolidColorBrush(Colors.Transparent);
            _canvasBase.Children.Add(rtf);
            // With hit testing off, no tab stop and read-only on, input reaches the cover instead.
            // ChangeToEditableMode is the only method here that clears IsReadOnly.
            rtf.IsHitTestVisible = false;
            rtf.IsTabStop = false;
            rtf.IsReadOnly = true;
            rtf.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            rtf.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;

            _cover = new Rectangle();
            _cover.Fill = new SolidColorBrush(_BackupgroundColorWhenEnter);
            _cover.Opacity = 0.01;
            _canvasBase.Children.Add(_cover);
            // The cover starts at the size and position _BoundaryPoint has at this moment. Later
            // sizing calls reset it to the canvas size at 0,0.
            _cover.Width = _BoundaryPoint.Width;
            _cover.Height = _BoundaryPoint.Height;
            _cover.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
            _cover.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
            _cover.Stroke = new SolidColorBrush(Colors.Black);
            _cover.StrokeThickness = 1;
            // One z-index above the box puts the cover on top. ChangeToEditableMode and
            // ChangeToReadOnlyMode move it by the same single step.
            Canvas.SetZIndex(_cover, Canvas.GetZIndex(rtf) + 1);

            //把Canvas加入LayoutRoot
            base.Children.Add(_canvasBase);

            //初始化Content

            _FormatterType = "TextObject";
            // The identifier depends on a new Guid. The name depends on DateTime.Now.ToString(),
            // whose default format ends at whole seconds, so two objects made in the same second
            // get the same name.
            _Identifier = MD5Core.GetHashString("TextObject" + Guid.NewGuid().ToString());
            // Colors are stored as ARGB strings. _ForeColor is the border color that
            // DrawingTool.ColorParser reads back later.
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Black).ToString();
            _PixelSize = 1;
            _Name = "TextObject-" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";
            // All three flags start false, so a newly built object is not changeable, movable or
            // sizable until other code sets them.
            IsChangeable = false;
            IsMoveable = false;
            IsSizeable = false;
            _isFocus = false;
            this.MouseLeftButtonUp += new MouseButtonEventHandler(mouseLeftButtonUp);
        }
        private void mouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
          
        }
        /// <summary>
        /// 使用XML结构创建新的对象
        /// </summary>
        /// <param name="el">XElement 结构描述此对象的属性与数据</param>
        public TextObject(XElement el)
        {
            // The base fields load first, then this class's fields (LoadXML also calls
            // baseLoadXML), and only then DrawObject runs. DrawObject depends on _IsUseCharSetImg,
            // _CharSetImg, _contents and _rtf having already been read.
            base.LoadXML(el);
            LoadXML(el);
            DrawObject();
        }

        public override void Initial()
        {
            base.Initial();
        }
        /// <summary>
        /// 利用鼠标获得起始和终点Object边框位置
        /// </summary>
        /// <param name="p1">开始点</param>
        /// <param name="p2">结束点</param>
        public override void SetSize(Point p1, Point p2)
        {
            // Turns two drag points into a top-left corner and a positive size, whichever way the
            // drag went. Example: p1 (100, 50) and p2 (40, 80) give deltaX -60, so left 40 and
            // width 60, and deltaY 30, so top 50 and height 30. Equal points give zero width and
            // height.
            double deltaX = p2.X -p1.X;
            double deltaY = p2.Y - p1.Y;
            
            if (deltaX < 0)
            {
                _canvasBase.SetValue(Canvas.LeftProperty, p2.X);
                _BoundaryPoint.X = p2.X;
                _canvasBase.Width = Math.Abs(p2.X - p1.X);
                _BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }
            else
            {
                _canvasBase.SetValue(Canvas.LeftProperty, p1.X);
                _BoundaryPoint.X = p1.X;
                _canvasBase.Width = Math.Abs(p2.X - p1.X);
                _BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }

            if (deltaY < 0)
            {
                _canvasBase.SetValue(Canvas.TopProperty, p2.Y);
                _BoundaryPoint.Y = p2.Y;
                _canvasBase.Height = Math.Abs(p2.Y - p1.Y);
                _BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y);
            }
            else
            {
                _canvasBase.SetValue(Canvas.TopProperty, p1.Y);
                _BoundaryPoint.Y = p1.Y;
                _canvasBase.Height = Math.Abs(p2.Y - p1.Y);
                _BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y);
            }

            // The box and the cover are sized to the new bounds and pinned to 0,0 of the canvas,
            // which carries the position.
            rtf.Width = _BoundaryPoint.Width;
            rtf.Height = _BoundaryPoint.Height;
            rtf.SetValue(Canvas.LeftProperty, 0.0);
            rtf.SetValue(Canvas.TopProperty, 0.0);

            _cover.Width = _BoundaryPoint.Width;
            _cover.Height = _BoundaryPoint.Height;
            _cover.SetValue(Canvas.LeftProperty, 0.0);
            _cover.SetValue(Canvas.TopProperty, 0.0);
        }
        /// <summary>
        /// 设置尺寸
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY )
        {
            // The parent size is stored before the try block, so it changes even when the scaling
            // that follows throws.
            _ParentWidth = parentW;
            _ParentHeight = parentH;

            try
            {

                // Scales the bounds by the ratio between the new parent size and
                // _InitialTargetSize. Example: X 100, width 200, initial width 800 and parentW
                // 1600 give xPos 0.125 and deltaWidth 0.25, so newWidth is 400 and ltrX is 200. A
                // zero initial size gives infinite or NaN values, because double division does not
                // throw.
                double deltaWidth = _BoundaryPoint.Width / _InitialTargetSize.Width;
                double deltaHeight = _BoundaryPoint.Height / _InitialTargetSize.Height;

                double xPos = _BoundaryPoint.X / _InitialTargetSize.Width;
                double yPos = _BoundaryPoint.Y / _InitialTargetSize.Height;
                double newWidth = _ParentWidth * deltaWidth;
                double newHeight = _ParentHeight * deltaHeight;
                double ltrX = _ParentWidth * xPos;
                double ltrY = _ParentHeight * yPos;
                // In image mode only this element is resized and moved. _BoundaryPoint and
                // _InitialTargetSize stay as they were, so the next call scales from the same
                // base.
                if (_IsUseCharSetImg == "1")
                {
                    this.Width = newWidth;
                    this.Height = newHeight;
                    this.SetValue(Canvas.LeftProperty, ltrX);
                    this.SetValue(Canvas.TopProperty, ltrY);
                }
                else
                {


                    rtf.Width = newWidth;
                    rtf.Height = newHeight;
                    rtf.SetValue(Canvas.LeftProperty, 0.0);
                    rtf.SetValue(Canvas.TopProperty, 0.0);

                    _cover.Width = newWidth;
                    _cover.Height = newHeight;
                    _cover.SetValue(Canvas.LeftProperty, 0.0);
                    _cover.SetValue(Canvas.TopProperty, 0.0);

                    _canvasBase.Width = newWidth;
                    _canvasBase.Height = newHeight;
                    _canvasBase.SetValue(Canvas.LeftProperty, ltrX);
                    _canvasBase.SetValue(Canvas.TopProperty, ltrY);

                    // The new parent size is stored as the base together with the new bounds, so
                    // the next call scales from the current state. Calling again with the same
                    // parent size leaves the bounds unchanged: 400 / 1600 × 1600 is still 400.
                    _InitialTargetSize.Width = parentW;
                    _InitialTargetSize.Height = parentH;
                    _BoundaryPoint.X = ltrX;
                    _BoundaryPoint.Y = ltrY;
                    _BoundaryPoint.Width = newWidth;
                    _BoundaryPoint.Height = newHeight;
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// 使用八方向缩放对象
        /// </summary>
        /// <param name="p1">开始点</param>
        /// <param name="p2">结束点</param>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            // p1 is the press point and p2 the current pointer position. The offset is added to or
            // subtracted from the original size depending on which edge moves, and edges on the
            // left or top also move the canvas to p2 so that the opposite edge stays put.
            double offsetX = p2.X - p1.X;
            double offsetY = p2.Y - p1.Y;
            // The limit of 10 applies to both width and height. When a new size is at or below it,
            // the bounds fall back to the box's current size and the canvas is left alone. Example
            // for Top: originH 100 with the pointer moved down 95 gives newH 5, so the height
            // stays at what the box already had.
            double minW = 10;//对象最小尺寸
            double newW = 0;
            double newH = 0;
            switch (corner)
            {
                case PositionCorner.Top:
                    newH = originH - offsetY;
                    if (newH <= minW)
                    {
                        _BoundaryPoint.Height = rtf.Height;
                    }
                    else
                    {
                        _BoundaryPoint.Height = newH;
                        _canvasBase.Height = _BoundaryPoint.Height;
                        _canvasBase.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;
                // Both sizes must pass the limit; if either one fails, neither changes.
                case PositionCorner.LeftTop:
                    newW = originW - offsetX;
                    newH = originH - offsetY;
                    if (newW <= minW || newH <= minW)
                    {
                        _BoundaryPoint.Width = rtf.Width;
                        _BoundaryPoint.Height = rtf.Height;
                    }
                    else
                    {
                        _BoundaryPoint.Width = newW;
                        _BoundaryPoint.Height = newH;
                        _canvasBase.Width = _BoundaryPoint.Width;
                        _canvasBase.Height = _BoundaryPoint.Height;
                        _canvasBase.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                        _canvasBase.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;

                    }
                    break;
                case PositionCorner.Left:
                    newW = originW - offsetX;

                    if (newW <= minW)
                    {
                        _BoundaryPoint.Width = rtf.Width;
                    }
                    else
                    {
                        _BoundaryPoint.Width = newW;
                        _canvasBase.Width = _BoundaryPoint.Width;
                        _canvasBase.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }
                    break;
                // LeftDown moves only the left edge to p2.X. The top stays where it is, and the
                // height grows by offsetY.
                case PositionCorner.LeftDown:
                    newW = originW - offsetX;
                    newH = originH + offsetY;
                    if (newW <= minW || newH <= minW)
                    {
                        _BoundaryPoint.Width = rtf.Width;
                        _BoundaryPoint.Height = rtf.Height;
                    }
                    else
                    {
                        _BoundaryPoint.Width = newW;
                        _BoundaryPoint.Height = newH;
                        _canvasBase.Width = _BoundaryPoint.Width;
                        _canvasBase.Height = _BoundaryPoint.Height;
                        _canvasBase.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }
                    break;
                // RightTop moves only the top edge, to p2.Y; the left edge stays.
                case PositionCorner.RightTop:

                    newW = originW + offsetX;
                    newH = originH - offsetY;
                    if (newW <= minW || newH <= minW)
                    {
                        _BoundaryPoint.Width = rtf.Width;
                        _BoundaryPoint.Height = rtf.Height;
                    }
                    else
                    {
                        _BoundaryPoint.Width = newW;
                        _BoundaryPoint.Height = newH;
                        _canvasBase.Width = _BoundaryPoint.Width;
                        _canvasBase.Height = _BoundaryPoint.Height;
                        _canvasBase.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;
                // Right, RightDown and Bottom do not move the canvas position; only the sizes
                // change.
                case PositionCorner.Right:

                    newW = originW + offsetX;
                    if (newW <= minW)
                    {
                        _BoundaryPoint.Width = rtf.Width;
                    }
                    else
                    {
                        _BoundaryPoint.Width = newW;
                        _canvasBase.Width = _BoundaryPoint.Width;
                    }

                    break;
                case PositionCorner.RightDown:

                    newW = originW + offsetX;
                    newH = originH + offsetY;
                    if (newW <= minW || newH <= minW)
                    {
                        _BoundaryPoint.Width = rtf.Width;
                        _BoundaryPoint.Height = rtf.Height;
                    }
                    else
                    {
                        _BoundaryPoint.Width = newW;
                        _BoundaryPoint.Height = newH;
                        _canvasBase.Width = _BoundaryPoint.Width;
                        _canvasBase.Height = _BoundaryPoint.Height;
                    }
                    break;
                case PositionCorner.Bottom:

                    newH = originH + offsetY;
                    if (newH <= minW)
                    {
                        _BoundaryPoint.Height = rtf.Height;
                    }
                    else
                    {
                        _BoundaryPoint.Height = newH;
                        _canvasBase.Height = _BoundaryPoint.Height;
                    }
                    break;
            }

            // Whichever branch ran, the box and the cover are resized to the bounds and kept at
            // 0,0 in the canvas.
            rtf.Width = _BoundaryPoint.Width;
            rtf.Height = _BoundaryPoint.Height;
            rtf.SetValue(Canvas.LeftProperty, 0.0);
            rtf.SetValue(Canvas.TopProperty, 0.0);

            _cover.Width = _BoundaryPoint.Width;
            _cover.Height = _BoundaryPoint.Height;
            _cover.SetValue(Canvas.LeftProperty, 0.0);
            _cover.SetValue(Canvas.TopProperty, 0.0);
        }
        /// <summary>
        /// 读取XML对象，解析对象自己的属性
        /// </summary>
        /// <param name="el">XML元素结点</param>
        public override void LoadXML(XElement el)
        {
            // baseLoadXML reads the shared attributes first, and the lines below then set this
            // class's fields. BorderColor is stored in _ForeColor, the same field SetBorderColor
            // writes.
            baseLoadXML(el);

            if (el.Attribute("BorderColor") != null) _ForeColor = el.Attribute("BorderColor").Value;
            if (el.Attribute("Rtf") != null) _rtf = el.Attribute("Rtf").Value;
            // The flow-direction rewrite runs only when a text box already exists; from the XML
            // constructor rtf is still null, so the markup stays as read. When it does run, both
            // FlowDirection attributes are removed, and each left alignment becomes right, but
            // only if the markup named FlowDirection at all.
            if (rtf != null && _rtf.Contains("FlowDirection"))
            {
                string RightFlow = "FlowDirection=\"RightToLeft\"";
                string LeftFlow = "FlowDirection=\"LeftToRight\"";
                _rtf = _rtf.Replace(RightFlow, "");
                _rtf = _rtf.Replace(LeftFlow, "");
                string LeftContent = "TextAlignment=\"Left\"";
                if (_rtf.Contains("TextAlignment") && _rtf.Contains(LeftContent))
                {
                    _rtf = _rtf.Replace(LeftContent, "TextAlignment=\"Right\"");
                }
            }
            if (String.IsNullOrEmpty(_FormatterType))
            {
                _FormatterType = "TextObject";
            }
            // A missing IsUseCharSetImg attribute means "1", so data without it is treated as
            // image mode. DrawObject still falls back to text if CharSetImg is empty or Contents
            // is set.
            _IsUseCharSetImg = el.Attribute("IsUseCharSetImg") != null ? el.Attribute("IsUseCharSetImg").Value : "1"; //兼容
            _CharSetImg = el.Attribute("CharSetImg") != null ? el.Attribute("CharSetImg").Value : "";
            // BorderWidth is parsed with PlayFunction.CurrentCultureInfo, so its decimal separator
            // must match that culture. A malformed value throws FormatException.
            if (el.Attribute("BorderWidth") != null) _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value, PlayFunction.CurrentCultureInfo);
            _contents = Data.GetSpecifiedXMLnodeValue(el, "Contents");
        }

        /// <summary>
        /// 绘制空间
        /// </summary>

        public override void DrawObject()
        {
            // Size.Empty has a width of negative infinity, so parentCanvansSize has a positive
            // width only under an ImageSection parent. Only then is the font scaling further down
            // applied.
            Size parentCanvansSize = Size.Empty;
            ImageSection parentImageSection = this.Parent as ImageSection;
            if (parentImageSection != null)
            {
                parentCanvansSize = new Size(parentImageSection.Bounds.Width, parentImageSection.Bounds.Height);
            }
            Utilities.Log("IsUseCharSetImg:" + _IsUseCharSetImg);
            Utilities.Log("TextObject Contents:" + _contents);
            bool useImg = false;
            // Image mode needs three things: the flag "1", a non-empty CharSetImg and an empty
            // Contents. Example: the flag "1" with Contents "abc" draws text.
            if (_IsUseCharSetImg == "1")
            {
                if (!string.IsNullOrEmpty(_CharSetImg) && string.IsNullOrEmpty(Contents))
                {
                    useImg = true;
                }
                else
                {
                    useImg = false;
                }
            }
            else
            {
                useImg = false;
            }
            Utilities.Log("TextObject useImg:" + useImg);

            if (useImg)
            {
                // The resource URI is treated as relative when it starts with "/" and as absolute
                // otherwise. The image fills this element's background, and this branch builds no
                // text box or canvas.
                string img = Config.GetResourceURI(_CharSetImg).ToString();
                if (pic == null)
                {
                    pic = new BitmapImage();
                }

                if (img.Substring(0, 1) == "/")
                {
                    pic = new BitmapImage(new Uri(img, UriKind.Relative));
                }
                else
                {
                    pic = new BitmapImage(new Uri(img, UriKind.Absolute));
                }

                ImageBrush _imgBrush = new ImageBrush()
                { ImageSource = pic };
                Background = _imgBrush;

            }
            else
            {
                // The text branch always creates a new canvas, box and cover and stores them in
                // the fields, replacing any earlier ones.
                _canvasBase = new Canvas();
                rtf = new RichTextBox();

                rtf.Background = new SolidColorBrush(Colors.Transparent);
                string tempstr = _rtf;
                if (!String.IsNullOrEmpty(tempstr))
                {
                    string tempOriginal = tempstr;
                    // Removes every Background="..." attribute from the markup, one per pass. Each
                    // pass keeps the text before the first match, skips the 12 characters of
                    // Background=" and then skips everything up to and including the next quote.
                    // Example: <Run Background="#FFFFFFFF" Text="a"/> becomes <Run  Text="a"/>. If
                    // no closing quote follows, IndexOf returns -1 and the rest of the text is
                    // kept.
                    while (tempOriginal.Contains("Background=\""))
                    {
                        string temp1 = tempOriginal.Substring(0, tempOriginal.IndexOf("Background=\""));
                        string temp2 = tempOriginal.Substring(tempOriginal.IndexOf("Background=\"") + 12, tempOriginal.Length - (tempOriginal.IndexOf("Background=\"") + 12));
                        temp2 = temp2.Substring(temp2.IndexOf("\"") + 1, temp2.Length - (temp2.IndexOf("\"") + 1));
                        tempOriginal = temp1 + temp2;
                    }
                    tempstr = tempOriginal;
                    string tempNew = tempstr;

                    tempNew = tempNew.MarginFilter();
                    // Config.ProjectVersion chooses the font scaling: "0" applies 1.0, "1" applies
                    // the other factor, and any other value leaves the sizes as MarginFilter
                    // returned them.
                    if (parentCanvansSize.Width > 0)
                    {
                        if (Config.ProjectVersion == "0")//0
                            tempNew = tempNew.ScaleFontValue(1.0);
                        else if (Config.ProjectVersion == "1")//1	//增加对font的变化
                            tempNew = tempNew.ScaleFontValue(1.4873837981407703);
                    }
                    rtf.Xaml = tempNew;
                    // The FontSize check looks at tempstr, the markup before MarginFilter and
                    // ScaleFontValue ran. If FontSize appears nowhere, the whole text gets size
                    // 16.
                    if (!tempstr.Contains("FontSize"))
                    {
                        rtf.SelectAll();
                        rtf.Selection.ApplyPropertyValue(TextElement.FontSizeProperty, 16.0);
                    }
                }
                rtf.BorderThickness = new Thickness(BorderWidth, BorderWidth, BorderWidth, BorderWidth);
                rtf.BorderBrush = DrawingTool.ColorParser(_ForeColor);
                rtf.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                rtf.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                _canvasBase.Children.Add(rtf);
                rtf.IsHitTestVisible = false;
                rtf.IsTabStop = false;

                _cover = new Rectangle();
                _cover.Fill = new SolidColorBrush(_BackupgroundColorWhenEnter);
                _cover.Opacity = 0.00;
                _cover.Stroke = new SolidColorBrush(Colors.Black);
                _cover.StrokeThickness = 1;

                rtf.IsReadOnly = true;
                rtf.IsHitTestVisible = false;
                _canvasBase.Children.Add(_cover);
                Canvas.SetZIndex(_cover, Canvas.GetZIndex(rtf) + 1);
                // The box starts at zero size here and gets the object's width and height only
                // when Contents is non-empty. The cover is given no size in this method.
                rtf.Width = 0;
                rtf.Height = 0;

                _isFocus = false;
                rtf.BorderBrush = DrawingTool.ColorParser(_ForeColor);

                // Contents is added as one paragraph after any loaded markup, using
                // PlayFunction.FontSize and a white background. The box is sized from OBJ_W and
                // OBJ_H, whose getters read _BoundaryPoint without touching the parts.
                if (!String.IsNullOrEmpty(Contents))
                {
                    Utilities.Log("Set Rtf Content:" + Contents);
                    Run _contentsrun = new Run();
                    _contentsrun.Text = Contents;
                    _contentsrun.FontSize = PlayFunction.FontSize;
                    Paragraph _pCon = new Paragraph();
                    _pCon.Inlines.Add(_contentsrun);
                    rtf.Blocks.Add(_pCon);
                    rtf.Width = OBJ_W;
                    rtf.Height = OBJ_H;
                    rtf.Background = new SolidColorBrush(Colors.White);
                    rtf.Visibility = Visibility.Visible;
                    Visibility = Visibility.Visible;
                    Utilities.Log(string.Format("Rtf Width:{0} Height:{1}", rtf.Width, rtf.Height));
                    Utilities.Log("Set Rtf Content Finish...Rtf xaml:" + rtf.Xaml);
                }
                base.Children.Add(_canvasBase);
                // Each time the box gets focus, focus is handed on to
                // PlayFunction.CalvaVo.FocusItemRTB when that is set.
                rtf.GotFocus += new RoutedEventHandler(rtf_GotFocus);
            }
        }
        /// <summary>
        /// 恢复文本框编辑状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rtf_GotFocus(object sender, RoutedEventArgs e)
        {
            if(PlayFunction.CalvaVo.FocusItemRTB!=null)PlayFunction.CalvaVo.FocusItemRTB.Focus();
        }
        /// <summary>
        /// 设置BorderWidth
        /// </summary>
        /// <param name="w"></param>
        public override void SetBorderWidth(double w)
        {
            // Changes the cover's stroke and _PixelSize; DrawObject1 later uses _PixelSize for the
            // box border. The BorderWidth property is a separate value.
            _PixelSize = w;
            _cover.StrokeThickness = _PixelSize;
        }
        /// <summary>
        /// 设置边框样式
        /// </summary>
        /// <param name="borderStyle"></param>
        public override void SetBorderStyle( string borderStyle)
        {

            // PlayFunction.BorderStyleDefinition turns the style name into a dash array, which is
            // applied to the cover.
            _cover.StrokeDashArray = PlayFunction.BorderStyleDefinition(borderStyle);
        }
        /// <summary>
        /// 设置边框颜色
        /// </summary>
        /// <param name="borderColor"></param>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            _cover.Stroke = borderColor;
            // Storing the ARGB string lets ChangeToReadOnlyMode, SwitchSelectedStyle and
            // DrawObject1 restore this color later.
            _ForeColor = DrawingTool.ToArgb(borderColor.Color).ToString();
        }
        /// <summary>
        /// 设置文字颜色
        /// </summary>
        /// <param name="textColor"></param>
        public void SetTextColor(SolidColorBrush textColor)
        {
            // Only the current selection in the box is changed, not the whole text.
            rtf.Selection.ApplyPropertyValue(Inline.ForegroundProperty, textColor);
        }
        public override void SetBackgroundColor( bool isShow)
        {
        }
        /// <summary>
        /// 设置文字大小
        /// </summary>
        /// <param name="fontsize"></param>
        public void SetFontSize(double fontsize)
        {
            // As with SetTextColor, only the current selection receives the new size.
            rtf.Selection.ApplyPropertyValue(Inline.FontSizeProperty, fontsize);
        }

        private void Rtf_GotFocus(object sender, EventArgs e)
        {
        }
        private void Rtf_LostFocus(object sender, EventArgs e)
        {
        }

        private void dce_DoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// 保存XML
        /// </summary>
        /// <returns></returns>
        public XElement SaveObject()
        {
            // Base info is written first, then this class adds ShapeStyle, Rtf and Description.
            // The Rtf value comes from the box's current Xaml after MarginFilter, so edits made in
            // the box are saved even though _rtf is not updated.
            XElement result = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(result);

            // XAttribute throws on a null value, so a null description is first replaced by an
            // empty string, which also stays in the field.
            if (String.IsNullOrEmpty(_Description))
            {
                _Description = "";
            }

            result.Add(new XAttribute("ShapeStyle", "Rectangle"));
            string tempstring = rtf.Xaml.ToString().MarginFilter();
            result.Add(new XAttribute("Rtf", tempstring));
            result.Add(new XAttribute("Description", _Description));
            return result;
        }

        private void ChangeToEditableMode()
        {
            // Puts the cover one z-index below the box and collapses it, clears read-only, sets
            // both flags and a black border, and then gives the box focus. ChangeToReadOnlyMode
            // undoes each of these steps except the focus.
            Canvas.SetZIndex(_cover, Canvas.GetZIndex(rtf) - 1);
            _cover.Visibility = Visibility.Collapsed;
            rtf.IsReadOnly = false;
            _isFocus = true;
            canEdit = true;
            rtf.BorderBrush = new SolidColorBrush(Colors.Black);
            rtf.Focus();
        }
        /// <summary>
        /// 将编辑转换到非编辑只读模式
        /// </summary>
        public void ChangeToReadOnlyMode()
        {
            // The border color is restored from _ForeColor, so a color set through SetBorderColor
            // survives the edit session.
            rtf.BorderBrush = DrawingTool.ColorParser(_ForeColor);
            Canvas.SetZIndex(_cover, Canvas.GetZIndex(rtf) + 1);
            _cover.Visibility = Visibility.Visible;
            rtf.IsReadOnly = true;
            _isFocus = false;
            canEdit = false;
        }
        /// <summary>
        /// 克隆该对象
        /// </summary>
        public WhiteboardObjectBase Clone()
        {
            // The copy gets a new canvas and, through the constructor, a new identifier and name.
            // Properties and markup are copied first, and DrawObject1 then loads the markup into
            // the copy's box and shrinks the box to zero. Only after that do the four OBJ_*
            // setters copy the geometry, which resizes the copy's canvas, box and cover back to
            // this object's size. Doing these steps in the other order would leave the box at zero
            // size.
            Canvas canvas = new Canvas();
            TextObject tobj = new TextObject(canvas);
            Clone(tobj);
            tobj.DrawObject1();
            tobj.OBJ_X = this.OBJ_X;
            tobj.OBJ_Y = this.OBJ_Y;
            tobj.OBJ_W = this.OBJ_W;
            tobj.OBJ_H = this.OBJ_H;

            return tobj;
        }
        public void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {
            // Does nothing when the target is not a TextObject. The markup copied is the box's
            // current Xaml after MarginFilter, not _rtf, and the target's box must already exist.
            TextObject tobj = whiteboardObjectBase as TextObject;
            if (tobj != null)
            {
                this.CloneProperties(tobj);
                tobj._Description = _Description;
                tobj._BackgroundImage = _BackgroundImage;
                tobj._Comment = _Comment;
                tobj._rtf = rtf.Xaml.ToString().MarginFilter();
                tobj.canEdit = this.canEdit;
                tobj._isFocus = this._isFocus;
                tobj.rtf.IsReadOnly = true;
            }
        }
        /// <summary>
        /// 无需复制框体，就可将文字件加载到上一级
        /// </summary>
        public void DrawObject1()
        {
            string tempString1 = _rtf;
            // Doubled backslashes become single ones before loading. An empty result leaves the
            // box's markup unchanged.
            tempString1 = tempString1.Replace(@"\\", @"\");
            if (tempString1 != "")
            {
                rtf.Xaml = tempString1.MarginFilter();
            }
            rtf.BorderThickness = new Thickness(_PixelSize, _PixelSize, _PixelSize, _PixelSize);
            rtf.BorderBrush = DrawingTool.ColorParser(_ForeColor);
            _cover.Fill = new SolidColorBrush(_BackupgroundColorWhenEnter);
            _cover.Opacity = 0.01;
            _cover.Stroke = new SolidColorBrush(Colors.Black);
            _cover.StrokeThickness = 1;
            rtf.IsReadOnly = true;
            Canvas.SetZIndex(_cover, Canvas.GetZIndex(rtf) + 1);
            // The box is left at zero size, so callers must set OBJ_W and OBJ_H afterwards, as
            // Clone does. Focus is then handed back to PlayFunction.CalvaVo.FocusItemRTB when it
            // is set.
            rtf.Width = 0;
            rtf.Height = 0;
            if (PlayFunction.CalvaVo.FocusItemRTB != null) PlayFunction.CalvaVo.FocusItemRTB.Focus();  
        }
        public override void MoveTo(double x, double y)
        {
            // Moves through the OBJ_X and OBJ_Y setters, so the canvas position follows.
            OBJ_X = x;
            OBJ_Y = y;
        }
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            // Returns this object when its bounds overlap r, otherwise null; Rect.Intersect turns
            // inter into Rect.Empty when there is no overlap. Example: bounds (0, 0, 100, 50) and
            // r (50, 20, 100, 100) overlap, so this object is returned, while r (200, 200, 10, 10)
            // gives null.
            Rect inter = new Rect();
            inter.Width = _BoundaryPoint.Width;
            inter.Height = _BoundaryPoint.Height;
            inter.X = _BoundaryPoint.X;
            inter.Y = _BoundaryPoint.Y;
            inter.Intersect(r);
            if (!inter.IsEmpty)
            {
                return this;
            }
            return null;

        }
        /// <summary>
        /// 设置选中样式
        /// </summary>
        /// <param name="isSelected"></param>
        public void SwitchSelectedStyle(bool isSelected)
        {
            // Selecting draws the cover's stroke in orange. Deselecting restores the stored
            // _ForeColor rather than black.
            if (isSelected)
            {
                _cover.Stroke = new SolidColorBrush(Colors.Orange);
            }
            else
            {
                _cover.Stroke = DrawingTool.ColorParser(_ForeColor);
            }
        }
    }
}
