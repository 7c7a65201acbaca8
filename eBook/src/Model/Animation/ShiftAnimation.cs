/*
 * Animates a TranslateTransform from one point to another along both axes with a quintic ease-out.
 * SetShiftAction stores the start and end points and builds the storyboard. Play then scales the
 * storyboard's speed by the distance, so every move runs at the same pace. Calling SetShiftAction
 * before Play is required, because Play reads the stored points and the storyboard built from
 * them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace eBook.Model.Animation
{
    public class ShiftAnimation : AnimationBase
    {
        Point startvalue;
        Point endvalue;

        /// <summary>
        /// Key-frame duration in milliseconds before any speed scaling.
        /// </summary>
        int basicMotionInterval = 100;
        /// <summary>
        /// Reference distance that plays at normal speed over basicMotionInterval.
        /// </summary>
        double basicMotionMesurement = 400;

        /// <summary>
        /// Any target that is not exactly a TranslateTransform leaves TargetObject null, which
        /// makes every later method return early.
        /// </summary>
        public ShiftAnimation(object targetWindow) : base(targetWindow)
        {
            if (targetWindow.GetType() != typeof(TranslateTransform))
                TargetObject = null;
        }

        /// <summary>
        /// Builds two parallel key-frame animations, X first and then Y. Each runs from the start
        /// to the end value over basicMotionInterval.
        /// </summary>
        public override void prepareStoryboard()
        {
            if ( TargetObject == null )
                return;

            TranslateTransform t = TargetObject as TranslateTransform;
            if (t == null)
                return;

            base.prepareStoryboard();
            //create shift storyboard

            var quinticEaseOut = new QuinticEase() { EasingMode = EasingMode.EaseOut };

            // The start frame sits at time zero, so the transform jumps to the start value as soon
            // as playback begins.
            var doubleAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
            var easingDoubletleKeyFrame = new EasingDoubleKeyFrame() { KeyTime = new TimeSpan(0), Value = startvalue.X };
            easingDoubletleKeyFrame.EasingFunction = quinticEaseOut;
            doubleAnimationUsingKeyFrames.KeyFrames.Add(easingDoubletleKeyFrame);

            easingDoubletleKeyFrame = new EasingDoubleKeyFrame() { KeyTime = new TimeSpan(0, 0, 0, 0, basicMotionInterval), Value = endvalue.X };
            easingDoubletleKeyFrame.EasingFunction = quinticEaseOut;
            doubleAnimationUsingKeyFrames.KeyFrames.Add(easingDoubletleKeyFrame);

            //add animation to storyboard
            Storyboard.Children.Add(doubleAnimationUsingKeyFrames);

            //move window
            Storyboard.SetTarget(Storyboard.Children[0], t);
            // X is addressed as child 0 and Y as child 1, so these must be the first two children
            // added.
            Storyboard.SetTargetProperty(Storyboard.Children[0], new PropertyPath(TranslateTransform.XProperty));

            //create shift storyboard

            doubleAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
            easingDoubletleKeyFrame = new EasingDoubleKeyFrame() { KeyTime = new TimeSpan(0), Value = startvalue.Y };
            easingDoubletleKeyFrame.EasingFunction = quinticEaseOut;
            doubleAnimationUsingKeyFrames.KeyFrames.Add(easingDoubletleKeyFrame);

            easingDoubletleKeyFrame = new EasingDoubleKeyFrame() { KeyTime = new TimeSpan(0, 0, 0, 0, basicMotionInterval), Value = endvalue.Y };
            easingDoubletleKeyFrame.EasingFunction = quinticEaseOut;
            doubleAnimationUsingKeyFrames.KeyFrames.Add(easingDoubletleKeyFrame);

            //add animation to storyboard
            Storyboard.Children.Add(doubleAnimationUsingKeyFrames);

            //move window
            Storyboard.SetTarget(Storyboard.Children[1], t);
            Storyboard.SetTargetProperty(Storyboard.Children[1], new PropertyPath(TranslateTransform.YProperty));
        }

        /// <summary>
        /// Stores both points and rebuilds the storyboard. Play uses these same points to work out
        /// the speed.
        /// </summary>
        public void SetShiftAction(Point fromv, Point targetv)
        {
            if ( TargetObject == null )
                return;

            TranslateTransform t = TargetObject as TranslateTransform;
            if (t == null)
                return;

            startvalue = fromv;
            endvalue = targetv;
            prepareStoryboard();
        }

        /// <summary>
        /// Starts from the transform's current offset. For example, with the transform at (10, 20)
        /// and a target of (110, 20), the move covers 100 units along X.
        /// </summary>
        public void SetShiftAction(Point targetv)
        {
            if (TargetObject == null)
                return;

            TranslateTransform t = TargetObject as TranslateTransform;
            if (t == null)
                return;

            SetShiftAction(new Point(t.X, t.Y), targetv);
        }

        /// <summary>
        /// Sets SpeedRatio to 400 / distance, which keeps the pace at 400 units per 100 ms. A
        /// distance of 200 gives a ratio of 2 and a 50 ms move, while 800 gives 0.5 and 200 ms. A
        /// zero distance, including when no points were ever set, keeps a ratio of 1 to avoid
        /// dividing by zero.
        /// </summary>
        public override void Play()
        {
            double distance = Math.Sqrt(Math.Pow(endvalue.X - startvalue.X, 2) + Math.Pow(endvalue.Y - startvalue.Y, 2));

            if (distance == 0)
                Storyboard.SpeedRatio = 1;
            else 
                Storyboard.SpeedRatio = basicMotionMesurement / distance;

            base.Play();
        }
    }
}
