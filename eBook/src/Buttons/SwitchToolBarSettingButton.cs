/*
 * Builds the toolbar-setting switch button as an Image with a one-way localized tooltip, the
 * settool image, the SwitchToolBarSetting click handler and the given ButtonMove.
 */
using eBook.Resources;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media;

namespace eBook.Buttons
{
    public class SwitchToolBarSettingButton : ButtonBase
    {
        public SwitchToolBarSettingButton(ButtonMove bm)
        {
            Button = new Image();
            Binding bind = new Binding();
            bind.Source = Localization.SwitchToolBarSettingButton;
            bind.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bind);
            ImageFileName = "settool";
            setImage();
            // Cleared only after setImage has run for the initial image.
            IsImageChangeable = false;
            (Button as Image).Stretch = Stretch.UniformToFill;
            behavior.Attach(Button);
            buttonClick = new ClickFunction.SwitchToolBarSetting();
            buttonMove = bm;
            state = "SwitchToolBarSetting";
            addMouseEvent();
        }
    }
}
