/*
 * Handles a press of the index-page button by sending the page view to the page number stored in
 * Config.indexPage, with no check on that value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using eBook.Utility;
using System.Windows.Resources;
using System.Windows.Browser;
using System.Windows.Interactivity;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>IndexPageFunction的class</summary>
    public class IndexPage : ButtonClick
    {
        /// <summary>IndexPage按鈕的按下事件</summary>
        public void click()
        {
            Model.PlayFunction.CalvaVo.GoToPage(Config.indexPage);
        }
    }
}
