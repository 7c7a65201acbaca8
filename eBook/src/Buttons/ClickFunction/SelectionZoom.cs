/*
 * Enters partial zoom-in mode only when PlayFunction currently allows ratio and layout changes;
 * otherwise the click is ignored.
 */
using eBook.Utility;
using eBook.Model;
using System.Windows.Controls;


namespace eBook.Buttons.ClickFunction
{
    public class SelectionZoom : ButtonClick
    {
        public void click()
        {
            if (!PlayFunction.CanChangeRaioAndLayoutState)
                return;
            PlayFunction.ScreenOpState = ScreenOpState.PartialZoomIn;
        }
    }
}
