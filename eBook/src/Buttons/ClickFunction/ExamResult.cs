/*
 * Sends the "ShowExamResult" command through CommandToWPF only when Config.LoginID is non-empty;
 * otherwise it shows the localized "UseFunctionAfterLogin" message.
 */
using System.Windows;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class ExamResult : ButtonClick
    {
        public void click()
        {
            if (!string.IsNullOrEmpty(Config.LoginID))
            {
                MyScriptableManagedType.CommandToWPF("ShowExamResult", null);
            }
            else
            {
                var language = Localization.ResourceManager;
                MessageBox.Show(language.GetString("UseFunctionAfterLogin"));
            }
        }
    }
}
