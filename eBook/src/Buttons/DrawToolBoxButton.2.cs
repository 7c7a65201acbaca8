/*
 * Builds the pencil toolbar button and, as a side effect, creates the shared drawing box: a hidden
 * 410 by 310 panel with Canvas.Top 100 and Canvas.Left 150, added to the toolbar's centre panel
 * and stored in CalvaVo.DrawBox. The button's click runs DrawToolBoxFunction, and construction
 * sets PlayFunction.drawBoxState to closed, with the button's state string holding the same value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Buttons.ClickFunction;
using eBook.Control;
using eBook.Resources;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons
{
    public class DrawToolBoxButton : ButtonBase
    {
        public DrawToolBoxButton(ButtonMove bm)
        {
            Button = new Image();
            Binding binding = new Binding
            {
                Source = Localization.DrawToolBoxButton,
                Mode = BindingMode.OneWay
            };

            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            ImageFileName = "cursor_pencil";
            setUnPressImage();
            ((Image)Button).Stretch = Stretch.Uniform;
            this.behavior.Attach(Button);

            // Each construction replaces CalvaVo.DrawBox and adds another box to the toolbar centre
            // panel, so build this button only once.
            CalvaVo.DrawBox = new DrawBox();
            CalvaVo.DrawBox.Width = 410;
            CalvaVo.DrawBox.Height = 310;
            CalvaVo.DrawBox.SetValue(Canvas.TopProperty, (double)(100));
            CalvaVo.DrawBox.SetValue(Canvas.LeftProperty, (double)(150));
            // The box starts collapsed, which agrees with the DrawBoxClose state set further down.
            CalvaVo.DrawBox.Visibility = Visibility.Collapsed;
            ((Panel)CalvaVo.ToolBar.Center).Children.Add(CalvaVo.DrawBox);

            buttonClick = new DrawToolBoxFunction();
            buttonMove = bm;
            PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;
            // state holds the enum member's name as text, that is "DrawBoxClose".
            state = (DrawBoxState.DrawBoxClose).ToString();
            addMouseEvent();
        }
    }
}
