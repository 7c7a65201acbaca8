/*
 * Click handler that forwards straight to PlayFunction.InsertObject.
 */
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class InsertObjectFunction : ButtonClick
    {
        public void click()
        {
            PlayFunction.InsertObject();
        }
    }
}
