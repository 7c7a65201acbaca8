/*
 * Builds the play button as an Image whose tooltip is bound one-way to localized text, drawn from
 * the "btnPlay" image in its unpressed look. It wires the Play click function and the given
 * ButtonMove, starts in the Playing state, and adds mouse events last, after every field is set.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Resources;
using eBook.Control;
using eBook.Resources;
using System.Windows.Data;


namespace eBook.Buttons
{
    public class PlayButton : ButtonBase
    {
        public PlayButton(ButtonMove bm)
            : base()
        {

            this.Button = new Image();
            Binding b = new Binding();
            b.Source = Localization.PlayButton;
            b.Mode = BindingMode.OneWay;
            this.Button.SetBinding(ToolTipService.ToolTipProperty, b);
            this.ImageFileName = "btnPlay";
            setUnPressImage();
            (this.Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            this.behavior.Attach(this.Button);
            this.buttonClick = new Buttons.ClickFunction.Play();
            this.buttonMove = bm;
            // The state is kept as the enum member's name string rather than the enum value.
            this.state = eBook.Utility.PlayState.Playing.ToString();
            this.addMouseEvent();
        }
    }
}
