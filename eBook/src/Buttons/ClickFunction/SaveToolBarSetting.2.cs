/*
 * Click action that only calls PlayFunction.SaveToolBarXML.
 */
namespace eBook.Buttons.ClickFunction
{
    using eBook.Model;

    public class SaveToolBarSetting : ButtonClick
    {
        public void click()
        {
            PlayFunction.SaveToolBarXML();
        }
    }
}
