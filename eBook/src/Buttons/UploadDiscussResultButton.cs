/*
 * Builds the upload-discussion-result button on ImageTextButton with the UploadDiscussionResult
 * click handler, the given ButtonMove, the UploadDiscussResult state name and changeable images.
 */
using eBook.Buttons.ClickFunction;
using eBook.Utility;
using eBook.Resources;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace eBook.Buttons
{
    /// <summary>
    /// 上傳觀摩反思按鈕
    /// </summary>
    public class UploadDiscussResultButton : ImageTextButton
    {
        public UploadDiscussResultButton(ButtonMove bm)
            : base()
        {
            // As in the other ImageTextButton subclasses, no Image or tooltip is created here;
            // only the image name, handler and state differ.
            ImageFileName = "btnupload";
            setUnPressImage();
            behavior.Attach(this.Button);
            buttonClick = new UploadDiscussionResult();
            buttonMove = bm;

            state = OperationMode.UploadDiscussResult.ToString();
            IsImageChangeable = true;

            //按壓效果
            addMouseEvent();
        }

    }
}
