/*
 * Click handler that makes the canvas's fetchNumber control visible and then centers it, so it
 * opens in the middle on every click.
 */
using eBook.Buttons.ClickFunction;
using eBook.Buttons;
using eBook.Model;
using System.Windows;

namespace eBook.Buttons.ClickFunction
{
    public class FetchRandomNumberFunction : ButtonClick
    {
        public void click()
        {
            PlayFunction.CalvaVo.fetchNumber.Visibility = Visibility.Visible;
            PlayFunction.CalvaVo.fetchNumber.MoveToCenter();
        }
    }
}
