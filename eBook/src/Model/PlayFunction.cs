using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Xml.Linq;
using eBook.Control;
using eBook.Model.Animation;
using eBook.Utility;
using eBook.View;
using SLMitsuControls;

namespace eBook.Model
{
    /// <summary>
    /// The player's shared state and the operations on it. The reading screen, the play
    /// controller, the toolbar buttons, the pages and their objects all read and set the current
    /// mode, tool, layout and user here, so there is one copy of each for the whole player.
    /// </summary>
    public static class PlayFunction
    {
        #region Types

        /// <summary>
        /// Where an exam stands: not started, ready to start, being answered, or finished.
        /// </summary>
        public enum OperactionStates
        {
            None,
            Initial,
            Operacting,
            Finish
        }

        /// <summary>
        /// This reader's part in a synchronised reading: none, the one who leads, or one who follows.
        /// </summary>
        public enum SocketConnectStates
        {
            None,
            Sender,
            Receiver
        }

        #endregion

        #region The screen and the controller

        /// <summary>
        /// The reading screen.
        /// </summary>
        public static CalvaVo CalvaVo;

        /// <summary>
        /// The controller that turns the pages in the current mode.
        /// </summary>
        public static PlayControlBase PlayController;

        /// <summary>
        /// The practice controller kept while another mode's controller is in use.
        /// </summary>
        public static PlayControlBase PracticePlayController;

        /// <summary>
        /// Where the pages are shown in the window; set by SetPlayControlProperty.
        /// </summary>
        public static PlayContolProperties PlayControlProperty;

        public static ZoomAnimation ZoomAnimationController;
        public static ShiftAnimation ShiftAnimationController;
        public static AnimationMessageView AnimationMessageBox;
        public static eBook.Buttons.ToolBarSetting toolBarSetting;
        public static DrawBox DrawBox;
        public static DrawBoxV2 DrawBoxV2;
        public static TextToolBox textToolBox;
        public static DrawingBoard DrawingBoard;

        /// <summary>
        /// The drawing boards of the pages; made by the reading screen once DrawingBoard is there.
        /// </summary>
        public static DrawingBoardCollection DrawingBoardCollection;
        public static SearchTextEngine SearchEngine;
        public static TextEngine.TextController TextController;
        public static LoadNotesActivity NotesListLoadingEngine;

        /// <summary>
        /// The image that stands in for the mouse pointer while a tool is in use.
        /// </summary>
        public static Image ImgCursor;

        /// <summary>
        /// The name and path boxes of the open attachment dialog.
        /// </summary>
        public static TextBox AttachmentFileName;
        public static TextBox AttachmentFilePath;

        /// <summary>
        /// The objects shown full screen. Each starts as an empty object (IsNull) until an object
        /// of the page takes its place.
        /// </summary>
        public static PictureScrollObject MirrorPictureScrollObject = new PictureScrollObject();
        public static RotationImageObject MirrorRotationImageObject = new RotationImageObject();
        public static RotationImageObject MirrorVideoObject = new RotationImageObject();

        public static Canvas LastWhiteobjectOnClick;

        /// <summary>
        /// Gives the player the reading screen it is shown on.
        /// </summary>
        public static void SetPcCalvaVo(CalvaVo calvaVo)
        {
            CalvaVo = calvaVo;
        }

        #endregion

        #region Modes and states

        public static OperationMode OpMode = OperationMode.Presentation;
        public static OperationMode PreviousOpMode = OperationMode.Presentation;
        public static OperationMode OPModeWithExpressMode = OperationMode.Presentation;
        public static bool InForcingModeSwitch = false;
        public static bool IsSwitchingModeForExpressMode = false;

        public static PlayState playState = PlayState.None;
        public static PlayState InitialPlayState = PlayState.None;

        public static OperactionStates OperactionState = OperactionStates.None;
        public static SocketConnectStates SocketConnectState = SocketConnectStates.None;
        public static ScreenShotSyncState screenShotSyncState = ScreenShotSyncState.None;

        public static DrawingType DrawingType = DrawingType.None;
        public static DrawingType currnetPanState = DrawingType.None;
        public static DrawingType screenShotType = DrawingType.None;

        /// <summary>
        /// What a press on the page does: select objects, zoom, drag the page, ... Read also as
        /// ScreenOpState.
        /// </summary>
        public static ScreenOpState screenOpState = ScreenOpState.ObjectSelecting;

        public static ScreenOpState ScreenOpState
        {
            get { return screenOpState; }
            set { screenOpState = value; }
        }

        public static ObjectInsertType objectInsertType = ObjectInsertType.None;
        public static ResizeCursor resizeCursor = ResizeCursor.None;
        public static CustomizeCursor customizeCursor = CustomizeCursor.Default;
        public static DrawBoxState drawBoxState = DrawBoxState.DrawBoxClose;
        public static DrawingBoardState DrawingBoardState = DrawingBoardState.DrawingBoardClose;
        public static TextToolBoxState textToolBoxState = TextToolBoxState.TextToolBoxClose;
        public static eBook.Utility.ToolBox toolBoxState = eBook.Utility.ToolBox.ToolBoxClose;
        public static ToolHideMode toolHideMode = ToolHideMode.Show;
        public static PopupToolBarType PopupToolBarType = PopupToolBarType.None;
        public static AnswerHint AnswerHintSwitch = AnswerHint.Hidden;
        public static bool RecoverAnswerHint = false;
        public static VolumeControlTarget VolumeTarget = VolumeControlTarget.Background;

        /// <summary>
        /// The page edge the pointer is over, for a page turn on press.
        /// </summary>
        public static MarginOrigin MarginSide = MarginOrigin.None;

        public static LayoutState SinglePageLayoutState = LayoutState.Proportional;
        public static LayoutState DoublePageLayoutState = LayoutState.Proportional;
        public static LayoutState PreviousLayoutStateSetting = LayoutState.Proportional;
        public static bool CanChangeRaioAndLayoutState = true;
        public static bool isRatioChanged = false;

        public static bool IsInitialing = false;
        public static bool IsPracticeModeReady = false;
        public static bool IsInActionAbleObject = false;
        public static bool IsInJumpObject = false;
        public static bool IsHost = false;
        public static bool IsexistExternalApp = false;
        public static bool SilentSaveAndExitMode = false;

        /// <summary>
        /// Time of one page turn of the flip book, in milliseconds.
        /// </summary>
        public static int flipPageInterval = 500;

        #endregion

        #region Drawing

        public static SolidColorBrush SelectedBorderColor = new SolidColorBrush(Colors.Black);
        public static string SelectedBorderStyle = "Solid";
        public static double SelectedBorderWidth = 1;

        /// <summary>
        /// Highlighter strokes are drawn with opacityRate when isOpacity is on.
        /// </summary>
        public static bool isOpacity = false;
        public static double opacityRate = 0.5;

        public static double FontSize = 14;
        public static FontFamily FontFamily = new FontFamily("Arial");
        public static SolidColorBrush FontColor = new SolidColorBrush(Colors.Black);

        public static WhiteboardObjectBaseV2 SelectedObject;
        public static List<UIElement> SelectedItemList = new List<UIElement>();
        public static string SliceTypeWhenSelectItem;

        /// <summary>
        /// An object waiting for a press on the page, that places it there (objectInsertType
        /// says which one).
        /// </summary>
        public static WhiteboardObjectBase InsertedPictureObject;
        public static WhiteboardObjectBase InsertedVideoObject;
        public static WhiteboardObjectBase InsertedGifObject;
        public static WhiteboardObjectBaseV2 InsertedPictureObjectV2;
        public static WhiteboardObjectBaseV2 InsertedVideoObjectV2;
        public static WhiteboardObjectBaseV2 InsertedGifObjectV2;
        public static WhiteboardObjectBaseV2 InsertedObjectV2;
        public static bool isDefaultFileName = true;

        #endregion

        #region Sound

        public static double BackgroundVolume = 1.0;
        public static double ForegroundVolume = 1.0;

        #endregion

        #region The book

        /// <summary>
        /// Numbers in the book's XML are read with this culture.
        /// </summary>
        public static CultureInfo CurrentCultureInfo = new CultureInfo("en-US");

        public static XDocument DocIndex;
        /// <summary>The reader's settings, GlobalSetting.xml in the application package.</summary>
        public static XDocument DocConfig = LoadPackaged("GlobalSetting.xml");
        public static List<XElement> BookXMLList;
        public static DefaultProject.structProjectMetadata ProjectMetadata;
        public static AffectTable affectTable;
        public static List<ProjectImage> ProjectImages = new List<ProjectImage>();
        public static IEnumerable<XElement> MyFavoriteElemenmts;
        public static List<int> AnsweredSliceIndexList = new List<int>();
        public static int OperationStartPageIndex = 0;

        /// <summary>
        /// An XML file of the application package, read as Silverlight reads one beside the
        /// player; null when the package has none.
        /// </summary>
        static XDocument LoadPackaged(string fileName)
        {
            StreamResourceInfo sri = Application.GetResourceStream(new Uri(fileName, UriKind.Relative));
            if (sri == null)
                return null;
            using (Stream stream = sri.Stream)
                return XDocument.Load(stream);
        }

        /// <summary>
        /// The design size of a page, recorded from the first page's motherboard.
        /// </summary>
        public static double motherBoardWidth = 0;
        public static double motherboardHeight = 0;
        public static Size DefaultMotherboardBoundSize = Size.Empty;

        public static string NoteXMLURL;
        public static string UploadNoteName;
        public static Buttons.ClickFunction.Discussion.GroupDiscussData groupDiscussData;

        /// <summary>
        /// The identifier of the page being read.
        /// </summary>
        public static string CurrentSilceIdentifier
        {
            get
            {
                IProcedureSlice slice = CurrentSlice();
                return slice != null ? slice.SliceIdentifier : string.Empty;
            }
        }

        #endregion

        #region Toolbar

        public static string ToolBarID = "-1";
        public static bool ButtonMoveable = false;
        public static int ButtonAnimation = 0;
        public static int currentToolBarSettingCount = 0;

        #endregion

        #region User

        /// <summary>
        /// The login the page hands in (Config.LoginUserName); the profile files are named after it.
        /// </summary>
        public static string LoginUserName
        {
            get { return Config.LoginUserName; }
            set { Config.LoginUserName = value; }
        }

        /// <summary>
        /// The profile of the user that the settings are saved under.
        /// </summary>
        public static string ProfileName = "Default";

        public static string MaterialID;
        public static string PracticingUserID;
        public static string PracticingUserName;
        public static string PracticingUserPw;
        public static string PracticingUserPwMD5;

        #endregion

        #region Events

        public static EventHandler OnBookSheetIndexChanged;
        public static EventHandler OnBookPagesTurnStart;
        public static EventHandler OnBookPagesTurnEnd;
        public static EventHandler OnBookDropNoPageTurn;
        public static EventHandler OnBookSave;
        public static EventHandler OnBookSaveFinish;
        public static EventHandler JumpPage;
        public static EventHandler ChangeScale;

        #endregion

        #region Layout

        /// <summary>
        /// Lays the pages out in the window, keeping the pages' proportions. The area left by the
        /// four margins is scaled by widthRate and heightRate (a rate of 0 leaves it whole), the
        /// pages (pageCount of them side by side) are fitted into it and centred, and then moved by
        /// offsetX and offsetY.
        /// </summary>
        public static void SetPlayControlProperty(double widthRate, double heightRate, double offsetX, double offsetY,
            double marginLeft, double marginTop, double marginRight, double marginBottom, string pageCount, IProject project = null)
        {
            int count;
            if (!int.TryParse(pageCount, out count) || count < 1)
                count = 1;

            SetLayout(marginTop, marginBottom, marginLeft, marginRight, offsetX, offsetY,
                widthRate, heightRate, true, true, true, count, project);
        }

        /// <summary>
        /// Lays the pages out in the window between the toolbars. With keepRatio the pages
        /// (pageCount of them side by side) are fitted into the area and keep their proportions;
        /// without it they fill the area, scaled by widthRate and heightRate. A page block that is
        /// not centred on an axis starts at offsetX or offsetY from the window's edge; a centred
        /// one is moved by them.
        /// </summary>
        public static void SetPlayControlProperty(double topToolbarHeight, double bottomToolbarHeight, double leftToolbarWidth, double rightToolbarWidth,
            double offsetX, double offsetY, double widthRate, double heightRate,
            bool keepRatio, bool centerHorizontal, bool centerVertical, int pageCount, IProject project)
        {
            SetLayout(topToolbarHeight, bottomToolbarHeight, leftToolbarWidth, rightToolbarWidth, offsetX, offsetY,
                widthRate, heightRate, keepRatio, centerHorizontal, centerVertical, pageCount < 1 ? 1 : pageCount, project);
        }

        private static void SetLayout(double top, double bottom, double left, double right, double offsetX, double offsetY,
            double widthRate, double heightRate, bool keepRatio, bool centerHorizontal, bool centerVertical, int pageCount, IProject project)
        {
            PlayContolProperties p = PlayControlProperty;

            p.WindowWidth = Application.Current.Host.Content.ActualWidth;
            p.WindowHeight = Application.Current.Host.Content.ActualHeight;
            p.TopToolbarWidth = p.WindowWidth;
            p.TopToolbarHeight = top;
            p.BottomToolbarWidth = p.WindowWidth;
            p.BottomToolbarHeight = bottom;

            p.WidthLimit = Math.Max(0, p.WindowWidth - left - right);
            p.HeightLimit = Math.Max(0, p.WindowHeight - top - bottom);

            double areaWidth = p.WidthLimit * (widthRate > 0 ? widthRate : 1);
            double areaHeight = p.HeightLimit * (heightRate > 0 ? heightRate : 1);

            // The design size of the pages: the first page's own (its Bounds are rescaled with the
            // layout), or the size recorded before when no project is given.
            double pageWidth = motherBoardWidth;
            double pageHeight = motherboardHeight;
            if (project != null && project.ProcedureList != null && project.ProcedureList.ProcedureSlice.Count > 0
                && project.ProcedureList.ProcedureSlice[0].Motherboard != null)
            {
                IMotherboard motherboard = project.ProcedureList.ProcedureSlice[0].Motherboard;
                pageWidth = motherboard.OriginMotherboardWidth;
                pageHeight = motherboard.OriginMotherboardHeight;
            }
            double designWidth = pageWidth * pageCount;
            double designHeight = pageHeight;

            double width = areaWidth;
            double height = areaHeight;
            if (keepRatio && designWidth > 0 && designHeight > 0)
            {
                double scale = Math.Min(areaWidth / designWidth, areaHeight / designHeight);
                width = designWidth * scale;
                height = designHeight * scale;
            }

            p.PlayControlWidth = width;
            p.PlayControlHeight = height;
            p.PlayControlX = centerHorizontal ? left + (p.WidthLimit - width) / 2 + offsetX : offsetX;
            p.PlayControlY = centerVertical ? top + (p.HeightLimit - height) / 2 + offsetY : offsetY;
            p.PlayControlOffsetX = offsetX;
            p.PlayControlOffsetY = offsetY;
            p.WidthCoVar = designWidth > 0 ? width / designWidth : 1;
            p.HeightCoVar = designHeight > 0 ? height / designHeight : 1;
            p.MotherboardWidth = width / pageCount;
            p.MotherboardHeight = height;

            PlayControlProperty = p;
        }

        /// <summary>
        /// Layout states are stored by number: 1 Proportional, 2 Distortion, 3 FullScreen.
        /// </summary>
        public static LayoutState GetLayoutState(int value)
        {
            switch (value)
            {
                case 2:
                    return LayoutState.Distortion;
                case 3:
                    return LayoutState.FullScreen;
                default:
                    return LayoutState.Proportional;
            }
        }

        /// <summary>
        /// The number of a layout state written by name; 0 for a name that is none of them.
        /// </summary>
        public static int GetLayoutStateValue(string name)
        {
            if (name == LayoutState.Proportional.ToString())
                return 1;
            if (name == LayoutState.Distortion.ToString())
                return 2;
            if (name == LayoutState.FullScreen.ToString())
                return 3;
            return 0;
        }

        /// <summary>
        /// Where element lies in container. An element that cannot be placed in it (not in the
        /// same tree) gives (32768, 32768).
        /// </summary>
        public static Point UILocation(UIElement container, UIElement element)
        {
            try
            {
                return element.TransformToVisual(container).Transform(new Point(0, 0));
            }
            catch (Exception)
            {
                return new Point(32768, 32768);
            }
        }

        /// <summary>
        /// Shows the page ball of the kind given ("2" for double pages, "3" for a practice page)
        /// at the size given.
        /// </summary>
        public static void ChangePageBallPic(string kind, Border pageBall, double width, double height)
        {
            Image ball = new Image();
            ball.Source = new BitmapImage(new Uri("/eBook;component/Images/PageBall" + kind + ".png", UriKind.Relative));
            ball.Stretch = Stretch.Uniform;
            pageBall.Child = ball;
            pageBall.Width = width;
            pageBall.Height = height;
        }

        /// <summary>
        /// Shows the picture of customizeCursor in the cursor image, at the size given, from the
        /// image set named (the folder under Images). While a picture stands in for the pointer,
        /// the container's own pointer is hidden.
        /// </summary>
        public static void ChangeCursorImage(string imageSet, Image cursorImage, double width, double height, Canvas container)
        {
            if (cursorImage == null)
                return;

            cursorImage.Source = new BitmapImage(new Uri("/eBook;component/Images/" + imageSet + "/" + customizeCursor.ToString() + ".png", UriKind.Relative));
            cursorImage.Width = width;
            cursorImage.Height = height;

            if (container != null && customizeCursor != CustomizeCursor.Default)
                container.Cursor = Cursors.None;
        }

        /// <summary>
        /// Brings the page drag back in line with the zoom: while the page is zoomed in and no
        /// tool or insert is in use, a press drags the page.
        /// </summary>
        public static void resetDragingValue()
        {
            if (CalvaVo.ToolBar == null || CalvaVo.ToolBar.Slider == null)
                return;

            if (CalvaVo.ToolBar.Slider.Value > 1
                && DrawingType == DrawingType.None
                && objectInsertType == ObjectInsertType.None)
            {
                ScreenOpState = ScreenOpState.Drag;
                GlobalSetting.IsDraging = true;
            }
        }

        /// <summary>
        /// Shows again what the flip book shows of its pages, after a tool or a page changed.
        /// </summary>
        public static void BookRefreshMethod()
        {
            if (OpMode == OperationMode.Presentation2 && CalvaVo != null && CalvaVo.flipContent != null)
                CalvaVo.flipContent.BookRefresh();
        }

        #endregion

        #region Pages and objects

        private static IProcedureSlice CurrentSlice()
        {
            IProject project = PlayController != null ? PlayController.Project : null;
            if (project == null && CalvaVo != null)
                project = CalvaVo.CurrentProject;
            if (project == null || project.ProcedureList == null)
                return null;

            int index = project.CurrentSliceIndex;
            if (index < 0 || index >= project.ProcedureList.ProcedureSlice.Count)
                return null;
            return project.ProcedureList.ProcedureSlice[index];
        }

        private static Canvas CurrentMotherboard()
        {
            IProcedureSlice slice = CurrentSlice();
            return slice != null ? slice.Motherboard as Canvas : null;
        }

        /// <summary>
        /// The object under (x, y) of target's own coordinates: of the whiteboard objects on
        /// target, and one level down inside its image sections, the one with the highest z-index.
        /// A flipped arrow is hit where it is drawn, a full width or height back from its corner.
        /// Every object hit is kept in SelectedItemList, which a page answered in order reads.
        /// </summary>
        public static UIElement GetSelectedItem(UIElement target, double x, double y)
        {
            Panel panel = target as Panel;
            if (panel == null)
                return null;

            UIElement selected = null;
            int selectedZ = int.MinValue;
            SelectedItemList.Clear();
            foreach (UIElement child in panel.Children)
            {
                bool childHit = IsHit(child, x, y);
                if (childHit)
                    SelectedItemList.Add(child);
                if (childHit && ZIndexOf(child) >= selectedZ)
                {
                    selected = child;
                    selectedZ = ZIndexOf(child);
                }

                if (child is ImageSection)
                {
                    foreach (UIElement inner in (child as ImageSection).Children)
                    {
                        bool innerHit = IsHit(inner, x, y);
                        if (innerHit)
                            SelectedItemList.Add(inner);
                        if (innerHit && ZIndexOf(inner) >= selectedZ)
                        {
                            selected = inner;
                            selectedZ = ZIndexOf(inner);
                        }
                    }
                }
            }
            return selected;
        }

        private static bool IsHit(UIElement element, double x, double y)
        {
            double objX, objY, objW, objH;
            WhiteboardObjectBase v1 = element as WhiteboardObjectBase;
            WhiteboardObjectBaseV2 v2 = element as WhiteboardObjectBaseV2;
            if (v1 != null)
            {
                objX = v1.OBJ_X; objY = v1.OBJ_Y; objW = v1.OBJ_W; objH = v1.OBJ_H;
                ArrowLineObject arrow = v1 as ArrowLineObject;
                if (arrow != null)
                {
                    if (arrow.pScaleX == -1) objX -= objW;
                    if (arrow.pScaleY == -1) objY -= objH;
                }
            }
            else if (v2 != null)
            {
                objX = v2.OBJ_X; objY = v2.OBJ_Y; objW = v2.OBJ_W; objH = v2.OBJ_H;
            }
            else
            {
                return false;
            }
            return x >= objX && x <= objX + objW && y >= objY && y <= objY + objH;
        }

        private static int ZIndexOf(UIElement element)
        {
            if (element is WhiteboardObjectBase)
                return (element as WhiteboardObjectBase).Z_Index;
            if (element is WhiteboardObjectBaseV2)
                return (element as WhiteboardObjectBaseV2).ZIndex;
            return Canvas.GetZIndex(element);
        }

        /// <summary>
        /// Moves a dragged object by the distance from the press, from where it was at the press.
        /// </summary>
        public static void MoveObject(WhiteboardObjectBase obj, double moveX, double moveY)
        {
            if (obj == null)
                return;
            obj.OBJ_X = obj.ClickedX + moveX;
            obj.OBJ_Y = obj.ClickedY + moveY;
        }

        /// <summary>
        /// Puts obj above the other children of board.
        /// </summary>
        public static void ChangeObjectPriority(Panel board, WhiteboardObjectBase obj)
        {
            if (board == null || obj == null)
                return;

            int top = int.MinValue;
            foreach (UIElement child in board.Children)
            {
                if (child != obj)
                    top = Math.Max(top, Canvas.GetZIndex(child));
            }
            if (top != int.MinValue && Canvas.GetZIndex(obj) <= top)
                Canvas.SetZIndex(obj, top + 1);
        }

        /// <summary>
        /// Removes the selected object from target when it is one the reader drew.
        /// </summary>
        public static void DeleteSelectedObject(UIElement selectedItem, UIElement target)
        {
            Panel panel = target as Panel;
            if (panel == null || selectedItem == null)
                return;

            if (IsUserDrawing(selectedItem))
                panel.Children.Remove(selectedItem);
        }

        /// <summary>
        /// Removes every object the reader drew on target; the book's own objects stay.
        /// </summary>
        public static void DeleteAllWhiteboardObjects(UIElement target)
        {
            Panel panel = target as Panel;
            if (panel == null)
                return;

            List<UIElement> drawn = panel.Children.Where(IsUserDrawing).ToList();
            foreach (UIElement element in drawn)
                panel.Children.Remove(element);
        }

        private static bool IsUserDrawing(UIElement element)
        {
            if (element is WhiteboardObjectBase)
                return (element as WhiteboardObjectBase).IsUserDrawing;
            if (element is WhiteboardObjectBaseV2)
                return (element as WhiteboardObjectBaseV2).IsUserDrawing;
            return false;
        }

        /// <summary>
        /// Opens the object with this identifier on the pages shown, as a click on it would:
        /// an introduction's window, an attachment, or the object's action on its page.
        /// </summary>
        public static void LaunchObject(string identifier)
        {
            Panel owner;
            WhiteboardObjectBase obj = FindObject(identifier, out owner);
            if (obj == null)
                return;

            DefaultMotherboard motherboard = owner as DefaultMotherboard;
            if (obj is IntroductionObject && motherboard != null)
                motherboard.LaunchIntroductionObjectMethod(obj as IntroductionObject);
            else if (obj is AdditionalFileObject)
                (obj as AdditionalFileObject).Launch();
            else if (motherboard != null)
                motherboard.CallWhiteboardObjectAction(obj);
        }

        /// <summary>
        /// Closes the introduction's window or the attachment with this identifier.
        /// </summary>
        public static void HideObject(string identifier)
        {
            Panel owner;
            WhiteboardObjectBase obj = FindObject(identifier, out owner);
            if (obj is IntroductionObject)
                (obj as IntroductionObject).HideWindow();
            else if (obj is AdditionalFileObject)
                (obj as AdditionalFileObject).Hidden();
        }

        private static WhiteboardObjectBase FindObject(string identifier, out Panel owner)
        {
            owner = null;
            if (string.IsNullOrEmpty(identifier))
                return null;

            List<Panel> boards = new List<Panel>();
            Canvas current = CurrentMotherboard();
            if (current != null) boards.Add(current);
            if (CalvaVo.LeftMotherBoard != null) boards.Add(CalvaVo.LeftMotherBoard);
            if (CalvaVo.RightMotherBoard != null) boards.Add(CalvaVo.RightMotherBoard);

            foreach (Panel board in boards)
            {
                WhiteboardObjectBase found = FindObject(board, identifier);
                if (found != null)
                {
                    owner = board;
                    return found;
                }
            }
            return null;
        }

        private static WhiteboardObjectBase FindObject(Panel panel, string identifier)
        {
            foreach (UIElement child in panel.Children)
            {
                WhiteboardObjectBase obj = child as WhiteboardObjectBase;
                if (obj != null && obj.Identifier == identifier)
                    return obj;

                Panel inner = child as Panel;
                if (inner != null)
                {
                    WhiteboardObjectBase found = FindObject(inner, identifier);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        #endregion

        #region Pens

        /// <summary>
        /// Dash pattern of a border style: 0 Solid, 1 Dot, 2 Dash, 3 DashDot, 4 DashDotDot.
        /// </summary>
        public static DoubleCollection BorderStyleDefinition(int style)
        {
            DoubleCollection dashes = new DoubleCollection();
            switch (style)
            {
                case 1:
                    dashes.Add(1); dashes.Add(2);
                    break;
                case 2:
                    dashes.Add(4); dashes.Add(2);
                    break;
                case 3:
                    dashes.Add(4); dashes.Add(2); dashes.Add(1); dashes.Add(2);
                    break;
                case 4:
                    dashes.Add(4); dashes.Add(2); dashes.Add(1); dashes.Add(2); dashes.Add(1); dashes.Add(2);
                    break;
            }
            return dashes;
        }

        /// <summary>
        /// Dash pattern of a border style by name; a name that is none of them is solid.
        /// </summary>
        public static DoubleCollection BorderStyleDefinition(string style)
        {
            switch (style)
            {
                case "Dot":
                    return BorderStyleDefinition(1);
                case "Dash":
                    return BorderStyleDefinition(2);
                case "DashDot":
                    return BorderStyleDefinition(3);
                case "DashDotDot":
                    return BorderStyleDefinition(4);
                default:
                    return BorderStyleDefinition(0);
            }
        }

        /// <summary>
        /// Switches a pen on or off. A pen that is already in use goes off and a press selects
        /// objects again; another pen goes on in the colour given, and with initial set its
        /// style and width start over at solid and 1.
        /// </summary>
        public static void AdjustBrush(SolidColorBrush brush, DrawingType drawingType, bool initial)
        {
            if (DrawingType == drawingType)
            {
                ScreenOpState = ScreenOpState.ObjectSelecting;
                DrawingType = DrawingType.None;
                GlobalSetting.IsDraging = false;
                return;
            }

            objectInsertType = ObjectInsertType.None;
            DrawingType = drawingType;
            ScreenOpState = ScreenOpState.Normal;
            drawBoxState = DrawBoxState.DrawBoxClose;

            if (brush != null)
            {
                SelectedBorderColor = brush;
                if (DrawBox != null)
                {
                    DrawBox.selectedColor.Fill = brush;
                    DrawBox.borderWidth.Fill = brush;
                }
            }
            if (initial)
            {
                SelectedBorderStyle = "Solid";
                if (DrawBox != null)
                {
                    DrawBox.setBorderWidth(1);
                    DrawBox.sliderBorderWidth.Value = 1;
                }
                else
                {
                    SelectedBorderWidth = 1;
                }
            }
        }

        #endregion

        #region Inserting

        /// <summary>
        /// Opens the attachment dialog for the page being read.
        /// </summary>
        public static void InsertObject()
        {
            Canvas motherboard = CurrentMotherboard();
            if (motherboard == null)
                return;

            ScreenOpState = ScreenOpState.Attachment;
            FloatableWindow window = new FloatableWindow();
            Grid grid = new Grid();
            grid.Children.Add(new eBook.Control.InsertObject(motherboard));
            window.Content = grid;
            window.Show();
        }

        /// <summary>
        /// Gets a picture ready to be placed by the next press on the page.
        /// </summary>
        public static void InsertPicture(Image image)
        {
            if (image == null)
                return;

            InsertedPictureObjectV2 = new PictureObjectV2(image);
            // Placed at the size it is shown at, its pixel size, which the page saves.
            InsertedPictureObjectV2.OBJ_W = ((BitmapSource)image.Source).PixelWidth;
            InsertedPictureObjectV2.OBJ_H = ((BitmapSource)image.Source).PixelHeight;
            DrawingType = DrawingType.None;
            objectInsertType = ObjectInsertType.Picture;
        }

        public static void InsertPicture(OpenFileDialog dialog)
        {
            if (dialog == null || dialog.File == null)
                return;

            using (Stream stream = dialog.File.OpenRead())
            {
                MemoryStream bytes = new MemoryStream();
                stream.CopyTo(bytes);
                InsertPicture(Base64.ByteArrayToImage(bytes.ToArray()));
            }
            ((PictureObjectV2)InsertedPictureObjectV2).ImageFilePath = IO.TryToGetRelatedUri(dialog.File.FullName);
        }

        /// <summary>
        /// Gets a video ready to be placed by the next press on the page.
        /// </summary>
        public static void btnInsertVideo(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;

            InsertedVideoObjectV2 = new VideoObjectV2(path);
            // A new clip starts at 150 by 150, as VideoObjectV2 starts one picked in a dialog.
            InsertedVideoObjectV2.OBJ_W = 150;
            InsertedVideoObjectV2.OBJ_H = 150;
            ((VideoObjectV2)InsertedVideoObjectV2).SyncSize();
            DrawingType = DrawingType.None;
            objectInsertType = ObjectInsertType.Video;
        }

        /// <summary>
        /// Gets an animated GIF ready to be placed by the next press on the page.
        /// </summary>
        public static void btnInsertGif(Stream stream)
        {
            FileStream file = stream as FileStream;
            if (file == null)
                return;

            InsertedGifObjectV2 = new AnimationPictureObjectV2(file);
            // AnimationPictureObjectV2 shows a GIF read from a stream at 160 by 120.
            InsertedGifObjectV2.OBJ_W = 160;
            InsertedGifObjectV2.OBJ_H = 120;
            DrawingType = DrawingType.None;
            objectInsertType = ObjectInsertType.Gif;
        }

        #endregion

        #region Images

        /// <summary>
        /// The picture of a book image reference ("#Ref-" and its identifier): the one held in
        /// the book, else the file of that name; null when the book has no such image.
        /// </summary>
        public static BitmapImage GetProjectImage(string imageReference)
        {
            if (string.IsNullOrEmpty(imageReference) || ProjectImages == null)
                return null;

            string identifier = imageReference.Replace("#Ref-", "");
            foreach (ProjectImage image in ProjectImages)
            {
                if (image.Identifier == identifier)
                {
                    if (image.BitmapImage != null)
                        return image.BitmapImage;
                    return new BitmapImage(Config.GetResourceURI(identifier));
                }
            }
            return null;
        }

        /// <summary>
        /// A picture of element as it is drawn now.
        /// </summary>
        public static Image SnapShot(UIElement element)
        {
            if (element == null)
                return null;

            WriteableBitmap bitmap = new WriteableBitmap(element, null);
            bitmap.Invalidate();
            return new Image { Source = bitmap };
        }

        /// <summary>
        /// A picture of the part rect (in target's own coordinates) of target, as it is shown
        /// through its render transform.
        /// </summary>
        public static Image SnapShot(FrameworkElement target, Rect rect)
        {
            if (target == null)
                return null;

            Transform transform = target.RenderTransform;
            Rect shown = transform != null ? transform.TransformBounds(rect) : rect;
            WriteableBitmap bitmap = new WriteableBitmap((int)Math.Ceiling(shown.Width), (int)Math.Ceiling(shown.Height));

            TransformGroup placement = new TransformGroup();
            if (transform != null)
                placement.Children.Add(transform);
            placement.Children.Add(new TranslateTransform { X = -shown.X, Y = -shown.Y });
            bitmap.Render(target, placement);
            bitmap.Invalidate();

            return new Image { Source = bitmap, Width = shown.Width, Height = shown.Height };
        }

        public static string GetBase64Image(WriteableBitmap bitmap)
        {
            return Base64.GetBase64Image(bitmap);
        }

        /// <summary>
        /// A picture of a page with what is drawn on it, for the print preview.
        /// </summary>
        public static ImageSource MakeThumbFromProcedureSlice(IProcedureSlice slice)
        {
            Image snapshot = SnapShot(slice != null ? slice.Motherboard as UIElement : null);
            return snapshot != null ? snapshot.Source : null;
        }

        #endregion

        #region Discussion

        private static Canvas discussionImageLayer;

        /// <summary>
        /// Covers the pages with the discussion layer: the subject's picture, or a blank sheet
        /// when there is none (the teacher's own).
        /// </summary>
        public static void ShowDiscussionImageLayer(Image subject)
        {
            HideDiscussionImageLayer();
            if (CalvaVo == null)
                return;

            discussionImageLayer = new Canvas();
            discussionImageLayer.Width = PlayControlProperty.PlayControlWidth;
            discussionImageLayer.Height = PlayControlProperty.PlayControlHeight;
            discussionImageLayer.Background = new SolidColorBrush(Colors.White);
            if (subject != null)
            {
                subject.Width = discussionImageLayer.Width;
                subject.Height = discussionImageLayer.Height;
                subject.Stretch = Stretch.Uniform;
                discussionImageLayer.Children.Add(subject);
            }
            CalvaVo.OverPageCanvas.Children.Add(discussionImageLayer);
        }

        public static void HideDiscussionImageLayer()
        {
            if (discussionImageLayer == null)
                return;

            Panel parent = discussionImageLayer.Parent as Panel;
            if (parent != null)
                parent.Children.Remove(discussionImageLayer);
            discussionImageLayer = null;
        }

        #endregion

        #region Sound

        /// <summary>
        /// Sets mediaElement to the sound file at the volume given; with autoPlay it plays as soon
        /// as it is open. A missing file name or a file that cannot be found loads nothing, and
        /// gives false.
        /// </summary>
        public static bool LoadAudio(MediaElement mediaElement, string fileName, double volume, bool autoPlay)
        {
            if (mediaElement == null || string.IsNullOrEmpty(fileName))
                return false;

            try
            {
                mediaElement.AutoPlay = autoPlay;
                mediaElement.Volume = volume;
                mediaElement.Source = Config.GetResourceURI(fileName);
                return true;
            }
            catch (UriFormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the sound as LoadAudio does and, with autoPlay, starts it; false when nothing
        /// could be loaded.
        /// </summary>
        public static bool PlayAudio(MediaElement mediaElement, string fileName, double volume, bool autoPlay)
        {
            if (!LoadAudio(mediaElement, fileName, volume, autoPlay))
                return false;

            if (autoPlay)
                mediaElement.Play();
            return true;
        }

        #endregion

        #region Profile

        private static string DefaultProfileFileName()
        {
            if (!string.IsNullOrEmpty(Config.BaseUrlBase64))
                return MaterialID + LoginUserName + ".xml";
            return LoginUserName + ".xml";
        }

        /// <summary>
        /// The settings file of a user from the player's isolated storage (the login user's
        /// when fileName is null); null when there is none.
        /// </summary>
        public static XDocument GetProfileDocument(string fileName)
        {
            if (fileName == null)
                fileName = DefaultProfileFileName();

            if (!GlobalSetting.eBookIsolatedStorage.FileExists(fileName))
                return null;

            string content = IsolatedStorageFileIO.GetFileContent(GlobalSetting.eBookIsolatedStorage, fileName);
            if (string.IsNullOrEmpty(content))
                return null;
            return XDocument.Parse(content);
        }

        /// <summary>
        /// The login user's profile (ProfileName) in a settings file; null when the file, the user
        /// or the profile is missing.
        /// </summary>
        public static XElement GetProfileElement(string fileName)
        {
            XDocument doc = GetProfileDocument(fileName);
            if (doc == null || doc.Root == null)
                return null;

            XElement project = doc.Root.Element("Project");
            XElement metadata = project != null ? project.Element("ProjectMetadata") : null;
            if (metadata == null)
                return null;

            XElement user = metadata.Elements("User")
                .FirstOrDefault(u => u.Attribute("Name") != null && u.Attribute("Name").Value == LoginUserName);
            if (user == null)
                return null;

            return user.Elements("Profile")
                .FirstOrDefault(p => p.Attribute("Name") != null && p.Attribute("Name").Value == ProfileName);
        }

        /// <summary>
        /// Saves the toolbar as it is now with the user's settings.
        /// </summary>
        public static void SaveToolBarXML()
        {
            if (CalvaVo != null)
                CalvaVo.SaveProfile();
        }

        /// <summary>
        /// Reloads the user's saved notes and settings into the book.
        /// </summary>
        public static void RestoreProjectContent(IProject project, string fileName)
        {
            DefaultProject book = project as DefaultProject;
            if (book == null)
                return;

            book.LoadSetting(fileName ?? DefaultProfileFileName());
        }

        #endregion

        #region Reading time

        private static DateTime readingStart = DateTime.MinValue;

        public static void StartReadingRecord()
        {
            readingStart = DateTime.Now;
        }

        /// <summary>
        /// Seconds read since StartReadingRecord; 0 before it.
        /// </summary>
        public static int GetReadingTime()
        {
            if (readingStart == DateTime.MinValue)
                return 0;
            return (int)(DateTime.Now - readingStart).TotalSeconds;
        }

        #endregion
    }
}
