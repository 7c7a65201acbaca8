// Stand-in for the Blend SDK's System.Windows.Interactivity (behaviors attached to elements) and
// Microsoft.Expression.Interactivity.Layout's MouseDragElementBehavior. Attaching only records the
// element; nothing is dragged here, and the drag events are raised by nobody.
using System.Windows.Input;

namespace System.Windows.Interactivity
{
    public abstract class Behavior : DependencyObject
    {
        DependencyObject _associatedObject;

        /// <summary>
        /// The Blend SDK's Attach also throws when the element is not a T and then calls
        /// OnAttached; this one takes any element and runs no hook.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == _associatedObject)
                return;
            if (_associatedObject != null)
                throw new InvalidOperationException("The behavior is already attached to another element.");
            _associatedObject = dependencyObject;
        }

        public void Detach()
        {
            _associatedObject = null;
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
    }

    /// <summary>The behaviors of an element: adding one attaches it to the element, removing detaches it.</summary>
    public sealed class BehaviorCollection : PresentationFrameworkCollection<Behavior>
    {
        readonly DependencyObject _owner;

        internal BehaviorCollection(DependencyObject owner)
        {
            _owner = owner;
        }

        internal override void OnAdding(Behavior item)
        {
            item.Attach(_owner);
        }

        internal override void OnRemoving(Behavior item)
        {
            item.Detach();
        }
    }

    public static class Interaction
    {
        static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), null);

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            BehaviorCollection behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}

namespace Microsoft.Expression.Interactivity.Layout
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interactivity;

    public class MouseDragElementBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Setting X or Y only stores the number; in the Blend SDK it also moves the attached
        /// element there.
        /// </summary>
        public double X { get; set; }

        public double Y { get; set; }

        public event MouseEventHandler Dragging;

        public event MouseEventHandler DragFinished;
    }
}
