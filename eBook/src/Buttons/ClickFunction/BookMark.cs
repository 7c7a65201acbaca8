using System.Windows.Controls;
using System.Windows;

namespace eBook.Buttons.ClickFunction
{
    public class BookMark : ButtonClickBase
    {
        //新增書籤
        public override void click()
        {
            // The base click logic runs before CalvaVo adds the bookmark.
            base.click();
            Model.PlayFunction.CalvaVo.AddBookMark();
        }
    }
}
