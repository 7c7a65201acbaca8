/*
 * Builds the image button that runs the Load click function. It has a localized tooltip and takes
 * its images from the Q image folder, with the state string "Load".
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace eBook.Buttons
{
    public class LoadButton : ButtonBase
    {
        #region Constructor

        public LoadButton(ButtonMove bm)
        {
            Button = new Image();
            // A one-way binding makes the tooltip follow the localized LoadButton resource without
            // writing anything back to it.
            Binding bindingtooltip = new Binding();
            bindingtooltip.Source = eBook.Resources.Localization.LoadButton;
            bindingtooltip.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bindingtooltip);
            ImageDir = "/eBook;component/Images/Q/";
            ImageFileName = "btnload";
            setUnPressImage();
            (Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new ClickFunction.Load();
            buttonMove = bm;
            state = "Load";
            addMouseEvent();
        }

        #endregion
    }
}
