/*
 * Names a position as one of four corners or four edges, or None.
 */
namespace eBook.Utility
{
    public enum PositionCorner
    {
        LeftTop, LeftDown, RightTop, RightDown, Left, Right, Top, Bottom, None
    }
}
