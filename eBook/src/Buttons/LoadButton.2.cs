/*
 * Builds the image button that runs the Load click function, with a one-way localized tooltip and
 * an icon taken from the Images/Q folder.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Data;

namespace eBook.Buttons
{
    /// <summary>
    /// 重新整理網頁
    /// </summary>
    public class LoadButton : ButtonBase
    {
        public LoadButton(ButtonMove bm)
        {
            Button = new Image();
            Binding myBinding = new Binding();
            myBinding.Source = Resources.Localization.LoadButton;
            myBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, myBinding);

            // The directory is set before setUnPressImage is called, so both the directory and the
            // file name are in place when the image is set.
            ImageDir = "/eBook;component/Images/Q/";
            ImageFileName = "btnload";
            setUnPressImage();
            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new eBook.Buttons.ClickFunction.Load();
            buttonMove = bm;
            state = "Load";
            addMouseEvent();
        }
    }
}
