/*
 * Builds the save button as an Image whose tooltip is bound one-way to Localization.SaveButton.
 * Unlike the other buttons it also sets ImageDir to the Q image folder, along with the name
 * btnsave, before setUnPressImage runs. It attaches the shared behavior, installs a Save click
 * action, the given ButtonMove and the state "Save", and registers mouse events last.
 */
using System.Windows.Controls;
using System.Windows.Data;
using eBook.Resources;
using eBook.Buttons.ClickFunction;

namespace eBook.Buttons
{
    /// <summary>
    /// 儲存按钮
    /// </summary>
    public class SaveButton : ButtonBase
    {
        /// <summary>
        /// 儲存按钮
        /// </summary>
        /// <param name="bm">依動作設定ButtonMove.</param>
        public SaveButton(ButtonMove bm)
        {
            Button = new Image();

            Binding binding = new Binding();
            binding.Source = Localization.SaveButton;
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            ImageDir = "/eBook;component/Images/Q/";
            ImageFileName = "btnsave";
            setUnPressImage();

            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);

            buttonClick = new Save();
            buttonMove = bm;
            state = "Save";

            addMouseEvent();
        }
    }
}
