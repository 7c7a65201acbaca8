using eBook.Buttons;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Shapes;
using eBook.Control;
using System.Windows.Interactivity;
using System.ComponentModel.Composition;
using SLMitsuControls;
using Microsoft.Expression.Interactivity.Layout;
using System.Windows.Browser;
using Microsoft.Expression.Media.Effects;


namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// Drawing-box choice that switches the pen to rectangle drawing.
    /// </summary>
    public class RectangleFunction : ButtonClick
    {
        private DrawBox drawBox;

        /// <summary>
        /// the constructor
        /// </summary>
        /// <param name="db">the drawbox</param>
        public RectangleFunction(DrawBox db)
        {
            drawBox = db;
        }

        /// <summary>
        /// when click the objetc of rectangle, chang the state to draw rectangle and close the drawbox
        /// </summary>
        public void click()
        {
            // Normal screen state is needed because the rectangle constructor switches to the
            // dotted black outline in partial zoom.
            PlayFunction.DrawingType = DrawingType.Rectangle;
            PlayFunction.ScreenOpState = ScreenOpState.Normal;
            // The box is hidden and its state flag set to closed together so the two stay
            // consistent.
            drawBox.Visibility = Visibility.Collapsed;
            PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;

            
        }
    }
}
