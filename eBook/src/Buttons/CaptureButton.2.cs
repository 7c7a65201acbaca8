/*
 * Builds the screen-capture toolbar button: an Image whose tooltip is bound one-way to the
 * localized capture text. The button uses the "prtscrn" picture and a CaptureFunction click
 * handler, is movable, and takes the Capture drawing-type name as its state.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using eBook.Resources;
using eBook.Buttons.ClickFunction;
using eBook.Utility;

namespace eBook.Buttons
{
    public class CaptureButton : ButtonBase 
	{
        public CaptureButton(ButtonMove bm)
		{
			Button = new Image();
            Binding b = new Binding();
            b.Source = Localization.CaptureButton;
            b.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b);

			ImageFileName = "prtscrn";
			setUnPressImage();
			(Button as Image).Stretch = Stretch.Uniform;
			behavior.Attach(Button);
			buttonClick = new CaptureFunction();
			IsMoveable = true;
			state = DrawingType.Capture.ToString();
            buttonMove = bm;

            // Mouse events are hooked only after the image, click handler and ButtonMove have all
            // been assigned.
            addMouseEvent();
		}
	}
}
