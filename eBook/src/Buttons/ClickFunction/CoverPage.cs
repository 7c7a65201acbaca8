/*
 * Click handler that sends the canvas to page index 0.
 */
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class CoverPage : ButtonClick
    {
        public void click()
        {
            PlayFunction.CalvaVo.GoToPage(0);
        }
    }
}
