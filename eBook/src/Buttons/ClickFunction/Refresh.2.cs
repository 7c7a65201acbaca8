using System.Windows.Browser;
using System.Windows;

namespace eBook.Buttons.ClickFunction{
    public class Refresh : ButtonClick
    {
        public void click()
        {
            // Hands the click to the static refresh handler on CalvaVo.
            eBook .Model.PlayFunction.CalvaVo.btnRefresh_Click();
        }
    }
}
