/*
 * Keeps a toolbar layout (which edges and the tool box are in use, plus the button list) and
 * converts it to and from a "Toolbar" XML element. GetToolBarSetting writes the edge flags,
 * several PlayFunction statics and one Button child per button. LoadToolBarSetting reads these
 * back: it tears down the current toolbar when a ButtonMove exists, or creates the ToolBarV3 when
 * none does. It then recreates each button by name, places it, registers edge containers and may
 * resize the edges. Static members of CalvaVo, PlayFunction and ToolBoxButton hold the shared
 * state, so a load replaces what the running book shows.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Buttons;
using System.Windows.Browser;
using System.Xml.Linq;
using System.Xml.Serialization;
using eBook.Utility;
using eBook.Model;

namespace eBook.Control
{
    /// <summary>
    /// Starts with every edge enabled and no buttons; LoadToolBarSetting fills it from XML and
    /// GetToolBarSetting writes it back out.
    /// </summary>
    public class ToolBarSetting
    {
        /// <summary>
        /// Edge flags decide whether LoadToolBarSetting registers that edge's grid as a button
        /// container and whether the edge gets the default size of 55.
        /// </summary>
        public bool TopUseable;
        public bool RightUseable;
        public bool LeftUseable;
        public bool BottomUseable;
        /// <summary>
        /// When true, LoadToolBarSetting also registers the tool box as a container.
        /// </summary>
        public bool ToolBoxUseable;
        /// <summary>
        /// Built in XML order by LoadToolBarSetting and written back in the same order.
        /// </summary>
        public List<ButtonBase> Buttons;
        /// <summary>
        /// Stays null until the first load; LoadToolBarSetting uses null to tell a first load from
        /// a reload that must clear the existing toolbar.
        /// </summary>
        public ButtonMove buttonMove;

        public ToolBarSetting()
        {
            TopUseable = true;
            RightUseable = true;
            LeftUseable = true;
            BottomUseable = true;
            ToolBoxUseable = true;
            Buttons = new List<ButtonBase>();
        }

        /// <summary>
        /// TopGridNum, BottomGridNum, LeftGridNum, RightGridNum, ToolSize and the per-edge size
        /// attributes are not written here, so a saved element reloads with the default grid specs
        /// and without resizing.
        /// </summary>
        public XElement GetToolBarSetting()
        {
            XElement ToolBarSetting = new XElement("Toolbar");
            ToolBarSetting.Add(new XAttribute("Top", TopUseable.ToString()));
            ToolBarSetting.Add(new XAttribute("Bottom", BottomUseable.ToString()));
            ToolBarSetting.Add(new XAttribute("Left", LeftUseable.ToString()));
            ToolBarSetting.Add(new XAttribute("Right", RightUseable.ToString()));
            ToolBarSetting.Add(new XAttribute("ToolBox", ToolBoxUseable.ToString()));
            // Written as the enum name, so the "Hide" test in LoadToolBarSetting reads it back
            // correctly.
            ToolBarSetting.Add(new XAttribute("AutoHide", PlayFunction.toolHideMode.ToString()));
            ToolBarSetting.Add(new XAttribute("ButtonAnimation", PlayFunction.ButtonAnimation.ToString()));
            ToolBarSetting.Add(new XAttribute("ButtonMoveable", PlayFunction.ButtonMoveable.ToString()));
            ToolBarSetting.Add(new XAttribute("ToolBarID", PlayFunction.ToolBarID.ToString()));


            XElement SButton;
            // Loop order follows Buttons, so Button elements come out in the order the buttons
            // were loaded.
            for (int i = 0; i < Buttons.Count; i++)
            {
                // saveInfo is called on each button before its Row, Col and Group are copied into
                // the element.
                Buttons[i].saveInfo();
                SButton = new XElement("Button");
                // Name is the button's state string, which is the key LoadToolBarSetting switches
                // on to pick the class.
                SButton.Add(new XAttribute("Name", Buttons[i].state));
                SButton.Add(new XAttribute("Row", Buttons[i].Row));
                SButton.Add(new XAttribute("Col", Buttons[i].Col));
                SButton.Add(new XAttribute("Group", Buttons[i].Group));
                SButton.Add(new XAttribute("ImageFilename", Buttons[i].ImageFileName));
                ToolBarSetting.Add(SButton);
            }

            return ToolBarSetting;
        }

        /// <summary>
        /// Gives the same output as the parameterless overload except when result is Cancel. In
        /// that case ToolBox is written as False, and every group 5 button and the ToolBoxClose
        /// button are left out. Any other result writes ToolBox as True regardless of
        /// ToolBoxUseable.
        /// </summary>
        public XElement GetToolBarSetting(MessageBoxResult result)
        {
            XElement ToolBarSetting = new XElement("Toolbar");
            ToolBarSetting.Add(new XAttribute("Top", TopUseable.ToString()));
            ToolBarSetting.Add(new XAttribute("Bottom", BottomUseable.ToString()));
            ToolBarSetting.Add(new XAttribute("Left", LeftUseable.ToString()));
            ToolBarSetting.Add(new XAttribute("Right", RightUseable.ToString()));

            if (result == MessageBoxResult.Cancel)
                ToolBarSetting.Add(new XAttribute("ToolBox", "False"));
            else
                ToolBarSetting.Add(new XAttribute("ToolBox", "True"));
            ToolBarSetting.Add(new XAttribute("AutoHide", PlayFunction.toolHideMode.ToString()));
            ToolBarSetting.Add(new XAttribute("ButtonAnimation", PlayFunction.ButtonAnimation.ToString()));
            ToolBarSetting.Add(new XAttribute("ButtonMoveable", PlayFunction.ButtonMoveable.ToString()));
            ToolBarSetting.Add(new XAttribute("ToolBarID", PlayFunction.ToolBarID.ToString()));


            XElement SButton;
            for (int i = 0; i < Buttons.Count; i++)
            {
                Buttons[i].saveInfo();
                // saveInfo has already run even for a skipped button. Example: with Cancel, a
                // button in group 5, or the one whose state is ToolBoxClose, gets no Button
                // element and so is absent after the next load.
                if (result == MessageBoxResult.Cancel && (Buttons[i].Group == 5 || Buttons[i].state == "ToolBoxClose"))
                {
                    continue;
                }
                SButton = new XElement("Button");
                SButton.Add(new XAttribute("Name", Buttons[i].state));
                SButton.Add(new XAttribute("Row", Buttons[i].Row));
                SButton.Add(new XAttribute("Col", Buttons[i].Col));
                SButton.Add(new XAttribute("Group", Buttons[i].Group));
                SButton.Add(new XAttribute("ImageFilename", Buttons[i].ImageFileName));
                ToolBarSetting.Add(SButton);
            }

            return ToolBarSetting;
        }


        /// <summary>
        /// Requires the Top, Bottom, Left, Right, ToolBox, ButtonAnimation, ButtonMoveable and
        /// AutoHide attributes. A missing one gives a null reference, and a value that bool.Parse
        /// or int.Parse rejects throws. Both happen after the teardown below, so the old toolbar
        /// has already been cleared by then.
        /// </summary>
        public void LoadToolBarSetting(XElement setting)
        {
            // A non-null buttonMove means a toolbar was already built, so its containers, tool
            // windows, button list and edge grids are emptied before rebuilding.
            if (buttonMove != null)
            {
                for (int i = 0; i < buttonMove.ContainerList.Count; i++)
                {
                    // Containers are either a Grid or a WrapPanel. For a WrapPanel the as-cast
                    // gives null, the Children access throws, and the catch clears it as a
                    // WrapPanel instead.
                    try
                    {
                        (buttonMove.ContainerList[i] as Grid).Children.Clear();
                    }
                    catch (Exception)
                    {
                        (buttonMove.ContainerList[i] as WrapPanel).Children.Clear();
                    }
                }
                // Open tool windows are hidden and their static references cleared.
                if (ToolBoxButton.toolBox != null)
                {
                    ToolBoxButton.toolBox.Visibility = System.Windows.Visibility.Collapsed;
                    ToolBoxButton.toolBox = null;
                }
                if (CalvaVo.DrawBox != null)
                {
                    CalvaVo.DrawBox.Visibility = System.Windows.Visibility.Collapsed;
                    CalvaVo.DrawBox = null;
                }
                if (eBook.Model.PlayFunction.textToolBox != null)
                {
                    eBook.Model.PlayFunction.textToolBox.Visibility = System.Windows.Visibility.Collapsed;
                    eBook.Model.PlayFunction.textToolBox = null;
                }
                // The containers are registered again near the end of this method.
                buttonMove.ContainerList.Clear();
                Buttons.Clear();
                CalvaVo.buttonImageControl.Clear();
                // Each bar loses every child, and the side bars lose their row definitions while
                // the top and bottom bars lose their column definitions.
                CalvaVo.ToolBar.LeftToolBar.Children.Clear();
                CalvaVo.ToolBar.LeftToolBar.RowDefinitions.Clear();
                CalvaVo.ToolBar.RightToolBar.Children.Clear();
                CalvaVo.ToolBar.RightToolBar.RowDefinitions.Clear();
                CalvaVo.ToolBar.TopToolBar.Children.Clear();
                CalvaVo.ToolBar.TopToolBar.ColumnDefinitions.Clear();
                CalvaVo.ToolBar.bottomToolBar.Children.Clear();
                CalvaVo.ToolBar.bottomToolBar.ColumnDefinitions.Clear();

            }
            else
            {
                // On first load the ToolBarV3 is created once, sized to the host content and set
                // to span three rows of LayoutRoot; later loads reuse it.
                if (CalvaVo.ToolBar == null)
                {
                    CalvaVo.ToolBar = new ToolBarV3();
                    CalvaVo.ToolBar.Width = Application.Current.Host.Content.ActualWidth;
                    CalvaVo.ToolBar.Height = Application.Current.Host.Content.ActualHeight;
                    Grid.SetRowSpan(CalvaVo.ToolBar, 3);
                    eBook.Model.PlayFunction.CalvaVo.LayoutRoot.Children.Add(CalvaVo.ToolBar);
                }
                // A fresh ButtonMove and ButtonImageControl, shared by every button built below.
                buttonMove = new ButtonMove();
                CalvaVo.buttonImageControl = new eBook.Buttons.ButtonImageControl();
            }
            // bool.Parse accepts True or False in any letter case, which covers what
            // GetToolBarSetting writes from bool.ToString.
            TopUseable = bool.Parse(setting.Attribute("Top").Value);
            BottomUseable = bool.Parse(setting.Attribute("Bottom").Value);
            LeftUseable = bool.Parse(setting.Attribute("Left").Value);
            RightUseable = bool.Parse(setting.Attribute("Right").Value);
            ToolBoxUseable = bool.Parse(setting.Attribute("ToolBox").Value);
            PlayFunction.ButtonAnimation = int.Parse(setting.Attribute("ButtonAnimation").Value);
            // ButtonMoveable is set before any button is built because the loop below reads it for
            // each one.
            PlayFunction.ButtonMoveable = bool.Parse(setting.Attribute("ButtonMoveable").Value);
            // Only the exact text Hide selects ToolHideMode.Hide; any other value, including Show,
            // gives Show.
            if (setting.Attribute("AutoHide").Value == "Hide")
                PlayFunction.toolHideMode = ToolHideMode.Hide;
            else
                PlayFunction.toolHideMode = ToolHideMode.Show;

            ButtonBase ButtonGenerator;
            // Each Button element's Name picks the class, and several names differ from it:
            // Presentation2 builds DoublePageButton, Presentation builds SinglePageButton and
            // Practice builds ExamButton.
            foreach (XElement SButton in setting.Elements("Button"))
            {
                switch (SButton.Attribute("Name").Value)
                {
                    case "Auto":
                        ButtonGenerator = new AutoButton(buttonMove);
                        break;
                    case "BookMark":
                        ButtonGenerator = new BookMarkButton(buttonMove);
                        break;
                    case "Presentation2":
                        ButtonGenerator = new DoublePageButton(buttonMove);
                        break;
                    case "DrawBoxClose":
                        ButtonGenerator = new DrawToolBoxButton(buttonMove);
                        break;
                    case "Practice":
                        ButtonGenerator = new ExamButton(buttonMove);
                        break;
                    case "GoBackCoverPage":
                        ButtonGenerator = new GoBackCoverPageButton(buttonMove);
                        break;
                    case "GoCoverPage":
                        ButtonGenerator = new GoCoverPageButton(buttonMove);
                        break;
                    case "GoIndexPage":
                        ButtonGenerator = new GoIndexPageButton(buttonMove);
                        break;
                    case "Hide":
                        ButtonGenerator = new HideModeButton(buttonMove);
                        break;
                    case "JumpPage":
                        ButtonGenerator = new JumpPageButton(buttonMove);
                        break;
                    case "NextPage":
                        ButtonGenerator = new NextPageButton(buttonMove);
                        break;
                    case "Playing":
                        ButtonGenerator = new PlayButton(buttonMove);
                        break;
                    case "PrevPage":
                        ButtonGenerator = new PrevPageButton(buttonMove);
                        break;
                    case "Printer":
                        ButtonGenerator = new PrinterButton(buttonMove);
                        break;
                    case "ObjectSelecting":
                        ButtonGenerator = new SelectButton(buttonMove);
                        break;
                    case "Presentation":
                        ButtonGenerator = new SinglePageButton(buttonMove);
                        break;
                    case "PartialZoomIn":
                        ButtonGenerator = new SelectionZoomButton(buttonMove);
                        break;
                    case "Stopped":
                        ButtonGenerator = new StopButton(buttonMove);
                        break;
                    case "ToolBoxClose":
                        ButtonGenerator = new ToolBoxButton(buttonMove);
                        break;
                    case "Drag":
                        ButtonGenerator = new DargButton(buttonMove);
                        break;
                    case "InsertPicture":
                        ButtonGenerator = new InsertPictureButton(buttonMove);
                        break;
                    case "InsertObject":
                        ButtonGenerator = new InsertObjectButton(buttonMove);
                        break;
                    case "ShowClue":
                        ButtonGenerator = new ShowClueButton(buttonMove);
                        break;
                    case "Erase":
                        ButtonGenerator = new EraseButton(buttonMove);
                        break;
                    case "DeleteAll":
                        ButtonGenerator = new DeleteAllButton(buttonMove);
                        break;
                    case "AdjustBookLayout":
                        ButtonGenerator = new AdjustBookLayoutButton(buttonMove);
                        break;
                    case "DrawingBoard":
                        ButtonGenerator = new DrawingDoardButton(buttonMove);
                        break;
                    case "ZoomButtonGrid":
                        ButtonGenerator = new ZoomButtonGrid(buttonMove);
                        break;
                    case "ZoomIn":
                        ButtonGenerator = new ZoomInButton(buttonMove);
                        break;
                    case "ZoomOut":
                        ButtonGenerator = new ZoomOutButton(buttonMove);
                        break;
                    case "ZoomIO":
                        ButtonGenerator = new ZoomButton(buttonMove);
                        break;
                    case "VolumeControl":
                        ButtonGenerator = new VolumeControlButton(buttonMove);
                        break;
                    case "ForegroundVolume":
                        ButtonGenerator = new ForegroundVolumeControlButton(buttonMove);
                        break;
                    case "BackgroundVolume":
                        ButtonGenerator = new BackgroundVolumeControlButton(buttonMove);
                        break;
                    case "PageNumber":
                        ButtonGenerator = new PageNumberButton(buttonMove);
                        break;
                    case "Save":
                        ButtonGenerator = new eBook.Buttons.SaveButton(buttonMove);
                        break;
                    case "Load":
                        ButtonGenerator = new LoadButton(buttonMove);
                        break;
                    case "Sticky":
                        ButtonGenerator = new StickyButton(buttonMove);
                        break;
                    case "Capture":
                        ButtonGenerator = new CaptureButton(buttonMove);
                        break;
                    case "RandomNumber":
                        ButtonGenerator = new RandomNumberButton(buttonMove);
                        break;
                    case "Explorer":
                        ButtonGenerator = new ExplorerButton(buttonMove);
                        break;
                    case "ShowIntro":
                        ButtonGenerator = new ShowIntroButton(buttonMove);
                        break;
                    case "MyFavorite":
                        ButtonGenerator = new MyFavoriteButton(buttonMove);
                        break;
                    case "MediaList":
                        ButtonGenerator = new MediaListButton(buttonMove);
                        break;
                    case "LineNotes":
                        ButtonGenerator = new LineNoteButton(buttonMove);
                        break;
                    case "Refresh":
                        ButtonGenerator = new RefreshButton(buttonMove);
                        break;
                    case "SwitchToolBarSetting":
                        ButtonGenerator = new SwitchToolBarSettingButton(buttonMove);
                        break;
                    case "ButtonReSize":
                        ButtonGenerator = new ButtonReSizeButton(buttonMove);
                        break;
                    case "Text":
                        ButtonGenerator = new TextBoxButton(buttonMove);
                        break;
                    // Brush buttons have no ButtonMove constructor, so they are wired by hand
                    // here. CalvaVo.DrawBox is always null at this point on a reload, because the
                    // teardown above cleared it.
                    case "RedBrush":
                        // The tooltip comes from GlobalSetting's localized string rather than a
                        // binding. IsMoveable is only ever set to true here, and the check after
                        // the switch handles the false case.
                        ButtonGenerator = new BrushButton();
                        ButtonGenerator.buttonClick = new eBook.Buttons.ClickFunction.BrushFunction(new SolidColorBrush(Colors.Red), DrawingType.RedBrush, true);
                        ButtonGenerator.setMove(buttonMove);
                        ButtonGenerator.setCloseWindow(CalvaVo.DrawBox);
                        if (PlayFunction.ButtonMoveable)
                            ButtonGenerator.IsMoveable = true;
                        ButtonGenerator.setToolTipService(GlobalSetting.GetLocalizationString("RedBrush"));
                        ButtonGenerator.state = "RedBrush";
                        break;
                    case "BlackBrush":
                        ButtonGenerator = new BrushButton();
                        ButtonGenerator.buttonClick = new eBook.Buttons.ClickFunction.BrushFunction(new SolidColorBrush(Colors.Black), DrawingType.BlackBrush, true);
                        ButtonGenerator.setMove(buttonMove);
                        if (PlayFunction.ButtonMoveable)
                            ButtonGenerator.IsMoveable = true;
                        ButtonGenerator.setCloseWindow(CalvaVo.DrawBox);
                        ButtonGenerator.setToolTipService(GlobalSetting.GetLocalizationString("BlackBrush"));
                        ButtonGenerator.state = "BlackBrush";
                        break;
                    case "BlueBrush":
                        ButtonGenerator = new BrushButton();
                        ButtonGenerator.buttonClick = new eBook.Buttons.ClickFunction.BrushFunction(new SolidColorBrush(Colors.Blue), DrawingType.BlueBrush, true);
                        ButtonGenerator.setMove(buttonMove);
                        if (PlayFunction.ButtonMoveable)
                            ButtonGenerator.IsMoveable = true;
                        ButtonGenerator.setCloseWindow(CalvaVo.DrawBox);
                        ButtonGenerator.setToolTipService(GlobalSetting.GetLocalizationString("BlueBrush"));
                        ButtonGenerator.state = "BlueBrush";
                        break;
                    case "PlayStop":
                        ButtonGenerator = new PlayStopButton(buttonMove);
                        break;
                    // Unknown names, such as DeleteTextBox, land here and the element is skipped.
                    default:
                        ButtonGenerator = null;
                        break;
                }
                // With ButtonMoveable false every button is pinned, overriding whatever its
                // constructor set.
                if (ButtonGenerator != null)
                {
                    if (!PlayFunction.ButtonMoveable)
                    {
                        ButtonGenerator.IsMoveable = false;
                    }

                    // Arguments are passed as raw attribute strings in the order Group, Col, Row;
                    // a missing attribute throws here.
                    ButtonGenerator.addTo(SButton.Attribute("Group").Value, SButton.Attribute("Col").Value, SButton.Attribute("Row").Value);
                    // Replaces the image name chosen in the constructor with the saved one.
                    ButtonGenerator.ImageFileName = SButton.Attribute("ImageFilename").Value;
                    // Only buttons flagged IsImageChangeable are registered with the image
                    // control, but every button gets a reference to it.
                    if (ButtonGenerator.IsImageChangeable)
                        CalvaVo.buttonImageControl.addButtons(ButtonGenerator);
                    ButtonGenerator.setImageControl(CalvaVo.buttonImageControl);
                    Buttons.Add(ButtonGenerator);
                }
            }


            // Grid specs default to "Col 19 19" for top and bottom and "Row 10 10" for the sides
            // when no GridNum attribute is present. An edge whose flag is false gets no container
            // even if a spec is given.
            String BG;
            BG = (setting.Attribute("TopGridNum") != null) ? setting.Attribute("TopGridNum").Value : "Col 19 19";
            if (TopUseable)
                buttonMove.addButtonContainer(CalvaVo.ToolBar.TopToolBar, BG);

            BG = (setting.Attribute("BottomGridNum") != null) ? setting.Attribute("BottomGridNum").Value : "Col 19 19";
            if (BottomUseable)
                buttonMove.addButtonContainer(CalvaVo.ToolBar.bottomToolBar, BG);

            BG = (setting.Attribute("LeftGridNum") != null) ? setting.Attribute("LeftGridNum").Value : "Row 10 10";
            if (LeftUseable)
                buttonMove.addButtonContainer(CalvaVo.ToolBar.LeftToolBar, BG);

            BG = (setting.Attribute("RightGridNum") != null) ? setting.Attribute("RightGridNum").Value : "Row 10 10";
            if (RightUseable)
                buttonMove.addButtonContainer(CalvaVo.ToolBar.RightToolBar, BG);


            // Resizing runs only when ToolSize is present and True.
            if (setting.Attribute("ToolSize") != null)
            {
                if (bool.Parse(setting.Attribute("ToolSize").Value) == true)
                {
                    double Top, Bottom, Left, Right;
                    // Each edge takes its explicit size, else 55 if enabled, else 0; a TopSize of
                    // 40 wins even if TopUseable is false.
                    if (setting.Attribute("TopSize") != null)
                        Top = double.Parse(setting.Attribute("TopSize").Value);
                    else if (TopUseable)
                        Top = 55;
                    else Top = 0;
                    if (setting.Attribute("BottomSize") != null)
                        Bottom = double.Parse(setting.Attribute("BottomSize").Value);
                    else if (BottomUseable)
                        Bottom = 55;
                    else Bottom = 0;
                    // Side widths are scaled by height over width, so a host 1000 wide and 600
                    // high gives 55 * 0.6 = 33.
                    if (setting.Attribute("LeftSize") != null)
                        Left = double.Parse(setting.Attribute("LeftSize").Value);
                    else if (LeftUseable)
                        Left = 55 * (Application.Current.Host.Content.ActualHeight / Application.Current.Host.Content.ActualWidth);
                    else Left = 0;
                    if (setting.Attribute("RightSize") != null)
                        Right = double.Parse(setting.Attribute("RightSize").Value);
                    else if (RightUseable)
                        Right = 55 * (Application.Current.Host.Content.ActualHeight / Application.Current.Host.Content.ActualWidth);
                    else Right = 0;
                    ((ToolBarV3)CalvaVo.ToolBar).ChangeSize(Left, Top, Right, Bottom);
                }
            }

            // The tool box container is added last, after the four edges, with the fixed spec
            // "ColRow 8 8 6 6".
            if (ToolBoxUseable)
                buttonMove.addButtonContainer(ToolBoxButton.Box, "ColRow 8 8 6 6");
            // Runs once, after every changeable button has been registered with the image control
            // above.
            CalvaVo.buttonImageControl.ChangeImage();
        }
    }
}
