/*
 * Builds the exam button as an Image whose tooltip is bound one-way to Localization.ExamButton,
 * with the image name btnExam set before setUnPressImage runs and Uniform stretch. It then
 * attaches the shared behavior, installs an ExamMode click action and the given ButtonMove, sets
 * the state, and registers mouse events last.
 */
using System.Windows.Controls;
using System.Windows.Data;
using eBook.Utility;
using eBook.Resources;
using eBook.Buttons.ClickFunction;

namespace eBook.Buttons
{
    /// <summary>
    /// 測驗按钮
    /// </summary>
    public class ExamButton : ButtonBase
    {
        /// <summary>
        /// 測驗按钮
        /// </summary>
        /// <param name="bm">依動作設定ButtonMove.</param>
        public ExamButton(ButtonMove bm)
        {
            Button = new Image();

            Binding binding = new Binding();
            binding.Source = Localization.ExamButton;
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            ImageFileName = "btnExam";
            setUnPressImage();

            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);

            buttonClick = new ExamMode();
            buttonMove = bm;
            // state holds the name string of OperationMode.Practice, not the enum value.
            state = OperationMode.Practice.ToString();

            addMouseEvent();
        }
    }
}
