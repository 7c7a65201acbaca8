/*
 * UTF-8 string and byte conversions plus a numeric test, as extension and static helpers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using ImageTools;
using eBook.Utility;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using System.Text;

namespace eBook.Utility
{
    public static class Text
    {
        /// <summary>
        /// 將字串編碼成Base64
        /// </summary>
        /// <param name="inputString"></param>
        /// <returns></returns>
        public static string ToBase64String(this string inputString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            // Encodes the UTF-8 bytes of the string, e.g. "abc" becomes "YWJj".
            var output = System.Convert.ToBase64String(encoding.GetBytes(inputString));
            return output;
        }

        public static byte[] ToByteArray(this string stringToConvert)
        {
            return (new UTF8Encoding()).GetBytes(stringToConvert);
        }

        public static string ConvertToString(this byte[] byteArray)
        {
            return new UTF8Encoding().GetString(byteArray, 0, byteArray.Length);
        }

        public static bool IsNumeric(object Expression)
        {
            bool vResult;
            double vDouble;
            // Accepts any NumberStyles form (signs, thousands separators, exponents, parentheses)
            // in invariant culture, so "1,234.5" and "1e3" count as numeric; a null object
            // converts to an empty string and gives false.
            vResult = Double.TryParse(Convert.ToString(Expression), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out vDouble);
            return vResult;
        }


    }

}
