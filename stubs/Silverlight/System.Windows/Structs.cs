// Stand-in for Silverlight's value types in System.Windows (Point, Size, Rect, Thickness,
// CornerRadius, GridLength, Duration) and its layout and text enumerations.
namespace System.Windows
{
    public struct Point
    {
        public Point(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public static bool operator ==(Point point1, Point point2)
        {
            return point1.X == point2.X && point1.Y == point2.Y;
        }

        public static bool operator !=(Point point1, Point point2)
        {
            return !(point1 == point2);
        }

        public override bool Equals(object o)
        {
            return o is Point && (Point)o == this;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode();
        }

        public override string ToString()
        {
            return X + "," + Y;
        }
    }

    public struct Size
    {
        public Size(double width, double height)
            : this()
        {
            if (width < 0 || height < 0)
                throw new ArgumentException("Width and Height cannot be negative.");
            Width = width;
            Height = height;
        }

        public static Size Empty
        {
            get { return new Size { Width = double.NegativeInfinity, Height = double.NegativeInfinity }; }
        }

        public bool IsEmpty
        {
            get { return Width < 0; }
        }

        /// <summary>
        /// This setter keeps any value, while Silverlight's Width setter throws ArgumentException
        /// on a negative one. Only the constructor checks, so a negative width set afterwards is
        /// stored and makes IsEmpty true.
        /// </summary>
        public double Width { get; set; }

        public double Height { get; set; }

        public static bool operator ==(Size size1, Size size2)
        {
            return size1.Width == size2.Width && size1.Height == size2.Height;
        }

        public static bool operator !=(Size size1, Size size2)
        {
            return !(size1 == size2);
        }

        public override bool Equals(object o)
        {
            return o is Size && (Size)o == this;
        }

        public override int GetHashCode()
        {
            return Width.GetHashCode() ^ Height.GetHashCode();
        }

        public override string ToString()
        {
            return IsEmpty ? "Empty" : Width + "," + Height;
        }
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height)
            : this()
        {
            if (width < 0 || height < 0)
                throw new ArgumentException("Width and Height cannot be negative.");
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public Rect(Point point1, Point point2)
            : this(Math.Min(point1.X, point2.X), Math.Min(point1.Y, point2.Y),
                   Math.Abs(point2.X - point1.X), Math.Abs(point2.Y - point1.Y))
        {
        }

        public Rect(Point location, Size size)
            : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        public static Rect Empty
        {
            get { return new Rect { X = double.PositiveInfinity, Y = double.PositiveInfinity, Width = double.NegativeInfinity, Height = double.NegativeInfinity }; }
        }

        public bool IsEmpty
        {
            get { return Width < 0; }
        }

        public double X { get; set; }

        public double Y { get; set; }

        /// <summary>
        /// As with Size, this setter accepts a negative width, where Silverlight's throws
        /// ArgumentException. IsEmpty, Right, Bottom and Contains then treat the rectangle as
        /// Empty.
        /// </summary>
        public double Width { get; set; }

        public double Height { get; set; }

        public double Left
        {
            get { return X; }
        }

        public double Top
        {
            get { return Y; }
        }

        public double Right
        {
            get { return IsEmpty ? double.NegativeInfinity : X + Width; }
        }

        public double Bottom
        {
            get { return IsEmpty ? double.NegativeInfinity : Y + Height; }
        }

        public bool Contains(Point point)
        {
            return !IsEmpty && point.X >= X && point.X <= X + Width && point.Y >= Y && point.Y <= Y + Height;
        }

        public void Intersect(Rect rect)
        {
            if (IsEmpty || rect.IsEmpty || rect.Left > Right || rect.Right < Left || rect.Top > Bottom || rect.Bottom < Top)
            {
                this = Empty;
                return;
            }
            double left = Math.Max(Left, rect.Left);
            double top = Math.Max(Top, rect.Top);
            Width = Math.Min(Right, rect.Right) - left;
            Height = Math.Min(Bottom, rect.Bottom) - top;
            X = left;
            Y = top;
        }

        public void Union(Rect rect)
        {
            if (IsEmpty)
            {
                this = rect;
                return;
            }
            if (rect.IsEmpty)
                return;
            double left = Math.Min(Left, rect.Left);
            double top = Math.Min(Top, rect.Top);
            Width = Math.Max(Right, rect.Right) - left;
            Height = Math.Max(Bottom, rect.Bottom) - top;
            X = left;
            Y = top;
        }

        public static bool operator ==(Rect rect1, Rect rect2)
        {
            return rect1.X == rect2.X && rect1.Y == rect2.Y && rect1.Width == rect2.Width && rect1.Height == rect2.Height;
        }

        public static bool operator !=(Rect rect1, Rect rect2)
        {
            return !(rect1 == rect2);
        }

        public override bool Equals(object o)
        {
            return o is Rect && (Rect)o == this;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode() ^ Width.GetHashCode() ^ Height.GetHashCode();
        }

        public override string ToString()
        {
            return IsEmpty ? "Empty" : X + "," + Y + "," + Width + "," + Height;
        }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength)
            : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
            : this()
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }

        public static bool operator ==(Thickness t1, Thickness t2)
        {
            return t1.Left == t2.Left && t1.Top == t2.Top && t1.Right == t2.Right && t1.Bottom == t2.Bottom;
        }

        public static bool operator !=(Thickness t1, Thickness t2)
        {
            return !(t1 == t2);
        }

        public override bool Equals(object obj)
        {
            return obj is Thickness && (Thickness)obj == this;
        }

        public override int GetHashCode()
        {
            return Left.GetHashCode() ^ Top.GetHashCode() ^ Right.GetHashCode() ^ Bottom.GetHashCode();
        }
    }

    public struct CornerRadius
    {
        public CornerRadius(double uniformRadius)
            : this(uniformRadius, uniformRadius, uniformRadius, uniformRadius)
        {
        }

        public CornerRadius(double topLeft, double topRight, double bottomRight, double bottomLeft)
            : this()
        {
            TopLeft = topLeft;
            TopRight = topRight;
            BottomRight = bottomRight;
            BottomLeft = bottomLeft;
        }

        public double TopLeft { get; set; }

        public double TopRight { get; set; }

        public double BottomRight { get; set; }

        public double BottomLeft { get; set; }
    }

    public enum GridUnitType
    {
        Auto,
        Pixel,
        Star
    }

    public struct GridLength
    {
        public GridLength(double pixels)
            : this(pixels, GridUnitType.Pixel)
        {
        }

        public GridLength(double value, GridUnitType type)
            : this()
        {
            Value = type == GridUnitType.Auto ? 1.0 : value;
            GridUnitType = type;
        }

        public static GridLength Auto
        {
            get { return new GridLength(1.0, GridUnitType.Auto); }
        }

        public double Value { get; private set; }

        public GridUnitType GridUnitType { get; private set; }
    }

    public struct Duration
    {
        bool _hasTimeSpan;
        TimeSpan _timeSpan;

        public Duration(TimeSpan timeSpan)
        {
            _hasTimeSpan = true;
            _timeSpan = timeSpan;
        }

        public static Duration Automatic
        {
            get { return new Duration(); }
        }

        public bool HasTimeSpan
        {
            get { return _hasTimeSpan; }
        }

        public TimeSpan TimeSpan
        {
            get
            {
                if (!_hasTimeSpan)
                    throw new InvalidOperationException("This Duration has no TimeSpan.");
                return _timeSpan;
            }
        }

        public static implicit operator Duration(TimeSpan timeSpan)
        {
            return new Duration(timeSpan);
        }
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch
    }

    public enum TextAlignment
    {
        Center,
        Left,
        Right,
        Justify
    }

    public enum TextWrapping
    {
        Wrap = 2,
        NoWrap = 1
    }

    public enum TextTrimming
    {
        None,
        WordEllipsis
    }

    public enum FlowDirection
    {
        LeftToRight,
        RightToLeft
    }

    public struct FontStyle
    {
        internal string Name;

        public override string ToString()
        {
            return Name;
        }
    }

    public static class FontStyles
    {
        public static FontStyle Normal
        {
            get { return new FontStyle { Name = "Normal" }; }
        }

        public static FontStyle Italic
        {
            get { return new FontStyle { Name = "Italic" }; }
        }
    }

    public struct FontWeight
    {
        internal int Weight;

        public static bool operator ==(FontWeight left, FontWeight right)
        {
            return left.Weight == right.Weight;
        }

        public static bool operator !=(FontWeight left, FontWeight right)
        {
            return left.Weight != right.Weight;
        }

        public override bool Equals(object obj)
        {
            return obj is FontWeight && ((FontWeight)obj).Weight == Weight;
        }

        public override int GetHashCode()
        {
            return Weight;
        }
    }

    public static class FontWeights
    {
        public static FontWeight Normal
        {
            get { return new FontWeight { Weight = 400 }; }
        }

        public static FontWeight Bold
        {
            get { return new FontWeight { Weight = 700 }; }
        }
    }

    public sealed class TextDecorationCollection
    {
    }

    public static class TextDecorations
    {
        static readonly TextDecorationCollection _underline = new TextDecorationCollection();

        public static TextDecorationCollection Underline
        {
            get { return _underline; }
        }
    }
}
