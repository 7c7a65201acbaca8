/*
 * Builds and toggles the note popup toolbar. The constructor creates the buttons once through
 * ButtonController. Each click then either fills the shared PopupToolBar with those buttons and
 * shows it, or hides it if the note toolbar is already the active popup. Both steps read the
 * button list from the Toolbar named NoteToolBar under GlobalSetting in DocConfig, and fall back
 * to a fixed list shaped by Config flags. The two lists must stay in step, because AddButtons
 * looks buttons up by name and expects CreateButtons to have made them.
 */
using eBook.Model;
using eBook.Utility;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace eBook.Buttons.ClickFunction
{
    public class NoteToolBar : ButtonClick
    {
        public NoteToolBar()
        {
            CreateButtons();
        }

        public void click()
        {
            // When another popup type or none is showing, the toolbar is emptied before adding, so
            // buttons from a different toolbar do not remain.
            if (PlayFunction.PopupToolBarType != PopupToolBarType.NoteTool)
            {
                PlayFunction.CalvaVo.PopupToolBar.CleanButton();
                AddButtons();
                PlayFunction.PopupToolBarType = PopupToolBarType.NoteTool;
                PlayFunction.CalvaVo.PopupToolBar.Visibility = Visibility.Visible;
            }
            else
            {
                PlayFunction.PopupToolBarType = PopupToolBarType.None;
                PlayFunction.CalvaVo.PopupToolBar.Visibility = Visibility.Collapsed;
            }
            // Runs on both open and close and records the motherboard's current child count as
            // NoteStartIdx.
            ViewUtility.CurrentMotherboard.NoteStartIdx = ViewUtility.CurrentMotherboard.Children.Count;
        }

        /// <summary>
        /// A configured toolbar replaces the fallback list entirely, and the Config flags affect
        /// only the fallback. Example: with no NoteToolBar element and threeColorButton false,
        /// RedBrush is created but BlueBrush and BlackBrush are not.
        /// </summary>
        private void CreateButtons()
        {
            var toolbars = PlayFunction.DocConfig.Element("GlobalSetting").Elements("Toolbar");
            // FirstOrDefault takes the first Toolbar named NoteToolBar; reading
            // Attribute("Name").Value expects every Toolbar element to carry a Name attribute, or
            // this throws.
            var toolbar = toolbars.FirstOrDefault(element => element.Attribute("Name").Value == "NoteToolBar");
            if (toolbar != null)
            {
                foreach (var elem in toolbar.Elements("Button"))
                {
                    ButtonController.Controller.CreateButton(elem.Attribute("Name").Value);
                }
            }
            else
            {
                ButtonController.Controller.CreateButton("RedBrush");
                if (Config.threeColorButton)
                {
                    ButtonController.Controller.CreateButton("BlueBrush");
                    ButtonController.Controller.CreateButton("BlackBrush");
                }
                
                ButtonController.Controller.CreateButton("DrawToolBox");
                ButtonController.Controller.CreateButton("Sticky");
                // Erase is the only button created with an extra argument, btndeleteV2_.
                ButtonController.Controller.CreateButton("Erase", "btndeleteV2_");
                ButtonController.Controller.CreateButton("Text1");
                ButtonController.Controller.CreateButton("InsertPicture");
                ButtonController.Controller.CreateButton("MusicRecode");
                ButtonController.Controller.CreateButton("UploadNote");
                ButtonController.Controller.CreateButton("NoteSwitch");
                if (Config.EnableNoteSave)
                {
                    ButtonController.Controller.CreateButton("Save");
                }
                
            }
        }

        /// <summary>
        /// Adds buttons in the same order and under the same conditions as CreateButtons, fetching
        /// each by name from the Buttons collection that CreateButtons filled.
        /// </summary>
        private void AddButtons()
        {
            var toolbars = PlayFunction.DocConfig.Element("GlobalSetting").Elements("Toolbar");
            var toolbar = toolbars.FirstOrDefault(element => element.Attribute("Name").Value == "NoteToolBar");
            if (toolbar != null)
            {
                foreach (var elem in toolbar.Elements("Button"))
                {
                    PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons[elem.Attribute("Name").Value]);
                }
            }
            else
            {
                PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["RedBrush"]);
                if (Config.threeColorButton)
                {
                    PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["BlueBrush"]);
                    PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["BlackBrush"]);
                }
                
                PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["DrawToolBox"]);
                PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["Sticky"]);
                PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["Erase"]);
                PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["Text1"]);
                PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["InsertPicture"]);
                PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["MusicRecode"]);
                PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["UploadNote"]);
                PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["NoteSwitch"]);
                if (Config.EnableNoteSave)
                {
                    PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["Save"]);
                }
            }
        }

    }
}
