/*
 * Draws one answer option as a three-piece image strip (left, center, right) with a centered
 * label. The images depend on whether the option is selected and which answer it stands for.
 * Answer and Selected only read and write private fields, so nothing redraws until RefreshOption
 * runs. The control calls RefreshOption itself on load and after a left-button release, and owners
 * call it after changing Selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using eBook.Utility;
using static eBook.Utility.Enums;

namespace eBook.Control
{
    public partial class AnsOption : UserControl
    {
        #region Private field

        /// <summary>
        /// Relative pack path into this assembly's resources; RefreshOption appends a state prefix
        /// and a piece name to it.
        /// </summary>
        private const string AnswerOptionImgPath = "/eBook;component/Images/IRS/AnswerOptions/";
        private AnswerOption _answer;
        public static readonly DependencyProperty AnswerProperty =
            DependencyProperty.Register("Answer", typeof(AnswerOption), typeof(AnsOption), default(PropertyMetadata));

        public AnswerOption Answer
        {
            get { return _answer; }
            set { _answer = value; }
        }

        public static readonly DependencyProperty SelectedProperty =
            DependencyProperty.Register("Selected", typeof(bool), typeof(AnsOption), default(PropertyMetadata));

        private bool _selected;

        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        #endregion

        /// <summary>
        /// Hooking Loaded means an Answer and Selected set right after construction, before the
        /// control enters the tree, are drawn on first load.
        /// </summary>
        public AnsOption()
        {
            InitializeComponent();
            LayoutUpdated += AnsOption_LayoutUpdated;
            Loaded += AnsOption_Loaded;
        }

        /// <summary>
        /// A left-button release only selects; this handler never clears Selected.
        /// </summary>
        private void OnMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs mouseButtonEventArgs)
        {
            Selected = true;
            RefreshOption();
        }

        private void AnsOption_Loaded(object sender, RoutedEventArgs routedEventArgs)
        {
            RefreshOption();
        }

        public void RefreshOption()
        {
            // Selected picks prefix b and unselected picks a; for example, a selected option C
            // loads bbl.png, bbc.png and bbr_c.png and shows label 3.
            var status = _selected ? "b" : "a";
            imgLeft.Source = new BitmapImage(new Uri(AnswerOptionImgPath + status + "bl.png", UriKind.Relative));
            imgCenter.Source = new BitmapImage(new Uri(AnswerOptionImgPath + status + "bc.png", UriKind.Relative));
            // The label is collapsed, restyled to centered 24-point text, then made visible again
            // before its content is set.
            lbOption.Visibility = Visibility.Collapsed;
            lbOption.HorizontalAlignment = HorizontalAlignment.Center;
            lbOption.VerticalAlignment = VerticalAlignment.Center;
            lbOption.FontSize = 24;
            lbOption.Visibility = Visibility.Visible;
            // A through F show the digits 1 to 6 with a letter-specific right piece, while O and X
            // share the plain br.png piece and show their letter; any other value leaves the right
            // image and label as they were.
            switch (_answer)
            {
                case AnswerOption.A:
                    imgRight.Source = new BitmapImage(new Uri(AnswerOptionImgPath + status + "br_a.png", UriKind.Relative));
                    lbOption.Content = "1";
                    break;
                case AnswerOption.B:
                    imgRight.Source = new BitmapImage(new Uri(AnswerOptionImgPath + status + "br_b.png", UriKind.Relative));
                    lbOption.Content = "2";
                    break;
                case AnswerOption.C:
                    imgRight.Source = new BitmapImage(new Uri(AnswerOptionImgPath + status + "br_c.png", UriKind.Relative));
                    lbOption.Content = "3";
                    break;
                case AnswerOption.D:
                    imgRight.Source = new BitmapImage(new Uri(AnswerOptionImgPath + status + "br_d.png", UriKind.Relative));
                    lbOption.Content = "4";
                    break;
                case AnswerOption.E:
                    imgRight.Source = new BitmapImage(new Uri(AnswerOptionImgPath + status + "br_e.png", UriKind.Relative));
                    lbOption.Content = "5";
                    break;
                case AnswerOption.F:
                    imgRight.Source = new BitmapImage(new Uri(AnswerOptionImgPath + status + "br_f.png", UriKind.Relative));
                    lbOption.Content = "6";
                    break;
                case AnswerOption.O:
                    lbOption.Content = "O";
                    imgRight.Source = new BitmapImage(new Uri(AnswerOptionImgPath + status + "br.png", UriKind.Relative));
                    break;
                case AnswerOption.X:
                    lbOption.Content = "X";
                    imgRight.Source = new BitmapImage(new Uri(AnswerOptionImgPath + status + "br.png", UriKind.Relative));
                    break;
            }
        }

        private void AnsOption_LayoutUpdated(object sender, EventArgs e)
        {
        }
    }
}
