/*
 * Builds the toolbar's delete-all button as a uniformly stretched image with a localized tooltip,
 * then wires it to the DeleteAll click action and the shared ButtonMove under the state name
 * "DeleteAll".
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
    public class DeleteAllButton : ButtonBase
    {
        public DeleteAllButton(ButtonMove bm)
        {
            Button = new Image();
            Binding binding = new Binding
            {
                Source = Localization.DeleteAllButton,
                Mode = BindingMode.OneWay
            };

            // The one-way binding ties the tooltip to Localization.DeleteAllButton, so the text
            // follows that source instead of being copied once.
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            setUnPressImage();
            ((Image)Button).Stretch = Stretch.Uniform;
            this.behavior.Attach(Button);
            buttonClick = new DeleteAll();
            buttonMove = bm;
            state = "DeleteAll";
            addMouseEvent();

        }

    }
}
