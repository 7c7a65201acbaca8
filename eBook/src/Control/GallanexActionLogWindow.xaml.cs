/*
 * Modal window that shows an action log together with a score line and a duration. Callers fill it
 * through SetScore, SetDuration and SetLogText. OK and Cancel set DialogResult; Escape, Enter or
 * the close image clear isopen and close the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using eBook.Buttons.ClickFunction;
using eBook.Utility;
using Key = System.Windows.Input.Key;


namespace eBook.Control
{
    public partial class GallanexActionLogWindow : ChildWindow
    {
        string FontSize = "24";
        string FontName = "PMingLiu";
        /// <summary>
        /// Format used by SetScore; {0} receives the score string as passed, so "12.5" shows as
        /// "You scored 12.5 marks on this section."
        /// </summary>
        string scoretext1 = "You scored {0} marks on this section.";
        public String FiletoOpenAutomatically = "";

        float Score = 0;

        public void SetScore(string score)
        {
            this.tbScore.Text = String.Format(scoretext1, score);
        }

        public void SetDuration(string duration)
        {
            this.tbDuration.Text = duration;
        }

        public void SetLogText(string log)
        {
            // Each line is appended with its '\r' from CRLF input removed, followed by a line break.
            var actionLogs = log.Split('\n');
            // Cleared first, so a second call replaces the earlier log instead of adding to it.
            this.tbText.Text = "";
            foreach (var actionLog in actionLogs)
            {
                this.tbText.Text += actionLog.TrimEnd('\r') + Environment.NewLine;
            }
        }

        public GallanexActionLogWindow()
        {
            this.InitializeComponent();

            // Removing the handler before adding it leaves exactly one attached.
            this.KeyDown -= OnKeyDown;
            this.KeyDown += OnKeyDown;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Escape and Enter close the window directly without setting DialogResult.
            if (e.Key == Key.Escape || e.Key == Key.Enter)
            {
                isopen = false;
                this.Close();
            }
        }

        public void Hide()
        {
        }

        private bool lp;
        public bool isopen
        {
            get { return lp; }
            set { lp = value; }
        }
        private void imgClose_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }

        /// <summary>
        /// Closing through the image also clears isopen, the same as the key path.
        /// </summary>
        private void imgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isopen = false;
            this.Close();
        }
    }
}
