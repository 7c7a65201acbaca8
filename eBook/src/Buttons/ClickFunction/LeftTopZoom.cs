/*
 * Click handler that forwards to the canvas's LeftTopZoom.
 */
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class LeftTopZoom : ButtonClick
    {
        public void click()
        {
            PlayFunction.CalvaVo.LeftTopZoom();
        }
    }
}
