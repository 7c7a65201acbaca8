/*
 * Builds the zoom-out button as an Image with a localized tooltip and its unpressed image. The
 * button uses ZoomOut as its click action and registers mouse events once the move handler and
 * state are stored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using System.Windows.Media;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using eBook.Buttons.ClickFunction;

namespace eBook.Buttons
{
    public class ZoomOutButton : ButtonBase
    {
        public ZoomOutButton(ButtonMove bm)
        {
            Button = new Image();
            // The tooltip is bound one-way to the localized ZoomOutButton text instead of being
            // set as a fixed string.
            var tb = new Binding();
            tb.Source = Localization.ZoomOutButton;
            tb.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, tb);
            ImageFileName = "btnzoomout";
            
            setUnPressImage();
            (Button as Image).Stretch = Stretch.Uniform;
          
            behavior.Attach(Button);
            buttonClick = new ZoomOut();
            this.buttonMove = bm;
            this.state = "ZoomOut";
            addMouseEvent();
        }
    }
}
