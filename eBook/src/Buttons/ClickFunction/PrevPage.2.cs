/*
 * Steps back one page on a button click by calling prevPage on the play controller that matches
 * the current operation mode in Model.PlayFunction.
 */
using System.Windows.Controls;
using eBook.Utility;
using System.Windows;
using eBook.Control;

namespace eBook.Buttons.ClickFunction
{
    public class PrevPage : ButtonClick
    {
        public void click()
        {
    		// The cast must fit OpMode: Presentation uses PresentationPlayFunctionsControl1,
    		// Presentation2 uses DoublePagePlayControl and Practice uses
    		// PracticePlayFunctionsControl1. Any other mode does nothing.
    		switch (Model.PlayFunction.OpMode)
            {
                case OperationMode.Presentation:
                    PresentationPlayFunctionsControl1 ppfc = Model.PlayFunction.PlayController as PresentationPlayFunctionsControl1;
                    ppfc.prevPage();
                    break;
                case OperationMode.Presentation2:
                    DoublePagePlayControl ppfc2 = Model.PlayFunction.PlayController as DoublePagePlayControl;
                    ppfc2.prevPage();
                    break;
                case OperationMode.Practice:
                    PracticePlayFunctionsControl1 practpc = Model.PlayFunction.PlayController as PracticePlayFunctionsControl1;
                    practpc.prevPage();
                    break;
            }
        }
    }
}
