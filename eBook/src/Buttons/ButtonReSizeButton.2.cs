/*
 * Builds a resize tool button as an image with a localized tooltip, a fixed zoom icon, an attached
 * behavior and a resize click action, then hooks up its mouse events.
 */
using System.Windows.Interactivity;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;

namespace eBook.Buttons {
    public class ButtonReSizeButton : ButtonBase {
       
        public ButtonReSizeButton(ButtonMove bm) {
            Button = new Image();
            
            Binding b = new Binding();
            b.Source = eBook.Resources.Localization.ButtonReSizeButton;
            b.Mode = BindingMode.OneWay;
            // The one-way binding lets the tooltip follow the localized resource text and never
            // write back to it.
            Button.SetBinding(ToolTipService.ToolTipProperty, b);

            ImageFileName = "toolzoom";
            setImage();
            IsImageChangeable = false;
            (Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);

            buttonClick = new ClickFunction.ButtonResizeSize();
            // The caller supplies the ButtonMove; this constructor keeps it as given.
            buttonMove = bm;
            state = "ButtonReSize";

            addMouseEvent();
        }


    } // class
} // namespace
