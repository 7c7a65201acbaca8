/*
 * Plays a zoom-and-fade entrance and exit on one WPF element through two storyboards built once,
 * in the constructor. The constructor stores the element and calls prepareStoryboard, which
 * installs a ScaleTransform on it and aims every animation at it. Popup and Hide then start the
 * matching storyboard, or, with Enable false, just set Visibility directly. Each storyboard's
 * Completed handler clears its playing flag and raises the public completion event, so callers
 * learn when the element has finished appearing or collapsing.
 */
using System;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows;

namespace eBook.Control
{
    public class PopupWindowAnimation
    {
        /// <summary>
        /// Checked by prepareStoryboard and again by Popup and Hide at call time; since it is
        /// already true when the constructor runs, storyboards are built at construction whatever
        /// is assigned here later.
        /// </summary>
        public bool Enable = true;
        /// <summary>
        /// Assigning this after construction builds no storyboards; they exist only when a non-null
        /// element was passed to the constructor.
        /// </summary>
        public UIElement TargetUI = null;
        /// <summary>
        /// Raised with a null sender and empty args once the hide storyboard completes;
        /// PopWindowAnimationComplete works the same way for the pop storyboard.
        /// </summary>
        public EventHandler HideWindowAnimationComplete;
        public EventHandler PopWindowAnimationComplete;
        private Storyboard popStoryboard = null;
        private Storyboard hideStoryboard = null;
        /// <summary>
        /// True from Begin until the matching Completed handler runs; Popup and Hide use these
        /// flags to jump a running storyboard to its end before restarting it.
        /// </summary>
        private bool isPopAnimationPlaying = false;
        private bool isHideAnimationPlaying = false;

        public PopupWindowAnimation(UIElement targetWindow)
        {
            if (targetWindow != null)
            {
                this.TargetUI = targetWindow;
                this.prepareStoryboard();
            }
        }

        /// <summary>
        /// Both storyboards get four children in a fixed order (Visibility, ScaleX, ScaleY,
        /// Opacity), and the Children[n] indexes below rely on that order.
        /// </summary>
        private void prepareStoryboard() {
            if (TargetUI == null) return;
            if (!this.Enable) return;
            #region Prepare popup storyboard
            TransformGroup transformGroup = new TransformGroup();
            ScaleTransform scaleTransform = new ScaleTransform();
            transformGroup.Children.Add(scaleTransform);
            // Scaling about the centre point (0.5, 0.5) makes the element grow and shrink in place
            // rather than from its top-left corner; any RenderTransform already on the element is
            // replaced by this group.
            this.TargetUI.RenderTransformOrigin = new Point(0.5, 0.5);
            // The property paths below reach the scale as TransformGroup.Children[0], so this
            // group must stay the element's RenderTransform with the ScaleTransform as its first
            // child.
            this.TargetUI.RenderTransform = transformGroup;

            popStoryboard = new Storyboard();
            hideStoryboard = new Storyboard();

            ObjectAnimationUsingKeyFrames animation = new ObjectAnimationUsingKeyFrames();
            // Visible is held from 0 to 300 ms so the element stays shown through the entrance;
            // this is also the longest child, so the pop storyboard's Completed fires after 300 ms
            // rather than 200.
            animation.KeyFrames.Add(new DiscreteObjectKeyFrame
            {
                Value = System.Windows.Visibility.Visible,
                KeyTime = new TimeSpan(0)
            });
            animation.KeyFrames.Add(new DiscreteObjectKeyFrame
            {
                Value = System.Windows.Visibility.Visible,
                KeyTime = new TimeSpan(0, 0, 0, 0, 300)
            });
            popStoryboard.Children.Add(animation);
            Storyboard.SetTarget(popStoryboard.Children[0], this.TargetUI);
            Storyboard.SetTargetProperty(popStoryboard.Children[0], new PropertyPath(UIElement.VisibilityProperty));

            DoubleAnimationUsingKeyFrames scaleYAnimation = new DoubleAnimationUsingKeyFrames();
            // An easing function on a key frame shapes the segment that ends at it, so this 0 ms
            // frame just snaps to 0.80 and the 200 ms frame's QuinticEase EaseOut gives a
            // quick-then-slow growth to full size.
            var scaleYStartKeyFrame = new EasingDoubleKeyFrame
            {
                KeyTime = new TimeSpan(0),
                Value = 0.80,
                EasingFunction = new QuinticEase { EasingMode = EasingMode.EaseOut }
            };
            scaleYAnimation.KeyFrames.Add(scaleYStartKeyFrame);
            var scaleYEndKeyFrame = new EasingDoubleKeyFrame
            {
                KeyTime = new TimeSpan(0, 0, 0, 0, 200),
                Value = 1,
                EasingFunction = new QuinticEase { EasingMode = EasingMode.EaseOut }
            };
            scaleYAnimation.KeyFrames.Add(scaleYEndKeyFrame);
            popStoryboard.Children.Add(scaleYAnimation);
            Storyboard.SetTarget(popStoryboard.Children[1], this.TargetUI);
            // Despite the variable name, this path drives ScaleX and the next animation drives
            // ScaleY; both carry the same values, so the element scales uniformly from 80% to
            // 100%.
            Storyboard.SetTargetProperty(popStoryboard.Children[1], new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));

            DoubleAnimationUsingKeyFrames scaleXAnimation = new DoubleAnimationUsingKeyFrames();
            var scaleXStartKeyFrame = new EasingDoubleKeyFrame
            {
                KeyTime = new TimeSpan(0),
                Value = 0.80,
                EasingFunction = new QuinticEase { EasingMode = EasingMode.EaseOut }
            };
            scaleXAnimation.KeyFrames.Add(scaleXStartKeyFrame);
            var scaleXEndKeyFrame = new EasingDoubleKeyFrame
            {
                KeyTime = new TimeSpan(0, 0, 0, 0, 200),
                Value = 1,
                EasingFunction = new QuinticEase { EasingMode = EasingMode.EaseOut }
            };
            scaleXAnimation.KeyFrames.Add(scaleXEndKeyFrame);
            popStoryboard.Children.Add(scaleXAnimation);
            Storyboard.SetTarget(popStoryboard.Children[2], this.TargetUI);
            Storyboard.SetTargetProperty(popStoryboard.Children[2], new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)"));

            // No easing function is set, so opacity rises linearly: at 100 ms it is 0.35 + 0.65 ×
            // 0.5 = 0.675.
            DoubleAnimationUsingKeyFrames transparentAnimation = new DoubleAnimationUsingKeyFrames();

            var transparentStartKeyFrame = new EasingDoubleKeyFrame
            {
                KeyTime = new TimeSpan(0),
                Value = 0.35
            };
            transparentAnimation.KeyFrames.Add(transparentStartKeyFrame);

            var transparentEndKeyFrame = new EasingDoubleKeyFrame
            {
                KeyTime = new TimeSpan(0, 0, 0, 0, 200),
                Value = 1
            };
            transparentAnimation.KeyFrames.Add(transparentEndKeyFrame);
            popStoryboard.Children.Add(transparentAnimation);
            Storyboard.SetTarget(popStoryboard.Children[3], this.TargetUI);
            Storyboard.SetTargetProperty(popStoryboard.Children[3], new PropertyPath(UIElement.OpacityProperty));

            // With the default HoldEnd fill the element keeps Visible, scale 1 and opacity 1 after
            // completion, until another animation replaces them.
            popStoryboard.Completed += new EventHandler(sb_Completed);
            #endregion

            #region Prepare hide storyboard
            // Visible is held for the first 100 ms so the fade can be seen, then the element
            // collapses.
            ObjectAnimationUsingKeyFrames hideControl = new ObjectAnimationUsingKeyFrames();
            hideControl.KeyFrames.Add(new DiscreteObjectKeyFrame
            {
                Value = System.Windows.Visibility.Visible,
                KeyTime = new TimeSpan(0)
            });
            hideControl.KeyFrames.Add(new DiscreteObjectKeyFrame
            {
                Value = System.Windows.Visibility.Collapsed,
                KeyTime = new TimeSpan(0, 0, 0, 0, 100)
            });
            hideStoryboard.Children.Add(hideControl);
            Storyboard.SetTarget(hideStoryboard.Children[0], this.TargetUI);
            Storyboard.SetTargetProperty(hideStoryboard.Children[0], new PropertyPath(UIElement.VisibilityProperty));

            // Shrinks from 1 to 0.9 over 150 ms with CircleEase EaseOut; the collapse at 100 ms
            // comes first, so the last 50 ms are not seen, yet Completed waits the full 150 ms.
            DoubleAnimationUsingKeyFrames hideScaleYAnimation = new DoubleAnimationUsingKeyFrames();
            var hideScaleYEndKeyFrame = new EasingDoubleKeyFrame
            {
                KeyTime = new TimeSpan(0),
                Value = 1,
                EasingFunction = new CircleEase { EasingMode = EasingMode.EaseOut }
            };
            hideScaleYAnimation.KeyFrames.Add(hideScaleYEndKeyFrame);
            var hideScaleYStartKeyFrame = new EasingDoubleKeyFrame
            {
                KeyTime = new TimeSpan(0, 0, 0, 0, 150),
                Value = 0.9,
                EasingFunction = new CircleEase { EasingMode = EasingMode.EaseOut }
            };
            hideScaleYAnimation.KeyFrames.Add(hideScaleYStartKeyFrame);

            hideStoryboard.Children.Add(hideScaleYAnimation);
            Storyboard.SetTarget(hideStoryboard.Children[1], this.TargetUI);
            Storyboard.SetTargetProperty(hideStoryboard.Children[1], new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));

            DoubleAnimationUsingKeyFrames hideScaleXAnimation = new DoubleAnimationUsingKeyFrames();

            var hideScaleXEndKeyFrame = new EasingDoubleKeyFrame
            {
                KeyTime = new TimeSpan(0),
                Value = 1,
                EasingFunction = new CircleEase { EasingMode = EasingMode.EaseOut }
            };
            hideScaleXAnimation.KeyFrames.Add(hideScaleXEndKeyFrame);

            var hideScaleXStartKeyFrame = new EasingDoubleKeyFrame
            {
                KeyTime = new TimeSpan(0, 0, 0, 0, 150),
                Value = 0.9,
                EasingFunction = new CircleEase { EasingMode = EasingMode.EaseOut }
            };
            hideScaleXAnimation.KeyFrames.Add(hideScaleXStartKeyFrame);

            hideStoryboard.Children.Add(hideScaleXAnimation);
            Storyboard.SetTarget(hideStoryboard.Children[2], this.TargetUI);
            Storyboard.SetTargetProperty(hideStoryboard.Children[2], new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)"));

            DoubleAnimationUsingKeyFrames hideTransparentAnimation = new DoubleAnimationUsingKeyFrames();

            var hideTransparentEndKeyFrame = new EasingDoubleKeyFrame
            {
                KeyTime = new TimeSpan(0),
                Value = 1
            };
            hideTransparentAnimation.KeyFrames.Add(hideTransparentEndKeyFrame);

            // Opacity falls linearly from 1 to 0.3 within the same 100 ms that ends in the
            // visibility switch.
            var hideTransparentStartKeyFrame = new EasingDoubleKeyFrame
            {
                KeyTime = new TimeSpan(0, 0, 0, 0, 100),
                Value = 0.3
            };
            hideTransparentAnimation.KeyFrames.Add(hideTransparentStartKeyFrame);

            hideStoryboard.Children.Add(hideTransparentAnimation);
            Storyboard.SetTarget(hideStoryboard.Children[3], this.TargetUI);
            Storyboard.SetTargetProperty(hideStoryboard.Children[3], new PropertyPath(UIElement.OpacityProperty));

            // The held end values (Collapsed, scale 0.9, opacity 0.3) remain until the pop
            // storyboard begins; because both storyboards target the same properties, Begin with
            // the default handoff replaces this storyboard's animations and restarts from 0.80 and
            // 0.35.
            hideStoryboard.Completed += new EventHandler(hideStoryboard_Completed);
            #endregion
        }

        void hideStoryboard_Completed(object sender, EventArgs e)
        {
            isHideAnimationPlaying = false;
            if (this.HideWindowAnimationComplete != null) this.HideWindowAnimationComplete(null, EventArgs.Empty);
        }

        void sb_Completed(object sender, EventArgs e)
        {
            isPopAnimationPlaying = false;
            if (this.PopWindowAnimationComplete != null) this.PopWindowAnimationComplete(null, EventArgs.Empty);
        }

        public void Popup()
        {
            if (this.TargetUI == null) return;

            // With animation off the element is shown at once and no storyboard runs, so
            // PopWindowAnimationComplete is not raised.
            if (!this.Enable)
            {
                this.TargetUI.Visibility = System.Windows.Visibility.Visible;
                return;
            }
            // A second Popup during the 300 ms entrance first jumps the running storyboard to its
            // end values, then Begin restarts it from time 0.
            if (isPopAnimationPlaying)
            {
                popStoryboard.SkipToFill();
                isPopAnimationPlaying = false;
            }
            popStoryboard.Begin();
            isPopAnimationPlaying = true;
        }

        public void Hide()
        {
            if (this.TargetUI == null) return;

            // With animation off the element is collapsed at once and HideWindowAnimationComplete
            // is not raised.
            if (!this.Enable)
            {
                this.TargetUI.Visibility = System.Windows.Visibility.Collapsed;
                return;
            }
            // Mirrors Popup: a repeated Hide restarts the exit from its start;
            // isPopAnimationPlaying is left untouched here.
            if (isHideAnimationPlaying)
            {
                hideStoryboard.SkipToFill();
                isHideAnimationPlaying = false;
            }
            hideStoryboard.Begin();
            isHideAnimationPlaying = true;
        }
    }
}
