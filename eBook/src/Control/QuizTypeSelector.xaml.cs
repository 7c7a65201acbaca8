/*
 * An overlay that fills the default canvas and lets the teacher choose a quiz type. It then
 * captures the current page and uploads it as a question. Show adds the overlay to the canvas and
 * hides the tool panels. A click on one of the five grids maps the grid's name to a QuizType and
 * stores it globally. It then snapshots and uploads the page, hides the overlay and brings the
 * panels back. The answer mode decides the upload path and its completion handler. Each handler
 * unsubscribes itself and queues UI work on the CalvaVo dispatcher. Further service calls are
 * chained from there, finally updating GlobalSetting.CurrentExamId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using eBook.Utility;
using eBook.Resources;
using static eBook.Utility.Enums;
using eBook.WebService;

namespace eBook.Control
{
    public partial class QuizTypeSelector : UserControl
    {
        Image QuestionImge;
        /// <summary>
        /// Both fields are read from ViewUtility when the instance is created, so later changes in
        /// ViewUtility do not reach this instance.
        /// </summary>
        Model.DefaultMotherboard _motherboard = ViewUtility.CurrentMotherboard;
        Canvas _target = ViewUtility.DefaultCanvas;
        public QuizTypeSelector()
        {
            InitializeComponent();
            
            gridOX.MouseLeftButtonDown += GridOnMouseLeftButtonDown;
            gridSingleChoice.MouseLeftButtonDown +=GridOnMouseLeftButtonDown;
            gridMultipleChoice.MouseLeftButtonDown+= GridOnMouseLeftButtonDown;
            gridShortAnswer.MouseLeftButtonDown+= GridOnMouseLeftButtonDown;
            gridOriginalView.MouseLeftButtonDown += GridOnMouseLeftButtonDown;
            this.LayoutUpdated += OnLayoutUpdated;

            this.lbAnswerMode.Content = GlobalSetting.GetLocalizationString("AnswerMode"); ;
            this.lbTrueFalse.Content = GlobalSetting.GetLocalizationString("TrueOrFalse");
            this.lbSingleChoice.Content = GlobalSetting.GetLocalizationString("SingleChoice");
            this.lbMultipleChoice.Content = GlobalSetting.GetLocalizationString("MultipleSelection"); ;
            this.lbShortAnswer.Content = GlobalSetting.GetLocalizationString("ShortAnswer"); 
            this.lbScreenCapture.Content = GlobalSetting.GetLocalizationString("ScreenCapture"); 

        }

        /// <summary>
        /// Runs on each layout pass and matches the overlay's size to the canvas, so it keeps
        /// covering the canvas when the canvas resizes.
        /// </summary>
        private void OnLayoutUpdated(object sender, EventArgs eventArgs)
        {
            if (_target == null)
                return;
            this.Width = _target.ActualWidth;
            this.Height = _target.ActualHeight;


        }
        private void GridOnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            Grid s = sender as Grid;
            if (s == null)
                return;
            QuizType type = QuizType.Default;

            // The grid's XAML name selects the type; for example, a click on gridShortAnswer gives
            // QuizType.ShortAnswer. A name not listed leaves QuizType.Default.
            switch (s.Name)
            {
                case "gridOX":
                    type = QuizType.OX;
                    break;
                case "gridSingleChoice":
                    type = QuizType.SingleChoice;
                    break;
                case "gridMultipleChoice":
                    type = QuizType.MultipleChoice;
                    break;
                case "gridShortAnswer":
                    type = QuizType.ShortAnswer;
                    break;
                case "gridOriginalView":
                    type = QuizType.OriginalView;
                    break;
                  
            }
            // Stored before SendQuiz because the upload completion handlers later read
            // CurrentQuizType when sending the quiz command.
            GlobalSetting.CurrentQuizType = type;
          
            SendQuiz();
            this.Visibility = Visibility.Collapsed;
            Model.PlayFunction.CalvaVo.iPadToolsPanel.Visibility = System.Windows.Visibility.Visible;
            // The right-side panel is shown only when Config enables it, matching the condition in
            // Show.
            if (Config.rightSideiPadToolBar)
            {
                Model.PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = System.Windows.Visibility.Visible;
            }
            
        }

        public void Show()
        {
            if (_target == null)
                return;
            // Adds the overlay only once; repeated calls to Show reuse the existing child.
            if (!_target.Children.Contains(this))
                _target.Children.Add(this);

            Model.PlayFunction.CalvaVo.iPadToolsPanel.Visibility = System.Windows.Visibility.Collapsed;
           

            if (Config.rightSideiPadToolBar)
            {
                Model.PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = System.Windows.Visibility.Collapsed;
            }
            // Unlike the iPad panels, the popup toolbar may not exist, so it is checked for null
            // first.
            if (Model.PlayFunction.CalvaVo.PopupToolBar!=null)
            {
                Model.PlayFunction.CalvaVo.PopupToolBar.Visibility = System.Windows.Visibility.Collapsed;

            }
            

        }

        private void SendQuiz()
        {
            // In Presentation2 mode the snapshot covers the content container grid. Otherwise it
            // covers the motherboard that ViewUtility reports at upload time, not the one cached
            // in _motherboard.
            if (Model.PlayFunction.OpMode == OperationMode.Presentation2)
            {
                QuestionImge = Model.PlayFunction.SnapShot(Model.PlayFunction.CalvaVo.ConatinerOfContentGrid);
            }
            else
            {
                QuestionImge = Model.PlayFunction.SnapShot(ViewUtility.CurrentMotherboard);
            }




            // In Normal answer mode the upload goes to QAService and ends in ServiceDidComplete.
            // In any other mode it goes to TeachingCloud_single and ends in
            // UploadQuestionPicQATypeComplete.
            if (Config.CurrentAnswerMode == AnswerMode.Normal)
            {
                var qaService = new QAService();
                qaService.UploadTeacherQuestion(QuestionImge, -1);
                qaService.Service.ServiceDidComplete += ServiceDidComplete;
            }
            else
            {
                var qa = new TeachingCloud_single();
                qa.Service.ServiceDidComplete += UploadQuestionPicQATypeComplete;
                qa.UploadQuestionPicQAType(QuestionImge);
            }

        }

        /// <summary>
        /// Only the result string "1" counts as success. Any other value, including null, shows a
        /// failure popup and logs the message together with the returned string.
        /// </summary>
        void ServiceDidComplete(object sender, EventArgs eventArgs)
        {
            var s = sender as WebService.WebService;
            if (s != null)
            {
                s.ServiceDidComplete -= ServiceDidComplete;

                if (s.ResultString != null && s.ResultString == "1")
                {
                    Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            PopupMessage p = new PopupMessage();

                            p.Show(Localization.UploadQuizSuccessed);
                            // On success the overlay and the quiz object are removed. The question
                            // image is then requested, and the quiz command is sent with the type
                            // stored when the grid was clicked.
                            _target.Children.Remove(this);
                            BookUtility.Instance.RemoveQuizObject();

                            var qaService = new QAService();
                            qaService.GetQuestionImageQAType();
                            qaService.Service.ServiceDidComplete += GetQuestionImageQATypeServiceDidComplete;

                            QuizType quizType = GlobalSetting.CurrentQuizType;
                            Communication communication = new Communication(Model.PlayFunction.CalvaVo);
                            communication.CommandSendQuiz(quizType);
                        }));
                }
                else
                {
                    Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        PopupMessage p = new PopupMessage();
                        p.Show(Localization.SendQuestionFail);
                        Utility.Utilities.Log(Localization.SendQuestionFail + s.ResultString);
                    }));
                }

            }
        }

        /// <summary>
        /// The result is a list of fields separated by semicolons. When the first field is "-1",
        /// the second field names a QuizType and the third is the question image path. Otherwise
        /// the first field is taken as the exam ID.
        /// </summary>
        private void GetQuestionImageQATypeServiceDidComplete(object sender, EventArgs eventArgs)
        {
            (sender as WebService.WebService).ServiceDidComplete -= GetQuestionImageQATypeServiceDidComplete;
            string result = (sender as WebService.WebService).ResultString;
            if (!string.IsNullOrEmpty(result))
            {

                Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Example: the result "-1;singlechoice;img" parses to QuizType.SingleChoice,
                    // because Enum.Parse ignores case here, with image path "img". The result
                    // "42;x" only sets CurrentExamId to "42". A "-1" result needs at least three
                    // fields and a valid enum name.
                    string[] parts = result.Split(new char[] { ';' }); ;
                    string ExamID = parts[0];
                    if (ExamID == "-1")
                    {
                        QuizType quizType = (QuizType)Enum.Parse
                                (typeof(QuizType), parts[1], true);
                        GlobalSetting.CurrentQuizType = quizType;
                        string quizImagePath = parts[2];
                        BitmapImage bi = new BitmapImage();
                        Utilities.LoadImageFromUrl(bi, quizImagePath);

                        GlobalSetting.CurrentQuestionUrl = quizImagePath;

                        // The viewer gets the BitmapImage object itself, and LoadImageFromUrl is
                        // handed that same object as the image to load.
                        var asv = new AnswerSituationViewer(){ QuestionImageSource = bi};
                        asv.IsQuestionBank = false;
                        asv.Show();

                        GlobalSetting.CurrentQuestionUrl = quizImagePath;
                        // The exam ID is fetched in a separate request, and CurrentQuestion is
                        // cleared for the new question.
                        var qaService = new QAService();
                        qaService.GetCurrentExamID();
                        qaService.Service.ServiceDidComplete += GetCurrentExamIDComplete;
                        GlobalSetting.CurrentQuestion = null;
                    }
                    else
                    {
                        GlobalSetting.CurrentExamId = ExamID;
                    }

                   
                }));
            }
            else
            {
                Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(new Action(() =>
                {
                    PopupMessage p = new PopupMessage();
                    // Shown when the question image result is null or empty.
                    p.Show("取得題目失敗");
                }));
            }
        }

        /// <summary>
        /// A non-empty result becomes the current exam ID; an empty result leaves the previous ID
        /// in place and shows nothing.
        /// </summary>
        private void GetCurrentExamIDComplete(object sender, EventArgs e)
        {
            (sender as WebService.WebService).ServiceDidComplete -= GetCurrentExamIDComplete;
            string result = (sender as WebService.WebService).ResultString;
            if (!string.IsNullOrEmpty(result))
            {

                Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(new Action(() =>
                {
                    GlobalSetting.CurrentExamId = result;
                }));
            }
            
        }
        private void UploadQuestionPicQATypeComplete(object sender, EventArgs e)
        {

            var serviceAgent = sender as WebService.WebService;
            if (serviceAgent != null)
            {
                serviceAgent.ServiceDidComplete -= UploadQuestionPicQATypeComplete;
                var results = serviceAgent.ResultString;
                if (results != null)
                {
                    // The result is JSON. ReturnCode 0 means success, and any other code shows
                    // ReturnMsg in a message box.
                    var webserviceResult = Utility.JsonUtility.DeSerialize<eBook.Model.IRS.WebserviceResult>(results);

                    if (webserviceResult.ReturnCode == 0)
                    {

                        Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                PopupMessage p = new PopupMessage();
                                p.Show(Localization.UploadQuizSuccessed);
                                // ExamsID from the upload response becomes the current exam ID
                                // right away.
                                GlobalSetting.CurrentExamId = webserviceResult.ExamsID.ToString();


                                // The answer mode is read again here. Normal mode chains the
                                // question image request and the quiz command. Any other mode
                                // opens the answer viewer on the local snapshot image.
                                if (Config.CurrentAnswerMode == AnswerMode.Normal)
                                {
                                    var qaService = new QAService();
                                    qaService.GetQuestionImageQAType();
                                    qaService.Service.ServiceDidComplete += GetQuestionImageQATypeServiceDidComplete;

                                    QuizType quizType = GlobalSetting.CurrentQuizType;
                                    Communication communication = new Communication(Model.PlayFunction.CalvaVo);
                                    communication.CommandSendQuiz(quizType);

                                }
                                else
                                {
                                    var asv = new AnswerSituationViewer() { QuestionImageSource = QuestionImge.Source };
                                    asv.IsQuestionBank = false;
                                    asv.Show();
                                }
                            }));
                    }
                    else
                    {
                        MessageBox.Show(webserviceResult.ReturnMsg);
                    }


                }

            }
        }


    }
}
