/*
 * Wraps a Point so points can be subtracted to give a Vector and moved by adding a Vector. For
 * example (5,7) minus (2,3) gives the vector (3,4). Each operator builds a new result and leaves
 * its operands unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace eBook.Utility.PathAnimation
{
    public class PointHelper
    {
        System.Windows.Point _value;
        public System.Windows.Point Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public PointHelper(Point Input)
        {
            _value = Input;
        }

        public PointHelper() { }

        public static Vector operator -(PointHelper point1, PointHelper point2)
        {
            return new Vector((double)((point1._value.X) - (point2._value.X)), (double)((point1._value.Y) - (point2._value.Y)));
        }

        public static PointHelper operator +(PointHelper point, Vector vector)
        {
            // A new helper is built, so adding a vector never changes the PointHelper passed in.
            PointHelper temp = new PointHelper();
            temp._value.X = vector.X + point.Value.X;
            temp._value.Y = vector.Y + point.Value.Y;
            return temp;
        }
    }
}
