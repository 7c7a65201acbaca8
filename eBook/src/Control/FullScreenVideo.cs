using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace eBook.Control
{
    /// <summary>
    /// A video played over the whole reading screen, for the video a message window opens
    /// with it. It stays hidden until StartPlayVideo. When the video has played to its end, or
    /// the reader clicks it away, the screen hides again and FinishEvent is raised once for that
    /// playing; close() hides it without that.
    /// </summary>
    public class FullScreenVideo : UserControl
    {
        private Grid layoutRoot;
        private MediaElement media;

        public event EventHandler FinishEvent;

        public FullScreenVideo()
        {
            media = new MediaElement();
            media.AutoPlay = false;
            media.Stretch = Stretch.Uniform;
            media.MediaEnded += (sender, e) => Finish();

            layoutRoot = new Grid();
            layoutRoot.Background = new SolidColorBrush(Colors.Black);
            layoutRoot.Children.Add(media);
            layoutRoot.MouseLeftButtonUp += (sender, e) => Finish();

            Content = layoutRoot;
            Visibility = Visibility.Collapsed;
        }

        public void setMediaSource(Uri source)
        {
            media.Source = source;
        }

        public void StartPlayVideo()
        {
            Visibility = Visibility.Visible;
            media.Position = TimeSpan.Zero;
            media.Play();
        }

        public void close()
        {
            media.Stop();
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The handlers are dropped after they ran, so the next playing starts without them.
        /// </summary>
        private void Finish()
        {
            if (Visibility != Visibility.Visible)
                return;

            close();
            EventHandler finished = FinishEvent;
            FinishEvent = null;
            if (finished != null)
                finished(this, EventArgs.Empty);
        }
    }
}
