/*
 * Builds the image-based toolbar button that selects rectangle drawing. Its tooltip follows
 * Localization.RectangleButton one way, and a RectangleFunction bound to the given DrawBox handles
 * clicks.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using eBook.Resources;
using eBook.Buttons.ClickFunction;
using eBook.Control;
using eBook.Utility;

namespace eBook.Buttons
{
    public class RectangleButton : ButtonBase
    {
        public RectangleButton(DrawBox db)
        {
            Button = new Image();
            var binding = new Binding();
            binding.Source = Localization.RectangleButton;
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            ImageFileName = "btnrectangle";
            setUnPressImage();
            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new RectangleFunction(db);
            IsMoveable = false;
            // The state string is the enum member's name, "Rectangle", so it matches
            // DrawingType.Rectangle by name.
            state = DrawingType.Rectangle.ToString();
            // Mouse events are hooked last, after the click function and state are assigned.
            addMouseEvent();
        }
    }
}
