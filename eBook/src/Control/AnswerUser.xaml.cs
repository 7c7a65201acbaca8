/*
 * A clickable user tile that shows answer status. Each left-button release flips Selected, redraws
 * the three-part background and selection overlay through Refresh, then raises SelectedChange.
 * Answered changes the images only when Refresh runs, so a caller that sets it must call Refresh
 * itself.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace eBook.Control
{
    public partial class AnswerUser : UserControl
    {
        /// <summary>
        /// Pack URI prefix. Refresh appends an image stem plus "_l.png", "_c.png" or "_r.png".
        /// </summary>
        const string AnswerSituationImgPath = "/eBook;component/Images/IRS/AnswerSituation/";
        public String UserId { get; set; }
        public String UserName
        {
            get
            {
                // Covers reads made before InitializeComponent has created the label. The setter
                // has no such check.
                if (lbUserName == null)
                    return "";
                return lbUserName.Text;
            }
            set
            {
                lbUserName.Text = value;
            }
        }
        public Boolean Selected { get; set; }
        public Boolean Answered { get; set; }
        public EventHandler SelectedChange;

        public AnswerUser()
        {
            InitializeComponent();
            lbUserName.FontSize = 20;
            this.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(OnMouseLeftButtonUp);
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (Selected)
                Selected = false;
            else
                Selected = true;
            Refresh();
            // A handler must be attached before the first click, because the delegate field is
            // invoked directly.
            SelectedChange(this, mouseButtonEventArgs);
        }

        public void Refresh()
        {
            this.imgRightSeleted.Visibility = this.imgCenterSeleted.Visibility = this.imgLeftSeleted.Visibility = (this.Selected) ? Visibility.Visible : Visibility.Collapsed;
            // The stem is teachbut02 when Answered and teachbut01 otherwise, so the center piece
            // of an unanswered tile is teachbut01_c.png.
            var imgName = (this.Answered) ? "teachbut02" : "teachbut01";
            imgLeft.Source = new BitmapImage(new Uri(AnswerSituationImgPath + imgName + "_l.png", UriKind.Relative));
            imgCenter.Source = new BitmapImage(new Uri(AnswerSituationImgPath + imgName + "_c.png", UriKind.Relative));
            imgRight.Source = new BitmapImage(new Uri(AnswerSituationImgPath + imgName + "_r.png", UriKind.Relative));
        }
    }
}
