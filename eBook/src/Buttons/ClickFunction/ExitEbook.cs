/*
 * Click handler that asks the shared CalvaVo view to save and then exit the e-book.
 */
using eBook.Utility;
using System.Windows.Controls;
using System.Windows.Browser;

namespace eBook.Buttons.ClickFunction
{
   public class ExitEbook:ButtonClick
    {
       public void click()
       {
           Model.PlayFunction.CalvaVo.SaveAndExit();
       }
    }
}
