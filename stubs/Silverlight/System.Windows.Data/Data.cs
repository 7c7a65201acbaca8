// Stand-in for Silverlight's System.Windows.Data: Binding, which reads its source (through its
// path, by reflection) into the target property when it is set and again when an observable
// source reports a change, and the SDK's PagedCollectionView, which holds the items in pages.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace System.Windows.Data
{
    public enum BindingMode
    {
        OneWay = 1,
        OneTime = 2,
        TwoWay = 3
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public class Binding
    {
        public Binding()
        {
            Mode = BindingMode.OneWay;
        }

        public Binding(string path)
            : this()
        {
            Path = new PropertyPath(path);
        }

        public object Source { get; set; }

        public PropertyPath Path { get; set; }

        public BindingMode Mode { get; set; }

        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public string ElementName { get; set; }
    }

    public sealed class BindingExpression
    {
        readonly FrameworkElement _target;
        readonly DependencyProperty _property;
        readonly object _source;

        internal BindingExpression(Binding binding, FrameworkElement target, DependencyProperty property)
        {
            ParentBinding = binding;
            _target = target;
            _property = property;
            _source = binding.Source ?? target.DataContext;
            INotifyPropertyChanged observable = _source as INotifyPropertyChanged;
            if (observable != null && binding.Mode != BindingMode.OneTime)
                observable.PropertyChanged += (sender, e) => UpdateTarget();
        }

        public Binding ParentBinding { get; private set; }

        public object DataItem
        {
            get { return _source; }
        }

        internal void UpdateTarget()
        {
            object value = _source;
            if (ParentBinding.Path != null && !string.IsNullOrEmpty(ParentBinding.Path.Path))
            {
                foreach (string name in ParentBinding.Path.Path.Split('.'))
                {
                    if (value == null)
                        break;
                    PropertyInfo property = value.GetType().GetProperty(name);
                    value = property == null ? null : property.GetValue(value, null);
                }
            }
            if (ParentBinding.Converter != null)
                value = ParentBinding.Converter.Convert(value, typeof(object), ParentBinding.ConverterParameter, CultureInfo.CurrentCulture);
            _target.SetValue(_property, value);
        }

        public void UpdateSource()
        {
        }
    }

    /// <summary>The SDK's paged view of a collection: the items, a page at a time.</summary>
    public sealed class PagedCollectionView : IEnumerable, INotifyPropertyChanged
    {
        readonly List<object> _items = new List<object>();
        int _pageSize;
        int _pageIndex;

        public PagedCollectionView(IEnumerable source)
        {
            foreach (object item in source)
                _items.Add(item);
        }

        public int PageSize
        {
            get { return _pageSize; }
            set
            {
                _pageSize = value;
                Changed("PageSize");
            }
        }

        public int PageIndex
        {
            get { return _pageIndex; }
        }

        public int ItemCount
        {
            get { return _items.Count; }
        }

        public int TotalItemCount
        {
            get { return _items.Count; }
        }

        public int Count
        {
            get { return new List<object>(Page()).Count; }
        }

        public bool MoveToPage(int pageIndex)
        {
            if (pageIndex < 0 || (_pageSize > 0 && pageIndex * _pageSize >= Math.Max(_items.Count, 1)))
                return false;
            _pageIndex = pageIndex;
            Changed("PageIndex");
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        IEnumerable<object> Page()
        {
            if (_pageSize <= 0)
                return _items;
            return _items.GetRange(Math.Min(_pageIndex * _pageSize, _items.Count),
                Math.Min(_pageSize, Math.Max(0, _items.Count - _pageIndex * _pageSize)));
        }

        public IEnumerator GetEnumerator()
        {
            return Page().GetEnumerator();
        }

        void Changed(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
