/*
 * Shows a project's procedure slices as facing pages of a page-flip book (a FlipContent) and
 * drives navigation, playback and per-page overlays for both pages of the visible spread.
 * LoadNextProcedureSlice is the main entry: LoadPageContent puts the slices around the current
 * index into flip.pages and parks the rest off-screen, jumps the book to the current page and sets
 * currentProcedure. ReloadPageContent then wires delegates, video, pictures, volume and scaling
 * for the current page and its partner, and DisplayAnswer sets hint flags on nearby slices.
 * nextPage/prevPage go through PlayNext/PlayPrev, which either start a flip animation (guarded by
 * isPageTurning) or change project.CurrentSliceIndex directly. When the book's sheet index
 * changes, ProcedureSliceIndexChanged works out the slice index from the sheet and schedules a
 * delayed Flash refresh; PageTurnMode "right" reverses the page order throughout.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Controls;

using System.Diagnostics;
using eBook.Model;
using eBook.Utility;
using eBook.Utility.Book;
using eBook.Sync;
using System.Collections.Generic;

namespace eBook.Control
{
    /// <summary>
    /// Page-flip player built on PlayControlBase. It reads and writes the base class's project,
    /// currentProcedure, mediaElement, timer and playMode, and the shared PlayFunction state
    /// (playState, CalvaVo, layout flags), so every method here assumes those are set up before it
    /// runs.
    /// </summary>
    public class DoublePagePlayControl : PlayControlBase
    {
        /// <summary>
        /// Book border that ShowPageTurnEffect shows during a flip and stacks just above or just
        /// below BorderLeft.
        /// </summary>
        public Border BorderBook
        {
            get { return borderBook; }
            set { borderBook = value; }
        }

        /// <summary>
        /// Left-side border whose z-index is the reference for stacking BorderBook in
        /// ShowPageTurnEffect.
        /// </summary>
        public Border BorderLeft
        {
            get { return borderLeft; }
            set { borderLeft = value; }
        }

        /// <summary>
        /// Setting a new content offset resets the cached offset to (0,0), which is the signal for
        /// ReloadFlashSectionOrObjectOnWhiteboard to rebuild it from Flip's canvas position. The
        /// reload passes false, so Flash rectangles are moved but no Flash source is reloaded.
        /// </summary>
        public Point FlipContentOffset
        {
            get { return flipContentOffset; }
            set 
            {
                flipContentOffset = value;
                offset = new Point(0, 0);
                ReloadFlashSectionOrObjectOnWhiteboard(currentProcedure, false);
            }
        }

        //左方滑頁次
        private int leftProcedureSliceIndex;

        /// <summary>
        /// Read-only; only SetSliceIndex writes it. It holds -1 when the book shows no left page.
        /// </summary>
        public int LeftProcedureSliceIndex
        {
            get { return leftProcedureSliceIndex; }
        }

        //右方滑頁次
        private int rightProcedureSliceIndex;

        public int RightProcedureSliceIndex
        {
            get { return rightProcedureSliceIndex; }
        }

        /// <summary>
        /// Assigning the book also manages the single OnBookSheetIndexChanged subscription that
        /// feeds ProcedureSliceIndexChanged. A null value unsubscribes and collapses the outgoing
        /// flip and its inner book before dropping the reference.
        /// </summary>
        public FlipContent Flip
        {
            get { return flip; }
            set
            {
                if (value == null)
                {
                    PlayFunction.OnBookSheetIndexChanged -= new EventHandler(ProcedureSliceIndexChanged);
                    flip.Visibility = System.Windows.Visibility.Collapsed;
                    flip.book.Visibility = System.Windows.Visibility.Collapsed;
                    flip = value;
                }
                else
                {
                    flip = value;
                    // Removing before adding keeps exactly one subscription per control even if
                    // the same or another flip is assigned repeatedly, because a delegate for the
                    // same method and target compares equal and -= removes it.
                    PlayFunction.OnBookSheetIndexChanged -= new EventHandler(ProcedureSliceIndexChanged);
                    PlayFunction.OnBookSheetIndexChanged += new EventHandler(ProcedureSliceIndexChanged);
                    flip.book.Visibility = Visibility.Visible;
                    flip.Visibility = Visibility.Visible;
                }
            }
        }

        private FlipContent flip = null;

        /// <summary>
        /// 顯示翻頁提示紅點
        /// </summary>
        public Border PageBall
        {
            get { return pageBall; }
            set { pageBall = value; }
        }

        private Border pageBall = null;

        protected Border borderLeft;

        protected Border borderBook = null;

        /// <summary>
        /// Cached results of prevpageEnable and nextpageEnable. The left/right pairs hold the two
        /// facing pages' EnablePrevPage/EnableNextPage values, and prevenable/nextenable are their
        /// AND, or the single page's value when the spread has one page.
        /// </summary>
        bool leftprevenable = true;
        bool rightprevenable = true;
        bool leftnextenable = true;
        bool rightnextenable = true;
        bool prevenable = true;
        bool nextenable = true;

        /// <summary>
        /// Extra shift added to Flip's canvas position when Flash rectangles are placed; changed
        /// only through FlipContentOffset.
        /// </summary>
        private Point flipContentOffset = new Point(0, 0);

        private DispatcherTimer pageTurnTimer;

        bool _isPageTurning = false;
        /// <summary>
        /// Guard that makes PlayNext and PlayPrev ignore requests while a flip animation runs.
        /// Setting true arms a one-shot 2000 ms timer that clears the flag by itself, so a flip
        /// whose completion never arrives can't block navigation for longer than about two seconds.
        /// Setting false stops and drops that timer.
        /// </summary>
        public bool isPageTurning
        {
            get { return _isPageTurning; }
            set
            {
                _isPageTurning = value;
                if (_isPageTurning)
                {
                    // A timer is created only when none is pending, so setting true again while
                    // one runs does not extend the two-second window.
                    if (pageTurnTimer == null)
                    {
                        pageTurnTimer = new DispatcherTimer();
                        pageTurnTimer.Interval = new TimeSpan(0, 0, 0, 0, 2000);
                        pageTurnTimer.Tick += (ss, ee) => {
                            if (pageTurnTimer != null)
                                pageTurnTimer.Stop();
                            // The tick writes the backing field instead of the property, so it
                            // doesn't run the false branch again; it stops and drops the timer
                            // itself.
                            _isPageTurning = false;
                            pageTurnTimer = null;
                        };
                        pageTurnTimer.Start();
                    }
                }
                else
                {
                    if (pageTurnTimer != null)
                    {
                        pageTurnTimer.Stop();
                        pageTurnTimer = null;
                    }
                }
            }
        }

        
        //Flip特效需要增加的缩放比例
        public double scaleX = 1;
        public double scaleY = 1;
        /// <summary>
        /// Cached screen position of the book's top-left used to place Flash content. (0,0) or a
        /// NaN coordinate tells ReloadFlashSectionOrObjectOnWhiteboard to compute it again.
        /// </summary>
        public Point offset = new Point(0, 0);

        //PageFlipEffect
        public void ShowPageTurnEffect(bool isShow)
        {
            // Both borders must be set; otherwise the call does nothing. Showing places borderBook
            // one z-level above borderLeft so it covers the left side during the flip. Hiding
            // collapses it, makes borderLeft visible and drops the book one level below
            // borderLeft.
            if (borderBook != null && borderLeft != null)
            {
                if (isShow)
                {
                    Canvas.SetZIndex(borderBook, Canvas.GetZIndex(borderLeft) + 1);
                    borderBook.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    borderBook.Visibility = System.Windows.Visibility.Collapsed;
                    if (borderLeft != null)
                    {
                        borderLeft.Visibility = System.Windows.Visibility.Visible;
                    }
                    Canvas.SetZIndex(borderBook, Canvas.GetZIndex(borderLeft) - 1);
                }
            }
        }

        /// <summary>
        /// 设置书本数据
        /// </summary>
        public void SetData()
        {
            // The project is passed with an "as" cast, so a project that is not a
            // PresentationProject reaches flip.SetData as null.
            flip.SetData(project as PresentationProject);
        }

        #region ----- PlayMode -----
        /// <summary>
        /// Slice indices of the left and right pages shown on the previous sheet; -1 means none
        /// recorded yet. SectionDidHide updates them after each sheet change, and
        /// HideCurrentSection and SectionDidHide use them to send hide notifications.
        /// </summary>
        private int prevLeftPageIndex = -1;
        private int prevRightPageIndex = -1;

        /// <summary>
        /// Stops mediaElement and timer if they already exist when the constructor body runs,
        /// resets the global play state to None and starts in Auto mode.
        /// </summary>
        public DoublePagePlayControl()
        {
            if (mediaElement != null)
            {
                mediaElement.Stop();
            }
            PlayFunction.CalvaVo.StopMediaElements();
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
            PlayFunction.playState = PlayState.None;
            playMode = PlayMode.Auto;
        }

        /// <summary>
        /// 重载下个幻灯片
        /// </summary>
        public override void LoadNextProcedureSlice()
        {
            // Order matters here. Flash is stopped and cleared before pages move, so no Flash
            // content stays over a page that is leaving. LoadPageContent must run before anything
            // that reads currentProcedure, because it is what sets it. ReloadPageContent runs
            // before DisplayAnswer so that the hint flags DisplayAnswer sets are the final ones on
            // the visible pages.
            StopAllFlashObjects();
            //flash物件移到至白板上
            FlashSolution.ClearFlashObjects();
            // Without a book there is nothing to load into, so only the Flash cleanup above takes
            // effect.
            if (flip == null) return;
            LoadPageContent();
            SetSize();
            // JudgeMedia runs during playback; when not playing it runs only when
            // Config.ProjectVersion is "1". In both cases it needs a current procedure.
            if (PlayFunction.playState == PlayState.Playing)
            {
                if (currentProcedure != null)
                {
                    JudgeMedia();
                }
            }
            else
            {
                if (currentProcedure != null)
                {
                    if (Config.ProjectVersion == "1")
                    {
                        JudgeMedia();
                    }

                }                 
            }

            // The background volume follows the current page only, while foreground volume is
            // applied per page inside ReloadPageContent.
            BackgroundVolumeControl(currentProcedure);
            ReloadPageContent();
            DisplayAnswer();

            //toolbarSetttingsection
            if (PlayFunction.toolBarSetting != null)
            {
                // Only a GeneralProcedureSlice can report an exam-finish button; any other slice
                // type unlocks the toolbar by passing false.
                GeneralProcedureSlice tempPage = currentProcedure as GeneralProcedureSlice;
                if (tempPage != null)
                    PlayFunction.toolBarSetting.LockButtonWhenExamFinishPage(tempPage.IsContainExamFinishButton());
                else
                    PlayFunction.toolBarSetting.LockButtonWhenExamFinishPage(false);
            }
        }

        /// <summary>
        /// 顯示解答
        /// </summary>
        public override void DisplayAnswer()
        {
            // Applies the current hint switch to seven slices, from three before to three after
            // the current one. This covers both pages of the visible spread and those of the
            // neighbouring spreads the book keeps loaded. Indices outside the project are ignored
            // by the overload, so at slice 0 only slices 0 to 3 are touched.
            DisplayAnswer(project.CurrentSliceIndex, PlayFunction.AnswerHintSwitch);
            DisplayAnswer(project.CurrentSliceIndex + 1, PlayFunction.AnswerHintSwitch);
            DisplayAnswer(project.CurrentSliceIndex + 2, PlayFunction.AnswerHintSwitch);
            DisplayAnswer(project.CurrentSliceIndex + 3, PlayFunction.AnswerHintSwitch);
            DisplayAnswer(project.CurrentSliceIndex - 1, PlayFunction.AnswerHintSwitch);
            DisplayAnswer(project.CurrentSliceIndex - 2, PlayFunction.AnswerHintSwitch);
            DisplayAnswer(project.CurrentSliceIndex - 3, PlayFunction.AnswerHintSwitch);
        }
        /// <summary>
        /// 顯示解答
        /// </summary>
        /// <param name="sliceIndex"></param>
        public void DisplayAnswer(int sliceIndex, AnswerHint isShow)
        {
            IProcedureSlice procedure = null;
            // An out-of-range index returns before the slice is read, which is what lets
            // DisplayAnswer() pass indices up to three past either end.
            if (sliceIndex < 0 || sliceIndex > project.LastSliceIndex) return;
            procedure = project.ProcedureList.ProcedureSlice[sliceIndex];

            if (isShow == AnswerHint.Show)
            {
                if (procedure is KeyboardProcedureSlice)
                {
                    string id = null;
                    // In Show mode one or more correlation items is enough to set AnswerId; the
                    // Hidden branch below requires exactly one.
                    if (((KeyboardProcedureSlice)procedure).CorelationItems.Count >= 1)
                    {
                        id = ((KeyboardProcedureSlice)procedure).CorelationItems[0].Identifier;
                    }
                    procedure.AnswerId = id;
                    procedure.CanShowHandImage = true;
                    procedure.CanShowRectangle = false;
                    procedure.CanShowTextBox = true;
                    procedure.CanShowConnector = true;
                    procedure.CankeyInText = false;
                    procedure.CanShowTextHint = true;
                    procedure.CanShowAnswerHook = false;
                    procedure.CanShowColor = true;
                }
                else if (procedure is KnobProcedureSlice)
                {
                    
                    string id = null;
                    if (((KnobProcedureSlice)procedure).CorelationItems.Count >= 1)
                    {
                        id = ((KnobProcedureSlice)procedure).CorelationItems[0].Identifier;
                    }
                    procedure.AnswerId = id;
                    procedure.CanShowHandImage = true;
                    procedure.CanShowRectangle = false;
                    procedure.CanShowTextBox = true;
                    procedure.CanShowConnector = true;
                    procedure.CankeyInText = false;
                    procedure.CanShowTextHint = true;
                    procedure.CanShowAnswerHook = false;
                    procedure.CanShowColor = true;
                }
                else
                {
                    procedure.AnswerId = null;
                    procedure.CanShowHandImage = true;
                    procedure.CanShowRectangle = true;
                    procedure.CanShowTextBox = true;
                    procedure.CanShowConnector = true;
                    procedure.CankeyInText = false;
                    procedure.CanShowTextHint = true;
                    procedure.CanShowAnswerHook = false;
                    procedure.CanShowColor = true;
                }
            }
            else if (isShow == AnswerHint.Hidden)
            {
                
                if (procedure is KeyboardProcedureSlice)
                {
                    string id = null;
                    // In Hidden mode a keyboard slice gets an AnswerId only when it has exactly
                    // one correlation item. With zero or several items AnswerId becomes null.
                    // Keyboard slices keep text hint and colour visible even in Hidden mode.
                    if (((KeyboardProcedureSlice)procedure).CorelationItems.Count == 1)
                    {
                        id = ((KeyboardProcedureSlice)procedure).CorelationItems[0].Identifier;
                    }
                    procedure.AnswerId = id;
                    procedure.CanShowHandImage = false;
                    procedure.CanShowRectangle = false;
                    procedure.CanShowTextBox = true;
                    procedure.CanShowConnector = false;
                    procedure.CankeyInText = false;
                    procedure.CanShowTextHint = true;
                    procedure.CanShowAnswerHook = false;
                    procedure.CanShowColor = true;
                }
                else if (procedure is KnobProcedureSlice)
                {
                    // Hidden Knob slices, like other non-keyboard slices below, also turn off the
                    // text hint and colour. Only keyboard slices keep them in Hidden mode.
                    string id = null;
                    if (((KnobProcedureSlice)procedure).CorelationItems.Count == 1)
                    {
                        id = ((KnobProcedureSlice)procedure).CorelationItems[0].Identifier;
                    }
                    procedure.AnswerId = id;
                    procedure.CanShowHandImage = false;
                    procedure.CanShowRectangle = false;
                    procedure.CanShowTextBox = true;
                    procedure.CanShowConnector = false;
                    procedure.CankeyInText = false;
                    procedure.CanShowTextHint = false;
                    procedure.CanShowAnswerHook = false;
                    procedure.CanShowColor = false;
                }
                else
                {
                    // Default Hidden set for any slice that is neither Keyboard nor Knob: only the
                    // text box stays visible.
                    procedure.AnswerId = null;
                    procedure.CanShowHandImage = false;
                    procedure.CanShowRectangle = false;
                    procedure.CanShowTextBox = true;
                    procedure.CanShowConnector = false;
                    procedure.CankeyInText = false;
                    procedure.CanShowTextHint = false;
                    procedure.CanShowAnswerHook = false;                    
                    procedure.CanShowColor = false;
                }
            }
            // procedure is always assigned after the range check, so this test only matters if the
            // slice list itself holds a null entry.
            if (procedure != null)
            {
                procedure.ShowHints();
                procedure.ShowColor();
            }
        }
        /// <summary>
        /// 重载图文区
        /// </summary>
        private void ReloadPageContent()
        {

            // The Flash refresh is skipped in Safari mode; in that mode ProcedureSliceIndexChanged
            // reloads Flash on a timer instead.
            if (Config.ApplicationExecutingMode != SilverlightExecutingMode.Safari)
                PlayFunction.CalvaVo.FlashRefreshMethod(false);

            // Everything below reads project.CurrentSliceIndex and the slice list, so a disposed
            // control returns here after the Flash refresh.
            if (project == null) return;
            //播放流程片段后重新载入图文区
            if (currentProcedure != null)
            {
                // Entering a page with a FlashSection from one without saves the current layout, locks ratio and
                // layout changes, and forces Distortion. The saved value must be read before
                // DoublePageLayoutState is overwritten. The refresh runs before the layout is set,
                // and the resize runs after it.
                if(((DefaultMotherboard)currentProcedure.Motherboard).Children.OfType<FlashSection>().Any()){
                    // The layout is saved only while changes are still allowed. On a second Flash
                    // page in a row the flag is already false and DoublePageLayoutState is
                    // Distortion, so saving again would replace the user's original layout with
                    // Distortion.
                    if (PlayFunction.CanChangeRaioAndLayoutState)
                        PlayFunction.PreviousLayoutStateSetting = PlayFunction.DoublePageLayoutState;
                    PlayFunction.CanChangeRaioAndLayoutState = false;                 
                    Debug.WriteLine("[LayoutW22T1] FlashSection Founded");
                    PlayFunction.CalvaVo.btnRefresh_Click();//因為切換上一頁，下一頁目前沒有設定按下輔助功能後，ContentResiz會去設定板面大小，造成衝突所以畫面上會跑版，所以下列的統一設定畫面更新
                    PlayFunction.DoublePageLayoutState = LayoutState.Distortion;                                        
                    PlayFunction.CalvaVo.Content_Resized();

                }else
                {
                  
                    // A false flag here means the previously loaded page had a FlashSection, so
                    // the layout saved on entry is restored before the flag is re-enabled.
                    if(!PlayFunction.CanChangeRaioAndLayoutState){//如果上一頁有flash裡面的特別機制不能更改
                            Debug.WriteLine("[LayoutW22T1] Previouse FlashSection End, Back To Default Layoutstate");
                            PlayFunction.CalvaVo.btnRefresh_Click();
                            PlayFunction.DoublePageLayoutState = PlayFunction.PreviousLayoutStateSetting;
                            PlayFunction.CalvaVo.Content_Resized();

                        
                    }    
               
                    // Set on every non-Flash page so the next Flash page entered saves the layout
                    // again.
                    PlayFunction.CanChangeRaioAndLayoutState = true;

                }


                // Only the current page is set as the drawing target (isUseWhiteboard true); the
                // partner page below gets its delegates but not the whiteboard.
                DelegateMethod(currentProcedure);
                DelegateDrawingMethod(currentProcedure, true, true);
                ReloadVideoObjectOnWhiteboard(currentProcedure);
                // Cloud-backed pictures must be reloaded each time the page is shown. Only
                // PictureScrollObject and AdditionalFileObject children of an ImageSection are
                // reloaded; such objects placed directly on the motherboard are not.
                for (int i = 0; i < (currentProcedure.Motherboard as DefaultMotherboard).Children.Count; i++)
                {
                    var obj = (currentProcedure.Motherboard as DefaultMotherboard).Children[i];
                    if (obj is ImageSection)
                    {
                        var imageSection = obj as ImageSection;
                        for (int j = 0; j < imageSection.Children.Count; j++)
                        {
                            var obj2 = imageSection.Children[j];
                            
                            if (obj2 is PictureScrollObject) // cloud
                            {
                                (obj2 as PictureScrollObject).ReloadPicture();
                            }
                            if (obj2 is AdditionalFileObject)
                            {
                                (obj2 as AdditionalFileObject).ReloadPicture(); // cloud
                            }
                        }
                    }
                }
                ForegroundVolumeControl(currentProcedure);
                //切換大小視窗
                currentProcedure.Motherboard.ReScaling(PlayFunction.PlayControlProperty.MotherboardWidth, PlayFunction.PlayControlProperty.MotherboardHeight, 0);
            }
            //取得右方圖文區
            IProcedureSlice rightProcedure = null;
            // Partner-page rule used across this class: an odd current index pairs with the next
            // slice, an even one with the previous slice. For example, current 3 gives partner 4
            // and current 4 gives partner 3. When FirstSliceIndex is 0, current 0 has no partner
            // and only its own page is reloaded.
            int rightIndex = project.CurrentSliceIndex;
            if (project.CurrentSliceIndex % 2 == 1)//奇数
            {
                rightIndex++;
                if (rightIndex <= project.LastSliceIndex)
                {
                    rightProcedure = project.ProcedureList.ProcedureSlice[rightIndex];
                }
            }
            else
            {
                rightIndex--;
                if (rightIndex >= project.FirstSliceIndex)
                {
                    rightProcedure = project.ProcedureList.ProcedureSlice[rightIndex];
                }
            }

            //播放流程片段后重新载入图文区
            if (rightProcedure != null)
            {
                // The partner page gets delegates and scaling like the current page, but no
                // whiteboard target and no layout switching, since those follow the current page
                // only.
                DelegateMethod(rightProcedure);
                DelegateDrawingMethod(rightProcedure, true, false);
                ReloadVideoObjectOnWhiteboard(rightProcedure);
                // When called from LoadNextProcedureSlice, the partner lies within the ±3 range
                // that DisplayAnswer runs over afterwards, so these hint flags are replaced there.
                ReloadProcedureHint(rightProcedure);
                //切換大小視窗
                rightProcedure.Motherboard.ReScaling(PlayFunction.PlayControlProperty.MotherboardWidth, PlayFunction.PlayControlProperty.MotherboardHeight, 0);
                //右方音樂
                ForegroundVolumeControl(rightProcedure);
                for (int i = 0; i < (rightProcedure.Motherboard as DefaultMotherboard).Children.Count; i++)
                {
                    var obj = (rightProcedure.Motherboard as DefaultMotherboard).Children[i];
                    if (obj is ImageSection)
                    {
                        var imageSection = obj as ImageSection;
                        for (int j = 0; j < imageSection.Children.Count; j++)
                        {
                            var obj2 = imageSection.Children[j];

                            if (obj2 is PictureScrollObject) // cloud
                            {
                                (obj2 as PictureScrollObject).ReloadPicture();
                            }
                            if (obj2 is AdditionalFileObject)
                            {
                                (obj2 as AdditionalFileObject).ReloadPicture(); // cloud
                            }
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Sets partner-page hint flags based on play state. While playing, the hand image is shown
        /// on every slice type. Otherwise the hand image is off and non-keyboard slices show the
        /// rectangle instead. Keyboard slices get an AnswerId only with exactly one correlation
        /// item; all other types get null. A null slice is ignored.
        /// </summary>
        private void ReloadProcedureHint(IProcedureSlice Procedure)
        {
            if (PlayFunction.playState == PlayState.Playing)
            {
                if (Procedure != null)
                {
                    if (Procedure is KeyboardProcedureSlice)
                    {
                        string id = null;
                        if (((KeyboardProcedureSlice)Procedure).CorelationItems.Count == 1)
                        {
                            id = ((KeyboardProcedureSlice)Procedure).CorelationItems[0].Identifier;
                        }
                        Procedure.AnswerId = id;
                        Procedure.CanShowHandImage = true;
                        Procedure.CanShowRectangle = false;
                        Procedure.CanShowTextBox = true;
                        Procedure.CanShowConnector = true;
                        Procedure.CankeyInText = false;
                        Procedure.CanShowTextHint = true;
                        Procedure.CanShowAnswerHook = false;
                        Procedure.CanShowColor = true;
                    }
                    else
                    {
                        Procedure.AnswerId = null;
                        Procedure.CanShowHandImage = true;
                        Procedure.CanShowRectangle = false;
                        Procedure.CanShowTextBox = true;
                        Procedure.CanShowConnector = true;
                        Procedure.CankeyInText = false;
                        Procedure.CanShowTextHint = true;
                        Procedure.CanShowAnswerHook = false;
                        Procedure.CanShowColor = true;
                    }
                    Procedure.ShowHints();
                    Procedure.ShowColor();
                }
            }
            else
            {
                if (Procedure != null)
                {
                    if (Procedure is KeyboardProcedureSlice)
                    {
                        string id = null;
                        if (((KeyboardProcedureSlice)Procedure).CorelationItems.Count == 1)
                        {
                            id = ((KeyboardProcedureSlice)Procedure).CorelationItems[0].Identifier;
                        }
                        Procedure.AnswerId = id;
                        Procedure.CanShowHandImage = false;
                        Procedure.CanShowRectangle = false;
                        Procedure.CanShowTextBox = true;
                        Procedure.CanShowConnector = true;
                        Procedure.CankeyInText = false;
                        Procedure.CanShowTextHint = true;
                        Procedure.CanShowAnswerHook = false;
                        Procedure.CanShowColor = true;
                    }
                    else
                    {
                        Procedure.AnswerId = null;
                        Procedure.CanShowHandImage = false;
                        Procedure.CanShowRectangle = true;
                        Procedure.CanShowTextBox = true;
                        Procedure.CanShowConnector = true;
                        Procedure.CankeyInText = false;
                        Procedure.CanShowTextHint = true;
                        Procedure.CanShowAnswerHook = false;
                        Procedure.CanShowColor = true;
                    }
                    Procedure.ShowHints();
                    Procedure.ShowColor();
                }
            }
        }

        /// <summary>
        /// Works only on PresentationMotherboard pages; a slice whose motherboard is another type
        /// is skipped without error. The two flags choose whether to run Delegate and whether to
        /// make the page the drawing target.
        /// </summary>
        private void DelegateDrawingMethod(IProcedureSlice procedureSlice, bool isDelegate, bool isUseWhiteboard)
        {
            PresentationMotherboard tempProcedure = procedureSlice.Motherboard as PresentationMotherboard;
            if (tempProcedure != null)
            {
                if (isDelegate)
                {
                    tempProcedure.Delegate();
                }
                if (isUseWhiteboard)
                {
                    tempProcedure.CatchDrawingTarget();
                }
            }
        }

        /// <summary>
        /// 重载图文区影片物件
        /// </summary>
        /// <param name="procedureSlice"></param>
        private void ReloadVideoObjectOnWhiteboard(IProcedureSlice procedureSlice)
        {
            // Auto-play rule. While playing, only the slice whose SliceIdentifier equals the
            // current slice's identifier may start videos, so the partner page's auto-play videos
            // stay stopped. When not playing, every auto-play video on the given slice starts.
            bool canAutoPlay = true;
            string currentIdentifier = string.Empty;
            if (PlayFunction.playState == PlayState.Playing)
            {
                currentIdentifier = PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.CurrentProject.CurrentSliceIndex].SliceIdentifier;
                if (procedureSlice.SliceIdentifier == currentIdentifier)
                    canAutoPlay = true;
                else
                    canAutoPlay = false;
            }
            else
                canAutoPlay = true;
            // Checks two levels of the page: VideoObjects placed directly on the motherboard, and
            // VideoObjects inside ImageSections. Only the nested ones are loaded with LoadVideo
            // first; direct ones are assumed ready and only started.
            foreach (UIElement obj in (procedureSlice.Motherboard as DefaultMotherboard).Children)
            {
                VideoObject videoobject = obj as VideoObject;
                if (videoobject != null)
                {
                    // Each video gets its own 600 ms one-shot timer; the local is declared inside
                    // the loop, so each tick closure starts the right video.
                    if (videoobject.AutoPlay && canAutoPlay)
                    {
                        //這行會影響到後面的 play flash，所以要delay一下videoobject startplayvideo
                        DispatcherTimer myDispatcherTimer = new DispatcherTimer();
                        myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 600);
                        myDispatcherTimer.Tick += (ss, ee) =>
                        {
                            myDispatcherTimer.Stop();
                            videoobject.StartPlayVideo();
                        };
                        myDispatcherTimer.Start();
                    }
                }
                ImageSection imageSection = obj as ImageSection;
                if (imageSection != null)
                {
                    foreach (UIElement obj2 in imageSection.Children)
                    {
                        VideoObject videoObj = obj2 as VideoObject;
                        if (videoObj != null)
                        {
                            // Loading happens whether or not the video auto-plays, so a nested
                            // video is ready even when it must wait for the user.
                            videoObj.LoadVideo(false, "uri");
                            if (videoObj.AutoPlay && canAutoPlay)
                            {
                                
                                //這行會影響到後面的 play flash，所以要delay一下videoobject startplayvideo
                                DispatcherTimer myDispatcherTimer = new DispatcherTimer();
                                myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 600);
                                myDispatcherTimer.Tick += (ss, ee) =>
                                {
                                    myDispatcherTimer.Stop();
                                    videoObj.StartPlayVideo();
                                };
                                myDispatcherTimer.Start();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads full GIF images for each ImageSection on the slice at most once. The flag is set
        /// before LoadImageA, so later calls skip sections that have already started loading.
        /// </summary>
        private void ReloadImageSection(IProcedureSlice procedureSlice)
        {
            foreach (UIElement obj in (procedureSlice.Motherboard as DefaultMotherboard).Children)
            {
                ImageSection imagesection = obj as ImageSection;
                if (imagesection != null)
                {
                    Debug.WriteLine("ReloadImageSec "+project.CurrentSliceIndex.ToString() );
                    if (!imagesection.CanLoadGifCompletely){
                        imagesection.CanLoadGifCompletely = true;
                        imagesection.LoadImageA();
                    }
                }
            }
        }

        /// <summary>
        /// Reloads Flash for a slice picked by index, always with a new source (true). It does
        /// nothing unless the project is a DefaultProject. ProcedureSliceIndexChanged calls it on a
        /// delay after a page turn.
        /// </summary>
        public void ReloadFlashSectionOrObjectOnWhiteboard(int index){
            if (project != null)
                {
                    var project2 = project as DefaultProject;
                    if (project2 != null)
                    {
                        ReloadFlashSectionOrObjectOnWhiteboard(project2.ProcedureList.ProcedureSlice[index], true);
                    }
                }
        }

        /// <summary>
        /// 重新載入Flash元件
        /// </summary>
        public void ReloadFlashSectionOrObjectOnWhiteboard(IProcedureSlice procedureSlice, bool isSourceChanged)
        {
            // Clears any shown Flash first, then rebuilds Flash placement for one slice. A
            // FlashSection fills one half of the book. A FlashObject inside an ImageSection gets a
            // rectangle derived from its own position and size. Every placement targets Flash slot
            // 1. A null slice means the project's current procedure.
            if (project == null) return;
            FlashSolution.ClearFlash();
            if (procedureSlice == null)
            {
                procedureSlice = (project as DefaultProject).CurrentProcedure;
            }
            // Book origin on screen: canvas position, plus half the width or height lost to
            // scaling, plus FlipContentOffset. For example, Flip.Width 1000 with scaleX 0.8 adds
            // (1 − 0.8) × 1000 / 2 = 100 to the left edge.
            if (offset == new Point(0, 0) || double.IsNaN(offset.X) || double.IsNaN(offset.Y))
                offset = new Point(Canvas.GetLeft(Flip) + (1 - scaleX) * Flip.Width / 2 + FlipContentOffset.X, Canvas.GetTop(Flip) + (1 - scaleY) * Flip.Height / 2 + FlipContentOffset.Y);
            foreach (var obj1 in (procedureSlice.Motherboard as DefaultMotherboard).Children)
            {
                var flashsection = obj1 as FlashSection;
                if (flashsection != null)
                {
                    double offsetX = 0;
                    // Picks the half of the book from mode and parity. In LEFT mode an odd current
                    // index uses the left half (offsetX 0) and an even one the right half; other
                    // modes swap this. With width 1000 and scaleX 0.8 the right half starts 400 px
                    // in. The mode is compared case-insensitively here, while the switch
                    // statements elsewhere match the exact strings "left" and "right".
                    if ((project as DefaultProject).PageTurnMode.ToUpper() == "LEFT")
                        offsetX = project.CurrentSliceIndex % 2 == 1 ? 0 : Flip.Width / 2 * scaleX;
                    else
                        offsetX = project.CurrentSliceIndex % 2 == 1 ? Flip.Width / 2 * scaleX : 0;
                    // The FlashSection rectangle is half the scaled width by the full scaled
                    // height, placed 50 px below the book origin.
                    FlashSolution.SetFlashRectangle(1, Flip.Width / 2 * scaleX, Flip.Height * scaleY, offset.X + offsetX, offset.Y + 50);
                    if (isSourceChanged) FlashSolution.SetFlashSource(1, "Resource\\" + flashsection.SwfFileName);
                }
                var imageSection = obj1 as ImageSection;
                if (imageSection != null)
                {
                    foreach (var obj2 in imageSection.Children)
                    {
                        // An exact type comparison, so subclasses of FlashObject are not placed
                        // here.
                        if (obj2.GetType() == typeof(FlashObject))
                        {
                            var flashObj = obj2 as FlashObject;
                            Point p = new Point(flashObj.OBJ_X, flashObj.OBJ_Y);

                            // Maps the object's stored X/Y through the grandparent canvas's
                            // RenderTransform into board coordinates, then through the environment
                            // scale below.
                            p = ((flashObj.Parent as Canvas).Parent as Canvas).RenderTransform.Transform(p);    //板面坐标
                            Point point = PlayFunction.UILocation(PlayFunction.CalvaVo.CanvasBase, (flashObj.Parent as Canvas));
                            TransformGroup tfg = new TransformGroup();
                            ScaleTransform scaleTransform = new ScaleTransform()
                            {
                                CenterX = 0.5,
                                CenterY = 0.5,
                                ScaleX = PlayFunction.CalvaVo.EnvironmentSetting.ScaleX,
                                ScaleY = PlayFunction.CalvaVo.EnvironmentSetting.ScaleY
                            };
                            tfg.Children.Add(scaleTransform);

                            // Next, the parent canvas's location in the content grid and the
                            // header height are added, so the point lands in the page's window
                            // coordinates.
                            p = tfg.Transform(p);   //content偏移    //滚动条
                            Point pOffset = PlayFunction.UILocation(PlayFunction.CalvaVo.ConatinerOfContentGrid, (flashObj.Parent as Canvas));
                            // Used only when both coordinates of the canvas location are below
                            // 5000. Otherwise the point is placed from the book origin plus the
                            // half-page shift, using the slice's own index parity rather than the
                            // current index.
                            if (pOffset.X < 5000 && pOffset.Y < 5000)
                            {
                                p.X += pOffset.X;
                                p.Y += pOffset.Y + PlayFunction.CalvaVo.gridHeader.ActualHeight;
                            }
                            else
                            {
                                // gps comes from an "as" cast, so this path expects a
                                // GeneralProcedureSlice.
                                GeneralProcedureSlice gps = procedureSlice as GeneralProcedureSlice;
                                double offsetX = 0;
                                if ((project as DefaultProject).PageTurnMode.ToUpper() == "LEFT")
                                    offsetX = gps.SliceIndex % 2 == 1 ? 0 : Flip.Width / 2 * scaleX;
                                else
                                    offsetX = gps.SliceIndex % 2 == 1 ? Flip.Width / 2 * scaleX : 0;
                                p.X += offsetX + offset.X;
                                p.Y += offset.Y + PlayFunction.CalvaVo.gridHeader.ActualHeight;
                            }

                            // The size runs through the same board and scale transforms as the
                            // position, so it scales with the page.
                            Point p2 = new Point(flashObj.OBJ_W, flashObj.OBJ_H);
                            p2 = ((flashObj.Parent as Canvas).Parent as Canvas).RenderTransform.Transform(p2);  //板面坐标
                            p2 = tfg.Transform(p2); //content偏移

                            
                            // Width and height come first, then X and Y, matching the FlashSection
                            // call above.
                            FlashSolution.SetFlashRectangle(1, p2.X, p2.Y, p.X, p.Y);
                            if (isSourceChanged) FlashSolution.SetFlashSource(1, "Resource\\" + flashObj.FlashFileName);

                        }
                    }
                }
            }
        }
        /// <summary>
        /// 委派
        /// </summary>
        /// <param name="procedureSlice"></param>
        private void DelegateMethod(IProcedureSlice procedureSlice)
        {
            // Only SwitchProcedureSlice pages with at least one correlation item are hooked.
            // Unsubscribing before subscribing keeps a single ActionComplete handler on a page
            // that is reloaded many times.
            if (procedureSlice.CorelationItems.Count > 0)
            {
                // switch procedure
                if (procedureSlice is SwitchProcedureSlice)
                {
                    ((SwitchProcedureSlice)procedureSlice).ActionComplete -= new EventHandler(ProcedureActionComplete);
                    ((SwitchProcedureSlice)procedureSlice).ActionComplete += new EventHandler(ProcedureActionComplete);
                }
            }
        }
        /// <summary>
        /// 流程结束
        /// </summary>
        protected override void ProcedureActionComplete(object sender, EventArgs e)
        {
            if (PlayFunction.playState == PlayState.Playing)
            {

            }

            //跳頁功能
            if (sender is JumpRectangleObject)
            {
                // A jump rectangle's target is used only when it lies within 0 and LastSliceIndex;
                // other targets are ignored. Senders of other types do nothing here.
                int targetIndex = (sender as JumpRectangleObject).JumpToProcedureSliceIndex;
                if (targetIndex >= 0 && targetIndex <= project.LastSliceIndex)
                {
                    PlayFunction.CalvaVo.GoToPage(targetIndex);
                }
            }
        }

        private void LoadPageContent()
        {
            // Before any page moves, all playback is halted: the main media element (and its
            // source), CalvaVo's media elements, the base timer and video sections.
            if (flip == null) return;
            if (mediaElement != null)
            {
                mediaElement.Stop();
                mediaElement.Source = null;
            }
            PlayFunction.CalvaVo.StopMediaElements();
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
            //for PEF 1 slides with video in section.
            StopVideoSection();
            // Keeps CurrentSliceIndex in range. Running past the end snaps back to the last slice
            // and, while playing, stops playback, so auto-play ends on the final page. A negative
            // index becomes 0.
            if (project != null)
            {
                if (project.CurrentSliceIndex > project.LastSliceIndex)
                {
                    project.CurrentSliceIndex = project.LastSliceIndex;
                    if (PlayFunction.playState == PlayState.Playing)
                    {
                        PlayFunction.playState = PlayState.Stopped;
                        timer = null;
                        if (mediaElement != null)
                        {
                            mediaElement.Stop();
                        }
                        PlayFunction.CalvaVo.StopMediaElements();
                    }
                }
                if (project.CurrentSliceIndex < 0)
                {
                    project.CurrentSliceIndex = 0;
                }
            }


            // Only slices within 15 of the current one are visited. Pages farther away keep
            // whatever state earlier calls left them in.
            int i = 15;
            int iOffset = 0;
            int begin = project.CurrentSliceIndex - i, end = project.CurrentSliceIndex + i;
            if (begin < 0)
                begin = 0;
            if (end > project.LastSliceIndex)
                end = project.LastSliceIndex;


            for (int j = begin; j <= end; j++)
            {
                iOffset = project.CurrentSliceIndex - j;
                // Keeps three spreads in the book: the previous, current and next. Since iOffset
                // is current − j, an even current 4 keeps j 1 to 6 (spreads 1–2, 3–4, 5–6), and an
                // odd current 5 keeps j 3 to 8. Every other slice in the ±15 window is evicted
                // with isNull true.
                if (project.CurrentSliceIndex % 2 == 0)
                {
                    if (iOffset >= -2 && iOffset <= 3)//如果是前左到后左10页图文档，解除番页会出错
                    {
                        LoadPageContent(j, false);
                    }
                    else
                    {
                        LoadPageContent(j, true);
                    }
                }
                else
                {
                    if (iOffset >= -3 && iOffset <= 2)//如果是前左到后左10页图文档，解除番页会出错
                    {
                        LoadPageContent(j, false);
                    }
                    else
                    {
                        LoadPageContent(j, true);
                    }
                }
            }
            // The sheet-change handler is detached while the book is rebuilt and jumped, so any
            // sheet change raised by SetData or JumpTo_SelectedPage doesn't run
            // ProcedureSliceIndexChanged and rewrite CurrentSliceIndex. It is re-attached
            // afterwards.
            CombinePageChangedEvent(false);
            flip.book.SetData(flip);
            // Only the exact string "left" jumps to the slice index itself. Any other mode uses
            // the mirrored page LastSliceIndex − current; for example, last 9 and current 2 jump
            // to page 7.
            if ((project as DefaultProject).PageTurnMode == "left")
                flip.JumpTo_SelectedPage(project.CurrentSliceIndex);
            else
                flip.JumpTo_SelectedPage(project.LastSliceIndex - project.CurrentSliceIndex);
            CombinePageChangedEvent(true);
            // currentProcedure is taken from the project only after the index has been clamped and
            // the book jumped, so later steps see the page actually shown.
            currentProcedure = (project as DefaultProject).CurrentProcedure;
            SectionDidShow();
        }

        /// <summary>
        /// Moves one slice in or out of the book. With isNull false, the motherboard is made
        /// visible, stored in its flip.pages slot if that slot is empty, and has its media loaded
        /// once. With isNull true, it is parked at (−5000, −5000), its media is released, and if it
        /// held a book slot it goes back under CanvasLeft. Out-of-range indices and a missing book
        /// are ignored.
        /// </summary>
        private void LoadPageContent(int loadIndex,bool isNull)
        {
            if (flip == null) return;
            CalvaVo calvavo = PlayFunction.CalvaVo;
            IProcedureSlice pSlice = null;
            DefaultMotherboard pContent = null;
            if (loadIndex < 0 || loadIndex > project.LastSliceIndex) return;
            pSlice = project.ProcedureList.ProcedureSlice[loadIndex];
            pContent = pSlice.Motherboard as DefaultMotherboard;
            // A PageTurnMode other than "left" or "right" matches no case, so the slice is neither
            // loaded nor evicted.
            switch ((project as DefaultProject).PageTurnMode)
            {
                case "left":
                    #region //---------------顯示左邊圖文區---------------
                    if (!isNull)
                    {
                        pContent.Visibility = System.Windows.Visibility.Visible;
                        //若檔案不在BOOK 則存入
                        if (flip.pages[loadIndex] == null)
                        {
                            // A UI element can have only one parent. Parked motherboards live in
                            // CanvasLeft, so the page is removed from there before the book
                            // receives it.
                            if (pContent.Parent != null)
                            {
                                calvavo.CanvasLeft.Children.Remove(pContent);
                            }
                            flip.pages[loadIndex] = pContent;
                        }
                        // hasLoadMedia keeps LoadMedia from running twice on a page that stays
                        // inside the kept window.
                        if (!pContent.hasLoadMedia)
                        {
                            pContent.LoadMedia();
                        }
                    }
                    else
                    {
                        // Parking at −5000 keeps an evicted page out of view even if it stays
                        // attached somewhere.
                        pContent.SetValue(Canvas.LeftProperty, -5000.0);
                        pContent.SetValue(Canvas.TopProperty, -5000.0);
                        if (pContent.hasLoadMedia)
                        {
                            pContent.ReleaseMedia();
                        }
                        // flip.pages 是所有圖文區的motherboard pagecontent
                        if (flip.pages[loadIndex] != null)
                        {
                            flip.pages[loadIndex] = null;
                            if ((pContent.Parent as Canvas) != null)
                            {
                                (pContent.Parent as Canvas).Children.Remove(pContent);
                            }
                            // Re-parented to CanvasLeft only when the book slot was set and the
                            // removal above left the page without a parent. With
                            // Config.testLeftPage set, the page stays unparented.
                            if (pContent.Parent == null)
                            {
                                if(!Config.testLeftPage)
                                calvavo.CanvasLeft.Children.Add(pContent);
                            }
                        }
                        Debug.WriteLine("清除第 " + loadIndex + " 頁內容");
                    }
                    #endregion
                    break;
                // Same steps as "left", but the book slot is mirrored: slice i uses
                // flip.pages[LastSliceIndex − i]. For example, with LastSliceIndex 9, slice 2 uses
                // slot 7.
                case "right":
                    ////---------------顯示右邊圖文區---------------
                    if (!isNull)
                    {
                        pContent.Visibility = System.Windows.Visibility.Visible;
                        //若檔案不在BOOK 則存入
                        if (flip.pages[project.LastSliceIndex - loadIndex] == null)
                        {
                            if (pContent.Parent != null)
                            {
                                calvavo.CanvasLeft.Children.Remove(pContent);
                            }
                            flip.pages[project.LastSliceIndex - loadIndex] = pContent;
                        }
                        if (!pContent.hasLoadMedia)
                        {
                            pContent.LoadMedia();
                        }
                    }
                    else
                    {
                        pContent.SetValue(Canvas.LeftProperty, -5000.0);
                        pContent.SetValue(Canvas.TopProperty, -5000.0);
                        if (pContent.hasLoadMedia)
                        {
                            pContent.ReleaseMedia();
                        }
                        // flip.pages 是所有圖文區的motherboard pagecontent
                        if (flip.pages[project.LastSliceIndex - loadIndex] != null)
                        {
                            flip.pages[project.LastSliceIndex - loadIndex] = null;
                            if ((pContent.Parent as Canvas) != null)
                            {
                                (pContent.Parent as Canvas).Children.Remove(pContent);
                            }
                            if (pContent.Parent == null)
                            {
                                if(!Config.testLeftPage)
                                calvavo.CanvasLeft.Children.Add(pContent);
                            }
                        }
                        Debug.WriteLine("清除第 " + loadIndex + " 頁內容");
                    }
                    break;
            }
        }
        /// <summary>
        /// Restarts every PresentationVideoSection on the current slice from position zero with
        /// AutoPlay on, and listens to its state changes through
        /// Video_MediaElement1_CurrentStateChanged.
        /// </summary>
        protected override void PlayVideo()
        {
            int index = project.CurrentSliceIndex;
            IProcedureSlice procedureSlice = project.ProcedureList.ProcedureSlice[index];
            foreach (UIElement obj in (procedureSlice.Motherboard as PresentationMotherboard).Children)
            {
                PresentationVideoSection presentationVideoSection = obj as PresentationVideoSection;
                if (presentationVideoSection != null)
                {
                    presentationVideoSection.ObjMedia.AutoPlay = true;
                    presentationVideoSection.ObjMedia.Position = new TimeSpan(0);
                    presentationVideoSection.ObjMedia.Play();
                    presentationVideoSection.ObjMedia.CurrentStateChanged += new RoutedEventHandler(Video_MediaElement1_CurrentStateChanged);
                }
            }
        }
        /// <summary>
        /// Stops VideoObject and VideoObjectV2 items inside ImageSections of the current slice
        /// only. Videos placed directly on the motherboard and those on the partner page are not
        /// touched.
        /// </summary>
        public void stopVideoObject(){
                    IProcedureSlice procedureSlice = project.ProcedureList.ProcedureSlice[project.CurrentSliceIndex];
                    var motherboard = procedureSlice.Motherboard as DefaultMotherboard;
                    if (motherboard != null)
                    {
                        foreach (UIElement obj1 in motherboard.Children)
                        {
                            if (obj1 is ImageSection)
                            {
                                var imageSection = obj1 as ImageSection;
                                foreach (UIElement obj2 in imageSection.Children)
                                {
                                    if (obj2 is VideoObject)
                                    {
                                        (obj2 as VideoObject).Stop();
                                    }
                                    else if (obj2 is VideoObjectV2)
                                    {
                                            (obj2 as VideoObjectV2).Stop();
                                    }
                                }
                            }
                        }
                    }
        }


        /// <summary>
        /// Acts only while playing or when the project auto-plays background music. A
        /// GeneralProcedureSlice whose PlayBackgroundMusic is "1" turns music on, and any other
        /// value turns it off. Other slice types leave the music as it is.
        /// </summary>
        public void checkPlayBGMusicBySlice(){
            IProcedureSlice procedureSlice = project.ProcedureList.ProcedureSlice[project.CurrentSliceIndex];
            if (PlayFunction.playState == PlayState.Playing || (project as DefaultProject).AutoplayBackgroundMusic)
            {
                if (procedureSlice is GeneralProcedureSlice)
                {
                    GeneralProcedureSlice gps = procedureSlice as GeneralProcedureSlice;
                    if (gps.PlayBackgroundMusic == "1")
                    {
                        PlayFunction.PlayController.PlayBackgroundMusic(true);
                    }else
                    {
                        PlayFunction.PlayController.PlayBackgroundMusic(false);
                    }
                }
            }
        }
        /// <summary>
        /// 切換到下一頁
        /// </summary>
        public override void PlayNext()
        {
            // reset view manager's state
            base.PlayNext();

            // The base call resets the shared view state first; a step of one slice follows.
            PlayNext(1);
        }
        /// <summary>
        /// Advances by interval slices (1 while playing, 2 for a manual next). Within the current
        /// sheet the index changes directly. Across sheets a flip animation starts, and
        /// ProcedureSliceIndexChanged later sets the index from the new sheet. At the end, playback
        /// stops, or loops when Config.ProjectVersion is "1".
        /// </summary>
        private void PlayNext(int interval)
        {
            if (project == null) return;
            // At slice 0 any leftover turning flag is cleared, so the first turn is never blocked.
            if (project.CurrentSliceIndex == 0)
            {
                isPageTurning = false;
            }
            if (isPageTurning)
            {
                return;
            }
            // Overlays and videos of the spread being left are cleared before the index or book
            // changes.
            ClearSelectedItem();
            stopVideoObject();
            //秀圖文區資料
            int tempSliceIndex;
            bool leftIsNull;
            switch ((project as DefaultProject).PageTurnMode)
            {
                case "left":
                    tempSliceIndex = project.CurrentSliceIndex + interval;
                    if (project.CurrentSliceIndex < project.LastSliceIndex)
                    {
                        // The target is clamped to the last slice, so a two-slice step from the
                        // second-to-last slice lands on the last one.
                        if (tempSliceIndex > project.LastSliceIndex)
                        {
                            tempSliceIndex = project.LastSliceIndex;
                            isPageTurning = false;
                            //Not need to call book page turn animation if current page slice is last page 
                            //this can prevent from left page can't turn back with Edge on windows platform
                        }
                        // Sheet k shows slices 2k − 1 and 2k, so a target above 2k is on a later
                        // sheet and needs a flip. For example, on sheet 2 (slices 3 and 4),
                        // current 3: step 1 gives 4, which is not above 4, so the index changes
                        // directly; step 2 gives 5, so the book flips.
                        if (tempSliceIndex > flip.book.CurrentSheetIndex * 2)
                        {
                            isPageTurning = true;
                            flip.ToNextPage(PlayFunction.flipPageInterval);
                        }
                        else
                        {
                            // Same-sheet move: no animation, so the turning guard is cleared
                            // immediately.
                            project.CurrentSliceIndex = tempSliceIndex;
                            isPageTurning = false;
                        }
                    }
                    else
                    {
                        isPageTurning = false;
                        if (PlayFunction.playState == PlayState.Playing)
                        {
                            // With Config.ProjectVersion "1", auto-play loops back to slice 0 and
                            // sheet 0 instead of stopping.
                            if (Config.ProjectVersion == "1")
                            {
                                project.CurrentSliceIndex = 0;
                                flip.book.CurrentSheetIndex = 0;
                            }
                            else
                            {
                                // Stops every playback source and clears the background-music
                                // state, so the next Play starts fresh.
                                PlayFunction.playState = PlayState.Stopped;
                                mediaElement.Stop();
                                PlayFunction.CalvaVo.StopMediaElements();
                                StopVideoSection();

                                BgMusicMediaElement.Stop();
                                backgroupMusicState = false;
                                
                                if (timer != null)
                                {
                                    timer.Stop();
                                    timer = null;
                                }
                            }
                        }
                        // Reached whether or not playback was running, so the play/pause button
                        // image is switched whenever the toolbar is visible.
                        if (CalvaVo.ToolBar.Visibility == Visibility.Visible) //如果現在工具列是顯示的，那播放按鈕應為暫停按鈕時要改為播放鈕
                            CalvaVo.buttonImageControl.ChangeImage();
                    }
                    break;
                case "right":
                    tempSliceIndex = project.CurrentSliceIndex + interval;
                    // Right mode also stops when CalvaVo reports the target slice as unavailable.
                    leftIsNull = !PlayFunction.CalvaVo.IsThisSliceAvaliable(project, tempSliceIndex);
                    // Right mode counts sheets from the end. A target needs a flip when SliceCount
                    // − target is below twice the sheet index. For example, with 10 slices on
                    // sheet 4 (slices 1 and 2): target 2 gives 8, not below 8, so the index
                    // changes directly; target 3 gives 7, so the book flips with ToPrevPage,
                    // because later slices sit on earlier pages.
                    if (project.CurrentSliceIndex < project.LastSliceIndex && !leftIsNull)
                    {
                        if (tempSliceIndex > project.LastSliceIndex)
                        {
                            tempSliceIndex = project.LastSliceIndex;
                        }
                        if (project.SliceCount - tempSliceIndex < flip.book.CurrentSheetIndex * 2)
                        {
                            isPageTurning = true;
                            flip.ToPrevPage(PlayFunction.flipPageInterval);

                        }
                        else
                        {
                            // In right mode the turning flag is not touched on a same-sheet move;
                            // it stays at whatever value it had.
                            project.CurrentSliceIndex = tempSliceIndex;
                        }
                    }
                    else
                    {
                        // An unavailable target slice or the last slice ends playback here the
                        // same way as reaching the end.
                        isPageTurning = false;
                        if (PlayFunction.playState == PlayState.Playing)
                        {
                            PlayFunction.playState = PlayState.Stopped;
                            mediaElement.Stop();
                            PlayFunction.CalvaVo.StopMediaElements();
                            StopVideoSection();
                            BgMusicMediaElement.Stop();
                            backgroupMusicState = false;
                            if (timer != null)
                            {
                                timer.Stop();
                                timer = null;
                            }
                        }
                        if (CalvaVo.ToolBar.Visibility == Visibility.Visible) //如果現在工具列是顯示的，那播放按鈕應為暫停按鈕時要改為播放鈕
                            CalvaVo.buttonImageControl.ChangeImage();
                    }
                    break;
            }
            // Runs after every non-blocked step, including when a flip has only been started and
            // CurrentSliceIndex has not yet moved.
            PlayFunction.CalvaVo.checkPlayBGMusicBySlice();

        }
        /// <summary>
        /// 切换到上一页
        /// </summary>
        public override void PlayPrev()
        {
            // Unlike PlayNext, going back always animates whenever the current slice is past the
            // first one, even when the previous slice is on the same sheet. The base PlayPrev is
            // not called.
            if (isPageTurning)
            {
                return;
            }
            ClearSelectedItem();
            int tempSliceIndex;


            #region ----- left -----
            switch ((project as DefaultProject).PageTurnMode)
            {
                case "left":
                    tempSliceIndex = project.CurrentSliceIndex - 1;

                    // Left mode flips backward with ToPrevPage. At the first slice there is
                    // nothing to flip, so playback stops instead.
                    if (project.CurrentSliceIndex > project.FirstSliceIndex)
                    {
                        isPageTurning = true;
                        flip.ToPrevPage(PlayFunction.flipPageInterval);

                    }
                    else
                    {
                        isPageTurning = false;
                        if (PlayFunction.playState == PlayState.Playing)
                        {
                            PlayFunction.playState = PlayState.Stopped;
                            mediaElement.Stop();
                            PlayFunction.CalvaVo.StopMediaElements();
                            BgMusicMediaElement.Stop();
                            backgroupMusicState = false;
                            if (timer != null)
                            {
                                timer.Stop();
                                timer = null;
                            }
                        }
                    }
                    break;
                #endregion
                #region ----- right -----
                case "right":
                    tempSliceIndex = project.CurrentSliceIndex - 1;
                    // Right mode stores pages in reverse, so going back to an earlier slice means
                    // flipping forward with ToNextPage.
                    if (project.CurrentSliceIndex > project.FirstSliceIndex)
                    {
                        isPageTurning = true;
                        flip.ToNextPage(PlayFunction.flipPageInterval);

                    }
                    else
                    {
                        isPageTurning = false;
                        if (PlayFunction.playState == PlayState.Playing)
                        {
                            PlayFunction.playState = PlayState.Stopped;
                            mediaElement.Stop();
                            PlayFunction.CalvaVo.StopMediaElements();
                            BgMusicMediaElement.Stop();
                            backgroupMusicState = false;
                            if (timer != null)
                            {
                                timer.Stop();
                                timer = null;
                            }
                        }
                    }
                    break;
            }
            #endregion
        }
        
        /// <summary>
        /// Sends hide notifications to ImageSections on pages that were visible on the previous
        /// sheet but are no longer shown, then records the new sheet's page indices for the next
        /// comparison. A page still visible after the turn is not hidden.
        /// </summary>
        private void SectionDidHide()
        {
            if (project == null) return;
            // CalvaVo works out the sheet's left and right page indices from the sheet number;
            // SheetLeftPageIndex and SheetRightPageIndex are read after this call.
            int currentSheet = PlayFunction.CalvaVo.getSheetindex();
            PlayFunction.CalvaVo.sheetToIndex(currentSheet);
            DefaultMotherboard motherboard;
            if (prevLeftPageIndex != -1 && prevLeftPageIndex != PlayFunction.CalvaVo.SheetLeftPageIndex)
            {
                motherboard = project.ProcedureList.ProcedureSlice[prevLeftPageIndex].Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    for (int i = 0; i < motherboard.Children.Count; i++)
                    {
                        if (motherboard.Children[i] is ImageSection)
                        {
                            ImageSection imageSection = motherboard.Children[i] as ImageSection;
                            if (imageSection != null)
                                imageSection.SectionDidHide();
                        }
                    }
                }
            }

            if (prevRightPageIndex != -1 && prevRightPageIndex != PlayFunction.CalvaVo.SheetRightPageIndex)
            {
                motherboard = project.ProcedureList.ProcedureSlice[prevRightPageIndex].Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    for (int i = 0; i < motherboard.Children.Count; i++)
                    {
                        if (motherboard.Children[i] is ImageSection)
                        {
                            ImageSection imageSection = motherboard.Children[i] as ImageSection;
                            if (imageSection != null)
                                imageSection.SectionDidHide();
                        }
                    }
                }
            }
            // The stored values come from the sheet mapping just refreshed, so the next call
            // compares against the pages shown now.
            prevLeftPageIndex = PlayFunction.CalvaVo.SheetLeftPageIndex;
            prevRightPageIndex = PlayFunction.CalvaVo.SheetRightPageIndex;
        }

        /// <summary>
        /// Hides the ImageSections on both remembered pages without comparing them to the current
        /// sheet. Dispose uses it to hide whatever was last shown.
        /// </summary>
        private void HideCurrentSection()
        {
            if (project == null) return;
            DefaultMotherboard motherboard;
            if (prevLeftPageIndex != -1)
            {
                motherboard = project.ProcedureList.ProcedureSlice[prevLeftPageIndex].Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    for (int i = 0; i < motherboard.Children.Count; i++)
                    {
                        if (motherboard.Children[i] is ImageSection)
                        {
                            ImageSection imageSection = motherboard.Children[i] as ImageSection;
                            if (imageSection != null)
                                imageSection.SectionDidHide();
                        }
                    }
                }
            }
            if (prevRightPageIndex != -1)
            {
                motherboard = project.ProcedureList.ProcedureSlice[prevRightPageIndex].Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    for (int i = 0; i < motherboard.Children.Count; i++)
                    {
                        if (motherboard.Children[i] is ImageSection)
                        {
                            ImageSection imageSection = motherboard.Children[i] as ImageSection;
                            if (imageSection != null)
                                imageSection.SectionDidHide();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sends show notifications to ImageSections on the pages of the current sheet after the
        /// book has been loaded and jumped. It does not update prevLeftPageIndex or
        /// prevRightPageIndex; SectionDidHide does that.
        /// </summary>
        private void SectionDidShow()
        {
            int currentSheet = PlayFunction.CalvaVo.getSheetindex();
            PlayFunction.CalvaVo.sheetToIndex(currentSheet);
            DefaultMotherboard motherboard;
            if (PlayFunction.CalvaVo.SheetLeftPageIndex != -1)
            {
                motherboard = project.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.SheetLeftPageIndex].Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    for (int i = 0; i < motherboard.Children.Count; i++)
                    {
                        if (motherboard.Children[i] is ImageSection)
                        {
                            ImageSection imageSection = motherboard.Children[i] as ImageSection;
                            if (imageSection != null)
                                imageSection.SectionDidShow();
                        }
                    }
                }
            }

            if (PlayFunction.CalvaVo.SheetRightPageIndex != -1)
            {
                motherboard = project.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.SheetRightPageIndex].Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    for (int i = 0; i < motherboard.Children.Count; i++)
                    {
                        if (motherboard.Children[i] is ImageSection)
                        {
                            ImageSection imageSection = motherboard.Children[i] as ImageSection;
                            if (imageSection != null)
                                imageSection.SectionDidShow();
                        }
                    }
                }
            }
        }

        //flip page event
        private void ProcedureSliceIndexChanged(object sender, EventArgs e)
        {
            // Runs when the book reports a new sheet. It hides pages that left view, clears the
            // turning guard (which also stops its two-second timer), works out CurrentSliceIndex
            // from the sheet number, and schedules a Flash fix-up 500 ms later.
            SectionDidHide();
            if (flip != null)
            {
                int leftIndex = flip.book.CurrentSheetIndex;
                int LeftPageIndex = flip.LeftPageIndex;
                int rightPageIndex = flip.RightPageIndex;
                int currentSliceIndex = project.CurrentSliceIndex;
                int addInt = 0;
                isPageTurning = false;
                switch ((project as DefaultProject).PageTurnMode)
                {
                    case "left":
                        // An odd index is first rounded up to the even right page of its spread,
                        // so both pages of one sheet compare equal. For example, 3 becomes 4.
                        if (currentSliceIndex % 2 == 1)
                        {
                            currentSliceIndex++;    
                        }
                        // If the rounded index doesn't match the sheet's right page (2 × sheet),
                        // the index moves to the sheet's left page, 2 × sheet − 1, with a minimum
                        // of 0. For example, current 3 (rounded to 4) on sheet 3 differs by 2, so
                        // the index becomes 5. On sheet 2 it differs by 0, so it stays 3.
                        addInt = Math.Abs(leftIndex * 2 - currentSliceIndex);
                        if (addInt >= 1)
                        {
                            currentSliceIndex = leftIndex * 2 - 1;
                            if (currentSliceIndex < 0)
                            {
                                currentSliceIndex = 0;
                            }
                            project.CurrentSliceIndex = currentSliceIndex;
                        }
                        break;
                    case "right":
                        if (currentSliceIndex % 2 == 1)
                        {
                            currentSliceIndex++;
                        }
                        // Right mode uses mirrored sheets with integer division. For example, with
                        // 10 slices and current 1 (rounded to 2), (10 − 2) / 2 = 4. On sheet 3 the
                        // difference is 1, so the index becomes 10 − 6 − 1 = 3.
                        addInt = Math.Abs((project.SliceCount - currentSliceIndex) / 2 - leftIndex);
                        if (addInt >= 1)
                        {
                            currentSliceIndex = project.SliceCount - leftIndex * 2 - 1;
                            if (currentSliceIndex < 0)
                            {
                                currentSliceIndex = 0;
                            }
                            project.CurrentSliceIndex = currentSliceIndex;
                        }
                        break;
                }
            }
            // chrome , flash there & back, flash wrong index
            if (Config.ApplicationExecutingMode == SilverlightExecutingMode.Chrome)
            {
                // Each branch uses a one-shot 500 ms timer so Flash is handled after the flip has
                // settled. Chrome resumes the Flash held in slot 1, while Safari and all other
                // modes reload the current slice's Flash with a new source.
                DispatcherTimer dt;
                dt = new DispatcherTimer();
                dt.Interval = new TimeSpan(0, 0, 0, 0, 500);
                dt.Tick += (ss, ee) =>
                {
                    DispatcherTimer tempdt = ss as DispatcherTimer;
                    tempdt.Stop();
                    FlashSolution.TempStoppedFlashGo(1);
                };
                dt.Start();
            }
            else if (Config.ApplicationExecutingMode == SilverlightExecutingMode.Safari)
            {
                //for safari, reload flash
                DispatcherTimer dt;
                dt = new DispatcherTimer();
                dt.Interval = new TimeSpan(0, 0, 0, 0, 500);
                dt.Tick += (ss, ee) =>
                {
                    DispatcherTimer tempdt = ss as DispatcherTimer;
                    tempdt.Stop();
                    if (project != null)
                        ReloadFlashSectionOrObjectOnWhiteboard(project.CurrentSliceIndex);
                };
                dt.Start();
            }
            else
            {
                //IE,some times the flash content is wrong when flip book
                DispatcherTimer dt;
                dt = new DispatcherTimer();
                dt.Interval = new TimeSpan(0, 0, 0, 0, 500);
                dt.Tick += (ss, ee) =>
                {
                    DispatcherTimer tempdt = ss as DispatcherTimer;
                    tempdt.Stop();
                    if (project != null)
                        ReloadFlashSectionOrObjectOnWhiteboard(project.CurrentSliceIndex);
                };
                dt.Start();
            }
        }

        public override void SetSize()
        {
            // Lays out the book and the related overlays from the current play area in
            // PlayControlProperty. The screenshot view is always sized to it. The book is sized
            // only when both dimensions are positive.
            double width = PlayFunction.PlayControlProperty.PlayControlWidth;
            double height = PlayFunction.PlayControlProperty.PlayControlHeight;
            double x = PlayFunction.PlayControlProperty.PlayControlX;
            double y = PlayFunction.PlayControlProperty.PlayControlY;

            if (PlayFunction.CalvaVo.screenShotGridView != null)
            {
                PlayFunction.CalvaVo.screenShotGridView.Width = PlayFunction.PlayControlProperty.PlayControlWidth;
                PlayFunction.CalvaVo.screenShotGridView.Height = PlayFunction.PlayControlProperty.PlayControlHeight;
                PlayFunction.CalvaVo.screenShotGridView.thiswidth = PlayFunction.PlayControlProperty.PlayControlWidth;
                PlayFunction.CalvaVo.screenShotGridView.thisheight = PlayFunction.PlayControlProperty.PlayControlHeight;
                Canvas.SetLeft(PlayFunction.CalvaVo.screenShotGridView, x);
                Canvas.SetTop(PlayFunction.CalvaVo.screenShotGridView, y);
            };

            if (width > 0 && height > 0)
            {
                flip.Width = width; flip.Height = height;
                flip.SetValue(Canvas.LeftProperty, x);
                flip.SetValue(Canvas.TopProperty, y);
                flip.SetSize(width, height);
            }

            //For set the video element size when page change.
            if (!Config.UsingTransform)
            {
                // Without transforms, the media element is sized for the current slice. It
                // defaults to half the play width (one page) by the full height. A
                // PresentationVideoSection whose media has a width of zero or more overrides this;
                // if there are several, the last one wins.
                int videoindex = project.CurrentSliceIndex;
                double videoWidth = width / 2;
                double videoHeight = height;

                IProcedureSlice prodceduresilder = project.ProcedureList.ProcedureSlice[videoindex];
                foreach (UIElement obj in (prodceduresilder.Motherboard as PresentationMotherboard).Children)
                {
                    PresentationVideoSection presentationVideoSection = obj as PresentationVideoSection;
                    if (presentationVideoSection != null)
                    {
                        // An unset Width is NaN, and NaN >= 0 is false, so sections without an
                        // explicit size keep the default.
                        if (presentationVideoSection.ObjMedia.Width >= 0)
                        {
                            videoWidth = presentationVideoSection.ObjMedia.Width;
                            videoHeight = presentationVideoSection.ObjMedia.Height;
                        }
                    }
                }
                SetVideoElementSize(videoindex, videoWidth, videoHeight);
            }
            
        }

        //change visible range
        public void SetSliceIndex()
        {
            // Converts the book's page indices to slice indices; the book's indices are one higher
            // than slice indices. No left page means the first spread, which shows only slice 0.
            // No right page means the last spread, which shows only the last slice. If both are
            // negative, the second check overwrites the first.
            if (flip.LeftPageIndex < 0 || flip.RightPageIndex < 0)
            {
                if (flip.LeftPageIndex < 0)
                {
                    leftProcedureSliceIndex = -1;
                    rightProcedureSliceIndex = 0;
                    project.CurrentSliceIndex = 0;
                }
                if (flip.RightPageIndex < 0)
                {
                    leftProcedureSliceIndex = flip.LastSliceIndex;
                    rightProcedureSliceIndex = -1;
                    project.CurrentSliceIndex = flip.LastSliceIndex;
                }
            }
            else
            {
                // For example, book pages 4 and 5 give left slice 3 and right slice 4, and the
                // current index becomes the left slice, 3.
                leftProcedureSliceIndex = flip.LeftPageIndex - 1;
                rightProcedureSliceIndex = flip.RightPageIndex - 1;
                project.CurrentSliceIndex = leftProcedureSliceIndex;
            }
        }

        protected override void btnPrevPage_Click(object sender, RoutedEventArgs e)
        {
            prevPage();

        }

        /// <summary>
        /// Going back is allowed only when every page of the visible spread allows it. At slice 0
        /// the current page decides alone. At the last slice, an odd slice count means the last
        /// spread has two pages (last − 1 and last); for example, 5 slices pair as (0)(1,2)(3,4).
        /// An even count leaves the last slice alone, as in 6 slices: (0)(1,2)(3,4)(5).
        /// </summary>
        public bool prevpageEnable()
        {
            DefaultProject dd = PlayFunction.PlayController.Project as DefaultProject;
            IProcedureSlice currentProcedure;
            if (dd.CurrentSliceIndex == 0)
            {
                //slice is 0,leftPrevEnable 
                currentProcedure = (PlayFunction.PlayController.Project as DefaultProject).CurrentProcedure;
                prevenable = currentProcedure.EnablePrevPage;
            }
            else
            {
                if (dd.CurrentSliceIndex == dd.ProcedureList.ProcedureSlice.Count - 1)
                {
                    //slice is last one
                    if (dd.ProcedureList.ProcedureSlice.Count % 2 != 0)
                    {
                        //has two slice
                        IProcedureSlice dd1 = dd.ProcedureList.ProcedureSlice[dd.CurrentSliceIndex - 1];
                        IProcedureSlice dd2 = dd.ProcedureList.ProcedureSlice[dd.CurrentSliceIndex];
                        leftprevenable = dd1.EnablePrevPage;
                        rightprevenable = dd2.EnablePrevPage;
                        prevenable = leftprevenable && rightprevenable;
                    }
                    else
                    {
                        //has one slice
                        currentProcedure = (PlayFunction.PlayController.Project as DefaultProject).CurrentProcedure;
                        prevenable = currentProcedure.EnablePrevPage;
                    }
                }
                else
                {
                    //has two slice 
                    IProcedureSlice dd1 = dd.ProcedureList.ProcedureSlice[dd.CurrentSliceIndex];
                    // For any other index, the current slice and the one after it must both allow
                    // the move.
                    IProcedureSlice dd2 = dd.ProcedureList.ProcedureSlice[dd.CurrentSliceIndex + 1];
                    leftprevenable = dd1.EnablePrevPage;
                    rightprevenable = dd2.EnablePrevPage;
                    prevenable = leftprevenable && rightprevenable;
                }
            }

            return prevenable;
        }

        public void prevPage()
        {
            if (!prevpageEnable()) return;
            flip.book.OnBookPagesAnimationCompleted += (ss, ee) =>
            {

            };
            // Media and the base timer are stopped before PlayPrev, so nothing keeps playing over
            // the page being turned away.
            mediaElement.Stop();
            PlayFunction.CalvaVo.StopMediaElements();
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }

            PlayPrev();

        }
        protected override void btnNextPage_Click(object sender, RoutedEventArgs e)
        {
            nextPage();

        }

        /// <summary>
        /// Runs before a book slide. It closes overlays on the current page, stops all media and
        /// timers, and then stops every VideoObject and VideoObjectV2 inside ImageSections across
        /// all slices, not only the visible ones.
        /// </summary>
        public override void beforePageTurn()//Book updownslide
        {
            stopAndHide();//hide the paga and video object.

            mediaElement.Stop();
            PlayFunction.CalvaVo.StopMediaElements();

            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
            StopTimer();

            // Every slice's motherboard is treated as a DefaultMotherboard here.
            foreach (IProcedureSlice pl in project.ProcedureList.ProcedureSlice)
            {
                DefaultMotherboard defaultMotherboardPageContent = pl.Motherboard as DefaultMotherboard;

                foreach (UIElement uiElement in defaultMotherboardPageContent.Children)
                {

                    if (uiElement is ImageSection)
                    {
                        ImageSection ImageSectionObject = uiElement as ImageSection;
                        foreach (UIElement ImageSectionObjectElement in ImageSectionObject.Children)
                        {

                            if (ImageSectionObjectElement is VideoObject)
                            {

                                VideoObject VideoObjectCollection = ImageSectionObjectElement as VideoObject;
                                VideoObjectCollection.Stop();

                            }
                            else if (ImageSectionObjectElement is VideoObjectV2)
                            {
                                (ImageSectionObjectElement as VideoObjectV2).Stop();
                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs after a book slide finishes. It rechecks background music, resumes screenshot
        /// capture, runs one deferred sync package if present, and asks CalvaVo to send the
        /// show-screenshot sync message.
        /// </summary>
        public override void afterChangePage()//only for book slide
        {
            base.afterChangePage();

            PlayFunction.CalvaVo.checkPlayBGMusicBySlice();

            // for screenshot recover
            PlayFunction.CalvaVo.resumeScreenShot();

            // for SessionSynchronizer: The flash may get it's response while packing message so that it will never move forward.
            if (PlayFunction.CalvaVo.finalDelayToPerformPackage != null)
            {
                // The stored package is cleared before it runs, so any package deferred again
                // while it executes is kept for the next page change rather than erased.
                DataPackageFormat df2 = PlayFunction.CalvaVo.finalDelayToPerformPackage;
                PlayFunction.CalvaVo.finalDelayToPerformPackage = null;
                PlayFunction.CalvaVo.silverlightWirteLog("執行Delay 封包");
                PlayFunction.CalvaVo.ExecuteSingleCommand(df2);
            }

            // seed package while need to "show current page screenshot"
            PlayFunction.CalvaVo.sendScreenSyncMessageShowScreenshot();

        }
        /// <summary>
        /// Same spread rule as prevpageEnable, but reading EnableNextPage: every visible page must
        /// allow going forward.
        /// </summary>
        public bool nextpageEnable()
        {

            DefaultProject dd = PlayFunction.PlayController.Project as DefaultProject;
            IProcedureSlice currentProcedure;
            if (dd.CurrentSliceIndex == 0)
            {
                //slice is 0，leftnextenable
                currentProcedure = (PlayFunction.PlayController.Project as DefaultProject).CurrentProcedure;
                nextenable = currentProcedure.EnableNextPage;
            }
            else
            {
                if (dd.CurrentSliceIndex == dd.ProcedureList.ProcedureSlice.Count - 1)
                {
                    //slice is last one
                    if (dd.ProcedureList.ProcedureSlice.Count % 2 != 0)
                    {
                        //has two slice
                        IProcedureSlice dd1 = dd.ProcedureList.ProcedureSlice[dd.CurrentSliceIndex - 1];
                        IProcedureSlice dd2 = dd.ProcedureList.ProcedureSlice[dd.CurrentSliceIndex];
                        leftnextenable = dd1.EnableNextPage;
                        rightnextenable = dd2.EnableNextPage;
                        nextenable = leftnextenable && rightnextenable;
                    }
                    else
                    {
                        //has one slice
                        currentProcedure = (PlayFunction.PlayController.Project as DefaultProject).CurrentProcedure;
                        nextenable = currentProcedure.EnableNextPage;
                    }
                }
                else
                {
                    //has two slice 
                    IProcedureSlice dd1 = dd.ProcedureList.ProcedureSlice[dd.CurrentSliceIndex];
                    IProcedureSlice dd2 = dd.ProcedureList.ProcedureSlice[dd.CurrentSliceIndex + 1];
                    leftnextenable = dd1.EnableNextPage;
                    rightnextenable = dd2.EnableNextPage;
                    nextenable = leftnextenable && rightnextenable;
                }
            }
            return nextenable;
        }

        /// <summary>
        /// Checks permission, closes the current page's overlays, and stops media before stepping.
        /// During playback it moves one slice; a manual next moves two, which lands on the next
        /// spread and flips the book.
        /// </summary>
        public void nextPage()//Book left side
        {
            if (!nextpageEnable()) return;
            stopAndHide();
            mediaElement.Stop();
            PlayFunction.CalvaVo.StopMediaElements();
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }


            if (PlayFunction.playState == PlayState.Playing)
                PlayNext(1);
            else
                PlayNext(2);



        }
        /// <summary>
        /// Hides AdditionalFileObjects and stops and closes IntroductionObjects inside
        /// ImageSections of the current procedure only. currentProcedure must be set when this is
        /// called.
        /// </summary>
        private void stopAndHide()
        {

            IProcedureSlice procedureSlice = currentProcedure;
            DefaultMotherboard motherboard = procedureSlice.Motherboard as DefaultMotherboard;
            if (motherboard != null)
            {
                foreach (UIElement obj1 in motherboard.Children)
                {
                    if (obj1 is ImageSection)
                    {
                        //停止Image下的物件
                        var imageSection = obj1 as ImageSection;
                        foreach (UIElement obj2 in imageSection.Children)
                        {
                            AdditionalFileObject additionalFileObj = obj2 as AdditionalFileObject;
                            if (additionalFileObj != null)
                            {
                                additionalFileObj.Hidden();
                            }
                            IntroductionObject introductionObject = obj2 as IntroductionObject;
                            if (introductionObject != null)
                            {
                                introductionObject.StopMedia();
                                introductionObject.HideWindow();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores objects on both pages of the current sheet before the base class handles the
        /// slice change. An index of −1 on either side skips that page.
        /// </summary>
        protected override void ProjectSliceChanged(object sender, EventArgs e)
        {
            int currentSheet = PlayFunction.CalvaVo.getSheetindex();
            PlayFunction.CalvaVo.sheetToIndex(currentSheet);
            DefaultMotherboard motherboard;
            if (PlayFunction.CalvaVo.SheetLeftPageIndex != -1)
            {
                motherboard = project.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.SheetLeftPageIndex].Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    motherboard.RestoreObjects();
                }
            }
            if (PlayFunction.CalvaVo.SheetRightPageIndex != -1)
            {
                motherboard = project.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.SheetRightPageIndex].Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    motherboard.RestoreObjects();
                }
            }
            base.ProjectSliceChanged(sender, e);
        }

        /// <summary>
        /// Starts playback only when not already playing. It rechecks music, then reloads the
        /// current spread; with playState set to Playing, LoadNextProcedureSlice runs JudgeMedia
        /// for the current page.
        /// </summary>
        protected override void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            if (PlayFunction.playState != PlayState.Playing)
            {
                PlayFunction.playState = PlayState.Playing;
                PlayFunction.CalvaVo.checkPlayBGMusicBySlice();
                LoadNextProcedureSlice();
            }
        }
        //for memu command auto play
        public void Play()
        {

            // Same effect as the play button, except CalvaVo's music check runs before playState
            // is set to Playing.
            if (PlayFunction.playState != PlayState.Playing)
            {
                PlayFunction.CalvaVo.checkPlayBGMusicBySlice();
                PlayFunction.playState = PlayState.Playing;
                LoadNextProcedureSlice();
            }

        }

        /// <summary>
        /// Stops background music and all media and hides the media element; does nothing if
        /// already stopped.
        /// </summary>
        protected override void btnStop_Click(object sender, EventArgs e)
        {

            if (PlayFunction.playState != PlayState.Stopped)
            {
                PlayBackgroundMusic(false);
                PlayFunction.playState = PlayState.Stopped;
                mediaElement.Stop();
                mediaElement.Visibility = System.Windows.Visibility.Collapsed;
                PlayFunction.CalvaVo.StopMediaElements();

                if (timer != null)
                {
                    timer.Stop();
                    timer = null;
                }
            }

        }
        //for memu command stop play
        public void Stop()
        {
            // Unlike the stop button, CalvaVo's media elements are stopped and the current page's
            // overlays are closed even when already stopped. Background music is left alone when
            // Config.ProjectVersion is "1" or the project auto-plays music.
            PlayFunction.CalvaVo.StopMediaElements();
            stopAndHide();
            if (PlayFunction.playState != PlayState.Stopped)
            {
                if (Config.ProjectVersion != "1")
                {
                    if (!(project as DefaultProject).AutoplayBackgroundMusic)
                        PlayBackgroundMusic(false);
                }
                PlayFunction.playState = PlayState.Stopped;
                mediaElement.Stop();
                StopVideoSection();
                mediaElement.Visibility = System.Windows.Visibility.Collapsed;
                if (timer != null)
                {
                    timer.Stop();
                    timer = null;
                }
            }

        }



        /// <summary>
        /// Order matters. Every VideoObject on every slice, at both levels, is stopped while
        /// project is still set. HideCurrentSection needs the project, so it runs before project is
        /// cleared. The book's content is destroyed last, before the timer is stopped.
        /// </summary>
        public override void Dispose()
        {
            Disposing();

            mediaElement.CurrentStateChanged -= new RoutedEventHandler(MediaElement1_CurrentStateChanged);
            mediaElement = null;
            if (Config.ProjectVersion != "1")
            {
                BgMusicMediaElement = null;
                backgroupMusicState = false;
            }
            // Every slice's videos are stopped, not just the visible spread, because parked pages
            // can still hold playing media.
            foreach (IProcedureSlice pSlice in project.ProcedureList.ProcedureSlice)
            {
                DefaultMotherboard pMotherboard = pSlice.Motherboard as DefaultMotherboard;
                if (pMotherboard != null)
                {
                    foreach (UIElement uiElement in pMotherboard.Children)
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
                            foreach (UIElement cc in imageSection.Children)
                            {
                                VideoObject videoObject2 = cc as VideoObject;
                                if (videoObject2 != null)
                                {
                                    if (videoObject2.MediaObject != null)
                                    {
                                        if (videoObject2.MediaObject != null)
                                        {
                                            videoObject2.MediaObject.Stop();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            HideCurrentSection();

            project = null;

            currentProcedure = null;

            // The field is cleared directly instead of through the Flip setter, so the setter's
            // unsubscribe and collapse steps are not run here.
            if (flip != null)
            {
                flip.DistroyBookContent();
                flip = null;
            }

            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
        }

        /// <summary>
        /// Toggles between Auto and Manual; Auto() below does the same for menu commands.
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
        //auto play switch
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
        /// Applies foreground volume to both pages of the spread.
        /// </summary>
        protected override void SlFgVolumeControl_ValueChanged(object sender, EventArgs e)
        {
            VolumeControl();
        }

        /// <summary>
        /// Switches the volume display to whichever target, foreground or background, is not active
        /// now.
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

        /// <summary>
        /// Builds the list of visible slice indices and sends their added-note XML as page action
        /// 101, then restarts the screenshot timer. The screenshot timer restarts even when there
        /// is no PlayController and nothing is sent.
        /// </summary>
        public override void PageNoteObjectsUpdate()
        {
            List<int> PageIndexList = new List<int>();
            bool odd = Data.IsOdd(project.ProcedureList.ProcedureSlice.Count);
            // A single-slice project and slice 0 both report only [0]. At the last slice, an odd
            // count (per Data.IsOdd) reports last − 1 and last, and an even count reports just
            // last.
            if (project.ProcedureList.ProcedureSlice.Count == 1)
                PageIndexList.Add(0);
            else
            {
                if (project.CurrentSliceIndex == 0)
                {
                    PageIndexList.Add(0);
                }
                else if (project.CurrentSliceIndex == project.LastSliceIndex)
                {
                    if (odd)
                        PageIndexList.Add(project.LastSliceIndex - 1);
                    PageIndexList.Add(project.LastSliceIndex);
                }
                else
                {
                    // Inside the book, an odd current index pairs with the next slice and an even
                    // one with the previous. For example, current 5 gives [5, 6] and current 4
                    // gives [3, 4].
                    if (Data.IsOdd(project.CurrentSliceIndex))
                    {
                        PageIndexList.Add(project.CurrentSliceIndex);
                        PageIndexList.Add(project.CurrentSliceIndex + 1);
                    }
                    else
                    {
                        PageIndexList.Add(project.CurrentSliceIndex - 1);
                        PageIndexList.Add(project.CurrentSliceIndex);
                    }
                }
            }
            var x = NoteUtility.Instance.GetSpecifiedAddedNoteXML(PageIndexList);
            string CreateNoteMessage = x.ToString();

            // Errors while raising the event are logged and swallowed, so a failing note listener
            // doesn't break page updates.
            if (PlayFunction.PlayController != null)
            {
                try
                {
                    ArisePageActionEvent(101, CreateNoteMessage);
                    Utilities.Log("PageNoteObjectsUpdate:" + CreateNoteMessage);
                }
                catch (Exception e)
                {
                    Utilities.Log(e.Message + e.StackTrace);
                }
                
            }
            PlayFunction.CalvaVo.setScreenShotTimer();
        
        }

        /// <summary>
        /// An even slice index is a right-hand page, so the media element is shifted right by one
        /// motherboard width; an odd index stays at the play area's left edge. Size is applied only
        /// when both dimensions are positive, and the video is always stretched to fill.
        /// </summary>
        private void SetVideoElementSize(int index, double videoWidth, double videoHeight)
        {
            if (index % 2 == 0)
            {
                mediaElement.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.MotherboardWidth);
                mediaElement.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY);
            }
            else
            {
                mediaElement.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX);
                mediaElement.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY);
            }
            if (videoWidth > 0 && videoHeight > 0)
            {
                mediaElement.Width = videoWidth;
                mediaElement.Height = videoHeight;
            }
            mediaElement.Stretch = Stretch.Fill;
        }
        #region ---- WhiteBoard Function / Record file ----
        /// <summary>
        /// After confirmation, deletes whiteboard objects on the current page and on its partner
        /// page. The partner follows the same odd/even pairing as ReloadPageContent; Cancel deletes
        /// nothing.
        /// </summary>
        private void DeleteAllWhiteboardObjects(object sender, EventArgs e)
        {
            if (MessageBox.Show(eBook.Resources.Localization.ConfirmDeleteAll
                , eBook.Resources.Localization.ConfirmBeforeDelete, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                Canvas Motherboard;
                if (currentProcedure != null)
                {
                    Motherboard = currentProcedure.Motherboard as Canvas;
                    PlayFunction.DeleteAllWhiteboardObjects(Motherboard);
                }
                //右方
                IProcedureSlice rightController = null;
                // Partner pairing: an odd index takes the next slice and an even one the previous,
                // so current 0 has no partner when FirstSliceIndex is 0.
                int rightIndex = project.CurrentSliceIndex;
                if (project.CurrentSliceIndex % 2 == 1)//奇数  
                {
                    rightIndex++;
                    if (rightIndex <= project.LastSliceIndex)
                    {
                        rightController = project.ProcedureList.ProcedureSlice[rightIndex];
                    }
                }
                else
                {
                    rightIndex--;
                    if (rightIndex >= project.FirstSliceIndex)
                    {
                        rightController = project.ProcedureList.ProcedureSlice[rightIndex];
                    }
                }
                if (rightController != null)
                {
                    Canvas rightMotherboard = rightController.Motherboard as Canvas;
                    PlayFunction.DeleteAllWhiteboardObjects(rightMotherboard);
                }
            }
        }



        /// <summary>
        /// Public form of the event handler above, with the same confirmation and the same two-page
        /// deletion.
        /// </summary>
        public void DeleteAllWhiteboardObjects()
        {
            if (MessageBox.Show(eBook.Resources.Localization.ConfirmDeleteAll
                , eBook.Resources.Localization.ConfirmBeforeDelete, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                Canvas Motherboard;
                if (currentProcedure != null)
                {
                    Motherboard = currentProcedure.Motherboard as Canvas;
                    PlayFunction.DeleteAllWhiteboardObjects(Motherboard);
                }
                //右方
                IProcedureSlice rightController = null;
                int rightIndex = project.CurrentSliceIndex;
                if (project.CurrentSliceIndex % 2 == 1)//奇数  
                {
                    rightIndex++;
                    if (rightIndex <= project.LastSliceIndex)
                    {
                        rightController = project.ProcedureList.ProcedureSlice[rightIndex];
                    }
                }
                else
                {
                    rightIndex--;
                    if (rightIndex >= project.FirstSliceIndex)
                    {
                        rightController = project.ProcedureList.ProcedureSlice[rightIndex];
                    }
                }
                if (rightController != null)
                {
                    Canvas rightMotherboard = rightController.Motherboard as Canvas;
                    PlayFunction.DeleteAllWhiteboardObjects(rightMotherboard);
                }
            }
        }

        /// <summary>
        /// Looks up the current and partner motherboards. Its lasting effect is to end any drawing
        /// mode and return the screen to object selection.
        /// </summary>
        private void DeleteSelectedWhiteboardObject(object sender, EventArgs e)
        {
            Canvas Motherboard;
            if (currentProcedure != null)
            {
                Motherboard = currentProcedure.Motherboard as Canvas;
            }
            //右方
            IProcedureSlice rightController = null;
            int rightIndex = project.CurrentSliceIndex;
            if (project.CurrentSliceIndex % 2 == 1)//奇数  
            {
                rightIndex++;
                if (rightIndex <= project.LastSliceIndex)
                {
                    rightController = project.ProcedureList.ProcedureSlice[rightIndex];
                }
            }
            else
            {
                rightIndex--;
                if (rightIndex >= project.FirstSliceIndex)
                {
                    rightController = project.ProcedureList.ProcedureSlice[rightIndex];
                }
            }
            if (rightController != null)
            {
                Canvas rightMotherboard = rightController.Motherboard as Canvas;
            }
            PlayFunction.DrawingType = DrawingType.None;
            //清除選取的物件
            PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
        }
        /// <summary>
        /// Clear Selected Whiteboard Object
        /// </summary>
        private void ClearSelectedItem()
        {
            if (project == null) return;
            Canvas Motherboard;
            if (currentProcedure != null)
            {
                Motherboard = currentProcedure.Motherboard as Canvas;
            }
            //右方
            IProcedureSlice rightController = null;
            int rightIndex = project.CurrentSliceIndex;
            if (project.CurrentSliceIndex % 2 == 1)//奇数  
            {
                rightIndex++;
                if (rightIndex <= project.LastSliceIndex)
                {
                    rightController = project.ProcedureList.ProcedureSlice[rightIndex];
                }
            }
            else
            {
                rightIndex--;
                if (rightIndex >= project.FirstSliceIndex)
                {
                    rightController = project.ProcedureList.ProcedureSlice[rightIndex];
                }
            }
            if (rightController != null)
            {
                Canvas rightMotherboard = rightController.Motherboard as Canvas;
            }
        }
        #endregion

        /// <summary>
        /// Foreground volume is set for the current page and then for its partner, using the
        /// odd/even pairing. When there is no partner, null is passed.
        /// </summary>
        private void VolumeControl()
        {
            ForegroundVolumeControl(currentProcedure);
            IProcedureSlice procedureSlice = null;
            int index;
            if (project.CurrentSliceIndex % 2 == 1)
            {
                index = project.CurrentSliceIndex + 1;
                if (index <= project.LastSliceIndex)
                {
                    procedureSlice = project.ProcedureList.ProcedureSlice[index];
                }
            }
            else
            {
                index = project.CurrentSliceIndex - 1;
                if (index >= project.FirstSliceIndex)
                {
                    procedureSlice = project.ProcedureList.ProcedureSlice[index];
                }
            }
            ForegroundVolumeControl(procedureSlice);
        }

        /// <summary>
        /// false removes the sheet-change subscription and true adds one. Each true call adds
        /// another subscription, so calls should alternate, as they do around the book rebuild in
        /// LoadPageContent.
        /// </summary>
        public void CombinePageChangedEvent(bool isDo)
        {
            if (!isDo)
            {
                PlayFunction.OnBookSheetIndexChanged -= new EventHandler(ProcedureSliceIndexChanged);
            }
            else
            {
                PlayFunction.OnBookSheetIndexChanged += new EventHandler(ProcedureSliceIndexChanged);
            }
        }

        /// <summary>
        /// Frees pages far from the current slice. Any slice five or more away is detached from its
        /// parent, moved to CanvasBase and has its media released, and then the book's layout is
        /// refreshed.
        /// </summary>
        public void ReleaseMemory()
        {
            int pOffet;

            for (int i = 0; i < PlayFunction.PlayController.Project.SliceCount; i++)
            {
                Canvas ContentItem = PlayFunction.PlayController.Project.ProcedureList.ProcedureSlice[i].Motherboard as Canvas;
                // For example, with current 10, slices 0 to 5 and 15 onward are released and
                // slices 6 to 14 stay.
                pOffet = Math.Abs(project.CurrentSliceIndex - i);
                if (pOffet >= 5)
                {
                    if (ContentItem.Parent != null)
                    {
                        (ContentItem.Parent as Canvas).Children.Remove(ContentItem);
                    }
                    // After the removal above the parent is normally null, so the page goes to
                    // CanvasBase. The else branch only runs if it is still attached there.
                    if (ContentItem.Parent != PlayFunction.CalvaVo.CanvasBase)
                    {
                        PlayFunction.CalvaVo.CanvasBase.Children.Add(ContentItem);
                    }
                    else
                    {
                        (ContentItem.Parent as Canvas).Children.Remove(ContentItem);
                    }
                    (ContentItem as DefaultMotherboard).ReleaseMedia();
                }

            }

            flip.book.UpdateLayout();

        }


        /// <summary>
        /// Sets up the off-screen home for every page. Each motherboard is parked at −5000, and an
        /// unparented one is added to CanvasLeft unless Config.testLeftPage is set. Then all pages
        /// are collapsed until LoadPageContent makes the ones in the book visible again.
        /// </summary>
        public void AddMotherboardIntoCanvas()
        {
            int i = 0;
            CalvaVo calvavo = PlayFunction.CalvaVo;
            foreach (IProcedureSlice item in project.ProcedureList.ProcedureSlice)
            {
                
                DefaultMotherboard ContentItem = item.Motherboard as DefaultMotherboard;
               
                if (ContentItem != null)
                {
                    ContentItem.SetValue(Canvas.LeftProperty, -5000.0);//丟出顯示廣告的區域，故意讓flip書包起來
                    ContentItem.SetValue(Canvas.TopProperty, -5000.0);
                    // Media is handled only for pages that had no parent. Such a page gets media
                    // only if it is the current slice, and any other slice has loaded media
                    // released. Already-parented pages keep their media state.
                    if (ContentItem.Parent == null)
                    {
                        if (!Config.testLeftPage)
                            calvavo.CanvasLeft.Children.Add(ContentItem);
                        ContentItem.Visibility = System.Windows.Visibility.Visible;
                        if (i != project.CurrentSliceIndex)
                        {
                            if (ContentItem.hasLoadMedia)
                            {
                                ContentItem.ReleaseMedia();
                            }
                        }
                        else
                        {
                            if (!ContentItem.hasLoadMedia)
                            {
                                ContentItem.LoadMedia();
                            }

                        }
                    }
                    // Collapsed whether or not the page was just added.
                    ContentItem.Visibility = System.Windows.Visibility.Collapsed;

                }
                i++;
            }
        }

        /// <summary>
        /// Public entry that records the current step as complete.
        /// </summary>
        public void ForcingAddRecordOfCompleteStep()
        {
            CompleteThisStep();
        }

        /// <summary>
        /// Records a completed step only in Practice mode or while the operation state is
        /// Operacting. The step name is the plain text of the current procedure's description, and
        /// the step ID is the current slice index.
        /// </summary>
        protected void CompleteThisStep()
        {
            if (PlayFunction.OpMode == OperationMode.Practice || PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
            {
                SingletonOperationRecorder.Instance.SingleStepRecordInRecodring.stepArgsInSlice = new StepArgsOfEachSlice() { stepName = currentProcedure.Description.ExtractPlainTextFromRTBXAML() };
                SingletonOperationRecorder.Instance.SingleStepRecordInRecodring.stepID = project.CurrentSliceIndex;
                SingletonOperationRecorder.Instance.StepComplete();
            }
        }
        #endregion
    }
}
