namespace eBook.Utility
{
    /// <summary>
    /// Indaicte the playing status of eBook
    /// </summary>
    public enum PlayState
    {
        /// <summary>
        /// None is the state before any playback has started.
        /// </summary>
        None, Playing, Stopped, Paused
    }
}
