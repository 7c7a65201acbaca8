/*
 * Adds click detection to a FrameworkElement using its left button down and up events plus a
 * DispatcherTimer that times the double-click window (400 ms by default). A release with the timer
 * idle raises SingleClick at once and opens the window. A press and release inside the window
 * raise DoubleClick and close it. If the window expires after a release with no second press, the
 * timer raises SingleClickDelayed. Every event fires only when the release is under 20 pixels from
 * the stored press position.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Dizzy.DoubleClick
{
    public class DoubleClickExtender
    {

        FrameworkElement _ctrl;
        DispatcherTimer _timer;
        /// <summary>
        /// Pointer position at the press that opened the window; a second press inside the window
        /// leaves it unchanged, so both releases are measured against the first press.
        /// </summary>
        Point _lastPosition;
        /// <summary>
        /// Args of the last release, cleared on each press, so the timer tick can tell whether the
        /// window ended with the button released.
        /// </summary>
        MouseButtonEventArgs _lastMouseButtonEventargs;
        /// <summary>
        /// Set by a press that lands while the timer runs; tells the next release to complete a
        /// double click.
        /// </summary>
        bool _canBeDoubleClick = false;
        int _delay;

        public DoubleClickExtender(FrameworkElement ctrl, int Delay)
        {
            _delay = Delay;
            _ctrl = ctrl;
            _ctrl.MouseLeftButtonDown += new MouseButtonEventHandler(_ctrl_MouseLeftButtonDown);
            _ctrl.MouseLeftButtonUp += new MouseButtonEventHandler(_ctrl_MouseLeftButtonUp);
            _timer = new DispatcherTimer();
            // Delay is in milliseconds, so the default 400 gives a 0.4 second window.
            _timer.Interval = new TimeSpan(0, 0, 0, 0, _delay);
            _timer.Tick += new System.EventHandler(_timer_Tick);
        }
        public DoubleClickExtender(FrameworkElement ctrl)
            : this(ctrl, 400)
        {        }

        public event MyEventHandler SingleClick;
        public event MyEventHandler SingleClickDelayed;
        public event MyEventHandler DoubleClick;

        protected virtual void OnSingleClick(MouseButtonEventArgs e)
        {
            if (SingleClick != null) SingleClick(this, e);
        }
        protected virtual void OnSingleClickDelayed(MouseButtonEventArgs e)
        {
            if (SingleClickDelayed != null) SingleClickDelayed(this, e);
        }
        protected virtual void OnDoubleClick(MouseButtonEventArgs e)
        {
            if (DoubleClick != null) DoubleClick(this, e);
        }

        void _ctrl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _lastMouseButtonEventargs = null;
            // Capturing the mouse makes the matching MouseLeftButtonUp reach this control even if
            // the pointer leaves it.
            _ctrl.CaptureMouse();
            //Do not save position until a double click may be accepted
            if (!_timer.IsEnabled)
            {
                _lastPosition = e.GetPosition(null);
            }
            else
            {
                _canBeDoubleClick = true;
            }
        }
        void _ctrl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _ctrl.ReleaseMouseCapture();
            _lastMouseButtonEventargs = e;
            if (!_timer.IsEnabled)// first click
            {
                // Starting the timer opens the window while SingleClick is still raised right
                // away, so a double click yields SingleClick followed by DoubleClick.
                _timer.Start();
                //check if the pointer is in the same position between ButtonDown and ButtonUp
                if (CheckPosition(e))
                    OnSingleClick(e);
            }
            else if (_timer.IsEnabled && _canBeDoubleClick)//double click
            {
                // Stopping the timer here keeps the tick from also raising SingleClickDelayed for
                // this pair.
                _timer.Stop();
                _canBeDoubleClick = false;
                if (CheckPosition(e))
                    OnDoubleClick(e);
            }
            else //the second click is delayed for some reason
            {
                //consider as another single click

                if (CheckPosition(e))
                    OnSingleClickDelayed(e);
            }
        }

        void _timer_Tick(object sender, System.EventArgs e)
        {
            // The window is one-shot, so the timer stops on its first tick.
            _timer.Stop();


            // Null means a second press arrived without a release yet, so no delayed single click
            // is raised.
            if (_lastMouseButtonEventargs != null)
            {
                if (CheckPosition(_lastMouseButtonEventargs))
                    OnSingleClickDelayed(_lastMouseButtonEventargs);
            }
            //ensure new MouseUp will trigger a click
            _canBeDoubleClick = false;

        }

        // Check if the user didn't move the mouse between MouseDown and MouseUp
        bool CheckPosition(MouseButtonEventArgs e)
        {
            Point position = e.GetPosition(null);
            // Example: press at (100,100) and release at (112,115) gives about 19.2, under 20, so
            // the click counts; a release at (120,100) gives exactly 20 and is ignored.
            return Distance(_lastPosition, position) < 20;
        }

        //return the distance between two points
        double Distance(Point pointA, Point pointB)
        {
            double dX = pointA.X - pointB.X;
            double dY = pointA.Y - pointB.Y;
            return System.Math.Sqrt(dX * dX + dY * dY);
        }

    }
}
