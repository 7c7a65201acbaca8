/*
 * Builds the explorer button as an Image whose tooltip is bound one-way to
 * Localization.ExplorerButton, with the image name btnexplorer set before setUnPressImage runs and
 * Uniform stretch. It then attaches the shared behavior, installs an ExecuteExplorer click action,
 * the given ButtonMove and the state "Explorer", and registers mouse events last.
 */
using System.Windows.Controls;
using System.Windows.Data;
using eBook.Resources;
using eBook.Buttons.ClickFunction;

namespace eBook.Buttons
{
    /// <summary>
    /// 瀏覽按钮
    /// </summary>
    public class ExplorerButton : ButtonBase
    {
        /// <summary>
        /// 瀏覽按钮
        /// </summary>
        /// <param name="bm">依動作設定ButtonMove.</param>
        public ExplorerButton(ButtonMove bm)
        {
            Button = new Image();

            Binding binding = new Binding();
            binding.Source = Localization.ExplorerButton;
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            ImageFileName = "btnexplorer";
            setUnPressImage();

            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);

            buttonClick = new ExecuteExplorer();
            buttonMove = bm;
            state = "Explorer";

            addMouseEvent();
        }
    }
}
