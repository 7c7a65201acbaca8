// Stand-in for Silverlight's System.Windows.Shapes: the shapes with their geometry and stroke
// kept as plain values; nothing is drawn.
using System.Windows.Media;

namespace System.Windows.Shapes
{
    public abstract class Shape : FrameworkElement
    {
        protected Shape()
        {
            StrokeThickness = 1.0;
        }

        public Brush Fill { get; set; }

        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; }

        public DoubleCollection StrokeDashArray { get; set; }

        public Stretch Stretch { get; set; }
    }

    public sealed class Rectangle : Shape
    {
        public double RadiusX { get; set; }

        public double RadiusY { get; set; }
    }

    public sealed class Ellipse : Shape
    {
    }

    public sealed class Line : Shape
    {
        public double X1 { get; set; }

        public double Y1 { get; set; }

        public double X2 { get; set; }

        public double Y2 { get; set; }
    }

    public sealed class Polyline : Shape
    {
        PointCollection _points = new PointCollection();

        public PointCollection Points
        {
            get { return _points; }
            set { _points = value; }
        }
    }

    public sealed class Path : Shape
    {
        public Geometry Data { get; set; }
    }
}
