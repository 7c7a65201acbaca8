/*
 * A floatable OK/Cancel dialog that centres itself on the plug-in content when created and reports
 * the choice through ResultEvent. Each button sets DialogResult (true or false) before raising
 * ResultEvent with empty args, so a handler reads DialogResult to learn which button was pressed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Ink;
namespace eBook.Control
{
    /// <summary>
    /// Dialog box.
    /// </summary>
    public partial class DialogBox : FloatableWindow
    {
        /// <summary>
        /// Result event.
        /// </summary>
        public EventHandler ResultEvent;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DialogBox()
        {
            InitializeComponent();
            // Width and Height come from the XAML, so InitializeComponent must run first. For
            // example, an 800 by 600 host and a 300 by 200 dialog give Left 250 and Top 200 − 50 =
            // 150, which sits 50 pixels above centre.
            SetValue(Canvas.LeftProperty, (Application.Current.Host.Content.ActualWidth - Width) / 2);
            SetValue(Canvas.TopProperty, (Application.Current.Host.Content.ActualHeight - Height) / 2 - 50);
        }
        /// <summary>
        /// Uses the same placement, then fills in the title and message. lbMessageContent exists
        /// only after InitializeComponent.
        /// </summary>
        public DialogBox(string title, string content)
        {
            InitializeComponent();
            SetValue(Canvas.LeftProperty, (Application.Current.Host.Content.ActualWidth - Width) / 2);
            SetValue(Canvas.TopProperty, (Application.Current.Host.Content.ActualHeight - Height) / 2 - 50);
            Title = title;
            this.lbMessageContent.Text = content;            
        }
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            // ResultEvent is a plain delegate field, so it is null until someone assigns it.
            if (ResultEvent != null)
            {
                ResultEvent(this, EventArgs.Empty);
            }
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            if (ResultEvent != null)
            {
                ResultEvent(this, EventArgs.Empty);
            }
        }
    }
}
