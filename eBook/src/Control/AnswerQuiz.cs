/*
 * Presents a quiz answer panel over the book canvas, building clickable option tiles for OX,
 * single and multiple choice quizzes, a drawing toolbar for original view, and handing
 * short-answer quizzes to a separate view. Show picks the layout from the global quiz type and
 * attaches the control, and clicks on tiles update selectedOptions. The confirm button turns that
 * list into a comma-separated string, uploads it through the QA service and sends the answer
 * command. The completion callback then reports success or failure; on success it detaches the
 * confirm handler and removes the quiz object.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using static eBook.Utility.Enums;
using eBook.WebService;


using SilverlightLearningRecord;
using System.Windows.Controls;


namespace eBook.Control
{
    public partial class AnswerQuiz : UserControl
    {
        /// <summary>
        /// Backs IsQuestionBank, which Show uses to choose between the question viewer and the quiz
        /// image.
        /// </summary>
        private bool _tm;
        public bool IsQuestionBank
        {
            get { return _tm; }
            set { _tm = value; }
        }

        /// <summary>
        /// Reads and writes the quiz image element directly; the short-answer path copies this
        /// source into its own view.
        /// </summary>
        public ImageSource QuizImageSource
        {
            set { imgQuiz.Source = value; }
            get { return imgQuiz.Source; }
        }

        #region Private field

        private string _answerString;
        /// <summary>
        /// Fixed option sets filled in the constructor: six choices A to F and the two OX options.
        /// </summary>
        private List<AnswerOption> choiceOptions = new List<AnswerOption>();
        private List<AnswerOption> oxOptions = new List<AnswerOption>();
        /// <summary>
        /// Answers picked so far, in click order; it holds at most one entry for OX and single
        /// choice, and becomes the uploaded answer string on confirm.
        /// </summary>
        private List<AnswerOption> selectedOptions = new List<AnswerOption>();
        private readonly QAService _qaService = new QAService();

        #endregion

        #region Constructor

        public AnswerQuiz()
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

            // Confirm is wired here and unwired in ServiceDidComplete after a successful upload,
            // so an accepted answer cannot be sent again from this instance.
            btnConfirm.MouseLeftButtonUp += BtnConfirmOnClick;
            LayoutUpdated += OnLayoutUpdated;
            OKLabel.Content = GlobalSetting.GetLocalizationString("OK");
        }

        /// <summary>
        /// Runs on every layout pass, stretching the panel to the current slice's motherboard in
        /// original view and otherwise to the whole canvas. If that slice's motherboard is not a
        /// DefaultMotherboard, the size is left alone.
        /// </summary>
        private void OnLayoutUpdated(object sender, EventArgs eventArgs)
        {
            var mb = PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.
               CurrentProject.CurrentSliceIndex].Motherboard as DefaultMotherboard;

            if (mb == null) return;

            if (GlobalSetting.CurrentQuizType == QuizType.OriginalView)
            {
                Width = mb.ActualWidth;
                Height = mb.ActualHeight;
            }
            else
            {
                Width = PlayFunction.CalvaVo.CanvasBase.ActualWidth;
                Height = PlayFunction.CalvaVo.CanvasBase.ActualHeight;
            }
        }

        #endregion

        /// <summary>
        /// Adds one AnsOption per entry, placed at column i times colSpan and spanning colSpan
        /// columns. For OX with span 3, O lands in column 0 and X in column 3, while choices with
        /// span 1 fill columns 0 to 5. Tiles are appended to the grid without clearing earlier
        /// ones.
        /// </summary>
        private void SetAnswerOptions(List<AnswerOption> options, int colSpan)
        {
            for (int i = 0; i < options.Count; i++)
            {
                var opt = new AnsOption();
                opt.Answer = options[i];
                opt.SetValue(Grid.ColumnSpanProperty, colSpan);
                if (i == 0)
                    opt.SetValue(Grid.ColumnProperty, 0);
                else
                    opt.SetValue(Grid.ColumnProperty, i * colSpan);
                opt.MouseLeftButtonDown += AnsOptionOnMouseLeftButtonDown;
                gridAnsweOptions.Children.Add(opt);
            }
        }

        /// <summary>
        /// Single-answer types clear every tile and then select the clicked one, replacing the list
        /// with its answer. Multiple choice toggles the clicked tile, adding or removing its
        /// answer, and other quiz types ignore the click.
        /// </summary>
        private void AnsOptionOnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            var target = sender as AnsOption;
            switch (GlobalSetting.CurrentQuizType)
            {
                case QuizType.OX:
                case QuizType.SingleChoice:
                    foreach (var child in gridAnsweOptions.Children)
                    {
                        if (child is AnsOption)
                        {
                            var ans = child as AnsOption;
                            ans.Selected = false;
                            ans.RefreshOption();
                        }
                    }

                    target = sender as AnsOption;
                    if (target != null)
                    {
                        target.Selected = true;
                        target.RefreshOption();
                        selectedOptions.Clear();
                        selectedOptions.Add(target.Answer);
                    }
                    break;
                case QuizType.MultipleChoice:
                    target = sender as AnsOption;
                    if (target != null)
                    {
                        if (!selectedOptions.Contains(target.Answer))
                        {
                            target.Selected = true;
                            selectedOptions.Add(target.Answer);
                        }
                        else
                        {
                            target.Selected = false;
                            selectedOptions.Remove(target.Answer);
                        }

                        target.RefreshOption();
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the layout for the current quiz type, so GlobalSetting.CurrentQuizType must be
        /// set before calling.
        /// </summary>
        public void Show()
        {
            gridAnsweOptions.Visibility = Visibility.Visible;
            Grid.SetRowSpan(this, 3);
            switch (GlobalSetting.CurrentQuizType)
            {
                case QuizType.OX:
                    SetAnswerOptions(oxOptions, 3);
                    PlayFunction.CalvaVo.CanvasBase.Children.Add(this);
                    break;
                case QuizType.SingleChoice:
                case QuizType.MultipleChoice:
                    SetAnswerOptions(choiceOptions, 1);
                    PlayFunction.CalvaVo.CanvasBase.Children.Add(this);
                    break;
                case QuizType.OriginalView:
                    // CreateButtons must run before AddButtons, because AddButtons looks each
                    // button up by the name CreateButtons registered.
                    CreateButtons();
                    PlayFunction.CalvaVo.PopupToolBar.CleanButton();
                    AddButtons();
                    PlayFunction.CalvaVo.PopupToolBar.Visibility = Visibility.Visible;
                    gridAnsweOptions.Visibility = Visibility.Collapsed;
                    Width = ViewUtility.CurrentMotherboard.ActualWidth;
                    Height = ViewUtility.CurrentMotherboard.ActualHeight;
                    ViewUtility.CurrentMotherboard.Children.Add(this);
                    // Original view has no option tiles, so the options row is collapsed to zero
                    // height and the panel is sized to and placed on the current motherboard
                    // instead of the canvas.
                    OptionsRowDefinition.Height = new GridLength(0);
                    break;
                case QuizType.ShortAnswer:
                    // Short answer does not attach this control at all; the separate view gets the
                    // quiz image and is shown on the canvas.
                    var shortAnswerView = new ShortAnswerView { imgQuestion = { Source = QuizImageSource } };
                    shortAnswerView.Show(PlayFunction.CalvaVo.CanvasBase);
                    break;
            }

            if (IsQuestionBank)
            {
                // In question-bank mode the viewer takes this control's own visibility and the
                // plain quiz image is hidden.
                this.QuestionViewer.Visibility = this.Visibility;
                this.imgQuiz.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.QuestionViewer.Visibility = Visibility.Collapsed;
                this.imgQuiz.Visibility = Visibility.Visible;
            }
            this.QuestionViewer.HrGrid.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Does nothing when the current slice's motherboard is not a DefaultMotherboard. Otherwise
        /// it detaches from the canvas and shows the tool panels again, the right-side one only
        /// when configured.
        /// </summary>
        public void Hide()
        {

            var mb = PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.
                CurrentProject.CurrentSliceIndex].Motherboard as DefaultMotherboard;

            if (mb == null) return;

            PlayFunction.CalvaVo.CanvasBase.Children.Remove(this);
            PlayFunction.CalvaVo.iPadToolsPanel.Visibility = Visibility.Visible;
            if (Config.rightSideiPadToolBar == true)
                PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = Visibility.Visible;
        }

        private void CreateButtons()
        {
            eBook.Buttons.ButtonController.Controller.CreateButton("RedBrush", null);
            eBook.Buttons.ButtonController.Controller.CreateButton("BlueBrush", null);
            eBook.Buttons.ButtonController.Controller.CreateButton("BlackBrush", null);
            eBook.Buttons.ButtonController.Controller.CreateButton("DrawToolBox", null);
            eBook.Buttons.ButtonController.Controller.CreateButton("Sticky", null);
            eBook.Buttons.ButtonController.Controller.CreateButton("Text1", null);
            eBook.Buttons.ButtonController.Controller.CreateButton("InsertPicture", null);
            eBook.Buttons.ButtonController.Controller.CreateButton("Erase", null);
            eBook.Buttons.ButtonController.Controller.CreateButton("WebcamSnapshotViaWPF", null);
            eBook.Buttons.ButtonController.Controller.CreateButton("UploadAnswerPic", null);
        }

        private void AddButtons()
        {
            PlayFunction.CalvaVo.PopupToolBar.AddButton(eBook.Buttons.ButtonController.Controller.Buttons["RedBrush"]);
            PlayFunction.CalvaVo.PopupToolBar.AddButton(eBook.Buttons.ButtonController.Controller.Buttons["BlueBrush"]);
            PlayFunction.CalvaVo.PopupToolBar.AddButton(eBook.Buttons.ButtonController.Controller.Buttons["BlackBrush"]);
            PlayFunction.CalvaVo.PopupToolBar.AddButton(eBook.Buttons.ButtonController.Controller.Buttons["DrawToolBox"]);
            PlayFunction.CalvaVo.PopupToolBar.AddButton(eBook.Buttons.ButtonController.Controller.Buttons["Sticky"]);
            PlayFunction.CalvaVo.PopupToolBar.AddButton(eBook.Buttons.ButtonController.Controller.Buttons["Text1"]);
            PlayFunction.CalvaVo.PopupToolBar.AddButton(eBook.Buttons.ButtonController.Controller.Buttons["InsertPicture"]);
            PlayFunction.CalvaVo.PopupToolBar.AddButton(eBook.Buttons.ButtonController.Controller.Buttons["Erase"]);
            PlayFunction.CalvaVo.PopupToolBar.AddButton(eBook.Buttons.ButtonController.Controller.Buttons["WebcamSnapshotViaWPF"]);
            PlayFunction.CalvaVo.PopupToolBar.AddButton(eBook.Buttons.ButtonController.Controller.Buttons["UploadAnswerPic"]);
        }

        /// <summary>
        /// Each selected option is written as its underlying enum number via format d, joined by
        /// commas in selection order with the last comma trimmed; with nothing selected the
        /// uploaded string is empty.
        /// </summary>
        private void BtnConfirmOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            _answerString = string.Empty;
            for (int i = 0; i < selectedOptions.Count; i++)
            {
                _answerString += String.Format("{0},", selectedOptions[i].ToString("d"));
            }
            _answerString = _answerString.TrimEnd(new char[] { ',' });
            // The completion handler is attached before the upload starts so the result is not
            // missed; the handler detaches itself when it fires.
            _qaService.Service.ServiceDidComplete += ServiceDidComplete;
            _qaService.UploadStudentAnswer(_answerString);
            // The panel hides right away, without waiting for the upload result.
            Hide();
            if (Config.IsRecordByExternal)
            {
                // The external learning record gets the same string, queued on the dispatcher.
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() => LearningRecoder.Instance.UploadAnswer(_answerString));
            }
            var com = new Communication(PlayFunction.CalvaVo);
            com.CommandSendAnswer();
        }

        /// <summary>
        /// Only the exact result 1 counts as success; null or any other text goes to the failure
        /// branch, which logs the message with the raw result appended. Both branches queue their
        /// UI work on the dispatcher.
        /// </summary>
        private void ServiceDidComplete(object sender, EventArgs eventArgs)
        {
            (sender as WebService.WebService).ServiceDidComplete -= ServiceDidComplete;
            string result = (sender as WebService.WebService).ResultString;
            if (result != null && result == "1")
            {
                // Detaching confirm here stops further uploads once the server has accepted the
                // answer.
                btnConfirm.MouseLeftButtonUp -= BtnConfirmOnClick;
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                    {
                        var message = new PopupMessage();
                        message.Show(Localization.SendAnswerSuccess);
                        Hide();
                        BookUtility.Instance.RemoveQuizObject();
                        PlayFunction.CalvaVo.iPadToolsPanel.Visibility = Visibility.Visible;
                        if (Config.rightSideiPadToolBar == true)
                            PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = Visibility.Visible;
                    });
            }
            else
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    var message = new PopupMessage();
                    message.Show(Localization.SendAnswerFail);
                    Utilities.Log(Localization.SendAnswerFail + result);
                    PlayFunction.CalvaVo.iPadToolsPanel.Visibility = Visibility.Visible;
                    if (Config.rightSideiPadToolBar == true)
                        PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = Visibility.Visible;
                });
            }
        }
    }
}
