/*
 * Hides the custom cursor image when the mouse-leave handler runs, part of the viewer's own mouse
 * styling.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Utility;
using eBook.Control;
using eBook.Model;

namespace eBook
{
    /// <summary>
    /// Represents the Flip Viewer control
    /// </summary>
    public partial class CalvaVo : UserControl
    {

        #region 自訂滑鼠樣式相關
        private void CanvasBase_MouseLeave(object sender, MouseEventArgs e)
        {
            // Collapsing keeps the image from staying drawn at the pointer's last position once
            // the pointer is gone.
            ImgCursor.Visibility = Visibility.Collapsed;
        }

        #endregion
    }
}
