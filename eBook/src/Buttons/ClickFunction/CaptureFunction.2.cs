/*
 * Clicking sets the shared PlayFunction drawing type to Capture and resets the screen operation
 * state to Normal; nothing else changes.
 */
using System.Windows.Controls;
using System.Windows;
using eBook.Model;
using System.Windows.Browser;

namespace eBook.Buttons.ClickFunction
{
    public class CaptureFunction : ButtonClick
    {
        #region IButtonClick Members

        public void click()
        {
            PlayFunction.DrawingType = eBook.Utility.DrawingType.Capture;
            PlayFunction.ScreenOpState = eBook.Utility.ScreenOpState.Normal;
        }

        #endregion
    }
}
