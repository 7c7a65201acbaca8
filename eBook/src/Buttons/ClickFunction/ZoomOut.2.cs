/*
 * Click handler that forwards to btnZoomOut_Click on the shared CalvaVo object.
 */
namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 螢幕縮小
    /// </summary>
    public class ZoomOut : ButtonClick
    {
        public void click()
        {
            Model.PlayFunction.CalvaVo.btnZoomOut_Click();
        }
    }
}
