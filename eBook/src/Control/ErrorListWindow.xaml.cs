/*
 * A draggable panel with two jobs: a paged, clickable list of failed items, and a random-number
 * draw that flickers through values before it settles. setErrorList turns a dictionary of
 * zero-based page indexes and texts into grid rows. Clicking a row stops playback, jumps to that
 * page and asks the page's procedure slice to show its hints. A fetch button reads a begin/end
 * range from text boxes picked by the last character of its name, then runs a chain of twenty
 * short slide-and-fade steps. The fields intBegin, intEnd, target and AnimationCount carry that
 * state from the click into AnimationCompleted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Windows.Data;
using eBook.Model;

namespace eBook.Control
{
    public partial class ErrorListWindow : UserControl
    {
        // 錯誤題目拉霸
        public Random random = new Random();
        /// <summary>
        /// True only between a left-button press on the drag bar and its release.
        /// DragingBar_MouseMove ignores pointer movement while it is false.
        /// </summary>
        public bool isMouseCaptured;
        /// <summary>
        /// The last pointer position in root coordinates, from GetPosition(null). It is refreshed
        /// after each move so each step applies only the change since the previous event, and it is
        /// set to -1 on release.
        /// </summary>
        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;
        /// <summary>
        /// The inclusive draw range. btnFetch_Click copies it from the text boxes, and every
        /// AnimationCompleted step reuses it.
        /// </summary>
        public int intBegin = 0;
        public int intEnd = 0;
        /// <summary>
        /// Counts finished animation steps in the current draw. It is reset to 0 on each fetch, and
        /// the chain stops when it reaches 20.
        /// </summary>
        public int AnimationCount;
        /// <summary>
        /// The result TextBlock of the current draw. Each step writes a new number into it.
        /// </summary>
        public TextBlock target;

        public ErrorListWindow()
        {
            InitializeComponent();
            MoveToCenter();
        }
        public void MoveToCenter()
        {
            // Centres the panel horizontally on PlayControlProperty.WindowWidth and pins it to the
            // top. For example, a 1000-wide window and a 400-wide panel give Left 300.
            this.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.WindowWidth / 2 - this.Width / 2);
            this.SetValue(Canvas.TopProperty, 0.0);
        }
        /// <summary>
        /// Besides hiding the panel, this returns PlayFunction's operation state to Initial and
        /// refreshes the button images to match that state.
        /// </summary>
        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            PlayFunction.OperactionState = PlayFunction.OperactionStates.Initial;
            CalvaVo.buttonImageControl.ChangeImage();
        }

       

        /// <summary>
        /// Starts a drag. It records where the pointer is and captures the mouse to the bar, so
        /// move events keep arriving even when the pointer leaves the bar. The sender is expected
        /// to be a Grid.
        /// </summary>
        public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            Grid gridDargingBar = sender as Grid;

            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;
            isMouseCaptured = true;
            gridDargingBar.CaptureMouse();
        }

        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid gridDargingBar = sender as Grid;
            if (isMouseCaptured)
            {
                // Calculate the current position of the object.
                double deltaV = args.GetPosition(null).Y - mouseVerticalPosition;
                double deltaH = args.GetPosition(null).X - mouseHorizontalPosition;
                // Offsets the panel's current Canvas position by the pointer change. For example,
                // a pointer moving from (100,50) to (110,45) shifts Left by +10 and Top by −5.
                double newTop = deltaV + (double)this.GetValue(Canvas.TopProperty);
                double newLeft = deltaH + (double)this.GetValue(Canvas.LeftProperty);

                // Set new position of object.
                this.SetValue(Canvas.TopProperty, newTop);
                this.SetValue(Canvas.LeftProperty, newLeft);

                // Update position global variables.
                mouseVerticalPosition = args.GetPosition(null).Y;
                // Saving the new position makes the next event measure from here, so no part of
                // the movement is applied twice.
                mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }
        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            Grid gridDargingBar = sender as Grid;

            // The flag is cleared before capture is released, so later moves are ignored. The -1
            // values are overwritten on the next press.
            isMouseCaptured = false;
            gridDargingBar.ReleaseMouseCapture();
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
        }

        /// <summary>
        /// Only the last character of the button's name picks the controls. For example, a button
        /// ending in "2" reads txtBegin2 and txtEnd2 and writes to txtResult2.
        /// </summary>
        private void btnFetch_Click(object sender, RoutedEventArgs e)
        {
            string scName = (sender as Button).Name;
            string num = scName.Substring(scName.Length - 1, 1);

            string txBeginName = "txtBegin" + num;
            string txEndName = "txtEnd" + num;
            string txResultName = "txtResult" + num;
            TextBox txBegin = this.LayoutRoot.FindName(txBeginName) as TextBox;
            TextBox txEnd = this.LayoutRoot.FindName(txEndName) as TextBox;
            target = this.LayoutRoot.FindName(txResultName) as TextBlock;
            int tmpInt;
            // Checks run in order: begin parses, end parses, end is greater than begin, both are
            // non-negative. The first failure shows its localized message and returns without
            // drawing. A later failure still leaves intBegin, and possibly intEnd, holding the
            // newly parsed values.
            if (int.TryParse(txBegin.Text, out tmpInt))
            {
                intBegin = tmpInt;
            }
            else
            {
                MessageBox.Show(eBook.Resources.Localization.ErrNumInStart);
                return;
            }

            if (int.TryParse(txEnd.Text, out tmpInt))
            {
                intEnd = tmpInt;
            }
            else
            {
                MessageBox.Show(eBook.Resources.Localization.ErrNumInEND);
                return;
            }
            // Equal bounds are rejected. For example, 5 and 5 stops here, while 5 and 9 passes.
            if (intEnd <= intBegin)
            {
                MessageBox.Show(eBook.Resources.Localization.ErrNumEndmustBigger);
                return;
            }
            if (intBegin < 0 || intEnd < 0)
            {
                MessageBox.Show(eBook.Resources.Localization.ErrNumMustBiggerThanZero);
                return;
            }
            // Random.Next excludes its upper bound, hence intEnd + 1, so begin 5 and end 9 yields
            // 5 through 9. If intEnd is int.MaxValue, the addition overflows and the draw throws.
            int value = random.Next(intBegin, intEnd + 1);
            target.Text = value.ToString();
            // Resetting the counter starts a new chain. The number drawn above is step one of
            // twenty.
            AnimationCount = 0;
            TextTranslateAnimation(target, 0.05, 0, 0, 7, -7);
        }

        private void TextScaleAnimation(TextBlock textBlock, double time, double scaleX, double ScaleY)
        {
            ScaleTransform myScaleTransform = new ScaleTransform();
            myScaleTransform.ScaleX = 1;
            myScaleTransform.ScaleY = 1;
            textBlock.RenderTransform = myScaleTransform;
            Storyboard myStoryboard = new Storyboard();

            DoubleAnimationUsingKeyFrames myScaleAnimation = new DoubleAnimationUsingKeyFrames();
            myScaleAnimation.BeginTime = new TimeSpan(0);
            Storyboard.SetTarget(myScaleAnimation, textBlock);
            Storyboard.SetTargetProperty(myScaleAnimation, new PropertyPath("UIElement.RenderTransform.ScaleX"));

            var keyFrame_scaleX = new SplineDoubleKeyFrame();
            keyFrame_scaleX.KeyTime = TimeSpan.FromSeconds(time);
            keyFrame_scaleX.Value = scaleX;

            myScaleAnimation.KeyFrames.Add(keyFrame_scaleX);

            myStoryboard.Children.Add(myScaleAnimation);

            DoubleAnimationUsingKeyFrames myScaleYAnimation = new DoubleAnimationUsingKeyFrames();
            myScaleYAnimation.BeginTime = new TimeSpan(0);
            Storyboard.SetTarget(myScaleYAnimation, textBlock);
            Storyboard.SetTargetProperty(myScaleYAnimation, new PropertyPath("UIElement.RenderTransform.ScaleY"));

            var keyFrame_scaleY = new SplineDoubleKeyFrame();
            keyFrame_scaleY.KeyTime = TimeSpan.FromSeconds(time);
            keyFrame_scaleY.Value = ScaleY;

            myScaleYAnimation.KeyFrames.Add(keyFrame_scaleY);

            myStoryboard.Children.Add(myScaleYAnimation);

            myStoryboard.Begin();

            myStoryboard.Completed += new EventHandler(this.AnimationCompleted);
        }
        /// <summary>
        /// Builds one step of the flicker. The text jumps to (translateFromX, translateFromY) at
        /// full opacity, then over time seconds moves to the target offsets while fading to 0.5.
        /// With the caller's arguments (0.05, 0, 0, 7, -7), it slides from 7 pixels below its place
        /// to 7 pixels above in 50 ms.
        /// </summary>
        private void TextTranslateAnimation(TextBlock textBlock, double time, double translateFromX, double translateToX, double translateFromY, double translateToY)
        {
            TranslateTransform myTranslateTransform = new TranslateTransform();
            myTranslateTransform.X = translateFromX;//移動開始 x 位置
            myTranslateTransform.Y = translateFromY;//y 位置

            // 開始 transform
            textBlock.RenderTransform = myTranslateTransform;
            textBlock.Opacity = 1;
            Storyboard myStoryboard = new Storyboard();

            DoubleAnimationUsingKeyFrames myTranslateAnimation = new DoubleAnimationUsingKeyFrames();
            myTranslateAnimation.BeginTime = new TimeSpan(0);
            Storyboard.SetTarget(myTranslateAnimation, textBlock);
            // The "RenderTransform.X" and "RenderTransform.Y" paths resolve through the
            // TranslateTransform just assigned. Putting a different transform type there would
            // leave these targets unresolved.
            Storyboard.SetTargetProperty(myTranslateAnimation, new PropertyPath("UIElement.RenderTransform.X"));

            var keyFrame_translateToX = new SplineDoubleKeyFrame();
            keyFrame_translateToX.KeyTime = TimeSpan.FromSeconds(time);
            keyFrame_translateToX.Value = translateToX;

            myTranslateAnimation.KeyFrames.Add(keyFrame_translateToX);

            myStoryboard.Children.Add(myTranslateAnimation);

            DoubleAnimationUsingKeyFrames myTranslateYAnimation = new DoubleAnimationUsingKeyFrames();
            myTranslateYAnimation.BeginTime = new TimeSpan(0);
            Storyboard.SetTarget(myTranslateYAnimation, textBlock);
            Storyboard.SetTargetProperty(myTranslateYAnimation, new PropertyPath("UIElement.RenderTransform.Y"));

            var keyFrame_translateToY = new SplineDoubleKeyFrame();
            keyFrame_translateToY.KeyTime = TimeSpan.FromSeconds(time);
            keyFrame_translateToY.Value = translateToY;

            myTranslateYAnimation.KeyFrames.Add(keyFrame_translateToY);

            myStoryboard.Children.Add(myTranslateYAnimation);

            DoubleAnimationUsingKeyFrames myOpacityAnimation = new DoubleAnimationUsingKeyFrames();
            myOpacityAnimation.BeginTime = new TimeSpan(0);
            Storyboard.SetTarget(myOpacityAnimation, textBlock);
            Storyboard.SetTargetProperty(myOpacityAnimation, new PropertyPath("UIElement.Opacity"));

            var keyFramex = new SplineDoubleKeyFrame();
            keyFramex.KeyTime = TimeSpan.FromSeconds(time);
            keyFramex.Value = 0.5;

            myOpacityAnimation.KeyFrames.Add(keyFramex);

            myStoryboard.Children.Add(myOpacityAnimation);

            myStoryboard.Begin();

            // Each call builds its own Storyboard with this single handler, so AnimationCompleted
            // runs once per step and starts the next one.
            myStoryboard.Completed += new EventHandler(this.AnimationCompleted);
        }

        /// <summary>
        /// Below 20 finished steps, this draws again from the saved range and starts another step.
        /// That gives twenty steps in all: one from the click and nineteen from here. At 20 it
        /// restores full opacity and removes the transform, leaving the last drawn number as the
        /// result.
        /// </summary>
        public void AnimationCompleted(object sender, EventArgs e)
        {
            AnimationCount++;
            if (AnimationCount < 20)
            {
                int value = random.Next(intBegin, intEnd + 1);
                target.Text = value.ToString();
                TextTranslateAnimation(target, 0.05, 0, 0, 7, -7);
            }
            else
            {
                target.Opacity = 1;
                target.RenderTransform = null;
            }
        }
        public void setErrorList(Dictionary<int, string> failedGroup)
        {
            // Initialize SearchDataGrid
            List<SearchResultData> dataList = new List<SearchResultData>();
            SearchResultData srd;
            foreach (KeyValuePair<int, string> kvp in failedGroup)
            {
                srd = new SearchResultData();
                // Keys are zero-based page indexes and are shown one-based, so key 0 becomes page
                // 1. MoveTo subtracts 1 again.
                srd.PageNumber = kvp.Key + 1;
                srd.Content = kvp.Value;
                dataList.Add(srd);
            }
            // Removing before adding keeps exactly one LoadingRow handler, however many times the
            // list is set.
            datagrid1.LoadingRow -= new EventHandler<DataGridRowEventArgs>(datagrid1_LoadingRow);
            datagrid1.LoadingRow += new EventHandler<DataGridRowEventArgs>(datagrid1_LoadingRow);

            PagedCollectionView pcv = new PagedCollectionView(dataList);
            // The grid shows ten rows per page. The pager appears only when there are more than
            // ten entries: 10 hide it, 11 show it.
            pcv.PageSize = 10;

            // Set Pager
            datapager1.Source = pcv;

            // Set Datagrid
            datagrid1.ItemsSource = pcv;
            if (failedGroup.Count > pcv.PageSize)
                datapager1.Visibility = Visibility.Visible;
            else
                datapager1.Visibility = Visibility.Collapsed;
        }
        private void datagrid1_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            SearchResultData srd = e.Row.DataContext as SearchResultData;

            e.Row.Height = 26;
            // LoadingRow can fire again for the same row object. Removing first stops the click
            // handler from being attached twice, which would call MoveTo twice per click.
            e.Row.MouseLeftButtonUp -= Row_MouseLeftButtonUp;
            e.Row.MouseLeftButtonUp += Row_MouseLeftButtonUp;
        }

        private void Row_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Takes the clicked row's bound item from its DataContext and hands it to MoveTo.
            DataGridRow dgr = sender as DataGridRow;
            if (dgr != null)
            {
                SearchResultData srd = dgr.DataContext as SearchResultData;
                MoveTo(srd);
            }
        }

        /// <summary>
        /// Stops playback first. It then raises InForcingModeSwitch only around the page change and
        /// image refresh, and finally asks the page's procedure slice for hints. For example,
        /// PageNumber 4 selects index 3 for both GoToPage and ProcedureSlice.
        /// </summary>
        public void MoveTo(SearchResultData s)
        {
            eBook.Buttons.ClickFunction.Stop stop = new eBook.Buttons.ClickFunction.Stop();
            stop.clickaction();
            PlayFunction.InForcingModeSwitch = true;
            PlayFunction.CalvaVo.GoToPage(s.PageNumber - 1);
            CalvaVo.buttonImageControl.ChangeImage();
            PlayFunction.InForcingModeSwitch = false;
            eBook.Model.IProcedureSlice ips = PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[s.PageNumber - 1];
            // Runtime types are compared exactly, so a subclass of a listed type, or any other
            // slice type, shows no hints. A FrameProcedureSlice takes the first branch and is cast
            // to GeneralProcedureSlice.
            if (ips.GetType() == typeof(GeneralProcedureSlice) || ips.GetType() == typeof(FrameProcedureSlice))
            {
                GeneralProcedureSlice generalSlice = ips as GeneralProcedureSlice;
                generalSlice.ShowHintsFromErrorListWindows();
            }
            else if (ips.GetType() == typeof(MouseDragDropProcedureSlice))
            {
                MouseDragDropProcedureSlice MouseDragDropSlice = ips as MouseDragDropProcedureSlice;
                MouseDragDropSlice.ShowHintsFromErrorListWindows();
            }
            else if (ips.GetType() == typeof(InteractiveProcedureSlice))
            {
                InteractiveProcedureSlice InteractiveProceduceSlice = ips as InteractiveProcedureSlice;
                InteractiveProceduceSlice.ShowHintsFromErrorListWindows();
            }
        }
    }
}
