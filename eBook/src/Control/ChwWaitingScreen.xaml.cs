/*
 * A waiting dialog whose progress bar moves smoothly to each value assigned to LoadingProgress.
 * Every assignment builds a new storyboard that animates the bar's Value from its current value to
 * the new one over five seconds. The getter reads the bar itself, so it returns the animated,
 * in-between value rather than the last one assigned. Each change of the bar's value is written to
 * debug output.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace eBook.Control
{
    public partial class ChwWaitingScreen : ChildWindow
    {
        public double LoadingProgress
        {
            get { return progressbar1.Value; }
            set
            {
                // The start point is the bar's value at the moment of the set, so a new value set
                // mid-animation continues from where the bar currently is.
                oldvalue = progressbar1.Value;
                newvalue = value;
                Duration duration = new Duration(TimeSpan.FromSeconds(5));
                DoubleAnimation doubleanimation = new DoubleAnimation();
                doubleanimation.Duration = duration;
                Storyboard sb = new Storyboard();
                sb.Duration = duration;
                sb.Children.Add(doubleanimation);
                Storyboard.SetTarget(doubleanimation, this.progressbar1);
                Storyboard.SetTargetProperty(doubleanimation, new PropertyPath(ProgressBar.ValueProperty));
                doubleanimation.From = oldvalue;
                doubleanimation.To = newvalue;
                sb.Begin();
            }
        }
        private double oldvalue = 0;
        private double newvalue = 0;
        public ChwWaitingScreen()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void progressbar1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // ValueChanged fires for each animated step, so one assignment logs many lines.
            System.Diagnostics.Debug.WriteLine(e.NewValue.ToString() + "% Loading");
        }
    }
}
