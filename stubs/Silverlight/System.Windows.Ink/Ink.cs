// Stand-in for Silverlight's System.Windows.Ink: strokes and stylus points as plain collections.
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows.Ink
{
    public struct StylusPoint
    {
        public StylusPoint(double x, double y)
            : this()
        {
            X = x;
            Y = y;
            PressureFactor = 0.5f;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public float PressureFactor { get; set; }
    }

    public sealed class StylusPointCollection : PresentationFrameworkCollection<StylusPoint>
    {
    }

    public sealed class DrawingAttributes : DependencyObject
    {
        public DrawingAttributes()
        {
            Color = Colors.Black;
            Width = 3;
            Height = 3;
        }

        public Color Color { get; set; }

        public Color OutlineColor { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }

    public sealed class Stroke : DependencyObject
    {
        StylusPointCollection _stylusPoints;

        public Stroke()
            : this(new StylusPointCollection())
        {
        }

        public Stroke(StylusPointCollection stylusPoints)
        {
            _stylusPoints = stylusPoints;
            DrawingAttributes = new DrawingAttributes();
        }

        public StylusPointCollection StylusPoints
        {
            get { return _stylusPoints; }
            set { _stylusPoints = value; }
        }

        public DrawingAttributes DrawingAttributes { get; set; }
    }

    public sealed class StrokeCollection : PresentationFrameworkCollection<Stroke>
    {
    }
}
