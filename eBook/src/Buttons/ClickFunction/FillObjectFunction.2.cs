/*
 * Switches the shared PlayFunction state into fill mode. The drawing box is marked closed and the
 * drawing type is set to Fill.
 */
using eBook.Model;
using eBook.Control;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class FillObjectFunction : ButtonClick
    {

        #region ButtonClick Members

        public void click()
        {
            // In PPT-style page-turn mode the screen stays Normal, and object selection is not
            // entered.
            if (Config.OverPage)//如果状态是可PPT式翻页
                PlayFunction.ScreenOpState = ScreenOpState.Normal;
            else
                PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting; //设置屏幕为选颜色的状态
            PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;//设定画布状态为关闭
            PlayFunction.DrawingType = DrawingType.Fill;//设定扭为填充
        }

        #endregion
    }
}
