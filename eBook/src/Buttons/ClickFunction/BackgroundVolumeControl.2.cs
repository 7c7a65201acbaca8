/*
 * Toggles the shared background volume slider on CalvaVo.ToolBar. A click hides the slider if it
 * is visible; otherwise it places the slider next to the owning button and shows it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using eBook.Buttons;
using eBook.Control;
using eBook.Model;
using System.Windows.Interactivity;


namespace eBook.Buttons.ClickFunction
{
    public class BackgroundVolumeControl : ButtonClick
    {
        /// <summary>
        /// The button this action is attached to; its location, render size and group decide where
        /// the slider appears.
        /// </summary>
        private ButtonBase buttonbase;

        public BackgroundVolumeControl(ButtonBase bb)
        { 
            this.buttonbase=bb;
        }

        public void click()
        {
            //Get the silder and assign position, then show the silder
            if (CalvaVo.ToolBar.BackgroundVolumeSlider.Visibility == Visibility.Visible)
            {
                CalvaVo.ToolBar.BackgroundVolumeSlider.Visibility = Visibility.Collapsed;
            }
            else
            {                
                // saveInfo runs before the slider is placed, and placement uses the button's
                // current UI location and rendered size.
                this.buttonbase.saveInfo();
                CalvaVo.ToolBar.setSilder(CalvaVo.ToolBar.BackgroundVolumeSlider, this.buttonbase.getUILocation(), this.buttonbase.Button.RenderSize, this.buttonbase.Group);
                CalvaVo.ToolBar.BackgroundVolumeSlider.Visibility = Visibility.Visible;
            }
        }
    }
}
