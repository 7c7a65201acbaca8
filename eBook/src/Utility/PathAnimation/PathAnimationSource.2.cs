/*
 * Enum with three path animation sources: X, Y and Angle.
 */
namespace eBook.Utility.PathAnimation
{
    public enum PathAnimationSource
    {
        X,
        Y,
        Angle
    }
}
