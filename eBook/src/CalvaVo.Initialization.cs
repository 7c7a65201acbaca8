/*
 * Builds the reader control's startup state: it loads the presentation and practice projects from
 * the configured book XML, wires input and resize handlers, and picks an operation mode from
 * launch-mode settings and page orientation. Saved profile data and the last reading index are
 * restored while PlayFunction.IsInitialing is set, and then page layout states, the toolbar, the
 * top-right button and the overlay windows are set up. Order matters throughout, because later
 * steps read what earlier steps left in Config and PlayFunction. AdjustEBookLayout cycles layout
 * states at runtime, and LoadLastReadingIndex supplies the saved page index that startup parses.
 */
#pragma warning disable 1591

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using eBook.Buttons;
using eBook.Control;
using eBook.Model;
using eBook.Utility;

namespace eBook {
    
    
    /// <summary>
    /// CalvaVo
    /// </summary>
    public partial class CalvaVo : System.Windows.Controls.UserControl {
        
        /// <summary>
        /// Runs the whole startup sequence in a fixed order. OpMode must be settled before the
        /// profile and page index are restored, layout states must be set before the mode-specific
        /// init, and the toolbar needs lstThumbView to exist and still sit on a Canvas.
        /// </summary>
        private void Initial() {
           {
                // Both projects are built from the same book XML. CurrentProject is read below
                // through DefaultProject casts, so these must exist before any mode decision that
                // inspects it.
                presentationProject = new eBook.Model.PresentationProject(eBook.Utility.Config.BookXML);
                practiceProject = new eBook.Model.PracticeProject(eBook.Utility.Config.BookXML);
                ((eBook.Model.DefaultProject)(presentationProject)).SliceIndexChanged -= this.SliceIndexChanged_Processing;
                ((eBook.Model.DefaultProject)(presentationProject)).SliceIndexChanged += this.SliceIndexChanged_Processing;
                ((eBook.Model.DefaultProject)(practiceProject)).SliceIndexChanged -= this.SliceIndexChanged_Processing;
                ((eBook.Model.DefaultProject)(practiceProject)).SliceIndexChanged += this.SliceIndexChanged_Processing;
                eBookRootUI.SizeChanged += this.eBookRootUI_SizeChanged;
                // 訂閱新增UI 後，可自動改變大小的功能
                App.Current.Host.Content.Resized += this.Content_Resized;
                eBook.Model.PlayFunction.ChangeScale += new System.EventHandler(this.ModifyScaleValue);

                // p is reused further down as the placement point for the top-right button.
                Point p = new Point(0, 0);

                // The thumbnail list starts on CanvasBase with a transparent background.
                // InitialToolBarV3 later takes it off this Canvas and moves it into the toolbar
                // grid.
                lstThumbView = new System.Windows.Controls.ListBox();
                lstThumbView.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                this.CanvasBase.Children.Add(lstThumbView);
                lstThumbView.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(lstThumbView_SelectionChanged);
                this.BorderBook.Child = flipContent;
                this.ContentGrid.MouseWheel += this.ContentGrid_MouseWheel;
                this.GridtoOffset.MouseLeftButtonDown += this.ContentGrid_MouseLeftButtonDown;
                this.GridtoOffset.MouseMove += this.ContentGrid_MouseMove;
                this.GridtoOffset.MouseLeftButtonUp += this.ContentGrid_MouseLeftButtonUp;
                // The shared drawing board is attached to CanvasBase and starts collapsed.
                // WindowReSize then registers it so that it follows later size changes.
                PlayFunction.DrawingBoard = new DrawingBoard(CanvasBase);
                PlayFunction.DrawingBoard.Visibility = System.Windows.Visibility.Collapsed;
                this.CanvasBase.Children.Add(PlayFunction.DrawingBoard);

                PlayFunction.DrawingBoardCollection = new eBook.Model.DrawingBoardCollection();
                WindowReSize reSize = new WindowReSize();
                reSize.addUI(PlayFunction.DrawingBoard);
                // Stays true only while the mode is chosen and the saved profile and page index
                // are restored, and is cleared again after that block.
                PlayFunction.IsInitialing = true;
                // Only a Normal launch looks at InitialModeForNormal. Learning always gets
                // single-page Presentation and Operating gets Practice; any other launch mode
                // treats "1" as single page and everything else as Presentation2.
                switch (Config.SelectedLaunchMode)
                {
                    case LaunchMode.Normal:
                        // In Normal, "0" picks Presentation2 and "1" picks Presentation. "2"
                        // decides by page orientation, and any other value leaves OpMode as it
                        // already was.
                        if (Config.InitialModeForNormal == "0")
                        {
                            PlayFunction.OpMode = OperationMode.Presentation2;
                        }
                        else if (Config.InitialModeForNormal == "1")
                        {
                            PlayFunction.OpMode = OperationMode.Presentation;
                        }
                        else if (Config.InitialModeForNormal == "2")
                        {
                            #region 開發時看Motherboard長寬來判斷版型
                            // The orientation check below dereferences CurrentProcedure, so when
                            // no procedure is current the index is set to the first slice first.
                            if ((CurrentProject as DefaultProject).CurrentProcedure == null)
                                CurrentProject.CurrentSliceIndex = 0;
                            // A portrait page (for example 768 wide by 1024 high) gets
                            // Presentation2, unless pdfsinglePageShow is set, in which case it
                            // gets single-page Presentation with a default scale of 1.4. A
                            // landscape or square page gets Presentation.
                            if ((CurrentProject as DefaultProject).CurrentProcedure.Motherboard.OriginMotherboardHeight >
                                (CurrentProject as DefaultProject).CurrentProcedure.Motherboard.OriginMotherboardWidth)
                            {
                                if (Config.pdfsinglePageShow)
                                {
                                    PlayFunction.OpMode = OperationMode.Presentation;
                                    Config.defaultScaleSize = 1.4;
                                }

                                else
                                    PlayFunction.OpMode = OperationMode.Presentation2;
                            }//Portrait
                            else
                            {
                                PlayFunction.OpMode = OperationMode.Presentation;
                            }
                            #endregion
                        }
                        break;
                    case LaunchMode.Learning:
                        PlayFunction.OpMode = OperationMode.Presentation;
                        break;
                    case LaunchMode.Operating:
                        PlayFunction.OpMode = OperationMode.Practice;
                        break;
                    default:
                        PlayFunction.OpMode = Config.InitialModeForNormal == "1" ? OperationMode.Presentation : OperationMode.Presentation2;
                        break;
                }

                //如果客製化單頁模式開啟，無視配置檔預設雙師模式
                if (Config.AlwaysSinglePage)
                {
                    PlayFunction.OpMode = OperationMode.Presentation;
                }

                // When there is no settings document, the profile and the saved page index are
                // skipped and both projects keep their current slice.
                XDocument settingFile = PlayFunction.DocConfig;
                if (settingFile != null)
                {
                    XElement eConfigSetting = settingFile.Element("GlobalSetting").Element("Setting");
                    // A missing AutoLoadLastSetting attribute counts as "1", which loads the
                    // profile without asking.
                    string AutoLoadLastSetting = eConfigSetting.Attribute("AutoLoadLastSetting") != null ? eConfigSetting.Attribute("AutoLoadLastSetting").Value : "1";
                    bool LoadProfileSetting = false;

                    // "1" loads silently and "2" asks the user. Any other value loads nothing and
                    // leaves Config.AutoLoadLastSetting as it was, which InitialToolBarV3 later
                    // checks.
                    if (AutoLoadLastSetting == "1")
                    {
                        LoadProfileSetting = true;
                        Config.AutoLoadLastSetting = "1";
                    }
                    else if (AutoLoadLastSetting == "2")               //是否讀取之前設定的ConfigurationDialog
                    {
                        // Choosing OK loads the profile and records "1". Cancel records "0", so
                        // InitialToolBarV3 also skips the saved profile and bookmarks.
                        if (MessageBox.Show(eBook.Resources.Localization.LoadPrevioursSetting, eBook.Resources.Localization.Hint, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                        {
                            LoadProfileSetting = true;
                            Config.AutoLoadLastSetting = "1";
                        }
                        else
                        {
                            Config.AutoLoadLastSetting = "0";
                        }
                    }
                    if (LoadProfileSetting)
                    {
                        LoadUserProfile();
                        // LoadLastReadingIndex only overwrites Config.LastReadingIndex when its
                        // state file exists and is not empty, so the parse below may still see the
                        // earlier value.
                        if (Config.meetingHubSaveFinalState)
                        {
                            LoadLastReadingIndex();                           
                        }
                        
                    }
                    //restore studentproject of last page when it reconnect
                    if (!Config.IsUsingiPadStyle || Config.meetingHubSaveFinalState)
                    {
                        presentationProject.CurrentSliceIndex = int.Parse(Config.LastReadingIndex);
                        practiceProject.CurrentSliceIndex = int.Parse(Config.LastReadingIndex);
                        if (Config.meetingHubSaveFinalState)
                        {
                            // Pauses the current thread for 200 ms after restoring the index in
                            // final-state mode.
                            System.Threading.Thread.Sleep(200);
                        }
                    }
                }
                PlayFunction.IsInitialing = false;
                DefaultProject project = CurrentProject as DefaultProject;

                // Layout defaults come from the first slice's orientation, not from the current
                // slice. Portrait makes both layouts Proportional. Landscape or square makes
                // double page Distortion and single page Proportional, or FullScreen when
                // singlePageDefaultFullScreen is set.
                IProcedureSlice procedureSlice = project.ProcedureList.ProcedureSlice[0];
                if (procedureSlice.Motherboard.OriginMotherboardHeight > procedureSlice.Motherboard.OriginMotherboardWidth)
                {
                    PlayFunction.DoublePageLayoutState = LayoutState.Proportional;
                    PlayFunction.SinglePageLayoutState = LayoutState.Proportional;
                    IsWideForm = false;
                }
                else
                {
                    PlayFunction.DoublePageLayoutState = LayoutState.Distortion;
                    PlayFunction.SinglePageLayoutState = LayoutState.Proportional;
                    if (Config.singlePageDefaultFullScreen == true)
                        PlayFunction.SinglePageLayoutState = LayoutState.FullScreen;
                    IsWideForm = true;
                }


                // A value of 0 keeps the orientation-based default. Any other value is mapped
                // through GetLayoutState and replaces it.
                if (Config.CustomizeSinglePageLayoutState != 0)
                {
                    LayoutState itemState;
                    itemState = PlayFunction.GetLayoutState(Config.CustomizeSinglePageLayoutState);
                    PlayFunction.SinglePageLayoutState = itemState;
                }

                if (Config.CustomizeDoublePageLayoutState != 0)
                {
                    LayoutState itemState;
                          itemState = PlayFunction.GetLayoutState(Config.CustomizeDoublePageLayoutState);
                    PlayFunction.DoublePageLayoutState = itemState;
                }
                // Checked after the layout states and before the mode init, so project version "1"
                // always starts in single-page Presentation.
                if (Config.ProjectVersion == "1")
                {
                    PlayFunction.OpMode = OperationMode.Presentation;
                }
                // Modes without a case here get no play initialisation at all. Only the flip mode
                // is flagged as a first run.
                switch (PlayFunction.OpMode)
                {
                    case OperationMode.Presentation:
                        this.InitSinglePagePlay();
                        break;
                    case OperationMode.Presentation2:
                        this.InitFlipMode();
                        flipContent.IsFirstRun = true;
                        break;
                    case OperationMode.Practice:
                        this.InitPracticePlay();
                        break;
                }

                // Stores the mode that was finally chosen in OPModeWithExpressMode, separately
                // from OpMode.
                PlayFunction.OPModeWithExpressMode = PlayFunction.OpMode;
                // Only a Normal launch places a top-right button. Values 1 and 3 behave the same:
                // they add the exit button unless it belongs on the toolbar or export is removed.
                // Value 2 adds the save-toolbar-setting button, and any other value adds nothing.
                if (Config.SelectedLaunchMode == LaunchMode.Normal)
                {
                    if (Config.RightTopButton == 1)
                    {
                        if (!Config.ExitEbookButtonToToolBar)
                        {
                            if (!Config.RemoveExportButton)
                            {
                                var tmp = new ExitEbookButton();
                                // Each button is added to gridExit at the origin and right-aligned
                                // within it.
                                p = new Point();
                                p.X = 0;
                                p.Y = 0;
                                (tmp.Button as System.Windows.Controls.Image).HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                                tmp.addTo(gridExit, p);
                            }
                        }
                    }
                    else if (Config.RightTopButton == 2)
                    {
                        var tmp = new SaveToolBarSettingButton();
                        p = new Point();
                        p.X = 0;
                        p.Y = 0;
                        (tmp.Button as System.Windows.Controls.Image).HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                        tmp.addTo(gridExit , p);
                    }
                    else if (Config.RightTopButton == 3)
                    {
                        if (!Config.ExitEbookButtonToToolBar)
                        {
                            if (!Config.RemoveExportButton)
                            {
                                var tmp = new ExitEbookButton();
                                p = new Point();
                                p.X = 0;
                                p.Y = 0;
                                (tmp.Button as System.Windows.Controls.Image).HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                                tmp.addTo(gridExit, p);
                            }
                        }
                    }
                }
                // Sets up the title and background before the Learning and Operating layout reset
                // below.
                eBookThemeAdjustByLaunchMode(Config.SelectedLaunchMode);
                // For Learning and Operating this replaces the orientation-based defaults and any
                // customised layout states chosen above.
                if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
                {
                    layoutSate = LayoutState.Distortion;
                    PlayFunction.SinglePageLayoutState = LayoutState.Proportional;
                    PlayFunction.DoublePageLayoutState = LayoutState.Distortion;
                }
                // Must run after lstThumbView has been created on CanvasBase, because the toolbar
                // setup removes it from that Canvas.
                InitialToolBarV3();
                ToolBar.ChangeSize(1);
                PlayFunction.ImgCursor = this.ImgCursor;
                // Both branches attach the same canvas mouse handlers and create the whiteboard
                // drawing. Only OverPage also initialises the left and right motherboard and the
                // location of every whiteboard object on every slice.
                if (Config.OverPage)
                {
                    CanvasBase.MouseLeftButtonDown += this.CanvasBase_MouseLeftButtonDown;
                    CanvasBase.MouseLeftButtonUp += this.CanvasBase_MouseLeftButtonUp;
                    WhiteboardDrawing = new WhiteboardDrawingV2();
                    foreach (var slice in PlayFunction.PlayController.Project.ProcedureList.ProcedureSlice)
                    {
                        // Assumes every slice's Motherboard is a Canvas; if one is not, mb is null
                        // and reading Children throws.
                        var mb = slice.Motherboard as Canvas;
                        foreach (var ui in mb.Children)
                        {
                            if (ui as WhiteboardObjectBaseV2 != null)
                            {
                                (ui as WhiteboardObjectBaseV2).InitialLeftRightMotherBoard();
                                (ui as WhiteboardObjectBaseV2).InitialLocation();
                            }
                        }
                    }
                    // The handler is subscribed and then raised once at once, so the current
                    // sheet's motherboard is set without waiting for the first page change.
                    PlayFunction.OnBookSheetIndexChanged += setCurrentMothorBoard;
                    PlayFunction.OnBookSheetIndexChanged(this, EventArgs.Empty);
                }
                else
                {
                    CanvasBase.MouseLeftButtonDown += this.CanvasBase_MouseLeftButtonDown;
                    CanvasBase.MouseLeftButtonUp += this.CanvasBase_MouseLeftButtonUp;
                    WhiteboardDrawing = new WhiteboardDrawingV2();
                }
                #region 電子黑板相關


                // Each overlay is created only once, guarded by its null field. It starts
                // collapsed, and when flipContent exists it sits 10 Z-index levels above it so
                // that it draws over the page.
                if (cb == null)
                {
                    cb = new SnapShotControl();
                    this.CanvasBase.Children.Add(cb);
                    if (this.flipContent != null)
                        Canvas.SetZIndex(cb, Canvas.GetZIndex(this.flipContent) + 10);
                    cb.Visibility = System.Windows.Visibility.Collapsed;
                }
                if (fetchNumber == null)
                {
                    fetchNumber = new FetchRandomNumberControl();
                    this.CanvasBase.Children.Add(fetchNumber);
                    if (this.flipContent != null)
                        Canvas.SetZIndex(fetchNumber, Canvas.GetZIndex(this.flipContent) + 10);
                    fetchNumber.Visibility = System.Windows.Visibility.Collapsed;
                }
                if (errorListWindow == null)
                {
                    errorListWindow = new ErrorListWindow();
                    this.CanvasBase.Children.Add(errorListWindow);
                    if (this.flipContent != null)
                        Canvas.SetZIndex(errorListWindow, Canvas.GetZIndex(this.flipContent) + 10);
                    errorListWindow.Visibility = System.Windows.Visibility.Collapsed;
                }
                if (myFavorite == null)
                {
                    myFavorite = new MyFavoriteList();
                    this.CanvasBase.Children.Add(myFavorite);
                    if (this.flipContent != null)
                        Canvas.SetZIndex(myFavorite, Canvas.GetZIndex(this.flipContent) + 10);
                    myFavorite.Visibility = System.Windows.Visibility.Collapsed;
                }
                if (NotesListWindow == null)
                {
                    NotesListWindow = new LoadNotesListWindow();
                    this.CanvasBase.Children.Add(NotesListWindow);
                    if (this.flipContent != null)
                        Canvas.SetZIndex(NotesListWindow, Canvas.GetZIndex(this.flipContent) + 10);
                    NotesListWindow.Visibility = System.Windows.Visibility.Collapsed;
                }
                // The search window goes into LayoutRoot grid row 1, pinned to the top left,
                // instead of onto CanvasBase.
                if (searchTextWindow == null)
                {
                    searchTextWindow = new SearchTextWindow();
                    searchTextWindow.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    searchTextWindow.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    searchTextWindow.SetValue(Grid.RowProperty, 1);
                    this.LayoutRoot.Children.Add(searchTextWindow);
                    if (this.flipContent != null)
                        Canvas.SetZIndex(searchTextWindow, Canvas.GetZIndex(this.flipContent) + 10);
                    searchTextWindow.Visibility = System.Windows.Visibility.Collapsed;
                }
                if (SkypeCallWindow == null)
                {
                    SkypeCallWindow = new SkyepeCalloutNotifyWindow();
                    SkypeCallWindow.Initial();
                    CanvasBase.Children.Add(SkypeCallWindow);
                    if (this.flipContent != null)
                        Canvas.SetZIndex(SkypeCallWindow, Canvas.GetZIndex(this.flipContent) + 10);
                    SkypeCallWindow.Visibility = System.Windows.Visibility.Collapsed;
                }
                // The media list is layered against CanvasBase rather than flipContent, because
                // both sit in LayoutRoot.
                if (mediaListControl == null)
                {
                    mediaListControl = new MediaListControl(); 
                    this.LayoutRoot.Children.Add(mediaListControl);
                    if (this.CanvasBase != null)
                        Canvas.SetZIndex(mediaListControl, Canvas.GetZIndex(this.CanvasBase) + 10);
                    mediaListControl.Visibility = System.Windows.Visibility.Collapsed;
                }

                #endregion
            }
        }
        /// <summary>
        /// Styles the frame for a launch mode. The title is hidden in Normal, while Learning and
        /// Operating get a background image, a visible title, no mouse-wheel handler and content
        /// moved 4 px up.
        /// </summary>
        private void eBookThemeAdjustByLaunchMode(LaunchMode lchm)
        {
            lbTitle.Visibility = System.Windows.Visibility.Collapsed;
            if (lchm == LaunchMode.Learning || lchm == LaunchMode.Operating)
            {
                var bgBrash = new ImageBrush();
                bgBrash.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/GarraViaPlayerTheme/GarraViaplayerBorder-2.png", UriKind.Relative));
                this.LayoutRoot.Background = bgBrash;
                // Removes the handler that Initial attached to ContentGrid, so wheel events no
                // longer reach it in these modes.
                this.ContentGrid.MouseWheel -= this.ContentGrid_MouseWheel;
                lbTitle.Visibility = System.Windows.Visibility.Visible;
            }
            // With CanShowOperationModeInTitle "1", the title is the project name plus the
            // Learning or Operating suffix, and it is empty for any other launch mode. Otherwise
            // it is just the project name. The suffix is chosen from Config.SelectedLaunchMode,
            // not from lchm.
            string titleText =   CurrentProject.ProjectMetaData.Name;
            if (Config.CanShowOperationModeInTitle == "1")
            {
                if (Config.SelectedLaunchMode == LaunchMode.Learning)
                    titleText += eBook.Resources.Localization.SlTitle;
                else if (Config.SelectedLaunchMode == LaunchMode.Operating)
                    titleText += eBook.Resources.Localization.SoTitle;
                else
                    titleText = "";
                }
            else
                    titleText = CurrentProject.ProjectMetaData.Name;
            lbTitle.Text = titleText;

            Grid g = lbTitle.Parent as Grid;
            // Every launch mode except Normal moves the content container 4 pixels up.
            if (lchm != LaunchMode.Normal)
            {
                TransformGroup tGroup = new TransformGroup();
                TranslateTransform tMove = new TranslateTransform();
                tMove.Y = -4;
                tGroup.Children.Add(tMove);
                this.ConatinerOfContentGrid.RenderTransform = tGroup;
            }
        }

        /// <summary>
        /// Event-handler form: it counts the call and re-runs resize and drawing-board placement
        /// without changing any layout state.
        /// </summary>
        private void AdjustEBookLayout(object sender, EventArgs e) {
            clickCount++;
            this.Content_Resized(null, EventArgs.Empty);
            this.MoveDrawingBoardLink();
        }
        /// <summary>
        /// Cycles the layout of the active page mode. Presentation2 changes the double-page state
        /// and every other mode changes the single-page state. The order is Proportional, then
        /// Distortion, then FullScreen, then back to Proportional, and any other state also goes to
        /// Proportional. It does nothing unless CanChangeRaioAndLayoutState is true, and otherwise
        /// marks the project dirty.
        /// </summary>
        public void AdjustEBookLayout()
        {
            if (!PlayFunction.CanChangeRaioAndLayoutState) return;
            ((DefaultProject)CurrentProject).IsDirty = true;
            clickCount++;
            if (PlayFunction.OpMode == OperationMode.Presentation2)
            {
                if (PlayFunction.DoublePageLayoutState == LayoutState.Proportional)
                    PlayFunction.DoublePageLayoutState = LayoutState.Distortion;
                else if (PlayFunction.DoublePageLayoutState == LayoutState.Distortion)
                    PlayFunction.DoublePageLayoutState = LayoutState.FullScreen;
                else
                    PlayFunction.DoublePageLayoutState = LayoutState.Proportional;
            }
            else
            {
                if (PlayFunction.SinglePageLayoutState == LayoutState.Proportional)
                    PlayFunction.SinglePageLayoutState = LayoutState.Distortion;
                else if (PlayFunction.SinglePageLayoutState == LayoutState.Distortion)
                    PlayFunction.SinglePageLayoutState = LayoutState.FullScreen;
                else
                    PlayFunction.SinglePageLayoutState = LayoutState.Proportional;
            }
            // Resize, drawing-board placement and the refresh run only after the new state is
            // stored, so they lay out with that state.
            this.Content_Resized(null, EventArgs.Empty);
            this.MoveDrawingBoardLink();
            FlashRefreshMethod(false);
        }

        /// <summary>
        /// Restores the saved profile and bookmarks when auto-load is "1", makes sure a toolbar
        /// exists, and moves the thumbnail list into the toolbar grid.
        /// </summary>
        private void InitialToolBarV3()
        {
            var currentProject = this.GetCurrentProject();
            if (Config.AutoLoadLastSetting == "1")
            {
                if (currentProject != null)
                {
                    string baseUrlBase64 = Config.BaseUrlBase64;
                    // The profile file is the login name plus ".xml". When a base URL is
                    // configured, the material id goes in front, so material "M1" with user "amy"
                    // gives "M1amy.xml".
                    string profileName = PlayFunction.LoginUserName + ".xml";

                    if (!string.IsNullOrEmpty(baseUrlBase64))
                    {
                        profileName = PlayFunction.MaterialID + PlayFunction.LoginUserName + ".xml";
                    }
                    //讀取使用者之前收藏過的上課資料
                    (currentProject as DefaultProject).LoadSetting(profileName);
                }
                XElement element = null;
                // Bookmarks are added only when the profile element exists and has a BookMarkList
                // child.
                element = PlayFunction.GetProfileElement(null);
                if (element != null && element.Element("BookMarkList") != null)
                    this.AddBookMark(element.Element("BookMarkList").Elements("BookMarkObject"));
            }
            // The default toolbar is loaded only when none exists yet and there is a current
            // project.
            if (ToolBar==null)
            {
                if (currentProject != null)
                {
                    (currentProject as DefaultProject).loadDefaultToolBar();
                }
            }

            // Row 1 and column 1 apply once the list sits in the toolbar's LayoutRoot grid. It is
            // detached from its Canvas parent first, because an element can have only one parent.
            this.lstThumbView.SetValue(Grid.RowProperty, 1);
            ((lstThumbView.Parent as Canvas).Children).Remove(lstThumbView);
            this.lstThumbView.SetValue(Grid.ColumnProperty, 1);
            this.lstThumbView.VerticalAlignment = VerticalAlignment.Stretch;
            this.lstThumbView.HorizontalAlignment = HorizontalAlignment.Right;
            ToolBar.LayoutRoot.Children.Add(lstThumbView);
            buttonImageControl.ChangeImage();
            ToolBar.Visibility = System.Windows.Visibility.Visible;

            // Runs the resize logic once so that the newly shown toolbar is included in the
            // layout.
            this.Content_Resized(null, EventArgs.Empty);
        }
        /// <summary>
        /// Reads the saved last page from isolated storage. The file name is RoomID, an underscore,
        /// the book name and "a.xml", so room "R7" with book "math" gives "R7_matha.xml". A missing
        /// file or empty content leaves Config.LastReadingIndex unchanged.
        /// </summary>
        public void LoadLastReadingIndex()
        {
            string sFileName = Config.RoomID + "_" + Config.currentBookName + "a.xml";
            if (GlobalSetting.eBookIsolatedStorage.FileExists(sFileName) == false)
            {
            }
            else
            {
                string sContent = IsolatedStorageFileIO.GetFileContent(GlobalSetting.eBookIsolatedStorage, sFileName);
                if (!string.IsNullOrEmpty(sContent))
                {
                    XDocument ProfilesXML = XDocument.Parse(sContent);
                    // Takes the text of the document's root LastPage element. Initial later parses
                    // it as an integer slice index.
                    Config.LastReadingIndex = ProfilesXML.Element("LastPage").Value;
                }
            }

        }
    }
}

#pragma warning restore 1591
