/*
 * Switches drawing to rectangle mode: it sets the shared drawing type, returns the screen to
 * Normal, collapses the DrawBox passed at construction and records that box as closed.
 */
using eBook.Control;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class RectangleFunction : ButtonClick
    {
        private DrawBox drawBox;
        public RectangleFunction(DrawBox db)
            : base()
        {
            this.drawBox = db;
        }

        public void click()
        {
            PlayFunction.DrawingType = DrawingType.Rectangle;
            PlayFunction.ScreenOpState = ScreenOpState.Normal;
            drawBox.Visibility = System.Windows.Visibility.Collapsed;
            PlayFunction.drawBoxState = Utility.DrawBoxState.DrawBoxClose;

        }
    }
}
