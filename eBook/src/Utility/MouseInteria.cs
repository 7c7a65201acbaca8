using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Input.Manipulations;
using System.Windows.Threading;

namespace eBook.Utility
{
    /// <summary>
    /// Turns a mouse drag on an element into 2D manipulation deltas, and, when EnableInertia is
    /// set, lets the movement coast on after the release, the way a touch fling does on the page.
    /// The deltas are measured in the coordinates of the owner given to the constructor.
    /// </summary>
    public class MouseInteria
    {
        /// <summary>
        /// The same decelerations the page uses for a fling.
        /// </summary>
        private const float Deceleration = 0.00096f;

        /// <summary>
        /// Releases slower than this (squared, in pixels per tick) start no inertia.
        /// </summary>
        private const double MinimumFlickVelocitySquared = 0.036864;

        #region Events

        /// <summary>
        /// Raised on the left button press, with the press's MouseButtonEventArgs.
        /// </summary>
        public event EventHandler OnMouseButtonDown;

        public event MouseButtonEventHandler OnMouseButtonUp;

        /// <summary>
        /// Raised for each movement, during the drag and while inertia runs.
        /// </summary>
        public event EventHandler<Manipulation2DDeltaEventArgs> MouseActionEvent;

        /// <summary>
        /// Raised when the drag ends with the release, before any inertia starts.
        /// </summary>
        public event EventHandler ManipulateActionComplete;

        /// <summary>
        /// Raised when the inertia after a release has come to rest.
        /// </summary>
        public event EventHandler InertiaActionComplete;

        #endregion

        #region Properties

        /// <summary>
        /// When false, the movement stops with the release.
        /// </summary>
        public bool EnableInertia { get; set; }

        #endregion

        private UIElement targetElement;
        private UIElement relativeTo;
        private bool isMouseDown = false;

        private ManipulationProcessor2D manipulationProcessor;
        private InertiaProcessor2D inertiaProcessor;
        private DispatcherTimer inertiaTimer;

        private static long Timestamp { get { return DateTime.UtcNow.Ticks; } }

        private Manipulations2D SupportedManipulations
        {
            get { return Manipulations2D.TranslateX | Manipulations2D.TranslateY; }
        }

        /// <summary>
        /// Listens to the left button and the moves on target; positions are read relative to
        /// relativeTo.
        /// </summary>
        public MouseInteria(UIElement target, UIElement relativeTo)
        {
            this.targetElement = target;
            this.relativeTo = relativeTo;

            manipulationProcessor = new ManipulationProcessor2D(SupportedManipulations);
            manipulationProcessor.Delta += OnManipulationDelta;
            manipulationProcessor.Completed += OnManipulationCompleted;

            inertiaProcessor = new InertiaProcessor2D
            {
                TranslationBehavior = { DesiredDeceleration = Deceleration }
            };
            inertiaProcessor.Delta += OnManipulationDelta;
            inertiaProcessor.Completed += OnInertiaCompleted;

            // Inertia only moves forward when it is processed, so it needs a regular tick.
            inertiaTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(30) };
            inertiaTimer.Tick += OnTimerTick;

            if (targetElement != null)
            {
                targetElement.MouseLeftButtonDown += targetElement_MouseLeftButtonDown;
                targetElement.MouseMove += targetElement_MouseMove;
                targetElement.MouseLeftButtonUp += targetElement_MouseLeftButtonUp;
            }
        }

        #region Mouse

        /// <summary>
        /// A press stops any coasting and starts a new drag at the press point.
        /// </summary>
        public void targetElement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            StopInertia();
            isMouseDown = true;
            if (targetElement != null)
                targetElement.CaptureMouse();

            if (OnMouseButtonDown != null)
                OnMouseButtonDown(sender, e);

            ProcessPosition(e);
        }

        /// <summary>
        /// Moves without the left button pressed are ignored.
        /// </summary>
        public void targetElement_MouseMove(object sender, MouseEventArgs e)
        {
            if (isMouseDown)
                ProcessPosition(e);
        }

        /// <summary>
        /// The release ends the drag; the processor then raises Completed with the release
        /// velocities.
        /// </summary>
        public void targetElement_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (targetElement != null)
                targetElement.ReleaseMouseCapture();

            if (isMouseDown)
            {
                isMouseDown = false;
                manipulationProcessor.CompleteManipulation(Timestamp);
            }

            if (OnMouseButtonUp != null)
                OnMouseButtonUp(sender, e);
        }

        private void ProcessPosition(MouseEventArgs e)
        {
            Point position = e.GetPosition(relativeTo);
            List<Manipulator2D> manipulators = new List<Manipulator2D>();
            manipulators.Add(new Manipulator2D(0, (float)position.X, (float)position.Y));
            manipulationProcessor.ProcessManipulators(Timestamp, manipulators);
        }

        #endregion

        #region Manipulation

        private void OnManipulationDelta(object sender, Manipulation2DDeltaEventArgs e)
        {
            if (MouseActionEvent != null)
                MouseActionEvent(this, e);
        }

        /// <summary>
        /// The drag's end is reported first. Inertia then starts only when it is enabled and the
        /// release was fast enough.
        /// </summary>
        private void OnManipulationCompleted(object sender, Manipulation2DCompletedEventArgs e)
        {
            if (ManipulateActionComplete != null)
                ManipulateActionComplete(this, EventArgs.Empty);

            if (!EnableInertia)
                return;

            double velocityX = e.Velocities.LinearVelocityX;
            double velocityY = e.Velocities.LinearVelocityY;
            if (velocityX * velocityX + velocityY * velocityY <= MinimumFlickVelocitySquared)
                return;

            inertiaProcessor.InitialOriginX = e.OriginX;
            inertiaProcessor.InitialOriginY = e.OriginY;
            inertiaProcessor.TranslationBehavior.InitialVelocityX = (float)velocityX;
            inertiaProcessor.TranslationBehavior.InitialVelocityY = (float)velocityY;
            inertiaTimer.Start();
        }

        private void OnInertiaCompleted(object sender, Manipulation2DCompletedEventArgs e)
        {
            inertiaTimer.Stop();
            if (InertiaActionComplete != null)
                InertiaActionComplete(this, EventArgs.Empty);
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            inertiaProcessor.Process(Timestamp);
        }

        private void StopInertia()
        {
            if (inertiaProcessor.IsRunning)
                inertiaProcessor.Complete(Timestamp);
            inertiaTimer.Stop();
        }

        #endregion
    }
}
