/*
 * Image-and-text toolbar button that uses the btnExamResult image, runs an ExamResult click
 * handler, and takes the ExamResult popup type name as its state key.
 */
using eBook.Buttons.ClickFunction;
using eBook.Utility;
using System.Windows.Controls;
using eBook.Resources;


namespace eBook.Buttons
{
    public class ExamResultButton : ImageTextButton
    {
        public ExamResultButton(ButtonMove bm)
            : base()
        {
            this.ImageFileName = "btnExamResult";
            this.setUnPressImage();
            this.behavior.Attach(this.Button);
            this.buttonMove = bm;
            this.buttonClick = new ExamResult();
            this.state = PopupToolBarType.ExamResult.ToString();

            this.addMouseEvent();

        }

    }
}
