// Stand-in for Silverlight 5's XNA audio (Microsoft.Xna.Framework, .Audio). Nothing is heard
// here: a sound effect keeps the wave data it was read from, and an instance keeps its state.
using System.IO;

namespace Microsoft.Xna.Framework
{
    public static class FrameworkDispatcher
    {
        public static void Update()
        {
        }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    public enum SoundState
    {
        Playing,
        Paused,
        Stopped
    }

    public sealed class SoundEffect
    {
        SoundEffect(byte[] data)
        {
            Data = data;
        }

        internal byte[] Data { get; private set; }

        public static SoundEffect FromStream(Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            return new SoundEffect(copy.ToArray());
        }

        public SoundEffectInstance CreateInstance()
        {
            return new SoundEffectInstance();
        }

        public bool Play()
        {
            return true;
        }
    }

    public sealed class SoundEffectInstance
    {
        internal SoundEffectInstance()
        {
            State = SoundState.Stopped;
            Volume = 1;
        }

        public SoundState State { get; private set; }

        public float Volume { get; set; }

        public bool IsLooped { get; set; }

        public void Play()
        {
            State = SoundState.Playing;
        }

        public void Pause()
        {
            State = SoundState.Paused;
        }

        public void Resume()
        {
            State = SoundState.Playing;
        }

        public void Stop()
        {
            State = SoundState.Stopped;
        }
    }
}
