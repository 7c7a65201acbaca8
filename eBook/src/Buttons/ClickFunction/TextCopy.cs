using eBook.Control;
using eBook.Model;
using eBook.Utility;
using eBook.WebService;
using System.Windows;
using SilverlightLearningRecord;
namespace eBook.Buttons.ClickFunction
{
    public class TextCopy : ButtonClick
    {
        private bool switchon = false;
        public void click()
        {

            // The mode follows the pressed state of the button registered under the TextCopy name;
            // when that button is not pressed, text copy turns on.
            switchon = ButtonController.Controller.GetButton(DrawingType.TextCopy.ToString()).isPressed;
            if (!switchon)
            {
                // Text info is loaded on first use only.
                if (!PlayFunction.TextController.IsTextInfoLoaded)
                {
                    PlayFunction.TextController.LoadTextInfo();
                }
                if (!PlayFunction.TextController.HasTextInfo)
                {
                    // The mode is still switched to TextCopy after this message.
                    MessageBox.Show("此書本不含內容文字資訊");
                }
                PlayFunction.DrawingType = DrawingType.TextCopy;
            }
            else
            {
                // Switching off returns to object selection and clears any drag in progress.
                PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                PlayFunction.DrawingType = DrawingType.None;
                GlobalSetting.IsDraging = false;
                PlayFunction.resetDragingValue();
            }
        }
    }
}
