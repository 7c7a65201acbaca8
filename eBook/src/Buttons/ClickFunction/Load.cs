using System.Windows.Controls;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class Load : ButtonClick
    {
        public void click()
        {
            // PlayFunction.CalvaVo must be set before this click; the loading happens there.
            PlayFunction.CalvaVo.LoadFunction();
        }
    }
}
