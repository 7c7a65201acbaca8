/*
 * Drives one MediaElement from a MediaToolbar. The constructor wires the play toggle, stop and
 * mute buttons and the position slider to the element, binds the volume slider two-way to Volume,
 * and starts a 100 ms Storyboard used as a poll timer. Each time the Storyboard completes, the
 * tick copies the play position into the position slider as a fraction of the length and starts it
 * again. State changes restart or stop this loop and swap the button images. While the pointer is
 * over the position slider, slider changes seek the media and the poll is halted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Control;
using System.Windows.Media.Imaging;

namespace eBook.Model
{
    public class ClassPlayMedia
    {
        private MediaToolbar _mediaToolbar1 = null;
        private MediaElement _mediaElement1;
        public MediaElement MediaElement1
        {
            get { return _mediaElement1; }
            set { _mediaElement1 = value; }
        }
        public MediaToolbar MediaToolbar1
        {
            get { return _mediaToolbar1; }
            set { _mediaToolbar1 = value; }
        }

        /// <summary>
        /// Set while the pointer is over the position slider; only then does a slider change seek
        /// the media, so values written by the poll tick do not move the playback position.
        /// </summary>
        private bool isModifying = false;
        private bool hasChangedVolume = false;
        /// <summary>
        /// Empty Storyboard used only as a timer: its Completed event fires after Duration, and the
        /// tick handler calls Begin again to repeat.
        /// </summary>
        private Storyboard _timer = new Storyboard();

        public ClassPlayMedia(MediaToolbar toolbar, MediaElement media)
        {
            _mediaElement1 = media;
            _mediaElement1.CurrentStateChanged -= new RoutedEventHandler(MediaElement1_CurrentStateChanged); 
            _mediaElement1.CurrentStateChanged += new RoutedEventHandler(MediaElement1_CurrentStateChanged); 
            _mediaElement1.DownloadProgressChanged -= new RoutedEventHandler(MediaElement1_DownloadProgressChanged);
            _mediaElement1.DownloadProgressChanged += new RoutedEventHandler(MediaElement1_DownloadProgressChanged); 

            _mediaToolbar1 = toolbar;
            _mediaToolbar1.VideoSlider.ValueChanged -= new RoutedPropertyChangedEventHandler<double>(SlideVideoToPosition_ValueChanged);
            _mediaToolbar1.VideoSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(SlideVideoToPosition_ValueChanged);
            _mediaToolbar1.VideoSlider.MouseEnter -= new System.Windows.Input.MouseEventHandler(SlideVideoToPosition_MouseLeftButtonDown);
            _mediaToolbar1.VideoSlider.MouseEnter += new System.Windows.Input.MouseEventHandler(SlideVideoToPosition_MouseLeftButtonDown);
            _mediaToolbar1.VideoSlider.MouseLeave -= new System.Windows.Input.MouseEventHandler(SlideVideoToPosition_MouseLeftButtonUp);
            _mediaToolbar1.VideoSlider.MouseLeave += new System.Windows.Input.MouseEventHandler(SlideVideoToPosition_MouseLeftButtonUp);
            
            _mediaToolbar1.BtnPlay.Click -= new RoutedEventHandler(PlayPause_Click); 
            _mediaToolbar1.BtnPlay.Click += new RoutedEventHandler(PlayPause_Click); 
            _mediaToolbar1.BtnStop.Click -= new RoutedEventHandler(Stop_Click); 
            _mediaToolbar1.BtnStop.Click += new RoutedEventHandler(Stop_Click); 
            _mediaToolbar1.BtnMute.Click -= new RoutedEventHandler(Mute_Click);  
            _mediaToolbar1.BtnMute.Click += new RoutedEventHandler(Mute_Click);

            // Two-way: dragging the volume slider sets MediaElement.Volume, and changes to Volume
            // move the slider.
            Binding binding = new Binding("Volume");
            binding.Mode = BindingMode.TwoWay;
            binding.Source = _mediaElement1;
            _mediaToolbar1.VolumeSlider.SetBinding(Slider.ValueProperty, binding);
            // Both text fields start collapsed; the download text is still updated by
            // DownloadProgressChanged while hidden.
            _mediaToolbar1.TxtDownLoadPercentage.Visibility = Visibility.Collapsed;
            _mediaToolbar1.TxtViedoPosition.Visibility = Visibility.Collapsed;

            _timer.Duration = TimeSpan.FromMilliseconds(100);
            _timer.Completed += new EventHandler(_timer_Tick);
            // Polling starts at once; a tick before the media has a length is skipped, and the
            // loop then waits for the Playing state to call Begin.
            _timer.Begin();

            ReplaceImageWithPlayingState();
        }

        void _timer_Tick(object sender, EventArgs e)
        {
            // NaturalDuration has no TimeSpan (it is Automatic) until the media opens, so the
            // length is read only once there is one; a zero length is skipped to prevent a divide
            // by zero. A skipped tick does not restart the poll until the state changes to Playing.
            if (MediaElement1.NaturalDuration.HasTimeSpan && MediaElement1.NaturalDuration.TimeSpan.TotalSeconds > 0)
            {
                // Position as a fraction of the length: 30 s into a 120 s clip gives 0.25. The
                // seek handler reverses this by multiplying the value by the length in ticks.
                _mediaToolbar1.VideoSlider.Value = MediaElement1.Position.TotalSeconds / MediaElement1.NaturalDuration.TimeSpan.TotalSeconds;
                
                _timer.Begin();
            }
        }

        void MediaElement1_CurrentStateChanged(object sender, RoutedEventArgs e)
        {
            // Playing resumes the poll; any state other than Playing or Paused (stopped,
            // buffering, opening and so on) stops it. In Paused the timer keeps running and writes
            // the unchanged position.
            if (_mediaElement1.CurrentState == MediaElementState.Playing)
            {
                _timer.Begin();
            }
            else if (_mediaElement1.CurrentState == MediaElementState.Paused)
            {
                // On pause the play toggle is unchecked, so its next click takes the Play path in
                // PlayPause_Click, and Pause is called on the element.
                ToggleButton checkPlay = _mediaToolbar1.BtnPlay;
                checkPlay.IsChecked = false;
                if (checkPlay.IsChecked == true)
                {
                    MediaElement1.Play();
                }
                else
                {
                    MediaElement1.Pause();
                }
            }
            else
            {
                _timer.Stop();
            }
            // Runs after every state change so the play and stop images follow the new state.
            ReplaceImageWithPlayingState();
        }

        void MediaElement1_DownloadProgressChanged(object sender, RoutedEventArgs e)
        {                
            // DownloadProgress runs from 0 to 1 and is scaled to percent with two-digit
            // formatting: 0.456 gives 45.6 and shows "46% 下載"; 1.0 shows "100".
            _mediaToolbar1.txtDownLoadPercentage.Text = string.Format("{0:00}",MediaElement1.DownloadProgress * 100) + "% 下載";
        }
        
        // 當進度條影片位置Slider移動時，影片Element同步移動至該位置
        void SlideVideoToPosition_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Converts the fraction back to a position: 0.25 of a 120 s clip is 0.25 ×
            // 1,200,000,000 ticks = 300,000,000 ticks, i.e. 30 s. It is computed on every change
            // but applied only while isModifying is set.
            long ticks = (long)((sender as Slider).Value * MediaElement1.NaturalDuration.TimeSpan.Ticks);
            TimeSpan newposition = new TimeSpan(ticks);

            if (isModifying)
            {
                MediaElement1.Position = newposition;
            }

            // Keeps the play toggle checked while the media plays, so a later click on it pauses.
            if (_mediaElement1.CurrentState == MediaElementState.Playing)
            {
                _mediaToolbar1.BtnPlay.IsChecked = true;
            }
        }

        // 影片播放或暫停
        void PlayPause_Click(object sender, RoutedEventArgs e)
        {
            // The toggle has already flipped IsChecked when Click fires, so checked means play was
            // asked for and unchecked means pause.
            ToggleButton checkPlay = sender as ToggleButton;
            if (checkPlay.IsChecked == true)
            {
                MediaElement1.Play();
            }
            else
            {
                MediaElement1.Pause();
            }
        }

        void Stop_Click(object sender, RoutedEventArgs e)
        {
            // Moves the thumb back to 0 before stopping; this does not seek unless the pointer is
            // over the slider.
            _mediaToolbar1.VideoSlider.Value = 0;
            MediaElement1.Stop();
            // Unchecks the play toggle when it is checked, so the next click on it starts playback
            // again.
            if (_mediaToolbar1.BtnPlay.IsChecked == true)
            {
                _mediaToolbar1.BtnPlay.IsChecked = _mediaToolbar1.BtnPlay.IsChecked == true ? false : true;
            }
        }


        void Mute_Click(object sender, RoutedEventArgs e)
        {
            Button sd = sender as Button;
            BitmapImage _BitmapImage;
            Image myImage = new Image();
            string sourceString;
            // Mute state is read from the element, not the button; the button content is replaced
            // by a new Image showing the new state.
            if (_mediaElement1.IsMuted == false)
            {
                _mediaElement1.IsMuted = true;
                sourceString = "/eBook;component/Images/btnmute2.png";
            }
            else
            {
                _mediaElement1.IsMuted = false;
                sourceString = "/eBook;component/Images/btnvolumeinc2.png";
            }
            _BitmapImage = new BitmapImage(new Uri(sourceString, UriKind.Relative));
            myImage.Source = _BitmapImage;
            sd.Content = myImage;
        }

        void SlideVideoToPosition_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            // Wired to MouseEnter: from here seeks follow the slider, and during playback the poll
            // stops so its updates do not pull the thumb away from the user.
            isModifying = true;
            if (_mediaElement1.CurrentState == MediaElementState.Playing)
            {
                _timer.Stop();
            }
        }

        void SlideVideoToPosition_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            // Wired to MouseLeave: seeking ends and the poll resumes if the media is playing;
            // otherwise the next Playing state change restarts it.
            isModifying = false;
            if (_mediaElement1.CurrentState == MediaElementState.Playing)
            {
                _timer.Begin();
            }
        }

        /// <summary>
        /// Removes the handlers and nulls the references, so no other member may be called
        /// afterwards. The slider mouse handlers and the volume binding are removed as well.
        /// </summary>
        public void Dispose()
        {
            _mediaElement1.CurrentStateChanged -= new RoutedEventHandler(MediaElement1_CurrentStateChanged);
            _mediaElement1.DownloadProgressChanged -= new RoutedEventHandler(MediaElement1_DownloadProgressChanged);
            _mediaElement1 = null;
            _mediaToolbar1.VideoSlider.ValueChanged -= new RoutedPropertyChangedEventHandler<double>(SlideVideoToPosition_ValueChanged);
            _mediaToolbar1.BtnPlay.Click -= new RoutedEventHandler(PlayPause_Click);
            _mediaToolbar1.BtnStop.Click -= new RoutedEventHandler(Stop_Click);
            _mediaToolbar1.BtnMute.Click -= new RoutedEventHandler(Mute_Click);
            _mediaToolbar1.VideoSlider.MouseEnter -= new System.Windows.Input.MouseEventHandler(SlideVideoToPosition_MouseLeftButtonDown);
            _mediaToolbar1.VideoSlider.MouseLeave -= new System.Windows.Input.MouseEventHandler(SlideVideoToPosition_MouseLeftButtonUp);
            _mediaToolbar1.VolumeSlider.ClearValue(Slider.ValueProperty);
            _mediaToolbar1 = null;
            
            // Stopped and unhooked so no further tick runs once the element and toolbar references
            // are gone.
            _timer.Stop();
            _timer.Completed -= new EventHandler(_timer_Tick);
            _timer = null;
        }

        /// <summary>
        /// Chooses images by state: Playing gets btnpause2 and btnstopv1, Paused gets btnplayv2 and
        /// btnstopv1, any other state gets btnplayv1 and btnstopv2. Each call builds new Image and
        /// BitmapImage objects.
        /// </summary>
        void ReplaceImageWithPlayingState()
        {
            if (_mediaElement1.CurrentState == MediaElementState.Playing)
            {
                BitmapImage _BitmapImage = new BitmapImage(new Uri("/eBook;component/Images/btnpause2.png", UriKind.Relative));
                Image myImage = new Image();
                myImage.Source = _BitmapImage;
                _mediaToolbar1.BtnPlay.Content = myImage;

                _BitmapImage = new BitmapImage(new Uri("/eBook;component/Images/btnstopv1.png", UriKind.Relative));
                myImage = new Image();
                myImage.Source = _BitmapImage;
                _mediaToolbar1.BtnStop.Content = myImage;
            }
            else if (_mediaElement1.CurrentState == MediaElementState.Paused)
            {
                BitmapImage _BitmapImage = new BitmapImage(new Uri("/eBook;component/Images/btnplayv2.png", UriKind.Relative));
                Image myImage = new Image();
                myImage.Source = _BitmapImage;
                _mediaToolbar1.BtnPlay.Content = myImage;

                _BitmapImage = new BitmapImage(new Uri("/eBook;component/Images/btnstopv1.png", UriKind.Relative));
                myImage = new Image();
                myImage.Source = _BitmapImage;
                _mediaToolbar1.BtnStop.Content = myImage;
            }
            else
            {
                BitmapImage _BitmapImage = new BitmapImage(new Uri("/eBook;component/Images/btnplayv1.png", UriKind.Relative));
                Image myImage = new Image();
                myImage.Source = _BitmapImage;
                _mediaToolbar1.BtnPlay.Content = myImage;

                _BitmapImage = new BitmapImage(new Uri("/eBook;component/Images/btnstopv2.png", UriKind.Relative));
                myImage = new Image();
                myImage.Source = _BitmapImage;
                _mediaToolbar1.BtnStop.Content = myImage;
            }
        }
    }
}
