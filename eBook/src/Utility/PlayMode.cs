/*
 * Chooses between two playback modes, Auto and Manual.
 */
namespace eBook.Utility
{
    public enum PlayMode
    {
        Auto,
        Manual
    }
}
