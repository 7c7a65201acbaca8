/*
 * Sets the shared drawing type to text and then calls the book refresh method; no other state is
 * touched here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using eBook.Utility;
namespace eBook.Buttons.ClickFunction
{
    public class TextBoxFunction : ButtonClick
    {
        public void click()
        {
            Model.PlayFunction.DrawingType = eBook.Utility.DrawingType.Text;
            Model.PlayFunction.BookRefreshMethod();
        }
    }
}
