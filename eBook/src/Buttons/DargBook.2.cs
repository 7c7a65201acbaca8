/*
 * Click handler that enters drag mode: the screen state becomes Drag, any active drawing tool is
 * cleared to None, and GlobalSetting.IsDraging is set to true.
 */
using eBook.Buttons.ClickFunction;
using System.Windows.Controls;
using eBook.Utility;
using eBook.Resources;
using eBook.Model;

namespace eBook.Buttons
{
    public class DargBook : ButtonClick
    {
        public void click()
        {
            PlayFunction.ScreenOpState = Utility.ScreenOpState.Drag;
            PlayFunction.DrawingType = DrawingType.None;
            GlobalSetting.IsDraging = true;
        }

    }
}
