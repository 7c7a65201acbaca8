/*
 * Four playback states; None is 0, the default for an unset field.
 */
namespace eBook.Utility
{
    public enum PlayState
    {
        None,
        Playing,
        Stopped,
        Paused
    }
}
