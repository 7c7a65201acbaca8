/*
 * Builds the fixed, non-movable button that exits the eBook. It shows an image with a localized
 * tooltip and hands its click to ClickFunction.ExitEbook.
 */
using System.Windows.Controls;
using eBook.Resources;
using System.Windows.Data;
using System.Windows.Ink;
using FJ.Graph;
using System.Windows;
using System.Windows.Media;

namespace eBook.Buttons
{
    public class ExitEbookButton : ButtonBase
    {
        public ExitEbookButton()
        {
            Button = new Image();

            // Set localization ToolTip to the button
            Binding locBinding = new Binding();
            // The one-way binding keeps the tooltip in step with the Localization resource and
            // never writes back to it.
            locBinding.Source = Localization.ExitEbookButton;
            locBinding.Mode = BindingMode.OneWay;
            this.Button.SetBinding(ToolTipService.ToolTipProperty, locBinding);

            // ImageDir and ImageFileName are both assigned before setImage runs, so it works with
            // this button's values.
            this.ImageDir = "/eBook;component/Images/Q/";
            this.ImageFileName = "export";
            setImage();
            (this.Button as Image).Stretch = Stretch.Uniform;

            this.behavior.Attach(this.Button);

            this.IsMoveable = false;
          
            this.buttonClick = new ClickFunction.ExitEbook();

            state = "ExitEbook";
            addMouseEvent();

        }
        
    }
}
