/*
 * Toggles the music recording panel. Opening it refreshes its text first, then shows it and closes
 * any popup toolbar. On every click, whether opening or closing, a visible screenshot button panel
 * is hidden and the screenshot type is reset to None.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 音樂錄製功能
    /// </summary>
    public class musicRecodeFunction : ButtonClick
    {
        /// <summary>
        /// 執行音樂錄製功能畫面的開啟
        /// </summary>
        public void click()
        {
            if (PlayFunction.CalvaVo.MusicRecodeGrid.Visibility == System.Windows.Visibility.Collapsed)
            {
                //通知恢復按鈕先刷新值再顯示
                PlayFunction.CalvaVo.MusicRecodeControl.setText();
                PlayFunction.CalvaVo.MusicRecodeGrid.Visibility = System.Windows.Visibility.Visible;
                // The popup type is cleared together with hiding the popup toolbar, which keeps
                // the two in step.
                PlayFunction.PopupToolBarType = Utility.PopupToolBarType.None;
                PlayFunction.CalvaVo.PopupToolBar.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                PlayFunction.CalvaVo.MusicRecodeGrid.Visibility = System.Windows.Visibility.Collapsed;
            }
            //強制錄音時關閉截圖功能
            if (PlayFunction.CalvaVo.ScreenShotButtonGrid.Visibility == System.Windows.Visibility.Visible)
            {
                PlayFunction.CalvaVo.ScreenShotButtonGrid.Visibility = System.Windows.Visibility.Collapsed;
                PlayFunction.screenShotType = DrawingType.None;
            }
        }
    }
}
