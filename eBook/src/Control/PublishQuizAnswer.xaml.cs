/*
 * Overlay on the book canvas where the presenter marks the correct answer for the current quiz and
 * publishes it. Show attaches it to the canvas and builds option tiles for the quiz type. Clicking
 * a tile updates selectedOptions. Confirm sends those options as comma-joined numbers, through
 * QAService in Normal mode or TeachingCloud_single in RemoteControl mode. Each service callback
 * unsubscribes itself and then marshals UI work through the canvas Dispatcher. In Normal mode, a
 * successful upload can also write learning records and fetch the students who gave no answer, so
 * that a no-answer record is sent for each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using eBook.Model;
using eBook.Model.IRS;
using eBook.Resources;
using eBook.Utility;
using static eBook.Utility.Enums;
using eBook.WebService;
using SilverlightLearningRecord;
using static SilverlightLearningRecord.Utility.Enums;
using QuizType = eBook.Utility.Enums.QuizType;

namespace eBook.Control
{
    public partial class PublishQuizAnswer : UserControl
    {
        /// <summary>
        /// Reads and writes imgQuiz.Source directly, so setting it replaces the displayed quiz
        /// image.
        /// </summary>
        public ImageSource QuizImageSource
        {
            get { return imgQuiz.Source; }
            set { imgQuiz.Source = value; }
        }

        /// <summary>
        /// Tile order for choice quizzes, A to F; list position decides the grid column in
        /// SetAnswerOptions.
        /// </summary>
        private List<AnswerOption> choiceOptions = new List<AnswerOption>();
        private List<AnswerOption> oxOptions = new List<AnswerOption>();
        /// <summary>
        /// Answers currently marked. For multiple choice they stay in click order, and that order
        /// carries into the uploaded answer string.
        /// </summary>
        private List<AnswerOption> selectedOptions = new List<AnswerOption>();
        /// <summary>
        /// Kept as a field because the upload callback reads it later to build the learning record.
        /// </summary>
        private string answerString = string.Empty;

        public PublishQuizAnswer()
        {
            InitializeComponent();
            choiceOptions.Add(AnswerOption.A);
            choiceOptions.Add(AnswerOption.B);
            choiceOptions.Add(AnswerOption.C);
            choiceOptions.Add(AnswerOption.D);
            choiceOptions.Add(AnswerOption.E);
            choiceOptions.Add(AnswerOption.F);

            oxOptions.Add(AnswerOption.O);
            oxOptions.Add(AnswerOption.X);

            // Publishing is triggered on mouse-up of the confirm element.
            btnConfirm.MouseLeftButtonUp += BtnConfirmOnClick;
            lbConfirm.Content = GlobalSetting.GetLocalizationString("OK");
        }

        /// <summary>
        /// Adds the overlay to CanvasBase and sizes it to the canvas's current ActualWidth and
        /// ActualHeight. Later resizes of the canvas are not tracked.
        /// </summary>
        public void Show()
        {
            PlayFunction.CalvaVo.CanvasBase.Children.Add(this);

            Width = PlayFunction.CalvaVo.CanvasBase.ActualWidth;
            Height = PlayFunction.CalvaVo.CanvasBase.ActualHeight;

            // OX tiles span three columns each and choice tiles one. ShortAnswer and OriginalView
            // add no tiles.
            switch (GlobalSetting.CurrentQuizType)
            {
                case QuizType.OX:
                    SetAnswerOptions(oxOptions, 3);
                    break;
                case QuizType.SingleChoice:
                case QuizType.MultipleChoice:
                    SetAnswerOptions(choiceOptions, 1);
                    break;
            }
            
            // The iPad tool panels are hidden while the overlay is up; Hide and ShowQuizResult
            // make them visible again.
            PlayFunction.CalvaVo.iPadToolsPanel.Visibility = Visibility.Collapsed;
            if (Config.rightSideiPadToolBar)
            {
                PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = Visibility.Collapsed;
            }
            //顯示題目內容
            if (GlobalSetting.CurrentQuestion == null)
            {
                QuestionViewer.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Hands the current question element to the viewer so its content is shown above
                // the options.
                QuestionViewer.QuestionElement = GlobalSetting.CurrentQuestion;
                QuestionViewer.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Undoes Show: it removes the overlay and restores the tool panels. It does not clear the
        /// tiles or selectedOptions.
        /// </summary>
        public void Hide()
        {
            PlayFunction.CalvaVo.CanvasBase.Children.Remove(this);
            PlayFunction.CalvaVo.iPadToolsPanel.Visibility = Visibility.Visible;
            if (Config.rightSideiPadToolBar)
            {
                PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Appends one AnsOption per entry to gridAnsweOptions, placed side by side. Tile i starts
        /// at column i * colSpan and spans colSpan columns. Example: OX with colSpan 3 puts O at
        /// columns 0–2 and X at columns 3–5; choices with colSpan 1 put A to F at columns 0 to 5.
        /// </summary>
        private void SetAnswerOptions(List<AnswerOption> options, int colSpan)
        {
            for (int i = 0; i < options.Count; i++)
            {
                var ansOption = new AnsOption();
                ansOption.Answer = options[i];
                ansOption.SetValue(Grid.ColumnSpanProperty, colSpan);
                // For i = 0 the general formula also gives column 0, so both branches agree.
                if (i == 0)
                {
                    ansOption.SetValue(Grid.ColumnProperty, 0);
                }
                else
                {
                    ansOption.SetValue(Grid.ColumnProperty, i * colSpan);
                }
                ansOption.MouseLeftButtonDown += AnsOptionOnMouseLeftButtonDown;
                gridAnsweOptions.Children.Add(ansOption);
            }
        }

        /// <summary>
        /// Handles a click on one tile. OX and single-choice quizzes allow exactly one marked
        /// answer, while multiple choice toggles the clicked tile.
        /// </summary>
        private void AnsOptionOnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            var answOption = sender as AnsOption;
            switch (GlobalSetting.CurrentQuizType)
            {
                case QuizType.OX:
                case QuizType.SingleChoice:
                    // Every tile is unmarked and redrawn first, so the previously chosen one is
                    // cleared visually.
                    foreach (var item in gridAnsweOptions.Children)
                    {
                        if (item is AnsOption)
                        {
                            var ansOpt = item as AnsOption;
                            ansOpt.Selected = false;
                            ansOpt.RefreshOption();
                        }
                    }

                    answOption = sender as AnsOption;
                    if (answOption != null)
                    {
                        answOption.Selected = true;
                        answOption.RefreshOption();

                        // The list is replaced rather than appended, so it holds only the latest
                        // choice.
                        selectedOptions.Clear();
                        selectedOptions.Add(answOption.Answer);
                    }
                    break;
                case QuizType.MultipleChoice:
                    answOption = sender as AnsOption;
                    if (answOption != null)
                    {
                        // Toggle: an unmarked answer is added, a marked one removed. Example:
                        // clicking A, C, then A again leaves [C].
                        if (!selectedOptions.Contains(answOption.Answer))
                        {
                            answOption.Selected = true;
                            selectedOptions.Add(answOption.Answer);
                        }
                        else
                        {
                            answOption.Selected = false;
                            selectedOptions.Remove(answOption.Answer);
                        }

                        answOption.RefreshOption();
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads a semicolon-separated reply and parses it only when the first field is "-1". The
        /// second field names the quiz type and the third is an image URL, which is loaded into
        /// imgQuiz.
        /// </summary>
        private void GetQuestionImageQATypeServiceDidComplete(object sender, EventArgs e)
        {
            (sender as WebService.WebService).ServiceDidComplete -= GetQuestionImageQATypeServiceDidComplete;
            string result = (sender as WebService.WebService).ResultString;
            if (!string.IsNullOrEmpty(result))
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    if (result != null)
                    {
                        var s = result.Split(';');
                        string index = s[0];
                        if (index == "-1")
                        {
                            // Enum.Parse with ignoreCase true accepts names in any letter case,
                            // such as "ox" for OX, and throws on a name that matches no member.
                            var v = (QuizType) Enum.Parse(typeof (QuizType), s[1], true);
                            GlobalSetting.CurrentQuizType = v;
                            string filepath = s[2];
                            string url = filepath;
                            BitmapImage myImage = new BitmapImage();
                            Utilities.LoadImageFromUrl(myImage, url);
                            imgQuiz.Source = myImage;
                            // The image width is set to the canvas's rendered width.
                            imgQuiz.Width = PlayFunction.CalvaVo.CanvasBase.RenderSize.Width;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Turns selectedOptions into the answer string and uploads it by answer mode. No upload is
        /// made in any other mode.
        /// </summary>
        private void BtnConfirmOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            answerString = string.Empty;
            for (int i = 0; i < selectedOptions.Count; i++)
            {
                // The "d" format writes each option's underlying integer rather than its name.
                // With two selections this gives "n1,n2," before trimming.
                answerString += string.Format("{0},", selectedOptions[i].ToString("d"));
            }
            // Removes only the trailing separator. With nothing selected the string stays empty
            // and is still uploaded.
            answerString = answerString.TrimEnd(',');
            var qaService = new QAService();
            if (Config.CurrentAnswerMode == AnswerMode.Normal)
            {
                qaService.Service.ServiceDidComplete += UploadCorrectAnswerServiceDidComplete;
                qaService.UploadCorrectAnswer(answerString);
            }
            else if (Config.CurrentAnswerMode == AnswerMode.RemoteControl)
            {
                var ws = new TeachingCloud_single();
                ws.Service.ServiceDidComplete += UploadCorrectAnswerComplete;
                ws.UploadCorrectAnswer(GlobalSetting.CurrentExamId, answerString);
            }
        }

        /// <summary>
        /// Completion of a Normal-mode upload; only the exact reply "1" counts as success.
        /// </summary>
        private void UploadCorrectAnswerServiceDidComplete(object sender, EventArgs eventArgs)
        {
            (sender as WebService.WebService).ServiceDidComplete -= UploadCorrectAnswerServiceDidComplete;
            var result = (sender as WebService.WebService).ResultString;
            if (result != null && result == "1")
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    var popupMsg = new PopupMessage();
                    popupMsg.Show(Localization.PublishCorrectAnswerSuccess);
                    // The confirm handler is detached so the same overlay cannot publish again
                    // after a success.
                    btnConfirm.MouseLeftButtonUp -= BtnConfirmOnClick;
                    PlayFunction.CalvaVo.CanvasBase.Children.Remove(this);
                    ShowQuizResult();
                    // The external learning record needs an interaction type and option labels
                    // matching the quiz type. Short-answer and open types get no option labels.
                    if (Config.IsRecordByExternal)
                    {
                        InteractionType type = InteractionType.LongFillIn;
                        var answerOption = new List<string>();
                        switch (GlobalSetting.CurrentQuizType)
                        {
                            case QuizType.OX:
                                type = InteractionType.TrueOrFalse;
                                answerOption.Add("True");
                                answerOption.Add("False");
                                break;
                            case QuizType.SingleChoice:
                                type = InteractionType.Choice;
                                answerOption.Add("1.A"); answerOption.Add("2.B"); answerOption.Add("3.C"); answerOption.Add("4.D"); answerOption.Add("5.E"); answerOption.Add("6.F");
                                break;
                            case QuizType.MultipleChoice:
                                type = InteractionType.Choice;
                                answerOption.Add("1.A"); answerOption.Add("2.B"); answerOption.Add("3.C"); answerOption.Add("4.D"); answerOption.Add("5.E"); answerOption.Add("6.F");
                                break;
                            case QuizType.ShortAnswer:
                                type = InteractionType.FillIn;
                                break;
                            case QuizType.OriginalView:
                                type = InteractionType.LongFillIn;
                                break;
                        }
                        PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                        {
                            // The slice index is shifted by one, so the first slice is recorded as
                            // 1. The answer string is split back into a list. An empty answer
                            // yields a single empty entry.
                            LearningRecoder.Instance.PublishQuestionCorrectAnswer(type,
                                                                          GlobalSetting.CurrentExamId,
                                                                          GlobalSetting.CurrentQuestionUrl,
                                                                          PlayFunction.CalvaVo.CurrentProjectSliceIndex + 1,
                                                                          answerOption,
                                                                          answerString.Split(',').ToList());
                        });
                    }
                    // After publishing, the students who have not answered are requested;
                    // GetStudentNoAnswerListComplete records each of them.
                    var qaService = new QAService();
                    qaService.Service.ServiceDidComplete += GetStudentNoAnswerListComplete;
                    qaService.GetStudentNoAnswerList();
                });
            }
            else
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    var popupMsg = new PopupMessage();
                    popupMsg.Show(Localization.SendAnswerFail);
                    Utilities.Log(Localization.SendAnswerFail + result);
                });
            }
        }

        /// <summary>
        /// Parses the reply as XML and reads each Student child element's UserID attribute. For
        /// each student it sends one no-answer record with the quiz's interaction type, question
        /// text and option labels. An empty reply skips all records.
        /// </summary>
        private void GetStudentNoAnswerListComplete(object sender, EventArgs e)
        {
            (sender as WebService.WebService).ServiceDidComplete -= GetStudentNoAnswerListComplete;
            var result = (sender as WebService.WebService).ResultString;
            if (!string.IsNullOrEmpty(result))
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    // XElement.Parse throws on malformed XML, and Attribute(...).Value throws if a
                    // Student lacks UserID.
                    var xdoc = System.Xml.Linq.XElement.Parse(result);
                    var element = xdoc.Elements("Student");
                    foreach (var ele in element)
                    {
                        string userId = ele.Attribute("UserID").Value;

                        //learning record
                        InteractionType type = InteractionType.LongFillIn;
                        var answerOption = new List<string>();
                        switch (GlobalSetting.CurrentQuizType)
                        {
                            case QuizType.OX:
                                type = InteractionType.TrueOrFalse;
                                answerOption.Add("True"); answerOption.Add("False");
                                break;
                            case QuizType.SingleChoice:
                                type = InteractionType.Choice;
                                answerOption.Add("1.A"); answerOption.Add("2.B"); answerOption.Add("3.C"); answerOption.Add("4.D"); answerOption.Add("5.E"); answerOption.Add("6.F");
                                break;
                            case QuizType.MultipleChoice:
                                type = InteractionType.Choice;
                                answerOption.Add("1.A"); answerOption.Add("2.B"); answerOption.Add("3.C"); answerOption.Add("4.D"); answerOption.Add("5.E"); answerOption.Add("6.F");
                                break;
                            case QuizType.ShortAnswer:
                                type = InteractionType.FillIn;
                                break;
                            case QuizType.OriginalView:
                                type = InteractionType.LongFillIn;
                                break;
                        }

                        // A question URL, when present, is used as the description. Otherwise the
                        // question's QuestionName is used, and the labels come from its Answer
                        // elements numbered from 1. Example: answers "Yes" and "No" give "1. Yes"
                        // and "2. No".
                        string questionDesc = "";
                        if (!string.IsNullOrEmpty(GlobalSetting.CurrentQuestionUrl))
                        {
                            questionDesc = GlobalSetting.CurrentQuestionUrl;
                        }
                        else
                        {
                            // This branch reads CurrentQuestion, so it needs a question element
                            // whenever the URL is empty.
                            questionDesc = GlobalSetting.CurrentQuestion.Attribute("QuestionName").Value;
                            //選項
                            int opI = 0;
                            answerOption = new List<string>();
                            foreach (var item in GlobalSetting.CurrentQuestion.Elements("Answer"))
                            {
                                opI++;
                                answerOption.Add(string.Format("{0}. {1}", opI, item.Attribute("AnswerName").Value));
                            }
                        }
                        // userId is declared inside the loop, so each queued call sends its own
                        // student's id.
                        PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                        {
                            LearningRecoder.Instance.SendNoAnswerRecord(userId, type,
                                GlobalSetting.CurrentExamId,
                                questionDesc,
                                PlayFunction.CalvaVo.CurrentProjectSliceIndex + 1,
                                answerOption, SilverlightLearningRecord.Utility.Enums.QuizType.Objective);
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Completion of a RemoteControl upload. The JSON reply is a success when ReturnCode is 0.
        /// On success it shows a message, removes the overlay and shows results. Unlike the Normal
        /// path, it neither detaches the confirm handler nor requests the no-answer list.
        /// </summary>
        private void UploadCorrectAnswerComplete(object sender, EventArgs e)
        {
            (sender as WebService.WebService).ServiceDidComplete -= UploadCorrectAnswerComplete;
            var result = (sender as WebService.WebService).ResultString;
            // The reply is deserialized before the null check, so the later check guards only the
            // null result string.
            var retObj = JsonUtility.DeSerialize<WebserviceResult>(result);
            if (result != null && retObj.ReturnCode == 0)
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    var popupMsg = new PopupMessage();
                    popupMsg.Show(Localization.SendAnswerSuccess);
                    PlayFunction.CalvaVo.CanvasBase.Children.Remove(this);
                    ShowQuizResult();
                });
            }
            else
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    var popupMsg = new PopupMessage();
                    popupMsg.Show(Localization.SendAnswerFail);
                });
            }
        }

        /// <summary>
        /// Tells the WPF host to show the exam results and makes the tool panels visible again.
        /// Unlike Hide, it does not remove the overlay itself; both callers remove it first.
        /// </summary>
        private void ShowQuizResult()
        {
            MyScriptableManagedType.CommandToWPF("ShowExamResult", null);
            PlayFunction.CalvaVo.iPadToolsPanel.Visibility = Visibility.Visible;
            if (Config.rightSideiPadToolBar)
            {
                PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = Visibility.Visible;
            }
        }
    }
}
