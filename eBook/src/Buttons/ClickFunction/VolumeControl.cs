/*
 * Runs a volume button with two modes, foreground and background. A left click places the matching
 * CalvaVo.ToolBar slider by the button's location, size and group, then shows it. A right click
 * switches mode and swaps the button image between "Voice" and "BgMusic".
 */
using System.Windows;

namespace eBook.Buttons.ClickFunction
{
    public class VolumeControl : ButtonClick, ButtonRightClick
    {
        private ButtonBase buttonbase;
        /// <summary>
        /// Only "back" selects the background slider and image; any other value, starting with the
        /// initial "fore", means foreground.
        /// </summary>
        private string state;
        public VolumeControl(ButtonBase bb)
        {
            buttonbase = bb;
            state = "fore";
        }

        public void click()
        {
            // saveInfo runs before the button's location and render size are read for placing the
            // slider.
            buttonbase.saveInfo();
            if (state == "back")
            {
                CalvaVo.ToolBar.setSilder(CalvaVo.ToolBar.BackgroundVolumeSlider, buttonbase.getUILocation(), buttonbase.Button.RenderSize, buttonbase.Group);
                CalvaVo.ToolBar.BackgroundVolumeSlider.Visibility = Visibility.Visible;
            }
            else
            {
                CalvaVo.ToolBar.setSilder(CalvaVo.ToolBar.ForegroundVolumeSlider, buttonbase.getUILocation(), buttonbase.Button.RenderSize, buttonbase.Group);
                CalvaVo.ToolBar.ForegroundVolumeSlider.Visibility = Visibility.Visible;
            }
        }

        public void Rightclick()
        {
            if (state == "back")
            {
                state = "fore";
                buttonbase.ImageFileName = "Voice";
                buttonbase.setImage();
                
            }
            else {
                state = "back";
                buttonbase.ImageFileName = "BgMusic";
                buttonbase.setImage();
                
            }
        }
    }
}
