using System.Windows;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// Click action that fits the book size to the window.
    /// </summary>
    public class AdjustBookLayout : ButtonClick
    {
        /// <summary>
        /// 自動調整書本大小以符合視窗大小
        /// </summary>
        public void click() 
        {
            // The root visual must be the CalvaVo.
            CalvaVo calvavo = (CalvaVo)Application.Current.RootVisual;
            calvavo.AdjustEBookLayout();
        }
    }
}
