/*
 * Switches the reader into zoom-up mode and scales the page so the play control's width fills the
 * canvas width. It then translates the page so the upper part of the control comes into view,
 * refreshes the flip content, and finishes by running the DargBook click.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 拉幕功能(填滿畫面寬度)
    /// </summary>
    public class ZoomUpFillWidth : ButtonClick
    {
        public void click()
        {
            if (!PlayFunction.CanChangeRaioAndLayoutState) return;
            //設定閱讀器為拉幕模式
            PlayFunction.ScreenOpState = ScreenOpState.ZoomUp;

            //點擊點
            double pointX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth / 2;
            // The reference point is the centre of the play control.
            double pointY = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight / 2;
            
            //等比例由寬帶放大
            //放大比例
            double szRatio = PlayFunction.CalvaVo.CanvasBase.ActualWidth / PlayFunction.PlayControlProperty.PlayControlWidth;
            //縮放 X 所需要的比例
            double scaleX = szRatio;
            //縮放 Y 所需要的比例
            double scaleY = szRatio;
            //縮放後移動至點擊點
            double aftzoomx = 0;
            double aftzoomy = 0;
            double alltransx = 0;
            double alltransy = 0;
            //綜合物件拉幕到至中時的狀況
            double changeopx = PlayFunction.PlayControlProperty.PlayControlOffsetX;
            double changeopy = PlayFunction.PlayControlProperty.PlayControlOffsetY;
            // aftzoomx equals pointX, so the X shift is only -offsetX * scale. aftzoomy is a
            // quarter of the height down, so the Y shift is (H/4 - offsetY) * scale. Example: H =
            // 800, offsetY = 0 and scale 2 give a Y shift of 400.
            aftzoomx = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.PlayControlWidth * 0.5;
            aftzoomy = PlayFunction.PlayControlProperty.PlayControlY + PlayFunction.PlayControlProperty.PlayControlHeight * 0.25;
            alltransx = (aftzoomx - pointX + changeopx) * -1 * scaleX;
            alltransy = (aftzoomy - pointY + changeopy) * -1 * scaleY;

            ZoomUtility zoom = new ZoomUtility();
            zoom.ScaleCommand(PlayFunction.CalvaVo.gridTranslateTransform, CalvaVo.ToolBar, scaleX, scaleY, alltransx, alltransy);
            zoom.FlashRefreshMethod(false, PlayFunction.CalvaVo.flipContent, PlayFunction.CalvaVo.ConatinerOfContentGrid);

            // A new DargBook instance is clicked at the end, after the scale and refresh have been
            // applied.
            new DargBook().click();
        }
    }
}
