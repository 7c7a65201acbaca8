/*
 * Image-and-text button whose click runs musicRecodeFunction, using the btnrecording artwork under
 * the MusicRecode state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using eBook.Buttons.ClickFunction;
using eBook.Utility;

namespace eBook.Buttons
{
    public class MusicRecodeButton : ImageTextButton
    {
        public MusicRecodeButton(ButtonMove bm)
            : base()
        {
            ImageFileName = "btnrecording";

            // Unlike its sibling buttons, it starts with the pressed image rather than the
            // unpressed one.
            setPressImage();

            this.behavior.Attach(Button);

            buttonClick = new musicRecodeFunction();

            buttonMove = bm;

            state = "MusicRecode";
            addMouseEvent();
        }

    }
}
