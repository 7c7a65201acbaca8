// Stand-in for Silverlight's System.Windows core: the application object and the element tree's
// base classes, as plain objects with no rendering or XAML parsing.
namespace System.Windows
{
    public class DependencyObject
    {
    }

    public class UIElement : DependencyObject
    {
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }

        /// <summary>No XAML is parsed here, so no named element is found.</summary>
        public object FindName(string name)
        {
            return null;
        }
    }

    public class Application
    {
        /// <summary>Silverlight parses the XAML at the Uri into the component; the stand-in does not.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
        }
    }
}
