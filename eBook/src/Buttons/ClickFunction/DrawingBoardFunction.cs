/*
 * Toggles the drawing board for the current presentation slice and does nothing in practice mode.
 * The result of DrawingBoardCollection.openIndex for that slice sets
 * PlayFunction.DrawingBoardState: open when true, closed when false.
 */
using System.Windows;
using eBook.Model;
using eBook.Control;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class DrawingBoardFunction : ButtonClick
    {
        public void click()
        {
            //練習模式時不作用
            if (PlayFunction.OpMode == OperationMode.Practice)
                return;

            //如果可以使用 (當頁沒有開啟)
            if (PlayFunction.DrawingBoardCollection.openIndex(CalvaVo.presentationProject.CurrentSliceIndex))
            {
                //開啟
                PlayFunction.DrawingBoardState = DrawingBoardState.DrawingBoardOpen;
            }
            else
            {
                //關閉
                PlayFunction.DrawingBoardState = DrawingBoardState.DrawingBoardClose;
            }

        }
    }
}
