/*
 * Click handler that passes control straight to CalvaVo.CallToExitAndToBookCase on the shared
 * PlayFunction state and has no logic of its own.
 */
using System.Windows;
using eBook.Control;
using eBook.Model;
using eBook.Utility;
using System.Windows.Controls;
using eBook.Resources;

namespace eBook.Buttons.ClickFunction
{
   public class BookCaseFunction:ButtonClick
    {
      private Communication eBookcomm = null;

      public void click()
        {
            PlayFunction.CalvaVo.CallToExitAndToBookCase();
        }
    }
}
