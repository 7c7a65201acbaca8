/*
 * Creates the image button that runs SwitchToolBarSetting on click, with a one-way localized
 * tooltip and the settool icon.
 */
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
using System.Windows.Data;
using System.Windows.Interactivity;

namespace eBook.Buttons
{
    public class SwitchToolBarSettingButton : ButtonBase
    {
        public SwitchToolBarSettingButton(ButtonMove bm)
        {
            Button = new Image();
            Binding myBinding = new Binding();
            myBinding.Source = Resources.Localization.SwitchToolBarSettingButton;
            myBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, myBinding);
            
            ImageFileName = "settool";
            // This uses setImage rather than setUnPressImage, and IsImageChangeable is set to
            // false only after the image has been loaded.
            setImage();
            IsImageChangeable = false;
            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new SwitchToolBarSetting();
            // The ButtonMove from the caller is stored as given.
            buttonMove = bm;
            state = "SwitchToolBarSetting";
            addMouseEvent();
        }
    }
}
