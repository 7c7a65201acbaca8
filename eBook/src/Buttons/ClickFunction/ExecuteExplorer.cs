using eBook.Resources;
using System;
using System.Windows;
using System.Windows.Browser;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    ///開啟Windows檔案總管，功能檢查和testing - 2011年9月23日無法testing.
    /// </summary>
    public class ExecuteExplorer : ButtonClick
    {
        #region IButtonClick Members

        /// <summary>
        /// This opens the system explorer through the page's JavaScript function
        /// OpenFileCMDexplorer.
        /// </summary>
        public void click()
        {
            try
            {
                //2016-02-12. 今天安裝firefox注意到firefox/chrome均有built-in的pdf檔reader，使用本機瀏覽器、系統audio cd播放器. 
                //20160325 - 讀取本機端資料夾測試通過. Note: use IE's developer tool to debug ScriptSource folder. use firefox will crashed after clicked on .wma file.
                HtmlPage.Window.Invoke("OpenFileCMDexplorer", new object[] { "explorer.exe", " .\\\\" });
            }
            catch (Exception)
            {
                // Any failure of the script call is reported to the user as a permission error.
                MessageBox.Show(Localization.NotAllowSecurityAction);//發生裝置權限錯誤 - 權限不足.
            }
        }

        #endregion
    }
}
