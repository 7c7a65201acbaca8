/*
 * Click handler that forwards the click to the LeftBottomZoom operation of PlayFunction.CalvaVo.
 */
using System.Windows.Controls;

namespace eBook.Buttons.ClickFunction
{
    public class LeftBottomZoom:ButtonClick
    {
        public void click()
        {
            Model.PlayFunction.CalvaVo.LeftBottomZoom();
        }
    }
}
