/*
 * A short-lived message overlay on CalvaVo.CanvasBase. Show sets the text, preferring a localized
 * resource whose key equals the given string. It adds the control to the canvas if it is not
 * already there and starts a two-second DispatcherTimer, whose tick removes the overlay. Each size
 * change recentres the control on the canvas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Resources;
using System.Windows.Threading;
using static eBook.Model.PlayFunction;

namespace eBook.Control
{
    public partial class PopupMessage : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Create an instance of <see cref="PopupMessage"/>
        /// </summary>
        public PopupMessage()
        {
            InitializeComponent();
            // Recentres whenever the measured size changes, for example when new text makes the
            // message wider.
            this.SizeChanged += OnSizeChanged;
        }

        /// <summary>
        /// Center message for each size change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="sizeChangedEventArgs"></param>
        private void OnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            // Get centor screen x and center control x
            Utility.ViewUtility.SetCenter(Model.PlayFunction.CalvaVo.CanvasBase, this);
        }

        /// <summary>
        /// Message content
        /// </summary>
        public object Message
        {
            get { return lbMessage.Content; }
            set { lbMessage.Content = value; }
        }

        public void Show(string messsage)
        {
            // Get resource message from text
            if (!string.IsNullOrEmpty(messsage))
            {
                ResourceManager _rm = eBook.Resources.Localization.ResourceManager;
                // If the resource manager returns a non-empty string for this key, that string is
                // shown; otherwise the text itself is shown. A null or empty message keeps the
                // previous content.
                lbMessage.Content = !string.IsNullOrEmpty(_rm.GetString(messsage)) ? _rm.GetString(messsage) : messsage;
            }
            // Show message
            if (!Model.PlayFunction.CalvaVo.CanvasBase.Children.Contains(this))
            {
                Model.PlayFunction.CalvaVo.CanvasBase.Children.Add(this);
            }

            // Clear message
            timer.Interval = new TimeSpan(0, 0, 2);
            // Each call to Show subscribes TimerOnTick once, and each tick unsubscribes one of
            // those subscriptions.
            timer.Tick +=new EventHandler(TimerOnTick);
            timer.Start();
        }

        /// <summary>
        /// A single timer per instance, shared by every call to Show.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer();

        private void TimerOnTick(object sender, EventArgs eventArgs)
        {
            // Removes the overlay two seconds after Show.
            Model.PlayFunction.CalvaVo.CanvasBase.Children.Remove(this);
            timer.Tick -= TimerOnTick;
        }

    }
}
