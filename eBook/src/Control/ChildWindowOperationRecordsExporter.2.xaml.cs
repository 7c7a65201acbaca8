/*
 * Floating dialog for exporting operation records. Its title, explanation and button captions come
 * from localized strings. The two export buttons hand the work to the singleton operation
 * recorder, one for the current session's records and one for all records, while the close button
 * only closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Windows;
using eBook.ServiceReference_NORRIVO;
using eBook;
using eBook.Model;
using System.IO.IsolatedStorage;

namespace eBook.Control
{
    public partial class ChildWindowOperationRecordsExporter : FloatableWindow
    {

        public ChildWindowOperationRecordsExporter()
        {
            // The offsets below use Width and Height, so they are computed after
            // InitializeComponent loads the markup.
            InitializeComponent();
            this.DialogResult = true;
            // Centers the window in the host content and raises it by 50. Example: for a 1000 by
            // 700 host and a 400 by 300 window, HorizontalOffset is 300 and VerticalOffset is 150.
            this.HorizontalOffset = (Application.Current.Host.Content.ActualWidth - this.Width) / 2;
            this.VerticalOffset = (Application.Current.Host.Content.ActualHeight - this.Height) / 2 - 50;
            this.Title = eBook.Resources.Localization.ExportOPRecord;
            tbexplain.Text = eBook.Resources.Localization.doneAndExport;
            btnExportThisOperationRec.Content = eBook.Resources.Localization.ExportRecordThisTime;
            btnExportAllOperationRec.Content = eBook.Resources.Localization.ExportAllRecord;
            btnClose.Content = eBook.Resources.Localization.close;
        }

        private void btnExportThisOperationRec_Click(object sender, RoutedEventArgs e)
        {
            SingletonOperationRecorder.Instance.ExportThisOperationRecord();
        }

        private void btnExportAllOperationRec_Click(object sender, RoutedEventArgs e)
        {
            SingletonOperationRecorder.Instance.ExportAllOperationRecords();

        }


        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
