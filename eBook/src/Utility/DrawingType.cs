namespace eBook.Utility
{
    /// <summary>
    /// Specify a user's drawing tool.
    /// </summary>
	public enum DrawingType
	{
        /// <summary>
        /// The user isn't draw any object.
        /// </summary>
		None,
        /// <summary>
        /// Draw a line.
        /// </summary>
		Line,
        /// <summary>
        /// Draw an arrow.
        /// </summary>
		Arrow,
        /// <summary>
        /// Draw as a brush.
        /// </summary>
		Brush,
        /// <summary>
        /// Draw a rectangle.
        /// </summary>
		Rectangle,
        /// <summary>
        /// Draw an ellipse.
        /// </summary>
		Ellipse,
        /// <summary>
        /// Input a text.
        /// </summary>
		Text,        
        /// <summary>
        /// Insert a thumb on DrawBox.
        /// </summary>
		Thumb,
        /// <summary>
        /// Erase a object on DrawBox.
        /// </summary>
		Erase,
        /// <summary>
        /// Insert an attachment on DrawBox.
        /// </summary>
		Attachment,
        /// <summary>
        /// Insert a media on DrawBox.
        /// </summary>
		Media,
        /// <summary>
        /// Draw a highlighter.
        /// </summary>
		Highlighter,
        /// <summary>
        /// Draw as a Red brush.
        /// </summary>
        RedBrush,
        /// <summary>
        /// Draw as a Blue brush.
        /// </summary>
        BlueBrush,
        /// <summary>
        /// Draw as a Black brush.
        /// </summary>
        BlackBrush,        
        /// <summary>
        /// Paint an object
        /// </summary>
        Paint,
        /// <summary>
        /// Fill a color on an area.
        /// </summary>
        Fill,
        /// <summary>
        /// Capture a Preview.
        /// </summary>
        Capture,

        /// <summary>
        /// The string state of a tool button is the member name, so renaming members here breaks
        /// those matches.
        /// </summary>
        LineNotes
	}
}
