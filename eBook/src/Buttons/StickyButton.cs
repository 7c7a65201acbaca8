/*
 * Builds an ImageTextButton from the paste image, with the StickyFunction click handler, the given
 * ButtonMove and the Sticky state key.
 */
namespace eBook.Buttons
{
    public class StickyButton : ImageTextButton
    {
        public StickyButton(ButtonMove bm)
        {
            ImageFileName = "paste";
            setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new ClickFunction.StickyFunction();
            buttonMove = bm;
            state = "Sticky";
            addMouseEvent();
        }

    }
}
