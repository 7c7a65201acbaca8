/*
 * Click handler that forwards to the canvas's LeftBottomZoom.
 */
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class LeftBottomZoom : ButtonClick
    {
        public void click()
        {
            PlayFunction.CalvaVo.LeftBottomZoom();
        }
    }
}
