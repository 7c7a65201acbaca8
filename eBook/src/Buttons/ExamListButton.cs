/*
 * Builds the exam database button on ImageTextButton, using the "btnExamDatabase" image and an
 * ExamList click handler. Its state string reuses the TextCopy DrawingType name.
 */
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
using System.Windows.Interactivity;
using eBook.Utility;

namespace eBook.Buttons
{
    public class ExamListButton : ImageTextButton
    {
        public ExamListButton(ButtonMove bm)
        {
            this.ImageFileName = "btnExamDatabase";
            setUnPressImage();
            base.behavior.Attach(Button);
            this.buttonMove = bm;
            buttonClick = new ExamList();
            this.state = eBook.Utility.DrawingType.TextCopy.ToString();
            addMouseEvent();
        }
    }
}
