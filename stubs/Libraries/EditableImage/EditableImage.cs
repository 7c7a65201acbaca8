// Replacement for EditableImage, the outside PNG-writing image class that the player uses to save a
// captured page or a snapshot as a PNG file: pixels are set one by one, and GetStream gives the PNG
// bytes. The encoding itself hands on to SixLabors.ImageSharp.
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace System.Windows.Media.Imaging
{
    public class EditableImage
    {
        readonly Image<Rgba32> _image;

        public EditableImage(int width, int height)
        {
            _image = new Image<Rgba32>(width, height);
        }

        public int Width
        {
            get { return _image.Width; }
        }

        public int Height
        {
            get { return _image.Height; }
        }

        /// <summary>Takes a pixel as Silverlight's WriteableBitmap holds it: one int, ARGB.</summary>
        public void SetPixel(int col, int row, int argb)
        {
            SetPixel(col, row, (byte)((argb >> 16) & 0xff), (byte)((argb >> 8) & 0xff), (byte)(argb & 0xff), (byte)((argb >> 24) & 0xff));
        }

        public void SetPixel(int col, int row, byte red, byte green, byte blue, byte alpha)
        {
            _image[col, row] = new Rgba32(red, green, blue, alpha);
        }

        /// <summary>The image as PNG, read from its start.</summary>
        public Stream GetStream()
        {
            MemoryStream stream = new MemoryStream();
            _image.SaveAsPng(stream);
            stream.Position = 0;
            return stream;
        }
    }
}
