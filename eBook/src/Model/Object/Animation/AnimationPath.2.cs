/*
 * Reads one animation path segment from an XML element: the X and Y attributes are always parsed
 * as the segment's point, and when the type is "Beizer" the ControlPoint children are also
 * collected in order.
 */
using System;
using System.Collections.Generic;

namespace eBook.Model.Object.Animation
{
    /// <summary>
    /// 动画Path[Line/Beizer]
    /// </summary>
    public class AnimationPath
    {
        public string Type;
        public Double X;
        public Double Y;

        public List<System.Windows.Point> ControlPointList;

        /// <summary>
        /// Uses double.Parse with the current culture, so a missing X or Y attribute throws
        /// NullReferenceException and a non-numeric value throws FormatException.
        /// </summary>
        public AnimationPath(System.Xml.Linq.XElement xElement1, string type)
        {
            Type = type;
            X = double.Parse(xElement1.Attribute("X").Value);
            Y = double.Parse(xElement1.Attribute("Y").Value);

            // For "Line" and any other type string, ControlPointList is left null, so callers must
            // check it before enumerating.
            if (type == "Line")
            {

            }
            else if (type == "Beizer")
            {
                ControlPointList = new List<System.Windows.Point>();

                // Points keep document order; with no ControlPoint children the list is empty
                // rather than null.
                foreach (var itemCPoint in xElement1.Elements("ControlPoint"))
                {
                    System.Windows.Point p = new System.Windows.Point();
                    p.X = double.Parse(itemCPoint.Attribute("X").Value);
                    p.Y = double.Parse(itemCPoint.Attribute("Y").Value);
                    ControlPointList.Add(p);
                }
            }
        }
    }
}
