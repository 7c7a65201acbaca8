/*
 * Builds the foreground volume button, an Image with a one-way localized tooltip whose click
 * handler receives the button itself, plus the given ButtonMove and state name.
 */
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using eBook.Utility;
using eBook.Resources;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interactivity;

namespace eBook.Buttons
{
    public class ForegroundVolumeControlButton : ButtonBase
    {
        public ForegroundVolumeControlButton(ButtonMove bm)
            : base()
        {
            this.Button = new Image();

            Binding bd = new Binding();

            bd.Source = Localization.ForegroundVolumeControlButton;
            bd.Mode = BindingMode.OneWay;
            this.Button.SetBinding(ToolTipService.ToolTipProperty, bd);
            
            // Unlike the pressable buttons, this one turns image changes off and calls setImage
            // rather than setUnPressImage.
            IsImageChangeable = false;
            ImageFileName = "Voice";
            setImage();
            (this.Button as Image).Stretch = Stretch.Fill;

            behavior.Attach(this.Button);

            // Passing this lets the click handler reach back to the button that owns it.
            buttonClick = new ForegroundVolumeControl(this);

            buttonMove = bm;

            state = OperationMode.ForegroundVolume.ToString();


            addMouseEvent();
        }

    }
}
