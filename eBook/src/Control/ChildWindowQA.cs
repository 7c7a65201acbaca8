/*
 * Yes/no dialog with a remember-this-answer checkbox. OK and Cancel set DialogResult to true or
 * false, which closes the ChildWindow. Each click on the checkbox copies its checked state into
 * RememberAnswer for the caller to read after the dialog closes.
 */
namespace eBook.Control
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;

    public class ChildWindowQA : ChildWindow
    {
        internal System.Windows.Controls.Button CancelButton;
        internal System.Windows.Controls.Button OKButton;
        internal System.Windows.Controls.TextBlock txtMsg;
        internal System.Windows.Controls.CheckBox chkRemember;
        internal Grid LayoutRoot;
        private bool _contentLoaded;
        private bool _rememberAnswer;

    /// <summary>
    /// Only chkRemember_Click sets this, so it stays false unless the checkbox is clicked.
    /// </summary>
    public bool RememberAnswer
    {
      get => _rememberAnswer;
      set => _rememberAnswer = value;
    }

        public ChildWindowQA()
        {
            this.InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            base.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            base.DialogResult = false;
        }

        private void chkRemember_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            // IsChecked is nullable, so both null and false count as not remembered.
            if (checkBox.IsChecked.GetValueOrDefault() && checkBox.IsChecked.HasValue)
            {
                this.RememberAnswer = true;
            }
            else
            {
                this.RememberAnswer = false;
            }
        }

        /// <summary>
        /// Loads the XAML layout once and binds the named controls to the fields; the constructor
        /// calls this first.
        /// </summary>
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (!this._contentLoaded)
            {
                this._contentLoaded = true;
                Application.LoadComponent(this, new Uri("/eBook;component/Control/ChildWindowQA.xaml", UriKind.Relative));
                this.CancelButton = (Button) base.FindName("CancelButton");
                this.OKButton = (Button) base.FindName("OKButton");
                this.txtMsg = (TextBlock) base.FindName("txtMsg");
                this.chkRemember = (CheckBox) base.FindName("chkRemember");
                this.LayoutRoot = (Grid) base.FindName("LayoutRoot");
            }
        }
    }
}
