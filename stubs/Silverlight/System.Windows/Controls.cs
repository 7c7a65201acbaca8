// Stand-in for Silverlight's controls, documents, ink, media and shapes: the types as the program
// uses them, plain objects with no rendering or layout.
namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class Popup : FrameworkElement
    {
    }
}

namespace System.Windows.Documents
{
    public abstract class TextElement : DependencyObject
    {
    }
}

namespace System.Windows.Ink
{
    public class Stroke : DependencyObject
    {
    }
}

namespace System.Windows.Media
{
    public abstract class Brush : DependencyObject
    {
    }
}

namespace System.Windows.Media.Animation
{
    public abstract class Timeline : DependencyObject
    {
    }

    public class Storyboard : Timeline
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : DependencyObject
    {
    }
}

namespace System.Windows.Shapes
{
    public abstract class Shape : FrameworkElement
    {
    }
}
