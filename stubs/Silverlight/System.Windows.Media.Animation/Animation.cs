// Stand-in for Silverlight's System.Windows.Media.Animation: storyboards, animations, key frames
// and easing functions as plain objects. Nothing is timed or animated here: Begin, Stop and
// SkipToFill only set the storyboard's state, and Completed is raised by nobody.
using System.Collections.Generic;

namespace System.Windows.Media.Animation
{
    public enum FillBehavior
    {
        HoldEnd,
        Stop
    }

    public enum ClockState
    {
        Active,
        Filling,
        Stopped
    }

    public struct RepeatBehavior
    {
        public RepeatBehavior(double count)
            : this()
        {
            Count = count;
            HasCount = true;
        }

        public static RepeatBehavior Forever
        {
            get { return new RepeatBehavior(); }
        }

        public double Count { get; private set; }

        public bool HasCount { get; private set; }
    }

    public abstract class Timeline : DependencyObject
    {
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.RegisterAttached("Target", typeof(DependencyObject), typeof(Timeline), null);

        public static readonly DependencyProperty TargetPropertyProperty =
            DependencyProperty.RegisterAttached("TargetProperty", typeof(PropertyPath), typeof(Timeline), null);

        public static readonly DependencyProperty TargetNameProperty =
            DependencyProperty.RegisterAttached("TargetName", typeof(string), typeof(Timeline), null);

        protected Timeline()
        {
            SpeedRatio = 1.0;
            BeginTime = TimeSpan.Zero;
            Duration = Duration.Automatic;
            RepeatBehavior = new RepeatBehavior(1);
        }

        public TimeSpan? BeginTime { get; set; }

        public Duration Duration { get; set; }

        public bool AutoReverse { get; set; }

        public FillBehavior FillBehavior { get; set; }

        public RepeatBehavior RepeatBehavior { get; set; }

        public double SpeedRatio { get; set; }

        public event EventHandler Completed;
    }

    public sealed class TimelineCollection : PresentationFrameworkCollection<Timeline>
    {
    }

    public sealed class Storyboard : Timeline
    {
        readonly TimelineCollection _children = new TimelineCollection();
        ClockState _state = ClockState.Stopped;

        public TimelineCollection Children
        {
            get { return _children; }
        }

        public static void SetTarget(Timeline timeline, DependencyObject target)
        {
            timeline.SetValue(TargetProperty, target);
        }

        public static DependencyObject GetTarget(Timeline timeline)
        {
            return (DependencyObject)timeline.GetValue(TargetProperty);
        }

        public static void SetTargetProperty(Timeline element, PropertyPath path)
        {
            element.SetValue(TargetPropertyProperty, path);
        }

        public static PropertyPath GetTargetProperty(Timeline element)
        {
            return (PropertyPath)element.GetValue(TargetPropertyProperty);
        }

        public static void SetTargetName(Timeline element, string name)
        {
            element.SetValue(TargetNameProperty, name);
        }

        public static string GetTargetName(Timeline element)
        {
            return (string)element.GetValue(TargetNameProperty);
        }

        public ClockState GetCurrentState()
        {
            return _state;
        }

        public void Begin()
        {
            _state = ClockState.Active;
        }

        public void Stop()
        {
            _state = ClockState.Stopped;
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        public void Seek(TimeSpan offset)
        {
        }

        public void SkipToFill()
        {
            _state = ClockState.Filling;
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
        double Ease(double normalizedTime);
    }

    public abstract class EasingFunctionBase : DependencyObject, IEasingFunction
    {
        public EasingMode EasingMode { get; set; }

        public double Ease(double normalizedTime)
        {
            switch (EasingMode)
            {
                case EasingMode.EaseIn:
                    return EaseInCore(normalizedTime);
                case EasingMode.EaseOut:
                    return 1.0 - EaseInCore(1.0 - normalizedTime);
                default:
                    return normalizedTime < 0.5
                        ? EaseInCore(normalizedTime * 2.0) * 0.5
                        : (1.0 - EaseInCore((1.0 - normalizedTime) * 2.0)) * 0.5 + 0.5;
            }
        }

        protected abstract double EaseInCore(double normalizedTime);
    }

    public class QuinticEase : EasingFunctionBase
    {
        protected override double EaseInCore(double normalizedTime)
        {
            return normalizedTime * normalizedTime * normalizedTime * normalizedTime * normalizedTime;
        }
    }

    public class CircleEase : EasingFunctionBase
    {
        protected override double EaseInCore(double normalizedTime)
        {
            normalizedTime = Math.Max(0.0, Math.Min(1.0, normalizedTime));
            return 1.0 - Math.Sqrt(1.0 - normalizedTime * normalizedTime);
        }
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

    public sealed class KeySpline : DependencyObject
    {
        public KeySpline()
        {
            ControlPoint2 = new Point(1, 1);
        }

        public Point ControlPoint1 { get; set; }

        public Point ControlPoint2 { get; set; }
    }

    public sealed class DoubleAnimation : Timeline
    {
        public double? From { get; set; }

        public double? To { get; set; }

        public double? By { get; set; }

        public IEasingFunction EasingFunction { get; set; }
    }

    public sealed class ColorAnimation : Timeline
    {
        public Color? From { get; set; }

        public Color? To { get; set; }

        public IEasingFunction EasingFunction { get; set; }
    }

    public sealed class PointAnimation : Timeline
    {
        public Point? From { get; set; }

        public Point? To { get; set; }

        public IEasingFunction EasingFunction { get; set; }
    }

    public abstract class DoubleKeyFrame : DependencyObject
    {
        public double Value { get; set; }

        public KeyTime KeyTime { get; set; }
    }

    public sealed class DiscreteDoubleKeyFrame : DoubleKeyFrame
    {
    }

    public sealed class LinearDoubleKeyFrame : DoubleKeyFrame
    {
    }

    public sealed class SplineDoubleKeyFrame : DoubleKeyFrame
    {
        public KeySpline KeySpline { get; set; }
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
    }
}
