namespace eBook
{
    using System.Collections.Generic;
    using System.Windows.Input;

    /// <summary>
    /// Event data for the event that is the event associated with the a specific touch.
    /// </summary>
    public class TouchReportedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Field backing <see cref="TouchPoints"/>.
        /// </summary>
        private System.Collections.Generic.IEnumerable<System.Windows.Input.TouchPoint> _touchPoints;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TouchReportedEventArgs" /> class.
        /// Sets intial values for <see cref="TouchPoints"/>.
        /// </summary>
        /// <param name="touchPoints">Initial value for <see cref="TouchPoints"/>.</param>
        internal TouchReportedEventArgs(System.Collections.Generic.IEnumerable<System.Windows.Input.TouchPoint> touchPoints)
        {
            // The sequence is stored as passed, with no null check. Because the setter is private,
            // this constructor is the only place the points are set.
            this.TouchPoints = touchPoints;
        }
        
        /// <summary>
        /// Gets a collection of touch points.
        /// </summary>
        public System.Collections.Generic.IEnumerable<System.Windows.Input.TouchPoint> TouchPoints
        {
            get
            {
                return this._touchPoints;
            }
            private set
            {
                this._touchPoints = value;
            }
        }
    }
}
