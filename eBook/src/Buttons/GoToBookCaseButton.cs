/*
 * Builds the image button with the localized go-to-bookcase tooltip whose click runs a
 * BookCaseFunction action.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Controls.Primitives;
using eBook.Utility;
using System.Windows.Browser;
using eBook.Buttons.ClickFunction;
using eBook.Resources;



namespace eBook.Buttons
{
    public class GoToBookCaseButton : ButtonBase
    {
        public GoToBookCaseButton(ButtonMove bm)
        {
            this.Button = new Image();
            this.Button.SetBinding(ToolTipService.ToolTipProperty, new System.Windows.Data.Binding() { Source = Localization.GoToBookCaseButton, Mode = System.Windows.Data.BindingMode.OneWay });
            this.ImageFileName = @"btnGoToBookCase";
            // The other buttons here call setUnPressImage, but this one calls setPressImage after
            // naming its picture, so it starts with its pressed picture.
            this.setPressImage();
            (this.Button as Image).Stretch = Stretch.Uniform;
            //for behavior
            this.behavior.Attach(this.Button);
            this.buttonClick = new BookCaseFunction();
            this.buttonMove = bm;
            // This state keeps the Button suffix, unlike the states of its siblings.
            this.state = @"GoToBookCaseButton";
            this.addMouseEvent();
        }
    }
}
