/*
 * A whiteboard text object that shows rich text in a read-only RichTextBox with a rectangle over
 * it that is almost or fully transparent. Both sit in an inner canvas, and that canvas is a child
 * of this object. The rectangle stays above the text box so that pointer input reaches it instead
 * of the text, and its stroke shows the border and the selection state; edit mode moves it below
 * the text box and unlocks the text. Geometry is kept in _BoundaryPoint, and each resize, rescale
 * or move copies it onto the inner canvas, the text box and the rectangle. XML loading fills the
 * fields, DrawObject builds the visuals from them, SaveObject writes the live text back out, and
 * Clone builds a fresh object, copies its state, redraws it with DrawObject1 and then applies the
 * geometry.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Media;
using eBook.Utility;
using eBook.Model.Properties;
using System.Windows.Shapes;
using eBook.PlayList.Properties;
namespace eBook.Model
{
    /// <summary>
    /// 文字物件(相當於白板文字物件)
    /// </summary>
    public class TextObject : WhiteboardObjectBase, ISaveable, ICloneable, IDeleteable
    {
        #region 屬性
        #region 欄位
        /// <summary>
        /// Loaded from the BorderWidth attribute and used by DrawObject as the thickness of each
        /// side of the text box border.
        /// </summary>
        private double _BorderWidth;  //邊的寬度

        /// <summary>
        /// 寬度
        /// </summary>
        public double BorderWidth
        {
            get { return _BorderWidth; }
            set { this._BorderWidth = value; }
        }

        protected string _Description;	//文字說明
        protected string _BackgroundImage;	//背景圖
        protected string _Comment;	//備註
        /// <summary>
        /// Text content in the form that RichTextBox.Xaml accepts. It is read from the Rtf
        /// attribute, turned into visible text by DrawObject or DrawObject1, and refreshed from the
        /// live text box when this object is cloned.
        /// </summary>
        protected string _rtf = null;

        /// <summary>
        /// Rectangle kept one Z level above the text box so that pointer input lands on it and not
        /// on the text; its stroke is the visible border and the selection marker.
        /// </summary>
        private Rectangle _cover;
        /// <summary>
        /// Inner canvas that holds the text box and the cover. Its Canvas position and size track
        /// _BoundaryPoint, while the two children sit at its origin.
        /// </summary>
        private Canvas _canvasBase = null;
        /// <summary>
        /// String flag compared with "1". LoadXML sets it to "1" when the attribute is absent, and
        /// ReScaling uses it to decide which element it resizes.
        /// </summary>
        private string _IsUseCharSetImg = null;
        /// <summary>
        /// Resource name that is resolved through Config.GetResourceURI for the character-set
        /// image; LoadXML leaves it empty when the XML has no such attribute.
        /// </summary>
        private string _CharSetImg = null;
        #endregion

        #region Public Property
        /// <summary>
        /// 文字說明
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { this._Description = value; }
        }

        /// <summary>
        /// Rich text format
        /// </summary>
        public string Rtf
        {
            get { return _rtf; }
            set { _rtf = value; }
        }

        /// <summary>
        /// Each position setter writes the stored bounds and then the inner canvas, so _canvasBase
        /// must already exist. The text box and the cover move with the canvas because they sit at
        /// its origin.
        /// </summary>
        public override double OBJ_X
        {
            get { return _BoundaryPoint.X; }
            set
            {
                _BoundaryPoint.X = value;
                _canvasBase.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
            }
        }

        public override double OBJ_Y
        {
            get { return _BoundaryPoint.Y; }
            set
            {
                _BoundaryPoint.Y = value;
                _canvasBase.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
            }
        }

        /// <summary>
        /// The width and height setters update the stored bounds and all three visuals together,
        /// which keeps the text box and the cover the same size as the canvas that holds them.
        /// </summary>
        public override double OBJ_W
        {
            get { return _BoundaryPoint.Width; }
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
            get { return _BoundaryPoint.Height; }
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
            get { return _isFocus; }
            set { _isFocus = value; }
        }

        /// <summary>
        /// Set by ChangeToEditableMode, cleared by ChangeToReadOnlyMode and copied by Clone.
        /// </summary>
        public bool CanEdit
        {
            get { return canEdit; }
            set { canEdit = value; }
        }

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
        #endregion

        #endregion

        #region 建構子
        /// <summary>
        /// Text box that renders _rtf; DrawObject replaces it with a new instance each time it
        /// takes the text branch.
        /// </summary>
        protected RichTextBox rtf = null;
        bool canEdit = false;
        private bool _isFocus = false;
        BitmapImage pic = null;

        /// <summary>
        /// 建構一個TextObject
        /// </summary>
        public TextObject() : base() { }

        /// <summary>
        /// 建構一個TextObject
        /// </summary>
        /// <param name="canvas">畫此物件的Canvas</param>
        public TextObject(Canvas canvas)
            : base()
        {
            // The canvas passed in becomes the inner canvas. It receives both the text box and the
            // cover and is then added to this object's own children.
            _canvasBase = canvas;
            rtf = new RichTextBox();
            rtf.BorderBrush = new SolidColorBrush(Colors.Black);
            rtf.BorderThickness = new Thickness(1, 1, 1, 1);
            rtf.Background = new SolidColorBrush(Colors.Transparent);
            _canvasBase.Children.Add(rtf);
            rtf.IsHitTestVisible = false; //有時transparent的背景會阻礙到_cover的偵測，因此設false
            rtf.IsTabStop = false;
            // The text box starts read-only; ChangeToEditableMode is what unlocks it.
            rtf.IsReadOnly = true;
            rtf.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            rtf.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;

            _cover = new Rectangle();
            _cover.Fill = new SolidColorBrush(_BackupgroundColorWhenEnter);
            // An opacity of 0.01 keeps the fill practically invisible over the text.
            _cover.Opacity = 0.01;
            _canvasBase.Children.Add(_cover);
            // The cover is sized and placed from _BoundaryPoint as it stands at this point;
            // SetSize or the OBJ_ setters give it its real geometry later.
            _cover.Width = _BoundaryPoint.Width;
            _cover.Height = _BoundaryPoint.Height;
            _cover.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
            _cover.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
            _cover.Stroke = new SolidColorBrush(Colors.Black);
            _cover.StrokeThickness = 1;
            // Placing the cover one Z level above the text box is what sends pointer input to the
            // cover instead of the text.
            Canvas.SetZIndex(_cover, Canvas.GetZIndex(rtf) + 1);
            this.Children.Add(_canvasBase);

            _FormatterType = "TextObject";
            // The identifier hashes the type name together with a new Guid.
            _Identifier = MD5Core.GetHashString("TextObject" + Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Black).ToString();
            _PixelSize = 1;
            // The default name is built from the current local date and time.
            _Name = "TextObject-" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";
            this.IsChangeable = false;
            this.IsMoveable = false;
            this.IsSizeable = false;
            _isFocus = false; // 是否為作用中的文字方塊，如果是，則繪圖動作會交給RTB處理而不影響此物件


        }



        /// <summary>
        /// 利用XML file來建構一個TextObject
        /// </summary>
        /// <param name="el">代表此物件內容的XML</param>
        public TextObject(XElement el)
        {
            // The base loader runs first, then this class's LoadXML reads the text-specific
            // attributes. Only after both does DrawObject build the visuals, because it reads
            // _rtf, _BorderWidth and _ForeColor.
            base.LoadXML(el);
            this.LoadXML(el);
            this.DrawObject();
        }
        #endregion

        #region 覆寫成員
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initial()
        {
            base.Initial();
        }


        /// <summary>
        /// 設定此物件的框框大小
        /// </summary>
        /// <param name="p1">框起來的左上方或右下方的點</param>
        /// <param name="p2">框起來的另外一個點</param>
        public override void SetSize(Point p1, Point p2)
        {
            // The two points may come in any order: a negative difference means p2 is the left or
            // top edge. Example: p1 = (100, 50) and p2 = (40, 80) give W = -60, so the left edge
            // is 40 and the width is 60, and H = 30, so the top edge is 50 and the height is 30.
            double W = p2.X - p1.X;
            double H = p2.Y - p1.Y;

            if (W < 0)
            {
                _canvasBase.SetValue(Canvas.LeftProperty, p2.X);
                this._BoundaryPoint.X = p2.X;
                _canvasBase.Width = Math.Abs(p2.X - p1.X);
                this._BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }
            else
            {
                _canvasBase.SetValue(Canvas.LeftProperty, p1.X);
                this._BoundaryPoint.X = p1.X;
                _canvasBase.Width = Math.Abs(p2.X - p1.X);
                this._BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }
            if (H < 0)
            {
                _canvasBase.SetValue(Canvas.TopProperty, p2.Y);
                this._BoundaryPoint.Y = p2.Y;
                _canvasBase.Height = Math.Abs(p2.Y - p1.Y);
                this._BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y);
            }
            else
            {
                _canvasBase.SetValue(Canvas.TopProperty, p1.Y);
                this._BoundaryPoint.Y = p1.Y;
                _canvasBase.Height = Math.Abs(p2.Y - p1.Y);
                this._BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y);
            }

            // The text box and the cover take the canvas size and sit at its origin, since only
            // the inner canvas carries the position.
            rtf.Width = _BoundaryPoint.Width;
            rtf.Height = _BoundaryPoint.Height;
            rtf.SetValue(Canvas.LeftProperty, (double)0);
            rtf.SetValue(Canvas.TopProperty, (double)0);
            _cover.Width = _BoundaryPoint.Width;
            _cover.Height = _BoundaryPoint.Height;
            _cover.SetValue(Canvas.LeftProperty, (double)0);
            _cover.SetValue(Canvas.TopProperty, (double)0);
        }

        /// <summary>
        /// 根據目前的母板尺寸(ParentWidth, ParentHeight)調整此物件的大小與位置
        /// </summary>
        /// <param name="offsetX">x座標的偏移量</param>
        /// <param name="offsetY">y座標的偏移量</param>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            this._ParentWidth = parentW;
            this._ParentHeight = parentH;
            try
            {
                // Size and position are turned into fractions of the base size that the bounds
                // were last fitted to, then multiplied by the new parent size. Example: X = 100
                // and Width = 200 on a base width of 800 give ratios of 0.125 and 0.25, so a
                // parent width of 1600 gives targetX = 200 and targetWidth = 400.
                double _RigitXscale = _BoundaryPoint.Width / _InitialTargetSize.Width;
                double _RigitYscale = this._BoundaryPoint.Height / _InitialTargetSize.Height;
                double _RigitX = _BoundaryPoint.X / _InitialTargetSize.Width;
                double _RigitY = _BoundaryPoint.Y / _InitialTargetSize.Height;

                double targetWidth = _ParentWidth * _RigitXscale;
                double targetHeight = _ParentHeight * _RigitYscale;
                double targetX = _ParentWidth * _RigitX;
                double targetY = _ParentHeight * _RigitY;
                // When the flag is "1", only this element itself is sized and placed. The stored
                // bounds and the base size stay as they were, so later calls scale from the same
                // ratios.
                if (this._IsUseCharSetImg == "1")
                {
                    this.Width = targetWidth;
                    this.Height = targetHeight;
                    this.SetValue(Canvas.LeftProperty, targetX);
                    this.SetValue(Canvas.TopProperty, targetY);
                }
                else
                {
                    rtf.Width = targetWidth;
                    rtf.Height = targetHeight;
                    rtf.SetValue(Canvas.LeftProperty, (double)0);
                    rtf.SetValue(Canvas.TopProperty, (double)0);
                    _cover.Width = targetWidth;
                    _cover.Height = targetHeight;
                    _cover.SetValue(Canvas.LeftProperty, (double)0);
                    _cover.SetValue(Canvas.TopProperty, (double)0);

                    _canvasBase.Width = targetWidth;
                    _canvasBase.Height = targetHeight;
                    _canvasBase.SetValue(Canvas.LeftProperty, targetX);
                    _canvasBase.SetValue(Canvas.TopProperty, targetY);

                    // The parent size becomes the new base and the bounds take the scaled values,
                    // so the next call scales from this result. Continuing the example: a second
                    // call with width 1600 gives 200 / 1600 = 0.125 again, so targetX stays 200.
                    this._InitialTargetSize.Width = parentW;
                    this._InitialTargetSize.Height = parentH;
                    this._BoundaryPoint.X = targetX;
                    this._BoundaryPoint.Y = targetY;
                    this._BoundaryPoint.Width = targetWidth;
                    this._BoundaryPoint.Height = targetHeight;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 調整framework大小
        /// </summary>
        /// <param name="p1">移動前的點的位置</param>
        /// <param name="p2">更新後的點的位置</param>
        /// <param name="corner">移動的角</param>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            // W and H are the pointer movement since the drag began. They are added to or taken
            // from the size at the start of the drag, depending on which edge is dragged, and
            // dragging a left or top edge also moves that edge to p2. A result at or below
            // minValue on either checked axis sets the bounds to the text box's current size,
            // which still holds the last accepted size.
            double W = p2.X - p1.X;
            double H = p2.Y - p1.Y;
            double minValue = 10;
            double tempW, tempH;

            switch (corner)
            {
                // Example: dragging the top edge with originH = 100 from y = 50 to y = 70 gives H
                // = 20 and tempH = 80, so the height becomes 80 and the top moves to 70. Dragging
                // to y = 145 gives tempH = 5, which is refused.
                case PositionCorner.Top:
                    tempH = originH - H;
                    if (tempH <= minValue)
                    {
                        this._BoundaryPoint.Height = rtf.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Height = tempH;
                        _canvasBase.Height = this._BoundaryPoint.Height;
                        _canvasBase.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case PositionCorner.LeftTop:
                    tempW = originW - W;
                    tempH = originH - H;
                    if (tempW <= minValue || tempH <= minValue)
                    {
                        this._BoundaryPoint.Width = rtf.Width;
                        this._BoundaryPoint.Height = rtf.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tempW;
                        this._BoundaryPoint.Height = tempH;
                        _canvasBase.Width = this._BoundaryPoint.Width;
                        _canvasBase.Height = this._BoundaryPoint.Height;
                        _canvasBase.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                        _canvasBase.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case PositionCorner.Left:
                    tempW = originW - W;
                    if (tempW <= minValue)
                    {
                        this._BoundaryPoint.Width = rtf.Width;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tempW;
                        _canvasBase.Width = this._BoundaryPoint.Width;
                        _canvasBase.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                    }
                    break;
                // Left-bottom mixes the two rules. The width shrinks as the pointer moves right
                // and the left edge follows p2.X, while the height grows with downward movement
                // and the top stays where it is.
                case PositionCorner.LeftDown:
                    tempW = originW - W;
                    tempH = originH + H;
                    if (tempW <= minValue || tempH <= minValue)
                    {
                        this._BoundaryPoint.Width = rtf.Width;
                        this._BoundaryPoint.Height = rtf.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tempW;
                        this._BoundaryPoint.Height = tempH;
                        _canvasBase.Width = this._BoundaryPoint.Width;
                        _canvasBase.Height = this._BoundaryPoint.Height;
                        _canvasBase.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                    }
                    break;
                // Right-top is the mirror case. The width grows with rightward movement from a
                // fixed left edge, while the top edge follows p2.Y.
                case PositionCorner.RightTop:
                    tempW = originW + W;
                    tempH = originH - H;
                    if (tempW <= minValue || tempH <= minValue)
                    {
                        this._BoundaryPoint.Width = rtf.Width;
                        this._BoundaryPoint.Height = rtf.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tempW;
                        this._BoundaryPoint.Height = tempH;
                        _canvasBase.Width = this._BoundaryPoint.Width;
                        _canvasBase.Height = this._BoundaryPoint.Height;
                        _canvasBase.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;
                // The right, right-bottom and bottom cases change only the size, because the left
                // and top edges stay where they are.
                case PositionCorner.Right:
                    tempW = originW + W;
                    if (tempW <= minValue)
                    {
                        this._BoundaryPoint.Width = rtf.Width;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tempW;
                        _canvasBase.Width = this._BoundaryPoint.Width;
                    }
                    break;
                case PositionCorner.RightDown:
                    tempW = originW + W;
                    tempH = originH + H;
                    if (tempW <= minValue || tempH <= minValue)
                    {
                        this._BoundaryPoint.Width = rtf.Width;
                        this._BoundaryPoint.Height = rtf.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tempW;
                        this._BoundaryPoint.Height = tempH;
                        _canvasBase.Width = this._BoundaryPoint.Width;
                        _canvasBase.Height = this._BoundaryPoint.Height;
                    }
                    break;
                case PositionCorner.Bottom:
                    tempH = originH + H;
                    if (tempH <= minValue)
                    {
                        this._BoundaryPoint.Height = rtf.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Height = tempH;
                        _canvasBase.Height = this._BoundaryPoint.Height;
                    }
                    break;
            }
            // Whichever case ran, the text box and the cover are resized to the bounds and kept at
            // the canvas origin; after a refused resize this writes back the size they already
            // had.
            rtf.Width = _BoundaryPoint.Width;
            rtf.Height = _BoundaryPoint.Height;
            rtf.SetValue(Canvas.LeftProperty, (double)0);
            rtf.SetValue(Canvas.TopProperty, (double)0);
            _cover.Width = _BoundaryPoint.Width;
            _cover.Height = _BoundaryPoint.Height;
            _cover.SetValue(Canvas.LeftProperty, (double)0);
            _cover.SetValue(Canvas.TopProperty, (double)0);
        }

        /// <summary>
        /// 從XML載入此物件的資訊
        /// </summary>
        public override void LoadXML(XElement el)
        {
            // BorderColor, Rtf and BorderWidth are read through .Value directly, so an element
            // missing any of them ends in a NullReferenceException, and a BorderWidth that is not
            // a number makes double.Parse throw. The two char-set attributes are optional.
            baseLoadXML(el);
            // The border colour is kept in _ForeColor, which later feeds the text box border and
            // the cover stroke when the object is not selected.
            _ForeColor = el.Attribute("BorderColor").Value;
            _rtf = el.Attribute("Rtf").Value;
            // The formatter type is filled in here only when the base loader left it empty.
            if (string.IsNullOrEmpty(_FormatterType))
            {
                _FormatterType = "TextObject";
            }
            _IsUseCharSetImg = (el.Attribute("IsUseCharSetImg") != null ? el.Attribute("IsUseCharSetImg").Value : "1");
            _CharSetImg = (el.Attribute("CharSetImg") != null ? el.Attribute("CharSetImg").Value : "");
            _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value);

        }

        /// <summary>
        /// 畫出文字類的物件
        /// </summary>
        public override void DrawObject()
        {
            // Size stays Size.Empty unless the parent is an ImageSection. Size.Empty has a width
            // of negative infinity, so the font scaling below runs only inside an image section
            // whose width is positive.
            Size size = Size.Empty;
            if (base.Parent is ImageSection)
            {
                ImageSection imgS = base.Parent as ImageSection;
                size = new System.Windows.Size(imgS.Bounds.Width, imgS.Bounds.Height);
            }
            bool IsShowCharSetImg = false;
            _IsUseCharSetImg = "0";
            if (this._IsUseCharSetImg == "1") //來源為影片型錄物件
            {
                if (!string.IsNullOrEmpty(_CharSetImg))
                {
                    IsShowCharSetImg = true;
                }
                else
                {
                    IsShowCharSetImg = false;
                }
            }
            else
                IsShowCharSetImg = false;
            if (IsShowCharSetImg)
            {
                // A resolved URI string that starts with "/" is treated as relative, and anything
                // else as absolute.
                String filePath1 = Config.GetResourceURI(this._CharSetImg).ToString();
                if (pic == null)
                {
                    pic = new BitmapImage();
                }

                // Set pic UriSource
                if (filePath1.Substring(0, 1) == "/") pic = new BitmapImage(new Uri(filePath1, UriKind.Relative));
                else pic = new BitmapImage(new Uri(filePath1, UriKind.Absolute));
                ImageBrush ib = new ImageBrush() { ImageSource = pic };
                this.Background = ib;
            }
            else
            {
                // The text branch builds a new inner canvas, text box and cover on each call, so
                // these visuals depend only on the loaded fields.
                _canvasBase = new Canvas();
                rtf = new RichTextBox();
                rtf.Background = new SolidColorBrush(Colors.Transparent);
                string labelRtf = _rtf;
                // Each pair of backslashes in the stored text is collapsed to a single backslash
                // before the text reaches the text box.
                labelRtf = labelRtf.Replace("\\\\", "\\");
                if (labelRtf != "")
                {
                    string xaml = labelRtf;
                    xaml = StringExtensions.MarginFilter(xaml);
                    // Font values are rescaled by a factor chosen from Config.ProjectVersion. For
                    // "0" the factor is 1, and version values other than "0" or "1" leave the text
                    // as it is.
                    if (size.Width > 0)
                    {
                        if (Config.ProjectVersion == "0")
                            xaml = StringExtensions.ScaleFontValue(xaml, 1);
                        else if (Config.ProjectVersion == "1")
                            xaml = StringExtensions.ScaleFontValue(xaml, 1.4873837981407703);
                    }

                    rtf.Xaml = xaml;
                }
                // Text whose markup names no FontSize gets size 16 applied to all of it, and this
                // also covers an empty stored text.
                if (!labelRtf.Contains("FontSize"))
                {
                    rtf.SelectAll();
                    rtf.Selection.ApplyPropertyValue(TextElement.FontSizeProperty, 16.0);
                }
                rtf.BorderThickness = new Thickness(_BorderWidth, _BorderWidth, _BorderWidth, _BorderWidth);
                rtf.BorderBrush = DrawingTool.ColorParser(this._ForeColor);
                rtf.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                rtf.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                _canvasBase.Children.Add(rtf);
                rtf.IsHitTestVisible = false; //有時transparent的背景會阻礙到_cover的偵測，因此設false
                rtf.IsTabStop = false;
                _cover = new Rectangle();
                _cover.Fill = new SolidColorBrush(_BackupgroundColorWhenEnter);
                _cover.Opacity = 0;
                _cover.Stroke = new SolidColorBrush(Colors.Black);
                _cover.StrokeThickness = 1;
                rtf.IsReadOnly = true; //2012/10/02
                rtf.IsHitTestVisible = false;// 2012/09/16 加上此行:有時transparent的背景會阻礙到_cover的偵測;載入時若有調用recover會產生問題。
                _canvasBase.Children.Add(_cover);
                Canvas.SetZIndex(_cover, Canvas.GetZIndex(rtf) + 1);
                // The text box starts at zero size; SetSize, Resizing, ReScaling or the OBJ_W and
                // OBJ_H setters give it its real size.
                rtf.Width = 0;
                rtf.Height = 0;
                this._isFocus = false;
                rtf.BorderBrush = DrawingTool.ColorParser(this._ForeColor);
                this.Children.Add(_canvasBase);
                //設定最後停留焦點的文字物件
                rtf.GotFocus += new RoutedEventHandler(rtf_GotFocus);
            }
        }

        /// <summary>
        /// 文字虛擬按鍵焦點保留實作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void rtf_GotFocus(object sender, RoutedEventArgs e)
        {   // 新增虛擬按鍵功能時需要配合修改
            // When this text box gets focus, focus is handed to PlayFunction.CalvaVo.FocusItemRTB
            // if that is set, so keyboard input goes to that text box instead.
            if(PlayFunction.CalvaVo.FocusItemRTB != null) PlayFunction.CalvaVo.FocusItemRTB.Focus();
        }
        /// <summary>
        /// 設定邊框寬度
        /// </summary>
        /// <param name="w">寬度</param>
        public override void SetBorderWidth(double w)
        {
            // Only _PixelSize and the cover stroke change here. The text box border keeps its
            // thickness until DrawObject1 reads _PixelSize again.
            _PixelSize = w;
            _cover.StrokeThickness = _PixelSize;
        }

        /// <summary>
        /// 設定邊框style
        /// </summary>
        /// <param name="borderStyle">邊框style</param>
        public override void SetBorderStyle(string borderStyle)
        {
            // The dash pattern comes from PlayFunction.BorderStyleDefinition and is applied to the
            // cover, which draws the visible border.
            _cover.StrokeDashArray = PlayFunction.BorderStyleDefinition(borderStyle);
        }

        /// <summary>
        /// 設定邊框顏色
        /// </summary>
        /// <param name="borderColor"></param>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            _cover.Stroke = borderColor;
            // The colour is also stored as an ARGB string, so read-only mode and deselection can
            // restore it through DrawingTool.ColorParser.
            this._ForeColor = DrawingTool.ToArgb(borderColor.Color).ToString();
        }

        /// <summary>
        /// 設定文字顏色
        /// </summary>
        /// <param name="textColor"></param>
        public void SetTextColor(SolidColorBrush textColor)
        {
            // This works on the text box's current selection, so the caller has to select the text
            // first, as DrawObject does with SelectAll.
            rtf.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, textColor);
        }

        /// <summary>
        /// 設定背景
        /// </summary>
        /// <param name="isShow">背景是否可見</param>
        public override void SetBackgroundColor(bool isShow)
        {
        }

        /// <summary>
        /// 設定文字大小
        /// </summary>
        /// <param name="fontsize">文字大小</param>
        public void SetFontSize(double fontsize)
        {
            // Like SetTextColor, this affects only the current selection.
            rtf.Selection.ApplyPropertyValue(TextElement.FontSizeProperty, fontsize);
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
        /// 將此物件的資料存成一個XML
        /// </summary>
        /// <returns></returns>
        public XElement SaveObject()
        {
            // SaveObjectBaseInfo writes the base fields first, then the text-specific attributes
            // follow. The Rtf value is taken from the live text box, so text edited in edit mode
            // is what gets saved, not the loaded _rtf.
            XElement el = new XElement("WhiteboardObject");
            this.SaveObjectBaseInfo(el);
            // A null description becomes an empty string because XAttribute does not accept a null
            // value.
            if (string.IsNullOrEmpty(_Description))
            {
                _Description = "";
            }
            el.Add(new XAttribute("ShapeStyle", "Rectangle"));
            string aa = StringExtensions.MarginFilter(rtf.Xaml.ToString());
            el.Add(new XAttribute("Rtf", aa));
            el.Add(new XAttribute("Description", _Description));
            return el;
        }

        void ChangeToEditableMode()
        {
            // Moving the cover below the text box and collapsing it lets pointer and keyboard
            // input reach the text box, which is then unlocked and focused; ChangeToReadOnlyMode
            // undoes each of these steps.
            Canvas.SetZIndex(_cover, Canvas.GetZIndex(rtf) - 1);
            _cover.Visibility = Visibility.Collapsed;
            rtf.IsReadOnly = false;
            this._isFocus = true;
            this.canEdit = true;
            rtf.BorderBrush = new SolidColorBrush(Colors.Black);
            rtf.Focus();
        }

        /// <summary>
        /// 將物件切換為非編輯模式
        /// </summary>
        public void ChangeToReadOnlyMode()
        {
            // The border returns to the stored _ForeColor, and the cover goes back above the text
            // box so that pointer input reaches the cover again.
            rtf.BorderBrush = DrawingTool.ColorParser(this._ForeColor);
            Canvas.SetZIndex(_cover, Canvas.GetZIndex(rtf) + 1);
            _cover.Visibility = Visibility.Visible;
            rtf.IsReadOnly = true;
            this._isFocus = false;
            this.canEdit = false;
        }

        /// <summary>
        /// 複製一個物件
        /// </summary>
        /// <returns>複製出來的物件</returns>
        public WhiteboardObjectBase Clone()
        {
            // The order matters here. The constructor builds the text box and the cover on a fresh
            // canvas, Clone copies the fields and the current text, and DrawObject1 loads that
            // text and sets the text box size to zero. Only then do the OBJ_ setters restore the
            // position and size on all the visuals; setting the geometry before DrawObject1 would
            // leave the text box at zero size.
            Canvas cv = new Canvas();
            TextObject cloneObj = new TextObject(cv);
            Clone(cloneObj);
            cloneObj.DrawObject1();
            cloneObj.OBJ_X = OBJ_X;
            cloneObj.OBJ_Y = OBJ_Y;
            cloneObj.OBJ_W = OBJ_W;
            cloneObj.OBJ_H = OBJ_H;

            return cloneObj;
        }

        /// <summary>
        /// 複製除了所屬容器外的資訊至WhiteboardObjectBase型態的參數裡
        /// </summary>
        /// <param name="whiteboardObjectBase"></param>
        public void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {
            // Anything that is not a TextObject is ignored. The clone's _rtf is taken from this
            // object's live text box, so unsaved edits are copied too, and the clone's text box is
            // made read-only whatever mode this object is in.
            TextObject cloneObj = whiteboardObjectBase as TextObject;
            if (cloneObj != null)
            {
                CloneProperties(cloneObj);
                cloneObj._Description = this._Description;
                cloneObj._BackgroundImage = this._BackgroundImage;
                cloneObj._Comment = this._Comment;
                cloneObj._rtf = StringExtensions.MarginFilter(this.rtf.Xaml.ToString());
                cloneObj.canEdit = this.canEdit;
                cloneObj._isFocus = this._isFocus;
                cloneObj.rtf.IsReadOnly = true;
            }
        }

        public void DrawObject1()
        {
            // Unlike DrawObject, this method reuses the text box and the cover made by the canvas
            // constructor, and it takes the border thickness from _PixelSize instead of
            // _BorderWidth.
            string rtf = this._rtf;
            rtf = rtf.Replace("\\\\", "\\");
            if (rtf != "")
            {
                this.rtf.Xaml = StringExtensions.MarginFilter(rtf);
            }


            this.rtf.BorderThickness = new Thickness(_PixelSize, _PixelSize, _PixelSize, _PixelSize);
            this.rtf.BorderBrush = DrawingTool.ColorParser(_ForeColor);

            _cover.Fill = new SolidColorBrush(_BackupgroundColorWhenEnter);
            _cover.Opacity = 0.01;
            _cover.Stroke = new SolidColorBrush(Colors.Black);
            _cover.StrokeThickness = 1;
            this.rtf.IsReadOnly = true; //2012/10/02
            Canvas.SetZIndex(_cover, Canvas.GetZIndex(this.rtf) + 1);
            // The text box size is set to zero here, so callers set OBJ_W and OBJ_H afterwards, as
            // Clone does.
            this.rtf.Width = 0;
            this.rtf.Height = 0;
            if(PlayFunction.CalvaVo.FocusItemRTB != null) PlayFunction.CalvaVo.FocusItemRTB.Focus();
        }

        /// <summary>
        /// 將物件的左上角移至(x, y)
        /// </summary>
        /// <param name="x">x座標</param>
        /// <param name="y">y座標</param>
        public override void MoveTo(double x, double y)
        {
            // Going through the OBJ_X and OBJ_Y setters updates both the stored bounds and the
            // position of the inner canvas; the size stays the same.
            OBJ_X = x;
            OBJ_Y = y;

        }

        /// <summary>
        /// 判斷自己是否在所給的範圍內，需不需要被更新
        /// </summary>
        /// <param name="r">所給的範圍</param>
        /// <returns>本身(如果相交)，否則null</returns>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            // Rect.Intersect turns this copy of the bounds into its overlap with r, or into
            // Rect.Empty when they do not overlap. The method therefore returns this object when
            // the two areas overlap and null otherwise.
            Rect intersectRect = new Rect();
            intersectRect.Width = this._BoundaryPoint.Width;
            intersectRect.Height = this._BoundaryPoint.Height;
            intersectRect.X = this._BoundaryPoint.X;
            intersectRect.Y = this._BoundaryPoint.Y;
            intersectRect.Intersect(r);
            if (!intersectRect.IsEmpty)
            {
                return this;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 設定框框是否被選取(有選取到和一般的外觀不同)
        /// </summary>
        /// <param name="isSelected">是否被選取了</param>
        public void SwitchSelectedStyle(bool isSelected)
        {
            // A selected object gets an orange cover stroke, and deselecting it restores the
            // stored _ForeColor.
            if (isSelected)
            {
                _cover.Stroke = new SolidColorBrush(Colors.Orange);
            }
            else
            {
                _cover.Stroke = DrawingTool.ColorParser(_ForeColor);
            }
        }
        #endregion
    }
}
