/*
 * Passes the "OpenFile" command with a null argument to CommandToWPF.
 */
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class OpenFileViaWPF : ButtonClick
    {
        public void click()
        {
            MyScriptableManagedType.CommandToWPF("OpenFile", null);
        }
    }
}
