/*
 * Clicking forwards to the canvas's bottom-right zoom action, with no state of its own.
 */
using System.Windows;
using System.Windows.Controls;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class RightBottonZoom : ButtonClick
    {
        public void click() {
			PlayFunction.CalvaVo.RightBottomZoom();
        }        
    }
}
