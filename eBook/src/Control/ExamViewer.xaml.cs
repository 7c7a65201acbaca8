/*
 * Shows an exam image as an overlay on the app's root layout grid and lets the user open an answer
 * selector. The chosen answer is uploaded through a QA web service, and both overlays are removed
 * only when the service returns "1". Show sizes the viewer to the content grid before adding it. A
 * one-time LayoutUpdated check then subscribes to the parent's SizeChanged so that later resizes
 * are tracked. The selector is created on the first start and reused after that.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Model;
using System.Windows.Controls.Primitives;
using static eBook.Model.PlayFunction;
using System.Windows.Browser;
using eBook.WebService;
using System.Windows.Threading;

namespace eBook.Control
{
    public partial class ExamViewer : UserControl
    {
        /// <summary>
        /// Guards against subscribing to the parent's SizeChanged more than once, because
        /// LayoutUpdated fires on every layout pass.
        /// </summary>
        private bool sizeEventAdded = false;
        public ExamViewer()
        {
            InitializeComponent();
            this.LayoutUpdated += ExamViewerLayoutUpdated;
        }


        public ImageSource ExamImageSource
        {
            get
            {
                return ExamImage.Source;
            }
            set
            {
                ExamImage.Source = value;
            }
        }

        public void Show()
        {
            this.Width = Model.PlayFunction.CalvaVo.ConatinerOfContentGrid.RenderSize.Width;
            this.Height = Model.PlayFunction.CalvaVo.ConatinerOfContentGrid.RenderSize.Height;
            // Spans three rows of the root grid so the overlay covers the area it was sized to.
            Grid.SetRowSpan(this, 3);
            Model.PlayFunction.CalvaVo.LayoutRoot.Children.Add(this);
        }

        void ExamViewerLayoutUpdated(object sender, EventArgs e)
        {
            // Parent is null until the viewer is added to a panel, so the subscription waits for
            // the first layout pass after Show.
            if (this.Parent != null && !sizeEventAdded)
            {
                sizeEventAdded = true;
                (this.Parent as Panel).SizeChanged += OnSizeChanged;
            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            this.Width = sizeChangedEventArgs.NewSize.Width;
            this.Height = sizeChangedEventArgs.NewSize.Height;
        }

        /// <summary>
        /// Created on the first start and kept; its AnswerSelected handler is attached only at
        /// creation.
        /// </summary>
        AnswerSelector answerSelector;
        private void Start_Click(object sender, RoutedEventArgs e)
        {
            if (answerSelector == null)
            {
                answerSelector = new AnswerSelector();
                Grid.SetRowSpan(answerSelector, 3);
                answerSelector.Width = Model.PlayFunction.CalvaVo.LayoutRoot.RenderSize.Width;
                answerSelector.Height = Model.PlayFunction.CalvaVo.LayoutRoot.RenderSize.Height;
                answerSelector.AnswerSelected += AnswerSelected;
                Model.PlayFunction.CalvaVo.LayoutRoot.Children.Add(answerSelector);
            }
            else
            {
                // Reuses the kept selector and sets it visible again in case it was hidden.
                Model.PlayFunction.CalvaVo.LayoutRoot.Children.Add(answerSelector);
                answerSelector.Visibility = Visibility.Visible;
            }
        }


        private void AnswerSelected(object sender, EventArgs eventArgs)
        {

            // A new service object is made per upload, and the handler is attached before the
            // upload starts so its completion is not missed.
            eBook.WebService.QAService uploadAnswer = new QAService();
            uploadAnswer.Service.ServiceDidComplete += ServiceDidComplete;
            uploadAnswer.UploadStudentAnswer(answerSelector.AnswerString);
        }

        /// <summary>
        /// Detaches from the service that finished, then treats only a result of "1" as success; a
        /// null or other result leaves both overlays in place.
        /// </summary>
        private void ServiceDidComplete(object sender, EventArgs eventArgs)
        {
            (sender as WebService.WebService).ServiceDidComplete -= ServiceDidComplete;
            string result = (sender as WebService.WebService).ResultString;

            if (result != null && result == "1")
            {
                answerSelector.AnswerSelected -= AnswerSelected;
                // Removal is queued on the root's Dispatcher rather than done directly in the
                // completion callback.
                Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    Model.PlayFunction.CalvaVo.LayoutRoot.Children.Remove(answerSelector);
                    Model.PlayFunction.CalvaVo.LayoutRoot.Children.Remove(this);
                });
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Removes only the viewer; a selector already in the root is not touched here.
            Model.PlayFunction.CalvaVo.LayoutRoot.Children.Remove(this);
        }

    }
}
