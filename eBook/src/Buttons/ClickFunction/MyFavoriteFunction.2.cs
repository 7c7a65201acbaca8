/*
 * Clicking works through PlayFunction.CalvaVo.myFavorite, in this order: it shows the favorites
 * panel, centres it, then rebuilds its list.
 */
using System.Windows.Controls;
using System.Windows;
using eBook.Model;
namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 我的最愛文件夾功能
    /// </summary>
    public class MyFavoriteFunction : ButtonClick
    {
        #region IButtonClick Members

        public void click()
        {
            PlayFunction.CalvaVo.myFavorite.Visibility = Visibility.Visible;
            PlayFunction.CalvaVo.myFavorite.MoveToCenter();
            PlayFunction.CalvaVo.myFavorite.ReGenerateList();
        }

        #endregion
    }
}
