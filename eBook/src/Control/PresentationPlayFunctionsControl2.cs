/*
 * Drives a two-page presentation view: each slice's motherboard canvas goes on the left or right
 * canvas, with an odd index on the left, the following even index on the right, and slice 0 alone
 * on the right. The host must assign Project, CanvasLeft, CanvasRight, BorderLeft, MediaElement1
 * and PageAnimation before LoadNextProcedureSlice runs, because it and the handlers use them
 * directly. currentProcedureSliceIndex and playState are the shared state. The navigation handlers
 * move the index and reload the pages. While playState is Playing, each load starts media or the
 * page animation, and the end of either (a MediaElement state change or the storyboard's Completed
 * event) calls PlayNext to advance until the last slice.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Model;
using System.Windows.Resources;
using System.IO;
using WaveMSS;
using eBook.Utility;


namespace eBook.Control
{
    public class PresentationPlayFunctionsControl2 : IPlayFunctionsControl
    {
        #region     Private Variables
        private Border borderLeft;
        /// <summary>
        /// Zero width leaves BorderLeft invisible even when it is recolored for the current slice;
        /// every branch of LoadNextProcedureSlice applies the same thickness, so the page layout
        /// does not shift.
        /// </summary>
        private double borderWidth = 0.0;//Default border width = 0.0
        private Canvas canvasLeft;
        private Color borderColor = Colors.Red;
        private Canvas canvasRight;
        private IProcedureSlice currentProcedure;
        /// <summary>
        /// Index into project.ProcedureList.ProcedureSlice of the slice being shown; the navigation
        /// handlers and PlayNext copy it to project.CurrentSliceIndex whenever they move it.
        /// </summary>
        public int currentProcedureSliceIndex = 0;
        private FlipContent flip;
        /// <summary>
        /// Left and right slice indexes that LoadNextProcedureSlice derives from the current index;
        /// -1 means that side shows nothing.
        /// </summary>
        private int leftProcedureSliceIndex;
        private MediaElement mediaElement;
        private Storyboard pageAnimation;
        private IProject project;
        private int rightProcedureSliceIndex;
        #endregion
        
        #region     Life Methods

        public PresentationPlayFunctionsControl2()
        {
            if (flip != null)
            {
                flip.Visibility = Visibility.Collapsed;
            }
        }

        #endregion

        #region     Public Properties

        public Storyboard PageAnimation
        {
            get { return this.pageAnimation; }
            // Unsubscribing before subscribing keeps a single Completed handler on a storyboard
            // that is assigned more than once; assigning null detaches the handler from the
            // current storyboard.
            set
            {
                if (value == null)
                {
                    this.pageAnimation.Completed -= new EventHandler(this.PhotoFadeEffect_Completed);
                    this.pageAnimation = value;
                }
                else
                {
                    this.pageAnimation = value;

                    this.pageAnimation.Completed -= new EventHandler(this.PhotoFadeEffect_Completed);
                    this.pageAnimation.Completed += new EventHandler(this.PhotoFadeEffect_Completed);
                }
            }
        }

        public double BorderWidth
        {
            get { return this.borderWidth; }
            set { this.borderWidth = value; }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        public MediaElement MediaElement1
        {
            get { return this.mediaElement; }
            // Same pattern as PageAnimation: one CurrentStateChanged handler per element, removed
            // from the current element when null is assigned.
            set
            {
                if (value == null)
                {
                    this.mediaElement.CurrentStateChanged -= new RoutedEventHandler(this.MediaElement1_CurrentStateChanged);
                    this.mediaElement = value;
                }
                else
                {
                    this.mediaElement = value;
                    this.mediaElement.CurrentStateChanged -= new RoutedEventHandler(this.MediaElement1_CurrentStateChanged);
                    this.mediaElement.CurrentStateChanged += new RoutedEventHandler(this.MediaElement1_CurrentStateChanged);
                }
            }
        }

        public FlipContent Flip
        {
            get { return this.flip; }
            set
            {
                // Clearing the property collapses the outgoing FlipContent before the reference is
                // dropped.
                if (value == null)
                {
                    this.flip.Visibility = Visibility.Collapsed;
                    this.flip = value;
                }
                else
                {
                    this.flip = value;
                }
            }
        }

        public Canvas DisplayCanvas { get; set; }

        public Canvas CanvasLeft
        {
            get { return this.canvasLeft; }
            set { this.canvasLeft = value; }
        }

        public Canvas CanvasRight
        {
            get { return this.canvasRight; }
            set { this.canvasRight = value; }
        }

        public Border BorderLeft
        {
            get { return this.borderLeft; }
            set { this.borderLeft = value; }
        }

        public IProject Project
        {
            get { return this.project; }
            set { this.project = value; }
        }

        #endregion

        #region     Public Methods

        /// <summary>
        /// Sizes BorderLeft to one page, half the given width, at the canvas origin, then rescales
        /// every slice's motherboard to that page size; for example, 1024 by 768 gives a 512 by 768
        /// page for all slices.
        /// </summary>
        public void SetSize(double width, double height)
        {
            this.BorderLeft.Width = width / 2;
            this.BorderLeft.Height = height;

            this.BorderLeft.SetValue(Canvas.LeftProperty, 0.0);
            this.BorderLeft.SetValue(Canvas.TopProperty, 0.0);

            foreach (IProcedureSlice ps in this.project.ProcedureList.ProcedureSlice)
            {
                ps.Motherboard.ReScaling(this.BorderLeft.Width, height, 1);
            }
        }

        public int CurrentProcedureSliceIndex
        {
            get { return this.currentProcedureSliceIndex; }
            set { this.currentProcedureSliceIndex = value; }
        }

        public event EventHandler OnCurrentSliceIndexChanged;


        #endregion

        #region     Private Methods

        public void LoadNextProcedureSlice()
        {
            // Both canvases are emptied first because a motherboard can have only one parent, and
            // the previous pair may still hold a motherboard that now belongs on the other side.
            this.canvasLeft.Children.Clear();
            this.canvasRight.Children.Clear();

            // Pairing traced: index 3 gives left 3 and right 4, index 4 also gives left 3 and
            // right 4, and index 0 gives left -1 and right 0. When an odd index is the last slice,
            // right becomes -1.
            if (currentProcedureSliceIndex % 2 == 1)
            {
                this.leftProcedureSliceIndex = this.currentProcedureSliceIndex;
                this.rightProcedureSliceIndex = this.currentProcedureSliceIndex + 1;
                if (this.rightProcedureSliceIndex > project.LastSliceIndex)
                {
                    this.rightProcedureSliceIndex = -1;
                }
            }
            else //Even
            {
                this.leftProcedureSliceIndex = this.currentProcedureSliceIndex - 1;
                this.rightProcedureSliceIndex = this.currentProcedureSliceIndex;
            }

            if (this.leftProcedureSliceIndex >= 0)
            {
                if (this.project.ProcedureList.ProcedureSlice[this.leftProcedureSliceIndex] != null)
                {
                    Canvas motherboard = (Canvas)this.project.ProcedureList.ProcedureSlice[this.leftProcedureSliceIndex].Motherboard;
                    motherboard.SetValue(Canvas.LeftProperty, 0.0);
                    motherboard.SetValue(Canvas.TopProperty, 0.0);
                    this.canvasLeft.Children.Add(motherboard);

                    double w = project.ProcedureList.ProcedureSlice[leftProcedureSliceIndex].Motherboard.Bounds.Width;
                    double h = project.ProcedureList.ProcedureSlice[leftProcedureSliceIndex].Motherboard.Bounds.Height;
                    // The left page gets the colored border only when it is the current slice (an
                    // odd index); otherwise the border is transparent with the same thickness. The
                    // right page never gets a border.
                    if (this.currentProcedureSliceIndex == this.leftProcedureSliceIndex)
                    {
                        this.borderLeft.BorderBrush = new SolidColorBrush(borderColor);
                        this.borderLeft.BorderThickness = new Thickness(borderWidth, borderWidth, borderWidth, borderWidth);
                    }
                    else
                    {
                        this.borderLeft.BorderBrush = new SolidColorBrush(Colors.Transparent);
                        this.borderLeft.BorderThickness = new Thickness(borderWidth, borderWidth, borderWidth, borderWidth);
                    }
                }
            }
            else
            {
                this.borderLeft.BorderBrush = new SolidColorBrush(Colors.Transparent);
                this.borderLeft.BorderThickness = new Thickness(borderWidth, borderWidth, borderWidth, borderWidth);
            }

            if (this.rightProcedureSliceIndex >= 0 && this.rightProcedureSliceIndex <= project.LastSliceIndex)
            {
                if (this.project.ProcedureList.ProcedureSlice[this.rightProcedureSliceIndex] != null)
                {
                    Canvas motherboard = (Canvas)this.project.ProcedureList.ProcedureSlice[this.rightProcedureSliceIndex].Motherboard;
                    motherboard.SetValue(Canvas.LeftProperty, 0.0);
                    motherboard.SetValue(Canvas.TopProperty, 0.0);
                    this.canvasRight.Children.Add(motherboard);
                    double w = project.ProcedureList.ProcedureSlice[rightProcedureSliceIndex].Motherboard.Bounds.Width;
                    double h = project.ProcedureList.ProcedureSlice[rightProcedureSliceIndex].Motherboard.Bounds.Height;
                }
            }
           
            this.currentProcedure = project.ProcedureList.ProcedureSlice[currentProcedureSliceIndex];

            // Media is chosen only during auto-play; a manual page change just shows the pages.
            if (this.playState == PlayState.Playing)
            {
                JudgeMedia();
            }

            // Subscribers are told on every load, after both pages and currentProcedure are
            // updated.
            EventHandler handler = this.OnCurrentSliceIndexChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void SetSliceIndex()
        { }

        /// <summary>
        /// Steps back one slice unless already at 0, syncs the project's index, and halts the page
        /// animation and media before the reload, so the old page's playback does not run on into
        /// the new page.
        /// </summary>
        private void btnPrevPage_Click(object sender, RoutedEventArgs e)
        {
            if ((currentProcedureSliceIndex - 1 >= 0))
            {
                currentProcedureSliceIndex--;
                project.CurrentSliceIndex = currentProcedureSliceIndex;
                PageAnimation.Stop();
                mediaElement.Stop();
                LoadNextProcedureSlice();
            }
        }

        /// <summary>
        /// At the last slice only the page animation is stopped; the index and the media stay as
        /// they are.
        /// </summary>
        private void btnNextPage_Click(object sender, RoutedEventArgs e)
        {
            if ((currentProcedureSliceIndex + 1 <= project.LastSliceIndex))
            {
                currentProcedureSliceIndex++;
                project.CurrentSliceIndex = currentProcedureSliceIndex;
                PageAnimation.Stop();
                mediaElement.Stop();
                LoadNextProcedureSlice();
            }
            else
            {
                PageAnimation.Stop();
            }
        }

        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            // Setting Playing before the load makes LoadNextProcedureSlice call JudgeMedia for the
            // current slice, which starts the auto-play chain.
            if (playState != PlayState.Playing)
            {
                playState = PlayState.Playing;
                LoadNextProcedureSlice();
            }
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // playState leaves Playing before the media is stopped, so the state change
            // MediaElement1 raises does not call PlayNext.
            if (playState != PlayState.Stopped)
            {
                PageAnimation.Stop();
                playState = PlayState.Stopped;
                MediaElement1.Stop();
                
            }
        }

        /// <summary>
        /// Runs when the page animation ends: it stops auto-play at the last slice, and otherwise
        /// moves to the next slice, whose load starts that slice's media or animation.
        /// </summary>
        private void PhotoFadeEffect_Completed(object sender, EventArgs e)
        {
            if (currentProcedureSliceIndex + 1 > project.LastSliceIndex)
            {
                PageAnimation.Stop();
                playState = PlayState.Stopped;
            }
            else
            {
                PlayNext();
            }
        }

        /// <summary>
        /// Starts as None; only Playing lets a load start media and lets a media state change
        /// advance the slice.
        /// </summary>
        private PlayState playState = PlayState.None;

        
        #endregion

        /// <summary>
        /// Play Next Slice
        /// </summary>
        private void PlayNext()
        {
            // Keeps the index within LastSliceIndex; the media is stopped before the next slice
            // loads, while the page animation is left running as it is.
            if (currentProcedureSliceIndex + 1 <= project.LastSliceIndex)
            {
                currentProcedureSliceIndex++;
                project.CurrentSliceIndex = currentProcedureSliceIndex;
                mediaElement.Stop();
                LoadNextProcedureSlice();
            }
        }

        /// <summary>
        /// Scans the current slice's children in order and acts on the first match. A
        /// PresentationVideoSection with a file name plays video, and a PresentationImageSection
        /// with an audio file plays audio. Types are compared exactly, so subclasses do not match.
        /// A slice with neither runs PageAnimation, whose Completed handler advances the slice.
        /// </summary>
        private void JudgeMedia()
        {
            int cpsi = currentProcedureSliceIndex;
            IProcedureSlice currentProcedureSlice = project.ProcedureList.ProcedureSlice[currentProcedureSliceIndex];
            foreach (UIElement s in ((PresentationMotherboard)currentProcedureSlice.Motherboard).Children)
            {
                Type t = s.GetType();
                if (t == typeof(PresentationVideoSection))
                {
                    if ((s as PresentationVideoSection).VideoFileName != "")
                    {
                        PlayVideo();
                        return;
                    }
                }
                else if (t == typeof(PresentationImageSection))
                {
                    if ((s as PresentationImageSection).AudioFileName != "")
                    {
                        PlayAudio();
                        return;
                    }
                }
            }

            PageAnimation.Begin();
        }

        /// <summary>
        /// Feeds WAV audio from the book resources to MediaElement1. Each image section with audio
        /// is set in turn, and each SetSource replaces the previous source, so the last such
        /// section's audio is the one left loaded.
        /// </summary>
        private void PlayAudio()
        {
            int cpsi = currentProcedureSliceIndex;
            IProcedureSlice currentProcedureSlice = project.ProcedureList.ProcedureSlice[cpsi];
            foreach (UIElement s in ((PresentationMotherboard)currentProcedureSlice.Motherboard).Children)
            {
                var s1 = s as PresentationImageSection;
                if (null == s1 || string.IsNullOrEmpty(s1.AudioFileName)) 
                    continue;
                // The path is Config.BookResourcePath followed by the file name, resolved as a
                // relative URI through Application.GetResourceStream.
                string audioFilename = Config.BookResourcePath + s1.AudioFileName;
                StreamResourceInfo wavfileResourceInfo = Application.GetResourceStream(new Uri(audioFilename, UriKind.Relative));
                StreamReader wavStreamReader = new StreamReader(wavfileResourceInfo.Stream);
                WaveMediaStreamSource _wavMSS = new WaveMediaStreamSource(wavStreamReader.BaseStream);
                MediaElement1.Volume = 10;
                MediaElement1.Stop();
                MediaElement1.SetSource(_wavMSS); 
            }
        }

        /// <summary>
        /// Starts every video section on the slice, not only the first one JudgeMedia found.
        /// </summary>
        private void PlayVideo()
        {
            int cpsi = currentProcedureSliceIndex;
            IProcedureSlice currentProcedureSlice = project.ProcedureList.ProcedureSlice[cpsi];
            foreach (UIElement s in ((PresentationMotherboard)currentProcedureSlice.Motherboard).Children)
            {
                var s1 = s as PresentationVideoSection;
                if (s1 == null) continue;
                s1.Play(true);
            }
        }

        /// <summary>
        /// During auto-play, any state other than Playing, Opening, Buffering or Stopped counts as
        /// the end of the page's media, not only a finished clip.
        /// </summary>
        private void MediaElement1_CurrentStateChanged(object sender, RoutedEventArgs e)
        {
            if (playState == PlayState.Playing && MediaElement1.CurrentState != MediaElementState.Playing
                && MediaElement1.CurrentState != MediaElementState.Opening
                && MediaElement1.CurrentState != MediaElementState.Buffering
                && MediaElement1.CurrentState != MediaElementState.Stopped)
            {
                {
                    // When the last slice's media ends, auto-play ends; otherwise the next slice
                    // is loaded.
                    if (currentProcedureSliceIndex + 1 > project.LastSliceIndex)
                    {
                        PageAnimation.Stop();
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
}
