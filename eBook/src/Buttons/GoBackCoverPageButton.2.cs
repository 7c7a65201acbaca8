/*
 * Builds the button that returns to the cover page: a "BackCoverPage" image with a localized
 * tooltip. A click runs the BackCoverPage action, and the button is linked to the caller's drag
 * handler under the "GoBackCoverPage" state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using eBook.Resources;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Buttons.ClickFunction;

namespace eBook.Buttons
{
    public class GoBackCoverPageButton : ButtonBase
    {

        public GoBackCoverPageButton(ButtonMove bm)
        {
            Button = new Image();

            //在這設定語系對應
            Binding binding = new Binding();
            binding.Source = Localization.GoBackCoverPageButton;
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            
            // The file name is set before the unpressed image is applied, so the base class can
            // find the image for that name.
            ImageFileName = "BackCoverPage";
            setUnPressImage();

            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new BackCoverPage();

            //link drag
            buttonMove = bm;
            state = "GoBackCoverPage";
            addMouseEvent();
        }
    }
}
