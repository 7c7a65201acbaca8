/*
 * Switches the main area between three play modes (single-page presentation, two-page flip and
 * practice) and handles the page-level events around them. Each mode setup first frees every
 * slice's motherboard canvas from its old container, disposes the shared
 * PlayFunction.PlayController, then creates the mode's controller and gives it the media elements,
 * canvases, borders and project. Each setup then re-hooks the thumbnail selection handler and
 * loads or starts background music. RecordWhiteboardObject fills whiteboardObjectRecordLists with
 * clones of user drawings per slice, and CopyWhiteboardObject reads that list back onto the
 * motherboards with matching slice indexes. Other handlers toggle full screen, update the page
 * number and page ball after a slice change, zoom with the mouse wheel and build thumbnails once
 * slice media has loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SLMitsuControls;
using System.Xml.Linq;
using SilverlightFlexCourse.Modules.FloatableWindow;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using eBook.Utility;
using System.Windows.Browser;
using System.Windows.Media.Animation;
using eBook.Model;
using eBook.Control;
using eBook.Buttons;

namespace eBook
{
    /// <summary>
    /// Main 区域
    /// </summary>
    public partial class CalvaVo : UserControl
    {
        /// <summary>
        /// 初始化单页演示
        /// </summary>
        private void InitSinglePagePlay()
        {
                // A Silverlight element can have only one parent, so each slice's motherboard
                // canvas is released from its current container here, before the new controller
                // places it again.
                foreach (IProcedureSlice ps in presentationProject.ProcedureList.ProcedureSlice)
                {
                    // Canvases that are not hosted by CanvasLeft are treated as the content of a
                    // ContentControl, and setting that Content to null releases them.
                    if ((ps.Motherboard as Canvas).Parent != null)
                    {
                        if ((ps.Motherboard as Canvas).Parent == this.CanvasLeft)
                        {
                            this.CanvasBase.Children.Remove(ps.Motherboard as Canvas);
                        }
                        else
                        {
                            (((ps.Motherboard as Canvas).Parent) as ContentControl).Content = null;
                        }
                    }
                }

                // The flip book is only shown in flip mode, so it is hidden while single-page play
                // is being set up.
                if(flipContent!=null) flipContent.Visibility = Visibility.Collapsed;
                
                
                // The previous controller is disposed and the shared static reference cleared
                // before a new one is created; MovePageBall checks this reference for null before
                // it does anything.
                if (PlayFunction.PlayController != null)
                {
                    PlayFunction.PlayController.Dispose();
                    PlayFunction.PlayController = null;
                }

                // When a FlipContent is among CanvasBase's children, the pages of the flipContent
                // field are emptied so the old page set is not kept.
                foreach (var child in this.CanvasBase.Children)
                {
                    if (child is FlipContent)
                    {
                        if (child != null)
                        {
                            flipContent.pages.Clear();
                        }
                    }
                }
                
                
                // CanvasLeft is emptied so the single-page controller starts from a host canvas
                // with no children.
                this.CanvasLeft.Children.Clear();

                this.PageBall.Visibility = Visibility.Collapsed;
            // The properties below are all set on the new controller before
            // AddMotherboardIntoCanvas is called on it.
            PlayFunction.PlayController = new PresentationPlayFunctionsControl1();
            //清掉最后一页了（单页演示最后一页存储和显示有BUG，只显示为空白页）
            (presentationProject as DefaultProject).RemoveLastPage();
            //强制修改超出尾页的当前位置
            if (presentationProject.CurrentSliceIndex > presentationProject.LastSliceIndex)
            {
                // Keeps the index inside the project after the last page is removed, e.g. with
                // LastSliceIndex 9 and a current index of 10 the index becomes 9.
                presentationProject.CurrentSliceIndex = presentationProject.LastSliceIndex;
            }
            PlayFunction.PlayController.MediaElement1 = this.MediaElement1;
            PlayFunction.PlayController.BgMusicMediaElement = this.BgMusicMediaElement;
            // The reading position saved from the previous mode becomes the project's current
            // slice before the controller receives the project.
            presentationProject.CurrentSliceIndex = PreviousReadingSliceIndex;
            PlayFunction.PlayController.Project = this.CurrentProject;
            (PlayFunction.PlayController as PresentationPlayFunctionsControl1).CanvasLeft = this.CanvasLeft;
            (PlayFunction.PlayController as PresentationPlayFunctionsControl1).BorderLeft = this.BorderLeft;
            (PlayFunction.PlayController as PresentationPlayFunctionsControl1).BorderWidth = borderWidth;
            (PlayFunction.PlayController as PresentationPlayFunctionsControl1).BorderColor = borderColor;
            // Play state is reset so no action from the previous mode is treated as still running.
            PlayFunction.playState = PlayState.None;
            // Single-page modes draw into BorderLeft; the book border is hidden until page-turn
            // mode below puts the flip book into it.
            this.BorderLeft.Visibility = Visibility.Visible;
            this.BorderBook.Visibility = Visibility.Collapsed;
            (PlayFunction.PlayController as SinglePagePlayControlBase).AddMotherboardIntoCanvas();
            int currentSliceIndex = CurrentProjectSliceIndex;
            // In right-to-left mode the index is mirrored from the end, e.g. LastSliceIndex 9 and
            // slice 2 give 7.
            if ((presentationProject as DefaultProject).PageTurnMode == "right")
            {
                currentSliceIndex = presentationProject.LastSliceIndex - (CurrentProjectSliceIndex);
            }
            // temp holds the slice index and temp1 the flip-book page to jump to.
            int temp;
            int temp1;

            // The animated page turn in single-page mode is used only when the config value
            // SinglePageTurn is "1".
            if (Config.SinglePageTurn == "1" && PlayFunction.PlayController is PresentationPlayFunctionsControl1)
            {
                // An existing flip book is reused with its pages emptied; one is created only when
                // none exists yet.
                if(flipContent==null)
                {
                    flipContent = new FlipContent(true);
                }
                else
                {
                    flipContent.pages.Clear();
                }
                (PlayFunction.PlayController as SinglePagePlayControlBase).Flip = flipContent;

                // The slice index is saved first and written back to the project's
                // CurrentSliceIndex after the jump; page data is loaded between
                // CombinePageChangedEvent(false) and CombinePageChangedEvent(true).
                temp = CurrentProjectSliceIndex;
                (PlayFunction.PlayController as PresentationPlayFunctionsControl1).CombinePageChangedEvent(false);
                (PlayFunction.PlayController as PresentationPlayFunctionsControl1).Flip.SetData(CurrentProject as PresentationProject, "all");
                (PlayFunction.PlayController as PresentationPlayFunctionsControl1).Flip.book.SetData(flipContent);
                (PlayFunction.PlayController as PresentationPlayFunctionsControl1).CombinePageChangedEvent(true);
                // In left mode the flip page is slice index times two minus one, e.g. slice 3
                // gives page 5; slice 0 gives -1, which is raised to 0.
                if ((presentationProject as DefaultProject).PageTurnMode == "left")
                {
                    temp1 = temp * 2 - 1;
                    if (temp1 < 0) { temp1 = 0; }
                }
                else
                {
                    // In right mode the count is taken from the end, e.g. LastSliceIndex 9 and
                    // slice 3 give (9 - 3) * 2 - 1 = 11; negative results become 0.
                    temp1 = ((CurrentProject as DefaultProject).LastSliceIndex - temp) * 2 - 1;
                    if (temp1 < 0) { temp1 = 0; }
                }
                (PlayFunction.PlayController as PresentationPlayFunctionsControl1).Flip.JumpTo_SelectedPage(temp1);
                (PlayFunction.PlayController as PresentationPlayFunctionsControl1).BorderBook = this.BorderBook;
                // The flip book becomes the visible content of BorderBook.
                this.BorderBook.Child = flipContent;
                (GetCurrentProject() as DefaultProject).CurrentSliceIndex = temp;
                // Calling the resize handler directly lays the new content out for the current
                // size without waiting for a real resize.
                Content_Resized(this, EventArgs.Empty);
            }
                
            // Removing before adding keeps exactly one subscription: removing a handler that is
            // not attached does nothing, and delegates to the same method on the same object
            // compare equal.
            lstThumbView.SelectionChanged -= new SelectionChangedEventHandler(lstThumbView_SelectionChanged);
            lstThumbView.SelectionChanged += new SelectionChangedEventHandler(lstThumbView_SelectionChanged);

            // With project version "1", music is loaded and started at full volume only if it is
            // not already playing, so a running track continues across a mode switch; other
            // versions only load the music.
            if (Config.ProjectVersion == "1" &&
                PlayFunction.PlayController.BgMusicMediaElement.CurrentState != MediaElementState.Playing)
            {
                PlayFunction.PlayController.LoadBackgroundMusic(this.BgMusicMediaElement);
                PlayFunction.PlayController.BgMusicMediaElement.AutoPlay = true;
                PlayFunction.PlayController.PlayBackgroundMusic(true);
                PlayFunction.BackgroundVolume = 1.0;
                // The volume control is applied after BackgroundVolume is set to 1.0, so it works
                // from that value.
                PlayFunction.PlayController.BackgroundVolumeControl(null);
            }
            else if (Config.ProjectVersion != "1")
            {
                PlayFunction.PlayController.LoadBackgroundMusic(this.BgMusicMediaElement);
            }
        }

        /// <summary>
        /// 初始化翻页演示
        /// </summary>
        private void InitFlipMode()
        {
            // Only when a flip book was built before are motherboards released from their
            // ContentControl containers and the book hidden.
            if (flipContent != null)
            {
                foreach (IProcedureSlice ps in presentationProject.ProcedureList.ProcedureSlice)
                {
                    // The direct cast requires every slice in the list to be a
                    // GeneralProcedureSlice; any other type throws InvalidCastException.
                    GeneralProcedureSlice gps = (GeneralProcedureSlice)ps;
                    if ((gps.Motherboard as Canvas).Parent != null)
                    {
                        ContentControl con = (((gps.Motherboard as Canvas).Parent) as ContentControl);
                        if (con != null)
                        {
                            con.Content = null;
                        }
                    }
                }
                flipContent.Visibility = Visibility.Collapsed;
            }
            
            // CanvasLeft is cleared first; the loop then releases canvases still held by other
            // containers.
            if (CanvasLeft != null)
            {
                this.CanvasLeft.Children.Clear();
                foreach (IProcedureSlice ps in presentationProject.ProcedureList.ProcedureSlice)
                {
                    GeneralProcedureSlice gps = (GeneralProcedureSlice)ps;
                    if ((gps.Motherboard as Canvas).Parent != null)
                    {
                        if ((gps.Motherboard as Canvas).Parent == this.CanvasLeft)
                        {
                            this.CanvasLeft.Children.Remove(gps.Motherboard as Canvas);
                        }
                        else
                        {
                            (((gps.Motherboard as Canvas).Parent) as ContentControl).Content = null;
                        }
                    }
                }

            }
            // The old controller is disposed before the two-page controller replaces it.
            if (PlayFunction.PlayController != null)
            {
                PlayFunction.PlayController.Dispose();
                PlayFunction.PlayController = null;
            }
            // Flip mode uses DoublePagePlayControl, which is given the page ball as well as the
            // flip book.
            PlayFunction.PlayController = new DoublePagePlayControl();
            // The flip jump below starts from the reading position saved from the previous mode.
            this._currentIndex = this.PreviousReadingSliceIndex;
            // A new FlipContent is created on every call, unlike single-page mode, which reuses
            // the existing one.
            flipContent = new FlipContent(true);
            (PlayFunction.PlayController as DoublePagePlayControl).Flip = flipContent;
            PlayFunction.PlayController.MediaElement1 = this.MediaElement1;
            PlayFunction.PlayController.BgMusicMediaElement = this.BgMusicMediaElement;
            (PlayFunction.PlayController as DoublePagePlayControl).PageBall = this.PageBall;
            PlayFunction.PlayController.Project = CurrentProject;
            (PlayFunction.PlayController as DoublePagePlayControl).CombinePageChangedEvent(false);
            // Project pages are loaded into the flip book between CombinePageChangedEvent(false)
            // and CombinePageChangedEvent(true) on the controller.
            flipContent.SetData(this.CurrentProject as PresentationProject);
            (PlayFunction.PlayController as DoublePagePlayControl).CombinePageChangedEvent(true);
            // The wait storyboard is the same one MovePageBall starts and stops for the page ball.
            wait.Begin();

            this.BorderBook.Child = flipContent;
            this.BorderBook.Visibility = Visibility.Visible;
            (PlayFunction.PlayController as DoublePagePlayControl).AddMotherboardIntoCanvas();

            lstThumbView.SelectionChanged -= new SelectionChangedEventHandler(lstThumbView_SelectionChanged);
            lstThumbView.SelectionChanged += new SelectionChangedEventHandler(lstThumbView_SelectionChanged);

            // Right-to-left mode mirrors the slice index without doubling it, e.g. LastSliceIndex
            // 9 and index 2 jump to 7.
            int currentSliceIndex = this._currentIndex;
            if ((presentationProject as DefaultProject).PageTurnMode == "right")
            {
                currentSliceIndex = CurrentProject.LastSliceIndex - this._currentIndex;
            }
            flipContent.JumpTo_SelectedPage(currentSliceIndex);

            if (Config.ProjectVersion == "1" &&
                PlayFunction.PlayController.BgMusicMediaElement.CurrentState != MediaElementState.Playing)
            {
                PlayFunction.PlayController.LoadBackgroundMusic(this.BgMusicMediaElement);
                PlayFunction.PlayController.BgMusicMediaElement.AutoPlay = true;
                PlayFunction.PlayController.PlayBackgroundMusic(true);
                PlayFunction.BackgroundVolume = 1.0;
                PlayFunction.PlayController.BackgroundVolumeControl(null);
            }
            else if (Config.ProjectVersion != "1")
            {
                PlayFunction.PlayController.LoadBackgroundMusic(this.BgMusicMediaElement);
            }

            // The handler is attached to the FlipContent created in this call, so each new flip
            // book gets its own subscription.
            flipContent.FlipContentRefreshed += new EventHandler(RefreshFlash);
            (GetCurrentProject() as DefaultProject).CurrentSliceIndex = this._currentIndex;
            
            // Lays the flip book out for the current size straight away.
            Content_Resized(this, EventArgs.Empty);
        }

        /// <summary>
        /// 初始化练习模式
        /// </summary>
        private void InitPracticePlay()
        {
            // The current slice is remembered before the controller is replaced and is written
            // back to the project at the end.
            this._currentIndex = presentationProject.CurrentSliceIndex;
            if (flipContent != null)
            {
                flipContent.Visibility = Visibility.Collapsed;
            }

            if (PlayFunction.PlayController != null)
            {
                PlayFunction.PlayController.Dispose();
                PlayFunction.PlayController = null;
            }

            if (flipContent != null) flipContent.Visibility = Visibility.Collapsed;

            if (CanvasLeft != null)
            {
                this.CanvasLeft.Children.Clear();
            }
            this.PageBall.Visibility = Visibility.Collapsed;
            // Practice mode uses PracticePlayFunctionsControl1, which gets the single-page
            // canvases and borders plus BorderBook.
            PlayFunction.PlayController = new PracticePlayFunctionsControl1();
            PlayFunction.PlayController.MediaElement1 = this.MediaElement1;
            PlayFunction.PlayController.BgMusicMediaElement = this.BgMusicMediaElement;
            PlayFunction.PlayController.Project = CurrentProject;
            (PlayFunction.PlayController as PracticePlayFunctionsControl1).CanvasLeft = this.CanvasLeft;
            (PlayFunction.PlayController as PracticePlayFunctionsControl1).BorderLeft = this.BorderLeft;
            (PlayFunction.PlayController as PracticePlayFunctionsControl1).BorderWidth = borderWidth;
            (PlayFunction.PlayController as PracticePlayFunctionsControl1).BorderColor = borderColor;
            (PlayFunction.PlayController as PracticePlayFunctionsControl1).BorderBook = this.BorderBook;
            (PlayFunction.PlayController as SinglePagePlayControlBase).AddMotherboardIntoCanvas();
            // As in single-page presentation, play state is reset and content is drawn in
            // BorderLeft, with the book hidden.
            PlayFunction.playState = PlayState.None;
            this.BorderLeft.Visibility = Visibility.Visible;
            this.BorderBook.Visibility = Visibility.Collapsed;
            Content_Resized(this, EventArgs.Empty);

            // Remove-then-add keeps one subscription of the thumbnail handler.
            lstThumbView.SelectionChanged -= new SelectionChangedEventHandler(lstThumbView_SelectionChanged);
            lstThumbView.SelectionChanged += new SelectionChangedEventHandler(lstThumbView_SelectionChanged);

            // Same music rule as the other modes: version "1" starts music only if it is not
            // playing, and other versions only load it.
            if (Config.ProjectVersion == "1" &&
                PlayFunction.PlayController.BgMusicMediaElement.CurrentState != MediaElementState.Playing)
            {
                PlayFunction.PlayController.LoadBackgroundMusic(this.BgMusicMediaElement);
                PlayFunction.PlayController.BgMusicMediaElement.AutoPlay = true;
                PlayFunction.PlayController.PlayBackgroundMusic(true);
                PlayFunction.BackgroundVolume = 1.0;
                PlayFunction.PlayController.BackgroundVolumeControl(null);
            }//版本为非1
            else if (Config.ProjectVersion != "1")
            {
                PlayFunction.PlayController.LoadBackgroundMusic(this.BgMusicMediaElement);
            }
            //关闭翻页按钮
            (PlayFunction.PlayController as SinglePagePlayControlBase).ShowPageTurnEffect(false);
            //关闭打开的画板
            PlayFunction.DrawingBoardCollection.closeOpenedBoard();
            // This runs after the page-turn effect is switched off and any open drawing board is
            // closed, and puts the project back on the slice recorded at the start.
            CurrentProject.CurrentSliceIndex = _currentIndex;
        }
        
        /// <summary>
        /// 播放背景音乐
        /// </summary>
        /// <param name="mediaElement"></param>
        private void PlayBackgroundMusic(MediaElement mediaElement)
        {
            // Defaults of empty name and zero volume mean that nothing plays when there is no
            // project or no music file name.
            string musicFilename = string.Empty;
            double volumn = 0d;
            if (CurrentProject != null)
            {
                musicFilename = ((DefaultProject)CurrentProject).BackgroundMusicFileName;
                volumn = ((DefaultProject)CurrentProject).BackgroundMusicVolume;
            }
            if (!string.IsNullOrEmpty(musicFilename))
            {
                // The project's file name and stored volume are passed on to
                // PlayFunction.PlayAudio.
                PlayFunction.PlayAudio(mediaElement, musicFilename, volumn, false);
                
            }
        }

        /// <summary>
        /// 录制白板对象【用于模式切换的保存与复制】
        /// </summary>
        private void RecordWhiteboardObject()
        {
            // A new list replaces any earlier record on each call, so only the drawings present
            // now are kept.
            whiteboardObjectRecordLists = new List<WhiteboardObjectRecordList>();
            if (CurrentProject != null)
            {
                // Both presentation and practice motherboards are scanned, because the project may
                // hold either kind.
                foreach (IProcedureSlice ps in CurrentProject.ProcedureList.ProcedureSlice)
                {
                    PresentationMotherboard mb = ps.Motherboard as PresentationMotherboard;
                    if (mb != null)
                    {
                        foreach (UIElement uie in mb.Children)
                        {
                            WhiteboardObjectBase wob = uie as WhiteboardObjectBase;
                            if (wob != null)
                            {
                                // Only objects the user drew that can be cloned are recorded, each
                                // as a clone tagged with its motherboard's slice index, e.g. two
                                // drawings on slice 4 give two records with SliceIndex 4.
                                if (wob.IsUserDrawing && wob is ICloneable)
                                {
                                    WhiteboardObjectRecordList wobrl = default(WhiteboardObjectRecordList);
                                    wobrl.SliceIndex = mb.SliceIndex;
                                    wobrl.WhiteboardObject = ((ICloneable)wob).Clone();
                                    whiteboardObjectRecordLists.Add(wobrl);
                                }
                            }
                        }
                    }
                    PracticeMotherboard pmb = ps.Motherboard as PracticeMotherboard;
                    if (pmb != null)
                    {
                        foreach (UIElement uie in pmb.Children)
                        {
                            WhiteboardObjectBase wob = uie as WhiteboardObjectBase;
                            if (wob != null)
                            {
                                if (wob.IsUserDrawing && wob is ICloneable)
                                {
                                    WhiteboardObjectRecordList wobrl = default(WhiteboardObjectRecordList);
                                    wobrl.SliceIndex = pmb.SliceIndex;
                                    wobrl.WhiteboardObject = ((ICloneable)wob).Clone();
                                    whiteboardObjectRecordLists.Add(wobrl);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 复制白板对象【用于模式切换的保存与复制】
        /// </summary>
        private void CopyWhiteboardObject()
        {
            // With no record list or an empty one, nothing is added.
            if (whiteboardObjectRecordLists != null)
            {
                if (whiteboardObjectRecordLists.Count > 0)
                {
                    // Each recorded object is added to every motherboard whose SliceIndex equals
                    // the record's, whether presentation or practice.
                    foreach (WhiteboardObjectRecordList wobrl in whiteboardObjectRecordLists)
                    {
                        foreach (IProcedureSlice ps in CurrentProject.ProcedureList.ProcedureSlice)
                        {
                            PresentationMotherboard pmb = ps.Motherboard as PresentationMotherboard;
                            if (pmb != null)
                            {
                                if (pmb.SliceIndex == wobrl.SliceIndex)
                                {
                                    pmb.Children.Add(wobrl.WhiteboardObject);

                                    // Remove-then-add attaches the motherboard's
                                    // ChangeObjectPriority handler to the object exactly once.
                                    wobrl.WhiteboardObject.GetPriorityEvent -= new EventHandler(pmb.ChangeObjectPriority);
                                    wobrl.WhiteboardObject.GetPriorityEvent += new EventHandler(pmb.ChangeObjectPriority);
                                }
                            }
                            PracticeMotherboard mb = ps.Motherboard as PracticeMotherboard;
                            if (mb != null)
                            {
                                if (mb.SliceIndex == wobrl.SliceIndex)
                                {
                                    mb.Children.Add(wobrl.WhiteboardObject);

                                    wobrl.WhiteboardObject.GetPriorityEvent -= new EventHandler(mb.ChangeObjectPriority);
                                    wobrl.WhiteboardObject.GetPriorityEvent += new EventHandler(mb.ChangeObjectPriority);
                                }
                            }
                        }
                    }
                }
            }

        }

        #region 全屏按钮功能
        /// <summary>
        /// 点击全屏按钮之后浏览器全屏显示课件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFullScreen_Click(object sender, RoutedEventArgs e)
        {
            // The button toggles: in full screen it returns to embedded mode, otherwise it enters
            // full screen; RecoveryBack then runs in both cases.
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
        /// 切片事件响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SliceIndexChanged_Processing(object sender, EventArgs e)
        {
            // The label shows a one-based page number from the zero-based index, e.g. index 0
            // shows "1"; sender must be the DefaultProject whose index changed, or the cast
            // throws.
            if (PageNumberButton.ShowPageNumber!=null) PageNumberButton.ShowPageNumber.Text = Convert.ToString(((DefaultProject)sender).CurrentSliceIndex + 1);
            MovePageBall();
            // After a page change the screen returns to selecting objects with no drawing tool
            // active.
            PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
            PlayFunction.DrawingType = DrawingType.None;

            // ShowWhiteBoardLink runs last, after the page number, page ball and drawing state are
            // updated.
            ShowWhiteBoardLink();
        }

        /// <summary>
        /// 换页之后如果是演示模式就弹球出来找黄金点烟火；练习模式下有回答的页面找蓝色点烟火
        /// </summary>
        private void MovePageBall()
        {
            //防止单页演示模式结束之后错误加载
            if (PlayFunction.PlayController == null)
            { }
            else
            {
                // Nothing runs while no controller exists, such as after single-page presentation
                // has ended.
                IProject project = GetCurrentProject();
                // In two-page presentation the ball uses picture "2" and sits 5 units below the
                // play area, under the centre of one page.
                if (PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    PlayFunction.ChangePageBallPic("2", PageBall);
                    switch ((project as DefaultProject).PageTurnMode)
                    {
                        case "left":
                            // In left mode an odd index puts the ball under the left page and an
                            // even one under the right, e.g. PlayControlX 100 and MotherboardWidth
                            // 400 give 300 for odd and 700 for even.
                            if (project.CurrentSliceIndex % 2 == 1)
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
                            // Right mode reverses the sides: an odd index uses the right page
                            // centre and an even index the left.
                            if (project.CurrentSliceIndex % 2 == 1)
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
                        default:
                            break;
                    }
                    // The ball is shown and the wait storyboard started for either page-turn mode;
                    // an unknown mode leaves the ball where it was.
                    this.PageBall.Visibility = Visibility.Visible;
                    wait.Begin();
                }
                else
                    if (PlayFunction.OpMode == OperationMode.Practice)
                    {
                        // In practice mode the ball is hidden first and shown again, with picture
                        // "3" under the left page centre, only when the slice has correlation
                        // items.
                        this.PageBall.Visibility = Visibility.Collapsed;
                        wait.Stop();
                        if (project.CurrentSliceIndex <= PlayFunction.PlayController.Project.LastSliceIndex)
                        {
                            IProcedureSlice ps = PlayFunction.PlayController.Project.ProcedureList.ProcedureSlice[CurrentProjectSliceIndex];
                            if (ps != null)
                            {
                                if (ps.CorelationItems.Count > 0)
                                {
                                    PlayFunction.ChangePageBallPic("3", PageBall);
                                    PageBall.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.MotherboardWidth / 2);
                                    PageBall.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight + 5);

                                    this.PageBall.Visibility = Visibility.Visible;
                                    wait.Begin();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other mode keeps the ball hidden and the storyboard stopped.
                        this.PageBall.Visibility = Visibility.Collapsed;
                        wait.Stop();
                    }
            }
        }

        /// <summary>
        /// 鼠标放在播放界面上转动鼠标滚轮缩放视图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContentGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Zooming only works while PlayFunction allows ratio and layout changes.
            if (PlayFunction.CanChangeRaioAndLayoutState)
            {
                // Scrolling up raises the toolbar slider by one SmallChange and scrolling down
                // lowers it; the slider keeps its value between its Minimum and Maximum.
                if (e.Delta > 0)
                {
                    Slider m_slider = ToolBar.Slider;
                    m_slider.Value += ToolBar.Slider.SmallChange;
                }
                else
                {
                    Slider m_slider = ToolBar.Slider;
                    m_slider.Value -= ToolBar.Slider.SmallChange;
                }
                // FlashRefreshMethod(false) runs after every wheel step that changed the zoom.
                FlashRefreshMethod(false);
            }
        }

        /// <summary>
        /// 生产缩略图
        /// </summary>
        private void InitThumb()
        {
            // hasMakeThumb is set to the string "1" before thumbnails are made.
            hasMakeThumb = "1";
            int index = 0;
            // Slices get running positions 0, 1, 2 … in list order, and that position is passed as
            // the thumbnail index.
            foreach (IProcedureSlice ps in CalvaVo.presentationProject.ProcedureList.ProcedureSlice)
            {
                MakeThumbFromProcedureSlice(ps, index);
                index++;
            }
            // The thumbnail list stays hidden after it is filled.
            lstThumbView.Visibility = Visibility.Collapsed;
        }
        #region MakeThumbFromProcedureSlice
        /// <summary>
        /// The handler removes itself, so each slice makes its thumbnail once; the slice's canvas
        /// is taken out of CanvasLeft, and its own SliceIndex is used as the thumbnail index.
        /// </summary>
        private void ImageLoadedEvent(object sender, EventArgs e)
        {
            IProcedureSlice ps = sender as IProcedureSlice;
            if (ps != null)
            {
                ((ps as GeneralProcedureSlice)).ImageLoaded -= ImageLoadedEvent;
                this.CanvasLeft.Children.Remove(ps.Motherboard as Canvas);
                int index = (ps as GeneralProcedureSlice).SliceIndex;
                DoMakeThumb(ps, index);
                System.Diagnostics.Debug.WriteLine("No:" + index.ToString() + ", Image");
            }
        }
        /// <summary>
        /// Same as the image handler, run when a slice's video has loaded.
        /// </summary>
        private void VideoLoadedEvent(object sender, EventArgs e)
        {
            IProcedureSlice ps = sender as IProcedureSlice;
            if (ps != null)
            {
                (ps as GeneralProcedureSlice).VideoLoaded -= VideoLoadedEvent;
                this.CanvasLeft.Children.Remove(ps.Motherboard as Canvas);
                int index = (ps as GeneralProcedureSlice).SliceIndex;
                DoMakeThumb(ps, index);
                System.Diagnostics.Debug.WriteLine("No:" + index.ToString() + ", Video");

            }
        }
        #endregion
    }
}
