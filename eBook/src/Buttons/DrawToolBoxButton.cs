/*
 * Builds the drawing-toolbox button and, as part of construction, creates the shared drawing panel
 * it opens: DrawBoxV2 when Config.IsUseDrawBoxV2 is set, otherwise the older DrawBox. The panel is
 * stored on PlayFunction and placed at left 150, top 100 in the toolbar's Center canvas. It starts
 * collapsed, with drawBoxState set to closed.
 */
using System.Windows;
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
using eBook.Control;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons
{
    public class DrawToolBoxButton : ImageTextButton
    {
        public DrawToolBoxButton(ButtonMove bm)
        {
            #region 按鈕設定
            
            ImageFileName = "cursor_pencil";
            setUnPressImage();
            
            behavior.Attach(Button);
            #endregion

            // Only one of the two panels is created; the V2 panel is 410 by 410, while the older
            // one is 410 by 310.
            if (!Config.IsUseDrawBoxV2)
            {
                //宣告
                PlayFunction.DrawBox = new DrawBox();
                PlayFunction.DrawBox.Width = 410;
                PlayFunction.DrawBox.Height = 310;
                PlayFunction.DrawBox.SetValue(Canvas.TopProperty, 100.0);
                PlayFunction.DrawBox.SetValue(Canvas.LeftProperty, 150.0);
                PlayFunction.DrawBox.Visibility = Visibility.Collapsed;
                CalvaVo.ToolBar.Center.Children.Add(PlayFunction.DrawBox);
            }
            else
            {
                //宣告
                PlayFunction.DrawBoxV2 = new DrawBoxV2();
                PlayFunction.DrawBoxV2.Width = 410;
                PlayFunction.DrawBoxV2.Height = 410;
                PlayFunction.DrawBoxV2.SetValue(Canvas.TopProperty, 100.0);
                PlayFunction.DrawBoxV2.SetValue(Canvas.LeftProperty, 150.0);
                PlayFunction.DrawBoxV2.Visibility = Visibility.Collapsed;
                CalvaVo.ToolBar.Center.Children.Add(PlayFunction.DrawBoxV2);
            }
            buttonClick = new DrawToolBoxFunction();
            buttonMove = bm;

            PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;

            state = "DrawToolBox";
            addMouseEvent();
        }


    }

}
