using System;
using System.Windows;

namespace eBook.Utility
{
    /// <summary>
    /// A displacement in the plane (Silverlight has no Vector): the touch moves of the reading
    /// screen, a fling's velocity, the knob's turn direction and the path animations' point
    /// differences. A value type, so a copy can be rotated or scaled without touching the
    /// original.
    /// </summary>
    public struct Vector
    {
        private double _x;
        private double _y;

        public Vector(double x, double y)
        {
            _x = x;
            _y = y;
        }

        /// <summary>
        /// The vector that leads from one point to the other: (1,1) to (4,5) gives (3,4).
        /// </summary>
        public Vector(Point from, Point to)
        {
            _x = to.X - from.X;
            _y = to.Y - from.Y;
        }

        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public double LengthSquared
        {
            get { return _x * _x + _y * _y; }
        }

        /// <summary>
        /// Turns the vector about the origin by an angle in radians; with Y growing downward a
        /// positive angle turns clockwise on the screen: (1,0) by PI/2 becomes (0,1).
        /// </summary>
        public void Rotate(double radians)
        {
            double cos = Math.Cos(radians);
            double sin = Math.Sin(radians);
            double x = _x * cos - _y * sin;
            double y = _x * sin + _y * cos;
            _x = x;
            _y = y;
        }

        /// <summary>
        /// The z part of the cross product of this vector with another: positive when the other
        /// turns clockwise from this one on the screen, negative when it turns the other way, 0
        /// when both lie on one line.
        /// </summary>
        public double GetProductZ(Vector other)
        {
            return _x * other._y - _y * other._x;
        }

        /// <summary>
        /// The vector from point2 to point1: (5,3) and (2,1) give (3,2).
        /// </summary>
        public static Vector Subtruct(Point point1, Point point2)
        {
            return new Vector(point1.X - point2.X, point1.Y - point2.Y);
        }

        public static Point operator +(Vector vector, Point point)
        {
            return new Point(point.X + vector._x, point.Y + vector._y);
        }

        public static Vector operator +(Vector vector1, Vector vector2)
        {
            return new Vector(vector1._x + vector2._x, vector1._y + vector2._y);
        }

        public static Vector operator -(Vector vector1, Vector vector2)
        {
            return new Vector(vector1._x - vector2._x, vector1._y - vector2._y);
        }

        public static Vector operator *(Vector vector, double scalar)
        {
            return new Vector(vector._x * scalar, vector._y * scalar);
        }

        public static Vector operator *(double scalar, Vector vector)
        {
            return new Vector(vector._x * scalar, vector._y * scalar);
        }
    }
}
