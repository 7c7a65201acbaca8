/*
 * Builds the auto-play toolbar button: an Image element whose tooltip follows the localized
 * AutoButton text one way, wired to an Auto click handler, the supplied ButtonMove and mouse
 * events.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using eBook.Buttons.ClickFunction;
using eBook.Resources;
using eBook.Utility;
namespace eBook.Buttons
{
    public class AutoButton : ButtonBase
    {
        public AutoButton(ButtonMove bm)
        {
            Button = new System.Windows.Controls.Image();

            Binding toolTipBinding = new Binding();
            toolTipBinding.Source = Localization.AutoButton;
            toolTipBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, toolTipBinding);

            ImageFileName = "btnAutoPlay";
            setPressImage();
            (Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new Auto();
            buttonMove = bm;
            // The state is stored as the enum member's name, so here it is the string "Auto".
            state = PlayMode.Auto.ToString();
            addMouseEvent();
        }
        
    }
}
