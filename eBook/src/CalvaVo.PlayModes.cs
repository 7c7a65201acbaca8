/*
 * Switches the book viewer between a double-page flip view and a single-page practice view, and
 * handles page-change bookkeeping, express-mode switching, the page ball, wheel zoom, background
 * music, carrying user drawings across views and thumbnail note marks. Both mode initialisers
 * follow the same path: detach slice motherboards from their old containers, dispose the old
 * PlayFunction.PlayController, build and wire a new controller with the media elements and
 * project, lay out the view, then restore the slice index. Much of the state is shared through
 * static PlayFunction members, together with _currentIndex and flipContent.
 * SliceIndexChanged_Processing runs on each page change; it moves the page ball, may call
 * ExpressModeAction, then records the step. RecordWhiteboardObject must run before
 * CopyWhiteboardObject, which only replays the list the former builds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Xml.Linq;
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Resources;

using eBook.Model;
using ICloneable = eBook.Model.ICloneable;
using eBook.Control;
using eBook.Buttons;
using eBook.Controls;
using eBook.Buttons.ClickFunction;
using eBook.Utility;

namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        /// <summary>
        /// Sets up double-page flip mode. InsertLastPage is called on the project before any slice
        /// list is read here.
        /// </summary>
        private void InitFlipMode()
        {

            (presentationProject as DefaultProject).InsertLastPage();

            //题目编号1058 更换播放模式时，重设覆盖层内容
            if (flipContent != null)
            {
                // Only when a flip view already exists: a motherboard hosted as a ContentControl's
                // Content is detached by clearing that Content, because a UI element can have only
                // one parent and must be freed before it is placed again.
                foreach (IProcedureSlice ips in presentationProject.ProcedureList.ProcedureSlice)
                {
                    // Every slice is expected to be a GeneralProcedureSlice whose Motherboard is a
                    // Canvas; any other type makes this cast throw.
                    GeneralProcedureSlice gps = (GeneralProcedureSlice)ips;
                    //判断该whiteboard是否在contentcontrol中，若是，则把其清除出来
                    if (((Canvas)gps.Motherboard).Parent != null)
                    {
                        ContentControl cc = ((Canvas)gps.Motherboard).Parent as ContentControl;
                        if (cc != null)
                        {
                            cc.Content = null;
                        }
                    }
                }
                // The old flip view is hidden; a new FlipContent replaces it further down.
                flipContent.Visibility = Visibility.Collapsed;
            }

            if (CanvasLeft != null)
            {
                // The children are cleared first, then each motherboard is checked again for a
                // remaining parent.
                CanvasLeft.Children.Clear();

                foreach (IProcedureSlice ips in presentationProject.ProcedureList.ProcedureSlice)
                {
                    GeneralProcedureSlice gps = (GeneralProcedureSlice)ips;
                    //判断该whiteboard是否已经添加到了CanvasLeft里，是，则将其移除
                    if (((Canvas)gps.Motherboard).Parent != null)
                    {
                        // A motherboard still parented to CanvasLeft is removed from it; one held
                        // anywhere else is treated as the Content of a ContentControl and cleared.
                        if (((Canvas)gps.Motherboard).Parent == CanvasLeft)
                        {
                            CanvasLeft.Children.Remove((Canvas)gps.Motherboard);
                        }
                        else//清除其他地方的whiteboard
                        {
                            (((Canvas)gps.Motherboard).Parent as ContentControl).Content = null;
                        }

                    }
                }
            }

            // The previous controller is disposed and released before a new one is made, so only
            // one PlayController is active at a time.
            if (PlayFunction.PlayController != null)
            {
                PlayFunction.PlayController.Dispose();
                PlayFunction.PlayController = null;
            }

            PlayFunction.PlayController = new DoublePagePlayControl();

            // Flip mode resumes from PreviousReadingSliceIndex rather than from the project's
            // current slice index.
            _currentIndex = PreviousReadingSliceIndex;

            // A new FlipContent is built on every call and handed to the controller as its Flip
            // target.
            flipContent = new FlipContent(true);
            (PlayFunction.PlayController as DoublePagePlayControl).Flip = flipContent;
            

            PlayFunction.PlayController.MediaElement1 = MediaElement1;
            PlayFunction.PlayController.BgMusicMediaElement = BgMusicMediaElement;
            (PlayFunction.PlayController as DoublePagePlayControl).PageBall = PageBall;
            // The project is assigned after the media elements and page ball, and before the flip
            // content receives its data.
            PlayFunction.PlayController.Project = CurrentProject;

            (PlayFunction.PlayController as DoublePagePlayControl).CombinePageChangedEvent(false);
            // CombinePageChangedEvent is called with false just before SetData and with true just
            // after it, so filling the flip view is bracketed by the page-changed hookup being
            // switched off and back on.
            flipContent.SetData(CurrentProject as PresentationProject);
            (PlayFunction.PlayController as DoublePagePlayControl).CombinePageChangedEvent(true);

            wait.Begin();

            // The flip view is shown inside BorderBook; practice mode collapses this border and
            // uses BorderLeft instead.
            BorderBook.Child = flipContent;
            BorderBook.Visibility = Visibility.Visible;
            
            (PlayFunction.PlayController as DoublePagePlayControl).AddMotherboardIntoCanvas();

            // Removing the handler before adding it keeps exactly one subscription, however many
            // times a mode is initialised.
            lstThumbView.SelectionChanged -= lstThumbView_SelectionChanged;
            lstThumbView.SelectionChanged += lstThumbView_SelectionChanged;

            int pageIndex = _currentIndex;
            // In right-to-left page turning the flip view counts pages from the other end.
            // Example: LastSliceIndex 9 and _currentIndex 2 give pageIndex 7.
            if ((presentationProject as DefaultProject).PageTurnMode == "right") pageIndex = CurrentProject.LastSliceIndex - _currentIndex;
            flipContent.JumpTo_SelectedPage(pageIndex);

            // Background music. For project version "1" with music not already playing, it is
            // loaded, set to autoplay, started, and the volume is set to 1 and applied. For other
            // versions it is only reloaded when it is not playing or the project turns autoplay
            // off. Version "1" with music already playing is left alone.
            if (Config.ProjectVersion == "1" && (PlayFunction.PlayController.BgMusicMediaElement.CurrentState != System.Windows.Media.MediaElementState.Playing))
            {
                PlayFunction.PlayController.LoadBackgroundMusic(BgMusicMediaElement);
                PlayFunction.PlayController.BgMusicMediaElement.AutoPlay = true;

                PlayFunction.PlayController.PlayBackgroundMusic(true);

                PlayFunction.BackgroundVolume = 1;
                PlayFunction.PlayController.BackgroundVolumeControl(null);
            }
            else
            {
                if (Config.ProjectVersion != "1")
                {
                    if (BgMusicMediaElement.CurrentState != System.Windows.Media.MediaElementState.Playing || (GetCurrentProject() as DefaultProject).AutoplayBackgroundMusic == false)
                        PlayFunction.PlayController.LoadBackgroundMusic(BgMusicMediaElement);
                }
            }

            // Each refresh of the flip content calls RefreshFlash.
            flipContent.FlipContentRefreshed += RefreshFlash;

            (GetCurrentProject() as DefaultProject).CurrentSliceIndex = _currentIndex;

            // The resize handler is called directly so the new view is laid out for the current
            // size without waiting for a real resize.
            this.Content_Resized(this, EventArgs.Empty);

            // With ExtendCoverInSinglePage set, the dummy pages on both sides are hidden in this
            // mode.
            if (Config.ExtendCoverInSinglePage)
            {
                if (dummyPageLeft != null) dummyPageLeft.Visibility = Visibility.Collapsed;
                if (dummyPageRight != null) dummyPageRight.Visibility = Visibility.Collapsed;
            }

            if (Config.ApplicationExecutingMode == SilverlightExecutingMode.Chrome)
            {
                // Chrome only: a 500 ms one-shot timer that stops itself on its first tick, then
                // calls FlashSolution.TempStoppedFlashGo(1).
                System.Windows.Threading.DispatcherTimer t = new System.Windows.Threading.DispatcherTimer();
                t.Interval = new TimeSpan(0, 0, 0, 0, 500);
                t.Tick += (ssender, ee) =>
                    {
                        System.Windows.Threading.DispatcherTimer stoper = ssender as System.Windows.Threading.DispatcherTimer;
                        stoper.Stop();

                        FlashSolution.TempStoppedFlashGo(1);
                    };
                t.Start();
            }
            else if (Config.ApplicationExecutingMode == SilverlightExecutingMode.Safari)
            {
                // Safari only: a 500 ms one-shot timer. It resets each motherboard's opacity to 1,
                // stops any Flash player that has content, then takes the first slice's
                // motherboard out of CanvasLeft.
                System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
                timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
                timer.Tick += (tsender, te) =>
                    {
                        (tsender as System.Windows.Threading.DispatcherTimer).Stop();
                        UIElement motherboard = null;

                        foreach (IProcedureSlice ips in presentationProject.ProcedureList.ProcedureSlice)
                        {
                            GeneralProcedureSlice pslice = (GeneralProcedureSlice)ips;
                            // A motherboard is either a Canvas itself or the Canvas inside a
                            // ContentControl. If it is neither, the fresh empty Canvas stays and
                            // the loop over its children does nothing.
                            motherboard = new Canvas();
                            if (pslice.Motherboard is Canvas)
                                motherboard = pslice.Motherboard as Canvas;
                            else if (pslice.Motherboard is ContentControl)
                                motherboard = (pslice.Motherboard as ContentControl).Content as Canvas;

                            if (motherboard != null && motherboard is Canvas)
                            {
                                    ((Canvas)motherboard).Opacity = 1;
                                    foreach (UIElement item in ((Canvas)motherboard).Children)
                                    {
                                        // Only FlashPlayer children whose Content is set are
                                        // stopped; other elements are skipped.
                                        if (item is FlashPlayer)
                                        {
                                            if ((item as FlashPlayer).Content != null)
                                                ((item as FlashPlayer).Content as AxTSFlashLib.AxShockwaveFlash).Stop();
                                        }
                                    }
                            }
                        }

                        (presentationProject.ProcedureList.ProcedureSlice[0].Motherboard as Canvas).Opacity = 1;
                        // Removal repeats while CanvasLeft still reports the first slice's
                        // motherboard as a child.
                        while (CanvasLeft.Children.Contains(presentationProject.ProcedureList.ProcedureSlice[0].Motherboard as Canvas))
                            CanvasLeft.Children.Remove(presentationProject.ProcedureList.ProcedureSlice[0].Motherboard as Canvas);
                        
                    };
                timer.Start();
            }
        }


        /// <summary>
        /// Sets up single-page practice mode. The ready flag is cleared first, and the mode resumes
        /// from the project's CurrentSliceIndex, not from PreviousReadingSliceIndex.
        /// </summary>
        private void InitPracticePlay()
        {
            PlayFunction.IsPracticeModeReady = false;


            _currentIndex = presentationProject.CurrentSliceIndex;
            if (flipContent != null)
            {
                flipContent.Visibility = Visibility.Collapsed;
            }
            // As in flip mode, the old controller is disposed and released before it is replaced.
            if (PlayFunction.PlayController != null)
            {
                PlayFunction.PlayController.Dispose();
                PlayFunction.PlayController = null;
            }

            if (flipContent != null) flipContent.Visibility = Visibility.Collapsed;
            if (CanvasLeft != null)
            {
                // CanvasLeft is emptied so the new controller can place motherboards on it, and
                // the page ball is hidden until MovePageBall decides otherwise.
                CanvasLeft.Children.Clear();
            }
            PageBall.Visibility = Visibility.Collapsed;

            // The same controller instance is stored both as the general PlayController and as the
            // PracticePlayController.
            PlayFunction.PlayController = new PracticePlayFunctionsControl1();
            PlayFunction.PracticePlayController = PlayFunction.PlayController;
            PlayFunction.PlayController.MediaElement1 = MediaElement1;
            PlayFunction.PlayController.BgMusicMediaElement = BgMusicMediaElement;
            

            // The project and the borders are handed over before AddMotherboardIntoCanvas, which
            // follows them.
            PlayFunction.PlayController.Project = CurrentProject;

            (PlayFunction.PlayController as PracticePlayFunctionsControl1).CanvasLeft = CanvasLeft;
            (PlayFunction.PlayController as PracticePlayFunctionsControl1).BorderLeft = BorderLeft;
            (PlayFunction.PlayController as PracticePlayFunctionsControl1).BorderWidth = borderWidth;
            (PlayFunction.PlayController as PracticePlayFunctionsControl1).BorderColor = borderColor;
            (PlayFunction.PlayController as PracticePlayFunctionsControl1).BorderBook = BorderBook;
            
            (PlayFunction.PlayController as SinglePagePlayControlBase).AddMotherboardIntoCanvas();

            // Playback state starts at None in practice mode.
            PlayFunction.playState = PlayState.None;

            // BorderLeft hosts practice mode, and the flip view's BorderBook is collapsed.
            BorderLeft.Visibility = Visibility.Visible;
            BorderBook.Visibility = Visibility.Collapsed;

            // The resize handler is called directly so the new view is laid out at once.
            this.Content_Resized(this, EventArgs.Empty);

            // Removing the handler before adding it keeps a single subscription.
            lstThumbView.SelectionChanged -= lstThumbView_SelectionChanged;
            lstThumbView.SelectionChanged += lstThumbView_SelectionChanged;

            // Same background-music rules as in flip mode: version "1" starts the music at volume
            // 1 if it is not playing; other versions only reload it.
            if (Config.ProjectVersion == "1" && (PlayFunction.PlayController.BgMusicMediaElement.CurrentState != System.Windows.Media.MediaElementState.Playing))
            {
                PlayFunction.PlayController.LoadBackgroundMusic(BgMusicMediaElement);
                PlayFunction.PlayController.BgMusicMediaElement.AutoPlay = true;

                PlayFunction.PlayController.PlayBackgroundMusic(true);

                PlayFunction.BackgroundVolume = 1;
                PlayFunction.PlayController.BackgroundVolumeControl(null);

            }
            else
            {
                if (Config.ProjectVersion != "1")
                {
                    if (BgMusicMediaElement.CurrentState != System.Windows.Media.MediaElementState.Playing || (GetCurrentProject() as DefaultProject).AutoplayBackgroundMusic == false)
                        PlayFunction.PlayController.LoadBackgroundMusic(BgMusicMediaElement);
                }
            }

            (PlayFunction.PlayController as SinglePagePlayControlBase).ShowPageTurnEffect(false);

            // Any drawing board left open is closed before the practice page is shown.
            PlayFunction.DrawingBoardCollection.closeOpenedBoard();

            // The resume index is written back to the project once the controller is fully set up.
            CurrentProject.CurrentSliceIndex = _currentIndex;

            if (Config.ExtendCoverInSinglePage)
            {
                if (dummyPageLeft != null) dummyPageLeft.Visibility = Visibility.Collapsed;
                if (dummyPageRight != null) dummyPageRight.Visibility = Visibility.Collapsed;
            }

        }

        /// <summary>
        /// Plays the project's background music with the file name and volume stored on it. With no
        /// project, or an empty file name, nothing is played.
        /// </summary>
        private void PlayBackgroundMusic(MediaElement mediaElement)
        {
            string backgroundMusicFileName = string.Empty;
            double backgroundMusicVolume = 0;

            if (CurrentProject != null)
            {
                backgroundMusicFileName = ((DefaultProject)CurrentProject).BackgroundMusicFileName;
                backgroundMusicVolume = ((DefaultProject)CurrentProject).BackgroundMusicVolume;
            }

            if (!string.IsNullOrEmpty(backgroundMusicFileName))
            {
                PlayFunction.PlayAudio(mediaElement, backgroundMusicFileName, backgroundMusicVolume, false);
            }
        }

        /// <summary>
        /// 记录所有whiteboardObject对象
        /// </summary>
        private void RecordWhiteboardObject()
        {
            // The list is rebuilt on every call, so only the drawings present at this moment are
            // kept.
            whiteboardObjectRecordLists = new List<WhiteboardObjectRecordList>();

            if (CurrentProject != null)
            {
                // For each slice, user-drawn objects that implement ICloneable are cloned from
                // both presentation and practice motherboards. Each clone is tagged with its
                // motherboard's SliceIndex. Objects not drawn by the user, or not cloneable, are
                // skipped.
                foreach (IProcedureSlice ps in CurrentProject.ProcedureList.ProcedureSlice)
                {
                    PresentationMotherboard whiteboard = (ps.Motherboard as PresentationMotherboard);
                    if (whiteboard != null)
                    {
                        foreach (UIElement element in whiteboard.Children)
                        {
                            WhiteboardObjectBase whiteboardObject = element as WhiteboardObjectBase;
                            if (whiteboardObject != null)
                            {
                                if (whiteboardObject.IsUserDrawing && whiteboardObject is ICloneable)
                                {
                                    WhiteboardObjectRecordList record = new WhiteboardObjectRecordList();
                                    record.SliceIndex = whiteboard.SliceIndex;
                                    record.WhiteboardObject = ((ICloneable)whiteboardObject).Clone();
                                    whiteboardObjectRecordLists.Add(record);
                                }
                            }
                        }
                    }

                    PracticeMotherboard practiceMotherboard = (ps.Motherboard as PracticeMotherboard);
                    if (practiceMotherboard != null)
                    {
                        foreach (UIElement element in practiceMotherboard.Children)
                        {
                            WhiteboardObjectBase whiteboardObject = element as WhiteboardObjectBase;
                            if (whiteboardObject != null)
                            {
                                if (whiteboardObject.IsUserDrawing && whiteboardObject is ICloneable)
                                {
                                    WhiteboardObjectRecordList record = new WhiteboardObjectRecordList();
                                    record.SliceIndex = practiceMotherboard.SliceIndex;
                                    record.WhiteboardObject = ((ICloneable)whiteboardObject).Clone();
                                    whiteboardObjectRecordLists.Add(record);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 拷贝record中的whiteboardObject
        /// </summary>
        private void CopyWhiteboardObject()
        {
            // Replays the recorded clones onto the current project. Each record's object is added
            // to every presentation or practice motherboard whose SliceIndex matches its own. The
            // stored clone itself is added, not a fresh copy, so a record can be placed once until
            // RecordWhiteboardObject builds new clones.
            if (whiteboardObjectRecordLists != null)
            {
                if (whiteboardObjectRecordLists.Count > 0)
                {
                    foreach (var record in whiteboardObjectRecordLists)
                    {
                        foreach (IProcedureSlice ps in CurrentProject.ProcedureList.ProcedureSlice)
                        {
                            PresentationMotherboard whiteboard = (ps.Motherboard as PresentationMotherboard);
                            if (whiteboard != null)
                            {
                                if (whiteboard.SliceIndex == record.SliceIndex)
                                {
                                    whiteboard.Children.Add(record.WhiteboardObject);
                                    // The priority handler is removed before it is added, so the
                                    // new motherboard's ChangeObjectPriority is attached only
                                    // once.
                                    record.WhiteboardObject.GetPriorityEvent -= new EventHandler(whiteboard.ChangeObjectPriority);
                                    record.WhiteboardObject.GetPriorityEvent += new EventHandler(whiteboard.ChangeObjectPriority);
                                }
                            }

                            PracticeMotherboard practiceMotherboard = (ps.Motherboard as PracticeMotherboard);
                            if (practiceMotherboard != null)
                            {
                                if (practiceMotherboard.SliceIndex == record.SliceIndex)
                                {
                                    practiceMotherboard.Children.Add(record.WhiteboardObject);
                                    // Same single-subscription step for practice motherboards.
                                    record.WhiteboardObject.GetPriorityEvent -= new EventHandler(practiceMotherboard.ChangeObjectPriority);
                                    record.WhiteboardObject.GetPriorityEvent += new EventHandler(practiceMotherboard.ChangeObjectPriority);
                                }
                            }
                        }
                    }
                }
            }
        }


        #region btnFullScreen_Click
        /// <summary>
        /// Toggles between full screen and embedded mode according to the host's current
        /// IsFullScreen. RecoveryBack runs after either switch.
        /// </summary>
        private void btnFullScreen_Click(object sender, RoutedEventArgs e)
        {
            if (Application.Current.Host.Content.IsFullScreen)
            {
                FullScreenSwitcher.ToEmbeddedMode();
            }
            else
            {
                FullScreenSwitcher.ToFullScreenMode(this);
            }

            RecoveryBack();
        }

        #endregion

        /// <summary>
        /// Runs on every slice change. The sender must be a DefaultProject, because it is cast to
        /// one to read the index.
        /// </summary>
        void SliceIndexChanged_Processing(object sender, EventArgs e)
        {
            // Popups and the discussion image layer are closed so nothing from the previous page
            // stays on screen.
            PlayFunction.HideDiscussionImageLayer();
            PlayFunction.PopupToolBarType = PopupToolBarType.None;
            PlayFunction.CalvaVo.PopupToolBar.Visibility = Visibility.Collapsed;

            // The page number is shown 1-based: slice index 4 displays "5".
            if (eBook.Buttons.PageNumberButton.ShowPageNumber != null) 
                eBook.Buttons.PageNumberButton.ShowPageNumber.Text = Convert.ToString(((DefaultProject)sender).CurrentSliceIndex + 1);

            MovePageBall();

            // Unless the book starts zoomed in, the screen returns to object selection, and any
            // drawing tool is cleared on every page change.
            if (!Config.StartAtZoomUp)
                PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
            
            PlayFunction.DrawingType = DrawingType.None;

            ShowWhiteBoardLink();

            // Express-mode switching is held back until initial loading has finished.
            if (iseBookInitialLoadingComplete)
                ExpressModeAction();

            // Runs last, after the mode may have changed, so the recorder sees the final mode.
            CompleteThisStep();
        }

        /// <summary>
        /// Records a completed step, in practice mode or while an operation is in progress, but
        /// only once per distinct slice. RecordedSliceIndex blocks repeats: staying on slice 3
        /// records nothing, and moving to 4 records step 4 with that slice's description as plain
        /// text.
        /// </summary>
        protected void CompleteThisStep()
        {
            if (PlayFunction.OpMode == OperationMode.Practice
                || PlayFunction.OperactionState == eBook.Model.PlayFunction.OperactionStates.Operacting)
            {
                if (CurrentProject.CurrentSliceIndex != RecordedSliceIndex)
                {
                    SingletonOperationRecorder.Instance.SingleStepRecordInRecodring.stepArgsInSlice = new StepArgsOfEachSlice
                    {
                        stepName = CurrentProject.ProcedureList.ProcedureSlice[CurrentProject.CurrentSliceIndex].Description.ExtractPlainTextFromRTBXAML()
                    };

                    SingletonOperationRecorder.Instance.SingleStepRecordInRecodring.stepID = CurrentProject.CurrentSliceIndex;
                    SingletonOperationRecorder.Instance.StepComplete();
                    RecordedSliceIndex = CurrentProject.CurrentSliceIndex;
                }
            }
        }

        /// <summary>
        /// Switches automatically into practice mode when the current slice needs it, and back to
        /// the saved mode when it does not. It returns true only when the slice needs practice. It
        /// acts only when no forced switch is running, express mode is on, the launch mode is
        /// Normal, and the mode is Practice, Presentation, or UnLoaded with
        /// testExpressActioninLoading set. Presentation2 is not among these modes.
        /// </summary>
        public Boolean ExpressModeAction()
        {
            Boolean haveSwitchModeInExpressMode = false;

            if (!PlayFunction.InForcingModeSwitch)
            {
                if (Config.IsUsingExpressMode)
                {
                    if (Config.SelectedLaunchMode == LaunchMode.Normal)
                    {

                        if ((PlayFunction.OpMode == OperationMode.Practice || PlayFunction.OpMode == OperationMode.Presentation)
                                || (PlayFunction.OpMode == OperationMode.UnLoaded && testExpressActioninLoading == true)
                            )
                        {
                            GlobalSetting.IsDraging = false;

                            IProject currentProject = GetCurrentProject();
                            // With no project loaded, the method returns false at once.
                            if (currentProject == null) return false;
                            DefaultProject dp = currentProject as DefaultProject;
                            Boolean checkExam = false;
                            if (dp != null)
                            {
                                GeneralProcedureSlice gps = dp.CurrentProcedure as GeneralProcedureSlice;
                                if (gps != null)
                                {
                                    checkExam = gps.IsContainExamFinishButton();
                                }
                                // A slice needs practice when it has an exam finish button. It
                                // also needs practice when it has correlation items or is an
                                // InteractiveProcedureSlice, as long as it is not a
                                // SwitchProcedureSlice. An exam finish button counts even on a
                                // switch slice.
                                int interactionitems = ((GeneralProcedureSlice)dp.CurrentProcedure).CorelationItems.Count;
                                //题目编号351 软件启动时,如果第一页上有练习按钮,视为自动进入练习模式
                                if (checkExam || ((interactionitems > 0 || dp.CurrentProcedure is InteractiveProcedureSlice) && !(dp.CurrentProcedure is SwitchProcedureSlice)))
                                {
                                    haveSwitchModeInExpressMode = true;
                                    // The current mode is saved in OPModeWithExpressMode before
                                    // switching to practice, so a later slice without exercises
                                    // can return to it. If already in practice, nothing is saved
                                    // or switched.
                                    if (!(PlayFunction.OpMode == OperationMode.Practice))
                                    {
                                        PlayFunction.OPModeWithExpressMode = PlayFunction.OpMode;

                                        ExamMode examMode = new ExamMode();
                                        examMode.clickaction();

                                    }
                                }
                                else
                                {
                                    // Returns to the saved mode only when it differs from the
                                    // current one. Presentation2 restores the double-page view and
                                    // Presentation the single-page view; any other saved value
                                    // switches nothing.
                                    if (!(PlayFunction.OpMode == PlayFunction.OPModeWithExpressMode))
                                    {
                                        switch (PlayFunction.OPModeWithExpressMode)
                                        {
                                            case OperationMode.Presentation2:
                                                DoublePage doublePageMode = new DoublePage();
                                                doublePageMode.clickaction();
                                                break;
                                            case OperationMode.Presentation:
                                                SinglePage singlePageMode = new SinglePage();
                                                singlePageMode.clickaction();
                                                break;
                                        }

                                        // After switching back, the initial playback state is
                                        // restored: Playing presses Play, Stopped presses Stop,
                                        // and any other state leaves playback alone.
                                        if (PlayFunction.InitialPlayState == PlayState.Playing)
                                        {
                                            Play play = new Play();
                                            play.clickaction();
                                        }
                                        else if (PlayFunction.InitialPlayState == PlayState.Stopped)
                                        {
                                            Stop stop = new Stop();
                                            stop.clickaction();
                                        }
                                    }
                                }

                                // Button images are refreshed whenever a DefaultProject is
                                // present, whether or not the mode changed.
                                buttonImageControl.ChangeImage();

                            }
                        }
                    }
                }
            }

            return haveSwitchModeInExpressMode;
        }

        /// <summary>
        /// Places the page-ball marker under the active page. It does nothing while no controller
        /// exists.
        /// </summary>
        private void MovePageBall()
        {
            if (PlayFunction.PlayController == null) return;

            IProject currentProject = GetCurrentProject();
            if (PlayFunction.OpMode == OperationMode.Presentation2)
            {
                if (PlayFunction.PlayController != null)
                {
                    // In double-page mode the ball sits 5 units below the spread. Its left edge is
                    // at X + W/2 for the left page or X + W + W/2 for the right page. Example: X =
                    // 100 and W = 400 give 300 or 700.
                    PlayFunction.ChangePageBallPic("2", PageBall, 20, 20);

                    switch ((currentProject as DefaultProject).PageTurnMode)
                    {
                        // In left page turning an odd slice index sits on the left page and an
                        // even one on the right; right page turning swaps them. Any other
                        // PageTurnMode value leaves the position unchanged, but the ball is still
                        // shown.
                        case "left":
                            if (currentProject.CurrentSliceIndex % 2 == 1)
                            {
                                PageBall.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.MotherboardWidth / 2);
                                PageBall.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight + 5);
                            }
                            else
                            {
                                PageBall.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.MotherboardWidth + PlayFunction.PlayControlProperty.MotherboardWidth / 2);
                                PageBall.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight + 5);
                            }
                            break;
                        case "right":
                            if (currentProject.CurrentSliceIndex % 2 == 1)
                            {
                                PageBall.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.MotherboardWidth + PlayFunction.PlayControlProperty.MotherboardWidth / 2);
                                PageBall.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight + 5);
                            }
                            else
                            {
                                PageBall.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.MotherboardWidth / 2);
                                PageBall.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight + 5);
                            }
                            break;
                    }

                    PageBall.Visibility = Visibility.Visible;

                    wait.Begin();
                }
            }
            else if (PlayFunction.OpMode == OperationMode.Practice)
            {
                // In practice mode the ball is hidden first. It is shown again with the "3"
                // picture under the left half only when the slice has correlation items.
                PageBall.Visibility = Visibility.Collapsed;
                wait.Stop();
                if (currentProject.CurrentSliceIndex <= PlayFunction.PlayController.Project.LastSliceIndex)
                {
                    IProcedureSlice item = PlayFunction.PlayController.Project.ProcedureList.ProcedureSlice[CurrentProjectSliceIndex];
                    if (item != null)
                    {
                        if (item.CorelationItems.Count > 0)
                        {
                            PlayFunction.ChangePageBallPic("3", PageBall, 20, 20);
                            PageBall.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.MotherboardWidth / 2);
                            PageBall.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight + 5);
                            PageBall.Visibility = Visibility.Visible;

                            wait.Begin();
                        }
                    }
                }
            }
            else
            {
                // Every other mode hides the ball and stops the wait animation.
                PageBall.Visibility = Visibility.Collapsed ;
                wait.Stop();
            }
        }

        /// <summary>
        /// 当鼠标在书本上滚动则放大
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContentGrid_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Wheel acceleration: a notch within 50 ms of the previous one doubles the multiplier,
            // and a slower one resets it to 1. Example: three quick notches give 1, 2, 4; with
            // SmallChange 0.1 the third moves the zoom target by 0.4.
            TimeSpan span = (DateTime.Now - pwheel);
            Debug.WriteLine("[WheelTimeTick] " + span.TotalMilliseconds);
            pwheel = DateTime.Now;
            if (span.TotalMilliseconds <= 50)
                wheelaccerate *= 2;
            else
                wheelaccerate = 1;
            // Zoom only changes when layout changes are allowed. The target is the slider value
            // plus or minus the scaled step, depending on the wheel direction.
            if (PlayFunction.CanChangeRaioAndLayoutState)
            {
                double zoomvalue = 0;
                if (e.Delta > 0)
                {
                    zoomvalue = ToolBar.Slider.Value + ToolBar.Slider.SmallChange * wheelaccerate;
                }
                else
                {
                    zoomvalue = ToolBar.Slider.Value - ToolBar.Slider.SmallChange * wheelaccerate;
                }

                PlayFunction.ZoomAnimationController.SetZoomRange(zoomvalue);
                PlayFunction.ZoomAnimationController.Play();
            }
            // The drag tool is always selected after a wheel event. At a slider value of exactly 1
            // the select tool is chosen instead.
            DargBook dragbook = new DargBook();
            dragbook.click();

            if (ToolBar.Slider.Value == 1)
            {
                SelectFunction selectfunction = new SelectFunction();
                selectfunction.click();
            }

            buttonImageControl.ChangeImage();
        }

        #region Thumb NoteMark Control

        /// <summary>
        /// Shows or hides one thumbnail note mark. An index beyond the list is ignored.
        /// </summary>
        private void SetNoteMarkState(int numberindex, bool onOff)
        {
            if (numberindex >= NoteMarskOnThumb.Count) return;

            NoteMarskOnThumb[numberindex].Visibility = onOff ? Visibility.Visible : Visibility.Collapsed;
        }

        public void UpdateNoteMarksOnThumb()
        {
            // Each ProcedureSlice element in the added-note XML is wrapped with its
            // UserCreateObjectList, and each element is expected to carry one.
            XElement container = eBook.Utility.Book.NoteUtility.Instance.GetAddedNoteXML();

            IEnumerable<XElement> motherboardelements = container.Elements("ProcedureSlice");

            List<XElement> xelements =motherboardelements.Select(item => { return new XElement("MotherBoard_" + item.GetValueAsInt("SliceIndex"), item.Element("UserCreateObjectList")); }).ToList();

            for (int idx = 0; idx < xelements.Count; idx++)
            {
                XElement xeSingle = xelements[idx];
                
                // A mark is turned on when the slice's user-object list has any child element.
                // Marks are matched by position in the XML, not by the SliceIndex value.
                bool onOff = xeSingle.Element("UserCreateObjectList").HasElements;
                
                this.SetNoteMarkState(idx, onOff);

            }
        }

        #endregion

        #region private void InitThumb()

        /// <summary>
        /// Rebuilds the thumbnail list and note marks from scratch. The mark list starts empty and
        /// the thumbnail items are cleared first.
        /// </summary>
        private void InitThumb()
        {
            NoteMarskOnThumb = new System.Collections.Generic.List<Image>();

            if (lstThumbView != null) lstThumbView.Items.Clear();

            hasMakeThumb = "1";

            // sliceIndex counts every slice, including those skipped as unavailable, so each
            // thumbnail keeps its slice's real index.
            int sliceIndex = 0;
            foreach (IProcedureSlice ps in presentationProject.ProcedureList.ProcedureSlice)
            {
                var ok = IsThisSliceAvaliable(presentationProject, sliceIndex, ps);
                if (ok) MakeThumbFromProcedureSlice(ps, sliceIndex);
                sliceIndex++;
            }

            // The thumbnail list is built hidden, and note marks are updated only after the
            // thumbnail pass.
            lstThumbView.Visibility = Visibility.Collapsed;

            this.UpdateNoteMarksOnThumb();
        }

        #endregion
    }
}
