/*
 * Adds single-click, delayed single-click and double-click events to any FrameworkElement by
 * listening to its left-button down and up events. A DispatcherTimer running for the delay window
 * after each first release separates one click from two. A press while the timer runs arms the
 * double-click path. A timer tick with no further press turns the click into a delayed single
 * click. Every event fires only if the release lies within 20 pixels of the position recorded at
 * the first press.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Dizzy.DoubleClick
{
    public class DoubleClickExtender
    {
        private System.Windows.FrameworkElement _ctrl;
        /// <summary>
        /// Runs only between a first release and either a second release or the end of the delay
        /// window; IsEnabled is what marks "waiting for a possible second click".
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _timer;
        private System.Windows.Point _lastPosition;
        private MouseButtonEventArgs _lastMouseButtonEventargs;
        /// <summary>
        /// Set by a press inside the delay window, so the next release counts as a double click
        /// instead of a delayed single click.
        /// </summary>
        private bool _canBeDoubleClick = false;
        /// <summary>
        /// Delay window in milliseconds, used as the timer interval.
        /// </summary>
        private int _delay;

        public DoubleClickExtender(System.Windows.FrameworkElement ctrl, int Delay)
        {
            _delay = Delay;
            _ctrl = ctrl;
            _ctrl.MouseLeftButtonDown += new MouseButtonEventHandler(_ctrl_MouseLeftButtonDown);
            _ctrl.MouseLeftButtonUp += new MouseButtonEventHandler(_ctrl_MouseLeftButtonUp);

            _timer = new System.Windows.Threading.DispatcherTimer();
            _timer.Interval = new TimeSpan(0, 0, 0, 0, _delay);
            _timer.Tick += new EventHandler(_timer_Tick);
        }


        /// <summary>
        /// Uses a 400 ms double-click window.
        /// </summary>
        public DoubleClickExtender(System.Windows.FrameworkElement ctrl)
            : this(ctrl, 400)
        {
        }

        public event MyEventHandler SingleClick;

        public event MyEventHandler SingleClickDelayed;

        public event MyEventHandler DoubleClick;

        protected virtual void OnSingleClick(System.Windows.Input.MouseButtonEventArgs e) { if (SingleClick != null) SingleClick(this, e); }
        protected virtual void OnSingleClickDelayed(System.Windows.Input.MouseButtonEventArgs e) { if (SingleClickDelayed != null) SingleClickDelayed(this, e); }
        protected virtual void OnDoubleClick(System.Windows.Input.MouseButtonEventArgs e) { if (DoubleClick != null) DoubleClick(this, e); }

        private void _ctrl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clearing the stored release here is how the timer tick knows a second press has
            // started, so it won't also raise a delayed single click for the first one.
            _lastMouseButtonEventargs = null;
            // Capturing the mouse makes the matching release reach this element even if the
            // pointer has left it.
            _ctrl.CaptureMouse();
            if (!_timer.IsEnabled)
            {
                // Only the first press of a sequence sets the reference point, so a double click
                // is measured against where the first click began.
                _lastPosition = e.GetPosition(null);
            }
            else
            {

                _canBeDoubleClick = true;
            }
        }

        private void _ctrl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _ctrl.ReleaseMouseCapture();
            _lastMouseButtonEventargs = e;
            if (!_timer.IsEnabled)
            {
                _timer.Start();
                // SingleClick fires at once on every first release; SingleClickDelayed or
                // DoubleClick follows later for the same sequence.
                if (CheckPosition(e))
                    OnSingleClick(e);
            }
            else if (_timer.IsEnabled && _canBeDoubleClick)
            {
                _timer.Stop();
                _canBeDoubleClick = false;
                if (CheckPosition(e))
                    OnDoubleClick(e);
            }
            else
            {
                // A release inside the window with no press armed, such as one after the press
                // that began it, is reported as a delayed single click straight away.
                if (CheckPosition(e))
                    OnSingleClickDelayed(e);
            }
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            _timer.Stop();
            // A null here means a press came after the last release and its release has not
            // arrived, so no delayed click is raised.
            if (_lastMouseButtonEventargs != null)
            {
                if (CheckPosition(_lastMouseButtonEventargs))
                    OnSingleClickDelayed(_lastMouseButtonEventargs);
            }
            _canBeDoubleClick = false;
        }

        private bool CheckPosition(MouseButtonEventArgs e)
        {
            System.Windows.Point actualPosition = e.GetPosition(null);
            // Distance is measured in root coordinates; a move of 12 by 16 pixels gives exactly
            // 20, which fails the strict test and suppresses the event.
            return (Distance(_lastPosition, actualPosition) < 20);
        }

        private double Distance(System.Windows.Point pointA, System.Windows.Point pointB)
        {
            double diffX = pointA.X - pointB.X;
            double diffY = pointA.Y - pointB.Y;
            double ret = Math.Sqrt((diffX * diffX) + (diffY * diffY));
            return ret;
        }
    }
}
