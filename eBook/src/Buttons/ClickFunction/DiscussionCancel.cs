/*
 * Closes the discussion popup. When the active popup toolbar is the discussion one, it clears the
 * popup type, collapses the popup toolbar and hides the discussion image layer.
 */
using System.Windows;
using eBook.Control;
using System.Windows.Controls;
using eBook.Model;
using eBook.Utility;


namespace eBook.Buttons.ClickFunction
{
    public class DiscussionCancel : ButtonClick
    {
        public DiscussionCancel() { }

        public void click()
        {

            // Any other popup type is left as it is.
            if (PlayFunction.PopupToolBarType == Utility.PopupToolBarType.Discussion)
            {
                PlayFunction.PopupToolBarType = PopupToolBarType.None;
                PlayFunction.CalvaVo.PopupToolBar.Visibility = Visibility.Collapsed;
                PlayFunction.HideDiscussionImageLayer();
            }
        }

    }
}
