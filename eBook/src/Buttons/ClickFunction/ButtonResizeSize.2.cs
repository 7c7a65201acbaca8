using System.Windows.Controls;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// Toggles the toolbar size through CalvaVo.ToolBar.
    /// </summary>
    public class ButtonResizeSize : ButtonClick
    {
        public void click()
        {
          
            CalvaVo.ToolBar.ChangeSize();
        }

    }
}
