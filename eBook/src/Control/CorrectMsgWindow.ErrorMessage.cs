/*
 * Formats and shows a customizable error message in the feedback window, and holds a helper that
 * ties a file name to a clickable text link. Setting CustomizeErrorMessage stores the XAML text
 * and at once copies it, after MarginFilter, into ErrorMessageContent. SetErrorMsg is the
 * formatting entry point that feeds that setter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using eBook.Control;
using System.Windows.Markup;
using eBook.Resources;
using System.Windows.Browser;
using eBook.Utility;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;

namespace eBook.Control
{
    public partial class CorrectMsgWindow : ChildWindow
    {
        private string customizeErrorMessage = string.Empty;

        public void SetErrorMsg(string msg)
        {
            // msg is a format string in which {0} becomes FontName and {1} becomes FontSize. A
            // literal brace in msg must therefore be doubled, or string.Format throws.
            CustomizeErrorMessage = string.Format(msg, FontName, FontSize);
        }

        private void SetCustomizeErrMessage()
        {
            // An empty message leaves the control's current content in place instead of clearing
            // it.
            if (customizeErrorMessage != string.Empty)
                ErrorMessageContent.Xaml = customizeErrorMessage.MarginFilter();
        }

        public string CustomizeErrorMessage
        {
            get { return customizeErrorMessage; }
            set { customizeErrorMessage = value; SetCustomizeErrMessage(); }
        }


        #region 反馈窗体的文件链接

        /// <summary>
        /// Each instance pairs one file name with its TextBlock, so the handlers know which file to
        /// open and which cursor to change.
        /// </summary>
        private sealed class FileAndLink
        {
            public string filename;
            public TextBlock link;

            public void text_MouseLeftButtonDown(object sender, MouseButtonEventArgs args)
            {
                // The handler resolves the name through Config and passes the resulting path to
                // the host page's OpenFileCMD script function.
                HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(filename));
            }

            public void text_MouseEnter(object sender, MouseEventArgs args)
            {
                link.Cursor = Cursors.Hand;
            }

            public void text_MouseLeave(object sender, MouseEventArgs args)
            {
                link.Cursor = Cursors.Arrow;
            }
        }
        #endregion

    }
}
