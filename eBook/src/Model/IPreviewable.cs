/*
 * Play and Stop contract with a read-only IsPlaying flag for callers to query.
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
