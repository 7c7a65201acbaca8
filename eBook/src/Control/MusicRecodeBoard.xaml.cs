/*
 * A recording panel whose start and stop buttons ask the hosting web page, through script calls,
 * to begin and end recording an audio memo, and which can then place that memo on the page as an
 * object. Pressing start makes a new file name and calls the page's "startMusicRecoding".
 * wpfReallyStart then starts a one-second timer, swaps the buttons and resets the counter.
 * Pressing stop swaps the buttons back, drops the timer and calls "stopMusicRecoding" with the
 * same file name. addObject builds an audio memo object for a given file name, centres it on the
 * current board and resets the insert state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Model;
using eBook.Utility;
using eBook.Model.ObjectV2;
using System.Xml.Linq;
using System.Windows.Browser;
using System.Windows.Threading;
namespace eBook.Control
{
    public partial class MusicRecodeBoard : UserControl
    {
        /// <summary>
        /// Elapsed recording time in whole seconds. Each tick of the one-second timer adds one, and
        /// every write goes through currentTime so the label follows.
        /// </summary>
        private long _currentTime = 0;
      
        private ImageBrush selectIB;
        private ImageBrush unselectIB;

        /// <summary>
        /// Only one timer is kept. Every path that starts or stops recording stops this timer and
        /// sets it to null first, so ticks never pile up from an earlier run.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// Set when start is pressed and read when stop is pressed, so both script calls get the
        /// same file name.
        /// </summary>
        private string XFileName;
        public MusicRecodeBoard()
        {
            InitializeComponent();
            // Each button has an "on" and an "off" image. Only start_off and stop_off do anything.
            // The handlers on start_on and stop_on are empty, so clicking the button that shows
            // the current state does nothing.
            start_on.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(start_on_MouseLeftButtonDown);
            start_off.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(start_off_MouseLeftButtonDown);
            stop_on.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(stop_on_MouseLeftButtonDown);
            stop_off.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(stop_off_MouseLeftButtonDown);
        }

        public void setText()
        {
            string str;
            // The on and off copies of each button get the same localized caption, so the text
            // stays the same when the pair swaps.
            tbStartOn.Text = tbStartOff.Text = str = eBook.Resources.Localization.Start;
            tbStopOn.Text = tbStopOff.Text = str = eBook.Resources.Localization.StopButton;
        }

        void stop_off_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            // Back to the idle layout: start can be pressed again and stop is shown as inactive.
            start_off.Visibility = Visibility.Visible;
            start_on.Visibility = Visibility.Collapsed;
            stop_on.Visibility = Visibility.Visible;
            stop_off.Visibility = Visibility.Collapsed;
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
            try
            {
                // Uses the XFileName chosen at start. If the page call fails, the error is only
                // logged, and the buttons and timer stay in their stopped state.
                HtmlPage.Window.Invoke("stopMusicRecoding", XFileName);
            }
            catch(System.Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }

        }

        public void addObject(string xFileName)
        {
            // The board is chosen in this order: the board in downMotherBoard if set. Otherwise,
            // in Presentation2 mode, the left page and then the right page. In any other mode, the
            // motherboard of the current project slice.
            Canvas motherboard;
            if (PlayFunction.CalvaVo.downMotherBoard != null)
            {
                motherboard = PlayFunction.CalvaVo.downMotherBoard;
            }
            else
            {
                if (PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    motherboard = CalvaVo.LeftMotherBoard;
                    if (motherboard == null)
                        motherboard = CalvaVo.RightMotherBoard;
                }
                else
                {
                    motherboard = (PlayFunction.CalvaVo.CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.CurrentProjectSliceIndex].Motherboard as Canvas;
                }
            }


            XElement element = new XElement("UserCreateObject");
            element.Add(new XAttribute("FormatterType", "Dorsatro.AddIns.Whiteboard.AudioMemoObjectFormatter"));
            element.Add(new XAttribute("XFileName", xFileName));
            element.Add(new XAttribute("Identifier", System.Guid.NewGuid().ToString()));
            // Centres a 50×50 box: on an 800×600 board, X = 400 − 25 = 375 and Y = 300 − 25 = 275.
            element.Add(new XAttribute("BoundaryPoint.Bounds.Location.X", (motherboard.ActualWidth / 2) - 25));
            element.Add(new XAttribute("BoundaryPoint.Bounds.Location.Y", (motherboard.ActualHeight / 2) - 25));
            element.Add(new XAttribute("BoundaryPoint.Bounds.Size.Width", "50"));
            element.Add(new XAttribute("BoundaryPoint.Bounds.Size.Height", "50"));

            // Only the attributes written here are passed to LoadXML. Position and size are set
            // again on the object below.
            element.Add(new XAttribute("InitialTargetSize.Width", "0"));
            element.Add(new XAttribute("InitialTargetSize.Height", "0"));
           
            AudioMemoObject mp3 = new AudioMemoObject();
            mp3.LoadXML(element);
            mp3.XFileName = xFileName;

            mp3.IsMoveable = true;
            mp3.IsChangeable = true;
            mp3.IsEraseable = true;
            mp3.IsUserDrawing = true;

            motherboard.Children.Add(mp3);

            // SliceIndex is copied only when the board is a DefaultMotherboard. On the other
            // boards it keeps its default.
            DefaultMotherboard motherboard1 = motherboard as DefaultMotherboard;
            if (motherboard1 != null)
            {
                mp3.SliceIndex = motherboard1.SliceIndex;
            }
            Rect tempRect = new Rect();
            tempRect.X = (motherboard.ActualWidth / 2) - 25;
            tempRect.Y = (motherboard.ActualHeight / 2) - 25;
            tempRect.Width = 50;
            tempRect.Height = 50;
            mp3.BoundaryPoint = tempRect;
            mp3.OBJ_X = tempRect.X;
            mp3.OBJ_Y = tempRect.Y;

           
            mp3.DrawObject();
            mp3.SetSize(new System.Windows.Point(0, 0), new System.Windows.Point(50, 50));
            // The centred coordinates are written again after DrawObject and SetSize, so the
            // object keeps them whatever those calls changed.
            mp3.OBJ_X = tempRect.X;
            mp3.OBJ_Y = tempRect.Y;

            // When not on the drawing board, the object is tied to both book pages and the current
            // sheet before it places itself.
            if (!PlayFunction.CalvaVo.onDrawingBoard)
            {
                mp3.LPage = CalvaVo.LeftMotherBoard;
                mp3.RPage = CalvaVo.RightMotherBoard;
                mp3.SheetOwner = PlayFunction.CalvaVo.getSheetindex();
                mp3.setLocation();
            }
            // Clears any pending insert and puts the screen back into object-selecting mode, so
            // the next click selects instead of inserting.
            PlayFunction.InsertedGifObject = null;
            PlayFunction.objectInsertType = ObjectInsertType.None;
            PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
            PlayFunction.DrawingType = DrawingType.None;


            (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;

            // Runs after the project is marked dirty, so the new memo is counted among the page's
            // note objects and the select tool is re-applied.
            PlayFunction.PlayController.PageNoteObjectsUpdate();
            Buttons.ClickFunction.SelectFunction sf = new Buttons.ClickFunction.SelectFunction();
            sf.click();
            // When the toolbar slider is above 1, the screen goes into drag state instead of
            // staying in selecting.
            if (CalvaVo.ToolBar.Slider.Value > 1)
            {
                GlobalSetting.IsDraging = true;
                PlayFunction.ScreenOpState = ScreenOpState.Drag;
            }
        }
        public void reset()
        {
            start_off.Visibility = Visibility.Visible;
            start_on.Visibility = Visibility.Collapsed;
            stop_on.Visibility = Visibility.Visible;
            stop_off.Visibility = Visibility.Collapsed;

            // Clears only the label. _currentTime keeps its value until wpfReallyStart sets it
            // back to 0.
            timeLabel.Content = "00：00";
            timeLabel.Refresh();
        }
        void stop_on_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        void start_off_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }

            // A new GUID-based name for each press of start, so memos never share a file.
            XFileName = "AudioMemo_" + Guid.NewGuid().ToString() + ".mp3";

            try
            {
                HtmlPage.Window.Invoke("startMusicRecoding", XFileName);
            }
            catch (Exception ex)
            {
                // Unlike stop, a failed start is shown to the user. The buttons stay idle because
                // only wpfReallyStart switches them.
                MessageBox.Show("Error "+ ex.Message);
            }
        }

        /// <summary>
        /// Starts the visible recording state separately from the start click. The timer, button
        /// swap and zeroed counter begin only when this is called, not when the script call is
        /// made.
        /// </summary>
        public void wpfReallyStart()
        {
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();

            start_off.Visibility = Visibility.Collapsed;
            start_on.Visibility = Visibility.Visible;
            stop_on.Visibility = Visibility.Collapsed;
            stop_off.Visibility = Visibility.Visible;

            // Setting the property, not the field, also redraws the label as "00：00".
            currentTime = 0;
        }

        void timer_Tick(object sender, EventArgs e)
        {
            currentTime++;
        }

        void start_on_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        public long currentTime
        {
            get { return _currentTime; }
            set
            {
                _currentTime = value;
                updateTimeLabel();
            }
        }
        public void updateTimeLabel()
        {


            // Hours are not shown: 3725 seconds gives min = 62 % 60 = 2 and sec = 5, displayed as
            // "02：05".
            long min = currentTime / 60 % 60;
            long sec = currentTime % 60;

            string minstr = string.Empty;
            string secstr = string.Empty;

            // Values below 10 get a leading zero, so each part is always two digits.
            if (min > 9)
                minstr = min + "";
            else
                minstr = "0" + min;

            if (sec > 9)
                secstr = sec + "";
            else
                secstr = "0" + sec;

            timeLabel.Content = minstr + "：" + secstr;
            timeLabel.Refresh();
        }
    }
}
