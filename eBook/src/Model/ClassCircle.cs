/*
 * Circle geometry in screen-style coordinates, where Y grows downward, used to convert between
 * rotation angles and points. GetCoordinate maps an angle to a point on the circle, and GetDegree
 * maps a point back to an angle. Both measure degrees counterclockwise as seen on screen, starting
 * from the +X direction. Center and radius come from a constructor or the properties and must be
 * set before either method is used.
 */
using System;

namespace eBook.Model
{
    /// <summary>
    /// 原点位于坐标原点，坐标面设定类似GDI+的坐标面，向右为X轴正向，向下为Y轴正向的坐标面
    /// </summary>
    public class ClassCircle
    {
        /// <summary>
        /// 旋转时候的圆心
        /// </summary>
        private System.Windows.Point center;
        /// <summary>
        /// 旋转时候的半径
        /// </summary>
        private double radius;

        //构造函数:
        public ClassCircle(System.Windows.Point center, double radius)
        {
            this.center = center;
            this.radius = radius;
        }

        //构造函数:
        public ClassCircle(System.Windows.Rect bp)
        {
            // The center is taken relative to the rect's own origin, since X and Y are ignored,
            // and the radius is half the shorter side. A 200x100 rect gives center (100,50) and
            // radius 50.
            center = new System.Windows.Point((bp.Width * 1.0) / 2.0, (bp.Height * 1.0) / 2.0);
            if (bp.Width > bp.Height)
            {
                radius = (bp.Height * 1.0) / 2.0;
            }
            else
            {
                radius = (bp.Width * 1.0) / 2.0;
            }
        }

        //构造函数:
        public ClassCircle()
        {
        }

        public System.Windows.Point Center
        {
            get { return this.center; }
            set { this.center = value; }
        }

        public double Radius
        {
            get { return this.radius; }
            set { this.radius = value; }
        }
        /// <summary>
        /// 得到当前圆点根据角度旋转获取的坐标
        /// </summary>
        /// <param name="degree">旋转时候的角度</param>
        /// <returns></returns>
        public System.Windows.Point GetCoordinate(double degree)
        {
            System.Windows.Point re = new System.Windows.Point();
            double temp = degree * Math.PI / 180;
            re.X = Math.Cos(temp) * radius + center.X;
            // The sine is negated because Y points down, so positive angles move upward. With
            // center (50,50) and radius 10, degree 90 gives (50,40).
            re.Y = Math.Sin(-temp) * radius + center.Y;
            return re;
        }
        /// <summary>
        /// 求出当前鼠标的角度
        /// </summary>
        /// <param name="current"></param>
        /// <returns></returns>
        public double GetDegree(System.Windows.Point current)
        {
            double k = 0;
            double deg = 0;
            double baseDeg = 0;
            // The points are split into an upper half (baseDeg 90) and a lower half (baseDeg 270).
            // k is the arctangent of the horizontal offset over the vertical offset, signed so
            // that baseDeg minus k gives the angle. With center (50,50), the point (60,40) gives
            // k=45° and deg 45; the point (60,60) gives k=-45° and deg 315, which is folded to
            // -45.
            if (current.Y < center.Y)
            {
                if (current.X >= center.X)
                {
                    k = (current.X - center.X) * 1.0 / (center.Y - current.Y) * 1.0;
                    k = Math.Atan(k);
                }
                else if (current.X < center.X)
                {
                    k = (center.X - current.X) * 1.0 / (center.Y - current.Y) * 1.0;
                    k = Math.Atan(-k);
                }
                baseDeg = 90;
            }
            else if (current.Y >= center.Y)
            {
                if (current.X >= center.X)
                {
                    k = (current.X - center.X) * 1.0 / (current.Y - center.Y) * 1.0;
                    k = Math.Atan(-k);
                }
                else if (current.X < center.X)
                {
                    k = (center.X - current.X) * 1.0 / (current.Y - center.Y) * 1.0;
                    k = Math.Atan(k);
                }
                baseDeg = 270;
            }

            deg = baseDeg - k * 180 / Math.PI;
            // The result is folded into the range (-180, 180]. A point straight left of the center
            // gives 10/0 = infinity, atan = 90° and deg 180, which is kept. A point exactly at the
            // center gives 0/0, so the result is NaN.
            if (deg > 180)
            {
                deg -= 360;
            }
            return deg;
        }
    }

}
