/*
 * Creates the capture image button, whose click takes a webcam snapshot through the WPF host. Its
 * state reuses the name of the Capture drawing type.
 */
using eBook.Utility;

namespace eBook.Buttons
{
    public class WebcamSnapshotViaWPFButton : ImageTextButton
    {
        #region Constructor

        public WebcamSnapshotViaWPFButton(ButtonMove bm)
        {
            ImageFileName = "prtscrn";
            setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new ClickFunction.WebcamSnapshotViaWPF();
            state = DrawingType.Capture.ToString();
            buttonMove = bm;
            addMouseEvent();
        }

        #endregion
    }
}
