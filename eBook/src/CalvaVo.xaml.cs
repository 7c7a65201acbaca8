/*
 * Builds the e-book reader's visual tree in code and sets up the control's starting state.
 * InitializeComponent creates every named element and nests them: the page canvases sit inside a
 * translated content grid, and the overlay panels, exam boards and toolbars are added to
 * LayoutRoot afterwards so they draw over the pages. It must run before anything else in the
 * constructor touches these fields. The constructor then picks which toolbar panels to show from
 * configuration and puts a please-wait screen into the loading grid. Static fields hold boards,
 * names and the toolbar shared by all instances; ReleaseAllStatic resets them, while the
 * slice-index properties read whatever project GetCurrentProject or GetPreviousProject return.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input.Manipulations;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml.Linq;
using eBook.Buttons;
using eBook.Control;
using eBook.Kinect;
using eBook.Model;

namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        /// <summary>
        /// WPF and Silverlight layout units are 1/96 inch, so at 96 DPI one layout unit equals one
        /// pixel.
        /// </summary>
        private const float DefaultDpi = 96f;
        private const float Deceleration = 0.00096f;
        private const float ExpansionDeceleration = 0.001536f;
        private const float AngularDeceleration = 4.712389e-06f;
        /// <summary>
        /// Linear and expansion flicks share the same minimum speed, while angular flicks have a
        /// separate threshold.
        /// </summary>
        private const float MinimumFlickVelocity = 0.192f;
        private const float MinimumAngularFlickVelocity = 0.0007853982f;
        private const float MinimumExpansionFlickVelocity = 0.192f;
        private const float MaximumFlickVelocityFactor = 15f;
        /// <summary>
        /// With these bounds the largest allowed radius, 240, is four times the smallest, 60.
        /// </summary>
        private const float MinimumRadius = 60f;
        private const float MaximumRadius = 240f;

        #region Layout
        internal UserControl eBookRootUI;
        internal Storyboard wait;
        internal Grid LayoutRoot;
        internal ScaleTransform LayoutRootScale;
        internal Image alicewatermark;
        internal Grid ConatinerOfContentGrid;
        internal Grid GridtoOffset;
        internal TranslateTransform gridTranslateTransform;
        internal Grid ContentGrid;
        internal Canvas CanvasBase;
        internal Border BorderLeft;
        internal Canvas CanvasLeft;
        internal Border BorderBook;
        internal Border PageBall;
        internal Image DrawingBoardLink;
        internal Image ImgCursor;
        internal Canvas OverPageCanvas;
        internal Canvas ObjectMove;
        internal Image WaterMarkIMGLeft;
        internal Image WaterMarkIMGRight;
        internal eBook.Control.FullScreenVideo fullScreenVideoControl;
        internal TextBlock SyncingSign;
        internal Grid gridHeader;
        internal ListBox FocusItem;
        internal Grid gridExit;
        internal ListBox ExitItem;
        internal TextBlock lbTitle;
        internal Border dsCapturepicBlock;
        internal Image dsCapturepic;
        internal TextBlock dsCapturepicText;
        internal Grid gridLoadingWindow;
        internal Grid SyncExamButtonGrid1;
        internal eBook.Control.TeacherExamBoard TeacherExamBoardControl;
        internal Grid SyncExamButtonGrid2;
        internal eBook.Control.StudentExamBoard StudentExamBoardControl;
        internal Grid ScreenShotButtonGrid;
        internal eBook.Control.ScreenShotButtonBoard ScreenShotButtonBoardControl;
        internal Grid MusicRecodeGrid;
        internal eBook.Control.MusicRecodeBoard MusicRecodeControl;
        internal eBook.Control.iPadToolbarPanel iPadToolsPanel;
        internal eBook.Control.iPadToolbarPanelRightSide iPadToolsPanelRightSide;
        internal eBook.Control.ShowiPadToolbarPanel showiPadToolsPanel;
        internal eBook.Control.PopUpToolbar PopupToolBar;
        internal eBook.Control.AnswerOptions AnswerOptionsControl;
        internal BusyIndicator BusyBar;
        internal StackPanel BookMarkPanel;

        /// <summary>
        /// Creates each named element and wires the tree by hand. Within a panel, children added
        /// later draw on top of earlier ones, so the add order sets the stacking. The watermark is
        /// lowest, then the page content, then video, header, exit list, title and loading grid.
        /// The four collapsed board grids come next, and the toolbars, answer options, busy bar and
        /// bookmark panel are last. LayoutRoot takes a scale transform and GridtoOffset a translate
        /// transform, so the whole UI can be zoomed and the content shifted without a new layout
        /// pass. Adding the "wait" storyboard under a fixed resource key throws if this runs twice
        /// on one instance.
        /// </summary>
        public void InitializeComponent()
        {
            eBookRootUI = this;

            wait = new Storyboard();
            Resources.Add("wait", wait);

            LayoutRootScale = new ScaleTransform();
            LayoutRoot = new Grid();
            LayoutRoot.RenderTransform = LayoutRootScale;

            alicewatermark = new Image();
            LayoutRoot.Children.Add(alicewatermark);

            ConatinerOfContentGrid = new Grid();
            gridTranslateTransform = new TranslateTransform();
            GridtoOffset = new Grid();
            GridtoOffset.RenderTransform = gridTranslateTransform;
            ContentGrid = new Grid();

            CanvasBase = new Canvas();
            CanvasLeft = new Canvas();
            BorderLeft = new Border();
            BorderLeft.Child = CanvasLeft;
            BorderBook = new Border();
            PageBall = new Border();
            DrawingBoardLink = new Image();
            ImgCursor = new Image();
            CanvasBase.Children.Add(BorderLeft);
            CanvasBase.Children.Add(BorderBook);
            CanvasBase.Children.Add(PageBall);
            CanvasBase.Children.Add(DrawingBoardLink);
            CanvasBase.Children.Add(ImgCursor);
            ContentGrid.Children.Add(CanvasBase);

            OverPageCanvas = new Canvas();
            ObjectMove = new Canvas();
            CanvasBase.Children.Add(OverPageCanvas);
            ContentGrid.Children.Add(ObjectMove);

            WaterMarkIMGLeft = new Image();
            WaterMarkIMGRight = new Image();
            ContentGrid.Children.Add(WaterMarkIMGLeft);
            ContentGrid.Children.Add(WaterMarkIMGRight);

            GridtoOffset.Children.Add(ContentGrid);
            ConatinerOfContentGrid.Children.Add(GridtoOffset);
            LayoutRoot.Children.Add(ConatinerOfContentGrid);

            fullScreenVideoControl = new eBook.Control.FullScreenVideo();
            LayoutRoot.Children.Add(fullScreenVideoControl);

            SyncingSign = new TextBlock();
            LayoutRoot.Children.Add(SyncingSign);

            gridHeader = new Grid();
            FocusItem = new ListBox();
            gridHeader.Children.Add(FocusItem);
            LayoutRoot.Children.Add(gridHeader);

            gridExit = new Grid();
            ExitItem = new ListBox();
            gridExit.Children.Add(ExitItem);
            LayoutRoot.Children.Add(gridExit);

            lbTitle = new TextBlock();
            LayoutRoot.Children.Add(lbTitle);

            dsCapturepicBlock = new Border();
            dsCapturepic = new Image();
            dsCapturepicText = new TextBlock();
            gridHeader.Children.Add(dsCapturepicBlock);
            gridHeader.Children.Add(dsCapturepic);
            gridHeader.Children.Add(dsCapturepicText);

            gridLoadingWindow = new Grid();
            LayoutRoot.Children.Add(gridLoadingWindow);

            SyncExamButtonGrid1 = new Grid();
            TeacherExamBoardControl = new eBook.Control.TeacherExamBoard();
            SyncExamButtonGrid1.Children.Add(TeacherExamBoardControl);
            SyncExamButtonGrid1.Visibility = TeacherExamBoardControl.Visibility = Visibility.Collapsed;
            LayoutRoot.Children.Add(SyncExamButtonGrid1);

            SyncExamButtonGrid2 = new Grid();
            StudentExamBoardControl = new eBook.Control.StudentExamBoard();
            SyncExamButtonGrid2.Children.Add(StudentExamBoardControl);
            SyncExamButtonGrid2.Visibility = Visibility.Collapsed;
            LayoutRoot.Children.Add(SyncExamButtonGrid2);

            ScreenShotButtonGrid = new Grid();
            ScreenShotButtonBoardControl = new eBook.Control.ScreenShotButtonBoard();
            ScreenShotButtonGrid.Children.Add(ScreenShotButtonBoardControl);
            ScreenShotButtonGrid.Visibility = Visibility.Collapsed;
            LayoutRoot.Children.Add(ScreenShotButtonGrid);

            MusicRecodeGrid = new Grid();
            MusicRecodeControl = new eBook.Control.MusicRecodeBoard();
            MusicRecodeGrid.Children.Add(MusicRecodeControl);
            MusicRecodeGrid.Visibility = Visibility.Collapsed;
            LayoutRoot.Children.Add(MusicRecodeGrid);

            iPadToolsPanel = new eBook.Control.iPadToolbarPanel();
            iPadToolsPanelRightSide = new eBook.Control.iPadToolbarPanelRightSide();
            showiPadToolsPanel = new eBook.Control.ShowiPadToolbarPanel();
            PopupToolBar = new eBook.Control.PopUpToolbar();
            AnswerOptionsControl = new eBook.Control.AnswerOptions();
            BusyBar = new BusyIndicator();
            BookMarkPanel = new StackPanel();
            LayoutRoot.Children.Add(iPadToolsPanel);
            LayoutRoot.Children.Add(iPadToolsPanelRightSide);
            LayoutRoot.Children.Add(showiPadToolsPanel);
            LayoutRoot.Children.Add(PopupToolBar);
            LayoutRoot.Children.Add(AnswerOptionsControl);
            LayoutRoot.Children.Add(BusyBar);
            LayoutRoot.Children.Add(BookMarkPanel);

            Content = LayoutRoot;
        }
        #endregion

        /// <summary>
        /// Clears the static state that all CalvaVo instances share. Without this, boards, names and
        /// the toolbar from an earlier book stay reachable.
        /// </summary>
        public static void ReleaseAllStatic()
        {
            // Project references are dropped first. The three text fields become empty strings
            // rather than null, so after a reset they differ from their never-assigned state,
            // which is null.
            presentationProject = null;
            practiceProject = null;
            LeftMotherBoard = null;
            RightMotherBoard = null;
            Device = "";
            BookName = "";
            ApplicationName = "";
            // initialComplete returns to its declared starting value of false.
            initialComplete = false;
            IsolatedStorageFile userStore = IsolatedStorageFile.GetUserStoreForApplication();
            // After this, ZoomScale throws until ToolBar is assigned again, because it
            // dereferences ToolBar without a null check.
            ToolBar = null;
            buttonImageControl = null;
        }

        /// <summary>
        /// These are public delegate fields rather than events, so any holder of the instance can
        /// replace or invoke them directly.
        /// </summary>
        public EventHandler SinglePageInit;
        public EventHandler DoublePageInit;
        public EventHandler ExamModeInit;

        public EventHandler ContentLoaded;
        /// <summary>
        /// Reads the slice index straight from GetCurrentProject's result with no null check, so a
        /// null project surfaces here as a NullReferenceException; PreviousReadingSliceIndex guards
        /// this case instead.
        /// </summary>
        public int CurrentProjectSliceIndex
        {
            get
            {
                IProject project = GetCurrentProject();
                return project.CurrentSliceIndex;
            }
        }

        private IList<eBook.Utility.WhiteboardObjectRecordList> whiteboardObjectRecordLists;
        /// <summary>
        /// Read-only view of _currentIndex, which starts at 0.
        /// </summary>
        public int CurrentIndex
        {
            get
            {
                return _currentIndex;
            }
        }
        public IProject CurrentProject
        {
            get
            {
                return GetCurrentProject();
            }
        }
        int _currentIndex = 0;

        /// <summary>
        /// Falls back to 0 when GetPreviousProject returns null, so a caller cannot tell "no
        /// previous project" apart from slice 0.
        /// </summary>
        public int PreviousReadingSliceIndex
        {
            get
            {
                IProject project = GetPreviousProject();
                if (project != null)
                    return project.CurrentSliceIndex;
                else
                    return 0;
            }
        }

        private FloatableWindow visibleFloatWindow;

        public eBook.Utility.LayoutState layoutSate;
        public bool IsWideForm = false;
        public FlipContent flipContent;

        public Grid thumbViewBaseGrid;
        public ListBox lstThumbView;
        public eBook.View.NoteListeSelectorView NoteSwitchSelector;
        public StackPanel thumbStackPanel;

        /// <summary>
        /// Static, so it reads the shared ToolBar's slider, and every instance sees the same zoom
        /// value.
        /// </summary>
        public static double ZoomScale
        {
            get
            {
                return CalvaVo.ToolBar.Slider.Value;
            }
        }


        private double borderWidth = 0;
        private Color borderColor = Colors.Purple;

        #region temp color picker floating window variable
        double colorPickerClickedX;
        double colorPickerClickedY;
        double colorPickerX;
        double colorPickerY;
        double colorPickerW;
        double colorPickerH;

        #endregion

        #region Create object on Page
        /// <summary>
        /// The static fields in this region are shared by every CalvaVo instance and are reset by
        /// ReleaseAllStatic.
        /// </summary>
        public static Canvas LeftMotherBoard;
        public static Canvas RightMotherBoard;
        public WhiteboardDrawingV2 WhiteboardDrawing;
        /// <summary>
        /// Device, BookName and ApplicationName have no initializer, so they are null until first
        /// set and empty strings after ReleaseAllStatic.
        /// </summary>
        public static string Device;
        public static string BookName;
        public static string ApplicationName;
        /// <summary>
        /// Static, unlike _isDirty below: a value set through one instance is seen by all of them.
        /// </summary>
        public static bool initialComplete = false;
        public bool _isDirty = false;
        #endregion

        #region ToolBar
        public static ToolBarV3 ToolBar;
        #endregion

        #region Hand
        public Hand LeftHand;
        public Hand RightHand;
        #endregion

        #region Control Panel of Scribbling
        /// <summary>
        /// Each colour picker gets its own floating window and open flag, created along with the
        /// instance.
        /// </summary>
        private FloatableWindow floatWindowLineColorPicker = new FloatableWindow();
        ColorPickerControl.ColorPicker lineColorPicker = new ColorPickerControl.ColorPicker();
        bool isLineColorPickerFloatWindowOpened = false;

        /// <summary>
        /// The localized strings are read once, when the instance is created.
        /// </summary>
        string strSaveAndExit = eBook.Resources.Localization.SaveAndExit;
        string strExitAfterSave = eBook.Resources.Localization.ExitAfterSave;

        private FloatableWindow floatWindowWordColorPicker = new FloatableWindow();
        ColorPickerControl.ColorPicker wordColorPicker = new ColorPickerControl.ColorPicker();
        bool isWordColorPickerFloatWindowOpened = false;

        public static ButtonImageControl buttonImageControl;

        /// <summary>
        /// Field initializers run before the constructor body, so these hold the host content size
        /// at construction time; later resizes do not update them.
        /// </summary>
        private double originWidth = Application.Current.Host.Content.ActualWidth;
        private double originHeight = Application.Current.Host.Content.ActualHeight;
        #endregion

        #region Thumbnails
        private string hasMakeThumb = "0";
        private bool isColorPickerMouseDown = false;
        private int hasMakedThumbCount = 0;
        private int TotalThumbPage = 0;
        public PreLoadImages ImagesPreLoaded = new PreLoadImages();
        #endregion

        #region Procedures
        private IEnumerable<XElement> procedurelist = null;
        private List<IProcedureSlice> procedureSliceList = null;
        #endregion

        #region MediaElement
        public MediaElement MediaElement1;
        public MediaElement MediaElement2;
        public MediaElement MediaElement3;
        public MediaElement BgMusicMediaElement;
        #endregion

        #region errorListWindow
        public ErrorListWindow errorListWindow;
        #endregion

        #region fetchNumber
        public FetchRandomNumberControl fetchNumber;
        #endregion

        #region snapShot
        public SnapShotControl cb;
        #endregion

        #region myFavorite
        public MyFavoriteList myFavorite;
        #endregion

        #region mediaListControl
        public MediaListControl mediaListControl;
        #endregion

        #region searchTextWindow
        public SearchTextWindow searchTextWindow;
        #endregion

        #region SkypeCallWindow
        public SkyepeCalloutNotifyWindow SkypeCallWindow;
        #endregion

        #region missionMarkerUI
        public LoadNotesListWindow NotesListWindow;
        #endregion

        #region Dummy Page
        Canvas dummyPageLeft;
        Canvas dummyPageRight;
        #endregion Dummy Page

        private TextCopyWidow textCopyWindow;
        public SwitchJump switchJump;

        public FileExportBoard fileExportBoard;

        #region PinchGesture
        public ProgressControl progressControl;
        #endregion

        public Grid inPrintingGrid;

        public ScreenShotGridView screenShotGridView;

        public EventHandler LoadPageComplete;

        #region AddObject

        private Point clickPosition;

        public Canvas downMotherBoard;

        private Canvas downBaseMotherBoard;

        public bool onDrawingBoard = false;

        #endregion AddObject

        #region silence save mediaElementCMD
        private bool silentSaveNote = false;
        #endregion 

        bool isMouseCaptured;
        /// <summary>
        /// ManipulationProcessor2D turns manipulator positions into translation, scale and rotation
        /// deltas. InertiaProcessor2D advances only when its Process method is called with a
        /// timestamp, so inertia needs a periodic caller.
        /// </summary>
        ManipulationProcessor2D manipulationProcessor;
        InertiaProcessor2D inertiaProcessor;
        DispatcherTimer inertiaTimer;
        double startScale;
        Point startScroll;
        public long startFingerTime;
        UIElement prevSelectedItem;
        bool rightHandClosed;
        bool leftHandClosed;

        private Point pointerOrigin;
        private double originOffsetX;
        private double originOffsetY;
        private Model.ObjectV2.TextObjectV3 activeTextObject;


        /// <summary>
        /// InitializeComponent has to run first, since every element field used below is null until
        /// it builds the tree.
        /// </summary>
        public CalvaVo()
        {
            InitializeComponent();
            #region adjust toolbar panels

            // When ToolBarDefaultShow is set, only the small show panel may appear; otherwise the
            // full panels may. For example, ToolBarDefaultShow false, IsUsingiPadStyle true and
            // rightSideiPadToolBar false leave iPadToolsPanel visible and the other two collapsed.
            // With IsUsingiPadStyle false, every panel ends collapsed in either branch.
            if (eBook.Utility.Config.ToolBarDefaultShow)
            {
                showiPadToolsPanel.Visibility = eBook.Utility.Config.IsUsingiPadStyle ? Visibility.Visible : Visibility.Collapsed;
                iPadToolsPanel.Visibility = Visibility.Collapsed;
                iPadToolsPanelRightSide.Visibility = Visibility.Collapsed;
            }
            else
            {
                iPadToolsPanel.Visibility = eBook.Utility.Config.IsUsingiPadStyle ? Visibility.Visible : Visibility.Collapsed;
                // The right-side panel is shown only when rightSideiPadToolBar and iPad style are
                // both on.
                if (eBook.Utility.Config.rightSideiPadToolBar)
                    iPadToolsPanelRightSide.Visibility = eBook.Utility.Config.IsUsingiPadStyle ? Visibility.Visible : Visibility.Collapsed;
                else
                    iPadToolsPanelRightSide.Visibility = Visibility.Collapsed;
                showiPadToolsPanel.Visibility = Visibility.Collapsed;
            }


            #endregion


            // The loading grid starts visible with a new please-wait screen, and this constructor
            // does not hide it again.
            gridLoadingWindow.Visibility = Visibility.Visible;
            eBook.Control.UCPleaseWaitScreen pleaseWaitScreen = new Control.UCPleaseWaitScreen();
            gridLoadingWindow.Children.Add(pleaseWaitScreen);

            #region hide the Page Ball
            PageBall.Visibility = Visibility.Collapsed;
            #endregion  
            alicewatermark.Visibility = Visibility.Collapsed;
        }
        #region each mode initialization part
        bool testExpressActioninLoading = false;
        #endregion each mode  initialization part

        #region eBook Practice Communication
        public eBook.Utility.Communication eBookCommunication = null;
        #endregion
        public bool iseBookInitialLoadingComplete = false;

        #region reselect
        double tx = 0;
        double ty = 0;
        #endregion
        int booksindex = 0;
        string[] bookslist = new string[] { "工具書討論", "產品部年度規劃會議議程" };

        int temptestpgc = 2;

        public RichTextBox FocusItemRTB = null;
        public bool canSendeBookCommand = true;
        private bool isDragToolCaptureMouse = false;

        private int RecordedSliceIndex = -1;
        private DateTime pwheel = System.DateTime.Now;
        private double wheelaccerate = 1;


        /// <summary>
        /// Initialized to an empty list, so items can be added without a null check.
        /// </summary>
        public List<Image> NoteMarskOnThumb = new List<Image>();

        /// <summary>
        /// Each instance gets its own GlobalSetting object rather than a shared one.
        /// </summary>
        public eBook.Utility.GlobalSetting EnvironmentSetting = new eBook.Utility.GlobalSetting();

        public bool InStickyDrawing = false;
        private bool previousMoveingIsStickyDrawing = false;

        BrushButton blackpenbutton = null;

        #region Sync
        public eBook.Sync.DataPackageFormat finalDelayToPerformPackage = null;
        #endregion



        private bool wbobjMotherBoardSelected = false;

        public Model.ObjectV2.TextObjectV3 previousclick = null;

        public bool isNeedtoCallSelect = false;
        private SolidColorBrush temp = null;
        BrushButton redbrbtn = null;

        #region TouchPad object translate
        private bool CanTouchReactionForTranslate = false;
        private bool CanTouchReactionForZoom = false;
        private double tmpX = 0;
        private double tmpY = 0;
        private bool CanTranslate = true;
        private bool CanScale = true;
        private bool CanRotate = true;
        private bool IsEnableToPageTurn = true;
        private UIElement TouchPadSelectedUIELEMENT = null;
        private int TouchPoints = 0;
        private bool CanInteriaWork = false;
        private double fractionProduct = 1.0;
        private bool isPossiblePurposeToTurnPage = false;
        private float maxVelocity = 0;
        private Point cnter = new Point(0.0, 0.0);
        private bool IsIntertiaing = false;
        #endregion

        public bool isFlingTurningPage = false;
        private int PendingGotopageCommand = -1;
        private bool CanAcceptGotoCmd = false;

        #region click jump
        private int onCliceIndexChangedGoto = -1;
        #endregion

        private App contorllerapp = null;

        string scalestr = "1";

        private long preTime = -1;
        public int SheetLeftPageIndex = -1;
        public int SheetRightPageIndex = 0;
        /// <summary>
        /// Starts null; the constructor creates no timer here.
        /// </summary>
        private DispatcherTimer screenShotTimer = null;
    }
}
