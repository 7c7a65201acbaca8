/*
 * Holds string and array helpers: scaling FontSize values inside XAML text, stripping Margin
 * attributes and replacing unknown font families, reading plain text from RichTextBox XAML,
 * parsing numbers, padding, trimming trailing CRLF pairs, and pulling a file path out of pasted
 * text. The regex helpers all go through matches, which lazily yields the chosen group of each
 * match in turn. ScaleFontValue and SubstitudeString then call string.Replace with each matched
 * text, so every identical occurrence in the whole string changes, not only the matched position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Controls;
using eBook.Model;
using System.Windows;
using System.Xml.Linq;
using System.Security.Cryptography;
using System.Collections;
namespace eBook.Utility
{
    public static class StringExtensions
    {
        internal static string ScaleFontValue(this string pSource, double FontScale)
        {
            string strResult = pSource;
            // Matches FontSize= followed by quotes or whitespace, the value, then quotes or
            // whitespace, so the match text includes the surrounding quotes and spaces.
            string item = @"(?ix:FontSize=(([""'\s]+(?<Src>([^<>""']+))[""'\s]+)))";
            foreach (string mStr in StringExtensions.matches(item, pSource, 0))
            {
                string strDstStr = string.Empty;
                string eStr = "";
                // Takes the value between the first and last quote: single quotes if the match has
                // any, otherwise double quotes.
                if (mStr.IndexOf("'") == -1)
                    eStr = "\"";
                else
                    eStr = "'";
                string strFontsize = mStr.Substring(mStr.IndexOf(eStr) + 1, mStr.LastIndexOf(eStr) - mStr.IndexOf(eStr) - 1);
                double douFontsize = double.Parse(strFontsize, PlayFunction.CurrentCultureInfo);
                double newFontsize = 0;
                if (!double.IsNaN(douFontsize))
                {

                    newFontsize = douFontsize * FontScale;

                    // Example with scale 2 and FontSize="12": 12*2 = 24, which is above 7.8, so 24
                    // - 7.8 = 16.2, then 16.2*0.8 = 12.96, written as FontSize=" 12.96". A value
                    // of 3 at scale 1 skips the subtraction and becomes 2.4.
                    if (newFontsize > 3.9 * FontScale)
                        newFontsize -= 3.9 * FontScale;

                    // Results at or below zero leave the original match text unchanged.
                    if (newFontsize > 0)
                    {
                        newFontsize = newFontsize * 0.8;
                        strDstStr = " FontSize=\" " + newFontsize.ToString(CultureInfo.InvariantCulture) + "\" ";
                        strResult = strResult.Replace(mStr, strDstStr);

                    }
                }
            }
            return strResult;
        }

        /// <summary>
        /// Removes trailing CRLF pairs while the string is longer than two characters: "ab\r\n\r\n"
        /// becomes "ab", but "\r\n\r\n" stops at "\r\n" because the loop breaks once the length
        /// drops to two.
        /// </summary>
        public static string KillBRTail(this string srcstring)
        {
            string str = srcstring;
            if (str.Length > 2)
            {
                while (str.Substring(str.Length - 2, 2) == "\r\n")
                {
                    StringBuilder sb = new StringBuilder(str);
                    str = sb.Remove(str.Length - 2, 2).ToString();
                    if (str.Length <= 2)
                        break;
                }
            }
            return str;
        }
        public static bool IsNumeric(object Expression)
        {
            bool isNum;
            double retNum;
            // Uses NumberStyles.Any with the invariant culture, so signs, thousands separators,
            // exponents and currency symbols are accepted, unlike IsNumber below.
            isNum = Double.TryParse(Convert.ToString(Expression), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out retNum);
            return isNum;
        }
        /// <summary>
        /// Returns a new array one shorter without the element at index, for example [a,b,c] with
        /// index 1 gives [a,c]; the source must be non-empty and index within range.
        /// </summary>
        public static T[] RemoveAt<T>(this T[] source, int index)
        {
            T[] dest = new T[source.Length - 1];
            if (index > 0)
                Array.Copy(source, 0, dest, 0, index);

            if (index < source.Length - 1)
                Array.Copy(source, index + 1, dest, index, source.Length - index - 1);

            return dest;
        }

        public static string AddToRight(this string src, char c, int num)
        {
            string padding = "";
            padding = padding.PadRight(num, c);
            return src + padding;
        }

        /// <summary>
        /// Pads on the right up to totallength, for example "ab" with '0' and 5 gives "ab000";
        /// longer strings come back unchanged.
        /// </summary>
        public static string FillSameCharAtRight(this string src, char c, int totallength)
        {
            string result = src;
            if (src.Length < totallength)
                result = AddToRight(result, c, totallength - src.Length);
            return result;
        }

        public static string MarginFilter(this string sSource)
        {
            // Replaces four-number Margin values, in either brace or quoted form, with a single
            // space.
            string sNew = StringExtensions.SubstitudeString(sSource, @"Margin\s*=\s*\{\s*\d+\.?\d*\s*,\s*\d+\.?\d*\s*,\s*\d+\.?\d*\s*,\s*\d+\.?\d*\s*\}", " ");
            sNew = StringExtensions.SubstitudeString(sNew, @"Margin\s*=\s*\""\s*\d+\.?\d*\s*,\s*\d+\.?\d*\s*,\s*\d+\.?\d*\s*,\s*\d+\.?\d*\s*\""", " ");

            string newFontFamily = "Portable User Interface";
            // Font names are lowercased here and compared with lowercased attribute values, so the
            // check ignores case.
            string[] WantedFonts = new string[] { "DFKai-SB", "MingLiU", "PMingLiu", "msjh", "Portable User Interface" };
            for (int i = 0; i < WantedFonts.Count(); i++)
            {
                WantedFonts[i] = WantedFonts[i].ToLower();
            }
            string outstring = sNew;
            try
            {
                // The XML step needs well-formed markup; a parse failure is logged and the
                // margin-stripped text is returned without font changes.
                if (string.IsNullOrEmpty(sNew))
                    return string.Empty;
                XElement xmlElements = XElement.Parse(sNew);
                var FontFamilys = xmlElements.Descendants().Where(i => i.Attribute("FontFamily") != null);
                if (FontFamilys.Count() > 0)
                {
                    foreach (var item in FontFamilys)
                    {
                        string oldfont = item.Attribute("FontFamily").Value.ToLower();
                        if (!WantedFonts.Contains(oldfont))
                        {
                            string oldfontfamily = item.Attribute("FontFamily").Value;
                            // Replace is textual, so every occurrence of the font name anywhere in
                            // the string, including text content, becomes the fallback font.
                            outstring = outstring.Replace(oldfontfamily, newFontFamily);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
            sNew = outstring;
            return sNew;
        }
        public static string SubstitudeString(string pSource, string pPattern, string sValue)
        {
            string sNew = pSource;
            foreach (string sStr in matches(pPattern, pSource, 0))
            {
                sNew = sNew.Replace(sStr, sValue);
            }
            return sNew;
        }
        /// <summary>
        /// The regex is built only when enumeration starts and matches case-insensitively; group 0
        /// yields the whole match text.
        /// </summary>
        public static IEnumerable matches(string pPattern, string pText, int pGroupId)
        {
            Regex regex = new Regex(pPattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            Match m = regex.Match(pText);
            while (m.Success)
            {
                yield return m.Groups[pGroupId].Value;
                m = m.NextMatch();
            }
        }

        public static string ExtractPlainTextFromRTBXAML(this string data)
        {
            string resultString = "";
            // Only text containing a Section element is parsed; anything else is returned as is.
            if (data.Contains("<Section"))
            {
                try
                {
                    bool isRTL = false;
                    // Whenever FlowDirection appears at all, left text alignment is switched to
                    // right, even when the direction is not right-to-left.
                    if (data.Contains("FlowDirection"))
                    {
                        string FlowDirection = "FlowDirection=\"RightToLeft\"";
                        if (data.Contains(FlowDirection))
                            isRTL = true;

                        data = data.Replace(FlowDirection, "");
                        string TextAlignment = "TextAlignment=\"Left\"";
                        if (data.Contains("TextAlignment") && data.Contains(TextAlignment))
                        {
                            data = data.Replace(TextAlignment, "TextAlignment=\"Right\"");
                        }
                    }
                    RichTextBox rtbPlainText = new RichTextBox() { Xaml = data };
                    rtbPlainText.SelectAll();
                    if (isRTL)
                        rtbPlainText.TextAlignment = System.Windows.TextAlignment.Right;
                    // SelectAll then Selection.Text gives the document's plain text without
                    // markup.
                    resultString = rtbPlainText.Selection.Text;
                }
                catch (Exception ex)
                {
                    // On failure the returned text is the input as already modified above, with
                    // any right-to-left attribute removed.
                    resultString = data;
                    Utilities.Log(ex.Message + ex.StackTrace);
                }
            }
            else
                resultString = data;

            return resultString;
        }

        public static bool IsNumber(this string data)
        {
            int to;
            bool isnumber = Int32.TryParse(data, out to);
            return isnumber;
        }

        /// <summary>
        /// Returns 0 both for "0" and for any text Int32.TryParse rejects, so callers cannot tell
        /// the two apart.
        /// </summary>
        public static int ToNumber(this string data)
        {
            int to;
            bool isnumber = Int32.TryParse(data, out to);
            if (isnumber)
                return to;
            else
                return 0;
        }

        #region 檔案路徑處理用函式

        // 用來解決不小心複製到文字或是網頁本身夾帶的相關資訊可能會影響檔案路徑的判讀與處理
        public static string SearchForFilePathName(this string p)
        {
            string ResultS = "";

            char[] InvalidChars = Path.GetInvalidPathChars();
            // Splits on the platform's invalid path characters and walks the pieces from last to
            // first; since ResultS is overwritten, the earliest qualifying piece in the text wins.
            var testList = p.Split(InvalidChars).ToList();
            for (var i = testList.Count - 1; i >= 0; i--)
            {
                if (testList[i].Contains(@":\"))
                {
                    int j = testList[i].IndexOf(@":\") - 1;
                    if (j >= 0)
                    {
                        string s_pre = testList[i].Substring(j, 1);
                        // A drive separator must follow a letter; pieces where a non-letter
                        // precedes it, or where it starts the piece, are dropped.
                        if (Regex.IsMatch(s_pre, @"[^A-Z|a-z]"))
                        {
                            testList.RemoveAt(i);
                        }
                        else
                        {
                            ResultS = testList[i].Substring(j);
                            // Counts single-quote characters; when the drive letter sits between
                            // the first and last one, the path is cut at the last quote, so "open
                            // 'C:\a b.txt' now" yields "C:\a b.txt".
                            var doubleQuotes = testList[i].Where(word => word == '\'');
                            if (doubleQuotes.Count() > 1)
                            {
                                if (j > testList[i].IndexOf("'") && j < testList[i].LastIndexOf("'"))
                                {
                                    ResultS = ResultS.Substring(0, ResultS.LastIndexOf("'"));
                                }
                            }
                        }
                    }
                    else
                        testList.RemoveAt(i);
                }
                else if (testList[i].Contains(@"\\"))
                {
                    // UNC paths are taken from the first double backslash, with the same quote
                    // trimming as drive paths.
                    int j = testList[i].IndexOf(@"\\");
                    ResultS = testList[i].Substring(j);
                    var doubleQuotes = testList[i].Where(word => word == '\'');
                    if (doubleQuotes.Count() > 1)
                    {
                        if (j > testList[i].IndexOf("'") && j < testList[i].LastIndexOf("'"))
                        {
                            ResultS = ResultS.Substring(0, ResultS.LastIndexOf("'"));
                        }
                    }
                }
                else
                {
                    testList.RemoveAt(i);
                }
            }
            // Returns an empty string when no piece holds a drive or UNC path.
            return ResultS;
        }

        #endregion
    }
}
