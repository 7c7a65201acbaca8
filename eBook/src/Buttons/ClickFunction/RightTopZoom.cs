using System.Windows;
using System.Windows.Controls;
using eBook.Utility;
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// Delegates the zoom to the current CalvaVo.
    /// </summary>
    public class RightTopZoom : ButtonClick
    {

        public void click()
        {
            PlayFunction.CalvaVo.RightTopZoom();
        }
    }
}
