/*
 * Shows a message by running the showNhide storyboard from the control's resources on its grid,
 * then collapses the control when the storyboard completes. The isplaying flag lets a new message
 * cut off one still showing.
 */
using System;
using System.Windows.Controls;
using eBook.Utility;
using System.Windows;
using System.Windows.Media.Animation;

namespace eBook.View
{
    /// <summary>
    /// 類似智慧型手機的提示小框框，可顯示2行文字幾秒後自動消失
    /// </summary>
    public partial class AnimationMessageView : UserControl
    {
        private bool isplaying = false;
        public AnimationMessageView()
        {
            InitializeComponent();
            this.Visibility = Visibility.Collapsed;
        }

        public void CallShow(string m)
        {
            m = " "+m+" "; //在字串兩旁補空白，避免顯示不完整
            this.Visibility = Visibility.Visible;
            Storyboard story = this.TryFindResource("showNhide") as Storyboard;
            if (null == story) return;
            // A message still animating is jumped to its end first, so the new one starts from the
            // storyboard's beginning.
            if (isplaying)
            {
                story.SkipToFill();
                isplaying = false;
            }
            story.Stop();
            Storyboard.SetTarget(story, grid);
            // After padding m is never empty, so the text is always replaced.
            if (!string.IsNullOrEmpty(m))
                tbMessage.Text = m;

            isplaying = true;
            story.Begin();
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            isplaying = false;
            this.Visibility = Visibility.Collapsed;
        }
    }
}
