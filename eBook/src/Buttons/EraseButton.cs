using eBook.Utility;

namespace eBook.Buttons
{
    /// <summary>
    ///     橡皮擦
    /// </summary>
    public class EraseButton : ImageTextButton
    {
        #region Constructor

        /// <summary>
        /// The image name is the one ButtonController gives by default. The state is the
        /// DrawingType name "Erase".
        /// </summary>
        public EraseButton(ButtonMove bm)
        {
            ImageFileName = "btndeleteV2_";
            setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new ClickFunction.Erase();
            buttonMove = bm;
            state = DrawingType.Erase.ToString();
            addMouseEvent();
        }

        #endregion
    }
}
