/*
 * Switches CalvaVo into single-page play under the InForcingModeSwitch flag with Presentation mode
 * set. When Config.SinglePageButtonSameAsSelectionZoomRefresh is on, it runs the refresh action
 * instead and changes neither flag.
 */
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class SinglePage : ButtonClick
    {
        public void clickaction()
        {
            PlayFunction.CalvaVo.SinglePagePlay(); 
           
        }


        public void click()
        {
            if (Config.SinglePageButtonSameAsSelectionZoomRefresh) { PlayFunction.CalvaVo.btnRefresh_Click(); return; }
            PlayFunction.InForcingModeSwitch = true;
            PlayFunction.OPModeWithExpressMode = OperationMode.Presentation;

            clickaction();
            PlayFunction.InForcingModeSwitch = false;
        }
    }
}
