/*
 * Puts the player into paint mode when the paint button is clicked. The screen goes to normal
 * operation when Config.OverPage is set and to object selection otherwise, and the draw box is
 * always marked closed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;


namespace eBook.Buttons.ClickFunction
{
    public class PaintFunction : ButtonClick
    {
        public void click()
        {
            if (eBook.Utility.Config.OverPage)
                Model.PlayFunction.ScreenOpState = Utility.ScreenOpState.Normal;
            else
                Model.PlayFunction.ScreenOpState = Utility.ScreenOpState.ObjectSelecting;

            Model.PlayFunction.drawBoxState = Utility.DrawBoxState.DrawBoxClose;
            Model.PlayFunction.DrawingType = Utility.DrawingType.Paint;
        }
    }
}
