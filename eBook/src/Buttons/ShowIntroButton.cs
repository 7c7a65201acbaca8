/*
 * Image button that shows the intro. It builds its own Image control, binds the tooltip one way to
 * the localized ShowIntroButton string, loads the btnintro image and wires a ShowIntro handler
 * with the given mover.
 */
using eBook.Buttons.ClickFunction;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using eBook.Resources;


namespace eBook.Buttons
{
    public class ShowIntroButton : ButtonBase
    {
        public ShowIntroButton(ButtonMove bm)
            : base()
        {
            // Created first, because the tooltip binding, the image load and the stretch setting
            // all act on Button.
            Button = new Image();
            Binding bind = new Binding();
            bind.Source = eBook.Resources.Localization.ShowIntroButton;
            bind.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bind);

            ImageFileName = "btnintro";
            this.setUnPressImage();
            (this.Button as Image).Stretch = Stretch.Uniform;
            this.behavior.Attach(this.Button);
            buttonClick = new ShowIntro();
            buttonMove = bm;
            state = "ShowIntro";
            addMouseEvent();
        }
    }
}
