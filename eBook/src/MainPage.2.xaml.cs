/*
 * Adds reader-side interaction to the book control: quadrant zooms, bookmarks, page jumps, the
 * page-number box, the two colour-picker popups, play-mode switching and dragging the content
 * grid. Most methods read and write shared static state in PlayFunction, such as OpMode,
 * PlayControlProperty, CanChangeRaioAndLayoutState and the answer-hint flags. Bookmarks live as
 * BookMarkObject children of CanvasBase, and changing them sets _isDirty. Each mode switch sets
 * OpMode before calling its Init method, then zeroes the default grid translation and refreshes
 * Flash content. Dragging is a press, move, release sequence: press captures the mouse and hides
 * Flash, move shifts gridTranslateTransform, release restarts Flash.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using eBook.Control;
using eBook.Model;
using eBook.Utility;

namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        /// <summary>
        /// Zooms to twice the size, centred on the top-right quadrant of the play control. It does
        /// nothing while PlayFunction.CanChangeRaioAndLayoutState is false.
        /// </summary>
        public void RightTopZoom()
        {
            if (!PlayFunction.CanChangeRaioAndLayoutState)
                return;
            // The centre of the play control is the point the chosen quadrant centre has to be
            // moved onto.
            double X_Position_Base = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 2;
            double Y_Position_Base = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 2;

            double X_Position_Zero = 0;//指定移动到的原坐标点X
            double Y_Position_Zero = 0;//指定移动到的原坐标点Y

            double CanvasBase_X_Offset = 0;
            double CanvasBase_Y_Offset = 0;

            double zoomX = 2;
            double zoomY = 2;

            double X_offset_Cal = PlayFunction.PlayControlProperty.PlayControlOffsetX;
            double Y_offset_Cal = PlayFunction.PlayControlProperty.PlayControlOffsetY;

            // The centre of the top-right quadrant lies at three quarters of the width and one
            // quarter of the height.
            X_Position_Zero = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth * 0.75;
            Y_Position_Zero = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 4;

            // The offset is the target's distance from the centre, adjusted by the control's
            // stored offset, negated and scaled by the zoom. For example, X 0, width 800, height
            // 600 and zero stored offsets give base (400, 300) and target (600, 150), so the
            // canvas offset is (-400, 300).
            CanvasBase_X_Offset = (X_Position_Zero - X_Position_Base + X_offset_Cal) * (-1) * zoomX;
            CanvasBase_Y_Offset = (Y_Position_Zero - Y_Position_Base + Y_offset_Cal) * (-1) * zoomY;

            // The zoom factors and the computed canvas offset go to ScaleCommand, and Flash
            // content is then refreshed.
            ScaleCommand(zoomX, zoomY, CanvasBase_X_Offset, CanvasBase_Y_Offset);
            FlashRefreshMethod(false);
        }

        /// <summary>
        /// Same 2x zoom as RightTopZoom, centred on the bottom-left quadrant.
        /// </summary>
        public void LeftBottomZoom()
        {
            if (!PlayFunction.CanChangeRaioAndLayoutState)
                return;
            double X_Position_Base = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 2;
            double Y_Position_Base = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 2;

            double X_Position_Zero = 0;//指定移动到的原坐标点X
            double Y_Position_Zero = 0;//指定移动到的原坐标点Y

            double CanvasBase_X_Offset = 0;
            double CanvasBase_Y_Offset = 0;

            double zoomX = 2;
            double zoomY = 2;

            double X_offset_Cal = PlayFunction.PlayControlProperty.PlayControlOffsetX;
            double Y_offset_Cal = PlayFunction.PlayControlProperty.PlayControlOffsetY;

            // The target is one quarter of the width and three quarters of the height. With an
            // 800x600 control at the origin and no stored offset, the target is (200, 450) and the
            // canvas offset is (400, -300).
            X_Position_Zero = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 4;
            Y_Position_Zero = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight * 0.75;

            CanvasBase_X_Offset = (X_Position_Zero - X_Position_Base + X_offset_Cal) * (-1) * zoomX;
            CanvasBase_Y_Offset = (Y_Position_Zero - Y_Position_Base + Y_offset_Cal) * (-1) * zoomY;

            ScaleCommand(zoomX, zoomY, CanvasBase_X_Offset, CanvasBase_Y_Offset);
            FlashRefreshMethod(false);
        }

        /// <summary>
        /// Same 2x zoom, centred on the bottom-right quadrant.
        /// </summary>
        public void RightBottomZoom()
        {
            if (!PlayFunction.CanChangeRaioAndLayoutState)
                return;
            double X_Position_Base = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 2;
            double Y_Position_Base = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 2;

            double X_Position_Zero = 0;//指定移动到的原坐标点X
            double Y_Position_Zero = 0;//指定移动到的原坐标点Y

            double CanvasBase_X_Offset = 0;
            double CanvasBase_Y_Offset = 0;

            double zoomX = 2;
            double zoomY = 2;

            double X_offset_Cal = PlayFunction.PlayControlProperty.PlayControlOffsetX;
            double Y_offset_Cal = PlayFunction.PlayControlProperty.PlayControlOffsetY;

            // The target is three quarters of both width and height. For an 800x600 control at the
            // origin this gives (600, 450) and a canvas offset of (-400, -300).
            X_Position_Zero = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth * 0.75;
            Y_Position_Zero = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight * 0.75;

            CanvasBase_X_Offset = (X_Position_Zero - X_Position_Base + X_offset_Cal) * (-1) * zoomX;
            CanvasBase_Y_Offset = (Y_Position_Zero - Y_Position_Base + Y_offset_Cal) * (-1) * zoomY;

            ScaleCommand(zoomX, zoomY, CanvasBase_X_Offset, CanvasBase_Y_Offset);
            FlashRefreshMethod(false);
        }

        /// <summary>
        /// 添加书签
        /// </summary>
        private void AddBookMark(object sender,EventArgs e)
        {
            // Event-handler wrapper, so a control event can trigger the interactive bookmark add.
            AddBookMark();
        }
        /// <summary>
        /// 添加书签
        /// </summary>
        public void AddBookMark()
        {
            // Adds a bookmark for the current slice, at most one per slice. Duplicates are found
            // by comparing JumpToIndex with every BookMarkObject already on CanvasBase.
            bool hasBookmark = false;//默认没有添加过书签
            int curIndex = CurrentProject.CurrentSliceIndex;//直接获取当前设置的编号
            BookMarkObject bookM = new BookMarkObject();

            //先查找是否有相同的书签
            foreach (UIElement element in this.CanvasBase.Children)
            {
                if (element is BookMarkObject)
                {
                    BookMarkObject temp = element as BookMarkObject;
                    if (temp.JumpToIndex == curIndex)
                    {
                        hasBookmark = true;
                        break;
                    }
                }
            }
            //若没有则按规律放置
            if (hasBookmark == false)
            {
                bookM.JumpToIndex = curIndex;

                UIElement elementSelected = null;

                // Usable height is the window height minus both toolbars. For example, 768 - 60 -
                // 40 = 668, so the scan below tries y = 5 through 652.
                double offset = PlayFunction.PlayControlProperty.WindowHeight-PlayFunction.PlayControlProperty.TopToolbarHeight-PlayFunction.PlayControlProperty.BottomToolbarHeight;
                double x = -1;
                double y = -1;
                bool found = false;
                string position="";
                int heightOffset = 55;

                // 这个循环表示 可以放置图片的位置只在左侧 由上到下 查看5-（高度-15）
                for (int innerOffset = 5; innerOffset < offset - 15; innerOffset += 1)
                {
                    elementSelected = PlayFunction.GetSelectedItem(CanvasBase, 0, innerOffset);
                    if (elementSelected == null)
                    {
                        found = true;
                        position = "left";
                        x = 0;
                        y = innerOffset;
                        break;
                    }
                }
                if (found)
                {
                    bookM.OBJ_X = x;
                    bookM.OBJ_Y = y;
                    bookM.Position = position;
                    // The position fields are set before AdjustCoordinate is called, so that call
                    // works with the slot just found.
                    bookM.AdjustCoordinate();
                    // Each handler is removed before it is added, so the object never holds two
                    // subscriptions to the same handler.
                    bookM.JumpPageEvent -= BookmarkClick;
                    bookM.JumpPageEvent += BookmarkClick;

                    bookM.ReadyToModifyComment -= ReadyToModifyComment;
                    bookM.ReadyToModifyComment += ReadyToModifyComment;
                    bookM.OnAttachmentEventCloseEvent -= DeleteBookmark;
                    bookM.OnAttachmentEventCloseEvent += DeleteBookmark;

                    this.CanvasBase.Children.Add(bookM);

                    // Bookmarks are stacked two Z levels above BorderBook.
                    Canvas.SetZIndex(bookM, (int)Canvas.GetZIndex(BorderBook) + 2);
                    // Marks the bookmark set as changed, because a bookmark was added
                    // interactively.
                    _isDirty = true;
                }
                else
                {
                    // The whole left edge is occupied, so no bookmark is created.
                    MessageBox.Show(eBook.Resources.Localization.NoMoreBookmarks);
                }
            }
            else
            {
                //已经有书签
                MessageBox.Show(eBook.Resources.Localization.duplicateBookmark);

            }
        }
        /// <summary>
        /// 初始化书签
        /// </summary>
        /// <param name="bookmarkList"></param>
        public void AddBookMark(IEnumerable<XElement> bookmarkList)
        {
            if (bookmarkList != null)
            {
                // The usable height is computed once for all elements, using the same
                // window-minus-toolbars formula as the interactive add.
                double offset = PlayFunction.PlayControlProperty.WindowHeight - PlayFunction.PlayControlProperty.TopToolbarHeight - PlayFunction.PlayControlProperty.BottomToolbarHeight;
                
                foreach (XElement element in bookmarkList)
                {
                    double x = -1;
                    double y = -1;
                    bool found = false;
                    string position = "";

                    BookMarkObject bookM = new BookMarkObject();

                    // Each element gets its own scan. Earlier bookmarks are already on CanvasBase
                    // by then, so later scans run against a canvas that holds them.
                    for (int innerOffset = 5; innerOffset < offset - 15; innerOffset += 1)
                    {
                        UIElement elementSelected = PlayFunction.GetSelectedItem(CanvasBase, 0, innerOffset);
                        if (elementSelected == null)
                        {
                            found = true;
                            position = "left";
                            x = 0;
                            y = innerOffset;
                            break;
                        }

                    }
                    if (found)
                    {
                        // JumpToIndex and Comment are read without null checks, so a missing
                        // attribute throws. A JumpToIndex that is not an integer makes int.Parse
                        // throw.
                        bookM.JumpToIndex = int.Parse(element.Attribute("JumpToIndex").Value);
                        bookM.Comment = element.Attribute("Comment").Value;
                        // BookmarkImagePath is optional. When it is absent, the built-in bookmark
                        // image resource is used, and ReplaceBookmarkImage applies the chosen
                        // path.
                        bookM.BookmarkImagePath = (element.Attribute("BookmarkImagePath") != null) ? element.Attribute("BookmarkImagePath").Value : "/eBook;component/Images/bookmark1.png";//设置标识
                        bookM.ReplaceBookmarkImage();

                        bookM.OBJ_X = x;
                        bookM.OBJ_Y = y;
                        bookM.Position = position;
                        bookM.AdjustCoordinate();

                        
                        bookM.JumpPageEvent -= BookmarkClick;
                        bookM.JumpPageEvent += BookmarkClick;
                        bookM.ReadyToModifyComment -= ReadyToModifyComment;
                        bookM.ReadyToModifyComment += ReadyToModifyComment;
                        bookM.OnAttachmentEventCloseEvent -= DeleteBookmark;
                        bookM.OnAttachmentEventCloseEvent += DeleteBookmark;

                        this.CanvasBase.Children.Add(bookM);
                        Canvas.SetZIndex(bookM, (int)Canvas.GetZIndex(BorderBook) + 2);
                    }
                    else
                    {
                        // When one element finds no slot, loading stops there. The message is
                        // shown once and the remaining elements are not loaded.
                        MessageBox.Show(eBook.Resources.Localization.NoMoreBookmarks);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Raised by a bookmark's close event. The sender is removed from CanvasBase and the set is
        /// marked changed. A sender that is not a BookMarkObject is ignored.
        /// </summary>
        private void DeleteBookmark(object sender, EventArgs e)
        {
            BookMarkObject obj = sender as BookMarkObject;
            if (obj != null)
            {
                BookMarkObject removeObj = (BookMarkObject)obj;
                this.CanvasBase.Children.Remove(removeObj);

                _isDirty = true;
            }
        }

        /// <summary>
        /// A bookmark click jumps to the slice stored in its JumpToIndex, using GoToPage's
        /// mode-specific rules.
        /// </summary>
        private void BookmarkClick(object sender, EventArgs e)
        {
            BookMarkObject bookmark = sender as BookMarkObject;
            if (bookmark != null)
            {
                int pageIndex = bookmark.JumpToIndex;
                GoToPage(pageIndex);
            }
        }

        /// <summary>
        /// Opens a fixed 450x320 popup holding a BookMarkCommentInput for the clicked bookmark.
        /// </summary>
        private void ReadyToModifyComment(object sender, EventArgs e)
        {
            BookMarkObject bookmark = sender as BookMarkObject;
            if (bookmark != null)
            {
                Grid grid;
                FloatableWindow floatable = new FloatableWindow();
                floatable.Content = new Grid();
                grid = (Grid)floatable.Content;
                BookMarkCommentInput bookMarkControl = new BookMarkCommentInput(bookmark);
                grid.Children.Add(bookMarkControl);

                double width = 450;
                double height = 320;

                floatable.Width = width;
                floatable.Height = height;
                floatable.ResizeMode = ResizeMode.NoResize;
                double winWidth = PlayFunction.PlayControlProperty.WindowWidth;
                double winHeight = PlayFunction.PlayControlProperty.WindowHeight;
                // Centres the popup in the window. For a 1024x768 window the offsets are (287,
                // 224).
                double offsetX = winWidth / 2 - width / 2;
                double offsetY = winHeight / 2 - height / 2;
                floatable.HorizontalOffset = offsetX;
                floatable.VerticalOffset = offsetY;
                // Focus is requested before the popup is shown. The popup closes itself when the
                // input control raises Closing.
                bookMarkControl.SetFocus();
                floatable.Show();
                bookMarkControl.Closing = (ss, ee) =>
                {
                    floatable.Close();
                };
            }
        }

        /// <summary>
        /// 跳转到指定页面
        /// </summary>
        /// <param name="index"></param>
        public void GoToPage(int index)
        {
            // Flash objects are cleared only when the target differs from the current slice, so
            // jumping to the same page keeps them.
            if(index!= CurrentProjectSliceIndex)
                FlashSolution.ClearFlashObjects();
            
            var curProject = GetCurrentProject();
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation2:
                    // In double-page mode with "left" turning, the index is used as is. Otherwise
                    // it is mirrored from the end: LastSliceIndex 9 and index 2 jump to 7.
                    if ((presentationProject as DefaultProject).PageTurnMode == "left")
                    {
                        if ((PlayFunction.PlayController as DoublePagePlayControl).Flip != null)
                        { (PlayFunction.PlayController as DoublePagePlayControl).Flip.JumpTo_SelectedPage(index); }
                    }
                    else
                    {
                        if ((PlayFunction.PlayController as DoublePagePlayControl).Flip != null)
                        { (PlayFunction.PlayController as DoublePagePlayControl).Flip.JumpTo_SelectedPage((CurrentProject as DefaultProject).LastSliceIndex - index); }
                    }
                    break;
                case OperationMode.Presentation:
                    // In single-page mode with SinglePageTurn "1", each slice maps to two flip
                    // pages. The index is converted by index * 2 - 1.
                    if (Config.SinglePageTurn == "1")
                    {
                        if ((presentationProject as DefaultProject).PageTurnMode == "left")
                        {
                            if ((PlayFunction.PlayController as PresentationPlayFunctionsControl1).Flip != null)
                            {
                                //单页模式需要变动
                                int newIndex = index * 2 - 1;
                                if (newIndex <= 0)
                                {
                                    newIndex = 0;
                                }

                                (PlayFunction.PlayController as PresentationPlayFunctionsControl1).Flip.JumpTo_SelectedPage(newIndex);
                               
                            }
                        }
                        else
                        {
                            if ((PlayFunction.PlayController as PresentationPlayFunctionsControl1).Flip != null)
                            { (PlayFunction.PlayController as PresentationPlayFunctionsControl1).Flip.JumpTo_SelectedPage((presentationProject.LastSliceIndex - index) * 2 - 1); }
                        }
                    }
                    else
                    {
                        // Without the flip setting, the current slice is set directly, as in
                        // practice mode. Other modes do not move.
                        curProject.CurrentSliceIndex = index;
                    }
                    break;
                case OperationMode.Practice:
                    curProject.CurrentSliceIndex = index;
                    break;
                default:
                    break;
            }


            // After any jump, listeners are notified, the thumbnail list is hidden and the drawing
            // tool is reset.
            if (PlayFunction.JumpPage != null)
                PlayFunction.JumpPage(this, EventArgs.Empty);

            lstThumbView.Visibility = System.Windows.Visibility.Collapsed;

            PlayFunction.DrawingType = DrawingType.None;
        }

        /// <summary>
        /// True only for text that parses as a positive int. "0", "-3", "abc", an empty string and
        /// out-of-range numbers all return false.
        /// </summary>
        private bool IsNumeric(string InputValue)
        {
            int num = 0;
            return (int.TryParse(InputValue, out num) && num > 0);
        }

        /// <summary>
        /// The box shows one-based page numbers. Invalid text, or a page beyond LastSliceIndex,
        /// restores the current page number instead of jumping.
        /// </summary>
        private void tbPageNum_TextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            TextBox control = sender as TextBox;

            if (!IsNumeric(control.Text))
            {
                control.Text = Convert.ToString(CurrentProjectSliceIndex + 1);
            }
            else
            {
                // Converts the one-based input to a slice index. For example, "5" becomes 4; if
                // LastSliceIndex is 3, the text is reset rather than jumping.
                int pageIndex = int.Parse(control.Text) - 1;
                if (pageIndex < 0 || pageIndex > CurrentProject.LastSliceIndex)
                {
                    control.Text = Convert.ToString(CurrentProjectSliceIndex + 1);
                }
                else
                    GoToPage(pageIndex);
            }
        }

        /// <summary>
        /// 刷新课件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            RecoveryBack();
            FlashRefreshMethod(false);
            PlayFunction.DrawingType = DrawingType.None;
            PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
        }

        /// <summary>
        /// Parameterless overload with the same steps as the click handler, so the reset can be
        /// called from code.
        /// </summary>
        public void btnRefresh_Click()
        {
            RecoveryBack();
            FlashRefreshMethod(false);
            PlayFunction.DrawingType = DrawingType.None;
            PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
        }

        /// <summary>
        /// visibleFloatWindow tracks the one picker popup that is open. Closing it here also clears
        /// that tracking.
        /// </summary>
        private void CloseOpenedFloatWindow()
        {
            if (visibleFloatWindow != null)
            {
                visibleFloatWindow.Close();
                visibleFloatWindow = null;
            }
        }
        
        /// <summary>
        /// Toggles the text-colour popup. Any other open picker is closed first, so at most one is
        /// tracked as visible.
        /// </summary>
        private void btnTextColor_Click(object sender, RoutedEventArgs e)
        {
            if (visibleFloatWindow != floatWindowWordColorPicker)
                CloseOpenedFloatWindow();
            visibleFloatWindow = floatWindowWordColorPicker;
            Grid gridContent;
            double winWidth = PlayFunction.PlayControlProperty.WindowWidth;
            double winHeight = PlayFunction.PlayControlProperty.WindowHeight;

            if (!floatWindowWordColorPicker.IsOpen)
            {
                // The popup's Grid is created on first show and reused after that, so
                // wordColorPicker is added only once.
                if (floatWindowWordColorPicker.Content == null)
                {
                    floatWindowWordColorPicker.Content = new Grid();
                    gridContent = floatWindowWordColorPicker.Content as Grid;
                    gridContent.Children.Add(wordColorPicker);
                }

                floatWindowWordColorPicker.Show();
            }
            else
            {
                // A second click on an open popup closes it and clears the tracking set just
                // above.
                floatWindowWordColorPicker.Close();
                visibleFloatWindow = null;
            }
        }

        /// <summary>
        /// Line-colour twin of the text-colour toggle. It lazily builds a Grid around
        /// lineColorPicker and closes any other open picker first.
        /// </summary>
        private void btnLineColor_Click(object sender, RoutedEventArgs e)
        {
            if (visibleFloatWindow != floatWindowLineColorPicker)
                CloseOpenedFloatWindow();
            visibleFloatWindow = floatWindowLineColorPicker;
            Grid gridContent;

            double winWidth = PlayFunction.PlayControlProperty.WindowWidth;
            double winHeight = PlayFunction.PlayControlProperty.WindowHeight;

            if (!floatWindowLineColorPicker.IsOpen)
            {
                if (floatWindowLineColorPicker.Content == null)
                {
                    floatWindowLineColorPicker.Content = new Grid();
                    gridContent = floatWindowLineColorPicker.Content as Grid;
                    gridContent.Children.Add(lineColorPicker);
                }

                floatWindowLineColorPicker.Show();
            }
            else
            {
                floatWindowLineColorPicker.Close();
                visibleFloatWindow = null;
            }
        }

        /// <summary>
        /// Switches to single-page presentation. Already being in that mode makes this a no-op.
        /// </summary>
        private void btnSingle_Click(object sender, EventArgs e)
        {
            //判断模式
            if (PlayFunction.OpMode == eBook.Utility.OperationMode.Presentation)
            {
                return;
            }

            // OpMode is set before InitSinglePagePlay runs, so initialisation sees the new mode.
            PlayFunction.OpMode = eBook.Utility.OperationMode.Presentation;
            InitSinglePagePlay();

            EnvironmentSetting.DefaultGridTranslateTransformX = 0;
            EnvironmentSetting.DefaultGridTranslateTransformY = 0;

            RecoveryBack();
            FlashRefreshMethod(false);
            // Any open drawing board is closed. The board link is shown only if the current slice
            // has a drawing.
            PlayFunction.DrawingBoardCollection.closeOpenedBoard();
            if (PlayFunction.DrawingBoardCollection.isDrawed(CurrentProject.CurrentSliceIndex))
            {
                this.DrawingBoardLink.Visibility = Visibility.Visible;
                MoveDrawingBoardLink();
            }
            else
                this.DrawingBoardLink.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Public single-page switch. Unlike the click handler, it re-enables ratio/layout changes
        /// and user interaction before the early return, so they are set even when the mode is
        /// unchanged.
        /// </summary>
        public void SinglePagePlay()
        {
            //判断模式
            PlayFunction.CanChangeRaioAndLayoutState = true;
            PlayFunction.PlayController.CanUserReaction = true;
            
            if (PlayFunction.OpMode == eBook.Utility.OperationMode.Presentation)
            {
                return;
            }

            //还原
            if (PlayFunction.RecoverAnswerHint)
            {
                PlayFunction.AnswerHintSwitch = AnswerHint.Show;
                PlayFunction.RecoverAnswerHint = false;
            }

            // SinglePageInit is raised before the mode changes, so handlers still see the previous
            // OpMode.
            if (SinglePageInit != null)
                SinglePageInit(this, EventArgs.Empty);


            PlayFunction.OpMode = eBook.Utility.OperationMode.Presentation;
            InitSinglePagePlay();

            EnvironmentSetting.DefaultGridTranslateTransformX = 0;
            EnvironmentSetting.DefaultGridTranslateTransformY = 0;

            RecoveryBack();
            FlashRefreshMethod(false);
            PlayFunction.DrawingBoardCollection.closeOpenedBoard();
            if (PlayFunction.DrawingBoardCollection.isDrawed(CurrentProject.CurrentSliceIndex))
            {
                this.DrawingBoardLink.Visibility = Visibility.Visible;
                MoveDrawingBoardLink();
            }
            else
                this.DrawingBoardLink.Visibility = Visibility.Collapsed;

            // Updates the mode button image after the switch.
            if (buttonImageControl != null)
                buttonImageControl.ChangeImage();
        }

        /// <summary>
        /// Switches to double-page flip mode, and does nothing if already there. Unlike the
        /// single-page switch, neither RecoveryBack nor closeOpenedBoard runs here.
        /// </summary>
        private void btnDouble_Click(object sender, EventArgs e)
        {
            //判断模式
            if (PlayFunction.OpMode == eBook.Utility.OperationMode.Presentation2)
            {
                return;
            }

            PlayFunction.OpMode = eBook.Utility.OperationMode.Presentation2;
            InitFlipMode();

            // IsFirstRun is cleared after InitFlipMode.
            flipContent.IsFirstRun = false;

            EnvironmentSetting.DefaultGridTranslateTransformX = 0;
            EnvironmentSetting.DefaultGridTranslateTransformY = 0;

            FlashRefreshMethod(false);
            if (PlayFunction.DrawingBoardCollection.isDrawed(CurrentProject.CurrentSliceIndex))
            {
                this.DrawingBoardLink.Visibility = Visibility.Visible;
                MoveDrawingBoardLink();
            }
            else
                this.DrawingBoardLink.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Public double-page switch. It re-enables layout changes and interaction before the early
        /// return, restores a hidden answer hint, and raises DoublePageInit before changing the
        /// mode.
        /// </summary>
        public void DoublePagePlay()
        {
            PlayFunction.CanChangeRaioAndLayoutState = true;
            PlayFunction.PlayController.CanUserReaction = true;

            //判断模式
            if (PlayFunction.OpMode == eBook.Utility.OperationMode.Presentation2)
            {
                return;
            }

            //还原
            if (PlayFunction.RecoverAnswerHint)
            {
                PlayFunction.AnswerHintSwitch = AnswerHint.Show;
                PlayFunction.RecoverAnswerHint = false;
            }

            if (DoublePageInit != null)
                DoublePageInit(this, EventArgs.Empty);
            PlayFunction.OpMode = eBook.Utility.OperationMode.Presentation2;
            InitFlipMode();

            flipContent.IsFirstRun = false;

            EnvironmentSetting.DefaultGridTranslateTransformX = 0;
            EnvironmentSetting.DefaultGridTranslateTransformY = 0;

          
            FlashRefreshMethod(false);
            if (PlayFunction.DrawingBoardCollection.isDrawed(CurrentProject.CurrentSliceIndex))
            {
                this.DrawingBoardLink.Visibility = Visibility.Visible;
                MoveDrawingBoardLink();
            }
            else
                this.DrawingBoardLink.Visibility = Visibility.Collapsed;

            if (buttonImageControl != null)
                buttonImageControl.ChangeImage();
        }

        /// <summary>
        /// Places the drawing-board link 5 px above the play control. Practice mode leaves it where
        /// it is.
        /// </summary>
        private void MoveDrawingBoardLink()
        {
            double globalOffsetX = PlayFunction.PlayControlProperty.PlayControlX;
            double globalOffsetY = PlayFunction.PlayControlProperty.PlayControlY;
            double curPlayControlWidth = PlayFunction.PlayControlProperty.PlayControlWidth;
            double curPlayControlHeight = PlayFunction.PlayControlProperty.PlayControlHeight;
            if (PlayFunction.OpMode == OperationMode.Presentation)
            {
                this.DrawingBoardLink.SetValue(Canvas.TopProperty, globalOffsetY - this.DrawingBoardLink.Height - 5);
                this.DrawingBoardLink.SetValue(Canvas.LeftProperty, globalOffsetX + curPlayControlWidth / 10);

            }
            else if (PlayFunction.OpMode == OperationMode.Presentation2)
            {
                if (CurrentProject.CurrentSliceIndex == 0)
                {
                    this.DrawingBoardLink.SetValue(Canvas.TopProperty, globalOffsetY - this.DrawingBoardLink.Height - 5);
                    // In double-page mode, slice 0 puts the link at 6/10 of the width; other
                    // slices and single-page mode use 1/10. For a control at X 100 and 800 wide,
                    // that is 580 versus 180.
                    this.DrawingBoardLink.SetValue(Canvas.LeftProperty, globalOffsetX + curPlayControlWidth / 10 * 6);
                }
                else
                {
                    this.DrawingBoardLink.SetValue(Canvas.TopProperty, globalOffsetY - this.DrawingBoardLink.Height - 5);
                    this.DrawingBoardLink.SetValue(Canvas.LeftProperty, globalOffsetX + curPlayControlWidth / 10);
                }
            }
        }

        /// <summary>
        /// Moves the content only while this control holds the drag capture and global drag mode is
        /// on.
        /// </summary>
        private void ContentGrid_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragToolCaptureMouse && GlobalSetting.IsDraging)
            {
                // New translation = pointer position in this control, minus where the grid was
                // pressed, minus the grid margin; Y also subtracts 50. For example, pointer (300,
                // 400), press (100, 80) and margin (20, 30) give (180, 240).
                gridTranslateTransform.X = e.GetPosition(this).X - clickPosition.X - ContentGrid.Margin.Left;
                gridTranslateTransform.Y = e.GetPosition(this).Y - clickPosition.Y - ContentGrid.Margin.Top - 50;
                FlashRefreshMethod(false);
            }
        }

        /// <summary>
        /// Copies the current grid translation to the active play controller's content offset.
        /// Other modes leave it unchanged.
        /// </summary>
        private void FlashObjectPositionAdjust(double offsetX, double offsetY)
        {
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation2:
                    (PlayFunction.PlayController as DoublePagePlayControl).FlipContentOffset = new Point(gridTranslateTransform.X, gridTranslateTransform.Y);
                    break;

                case OperationMode.Presentation:
                    (PlayFunction.PlayController as SinglePagePlayControlBase).ContentOffset = new Point(gridTranslateTransform.X, gridTranslateTransform.Y);
                    break;

                case OperationMode.Practice:
                    (PlayFunction.PlayController as SinglePagePlayControlBase).ContentOffset = new Point(gridTranslateTransform.X, gridTranslateTransform.Y);
                    break;
            }
        }

        /// <summary>
        /// Ends a drag: releases the capture taken on mouse down and clears the drag flag, then
        /// calls TempStoppedFlashGo(1) on Flash that was stopped on mouse down.
        /// </summary>
        private void ContentGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (GlobalSetting.IsDraging)
            {
                ContentGrid.ReleaseMouseCapture();
                isDragToolCaptureMouse = false;

                FlashSolution.TempStoppedFlashGo(1);
            }
        }

        /// <summary>
        /// Starts a drag in global drag mode. The press point is recorded relative to the grid, for
        /// use as the anchor in MouseMove.
        /// </summary>
        private void ContentGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (GlobalSetting.IsDraging)
            {
               clickPosition = new Point(e.GetPosition(sender as UIElement).X,
                                        e.GetPosition(sender as UIElement).Y);
               ContentGrid.CaptureMouse();
               isDragToolCaptureMouse = true;

               // Flash is hidden and stopped for the whole drag. The matching restart is in mouse
               // up.
               FlashSolution.TempHideAndStopAllFlash();
            }
        }
        /// <summary>
        /// Switches to practice mode, or does nothing if already there. The drawing-board link is
        /// always hidden in this mode.
        /// </summary>
        private void btnExam_Click(object sender, EventArgs e)
        {
            //判断模式
            if (PlayFunction.OpMode == eBook.Utility.OperationMode.Practice)
            {
                return;
            }

            PlayFunction.OpMode = eBook.Utility.OperationMode.Practice;
            InitPracticePlay();
            EnvironmentSetting.DefaultGridTranslateTransformX = 0;
            EnvironmentSetting.DefaultGridTranslateTransformY = 0;
            RecoveryBack();
            FlashRefreshMethod(false);

            this.DrawingBoardLink.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Public practice switch. ExamModeInit and the interaction flags are applied before the
        /// early return, so they run even when already in practice mode.
        /// </summary>
        public void ExamMode()
        {
            if (ExamModeInit != null)
            {
                ExamModeInit(this, EventArgs.Empty);
            }

            PlayFunction.CanChangeRaioAndLayoutState = true;
            PlayFunction.PlayController.CanUserReaction = true;
            //判断模式
            if (PlayFunction.OpMode == eBook.Utility.OperationMode.Practice)
            {
                return;
            }

            //让答案响应区隐藏
            if (PlayFunction.AnswerHintSwitch != AnswerHint.Hidden)
            {
                PlayFunction.AnswerHintSwitch = AnswerHint.Hidden;
                PlayFunction.RecoverAnswerHint = true;
            }

            PlayFunction.OpMode = eBook.Utility.OperationMode.Practice;
            InitPracticePlay();
            EnvironmentSetting.DefaultGridTranslateTransformX = 0;
            EnvironmentSetting.DefaultGridTranslateTransformY = 0;
            RecoveryBack();
            FlashRefreshMethod(false);

            this.DrawingBoardLink.Visibility = Visibility.Collapsed;


            // A one-shot timer: the tick stops the timer first, then about a second later calls
            // Play on the controller for whatever OpMode is active at that moment.
            DispatcherTimer dt = new DispatcherTimer();
            dt.Interval = new TimeSpan(0, 0, 0, 0, 1000);
            dt.Tick += new EventHandler((ss, ee) =>
            {
                (ss as DispatcherTimer).Stop();

                //这里让 刷新后 翻页基本正常
                switch (PlayFunction.OpMode)
                {
                    case OperationMode.Presentation:
                        (PlayFunction.PlayController as PresentationPlayFunctionsControl1).Play();
                        break;
                    case OperationMode.Presentation2:
                        (PlayFunction.PlayController as DoublePagePlayControl).Play();
                        break;
                    case OperationMode.Practice:
                        (PlayFunction.PlayController as PracticePlayFunctionsControl1).Play();
                        break;
                }

                // The button image update runs inside the tick, so it happens after the delayed
                // Play.
                if (buttonImageControl != null)
                    buttonImageControl.ChangeImage();
            });
            dt.Start();

            
        }


    }

}
