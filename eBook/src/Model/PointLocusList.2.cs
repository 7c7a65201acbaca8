using System.Collections.Generic;
using System.Windows;

namespace eBook.Model
{
    /// <summary>
    /// Each accessor throws on an empty list.
    /// </summary>
    public class PointLocusList : List<Point>
    {
        public Point MiddlePoint
        {
            get
            {
                return this[this.Count / 2];
            }
        }

        public Point QuarterPoint
        {
            get
            {
                return this[this.Count / 4];
            }
        }

        public Point ThreeFourthsPoint
        {
            get
            {
                // Divides before multiplying, so with 10 points this picks index 6, not 7.
                return this[(this.Count / 4) * 3];
            }
        }
    }
}
