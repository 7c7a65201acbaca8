// Replacement for GifImageLib's GifImage, the control that shows an animated GIF on a page
// (Silverlight's own imaging shows no GIF). The stream is decoded into its frames by the
// registered ImageTools decoders; each frame becomes a PNG BitmapImage in BasedImage, and a
// DispatcherTimer steps through them with each frame's own delay.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ImageTools;
using ImageTools.IO;
using ImageTools.IO.Gif;
using ImageTools.IO.Png;

namespace GifImageLib
{
    public class GifImage : UserControl
    {
        readonly DispatcherTimer _timer = new DispatcherTimer();
        readonly List<BitmapImage> _frames = new List<BitmapImage>();
        readonly List<int> _delays = new List<int>();
        int _currentFrame;
        Uri _uriSource;

        static GifImage()
        {
            Decoders.AddDecoder<GifDecoder>();
        }

        public GifImage()
        {
            BasedImage = new Image();
            Content = BasedImage;
            _timer.Tick += OnTimerTick;
        }

        /// <summary>The image that shows the current frame, sized to the GIF.</summary>
        public Image BasedImage { get; private set; }

        /// <summary>Setting it downloads the GIF and shows it once it has arrived.</summary>
        public Uri UriSource
        {
            get { return _uriSource; }
            set
            {
                _uriSource = value;
                ClearImage();
                if (value == null)
                    return;
                WebClient client = new WebClient();
                client.OpenReadCompleted += (s, e) =>
                {
                    if (e.Error == null && _uriSource == value)
                        LoadCompletely(e.Result);
                };
                client.OpenReadAsync(value);
            }
        }

        public void SetSoruce(Stream stream)
        {
            LoadCompletely(stream);
        }

        /// <summary>Decodes every frame before the first one is shown, then starts the animation.</summary>
        public void LoadCompletely(Stream stream)
        {
            ClearImage();
            ExtendedImage image = new ExtendedImage();
            image.SetSource(stream);
            foreach (ImageFrame frame in image.Frames)
            {
                MemoryStream png = new MemoryStream();
                PngEncoder.Encode(frame, png);
                png.Position = 0;
                BitmapImage bitmap = new BitmapImage();
                bitmap.SetSource(png);
                _frames.Add(bitmap);
                // A delay of 0 is shown as 100 ms, as browsers do.
                _delays.Add(frame.DelayTime > 0 ? frame.DelayTime : 100);
            }
            BasedImage.Width = image.PixelWidth;
            BasedImage.Height = image.PixelHeight;
            ShowFrame(0);
            if (_frames.Count > 1)
                _timer.Start();
        }

        /// <summary>Stops the animation and lets the frames go.</summary>
        public void ClearImage()
        {
            _timer.Stop();
            _frames.Clear();
            _delays.Clear();
            BasedImage.Source = null;
        }

        /// <summary>Sizes the GIF; its callers place it themselves (Canvas.Left/Top), so x and y
        /// do not move it.</summary>
        public void SetSize(double x, double y, double width, double height)
        {
            Width = width;
            Height = height;
        }

        void OnTimerTick(object sender, EventArgs e)
        {
            if (_frames.Count > 0)
                ShowFrame((_currentFrame + 1) % _frames.Count);
        }

        void ShowFrame(int index)
        {
            _currentFrame = index;
            BasedImage.Source = _frames[index];
            _timer.Interval = TimeSpan.FromMilliseconds(_delays[index]);
        }
    }
}
