/*
 * Deletes one text object on click; each constructor stores either a TextObjectV2 or a
 * TextObjectV3 and leaves the other field null.
 */
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 刪除文字物件
    /// </summary>
    public class DeleteTextBox : ButtonClick
    {
        private TextObjectV2 textObject2;
        private TextObjectV3 textObject3;

        public DeleteTextBox(TextObjectV2 textObject)
        {
            textObject2 = textObject;
        }

        public DeleteTextBox(TextObjectV3 textObject)
        {
            textObject3 = textObject;
        }

        public void click()
        {
            // The V2 object is checked first; if neither field was set, the click does nothing.
            if (textObject2 != null)
                textObject2.Delete();
            else if (textObject3 != null)
                textObject3.Delete();
        }
    }
}
