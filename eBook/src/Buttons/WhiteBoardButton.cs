/*
 * Builds an ImageTextButton with the "btnDrawingBoard" image that runs AddWhiteBoard, using the
 * caller's ButtonMove and the state "WhiteBoard".
 */
using eBook.Buttons.ClickFunction;
namespace eBook.Buttons
{
    public class WhiteBoardButton : ImageTextButton
    {
        public WhiteBoardButton(ButtonMove bm)
        {
            ImageFileName = "btnDrawingBoard";
            setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new AddWhiteBoard();
            buttonMove = bm;
            state = "WhiteBoard";
            addMouseEvent();
        }
    }
}
