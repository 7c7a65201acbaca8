/*
 * Click action that switches the screen into object-selecting mode and clears any active drawing
 * type.
 */
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class SelectFunction : ButtonClick
    {
        public void click()
        {   
            PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
            PlayFunction.DrawingType = DrawingType.None;  
        }
    }
}
