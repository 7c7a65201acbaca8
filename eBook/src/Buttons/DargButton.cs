/*
 * Builds the drag toolbar button: an image with a one-way bound localized tooltip, the unpressed
 * btnDrag picture, an attached behavior and a DargBook click action. Its state key is the name of
 * the Drag screen state. Mouse events are wired last, after buttonClick and buttonMove are set.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using eBook.Buttons.ClickFunction;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons
{
    public class DargButton : ButtonBase
    {
        public DargButton(ButtonMove bm)
        {
            #region 按鈕設定
            Button = new Image();
            Binding b = new Binding();
            b.Source = Localization.DragButton;
            b.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b);
            ImageFileName = "btnDrag";
            setUnPressImage();
            (Button as Image).Stretch = Stretch.Fill;
            behavior.Attach(Button);
            #endregion
            buttonClick = new DargBook();   //為指向 DargBook 的Function指標
            buttonMove = bm;

            state = ScreenOpState.Drag.ToString();
            addMouseEvent();
        }
    }
}
