/*
 * Score dialog that shows a formatted score and, when a rule carries one, a message. SetScore
 * stores the score and fills tbScore from scoretext1. SetAppliedAction later rewrites tbScore with
 * ScoreMessage and the stored score and fills tbMessage, so it must follow SetScore to show the
 * real value. OK and Cancel set DialogResult, Enter closes the window, and OpenFileDirectly asks
 * the host page to open a resource file.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.Json;

using eBook.Model;
using eBook;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.IO.IsolatedStorage;
using System.Windows.Interactivity;
using eBook.Utility;
using eBook.Resources;

namespace eBook.Control
{
    public partial class ScoreCaculateWindow : ChildWindow
    {
        string FontSize = "24";
        string FontName = "PMingLiu";
        string scoretext1 = "You scored {0} marks on this section.";
        public string FiletoOpenAutomatically = ""; 
        private float Score = 0f;
        private string customizeErrorMessage = string.Empty;
        /// <summary>
        /// Uses a {score} token rather than a format index; SetAppliedAction turns it into {0}
        /// once, after which the IndexOf check finds nothing.
        /// </summary>
        public string ScoreMessage = "Hai raggiunto {score} punti";
        private delegate void delegateHtmlPageInvoke();
        public ScoreCaculateWindow()
        {
            InitializeComponent();
            // Removing before adding keeps OnKeyDown subscribed only once.
            KeyDown -= OnKeyDown;
            KeyDown += OnKeyDown;     
        }
        public void SetScore(int score)
        {
        }
        public void SetScore(float score)
        {      
            Score = score;
            tbScore.Text = String.Format(scoretext1, score);
            // A transparent overlay leaves the page behind the dialog unshaded.
            OverlayBrush = new SolidColorBrush(Colors.Transparent); 
        }
        public string CustomizeErrorMessage
        {
            get { return customizeErrorMessage; }
            set { customizeErrorMessage = value; }
        }     
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {     
            DialogResult = true;
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }      
        void OnKeyDown(object sender, KeyEventArgs e)
        {    
            if (e.Key == Key.Enter)
            {             
              this.Close();           
            }
        }
        internal void OpenFileDirectly()
        {
            try
            {
                // The try covers only queuing the call; HtmlPageInvoke runs later on the UI
                // thread, outside this handler.
                this.Dispatcher.BeginInvoke(new delegateHtmlPageInvoke(HtmlPageInvoke));
            }
            catch (Exception)
            {
                MessageBox.Show(eBook.Resources.Localization.FailToOpenAndTryAgain);
            }
        
            // OnClosed is raised straight after queuing, whether or not the open has run yet.
            OnClosed(EventArgs.Empty);
        }
        void HtmlPageInvoke()
        {
            HtmlPage.Window.Invoke("OpenFileCMD", new object[] { Config.GetResourceFilePathByName(FiletoOpenAutomatically) });
        }
        internal void SetAppliedAction(Rule AppliedActions)
        {
            // A null rule, or one with a null or empty message, leaves both text blocks unchanged.
            if (AppliedActions == null) return;
            if (AppliedActions.Message!= null&&AppliedActions.Message != "")
            {
                string messageContent = AppliedActions.Message;
                if (ScoreMessage.IndexOf("{score}") > -1)
                {
                    ScoreMessage = ScoreMessage.Replace("{score}", "{0}");
                }
                // Example: ScoreMessage "Hai raggiunto {0} punti" with Score 8 gives "Hai
                // raggiunto 8 punti"; Score is 0 if SetScore was never called.
                tbScore.Text = string.Format(ScoreMessage, Score.ToString());
                tbMessage.Text = messageContent;
                OverlayBrush = new SolidColorBrush(Colors.Transparent);
            }
        }
    }
}
