/*
 * Toggles the teacher's sync exam menu, and only while the socket connection is in the Sender
 * state: a visible exam board is hidden, otherwise it is shown.
 */
using eBook.Buttons;
using eBook.Model;
using eBook.Utility;
using System.Windows.Controls;
using eBook.Control;
using eBook.Resources;

namespace eBook.Buttons.ClickFunction
{
    public class SyncExamMenu : ButtonClick
    {
        public void click()
        {
            if (PlayFunction.SocketConnectState == PlayFunction.SocketConnectStates.Sender)
            {
                if (PlayFunction.CalvaVo.TeacherExamBoardControl.Visibility == System.Windows.Visibility.Visible)
                {
                    PlayFunction.CalvaVo.hideSyncExamMenu();

                }
                else
                {
                    PlayFunction.CalvaVo.showSyncExamMenu();
                }
                
            }
        }

    }
}
