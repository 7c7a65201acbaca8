/*
 * Loads a bitmap from an application resource by URI, returning null when no such resource exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace eBook.Utility
{
    public class ImageLoader
    {
        public static BitmapImage LoadImage(string fileName)
        {
            BitmapImage bi = new BitmapImage();
            // The name is accepted as relative or absolute; a null result from GetResourceStream
            // leads to the null return below.
            StreamResourceInfo sri = Application.GetResourceStream(new Uri(fileName, UriKind.RelativeOrAbsolute));
            if (sri != null)
            {
                bi.SetSource(sri.Stream);
                return bi;
            }
            return null;
        }
    }
}
