/*
 * Handles the line button. Click puts the shared PlayFunction state into line drawing with a
 * normal screen, then hides the DrawBox given to the constructor and marks it closed.
 */
using System.Windows;
using eBook.Model;
using eBook.Utility;
using eBook.Control;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 当点击划线按钮键后，根据设置的启动模式来进行屏幕操作
    /// </summary>
    public class LineFunction : ButtonClick
    {        
        /// <summary>
        /// 获取DrawBox
        /// </summary>
        private DrawBox drawBox;

        /// <summary>
        /// 获取DrawBox
        /// </summary>
        /// <param name="db"></param>
        public LineFunction(DrawBox db) 
        {
            // Click uses this reference directly, so a null DrawBox would fail there instead of
            // here.
            drawBox = db;
        }

        public void click()
        {
            PlayFunction.DrawingType = DrawingType.Line;//设定是划线
            PlayFunction.ScreenOpState = ScreenOpState.Normal;//设置屏幕为正常状态
            // The control is collapsed and the drawBoxState flag is set, so what is shown and the
            // tracked state agree.
            drawBox.Visibility = Visibility.Collapsed;//隐藏画布
            PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;//设定画布状态为关闭
        }
    }
}
