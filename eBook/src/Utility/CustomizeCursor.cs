/*
 * Names the cursor kinds for the handwriting tool buttons, from eraser and pen to media and paint.
 */
namespace eBook.Utility
{
    /// <summary>
    /// 手寫工具按鈕
    /// </summary>
    public enum CustomizeCursor
    {
        Default,
        Eraser,
        LargeArrow,
        Pen,
        Hand,
        Text,
        Picture,
        Video,
        Gif,
        Paint
    }
}
