/*
 * Turns a quick pair of clicks into one Click event. HandleClick, which has the shape of a
 * MouseButtonEventHandler, arms on its first call and raises Click only when the next call arrives
 * while still armed. Each arming call starts a thread that sleeps Timeout milliseconds and then
 * disarms, unless a later click has re-armed with different event args. Clicked and _armedBy are
 * shared by the caller and these threads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Threading;

namespace eBook.Buttons
{
    public class MouseClickManager
    {
        public event MouseButtonEventHandler Click;
        public event MouseButtonEventHandler DoubleClick;
        private Boolean _clicked;
        /// <summary>
        /// Holds the args of the arming click. ResetThread compares against them by reference, so a
        /// stale timer leaves a newer arming alone.
        /// </summary>
        private Object _armedBy;
        private FrameworkElement _control;
        private int _timeout;
        private Boolean Clicked
        {
            get { return _clicked; }
            set { _clicked = value; }
        }
        public FrameworkElement Control
        {
            get { return _control;  }
            set { _control = value; }
        }
        public int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        public MouseClickManager(FrameworkElement control, Int32 timeout)
        {
            Clicked = false;
            Control = control;
            Timeout = timeout;
        }

        /// <summary>
        /// Example with Timeout 300: clicks at 0 and 200 ms raise Click, but for clicks at 0 and
        /// 400 ms the second click arms again instead.
        /// </summary>
        public void HandleClick(Object sender, MouseButtonEventArgs e)
        {
            if (Clicked)
            {
                Clicked = false;
                OnClick(sender, e);
            }
            else
            {
                _armedBy = e;
                Clicked = true;
                // One thread is started per arming click, so each first click costs a sleeping
                // thread for Timeout milliseconds; it disarms only if no later click armed again.
                Thread t = new Thread(new ParameterizedThreadStart(ResetThread));
                t.Start(e);
            }
        }

        private void ResetThread(Object state)
        {
            Thread.Sleep(Timeout);
            if (Clicked && state == _armedBy)
            {
                Clicked = false;
            }
        }

        private void OnClick(Object sender, MouseButtonEventArgs e)
        {
            MouseButtonEventHandler handler = Click;
            if (handler != null)
                handler(sender, e);
        }

        private void OnDoubleClick(Object sender, MouseButtonEventArgs e)
        {
            MouseButtonEventHandler handler = DoubleClick;
            if (handler != null)
                handler(sender, e);
        }
    }
}
