/*
 * Button click action that asks the shared Model.PlayFunction.CalvaVo object to run its
 * SaveFunction.
 */
using System.Windows.Controls;
using eBook.Utility;
using System.Windows;
using eBook.Control;

namespace eBook.Buttons.ClickFunction
{
    public class Save : ButtonClick
    {
        public void click()
        {
    		Model.PlayFunction.CalvaVo.SaveFunction();
        }
    }
}
