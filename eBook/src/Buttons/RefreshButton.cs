/*
 * Creates the refresh button: the "SelectionZoomRefreshback" image with a localized tooltip, and a
 * Refresh handler on click. The given ButtonMove is stored before the mouse events are attached.
 * IsMoveable is not assigned here, so it keeps the value the base class gives it.
 */
#region 引用
using System.Windows.Controls;
using System.Windows.Media;

using eBook.Control;
using eBook.Utility;
using eBook.Buttons.ClickFunction;
#endregion

namespace eBook.Buttons
{
    public class RefreshButton : ButtonBase
    {
        public RefreshButton(ButtonMove bm) {

            Button = new Image();

            //============语言版本==============
            System.Windows.Data.Binding b = new System.Windows.Data.Binding();
            b.Source = Resources.Localization.RefreshButton;
            b.Mode = System.Windows.Data.BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b); 
            //=================================

            ImageFileName = "SelectionZoomRefreshback";
            setUnPressImage();
            (Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            buttonMove = bm;
            buttonClick = new Refresh();
            state = "Refresh";
            addMouseEvent();

        }
    }
}
