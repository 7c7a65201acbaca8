/*
 * Builds the save-layout button: a one-way tooltip bound to Localization.SaveButton, the
 * btnsavelayoutstate image from the Q folder in its unpressed form, and the SaveToolBarSetting
 * click handler. It takes no ButtonMove and sets IsMoveable to false.
 */
using System.Windows.Controls;
using eBook.Resources;
using System.Windows.Data;
using System.Windows;
using eBook.Utility;
using static eBook.Model.PlayFunction;
using System.Windows.Media;
using eBook.Model.ObjectV2;

namespace eBook.Buttons
{
    public class SaveToolBarSettingButton : ButtonBase
    {
        public SaveToolBarSettingButton()
        {
            Button = new Image();
            Binding bind = new Binding();
            bind.Source = Localization.SaveButton;
            bind.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bind);
            this.ImageDir = "/eBook;component/Images/Q/";
            this.ImageFileName = "btnsavelayoutstate";
            setUnPressImage();
            (this.Button as Image).Stretch = Stretch.UniformToFill;
            this.behavior.Attach(this.Button);
            IsMoveable = false;
            buttonClick = new ClickFunction.SaveToolBarSetting();
            state = "SaveToolBarSetting";
            addMouseEvent();
        }
    }
}
