/*
 * Click action that opens the drawing board for the current slice and records whether it ended up
 * open or closed; in practice mode it does nothing.
 */
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class DrawingBoardFunction : ButtonClick
    {
        public void click()
        {
            if (PlayFunction.OpMode == OperationMode.Practice)
                return;
            // The boolean from openIndex alone decides which state is stored.
            if (PlayFunction.DrawingBoardCollection.openIndex(CalvaVo.presentationProject.CurrentSliceIndex))
            {
                PlayFunction.DrawingBoardState = DrawingBoardState.DrawingBoardOpen;
            }
            else
            {
                PlayFunction.DrawingBoardState = DrawingBoardState.DrawingBoardClose;
            }
        }
    }
}
