/*
 * String and byte helpers built on UTF-8. They cover Base64 encoding and decoding, byte
 * conversion, a display length that counts multibyte characters as 2, rounded integer scaling, a
 * numeric check, and reading or writing an int through BitConverter in the machine's byte order.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Browser;

namespace eBook.Utility
{
    public static class Text
    {
        public static string ConvertFromBase64ToString(this string o)
        {
            string resultString = "";
            try
            {
                // If o is not valid Base64, it is URL-decoded and decoded again, and the first
                // error is logged. If the second attempt also fails, it throws to the caller.
                resultString = Convert.FromBase64String(o).ConvertToString();
            }
            catch (Exception ex)
            {
                string encode = HttpUtility.UrlDecode(o);
                resultString = Convert.FromBase64String(encode).ConvertToString();
                //Log0127 Logging
                eBook.Utility.Utilities.Log(ex.Message + ex.StackTrace);
            }
            return resultString;
        }

        /// <summary>
        /// 計算文字長度，多位元組字元以2計算
        /// </summary>
        /// <param name="Text">要計算長度的文字內容</param>
        /// <returns></returns>
        public static int Text_Length(this string Text)
        {
            int Hi = 0;
            for (int i = 0; i < Text.Length; i++)
            {
                // Works per UTF-16 char: anything over one UTF-8 byte counts 2. For example, "a中"
                // gives 1 + 2 = 3. Each half of a surrogate pair also counts 2.
                byte[] byte_len = System.Text.Encoding.UTF8.GetBytes(Text.Substring(i, 1));
                if (byte_len.Length > 1)
                    Hi += 2;
                else Hi++;
            }
            return Hi;
        }

        public static int ScaleTo(this int i,double scale)
        {
            // Convert.ToInt32 rounds halves to even: 5 × 0.5 = 2.5 gives 2, while 7 × 0.5 = 3.5
            // gives 4.
            return Convert.ToInt32(i * scale);
        }

        public static string ToBase64String(this string inputString)
        {
            UTF8Encoding Utf8EncodingObj = new UTF8Encoding();

            string resultString = Convert.ToBase64String(

            Utf8EncodingObj.GetBytes(inputString));

            return resultString;
        }

        public static byte[] ToByteArray(this string stringToConvert)
        {
            //Non-Silverlight can use Encoding.Unicode.getBytes(stringToConvert), Silverlight not supported
            //20120614 Using UTF-8 instead
            return new UTF8Encoding().GetBytes(stringToConvert);
        }

        public static string ConvertToString(this byte[] byteArray)
        {
            return new UTF8Encoding().GetString(byteArray, 0, byteArray.Length);
        }

        public static bool IsNumeric(System.Object Expression)
        {

            bool isNum;
            double retNum;
            // With NumberStyles.Any and invariant formats, strings like "1,000.5", "1e3" and "(5)"
            // count as numeric. A null Expression becomes an empty string and gives false.
            isNum = Double.TryParse(Convert.ToString(Expression), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out retNum);
            return isNum;
        }

        /// <summary>
        /// 依指定的陣列索引值和長度抓出目標值
        /// </summary>
        /// <param name="bytearraydata">欲擷取的陣列</param>
        /// <param name="startindex">開始擷取的陣列</param>
        /// <param name="length">要擷取的長度</param>
        /// <returns></returns>
        public static int GetIntegerValue(this byte[] bytearraydata, int startindex, int length)
        {
            int s32IntegerValue = 0;
            byte[] s3Array = new byte[0];
            // Takes the bytes from startindex onward, then keeps at most length of them.
            s3Array = bytearraydata.Skip(startindex).ToArray();
            s3Array = s3Array.Take(length).ToArray();
            // Only the first 4 bytes are read, in the machine's byte order. With fewer than 4 it
            // throws. On little-endian hardware, {1,0,0,0} gives 1.
            s32IntegerValue = BitConverter.ToInt32(s3Array,0);
            return s32IntegerValue;
        }

        /// <summary>
        /// 將整數資料轉成4個byte
        /// </summary>
        /// <param name="I">integer value</param>
        /// <returns></returns>
        public static byte[] ConvertIntToByteArray(this int I)
        {
            // Gives 4 bytes in machine order, the reverse of GetIntegerValue with a length of 4.
            return BitConverter.GetBytes(I);
        }
    }
}
