// Stand-in for Silverlight's System.Windows.Media.Animation: storyboards, animations, key frames
// and easing functions. No clock runs and nothing moves in between: a begun storyboard runs to its
// end when the host lets time pass (DispatcherTimer.TickRunning): each animation's end value is set
// on its target's property and Completed raised. SkipToFill goes to the end at once; Stop puts back
// the values from before Begin.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace System.Windows.Media.Animation
{
    public abstract class Timeline : DependencyObject
    {
        protected Timeline()
        {
            SpeedRatio = 1.0;
            BeginTime = TimeSpan.Zero;
        }

        public TimeSpan? BeginTime { get; set; }

        public Duration Duration { get; set; }

        public double SpeedRatio { get; set; }

        public event EventHandler Completed;

        internal void RaiseCompleted()
        {
            if (Completed != null)
                Completed(this, EventArgs.Empty);
        }

        /// <summary>The value the timeline leaves its property at; false when it sets none.</summary>
        internal virtual bool EndValue(object baseValue, out object value)
        {
            value = null;
            return false;
        }
    }

    public sealed class TimelineCollection : PresentationFrameworkCollection<Timeline>
    {
    }

    public sealed class Storyboard : Timeline
    {
        static readonly DependencyProperty TargetProperty =
            DependencyProperty.RegisterAttached("Target", typeof(DependencyObject), typeof(Storyboard), null);

        static readonly DependencyProperty TargetPropertyProperty =
            DependencyProperty.RegisterAttached("TargetProperty", typeof(PropertyPath), typeof(Storyboard), null);

        readonly TimelineCollection _children = new TimelineCollection();

        public TimelineCollection Children
        {
            get { return _children; }
        }

        public static void SetTarget(Timeline timeline, DependencyObject target)
        {
            timeline.SetValue(TargetProperty, target);
        }

        public static void SetTargetProperty(Timeline element, PropertyPath path)
        {
            element.SetValue(TargetPropertyProperty, path);
        }

        static readonly List<Storyboard> Begun = new List<Storyboard>();

        // The properties this storyboard animates, each with the value it had before Begin and the
        // value the storyboard left it at.
        readonly List<AnimatedProperty> _animated = new List<AnimatedProperty>();

        /// <summary>Starts (or restarts) the storyboard: it runs to its end when time next passes.
        /// A target property that cannot be found throws, as in Silverlight.</summary>
        public void Begin()
        {
            List<AnimatedProperty> animated = new List<AnimatedProperty>();
            Collect(this, null, null, animated);
            foreach (AnimatedProperty property in animated)
            {
                AnimatedProperty held = _animated.FirstOrDefault(p => p.Same(property));
                property.BaseValue = held != null && Equals(property.Value, held.FilledValue) ? held.BaseValue : property.Value;
            }
            _animated.Clear();
            _animated.AddRange(animated);
            if (!Begun.Contains(this))
                Begun.Add(this);
        }

        /// <summary>Stops it and puts back each value from before Begin that nothing has set since.</summary>
        public void Stop()
        {
            Begun.Remove(this);
            foreach (AnimatedProperty property in _animated)
                if (property.Filled && Equals(property.Value, property.FilledValue))
                    property.Value = property.BaseValue;
            _animated.Clear();
        }

        /// <summary>
        /// Pause only takes the storyboard off the running list: nothing is filled and Completed is
        /// not raised until it is begun again; Silverlight's Pause instead holds the animation at
        /// its current time.
        /// </summary>
        public void Pause()
        {
            Begun.Remove(this);
        }

        /// <summary>A running storyboard goes to its end at once and completes.</summary>
        public void SkipToFill()
        {
            // Only a storyboard still waiting to run is filled here; one that was paused is left
            // where it is, whereas Silverlight's SkipToFill also moves a paused storyboard to its
            // end.
            if (Begun.Remove(this))
                Fill();
        }

        /// <summary>Time passes: each storyboard begun runs to its end.</summary>
        internal static void RunBegun()
        {
            foreach (Storyboard storyboard in Begun.ToArray())
                if (Begun.Remove(storyboard))
                    Application.Deliver(storyboard.Fill);
        }

        /// <summary>A new plug-in: no storyboard runs.</summary>
        internal static void Reset()
        {
            Begun.Clear();
        }

        void Fill()
        {
            foreach (AnimatedProperty property in _animated)
            {
                object value;
                if (property.Timeline.EndValue(property.BaseValue, out value))
                {
                    property.Value = value;
                    property.FilledValue = property.Value;
                    property.Filled = true;
                }
            }
            foreach (AnimatedProperty property in _animated)
                property.Timeline.RaiseCompleted();
            RaiseCompleted();
        }

        static void Collect(Timeline timeline, DependencyObject target, PropertyPath path, List<AnimatedProperty> animated)
        {
            target = (DependencyObject)timeline.GetValue(TargetProperty) ?? target;
            path = (PropertyPath)timeline.GetValue(TargetPropertyProperty) ?? path;
            Storyboard storyboard = timeline as Storyboard;
            if (storyboard != null)
                foreach (Timeline child in storyboard.Children)
                    Collect(child, target, path, animated);
            else if (target == null || path == null)
                throw new InvalidOperationException("Cannot resolve TargetName or TargetProperty of a storyboard's animation.");
            else
                animated.Add(new AnimatedProperty(timeline, target, path));
        }
    }

    /// <summary>
    /// The property a target's path names, as Silverlight reads a storyboard's TargetProperty: a
    /// dependency property, or steps "(Owner.Name)", "Owner.Name" or "Name", each perhaps followed by
    /// "[i]" into a collection. A step naming no property of the object reached is a type (skipped).
    /// </summary>
    sealed class AnimatedProperty
    {
        readonly object _owner;
        readonly DependencyProperty _dp;
        readonly PropertyInfo _clr;

        public AnimatedProperty(Timeline timeline, DependencyObject target, PropertyPath path)
        {
            Timeline = timeline;
            _owner = target;
            DependencyProperty given = path.PathParameters != null && path.PathParameters.Length == 1 ? path.PathParameters[0] as DependencyProperty : null;
            if (given != null)
            {
                _dp = given;
                return;
            }
            MatchCollection steps = Regex.Matches(path.Path, @"\(([\w.]+)\)|(\w+)|\[(\d+)\]");
            for (int i = 0; i < steps.Count; i++)
            {
                Match step = steps[i];
                if (step.Groups[3].Success)
                {
                    _owner = ((IList)Read())[int.Parse(step.Groups[3].Value)];
                    _dp = null;
                    _clr = null;
                    continue;
                }
                if (_dp != null || _clr != null)
                {
                    _owner = Read();
                    _dp = null;
                    _clr = null;
                }
                if (_owner == null)
                    break;
                string name = step.Groups[1].Success ? step.Groups[1].Value : step.Groups[2].Value;
                int dot = name.LastIndexOf('.');
                Type ownerType = dot < 0 ? null : TypeNamed(name.Substring(0, dot), _owner.GetType());
                name = name.Substring(dot + 1);
                _dp = (_owner is DependencyObject ? PropertyOf(ownerType, name) ?? PropertyOf(_owner.GetType(), name) : null);
                if (_dp == null)
                    _clr = _owner.GetType().GetProperty(name);
                if (_dp == null && _clr == null && (step.Groups[1].Success || i == steps.Count - 1))
                    break;
            }
            if (_owner == null || (_dp == null && (_clr == null || !_clr.CanWrite)))
                throw new InvalidOperationException("Cannot resolve TargetProperty " + path.Path + " on the specified object.");
        }

        public Timeline Timeline { get; private set; }

        public object BaseValue { get; set; }

        public object FilledValue { get; set; }

        public bool Filled { get; set; }

        public object Value
        {
            get { return Read(); }
            set
            {
                Type type = _dp != null ? _dp.PropertyType : _clr.PropertyType;
                if (value is string && type != typeof(string) && type != typeof(object))
                    value = type.IsEnum ? Enum.Parse(type, (string)value) : Convert.ChangeType(value, type);
                if (_dp != null)
                    ((DependencyObject)_owner).SetValue(_dp, value);
                else
                    _clr.SetValue(_owner, value);
            }
        }

        public bool Same(AnimatedProperty other)
        {
            return _owner == other._owner && _dp == other._dp && _clr == other._clr;
        }

        object Read()
        {
            return _dp != null ? ((DependencyObject)_owner).GetValue(_dp) : _clr.GetValue(_owner);
        }

        static Type TypeNamed(string name, Type objectType)
        {
            for (Type type = objectType; type != null; type = type.BaseType)
                if (type.Name == name)
                    return type;
            return typeof(DependencyObject).Assembly.GetTypes().FirstOrDefault(t => t.Name == name);
        }

        static DependencyProperty PropertyOf(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (field != null && field.FieldType == typeof(DependencyProperty))
                    return (DependencyProperty)field.GetValue(null);
            }
            return null;
        }
    }

    public enum EasingMode
    {
        EaseOut,
        EaseIn,
        EaseInOut
    }

    public interface IEasingFunction
    {
    }

    public abstract class EasingFunctionBase : DependencyObject, IEasingFunction
    {
        public EasingMode EasingMode { get; set; }
    }

    public class QuinticEase : EasingFunctionBase
    {
    }

    public class CircleEase : EasingFunctionBase
    {
    }

    public struct KeyTime
    {
        public static KeyTime FromTimeSpan(TimeSpan timeSpan)
        {
            return new KeyTime { TimeSpan = timeSpan };
        }

        public TimeSpan TimeSpan { get; private set; }

        public static implicit operator KeyTime(TimeSpan timeSpan)
        {
            return FromTimeSpan(timeSpan);
        }
    }

    public sealed class DoubleAnimation : Timeline
    {
        public double? From { get; set; }

        public double? To { get; set; }

        public IEasingFunction EasingFunction { get; set; }

        /// <summary>To; without it, the value from before it began.</summary>
        internal override bool EndValue(object baseValue, out object value)
        {
            value = To.HasValue ? To.Value : baseValue;
            return true;
        }
    }

    public abstract class DoubleKeyFrame : DependencyObject
    {
        public double Value { get; set; }

        public KeyTime KeyTime { get; set; }
    }

    public sealed class DiscreteDoubleKeyFrame : DoubleKeyFrame
    {
    }

    public sealed class SplineDoubleKeyFrame : DoubleKeyFrame
    {
    }

    public class EasingDoubleKeyFrame : DoubleKeyFrame
    {
        public IEasingFunction EasingFunction { get; set; }
    }

    public sealed class DoubleKeyFrameCollection : PresentationFrameworkCollection<DoubleKeyFrame>
    {
    }

    public sealed class DoubleAnimationUsingKeyFrames : Timeline
    {
        readonly DoubleKeyFrameCollection _keyFrames = new DoubleKeyFrameCollection();

        public DoubleKeyFrameCollection KeyFrames
        {
            get { return _keyFrames; }
        }
        /// <summary>The value of the last key frame in time.</summary>
        internal override bool EndValue(object baseValue, out object value)
        {
            DoubleKeyFrame last = _keyFrames.OrderBy(f => f.KeyTime.TimeSpan).LastOrDefault();
            value = last == null ? null : (object)last.Value;
            return last != null;
        }
    }

    public abstract class ObjectKeyFrame : DependencyObject
    {
        public object Value { get; set; }

        public KeyTime KeyTime { get; set; }
    }

    public sealed class DiscreteObjectKeyFrame : ObjectKeyFrame
    {
    }

    public sealed class ObjectKeyFrameCollection : PresentationFrameworkCollection<ObjectKeyFrame>
    {
    }

    public sealed class ObjectAnimationUsingKeyFrames : Timeline
    {
        readonly ObjectKeyFrameCollection _keyFrames = new ObjectKeyFrameCollection();

        public ObjectKeyFrameCollection KeyFrames
        {
            get { return _keyFrames; }
        }
        /// <summary>The value of the last key frame in time.</summary>
        internal override bool EndValue(object baseValue, out object value)
        {
            ObjectKeyFrame last = _keyFrames.OrderBy(f => f.KeyTime.TimeSpan).LastOrDefault();
            value = last == null ? null : (object)last.Value;
            return last != null;
        }
    }
}
