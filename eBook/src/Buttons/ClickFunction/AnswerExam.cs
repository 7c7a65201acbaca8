/*
 * Runs the answer-a-quiz flow as a chain of QAService calls, each answered by a ServiceDidComplete
 * handler that removes itself and moves its UI work onto the dispatcher. A click first requires a
 * login, then asks whether the user already answered. If the user has not, it fetches the current
 * quiz as "id;type;image". An id of "-1" opens an image quiz and then fetches an exam ID. Any
 * other id loads question-bank XML. Both paths finish by starting a learning-record quiz. The one
 * _qaService instance and the interactionType field carry state from one step to the next.
 */
using eBook.Utility;
using eBook.WebService;
using SilverlightLearningRecord;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using eBook.Control;
using static eBook.Utility.Enums;
using System.Xml.Linq;
using System.Resources;
using eBook.Resources;
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class AnswerExam : ButtonClick
    {
        readonly QAService _qaService = new QAService();

        /// <summary>
        /// Set only while the image-QA result is handled with external recording on; the later
        /// handlers read it, so without recording it keeps its earlier or default value.
        /// </summary>
        private SilverlightLearningRecord.Utility.Enums.InteractionType interactionType;
        
        #region ButtonClick

        public void click()
        {
            // Without a login ID the flow stops at a localized message before any service call is
            // made.
            if (string.IsNullOrEmpty(Config.LoginID))
            {
                ResourceManager resourceManager = Localization.ResourceManager;
                MessageBox.Show(resourceManager.GetString("UseFunctionAfterLogin"));
                return;
            }
            BookUtility.Instance.HideNoteObject();
            _qaService.CheckHasAnswer();
            _qaService.Service.ServiceDidComplete += CheckHasAnswerServiceDidComplete;
        }

        #endregion ButtonClick
        
        /// <summary>
        /// Each handler removes itself first because the same Service object raises
        /// ServiceDidComplete for every later call, and a leftover subscription would run this step
        /// again. A result of "0" goes on to fetch the question, and any other non-empty value
        /// shows a popup instead.
        /// </summary>
        private void CheckHasAnswerServiceDidComplete(object sender, EventArgs e)
        {
            (sender as WebService.WebService).ServiceDidComplete -= CheckHasAnswerServiceDidComplete;
            string result = (sender as WebService.WebService).ResultString;
                    
            // A null or empty result ends the flow silently, with no message and no toolbar
            // change.
            if (!string.IsNullOrEmpty(result))
            {
                if (result == "0")
                {
                    PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                    {
                        _qaService.Service.ServiceDidComplete += GetQuestionImageQATypeServiceDidComplete;
                        _qaService.GetQuestionImageQAType();
                    });
                }
                else
                {
                    PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                    {
                        PopupMessage pm = new PopupMessage();
                        pm.Show("已答題");
                    });
                }
            }
        }

        /// <summary>
        /// Expects at least three ';'-separated fields, such as "12;SingleChoice;q.png", which
        /// gives id "12", type SingleChoice and image "q.png". A null or empty result shows the
        /// failure popup and makes the tool panels visible again.
        /// </summary>
        private void GetQuestionImageQATypeServiceDidComplete(object sender, EventArgs e)
        {
            (sender as WebService.WebService).ServiceDidComplete -= GetQuestionImageQATypeServiceDidComplete;
            string result = (sender as WebService.WebService).ResultString;                               

            if (!string.IsNullOrEmpty(result))
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    // This check runs before the panels are hidden, so a short result leaves the
                    // toolbar as it was.
                    if (result.Split(new char[] { ';' }).Length < 3)
                    {
                        PopupMessage pm = new PopupMessage();
                        pm.Show(Localization.GetQuestionFail);
                        return;
                    }

                    PlayFunction.CalvaVo.iPadToolsPanel.Visibility = Visibility.Collapsed;
                    if (Config.rightSideiPadToolBar)
                    {
                        PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = Visibility.Collapsed;
                    }

                    // The motherboard's current child count is saved as a start index before the
                    // quiz window is shown.
                    BookUtility.StartRemoveQuizIdx = ViewUtility.CurrentMotherboard.Children.Count;
                    string strQuizId = result.Split(new char[] { ';' })[0];
                    // The parse ignores case, so "singlechoice" also matches, but a name that is
                    // not a QuizType member throws.
                    QuizType quizType = (QuizType)Enum.Parse(typeof(QuizType), result.Split(new char[] { ';' })[1], true);
                    GlobalSetting.CurrentQuizType = quizType;
                    string strQuizImageFile = result.Split(new char[] { ';' })[2];
                    BitmapImage quizImage = new BitmapImage();
                    Utility.Utilities.LoadImageFromUrl(quizImage, strQuizImageFile);
                    
                    #region add for LearningRecord
                    if (Config.IsRecordByExternal)
                    {
                        // FillIn is the default for any quiz type not listed below.
                        this.interactionType = SilverlightLearningRecord.Utility.Enums.InteractionType.FillIn;
                        // Both choice types map to Choice, ShortAnswer maps to likert, and
                        // OriginalView keeps FillIn explicitly.
                        switch (GlobalSetting.CurrentQuizType)
                        {
                            case QuizType.OX:
                                this.interactionType = SilverlightLearningRecord.Utility.Enums.InteractionType.TrueOrFalse;
                                break;

                            case QuizType.SingleChoice:
                                this.interactionType = SilverlightLearningRecord.Utility.Enums.InteractionType.Choice;
                                break;

                            case QuizType.MultipleChoice:
                                this.interactionType = SilverlightLearningRecord.Utility.Enums.InteractionType.Choice;
                                break;

                            case QuizType.ShortAnswer:
                                this.interactionType = SilverlightLearningRecord.Utility.Enums.InteractionType.likert;
                                break;
                                
                            case QuizType.OriginalView:
                                this.interactionType = SilverlightLearningRecord.Utility.Enums.InteractionType.FillIn;
                                break;
                        }
                    }
                    #endregion

                    // An id of "-1" marks an image-only quiz. It is shown right away from the
                    // loaded image, and the image URL is stored so GetCurrentExamIDComplete can
                    // record it as the question.
                    if (strQuizId == "-1")
                    {
                        AnswerQuiz aq = new AnswerQuiz { IsQuestionBank = false, QuizImageSource = quizImage };
                        aq.Show();
                        
                        _qaService.Service.ServiceDidComplete += GetCurrentExamIDComplete;
                        _qaService.GetCurrentExamID();
                        GlobalSetting.CurrentQuestionUrl = strQuizImageFile;
                    }
                    else
                    {
                        // Any other id must be an integer string, or int.Parse throws. Its string
                        // form is kept in CurrentExamId for the learning record.
                        _qaService.GetExamQuestionContent(int.Parse(strQuizId));
                        _qaService.Service.ServiceDidComplete += GetExamQuestionContentComplete;
                        GlobalSetting.CurrentExamId = strQuizId;
                    }                    
                });
            }
            else
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    PopupMessage pm = new PopupMessage();
                    pm.Show(Localization.GetQuestionFail);
                    PlayFunction.CalvaVo.iPadToolsPanel.Visibility = Visibility.Visible;
                    if (Config.rightSideiPadToolBar)
                    {
                        PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = Visibility.Visible;
                    }
                });
            }
        }

        /// <summary>
        /// The result is exam XML. Without any Question element, the user gets a localized message
        /// and the tool panels are restored. Otherwise the question-bank viewer opens and the quiz
        /// is recorded.
        /// </summary>
        private void GetExamQuestionContentComplete(object sender, EventArgs e)
        {
            (sender as WebService.WebService).ServiceDidComplete -= GetExamQuestionContentComplete;
            string result = (sender as WebService.WebService).ResultString;
                    
            if (!string.IsNullOrEmpty(result))
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    if (result != null)
                    {
                        XElement examContent = XElement.Parse(result);
                        if (!examContent.Elements("Question").Any())
                        {
                            ResourceManager resourceManager = Localization.ResourceManager;
                            MessageBox.Show(resourceManager.GetString("NoQuestion"));
                            PlayFunction.CalvaVo.iPadToolsPanel.Visibility = Visibility.Visible;
                            if (Config.rightSideiPadToolBar)
                            {
                                PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = Visibility.Visible;
                            }
                            return;
                        }

                        AnswerQuiz answerQuiz = new AnswerQuiz();
                        answerQuiz.IsQuestionBank = true;
                        answerQuiz.QuestionViewer.QuestionElement = examContent;
                        answerQuiz.Show();

                        #region add for LearningRecord
                        List<string> _choices = new List<string>();
                        // Each Answer element must carry an AnswerName attribute. The names become
                        // the recorded choices in document order.
                        foreach (XElement answer in examContent.Elements("Answer"))
                        {
                            _choices.Add(answer.Attribute("AnswerName").Value);
                        }

                        // The slice index is zero-based, so slice 0 is recorded as page 1.
                        LearningRecoder.Instance.StartQuiz(this.interactionType, GlobalSetting.CurrentExamId, answerQuiz.QuestionViewer.QuestionTextBlock.Text, PlayFunction.CalvaVo.CurrentProjectSliceIndex + 1, _choices, SilverlightLearningRecord.Utility.Enums.QuizType.question_bank);
                        #endregion
                    }
                });
            }
        }

        /// <summary>
        /// A result that does not parse, or that parses to 0 or less, leaves ExamID at or below 0,
        /// and nothing is recorded.
        /// </summary>
        private void GetCurrentExamIDComplete(object sender, EventArgs e)
        {
            (sender as WebService.WebService).ServiceDidComplete -= GetCurrentExamIDComplete;
            int ExamID = 0;
            int.TryParse((sender as WebService.WebService).ResultString, out ExamID);
                    
            if (ExamID > 0)
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    #region add for LearningRecord

                    List<string> _choices = new List<string>();
                    // The image quiz has no answer text to read, so fixed labels are used: two for
                    // TrueOrFalse, six (A to F) for Choice, and an empty list for every other
                    // type.
                    switch (this.interactionType)
                    {
                        case SilverlightLearningRecord.Utility.Enums.InteractionType.TrueOrFalse:
                            _choices.Add("1.True");
                            _choices.Add("2.False");
                            break;
                        case SilverlightLearningRecord.Utility.Enums.InteractionType.Choice:
                            _choices.Add("1.A");
                            _choices.Add("2.B");
                            _choices.Add("3.C");
                            _choices.Add("4.D");
                            _choices.Add("5.E");
                            _choices.Add("6.F");
                            break;
                    }

                    // The stored image URL stands in for the question text, and the quiz is tagged
                    // as an image quiz rather than a question-bank quiz.
                    LearningRecoder.Instance.StartQuiz(this.interactionType, ExamID.ToString(), GlobalSetting.CurrentQuestionUrl, PlayFunction.CalvaVo.CurrentProjectSliceIndex + 1, _choices, SilverlightLearningRecord.Utility.Enums.QuizType.image);

                    #endregion
                });
            }
        }
    }
}
