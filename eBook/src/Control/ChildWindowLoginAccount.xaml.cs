/*
 * Login dialog that takes a user ID and password and can check them against an optional SOAP
 * account service. On success it stores them in PlayFunction.PracticingUserID and
 * PracticingUserPw, then raises Pass. Launch decides whether to prompt at all. A rejected or
 * failed check reopens the same dialog so the user can try again.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using eBook.Utility;
using System.Xml.Linq;
using eBook.Model;
using eBook.ServiceMeetingAccount;

namespace eBook.Control
{
    public partial class ChildWindowLoginAccount : FloatableWindow
    {
        /// <summary>
        /// A public delegate field rather than an event. It is invoked with a null sender and
        /// EventArgs.Empty each time credentials are accepted.
        /// </summary>
        public EventHandler Pass;

        public ChildWindowLoginAccount()
        {
            InitializeComponent();

            // Position it
            Canvas.SetLeft(this, (Application.Current.Host.Content.ActualWidth - this.Width) / 2);
            // Centres the window horizontally and places it 50 pixels above the vertical centre. A
            // 1000x800 host and a 400x300 window give left 300 and top 200.
            Canvas.SetTop(this, (Application.Current.Host.Content.ActualHeight - this.Height) / 2 - 50);
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {

        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the password is cleared; the typed login number stays for the next opening.
            this.DialogResult = false;
            this.tbLoginPw.Password = "";
        }

        public String strLoginNumber
        {
            get { return this.tbLoginNumber.Text; }
            set { this.tbLoginNumber.Text = value; }
        }

        public String strLoginPw
        {
            get { return this.tbLoginPw.Password; }
            set { this.tbLoginPw.Password = value; }
        }

        internal void Launch()
        {
            if (!string.IsNullOrEmpty(PlayFunction.PracticingUserID))
            {
                // With both ID and password already stored, no prompt appears and Pass fires at
                // once. With only the ID stored, the dialog opens with the ID filled in.
                if (!string.IsNullOrEmpty(PlayFunction.PracticingUserPw))
                {
                    Close();
                    if (Pass != null)
                        Pass(null, EventArgs.Empty);
                }
                else
                {
                    this.tbLoginNumber.Text = PlayFunction.PracticingUserID;
                    ShowDialog();
                }
            }
            else
                ShowDialog();
        }

        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is set before any check runs; a failed remote check later calls
            // ShowDialog again.
            this.DialogResult = true;

            if (!string.IsNullOrEmpty(Config.AccountCheckingService))
            {
                XElement root = new XElement("UserData");
                // The service receives a UserData element holding the login ID and the MD5 hash of
                // the password, serialized to a string.
                root.Add(new XElement("LoginID")
                {
                    Value = strLoginNumber
                }, new XElement("PassWord")
                {
                    Value = MD5Core.GetHashString(this.strLoginPw)
                });

                EndpointAddress ea = new EndpointAddress(Config.AccountCheckingService);
                // An https address gets transport security; any other scheme is sent with no
                // binding security.
                BasicHttpSecurityMode securityMode = string.Equals(ea.Uri.Scheme, "https", StringComparison.OrdinalIgnoreCase)
                    ? BasicHttpSecurityMode.Transport
                    : BasicHttpSecurityMode.None;
                AccountServiceSoapClient proxy = new AccountServiceSoapClient(new BasicHttpBinding(securityMode), ea);

                proxy.MobileLoginByStringCompleted += (ss, ee) =>
                {
                    // A transport error shows the exception message and reopens the dialog. A
                    // Result of 0 shows a wrong-credentials message and reopens it. Any other
                    // Result is accepted.
                    if (ee.Error != null)
                    {
                        MessageBox.Show(ee.Error.Message);
                        this.ShowDialog();
                    }
                    else if (ee.Result == 0)
                    {
                        MessageBox.Show("帳號或密碼錯誤，請再次輸入");
                        this.ShowDialog();
                    }
                    else
                    {
                        // The typed password itself, not its hash, is stored, and later Launch
                        // calls rely on it.
                        PlayFunction.PracticingUserID = strLoginNumber;
                        PlayFunction.PracticingUserPw = strLoginPw;
                        Close();
                        if (Pass != null)
                        {
                            Pass(null, EventArgs.Empty);
                        }
                    }
                };
                proxy.MobileLoginByStringAsync(root.ToString());
            }
            else
            {
                // With no service address configured, the entered values are accepted without a
                // check.
                PlayFunction.PracticingUserID = strLoginNumber;
                PlayFunction.PracticingUserPw = strLoginPw;
                Close();
                if (Pass != null)
                    Pass(null, EventArgs.Empty);
            }
        }
    }
}
