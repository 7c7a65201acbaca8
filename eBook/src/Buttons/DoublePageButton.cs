/*
 * Builds an image button with the localized double-page tooltip whose click runs a DoublePage
 * action. It is set up in the same order as its sibling buttons.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Browser;
using eBook.Buttons.ClickFunction;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons
{
    public class DoublePageButton : ButtonBase
    {
        public DoublePageButton(ButtonMove bm)
        {
            this.Button = new Image();
            this.Button.SetBinding(ToolTipService.ToolTipProperty, new System.Windows.Data.Binding() { Source = Localization.DoublePageButton, Mode = System.Windows.Data.BindingMode.OneWay });
            
            this.ImageFileName = @"btnDouble";
            this.setUnPressImage();
            (this.Button as Image).Stretch = Stretch.Uniform;
            //for behavior
            this.behavior.Attach(this.Button);
            this.buttonClick = new DoublePage();
            this.buttonMove = bm;
            // Concatenating with an empty string turns OperationMode.Presentation2 into its text,
            // so the state holds that name rather than a fixed literal.
            this.state = @"" + OperationMode.Presentation2;
            this.addMouseEvent();

        }
    }
}
