// Stand-in for Silverlight's System.Windows.Media: colors, brushes, transforms (each kept as its
// matrix, so that a point can be transformed), projections, geometries, fonts and the visual-tree
// helper, which walks the element tree as it was built. Nothing is drawn.
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public static bool operator ==(Color color1, Color color2)
        {
            return color1.A == color2.A && color1.R == color2.R && color1.G == color2.G && color1.B == color2.B;
        }

        public static bool operator !=(Color color1, Color color2)
        {
            return !(color1 == color2);
        }

        public override bool Equals(object o)
        {
            return o is Color && (Color)o == this;
        }

        public override int GetHashCode()
        {
            return (A << 24) | (R << 16) | (G << 8) | B;
        }

        public override string ToString()
        {
            return "#" + A.ToString("X2") + R.ToString("X2") + G.ToString("X2") + B.ToString("X2");
        }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color Blue { get { return Color.FromArgb(255, 0, 0, 255); } }
        public static Color Gray { get { return Color.FromArgb(255, 128, 128, 128); } }
        public static Color LightGray { get { return Color.FromArgb(255, 211, 211, 211); } }
        public static Color Magenta { get { return Color.FromArgb(255, 255, 0, 255); } }
        public static Color Orange { get { return Color.FromArgb(255, 255, 165, 0); } }
        public static Color Purple { get { return Color.FromArgb(255, 128, 0, 128); } }
        public static Color Red { get { return Color.FromArgb(255, 255, 0, 0); } }
        public static Color Transparent { get { return Color.FromArgb(0, 255, 255, 255); } }
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
        public static Color Yellow { get { return Color.FromArgb(255, 255, 255, 0); } }
    }

    public abstract class Brush : DependencyObject
    {
        protected Brush()
        {
            Opacity = 1.0;
        }

        public double Opacity { get; set; }

        public Transform Transform { get; set; }
    }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush()
        {
        }

        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public sealed class GradientStop : DependencyObject
    {
        public Color Color { get; set; }

        public double Offset { get; set; }
    }

    public sealed class GradientStopCollection : PresentationFrameworkCollection<GradientStop>
    {
    }

    public abstract class GradientBrush : Brush
    {
        readonly GradientStopCollection _gradientStops = new GradientStopCollection();

        public GradientStopCollection GradientStops
        {
            get { return _gradientStops; }
            // Setting copies the given stops into the brush's own collection, so the getter then
            // returns that collection and not the one set, and later changes to the set collection
            // are not seen; in Silverlight the set collection itself becomes the value.
            set
            {
                _gradientStops.Clear();
                foreach (GradientStop stop in value)
                    _gradientStops.Add(stop);
            }
        }
    }

    public sealed class LinearGradientBrush : GradientBrush
    {
        public LinearGradientBrush()
        {
            EndPoint = new Point(1, 1);
        }

        public Point StartPoint { get; set; }

        public Point EndPoint { get; set; }
    }

    public enum Stretch
    {
        None,
        Fill,
        Uniform,
        UniformToFill
    }

    public abstract class TileBrush : Brush
    {
        protected TileBrush()
        {
            Stretch = Stretch.Fill;
        }

        public Stretch Stretch { get; set; }
    }

    public sealed class ImageBrush : TileBrush
    {
        ImageSource _imageSource;

        /// <summary>The brush raises ImageOpened or ImageFailed when the picture it shows is read.</summary>
        public ImageSource ImageSource
        {
            get { return _imageSource; }
            set { _imageSource = ImageSource.Show(_imageSource, value, Report); }
        }

        void Report(ExceptionRoutedEventArgs failed)
        {
            ImageSource.Raise(this, ImageOpened, ImageFailed, failed);
        }

        public event EventHandler<ExceptionRoutedEventArgs> ImageFailed;

        public event EventHandler<RoutedEventArgs> ImageOpened;
    }

    public abstract class ImageSource : DependencyObject
    {
        /// <summary>The brushes and images showing this source, told that its picture was read
        /// (null) or failed.</summary>
        internal event Action<ExceptionRoutedEventArgs> Reported;

        internal void Report(ExceptionRoutedEventArgs failed)
        {
            if (Reported != null)
                Reported(failed);
        }

        /// <summary>A brush or image showing value instead of old: it is told of value's picture only.</summary>
        internal static ImageSource Show(ImageSource old, ImageSource value, Action<ExceptionRoutedEventArgs> report)
        {
            if (old != null)
                old.Reported -= report;
            if (value != null)
                value.Reported += report;
            return value;
        }

        /// <summary>Raises the sender's opened event, or its failed event when the picture failed.</summary>
        internal static void Raise(object sender, EventHandler<RoutedEventArgs> opened, EventHandler<ExceptionRoutedEventArgs> failing, ExceptionRoutedEventArgs failed)
        {
            if (failed == null && opened != null)
                opened(sender, new RoutedEventArgs());
            else if (failed != null && failing != null)
                failing(sender, failed);
        }
    }

    /// <summary>Turns a Uri string (as written in XAML) into a BitmapImage of that Uri.</summary>
    public class ImageSourceConverter : System.ComponentModel.TypeConverter
    {
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string uri = value as string;
            if (uri == null)
                return base.ConvertFrom(context, culture, value);
            return new System.Windows.Media.Imaging.BitmapImage(new Uri(uri, UriKind.RelativeOrAbsolute));
        }
    }

    public class FontFamily
    {
        public FontFamily(string familyName)
        {
            Source = familyName;
        }

        public string Source { get; private set; }

        public override bool Equals(object o)
        {
            FontFamily other = o as FontFamily;
            return other != null && other.Source == Source;
        }

        public override int GetHashCode()
        {
            return Source == null ? 0 : Source.GetHashCode();
        }

        public override string ToString()
        {
            return Source;
        }
    }

    public enum MediaElementState
    {
        Closed,
        Opening,
        Buffering,
        Playing,
        Paused,
        Stopped,
        Individualizing,
        AcquiringLicense
    }

    public struct Matrix
    {
        bool _notIdentity;
        double _m11, _m12, _m21, _m22;

        public Matrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
            : this()
        {
            _notIdentity = true;
            _m11 = m11;
            _m12 = m12;
            _m21 = m21;
            _m22 = m22;
            OffsetX = offsetX;
            OffsetY = offsetY;
        }

        public static Matrix Identity
        {
            get { return new Matrix(); }
        }

        public double M11
        {
            get { return _notIdentity ? _m11 : 1; }
            set { Fill(); _m11 = value; }
        }

        public double M12
        {
            get { return _notIdentity ? _m12 : 0; }
            set { Fill(); _m12 = value; }
        }

        public double M21
        {
            get { return _notIdentity ? _m21 : 0; }
            set { Fill(); _m21 = value; }
        }

        public double M22
        {
            get { return _notIdentity ? _m22 : 1; }
            set { Fill(); _m22 = value; }
        }

        public double OffsetX { get; set; }

        public double OffsetY { get; set; }

        void Fill()
        {
            if (_notIdentity)
                return;
            _notIdentity = true;
            _m11 = 1;
            _m22 = 1;
        }

        public Point Transform(Point point)
        {
            return new Point(point.X * M11 + point.Y * M21 + OffsetX, point.X * M12 + point.Y * M22 + OffsetY);
        }

        internal static Matrix Multiply(Matrix a, Matrix b)
        {
            return new Matrix(a.M11 * b.M11 + a.M12 * b.M21, a.M11 * b.M12 + a.M12 * b.M22,
                              a.M21 * b.M11 + a.M22 * b.M21, a.M21 * b.M12 + a.M22 * b.M22,
                              a.OffsetX * b.M11 + a.OffsetY * b.M21 + b.OffsetX, a.OffsetX * b.M12 + a.OffsetY * b.M22 + b.OffsetY);
        }

        internal Matrix Invert()
        {
            double det = M11 * M22 - M12 * M21;
            if (det == 0)
                throw new InvalidOperationException("The matrix cannot be inverted.");
            return new Matrix(M22 / det, -M12 / det, -M21 / det, M11 / det,
                              (M21 * OffsetY - M22 * OffsetX) / det, (M12 * OffsetX - M11 * OffsetY) / det);
        }
    }

    public abstract class GeneralTransform : DependencyObject
    {
        internal abstract Matrix MatrixValue { get; }

        public GeneralTransform Inverse
        {
            get { return new MatrixTransform { Matrix = MatrixValue.Invert() }; }
        }

        public Point Transform(Point point)
        {
            return MatrixValue.Transform(point);
        }

        public Rect TransformBounds(Rect rect)
        {
            Rect bounds = new Rect(Transform(new Point(rect.Left, rect.Top)), Transform(new Point(rect.Right, rect.Bottom)));
            bounds.Union(new Rect(Transform(new Point(rect.Right, rect.Top)), Transform(new Point(rect.Left, rect.Bottom))));
            return bounds;
        }
    }

    public abstract class Transform : GeneralTransform
    {
    }

    public sealed class MatrixTransform : Transform
    {
        public Matrix Matrix { get; set; }

        internal override Matrix MatrixValue
        {
            get { return Matrix; }
        }
    }

    public sealed class TranslateTransform : Transform
    {
        public static readonly DependencyProperty XProperty =
            DependencyProperty.Register("X", typeof(double), typeof(TranslateTransform), null);

        public static readonly DependencyProperty YProperty =
            DependencyProperty.Register("Y", typeof(double), typeof(TranslateTransform), null);

        public double X
        {
            get { return (double)GetValue(XProperty); }
            set { SetValue(XProperty, value); }
        }

        public double Y
        {
            get { return (double)GetValue(YProperty); }
            set { SetValue(YProperty, value); }
        }

        internal override Matrix MatrixValue
        {
            get { return new Matrix(1, 0, 0, 1, X, Y); }
        }
    }

    public sealed class ScaleTransform : Transform
    {
        public ScaleTransform()
        {
            ScaleX = 1.0;
            ScaleY = 1.0;
        }

        public double ScaleX { get; set; }

        public double ScaleY { get; set; }

        public double CenterX { get; set; }

        public double CenterY { get; set; }

        internal override Matrix MatrixValue
        {
            get { return new Matrix(ScaleX, 0, 0, ScaleY, CenterX - ScaleX * CenterX, CenterY - ScaleY * CenterY); }
        }
    }

    public sealed class RotateTransform : Transform
    {
        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register("Angle", typeof(double), typeof(RotateTransform), null);

        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        public double CenterX { get; set; }

        public double CenterY { get; set; }

        internal override Matrix MatrixValue
        {
            get { return Rotation(Angle, CenterX, CenterY); }
        }

        internal static Matrix Rotation(double angle, double centerX, double centerY)
        {
            double radians = angle * Math.PI / 180;
            double cos = Math.Cos(radians);
            double sin = Math.Sin(radians);
            return new Matrix(cos, sin, -sin, cos, centerX - cos * centerX + sin * centerY, centerY - sin * centerX - cos * centerY);
        }
    }

    /// <summary>The files only test for it; it keeps no angles here.</summary>
    public sealed class SkewTransform : Transform
    {
        /// <summary>
        /// Every point maps to itself, so a skew changes no transformed point or bounds here, where
        /// Silverlight's SkewTransform skews them.
        /// </summary>
        internal override Matrix MatrixValue
        {
            get { return Matrix.Identity; }
        }
    }

    public sealed class CompositeTransform : Transform
    {
        public CompositeTransform()
        {
            ScaleX = 1;
            ScaleY = 1;
        }

        public double CenterX { get; set; }

        public double CenterY { get; set; }

        public double ScaleX { get; set; }

        public double ScaleY { get; set; }

        public double Rotation { get; set; }

        public double TranslateX { get; set; }

        public double TranslateY { get; set; }

        internal override Matrix MatrixValue
        {
            get
            {
                Matrix scale = new Matrix(ScaleX, 0, 0, ScaleY, CenterX - ScaleX * CenterX, CenterY - ScaleY * CenterY);
                Matrix result = Matrix.Multiply(scale, RotateTransform.Rotation(Rotation, CenterX, CenterY));
                return Matrix.Multiply(result, new Matrix(1, 0, 0, 1, TranslateX, TranslateY));
            }
        }
    }

    public sealed class TransformCollection : PresentationFrameworkCollection<Transform>
    {
    }

    public sealed class TransformGroup : Transform
    {
        readonly TransformCollection _children = new TransformCollection();

        public TransformCollection Children
        {
            get { return _children; }
        }

        public Matrix Value
        {
            get { return MatrixValue; }
        }

        internal override Matrix MatrixValue
        {
            get
            {
                Matrix result = Matrix.Identity;
                foreach (Transform child in _children)
                    result = Matrix.Multiply(result, child.MatrixValue);
                return result;
            }
        }
    }

    public abstract class Projection : DependencyObject
    {
    }

    public sealed class PlaneProjection : Projection
    {
        public double RotationX { get; set; }

        public double RotationY { get; set; }

        /// <summary>
        /// Both centres start at 0 in this stub; Silverlight's PlaneProjection starts them at 0.5,
        /// the middle of the element.
        /// </summary>
        public double CenterOfRotationX { get; set; }

        public double CenterOfRotationY { get; set; }
    }

    public abstract class Geometry : DependencyObject
    {
        public Transform Transform { get; set; }
    }

    public sealed class RectangleGeometry : Geometry
    {
        public Rect Rect { get; set; }

        public double RadiusX { get; set; }

        public double RadiusY { get; set; }
    }

    public sealed class PathGeometry : Geometry
    {
        readonly PathFigureCollection _figures = new PathFigureCollection();

        public PathFigureCollection Figures
        {
            get { return _figures; }
            // As with GradientStops, the figures are copied into the geometry's own collection
            // rather than the given collection being kept.
            set
            {
                _figures.Clear();
                foreach (PathFigure figure in value)
                    _figures.Add(figure);
            }
        }
    }

    public sealed class PathFigure : DependencyObject
    {
        readonly PathSegmentCollection _segments = new PathSegmentCollection();

        public PathSegmentCollection Segments
        {
            get { return _segments; }
            set
            {
                _segments.Clear();
                foreach (PathSegment segment in value)
                    _segments.Add(segment);
            }
        }

        public Point StartPoint { get; set; }

        public bool IsClosed { get; set; }
    }

    public sealed class PathFigureCollection : PresentationFrameworkCollection<PathFigure>
    {
    }

    public abstract class PathSegment : DependencyObject
    {
    }

    public sealed class PathSegmentCollection : PresentationFrameworkCollection<PathSegment>
    {
    }

    public sealed class LineSegment : PathSegment
    {
        public Point Point { get; set; }
    }

    public sealed class PolyBezierSegment : PathSegment
    {
        readonly PointCollection _points = new PointCollection();

        public PointCollection Points
        {
            get { return _points; }
            set
            {
                _points.Clear();
                foreach (Point point in value)
                    _points.Add(point);
            }
        }
    }

    public sealed class PointCollection : PresentationFrameworkCollection<Point>
    {
    }

    public sealed class DoubleCollection : PresentationFrameworkCollection<double>
    {
    }

    /// <summary>Walks the element tree as the program built it (panels, borders, content).</summary>
    public static class VisualTreeHelper
    {
        internal static IEnumerable<DependencyObject> Children(DependencyObject reference)
        {
            Panel panel = reference as Panel;
            if (panel != null)
            {
                foreach (UIElement child in panel.Children)
                    yield return child;
                yield break;
            }
            Border border = reference as Border;
            if (border != null)
            {
                if (border.Child != null)
                    yield return border.Child;
                yield break;
            }
            UserControl userControl = reference as UserControl;
            if (userControl != null)
            {
                if (userControl.Content != null)
                    yield return userControl.Content;
                yield break;
            }
            // A ContentControl's only child here is its Content itself, and only when that is a
            // DependencyObject, so text content gives no child; Silverlight gives the root of the
            // control's template instead.
            ContentControl contentControl = reference as ContentControl;
            if (contentControl != null && contentControl.Content is DependencyObject)
                yield return (DependencyObject)contentControl.Content;
            Popup popup = reference as Popup;
            if (popup != null && popup.Child != null)
                yield return popup.Child;
        }

        public static int GetChildrenCount(DependencyObject reference)
        {
            return new List<DependencyObject>(Children(reference)).Count;
        }

        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            return new List<DependencyObject>(Children(reference))[childIndex];
        }

        public static DependencyObject GetParent(DependencyObject reference)
        {
            // This is the element's Parent, and null for anything not a FrameworkElement;
            // Silverlight gives the visual parent, which can be a template part.
            FrameworkElement element = reference as FrameworkElement;
            return element == null ? null : element.Parent;
        }

        /// <summary>Nothing is hit-tested here: no element is found at a point.</summary>
        public static IEnumerable<UIElement> FindElementsInHostCoordinates(Point intersectingPoint, UIElement subtree)
        {
            return new List<UIElement>();
        }

        /// <summary>
        /// A rectangle likewise hits nothing: the list is always empty.
        /// </summary>
        public static IEnumerable<UIElement> FindElementsInHostCoordinates(Rect intersectingRect, UIElement subtree)
        {
            return new List<UIElement>();
        }

        /// <summary>
        /// No popup is ever reported, even one that is open; Silverlight returns the popups that
        /// are open.
        /// </summary>
        public static IEnumerable<Popup> GetOpenPopups()
        {
            return new List<Popup>();
        }
    }

    /// <summary>Nothing is drawn here: Rendering is raised once each time the host lets time pass (DispatcherTimer.TickRunning).</summary>
    public static class CompositionTarget
    {
        public static event EventHandler Rendering;

        internal static void RaiseRendering()
        {
            if (Rendering != null)
                Rendering(null, EventArgs.Empty);
        }

        /// <summary>A new plug-in: nothing listens for its frames yet.</summary>
        internal static void Reset()
        {
            Rendering = null;
        }
    }
}
