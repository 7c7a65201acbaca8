/*
 * Click handler that puts the shared PlayFunction drawing state into one drawing type, optionally
 * applying a brush color and resetting the border style. click runs ActionOnClick first and then
 * decides CanCancelBrush from the global DrawingType that results. ActionOnClick refreshes the
 * book and then takes one of two branches on switchon. When switchon is false, it cancels object
 * insertion and activates the type. Otherwise it returns to object selecting with no drawing type.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using eBook.Model;
using eBook.Control;
using System.Windows.Resources;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 開啟各單元關於三色筆的功能
    /// </summary>
    public class ThreeColorBrushFunction : ButtonClick
    {
        /// <summary>
        /// When null, the shared border color and the draw box swatches are left as they were.
        /// </summary>
        private SolidColorBrush scb;//調色盤按鈕的顏色

        /// <summary>
        /// Drawing type this button activates; it is copied into PlayFunction.DrawingType on click.
        /// </summary>
        private DrawingType dt;
        /// <summary>
        /// When true, a click also resets the border style to Solid and the width to 1.
        /// </summary>
        private bool ini;
        private bool switchon = false;
        /// <summary>
        /// Starts true. click sets it false when the drawing type after the click is the red, blue
        /// or black brush, and true for any other type.
        /// </summary>
        public bool CanCancelBrush = true;

        public ThreeColorBrushFunction(SolidColorBrush scb, DrawingType dt, bool ini)
        {
            this.scb = scb;
            this.dt = dt;
            this.ini = ini;
        }

        public void click()
        {
            // ActionOnClick must run first so the check below sees the DrawingType it just set.
            // For example, with switchon false, a button built with RedBrush leaves CanCancelBrush
            // false, and one built with Line leaves it true.
            ActionOnClick();
            CanCancelBrush = true;
            if (PlayFunction.DrawingType == DrawingType.RedBrush || PlayFunction.DrawingType == DrawingType.BlackBrush
                || PlayFunction.DrawingType == DrawingType.BlueBrush)
                 CanCancelBrush = false;
        }

        public void switchType()
        {
            switch (PlayFunction.DrawingType)
            {
                case DrawingType.None:
                    break;
                case DrawingType.RedBrush:
                    break;
                case DrawingType.BlueBrush:
                    break;
                case DrawingType.BlackBrush:
                    break;
            }
        }

        public void ActionOnClick()
        {
            // The book is refreshed before any of the state below changes.
            PlayFunction.BookRefreshMethod();

            switch (dt)
            {
                case DrawingType.None:
                    break;
                case DrawingType.Line:
                    break;
                case DrawingType.Arrow:
                    break;
                case DrawingType.Brush:
                    break;
                case DrawingType.Rectangle:
                    break;
                case DrawingType.Ellipse:
                    break;
                case DrawingType.Text:
                    break;
                case DrawingType.Text1:
                    break;
                case DrawingType.Thumb:
                    break;
                case DrawingType.Erase:
                    break;
                case DrawingType.Attachment:
                    break;
                case DrawingType.Media:
                    break;
                case DrawingType.Highlighter:
                    break;
                case DrawingType.RedBrush:
                    break;
                case DrawingType.BlueBrush:
                    break;
                case DrawingType.BlackBrush:
                    break;
                case DrawingType.Paint:
                    break;
                case DrawingType.Fill:
                    break;
                case DrawingType.Capture:
                    break;
                case DrawingType.LineNotes:
                    break;
                default:
                    break;
            }
            if (!switchon)
            {

                // Insertion is cancelled and the screen is returned to Normal with the draw box
                // closed, so only the new drawing type stays active.
                PlayFunction.objectInsertType = ObjectInsertType.None;
                PlayFunction.DrawingType = dt;
                PlayFunction.ScreenOpState = ScreenOpState.Normal;
                PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;

                if (scb != null)
                {
                    // The color goes to the shared border color and to both draw box previews,
                    // keeping them in step.
                    PlayFunction.SelectedBorderColor = scb;
                    PlayFunction.DrawBox.selectedColor.Fill = scb;
                    PlayFunction.DrawBox.borderWidth.Fill = scb;
                }
                if (ini)
                {
                    PlayFunction.SelectedBorderStyle = "Solid";
                    // The width is set through setBorderWidth and on the slider, so the stored
                    // width and the slider's position agree.
                    PlayFunction.DrawBox.setBorderWidth(1);
                    PlayFunction.DrawBox.sliderBorderWidth.Value = 1;
                }
            }
            else
            {
                // Drawing is switched off. The screen goes to selection mode with no drawing type,
                // and the dragging flag is cleared.
                PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                PlayFunction.DrawingType = DrawingType.None;
                GlobalSetting.IsDraging = false;
            }
        }
    }
}
