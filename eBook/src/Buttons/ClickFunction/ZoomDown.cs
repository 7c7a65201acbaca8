/*
 * Click handler that forwards to the canvas's DownZoom.
 */
using eBook.Control;
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class ZoomDown : ButtonClick
    {
        public void click()
        {
            PlayFunction.CalvaVo.DownZoom();
        }
    }
}
