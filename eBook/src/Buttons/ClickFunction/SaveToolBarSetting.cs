/*
 * Handles a press of the save-toolbar button by calling PlayFunction.SaveToolBarXML and doing
 * nothing else.
 */
using System.Windows.Controls;
using System.Net.NetworkInformation;
using eBook.Resources;

namespace eBook.Buttons.ClickFunction
{
    public class SaveToolBarSetting : ButtonClick
    {        
        #region function
        /// <summary>SaveToolBarSetting的按下事件</summary>
        public void click()
        {
            eBook.Model.PlayFunction.SaveToolBarXML();
        }
        #endregion
    }
}
