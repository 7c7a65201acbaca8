/*
 * Handles the issue-notes button, showing a localized message and stopping when no login ID is
 * set. From communication version 2.0 up it builds a message-list URL and sends it through a WPF
 * command; below that it raises a browser-open sync message instead.
 */
using System.Text;
using eBook.Control;
using eBook.Model;
using System.Windows;
using System.Resources;
using eBook.Resources;
using eBook;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class IssueNotes : ButtonClick
    {
        public void click()
        {
            if (string.IsNullOrEmpty(Config.LoginID))
            {
                ResourceManager rM = Localization.ResourceManager;
                MessageBox.Show(rM.GetString("UseFunctionAfterLogin"));
                return;
            }

            if (Config.WPFCommunicationVersion >= 2.0)
            {
                // The query carries the current book name with ".zip", the class ID from the
                // external information, and the user role's name as the key for the login ID.
                string result2 = Config.externalHostURL + "/LearningRecode/html/MessageList.aspx?FileName=" + Config.currentBookName + ".zip" + "&ClassID=" + GlobalSetting.ExternalInformation["ClassID"].ToString() + "&" + GlobalSetting.UserRole.ToString() + "=" + Config.LoginID;
                Model.MyScriptableManagedType.CommandToWPF("OpenIssuseNote", result2);
            }
            else
            {
                PlayFunction.PlayController.AriseApplicationSyncMessage("WEB_OPENBROWSER");
            }
        }
    }
}
