/*
 * Clicking forwards to the canvas's own zoom-in handler, which does all of the work.
 */
using System.Windows;
using System.Windows.Controls;
using eBook.Model;
using eBook.Utility;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;

namespace eBook.Buttons.ClickFunction
{
    public class ZoomIn : ButtonClick
    {
        public void click()
        {
			PlayFunction.CalvaVo.btnZoomIn_Click();
        }
    }
}
