/*
 * Builds an ImageTextButton that runs UploadLineNote with state "UploadNote". It is the only
 * button in this set that sets IsImageChangeable, which happens after the unpressed image is
 * loaded.
 */
using eBook.Buttons.ClickFunction;
namespace eBook.Buttons
{
    public class UploadLineNoteButton : ImageTextButton
    {
        
        public UploadLineNoteButton(ButtonMove bm) 
        { 
            ImageFileName = "btnupload";
            setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new UploadLineNote();
            buttonMove = bm;
            state = "UploadNote";
            IsImageChangeable = true;
            addMouseEvent();
        }

        
    }
}
