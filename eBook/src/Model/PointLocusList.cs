using System.Collections.Generic;
using System.Windows;

namespace eBook.Model
{
    public class PointLocusList : List<Point>
    {
        /// <summary>
        /// Integer division picks the index: 10 points give 2, 5 and 7; an empty list throws.
        /// </summary>
        public Point MiddlePoint { get { return this[this.Count/2]; } }
        public Point QuarterPoint { get { return this[this.Count / 4]; } }
        public Point ThreeFourthsPoint { get { return this[this.Count * 3 / 4]; } }
    }
}
