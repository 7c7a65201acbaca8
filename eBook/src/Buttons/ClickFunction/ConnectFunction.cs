/*
 * Handles a press of the button registered as "Connect", choosing a sync action from the image
 * name that button currently shows. The image name works as the button's state: "socketConnect" or
 * "icon5" raise a UserAddSyncPlay page action, "icon5_1" shows a message and raises nothing, and
 * any other name raises UserQuitSyncPlay.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using eBook.Utility;
using System.Windows.Resources;
using System.Windows.Browser;
using System.Windows.Interactivity;
using eBook.Resources;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>ConnectFunction的class</summary>
    public class ConnectFunction : ButtonClick
    {
        #region variableDeclaration

        eBook.Utility.Communication eBookcomm = null;

        #endregion

        /// <summary>Connect按鈕的按下事件</summary>
        public void click()
        {
            ButtonBase connectButton = ButtonController.Controller.GetButton("Connect");
            if (connectButton != null)
            {
                if (connectButton.ImageFileName == "socketConnect" || connectButton.ImageFileName=="icon5")
                {                    
                    Model.PlayFunction.PlayController.ArisePageActionEvent((int)CommandType.UserAddSyncPlay);
                }
                else
                {
                    if (connectButton.ImageFileName == "icon5_1")
                    {
                        System.Resources.ResourceManager resManager = Localization.ResourceManager;
                        // On this path the press has no effect beyond the localized
                        // SenderCannotInterruptSync message.
                        MessageBox.Show(resManager.GetString("SenderCannotInterruptSync"));                        
                    }
                    else
                    {
                        Model.PlayFunction.PlayController.ArisePageActionEvent((int)CommandType.UserQuitSyncPlay); 
                    }
                }                            
            }

            // Runs even when no "Connect" button is found, so the drag state is cleared after
            // every press.
            Model.PlayFunction.resetDragingValue();
        }

    }
}
