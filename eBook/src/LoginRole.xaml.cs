/*
 * Switches the reader between single-page, double-page and practice views and moves between pages,
 * working through the shared Model.PlayFunction state, chiefly OpMode and the PlayController each
 * mode installs. GoToPage checks a target index, tears down video and Flash state, then hands the
 * jump to a page-flip layer or to the project's CurrentSliceIndex, depending on OpMode. Each mode
 * switch sets OpMode before running that mode's initialiser, resets the default grid translation
 * and refreshes Flash placement. Mouse handlers drag the content grid, and one-shot
 * DispatcherTimers resume stopped Flash content after short delays.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;


namespace eBook
{
    public partial class CalvaVo
    {
        /// <summary>
        /// Moves to a zero-based slice index and returns true, or returns false. Past the first
        /// check it closes any video window, clears flip images, may broadcast a PageTurn command
        /// and clears Flash objects before asking IsThisSliceAvaliable, so a refused slice still
        /// leaves those steps done. After the mode-specific jump it raises JumpPage, hides
        /// thumbnails, resets the drawing tool and notifies the current procedure's motherboard.
        /// </summary>
        public bool GoToPage(int index)
        {
            // -1 serves as a no-selection value; both cases return before any of the teardown
            // below runs, so nothing changes.
            if (index == this.CurrentProjectSliceIndex || index == -1) return false;

            #region 关闭视频组件
            Model.PlayFunction.CalvaVo.RequestCloseVideoDisplayWindow();
            #endregion

            if (flipContent != null)//将翻页动画的图片进行清除
                this.flipContent.beforePageTurn(null, null);

            // The PageTurn command carries the target index as text, so index 7 is sent as "7"; it
            // is raised only when canSendeBookCommand is set.
            if (canSendeBookCommand)
            {
                Model.PlayFunction.PlayController.ArisePageActionEvent(PlayWorkFunction.BookCommandType.PageTurn, index.ToString());
            }

            // This initial value is replaced straight away by the availability result, and that
            // result is what the method finally returns.
            bool flg = true;

            // 切换页面之前清理 Objects Reference           
            if (index != this.CurrentProjectSliceIndex)
                Utility.FlashSolution.ClearFlashObjects();

            Model.IProject tempCurrentProject = this.GetCurrentProject();

            // Availability is judged on the project returned by GetCurrentProject; a false result
            // ends the method here with false.
            flg = this.IsThisSliceAvaliable(tempCurrentProject, index);

            if (!flg)
                return flg;

            // Double-page mode and animated single-page mode move a flip layer, while plain
            // single-page mode and practice mode set CurrentSliceIndex directly. Any other OpMode
            // skips the jump but still runs the steps after the switch.
            switch (Model.PlayFunction.OpMode)
            {
                case Utility.OperationMode.Presentation2:
                    // The cast expects the Presentation2 controller to be a DoublePagePlayControl;
                    // with any other type dppc is null and the member access below throws.
                    Control.DoublePagePlayControl dppc = Model.PlayFunction.PlayController as Control.DoublePagePlayControl;
                    // In "left" page-turn mode flip pages follow slice order; in any other mode
                    // they are counted from the end, so with LastSliceIndex 9 a jump to slice 2
                    // lands on flip page 7.
                    if ((presentationProject as Model.DefaultProject).PageTurnMode == "left")
                    {
                        if (dppc.Flip != null)
                        {
                            dppc.Flip.JumpTo_SelectedPage(index);
                        }
                    }
                    else
                    {
                        if (dppc.Flip != null)
                        {
                            dppc.Flip.JumpTo_SelectedPage((this.CurrentProject as Model.DefaultProject).LastSliceIndex - index);
                        }
                    }

                    // Whiteboard Flash content is reloaded for the new index even when Flip is
                    // null.
                    dppc.ReloadFlashSectionOrObjectOnWhiteboard(index);

                    break;
                // Media still playing is stopped before single-page navigation; the cast expects a
                // PresentationPlayFunctionsControl1 controller.
                case Utility.OperationMode.Presentation:
                    ((Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1)).TryStopEveryMediaIfPageTurn();

                    // SinglePageTurn "1" selects the animated layer, which uses its own page
                    // numbering; any other value only sets the slice index.
                    if (Utility.Config.SinglePageTurn == "1")//如果是动画翻页，则让动画翻页层进到需要的页码
                    {
                        if ((presentationProject as Model.DefaultProject).PageTurnMode == "left")
                        {
                            if ((Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).Flip != null)
                            {
                                // Left mode maps slice n to flip page 2n-1, clamped at 0: slice 0
                                // gives -1 and becomes 0, slice 3 gives 5.
                                int a = index * 2 - 1;
                                if (!(a > 0))
                                {
                                    a = 0;
                                }

                                (Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).Flip.JumpTo_SelectedPage(a);
                            }
                        }
                        else
                        {
                            if ((Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).Flip != null)
                            {
                                // Right mode mirrors the index first: with LastSliceIndex 10,
                                // slice 4 gives (10-4)*2-1 = 11. The last slice would give -1, so
                                // it is sent to page 0 instead.
                                if (presentationProject.LastSliceIndex != index)
                                {
                                    (Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).Flip.JumpTo_SelectedPage((presentationProject.LastSliceIndex - index) * 2 - 1);
                                }
                                else
                                {
                                    (Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).Flip.JumpTo_SelectedPage(0);
                                } 
                            }
                        }
                    }
                    else
                    {
                        // Without the flip layer, the page change is driven by setting
                        // CurrentSliceIndex on the project from GetCurrentProject.
                        tempCurrentProject.CurrentSliceIndex = index;
                    }
                    
                    break;
                case Utility.OperationMode.Practice:
                    // Practice mode has no flip layer, so only the slice index changes.
                    tempCurrentProject.CurrentSliceIndex = index;
                    break;
            }

            // JumpPage subscribers are told after the jump is issued, with this instance as
            // sender.
            if (Model.PlayFunction.JumpPage != null) Model.PlayFunction.JumpPage(this, EventArgs.Empty);

            // Every completed jump collapses the thumbnail list and turns off the active drawing
            // tool.
            this.lstThumbView.Visibility = Visibility.Collapsed;
            Model.PlayFunction.DrawingType = Utility.DrawingType.None;

            // In Chrome and Safari modes, TempStoppedFlashGo(1) is deferred by a one-shot 500 ms
            // timer; other execution modes skip this call here.
            if (Utility.Config.ApplicationExecutingMode == Utility.SilverlightExecutingMode.Chrome || Utility.Config.ApplicationExecutingMode == Utility.SilverlightExecutingMode.Safari)
            {
                System.Windows.Threading.DispatcherTimer dt = new System.Windows.Threading.DispatcherTimer();
                dt.Interval = new TimeSpan(0, 0, 0, 0, 500);
                dt.Tick += (ssender, ee) =>
                {
                    // The timer stops itself on its first tick, so the resume call runs once per
                    // page change.
                    System.Windows.Threading.DispatcherTimer dt2 = ssender as System.Windows.Threading.DispatcherTimer;
                    dt2.Stop();
                    Utility.FlashSolution.TempStoppedFlashGo(1);
                };
                dt.Start();
            }

            #region 主要是直接调用onPageIndexChangeStart方法
            // Both branches call onPageIndexChangeStart on the motherboard of
            // presentationProject's current procedure. Practice shares the first branch. The call
            // is skipped when the project is not a DefaultProject or the motherboard is not a
            // DefaultMotherboard.
            if (Model.PlayFunction.OpMode == Utility.OperationMode.Presentation || Model.PlayFunction.OpMode == Utility.OperationMode.Practice)
            {
                Model.DefaultProject project = null;
                project = presentationProject as Model.DefaultProject;
                if (project != null)
                {
                    Model.DefaultMotherboard board = project.CurrentProcedure.Motherboard as Model.DefaultMotherboard;
                    if (board != null)
                    {
                        board.onPageIndexChangeStart();
                    }
                }
            }
            else if (Model.PlayFunction.OpMode == Utility.OperationMode.Presentation2)
            {
                Model.DefaultProject project = null;
                project = presentationProject as Model.DefaultProject;
                if (project != null)
                {
                    Model.DefaultMotherboard board = project.CurrentProcedure.Motherboard as Model.DefaultMotherboard;
                    if (board != null)
                    {
                        board.onPageIndexChangeStart();
                    }
                }
            }
            #endregion

            //焦点处理，确保译文文本框不会自动
            FocusItemRTB.Focus();
            // flg is true here because every false result returned earlier.
            return flg;
        }

        #region tbPageNum
        /// <summary>
        /// Accepts only text that parses as an int greater than zero: "5" passes, while "0", "-2",
        /// "" and "abc" fail.
        /// </summary>
        private bool IsNumeric(string InputValue)
        {
            int returnNum = 0;
            return int.TryParse(InputValue, out returnNum) && returnNum > 0;
        }
        /// <summary>
        /// Treats the box text as a 1-based page number. Invalid or out-of-range input is replaced
        /// with the current page shown 1-based, and valid input jumps to the matching zero-based
        /// slice.
        /// </summary>
        private void tbPageNum_TextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox txt = sender as TextBox;
            if (!this.IsNumeric(txt.Text))
            {
                txt.Text = Convert.ToString(this.CurrentProjectSliceIndex + 1);
            }
            else
            {
                // Converts to zero-based: typing "5" targets slice 4, which must not exceed
                // CurrentProject's LastSliceIndex.
                int tempTotal = int.Parse(txt.Text) - 1;
                if (tempTotal < 0 || tempTotal > this.CurrentProject.LastSliceIndex)
                {
                    txt.Text = Convert.ToString(this.CurrentProjectSliceIndex + 1);
                }
                else
                    GoToPage(tempTotal);
            }
        }
        #endregion

        /// <summary>
        /// Restores the view through RecoveryBack and repositions Flash, then returns the tool
        /// state to no drawing and object selection.
        /// </summary>
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            this.RecoveryBack();
            this.FlashRefreshMethod();
            Model.PlayFunction.DrawingType = Utility.DrawingType.None;
            Model.PlayFunction.ScreenOpState = Utility.ScreenOpState.ObjectSelecting;
        }

        /// <summary>
        /// Overload for calls from code. It matches the click handler but also resumes temporarily
        /// stopped Flash before the refresh.
        /// </summary>
        public void btnRefresh_Click()
        {
            this.RecoveryBack();
            Utility.FlashSolution.TempStoppedFlashGo(1);
            this.FlashRefreshMethod();
            Model.PlayFunction.DrawingType = Utility.DrawingType.None;
            Model.PlayFunction.ScreenOpState = Utility.ScreenOpState.ObjectSelecting;
        }

        #region 字体颜色线条颜色
        /// <summary>
        /// visibleFloatWindow tracks the one float window the color buttons have shown; closing it
        /// also clears the reference.
        /// </summary>
        private void CloseOpenedFloatWindow()
        {
            if (this.visibleFloatWindow != null)
            {
                visibleFloatWindow.Close();
                visibleFloatWindow = null;
            }
        }

        /// <summary>
        /// Toggles the word color picker. Any other tracked float window is closed first, so
        /// opening one picker closes the other.
        /// </summary>
        private void btnTextColor_Click(object sender, RoutedEventArgs e)
        {
            if (this.visibleFloatWindow != this.floatWindowWordColorPicker)
                CloseOpenedFloatWindow();
            this.visibleFloatWindow = this.floatWindowWordColorPicker;

            double windowWidth = Model.PlayFunction.PlayControlProperty.WindowWidth;
            double windowHeight = Model.PlayFunction.PlayControlProperty.WindowHeight;
            
            // On first show the picker is wrapped in a new Grid that becomes the window content;
            // later shows reuse that content.
            if (!floatWindowWordColorPicker.IsOpen)
            {
                if (this.floatWindowWordColorPicker.Content == null)
                {
                    this.floatWindowWordColorPicker.Content = new Grid();
                    (this.floatWindowWordColorPicker.Content as Grid).Children.Add(this.wordColorPicker);
                }

                floatWindowWordColorPicker.Show();
            }
            else
            {
                // A second click on an open picker closes it and clears the tracked window.
                floatWindowWordColorPicker.Close();
                this.visibleFloatWindow = null;
            }
        }


        /// <summary>
        /// Uses the same toggle logic as the text color button, here for the line color picker and
        /// its float window.
        /// </summary>
        private void btnLineColor_Click(object sender, RoutedEventArgs e)
        {
            if (this.visibleFloatWindow != this.floatWindowLineColorPicker)
                CloseOpenedFloatWindow();
            this.visibleFloatWindow = this.floatWindowLineColorPicker;

            double windowWidth = Model.PlayFunction.PlayControlProperty.WindowWidth;
            double windowHeight = Model.PlayFunction.PlayControlProperty.WindowHeight;
            
            if (!floatWindowLineColorPicker.IsOpen)
            {
                if (this.floatWindowLineColorPicker.Content == null)
                {
                    this.floatWindowLineColorPicker.Content = new Grid();
                    (this.floatWindowLineColorPicker.Content as Grid).Children.Add(this.lineColorPicker);
                }

                floatWindowLineColorPicker.Show();
            }
            else
            {
                floatWindowLineColorPicker.Close();
                this.visibleFloatWindow = null;
            }
        }

        #endregion

        #region 单页播放
        /// <summary>
        /// Does nothing when already in single-page mode; otherwise OpMode is set before
        /// InitSinglePagePlay runs.
        /// </summary>
        private void btnSingle_Click(object sender, EventArgs e)
        {
            if (Model.PlayFunction.OpMode == Utility.OperationMode.Presentation)
            {
                return;
            }
            Model.PlayFunction.OpMode = Utility.OperationMode.Presentation;

            this.InitSinglePagePlay();

            EnvironmentSetting.DefaultGridTranslateTransformX = 0;
            EnvironmentSetting.DefaultGridTranslateTransformY = 0;

            this.RecoveryBack();

            this.FlashRefreshMethod();

            Model.PlayFunction.DrawingBoardCollection.closeOpenedBoard();
            // closeOpenedBoard runs in every case, but the drawing board link is shown and
            // repositioned only when the current slice has drawings.
            if (Model.PlayFunction.DrawingBoardCollection.isDrawed(this.CurrentProject.CurrentSliceIndex))
            {
                this.DrawingBoardLink.Visibility = Visibility.Visible;
                this.MoveDrawingBoardLink();
            }
            else
                this.DrawingBoardLink.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 单页播放
        /// </summary>
        public void SinglePagePlay()
        {
            // Both flags are set even when the method then returns early because single-page mode
            // is already active.
            Model.PlayFunction.CanChangeRaioAndLayoutState = true;
            Model.PlayFunction.PlayController.CanUserReaction = true;

            if (Model.PlayFunction.OpMode == Utility.OperationMode.Presentation)
            {
                return;
            }

            // ExamMode sets RecoverAnswerHint when it hides answer hints; leaving practice shows
            // them again and clears the flag.
            if (Model.PlayFunction.RecoverAnswerHint)
            {
                Model.PlayFunction.AnswerHintSwitch = Utility.AnswerHint.Show;
                Model.PlayFunction.RecoverAnswerHint = false;
            }

            // 单页播放初始化
            if (this.SinglePageInit != null)
                this.SinglePageInit(this, EventArgs.Empty);
            
            // SinglePageInit was raised before this assignment, so its handlers still see the
            // previous mode.
            Model.PlayFunction.OpMode = Utility.OperationMode.Presentation;

            this.InitSinglePagePlay();

            EnvironmentSetting.DefaultGridTranslateTransformX = 0;
            EnvironmentSetting.DefaultGridTranslateTransformY = 0;

            this.RecoveryBack();

            this.FlashRefreshMethod();

            Model.PlayFunction.DrawingBoardCollection.closeOpenedBoard();
            if (Model.PlayFunction.DrawingBoardCollection.isDrawed(this.CurrentProject.CurrentSliceIndex))
            {
                this.DrawingBoardLink.Visibility = Visibility.Visible;
                this.MoveDrawingBoardLink();
            }
            else
                this.DrawingBoardLink.Visibility = Visibility.Collapsed;

            // buttonImageControl, when present, updates its image after the switch.
            if (buttonImageControl != null)
                buttonImageControl.ChangeImage();
        }
        #endregion

        #region 双页播放

        /// <summary>
        /// Double-page counterpart of btnSingle_Click; unlike it, this does not call RecoveryBack
        /// or close the open drawing board.
        /// </summary>
        private void btnDouble_Click(object sender, EventArgs e)
        {
            if (Model.PlayFunction.OpMode == Utility.OperationMode.Presentation2)
            { return; }

            Model.PlayFunction.OpMode = Utility.OperationMode.Presentation2;

            InitFlipMode();

            // flipContent is used here without a null check, so InitFlipMode must leave it
            // non-null.
            this.flipContent.IsFirstRun = false;

            EnvironmentSetting.DefaultGridTranslateTransformX = 0;
            EnvironmentSetting.DefaultGridTranslateTransformY = 0;
            this.FlashRefreshMethod();

            if (Model.PlayFunction.DrawingBoardCollection.isDrawed(this.CurrentProject.CurrentSliceIndex))
            {
                this.DrawingBoardLink.Visibility = Visibility.Visible;
                this.MoveDrawingBoardLink();
            }
            else
                this.DrawingBoardLink.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 双页播放
        /// </summary>
        public void DoublePagePlay()
        {
            // As in SinglePagePlay, the controller flags are set before the early return, and the
            // answer hint is restored when ExamMode had hidden it.
            Model.PlayFunction.CanChangeRaioAndLayoutState = true;
            Model.PlayFunction.PlayController.CanUserReaction = true;

            if (Model.PlayFunction.OpMode == Utility.OperationMode.Presentation2)
            { return; }

            if (Model.PlayFunction.RecoverAnswerHint)
            {
                Model.PlayFunction.AnswerHintSwitch = Utility.AnswerHint.Show;
                Model.PlayFunction.RecoverAnswerHint = false;
            }

            // 双页播放初始化
            if (this.DoublePageInit != null)
                this.DoublePageInit(this, EventArgs.Empty);

            // OpMode becomes Presentation2 only after DoublePageInit handlers have run.
            Model.PlayFunction.OpMode = Utility.OperationMode.Presentation2;

            InitFlipMode();

            this.flipContent.IsFirstRun = false;

            EnvironmentSetting.DefaultGridTranslateTransformX = 0;
            EnvironmentSetting.DefaultGridTranslateTransformY = 0;
            this.FlashRefreshMethod();

            if (Model.PlayFunction.DrawingBoardCollection.isDrawed(this.CurrentProject.CurrentSliceIndex))
            {
                this.DrawingBoardLink.Visibility = Visibility.Visible;
                this.MoveDrawingBoardLink();
            }
            else
                this.DrawingBoardLink.Visibility = Visibility.Collapsed;

            if (buttonImageControl != null)
                buttonImageControl.ChangeImage();
        }
        #endregion

        /// <summary>
        /// Places DrawingBoardLink 5 px above the play control's top edge, a tenth of its width in
        /// from the left. In double-page mode on slice 0 it moves to six tenths: x 100 and width
        /// 800 give left 180 normally, or 580 on slice 0. Practice mode leaves the link where it
        /// is.
        /// </summary>
        private void MoveDrawingBoardLink()
        {
            double x = Model.PlayFunction.PlayControlProperty.PlayControlX;
            double y = Model.PlayFunction.PlayControlProperty.PlayControlY;

            double width = Model.PlayFunction.PlayControlProperty.PlayControlWidth;
            double height = Model.PlayFunction.PlayControlProperty.PlayControlHeight;


            if (Model.PlayFunction.OpMode == Utility.OperationMode.Presentation)
            {
                DrawingBoardLink.SetValue(Canvas.TopProperty, y - DrawingBoardLink.Height - 5);
                DrawingBoardLink.SetValue(Canvas.LeftProperty, x + width / 10);
            }
            else if (Model.PlayFunction.OpMode == Utility.OperationMode.Presentation2)
            {
                if (this.CurrentProject.CurrentSliceIndex == 0)
                {
                    DrawingBoardLink.SetValue(Canvas.TopProperty, y - DrawingBoardLink.Height - 5);
                    DrawingBoardLink.SetValue(Canvas.LeftProperty, x + width / 10 * 6);
                }
                else
                {
                    DrawingBoardLink.SetValue(Canvas.TopProperty, y - DrawingBoardLink.Height - 5);
                    DrawingBoardLink.SetValue(Canvas.LeftProperty, x + width / 10);
                }
            }
        }

        /// <summary>
        /// During a drag started by the button-down handler, the grid follows the pointer and keeps
        /// the grab offset: pointer X 400, click X 50 and left margin 20 give a translation of 330.
        /// The Y translation also subtracts a fixed 50.
        /// </summary>
        private void ContentGrid_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragToolCaptureMouse && (Utility.GlobalSetting.IsDraging))
            {
                this.gridTranslateTransform.X = e.GetPosition(this).X - this.clickPosition.X - this.ContentGrid.Margin.Left;
                this.gridTranslateTransform.Y = e.GetPosition(this).Y - this.clickPosition.Y - this.ContentGrid.Margin.Top - 50;

                // Flash placement is refreshed on every move while dragging.
                FlashRefreshMethod();
            }
        }

        /// <summary>
        /// 最免费的方案的flash 位置调整方案
        /// </summary>
        private void FlashObjectPositionAdjust(double offsetX, double offsetY)
        {
            // The offset comes from gridTranslateTransform. The casts expect the controller to
            // match OpMode: DoublePagePlayControl for Presentation2, SinglePagePlayControlBase for
            // the other two.
            switch (Model.PlayFunction.OpMode)
            {
                case Utility.OperationMode.Presentation2:
                    (Model.PlayFunction.PlayController as Control.DoublePagePlayControl).FlipContentOffset = new System.Windows.Point(this.gridTranslateTransform.X, this.gridTranslateTransform.Y);
                    break;
                case Utility.OperationMode.Presentation:
                    (Model.PlayFunction.PlayController as Control.SinglePagePlayControlBase).ContentOffset = new System.Windows.Point(this.gridTranslateTransform.X, this.gridTranslateTransform.Y);
                    break;
                case Utility.OperationMode.Practice:
                    (Model.PlayFunction.PlayController as Control.SinglePagePlayControlBase).ContentOffset = new System.Windows.Point(this.gridTranslateTransform.X, this.gridTranslateTransform.Y);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Ends a drag: releases capture and clears the flag that ContentGrid_MouseMove checks.
        /// </summary>
        private void ContentGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Utility.GlobalSetting.IsDraging)
            {
                this.ContentGrid.ReleaseMouseCapture();
                this.isDragToolCaptureMouse = false;

                // Flash stopped at drag start is resumed here only when either scale factor is
                // exactly 1.
                if (EnvironmentSetting.ScaleX == 1 || EnvironmentSetting.ScaleY == 1)
                    Utility.FlashSolution.TempStoppedFlashGo(1);

                // The final translation is then passed through CheckAndCorrectCurrentShifValue.
                this.CheckAndCorrectCurrentShifValue();
            }
        }


        private void ContentGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Any press resets isFlingTurningPage, whether or not dragging is enabled.
            this.isFlingTurningPage = false;
            if (Utility.GlobalSetting.IsDraging)
            {
                // The grab point is recorded relative to the sender, and mouse capture keeps moves
                // outside the grid flowing to ContentGrid_MouseMove.
                clickPosition = new Point(e.GetPosition(sender as UIElement).X, e.GetPosition(sender as UIElement).Y);
                this.ContentGrid.CaptureMouse();

                this.isDragToolCaptureMouse = true;

                // Flash is hidden and stopped for the whole drag; ContentGrid_MouseLeftButtonUp
                // may resume it.
                Utility.FlashSolution.TempHideAndStopAllFlash();
            }

            // Any press dismisses a visible switchJump element by collapsing it and removing it
            // from LayoutRoot.
            if (switchJump != null && switchJump.Visibility == Visibility.Visible)
            {
                switchJump.Visibility = Visibility.Collapsed;
                this.LayoutRoot.Children.Remove(switchJump);
            }
        }
        #region 习题练习播放
        /// <summary>
        /// Practice counterpart of btnSingle_Click; the drawing board link is hidden in this mode.
        /// </summary>
        private void btnExam_Click(object sender, EventArgs e)
        {
            if (Model.PlayFunction.OpMode == Utility.OperationMode.Practice)
            {
                return;
            }
            Model.PlayFunction.OpMode = Utility.OperationMode.Practice;

            this.InitPracticePlay();

            EnvironmentSetting.DefaultGridTranslateTransformX = 0;
            EnvironmentSetting.DefaultGridTranslateTransformY = 0;

            this.RecoveryBack();

            this.FlashRefreshMethod();

            this.DrawingBoardLink.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        ///  习题练习播放
        /// </summary>
        public void ExamMode()
        {
            // Unlike the single- and double-page methods, ExamModeInit is raised before the
            // early-return check, so it fires even when practice mode is already active.
            if (this.ExamModeInit != null)
            {
                this.ExamModeInit(this, EventArgs.Empty);
            }

            Model.PlayFunction.CanChangeRaioAndLayoutState = true;
            Model.PlayFunction.PlayController.CanUserReaction = true;

            if (Model.PlayFunction.OpMode == Utility.OperationMode.Practice)
            {
                return;
            }

            // Answer hints are hidden for practice, and RecoverAnswerHint records that
            // SinglePagePlay or DoublePagePlay must show them again.
            if (Model.PlayFunction.AnswerHintSwitch != Utility.AnswerHint.Hidden)
            {
                Model.PlayFunction.AnswerHintSwitch = Utility.AnswerHint.Hidden;
                Model.PlayFunction.RecoverAnswerHint = true;
            }

            Model.PlayFunction.OpMode = Utility.OperationMode.Practice;

            this.InitPracticePlay();

            EnvironmentSetting.DefaultGridTranslateTransformX = 0;
            EnvironmentSetting.DefaultGridTranslateTransformY = 0;

            this.RecoveryBack();

            this.FlashRefreshMethod();

            this.DrawingBoardLink.Visibility = Visibility.Collapsed;

            // Playback starts on a one-shot 200 ms timer after the practice view is built. If
            // OpMode has left Practice by the first tick nothing plays, so only the Practice case
            // of the switch below can run.
            System.Windows.Threading.DispatcherTimer dt = new System.Windows.Threading.DispatcherTimer();

            dt.Interval = new TimeSpan(0, 0, 0, 0, 200);
            dt.Tick += (ss, ee) =>
            {
                (ss as System.Windows.Threading.DispatcherTimer).Stop();
                if (Model.PlayFunction.OpMode != Utility.OperationMode.Practice)
                    return;
                switch (Model.PlayFunction.OpMode)
                {
                    case Utility.OperationMode.Presentation:
                        (Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).Play();
                        break;
                    case Utility.OperationMode.Presentation2:
                        (Model.PlayFunction.PlayController as Control.DoublePagePlayControl).Play();
                        break;
                    case Utility.OperationMode.Practice:
                        (Model.PlayFunction.PlayController as Control.PracticePlayFunctionsControl1).Play();
                        break;
                    default:
                        break;
                }

                if (buttonImageControl != null)
                    buttonImageControl.ChangeImage();
            };

            // CleaningBeforePlay runs right away, ahead of the timer that later calls Play.
            if (Model.PlayFunction.OpMode == Utility.OperationMode.Practice)
            {
                (Model.PlayFunction.PlayController as Control.PracticePlayFunctionsControl1).CleaningBeforePlay();
            }
            
            dt.Start();
        }
        #endregion

        #region 初始化 显示部分

        /// <summary>
        /// Rebuilds the single-page view: detaches motherboards, disposes the old controller,
        /// installs a new PresentationPlayFunctionsControl1, sets the reading position, optionally
        /// builds the animated flip layer, then sets up background music and delayed Flash resume.
        /// </summary>
        private void InitSinglePagePlay()
        {
            #region reset presentationProject and display
            foreach (Model.IProcedureSlice item in presentationProject.ProcedureList.ProcedureSlice)
            {
                // A motherboard whose parent is CanvasLeft is removed from CanvasBase.Children,
                // and CanvasLeft.Children is cleared further down. Any other parent is treated as
                // a ContentControl and its Content is cleared. A motherboard without a parent is
                // left alone.
                if (((item.Motherboard as Canvas).Parent as UIElement) != null)
                    if (((item.Motherboard as Canvas).Parent as UIElement)== this.CanvasLeft)
                    {
                        this.CanvasBase.Children.Remove(item.Motherboard as Canvas);
                    }
                    else
                    {
                        ((item.Motherboard as Canvas).Parent as ContentControl).Content = null;
                    }
            }

            if (flipContent != null)
            {
                this.flipContent.Visibility = Visibility.Collapsed;
            }

            // The previous controller is disposed and the static reference cleared before a new
            // one is created below.
            if (Model.PlayFunction.PlayController != null)
            {
                Model.PlayFunction.PlayController.Dispose();
                Model.PlayFunction.PlayController = null;
            }

            // flipContent's pages are cleared whenever a FlipContent element sits in CanvasBase.
            foreach (UIElement item in this.CanvasBase.Children)
            {
                if (item is Control.FlipContent)
                {
                    if (item!=null)
                    {
                        this.flipContent.pages.Clear();
                    } 
                }
            }
            this.CanvasLeft.Children.Clear();

            this.PageBall.Visibility = Visibility.Collapsed;
            #endregion

            Model.PlayFunction.PlayController = new Control.PresentationPlayFunctionsControl1();
            (presentationProject as Model.DefaultProject).RemoveLastPage();
            // After RemoveLastPage the current index is clamped to LastSliceIndex. The assignment
            // from PreviousReadingSliceIndex below then sets the index again.
            if (presentationProject.CurrentSliceIndex > presentationProject.LastSliceIndex)
            {
                presentationProject.CurrentSliceIndex = presentationProject.LastSliceIndex;
            }
            Model.PlayFunction.PlayController.MediaElement1 = this.MediaElement1;
            Model.PlayFunction.PlayController.BgMusicMediaElement = BgMusicMediaElement;

            presentationProject.CurrentSliceIndex = this.PreviousReadingSliceIndex;

            #region presentationControl
            // The controller is bound to CurrentProject and to the left canvas and border before
            // AddMotherboardIntoCanvas, and BorderLeft replaces BorderBook as the visible
            // container.
            Model.PlayFunction.PlayController.Project = this.CurrentProject;
            (Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).CanvasLeft = this.CanvasLeft;
            (Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).BorderLeft = this.BorderLeft;
            (Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).BorderWidth = this.borderWidth;
            (Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).BorderColor = this.borderColor;

            Model.PlayFunction.playState = Utility.PlayState.None;
            this.BorderLeft.Visibility = Visibility.Visible;

            this.BorderBook.Visibility = Visibility.Collapsed;


            (Model.PlayFunction.PlayController as Control.SinglePagePlayControlBase).AddMotherboardIntoCanvas();
            #endregion

            int tempCPCSI = this.CurrentProjectSliceIndex;
            if ((presentationProject as Model.DefaultProject).PageTurnMode == "right")
            {
                tempCPCSI = presentationProject.LastSliceIndex - this.CurrentProjectSliceIndex;
            }

            // The animated flip layer is built only when SinglePageTurn is "1" and the controller
            // is a PresentationPlayFunctionsControl1.
            if (Utility.Config.SinglePageTurn == "1" && Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1 != null)
            {
                //构建动画翻页层
                #region 动画翻页层处理
                if (flipContent == null)
                {
                    // The FlipContent is created once and reused on later switches; on reuse its
                    // pages are cleared instead.
                    flipContent = new Control.FlipContent(true);//单页翻页层
                }
                else
                {
                    this.flipContent.pages.Clear();
                }

                (Model.PlayFunction.PlayController as Control.SinglePagePlayControlBase).Flip = flipContent;
                // The slice index is saved here and written back after the flip layer is loaded
                // and positioned. CombinePageChangedEvent(false) and (true) bracket the SetData
                // calls.
                int tempCurrentProjectSliceIndex = this.CurrentProjectSliceIndex;
                (Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).CombinePageChangedEvent(false);
                (Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).Flip.SetData(this.CurrentProject as Model.PresentationProject, "all");
                (Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).Flip.book.SetData(flipContent);
                (Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).CombinePageChangedEvent(true);
                // The initial flip page uses the same mapping as GoToPage: 2n-1 in left mode,
                // (LastSliceIndex-n)*2-1 otherwise, both clamped at 0. Slice 0 in left mode, or
                // the last slice in right mode, opens flip page 0.
                if ((presentationProject as Model.DefaultProject).PageTurnMode == "left")
                {
                    int tempIndex = tempCurrentProjectSliceIndex * 2 - 1;
                    if (tempIndex < 0)
                    {
                        tempIndex = 0;
                    }
                    (Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).Flip.JumpTo_SelectedPage(tempIndex);
                }
                else
                {
                    int tempIndex = ((this.CurrentProject as Model.DefaultProject).LastSliceIndex - tempCurrentProjectSliceIndex) * 2 - 1;
                    if (tempIndex < 0)
                    {
                        tempIndex = 0;
                    }
                    (Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).Flip.JumpTo_SelectedPage(tempIndex);
                }
                
                (Model.PlayFunction.PlayController as Control.PresentationPlayFunctionsControl1).BorderBook = BorderBook;

                // The flip layer becomes BorderBook's child, the saved index is applied to
                // GetCurrentProject's project, and Content_Resized lays out the new content.
                this.BorderBook.Child = this.flipContent;
                (this.GetCurrentProject() as Model.DefaultProject).CurrentSliceIndex = tempCurrentProjectSliceIndex;
                Content_Resized(this, EventArgs.Empty); 
                #endregion
            }
            // Removing before adding keeps exactly one SelectionChanged subscription, however many
            // times this method runs.
            this.lstThumbView.SelectionChanged -= this.lstThumbView_SelectionChanged;
            this.lstThumbView.SelectionChanged += this.lstThumbView_SelectionChanged;



            // With ProjectVersion "1", background music is loaded, set to autoplay, played and set
            // to volume 1 only when not already playing; if it is playing nothing changes. For
            // other versions it is reloaded when not playing or when the project turns autoplay
            // off.
            if (Utility.Config.ProjectVersion == "1" && Model.PlayFunction.PlayController.BgMusicMediaElement.CurrentState != System.Windows.Media.MediaElementState.Playing)
            {
                Model.PlayFunction.PlayController.LoadBackgroundMusic(BgMusicMediaElement);
                Model.PlayFunction.PlayController.BgMusicMediaElement.AutoPlay = true;
                Model.PlayFunction.PlayController.PlayBackgroundMusic(true);
                Model.PlayFunction.BackgroundVolume = 1;
                Model.PlayFunction.PlayController.BackgroundVolumeControl(null);
            }
            else if (Utility.Config.ProjectVersion != "1")
            {
                if (BgMusicMediaElement.CurrentState != System.Windows.Media.MediaElementState.Playing || !(this.GetCurrentProject()as Model.DefaultProject).AutoplayBackgroundMusic)
                    Model.PlayFunction.PlayController.LoadBackgroundMusic(BgMusicMediaElement);
            }

            // ExtendCoverInSinglePage makes visible whichever dummy cover pages exist.
            if (Utility.Config.ExtendCoverInSinglePage)
            {
                if (this.dummyPageLeft != null)
                    this.dummyPageLeft.Visibility = System.Windows.Visibility.Visible;

                if (this.dummyPageRight != null)
                    this.dummyPageRight.Visibility = System.Windows.Visibility.Visible;

            }

            // Flash resume is delayed by browser mode: 500 ms under Safari, 300 ms under IE, and
            // no timer otherwise. Each timer stops itself after one tick.
            System.Windows.Threading.DispatcherTimer dt;
            if (Utility.Config.ApplicationExecutingMode == Utility.SilverlightExecutingMode.Safari)
            {
                dt = new System.Windows.Threading.DispatcherTimer();
                dt.Interval = new TimeSpan(0, 0, 0, 0, 500);
                dt.Tick += (ssender, ee) =>
                {
                    System.Windows.Threading.DispatcherTimer dt2 = ssender as System.Windows.Threading.DispatcherTimer;
                    dt2.Stop();
                    Utility.FlashSolution.TempStoppedFlashGo(1);
                };
                dt.Start();
            }
            else if (Utility.Config.ApplicationExecutingMode == Utility.SilverlightExecutingMode.Ie)
            {
                dt = new System.Windows.Threading.DispatcherTimer();
                dt.Interval = new TimeSpan(0, 0, 0, 0, 300);
                dt.Tick += (ssender, ee) =>
                {
                    System.Windows.Threading.DispatcherTimer dt2 = ssender as System.Windows.Threading.DispatcherTimer;
                    dt2.Stop();
                    Utility.FlashSolution.TempStoppedFlashGo(1);
                };
                dt.Start();
            }
        }
        #endregion
    }
}
