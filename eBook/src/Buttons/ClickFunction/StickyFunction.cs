/*
 * Toggles sticky-note insertion based on the state of the button registered as "Sticky". When that
 * button reports not pressed, the insert type becomes Sticky and the book is refreshed. Otherwise
 * the drawing, inserting and dragging state in PlayFunction and GlobalSetting is reset to plain
 * object selection.
 */
#region 引用
using System.Windows.Controls;
using eBook.Model;
using System.Windows;
using ImageTools;
using ImageTools.IO.Png;
using Microsoft.Expression.Interactivity;
using Microsoft.Expression.Interactivity.Core;
using eBook.WebService;
using eBook.Sync;
using eBook.Control;
using eBook.Utility;
using System.Xml.Serialization;
#endregion

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 座右铭按钮的业务逻辑
    /// </summary>
    public class StickyFunction : ButtonClick
    {
        public void click()
        {
            switchon = ButtonController.Controller.GetButton("Sticky").isPressed;
            if (switchon == false)
            {
                PlayFunction.objectInsertType = ObjectInsertType.Sticky;
                PlayFunction.BookRefreshMethod();
            }
            else
            {
                PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                PlayFunction.DrawingType = DrawingType.None;
                PlayFunction.objectInsertType = ObjectInsertType.None;
                GlobalSetting.IsDraging = false;
                PlayFunction.resetDragingValue();
            }
        }
        /// <summary>
        /// Holds the pressed state read on the last click; it is overwritten at the start of every
        /// click.
        /// </summary>
        private bool switchon = false;
    }
}
