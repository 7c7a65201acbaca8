// Stand-in for Silverlight's System.Windows.Media.Animation: storyboards, animations, key frames
// and easing functions as plain objects. Nothing is timed or animated here: Begin, Stop and
// SkipToFill do nothing, and Completed is raised by nobody.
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

        public void Begin()
        {
        }

        public void Stop()
        {
        }

        public void Pause()
        {
        }

        public void SkipToFill()
        {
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
