/*
 * Click handler that forwards to btnZoomIn_Click on the shared CalvaVo object.
 */
namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 螢幕放大
    /// </summary>
    public class ZoomIn : ButtonClick
    {
        public void click()
        {
            Model.PlayFunction.CalvaVo.btnZoomIn_Click();
        }
    }
}
