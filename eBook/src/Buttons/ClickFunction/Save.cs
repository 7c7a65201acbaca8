/*
 * Click handler that runs the canvas save, then resets the drag state.
 */
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class Save : ButtonClick
    {
        public void click()
        {
            PlayFunction.CalvaVo.SaveFunction();
            PlayFunction.resetDragingValue();
        }
    }
}
