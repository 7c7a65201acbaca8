/*
 * Builds the screenshot button as an Image with a one-way localized tooltip, the
 * ScreenShotFunction click handler and the given ButtonMove.
 */
using eBook.Resources;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media;

namespace eBook.Buttons
{
    public class ScreenShotButton : ButtonBase
    {
        public ScreenShotButton(ButtonMove bm)
        {
            Button = new Image();
            Binding bind = new Binding();
            bind.Source = Localization.ScreenShotButton;
            bind.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bind);
            ImageFileName = "btnscreenshot";
            // Unlike its sibling buttons, which start with setUnPressImage or setImage, this one
            // starts from the pressed image.
            setPressImage();
            (this.Button as Image).Stretch = Stretch.UniformToFill;
            this.behavior.Attach(this.Button);
            buttonClick = new ClickFunction.ScreenShotFunction();
            buttonMove = bm;
            state = "ScreenShot";
            addMouseEvent();
        }
    }
}
