using System.Windows.Controls;
using static eBook.Model.PlayFunction;
using System.Windows;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class ExamMode : ButtonClick
    {
        public void clickaction()
        {
            CalvaVo.ExamMode();
        }

        public void click()
        {
            // As in SinglePage, the flag is raised only around the CalvaVo.ExamMode call.
            PlayFunction.InForcingModeSwitch = true;
            clickaction();
            PlayFunction.InForcingModeSwitch = false;
        }
    }
}
