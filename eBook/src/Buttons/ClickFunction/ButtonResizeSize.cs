

/*
 * Click action that asks the shared toolbar to change its size.
 */
namespace eBook.Buttons.ClickFunction
{
    public class ButtonResizeSize : ButtonClick
    {
        public void click()
        {
            CalvaVo.ToolBar.ChangeSize();
        }
    }
}
