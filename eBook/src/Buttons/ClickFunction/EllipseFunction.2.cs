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
    /// Drawing-box choice that switches the pen to ellipse drawing.
    /// </summary>
    public class EllipseFunction : ButtonClick
    {
        private DrawBox drawBox;
        /// <summary>
        /// the constructor
        /// </summary>
        /// <param name="db">the drawbox</param>
        public EllipseFunction(DrawBox db)
        {
            drawBox = db;
        }

        /// <summary>
        /// when click the ellipse button, change the state the drawing ellipse, and close the drawbox
        /// </summary>
        public void click()
        {            
            PlayFunction.DrawingType = DrawingType.Ellipse;
            // Resets any zoom or other screen mode so the next drag draws an ellipse.
            PlayFunction.ScreenOpState = ScreenOpState.Normal;
            // Hides the box and records it as closed together so the two stay in step.
            drawBox.Visibility = Visibility.Collapsed;
            PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;
        }
    }
}
