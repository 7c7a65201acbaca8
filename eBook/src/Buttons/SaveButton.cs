/*
 * Builds an ImageTextButton for the Save action. Unlike the other image-text buttons here, it
 * points ImageDir at the Images/Q folder, and it does so before setUnPressImage loads "btnsave".
 */
using eBook.Buttons.ClickFunction;
namespace eBook.Buttons
{
    public class SaveButton : ImageTextButton
    {
        
        public SaveButton(ButtonMove bm)
        {
            ImageDir = "/eBook;component/Images/Q/";
            ImageFileName = "btnsave";
            setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new Save();
            buttonMove = bm;
            state = "Save";
            addMouseEvent();
        }

        
    }
}
