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
        /// Sets no image name here and leaves the base default. The state is the DrawingType name
        /// "Erase".
        /// </summary>
        public EraseButton(ButtonMove bm)
        {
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
