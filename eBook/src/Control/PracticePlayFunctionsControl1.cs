/*
 * Runs single-page practice playback: timer ticks, loading each step (slice) onto the whiteboard,
 * reacting when the learner completes a step, and turning pages directly or through a flip
 * animation. LoadNextProcedureSlice is the hub: it switches the layout ratio for Flash pages,
 * releases media on distant slices, rebuilds the page, wires ActionComplete to
 * ProcedureActionComplete and schedules auto-play videos. Timer_Tick, JudgeProcedureAction and
 * ProcedureActionComplete all lead into PlayNext or a direct change of CurrentSliceIndex. State is
 * shared through inherited fields such as project, currentProcedure, timer, flip and
 * isPageTurning, and through static PlayFunction and Config settings.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using eBook.Model;
using eBook.Model.Object;
using eBook.Utility;
using System.Windows.Threading;
namespace eBook.Control
{
    /// <summary>
    /// 播放功能控制項 — PracticePlayFunctionsControl1
    /// 繼承自 SinglePagePlayControlBase，實作單頁模式下的播放邏輯。
    /// 主要功能包含：
    /// - 頁面資源載入與釋放（含 FlashSection、Multimedia）
    /// - 練習頁面的作答判斷與結果顯示
    /// - 影片與內容物件的自動播放控制
    /// </summary>
    public class PracticePlayFunctionsControl1 : SinglePagePlayControlBase
    {
        /// <summary>
        /// Gates the Flash layout-ratio switching in LoadNextProcedureSlice. It starts true and
        /// nothing in this class changes it, so that check runs on every practice-mode load.
        /// </summary>
        private bool isEnableSaveChangeLayoutState = true;

        /// <summary>
        /// 建構子
        /// </summary>
        public PracticePlayFunctionsControl1()
        {

        }

        /// <summary>
        /// 停止播放 — 停止拖曳拼圖物件並呼叫基底類別的停止方法
        /// </summary>
        public void Stop()
        {
            // Only drag-drop puzzle steps have their pictures made non-draggable before the base
            // stop runs; every other step kind goes straight to base.Stop.
            if ((currentProcedure as MouseDragDropProcedureSlice) != null)
                ((MouseDragDropProcedureSlice)currentProcedure).MakePictureSlidDisable();

            base.Stop();
        }


        /// <summary>
        /// 計時器事件處理 — 練習模式的核心邏輯。
        /// 在每個計時週期結束後判斷是否需要播放下一步或等待使用者作答。
        /// 處理流程：
        /// 1. 檢查是否已到最後一頁
        /// 2. 根據步驟的倒數設定（或預設 2 秒）等待
        /// 3. 判斷當前步驟是否需要使用者操作（有關聯項目時）
        /// 4. 如果不需要操作，自動進入下一步
        /// </summary>
        public override void Timer_Tick(object sender, EventArgs e)
        {
            // Wait in milliseconds that must pass since startTime before the step counts as
            // finished.
            int timeSpan = 0;
            // Without a project there is no current step to time, so the tick does nothing.
            if (project == null)
            {
                return;
            }
            else
            {
                // 非最後一頁時，取步驟設定的倒數秒數
                if (project.CurrentSliceIndex <= project.LastSliceIndex)
                {
                    // Example: IntervalSeconds 4 gives 4000 ms. IntervalSeconds 8 on a practice
                    // step with two correlation items is cut to 3000 ms. The same 8 seconds on a
                    // step with no correlation items stays 8000 ms.
                    IProcedureSlice p = ((DefaultProject)project).CurrentProcedure;
                    timeSpan = p.IntervalSeconds * 1000;

                    // 練習模式下，若倒數大於等於 5 秒且該步驟有關聯項目（等待操作），則只等 3 秒
                    if (PlayFunction.OpMode == OperationMode.Practice && p.IntervalSeconds >= 5 && ((DefaultProject)project).CurrentProcedure.CorelationItems.Count > 0)
                        timeSpan = 3000;
                }
                else
                {
                    // 最後一頁預設等待 2 秒
                    timeSpan = 2000;
                }

                // 計算已經過的時間（單位：毫秒）
                double interval = DateTime.Now.Subtract(startTime).TotalMilliseconds;

                // 判斷是否已過等待時間
                if (interval > timeSpan)
                {
                    // 停止當前計時器
                    if (timer != null)
                    {
                        // The timer is stopped and not restarted in this method, so the branch
                        // below runs at most once per wait.
                        timer.Stop();
                    }

                    // 若正在播放，檢查該步驟是否需要使用者作答
                    if (PlayFunction.playState == PlayState.Playing)
                    {
                        // While playing, the step either waits for the learner through
                        // ActionComplete or advances on its own. JudgeProcedureAction decides
                        // which.
                        JudgeProcedureAction();
                    }
                    else
                    {
                        // 自動播放模式下，若步驟沒有練習題按鈕則自動進入下一步
                        if (playMode == PlayMode.Auto)
                        {
                            // Steps that are not GeneralProcedureSlice, or that carry an
                            // exam-finish button, stay on the page so the learner can finish them
                            // by hand.
                            GeneralProcedureSlice general = currentProcedure as GeneralProcedureSlice;
                            if (general != null)
                                if (!general.IsContainExamFinishButton())
                                    PlayNext();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 載入下一個步驟的內容。
        /// 練習模式下會額外處理以下邏輯：
        /// - FlashSection 偵測與版面比例調整
        /// - 非目前頁面資源的釋放（保留前後各 2 頁）
        /// - Flash 物件的清理與重新配置
        /// - 作答按鈕狀態與提示顯示
        /// - 影片自動播放控制
        /// </summary>
        public override void LoadNextProcedureSlice()
        {
            // 允許使用者作答（練習模式專用）
            CanUserReaction = true;
            // currentProcedure is read from the static PlayFunction.PlayController project, not
            // from the project field, and before the project null check below. Every later step of
            // this method works on this value.
            currentProcedure = ((DefaultProject)PlayFunction.PlayController.Project).CurrentProcedure;

            // Layout switching sits before the project null check, so it still runs when the rest
            // of the load is skipped.
            if (PlayFunction.OpMode == OperationMode.Practice)
            {
                // 練習模式且允許變更版面比例時，偵測是否需要因 FlashSection 調整比例
                if (isEnableSaveChangeLayoutState)
                {
                    // Only direct children of the motherboard are checked. A FlashSection nested
                    // inside another element does not trigger the ratio change.
                    if (((DefaultMotherboard)currentProcedure.Motherboard).Children.OfType<FlashSection>().Any())
                    {
                        // 若偵測到 FlashSection，切換為 Flash 專用比例
                        if (!PlayFunction.isRatioChanged)
                        {
                            // isRatioChanged limits the switch to once per run of consecutive
                            // Flash pages. The layout in use is saved to
                            // PreviousLayoutStateSetting only on the first Flash page, so a second
                            // Flash page in a row cannot overwrite it with the Flash ratio.
                            PlayFunction.isRatioChanged = true;
                            PlayFunction.PreviousLayoutStateSetting = PlayFunction.SinglePageLayoutState;
                            // User changes to ratio and layout stay disabled while Flash content
                            // is shown. The non-Flash branch sets this back to true.
                            PlayFunction.CanChangeRaioAndLayoutState = false;
                            System.Diagnostics.Debug.WriteLine("[MelberoW22T1] FlashSection Founded");
                            // Refresh runs before the new layout state is assigned and
                            // Content_Resized runs after it, so the view is rebuilt with
                            // Config.FlashRatioStyle.
                            PlayFunction.CalvaVo.btnRefresh_Click();
                            PlayFunction.SinglePageLayoutState = Config.FlashRatioStyle;
                            PlayFunction.CalvaVo.Content_Resized();
                        }
                    }
                    else
                    {
                        // 若前一頁為 FlashSection、目前頁面無 FlashSection，還原回預設比例
                        if (PlayFunction.isRatioChanged)
                        {
                            // Leaving a run of Flash pages restores the layout saved on its first
                            // page, then resizes the content to it.
                            PlayFunction.isRatioChanged = false;
                            System.Diagnostics.Debug.WriteLine("[MelberoW22T1] Previouse FlashSection End, Back To Default Layoutstate");
                            PlayFunction.CalvaVo.btnRefresh_Click();
                            PlayFunction.SinglePageLayoutState = PlayFunction.PreviousLayoutStateSetting;
                            PlayFunction.CalvaVo.Content_Resized();
                        }
                        // Set on every non-Flash page, whether or not a ratio was restored just
                        // above.
                        PlayFunction.CanChangeRaioAndLayoutState = true;
                    }
                }
            }

            if (project == null)
            {
                return;
            }
            else
            {
                // Videos on every slice are stopped before the new page is built, so media from
                // the page being left does not keep playing.
                StopAllMediaInProcedureSlices();

                // 釋放非目前頁面的 MultiMedia，只保留前後各 2 頁以節省記憶體
                int distance = 0;
                // Example: with CurrentSliceIndex 5, slices 3 to 7 (distance 0 to 2) keep their
                // media. Slices 0 to 2, and 8 up to LastSliceIndex inclusive, are released if they
                // had loaded media.
                for (int i = 0; i <= project.LastSliceIndex; i++)
                {
                    distance = Math.Abs(project.CurrentSliceIndex - i);
                    if (distance >= 3)
                    {
                        // hasLoadMedia skips slices whose media was never loaded, so ReleaseMedia
                        // is called only where there is something to free.
                        if (((DefaultMotherboard)project.ProcedureList.ProcedureSlice[i].Motherboard).hasLoadMedia)
                        {
                            ((DefaultMotherboard)project.ProcedureList.ProcedureSlice[i].Motherboard).ReleaseMedia();
                        }
                    }
                }

                // 停止並清除上一頁的 Flash 物件
                StopAllFlashObjects();
                // Order matters here. Old Flash objects are stopped and cleared first.
                // LoadPageContent then builds the new page. Flash, FlashSection and sprite objects
                // are reloaded for currentProcedure last.
                FlashSolution.ClearFlashObjects();
                // 把準備要跳下一頁的內容準備好
                LoadPageContent();
                // 重新載入 FlashSection/Flash 與 Bitmap Sprite 物件
                ReloadFlashSectionOrObjectOnWhiteboard(currentProcedure, true);

                // Answer handling, timer start and button visibility apply only while playing.
                // When not playing, only knob steps are touched, and their hints are hidden.
                if (PlayFunction.playState == PlayState.Playing)
                {
                    // 操作模式（Operating）下隱藏作答結果，讓使用者自行作答
                    if (Config.SelectedLaunchMode == LaunchMode.Operating) PlayFunction.AnswerHintSwitch = AnswerHint.Hidden;

                    // 註冊作答完成委託
                    DelegateMethod();
                    // 開始前置計時，並檢查是否有影片需要播放
                    JudgeMedia();

                    // 顯示目前步驟的輸入對話框
                    GeneralProcedureSlice general = (GeneralProcedureSlice)currentProcedure;
                    // The input dialog is shown after JudgeMedia has either loaded media or
                    // started the wait timer.
                    general.ShowInputDialog();

                    // 若步驟有關聯項目（需要使用者操作），操作模式下隱藏翻頁按鈕；否則顯示
                    if (((GeneralProcedureSlice)currentProcedure).CorelationItems.Count > 0)
                    {
                        // A step that needs an answer hides Next and Prev only in Operating mode.
                        // In other modes the buttons keep whatever visibility they already had.
                        if (Config.SelectedLaunchMode == LaunchMode.Operating)
                        {
                            LockButton(false);
                        }
                    }
                    else
                    {
                        // A step without correlation items shows the page buttons again, undoing a
                        // hide left by an earlier step.
                        LockButton(true);
                    }

                    // 若為互動題（Interactive），啟動文字輸入框的焦點設定
                    if (currentProcedure is InteractiveProcedureSlice)
                    {
                        ((InteractiveProcedureSlice)currentProcedure).SetTextBoxFocusMethod();
                    }
                }
                else if (currentProcedure is KnobProcedureSlice)
                {
                    ((KnobProcedureSlice)currentProcedure).ShowHints(false);
                }

                // 處理拖曳拼圖步驟（MouseDragDropProcedureSlice）的拼圖動態化
                if (currentProcedure is MouseDragDropProcedureSlice)
                {
                    if (PlayFunction.playState == PlayState.Playing)
                    {
                        // The flag returned by MakePictureSlidable is copied onto the
                        // motherboard's DraggingWithPictureObject. This happens only while
                        // playing.
                        bool isSlidable = ((MouseDragDropProcedureSlice)currentProcedure).MakePictureSlidable();
                        DefaultMotherboard defm = currentProcedure.Motherboard as DefaultMotherboard;
                        defm.DraggingWithPictureObject = isSlidable;
                    }
                }

                // 处理背景音乐
                BackgroundVolumeControl(currentProcedure);
                // 前景声音 Effect 的控制
                ForegroundVolumeControl(currentProcedure);

                // 移除並重新掛上滑鼠放開事件處理，確保只有一個 handler
                ((PracticeMotherboard)((DefaultProject)project).CurrentProcedure.Motherboard).CombineMouseUpEvent(false);
                ((PracticeMotherboard)((DefaultProject)project).CurrentProcedure.Motherboard).CombineMouseUpEvent(true);

                System.Diagnostics.Debug.WriteLine("LoadNextProcedureSlice, 頁碼: " + project.CurrentSliceIndex + ", Child: " + canvasLeft.Children.Count);

                // Copy lists are cleared after the page content and handlers are in place and
                // before answers are displayed.
                resetCopyObject();

                // DisplayAnswer reads the AnswerHintSwitch set above, so in Operating mode while
                // playing the hints start hidden.
                DisplayAnswer();

                // 影片輸出有時會有問題，所以其它東西 Load 好，再呼叫影片播放
                foreach (UIElement element in ((Canvas)currentProcedure.Motherboard).Children)
                {
                    // Only videos that are direct children of the motherboard, or one level inside
                    // an ImageSection, are scheduled. Deeper nesting is not searched.
                    VideoObject videoObjdect = element as VideoObject;
                    if (videoObjdect != null)
                    {
                        if (videoObjdect.AutoPlay)
                        {
                            // 延遲 600 毫秒後自動播放影片
                            DispatcherTimer myDispatcherTimer = new DispatcherTimer();
                            // Each auto-play video gets its own timer. The Tick handler stops that
                            // timer before starting the video, so the video starts once, about 600
                            // ms after this load.
                            myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 600);
                            myDispatcherTimer.Tick += (ss, ee) => { myDispatcherTimer.Stop(); videoObjdect.StartPlayVideo(); };
                            myDispatcherTimer.Start();
                        }
                    }

                    ImageSection imageSection = element as ImageSection;
                    if (imageSection != null)
                    {
                        for (int index = 0; index < imageSection.Children.Count; index++)
                        {
                            // Same one-shot 600 ms scheduling for auto-play videos placed inside
                            // an ImageSection.
                            VideoObject videoObj = imageSection.Children[index] as VideoObject;
                            if (videoObj != null)
                            {
                                if (videoObj.AutoPlay)
                                {
                                    // 延遲 600 毫秒後自動播放影片
                                    DispatcherTimer myDispatcherTimer = new DispatcherTimer();
                                    myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 600);
                                    myDispatcherTimer.Tick += (ss, ee) => { myDispatcherTimer.Stop(); videoObj.StartPlayVideo(); };
                                    myDispatcherTimer.Start();
                                }
                            }
                        }
                    }
                }

                // 作答情形 Button 顯示
                if (PlayFunction.toolBarSetting != null)
                {
                    // A page holding an exam-finish button calls
                    // LockButtonWhenExamFinishPage(true). Every other page, including steps that
                    // are not GeneralProcedureSlice, passes false.
                    GeneralProcedureSlice general = currentProcedure as GeneralProcedureSlice;

                    if (general != null)
                        PlayFunction.toolBarSetting.LockButtonWhenExamFinishPage(general.IsContainExamFinishButton());
                    else
                        PlayFunction.toolBarSetting.LockButtonWhenExamFinishPage(false);

                    // IsPracticeModeReady is set only when a toolbar setting exists.
                    PlayFunction.IsPracticeModeReady = true;
                }

                // 依目前作答狀態還原各物件在 Group 中的顯示/隱藏狀態
                if (PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
                {
                    // While operating, the current slice's group visibility is restored from its
                    // saved state. After finishing, the same restore runs and then the answers are
                    // shown on top of it.
                    project.ProcedureList.ProcedureSlice[project.CurrentSliceIndex].RestoreItemsStateInGroup();
                }
                else if (PlayFunction.OperactionState == PlayFunction.OperactionStates.Finish)
                {
                    project.ProcedureList.ProcedureSlice[project.CurrentSliceIndex].RestoreItemsStateInGroup();
                    project.ProcedureList.ProcedureSlice[project.CurrentSliceIndex].ShowAnswer();
                }
            }
        }

        /// <summary>
        /// 播放前清理 — 重置所有拼圖物件的連動狀態（可移動狀態與連動物件）。
        /// </summary>
        public void CleaningBeforePlay()
        {
            // Walks every slice, not only the current one, so puzzles on pages visited earlier are
            // reset as well. The project field must be set before calling.
            for (int i = 0; i <= project.LastSliceIndex; i++)
            {
                IProcedureSlice p = project.ProcedureList.ProcedureSlice[i];
                System.Diagnostics.Debug.WriteLine("@@ " + p.GetType());
                // 重置拼圖狀態：退出可移動狀態並取消所有連動物件的狀態
                if (p is MouseDragDropProcedureSlice)
                {
                    MouseDragDropProcedureSlice mpccSlice = p as MouseDragDropProcedureSlice;
                    // Pictures are restored first, then the acted state is cleared.
                    mpccSlice.ResotreAllSlidablePicture();
                    mpccSlice.ClearAllActed();                    
                }     
            }
        }

        /// <summary>
        /// 開始播放 — 播放前先呼叫 CleaningBeforePlay() 清理作答狀態，再呼叫基底類別的 Play()。
        /// </summary>
        public void Play()
        {
            // Cleanup runs before base.Play, so the first page loaded starts with reset puzzles.
            CleaningBeforePlay();

            base.Play();
        }

        /// <summary>
        /// 重置複製物件列表 — 從目前步驟的母板中取得拼圖物件或一般步驟物件，清空其複製清單。
        /// </summary>
        public void resetCopyObject()
        {
            DefaultProject project = null;
            // This local hides the project field and reads CalvaVo.practiceProject, which need not
            // be the project being played.
            project = CalvaVo.practiceProject as DefaultProject;
            // Does nothing when there is no practice project or no current step.
            if (project != null && project.CurrentProcedure != null)
            {

                // Drag-drop is tested first. Because of the else-if, a step matching both types is
                // reset only as a drag-drop step.
                if (project.CurrentProcedure as MouseDragDropProcedureSlice != null)
                {
                    (project.CurrentProcedure as MouseDragDropProcedureSlice).ResetCopyObjectList();
                }
                else if (project.CurrentProcedure as GeneralProcedureSlice != null)
                    (project.CurrentProcedure as GeneralProcedureSlice).ResetCopyObjectList();
            }

        }

        /// <summary>
        /// 顯示或隱藏題目答案。根據 PlayFunction.AnswerHintSwitch 狀態，
        /// 開啟或關閉各物件的答案顯示旗標，並更新物件的視覺呈現。
        /// </summary>
        public override void DisplayAnswer()
        {
            // 顯示答案模式：開啟所有物件的答案顯示狀態
            if (PlayFunction.AnswerHintSwitch == AnswerHint.Show)
            {
                // Show mode turns on rectangle, text box, connector and colour hints. Flags it
                // does not set, such as the hand image or the text hint, keep their current
                // values.
                currentProcedure.CanShowRectangle = true;
                currentProcedure.CanShowTextBox = true;
                currentProcedure.CanShowConnector = true;
                currentProcedure.CanShowColor = true;

                currentProcedure.ShowHints();
                currentProcedure.ShowColor();

            }
            else // 隱藏答案模式：關閉所有物件的答案顯示提示
            {
                // Hide mode clears the selected answer and turns the hints off, but keeps text
                // boxes visible and text entry on, so the learner can still type an answer.
                currentProcedure.AnswerId = null;
                currentProcedure.CanShowHandImage = false;
                currentProcedure.CanShowRectangle = false;
                currentProcedure.CanShowTextBox = true;
                currentProcedure.CanShowConnector = false;
                currentProcedure.CankeyInText = true;
                currentProcedure.CanShowTextHint = false;
                currentProcedure.CanShowAnswerHook = false;
                currentProcedure.CanShowColor = false;

                // Hints and colours are redrawn in both modes so the new flags show at once.
                currentProcedure.ShowHints();
                currentProcedure.ShowColor();

            }
        }

        /// <summary>
        /// 顯示或隱藏工具列上的上一頁、下一頁按鈕。
        /// </summary>
        private void LockButton(bool p)
        {
            // Only NextPageButton and PrevPageButton, matched by exact runtime type, are changed.
            // true makes them visible and false collapses them. toolBarSetting must be set before
            // this is called.
            foreach (eBook.Buttons.ButtonBase b in PlayFunction.toolBarSetting.Buttons)
            {
                if (b.GetType() == typeof(Buttons.NextPageButton) || b.GetType() == typeof(Buttons.PrevPageButton))
                    b.Button.Visibility = (p == true ? Visibility.Visible : Visibility.Collapsed);
            }
        }

        /// <summary>
        /// 註冊目前步驟的作答完成委託 — 將 ProcedureActionComplete 事件掛上目前步驟。
        /// </summary>
        private void DelegateMethod()
        {
            // A finish button counts as answerable even with no correlation items, so its press
            // reaches ProcedureActionComplete.
            bool isContianFinishButton = false;

            GeneralProcedureSlice general = currentProcedure as GeneralProcedureSlice;
            if (general != null)
                isContianFinishButton = general.IsContainExamFinishButton();

            // 若目前步驟含有練習題按鈕或作答物件，註冊完成事件以便使用者作答後處理
            if (currentProcedure.CorelationItems.Count > 0 || isContianFinishButton)
            {
                // Each -= before += removes an earlier subscription of the same handler, so
                // loading a page again does not make ProcedureActionComplete run twice for one
                // action.
                if (currentProcedure is GeneralProcedureSlice)
                {
                    // 先移除再加入，避免重複掛事件
                    ((GeneralProcedureSlice)currentProcedure).ActionComplete -= new EventHandler(ProcedureActionComplete);
                    ((GeneralProcedureSlice)currentProcedure).ActionComplete += new EventHandler(ProcedureActionComplete);
                }
                if (currentProcedure is InteractiveProcedureSlice)
                {
                    ((InteractiveProcedureSlice)currentProcedure).ActionComplete -= new EventHandler(ProcedureActionComplete);
                    ((InteractiveProcedureSlice)currentProcedure).ActionComplete += new EventHandler(ProcedureActionComplete);
                }
                if (currentProcedure is KeyboardProcedureSlice)
                {
                    ((KeyboardProcedureSlice)currentProcedure).ActionComplete -= new EventHandler(ProcedureActionComplete);
                    ((KeyboardProcedureSlice)currentProcedure).ActionComplete += new EventHandler(ProcedureActionComplete);
                }               
            }
            else // 無作答物件時的處理
            {
                // An interactive step is wired even with no correlation items and no finish
                // button.
                if (currentProcedure is InteractiveProcedureSlice)
                {
                    // 互動題步驟即使無物件也需要註冊事件
                    ((InteractiveProcedureSlice)currentProcedure).ActionComplete -= new EventHandler(ProcedureActionComplete);
                    ((InteractiveProcedureSlice)currentProcedure).ActionComplete += new EventHandler(ProcedureActionComplete);                                   
                }
            }
        }

        /// <summary>
        /// 判斷媒體播放 — 嘗試載入媒體，若無媒體則啟動前置倒數計時；互動題步驟則直接進入等待操作狀態。
        /// </summary>
        protected override void JudgeMedia()
        {
            // The wait timer starts only when LoadMedia returns false and the step is not
            // interactive. Interactive steps never start it here and rely on ActionComplete to
            // move on.
            if (!LoadMedia() && !(currentProcedure is InteractiveProcedureSlice))
            {
                BeginTimer();
            }
        }

        /// <summary>
        /// 判斷目前步驟是否需要等待使用者作答。
        /// - 若目前步驟有關聯項目（作答物件），掛上 ActionComplete 事件等待操作。
        /// - 若為互動題（Interactive）步驟且有關聯項目，掛上 ActionComplete 事件。
        /// - 若為鍵盤題（Keyboard）步驟且有關聯項目，掛上 ActionComplete 事件。
        /// - 否則自動播放模式下直接進入下一步。
        /// </summary>
        private void JudgeProcedureAction()
        {
            // Called from Timer_Tick once the wait has passed while playing.
            IProcedureSlice p = ((DefaultProject)project).CurrentProcedure;

            // Repeats the subscription made in DelegateMethod. The remove-then-add pattern keeps
            // it to one handler even though both places run for the same step.
            if (p.CorelationItems.Count > 0)
            {
                if (p is GeneralProcedureSlice)
                {
                    ((GeneralProcedureSlice)p).ActionComplete -= new EventHandler(ProcedureActionComplete);
                    ((GeneralProcedureSlice)p).ActionComplete += new EventHandler(ProcedureActionComplete);
                }
                if (p is InteractiveProcedureSlice)
                {
                    ((InteractiveProcedureSlice)p).ActionComplete -= new EventHandler(ProcedureActionComplete);
                    ((InteractiveProcedureSlice)p).ActionComplete += new EventHandler(ProcedureActionComplete);
                }
                if (p is KeyboardProcedureSlice)
                {
                    ((KeyboardProcedureSlice)p).ActionComplete -= new EventHandler(ProcedureActionComplete);
                    ((KeyboardProcedureSlice)p).ActionComplete += new EventHandler(ProcedureActionComplete);
                }

            }
            else
            {
                // 自動播放模式下且無按鈕時直接進入下一步
                if (playMode == PlayMode.Auto)
                {
                    // Auto mode advances only from a GeneralProcedureSlice without an exam-finish
                    // button. Otherwise the page is left for the user.
                    GeneralProcedureSlice general = p as GeneralProcedureSlice;
                    if (general != null)
                        if (!general.IsContainExamFinishButton())
                            PlayNext();
                }
            }
        }

        /// <summary>
        /// 作答完成事件處理（練習模式專用）。
        /// 根據觸發來源（跳頁按鈕、互動觸控、練習完成按鈕）執行對應操作：
        /// - JumpRectangleObject：跳轉到指定頁面
        /// - InteractiveTouchRectangleObject / ExamFinishRectangleObject：延遲後進入下一步；
        ///   已是最後一頁且無作答動作時顯示完成訊息並停止播放
        /// </summary>
        protected override void ProcedureActionComplete(object sender, EventArgs e)
        {
            // Reads project before the guard below, so project must still be set when an action
            // completes.
            System.Diagnostics.Debug.WriteLine("ProcedureActionComplete, index: " + project.CurrentSliceIndex);

            // Ignored when not playing or when the book is in exam mode, so exam answers do not
            // turn pages through this handler.
            if (PlayFunction.playState != PlayState.Playing || BookInfoList.BookInfo.ExamInfo.IsExam)
            {
                return;
            }

            if (sender is JumpRectangleObject)
            {
                // A negative JumpToProcedureSliceIndex means no target and nothing happens. For a
                // valid target, the current page's mouse-up handling is removed before
                // CurrentSliceIndex changes.
                int i = ((JumpRectangleObject)sender).JumpToProcedureSliceIndex;
                if (i >= 0)
                {
                    ((PracticeMotherboard)((DefaultProject)project).CurrentProcedure.Motherboard).CombineMouseUpEvent(false);
                    project.CurrentSliceIndex = i;
                }
            }
            else if (sender is InteractiveTouchRectangleObject || sender is ExamFinishRectangleObject)
            {
                ((PracticeMotherboard)((DefaultProject)project).CurrentProcedure.Motherboard).CombineMouseUpEvent(false);
                // Before the last page, drag-drop steps hand the sender to delayIntervalSeconda;
                // an ExamFinishRectangleObject sender arrives there as null from the as cast.
                // Other steps call delayIntervalSecond(null).
                if (project.CurrentSliceIndex < project.LastSliceIndex)
                {
                    if (((DefaultProject)project).CurrentProcedure is MouseDragDropProcedureSlice)
                    {
                        InteractiveTouchRectangleObject obj = sender as InteractiveTouchRectangleObject;
                        delayIntervalSeconda(obj);
                    }
                    else
                        delayIntervalSecond(null);
                }
                else
                {
                    // On the last page, an exam-finish press on a step with AppliedActions still
                    // goes through delayIntervalSecond. Any other last-page completion ends
                    // playback below.
                    bool hasAnswer = false;
                    if (sender is ExamFinishRectangleObject)
                    {
                        GeneralProcedureSlice g = ((DefaultProject)project).CurrentProcedure as GeneralProcedureSlice;
                        if (g.AppliedActions != null)
                        {
                            hasAnswer = true;
                            delayIntervalSecond(null);
                        }
                    }

                    if (!hasAnswer)
                    {
                        // 練習最後一頁顯示訊息後結束
                        if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
                            MessageBox.Show(Resources.Localization.AllstepCompleteMsg);
                        // Ends playback. Page turning is cleared, background music, main media and
                        // timer are stopped, and the state becomes Stopped, so later
                        // ActionComplete events return at the guard above.
                        isPageTurning = false;
                        PlayBackgroundMusic(false);
                        PlayFunction.playState = PlayState.Stopped;
                        mediaElement.Stop();
                        StopTimer();
                    }
                }
            }
            else
            {
                ((PracticeMotherboard)((DefaultProject)project).CurrentProcedure.Motherboard).CombineMouseUpEvent(false);
                // Any other sender, such as a plain answer object, advances to the next step.
                PlayNext();
            }
        }

        /// <summary>
        /// 釋放所有資源 — 取消計時器、停止所有媒體與內容播放、清除事件參考與母板內容。
        /// </summary>
        public override void Dispose()
        {
            // Disposing runs first. After it, the media element's state handler is detached before
            // the field is cleared.
            Disposing();

            mediaElement.CurrentStateChanged -= new RoutedEventHandler(MediaElement1_CurrentStateChanged);
            mediaElement = null;
            BgMusicMediaElement = null;
            borderLeft = null;

            // Videos on all slices are stopped, including those inside ImageSections.
            foreach (IProcedureSlice sprocedure in project.ProcedureList.ProcedureSlice)
            {
                DefaultMotherboard dm = sprocedure.Motherboard as DefaultMotherboard;
                if (dm != null)
                {
                    foreach (UIElement element in dm.Children)
                    {
                        VideoObject vo = element as VideoObject;
                        if (vo != null )
                        {
                            vo.MediaObject.Stop();
                        }

                        ImageSection iSec = element as ImageSection;
                        if (iSec != null)
                        {
                            foreach (UIElement ie in iSec.Children)
                            {
                                VideoObject inVO = ie as VideoObject;
                                if (inVO != null)
                                {
                                    if (inVO.MediaObject != null)
                                    {
                                        inVO.MediaObject.Stop();
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }

            // The current step is read from project before project is cleared. Only the General
            // and Interactive ActionComplete subscriptions are removed here.
            IProcedureSlice p = ((DefaultProject)project).CurrentProcedure;
            if (p is GeneralProcedureSlice)
            {
                ((GeneralProcedureSlice)p).ActionComplete -= new EventHandler(ProcedureActionComplete);
            }

            if (p is InteractiveProcedureSlice)
            {
                ((InteractiveProcedureSlice)p).ActionComplete -= new EventHandler(ProcedureActionComplete);
            }


            // With project null, a later Timer_Tick returns at its first check.
            project = null;
        }

        /// <summary>
        /// 翻到下一頁（覆寫基底類別方法）。在翻頁前先清理拼圖連動狀態，
        /// 並停止所有媒體播放後再進行屏幕更新。
        /// </summary>
        public override void nextPage()
        {
            // base.nextPage runs before the enable and page-turning checks, so it runs even when
            // this override then returns.
            base.nextPage();
            if (!nextpageEnable())
                return;
            // isPageTurning is set while a flip animation plays. A second request during the
            // animation is ignored.
            if (isPageTurning)
            {
                return;
            }

            // 清理拼圖各物件連動狀態
            CleaningBeforePlay();
            // Before any turn, the main media element, the canvas media elements, every slice's
            // videos and the timer are all stopped.
            mediaElement.Stop();
            PlayFunction.CalvaVo.StopMediaElements();
            StopAllMediaInProcedureSlices();
            StopPlayingMedia();
            StopTimer();

            ReloadQuizTypeSelector();

            int pageIndex;
            bool isAvaliable;

            // PageTurnMode sets the book direction. In "left" moving forward animates with
            // ToNextPage; in "right" the same forward move animates with ToPrevPage. Any other
            // value does nothing after the cleanup above.
            switch ((project as DefaultProject).PageTurnMode)
            {
                case "left":
                    if (project.CurrentSliceIndex < project.LastSliceIndex)
                    {
                        // With SinglePageTurn "1" and a flip control, only the animation starts
                        // here and CurrentSliceIndex is not changed. Otherwise the index goes up
                        // by one. Example: at index 2 the new index and the PageTurn event
                        // argument are both 3.
                        if (Config.SinglePageTurn == "1")
                        {
                            if (flip != null)
                            {
                                ChangeElement(project.CurrentSliceIndex);
                                ShowPageTurnEffect(true);
                                isPageTurning = true;
                                // 翻頁動畫啟動
                                flip.ToNextPage(PlayFunction.flipPageInterval);
                            }
                            else
                            {
                                pageIndex = project.CurrentSliceIndex + 1;
                                project.CurrentSliceIndex += 1;
                                ArisePageActionEvent((int)DoPageAction.PageTurn, pageIndex.ToString());
                            }
                        }
                        else
                        {
                            pageIndex = project.CurrentSliceIndex + 1;
                            project.CurrentSliceIndex += 1;
                            ArisePageActionEvent((int)DoPageAction.PageTurn, pageIndex.ToString());
                        }
                    }
                    else
                    {
                        // At the last page, Kinect setups wrap to page 0. Otherwise a completion
                        // message appears in Learning or Operating mode and the play state becomes
                        // Stopped.
                        if (Config.IsUsingKinect)
                        {
                            // 已是最後一頁時直接回到第1頁
                            PlayFunction.CalvaVo.GoToPage(0);
                        }
                        else
                        {
                            if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
                                System.Windows.MessageBox.Show(Resources.Localization.AllstepCompleteMsg);
                            isPageTurning = false;
                            PlayFunction.playState = PlayState.Stopped;
                        }
                    }
                    break;
                case "right":
                    // In "right" mode a forward turn also needs IsThisSliceAvaliable for the next
                    // index. An unavailable next slice is treated like the last page.
                    isAvaliable = PlayFunction.CalvaVo.IsThisSliceAvaliable(project, project.CurrentSliceIndex + 1);
                    if ((project.CurrentSliceIndex >= project.LastSliceIndex) || !isAvaliable)
                    {
                        if (Config.IsUsingKinect)
                        {
                            // 已是最後一頁時直接回到第1頁
                            PlayFunction.CalvaVo.GoToPage(0);
                        }
                        else
                        {
                            if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
                                System.Windows.MessageBox.Show(Resources.Localization.AllstepCompleteMsg);
                            isPageTurning = false;
                            PlayFunction.playState = PlayState.Stopped;
                        }

                    }
                    else
                    {
                        if (Config.SinglePageTurn == "1")
                        {
                            if (flip != null)
                            {
                                ChangeElement(project.CurrentSliceIndex);
                                ShowPageTurnEffect(true);
                                isPageTurning = true;
                                flip.ToPrevPage(PlayFunction.flipPageInterval);
                            }
                            else
                            {
                                pageIndex = project.CurrentSliceIndex + 1;
                                project.CurrentSliceIndex += 1;
                                ArisePageActionEvent((int)DoPageAction.PageTurn, pageIndex.ToString());
                            }
                        }
                        else
                        {
                            pageIndex = project.CurrentSliceIndex + 1;
                            project.CurrentSliceIndex += 1;
                            ArisePageActionEvent((int)DoPageAction.PageTurn, pageIndex.ToString());
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 專案步驟切換事件處理 — 步驟切換時呼叫母板的物件還原方法，
        /// 將上一頁的物件還原為初始狀態，再呼叫基底類別的處理。
        /// </summary>
        protected override void ProjectSliceChanged(object sender, EventArgs e)
        {
            // Runs before base.ProjectSliceChanged, while currentProcedure still holds the step
            // set by the last LoadNextProcedureSlice. That step's motherboard objects are
            // restored.
            if (currentProcedure != null)
            {
                // 還原上一頁場景
                DefaultMotherboard motherboard = currentProcedure.Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    motherboard.RestoreObjects();
                }                
            }
            base.ProjectSliceChanged(sender, e);
        }

        /// <summary>
        /// 停止所有步驟中的影片、介紹物件與投影片物件的播放。
        /// </summary>
        private void StopAllMediaInProcedureSlices()
        {
            // Goes over every slice. For direct children, only VideoObjects are stopped. Inside
            // ImageSections, videos are stopped, introduction objects stop their media and hide
            // their window, and slideshows are stopped.
            foreach (IProcedureSlice sprocedure in project.ProcedureList.ProcedureSlice)
            {
                DefaultMotherboard dm = sprocedure.Motherboard as DefaultMotherboard;
                if (dm != null)
                {
                    foreach (UIElement element in dm.Children)
                    {
                        VideoObject vo = element as VideoObject;
                        if (vo != null)
                        {
                            if (vo.MediaObject != null)
                            {
                                vo.MediaObject.Stop();
                            }
                        }

                        ImageSection iSec = element as ImageSection;
                        if (iSec != null)
                        {
                            foreach (UIElement ie in iSec.Children)
                            {
                                VideoObject inVO = ie as VideoObject;
                                if (inVO != null)
                                {
                                    if (inVO.MediaObject != null)
                                    {
                                        if (inVO.MediaObject != null)
                                        {
                                            inVO.MediaObject.Stop();
                                        }
                                    }
                                }

                                IntroductionObject iVO = ie as IntroductionObject;
                                if (iVO != null)
                                {
                                    iVO.StopMedia();
                                    iVO.HideWindow();
                                }

                                SlideshowObject sVO = ie as SlideshowObject;
                                if (sVO != null)
                                {
                                    sVO.Stop();
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 若目前步驟不需使用者操作（非操作模式或無關聯項目），則執行上一頁；
        /// 操作模式下有作答物件時則不跳頁。
        /// </summary>
        public void prevPageifAllowed()
        {
            // Example: in Operating mode while playing, a step with two correlation items blocks
            // the turn. The same step in Learning mode, or while not playing, turns the page.
            if (Config.SelectedLaunchMode != LaunchMode.Operating ||
                (currentProcedure.CorelationItems.Count == 0 || PlayFunction.playState != PlayState.Playing))
                prevPage();
        }

        /// <summary>
        /// 若目前步驟不需使用者操作（非操作模式或無關聯項目），則執行下一頁；
        /// 操作模式下有作答物件時則不跳頁。
        /// </summary>
        public void nextPageifAllowed()
        {
            // Same rule as prevPageifAllowed, applied to the forward turn.
            if (Config.SelectedLaunchMode != LaunchMode.Operating ||
                (currentProcedure.CorelationItems.Count == 0 || PlayFunction.playState != PlayState.Playing))
                nextPage();
        }

        /// <summary>
        /// 回到上一頁（覆寫基底類別方法）。在翻頁前先清理拼圖連動狀態，
        /// 並停止所有媒體播放後再進行屏幕更新。
        /// </summary>
        public override void prevPage()
        {
            // base.prevPage runs before the enable and page-turning checks, so it runs even when
            // this override then returns.
            base.prevPage();
            if (!prevpageEnable())
                return;
            if (isPageTurning)
            {
                return;
            }

            // 清理拼圖各物件連動狀態
            CleaningBeforePlay();
            // Slice videos are stopped on every request. The main media element and the timer are
            // stopped only when an earlier page exists.
            StopAllMediaInProcedureSlices();
            ReloadQuizTypeSelector();

            int pageIndex;

            // There is no wrap-around backwards. At index 0 neither mode turns, and any other
            // PageTurnMode hits the default and does nothing.
            switch ((project as DefaultProject).PageTurnMode)
            {
                case "left":

                    if (project.CurrentSliceIndex > 0)
                    {
                        mediaElement.Stop();
                        PlayFunction.CalvaVo.StopMediaElements();
                        StopTimer();

                        if (Config.SinglePageTurn == "1")
                        {
                            if (flip != null)
                            {
                                // 跳轉頁面就要*2才是真實頁面
                                pageIndex = project.CurrentSliceIndex * 2 - 1;
                                // 跳轉頁面最少要一頁
                                if (pageIndex < 0)
                                {
                                    pageIndex = 0;
                                }
                                ChangeElement(project.CurrentSliceIndex);
                                ShowPageTurnEffect(true);
                                isPageTurning = true;
                                flip.ToPrevPage(PlayFunction.flipPageInterval);
                            }
                            else
                            {
                                pageIndex = project.CurrentSliceIndex - 1;
                                project.CurrentSliceIndex -= 1;
                                ArisePageActionEvent((int)DoPageAction.PageTurn, pageIndex.ToString());
                            }
                        }
                        else
                        {
                            // Example: at index 4 the new index and the PageTurn event argument
                            // are both 3.
                            pageIndex = project.CurrentSliceIndex - 1;
                            project.CurrentSliceIndex -= 1;
                            ArisePageActionEvent((int)DoPageAction.PageTurn, pageIndex.ToString());
                        }
                    }
                    break;
                case "right":
                    if (project.CurrentSliceIndex > 0)
                    {
                        mediaElement.Stop();
                        PlayFunction.CalvaVo.StopMediaElements();
                        StopTimer();

                        if (Config.SinglePageTurn == "1")
                        {
                            if (flip != null)
                            {
                                // 跳轉頁面就要*2才是真實頁面
                                pageIndex = (project.LastSliceIndex - project.CurrentSliceIndex) * 2 - 1;
                                // 跳轉頁面最少要一頁
                                if (pageIndex < 0)
                                {
                                    pageIndex = 0;
                                }
                                ChangeElement(project.CurrentSliceIndex);
                                ShowPageTurnEffect(true);
                                flip.JumpTo_SelectedPage(pageIndex);
                                isPageTurning = true;
                                // 翻頁動畫啟動
                                flip.ToNextPage(PlayFunction.flipPageInterval);
                            }
                            else
                            {
                                pageIndex = project.CurrentSliceIndex - 1;
                                project.CurrentSliceIndex -= 1;
                                ArisePageActionEvent((int)DoPageAction.PageTurn, pageIndex.ToString());
                            }
                        }
                        else
                        {
                            pageIndex = project.CurrentSliceIndex - 1;
                            project.CurrentSliceIndex -= 1;
                            ArisePageActionEvent((int)DoPageAction.PageTurn, pageIndex.ToString());
                        }
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// 完成目前步驟後進入下一步；若已是最後一步則顯示完成訊息並停止播放。
        /// </summary>
        public override void PlayNext()
        {
            // base.PlayNext runs first. If a flip is in progress, nothing else happens.
            base.PlayNext();
            if (isPageTurning)
            {
                return;
            }
            switch ((project as DefaultProject).PageTurnMode)
            {
                case "left":
                    // In "left" mode a next slice must exist. CompleteThisStep, the media stops
                    // and the timer stop all come before the turn.
                    if (project.CurrentSliceIndex + 1 <= project.LastSliceIndex)
                    {
                        CompleteThisStep();
                        mediaElement.Stop();
                        PlayFunction.CalvaVo.StopMediaElements();
                        StopTimer();
                        int pageIndex = 0;

                        if (Config.SinglePageTurn == "1")
                        {
                            if (flip != null)
                            {
                                // 跳轉頁面就要*2才是真實頁面
                                pageIndex = project.CurrentSliceIndex * 2 - 1;
                                // 跳轉頁面最少要一頁
                                if (pageIndex < 0)
                                {
                                    pageIndex = 0;
                                }
                                ChangeElement(project.CurrentSliceIndex);
                                flip.JumpTo_SelectedPage(pageIndex);
                                ShowPageTurnEffect(true);
                                isPageTurning = true;
                                // 翻頁動畫啟動
                                flip.ToNextPage(PlayFunction.flipPageInterval);
                            }
                            else
                            {
                                // Without a flip control, the turn is handed to
                                // delayIntervalSecond(null).
                                pageIndex = project.CurrentSliceIndex + 1;
                                delayIntervalSecond(null);
                            }
                        }
                        else
                        {
                            pageIndex = project.CurrentSliceIndex;
                            delayIntervalSecond(null);
                        }
                    }
                    else
                    {
                        // At the end, Kinect setups wrap to page 0. Otherwise playback stops
                        // fully, including background music, and Stop() also makes a drag-drop
                        // step's pictures non-draggable. buttonImageControl.ChangeImage is called
                        // only when the toolbar exists and is visible.
                        if (Config.IsUsingKinect)
                        {
                            // 已是最後一頁時直接回到第1頁
                            PlayFunction.CalvaVo.GoToPage(0);
                        }
                        else
                        {
                            if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
                                System.Windows.MessageBox.Show(Resources.Localization.AllstepCompleteMsg);
                            isPageTurning = false;
                            PlayBackgroundMusic(false);
                            PlayFunction.playState = PlayState.Stopped;
                            mediaElement.Stop();
                            PlayFunction.CalvaVo.StopMediaElements();
                            StopTimer();

                            Stop();
                            if (CalvaVo.ToolBar != null)
                                if (CalvaVo.ToolBar.Visibility == Visibility.Visible)
                                    CalvaVo.buttonImageControl.ChangeImage();
                        }
                    }
                    break;
                case "right":
                    bool isAvaliable = PlayFunction.CalvaVo.IsThisSliceAvaliable(project, project.CurrentSliceIndex + 1);
                    // In "right" mode the end is reached when the next index passes LastSliceIndex
                    // or the next slice is unavailable. The stop sequence matches the "left" end
                    // branch, but there is no Kinect wrap.
                    if ((project.CurrentSliceIndex + 1 > project.LastSliceIndex) || !isAvaliable)
                    {
                        if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
                            System.Windows.MessageBox.Show(Resources.Localization.AllstepCompleteMsg);
                        isPageTurning = false;
                        PlayBackgroundMusic(false);
                        PlayFunction.playState = PlayState.Stopped;
                        mediaElement.Stop();
                        PlayFunction.CalvaVo.StopMediaElements();
                        StopTimer();

                        Stop();
                        if (CalvaVo.ToolBar != null)
                            if (CalvaVo.ToolBar.Visibility == Visibility.Visible)
                                CalvaVo.buttonImageControl.ChangeImage();

                    }
                    else
                    {
                        int pageIndex = 0;

                        // Unlike the "left" branch, CompleteThisStep and the media and timer stops
                        // run after the turn has started.
                        if (Config.SinglePageTurn == "1")
                        {
                            if (flip != null)
                            {
                                // 跳轉頁面就要*2才是真實頁面
                                pageIndex = (project.LastSliceIndex - project.CurrentSliceIndex) * 2 - 1;
                                // 跳轉頁面最少要一頁
                                if (pageIndex < 0)
                                {
                                    pageIndex = 0;
                                }
                                ChangeElement(project.CurrentSliceIndex);
                                flip.JumpTo_SelectedPage(pageIndex);
                                ShowPageTurnEffect(true);
                                isPageTurning = true;
                                // 翻頁動畫啟動
                                flip.ToPrevPage(PlayFunction.flipPageInterval);
                            }
                            else
                            {
                                pageIndex = project.CurrentSliceIndex + 1;
                                delayIntervalSecond(null);
                            }
                        }
                        else
                        {
                            // Example: with LastSliceIndex 6 and CurrentSliceIndex 2, pageIndex is
                            // 4.
                            pageIndex = project.LastSliceIndex - project.CurrentSliceIndex;
                            delayIntervalSecond(null);
                        }

                        CompleteThisStep();
                        mediaElement.Stop();
                        PlayFunction.CalvaVo.StopMediaElements();
                        StopTimer();
                    }

                    break;
                default: break;
            }
        }

        /// <summary>
        /// 重新載入白板上所有 ImageSection 的 GIF 影像。
        /// 將 CanLoadGifCompletely 設為 true 後重新執行 LoadImageA()。
        /// </summary>
        private void ReloadImageSection(IProcedureSlice procedureSlice)
        {
            // Only top-level ImageSections on the given slice's motherboard are examined. The
            // debug line reads project, so project must be set.
            foreach (UIElement element in ((DefaultMotherboard)procedureSlice.Motherboard).Children)
            {
                ImageSection imageSection = element as ImageSection;
                if (imageSection != null)
                {
                    System.Diagnostics.Debug.WriteLine("ReloadImageSec " + project.CurrentSliceIndex);
                    // Only sections whose GIF was not fully loaded are reloaded. Setting
                    // CanLoadGifCompletely before LoadImageA means a later call skips them.
                    if (!imageSection.CanLoadGifCompletely)
                    {
                        imageSection.CanLoadGifCompletely = true;
                        imageSection.LoadImageA();
                    }
                }
            }
        }
    }
}
