/*
 * Builds the zoom-out toolbar button: an Image whose tooltip is bound one-way to the localized
 * ZoomOutButton text, showing the unpressed "btnzoomout" picture stretched to fill. A ZoomOut
 * click function performs the action, and the given ButtonMove and the "ZoomOut" state are kept
 * for the base class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using eBook.utility;
using System.Windows.Controls.Primitives;
using eBook.Utility;
using eBook.Control;
using System.Windows.Media.Animation;
using WhiteBoard;
using eBook.Pages;

namespace eBook.Buttons
{
    /// <summary>
    /// 缩小按钮
    /// </summary>
    public class ZoomOutButton : ButtonBase
    {
        public ZoomOutButton(ButtonMove bm)
        {
            Button = new Image();
            System.Windows.Data.Binding temp = new System.Windows.Data.Binding();
            temp.Source = eBook.Resources.Localization.ZoomOutButton;
            temp.Mode = System.Windows.Data.BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, temp);
            
            ImageFileName = "btnzoomout";
            setUnPressImage();
            (Button as Image).Stretch = Stretch.Fill;
            behavior.Attach(Button);

            buttonClick = new eBook.Buttons.ClickFunction.ZoomOut();
            this.buttonMove = bm;
            state = "ZoomOut";
            // Mouse events are wired last, once Button, buttonClick and buttonMove are all set.
            this.addMouseEvent();
        }

    }
 
}
