/*
 * A fixed 400 by 300 prompt with localized title and start labels that keeps itself centered on
 * CalvaVo's CanvasBase. Clicking its start border begins the exam through AnswerExam, removes the
 * prompt and hides the iPad tool panels.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using eBook.Buttons.ClickFunction;
using eBook.Model;
using eBook.Utility;

namespace eBook.Control
{
	public partial class StartQuiz: UserControl
	{
		public StartQuiz()
		{
			// 只讀取 XAML
			InitializeComponent();
		    Width = 400;
            Height = 300;
            TitleLabel.Content = GlobalSetting.GetLocalizationString("CreateExamButton");
            StartQuizLabel.Content = GlobalSetting.GetLocalizationString("StartQuiz");
			borderStartQuiz.MouseLeftButtonUp += BorderStartQuizOnMouseLeftButtonUp;
		    LayoutUpdated += OnLayoutUpdated;
		}
        /// <summary>
        /// Runs on every layout pass, so the prompt stays centered as the canvas or the prompt
        /// changes size.
        /// </summary>
        private void OnLayoutUpdated(object sender, System.EventArgs eventArgs)
        {
            ViewUtility.SetCenter(PlayFunction.CalvaVo.CanvasBase, this);
        }
		private void BorderStartQuizOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
		{
			var anwser = new AnswerExam();
			anwser.click();
			PlayFunction.CalvaVo.CanvasBase.Children.Remove(this);
			PlayFunction.CalvaVo.iPadToolsPanel.Visibility = Visibility.Collapsed;
			// The right-side panel is hidden only when that toolbar is configured.
			if (Config.rightSideiPadToolBar)
			{
				PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = Visibility.Collapsed;
			}
		}
		public void Show()
		{
			// The Contains check keeps repeated Show calls from adding the control twice.
			if (!PlayFunction.CalvaVo.CanvasBase.Children.Contains(this))
			{
				PlayFunction.CalvaVo.CanvasBase.Children.Add(this);
                ViewUtility.SetCenter(PlayFunction.CalvaVo.CanvasBase, this);
			}
		}
	}
}
