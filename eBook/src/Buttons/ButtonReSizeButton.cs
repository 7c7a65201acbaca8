/*
 * Builds a toolbar button shown as the uniformly stretched "toolzoom" image, with a tooltip that
 * follows the localized ButtonReSizeButton text one way, and a click that runs a ButtonResizeSize
 * action while keeping the given ButtonMove.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using eBook.Buttons.ClickFunction;
using eBook.Resources;

namespace eBook.Buttons
{
    public class ButtonReSizeButton : ButtonBase
    {
        public ButtonReSizeButton(ButtonMove bm)
        {
            Button = new Image();
            Binding tipBinding = new Binding();
            tipBinding.Source = Localization.ButtonReSizeButton;
            tipBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, tipBinding);
            ImageFileName = "toolzoom";
            setImage();
            IsImageChangeable = false;
            (Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new ButtonResizeSize();
            buttonMove = bm;
            state = "ButtonReSize";
            // Mouse events are wired last, after the click action, the move helper and the state
            // have been set.
            addMouseEvent();
        }
    }
}
