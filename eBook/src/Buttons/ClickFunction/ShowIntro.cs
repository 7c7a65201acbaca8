/*
 * Opens the configured intro file by calling the host page's JavaScript function OpenFileCMDA with
 * explorer.exe and the file name; any failure shows a localized security message instead.
 */
using System;
using System.Windows.Controls;
using System.Windows.Browser;
using System.Windows;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class ShowIntro : ButtonClick
    {
        public void click()
        {
            try
            {
                string actualIntroFile = Config.IntroFileName;
                HtmlPage.Window.Invoke("OpenFileCMDA", "explorer.exe", actualIntroFile, " ");
            }
            catch (Exception)
            {
                MessageBox.Show(Localization.NotAllowSecurityAction);
            }

        }

    }
}
