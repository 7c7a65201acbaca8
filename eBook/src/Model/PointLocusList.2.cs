/*
 * Extends a point list with three read-only accessors that pick the point at the middle, a quarter
 * and three quarters of the way along, using integer-division indexes.
 */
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
                // With an even count this takes the later of the two middle points: 4 points give
                // index 2.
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
                // The multiplication runs before the division, so 6 points give 18 / 4 = index 4.
                return this[this.Count * 3 / 4];
            }
        }
    }
}
