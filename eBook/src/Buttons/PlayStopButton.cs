/*
 * Builds the image toolbar button whose presses go to PlayStop. It shows the unpressed
 * "btnPlayStop" image and uses the state name "PlayStop".
 */
using System.Windows.Controls;
using eBook.Resources;
using System.Windows.Data;

namespace eBook.Buttons
{
    /// <summary>按鈕類別</summary>
    public class PlayStopButton : ButtonBase
    {
        /// <summary>
        /// constructor
        /// </summary> 
        public PlayStopButton(ButtonMove bm)
        {
            Button = new Image();
            Binding binding = new Binding();
            // The tooltip text comes from the localized resources. Its value is read once, when it
            // is assigned as the binding source.
            binding.Source = Localization.PlayButton;
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            ImageFileName = "btnPlayStop";
            setUnPressImage();
            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            
            buttonClick = new eBook.Buttons.ClickFunction.PlayStop();
            buttonMove = bm;
            state = "PlayStop";
            addMouseEvent();
        }
    }
}
