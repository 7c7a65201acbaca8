/*
 * Toolbar button that combines the AnswerExam click action, the caller's ButtonMove and the
 * "AnswerExam" state with ImageTextButton's image setup.
 */
using System.Windows;
using eBook.Buttons.ClickFunction;
using eBook.Control;
using eBook.Utility;
using Microsoft.Expression.Interactivity.Core;

namespace eBook.Buttons
{
    public class AnswerExamButton : ImageTextButton
    {
        public AnswerExamButton(ButtonMove bm)
            : base()
        {
            ImageFileName = "btnAnswerExam";
            setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new ClickFunction.AnswerExam();
            buttonMove = bm;
            state = "AnswerExam";
            IsImageChangeable = true;

            // Hooked last, after the image, click and move handlers are all set.
            addMouseEvent();
        }

    }

}
