/*
 * Turns the book forward by one unit in the current operation mode and keeps related state in
 * step: the page list selection, scale and shift in iPad style, and external learning-record
 * entries. click performs a turn and first warns if the last page is already reached. check serves
 * a turn toward a given target page: it calls click only when the target is the next page and
 * otherwise jumps straight to it. IsSyncAction is raised only for the length of check, so turns
 * made through it skip the last-page warning.
 */
using System;
using eBook.Control;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using System.Windows.Browser;
using SilverlightLearningRecord;
using static SilverlightLearningRecord.Utility.Enums;
using System.Windows;
using System.Xml.Linq;

namespace eBook.Buttons.ClickFunction
{
    public class NextPage : ButtonClickBase
    {
        /// <summary>
        /// True only while check runs; click reads it to skip NotifyLastPage.
        /// </summary>
        private bool IsSyncAction = false;
        public void check(int targetpageindex)
        {
            IsSyncAction = true;
            PlayFunction.DrawingType = DrawingType.None;
            CalvaVo.buttonImageControl.ChangeImage();
            PlayFunction.CalvaVo.restoreAllObject();
            eBook.Model.IProject project = PlayFunction.CalvaVo.GetCurrentProject();
            int currentpg = project.CurrentSliceIndex;
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation2:
                    // In two-page mode the sheet moves ahead by one, and the target is reached by
                    // a normal turn only if it is the new sheet's left or right page.
                    int index = PlayFunction.CalvaVo.getSheetindex();
                    PlayFunction.CalvaVo.sheetToIndex(index + 1);
                    if (PlayFunction.CalvaVo.SheetLeftPageIndex == targetpageindex || PlayFunction.CalvaVo.SheetRightPageIndex == targetpageindex)
                    {
                        PlayFunction.CalvaVo.RequestCloseVideoDisplayWindow();
                        click();                        
                    }
                    else
                        PlayFunction.CalvaVo.GoToPage(targetpageindex);
                    break;
                case OperationMode.Presentation:
                case OperationMode.Practice:
                    // Next index, clamped to the last slice: at 10 of 10 it stays 10, so a target
                    // of 10 still goes through click.
                    currentpg++;
                    if (currentpg > project.LastSliceIndex)
                        currentpg = project.LastSliceIndex;

                    // A target that is not the next page, such as 7 from current 4, is reached by
                    // GoToPage instead of a turn.
                    if (currentpg == targetpageindex)
                    {
                        PlayFunction.CalvaVo.RequestCloseVideoDisplayWindow();
                        click();
                    }
                    else
                        PlayFunction.CalvaVo.GoToPage(targetpageindex);
                    break;
            }

                
            PlayFunction.CalvaVo.resumeScreenShot();
            IsSyncAction = false;
            PlayFunction.CalvaVo.FocusItemRTB.Focus();
            if (Config.IsUsingiPadStyle)
            {
                if (!Config.turnPageKeepScaleEnable)
                    PlayFunction.CalvaVo.ChangeScaleRation(1);
                if (Config.ButtonGroup == "ey")
                    PlayFunction.CalvaVo.MakeBookFlipShift(0, 0);
            }
        }

        /// <summary>
        /// Shows the last-page alert when the current position is already at or past the last slice
        /// index.
        /// </summary>
        private void NotifyLastPage()
        {
            eBook.Model.IProject project = PlayFunction.CalvaVo.GetCurrentProject();
            int currentpg = project.CurrentSliceIndex;
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation2:
                    // In two-page mode, when Data.IsOdd holds for the current index, the next
                    // index is compared instead, e.g. current 9 with last 10 gives 10 and the
                    // alert shows.
                    if (Data.IsOdd(project.CurrentSliceIndex)) currentpg++;
                    break;
            }
            if (currentpg >= project.LastSliceIndex)
            {
                //已經到達最後一頁，因為 3.0.12 通知使用者不要直接操作狀況
                PlayFunction.AnimationMessageBox.CallShow(Localization.LastPageAlert);
            }
        }

        public override void click()
        {
            
            Utilities.Log("開始操作翻頁...");

            PlayFunction.DrawingType = DrawingType.None;
            CalvaVo.buttonImageControl.ChangeImage();
            // Turns started by check skip the warning because IsSyncAction is still true during
            // them.
            if (!IsSyncAction)
            {
                NotifyLastPage();
            }
            // Index before the turn, used below to compute the recorded page.
            int pgi = PlayFunction.CalvaVo.CurrentProjectSliceIndex;            
            // Stays 0 in any mode not listed below, so finalpg then equals pgi.
            int pageTurnUnitCount = 0;

            base.click();
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation:
                    pageTurnUnitCount = 1;
                    (PlayFunction.PlayController as PresentationPlayFunctionsControl1).nextPage();
                    break;
                case OperationMode.Presentation2:
                    pageTurnUnitCount = 2;
                    (PlayFunction.PlayController as DoublePagePlayControl).nextPage();
                    break;
                case OperationMode.Practice:
                    pageTurnUnitCount = 1;
                    (PlayFunction.PlayController as PracticePlayFunctionsControl1).nextPageifAllowed();
                    break;

            }
            // 在學習紀錄中，前往最後一頁時，不能超過總頁數
            int finalpg = pgi;
            // Clamps the new index to the slice count: pgi 8 with two-page units and 10 slices
            // gives 10, which is not below 10, so finalpg becomes 9.
            if (pgi + pageTurnUnitCount < PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice.Count)
                finalpg = pgi + pageTurnUnitCount;
            else
                finalpg = PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice.Count - 1;
                                    
            PlayFunction.CalvaVo.resumeScreenShot();
            PlayFunction.CalvaVo.FocusItemRTB.Focus();
            if (Config.IsUsingiPadStyle)
            {
                if (!Config.turnPageKeepScaleEnable)
                    PlayFunction.CalvaVo.ChangeScaleRation(1);
                if (Config.ButtonGroup == "ey")
                    PlayFunction.CalvaVo.MakeBookFlipShift(0, 0);
                if (PlayFunction.PlayController != null)
                {

                }
            }

            // Keeps the page list's selection on the computed index.
            PlayFunction.CalvaVo.switchJump.normalListBox.SelectedIndex = finalpg;

            if (Config.IsRecordByExternal)
            {
                // The title is read from the slice that is current after the turn, and its
                // description is parsed as XML to take the element's text value.
                string pageTitle = PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.CurrentProjectSliceIndex].Description;                
                pageTitle = XElement.Parse(pageTitle).Value;
                // Both record calls are queued on the canvas dispatcher, so they run after click
                // returns. The goto entry uses the zero-based finalpg.
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() => LearningRecoder.Instance.BookOperation(PlayFunction.CurrentSilceIdentifier, finalpg, BookOpenVerb.BookOpenVerb_Goto, pageTitle));
                // The read entry reports the page number one-based, so finalpg 9 is recorded as
                // 10.
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() => LearningRecoder.Instance.BookRead(PlayFunction.CurrentSilceIdentifier, finalpg+ 1, BookReadAction.BookReadAction_Page, pageTitle));
            }

            Utilities.Log("翻頁結束...");
        }
    }
}
