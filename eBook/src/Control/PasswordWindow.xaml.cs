/*
 * Controls access to a book with a password. Initial first tries to load the book XML, and if that
 * works it raises OnPass at once without showing the window. If loading throws, the window is
 * shown, and Enter or the OK button runs OKCheck. OKCheck raises OnPass only after checkpassword
 * succeeds. Callers subscribe to OnPass before calling Initial.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml.Linq;

using System.Windows.Browser;
using System.ServiceModel;

using SilverlightLearningRecord;
using System.Windows.Markup;



namespace eBook.Control
{
    public partial class PasswordWindow : ChildWindow
    {
        /// <summary>
        /// Raised with a null sender when access is granted, either straight from Initial or after
        /// a correct password.
        /// </summary>
        public EventHandler OnPass;
        public string Password = string.Empty;

        public PasswordWindow()
        {
            InitializeComponent();

            // Removing the handler before adding it leaves exactly one KeyDown subscription.
            this.KeyDown -= OnKeyDown;
            this.KeyDown += OnKeyDown;
            tbScore.Text = eBook.Resources.Localization.passwordplz;
        }

        public void Initial()
        {
            try
            {

                // Any exception from this load leads to the password window, not only a failure
                // caused by encryption.
                XDocument xdoc = XDocument.Load(Utility.Config.BookXML);                                       

                if (OnPass != null)
                    OnPass(null, EventArgs.Empty);

            }
            catch (Exception)
            {
                //加密檔，密碼視窗會跳出
                this.Show();

            }
         
        }

        /// <summary>
        /// Returns TryDecrypt's result for the config text and the typed input; the decrypted
        /// output itself is discarded.
        /// </summary>
        private bool checkpassword()
        {
            bool test = false;
            string vi = tbPw.Text;
            string key = Utility.Config.GetBookIndexXML();
            string decrypted = string.Empty;

            Utility.Security x = new Utility.Security();
            test = x.TryDecrypt(key, vi, out decrypted);
            return test;

        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                OKCheck();
            }

        }

        private void OKCheck()
        {
            if (checkpassword())
            {
                // Password is set before Close and OnPass, so OnPass handlers can read it.
                this.Password = tbPw.Text;
                this.Close();

                if (OnPass != null)
                    OnPass(null, EventArgs.Empty);
              
            }
            else
            {
                // On failure the window stays open and the box is cleared for another try.
                MessageBox.Show("密碼錯誤，請重新輸入！");
                tbPw.Text = "";
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            OKCheck();

        }
    }
}
