/*
 * Builds the favorites toolbar button: a stretched myfavorite image with a localized tooltip, a
 * MyFavoriteFunction click action and the state key "MyFavorite". It is marked movable, and mouse
 * events are wired only after the click and move handlers are in place.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using eBook.Buttons.ClickFunction;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons
{
    public class MyFavoriteButton : ButtonBase
    {
        public MyFavoriteButton(ButtonMove bm)
        {
            #region 按鈕設定
            Button = new Image();
            Binding b = new Binding();
            b.Source = Localization.MyFavoriteButton;
            b.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b);
            ImageFileName = "myfavorite";
            setUnPressImage();
            (Button as Image).Stretch = Stretch.Fill;
            behavior.Attach(Button);
            #endregion
            buttonClick = new MyFavoriteFunction();
            IsMoveable = true;
            state = "MyFavorite";
            buttonMove = bm;
            addMouseEvent();
        }
    }
}
