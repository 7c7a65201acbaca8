/*
 * Exit handler that takes the current slice's description as the page title, reports closing the
 * book to the external learning recorder when that is configured, and then asks the main view to
 * exit.
 */
using eBook.Control;
using System.Windows.Controls;
using eBook.Model;
using SilverlightLearningRecord;


namespace eBook.Buttons.ClickFunction
{
    public class ReturnFunction : ButtonClick
    {
        
        public void click()
        {
            var pageTitle = PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.CurrentProjectSliceIndex].Description;
            if (Utility.Config.IsRecordByExternal)
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    // The slice index is zero-based, so adding 1 reports a one-based page number;
                    // the call is queued on the dispatcher rather than run inline.
                    LearningRecoder.Instance.CloseBook(PlayFunction.CurrentSilceIdentifier, PlayFunction.CalvaVo.CurrentProjectSliceIndex + 1, pageTitle);
                });
            }

            PlayFunction.CalvaVo.CallToExit();
        }

    }
}
