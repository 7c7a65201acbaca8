/*
 * Raises GetPriorityEvent on hover changes, passing this rectangle as sender when the mouse enters
 * and null when it leaves.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;
using System.Windows;
using eBook.Utility;

namespace eBook.Model
{
    public partial class RectangleObject : WhiteboardObjectBase, ISaveable, ICloneable, IDeleteable
    {
        private void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Skipped when no handler is subscribed.
            if (GetPriorityEvent != null)
            {
                GetPriorityEvent(this, EventArgs.Empty);
            }
        }

        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (GetPriorityEvent != null)
            {
                // A null sender marks that the pointer has left this rectangle.
                GetPriorityEvent(null, EventArgs.Empty);
            }
        }
    }
}
