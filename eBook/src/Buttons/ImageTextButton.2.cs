/*
 * Four toolbar buttons that differ only in image name, click handler and state string. Each
 * constructor sets ImageFileName before setUnPressImage, attaches the shared behavior to Button,
 * and stores the given ButtonMove and its click handler. It calls addMouseEvent last, once those
 * fields are in place.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using eBook.Buttons;
using eBook.Buttons.ClickFunction;
namespace eBook.Buttons
{
    public class IssueNotesButton : ImageTextButton
    {
        public IssueNotesButton(ButtonMove bm)
        {
            ImageFileName = "IssueNotes";             
            setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new IssueNotes();
            buttonMove = bm;
            state = "IssueNotes";
            addMouseEvent();     
        }
    }
    public class PublishAnswerButton : ImageTextButton
    {
        public PublishAnswerButton(ButtonMove bm)
        {
            ImageFileName = "btnPublishAnswer";
            setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new PublishAnswer(); 
            buttonMove = bm;
            // The state string here differs from the image and handler names.
            state = "UploadNote";
            // Of these four buttons, only this one marks its image as changeable.
            IsImageChangeable = true;
            addMouseEvent();
        }
    }  
    public class PhotoHelperButton : ImageTextButton
    {
        public PhotoHelperButton(ButtonMove bm)
        {
            ImageFileName = "prtscrn";
            setUnPressImage();
            behavior.Attach(Button);
            buttonMove = bm;
            // buttonMove is assigned before buttonClick here; both are set before addMouseEvent.
            buttonClick = new PhotoHelper();



            state = "PhotoHelper";
            addMouseEvent();
        }
    }
    public class InstantExamButton : ImageTextButton
    {
        public InstantExamButton(ButtonMove bm)
        {
            ImageFileName = "btnInstantExam";
            setUnPressImage();
            behavior.Attach(Button);
            buttonMove = bm;
            buttonClick = new InstantExam(); 
            state = "InstantExam";
            addMouseEvent();
        }
       
    }
}
