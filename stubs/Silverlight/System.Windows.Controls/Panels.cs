// Stand-in for Silverlight's panels and element containers (System.Windows.Controls): Panel with
// its Children, Canvas, Grid, StackPanel, the Toolkit's WrapPanel, Border and InkPresenter. The
// attached layout properties are kept as dependency properties; nothing is measured, but each
// child gets its room and place of the plainest layout (UIElement.ActualWidth, FrameworkElement.Place):
// a grid's cell, a canvas's Left/Top, a stack panel's after the children before it, a border's inside
// its thickness and padding.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace System.Windows.Controls
{
    /// <summary>The children of a panel: adding one makes the panel its Parent, removing it clears that.</summary>
    public sealed class UIElementCollection : PresentationFrameworkCollection<UIElement>
    {
        readonly DependencyObject _owner;

        internal UIElementCollection(DependencyObject owner)
        {
            _owner = owner;
        }

        internal override void OnAdding(UIElement item)
        {
            FrameworkElement element = item as FrameworkElement;
            if (element == null)
                return;
            // The element's old container keeps it in its own list; Silverlight instead throws
            // when an element that already has a parent is added to a panel's Children.
            element.Parent = _owner;
        }

        internal override void OnRemoving(UIElement item)
        {
            FrameworkElement element = item as FrameworkElement;
            if (element != null && element.Parent == _owner)
                element.Parent = null;
        }
    }

    public abstract class Panel : FrameworkElement
    {
        readonly UIElementCollection _children;

        protected Panel()
        {
            _children = new UIElementCollection(this);
        }

        public UIElementCollection Children
        {
            get { return _children; }
        }

        public Brush Background { get; set; }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty =
            DependencyProperty.RegisterAttached("Left", typeof(double), typeof(Canvas), null);

        public static readonly DependencyProperty TopProperty =
            DependencyProperty.RegisterAttached("Top", typeof(double), typeof(Canvas), null);

        /// <summary>
        /// Only stored: nothing is drawn here, so ZIndex changes no order, while Silverlight draws
        /// children with a higher ZIndex above lower ones.
        /// </summary>
        public static readonly DependencyProperty ZIndexProperty =
            DependencyProperty.RegisterAttached("ZIndex", typeof(int), typeof(Canvas), null);

        public static double GetLeft(UIElement element)
        {
            return (double)element.GetValue(LeftProperty);
        }

        public static void SetLeft(UIElement element, double length)
        {
            element.SetValue(LeftProperty, length);
        }

        public static double GetTop(UIElement element)
        {
            return (double)element.GetValue(TopProperty);
        }

        public static void SetTop(UIElement element, double length)
        {
            element.SetValue(TopProperty, length);
        }

        /// <summary>A canvas's child lies at its Left and Top, not aligned.</summary>
        internal override Point Place(FrameworkElement child)
        {
            return new Point(GetLeft(child), GetTop(child));
        }

        public static int GetZIndex(UIElement element)
        {
            return (int)element.GetValue(ZIndexProperty);
        }

        public static void SetZIndex(UIElement element, int value)
        {
            element.SetValue(ZIndexProperty, value);
        }
    }

    public class ColumnDefinition : DependencyObject
    {
        public ColumnDefinition()
        {
            Width = new GridLength(1.0, GridUnitType.Star);
        }

        public GridLength Width { get; set; }
    }

    public class RowDefinition : DependencyObject
    {
        public RowDefinition()
        {
            Height = new GridLength(1.0, GridUnitType.Star);
        }

        public GridLength Height { get; set; }
    }

    public sealed class ColumnDefinitionCollection : PresentationFrameworkCollection<ColumnDefinition>
    {
    }

    public sealed class RowDefinitionCollection : PresentationFrameworkCollection<RowDefinition>
    {
    }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty =
            DependencyProperty.RegisterAttached("Row", typeof(int), typeof(Grid), null);

        public static readonly DependencyProperty ColumnProperty =
            DependencyProperty.RegisterAttached("Column", typeof(int), typeof(Grid), null);

        /// <summary>
        /// Private here, though Silverlight makes Grid.RowSpanProperty public; this stub also has
        /// no GetRowSpan, GetColumnSpan or SetColumnSpan accessors.
        /// </summary>
        static readonly DependencyProperty RowSpanProperty =
            DependencyProperty.RegisterAttached("RowSpan", typeof(int), typeof(Grid), new PropertyMetadata(1));

        public static readonly DependencyProperty ColumnSpanProperty =
            DependencyProperty.RegisterAttached("ColumnSpan", typeof(int), typeof(Grid), new PropertyMetadata(1));

        readonly ColumnDefinitionCollection _columnDefinitions = new ColumnDefinitionCollection();
        readonly RowDefinitionCollection _rowDefinitions = new RowDefinitionCollection();

        public ColumnDefinitionCollection ColumnDefinitions
        {
            get { return _columnDefinitions; }
        }

        public RowDefinitionCollection RowDefinitions
        {
            get { return _rowDefinitions; }
        }

        public static int GetRow(FrameworkElement element)
        {
            return (int)element.GetValue(RowProperty);
        }

        public static void SetRow(FrameworkElement element, int value)
        {
            element.SetValue(RowProperty, value);
        }

        public static int GetColumn(FrameworkElement element)
        {
            return (int)element.GetValue(ColumnProperty);
        }

        public static void SetColumn(FrameworkElement element, int value)
        {
            element.SetValue(ColumnProperty, value);
        }

        public static void SetRowSpan(FrameworkElement element, int value)
        {
            element.SetValue(RowSpanProperty, value);
        }

        /// <summary>
        /// A child's cell: rows (columns) of pixels keep their size and the others share what is
        /// left by their stars (an auto one as one star, as nothing is measured).
        /// </summary>
        internal override double Room(FrameworkElement child, bool width)
        {
            return Cell(child, width, false);
        }

        /// <summary>A child's cell's corner: after the rows (columns) before it.</summary>
        internal override Point Place(FrameworkElement child)
        {
            return new Point(Aligned(child, true) + Cell(child, true, true), Aligned(child, false) + Cell(child, false, true));
        }

        /// <summary>The length of a child's cell, or (before) of the rows (columns) before it.</summary>
        double Cell(FrameworkElement child, bool width, bool before)
        {
            double whole = width ? ActualWidth : ActualHeight;
            List<GridLength> lengths = width ? _columnDefinitions.Select(c => c.Width).ToList() : _rowDefinitions.Select(r => r.Height).ToList();
            if (lengths.Count == 0)
                return before ? 0 : whole;
            double pixels = lengths.Where(l => l.GridUnitType == GridUnitType.Pixel).Sum(l => l.Value);
            double stars = lengths.Where(l => l.GridUnitType != GridUnitType.Pixel).Sum(l => l.Value);
            int first = Math.Min((int)child.GetValue(width ? ColumnProperty : RowProperty), lengths.Count - 1);
            int span = (int)child.GetValue(width ? ColumnSpanProperty : RowSpanProperty);
            double room = 0;
            foreach (GridLength length in before ? lengths.Take(first) : lengths.Skip(first).Take(span))
                room += length.GridUnitType == GridUnitType.Pixel ? length.Value : Math.Max(0, whole - pixels) * length.Value / stars;
            return room;
        }
    }

    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }

        /// <summary>A child lies after the shown children before it, in its room across.</summary>
        internal override Point Place(FrameworkElement child)
        {
            bool across = Orientation == Orientation.Horizontal;
            double after = 0;
            foreach (FrameworkElement before in Children.TakeWhile(c => c != child).OfType<FrameworkElement>().Where(c => c.Visibility == Visibility.Visible))
                after += across ? before.ActualWidth + before.Margin.Left + before.Margin.Right : before.ActualHeight + before.Margin.Top + before.Margin.Bottom;
            return across ? new Point(after, Aligned(child, false)) : new Point(Aligned(child, true), after);
        }
    }

    /// <summary>The Silverlight Toolkit's WrapPanel.</summary>
    public class WrapPanel : Panel
    {
        /// <summary>
        /// Only the Toolkit's defaults are kept. The panel has no placement of its own, so its
        /// children are not flowed into rows and wrapped at its edge, and ItemWidth and ItemHeight
        /// size nothing.
        /// </summary>
        public WrapPanel()
        {
            ItemWidth = double.NaN;
            ItemHeight = double.NaN;
            Orientation = Orientation.Horizontal;
        }

        public Orientation Orientation { get; set; }

        public double ItemWidth { get; set; }

        public double ItemHeight { get; set; }
    }

    public sealed class Border : FrameworkElement
    {
        UIElement _child;

        public UIElement Child
        {
            get { return _child; }
            set
            {
                FrameworkElement old = _child as FrameworkElement;
                if (old != null && old.Parent == this)
                    old.Parent = null;
                _child = value;
                FrameworkElement element = value as FrameworkElement;
                if (element != null)
                    element.Parent = this;
            }
        }

        public Brush Background { get; set; }

        public Brush BorderBrush { get; set; }

        public Thickness BorderThickness { get; set; }

        public CornerRadius CornerRadius { get; set; }

        public Thickness Padding { get; set; }

        /// <summary>The child lies inside the border's thickness and padding.</summary>
        internal override Point Place(FrameworkElement child)
        {
            Point aligned = base.Place(child);
            return new Point(aligned.X + BorderThickness.Left + Padding.Left, aligned.Y + BorderThickness.Top + Padding.Top);
        }
    }

    public class InkPresenter : Canvas
    {
    }
}
