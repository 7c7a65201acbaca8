/*
 * Steps the reader back one page, or one two-page sheet, either from a button press or, through
 * check, toward a requested page index. click asks the current mode's play controller to turn back
 * and then works out the new index by arithmetic. It then updates the page list box, restores
 * screenshot, focus and scale state, and, when external recording is on, queues two
 * learning-record calls. check first looks one position back: if the target is there it runs
 * click, and otherwise it jumps with GoToPage.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using eBook.Model;
using eBook.Control;
using static SilverlightLearningRecord.Utility.Enums;
using System.Xml.Linq;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 前一頁功能
    /// </summary>
    public class PrevPage : ButtonClickBase
    {
        /// <summary>
        /// Set to true at the start of check and back to false after its navigation step, so it is
        /// true whenever check calls click.
        /// </summary>
        private bool IsSyncAction = false;

        /// <summary>
        /// Drawing mode, button images and edit tools are reset before any page move. Modes other
        /// than Presentation, Presentation2 and Practice skip navigation but still run the restore
        /// steps that follow.
        /// </summary>
        public void check(int targetpageindex)
        {
            this.IsSyncAction = true;
            PlayFunction.DrawingType = eBook.Utility.DrawingType.None;
            //強制修正按鈕畫面為非畫線與都不勾選的狀態
            CalvaVo.buttonImageControl.ChangeImage();
            //強制關閉所有編輯軌跡物件的工具介面(撤銷/刪除...)
            PlayFunction.CalvaVo.restoreAllObject();
            IProject pj = PlayFunction.CalvaVo.GetCurrentProject();
            int currentindex = pj.CurrentSliceIndex;
            if (PlayFunction.OpMode == OperationMode.Presentation2)
            {
                // In two-page mode the sheet index goes back by one first, so the left and right
                // page indexes tested below belong to the previous sheet.
                int sheetindex = PlayFunction.CalvaVo.getSheetindex();
                PlayFunction.CalvaVo.sheetToIndex(sheetindex - 1);
                // If the target is on either page of that sheet, the video window is closed and
                // the normal click path runs; otherwise GoToPage jumps straight to the target.
                if (PlayFunction.CalvaVo.SheetLeftPageIndex == targetpageindex || PlayFunction.CalvaVo.SheetRightPageIndex == targetpageindex)
                {
                    PlayFunction.CalvaVo.RequestCloseVideoDisplayWindow();
                    this.click();
                }
                else PlayFunction.CalvaVo.GoToPage(targetpageindex);
            }
            else if (PlayFunction.OpMode == OperationMode.Presentation || PlayFunction.OpMode == OperationMode.Practice)
            {
                // Example: current slice 5 gives 4; a target of 4 runs click, and a target of 2
                // calls GoToPage(2). The clamp keeps the candidate at or below LastSliceIndex.
                currentindex--;
                if (currentindex > pj.LastSliceIndex)
                    currentindex = pj.LastSliceIndex;
                if (currentindex == targetpageindex)
                {
                    PlayFunction.CalvaVo.RequestCloseVideoDisplayWindow();
                    this.click();
                }
                else PlayFunction.CalvaVo.GoToPage(targetpageindex);
            }
            this.IsSyncAction = false;
            //截圖後往下一頁或往前一頁之後要恢復截圖功能
            PlayFunction.CalvaVo.resumeScreenShot();
            // 離開本物件時進行焦點設定
            PlayFunction.CalvaVo.FocusItemRTB.Focus();
            // ipad kin 模式回到第一頁時強制還原縮放狀態
            if (Config.IsUsingiPadStyle)
            {
                // Scale goes back to 1 unless keep-scale on page turn is enabled, and the "ey"
                // button group also resets the flip shift to (0, 0).
                if (!Config.turnPageKeepScaleEnable) PlayFunction.CalvaVo.ChangeScaleRation(1);
                if (Config.ButtonGroup == "ey") { PlayFunction.CalvaVo.MakeBookFlipShift(0, 0); }
            }
        }

        /// <summary>
        /// 點擊前一頁按鈕
        /// </summary>
        public override void click()
        {
            PlayFunction.DrawingType = eBook.Utility.DrawingType.None;   
            //強制修正按鈕畫面為非畫線與都不勾選的狀態
            CalvaVo.buttonImageControl.ChangeImage();

            int beforejpage = PlayFunction.CalvaVo.CurrentProjectSliceIndex;

            // 因 flipview 一次可能翻不只一頁, 呼叫 prevPage() 時會修改 CalvaVo.CurrentProjectSliceIndex 值, 故另以變數記錄頁碼
            int finalpg = beforejpage;
            // Pages moved per press: 1 in Presentation and Practice, 2 in Presentation2, and 0 in
            // any other mode, which leaves finalpg equal to beforejpage.
            int sbstep = 0;

            //強制關閉所有編輯軌跡物件的工具介面(撤銷/刪除...)
            base.click();
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation:
                    sbstep = 1;
                    (PlayFunction.PlayController as PresentationPlayFunctionsControl1).prevPage();
                    break;
                case OperationMode.Presentation2:
                    sbstep = 2;
                    (PlayFunction.PlayController as DoublePagePlayControl).prevPage();
                    break;
                case OperationMode.Practice:
                    sbstep = 1;
                    (PlayFunction.PlayController as PracticePlayFunctionsControl1).prevPageifAllowed();
                    break;
            }
            finalpg = beforejpage;
            // Same as max(beforejpage - sbstep, 0). Examples: 5 in two-page mode gives 3, and 1
            // gives 0, not -1.
            if (beforejpage - sbstep > 0) finalpg = beforejpage - sbstep;
            else finalpg = 0;
            // The page list selection follows the computed index, not the controller's slice
            // index.
            PlayFunction.CalvaVo.switchJump.normalListBox.SelectedIndex = finalpg;
            //截圖後往下一頁或往前一頁之後要恢復截圖功能
            PlayFunction.CalvaVo.resumeScreenShot();
            // 離開本物件時進行焦點設定
            PlayFunction.CalvaVo.FocusItemRTB.Focus();
            // ipad kin 模式回到第一頁時強制還原縮放狀態
            if (Config.IsUsingiPadStyle)
            {
                // Same scale and flip-shift restore as in check, applied after a button turn.
                if (!Config.turnPageKeepScaleEnable) PlayFunction.CalvaVo.ChangeScaleRation(1);
                if (Config.ButtonGroup == "ey") { PlayFunction.CalvaVo.MakeBookFlipShift(0, 0); }
            }

            if (Config.IsRecordByExternal)
            {
                // The title is read from the slice that is current after the turn. Description
                // must be well-formed XML, because XElement.Parse throws otherwise; Value joins
                // all of its text content.
                string pageTitle = PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[
                    PlayFunction.CalvaVo.CurrentProjectSliceIndex].Description;
                pageTitle = XElement.Parse(pageTitle).Value;

                // Both record calls are queued on the dispatcher and capture finalpg and
                // pageTitle. BookOperation receives the zero-based index, and BookRead receives
                // finalpg + 1.
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(
                    () =>
                        SilverlightLearningRecord.LearningRecoder.Instance.BookOperation(
                        PlayFunction.CurrentSilceIdentifier,
                        finalpg,
                        BookOpenVerb.ExitThumbnailPage,
                        pageTitle));

                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(
                    () =>
                        SilverlightLearningRecord.LearningRecoder.Instance.BookRead(
                        PlayFunction.CurrentSilceIdentifier,
                        finalpg + 1,
                        BookReadAction.ClickedTurnPageButton,
                        pageTitle));
            }
        }
    }
}
