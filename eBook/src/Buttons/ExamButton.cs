/*
 * Builds an Image-based toolbar button for ExamMode. Its tooltip is bound one-way to
 * Localization.ExamButton, it loads the "btnExam" unpressed image and it uses the caller's
 * ButtonMove. addMouseEvent is called last, after the image, click action, mover and state are all
 * assigned.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using eBook.Buttons.ClickFunction;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons
{
    public class ExamButton:ButtonBase
    {
        
        public ExamButton(
            ButtonMove bm
            )
        {
            this.Button = new Image();
            Binding tooltipBinding = new Binding();
            tooltipBinding.Source = Localization.ExamButton;
            tooltipBinding.Mode = BindingMode.OneWay;
            this.Button.SetBinding(ToolTipService.ToolTipProperty, tooltipBinding);

            this.ImageFileName = "btnExam";

             setUnPressImage();
            (this.Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new ExamMode();
            buttonMove = bm;
            // The state text is the enum member's name, "Practice", not its numeric value.
            state = OperationMode.Practice.ToString();
            addMouseEvent();
        }
    }
}
