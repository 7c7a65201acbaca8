// Replacement for ImageTools, the image library that the player registers its GIF decoder with
// (ImageTools.IO.Decoders.AddDecoder<ImageTools.IO.Gif.GifDecoder>()). The registered decoders
// turn a GIF stream into its animation frames for GifImageLib.GifImage, whose frames are handed
// to Silverlight as PNG. Decoding and encoding hand on to SixLabors.ImageSharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace ImageTools
{
    /// <summary>A decoded picture: its frames, each the whole picture at one step of the animation.</summary>
    internal sealed class ExtendedImage
    {
        public ExtendedImage()
        {
            Frames = new List<ImageFrame>();
        }

        public List<ImageFrame> Frames { get; private set; }

        public int PixelWidth { get; set; }

        public int PixelHeight { get; set; }

        /// <summary>Decodes the stream with the first registered decoder that knows its header.</summary>
        public void SetSource(Stream stream)
        {
            MemoryStream data = new MemoryStream();
            stream.CopyTo(data);
            byte[] bytes = data.ToArray();
            foreach (ImageTools.IO.IImageDecoder decoder in ImageTools.IO.Decoders.GetAvailableDecoders())
            {
                if (bytes.Length >= decoder.HeaderSize && decoder.IsSupportedFileFormat(bytes))
                {
                    Frames.Clear();
                    data.Position = 0;
                    decoder.Decode(this, data);
                    return;
                }
            }
            throw new NotSupportedException("No registered decoder reads this image.");
        }
    }

    /// <summary>One frame: RGBA bytes, row by row, and how long it stays, in milliseconds.</summary>
    internal sealed class ImageFrame
    {
        public int PixelWidth { get; set; }

        public int PixelHeight { get; set; }

        public byte[] Pixels { get; set; }

        public int DelayTime { get; set; }
    }
}

namespace ImageTools.IO
{
    public interface IImageDecoder
    {
        internal int HeaderSize { get; }

        internal bool IsSupportedFileFormat(byte[] header);

        internal void Decode(ExtendedImage image, Stream stream);
    }

    public static class Decoders
    {
        static readonly List<Type> _decoders = new List<Type>();

        /// <summary>Registers a decoder once; registering it again changes nothing.</summary>
        public static void AddDecoder<TDecoder>() where TDecoder : IImageDecoder, new()
        {
            lock (_decoders)
            {
                if (!_decoders.Contains(typeof(TDecoder)))
                    _decoders.Add(typeof(TDecoder));
            }
        }

        internal static List<IImageDecoder> GetAvailableDecoders()
        {
            List<IImageDecoder> decoders = new List<IImageDecoder>();
            lock (_decoders)
            {
                foreach (Type type in _decoders)
                    decoders.Add((IImageDecoder)Activator.CreateInstance(type));
            }
            return decoders;
        }
    }
}

namespace ImageTools.IO.Gif
{
    public class GifDecoder : ImageTools.IO.IImageDecoder
    {
        int ImageTools.IO.IImageDecoder.HeaderSize
        {
            get { return 6; }
        }

        /// <summary>"GIF87a" or "GIF89a".</summary>
        bool ImageTools.IO.IImageDecoder.IsSupportedFileFormat(byte[] header)
        {
            return header[0] == 'G' && header[1] == 'I' && header[2] == 'F' && header[3] == '8'
                && (header[4] == '7' || header[4] == '9') && header[5] == 'a';
        }

        void ImageTools.IO.IImageDecoder.Decode(ImageTools.ExtendedImage image, Stream stream)
        {
            using (Image<Rgba32> gif = SixLabors.ImageSharp.Image.Load<Rgba32>(stream, new SixLabors.ImageSharp.Formats.Gif.GifDecoder()))
            {
                image.PixelWidth = gif.Width;
                image.PixelHeight = gif.Height;
                foreach (ImageFrame<Rgba32> frame in gif.Frames)
                {
                    Rgba32[] pixels = new Rgba32[frame.Width * frame.Height];
                    frame.CopyPixelDataTo(pixels);
                    image.Frames.Add(new ImageTools.ImageFrame
                    {
                        PixelWidth = frame.Width,
                        PixelHeight = frame.Height,
                        Pixels = MemoryMarshal.AsBytes(pixels.AsSpan()).ToArray(),
                        // GIF counts its delays in hundredths of a second.
                        DelayTime = frame.Metadata.GetGifMetadata().FrameDelay * 10
                    });
                }
            }
        }
    }
}

namespace ImageTools.IO.Png
{
    internal static class PngEncoder
    {
        /// <summary>Writes the frame as a PNG at the stream's position.</summary>
        public static void Encode(ImageTools.ImageFrame frame, Stream stream)
        {
            using (Image<Rgba32> png = SixLabors.ImageSharp.Image.LoadPixelData<Rgba32>(frame.Pixels, frame.PixelWidth, frame.PixelHeight))
            {
                png.Save(stream, new SixLabors.ImageSharp.Formats.Png.PngEncoder());
            }
        }
    }
}
