/*
 * Toggles the DrawBox held on CalvaVo between visible and collapsed on each click, keeping
 * PlayFunction.drawBoxState in step with it.
 */
using eBook.Utility;
using eBook.Control;
using eBook.Model;
using System.Windows;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 開關工具欄
    /// </summary>
    public class DrawToolBoxFunction : ButtonClick
    {
        public void click() 
        {
            // Only Visible counts as open, so any other value makes the click show the box.
            if (CalvaVo.DrawBox.Visibility == Visibility.Visible)
            {
                CalvaVo.DrawBox.Visibility = Visibility.Collapsed;
                PlayFunction.drawBoxState = eBook.Utility.DrawBoxState.DrawBoxClose;
            }
            else
            {
                CalvaVo.DrawBox.Visibility = Visibility.Visible;
                PlayFunction.drawBoxState = eBook.Utility.DrawBoxState.DrawBoxOpen;
            }
        }
    }
}
