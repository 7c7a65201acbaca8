using System;
using System.Windows;
using System.Windows.Input;

namespace eBook.Utility
{
    public static class MouseEventArgsExtensions
    {
        /// <summary>
        /// The mouse position relative to an element, as GetPosition gives it. GetPosition throws
        /// for an element that is not in the visual tree (a tile or note not shown yet); such an
        /// element reads the position as its origin, (0,0), instead of stopping the handler.
        /// </summary>
        public static Point GetSafePosition(this MouseEventArgs e, UIElement relativeTo)
        {
            try
            {
                return e.GetPosition(relativeTo);
            }
            catch (ArgumentException)
            {
                return new Point(0, 0);
            }
        }
    }
}
