// Stand-in for Silverlight's controls (System.Windows.Controls and .Primitives): Control,
// ContentControl, UserControl, the buttons, text and image controls, MediaElement, the items
// controls, Slider, ScrollViewer, Popup and ToolTipService. Properties are plain values, events
// are declared; the reader's clicks and typing come from the host's reports (ReportClick,
// ReportTextInput, ReportKeyDown): a click flips a toggle button, and a radio button checked
// unchecks its group; text typed into a text or password box goes at its end.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace System.Windows.Controls
{
    public abstract class Control : FrameworkElement
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register("IsEnabled", typeof(bool), typeof(Control), new PropertyMetadata(true));

        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register("Foreground", typeof(Brush), typeof(Control), null);

        public static readonly DependencyProperty FontSizeProperty =
            DependencyProperty.Register("FontSize", typeof(double), typeof(Control), new PropertyMetadata(11.0));

        protected Control()
        {
            IsTabStop = true;
        }

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        public Brush Background { get; set; }

        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public FontFamily FontFamily { get; set; }

        public FontWeight FontWeight { get; set; }

        public FontStyle FontStyle { get; set; }

        public Brush BorderBrush { get; set; }

        public Thickness BorderThickness { get; set; }

        public Thickness Padding { get; set; }

        public HorizontalAlignment HorizontalContentAlignment { get; set; }

        public VerticalAlignment VerticalContentAlignment { get; set; }

        public bool IsTabStop { get; set; }

        /// <summary>Nothing has the focus here; the control takes it when it can.</summary>
        public bool Focus()
        {
            // Nothing moves keyboard focus here, whereas in Silverlight a call that returns true
            // moves focus to the control. The answer looks only at IsEnabled and Visibility, not
            // at IsTabStop or at whether the control is in a visual tree.
            return IsEnabled && Visibility == Visibility.Visible;
        }
    }

    public class ContentControl : Control
    {
        object _content;

        public object Content
        {
            get { return _content; }
            set
            {
                FrameworkElement old = _content as FrameworkElement;
                if (old != null && old.Parent == this)
                    old.Parent = null;
                _content = value;
                // An element that already has another parent is taken over silently here;
                // Silverlight throws when an element that is already in a tree is set as content.
                FrameworkElement element = value as FrameworkElement;
                if (element != null)
                    element.Parent = this;
            }
        }
    }

    public class UserControl : Control
    {
        UIElement _content;

        public UIElement Content
        {
            get { return _content; }
            set
            {
                FrameworkElement old = _content as FrameworkElement;
                if (old != null && old.Parent == this)
                    old.Parent = null;
                _content = value;
                FrameworkElement element = value as FrameworkElement;
                if (element != null)
                    element.Parent = this;
            }
        }
    }

    public class Button : ButtonBase
    {
    }

    public class RadioButton : ToggleButton
    {
        public string GroupName { get; set; }

        /// <summary>A click checks a radio button; it never unchecks it.</summary>
        internal override void OnToggle()
        {
            IsChecked = true;
        }

        /// <summary>
        /// Checked, it unchecks the others of its group: those with its GroupName under the same
        /// root, or, without one, those without one beside it in its parent.
        /// </summary>
        internal override void OnChecked()
        {
            DependencyObject scope = Parent;
            if (GroupName != null)
                while (scope is FrameworkElement && ((FrameworkElement)scope).Parent != null)
                    scope = ((FrameworkElement)scope).Parent;
            if (scope != null)
                foreach (RadioButton other in Below(scope))
                    if (other != this && other.GroupName == GroupName && (GroupName != null || other.Parent == Parent))
                        other.IsChecked = false;
            base.OnChecked();
        }

        static List<RadioButton> Below(DependencyObject scope)
        {
            List<RadioButton> found = new List<RadioButton>();
            foreach (DependencyObject child in VisualTreeHelper.Children(scope))
            {
                if (child is RadioButton)
                    found.Add((RadioButton)child);
                found.AddRange(Below(child));
            }
            return found;
        }
    }

    public class CheckBox : ToggleButton
    {
    }

    public class Image : FrameworkElement
    {
        public Image()
        {
            Stretch = Stretch.Uniform;
        }

        ImageSource _source;

        /// <summary>The image raises ImageOpened or ImageFailed when the picture it shows is read.</summary>
        public ImageSource Source
        {
            get { return _source; }
            set { _source = ImageSource.Show(_source, value, Report); }
        }

        void Report(ExceptionRoutedEventArgs failed)
        {
            ImageSource.Raise(this, ImageOpened, ImageFailed, failed);
        }

        public Stretch Stretch { get; set; }

        /// <summary>Without a size set, an image is as large as its source's pixels (none: 0).</summary>
        internal override Size? OwnSize
        {
            get
            {
                BitmapSource bitmap = Source as BitmapSource;
                return bitmap == null ? new Size() : new Size(bitmap.PixelWidth, bitmap.PixelHeight);
            }
        }

        public event EventHandler<ExceptionRoutedEventArgs> ImageFailed;

        public event EventHandler<RoutedEventArgs> ImageOpened;
    }

    public sealed class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register("Foreground", typeof(Brush), typeof(TextBlock), null);

        readonly InlineCollection _inlines = new InlineCollection();

        string _text = "";

        public TextBlock()
        {
            FontSize = 11;
        }

        public string Text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }

        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        public InlineCollection Inlines
        {
            get { return _inlines; }
        }

        public double FontSize { get; set; }

        public FontFamily FontFamily { get; set; }

        public FontWeight FontWeight { get; set; }

        public FontStyle FontStyle { get; set; }

        public TextWrapping TextWrapping { get; set; }

        public TextAlignment TextAlignment { get; set; }

        public TextTrimming TextTrimming { get; set; }

        public TextDecorationCollection TextDecorations { get; set; }

        public Thickness Padding { get; set; }
    }

    public class TextChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class TextBox : Control
    {
        string _text = "";

        public string Text
        {
            get { return _text; }
            set
            {
                value = value ?? "";
                if (value == _text)
                    return;
                _text = value;
                if (TextChanged != null)
                    TextChanged(this, new TextChangedEventArgs());
            }
        }

        public bool AcceptsReturn { get; set; }

        public bool IsReadOnly { get; set; }

        public TextWrapping TextWrapping { get; set; }

        public TextAlignment TextAlignment { get; set; }

        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }

        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; }

        public event TextChangedEventHandler TextChanged;

        /// <summary>
        /// Never raised in this stub, since nothing is selected; Silverlight raises it when the
        /// selection in the box changes.
        /// </summary>
        public event RoutedEventHandler SelectionChanged;

        /// <summary>Nothing is shown or selected here.</summary>
        public void Select(int start, int length)
        {
        }

        public void SelectAll()
        {
        }

        /// <summary>Typing goes at the end of the text, as the reader's caret stands there; Back takes the last character off.</summary>
        internal override void TakeText(string text)
        {
            if (!IsReadOnly)
                Text += text;
        }

        internal override void TakeKey(Key key)
        {
            if (key == Key.Back && !IsReadOnly && Text.Length > 0)
                Text = Text.Substring(0, Text.Length - 1);
        }
    }

    public sealed class PasswordBox : Control
    {
        string _password = "";

        public string Password
        {
            get { return _password; }
            set { _password = value ?? ""; }
        }

        /// <summary>Typing goes at the end of the password; Back takes the last character off.</summary>
        internal override void TakeText(string text)
        {
            Password += text;
        }

        internal override void TakeKey(Key key)
        {
            if (key == Key.Back && Password.Length > 0)
                Password = Password.Substring(0, Password.Length - 1);
        }
    }

    public enum ScrollBarVisibility
    {
        Disabled,
        Auto,
        Hidden,
        Visible
    }

    public sealed class ScrollViewer : ContentControl
    {
        /// <summary>
        /// Both offsets stay 0 here, as nothing scrolls; in Silverlight they follow the scrolled
        /// content.
        /// </summary>
        public double HorizontalOffset { get; private set; }

        public double VerticalOffset { get; private set; }

        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; }

        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public sealed class ItemCollection : PresentationFrameworkCollection<object>
    {
    }

    public class ItemsControl : Control
    {
        readonly ItemCollection _items = new ItemCollection();
        IEnumerable _itemsSource;

        public ItemCollection Items
        {
            get { return _items; }
        }

        /// <summary>The source's items are copied into Items when the source is set.</summary>
        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                // The source is copied once. Later changes to it, even through
                // INotifyCollectionChanged, are not followed, and Items can still be changed with
                // Add and Remove. Silverlight follows such a source and throws when Items is
                // changed while ItemsSource is in use.
                _itemsSource = value;
                _items.Clear();
                if (value != null)
                    foreach (object item in value)
                        _items.Add(item);
            }
        }
    }

    public class ListBoxItem : ContentControl
    {
        /// <summary>
        /// A plain value here, not kept in step with the owning selector's SelectedIndex as
        /// Silverlight keeps it.
        /// </summary>
        public bool IsSelected { get; set; }
    }

    public class ListBox : Selector
    {
    }

    public class ComboBoxItem : ListBoxItem
    {
    }

    public class ComboBox : Selector
    {
    }

    public class Slider : RangeBase
    {
        public Orientation Orientation { get; set; }
    }

    public class ProgressBar : RangeBase
    {
        public bool IsIndeterminate { get; set; }
    }

    public static class ToolTipService
    {
        public static readonly DependencyProperty ToolTipProperty =
            DependencyProperty.RegisterAttached("ToolTip", typeof(object), typeof(ToolTipService), null);

        public static object GetToolTip(DependencyObject element)
        {
            return element.GetValue(ToolTipProperty);
        }

        public static void SetToolTip(DependencyObject element, object value)
        {
            element.SetValue(ToolTipProperty, value);
        }
    }

    public class ToolTip : ContentControl
    {
        public bool IsOpen { get; set; }
    }
}

namespace System.Windows.Controls.Primitives
{
    public abstract class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>Raises Click, as Silverlight does when the button is clicked.</summary>
        protected virtual void OnClick()
        {
            if (Click != null)
                Click(this, new RoutedEventArgs());
        }

        /// <summary>What the plug-in does when the user clicks the button. No Silverlight API has it; it stands for the mouse.</summary>
        public void ReportClick()
        {
            Application.Deliver(OnClick);
        }
    }

    public class ToggleButton : ButtonBase
    {
        bool? _isChecked = false;

        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked == value)
                    return;
                _isChecked = value;
                // Setting null raises nothing here; Silverlight raises Indeterminate for it, an
                // event this stub does not declare.
                if (value == true)
                    OnChecked();
                else if (value == false && Unchecked != null)
                    Unchecked(this, new RoutedEventArgs());
            }
        }

        /// <summary>A click flips IsChecked (raising Checked or Unchecked), then raises Click.</summary>
        protected override void OnClick()
        {
            OnToggle();
            base.OnClick();
        }

        internal virtual void OnToggle()
        {
            IsChecked = IsChecked == false;
        }

        internal virtual void OnChecked()
        {
            if (Checked != null)
                Checked(this, new RoutedEventArgs());
        }

        public event RoutedEventHandler Checked;

        public event RoutedEventHandler Unchecked;
    }

    /// <summary>An index may be chosen before its item is added, as a XAML file sets it before its items.</summary>
    public abstract class Selector : ItemsControl
    {
        int _selectedIndex = -1;

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value == _selectedIndex)
                    return;
                _selectedIndex = value;
                if (SelectionChanged != null)
                    SelectionChanged(this, new SelectionChangedEventArgs());
            }
        }

        public object SelectedItem
        {
            get { return _selectedIndex < 0 || _selectedIndex >= Items.Count ? null : Items[_selectedIndex]; }
            set { SelectedIndex = Items.IndexOf(value); }
        }

        /// <summary>With no value path, an item's value is the item itself.</summary>
        public object SelectedValue
        {
            get { return SelectedItem; }
            set { SelectedIndex = Items.IndexOf(value); }
        }

        public event SelectionChangedEventHandler SelectionChanged;
    }

    public abstract class RangeBase : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(RangeBase), new PropertyMetadata(0.0, OnValueChanged));

        protected RangeBase()
        {
            Maximum = 1;
            SmallChange = 0.1;
            LargeChange = 1;
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            // The clamp lives only in this setter, so a later change to Minimum or Maximum leaves
            // an existing Value out of range, unlike Silverlight's coercion. With the default
            // Maximum of 1, setting 5 stores 1.
            set { SetValue(ValueProperty, Math.Max(Minimum, Math.Min(Maximum, value))); }
        }

        public double Minimum { get; set; }

        public double Maximum { get; set; }

        public double SmallChange { get; set; }

        public double LargeChange { get; set; }

        public event RoutedPropertyChangedEventHandler<double> ValueChanged;

        static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RangeBase range = (RangeBase)d;
            if (range.ValueChanged != null)
                range.ValueChanged(range, new RoutedPropertyChangedEventArgs<double>((double)e.OldValue, (double)e.NewValue));
        }
    }

    public sealed class ScrollBar : RangeBase
    {
        public Orientation Orientation { get; set; }

        public double ViewportSize { get; set; }

        /// <summary>
        /// Never raised in this stub, as nothing drags the bar; Silverlight raises it when the
        /// thumb or track is used.
        /// </summary>
        public event ScrollEventHandler Scroll;
    }

    public sealed class ScrollEventArgs : RoutedEventArgs
    {
        public ScrollEventArgs(double newValue)
        {
            NewValue = newValue;
        }

        public double NewValue { get; private set; }
    }

    public delegate void ScrollEventHandler(object sender, ScrollEventArgs e);

    public sealed class Popup : FrameworkElement
    {
        UIElement _child;
        bool _isOpen;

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

        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                if (_isOpen == value)
                    return;
                _isOpen = value;
                if (!value && Closed != null)
                    Closed(this, EventArgs.Empty);
            }
        }

        public double HorizontalOffset { get; set; }

        public double VerticalOffset { get; set; }

        /// <summary>The child lies at the popup's offsets, not aligned.</summary>
        internal override Point Place(FrameworkElement child)
        {
            return new Point(HorizontalOffset, VerticalOffset);
        }

        public event EventHandler Closed;
    }
}
