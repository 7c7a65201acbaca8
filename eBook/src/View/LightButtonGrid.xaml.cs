/*
 * Loads the control's XAML content on construction, and SetCatption then overwrites the Text of
 * the tblCaption element with the given string.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace eBook.View
{
    public partial class LightButtonGrid : UserControl
    {
        public LightButtonGrid()
        {
            InitializeComponent();
        }

        public void SetCatption(string title)
        {
            this.tblCaption.Text = title;
        }
    }
}
