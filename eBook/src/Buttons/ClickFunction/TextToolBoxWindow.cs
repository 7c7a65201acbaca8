/*
 * Click handler that toggles the text toolbox between collapsed and visible, keeping
 * textToolBoxState in step with it.
 */
using eBook.Model;
using eBook.Utility;
using System.Windows;

namespace eBook.Buttons.ClickFunction
{
    public class TextToolBoxWindow : ButtonClick
    {
        public void click()
        {
            // Only Collapsed counts as closed, so a Hidden toolbox is collapsed on click rather
            // than shown.
            if (PlayFunction.textToolBox.Visibility == Visibility.Collapsed)
            {
                PlayFunction.textToolBox.Visibility = Visibility.Visible;
                PlayFunction.textToolBoxState = TextToolBoxState.TextToolBoxOpen;
            }
            else
            {
                PlayFunction.textToolBox.Visibility = Visibility.Collapsed;
                PlayFunction.textToolBoxState = TextToolBoxState.TextToolBoxClose;
            }
        }
    }
}
