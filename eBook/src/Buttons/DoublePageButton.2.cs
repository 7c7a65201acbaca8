/*
 * Moveable toolbar button drawn as the btnDouble image with a localized tooltip bound one way.
 * Clicking it runs DoublePage, and its state string is the name of the Presentation2 operation
 * mode.
 */
using eBook.Buttons.ClickFunction;
using System.Windows.Controls;
using eBook.Utility;
using System.Windows.Data;
using eBook.Resources;

namespace eBook.Buttons
{
    public class DoublePageButton : ButtonBase
    {
        public DoublePageButton(ButtonMove bm)
        {
            this.Button = new Image();
            Binding tool = new Binding()
            {
                Source = Localization.DoublePageButton,
                Mode = System.Windows.Data.BindingMode.OneWay
            };
            this.Button.SetBinding(ToolTipService.ToolTipProperty, tool);
            this.ImageFileName = "btnDouble";
            this.setUnPressImage();
            (this.Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            // The cast above succeeds because Button was created as an Image at the start of this
            // constructor.
            this.behavior.Attach(this.Button);
            this.buttonClick = new DoublePage();

            this.buttonMove = bm;
            // state holds the enum member's name as text, Presentation2, not the enum value
            // itself.
            this.state = OperationMode.Presentation2.ToString();
            this.addMouseEvent();
        }
    }
}
