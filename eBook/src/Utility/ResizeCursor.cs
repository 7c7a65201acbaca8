/*
 * Resize cursor shapes: two diagonals, horizontal, vertical, or None.
 */
namespace eBook.Utility
{
    public enum ResizeCursor
    {
        SizeNWSE, SizeNESW, SizeWE, SizeNS, None
    }
}
