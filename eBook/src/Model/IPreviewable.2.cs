/*
 * Lets an object be played and stopped and report whether it is playing.
 */
namespace eBook.Model
{
    public interface IPreviewable
    {
        bool IsPlaying { get; }
        void Play();
        void Stop();
    }
}
