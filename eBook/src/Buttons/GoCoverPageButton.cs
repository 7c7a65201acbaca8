/*
 * Builds an image button with the localized go-to-cover tooltip whose click runs a CoverPage
 * action. Its picture is named CoverPage, without the btn prefix the other buttons use.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using eBook.Utility;
using System.Windows.Browser;
using eBook.Buttons.ClickFunction;
using eBook.Resources;

namespace eBook.Buttons
{
    public class GoCoverPageButton : ButtonBase
    {
        public GoCoverPageButton(ButtonMove bm)
        {
            this.Button = new Image();
            this.Button.SetBinding(ToolTipService.ToolTipProperty, new System.Windows.Data.Binding() { Source = Localization.GoCoverPageButton, Mode = System.Windows.Data.BindingMode.OneWay });

            this.ImageFileName = @"CoverPage";
            this.setUnPressImage();
            (this.Button as Image).Stretch = Stretch.Uniform;
            //for behavior
            this.behavior.Attach(this.Button);
            this.buttonClick = new CoverPage();
            this.buttonMove = bm;
            this.state = @"GoCoverPage";
            // Mouse events are wired only after the action, mover and state are set, the order
            // every button here follows.
            this.addMouseEvent();

        }
    }
}
