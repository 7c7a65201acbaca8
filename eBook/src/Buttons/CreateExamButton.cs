/*
 * Builds an ImageTextButton from the btnCreateExam image, the CreateExam click handler and the
 * given ButtonMove, with a state key taken from the PopupToolBarType.CreateExam enum name.
 */
using eBook.Resources;
using System.Windows.Controls;
using eBook.Utility;
using SocketLibrary;
using System.Windows;

namespace eBook.Buttons
{
    public class CreateExamButton : ImageTextButton
    {
        public CreateExamButton(ButtonMove bm)
        {
            ImageFileName = "btnCreateExam";
            setUnPressImage();
            behavior.Attach(Button);
            buttonMove = bm;
            buttonClick = new ClickFunction.CreateExam();
            state = PopupToolBarType.CreateExam.ToString();
            addMouseEvent();
        }



    }
}
