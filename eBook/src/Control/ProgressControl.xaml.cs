/*
 * A child window showing a title and a progress bar. Cancel also stops any running file export
 * through the export board and clears the global exporting flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace eBook.Control
{
    public partial class ProgressControl : ChildWindow
    {
        public ProgressControl()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog first. The export board is stopped only if one exists: isTerminate
            // is set before Close, and isExporting is cleared either way.
            this.DialogResult = false;
            if (Model.PlayFunction.CalvaVo.fileExportBoard != null)
            {
                Model.PlayFunction.CalvaVo.fileExportBoard.isTerminate = true;
                Model.PlayFunction.CalvaVo.fileExportBoard.Close();
            }
            Utility.GlobalSetting.isExporting = false;
        }

        /// <summary>
        /// A null or empty title leaves the current text as it is. A progress value above 100 is
        /// ignored; for example, 120 leaves the bar unchanged, while 100 fills it.
        /// </summary>
        public void setProgress(string title,int progress)
        {
            if (!String.IsNullOrEmpty(title))
                textBlock1.Text = title;
            if (progress <= 100)
                progressBar1.Value = progress;
        }

    }
}
