/*
 * Builds the button that opens the text toolbox and makes sure the shared TextToolBox panel
 * exists. The panel is created only when PlayFunction has none yet, so later buttons reuse it. It
 * is placed at left 150, top 100 in the toolbar's Center canvas, starts collapsed, and has
 * textToolBoxState set to closed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using eBook.Buttons.ClickFunction;
using eBook.Control;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons
{
    public class TextToolBoxWindowButton : ButtonBase
    { 

        public TextToolBoxWindowButton()
        {
            #region 按鈕設定
            Button = new Image();
            Binding b = new Binding();
            b.Source = Localization.TextToolBoxWindowButton;
            b.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b);

            ImageFileName = "btnTextBox";
            // With button group "ey" the image name gets an "ey" prefix, so btnTextBox becomes
            // eybtnTextBox; setImage runs afterwards and therefore sees the final name.
            if (Config.ButtonGroup == "ey")
            {
                ImageFileName = "ey" + ImageFileName;
            }
            setImage();
            (Button as Image).Stretch = Stretch.Fill;
            behavior.Attach(Button);
            #endregion
            buttonClick = new TextToolBoxWindow();
            // This button takes no ButtonMove and is not movable.
            IsMoveable = false;


            //宣告TextToolBox
            if (PlayFunction.textToolBox == null)
            {
                PlayFunction.textToolBox = new TextToolBox();
                PlayFunction.textToolBox.Width = 410;
                PlayFunction.textToolBox.Height = 310;
                PlayFunction.textToolBox.SetValue(Canvas.TopProperty, 100.0);
                PlayFunction.textToolBox.SetValue(Canvas.LeftProperty, 150.0);
                PlayFunction.textToolBox.Visibility = Visibility.Collapsed;
                PlayFunction.textToolBoxState = TextToolBoxState.TextToolBoxClose;
                CalvaVo.ToolBar.Center.Children.Add(PlayFunction.textToolBox);
            }


            state = "TextToolBox";

            addMouseEvent();
        }
    }
}
