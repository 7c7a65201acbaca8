namespace eBook.Utility
{
    /// <summary>
    /// The major state of DrawBox.
    /// </summary>
    public enum DrawBoxState
    {
        /// <summary>
        /// Open the DrawBox
        /// </summary>
        DrawBoxOpen,
        /// <summary>
        /// Close the DrawBox
        /// </summary>
        DrawBoxClose
        
        
    }
}
