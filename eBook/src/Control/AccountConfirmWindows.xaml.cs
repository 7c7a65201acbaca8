/*
 * A login dialog that collects an account number and password and reports the outcome through the
 * Pass and Cancel handlers. Launch fills the fields from PlayFunction's stored practice
 * credentials and shows the dialog. On confirm, the credentials are checked against the SOAP
 * account service named in Config.AccountCheckingService, or accepted directly when no service is
 * configured. Accepted credentials are saved back to PlayFunction before the window closes and
 * Pass fires.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using eBook.ServiceMeetingAccount;
using System.ServiceModel;

namespace eBook.Control
{
    public partial class AccountConfirmWindows : FloatableWindow
    {
        /// <summary>
        /// Both handlers are raised with a null sender and EventArgs.Empty, and each is optional
        /// because it is checked for null before use.
        /// </summary>
        public EventHandler Pass;
        public EventHandler Cancel;
       

        public AccountConfirmWindows()
        {
            InitializeComponent();

            // Centers the window in the host and lifts it 50 pixels; for example, a 400-wide
            // window on a 1200-wide host gets left (1200 - 400) / 2 = 400.
            Canvas.SetLeft(this, (Application.Current.Host.Content.ActualWidth - this.Width) / 2.0);
            Canvas.SetTop(this, (Application.Current.Host.Content.ActualHeight - this.Height) / 2.0 - 50);
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
        }


        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            // Cancelling clears the typed password but keeps the account number.
            tbLoginPw.Password = "";
            if (Cancel != null)
                Cancel(null, EventArgs.Empty);
        }

        public string strLoginNumber
        {
            get { return tbLoginNumber.Text; }
            set { tbLoginNumber.Text = value; }
        }
        public string strLoginPw
        {
            get { return tbLoginPw.Password; }
            set { tbLoginPw.Password = value; }
        }
        internal void Launch()
        {
            if (!string.IsNullOrEmpty(Model.PlayFunction.PracticingUserID))
            {
                tbLoginNumber.Text = Model.PlayFunction.PracticingUserID;
            }
            if (!string.IsNullOrEmpty(Model.PlayFunction.PracticingUserPw))
            {
                tbLoginPw.Password = Model.PlayFunction.PracticingUserPw;
            }
            ShowDialog();
        }

        #region 確認按鈕
        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            // Clicks are ignored while the window is not visible.
            if(this.Visibility != System.Windows.Visibility.Visible)
                return;
            //登入
            DialogResult = true;
            if (!string.IsNullOrEmpty(Utility.Config.AccountCheckingService))
            {
                XElement UserData = new XElement("UserData");
                UserData.Add(new XElement("LoginID") { Value = strLoginNumber});
                // The password is sent as its MD5 hash string, not as typed, and the request body
                // is the UserData element serialized to a string.
                UserData.Add(new XElement("PassWord") { Value = MD5Core.GetHashString(strLoginPw) });

                EndpointAddress endpoint = new EndpointAddress(Utility.Config.AccountCheckingService);
                // Transport security is used only for an https endpoint; any other scheme gets
                // BasicHttpSecurityMode.None.
                BasicHttpSecurityMode securityMode = string.Equals(endpoint.Uri.Scheme, "https", StringComparison.OrdinalIgnoreCase)
                    ? BasicHttpSecurityMode.Transport
                    : BasicHttpSecurityMode.None;
                BasicHttpBinding b = new BasicHttpBinding(securityMode);
                AccountServiceSoapClient asClient = new AccountServiceSoapClient(b, endpoint);
                asClient.MobileLoginByStringCompleted += (ss, ee) =>
                {
                    // On a connection error or cancellation, a message is shown and the dialog
                    // reopens with the entered values kept, so the user can retry.
                    if (ee.Error != null || ee.Cancelled)
                    {
                        //服務無法連線
                        MessageBox.Show("無法連線至帳號服務，請稍後再試");
                        this.ShowDialog();
                        return;
                    }
                    // A result of 0 means the login was rejected; any other value counts as a
                    // pass.
                    if (ee.Result == 0)
                    {
                        //登入失敗
                        MessageBox.Show("帳號或密碼錯誤，請再次輸入");
                        this.ShowDialog();
                    }
                    else
                    {
                        Model.PlayFunction.PracticingUserID = strLoginNumber;
                        Model.PlayFunction.PracticingUserPw = strLoginPw;
                        this.Close();
                        if (Pass != null)
                        {
                            Pass(null, EventArgs.Empty);
                        }
                    }
                };
                asClient.MobileLoginByStringAsync(UserData.ToString());
            }
            else
            {
                Model.PlayFunction.PracticingUserID = strLoginNumber;
                Model.PlayFunction.PracticingUserPw = strLoginPw;
                this.Close();
                if (Pass != null)
                    Pass(null, EventArgs.Empty);
            }
        }
        #endregion
    }
}
