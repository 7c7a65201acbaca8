/*
 * Shows a test score in a Silverlight child dialog. SetScore swaps between two styles from the
 * window's resources and between a full-mark text block and a formatted score text. OK, Cancel and
 * the Enter key close the dialog. OpenFileDirectly queues a call to the hosting page's JavaScript
 * "OpenFileCMD", passing the resource path resolved from FiletoOpenAutomatically, and then runs
 * the window's closed handling.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using eBook.Resources;
using eBook.Utility;
using System.Runtime.Serialization.Json;
using eBook;
using eBook.Model;
using System.Windows.Browser;

namespace eBook.Control
{
    public partial class ScoreWindow : ChildWindow
    {

        string FontSize = "24";

        string FontName = "PMingLiu";

                
        /// <summary>
        /// Format string whose {0} takes the score, with a line break inside it.
        /// </summary>
        private string scoretext = "您的分數: {0} 分," + Environment.NewLine +"不滿意可重考喔～";
        
        public string FiletoOpenAutomatically = "";
        #region Constructors
        public ScoreWindow()
        {
            InitializeComponent();

            //close window when pressing enter key
            this.KeyDown -= OnKeyDown;
            // Removing the handler before adding it keeps it attached only once.
            this.KeyDown += OnKeyDown;
        }

        public void SetScore(int score )
        {
            
            Style s;
            // Only exactly 100 gets the full-mark style; any other value, including one above 100,
            // shows the numeric text.
            if (score == 100)
            {
                s = this.Resources["DefaultScoreFullWindow"] as Style;
                this.SetValue(FrameworkElement.StyleProperty, s);

                tbWonderful.Visibility = Visibility.Visible;
                tbScore.Visibility = Visibility.Collapsed; 
            }
            else
            {
                s = this.Resources["DefaultScoreWindow"] as Style;
                this.SetValue(FrameworkElement.StyleProperty, s);

                tbWonderful.Visibility = Visibility.Collapsed;
                tbScore.Visibility = Visibility.Visible; 
                // For example, a score of 85 puts "85" in place of {0}.
                tbScore.Text = String.Format(scoretext, score.ToString());
               
            }           
        }

        private string customizeErrorMessage = string.Empty;
        public string CustomizeErrorMessage
        {
            get
            {
                return customizeErrorMessage;
            }
            set
            {
                customizeErrorMessage = value;
            }
        }

        #endregion
        #region Button Events
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
        #endregion
        #region Key Events
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            //close window when pressing enter key
            if (e.Key == Key.Enter)
            {
                // Closing here leaves DialogResult unset, unlike the two buttons.
                this.Close();
            }
        }
        #endregion

        internal void OpenFileDirectly()
        {
            try
            {
                // The catch covers only the queuing; HtmlPageInvoke runs later on the dispatcher.
                this.Dispatcher.BeginInvoke(new delegateHtmlPageInvoke(HtmlPageInvoke));
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(Localization.FailToOpenAndTryAgain);
            }
            // Runs right away, so it happens before the queued browser call executes.
            OnClosed(EventArgs.Empty);
        }

        private void HtmlPageInvoke()
        {
            // FiletoOpenAutomatically defaults to an empty string, so callers set it before
            // OpenFileDirectly.
            HtmlPage.Window.Invoke("OpenFileCMD", new object[] { Config.GetResourceFilePathByName(this.FiletoOpenAutomatically) });
            
        }

        /// <summary>
        /// Dispatcher.BeginInvoke takes a Delegate, so this type wraps the parameterless
        /// HtmlPageInvoke.
        /// </summary>
        private delegate void delegateHtmlPageInvoke();
    }
}
