/*
 * Builds an image button for background-music volume control, with a one-way localized tooltip,
 * the fixed "BgMusic" image, a BackgroundVolumeControl click handler given this button, and the
 * shared ButtonMove. addMouseEvent is called last, after every field is assigned.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using eBook.Buttons.ClickFunction;
using eBook.Utility;

namespace eBook.Buttons
{
    public class BackgroundVolumeControlButton : ButtonBase
    {

        public BackgroundVolumeControlButton(ButtonMove bm)
        {
            // Button must exist before anything else here, since the tooltip binding, the Image
            // cast for Stretch and behavior.Attach all act on it.
            Button = new Image();

            Binding binding = new Binding();
            binding.Source = Resources.Localization.BackgroundVolumeControlButton;
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            
            IsImageChangeable = false;
            ImageFileName = "BgMusic";
            setImage();
            (Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new BackgroundVolumeControl(this);
            buttonMove = bm;
            state = "BackgroundVolume";

            this.addMouseEvent();
        }
    }
    
}
