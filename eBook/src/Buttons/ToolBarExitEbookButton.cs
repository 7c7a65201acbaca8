/*
 * Exit button for the toolbar: an image with a one-way bound, localized tooltip, whose click runs
 * ExitEbook, which calls PlayFunction.CalvaVo.PrepareToExit.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Buttons;
using eBook.Buttons.ClickFunction;
using eBook.Resources;
namespace eBook.Buttons
{
    public class ToolBarExitEbookButton : ButtonBase
    {
        public ToolBarExitEbookButton(ButtonMove bm)
        {
            Button = new Image();
            Binding a = new Binding();
            a.Source = global::eBook.Resources.Localization.ExitEbookButton;
            a.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, a);
            ImageFileName = "export";

            setUnPressImage();

            (Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            // This button cannot be moved, though the given ButtonMove is still stored below.
            IsMoveable = false;
            buttonClick = new ExitEbook();
            buttonMove = bm;
            // The state is a fixed string rather than a drawing-type name.
            state = "ToolBarExitEbookButton";
            addMouseEvent();
            
        }
    }
}
