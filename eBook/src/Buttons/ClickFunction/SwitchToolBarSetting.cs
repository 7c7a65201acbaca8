/*
 * Cycles to the next toolbar layout. GetNextToolbarID reads the named Toolbar elements of the
 * global settings document and returns the ID after the current one. click stores that ID as the
 * active toolbar, flags the main view as dirty, and loads the chosen element. GetNextToolbarID
 * sets the ToolbarSetting field as a side effect, so it must run before LoadToolBarSetting uses
 * that field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using eBook.Buttons;
using eBook.Model;
using eBook.Utility;
using System.Xml.Linq;
using System.Windows.Controls;

namespace eBook.Buttons.ClickFunction
{
    public class SwitchToolBarSetting: ButtonClick
    {
        /// <summary>
        /// Toolbar element chosen by the latest GetNextToolbarID call; it stays null until click
        /// first runs.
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
            XDocument globalSettings = PlayFunction.DocConfig;
            var toolbarSettings = from p in globalSettings.Element("GlobalSetting").Elements("Toolbar") select p;

            List<XElement> listToolbarSettings = new List<XElement>();

            // Toolbars with no Name attribute or with an empty name are left out of the cycle.
            foreach (var toolbarSetting in toolbarSettings)
            {
                if (toolbarSetting.Attribute("Name") == null)
                    continue;
                if (string.IsNullOrEmpty(toolbarSetting.Attribute("Name").Value))
                    continue;
                
                listToolbarSettings.Add(toolbarSetting);
            }

            string toolbarID="";
            for (int i = 0; i < listToolbarSettings.Count;i++ )
            {
                if (listToolbarSettings[i].Attribute("Name").Value == currentID)
                {
                    // If the current entry is not the last, the next entry is taken unless it is
                    // SO, SL or Kinect, in which case the loop just continues. The last entry
                    // wraps round to the first.
                    if (!(i + 1 > listToolbarSettings.Count - 1))
                    {
                        if (listToolbarSettings[i + 1].Attribute("Name").Value == "SO"
                            || listToolbarSettings[i + 1].Attribute("Name").Value == "SL"
                            || listToolbarSettings[i + 1].Attribute("Name").Value == "Kinect") continue;
                        

                        toolbarID = listToolbarSettings[i + 1].Attribute("Name").Value;
                            ToolbarSetting = listToolbarSettings[i + 1];
                            break;
                    }
                    else
                    {
                        toolbarID = listToolbarSettings[0].Attribute("Name").Value;
                        ToolbarSetting = listToolbarSettings[0];
                        break;
                    }
                }
            }

            // Reached when the current ID is not in the list, or when the entry after it is
            // skipped. For example, with names A, B, SO and current B, SO is skipped, no later
            // name matches B, and the result is A.
            if (toolbarID == "")
            {
                toolbarID = listToolbarSettings[0].Attribute("Name").Value;
                ToolbarSetting = listToolbarSettings[0];
            }

            return toolbarID;
        }
    }
}
