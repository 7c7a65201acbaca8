/*
 * A titled list box control that hides itself when its close button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace eBook.Control
{
    public partial class ListSelector : System.Windows.Controls.UserControl
    {
        public System.Windows.Controls.ListBox ListBox { get { return this.listBox; } }

        public string Title
        {
            get { return this.TitleLabel.Content.ToString(); }
            set { this.TitleLabel.Content = value; }
        }

        public ListSelector()
        {
            InitializeComponent();
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            // Collapsed, not Hidden, so it frees its layout space; setting Visibility to Visible
            // shows it again.
            this.Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
