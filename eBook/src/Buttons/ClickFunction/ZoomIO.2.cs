/*
 * Click action that toggles the toolbar slider. A visible slider is hidden; otherwise the slider
 * is placed against the owning button and shown. Nothing happens while ratio and layout changes
 * are blocked.
 */
using System.Windows;
using System.Windows.Controls;
using eBook.Utility;
using eBook.Control;
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class ZoomIO : ButtonClick
    {
        private ButtonBase buttonbase;

        public ZoomIO(ButtonBase bb)
        {
            this.buttonbase = bb;
        }
        public void click()
        {
            if (!PlayFunction.CanChangeRaioAndLayoutState)
                return;
            if (CalvaVo.ToolBar.Slider.Visibility == Visibility.Visible)
            {
                CalvaVo.ToolBar.Slider.Visibility = Visibility.Collapsed;
            }
            else
            {
                // saveInfo runs before the slider is placed from the button's location, rendered
                // size and group.
                this.buttonbase.saveInfo();
                CalvaVo.ToolBar.setSilder(CalvaVo.ToolBar.Slider, this.buttonbase.getUILocation(), this.buttonbase.Button.RenderSize, this.buttonbase.Group);
                CalvaVo.ToolBar.Slider.Visibility = Visibility.Visible;
            }
        }
    }
}
