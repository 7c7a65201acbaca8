/*
 * Looks up a resource by key starting at an element and walking up its Parent chain, so the
 * nearest element that defines the key wins. If none has it, the application's resources are
 * searched, and a null element goes straight to them.
 */
using System.Windows;

namespace eBook.Utility
{
    public static class FrameworkElementExtensions
    {
        public static object TryFindResource(this FrameworkElement element, object resourceKey)
        {
            for (FrameworkElement current = element; current != null; current = current.Parent as FrameworkElement)
            {
                object o = current.Resources[resourceKey];
                if (o != null)
                {
                    return o;
                }
            }
            return Application.Current.Resources[resourceKey];
        }
    }
}
