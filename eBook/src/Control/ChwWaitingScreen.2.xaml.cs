/*
 * Shows a child dialog whose OK and Cancel buttons close it with a true or false result, and whose
 * progress bar moves to each new LoadingProgress value over a five-second animation. Every change
 * of the bar's value, including each animated step, is written to the debug output.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using eBook.Resources;
using System.Diagnostics;

namespace eBook.Control
{
    public partial class ChwWaitingScreen : ChildWindow
    {
        #region OK and Cancel button
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the child window and reports true to whoever opened it.
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
        #endregion

        /// <summary>
        /// 进度条的值，与进度条绑定，直接改变此值进度条的Value也会改变
        /// </summary>
        public double LoadingProgress
        {
            get
            {
                // Reads the bar itself, so during an animation this returns the value shown at
                // that moment, not the target last assigned.
                return progressbar1.Value;
            }
            set
            {
                oldvalue = progressbar1.Value;
                newvalue = value;
                // Each assignment builds a fresh storyboard from the bar's current value; setting
                // 40 while the bar shows 10 animates 10 to 40 over five seconds.
                Duration duration = new Duration(TimeSpan.FromSeconds(5));
                DoubleAnimation anivalue = new DoubleAnimation();
                anivalue.Duration = duration;
                Storyboard stb = new Storyboard();
                stb.Duration = duration;
                stb.Children.Add(anivalue);
                Storyboard.SetTarget(anivalue, progressbar1);
                Storyboard.SetTargetProperty(anivalue, new PropertyPath(ProgressBar.ValueProperty));
                anivalue.From = oldvalue;
                anivalue.To = newvalue;
                stb.Begin();
            }
        }

        private double oldvalue = 0;
        private double newvalue = 0;


        public ChwWaitingScreen()
        {
            InitializeComponent();
        }

        private void progressbar1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Debug.WriteLine(e.NewValue.ToString() + "% Loading");
        }
    }
}
