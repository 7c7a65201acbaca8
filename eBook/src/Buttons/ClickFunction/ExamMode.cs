using System.Windows.Controls;
using eBook.Model;
using System.Windows;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class ExamMode : ButtonClick
    {
        public void clickaction()
        {
            PlayFunction.CalvaVo.ExamMode();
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
