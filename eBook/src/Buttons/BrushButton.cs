/*
 * Builds the toolbar button for the brush drawing mode from the base image button. It sets the
 * image, attaches the behavior and wires a BrushFunction click handler.
 */
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
using eBook.Utility;

namespace eBook.Buttons
{
    public class BrushButton : ImageTextButton
    {
        public BrushButton ()
        {
            ImageFileName = "btnBrush";
            setUnPressImage();

            behavior.Attach(Button);
            buttonClick = new BrushFunction(null, DrawingType.Brush, false );
            state = DrawingType.Brush.ToString();

            addMouseEvent();
        }
    }
}
