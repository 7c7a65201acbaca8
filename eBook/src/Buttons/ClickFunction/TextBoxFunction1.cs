/*
 * Toggles the Text1 insertion tool according to the pressed state of the Text1 button, read from
 * ButtonController at each click.
 */
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class TextBoxFunction1 : ButtonClick
    {
        bool switchon = false;
        public void click()
        {
            // If the button is not pressed, the tool is switched on and the book is refreshed; if
            // it is pressed, the tool is switched off.
            switchon = ButtonController.Controller.GetButton(DrawingType.Text1.ToString()).isPressed;
                if (!switchon)
                {
                    PlayFunction.DrawingType = DrawingType.Text1;
                    PlayFunction.objectInsertType = ObjectInsertType.TextSticky;

                    //加入文字1
                    //暫時改用refresh的方式解決文字框常駐的問題
                    PlayFunction.BookRefreshMethod();
                }
                else
                {
                    // Switching off returns to object selection, clears the drawing and insert
                    // types, and resets any drag in progress so that a half-started drag is not
                    // carried over.
                    PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                    PlayFunction.DrawingType = DrawingType.None;
                    PlayFunction.objectInsertType = ObjectInsertType.None;
                    GlobalSetting.IsDraging = false;
                    PlayFunction.resetDragingValue();
                }
        }
    }
}
