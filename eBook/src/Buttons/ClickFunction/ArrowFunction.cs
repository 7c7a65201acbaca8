/*
 * Switches the pen to arrow drawing: it sets the drawing type to Arrow, returns the screen to
 * normal operation, and collapses the given pen settings box while marking it closed.
 */
namespace eBook.Buttons.ClickFunction
{
    using eBook.Model;
    using eBook.Model.ObjectV2;
    using eBook.Utility;
    using System.Windows;
    using System.Windows.Controls;
    using eBook.Control;

    public class ArrowFunction : ButtonClick
    {
        DrawBox drawBox;

        public ArrowFunction(DrawBox db)
        {
            this.drawBox = db;
        }

        public void click()
        {
            PlayFunction.DrawingType = Utility.DrawingType.Arrow;
            Model.PlayFunction.ScreenOpState = Utility.ScreenOpState.Normal;
            drawBox.Visibility = Visibility.Collapsed;
            PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;
        }
    }

}
