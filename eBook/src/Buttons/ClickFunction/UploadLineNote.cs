/*
 * Handles the upload-note button along one of two paths chosen by Config.IsUsingiPadStyle. With
 * the flag set, the upload starts at once through the meeting-hub path and the drag state is
 * reset. Otherwise a login window opens first, and the upload starts only when that window raises
 * Pass.
 */
using System.Windows.Controls;
using System.Net.NetworkInformation;
using eBook.Resources;

namespace eBook.Buttons.ClickFunction
{
    public class UploadLineNote : ButtonClick
    {
        #region function
        /// <summary>UploadNote的按下事件</summary>
        public void click()
        {
            if (eBook.Utility.Config.IsUsingiPadStyle)
            {
                eBook.Utility.Book.NoteUtility.Instance.StartUploadNoteByMeetingHub("ebook");
                eBook.Model.PlayFunction.resetDragingValue();
            }
            else
            {
                // A null, empty or "-1" material ID ends the press here with a message, before any
                // login window is created.
                if (string.IsNullOrEmpty(eBook.Model.PlayFunction.MaterialID) || eBook.Model.PlayFunction.MaterialID == "-1")
                {
                    System.Windows.MessageBox.Show("無法使用平台相關功能。");
                    return;
                }
                Control.LoginWindowsForUploadNote chwLogin = new eBook.Control.LoginWindowsForUploadNote();
                chwLogin.Pass += (s, es) =>
                {
                    // The note name is read from the window when Pass fires, so it holds what the
                    // user entered at that moment.
                    eBook.Utility.Book.NoteUtility.Instance.StartUploadNote(chwLogin.NoteName);
                };
                chwLogin.Launch();
            }
        }
        #endregion
    }
}
