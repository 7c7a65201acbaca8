/*
 * Selects arrow drawing when clicked, puts the shared screen state back to Normal and closes the
 * DrawBox passed in at construction.
 */
using eBook.Utility;
using eBook.Control;
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 畫箭頭
    /// </summary>
    public class ArrowFunction : ButtonClick
    {
        private DrawBox drawBox;

        public ArrowFunction(DrawBox db)
        {
            drawBox = db;
        }

        public void click()
        {
            PlayFunction.DrawingType = Utility.DrawingType.Arrow;
            PlayFunction.ScreenOpState = ScreenOpState.Normal;
            // Hiding the box and setting drawBoxState together keep the stored state matching what
            // is shown.
            drawBox.Visibility = System.Windows.Visibility.Collapsed;
            PlayFunction.drawBoxState = eBook.Utility.DrawBoxState.DrawBoxClose;
        }
    }
}
