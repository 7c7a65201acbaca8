/*
 * A panel that shows text in a text box for copying. Its close button only collapses it, so it can
 * be shown again. The copy button puts the text on the clipboard.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Input;

namespace eBook.Control
{
    /// <summary>
    /// TextCopyWidow.xaml 的互動邏輯
    /// </summary>
    public partial class TextCopyWidow : UserControl
    {
        private void CloseButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }

        public TextCopyWidow()
        {
            InitializeComponent();
        }

        private void CopyButton_Click(object sender, RoutedEventArgs e)
        {
            // Clipboard access can throw. The failure is written to debug output and the app log
            // instead of escaping the click handler.
            try
            {
                Clipboard.SetText(TextBox.Text);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                Utility.Utilities.Log(ex.Message + ex.StackTrace);
            }
        }
    }
}
