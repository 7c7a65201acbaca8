/*
 * Wraps a Rect and reads off its four corner points, with Y growing downward so that the bottom
 * corners lie at Y plus Height.
 */
using System.Windows;

namespace eBook.Utility.PathAnimation
{
    public class RectHelper
    {
        private Rect _value;

        public Rect Value
        {
            get { 
                return _value; }
            set { 
                _value = value;
               
            }
        }

        public RectHelper(Rect Input)
        {
            _value = Input;
        }

        public RectHelper()
        {
        }

        /// <summary>
        /// Corners are worked out from X, Y, Width and Height on every read; after the
        /// parameterless constructor all four are at the origin.
        /// </summary>
        public Point TopLeft
        {
            get { return new Point(_value.X, _value.Y); }
        }

        public Point TopRight
        {
            get { return new Point(_value.X + _value.Width, _value.Y); }
        }

        public Point BottomLeft
        {
            get { return new Point(_value.X, _value.Y + _value.Height); }
        }

        public Point BottomRight
        {
            get { return new Point(_value.X + _value.Width, _value.Y + _value.Height); }
        }
    }
}
