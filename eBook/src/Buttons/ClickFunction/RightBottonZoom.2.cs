using System.Windows.Controls;
using System.Windows;
using eBook.Model;
namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 縮放功能
    /// </summary>
    public class RightBottonZoom : ButtonClick
    {
        #region IButtonClick Members

        /// <summary>
        /// This switches the page view through the shared CalvaVo instance.
        /// </summary>
        public void click()
        {
            PlayFunction.CalvaVo.RightBottomZoom();
        }

        #endregion
    }
}
