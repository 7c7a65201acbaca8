/*
 * Floating exam countdown control. It starts from the exam's TestTime and counts down one second
 * per tick. When time runs out it runs an OperactionRecord click and removes itself from the main
 * canvas. The user can drag it and can toggle between the full grid and a minimized image. Show
 * must be called to place it centered on the canvas.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Buttons.ClickFunction;
using eBook.Model;
using eBook.Utility;

namespace eBook.Control
{
    public partial class ExamTimer : UserControl
    {
        private TimeSpan startTimeSpan;
        private bool IsMove = false;
        private ViewUtility viewUtility = new ViewUtility();
        private ViewUtility viewUtilityMinImage = new ViewUtility();
        /// <summary>
        /// DispatcherTimer ticks on the UI thread, so the tick handler can update labels directly.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
        public ExamTimer()
        {
            InitializeComponent();
            lbTime.Content = BookUtility.ExamFinishObject.TestTime.ToString("c");
            startTimeSpan = BookUtility.ExamFinishObject.TestTime;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimer.Tick += DispatcherTimerOnTick;
            // The countdown starts in the constructor, before Show adds the control to the canvas.
            dispatcherTimer.Start();
            viewUtility.BindMove(MoveImage, this);
            MinifyGrid.MouseLeftButtonUp += MinifyGridOnMouseLeftButtonUp;
            MinImage.MouseLeftButtonUp += MinifyGridOnMouseLeftButtonUp;
            viewUtilityMinImage.BindMove(MinImage, this);
            //多語系
            lbRemainTime.Content = GlobalSetting.GetLocalizationString("RemainTime");

        }
        /// <summary>
        /// 視窗縮小事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mouseButtonEventArgs"></param>
        private void MinifyGridOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // The minimized image is draggable too, so a mouse-up that ends a drag must not toggle
            // the view.
            if (viewUtilityMinImage.isMove)
                return;
            if (MinImage.Visibility == Visibility.Collapsed)
            {
                MinImage.Visibility = Visibility.Visible;
                NomalGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                MinImage.Visibility = Visibility.Collapsed;
                NomalGrid.Visibility = Visibility.Visible;
            }
            
        }
        /// <summary>
        /// 測驗倒數時間事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void DispatcherTimerOnTick(object sender, EventArgs eventArgs)
        {
           
            // Example: with 00:00:02 left, the next two ticks show 00:00:01 and then 00:00:00. The
            // tick after that finds zero, stops the timer, records and closes.
            if (startTimeSpan.Ticks > 0)
            {
                startTimeSpan = startTimeSpan.Subtract(new TimeSpan(0, 0, 1));
            }
            else
            {
                System.Windows.Threading.DispatcherTimer tmp = sender as System.Windows.Threading.DispatcherTimer;
                tmp.Stop();
                tmp.Tick -= DispatcherTimerOnTick;
                OperactionRecord operactionRecord = new OperactionRecord();
                operactionRecord.click();
                this.Close();
            }
            // Less than one minute turns the text red; exactly 00:01:00 stays black, because the
            // -1 result only occurs when the time is strictly less.
            if (startTimeSpan.CompareTo(new TimeSpan(0, 1, 0)) == -1)
            {
                lbTime.Foreground = new SolidColorBrush(Colors.Red);
            }
            else
            {
                lbTime.Foreground = new SolidColorBrush(Colors.Black);
            }
            lbTime.Content = startTimeSpan.ToString("c");
        }
        /// <summary>
        /// 測驗計時器顯示條件
        /// </summary>
        public void Show()
        {
            PlayFunction.CalvaVo.CanvasBase.Children.Add(this);
            ViewUtility.SetCenter(PlayFunction.CalvaVo.CanvasBase, this);
        }
        /// <summary>
        /// 測驗計時器結束條件
        /// </summary>
        public void Close()
        {
            // Stopping the timer here keeps it from ticking after the control has left the canvas.
            dispatcherTimer.Stop();
            PlayFunction.CalvaVo.CanvasBase.Children.Remove(this);
        }
    }
}
