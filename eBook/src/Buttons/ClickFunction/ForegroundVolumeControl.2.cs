/*
 * Toggles the toolbar's shared foreground volume slider for one button: a click hides the slider
 * if it is visible, and otherwise places it beside that button and shows it.
 */
using eBook.Buttons;
using System.Windows;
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
                // saveInfo runs before the button's UI location, rendered size and group are read
                // to place the slider.
                buttonbase.saveInfo();
                CalvaVo.ToolBar.setSilder(CalvaVo.ToolBar.ForegroundVolumeSlider, buttonbase.getUILocation(), buttonbase.Button.RenderSize, buttonbase.Group);
                CalvaVo.ToolBar.ForegroundVolumeSlider.Visibility = Visibility.Visible;
            }
        }
    }
}
