/*
 * Drives a two-page presentation view in which slides are shown in pairs on a left and a right
 * canvas. The left page sits in a border that is colored only while it holds the current slide.
 * Navigation handlers and play mode each change currentProcedureSliceIndex, copy it to the project
 * and call LoadNextProcedureSlice, which rebuilds both canvases and raises
 * OnCurrentSliceIndexChanged. In play mode each loaded slide either starts its video, loads its
 * audio into the media player, or begins the page storyboard. The storyboard's Completed event and
 * the player reaching Paused then advance through PlayNext until the last slice, where play stops.
 * Project, canvases, border, storyboard and player are dereferenced directly, so they must be
 * assigned before navigation or sizing is used.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.IO;


using System.Windows.Controls.Primitives;

using System.Windows.Threading;
using WindowsPlayer;
using eBook.Utility;
using eBook.Model;

namespace eBook.Control
{
    /// <summary>
    /// 雙頁簡報檢視之播放器
    /// </summary>
    public class PresentationPlayFunctionsControl2 : IPlayFunctionsControl
    {
        /// <summary>
        /// Storyboard used as the per-slide timer in play mode when a slide has no media; its
        /// Completed event advances to the next slide.
        /// </summary>
        private Storyboard pageAnimation = null;
        private Border borderLeft = null;

        /// <summary>
        /// Until BorderWidth is set this is 0, so the left border is drawn with zero thickness.
        /// </summary>
        private double borderWidth;
        Color borderColor = Colors.Red;

        private Canvas canvasLeft = null;
        private Canvas canvasRight = null;

        FlipContent flip = null;

        private IProcedureSlice currentProcedure;
        private IProject project;
        /// <summary>
        /// The public field and the CurrentProcedureSliceIndex property share this value, and
        /// writing either one does not reload the canvases.
        /// </summary>
        public int currentProcedureSliceIndex;
        /// <summary>
        /// Slice indexes placed on the left and right canvases by LoadNextProcedureSlice; -1 marks
        /// an empty side.
        /// </summary>
        private int leftProcedureSliceIndex;
        private int rightProcedureSliceIndex;

        /// <summary>
        /// Starts as None, so navigation only shows slides and starts no media until btnPlay_Click
        /// sets Playing.
        /// </summary>
        private PlayState playState = PlayState.None;
        
        private MediaElement mediaElement;

        /// <summary>
        /// 建構播放操作區
        /// </summary>
        public PresentationPlayFunctionsControl2()
        {
            if (flip != null)
            {
                flip.Visibility = Visibility.Collapsed;
            }   
        }

        /// <summary>
        /// 建立或取得動畫
        /// </summary>
        public Storyboard PageAnimation
        {
            get
            {
                return this.pageAnimation;
            }
            set
            {
                // Assigning null detaches the completion handler from the current storyboard. A
                // non-null value has the handler removed and re-added, so it stays attached once
                // even if the same storyboard is assigned twice. Assigning a new storyboard
                // directly leaves the handler on the previous one.
                if (value == null)
                {
                    pageAnimation.Completed -= new EventHandler(this.PhotoFadeEffect_Completed);
                    pageAnimation = value;
                }
                else
                {
                    pageAnimation = value;
                    pageAnimation.Completed -= new EventHandler(this.PhotoFadeEffect_Completed);
                    pageAnimation.Completed += new EventHandler(this.PhotoFadeEffect_Completed);
                }
            }
        }

        /// <summary>
        /// 建立或取得目前邊框寬度
        /// </summary>
        public double BorderWidth
        {
            get
            {
                return this.borderWidth;
            }
            set
            {
                borderWidth = value;
            }
        }

        /// <summary>
        /// 建立或取得目前邊框顏色
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                borderColor = value;
            }
        }

        /// <summary>
        /// 建立或取得雙頁簡報檢視媒體播放器
        /// </summary>
        public MediaElement MediaElement1
        {
            get
            {
                return mediaElement;
            }
            set
            {
                // Same pattern as PageAnimation: null unhooks CurrentStateChanged from the current
                // player, and a new player gets exactly one subscription.
                if (value == null)
                {
                    mediaElement.CurrentStateChanged -= new RoutedEventHandler(MediaElement1_CurrentStateChanged);                    
                    mediaElement = value;
                }
                else
                {
                    mediaElement = value;

                    mediaElement.CurrentStateChanged -= new RoutedEventHandler(MediaElement1_CurrentStateChanged);
                    mediaElement.CurrentStateChanged += new RoutedEventHandler(MediaElement1_CurrentStateChanged);
                }
            }
        }

        /// <summary>
        /// 建立或取得推進效果
        /// </summary>
        public FlipContent Flip
        {
            get
            {
                return this.flip;
            }
            set
            {
                // Setting null first collapses the flip currently held, so the previous flip
                // effect is hidden rather than left visible.
                if (value == null)
                {
                    flip.Visibility = Visibility.Collapsed;
                    this.flip = value;
                }
                else
                {
                    this.flip = value;
                }
            }
        }

        /// <summary>
        /// 顯示Canvas
        /// </summary>
        public Canvas DisplayCanvas { get; set; }

        /// <summary>
        /// 建立或取得畫布一
        /// </summary>
        public Canvas CanvasLeft
        {
            get { return this.canvasLeft; }
            set
            {
                this.canvasLeft = value;
            }
        }

        /// <summary>
        /// 建立或取得畫布二
        /// </summary>
        public Canvas CanvasRight
        {
            get { return this.canvasRight; }
            set
            {
                this.canvasRight = value;
            }
        }

        /// <summary>
        /// 建立或取得邊框
        /// </summary>
        public Border BorderLeft
        {
            get
            {
                return this.borderLeft;
            }
            set
            {
                borderLeft = value;
            }
        }

        /// <summary>
        /// 建立或取得雙頁簡報檢視相關參數資料
        /// </summary>
        public IProject Project
        {
            get
            {
                return this.project;
            }
            set
            {
                project = value;
            }
        }

        /// <summary>
        /// 建立或取得目前的QS檔索引
        /// </summary>
        public int CurrentProcedureSliceIndex
        {
            get
            {
                return currentProcedureSliceIndex;
            }
            set
            {
                currentProcedureSliceIndex = value;
            }
        }

        /// <summary>
        /// 設定雙頁簡報檢視大小
        /// </summary>
        /// <param name="width">雙頁簡報檢視的寬</param>
        /// <param name="height">雙頁簡報檢視的高</param>
        public void SetSize(double width, double height)
        {
            // Each page gets half the given width and the full height, and every slice's
            // motherboard is rescaled to that page size; for 1024 by 768 each page is 512 by 768.
            BorderLeft.Width = width / 2;
            BorderLeft.Height = height;
            BorderLeft.SetValue(Canvas.LeftProperty, 0.0);
            BorderLeft.SetValue(Canvas.TopProperty, 0.0);

            foreach (IProcedureSlice ps in project.ProcedureList.ProcedureSlice)
            {
                ps.Motherboard.ReScaling(BorderLeft.Width, height, 1);
            }
        }

        /// <summary>
        /// 定義OnCurrentSliceIndexChanged
        /// </summary>
        public event EventHandler OnCurrentSliceIndexChanged;

        /// <summary>
        /// 載入下一個isv檔
        /// </summary>
        public void LoadNextProcedureSlice()
        {
            // Motherboards are reused between calls, and an element that still has a parent cannot
            // be added to another canvas. Emptying both canvases first lets the same motherboards
            // be added again.
            canvasLeft.Children.Clear();
            canvasRight.Children.Clear();

            // Odd indexes sit on the left page and even indexes on the right. Index 3 and index 4
            // both give left 3 and right 4, and index 0 gives left -1 and right 0. When index 5 is
            // the last slice, the right side becomes -1.
            if (currentProcedureSliceIndex % 2 == 1)
            {
                leftProcedureSliceIndex = currentProcedureSliceIndex;
                rightProcedureSliceIndex = currentProcedureSliceIndex + 1;
                if (rightProcedureSliceIndex > project.LastSliceIndex)
                {
                    rightProcedureSliceIndex = -1;
                }
            }
            else
            {
                leftProcedureSliceIndex = currentProcedureSliceIndex - 1;
                rightProcedureSliceIndex = currentProcedureSliceIndex;
            }

            if (leftProcedureSliceIndex >= 0)
            {
                if (project.ProcedureList.ProcedureSlice[leftProcedureSliceIndex] != null)
                {
                    Canvas motherBoard = (Canvas)project.ProcedureList.ProcedureSlice[leftProcedureSliceIndex].Motherboard;
                    motherBoard.SetValue(Canvas.LeftProperty, 0.0);
                    motherBoard.SetValue(Canvas.TopProperty, 0.0);
                    canvasLeft.Children.Add(motherBoard);
                    double boardwidth = project.ProcedureList.ProcedureSlice[leftProcedureSliceIndex].Motherboard.Bounds.Width;
                    double boardheight = project.ProcedureList.ProcedureSlice[leftProcedureSliceIndex].Motherboard.Bounds.Height;

                    // Only the left page can carry the colored border. When the current slide is
                    // on the right, the left border is drawn transparent at the same thickness, so
                    // the layout does not shift.
                    if (currentProcedureSliceIndex == leftProcedureSliceIndex)
                    {
                        borderLeft.BorderBrush = new SolidColorBrush(borderColor);
                        borderLeft.BorderThickness = new Thickness(borderWidth, borderWidth, borderWidth, borderWidth);
                    }
                    else
                    {
                        borderLeft.BorderBrush = new SolidColorBrush(Colors.Transparent);
                        borderLeft.BorderThickness = new Thickness(borderWidth, borderWidth, borderWidth, borderWidth);
                    }
                }
            }
            else
            {
                // With no left page, which happens at index 0, the border also stays transparent.
                borderLeft.BorderBrush = new SolidColorBrush(Colors.Transparent);
                borderLeft.BorderThickness = new Thickness(borderWidth, borderWidth, borderWidth, borderWidth);

            }

            if (rightProcedureSliceIndex >= 0 && rightProcedureSliceIndex <= project.LastSliceIndex)
            {
                if (project.ProcedureList.ProcedureSlice[rightProcedureSliceIndex] != null)
                {
                    Canvas motherBoard = (Canvas)project.ProcedureList.ProcedureSlice[rightProcedureSliceIndex].Motherboard;
                    motherBoard.SetValue(Canvas.LeftProperty, 0.0);
                    motherBoard.SetValue(Canvas.TopProperty, 0.0);
                    canvasRight.Children.Add(motherBoard);

                    double boardwidth = project.ProcedureList.ProcedureSlice[rightProcedureSliceIndex].Motherboard.Bounds.Width;
                    double boardheight = project.ProcedureList.ProcedureSlice[rightProcedureSliceIndex].Motherboard.Bounds.Height;
                }
            }

            // The current index is used here without a range check, so it must be a valid position
            // in ProcedureSlice.
            currentProcedure = project.ProcedureList.ProcedureSlice[currentProcedureSliceIndex];

            // Media or the timer storyboard starts only in play mode; manual navigation just shows
            // the pages.
            if (playState == PlayState.Playing)
            {
                JudgeMedia();
            }

            // The event is raised without a null check, so a subscriber must be attached before
            // any slide is loaded.
            OnCurrentSliceIndexChanged(this, EventArgs.Empty);
        }

        public void SetSliceIndex()
        {
        }

        /// <summary>
        /// btnPrevPage_Click時，將頁碼減1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrevPage_Click(object sender, RoutedEventArgs e)
        {
            // Stopping the storyboard and the player before loading keeps the previous slide's
            // animation or media from finishing afterwards and triggering PlayNext.
            if ((currentProcedureSliceIndex - 1) >= 0)
            {
                currentProcedureSliceIndex--;
                project.CurrentSliceIndex = currentProcedureSliceIndex;
                pageAnimation.Stop();
                mediaElement.Stop();
                LoadNextProcedureSlice();
            }
        }

        /// <summary>
        /// btnNextPage_Click時，頁碼加1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNextPage_Click(object sender, RoutedEventArgs e)
        {
            // At the last slice the button only stops the storyboard, leaving the index and play
            // state unchanged.
            if ((currentProcedureSliceIndex + 1) <= project.LastSliceIndex)
            {
                currentProcedureSliceIndex++;
                project.CurrentSliceIndex = currentProcedureSliceIndex;
                pageAnimation.Stop();
                mediaElement.Stop();
                LoadNextProcedureSlice();
            }
            else
            {
                pageAnimation.Stop();
            }
        }

        /// <summary>
        /// btnPlay_Click時撥放cp及播放簡報
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            // Entering play mode reloads the current pair, which starts this slide's media or
            // storyboard through JudgeMedia; clicking while already playing does nothing.
            if (playState != PlayState.Playing)
            {
                playState = PlayState.Playing;

                LoadNextProcedureSlice();
            }
        }

        /// <summary>
        /// btnStop_Click時撥放cp暫停
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStop_Click(object sender, EventArgs e)
        {
            // playState becomes Stopped before the player is stopped, so a state change the player
            // reports afterwards no longer passes the Playing check in
            // MediaElement1_CurrentStateChanged.
            if (playState != PlayState.Stopped)
            {
                pageAnimation.Stop();

                playState = PlayState.Stopped;
                MediaElement1.Stop();
            }
        }

        /// <summary>
        /// 動畫結束時播放下一頁，已是最後一頁則停止
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PhotoFadeEffect_Completed(object sender, EventArgs e)
        {
            // This completion handler chains slides that have no media: it advances while another
            // slice exists and otherwise leaves play mode.
            if ((currentProcedureSliceIndex + 1) > project.LastSliceIndex)
            {
                pageAnimation.Stop();

                playState = PlayState.Stopped;
            }
            else
            {
                PlayNext();
            }
        }

        /// <summary>
        /// 撥放下ㄧ頁投影片
        /// </summary>
        private void PlayNext()
        {
            // Because playState is still Playing, the LoadNextProcedureSlice call re-runs
            // JudgeMedia for the new slide and continues the chain; past the last slice nothing
            // happens.
            if ((currentProcedureSliceIndex + 1) <= project.LastSliceIndex)
            {
                currentProcedureSliceIndex++;
                project.CurrentSliceIndex = currentProcedureSliceIndex;
                mediaElement.Stop();
                LoadNextProcedureSlice();
            }
        }

        /// <summary>
        /// Walks the slide's sections in order and acts on the first match. A video section with a
        /// non-empty file name starts video, and an image section with a non-empty audio file name
        /// loads audio. With neither, the storyboard begins as a timer. Types are compared exactly,
        /// so subclasses of these sections are not detected here.
        /// </summary>
        private void JudgeMedia()
        {
            int index = currentProcedureSliceIndex;
            IProcedureSlice ps = project.ProcedureList.ProcedureSlice[index];

            // The slide's motherboard must be a PresentationMotherboard, or this cast throws.
            foreach (UIElement ise in ((PresentationMotherboard)ps.Motherboard).Children)
            {
                Type ClassType = ise.GetType();

                if (ClassType == typeof(PresentationVideoSection))
                {
                    if (((PresentationVideoSection)ise).VideoFileName != "")
                    {
                        PlayVideo();
                        return;
                    }
                }

                if (ClassType == typeof(PresentationImageSection))
                {
                    if (((PresentationImageSection)ise).AudioFileName != "")
                    {
                        PlayAudio();
                        return;
                    }
                }
            }
            pageAnimation.Begin();

        }

        /// <summary>
        /// Loads audio from every image section that has an audio file name, and each one replaces
        /// the player's source, so the last such section on the slide is what plays. Unlike
        /// JudgeMedia, the as-cast here also accepts subclasses.
        /// </summary>
        private void PlayAudio()
        {
            int index = currentProcedureSliceIndex;
            IProcedureSlice ps = project.ProcedureList.ProcedureSlice[index];

            foreach (UIElement ise in ((PresentationMotherboard)ps.Motherboard).Children)
            {
                var image = ise as PresentationImageSection;
                if (image == null || string.IsNullOrEmpty(image.AudioFileName))
                    continue;
                // The file is read as an application resource at Config.BookResourcePath plus the
                // file name, resolved as a relative URI, and wrapped in a WAV media stream source
                // for the player.
                string audioFilePath = Config.BookResourcePath + image.AudioFileName;
                StreamResourceInfo info = Application.GetResourceStream(new Uri(audioFilePath, UriKind.Relative));

                StreamReader sr = new StreamReader(info.Stream);
                WaveMSS.WaveMediaStreamSource wavemss = new WaveMSS.WaveMediaStreamSource(sr.BaseStream);
                MediaElement1.Volume = 10;
                // Stopping before SetSource drops any sound still loaded from the previous slide.
                MediaElement1.Stop();
                MediaElement1.SetSource(wavemss);

            }
        }

        /// <summary>
        /// Starts every video section on the slide with Play(true), including any without a file
        /// name; JudgeMedia calls this only after finding one that has a file name.
        /// </summary>
        private void PlayVideo()
        {
            int index = currentProcedureSliceIndex;
            IProcedureSlice ps = project.ProcedureList.ProcedureSlice[index];

            foreach (UIElement ise in ((PresentationMotherboard)ps.Motherboard).Children)
            {
                var video = ise as PresentationVideoSection;
                if (video == null)
                    continue;
                video.Play(true);
            }
        }

        private void MediaElement1_CurrentStateChanged(object sender, RoutedEventArgs e)
        {
            // In play mode the player pausing at the end of its media ends the slide and moves on,
            // or stops play mode after the last slide.
            if (playState == PlayState.Playing && MediaElement1.CurrentState == MediaElementState.Paused)
            {
                if ((currentProcedureSliceIndex + 1) > project.LastSliceIndex)
                {
                    pageAnimation.Stop();

                    playState = PlayState.Stopped;
                }
                else
                {
                    PlayNext();
                }
            }
        }
    }
}
