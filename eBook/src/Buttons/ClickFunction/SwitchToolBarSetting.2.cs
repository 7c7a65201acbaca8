/*
 * Cycles the active toolbar on click. It picks the next named Toolbar element from the shared
 * document config, stores its name in PlayFunction.ToolBarID, marks the current page dirty and
 * loads that toolbar's settings.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Linq;

using eBook.Service;
using eBook.Utility;
using eBook.Resources;
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class SwitchToolBarSetting : ButtonClick
    {        
        #region ButtonClick 成员
        /// <summary>
        /// Set by GetNextToolbarID as a side effect; click reads it afterwards, so that call must
        /// come first.
        /// </summary>
        XElement ToolbarSetting;
        public void click()
        {
            
            PlayFunction.ToolBarID = GetNextToolbarID(PlayFunction.ToolBarID);

            PlayFunction.CalvaVo._isDirty = true;

            PlayFunction.toolBarSetting.LoadToolBarSetting(ToolbarSetting);
        }

        private string GetNextToolbarID(string currentID)
        {
            XDocument XConfig = PlayFunction.DocConfig;
            // Throws if the config has no GlobalSetting root element.
            IEnumerable<XElement> Toolbars = XConfig.Element("GlobalSetting").Elements("Toolbar");
            List<XElement> ValidToolbars = new List<XElement>();

            // Only Toolbar elements with a non-empty Name attribute take part in the cycle.
            foreach (XElement el in Toolbars)
            {
                if (el.Attribute("Name") == null)
                    continue;
                if (string.IsNullOrEmpty(el.Attribute("Name").Value))
                    continue;
                else
                    ValidToolbars.Add(el);
            }

            string result = "";

            for (int i = 0; i < ValidToolbars.Count; i++)
            {
                if (ValidToolbars[i].Attribute("Name").Value == currentID)
                {
                    //最後一個工具列
                    if (i + 1 > ValidToolbars.Count - 1)
                    {
                        result = ValidToolbars[0].Attribute("Name").Value;
                        ToolbarSetting = ValidToolbars[0];
                        break;
                    }

                    //跳過 SO、SL 工具列
                    if (ValidToolbars[i + 1].Attribute("Name").Value == "SO" || ValidToolbars[i + 1].Attribute("Name").Value == "SL")
                        continue;

                    result = ValidToolbars[i + 1].Attribute("Name").Value;
                    ToolbarSetting = ValidToolbars[i + 1];
                    break;
                }
            }

            // Also covers a currentID that matches no toolbar. With no named toolbars at all,
            // ValidToolbars[0] throws ArgumentOutOfRangeException.
            if (result == "")
            {
                result = ValidToolbars[0].Attribute("Name").Value;
                ToolbarSetting = ValidToolbars[0];
            }


            return result;
        }
        #endregion
    }
}
