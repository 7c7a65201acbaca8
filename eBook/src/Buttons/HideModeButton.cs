/*
 * Builds the toolbar button that hides the toolbar. It is an image with a localized one-way
 * tooltip and a UniformToFill stretch. Clicks go through the attached behavior to a
 * ToolBarHideMode handler, and the button keeps the ButtonMove it is given.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Buttons.ClickFunction;
using System.Windows.Interactivity;
using System.Windows.Data;
using eBook.Resources;
using eBook.Utility;
using eBook.Model;

namespace eBook.Buttons
{
    /// <summary>
    /// 按鈕類型-隱藏模式
    /// </summary>
    public class HideModeButton : ButtonBase
    {
        public HideModeButton(ButtonMove bm)
        {
            //button control item
            Button = new Image();
            Binding b = new Binding();
            b.Source = Localization.HideModeButton;
            b.Mode = BindingMode.OneWay;
            // The tooltip is bound one-way to the localized text, so text changes reach the
            // tooltip but never flow back.
            Button.SetBinding(ToolTipService.ToolTipProperty, b);
            //button image set
            this.ImageFileName = "HideToolBar";
            //set unpress image
            this.setUnPressImage();
            //固定比例
            (Button as Image).Stretch = Stretch.UniformToFill;
            //click event
            this.behavior.Attach(this.Button);
            this.buttonClick = new ToolBarHideMode();
            this.buttonMove = bm;
            // The shared hide mode starts as Show while this button's state string is Hide, so the
            // two values differ on purpose at construction.
            PlayFunction.toolHideMode = ToolHideMode.Show;
            this.state = ToolHideMode.Hide.ToString();
            this.addMouseEvent();
        }
    }
}
