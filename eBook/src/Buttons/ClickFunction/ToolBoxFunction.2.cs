/*
 * Toggles the ToolBox control given to the constructor between visible and collapsed, storing the
 * matching open or closed value in PlayFunction.toolBoxState.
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
    public class ToolBoxFunction : ButtonClick
    {
        private eBook.Control.ToolBox toolBox;
        public ToolBoxFunction(eBook.Control.ToolBox toolBox)
        {
            this.toolBox = toolBox;
        }
        public void click() 
        {
            // Only Visible counts as open; any other value makes the click show the box.
            if (toolBox.Visibility == Visibility.Visible)
            {
                toolBox.Visibility = Visibility.Collapsed;
                PlayFunction.toolBoxState = eBook.Utility.ToolBox.ToolBoxClose;
            }
            else
            {
                toolBox.Visibility = Visibility.Visible;
                PlayFunction.toolBoxState = eBook.Utility.ToolBox.ToolBoxOpen;
            }
                
                
        }
    }
}
