/*
 * A user control with two buttons for screenshot sync. button3 turns sync on or off, and what that
 * means depends on the socket role in PlayFunction.SocketConnectState. button4 hides the
 * screenshot button grid and releases the toolbar ScreenShot button. Both handlers read and write
 * the shared static PlayFunction.screenShotSyncState, and reset() repaints button3 from that
 * state. The two image brushes are built once in the constructor and reused on every repaint.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using eBook.Buttons;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Control
{
    public partial class ScreenShotButtonBoard : UserControl
    {
        /// <summary>
        /// Selected and unselected backgrounds for button3, created once so that reset only swaps
        /// brushes and never reloads images.
        /// </summary>
        private ImageBrush selectIB;
        private ImageBrush unselectIB;

        public ScreenShotButtonBoard()
        {
            // Required to initialize variables
            InitializeComponent();

            // Handlers are attached here in code, right after InitializeComponent has created the
            // named buttons.
            button3.MouseLeftButtonUp += button3_MouseLeftButtonUp;
            button4.MouseLeftButtonUp += button4_MouseLeftButtonUp;

            // Create a BitmapImage and set an UriSource by using the path
            // to the image, relative to the project root.
            BitmapImage bitmapImage = new BitmapImage();
            // Relative component URI that points to an image resource inside the eBook assembly.
            bitmapImage.UriSource = new Uri("/eBook;component/Images/Standard/syncBoardBtn_selected.png", UriKind.Relative);
            selectIB = new ImageBrush {ImageSource = bitmapImage};

            BitmapImage bitmapIm = new BitmapImage();
            bitmapIm.UriSource = new Uri("/eBook;component/Images/Standard/syncBoardBtn_unselected.png", UriKind.Relative);
            unselectIB = new ImageBrush {ImageSource = bitmapIm };
        }

        /// <summary>
        /// Reads the Localization strings at the time of the call, so the labels pick up new values
        /// only when this runs again.
        /// </summary>
        public void setText()
        {
            textBlock3.Text = Localization.Sync;
            textBlock4.Text = Localization.close;
        }

        /// <summary>
        /// Any state other than None (Sender or Receiver) shows button3 as selected.
        /// </summary>
        public void reset()
        {
            if (PlayFunction.screenShotSyncState == ScreenShotSyncState.None)
            {
                button3.Background = unselectIB;
            }
            else
            {
                button3.Background = selectIB;
            }
        }

        /// <summary>
        /// Close: hides the grid, clears the drawing mode and shows the ScreenShot toolbar button
        /// as unpressed; GetButton may return null, hence the check.
        /// </summary>
        void button4_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PlayFunction.CalvaVo.ScreenShotButtonGrid.Visibility = Visibility.Collapsed;
            PlayFunction.screenShotType = DrawingType.None;

            ButtonBase screenShotButton = ButtonController.Controller.GetButton("ScreenShot");
            if (screenShotButton != null) screenShotButton.setUnPressImage();

            // With the right-side toolbar a second ScreenShot button exists, and it has to be
            // released too.
            if (Config.rightSideiPadToolBar)
            {
                ButtonBase screenShotButton2 = ButtonController.Controller.GetButton2("ScreenShot");
                if (screenShotButton2 != null) screenShotButton2.setUnPressImage();
            } 
        }

        /// <summary>
        /// Toggle whose on and off actions depend on whether this side is the sender, the receiver
        /// or not connected.
        /// </summary>
        void button3_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (PlayFunction.SocketConnectState == PlayFunction.SocketConnectStates.Sender)
            {
                if (PlayFunction.screenShotSyncState == ScreenShotSyncState.None)
                {
                    // Sync starts only on OK or Yes; Cancel leaves the state at None.
                    MessageBoxResult result = MessageBox.Show(Localization.openScreenshotSync, "Message", MessageBoxButton.OKCancel);

                    if (result == MessageBoxResult.OK || result == MessageBoxResult.Yes)
                    {
                        PlayFunction.screenShotSyncState = ScreenShotSyncState.Sender;
                        PlayFunction.CalvaVo.sendScreenSyncMessageShowScreenshot();
                    }

                }
                else
                {
                    // The sender is already syncing, so a click turns sync off and tells the peer
                    // to hide the screenshot.
                    PlayFunction.screenShotSyncState = ScreenShotSyncState.None;
                    PlayFunction.CalvaVo.sendScreenSyncMessageHideScreenshot();
                }
            }
            else if (PlayFunction.SocketConnectState == PlayFunction.SocketConnectStates.Receiver)
            {
                // On the receiver, a visible screenshot view counts as the on state, so a click
                // turns it off; otherwise the receiver asks the sender for a screenshot.
                if (PlayFunction.CalvaVo.screenShotGridView.Visibility == Visibility.Visible)
                {
                    PlayFunction.screenShotSyncState = ScreenShotSyncState.None;
                    PlayFunction.CalvaVo.screenShotGridView.setImage(-1, null);
                }
                else
                {
                    PlayFunction.screenShotSyncState = ScreenShotSyncState.Receiver;
                    PlayFunction.CalvaVo.sendScreenSyncMessageRequestScreenshot();
                }
            }
            else
            {
                // Without a connection the state is always forced back to None.
                PlayFunction.screenShotSyncState = ScreenShotSyncState.None;
                PlayFunction.CalvaVo.screenShotGridView.setImage(-1, null);
            }

            // Runs after every branch, including Cancel, so button3 always matches the final
            // state.
            reset();
        }



    }
}
