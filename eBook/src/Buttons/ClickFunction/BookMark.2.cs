/*
 * Click action that asks PlayFunction.CalvaVo to add a bookmark.
 */
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class BookMark : ButtonClick
    {
        public void click()
        {
            PlayFunction.CalvaVo.AddBookMark();
        }
    }
}
