/*
 * Turns a left-button down and up on one element into a click action, but only when the up comes
 * within 200 ms of the down. AddClick attaches both handlers and stores the action, and
 * RemoveClick detaches them.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace eBook.Utility
{
    public class ClickHelper
    {
        private bool mouseDown;
        private DateTime mouseDownTime;
        private int clickTime = 200;
        private Action action;
        private FrameworkElement frameworkElement;

        public ClickHelper(FrameworkElement element)
        {
            this.frameworkElement = element;
        }

        public void AddClick(Action action)
        {
            // Detaching first keeps repeated AddClick calls from subscribing twice; only the
            // latest action is kept.
            this.RemoveClick();
            this.frameworkElement.MouseLeftButtonDown += this.ElementOnMouseLeftButtonDown;
            this.frameworkElement.MouseLeftButtonUp += this.ElementOnMouseLeftButtonUp;
            this.action = action;
        }

        public void RemoveClick()
        {
            this.frameworkElement.MouseLeftButtonDown -= this.ElementOnMouseLeftButtonDown;
            this.frameworkElement.MouseLeftButtonUp -= this.ElementOnMouseLeftButtonUp;
        }

        private void ElementOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // A down at time t followed by an up at t+150 ms fires the action; an up at t+250 ms
            // does not.
            if (this.mouseDown && (DateTime.Now - this.mouseDownTime).TotalMilliseconds <= this.clickTime)
            {
                this.action.Invoke();
                mouseButtonEventArgs.Handled = true;
            }
            // Cleared in every case, so a later up with no new down never fires.
            this.mouseDown = false;
        }

        private void ElementOnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            this.mouseDown = true;
            this.mouseDownTime = DateTime.Now;
            // Marking the down as handled stops it from routing on to parent elements.
            mouseButtonEventArgs.Handled = true;
        }
    }
}
