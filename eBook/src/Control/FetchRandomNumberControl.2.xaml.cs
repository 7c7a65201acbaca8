/*
 * Runs a small movable panel with three numbered groups, each letting the user type a start and
 * end value and draw a random integer between them. A fetch button finds its group's boxes by the
 * digit that ends its own name, checks the range, shows a number and starts a short slide-and-fade
 * animation. Each animation's completion shows a new number and starts the next one, so the result
 * flickers through a series of values before it settles. The drag handlers move the panel by
 * rewriting its Canvas.Left and Canvas.Top. The click handler and the completion handler share the
 * random range, the target text block and the animation counter as fields.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Model;
using eBook;

namespace eBook.Control
{
    public partial class FetchRandomNumberControl : UserControl
    {
        public FetchRandomNumberControl()
        {
            InitializeComponent();
            MoveToCenter();
            // Labels come from the localized resources, and all three fetch buttons share one
            // caption.
            txtGroup.Text = eBook.Resources.Localization.Group.ToString();
            txtFrom.Text = eBook.Resources.Localization.From.ToString();
            txtTo.Text = eBook.Resources.Localization.To.ToString();
            txtResult.Text = eBook.Resources.Localization.ResultNumber.ToString();
            btnFetch1.Content = eBook.Resources.Localization.FetchNumber.ToString();
            btnFetch2.Content = eBook.Resources.Localization.FetchNumber.ToString();
            btnFetch3.Content = eBook.Resources.Localization.FetchNumber.ToString();
        }

        /// <summary>
        /// Centers the panel horizontally in the play window and pins it to the top edge; for
        /// example, a window width of 1000 and a panel width of 400 give Canvas.Left 300.
        /// </summary>
        public void MoveToCenter()
        {
            this.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.WindowWidth / 2 - this.Width / 2);
            this.SetValue(Canvas.TopProperty, 0d);
        }

        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            // Collapsing hides the panel without removing it, so the typed ranges and last results
            // are still there when it is shown again; the image button is then told to update.
            this.Visibility = Visibility.Collapsed;
            CalvaVo.buttonImageControl.ChangeImage();
        }

        /// <summary>
        /// Drag state: the flag gates MouseMove, and the two positions hold the last pointer
        /// location in root coordinates, reset to -1 on release.
        /// </summary>
        public bool isMouseCaptured;
        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;

        public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            Grid DargingBar = sender as Grid;

            // Positions are taken relative to the root (null), so the deltas stay correct while
            // the panel itself moves under the pointer.
            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;
            isMouseCaptured = true;
            // Capturing keeps MouseMove and the button-up event arriving at the bar even when a
            // fast drag carries the pointer off it.
            DargingBar.CaptureMouse();
        }

        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid DargingBar = sender as Grid;
            if (isMouseCaptured)
            {
                // Adds the movement since the previous event to the current Canvas offsets; for
                // example, a pointer moving from (200,50) to (215,45) with Left 300 and Top 0
                // moves the panel to Left 315, Top -5.
                double deltaV = args.GetPosition(null).Y - mouseVerticalPosition;
                double deltaH = args.GetPosition(null).X - mouseHorizontalPosition;
                double newTop = deltaV + (double)this.GetValue(Canvas.TopProperty);
                double newLeft = deltaH + (double)this.GetValue(Canvas.LeftProperty);
                this.SetValue(Canvas.TopProperty, newTop);
                this.SetValue(Canvas.LeftProperty, newLeft);
                // Storing the new position makes the next delta incremental; without it each move
                // would reapply the whole distance since the press.
                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }

        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            Grid DargingBar = sender as Grid;
            isMouseCaptured = false;
            DargingBar.ReleaseMouseCapture();
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
        }

        /// <summary>
        /// One Random instance is reused for every draw, and intBegin and intEnd keep the last
        /// parsed range so the completion handler can redraw from it.
        /// </summary>
        public Random random = new Random();
        public int intBegin = 0;
        public int intEnd = 0;

        private void btnFetch_Click(object sender, RoutedEventArgs e)
        {
            Button btnSender = sender as Button;
            string name = btnSender.Name;
            // Takes the last character of the button name, so btnFetch2 selects txtBegin2, txtEnd2
            // and txtResult2.
            string i = name.Substring(name.Length - 1, 1);
            string fromName = "txtBegin" + i;
            string toName = "txtEnd" + i;
            string resultName = "txtResult" + i;
            TextBox from = LayoutRoot.FindName(fromName) as TextBox;
            TextBox to = LayoutRoot.FindName(toName) as TextBox;
            // The result block goes into the shared target field because AnimationCompleted writes
            // to it later; a click in another group retargets any run in progress.
            target = LayoutRoot.FindName(resultName) as TextBlock;

            int check = 0;
            // Each bound is stored in its field as soon as it parses, before the range checks, so
            // a rejected click can still leave the fields changed.
            if (int.TryParse(from.Text, out check))
                intBegin = check;
            else
            {
                System.Windows.MessageBox.Show(eBook.Resources.Localization.ErrNumInStart);
                return;
            }

            if (int.TryParse(to.Text, out check))
                intEnd = check;
            else
            {
                System.Windows.MessageBox.Show(eBook.Resources.Localization.ErrNumInEND);
                return;
            }

            // Rejects an end equal to or below the start first, then negative bounds; for example,
            // 5 to 5 is refused and 0 to 1 is accepted.
            if (!(intEnd > intBegin))
                System.Windows.MessageBox.Show(eBook.Resources.Localization.ErrNumEndmustBigger);
            else if (intBegin < 0 || intEnd < 0)
                System.Windows.MessageBox.Show(eBook.Resources.Localization.ErrNumMustBiggerThanZero);
            else
            {
                // The upper argument of Random.Next is exclusive, so adding 1 makes the end
                // reachable: 1 to 10 calls Next(1, 11) and yields 1 through 10.
                int number = random.Next(intBegin, intEnd + 1);
                target.Text = number.ToString();

                // Resetting the counter starts a fresh run, and this first animation is counted by
                // its own completion.
                AnimationCount = 0;
                // Slides the text from 7 to -7 pixels vertically over 0.05 seconds while fading it
                // to half opacity.
                this.TextTranslateAnimation(target, 0.05, 0, 0, 7, -7);
            }
        }

        /// <summary>
        /// 放大縮小動畫
        /// </summary>
        /// <param name="textBlock">目標物件</param>
        /// <param name="time">時間</param>
        /// <param name="scaleX">第一次放大的X比例</param>
        /// <param name="ScaleY">第一次放大的Y比例</param>
        private void TextScaleAnimation(TextBlock textBlock, double time, double scaleX, double ScaleY)
        {
            ScaleTransform scaleTransform = new ScaleTransform();
            scaleTransform.ScaleX = 1;
            scaleTransform.ScaleY = 1;
            textBlock.RenderTransform = scaleTransform;
            Storyboard storyboard = new Storyboard();
            DoubleAnimationUsingKeyFrames doubleAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
            doubleAnimationUsingKeyFrames.BeginTime = new TimeSpan(0L);
            Storyboard.SetTarget(doubleAnimationUsingKeyFrames, textBlock);
            Storyboard.SetTargetProperty(doubleAnimationUsingKeyFrames, new PropertyPath("(UIElement.RenderTransform).(ScaleTransform.ScaleX)"));
            SplineDoubleKeyFrame splineDoubleKeyFrame = new SplineDoubleKeyFrame();
            splineDoubleKeyFrame.KeyTime = System.Windows.Media.Animation.KeyTime.FromTimeSpan(TimeSpan.FromSeconds(time));
            splineDoubleKeyFrame.Value = scaleX;
            doubleAnimationUsingKeyFrames.KeyFrames.Add(splineDoubleKeyFrame);
            storyboard.Children.Add(doubleAnimationUsingKeyFrames);

            DoubleAnimationUsingKeyFrames doubleAnimationUsingKeyFramesY = new DoubleAnimationUsingKeyFrames();
            doubleAnimationUsingKeyFramesY.BeginTime = new TimeSpan(0L);
            Storyboard.SetTarget(doubleAnimationUsingKeyFramesY, textBlock);
            Storyboard.SetTargetProperty(doubleAnimationUsingKeyFramesY, new PropertyPath("(UIElement.RenderTransform).(ScaleTransform.ScaleY)"));
            SplineDoubleKeyFrame splineDoubleKeyFrameY = new SplineDoubleKeyFrame();
            splineDoubleKeyFrameY.KeyTime = System.Windows.Media.Animation.KeyTime.FromTimeSpan(TimeSpan.FromSeconds(time));
            splineDoubleKeyFrameY.Value = ScaleY;
            doubleAnimationUsingKeyFramesY.KeyFrames.Add(splineDoubleKeyFrameY);
            storyboard.Children.Add(doubleAnimationUsingKeyFramesY);

            storyboard.Begin();

            storyboard.Completed += new EventHandler(AnimationCompleted);                    
        }

        /// <summary>
        /// 移動動畫
        /// </summary>
        /// <param name="textBlock">目標物件</param>
        /// <param name="time">時間</param>
        /// <param name="translateFromX">起始X座標</param>
        /// <param name="translateToX">目標X座標</param>
        /// <param name="translateFromY">起始Y座標</param>
        /// <param name="translateToY">目標Y座標</param>
        private void TextTranslateAnimation(TextBlock textBlock, double time, double translateFromX, double translateToX, double translateFromY, double translateToY)
        {
            // Starts from the given offset at full opacity because the previous step left the text
            // moved and half transparent; each of the three tracks has one key frame at time
            // seconds, so the slide and the fade to 0.5 end together.
            TranslateTransform translateTransform = new TranslateTransform();
            translateTransform.X = translateFromX;
            translateTransform.Y = translateFromY;
            textBlock.RenderTransform = translateTransform;
            textBlock.Opacity = 1;
            Storyboard storyboard = new Storyboard();
            DoubleAnimationUsingKeyFrames doubleAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
            doubleAnimationUsingKeyFrames.BeginTime = new TimeSpan(0L);
            Storyboard.SetTarget(doubleAnimationUsingKeyFrames, textBlock);
            Storyboard.SetTargetProperty(doubleAnimationUsingKeyFrames, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            SplineDoubleKeyFrame splineDoubleKeyFrame = new SplineDoubleKeyFrame();
            splineDoubleKeyFrame.KeyTime = System.Windows.Media.Animation.KeyTime.FromTimeSpan(TimeSpan.FromSeconds(time));
            splineDoubleKeyFrame.Value = translateToX;
            doubleAnimationUsingKeyFrames.KeyFrames.Add(splineDoubleKeyFrame);
            storyboard.Children.Add(doubleAnimationUsingKeyFrames);

            DoubleAnimationUsingKeyFrames doubleAnimationUsingKeyFramesY = new DoubleAnimationUsingKeyFrames();
            doubleAnimationUsingKeyFramesY.BeginTime = new TimeSpan(0L);
            Storyboard.SetTarget(doubleAnimationUsingKeyFramesY, textBlock);
            Storyboard.SetTargetProperty(doubleAnimationUsingKeyFramesY, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.Y)"));
            SplineDoubleKeyFrame splineDoubleKeyFrameY = new SplineDoubleKeyFrame();
            splineDoubleKeyFrameY.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(time));
            splineDoubleKeyFrameY.Value = translateToY;
            doubleAnimationUsingKeyFramesY.KeyFrames.Add(splineDoubleKeyFrameY);
            storyboard.Children.Add(doubleAnimationUsingKeyFramesY);

            DoubleAnimationUsingKeyFrames doubleAnimationUsingKeyFramesC = new DoubleAnimationUsingKeyFrames();
            doubleAnimationUsingKeyFramesC.BeginTime = new TimeSpan(0L);
            Storyboard.SetTarget(doubleAnimationUsingKeyFramesC, textBlock);
            Storyboard.SetTargetProperty(doubleAnimationUsingKeyFramesC, new PropertyPath("(UIElement.Opacity)"));
            SplineDoubleKeyFrame splineDoubleKeyFrameC = new SplineDoubleKeyFrame();
            splineDoubleKeyFrameC.KeyTime = System.Windows.Media.Animation.KeyTime.FromTimeSpan(TimeSpan.FromSeconds(time));
            splineDoubleKeyFrameC.Value = 0.5;
            doubleAnimationUsingKeyFramesC.KeyFrames.Add(splineDoubleKeyFrameC);
            storyboard.Children.Add(doubleAnimationUsingKeyFramesC);

            storyboard.Begin();

            // Each call builds its own Storyboard with its own Completed subscription, which
            // drives the next step of the run.
            storyboard.Completed += new EventHandler(AnimationCompleted);
        }

        /// <summary>
        /// Counts completed animations in the current run; btnFetch_Click resets it and sets target
        /// before starting a run.
        /// </summary>
        public int AnimationCount = 0;
        public TextBlock target;
        public void AnimationCompleted(object sender, EventArgs e)
        {
            // Completions 1 to 19 each draw a new number and start another animation, which gives
            // 20 animations of 0.05 seconds, about one second of changing values; the number drawn
            // at completion 19 is the one that stays.
            AnimationCount++;
            if (AnimationCount < 20)
            {
                int number = random.Next(intBegin, intEnd+1);
                target.Text = number.ToString();
                this.TextTranslateAnimation(target, 0.05, 0, 0, 7, -7);            
            }
            else
            {
                // After the twentieth completion the text returns to full opacity and loses its
                // offset transform, so the final number rests in its normal place.
                target.Opacity = 1;
                target.RenderTransform = null;
            }
        }
    }
}
