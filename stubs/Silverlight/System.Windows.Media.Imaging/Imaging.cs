// Stand-in for Silverlight's System.Windows.Media.Imaging: BitmapImage keeps its Uri or stream
// (nothing is decoded, so its pixel size stays 0), and WriteableBitmap holds a plain pixel array
// (an element "rendered" into it leaves the pixels blank, as nothing is drawn here).
using System.IO;

namespace System.Windows.Media.Imaging
{
    public enum BitmapCreateOptions
    {
        None = 0,
        DelayCreation = 2,
        IgnoreImageCache = 8,
        BackgroundCreation = 16
    }

    public abstract class BitmapSource : ImageSource
    {
        public int PixelWidth { get; protected set; }

        public int PixelHeight { get; protected set; }

        public virtual void SetSource(Stream streamSource)
        {
        }
    }

    public sealed class BitmapImage : BitmapSource
    {
        public BitmapImage()
        {
        }

        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }

        public BitmapCreateOptions CreateOptions { get; set; }

        /// <summary>The stream last handed to SetSource.</summary>
        internal Stream StreamSource { get; private set; }

        public override void SetSource(Stream streamSource)
        {
            StreamSource = streamSource;
        }

        public event EventHandler<ExceptionRoutedEventArgs> ImageFailed;

        public event EventHandler<RoutedEventArgs> ImageOpened;
    }

    public sealed class WriteableBitmap : BitmapSource
    {
        int[] _pixels;

        public WriteableBitmap(int pixelWidth, int pixelHeight)
        {
            PixelWidth = pixelWidth;
            PixelHeight = pixelHeight;
            _pixels = new int[pixelWidth * pixelHeight];
        }

        public WriteableBitmap(BitmapSource source)
            : this(source.PixelWidth, source.PixelHeight)
        {
            WriteableBitmap bitmap = source as WriteableBitmap;
            if (bitmap != null)
                Array.Copy(bitmap._pixels, _pixels, _pixels.Length);
        }

        /// <summary>A bitmap the size of the element; nothing is drawn, so its pixels stay blank.</summary>
        public WriteableBitmap(UIElement element, Transform transform)
            : this((int)Math.Ceiling(element.RenderSize.Width), (int)Math.Ceiling(element.RenderSize.Height))
        {
        }

        public int[] Pixels
        {
            get { return _pixels; }
        }

        public void Render(UIElement element, Transform transform)
        {
        }

        public void Invalidate()
        {
        }
    }
}
