/*
 * On click, switches the shared PlayFunction drawing mode to line notes and then calls
 * BookRefreshMethod, so the book is refreshed under the new mode.
 */
using System.Windows.Controls;
using System.Windows.Browser;
using eBook.Utility;
using System.Windows;
using eBook.WebService;
using eBook.Control;
using eBook.Resources;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace eBook.Buttons.ClickFunction
{
    public class LineNote : ButtonClick
    {
        #region ButtonClick 成员

        public void click()
        {
            Model.PlayFunction.DrawingType = Utility.DrawingType.LineNotes;
            Model.PlayFunction.BookRefreshMethod();
        }
        #endregion
    }

}
