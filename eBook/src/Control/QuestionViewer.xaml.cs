/*
 * Shows a question from XML as plain text inside a user control that is placed on a canvas.
 * Setting QuestionElement stores the element and rebuilds the text at once. A localized "no
 * questions" title appears instead when the element is null or has no QuestionName attribute.
 * IsShortAnswer only takes effect when Show runs: Show sizes the control to the canvas, adds it,
 * and hides or shows the title row. Remove takes the control off the canvas again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using eBook.Utility;
namespace eBook.Control
{
    public partial class QuestionViewer : UserControl
    {
        public QuestionViewer()
        {
            InitializeComponent();
            // The XAML-defined title is kept so that a later valid question can restore it after a
            // "no questions" message has replaced it.
            _defaultTitleContent = QuestionTitleLabel.Content;
        }
        private readonly object _defaultTitleContent;
        private XElement _questionElement;
        public XElement QuestionElement
        {
            get { return _questionElement; }
            set { _questionElement = value; SetQuestion(value); }
        }

        private bool _isshortAnswer;
        public bool IsShortAnswer
        {
            get { return _isshortAnswer; }
            set { _isshortAnswer = value; }
        }
        private void SetQuestion(XElement QuestionElement)
        {
            // The text is cleared first so that a null or unnamed question leaves none of the
            // previous question's text behind.
            QuestionTextBlock.Text = string.Empty;
            if (QuestionElement == null)
            {
                QuestionTitleLabel.Content = GlobalSetting.GetLocalizationString("NoQuestions");
                return;
            }
            if (QuestionElement.Element("Question") != null)
            {
                // The method accepts either a Question element or a wrapper around one, and uses
                // the wrapper's first Question child.
                QuestionElement = QuestionElement.Element("Question");
            }
            if (QuestionElement.Attribute("QuestionName") == null)
            {
                QuestionTitleLabel.Content = GlobalSetting.GetLocalizationString("NoQuestions");
                return;
            }
            QuestionTitleLabel.Content = _defaultTitleContent;
            QuestionTextBlock.Text = string.Format(GlobalSetting.GetLocalizationString("QuestionName"), QuestionElement.Attribute("QuestionName").Value);
            int i = 0;
            foreach (var v in QuestionElement.Elements("Answer"))
            {
                i++;
                // Numbering starts at 1, so two answers A and B append "\t1. A\n\n\t2. B\n\n";
                // each Answer is expected to carry an AnswerName attribute.
                QuestionTextBlock.Text += string.Format("\t{0}. {1}\n\n", i, v.Attribute("AnswerName").Value);
            }
        }
        public void Show(Canvas target)
        {
            // ActualWidth and ActualHeight are used, so the canvas should already be laid out for
            // the control to fill it.
            Width = target.ActualWidth;
            Height = target.ActualHeight;
            target.Children.Add(this);
            if (IsShortAnswer)
            {
                QuestionTitleLabel.Visibility = HrGrid.Visibility = Visibility.Collapsed;
                // Collapsing the label and rule does not free their row, so the row height is also
                // set to zero; the other branch sets it back to 44.
                TitleRowDefinition.Height = new GridLength(0);
            }
            else
            {
                QuestionTitleLabel.Visibility = HrGrid.Visibility = Visibility.Visible;
                TitleRowDefinition.Height = new GridLength(44);
            }
        }
        public void Remove(Canvas target)
        {
            target.Children.Remove(this);
        }
    }
}
