namespace eBook.Model
{
    /// <summary>
    /// Indicate the customize feedback providing way when answering a question incorrectly in interactive slices. 
    /// </summary>
    /// <remarks> 
    /// In this release, only two types of feedback would be provided. A- Send a keyword to server to query the content of feedback. B- Provide a text field to input the feedback. 
    /// </remarks>
    public enum ErrorModeSelector
    {
        /// <summary>
        /// Send a keyword directly.
        /// </summary>
        KeyWord,
        /// <summary>
        /// Provide the URL of page to server.
        /// </summary>
        FileLink,
        /// <summary>
        /// Provide a text field and a character-counter to the author for entering the feedback he want. 
        /// </summary>
        ErrorMessageBySelf,
        /// <summary>
        /// Default and NoErrorMsg are later additions: the built-in feedback, or no feedback
        /// message at all.
        /// </summary>
        Default,
        NoErrorMsg
    }
}
