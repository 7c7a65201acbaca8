/*
 * Toolbar button action that shows a volume slider beside its button, picking the foreground or
 * background slider by a mode that right clicks toggle. Left click saves the button info, then
 * places the slider for the current mode at the button's location and size and makes it visible.
 * Right click flips the mode and swaps the button image to match, "Voice" for foreground and
 * "BgMusic" for background.
 */
using System.Windows;
using eBook.Model;
using eBook.UIObject;
using eBook.Utility;
using SLMitsuControls.Controls;

namespace eBook.Buttons.ClickFunction
{
    public class VolumeControl :ButtonClick,ButtonRightClick
    {
        ButtonBase buttonbase;
        /// <summary>
        /// Holds "fore" or "back"; any value other than "back" is treated as foreground by both
        /// click handlers.
        /// </summary>
        string state;

        public VolumeControl(ButtonBase bb)
        {
            buttonbase = bb;
            state = "fore";
        }

        public void click()
        {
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
            else 
            {
                state = "back";
                buttonbase.ImageFileName = "BgMusic";
                buttonbase.setImage();
            }
        }
    }
}
