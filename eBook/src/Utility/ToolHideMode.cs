namespace eBook.Utility
{
    /// <summary>
    /// Responsible for indicating that displaying or hideing the draw tool of DrawBox
    /// </summary>
	public enum ToolHideMode
	{
        /// <summary>
        /// Hide the tool.
        /// </summary>
		Hide,
        /// <summary>
        /// Show the tool.
        /// </summary>
		Show
	}
}
