namespace eBook.Utility
{
    /// <summary>
    /// Specify the way to layout controls.
    /// </summary>
	public enum LayoutState
	{
        /// <summary>
        /// Proportional the controls.
        /// </summary>
		Proportional,
        /// <summary>
        /// Distort the controls.
        /// </summary>
		Distortion,
        /// <summary>
        /// Show on FullScreen.
        /// </summary>
		FullScreen
	}
}
