/*
 * Plays a book one page (procedure slice) at a time inside the borderLeft frame, with an optional
 * flip-book animation that turns pages in "left" or "right" mode. Navigation methods read and
 * change project.CurrentSliceIndex. When a flip is present they set isPageTurning, rebuild the
 * page captures around the current slice and start the animation. The flip's
 * CurrentSliceIndexChanged event then writes the sheet index back into the slice index and clears
 * the flag. LoadNextProcedureSlice1 shows the current slice, switches the layout state for Flash
 * pages and places the Flash overlay rectangles. Playback state and answer hints live in the
 * static PlayFunction, which other controls share.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Utility;
using eBook.Control.WordGame.SpecialEffect;
using eBook.Control.WordGame;
using System.Diagnostics;
using Microsoft.Expression.Interactivity.Layout;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Resources;
using System.Windows.Interactivity;
using eBook.Model;
using eBook.Resources;

using FJ.Framework.SLPageFlip;
namespace eBook.Control
{
    /// <summary>
    /// Player control for single-page display. Slice-to-page mapping used throughout: in "left"
    /// mode slice 0 is flip page 0, the last slice is the last flip page, and each middle slice k
    /// fills pages 2k-1 and 2k (its two halves). For example, slice 3 maps to pages 5 and 6.
    /// "right" mode mirrors this, so middle slice k starts at (LastSliceIndex - k) * 2 - 1.
    /// </summary>
    public class SinglePagePlayControlBase : PlayControlBase
    {
        #region Property
        /// <summary>
        /// Frame thickness applied to all four sides of borderLeft when LoadPageContent draws the
        /// frame; in single-page-turn mode SetSize and related methods set the thickness back to
        /// zero.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                return borderWidth;
            }
            set
            {
                borderWidth = value;
            }
        }



        /// <summary>
        /// Colour of the frame drawn around the current slice in LoadPageContent; it defaults to
        /// red through the borderColor initializer.
        /// </summary>
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }



        /// <summary>
        /// Frame that SetSize, SetToLeft and SetToRight size and place. Its z-index is the
        /// reference for stacking borderBook and mediaElement, and its Canvas position is where
        /// mediaElement is aligned.
        /// </summary>
        protected Border borderLeft;
        protected double borderWidth;
        /// <summary>
        /// Canvas holding every slice's motherboard. LoadPageContent parks all of them off-screen
        /// except the current one, and it returns early without changing the page while this is
        /// null.
        /// </summary>
        public Canvas canvasLeft;
        public Canvas DisplayCanvas { get; set; }
        /// <summary>
        /// Slice index that LoadPageContent works with, copied from CurrentSliceIndex after it has
        /// been clamped to LastSliceIndex.
        /// </summary>
        protected int leftProcedureSliceIndex;

        public Canvas CanvasLeft
        {
            get { return canvasLeft; }
            set { canvasLeft = value; }
        }

        public Border BorderLeft
        {
            get { return borderLeft; }
            set { borderLeft = value; }
        }
        /// <summary>
        /// Starts as red, so a frame colour shows even if BorderColor is never set.
        /// </summary>
        protected Color borderColor = Colors.Red;
        /// <summary>
        /// Page-flip component. When it is null, navigation changes CurrentSliceIndex directly
        /// instead of animating.
        /// </summary>
        public FlipContent flip = null;
        /// <summary>
        /// Guard against starting a second turn while one is running. prevPage, nextPage and
        /// PlayNext do nothing while it is true. It is set just before a flip animation starts and
        /// cleared by ProcedureSliceIndexChanged, at the end of LoadNextProcedureSlice1 and in the
        /// end-of-book branches.
        /// </summary>
        public bool isPageTurning = false;

        /// <summary>
        /// Scratch slice reference overwritten by each ReplaceImage and ReplaceNullImage call; it
        /// is only meaningful during that call.
        /// </summary>
        private IProcedureSlice procedureTmp;

        /// <summary>
        /// Assigning a flip hooks its slice-index and animation-complete events and makes both the
        /// flip and its book visible. Assigning null unhooks those events from the instance held so
        /// far and collapses it, then drops the reference.
        /// </summary>
        public FlipContent Flip
        {
            get
            {
                return flip;
            }
            set
            {
                if (value == null)
                {
                    // Handlers are removed from the old instance before the field is overwritten,
                    // because once the reference is replaced there is no way left to unsubscribe
                    // them.
                    flip.CurrentSliceIndexChanged -= new EventHandler(ProcedureSliceIndexChanged);
                    flip.book.OnBookPagesAnimationCompleted -= new EventHandler(BookPagesAnimationCompleted);

                    ((UIElement)flip).Visibility = Visibility.Collapsed;
                    ((UIElement)flip.book).Visibility = Visibility.Collapsed;
                    flip = value;
                }
                else
                {
                    flip = value;
                    // Removing before adding means assigning the same flip twice still leaves
                    // exactly one subscription per event, so ProcedureSliceIndexChanged never runs
                    // twice for one turn.
                    flip.CurrentSliceIndexChanged -= new EventHandler(ProcedureSliceIndexChanged);
                    flip.CurrentSliceIndexChanged += new EventHandler(ProcedureSliceIndexChanged);
                    flip.book.OnBookPagesAnimationCompleted -= new EventHandler(BookPagesAnimationCompleted);
                    flip.book.OnBookPagesAnimationCompleted += new EventHandler(BookPagesAnimationCompleted);

                    ((UIElement)flip.book).Visibility = Visibility.Visible;
                    ((UIElement)flip).Visibility = Visibility.Visible;                    
                }
            }
        }      

        /// <summary>
        /// Book animation finished, so hide the borderBook overlay and bring borderLeft back, using
        /// the same path as the end of a slice-index change.
        /// </summary>
        private void BookPagesAnimationCompleted(object sender, EventArgs e)
        {
            ShowPageTurnEffect(false);
        }

        public Border BorderBook
        {
            get { return borderBook; }
            set { borderBook = value; }
        }

        /// <summary>
        /// Extra shift added to every FlashSection rectangle. Setting it moves the Flash overlay at
        /// once (isSourceChanged false) without reloading the Flash file.
        /// </summary>
        public Point ContentOffset
        {
            get { return contentOffset; }
            set
            {
                contentOffset = value;
                ReloadFlashSectionOrObjectOnWhiteboard(currentProcedure, false);
            }
        }

        protected Border borderBook = null;
        private Point contentOffset = new Point(0, 0);
        /// <summary>
        /// Layout state saved when the player enters a run of Flash pages (which force Distortion),
        /// and restored when it leaves that run.
        /// </summary>
        private LayoutState PreviousLayoutStateSetting = LayoutState.Distortion;

        /// <summary>
        /// Scale factors and top-left position that ReloadFlashSectionOrObjectOnWhiteboard uses to
        /// fit the Flash overlay onto the play area. offset is recomputed whenever it is (0,0) or
        /// NaN, and always on slice 0.
        /// </summary>
        public double scaleX = 1;
        public double scaleY = 1;
        public Point offset = new Point(0, 0);

        #endregion

        /// <summary>
        /// Starts in a known idle state: any media and the timer are stopped, the shared play state
        /// is Stopped and mode is Auto. It then subscribes to the static PlayFunction page-turn
        /// events, which keep this instance reachable from PlayFunction.
        /// </summary>
        public SinglePagePlayControlBase()
        {
            if (mediaElement != null)
            {
                mediaElement.Stop();
            }
            PlayFunction.CalvaVo.StopMediaElements();
            StopTimer();
            PlayFunction.playState = eBook.Utility.PlayState.Stopped;
            playMode = PlayMode.Auto;
            PlayFunction.OnBookPagesTurnStart += new EventHandler(OnBookPagesTurnStart);
            PlayFunction.OnBookDropNoPageTurn += new EventHandler(OnBookDropNoPageTurn);
        }

        /// <summary>
        /// Collapses the page frame when a turn starts from slice 1 or from the second-to-last
        /// slice (SliceCount - 2), and shows it otherwise. For example, with SliceCount 10 the
        /// frame hides only when the turn starts on slice 1 or slice 8. ShowPageTurnEffect(false)
        /// makes it visible again.
        /// </summary>
        public void OnBookPagesTurnStart(object sender,EventArgs e)
        {
            if (borderLeft != null)
            {
                if (project.CurrentSliceIndex == 1 || project.CurrentSliceIndex == project.SliceCount - 2)
                    borderLeft.Visibility = Visibility.Collapsed;
                else
                    borderLeft.Visibility = Visibility.Visible;
            }
        }

        public void OnBookDropNoPageTurn(object sender,EventArgs e)
        {
        }
        #region 設定頁面大小
        /// <summary>
        /// Layout for a middle spread: borderLeft covers the whole play area at (PlayControlX,
        /// PlayControlY). In single-page-turn mode the flip is resized to the same size. The Flash
        /// overlay is then repositioned without reloading its source.
        /// </summary>
        public override void SetSize()
        {
            double width = PlayFunction.PlayControlProperty.PlayControlWidth;
            double height = PlayFunction.PlayControlProperty.PlayControlHeight;
            // A zero or negative play-control size skips layout entirely but still lets the Flash
            // overlay be repositioned below.
            if (width > 0 && height > 0)
            {
                BorderLeft.Width = width;
                BorderLeft.Height = height;
                BorderLeft.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX);
                BorderLeft.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY);

                // SinglePageTurn is a string flag; only the exact value "1" turns on flip-based
                // layout and navigation.
                if (Config.SinglePageTurn == "1")
                {
                    if (flip != null)
                    {
                        borderLeft.BorderThickness = new Thickness(0, 0, 0, 0);
                        flip.SetSize(width, height);
                    }
                }
            }

            if (!Config.UsingTransform)
            {
                int sliceIndex = project.CurrentSliceIndex;
                double videoWidth = BorderLeft.Width;
                double videoHeight = BorderLeft.Height;
                // Clamps the index into the slice list so the lookup below cannot go out of range,
                // for example after CurrentSliceIndex has been pushed past the end.
                if (sliceIndex > project.ProcedureList.ProcedureSlice.Count - 1)
                {
                    sliceIndex = project.ProcedureList.ProcedureSlice.Count - 1;
                }
                if (sliceIndex < 0)
                {
                    sliceIndex = 0;
                }
                IProcedureSlice ps = project.ProcedureList.ProcedureSlice[sliceIndex];
                foreach (UIElement obj in ((Panel)(DefaultMotherboard)ps.Motherboard).Children)
                {
                    VideoSection videoSection = obj as VideoSection;
                    if (videoSection != null)
                    {
                        if (videoSection.ObjMedia.Width >= 0)
                        {
                            videoWidth = videoSection.ObjMedia.Width;
                            videoHeight = videoSection.ObjMedia.Height;
                        }
                    }
                }
            }
            ReloadFlashSectionOrObjectOnWhiteboard(currentProcedure, false);
        }

        /// <summary>
        /// Layout for a single page shown on the right half. For example, with PlayControlX 100 and
        /// width 800 the frame is 400 wide at Left 500. The flip still gets the full width because
        /// the book spans both halves.
        /// </summary>
        public void SetToRight()
        {
            double width = PlayFunction.PlayControlProperty.PlayControlWidth;
            double height = PlayFunction.PlayControlProperty.PlayControlHeight;
            if (width > 0 && height > 0)
            {
                // Unlike SetSize and SetToLeft, this method tolerates a missing borderLeft.
                if (BorderLeft != null)
                {
                    BorderLeft.Width = width / 2;
                    BorderLeft.Height = height;
                    BorderLeft.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth/ 2);
                    BorderLeft.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY);
                }

                if (Config.SinglePageTurn == "1")
                {
                    if (flip != null)
                    {
                        if (borderLeft != null)
                        {
                            borderLeft.BorderThickness = new Thickness(0, 0, 0, 0);
                        }
              
                        // The flip receives the full play-area size, not the half given to the
                        // frame.
                        flip.SetSize(width, height);
                    }
                }
            }

            if (!Config.UsingTransform)
            {
                int sliceIndex = project.CurrentSliceIndex;
                double videoWidth = width;
                double videoHeight = height;

                IProcedureSlice ps = project.ProcedureList.ProcedureSlice[sliceIndex];
                foreach (UIElement obj in ((Panel)(DefaultMotherboard)ps.Motherboard).Children)
                {
                    VideoSection videoSection = obj as VideoSection;
                    if (videoSection != null)
                    {
                        if (videoSection.ObjMedia.Width >= 0)
                        {
                            videoWidth = videoSection.ObjMedia.Width;
                            videoHeight = videoSection.ObjMedia.Height;
                        }
                    }
                }

                // Here the Flash overlay is only repositioned when transforms are off, whereas
                // SetSize repositions it in every case.
                ReloadFlashSectionOrObjectOnWhiteboard(currentProcedure, false);
            }
        }

        /// <summary>
        /// Layout for a single page shown on the left half: the frame is half the play width and
        /// starts at PlayControlX. For example, X 100 and width 800 give a 400-wide frame at Left
        /// 100.
        /// </summary>
        public void SetToLeft()
        {
            double width = PlayFunction.PlayControlProperty.PlayControlWidth;
            double height = PlayFunction.PlayControlProperty.PlayControlHeight;
            if (width > 0 && height > 0)
            {           
                BorderLeft.Width = width / 2;
                BorderLeft.Height = height;
                BorderLeft.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX);
                BorderLeft.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY);
               

                if (Config.SinglePageTurn == "1")
                {
                    if (flip != null)
                    {
                        borderLeft.BorderThickness = new Thickness(0, 0, 0, 0);
                        flip.SetSize(width, height);
                    }
                }
            }

            if (!Config.UsingTransform)
            {
                int sliceIndex = project.CurrentSliceIndex;
                double videoWidth = BorderLeft.Width;
                double videoHeight = BorderLeft.Height;
                IProcedureSlice ps = project.ProcedureList.ProcedureSlice[sliceIndex];
                foreach (UIElement obj in ((Panel)(DefaultMotherboard)ps.Motherboard).Children)
                {
                    VideoSection videoSection = obj as VideoSection;
                    if (videoSection != null)
                    {
                        if (videoSection.ObjMedia.Width >= 0)
                        {
                            videoWidth = videoSection.ObjMedia.Width;
                            videoHeight = videoSection.ObjMedia.Height;
                        }
                    }
                }
                ReloadFlashSectionOrObjectOnWhiteboard(currentProcedure, false);
            }
        }

        #endregion

        #region 載入動畫、載入物件
        /// <summary>
        /// Sizes the shared mediaElement to the given video dimensions and aligns its top-left
        /// corner with borderLeft when the frame exists. Stretch.Fill lets the picture fill that
        /// box regardless of the source aspect ratio.
        /// </summary>
        protected void SetVideoElementSize(int index, double videoWidth, double videoHeight)
        {
            mediaElement.Width = videoWidth;
            mediaElement.Height = videoHeight;
            if (borderLeft != null)
            {
                mediaElement.SetValue(Canvas.LeftProperty, borderLeft.GetValue(Canvas.LeftProperty));
                mediaElement.SetValue(Canvas.TopProperty, borderLeft.GetValue(Canvas.TopProperty));
            }
            mediaElement.Stretch = Stretch.Fill;
        }

        /// <summary>
        /// Full page load for the current slice. Order matters: Flash is cleared and the page
        /// content loaded first, then the layout state is switched for Flash pages and the page is
        /// positioned. After that the Flash overlay is rebuilt with its source, answer hints and
        /// media are applied, and the turn flag is cleared. Videos start last on short timers.
        /// </summary>
        protected void LoadNextProcedureSlice1()
        {
            StopAllFlashObjects();    
            eBook.Utility.FlashSolution.ClearFlashObjects();

            LoadPageContent();
            if (project != null)
            {
                // Caches the project's current slice so every step below and later Flash
                // repositioning work on the same slice.
                currentProcedure = ((DefaultProject)project).CurrentProcedure;

                // Any FlashSection on the page forces Distortion layout and locks ratio and layout
                // changes until a page without Flash is loaded.
                if (((Panel)(DefaultMotherboard)currentProcedure.Motherboard).Children.OfType<FlashSection>().Any())
                {
                    // The current layout is saved only while changes are still unlocked. On a
                    // second consecutive Flash page the lock is already on, so the saved value is
                    // not overwritten with Distortion.
                    if (PlayFunction.CanChangeRaioAndLayoutState) PreviousLayoutStateSetting = PlayFunction.SinglePageLayoutState;
                    PlayFunction.CanChangeRaioAndLayoutState = false;

                    Debug.WriteLine("[FlashT1] FlashSection Founded");
                    PlayFunction.CalvaVo.btnRefresh_Click();                   
                    PlayFunction.SinglePageLayoutState = LayoutState.Distortion;

                    PlayFunction.CalvaVo.Content_Resized();
                }
                else
                {                                        
                    // The lock still being on means the previous page had Flash, so the saved
                    // layout is restored. After that the lock is released for the next page.
                    if (!PlayFunction.CanChangeRaioAndLayoutState)
                    {
                        Debug.WriteLine("[FlashT1] Previouse FlashSection End, Back To Default Layoutstate");
                        PlayFunction.CalvaVo.btnRefresh_Click();
                        PlayFunction.SinglePageLayoutState = PreviousLayoutStateSetting;
                        PlayFunction.CalvaVo.Content_Resized(); 
                    }

                    PlayFunction.CanChangeRaioAndLayoutState = true;
                }
            }
            else
            {
                return;
            }

            // Page position (left half, right half or full spread) is adjusted only in Normal
            // launch mode.
            if (Config.SelectedLaunchMode == LaunchMode.Normal) AdjustPagePos();
            // true reloads the Flash file as well as its rectangle, because this is a new page.
            ReloadFlashSectionOrObjectOnWhiteboard(currentProcedure, true);
            if (PlayFunction.playState == PlayState.Playing)
            {
                // In Exercise mode outside Practice the hint switch is left as it is, so hints do
                // not appear on their own; every other combination turns hints on.
                if (Utility.Config.SelectedLaunchMode == LaunchMode.Exercise && PlayFunction.OpMode != OperationMode.Practice) 
                {
                }
                else PlayFunction.AnswerHintSwitch = AnswerHint.Show;
                JudgeMedia();
            }
            else
            {
                if (Utility.Config.SelectedLaunchMode == LaunchMode.Exercise && PlayFunction.OpMode != OperationMode.Practice) 
                {
                }
                else PlayFunction.AnswerHintSwitch = AnswerHint.Show;
                // When not playing, media on the page is still evaluated, but only for
                // ProjectVersion "1".
                if (Config.ProjectVersion == "1")
                {
                    JudgeMedia();
                }
            }

            // Switch slices need their ActionComplete hooked so that jump rectangles on the page
            // can move to another slice.
            if (currentProcedure is SwitchProcedureSlice)
            {
                DelegateMethod();
            }

            DisplayAnswer();
            isPageTurning = false;

            // Each VideoObject on the page, or one level inside an ImageSection, is started by its
            // own 100 ms one-shot DispatcherTimer. Each timer stops itself in its Tick handler, so
            // each video is started once per page load.
            foreach (UIElement ele in ((Panel)currentProcedure.Motherboard).Children)
            { 
                VideoObject objdect = ele as VideoObject;

                if (objdect != null)
                {
                    DispatcherTimer myDispatcherTimer = new DispatcherTimer();
                    myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                    // The lambda captures this iteration's timer and video, so each timer stops
                    // only itself and starts only its own video.
                    myDispatcherTimer.Tick +=  (s, e) => { myDispatcherTimer.Stop(); objdect.playvideo(); };
                    myDispatcherTimer.Start();
                }

                ImageSection isobjdect = ele as ImageSection;
                if (isobjdect != null)
                {                   
                    foreach (UIElement childele in isobjdect.Children)
                    {
                        VideoObject videoObj = childele as VideoObject;
                        if (videoObj != null)
                        {
                            DispatcherTimer myDispatcherTimer = new DispatcherTimer();
                            myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                            myDispatcherTimer.Tick += (s, ee) => { myDispatcherTimer.Stop(); videoObj.playvideo(); };
                            myDispatcherTimer.Start();

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the current hint setting to the current slice and both neighbours; the overload
        /// ignores a neighbour index outside the slice range.
        /// </summary>
        public override void DisplayAnswer()
        {
            DisplayAnswer(project.CurrentSliceIndex, PlayFunction.AnswerHintSwitch);
            //強制提示下一頁跟上一頁
            DisplayAnswer(project.CurrentSliceIndex + 1, PlayFunction.AnswerHintSwitch);
            DisplayAnswer(project.CurrentSliceIndex - 1, PlayFunction.AnswerHintSwitch);
        }

        /// <summary>
        /// Sets the answer-display flags of one slice for the given hint mode, then asks the slice
        /// to redraw its hints and colour. Keyboard and knob slices also get an AnswerId taken from
        /// their first correlation item.
        /// </summary>
        public void DisplayAnswer(int sliceIndex, AnswerHint isShow)
        {
            IProcedureSlice currentProcedureSlice = null;
        
            // LastSliceIndex is inclusive, so indexes from 0 to LastSliceIndex are accepted and
            // anything outside returns without change.
            if (sliceIndex < 0 || sliceIndex > project.LastSliceIndex) return;

            currentProcedureSlice = project.ProcedureList.ProcedureSlice[sliceIndex];
            string itemId;

            if (isShow == AnswerHint.Show)
            {
                if (currentProcedureSlice is KeyboardProcedureSlice )
                {
                    itemId = null;
                    // In Show mode any non-empty correlation list supplies the answer id. In
                    // Hidden mode only a list with exactly one item does, so a slice with two
                    // items gets a null AnswerId there.
                    if (((KeyboardProcedureSlice)currentProcedureSlice).CorelationItems.Count >= 1)
                    {
                        itemId = ((KeyboardProcedureSlice)currentProcedureSlice).CorelationItems[0].Identifier;
                    }
                    currentProcedureSlice.AnswerId = itemId;
                    currentProcedureSlice.CanShowHandImage = true;
                    currentProcedureSlice.CanShowRectangle = false;
                    currentProcedureSlice.CanShowTextBox = true;
                    currentProcedureSlice.CanShowConnector = true;
                    currentProcedureSlice.CankeyInText = false;
                    currentProcedureSlice.CanShowTextHint = true;
                    currentProcedureSlice.CanShowAnswerHook = false;
                    currentProcedureSlice.CanShowColor = true;
                }
                else if (currentProcedureSlice is KnobProcedureSlice)
                {
                    itemId = null;
                    if (((KnobProcedureSlice)currentProcedureSlice).CorelationItems.Count >= 1)
                    {
                        itemId = ((KnobProcedureSlice)currentProcedureSlice).CorelationItems[0].Identifier;
                    }
                    currentProcedureSlice.AnswerId = itemId;
                    currentProcedureSlice.CanShowHandImage = true;
                    currentProcedureSlice.CanShowRectangle = false;
                    currentProcedureSlice.CanShowTextBox = true;
                    currentProcedureSlice.CanShowConnector = true;
                    currentProcedureSlice.CankeyInText = false;
                    currentProcedureSlice.CanShowTextHint = true;
                    currentProcedureSlice.CanShowAnswerHook = false;
                    currentProcedureSlice.CanShowColor = true;                   
                }
                else
                {
                    // Slice types other than keyboard and knob have no answer id; only they show
                    // the rectangle hint in Show mode.
                    currentProcedureSlice.AnswerId = null;
                    currentProcedureSlice.CanShowHandImage = true;
                    currentProcedureSlice.CanShowRectangle = true;
                    currentProcedureSlice.CanShowTextBox = true;
                    currentProcedureSlice.CanShowConnector = true;
                    currentProcedureSlice.CankeyInText = false;
                    currentProcedureSlice.CanShowTextHint = true;
                    currentProcedureSlice.CanShowAnswerHook = false;
                    currentProcedureSlice.CanShowColor = true;
                }
            }
            else if (isShow == AnswerHint.Hidden)
            {
                if (currentProcedureSlice is KeyboardProcedureSlice)
                {
                    itemId = null;
                    if (((KeyboardProcedureSlice)currentProcedureSlice).CorelationItems.Count == 1)
                    {
                        itemId = ((KeyboardProcedureSlice)currentProcedureSlice).CorelationItems[0].Identifier;
                    }
                    currentProcedureSlice.AnswerId = itemId;
                    currentProcedureSlice.CanShowHandImage = false;
                    currentProcedureSlice.CanShowRectangle = false;
                    currentProcedureSlice.CanShowTextBox = true;
                    currentProcedureSlice.CanShowConnector = false;
                    currentProcedureSlice.CankeyInText = false;
                    currentProcedureSlice.CanShowTextHint = true;
                    currentProcedureSlice.CanShowAnswerHook = false;
                    currentProcedureSlice.CanShowColor = true;
                }
                else if (currentProcedureSlice is KnobProcedureSlice)
                {
                    // Hidden knob slices also turn off the text hint and colour, whereas hidden
                    // keyboard slices keep both.
                    itemId = null;
                    if (((KnobProcedureSlice)currentProcedureSlice).CorelationItems.Count == 1)
                    {
                        itemId = ((KnobProcedureSlice)currentProcedureSlice).CorelationItems[0].Identifier;
                    }
                    currentProcedureSlice.AnswerId = itemId;
                    currentProcedureSlice.CanShowHandImage = false;
                    currentProcedureSlice.CanShowRectangle = false;
                    currentProcedureSlice.CanShowTextBox = true;
                    currentProcedureSlice.CanShowConnector = false;
                    currentProcedureSlice.CankeyInText = false;
                    currentProcedureSlice.CanShowTextHint = false;
                    currentProcedureSlice.CanShowAnswerHook = false;
                    currentProcedureSlice.CanShowColor = false;
                }
                else
                {
                    currentProcedureSlice.AnswerId = null;
                    currentProcedureSlice.CanShowHandImage = false;
                    currentProcedureSlice.CanShowRectangle = false;
                    currentProcedureSlice.CanShowTextBox = true;
                    currentProcedureSlice.CanShowConnector = false;
                    currentProcedureSlice.CankeyInText = false;
                    currentProcedureSlice.CanShowTextHint = false;
                    currentProcedureSlice.CanShowAnswerHook = false;
                    currentProcedureSlice.CanShowColor = false;
                }
            }
            // ShowHints and ShowColor run for every hint value. A value other than Show or Hidden
            // leaves the flags as they were and only redraws.
            if (currentProcedureSlice != null)
            {
                currentProcedureSlice.ShowHints();
                currentProcedureSlice.ShowColor();
            }
        }

        private void RescalingPageSize(IProcedureSlice Slice)//not use
        {
            canvasLeft.Width = PlayFunction.PlayControlProperty.PlayControlWidth;
            canvasLeft.Height = PlayFunction.PlayControlProperty.PlayControlHeight;
            canvasLeft.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlOffsetX);
            canvasLeft.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlOffsetY);
        }

        private void ReloadImageSection(IProcedureSlice procedureSlice)
        {
            foreach (UIElement uie in ((Panel)(DefaultMotherboard)procedureSlice.Motherboard).Children)
            {
                ImageSection imageSec = uie as ImageSection;
                if (imageSec != null)
                {
                    Debug.WriteLine("ReloadImageSec " + project.CurrentSliceIndex);
                    if (!imageSec.CanLoadGifCompletely)
                    {
                        imageSec.CanLoadGifCompletely = true;
                        imageSec.LoadImageA();
                    }
                }
            }
        }

        private void ReloadPageContent()
        {
            if (project == null)
            {
                return;
            }

            if (currentProcedure != null)
            {                
                ReloadVideoObjectOnWhiteboard(currentProcedure);               
            }

            IProcedureSlice procedureSlice = null;
            {
                int tmp = project.CurrentSliceIndex;
                if (tmp + 1 <= project.LastSliceIndex)
                {
                    tmp++;
                    procedureSlice = project.ProcedureList.ProcedureSlice[tmp];


                    ReloadVideoObjectOnWhiteboard(procedureSlice);
                }
                tmp = project.CurrentSliceIndex;
                if (tmp - 1 >= project.FirstSliceIndex)
                {
                    tmp--;
                    procedureSlice = project.ProcedureList.ProcedureSlice[tmp];
                    ReloadVideoObjectOnWhiteboard(procedureSlice);
                }
            }
        }

        private void ReloadVideoObjectOnWhiteboard(IProcedureSlice procedureSlice)
        {
            foreach (UIElement uie in ((Panel)(DefaultMotherboard)procedureSlice.Motherboard).Children)
            {
                VideoObject videoObject = uie as VideoObject;
                if (videoObject != null)
                {
                }

                ImageSection imageSection = uie as ImageSection;
                if (imageSection != null)
                {
                    foreach (UIElement childUie in ((Panel)imageSection).Children)
                    {
                        VideoObject cvideoObject = childUie as VideoObject;
                        if (cvideoObject != null)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places the Flash overlay for a slice. Every FlashSection gets a rectangle covering the
        /// scaled play area. Every FlashObject inside an ImageSection gets a rectangle mapped
        /// through its page transforms into screen coordinates. The Flash source is reloaded only
        /// when isSourceChanged is true. Every call addresses Flash slot 1.
        /// </summary>
        public void ReloadFlashSectionOrObjectOnWhiteboard(IProcedureSlice procedureSlice,bool isSourceChanged)
        {

            // offset is rebuilt when unset, NaN or on slice 0, so the scaled area stays centred in
            // the play control.
            if (offset == new Point(0, 0) || double.IsNaN(offset.X) || double.IsNaN(offset.Y) || project.CurrentSliceIndex == 0)
            {
                // Centring example: PlayControlX 100, width 800, scaleX 0.5 gives X = 100 + 0.5 *
                // 800 / 2 = 300, so the half-size area sits in the middle of the 800-wide control.
                offset = new Point(PlayFunction.PlayControlProperty.PlayControlX + (1 - this.scaleX) * PlayFunction.PlayControlProperty.PlayControlWidth / 2, PlayFunction.PlayControlProperty.PlayControlY + (1 - this.scaleY) * PlayFunction.PlayControlProperty.PlayControlHeight / 2);
            }
            if (procedureSlice != null)
            {
                
                // Existing Flash content is cleared before any rectangle is placed.
                eBook.Utility.FlashSolution.ClearFlash();
                foreach (UIElement uie in ((Panel)(DefaultMotherboard)procedureSlice.Motherboard).Children)
                {
                    FlashSection flashSec = uie as FlashSection;
                    if (flashSec != null)
                    {
                        double canvasOffset = 0;
                        // On slice 0 the area moves right by half the scaled width. For example,
                        // width 800 at scaleX 0.5 moves it by 200. This follows CurrentSliceIndex,
                        // not the slice passed in.
                        if (project.CurrentSliceIndex == 0) canvasOffset = PlayFunction.PlayControlProperty.PlayControlWidth / 2 * scaleX;
                        // The vertical position adds a fixed 50 to offset.Y plus ContentOffset.Y;
                        // the width and height are the play size times scaleX and scaleY.
                        eBook.Utility.FlashSolution.SetFlashRectangle(1, PlayFunction.PlayControlProperty.PlayControlWidth * scaleX, PlayFunction.PlayControlProperty.PlayControlHeight * scaleY, this.offset.X + ContentOffset.X + canvasOffset, this.offset.Y + 50 + ContentOffset.Y);
                        // The file path is the relative folder "Resource\" joined with the
                        // section's SWF name.
                        if (isSourceChanged) eBook.Utility.FlashSolution.SetFlashSource(1, "Resource\\" + flashSec.SwfFileName);
                    }

                    ImageSection imageSection = uie as ImageSection;
                    if (imageSection != null)
                    {
                        Canvas imageSectionCanvas = (Canvas)imageSection;
                        foreach (UIElement element in imageSectionCanvas.Children)
                        {
                           
                            // Exact type comparison, so only instances of FlashObject itself
                            // match, not types derived from it.
                            if (element.GetType() == typeof(FlashObject))
                            {
                                FlashObject flashObj = (FlashObject)element;
                                //計算FlashObject座標 
                                var position = new Point(flashObj.OBJ_X, flashObj.OBJ_Y);

                                // The FlashObject's grandparent canvas carries the image-section
                                // transform; applying it turns the object's stored OBJ_X/OBJ_Y
                                // into section coordinates.
                                Transform imgGridTransform = ((Canvas)(((Canvas)(((FlashObject)element).Parent)).Parent)).RenderTransform;

                                position = imgGridTransform.Transform(position);

                                Point positionOffset = PlayFunction.UILocation((Application.Current.RootVisual as CalvaVo).CanvasBase, (Canvas)(((FlashObject)element).Parent));
                                TransformGroup imgGridTransformXXX = new TransformGroup();
                                // The environment-wide scale is applied next. Its CenterX and
                                // CenterY of 0.5 are in pixels, so they shift the result by at
                                // most a fraction of a pixel.
                                ScaleTransform scale = new ScaleTransform();
                                scale.CenterX = 0.5;
                                scale.CenterY = 0.5;
                                scale.ScaleX = PlayFunction.CalvaVo.EnvironmentSetting.ScaleX;
                                scale.ScaleY = PlayFunction.CalvaVo.EnvironmentSetting.ScaleY;
                                imgGridTransformXXX.Children.Add(scale);
                                position = imgGridTransformXXX.Transform(position);
                                // The parent canvas's location inside the content-grid container,
                                // plus the header height below, moves the point into the
                                // coordinate space the Flash rectangle uses.
                                positionOffset = PlayFunction.UILocation((Application.Current.RootVisual as CalvaVo).ConatinerOfContentGrid, (Canvas)(((FlashObject)element).Parent));                             
                                System.Diagnostics.Debug.WriteLine("[position] " + position.ToString());
                                System.Diagnostics.Debug.WriteLine("[position offset] " + positionOffset.ToString());
                                position.X = position.X + positionOffset.X;
                                position.Y = position.Y + positionOffset.Y + (Application.Current.RootVisual as CalvaVo).gridHeader.ActualHeight;
                                System.Diagnostics.Debug.WriteLine("[total] " + position.ToString());

                                // Width and height are carried as a Point and passed through the
                                // same two transforms, so the size is scaled the same way as the
                                // position.
                                var size = new Point(flashObj.OBJ_W, flashObj.OBJ_H);
                                size = imgGridTransform.Transform(size);
                                size = imgGridTransformXXX.Transform(size);                                

                                System.Diagnostics.Debug.WriteLine("[size] " + size.ToString());

                                // The rectangle is placed only when both coordinates are below
                                // 5000; the source below is still set either way.
                                if (position.X < 5000 && position.Y < 5000)
                                    eBook.Utility.FlashSolution.SetFlashRectangle(1, size.X, size.Y, position.X, position.Y);
                                
                                if (isSourceChanged) eBook.Utility.FlashSolution.SetFlashSource(1, "Resource\\" + flashObj.FlashFileName);
                            }
                        }
                    }
                }             
            }
        }

        #endregion

        #region 次頁、上頁、播放、停止        
        
        /// <summary>
        /// Hooks ProcedureActionComplete on a switch slice that has correlation items. Removing the
        /// handler before adding it keeps a single subscription when the same slice is loaded
        /// again.
        /// </summary>
        private void DelegateMethod()
        {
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
        /// Handles a jump rectangle being activated by moving to its target slice. A target outside
        /// 0..LastSliceIndex is ignored. With a flip, the slice-index handler is detached during
        /// the programmatic jump so that the flip's own event does not feed the index back. The
        /// handler is reattached afterwards.
        /// </summary>
        protected override void ProcedureActionComplete(object sender, EventArgs e)
        {
            if (PlayFunction.playState == PlayState.Playing)
            {
            }
            if (sender is JumpRectangleObject)
            {
                int sliceIndex =((JumpRectangleObject)sender).JumpToProcedureSliceIndex;
                if (sliceIndex >= 0 && sliceIndex <= project.LastSliceIndex)
                {
                    project.CurrentSliceIndex = sliceIndex;

                    if (flip != null)
                    {
                        CombinePageChangedEvent(false);
                        int selectedIndex = sliceIndex;
                        int selectedIndex2;
                        // Left mode example: target slice 4 maps to flip page 7. Slice 0 maps to
                        // page 0, and the last slice maps to the last flip page.
                        if (((DefaultProject)project).PageTurnMode == "left")
                        {
                            if (selectedIndex == 0)
                            {
                                selectedIndex2 = 0;
                            }
                            else if (selectedIndex == project.LastSliceIndex)
                            {
                                selectedIndex2 = flip.pages.Count - 1;
                            }
                            else
                            {
                                selectedIndex2 = selectedIndex * 2 - 1;
                            }
                        }
                        else
                        {
                            if (selectedIndex == 0)
                            {
                                selectedIndex2 = flip.pages.Count - 1;
                            }
                            else if (selectedIndex == project.LastSliceIndex)
                            {
                                selectedIndex2 = 0;
                            }
                            else
                            {
                                // Right mode mirrors the order. For example, with LastSliceIndex
                                // 6, slice 4 maps to page (6 - 4) * 2 - 1 = 3, slice 0 to the last
                                // flip page and the last slice to page 0.
                                selectedIndex2 = (project.LastSliceIndex - selectedIndex) * 2 - 1;
                            }
                        }
                        flip.JumpTo_SelectedPage(selectedIndex2);
                        CombinePageChangedEvent(true);
                    }
                }
            }
        }

        /// <summary>
        /// Puts the current slice on screen. All media and timers are stopped first and the index
        /// is clamped. Every motherboard in canvasLeft is parked at -5000 behind everything else,
        /// then the current one is brought to (0,0) on top with its media loaded. The frame is
        /// drawn after that, and videos inside image sections are loaded.
        /// </summary>
        protected void LoadPageContent()
        {
            if (project == null)
            {
                return;
            }
            if (canvasLeft != null)
            {
            }
            if (mediaElement != null)
            {
                mediaElement.Stop();
                mediaElement.Source = null;
                // The shared mediaElement is placed one z-level below the page canvas so page
                // content draws over it.
                if (canvasLeft != null) Canvas.SetZIndex(mediaElement, Canvas.GetZIndex(canvasLeft) - 1);
            }
           
            PlayFunction.CalvaVo.StopMediaElements();            
            StopTimer();
            StopVideoSection();
            // Media is stopped even when there is no page canvas; without a canvas only the page
            // switch is skipped.
            if (canvasLeft == null)
            {
                return;
            }
            // An index past the end is pulled back to the last slice and counts as reaching the
            // end. Playback stops, and in Practice mode the operation recording stops.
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
            leftProcedureSliceIndex = project.CurrentSliceIndex;
            
            //Set Canvas and MediaElement
            if (leftProcedureSliceIndex >= 0)
            {
                if (project.ProcedureList.ProcedureSlice[leftProcedureSliceIndex] != null)
                {
                    (project.ProcedureList.ProcedureSlice[leftProcedureSliceIndex] as GeneralProcedureSlice).ReloadVideo();
                    foreach (UIElement uiElement in ((Panel)canvasLeft).Children)
                    {
                        DefaultMotherboard mS = uiElement as DefaultMotherboard;
                        if (mS != null)
                        {                            
                            // Off-screen parking at -5000 with z-index -1000 keeps non-current
                            // pages in the visual tree but out of view.
                            mS.SetValue(Canvas.LeftProperty, -5000.0);
                            mS.SetValue(Canvas.TopProperty, -5000.0);
                            Canvas.SetZIndex(mS, -1000);
                        }
                    }
                    DefaultMotherboard default2 = project.ProcedureList.ProcedureSlice[leftProcedureSliceIndex].Motherboard as DefaultMotherboard;
                
                    if (!default2.hasLoadMedia)
                    {
                        default2.LoadMedia();
                    }
                    if (default2 != null)
                    {
                        // The current motherboard goes to the canvas origin with z-index 1000,
                        // above every parked page.
                        default2.SetValue(Canvas.LeftProperty, 0.0);
                        default2.SetValue(Canvas.TopProperty, 0.0);
                        Canvas.SetZIndex(default2, 1000);
                        
                    }                    

                    if (default2.hasVideo)
                    {
                        default2.LoadMedia();
                    }                 
                    if (leftProcedureSliceIndex - 1 > 0)
                    {
                    }
                    if (leftProcedureSliceIndex + 1 < project.LastSliceIndex)
                    {
                    }
                    double motherboardWidth = project.ProcedureList.ProcedureSlice[leftProcedureSliceIndex].Motherboard.Bounds.Width;
                    double motherboardHeight = project.ProcedureList.ProcedureSlice[leftProcedureSliceIndex].Motherboard.Bounds.Height;
                  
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
                // A negative index draws a transparent frame and resets the project to slice 0.
                borderLeft.BorderBrush = new SolidColorBrush(Colors.Transparent);
                borderLeft.BorderThickness = new Thickness(borderWidth, borderWidth, borderWidth, borderWidth);
                project.CurrentSliceIndex = 0;
            }
            
            currentProcedure = ((DefaultProject)project).CurrentProcedure; 
            foreach (UIElement uiElement in ((Panel)currentProcedure.Motherboard).Children)
            {
                VideoObject videoObject = uiElement as VideoObject;
                if (videoObject != null)
                {
                }

                ImageSection imageSection = uiElement as ImageSection;
                if (imageSection != null)
                {
                    // Videos nested one level inside image sections are loaded, with false and
                    // "uri" passed to LoadVideo, each time the page content is loaded.
                    foreach (UIElement childUie in ((Panel)imageSection).Children)
                    {                        
                        VideoObject cvideoObject = childUie as VideoObject;
                        if (cvideoObject != null)
                        {
                            cvideoObject.LoadVideo(false, "uri");
                        }
                    }
                }
            }
        }

        protected override void btnPrevPage_Click(object sender, RoutedEventArgs e)
        {
            prevPage();
        }

        /// <summary>
        /// Goes back one slice when not already turning and not on slice 0. The current page is
        /// parked and media stopped. Without a flip the index simply decreases by one. With a flip,
        /// the captures are rebuilt around the current slice and the flip jumps to that slice's
        /// page. It then animates backwards: ToPrevPage in left mode and ToNextPage in right mode,
        /// because page order is mirrored.
        /// </summary>
        public virtual void prevPage()
        {
            if (!isPageTurning)
            {
                int jumpToPageIndex;
                switch (((DefaultProject)project).PageTurnMode)
                {
                    case "left":
                        if (project.CurrentSliceIndex > 0)
                        {
                            ((DefaultMotherboard)currentProcedure.Motherboard).SetValue(Canvas.LeftProperty, -5000.0);
                            ((DefaultMotherboard)currentProcedure.Motherboard).SetValue(Canvas.TopProperty, -5000.0);
                            mediaElement.Stop();
                            PlayFunction.CalvaVo.StopMediaElements();
                            StopTimer();
                            if (Config.SinglePageTurn == "1")
                            {
                                if (flip != null)
                                {                                    
                                    // Left mode example: from slice 3 the flip starts at page 5
                                    // before turning back; the clamp keeps the index at least 0.
                                    jumpToPageIndex = project.CurrentSliceIndex * 2 - 1;
                                    if (jumpToPageIndex < 0)
                                    {
                                        jumpToPageIndex = 0;
                                    }
                                    ChangeElement(project.CurrentSliceIndex);
                                    ShowPageTurnEffect(true);
                                    flip.JumpTo_SelectedPage(jumpToPageIndex);
                                    isPageTurning = true;
                                    flip.ToPrevPage(flipPageInterval);
                                }
                            }
                            else
                            {                               
                            project.CurrentSliceIndex -= 1;
                            }
                            if (Config.SinglePageTurn == "1")
                            {
                                if (flip != null)
                                {
                                    ShowPageTurnEffect(true);
                                }
                            }
                        }
                        break;
                    case "right":
                        if (project.CurrentSliceIndex > 0)
                        {
                            ((DefaultMotherboard)currentProcedure.Motherboard).SetValue(Canvas.LeftProperty, -5000.0);
                            ((DefaultMotherboard)currentProcedure.Motherboard).SetValue(Canvas.TopProperty, -5000.0);
                            mediaElement.Stop();
                            PlayFunction.CalvaVo.StopMediaElements();
                            StopTimer();
                            if (Config.SinglePageTurn == "1")
                            {
                                if (flip != null)
                                {                                   
                                    // Right mode example: with LastSliceIndex 5, from slice 5 the
                                    // formula gives -1, which the clamp below turns into page 0.
                                    jumpToPageIndex = (project.LastSliceIndex- project.CurrentSliceIndex) * 2-1;
                                    if (jumpToPageIndex < 0)
                                    {
                                        jumpToPageIndex = 0;
                                    }
                                    ChangeElement(project.CurrentSliceIndex);
                                    ShowPageTurnEffect(true);
                                    flip.JumpTo_SelectedPage(jumpToPageIndex);
                                    isPageTurning = true;
                                    flip.ToNextPage(flipPageInterval);
                                }
                            }
                            else
                            {
                                project.CurrentSliceIndex -= 1;
                            }
                            if (Config.SinglePageTurn == "1")
                            {
                                if (flip != null)
                                {
                                    ShowPageTurnEffect(true);
                                }
                            }
                        }
                        break;
                }

            }
        }

        protected override void btnNextPage_Click(object sender, RoutedEventArgs e)
        {
            nextPage();
        }

        /// <summary>
        /// Advances one slice when not already turning. Media and timers stop before the range
        /// check, so even a press on the last slice stops playback. On the last slice the play
        /// state becomes Stopped and video sections stop. Otherwise the page is parked and either
        /// the index increases by one or the flip animates forward. Right mode uses ToPrevPage
        /// because its order is mirrored. ChangeElement has already jumped the flip to the current
        /// page.
        /// </summary>
        public virtual void nextPage()
        {
            if (!isPageTurning)
            {
                mediaElement.Stop();
                PlayFunction.CalvaVo.StopMediaElements();
                StopPlayingMedia();
                StopTimer();
                switch (((DefaultProject)project).PageTurnMode)
                {
                    case "left":                   
                        if (project.CurrentSliceIndex < (project.LastSliceIndex))
                        {
                            ((DefaultMotherboard)currentProcedure.Motherboard).SetValue(Canvas.LeftProperty, -5000.0);
                            ((DefaultMotherboard)currentProcedure.Motherboard).SetValue(Canvas.TopProperty, -5000.0);
                            if (Config.SinglePageTurn == "1")
                            {
                                if (flip != null)
                                {
                                    ChangeElement(project.CurrentSliceIndex);                                  
                                    ShowPageTurnEffect(true);
                                    isPageTurning = true;
                                    flip.ToNextPage(flipPageInterval);
                                }
                            }
                            else
                            {
                                project.CurrentSliceIndex += 1;
                            }
                        }
                        else
                        {
                            isPageTurning = false;
                            PlayFunction.playState = PlayState.Stopped;
                            StopVideoSection();
                        }

                        break;
                    case "right":
                        if (project.CurrentSliceIndex < (project.LastSliceIndex))
                        {
                            ((DefaultMotherboard)currentProcedure.Motherboard).SetValue(Canvas.LeftProperty, -5000.0);
                            ((DefaultMotherboard)currentProcedure.Motherboard).SetValue(Canvas.TopProperty, -5000.0);
                            if (Config.SinglePageTurn == "1")
                            {
                                if (flip != null)
                                {
                                    ChangeElement(project.CurrentSliceIndex);                                    
                                    ShowPageTurnEffect(true);
                                    isPageTurning = true;
                                    flip.ToPrevPage(flipPageInterval);
                                }
                            }
                            else
                            {
                                project.CurrentSliceIndex += 1;
                            }
                        }
                        else
                        {
                            isPageTurning = false;
                            PlayFunction.playState = PlayState.Stopped;
                            StopVideoSection();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Stops every VideoObject in every slice, both direct children of a motherboard and those
        /// one level inside an image section. Pages that are not current cannot keep playing sound.
        /// </summary>
        private void StopPlayingMedia()
        {
            foreach (IProcedureSlice procedureSlice in project.ProcedureList.ProcedureSlice)
            {
                DefaultMotherboard motherboard = procedureSlice.Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    foreach (UIElement uiElement in ((Panel)motherboard).Children)
                    {
                        VideoObject videoObject = uiElement as VideoObject;
                        if (videoObject != null)
                        {
                            if (videoObject.MediaObject != null)
                            {
                                videoObject.MediaObject.Stop();
                            }
                        }
                        ImageSection imageSection = uiElement as ImageSection;
                        if (imageSection != null)
                        {
                            foreach (UIElement childUie in ((Panel)imageSection).Children)
                            {
                                VideoObject memberVideoObj = childUie as VideoObject;
                                if (memberVideoObj != null)
                                {
                                    if (memberVideoObj.MediaObject != null)
                                    {
                                        if (memberVideoObj.MediaObject != null)
                                        {
                                            memberVideoObj.MediaObject.Stop();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In Practice mode with the operation recorder enabled, playback waits for the recorder's
        /// ReadyToRecord event after enso is called. In all other cases it starts immediately. A
        /// click while already playing does nothing.
        /// </summary>
        protected override void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            if (PlayFunction.playState != PlayState.Playing)
            {
                if (PlayFunction.OpMode == OperationMode.Practice)
                {
                    if (eBook.Model.SingletonOperationRecorder.Instance.enable)
                    {
                        eBook.Model.SingletonOperationRecorder.Instance.ReadyToRecord += new EventHandler(Starttoplay);
                        eBook.Model.SingletonOperationRecorder.Instance.enso();
                    }
                    else Play();
                }
                else Play();
            }
        }

        /// <summary>
        /// ReadyToRecord callback used by the play button; it goes through Play, which checks the
        /// state again.
        /// </summary>
        public void Starttoplay(object o, EventArgs e)
        {
            Play();
        }
        

        
        /// <summary>
        /// ReadyToRecord callback used by Play; it starts playback directly.
        /// </summary>
        public void  Starttoplaying(object o, EventArgs e)
        {
            startPlay();
        }

        /// <summary>
        /// Records the slice where the run starts, then in Practice mode with recording enabled
        /// starts only when the recorder reports ready; otherwise it starts immediately.
        /// </summary>
        public void Play()
        {
            if (PlayFunction.playState != PlayState.Playing)
            {
                PlayFunction.OperationStartPageIndex = project.CurrentSliceIndex;
                if (PlayFunction.OpMode == OperationMode.Practice)
                {
                    if (eBook.Model.SingletonOperationRecorder.Instance.enable)
                    {
                        eBook.Model.SingletonOperationRecorder.Instance.ReadyToRecord += new EventHandler(Starttoplaying);
                        eBook.Model.SingletonOperationRecorder.Instance.enso();
                    }
                    else startPlay();
                }
                else startPlay();
            }
        }
        /// <summary>
        /// Background music starts and the shared state becomes Playing before the slice is loaded,
        /// so the load sees the Playing state and evaluates media.
        /// </summary>
        private  void startPlay()
        {
            PlayBackgroundMusic(true);
            PlayFunction.playState = PlayState.Playing;
            LoadNextProcedureSlice();
        }
        /// <summary>
        /// Stops music, media and timer, ends the Practice recording, then reloads the current
        /// slice so it redraws in the stopped state. It does nothing if already stopped.
        /// </summary>
        protected override void btnStop_Click(object sender, EventArgs e)
        {
            if (PlayFunction.playState != PlayState.Stopped)
            {
                PlayBackgroundMusic(false);
                PlayFunction.playState = PlayState.Stopped;
                mediaElement.Stop();
                PlayFunction.CalvaVo.StopMediaElements(); 
                StopTimer();
                if (PlayFunction.OpMode == OperationMode.Practice)
                    SingletonOperationRecorder.Instance.StopRecording();
                LoadNextProcedureSlice();
            }
        }

        /// <summary>
        /// Media elements and background music are stopped on every call. The remaining stop steps
        /// run only when the state is not already Stopped, and the page is reloaded only when
        /// ProjectVersion is not "1".
        /// </summary>
        public void Stop()
        {
            PlayFunction.CalvaVo.StopMediaElements();
            if (BgMusicMediaElement != null)
                BgMusicMediaElement.Stop(); 
            if (PlayFunction.playState != PlayState.Stopped)
            {
                PlayFunction.playState = PlayState.Stopped;
                mediaElement.Stop();
                StopVideoSection();
                StopTimer();
                if (PlayFunction.OpMode == OperationMode.Practice)
                    SingletonOperationRecorder.Instance.StopRecording();
                if (Config.ProjectVersion != "1")
                {
                    LoadNextProcedureSlice();
                }
            }
        }

        /// <summary>
        /// Auto-advance to the next slice, sharing the turn guard with manual navigation. Without a
        /// flip, the step is first recorded as complete (Practice mode) and then the index
        /// increases. At the end of the book, left mode with ProjectVersion "1" wraps to slice 0
        /// and resets the flip to sheet 0. Every other end case stops playback, shows the
        /// completion message in Practice mode and updates the toolbar button image.
        /// </summary>
        public override void PlayNext()
        {
            if (!isPageTurning)
            {
                if (project == null)
                {
                    return;
                }
                int jumpToPageIndex;
                switch (((DefaultProject)project).PageTurnMode)
                {
                    case "left":
                        if (!(project.CurrentSliceIndex + 1 > project.LastSliceIndex))
                        {
                            if (Config.SinglePageTurn == "1")
                            {
                                if (flip != null)
                                {
                                    jumpToPageIndex = project.CurrentSliceIndex * 2 - 1;
                                    if (jumpToPageIndex < 0)
                                    {
                                        jumpToPageIndex = 0;
                                    }
                                    ChangeElement(project.CurrentSliceIndex);
                                    ShowPageTurnEffect(true);
                                    isPageTurning = true;
                                    PlayFunction.CalvaVo.StopMediaElements();
                                    StopPlayingMedia();
                                    // Media is stopped here just before the flip animation,
                                    // because this path skips the stop sequence that the non-flip
                                    // path runs.
                                    flip.ToNextPage(flipPageInterval);
                                }
                            }
                            else
                            {
                                CompleteThisStep();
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
                            if (Utility.Config.ProjectVersion == "1")
                            {
                                project.CurrentSliceIndex = 0;
                                if (flip != null) flip.book.CurrentSheetIndex = 0;
                            }
                            else
                            {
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
                                if (CalvaVo.ToolBar != null && CalvaVo.ToolBar.Visibility == Visibility.Visible) CalvaVo.buttonImageControl.ChangeImage();
                            }
                        }

                        break;
                    case "right":
                        if (!(project.CurrentSliceIndex + 1 > project.LastSliceIndex))
                        {
                            if (Config.SinglePageTurn == "1")
                            {
                                if (flip != null)
                                {
                                    jumpToPageIndex = ((project.LastSliceIndex - project.CurrentSliceIndex) * 2 - 1);
                                    if (jumpToPageIndex < 0)
                                    {
                                        jumpToPageIndex = 0;
                                    }
                                    ChangeElement(project.CurrentSliceIndex);
                                    ShowPageTurnEffect(true);
                                    isPageTurning = true;
                                    PlayFunction.CalvaVo.StopMediaElements();
                                    StopPlayingMedia();
                                    flip.ToPrevPage(flipPageInterval);
                                }
                            }
                            else
                            {
                                CompleteThisStep();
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
                            // Right mode never wraps: reaching the end always stops playback.
                            if (CalvaVo.ToolBar != null && CalvaVo.ToolBar.Visibility == Visibility.Visible) CalvaVo.buttonImageControl.ChangeImage();
                        }

                        break;
                }
            }
        }
        /// <summary>
        /// In Practice mode, fills the recorder's current step with the slice description,
        /// converted from rich-text XAML to plain text, and the slice index, then marks the step
        /// complete. The fields must be set before StepComplete is called.
        /// </summary>
        protected void CompleteThisStep()
        {
            if (PlayFunction.OpMode == OperationMode.Practice)
            {
                SingletonOperationRecorder.Instance.SingleStepRecordInRecodring.stepArgsInSlice = new StepArgsOfEachSlice() { stepName = Utility.StringExtensions.ExtractPlainTextFromRTBXAML(currentProcedure.Description) };
                SingletonOperationRecorder.Instance.SingleStepRecordInRecodring.stepID = project.CurrentSliceIndex;
				SingletonOperationRecorder.Instance.StepComplete();
            }
        }
        
        /// <summary>
        /// Toggles between Auto and Manual play mode.
        /// </summary>
        protected override void btnAuto_Click(object sender, EventArgs e)
        {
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
        /// Same toggle as the Auto button, callable without an event.
        /// </summary>
        public void Auto()
        {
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
        /// Runs the base cleanup, then drops the flip by writing the field directly. The Flip
        /// setter's event unhooking and hiding do not run here.
        /// </summary>
        protected void Disposing()
        {
            base.Disposing();
            flip = null;
        }
        #endregion
        #region 控制影片播放

        /// <summary>
        /// Restarts every video section on the current slice from position zero with AutoPlay on.
        /// Each call adds one more CurrentStateChanged handler to each section's media element.
        /// </summary>
        protected override void PlayVideo()
        {
            int index = project.CurrentSliceIndex;
            IProcedureSlice procedureSlice = project.ProcedureList.ProcedureSlice[index];

            foreach (UIElement obj in ((Panel)(DefaultMotherboard)procedureSlice.Motherboard).Children)
            {
                VideoSection videoSection = obj as VideoSection;
                if (videoSection != null)
                {
                    videoSection.ObjMedia.AutoPlay = true;
                    videoSection.ObjMedia.Position = new TimeSpan(0);
                    videoSection.ObjMedia.Play();
                    videoSection.ObjMedia.CurrentStateChanged += new RoutedEventHandler(Video_MediaElement1_CurrentStateChanged);
                }
            }
        }

        /// <summary>
        /// Switches the volume control between the foreground and background targets, whichever is
        /// not showing now.
        /// </summary>
        protected override void btnMute_Click(object sender, EventArgs e)
        {
            if (PlayFunction.VolumeTarget == VolumeControlTarget.Foreground)
            {
                SwitchVolumeControlDisplay(VolumeControlTarget.Background);
            }
            else
            {
                SwitchVolumeControlDisplay(VolumeControlTarget.Foreground);
            }
        }
       
        #endregion

        #region 頁面翻動(效果圖)
        /// <summary>
        /// Handler for the flip's slice-index event after a turn. It clears the turn guard and
        /// copies the book's sheet index into the project. In left mode the sheet index is the
        /// slice index; in right mode it is counted from the end. For example, with LastSliceIndex
        /// 6, sheet 2 gives slice 4. The turn overlay is then hidden.
        /// </summary>
        private void ProcedureSliceIndexChanged(object sender, EventArgs e)
        {
            isPageTurning = false;

            if (project != null)
            {
                switch (((DefaultProject)project).PageTurnMode)
                {
                    case "left":
                        if (project.CurrentSliceIndex != flip.book.CurrentSheetIndex)
                        {
                            project.CurrentSliceIndex = flip.book.CurrentSheetIndex;
                        }
                            break;
                    case "right":
                        if (((project.LastSliceIndex - project.CurrentSliceIndex) != flip.book.CurrentSheetIndex))
                        {
                            project.CurrentSliceIndex = project.LastSliceIndex - flip.book.CurrentSheetIndex;
                        }
                        break;
                }
            }
            ShowPageTurnEffect(false);
        }
        /// <summary>
        /// Shows or hides the borderBook turn overlay. When shown it is stacked one level above
        /// borderLeft. When hidden it drops one level below borderLeft, and borderLeft is made
        /// visible again, undoing the collapse from OnBookPagesTurnStart. It does nothing unless
        /// both borders exist.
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
      
        /// <summary>
        /// Rebuilds the flip pages around a slice. Captures are refreshed for slices within 2 of
        /// pageIndex. Slices 3 to 6 away have their pages set to null and media released, so only a
        /// small window holds bitmaps and media. The book data is then reset and jumped to the
        /// current slice's page while the index handler is detached, so the reset does not count as
        /// a user turn.
        /// </summary>
        public void ChangeElement(int pageIndex)
        {
            int currentPageIndex = project.CurrentSliceIndex;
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
            
                flip.CurrentSliceIndexChanged -= new EventHandler(ProcedureSliceIndexChanged);
                flip.book.SetData(flip);                
                int tmpIndex;
                if (((DefaultProject)project).PageTurnMode == "left")
                {
                    // Left mode example: current slice 4 gives page 7, and slice 0 stays on page
                    // 0. Right mode with LastSliceIndex 6: slice 6 gives page 0, and slice 2 gives
                    // page 7.
                    tmpIndex = currentPageIndex == 0 ? 0 : currentPageIndex * 2 - 1;
                }
                else
                {
                    tmpIndex = currentPageIndex == project.LastSliceIndex ? 0 : (project.LastSliceIndex - currentPageIndex) * 2 - 1;
                }                
                flip.JumpTo_SelectedPage(tmpIndex);
                flip.CurrentSliceIndexChanged += new EventHandler(ProcedureSliceIndexChanged);         
                GC.Collect();
            
        }

        /// <summary>
        /// Renders one slice into its flip page or pages. The motherboard is rescaled to the shared
        /// motherboard size, raised to z-index 100 and has its media loaded, so the capture
        /// includes it. First and last slices fill a single whole page; middle slices are split
        /// into a left half and a right half on two adjacent pages.
        /// </summary>
        private void ReplaceImage(int pageIndex, IProject project1)
        {
            if (pageIndex < 0 || pageIndex > project.LastSliceIndex)
            {
                return;
            }

            procedureTmp = project1.ProcedureList.ProcedureSlice[pageIndex];          

           int i;
            DefaultMotherboard mo = (DefaultMotherboard)procedureTmp.Motherboard;
            mo.ReScaling(PlayFunction.PlayControlProperty.MotherboardWidth, PlayFunction.PlayControlProperty.MotherboardHeight, 0);
            Canvas.SetZIndex(mo, 100);

            if (!mo.hasLoadMedia)
            {
                mo.LoadMedia();
            }

            if (((DefaultProject)project1).PageTurnMode == "left")
            {
                if (pageIndex == 0)
                {
                    i = 0;
                    flip.pages[i] = this.GetPageCapture(procedureTmp, null);
                }
                else if (pageIndex == project1.LastSliceIndex)
                {
                    i = flip.pages.Count - 1;
                    flip.pages[i] = this.GetPageCapture(procedureTmp, null);
                }
                else
                {
                    i = pageIndex * 2 - 1;
                    flip.pages[i] = this.GetPageCapture(procedureTmp, "left");
                    flip.pages[i + 1] = this.GetPageCapture(procedureTmp, "right");
                }
            }
            else
            {
             
                if (pageIndex == 0)
                {
                    i = flip.pages.Count - 1;
                    flip.pages[i] = this.GetPageCapture(procedureTmp, null);
                }
                else if (pageIndex == project1.LastSliceIndex)
                {
                    i = 0;
                    flip.pages[i] = this.GetPageCapture(procedureTmp, null);
                }
                else
                {
                    // Right mode example: LastSliceIndex 6 and slice 2 fill pages 7 (left half)
                    // and 8 (right half).
                    i = ((project1.LastSliceIndex - pageIndex) * 2 - 1);
                    flip.pages[i] = this.GetPageCapture(procedureTmp, "left");
                    flip.pages[i + 1] = this.GetPageCapture(procedureTmp, "right");
                }
            }
        }

        /// <summary>
        /// Reverse of ReplaceImage for slices far from the current one: the motherboard goes to
        /// z-index -100, its media is released, and the matching flip page or pages are set to
        /// null. Indexes outside the slice range are ignored.
        /// </summary>
        private void ReplaceNullImage(int pageIndex, IProject project1)
        {
            if (pageIndex < 0 || pageIndex > project.LastSliceIndex)
            {
                return;
            }

            procedureTmp = project1.ProcedureList.ProcedureSlice[pageIndex];

            int i;
            DefaultMotherboard mo = (DefaultMotherboard)procedureTmp.Motherboard;
            Canvas.SetZIndex(mo, -100);

            if (mo.hasLoadMedia)
            {
                mo.ReleaseMedia();
            }

           

            if (((DefaultProject)project1).PageTurnMode == "left")
            {

                if (pageIndex == 0)
                {
                    i = 0;
                    flip.pages[i] = null;
                }
                else if (pageIndex == project1.LastSliceIndex)
                {
                    i = flip.pages.Count - 1;
                    flip.pages[i] = null;
                }
                else
                {
                    i = pageIndex * 2 - 1;
                    flip.pages[i] = null;
                    flip.pages[i + 1] = null;
                }
       
            }
            else
            {
                if (pageIndex == 0)
                {
                    i = flip.pages.Count - 1;
                    flip.pages[i] = null;
                }
                else if (pageIndex == project1.LastSliceIndex)
                {
                    i = 0;
                    flip.pages[i] = null;
                }
                else
                {
                    i = ((project1.LastSliceIndex - pageIndex) * 2 - 1);
                    flip.pages[i] = null;
                    flip.pages[i + 1] = null;
                }
            }
        }

        /// <summary>
        /// Renders a motherboard to a bitmap image for the flip. A null or empty pos gives the
        /// whole board with no transform, stretched to fill. "left" scales the board to the shared
        /// motherboard size and clips to its left half. Any other value scales the same way and
        /// shifts left by half the width, so the right half lands at the origin. Any exception
        /// yields a null page after a garbage collection.
        /// </summary>
        private Image GetPageCapture(IProcedureSlice procedure, string pos)
        {
            try
            {
                TransformGroup tg = new TransformGroup();
                ScaleTransform st = new ScaleTransform();
                TranslateTransform tt = new TranslateTransform();

                if (String.IsNullOrEmpty(pos))
                {
                    WriteableBitmap b = new WriteableBitmap((UIElement)(procedure.Motherboard as Canvas), tg);

                    Image imgUpload = new Image();
                    //stretch image to full
                    imgUpload.Source = b;
                    imgUpload.Stretch = Stretch.Fill;

                    imgUpload.Margin = new Thickness(0, 0, 0, 0);
                    return imgUpload;
                }
                else {
                    
                    if (pos == "left")
                    {
                        // Scale example: MotherboardWidth 1000 over a board Width of 500 gives a
                        // factor of 2.
                        double f = PlayFunction.PlayControlProperty.MotherboardWidth / ((procedure.Motherboard as Canvas).Width);
                        double g = PlayFunction.PlayControlProperty.MotherboardHeight / ((procedure.Motherboard as Canvas).Height);
                        st.ScaleX = f;
                        st.ScaleY = g;
                        tg.Children.Add(st);
                        WriteableBitmap b = new WriteableBitmap((UIElement)(procedure.Motherboard as Canvas), tg);
                        Image imgUpload = new Image();
                        imgUpload.Source = b;
                        imgUpload.Height = PlayFunction.PlayControlProperty.MotherboardHeight;
                        imgUpload.Width = PlayFunction.PlayControlProperty.MotherboardWidth;
                        RectangleGeometry rect = new RectangleGeometry();
                        rect.Rect = new Rect(0, 0, PlayFunction.PlayControlProperty.MotherboardWidth / 2, PlayFunction.PlayControlProperty.MotherboardHeight);
                        imgUpload.Clip = rect;
                        return imgUpload;
                    }
                    else
                    {
                        double f = PlayFunction.PlayControlProperty.MotherboardWidth / ((procedure.Motherboard as Canvas).Width);
                        double g = PlayFunction.PlayControlProperty.MotherboardHeight / ((procedure.Motherboard as Canvas).Height);
                        st.ScaleX = f;
                        st.ScaleY = g;
                        tg.Children.Add(st);
                        // With MotherboardWidth 1000 the shift is -500, which moves the right half
                        // of the scaled board to x = 0.
                        tt.X = -PlayFunction.PlayControlProperty.MotherboardWidth / 2;
                        tt.Y = 0;
                        tg.Children.Add(tt);
                        WriteableBitmap b = new WriteableBitmap((UIElement)(procedure.Motherboard as Canvas), tg);
                        Image imgUpload = new Image();
                        imgUpload.Source = b;
                        imgUpload.Height = PlayFunction.PlayControlProperty.MotherboardHeight;
                        imgUpload.Width = PlayFunction.PlayControlProperty.MotherboardWidth;
                        return imgUpload;
                    }
                }
                
            }
            catch (Exception)
            {
                GC.Collect();
                return null;
            }
        }

        private void SetPixel(WriteableBitmap bm, int row, int col, byte alpha, byte r, byte g, byte b)
        {
            int i = row * bm.PixelWidth + col;
            
            byte red = (byte)(r * (alpha / 255.0));
            byte green = (byte)(g * (alpha / 255.0));
            byte blue = (byte)(b * (alpha / 255.0));
            
            bm.Pixels[i] = (alpha << 24) | (red << 16) | (green << 8) | blue;
        }

        /// <summary>
        /// Reads one pixel as a Color, returning transparent black for any coordinate outside the
        /// bitmap. The Int32 pixel is split with BitConverter, which gives bytes in little-endian
        /// order, so bytes 3, 2, 1 and 0 are alpha, red, green and blue. WriteableBitmap pixels are
        /// stored premultiplied, so the colour channels come back premultiplied by alpha.
        /// </summary>
        public Color getPixel(WriteableBitmap wbm, int col, int row)
        {
            if (row > wbm.PixelHeight - 1 || col > wbm.PixelWidth - 1) return Color.FromArgb(0, 0, 0, 0);
            else if (row < 0 || col < 0) return Color.FromArgb(0, 0, 0, 0);
            else
            {
                byte[] myByte = BitConverter.GetBytes(wbm.Pixels[(row * wbm.PixelWidth) + col]);
                return Color.FromArgb(myByte[3], myByte[2], myByte[1], myByte[0]);
            }
        }
        private int GetJumpToPageIndex()
        {
            int jumpToPageIndex = 0;

            switch (((DefaultProject)project).PageTurnMode)
            {
                case "left":
                    if (project.CurrentSliceIndex == 0)
                    {
                        jumpToPageIndex = 0;
                        break;
                    }
                    if (project.CurrentSliceIndex == 1)
                    {
                        jumpToPageIndex = 1;
                    }
                    else if (project.CurrentSliceIndex == project.LastSliceIndex)
                    {
                        jumpToPageIndex = project.LastSliceIndex * 2 - 1;
                    }
                    else if (project.CurrentSliceIndex == (project.LastSliceIndex - 1))
                    {
                        jumpToPageIndex = (project.LastSliceIndex - 1) * 2 - 1;
                    }
                    else
                    {

                    }
                    break;
                case "right":
                    break;
            }
            return jumpToPageIndex;
        }

        /// <summary>
        /// Chooses the frame layout from the slice's place in the book. In left mode, slice 0 sits
        /// on the right half, the last slice on the left half and others use the full spread; right
        /// mode is the mirror. The current motherboard is then rescaled to the shared motherboard
        /// size.
        /// </summary>
        public virtual void AdjustPagePos()
        {
            if (project != null)
            {
                switch (((DefaultProject)project).PageTurnMode)
                {
                    case "left":
                        if (project.CurrentSliceIndex == 0)
                        {
                            SetToRight();
                            break;
                        }
                        else if (project.CurrentSliceIndex == (project.LastSliceIndex))
                        {
                            SetToLeft();
                        }
                        else
                        {
                            SetSize();
                        }
                        break;
                    case "right":
                        if (project.CurrentSliceIndex == 0)
                        {
                            SetToLeft();
                        }
                        else if (project.CurrentSliceIndex == (project.LastSliceIndex))
                        {
                            SetToRight();
                        }
                        else
                        {
                            SetSize();
                        }
                        break;
                }
                // start and end are both the current index, so the loop body runs at most once.
                int i, start = project.CurrentSliceIndex, end = project.CurrentSliceIndex;
                for (i = start; i <= end; i++)
                {
                    if (i < 0 || i > project.LastSliceIndex)
                    {
                        continue;
                    }
                    ((DefaultProject)project).CurrentProcedure.Motherboard.ReScaling(PlayFunction.PlayControlProperty.MotherboardWidth, PlayFunction.PlayControlProperty.MotherboardHeight, 0);
                }
            }
        }

        /// <summary>
        /// Detaches (false) or attaches (true) the flip's slice-index handler. Calls must be
        /// paired, because attaching twice makes ProcedureSliceIndexChanged run twice per turn.
        /// </summary>
        public void CombinePageChangedEvent(bool isDo)
        {
            if (!isDo)
            {
                if (flip != null) flip.CurrentSliceIndexChanged -= new EventHandler(ProcedureSliceIndexChanged);
            }
            else {
                if (flip != null) flip.CurrentSliceIndexChanged += new EventHandler(ProcedureSliceIndexChanged);
            
            }
        }

        /// <summary>
        /// Adds each motherboard that has no parent to canvasLeft at (0,0) and makes it visible.
        /// Media is loaded only for the board whose list position equals CurrentSliceIndex and
        /// released for all others. The counter advances for every slice, including ones without a
        /// DefaultMotherboard, so it stays in step with slice indexes. Boards that already have a
        /// parent are only made visible.
        /// </summary>
        public void AddMotherboardIntoCanvas()
        {
            int i = 0;
            foreach(IProcedureSlice sc in project.ProcedureList.ProcedureSlice)
            {
                DefaultMotherboard motherboard = sc.Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    motherboard.Visibility = Visibility.Visible;
                    if (motherboard.Parent == null)
                    {
                        canvasLeft.Children.Add(motherboard);
                        motherboard.SetValue(Canvas.LeftProperty, 0.0);
                        motherboard.SetValue(Canvas.TopProperty, 0.0);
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
                            }
                        }
                    }
                }
                i++;
            }
        }
        #endregion 
    }
}
