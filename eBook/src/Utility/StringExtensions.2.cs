/*
 * String helpers for XAML and plain text: regex rewriting of Margin and FontSize attributes,
 * plain-text extraction from rich-text XAML, integer parsing, and pulling a drive or UNC path out
 * of free text. The rewriting methods enumerate matches through matches and replace each matched
 * text throughout the string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections;
using System.Windows.Controls;


namespace eBook.Utility
{
    public static class StringExtensions
    {
        public static string MarginFilter(string sSource)
        {
            // Replaces four-number margins written as Margin={0,5,0,5} or Margin="0,5,0,5", in any
            // case, with a space; values carrying a sign do not match.
            string pResult = SubstitudeString(sSource, @"Margin\s*=\s*\{\s*\d+\.?\d*\s*,\s*\d+\.?\d*\s*,\s*\d+\.?\d*\s*,\s*\d+\.?\d*\s*\}", " ");
            pResult = SubstitudeString(pResult, @"Margin\s*=\s*\""\s*\d+\.?\d*\s*,\s*\d+\.?\d*\s*,\s*\d+\.?\d*\s*,\s*\d+\.?\d*\s*\""", " ");

            return pResult;
        }

        /// <summary>
        /// Matches come from the unchanged source, but each is replaced at every occurrence in the
        /// running result, so a repeated matched text is fully handled on its first pass.
        /// </summary>
        public static string SubstitudeString(string pSource, string pPattern, string sValue)
        {
            string pResult = pSource;
            foreach (String match in matches(pPattern, pSource, 0))
            {
                pResult = pResult.Replace(match, sValue);
            }
            return pResult;
        }


        public static IEnumerable matches(string pPattern, string pText, int pGroupId)
        {
            Regex regex = new Regex(pPattern, RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match match = regex.Match(pText);
            while (match.Success)
            {
                yield return match.Groups[pGroupId].Value;
                match = match.NextMatch();
            }
        }


        public static string ExtractPlainTextFromRTBXAML(this string data)
        {
            string reval = "";

            // Only text containing a case-sensitive "<Section" is loaded into the control, whose
            // select-all text is the plain text; if that throws, the input is returned unchanged.
            // Null input throws before the try.
            if (data.Contains("<Section"))
            {
                try
                {
                    RichTextBox rtb = new RichTextBox();
                    rtb.Xaml = data;
                    rtb.SelectAll();
                    reval = rtb.Selection.Text;
                }
                catch (System.Exception) { reval = data; }

            }
            else
                reval = data;

            return reval;



        }
        /// <summary> 
        /// 若為數字則傳回True,否則傳回False 
        /// </summary> 
        /// <param name="data">傳入字串</param> 
        /// <returns>True or False</returns> 
        public static bool IsNumber(this string data)
        {
            int tryInt;
            return int.TryParse(data, out tryInt);
        }

        /// <summary> 
        /// 若為數字則傳回數字型態值,否則傳回0 
        /// </summary> 
        /// <param name="data">傳入字串</param> 
        /// <returns>Number</returns> 
        public static int ToNumber(this string data)
        {
            int tryInt;
            // Non-numeric and out-of-range input both give 0, e.g. "abc" and "99999999999";
            // surrounding spaces are allowed, so " 42 " gives 42.
            if (int.TryParse(data, out tryInt))
                return tryInt;
            else
                return 0;
        }

        public static string SearchForFilePathName(this string p)
        {
            string strPath = "";
            int slashpos = -1;
            int colonpos = -1;
            char[] chars = Path.GetInvalidPathChars();

            // Pieces are scanned from last to first so RemoveAt(i) never shifts an unvisited
            // piece; strPath is overwritten by each qualifying piece, so the earliest one wins and
            // an empty string means none qualified.
            List<string> pathList = p.Split(chars).ToList();

            for (int i = pathList.Count - 1; i >= 0; i--)
            {

                // path is \\\\

                if (!pathList[i].Contains(":\\"))
                {
                    // A piece without a drive colon counts only if it holds a double backslash,
                    // and the path runs from there to the end of the piece.
                    if (pathList[i].Contains(@"\\"))
                    {
                        slashpos = pathList[i].IndexOf(@"\\");
                        strPath = pathList[i].Substring(slashpos);

                        int slashsymbol = pathList[i].Where(word => word == '\'').Count();
                        if (slashsymbol > 1)
                        {
                            if (slashpos > pathList[i].IndexOf("'") && slashpos < pathList[i].LastIndexOf("'"))
                            {
                                strPath = strPath.Substring(0, strPath.LastIndexOf("'"));
                            }
                        }
                    }
                    else
                        pathList.RemoveAt(i);
                    
                    continue;
                }

                // path is c:\file\1-1.mp4 or C:\file\1-1.mp4

                colonpos = pathList[i].IndexOf(":\\") - 1;

                // colonpos is the index of the drive letter; a colon at index 0 leaves it -1, and
                // a non-letter before the colon also rejects the piece.
                if (colonpos < 0)
                {
                    pathList.RemoveAt(i);
                    continue;
                }

                string strColonpos = pathList[i].Substring((int)colonpos, 1);

                if (System.Text.RegularExpressions.Regex.IsMatch(strColonpos, "[^A-Z|a-z]"))
                {
                    pathList.RemoveAt(i);
                    continue;
                }


                strPath = pathList[i].Substring((int)colonpos);



                int symbol = pathList[i].Where(word => word == '\'').Count();
                if (symbol > 1)
                {

                    // A path that starts inside a pair of apostrophes is cut at its last
                    // apostrophe: in "open 'D:\a b\c.mp4' now" colonpos is 6, between apostrophes
                    // at 5 and 18, so the result is "D:\a b\c.mp4".
                    if (colonpos > pathList[i].IndexOf("'") && colonpos < pathList[i].LastIndexOf("'"))
                    {

                        strPath = strPath.Substring(0, strPath.LastIndexOf("'"));
                    }
                }

            }

            return strPath;
        }

        /// <summary>
        ///  從 xaml code 裡面找出 FontSize= x 值轉換成新字串
        /// </summary>
        /// <param name="pSource"></param>
        /// <returns>傳回轉換過的xaml</returns>
        internal static string ScaleFontValue(string pSource,double FontScale)
        {
            string pResult = pSource;

            String sPattern = @"(?ix:FontSize=(([""'\s]+(?<Src>([^<>""']+))[""'\s]+)))";
            foreach (String match in matches(sPattern, pSource, 0))
            {
                string strSource = string.Empty,strQuete,fs;
                strQuete = "";
                strQuete= match.IndexOf("'")== -1?"\"":"'";
                fs = match.Substring(match.IndexOf(strQuete) + 1, match.LastIndexOf(strQuete) - match.IndexOf(strQuete) - 1);
                // The value is the text between the first and last quote (an apostrophe if the
                // match has one, else a double quote), parsed with the current culture.
                double tryFS = double.Parse(fs);
                double sv = 0;
                if (tryFS != double.NaN)
                {
                    sv = tryFS * FontScale;
                    // Sizes above 3.9 become (size − 3.9) × scale, e.g. size 10 at scale 2 gives
                    // 20 − 7.8 ≈ 12.2; smaller sizes are only scaled, and results at or below zero
                    // leave the attribute unchanged.
                    if (sv > 3.9 * FontScale)
                        sv = sv - 3.9 * FontScale;
                    if (sv > 0)
                    {
                        // The new value uses invariant-culture decimals and has a leading space
                        // inside the quotes.
                        strSource = " FontSize=\" " + sv.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\" ";
                        pResult = pResult.Replace(match, strSource);
                    }
                }


            }
            return pResult;
            
        }
    }
}
