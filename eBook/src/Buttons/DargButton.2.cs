/*
 * Builds the DargButton: an Image whose tooltip is bound one-way to Localization.DragButton, whose
 * click action is DargBook and whose movement handler is the given ButtonMove. Button is created
 * first because the binding, the unpressed image, the behavior attach and addMouseEvent all act on
 * it. addMouseEvent is called last, after the click action, ButtonMove and state are assigned.
 */
using eBook.Buttons.ClickFunction;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using SLMitsuControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using eBook.Control;
using System.Windows.Interactivity;
using System.ComponentModel.Composition;
using Microsoft.Expression.Interactivity.Layout;
using System.Windows.Browser;
using Microsoft.Expression.Media.Effects;
using System.Windows.Data;

namespace eBook.Buttons
{
    public class DargButton : ButtonBase
    {

        public DargButton(ButtonMove bm)
        {
            Button = new Image();
            Binding b = new Binding();
            b.Source = Localization.DragButton;
            b.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b);

            setUnPressImage();
            

            (Button as Image).Stretch = Stretch.Fill;

            this.behavior.Attach(Button);
            this.buttonClick = new DargBook();


            this.buttonMove = bm;
            
            // ScreenOpState.Drag.ToString() gives the enum member's name, "Drag".
            this.state = ScreenOpState.Drag.ToString();

            this.addMouseEvent();

        }


    }
}
