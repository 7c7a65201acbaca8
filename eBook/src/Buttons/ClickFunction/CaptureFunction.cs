/*
 * Clicking switches the shared drawing mode to screen capture and resets the screen operation
 * state to Normal.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction {
    public class CaptureFunction : ButtonClick {
        public void click() {
			PlayFunction.DrawingType = DrawingType.Capture;
			PlayFunction.ScreenOpState = ScreenOpState.Normal;
        }
    }
}
