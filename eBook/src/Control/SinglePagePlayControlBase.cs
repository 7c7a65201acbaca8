/*
 * Drives single-page playback of an eBook project. It sizes and positions the page border, swaps
 * which procedure slice's motherboard is on screen, and, when single-page turning is configured
 * with a FlipContent, fills the flip book with captured page images. It maps slice indexes to flip
 * page indexes for the "left" and "right" turn modes. Navigation (prevPage, nextPage, PlayNext,
 * jump rectangles) stops media, prepares images around the current slice through ChangeElement and
 * starts a flip animation. When the flip reports a new sheet, ProcedureSliceIndexChanged writes
 * the slice index back to the project, and LoadNextProcedureSlice1 loads page content, answer
 * hints, flash placement and autoplay videos. State shared across these steps includes
 * isPageTurning, the offset and scale fields used for flash placement, and the global play state
 * held in PlayFunction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using SLMitsuControls;
using eBook.Model;
using eBook.Utility;
using eBook.Resources;
using System.Xml.Linq;
using eBook.Utility.Book;
using eBook.Sync;

namespace eBook.Control
{
    /// <summary>
    /// Members such as project, currentProcedure, mediaElement and the timer and media helpers are
    /// not declared in this class and are inherited. Most page-turn methods assume project is a
    /// DefaultProject, because they cast it to read PageTurnMode.
    /// </summary>
    public class SinglePagePlayControlBase : PlayControlBase
    {
        #region ==== property ====
        /// <summary>
        /// Used by LoadPageContent as the uniform thickness on all four sides of borderLeft.
        /// SetSize, SetToLeft and SetToRight zero that thickness when a flip is present.
        /// </summary>
        public double BorderWidth
        {
            get { return borderWidth; }
            set { borderWidth = value; }
        }
        /// <summary>
        /// Colour of the brush that LoadPageContent puts on borderLeft for the current slice. It
        /// defaults to red through the borderColor initializer.
        /// </summary>
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        public Canvas DisplayCanvas { get; set; }
        /// <summary>
        /// The property of CanvasLeft.
        /// </summary>
        public Canvas CanvasLeft
        {
            // Canvas that holds the motherboards of all slices. LoadPageContent parks every
            // motherboard child off-screen and then brings only the current one to the origin.
            get { return canvasLeft; }
            set { canvasLeft = value; }
        }
        /// <summary>
        /// The property of BorderLeft.
        /// </summary>
        public Border BorderLeft
        {
            // Frame around the displayed page. SetSize gives it the full play area, while
            // SetToLeft and SetToRight give it half the width for cover and end pages.
            get { return borderLeft; }
            set { borderLeft = value; }
        }

        /// <summary>
        /// The property of Flip
        /// </summary>
        public FlipContent Flip
        {
            get
            {
                return flip;
            }
            set
            {
                // Assigning null assumes a flip is currently set, because the old instance is
                // dereferenced to detach its handlers and hide it before the reference is dropped.
                if (value == null)
                {
                    flip.CurrentSliceIndexChanged -= new EventHandler(ProcedureSliceIndexChanged);

                    flip.book.OnBookPagesAnimationCompleted -= new EventHandler(BookPagesAnimationCompleted);                    
                    this.flip.Visibility = Visibility.Collapsed;
                    this.flip.book.Visibility = Visibility.Collapsed;
                    flip = value;
                }
                else
                {
                    flip = value;
                    // Removing before adding keeps at most one subscription per handler. Delegates
                    // compare equal by target and method, so assigning the same flip again does
                    // not stack duplicate handlers.
                    flip.CurrentSliceIndexChanged -= new EventHandler(ProcedureSliceIndexChanged);
                    flip.CurrentSliceIndexChanged += new EventHandler(ProcedureSliceIndexChanged);

                    flip.book.OnBookPagesAnimationCompleted -= new EventHandler(BookPagesAnimationCompleted);
                    flip.book.OnBookPagesAnimationCompleted += new EventHandler(BookPagesAnimationCompleted);                    
                    // The flip and its inner book are both made visible here; the null branch
                    // collapses both.
                    flip.book.Visibility = Visibility.Visible;
                    this.flip.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Raised by the flip's book once a page animation finishes. It drops the page-turn cover
        /// and then tells the image sections on the current slice that the page change is starting.
        /// </summary>
        private void BookPagesAnimationCompleted(object sender, EventArgs e)
        {
            ShowPageTurnEffect(false);

            onPageIndexChangeStart();
        }

        /// <summary>
        /// The property of BorderBook
        /// </summary>
        public Border BorderBook
        {
            get
            {
                return borderBook;
            }
            set
            {
                borderBook = value;
            }
        }

        /// <summary>
        /// Extra shift applied to every flash rectangle placed for a FlashSection.
        /// </summary>
        public Point ContentOffset
        {
            get
            {
                return contentOffset;
            }
            set
            {
                contentOffset = value;
                // Setting the offset re-places flash content at once but keeps the loaded source,
                // because isSourceChanged is false.
                ReloadFlashSectionOrObjectOnWhiteboard(currentProcedure, false);
            }
        }
        #endregion

        #region ====field====

        /// <summary>
        /// Frame element whose size, position, border and Z-index the layout methods and
        /// ShowPageTurnEffect change.
        /// </summary>
        protected Border borderLeft;

        /// <summary>
        /// Border thickness applied to borderLeft by LoadPageContent.
        /// </summary>
        protected double borderWidth;

        /// <summary>
        /// Public field behind CanvasLeft. LoadPageContent returns early when it is null, and
        /// AddMotherboardIntoCanvas adds motherboards to it.
        /// </summary>
        public Canvas canvasLeft;

        /// <summary>
        /// Copy of CurrentSliceIndex taken by LoadPageContent. A negative value sends that method
        /// to its reset branch.
        /// </summary>
        protected int leftProcedureSliceIndex;

        /// <summary>
        /// Scratch slice for ReplaceImage and ReplaceNullImage. Each call overwrites it, so it only
        /// holds meaning within one call.
        /// </summary>
        private IProcedureSlice procedureTmp;

        /// <summary>
        /// The field for Border Color.
        /// </summary>
        protected Color borderColor = Colors.Red;

        /// <summary>
        /// The field for flipContent.
        /// </summary>
        public FlipContent flip = null;

        /// <summary>
        /// True from the start of a flip animation until ProcedureSliceIndexChanged or the end of
        /// LoadNextProcedureSlice1 clears it. PlayNext returns at once and prevPage does nothing
        /// while it is set, so a second turn cannot start mid-animation.
        /// </summary>
        public bool isPageTurning = false;

        /// <summary>
        /// The fields for border around flipContent.
        /// </summary>
        protected Border borderBook = null;

        /// <summary>
        /// Backing field for ContentOffset; it starts at the origin.
        /// </summary>
        private Point contentOffset = new Point(0, 0);

        /// <summary>
        /// Horizontal scale used both to size flash rectangles and to centre them through offset; 1
        /// means no scaling.
        /// </summary>
        public double scaleX = 1;
        /// <summary>
        /// Vertical counterpart of scaleX in the flash placement arithmetic.
        /// </summary>
        public double scaleY = 1;
        /// <summary>
        /// Origin for FlashSection rectangles. ReloadFlashSectionOrObjectOnWhiteboard recomputes it
        /// when it is (0,0), NaN, or when slice 0 is shown.
        /// </summary>
        public Point offset = new Point(0, 0);

        /// <summary>
        /// Stop clears this around its reload so that LoadNextProcedureSlice1 leaves the flash
        /// ratio layout switch alone.
        /// </summary>
        private bool isEnableSaveChangeLayoutState = true;

        /// <summary>
        /// Slice index last recorded by SectionDidHide. The value -1 means nothing has been
        /// recorded, so the first call only stores the current index.
        /// </summary>
        private int prevPageIndex = -1;
        #endregion


        #region ==== public method  ====

        /// <summary>
        /// Constructor of SinglePagePlayControlBase.
        /// </summary>
        public SinglePagePlayControlBase()
        {
            //clean media elements
            if (mediaElement != null) 
            {
                // The base constructor has already run, so an inherited mediaElement may exist and
                // is stopped before playback state is reset.
                mediaElement.Stop();
            }
            PlayFunction.CalvaVo.StopMediaElements();

            this.StopTimer();
            // Construction forces the global play state to Stopped and this control into auto
            // mode, whatever the previous control left behind.
            PlayFunction.playState = PlayState.Stopped;
            this.playMode = PlayMode.Auto;
            // These are PlayFunction events rather than instance events. Each constructed control
            // adds its own pair of subscriptions, and nothing in this class removes them.
            PlayFunction.OnBookPagesTurnStart += OnBookPagesTurnStart;
            PlayFunction.OnBookDropNoPageTurn += OnBookDropNoPageTurn;
        }

        /// <summary>
        /// Hides the border when the turn reaches slice 1 or the slice at SliceCount - 2, and shows
        /// it otherwise. With SliceCount 10, slices 1 and 8 hide it.
        /// </summary>
        public void OnBookPagesTurnStart(object sender, EventArgs e)
        {
            if (borderLeft != null)
            {
                if (project.CurrentSliceIndex == 1 || project.CurrentSliceIndex == project.SliceCount - 2)
                    borderLeft.Visibility = Visibility.Collapsed;
                else
                    borderLeft.Visibility = Visibility.Visible;
            }
        }

        public void OnBookDropNoPageTurn(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Set the content position and size in display area.
        /// </summary>
        public override void SetSize()
        {
            /* The layout of a procedure slice should be re-calculated according to 
             * the size of new display area.
             */
            double width = PlayFunction.PlayControlProperty.PlayControlWidth;  
            double height = PlayFunction.PlayControlProperty.PlayControlHeight;

            // A zero or negative play area skips every layout change. The flash reload at the end
            // of the method still runs.
            if (width > 0 && height > 0)
            {
                // Full-width frame, unlike SetToLeft and SetToRight, which give it half the width.
                this.BorderLeft.Width = width;
                this.BorderLeft.Height = height;

                this.BorderLeft.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX);
                this.BorderLeft.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY);

                // The screenshot grid view, when present, is kept at exactly the same size and
                // position as the play area so the two overlap.
                if (PlayFunction.CalvaVo.screenShotGridView != null)
                {
                    PlayFunction.CalvaVo.screenShotGridView.Width = PlayFunction.PlayControlProperty.PlayControlWidth;
                    PlayFunction.CalvaVo.screenShotGridView.Height = PlayFunction.PlayControlProperty.PlayControlHeight;
                    PlayFunction.CalvaVo.screenShotGridView.thiswidth = PlayFunction.PlayControlProperty.PlayControlWidth;
                    PlayFunction.CalvaVo.screenShotGridView.thisheight = PlayFunction.PlayControlProperty.PlayControlHeight;
                    Canvas.SetLeft(PlayFunction.CalvaVo.screenShotGridView, PlayFunction.PlayControlProperty.PlayControlX);
                    Canvas.SetTop(PlayFunction.CalvaVo.screenShotGridView, PlayFunction.PlayControlProperty.PlayControlY);
                }

                // Config.SinglePageTurn is compared as the string "1"; any other value means no
                // flip is used.
                if (Config.SinglePageTurn == "1")
                {
                    if (flip != null)
                    {
                        //Hide the border.
                        borderLeft.BorderThickness = new Thickness(0, 0, 0, 0);   
                        
                        // The flip always gets the full play area, even in SetToLeft and
                        // SetToRight, where the frame gets only half.
                        this.flip.SetSize(width, height);
                    }
                }
            }

            if (!Config.UsingTransform)
            {
                int leftSliceIndex = this.project.CurrentSliceIndex;
                
                double mediaOutWidth = BorderLeft.Width;
                double mediaOutHeight = BorderLeft.Height;

                if (leftSliceIndex > project.ProcedureList.ProcedureSlice.Count - 1)
                {
                    leftSliceIndex = project.ProcedureList.ProcedureSlice.Count - 1;
                }

                if (leftSliceIndex < 0)
                {
                    leftSliceIndex = 0;
                }

                IProcedureSlice leftProcedureSlice = project.ProcedureList.ProcedureSlice[leftSliceIndex];
                foreach (UIElement element in ((DefaultMotherboard)leftProcedureSlice.Motherboard).Children)
                {
                    VideoSection videoSec = element as VideoSection;
                    if (videoSec != null)
                    {
                        if (videoSec.ObjMedia.Width >= 0)
                        {
                            mediaOutWidth = videoSec.ObjMedia.Width;
                            mediaOutHeight = videoSec.ObjMedia.Height;
                        }
                    }
                }
            }
            
            // Flash rectangles follow the new layout; sources are not reloaded, because the second
            // argument is false.
            ReloadFlashSectionOrObjectOnWhiteboard(currentProcedure, false);
        }

        /// <summary>
        /// Stops the inherited mediaElement, the shared media elements and any media this control
        /// is playing. The jump rectangle path calls it before moving the flip.
        /// </summary>
        public void TryStopEveryMediaIfPageTurn()
        {
            if (mediaElement != null) mediaElement.Stop();
            PlayFunction.CalvaVo.StopMediaElements();
            StopPlayingMedia();
        }


        /// <summary>
        /// Set page to right.
        /// </summary>
        public void SetToRight()
        {
            /* The layout of a procedure slice should be re-calculated according to 
             * the size of new display area.
             */
            double width = PlayFunction.PlayControlProperty.PlayControlWidth;
            double height = PlayFunction.PlayControlProperty.PlayControlHeight;

            if (width > 0 && height > 0)
            {
                if (BorderLeft != null)
                {
                    // Cover layout: the frame takes the right half of the play area. With
                    // PlayControlX 100 and width 800, it is 400 wide and its left edge is at 500.
                    this.BorderLeft.Width = width / 2;
                    this.BorderLeft.Height = height;

                    this.BorderLeft.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX + (PlayFunction.PlayControlProperty.PlayControlWidth / 2));
                    this.BorderLeft.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY);
                }
                // Unlike SetSize and SetToLeft, this path checks borderLeft for null before
                // removing its border.
                if (Config.SinglePageTurn == "1")
                {
                    if (flip != null)
                    {
                        if (borderLeft != null)
                        {
                            borderLeft.BorderThickness = new Thickness(0, 0, 0, 0);
                        }
                       
                        this.flip.SetSize(width, height);
                    }
                }
            }

            // Flash placement is refreshed here only when transforms are not used, whereas SetSize
            // refreshes it unconditionally.
            if (!Config.UsingTransform)
            {
                int leftSliceIndex = this.project.CurrentSliceIndex;
                double mediaOutWidth = width;
                double mediaOutHeight = height;

                IProcedureSlice leftProcedureSlice = project.ProcedureList.ProcedureSlice[leftSliceIndex];
                foreach (UIElement element in ((DefaultMotherboard)leftProcedureSlice.Motherboard).Children)
                {
                    VideoSection videoSec = element as VideoSection;
                    if (videoSec != null)
                    {
                        if (videoSec.ObjMedia.Width >= 0)
                        {
                            mediaOutWidth = videoSec.ObjMedia.Width;
                            mediaOutHeight = videoSec.ObjMedia.Height;
                        }
                    }
                }

                ReloadFlashSectionOrObjectOnWhiteboard(currentProcedure, false);
            }
        }

        /// <summary>
        /// Set page to left.
        /// </summary>
        public void SetToLeft()
        {
            double width = PlayFunction.PlayControlProperty.PlayControlWidth;
            double height = PlayFunction.PlayControlProperty.PlayControlHeight;
            
            if (width > 0 && height > 0)
            {
                // End-page layout: the frame takes the left half of the play area and starts at
                // PlayControlX.
                this.BorderLeft.Width = width / 2;
                this.BorderLeft.Height = height;

                this.BorderLeft.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX);
                this.BorderLeft.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY);

                if (Config.SinglePageTurn == "1")
                {
                    if (flip != null)
                    {
                        borderLeft.BorderThickness = new Thickness(0, 0, 0, 0);
                        
                        this.flip.SetSize(width, height);
                    }
                }
            }

            if (!Config.UsingTransform)
            {
                int leftSliceIndex = this.project.CurrentSliceIndex;

                double mediaOutWidth = BorderLeft.Width;
                double mediaOutHeight = BorderLeft.Height;

                IProcedureSlice leftProcedureSlice = project.ProcedureList.ProcedureSlice[leftSliceIndex];
                foreach (UIElement element in ((DefaultMotherboard)leftProcedureSlice.Motherboard).Children)
                {
                    VideoSection videoSec = element as VideoSection;
                    if (videoSec != null)
                    {
                        if (videoSec.ObjMedia.Width >= 0)
                        {
                            mediaOutWidth = videoSec.ObjMedia.Width;
                            mediaOutHeight = videoSec.ObjMedia.Height;
                        }
                    }
                }

                // As in SetToRight, flash content is re-placed only when Config.UsingTransform is
                // false.
                ReloadFlashSectionOrObjectOnWhiteboard(currentProcedure, false);
            }
        }
        #endregion

        #region ==== protected method  ====


        /// <summary>
        /// Set Video element's size.
        /// </summary>
        protected void SetVideoElementSize(int index, double videoWidth, double videoHeight)
        {
            // Sizes the shared media element explicitly; Stretch.Fill then fills that box whatever
            // the video's aspect ratio.
            mediaElement.Width = videoWidth;
            mediaElement.Height = videoHeight;
            if (borderLeft != null)
            {
                // Copies the frame's Canvas.Left and Canvas.Top so the video starts at the frame's
                // top-left corner. Without borderLeft the element keeps its previous position.
                this.mediaElement.SetValue(Canvas.LeftProperty, this.borderLeft.GetValue(Canvas.LeftProperty));
                this.mediaElement.SetValue(Canvas.TopProperty, this.borderLeft.GetValue(Canvas.TopProperty));
            }
            mediaElement.Stretch = Stretch.Fill;
        }

        //Send the page index change start to the image sections.
        public void onPageIndexChangeStart()
        {
            // Only presentation mode forwards the notice; a missing slice or a motherboard that is
            // not a DefaultMotherboard ends the call quietly.
            if (PlayFunction.OpMode == OperationMode.Presentation)
            {
                if (currentProcedure == null || currentProcedure.Motherboard as DefaultMotherboard == null)
                    return;

                for (int i = 0; i < (currentProcedure.Motherboard as DefaultMotherboard).Children.Count; i++)
                {
                    // Only ImageSection children receive onPageIndexChangeStart; other elements on
                    // the motherboard are ignored.
                    if ((currentProcedure.Motherboard as DefaultMotherboard).Children[i] is ImageSection)
                    {
                        ImageSection imgSec = (currentProcedure.Motherboard as DefaultMotherboard).Children[i] as ImageSection;
                        if (imgSec != null)
                            imgSec.onPageIndexChangeStart();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Load next procedure slice.
        /// </summary>
        protected void LoadNextProcedureSlice1()
        {
            // Flash objects are stopped and cleared before the new page content loads, so the
            // previous page's flash does not stay on top of the new slice.
            StopAllFlashObjects();
            FlashSolution.ClearFlashObjects();
            LoadPageContent();

            // AnswerHintSwitch
            if (Config.IsUsingExpressMode && !PlayFunction.InForcingModeSwitch)
            {
                // In express mode answer hints start hidden, unless the change comes from a forced
                // mode switch; otherwise they are shown.
                PlayFunction.AnswerHintSwitch = AnswerHint.Hidden;
            }
            else
                PlayFunction.AnswerHintSwitch = AnswerHint.Show;

            // During the initial eBook load in express mode with AutoPlayAtStar "1", hints are
            // hidden even while a mode switch is being forced.
            if (!PlayFunction.CalvaVo.iseBookInitialLoadingComplete && Config.IsUsingExpressMode && Config.AutoPlayAtStar == "1")
            {
                PlayFunction.AnswerHintSwitch = AnswerHint.Hidden;
            }

            //Get current procedure.
            currentProcedure = ((DefaultProject)PlayFunction.PlayController.Project).CurrentProcedure;

            // In presentation mode, entering a slice that holds a FlashSection saves the current
            // layout and switches to Config.FlashRatioStyle. Leaving such a slice restores the
            // saved layout.
            if (PlayFunction.OpMode == OperationMode.Presentation)
            {
                if (isEnableSaveChangeLayoutState)
                {
                    if (((DefaultMotherboard)currentProcedure.Motherboard).Children.OfType<FlashSection>().Any())
                    {
                        // isRatioChanged makes the switch happen once: consecutive flash slices
                        // keep the flash layout without saving it again, which would overwrite the
                        // saved original.
                        if (!PlayFunction.isRatioChanged)
                        {
                            PlayFunction.isRatioChanged = true;
                            PlayFunction.PreviousLayoutStateSetting = PlayFunction.SinglePageLayoutState;
                            PlayFunction.CanChangeRaioAndLayoutState = false;
                            Debug.WriteLine("[Trace22T1] FlashSection Founded");
                            PlayFunction.CalvaVo.btnRefresh_Click();
                            PlayFunction.SinglePageLayoutState = Config.FlashRatioStyle;
                            // The refresh runs before the new layout state is assigned and
                            // Content_Resized runs after it, so the resize sees the new state.
                            PlayFunction.CalvaVo.Content_Resized();
                        }
                    }
                    else
                    {
                        if (PlayFunction.isRatioChanged)
                        {
                            PlayFunction.isRatioChanged = false;
                            Debug.WriteLine("[Trace22T1] Previouse FlashSection End, Back To Default Layoutstate");
                            PlayFunction.CalvaVo.btnRefresh_Click();
                            PlayFunction.SinglePageLayoutState = PlayFunction.PreviousLayoutStateSetting;
                            PlayFunction.CalvaVo.Content_Resized();
                        }
                        // Layout and ratio changes are allowed again only on slices without a
                        // FlashSection; flash slices clear the permission.
                        PlayFunction.CanChangeRaioAndLayoutState = true;
                    }
                }

            }
            // A missing project ends the method after the layout work but before positioning,
            // flash placement and media.
            if (project == null) return;
            if (Config.SelectedLaunchMode == LaunchMode.Normal) AdjustPagePos();
            // Passing true reloads flash sources, because the slice itself has changed.
            ReloadFlashSectionOrObjectOnWhiteboard(currentProcedure, true);

            // While playing, media is judged for every slice. While stopped, this only happens
            // when Config.ProjectVersion is "1". Outside normal launch mode, or in practice mode,
            // hints are forced back on in both branches.
            if (PlayFunction.playState == PlayState.Playing)
            {
                if (Config.SelectedLaunchMode != LaunchMode.Normal || PlayFunction.OpMode == OperationMode.Practice)
                    PlayFunction.AnswerHintSwitch = AnswerHint.Show;

                JudgeMedia();
            }
            else
            {
                if (Config.SelectedLaunchMode != LaunchMode.Normal || PlayFunction.OpMode == OperationMode.Practice)
                    PlayFunction.AnswerHintSwitch = AnswerHint.Show;

                if (Config.ProjectVersion == "1")
                {
                    JudgeMedia();
                }
            }

            // Switch slices get their ActionComplete hooked, so jump rectangles on them can move
            // the book through ProcedureActionComplete.
            if (currentProcedure is SwitchProcedureSlice)
            {
                DelegateMethod();
            }

            // Picture scroll and additional file objects inside image sections reload their
            // pictures for the newly shown slice.
            for (int i = 0; i < (currentProcedure.Motherboard as DefaultMotherboard).Children.Count; i++)
            {
                UIElement element = (currentProcedure.Motherboard as DefaultMotherboard).Children[i];

                if (element is ImageSection)
                {
                    ImageSection imgSec = element as ImageSection;

                    for (int j = 0; j < imgSec.Children.Count; j++)
                    {
                        UIElement imgSecelement = imgSec.Children[j];
                        if (imgSecelement is PictureScrollObject)
                        {
                            (imgSecelement as PictureScrollObject).ReloadPicture();
                        }
                        if (imgSecelement is AdditionalFileObject)
                        {
                            (imgSecelement as AdditionalFileObject).ReloadPicture();
                        }
                    }
                }
            }

            // Runs after AnswerHintSwitch has taken its final value for this slice, so the current
            // and neighbouring slices get matching hint flags.
            DisplayAnswer();

            //End page turning.
            isPageTurning = false;
            // The motherboard is cast to Canvas here rather than DefaultMotherboard; only its
            // Children collection is read.
            foreach (UIElement element in ((Canvas)currentProcedure.Motherboard).Children)
            { 
                VideoObject videoObjdect = element as VideoObject;
                if (videoObjdect != null)
                { 
                    if (videoObjdect.AutoPlay)
                    {                  
                        // Each autoplay video starts after a one-shot 600 ms timer. The lambda
                        // stops its own timer on the first tick, so the video is started once.
                        DispatcherTimer myDispatcherTimer = new DispatcherTimer();
                        myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0,600);
                        myDispatcherTimer.Tick += (ss,ee) =>
                        {
                            myDispatcherTimer.Stop();
                            videoObjdect.StartPlayVideo();
                        };                                     
                        myDispatcherTimer.Start();
                    }
                }
                if (PlayFunction.toolBarSetting != null)
                {
                    // Locks toolbar buttons when the slice is a GeneralProcedureSlice that
                    // contains an exam finish button. Other slice types always unlock them.
                    GeneralProcedureSlice gps = currentProcedure as GeneralProcedureSlice;
                    if (gps != null)
                        PlayFunction.toolBarSetting.LockButtonWhenExamFinishPage(gps.IsContainExamFinishButton());
                    else
                        PlayFunction.toolBarSetting.LockButtonWhenExamFinishPage(false);
                }
                ImageSection imgSec = element as ImageSection;
                if (imgSec != null)
                {
                    for (int i = 0; i < imgSec.Children.Count; i++)
                    {
                        UIElement childElement = imgSec.Children[i];

                        // Pictures inside image sections reload here as well, in the same order as
                        // the earlier loop.
                        if (childElement is PictureScrollObject)
                        {
                            (childElement as PictureScrollObject).ReloadPicture();
                        }
                        if (childElement is AdditionalFileObject)
                        {
                            (childElement as AdditionalFileObject).ReloadPicture();
                        }
                                            
                        VideoObject videoObj = childElement as VideoObject;
                        if (videoObj != null)
                        {
                            if (videoObj.AutoPlay)
                            { 
		                        // Autoplay videos nested in image sections wait one second and
		                        // then play only if the page has not changed in the meantime.
		                        DispatcherTimer myDispatcherTimer = new DispatcherTimer();
                                myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 1000);
                                myDispatcherTimer.Tick += (ss, ee) =>
                                {
                                    myDispatcherTimer.Stop();
                                    if (videoObj.Tag != null)
                                        if (videoObj.Tag.ToString() == project.CurrentSliceIndex.ToString())
                                            videoObj.StartPlayVideo();
                                };
                                // The Tag is stamped with the slice index before the timer starts.
                                // If the user moves from slice 3 to 4 within the second, "3" no
                                // longer equals "4" and the video stays stopped.
                                videoObj.Tag = this.project.CurrentSliceIndex ;
                                myDispatcherTimer.Start();
		                    }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Display answer.
        /// </summary>
        public override void DisplayAnswer()
        {   
            // Express mode applies the hint switch to the current slice only, and a
            // SwitchProcedureSlice always shows its answer. The previous and next slices are
            // hidden.
            if (Config.IsUsingExpressMode)
            {
                if (project.ProcedureList.ProcedureSlice[project.CurrentSliceIndex] is SwitchProcedureSlice)
                    DisplayAnswer(project.CurrentSliceIndex, AnswerHint.Show);
                else
                    DisplayAnswer(project.CurrentSliceIndex, PlayFunction.AnswerHintSwitch);

                // The neighbours may be -1 or LastSliceIndex + 1; the overload ignores indexes
                // outside the range.
                DisplayAnswer(project.CurrentSliceIndex + 1, AnswerHint.Hidden);
                DisplayAnswer(project.CurrentSliceIndex - 1, AnswerHint.Hidden);

            }
            else
            {
                // Outside express mode the current slice and both neighbours share the same hint
                // state.
                DisplayAnswer(project.CurrentSliceIndex, PlayFunction.AnswerHintSwitch);
                DisplayAnswer(project.CurrentSliceIndex + 1, PlayFunction.AnswerHintSwitch);
                DisplayAnswer(project.CurrentSliceIndex - 1, PlayFunction.AnswerHintSwitch);
            }
        }

        /// <summary>
        /// Sets the hint flags of one slice for the requested state, then asks the slice to redraw
        /// its hints and colour.
        /// </summary>
        public void DisplayAnswer(int sliceIndex, AnswerHint isShow)
        {
            IProcedureSlice procedureSlice = null;

            // Out-of-range indexes return before any lookup, so callers can pass neighbours of the
            // first or last slice without checks.
            if ( sliceIndex < 0 || sliceIndex > project.LastSliceIndex )
                return;

            procedureSlice = project.ProcedureList.ProcedureSlice[sliceIndex];

            string identifier;

            // Display Answer
            if (isShow == AnswerHint.Show)
            {
                // Keyboard and knob slices take the first correlation item's Identifier as
                // AnswerId when at least one item exists, and otherwise use null. The highlight
                // rectangle stays off for them.
                if (procedureSlice is KeyboardProcedureSlice)
                {
                    identifier = null;
                    if (!(((KeyboardProcedureSlice)procedureSlice).CorelationItems.Count < 1))
                    {
                        identifier = ((KeyboardProcedureSlice)procedureSlice).CorelationItems[0].Identifier;
                    }

                    procedureSlice.AnswerId = identifier;
                    procedureSlice.CanShowHandImage = true;
                    procedureSlice.CanShowRectangle = false;
                    procedureSlice.CanShowTextBox = true;
                    procedureSlice.CanShowConnector = true;
                    procedureSlice.CankeyInText = false;
                    procedureSlice.CanShowTextHint = true;
                    procedureSlice.CanShowAnswerHook = false;
                    procedureSlice.CanShowColor = true;
                }
                else if (procedureSlice is KnobProcedureSlice)
                {
                    identifier = null;
                    if (!(((KnobProcedureSlice)procedureSlice).CorelationItems.Count < 1))
                    {
                        identifier = ((KnobProcedureSlice)procedureSlice).CorelationItems[0].Identifier;
                    }

                    procedureSlice.AnswerId = identifier;
                    procedureSlice.CanShowHandImage = true;
                    procedureSlice.CanShowRectangle = false;
                    procedureSlice.CanShowTextBox = true;
                    procedureSlice.CanShowConnector = true;
                    procedureSlice.CankeyInText = false;
                    procedureSlice.CanShowTextHint = true;
                    procedureSlice.CanShowAnswerHook = false;
                    procedureSlice.CanShowColor = true;
                }
                else
                {
                    // Other slice types carry no AnswerId and show the rectangle along with the
                    // hand image, text box, connector, text hint and colour.
                    procedureSlice.AnswerId = null;
                    procedureSlice.CanShowHandImage = true;
                    procedureSlice.CanShowRectangle = true;
                    procedureSlice.CanShowTextBox = true;
                    procedureSlice.CanShowConnector = true;
                    procedureSlice.CankeyInText = false;
                    procedureSlice.CanShowTextHint = true;
                    procedureSlice.CanShowAnswerHook = false;
                    procedureSlice.CanShowColor = true;
                }
            }
            // Not Show Answer
            else if (isShow == AnswerHint.Hidden)
            {
                if (procedureSlice is KeyboardProcedureSlice)
                {
                    identifier = null;
                    // Hidden takes the identifier only when exactly one correlation item exists.
                    // With two items, Show uses item 0 but Hidden leaves AnswerId null.
                    if (((KeyboardProcedureSlice)procedureSlice).CorelationItems.Count == 1)
                    {
                        identifier = ((KeyboardProcedureSlice)procedureSlice).CorelationItems[0].Identifier;
                    }

                    procedureSlice.AnswerId = identifier;
                    procedureSlice.CanShowHandImage = false;
                    procedureSlice.CanShowRectangle = false;
                    procedureSlice.CanShowTextBox = true;
                    procedureSlice.CanShowConnector = false;
                    procedureSlice.CankeyInText = false;
                    // Keyboard slices keep their text hint and colour while hidden; knob and other
                    // slices turn both off.
                    procedureSlice.CanShowTextHint = true;
                    procedureSlice.CanShowAnswerHook = false;
                    procedureSlice.CanShowColor = true;
                }
                else if (procedureSlice is KnobProcedureSlice)
                {
                    identifier = null;
                    if (((KnobProcedureSlice)procedureSlice).CorelationItems.Count == 1)
                    {
                        identifier = ((KnobProcedureSlice)procedureSlice).CorelationItems[0].Identifier;
                    }

                    procedureSlice.AnswerId = identifier;
                    procedureSlice.CanShowHandImage = false;
                    procedureSlice.CanShowRectangle = false;
                    procedureSlice.CanShowTextBox = true;
                    procedureSlice.CanShowConnector = false;
                    procedureSlice.CankeyInText = false;
                    procedureSlice.CanShowTextHint = false;
                    procedureSlice.CanShowAnswerHook = false;
                    procedureSlice.CanShowColor = false;
                }
                else
                {
                    procedureSlice.AnswerId = null;
                    procedureSlice.CanShowHandImage = false;
                    procedureSlice.CanShowRectangle = false;
                    procedureSlice.CanShowTextBox = true;
                    procedureSlice.CanShowConnector = false;
                    procedureSlice.CankeyInText = false;
                    procedureSlice.CanShowTextHint = false;
                    procedureSlice.CanShowAnswerHook = false;
                    procedureSlice.CanShowColor = false;
                }
            }

            // A state other than Show or Hidden leaves the flags untouched, but ShowHints and
            // ShowColor still run for the slice.
            if ( procedureSlice != null)
            { 
                procedureSlice.ShowHints();
                procedureSlice.ShowColor();
            }
        }

        private void RescalingPageSize(IProcedureSlice Slice)
        {
            // Sizes canvasLeft to the full play control and positions it at the play control
            // offsets rather than at PlayControlX and PlayControlY.
            this.canvasLeft.Width = PlayFunction.PlayControlProperty.PlayControlWidth;
            this.canvasLeft.Height = PlayFunction.PlayControlProperty.PlayControlHeight;
            this.canvasLeft.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlOffsetX);
            this.canvasLeft.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlOffsetY);
        }

        private void ReloadImageSection(IProcedureSlice procedureSlice)
        {
            // Each ImageSection is loaded with full GIF support at most once, because
            // CanLoadGifCompletely is set before LoadImageA runs.
            foreach (UIElement element in ((DefaultMotherboard)procedureSlice.Motherboard).Children)
            {
                ImageSection imageSection = element as ImageSection;
                if (imageSection != null)
                {
                    Debug.WriteLine("ReloadImageSec " + project.CurrentSliceIndex.ToString());
                    if (!imageSection.CanLoadGifCompletely)
                    {
                        imageSection.CanLoadGifCompletely = true;
                        imageSection.LoadImageA();
                    }
                }
            }
        }

        private void ReloadPageContent()
        {
            if (project == null)
                return;

            if (currentProcedure != null)
            {
                ReloadVideoObjectOnWhiteboard(currentProcedure);
            }

            IProcedureSlice procedureSlice = null;
            int sliceIndex = project.CurrentSliceIndex;

            if (!(sliceIndex + 1 > project.LastSliceIndex))
            {
                sliceIndex += 1;
                procedureSlice = project.ProcedureList.ProcedureSlice[sliceIndex];
                ReloadVideoObjectOnWhiteboard(procedureSlice);
            }

            sliceIndex = project.CurrentSliceIndex;
            if (!(sliceIndex - 1 < project.FirstSliceIndex))
            {
                sliceIndex -= 1;
                procedureSlice = project.ProcedureList.ProcedureSlice[sliceIndex];
                ReloadVideoObjectOnWhiteboard(procedureSlice);
            }
        }

        private void ReloadVideoObjectOnWhiteboard(IProcedureSlice procedureSlice)
        {       
            DefaultMotherboard motherboard = (DefaultMotherboard)procedureSlice.Motherboard;

            foreach (UIElement element in motherboard.Children)
            {
                VideoObject videoObj = element as VideoObject;
                if (videoObj != null)
                {
                }

                ImageSection imgSec = element as ImageSection;
                if (imgSec != null)
                {
                    foreach (UIElement childElement in imgSec.Children)
                    {
                        VideoObject imgSecVideoObj = childElement as VideoObject;
                        if (imgSecVideoObj != null)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places flash content for a slice on the whiteboard. FlashSection rectangles derive from
        /// the play control size and offset, while FlashObject rectangles derive from the object's
        /// own coordinates pushed through the parent transforms.
        /// </summary>
        public void ReloadFlashSectionOrObjectOnWhiteboard(IProcedureSlice procedureSlice, bool isSourceChanged)
        {
            //Renew the offset point when it is unset or on the first page.
            if (offset == new Point(0, 0) || double.IsNaN(offset.X ) || double.IsNaN(offset.Y) || project.CurrentSliceIndex == 0)
            {
                // Centres scaled content in the play area. With PlayControlX 100, width 800 and
                // scaleX 0.8, offset.X is 100 + 0.2 × 800 / 2 = 180; with a scale of 1 the offset
                // equals the play control origin.
                offset = new Point(PlayFunction.PlayControlProperty.PlayControlX + (1 - this.scaleX) * PlayFunction.PlayControlProperty.PlayControlWidth / 2,
                                        PlayFunction.PlayControlProperty.PlayControlY + (1 - this.scaleY) * PlayFunction.PlayControlProperty.PlayControlHeight / 2);
            }
            if (procedureSlice != null)
            {
                // Existing flash is cleared before any rectangle is set, so elements from a
                // previous slice do not remain.
                FlashSolution.ClearFlash();
              
                foreach (UIElement element in ((DefaultMotherboard)procedureSlice.Motherboard).Children)
                {
                    FlashSection flashSection = element as FlashSection;
                    if (flashSection != null)
                    {
                        // When the cover is not extended, slice 0 sits on the right half, matching
                        // SetToRight. With width 800 and scaleX 1, the flash shifts right by 400.
                        double contentOffsetX = 0;
                        if (!Config.ExtendCoverInSinglePage)
                            if (project.CurrentSliceIndex == 0)
                                contentOffsetX = PlayFunction.PlayControlProperty.PlayControlWidth / 2 * scaleX;

                        // The rectangle is the scaled play area. Its Y adds offset, a fixed 50 and
                        // ContentOffset; its X adds offset, ContentOffset and the cover shift.
                        FlashSolution.SetFlashRectangle(1,
                                                        PlayFunction.PlayControlProperty.PlayControlWidth * scaleX,
                                                        PlayFunction.PlayControlProperty.PlayControlHeight * scaleY,
                                                        offset.X + ContentOffset.X + contentOffsetX,
                                                        offset.Y + 50 + ContentOffset.Y);

                        // The swf is reloaded only when the caller says the source changed.
                        // Layout-only calls just move the existing rectangle.
                        if (isSourceChanged)
                            FlashSolution.SetFlashSource(1, "Resource\\" + flashSection.SwfFileName);
                    }

                    ImageSection imageSection = element as ImageSection;
                    if (imageSection != null)
                    {
                        Canvas procedureCanvas = imageSection;

                        //Place the flash objects of the section on the whiteboard.
                        foreach (UIElement childElement in procedureCanvas.Children)
                        {
                            // An exact type match is required, so subclasses of FlashObject are
                            // not placed.
                            if ((childElement).GetType() == typeof(FlashObject))
                            {
                                FlashObject flashObject = childElement as FlashObject;
                                Point loc = new Point(flashObject.OBJ_X, flashObject.OBJ_Y);
                                // The object's position is first mapped through the render
                                // transform of the section's parent canvas.
                                loc = ((flashObject.Parent as Canvas).Parent as Canvas).RenderTransform.Transform(loc);

                                //Calculate location of UI(Motherboard) to the Whiteboard.
                                Point locG = PlayFunction.UILocation(PlayFunction.CalvaVo.CanvasBase,
                                    flashObject.Parent as Canvas);

                                TransformGroup transFormGroup = new TransformGroup();
                                // The environment scale is applied around the point (0.5, 0.5).
                                // Compared with scaling about the origin, this shifts results only
                                // by a fraction of a pixel.
                                ScaleTransform scaleTransform = new ScaleTransform
                                                                    {
                                                                        CenterX = 0.5,
                                                                        CenterY = 0.5,                                                                        
                                                                    };

                                scaleTransform.ScaleX = PlayFunction.CalvaVo.EnvironmentSetting.ScaleX;
                                scaleTransform.ScaleY = PlayFunction.CalvaVo.EnvironmentSetting.ScaleY;
                                transFormGroup.Children.Add(scaleTransform);

                                loc = transFormGroup.Transform(loc);

                                // Adds the section's position inside the content container grid,
                                // plus the header height, to convert to whiteboard coordinates.
                                Point prevLoc = PlayFunction.UILocation(PlayFunction.CalvaVo.ConatinerOfContentGrid,
                                    flashObject.Parent as Canvas);
                                loc.X += prevLoc.X;
                                loc.Y += prevLoc.Y + PlayFunction.CalvaVo.gridHeader.ActualHeight;
                                
                                //Calculate actual size of element.
                                Point size = new Point(flashObject.OBJ_W, flashObject.OBJ_H);
                                // The width and height are treated as a point and passed through
                                // the same two transforms as the location, so they scale along
                                // with it.
                                size = ((flashObject.Parent as Canvas).Parent as Canvas).RenderTransform.Transform(size);

                                size = transFormGroup.Transform(size);

                                // A rectangle is applied only when both coordinates are below
                                // 5000; the source can still be set when the placement is skipped.
                                if(loc.X  < 5000 && loc.Y < 5000)
                                    FlashSolution.SetFlashRectangle(1, size.X, size.Y, loc.X, loc.Y);
                                
                                if (isSourceChanged)
                                    FlashSolution.SetFlashSource(1, "Resource\\" + flashObject.FlashFileName);
                            }

                        }
                    }
                }                
            }
        }

        /// <summary>
        /// 處理在技能學習中跳頁
        /// </summary>
        private void DelegateMethod()
        {
            // Subscribes only when the current slice has correlation items. Remove-then-add keeps
            // a single subscription when the same slice is visited again.
            if (currentProcedure.CorelationItems.Count > 0)
            {
                if (currentProcedure is SwitchProcedureSlice)
                {
                    ((SwitchProcedureSlice)currentProcedure).ActionComplete -= new EventHandler(ProcedureActionComplete);
                    ((SwitchProcedureSlice)currentProcedure).ActionComplete += new EventHandler(ProcedureActionComplete);
                }
            }
        }

        /// <summary>
        /// Handles a jump rectangle: it validates the target slice, optionally announces it for web
        /// page sync, sets the project index and then jumps the flip to the matching page.
        /// </summary>
        protected override void ProcedureActionComplete(object sender, EventArgs e)
        {
            //The callback of action on procedure.

            //This trigger needs to sync with the web pages.
            if (sender is JumpRectangleObject)
            {
                int sliceIndex = ((JumpRectangleObject)sender).JumpToProcedureSliceIndex;
                // Targets below 0 or above LastSliceIndex are ignored entirely, including the sync
                // event.
                if (sliceIndex >= 0 && sliceIndex <= project.LastSliceIndex)
                {
                    if (PlayFunction.CalvaVo.canSendeBookCommand)
                        PlayFunction.PlayController.ArisePageActionEvent((int)0, sliceIndex.ToString());

                    // The project index changes before the flip moves, so the mapping below reads
                    // the target slice, not the old one.
                    project.CurrentSliceIndex = sliceIndex;
                  
                    if (flip != null)
                    {
                        TryStopEveryMediaIfPageTurn();

                        // The handler is detached and attached again through
                        // CombinePageChangedEvent, and the reattach happens before
                        // JumpTo_SelectedPage runs.
                        CombinePageChangedEvent(false);
                        int jumpToPageIndex = sliceIndex;
                        int pageIndex;
                        //left mode
                        if (((project as DefaultProject).PageTurnMode) == "left")
                        {
                            //first page
                            if (jumpToPageIndex == 0)
                            {
                                pageIndex = 0;
                            }
                            //last page
                            else if (jumpToPageIndex == project.LastSliceIndex)
                            {
                                pageIndex = flip.pages.Count - 1;
                            }
                            //other
                            else
                            {
                                // Left mode lays middle slices out two flip pages each, starting
                                // at 2k - 1; slice 3 maps to page 5. Slice 0 is page 0 and the
                                // last slice is the last flip page.
                                pageIndex = jumpToPageIndex * 2 - 1;
                            }
                        }
                        //right mode
                        else
                        {
                            //first page
                            if (jumpToPageIndex == 0)
                            {
                                pageIndex = flip.pages.Count - 1;
                            }
                            //last page
                            else if (jumpToPageIndex == project.LastSliceIndex)
                            {
                                pageIndex = 0;
                            }
                            //other
                            else
                            {
                                // Right mode stores slices in reverse. With LastSliceIndex 10,
                                // slice 3 maps to (10 - 3) × 2 - 1 = 13, slice 0 to the last flip
                                // page and slice 10 to page 0.
                                pageIndex = (project.LastSliceIndex - jumpToPageIndex) * 2 - 1;
                            }
                        }
                        CombinePageChangedEvent(true);

                        flip.JumpTo_SelectedPage(pageIndex);
                    }

                   
                }
            }
        }

        /// <summary>
        /// Load page content.
        /// </summary>
        protected void LoadPageContent()
        {
            // Order matters: media, timers and video sections stop before the visible motherboard
            // is swapped, so nothing from the old slice keeps playing.
            if (project == null) return;
            
            //clean the video's source
            if (mediaElement != null)
            {
                mediaElement.Stop();
                mediaElement.Source = null;
                // The shared media element is placed one Z-level below canvasLeft, behind the page
                // content.
                if (canvasLeft != null) Canvas.SetZIndex(mediaElement, Canvas.GetZIndex(canvasLeft) - 1);
            }
            
            //clean the media elements
            PlayFunction.CalvaVo.StopMediaElements();
            //Stop the timer while the book flips.
            StopTimer();
            StopVideoSection();

            // Without canvasLeft there is nothing to show; media has already been stopped at this
            // point.
            if (this.canvasLeft == null)
            {
                return;
            }

            // An index past the end is clamped to the last slice. Playback stops and practice
            // recording ends, which finishes an auto-play run.
            if (project.CurrentSliceIndex > project.LastSliceIndex)
            {
                project.CurrentSliceIndex = project.LastSliceIndex;
                if (PlayFunction.playState == PlayState.Playing)
                {
                    PlayFunction.playState = PlayState.Stopped;
                    StopTimer();
                    if (mediaElement != null)
                    {
                        mediaElement.Stop();
                    }
                    PlayFunction.CalvaVo.StopMediaElements();
                }
                if (PlayFunction.OpMode == OperationMode.Practice)
                    SingletonOperationRecorder.Instance.StopRecording();
            }

            //Get left procedureSlice index.
            leftProcedureSliceIndex = project.CurrentSliceIndex;

            // A negative index skips content loading; the border goes transparent and the project
            // index is reset to 0.
            if (leftProcedureSliceIndex >= 0)
            {
                if (project.ProcedureList.ProcedureSlice[leftProcedureSliceIndex] != null)
                {
                    (project.ProcedureList.ProcedureSlice[leftProcedureSliceIndex] as GeneralProcedureSlice).ReloadVideo();
                    //Reset visible and unvisible motherboard index.
                    foreach (UIElement element in this.canvasLeft.Children)
                    {
                        // Every motherboard on canvasLeft is parked at (-5000, -5000) with Z-index
                        // -1000, so only the one brought back below is visible.
                        DefaultMotherboard dfMotherboard = element as DefaultMotherboard;
                        if (dfMotherboard != null)
                        {
                            dfMotherboard.SetValue(Canvas.LeftProperty, -5000.0);
                            dfMotherboard.SetValue(Canvas.TopProperty, -5000.0);
                            Canvas.SetZIndex(dfMotherboard, -1000);
                        }
                    }
                    //Show current motherboard.
                    DefaultMotherboard currMotherboard = project.ProcedureList.ProcedureSlice[leftProcedureSliceIndex].Motherboard as DefaultMotherboard;

                    // Media loads lazily, once per motherboard, guarded by hasLoadMedia.
                    if (!currMotherboard.hasLoadMedia)
                    {
                        currMotherboard.LoadMedia();
                        if (Config.loadReleaseWhiteBoardObjectV2)
                        {
                            DefaultProject dp = null;
                            // This local currentProcedure shadows the field and comes from
                            // CalvaVo.practiceProject, which is not necessarily project.
                            dp = CalvaVo.practiceProject as DefaultProject;

                            IProcedureSlice currentProcedure = null;
                            if (dp != null)
                            {
                                currentProcedure = dp.CurrentProcedure;
                            }
                            if (currentProcedure != null)
                            {
                                if (currentProcedure is MouseDragDropProcedureSlice)
                                    (currentProcedure as MouseDragDropProcedureSlice).CopyObjectsToList();
                                else if (currentProcedure is GeneralProcedureSlice)
                                    (currentProcedure as GeneralProcedureSlice).CopyObjectsToList();

                                currentProcedure.loadInteractionObjectGroupList();
                            }
                        }
                    }

                    // The current motherboard returns to the canvas origin with Z-index 1000,
                    // above every parked one.
                    if (currMotherboard != null)
                    {
                        currMotherboard.SetValue(Canvas.LeftProperty, 0.0);
                        currMotherboard.SetValue(Canvas.TopProperty, 0.0);
                        Canvas.SetZIndex(currMotherboard, 1000);
                    }

                    //Check whether current motherboard has videosection.
                    if (currMotherboard.hasVideo)
                    {
                        currMotherboard.LoadMedia();
                        if (Config.loadReleaseWhiteBoardObjectV2)
                        {
                            DefaultProject dp = null;
                            dp = CalvaVo.practiceProject as DefaultProject;

                            IProcedureSlice currentProcedure = null;
                            if (dp != null)
                            {
                                currentProcedure = dp.CurrentProcedure;
                            }
                            if (currentProcedure != null)
                            {
                                if (currentProcedure is MouseDragDropProcedureSlice)
                                    (currentProcedure as MouseDragDropProcedureSlice).CopyObjectsToList();
                                else if (currentProcedure is GeneralProcedureSlice)
                                    (currentProcedure as GeneralProcedureSlice).CopyObjectsToList();

                                currentProcedure.loadInteractionObjectGroupList();
                            }
                        }
                    }
                    
                    double motherboardWidth = project.ProcedureList.ProcedureSlice[leftProcedureSliceIndex].Motherboard.Bounds.Width;
                    double motherboardHeight = project.ProcedureList.ProcedureSlice[leftProcedureSliceIndex].Motherboard.Bounds.Height;

                    // leftProcedureSliceIndex was copied from CurrentSliceIndex above, so the
                    // coloured borderColor brush is applied here. The transparent branch keeps the
                    // same thickness.
                    if (project.CurrentSliceIndex == leftProcedureSliceIndex)
                    {
                        borderLeft.BorderBrush = new SolidColorBrush(borderColor);
                        borderLeft.BorderThickness = new Thickness(borderWidth, borderWidth, borderWidth, borderWidth);
                    }
                    else
                    {
                        borderLeft.BorderBrush = new SolidColorBrush(Colors.Transparent);
                        borderLeft.BorderThickness = new Thickness(borderWidth, borderWidth, borderWidth, borderWidth);
                    }
                }
            }
            else
            {
                borderLeft.BorderBrush = new SolidColorBrush(Colors.Transparent);
                borderLeft.BorderThickness = new Thickness(borderWidth, borderWidth, borderWidth, borderWidth);
                project.CurrentSliceIndex = 0;
            }         

            // currentProcedure is refreshed from the project after any clamping or reset above.
            currentProcedure = ((DefaultProject)project).CurrentProcedure;
            //load the media element
            //Load the media element must use DeafultMotherboard.
            foreach (UIElement element in (currentProcedure.Motherboard as Canvas).Children)
            {
                ImageSection imgSect = element as ImageSection;
                if (imgSect != null)
                {
                    foreach (UIElement childElement in imgSect.Children)
                    {
                        VideoObject imgVideoObj = childElement as VideoObject;
                        if (imgVideoObj != null)
                        {
                            // Video objects inside image sections get their video loaded for the
                            // newly shown slice.
                            imgVideoObj.LoadVideo(false, "uri");
                        }
                    }
                }
            }
            // Image sections on the new slice are told they are shown; this comes after the
            // motherboard swap.
            SectionDidShow();
        }

        /// <summary>
        /// Prev page.
        /// When prev page button is clicked, the index of slice will be subtracted by 1.
        /// </summary>
        protected override void btnPrevPage_Click(object sender, RoutedEventArgs e)
        {
            // Delegates to prevPage, so button and code paths behave the same.
            prevPage();
        }

        /// <summary>
        /// Reads EnablePrevPage from the controller's current procedure, not from this control's
        /// currentProcedure field.
        /// </summary>
        public bool prevpageEnable()
        {
            IProcedureSlice procedure = ((DefaultProject)PlayFunction.PlayController.Project).CurrentProcedure;
            bool canBack = procedure.EnablePrevPage;
            return canBack;
        }

        public virtual void prevPage()
        {
            //Go to prev page.
            base.PlayPrev();

            if (!prevpageEnable())
                return;

            if (isPageTurning)
            {
                
            }
            else
            {
                //Clean all video, sound and elements before page turn.
                this.mediaElement.Stop();
                PlayFunction.CalvaVo.StopMediaElements();
                this.StopPlayingMedia();                
                this.StopTimer();
                // Despite its name, this call only removes QuizTypeSelector elements from
                // CanvasBase before the turn.
                ReloadQuizTypeSelector();


                switch (((DefaultProject)project).PageTurnMode)
                {
                    case "left":
                        // Only slices after 0 can go back. With a flip, the index is not
                        // decremented here; it changes when the flip reports its new sheet to
                        // ProcedureSliceIndexChanged.
                        if (project.CurrentSliceIndex > 0)
                        {   
                            //Hide the current page.
                            ((DefaultMotherboard)currentProcedure.Motherboard).SetValue(Canvas.LeftProperty, -5000.0);
                            ((DefaultMotherboard)currentProcedure.Motherboard).SetValue(Canvas.TopProperty, -5000.0);

                            //Stop media element when browse the default prev page.
                            mediaElement.Stop();
                            PlayFunction.CalvaVo.StopMediaElements();
                            this.StopTimer();

                            if (Config.SinglePageTurn == "1")
                            {
                                if (flip != null)
                                {
                                    // Left mode: slice 3 gives page 5; slice 0 would give -1,
                                    // which the clamp turns into 0.
                                    int jumpToPageIndex = project.CurrentSliceIndex * 2 - 1;
                                    if (jumpToPageIndex < 0)
                                    {
                                        jumpToPageIndex = 0;
                                    }
                                    // ChangeElement rebuilds the nearby page images and jumps the
                                    // flip itself. The JumpTo_SelectedPage after it then lands on
                                    // the same page before the animation starts.
                                    ChangeElement(project.CurrentSliceIndex);
                                    ShowPageTurnEffect(true);
                                    flip.JumpTo_SelectedPage(jumpToPageIndex);
                                    this.isPageTurning = true;
                                    // isPageTurning is set just before the animation starts, and
                                    // ToPrevPage animates backwards.
                                    flip.ToPrevPage(PlayFunction.flipPageInterval);
                                }
                            }
                            else
                            {
                                // Without a flip, the slice index changes directly and no
                                // animation runs.
                                project.CurrentSliceIndex -= 1;
                            }
                            
                            if ((Config.SinglePageTurn == "1") && (flip != null))
                            {
                                ShowPageTurnEffect(true);
                            }
                        }
                        break;

                    case "right":
                        if (project.CurrentSliceIndex > 0)
                        {
                            //Hide the current page.
                            ((DefaultMotherboard)currentProcedure.Motherboard).SetValue(Canvas.LeftProperty, -5000.0);
                            ((DefaultMotherboard)currentProcedure.Motherboard).SetValue(Canvas.TopProperty, -5000.0);

                            //Stop media element when browse the default prev page.
                            mediaElement.Stop();
                            PlayFunction.CalvaVo.StopMediaElements();
                            this.StopTimer();

                            if (Config.SinglePageTurn == "1")
                            {
                                if (flip != null)
                                {
                                    // Right mode mirrors the mapping: with LastSliceIndex 10,
                                    // slice 4 gives (10 - 4) × 2 - 1 = 11.
                                    int jumpToPageIndex = (project.LastSliceIndex - project.CurrentSliceIndex) * 2 - 1;
                                    if (jumpToPageIndex < 0)
                                    {
                                        jumpToPageIndex = 0;
                                    }
                                    ChangeElement(project.CurrentSliceIndex);
                                    ShowPageTurnEffect(true);
                                    flip.JumpTo_SelectedPage(jumpToPageIndex);
                                    this.isPageTurning = true;
                                    // Flip pages are reversed in right mode, so going back one
                                    // slice means turning the flip forward with ToNextPage.
                                    flip.ToNextPage(PlayFunction.flipPageInterval);
                                }
                            }
                            else
                            {
                                project.CurrentSliceIndex -= 1;
                            }
                            
                            if ((Config.SinglePageTurn == "1") && (flip != null))
                            {
                                ShowPageTurnEffect(true);
                            }
                        }
                        break;
                }
                // Pen marks are cleared after every back request that got past the turning check,
                // even when the index did not change.
                PlayFunction.CalvaVo.ClearPen();
            }

        }

        /// <summary>
        /// Next page.
        /// when next button is clicked, the index of slice will be added by 1.
        /// </summary>
        protected override void btnNextPage_Click(object sender, RoutedEventArgs e)
        {
            nextPage();
        }

        public override void beforePageTurn()
        {
            // Stops every media source and the timer without changing the page.
            mediaElement.Stop();
            PlayFunction.CalvaVo.StopMediaElements();
            this.StopPlayingMedia();
            this.StopTimer();
        }

        public override void afterChangePage()
        {
            // After the base work it re-checks background music, resumes screenshots and syncs the
            // screen.
            base.afterChangePage();
            PlayFunction.CalvaVo.checkPlayBGMusicBySlice();
            PlayFunction.CalvaVo.resumeScreenShot();
            if (PlayFunction.CalvaVo.finalDelayToPerformPackage != null)
            {
                // A deferred command package is taken and cleared before it executes, so it runs
                // once even if executing it leads back here.
                DataPackageFormat package = PlayFunction.CalvaVo.finalDelayToPerformPackage;
                PlayFunction.CalvaVo.finalDelayToPerformPackage = null;
                PlayFunction.CalvaVo.silverlightWirteLog("執行Delay 封包");
                PlayFunction.CalvaVo.ExecuteSingleCommand(package);
            }

            PlayFunction.CalvaVo.sendScreenSyncMessageShowScreenshot();
        }


        public bool nextpageEnable()
        {
            // Reads EnableNextPage from the controller's current procedure.
            IProcedureSlice procedure = ((DefaultProject)PlayFunction.PlayController.Project).CurrentProcedure;
            bool canNext = procedure.EnableNextPage;
            return canNext;
        }

        public virtual void nextPage()
        {
            //Go to next page.
            base.PlayNext();
            
            if (!nextpageEnable())
                return;

            //Clean all video, sound and elements before page turn.
            this.mediaElement.Stop();
            PlayFunction.CalvaVo.StopMediaElements();
            this.StopPlayingMedia();
            this.StopTimer();
            ReloadQuizTypeSelector();
            switch (((DefaultProject)project).PageTurnMode)
            {
                case "left":
                    
                    // Left mode advances only when a later slice exists. With a flip, ToNextPage
                    // animates and the index changes afterwards through
                    // ProcedureSliceIndexChanged.
                    if (project.CurrentSliceIndex < project.LastSliceIndex)
                    {
                        //Hide the current page.
                        (currentProcedure.Motherboard as DefaultMotherboard).SetValue(Canvas.LeftProperty, -5000.0);
                        (currentProcedure.Motherboard as DefaultMotherboard).SetValue(Canvas.TopProperty, -5000.0);

                        if (Config.SinglePageTurn == "1")
                        {
                            if (flip != null)
                            {
                                this.ChangeElement(project.CurrentSliceIndex);
                                
                                ShowPageTurnEffect(true);
                                this.isPageTurning = true;
                                flip.ToNextPage(PlayFunction.flipPageInterval);
                            }
                        }
                        else
                        {
                            // Without a flip the index is incremented directly.
                            project.CurrentSliceIndex += 1;
                        }
                        
                    }
                    else
                    {
                        //在知識應用過程中發現到錯誤更正畫面會提早顯示，
                        //因為auto sendkeyevent 送多個瀏覽鍵的原因，因此需要多加上這個判斷來濾掉事件
                        if (PlayFunction.OperactionState != PlayFunction.OperactionStates.Operacting)
                        {
                            this.isPageTurning = false;
                            PlayFunction.playState = PlayState.Stopped;
                            this.StopVideoSection();
                        }
                    }
                    break;
                case "right":
                    // Right mode also requires the next slice to be available according to
                    // CalvaVo. If it is not, playback stops as if at the end.
                    bool isAvaliableSlice = PlayFunction.CalvaVo.IsThisSliceAvaliable(project, project.CurrentSliceIndex + 1);

                    if (project.CurrentSliceIndex < project.LastSliceIndex && isAvaliableSlice)
                    {
                        //Hide the current page.
                        (currentProcedure.Motherboard as DefaultMotherboard).SetValue(Canvas.LeftProperty, -5000.0);
                        (currentProcedure.Motherboard as DefaultMotherboard).SetValue(Canvas.TopProperty, -5000.0);

                        if (Config.SinglePageTurn == "1")
                        {
                            if (flip != null)
                            {
                                this.ChangeElement(project.CurrentSliceIndex);

                                ShowPageTurnEffect(true);
                                this.isPageTurning = true;
                                // Reversed page order again: advancing a slice turns the flip
                                // backwards with ToPrevPage.
                                flip.ToPrevPage(PlayFunction.flipPageInterval);
                            }
                        }
                        else
                        {
                            project.CurrentSliceIndex += 1;
                        }
                        
                    }
                    else 
                    {
                        this.isPageTurning = false;
                        PlayFunction.playState = PlayState.Stopped;
                        this.StopVideoSection();
                    }
                    break;
            }
            PlayFunction.CalvaVo.ClearPen();
        }

        protected override void ProjectSliceChanged(object sender, EventArgs e)
        {
            // After the base handling, the current slice's motherboard restores its objects.
            base.ProjectSliceChanged(sender, e);

            if (currentProcedure != null)
            {
                DefaultMotherboard motherboard = currentProcedure.Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    motherboard.RestoreObjects();
                }
            }            
        }

        /// <summary>
        /// Play.
        /// When play button is clicked, the auto play mode will be started.
        /// </summary>
        protected override void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when already playing. In practice mode with the recorder enabled and no
            // operation running, playback waits for the recorder's ReadyToRecord event instead of
            // starting at once.
            if (PlayFunction.playState != PlayState.Playing)
            {
                if (PlayFunction.OpMode == OperationMode.Practice)
                {
                    if (SingletonOperationRecorder.Instance.enable && PlayFunction.OperactionState == PlayFunction.OperactionStates.None)
                    {
                        // Starttoplay is attached only when ReadyToRecord has no subscribers, so
                        // repeated clicks do not stack handlers.
                        if (SingletonOperationRecorder.Instance.ReadyToRecord == null)
                            SingletonOperationRecorder.Instance.ReadyToRecord += new EventHandler(Starttoplay);
                        SingletonOperationRecorder.Instance.enso();
                    }
                    else
                        Play();
                }
                else
                    Play();
            }
        }

        public void Starttoplay(object o,EventArgs e)
        {
            Play();
        }
        public void Starttoplaying(object o, EventArgs e)
        {
            startPlay();
        }

        /// <summary>
        /// Records the starting slice for the operation and then applies the same recorder gate as
        /// btnPlay_Click, using Starttoplaying as the callback.
        /// </summary>
        public void Play()
        {
            if (PlayFunction.playState != PlayState.Playing)
            {
                PlayFunction.OperationStartPageIndex = project.CurrentSliceIndex;
                if (PlayFunction.OpMode == OperationMode.Practice)
                {
                    if (SingletonOperationRecorder.Instance.enable && PlayFunction.OperactionState == PlayFunction.OperactionStates.None)
                    {
                        if (SingletonOperationRecorder.Instance.ReadyToRecord == null)
                            SingletonOperationRecorder.Instance.ReadyToRecord += new EventHandler(Starttoplaying);
                        SingletonOperationRecorder.Instance.enso();
                    }
                    else
                        startPlay();
                }
                else
                    startPlay();
            }
        }

        private void startPlay()
        {
            // Background music is checked once, one second after playback begins, by a
            // self-stopping timer.
            DispatcherTimer myDispatcherTimer = new DispatcherTimer();
            myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 1000);
            myDispatcherTimer.Tick += (ss, ee) => 
            { 
                myDispatcherTimer.Stop();
                PlayFunction.CalvaVo.checkPlayBGMusicBySlice();
            };
            myDispatcherTimer.Start();

            // The state is Playing before the slice loads, so the loading code already sees the
            // playing state.
            PlayFunction.playState = PlayState.Playing;
            //Play first procedure slice.
            LoadNextProcedureSlice();
        }
        /// <summary>
        /// Stop.
        /// When stop button is clicked, the auto play mode will be ended.
        /// </summary>
        protected override void btnStop_Click(object sender, EventArgs e)
        {
            // Ignored when already stopped. Otherwise background music, media and the timer stop,
            // recording ends in practice mode, and the current slice reloads in its stopped state.
            if (PlayFunction.playState != PlayState.Stopped)
            {
                PlayBackgroundMusic(false);
                PlayFunction.playState = PlayState.Stopped;
                mediaElement.Stop();
                PlayFunction.CalvaVo.StopMediaElements();
                StopTimer();
                //When operation recording is in progress, the operation should be stopped.
                if (PlayFunction.OpMode == OperationMode.Practice)
                    SingletonOperationRecorder.Instance.StopRecording();

                LoadNextProcedureSlice();
            }
        }

        /// <summary>
        /// Media stops unconditionally; the remaining teardown runs only when the state was not
        /// already Stopped.
        /// </summary>
        public void Stop()
        {
            PlayFunction.CalvaVo.StopMediaElements();
            StopPlayingMedia();
            // 切換開始頁面，若音樂沒有設定播放按鍵，則Stop()時不停止播放音效。
            if (this.BgMusicMediaElement != null && !(project as DefaultProject).AutoplayBackgroundMusic)
                this.BgMusicMediaElement.Stop();
            if (PlayFunction.playState != PlayState.Stopped)
            {
                PlayFunction.playState = PlayState.Stopped;
                mediaElement.Stop();
                StopVideoSection();
                StopTimer();
                
                //When operation recording is in progress, the operation should be stopped.
                if (PlayFunction.OpMode == OperationMode.Practice)
                    SingletonOperationRecorder.Instance.StopRecording();
                // For projects not marked "1", the slice reloads with the flash layout switch
                // disabled, and the flag is restored right after.
                if (Config.ProjectVersion != "1")
                {
                    isEnableSaveChangeLayoutState = false;
                    LoadNextProcedureSlice();
                    isEnableSaveChangeLayoutState = true;
                }
            }
        }

        /// <summary>
        /// Next page.
        /// </summary>
        public override void PlayNext()
        {
            // Does nothing while a flip animation runs or without a project.
            base.PlayNext();
            if (isPageTurning)
            {
                return;
            }

            if (project == null)
            {
                return;
            }
            switch (((DefaultProject)project).PageTurnMode)
            {
                case "left":

                    // Left mode with a next slice: the flip path rebuilds images and animates
                    // forward, and the index follows when the flip reports its new sheet.
                    if (project.CurrentSliceIndex + 1 <= project.LastSliceIndex)
                    {
                        if (Config.SinglePageTurn == "1")
                        {
                            if (flip != null)
                            {
                                int jumpToPageIndex = project.CurrentSliceIndex * 2 - 1;
                                if (jumpToPageIndex < 0)
                                {
                                    jumpToPageIndex = 0;
                                }
                                this.ChangeElement(project.CurrentSliceIndex);

                                this.ShowPageTurnEffect(true);
                                isPageTurning = true;

                                PlayFunction.CalvaVo.StopMediaElements();
                                StopPlayingMedia();
                                flip.ToNextPage(PlayFunction.flipPageInterval);                                
                            }
                        }
                        else
                        {
                            // Without a flip, media and the timer stop before the index is
                            // incremented.
                            mediaElement.Stop();
                            PlayFunction.CalvaVo.StopMediaElements();
                            StopPlayingMedia();
                            StopTimer();
                            project.CurrentSliceIndex += 1;
                        }
                    }
                    else
                    {
                        isPageTurning = false;
                        // Projects marked "1" wrap around to slice 0 and flip sheet 0 instead of
                        // stopping.
                        if (Config.ProjectVersion == "1")
                        {
                            project.CurrentSliceIndex = 0;
                            if (flip != null) flip.book.CurrentSheetIndex = 0;
                        }
                        else
                        {
                            // Otherwise the end of the book stops all playback, shows the
                            // completion message in practice mode and updates the toolbar button
                            // image when the toolbar is visible.
                            PlayBackgroundMusic(false);
                            PlayFunction.playState = PlayState.Stopped;
                            mediaElement.Stop();
                            PlayFunction.CalvaVo.StopMediaElements();
                            StopPlayingMedia();
                            StopVideoSection();
                            StopTimer();
                            if (PlayFunction.OpMode == OperationMode.Practice)
                            {
                                MessageBox.Show(Localization.AllstepCompleteMsg);
                            }

                            if (CalvaVo.ToolBar != null && CalvaVo.ToolBar.Visibility == Visibility.Visible)
                            CalvaVo.buttonImageControl.ChangeImage();
                        }
                    }
                    break;
                case "right":

                    if (project.CurrentSliceIndex + 1 <= project.LastSliceIndex)
                    {
                        if (Config.SinglePageTurn == "1")
                        {
                            if (flip != null)
                            {
                                int jumpToPageIndex = (project.LastSliceIndex - project.CurrentSliceIndex) * 2 - 1;
                                if (jumpToPageIndex < 0)
                                {
                                    jumpToPageIndex = 0;
                                }
                                this.ChangeElement(project.CurrentSliceIndex);

                                this.ShowPageTurnEffect(true);
                                isPageTurning = true;

                                PlayFunction.CalvaVo.StopMediaElements();
                                StopPlayingMedia();
                                // Right mode animates with ToPrevPage because its flip pages are
                                // reversed.
                                flip.ToPrevPage(PlayFunction.flipPageInterval);
                                
                            }
                        }
                        else
                        {
                            mediaElement.Stop();
                            PlayFunction.CalvaVo.StopMediaElements();
                            StopPlayingMedia();
                            StopTimer();
                            project.CurrentSliceIndex += 1;
                        }
                    }
                    else
                    {
						// The last slice in right mode always stops playback; there is no
						// wrap-around branch here.
						isPageTurning = false;
						PlayBackgroundMusic(false);
                        PlayFunction.playState = PlayState.Stopped;
                        mediaElement.Stop();
                        PlayFunction.CalvaVo.StopMediaElements();
                        StopPlayingMedia();
                        StopVideoSection();
                        StopTimer();
                        if (PlayFunction.OpMode == OperationMode.Practice)
                            MessageBox.Show(Localization.AllstepCompleteMsg);

                        if (CalvaVo.ToolBar != null && ((UIElement)CalvaVo.ToolBar).Visibility == Visibility.Visible)
                        CalvaVo.buttonImageControl.ChangeImage();
                    }
                    break;
            }
           
        }

        /// <summary>
        /// Public entry point that records completion of the current step.
        /// </summary>
        public void ForcingAddRecordOfCompleteStep()
        {
            CompleteThisStep();
        }

        protected void CompleteThisStep()
        {
            // Acts in practice mode or while an operation is running. The step's name is the plain
            // text extracted from the slice's rich-text description, and its id is the current
            // slice index.
            if (PlayFunction.OpMode == OperationMode.Practice || PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
            {
                SingletonOperationRecorder.Instance.SingleStepRecordInRecodring.stepArgsInSlice = new StepArgsOfEachSlice()
                {
                    stepName = StringExtensions.ExtractPlainTextFromRTBXAML(this.currentProcedure.Description),
                };
                SingletonOperationRecorder.Instance.SingleStepRecordInRecodring.stepID = project.CurrentSliceIndex;

                // The step record is filled in before StepComplete runs, so the recorder completes
                // it with this slice's data.
                SingletonOperationRecorder.Instance.StepComplete();
            }
        }

        /// <summary>
        /// Auto play.
        /// When the play button is up, the manual will be start by this function. 
        /// When the play button is down, the auto will be start by this function.
        /// </summary>
        protected override void btnAuto_Click(object sender, EventArgs e)
        {
            // Toggles between auto and manual play modes.
            if (playMode == PlayMode.Auto)
            {
                playMode = PlayMode.Manual;
            }
            else
            {
                playMode = PlayMode.Auto;
            }
        }
        public void Auto()
        {
            // Same toggle as btnAuto_Click, callable from code.
            if (playMode == PlayMode.Auto)
            {
                playMode = PlayMode.Manual;
            }
            else
            {
                playMode = PlayMode.Auto;
            }
        }
        /// <summary>
        /// Disposing.
        /// </summary>
        protected void Disposing()
        {
            base.Disposing();

            // Assigns the field, not the Flip property, so the setter's handler removal and hiding
            // do not run.
            flip = null;
        }

        protected override void PlayVideo()
        {
            // Each VideoSection on the current slice rewinds to position zero and plays.
            int index = project.CurrentSliceIndex;
            IProcedureSlice currentProcedure = project.ProcedureList.ProcedureSlice[index];
            foreach (UIElement element in ((DefaultMotherboard)currentProcedure.Motherboard).Children)
            {
                VideoSection videoSec = element as VideoSection;
                if (videoSec != null)
                {
                    videoSec.ObjMedia.AutoPlay = true;
                    videoSec.ObjMedia.Position = new TimeSpan(0 * TimeSpan.TicksPerMillisecond);
                    videoSec.ObjMedia.Play();
                    videoSec.ObjMedia.CurrentStateChanged += Video_MediaElement1_CurrentStateChanged;
                }
            }
        }

        protected override void btnMute_Click(object sender, EventArgs e)
        {
            // Switches the volume control display between the foreground and background targets.
            if (PlayFunction.VolumeTarget == VolumeControlTarget.Foreground)
            {
                SwitchVolumeControlDisplay(VolumeControlTarget.Background);
            }
            else
            {
                SwitchVolumeControlDisplay(VolumeControlTarget.Foreground);
            }
        }

        private void SectionDidHide()
        {
            if (project == null) return;
            // When the page really changed, the image sections of the previously shown slice are
            // told they are hidden. Then the current index is stored for next time.
            if (prevPageIndex != -1 && prevPageIndex != project.CurrentSliceIndex)
            {
                DefaultMotherboard motherboard = project.ProcedureList.ProcedureSlice[prevPageIndex].Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    for (int i = 0; i < motherboard.Children.Count; i++)
                    {
                        if (motherboard.Children[i] is ImageSection)
                        {
                            ImageSection imgSec = motherboard.Children[i] as ImageSection;
                            if (imgSec != null)
                                imgSec.SectionDidHide();
                        }
                    }
                }
            }
            
            prevPageIndex = project.CurrentSliceIndex;
        }

        private void SectionDidShow()
        {
            // Notifies each image section on the current slice that it is shown; LoadPageContent
            // calls it last.
            DefaultMotherboard motherboard = project.ProcedureList.ProcedureSlice[project.CurrentSliceIndex].Motherboard as DefaultMotherboard;
            if (motherboard != null)
            {
                for (int i = 0; i < motherboard.Children.Count; i++)
                {
                    if (motherboard.Children[i] is ImageSection)
                    {
                        ImageSection imgSec = motherboard.Children[i] as ImageSection;
                        if (imgSec != null)
                            imgSec.SectionDidShow();
                    }
                }
            }
        }
        #region

        private void ProcedureSliceIndexChanged(object sender, EventArgs e)
        {
            // The previous slice's sections are hidden before the project index follows the flip.
            SectionDidHide();

            // Clearing isPageTurning before the index changes lets work triggered by the change
            // start a new turn.
            isPageTurning = false;

            if (project != null)
            {
                switch (((DefaultProject)project).PageTurnMode)
                {
                    case "left":

                        if (project.CurrentSliceIndex != flip.book.CurrentSheetIndex)
                        {
                            // Left mode: the flip sheet index is the slice index itself.
                            project.CurrentSliceIndex = flip.book.CurrentSheetIndex;
                        }
                        break;
                    case "right":

                        if ((project.LastSliceIndex - project.CurrentSliceIndex) != flip.book.CurrentSheetIndex)
                        {
                            // Right mode: sheets count from the end. With LastSliceIndex 10 and
                            // sheet 3, the slice becomes 7.
                            project.CurrentSliceIndex = project.LastSliceIndex - flip.book.CurrentSheetIndex;
                        }
                        break;
                }
            }

            isPageTurning = false;

            ShowPageTurnEffect( false);
            
            // Under Safari, flash sources reload 500 ms later for the slice current at that
            // moment, through a self-stopping timer.
            if (Config.ApplicationExecutingMode == SilverlightExecutingMode.Safari)
            {
                DispatcherTimer myDispatcherTimer = new DispatcherTimer();
                myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
                myDispatcherTimer.Tick += (ssender, ee) =>
                {
                    DispatcherTimer sender1 = ssender as DispatcherTimer;
                    sender1.Stop();
                    IProcedureSlice procedureSlice = project.ProcedureList.ProcedureSlice[project.CurrentSliceIndex];
                    this.ReloadFlashSectionOrObjectOnWhiteboard(procedureSlice, true);
                };                
                myDispatcherTimer.Start();
            }
        }
        #endregion

        /// <summary>
        /// Needs both borders. Showing lifts borderBook one Z-level above borderLeft; hiding
        /// collapses it, makes borderLeft visible and drops borderBook one level below.
        /// </summary>
        public void ShowPageTurnEffect(bool isShow)
        {
            if (borderBook != null && borderLeft != null)
            {
                if (isShow)
                {
                    Canvas.SetZIndex(borderBook, Canvas.GetZIndex(borderLeft) + 1);
                    borderBook.Visibility = Visibility.Visible;
                }
                else
                {
                    borderBook.Visibility = Visibility.Collapsed;
                    if (borderLeft != null)
                    {
                        borderLeft.Visibility = Visibility.Visible;
                    }
                    Canvas.SetZIndex(borderBook, Canvas.GetZIndex(borderLeft) - 1);
                }
            }
        }

        public override void PageNoteObjectsUpdate()
        {
            // Notes for the current slice only are serialised after an XML declaration and sent as
            // page action 101.
            XElement addedNote = NoteUtility.Instance.GetSpecifiedAddedNoteXML(new List<int>{project.CurrentSliceIndex});
            string strNoteXML = @"<?xml version=""1.0"" encoding=""utf-8""?>" + addedNote.ToString();
            if (PlayFunction.PlayController != null)
            {
                // Failures sending the notes are logged and swallowed, so the screenshot timer
                // below is still set.
                try
                {
                    ArisePageActionEvent(101,
                                                strNoteXML);
                }
                catch (Exception ex)
                {
                    Utilities.Log(ex.Message + ex.StackTrace);
                }
            }

            PlayFunction.CalvaVo.setScreenShotTimer();
        }

        #region
        /// <summary>
        /// 舊版 Canvas書 切換頁面邏輯 變更前動畫
        /// </summary>
        public void ChangeNextElement(int pageIndex)
        {
            // Captures the given slice and the one after it and clears the slices three away on
            // each side, then resets the flip data and jumps without raising the page change
            // handler.
            int current = project.CurrentSliceIndex;

            ReplaceImage(pageIndex, project);
            ReplaceImage(pageIndex + 1, project);

            ReplaceNullImage(pageIndex + 3, project);
            ReplaceNullImage(pageIndex - 3, project);

            flip.CurrentSliceIndexChanged -= new EventHandler(ProcedureSliceIndexChanged);
            flip.book.SetData(flip);

            int jumpToPageIndex;
            if (((project as DefaultProject).PageTurnMode) == "left")
            {
                // Left mode maps current slice 4 to page 7; right mode with LastSliceIndex 10 maps
                // it to 11.
                jumpToPageIndex = current * 2 - 1;
            }
            else
            {
                jumpToPageIndex = (project.LastSliceIndex - current) * 2 - 1;
            }
            flip.JumpTo_SelectedPage(jumpToPageIndex);

            flip.CurrentSliceIndexChanged += new EventHandler(ProcedureSliceIndexChanged);
            GC.Collect();
        }
        /// <summary>
        /// 舊版 Canvas書 切換頁面邏輯 變更前動畫
        /// </summary>
        public void ChangePrevElement(int pageIndex)
        {
            // Mirror of ChangeNextElement, capturing the given slice and the one before it.
            int current = project.CurrentSliceIndex;

            ReplaceImage(pageIndex, project);
            ReplaceImage(pageIndex - 1, project);

            ReplaceNullImage(pageIndex + 3, project);
            ReplaceNullImage(pageIndex - 3, project);

            flip.CurrentSliceIndexChanged -= new EventHandler(ProcedureSliceIndexChanged);
            flip.book.SetData(flip);
            int jumpToPageIndex;
            if (((project as DefaultProject).PageTurnMode) == "left")
            {
                jumpToPageIndex = current * 2 - 1;
            }
            else
            {
                jumpToPageIndex = (project.LastSliceIndex - current) * 2 - 1;
            }
            flip.JumpTo_SelectedPage(jumpToPageIndex);

            flip.CurrentSliceIndexChanged += new EventHandler(ProcedureSliceIndexChanged);
            GC.Collect();
        }

        /// <summary>
        /// Keeps a window of five captured slices, pageIndex - 2 through pageIndex + 2. Slices 3 to
        /// 6 away on either side are cleared, which limits how many page bitmaps the flip holds.
        /// </summary>
        public void ChangeElement(int pageIndex)
        {
            int current = project.CurrentSliceIndex;

            ReplaceImage(pageIndex, project);
            ReplaceImage(pageIndex + 1, project);
            ReplaceImage(pageIndex - 1, project);
            ReplaceImage(pageIndex + 2, project);
            ReplaceImage(pageIndex - 2, project);

            ReplaceNullImage(pageIndex + 3, project);
            ReplaceNullImage(pageIndex + 4, project);
            ReplaceNullImage(pageIndex + 5, project);
            ReplaceNullImage(pageIndex + 6, project);

            ReplaceNullImage(pageIndex - 3, project);
            ReplaceNullImage(pageIndex - 4, project);
            ReplaceNullImage(pageIndex - 5, project);
            ReplaceNullImage(pageIndex - 6, project);
            
            // The handler is detached while data is reset and the flip is repositioned. Otherwise
            // the repositioning would reach ProcedureSliceIndexChanged as if the user had turned a
            // page.
            flip.CurrentSliceIndexChanged -= new EventHandler(ProcedureSliceIndexChanged);
                                  
            flip.book.SetData(flip);
            int jumpToPageIndex;
            if (((project as DefaultProject).PageTurnMode) == "left")
            {
                // This is the left-half page of the current slice, 2k-1; slice 0 is page 0.
                jumpToPageIndex = current == 0 ? 0 : current * 2 - 1;
            }
            else
            {
                // Right mode: the last slice maps to page 0 and the others to (Last - current) × 2
                // - 1. With Last 10 and current 7, that is 5.
                jumpToPageIndex = current == project.LastSliceIndex ? 0 : (project.LastSliceIndex - current) * 2 - 1;
            }
            flip.JumpTo_SelectedPage(jumpToPageIndex);

            flip.CurrentSliceIndexChanged += new EventHandler(ProcedureSliceIndexChanged);
            // A collection is forced after the page images have been swapped.
            GC.Collect();
        }

        private void ReplaceImage(int pageIndex, IProject project1)
        {
            // Bounds use the field project, while the slice is read from project1; callers pass
            // the same project.
            if ((pageIndex < 0) || ( pageIndex > project.LastSliceIndex))
                return;

            procedureTmp = project1.ProcedureList.ProcedureSlice[pageIndex];

            int imageIndex;

            DefaultMotherboard motherboard = procedureTmp.Motherboard as DefaultMotherboard;
            // The motherboard is rescaled to the configured motherboard size before capture, so
            // every page image shares one scale.
            motherboard.ReScaling(PlayFunction.PlayControlProperty.MotherboardWidth, PlayFunction.PlayControlProperty.MotherboardHeight, 0);

            //為了處理第一頁因為 motherboard zindex =100 而往上串動的問題
            Canvas.SetZIndex(motherboard, 100);

            //Check whether current motherboard has loaded its media.
            if (!motherboard.hasLoadMedia)
            {
                motherboard.LoadMedia();
            }
            if (Config.loadReleaseWhiteBoardObjectV2)
            {
                DefaultProject dp = null;
                dp = CalvaVo.practiceProject as DefaultProject;

                IProcedureSlice currentProcedure = null;
                if (dp != null)
                {
                    currentProcedure = dp.CurrentProcedure;
                }
                if (currentProcedure != null)
                {
                    if (currentProcedure is MouseDragDropProcedureSlice)
                        (currentProcedure as MouseDragDropProcedureSlice).CopyObjectsToList();
                    else if (currentProcedure is GeneralProcedureSlice)
                        (currentProcedure as GeneralProcedureSlice).CopyObjectsToList();

                    currentProcedure.loadInteractionObjectGroupList();
                }
            }

            if ((project1 as DefaultProject).PageTurnMode == "left")
            {
                if (pageIndex == 0)
                {
                    imageIndex = 0;
                    if (Config.ExtendCoverInSinglePage)
                        flip.pages[imageIndex] = (UIElement)GetPageCapture(procedureTmp, "right");
                    else
                        flip.pages[imageIndex] = (UIElement)GetPageCapture(procedureTmp, null);
                }
                else if (pageIndex == project1.LastSliceIndex)
                {
                    imageIndex = flip.pages.Count - 1;
                    if (Config.ExtendCoverInSinglePage)
                        flip.pages[imageIndex] = (UIElement)GetPageCapture(procedureTmp, "left");
                    else
                        flip.pages[imageIndex] = (UIElement)GetPageCapture(procedureTmp, null);
                }
                else
                {
                    // A middle slice fills two flip pages: its left half at 2k - 1 and its right
                    // half at 2k. Slice 3 fills pages 5 and 6.
                    imageIndex = pageIndex * 2 - 1;

                    flip.pages[imageIndex] = (UIElement)GetPageCapture(procedureTmp, "left");
                    flip.pages[imageIndex + 1] = (UIElement)GetPageCapture(procedureTmp, "right");
                }

                PlayFunction.CalvaVo.FillPage();
            }
            else
            {
                if (pageIndex == 0)
                {
                    imageIndex = flip.pages.Count - 1;
                    if (Config.ExtendCoverInSinglePage)
                        flip.pages[imageIndex] = (UIElement)GetPageCapture(procedureTmp, "right");
                    else
                        flip.pages[imageIndex] = (UIElement)GetPageCapture(procedureTmp, null);
                }
                else if (pageIndex == project1.LastSliceIndex)
                {
                    imageIndex = 0;
                    if (Config.ExtendCoverInSinglePage)
                        flip.pages[imageIndex] = (UIElement)GetPageCapture(procedureTmp, "left");
                    else
                        flip.pages[imageIndex] = (UIElement)GetPageCapture(procedureTmp, null);
                }
                else
                {
                    // Right mode reverses placement. With LastSliceIndex 10, slice 3 fills pages
                    // 13 and 14, the cover goes to the last flip page and the last slice to page
                    // 0.
                    imageIndex = (project1.LastSliceIndex - pageIndex) * 2 - 1;

                    flip.pages[imageIndex] = (UIElement)GetPageCapture(procedureTmp, "left");
                    flip.pages[imageIndex + 1] = (UIElement)GetPageCapture(procedureTmp, "right");
                }

                PlayFunction.CalvaVo.FillPage();
            }
        }

        public void ReplaceNullImage(int pageIndex, IProject project1)
        {
            if (pageIndex < 0 || pageIndex > project.LastSliceIndex)
                return;

            procedureTmp = project1.ProcedureList.ProcedureSlice[pageIndex];

            int imageIndex;

            // Slices leaving the window drop to Z-index -100 and release their media if they had
            // loaded it.
            Canvas.SetZIndex(procedureTmp.Motherboard as Canvas, -100);

            DefaultMotherboard motherboard = procedureTmp.Motherboard as DefaultMotherboard;
            //Release the media of a page that is out of range.
            if (motherboard.hasLoadMedia)
            {
                motherboard.ReleaseMedia();
            }

            // The same index mapping as ReplaceImage, but the flip pages are set to null, freeing
            // their images.
            if ((project1 as DefaultProject).PageTurnMode == "left")
            {
                if (pageIndex == 0)
                {
                    imageIndex = 0;
                    flip.pages[imageIndex] = (System.Windows.UIElement)null;
                }
                else if (pageIndex == project1.LastSliceIndex)
                {
                    imageIndex = flip.pages.Count - 1;

                    flip.pages[imageIndex] = (System.Windows.UIElement)null;
                }
                else
                {
                    imageIndex = pageIndex * 2 - 1;
                    flip.pages[imageIndex] = (System.Windows.UIElement)null;
                    flip.pages[imageIndex + 1] = (System.Windows.UIElement)null;
                }
            }
            else
            {
                if (pageIndex == 0)
                {
                    imageIndex = flip.pages.Count - 1;
                    flip.pages[imageIndex] = (System.Windows.UIElement)null;
                }
                else if (pageIndex == project1.LastSliceIndex)
                {
                    imageIndex = 0;

                    flip.pages[imageIndex] = (System.Windows.UIElement)null;
                }
                else
                {
                    imageIndex = (project1.LastSliceIndex - pageIndex) * 2 - 1;
                    flip.pages[imageIndex] = (System.Windows.UIElement)null;
                    flip.pages[imageIndex + 1] = (System.Windows.UIElement)null;
                }
            }
        }

        private Image GetPageCapture(IProcedureSlice procedure, string pos)
        {
            try
            {
                TransformGroup tg = new TransformGroup();
                ScaleTransform st = new ScaleTransform();
                TranslateTransform tt = new TranslateTransform();

                // A null or empty position captures the whole motherboard with an empty transform
                // group and stretches it to fill.
                if (string.IsNullOrEmpty(pos))
                {
                    WriteableBitmap wb = new WriteableBitmap(procedure.Motherboard as Canvas, tg);
                    Image img = new Image();
                    img.Source = wb;
                    img.Stretch = Stretch.Fill;
                    img.Margin = new Thickness(0, 0, 0, 0);
                    return img;
                }
                else
                {
                    double scaleX, scaleY;
                    if (pos == "left")
                    {
                        // Scale factors fit the motherboard canvas to the configured size. A
                        // 1600-wide canvas with MotherboardWidth 800 gives scaleX 0.5.
                        scaleX = PlayFunction.PlayControlProperty.MotherboardWidth / (procedure.Motherboard as Canvas).Width;
                        scaleY = PlayFunction.PlayControlProperty.MotherboardHeight / (procedure.Motherboard as Canvas).Height;

                        st.ScaleX = scaleX;
                        st.ScaleY = scaleY;

                        tg.Children.Add(st);

                        WriteableBitmap wb = new WriteableBitmap(procedure.Motherboard as Canvas, tg);
                        Image img = new Image();
                        img.Source = wb;
                        img.Height = PlayFunction.PlayControlProperty.MotherboardHeight;
                        img.Width = PlayFunction.PlayControlProperty.MotherboardWidth;

                        RectangleGeometry rg = new RectangleGeometry();
                        // The left capture is clipped to the first half of the configured width.
                        rg.Rect = new Rect(0, 0, PlayFunction.PlayControlProperty.MotherboardWidth / 2, PlayFunction.PlayControlProperty.MotherboardHeight);
                        img.Clip = rg;
                        return img;
                    }
                    else
                    {
                        scaleX = PlayFunction.PlayControlProperty.MotherboardWidth / (procedure.Motherboard as Canvas).Width;
                        scaleY = PlayFunction.PlayControlProperty.MotherboardHeight / (procedure.Motherboard as Canvas).Height;

                        st.ScaleX = scaleX;
                        st.ScaleY = scaleY;
                        tg.Children.Add(st);
                        // The right capture shifts the scaled board left by half the width, so its
                        // right half starts at the origin. With width 800 the shift is -400.
                        tt.X = -PlayFunction.PlayControlProperty.MotherboardWidth / 2;
                        tt.Y = 0;
                        tg.Children.Add(tt);

                        WriteableBitmap wb = new WriteableBitmap(procedure.Motherboard as Canvas, tg);
                        Image img = new Image();
                        img.Source = wb;
                        img.Height = PlayFunction.PlayControlProperty.MotherboardHeight;
                        img.Width = PlayFunction.PlayControlProperty.MotherboardWidth;

                        return img;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and a collection is forced. The null result becomes an
                // empty flip page in ReplaceImage.
                Utilities.Log(ex.Message + ex.StackTrace);
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Set a pixel on a WriteableBitmap object.
        /// </summary>
        /// <param name="bm">WriteableBitmap object that will be modified</param>
        /// <param name="row">Row</param>
        /// <param name="col">Column</param>
        /// <param name="alpha">Alpha value</param>
        /// <param name="r">Red value</param>
        /// <param name="g">Green value</param>
        /// <param name="b">Blue value</param>
        private void SetPixel(WriteableBitmap bm, int row,
            int col, byte alpha, byte r, byte g, byte b)
        {
            // Pixels are stored row by row, so the index is row × PixelWidth + col.
            int index = row * bm.PixelWidth + col;
            // Colour channels are premultiplied by alpha. With r 200 and alpha 128, the result is
            // 200 × 0.502 ≈ 100 after truncation.
            byte rPre = (byte)(r * (alpha / 255.0));
            byte gPre = (byte)(g * (alpha / 255.0));
            byte bPre = (byte)(b * (alpha / 255.0));

            // Packs the pixel as ARGB in one int: alpha in the top byte, then red, green and blue.
            bm.Pixels[index] = alpha << 24 | rPre << 16 | gPre << 8 | bPre;
        }

        /// <summary>
        /// Original Pixel
        /// </summary>
        public Color getPixel(WriteableBitmap wbm, int col, int row)
        {
            // out of range
            if (row > (wbm.PixelHeight - 1) || col > (wbm.PixelWidth - 1)) return Color.FromArgb(0, 0, 0, 0);
            else if (row < 0 || col < 0) return Color.FromArgb(0, 0, 0, 0);

            /* ARGB */
            byte[] pixelSet;

            // BitConverter follows machine byte order; on a little-endian machine byte 0 is blue
            // and byte 3 alpha. The values are returned as stored, still premultiplied.
            pixelSet = BitConverter.GetBytes(wbm.Pixels[row * wbm.PixelWidth + col]);

            // Write Data
            return Color.FromArgb(pixelSet[3], pixelSet[2], pixelSet[1], pixelSet[0]);
        }

        private int GetJumpToPageIndex()
        {
            int jumpToPageIndex = 0;

            // Left mode: slice 0 maps to 0, slice 1 to 1, the last slice to 2L - 1 and the one
            // before it to 2(L - 1) - 1. With L 10, those are 19 and 17; every other slice and all
            // of right mode yield 0.
            switch (((DefaultProject)project).PageTurnMode)
            {
                case "left":
                    //正常模式下的第一頁
                    if (project.CurrentSliceIndex == 0)
                    {
                        jumpToPageIndex = 0;
                        break;
                    }
                    else
                    {
                        //正常模式下的第一課
                        if (project.CurrentSliceIndex == 1)
                        {
                            jumpToPageIndex = 1;
                        }
                        //正常模式下的最後一頁
                        else if (project.CurrentSliceIndex == project.LastSliceIndex)
                        {
                            jumpToPageIndex = project.LastSliceIndex * 2 - 1;
                        }
                        //正常模式下的倒數第二頁
                        else if (project.CurrentSliceIndex == project.LastSliceIndex - 1)
                        {
                            jumpToPageIndex = (project.LastSliceIndex - 1) * 2 - 1;
                        }
                    }
                    break;
                case "right":
                    break;
            }
            return jumpToPageIndex;
        }

        public virtual void AdjustPagePos()
        {
            if (project != null)
            {
                switch (((DefaultProject)project).PageTurnMode)
                {
                    case "left":
                        // Left mode: the cover goes to the right half unless it is extended, the
                        // last slice takes the left half, and the others use the full layout.
                        if (project.CurrentSliceIndex == 0)
                        { //first procedure no position adjusting.
                            if (!Config.ExtendCoverInSinglePage)
                                this.SetToRight();
                        }
                        else if (project.CurrentSliceIndex == project.LastSliceIndex)
                        {
                            this.SetToLeft();
                        }
                        else
                        {
                            this.SetSize();
                        } break;
                    case "right":
                        // Right mode always uses the full layout.
                        this.SetSize();
                        break;
                    default: break;
                }

                //Reset motherboard size.
                int start = project.CurrentSliceIndex; 
                // start and end are the same index, so only the current motherboard is rescaled,
                // and it is skipped when out of range.
                int end = project.CurrentSliceIndex;
                for (int i = start; i <= end; i++)
                {
                    if (i < 0 || i > project.LastSliceIndex)
                        continue;
                    (project as DefaultProject).CurrentProcedure.Motherboard.ReScaling(PlayFunction.PlayControlProperty.MotherboardWidth, PlayFunction.PlayControlProperty.MotherboardHeight, 0);
                }

                // With an extended cover, flash content is re-placed after the layout change.
                if (Config.ExtendCoverInSinglePage)
                    ReloadFlashSectionOrObjectOnWhiteboard((project as DefaultProject).CurrentProcedure, false);
            }
        }

        /// <summary>
        /// to control combine page changed event 控制flip 緩變方法的使用或抑制化
        /// </summary>
        /// <param name="isDo"></param>
        public void CombinePageChangedEvent(bool isDo)
        {
            // No-op without a flip. Removing an absent handler does nothing, but adding twice
            // subscribes twice, so each true call must follow a false call.
            if (!isDo)
            {
                if (flip != null)
                    flip.CurrentSliceIndexChanged -= new EventHandler(ProcedureSliceIndexChanged);
            }
            else
            {
                if (flip != null)
                    flip.CurrentSliceIndexChanged += new EventHandler(ProcedureSliceIndexChanged);
            }
        }

        /// <summary>
        /// 舊版回復所有元件的寫法。
        /// </summary>
        public void AddMotherboardIntoCanvas()
        {
            // i advances for every slice, including those without a DefaultMotherboard, so it
            // always matches the slice index compared below.
            int i = 0;
            foreach (IProcedureSlice item in project.ProcedureList.ProcedureSlice)
            {
                DefaultMotherboard motherboard = item.Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    motherboard.Visibility = System.Windows.Visibility.Visible;
                    // Only motherboards without a parent are added, at the origin. Ones already on
                    // a canvas only become visible.
                    if (motherboard.Parent == null)
                    {
                        this.canvasLeft.Children.Add(motherboard);
                        motherboard.SetValue(Canvas.LeftProperty, 0.0);
                        motherboard.SetValue(Canvas.TopProperty, 0.0);

                        // Newly added boards release media unless they belong to the current
                        // slice, which loads its media if it has not already.
                        if (i != project.CurrentSliceIndex)
                        {
                            if (motherboard.hasLoadMedia)
                            {
                                motherboard.ReleaseMedia();
                            }
                        }
                        else
                        {
                            if (!motherboard.hasLoadMedia)
                            {
                                motherboard.LoadMedia();
                                if (Config.loadReleaseWhiteBoardObjectV2)
                                {
                                    DefaultProject dp = null;
                                    dp = CalvaVo.practiceProject as DefaultProject;

                                    IProcedureSlice currentProcedure = null;
                                    if (dp != null)
                                    {
                                        currentProcedure = dp.CurrentProcedure;
                                    }
                                    if (currentProcedure != null)
                                    {
                                        if (currentProcedure is MouseDragDropProcedureSlice)
                                            (currentProcedure as MouseDragDropProcedureSlice).CopyObjectsToList();
                                        else if (currentProcedure is GeneralProcedureSlice)
                                            (currentProcedure as GeneralProcedureSlice).CopyObjectsToList();

                                        currentProcedure.loadInteractionObjectGroupList();
                                    }
                                }
                            }
                        }
                    }
                }
                i++;
            }

        }
        /// <summary>
        /// Check the currentSlice has quiztypeSelector or not
        /// If true , set its IsChecked to true
        /// </summary>
        protected void ReloadQuizTypeSelector()
        {

            //在AddMotherboardIntoCanvas 之後當頁面已經存在quiztypeselector時刪掉它，以免只有第一次負責動作。
            for (int i = 0; i < PlayFunction.CalvaVo.CanvasBase.Children.Count; i++)
            {
                // Only removes QuizTypeSelector elements from CanvasBase; nothing is checked or
                // re-added.
                UIElement item = PlayFunction.CalvaVo.CanvasBase.Children[i];
                if (item is QuizTypeSelector)
                {
                    PlayFunction.CalvaVo.CanvasBase.Children.Remove(item);
                    // Stepping i back compensates for the shift after Remove, so adjacent
                    // selectors are not skipped.
                    i--;
                }
            }
        }
        #endregion
    }
}
