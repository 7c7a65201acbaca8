/*
 * Drives slide-by-slide playback of a book project. A polling DispatcherTimer moves to the next
 * slice once the current slice's interval has passed, and media state changes restart that timer.
 * Rule and touch actions pick the target slice through GotoSliceWhichIsNext. The project, the
 * current procedure slice and the foreground and background MediaElements are shared with
 * overriding subclasses, while global play state, volumes and the canvas host come from
 * PlayFunction. Setting Project subscribes ProjectSliceChanged, which reloads the slice, records
 * page loads and refreshes the book; Disposing removes that subscription.
 */
namespace eBook.Control
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using eBook.Model;
    using eBook.Model.Object;
    using eBook.Model.ObjectV2;
    using eBook.Utility;
    using System.Xml.Linq;

    public partial class PlayControlBase
    {
        /// <summary>
        /// Read by almost every member. Assigning this field directly skips the SliceIndexChanged
        /// subscription that the Project setter adds. StopVideoSection fills it from the canvas
        /// host when it is null.
        /// </summary>
        public IProject project;

        /// <summary>
        /// Flag for playing mode(Auto,Manual,Continue).
        /// </summary>
        public PlayMode playMode = PlayMode.Auto;

        /// <summary>
        /// Timer for play plugin
        /// </summary>
        protected System.Windows.Threading.DispatcherTimer timer;

        /// <summary>
        /// Record time for control the play iterval
        /// </summary>
        protected DateTime startTime;

        /// <summary>
        /// Indicates whether or not the User is able to create some input on the present procedure.
        /// </summary>
        public bool CanUserReaction = true;

        /// <summary>
        /// Event of auto self end
        /// </summary>
        public event EventHandler Completed;

        protected System.Windows.Duration duration;

        /// <summary>
        /// player
        /// </summary>
        protected System.Windows.Controls.MediaElement mediaElement;

        /// <summary>
        /// Background music player behind BgMusicMediaElement; BackgroundVolumeControl,
        /// PlayBackgroundMusic and Disposing check it for null before touching it.
        /// </summary>
        protected System.Windows.Controls.MediaElement bgMusicMediaElement;

        /// <summary>
        /// Distinct from DefaultProject.CurrentProcedure. The members here read this field for the
        /// slice interval, the motherboard dispatcher and the custom next index, while the timer
        /// and volume code ask the project for its CurrentProcedure instead.
        /// </summary>
        protected IProcedureSlice currentProcedure;

        /// <summary>
        /// The teacher was set to 3 seconds later from the start movie playback. This will be executed when it is transferred from the slide - flipping.
        /// </summary>
        private int movieStartTime;

        /// <summary>
        /// Snapshot of CurrentSliceIndex taken by the delay methods. sleepThread compares against
        /// it so that it skips the jump if the slice changed while it was waiting.
        /// </summary>
        private int currentPage = 0;

        /// <summary>
        /// True after background music was last told to play. Set by PlayBackgroundMusic, and by
        /// BackgroundVolumeControl when the project version is "1".
        /// </summary>
        public bool backgroupMusicState = false;

        /// <summary>
        /// Holds backgroupMusicState as it was before the last PlayBackgroundMusic call, so callers
        /// can restore it afterwards.
        /// </summary>
        public bool backgroupMusicPreState = false;

        /// <summary>
        /// Seconds that sleepThread waits. The delay methods set it before they start the worker
        /// thread.
        /// </summary>
        private int waitsec = -1;

        public MediaElement _VodeoObject
        {
            get { return VodeoObject; }
            set { VodeoObject = value; }
        }

        /// <summary>
        /// The video element last passed to MovieStart.
        /// </summary>
        private MediaElement VodeoObject;

        public MediaElement MediaElement1
        {
            get { return mediaElement; }
            set
            {
                // Assumes an element is already set: the handler is detached from the previous
                // element before the field is cleared.
                if (value == null)
                {
                    mediaElement.CurrentStateChanged -= MediaElement1_CurrentStateChanged;
                    mediaElement = value;
                }
                else
                {
                    mediaElement = value;
                    // Removing the handler before adding it keeps a single subscription when the
                    // same element is assigned again.
                    mediaElement.CurrentStateChanged -= MediaElement1_CurrentStateChanged;
                    mediaElement.CurrentStateChanged += MediaElement1_CurrentStateChanged;
                }
            }
        }

        public MediaElement BgMusicMediaElement
        {
            get { return bgMusicMediaElement; }
            set { bgMusicMediaElement = value; }
        }

        /// <summary>
        /// Package of book (PageContentFile, PageComponentFileList, ProcedureList, PublisherID, NoteMenuList)
        /// </summary>
        public eBook.Model.IProject Project
        {
            get { return project; }
            set
            {
                // The setter needs a DefaultProject. A null value fails on the event access, and
                // any other IProject type fails the cast. Removing before adding keeps a single
                // ProjectSliceChanged subscription when the same project is set twice.
                project = value;

                ((DefaultProject)project).SliceIndexChanged -= ProjectSliceChanged;
                ((DefaultProject)project).SliceIndexChanged += ProjectSliceChanged;
            }
        }

        /// <summary>
        /// behavior of Library without itom
        /// </summary>
        public virtual void BeginTimer()
        {
            // Stopping first unhooks the old timer's Tick handler, so two timers can never both
            // advance the book.
            StopTimer();
            timer = new DispatcherTimer();
            // Reference point from which Timer_Tick measures the slice interval and MovieStart
            // measures its offset.
            startTime = DateTime.Now;

            int nextTick = 0;
            if (project != null)
            {
                IProcedureSlice ps = (project as DefaultProject).CurrentProcedure;
                nextTick = ps.IntervalSeconds * 1000;

            }
            else
            {
                nextTick = 200;
            }
            // The timer polls every 10 ms. The slice interval is not the tick interval; Timer_Tick
            // compares elapsed time against it on each tick.
            timer.Interval = TimeSpan.FromMilliseconds(10);
            timer.Tick += new EventHandler(Timer_Tick);
            timer.Start();
        }

        /// <summary>
        /// UpdateBlankNoteAnnotationData(for IEC300,IEC500)
        /// PageNoteObjectsUpdate(for IEC300S)
        /// </summary>
        public virtual void PageNoteObjectsUpdate()
        {
        }

        /// <summary>
        /// Movie broadcast Start recording time. Slide, page.
        /// </summary>
        public void MovieStart(MediaElement videoObject)
        {
            // Elapsed time since BeginTimer plus 3000 ms. For example, a call 1200 ms after the
            // timer started stores 4200.
            double totalMilliseconds = DateTime.Now.Subtract(startTime).TotalMilliseconds;
            this.movieStartTime = (int)totalMilliseconds + 3000;
            VodeoObject = videoObject;
        }

        /// <summary>
        /// Each 10 ms tick recomputes the threshold from the project's current procedure, or uses
        /// 2000 ms when there is no project. With IntervalSeconds 5, the first tick after more than
        /// 5000 ms stops the timer and, if playback is Playing in Auto mode, calls PlayNext. An
        /// interval of 0 lets the very first tick fire.
        /// </summary>
        public virtual void Timer_Tick(object sender, EventArgs e)
        {
            int nextTick = 0;
            double totalMilliseconds = DateTime.Now.Subtract(startTime).TotalMilliseconds;

            if (project != null)
            {
                IProcedureSlice ps = (project as DefaultProject).CurrentProcedure;
                nextTick = ps.IntervalSeconds * 1000;
            }
            else
            {
                nextTick = 2000;
            }

            if (totalMilliseconds > nextTick)
            {
                if (this.timer != null)
                {
                    // The timer is stopped but not cleared, whatever the mode. In Manual mode the
                    // interval therefore just ends without advancing, and no further ticks occur
                    // until BeginTimer creates a new timer.
                    this.timer.Stop();
                }

                if (PlayFunction.playState == PlayState.Playing)
                {
                    if (this.playMode == PlayMode.Auto)
                    {
                        this.PlayNext();
                    }
                }
            }
        }

        /// <summary>
        /// Walks every slice of the project, not only the current one. It stops videos,
        /// introductions, audio memos and sequence players placed directly on a motherboard, plus
        /// the same kinds one level down inside an ImageSection. Slices whose Motherboard is not a
        /// DefaultMotherboard are skipped.
        /// </summary>
        protected void StopPlayingMedia()
        {
            if (project == null) return;
            foreach (IProcedureSlice ps in project.ProcedureList.ProcedureSlice)
            {
                DefaultMotherboard motherBoard = ps.Motherboard as DefaultMotherboard;
                if (motherBoard != null)
                {
                    foreach (UIElement element in motherBoard.Children)
                    {
                        VideoObject obj = element as VideoObject;
                        if (obj!= null)
                        {
                            if (obj.MediaObject != null)
                            {
                                obj.MediaObject.Stop();
                            }
                        }

                        IntroductionObject intro = element as IntroductionObject;
                        if (intro != null)
                        {
                            intro.StopMedia();
                            intro.HideWindow();
                        }

                        AudioMemoObject audio = element as AudioMemoObject;
                        if (audio != null)
                        {
                            audio.mediaStop();
                        }

                        SequencePlayObject so = element as SequencePlayObject;
                        if (so != null)
                        {
                            so.MediaStop();
                        }

                        ImageSection section = element as ImageSection;
                        if (section != null)
                        {
                            // An error on one image-section child is logged and ends the loop over
                            // that section's children, but the remaining elements and slices are
                            // still processed.
                            try
                            {
                                foreach (UIElement el in section.Children)
                                {
                                    VideoObject iobj = el as VideoObject;
                                    if (iobj != null)
                                    {
                                        if (iobj.MediaObject != null)
                                        {
                                            if (iobj.MediaObject != null)
                                            {
                                                iobj.MediaObject.Stop();
                                            }
                                        }
                                    }

                                    IntroductionObject iIntro = el as IntroductionObject;
                                    if (iIntro != null)
                                    {
                                        iIntro.StopMedia();
                                        iIntro.HideWindow();
                                    }

                                    AdditionalFileObject iAf = el as AdditionalFileObject;
                                    if (iAf != null)
                                    {
                                        // Additional file objects are hidden only when they sit
                                        // inside an image section; top-level ones are left alone.
                                        iAf.Hidden();
                                    }

                                    SequencePlayObject seq = el as SequencePlayObject;
                                    if (seq != null)
                                    {
                                        seq.MediaStop();
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Utilities.Log("Process ImageSection child occur error: " + ex.Message + ex.StackTrace);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// StopTimer
        /// </summary>
        public void StopTimer()
        {
            // Removing with a new delegate works because delegates compare equal by target and
            // method. Nulling the field lets BeginTimer and later calls see that no timer is
            // running.
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= new EventHandler(Timer_Tick);
                timer = null;
            }
        }

        /// <summary>
        /// LoadNextProcedureSlice
        /// </summary>
        public virtual void LoadNextProcedureSlice()
        {
        }

        /// <summary>
        /// In this class both directions only play the page-turn sound; any navigation comes from
        /// overrides.
        /// </summary>
        public virtual void PlayNext()
        {
            this.PlayPageturnAudio();
        }

        public virtual void PlayPrev()
        {
            this.PlayPageturnAudio();
        }

        /// <summary>
        /// 跳转音效替换，wav格式的播放会有问题
        /// </summary>
        private void PlayPageturnAudio()
        {
            // A fresh MediaElement is created for each turn and added to the canvas so that it can
            // play. mediaElement_MediaEnded removes it again once it finishes. Without a
            // DefaultProject the turn is silent.
            var project = this.project as DefaultProject;
            if (project != null)
            {
                MediaElement media = new MediaElement();
                media.MediaEnded += new RoutedEventHandler(mediaElement_MediaEnded);
                string strSoure = Config.GetResourceURI(project.PageTurnFileName).ToString();
                // A resource URI starting with "/" is treated as relative, and anything else as
                // absolute.
                media.Source = (strSoure.Substring(0, 1) == "/") ? new Uri(strSoure, UriKind.Relative) : new Uri(strSoure, UriKind.Absolute);
                media.Volume = 0.6d;
                PlayFunction.CalvaVo.CanvasBase.Children.Add(media);
                media.Play();
            }
        }

        /// <summary>
        /// One-shot handler for video sections. While the book is Playing, any state other than
        /// Playing or Opening (for example Buffering, Paused or Stopped) counts as the end of the
        /// video. The handler detaches itself and restarts the slice timer, so the interval is
        /// counted from that moment.
        /// </summary>
        protected void Video_MediaElement1_CurrentStateChanged(object sender, RoutedEventArgs e)
        {
            MediaElement m = sender as MediaElement;

            if (PlayFunction.playState == PlayState.Playing)
            {
                if (m.CurrentState != MediaElementState.Playing && m.CurrentState != MediaElementState.Opening)
                {
                    (m as MediaElement).CurrentStateChanged -= Video_MediaElement1_CurrentStateChanged;

                    BeginTimer();
                }
            }
        }

        /// <summary>
        /// Unlike the video handler, this one stays subscribed. Every later non-playing state of
        /// the shared element restarts the timer and resets its elapsed count.
        /// </summary>
        protected void MediaElement1_CurrentStateChanged(object sender, RoutedEventArgs e)
        {
            MediaElement m = sender as MediaElement;
            if (PlayFunction.playState == PlayState.Playing)
            {
                if (m.CurrentState != MediaElementState.Playing && m.CurrentState != MediaElementState.Opening)
                {
                    BeginTimer();
                }
            }
        }

        protected void StopAllFlashObjects()
        {
            try
            {
                // Calls a JavaScript function on the hosting page through the HTML bridge. Any
                // failure, such as the function being absent, is logged instead of thrown.
                HtmlPage.Window.Invoke("changeFlash", "aaa", 0);
            }
            catch (Exception e)
            {
                Utilities.Log("Invoke changeFlash fail:" + e.StackTrace);
            }
        }

        /// <summary>
        /// media judgment (not actually play)
        /// </summary>
        protected virtual void JudgeMedia()
        {
            // When nothing on the slice is played, the interval timer starts at once. Otherwise
            // starting it is left to the media state handlers.
            bool isMediaPlayed = LoadMedia();
            if (!isMediaPlayed)
            {
                BeginTimer();
            }
        }

        /// <summary>
        /// load media
        /// </summary>
        protected bool LoadMedia()
        {
            // Looks only at the current slice, and the first qualifying child in order decides. A
            // VideoSection with a non-empty file name leads to PlayVideo. An ImageSection with a
            // non-empty audio name loads its audio and asks the canvas host to check background
            // music. If no child qualifies, the method returns false.
            int pageNo = project.CurrentSliceIndex;
            IProcedureSlice procedure = project.ProcedureList.ProcedureSlice[pageNo];
            bool result = false;
            foreach (var ele in (procedure.Motherboard as Canvas).Children)
            {
                if (ele is VideoSection)
                {
                    VideoSection vs = (VideoSection)ele;
                    if (vs.VideoFileName != "")
                    {
                        PlayVideo();
                        return true;
                    }
                }
                if (ele is ImageSection)
                {
                    ImageSection repan = (ImageSection)ele;
                    if (repan.AudioFileName != "")
                    {
                        this.LoadAudio();
                        PlayFunction.CalvaVo.checkPlayBGMusicBySlice();

                        return true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// load audio
        /// </summary>
        public void LoadAudio()
        {
            // Each ImageSection on the current slice is passed in turn to PlayFunction.LoadAudio
            // with the shared mediaElement at volume 1.0.
            int pageNo = project.CurrentSliceIndex;
            IProcedureSlice procedure = project.ProcedureList.ProcedureSlice[pageNo];
            foreach (var ele in (procedure.Motherboard as DefaultMotherboard).Children)
            {
                ImageSection repan = ele as ImageSection;
                if (repan != null)
                {
                    PlayFunction.LoadAudio(mediaElement, repan.AudioFileName, 1.0, true);
                }
            }
        }

        /// <summary>
        /// audio play
        /// </summary>
        protected void PlayAudio()
        {
            // For each ImageSection on the current slice, a false result from
            // PlayFunction.PlayAudio starts the interval timer, so a section without playable
            // audio does not stall auto play. Several such sections restart the timer several
            // times, and each restart resets startTime.
            int pageNo = project.CurrentSliceIndex;
            IProcedureSlice procedure = project.ProcedureList.ProcedureSlice[pageNo];
            foreach (var ele in (procedure.Motherboard as DefaultMotherboard).Children)
            {
                ImageSection repan = ele as ImageSection;
                if (repan != null)
                {
                    bool isAudioPlayed = PlayFunction.PlayAudio(mediaElement, repan.AudioFileName, 1.0, true);
                    if (!isAudioPlayed)
                    {
                        BeginTimer();
                    }

                }
            }
        }

        /// <summary>
        /// video play
        /// </summary>
        protected virtual void PlayVideo()
        {
        }
        /// <summary>
        /// 发送消息
        /// </summary>
        public void AriseBookSyncMessage(string Params)
        {
            // Null or empty parameters, and a missing communication channel, drop the message
            // silently.
            if (!string.IsNullOrEmpty(Params))
            {
                if (PlayFunction.CalvaVo.eBookCommunication != null)
                    PlayFunction.CalvaVo.eBookCommunication.CommandBookSyncMessage(Params);
            }
        }

        public void AriseApplicationSyncMessage(string Params)
        {
            if (!string.IsNullOrEmpty(Params))
            {
                if (PlayFunction.CalvaVo.eBookCommunication != null)
                    PlayFunction.CalvaVo.eBookCommunication.CommandApplicationSyncMessage(Params);
            }
        }
        /// <summary>
        /// Process about the page action
        /// </summary>
        public virtual void ArisePageActionEvent(int code)
        {
            // Sends the current slice index as the data; nothing happens without a project.
            if (project != null)
            {
                ArisePageActionEvent(code, project.CurrentSliceIndex.ToString());
            }
        }

        ///<summary>
        ///Process about the page action
        ///</summary>
        public virtual void ArisePageActionEvent(int code, string arisedata)
        {
            // Codes from both PageActionV2 and PageAction are cast to int in one switch, so their
            // values must differ or the switch will not compile. Each known code maps to a
            // four-letter command. An unknown code leaves actioncode empty, and nothing is sent.
            string actioncode = string.Empty;
            switch (code)
            {
                case (int)PageActionV2.SyncMessage:
                    actioncode = "sybt";
                    break;
                case (int)PageActionV2.SyncNoticeMessage:
                    actioncode = "nosy";
                    break;
                case (int)PageActionV2.SyncVideoSection:
                    actioncode = "syvb";
                    break;
                case (int)PageAction.GoTo:
                    actioncode = "goto";
                    break;
                case (int)PageActionV2.NextPage:
                    actioncode = "nxpg";
                    break;
                case (int)PageActionV2.PrviousPage:
                    actioncode = "prpg";
                    break;
                case (int)PageAction.NextPages:
                    actioncode = "pgna";
                    break;
                case (int)PageAction.PreviousPages:
                    actioncode = "pgnt";
                    break;
                // When Config.syncVersion15withPage is set, the screen-layout codes append ";" and
                // the current slice index to the data. For example, data "1" on slice 4 becomes
                // "1;4".
                case (int)PageActionV2.ScreenLayoutModeV5:
                    actioncode = "scal";
                    if (Config.syncVersion15withPage)
                    {
                        arisedata = arisedata + ";" + PlayFunction.CalvaVo.CurrentProjectSliceIndex;
                    }               
                    break;
                case (int)PageActionV2.ScreenLayoutModeHalfV5:
                    actioncode = "shft";
                    if (Config.syncVersion15withPage)
                    {
                        arisedata = arisedata + ";" + PlayFunction.CalvaVo.CurrentProjectSliceIndex;
                    }
                    break;
                case (int)PageActionV2.ScreenLayoutModeAsyncV5:
                    actioncode = "scsh";
                    if (Config.syncVersion15withPage)
                    {
                        arisedata = arisedata + ";" + PlayFunction.CalvaVo.CurrentProjectSliceIndex;
                    }
                    break;
                case (int)PageActionV2.CameraOperation:
                    actioncode = "pani";                    
                    break;
                case (int)PageActionV2.FeedBackState:
                    actioncode = "stae";
                    break;
                case (int)PageActionV2.FeedBackEnd:
                    actioncode = "ende";
                    break;
                default:
                    break;
            }
            if (!string.IsNullOrEmpty(actioncode))
            {
                // Logging happens only after a successful hand-off, so actions that are not sent
                // leave no log line.
                if (PlayFunction.CalvaVo.eBookCommunication != null)
                {
                    PlayFunction.CalvaVo.eBookCommunication.CommandToGaya(actioncode, arisedata);
                    Utilities.Log(string.Format("ArisePageActionEvent:code:{0} data:{1}", code, arisedata));
                }
            }
        }

        #region Common operate event

        /// <summary>
        /// These button handlers are empty here and take effect only when overridden.
        /// </summary>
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

        protected virtual void SlBgVolumeControl_ValueChanged(object sender, EventArgs e)
        {
            // The sender must be a Slider. Its value becomes the global background volume, which
            // is then reapplied to the project's current slice.
            PlayFunction.BackgroundVolume = (sender as Slider).Value;
            this.BackgroundVolumeControl(null);
        }

        protected virtual void SlFgVolumeControl_ValueChanged(object sender, EventArgs e)
        {
            // Same pattern for the foreground slider: the value is stored globally, then pushed to
            // the current slice's media.
            PlayFunction.ForegroundVolume = (sender as Slider).Value;
            this.ForegroundVolumeControl(null);
        }
        #endregion

        /// <summary>
        /// Dividing by 1.0 leaves the global value unchanged, so every target gets exactly the
        /// foreground volume. For example, 0.5 sets the shared mediaElement, top-level
        /// VideoObjects, videos inside image sections and VideoSection players all to 0.5. A null
        /// procedure means the project's current one.
        /// </summary>
        public virtual void ForegroundVolumeControl(IProcedureSlice procedure)
        {
            if (project == null) { return; }
            double pvolume = PlayFunction.ForegroundVolume;
            double vMax = 1.0d;
            double vTmp = pvolume / 1.0d;
            vMax = vMax * vTmp;
            if (mediaElement != null)
            {
                mediaElement.Volume = vMax;
            }

            IProcedureSlice ps;
            if (procedure == null)
            {
                ps = (project as DefaultProject).CurrentProcedure;
            }
            else
            {
                ps = procedure;
            }
            if (ps != null)
            {
                // The motherboard is cast to DefaultMotherboard; a top-level VideoObject without a
                // MediaObject is skipped.
                foreach (var ele in (ps.Motherboard as DefaultMotherboard).Children)
                {
                    if (ele is VideoObject && (ele as VideoObject).MediaObject != null)
                    {
                        VideoObject vo = ele as VideoObject;

                        double rate = 1.0d;
                        rate = rate * vTmp;


                        vo.MediaObject.Volume = rate;
                    }

                    if (ele is ImageSection)
                    {
                        foreach (var inEle in (ele as ImageSection).Children)
                        {
                            if (inEle is VideoObject)
                            {
                                VideoObject vo = inEle as VideoObject;
                                double rate = 1.0d;

                                rate = rate * vTmp;

                                if (vo.MediaObject != null)
                                {
                                    vo.MediaObject.Volume = rate;
                                }
                            }
                        }
                    }

                    if (ele is VideoSection)
                    {
                        VideoSection vo = ele as VideoSection;
                        double rate = 1.0d;
                        rate = rate * vTmp;

                        if (vo.ObjMedia != null)
                        {
                            vo.ObjMedia.Volume = rate;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Combines the global background slider with a per-slice percentage, falling back to the
        /// project percentage. For example, a slice value of 60 with the slider at 0.5 gives 0.3.
        /// With no slice, a project value of 80 gives 0.4. A slice whose PlayBackgroundMusic is "0"
        /// gets volume 0.
        /// </summary>
        public virtual void BackgroundVolumeControl(IProcedureSlice procedure)
        {
            if (project == null) { return; }
            double pVolume = PlayFunction.BackgroundVolume;
            double dVolume = (project as DefaultProject).BackgroundMusicVolume / 100d;
            double vMax = 0.0D;
            double symbol = pVolume / 1.0d;
            IProcedureSlice ps;
            if (procedure == null)
            {
                ps = (project as DefaultProject).CurrentProcedure;
            }
            else
            {
                ps = procedure;
            }
            if (ps != null)
            {
                // The slice must be a GeneralProcedureSlice; both its volume and its play flag
                // come from it.
                double volumn = (ps as GeneralProcedureSlice).BackgroundMusicVolume / 100d;
                string playBgMusic = (ps as GeneralProcedureSlice).PlayBackgroundMusic;
                if(playBgMusic == "0")
                {
                    vMax = 0.0d;
                    // Only project version "1" actually pauses or plays the background element
                    // here; other versions change the volume alone.
                    if(Config.ProjectVersion == "1" && BgMusicMediaElement != null)
                    {
                        BgMusicMediaElement.Pause();
                        backgroupMusicState = false;
                    }
                }
                else
                {
                    if (Config.ProjectVersion == "1" && BgMusicMediaElement != null)
                    {
                        BgMusicMediaElement.Play();
                        backgroupMusicState = true;
                    }
                    if (volumn == -1d)
                    {
                        vMax = dVolume * symbol;
                    }
                    else
                    {
                        vMax = volumn * symbol;
                    }   
                }
            }
            else
            {
                vMax = dVolume * symbol;
            }

            if (BgMusicMediaElement != null)
            {
                BgMusicMediaElement.Volume = vMax;
            }
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Detaches the handlers this class attaches: the background music loop (only when the
        /// project version is not "1"), the slice change handler, and each slice's ActionComplete.
        /// It does not stop media or the timer.
        /// </summary>
        protected void Disposing()
        {
            if (BgMusicMediaElement != null)
            {
                if (Config.ProjectVersion != "1")
                {
                    BgMusicMediaElement.MediaEnded -= this.BackgroundMusicEnded;
                }
            }
            
            if (project != null)
            {
                (project as DefaultProject).SliceIndexChanged -= ProjectSliceChanged;
                // Each slice is cast to GeneralProcedureSlice by the foreach, so a slice of
                // another type throws InvalidCastException.
                foreach (GeneralProcedureSlice procedure in project.ProcedureList.ProcedureSlice)
                {
                    procedure.ActionComplete -= this.ProcedureActionComplete;
                }
            }
        }

        protected virtual void ProcedureActionComplete(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Book media stub of each movie BGM is loaded
        /// </summary>
        public void LoadBackgroundMusic(MediaElement mediaElement)
        {
            // The parameter shadows the mediaElement field, so the music plays on the element
            // passed in. The volume is the project percentage scaled to 0 to 1, so 80 becomes 0.8.
            string backgroundMusicFileName = string.Empty;
            double backgroundMusicVolume = 00.0d;
            if (project != null)
            {
                backgroundMusicFileName = (project as DefaultProject).BackgroundMusicFileName;
                backgroundMusicVolume = (project as DefaultProject).BackgroundMusicVolume / 100.0d;
            }
            
            if (!string.IsNullOrEmpty(backgroundMusicFileName))
            {
                PlayFunction.PlayAudio(mediaElement, backgroundMusicFileName, backgroundMusicVolume, false);
                // Remove-then-add keeps one loop handler; BackgroundMusicEnded rewinds and replays
                // the track when it ends.
                mediaElement.MediaEnded -= this.BackgroundMusicEnded;
                mediaElement.MediaEnded += this.BackgroundMusicEnded;
            }
        }

        public void PlayBackgroundMusic(bool isPlay)
        {
            // The previous state is saved even when there is no element or source. In that case
            // the current state is not changed, so both flags end up equal.
            backgroupMusicPreState = backgroupMusicState;
            if (BgMusicMediaElement != null && BgMusicMediaElement.Source != null)
            {
                if (isPlay)
                {
                    backgroupMusicState = true;
                    BgMusicMediaElement.Play();
                }
                else
                {
                    backgroupMusicState = false;
                    BgMusicMediaElement.Pause();
                }
            }
        }

        public virtual void SetSize()
        {  
        }

        protected void BackgroundMusicEnded(object sender, EventArgs e)
        {
            MediaElement media = sender as MediaElement;
            if (media != null)
            {
                // Rewinding to zero and playing again makes the background track loop endlessly.
                media.Position = new TimeSpan(0);
                media.Play();
            }
        }

        /// <summary>
        /// Records the chosen target in PlayFunction.VolumeTarget and builds a 23 by 23 image from
        /// the matching packaged icon.
        /// </summary>
        protected void SwitchVolumeControlDisplay(VolumeControlTarget state)
        {
            Image imgVolumeControl;
            BitmapImage newImage;

            string imageURI = "";
            switch (state)
            {
                case VolumeControlTarget.Foreground:
                    PlayFunction.VolumeTarget = VolumeControlTarget.Foreground;
                    imageURI = "/eBook;component/Images/Q/Voice.png";
                    break;
                case VolumeControlTarget.Background:
                    PlayFunction.VolumeTarget = VolumeControlTarget.Background;
                    imageURI = "/eBook;component/Images/Q/BgMusic.png";
                    break;
            }
            imgVolumeControl = new Image();
            imgVolumeControl.Width = 23;
            imgVolumeControl.Height = 23;
            newImage = new BitmapImage(new Uri(imageURI, UriKind.Relative));
            imgVolumeControl.Source = newImage;
            imgVolumeControl.Stretch = System.Windows.Media.Stretch.Fill;
        }
        /// <summary>
        /// Should each time you switch slide
        /// </summary>
        protected virtual void ProjectSliceChanged(object sender, EventArgs e)
        {   
            // Runs before LoadNextProcedureSlice, so it reads currentProcedure as it stands before
            // that call. Grades are recorded only for a slice with interaction groups and no exam
            // finish button.
            if (Config.IsFurGallanex)
            {
               GeneralProcedureSlice gps = currentProcedure as GeneralProcedureSlice;
                    if (gps != null)
                    {
                        if (gps.InteractionObjectGroupList.Count > 0 && !gps.IsContainExamFinishButton())
                        {
                            List<XElement> gradesAnalyze = gps.GetGradesAnalyzeXml();
                            SingletonOperationRecorder.Instance.GALLANEXAddPageAnalyze(gradesAnalyze);
                        }
                    }
                }

            // The cursor is reset on every slice change.
            PlayFunction.customizeCursor = CustomizeCursor.Default;
            LoadNextProcedureSlice();
            bool sliceWithExam = false;
            // During an express-mode switch no page load is recorded. The flag is cleared here
            // only when neither Config.IsFurGallanex nor exam slices apply.
            if (!PlayFunction.IsSwitchingModeForExpressMode)
            {
                if (project != null)
                    sliceWithExam = (Project as DefaultProject).SlicesWithExam.Count > 0;
            }
            // A page load is recorded only after the initial book load has completed, and not
            // during an express-mode switch. The slice is tagged "test" when it has interaction
            // groups or an exam finish button.
            if (Config.IsFurGallanex || sliceWithExam)
            {
                if (!PlayFunction.IsSwitchingModeForExpressMode)
                {
                    if (PlayFunction.CalvaVo.iseBookInitialLoadingComplete)
                    {
                        string tagType = "default";
                        GeneralProcedureSlice gps = currentProcedure as GeneralProcedureSlice;
                        if (gps != null)
                            tagType = (gps.InteractionObjectGroupList.Count > 0 || gps.IsContainExamFinishButton()) ? "test" : "default";
                        // Built from currentProcedure after LoadNextProcedureSlice has run, using
                        // its identifier and its GeneralProcedureSlice index.
                        XElement template = new XElement("Slide", new XAttribute("type", tagType), new XAttribute("id", currentProcedure.SliceIdentifier), new XAttribute("pagenumber", (currentProcedure as GeneralProcedureSlice).SliceIndex));
                        SingletonOperationRecorder.Instance.GALLANEXActionHappen(SingletonOperationRecorder.GALLANEXActionTpyes.PageLoaded, template);
                    }
                }
            }
            else
                PlayFunction.IsSwitchingModeForExpressMode = false;
            // The book refresh runs on every path through this handler.
            PlayFunction.BookRefreshMethod();
        }

        public void StopVideoSection()
        {
            // Falls back to the canvas host's project when none is set.
            if (project == null)
            {
                IProject temp = PlayFunction.CalvaVo.GetCurrentProject();
                if (temp != null)
                {
                    project = temp;
                }
            }
            // Stops every VideoSection on every slice, turns off its AutoPlay, rewinds it to zero
            // and detaches the one-shot state handler, so a later state change cannot restart the
            // slice timer. Motherboards are cast to Canvas.
            foreach (IProcedureSlice ps in project.ProcedureList.ProcedureSlice)
            {
                foreach (var ele in (ps.Motherboard as Canvas).Children)
                {
                    VideoSection v = ele as VideoSection;
                    if (v != null)
                    {
                        v.ObjMedia.AutoPlay = false;
                        v.ObjMedia.Stop();
                        v.ObjMedia.Position = new TimeSpan(0);
                        v.ObjMedia.CurrentStateChanged -= Video_MediaElement1_CurrentStateChanged;
                    }
                }
            }
        }

        public virtual void DisplayAnswer()
        {
        }

        /// <summary>
        /// Switches to the next slice after some conditions are satisfied.
        /// </summary>
        /// <param name="itrObj">
        /// Indicates which InterActiveObject invokes this method.
        /// Only InterActive with a Rule object provides a action to jump to a pre-defined slice.
        /// </param>
        public void GotoSliceWhichIsNext(object itrObj)
        {
            // Three paths pick the target. Applied rule actions on the current slice come first.
            // Otherwise the jump comes from a touch rectangle, or, with no object, from the
            // slice's custom next index or simply the next slice. The GoTo event is raised at the
            // end in every case.
            DefaultProject dp = project as DefaultProject;
            GeneralProcedureSlice currentPS = (dp.CurrentProcedure as GeneralProcedureSlice);
            int sliceIndex = 0;
            if (currentPS.AppliedActions != null)
            {
                foreach (var action in currentPS.AppliedActions.ActionList)
                {
                    switch (action.Act)
                    {
                        case RuleTriggerAction.RuleTriggerActionType.jumpto:
                            if (String.IsNullOrEmpty(action.TargetValue))
                            {
                                // An empty target moves to the next slice. On the last slice
                                // nothing moves; in Practice mode playback, background music,
                                // media and the timer are stopped instead.
                                if (project.CurrentSliceIndex < project.ProcedureList.ProcedureSlice.Count - 1)
                                    project.CurrentSliceIndex += 1;
                                else
                                {
                                    if (PlayFunction.OpMode == OperationMode.Practice)
                                    {
                                        PlayBackgroundMusic(false);
                                        PlayFunction.playState = PlayState.Stopped;
                                        mediaElement.Stop();
                                        PlayFunction.CalvaVo.StopMediaElements();
                                        StopTimer();
                                    }
                                }
                            }
                            else
                            {
                                int i = project.CurrentSliceIndex + 1;
                                // int.TryParse writes 0 to i when parsing fails, so a non-numeric
                                // target selects slice 0 rather than the next one. With 10 slices,
                                // "3" jumps to index 3, while "12" moves nothing and, in Practice
                                // mode, stops playback.
                                int.TryParse(action.TargetValue, out i);
                                if (i < project.ProcedureList.ProcedureSlice.Count)
                                    project.CurrentSliceIndex = i;
                                else
                                {
                                    if (PlayFunction.OpMode == OperationMode.Practice)
                                    {
                                        PlayBackgroundMusic(false);
                                        PlayFunction.playState = PlayState.Stopped;
                                        mediaElement.Stop();
                                        PlayFunction.CalvaVo.StopMediaElements();
                                        StopTimer();
                                    }
                                }
                            }
                            // After execute this given action lists
                            // clear applied action list in this slide object
                            currentPS.AppliedActions = null;
                            break;
                        default:
                            // Any action type other than jumpto throws.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
            else
            {
                if (itrObj != null)
                {
                    var obj = itrObj as InteractiveTouchRectangleObject;
                    if (obj != null)
                    {
                        // The current slice's custom next index takes priority. Convert.ToInt32
                        // throws FormatException on a non-numeric value.
                        if (this.currentProcedure.CustomNextProcedureSliceIndex!="-1")
                        {
                            int index=Convert.ToInt32(this.currentProcedure.CustomNextProcedureSliceIndex);
                            sliceIndex = index;
                            project.CurrentSliceIndex = index;
                        }
                        else if (obj.JumpToProcedureSliceIndex == -1)
                        {
                            if (project.CurrentSliceIndex < project.ProcedureList.ProcedureSlice.Count - 1)
                            {
                                sliceIndex = project.CurrentSliceIndex + 1;
                                project.CurrentSliceIndex += 1;
                            }                               
                        }
                        else
                        {
                            sliceIndex = obj.JumpToProcedureSliceIndex;
                            project.CurrentSliceIndex = obj.JumpToProcedureSliceIndex;

                        }
                    }
                }
                else
                {
                    // Re-enables the input that the delay methods disabled before scheduling this
                    // call.
                    CanUserReaction = true;
                    
                    if (this.currentProcedure.CustomNextProcedureSliceIndex == "-1")
                    {
                        if (project.CurrentSliceIndex < project.ProcedureList.ProcedureSlice.Count - 1)
                        {
                            sliceIndex = project.CurrentSliceIndex + 1;
                            project.CurrentSliceIndex += 1;
                        }
                    }
                    else
                    {
                        int index = Convert.ToInt32(this.currentProcedure.CustomNextProcedureSliceIndex);
                        sliceIndex = index;
                        project.CurrentSliceIndex = index;
                    }
                }
                // Media on all slices is stopped only on the non-rule paths.
                StopPlayingMedia();
            }
            // Arise
            sliceIndex = project.CurrentSliceIndex;
            ArisePageActionEvent((int)PageAction.GoTo, sliceIndex.ToString());
        }

        public void RuleTriggeredAction(object itrObj)
        {
            if (itrObj != null)
            {
                var obj = itrObj as InteractiveTouchRectangleObject;
                if (obj != null)
                {
                    // A touch rectangle that carries rules returns without moving. A non-null
                    // object of any other type does nothing; a null object goes straight to the
                    // jump.
                    if (obj.Base.Rules.Count > 0) return; // In this case We'll rely on Rule object to decide where to jump to.
                    else GotoSliceWhichIsNext(itrObj);
                }
            }
            else
            {
                GotoSliceWhichIsNext(itrObj);
            }
        }

        public void delayIntervalSecond(object itobj)
        {
            // Blocks user input, remembers the slice and waits for the slice's interval on a
            // worker thread. In Practice mode an interval of 5 seconds or more is cut to 2, so 8
            // becomes 2 while 4 stays 4.
            CanUserReaction = false;
            currentPage = project.CurrentSliceIndex;
            waitsec = currentProcedure.IntervalSeconds;
            if (PlayFunction.OpMode == OperationMode.Practice && currentProcedure.IntervalSeconds >= 5) waitsec = 2;
            Thread thread = new Thread(new ParameterizedThreadStart(sleepThread));
            thread.Start(itobj);
        }

        public void delayIntervalSeconda(object itobj)
        {
            CanUserReaction = false;
            currentPage = project.CurrentSliceIndex;
            // Same as delayIntervalSecond but with a fixed one-second wait.
            waitsec = 1;
            Thread thread = new Thread(new ParameterizedThreadStart(sleepThread));
            thread.Start(itobj);
        }

        public void sleepThread(object itoObject)
        {
            // Runs on the worker thread. After the sleep it jumps only if the slice index still
            // matches the remembered page.
            Thread.Sleep(waitsec * 1000);
             if (project != null)
             {
                 // UI objects may be touched only on their own thread, so the jump is queued on
                 // the motherboard's dispatcher instead of being called directly.
                 if (currentPage == project.CurrentSliceIndex)
                 {
                     (currentProcedure.Motherboard as Canvas).Dispatcher.BeginInvoke(new GotoSliceWhichIsNextDelegate(GotoSliceWhichIsNext), itoObject);
                 }
             }
        }

        /// <summary>
        /// Signature used to marshal GotoSliceWhichIsNext onto the UI thread.
        /// </summary>
        private delegate void GotoSliceWhichIsNextDelegate(object m);
        public virtual void beforePageTurn()
        {
        }

        public virtual void afterChangePage()
        {
            // After a page change, the canvas host decides whether background music should play
            // for the new slice.
            PlayFunction.CalvaVo.checkPlayBGMusicBySlice();
        }

        /// <summary>
        /// media end process (P700 and other 2015)
        /// </summary>
        protected void mediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            // The sender must be one of the page-turn elements. Detaching the handler and removing
            // the element keeps finished sound players from building up on the canvas.
            MediaElement m = sender as MediaElement;
            m.MediaEnded -= mediaElement_MediaEnded;
            PlayFunction.CalvaVo.CanvasBase.Children.Remove(m);
        }

    }
}
