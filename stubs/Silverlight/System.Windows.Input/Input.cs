// Stand-in for Silverlight's System.Windows.Input: the mouse, key, text and touch event arguments,
// keys, cursors and the keyboard state. Input is raised only by the host's reports (the elements'
// Report... methods, Touch.ReportFrame). The host reports a mouse point on the element it reports
// to; the point is fixed on the plug-in area then, and GetPosition maps it from there into the
// element asked about as it lies at the call (null: the plug-in area).
namespace System.Windows.Input
{
    public enum Key
    {
        None = 0,
        Back = 1,
        Tab = 2,
        Enter = 3,
        Shift = 4,
        Ctrl = 5,
        Alt = 6,
        CapsLock = 7,
        Escape = 8,
        Space = 9,
        PageUp = 10,
        PageDown = 11,
        End = 12,
        Home = 13,
        Left = 14,
        Up = 15,
        Right = 16,
        Down = 17,
        Insert = 18,
        Delete = 19,
        Unknown = 255
    }

    public sealed class Cursor
    {
        internal Cursor(string name)
        {
            Name = name;
        }

        internal string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public static class Cursors
    {
        public static readonly Cursor Arrow = new Cursor("Arrow");
        public static readonly Cursor Hand = new Cursor("Hand");
        public static readonly Cursor None = new Cursor("None");
        public static readonly Cursor SizeNESW = new Cursor("SizeNESW");
        public static readonly Cursor SizeNS = new Cursor("SizeNS");
        public static readonly Cursor SizeNWSE = new Cursor("SizeNWSE");
        public static readonly Cursor SizeWE = new Cursor("SizeWE");
    }

    public class MouseEventArgs : RoutedEventArgs
    {
        readonly Point _position;

        public MouseEventArgs()
        {
        }

        public MouseEventArgs(Point position)
        {
            _position = position;
        }

        /// <summary>The pointer's place on the plug-in area, fixed when the host reports the point on an
        /// element; none for a point made without a report.</summary>
        Point? _onArea;
        /// <summary>The top of the tree the point was reported on, then.</summary>
        UIElement _reportedTop;

        /// <summary>The host reports the point on this element: it is fixed on the plug-in area.</summary>
        internal void FixOn(UIElement element)
        {
            _onArea = element.TransformToVisual(null).Transform(_position);
            _reportedTop = element.Top;
        }

        /// <summary>The pointer's place on the plug-in area mapped into relativeTo as it lies now; a
        /// point made without a report is given as it is. As TransformToVisual, an element of
        /// another tree than the one reported on, with the two not both shown, cannot be mapped.</summary>
        public Point GetPosition(UIElement relativeTo)
        {
            if (_onArea == null || relativeTo == null)
                return _onArea ?? _position;
            if (!UIElement.Meet(relativeTo.Top, _reportedTop))
                throw new ArgumentException("The element is not in the visual's tree.");
            return relativeTo.TransformToVisual(null).Inverse.Transform(_onArea.Value);
        }
    }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public class MouseButtonEventArgs : MouseEventArgs
    {
        public MouseButtonEventArgs()
        {
        }

        public MouseButtonEventArgs(Point position)
            : base(position)
        {
            ClickCount = 1;
        }

        public bool Handled { get; set; }

        public int ClickCount { get; internal set; }
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public sealed class MouseWheelEventArgs : MouseEventArgs
    {
        public MouseWheelEventArgs(int delta)
        {
            Delta = delta;
        }

        public int Delta { get; private set; }

        public bool Handled { get; set; }
    }

    public delegate void MouseWheelEventHandler(object sender, MouseWheelEventArgs e);

    public sealed class KeyEventArgs : RoutedEventArgs
    {
        public KeyEventArgs(Key key)
        {
            Key = key;
        }

        public Key Key { get; private set; }

        public int PlatformKeyCode { get; set; }

        public bool Handled { get; set; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public sealed class TextCompositionEventArgs : RoutedEventArgs
    {
        public TextCompositionEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }

        public bool Handled { get; set; }
    }

    public delegate void TextCompositionEventHandler(object sender, TextCompositionEventArgs e);

    public sealed class TouchDevice
    {
        public int Id { get; set; }

        /// <summary>The element under the finger, as the plug-in's hit test found it.</summary>
        public UIElement DirectlyOver { get; set; }
    }

    public enum TouchAction
    {
        Down = 1,
        Move = 2,
        Up = 3
    }

    public sealed class TouchPoint
    {
        public TouchPoint(TouchDevice touchDevice, Point position)
            : this(touchDevice, position, TouchAction.Move)
        {
        }

        public TouchPoint(TouchDevice touchDevice, Point position, TouchAction action)
        {
            TouchDevice = touchDevice;
            Position = position;
            Action = action;
        }

        public TouchDevice TouchDevice { get; private set; }

        public Point Position { get; private set; }

        public TouchAction Action { get; private set; }
    }

    public sealed class TouchPointCollection : System.Collections.Generic.List<TouchPoint>
    {
    }

    public sealed class TouchFrameEventArgs : EventArgs
    {
        readonly TouchPointCollection _points = new TouchPointCollection();

        public TouchFrameEventArgs(params TouchPoint[] points)
        {
            _points.AddRange(points);
        }

        /// <summary>The frame's points as the host gave them, on the plug-in area (the player asks with null); not made relative to another element.</summary>
        public TouchPointCollection GetTouchPoints(UIElement relativeTo)
        {
            return _points;
        }
    }

    public delegate void TouchFrameEventHandler(object sender, TouchFrameEventArgs e);

    public static class Touch
    {
        public static event TouchFrameEventHandler FrameReported;

        /// <summary>
        /// What the plug-in does when the touch screen reports a frame. No Silverlight API has it;
        /// it stands for the device.
        /// </summary>
        public static void ReportFrame(TouchFrameEventArgs e)
        {
            Application.Deliver(() => { if (FrameReported != null) FrameReported(null, e); });
        }
    }
}
