/*
 * Jumps to the last slice of the practice project in Practice mode, or of the presentation project
 * in any other mode.
 */
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class BackCoverPage : ButtonClick
    {
        public void click()
        {
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Practice:
                    var tempProj = CalvaVo.practiceProject;
                    int page = tempProj.LastSliceIndex;
                    var b = PlayFunction.CalvaVo.IsThisSliceAvaliable(tempProj, page);
                    // If the last slice is not available, the previous one is used; a
                    // LastSliceIndex of 9 then gives page 8.
                    if (!b) page--;
                    PlayFunction.CalvaVo.GoToPage(page);
                    break;
                default:
                    var tempProj2 = CalvaVo.presentationProject;
                    int page2 = tempProj2.LastSliceIndex;
                    var b2 = PlayFunction.CalvaVo.IsThisSliceAvaliable(tempProj2, page2);
                    if (!b2) page2--;
                    PlayFunction.CalvaVo.GoToPage(page2);
                    break;
            }
        }
    }
}
