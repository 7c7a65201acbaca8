// Replacement for the WriteableBitmapEx library's drawing extensions that the player calls on a
// WriteableBitmap: clearing it, and filling an ellipse (the eraser of an erasable picture), written
// straight into the bitmap's premultiplied ARGB pixels.
namespace System.Windows.Media.Imaging
{
    public static class WriteableBitmapExtensions
    {
        /// <summary>Every pixel becomes transparent.</summary>
        public static void Clear(this WriteableBitmap bmp)
        {
            Array.Clear(bmp.Pixels, 0, bmp.Pixels.Length);
        }

        /// <summary>Fills the ellipse that fits the box from (x1, y1) to (x2, y2), clipped to the bitmap.</summary>
        public static void FillEllipse(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, Color color)
        {
            int a = color.A;
            int pixel = (a << 24) | ((color.R * a / 255) << 16) | ((color.G * a / 255) << 8) | (color.B * a / 255);
            double cx = (x1 + x2) / 2.0, cy = (y1 + y2) / 2.0;
            double rx = Math.Abs(x2 - x1) / 2.0, ry = Math.Abs(y2 - y1) / 2.0;
            if (rx == 0 || ry == 0)
                return;
            int top = Math.Max(0, Math.Min(y1, y2)), bottom = Math.Min(bmp.PixelHeight - 1, Math.Max(y1, y2));
            int left = Math.Max(0, Math.Min(x1, x2)), right = Math.Min(bmp.PixelWidth - 1, Math.Max(x1, x2));
            for (int y = top; y <= bottom; y++)
            {
                for (int x = left; x <= right; x++)
                {
                    double dx = (x - cx) / rx, dy = (y - cy) / ry;
                    if (dx * dx + dy * dy <= 1)
                        bmp.Pixels[y * bmp.PixelWidth + x] = pixel;
                }
            }
        }
    }
}
