/*
 * Toggles thumbnail mode: each click flips PlayFunction.DrawingType between Thumb and None.
 */
namespace eBook.Buttons.ClickFunction
{
    using eBook.Model;
    using eBook.Utility;

    public class JumpPage : ButtonClick
    {
        public void click()
        {
            if (PlayFunction.DrawingType == DrawingType.Thumb)
                PlayFunction.DrawingType = DrawingType.None;
            else
                PlayFunction.DrawingType = DrawingType.Thumb;

            // Runs on both branches, after the mode flag changes.
            PlayFunction.CalvaVo.ThumbView();
        }
    }
}
