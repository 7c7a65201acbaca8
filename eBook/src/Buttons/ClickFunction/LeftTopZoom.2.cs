/*
 * Click handler that forwards to LeftTopZoom on the shared CalvaVo object.
 */
namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 左上放大
    /// </summary>
    public class LeftTopZoom : ButtonClick
    {
        public void click()
        {
            Model.PlayFunction.CalvaVo.LeftTopZoom();
        }
    }
}
