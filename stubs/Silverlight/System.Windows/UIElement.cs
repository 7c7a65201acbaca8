// Stand-in for Silverlight's element base classes (System.Windows): UIElement and FrameworkElement
// with their properties kept as dependency properties, the routed events declared, and the
// element tree held by Parent. No rendering: the actual size comes from the plainest layout (the
// size set, an image's pixels, the plug-in area for the root visual, else the parent's), and so
// does an element's place in its parent (FrameworkElement.Place, its margin, then its render
// transform), through which TransformToVisual maps points.
// An element raises Loaded when it enters the tree under the application's root visual, Unloaded
// when it leaves it. Keys and typing that the host reports on an element go up the tree from it.
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace System.Windows
{
    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class ExceptionRoutedEventArgs : RoutedEventArgs
    {
        public ExceptionRoutedEventArgs(Exception errorException)
        {
            ErrorException = errorException;
        }

        public Exception ErrorException { get; private set; }
    }

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        public RoutedPropertyChangedEventArgs(T oldValue, T newValue)
        {
            NewValue = newValue;
        }

        public T NewValue { get; private set; }
    }

    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);

    public class SizeChangedEventArgs : RoutedEventArgs
    {
        public SizeChangedEventArgs(Size previousSize, Size newSize)
        {
            PreviousSize = previousSize;
            NewSize = newSize;
        }

        public Size PreviousSize { get; private set; }

        public Size NewSize { get; private set; }
    }

    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);

    public abstract class UIElement : DependencyObject
    {
        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.Register("Opacity", typeof(double), typeof(UIElement), new PropertyMetadata(1.0));

        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.Register("Visibility", typeof(Visibility), typeof(UIElement), new PropertyMetadata(Visibility.Visible));


        public double Opacity
        {
            get { return (double)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }

        public Visibility Visibility
        {
            get { return (Visibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        /// <summary>An element starts with an identity transform, as Silverlight gives it.</summary>
        protected UIElement()
        {
            IsHitTestVisible = true;
            RenderTransform = new MatrixTransform();
        }

        public Transform RenderTransform { get; set; }

        public bool IsHitTestVisible { get; set; }

        public Point RenderTransformOrigin { get; set; }

        public Projection Projection { get; set; }

        public Geometry Clip { get; set; }

        public System.Windows.Media.Effects.Effect Effect { get; set; }

        public bool UseLayoutRounding { get; set; }

        public Size RenderSize
        {
            get { return LayoutSize; }
        }

        internal virtual Size LayoutSize
        {
            get { return new Size(); }
        }

        public event MouseEventHandler MouseEnter;
        public event MouseEventHandler MouseLeave;
        public event MouseEventHandler MouseMove;
        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event MouseButtonEventHandler MouseRightButtonDown;
        public event MouseButtonEventHandler MouseRightButtonUp;
        public event MouseWheelEventHandler MouseWheel;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event RoutedEventHandler GotFocus;
        public event RoutedEventHandler LostFocus;
        public event TextCompositionEventHandler TextInput;
        public event TextCompositionEventHandler TextInputUpdate;

        // What the plug-in does when the mouse acts over this element (or on the element that
        // captured it): it raises the element's event, the point given on this element. No
        // Silverlight API has these; they stand for the mouse.
        public void ReportMouseEnter(MouseEventArgs e) { e.FixOn(this); Application.Deliver(() => { if (MouseEnter != null) MouseEnter(this, e); }); }
        public void ReportMouseLeave(MouseEventArgs e) { e.FixOn(this); Application.Deliver(() => { if (MouseLeave != null) MouseLeave(this, e); }); }
        public void ReportMouseMove(MouseEventArgs e) { e.FixOn(this); Application.Deliver(() => { if (MouseMove != null) MouseMove(this, e); }); }
        public void ReportMouseLeftButtonDown(MouseButtonEventArgs e) { e.FixOn(this); Application.Deliver(() => { if (MouseLeftButtonDown != null) MouseLeftButtonDown(this, e); }); }
        public void ReportMouseLeftButtonUp(MouseButtonEventArgs e) { e.FixOn(this); Application.Deliver(() => { if (MouseLeftButtonUp != null) MouseLeftButtonUp(this, e); }); }

        // What the plug-in does when the reader types or presses a key while this element has the
        // focus: the element takes it first (a text box its text), then the event goes from it up
        // the tree, as Silverlight routes it, until a handler marks it handled. No Silverlight API
        // has these; they stand for the keyboard.
        public void ReportKeyDown(KeyEventArgs e)
        {
            TakeKey(e.Key);
            Application.Deliver(() =>
            {
                for (UIElement element = this; element != null && !e.Handled; element = element.ParentElement)
                    if (element.KeyDown != null)
                        element.KeyDown(element, e);
            });
        }

        public void ReportKeyUp(KeyEventArgs e)
        {
            Application.Deliver(() =>
            {
                for (UIElement element = this; element != null && !e.Handled; element = element.ParentElement)
                    if (element.KeyUp != null)
                        element.KeyUp(element, e);
            });
        }

        public void ReportTextInput(TextCompositionEventArgs e)
        {
            TakeText(e.Text);
            Application.Deliver(() =>
            {
                for (UIElement element = this; element != null && !e.Handled; element = element.ParentElement)
                    if (element.TextInput != null)
                        element.TextInput(element, e);
            });
        }

        /// <summary>What a key pressed on this element does to it before the event is raised.</summary>
        internal virtual void TakeKey(Key key)
        {
        }

        /// <summary>What text typed on this element does to it before the event is raised.</summary>
        internal virtual void TakeText(string text)
        {
        }

        UIElement ParentElement
        {
            get { return this is FrameworkElement ? ((FrameworkElement)this).Parent as UIElement : null; }
        }

        /// <summary>The top of this element's tree.</summary>
        internal UIElement Top
        {
            get { return ParentElement == null ? this : ParentElement.Top; }
        }

        public bool CaptureMouse()
        {
            return true;
        }

        public void ReleaseMouseCapture()
        {
        }

        /// <summary>
        /// Maps this element's points into visual's (null: the plug-in area) through the places
        /// of the elements between them: up to their common ancestor, then down to visual. The top
        /// of a tree shown in the plug-in (the root visual, an open popup or child window) lies at
        /// the plug-in area's corner; elements of two trees not both shown there cannot be mapped.
        /// </summary>
        public GeneralTransform TransformToVisual(UIElement visual)
        {
            List<UIElement> below = new List<UIElement>();
            for (UIElement element = visual; element != null; element = element.ParentElement)
                below.Add(element);
            Matrix up = Matrix.Identity;
            UIElement top = this, at = this;
            for (; at != null && !below.Contains(at); at = at.ParentElement)
            {
                up = Matrix.Multiply(up, at.ToParent);
                top = at;
            }
            if (at == null && visual != null && !Meet(top, below[below.Count - 1]))
                throw new ArgumentException("The element is not in the visual's tree.");
            Matrix down = Matrix.Identity;
            foreach (UIElement element in below)
                if (element != at)
                    down = Matrix.Multiply(down, element.ToParent);
                else
                    break;
            return new MatrixTransform { Matrix = Matrix.Multiply(up, down.Invert()) };
        }

        /// <summary>Whether points on two trees, given by their tops, can be mapped into each other:
        /// one tree, or two trees both shown in the plug-in.</summary>
        internal static bool Meet(UIElement top, UIElement otherTop)
        {
            return top == otherTop || (Shown(top) && Shown(otherTop));
        }

        static bool Shown(UIElement top)
        {
            Controls.Primitives.Popup popup = top as Controls.Primitives.Popup;
            Controls.ChildWindow window = top as Controls.ChildWindow;
            return (Application.Current != null && top == Application.Current.RootVisual) || (popup != null && popup.IsOpen) || (window != null && window.IsOpen);
        }

        /// <summary>This element's points in its parent's: its place there, then its render transform about its origin.</summary>
        internal Matrix ToParent
        {
            get
            {
                FrameworkElement element = this as FrameworkElement;
                FrameworkElement parent = element == null ? null : element.Parent as FrameworkElement;
                Point place = parent == null ? new Point() : parent.Place(element);
                Thickness margin = element == null ? new Thickness() : element.Margin;
                Point origin = new Point(RenderTransformOrigin.X * RenderSize.Width, RenderTransformOrigin.Y * RenderSize.Height);
                Matrix matrix = new Matrix(1, 0, 0, 1, -origin.X, -origin.Y);
                if (RenderTransform != null)
                    matrix = Matrix.Multiply(matrix, RenderTransform.MatrixValue);
                return Matrix.Multiply(matrix, new Matrix(1, 0, 0, 1, origin.X + place.X + margin.Left, origin.Y + place.Y + margin.Top));
            }
        }

        public void UpdateLayout()
        {
        }
    }

    public abstract class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register("Height", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty HorizontalAlignmentProperty =
            DependencyProperty.Register("HorizontalAlignment", typeof(HorizontalAlignment), typeof(FrameworkElement), new PropertyMetadata(HorizontalAlignment.Stretch));

        public static readonly DependencyProperty VerticalAlignmentProperty =
            DependencyProperty.Register("VerticalAlignment", typeof(VerticalAlignment), typeof(FrameworkElement), new PropertyMetadata(VerticalAlignment.Stretch));

        public static readonly DependencyProperty StyleProperty =
            DependencyProperty.Register("Style", typeof(Style), typeof(FrameworkElement), null);

        static readonly DependencyProperty DataContextProperty =
            DependencyProperty.Register("DataContext", typeof(object), typeof(FrameworkElement), null);

        public static readonly DependencyProperty ActualWidthProperty =
            DependencyProperty.RegisterComputed("ActualWidth", typeof(double), typeof(FrameworkElement), d => ((FrameworkElement)d).ActualWidth);

        public static readonly DependencyProperty ActualHeightProperty =
            DependencyProperty.RegisterComputed("ActualHeight", typeof(double), typeof(FrameworkElement), d => ((FrameworkElement)d).ActualHeight);

        readonly ResourceDictionary _resources = new ResourceDictionary();

        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        public double Height
        {
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        /// <summary>
        /// The plainest layout: the size set; else the element's own size (an image's pixels); else,
        /// for the root visual, the plug-in area; else the room its parent gives it (the parent's
        /// size, a grid's cell), as it stretches to fill it.
        /// </summary>
        public double ActualWidth
        {
            get { return Laid(true); }
        }

        public double ActualHeight
        {
            get { return Laid(false); }
        }

        double Laid(bool width)
        {
            double set = width ? Width : Height;
            if (!double.IsNaN(set))
                return set;
            Size? own = OwnSize;
            if (own != null)
                return width ? own.Value.Width : own.Value.Height;
            Application application = Application.Current;
            if (application != null && application.RootVisual == this)
                return width ? application.Host.Content.ActualWidth : application.Host.Content.ActualHeight;
            FrameworkElement parent = Parent as FrameworkElement;
            return parent == null ? 0 : parent.Room(this, width);
        }

        /// <summary>The width (or height) this element gives a child of its: all of its own.</summary>
        internal virtual double Room(FrameworkElement child, bool width)
        {
            return width ? ActualWidth : ActualHeight;
        }

        /// <summary>
        /// Where a child of this element lies in it, before the child's margin: at its corner, and a
        /// child smaller than its room aligned in it (Center: half the room left over; Right/Bottom:
        /// all of it).
        /// </summary>
        internal virtual Point Place(FrameworkElement child)
        {
            return new Point(Aligned(child, true), Aligned(child, false));
        }

        internal double Aligned(FrameworkElement child, bool width)
        {
            Thickness margin = child.Margin;
            double left = Room(child, width) - (width ? child.ActualWidth + margin.Left + margin.Right : child.ActualHeight + margin.Top + margin.Bottom);
            int alignment = width ? (int)child.HorizontalAlignment : (int)child.VerticalAlignment; // Left, Center, Right, Stretch
            return left <= 0 ? 0 : alignment == 1 ? left / 2 : alignment == 2 ? left : 0;
        }

        /// <summary>The size an element has of itself, without one set; null when it takes its parent's.</summary>
        internal virtual Size? OwnSize
        {
            get { return null; }
        }

        internal override Size LayoutSize
        {
            get { return new Size(ActualWidth, ActualHeight); }
        }

        public double MaxWidth { get; set; }

        public double MaxHeight { get; set; }

        public Thickness Margin { get; set; }

        public HorizontalAlignment HorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(HorizontalAlignmentProperty); }
            set { SetValue(HorizontalAlignmentProperty, value); }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(VerticalAlignmentProperty); }
            set { SetValue(VerticalAlignmentProperty, value); }
        }

        public Style Style
        {
            get { return (Style)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }

        public object DataContext
        {
            get
            {
                object local = ReadLocalValue(DataContextProperty);
                if (local != DependencyProperty.UnsetValue)
                    return local;
                FrameworkElement parent = Parent as FrameworkElement;
                return parent == null ? null : parent.DataContext;
            }
            set { SetValue(DataContextProperty, value); }
        }

        public string Name { get; set; }

        public object Tag { get; set; }

        DependencyObject _parent;
        bool _isLoaded;

        /// <summary>Entering the tree under the root visual raises Loaded; leaving it raises Unloaded.</summary>
        public DependencyObject Parent
        {
            get { return _parent; }
            internal set
            {
                _parent = value;
                FrameworkElement parent = value as FrameworkElement;
                SetLoaded(parent != null && parent._isLoaded);
            }
        }

        /// <summary>Raises Loaded (or Unloaded) on this element and then on those below it, once each time it enters (or leaves) the tree.</summary>
        internal void SetLoaded(bool loaded)
        {
            if (_isLoaded == loaded)
                return;
            _isLoaded = loaded;
            RoutedEventHandler handler = loaded ? Loaded : Unloaded;
            if (handler != null)
                handler(this, new RoutedEventArgs());
            foreach (DependencyObject child in new List<DependencyObject>(VisualTreeHelper.Children(this)))
            {
                FrameworkElement element = child as FrameworkElement;
                if (element != null && element._parent == this)
                    element.SetLoaded(_isLoaded);
            }
        }

        public Cursor Cursor { get; set; }

        public ResourceDictionary Resources
        {
            get { return _resources; }
        }

        public FlowDirection FlowDirection { get; set; }

        public event RoutedEventHandler Loaded;
        public event RoutedEventHandler Unloaded;
        public event SizeChangedEventHandler SizeChanged;

        Size _reported;

        /// <summary>In a layout pass (Application.LayOut): raises SizeChanged when the laid-out size differs from the one last reported (at first 0x0).</summary>
        internal void ReportSize()
        {
            Size previous = _reported;
            _reported = new Size(ActualWidth, ActualHeight);
            if (_reported != previous && SizeChanged != null)
                SizeChanged(this, new SizeChangedEventArgs(previous, _reported));
        }

        public event EventHandler LayoutUpdated;

        /// <summary>The names of the XAML that Application.LoadComponent (or XamlReader.Load) built this element from.</summary>
        internal Dictionary<string, object> NameScope;

        /// <summary>
        /// Finds a name of the XAML this element was built from, else a named element added to this
        /// one's tree.
        /// </summary>
        public object FindName(string name)
        {
            object loaded;
            if (NameScope != null && NameScope.TryGetValue(name, out loaded))
                return loaded;
            if (Name == name)
                return this;
            foreach (DependencyObject child in VisualTreeHelper.Children(this))
            {
                FrameworkElement element = child as FrameworkElement;
                object found = element == null ? null : element.FindName(name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The binding is kept; its source's value is read once, through the path, into the property.</summary>
        public BindingExpression SetBinding(DependencyProperty dp, Binding binding)
        {
            BindingExpression expression = new BindingExpression(binding, this, dp);
            expression.UpdateTarget();
            return expression;
        }

    }

    public sealed class ResourceDictionary : DependencyObject, IEnumerable<KeyValuePair<object, object>>
    {
        readonly Dictionary<object, object> _items = new Dictionary<object, object>();

        public object this[object key]
        {
            get
            {
                object value;
                return _items.TryGetValue(key, out value) ? value : null;
            }
            set { _items[key] = value; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public void Add(object key, object value)
        {
            _items.Add(key, value);
        }

        public bool Contains(object key)
        {
            return _items.ContainsKey(key);
        }

        public void Remove(object key)
        {
            _items.Remove(key);
        }

        public IEnumerator<KeyValuePair<object, object>> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        Collections.IEnumerator Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A style's setters are not read here: a style of a XAML file's resources is an empty Style.</summary>
    public sealed class Style : DependencyObject
    {
    }


    public sealed class PropertyPath : DependencyObject
    {
        public PropertyPath(string path, params object[] pathParameters)
        {
            Path = path;
            PathParameters = pathParameters;
        }

        public PropertyPath(object parameter)
        {
            DependencyProperty dp = parameter as DependencyProperty;
            Path = dp != null ? dp.Name : Convert.ToString(parameter);
            PathParameters = new[] { parameter };
        }

        public string Path { get; private set; }

        internal object[] PathParameters { get; private set; }
    }

    /// <summary>Base of Silverlight's collections of elements and parts: holds what is added.</summary>
    public abstract class PresentationFrameworkCollection<T> : DependencyObject, IList<T>, Collections.IList
    {
        readonly List<T> _items = new List<T>();

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public T this[int index]
        {
            get { return _items[index]; }
            set
            {
                OnRemoving(_items[index]);
                OnAdding(value);
                _items[index] = value;
            }
        }

        internal virtual void OnAdding(T item)
        {
        }

        internal virtual void OnRemoving(T item)
        {
        }

        public void Add(T value)
        {
            OnAdding(value);
            _items.Add(value);
        }

        public void Insert(int index, T value)
        {
            OnAdding(value);
            _items.Insert(index, value);
        }

        public bool Remove(T value)
        {
            if (!_items.Remove(value))
                return false;
            OnRemoving(value);
            return true;
        }

        public void RemoveAt(int index)
        {
            T item = _items[index];
            _items.RemoveAt(index);
            OnRemoving(item);
        }

        public void Clear()
        {
            foreach (T item in _items.ToArray())
                OnRemoving(item);
            _items.Clear();
        }

        public bool Contains(T value)
        {
            return _items.Contains(value);
        }

        public int IndexOf(T value)
        {
            return _items.IndexOf(value);
        }

        public void CopyTo(T[] array, int index)
        {
            _items.CopyTo(array, index);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        Collections.IEnumerator Collections.IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        object Collections.IList.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (T)value; }
        }

        bool Collections.IList.IsFixedSize
        {
            get { return false; }
        }

        bool Collections.ICollection.IsSynchronized
        {
            get { return false; }
        }

        object Collections.ICollection.SyncRoot
        {
            get { return _items; }
        }

        int Collections.IList.Add(object value)
        {
            Add((T)value);
            return Count - 1;
        }

        bool Collections.IList.Contains(object value)
        {
            return value is T && Contains((T)value);
        }

        int Collections.IList.IndexOf(object value)
        {
            return value is T ? IndexOf((T)value) : -1;
        }

        void Collections.IList.Insert(int index, object value)
        {
            Insert(index, (T)value);
        }

        void Collections.IList.Remove(object value)
        {
            if (value is T)
                Remove((T)value);
        }

        void Collections.ICollection.CopyTo(Array array, int index)
        {
            ((Collections.ICollection)_items).CopyTo(array, index);
        }
    }
}
