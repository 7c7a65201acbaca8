using System.Windows;
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class SinglePage : ButtonClick
    {
        public void click()
        {
            // Needs PlayFunction.CalvaVo to be set before any click.
            PlayFunction.CalvaVo.SinglePagePlay();
        }
    }
}
