/*
 * Converts packed 32-bit ARGB values and hex strings to Silverlight colors and brushes, and turns
 * colors back into packed values. It also maps knob direction names to an enum. It computes an
 * aspect-preserving fit size by taking the smaller of the two axis ratios that GetImageScaleRatio
 * returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using eBook.Editor;

namespace eBook.Utility
{
    public static class DrawingTool
    {
        public static SolidColorBrush ColorParser(int colorvalue)
        {            
            SolidColorBrush solidcolorbrush = new SolidColorBrush();
            solidcolorbrush = new SolidColorBrush(Colors.Transparent);
            // GetBytes follows the machine's byte order. On little-endian hardware byte 3 is the
            // top byte, so 0xFF102030 gives A=FF, R=10, G=20, B=30.
            byte[] _colorByte = BitConverter.GetBytes(colorvalue);
            solidcolorbrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_colorByte[3], _colorByte[2], _colorByte[1], _colorByte[0]));



            return solidcolorbrush;
        }

        public static SolidColorBrush ColorParser(string colorvalue)
        {
            // A null string is treated as the value 0, a fully transparent brush. A non-numeric
            // string makes Int32.Parse throw to the caller.
            if(colorvalue != null)
            return ColorParser(Int32.Parse(colorvalue));
            else
                return ColorParser(0);
        }

        public static int ToArgb(this Color color)
        {
            // Because A goes into the top byte, any alpha of 128 or more yields a negative int,
            // the same signed layout that ColorParser(int) reads.
            var argb = color.A << 24;
            argb += color.R << 16;
            argb += color.G << 8;
            argb += color.B;
            return argb;
        }

        public static Color ToColor(this String colorName)
        {
            if (colorName.StartsWith("#")) colorName = colorName.Replace("#", string.Empty);
            // HexNumber parses eight digits into a signed int, so "FF112233" becomes negative, but
            // the shift and mask still give A=255. Six digits leave A at 0.
            int v = int.Parse(colorName, System.Globalization.NumberStyles.HexNumber);
            return new Color() { A = Convert.ToByte(((v >> 24) & 255)), R = Convert.ToByte((v >> 16) & 255), G = Convert.ToByte((v >> 8) & 255), B = Convert.ToByte((v & 255)) };
        }

        public static KnobDirection StringParseToKnobDirection(string str)
        {
            // Matching is exact and case-sensitive, and null or unknown names fall through to
            // None.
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


        public enum KnobDirection { None, Clockwise,CounterClockwise };



        public static Size KeepScaleAndZoomOutToFit(Size srcRect, Size desRect)
        {
            Size decendSize = Size.Empty;
            Size scaleratio = GetImageScaleRatio(srcRect, desRect);

            if (!scaleratio.IsEmpty)
            {
                // Both axes take the smaller ratio so the aspect ratio is kept. A 200x100 source
                // fitted into 100x100 gives ratios 0.5 and 1, both become 0.5, and the result is
                // 100x50 with fractions truncated.
                if (scaleratio.Width < scaleratio.Height)
                    scaleratio.Height = scaleratio.Width;
                else if (scaleratio.Width > scaleratio.Height)
                    scaleratio.Width = scaleratio.Height;

                decendSize = new Size((Int32)((Single)srcRect.Width * scaleratio.Width), (Int32)((Single)srcRect.Height * scaleratio.Height));

            }
            return decendSize;
        }

        public static Size GetImageScaleRatio(Size srcRect, Size desRect)
        {
            Size ratio = new Size();

            // A source with zero width or height yields Size.Empty, which KeepScaleAndZoomOutToFit
            // passes through as its result.
            if (srcRect.Width == 0 || srcRect.Height == 0)
                ratio = Size.Empty;
            else
            {
                ratio = new Size((Single)desRect.Width / (Single)srcRect.Width, (Single)desRect.Height / (Single)srcRect.Height);
            }
            return ratio;
        }
    }
}
