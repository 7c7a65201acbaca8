/*
 * Plays a practice book one procedure slice at a time and turns pages between slices.
 * LoadNextProcedureSlice prepares each slice: it switches the layout for slices with a
 * FlashSection, releases media of distant slices, reloads content, hooks completion handlers,
 * decides whether the interval timer runs, and starts videos after a short delay. Timer_Tick
 * compares the time since startTime with the slice interval and either waits for a user action or
 * advances in auto mode. ProcedureActionComplete reacts to a finished action by jumping, advancing
 * or ending playback. nextPage, prevPage and PlayNext move by PageTurnMode ("left" or "right"),
 * using the flip animation when enabled, while isPageTurning and PlayFunction.playState are the
 * state these paths share.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Resources;

using eBook.Model;
using eBook.Hyperlink;
using System.Windows.Threading;
using eBook.Buttons;
using eBook.Utility;
using System.IO.IsolatedStorage;
namespace eBook.Control
{
    /// <summary>
    /// The Control class handle the display of procedure slice and interactive action
    /// </summary>
    public class PracticePlayFunctionsControl1 : SinglePagePlayControlBase
    {
                
        /// <summary>
        /// Holds the layout state that was active before a slice with a FlashSection forced
        /// Distortion, so it can be restored on the first later slice without one. If a flash slice
        /// is met while the layout flag is already false, this initial Distortion value is what
        /// gets restored.
        /// </summary>
        LayoutState PreviousLayoutStateSetting = LayoutState.Distortion;
        
        public PracticePlayFunctionsControl1()
            : base()
        {
        }

        /// <summary>
        /// Turns off picture sliding when the current slice is a drag-and-drop slice, then runs the
        /// base class stop; PlayNext calls this when playback reaches the end.
        /// </summary>
        public void Stop()
        {
            if (currentProcedure is MouseDragDropProcedureSlice)
                ((MouseDragDropProcedureSlice)currentProcedure).MakePictureSlidDisable();
            base.Stop();
        }

        /// <summary>
        /// Runs on each timer tick and acts once the slice interval has passed. For example,
        /// IntervalSeconds 5 gives 5000 ms; at 5001 ms elapsed the timer is stopped, then
        /// JudgeProcedureAction runs while playing, or PlayNext runs in auto mode otherwise.
        /// </summary>
        public override void Timer_Tick(object sender, EventArgs e)
        {
            int timeLength = 0;
            if (project == null)
                return;

            // Past the last slice there is no current procedure to read an interval from, so a
            // fixed 2000 ms is used instead.
            if (project.CurrentSliceIndex <= project.LastSliceIndex)
            {
                IProcedureSlice currentProcedure = ((DefaultProject)project).CurrentProcedure;
                timeLength = currentProcedure.IntervalSeconds * 1000;
            }
            else
            {
                timeLength = 2000;
            }

            double delta = DateTime.Now.Subtract(startTime).TotalMilliseconds;

            // Stopping the timer before acting means the decision below runs once per interval; a
            // new interval needs the timer to be started again.
            if (delta > timeLength)
            {
                if (timer != null)
                {
                    timer.Stop();
                }

                if (PlayFunction.playState == PlayState.Playing)
                {
                    JudgeProcedureAction();
                }
                else
                {
                    if (playMode == PlayMode.Auto)
                    {
                        PlayNext();
                    }
                }
            }
        }

        /// <summary>
        /// Sets up the slice at project.CurrentSliceIndex; the steps run in order: layout rules,
        /// stopping and releasing media, clearing flash, loading content, reloading flash, hooking
        /// handlers and hints, volumes, answer display, and finally delayed video start.
        /// </summary>
        public override void LoadNextProcedureSlice()
        {
            #region Spec_1_2
            // Set before the null check, so user reaction is re-enabled even when no project is
            // loaded.
            CanUserReaction = true;
            #endregion Spec_1_2
            if (project == null)
                return;
            #region Layout_Rules
            currentProcedure = ((DefaultProject)project).CurrentProcedure;

            int pageDifference;

            
            // CanChangeRaioAndLayoutState doubles as a marker: false means the previous slice
            // forced Distortion. The saved setting is only taken while the flag is true, so
            // consecutive flash slices do not overwrite it with Distortion.
            if (((DefaultMotherboard)currentProcedure.Motherboard).Children.OfType<FlashSection>().Any())
            {
                if (PlayFunction.CanChangeRaioAndLayoutState)
                    PreviousLayoutStateSetting = PlayFunction.SinglePageLayoutState;
                PlayFunction.CanChangeRaioAndLayoutState = false;
                System.Diagnostics.Debug.WriteLine("[DevTrace] FlashSection Founded " 
                    + PreviousLayoutStateSetting + " " + PlayFunction.SinglePageLayoutState);
                // Both branches bracket the layout change the same way: refresh first, set
                // SinglePageLayoutState, then call Content_Resized.
                PlayFunction.CalvaVo.btnRefresh_Click();
                PlayFunction.SinglePageLayoutState = LayoutState.Distortion;
                PlayFunction.CalvaVo.Content_Resized();
            }
            else
            {
                // Flag still false means the previous slice was a flash slice, so the layout saved
                // before it is put back; otherwise nothing changes and the flag stays true.
                if (!PlayFunction.CanChangeRaioAndLayoutState)
                {
                    System.Diagnostics.Debug.WriteLine("[DevTrace] Previouse FlashSection End, Back To Default Layoutstate " 
                        + PreviousLayoutStateSetting + " " + PlayFunction.SinglePageLayoutState);
                    PlayFunction.CalvaVo.btnRefresh_Click();
                    PlayFunction.SinglePageLayoutState = PreviousLayoutStateSetting;
                    PlayFunction.CalvaVo.Content_Resized();
                }
                PlayFunction.CanChangeRaioAndLayoutState = true;
            }
            #endregion Layout_Rules

            // Every slice's videos are stopped before this slice loads; videos on the current
            // slice are started again at the end of this method.
            StopAllMediaInProcedureSlices();

            // Media stays loaded only for slices within two of the current one. With current index
            // 5, slices 0 to 2 and 8 onward are released if loaded, and slices 3 to 7 keep their
            // media.
            for (int currentSliceIndex = 0; currentSliceIndex <= project.LastSliceIndex; currentSliceIndex++)
            {
                pageDifference = Math.Abs(project.CurrentSliceIndex - currentSliceIndex);

                //Keep media loaded only for pages near the current one
                if (pageDifference >= 3)
                {
                    if ((project.ProcedureList.ProcedureSlice[currentSliceIndex].Motherboard as DefaultMotherboard).hasLoadMedia)
                    {
                        (project.ProcedureList.ProcedureSlice[currentSliceIndex].Motherboard as DefaultMotherboard).ReleaseMedia();
                    }
                }
            }

            // Flash objects from the previous slice are stopped and cleared before the new content
            // loads, and the current slice's flash is then reloaded onto the whiteboard.
            StopAllFlashObjects();
            FlashSolution.ClearFlashObjects();
            
            LoadPageContent();

            ReloadFlashSectionOrObjectOnWhiteboard(currentProcedure, true);

            // While playing: Operating mode hides answer hints, completion handlers are hooked,
            // JudgeMedia may start the interval timer, and page buttons are locked. A slice with
            // correlation items hides Next and Prev only in Operating mode and leaves them
            // unchanged in other modes; a slice without items always shows them.
            if (PlayFunction.playState == PlayState.Playing)
            {
                if(Config.SelectedLaunchMode==LaunchMode.Operating)
                    PlayFunction.AnswerHintSwitch = AnswerHint.Hidden;
                DelegateMethod();
                JudgeMedia();

                ((GeneralProcedureSlice)currentProcedure).ShowInputDialog();
                // The current slice is cast to GeneralProcedureSlice on this path, so while
                // playing it must be that type or derive from it.
                if (((GeneralProcedureSlice)currentProcedure).CorelationItems.Count > 0)
                {
                    if (Config.SelectedLaunchMode == LaunchMode.Operating)
                    {
                        LockButton(false);
                    }
                }
                else
                {
                    LockButton(true);
                }

                if (currentProcedure is InteractiveProcedureSlice)
                {
                    ((InteractiveProcedureSlice)currentProcedure).SetTextBoxFocusMethod();
                }
            }
            else if (currentProcedure is KnobProcedureSlice)
            {
                ((KnobProcedureSlice)currentProcedure).ShowHints(false);
            }
            else if (!(PlayFunction.playState == PlayState.Playing))
            {
                if (currentProcedure is SwitchProcedureSlice)
                {
                }
            }
            else
            {
                if (Config.SelectedLaunchMode == LaunchMode.Operating)
                    PlayFunction.AnswerHintSwitch = AnswerHint.Hidden;
            }


            foreach (UIElement element in ((DefaultMotherboard)currentProcedure.Motherboard).Children)
            {
                VideoObject videoObject = element as VideoObject;
                if (videoObject != null)
                {
                    
                }
            }


            // While playing, a drag-and-drop slice reports whether picture sliding was enabled,
            // and the motherboard records that result in DraggingWithPictureObject.
            if (currentProcedure is MouseDragDropProcedureSlice)
            {
                if (PlayFunction.playState == PlayState.Playing)
                {
                    bool flag = ((MouseDragDropProcedureSlice)currentProcedure).MakePictureSlidable();
                    DefaultMotherboard motherboard = currentProcedure.Motherboard as DefaultMotherboard;
                    motherboard.DraggingWithPictureObject = flag;
                }
            }

            // Background and foreground volumes are set for the slice just loaded, after its media
            // has been decided.
            BackgroundVolumeControl(currentProcedure);

            ForegroundVolumeControl(currentProcedure);

            ((PracticeMotherboard)((DefaultProject)project).CurrentProcedure.Motherboard).CombineMouseUpEvent(false);
            ((PracticeMotherboard)((DefaultProject)project).CurrentProcedure.Motherboard).CombineMouseUpEvent(true);
            Debug.WriteLine("LoadNextProcedureSlice, 頁碼: " + project.CurrentSliceIndex + ", Child: " + canvasLeft.Children.Count);
            
            // Runs after hints may have been hidden above, so when AnswerHintSwitch is not Show
            // the slice's hint flags are cleared.
            DisplayAnswer();
            

            // Each video on the motherboard, or one level down inside an ImageSection, gets a
            // one-shot 100 ms DispatcherTimer. The handler stops its own timer before calling
            // playvideo, so each video starts once, on the dispatcher, after this method has
            // returned.
            foreach (UIElement imageSecElement1 in ((DefaultMotherboard)currentProcedure.Motherboard).Children)
            {
                VideoObject videoObjdect = imageSecElement1 as VideoObject;
                if (videoObjdect != null)
                {
                    DispatcherTimer myDispatcherTimer = new DispatcherTimer();
                    myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                      
                    myDispatcherTimer.Tick += delegate(object ss, EventArgs ee)
                    {
                        myDispatcherTimer.Stop();
                        videoObjdect.playvideo();
                    };
                       
                    myDispatcherTimer.Start();
                }

                ImageSection imageSecElement = imageSecElement1 as ImageSection;
                if (imageSecElement != null)
                {
                    foreach (UIElement element in imageSecElement.Children)
                    {
                        VideoObject videoObj = element as VideoObject;
                        if (videoObj != null)
                        {
                            DispatcherTimer myDispatcherTimer = new DispatcherTimer();
                            myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);

                            myDispatcherTimer.Tick += delegate(object ss, EventArgs ee)
                            {
                                myDispatcherTimer.Stop();
                                videoObj.playvideo();
                            };

                            myDispatcherTimer.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns early when AnswerHintSwitch is Show, leaving the slice's flags as they are.
        /// Otherwise it clears AnswerId, turns off hand, rectangle, connector, text hint, answer
        /// hook and color, keeps the textbox and text entry enabled, then ShowHints and ShowColor
        /// apply these flags.
        /// </summary>
        public override void DisplayAnswer()
        {
            if(PlayFunction.AnswerHintSwitch==AnswerHint.Show)
                return;
            currentProcedure.AnswerId = null;
            currentProcedure.CanShowHandImage = false;
            currentProcedure.CanShowRectangle = false;
            currentProcedure.CanShowTextBox = true; //Always show textbox
            currentProcedure.CanShowConnector = false;
            currentProcedure.CankeyInText = true;
            currentProcedure.CanShowTextHint = false;
            currentProcedure.CanShowAnswerHook = false;
            currentProcedure.CanShowColor = false;
            currentProcedure.ShowHints();
            currentProcedure.ShowColor();
        }

        /// <summary>
        /// True shows the Next and Prev page buttons and false collapses them. The exact type
        /// comparison means only those two button classes are affected, not types derived from
        /// them.
        /// </summary>
        private void LockButton(Boolean p)
        {
            foreach (ButtonBase bb in PlayFunction.toolBarSetting.Buttons)
            {
                if (bb.GetType() == typeof(Buttons.NextPageButton) || bb.GetType() == typeof(Buttons.PrevPageButton))
                    bb.Button.Visibility = (p) ? Visibility.Visible : Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Removing the handler before adding it keeps a single subscription, however often a slice
        /// is loaded, because removing a handler that is not attached does nothing. With
        /// correlation items, General, Interactive and Keyboard slices are hooked; without them,
        /// only Interactive slices are hooked. The type checks are independent, so a slice matching
        /// several types is hooked on each.
        /// </summary>
        private void DelegateMethod()
        {
            if (currentProcedure.CorelationItems.Count > 0)
            {
                if (currentProcedure is GeneralProcedureSlice)
                {
                    ((GeneralProcedureSlice)currentProcedure).ActionComplete -= ProcedureActionComplete;
                    ((GeneralProcedureSlice)currentProcedure).ActionComplete += ProcedureActionComplete;
                }

                if (currentProcedure is InteractiveProcedureSlice)
                {
                    ((InteractiveProcedureSlice)currentProcedure).ActionComplete -= ProcedureActionComplete;
                    ((InteractiveProcedureSlice)currentProcedure).ActionComplete += ProcedureActionComplete;
                }
                if (currentProcedure is KeyboardProcedureSlice)
                {
                    ((KeyboardProcedureSlice)currentProcedure).ActionComplete -= ProcedureActionComplete;
                    ((KeyboardProcedureSlice)currentProcedure).ActionComplete += ProcedureActionComplete;
                }
            }
            else
            {
                if (currentProcedure is InteractiveProcedureSlice)
                {
                    ((InteractiveProcedureSlice)currentProcedure).ActionComplete -= ProcedureActionComplete;
                    ((InteractiveProcedureSlice)currentProcedure).ActionComplete += ProcedureActionComplete;
                }
            }
        }

        /// <summary>
        /// When LoadMedia returns false, non-interactive slices start the interval timer so
        /// Timer_Tick can advance them; interactive slices start no timer and wait for
        /// ProcedureActionComplete.
        /// </summary>
        protected override void JudgeMedia()
        {
            if (!LoadMedia())
            {
                if (!(currentProcedure is InteractiveProcedureSlice))
                {
                    BeginTimer();
                }
            }
        }

        /// <summary>
        /// Called from Timer_Tick once the interval has passed while playing. A slice with
        /// correlation items gets its completion handler attached, in the same remove-then-add way
        /// as DelegateMethod, and waits for the action; a slice without items advances only in auto
        /// mode.
        /// </summary>
        private void JudgeProcedureAction()
        {
            // This local variable reads the project's current procedure directly and hides the
            // currentProcedure field inside this method.
            IProcedureSlice currentProcedure = ((DefaultProject)project).CurrentProcedure;

            if (currentProcedure.CorelationItems.Count > 0)
            {
                if (currentProcedure is GeneralProcedureSlice)
                {
                    ((GeneralProcedureSlice)currentProcedure).ActionComplete -= ProcedureActionComplete;
                    ((GeneralProcedureSlice)currentProcedure).ActionComplete += ProcedureActionComplete;
                }

                if (currentProcedure is InteractiveProcedureSlice)
                {
                    ((InteractiveProcedureSlice)currentProcedure).ActionComplete -= ProcedureActionComplete;
                    ((InteractiveProcedureSlice)currentProcedure).ActionComplete += ProcedureActionComplete;
                }
                if (currentProcedure is KeyboardProcedureSlice)
                {
                    ((KeyboardProcedureSlice)currentProcedure).ActionComplete -= ProcedureActionComplete;
                    ((KeyboardProcedureSlice)currentProcedure).ActionComplete += ProcedureActionComplete;
                }
            }
            else
            {
                if (playMode == PlayMode.Auto)
                {
                    PlayNext();
                }
            }
        }

        /// <summary>
        /// Ignored unless playing. A JumpRectangleObject with an index of 0 or more moves straight
        /// to that slice, and a negative index does nothing. An InteractiveTouchRectangleObject
        /// advances after the delay, or ends playback on the last slice. Any other sender goes
        /// through PlayNext. Mouse-up handling on the motherboard is turned off before each move.
        /// </summary>
        protected override void ProcedureActionComplete(object sender, EventArgs e)
        {
            #region Spec_3_4_Raio
            Debug.WriteLine("ProcedureActionComplete, index: " + project.CurrentSliceIndex);

            if (!(PlayFunction.playState == PlayState.Playing))
                return;

            if (sender is JumpRectangleObject)
            {
                int sliceIndex = ((JumpRectangleObject)sender).JumpToProcedureSliceIndex;
                if (sliceIndex >= 0)
                {
                    ((PracticeMotherboard)((DefaultProject)project).CurrentProcedure.Motherboard).CombineMouseUpEvent(false);
                    project.CurrentSliceIndex = sliceIndex;
                }
            }
            else if (sender is InteractiveTouchRectangleObject)
            {
                ((PracticeMotherboard)((DefaultProject)project).CurrentProcedure.Motherboard).CombineMouseUpEvent(false);
                // Example: with LastSliceIndex 4, indexes 0 to 3 advance through
                // delayIntervalSecond, while index 4 shows the completion message in Learning or
                // Operating mode and stops music, media, the timer and the play state.
                if (project.CurrentSliceIndex < project.LastSliceIndex)
                {
                    delayIntervalSecond();
                }
                else
                {
                    if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
                        MessageBox.Show(eBook.Resources.Localization.AllstepCompleteMsg);

                    isPageTurning = false;
                    PlayBackgroundMusic(false);
                    PlayFunction.playState = PlayState.Stopped;
                    mediaElement.Stop();
                    PlayFunction.CalvaVo.StopMediaElements();
                    StopTimer();
                }
            }
            else
            {
                ((PracticeMotherboard)((DefaultProject)project).CurrentProcedure.Motherboard).CombineMouseUpEvent(false);
                PlayNext();
            }
            #endregion Spec_3_4_Raio
        }


        /// <summary>
        /// Disposing runs first. The media state handler is removed before mediaElement is nulled,
        /// because the removal needs the element. Every video in every slice is stopped, the timer
        /// is stopped and released, and the completion handler is removed from the current slice's
        /// General and Interactive types. project is nulled last, since the steps before it read
        /// it.
        /// </summary>
        public override void Dispose()
        {
            Disposing();

            mediaElement.CurrentStateChanged -= new RoutedEventHandler(MediaElement1_CurrentStateChanged);
            mediaElement = null;
            bgMusicMediaElement = null;
            borderLeft = null;

            // Same walk as StopAllMediaInProcedureSlices: videos directly on each
            // DefaultMotherboard and one level inside ImageSection children; slices with other
            // motherboard types are skipped.
            foreach (IProcedureSlice procedureSilce in project.ProcedureList.ProcedureSlice)
            {
                DefaultMotherboard mb = procedureSilce.Motherboard as DefaultMotherboard;

                if (mb != null)
                {
                    foreach (UIElement element in mb.Children)
                    {
                        VideoObject videoObject = element as VideoObject;
                        if (videoObject != null)
                        {
                            if (videoObject.MediaObject != null)
                            {
                                videoObject.MediaObject.Stop();
                            }
                        }

                        ImageSection imageSection = element as ImageSection;
                        if (imageSection != null)
                        {
                            foreach (UIElement element2 in imageSection.Children)
                            {
                                VideoObject videoObj = element2 as VideoObject;
                                if (videoObj != null)
                                {
                                    if (videoObj.MediaObject != null)
                                    {
                                        videoObj.MediaObject.Stop();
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

            IProcedureSlice procSlice = (project as DefaultProject).CurrentProcedure;

            if (procSlice is GeneralProcedureSlice)
            {
                ((GeneralProcedureSlice)procSlice).ActionComplete -= ProcedureActionComplete;
            }

            if (procSlice is InteractiveProcedureSlice)
            {
                ((InteractiveProcedureSlice)procSlice).ActionComplete -= ProcedureActionComplete;
            }

            project = null;
        }

      

        
        /// <summary>
        /// Ignored while a flip animation is running. Media and the timer are stopped in every case
        /// before the mode switch; a PageTurnMode other than "left" or "right" does nothing more.
        /// </summary>
        public override void nextPage()
        {
            if (isPageTurning) return;

            mediaElement.Stop();
            PlayFunction.CalvaVo.StopMediaElements();
            StopAllMediaInProcedureSlices(); //Need to stop those media first then load the next next page, or media will be replay again when the next next page is loaded!?
            StopTimer();

            string PageTurnMode = ((DefaultProject)project).PageTurnMode;

            // Both modes move forward one slice. With SinglePageTurn "1" and a flip control, the
            // flip is animated and isPageTurning is set, and the index is not changed here. Left
            // mode flips with ToNextPage and right mode with ToPrevPage. Without the animation,
            // the index is incremented directly.
            switch (PageTurnMode)
            {
                case "left":
                    if (project.CurrentSliceIndex < project.LastSliceIndex)
                    {
                        if (Config.SinglePageTurn == "1")
                        {
                            if (flip != null)
                            {
                                ChangeElement(project.CurrentSliceIndex);
                                ShowPageTurnEffect(true);
                                isPageTurning = true;
                                flip.ToNextPage(flipPageInterval);
                            }
                            else
                            {
                                project.CurrentSliceIndex++;
                            }
                        }
                        else
                        {
                            project.CurrentSliceIndex++;
                        }
                    }
                    else
                    {
                        // At the last slice there is nothing further: a completion message appears
                        // in Learning or Operating mode and the play state becomes Stopped.
                        if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
                            MessageBox.Show(eBook.Resources.Localization.AllstepCompleteMsg);

                        isPageTurning = false;
                        PlayFunction.playState = PlayState.Stopped;
                    }
                    break;

                case "right":
                    if (project.CurrentSliceIndex < project.LastSliceIndex)
                    {
                        if (Config.SinglePageTurn == "1")
                        {
                            if (flip != null)
                            {
                                ChangeElement(project.CurrentSliceIndex);
                                ShowPageTurnEffect(true);
                                isPageTurning = true;
                                flip.ToPrevPage(flipPageInterval);
                            }
                            else
                            {
                                project.CurrentSliceIndex++;
                            }
                        }
                        else
                        {
                            project.CurrentSliceIndex++;
                        }
                    }
                    else
                    {
                        if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
                            MessageBox.Show(eBook.Resources.Localization.AllstepCompleteMsg);

                        isPageTurning = false;
                        PlayFunction.playState = PlayState.Stopped;
                    }

                    break;
            }
        }

        /// <summary>
        /// Stops the video MediaObject of every slice: videos directly on a DefaultMotherboard and
        /// those one level inside an ImageSection. Deeper nesting and motherboards of other types
        /// are not visited.
        /// </summary>
        private void StopAllMediaInProcedureSlices()
        {
            foreach (IProcedureSlice procedureSilce in project.ProcedureList.ProcedureSlice)
            {
                DefaultMotherboard mb = procedureSilce.Motherboard as DefaultMotherboard;

                if (mb != null)
                {
                    foreach (UIElement element in mb.Children)
                    {
                        VideoObject videoObject = element as VideoObject;
                        if (videoObject != null)
                        {
                            if (videoObject.MediaObject != null)
                            {
                                videoObject.MediaObject.Stop();
                            }
                        }

                        ImageSection imageSection = element as ImageSection;
                        if (imageSection != null)
                        {
                            foreach (UIElement element2 in imageSection.Children)
                            {
                                VideoObject videoObj = element2 as VideoObject;
                                if (videoObj != null)
                                {
                                    if (videoObj.MediaObject != null)
                                    {
                                        if (videoObj.MediaObject != null)
                                        {
                                            videoObj.MediaObject.Stop();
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
        /// Manual back navigation is allowed when the slice has no correlation items or playback is
        /// not running; while playing a slice with items, the user has to complete the action
        /// first, which matches LockButton hiding the buttons.
        /// </summary>
        public void prevPageifAllowed()
        {
            if (currentProcedure.CorelationItems.Count == 0 || PlayFunction.playState != PlayState.Playing)
                prevPage();
        }
        /// <summary>
        /// Same rule as prevPageifAllowed, applied to moving forward.
        /// </summary>
        public void nextPageifAllowed()
        {
            if (currentProcedure.CorelationItems.Count == 0 || PlayFunction.playState != PlayState.Playing)
                nextPage();
        }
        /// <summary>
        /// Ignored during a flip animation and at slice 0. Media is stopped for every slice first,
        /// and the player and timer only once the index is above 0. Without the animation the index
        /// is decremented directly; with it, the flip moves back and the index is not changed here.
        /// </summary>
        public override void prevPage()
        {
            if (isPageTurning) return;

            //Need to stop those media first then load the next next page, or media will be replay again when the next next page is loaded!?
            StopAllMediaInProcedureSlices();
            
            int nextPage;

            string PageTurnMode = ((DefaultProject)project).PageTurnMode;

            switch (PageTurnMode)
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
                                nextPage = (project.CurrentSliceIndex) * 2 - 1;

                                if (nextPage < 0) nextPage = 0;

                                ChangeElement(project.CurrentSliceIndex);
                                ShowPageTurnEffect(true);

                                isPageTurning = true;
                                flip.ToPrevPage(flipPageInterval);
                            }
                            else
                            {
                                project.CurrentSliceIndex--;
                            }
                        }
                        else
                        {
                            project.CurrentSliceIndex--;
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
                                // Right mode counts flip pages from the end of the book. Example:
                                // LastSliceIndex 9 and current 4 give (9 - 4) * 2 - 1 = 9; current
                                // 9 gives -1, which is clamped to 0. The flip jumps to that page
                                // before animating forward.
                                nextPage = (project.LastSliceIndex - project.CurrentSliceIndex) * 2 - 1;

                                if (nextPage < 0) nextPage = 0;

                                ChangeElement(project.CurrentSliceIndex);
                                ShowPageTurnEffect(true);
                                flip.JumpTo_SelectedPage(nextPage);

                                isPageTurning = true;
                                flip.ToNextPage(flipPageInterval);
                            }
                            else
                            {
                                project.CurrentSliceIndex--;
                            }
                        }
                        else
                        {
                            project.CurrentSliceIndex--;
                        }
                    }
                    break;
            }
        }

        //For Play_Auto or Play Next Button
        public override void PlayNext()
        {
            // Used for auto play and the Play Next button; ignored while a flip is running. When
            // another slice follows, the step is completed and the move goes through the flip or
            // through delayIntervalSecond. At the end, playback is fully stopped.
            if (isPageTurning) return;
            int nextPage;

            string PageTurnMode = ((DefaultProject)project).PageTurnMode;

            switch (PageTurnMode)
            {
                case "left":
                    // Same test as CurrentSliceIndex < LastSliceIndex: with LastSliceIndex 3,
                    // indexes 0 to 2 advance and 3 ends playback.
                    if (project.CurrentSliceIndex + 1 <= project.LastSliceIndex)
                    {
                        // In left mode the step is completed and media and the timer are stopped
                        // before the page change starts.
                        CompleteThisStep();
                        mediaElement.Stop();
                        PlayFunction.CalvaVo.StopMediaElements();
                        StopTimer();

                        if (Config.SinglePageTurn == "1")
                        {
                            if (flip != null)
                            {
                                // Example: current index 3 gives 3 * 2 - 1 = 5; index 0 gives -1,
                                // which is clamped to 0. The flip jumps to that page, shows the
                                // effect, then animates to the next page.
                                nextPage = (project.CurrentSliceIndex) * 2 - 1;

                                if (nextPage < 0) nextPage = 0;

                                ChangeElement(project.CurrentSliceIndex);
                                flip.JumpTo_SelectedPage(nextPage);
                                ShowPageTurnEffect(true);

                                isPageTurning = true;
                                flip.ToNextPage(flipPageInterval);
                            }
                            else
                            {
                                delayIntervalSecond();
                            }

                        }
                        else
                        {
                            delayIntervalSecond();
                        }
                    }
                    else
                    {
                        // Ending playback: completion message in Learning or Operating mode,
                        // background music off, state Stopped, media and timer stopped, then Stop,
                        // which also disables picture sliding. The play button image changes only
                        // if the toolbar is visible.
                        if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
                            MessageBox.Show(eBook.Resources.Localization.AllstepCompleteMsg);

                        isPageTurning = false;
                        PlayBackgroundMusic(false);
                        PlayFunction.playState = PlayState.Stopped;
                        mediaElement.Stop();
                        PlayFunction.CalvaVo.StopMediaElements();
                        StopTimer();
                        Stop();
                        if (CalvaVo.ToolBar != null && CalvaVo.ToolBar.Visibility == System.Windows.Visibility.Visible) CalvaVo.buttonImageControl.ChangeImage();
                    }
                    break;

                case "right":
                    if (project.CurrentSliceIndex + 1 <= project.LastSliceIndex)
                    {
                        if (Config.SinglePageTurn == "1")
                        {
                            if (flip != null)
                            {
                                // Same end-relative arithmetic as in prevPage: LastSliceIndex 9
                                // and current 2 give (9 - 2) * 2 - 1 = 13, and the flip then
                                // animates with ToPrevPage.
                                nextPage = (project.LastSliceIndex - project.CurrentSliceIndex) * 2 - 1;

                                if (nextPage < 0) nextPage = 0;

                                ChangeElement(project.CurrentSliceIndex);
                                flip.JumpTo_SelectedPage(nextPage);
                                ShowPageTurnEffect(true);

                                isPageTurning = true;
                                flip.ToPrevPage(flipPageInterval);
                            }
                            else
                            {
                                delayIntervalSecond();
                            }
                        }
                        else
                        {
                            delayIntervalSecond();
                        }
                        // In right mode the step is completed and media and the timer are stopped
                        // after the page change has been started, the reverse of the left mode
                        // order.
                        CompleteThisStep();
                        mediaElement.Stop();
                        PlayFunction.CalvaVo.StopMediaElements();
                        StopTimer();
                    }
                    else
                    {
                        if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
                            MessageBox.Show(eBook.Resources.Localization.AllstepCompleteMsg);

                        isPageTurning = false;
                        PlayBackgroundMusic(false);
                        PlayFunction.playState = PlayState.Stopped;
                        mediaElement.Stop();
                        PlayFunction.CalvaVo.StopMediaElements();
                        StopTimer();
                        Stop();
                        if (CalvaVo.ToolBar != null && CalvaVo.ToolBar.Visibility == System.Windows.Visibility.Visible) CalvaVo.buttonImageControl.ChangeImage();
                    }
                    break;
            }
            
        }

        /// <summary>
        /// Recounstruct Image Section using the stored data
        /// </summary>
        /// <param name="procedureSlice"></param>
        private void ReloadImageSection(IProcedureSlice procedureSlice)
        {
            // Each ImageSection whose CanLoadGifCompletely is false is set to true before
            // LoadImageA runs, so calling this again on the same slice does not reload sections
            // already loaded.
            foreach (UIElement item in ((DefaultMotherboard)procedureSlice.Motherboard).Children)
            {
                if (item is ImageSection)
                {
                    System.Diagnostics.Debug.WriteLine("ReloadImageSec " + project.CurrentSliceIndex.ToString());
                    ImageSection imageSection = item as ImageSection;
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
