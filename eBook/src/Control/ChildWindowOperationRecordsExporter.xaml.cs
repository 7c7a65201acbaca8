/*
 * Floating dialog for exporting operation records, either for the current session or for all of
 * them, through SingletonOperationRecorder.Instance. The constructor sets the localized title and
 * labels and places the window near the centre of the host. The export buttons leave the window
 * open; only the close button closes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using eBook.Model;
using eBook.Resources;

namespace eBook.Control
{
    public partial class ChildWindowOperationRecordsExporter : FloatableWindow
    {
        public ChildWindowOperationRecordsExporter()
        {
            InitializeComponent();
            this.DialogResult = true;  
            // The offsets are computed once, at construction. The window is centred horizontally
            // and sits 50 pixels above vertical centre: a 1024×768 host and a 400×300 window give
            // (1024−400)/2 = 312 and (768−300)/2 − 50 = 184.
            this.HorizontalOffset = ( Application.Current.Host.Content.ActualWidth - this.Width) / 2;
            this.VerticalOffset = ( Application.Current.Host.Content.ActualHeight - this.Height) / 2 -50;
            this.Title = Localization.ExportOPRecord;
            this.tbexplain.Text = Localization.doneAndExport;
            this.btnExportThisOperationRec.Content = Localization.ExportRecordThisTime;
            this.btnExportAllOperationRec.Content = Localization.ExportAllRecord;
            this.btnClose.Content = Localization.close;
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
            Close();
        }

    }
}
