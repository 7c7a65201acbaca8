// Stand-in for Silverlight's System.Windows.Media.Imaging: BitmapImage keeps its Uri or stream and
// reads its pixel size from the picture's header (through SixLabors.ImageSharp; a file, or a file of
// the package, is read; nothing is downloaded), and WriteableBitmap holds a plain pixel array
// (an element "rendered" into it leaves the pixels blank, as nothing is drawn here). A BitmapImage
// given a UriSource reports it when the host lets time pass (DispatcherTimer.TickRunning): its
// ImageOpened, or ImageFailed when no picture was read, then those of the brushes and images
// showing it.
using System.Collections.Generic;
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

        /// <summary>The bitmaps given a UriSource since time last passed.</summary>
        static readonly List<BitmapImage> Given = new List<BitmapImage>();

        Uri _uriSource;
        bool _read;

        /// <summary>A file's address, or a package file's (relative); its pixel size is read from it.</summary>
        public Uri UriSource
        {
            get { return _uriSource; }
            set
            {
                Give(value);
                _uriSource = value;
                // A file's path may be written with '\', which Windows takes as a separator.
                string path = value != null && value.IsAbsoluteUri && value.IsFile ? value.LocalPath.Replace('\\', Path.DirectorySeparatorChar) : null;
                if (path != null && File.Exists(path))
                    using (Stream file = File.OpenRead(path))
                        ReadSize(file);
                else if (value != null && !value.IsAbsoluteUri)
                {
                    Resources.StreamResourceInfo package = Application.GetResourceStream(value);
                    if (package != null)
                        using (package.Stream)
                            ReadSize(package.Stream);
                }
            }
        }

        public BitmapCreateOptions CreateOptions { get; set; }

        public override void SetSource(Stream streamSource)
        {
            long start = streamSource.CanSeek ? streamSource.Position : 0;
            ReadSize(streamSource);
            if (streamSource.CanSeek)
                streamSource.Position = start;
        }

        /// <summary>The picture's pixel size from its header; 0 for what is no picture.</summary>
        void ReadSize(Stream stream)
        {
            SixLabors.ImageSharp.IImageInfo info = null;
            try
            {
                info = SixLabors.ImageSharp.Image.Identify(stream);
            }
            catch (SixLabors.ImageSharp.ImageFormatException)
            {
            }
            PixelWidth = info == null ? 0 : info.Width;
            PixelHeight = info == null ? 0 : info.Height;
            _read = info != null;
        }

        /// <summary>A source given (none: nothing to report) is reported when time passes.</summary>
        void Give(Uri uriSource)
        {
            _read = false;
            Given.Remove(this);
            if (uriSource != null)
                Given.Add(this);
        }

        /// <summary>Time passes: each bitmap given a source reports it opened or failed.</summary>
        internal static void ReportGiven()
        {
            foreach (BitmapImage bitmap in Given.ToArray())
                if (Given.Remove(bitmap))
                {
                    ExceptionRoutedEventArgs failed = bitmap._read ? null : new ExceptionRoutedEventArgs(new Exception("AG_E_NETWORK_ERROR"));
                    Raise(bitmap, bitmap.ImageOpened, bitmap.ImageFailed, failed);
                    bitmap.Report(failed);
                }
        }

        /// <summary>A new plug-in: no bitmap of an earlier one reports.</summary>
        internal static void Reset()
        {
            Given.Clear();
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

        /// <summary>A bitmap the size of the element through the transform (a scale of 2 doubles
        /// it); nothing is drawn, so its pixels stay blank.</summary>
        public WriteableBitmap(UIElement element, Transform transform)
            : this((int)Shown(element, transform).Width, (int)Shown(element, transform).Height)
        {
        }

        static Size Shown(UIElement element, Transform transform)
        {
            Rect bounds = new Rect(0, 0, element.RenderSize.Width, element.RenderSize.Height);
            if (transform != null)
                bounds = transform.TransformBounds(bounds);
            return new Size(Math.Ceiling(bounds.Width), Math.Ceiling(bounds.Height));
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
