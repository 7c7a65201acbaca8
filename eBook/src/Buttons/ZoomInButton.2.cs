/*
 * Builds the zoom-in toolbar button from the "btnzoomin" image with a localized tooltip, stretched
 * uniformly, and connects it to the ZoomIn click action and the shared ButtonMove under the state
 * name "ZoomIn".
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Buttons.ClickFunction;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons
{
    public class ZoomInButton : ButtonBase
    {
        public ZoomInButton(ButtonMove bm)
        {
            // Button must exist before the tooltip binding, image setup and behavior attachment
            // below, all of which act on it.
            Button = new Image();
            Binding binding = new Binding
            {
                Source = Localization.ZoomInButton,
                Mode = BindingMode.OneWay
            };

            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            ImageFileName = "btnzoomin";
            setUnPressImage();
            ((Image)Button).Stretch = Stretch.Uniform;
            this.behavior.Attach(Button);
            buttonClick = new ZoomIn();
            buttonMove = bm;
            state = "ZoomIn";
            addMouseEvent();
        }
    }
}
