/*
 * Code-behind for a WPF user control; its constructor only loads the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace eBook.Control
{
    public partial class WhiteboardToolbar : UserControl
    {
        public WhiteboardToolbar()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
