/*
 * Builds a toolbar image button that cannot be moved, with a localized one-way tooltip and
 * SaveToolBarSetting as its click action. The image must exist before the binding, setUnPressImage
 * and behavior.Attach act on it. ImageDir is set before setUnPressImage so the image is looked up
 * there, and addMouseEvent runs last.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using eBook.Resources;

using eBook.Control;
using System.Windows.Data;
using eBook.Utility;
using eBook.Model;
using eBook.Buttons.ClickFunction;


namespace eBook.Buttons
{
    public class SaveToolBarSettingButton : ButtonBase
    {

        public SaveToolBarSettingButton()
        {
            Button = new Image();

            Binding tbindCmbBorderStyle = new Binding();
            tbindCmbBorderStyle.Source = eBook.Resources.Localization.SaveButton;
            tbindCmbBorderStyle.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, tbindCmbBorderStyle);

            ImageDir = "/eBook;component/Images/Q/";
            ImageFileName = "btnsavelayoutstate";
            setUnPressImage();

            (Button as Image).Stretch = System.Windows.Media.Stretch.Fill;
            behavior.Attach(Button);
            IsMoveable = false;

            buttonClick = new SaveToolBarSetting();

            state = "SaveToolBarSetting";
            addMouseEvent();
        }

    }
}
