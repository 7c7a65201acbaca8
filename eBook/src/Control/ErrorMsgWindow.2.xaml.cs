/*
 * Shows an error dialog whose message is XAML text, plus an optional drop-down of clickable file
 * links that open files through the host page's "OpenFileCMD" script function. SetErrorMsg puts
 * the font name and size into the message, and the CustomizeErrorMessage setter pushes the result
 * through MarginFilter into ErrorMessageContent. SetFileLink builds the links from
 * "text|path|flag" strings and may record one file to open automatically. OpenFileDirectly opens
 * that file, so it only has an effect after SetFileLink has run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System;
using System.Xml.Linq;
using System.Windows.Browser;
using eBook.Utility;

namespace eBook.Control
{
    public partial class ErrorMsgWindow : ChildWindow
    {
        /// <summary>
        /// Passed to string.Format in SetErrorMsg as argument {1}; FontName below is argument {0}.
        /// </summary>
        string FontSize = "24";
     
        string FontName = "PMingLiu";

        private string customizeErrorMessage = string.Empty;

        /// <summary>
        /// Set by SetFileLink when an entry's third field is "True", so the last such entry wins;
        /// while it is empty, OpenFileDirectly does nothing.
        /// </summary>
        public string FiletoOpenAutomatically = "";

        public ErrorMsgWindow()
        {
            InitializeComponent();
            // customizeErrorMessage is still empty here, so this call leaves the content defined
            // in XAML in place until CustomizeErrorMessage is assigned.
            SetCustomizeErrMessage();
            // Removing before adding keeps the handler attached once.
            this.KeyDown -= new KeyEventHandler(OnKeyDown);
            this.KeyDown += new KeyEventHandler(OnKeyDown);
        }
        
        public void SetErrorMsg(string msg)
        {
           
            // A message such as "<Paragraph FontFamily='{0}' FontSize='{1}'>…" gets the font name
            // and size. Any literal braces in msg must be doubled, or string.Format throws
            // FormatException.
            CustomizeErrorMessage = string.Format(msg, FontName, FontSize);
        }

        private void SetCustomizeErrMessage()
        {
            if (customizeErrorMessage != string.Empty)
                ErrorMessageContent.Xaml = Utility.StringExtensions.MarginFilter(customizeErrorMessage);
        }

        public string CustomizeErrorMessage
        {
            get
            {
                return customizeErrorMessage;
            }
            set
            {
                customizeErrorMessage = value;
                SetCustomizeErrMessage();
            }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the ChildWindow and reports true to its caller; Cancel
            // below reports false.
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        public void SetFileLink(List<XElement> FileLinkList)
        {
            if (FileLinkList.Count > 0)
            {
                // Clearing first keeps repeated calls from piling up old links.
                cmbFileLink.Items.Clear();
                foreach(XElement el in FileLinkList)
                {
                    char[] splitchar = { '|' };
                    string[] arrLinkText = el.Value.Split(splitchar);

                    // An entry without a path hides the whole panel and stops the loop. Links
                    // added for earlier entries stay in the combo box, and later entries are never
                    // read.
                    if (arrLinkText.Length < 2) 
                    {
                        panelFileLinks.Visibility = Visibility.Collapsed;
                        return; 
                    }

                    string linkText = arrLinkText[0];
                    string filePath = arrLinkText[1];      // 檔案路徑
                    char[] arrChar = {'\\'};
                    string[] arrFile = filePath.Split(arrChar);
                    // For "Docs|C:\a\b.pdf|True" this gives link text "Docs" and filename "b.pdf".
                    // A path with no backslash is used whole.
                    string filename = arrFile[arrFile.Length -1];  // 檔案名子
                    
                    TextBlock link = new TextBlock();
                    StackPanel sp = new StackPanel();
                    sp.Orientation = Orientation.Horizontal;

                    link.Text = linkText;
                    link.Foreground = new SolidColorBrush(Colors.Blue);
                    link.FontStyle = FontStyles.Italic;
                    link.TextDecorations = System.Windows.TextDecorations.Underline;

                    // filename is declared inside the loop, so each handler opens its own link's
                    // file.
                    link.MouseLeftButtonDown += delegate(object sender, MouseButtonEventArgs args)
                    {
                        HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName (filename));
                    };

                    link.MouseEnter += delegate(object sender, MouseEventArgs args)
                    {
                        link.Cursor = Cursors.Hand;
                    };

                    link.MouseLeave += delegate(object sender, MouseEventArgs args)
                    {
                        link.Cursor = Cursors.Arrow;
                    };

                    
                    sp.Children.Add(link);

                    cmbFileLink.Items.Add(sp);

                    // Only the exact, case-sensitive text "True" marks the file for automatic
                    // opening.
                    if (arrLinkText.Length > 2 && arrLinkText[2] == "True")   // 是否為自動開啟檔案
                    {
                        FiletoOpenAutomatically = filename;
                    }

                }

                panelFileLinks.Visibility = Visibility.Visible;

            }
            else
            {
                panelFileLinks.Visibility = Visibility.Collapsed;
            }
           
        }
      
        private void cmbFileLinkList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
            
        }

        private delegate void delegateHtmlPageInvoke();
        internal void OpenFileDirectly()
        {
            if (!string.IsNullOrEmpty(FiletoOpenAutomatically))
            {
                // Queued on the dispatcher, so the script call runs on the UI thread after the
                // current work finishes.
                this.Dispatcher.BeginInvoke(new delegateHtmlPageInvoke(HtmlPageInvoke));
            }
        }

        private void HtmlPageInvoke()
        {
            HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(FiletoOpenAutomatically));
        }
    }
}
