/*
 * Opens the configured intro file when the button is clicked, by calling a JavaScript function on
 * the hosting page.
 */
using System;
using System.ServiceModel;
using System.Windows.Browser;
using System.Windows;

using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class ShowIntro : ButtonClick
    {
        #region ButtonClick 成员

        public void click()
        {
            try
            {
                string fileName = Config.IntroFileName;
                // The host page must define OpenFileCMDA, and the call fails without browser
                // interop permission; any exception is shown to the user as a message.
                HtmlPage.Window.Invoke("OpenFileCMDA", new object[] { "explorer.exe", fileName, " " });
            }
            catch (Exception)
            {
                MessageBox.Show(Localization.NotAllowSecurityAction);
            }
        }

        #endregion
    }
}
