/*
 * Code-behind for one print preview entry; InitializeComponent builds its layout, and its
 * selection is kept in a public flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace eBook.Control
{
    /// <summary>
    /// 列印功能中所顯示的每頁圖片和核取方塊的自訂UserControl
    /// </summary>
    public partial class PrintPreviewListObject : UserControl
    {
        /// <summary>
        /// Starts false; nothing in this class changes it.
        /// </summary>
        public bool selected = false;

        public PrintPreviewListObject()
        {
            InitializeComponent();
        }
    }
}
