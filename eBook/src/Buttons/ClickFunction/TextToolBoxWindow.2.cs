/*
 * Toggles the shared text tool box on each click and records the new open or closed value in
 * PlayFunction.textToolBoxState.
 */
using eBook.Model;
using System.Windows;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 開關文字toolBox
    /// </summary>
    public class TextToolBoxWindow : ButtonClick
    {
        public void click()
        {
            // The test is for Collapsed, so any other visibility value counts as open and the
            // click closes it.
            if (PlayFunction.textToolBox.Visibility == Visibility.Collapsed)
            {
                PlayFunction.textToolBox.Visibility = Visibility.Visible;
                PlayFunction.textToolBoxState = eBook.Utility.TextToolBoxState.TextToolBoxOpen;
            }
            else
            {
                PlayFunction.textToolBox.Visibility = Visibility.Collapsed;
                PlayFunction.textToolBoxState = eBook.Utility.TextToolBoxState.TextToolBoxClose;
            }
        }
    }
}
