// Replacement for FluxJpeg.Core (FJ.Core), the JPEG encoder that the player uses to turn a
// captured page into JPEG bytes: an image is given as one byte plane per colour channel, indexed
// [x, y], and encoded at a quality from 1 to 100. The encoding itself hands on to
// SixLabors.ImageSharp.
using System;
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace FluxJpeg.Core
{
    public enum ColorSpace
    {
        RGB
    }

    public class ColorModel
    {
        public ColorSpace colorspace;

        /// <summary>JPEG keeps no transparency, so an image is written opaque either way.</summary>
        public bool Opaque;
    }

    /// <summary>A picture as colour planes: raster[channel][x, y], R, G and B.</summary>
    public class Image
    {
        public Image(ColorModel cm, byte[][,] raster)
        {
            ColorModel = cm;
            Raster = raster;
        }

        internal ColorModel ColorModel { get; private set; }

        internal byte[][,] Raster { get; private set; }

        internal int Width
        {
            get { return Raster[0].GetLength(0); }
        }

        internal int Height
        {
            get { return Raster[0].GetLength(1); }
        }
    }
}

namespace FluxJpeg.Core.Encoder
{
    public class JpegEncoder
    {
        readonly FluxJpeg.Core.Image _image;
        readonly int _quality;
        readonly Stream _outStream;

        public JpegEncoder(FluxJpeg.Core.Image image, int quality, Stream outStream)
        {
            if (quality < 1 || quality > 100)
                throw new ArgumentOutOfRangeException("quality", quality, "The quality goes from 1 to 100.");
            _image = image;
            _quality = quality;
            _outStream = outStream;
        }

        /// <summary>Writes the JPEG at the stream's position and leaves the stream at its end.</summary>
        public void Encode()
        {
            int width = _image.Width;
            int height = _image.Height;
            byte[][,] raster = _image.Raster;
            byte[,] r = raster[0], g = raster[1], b = raster[2];
            using (Image<Rgb24> picture = new Image<Rgb24>(width, height))
            {
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        picture[x, y] = new Rgb24(r[x, y], g[x, y], b[x, y]);
                    }
                }
                picture.Save(_outStream, new SixLabors.ImageSharp.Formats.Jpeg.JpegEncoder { Quality = _quality });
            }
        }
    }
}
