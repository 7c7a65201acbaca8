// Stand-in for Silverlight's XamlReader (System.Windows.Markup): Load builds the markup's elements
// with the loader behind Application.LoadComponent (XamlLoader); it may name no handler.
using System.Xml.Linq;

namespace System.Windows.Markup
{
    public static class XamlReader
    {
        public static object Load(string xaml)
        {
            return XamlLoader.Load(XElement.Parse(xaml), null);
        }
    }
}
