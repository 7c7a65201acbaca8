/*
 * Builds the screen-capture toolbar button. It wires the ScreenCaptureViaWPF click handler, takes
 * the mover from the caller and allows the image to change.
 */
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
using eBook.Model;

namespace eBook.Buttons {
	public class ScreenCaptureViaWPFButton : ImageTextButton {
		public ScreenCaptureViaWPFButton(ButtonMove bm) {
			ImageFileName = "btnScreenCapture";
			setUnPressImage();

			behavior.Attach(Button);
			buttonClick = new ScreenCaptureViaWPF();

			buttonMove = bm;
			state = "ScreenCaptureViaWPF";
			IsImageChangeable = true;

			addMouseEvent();

		}

		
	}
}
