/*
 * Puts the screen into partial zoom-in state, unless PlayFunction.CanChangeRaioAndLayoutState is
 * false, in which case the click does nothing.
 */
using System.Windows;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class SelectionZoom : ButtonClick
    {
        /// <summary>
        /// 點擊效果
        /// </summary>
        public void click()
        {
            if ( ! PlayFunction.CanChangeRaioAndLayoutState)
                return;
            PlayFunction.ScreenOpState = ScreenOpState.PartialZoomIn;
        }
    }
}
