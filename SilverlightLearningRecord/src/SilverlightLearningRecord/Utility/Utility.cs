/*
 * Forwards a log message to the page's silverlightWirteLog script function. Any error is dropped,
 * so logging never throws back into the recording methods.
 */
using System;
using System.Windows.Browser;
using System.Windows.Controls;

namespace SilverlightLearningRecord.Utility
{
    public class Utility
    {

        public static void silverlightWirteLog(string logStr)
        {
            try
            {
                HtmlWindow window = HtmlPage.Window;
                window.Invoke("silverlightWirteLog", logStr);
            }
            catch (Exception) { }

        }

       
    }
}
