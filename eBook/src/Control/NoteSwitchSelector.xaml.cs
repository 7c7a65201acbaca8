/*
 * A user control whose only code loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace eBook.Control
{
    public partial class NoteSwitchSelector : UserControl
    {
        public NoteSwitchSelector()
        {
            InitializeComponent();
        }
    }
}
