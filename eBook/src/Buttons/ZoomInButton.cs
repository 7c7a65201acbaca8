/*
 * Builds an image-only zoom-in button. It has a localized one-way tooltip, a named image drawn
 * with uniform stretch, and a ZoomIn object as its click action.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using eBook.Buttons.ClickFunction;
using eBook.Resources;
using eBook.Utility;
using System.Json;

namespace eBook.Buttons
{
    public class ZoomInButton : ButtonBase
    {
        public ZoomInButton(ButtonMove bm)
        {
            // Button must exist before the binding, the image setup and the behavior attachment
            // below.
            Button = new Image();

            var b = new Binding
                    {
                        Source = Localization.ZoomInButton,
                        Mode = BindingMode.OneWay,
                    };
            Button.SetBinding(ToolTipService.ToolTipProperty, b);

            ImageFileName = "btnzoomin";
            setUnPressImage();
            
            (Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new ZoomIn();
            buttonMove = bm;
            // The literal "ZoomIn" is the state tag this button reports.
            state = "ZoomIn";
            // Called last, once the click action, move object and state are all set.
            addMouseEvent();
        }
    }
} 
