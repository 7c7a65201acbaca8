/*
 * Builds the toolbar button whose click action is TextToolBoxWindow, with a localized tooltip and
 * an image set through setImage. The first instance also creates the single TextToolBox shared
 * through PlayFunction.textToolBox. That box is 410 by 310, placed at Left 150 and Top 100,
 * collapsed, with its state marked closed, and is added to the toolbar's center panel. Later
 * instances reuse that box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using eBook.Resources;

using eBook.Control;
using System.Windows.Data;
using eBook.Utility;
using eBook.Model;
using eBook.Buttons.ClickFunction;


namespace eBook.Buttons
{
    public class TextToolBoxWindowButton : ButtonBase
    {

        public TextToolBoxWindowButton()
        {
            Button = new Image();

            Binding tbindCmbBorderStyle = new Binding();
            tbindCmbBorderStyle.Source = eBook.Resources.Localization.TextToolBoxWindowButton;
            tbindCmbBorderStyle.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, tbindCmbBorderStyle);

            ImageFileName = "btnTextBox";
            setImage();

            (Button as Image).Stretch = System.Windows.Media.Stretch.Fill;
            behavior.Attach(Button);

            buttonClick = new TextToolBoxWindow();
            IsMoveable = false;

            // Because of this null check the box is built once; size, position and closed state
            // are only applied to that first box, not reset by later buttons.
            if (PlayFunction.textToolBox == null)
            {
                PlayFunction.textToolBox = new TextToolBox();
                PlayFunction.textToolBox.Width = 410;
                PlayFunction.textToolBox.Height = 310;

                PlayFunction.textToolBox.SetValue(Canvas.TopProperty, 100.0);
                PlayFunction.textToolBox.SetValue(Canvas.LeftProperty, 150.0);

                PlayFunction.textToolBox.Visibility = Visibility.Collapsed;
                PlayFunction.textToolBoxState = TextToolBoxState.TextToolBoxClose;
                // Needs CalvaVo.ToolBar to exist already when the first instance of this button is
                // built.
                CalvaVo.ToolBar.Center.Children.Add((UIElement)PlayFunction.textToolBox);
            }


            state = "TextToolBox";
            addMouseEvent();
        }
    }
}
