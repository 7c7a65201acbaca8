/*
 * Click action that shows the favorites panel, centers it and rebuilds its list, all through the
 * shared CalvaVo instance on PlayFunction.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using eBook.Utility;
using eBook.Control;
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class MyFavoriteFunction : ButtonClick
    {
        public void click()
        {
            PlayFunction.CalvaVo.myFavorite.Visibility = Visibility.Visible;
            PlayFunction.CalvaVo.myFavorite.MoveToCenter();
            PlayFunction.CalvaVo.myFavorite.ReGenerateList();
        }
    }
}
