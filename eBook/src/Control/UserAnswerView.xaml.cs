/*
 * Shows one user's answer as overlaid controls: a name badge, an answer image, a question image
 * and a typed short answer. The constructor builds all four children but adds none of them. The
 * properties read and write straight through to those children, and Show then adds to LayoutRoot
 * only the ones that have content. The properties must therefore be set before Show, and children
 * added later draw over earlier ones.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace eBook.Control
{
    public partial class UserAnswerView : UserControl
    {
        AnswerUser answerUser;
        Image answerImage;
        QuestionBaseExamViewer questionBaseExamViewer;
        ShortAnswerView shortAnswerView;
        public String UserName
        {
            get
            {
                return answerUser.UserName;
            }
            set
            {
                answerUser.UserName = value;
            }
        }

        public ImageSource AnsImageSource
        {
            get
            {
                return answerImage.Source;
            }
            set
            {
                answerImage.Source = value;
            }
        }
        public String InputAnswer
        {
            get
            {
                return questionBaseExamViewer.QuestionTextBlock.Text;
            }
            set
            {
                questionBaseExamViewer.QuestionTextBlock.Text = value;
            }
        }

        public ImageSource QuestionImageSource
        {
            get
            {
                return shortAnswerView.imgQuestion.Source;
            }
            set
            {
                shortAnswerView.imgQuestion.Source = value;
            }
        }

        public UserAnswerView()
        {
            InitializeComponent();

            answerUser = new AnswerUser();
            // Disabled so the name badge only displays and takes no input.
            answerUser.IsEnabled = false;
            answerUser.Width = 100;
            answerUser.Height = 50;
            answerUser.VerticalAlignment = VerticalAlignment.Top;
            answerUser.HorizontalAlignment = HorizontalAlignment.Left;

            answerImage = new Image();
            answerImage.VerticalAlignment = VerticalAlignment.Stretch;
            answerImage.HorizontalAlignment = HorizontalAlignment.Stretch;

            shortAnswerView = new ShortAnswerView();//question image
            shortAnswerView.VerticalAlignment = VerticalAlignment.Stretch;
            shortAnswerView.HorizontalAlignment = HorizontalAlignment.Stretch;

            questionBaseExamViewer = new QuestionBaseExamViewer();
            questionBaseExamViewer.VerticalAlignment = VerticalAlignment.Stretch;
            questionBaseExamViewer.HorizontalAlignment = HorizontalAlignment.Stretch;
            // The exam viewer is used for display only, so its Cancel, ReSelect and Send buttons
            // are hidden.
            questionBaseExamViewer.Cancel.Visibility = Visibility.Collapsed;
            questionBaseExamViewer.ReSelect.Visibility = Visibility.Collapsed;
            questionBaseExamViewer.Send.Visibility = Visibility.Collapsed;
            questionBaseExamViewer.IsShortAnswer = true;

        }

        public void Show()
        {
            // answerImage is created in the constructor, so the answer image is added even when it
            // has no Source.
            if (answerImage != null)
            {
                this.LayoutRoot.Children.Add(answerImage);
            }
            // The question image view is added only when a question image was set.
            if (QuestionImageSource != null)
            {
                this.LayoutRoot.Children.Add(shortAnswerView);
            }

            // The typed answer view is added only for a non-empty answer.
            if (!String.IsNullOrEmpty(InputAnswer))
            {
                this.LayoutRoot.Children.Add(questionBaseExamViewer);
            }
            if (UserName != null)
            {
                this.LayoutRoot.Children.Add(answerUser);
            }

        }
    }
}
