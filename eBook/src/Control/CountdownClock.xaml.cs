/*
 * A draggable clock control that counts down to zero or up from zero once a second and shows the
 * time in its text block. Show looks through the shared canvas at
 * Model.PlayFunction.CalvaVo.CanvasBase: any CountdownClock already there is reset, and otherwise
 * this instance is added to it. SetCountdownSecond sets the starting value and (re)starts a single
 * DispatcherTimer whose tick adds or subtracts one second. Close removes the clocks from that
 * canvas and stops their timers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using static eBook.Model.PlayFunction;
using eBook.Utility;

namespace eBook.Control
{
    /// <summary>
    /// CountdownClock.xaml 的互動邏輯
    /// </summary>
    public partial class CountdownClock : UserControl
    {
        private TimeSpan _countdownTimeSpan;

        public TimeSpan CountdownTimeSpan
        {
            get { return _countdownTimeSpan; }
            // Each assignment also refreshes tbTime in the "c" format, so 90 seconds displays as
            // 00:01:30.
            set
            {
                _countdownTimeSpan = value;
                tbTime.Text = _countdownTimeSpan.ToString("c");
            }
        }

        private bool _isDesc;

        public bool IsDesc
        {
            get { return _isDesc; }
            set { _isDesc = value; }
        }

        public CountdownClock()
        {
            InitializeComponent();
        }

        DispatcherTimer dispatcherTimer;
        private bool _isStarted = false;

        /// <summary>
        /// A countdown starts at the given seconds and a count-up starts at zero. The fractional
        /// part is dropped by the int cast, so 90.7 becomes 00:01:30.
        /// </summary>
        public void SetCountdownSecond(double seconds, bool isDesc)
        {
            CountdownTimeSpan = isDesc
                ? new TimeSpan(0, 0, (int) seconds)
                : new TimeSpan(0, 0, 0);
            if (_isStarted)
            {
                CountdownTimeSpan = new TimeSpan(0, 0, (int)seconds);
            }
            IsDesc = isDesc;

            if (dispatcherTimer == null)
            {
                dispatcherTimer = new DispatcherTimer();

            }
            else
            {
                // The handler is detached before being attached again below, so repeated calls
                // never leave two handlers firing on each tick.
                dispatcherTimer.Tick -= DispatcherTimerOnTick;
                dispatcherTimer.Stop();
            }
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimer.Tick += DispatcherTimerOnTick;
            dispatcherTimer.Start();

            _isStarted = true;
        }

        private void DispatcherTimerOnTick(object sender, EventArgs eventArgs)
        {
            // Counting up has no stop condition and keeps adding seconds until the timer is
            // stopped elsewhere.
            if (IsDesc)
            {
                CountdownTimeSpan = CountdownTimeSpan.Subtract(new TimeSpan(0, 0, 1));
                // Counting down ends at zero; the next SetCountdownSecond starts the timer again.
                if (CountdownTimeSpan <= TimeSpan.Zero)
                    dispatcherTimer.Stop();
            }
            else
            {
                CountdownTimeSpan = CountdownTimeSpan.Add(new TimeSpan(0, 0, 1));
            }
        }

        public void Show(double seconds, bool isDesc)
        {
            // Only one clock is meant to live on the canvas: an existing one is reused and reset,
            // and this instance is added only when none is found.
            var hasClock = false;
            for (int i = 0; i < Model.PlayFunction.CalvaVo.CanvasBase.Children.Count; i++)
            {
                var item = Model.PlayFunction.CalvaVo.CanvasBase.Children[i];

                if (item is CountdownClock)
                {
                    hasClock = true;
                    var clock = (CountdownClock)item;
                    clock.SetCountdownSecond(seconds, isDesc);
                }
            }

            if (!hasClock)
            {
                Model.PlayFunction.CalvaVo.CanvasBase.Children.Add(this);
                SetCountdownSecond(seconds, isDesc);
                Canvas.SetLeft(this, 100);
                Canvas.SetTop(this, 100);
                // Dragging LeftImage moves the whole clock.
                ViewUtility.Instance.BindMove(LeftImage, this);
            }
        }

        public void Close()
        {
            // Every CountdownClock child of the shared canvas is removed, not just this instance.
            for (int i = 0; i < Model.PlayFunction.CalvaVo.CanvasBase.Children.Count; i++)
            {
                var item = Model.PlayFunction.CalvaVo.CanvasBase.Children[i];

                if (item is CountdownClock)
                {
                    Model.PlayFunction.CalvaVo.CanvasBase.Children.RemoveAt(i);
                    ((CountdownClock) item).dispatcherTimer.Stop();
                }
            }
        }
    }
}
