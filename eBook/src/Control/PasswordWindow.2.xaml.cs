/*
 * Puts a password prompt in front of opening a book. Initial raises OnPass at once if the book XML
 * loads, and shows this window otherwise. Enter or the OK button checks the typed text by trying
 * to decrypt the book index with it. On success the password is stored, the window closes and
 * OnPass is raised; on failure a message is shown and the box is cleared.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using eBook.Model;
using eBook.Utility;
using System.Xml.Linq;
using System.IO.IsolatedStorage;

namespace eBook.Control
{
	public partial class PasswordWindow : ChildWindow
	{
		public PasswordWindow()
		{
			InitializeComponent();
            // Detaching first keeps OnKeyDown attached only once.
            this.KeyDown -= new KeyEventHandler(OnKeyDown);
            this.KeyDown += new KeyEventHandler(OnKeyDown);
		}

        public EventHandler OnPass;
        public string Password=string.Empty;
        /// <summary>
        /// Any exception from loading Config.BookXML shows the dialog. A successful load skips the
        /// prompt and raises OnPass with a null sender.
        /// </summary>
        public void Initial()
        {
            try
            {
                XDocument doc = XDocument.Load(Config.BookXML);
                if (OnPass != null)
                    OnPass.Invoke(null, EventArgs.Empty);

                
            }
            catch (Exception)
            {
                this.Show();
            }

        }

        /// <summary>
        /// The text is accepted exactly when TryDecrypt succeeds on the book index; the decrypted
        /// text is discarded.
        /// </summary>
        private bool checkpassword()
        {
            bool boo = false;
            string pw = this.tbPw.Text;

            string sec=Config.GetBookIndexXML();
            string decstring=string.Empty;
            Security seccc=new Security();

            boo=seccc.TryDecrypt(sec,pw,out decstring);
            return boo;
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
                // Password is set before OnPass runs, so its handlers can read it.
                this.Password = this.tbPw.Text;
                this.Close();
                if (OnPass != null)
                    OnPass.Invoke(null, EventArgs.Empty);
            }
            else
            {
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
