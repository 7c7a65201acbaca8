/*
 * Builds the selection tool button: an Image with the localized SelectButton tooltip bound
 * one-way, the "btnSelect" image stretched uniformly, and a SelectFunction click handler. Its
 * state string is the ObjectSelecting ScreenOpState name, and mouse events are attached last.
 */
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using System.Windows.Interactivity;
using eBook.Utility;

namespace eBook.Buttons
{
    public class SelectButton : ButtonBase
    {
        public SelectButton(ButtonMove bm)
        {
            Button = new System.Windows.Controls.Image();
            Binding myBinding = new Binding();
            myBinding.Source = eBook.Resources.Localization.SelectButton;
            myBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, myBinding);
            this.ImageFileName = "btnSelect";
            setUnPressImage();
            ((Image)Button).Stretch = System.Windows.Media.Stretch.Uniform;
            base.behavior.Attach(Button);
            buttonClick = new SelectFunction();
            this.buttonMove = bm;
            this.state = ScreenOpState.ObjectSelecting.ToString();
            addMouseEvent();
        }
    }
}
