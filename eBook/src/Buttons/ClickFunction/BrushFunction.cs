/*
 * Click handler that passes its stored brush, drawing type and flag to PlayFunction.AdjustBrush,
 * then records in CanCancelBrush whether the resulting global drawing type is still a brush mode.
 */
using System.Windows.Media;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class BrushFunction : ButtonClick
    {
        SolidColorBrush scb;
        DrawingType dt;
        bool switchon = false;
        bool ini;
        public bool CanCancelBrush = true;
        public BrushFunction(SolidColorBrush scb, DrawingType dt, bool ini)
        {
            this.scb = scb;
            this.dt = dt;
            this.ini = ini;
        }

        public void click()
        {
            PlayFunction.AdjustBrush(scb, dt, ini);
            CanCancelBrush = true;
            // This check runs after AdjustBrush, so it sees the mode that call left behind; any of
            // the four brush types clears the flag.
            if (PlayFunction.DrawingType == DrawingType.RedBrush ||
                PlayFunction.DrawingType == DrawingType.BlackBrush ||
                PlayFunction.DrawingType == DrawingType.BlueBrush ||

                PlayFunction.DrawingType== DrawingType.Brush)
                CanCancelBrush = false;

        }
    }
}
