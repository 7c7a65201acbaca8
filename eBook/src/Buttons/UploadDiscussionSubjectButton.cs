/*
 * Builds the upload-discussion-subject button on ImageTextButton, wiring the
 * UploadDiscussionSubject click handler, the given ButtonMove and its state name before press
 * effects.
 */
using eBook.Buttons.ClickFunction;
using eBook.Utility;
using eBook.Resources;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace eBook.Buttons
{
    /// <summary>
    /// 上傳討論主題按鈕
    /// </summary>
    public class UploadDiscussionSubjectButton : ImageTextButton
    {
        public UploadDiscussionSubjectButton(ButtonMove bm)
            : base()
        {
            // StartDiscussButton uses this same image name, so the two buttons look alike.
            ImageFileName = "btnUploadDiscussionSubject";
            setUnPressImage();
           
            behavior.Attach(this.Button);
            
            buttonMove = bm;
            buttonClick = new UploadDiscussionSubject();
            state = OperationMode.UploadDiscussionSubject.ToString();
            IsImageChangeable = true;

            //按壓效果
            addMouseEvent();
        }

    }
}
