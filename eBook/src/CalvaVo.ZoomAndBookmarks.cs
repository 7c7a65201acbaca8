/*
 * Restores a reader's saved profile (last page, operation mode and page layout states), zooms the
 * page area in on a chosen point, and manages bookmark widgets on BookMarkPanel. Every zoom method
 * picks a target point inside the play control's rectangle, turns it into an offset that brings
 * that point to the control's centre at the new scale, then calls ScaleCommand and
 * FlashRefreshMethod(false). A new bookmark takes the first free spot found by scanning CanvasBase
 * down the column x = 0. It gets jump, comment-edit and delete handlers, and it sets _isDirty so
 * SaveProfile can persist the panel when auto-save is on. State is shared through the static
 * Config and PlayFunction members, so the profile load decides the values the rest of the control
 * starts from.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Interactivity;
using Microsoft.Expression.Interactivity.Core;
using eBook.Buttons;
using System.Xml.Linq;
using eBook.Model;
using eBook.Utility;
using System.Windows.Browser;
using System.Windows.Threading;
using eBook.Resources;

namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        /*-------------------------------------------------------------------------
        * Program Control
        *-------------------------------------------------------------------------*/

        /// <summary>
        /// 加載用戶的紀錄檔
        /// </summary>
        private void LoadUserProfile()
        {
            // The profile file name depends on the deployment style, and it must match the name
            // used when the profile was saved, or GetProfileElement finds nothing.
            string userRecordFile = string.Empty;

            // iPad style keys the record by room and book. Other styles key it by login name,
            // prefixed with the material ID when BaseUrlBase64 is set. For example, material "M1"
            // and user "amy" give "M1amy.xml".
            if (Config.IsUsingiPadStyle)
            {
                userRecordFile = Config.RoomID + Config.currentBookName + ".xml";
            }
            else
            {
                userRecordFile = PlayFunction.LoginUserName + ".xml";
                if (!String.IsNullOrEmpty(Config.BaseUrlBase64))
                {
                    userRecordFile = PlayFunction.MaterialID + PlayFunction.LoginUserName + ".xml";
                }
            }

            XElement record = null;

            // When no record comes back, every restore step is skipped and only
            // UpdateNoteMarksOnThumb runs, so the current Config and PlayFunction values stay in
            // effect.
            record = PlayFunction.GetProfileElement(userRecordFile);

            if (record != null)
            {
                // Operating and Learning launches overwrite the shared Config value with "0", so
                // the last page is never restored and later reads of NoticeLoadLastReadingIndex
                // also see "0".
                if (Config.SelectedLaunchMode == LaunchMode.Operating || Config.SelectedLaunchMode == LaunchMode.Learning)
                    Config.NoticeLoadLastReadingIndex = "0";
                // 先處理記錄頁數的程序
                MessageBoxResult isLoadLastPage = MessageBoxResult.No;
                // isLoadLastPage stays No unless the user answers OK in case "2"; the
                // operation-mode branch below relies on that. Any value other than "0", "1" or "2"
                // leaves LastReadingIndex unchanged.
                switch (Config.NoticeLoadLastReadingIndex)
                {
                    case "0":
                        // 不記錄
                        Config.LastReadingIndex = "0"; // 預設值
                        break;
                    case "1":
                        // 固定要記錄
                        Config.LastReadingIndex = record.Attribute("LastReadingIndex") == null ? "0" : record.Attribute("LastReadingIndex").Value;
                        break;
                    case "2":
                        // 詢問用戶是否要記錄
                        string message = eBook.Resources.Localization.LoadLastPage;
                        // The OKCancel box blocks until the user answers. Cancel or closing the
                        // box resets the page to "0".
                        isLoadLastPage = MessageBox.Show(message, "", MessageBoxButton.OKCancel);
                        if (isLoadLastPage == MessageBoxResult.OK)
                            Config.LastReadingIndex = record.Attribute("LastReadingIndex") == null ? "0" : record.Attribute("LastReadingIndex").Value;
                        else
                            // 用戶不願意記錄上次閱讀進度
                            Config.LastReadingIndex = "0";
                        break;
                }
                // Missing attributes fall back to Presentation mode and a scale of 1.
                string OM = record.Attribute("OperationMode") != null ? record.Attribute("OperationMode").Value : "Presentation";
                string X = record.Attribute("ScaleX") != null ? record.Attribute("ScaleX").Value : "1";
                string Y = record.Attribute("ScaleY") != null ? record.Attribute("ScaleY").Value : "1";

                //這兩個是版型紀錄
                int SPLS = (record.Attribute("SinglePageLayoutState") != null) ? PlayFunction.GetLayoutStateValue(record.Attribute("SinglePageLayoutState").Value) : 0;

                int DPLS = (record.Attribute("DoublePageLayoutState") != null) ? PlayFunction.GetLayoutStateValue(record.Attribute("DoublePageLayoutState").Value) : 0;

                if (SPLS != 0)
                {
                    // The Config copy keeps the numeric value and PlayFunction gets the converted
                    // state, so both need setting together.
                    Config.CustomizeSinglePageLayoutState = SPLS;
                    PlayFunction.SinglePageLayoutState = PlayFunction.GetLayoutState(Config.CustomizeSinglePageLayoutState);
                }
                if (DPLS != 0)
                {
                    Config.CustomizeDoublePageLayoutState = DPLS;
                    PlayFunction.DoublePageLayoutState = PlayFunction.GetLayoutState(Config.CustomizeDoublePageLayoutState);
                }

                // The launch mode takes priority over the recorded mode: Learning always opens in
                // Presentation and Operating in Practice, whatever the profile holds.
                switch (Config.SelectedLaunchMode)
                {
                    case LaunchMode.Learning:
                        PlayFunction.OpMode = OperationMode.Presentation;
                        break;

                    case LaunchMode.Operating:
                        PlayFunction.OpMode = OperationMode.Practice;
                        break;

                    default:
                        // 2012/12/05 iPad板不吃使用者紀錄的操作模式
                        if (!Config.IsUsingiPadStyle)
                        {
                            // The recorded mode is used only when the last page was also restored
                            // (always-record, or the user said OK). An OM string outside the three
                            // cases leaves OpMode unchanged.
                            if (Config.NoticeLoadLastReadingIndex == "1" || (Config.NoticeLoadLastReadingIndex == "2" && isLoadLastPage == MessageBoxResult.OK))
                            {
                                switch (OM)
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
                                // 使用者不想保留閱讀記錄的話就是用展示模式開啟
                                PlayFunction.OpMode = OperationMode.Presentation;
                        }
                        // In iPad style this branch assigns nothing, so OpMode keeps the value it
                        // already had.
                        break;
                }
            }

            // 改回載入製作者提供設定之後的行為
            UpdateNoteMarksOnThumb();
        }




        /*-------------------------------------------------------------------------
         * Button Controls
         *-------------------------------------------------------------------------*/

        /// <summary>
        /// 白板的連結
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnDrawingBoard_Click(object sender, RoutedEventArgs e)
        {
            // The drawing board cannot be opened in Practice mode; the click is ignored there.
            if (PlayFunction.OpMode == OperationMode.Practice) return;
            // openIndex reports whether a board opened for the current slice, and
            // DrawingBoardState follows that result instead of being forced open.
            if (PlayFunction.DrawingBoardCollection.openIndex(CalvaVo.presentationProject.CurrentSliceIndex))
            {
                PlayFunction.DrawingBoardState = DrawingBoardState.DrawingBoardOpen;
            }
            else
            {
                PlayFunction.DrawingBoardState = DrawingBoardState.DrawingBoardClose;
            }
        }

        /// <summary>
        /// Closes any open board, then shows the board link only for slices whose board has drawing
        /// on it, repositioning it through MoveDrawingBoardLink.
        /// </summary>
        public void ShowWhiteBoardLink()
        {
            // Nothing happens at all while the board collection has not been created.
            if (PlayFunction.DrawingBoardCollection != null)
            {
                PlayFunction.DrawingBoardCollection.closeOpenedBoard();
                if (PlayFunction.DrawingBoardCollection.isDrawed(CurrentProject.CurrentSliceIndex))
                {
                    this.DrawingBoardLink.Visibility = Visibility.Visible;
                    MoveDrawingBoardLink();
                }
                else
                    this.DrawingBoardLink.Visibility = Visibility.Collapsed;
            }
        }

        private void ChangeDesktopBackgroundImage()
        {
        }

        /// <summary>
        /// 回到封面
        /// 2013 9/30 更新行為惑測驗批准時併入(目前是在btn_click呼叫)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnGotoCoverPage(object sender, RoutedEventArgs e)
        {
            // Index 0 is the cover. The back cover uses the project's LastSliceIndex, and the
            // contents page below is assumed to be slice 1.
            GoToPage(0);
        }

        /// <summary>
        /// 回到封底
        /// 2013 9/30 更新行為惑測驗批准時併入(目前是在btn_click呼叫)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnGotoBackCoverPage(object sender, RoutedEventArgs e)
        {
            GoToPage(CurrentProject.LastSliceIndex);
        }

        /// <summary>
        /// 回到目錄頁
        /// 2013 9/30 更新行為惑測驗批准時併入(目前是在btn_click呼叫)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnGotoIndexPage(object sender, RoutedEventArgs e)
        {
            GoToPage(1);
        }

        /// <summary>
        /// 選取文字方塊放大
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SelectionZoom(object sender, RoutedEventArgs e)
        {
            // A null sender does nothing, not even a refresh. A non-Button sender skips the zoom
            // but still refreshes.
            if (sender != null)
            {
                if (sender is Button)
                {
                    Button btn = sender as Button;
                    // Unlike the quadrant methods below, this handler does not check
                    // CanChangeRaioAndLayoutState before scaling.
                    System.Diagnostics.Debug.WriteLine(btn.Name);

                    // The centre of the play control in canvas coordinates is the point the zoom
                    // target is pulled to.
                    double ControlCenterX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 2;
                    double ControlCenterY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 2;

                    double selectZoomPositionX = 0;
                    double selectZoomPositionY = 0;
                    double newOffsetX = 0;
                    double newOffsetY = 0;
                    // A fixed 2x zoom is used for every quadrant.
                    double newScaleX = 2;
                    double newScaleY = 2;

                    double offsetX = PlayFunction.PlayControlProperty.PlayControlOffsetX;
                    double offsetY = PlayFunction.PlayControlProperty.PlayControlOffsetY;

                    // The button name picks the quadrant centre, at 1/4 or 3/4 of the width and
                    // height. An unmatched name leaves the target at (0, 0), and the offset is
                    // computed from that point.
                    switch (btn.Name.ToString())
                    {
                        case "btnSZLeftUP":
                            selectZoomPositionX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 4;
                            selectZoomPositionY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 4;
                            break;

                        case "btnSZLeftDown":
                            selectZoomPositionX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 4;
                            selectZoomPositionY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight * 3 / 4;
                            break;

                        case "btnSZRightUP":
                            selectZoomPositionX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth * 3 / 4;
                            selectZoomPositionY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 4;
                            break;

                        case "btnSZRightDown":
                            selectZoomPositionX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth * 3 / 4;
                            selectZoomPositionY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight * 3 / 4;
                            break;
                    }

                    // The offset moves the target to the centre and multiplies by the scale. The
                    // current offset is added first so the result is absolute, not relative to the
                    // last pan. For example, X = 0, width 800 and offset 0 give centre 400 and a
                    // left target of 200, so newOffsetX = (200 - 400 + 0) * -1 * 2 = 400.
                    newOffsetX = (selectZoomPositionX - ControlCenterX + offsetX) * (-1) * newScaleX;
                    newOffsetY = (selectZoomPositionY - ControlCenterY + offsetY) * (-1) * newScaleY;

                    ScaleCommand(newScaleX, newScaleY, newOffsetX, newOffsetY);
                }
                FlashRefreshMethod(false);
            }
        }

        /// <summary>
        /// 左上放大
        /// </summary>
        public void LeftTopZoom()
        {
            // Zooming is refused while the shared flag forbids changing the ratio and layout.
            if (!PlayFunction.CanChangeRaioAndLayoutState) return;
            double ControlCenterX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 2;
            double ControlCenterY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 2;

            double selectZoomPositionX = 0;
            double selectZoomPositionY = 0;
            double newOffsetX = 0;
            double newOffsetY = 0;

            double newScaleX = 2;
            double newScaleY = 2;

            double offsetX = PlayFunction.PlayControlProperty.PlayControlOffsetX;
            double offsetY = PlayFunction.PlayControlProperty.PlayControlOffsetY;

            // The target is the top-left quadrant's centre: a quarter of the width and a quarter
            // of the height in from the control's origin.
            selectZoomPositionX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 4;
            selectZoomPositionY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 4;

            // Same centring formula as SelectionZoom. At scale 2 the quadrant fills the control.
            newOffsetX = (selectZoomPositionX - ControlCenterX + offsetX) * (-1) * newScaleX;
            newOffsetY = (selectZoomPositionY - ControlCenterY + offsetY) * (-1) * newScaleY;
            ScaleCommand(newScaleX, newScaleY, newOffsetX, newOffsetY);
            FlashRefreshMethod(false);
        }

        /// <summary>
        /// 右上放大
        /// </summary>
        public void RightTopZoom()
        {
            // Zooming is refused while the shared flag forbids changing the ratio and layout.
            if (!PlayFunction.CanChangeRaioAndLayoutState) return;
            double ControlCenterX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 2;
            double ControlCenterY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 2;

            double selectZoomPositionX = 0;
            double selectZoomPositionY = 0;
            double newOffsetX = 0;
            double newOffsetY = 0;

            double newScaleX = 2;
            double newScaleY = 2;

            double offsetX = PlayFunction.PlayControlProperty.PlayControlOffsetX;
            double offsetY = PlayFunction.PlayControlProperty.PlayControlOffsetY;

            // The target is the top-right quadrant's centre: three quarters across and a quarter
            // down.
            selectZoomPositionX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth * 3 / 4;
            selectZoomPositionY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 4;

            newOffsetX = (selectZoomPositionX - ControlCenterX + offsetX) * (-1) * newScaleX;
            newOffsetY = (selectZoomPositionY - ControlCenterY + offsetY) * (-1) * newScaleY;
            ScaleCommand(newScaleX, newScaleY, newOffsetX, newOffsetY);
            FlashRefreshMethod(false);
        }

        /// <summary>
        /// 左下放大
        /// </summary>
        public void LeftBottomZoom()
        {
            // Zooming is refused while the shared flag forbids changing the ratio and layout.
            if (!PlayFunction.CanChangeRaioAndLayoutState) return;
            double ControlCenterX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 2;
            double ControlCenterY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 2;

            double selectZoomPositionX = 0;
            double selectZoomPositionY = 0;
            double newOffsetX = 0;
            double newOffsetY = 0;

            double newScaleX = 2;
            double newScaleY = 2;

            double offsetX = PlayFunction.PlayControlProperty.PlayControlOffsetX;
            double offsetY = PlayFunction.PlayControlProperty.PlayControlOffsetY;

            // The target is the bottom-left quadrant's centre: a quarter across and three quarters
            // down.
            selectZoomPositionX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 4;
            selectZoomPositionY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight * 3 / 4;

            newOffsetX = (selectZoomPositionX - ControlCenterX + offsetX) * (-1) * newScaleX;
            newOffsetY = (selectZoomPositionY - ControlCenterY + offsetY) * (-1) * newScaleY;
            ScaleCommand(newScaleX, newScaleY, newOffsetX, newOffsetY);
            FlashRefreshMethod(false);
        }

        /// <summary>
        /// 右下放大
        /// </summary>
        public void RightBottomZoom()
        {
            // Zooming is refused while the shared flag forbids changing the ratio and layout.
            if (!PlayFunction.CanChangeRaioAndLayoutState) return;
            double ControlCenterX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 2;
            double ControlCenterY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 2;

            double selectZoomPositionX = 0;
            double selectZoomPositionY = 0;
            double newOffsetX = 0;
            double newOffsetY = 0;

            double newScaleX = 2;
            double newScaleY = 2;

            double offsetX = PlayFunction.PlayControlProperty.PlayControlOffsetX;
            double offsetY = PlayFunction.PlayControlProperty.PlayControlOffsetY;

            // The target is the bottom-right quadrant's centre: three quarters across and three
            // quarters down.
            selectZoomPositionX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth * 3 / 4;
            selectZoomPositionY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight * 3 / 4;

            newOffsetX = (selectZoomPositionX - ControlCenterX + offsetX) * (-1) * newScaleX;
            newOffsetY = (selectZoomPositionY - ControlCenterY + offsetY) * (-1) * newScaleY;
            ScaleCommand(newScaleX, newScaleY, newOffsetX, newOffsetY);
            FlashRefreshMethod(false);
        }

        /// <summary>
        /// 整體上方放大
        /// </summary>
        public void UpZoom()
        {
            if (!PlayFunction.CanChangeRaioAndLayoutState) return;
            // ScreenOpState is set before scaling, so code reacting to the scale sees the ZoomUp
            // state.
            PlayFunction.ScreenOpState = ScreenOpState.ZoomUp;
            double ControlCenterX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 2;
            double ControlCenterY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 2;

            // The zoom is the ratio of canvas width to control width, capped at 2. For example,
            // 1200 / 800 gives 1.5, 2000 / 800 gives 2, and a canvas narrower than the control
            // gives a factor below 1.
            double factor = (this.CanvasBase.ActualWidth / PlayFunction.PlayControlProperty.PlayControlWidth) > 2 ?
                2 : (this.CanvasBase.ActualWidth / PlayFunction.PlayControlProperty.PlayControlWidth);
            double newScaleX = factor;
            double newScaleY = factor;

            double selectZoomPositionX = 0;
            double selectZoomPositionY = 0;
            double newOffsetX = 0;
            double newOffsetY = 0;

            double offsetX = PlayFunction.PlayControlProperty.PlayControlOffsetX;
            double offsetY = PlayFunction.PlayControlProperty.PlayControlOffsetY;

            // The target is horizontally centred, a quarter of the way down, so the upper half of
            // the page is centred.
            selectZoomPositionX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth * 1 / 2;
            selectZoomPositionY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight * 1 / 4;

            newOffsetX = (selectZoomPositionX - ControlCenterX + offsetX) * (-1) * newScaleX;
            newOffsetY = (selectZoomPositionY - ControlCenterY + offsetY) * (-1) * newScaleY;
            ScaleCommand(newScaleX, newScaleY, newOffsetX, newOffsetY);
            FlashRefreshMethod(false);

            // After scaling and refreshing, a new DargBook instance has its click invoked.
            new DargBook().click();
        }

        /// <summary>
        /// 整體下方放大
        /// </summary>
        public void DownZoom()
        {
            if (!PlayFunction.CanChangeRaioAndLayoutState) return;
            // ScreenOpState is set before scaling, so code reacting to the scale sees the ZoomDown
            // state.
            PlayFunction.ScreenOpState = ScreenOpState.ZoomDown;
            double ControlCenterX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 2;
            // 150 units of the control's height are left out of the vertical maths, so both the
            // centre and the target are measured over the remaining height.
            double PageFixedHeight = 150;
            // For example, Y = 0 and height 750 give a centre Y of (750 - 150) / 2 = 300.
            double ControlCenterY = PlayFunction.PlayControlProperty.PlayControlY + (PlayFunction.PlayControlProperty.PlayControlHeight - PageFixedHeight) / 2;

            double factor = (this.CanvasBase.ActualWidth / PlayFunction.PlayControlProperty.PlayControlWidth) > 2 ?
                2 : (this.CanvasBase.ActualWidth / PlayFunction.PlayControlProperty.PlayControlWidth);
            double newScaleX = factor;
            double newScaleY = factor;

            double selectZoomPositionX = 0;
            double selectZoomPositionY = 0;
            double newOffsetX = 0;
            double newOffsetY = 0;

            double offsetX = PlayFunction.PlayControlProperty.PlayControlOffsetX;
            double offsetY = PlayFunction.PlayControlProperty.PlayControlOffsetY;

            selectZoomPositionX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth * 1 / 2;
            // With the same numbers the target Y is 600 * 3 / 4 = 450. With offset 0 this gives
            // newOffsetY = (450 - 300) * -1 * factor = -150 * factor.
            selectZoomPositionY = PlayFunction.PlayControlProperty.PlayControlY + (PlayFunction.PlayControlProperty.PlayControlHeight - PageFixedHeight) * 3 / 4;

            newOffsetX = (selectZoomPositionX - ControlCenterX + offsetX) * (-1) * newScaleX;
            newOffsetY = (selectZoomPositionY - ControlCenterY + offsetY) * (-1) * newScaleY;
            ScaleCommand(newScaleX, newScaleY, newOffsetX, newOffsetY);
            FlashRefreshMethod(false);

            // As in UpZoom, a new DargBook's click runs after scaling and refreshing.
            new DargBook().click();
        }

        /// <summary>
        /// 加入書籤按鈕點擊事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddBookMark(object sender, EventArgs e)
        {
            // The event adapter forwards to the parameterless overload, which bookmarks the
            // current slice.
            AddBookMark();
        }
        #region 外部學習模式2013.1.9--------------------------------
       /// <summary>
       // 判斷是否是內插頁
       /// </summary>
       /// <param name="project"></param>
       /// <param name="sliceIndex"></param>
       /// <returns></returns>
        public bool IsThisSliceAvaliable(IProject project, int sliceIndex) {
            // A null project or an index outside 0..Count-1 is not available. For example, with 10
            // slices the indexes 10 and -1 both return false.
            if (project == null) return false;
            if (sliceIndex > project.ProcedureList.ProcedureSlice.Count - 1 || sliceIndex < 0) return false;
            if (project.ProcedureList.ProcedureSlice[sliceIndex] == null) return false;
            else
            {
                // Delegates to the three-argument overload with the slice taken from the project's
                // own list.
                bool b = IsThisSliceAvaliable(project, sliceIndex, project.ProcedureList.ProcedureSlice[sliceIndex]);
                return b;
            }
        }

        /// <summary>
        //判斷是否是內插頁
        /// </summary>
        /// <param name="project"></param>
        /// <param name="sliceIndex"></param>
        /// <param name="slice"></param>
        /// <returns></returns>
        public bool IsThisSliceAvaliable(IProject project, int sliceIndex, IProcedureSlice slice) {
            // The passed slice is not checked against the one stored at sliceIndex; only the index
            // bounds and the slice object itself are tested.
            if (project == null || slice == null) return false;
            if (sliceIndex > project.ProcedureList.ProcedureSlice.Count - 1 || sliceIndex < 0) return false;
            else
            {
                // Only DefaultProject instances can pass; any other IProject returns false.
                DefaultProject pj = project as DefaultProject;
                if(pj==null) return false;
                // In "right" page-turn mode the last slice is available only if it is a
                // GeneralProcedureSlice with IsFake false. With 10 slices, a fake slice at index 9
                // returns false. Every other in-range slice, in any mode, returns true.
                if (pj.PageTurnMode == "right")
                {
                    if (sliceIndex == project.ProcedureList.ProcedureSlice.Count - 1)
                    {
                        GeneralProcedureSlice pslice = slice as GeneralProcedureSlice;
                        if (pslice == null) return false;
                        if (pslice.IsFake) return false;
                    }

                }
                return true;
            }
        }
        /// <summary>
        /// 加入書籤
        /// </summary>
        public void AddBookMark()
        {
            // The current slice is the page being bookmarked.
            bool isDuplicate = false;
            int targetPageIndex = CurrentProject.CurrentSliceIndex;

            BookMarkObject srcBookMarkObject = new BookMarkObject();

            // A page may have only one bookmark; a match on JumpToIndex stops the scan and shows
            // the duplicate message instead.
            foreach (UIElement element in this.BookMarkPanel.Children)
            {
                BookMarkObject bmObj = element as BookMarkObject;
                if (bmObj != null)
                {
                    if (bmObj.JumpToIndex == targetPageIndex)
                    {
                        isDuplicate = true;
                        break;
                    }
                }
            }

            if (!isDuplicate)
            {
                srcBookMarkObject.JumpToIndex = targetPageIndex;

                // 不可重複出現的變數初始化
                UIElement getSelectedItemResultdest = null;
                // The usable height lies between the toolbars. For example, 768 - 40 - 60 = 668
                // lets the scan below try y = 5 through 652.
                double Bottom_toolbar = PlayFunction.PlayControlProperty.WindowHeight - PlayFunction.PlayControlProperty.TopToolbarHeight - PlayFunction.PlayControlProperty.BottomToolbarHeight;

                double srcBookMarkObject_OBJ_X = -1;
                double srcBookMarkObject_OBJ_Y = -1;
                bool isPositionAvailable = false;
                string srcBookMarkObject_Position = "";

                // The first y where GetSelectedItem finds no element at (0, y) on CanvasBase
                // becomes the bookmark's slot, always in column 0 on the "left" side. If every y
                // is taken, the NoMoreBookmarks message is shown.
                for (int i = 5; i < Bottom_toolbar - 15; i++)
                {
                    getSelectedItemResultdest = PlayFunction.GetSelectedItem(this.CanvasBase, 0, i);

                    if (getSelectedItemResultdest == null)
                    {
                        isPositionAvailable = true;
                        srcBookMarkObject_Position = "left";
                        srcBookMarkObject_OBJ_X = 0;
                        srcBookMarkObject_OBJ_Y = i;
                        break;
                    }
                }

                if (isPositionAvailable)
                {
                    /*books*/
                    srcBookMarkObject.OBJ_X = srcBookMarkObject_OBJ_X;
                    srcBookMarkObject.OBJ_Y = srcBookMarkObject_OBJ_Y;
                    srcBookMarkObject.Position = srcBookMarkObject_Position;
                    // AdjustCoordinate runs after OBJ_X, OBJ_Y and Position are all set, since it
                    // uses them to place the widget.
                    srcBookMarkObject.AdjustCoordinate();

                    // Removing before adding keeps exactly one subscription per handler. Each
                    // bookmark then routes a jump to GoToPage, a comment edit to the floating
                    // editor, and a close to DeleteBookmark.
                    srcBookMarkObject.JumpPageEvent -= new EventHandler(BookmarkClick);
                    srcBookMarkObject.JumpPageEvent += new EventHandler(BookmarkClick);

                    srcBookMarkObject.ReadyToModifyComment -= new EventHandler(ReadyToModifyComment);
                    srcBookMarkObject.ReadyToModifyComment += new EventHandler(ReadyToModifyComment);

                    srcBookMarkObject.OnAttachmentEventCloseEvent -= new EventHandler(DeleteBookmark);
                    srcBookMarkObject.OnAttachmentEventCloseEvent += new EventHandler(DeleteBookmark);

                    this.BookMarkPanel.Children.Add(srcBookMarkObject);
                    /*end*/
                    _isDirty = true;
                    if (Config.IsAutoSaveBookMark)
                    {
                        SaveProfile();
                    }

                    if (Config.IsRecordByExternal)
                    {
                        // The page Description must be well-formed XML, because XElement.Parse
                        // throws otherwise and the hint animation is never queued.
                        string pageTitle = PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.CurrentProjectSliceIndex].Description;
                        pageTitle = XElement.Parse(pageTitle).Value;
                        // The hint animation is queued on the dispatcher, so it starts after the
                        // current handler returns rather than inside it.
                        PlayFunction.CalvaVo.Dispatcher.BeginInvoke(new Action(delegate()
                        {
                            Storyboard aSBD = new Storyboard();
                            DoubleAnimationUsingKeyFrames aKFs = new DoubleAnimationUsingKeyFrames();
                            ObjectAnimationUsingKeyFrames aObjKFs = new ObjectAnimationUsingKeyFrames();

                            // Both intervals are in milliseconds from the storyboard start. For
                            // example, highlight 500 and show 3000 mean the text takes the
                            // highlight colour at 0.5 s and returns to black at 3 s.
                            int showInterval = Config.BookmarkExternalDoneHintInterval;
                            int highLightInterval = Config.BookmarkExternalDoneHighlightInterval;
                            /////////////////////////////////////////////////////////////////////////////
                            aObjKFs = new ObjectAnimationUsingKeyFrames();
                            // Discrete frames jump to their value at the key time; until the first
                            // frame the text keeps its current colour.
                            DiscreteObjectKeyFrame aDisObjKF0 = new DiscreteObjectKeyFrame();
                            aDisObjKF0.KeyTime = TimeSpan.FromMilliseconds(highLightInterval);
                            aDisObjKF0.Value = ThemeColors.MahoganyColorHighLight;
                            aObjKFs.KeyFrames.Add(aDisObjKF0);
                            // The foreground path needs the TextBlock's Foreground to be a
                            // SolidColorBrush, because the animation targets its Color.
                            Storyboard.SetTarget(aObjKFs, this.dsCapturepicText);
                            Storyboard.SetTargetProperty(aObjKFs, new PropertyPath("(TextBlock.Foreground).(SolidColorBrush.Color)"));
                            aSBD.Children.Add(aObjKFs);
                            
                            DiscreteObjectKeyFrame aDisObjKFa = new DiscreteObjectKeyFrame();
                            aDisObjKFa.KeyTime = TimeSpan.FromMilliseconds(showInterval);
                            aDisObjKFa.Value = ThemeColors.BlackColor;
                            aObjKFs.KeyFrames.Add(aDisObjKFa);

                            aKFs = new DoubleAnimationUsingKeyFrames();
                            // At the show time the picture becomes fully opaque and its backing
                            // block drops to 0.6 opacity. Both are discrete jumps, not fades.
                            DiscreteDoubleKeyFrame aDisDKF8 = new DiscreteDoubleKeyFrame();
                            aDisDKF8.KeyTime = TimeSpan.FromMilliseconds(showInterval);
                            aDisDKF8.Value = 1.0;
                            aKFs.KeyFrames.Add(aDisDKF8);
                            Storyboard.SetTarget(aKFs, this.dsCapturepic);
                            Storyboard.SetTargetProperty(aKFs, new PropertyPath("Opacity"));
                            aSBD.Children.Add(aKFs);

                            aKFs = new DoubleAnimationUsingKeyFrames();
                            DiscreteDoubleKeyFrame aDisDKF3 = new DiscreteDoubleKeyFrame();
                            aDisDKF3.KeyTime = TimeSpan.FromMilliseconds(showInterval);
                            aDisDKF3.Value = 0.6;
                            aKFs.KeyFrames.Add(aDisDKF3);
                            Storyboard.SetTarget(aKFs, this.dsCapturepicBlock);
                            Storyboard.SetTargetProperty(aKFs, new PropertyPath("Opacity"));
                            aSBD.Children.Add(aKFs);

                            Storyboard.SetTargetProperty(aKFs, new PropertyPath("Opacity"));

                            // The text is set before Begin so the highlighted text is the "done"
                            // message.
                            this.dsCapturepicText.Text = eBook.Resources.Localization.BookMarkDone;
                            aSBD.Begin();
                        }));
                    }
                }
                else
                {
                    MessageBox.Show(eBook.Resources.Localization.NoMoreBookmarks);
                }
            }
            else
            {
                MessageBox.Show(eBook.Resources.Localization.duplicateBookmark);
            }
        }

        /// <summary>
        /// 異動書籤
        /// </summary>
        /// <param name="bookmarkList"></param>
        public void AddBookMark(IEnumerable<XElement> bookmarkList)
        {
            // A null list adds nothing. This overload rebuilds bookmarks from saved profile XML
            // without a duplicate check, without setting _isDirty and without saving.
            if (bookmarkList != null)
            {
                double Bottom_toolbar = PlayFunction.PlayControlProperty.WindowHeight - PlayFunction.PlayControlProperty.TopToolbarHeight - PlayFunction.PlayControlProperty.BottomToolbarHeight;
                foreach (XElement bookmarkElement in bookmarkList)
                {
                    /*books*/
                    double srcBookMarkObject_OBJ_X = -1;
                    double srcBookMarkObject_OBJ_Y = -1;
                    bool isPositionAvailable = false;
                    string srcBookMarkObject_Position = "";
                    /*end*/

                    BookMarkObject srcBookMarkObject = new BookMarkObject();

                    // Each element gets its slot from the same column-0 scan that the
                    // parameterless overload uses.
                    for (int i = 5; i < Bottom_toolbar - 15; i++)
                    {
                        UIElement getSelectedItemResultdest = PlayFunction.GetSelectedItem(this.CanvasBase, 0, i);

                        if (getSelectedItemResultdest == null)
                        {
                            isPositionAvailable = true;
                            srcBookMarkObject_Position = "left";
                            srcBookMarkObject_OBJ_X = 0;
                            srcBookMarkObject_OBJ_Y = i;
                            break;
                        }
                    }

                    if (isPositionAvailable)
                    {
                        // JumpToIndex and Comment are required: a missing attribute or a
                        // non-numeric index throws and stops loading the remaining elements.
                        srcBookMarkObject.JumpToIndex = Int32.Parse(bookmarkElement.Attribute("JumpToIndex").Value);
                        srcBookMarkObject.Comment = bookmarkElement.Attribute("Comment").Value;
                        // A missing image path falls back to the built-in bookmark image, and
                        // ReplaceBookmarkImage then applies whichever path was chosen.
                        srcBookMarkObject.BookmarkImagePath = (bookmarkElement.Attribute("BookmarkImagePath") != null) ? bookmarkElement.Attribute("BookmarkImagePath").Value : "/eBook;component/Images/bookmark1.png";
                        srcBookMarkObject.ReplaceBookmarkImage();

                        /*books*/
                        srcBookMarkObject.OBJ_X = srcBookMarkObject_OBJ_X;
                        srcBookMarkObject.OBJ_Y = srcBookMarkObject_OBJ_Y;
                        srcBookMarkObject.Position = srcBookMarkObject_Position;
                        // AdjustCoordinate places the widget from the slot set just above, so it
                        // must follow those assignments.
                        srcBookMarkObject.AdjustCoordinate();

                        srcBookMarkObject.JumpPageEvent -= new EventHandler(BookmarkClick);
                        srcBookMarkObject.JumpPageEvent += new EventHandler(BookmarkClick);

                        srcBookMarkObject.ReadyToModifyComment -= new EventHandler(ReadyToModifyComment);
                        srcBookMarkObject.ReadyToModifyComment += new EventHandler(ReadyToModifyComment);

                        srcBookMarkObject.OnAttachmentEventCloseEvent -= new EventHandler(DeleteBookmark);
                        srcBookMarkObject.OnAttachmentEventCloseEvent += new EventHandler(DeleteBookmark);

                        this.BookMarkPanel.Children.Add(srcBookMarkObject);
                        /*end*/
                    }
                    else
                    {
                        // The first element with no free slot shows the message once and ends the
                        // loop, so the remaining elements are not loaded.
                        MessageBox.Show(eBook.Resources.Localization.NoMoreBookmarks);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 刪除書籤
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteBookmark(object sender, EventArgs e)
        {
            // Only BookMarkObject senders are handled; any other sender leaves the panel
            // unchanged.
            BookMarkObject vEventObject = sender as BookMarkObject;
            if (vEventObject != null)
            {
                BookMarkObject TargetEventObject = vEventObject;
                this.BookMarkPanel.Children.Remove(TargetEventObject);
                // As with adding, a delete marks the profile dirty and saves at once only when
                // auto-save is on.
                _isDirty = true;
                if (Config.IsAutoSaveBookMark)
                {
                    SaveProfile();
                }
            }
        }

        /// <summary>
        /// 使用書籤作為連結
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BookmarkClick(object sender, EventArgs e)
        {
            BookMarkObject bookmark = sender as BookMarkObject;
            if (bookmark != null)
            {
                // The bookmark's stored slice index goes straight to GoToPage; it is not
                // re-checked with IsThisSliceAvaliable here.
                int targetPageIndex = bookmark.JumpToIndex;
                GoToPage(targetPageIndex);
            }
        }

        /// <summary>
        /// 管理者（先這樣取名吧！）準備編輯書籤之註解訊息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReadyToModifyComment(object sender, EventArgs e)
        {
            BookMarkObject target = sender as BookMarkObject;
            if (target != null)
            {
                Grid grid;
                // The editor is hosted in a Grid set as the window's content, so the cast back to
                // Grid cannot fail.
                FloatableWindow floatable = new FloatableWindow { Content = new Grid() };
                grid = floatable.Content as Grid;

                // The input control receives the bookmark itself, so the comment is edited on that
                // object directly.
                eBook.Control.BookMarkCommentInput bookmarkCmtInput = new eBook.Control.BookMarkCommentInput(target);
                grid.Children.Add(bookmarkCmtInput);

                double windowWidth = 450;
                double windowHeight = 320;

                floatable.Width = windowWidth;
                floatable.Height = windowHeight;
                floatable.ResizeMode = ResizeMode.NoResize;

                // The fixed 450 x 320 window is centred in the player window. For example, a 1024
                // x 768 window gives offsets (287, 224).
                double targetWindowPositionX = PlayFunction.PlayControlProperty.WindowWidth / 2 - windowWidth / 2;
                double targetWindowPositionY = PlayFunction.PlayControlProperty.WindowHeight / 2 - windowHeight / 2;

                floatable.HorizontalOffset = targetWindowPositionX;
                floatable.VerticalOffset = targetWindowPositionY;
                // Focus is requested before Show so the input is ready for typing once the window
                // appears.
                bookmarkCmtInput.SetFocus();
                floatable.Show();

                // The input's Closing callback closes the floating window; it is assigned after
                // Show, so the window is already open when it can fire.
                bookmarkCmtInput.Closing = new EventHandler(delegate(object sender2, EventArgs e2) { floatable.Close(); });
            }
        }
        #endregion
    }
}
