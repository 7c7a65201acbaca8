/*
 * User control for the whiteboard toolbar; its constructor only loads the markup.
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
            InitializeComponent();
        }
    }
}
