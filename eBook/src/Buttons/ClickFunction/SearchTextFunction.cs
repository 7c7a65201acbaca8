/*
 * Shows the search window, then initializes it and moves it to the left panel, in that order.
 */
using System.Windows;

namespace eBook.Buttons.ClickFunction
{
    public class SearchTextFunction : ButtonClick
    {
        public void click()
        {
            Model.PlayFunction.CalvaVo.searchTextWindow.Visibility = Visibility.Visible;
            Model.PlayFunction.CalvaVo.searchTextWindow.Initial();
            Model.PlayFunction.CalvaVo.searchTextWindow.MoveToLeftPanel();
        }
    }
}
