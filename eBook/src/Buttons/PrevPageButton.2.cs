/*
 * Creates the previous-page image button with a tooltip bound one-way to a localized string and
 * the unpressed btnprevpage icon. Its click is handled by PrevPage, and the caller's ButtonMove is
 * stored.
 */
using System.Windows.Controls;
using eBook.Utility;
using System.Windows.Data;
using System.Windows.Interactivity;

namespace eBook.Buttons
{
    /// <summary>
    /// 上一頁的按鈕
    /// </summary>
    public class PrevPageButton : ButtonBase
    {
        public PrevPageButton(ButtonMove bm)
        {
            Button = new Image();
            Binding myBinding = new Binding();
            myBinding.Source = Resources.Localization.PrevPageButton;
            myBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, myBinding);

            ImageFileName = "btnprevpage";
            setUnPressImage();
            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new ClickFunction.PrevPage();
            buttonMove = bm;
            // The state name here is the plain string PrevPage rather than an enum value.
            state = "PrevPage";
            addMouseEvent();
        }
    }
}
