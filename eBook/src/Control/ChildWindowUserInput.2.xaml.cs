/*
 * Child window that shows a question and collects a typed answer. The constructor hides the Cancel
 * button, gives it zero width, removes the close button and wires Enter on the answer box. OK or
 * Enter sets DialogResult to true and raises UserInputEvent, and the subscriber can then read the
 * trimmed text through GetAnswer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace eBook.Control
{
    public partial class ChildWindowUserInput : ChildWindow
    {

        public EventHandler UserInputEvent;

        public ChildWindowUserInput()
        {
            InitializeComponent();
            CancelButton.Visibility = Visibility.Collapsed;
            CancelButton.Width = 0;
            this.HasCloseButton = false;
            // With Cancel collapsed and zero-width, this margin positions OK on its own.
            OKButton.Margin = new Thickness(0, 12, 0, 0);
            TextAnswer.KeyDown += new KeyEventHandler(this.OnKeyDown);
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            UserInputEvent(this, EventArgs.Empty);
        }

        void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.DialogResult = true;
                UserInputEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Cancel still raises UserInputEvent with DialogResult false. A subscriber has to check
        /// DialogResult to tell it apart from OK.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            UserInputEvent(this, EventArgs.Empty);
        }

        public string GetAnswer()
        {
            return TextAnswer.Text.Trim() ;
        }

        public void SetQuerstion(string question)
        {
            TextQuestion.Text = question;
        }

        public void SetAnswer(string answer)
        {
            TextAnswer.Text = answer;
        }
    }
}
