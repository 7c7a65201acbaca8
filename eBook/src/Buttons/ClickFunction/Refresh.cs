/*
 * Click handler that forwards each click to btnRefresh_Click on the static PlayFunction.CalvaVo
 * instance.
 */
using eBook.Model;
using System.Windows.Controls;
using System.Windows;
using eBook.Utility;
using SocketLibrary;

namespace eBook.Buttons.ClickFunction
{
    public class Refresh : ButtonClick
    {
        public void click()
        {
            PlayFunction.CalvaVo.btnRefresh_Click();
        }
    }
}
