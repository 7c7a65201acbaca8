namespace eBook
{
    using System.Windows.Input;

    /// <summary>
    /// Touch event data.
    /// </summary>
    public class TouchEventArgs : System.EventArgs
    {
        /// <summary>
        /// Field backing <see cref="TouchPoint"/>.
        /// </summary>
        private System.Windows.Input.TouchPoint _touchPoint;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TouchEventArgs" /> class.
        /// Sets intial values for <see cref="TouchPoint"/>.
        /// </summary>
        /// <param name="touchPoint">Initial value for <see cref="TouchPoint"/>.</param>
        internal TouchEventArgs(System.Windows.Input.TouchPoint touchPoint)
        {
            // The touch point is stored as passed, with no null check. Because the setter is
            // private, this constructor is the only place it is set.
            this.TouchPoint = touchPoint;
        }
        
        /// <summary>
        /// Gets the active touch point that has been raised.
        /// </summary>
        public System.Windows.Input.TouchPoint TouchPoint
        {
            get
            {
                return this._touchPoint;
            }
            private set
            {
                this._touchPoint = value;
            }
        }
    }
}
