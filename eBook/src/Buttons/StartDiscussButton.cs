/*
 * Builds the start-discussion button on ImageTextButton with the StartDiscuss click handler, the
 * given ButtonMove, its state name and changeable images; unlike the Image-based buttons, it
 * creates no Image or tooltip binding here.
 */
using eBook.Buttons.ClickFunction;
using eBook.Utility;
using eBook.Resources;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace eBook.Buttons
{
    /// <summary>
    /// 開始討論按鈕
    /// </summary>
    public class StartDiscussButton : ImageTextButton
    {
        public StartDiscussButton(ButtonMove bm)
            : base()
        {
            // UploadDiscussionSubjectButton uses this same image name, so both show the same
            // picture.
            ImageFileName = "btnUploadDiscussionSubject";
            setUnPressImage();

            behavior.Attach(this.Button);
            
            buttonMove = bm;
            buttonClick = new StartDiscuss();
            state = OperationMode.StartDiscuss.ToString();
            IsImageChangeable = true;

            //按壓效果
            addMouseEvent();
        }
    }
}
