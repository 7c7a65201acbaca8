namespace eBook.Utility
{
    /// <summary>
    /// Control the drawing board status. 
    /// </summary>
    /// <remarks>
    /// This enumeartion is mainly used in primary user interface.
    /// </remarks>
	public enum DrawingBoardState
	{
        /// <summary>
        /// Open the drawing board.
        /// </summary>
		DrawingBoardOpen,
        /// <summary>
        /// Close the drawing board.
        /// </summary>
        DrawingBoardClose
	}
}
