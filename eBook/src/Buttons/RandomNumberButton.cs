/*
 * Builds an image button with a localized tooltip whose click runs FetchRandomNumberFunction. The
 * button is flagged movable and carries the state string "RandomNumber".
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace eBook.Buttons
{
    public class RandomNumberButton : ButtonBase
    {
        public RandomNumberButton(ButtonMove bm)
        {
            Button = new Image();
            // A one-way binding takes the tooltip text from the localized RandomNumberButton
            // resource.
            var bindingtooltip = new Binding();
            bindingtooltip.Source = Resources.Localization.RandomNumberButton;
            bindingtooltip.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bindingtooltip);
            ImageFileName = "randomnumber";
            setUnPressImage();
            ((Button as Image)).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new ClickFunction.FetchRandomNumberFunction();
            IsMoveable = true;
            state = "RandomNumber";
            buttonMove = bm;
            addMouseEvent();
        }
    }
}
