/*
 * Click handler that switches the shared PlayFunction drawing mode to ellipse and returns the
 * screen to normal operation.
 */
using eBook.Control;
using System.Windows;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class EllipseFunction : ButtonClick
    {
        private DrawBox drawBox;

        public EllipseFunction(DrawBox db)
        {
            drawBox = db;
        }
        public void click()
        {
            PlayFunction.DrawingType = DrawingType.Ellipse;
            PlayFunction.ScreenOpState = ScreenOpState.Normal;
            // Hides the injected DrawBox and records it as closed, so the panel's visibility and
            // the shared flag agree.
            drawBox.Visibility = Visibility.Collapsed;
            PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;
        }
    }
}
