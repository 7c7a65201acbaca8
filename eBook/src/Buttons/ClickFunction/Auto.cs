/*
 * Starts automatic play on the active play controller, casting PlayFunction.PlayController to the
 * control type that matches PlayFunction.OpMode.
 */
using eBook.Model;
using eBook.Utility;
using eBook.Control;

namespace eBook.Buttons.ClickFunction
{
    public class Auto : ButtonClick
    {
        public void click()
        {
            // Modes not listed here do nothing; a controller whose type does not match the mode
            // makes the cast throw InvalidCastException.
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation:
                    { PresentationPlayFunctionsControl1 ss = (PresentationPlayFunctionsControl1)PlayFunction.PlayController; ss.Auto(); } break;
                case OperationMode.Presentation2:
                    { DoublePagePlayControl ss = (DoublePagePlayControl)PlayFunction.PlayController; ss.Auto(); } break;
                case OperationMode.Practice:
                    { PracticePlayFunctionsControl1 ss1 = (PracticePlayFunctionsControl1)PlayFunction.PlayController; ss1.Auto(); } break;
            }
        }
    }
}
