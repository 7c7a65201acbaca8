/*
 * Builds the text-box tool button on a plain Image. It gives the button a localized tooltip and a
 * group-dependent icon, and wires the text drawing mode.
 */
using eBook.Buttons.ClickFunction;
using eBook.Utility;

namespace eBook.Buttons {
    public class TextBoxButton : ButtonBase {
        public TextBoxButton(ButtonMove bm) {
            Button = new System.Windows.Controls.Image();

            var binding = new System.Windows.Data.Binding();
            // A one-way binding to the localized string keeps the tooltip read-only from the
            // button's side.
            binding.Source = eBook.Resources.Localization.TextBoxButton;
            binding.Mode = System.Windows.Data.BindingMode.OneWay;

            Button.SetBinding(System.Windows.Controls.ToolTipService.ToolTipProperty, binding);


            ImageFileName = "btnTextbox";
            // With ButtonGroup "ey" the name becomes "eybtnTextbox". The prefix is applied before
            // setUnPressImage runs, so that call sees the final name.
            if ( Config.ButtonGroup == "ey" )
            {
                ImageFileName = "ey" + ImageFileName;
            }
            setUnPressImage();

            (Button as System.Windows.Controls.Image).Stretch = System.Windows.Media.Stretch.Uniform;
            
            behavior.Attach(Button);

            buttonMove = bm;
            buttonClick = new TextBoxFunction();
            // The state is the enum member's name, "Text".
            state = DrawingType.Text.ToString();

            addMouseEvent();
        }
    }
}
