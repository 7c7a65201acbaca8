/*
 * Forwards a next-page click to whichever controller PlayFunction.PlayController holds, casting it
 * to the type that matches PlayFunction.OpMode.
 */
using System.Windows.Controls;
using eBook.Utility;
using eBook.Control;
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class NextPage : ButtonClick
    {
        public void click()
        {
            // Modes without a case leave the page unchanged.
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation:
                    (PlayFunction.PlayController as PresentationPlayFunctionsControl1).nextPage();
                    break;
                // Presentation2 pairs with the double-page controller, not a presentation
                // controller.
                case OperationMode.Presentation2:
                    (PlayFunction.PlayController as DoublePagePlayControl).nextPage();
                    break;
                case OperationMode.Practice:
                    (PlayFunction.PlayController as PracticePlayFunctionsControl1).nextPage();
                    break;
            }
        }
    }
}
