using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Windows.Browser;

using eBook.Model;
using eBook.Utility;

using System.Windows.Threading;

namespace eBook.Control
{
    public class PlayControlBase
    {
        public PlayMode playMode = PlayMode.Auto;

        public IProject project;
        protected DispatcherTimer timer; // 計時器
        protected DateTime startTime;
        public EventHandler Completed;
        protected Duration duration;

        protected MediaElement mediaElement;
        protected MediaElement bgMusicMediaElement;

        protected IProcedureSlice currentProcedure;

        /// <summary>
        /// Cleared while a delayed page turn is pending and set again when the turn runs. Other
        /// code can read it to tell whether the user acted during the wait.
        /// </summary>
        public bool CanUserReaction = true;//連番模式或者自動模式時使用，此時用來判斷使用者是有在換頁途中做動作。
        protected int flipPageInterval = 500;//換頁中的時間()非計時器部分

        public PlayControlBase()
        {
        }

        #region Properties

        public MediaElement MediaElement1
        {
            get
            {
                return mediaElement;
            }
            set
            {
                // When cleared, the handler is detached from the old element first. This assumes
                // an element was set before, since a null old value would throw here.
                if (value == null)
                {
                    mediaElement.CurrentStateChanged -= new RoutedEventHandler(MediaElement1_CurrentStateChanged);
                    mediaElement = value;
                }
                else
                {
                    mediaElement = value;
                    // Removing before adding keeps the handler attached at most once, even when
                    // the same element is assigned again.
                    mediaElement.CurrentStateChanged -= new RoutedEventHandler(MediaElement1_CurrentStateChanged);
                    mediaElement.CurrentStateChanged += new RoutedEventHandler(MediaElement1_CurrentStateChanged);
                }
            }
        }

        public MediaElement BgMusicMediaElement
        {
            get
            {
                return bgMusicMediaElement;
            }
            set
            {
                bgMusicMediaElement = value;
            }
        }

        public IProject Project
        {
            get
            {
                return project;
            }
            set
            {
                project = value;
                (project as DefaultProject).SliceIndexChanged -= new EventHandler(ProjectSliceChanged);
                (project as DefaultProject).SliceIndexChanged += new EventHandler(ProjectSliceChanged);
            }
        }

        #endregion

        #region Time

        public virtual void BeginTimer()
        {
            // A new timer is created on every call. Callers should stop the previous one, or both
            // timers keep ticking into Timer_Tick.
            timer = new DispatcherTimer();

            startTime = DateTime.Now;

            int totalMilliSeconds = 0;
            if (project != null)
            {
                IProcedureSlice ps = (project as DefaultProject).CurrentProcedure;

                // This value is computed but never used. The real timeout is worked out again on
                // each tick in Timer_Tick.
                totalMilliSeconds = ps.IntervalSeconds * 100;
            }
            else
            {
                totalMilliSeconds = 200;
            }

            // Polls every 10 ms. The elapsed time is measured against startTime, so tick jitter
            // does not add up over time.
            timer.Interval = TimeSpan.FromMilliseconds(10);
            timer.Tick += new EventHandler(Timer_Tick);
            timer.Start();
        }

        int movieStartTime;

        MediaElement VodeoObject;

        public void MovieStart(MediaElement videoObject)
        {
            double millisec = DateTime.Now.Subtract(startTime).TotalMilliseconds;

            // Stores the playback offset plus 3000 ms, e.g. called 1200 ms after BeginTimer gives
            // 4200.
            movieStartTime = (int)millisec + 3000;

            VodeoObject = videoObject;
        }

        public virtual void Timer_Tick(object sender, EventArgs e)
        {
            int totalMillisec=0;

            double millisec = DateTime.Now.Subtract(startTime).TotalMilliseconds;

            //判断时间未到？
            IProcedureSlice ps;

            if (project != null)
            {
                ps = (project as DefaultProject).CurrentProcedure;

                // Page time is IntervalSeconds × 1000, e.g. 5 seconds gives a 5000 ms wait.
                // Without a project the wait is 2000 ms.
                totalMillisec = ps.IntervalSeconds * 1000;//秒
            }
            else
            {
                totalMillisec = 2000;
            }

            if (millisec > totalMillisec)
            {

                // The timer is stopped before advancing, so a single expiry moves at most one
                // page. It only moves on while playing in Auto mode.
                if (timer != null)
                {
                    timer.Stop();
                }

                if (PlayFunction.playState == PlayState.Playing)
                {
                    if (playMode == PlayMode.Auto)
                    {
                        this.PlayNext();
                    }
                }
            }
        }

        public void StopTimer()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= new EventHandler(Timer_Tick);
                timer = null;
            }
        }

        #endregion

        public virtual void LoadNextProcedureSlice()
        {

        }

        public virtual void PlayNext()
        {
        }

        public virtual void PlayPrev()
        {
        }

        #region PlayPrev Method

        #endregion

        #region PlayNext Method

        protected void Video_MediaElement1_CurrentStateChanged(object sender, RoutedEventArgs e)//批改播放時會用到。
        {
            MediaElement currentMe = sender as MediaElement;

            bool playState = (PlayFunction.playState == PlayState.Playing);

            if (playState)
            {
                // Any state other than Playing or Opening (ended, paused, stopped) counts as
                // finished, and the page timer starts.
                if (currentMe.CurrentState != MediaElementState.Playing && currentMe.CurrentState != MediaElementState.Opening)
                {
                    // Detaches MediaElement1_CurrentStateChanged, not this method. This handler
                    // stays attached.
                    currentMe.CurrentStateChanged -= new RoutedEventHandler(MediaElement1_CurrentStateChanged);

                    this.BeginTimer();
                }
            }
        }

        protected void MediaElement1_CurrentStateChanged(object sender, RoutedEventArgs e)
        {
            MediaElement currentMe = sender as MediaElement;

            if (PlayFunction.playState == PlayState.Playing &&
                currentMe.CurrentState != MediaElementState.Playing &&
                currentMe.CurrentState != MediaElementState.Opening)
            {
                this.BeginTimer();
            }
        }

        protected void StopAllFlashObjects()
        {
            HtmlPage.Window.Invoke("changeFlash", new object[] { "aaa", 0 });
        }

        protected virtual void SlBgVolumeControl_ValueChanged(object sender, EventArgs e)
        {
            PlayFunction.BackgroundVolume = (sender as Slider).Value;

            this.BackgroundVolumeControl(null);
        }
        protected virtual void SlFgVolumeControl_ValueChanged(object sender, EventArgs e)
        {
            PlayFunction.ForegroundVolume = (sender as Slider).Value;

            this.ForegroundVolumeControl(null);
        }

        public virtual void ForegroundVolumeControl(IProcedureSlice procedure)
        {
            if (project == null)
            {
                return;
            }

            double forgroundVolume = PlayFunction.ForegroundVolume;
            double defaultVolume = 1.0;
            // Foreground volume applies as a direct factor on a full volume of 1.0, e.g. a slider
            // value of 0.6 sets each video to 0.6.
            double ratio = forgroundVolume / 1.0;

            defaultVolume *= ratio;
            if (mediaElement != null)
            {
                mediaElement.Volume = defaultVolume;
            }

            IProcedureSlice procedureSliceForVolumnControl;
            // A null argument means the page currently shown by the project.
            if (procedure == null)
                procedureSliceForVolumnControl = (project as DefaultProject).CurrentProcedure;
            else
                procedureSliceForVolumnControl = procedure;

            if (procedureSliceForVolumnControl != null)
            {
                // Covers videos placed directly on the page, videos one level inside an
                // ImageSection, and VideoSection players.
                foreach (UIElement ui in ((DefaultMotherboard)procedureSliceForVolumnControl.Motherboard).Children)
                {
                    if (ui is VideoObject)
                    {
                        VideoObject vo = ui as VideoObject;
                        double volume = 1.0;

                        volume *= ratio;

                        vo.MediaObject.Volume = volume;
                    }
                    if (ui is ImageSection)
                    {
                        foreach (UIElement uiInSection in ((ImageSection)(ui)).Children)
                        {
                            if (uiInSection is VideoObject)
                            {
                                VideoObject vo = uiInSection as VideoObject;
                                double volume = 1.0;

                                volume *= ratio;
                                if (vo.MediaObject != null)
                                {
                                    vo.MediaObject.Volume = volume;
                                }
                            }
                        }
                    }
                    if (ui is VideoSection)
                    {
                        VideoSection vo = ui as VideoSection;
                        double volume = 1.0;

                        volume *= ratio;
                        if (vo.ObjMedia != null)
                        {
                            vo.ObjMedia.Volume = volume;
                        }
                    }
                }
            }
        }

        public virtual void BackgroundVolumeControl(IProcedureSlice procedure)
        {
            if (project == null)
            {
                return;
            }
            double value = PlayFunction.BackgroundVolume;
            // The project stores volume as a percentage, so 80 becomes 0.8.
            double ratio = (project as DefaultProject).BackgroundMusicVolume / 100.0;
            double defaultVolume = 0.0;
            double volumeRatio = value / 1.0;

            IProcedureSlice procedureSliceForVolumnControl;
            if (procedure == null)
                procedureSliceForVolumnControl = (project as DefaultProject).CurrentProcedure;
            else
                procedureSliceForVolumnControl = procedure;

            if (procedureSliceForVolumnControl != null)
            {
                double specialBgMusicVolume = (procedureSliceForVolumnControl as GeneralProcedureSlice).BackgroundMusicVolume / 100.0;
                string playBgMusic = (procedureSliceForVolumnControl as GeneralProcedureSlice).PlayBackgroundMusic;

                // A page value of "0" mutes background music for that page. In project version "1"
                // it also pauses the player, and any other value resumes it.
                if (playBgMusic == "0")
                {
                    defaultVolume = 00;

                    if (Config.ProjectVersion == "1")
                    {
                        // Assumes the background player is set; unlike the volume assignment
                        // below, these calls have no null check.
                        bgMusicMediaElement.Pause();
                    }
                }
                else
                {
                    if (Config.ProjectVersion == "1")
                    {
                        bgMusicMediaElement.Play();
                    }
                    // A page volume of -1 (stored as -100) means use the project volume. For
                    // example, project 80 with slider 0.5 gives 0.4, and page 60 with slider 0.5
                    // gives 0.3.
                    if (specialBgMusicVolume == -1)
                    {
                        defaultVolume = ratio * volumeRatio;
                    }
                    else
                    {
                        defaultVolume = (specialBgMusicVolume * volumeRatio);
                    }
                }
            }
            else
            {
                defaultVolume = ratio * volumeRatio;
            }

            if (bgMusicMediaElement != null)
            {
                bgMusicMediaElement.Volume = defaultVolume;
            }
        }

        public virtual void Dispose()
        {
        }

        protected void Disposing()
        {
            if (bgMusicMediaElement != null)
            {
                // The end handler is only removed for versions other than "1". That handler
                // provides the looping added in LoadBackgroundMusic.
                if (Config.ProjectVersion != "1")
                {
                    bgMusicMediaElement.MediaEnded -= new RoutedEventHandler(BackgroundMusicEnded);
                }
            }
            if (project != null)
            {
                (project as DefaultProject).SliceIndexChanged -= ProjectSliceChanged;
                foreach (GeneralProcedureSlice ps in project.ProcedureList.ProcedureSlice)
                {
                    ps.ActionComplete -= ProcedureActionComplete;
                }
            }
        }

        protected virtual void ProcedureActionComplete(object sender, EventArgs e)
        {
        }

        public void LoadBackgroundMusic(MediaElement mediaElement)
        {
            String fileName = String.Empty;
            double volume = 0.0;
            if (project != null)
            {
                fileName = (project as DefaultProject).BackgroundMusicFileName;
                volume = (project as DefaultProject).BackgroundMusicVolume / 100.0;
            }
            if (!String.IsNullOrEmpty(fileName))
            {
                PlayFunction.PlayAudio(mediaElement, fileName, volume, false);

                // Removing before adding keeps a single loop handler when music is loaded again.
                mediaElement.MediaEnded -= new RoutedEventHandler(BackgroundMusicEnded);
                mediaElement.MediaEnded += new RoutedEventHandler(BackgroundMusicEnded);
            }
        }

        public void PlayBackgroundMusic(Boolean isPlay)
        {
            if (bgMusicMediaElement != null)
            {
                if (bgMusicMediaElement.Source != null)
                {
                    if (isPlay)
                    {
                        bgMusicMediaElement.Play();
                    }
                    else
                    {
                        bgMusicMediaElement.Pause();
                    }
                }
            }
        }

        public virtual void SetSize()
        {
        }

        //parent : mediaElement
        protected void BackgroundMusicEnded(object sender, EventArgs e)
        {
            MediaElement audio = sender as MediaElement;
            if (audio != null)
            {
                // Rewinds to zero and plays again, so the background track loops without end.
                audio.Position = new TimeSpan(0);
                audio.Play();
            }
        }

        #endregion

        #region Judge

        protected virtual void JudgeMedia()
        {
            // If the page has no narration or video, the page timer starts at once. Otherwise the
            // media's state change starts it later.
            bool state = LoadMedia();

            if (!state)
            {
                BeginTimer();
            }
        }

        protected bool LoadMedia()
        {
            int currentSliceIndex = project.CurrentSliceIndex;


            IProcedureSlice tempGeneralProcedureSlice = project.ProcedureList.ProcedureSlice[currentSliceIndex];

            bool videoState = false;
            // The first VideoSection with a file, or the first ImageSection with audio, wins in
            // child order. Video is preferred only when it comes first.
            foreach (UIElement ui in ((Canvas)tempGeneralProcedureSlice.Motherboard).Children)
            {
                if (ui is VideoSection)
                {
                    VideoSection vs = ui as VideoSection;
                    if (vs.VideoFileName != "")
                    {
                        PlayVideo();
                        return true;
                    }
                }

                if (ui is ImageSection)
                {
                    ImageSection im = ui as ImageSection;
                    if (im.AudioFileName != "")
                    {
                        PlayAudio();
                        return true;
                    }
                }
            }
            return false;
        }

        protected void PlayAudio()
        {
            int currentSliceIndex = project.CurrentSliceIndex;
            IProcedureSlice tempGeneralProcedureSlice = project.ProcedureList.ProcedureSlice[currentSliceIndex];

            foreach (UIElement ui in ((DefaultMotherboard)tempGeneralProcedureSlice.Motherboard).Children)
            {
                ImageSection im = ui as ImageSection;

                if (im != null)
                {
                    // Every ImageSection on the page plays into the same element, so with more
                    // than one, the last one loaded takes over. Each failed load starts another
                    // timer.
                    bool state = PlayFunction.PlayAudio(mediaElement, im.AudioFileName, 1.0, true);
                    if (!state)
                    {
                        BeginTimer();
                    }
                }
            }
        }

        protected virtual void PlayVideo()
        {

        }

        #endregion

        #region Button Event

        protected virtual void btnPrevPage_Click(object sender, RoutedEventArgs e)
        {

        }

        protected virtual void btnNextPage_Click(object sender, RoutedEventArgs e)
        {

        }

        protected virtual void btnPlay_Click(object sender, RoutedEventArgs e)
        {

        }

        protected virtual void btnStop_Click(object sender, EventArgs e)
        {

        }


        protected virtual void btnAuto_Click(object sender, EventArgs e)
        {

        }

        protected virtual void btnMute_Click(object sender, EventArgs e)
        {

        }

        #endregion

        protected void SwitchVolumeControlDisplay(VolumeControlTarget state)
        {
            Image imgForegroundMusic;
            BitmapImage source;

            string sourceFileName = "";
            switch (state)
            {
                case VolumeControlTarget.Foreground:
                    PlayFunction.VolumeTarget = VolumeControlTarget.Foreground;
                    sourceFileName = "/eBook;component/Images/Q/Voice.png";
                    break;
                case VolumeControlTarget.Background:
                    PlayFunction.VolumeTarget = VolumeControlTarget.Background;
                    sourceFileName = "/eBook;component/Images/Q/BgMusic.png";

                    break;
                    
            }

            imgForegroundMusic = new Image();
            imgForegroundMusic.Width = 23;
            imgForegroundMusic.Height = 23;

            source = new BitmapImage(new Uri(sourceFileName, UriKind.Relative));
            imgForegroundMusic.Source = source;
            imgForegroundMusic.Stretch = Stretch.Fill;
        }

        protected void ProjectSliceChanged(object sender, EventArgs e)
        {
            // The cursor is reset before the new page loads, so a custom cursor from the previous
            // page does not carry over.
            PlayFunction.customizeCursor = CustomizeCursor.Default;

            this.LoadNextProcedureSlice();
        }

        public void StopVideoSection()
        {
            foreach (IProcedureSlice procedureSliceInProject in project.ProcedureList.ProcedureSlice)
            {
                foreach (UIElement ui in (procedureSliceInProject.Motherboard as Canvas).Children)
                {
                    VideoSection vs = ui as VideoSection;
                    if (vs != null)
                    {
                        // Every page's video is stopped and rewound, not only the current page's,
                        // so a later visit starts from the beginning.
                        vs.ObjMedia.AutoPlay = false;
                        vs.ObjMedia.Stop();
                        vs.ObjMedia.Position = new TimeSpan(0);
                        vs.ObjMedia.CurrentStateChanged -= new RoutedEventHandler(Video_MediaElement1_CurrentStateChanged);
                    }
                }
            }
        }

        public virtual void DisplayAnswer()
        { 
        }

        private delegate void GotoSliceWhichIsNextDelegate();//Delegate

        public void GotoSliceWhichIsNext()
        {

            this.CanUserReaction = true;
            // "-1" means go on to the next page in order. Any other value is taken as an absolute
            // page index and must parse as an integer.
            if (this.currentProcedure.CustomNextProcedureSliceIndex == "-1")
                this.project.CurrentSliceIndex += 1;
            else
            {
                int sliceint = Convert.ToInt32(this.currentProcedure.CustomNextProcedureSliceIndex);
                this.project.CurrentSliceIndex = sliceint;
            }
        }

        int currentPage = 0;
        /// <summary>
        /// Waits the page's interval on a background thread, then advances on the UI thread.
        /// </summary>
        public void delayIntervalSecond()
        {
            this.CanUserReaction = false;
            // The page index at the start of the wait is kept so the jump can be dropped if the
            // page has already changed.
            this.currentPage = project.CurrentSliceIndex;
            Thread concurrentThread = new Thread(new ThreadStart(this.sleepThread));
            concurrentThread.Start();
        }

        public void sleepThread()
        {
            // Reads currentProcedure after the sleep, so a page change during the wait uses the
            // new page's Motherboard for dispatch.
            Thread.Sleep(currentProcedure.IntervalSeconds  *1000);
            if (this.project != null)
            {

                // Moves on only if the user stayed on the same page. Otherwise the pending turn is
                // dropped and CanUserReaction stays false.
                if (this.currentPage == this.project.CurrentSliceIndex)
                {
                    (currentProcedure.Motherboard as Canvas).Dispatcher.BeginInvoke(
                        new GotoSliceWhichIsNextDelegate(GotoSliceWhichIsNext));
                    
                }
            }
        }
    }
}
