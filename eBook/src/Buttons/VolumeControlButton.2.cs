/*
 * Builds the volume button. Its picture is fixed, because IsImageChangeable is false and setImage
 * is used instead of the pressed/unpressed pair. It also responds to right clicks, and it passes
 * itself to a VolumeControl handler.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using eBook.Resources;
using eBook.Buttons.ClickFunction;

namespace eBook.Buttons
{
    public class VolumeControlButton : ButtonBase
    {
        public VolumeControlButton(ButtonMove bm)
        {
            Button = new Image();
            Binding b = new Binding();
            b.Source = Localization.VolumeControlButton;
            b.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b);

            IsImageChangeable = false;
            IsRightClickable = true;

            ImageFileName = "Voice";
            setImage();
            (Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            // A single VolumeControl instance serves both the left-click and the right-click
            // slots.
            buttonClick = buttonRightClick = new VolumeControl(this);
            buttonMove = bm;
            state = "VolumeControl";

            addMouseEvent();
        }
    }
}
