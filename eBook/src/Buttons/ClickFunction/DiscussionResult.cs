/*
 * Checks for a login before asking the WPF host to show discussion results. If the login ID is
 * null or empty, it only shows the localized "UseFunctionAfterLogin" message and sends no command.
 */
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
namespace eBook.Buttons.ClickFunction
{
    public class DiscussionResult : ButtonClick
    {
        #region ButtonClick 成员

        public void click()
        {
            if (string.IsNullOrEmpty(eBook.Utility.Config.LoginID))
            {
                System.Resources.ResourceManager res_mgr = eBook.Resources.Localization.ResourceManager;
                MessageBox.Show(res_mgr.GetString("UseFunctionAfterLogin"));
            }
            else
                eBook.Model.MyScriptableManagedType.CommandToWPF("ShowDiscussionResult", null);
        }

        #endregion
    }

}
