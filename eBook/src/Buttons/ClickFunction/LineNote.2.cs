/*
 * Click handler that switches the shared drawing mode to line notes.
 */
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class LineNote:ButtonClick
    {
        public void click()
        {
            Model.PlayFunction.DrawingType = DrawingType.LineNotes;
        }
    }
}
