// Namespaces of Silverlight, its Toolkit and the Blend SDK that the files name in a using but take
// no type from: each exists here through one internal marker, so that the using resolves.
// COM automation (AutomationFactory), which a file does call, is not available here, as in a
// browser without elevated trust.
namespace System.Windows.Messaging
{
    internal static class NamespaceMarker
    {
    }
}

namespace System.Windows.Automation
{
    internal static class NamespaceMarker
    {
    }
}

namespace System.Windows.Automation.Provider
{
    internal static class NamespaceMarker
    {
    }
}

namespace System.Windows.Interop
{
    internal static class NamespaceMarker
    {
    }
}

namespace System.Net.Browser
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.Windows
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.Expression.Interactivity.Core
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.Expression.Interactivity.Media
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.Expression.Drawing.Core
{
    internal static class NamespaceMarker
    {
    }
}

namespace System.Runtime.InteropServices.Automation
{
    public static class AutomationFactory
    {
        public static dynamic CreateObject(string progID)
        {
            throw new NotSupportedException("COM automation is not available.");
        }
    }
}
