/*
 * One movement segment ending at X,Y; ViewAnimation draws Type "Line" as a straight segment and
 * any other Type as a Bezier through ControlPointList to that end point.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace eBook.Model.Object.Animation
{
    public class AnimationPath
    {
        public AnimationPath()
        {
            ControlPointList = new System.Collections.Generic.List<Point>();
        }

        public System.Collections.Generic.List<Point> ControlPointList { get; set; }

        public string Type { get; set; }

        public double X { get; set; }
        public double Y { get; set; }
    }
}
