/*
 * Flips the toolbar between hidden and shown, setting CalvaVo.ToolBar.HideToolBar and
 * PlayFunction.toolHideMode together so that both report the same state.
 */
using eBook.Model;
using eBook.Utility;
using System.Windows.Controls;

namespace eBook.Buttons.ClickFunction
{
    public class ToolBarHideMode : ButtonClick
    {
        public void click()
        {
            if (CalvaVo.ToolBar.HideToolBar)
            {
                CalvaVo.ToolBar.HideToolBar = false;
                PlayFunction.toolHideMode = eBook.Utility.ToolHideMode.Show;
            }
            else
            {
                CalvaVo.ToolBar.HideToolBar = true;
                PlayFunction.toolHideMode = eBook.Utility.ToolHideMode.Hide;
            }
        }
    }
}
