/*
 * Builds the foreground volume button as a fixed "Voice" image with a localized tooltip. It
 * attaches the shared behavior and the caller's drag handler, and tags the button with the
 * "ForegroundVolume" state before registering mouse events.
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
    public class ForegroundVolumeControlButton : ButtonBase
    {
        public ForegroundVolumeControlButton(ButtonMove bm)
        {
            Button = new Image();
            //在這設定語系對應
            Binding binding = new Binding();
            binding.Source = Localization.ForegroundVolumeControlButton;
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            
            IsImageChangeable = false;
            ImageFileName = "Voice";           
            setImage();


            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;

            behavior.Attach(Button);
            
            // Unlike the other buttons in this document, the click action here is given a
            // reference to the button that owns it.
            buttonClick = new ForegroundVolumeControl(this);
            
            buttonMove = bm;
            state = "ForegroundVolume";
            addMouseEvent();
        }
    }
}
