/*
 * Static helpers for colors, knob directions and aspect-ratio fitting. Colors move between ARGB
 * integers, brushes and strings, with alpha in the top byte. The two fit methods share
 * GetImageScaleRatio and apply its smaller ratio to both axes.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Browser;
using System.Windows.Controls.Primitives;
using eBook.Model;

namespace eBook.Utility
{
    /// <summary>
    /// 工具類別
    /// </summary>
    public static class DrawingTool
    {
        /// <summary>
        /// BitConverter puts the lowest byte first on a little-endian machine, so the int whose hex
        /// form is 80FF0000 yields A 0x80, R 0xFF, G 0 and B 0.
        /// </summary>
        public static SolidColorBrush ColorParser(int colorvalue)
        {
            SolidColorBrush scb = new SolidColorBrush();
            scb = new SolidColorBrush(Colors.Transparent);
            byte[] bytes = BitConverter.GetBytes(colorvalue);
            scb = new SolidColorBrush(Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]));
            return scb;
        }

        /// <summary>
        /// A null string maps to 0, which is fully transparent black; a non-numeric string makes
        /// int.Parse throw.
        /// </summary>
        public static SolidColorBrush ColorParser(string colorvalue)
        {
            if (colorvalue!=null)
                return ColorParser(int.Parse(colorvalue));
            else
            {
                return ColorParser(0);
            }
        }

        /// <summary>
        /// Packs A into the top byte, so any alpha of 128 or more makes the int negative; for
        /// example, A 255, R 0, G 0, B 255 gives -16776961.
        /// </summary>
        public static int ToArgb(this Color color)
        {
            var intAlpha = color.A << 24;
            intAlpha += color.R << 16;
            intAlpha += color.G << 8;
            intAlpha += color.B;
            return intAlpha;
        }

        /// <summary>
        /// Strips every '#', then reads the text as culture-aware decimal when IsNumber accepts it
        /// and as hex otherwise. The shifts and masks split the int back into A, R, G and B, so
        /// eight hex digits keep their alpha while six digits give alpha 0.
        /// </summary>
        public static Color ToColor(this string colorName)
        {
            if (colorName.StartsWith("#"))
                colorName = colorName.Replace("#", string.Empty);
            var intAlpha = Colors.Transparent.ToArgb();
            if (colorName.IsNumber())
            {
                intAlpha = int.Parse(colorName,PlayFunction.CurrentCultureInfo);
            }
            else
                intAlpha = int.Parse(colorName,System.Globalization.NumberStyles.HexNumber);
            Color c = new Color
            {
                A = Convert.ToByte((intAlpha >> 24) & 0xFF),
                R = Convert.ToByte((intAlpha >> 16) & 0xFF),
                G = Convert.ToByte((intAlpha >> 8) & 0xFF),
                B = Convert.ToByte((intAlpha >> 0) & 0xFF),
            };
            return c;
        }

        /// <summary>
        /// Matching is exact and case-sensitive; null or unknown text falls through to None.
        /// </summary>
        public static KnobDirection StringParseToKnobDirection(string str)
        {
            switch (str)
            {
                case "None":
                    return KnobDirection.None;
                case "Clockwise":
                    return KnobDirection.Clockwise;
                case "CounterClockwise":
                    return KnobDirection.CounterClockwise;
                default:
                    return KnobDirection.None;
            }
        }

        /// <summary>
        /// 根據圖形本身原來大小來等比例縮小或放大至符合指定框的大小，顏色深淺及圖徑傢俱不變
        /// </summary>
        /// <param name="srcRect"></param>
        /// <param name="desRect"></param>
        /// <returns></returns>
        public static Size KeepScaleAndZoomOutToFit(Size srcRect, Size desRect)
        {
            
            // A NaN source side skips scaling and returns the target size unchanged.
            if (double.IsNaN(srcRect.Width) || double.IsNaN(srcRect.Height))
                return desRect;

            Size maxrect = new Size(0, 0);
            maxrect = Size.Empty;
            Size sizeScaleRatio = GetImageScaleRatio(srcRect, desRect);
            // An empty ratio means a zero source side, and Size.Empty is returned. Otherwise the
            // smaller ratio is applied to both axes: 200 by 100 into 100 by 100 gives ratios 0.5
            // and 1, so 0.5 is used, and the result is 100 by 50, truncated to whole numbers.
            if (!sizeScaleRatio.IsEmpty)
            {
                if (sizeScaleRatio.Width < sizeScaleRatio.Height)
                    sizeScaleRatio.Height = sizeScaleRatio.Width;
                else if (sizeScaleRatio.Width > sizeScaleRatio.Height) sizeScaleRatio.Width = sizeScaleRatio.Height;

                maxrect = new Size((int)((float)srcRect.Width * sizeScaleRatio.Width), (int)((float)srcRect.Height * sizeScaleRatio.Height));
            }
            return maxrect;
        }

        /// <summary>
        /// 根據圖形本身原來大小來等比例縮小或放大至符合指定框的大小，顏色深淺及圖徑傢俱不變(fixed a bug position not aligning for Mac)
        /// </summary>
        /// <param name="srcRect"></param>
        /// <param name="desRect"></param>
        /// <returns></returns>
        public static Size KeepScaleAndZoomOutToFitA(Size srcRect, Size desRect)
        {
            Size maxrect = new Size(0, 0);
            maxrect = Size.Empty;
            Size sizeScaleRatio = GetImageScaleRatio(srcRect, desRect);
            // Same fit, except that a common ratio above 1 is capped at 1, so the source is never
            // enlarged: 50 by 40 into 200 by 200 gives ratio 4, which is capped to 1, returning 50
            // by 40.
            if (!sizeScaleRatio.IsEmpty)
            {
                if (sizeScaleRatio.Width < sizeScaleRatio.Height)
                    sizeScaleRatio.Height = sizeScaleRatio.Width;
                else if (sizeScaleRatio.Width > sizeScaleRatio.Height) sizeScaleRatio.Width = sizeScaleRatio.Height;
                //只有在放大時需要處理
                if (sizeScaleRatio.Width > 1 && sizeScaleRatio.Height > 1)
                    sizeScaleRatio = new Size(1, 1);
                maxrect = new Size((int)((float)srcRect.Width * sizeScaleRatio.Width), (int)((float)srcRect.Height * sizeScaleRatio.Height));
            }
            return maxrect;
        }


        /// <summary>
        /// 取得圖形縮放比例, width 為寬度比例, height 為高度比例
        /// </summary>
        static public Size GetImageScaleRatio(Size srcRect, Size desRect)
        {
            // Ratios are target over source in float precision; for example, 300 by 200 into 150
            // by 150 gives 0.5 and 0.75. A zero source side gives Size.Empty instead of dividing.
            Size sizeRatio = new Size(0, 0);
            if (srcRect.Width == 0 || srcRect.Height == 0)
                sizeRatio = Size.Empty;
            else
            {
                sizeRatio = new Size((float)desRect.Width / (float)srcRect.Width, (float)desRect.Height / (float)srcRect.Height);
            }
            return sizeRatio;
        }

        /// <summary>
        /// 小知識回旋枝鈕方向
        /// </summary>
        public enum KnobDirection
        {
            None = 0,
            Clockwise = 1,
            CounterClockwise = 2

        }
    }
}
