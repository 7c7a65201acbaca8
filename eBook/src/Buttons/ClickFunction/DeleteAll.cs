using System.ServiceModel;

using eBook.Service;
using eBook.Utility;
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class DeleteAll : ButtonClick
    {
        #region ButtonClick 成员

        public void click()
        {
            // Acts on whichever page PlayFunction.CalvaVo holds at click time.
            PlayFunction.CalvaVo.WhiteboardDrawing.DeleteAll();
        }

        #endregion
    }
}
