/*
 * Lets the user pick an Office or PDF file, reads it once through WebClient as a check that it can
 * be read, then hands its local path to the Windows shell so the registered application opens it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Net;
using System.Windows.Browser;
using System.Runtime.InteropServices.Automation;
using System.IO;
using System.Windows.Controls.Primitives;

namespace eBook.Control
{
    public partial class LoadOfficeComponent : UserControl
    {
        public LoadOfficeComponent()
        {
            InitializeComponent();
        }

        private void btnOpenOffice_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // Two filter entries: the first matches the three Office formats together, the second
            // matches PDF only.
            dialog.Filter = "Office Documents(*.docx, *.xlsx, *.pptx)|*.docx;*.xlsx;*.pptx|PDF(*.pdf)|*.pdf;";
            if(dialog.ShowDialog()==true)
            {
                // The full local path is rebuilt from the chosen file's directory and name.
                Uri UriX = new Uri(Path.Combine(dialog.File.DirectoryName, dialog.File.Name), UriKind.RelativeOrAbsolute);

                WebClient client = new WebClient();
                client.OpenReadAsync(UriX);
                client.OpenReadCompleted += (s,args) =>
                {
                    // The chosen document opens only after an error-free read, and the read stream
                    // itself is never used.
                    if (args.Error == null)
                    {
                        dynamic shell = AutomationFactory.CreateObject("Shell.Application");
                        // LocalPath turns the URI back into a plain file path, the form
                        // ShellExecute needs to launch the file's associated program.
                        shell.ShellExecute(UriX.LocalPath);
                    }
                };
            }
        }

    }
}
