/*
 * Turns two mouse calls that arrive close together into a single Click event. HandleClick is meant
 * to be wired to a mouse-button event. Its first call arms a flag and starts a thread that disarms
 * it after Timeout milliseconds, and a second call before then raises Click and disarms. A lone
 * call therefore raises nothing. Subscriptions to Click and DoubleClick use a lock-free
 * compare-and-swap loop.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace eBook.Buttons
{
    /// <summary>
    /// 滑鼠單雙擊輔助類別
    /// </summary>
    public class MouseClickManager
    {
        /// <summary>
        /// Backing delegate for Click; it is null when there are no subscribers.
        /// </summary>
        private MouseButtonEventHandler clickhandler;
        public event MouseButtonEventHandler Click
        {
            // Read the current list, build a combined copy and swap it in only if the field is
            // still unchanged. If another thread changed the field in between, CompareExchange
            // returns that newer value and the loop retries with it, so no subscription is lost.
            add
            {
                MouseButtonEventHandler handler;
                MouseButtonEventHandler handler2 = this.clickhandler;
                do
                {
                    handler = handler2;
                    MouseButtonEventHandler value2 = (MouseButtonEventHandler)Delegate.Combine(handler, value);
                    handler2 = Interlocked.CompareExchange<MouseButtonEventHandler>(ref this.clickhandler, value2, handler);
                }
                while (handler2 != handler);
            }
            // Same retry loop as add, using Delegate.Remove; removing a handler that was never
            // added leaves the list as it was.
            remove
            {
                MouseButtonEventHandler handler;
                MouseButtonEventHandler handler2 = this.clickhandler;
                do
                {
                    handler = handler2;
                    MouseButtonEventHandler value2 = (MouseButtonEventHandler)Delegate.Remove(handler, value);
                    handler2 = Interlocked.CompareExchange<MouseButtonEventHandler>(ref this.clickhandler, value2, handler);
                }
                while (handler2 != handler);
            }
        }
        /// <summary>
        /// Backing delegate for DoubleClick, kept with the same lock-free add and remove as Click.
        /// </summary>
        private MouseButtonEventHandler doubleClickHandler;
        public event MouseButtonEventHandler DoubleClick
        {
            add
            {
                MouseButtonEventHandler handler;
                MouseButtonEventHandler handler2 = this.doubleClickHandler;
                do
                {
                    handler = handler2;
                    MouseButtonEventHandler value2 = (MouseButtonEventHandler)Delegate.Combine(handler, value);
                    handler2 = Interlocked.CompareExchange<MouseButtonEventHandler>(ref this.doubleClickHandler, value2, handler);
                }
                while (handler2 != handler);
            }
            remove
            {
                MouseButtonEventHandler handler;
                MouseButtonEventHandler handler2 = this.doubleClickHandler;
                do
                {
                    handler = handler2;
                    MouseButtonEventHandler value2 = (MouseButtonEventHandler)Delegate.Remove(handler, value);
                    handler2 = Interlocked.CompareExchange<MouseButtonEventHandler>(ref this.doubleClickHandler, value2, handler);
                }
                while (handler2 != handler);
            }
        }
        /// <summary>
        /// True between an arming call and either the second call or the timeout.
        /// </summary>
        private bool clicked;
        /// <summary>
        /// Event args of the call that armed the flag; they are compared by reference so a timer
        /// can tell whether its own arming is still current.
        /// </summary>
        private object armedBy;
        private bool Clicked
        {
            get { return this.clicked; }
            set { this.clicked = value; }
        }
        private FrameworkElement control;
        public FrameworkElement Control
        {
            get { return this.control; }
            set { this.control = value; }
        }
        /// <summary>
        /// Passed to Thread.Sleep, so it is in milliseconds and must not be negative.
        /// </summary>
        private int timeout;
        public int Timeout
        {
            get { return this.timeout; }
            set { this.timeout = value; }
        }
        /// <summary>
        /// MouseClickManager避免使用系統的Click事件
        /// </summary>
        /// <param name="control">控制項</param>
        /// <param name="timeout">雙擊間隔時間</param>
        public MouseClickManager(FrameworkElement control, int timeout)
        {
            // The manager starts disarmed, so the first HandleClick only arms it.
            this.Clicked = false;
            this.Control = control;
            this.Timeout = timeout;
        }
        /// <summary>
        /// 滑鼠雙擊事件發生時執行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void HandleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.Clicked)
            {
                // Disarming before raising Click means a third call starts a new pair instead of
                // firing again.
                this.Clicked = false;
                this.OnClick(sender, e);
            }
            else
            {
                // armedBy is stored before the flag is set and the thread starts, so the timer can
                // match its own args.
                this.armedBy = e;
                this.Clicked = true;
                // Each arming call starts a new thread that clears the flag after Timeout, which
                // closes the window if no second call comes; a thread of an earlier arming leaves
                // a later one armed.
                ParameterizedThreadStart start1 = new ParameterizedThreadStart(this.ResetThread);
                Thread thread1 = new Thread(start1);
                thread1.Start(e);
            }
        }
        /// <summary>
        /// 指定時間後還沒觸發雙擊則取消
        /// </summary>
        /// <param name="state"></param>
        private void ResetThread(object state)
        {
            // Runs off the UI thread; clicked is a plain bool with no lock, shared with
            // HandleClick. state is the call that armed it.
            Thread.Sleep(this.Timeout);
            // Example: arm with args A, fire and re-arm with args C within Timeout; when A's timer
            // wakes, armedBy is C, so C's window stays open.
            if (this.Clicked && state == this.armedBy)
            {
                this.Clicked = false;
            }
        }
        /// <summary>
        /// 單擊事件(等待時間後)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClick(object sender, MouseButtonEventArgs e)
        {
            // The delegate is copied to a local first, so a handler removed after the null check
            // cannot cause a null call.
            MouseButtonEventHandler handler1 = this.clickhandler;
            if (handler1 != null)
            {
                handler1(sender, e);
            }
        }
        /// <summary>
        /// 雙擊事件(暫未使用)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            MouseButtonEventHandler handler1 = this.doubleClickHandler;
            if (handler1 != null)
            {
                handler1(sender, e);
            }
        }
    }
}
