/*
 * Button click action that forwards to Model.PlayFunction.InsertObject and leaves all insertion
 * work to that shared play function.
 */
using System.Windows.Controls;
using eBook.Utility;
using System.Windows;
using eBook.Control;

namespace eBook.Buttons.ClickFunction
{
    public class InsertObjectFunction : ButtonClick
    {

        public void click()
        {
            Model.PlayFunction.InsertObject();
        }
    }
}
