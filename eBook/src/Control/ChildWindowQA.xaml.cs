/*
 * Asks a question in a child window with OK and Cancel buttons and a checkbox whose state is
 * copied into RememberAnswer for the caller to read after closing.
 */
using System.Windows;
using System.Windows.Controls;

namespace eBook.Control
{
    public partial class ChildWindowQA : ChildWindow
    {
        public ChildWindowQA()
        {
            InitializeComponent();
        }

        public bool RememberAnswer
        {
            get;
            set;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the ChildWindow and reports the choice to the caller.
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// 記住答案
        /// </summary>
        /// <param name="sender">觸發者</param>
        /// <param name="e">事件參數</param>
        private void chkRemember_Click(object sender, RoutedEventArgs e)
        {
            // RememberAnswer follows the checkbox on each click; an unchecked or indeterminate box
            // gives false.
            var checkbox = sender as CheckBox;
            if (checkbox.IsChecked == true)
            {
                this.RememberAnswer = true;
            }
            else
            {
                this.RememberAnswer = false;
            }
        }
    }
}
