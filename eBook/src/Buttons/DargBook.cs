/*
 * Puts the book into drag mode on click. The screen operation becomes Drag, any drawing tool is
 * cleared, the global dragging flag is raised, and the cursor becomes a 25 by 25 hand image.
 */
using System.Windows.Controls;
using System.Windows.Browser;
using eBook.Utility;
using System.Windows;
using eBook.WebService;
using eBook.Control;
using eBook.Resources;
using eBook.Model;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace eBook.Buttons
{
    public class DargBook : ButtonClick
    {
        #region ButtonClick 成员

        public void click()
        {
            eBook.Model.PlayFunction.ScreenOpState = Utility.ScreenOpState.Drag;
            eBook.Model.PlayFunction.DrawingType=DrawingType.None;
            GlobalSetting.IsDraging = true;
            eBook.Model.PlayFunction.customizeCursor = Utility.CustomizeCursor.Hand;
            eBook.Model.PlayFunction.ChangeCursorImage("Q", eBook.Model.PlayFunction.ImgCursor, 25, 25, null);
        }
        #endregion
    }

}
