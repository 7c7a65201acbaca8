/*
 * Click handler that opens the shared file export board, refusing while a socket sync runs as
 * sender or receiver or when no thumbnail note mark is visible.
 */
using eBook.Control;
using eBook.Model;
using System;
using System.Windows;
using System.Windows.Controls;

namespace eBook.Buttons.ClickFunction
{
    public class FileExport : ButtonClick
    {
        public void clickaction()
        {
        }

        public void click()
        {
            ButtonBase bb = ButtonController.Controller.GetButton("Connect");
            // The sync check runs only when a Connect button exists; without one, export goes
            // ahead whatever the socket state.
            if (bb != null)
            {
                if (PlayFunction.SocketConnectState == PlayFunction.SocketConnectStates.Sender ||
                    PlayFunction.SocketConnectState == PlayFunction.SocketConnectStates.Receiver)
                {
                    MessageBox.Show("同步中不能匯出");
                    PlayFunction.resetDragingValue();
                    return;
                }
            }

            // Counts the visible note marks on the thumbnails; zero means nothing is annotated, so
            // export stops with a message.
            int n = 0;
            foreach (Image item in PlayFunction.CalvaVo.NoteMarskOnThumb)
            {
                if (item.Visibility == Visibility.Visible)
                    n++;
            }
            if (n == 0)
            {
                MessageBox.Show("目前匯出的內容未含註記," + Environment.NewLine + "無法匯出!" + Environment.NewLine + "請您先確認已完成註記.");
                return;
            }
            // The board is created once and reused on later clicks, with its close button hidden
            // each time.
            if (PlayFunction.CalvaVo.fileExportBoard == null)
                PlayFunction.CalvaVo.fileExportBoard = new FileExportBoard();
            PlayFunction.CalvaVo.fileExportBoard.HasCloseButton = false;
            PlayFunction.CalvaVo.fileExportBoard.Show();
            PlayFunction.resetDragingValue();
        }

    }
}
