/*
 * Shows the media list control, centers it and rebuilds its entries, all on the shared canvas
 * object.
 */
using eBook.Model;
using System.Windows;
using eBook.Control;

namespace eBook.Buttons.ClickFunction
{
    public class MediaListButtonClick: ButtonClick
    {
        public void click()
        {
            PlayFunction.CalvaVo.mediaListControl.Visibility = Visibility.Visible;
            PlayFunction.CalvaVo.mediaListControl.MoveToCenter();
            PlayFunction.CalvaVo.mediaListControl.ReGenerateList();
        }
    }
}
