/*
 * Builds the clue button as an Image whose tooltip is bound one-way to
 * Localization.ShowClueButton, with the image name showcue set before setUnPressImage runs and
 * Uniform stretch. It then attaches the shared behavior, installs a ShowClue click action, the
 * given ButtonMove and the state "ShowClue", and only after all of that registers mouse events.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using eBook.MouseTracer;
using eBook.Utility;
using eBook.Resources;
using System.Windows;
using eBook.Buttons.ClickFunction;
using eBook.Buttons.Button;
using eBook.Model.PlayFunction;

namespace eBook.Buttons
{
    /// <summary>
    /// 解題按钮
    /// </summary>
    public class ShowClueButton : ButtonBase
    {
        /// <summary>
        /// 解題按钮
        /// </summary>
        /// <param name="bm">依動作設定ButtonMove.</param>
        public ShowClueButton(ButtonMove bm)
        {
            Button = new Image();

            Binding binding = new Binding();
            binding.Source = Localization.ShowClueButton;
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            ImageFileName = "showcue";
            setUnPressImage();


            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            
            buttonClick = new ShowClue();
            buttonMove = bm;
            state = "ShowClue";

            addMouseEvent();
        }
    }
}
