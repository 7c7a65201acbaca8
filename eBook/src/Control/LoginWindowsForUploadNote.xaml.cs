/*
 * Collects a login ID, password and note name in a dialog and checks the credentials before
 * raising Pass. Launch prefills the fields from credentials stored on PlayFunction and shows the
 * dialog. The check button either accepts the input directly or, when an account service address
 * is configured, sends it to that service. In that case it stores the credentials, closes and
 * raises Pass only after a nonzero result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using eBook.Model;
using eBook.ServiceMeetingAccount;
using eBook.Utility;

namespace eBook.Control
{
  public partial class LoginWindowsForUploadNote : FloatableWindow
  {
    /// <summary>
    /// Raised with a null sender once credentials are accepted, by either path in btnCheck_Click.
    /// </summary>
    public EventHandler Pass;
    public LoginWindowsForUploadNote()
    {
      InitializeComponent();
      // Centers the dialog on the host content as sized at construction, then lifts it 50 pixels
      // above vertical center.
      Canvas.SetLeft(this, (System.Windows.Application.Current.Host.Content.ActualWidth - Width) / 2);
      Canvas.SetTop(this, (System.Windows.Application.Current.Host.Content.ActualHeight - Height) / 2 - 50);
    }

    private void OKButton_Click(object sender, RoutedEventArgs e)
    {
     
    }

    /// <summary>
    /// Cancel clears the typed password but keeps the login ID and note name.
    /// </summary>
    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
      this.DialogResult = false;
      tbLoginPw.Password = "";
    }

    public string strLoginNumber
    {
      get
      {
        return tbLoginNumber.Text;
      }
      set
      {
        tbLoginNumber.Text = value;
      }
    }

    public string strLoginPw
    {
      get
      {
        return tbLoginPw.Password;
      }
      set
      {
        tbLoginPw.Password = value;
      }
    }

    /// <summary>
    /// A field is overwritten only when its stored value is non-empty; otherwise the earlier input
    /// stays.
    /// </summary>
    internal void Launch()
    {
      if (!String.IsNullOrEmpty(PlayFunction.PracticingUserID))
        tbLoginNumber.Text = PlayFunction.PracticingUserID;
      if (!String.IsNullOrEmpty(PlayFunction.PracticingUserPw))
        tbLoginPw.Password = PlayFunction.PracticingUserPw;
      if (!String.IsNullOrEmpty(PlayFunction.UploadNoteName))
        tbNoteName.Text = PlayFunction.UploadNoteName;
      ShowDialog();
    }

    public string NoteName
    {
      get
      {
        return tbNoteName.Text;
      }
    }

    private void btnCheck_Click(object sender, RoutedEventArgs e)
    {
      this.DialogResult = true;
      if (!String.IsNullOrEmpty(Config.AccountCheckingService))
      {
        // The password goes out as the MD5Core hash string inside a UserData XML element, next to
        // the plain login ID.
        XElement userData = new XElement("UserData",
              new XElement("LoginID") { Value = strLoginNumber },
              new XElement("PassWord") { Value = MD5Core.GetHashString(strLoginPw) }
          );
        System.ServiceModel.EndpointAddress endpoint = new System.ServiceModel.EndpointAddress(Config.AccountCheckingService);
        // Transport security is chosen only when the configured address uses https, compared
        // case-insensitively; any other scheme gets no security.
        System.ServiceModel.BasicHttpBinding binding = new System.ServiceModel.BasicHttpBinding(String.Equals(endpoint.Uri.Scheme, "https", StringComparison.OrdinalIgnoreCase)
          ? System.ServiceModel.BasicHttpSecurityMode.Transport
          : System.ServiceModel.BasicHttpSecurityMode.None);
        AccountServiceSoapClient Client = new AccountServiceSoapClient(binding, endpoint);
        Client.MobileLoginByStringCompleted += (ss, ee) =>
        {
          // On error or cancel, the error text, if any, is shown and the dialog is reopened for
          // another try. A result of 0 shows a wrong-credentials message and reopens the dialog
          // likewise.
          if (ee.Error != null || ee.Cancelled)
          {
            if (ee.Error != null)
              MessageBox.Show(ee.Error.Message);
            ShowDialog();
            return;
          }
          if (ee.Result == 0)
          {
            MessageBox.Show("帳號或密碼錯誤，請再次輸入");
            ShowDialog();
          }
          else
          {
            PlayFunction.PracticingUserID = strLoginNumber;
            PlayFunction.PracticingUserPw = strLoginPw;
            this.Close();
            if (Pass != null)
              Pass(null, EventArgs.Empty);
          }
        };
        Client.MobileLoginByStringAsync(userData.ToString());
      }
      else
      {
        PlayFunction.PracticingUserID = strLoginNumber;
        PlayFunction.PracticingUserPw = strLoginPw;
        this.Close();
        if (Pass != null)
          Pass(null, EventArgs.Empty);
      }
    }
  }
}
