/*
 * A pop-up that confirms an outgoing call and hands the choice to the hosting web page through its
 * "TakeProtocol" script function. SetCall stores the full call address and shows a cleaned-up user
 * name. Yes passes the stored address to the page. No and the download button pass a fixed
 * download page. Result records which button was pressed last. The window is placed in the centre
 * of the play window and can be dragged by its title grid. The pop-up animation is made only in
 * Initial, so Initial has to run before Open or any button that hides the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using eBook.Model;
using System.Diagnostics;
using eBook.Utility;
using System.Windows.Browser;
namespace eBook.Control
{
    public partial class SkyepeCalloutNotifyWindow : UserControl
    {
        /// <summary>
        /// Kept exactly as given to SetCall, with its prefix and trailing slash. Only the displayed
        /// text is trimmed.
        /// </summary>
        private string Calluri = string.Empty;
        private PopupWindowAnimation DisplayWindowAnimation = null;

        public System.EventHandler OnClose;
        /// <summary>
        /// Starts as Cancel and is overwritten by the Yes, No and close handlers. btnCancel_Click
        /// does not change it.
        /// </summary>
        public DialogResults Result = DialogResults.Cancel;
        public enum DialogResults
        {
            Yes,
            No,
            Cancel
        }

        //dragging
        public bool isMouseCaptured;
        /// <summary>
        /// The last pointer position relative to the root, updated after each move so every drag
        /// step adds only the change since the previous event.
        /// </summary>
        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;


        public SkyepeCalloutNotifyWindow()
        {
            InitializeComponent();
            MoveToCenter();
        }
        public void Initial()
        {
            MoveToCenter();
            DisplayWindowAnimation = new PopupWindowAnimation(this);
        }

        public void Open()
        {
            MoveToCenter();

            // A high z-index keeps the pop-up above the other canvas children while it is open.
            Canvas.SetZIndex(this, 2000);

            AccessSkype.Visibility = Visibility.Visible;
            btnYes.IsEnabled = true;
            btnOpenSkypeDownload.IsEnabled = true;
            // DisplayWindowAnimation is null until Initial runs, so this call needs Initial first.
            DisplayWindowAnimation.Popup();
        }


        public void MoveToCenter()
        {
            SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.WindowWidth / 2 - this.Width / 2);
            // Horizontally centred, but raised by the window's full height: in a 1000×800 window
            // with a 400×300 control, left = 500 − 200 = 300 and top = 400 − 300 = 100.
            SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.WindowHeight / 2 - this.Height);
        }

        public void MoveToLeftPanel()
        {
            SetValue(Canvas.LeftProperty, 50d);
            SetValue(Canvas.TopProperty, 0d);
        }

        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            DisplayWindowAnimation.Hide();
            Result = DialogResults.Cancel;
        }



        public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            Grid senderGrid = sender as Grid;
            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;

            isMouseCaptured = true;
            senderGrid.CaptureMouse();
        }

        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid senderGrid = sender as Grid;

            if (isMouseCaptured)
            {
                double verticalChange = args.GetPosition(null).Y - mouseVerticalPosition;
                double horizontalChange = args.GetPosition(null).X - mouseHorizontalPosition;

                // The position moves by the pointer's change since the last event: a move from y
                // 200 to 210 with Top at 100 gives Top 110.
                double newTop = verticalChange + (double)GetValue(Canvas.TopProperty);
                double newLeft = horizontalChange + (double)GetValue(Canvas.LeftProperty);

                SetValue(Canvas.TopProperty, newTop);
                SetValue(Canvas.LeftProperty, newLeft);

                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }

        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            Grid senderGrid = sender as Grid;

            isMouseCaptured = false;
            senderGrid.ReleaseMouseCapture();

            // −1 marks that no drag is in progress. The next mouse-down sets real values again.
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;

        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                HtmlPage.Window.Invoke("TakeProtocol", Calluri);
                DisplayWindowAnimation.Hide();
            }
            catch (System.Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
            // Set after the try block, so Result is Yes even when the page call throws and the
            // window was not hidden.
            Result = DialogResults.Yes;
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                HtmlPage.Window.Invoke("TakeProtocol", "http://skype.pchome.com.tw/download.html");
            }
            catch (System.Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
            Result = DialogResults.No;
        }

        public void SetCall(string calltoString)
        {
            Calluri = calltoString;
            string calltoCopy = Calluri;
            if (Calluri.Length >= 9 && Calluri.Substring(0, 9).ToLower() == "callto://")
                calltoCopy = calltoCopy.Substring(9);

            // The length check keeps an empty string, or one that was just the prefix, from being
            // indexed.
            if (calltoCopy.Length > 0 && calltoCopy.Substring(calltoCopy.Length - 1, 1) == "/")
                calltoCopy = calltoCopy.Substring(0, calltoCopy.Length - 1);

            tbCallToUser.Text = calltoCopy;
        }

        private void btnOpenSkypeDownload_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                HtmlPage.Window.Invoke("TakeProtocol", "http://skype.pchome.com.tw/download.html");
            }
            catch (System.Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DisplayWindowAnimation.Hide();
        }
    }
}
