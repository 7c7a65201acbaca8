using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Resources;
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// Shows the media list, centers it, and then regenerates it so the list reflects the current
    /// contents each time it is opened. Assumes the root visual is a CalvaVo.
    /// </summary>
    public class MediaListButtonClick : ButtonClick
    {
        public void click()
        {
            ((CalvaVo)Application.Current.RootVisual).mediaListControl.Visibility = Visibility.Visible;
            ((CalvaVo)Application.Current.RootVisual).mediaListControl.MoveToCenter();
            ((CalvaVo)Application.Current.RootVisual).mediaListControl.ReGenerateList();
        }
    }

    /// <summary>
    /// Shows and centers the random-number panel held by PlayFunction.CalvaVo. Nothing is reset
    /// here.
    /// </summary>
    public class FetchRandomNumberFunction : ButtonClick
    {
        public void click()
        {
            PlayFunction.CalvaVo.fetchNumber.Visibility = Visibility.Visible;
            PlayFunction.CalvaVo.fetchNumber.MoveToCenter();
        }
    }

}
