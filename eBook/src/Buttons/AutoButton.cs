/*
 * Builds the toolbar button that switches the book to automatic play. The constructor creates the
 * image, binds a localized tooltip, and attaches the Auto click action, the given ButtonMove and
 * the Auto play-mode state before adding mouse events.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using eBook.Buttons.ClickFunction;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons
{
    public class AutoButton : ButtonBase
    {
        public AutoButton(ButtonMove bm)
        {
            // The image is created first because the tooltip binding, stretch and behavior steps
            // below all act on it.
            Button = new Image();

            Binding binding = new Binding();
            binding.Source = Resources.Localization.AutoButton;
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);

            ImageFileName = "btnAutoPlay";
            setPressImage();
            Button.Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new Auto();
            buttonMove = bm;
            state = PlayMode.Auto.ToString();
            addMouseEvent();
        }
    }
}
