/*
 * Lets the user enter a start and end number in one of three groups and shows a random integer in
 * that group's result text, with a short shaking animation before the final value settles. A click
 * on a fetch button validates both inputs and stores the bounds and the result target in fields.
 * It then draws a number and starts the first animation; each animation's Completed handler draws
 * again and restarts it until twenty have run. The window places itself at the top on creation and
 * can be dragged by a grid bar through three mouse handlers that share the captured flag and the
 * last pointer position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using static eBook.Model.PlayFunction;
using eBook.Utility;

namespace eBook.Control
{
    public partial class FetchRandomNumberControl : UserControl
    {
        /*
         * 目的：讓使用者指定範圍並產生隨機整數
         * 使用時機：教師希望指定老師設定學生回答問題，或學生自我隨機選號
         * */
        public bool isMouseCaptured;
        /// <summary>
        /// Last pointer position in root coordinates during a drag; set to -1 when the button is
        /// released.
        /// </summary>
        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;

        /// <summary>
        /// One Random instance, shared by the click and every animation step.
        /// </summary>
        public Random random = new Random();
        /// <summary>
        /// Counts finished animation steps in the current shuffle; btnFetch_Click resets it and
        /// AnimationCompleted stops at 20.
        /// </summary>
        public int AnimationCount;
        /// <summary>
        /// Inclusive bounds of the last parsed range, read again by AnimationCompleted for every
        /// redraw.
        /// </summary>
        public int intBegin = 0;
        public int intEnd = 0;
        /// <summary>
        /// Result TextBlock of the group being shuffled; AnimationCompleted writes into it, so it
        /// must be set before the first animation starts.
        /// </summary>
        public TextBlock target;

        public FetchRandomNumberControl()
        {
            InitializeComponent();
            MoveToCenter();
            if (Config.Language == "it")
                this.Width = 550;
            // Concatenating with an empty string turns the resource into a string, and gives an
            // empty text if the resource is null.
            txtGroup.Text = "" + eBook.Resources.Localization.Group;
            txtFrom.Text = "" + eBook.Resources.Localization.From;
            txtTo.Text = "" + eBook.Resources.Localization.To;
            txtResult.Text = "" + eBook.Resources.Localization.ResultNumber;
            btnFetch1.Content = "" + eBook.Resources.Localization.FetchNumber;
            btnFetch2.Content = "" + eBook.Resources.Localization.FetchNumber;
            btnFetch3.Content = "" + eBook.Resources.Localization.FetchNumber;
        }

        public void MoveToCenter()
        {
            // Centers horizontally in the window width kept by PlayControlProperty and pins to the
            // top; these are Canvas attached properties, so they only take effect while the
            // control sits in a Canvas.
            this.SetValue(Canvas.LeftProperty, PlayControlProperty.WindowWidth / 2.0 - this.Width / 2.0);
            this.SetValue(Canvas.TopProperty, 0.0);
        }

        #region 關閉按鈕

        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            CalvaVo.buttonImageControl.ChangeImage();
        }
        #endregion

        #region FloatWindow Dragging Event
        public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            Grid mouseDragBar = sender as Grid;
            // Positions are taken relative to the root (null), so later deltas do not depend on
            // where the bar itself has moved.
            this.mouseVerticalPosition = args.GetPosition(null).Y;
            this.mouseHorizontalPosition = args.GetPosition(null).X;
            this.isMouseCaptured = true;
            // Capturing keeps MouseMove and the button-up event coming to the bar even when the
            // pointer leaves it during a fast drag.
            mouseDragBar.CaptureMouse();
        }

        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid mouseDragBar = sender as Grid;
            if (this.isMouseCaptured)
            {
                Double deltaV = args.GetPosition(null).Y - this.mouseVerticalPosition;
                Double deltaH = args.GetPosition(null).X - this.mouseHorizontalPosition;
                // Each move adds only the change since the previous event; a pointer going from Y
                // 100 to 112 moves the window down 12 from its current Top.
                Double newTop = deltaV + (Double)this.GetValue(Canvas.TopProperty);
                Double newLeft = deltaH + (Double)this.GetValue(Canvas.LeftProperty);

                this.SetValue(Canvas.TopProperty, newTop);
                this.SetValue(Canvas.LeftProperty, newLeft);

                // Storing the new position keeps the next delta incremental; without it the window
                // would run away from the pointer.
                this.mouseVerticalPosition = args.GetPosition(null).Y;
                this.mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }

        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            Grid mouseDragBar = sender as Grid;
            this.isMouseCaptured = false;
            mouseDragBar.ReleaseMouseCapture();
            // While isMouseCaptured is false, MouseMove ignores these values.
            this.mouseVerticalPosition = -1;
            this.mouseHorizontalPosition = -1;
        }
        #endregion

       
        private void btnFetch_Click(object sender, RoutedEventArgs e)
        {            
            // The last character of the button name picks the group: btnFetch2 gives tail 2, so
            // txtBegin2, txtEnd2 and txtResult2. Only a single-character suffix works this way.
            string fetchButton = (sender as Button).Name;
            string tail = fetchButton.Substring(fetchButton.Length - 1, 1);
            string strTxtBeginName = "txtBegin" + tail;
            string strTxtEndName = "txtEnd" + tail;
            string strTxtResultName = "txtResult" + tail;
            TextBox txtBegin = LayoutRoot.FindName(strTxtBeginName) as TextBox;
            TextBox txtEnd = LayoutRoot.FindName(strTxtEndName) as TextBox;
            target = LayoutRoot.FindName(strTxtResultName) as TextBlock;           

            // Each failed check shows a localized message and returns before any number is drawn.
            int number;
            if (int.TryParse(txtBegin.Text, out number))
                intBegin = number;
            else
            {
                MessageBox.Show(eBook.Resources.Localization.ErrNumInStart);
                return;
            }
            if (int.TryParse(txtEnd.Text, out number))
                intEnd = number;
            else
            {
                MessageBox.Show(eBook.Resources.Localization.ErrNumInEND);
                return;
            }
            // Equal bounds are rejected too, so the range always holds at least two numbers.
            if (!(intEnd > intBegin))
            {
                MessageBox.Show(eBook.Resources.Localization.ErrNumEndmustBigger);
                return;
            }
            // Since End must already exceed Begin, this check only fails when Begin is negative.
            if (intBegin < 0 || intEnd < 0)
            {
                MessageBox.Show(eBook.Resources.Localization.ErrNumMustBiggerThanZero);
                return;
            }

            // Random.Next excludes its upper bound, hence the +1: Begin 1 and End 10 give Next(1,
            // 11), any value from 1 to 10.
            number = random.Next(intBegin, intEnd + 1);
            target.Text = "" + number;
            // Resetting the counter starts a fresh run of 20 steps; the number shown here is only
            // the first of 20 draws.
            AnimationCount = 0;
            // One step lasts 0.05 seconds, moving the text from Y 7 to -7 while fading to half
            // opacity.
            TextTranslateAnimation(target, 0.05, 0, 0, 7, -7);
        }

      
        #region 數字特效
        /// <summary>
        /// Scales the text from 1 to the given factors over time seconds; it hooks the same
        /// AnimationCompleted handler, so its completion also counts as one step of the shuffle.
        /// </summary>
        private void TextScaleAnimation(TextBlock textBlock, double time, double scaleX, double ScaleY)
        {
            ScaleTransform trans = new ScaleTransform();
            trans.ScaleX = 1;
            trans.ScaleY = 1;
            textBlock.RenderTransform = trans;
            Storyboard storyboard1 = new Storyboard();

            DoubleAnimationUsingKeyFrames doublingAnimation1 = new DoubleAnimationUsingKeyFrames();
            doublingAnimation1.BeginTime = new TimeSpan(0);
            Storyboard.SetTarget(doublingAnimation1, textBlock);
            Storyboard.SetTargetProperty(doublingAnimation1, new PropertyPath("UIElement.RenderTransform.ScaleX"));
            SplineDoubleKeyFrame sdk1 = new SplineDoubleKeyFrame();
            sdk1.KeyTime = TimeSpan.FromSeconds(time);
            sdk1.Value = scaleX;
            doublingAnimation1.KeyFrames.Add(sdk1);
            storyboard1.Children.Add(doublingAnimation1);

            DoubleAnimationUsingKeyFrames doublingAnimation2 = new DoubleAnimationUsingKeyFrames();
            doublingAnimation2.BeginTime = new TimeSpan(0);
            Storyboard.SetTarget(doublingAnimation2, textBlock);
            Storyboard.SetTargetProperty(doublingAnimation2, new PropertyPath("UIElement.RenderTransform.ScaleY"));
            SplineDoubleKeyFrame sdk2 = new SplineDoubleKeyFrame();
            sdk2.KeyTime = TimeSpan.FromSeconds(time);
            sdk2.Value = ScaleY;
            doublingAnimation2.KeyFrames.Add(sdk2);
            storyboard1.Children.Add(doublingAnimation2);

            storyboard1.Begin();
            storyboard1.Completed += new EventHandler(AnimationCompleted);
        }

        private void TextTranslateAnimation(
                                                TextBlock textBlock,
                                                double time,
                                                double translateFromX,
                                                double translateToX,
                                                double translateFromY,
                                                double translateToY)
        {
            // The transform starts at the from offsets and opacity is reset to 1, so each step
            // restarts from the same pose even though the previous step left the text shifted and
            // faded.
            TranslateTransform trans = new TranslateTransform();
            trans.X = translateFromX;
            trans.Y = translateFromY;
            textBlock.RenderTransform = trans;
            textBlock.Opacity = 1;
            // Three key-frame animations run in parallel from time 0: X and Y move to the target
            // offsets and opacity falls to 0.5, each reaching its value at time seconds.
            Storyboard storyboard1 = new Storyboard();

            DoubleAnimationUsingKeyFrames doublingAnimation1 = new DoubleAnimationUsingKeyFrames();
            doublingAnimation1.BeginTime = new TimeSpan(0);
            Storyboard.SetTarget(doublingAnimation1, textBlock);
            Storyboard.SetTargetProperty(doublingAnimation1, new PropertyPath("UIElement.RenderTransform.X"));
            SplineDoubleKeyFrame sdk1 = new SplineDoubleKeyFrame();
            sdk1.KeyTime = TimeSpan.FromSeconds(time);
            sdk1.Value = translateToX;
            doublingAnimation1.KeyFrames.Add(sdk1);
            storyboard1.Children.Add(doublingAnimation1);

            DoubleAnimationUsingKeyFrames doublingAnimation2 = new DoubleAnimationUsingKeyFrames();
            doublingAnimation2.BeginTime = new TimeSpan(0);
            Storyboard.SetTarget(doublingAnimation2, textBlock);
            Storyboard.SetTargetProperty(doublingAnimation2, new PropertyPath("UIElement.RenderTransform.Y"));
            SplineDoubleKeyFrame sdk2 = new SplineDoubleKeyFrame();
            sdk2.KeyTime = TimeSpan.FromSeconds(time);
            sdk2.Value = translateToY;
            doublingAnimation2.KeyFrames.Add(sdk2);
            storyboard1.Children.Add(doublingAnimation2);

            DoubleAnimationUsingKeyFrames doublingAnimation3 = new DoubleAnimationUsingKeyFrames();
            doublingAnimation3.BeginTime = new TimeSpan(0);
            Storyboard.SetTarget(doublingAnimation3, textBlock);
            Storyboard.SetTargetProperty(doublingAnimation3, new PropertyPath("UIElement.Opacity"));
            SplineDoubleKeyFrame sdk3 = new SplineDoubleKeyFrame();
            sdk3.KeyTime = TimeSpan.FromSeconds(time);
            sdk3.Value = 0.5;
            doublingAnimation3.KeyFrames.Add(sdk3);
            storyboard1.Children.Add(doublingAnimation3);

            storyboard1.Begin();
            // A new storyboard is built for every step, and its Completed handler drives the next
            // step.
            storyboard1.Completed += new EventHandler(AnimationCompleted);
        }

        public  void AnimationCompleted(object sender, EventArgs e)
        {
            // With the counter reset to 0 by the click, completions 1 to 19 draw a new number and
            // restart the animation; the 20th ends the run, so 20 numbers flash by in about one
            // second and the last one stays.
            AnimationCount++;
            if (AnimationCount < 20)
            {
                int number = random.Next(intBegin, intEnd + 1);
                target.Text = "" + number;
                TextTranslateAnimation(target, 0.05, 0, 0, 7, -7);
            }
            else
            {
                // Restores full opacity and removes the offset so the final number stands still
                // and unfaded.
                target.Opacity = 1;
                target.RenderTransform = null;
            }
        }
        #endregion

    }
}
