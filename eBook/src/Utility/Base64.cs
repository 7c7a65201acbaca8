/*
 * Converts between image bytes, Image controls, WriteableBitmaps, streams and Base64 strings.
 * ImageToByte goes through GetBase64Image, which re-encodes the bitmap as quality-100 JPEG with
 * FluxJpeg and returns Base64, then decodes that text back to bytes. The file helpers copy a whole
 * FileStream into memory before encoding it.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using FluxJpeg.Core;
using FluxJpeg.Core.Encoder;
using Image = System.Windows.Controls.Image;

namespace eBook.Utility
{
    public static class Base64
    {
        /// <summary>
        /// The MemoryStream stays referenced as the bitmap's source and is not disposed here.
        /// </summary>
        public static Image ByteArrayToImage(byte[] byteArray)
        {
            var stream = new MemoryStream(byteArray);
            var bitmapImage = new BitmapImage();
            bitmapImage.SetSource(stream);
            var image = new Image
            {

                Source = bitmapImage,
            };
            return image;
        }

        /// <summary>
        /// The result is freshly encoded JPEG data, not the image's original bytes; alpha is
        /// dropped.
        /// </summary>
        public static byte[] ImageToByte(Image image)
        {
            WriteableBitmap writeableBitmap = new WriteableBitmap(image.Source as BitmapSource);

            var bytes = System.Convert.FromBase64String(GetBase64Image(writeableBitmap));
            return bytes;
        }

        public static byte[] StringToByteArray(string str)
        {
            return Text.ToByteArray(str);
        }

        /// <summary>
        /// convert writeableBitmap to base64 string
        /// </summary>
        public static string GetBase64Image(WriteableBitmap bitmap)
        {

            // Pixels holds packed ARGB ints in row-major order, at index width*row+col. For
            // example, 0xFF336699 splits into R 0x33, G 0x66 and B 0x99, and the alpha byte is
            // ignored.
            int mWidth = bitmap.PixelWidth;
            int mHeight = bitmap.PixelHeight;


            int NumberofComponents = 3; // 3 for RGB
            // Each component plane is indexed column first, as [col,row].
            byte[][,] SampleArrays = new byte[NumberofComponents][,];
            for (int i = 0; i < NumberofComponents; i++)
            {
                SampleArrays[i] = new byte[mWidth, mHeight];
            }

            for (int row = 0; row < mHeight; row++)
            {
                for (int col = 0; col < mWidth; col++)
                {
                    int v = bitmap.Pixels[mWidth * row + col];
                    SampleArrays[0][col, row] = (byte)((v & 0xFF0000) >> 16);
                    SampleArrays[1][col, row] = (byte)((v & 0x00FF00) >> 8);
                    SampleArrays[2][col, row] = (byte)(v & 0x0000FF);
                }
            }




            var colorModel = new ColorModel { colorspace = ColorSpace.RGB };
            var image = new FluxJpeg.Core.Image(colorModel, SampleArrays);

            var memoryStream = new MemoryStream();
            var encoder = new JpegEncoder(image, 100, memoryStream);
            encoder.Encode();


            // The encoder leaves the position at the end, so without rewinding, Read would return
            // no bytes.
            memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
            byte[] imageBytes = new byte[memoryStream.Length];
            long numBytesToRead = memoryStream.Read(imageBytes, 0, (int)memoryStream.Length);
            string base64string = Convert.ToBase64String(imageBytes, 0, imageBytes.Length);            

            return base64string;
        }

        /// <summary>
        /// Copies from fs's current position in 100001-byte chunks until Read returns 0, then
        /// rewinds only the copy so callers read it from the start.
        /// </summary>
        public static MemoryStream GetMemoryStream(FileStream fs)
        {
            MemoryStream memoryStream = new MemoryStream();
            while (true)
            {
                //The number 100kBytes is just an example.
                byte[] bytes = new byte[100001];
                int numBytesRead = fs.Read(bytes, 0, bytes.Length);                
                if (numBytesRead > 0)
                    memoryStream.Write(bytes, 0, numBytesRead);
                else
                {
                    break;
                }                
            }
            memoryStream.Position = 0;
            return memoryStream;
        }

        /// <summary>
        /// Encodes only what remains in fs from its current position.
        /// </summary>
        public static string GetBase64StringFromFileStream(FileStream fs)
        {
            MemoryStream memoryStream = GetMemoryStream(fs);
            byte[] imageBytes = memoryStream.ToArray();                
            return Convert.ToBase64String(imageBytes);            
        }

        /// <summary>
        /// Invalid Base64 input makes FromBase64String throw FormatException.
        /// </summary>
        public static Stream GetStreamFromBase64String(String ss)
        {
            byte[] imageBytes = Convert.FromBase64String(ss);
            return new MemoryStream(Convert.FromBase64String(ss));
        }

    }
}
