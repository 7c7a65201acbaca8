/*
 * Base click handler whose virtual click logs a ButtonClick action to the operation recorder,
 * tagged with the concrete handler's type name and the current local time.
 */
using System;
using eBook.Model;
using System.Xml.Linq;

namespace eBook.Buttons.ClickFunction
{
    public class ButtonClickBase:ButtonClick
    {
        public virtual void click()
        {
            SingletonOperationRecorder.Instance.GALLANEXActionHappen(SingletonOperationRecorder.GALLANEXActionTpyes.ButtonClick, new XElement("Action",
                 new XAttribute("target", ""),
                 new XAttribute("type", this.GetType().ToString()),
                 new XAttribute("time", DateTime.Now.ToLongTimeString())));
        }
    }
}
