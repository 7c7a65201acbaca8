// Stand-in for Silverlight's System.Windows.Ink: stylus points in a plain collection, and the
// stroke, which the files only declare.
namespace System.Windows.Ink
{
    public struct StylusPoint
    {
        public StylusPoint(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public sealed class StylusPointCollection : PresentationFrameworkCollection<StylusPoint>
    {
    }

    public sealed class Stroke : DependencyObject
    {
    }
}
