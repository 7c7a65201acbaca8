/*
 * Toggles the foreground volume slider on the toolbar. A click hides the slider if it is visible;
 * otherwise it places the slider beside the owning button and shows it. The button passed to the
 * constructor supplies the location, size and group used for that placement.
 */
using System.Windows;
using System.Windows.Controls;

namespace eBook.Buttons.ClickFunction
{
    public class ForegroundVolumeControl : ButtonClick
    {
        private ButtonBase buttonbase;
        public ForegroundVolumeControl(ButtonBase bb)
        {
            buttonbase = bb;
        }
        public void click()
        {
            if (CalvaVo.ToolBar.ForegroundVolumeSlider.Visibility == Visibility.Visible)
            {
                CalvaVo.ToolBar.ForegroundVolumeSlider.Visibility = Visibility.Collapsed;
            }
            else
            {
                buttonbase.saveInfo();
                // A very high z-index keeps the slider above the other toolbar content.
                Canvas.SetZIndex(CalvaVo.ToolBar.ForegroundVolumeSlider, 32766);
                CalvaVo.ToolBar.setSilder(CalvaVo.ToolBar.ForegroundVolumeSlider, buttonbase.getUILocation(),
                   buttonbase.Button.RenderSize, buttonbase.Group);
                CalvaVo.ToolBar.ForegroundVolumeSlider.Visibility = Visibility.Visible;
            }
        }
    }
}
