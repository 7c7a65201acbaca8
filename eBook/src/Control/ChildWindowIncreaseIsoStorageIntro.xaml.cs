/*
 * Code-behind for a child dialog that offers to enlarge the application's isolated storage quota
 * and reports the choice through DialogResult.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.IO.IsolatedStorage;

namespace eBook.Control
{
    /// <summary>
    /// The ExtendIsolationStorageWindow control.
    /// </summary>
    public partial class ChildWindowIncreaseIsoStorageIntro : System.Windows.Controls.ChildWindow
    {
        public long IsolateStorageOriginalSize = 0;
        /// <summary>
        /// The store is fetched as the window object is created, before the constructor body runs.
        /// It is the one OKButton_Click passes on.
        /// </summary>
        IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication();

        public ChildWindowIncreaseIsoStorageIntro()
        {
            this.InitializeComponent();

            this.DialogResult = false;
        }//end method

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            LayoutRoot.Visibility = Visibility.Collapsed;
            // The layout is hidden before the quota request, and DialogResult true then reports
            // acceptance.
            eBook.Utility.IsolatedStorageFileIO.IncreaseQuota( iso,  100);
            this.DialogResult = true;
            
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }


    }//end class
}
