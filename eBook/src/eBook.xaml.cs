/*
 * Sets up the book player control and handles its layout toggling, page jumps, whiteboard buttons
 * and quadrant zoom. Initial builds the presentation and practice projects from the same book XML
 * and optionally restores the user profile, which can change the last reading index and the custom
 * layout states. It then picks the operation mode and the page layout states, builds the toolbar
 * and overlay controls, and wires the input handlers. Order matters: the profile is read before
 * the slice indexes are parsed, and the layout states are settled before the toolbar triggers the
 * first Content_Resized.
 */
using eBook.Comparer;
using eBook.Control;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using eBook.WBFunction;
using MitsuControls;
using eBook.Interactive_Control;

namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        #region Initialize
        /// <summary>
        /// Runs the whole startup sequence. The later steps read CurrentProject's motherboard size
        /// and Config values set by earlier steps, so the steps should not be reordered.
        /// </summary>
        private void Initial()
        {
            // Both projects parse the same Config.BookXML, and later both get the same starting
            // slice index.
            presentationProject = new PresentationProject(Config.BookXML);
            practiceProject = new PracticeProject(Config.BookXML);
            (presentationProject as DefaultProject).SliceIndexChanged -= SliceIndexChanged_Processing;
            (presentationProject as DefaultProject).SliceIndexChanged += SliceIndexChanged_Processing;

            (practiceProject as DefaultProject).SliceIndexChanged -= SliceIndexChanged_Processing;
            (practiceProject as DefaultProject).SliceIndexChanged += SliceIndexChanged_Processing;

            // A missing AutoLoadLastSetting attribute defaults to "1".
            XDocument configXml = PlayFunction.DocConfig;
            XElement settingElement = configXml.Element("GlobalSetting").Element("Setting");
            string autoLoad0UPdate1 = settingElement.Attribute("AutoLoadLastSetting") != null ? settingElement.Attribute("AutoLoadLastSetting").Value.ToString() : "1";

            // "1" restores the profile silently and "2" asks the user first. Any other value skips
            // the profile and leaves Config.AutoLoadLastSetting as it was.
            bool isNeedUpdate = false;
            if (autoLoad0UPdate1 == "1")
            {
                isNeedUpdate = true;
                Config.AutoLoadLastSetting = "1";
            }
            else if (autoLoad0UPdate1 == "2")
            {
                // On Cancel, "0" is recorded, so InitialToolBarV3 later skips loading the saved
                // settings and bookmarks.
                if (MessageBox.Show(Localization.LoadPrevioursSetting, Localization.Hint, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    isNeedUpdate = true;
                    Config.AutoLoadLastSetting = "1";
                }
                else
                    Config.AutoLoadLastSetting = "0";
            }

            // LoadUserProfile may overwrite Config.LastReadingIndex and the custom layout states
            // that are read just below.
            if (isNeedUpdate)
                LoadUserProfile();

            // Int32.Parse throws unless LastReadingIndex holds an integer string. Both projects
            // start on the same slice.
            presentationProject.CurrentSliceIndex = Int32.Parse(Config.LastReadingIndex);
            practiceProject.CurrentSliceIndex = Int32.Parse(Config.LastReadingIndex);

            // These resize and scale hooks drive the layout recalculation done in Content_Resized
            // and ModifyScaleValue.
            eBookRootUI.SizeChanged += new SizeChangedEventHandler(eBookRootUI_SizeChanged);
            Application.Current.Host.Content.Resized += new EventHandler(Content_Resized);
            PlayFunction.ChangeScale += new EventHandler(ModifyScaleValue);


            // The thumbnail list goes into CanvasBase first. InitialToolBarV3 later removes it
            // from a Canvas parent, so it must still be in a Canvas when that call runs.
            lstThumbView = new ListBox();
            CanvasBase.Children.Add(lstThumbView);
            lstThumbView.Visibility = System.Windows.Visibility.Collapsed;
            lstThumbView.SelectionChanged += new SelectionChangedEventHandler(lstThumbView_SelectionChanged);

            this.BorderBook.Child = flipContent;

            // Wheel input goes through ContentGrid, while press, move and release on GridtoOffset
            // drive dragging.
            this.ContentGrid.MouseWheel += new MouseWheelEventHandler(ContentGrid_MouseWheel);
            this.GridtoOffset.MouseLeftButtonDown += new MouseButtonEventHandler(ContentGrid_MouseLeftButtonDown);
            this.GridtoOffset.MouseMove += new MouseEventHandler(ContentGrid_MouseMove);
            this.GridtoOffset.MouseLeftButtonUp += new MouseButtonEventHandler(ContentGrid_MouseLeftButtonUp);

            //白板
            PlayFunction.DrawingBoard = new DrawingBoard(CanvasBase);
            // The whiteboard starts hidden inside CanvasBase. The collection tracks the drawings
            // made on each slice.
            PlayFunction.DrawingBoard.Visibility = Visibility.Collapsed;
            CanvasBase.Children.Add(PlayFunction.DrawingBoard);
            PlayFunction.DrawingBoardCollection = new DrawingBoardCollection();
            WindowReSize windowresize = new WindowReSize();
            windowresize.addUI(PlayFunction.DrawingBoard);
                        
            // isInitialing is true only across the following mode selection.
            isInitialing = true;
            switch (Config.SelectedLaunchMode)
            {
                case LaunchMode.Normal:            
                    // For Normal launch, "0" means double-page flip and "1" means single page. "2"
                    // picks by page shape: 1024 wide by 768 high is not taller than wide, so it
                    // gets single-page Presentation. Other values leave OpMode unchanged.
                    if (Config.InitialModeForNormal == "0")
                    PlayFunction.OpMode = OperationMode.Presentation2;
                    else if (Config.InitialModeForNormal == "1")
                    PlayFunction.OpMode = OperationMode.Presentation;
                    else if (Config.InitialModeForNormal == "2")
                        if ((CurrentProject as DefaultProject).CurrentProcedure.Motherboard.OriginMotherboardHeight > (CurrentProject as DefaultProject).CurrentProcedure.Motherboard.OriginMotherboardWidth)
                            PlayFunction.OpMode = OperationMode.Presentation2;
                        else
                            PlayFunction.OpMode = OperationMode.Presentation;
                    break;
                case LaunchMode.Learning:
                    PlayFunction.OpMode = OperationMode.Presentation;
                    break;
                case LaunchMode.Operating:
                    PlayFunction.OpMode = OperationMode.Practice;
                    break;
                default:
                    // Any other launch mode falls back to flip mode unless InitialModeForNormal is
                    // "1".
                    PlayFunction.OpMode = Config.InitialModeForNormal == "1" ? OperationMode.Presentation : OperationMode.Presentation2;
                    break;
            }
            isInitialing = false;

            // Portrait pages use Proportional for both layouts. Landscape pages distort the
            // double-page layout to fill space and set IsWideForm.
            if ((CurrentProject as DefaultProject).CurrentProcedure.Motherboard.OriginMotherboardHeight > (CurrentProject as DefaultProject).CurrentProcedure.Motherboard.OriginMotherboardWidth)
            {
                PlayFunction.DoublePageLayoutState = LayoutState.Proportional;
                PlayFunction.SinglePageLayoutState = LayoutState.Proportional;
                IsWideForm = false;
            }
            else
            {
                PlayFunction.DoublePageLayoutState = LayoutState.Distortion;
                PlayFunction.SinglePageLayoutState = LayoutState.Proportional;
                IsWideForm = true;
            }

            // A nonzero custom value, taken from the profile in LoadUserProfile, overrides the
            // default chosen from page shape. Zero means no customization.
            if (Config.CustomizeSinglePageLayoutState != 0)
            {
                LayoutState state = PlayFunction.GetLayoutState(Config.CustomizeSinglePageLayoutState);
                PlayFunction.SinglePageLayoutState = state;
            }

            if (Config.CustomizeDoublePageLayoutState != 0)
            {
                LayoutState state = PlayFunction.GetLayoutState(Config.CustomizeDoublePageLayoutState);
                PlayFunction.DoublePageLayoutState = state;
            }

            // Version "1" projects are always played single-page, whatever was chosen above.
            if (Config.ProjectVersion == "1")
            {
                
                PlayFunction.OpMode = OperationMode.Presentation;
            }

            // The final OpMode decides which player initializer runs. Flip mode also gets marked
            // as its first run.
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation:
                    InitSinglePagePlay();
                    break;
                case OperationMode.Presentation2:
                    InitFlipMode();                    
                    flipContent.IsFirstRun = true;
                    break;
                case OperationMode.Practice:
                    InitPracticePlay();
                    break;
            }

            // Only Normal launch gets a corner button: 1 adds an exit button and 2 adds a
            // save-toolbar-settings button, both right-aligned in gridHeader. Other values add
            // nothing.
            if (Config.SelectedLaunchMode == LaunchMode.Normal)
            {
                if (Config.RightTopButton == 1)
                {
                    Buttons.ButtonBase bb1 = new Buttons.ExitEbookButton();
                    Point point = new Point();
                    point.X = 0;
                    point.Y = 0;
                    (bb1.Button as Image).HorizontalAlignment = HorizontalAlignment.Right;
                    bb1.addTo(gridHeader, point);
                }
                else if (Config.RightTopButton == 2)
                {
                    Buttons.ButtonBase bb1 = new Buttons.SaveToolBarSettingButton();                    
                    Point point = new Point();
                    point.X = 0;
                    point.Y = 0;
                    (bb1.Button as Image).HorizontalAlignment= HorizontalAlignment.Right;
                    bb1.addTo(gridHeader, point);
                }
            }
            eBookThemeAdjustByLaunchMode(Config.SelectedLaunchMode);
            // Learning and Operating force Distortion on every layout. This runs after the custom
            // states were applied, so profile customizations have no effect in these modes.
            if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
            {
                layoutSate = LayoutState.Distortion;
                PlayFunction.SinglePageLayoutState =LayoutState.Distortion;
                PlayFunction.DoublePageLayoutState = LayoutState.Distortion;
            }

            // The toolbar is built once the layout states are final, because it ends by calling
            // Content_Resized.
            InitialToolBarV3();
            ToolBar.ChangeSize(1);
            PlayFunction.ImgCursor = ImgCursor;
            // With OverPage on, every whiteboard object on every slice's motherboard is placed.
            // The sheet-change handler is then called once directly so the current motherboard is
            // set without waiting for a page change.
            if (Config.OverPage)
            {                
                this.CanvasBase.MouseLeftButtonDown +=new MouseButtonEventHandler(CanvasBase_MouseLeftButtonDown);
                this.CanvasBase.MouseLeftButtonUp +=new MouseButtonEventHandler(CanvasBase_MouseLeftButtonUp);
                WhiteboardDrawing = new WhiteboardDrawingV2();
               
                foreach (IProcedureSlice proSlice in PlayFunction.PlayController.Project.ProcedureList.ProcedureSlice)
                {
                   
                    foreach (UIElement ele in (proSlice.Motherboard as Canvas).Children)
                    {

                        if ((ele as WhiteboardObjectBaseV2) != null)
                        {
                            (ele as WhiteboardObjectBaseV2).InitialLeftRightMotherBoard();
                            (ele as WhiteboardObjectBaseV2).InitialLocation();
                        }
                    }

                }
                PlayFunction.OnBookSheetIndexChanged += new EventHandler(setCurrentMothorBoard);
                PlayFunction.OnBookSheetIndexChanged(this, EventArgs.Empty);
            }
            // Each overlay is created only once and starts hidden. It sits ten z-levels above
            // flipContent so it draws over the book.
            if (cb == null)
            {
                cb = new SnapShotControl();
                CanvasBase.Children.Add(cb);
                if (flipContent != null)
                    Canvas.SetZIndex(cb, Canvas.GetZIndex(flipContent) + 10);
                cb.Visibility = System.Windows.Visibility.Collapsed;
                
            }
            if (fetchNumber == null)
            {
                fetchNumber = new FetchRandomNumberControl();
                CanvasBase.Children.Add(fetchNumber);
                if (flipContent != null)
                    Canvas.SetZIndex(fetchNumber, Canvas.GetZIndex(flipContent) + 10);
                fetchNumber.Visibility = System.Windows.Visibility.Collapsed;
                
            }
            if (myFavorite == null)
            {
                myFavorite = new MyFavoriteList();
                CanvasBase.Children.Add(myFavorite);
                if (flipContent != null)
                    Canvas.SetZIndex(myFavorite, Canvas.GetZIndex(flipContent) + 10);
                myFavorite.Visibility = System.Windows.Visibility.Collapsed;              
            }
            // The media list lives in LayoutRoot rather than CanvasBase, and is raised above
            // CanvasBase so it is not covered by it.
            if (mediaListControl == null)
            {
                mediaListControl = new MediaListControl();
                LayoutRoot.Children.Add(mediaListControl);
                if (CanvasBase != null)
                    Canvas.SetZIndex(mediaListControl,Canvas.GetZIndex(CanvasBase)+ 10);
                mediaListControl.Visibility = Visibility.Collapsed;
                
            }
        }

        /// <summary>
        /// Hides the title by default. Learning and Operating launches get the border image as
        /// background, lose mouse-wheel handling and show the title. Because delegates compare by
        /// target and method, the -= with a new delegate does detach the handler attached in
        /// Initial.
        /// </summary>
        private void eBookThemeAdjustByLaunchMode(LaunchMode lchm)
        {
            lbTitle.Visibility = Visibility.Collapsed;

            ImageBrush ib;

            if (lchm == LaunchMode.Learning || lchm == LaunchMode.Operating)
            {
                ib = new ImageBrush()
                {
                    ImageSource = new BitmapImage(new Uri("Images/SimMAGICPlayerTheme/SimMAGICplayerBorder-2.png", UriKind.Relative))
                };
                LayoutRoot.Background = ib;
                this.ContentGrid.MouseWheel -= new MouseWheelEventHandler(this.ContentGrid_MouseWheel);
                lbTitle.Visibility = Visibility.Visible;               
            }
            

            // When CanShowOperationModeInTitle is "1", Learning and Operating get a mode suffix
            // after the project name, while Normal gets an empty title. Otherwise the plain
            // project name is used.
            string tstr = CurrentProject.ProjectMetaData.Name;
            if (Config.CanShowOperationModeInTitle == "1")
            {
                if (Config.SelectedLaunchMode == LaunchMode.Learning)
                    tstr += "(教學檔)";
                else if (Config.SelectedLaunchMode == LaunchMode.Operating)
                    tstr += "(操作模擬檔)";
                else
                    tstr = "";
            }
            else
                tstr = CurrentProject.ProjectMetaData.Name;

            lbTitle.Text = tstr;
            Grid g = lbTitle.Parent as Grid;
            if (g != null)
            {
                // The title takes the parent width minus 500, with a floor of 400: a 1200 wide
                // grid gives 700, and an 800 wide grid gives 300, which is raised to 400. A
                // non-Grid parent gets 400.
                lbTitle.Width = g.ActualWidth - 500;
                if (lbTitle.Width < 400)
                    lbTitle.Width = 400;
            }
            else
                lbTitle.Width = 400;
            // Non-Normal launches shift the content container up by 4 pixels.
            if (lchm != LaunchMode.Normal)
            {
                TransformGroup tg = new TransformGroup();
                tg.Children.Add(new TranslateTransform()
                {
                    Y =-4                    
                });
                ConatinerOfContentGrid.RenderTransform = tg;
            }
        }

        /// <summary>
        /// This event-handler form counts the click and re-lays out with the current states,
        /// without cycling them.
        /// </summary>
        private void AdjustEBookLayout(object sender, EventArgs e)
        {
            clickCount++;
            Content_Resized(null, EventArgs.Empty);
            MoveDrawingBoardLink();
        }

        /// <summary>
        /// Cycles the layout state of the current mode: the double-page state in flip mode, the
        /// single-page state otherwise. The order is Proportional to Distortion to FullScreen and
        /// back to Proportional, and any other value resets to Proportional. It does nothing when
        /// ratio and layout changes are disallowed.
        /// </summary>
        public void AdjustEBookLayout()
        {
            if (!PlayFunction.CanChangeRaioAndLayoutState)
                return;

            (CurrentProject as DefaultProject).IsDirty = true;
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
            
            // The new state takes effect only through this re-layout. The whiteboard link is then
            // moved to match and the content refreshed.
            Content_Resized(null, EventArgs.Empty);
            MoveDrawingBoardLink();
            FlashRefreshMethod(false);
            
        }

        /// <summary>
        /// With auto-load on, loads the saved settings file for the logged-in user into the current
        /// project and restores bookmarks from the profile. It then moves the thumbnail list into
        /// the toolbar and does the first layout pass.
        /// </summary>
        private void InitialToolBarV3()
        {
            IProject p = GetCurrentProject();

            if (Config.AutoLoadLastSetting == "1")
            {
                if (p != null)
                {
                    string profileFileName = PlayFunction.LoginUserName + ".xml";
                    (p as DefaultProject).LoadSetting(profileFileName);
                }

                //Load Profile data
                XElement root = null;
                // Bookmarks are added only when the profile element and its BookMarkList both
                // exist.
                root = PlayFunction.GetProfileElement(null);
                if (root != null)
                {
                    if (root.Element("BookMarkList") != null)
                    {
                        IEnumerable<XElement> bookmarks = root.Element("BookMarkList").Elements("BookMarkObject");
                        this.AddBookMark(bookmarks);
                    }
                }
            }

            //Remove Thumbview listBox from main canvas
            (lstThumbView.Parent as Canvas).Children.Remove(lstThumbView);

            // The list goes into row 1, column 1 of the toolbar grid, stretched vertically and
            // right-aligned.
            Grid.SetRow(lstThumbView, 1);
            Grid.SetColumn(lstThumbView, 1);
            lstThumbView.VerticalAlignment = VerticalAlignment.Stretch;
            lstThumbView.HorizontalAlignment = HorizontalAlignment.Right;
            ToolBar.LayoutRoot.Children.Add(lstThumbView);

            buttonImageControl.ChangeImage();
            ToolBar.Visibility = Visibility.Visible;
            Content_Resized(null, EventArgs.Empty);

        }

        /// <summary>
        /// Reads the profile file named after the login user. If it yields no root element, Config
        /// is left untouched.
        /// </summary>
        private void LoadUserProfile()
        {
            string profileFileName = PlayFunction.LoginUserName + ".xml";
            XElement root = null;
            root = PlayFunction.GetProfileElement(profileFileName);
            if (root != null)
            {
                // Learning and Operating launches never restore the last reading page.
                if (Config.SelectedLaunchMode == LaunchMode.Operating || Config.SelectedLaunchMode == LaunchMode.Learning)
                    Config.NoticeLoadLastReadingIndex = "0";
                else
                   Config.NoticeLoadLastReadingIndex = root.Attribute("NoticeLoadLastReadingIndex") != null ? root.Attribute("NoticeLoadLastReadingIndex").Value.ToString() : "0";

                MessageBoxResult result = MessageBoxResult.Cancel;
                // "0" starts at slice 0, "1" restores the saved index, and "2" asks first. A
                // missing saved index becomes "0", and any other value leaves LastReadingIndex
                // unchanged.
                switch (Config.NoticeLoadLastReadingIndex)
                {
                    case "0":
                        Config.LastReadingIndex = "0";
                        break;
                    case "1":
                        Config.LastReadingIndex = root.Attribute("LastReadingIndex") != null ? root.Attribute("LastReadingIndex").Value.ToString() : "0";
                        break;
                    case "2":
                        string tstr = Localization.LoadLastPage;
                        result = MessageBox.Show(tstr, "", MessageBoxButton.OKCancel);
                        if (result == MessageBoxResult.OK)
                            Config.LastReadingIndex = root.Attribute("LastReadingIndex") != null ? root.Attribute("LastReadingIndex").Value.ToString() : "0";
                        else
                            Config.LastReadingIndex = "0";
                        break;
                    default:
                        break;
                }

                // A missing mode defaults to "Presentation". A missing layout state yields 0,
                // which means no customization.
                string modeString = root.Attribute("OperationMode") != null ? root.Attribute("OperationMode").Value.ToString() : "Presentation";
                int singlePageLayoutState = root.Attribute("SinglePageLayoutState") != null ? PlayFunction.GetLayoutStateValue(root.Attribute("SinglePageLayoutState").Value.ToString()) : 0;
                int doublePageLayoutState = root.Attribute("DoublePageLayoutState") != null ? PlayFunction.GetLayoutStateValue(root.Attribute("DoublePageLayoutState").Value.ToString()) : 0;

                if (singlePageLayoutState !=0)
                {
                    Config.CustomizeSinglePageLayoutState = singlePageLayoutState;
                    PlayFunction.SinglePageLayoutState = PlayFunction.GetLayoutState(Config.CustomizeSinglePageLayoutState);
                }

                if (doublePageLayoutState != 0)
                {
                    Config.CustomizeDoublePageLayoutState = doublePageLayoutState;
                    PlayFunction.DoublePageLayoutState = PlayFunction.GetLayoutState(Config.CustomizeDoublePageLayoutState);
                }

                // Learning and Operating have fixed modes. Normal restores the saved mode only if
                // the last page was restored, and an unrecognized mode string leaves OpMode as it
                // was.
                switch (Config.SelectedLaunchMode)
                {
                    case LaunchMode.Learning:
                        PlayFunction.OpMode = OperationMode.Presentation;
                        break;
                    case LaunchMode.Operating:
                        PlayFunction.OpMode = OperationMode.Practice;
                        break;
                    default:
                        if (Config.NoticeLoadLastReadingIndex == "1" || (Config.NoticeLoadLastReadingIndex == "2" && result == MessageBoxResult.OK))
                        {
                            switch (modeString)
                            {
                                case "Presentation":
                                    PlayFunction.OpMode = OperationMode.Presentation;
                                    break;
                                case "Presentation2":
                                    PlayFunction.OpMode = OperationMode.Presentation2;
                                    break;
                                case "Practice":
                                    PlayFunction.OpMode = OperationMode.Practice;
                                    break;
                            }
                        }
                        else
                        {
                            PlayFunction.OpMode = OperationMode.Presentation;
                        }
                        break;
                }               
            }
        }
        #endregion

        #region click event
        /// <summary>
        /// The whiteboard is not offered in Practice mode. The state follows whether openIndex
        /// reports success for the presentation project's current slice.
        /// </summary>
        public void btnDrawingBoard_Click(object sender, RoutedEventArgs e)
        {
            //classroom 不開放白板
            if (PlayFunction.OpMode == OperationMode.Practice)
                return;

            if (PlayFunction.DrawingBoardCollection.openIndex(presentationProject.CurrentSliceIndex))
            {
                PlayFunction.DrawingBoardState = DrawingBoardState.DrawingBoardOpen;
            }
            else
            {
                PlayFunction.DrawingBoardState = DrawingBoardState.DrawingBoardClose;
            }
        }

        /// <summary>
        /// Closes any open board first. The link is shown and repositioned only when the current
        /// slice already has a drawing.
        /// </summary>
        public void ShowWhiteBoardLink()
        {
            if (PlayFunction.DrawingBoardCollection != null)
            {
                PlayFunction.DrawingBoardCollection.closeOpenedBoard();
                if (PlayFunction.DrawingBoardCollection.isDrawed(CurrentProject.CurrentSliceIndex))
                {
                    DrawingBoardLink.Visibility = Visibility.Visible;
                    MoveDrawingBoardLink();
                }
                else
                    DrawingBoardLink.Visibility = Visibility.Collapsed;
            }
        }

        private void ChangeDesktopBackgroundImage() { }

        /// <summary>
        /// Slice 0 is the cover, LastSliceIndex the back cover, and slice 1 the index page.
        /// </summary>
        public void btnGotoCoverPage(object sender, RoutedEventArgs e)
        {
            GoToPage(0);
        }

        public void btnGotoBackCoverPage(object sender, RoutedEventArgs e)
        {
            GoToPage(CurrentProject.LastSliceIndex);
        }

        public void btnGotoIndexPage(object sender, RoutedEventArgs e) { GoToPage(1); }

        /// <summary>
        /// Each quadrant button zooms 2x and shifts the view so the quadrant's centre moves to the
        /// control centre. For example, with X 0, width 800 and no offset, desX is 400. Left-up
        /// gives X 200, so scaleX is -(200-400)*2, which is 400. An unknown button name leaves X
        /// and Y at 0.
        /// </summary>
        public void SelectionZoom(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                if (sender is Button)
                {
                    Button btn = sender as Button;
                    System.Diagnostics.Debug.WriteLine(btn.Name);

                    double X = 0;
                    double Y = 0;
                    double desX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 2;
                    double desY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 2;
                    double scaleX = 0;
                    double scaleY = 0;
                    double ratioX = 2;
                    double ratioY = 2;
                    double offsetX = PlayFunction.PlayControlProperty.PlayControlOffsetX;
                    double offsetY = PlayFunction.PlayControlProperty.PlayControlOffsetY;
                    switch (btn.Name.ToString())
                    {
                        case "btnSZLeftUP":
                            X = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 4;
                            Y = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 4;
                            break;
                        case "btnSZLeftDown":
                            X = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 4;
                            Y = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight * 0.75;
                            break;
                        case "btnSZRightUP":
                            X = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth * 0.75;
                            Y = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 4;
                            break;
                        case "btnSZRightDown":
                            X = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth * 0.75;
                            Y = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight * 0.75;
                            break;
                    }

                    scaleX = ((X - desX+offsetX) * -1) * ratioX;
                    scaleY = ((Y - desY+offsetY) * -1) * ratioY;

                    ScaleCommand(ratioX, ratioY, scaleX, scaleY);
                }
                // The refresh runs for any non-null sender, including ones that are not Buttons
                // and so cause no zoom.
                FlashRefreshMethod(false);                                           
            }
        }

        /// <summary>
        /// Same calculation as the left-up quadrant of SelectionZoom, but skipped when ratio and
        /// layout changes are disallowed.
        /// </summary>
        public void LeftTopZoom()
        {
            if (!PlayFunction.CanChangeRaioAndLayoutState)
                return;

            double desX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth/ 2;
            double desY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 2;
            double X = 0;
            double Y = 0;
            double scaleX = 0;
            double scaleY = 0;
            double ratioX =2;
            double ratioY = 2;

            double offsetX = PlayFunction.PlayControlProperty.PlayControlOffsetX;
            double offsetY = PlayFunction.PlayControlProperty.PlayControlOffsetY;

            X = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 4;
            Y = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 4;

            scaleX = ((X - desX+offsetX) * -1) * ratioX;
            scaleY = ((Y - desY+offsetY) * -1) * ratioY;

            ScaleCommand(ratioX, ratioY, scaleX, scaleY);
            FlashRefreshMethod(false);
        }

        #endregion
    }
}
