namespace eBook.Utility
{
    /// <summary>
    /// Specify the way to start eBook
    /// </summary>
	public enum LaunchFrom
	{
        /// <summary>
        /// Start the eBook from a local directory.
        /// </summary>
		LocalFile,
        /// <summary>
        /// Start the eBook from a URL.
        /// </summary>
		Platform
	}

    /// <summary>
    /// Launch mode that selects normal, learning or operating behaviour.
    /// </summary>
    public enum LaunchMode
    {
        Normal,
        Learning,
        Operating
    }
}
