// Stand-in for Silverlight's dependency property system (System.Windows): values are kept in a
// plain dictionary on each DependencyObject; a change calls the property's changed callback.
using System.Collections.Generic;
using System.Windows.Threading;

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue)
        {
            DefaultValue = defaultValue;
        }

        public PropertyMetadata(PropertyChangedCallback propertyChangedCallback)
        {
            PropertyChangedCallback = propertyChangedCallback;
        }

        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            DefaultValue = defaultValue;
            PropertyChangedCallback = propertyChangedCallback;
        }

        public object DefaultValue { get; set; }

        public PropertyChangedCallback PropertyChangedCallback { get; set; }
    }

    public sealed class DependencyProperty
    {
        public static readonly object UnsetValue = new object();

        readonly Type _propertyType;
        readonly PropertyMetadata _metadata;

        DependencyProperty(string name, Type propertyType, Type ownerType, PropertyMetadata metadata)
        {
            Name = name;
            OwnerType = ownerType;
            _propertyType = propertyType;
            _metadata = metadata;
        }

        internal string Name { get; private set; }

        internal Type OwnerType { get; private set; }

        internal Type PropertyType
        {
            get { return _propertyType; }
        }

        internal PropertyMetadata Metadata
        {
            get { return _metadata; }
        }

        internal object DefaultValue
        {
            get
            {
                if (_metadata != null && _metadata.DefaultValue != null)
                    return _metadata.DefaultValue;
                if (_propertyType.IsValueType)
                    return Activator.CreateInstance(_propertyType);
                return null;
            }
        }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty(name, propertyType, ownerType, typeMetadata);
        }

        /// <summary>A property whose value is worked out from the object each time it is read (an actual size).</summary>
        internal static DependencyProperty RegisterComputed(string name, Type propertyType, Type ownerType, Func<DependencyObject, object> compute)
        {
            return new DependencyProperty(name, propertyType, ownerType, null) { Compute = compute };
        }

        internal Func<DependencyObject, object> Compute { get; private set; }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return new DependencyProperty(name, propertyType, ownerType, defaultMetadata);
        }
    }

    public sealed class DependencyPropertyChangedEventArgs : EventArgs
    {
        public DependencyPropertyChangedEventArgs(DependencyProperty property, object oldValue, object newValue)
        {
            Property = property;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public DependencyProperty Property { get; private set; }

        public object OldValue { get; private set; }

        public object NewValue { get; private set; }
    }

    public abstract class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        public Dispatcher Dispatcher
        {
            // This getter reads Dispatcher.Current anew on each get. Silverlight's gives the
            // dispatcher that the object is bound to.
            get { return Dispatcher.Current; }
        }

        public object GetValue(DependencyProperty dp)
        {
            if (dp.Compute != null)
                return dp.Compute(this);
            object value;
            if (_values.TryGetValue(dp, out value))
                return value;
            return dp.DefaultValue;
        }

        internal object ReadLocalValue(DependencyProperty dp)
        {
            object value;
            return _values.TryGetValue(dp, out value) ? value : DependencyProperty.UnsetValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            // Neither SetValue nor GetValue checks the calling thread here, so any thread may read
            // or set a value. Silverlight throws UnauthorizedAccessException for such access off
            // the object's UI thread.
            object old = GetValue(dp);
            _values[dp] = value;
            Changed(dp, old, value);
        }

        public void ClearValue(DependencyProperty dp)
        {
            object old = GetValue(dp);
            _values.Remove(dp);
            Changed(dp, old, dp.DefaultValue);
        }

        void Changed(DependencyProperty dp, object old, object value)
        {
            if (Equals(old, value))
                return;
            if (dp.Metadata != null && dp.Metadata.PropertyChangedCallback != null)
                dp.Metadata.PropertyChangedCallback(this, new DependencyPropertyChangedEventArgs(dp, old, value));
        }
    }
}
