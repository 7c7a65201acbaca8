/*
 * Code-behind for a user control whose only logic is loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using eBook.Resources;

namespace eBook
{
    public partial class DargableComboBox : UserControl
    {
        public DargableComboBox()
        {
            InitializeComponent();
        }
    }
}
