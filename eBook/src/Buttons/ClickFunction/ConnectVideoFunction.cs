/*
 * Click handler that raises the SyncVideoSection page action through PlayController, passing the
 * PageActionV2 value cast to int as the event argument.
 */
using System.Windows;
using System.Windows.Controls;
using static eBook.Model.PlayFunction;
using eBook.Utility;
using SocketLibrary;
using System.Windows.Messaging;

namespace eBook.Buttons.ClickFunction
{
   public class ConnectVideoFunction : ButtonClick
    {
        Communication eBookcomm = null;

       public ConnectVideoFunction(){
           
           }

        public void click()
        {
            ButtonBase bBase = ButtonController.Controller.GetButton("ConnectVideo");
            PlayController.ArisePageActionEvent((int)PageActionV2.SyncVideoSection);
        }
            
        
    }
}
