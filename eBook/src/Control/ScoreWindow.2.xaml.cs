/*
 * Shows the exam score in a child window. A score of 100 gets a full-marks style and message, and
 * any other score gets a formatted score text. OK, Cancel and the Enter key close the window, and
 * only Enter closes it without setting DialogResult. OpenFileDirectly queues a call to the host
 * page's OpenFileCMD script with the resource path for FiletoOpenAutomatically, then raises the
 * window's closed notification.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Browser;

namespace eBook.Control
{
    /// <summary>
    /// 成績視窗
    /// </summary>
    public partial class ScoreWindow : ChildWindow
    {
        /// <summary>
        /// 建構「成績視窗」
        /// </summary>
        public ScoreWindow()
        {
            InitializeComponent();

            // Removing before adding keeps OnKeyDown subscribed exactly once.
            this.KeyDown -= new KeyEventHandler(OnKeyDown);
            this.KeyDown += new KeyEventHandler(OnKeyDown);
        }
        private string FontSize = "24";
        private string FontName = "PMingLiu";
        /// <summary>
        /// {0} receives the score, and the message spans two lines.
        /// </summary>
        private string scoretext = "您的分數: {0} 分," + Environment.NewLine + "不滿意可重考喔～";

        /// <summary>
        /// 設定成績
        /// </summary>
        /// <param name="score">成績字串</param>
        public void SetScore(int score)
        {

            Style baseStyle;
            // Only exactly 100 counts as full marks: it switches to DefaultScoreFullWindow and
            // shows tbWonderful. A score of 85 keeps the default style and shows the template with
            // 85 in place of {0}. In the full-marks case the text of tbScore is left as it was.
            if (score != 100)
            {
                baseStyle = this.Resources["DefaultScoreWindow"] as Style;
                this.SetValue(FrameworkElement.StyleProperty, baseStyle);

                tbScore.Visibility = Visibility.Visible;
                tbWonderful.Visibility = Visibility.Collapsed;

                tbScore.Text = string.Format(scoretext, score.ToString());
            }
            else
            {
                baseStyle = this.Resources["DefaultScoreFullWindow"] as Style;
                this.SetValue(FrameworkElement.StyleProperty, baseStyle);

                tbScore.Visibility = Visibility.Collapsed;
                tbWonderful.Visibility = Visibility.Visible;
            }


        }

        /// <summary>
        /// 系統偵測到exam學生自行結束考試則開啟該exam檔
        /// </summary>
        public string FiletoOpenAutomatically = "";

        /// <summary>
        /// 自定義錯誤提示文字
        /// </summary>
        private string customizeErrorMessage = string.Empty;

        /// <summary>
        /// 設定自訂義錯誤提示文字
        /// </summary>
        public string CustomizeErrorMessage
        {
            get { return customizeErrorMessage; }
            set { customizeErrorMessage = value; }
        }

        /// <summary>
        /// 點OK視窗關閉
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// 點Cancel視窗關閉
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// 秀出訊息視窗時，按Enter鍵視窗會關閉
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Closing here does not assign DialogResult, unlike the OK and Cancel buttons.
                this.Close();
            }
        }

        /// <summary>
        /// 系統自動開啟試卷
        /// </summary>
        internal void OpenFileDirectly()
        {
            try
            {
                // BeginInvoke only queues HtmlPageInvoke, so this catch covers queueing alone; an
                // error from the script call itself happens later on the dispatcher and is not
                // caught here.
                this.Dispatcher.BeginInvoke(new delegateHtmlPageInvoke(this.HtmlPageInvoke));
            }
            catch (Exception)
            {
                MessageBox.Show(eBook.Resources.Localization.FailToOpenAndTryAgain);
            }

            // The closed notification is raised right after queueing, before the script has run,
            // and also after the failure message box.
            this.OnClosed(EventArgs.Empty);
        }

        /// <summary>
        /// 委派
        /// </summary>
        private delegate void delegateHtmlPageInvoke();

        /// <summary>
        /// 呼叫html page 的 script 
        /// </summary>
        private void HtmlPageInvoke()
        {
            // Calls the OpenFileCMD function on the hosting HTML page, passing the path that
            // Config resolves for FiletoOpenAutomatically.
            HtmlPage.Window.Invoke("OpenFileCMD", new object[] { eBook.Utility.Config.GetResourceFilePathByName(FiletoOpenAutomatically) });
        }


    }
}
