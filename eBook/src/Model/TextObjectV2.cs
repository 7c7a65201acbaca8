/*
 * Implements a whiteboard text object: a Canvas (_canvasBase) holding a RichTextBox and a 30-pixel
 * drag bar with OK, border and delete buttons, placed inside this object's own children. Position
 * and size live in _BoundaryPoint; OBJ_X/OBJ_Y/OBJ_W/OBJ_H, SetSize, ReScaling and Resizing each
 * write that rectangle and mirror it onto _canvasBase, the rich text box and the bar. The Type
 * property switches between a transparent "TextBlock" look, whose bar appears on hover, and a
 * yellow "Sticky" look with a bar that stays visible. Content round-trips through XML: LoadXML
 * stores the Rtf attribute in _rtf, DrawObject pushes it into the rich text box, and SaveObject
 * reads the live box back out. The default constructor must run before Type or LoadXML, since both
 * restyle controls it creates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using eBook.Utility;
using eBook.Buttons;
using System.Windows.Input;
using System.Xml.Linq;

namespace eBook.Model
{
    /// <summary>
    /// TextObjectV2 , WhiteboardObjectBase, 
    /// Description, BackgroundImage, Comment, rtf, OBJ_X, OBJ_Y, OBJ_W, OBJ_H, SaveObject()
    /// </summary>
    public class TextObjectV2 : WhiteboardObjectBase, ISaveable, ICloneable, IDeleteable
    {
        /// <summary>
        /// _Description, _BackgroundImage and _Comment are all copied by Clone, but only
        /// _Description is read and written by this class's XML methods.
        /// </summary>
        protected string _Description;  
        protected string _BackgroundImage;
        protected string _Comment;
        /// <summary>
        /// _rtf holds serialized rich-text XAML as loaded or cloned. DrawObject and DrawObject1
        /// push it into the rich text box, while SaveObject ignores it and reads the box's live
        /// Xaml instead.
        /// </summary>
        protected string _rtf;
 
        /// <summary>
        /// _canvasBase is the positioned container: the rich text box and drag bar are its
        /// children, and its Canvas.Left/Top, Width and Height follow _BoundaryPoint.
        /// </summary>
        private Canvas _canvasBase;
        /// <summary>
        /// SetSize, ReScaling and Resizing keep this box at the canvas width and place it
        /// DragingBarHeight below the canvas top, under the drag bar.
        /// </summary>
        public RichTextBox rtf = null;

        /// <summary>
        /// Setting Type restyles controls that already exist, so it needs rtf, DragingBar and
        /// _canvasBase from the constructor. Values other than "TextBlock" and "Sticky" only store
        /// the string.
        /// </summary>
        public string Type 
        { 
            get { return type; } 
            set{ 
                type = value;
                // TextBlock look: a transparent box with a black border and an image-filled drag
                // bar. The bar stays collapsed until the pointer enters _canvasBase, through the
                // hover handlers subscribed in this branch.
                if (type == "TextBlock"){
                    this.DragingBar.Visibility = Visibility.Collapsed;
                    this.rtf.Background = new SolidColorBrush(Colors.Transparent);
                    this.rtf.BorderBrush = new SolidColorBrush(Colors.Black);
                    ImageBrush imgb = new ImageBrush();
                    imgb.ImageSource = (ImageSource)new ImageSourceConverter().ConvertFromString("/eBook;component/Images/Standard/DragBarBg.png");
                    imgb.Stretch = Stretch.Fill; 
                    this.DragingBar.Background = imgb;
                    _canvasBase.MouseEnter += new MouseEventHandler(_canvasBase_MouseEnter);
                    _canvasBase.MouseLeave += new MouseEventHandler(_canvasBase_MouseLeave);
                    // The border button is rebuilt and placed in column 1 of ButtonGrid only when
                    // a TextBoxBorder reference already exists.
                    if (TextBoxBorder != null)
                    {
                        TextBoxBorder = new TextBoxBorderButton();
                        (TextBoxBorder as TextBoxBorderButton).setTarget(this);
                        TextBoxBorder.addTo(this.ButtonGrid, new Point(1, 0)); //將 TextBox Border 按鈕加入至 DragingBar
                    }
                }  
                else if(type == "Sticky"){
                    this.DragingBar.Visibility = Visibility.Visible;
                    this.rtf.Background = new SolidColorBrush( DrawingTool.ToColor("#FFFDEB86"));
                    this.rtf.BorderBrush = new SolidColorBrush(DrawingTool.ToColor("#FFFDEB86"));
                    this.DragingBar.Background = new SolidColorBrush(DrawingTool.ToColor("#FFFDD786"));
                    _canvasBase.MouseEnter -= new MouseEventHandler(_canvasBase_MouseEnter);
                    _canvasBase.MouseLeave -= new MouseEventHandler(_canvasBase_MouseLeave);
                    // The border button is taken out of the grid, but the TextBoxBorder reference
                    // is kept.
                    if (TextBoxBorder != null)
                    {
                        ButtonGrid.Children.Remove(TextBoxBorder.Button);
                    }
                }
            } 
        }
        public string Description { get { return _Description; } set { _Description = value; } }
        public string Rtf { get { return _rtf; } set { _rtf = value; } }

        /// <summary>
        /// Each position setter writes _BoundaryPoint first and then moves _canvasBase, so the
        /// stored rectangle and the on-screen canvas stay in step. MoveTo relies on this.
        /// </summary>
        public override double OBJ_X
        {
            get { return this._BoundaryPoint.X; }
            set
            {
                this._BoundaryPoint.X = value;
                _canvasBase.SetValue(Canvas.LeftProperty, this._BoundaryPoint.X);
            }
        }
        public override double OBJ_Y
        {
            get { return this._BoundaryPoint.Y; }
            set
            {
                this._BoundaryPoint.Y = value;
                _canvasBase.SetValue(Canvas.TopProperty, this._BoundaryPoint.Y);
            }
        }
        /// <summary>
        /// The width and height setters give both _canvasBase and rtf the full value. Unlike
        /// SetSize, Resizing and ReScaling, OBJ_H does not subtract DragingBarHeight from the box
        /// height.
        /// </summary>
        public override double OBJ_W
        {
            get { return this._BoundaryPoint.Width; }
            set
            {
                this._BoundaryPoint.Width = value;
                _canvasBase.Width = this._BoundaryPoint.Width;
                rtf.Width = this._BoundaryPoint.Width;
            }
        }
        public override double OBJ_H
        {
            get { return this._BoundaryPoint.Height; }
            set
            {
                this._BoundaryPoint.Height = value;
                _canvasBase.Height = this._BoundaryPoint.Height;
                rtf.Height = this._BoundaryPoint.Height;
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
        /// Strip at the top of _canvasBase that holds ButtonGrid. The DargingBar_* handlers use it
        /// to move the whole object.
        /// </summary>
        private Grid DragingBar;//拖移區域

        /// <summary>
        /// Height of the bar. It is also the offset at which rtf sits inside _canvasBase and the
        /// amount that SetSize adds to the drawn height.
        /// </summary>
        private double DragingBarHeight = 30; //拖移區域高度
        /// <summary>
        /// True between DargingBar_MouseLeftButtonDown and DargingBar_MouseLeftButtonUp.
        /// DargingBar_MouseMove moves the object only while it is set, and DragingBar_MouseLeave
        /// keeps the bar visible while it is set.
        /// </summary>
        private bool isMouseCaptured = false;//判斷滑鼠是否左鍵按住拖移區域
        private bool showDragingBar = false; 

        /// <summary>
        /// Last pointer position relative to the root. It is updated on every drag move, so each
        /// move applies only the distance since the previous one.
        /// </summary>
        private double mouseVerticalPosition; //滑鼠垂直座標
        private double mouseHorizontalPosition; //滑鼠水平座標

        private bool mouseInCanvas = false; //判斷滑鼠是否在_canvasBase區域內
        private bool mouseInDragingBar = false; //判斷滑鼠是否在 拖移區域內

        /// <summary>
        /// Set while the left button is held on _canvasBase. It gates _canvasBase_MouseMove, so
        /// resizing happens only during a press.
        /// </summary>
        private bool canvasMouseCapture = false;//判斷滑鼠是否左鍵按住 _canvasBase 區域
        /// <summary>
        /// originPoint and originSize are snapshots taken on press. Resizing measures every move
        /// against them rather than against the previous move.
        /// </summary>
        private Point originPoint = new Point();
        private Point newPoint = new Point();
        private Size originSize = new Size();
        /// <summary>
        /// Edge or corner chosen on press. A press away from every edge band leaves the previous
        /// value in place, which starts as LeftTop.
        /// </summary>
        private PositionCorner MousePosition = PositionCorner.LeftTop;

        /// <summary>
        /// Created at construction because type starts as TextBlock. The Type setter removes its
        /// button from ButtonGrid when switching to Sticky.
        /// </summary>
        private ButtonBase TextBoxBorder;//TextBox的外框按鈕
        private Grid ButtonGrid;

        /// <summary>
        /// Starts as "TextBlock", so the constructor and InitialDragingBar always build the
        /// TextBlock layout. A different look comes only from setting Type afterwards.
        /// </summary>
        string type = "TextBlock";

        /// <summary>
        /// Builds the control tree (this object, then _canvasBase, then rtf and the drag bar) and
        /// the default stored properties. rtf is added to _canvasBase before InitialDragingBar adds
        /// the bar.
        /// </summary>
        public TextObjectV2() 
        {
            this._canvasBase = new Canvas();
            this.rtf = new RichTextBox();
            this.IsMoveable = true;
            this.IsSizeable = true;
            rtf.BorderThickness = new Thickness(1, 1, 1, 1);
            // Always true at this point because of the field initializer, and it matches the
            // styling the Type setter applies for TextBlock.
            if (this.type == "TextBlock") {
                this.rtf.Background = new SolidColorBrush(Colors.Transparent);
                this.rtf.BorderBrush = new SolidColorBrush(Colors.Black);
            }
            this._canvasBase.Children.Add(this.rtf);
            this.Children.Add(this._canvasBase);

            // LoadXML replaces this value with "TextObject" only if loading leaves it null or
            // empty.
            _FormatterType = "TextObjectV2";
            // The identifier hashes a new Guid, so each box gets its own identifier.
            _Identifier = MD5Core.GetHashString("TextObject" + System.Guid.NewGuid().ToString()); //建立唯一識別碼
            // Colours are stored as ARGB strings. _ForeColor is the border colour applied through
            // DrawingTool.ColorParser, always by DrawObject1 and by DrawObject only for Type
            // "TextObject".
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Black).ToString();
            _PixelSize = 1;
            _Name = "TextObject-" + System.DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";

            // Content changes mark the project dirty only after the box has received focus at
            // least once, because the ContentChanged handler is attached in rtf_GotFocus.
            rtf.GotFocus += new RoutedEventHandler(rtf_GotFocus);//按了文字方塊中的鍵盤
            this.InitialDragingBar();           
        }

        /// <summary>
        /// Builds the bar at the top-left of _canvasBase with a right-aligned, three-column
        /// ButtonGrid: OK in column 0, the border button in column 1 (TextBlock only) and delete in
        /// column 2. The bar gets no width here; SetSize, Resizing and ReScaling set it to the
        /// object width.
        /// </summary>
        private void InitialDragingBar()
        {
            this._canvasBase.Background = new SolidColorBrush(Colors.Transparent);
            this.DragingBar = new Grid();
            this.DragingBar.Height = this.DragingBarHeight;
            this.DragingBar.SetValue(Canvas.TopProperty, -0d);
            this.DragingBar.SetValue(Canvas.LeftProperty, 0d);
            if (this.type == "TextBlock"){
                this.DragingBar.Visibility = Visibility.Collapsed;
                ImageBrush imgb = new ImageBrush();
                imgb.ImageSource = (ImageSource)new ImageSourceConverter().ConvertFromString("/eBook;component/Images/Standard/DragBarBg.png");
                imgb.Stretch = Stretch.Fill;
                this.DragingBar.Background = imgb;
            }
           
            ButtonGrid = new Grid();
            ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition());
            ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition());
            ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition());
            ButtonGrid.HorizontalAlignment = HorizontalAlignment.Right;

            ButtonBase OKButton = new TextToolBoxWindowButton(); //將確認按鈕加入至 DragingBar
            Point OKButton_Point = new Point();
            OKButton_Point.X = 0;
            OKButton_Point.Y = 0;
            OKButton.addTo(this.ButtonGrid, OKButton_Point);

            if (this.type == "TextBlock") 
            {
                TextBoxBorder = new TextBoxBorderButton();//必需先建構 再指定target
                (TextBoxBorder as TextBoxBorderButton).setTarget(this);
                OKButton_Point.X = 1;
                OKButton_Point.Y = 0;
                TextBoxBorder.addTo(this.ButtonGrid, OKButton_Point); //將 TextBox Border 按鈕加入至 DragingBar
            }

            ButtonBase DeleteButton = new DeleteTextBoxButton(this); //將刪除按鈕加入至 DragingBar
            DeleteButton.setCloseWindow(PlayFunction.textToolBox);
            OKButton_Point.X = 2;
            OKButton_Point.Y = 0;
            DeleteButton.addTo(this.ButtonGrid, OKButton_Point);

            this.DragingBar.Children.Add(this.ButtonGrid);            
            this._canvasBase.Children.Add(this.DragingBar);                        

            // The hover handlers show the bar while the pointer is over _canvasBase. The Type
            // setter detaches them for Sticky and attaches them again for TextBlock.
            if (this.type == "TextBlock") {
                this._canvasBase.MouseEnter += new MouseEventHandler(_canvasBase_MouseEnter);
                this._canvasBase.MouseLeave += new MouseEventHandler(_canvasBase_MouseLeave);
            }
        }

        /// <summary>
        /// Each focus attaches another ContentChanged handler, and every attached handler sets
        /// IsDirty. If PlayController.Project is not a DefaultProject, the "as" cast yields null
        /// and setting IsDirty throws.
        /// </summary>
        private void rtf_GotFocus(object sender, RoutedEventArgs e)
        {
            rtf.ContentChanged += (aa, args) =>
            {
                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
            };
        }

        #region 伸縮事件

        /// <summary>
        /// Forwards every move during a press to Resizing along with the press snapshot, so the
        /// size follows the total distance from the press point.
        /// </summary>
        private void _canvasBase_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.canvasMouseCapture == true)
            {
                this.Resizing(originPoint, e.GetPosition(null), MousePosition, originSize.Width, originSize.Height);
            }
        }

        /// <summary>
        /// Ends a resize by releasing capture and clearing canvasMouseCapture, so later moves are
        /// ignored. Marking the event handled stops it from bubbling to parent elements.
        /// </summary>
        private void _canvasBase_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            this._canvasBase.ReleaseMouseCapture();
            this.canvasMouseCapture = false;
            Debug.WriteLine("b");
        }

        /// <summary>
        /// Starts a resize: captures the mouse so moves outside the canvas still arrive, snapshots
        /// the root-relative press point and the rendered size, then picks the handle from a
        /// 3-pixel band. On a 200×100 canvas, (2, 50) gives Left, (198, 99) gives RightDown, (100,
        /// 2) gives Top, and (100, 50) leaves MousePosition unchanged.
        /// </summary>
        private void _canvasBase_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            this._canvasBase.CaptureMouse();
            this.canvasMouseCapture = true;
            originPoint = e.GetPosition(null);
            originSize = _canvasBase.RenderSize;
            Point canvasMousePosition = e.GetPosition(this._canvasBase);
            // The left band is checked first. On a canvas 6 pixels wide or less, a press inside
            // both the left and right bands counts as left.
            if (canvasMousePosition.X <= 3)
            {
                if (canvasMousePosition.Y <= 3)//左上角
                {
                    MousePosition = PositionCorner.LeftTop;
                }
                else if (canvasMousePosition.Y >= originSize.Height - 3)//左下角
                {
                    MousePosition = PositionCorner.LeftDown;
                }
                else//左邊邊界
                {
                    MousePosition = PositionCorner.Left;
                }
            }
            else if (canvasMousePosition.X >= originSize.Width - 3)
            {
                if (canvasMousePosition.Y <= 3)//右上角
                {
                    MousePosition = PositionCorner.RightTop;
                }
                else if (canvasMousePosition.Y >= originSize.Height - 3)//右下角
                {
                    MousePosition = PositionCorner.RightDown;
                }
                else//右邊邊界
                {
                    MousePosition = PositionCorner.Right;
                }
            }
            else//滑鼠中間區域
            {
                if (canvasMousePosition.Y <= 3)//上邊界
                {
                    MousePosition = PositionCorner.Top;
                }
                else if (canvasMousePosition.Y >= originSize.Height - 3)//下邊界
                {
                    MousePosition = PositionCorner.Bottom;
                }
            }
            Debug.WriteLine("a");
        }

        /// <summary>
        /// Collapses the bar only when the pointer is outside both the bar and the canvas and no
        /// drag is in progress.
        /// </summary>
        private void DragingBar_MouseLeave(object sender, MouseEventArgs e)
        {
            this.mouseInDragingBar = false;
            Debug.WriteLine("leave");
            if (!this.mouseInDragingBar && !this.mouseInCanvas && !this.isMouseCaptured)
            {
                this.DragingBar.Visibility = Visibility.Collapsed;
            }
        }

        private void DragingBar_MouseEnter(object sender, MouseEventArgs e)
        {
            this.mouseInDragingBar = true;
            this.DragingBar.Visibility = Visibility.Visible;
            showDragingBar = true;
        }
        #endregion
        /// <summary>
        /// These hover handlers are attached only in TextBlock mode. They toggle the bar's
        /// visibility without checking the drag state.
        /// </summary>
        private void _canvasBase_MouseLeave(object sender, MouseEventArgs e)
        {
            this.DragingBar.Visibility = Visibility.Collapsed;
        }

        private void _canvasBase_MouseEnter(object sender, MouseEventArgs e)
        {
            this.DragingBar.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The default constructor runs first and builds the controls that the Type setter inside
        /// LoadXML needs. base.LoadXML and this.LoadXML then run in that order, and DrawObject
        /// finally pushes the loaded Rtf into the box.
        /// </summary>
        public TextObjectV2(XElement el) : this()
        {
            base.LoadXML(el);
            this.LoadXML(el);
            this.DrawObject();
        }


        public override void Initial()
        {
            base.Initial();
        }

        #region 刪除自己

        /// <summary>
        /// 將自己刪除
        /// </summary>
        /// <returns></returns>
        public bool Delete()
        {
            // Only a Canvas parent is handled: the object is removed and the project marked dirty.
            // Any other parent, or none, returns false and changes nothing.
            if (this.Parent is Canvas) {
                (this.Parent as Canvas).Children.Remove(this);
                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                return true;
            }
            else {
                return false;
            }
            

        }
        #endregion

        #region 拖移工具
        /// <summary>
        /// Begins moving the whole object by recording the root-relative pointer position and
        /// capturing the mouse on the sender. The sender must be a Grid; otherwise the cast yields
        /// null and CaptureMouse throws.
        /// </summary>
        public void DargingBar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseEventArgs args)
        {
            Grid circle = sender as Grid;
            this.isMouseCaptured = true;
            this.mouseVerticalPosition = args.GetPosition(null).Y;
            this.mouseHorizontalPosition = args.GetPosition(null).X;
            circle.CaptureMouse();
        }

        public void DargingBar_MouseMove(object sender, System.Windows.Input.MouseEventArgs args)
        {
            Grid circle = sender as Grid;
            // Example: last position (100, 50) and current (110, 45) give deltaH 10 and deltaV -5,
            // so Left grows by 10 and Top shrinks by 5.
            if (this.isMouseCaptured == true)
            {
                //計算滑鼠在垂直與水平方向的位移量
                double deltaV = args.GetPosition(null).Y - this.mouseVerticalPosition;
                double deltaH = args.GetPosition(null).X - this.mouseHorizontalPosition;

                //計算物件新的垂直與高度座標
                double newTop = deltaV + (double)this.GetValue(Canvas.TopProperty);
                // The offsets go to this object's own Canvas.Top/Left. These are separate from the
                // _canvasBase offsets that OBJ_X/OBJ_Y write and _BoundaryPoint records.
                double newLeft = deltaH + (double)this.GetValue(Canvas.LeftProperty);

                //讓物件移動到新座標位置
                this.SetValue(Canvas.TopProperty, newTop);
                this.SetValue(Canvas.LeftProperty, newLeft);

                //重設滑鼠位置
                this.mouseVerticalPosition = args.GetPosition(null).Y;
                this.mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }

        public void DargingBar_MouseLeftButtonUp(object sender, System.Windows.Input.MouseEventArgs args)
        {
            Grid circle = sender as Grid;
            this.isMouseCaptured = false;
            circle.ReleaseMouseCapture();
        }
        #endregion
        #region 文字塊大小調整設計
        /// <summary>
        /// Turns two drag points into a rectangle, with left at the smaller X and width |dx|, then
        /// reserves DragingBarHeight above the smaller Y for the bar. Example: p1 (100, 200) and p2
        /// (40, 260) give left 40, width 60, top 170 and height 90, with rtf 60×60 placed 30 below
        /// the canvas top.
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            double a = p2.X - p1.X;
            double b = p2.Y - p1.Y;
            if (a < 0)//往左移動
            {
                _canvasBase.SetValue(Canvas.LeftProperty, p2.X);
                _BoundaryPoint.X = p2.X;
                _canvasBase.Width = Math.Abs(p2.X - p1.X);
                _BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }
            else//往右移動
            {
                _canvasBase.SetValue(Canvas.LeftProperty, p1.X);
                _BoundaryPoint.X = p1.X;
                _canvasBase.Width = Math.Abs(p2.X - p1.X);
                _BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }
            if (b < 0)//往上移動
            {
                // An upward drag anchors at p2.Y and a downward drag at p1.Y. Either way the top
                // sits one bar height above the dragged span, so the text box alone covers exactly
                // that span.
                _canvasBase.SetValue(Canvas.TopProperty, p2.Y - this.DragingBarHeight);
                _BoundaryPoint.Y = (p2.Y - this.DragingBarHeight);
                _canvasBase.Height = Math.Abs(p2.Y - p1.Y) + this.DragingBarHeight;
                _BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y) + this.DragingBarHeight;
            }
            else//往下移動
            {
                _canvasBase.SetValue(Canvas.TopProperty, p1.Y - this.DragingBarHeight);
                _BoundaryPoint.Y = (p1.Y - this.DragingBarHeight);
                _canvasBase.Height = Math.Abs(p2.Y - p1.Y + this.DragingBarHeight);
                _BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y + this.DragingBarHeight);
            }
            // rtf fills the space below the bar, and the bar spans the full object width.
            rtf.Width = this._BoundaryPoint.Width;
            rtf.Height = this._BoundaryPoint.Height - this.DragingBarHeight;
            rtf.SetValue(Canvas.LeftProperty,(double)0);
            rtf.SetValue(Canvas.TopProperty,DragingBarHeight);
            this.DragingBar.Width = this._BoundaryPoint.Width;

        }
        #endregion
        #region 文字塊大小自動調整設計
        /// <summary>
        /// 自動調整文字物件的大小與左上角座標
        /// </summary>
        /// <param name="parentW"></param>
        /// <param name="parentH"></param>
        /// <param name="offsetX"></param>
        /// <param name="offsetY"></param>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            // Scales the box proportionally from _InitialTargetSize to the new parent size, then
            // stores that size as _InitialTargetSize, so each call scales from the previous call.
            // Example: reference 800×600 and a box at (80, 60) sized 200×150, with a new parent of
            // 1600×1200, give (160, 120) sized 400×300 and rtf 400×270.
            _ParentWidth = parentW;
            _ParentHeight = parentH;
            try
            {
                //textObjRatio是文字框物件在母視窗中的相對比例
                double textObjRateW = _BoundaryPoint.Width / _InitialTargetSize.Width;
                // These are double divisions, so a zero reference dimension yields Infinity or NaN
                // instead of throwing.
                double textObjRateH = _BoundaryPoint.Height / _InitialTargetSize.Height;
                double textObjPosX = _BoundaryPoint.X / _InitialTargetSize.Width;
                double textObjPosY = _BoundaryPoint.Y / _InitialTargetSize.Height;
                double tw = _ParentWidth * textObjRateW;
                double th = _ParentHeight * textObjRateH;
                double ox = _ParentWidth * textObjPosX;
                double oy = _ParentHeight * textObjPosY;
                rtf.Width = tw;
                rtf.Height = th-  DragingBarHeight;
                rtf.SetValue(Canvas.LeftProperty, (double)0);
                rtf.SetValue(Canvas.TopProperty, DragingBarHeight);
                _canvasBase.Width = tw;
                _canvasBase.Height = th;
                _canvasBase.SetValue(Canvas.LeftProperty,ox);
                _canvasBase.SetValue(Canvas.TopProperty,oy);
                // Because the reference is updated after the layout is written, a second call with
                // the same parent size leaves the box unchanged.
                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;
                _BoundaryPoint.X = ox;
                _BoundaryPoint.Y = oy;
                _BoundaryPoint.Width = tw;
                _BoundaryPoint.Height = th;
                this.DragingBar.Width = tw;
            }
            catch (Exception)
            {
                throw;
            }

        }
        #endregion
        #region 微調文字塊大小
        /// <summary>
        /// 微調文字大小，並設定回_BoundaryPoint
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="corner"></param>
        /// <param name="originW"></param>
        /// <param name="originH"></param>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            // Resizes from press point p1 to current point p2 against the pressed size
            // originW×originH. Left and top handles subtract the delta and move the canvas origin
            // to p2; right and bottom handles add it. A result of 10 or less in a controlled
            // dimension rejects the move, and _BoundaryPoint falls back to the size rtf already
            // has, keeping the last accepted size.
            double deltaX, deltaY, newW, newH;
            deltaX = p2.X - p1.X;
            deltaY = p2.Y - p1.Y;
            double minSize = 10;
            switch (corner)
            {
                // Example: originH 100, press Y 300 and current Y 260 give deltaY -40 and newH
                // 140, with the canvas top moved to 260.
                case PositionCorner.Top://上邊
                    newH = originH - deltaY;
                    //只可以調整制定的最小值
                    if (newH <= minSize)
                    {
                        this._BoundaryPoint.Height = rtf.Height + this.DragingBarHeight;
                    }
                    else
                    {
                        this._BoundaryPoint.Height = newH;
                        //調整Canvas的高度
                        _canvasBase.SetValue(Canvas.HeightProperty, _BoundaryPoint.Height);
                        _canvasBase.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                        break;
                // Corner handles check both dimensions together, so if either would be 10 or less,
                // neither width nor height changes.
                case PositionCorner.LeftTop://左上角
                        newW = originW - deltaX;
                        newH = originH - deltaY;
                        if (newW <= minSize || newH <= minSize)
                        {
                            this._BoundaryPoint.Width = rtf.Width;
                            this._BoundaryPoint.Height = rtf.Height + this.DragingBarHeight;
                        }
                        else
                        {
                            this._BoundaryPoint.Width = newW;
                            this._BoundaryPoint.Height = newH;
                            //調整Canvas的寬高與左上角座標
                            _canvasBase.SetValue(Canvas.WidthProperty, _BoundaryPoint.Width);
                            _canvasBase.SetValue(Canvas.HeightProperty, _BoundaryPoint.Height);
                            _canvasBase.SetValue(Canvas.LeftProperty, p2.X);
                            _BoundaryPoint.X = p2.X;
                            _canvasBase.SetValue(Canvas.TopProperty, p2.Y);
                            _BoundaryPoint.Y = p2.Y;
                        }
                        break;
                case PositionCorner.Left://左邊
                        newW = originW - deltaX;
                       //只可以調整制定的最小值
                        if (newW <= minSize)
                        {
                            this._BoundaryPoint.Width = rtf.Width;
                        }
                        else
                        {
                            this._BoundaryPoint.Width = newW;
                            //調整Canvas的寬度與左上角座標
                            _canvasBase.SetValue(Canvas.WidthProperty, _BoundaryPoint.Width);
                            _canvasBase.SetValue(Canvas.LeftProperty, p2.X);
                            _BoundaryPoint.X = p2.X;
                        }
                        break;
                // Left-bottom handle: the width grows leftward, with the origin moved to p2.X, and
                // the height grows downward with the top unchanged.
                case PositionCorner.LeftDown://左下角
                        newW = originW - deltaX;
                        newH = originH + deltaY;
                       //只可以調整制定的最小值
                        if (newW <= minSize || newH <= minSize)
                        {
                            this._BoundaryPoint.Width = rtf.Width;
                            this._BoundaryPoint.Height = rtf.Height + this.DragingBarHeight;
                        }
                        else
                        {
                            this._BoundaryPoint.Width = newW;
                            this._BoundaryPoint.Height = newH;
                            //調整Canvas的寬高與左上角座標
                            _canvasBase.SetValue(Canvas.WidthProperty, _BoundaryPoint.Width);
                            _canvasBase.SetValue(Canvas.HeightProperty, _BoundaryPoint.Height);
                            _canvasBase.SetValue(Canvas.LeftProperty, p2.X);
                            _BoundaryPoint.X = p2.X;
                        }
                        break;
                // Right-top handle: the width grows rightward, and the height grows upward with
                // the top moved to p2.Y.
                case PositionCorner.RightTop://右上角
                        newW = originW + deltaX;
                        newH = originH - deltaY;
                       //只可以調整制定的最小值
                        if (newW <= minSize || newH <= minSize)
                        {
                            this._BoundaryPoint.Width = rtf.Width;
                            this._BoundaryPoint.Height = rtf.Height + this.DragingBarHeight;
                        }
                        else
                        {
                            this._BoundaryPoint.Width = newW;
                            this._BoundaryPoint.Height = newH;
                            //調整Canvas的寬高與左上角座標
                            _canvasBase.SetValue(Canvas.WidthProperty, _BoundaryPoint.Width);
                            _canvasBase.SetValue(Canvas.HeightProperty, _BoundaryPoint.Height);
                            _canvasBase.SetValue(Canvas.TopProperty, p2.Y);
                            _BoundaryPoint.Y = p2.Y;
                        }
                        break;
                case PositionCorner.Right://右邊
                        newW = originW + deltaX;
                        if (newW <= minSize)
                        {
                            this._BoundaryPoint.Width = rtf.Width;
                        }
                        else
                        {
                            this._BoundaryPoint.Width = newW;
                            //調整Canvas的長度
                            _canvasBase.SetValue(Canvas.WidthProperty, _BoundaryPoint.Width);
                        }
                        break;
                // Example: originW 200 and originH 100, with press (300, 300) and current (320,
                // 290), give newW 220 and newH 90. Only the size changes; the origin stays put.
                case PositionCorner.RightDown://右下角
                        newW = originW + deltaX;
                        newH = originH + deltaY;
                       //只可以調整制定的最小值
                        if (newW <= minSize || newH <= minSize)
                        {
                            this._BoundaryPoint.Width = rtf.Width;
                            this._BoundaryPoint.Height = rtf.Height + this.DragingBarHeight;
                        }
                        else
                        {
                            this._BoundaryPoint.Width = newW;
                            this._BoundaryPoint.Height = newH;
                            //調整Canvas的寬高
                            _canvasBase.SetValue(Canvas.WidthProperty, _BoundaryPoint.Width);
                            _canvasBase.SetValue(Canvas.HeightProperty, _BoundaryPoint.Height);
                        }
                        break;
                case PositionCorner.Bottom://下邊
                        newH = originH + deltaY;
                       //只可以調整制定的最小值
                        if (newH <= minSize)
                        {
                            this._BoundaryPoint.Height = rtf.Height + this.DragingBarHeight;
                        }
                        else
                        {
                            this._BoundaryPoint.Height = newH;
                            //調整Canvas的高度
                            _canvasBase.SetValue(Canvas.HeightProperty, _BoundaryPoint.Height);
                        }
                        break;
            }
            // Runs for every handle. rtf and the bar are sized from _BoundaryPoint, so a dimension
            // the handle did not touch keeps its stored value.
            rtf.Width = this._BoundaryPoint.Width;
            rtf.Height = this._BoundaryPoint.Height - this.DragingBarHeight;
            rtf.SetValue(Canvas.LeftProperty,(double)0);
            rtf.SetValue(Canvas.TopProperty,DragingBarHeight);
            this.DragingBar.Width = this._BoundaryPoint.Width;
        }
        #endregion
        #region 讀XML
        /// <summary>
        /// 從XML指定的XElement產生出文字物件，
        /// </summary>
        /// <param name="el">該筆XML資料中的WhiteboardObject</param>
        public override void LoadXML(XElement el)
        {
            this.baseLoadXML(el);

            // Type is assigned through the property, so loading restyles the controls.
            // XElement.Attribute returns null for a missing attribute, so Type, Description and
            // Rtf must all be present or .Value throws.
            this.Type = el.Attribute("Type").Value;
            _Description = el.Attribute("Description").Value;
            _rtf = el.Attribute("Rtf").Value;
            // Fallback used only when loading leaves the formatter type null or empty.
            if (String.IsNullOrEmpty(this._FormatterType))
            {
                this._FormatterType = "TextObject";
            }
        }
        #endregion

        #region 繪圖
        /// <summary>
        /// 繪圖
        /// </summary>
        /// <returns></returns>
        public override void DrawObject()
        {
            // 啟動畫圖中的描邊大小設定
            string s = _rtf;
            // Each pair of backslash characters is collapsed to one before the string is used as
            // XAML. _rtf must not be null, since Replace is called on it.
            s = s.Replace("\\\\", "\\");
            // An empty string leaves the box's current content in place.
            if (s != "")
            {
                rtf.Xaml = StringExtensions.MarginFilter(s);
            }

            rtf.BorderThickness = new Thickness(this._PixelSize, this._PixelSize, this._PixelSize, this._PixelSize);
            // The border colour and transparent background apply only for Type "TextObject"; for
            // "TextBlock" and "Sticky", the brushes set by the Type setter remain. The thickness
            // from _PixelSize always applies.
            if(Type == "TextObject") {
                rtf.BorderBrush = DrawingTool.ColorParser(this._ForeColor);
                rtf.Background = new SolidColorBrush(Colors.Transparent);
            }            

            // Afterwards, focus returns to the rich text box recorded in
            // PlayFunction.CalvaVo.FocusItemRTB, if any.
            if (PlayFunction.CalvaVo.FocusItemRTB != null)
                PlayFunction.CalvaVo.FocusItemRTB.Focus();
        }
        /// <summary>
        /// Only stores the width; it takes effect at the next DrawObject or DrawObject1.
        /// </summary>
        public override void SetBorderWidth(double w)
        {
            this._PixelSize = w;
        }

        public override void SetBorderStyle(string borderStyle)
        {
        }

        /// <summary>
        /// 設定文字邊匡顏色
        /// </summary>
        /// <param name="borderColor"></param>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            // Stored as an ARGB string. DrawObject1 applies it for every type, and DrawObject only
            // for Type "TextObject".
            this._ForeColor = DrawingTool.ToArgb(borderColor.Color).ToString();
        }
        /// <summary>
        /// 設定文字顏色
        /// </summary>
        /// <param name="textColor"></param>
        public void SetTextColor(SolidColorBrush textColor)
        {
            
            // The text styling methods change the current selection of rtf, not _rtf, so the
            // change is persisted only when SaveObject or Clone reads the live Xaml.
            rtf.Selection.ApplyPropertyValue(Inline.ForegroundProperty, textColor);
        }

        public void SetFontSize(double fontsize)
        {            
            rtf.Selection.ApplyPropertyValue(Inline.FontSizeProperty,fontsize);
        }

        public void SetFontFamily(System.Windows.Media.FontFamily fontFamily)
        {
            rtf.Selection.ApplyPropertyValue(Inline.FontFamilyProperty, fontFamily);
        }

        #endregion



        private void Rtf_GotFocus(object sender, EventArgs e)
        {
        }

        private void Rtf_LostFocus(object sender, EventArgs e)
        {
        }
        #region 存成 XML 格式
        /// <summary>
        /// Description:將物件存成XML
        /// </summary>
        public System.Xml.Linq.XElement SaveObject()
        {
            // Shared attributes come from SaveObjectBaseInfo; then Type, Rtf and Description are
            // written under the names LoadXML reads back. Description is defaulted to an empty
            // string first because XAttribute rejects a null value.
            XElement root = new XElement("WhiteboardObject");

            // 物件共用部份
            SaveObjectBaseInfo(root);

            // 物件不共用部份
            if (string.IsNullOrEmpty(_Description))
                _Description = "";

            root.Add(new XAttribute("ShapeStyle", "Rectangle"));
            root.Add(new XAttribute("Type", type));
            // The Rtf attribute comes from the live box content passed through
            // StringExtensions.MarginFilter, as on load, not from _rtf.
            string tf = StringExtensions.MarginFilter(rtf.Xaml.ToString());
            root.Add(new XAttribute("Rtf", tf));
            root.Add(new XAttribute("Description", _Description));

            return root;
        }
        #endregion
        #region Clone
        /// <summary>
        /// Copies fields into a fresh object and lets DrawObject1 load the content at zero size. It
        /// then sets position and size through the OBJ setters, which write both _BoundaryPoint and
        /// the controls.
        /// </summary>
        public WhiteboardObjectBase Clone()
        {
            Canvas c = new Canvas();
            TextObjectV2 clonedObj = new TextObjectV2();
            this.Clone(clonedObj);
            clonedObj.DrawObject1();
            clonedObj.OBJ_X = this.OBJ_X;
            clonedObj.OBJ_Y = this.OBJ_Y;
            clonedObj.OBJ_W = this.OBJ_W;
            clonedObj.OBJ_H = this.OBJ_H;
            return clonedObj;
        }

        public void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {
            // Copies only when the target is a TextObjectV2; any other argument is left untouched.
            TextObjectV2 clonedObj = whiteboardObjectBase as TextObjectV2;

            if (clonedObj != null)
            {
                this.CloneProperties(clonedObj);
                // Writes the type field directly, bypassing the Type setter, so the target keeps
                // the controls it already has while the bar is collapsed.
                clonedObj.type = this.type;
                clonedObj.DragingBar.Visibility = Visibility.Collapsed ;
                clonedObj._Description = this._Description;
                clonedObj._BackgroundImage = this._BackgroundImage;
                clonedObj._Comment = this._Comment;
                // _rtf is taken from this object's live box content rather than this._rtf, so
                // edits not yet saved are carried over.
                clonedObj._rtf = StringExtensions.MarginFilter(rtf.Xaml.ToString());
            }
        }

        //貼上用藉以解決大小,座標分歧問題
        public void DrawObject1()
        {
            // 啟動畫圖中的描邊大小設定
            string s = _rtf;
            // Loads content the same way as DrawObject, but the border brush from _ForeColor
            // applies for every Type. rtf is then sized 0×0, so the caller's OBJ_W and OBJ_H set
            // its final size.
            s = s.Replace("\\\\", "\\");
            if (s != "")
            {
                rtf.Xaml = StringExtensions.MarginFilter(s);
            }

            rtf.BorderThickness = new Thickness(this._PixelSize, this._PixelSize, this._PixelSize, this._PixelSize);            
            rtf.BorderBrush = DrawingTool.ColorParser(this._ForeColor);
            //外觀大小用0
            rtf.Width = 0;
            rtf.Height = 0;

            if (PlayFunction.CalvaVo.FocusItemRTB != null)
                PlayFunction.CalvaVo.FocusItemRTB.Focus();
        }
        #endregion

        #region 拖曳
        /// <summary>
        /// 拖曳移動
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public override void MoveTo(double x, double y)
        {
            // Goes through the OBJ_X/OBJ_Y setters, so _BoundaryPoint and _canvasBase move
            // together.
            OBJ_X = x;
            OBJ_Y = y;
        }
        #endregion
        #region 取得交集物件
        /// <summary>
        /// 取得交集物件
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            // Returns this object when its stored rectangle overlaps r, and null otherwise.
            // Intersect replaces myRect with Rect.Empty when the two do not overlap.
            Rect myRect = new Rect();
            myRect.Width = _BoundaryPoint.Width;
            myRect.Height = _BoundaryPoint.Height;
            myRect.X = _BoundaryPoint.X;
            myRect.Y = _BoundaryPoint.Y;
            myRect.Intersect(r);
            if (!myRect.IsEmpty)
                return this;
            else
                return null;
        }
        #endregion
        ///<summary>
        ///切換選取畫筆
        ///</summary>
        public void SwitchSelectedStyle(bool isSelected) { }

    }
}
