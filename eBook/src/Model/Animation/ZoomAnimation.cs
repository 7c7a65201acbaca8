/*
 * Animates a Slider's Value from a start value to an end value over 300 ms with a quintic
 * ease-out. AnimationBase owns a Storyboard tied to a target object and exposes Play, SkipToEnd
 * and a completion event. ZoomAnimation overrides prepareStoryboard to fill that Storyboard with a
 * single key-frame animation. SetZoomRange clamps its bounds and rebuilds the Storyboard, so it
 * must run before Play for new values to take effect.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace eBook.Model.Animation
{
    /// <summary>
    /// The constructor calls the virtual prepareStoryboard, so a subclass override runs before the
    /// subclass constructor body.
    /// </summary>
    public abstract class AnimationBase
    {
        /// <summary>
        /// Raised from the storyboard's Completed event with this instance as the sender.
        /// </summary>
        public EventHandler AnimationComplete;
        /// <summary>
        /// When false, Play jumps straight to the final values instead of animating.
        /// </summary>
        public bool Enable = true;

        protected object TargetObject = null;
        protected Storyboard Storyboard = null;

        protected bool isAnimationPlaying = false;

        /// <summary>
        /// A null target leaves Storyboard null, so Play later returns without doing anything.
        /// </summary>
        public AnimationBase(object targetWindow)
        {
            if (targetWindow != null)
            {
                TargetObject = targetWindow;
                prepareStoryboard();
            }
        }

        /// <summary>
        /// animation跳到结束
        /// </summary>
        public virtual void SkipToEnd()
        {
            // SkipToFill moves the storyboard to its final values; it is only called when the
            // instance is flagged as playing.
            if (isAnimationPlaying)
            {
                Storyboard.SkipToFill();
                isAnimationPlaying = false;
            }
        }

        public virtual void prepareStoryboard()
        {
            // The handler is detached from the old storyboard so that it can no longer raise
            // AnimationComplete after a rebuild.
            if (Storyboard != null)
            {
                Storyboard.Completed -= Storyboard_Completed;
                Storyboard = null;
            }

            if (TargetObject == null) return;

            Storyboard = new Storyboard();
            Storyboard.Completed += Storyboard_Completed;
        }

        void Storyboard_Completed(object sender, System.EventArgs e)
        {
            isAnimationPlaying = true;
            if (AnimationComplete != null) AnimationComplete(this, System.EventArgs.Empty);
        }

        public virtual void Play()
        {
            if (Storyboard == null) return;
            if (TargetObject == null) return;

            if (!Enable)
            {
                Storyboard.SkipToFill();
                isAnimationPlaying = false;
                return;
            }

            // A running storyboard is finished first, then Begin starts it again from the
            // beginning.
            if (isAnimationPlaying)
            {
                Storyboard.SkipToFill();
                isAnimationPlaying = false;
            }
            
            isAnimationPlaying = true;
            Storyboard.Begin();
        }
    }

    public class ZoomAnimation : AnimationBase
    {
        public double EndValue
        {
            get 
            {
                return endvalue;
            }
        }
        private double startvalue = 1;
        private double endvalue = 1;

        public ZoomAnimation(UIElement targetWindow)
            : base(targetWindow)
        {
            // This is an exact type check, so a subclass of Slider is rejected too; TargetObject
            // is cleared after the base constructor has already run, and the null checks then turn
            // the later calls into no-ops.
            if (targetWindow.GetType() != typeof(Slider)) TargetObject = null;
        }

        public override void prepareStoryboard()
        {
            // Without a Slider target the override returns before calling base, so no Storyboard
            // is created.
            Slider Slider = TargetObject as Slider;
            if (Slider == null) return;

            base.prepareStoryboard();

            DoubleAnimationUsingKeyFrames dauk = new DoubleAnimationUsingKeyFrames();

            // Start frame at time zero; the end frame below sits at 300 ms. For example,
            // startvalue 1 and endvalue 2 take Value from 1 to 2 over 300 ms.
            EasingDoubleKeyFrame startFrame = new EasingDoubleKeyFrame
            {
                KeyTime = new System.TimeSpan(0),
                Value = startvalue,
                EasingFunction = new QuinticEase { EasingMode = EasingMode.EaseOut },
            };
            dauk.KeyFrames.Add(startFrame);


            EasingDoubleKeyFrame endFrame = new EasingDoubleKeyFrame
            {
                KeyTime = new System.TimeSpan(0, 0, 0, 0, 300),
                Value = endvalue,
                EasingFunction = new QuinticEase { EasingMode = EasingMode.EaseOut },
            };
            dauk.KeyFrames.Add(endFrame);

            Storyboard.Children.Add(dauk);

            // Children[0] is always dauk, because base.prepareStoryboard has just created an empty
            // Storyboard.
            Storyboard.SetTarget(Storyboard.Children[0], Slider);
            // Value is declared on RangeBase, the base class of Slider, hence the qualified
            // property path.
            Storyboard.SetTargetProperty(Storyboard.Children[0], new PropertyPath("(RangeBase.Value)"));
        }

        /// <summary>
        /// Sets Value at once, with no animation and no clamping, and leaves the stored start and
        /// end values unchanged.
        /// </summary>
        public void SetZoomRangeDirectly(double targetvalue)
        {
            if (TargetObject == null) return;

            Slider Slider = TargetObject as Slider;

            Slider.Value = targetvalue;
        }

        public void SetZoomRange(double startv, double endv)
        {
            if (TargetObject == null) return;

            Slider Slider = TargetObject as Slider;
            if (Slider == null) return;

            // The start is clamped only against Minimum and the end only against Maximum. With a
            // range of 0.5 to 4, SetZoomRange(0.2, 5) animates from 0.5 to 4.
            if (startv < Slider.Minimum) startvalue = Slider.Minimum; else startvalue = startv;

            if (endv > Slider.Maximum) endvalue = Slider.Maximum; else endvalue = endv;

            // The key frames copy the values when they are built, so the storyboard is rebuilt to
            // use the new ones.
            prepareStoryboard();
        }

        /// <summary>
        /// Uses the slider's current Value as the start, so the zoom continues from where it is
        /// now.
        /// </summary>
        public void SetZoomRange(double endv)
        {
            if (TargetObject == null) return;

            Slider Slider = TargetObject as Slider;
            if (Slider == null) return;

            SetZoomRange(Slider.Value, endv);
        }
    }
}
