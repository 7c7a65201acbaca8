/*
 * Image-and-text button that runs a NoteSwitch handler under the NoteSwitch state key. Its image
 * folder is set to the Standard images before the btnchange image is loaded.
 */
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
using eBook.Resources;


namespace eBook.Buttons
{
    public class NoteSwitchButton:ImageTextButton
    {
        public NoteSwitchButton(ButtonMove bm )
            : base()
        {
            ImageDir = "/eBook;component/Images/Standard/";
            ImageFileName = "btnchange";
            setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new NoteSwitch();
            buttonMove = bm;
            state = "NoteSwitch";

            addMouseEvent();
           
           
        }

    }
}
