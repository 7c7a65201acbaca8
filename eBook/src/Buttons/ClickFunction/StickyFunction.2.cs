/*
 * Click action that sets the shared PlayFunction object insert type to Sticky.
 */
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class StickyFunction : ButtonClick
    {
        public void click()
        {
            PlayFunction.objectInsertType = ObjectInsertType.Sticky;
        }
    }
}
