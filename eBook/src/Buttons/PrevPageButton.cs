/*
 * Builds the previous-page ImageTextButton from the btnprevpage image, wiring the PrevPage click
 * handler, the given ButtonMove and the PrevPage state key.
 */
using eBook.Resources;
using System.Windows.Controls;
using static eBook.Model.PlayFunction;
using eBook.Utility;


namespace eBook.Buttons
{
    public class PrevPageButton : ImageTextButton
    {
        public PrevPageButton(ButtonMove bm)
        {
            ImageFileName = "btnprevpage";
            setUnPressImage();
            behavior.Attach(Button);
            buttonMove = bm;
            buttonClick = new ClickFunction.PrevPage();
            state = "PrevPage";
            addMouseEvent();
        }
    }
}
