/*
 * Builds the next-page button as an Image whose tooltip is bound one-way to
 * Localization.NextPageButton, with the image name btnnextpage set before setUnPressImage runs and
 * Uniform stretch. It then attaches the shared behavior, installs a NextPage click action, the
 * given ButtonMove and the state "NextPage", and registers mouse events last.
 */
using System.Windows.Controls;
using System.Windows.Data;
using eBook.Resources;
using eBook.Buttons.ClickFunction;

namespace eBook.Buttons
{
    /// <summary>
    /// 下一頁按钮
    /// </summary>
    public class NextPageButton : ButtonBase
    {
        /// <summary>
        /// 下一頁按钮
        /// </summary>
        /// <param name="bm">依動作設定ButtonMove.</param>
        public NextPageButton(ButtonMove bm)
        {
            Button = new Image();

            Binding binding = new Binding();
            binding.Source = Localization.NextPageButton;
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            ImageFileName = "btnnextpage";
            setUnPressImage();

            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);

            buttonClick = new NextPage();
            buttonMove = bm;
            state = "NextPage";

            addMouseEvent();
        }
    }
}
