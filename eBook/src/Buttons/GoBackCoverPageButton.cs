/*
 * Builds a BackCoverPage button in the same order as the other image buttons: a one-way tooltip
 * from Localization.GoBackCoverPageButton, the "BackCoverPage" unpressed image, the BackCoverPage
 * click action, the caller's ButtonMove and a fixed "GoBackCoverPage" state. addMouseEvent is
 * called only after all of these are assigned.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using eBook.Buttons.ClickFunction;
using eBook.Resources;

namespace eBook.Buttons
{
    public class GoBackCoverPageButton : ButtonBase
    {
        public GoBackCoverPageButton(
            ButtonMove bm
            )
        {
            this.Button = new Image();
            Binding tooltipBinding = new Binding();
            tooltipBinding.Source = Localization.GoBackCoverPageButton;
            tooltipBinding.Mode = BindingMode.OneWay;
            this.Button.SetBinding(ToolTipService.ToolTipProperty, tooltipBinding);

            this.ImageFileName = "BackCoverPage";

            setUnPressImage();
            (this.Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new BackCoverPage();
            buttonMove = bm;
            state = "GoBackCoverPage";
            addMouseEvent();
        }
    }
}
