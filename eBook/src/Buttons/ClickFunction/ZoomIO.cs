/*
 * Shows or hides the toolbar's zoom slider on each click, but only while ratio and layout changes
 * are allowed. Before the slider is shown, the linked button saves its state and the slider is
 * placed using that button's location, rendered size and group.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using eBook.Model;
using eBook.Control;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 縮放放大設定介面顯示功能
    /// </summary>
    public class ZoomIO : ButtonClick
    {
        /// <summary>
        /// 介面顯示時所需要的相關連動button
        /// </summary>
        private ButtonBase buttonbase;
        public ZoomIO(ButtonBase bb)
        {
            // The linked button supplies the saved state and the position data for the slider.
            this.buttonbase = bb;
        }
        /// <summary>
        /// 點擊時設定拉霸資料
        /// </summary>
        public void click()
        {
            // When layout changes are locked, the click does nothing, so the slider stays in
            // whatever visibility it already had.
            if (!PlayFunction.CanChangeRaioAndLayoutState) return;
            //檢查滑動拉霸是否有被顯示出來
            if (CalvaVo.ToolBar.Slider.Visibility == Visibility.Visible)
            {
                CalvaVo.ToolBar.Slider.Visibility = Visibility.Collapsed;
            }
            else
            {
                //儲存現在狀態到設定功能
                this.buttonbase.saveInfo();
                //設定拉霸顯示格式
                CalvaVo.ToolBar.setSilder(CalvaVo.ToolBar.Slider, this.buttonbase.getUILocation(), this.buttonbase.Button.RenderSize, this.buttonbase.Group);
                CalvaVo.ToolBar.Slider.Visibility = Visibility.Visible;
            }
        }
    }
}
