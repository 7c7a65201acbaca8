/*
 * A dialog that centres itself on the host and asks for an account number and a user name, with
 * every label taken from Localization. OK closes with DialogResult true. Cancel closes with false
 * and clears both boxes. strLoginNumber and strLoginName read and write the two text boxes
 * directly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using eBook.Resources;

namespace eBook.Control
{
    public partial class ChildWindowLoginWindow : FloatableWindow
    {
        public ChildWindowLoginWindow()
        {
            InitializeComponent();

            Canvas.SetLeft(this, (Application.Current.Host.Content.ActualWidth - this.Width) / 2);
            // Centred and then raised by 50 pixels. Example: with a host 1000 high and a window
            // 300 high, the top is (1000 - 300) / 2 - 50 = 300.
            Canvas.SetTop(this, (Application.Current.Host.Content.ActualHeight - this.Height) / 2 - 50);


            this.Title = Localization.UserOperationRecord;
            lbUserAccount.Text = Localization.UserAccount;
            tbAccountPlz.Text = Localization.EnterAccountPlz;
            tbUserName.Text = Localization.UserName;
            tbNamePlz.Text = Localization.EnterUserNamePlz;
            tbProceed.Text = Localization.ClickToEnterCourse;

            this.OKButton.Content = Localization.OK;
            this.CancelButton.Content = Localization.Cancel;

        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;

            if (this.tbLoginName.Text=="")
                this.tbLoginName.Text="";
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            // Clearing here means a caller reading strLoginNumber or strLoginName after Cancel
            // gets empty strings.
            this.tbLoginNumber.Text = "";
            this.tbLoginName.Text = "";
        }

        public string strLoginNumber
        {
            get
            {
                return this.tbLoginNumber.Text;
            }
            set
            {
                this.tbLoginNumber.Text = value;
            }
        }

        public string strLoginName
        {
            get
            {
                return this.tbLoginName.Text;
            }
            set
            {
                this.tbLoginName.Text = value;
            }
        }
    }
}
