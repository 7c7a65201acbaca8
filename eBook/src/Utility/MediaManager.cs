/*
 * Plays a list of audio file paths through a MediaElement, one after another. When a track ends,
 * the handler moves to the next path and wraps back to the first.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace eBook.Utility
{
    public class MediaManager
    {
        private MediaElement mediaElement;

        private ObservableCollection<string> files = new ObservableCollection<string>();

        /// <summary>
        /// Holds the count of tracks started after the first; it is only ever incremented and is
        /// wrapped by modulo when used.
        /// </summary>
        private int index = 0;

        private String[] filters = { "*.wav", "*.mp3" };

        public MediaManager()
        {
            try
            {
            }
            catch
            {
            }
        }

        public void PlayList()
        {
            if (files.Count > 0)
            {
                mediaElement.MediaEnded += new RoutedEventHandler(media_MediaEnded);
                mediaElement.Source = new Uri(files[index], UriKind.RelativeOrAbsolute);
                mediaElement.Play();
            }
        }

        private void media_MediaEnded(object sender, RoutedEventArgs e)
        {
            // The increment comes before the modulo: with three files, index 2 becomes 3 and plays
            // files[0].
            mediaElement.Source = new Uri(files[(++index) % files.Count], UriKind.RelativeOrAbsolute);
            mediaElement.Play();
        }
    }
}
