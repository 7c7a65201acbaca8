/*
 * Holds a keyed image given as a Base64 string; setting Value decodes it at once into the
 * BitmapImage the property exposes.
 */
using System;
using System.Windows.Media.Imaging;
using System.IO;

namespace eBook.Model {
    public class ProjectImage {
        private string _Identifier;
        private string _Key;
        private string _Value;
        private BitmapImage _bitImg;

        public string Identifier {
            get { return _Identifier; }
            set { _Identifier = value; }
        }

        public string Key {
            get { return _Key; }
            set { _Key = value; }
        }

        public string Value {
            get { return _Value; }
            // An empty string yields a null image. Invalid Base64 makes Convert.FromBase64String
            // throw after _Value has already changed.
            set {
                _Value = value;
                _bitImg = DeserializeImage(_Value);
            }
        }

        public BitmapImage BitmapImage {
            get { return _bitImg; }
        }

        public virtual BitmapImage DeserializeImage(string str) {
            return ByteArrayToImage(DeserializeBase64String(str));
        }

        /// <summary>
        /// Returns null for an empty buffer, so no decoding is attempted.
        /// </summary>
        protected static BitmapImage ByteArrayToImage(byte[] buffer) {
            if (buffer.Length == 0) return null;
            using (var ms = new MemoryStream(buffer)) {
                var aux = new BitmapImage();
                aux.SetSource(ms);
                ms.Close();
                return aux;
            }
        }

        public byte[] DeserializeBase64String(string str) {
            return Base64StringToByteArray(str);
        }

        /// <summary>
        /// Only the exact empty string is short-circuited; a null string reaches
        /// Convert.FromBase64String, which throws.
        /// </summary>
        private static byte[] Base64StringToByteArray(string str) {
            if (str == string.Empty) return new byte[0];
            return Convert.FromBase64String(str);
        }
    }
}
