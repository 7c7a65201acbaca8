/*
 * Keeps a project image both as a base64 string and as the BitmapImage decoded from it. Setting
 * Value decodes at once: DeserializeBase64String turns the string into bytes, then
 * ByteArrayToImage loads them into a bitmap, which the read-only BitmapImage property returns. An
 * empty string gives a null image rather than an error.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace eBook.Model
{
    public class ProjectImage
    {
        private string _Identifier;
        private string _Key;
        private string _Value;
        private BitmapImage _bitImg;

        public string Identifier
        {
            get { return _Identifier; }
            set { _Identifier = value; }
        }

        public string Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        public string Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                // Decoding happens on every assignment, so BitmapImage always matches the last
                // Value set. Invalid base64 makes Convert.FromBase64String throw a FormatException
                // here.
                _bitImg = DeserializeImage(_Value);
            }
        }

        public BitmapImage BitmapImage
        {
            get { return _bitImg; }
        }

        public ProjectImage()
        {

        }

        /// <summary>
        /// This method is virtual, so an override changes what the Value setter produces.
        /// </summary>
        public virtual BitmapImage DeserializeImage(string str)
        {
            return ByteArrayToImage(DeserializeBase64String(str));
        }

        protected static BitmapImage ByteArrayToImage(byte[] buffer)
        {
            // An empty buffer yields null instead of an image.
            if (buffer.Length == 0) { return null; }

            System.IO.MemoryStream ms = new System.IO.MemoryStream(buffer);
            try
            {
                var image = new BitmapImage();
                // SetSource reads the image from the stream. The finally block disposes the stream
                // even if loading throws.
                image.SetSource(ms);
                ms.Close();
                return image;
            }
            finally
            {
                if (ms != null) { ((IDisposable)ms).Dispose(); }
            }
        }

        public byte[] DeserializeBase64String(string str)
        {
            return Base64StringToByteArray(str);
        }

        private static byte[] Base64StringToByteArray(string str)
        {
            // Only the empty string is mapped to an empty array. A null string reaches
            // FromBase64String, which throws ArgumentNullException.
            if (str == string.Empty) { return new byte[0]; }
            return Convert.FromBase64String(str);
        }

    }
}
