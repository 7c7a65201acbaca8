/*
 * Wraps VisualTreeHelper with depth-first searches and simple pass-through calls. GetChildren
 * yields a node's direct children in index order. FindChild, FindChildByName and IsChild all
 * recurse through GetChildren, checking each child before descending into it. The reference node
 * itself is never tested, only its descendants.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace eBook.Utility
{
    public class VisualTreeWalker
    {
        /// <summary>
        /// Returns the first match in pre-order, checking a child before its own subtree and then
        /// its later siblings. Only FrameworkElement matches count. If nothing matches, it returns
        /// null.
        /// </summary>
        public static T FindChild<T>(DependencyObject reference) where T : DependencyObject
        {
            foreach (var referenceChild in GetChildren(reference))
            {
                if (referenceChild is FrameworkElement && referenceChild is T)
                    return referenceChild as T;
                var result = FindChild<T>(referenceChild);
                if (result != null)
                    return result;
            }
            return default(T);            
        }

        /// <summary>
        /// Returns the first FrameworkElement found depth-first whose Name equals the given name.
        /// If several elements share the name, the one met first in this order wins.
        /// </summary>
        public static DependencyObject FindChildByName(DependencyObject reference, string name)
        {
            foreach (var referenceChild in GetChildren(reference))
            {
               
                if (referenceChild is FrameworkElement && (referenceChild as FrameworkElement).Name == name)
                    return referenceChild;
                var result = FindChildByName(referenceChild, name);
                if (result != null)
                    return result;
            }
            return null;
        }

        public static IEnumerable<UIElement> FindElementsInHostCoordinates(Point intersectingPoint, UIElement subtree)
        {
            return VisualTreeHelper.FindElementsInHostCoordinates(intersectingPoint, subtree);
        }

        public static IEnumerable<UIElement> FindElementsInHostCoordinates(Rect intersectingRect, UIElement subtree)
        {
            return VisualTreeHelper.FindElementsInHostCoordinates(intersectingRect, subtree);
        }

        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            return VisualTreeHelper.GetChild(reference, childIndex);
        }

        /// <summary>
        /// The child count is read again on every pass, and children are produced lazily as the
        /// caller iterates.
        /// </summary>
        public static IEnumerable<DependencyObject> GetChildren(DependencyObject reference)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(reference); i++)
            {
                yield return VisualTreeHelper.GetChild(reference, i);
            }
        }

        public static int GetChildrenCount(DependencyObject reference)
        {
            return VisualTreeHelper.GetChildrenCount(reference);
        }

        public static IEnumerable<Popup> GetOpenPopups()
        {
            return VisualTreeHelper.GetOpenPopups();
        }

        public static DependencyObject GetParent(DependencyObject reference)
        {
            return VisualTreeHelper.GetParent(reference);
        }

        /// <summary>
        /// True only if the target is a descendant at some depth. Passing the reference itself as
        /// the target gives false unless it also appears below itself.
        /// </summary>
        public static bool IsChild(DependencyObject reference, DependencyObject objectToLookFor)
        {
            foreach (var referenceChild in GetChildren(reference))
            {
                if (referenceChild == objectToLookFor || IsChild(referenceChild, objectToLookFor))
                    return true;
            }
            return false;
        }
    }   
}
