/*
 * Toggles the toolbar's background volume slider. A visible slider is collapsed; a hidden one is
 * raised in z-order, placed by the owning button's location, rendered size and group, and then
 * shown.
 */
using System.Windows;
using System.Windows.Controls;

namespace eBook.Buttons.ClickFunction
{
    public class BackgroundVolumeControl : ButtonClick
    {
        private ButtonBase buttonbase;

        public BackgroundVolumeControl(ButtonBase bb)
        {
            buttonbase = bb;
        }

        public void click()
        {
            if (CalvaVo.ToolBar.BackgroundVolumeSlider.Visibility == Visibility.Visible)
            {
                CalvaVo.ToolBar.BackgroundVolumeSlider.Visibility = Visibility.Collapsed;
            }
            else
            {
                // The button's info is saved before its location is read to place the slider.
                buttonbase.saveInfo();
                Canvas.SetZIndex(CalvaVo.ToolBar.BackgroundVolumeSlider, 32766);
                CalvaVo.ToolBar.setSilder(CalvaVo.ToolBar.BackgroundVolumeSlider, buttonbase.getUILocation(),
                                         buttonbase.Button.RenderSize, buttonbase.Group);

                CalvaVo.ToolBar.BackgroundVolumeSlider.Visibility = Visibility.Visible;
            }
        }
    }
}
