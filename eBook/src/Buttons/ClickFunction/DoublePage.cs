/*
 * Clicking hands the switch to double-page playback to the shared PlayFunction.CalvaVo instance;
 * this class keeps no state of its own.
 */
using System.Windows.Controls;
using System.Windows;
using eBook.Model;
namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 雙頁模式
    /// </summary>
    public class DoublePage : ButtonClick
    {
        #region IButtonClick Members

        public void click()
        {
            PlayFunction.CalvaVo.DoublePagePlay();
        }

        #endregion
    }
}
