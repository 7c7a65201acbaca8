/*
 * Click handler that selects fill drawing and closes the draw box; the screen state depends on
 * Config.OverPage.
 */
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class FillObjectFunction : ButtonClick
    {
        public void click()
        {
            // When Config.OverPage is set the screen stays Normal; otherwise it enters
            // ObjectSelecting.
            if(Config.OverPage)
                PlayFunction.ScreenOpState = ScreenOpState.Normal;
            else
                PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;

            PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;
            PlayFunction.DrawingType = DrawingType.Fill;
        }
    }
}
