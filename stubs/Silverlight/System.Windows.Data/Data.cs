// Stand-in for Silverlight's System.Windows.Data: Binding, which reads its source (through its
// path, by reflection) into the target property when it is set and again when an observable
// source reports a change, and the SDK's PagedCollectionView, which holds the items and shows the
// first page of them.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace System.Windows.Data
{
    public enum BindingMode
    {
        OneWay = 1,
        OneTime = 2,
        TwoWay = 3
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
    }

    public sealed class BindingExpression
    {
        readonly Binding _binding;
        readonly FrameworkElement _target;
        readonly DependencyProperty _property;
        readonly object _source;

        internal BindingExpression(Binding binding, FrameworkElement target, DependencyProperty property)
        {
            _binding = binding;
            _target = target;
            _property = property;
            _source = binding.Source ?? target.DataContext;
            INotifyPropertyChanged observable = _source as INotifyPropertyChanged;
            if (observable != null && binding.Mode != BindingMode.OneTime)
                observable.PropertyChanged += (sender, e) => UpdateTarget();
        }

        internal void UpdateTarget()
        {
            object value = _source;
            if (_binding.Path != null && !string.IsNullOrEmpty(_binding.Path.Path))
            {
                foreach (string name in _binding.Path.Path.Split('.'))
                {
                    if (value == null)
                        break;
                    PropertyInfo property = value.GetType().GetProperty(name);
                    value = property == null ? null : property.GetValue(value, null);
                }
            }
            _target.SetValue(_property, value);
        }
    }

    /// <summary>The SDK's paged view of a collection: the items, a page at a time.</summary>
    public sealed class PagedCollectionView : IEnumerable
    {
        readonly List<object> _items = new List<object>();

        public PagedCollectionView(IEnumerable source)
        {
            foreach (object item in source)
                _items.Add(item);
        }

        public int PageSize { get; set; }

        public IEnumerator GetEnumerator()
        {
            if (PageSize <= 0 || PageSize >= _items.Count)
                return _items.GetEnumerator();
            return _items.GetRange(0, PageSize).GetEnumerator();
        }
    }
}
