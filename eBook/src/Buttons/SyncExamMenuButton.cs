/*
 * Builds the exam menu button: an Image with the "btnExamMenu" image, a SyncExamMenu click handler
 * and state "SyncExamMenu". Its tooltip binds a fixed string literal instead of a Localization
 * resource, so it stays the same whatever the language.
 */
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using System.Windows.Interactivity;

namespace eBook.Buttons
{
    public class SyncExamMenuButton : ButtonBase
    {
        public SyncExamMenuButton(ButtonMove bm)
        {
            Button = new System.Windows.Controls.Image();
            Binding myBinding = new Binding();
            myBinding.Source = "學員答題";
            myBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, myBinding);
            this.ImageFileName = "btnExamMenu";
            setUnPressImage();
            ((Image)Button).Stretch = System.Windows.Media.Stretch.Uniform;
            base.behavior.Attach(Button);
            buttonClick = new SyncExamMenu();
            this.buttonMove = bm;
            this.state = "SyncExamMenu";
            addMouseEvent();
        }
    }
}
