/*
 * Selects the erase drawing tool and resets the screen operation state to Normal, leaving for
 * example partial zoom-in.
 */
using System.Windows;

using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class Erase : ButtonClick
    {
        /// <summary>
        /// 點擊效果
        /// </summary>
        public void click()
        {
            PlayFunction.DrawingType = DrawingType.Erase;
            PlayFunction.ScreenOpState = ScreenOpState.Normal;
        }
    }
}
