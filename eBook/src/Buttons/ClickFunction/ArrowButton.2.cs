/*
 * Builds a toolbar button from an image with a localized tooltip, its unpressed picture and
 * uniform stretch. It then wires the left click to an arrow function bound to the given DrawBox,
 * fixes the button in place and records the Arrow drawing state.
 */
using System.Windows.Data;
using eBook.Resources;
using eBook.Utility;
using eBook.Control;

namespace eBook.Buttons.ClickFunction
{
    public class ArrowButton : ButtonBase
    {
        public ArrowButton(DrawBox db)
        {
            Button = new System.Windows.Controls.Image();

            Binding binding = new Binding();
            binding.Source = Localization.ArrowButton;
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(System.Windows.Controls.ToolTipService.ToolTipProperty, binding);

            ImageFileName = "btnarrow";
            setUnPressImage();

            (Button as System.Windows.Controls.Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);

            buttonClick = new ArrowFunction(db);

            IsMoveable = false;

            // state keeps the enum name as text, so it holds "Arrow".
            state = DrawingType.Arrow.ToString();

            addMouseEvent();           
        }
    }
}
