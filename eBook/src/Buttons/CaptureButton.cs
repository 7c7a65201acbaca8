/*
 * Sets up a movable image button for capture drawing. Its tooltip follows the localized capture
 * text one way, its picture uses the "prtscrn" image name, and clicks run a CaptureFunction.
 */
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
using eBook.Utility;
using System.Windows.Data;
using eBook.Resources;

namespace eBook.Buttons
{
    public class CaptureButton : ButtonBase
    {
        public CaptureButton(ButtonMove bm)
        {
            Button = new Image();
            Binding bindingToolTip = new Binding();
            bindingToolTip.Source = Localization.CaptureButton;
            bindingToolTip.Mode = BindingMode.OneWay;
            Button.SetBinding(System.Windows.Controls.ToolTipService.ToolTipProperty, bindingToolTip);
            ImageFileName = "prtscrn";
            setUnPressImage();
            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new CaptureFunction();
            IsMoveable = true;
            // The state holds the enum member's name as a string, here "Capture".
            state = DrawingType.Capture.ToString();
            buttonMove = bm;
            addMouseEvent();
        }


    }
}
