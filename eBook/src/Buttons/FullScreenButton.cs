/*
 * Builds the full-screen toolbar button: an Image with the localized FullScreen tooltip bound
 * one-way, the "buttonFullScr" image stretched uniformly, and a FullScreen click handler. Its
 * state is the literal "FullScreen", and mouse events are attached last.
 */
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using System.Windows.Interactivity;

namespace eBook.Buttons
{
    public class FullScreenButton : ButtonBase
    {
        public FullScreenButton(ButtonMove bm)
        {
            Button = new System.Windows.Controls.Image();
            Binding myBinding = new Binding();
            myBinding.Source = eBook.Resources.Localization.FullScreen;
            myBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, myBinding);
            this.ImageFileName = "buttonFullScr";
            setUnPressImage();
            ((Image)Button).Stretch = System.Windows.Media.Stretch.Uniform;
            base.behavior.Attach(Button);
            buttonClick = new FullScreen();
            this.buttonMove = bm;
            this.state = "FullScreen";
            addMouseEvent();
        }

    }
}
