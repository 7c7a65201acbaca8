using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using eBook.Utility;
using eBook.Model.ObjectV2;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Xml.Linq;
using ImageTools;
using ImageTools.IO.Gif;
using System.Windows.Resources;
using eBook.Buttons;


namespace eBook.Model
{
	/// <summary>
	/// Subclasses supply the drawing and editing through the virtual hooks (Fill, Paint, Resizing,
	/// SavePoint, SaveOriginSize, LoadXML, DrawObject and others), which do nothing here; this
	/// class supplies only the hit testing, moving, page placement and common serialization.
	/// </summary>
	public abstract class WhiteboardObjectBaseV2 : Canvas
	{	
        /// <summary>
        /// Backing flag for IsUserDrawing; setting that property also switches all four edit
        /// permission flags to the same value.
        /// </summary>
        protected bool _IsUserDrawing = false;
        public EventHandler GetPriorityEvent;
        public EventHandler DirtyEvent;
        protected string _FormatterType;
        
        protected string _Identifier;
   
        protected string _BackColor;
        protected Rect _BoundaryPoint;
        protected string _ForeColor;
        protected Rect _InitialTargetSize;

        protected string _Name;			
        protected double _PixelSize;				
        protected Point _Scale;
        protected string _IsSelected;
        protected int _LayerIndex;
        protected int _OrderIndex;
        protected string _Visible;

        /// <summary>
        /// Starts at 1 and is changed only through CompareField or SetCompareField.
        /// </summary>
        protected int _CompareField = 1;
		
		/// <summary>
		/// Bounds of the parent container, filled by GetParentSize from whichever known parent type
		/// holds this object.
		/// </summary>
		protected double _ParentWidth;
		protected double _ParentHeight;
		protected double _ParentX;
		protected double _ParentY;

        protected double Clicked_X = 0;
        protected double Clicked_Y = 0;

        /// <summary>
        /// True while the object spans both pages of a spread and is hosted on
        /// CalvaVo.OverPageCanvas; it is saved to and loaded from XML, and every page-event handler
        /// checks it before moving the object.
        /// </summary>
        public bool isOverPage = false;
        protected string _sliceType;
        /// <summary>
        /// Sheet index the object belongs to. In Presentation2 it is compared directly with
        /// CurrentSheetIndex; in the other modes sheet s maps to page 2s-1 on the left and page 2s
        /// on the right, so sheet 3 covers pages 5 and 6.
        /// </summary>
        public int SheetOwner = 0;

        /// <summary>
        /// Moving and resizing run only when IsMoveable, IsSizeable and IsChangeable are all true;
        /// IsEraseable is carried here but no handler in this class checks it.
        /// </summary>
        protected bool _IsSizeable = true;
        protected bool _IsMoveable = true;
        protected bool _IsEraseable = true;
        protected bool _IsChangeable = true;
        protected Color _BackupgroundColorWhenEnter = Colors.Yellow;

        private int zIndex = 0;
        public bool _isDirty = false;
        
        /// <summary>
        /// Width in pixels of the band along each edge in which hovering selects a resize edge
        /// instead of a move.
        /// </summary>
        private int mouseReange = 10;
        /// <summary>
        /// Bottom-right corner of the transformed bounds at the moment of the press, used as the
        /// fixed anchor when a line or arrow is resized.
        /// </summary>
        private Point originArrowPoint;
        /// <summary>
        /// Chosen by hover in WhiteboardObjectBase_MouseMove before a press; None means a press
        /// starts a move, any other value means it starts a resize. It is reset to None on release.
        /// </summary>
        private eBook.Utility.PositionCorner posCorner = PositionCorner.None;
        /// <summary>
        /// Press point relative to the object itself; on a double-page drop it is scaled and
        /// subtracted from the pointer so the object lands where it was grabbed.
        /// </summary>
        private			Point mouseDown2;
		/// <summary>
		/// Press point in the parent's coordinates, passed to Resizing as the anchor for objects
		/// other than lines and arrows.
		/// </summary>
		private			Point mouseDown;
		/// <summary>
		/// Last pointer position in the parent's coordinates; each move step adds the difference
		/// from it to Canvas.Left and Canvas.Top and then stores the new position.
		/// </summary>
		private			Point mouseMove;
        /// <summary>
        /// Width and height at the press, handed to Resizing so it can scale from the starting size
        /// instead of compounding each step.
        /// </summary>
        public double originW;
        public double originH;
        
        /// <summary>
        /// True from the capturing press until release; while true, MouseMove moves or resizes
        /// instead of hit testing the edges.
        /// </summary>
        private bool mouseCapture = false;
		/// <summary>
		/// Set when a press in Presentation2 lifts the object onto CalvaVo.ObjectMove; the release
		/// then decides whether it goes to the left page, the right page or the over-page canvas.
		/// </summary>
		private bool isDoublePageMoveing = false;
		/// <summary>
		/// Set by an ordinary press; the release then clamps the object inside its current parent.
		/// </summary>
		public bool isMoveing = false;
        /// <summary>
        /// Guards Eraseing so that repeated calls with the same argument halve or double the
        /// opacity only once.
        /// </summary>
        private bool isEraseing = false;
		
        /// <summary>
        /// Edge flags from the latest hover test; they are combined into posCorner and the cursor.
        /// </summary>
        private bool top = false;
		private bool bottom = false;
		private bool left = false;
		private bool right = false;
		
		// for Animation
		public TransformGroup tg=new TransformGroup();
		public ScaleTransform st = new ScaleTransform();
		public ScaleTransform st2 = new ScaleTransform();
        /// <summary>
        /// RenderTransform saved when a double-page drag starts and put back on release, which
        /// drops the parent scale transforms added for the drag.
        /// </summary>
        private Transform originTranform;

        /// <summary>
        /// Canvases of the left and right page of the object's sheet, assigned by
        /// InitialLeftRightMotherBoard; several handlers dereference LPage without a null check.
        /// </summary>
        public Canvas LPage;
        public Canvas RPage;
        /// <summary>
        /// Positions of the object in left-page and right-page coordinates, kept by InitialLocation
        /// and setLocation and applied when the object is moved back onto a page.
        /// </summary>
        public Point LpageLocation;
        public Point RpageLocation;

        private bool canrestoreminize = false;

        public string FormatterType
        {
            get { return _FormatterType; }
            set { _FormatterType = value; }
        }

        public string Identifier
        {
            get { return _Identifier; }
            set { _Identifier = value; }
        }

        public string BackColor
        {
            get { return _BackColor; }
            set { _BackColor = value; }
        }

        /// <summary>
        /// Not backed by _BoundaryPoint: the getter builds a new Rect from the current Canvas.Left,
        /// Canvas.Top, Width and Height, and the setter writes through the OBJ_ properties.
        /// </summary>
        public Rect BoundaryPoint
        {
            get
            {
                // Each read gives a fresh copy, so changing the returned Rect does not move or
                // resize the object.
                return new Rect() { Width = OBJ_W, Height = OBJ_H, X = OBJ_X, Y = OBJ_Y };
            }
            set
            {
                Rect r = value;
                OBJ_W = r.Width;
                OBJ_H = r.Height;
                OBJ_X = r.X;
                OBJ_Y = r.Y;
            }
        }

        public int SliceIndex { get; set; }

        public string ForeColor
        {
            get { return _ForeColor; }
            set { _ForeColor = value; }
        }

        public Rect InitialTargetSize
        {
            get { return _InitialTargetSize; }
            set { _InitialTargetSize = value; }
        }

        /// <summary>
        /// Hides FrameworkElement.Name with new, so this value is kept only in _Name and does not
        /// change the element's own name.
        /// </summary>
        public new string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public double PixelSize
        {
            get { return _PixelSize; }
            set { _PixelSize = value; }
        }

        public Point Scale
        {
            get { return _Scale; }
            set { _Scale = value; }
        }

        public string IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; }
        }

        public int LayerIndex
        {
            get { return _LayerIndex; }
            set { _LayerIndex = value; }
        }

        public int OrderIndex
        {
            get { return _OrderIndex; }
            set { _OrderIndex = value; }
        }

        public string Visible
        {
            get { return _Visible; }
            set { _Visible = value; }
        }

        public int ZIndex
        {
            get { return zIndex; }
            set { zIndex = value; }
        }

        /// <summary>
        /// Position comes from the Canvas.Left attached property, so it is relative to whichever
        /// canvas currently hosts the object and changes meaning when the object is moved to
        /// another parent.
        /// </summary>
        public virtual double OBJ_X
        {
            get { return (double)this.GetValue(Canvas.LeftProperty); }
            set { this.SetValue(Canvas.LeftProperty, value); }
        }

        public virtual double OBJ_Y
        {
            get { return (double)this.GetValue(Canvas.TopProperty); }
            set { this.SetValue(Canvas.TopProperty, value); }
        }

        public virtual double OBJ_W
        {
            get { return this.Width; }
            // NaN and double.MinValue both fail the comparison and fall back to the current
            // motherboard's ActualWidth; any other value, including zero or a negative number,
            // goes to Width as given.
            set { this.Width = value > double.MinValue ? value : (ViewUtility.CurrentMotherboard as FrameworkElement).ActualWidth; }
        }

        public virtual double OBJ_H
        {
            get { return this.Height; }
            // Same rule as OBJ_W: NaN or double.MinValue makes the height the current
            // motherboard's ActualHeight.
            set { this.Height = value > double.MinValue ? value : (ViewUtility.CurrentMotherboard as FrameworkElement).ActualHeight; }
        }

        public virtual double ClickedX { get; set; }

        public virtual double ClickedY { get; set; }

        public string ProcedureSliceType
        {
            get { return _sliceType; }
            set { _sliceType = value; }
        }

        public bool IsSizeable
        {
            get { return _IsSizeable; }
            set { _IsSizeable = value; }
        }

        public bool IsMoveable
        {
            get { return _IsMoveable; }
            set { _IsMoveable = value; }
        }

        public bool IsEraseable
        {
            get { return _IsEraseable; }
            set { _IsEraseable = value; }
        }

        public bool IsChangeable
        {
            get { return _IsChangeable; }
            set { _IsChangeable = value; }
        }

        /// <summary>
        /// Setting it to true grants all four edit permissions and false revokes all four,
        /// overwriting any single flag set earlier.
        /// </summary>
        public bool IsUserDrawing
        {
            get { return _IsUserDrawing; }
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

        public int CompareField
        {
            get { return _CompareField; }
            set { _CompareField = value; }
        }

        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        /// <summary>
        /// Subclasses override this to set themselves up; the base only records the parent bounds,
        /// so it should run after the object has a parent.
        /// </summary>
        public virtual void Initial()
        {
            GetParentSize();
        }
		
		/// <summary>
		/// Subscribes to events of PlayFunction, CalvaVo and the flip book, so
		/// CalvaVo.flipContent.book must already exist when an object is constructed; Delete
		/// removes these subscriptions.
		/// </summary>
		public WhiteboardObjectBaseV2()
		{
            // -1 means no slice has been assigned yet.
            SliceIndex = -1;
            // ui hit area
            this.Background = new SolidColorBrush(Colors.Transparent);
                // When brush objects are configured as not moveable, a BrushObjectV2 gets no mouse
                // handlers at all and cannot be dragged, resized, filled or painted through this
                // class.
                if (!eBook.Utility.Config.brushObjectMoveable && this is BrushObjectV2)
                { 

                }
                else
                {
                    this.MouseEnter += new MouseEventHandler(WhiteboardObjectBaseV2_MouseEnter);
                    this.MouseLeave += new MouseEventHandler(WhiteboardObjectBaseV2_MouseLeave);
                    this.MouseLeftButtonDown += new MouseButtonEventHandler(WhiteboardObjectBase_MouseLeftButtonDown);
                    this.MouseMove += new MouseEventHandler(WhiteboardObjectBase_MouseMove);
                    this.MouseLeftButtonUp += new MouseButtonEventHandler(WhiteboardObjectBase_MouseLeftButtonUp);
                }
			
			PlayFunction.JumpPage+=new EventHandler(jumpPage);
            PlayFunction.OnBookPagesTurnStart += PagesAnimationStart;
            PlayFunction.CalvaVo.flipContent.book.OnBookPagesAnimationCompleted += PagesAnimationCompleted;
			PlayFunction.OnBookSheetIndexChanged+= BookSheetIndexChanged;
            PlayFunction.CalvaVo.DoublePageInit += DoublePageInit;
            PlayFunction.CalvaVo.SinglePageInit += AddToLeftPage;
            PlayFunction.CalvaVo.ExamModeInit += ExamModeInit;
            PlayFunction.OnBookSave += AddToLeftPage;
            PlayFunction.OnBookSaveFinish += RestoreFromLeftPage;

            // Only st2 goes into the group assigned as the RenderTransform here.
            tg.Children.Add(st2);
            this.RenderTransform = tg;
		}

        /// <summary>
        /// Runs when the page-turn animation ends; only in Presentation mode, an over-page object
        /// whose sheet is now current moves from the page motherboard back onto the over-page
        /// canvas.
        /// </summary>
        private void PagesAnimationCompleted(object sender, EventArgs e)
        {
            if (PlayFunction.OpMode == OperationMode.Presentation && this.isOverPage)
            {
                if (Parent is DefaultMotherboard && (this.SheetOwner == PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex))
                {
                    ((this.Parent as Canvas).Children).Remove(this);
                    PlayFunction.CalvaVo.OverPageCanvas.Children.Add(this);
                }
            }
        }

        /// <summary>
        /// Makes the object visible and, for an over-page object on the current spread, moves it to
        /// the over-page canvas. Integer division maps both pages of a spread to one sheet:
        /// CurrentSheetIndex 5 gives 3 and 6 gives (6+1)/2 = 3.
        /// </summary>
        private void DoublePageInit(object sender, EventArgs e)
        {
            this.Visibility = Visibility.Visible;
            if (isOverPage && this.SheetOwner == (PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex + 1) / 2)
            {
          
                // Left-page coordinates are used unchanged on the over-page canvas, while an
                // object coming from the right page is first placed at its stored left-page
                // location.
                if (LPage.Children.Contains(this))
                {
                    ((this.Parent as Canvas).Children).Remove(this);
                    PlayFunction.CalvaVo.OverPageCanvas.Children.Add(this);
                }
                else  if (RPage.Children.Contains(this))
                {
                    ((this.Parent as Canvas).Children).Remove(this);

                    this.SetValue(Canvas.TopProperty, LpageLocation.Y);
                    this.SetValue(Canvas.LeftProperty, LpageLocation.X);

                    PlayFunction.CalvaVo.OverPageCanvas.Children.Add(this);
                }   
            }
        }

        /// <summary>
        /// Remembers whether AddToLeftPage moved the object off the over-page canvas, so
        /// RestoreFromLeftPage moves back only those objects.
        /// </summary>
        bool preParentIsOverPage = false;
        /// <summary>
        /// Handles both SinglePageInit and OnBookSave.
        /// </summary>
        private void AddToLeftPage(object sender, EventArgs e)
        {
            this.Visibility = Visibility.Visible;
            this.AddToLeftPage();
        }

        /// <summary>
        /// Moves an over-page object from the over-page canvas onto the left page; objects on any
        /// other parent are left where they are, and the flag is cleared first so an earlier move
        /// is not restored twice.
        /// </summary>
        public void AddToLeftPage()
        {
            preParentIsOverPage = false;
            if (isOverPage && this.Parent != null && this.Parent.Equals(PlayFunction.CalvaVo.OverPageCanvas))
            {
                var pagenumber = this.SheetOwner * 2 -1;
                if (this.Parent != null)
                {
                    preParentIsOverPage = true;
                    ((this.Parent as Canvas).Children).Remove(this);
                    LPage.Children.Add(this);
                }
            }
            
        }

        /// <summary>
        /// Handles OnBookSaveFinish, undoing the move made on OnBookSave.
        /// </summary>
        private void RestoreFromLeftPage(object sender, EventArgs e)
        {
            this.Visibility = Visibility.Visible;
            this.RestoreFromLeftPage();
        }

        /// <summary>
        /// Returns the object to the over-page canvas only when AddToLeftPage moved it there, and
        /// clears the flag so a second call does nothing.
        /// </summary>
        public void RestoreFromLeftPage()
        {
            if (isOverPage && preParentIsOverPage )
            {
                if (this.Parent != null)
                {
                    preParentIsOverPage = false;
                    ((this.Parent as Canvas).Children).Remove(this);
                    PlayFunction.CalvaVo.OverPageCanvas.Children.Add(this);
                }
            }
        }

        /// <summary>
        /// Hides every object in exam mode; DoublePageInit and the AddToLeftPage handler make it
        /// visible again.
        /// </summary>
        private void ExamModeInit(object sender, EventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// In Presentation2, an over-page object whose sheet is not the current one is parked on
        /// the left page; a null parent is skipped before the add.
        /// </summary>
        private void jumpPage(object sender, EventArgs e)
        {
            if (this.isOverPage)
            {
                if (PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    if (this.SheetOwner != PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex)
                    {
                        if (this.Parent as Canvas != null) (this.Parent as Canvas).Children.Remove(this);
                        LPage.Children.Add(this);
                    }
                }
            }
        }

        /// <summary>
        /// When a page turn starts in Presentation2, the over-page object on the current sheet is
        /// moved onto the left page; BookSheetIndexChanged later puts it back on the over-page
        /// canvas if its sheet is current.
        /// </summary>
        private void PagesAnimationStart(object sender, EventArgs e)
        {
            if (this.isOverPage)
            {
                if (PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    if (this.SheetOwner == PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex)
                    {
                        if (this.Parent != null)
                        {
                            (this.Parent as Canvas).Children.Remove(this);
                            LPage.Children.Add(this);
                        }
                    }
                }
            }
             
        }

        /// <summary>
        /// In Presentation2 the object goes to the over-page canvas when its sheet is current and
        /// to the left page otherwise. In other modes the current page index is matched to the
        /// object's pages: with SheetOwner 2, page 3 puts it on the left page at LpageLocation and
        /// page 4 on the right page at RpageLocation, and any other page leaves it where it is.
        /// </summary>
        private void BookSheetIndexChanged(object sender, EventArgs e)
        {
            if (this.isOverPage)
            {
                if (PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    if (this.SheetOwner == PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex)
                    {
                        if (this.Parent != null)
                        {
                            (this.Parent as Canvas).Children.Remove(this);
                            PlayFunction.CalvaVo.OverPageCanvas.Children.Add(this);
                        }
                    }
                    else
                    {
                        if (this.Parent != null)
                        {
                            (this.Parent as Canvas).Children.Remove(this);
                            LPage.Children.Add(this);
                        }
                    }
                }
                else
                {
                    if ((SheetOwner * 2 - 1 == PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex))
                    {
                            this.SetValue(Canvas.TopProperty, LpageLocation.Y);
                            this.SetValue(Canvas.LeftProperty, LpageLocation.X);
                            if (this.Parent != null)
                            {
                                (this.Parent as Canvas).Children.Remove(this);
                                LPage.Children.Add(this);
                            }
                            
                    }
                    else if ((SheetOwner * 2 == PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex))
                    {
                            this.SetValue(Canvas.TopProperty, RpageLocation.Y);
                            this.SetValue(Canvas.LeftProperty, RpageLocation.X);
                            if (this.Parent != null)
                            {
                                (this.Parent as Canvas).Children.Remove(this);
                                RPage.Children.Add(this);
                            }
                    }
                }
            }
        }
		
		

        /// <summary>
        /// Runs for every pointer movement, captured or not, and resets the finger timer on each
        /// call.
        /// </summary>
        private void WhiteboardObjectBase_MouseMove(object sender, MouseEventArgs e)
        {
            PlayFunction.CalvaVo.startFingerTime = 0;
            // For a text object whose restore-minimize button is pressed, moving more than 2
            // pixels from point cancels the pending restore, so the release does not restore it.
            if (this is TextObjectV3)
            {
                var o = this as TextObjectV3;
                if (o.IsRestoreMinimizeButtonClicked)
                {
                    var mousePoint = e.GetPosition(this);
                    if (Math.Abs(mousePoint.X - point.X) > 2 || Math.Abs(mousePoint.Y - point.Y) > 2) o.Canrestoreminize = false;
                }
            }
            // For an audio memo, moving more than 2 pixels from point marks it as moving, which
            // stops the release from starting playback.
            if (this is AudioMemoObject)
            {
                var mousePoint = e.GetPosition(this);
                if (Math.Abs(mousePoint.X - point.X) > 2 || Math.Abs(mousePoint.Y - point.Y) > 2)
                {
                    AudioMemoObject o = this as AudioMemoObject;
                    o.isMoving = true;
                }
            }

            // Objects missing any one of the three permissions get only the checks above; no move,
            // resize or hover cursor.
            if (!IsMoveable || !IsSizeable || !IsChangeable)
            {

            }
            else
            {
                if (mouseCapture)
                {
                    if (posCorner == PositionCorner.None)
                    {
                        // A minimized text object can be dragged only while the pointer is within
                        // its top-left 50 by 50 area; elsewhere the move step is skipped.
                        if (this is TextObjectV3 && (this as TextObjectV3).ISminimize)
                        {
                            double valuex = e.GetPosition(this).X;
                            double valuey = e.GetPosition(this).Y;
                            if (valuex > 50 || valuey > 50)
                                return;
                        }
                        // Moves by the pointer's change since the last step: with mouseMove at
                        // (100,100), the pointer at (110,95) and the object at Left 20, Top 30, it
                        // ends at Left 30, Top 25. The two mode branches do the same thing, and in
                        // any other mode no move happens but setLocation still runs.
                        if (PlayFunction.OpMode == OperationMode.Presentation)
                        {
                            double offset_Y = e.GetPosition(this.Parent as UIElement).Y - mouseMove.Y;
                            double offset_X = e.GetPosition(this.Parent as UIElement).X - mouseMove.X;

                            double location_Y = offset_Y + (double)this.GetValue(Canvas.TopProperty);
                            double location_X = offset_X + (double)this.GetValue(Canvas.LeftProperty);

                            this.SetValue(Canvas.TopProperty, location_Y);
                            this.SetValue(Canvas.LeftProperty, location_X);

                            mouseMove = e.GetPosition(this.Parent as UIElement);
                        }
                        else if (PlayFunction.OpMode == OperationMode.Presentation2)
                        {
                            double offset_Y = e.GetPosition(this.Parent as Canvas).Y - mouseMove.Y;
                            double offset_X = e.GetPosition(this.Parent as Canvas).X - mouseMove.X;

                            double location_Y = offset_Y + (double)this.GetValue(Canvas.TopProperty);
                            double location_X = offset_X + (double)this.GetValue(Canvas.LeftProperty);

                            this.SetValue(Canvas.TopProperty, location_Y);
                            this.SetValue(Canvas.LeftProperty, location_X);

                            mouseMove = e.GetPosition(this.Parent as Canvas);
                        }
                        // Refreshes the stored left and right page locations after every move
                        // step.
                        setLocation();
                    }
                    else
                    {
                        // Lines and arrows resize around the bottom-right corner recorded at the
                        // press; other objects use the press point.
                        if (this._FormatterType == "LineObject" || this._FormatterType == "ArrowLineObject")
                        {
                            this.Resizing(this.originArrowPoint, e.GetPosition(this.Parent as UIElement), posCorner, originW, originH);
                        }
                        else
                        {
                            this.Resizing(this.mouseDown, e.GetPosition(this.Parent as UIElement), posCorner, originW, originH);
                        }

                        setLocation();
                    }
                }
                else
                {
                    //滑鼠位置
                    Point position = e.GetPosition(this);

                    // checking hit area
                    if (position.Y <= mouseReange)  // 在上面
                    {
                        top = true;
                        bottom = false;
                    }
                    else if (position.Y >= OBJ_H - mouseReange) // 在下面
                    {
                        top = false;
                        bottom = true;
                    }
                    else  // 在中間
                    {
                        top = false;
                        bottom = false;
                    }

                    // Same test across the width: with OBJ_W 200, X up to 10 is the left edge and
                    // 190 or more is the right edge.
                    if (position.X <= mouseReange)   // 在左邊
                    {
                        left = true;
                        right = false;
                    }
                    else if (position.X >= OBJ_W - mouseReange) // 在右面
                    {
                        right = true;
                        left = false;
                    }
                    else // 在中間
                    {
                        left = false;
                        right = false;
                    }

                    // These returns come after the edge flags are updated but before posCorner and
                    // the cursor are set, so these objects always start a move.
                    if (!eBook.Utility.Config.brushObjectMoveable && this is BrushObjectV2)
                        return;
                    if (this is TextObjectV3 && (this as TextObjectV3).ISminimize)
                    {
                        return;
                    }

                    // set cursor
                    if (top == true && left == true)
                    {
                        posCorner = PositionCorner.LeftTop;
                        this.Cursor = System.Windows.Input.Cursors.SizeNWSE;
                    }
                    else if (left == true && bottom == true)
                    {
                        posCorner = PositionCorner.LeftDown;
                        this.Cursor = System.Windows.Input.Cursors.SizeNESW;
                    }
                    else if (right == true && top == true)
                    {
                        posCorner = PositionCorner.RightTop;
                        this.Cursor = System.Windows.Input.Cursors.SizeNESW;
                    }
                    else if (right == true && bottom == true)
                    {
                        posCorner = PositionCorner.RightDown;
                        this.Cursor = System.Windows.Input.Cursors.SizeNWSE;
                    }
                    else if (left == true)
                    {
                        posCorner = PositionCorner.Left;
                        this.Cursor = System.Windows.Input.Cursors.SizeWE;
                    }
                    else if (right == true)
                    {
                        posCorner = PositionCorner.Right;
                        this.Cursor = System.Windows.Input.Cursors.SizeWE;
                    }
                    else if (top == true)
                    {
                    }
                    else if (bottom == true)
                    {
                        posCorner = PositionCorner.Bottom;
                        this.Cursor = System.Windows.Input.Cursors.SizeNS;
                    }
                    else
                    {
                        posCorner = PositionCorner.None;
                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                    }
                }
            }
        }

        /// <summary>
        /// Reference point for the 2-pixel movement tests in MouseMove; it is not assigned in this
        /// class.
        /// </summary>
        protected Point point;

        /// <summary>
        /// Takes the current position as the left-page location and derives the right-page one by
        /// subtracting the left page width: Left 900 with LPage.Width 768 gives RpageLocation.X
        /// 132. Exceptions are logged and not rethrown.
        /// </summary>
        public void InitialLocation()
        {
            try
            {
                LpageLocation.X = OBJ_X;
                LpageLocation.Y = OBJ_Y;
                RpageLocation = LpageLocation;
                if (this.LPage != null) RpageLocation.X -= LPage.Width;

            }
            catch (Exception e)
            {
                Utilities.Log(e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Measures the object's position relative to both page canvases and keeps a result only if
        /// it looks valid; the value (32768,32768), or both coordinates beyond -2000 or beyond
        /// 2000, counts as invalid.
        /// </summary>
        public void setLocation()
        {
            Point pLeft = PlayFunction.UILocation(this.LPage, this);
            Point pRight = PlayFunction.UILocation(this.RPage, this);

            bool is_pLeft_error = (pLeft.Equals(new Point(32768, 32768)) || (pLeft.X < -2000 && pLeft.Y < -2000) || (pLeft.X > 2000 && pLeft.Y > 2000));
            bool is_pRight_error = (pRight.Equals(new Point(32768, 32768)) || (pRight.X < -2000 && pRight.Y < -2000) || (pRight.X > 2000 && pRight.Y > 2000));
            // Both valid: use both. Left invalid: take the right result and add RPage.Width for
            // the left one, so a right X of 50 on a 768-wide page gives a left X of 818. Otherwise
            // subtract LPage.Width from the left result; when both are invalid the left-invalid
            // branch is taken.
            if (!(is_pLeft_error) && !is_pRight_error)
            {
                LpageLocation = pLeft;
                RpageLocation = pRight;
            }
            else if (is_pLeft_error)
            {
                RpageLocation = pRight;
                LpageLocation = RpageLocation;
                LpageLocation.X += RPage.Width;
            }
            else
            {
                LpageLocation = pLeft;
                RpageLocation = LpageLocation;
                if (this.LPage != null) RpageLocation.X -= LPage.Width;
            }
        }

        /// <summary>
        /// Ends a press. Text objects carry out a pending restore and then clear the flag; audio
        /// memos play unless the drag marked them as moving.
        /// </summary>
        public void WhiteboardObjectBase_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this is TextObjectV3)
            {
                TextObjectV3 textObjectTemp = this as TextObjectV3;
                if (textObjectTemp.Canrestoreminize)
                {
                    textObjectTemp.RestoreMinize();
                    
                }
                textObjectTemp.Canrestoreminize = false;
            }

            if (this is AudioMemoObject)
            {
                AudioMemoObject aobj = this as AudioMemoObject;
                if(!aobj.isMoving) aobj.playController();
                PlayFunction.resetDragingValue();
            }

            // Restricted objects, or any active drawing tool, return here before the mouse capture
            // is released or the position is clamped.
            if (!IsMoveable || !IsSizeable || !IsChangeable || PlayFunction.DrawingType != DrawingType.None)
            {
                if (this is TextObjectV3)
                {
                    PlayFunction.resetDragingValue();
                }
                return;
            }
            // Text objects leave the release unhandled so it can still reach the text content
            // beneath.
            if (!(this is TextObjectV3))
                e.Handled = true;

            if (this is TextObjectV3)
            {
                // Covers every cursor this class sets, so every text object release reaches the
                // drag reset.
                if (this.Cursor == System.Windows.Input.Cursors.SizeNESW || this.Cursor == System.Windows.Input.Cursors.SizeNS || this.Cursor == System.Windows.Input.Cursors.SizeNWSE || this.Cursor == System.Windows.Input.Cursors.SizeWE || this.Cursor == System.Windows.Input.Cursors.Arrow)
                {
                    var changeBorder = false;

                    // In iPad style the selection border colour follows the current pen: red,
                    // black or blue; other pens leave it unchanged.
                    if (Config.IsUsingiPadStyle)
                    {
                        if (PlayFunction.currnetPanState == DrawingType.RedBrush)
                        {
                            PlayFunction.SelectedBorderColor = new SolidColorBrush(Colors.Red);
                            changeBorder = true;
                        }
                        else if (PlayFunction.currnetPanState == DrawingType.BlackBrush)
                        {
                            PlayFunction.SelectedBorderColor = new SolidColorBrush(Colors.Black);
                            changeBorder = true;
                        }
                        else if (PlayFunction.currnetPanState == DrawingType.BlueBrush)
                        {
                            PlayFunction.SelectedBorderColor = new SolidColorBrush(Colors.Blue);
                            changeBorder = true;
                        }
                    }

                    PlayFunction.resetDragingValue();
                }
            }

            this.ReleaseMouseCapture();
            mouseCapture = false;

            // Drop after a double-page drag. Positions are taken relative to CanvasBase so they
            // can be compared across both pages, and the object is taken off the move layer unless
            // single-page notes are configured.
            if(isDoublePageMoveing) {
				isDoublePageMoveing = false;

                Point leftPagePosition = PlayFunction.UILocation(PlayFunction.CalvaVo.CanvasBase, this.LPage);
                Point rightPagePosition = PlayFunction.UILocation(PlayFunction.CalvaVo.CanvasBase, this.RPage);
                Point nowPosition = PlayFunction.UILocation(PlayFunction.CalvaVo.CanvasBase, this);

                Point leftPos = e.GetPosition(this.LPage);
                Point rightPos = e.GetPosition(this.RPage);

                if (Config.meetingHubSinglePageNote)
                {
                    // no moving
                }
                else
                {
                    if (this.Parent is Canvas)
                        ((this.Parent as Canvas).Children).Remove(this);
                    if (this.Parent is Grid)
                        ((this.Parent as Grid).Children).Remove(this);
                }

                // The transformed width gives the object's on-screen span; with st.ScaleX at 1 the
                // span runs right from the current position, otherwise it runs left from it.
                Point p1 = new Point(Width, Height);
                p1 = this.RenderTransform.Transform(p1);

                Point p_m = mouseDown2;
                p_m = this.originTranform.Inverse.Transform(p_m);

                Point endpoint;
                Point startpoint;

                if (this.st.ScaleX == 1)
                {
                    startpoint = nowPosition;
                    endpoint = startpoint;
                    endpoint.X += p1.X;
                }
                else
                {
                    endpoint = nowPosition;
                    startpoint = endpoint;
                    startpoint.X += p1.X;
                }

                // A span that crosses the right page's left edge makes the object an over-page
                // object. For example, with the right page at X 800 and a span from 700 to 900, it
                // goes on the over-page canvas.
                if (startpoint.X < rightPagePosition.X && endpoint.X > rightPagePosition.X)
                {
                    if (Config.meetingHubSinglePageNote)
                    {
                        this.fitBound();
                    }
                    else
                    {


                        if (Config.OverPage)
                        {
                            isOverPage = true;
                            // The drop point is the pointer minus the scaled grab offset, then
                            // held horizontally between 0 and the combined width of both pages
                            // minus the object width, and held at or below the top.
                            Point np = e.GetPosition(PlayFunction.CalvaVo.OverPageCanvas);
                            np.X -= mouseDown2.X * st.ScaleX;
                            np.Y -= mouseDown2.Y * st.ScaleY;
                            this.SetValue(Canvas.LeftProperty, np.X);
                            if (np.X < 0)
                            {
                                this.SetValue(Canvas.LeftProperty, 0d);
                            }
                            else if (np.X + this.Width > this.LPage.Width + this.RPage.Width)
                            {
                                this.SetValue(Canvas.LeftProperty, this.LPage.Width + this.RPage.Width - this.Width);
                            }
                            else
                            {
                                this.SetValue(Canvas.LeftProperty, np.X);
                            }

                            if (np.Y < 0)
                            {
                                this.SetValue(Canvas.TopProperty, 0d);
                            }
                            else if (np.Y + this.Height > LPage.Height)
                            {
                                this.SetValue(Canvas.TopProperty, this.RPage.Height - this.Height);
                            }
                            else
                            {
                                this.SetValue(Canvas.TopProperty, np.Y);
                            }

                            PlayFunction.CalvaVo.OverPageCanvas.Children.Add(this);
                        }
                        else
                        {
                            // With over-page objects switched off, a crossing object stays on its
                            // current parent and is only clamped by fitBound.
                            fitBound();
                        }
                    }
                }
                else if (startpoint.X < rightPagePosition.X)
                {
                    isOverPage = false;
                    leftPos.X -= mouseDown2.X * st.ScaleX;
                    leftPos.Y -= mouseDown2.Y * st.ScaleY;
                    if (leftPos.X < 0)
                    {
                        this.SetValue(Canvas.LeftProperty, 0d);
                    }
                    else
                    {
                        this.SetValue(Canvas.LeftProperty, leftPos.X);
                    }
                    if (leftPos.Y < 0)
                    {
                        this.SetValue(Canvas.TopProperty, 0d);
                    }
                    else if (leftPos.Y + this.Height > this.LPage.Height)
                    {
                        this.SetValue(Canvas.TopProperty, this.LPage.Height - this.Height);
                    }
                    else
                    {
                        this.SetValue(Canvas.TopProperty, leftPos.Y);
                    }

                    if (!Config.meetingHubSinglePageNote) this.LPage.Children.Add(this);
                }
                else
                {
                    isOverPage = false;
                    rightPos.X -= mouseDown2.X * st.ScaleX;
                    rightPos.Y -= mouseDown2.Y * st.ScaleY;
                    if (rightPos.X + this.Width > this.RPage.Width)
                    {
                        this.SetValue(Canvas.LeftProperty, this.RPage.Width - this.Width);
                    }
                    else
                    {
                        this.SetValue(Canvas.LeftProperty, rightPos.X);
                    }
                    if (rightPos.Y < 0)
                    {
                        this.SetValue(Canvas.TopProperty, 0d);
                    }
                    else if (rightPos.Y + this.Height > this.LPage.Height)
                    {
                        this.SetValue(Canvas.TopProperty, this.RPage.Height - this.Height);
                    }
                    else
                    {
                        this.SetValue(Canvas.TopProperty, rightPos.Y);
                    }
                    if (!Config.meetingHubSinglePageNote) this.RPage.Children.Add(this);
                }

                // Puts back the transform saved at the press, removing the parent scale transforms
                // that were added to keep the object's size while it moved over the move layer.
                this.RenderTransform = this.originTranform;
			}
			else if (isMoveing) {
				isMoveing = false;
				double ValueX = (double)this.GetValue(Canvas.LeftProperty);
				if (ValueX < 0)
				{
					this.SetValue(Canvas.LeftProperty, 0d);
				}
				else
				{
					if (this is TextObjectV3)
					{
						if ((this as TextObjectV3).ISminimize)
						{
							if (ValueX + 50 > (this.Parent as FrameworkElement).Width)
							{
								this.SetValue(Canvas.LeftProperty, (this.Parent as FrameworkElement).Width - 50);
							}
						}
						else
						{
							if (ValueX + this.Width > (this.Parent as FrameworkElement).Width)
							{
								this.SetValue(Canvas.LeftProperty, (this.Parent as FrameworkElement).Width - this.Width);
							}
						}
					}
					else
					{
						if (ValueX + this.Width > (this.Parent as FrameworkElement).Width)
						{
							this.SetValue(Canvas.LeftProperty, (this.Parent as FrameworkElement).Width - this.Width);
						}
					}
				}
				double ValueY = (double)this.GetValue(Canvas.TopProperty);
				if (ValueY < 0)
				{
					this.SetValue(Canvas.TopProperty, 0d);
				}
				else
				{
					if (this is TextObjectV3)
					{
						if ((this as TextObjectV3).ISminimize)
						{
							if (ValueY + 120 > (this.Parent as FrameworkElement).Height)
							{
								this.SetValue(Canvas.TopProperty, (this.Parent as FrameworkElement).Height - 120);
							}
						}
						else
						{
							if (ValueY + this.Height > (this.Parent as FrameworkElement).Height)
							{
								this.SetValue(Canvas.TopProperty, (this.Parent as FrameworkElement).Height - this.Height);
							}
						}
					}
					else
					{
						if (ValueY + this.Height > (this.Parent as FrameworkElement).Height)
						{
							this.SetValue(Canvas.TopProperty, (this.Parent as FrameworkElement).Height - this.Height);
						}
					}
				}
			}
			// Clears the resize mode and cursor so the next press starts from a fresh hover test,
			// then lets the controller refresh its page-note objects.
			posCorner = PositionCorner.None;
			this.Cursor = System.Windows.Input.Cursors.Arrow;
			PlayFunction.PlayController.PageNoteObjectsUpdate();
		}
		
        /// <summary>
        /// Applies the same parent clamp as the release of an ordinary move; it needs a parent that
        /// is a FrameworkElement with a set Width and Height.
        /// </summary>
        public void fitBound()
        {
            double ValueX = (double)this.GetValue(Canvas.LeftProperty);
            if (ValueX < 0)
            {
                this.SetValue(Canvas.LeftProperty, 0d);
            }
            else
            {
                if (this is TextObjectV3)
                {
                    if ((this as TextObjectV3).ISminimize)
                    {
                        if (ValueX + 50 > (this.Parent as FrameworkElement).Width)
                        {
                            this.SetValue(Canvas.LeftProperty, (this.Parent as FrameworkElement).Width - 50);
                        }
                    }
                    else
                    {
                        if (ValueX + this.Width > (this.Parent as FrameworkElement).Width)
                        {
                            this.SetValue(Canvas.LeftProperty, (this.Parent as FrameworkElement).Width - this.Width);
                        }
                    }
                }
                else
                {
                    if (ValueX + this.Width > (this.Parent as FrameworkElement).Width)
                    {
                        this.SetValue(Canvas.LeftProperty, (this.Parent as FrameworkElement).Width - this.Width);
                    }
                }
            }
            double ValueY = (double)this.GetValue(Canvas.TopProperty);
            if (ValueY < 0)
            {
                this.SetValue(Canvas.TopProperty, 0d);
            }
            else
            {
                if (this is TextObjectV3)
                {
                    if ((this as TextObjectV3).ISminimize)
                    {
                        if (ValueY + 120 > (this.Parent as FrameworkElement).Height)
                        {
                            this.SetValue(Canvas.TopProperty, (this.Parent as FrameworkElement).Height - 120);
                        }
                    }
                    else
                    {
                        if (ValueY + this.Height > (this.Parent as FrameworkElement).Height)
                        {
                            this.SetValue(Canvas.TopProperty, (this.Parent as FrameworkElement).Height - this.Height);
                        }
                    }
                }
                else
                {
                    if (ValueY + this.Height > (this.Parent as FrameworkElement).Height)
                    {
                        this.SetValue(Canvas.TopProperty, (this.Parent as FrameworkElement).Height - this.Height);
                    }
                }
            }


        }

        /// <summary>
        /// Toolbar pen buttons, looked up the first time a text object in draw mode is pressed and
        /// then reused.
        /// </summary>
        BrushButton blackpenbutton = null;
        BrushButton redpenbutton = null;
        BrushButton bluepenbutton = null;
        private void GetBlackPen()
        {
            // Looked up by key in the button controller; the cast gives null if that entry is not
            // a BrushButton.
            blackpenbutton = ButtonController.Controller.Buttons["BlackBrush"] as BrushButton; 
        }

        /// <summary>
        /// Takes the first toolbar button whose state is RedBrush; if there is none the field stays
        /// null and the next press looks again.
        /// </summary>
        private void GetRedPen()
        {
            var buttons = PlayFunction.toolBarSetting.Buttons;
            var res = from pen in buttons
                            where pen.state == "RedBrush"
                            select pen;
            if (res != null)
            {
                if (res.Count() > 0)
                {
                    redpenbutton = res.ToList()[0] as BrushButton;
                }
            }
        }

        private bool isusblkpen = false;
        /// <summary>
        /// Same lookup as GetRedPen for the BlueBrush state.
        /// </summary>
        private void GetBluePen()
        {
            var buttons = PlayFunction.toolBarSetting.Buttons;
            var res = from pen in buttons
                            where pen.state == "BlueBrush"
                            select pen;
            if (res != null)
            {
                if (res.Count() > 0)
                {
                    bluepenbutton = res.ToList()[0] as BrushButton;
                }
            }
        }

        /// <summary>
        /// Set when a text object is pressed with the arrow cursor in its top 45 pixels; cleared at
        /// the start of every press.
        /// </summary>
        private bool stickyCorserUpperArrow = false;
		/// <summary>
		/// Starts a press. Text objects first adjust the drawing tool; Fill and Paint tools then go
		/// to the virtual hooks; otherwise the press records the start state and captures the mouse
		/// for a move or resize.
		/// </summary>
		private void WhiteboardObjectBase_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
            stickyCorserUpperArrow = false;
            PlayFunction.CalvaVo.startFingerTime = 0;

            PlayFunction.CalvaVo.SelectedTextObjectV3 = null;
            if (this is TextObjectV3)
            {
                TextObjectV3 textobjecttemp = this as TextObjectV3;
                textobjecttemp.cover.Width = textobjecttemp.cover.Width;
                textobjecttemp.cover.Height = textobjecttemp.cover.Height;
                var x = e.GetSafePosition(textobjecttemp);
                var xx = x.ToString();
                PlayFunction.CalvaVo.previousclick = textobjecttemp; 
                // Pressing the writing area of a non-minimized text object in draw mode, below its
                // top 40 pixels, arms a pen. Outside Presentation2 it adjusts the black brush in
                // iPad style, or else clicks the black pen button if it is not pressed and then
                // clicks whichever of the black, red or blue buttons is pressed; in Presentation2
                // it sets the black brush directly.
                if (!textobjecttemp.ISminimize)
                {
                    if (PlayFunction.OpMode != OperationMode.Presentation2)
                    {
                        if (textobjecttemp.DrawingMode == TextObjectV3.DrawingModes.draw && x.Y > 40)
                        {

                            if (Config.IsUsingiPadStyle)
                            {
                                PlayFunction.AdjustBrush(new SolidColorBrush(Colors.Black), DrawingType.BlackBrush, true);
                            }
                            else
                            {
                                // blackpenbutton is used without a null check, so the BlackBrush
                                // entry must exist in the button controller.
                                if (blackpenbutton == null) GetBlackPen();
                                if (redpenbutton == null) GetRedPen();
                                if (bluepenbutton == null) GetBluePen();
                                if (!blackpenbutton.isPressed)
                                {
                                    blackpenbutton.buttonClick.click();
                                }
                                if (blackpenbutton.isPressed)
                                {
                                    blackpenbutton.buttonClick.click();
                                }
                                else if (redpenbutton!= null && redpenbutton.isPressed)
                                {
                                    redpenbutton.buttonClick.click();
                                }
                                else if( bluepenbutton != null && bluepenbutton.isPressed)
                                {
                                    bluepenbutton.buttonClick.click();
                                }
                            }
                        }
                    }
                    else
                    {
                        if (textobjecttemp.DrawingMode == TextObjectV3.DrawingModes.draw && x.Y > 40)
                        {
                            PlayFunction.DrawingType = (DrawingType.BlackBrush);
                        }
                    }
                    
                }

                // A resize cursor, or the arrow cursor within the top 45 pixels, means the press
                // is for moving or resizing, so the drawing tool is set to None and the press is
                // marked handled.
                if(this.Cursor != Cursors.None && this.Cursor != Cursors.Arrow)
                {
                    e.Handled = true;
                    PlayFunction.DrawingType = (DrawingType.None);
                }
                else if(this.Cursor == Cursors.Arrow && x.Y <= 45)
                {
                    stickyCorserUpperArrow = true;
                    e.Handled = true;
                    PlayFunction.DrawingType = DrawingType.None;
                }

                // When the toolbar slider is above 1, screen dragging is ended so the press goes
                // to this object.
                if (CalvaVo.ToolBar.Slider.Value > 1)
                {
                    PlayFunction.ScreenOpState = ScreenOpState.Normal;
                    GlobalSetting.IsDraging = false;
                }
            }
			
			// Fill and Paint make this the selected object and run the subclass hook, skipping the
			// move and permission checks below.
			if (PlayFunction.DrawingType == DrawingType.Fill) {
				PlayFunction.SelectedObject = this;
				this.Fill();
			}
			else if (PlayFunction.DrawingType == DrawingType.Paint) {
				PlayFunction.SelectedObject = this;
				this.Paint();
			}
			else {
                // With any other tool active, or a missing permission, the press is left unhandled
                // for the layers below.
                if (!IsMoveable || !IsSizeable || !IsChangeable || PlayFunction.DrawingType != DrawingType.None)
                {
                    return;
                }

				e.Handled = true;

                // A minimized text object lets the press continue past it, while still starting
                // its own drag below.
                if(this is TextObjectV3 && (this as TextObjectV3).ISminimize)
                {
                    e.Handled = false;
                }

                if (!eBook.Utility.Config.brushObjectMoveable && this is BrushObjectV2)
                {
                    return;
                }
                    PlayFunction.SelectedObject = this;
                // Taken in the parent's coordinates because Resizing and the move step compare it
                // with later pointer positions in the same space.
                mouseDown = e.GetPosition(this.Parent as UIElement);

				Point p1 = new Point(this.OBJ_X, this.OBJ_Y);
                Point psizeinpt = new Point(this.OBJ_W, this.OBJ_H);
                // The size goes through the RenderTransform so the anchor matches what is drawn:
                // at OBJ_X 100, OBJ_Y 50 with a 200 by 80 object at scale 1, originArrowPoint is
                // (300,130).
                psizeinpt = this.RenderTransform.Transform(new Point(this.OBJ_W, this.OBJ_H));
                // Brush and line-note objects save their points, and attachments their size,
                // before a possible resize changes them.
                if (_FormatterType == "BrushObject" || _FormatterType == "LineNoteObject")
                    SavePoint ();
                else if(_FormatterType == "AttachmentObject")
                    SaveOriginSize();

                originArrowPoint.X = p1.X + psizeinpt.X;
                originArrowPoint.Y = p1.Y + psizeinpt.Y;

                originW = this.OBJ_W;
                originH = this.OBJ_H;

                // For a text object the starting size comes from its stored boundary instead of
                // the element's Width and Height.
                if (sender is TextObjectV3)
                {
                    originW = (sender as TextObjectV3)._BoundaryPoint.Width;
                    originH = (sender as TextObjectV3)._BoundaryPoint.Height;
                }

                // Other objects are captured only while the screen is in object-selecting state;
                // without capture, MouseMove only hit tests.
                if (PlayFunction.ScreenOpState == ScreenOpState.ObjectSelecting || sender is TextObjectV3)
				{
					this.CaptureMouse(); 
					mouseCapture = true;
					// A press away from the edges starts a move. In Presentation2, with both pages
					// known and the object on a page motherboard or the over-page canvas, it
					// becomes a double-page move; otherwise an ordinary move in the current
					// parent.
					if (posCorner == PositionCorner.None) {
						if (LPage != null && RPage != null && (this.Parent is DefaultMotherboard || this.Parent.Equals(PlayFunction.CalvaVo.OverPageCanvas)) && PlayFunction.OpMode == OperationMode.Presentation2) {
							isDoublePageMoveing = true;
							Point leftPagePosition = UILocation(PlayFunction.CalvaVo.CanvasBase, this);
							mouseDown2 = e.GetPosition(this);
							// The saved transform is combined with each ScaleTransform of the
							// parent's own transform group, so the object keeps its scaled look
							// after leaving that parent for the unscaled move layer.
							TransformGroup tfrNowTarget = (this.Parent as Canvas).RenderTransform as TransformGroup;
                            TransformGroup tfrClone1= new TransformGroup();
							originTranform=this.RenderTransform;
                            tfrClone1.Children.Add(originTranform);
                            if (Config.meetingHubSinglePageNote)
                            {
                                mouseMove = e.GetPosition(this.Parent as Canvas);
                            }
                            else
                            {
                                if (tfrNowTarget != null)
                                {
                                    foreach (Transform tfrClone in tfrNowTarget.Children)
                                    {
                                        if (tfrClone is ScaleTransform)
                                        {
                                            tfrClone1.Children.Add(tfrClone);
                                        }
                                    }
                                    this.RenderTransform = tfrClone1;
                                }
                                ((this.Parent as Canvas).Children).Remove(this);
                                PlayFunction.CalvaVo.ObjectMove.Children.Add(this);

                                mouseMove = e.GetPosition(this.Parent as Canvas);

                                // On the move layer the object is placed at its previous position
                                // measured against CanvasBase, so it does not jump when
                                // re-parented.
                                this.SetValue(Canvas.TopProperty, leftPagePosition.Y);
                                this.SetValue(Canvas.LeftProperty, leftPagePosition.X);
                            }
						}
						else {
							// get mouse down offset
							isMoveing = true;
							mouseMove = e.GetPosition(this.Parent as UIElement);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Finds the page canvases of the object's sheet; the project must be a DefaultProject. In
		/// left turn mode sheet 0 has only a right page, slice 0, and sheet s has left slice 2s-1
		/// and right slice 2s; with SliceCount 6, sheet 2 gives slices 3 and 4, and sheet 3 gives
		/// slice 5 with no right page.
		/// </summary>
		public void InitialLeftRightMotherBoard()
		{
			DefaultProject p = PlayFunction.PlayController.Project as DefaultProject;
			
				if (p.PageTurnMode == "left") {
					
					if (SheetOwner == 0) {
						LPage = null;
						RPage = p.ProcedureList.ProcedureSlice[0].Motherboard as Canvas;
					} 
					else {
						LPage=p.ProcedureList.ProcedureSlice[SheetOwner * 2 - 1].Motherboard as Canvas;
						
						if (SheetOwner * 2 == p.SliceCount)
						{
							RPage = null;
						}
						else 
						{
							RPage=p.ProcedureList.ProcedureSlice[SheetOwner * 2].Motherboard as Canvas;
						}
						
					}
					
				}
				else {
					
					// In the other mode the slices are counted from the end: sheet 0 has only a
					// left page, slice SliceCount-1, and sheet s has right slice SliceCount-2s and
					// left slice SliceCount-2s-1; with SliceCount 6, sheet 1 gives right 4 and
					// left 3, and sheet 3 gives right 0 with no left page.
					if (SheetOwner == 0) {
						RPage = null;
						LPage = p.ProcedureList.ProcedureSlice[p.SliceCount - 1].Motherboard as Canvas;
					} 
					else {
						RPage  = p.ProcedureList.ProcedureSlice[p.SliceCount - SheetOwner * 2 ].Motherboard as Canvas;
						if (SheetOwner * 2 == p.SliceCount) {
							LPage=null;
						} 
						else {
							LPage  = p.ProcedureList.ProcedureSlice[p.SliceCount-SheetOwner*2-1].Motherboard as Canvas;
						}
					}
				}
			
		}
		
		/// <summary>
		/// Returns the target's top-left corner expressed in baseui's coordinates.
		/// </summary>
		private Point UILocation(UIElement baseui, UIElement target)
		{
			GeneralTransform gt = target.TransformToVisual(baseui);
			Point pp = gt.Transform(new Point(0, 0));
			return pp;
		}
		
		
		/// <summary>
		/// Hooks for the Fill and Paint tools; they do nothing unless a subclass overrides them.
		/// </summary>
		public virtual void Fill()
		{
		}
		
		public virtual void Paint()
		{
		}
		
        /// <summary>
        /// Called on a press before a possible resize: SaveOriginSize for attachments, SavePoint
        /// for brush and line-note objects.
        /// </summary>
        public virtual void SaveOriginSize()
        {
        }

        public virtual void SavePoint()
        {

        }

		public virtual void SetSize(Point p1, Point p2)
		{
		}
		
		public virtual void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
		{
		}
		
		/// <summary>
		/// Called on each captured move while a resize edge is active, with the fixed anchor, the
		/// current pointer in parent coordinates, the active edge and the size at the press; the
		/// base does nothing.
		/// </summary>
		public virtual void Resizing(Point p1, Point p2, eBook.Utility.PositionCorner corner, double originW, double originH)
		{
		}
		
		/// <summary>
		/// Records the parent bounds for the known parent types; a parent of another type leaves
		/// the fields as they were, and without a parent the motherboard size at origin 0,0 is
		/// used.
		/// </summary>
		public void GetParentSize()
		{
			if (this.Parent != null) {
				
				if (this.Parent is ImageSection) {
					_ParentX = (this.Parent as ImageSection).InitialBoundaryPoint.X;
					_ParentY = (this.Parent as ImageSection).InitialBoundaryPoint.Y;
					_ParentWidth = (this.Parent as ImageSection).InitialBoundaryPoint.Width;
					_ParentHeight = (this.Parent as ImageSection).InitialBoundaryPoint.Height;
				}
				
				if (this.Parent is LightableKeyboardSection) {
					_ParentX = (this.Parent as LightableKeyboardSection).InitialBoundaryPoint.X;
					_ParentY = (this.Parent as LightableKeyboardSection).InitialBoundaryPoint.Y;
					_ParentWidth = (this.Parent as LightableKeyboardSection).InitialBoundaryPoint.Width;
					_ParentHeight = (this.Parent as LightableKeyboardSection).InitialBoundaryPoint.Height;
				}
				
				if (this.Parent is DefaultMotherboard) {
					_ParentX = (this.Parent as DefaultMotherboard).Bounds.X;
					_ParentY = (this.Parent as DefaultMotherboard).Bounds.Y;
					_ParentWidth = (this.Parent as DefaultMotherboard).Bounds.Width;
					_ParentHeight = (this.Parent as DefaultMotherboard).Bounds.Height;
				}
			} else {
			_ParentX = 0;
			_ParentY = 0;
			_ParentWidth = PlayFunction.PlayControlProperty.MotherboardWidth;
			_ParentHeight = PlayFunction.PlayControlProperty.MotherboardHeight;
			}
			
			// A NaN width in the initial target size is replaced with the play control width, and
			// a NaN height with the top toolbar height.
			if (double.IsNaN (_InitialTargetSize.Width))
				_InitialTargetSize.Width = PlayFunction.PlayControlProperty.PlayControlWidth;
			if (double.IsNaN (_InitialTargetSize.Height))
				_InitialTargetSize.Height = PlayFunction.PlayControlProperty.TopToolbarHeight;
		}
		
		/// <summary>
		/// Reads the attributes common to all objects. FormatterType, the location X and Y, and
		/// InitialTargetSize Width and Height are read without a null check, so a missing one
		/// throws; the other attributes keep their current values when absent.
		/// </summary>
		protected void baseLoadXML(XElement el)
		{
            if (el.Attribute("Name") != null) this._Name = el.Attribute("Name").Value;
            this._FormatterType = el.Attribute("FormatterType").Value;
            if (el.Attribute("Identifier") != null) this._Identifier = el.Attribute("Identifier").Value;
			if (el.Attribute("BackColor") != null) this._BackColor = el.Attribute("BackColor").Value;
			Rect rr = new Rect();
            // Numbers are parsed with PlayFunction.CurrentCultureInfo, so the decimal separator in
            // the file must match that culture or double.Parse throws a FormatException.
            this.OBJ_X = double.Parse(el.Attribute("BoundaryPoint.Bounds.Location.X").Value, PlayFunction.CurrentCultureInfo);
            this.OBJ_Y = double.Parse(el.Attribute("BoundaryPoint.Bounds.Location.Y").Value, PlayFunction.CurrentCultureInfo);
			
			if (el.Attribute("BoundaryPoint.Bounds.Size.Width") != null) {
                this.OBJ_W = double.Parse(el.Attribute("BoundaryPoint.Bounds.Size.Width").Value, PlayFunction.CurrentCultureInfo);
			}
			if (el.Attribute("BoundaryPoint.Bounds.Size.Height") != null) {
                this.OBJ_H = double.Parse(el.Attribute("BoundaryPoint.Bounds.Size.Height").Value, PlayFunction.CurrentCultureInfo);
			}

            // _BoundaryPoint is a snapshot of the bounds just loaded, after any OBJ_W or OBJ_H
            // fallback; later moves do not update it.
            _BoundaryPoint.X = OBJ_X;
            _BoundaryPoint.Y = OBJ_Y;
            _BoundaryPoint.Width = OBJ_W;
            _BoundaryPoint.Height = OBJ_H;

			if (el.Attribute("SheetOwner") != null) SheetOwner = int.Parse(el.Attribute("SheetOwner").Value, PlayFunction.CurrentCultureInfo);
            // Boolean.Parse accepts "true" or "false" in any letter case and throws on anything
            // else.
            if (el.Attribute("isOverPage") != null) isOverPage = Boolean.Parse(el.Attribute("isOverPage").Value);
                
            if (el.Attribute("ForeColor") != null) this._ForeColor = el.Attribute("ForeColor").Value;
			
			rr = new Rect();
            rr.Width = double.Parse(el.Attribute("InitialTargetSize.Width").Value, PlayFunction.CurrentCultureInfo);
            rr.Height = double.Parse(el.Attribute("InitialTargetSize.Height").Value, PlayFunction.CurrentCultureInfo);
			this._InitialTargetSize = rr;
			
			if (el.Attribute("PixelSize") != null) this._PixelSize = double.Parse(el.Attribute("PixelSize").Value, PlayFunction.CurrentCultureInfo);
			
			// Each scale component that is missing stays at 0.
			Point p = new Point();
			if (el.Attribute("Scale.X") != null) p.X = double.Parse(el.Attribute("Scale.X").Value, PlayFunction.CurrentCultureInfo);
			if (el.Attribute("Scale.Y") != null) p.Y = double.Parse(el.Attribute("Scale.Y").Value, PlayFunction.CurrentCultureInfo);
			this._Scale = p;
			
			if (el.Attribute("IsSelected") != null) this._IsSelected = el.Attribute("IsSelected").Value;
			
			if (el.Attribute("LayerIndex") != null) this._LayerIndex = int.Parse(el.Attribute("LayerIndex").Value, PlayFunction.CurrentCultureInfo);
			if (el.Attribute("OrderIndex") != null) this._OrderIndex = int.Parse(el.Attribute("OrderIndex").Value, PlayFunction.CurrentCultureInfo);
            if (el.Attribute("Visible") != null)
            {
                this._Visible = el.Attribute("Visible").Value;
            }

            if (el.Attribute("Opacity") != null) this.Opacity = double.Parse(el.Attribute("Opacity").Value, PlayFunction.CurrentCultureInfo);
		}
		
		public virtual void LoadXML(XElement el)
		{
		}
		
		public virtual void DrawObject()
		{
		}
		
		public virtual void SetBackgroundColor(bool isShow)
		{
		}
		
		public virtual void SetBorderWidth(double borderWidth)
		{
		}
		
		public virtual void SetBorderStyle(string borderStyle)
		{
		}
		
        public virtual void SetBorderColor(SolidColorBrush borderColor)
        { 
        }

        public virtual void ShowHand(bool canShow)
        {
        }

        public virtual void ShowTick(bool canShow)
        {
        }

        public virtual void ShowSequency(bool canShow)
        {
        }

        /// <summary>
        /// Returns this object if its bounds overlap r and null otherwise, with a minimized text
        /// object counted as 50 by 50 at its position. Rect.Intersect leaves the rectangle empty
        /// when there is no overlap, and an empty r always gives null.
        /// </summary>
        public WhiteboardObjectBaseV2 GetUnion(Rect r) {
            
			Rect r2 = new Rect();
			r2.Width = OBJ_W;
			r2.Height = OBJ_H;
			
			if (this is TextObjectV3) {
                
				if (((TextObjectV3)this).ISminimize) {
					r2.Width = 50;
					r2.Height = 50;
		        }
	         }
			
			r2.X = OBJ_X;
			r2.Y = OBJ_Y;
			
			r2.Intersect(r);
			
			if (!r2.IsEmpty) {
				
				return this;
			}
			return null;
		}
		
		/// <summary>
		/// Same effect as the CompareField setter.
		/// </summary>
		public void SetCompareField(int value) {
			_CompareField = value;
		}

        /// <summary>
        /// Writes the attributes that baseLoadXML reads. When the parent is a DefaultMotherboard
        /// its rendered size is saved as the initial target size; otherwise the stored value is
        /// kept.
        /// </summary>
        public void SaveObjectBaseInfo(XElement xElement)
        {
            double xw = this._InitialTargetSize.Width;
            double xh = this._InitialTargetSize.Height;
            DefaultMotherboard m = this.Parent as DefaultMotherboard;
            if (m != null)
            {
                xw = m.ActualWidth;
                xh = m.ActualHeight;
            }

            // FormatterType and Identifier are added without a null check, and the XAttribute
            // constructor throws ArgumentNullException for a null value.
            xElement.Add(new XAttribute ("FormatterType", this._FormatterType));
            xElement.Add(new XAttribute ("Identifier", this._Identifier));
			if (this._BackColor != null) xElement.Add(new XAttribute ("BackColor", this._BackColor));
			
			xElement.Add(new XAttribute ("BoundaryPoint.Bounds.Location.X", this.OBJ_X));
			xElement.Add(new XAttribute ("BoundaryPoint.Bounds.Location.Y", this.OBJ_Y));
			// Width and height are truncated toward zero, so 120.7 is saved as 120, while the
			// location keeps its fraction.
			xElement.Add(new XAttribute ("BoundaryPoint.Bounds.Size.Width", (int)this.OBJ_W));
			xElement.Add(new XAttribute ("BoundaryPoint.Bounds.Size.Height", (int)this.OBJ_H));
			
			if (this._ForeColor != null) xElement.Add(new XAttribute ("ForeColor", this._ForeColor));
			
			xElement.Add(new XAttribute ("InitialTargetSize.Width", (int)xw));
			xElement.Add(new XAttribute ("InitialTargetSize.Height", (int)xh));
			
			if (this._Name != null) xElement.Add(new XAttribute("Name", this._Name));
            
			xElement.Add(new XAttribute ("PixelSize", this._PixelSize));
			
			xElement.Add(new XAttribute ("Scale.X", this._Scale.X));
			xElement.Add(new XAttribute ("Scale.Y", this._Scale.Y));
			
			if (this._IsSelected != null) xElement.Add(new XAttribute ("IsSelected", this._IsSelected));
			
			xElement.Add(new XAttribute ("LayerIndex", this._LayerIndex));
			xElement.Add(new XAttribute ("OrderIndex", this._OrderIndex));
			if (this._Visible != null) {
				
				xElement.Add(new XAttribute ("Visible", this._Visible));
			}

            // Saved as true only for Visible; Collapsed is saved as false.
            xElement.Add(new XAttribute("Visibility", this.Visibility == Visibility.Visible ? true : false));
            xElement.Add(new XAttribute("Opacity", this.Opacity));
            xElement.Add(new XAttribute("SheetOwner", this.SheetOwner));
            xElement.Add(new XAttribute("isOverPage", this.isOverPage));

        }
		
		public virtual void SaveObject()
		{

        }
		
		/// <summary>
		/// Halves the opacity when erasing starts and doubles it when erasing stops, so 0.8 goes to
		/// 0.4 and back to 0.8; repeated calls with the same argument change nothing.
		/// </summary>
		public void Eraseing(bool e) {
			if (e && !isEraseing) {
				isEraseing = true;
				this.Opacity /= 2;
			}
			else if (!e && isEraseing) {
				isEraseing = false;
				this.Opacity *= 2;
			}
		}
		
		/// <summary>
		/// Removes the button, move and book event handlers added by the constructor; removing a
		/// newly created delegate works because delegates compare equal by target and method.
		/// </summary>
		public void Delete()
		{
			this.MouseLeftButtonDown -= new MouseButtonEventHandler(WhiteboardObjectBase_MouseLeftButtonDown);
			this.MouseMove -= new MouseEventHandler(WhiteboardObjectBase_MouseMove);
			this.MouseLeftButtonUp -= new MouseButtonEventHandler(WhiteboardObjectBase_MouseLeftButtonUp);
			
            PlayFunction.JumpPage -= new EventHandler(jumpPage);
            PlayFunction.OnBookPagesTurnStart-=PagesAnimationStart;
            PlayFunction.OnBookSheetIndexChanged -= BookSheetIndexChanged;
            PlayFunction.CalvaVo.flipContent.book.OnBookPagesAnimationCompleted -= PagesAnimationCompleted;
            PlayFunction.CalvaVo.DoublePageInit -= DoublePageInit;
            PlayFunction.CalvaVo.SinglePageInit -= AddToLeftPage;
            PlayFunction.CalvaVo.ExamModeInit -= ExamModeInit;
            PlayFunction.OnBookSave -= AddToLeftPage;
            PlayFunction.OnBookSaveFinish -= RestoreFromLeftPage;
        }

        private void WhiteboardObjectBaseV2_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void WhiteboardObjectBaseV2_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Hook for moving the object to a given position; the base does nothing.
        /// </summary>
        public virtual void MoveTo(double x, double y)
        { 

        }
        /// <summary>
        /// Sets the opacity directly, with no erasing adjustment applied.
        /// </summary>
        public virtual void SetOpacity(double value)
        {
            Opacity = value;
        }
	}
}
