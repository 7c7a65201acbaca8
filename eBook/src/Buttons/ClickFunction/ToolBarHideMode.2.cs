/*
 * Click handler that toggles toolbar hiding: each click flips CalvaVo.ToolBar.HideToolBar and sets
 * PlayFunction.toolHideMode to match, Show when the bar becomes visible and Hide when it becomes
 * hidden.
 */
using System.Windows.Controls;
using System.Windows;

namespace eBook.Buttons.ClickFunction
{
    public class ToolBarHideMode :ButtonClick
    {
        public void click()
        {

            if (CalvaVo.ToolBar.HideToolBar)
            {
                CalvaVo.ToolBar.HideToolBar = false;
                Model.PlayFunction.toolHideMode = Utility.ToolHideMode.Show;
            }
            else
            {
                CalvaVo.ToolBar.HideToolBar = true;
                Model.PlayFunction.toolHideMode = Utility.ToolHideMode.Hide;
            }
        }


    }
}
