/*
 * Creates the single-page navigation button: the "btnSingle" image with a localized tooltip, a
 * SinglePage click handler and the given ButtonMove.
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
    /// <summary>
    /// 单页跳转按钮
    /// </summary>
    public class SinglePageButton : ButtonBase
    {
        public SinglePageButton(ButtonMove bm) {
            Button = new Image();

            //============语言版本==============
            System.Windows.Data.Binding b = new System.Windows.Data.Binding();
            b.Source = Resources.Localization.SinglePageButton;
            b.Mode = System.Windows.Data.BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b); 
            //=================================

            ImageFileName = "btnSingle";
            setUnPressImage();
            (Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new SinglePage();
            buttonMove = bm;
            // The state string is the name of OperationMode.Presentation rather than a label of
            // its own, which ties this button to that operation mode's name.
            state = OperationMode.Presentation.ToString();
            addMouseEvent();
        }

    }
}
