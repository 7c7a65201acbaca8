/*
 * Builds the zoom-up toolbar button. It is an image with a localized one-way tooltip and a
 * UniformToFill stretch. Clicks go through the attached behavior to a ZoomUp handler, the button
 * keeps the given ButtonMove, and its state string is "ZoomUp".
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Buttons.ClickFunction;
using eBook.Utility;
using eBook.Control;
using System.Windows.Interactivity;
using System.Windows.Data;
using eBook.Resources;
using eBook.Model;

namespace eBook.Buttons
{
    /// <summary>
    /// 按鈕類型-放大拉幕
    /// </summary>
    public class ZoomUpButton : ButtonBase
    {
        public ZoomUpButton(ButtonMove bm)
        {
            //button control item
            Button = new Image();
            //tooltip binding
            Binding b = new Binding();
            b.Source = Localization.ZoomUp;
            b.Mode = BindingMode.OneWay;
            // The tooltip follows the localized ZoomUp text one-way, so a language change updates
            // it.
            Button.SetBinding(ToolTipService.ToolTipProperty, b);
            //button image set
            this.ImageFileName = "zoomup";
            //set unpress image
            this.setUnPressImage();
            //固定比例
            (Button as Image).Stretch = Stretch.UniformToFill;
            //click event
            this.behavior.Attach(this.Button);
            // Each button builds its own ZoomUp handler, and that handler receives the click.
            this.buttonClick = new ZoomUp();
            this.buttonMove = bm;
            // The state is a literal string here, while the line and hide-mode buttons take theirs
            // from an enum name.
            this.state = "ZoomUp";
            this.addMouseEvent();
        }
    }
}
