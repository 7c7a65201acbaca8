namespace eBook.Utility
{
    /// <summary>
    /// The state of toolbox.
    /// </summary>
    /// <remarks>
    /// This enumeartion is mainly used in primary user interface.
    /// </remarks>
    public enum ToolBox
    {
        /// <summary>
        /// Open the toolbox.
        /// </summary>
        ToolBoxOpen,
        /// <summary>
        /// Close the toolbox.
        /// </summary>
        ToolBoxClose
    }
}
