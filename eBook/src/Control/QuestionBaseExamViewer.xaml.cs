/*
 * Lets a user pick a question from a question bank and publish it. LoadExamList asks QAService for
 * the exam list, and its completion handler parses the XML into examListDoc and fills a lazily
 * created exam selector. Confirming an exam calls SetExam, which fills a question selector, and
 * confirming a question calls SetQuestion, which shows its text and records SelectedQuestion.
 * Send_Click uploads that question's ID. When the server returns "1", the control removes itself,
 * opens an AnswerSituationViewer and sends the quiz command. Selector indices are matched to XML
 * elements by position, so list order must follow document order.
 */
using System;
using System.Json;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Xml.Serialization;
using eBook.Control;
using eBook.Model;
using eBook.Utility;
using static eBook.Utility.Enums;
using eBook.WebService;

namespace eBook.Control
{
    /// <summary>
    /// 题库查看
    /// 根据类型需求进行样式改造
    /// </summary>
    public partial class QuestionBaseExamViewer : UserControl
    {
        /// <summary>
        /// When true, hides the rule grid and the title label and collapses the title row to zero
        /// height; when false, shows both and sets the row to 44.
        /// </summary>
        public bool IsShortAnswer
        {
            get { return _isShortAnswer; }
            set
            {
                _isShortAnswer = value;
                if (IsShortAnswer)
                {
                    HrGrid.Visibility = QuestionTitleLabel.Visibility = Visibility.Collapsed;
                    TitleRowDefinition.Height = new GridLength(0);
                }
                else
                {
                    HrGrid.Visibility = QuestionTitleLabel.Visibility = Visibility.Visible; ;
                    TitleRowDefinition.Height = new GridLength(44);
                }
            }
        }
        /// <summary>
        /// Parsed exam-list response; the nth "Exam" element matches item n of examListSelector.
        /// </summary>
        XDocument examListDoc;
        /// <summary>
        /// Created on first show and then reused, being hidden or shown through Visibility.
        /// </summary>
        ListSelector examListSelector;
        ListSelector questionListSelector;
        /// <summary>
        /// Guards the parent SizeChanged subscription so it is added only once, although
        /// LayoutUpdated fires many times.
        /// </summary>
        bool sizeEventAdded;
        /// <summary>
        /// Holds the exam whose "Question" elements back the question selector's indices; it can be
        /// null after SetExam(null).
        /// </summary>
        XElement SelectedExam;
        /// <summary>
        /// Set only when a question with a QuestionID is displayed; Send_Click refuses to publish
        /// while it is null.
        /// </summary>
        XElement SelectedQuestion;
        AnswerSelector answerSelector;
        private bool _isShortAnswer;
        static Action my;

        public QuestionBaseExamViewer()
        {
            InitializeComponent();
            // Resizing cannot be hooked here because Parent is still null; the layout handler
            // waits for it.
            LayoutUpdated += QuestionBaseExamViewerLayoutUpdated;
        }

        /// <summary>
        /// Show
        /// </summary>
        public void Show()
        {
            // Takes the current size of the canvas content grid, then spans three rows of the root
            // layout so it covers the view.
            Width = PlayFunction.CalvaVo.ConatinerOfContentGrid.RenderSize.Width;
            Height = PlayFunction.CalvaVo.ConatinerOfContentGrid.RenderSize.Height;

            Grid.SetRowSpan(this, 3);
            PlayFunction.CalvaVo.LayoutRoot.Children.Add(this);

            // Button captions are localized on each Show.
            Cancel.Content = GlobalSetting.GetLocalizationString("Cancel");
            ReSelect.Content = GlobalSetting.GetLocalizationString("ReSelect");
            Send.Content = GlobalSetting.GetLocalizationString("Send");
        }

        /// <summary>
        /// 加载试卷
        /// </summary>
        public void LoadExamList()
        {
            var service = new QAService();
            // The handler is attached before the request is started, so the completion event is
            // not missed.
            service.Service.ServiceDidComplete += GetExamListServiceDidComplete;
            service.GetExamList();
        }

        /// <summary>
        /// GetExamListServiceDidComplete
        /// </summary>
        void GetExamListServiceDidComplete(object sender, EventArgs eventArgs)
        {
            (sender as WebService.WebService).ServiceDidComplete -= ServiceDidComplete;
            var result = (sender as WebService.WebService).ResultString;
            // A null or empty response does nothing, with no message and no list.
            if (!string.IsNullOrEmpty(result))
            {
                examListDoc = XDocument.Parse(result);
                // UI work is queued on the control's Dispatcher so it runs on the UI thread.
                Dispatcher.BeginInvoke(() =>
                    {
                        try
                        {
                            // With at least one Exam, the selector is filled. With none, the exam
                            // and question display are reset and a "NoQuestions" message is shown.
                            if (examListDoc.Root.Element("Exam") != null)
                            {
                                ShowExamListSelector();
                                // Cleared first so that a repeated load does not append duplicate
                                // items.
                                examListSelector.ListBox.Items.Clear();

                                examListSelector.Title = GlobalSetting.GetLocalizationString("HistoryQuestionBank");
                                if (examListDoc.Root.Elements("Exam") != null)
                                    foreach (var exam in examListDoc.Root.Elements("Exam"))
                                    {
                                        var li = new ListBoxItem();
                                        // An Exam without an ExamName attribute throws here; the
                                        // catch below logs it and leaves the list partly filled.
                                        li.Content = new TextBlock
                                            {
                                                Text = exam.Attribute("ExamName").Value,
                                                TextWrapping = TextWrapping.Wrap,
                                                FontSize = 20
                                            };

                                        examListSelector.ListBox.Items.Add(li);
                                    }
                            }
                            else
                            {
                                SetExam(null);
                                var message = new PopupMessage();
                                message.Show(GlobalSetting.GetLocalizationString("NoQuestions"));
                            }
                        }
                        catch (Exception ex)
                        {
                            // The message and stack trace are logged, and the exception goes no
                            // further.
                            Utilities.Log(ex.Message + ex.StackTrace);
                        }
                    });
            }
        }

        /// <summary>
        /// 显示试卷列表选择器
        /// </summary>
        void ShowExamListSelector()
        {
            // The confirm handler is wired only when the selector is created, so showing it again
            // does not add a second handler.
            if (examListSelector == null)
            {
                examListSelector = new ListSelector();
                examListSelector.confirmButton.Click += ExamListConfirmButtonOnClick;
                examListSelector.HorizontalAlignment = HorizontalAlignment.Center;
                examListSelector.VerticalAlignment = VerticalAlignment.Center;
                examListSelector.Width = 600;
                examListSelector.Height = 450;

                Grid.SetRow(examListSelector, 1);
                Grid.SetColumn(examListSelector, 1);

                LayoutRoot.Children.Add(examListSelector);
            }
            else
            {
                examListSelector.Visibility = Visibility.Visible;
            }
        }

        void ExamListConfirmButtonOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // Confirming with nothing selected is ignored.
            if (examListSelector.ListBox.SelectedIndex == -1)
            {
                return;
            }
            // Picks by position: selecting the third item (index 2) takes the third Exam element
            // in the document.
            var examElement =
                examListDoc.Root.Elements("Exam").ElementAt(examListSelector.ListBox.SelectedIndex);
            ShowQustionListSelector();
            SetExam(examElement);
        }

        /// <summary>
        /// Follows the same path as the confirm handler, but on selection change.
        /// </summary>
        void ExamListOnSelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
        {
            if (examListSelector.ListBox.SelectedIndex == -1)
            {
                return;
            }
            var examElement =
                examListDoc.Root.Elements("Exam").ElementAt(examListSelector.ListBox.SelectedIndex);
            ShowQustionListSelector();
            SetExam(examElement);
        }

        /// <summary>
        /// Stores the exam even when it is null. A non-null exam fills the question selector,
        /// titled by its ExamName, with one wrapped item per Question in document order.
        /// </summary>
        void SetExam(XElement examElement)
        {
            SelectedExam = examElement;
            if (examElement != null)
            {
                ShowQustionListSelector();
                // Cleared so that questions from the previous exam do not remain.
                questionListSelector.ListBox.Items.Clear();
                questionListSelector.Title = examElement.Attribute("ExamName").Value;
                if (examElement.Elements("Question") != null)
                    foreach (var question in examElement.Elements("Question"))
                    {
                        var li = new ListBoxItem();
                        li.Content = new TextBlock
                        {
                            Text = question.Attribute("QuestionName").Value,
                            TextWrapping = TextWrapping.Wrap,
                            FontSize = 20
                        };

                        questionListSelector.ListBox.Items.Add(li);
                    }
            }
            else
            {
                // The title label says there are no questions, and the question text is cleared.
                SetQuestion(null);
                var message = new PopupMessage();
                message.Show(GlobalSetting.GetLocalizationString("NoQuestions"));
            }


        }

        /// <summary>
        /// 设置问题
        /// </summary>
        /// <param name="QuestionElement"></param>
        public void SetQuestion(XElement QuestionElement)
        {
            // Cleared first, so both rejection paths leave the text empty. On those paths
            // SelectedQuestion is not changed, and any earlier choice stays selected for Send.
            QuestionTextBlock.Text = string.Empty;
            if (QuestionElement == null)
            {
                QuestionTitleLabel.Content = GlobalSetting.GetLocalizationString("NoQuestions");
            }
            else if (null == QuestionElement.Attribute("QuestionID"))
            {
                QuestionTitleLabel.Content = GlobalSetting.GetLocalizationString("NoQuestions");
            }
            else
            {
                SelectedQuestion = QuestionElement;
                // With no exam or no ExamSummary attribute, an empty string is put into the
                // "QuestionTitle" template.
                var examSummary = SelectedExam != null && SelectedExam.Attribute("ExamSummary") != null
                                      ? SelectedExam.Attribute("ExamSummary").Value
                                      : "";
                QuestionTitleLabel.Content = String.Format(GlobalSetting.GetLocalizationString("QuestionTitle"), examSummary);

                // A question without a QuestionName attribute throws here, even though it has a
                // QuestionID.
                QuestionTextBlock.Text = string.Format(GlobalSetting.GetLocalizationString("QuestionName"), QuestionElement.Attribute("QuestionName").Value);
                var i = 0;
                // Answers are numbered from 1, tab-indented and followed by a blank line; two
                // answers "A" and "B" append "\t1. A\n\n\t2. B\n\n".
                foreach (var answer in QuestionElement.Elements("Answer"))
                {
                    i++;
                    QuestionTextBlock.Text += "\t" + i + ". " +
                                              answer.Attribute("AnswerName").Value +
                                              "\n\n";
                }

            }
        }

        /// <summary>
        /// 显示问题列表选择器
        /// </summary>
        void ShowQustionListSelector()
        {
            // Created lazily like the exam selector, and reused by setting Visibility on later
            // calls.
            if (questionListSelector == null)
            {
                questionListSelector = new ListSelector();
                questionListSelector.confirmButton.Click +=
                    QuestionListSelectorConfirmButtonOnClick;
                questionListSelector.HorizontalAlignment = HorizontalAlignment.Center;
                questionListSelector.VerticalAlignment = VerticalAlignment.Center;
                questionListSelector.Width = 600;
                questionListSelector.Height = 450;

                Grid.SetRow(questionListSelector, 1);
                Grid.SetColumn(questionListSelector, 1);

                LayoutRoot.Children.Add(questionListSelector);
            }
            else
            {
                questionListSelector.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// QuestionList selection confirmed
        /// </summary>
        void QuestionListSelectorConfirmButtonOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // The index is mapped to the nth Question of SelectedExam, so the list must have been
            // filled from that same exam.
            if (questionListSelector.ListBox.SelectedIndex == -1)
            {
                return;
            }
            var QuestionElement =
                SelectedExam.Elements("Question").ElementAt(questionListSelector.ListBox.SelectedIndex);
            SetQuestion(QuestionElement);
        }

        /// <summary>
        /// For QuestionList selection
        /// </summary>
        void QuestionListSelectorListOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same lookup as the confirm handler, run on selection change.
            if (questionListSelector.ListBox.SelectedIndex == -1)
            {
                return;
            }
            var QuestionElement =
                SelectedExam.Elements("Question").ElementAt(questionListSelector.ListBox.SelectedIndex);
            SetQuestion(QuestionElement);
        }

        /// <summary>
        /// to resize with the parent panel
        /// </summary>
        void QuestionBaseExamViewerLayoutUpdated(object sender, EventArgs e)
        {
            // Parent is set once Show adds the control to the root layout; the first layout pass
            // after that subscribes to the parent's resizing.
            if (Parent != null)
            {
                if (sizeEventAdded == false)
                {
                    sizeEventAdded = true;
                    (Parent as Panel).SizeChanged += OnSizeChanged;
                }
            }
        }

        /// <summary>
        /// OnSizeChanged
        /// </summary>
        void OnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            // Tracks the parent panel's new size exactly.
            Width = sizeChangedEventArgs.NewSize.Width;
            Height = sizeChangedEventArgs.NewSize.Height;
        }

        /// <summary>
        /// 发布题目
        /// </summary>
        private void Send_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is sent until a question has been displayed through SetQuestion.
            if (SelectedQuestion == null)
            {
                var message = new PopupMessage();
                message.Show(GlobalSetting.GetLocalizationString("NotChosenQuestion"));
                return;
            }

            var questionSnapShot = PlayFunction.SnapShot(ExamView);//create exam snapshot

            // QATypeID is parsed case-insensitively into QuizType; a value that is not a member
            // name makes Enum.Parse throw before any upload.
            var questionType = SelectedQuestion.Attribute("QATypeID").Value;

            GlobalSetting.CurrentQuizType = (QuizType)Enum.Parse(typeof(QuizType), questionType, true);

            var examService = new QAService();
            examService.Service.ServiceDidComplete += UploadQuestionServiceDidComplete;

            int questiondID = 0;
            // A QuestionID that is not an integer leaves 0, and 0 is sent.
            int.TryParse(SelectedQuestion.Attribute("QuestionID").Value, out questiondID);
            examService.UploadTeacherQuestion(null, questiondID);//save exam to webserver

            // Recorded as soon as the request starts, before the server has answered.
            GlobalSetting.CurrentQuestion = SelectedQuestion;
        }

        /// <summary>
        /// Question service did complete
        /// </summary>
        void UploadQuestionServiceDidComplete(object sender, EventArgs eventArgs)
        {
            (sender as WebService.WebService).ServiceDidComplete -= UploadQuestionServiceDidComplete;
            var result = (sender as WebService.WebService).ResultString;
            // Only the exact string "1" counts as success.
            if (result != null && result == "1")
            {
                Dispatcher.BeginInvoke(() =>
                    {
                        var message = new PopupMessage();
                        message.Show(GlobalSetting.GetLocalizationString("QuestionHasBeenSent"));
                        // On success the viewer leaves the layout, the answer-situation view
                        // opens, and the quiz command goes out with the type stored in Send_Click.
                        PlayFunction.CalvaVo.LayoutRoot.Children.Remove(this);
                        ShowAnswerSelector();
                        QuizType quizType = GlobalSetting.CurrentQuizType;
                        Communication comm = new Communication(PlayFunction.CalvaVo);

                        comm.CommandSendQuiz(quizType);

                    });
            }
            else
            {
                Dispatcher.BeginInvoke(() =>
                {
                    var message = new PopupMessage();
                    message.Show(GlobalSetting.GetLocalizationString("SendQuestionFail"));
                    // On failure the control stays open and the current exam id is reset to "-1".
                    GlobalSetting.CurrentExamId = "-1";
                });
            }
        }

        /// <summary>
        /// 显示答案选择器
        /// </summary>
        void ShowAnswerSelector()
        {
            // The viewer gets the question that was just published.
            AnswerSituationViewer aSituationViewer = new AnswerSituationViewer();
            aSituationViewer.QuestoionElement = SelectedQuestion;
            aSituationViewer.Show();
        }

        /// <summary>
        /// answerSelector AnswerSelected
        /// </summary>
        void AnswerSelected(object sender, EventArgs eventArgs)
        {
            // Uploads the chosen answer string; the result is handled by ServiceDidComplete.
            var uploadCorrectAnswerService = new QAService();
            uploadCorrectAnswerService.Service.ServiceDidComplete += ServiceDidComplete;
            uploadCorrectAnswerService.UploadCorrectAnswer(answerSelector.AnswerString);
        }
        /// <summary>
        /// Answer service did complete
        /// </summary>
        void ServiceDidComplete(object sender, EventArgs eventArgs)
        {
            (sender as WebService.WebService).ServiceDidComplete -= ServiceDidComplete;
            var result = (sender as WebService.WebService).ResultString;
            if (result != null && result == "1")
            {
                // On success the answer handler is detached, the selector and this control are
                // removed, and a confirmation is shown; any other result does nothing.
                answerSelector.AnswerSelected -= AnswerSelected;
                Dispatcher.BeginInvoke(() =>
                    {
                        PlayFunction.CalvaVo.LayoutRoot.Children.Remove(answerSelector);
                        PlayFunction.CalvaVo.LayoutRoot.Children.Remove(this);
                        var message = new PopupMessage();
                        message.Show(GlobalSetting.GetLocalizationString("HaveBeenPublishedAnswers"));
                    });
            }
        }

        /// <summary>
        /// 取消，移除
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Only removes the control from the layout; the loaded exams and the selection are
            // kept.
            PlayFunction.CalvaVo.LayoutRoot.Children.Remove(this);
        }

        /// <summary>
        /// 重选，弹试卷列表
        /// </summary>
        private void ReSelect_Click(object sender, RoutedEventArgs e)
        {
            // Shows the exam selector again only if a loaded list holds an Exam; otherwise it
            // shows a "NoQuestions" message.
            if (examListDoc != null && examListDoc.Root.Element("Exam") != null)
            {
                ShowExamListSelector();
            }
            else
            {
                var message = new PopupMessage();
                message.Show(GlobalSetting.GetLocalizationString("NoQuestions"));
            }
        }
    }
}
