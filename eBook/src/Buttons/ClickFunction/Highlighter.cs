/*
 * Switches the shared PlayFunction state to brush drawing with isOpacity set, and hides the given
 * DrawBox while recording it as closed.
 */
using eBook.Utility;
using eBook.Control;
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class Highlighter : ButtonClick
    {
        private DrawBox drawBox;

        public Highlighter(DrawBox db)
        {
            drawBox = db;
        }

        public void click()
        {
            PlayFunction.DrawingType = DrawingType.Brush;
            PlayFunction.ScreenOpState = ScreenOpState.Normal;
            // Collapsed also removes the box from layout.
            drawBox.Visibility = System.Windows.Visibility.Collapsed;
            PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;
            PlayFunction.isOpacity = true;
        }
    }
}
