/*
 * Creates the file-list image button. Its click opens a file through the WPF host, and its image
 * is flagged as changeable.
 */
namespace eBook.Buttons
{
    /// <summary>
    ///     開啟檔案
    /// </summary>
    public class OpenFileButton : ImageTextButton
    {
        public OpenFileButton(ButtonMove bm)
        {
            ImageFileName = "filelist";
            setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new ClickFunction.OpenFileViaWPF();
            buttonMove = bm;
            state = "OpenFile";
            IsImageChangeable = true;
            addMouseEvent();
        }
    }
}
