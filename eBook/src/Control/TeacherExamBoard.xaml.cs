/*
 * Code-behind for a four-button panel that drives an exam session shared with a host application.
 * The first button starts an exam: it stores a new ID in Config.examUID, raises a StartEXam page
 * action when a DefaultProject is open, and shows the selected background. The second and third
 * buttons build an answer-back URL from the external host, book name, current slice and that
 * stored ID, then send it to the host's browser through sync messages. The fourth button hides the
 * panel, and both it and reset restore the unselected background.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using eBook.Model;
using eBook.Utility;
using eBook.Resources;

namespace eBook.Control
{
	public partial class TeacherExamBoard : UserControl
	{
        /// <summary>
        /// Built once in the constructor and swapped onto button1's background to show whether an
        /// exam has been started.
        /// </summary>
        private ImageBrush selectIB;
        private ImageBrush unselectIB;
		public TeacherExamBoard()
		{
			// Required to initialize variables
			InitializeComponent();
            button1.MouseLeftButtonUp += button1_MouseLeftButtonUp;
            button2.MouseLeftButtonUp += button2_MouseLeftButtonUp;
            button3.MouseLeftButtonUp += button3_MouseLeftButtonUp;
            button4.MouseLeftButtonUp += button4_MouseLeftButtonUp;

            var bi1 = new BitmapImage();
            bi1.UriSource = new Uri("/eBook;component/Images/Standard/syncBoardBtn_selected.png", UriKind.Relative);
            selectIB = new ImageBrush { ImageSource = bi1 };
            
            var bi2 = new BitmapImage();
            bi2.UriSource = new Uri("/eBook;component/Images/Standard/syncBoardBtn_unselected.png", UriKind.Relative);
            unselectIB = new ImageBrush { ImageSource = bi2 };
		}
        public void reset()
        {
            button1.Background = unselectIB;
        }
        /// <summary>
        /// Closing also returns button1 to the unselected background, just as reset does.
        /// </summary>
        void button4_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            button1.Background = unselectIB;
        }

        void button3_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Reads whatever Config.examUID holds, normally the ID the first button stored. The
            // URL is appended to the WEB_OPENBROWSER message after a colon.
            string url = Config.externalHostURL + "answerback.aspx?MID=" + Config.currentBookName + "&SID=" + PlayFunction.CalvaVo.CurrentProjectSliceIndex + "&EID=" + Config.examUID;
            PlayFunction.PlayController.AriseApplicationSyncMessage("WEB_OPENBROWSER:" + url);
        }

        void button2_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string url = Config.externalHostURL + "answerback.aspx?MID=" + Config.currentBookName + "&SID=" + PlayFunction.CalvaVo.CurrentProjectSliceIndex + "&EID=" + Config.examUID;
            // Two messages are sent in this order: the first opens the browser, and the second
            // navigates it to the URL. Both carry the _WITHOUTSEND suffix.
            PlayFunction.PlayController.AriseApplicationSyncMessage("WEB_OPENBROWSER_WITHOUTSEND");
            PlayFunction.PlayController.AriseApplicationSyncMessage("WEB_NAVIGATETO_WITHOUTSEND:" + url);
        }

        void button1_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DateTime now = DateTime.Now;
            // The ID is the current time as a Windows file time, a count of 100-nanosecond
            // intervals, written as decimal digits.
            long iTicks = DateTime.Now.ToFileTime();
            string UID = iTicks.ToString();
            Config.examUID = UID;
            DefaultProject project = null;
            project = CalvaVo.practiceProject as DefaultProject;
            // If the practice project is not a DefaultProject, no event is raised, but the ID is
            // still stored and the button still turns selected. Otherwise the payload is the ID
            // and slice index joined by a semicolon, for example ID 1234 on slice 3 sends
            // "1234;3".
            if (project != null)
            {
                string ss = UID + ";" + project.CurrentSliceIndex;
                PlayFunction.PlayController.ArisePageActionEvent((int)Action201SubId.StartEXam, ss);
            }
            button1.Background = selectIB;
        }
	}
}
