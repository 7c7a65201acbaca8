// Stand-in for Silverlight's XamlReader (System.Windows.Markup). No XAML is parsed here: Load
// makes the root element named in the markup, with none of its attributes or content.
using System.Xml.Linq;

namespace System.Windows.Markup
{
    public static class XamlReader
    {
        public static object Load(string xaml)
        {
            string name = XElement.Parse(xaml).Name.LocalName;
            foreach (Type type in typeof(XamlReader).Assembly.GetExportedTypes())
                if (type.Name == name && !type.IsAbstract && type.Namespace.StartsWith("System.Windows", StringComparison.Ordinal)
                    && type.GetConstructor(Type.EmptyTypes) != null)
                    return Activator.CreateInstance(type);
            throw new ArgumentException("Unknown element: " + name);
        }
    }
}
