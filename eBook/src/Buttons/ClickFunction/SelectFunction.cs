/*
 * Click action that puts the screen into object selection, clears any drawing type and resets the
 * dragging flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using eBook.Model;
using eBook.Utility;
using eBook.Control;

namespace eBook.Buttons.ClickFunction
{
    public class SelectFunction : ButtonClick
    {
        public void click()
        {
            PlayFunction.ScreenOpState = eBook.Utility.ScreenOpState.ObjectSelecting;
            PlayFunction.DrawingType = DrawingType.None;
            GlobalSetting.IsDraging = false;
        }

        /// <summary>
        /// Keeps the first toolbar button with state "BlackBrush" in blackpenbutton; with no match
        /// the field is left as is, and a match that is not a BrushButton stores null.
        /// </summary>
        private void GetBlackPen()
        {
            var list = PlayFunction.toolBarSetting.Buttons;
            var l = list.Where(i => i.state == "BlackBrush");

            if (l != null)
            {
                if (l.Count() > 0)
                {
                    blackpenbutton = l.ToList()[0] as BrushButton;
                }
            }
        }

        private BrushButton blackpenbutton = null;
    }
}
