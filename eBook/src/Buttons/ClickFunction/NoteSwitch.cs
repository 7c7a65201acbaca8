/*
 * Toggles the note list selector. When the selector is missing or hidden and an external index XML
 * is configured, it calls the host page's getNoteList script; when the selector is visible, it
 * closes it. Dragging state is reset in every case.
 */
using System.Windows.Browser;

namespace eBook.Buttons.ClickFunction
{
    public class NoteSwitch : ButtonClick
    {
        public void click()
        {
            if (Utility.Config.useExternalIndexXML)
            {
                if (Model.PlayFunction.CalvaVo.NoteSwitchSelector == null || !Model.PlayFunction.CalvaVo.NoteSwitchSelector.Visible)
                {
                    try
                    {
                        // HtmlPage.Window is the browser window object; any exception from
                        // invoking getNoteList is caught and ignored.
                        ScriptObject jsfunc = HtmlPage.Window;

                        jsfunc.Invoke("getNoteList");
                    }
                    catch (System.Exception e)
                    { }
                }
                else
                {
                    Model.PlayFunction.CalvaVo.NoteSwitchSelector.Close();
                }
            }
            else
            {
                if (Model.PlayFunction.CalvaVo.NoteSwitchSelector == null || !Model.PlayFunction.CalvaVo.NoteSwitchSelector.Visible)
                {
                    try
                    {
                    }
                    catch (System.Exception e)
                    {
                    }
                }
                else
                {
                    Model.PlayFunction.CalvaVo.NoteSwitchSelector.Close();
                }
            }

            Model.PlayFunction.resetDragingValue();
        }

    }
}
