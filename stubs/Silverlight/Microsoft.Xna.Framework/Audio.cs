// Stand-in for Silverlight 5's XNA audio (Microsoft.Xna.Framework.Audio; the files also name
// Microsoft.Xna.Framework in a using, which an internal marker makes exist). Nothing is heard
// here: a sound effect keeps the wave data it was read from, and an instance whether it plays.
using System.IO;

namespace Microsoft.Xna.Framework
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.Xna.Framework.Audio
{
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
    }

    public sealed class SoundEffectInstance
    {
        internal SoundEffectInstance()
        {
        }

        internal bool IsPlaying { get; private set; }

        public void Play()
        {
            IsPlaying = true;
        }

        public void Stop()
        {
            IsPlaying = false;
        }
    }
}
