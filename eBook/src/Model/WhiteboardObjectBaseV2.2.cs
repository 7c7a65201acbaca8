/*
 * Abstract WPF Canvas base for whiteboard objects placed on book pages. It lets the user drag an
 * object or resize it from its edges, moves the object between the left page, the right page, an
 * overlay canvas that spans both pages and a temporary move canvas, and reacts to the static
 * page-turn and mode events on PlayFunction. A press records start state and chooses move or
 * resize. Moves then shift the object or call the virtual Resizing, and the release clamps the
 * object and picks its new parent. The constructor subscribes to static events, so Delete must be
 * called to detach a discarded object. Common attributes are written by SaveObjectBaseInfo and
 * read back by baseLoadXML.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using System.Globalization;
using eBook;
using eBook.Utility;
using System.Collections.Generic;

namespace eBook.Model
{
    /// <summary>
    /// 物件基本元素型態
    /// </summary>
    public abstract class WhiteboardObjectBaseV2 : Canvas
    {
        #region Definition

        public EventHandler GetPriorityEvent;

        public EventHandler DirtyEvent;

        /// <summary>
        /// 類別
        /// </summary>
        protected String _FormatterType;

        /// <summary>
        /// Written as the "Identifier" attribute by SaveObjectBaseInfo and read back by
        /// baseLoadXML.
        /// </summary>
        protected String _Identifier;

        /// <summary>
        /// 填滿顏色
        /// </summary>
        protected String _BackColor;

        /// <summary>
        /// 範圍
        /// </summary>
        protected Rect _BoundaryPoint;

        /// <summary>
        /// 顏色
        /// </summary>
        protected String _ForeColor;

        /// <summary>
        /// Only Width and Height are persisted; X and Y come back as 0 after a load. GetParentSize
        /// replaces a NaN width or height with play-control sizes.
        /// </summary>
        protected Rect _InitialTargetSize;

        /// <summary>
        /// 物件名稱
        /// </summary>
        protected String _Name;

        /// <summary>
        /// Persisted as the "PixelSize" attribute; nothing in this class reads it otherwise.
        /// </summary>
        protected Double _PixelSize;

        /// <summary>
        /// 縮放比例
        /// </summary>
        protected Point _Scale;

        /// <summary>
        /// 選取狀態
        /// </summary>
        protected String _IsSelected;

        /// <summary>
        /// LayerIndex and OrderIndex are stored and persisted here; ordering by them happens
        /// outside this class.
        /// </summary>
        protected Int32 _LayerIndex;

        protected Int32 _OrderIndex;

        /// <summary>
        /// 是否顯示在passive後可顯示
        /// </summary>
        protected String _Visible;

        /// <summary>
        /// 投影片目前寬度
        /// </summary>
        protected Double _ParentWidth;

        /// <summary>
        /// 投影片目前高度
        /// </summary>
        protected Double _ParentHeight;

        /// <summary>
        /// 目前目錄頁/切片頁的原始x座標 此變數會因投影片比例變動而改變
        /// </summary>
        protected Double _ParentX;

        /// <summary>
        /// 目前目錄頁/切片頁的原始y座標 此變數會因投影片比例變動而改變
        /// </summary>
        protected Double _ParentY;

        /// <summary>
        /// Backing field for IsUserDrawing, whose setter also rewrites all four capability flags
        /// below.
        /// </summary>
        protected Boolean _IsUserDrawing = false;
        /// <summary>
        /// Starts at 1 and changes only through CompareField or SetCompareField.
        /// </summary>
        protected Int32 _CompareField = 1;
        /// <summary>
        /// True while the object belongs on the overlay canvas spanning both pages. Every
        /// page-event handler below acts only when it is set, and it is persisted as "isOverPage".
        /// </summary>
        public Boolean isOverPage = false;

        //是否可以移動
        protected Boolean _IsSizeable = true;
        /// <summary>
        /// The three mouse handlers return at once unless IsMoveable, IsSizeable and IsChangeable
        /// are all true. IsEraseable is not part of that gate.
        /// </summary>
        protected Boolean _IsMoveable = true;
        protected Boolean _IsEraseable = true;
        protected Boolean _IsChangeable = true;

        //滑過時的顏色
        protected Color _BackupgroundColorWhenEnter = Colors.Yellow;

        /// <summary>
        /// Public backing field of IsDirty, so it can be set directly as well as through the
        /// property.
        /// </summary>
        public Boolean _isDirty = false;

        /// <summary>
        /// 橡皮擦擦到的座標
        /// </summary>
        protected Double Clicked_X;

        /// <summary>
        /// 橡皮擦擦到的座標
        /// </summary>
        protected Double Clicked_Y;
        
        /// <summary>
        /// 給程式用來判斷物件類型
        /// </summary>
        protected string _sliceType;

        /// <summary>
        /// Backing fields for the virtual ClickedX and ClickedY properties.
        /// </summary>
        private Double clickedX;
        private Double clickedY;

        #endregion

        #region Properties

        /// <summary>
        /// 類別
        /// </summary>
        public String FormatterType
        {
            // The FormatterType string is compared in the mouse handlers. "LineObject" and
            // "ArrowLineObject" choose a different resize anchor, "BrushObject" and
            // "LineNoteObject" trigger SavePoint, and "AttachmentObject" triggers SaveOriginSize.
            get
            {
                return _FormatterType;
            }
            set
            {
                _FormatterType = value;
            }
        }

        public String Identifier
        {
            get
            {
                return _Identifier;
            }
            set
            {
                _Identifier = value;
            }
        }

        /// <summary>
        /// 填滿顏色
        /// </summary>
        public String BackColor
        {
            get
            {
                return _BackColor;
            }
            set
            {
                _BackColor = value;
            }
        }

        /// <summary>
        /// 範圍
        /// </summary>
        public Rect BoundaryPoint
        {
            // Builds a new Rect from OBJ_X, OBJ_Y, OBJ_W and OBJ_H on each read, so it reflects
            // the live Canvas.Left/Top and Width/Height. Setting it writes all four back through
            // the virtual OBJ_ properties.
            get { return new Rect { Width = this.OBJ_W, Height = this.OBJ_H, X = this.OBJ_X, Y = this.OBJ_Y }; }
            set
            {
                Rect r = (Rect)value;
                this.OBJ_W = r.Width;
                this.OBJ_H = r.Height;
                this.OBJ_X = r.X;
                this.OBJ_Y = r.Y;
            }
        }

        /// <summary>
        /// 顏色
        /// </summary>
        public String ForeColor
        {
            get
            {
                return _ForeColor;
            }
            set
            {
                _ForeColor = value;
            }
        }

        public Rect InitialTargetSize
        {
            get
            {
                return _InitialTargetSize;
            }
            set
            {
                _InitialTargetSize = value;
            }
        }

        /// <summary>
        /// 物件名稱
        /// </summary>
        public String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        public Double PixelSize
        {
            get
            {
                return _PixelSize;
            }
            set
            {
                _PixelSize = value;
            }
        }

        /// <summary>
        /// 縮放比例
        /// </summary>
        public Point Scale
        {
            // Only stored and persisted as "Scale.X" and "Scale.Y"; the render transforms here do
            // not read it.
            get
            {
                return _Scale;
            }
            set
            {
                _Scale = value;
            }
        }

        /// <summary>
        /// 選取狀態
        /// </summary>
        public String IsSelected
        {
            // A string, not a Boolean; it is saved and loaded verbatim as the "IsSelected"
            // attribute.
            get
            {
                return _IsSelected;
            }
            set
            {
                _IsSelected = value;
            }
        }

        public Int32 LayerIndex
        {
            get
            {
                return _LayerIndex;
            }
            set
            {
                _LayerIndex = value;
            }
        }

        public Int32 OrderIndex
        {
            get
            {
                return _OrderIndex;
            }
            set
            {
                _OrderIndex = value;
            }
        }

        /// <summary>
        /// 是否顯示在passive後可顯示
        /// </summary>
        public String Visible
        {
            // A string saved and loaded verbatim as the "Visible" attribute; it does not touch the
            // WPF Visibility property.
            get
            {
                return _Visible;
            }
            set
            {
                _Visible = value;
            }
        }

        /// <summary>
        /// Reads the attached Canvas.Left value, which is NaN until set, so a new object reports
        /// NaN here until a load or a move assigns it.
        /// </summary>
        public virtual Double OBJ_X
        {
            get
            {
                return (Double)this.GetValue(Canvas.LeftProperty);
            }
            set
            {
                this.SetValue(Canvas.LeftProperty, value);
            }
        }

        /// <summary>
        /// Reads the attached Canvas.Top value, which is NaN until set, as with OBJ_X.
        /// </summary>
        public virtual Double OBJ_Y
        {
            get
            {
                return (Double)this.GetValue(Canvas.TopProperty);
            }
            set
            {
                this.SetValue(Canvas.TopProperty, value);
            }
        }

        /// <summary>
        /// Maps to FrameworkElement.Width, NaN when unset. Subclasses may override these four
        /// properties, and BoundaryPoint, GetUnion and the XML methods all go through them.
        /// </summary>
        public virtual Double OBJ_W
        {
            get
            {
                return this.Width;
            }
            set
            {
                this.Width = value;
            }
        }

        public virtual Double OBJ_H
        {
            get
            {
                return this.Height;
            }
            set
            {
                this.Height = value;
            }
        }

        /// <summary>
        /// Virtual pair backed by private fields; the base class stores the values but does not use
        /// them in hit logic.
        /// </summary>
        public virtual Double ClickedX
        {
            get { return clickedX; }
            set { clickedX = value; }
        }

        public virtual Double ClickedY
        {
            get { return clickedY; }
            set { clickedY = value; }
        }

        #endregion

        /// <summary>
        /// Width in pixels of the edge band that counts as a resize grip. On a 100×50 object a
        /// pointer at y ≤ 10 is on the top edge and one at y ≥ 40 is on the bottom edge.
        /// </summary>
        private Int32 mouseReange = 10;
        /// <summary>
        /// Set by hovering in MouseMove while the mouse is not captured. It is read on press to
        /// choose resize over move, and during the drag to tell Resizing which edge is being
        /// pulled.
        /// </summary>
        private PositionCorner posCorner = PositionCorner.None;
        /// <summary>
        /// Installed as RenderTransform in the constructor, holding st2. A double-page drag
        /// replaces RenderTransform for its duration and restores the saved transform on release.
        /// </summary>
        public TransformGroup tg = new TransformGroup();
        /// <summary>
        /// Its ScaleX and ScaleY scale the grab offset on release, and a ScaleX other than 1 makes
        /// the release logic treat the object's origin as its right edge.
        /// </summary>
        public ScaleTransform st = new ScaleTransform();
        public ScaleTransform st2 = new ScaleTransform();

        public virtual void Initial()
        {
            GetParentSize();
        }

        /// <summary>
        /// MutualObject基礎物件
        /// </summary>
        public WhiteboardObjectBaseV2()
        {
            // A transparent brush instead of no background makes the whole canvas area
            // hit-testable, so mouse events also fire over its empty parts.
            this.Background = new SolidColorBrush(Colors.Transparent);

            // Press, move and release handlers form one drag cycle that shares the fields declared
            // further down.
            this.MouseLeftButtonDown += new MouseButtonEventHandler(WhiteboardObjectBase_MouseLeftButtonDown);
            this.MouseMove += new MouseEventHandler(WhiteboardObjectBase_MouseMove);
            this.MouseLeftButtonUp += new MouseButtonEventHandler(WhiteboardObjectBase_MouseLeftButtonUp);

            // These static subscriptions keep the object referenced from PlayFunction until Delete
            // removes them. PlayFunction.CalvaVo and its flipContent.book must already exist when
            // an object is constructed, since they are dereferenced here.
            PlayFunction.JumpPage += new EventHandler(jumpPage);
            PlayFunction.OnBookPagesTurnStart += new EventHandler(PagesAnimationStart);
            PlayFunction.CalvaVo.flipContent.book.OnBookPagesAnimationCompleted += new EventHandler(PagesAnimationCompleted);
            PlayFunction.OnBookSheetIndexChanged += new EventHandler(BookSheetIndexChanged);
            PlayFunction.CalvaVo.DoublePageInit += new EventHandler(DoublePageInit);
            // SinglePageInit and OnBookSave both route to AddToLeftPage, taking overlay objects
            // back onto their left page.
            PlayFunction.CalvaVo.SinglePageInit += new EventHandler(AddToLeftPage);
            PlayFunction.CalvaVo.ExamModeInit += new EventHandler(ExamModeInit);
            PlayFunction.OnBookSave += new EventHandler(AddToLeftPage);

            // st2 sits inside tg, and tg becomes the render transform, so later changes to st2
            // apply without reassigning RenderTransform.
            this.tg.Children.Add(this.st2);
            this.RenderTransform = this.tg;
        }

        /// <summary>
        /// Pairs with PagesAnimationStart. Once the flip animation ends in Presentation2 mode, an
        /// overlay object still sitting on a page canvas is lifted back onto the overlay, if its
        /// sheet is current.
        /// </summary>
        private void PagesAnimationCompleted(Object sender, EventArgs e)
        {
            if (PlayFunction.OpMode == OperationMode.Presentation2 && isOverPage && this.Parent is DefaultMotherboard && this.SheetOwner == PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex)
            {
                (this.Parent as Canvas).Children.Remove(this);
                PlayFunction.CalvaVo.OverPageCanvas.Children.Add(this);
            }
        }

        /// <summary>
        /// Restores visibility after ExamModeInit collapsed the object. It lifts overlay objects of
        /// the current spread onto the overlay canvas, pairing spreads by integer division: sheet
        /// indexes 3 and 4 both give (index + 1) / 2 = 2.
        /// </summary>
        private void DoublePageInit(Object sender, EventArgs e)
        {
            this.Visibility = Visibility.Visible;
            if (isOverPage && this.SheetOwner == (PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex + 1) / 2)
            {
                // From the left page the object keeps its Left/Top. From the right page it is
                // first set to LpageLocation, so the code treats overlay coordinates as left-page
                // coordinates.
                if (this.LPage.Children.Contains(this))
                {
                    (this.Parent as Canvas).Children.Remove(this);
                    PlayFunction.CalvaVo.OverPageCanvas.Children.Add(this);
                }
                else if (this.RPage.Children.Contains(this))
                {
                    (this.Parent as Canvas).Children.Remove(this);

                    this.SetValue(Canvas.TopProperty, LpageLocation.Y);
                    this.SetValue(Canvas.LeftProperty, LpageLocation.X);
                    PlayFunction.CalvaVo.OverPageCanvas.Children.Add(this);
                }
            }
        }

        /// <summary>
        /// Event adapter: shows the object again before the same move that the public overload
        /// performs.
        /// </summary>
        private void AddToLeftPage(Object sender, EventArgs e)
        {
            this.Visibility = Visibility.Visible;
            AddToLeftPage();
        }

        /// <summary>
        /// Acts only on an overlay object currently parented by OverPageCanvas. It is moved onto
        /// LPage without changing Left/Top, so it keeps its overlay position in left-page terms.
        /// </summary>
        public void AddToLeftPage()
        {
            if (isOverPage && ((DependencyObject)this.Parent).Equals(PlayFunction.CalvaVo.OverPageCanvas))
            {
                Int32 location = SheetOwner * 2 - 1;

                (this.Parent as Canvas).Children.Remove(this);
                this.LPage.Children.Add(this);
            }
        }

        /// <summary>
        /// Hides the object; DoublePageInit and SinglePageInit make it visible again.
        /// </summary>
        private void ExamModeInit(Object sender, EventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// After a page jump in Presentation2 mode, an overlay object whose sheet is not the
        /// current one is moved off its parent onto its own left page.
        /// </summary>
        private void jumpPage(Object sender, EventArgs e)
        {
            if (isOverPage)
            {
                if (PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    if (SheetOwner != PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex)
                    {
                        (this.Parent as Canvas).Children.Remove(this);
                        LPage.Children.Add(this);
                    }
                }
            }
        }

        /// <summary>
        /// Before a turn animation starts in Presentation2 mode, the current sheet's overlay object
        /// is moved onto LPage. PagesAnimationCompleted then lifts it back once the animation ends.
        /// </summary>
        private void PagesAnimationStart(Object sender, EventArgs e)
        {
            if (isOverPage)
            {
                if (PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    if (SheetOwner == PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex)
                    {
                        (this.Parent as Canvas).Children.Remove(this);
                        LPage.Children.Add(this);
                    }
                }
            }
        }

        /// <summary>
        /// Re-homes overlay objects when the sheet index changes. Presentation2 mode uses sheet
        /// indexes directly, while other modes compare page indexes SheetOwner × 2 − 1 and
        /// SheetOwner × 2.
        /// </summary>
        private void BookSheetIndexChanged(Object sender, EventArgs e)
        {
            if (isOverPage)
            {
                // In Presentation2 mode the current sheet's object goes to the overlay and every
                // other sheet's object goes to its left page.
                if (PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    if (SheetOwner == PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex)
                    {
                        (this.Parent as Canvas).Children.Remove(this);
                        PlayFunction.CalvaVo.OverPageCanvas.Children.Add(this);
                    }
                    else
                    {
                        (this.Parent as Canvas).Children.Remove(this);
                        LPage.Children.Add(this);
                    }
                }
                else 
                {
                    // With SheetOwner 3, index 5 places the object on the left page at
                    // LpageLocation and index 6 on the right page at RpageLocation. Other indexes
                    // leave it where it is.
                    if (SheetOwner * 2 - 1 == PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex)
                    {
                        // Left/Top is set before reparenting so the object arrives already in the
                        // target page's coordinates.
                        this.SetValue(Canvas.TopProperty, LpageLocation.Y);
                        this.SetValue(Canvas.LeftProperty, LpageLocation.X);
                        (this.Parent as Canvas).Children.Remove(this);
                        LPage.Children.Add(this);
                    }

                    else if (SheetOwner * 2 == PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex)
                    {
                        this.SetValue(Canvas.TopProperty, RpageLocation.Y);
                        this.SetValue(Canvas.LeftProperty, RpageLocation.X);
                        (this.Parent as Canvas).Children.Remove(this);

                        RPage.Children.Add(this);
                    }
                }
            }
        }

        /// <summary>
        /// While captured, the handler moves the object or calls Resizing. When not captured, it
        /// only tracks which edge the pointer is over and sets the matching cursor.
        /// </summary>
        private void WhiteboardObjectBase_MouseMove(object sender, MouseEventArgs e)
        {
            if (!this.IsMoveable || !this.IsSizeable || !this.IsChangeable)
                return;

            if (PlayFunction.DrawingType != DrawingType.None)
                return;

            // mouseCapture is set by a press in ObjectSelecting state and cleared on release.
            if (mouseCapture)
            {
                if (posCorner == PositionCorner.None)
                {
                    // The shift is the pointer delta since the last event, in parent coordinates.
                    // With the last point at (100, 50) and the current one at (104, 47), the
                    // object moves by +4 and −3.
                    if (PlayFunction.OpMode == OperationMode.Presentation)
                    {
                        //正常模式，雙底板
                        Double ay = e.GetPosition(this.Parent as UIElement).Y - mouseMove.Y;
                        Double ax = e.GetPosition(this.Parent as UIElement).X - mouseMove.X;

                        Double y = ay + (Double)this.GetValue(Canvas.TopProperty);
                        Double x = ax + (Double)this.GetValue(Canvas.LeftProperty);
                        this.SetValue(Canvas.TopProperty, y);
                        this.SetValue(Canvas.LeftProperty, x);

                        // Updating mouseMove after each step keeps the next delta incremental, not
                        // measured from the press point.
                        mouseMove = e.GetPosition(this.Parent as UIElement);

                    }
                    else if (PlayFunction.OpMode == OperationMode.Presentation2)
                    {
                        //地板模式，單底板
                        Double ay = e.GetPosition(this.Parent as Canvas).Y - mouseMove.Y;
                        Double ax = e.GetPosition(this.Parent as Canvas).X - mouseMove.X;

                        Double y = ay + (Double)this.GetValue(Canvas.TopProperty);
                        Double x = ax + (Double)this.GetValue(Canvas.LeftProperty);

                        this.SetValue(Canvas.TopProperty, y);
                        this.SetValue(Canvas.LeftProperty, x);

                        mouseMove = e.GetPosition(this.Parent as Canvas);
                    }
                    // Refreshes LpageLocation and RpageLocation after every step, so page events
                    // that reposition the object use its latest position.
                    this.setLocation();
                }
                else
                {
                    // Line objects resize against originArrowPoint, the far corner of their
                    // transformed box at press time. Other objects resize against the press point.
                    if (_FormatterType == "LineObject" || _FormatterType == "ArrowLineObject")
                    {
                        Resizing(originArrowPoint, e.GetPosition(this.Parent as UIElement), posCorner, originW, originH);                        
                    }
                    else
                    {
                        Resizing(mouseDown, e.GetPosition(this.Parent as UIElement), posCorner, originW, originH);
                    }
                    this.setLocation();
                }
            }
            else
            {
                // Hover test in the object's own coordinates, where (0, 0) is its top-left corner.
                Point p = e.GetPosition(this);
                // Top is tested before bottom, so on a short object both bands overlap and top
                // wins. With a height of 15, y = 8 satisfies both tests, but only top is set.
                if (p.Y <= mouseReange)
                {
                    top = true;
                    bottom = false;
                }
                else if (p.Y >= (this.OBJ_H - mouseReange))
                {
                    top = false;
                    bottom = true;
                }
                else
                {
                    top = false;
                    bottom = false;
                }

                // Left is tested before right, in the same way as the vertical test.
                if (p.X <= mouseReange)
                {
                    left = true;
                    right = false;
                }
                else if (p.X >= (this.OBJ_W - mouseReange))
                {
                    right = true;
                    left = false;
                }
                else
                {
                    left = false;
                    right = false;
                }

                // Corners are tested before single edges. Left-top and right-down get the NW–SE
                // cursor, and the other two corners get NE–SW.
                if (top && left)
                {
                    posCorner = PositionCorner.LeftTop;
                    this.Cursor = Cursors.SizeNWSE;
                }
                else if (left && bottom)
                {
                    posCorner = PositionCorner.LeftDown;
                    this.Cursor = Cursors.SizeNESW;
                }
                else if (right && top)
                {
                    posCorner = PositionCorner.RightTop;
                    this.Cursor = Cursors.SizeNESW;
                }
                else if (right && bottom)
                {
                    posCorner = PositionCorner.RightDown;
                    this.Cursor = Cursors.SizeNWSE;
                }
                else if (left)
                {
                    posCorner = PositionCorner.Left;
                    this.Cursor = Cursors.SizeWE;
                }
                else if (right)
                {
                    posCorner = PositionCorner.Right;
                    this.Cursor = Cursors.SizeWE;
                }
                else if (top)
                {
                    posCorner = PositionCorner.Top;
                    this.Cursor = Cursors.SizeNS;
                }
                else if (bottom)
                {
                    posCorner = PositionCorner.Bottom;
                    this.Cursor = Cursors.SizeNS;
                }
                else
                {
                    // Away from every edge, posCorner None makes the next press start a move
                    // instead of a resize.
                    posCorner = PositionCorner.None;
                    this.Cursor = Cursors.Arrow;
                }
            }
        }

        /// <summary>
        /// Far corner of the object at press time: (OBJ_X, OBJ_Y) plus its transformed size. At
        /// (100, 50) with a size of 80×40 and an identity transform it is (180, 90).
        /// </summary>
        Point originArrowPoint = new Point();
        /// <summary>
        /// Press point in the object's own coordinates. On release it is subtracted from the
        /// pointer, so the object lands with the same grab offset.
        /// </summary>
        Point mouseDown2 = new Point();
        /// <summary>
        /// Press point in the parent's coordinates, passed to Resizing as the fixed reference of a
        /// non-line resize.
        /// </summary>
        Point mouseDown = new Point();
        /// <summary>
        /// Last pointer position seen, in the current parent's coordinates.
        /// </summary>
        Point mouseMove = new Point();
        Boolean mouseCapture = false;
        /// <summary>
        /// Set only for a Presentation2 drag between pages, and it chooses the reparenting path in
        /// the release handler.
        /// </summary>
        Boolean isDoublePageMoveing = false;
        /// <summary>
        /// Set for a plain move inside one parent, and it chooses the clamp-to-parent path on
        /// release.
        /// </summary>
        Boolean isMoveing = false;
        Boolean isEraseing = false;
        Boolean top = false;
        Boolean bottom = false;
        Boolean left = false;
        Boolean right = false;
        /// <summary>
        /// Size at press time, passed to Resizing on every move, so resizing is computed from the
        /// start size and not accumulated.
        /// </summary>
        Double originW = 0;
        Double originH = 0;
        /// <summary>
        /// RenderTransform before a double-page drag, restored on release.
        /// </summary>
        Transform originTranform;

        /// <summary>
        /// Page canvases of this object's sheet, set by InitialLeftRightMotherBoard. Either may be
        /// null on the first or last sheet.
        /// </summary>
        public Canvas LPage;
        public Canvas RPage;

        /// <summary>
        /// The object's position in left-page and right-page coordinates. The two differ in X by a
        /// page width and are kept up to date by setLocation and InitialLocation.
        /// </summary>
        public Point LpageLocation = new Point();
        public Point RpageLocation = new Point();

        /// <summary>
        /// Treats the current Left/Top as left-page coordinates and derives the right-page position
        /// from it. With X = 700 and a left page 600 wide, RpageLocation.X becomes 100.
        /// </summary>
        public void InitialLocation()
        {
            try
            {
                this.LpageLocation.X = this.OBJ_X;
                this.LpageLocation.Y = this.OBJ_Y;
                // Point is a struct, so this copies the value. If LPage is null, the next line
                // throws into the catch and RpageLocation is left equal to LpageLocation.
                RpageLocation = LpageLocation;
                RpageLocation.X -= LPage.Width;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Measures the object's origin against each page and keeps whichever readings count as
        /// valid. A missing reading is rebuilt from the other by shifting X by a page width.
        /// </summary>
        public void setLocation()
        {
            Point Lpoint = new Point();
            Point Rpoint = new Point();
            Lpoint = PlayFunction.UILocation(LPage, this);
            Rpoint = PlayFunction.UILocation(RPage, this);

            // A reading equal to (32768, 32768), or with both coordinates below −2000 or both
            // above 2000, counts as out.
            Boolean isLpointOut = Lpoint.Equals(new Point(32768, 32768)) || (Lpoint.X < -2000 && Lpoint.Y < -2000) || (Lpoint.X > 2000 && Lpoint.Y > 2000);
            Boolean isRpointOut = Rpoint.Equals(new Point(32768, 32768)) || (Rpoint.X < -2000 && Rpoint.Y < -2000) || (Rpoint.X > 2000 && Rpoint.Y > 2000);

            if (!isLpointOut && !isRpointOut)
            {
                this.LpageLocation = Lpoint;
                this.RpageLocation = Rpoint;
            }
            else if (isLpointOut)
            {
                this.RpageLocation = Rpoint;
                LpageLocation = RpageLocation;
                LpageLocation.X += RPage.Width;
            }
            else
            {
                this.LpageLocation = Lpoint;
                RpageLocation = LpageLocation;
                RpageLocation.X -= LPage.Width;
            }

        }

        /// <summary>
        /// Ends a drag under the same gates as the press. It marks the event handled, releases
        /// capture and then either reparents after a page-spanning drag or clamps a plain move to
        /// its parent.
        /// </summary>
        private void WhiteboardObjectBase_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            if (!this.IsMoveable || !this.IsSizeable || !this.IsChangeable)
                return;

            if (PlayFunction.DrawingType != DrawingType.None)
                return;

            e.Handled = true;
            this.ReleaseMouseCapture();
            this.mouseCapture = false;

            if (isDoublePageMoveing)
            {
                isDoublePageMoveing = false;

                // Both pages and the object are measured in CanvasBase coordinates. p2.X, the left
                // edge of the right page, is the split line for the decision below.
                Point p = PlayFunction.UILocation(PlayFunction.CalvaVo.CanvasBase, LPage);
                Point p2 = PlayFunction.UILocation(PlayFunction.CalvaVo.CanvasBase, RPage);
                Point objP = PlayFunction.UILocation(PlayFunction.CalvaVo.CanvasBase, this);
                Point L_mouseP = e.GetPosition(LPage);
                Point R_mouseP = e.GetPosition(RPage);

                (this.Parent as Canvas).Children.Remove(this);

                // On-screen extent of the object through the temporary transform, which includes
                // the page's scale transforms added on press.
                Point tmpP = new Point(this.Width, this.Height);
                tmpP = this.RenderTransform.Transform(tmpP);

                Point mouseDown_2 = this.mouseDown2;
                mouseDown_2 = this.originTranform.Inverse.Transform(mouseDown_2);

                Double xLeftPoint, xRightPoint;

                // The ScaleX test decides which end of the measured box is the left edge. With
                // objP.X = 500 and tmpP.X = −120 in the else branch, left is 380 and right is 500.
                if(st.ScaleX == 1)
                {
                    xLeftPoint = objP.X;
                    xRightPoint = xLeftPoint;
                    xRightPoint += tmpP.X;
                }
                else
                {
                    xRightPoint = objP.X;
                    xLeftPoint = xRightPoint;
                    xLeftPoint += tmpP.X;
                }

                // An object that straddles the split line goes to the overlay canvas and is marked
                // isOverPage.
                if (xLeftPoint < p2.X && xRightPoint > p2.X)
                {
                    isOverPage = true;
                    // Pointer position minus the scaled grab offset gives the new top-left on the
                    // overlay.
                    Point p_T = e.GetPosition(PlayFunction.CalvaVo.OverPageCanvas);

                    p_T.X -= mouseDown2.X * st.ScaleX;
                    p_T.Y -= mouseDown2.Y * st.ScaleY;

                    this.SetValue(Canvas.LeftProperty, p_T.X);

                    // X is clamped to the combined width of both pages. With two pages 600 wide
                    // and an object 100 wide, 1150 becomes 1100 and −20 becomes 0.
                    if (p_T.X < 0)
                        this.SetValue(Canvas.LeftProperty, (Double)0);
                    else if (p_T.X + this.Width > LPage.Width + RPage.Width)
                        this.SetValue(Canvas.LeftProperty, LPage.Width + RPage.Width - this.Width);
                    else
                        this.SetValue(Canvas.LeftProperty, p_T.X);


                    if (p_T.Y < 0)
                        this.SetValue(Canvas.TopProperty, 0.0);
                    else if (p_T.Y + this.Height > LPage.Height)
                        this.SetValue(Canvas.TopProperty, RPage.Height - this.Height);
                    else
                        this.SetValue(Canvas.TopProperty, p_T.Y);

                    PlayFunction.CalvaVo.OverPageCanvas.Children.Add(this);
                }
                else if (xLeftPoint < p2.X)
                {
                    isOverPage = false;

                    L_mouseP.X -= mouseDown2.X * st.ScaleX;
                    L_mouseP.Y -= mouseDown2.Y * st.ScaleY;

                    if (L_mouseP.X < 0)
                        this.SetValue(Canvas.LeftProperty, (Double)0);
                    else
                        this.SetValue(Canvas.LeftProperty, L_mouseP.X);
                    
                    // Y is clamped to at least 0 and so that the bottom stays within the left
                    // page's height.
                    if (L_mouseP.Y < 0)
                        this.SetValue(Canvas.TopProperty, 0.0);
                    else if (L_mouseP.Y + this.Height > LPage.Height)
                        this.SetValue(Canvas.TopProperty, LPage.Height - this.Height);
                    else
                        this.SetValue(Canvas.TopProperty, L_mouseP.Y);

                    LPage.Children.Add(this);
                }
                else
                {
                    isOverPage = false;
                    R_mouseP.X -= mouseDown2.X * st.ScaleX;
                    R_mouseP.Y -= mouseDown2.Y * st.ScaleY;

                    if (R_mouseP.X + this.Width > RPage.Width)
                        this.SetValue(Canvas.LeftProperty, RPage.Width - this.Width);
                    else
                        this.SetValue(Canvas.LeftProperty, R_mouseP.X);

                    if (R_mouseP.Y < 0)
                        this.SetValue(Canvas.TopProperty, 0.0);
                    else if (R_mouseP.Y + this.Height > LPage.Height)
                        this.SetValue(Canvas.TopProperty, RPage.Height - this.Height);
                    else
                        this.SetValue(Canvas.TopProperty, R_mouseP.Y);

                    RPage.Children.Add(this);
                }

                // Restores the pre-drag transform, dropping the copied page scales now that the
                // new parent page applies its own.
                this.RenderTransform = this.originTranform;

            }
            else if (isMoveing)
            {
                isMoveing = false;

                Double x = (Double)this.GetValue(Canvas.LeftProperty);
                if (x < 0)
                    this.SetValue(Canvas.LeftProperty, (Double)0);
                else if (x + this.Width > (this.Parent as Canvas).Width)
                    this.SetValue(Canvas.LeftProperty, (this.Parent as Canvas).Width - this.Width);

                Double y = (Double)this.GetValue(Canvas.TopProperty);
                if (y < 0)
                    this.SetValue(Canvas.TopProperty, (Double)0);
                else if (y + this.Height > (this.Parent as Canvas).Height)
                    this.SetValue(Canvas.TopProperty, (this.Parent as Canvas).Height - this.Height);
            }
        }

        /// <summary>
        /// In Fill and Paint modes a press only selects the object and calls the matching hook. The
        /// capability gates do not apply there, and the event is not marked handled.
        /// </summary>
        private void WhiteboardObjectBase_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
           if (PlayFunction.DrawingType == DrawingType.Fill)
           {
               PlayFunction.SelectedObject = this;
               Fill();
           }
           else if( PlayFunction.DrawingType == DrawingType.Paint)
           {
               PlayFunction.SelectedObject = this;
               Paint();
           }
           else
           {
               if (!this.IsMoveable || !this.IsSizeable || !this.IsChangeable)
                   return;

               if (PlayFunction.DrawingType != DrawingType.None)
                   return;

               e.Handled = true;
               PlayFunction.SelectedObject = this;

               // The press point, the far corner and the start size are recorded before any drag
               // mode is chosen, because both move and resize read them.
               this.mouseDown = e.GetPosition(this.Parent as UIElement);


               Point p = new Point(OBJ_X, OBJ_Y);
               Point p2 = new Point(OBJ_W, OBJ_H);
               // The object's size is mapped through its current RenderTransform, so a flipped or
               // scaled object gets its visual far corner.
               p2 = this.RenderTransform.Transform(new Point(OBJ_W, OBJ_H));

               // Subclass hooks capture their pre-drag state before the drag starts changing it.
               if (this._FormatterType == "BrushObject" || this._FormatterType == "LineNoteObject")
                   this.SavePoint();
               else if (this._FormatterType == "AttachmentObject")
                   this.SaveOriginSize();

               originArrowPoint.X = p.X + p2.X;
               originArrowPoint.Y = p.Y + p2.Y;
                    
               originW = OBJ_W;
               originH = OBJ_H;

               // Outside ObjectSelecting state the press still selects the object and is marked
               // handled, but it never captures the mouse, so nothing moves.
               if (PlayFunction.ScreenOpState == ScreenOpState.ObjectSelecting)
               {
                   this.CaptureMouse();
                   this.mouseCapture = true;

                   // Pressing inside the edge bands, where posCorner is not None, leaves both move
                   // flags false, so the drag becomes a resize.
                   if (posCorner == PositionCorner.None)
                   {
                       // A drag between pages needs both pages to exist, the object to sit on a
                       // page canvas or on the overlay, and Presentation2 mode.
                       if (this.LPage != null && this.RPage != null && (this.Parent is DefaultMotherboard || ((DependencyObject)this.Parent).Equals(PlayFunction.CalvaVo.OverPageCanvas)) && PlayFunction.OpMode == OperationMode.Presentation2)
                       {
                           this.isDoublePageMoveing = true;

                           // Measured before reparenting. The value is then set as Left/Top on
                           // ObjectMove, so the code treats ObjectMove coordinates as CanvasBase
                           // coordinates.
                           Point p_Cur = UILocation(PlayFunction.CalvaVo.CanvasBase, this);

                           this.mouseDown2 = e.GetPosition(this);

                           // Only ScaleTransform children of the parent's TransformGroup are
                           // copied. If the parent's RenderTransform is not a TransformGroup, tfg
                           // is null and the object keeps its own transform.
                           TransformGroup tfg = (this.Parent as Canvas).RenderTransform as TransformGroup;
                           TransformGroup tfg2 = new TransformGroup();

                           // Saved so the release handler can put the original transform back.
                           this.originTranform = this.RenderTransform;
                           tfg2.Children.Add(this.originTranform);

                           if(tfg != null)
                           {
                               foreach (Transform tf in tfg.Children)
                               {
                                   if (tf is ScaleTransform)
                                   {
                                       tfg2.Children.Add(tf);
                                   }
                               }

                               this.RenderTransform = tfg2;
                           }

                           (this.Parent as Canvas).Children.Remove(this);


                           // While dragging, the object lives on the ObjectMove canvas instead of
                           // a page, so it can cross from one page to the other.
                           PlayFunction.CalvaVo.ObjectMove.Children.Add(this);

                           // Read after reparenting, so later deltas in MouseMove are in
                           // ObjectMove coordinates.
                           this.mouseMove = e.GetPosition(this.Parent as Canvas);

                           this.SetValue(Canvas.TopProperty, p_Cur.Y);
                           this.SetValue(Canvas.LeftProperty, p_Cur.X);
                       }
                       else
                       {
                           //不設定posCorner，無法拖拉移動物件
                           isMoveing = true;
                           this.mouseMove = e.GetPosition(this.Parent as UIElement);
                       }
                   }
               }
           }
        }

        /// <summary>
        /// Maps SheetOwner to slice indexes. Sheet 0 has only a right page, slice 0. Sheet n has
        /// left page 2n − 1 and right page 2n, unless 2n equals SliceCount. With SliceCount 6,
        /// sheet 3 gets slice 5 on the left and no right page.
        /// </summary>
        public void InitialLeftRightMotherBoard()
        {
            // The "left" branch and the other PageTurnMode branch assign the same pages. A
            // Motherboard that is not a Canvas yields null through the as-cast.
            if ((PlayFunction.PlayController.Project as DefaultProject).PageTurnMode == "left")
            {
                if (this.SheetOwner == 0)
                {
                    this.LPage = null;
                    this.RPage = (PlayFunction.PlayController.Project as DefaultProject).ProcedureList.ProcedureSlice[0].Motherboard as Canvas;
                }
                else
                {
                    this.LPage = (PlayFunction.PlayController.Project as DefaultProject).ProcedureList.ProcedureSlice[this.SheetOwner * 2 - 1].Motherboard as Canvas;

                    if (this.SheetOwner * 2 == (PlayFunction.PlayController.Project as DefaultProject).SliceCount)
                    {
                        this.RPage = null;
                    }
                    else
                    {
                        this.RPage = (PlayFunction.PlayController.Project as DefaultProject).ProcedureList.ProcedureSlice[this.SheetOwner * 2].Motherboard as Canvas;
                    }
                }
            }
            else
            {
                if (this.SheetOwner == 0)
                {
                    this.LPage = null;
                    this.RPage = (PlayFunction.PlayController.Project as DefaultProject).ProcedureList.ProcedureSlice[0].Motherboard as Canvas;
                }
                else
                {
                    this.LPage = (PlayFunction.PlayController.Project as DefaultProject).ProcedureList.ProcedureSlice[this.SheetOwner * 2 - 1].Motherboard as Canvas;

                    if (this.SheetOwner * 2 == (PlayFunction.PlayController.Project as DefaultProject).SliceCount)
                    {
                        this.RPage = null;
                    }
                    else
                    {
                        this.RPage = (PlayFunction.PlayController.Project as DefaultProject).ProcedureList.ProcedureSlice[this.SheetOwner * 2].Motherboard as Canvas;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the target's origin into baseui's coordinates. TransformToVisual throws
        /// InvalidOperationException when the two elements share no common visual ancestor.
        /// </summary>
        private Point UILocation(UIElement baseui, UIElement target)
        {
            GeneralTransform gt = target.TransformToVisual(baseui);
            return gt.Transform(new Point(0, 0));
        }

        /// <summary>
        /// 填充事件
        /// </summary>
        public virtual void Fill()
        {

        }

        /// <summary>
        /// 填色事件
        /// </summary>
        public virtual void Paint()
        {

        }

        /// <summary>
        /// 在MouseLeftButton Down記錄起始位置
        /// </summary>
        public virtual void SaveOriginSize()
        {

        }

        /// <summary>
        /// 記錄最初位置
        /// </summary>
        public virtual void SavePoint()
        {
            
        }
        /// <summary>
        /// 在滑鼠MouseMove時調整大小
        /// </summary>
        /// <param name="p1">起始點</param>
        /// <param name="p2">目前點</param>
        public virtual void SetSize(Point p1, Point p2)
        {
            
        }
        /// <summary>
        /// 當投影片大小改變時，重新計算物件大小
        /// </summary>
        /// <param name="parentW">投影片新寬度</param>
        /// <param name="parentH">投影片新高度</param>
        /// <param name="offsetX">Offset X</param>
        /// <param name="offsetY">Offset Y</param>
        public virtual void ReScaling(Double parentW, Double parentH, Double offsetX, Double offsetY)
        {

        }
        /// <summary>
        /// 拖拉物件大小
        /// </summary>
        public virtual void Resizing(Point p1, Point p2, PositionCorner corner, Double originW, Double originH)
        {

        }
        /// <summary>
        /// 取得目前父親物件的長寬及位置
        /// </summary>
        public void GetParentSize()
        {
            // Each parent type is checked in turn. A parent of any other type leaves the four
            // fields unchanged from before.
            if (Parent != null)
            {
                if (Parent is ImageSection)
                {
                    _ParentX = (Parent as ImageSection).InitialBoundaryPoint.X;
                    _ParentY = (Parent as ImageSection).InitialBoundaryPoint.Y;
                    _ParentWidth = (Parent as ImageSection).InitialBoundaryPoint.Width;
                    _ParentHeight = (Parent as ImageSection).InitialBoundaryPoint.Height;
                }
                if (Parent is LightableKeyboardSection)
                {
                    _ParentX = (Parent as LightableKeyboardSection).InitialBoundaryPoint.X;
                    _ParentY = (Parent as LightableKeyboardSection).InitialBoundaryPoint.Y;
                    _ParentWidth = (Parent as LightableKeyboardSection).InitialBoundaryPoint.Width;
                    _ParentHeight = (Parent as LightableKeyboardSection).InitialBoundaryPoint.Height;
                }
                // Motherboards report Bounds, while image and keyboard sections report their
                // InitialBoundaryPoint.
                if (Parent is DefaultMotherboard)
                {
                    _ParentX = (Parent as DefaultMotherboard).Bounds.X;
                    _ParentY = (Parent as DefaultMotherboard).Bounds.Y;
                    _ParentWidth = (Parent as DefaultMotherboard).Bounds.Width;
                    _ParentHeight = (Parent as DefaultMotherboard).Bounds.Height;
                }
            }
            else
            {
                // An object with no parent is measured against a full motherboard placed at the
                // origin.
                _ParentX = 0;
                _ParentY = 0;
                _ParentWidth = PlayFunction.PlayControlProperty.MotherboardWidth;
                _ParentHeight = PlayFunction.PlayControlProperty.MotherboardHeight;
            }

            // Only NaN components are replaced; a zero width or height is kept as it is.
            if (Double.IsNaN(_InitialTargetSize.Width)) _InitialTargetSize.Width = PlayFunction.PlayControlProperty.PlayControlWidth;
            if (Double.IsNaN(_InitialTargetSize.Height)) _InitialTargetSize.Height = PlayFunction.PlayControlProperty.TopToolbarHeight;
        }

        /// <summary>
        /// Reverse of SaveObjectBaseInfo, using the same attribute names. A missing required
        /// attribute makes Attribute return null, so the following .Value throws
        /// NullReferenceException.
        /// </summary>
        protected void baseLoadXML(XElement el)
        {
            _Name = el.Attribute("Name").Value;
            _FormatterType = el.Attribute("FormatterType").Value;
            _Identifier = el.Attribute("Identifier").Value;
            _BackColor = el.Attribute("BackColor").Value;

            Rect r;
            r = new Rect();
            // The bounds are read with the invariant culture, matching the invariant format that
            // XAttribute writes them in.
            OBJ_X = Double.Parse(el.Attribute("BoundaryPoint.Bounds.Location.X").Value, CultureInfo.InvariantCulture);
            OBJ_Y = Double.Parse(el.Attribute("BoundaryPoint.Bounds.Location.Y").Value, CultureInfo.InvariantCulture);
            OBJ_W = Double.Parse(el.Attribute("BoundaryPoint.Bounds.Size.Width").Value, CultureInfo.InvariantCulture);
            OBJ_H = Double.Parse(el.Attribute("BoundaryPoint.Bounds.Size.Height").Value, CultureInfo.InvariantCulture);

            // SheetOwner, isOverPage and Opacity are optional. When one is absent the current
            // value is kept.
            if (el.Attribute("SheetOwner") != null)
                SheetOwner = Int32.Parse(el.Attribute("SheetOwner").Value);

            // Boolean.Parse ignores case, so the "true"/"false" text written by XAttribute parses
            // back.
            if (el.Attribute("isOverPage") != null)
                isOverPage = Boolean.Parse(el.Attribute("isOverPage").Value);
            
            _ForeColor = el.Attribute("ForeColor").Value;

            // Only the size is read back; X and Y of InitialTargetSize stay 0.
            r = new Rect();
            r.Width = Double.Parse(el.Attribute("InitialTargetSize.Width").Value, CultureInfo.InvariantCulture);
            r.Height = Double.Parse(el.Attribute("InitialTargetSize.Height").Value, CultureInfo.InvariantCulture);
            _InitialTargetSize = r;

            _PixelSize = Double.Parse(el.Attribute("PixelSize").Value, CultureInfo.InvariantCulture);

            Point p;
            p = new Point();
            p.X = Double.Parse(el.Attribute("Scale.X").Value, CultureInfo.InvariantCulture);
            p.Y = Double.Parse(el.Attribute("Scale.Y").Value, CultureInfo.InvariantCulture);
            _Scale = p;

            _IsSelected = el.Attribute("IsSelected").Value;
            _LayerIndex = Int32.Parse(el.Attribute("LayerIndex").Value);
            _OrderIndex = Int32.Parse(el.Attribute("OrderIndex").Value);
            _Visible = el.Attribute("Visible").Value;

            if (el.Attribute("Opacity") != null)
                this.Opacity = Double.Parse(el.Attribute("Opacity").Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 讀取XML，並轉換為實際物件
        /// </summary>
        /// <param name="el">XML IXElement</param>
        public virtual void LoadXML(XElement el)
        {
        }

        /// <summary>
        /// 將物件畫出來並顯示在畫面上
        /// </summary>
        public virtual void DrawObject()
        {
        }

        public virtual void SetBackgroundColor(Boolean isShow)
        {

        }

        /// <summary>
        /// 設定邊框寬度
        /// </summary>
        /// <param name="borderWidth"></param>
        public virtual void SetBorderWidth(Double borderWidth)
        {
        }

        /// <summary>
        /// 設定邊框線條樣式
        /// </summary>
        /// <param name="borderStyle"></param>
        public virtual void SetBorderStyle(String borderStyle)
        {

        }

        /// <summary>
        /// 設定邊框顏色
        /// </summary>
        /// <param name="borderColor"></param>
        public virtual void SetBorderColor(SolidColorBrush borderColor)
        {
        }

        public virtual void ShowHand(Boolean canShow)
        {
        }

        public virtual void ShowTick(Boolean canShow)
        {
        }

        public virtual void ShowSequency(Boolean canShow)
        {
        }

        /// <summary>
        /// Backed by _sliceType. SaveObjectBaseInfo does not write it, so it has to be set again
        /// after a load.
        /// </summary>
        public String ProcedureSliceType
        {
            get { return _sliceType; }
            set { _sliceType = value; }
        }

        public Boolean IsSizeable
        {
            get
            {
                return _IsSizeable;
            }
            set
            {
                _IsSizeable = value;
            }
        }

        public Boolean IsMoveable
        {
            get
            {
                return _IsMoveable;
            }
            set
            {
                _IsMoveable = value;
            }
        }

        public Boolean IsEraseable
        {
            get
            {
                return _IsEraseable;
            }
            set
            {
                _IsEraseable = value;
            }
        }

        public Boolean IsChangeable
        {
            get
            {
                return _IsChangeable;
            }
            set
            {
                _IsChangeable = value;
            }
        }

        /// <summary>
        /// Assigning this overwrites all four capability flags at once. False disables them all, so
        /// every mouse handler returns early for moves and resizes.
        /// </summary>
        public Boolean IsUserDrawing
        {
            get
            {
                return _IsUserDrawing;
            }
            set
            {
                _IsUserDrawing = value;
                if (value)
                {
                    _IsSizeable = true;
                    _IsChangeable = true;
                    _IsEraseable = true;
                    _IsMoveable = true;
                }
                else
                {
                    _IsSizeable = false;
                    _IsChangeable = false;
                    _IsEraseable = false;
                    _IsMoveable = false;
                }
            }
        }

        public Color BackupgroundColorWhenEnter
        {
            get { return _BackupgroundColorWhenEnter; }
            set { _BackupgroundColorWhenEnter = value; }
        }

        /// <summary>
        /// Returns this object when its box overlaps r, else null. WPF's Rect.Intersect gives Empty
        /// only when there is no overlap: object (0, 0, 10, 10) and r (10, 0, 5, 5) meet in a
        /// zero-width rect, which still counts.
        /// </summary>
        public WhiteboardObjectBaseV2 GetUnion(Rect r)
        {
            Rect r2;
            r2 = new Rect();
            r2.Width = OBJ_W;
            r2.Height = OBJ_H;
            r2.X = OBJ_X;
            r2.Y = OBJ_Y;
            r2.Intersect(r);

            if (!r2.IsEmpty)
            {
                return this;

            }
            return null;
        }
        public Int32 CompareField
        {
            get { return _CompareField; }
            set { _CompareField = value; }
        }

        public void SetCompareField(Int32 value)
        {
            _CompareField = value;
        }

        public Boolean IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        /// <summary>
        /// Every string field written here must be non-null, because an XAttribute built with a
        /// null value throws ArgumentNullException.
        /// </summary>
        public void SaveObjectBaseInfo(XElement xElement)
        {
            xElement.Add(new XAttribute("FormatterType", _FormatterType));
            xElement.Add(new XAttribute("Identifier", _Identifier));
            xElement.Add(new XAttribute("BackColor", _BackColor));

            // XAttribute formats doubles in invariant culture, which is what the parsing in
            // baseLoadXML expects.
            xElement.Add(new XAttribute("BoundaryPoint.Bounds.Location.X", OBJ_X));
            xElement.Add(new XAttribute("BoundaryPoint.Bounds.Location.Y", OBJ_Y));
            xElement.Add(new XAttribute("BoundaryPoint.Bounds.Size.Width", OBJ_W));
            xElement.Add(new XAttribute("BoundaryPoint.Bounds.Size.Height", OBJ_H));

            xElement.Add(new XAttribute("ForeColor", _ForeColor));
            xElement.Add(new XAttribute("InitialTargetSize.Width", _InitialTargetSize.Width));
            xElement.Add(new XAttribute("InitialTargetSize.Height", _InitialTargetSize.Height));
            xElement.Add(new XAttribute("Name", _Name));

            xElement.Add(new XAttribute("PixelSize", _PixelSize));

            xElement.Add(new XAttribute("Scale.X", _Scale.X));
            xElement.Add(new XAttribute("Scale.Y", _Scale.Y));

            xElement.Add(new XAttribute("IsSelected", _IsSelected));
            xElement.Add(new XAttribute("LayerIndex", _LayerIndex));
            xElement.Add(new XAttribute("OrderIndex", _OrderIndex));
            xElement.Add(new XAttribute("Visible", _Visible));
            // Opacity, SheetOwner and isOverPage are always written, even though the loader treats
            // them as optional.
            xElement.Add(new XAttribute("Opacity", this.Opacity));

            xElement.Add(new XAttribute("SheetOwner", this.SheetOwner));
            xElement.Add(new XAttribute("isOverPage", this.isOverPage));
        }

        /// <summary>
        /// Halves the opacity once when erasing starts and doubles it once when it stops; the flag
        /// stops repeated calls from compounding. For example, 0.8 becomes 0.4 and then 0.8 again.
        /// </summary>
        public void Eraseing(Boolean e)
        {
            if (e && !isEraseing)
            {
                isEraseing = true;
                base.Opacity /= 2;
            }
            else if(!e && isEraseing)
            {
                isEraseing = false;
                base.Opacity *= 2;
            }
        }
        
        /// <summary>
        /// Reverses the constructor's event wiring, including the static events that would
        /// otherwise keep this object referenced and moving between pages. It does not remove the
        /// object from its parent.
        /// </summary>
        public void Delete()
        {
            this.MouseLeftButtonDown -= WhiteboardObjectBase_MouseLeftButtonDown;
            this.MouseMove -= WhiteboardObjectBase_MouseMove;
            this.MouseLeftButtonUp -= WhiteboardObjectBase_MouseLeftButtonUp;

            PlayFunction.JumpPage -= jumpPage;
            PlayFunction.OnBookPagesTurnStart -= PagesAnimationStart;
            PlayFunction.OnBookSheetIndexChanged -= BookSheetIndexChanged;
            PlayFunction.CalvaVo.flipContent.book.OnBookPagesAnimationCompleted -= PagesAnimationCompleted;
            PlayFunction.CalvaVo.DoublePageInit -= DoublePageInit;
            PlayFunction.CalvaVo.SinglePageInit -= AddToLeftPage;
            PlayFunction.CalvaVo.ExamModeInit -= ExamModeInit;
            PlayFunction.OnBookSave -= AddToLeftPage; 
        }

        /// <summary>
        /// 物件跑到新頁時，物件在sheet中的歸屬
        /// </summary>
        public int SheetOwner = 0;

        /// <summary>
        /// Empty hook for subclasses; the base class does not call it.
        /// </summary>
        public virtual void MoveTo(Double x, Double y)
        {
        }

        /// <summary>
        /// Sets Opacity directly. If called while erasing, the later restore in Eraseing doubles
        /// the new value.
        /// </summary>
        public virtual void SetOpacity(Double value)
        {
            this.Opacity = value;
        }
    }
}
