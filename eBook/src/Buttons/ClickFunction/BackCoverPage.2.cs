/*
 * Jumps to the last page of the current mode's project: the practice project in Practice mode, the
 * presentation project otherwise.
 */
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class BackCoverPage : ButtonClick
    {
        public void click()
        {
            IProject p = (PlayFunction.OpMode == OperationMode.Practice) ? CalvaVo.practiceProject : CalvaVo.presentationProject;
            PlayFunction.CalvaVo.GoToPage(p.LastSliceIndex);
        }
    }
}
