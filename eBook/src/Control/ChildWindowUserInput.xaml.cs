/*
 * Modal prompt that shows a question and a text box and reports back through the UserInputEvent
 * delegate. Only the OK path is offered: the cancel button is collapsed to zero width and the
 * close button removed. Pressing OK or Enter sets DialogResult to true and raises UserInputEvent.
 * The listener can then read the trimmed text with GetAnswer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using eBook.Model;

namespace eBook.Control
{
    public partial class ChildWindowUserInput : ChildWindow
    {
        /// <summary>
        /// A public delegate field that the OK, Enter and cancel handlers invoke without a null
        /// check, so it must be assigned before the dialog is shown.
        /// </summary>
        public EventHandler UserInputEvent;

        public ChildWindowUserInput()
        {
            InitializeComponent();
            CancelButton.Visibility = Visibility.Collapsed;
            CancelButton.Width = 0;
            this.HasCloseButton = false;
            // With the cancel button gone, OK gets a zero left margin.
            OKButton.Margin = new Thickness(0, 12, 0, 0);
            TextAnswer.KeyDown += OnKeyDown;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            UserInputEvent(this, EventArgs.Empty);
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Enter acts like OK; other keys go on to the text box as usual.
            if (e.Key == Key.Enter)
            {
                this.DialogResult = true;
                UserInputEvent(this, EventArgs.Empty);
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            UserInputEvent(this, EventArgs.Empty);
        }

        public string GetAnswer()
        {
            // Leading and trailing whitespace is removed, so an answer of only spaces comes back
            // empty.
            return this.TextAnswer.Text.Trim();
        }

        public void SetQuerstion(string question)
        {
            this.TextQuestion.Text = question;
        }

        public void SetAnswer(string answer)
        {
            this.TextAnswer.Text = answer;
        }
    }
}
