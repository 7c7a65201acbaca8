/*
 * Image toolbar button with a localized tooltip and the btnSelect icon; clicking it runs
 * SelectFunction, which puts the screen into object-selecting mode. Its state string is the enum
 * name of that same mode, ScreenOpState.ObjectSelecting.
 */
using System.Windows.Controls;
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using eBook.Utility;

namespace eBook.Buttons
{
    public class SelectButton : ButtonBase
    {
        public SelectButton(ButtonMove bm)
        {
            Button = new Image();

            //設定按鈕的名稱
            ((Image)Button).SetBinding(ToolTipService.ToolTipProperty, new System.Windows.Data.Binding { Source = Resources.Localization.SelectButton, Mode = System.Windows.Data.BindingMode.OneWay });

            ImageFileName = "btnSelect";
            setUnPressImage();
            ((Image)Button).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);

            buttonClick = new SelectFunction();
            buttonMove = bm;

            state = ScreenOpState.ObjectSelecting.ToString();

            addMouseEvent();

        }
    }
}
