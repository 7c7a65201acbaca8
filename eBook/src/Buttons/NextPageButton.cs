/*
 * Image-and-text button that turns to the next page through the NextPage click handler, shown
 * unpressed with the btnnextpage artwork and moved by the given ButtonMove.
 */
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
using eBook.Utility;
namespace eBook.Buttons
{
    public class NextPageButton : ImageTextButton
    {
        public NextPageButton(ButtonMove bm)
            : base()
        {
            ImageFileName = "btnnextpage";
            
            setUnPressImage();

            this.behavior.Attach(Button);
            buttonMove = bm;

            buttonClick = new NextPage();
            state = "NextPage";
            addMouseEvent();
        }
    }
}
