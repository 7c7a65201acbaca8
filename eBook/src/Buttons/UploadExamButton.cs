/*
 * Sets up a button that uploads an exam, with an image that can change, and an UploadExam object
 * as its click action.
 */
using eBook.Buttons.ClickFunction;
using static eBook.Utility.Enums;
using System.Windows;
using System.Windows.Controls;
namespace eBook.Buttons
{
    public class UploadExamButton : ImageTextButton
    {
        public UploadExamButton(ButtonMove bm)
        {
            ImageFileName = "btnUploadDiscussionSubject";
            setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new UploadExam();
            buttonMove = bm;

            state = "UploadExam";
            // This marks the button's image as changeable, unlike the zoom and text-copy buttons.
            IsImageChangeable = true;
            addMouseEvent();
        }
    }
} 
