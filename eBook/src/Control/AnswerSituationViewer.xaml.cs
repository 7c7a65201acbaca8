/*
 * Shows a bottom panel that tracks which students have answered the current quiz, and lets the
 * teacher pick up to four of them or publish the answer. In Normal mode the constructor asks
 * QAService for the class list; when it arrives, a tile is built per student and a two-second
 * DispatcherTimer starts polling the not-answered list, which sets each tile's answered state and
 * the counts label. In the other modes 30 numbered placeholder tiles are built instead, and in
 * RemoteControl mode number keys post an answer for student 1. Show and Hide attach the control to
 * and remove it from PlayFunction.CalvaVo.CanvasBase, and also start and stop the polling timer.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Media;
using System.Collections.Generic;
using eBook.Model;
using eBook.Utility;
using static eBook.Utility.Enums;
using eBook.WebService;

namespace eBook.Control
{
    /// <summary>
    /// 應答情形控制項
    /// </summary>
    public partial class AnswerSituationViewer
    {
        /// <summary>
        /// Animation that slides gridContent open or closed; a new one is built on each toggle
        /// click.
        /// </summary>
        private Storyboard storyboard;

        /// <summary>
        /// Set when a slide starts and cleared by StoryboardOnCompleted, so clicks during the 300
        /// ms slide are ignored.
        /// </summary>
        private bool isStoryboardPlaying;

        // 當前答題窗體是否已開啟的標記
        private bool isOpened = false;

        // 取得學號的 WebService
        private QAService qaService = new QAService();

        // 發題的 WebService
        private TeachingCloud_single teachingCloudSingle = new TeachingCloud_single();

        /// <summary>
        /// 初始化 <see cref="AnswerSituationViewer"/> 類別.
        /// </summary>
        public AnswerSituationViewer()
        {
            // Initial height before the control is placed in a Canvas; OnLayoutUpdated then
            // resizes it to fill the parent.
            InitializeComponent();
            HorizontalAlignment = HorizontalAlignment.Stretch;

            // 正常答題模式
            if (Config.CurrentAnswerMode == AnswerMode.Normal)
            {
                // The handler removes itself after the first reply, so this subscription serves
                // only the initial class-list request.
                qaService.Service.ServiceDidComplete += GetStudentListServiceDidComplete;
                qaService.GetStudentList();

                // 不支援 CharacterRecognizer的電子白板，用鍵盤的選項，切換應答情形的學號
                KeyUp += OnKeyUp;
            }
            else
            {
                // 不支援 CharacterRecognizer的電子白板，用鍵盤的選項，切換應答情形的學號
                KeyUp += OnKeyUp;

                // 有 1~30 號
                for (int i = 0; i < 30; i++)
                {
                    // Placeholder tiles use the seat number as both ID and display name, start
                    // unanswered and disabled, and report selection through SelectedChange.
                    var studentInfo = new AnswerUser();
                    studentInfo.UserId = Convert.ToString(i + 1);
                    studentInfo.UserName = studentInfo.UserId;
                    studentInfo.Selected = false;
                    studentInfo.Answered = false;
                    studentInfo.IsEnabled = false;
                    studentInfo.SelectedChange += SelectedChange;
                    studentInfo.Margin = new Thickness(3, 3, 3, 3);
                    studentInfo.Refresh();
                    wpStudentList.Children.Add(studentInfo);
                }

                // All 30 placeholders start unanswered, so the label reads 30 total, 0 answered,
                // 30 not answered.
                lbAnswerInfo.Content = string.Format("應答人數：{0}  已作答：{1}  未作答人數：{2}",
                    wpStudentList.Children.Count, 0, wpStudentList.Children.Count);
            }

            imgOpenClose.MouseLeftButtonUp += ImgOpenCloseOnMouseLeftButtonUp;

            // 如果是 OX題、選擇題、多選題的話，則顯示"公佈答案"，否則是"看答案"
            if (GlobalSetting.CurrentQuizType == QuizType.OX ||
                GlobalSetting.CurrentQuizType == QuizType.SingleChoice ||
                GlobalSetting.CurrentQuizType == QuizType.MultipleChoice)
            {
                lbAcion.Content = GlobalSetting.GetLocalizationString("PublishAnswer");
            }
            else
            {
                lbAcion.Content = GlobalSetting.GetLocalizationString("ViewAnswer");
            }

            btnAction.MouseLeftButtonUp += BtnActionOnMouseLeftButtonUp;

            // Holds the UserIds of the currently selected tiles, in selection order;
            // SelectedChange caps it at four entries.
            _userList = new List<string>();

            // Runs on every layout pass so the panel keeps tracking the parent Canvas size.
            LayoutUpdated += OnLayoutUpdated;

            // 初始高度是 180
            Height = 180;

            // 關閉
            btnClose.MouseLeftButtonUp += BtnCloseOnMouseLeftButtonUp;

            // The panel starts expanded, so the first click on imgOpenClose collapses it.
            isOpened = true;

            // lost focus 再重新 focus
            LostFocus += AnswerSituationViewer_LostFocus;

            lbClose.Content = GlobalSetting.GetLocalizationString("close");
        }

        /// <summary>
        /// Taking focus back whenever it is lost keeps key presses arriving at OnKeyUp on boards
        /// that rely on keyboard input.
        /// </summary>
        void AnswerSituationViewer_LostFocus(object sender, RoutedEventArgs e)
        {
            // 取得焦點
            Focus();
        }

        /// <summary>
        /// 鍵盤的按鍵事件
        /// </summary>
        /// <param name="sender">觸發者</param>
        /// <param name="e">事件參數</param>
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Key codes other than the eight cases below leave studentId as the empty string.
            string studentId = string.Empty;

            switch (e.PlatformKeyCode)
            {
                case 124: // 7
                    studentId = "7";
                    break;

                case 125: // 8
                    studentId = "8";
                    break;

                case 126: // 1
                    studentId = "1";
                    break;

                case 127: // 2
                    studentId = "2";
                    break;

                case 128: // 3
                    studentId = "3";
                    break;

                case 129: // 4
                    studentId = "4";
                    break;

                case 131: // 5
                    studentId = "5";
                    break;

                case 132: // 6
                    studentId = "6";
                    break;
            }

            // 遙控器模式
            if (Config.CurrentAnswerMode == AnswerMode.RemoteControl)
            {
                // The key's digit is sent as the answer of student "1", so the tile marked
                // answered below is always student 1.
                var webService = new TeachingCloud_single();
                webService.UploadStudentAnswer(GlobalSetting.CurrentExamId, "1", studentId);
                // 模擬 1號 學生回答
                foreach (UIElement element in wpStudentList.Children)
                {
                    AnswerUser user = element as AnswerUser;
                    if (user != null && user.UserId == "1")
                    {
                        user.Answered = true;
                        user.Refresh();
                    }
                }

                // Only student 1 answers in this mode, so the label shows 1 answered and total
                // minus 1 not answered.
                lbAnswerInfo.Content = string.Format("應答人數：{0}  已作答：{1}  未作答人數：{2}",
                    wpStudentList.Children.Count, 1, wpStudentList.Children.Count - 1);
            }
        }

        /// <summary>
        /// 按關閉按鈕的時候，隱藏控制項
        /// </summary>
        /// <param name="sender">觸發者</param>
        /// <param name="mouseButtonEventArgs">事件參數</param>
        private void BtnCloseOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // Besides detaching the panel and stopping the timer, closing shows the iPad tool
            // panels again that Show collapsed.
            Hide();

            PlayFunction.CalvaVo.iPadToolsPanel.Visibility = Visibility.Visible;
            if (Config.rightSideiPadToolBar)
            {
                PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 當轉場的時候，這個是動態調整寬度的
        /// </summary>
        /// <param name="sender">觸發者</param>
        /// <param name="eventArgs">事件參數</param>
        private void OnLayoutUpdated(object sender, EventArgs eventArgs)
        {
            // The control is only resized when its parent is a Canvas; in any other parent just
            // the alignment and viewer choice below apply.
            Canvas canvasContainer = Parent as Canvas;
            if (canvasContainer != null)
            {
                Width = canvasContainer.ActualWidth;
                Height = canvasContainer.ActualHeight;
                LayoutRoot.Width = canvasContainer.ActualWidth;
                LayoutRoot.Height = canvasContainer.ActualHeight;
                gridInfo.Width = Width = canvasContainer.ActualWidth;
                Height = canvasContainer.ActualHeight;
                gridStudentList.Width = wpStudentList.MaxWidth = canvasContainer.ActualWidth;
                // Pins gridContent to the bottom edge: with a 768 px canvas and a 300 px
                // gridContent, its top is set to 468.
                Canvas.SetTop(gridContent, canvasContainer.ActualHeight - gridContent.Height);
            }

            HorizontalAlignment = HorizontalAlignment.Center;
            // A question-bank quiz is shown through QuestionViewer from XML set by
            // QuestoionElement; otherwise the static image in questionImg is shown, each stretched
            // to LayoutRoot.
            if (IsQuestionBank)
            {
                QuestionViewer.Visibility = Visibility.Visible;
                questionImg.Visibility = Visibility.Collapsed;
                QuestionViewer.Width = LayoutRoot.Width;
                QuestionViewer.Height = LayoutRoot.Height;
            }
            else
            {
                QuestionViewer.Visibility = Visibility.Collapsed;
                questionImg.Visibility = Visibility.Visible;
                questionImg.Width = LayoutRoot.Width;
                questionImg.Height = LayoutRoot.Height;
            }
        }

        /// <summary>
        /// 公佈答案 或是 看答案
        /// </summary>
        /// <param name="sender">觸發者</param>
        /// <param name="mouseButtonEventArgs">事件參數</param>
        private void BtnActionOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // 是否是回答選擇題、是非題，點擊後直接公告答案
            if (GlobalSetting.CurrentQuizType == QuizType.OX ||
                GlobalSetting.CurrentQuizType == QuizType.SingleChoice ||
                GlobalSetting.CurrentQuizType == QuizType.MultipleChoice)
            {
                // Choice and true/false quizzes go straight to the publish-answer window, which
                // shows the same question image, and this panel is then closed.
                PublishQuizAnswer quizAnserPublish = new PublishQuizAnswer()
                {
                    QuizImageSource = questionImg.Source
                };
                quizAnserPublish.Show();

                this.Hide();
            }
            else
            {
                // Open-ended answers can only be viewed for chosen students, so a message is shown
                // when none are selected.
                if (_userList.Count == 0)
                {
                    PopupMessage popupMessage = new PopupMessage();
                    popupMessage.Show(GlobalSetting.GetLocalizationString("AnyStudentNotChosen"));
                    return;
                }

                FourSeparationView fourSeparationViewer = new FourSeparationView();

                string userIdList = string.Empty;
                foreach (string text in _userList)
                {
                    userIdList += text + ";";
                }

                // Selected IDs are joined with semicolons, e.g. 3, 7 and 12 become "3;7;12";
                // SelectedChange allows at most four.
                userIdList = userIdList.TrimEnd(';');
                fourSeparationViewer.UserIdList = userIdList;
                fourSeparationViewer.QuestionImageSource = QuestionImageSource;
                fourSeparationViewer.Show();
            }
        }

        /// <summary>
        /// 收合或是展開選擇學生的控制項
        /// </summary>
        /// <param name="sender">觸發者</param>
        /// <param name="mouseButtonEventArgs">事件參數</param>
        private void ImgOpenCloseOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {

            // A click arriving while the previous slide is still running is dropped rather than
            // starting a competing animation.
            if (storyboard != null && isStoryboardPlaying)
            {
                return;
            }

            storyboard = new Storyboard();
            var duration = new Duration(TimeSpan.FromMilliseconds(300));
            var doubleAnimation = new DoubleAnimation();
            storyboard.Children.Add(doubleAnimation);

            // 當前是關閉的狀態，開啟它
            if (!isOpened)
            {
                // Opening slides gridContent up from the collapsed position, where a 55 px strip
                // stays visible, to its full height above the bottom: with a 768 px canvas and 300
                // px content, from 713 to 468.
                doubleAnimation.From = PlayFunction.CalvaVo.CanvasBase.ActualHeight - 55;
                doubleAnimation.To = PlayFunction.CalvaVo.CanvasBase.ActualHeight - gridContent.Height;
                isOpened = true;
                imgOpenClose.Source = new BitmapImage(new Uri(@"/eBook;component/Images/IRS/AnswerSituation/收合.png", UriKind.Relative));
            }
            else
            {
                doubleAnimation.From = PlayFunction.CalvaVo.CanvasBase.ActualHeight - gridContent.Height;
                doubleAnimation.To = PlayFunction.CalvaVo.CanvasBase.ActualHeight - 55;
                isOpened = false;
                imgOpenClose.Source = new BitmapImage(new Uri(@"/eBook;component/Images/IRS/AnswerSituation/展開.png", UriKind.Relative));
            }

            doubleAnimation.Duration = duration;
            Storyboard.SetTarget(doubleAnimation, gridContent);
            // The animation drives the attached Canvas.Top property of gridContent, so it only
            // moves the panel when gridContent sits in a Canvas.
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("(Canvas.Top)"));
            storyboard.Begin();

            isStoryboardPlaying = true;
            // The Completed handler is attached to the new storyboard on every toggle, clearing
            // the playing flag when the slide ends.
            storyboard.Completed += StoryboardOnCompleted;
        }

        private void StoryboardOnCompleted(object sender, EventArgs eventArgs)
        {
            isStoryboardPlaying = false;
        }

        /// <summary>
        /// 取得學號
        /// </summary>
        /// <param name="sender">觸發者</param>
        /// <param name="eventArgs">事件參數</param>
        private void GetStudentListServiceDidComplete(object sender, EventArgs eventArgs)
        {
            (sender as WebService.WebService).ServiceDidComplete -= GetStudentListServiceDidComplete;
            // An empty reply returns early, so no tiles are added and the polling timer is never
            // created.
            var result = (sender as WebService.WebService).ResultString;
            if (string.IsNullOrEmpty(result))
            {
                return;
            }

            // Tiles are created on the UI dispatcher because this reply is handled outside UI
            // element code.
            PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
            {
                // Each Student element must carry UserName and UserID attributes; .Value is read
                // directly on both.
                var studentList = XElement.Parse(result).Elements("Student");
                foreach (XElement element in studentList)
                {
                    string name = element.Attribute("UserName").Value;
                    var studentInfo = new AnswerUser();
                    studentInfo.UserId = element.Attribute("UserID").Value;
                    studentInfo.UserName = name;
                    // Tile width grows with the name, e.g. a three-character name gives a 90 px
                    // tile.
                    studentInfo.Width = name.Length * 30;
                    studentInfo.Selected = false;
                    studentInfo.Answered = false;
                    studentInfo.IsEnabled = false;
                    studentInfo.SelectedChange += SelectedChange;
                    studentInfo.Margin = new Thickness(3, 3, 3, 3);
                    studentInfo.Refresh();
                    wpStudentList.Children.Add(studentInfo);
                }

                // Arguments are total tiles, answered (total minus this list's size) and not
                // answered; on the first load every tile comes from this list, so answered is 0.
                lbAnswerInfo.Content = string.Format(GlobalSetting.GetLocalizationString("AnswerInfo"),
                        wpStudentList.Children.Count, wpStudentList.Children.Count - studentList.Count(), studentList.Count());

                timer = new DispatcherTimer();
                // Polls the not-answered list every two seconds; Show restarts and Hide stops this
                // timer.
                timer.Interval = new TimeSpan(0, 0, 2);
                timer.Tick += RefreshAnswerSituationTick;
                timer.Start();
            });
        }

        /// <summary>
        /// Null until the class list has loaded, so Show and Hide check it before use.
        /// </summary>
        protected DispatcherTimer timer;

        private void RefreshAnswerSituationTick(object sender, EventArgs e)
        {
            // 取得新增的未作答學號
            qaService.GetStudentNoAnswerList();
            // Subscribes on each tick; GetStudentNoAnswerListComplete unsubscribes itself, so each
            // subscription serves one reply.
            qaService.Service.ServiceDidComplete += GetStudentNoAnswerListComplete;
        }

        private List<string> _userList;

        /// <summary>
        /// Mirrors a tile's selection into _userList and undoes any selection beyond four students.
        /// </summary>
        private void SelectedChange(object sender, EventArgs eventArgs)
        {
            var answerUser = sender as AnswerUser;
            if (answerUser == null)
            {
                return;
            }

            if (answerUser.Selected)
            {
                _userList.Add(answerUser.UserId);
            }
            else
            {
                _userList.Remove(answerUser.UserId);
            }
            
            // Selecting a fifth student briefly makes the count 5, so that tile is deselected,
            // redrawn and taken back out, leaving the first four.
            if (_userList.Count > 4)
            {
                answerUser.Selected = false;
                answerUser.Refresh();
                _userList.Remove(answerUser.UserId);
                return;
            }
        }

        /// <summary>
        /// Updates every tile from the not-answered IDs returned by the poll and refreshes the
        /// counts label.
        /// </summary>
        private void GetStudentNoAnswerListComplete(object sender, EventArgs eventArgs)
        {
            (sender as WebService.WebService).ServiceDidComplete -= GetStudentNoAnswerListComplete;
            var result = (sender as WebService.WebService).ResultString;

            if (string.IsNullOrEmpty(result))
            {
                return;
            }

            PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
            {
                var studentList = XElement.Parse(result).Elements("Student");
                // Every tile is first assumed answered; tiles can be opened only for short-answer
                // and original-view quizzes, whose answers are viewed per student.
                foreach (var item in wpStudentList.Children)
                {
                    var answerUser = item as AnswerUser;
                    if (answerUser != null)
                    {
                        answerUser.Answered = true;

                        if ((GlobalSetting.CurrentQuizType == QuizType.ShortAnswer) || (GlobalSetting.CurrentQuizType == QuizType.OriginalView))
                        {
                            answerUser.IsEnabled = true;
                        }
                        else
                        {
                            answerUser.IsEnabled = false;
                        }
                    }
                }

                // Each returned ID that matches a tile turns that tile back to unanswered and
                // disabled; IDs with no tile are skipped.
                foreach (var element in studentList)
                {
                    AnswerUser answerUser = new AnswerUser();
                    answerUser.UserId = element.Attribute("UserID").Value;
                    answerUser.Selected = false;
                    answerUser.Refresh();

                    // The lookups cast each child to AnswerUser, so wpStudentList is expected to
                    // hold only AnswerUser tiles.
                    if (wpStudentList.Children.Any(element2 => (element2 as AnswerUser).UserId == answerUser.UserId))
                    {
                        answerUser = wpStudentList.Children.First(element3 => (element3 as AnswerUser).UserId == answerUser.UserId) as AnswerUser;
                        answerUser.Answered = false;
                        answerUser.IsEnabled = false;
                    }
                }

                // Tiles are redrawn only after both passes, so each shows its final state once.
                foreach (var item in wpStudentList.Children)
                {
                    if (item is AnswerUser)
                    {
                        var answer = item as AnswerUser;
                        answer.Refresh();
                    }
                }

                // With 30 tiles and 12 IDs returned, the label reads 30 total, 18 answered, 12 not
                // answered.
                lbAnswerInfo.Content = string.Format(GlobalSetting.GetLocalizationString("AnswerInfo"),
                        wpStudentList.Children.Count, wpStudentList.Children.Count - studentList.Count(), studentList.Count());
            });
        }

        public void Show()
        {
            // Adding the control to CanvasBase triggers layout, where OnLayoutUpdated sizes it to
            // the canvas.
            PlayFunction.CalvaVo.CanvasBase.Children.Add(this);
            if (timer != null)
            {
                timer.Start();
            }
            // Reopens the panel at the expanded position, with gridContent's bottom aligned to the
            // canvas bottom.
            Canvas.SetTop(gridContent, PlayFunction.CalvaVo.CanvasBase.ActualHeight - gridContent.Height);
            PlayFunction.CalvaVo.iPadToolsPanel.Visibility = Visibility.Collapsed;
            if (Config.rightSideiPadToolBar)
            {
                PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = Visibility.Collapsed;
            }

            if (PlayFunction.CalvaVo.PopupToolBar != null)
            {
                PlayFunction.CalvaVo.PopupToolBar.Visibility = Visibility.Collapsed;
            }
            // Focus is needed for OnKeyUp to receive number keys.
            Focus();
        }

        public void Hide()
        {
            if (timer != null)
            {
                timer.Stop();
            }

            QuestionViewer tmp = new QuestionViewer();
            if (PlayFunction.CalvaVo.CanvasBase.Children.Contains(tmp))
            {
                tmp.Remove(PlayFunction.CalvaVo.CanvasBase);
            }
            // Detaching from CanvasBase removes the panel; the same instance can be shown again by
            // Show.
            PlayFunction.CalvaVo.CanvasBase.Children.Remove(this);
        }

        /// <summary>
        /// Chooses in OnLayoutUpdated whether QuestionViewer or questionImg displays the question.
        /// </summary>
        public bool IsQuestionBank
        {
            get;
            set;
        }

        /// <summary>
        /// Also passed on to the four-student view and, as questionImg.Source, to the
        /// publish-answer window.
        /// </summary>
        public ImageSource QuestionImageSource
        {
            get
            {
                return questionImg.Source;
            }

            set
            {
                questionImg.Source = value;
            }
        }

        /// <summary>
        /// Write-only; the XML goes straight to QuestionViewer for question-bank quizzes.
        /// </summary>
        public XElement QuestoionElement
        {
            set
            {
                QuestionViewer.QuestionElement = value;
            }
        }
    }
}
