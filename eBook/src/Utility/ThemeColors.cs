using System.Windows.Media;

namespace eBook.Utility
{
    /// <summary>
    /// The colours the reading screen's hints blink in: a text turns mahogany to catch the eye
    /// and then back to black.
    /// </summary>
    public static class ThemeColors
    {
        public static readonly Color MahoganyColorHighLight = Color.FromArgb(0xFF, 0xC0, 0x40, 0x00);

        public static readonly Color BlackColor = Colors.Black;
    }
}
