/*
 * Click action that hides the TextObjectV3 given to the constructor by setting its Visibility to
 * Collapsed, which removes it from layout rather than only making it transparent.
 */
using eBook.Manager;
using eBook.Control;
using System.Windows.Media.Animation;
using eBook.Resources;
using System.Windows.Controls;
using eBook.Model;


namespace eBook.Buttons.ClickFunction
{
    public class HideTextBox : ButtonClick
    {
        private TextObjectV2 textObject2;
        private TextObjectV3 textObject3;

        public HideTextBox(TextObjectV3 textObject)
        {
            textObject3 = textObject;
        }

        /*--------------------------------------------------------------------------*/
        /*  FUNCTION:        運作滑鼠點擊事件
        /*  PARAMETERS:     
        /*      none
        /*--------------------------------------------------------------------------*/
        public void click()
        {
            // If the constructor received null, the click does nothing instead of throwing.
            if(textObject3 != null)
            textObject3.Visibility = System.Windows.Visibility.Collapsed;
        }

    }
}
