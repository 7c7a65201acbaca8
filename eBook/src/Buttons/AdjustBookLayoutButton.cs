/*
 * Builds an image-based toolbar button. It binds a localized tooltip one way, shows the unpressed
 * picture scaled uniformly, attaches the inherited behavior to the image, and sets the
 * AdjustBookLayout click action and the caller's ButtonMove. Mouse events are wired last, after
 * everything they rely on is in place.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interactivity;

namespace eBook.Buttons
{
    public class AdjustBookLayoutButton : ButtonBase
    {
        public AdjustBookLayoutButton(ButtonMove bm) 
        {
            ImageFileName = "btnAdjustBookLayout";
            Button = new System.Windows.Controls.Image();
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding();
            binding.Source = eBook.Resources.Localization.AdjustBookLayoutButton;
            binding.Mode = System.Windows.Data.BindingMode.OneWay;
            this.Button.SetBinding(ToolTipService.ToolTipProperty, binding);

            setUnPressImage();
            ((Image)this.Button).Stretch = Stretch.Uniform;

            this.behavior.Attach(this.Button);

            this.buttonClick = new Buttons.ClickFunction.AdjustBookLayout();
            buttonMove = bm;

            // This string is the key ButtonController.AddButton files the button under, so it must
            // differ from every other registered button's state.
            state = "AdjustBookLayout";
            addMouseEvent();
        }
    }
}
