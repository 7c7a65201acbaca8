/*
 * Turns left-button mouse drags on one WPF element into swipe events. The constructor hooks the
 * element's mouse events and a ManipulationProcessor2D. Each mouse move feeds the current point to
 * the processor as a single manipulator, and releasing the button completes the manipulation. The
 * delta handler records the first direction whose velocity passes a threshold. The completion
 * handler raises SwipeGestureRecognized only when the final velocity still points that way and
 * that direction is enabled in Direction. The recorded direction is reset after each completion,
 * so every drag is judged on its own.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Input.Manipulations;

namespace eBook.Utility
{
    public class SwipeGesture
    {
        /// <summary>
        /// These are compared with the processor's LinearVelocityX and LinearVelocityY. A component
        /// must be beyond ±0.35 to pick a direction during the drag, and beyond it again at
        /// completion for the swipe to count.
        /// </summary>
        private const double SignificantThreshold = 0.35;
        private const double CompleteThreshold = 0.35;

        #region Types

        /// <summary>
        /// Flag values with one bit per direction, so several can be ORed into Direction. UnDefine
        /// marks that no direction has been picked yet.
        /// </summary>
        public enum SwipeDirection : int
            { 
                SwipeDirectionUnDefine = 0,
                SwipeDirectionUp = 1,
                SwipeDirectionDown = 2,
                SwipeDirectionLeft = 4,
                SwipeDirectionRight = 8
            }

        #endregion

        #region Properties

        /// <summary>
        /// Public delegate field, invoked with a SwipEventArgs holding exactly one direction flag,
        /// at most once per drag.
        /// </summary>
        public EventHandler<SwipEventArgs> SwipeGestureRecognized;

        //指定滑动的方向；
        private uint direction;

        //滑动手势数组
        List<Manipulator2D> manipulators;

        private Manipulations2D SupportedManipulations
        {
            get{ return Manipulations2D.TranslateX | Manipulations2D.TranslateY;}
        }

        //定义用于响应的滑动方式；
        public uint Direction
        {
            get { return direction; }
            set
            {
                // Only values up to 15, the OR of all four flags, are stored. Anything else
                // throws, e.g. 12 (Left | Right) is kept and 16 throws.
                if (value <= (uint)(SwipeDirection.SwipeDirectionUp |
                    SwipeDirection.SwipeDirectionDown |
                    SwipeDirection.SwipeDirectionLeft |
                    SwipeDirection.SwipeDirectionRight))
                {
                    direction = value;
                }
                else
                {
                    throw new Exception("Invalid Parameter! value must not exceed 15");
                }
            }
        }

        /// <summary>
        /// Created once in the constructor for translation only and reused for every drag.
        /// </summary>
        ManipulationProcessor2D manipulationProcessor;

        private bool IsMouseDown;
        /// <summary>
        /// Set by the first Delta whose velocity passes SignificantThreshold and cleared at the end
        /// of Completed.
        /// </summary>
        private SwipeDirection FirstSignificantDirection = SwipeDirection.SwipeDirectionUnDefine;

        private UIElement element;
        public UIElement Element
        {
            get => element;
            private set => element = value;
        }

        /// <summary>
        /// Each of the four Shoiuld properties tests one bit of direction. For example, direction
        /// 12 (Left | Right) makes only the Left and Right checks true.
        /// </summary>
        private bool ShoiuldDetectUpDiurection
        {
            get {
                uint d = direction & (uint)SwipeDirection.SwipeDirectionUp;
                if (d == (uint)SwipeDirection.SwipeDirectionUp)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private bool ShoiuldDetectDownDiurection
        {
            get
            {
                uint d = direction & (uint)SwipeDirection.SwipeDirectionDown;
                if (d == (uint)SwipeDirection.SwipeDirectionDown)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private bool ShoiuldDetectLeftDiurection
        {
            get
            {
                uint d = direction & (uint)SwipeDirection.SwipeDirectionLeft;
                if (d == (uint)SwipeDirection.SwipeDirectionLeft)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private bool ShoiuldDetectRightDiurection
        {
            get
            {
                uint d = direction & (uint)SwipeDirection.SwipeDirectionRight;
                if (d == (uint)SwipeDirection.SwipeDirectionRight)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Enables all four directions (value 15) by default. The element's events are subscribed
        /// here, so element must not be null.
        /// </summary>
        public SwipeGesture(UIElement element)
        {
            this.direction = (uint)(SwipeDirection.SwipeDirectionLeft |
                        SwipeDirection.SwipeDirectionRight |
                        SwipeDirection.SwipeDirectionUp |
                        SwipeDirection.SwipeDirectionDown);
            Element = element;

            Element.MouseLeftButtonDown += Element_MouseLeftButtonDown;
            Element.MouseMove += Element_MouseMove;
            Element.MouseLeftButtonUp += Element_MouseLeftButtonUp;
            manipulationProcessor = new ManipulationProcessor2D(SupportedManipulations);
            manipulationProcessor.Started += manipulationProcessor_Started;
            manipulationProcessor.Delta += manipulationProcessor_Delta;
            manipulationProcessor.Completed += manipulationProcessor_Completed;
        }

        /// <summary>
        /// Capturing the mouse keeps MouseMove and MouseLeftButtonUp coming to the element even
        /// when the pointer leaves it. Marking the event handled stops it bubbling to parent
        /// elements. No point is sent to the processor here, so the manipulation begins with the
        /// first move.
        /// </summary>
        void Element_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (sender as UIElement).CaptureMouse();
            e.Handled = true;
            IsMouseDown = true;
            manipulators = new List<Manipulator2D>();
        }

        /// <summary>
        /// Moves are ignored unless the button went down on the element. The list is cleared before
        /// each add, so the processor always sees one manipulator with id 0 at the current
        /// position, timestamped in DateTime ticks.
        /// </summary>
        void Element_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsMouseDown)
            {
                Manipulator2D m = new Manipulator2D(0, (float)e.GetPosition(this.Element).X,
                    (float)e.GetPosition(this.Element).Y);
                manipulators.Clear();
                manipulators.Add(m);
                manipulationProcessor.ProcessManipulators(DateTime.UtcNow.Ticks, manipulators);
            }
        }

        /// <summary>
        /// Completing on the same tick clock lets the processor work out final velocities and raise
        /// Completed, where the swipe is decided.
        /// </summary>
        void Element_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (sender as UIElement).ReleaseMouseCapture();
            e.Handled = true;
            IsMouseDown = false;
            manipulationProcessor.CompleteManipulation(DateTime.UtcNow.Ticks);
        }

        void manipulationProcessor_Started(object sender, Manipulation2DStartedEventArgs e)
        {
            
        }

        /// <summary>
        /// Only the first significant Delta counts, and later deltas leave the choice alone.
        /// Horizontal is tested before vertical, so a drag with X velocity -0.5 and Y velocity 0.6
        /// is recorded as Left.
        /// </summary>
        void manipulationProcessor_Delta(object sender, Manipulation2DDeltaEventArgs e)
        {
            if (FirstSignificantDirection == SwipeDirection.SwipeDirectionUnDefine)
            {
                if (e.Velocities.LinearVelocityX < -SignificantThreshold)
                {
                    FirstSignificantDirection = SwipeDirection.SwipeDirectionLeft;
                }
                else if (e.Velocities.LinearVelocityX > SignificantThreshold)
                {
                    FirstSignificantDirection = SwipeDirection.SwipeDirectionRight;
                }
                else if (e.Velocities.LinearVelocityY < -SignificantThreshold)
                {
                    FirstSignificantDirection = SwipeDirection.SwipeDirectionUp;
                }
                else if (e.Velocities.LinearVelocityY > SignificantThreshold)
                {
                    FirstSignificantDirection = SwipeDirection.SwipeDirectionDown;
                }
            }
        }


        /// <summary>
        /// A swipe is recognized only if three things hold: its direction is enabled, the final
        /// velocity on that axis is past CompleteThreshold with the same sign, and it matches the
        /// first significant direction. For example, a drag that started Left but ends with X
        /// velocity +0.4 fires nothing. FirstSignificantDirection holds one value, so at most one
        /// branch can match.
        /// </summary>
        void manipulationProcessor_Completed(object sender, Manipulation2DCompletedEventArgs e)
        {
            if (ShoiuldDetectLeftDiurection &&
                e.Velocities.LinearVelocityX < -CompleteThreshold && FirstSignificantDirection == SwipeDirection.SwipeDirectionLeft)
            {
                System.Diagnostics.Debug.WriteLine("Left");
                if (SwipeGestureRecognized != null)
                {
                    SwipeGestureRecognized(this, new SwipEventArgs(SwipeDirection.SwipeDirectionLeft));
                }
            }
            else if (ShoiuldDetectRightDiurection &&
                        e.Velocities.LinearVelocityX > CompleteThreshold && FirstSignificantDirection == SwipeDirection.SwipeDirectionRight)
            {
                System.Diagnostics.Debug.WriteLine("Right");
                if (SwipeGestureRecognized != null)
                {
                    SwipeGestureRecognized(this, new SwipEventArgs(SwipeDirection.SwipeDirectionRight));
                }
            }
            else if (ShoiuldDetectUpDiurection &&
                        e.Velocities.LinearVelocityY < -CompleteThreshold && FirstSignificantDirection == SwipeDirection.SwipeDirectionUp)
            {
                System.Diagnostics.Debug.WriteLine("Up");
                if (SwipeGestureRecognized != null)
                {
                    SwipeGestureRecognized(this, new SwipEventArgs(SwipeDirection.SwipeDirectionUp));
                }

            }
            else if (ShoiuldDetectDownDiurection &&
                        e.Velocities.LinearVelocityY > CompleteThreshold && FirstSignificantDirection == SwipeDirection.SwipeDirectionDown)
            {
                System.Diagnostics.Debug.WriteLine("Down");
                if (SwipeGestureRecognized != null)
                {
                    SwipeGestureRecognized(this, new SwipEventArgs(SwipeDirection.SwipeDirectionDown));
                }
            }
            // Reset even when nothing fired, so the next drag picks its direction afresh.
            FirstSignificantDirection = SwipeDirection.SwipeDirectionUnDefine;
        }

        #endregion

    }


    /// <summary>
    /// Carries the single direction that Completed recognized. The value is fixed at construction
    /// because the setter is private.
    /// </summary>
    public class SwipEventArgs : EventArgs
    {

        #region Properties
        
        private SwipeGesture.SwipeDirection direction;
        public SwipeGesture.SwipeDirection SwipeDirection
        {
            get => direction;
            private set => direction = value;
        }

        #endregion

        #region Methods

        public SwipEventArgs(SwipeGesture.SwipeDirection direction)
        {
            SwipeDirection = direction;
        }

        #endregion

    }
}
