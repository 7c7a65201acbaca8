/*
 * Shows a password prompt for an eBook and decides whether it may open. Initial reads the book's
 * identifier and lock string from the project configuration and tries to decrypt the lock. If
 * there is no lock, or the lock decrypts to the identifier under the configured key, the prompt
 * collapses and OnPass fires with no user input. Otherwise the prompt stays visible until Enter or
 * the OK button runs OKCheck, which repeats the decryption with the typed password. The title bar
 * can be dragged to move the prompt on its Canvas.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using eBook.Model;
using eBook.Utility;
using System.Xml.Linq;

namespace eBook.Control
{
    public partial class eBookPassword : UserControl
    {
        /// <summary>
        /// Set only while the title bar holds mouse capture, so MouseMove ignores moves that come
        /// before a press.
        /// </summary>
        public bool isMouseCaptured;

        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;
        private string bookid = string.Empty;
        private string eBookDoorLock = string.Empty;
        /// <summary>
        /// Chooses the decryption scheme. It stays 0.0 when the Version node is missing or cannot
        /// be parsed, which selects the legacy path.
        /// </summary>
        private double version = 0.0;
        /// <summary>
        /// Filled only after a typed password succeeds. When the book opens without a prompt it
        /// stays empty.
        /// </summary>
        public string Password = string.Empty;
        public EventHandler OnCheckIsNecessarry;
        public EventHandler OnPass;
        public eBookPassword()
        {
            InitializeComponent();
            MoveToCenter();
            // Removing the handler before adding it keeps KeyDown at one subscription.
            KeyDown -= OnKeyDown;
            KeyDown += OnKeyDown;
            lbpwplz_Copy.Text = eBook.Resources.Localization.passwordplz;
            lbpwplz.Text = eBook.Resources.Localization.passwordplz;
        }

        public void Initial()
        {
            XDocument xml = Config.indexXDocument;

            // If the Project element is absent, nothing below runs: visibility is unchanged and
            // OnPass never fires.
            XElement st_xml = xml.Element("Dorsatro.EzSTEP").Element("Project");
            if (st_xml != null)
            {
                if (st_xml.Attribute("Identifier") != null)
                    bookid = st_xml.Attribute("Identifier").Value;
                if (st_xml.Attribute("eBookDoorLock") != null)
                {
                    eBookDoorLock = st_xml.Attribute("eBookDoorLock").Value;
                    string tmpversion = Data.GetSpecifiedXMLnodeValue(st_xml, "Version");
                    // TryParse writes 0.0 on failure, so "abc" ends up in the version <= 1.6
                    // branch.
                    double.TryParse(tmpversion, out version);

                    string decryptPass = string.Empty;
                    if (version <= 1.6)
                    {
                        Security s = new Utility.Security();
                        decryptPass = s.Decrypt(eBookDoorLock);
                    }
                    else
                    {
                        try
                        {
                            // Uses the MD5 hash string of the configured key, and characters 8
                            // through 23 of that same hash, as the two decryption arguments.
                            decryptPass = Aes.ResourceDecrypt(eBookDoorLock, MD5Core.GetHashString(Config.DecryptKey),
                                                                 MD5Core.GetHashString(Config.DecryptKey).Substring(8, 16));
                        }
                        catch (Exception)
                        {
                            // On any decryption exception, a fixed fallback string replaces the
                            // result, so the identifier check normally fails.
                            decryptPass = "md5notpass";
                        }
                    }
                    // A lock that already decrypts to the identifier without a user password means
                    // no prompt is needed.
                    if (decryptPass == bookid)
                    {
                        KeyDown -= OnKeyDown;
                        tbPw.IsEnabled = false;
                        Visibility = Visibility.Collapsed;
                        if (OnPass != null) OnPass(null, EventArgs.Empty);
                        return;
                    }
                    tbPw.IsEnabled = true;
                    Visibility = Visibility.Visible;
                    this.Focus();
                    tbPw.Focus();
                }
                else
                {
                    // A book with no lock attribute passes straight away, the same way as a lock
                    // that matches.
                    KeyDown -= OnKeyDown;
                    tbPw.IsEnabled = false;
                    Visibility = Visibility.Collapsed;
                    if (OnPass != null) OnPass(null, EventArgs.Empty);
                }
            }
        }

        public void MoveToCenter()
        {
            // Centres the prompt horizontally. For example, a window width of 800 and a control
            // width of 300 give Left = 250.
            this.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.WindowWidth / 2 - this.Width / 2);
            this.SetValue(Canvas.TopProperty, 0d);
        }

        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            CalvaVo.buttonImageControl.ChangeImage();
        }

        public void DargingBar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseEventArgs args)
        {
            Grid g = sender as Grid;
            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;
            isMouseCaptured = true;
            g.CaptureMouse();
        }

        public void DargingBar_MouseMove(object sender, System.Windows.Input.MouseEventArgs args)
        {
            Grid g = sender as Grid;
            if (isMouseCaptured)
            {
                double deltaV = args.GetPosition(null).Y - mouseVerticalPosition;
                double deltaH = args.GetPosition(null).X - mouseHorizontalPosition;

                // For example, a press at Y=100 followed by a move to Y=130 adds 30 to the current
                // Top.
                double newV = deltaV + (double)this.GetValue(Canvas.TopProperty);
                double newH = deltaH + (double)this.GetValue(Canvas.LeftProperty);

                this.SetValue(Canvas.TopProperty, newV);
                this.SetValue(Canvas.LeftProperty, newH);

                // Resetting the reference point after each move keeps later deltas incremental
                // rather than cumulative.
                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }

        public void DargingBar_MouseLeftButtonUp(object sender, System.Windows.Input.MouseEventArgs args)
        {
            Grid g = sender as Grid;
            isMouseCaptured = false;
            g.ReleaseMouseCapture();
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
        }
        private bool checkpassword()
        {
            string password = tbPw.Password;
            string decryptPass = string.Empty;
            if (version <= 1.6)
            {
                Security s = new Utility.Security();
                // The legacy scheme first tries the typed password. If that fails, it falls back
                // to a passwordless decrypt whose result still has to equal the identifier.
                if (!s.TryDecrypt(eBookDoorLock, password, out decryptPass))
                    decryptPass = s.Decrypt(eBookDoorLock);
            }
            else
            {
                try
                {
                    decryptPass = Aes.ResourceDecrypt(eBookDoorLock, MD5Core.GetHashString(password),
                                                                 MD5Core.GetHashString(password).Substring(8, 16));
                }
                catch (Exception)
                {
                    decryptPass = "md5notpass";
                }
            }
            return decryptPass == bookid;
        }

        private void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                OKCheck();
            }
        }

        private void OKCheck()
        {
            if (checkpassword())
            {
                Password = tbPw.Password;
                // After a pass, Enter is unsubscribed and the box is disabled, so the check cannot
                // fire again.
                KeyDown -= OnKeyDown;
                tbPw.IsEnabled = false;
                Visibility = Visibility.Collapsed;
                if (OnPass != null) OnPass(null, EventArgs.Empty);
            }
            else
            {
                // On a wrong password, an error message is shown and the box is cleared so the
                // user can retype.
                MessageBox.Show("密碼錯誤，請重新輸入！");
                tbPw.Password = "";
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            OKCheck();
        }
    }
}
