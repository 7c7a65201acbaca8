/*
 * Sets the shared PlayFunction.DrawingType to Text when clicked; it draws nothing itself.
 */
using System.ServiceModel;

using eBook.Service;
using eBook.Utility;
using eBook.Resources;
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class TextBoxFunction : ButtonClick
    {
        #region ButtonClick 成员

        public void click()
        {
            PlayFunction.DrawingType = DrawingType.Text;
        }

        #endregion
    }
}
