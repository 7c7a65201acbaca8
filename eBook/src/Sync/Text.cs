/*
 * Stateless string, number and byte-array extension helpers: a width-style length count, UTF-8
 * conversion to bytes and Base64, numeric parsing, array concatenation and slicing, and big-endian
 * conversion of doubles. NetworkToHostOrder undoes HostToNetworkOrder.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;

namespace eBook.Sync
{
    public static class Text
    {
        /// <summary>
        /// Counts each UTF-16 char as 2 when its UTF-8 form is longer than one byte, else 1, so
        /// "a中" gives 1 + 2 = 3; each half of a surrogate pair is encoded alone and counts 2.
        /// </summary>
        public static int Text_Length(this string Text)
        {
            int length = 0;

            for (int i = 0; i < Text.Length; i++)
            {
                byte[] byteLen = System.Text.Encoding.UTF8.GetBytes(Text.Substring(i, 1));
                if (byteLen.Length > 1)
                    length += 2;
                else
                    length += 1;
            }
            return length;
        }

        public static int ScaleTo(this int i, double scale)
        {
            // Convert.ToInt32 rounds to nearest with ties to even: 5.ScaleTo(0.5) is 2 and
            // 7.ScaleTo(0.5) is 4; a product outside int range throws OverflowException.
            return Convert.ToInt32(i * scale);
        }
        public static string ToBase64String(this string inputString)
        {
            var encoding = new UTF8Encoding();
            var outString = Convert.ToBase64String(encoding.GetBytes(inputString));
            return outString;
        }

        public static byte[] ToByteArray(this string stringToConvert)
        {
            return new UTF8Encoding().GetBytes(stringToConvert);
        }

        public static string ConvertToString(this byte[] byteArray)
        {
            // A null array yields an empty string rather than throwing.
            return byteArray == null ? String.Empty : new UTF8Encoding().GetString(byteArray, 0, byteArray.Length);
        }

        public static bool IsNumeric(object Expression)
        {
            bool isNum;
            double retNum;

            // Convert.ToString(null) gives an empty string, which fails to parse; NumberStyles.Any
            // with invariant culture accepts forms such as "1,000.5", "(5)" and "1e3".
            isNum = Double.TryParse(Convert.ToString(Expression), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out retNum);
            return isNum;
        }

        public static byte[] ConvertIntToByteArray(this int I)
        {
            return BitConverter.GetBytes(I);

        }

        public static byte[] CombineByteArrays(params byte[][] arrays)
        {
            // The result length is the sum of all input lengths; arrays are copied back to back in
            // argument order.
            byte[] ret = new byte[arrays.Sum(x => x.Length)];
            int before = 0;
            foreach (var arry in arrays)
            {
                Buffer.BlockCopy(arry, 0, ret, before, arry.Length);
                before += arry.Length;
            }
            return ret;
        }



        // -------------------------------------
        // Local<->Net Byte Order
        // -------------------------------------
        public static byte[] HostToNetworkOrder(this double d)
        {
            byte[] data = BitConverter.GetBytes(d);

            // BitConverter follows host order, so reversing on little-endian hosts yields the 8
            // bytes most significant first.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(data);
            }

            return data;
        }

        public static double NetworkToHostOrder(this byte[] data)
        {
            // Reverses the caller's array in place and expects exactly 8 bytes, since the whole
            // array is reversed before the first 8 are read.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(data);
            }

            return (BitConverter.ToDouble(data, 0));
        }

        // -------------------------------------
        // Array Functions
        // -------------------------------------
        public static T[] SubArray<T>(this T[] data, int index, int length)
        {
            // Array.Copy throws when index + length runs past the end of data.
            T[] result = new T[length];
            Array.Copy(data, index, result, 0, length);
            return result;

        }
    }
}
