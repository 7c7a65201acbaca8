// Stand-in for Silverlight's XAML loader (System.Windows.Markup), behind Application.LoadComponent
// and XamlReader.Load: builds a XAML file's elements by reflection, as Silverlight's loader does.
// Each element is made of its type (clr-namespace:NS;assembly=A from the assemblies loaded; the
// Silverlight, SDK, Toolkit and Blend URIs from this stand-in's System.Windows and Microsoft.Expression
// namespaces). An attribute sets the property, attached property (Owner.Property, through Owner's
// SetProperty or PropertyProperty) or event of its name, its text converted to the property's type;
// a property element sets the property or adds to its collection; other child elements are the
// content (Children, Child, Content, Items, KeyFrames, Inlines, Blocks); a resource is kept under its
// x:Key, else its x:Name. x:Name sets Name and enters the load's one name scope, in which FindName
// finds it from every element built; Storyboard.TargetName is looked up there once all is built. A
// handler is the component's method of that name, of any visibility.
// Skipped: markup extensions ({Binding}, {StaticResource}, {TemplateBinding}), what a style or
// template holds, attributes of other XML namespaces (d:, mc:), and values of a type with no
// conversion here (geometry path strings).
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    internal sealed class XamlLoader
    {
        static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly string[] ContentProperties = { "Children", "Child", "Content", "Items", "KeyFrames", "Inlines", "Blocks", "GradientStops" };
        static readonly string[] Templates = { "ControlTemplate", "DataTemplate", "ItemsPanelTemplate", "HierarchicalDataTemplate" };
        static readonly object Skip = new object();
        static readonly Dictionary<string, Type> Presentation = typeof(XamlLoader).Assembly.GetExportedTypes()
            .Where(t => !t.IsGenericTypeDefinition && (t.Namespace.StartsWith("System.Windows", StringComparison.Ordinal) || t.Namespace.StartsWith("Microsoft.Expression", StringComparison.Ordinal)))
            .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
        const BindingFlags Declared = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;

        readonly object _component;
        readonly Dictionary<string, object> _names = new Dictionary<string, object>();
        readonly List<KeyValuePair<Timeline, string>> _targets = new List<KeyValuePair<Timeline, string>>();

        XamlLoader(object component)
        {
            _component = component;
        }

        /// <summary>Builds the element onto the component (its root), or makes the root when there is none.</summary>
        internal static object Load(XElement root, object component)
        {
            XamlLoader loader = new XamlLoader(component);
            if (component != null)
                foreach (AssemblyName reference in component.GetType().Assembly.GetReferencedAssemblies())
                    Assembly.Load(reference);
            object result = component;
            if (result == null)
                result = loader.Create(root);
            else
                loader.Build(component, root);
            foreach (KeyValuePair<Timeline, string> target in loader._targets)
                if (loader._names.ContainsKey(target.Value))
                    Storyboard.SetTarget(target.Key, (DependencyObject)loader._names[target.Value]);
            return result;
        }

        static Type Resolve(XNamespace ns, string name)
        {
            Type type = null;
            string uri = ns.NamespaceName;
            if (uri.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                string clr = uri.Substring(14).Split(';')[0] + "." + name;
                type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(clr)).FirstOrDefault(t => t != null);
            }
            else
                Presentation.TryGetValue(name, out type);
            if (type == null)
                throw new XamlParseException("The type " + name + " of " + uri + " was not found.");
            return type;
        }

        object Create(XElement element)
        {
            Type type = Resolve(element.Name.Namespace, element.Name.LocalName);
            if (type.IsValueType || type == typeof(string))
                return Convert(element.Value, type);
            object created = Activator.CreateInstance(type, true);
            Build(created, element);
            return created;
        }

        void Build(object target, XElement element)
        {
            FrameworkElement framework = target as FrameworkElement;
            if (framework != null && framework.NameScope == null)
                framework.NameScope = _names;
            XAttribute name = element.Attribute(Xaml + "Name");
            if (name != null)
            {
                // A repeated x:Name replaces the earlier entry here without error, whereas
                // Silverlight rejects a name already in the scope with a XamlParseException.
                _names[name.Value] = target;
                PropertyInfo property = Property(target.GetType(), "Name");
                if (property != null && property.PropertyType == typeof(string))
                    property.SetValue(target, name.Value);
            }
            foreach (XAttribute attribute in element.Attributes())
            {
                string local = attribute.Name.LocalName;
                int dot = local.IndexOf('.');
                if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace == Xaml || (attribute.Name.Namespace != XNamespace.None && dot < 0))
                    continue;
                string value = attribute.Value;
                if (dot > 0)
                {
                    XNamespace ns = attribute.Name.Namespace == XNamespace.None ? element.GetDefaultNamespace() : attribute.Name.Namespace;
                    SetAttached(target, Resolve(ns, local.Substring(0, dot)), local.Substring(dot + 1), t => Convert(value, t));
                    continue;
                }
                EventInfo e = target.GetType().GetEvent(local);
                if (e != null)
                    Connect(target, e, value);
                else
                {
                    PropertyInfo property = Property(target.GetType(), local);
                    // An attribute with no matching public property, or whose text has no
                    // conversion here, is dropped without error, whereas Silverlight's loader
                    // fails with a XamlParseException on an unknown attribute.
                    Set(target, property, property == null ? Skip : Convert(value, property.PropertyType));
                }
            }
            if (target is Style)
                return;
            foreach (XElement child in element.Elements())
            {
                string local = child.Name.LocalName;
                int dot = local.IndexOf('.');
                if (Templates.Contains(local))
                    continue;
                if (dot < 0)
                {
                    AddContent(target, ContentProperties.Select(p => Property(target.GetType(), p)).FirstOrDefault(p => p != null), child);
                    continue;
                }
                Type owner = Resolve(child.Name.Namespace, local.Substring(0, dot));
                PropertyInfo property = owner.IsInstanceOfType(target) ? Property(target.GetType(), local.Substring(dot + 1)) : null;
                List<XElement> values = child.Elements().Where(c => !Templates.Contains(c.Name.LocalName)).ToList();
                if (property == null)
                {
                    foreach (XElement value in values)
                    {
                        object created = Create(value);
                        SetAttached(target, owner, local.Substring(dot + 1), t => created);
                    }
                }
                else if (values.Count == 1 && property.SetMethod != null && property.SetMethod.IsPublic && !IsCollection(property.GetValue(target)))
                    Set(target, property, Create(values[0]));
                else
                    foreach (XElement value in values)
                        AddContent(target, property, value);
            }
        }

        static bool IsCollection(object value)
        {
            return value is IList || value is ResourceDictionary;
        }

        /// <summary>The public instance property of that name, the most derived one where a type hides its base's.</summary>
        static PropertyInfo Property(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                    return property;
            }
            return null;
        }

        static void Set(object target, PropertyInfo property, object value)
        {
            if (property != null && value != Skip && property.SetMethod != null && property.SetMethod.IsPublic)
                property.SetValue(target, value);
        }

        void AddContent(object target, PropertyInfo property, XElement child)
        {
            object item = Create(child);
            object holder = property == null ? null : property.GetValue(target);
            ResourceDictionary resources = holder as ResourceDictionary;
            if (resources != null)
            {
                XAttribute key = child.Attribute(Xaml + "Key") ?? child.Attribute(Xaml + "Name");
                if (key != null)
                    resources[key.Value] = item;
            }
            else if (holder is IList)
                ((IList)holder).Add(item);
            else
                Set(target, property, item);
        }

        /// <summary>Owner.Property on the target: Owner's static SetProperty, else its PropertyProperty field.</summary>
        void SetAttached(object target, Type owner, string name, Func<Type, object> value)
        {
            if (owner == typeof(Storyboard) && name == "TargetName")
            {
                _targets.Add(new KeyValuePair<Timeline, string>((Timeline)target, (string)value(typeof(string))));
                return;
            }
            for (Type type = owner; type != null; type = type.BaseType)
            {
                MethodInfo set = type.GetMethods(Declared).FirstOrDefault(m => m.IsStatic && m.Name == "Set" + name && m.GetParameters().Length == 2
                    && m.GetParameters()[0].ParameterType.IsInstanceOfType(target));
                object converted;
                if (set != null && (converted = value(set.GetParameters()[1].ParameterType)) != Skip)
                {
                    set.Invoke(null, new[] { target, converted });
                    return;
                }
                FieldInfo field = type.GetField(name + "Property", Declared);
                DependencyProperty dp = field == null ? null : field.GetValue(null) as DependencyProperty;
                if (dp != null && target is DependencyObject && (converted = value(dp.PropertyType)) != Skip)
                {
                    ((DependencyObject)target).SetValue(dp, converted);
                    return;
                }
            }
        }

        /// <summary>The component's method of that name handles the event, as Silverlight connects a handler named in XAML.</summary>
        void Connect(object target, EventInfo e, string method)
        {
            if (_component == null)
                throw new XamlParseException("Only a component's XAML can name the handler " + method + ".");
            for (Type type = _component.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo handler = type.GetMethods(Declared).FirstOrDefault(m => !m.IsStatic && m.Name == method);
                if (handler != null)
                {
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, _component, handler));
                    return;
                }
            }
            throw new XamlParseException("The handler " + method + " of " + e.Name + " was not found on " + _component.GetType() + ".");
        }

        static double[] Numbers(string value)
        {
            return value.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>The attribute's text as a value of the type, as Silverlight's type converters read it; Skip when none here.</summary>
        static object Convert(string value, Type type)
        {
            value = value.Trim();
            if (value.StartsWith("{", StringComparison.Ordinal))
                return Skip;
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string) || type == typeof(object))
                return value;
            if (type.IsEnum)
                return Enum.Parse(type, value, true);
            if (type == typeof(double))
                return value == "Auto" ? double.NaN : double.Parse(value, CultureInfo.InvariantCulture);
            if (type.IsPrimitive)
                return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            if (type == typeof(Thickness))
            {
                double[] n = Numbers(value);
                return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1], n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
            }
            if (type == typeof(CornerRadius))
            {
                double[] n = Numbers(value);
                return n.Length == 1 ? new CornerRadius(n[0]) : new CornerRadius(n[0], n[1], n[2], n[3]);
            }
            if (type == typeof(Point))
                return new Point(Numbers(value)[0], Numbers(value)[1]);
            if (type == typeof(GridLength))
            {
                if (value == "Auto")
                    return GridLength.Auto;
                if (!value.EndsWith("*", StringComparison.Ordinal))
                    return new GridLength(double.Parse(value, CultureInfo.InvariantCulture));
                return new GridLength(value == "*" ? 1 : double.Parse(value.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
            }
            if (type == typeof(Color))
                return ParseColor(value);
            if (type.IsAssignableFrom(typeof(SolidColorBrush)))
                return new SolidColorBrush(ParseColor(value));
            if (type == typeof(TimeSpan))
                return TimeSpan.Parse(value, CultureInfo.InvariantCulture);
            if (type == typeof(Duration))
                return value == "Automatic" ? Duration.Automatic : new Duration(TimeSpan.Parse(value, CultureInfo.InvariantCulture));
            if (type == typeof(KeyTime))
                return KeyTime.FromTimeSpan(TimeSpan.Parse(value, CultureInfo.InvariantCulture));
            if (type == typeof(Uri))
                return new Uri(value, UriKind.RelativeOrAbsolute);
            if (type.IsAssignableFrom(typeof(BitmapImage)))
                return new BitmapImage(new Uri(value, UriKind.RelativeOrAbsolute));
            if (type == typeof(FontFamily))
                return new FontFamily(value);
            if (type == typeof(PropertyPath))
                return new PropertyPath(value);
            // Cursor, FontWeight, FontStyle: the member of that name of Cursors, FontWeights, FontStyles.
            Type named = type.Assembly.GetType(type.FullName + "s");
            MemberInfo member = named == null ? null : named.GetMember(value, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase).FirstOrDefault();
            if (member is PropertyInfo)
                return ((PropertyInfo)member).GetValue(null);
            if (member is FieldInfo)
                return ((FieldInfo)member).GetValue(null);
            return Skip;
        }

        /// <summary>#RGB, #ARGB, #RRGGBB, #AARRGGBB or a colour's name.</summary>
        static Color ParseColor(string value)
        {
            if (!value.StartsWith("#", StringComparison.Ordinal))
            {
                Drawing.Color known = Drawing.Color.FromName(value);
                if (!known.IsKnownColor)
                    throw new XamlParseException("Unknown colour " + value + ".");
                return Color.FromArgb(known.A, known.R, known.G, known.B);
            }
            string hex = value.Substring(1);
            if (hex.Length <= 4)
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            if (hex.Length == 6)
                hex = "FF" + hex;
            uint argb = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }

    /// <summary>What the loader throws on XAML it cannot build.</summary>
    public class XamlParseException : Exception
    {
        public XamlParseException(string message)
            : base(message)
        {
        }
    }
}
