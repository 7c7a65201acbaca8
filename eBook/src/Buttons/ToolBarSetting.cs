/*
 * Saves and restores the toolbar layout as a "Toolbar" XML element and rebuilds the toolbar's
 * buttons from that element. GetToolBarSetting writes the edge flags, several static PlayFunction
 * settings and one "Button" child for each entry in Buttons. LoadToolBarSetting reads the element
 * back. On a reload it first tears down the existing containers, pop-up boxes, registrations and
 * edge grids. It then creates one button per known "Button" name, plus a twin for the right-side
 * panel when Config.rightSideiPadToolBar is set, and registers and places each one. Finally it
 * adds the edge containers and applies sizes. The class shares state with static members of
 * PlayFunction, CalvaVo, Config and ButtonController, and LockButtonWhenExamFinishPage and
 * ButtonEffect act on buttons that LoadToolBarSetting created, so a load must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Windows.Controls.Primitives;
using eBook.Control;
using eBook.Buttons.ClickFunction;
using eBook.Model;
using eBook.Utility;
using Microsoft.Expression.Media.Effects;
using System.Windows.Media;
namespace eBook.Buttons
{
    /// <summary>
    /// Holds the per-edge and tool box flags, the created button lists and the ButtonMove instance
    /// that every created button receives. One object is meant to be loaded repeatedly: buttonMove
    /// being null marks the first load.
    /// </summary>
    public class ToolBarSetting
    {
        /// <summary>
        /// The four edge flags are written as "True"/"False" by bool.ToString and read back with
        /// bool.Parse. On load they decide which edge grids get a button container and whether an
        /// edge gets the default size of 55 or 0.
        /// </summary>
        public bool TopUseable = true;
        public bool RightUseable = true;
        public bool LeftUseable = true;
        public bool BottomUseable = true;
        /// <summary>
        /// When true after a load, ToolBoxButton.Box is added as a container with the layout string
        /// "ColRow 8 8 6 6". The MessageBoxResult overload of GetToolBarSetting ignores this field
        /// and writes the literal from the result instead.
        /// </summary>
        public bool ToolBoxUseable = true;
        
        /// <summary>
        /// Main toolbar buttons in the order they were created from the XML. This is the only list
        /// that GetToolBarSetting serializes. LoadToolBarSetting clears it on a reload before
        /// refilling it, and LockButtonWhenExamFinishPage searches it.
        /// </summary>
        public List<ButtonBase> Buttons = new List<ButtonBase>();
        /// <summary>
        /// Right-side twins, filled only when Config.rightSideiPadToolBar is true.
        /// GetToolBarSetting never writes them, so they exist only as mirrors of entries in the
        /// XML.
        /// </summary>
        public List<ButtonBase> Buttons2 = new List<ButtonBase>();
        /// <summary>
        /// Null until the first LoadToolBarSetting call creates it. The null check at the top of
        /// that method chooses between first-time creation and tearing down an existing layout, and
        /// the same instance is passed to every button constructor.
        /// </summary>
        public ButtonMove buttonMove = null;
        public ToolBarSetting()
        {
        }
        /// <summary>
        /// Serializes the current state, producing attributes Top, Bottom, Left, Right, ToolBox,
        /// AutoHide, ButtonAnimation, ButtonMoveable and ToolBarID, then one Button element per
        /// entry of Buttons in list order. It writes no TopGridNum-style or ToolSize attributes, so
        /// loading this output falls back to the default grid strings and skips the size step.
        /// </summary>
        public XElement GetToolBarSetting()
        {
            XElement setting = new XElement("Toolbar");
            setting.Add(new XAttribute("Top", TopUseable.ToString()));
            setting.Add(new XAttribute("Bottom", BottomUseable.ToString()));
            setting.Add(new XAttribute("Left", LeftUseable.ToString()));
            setting.Add(new XAttribute("Right", RightUseable.ToString()));
            setting.Add(new XAttribute("ToolBox", ToolBoxUseable.ToString()));
            // AutoHide is written as the enum name. LoadToolBarSetting compares it to "Hide" and
            // treats any other value as Show, so the round trip keeps only those two modes apart.
            setting.Add(new XAttribute("AutoHide", PlayFunction.toolHideMode.ToString()));
            setting.Add(new XAttribute("ButtonAnimation", PlayFunction.ButtonAnimation.ToString()));
            setting.Add(new XAttribute("ButtonMoveable", PlayFunction.ButtonMoveable.ToString()));
            setting.Add(new XAttribute("ToolBarID", PlayFunction.ToolBarID.ToString()));
            for (int i = 0; i < Buttons.Count; i++)
            {
                // saveInfo runs on each button before its Row, Col, Group and ImageFileName are
                // read into the element, so the written values are whatever the button holds after
                // that call.
                Buttons[i].saveInfo();
                XElement btn = new XElement("Button");
                // The Name attribute takes the button's state string, which is the key
                // LoadToolBarSetting switches on, so a state that matches no case there is dropped
                // on reload.
                btn.Add(new XAttribute("Name", Buttons[i].state));
                btn.Add(new XAttribute("Row", Buttons[i].Row));
                btn.Add(new XAttribute("Col", Buttons[i].Col));
                btn.Add(new XAttribute("Group", Buttons[i].Group));
                btn.Add(new XAttribute("ImageFilename", Buttons[i].ImageFileName));
                setting.Add(btn);
            }
            return setting;
        }

        /// <summary>
        /// Same output as the parameterless overload, except that the result decides the tool box.
        /// With MessageBoxResult.No the method writes ToolBox="False" and omits buttons in Group 5
        /// and the ToolBoxClose button. Any other value, including Cancel or None, writes "True"
        /// and keeps every button.
        /// </summary>
        public XElement GetToolBarSetting(MessageBoxResult result)
        {
            XElement setting = new XElement("Toolbar");
            setting.Add(new XAttribute("Top", TopUseable.ToString()));
            setting.Add(new XAttribute("Bottom", BottomUseable.ToString()));
            setting.Add(new XAttribute("Left", LeftUseable.ToString()));
            setting.Add(new XAttribute("Right", RightUseable.ToString()));
            if(result == MessageBoxResult.No)
                setting.Add(new XAttribute("ToolBox", "False"));
            else
                setting.Add(new XAttribute("ToolBox", "True"));
            setting.Add(new XAttribute("AutoHide", PlayFunction.toolHideMode.ToString()));
            setting.Add(new XAttribute("ButtonAnimation", PlayFunction.ButtonAnimation.ToString()));
            setting.Add(new XAttribute("ButtonMoveable", PlayFunction.ButtonMoveable.ToString()));
            setting.Add(new XAttribute("ToolBarID", PlayFunction.ToolBarID.ToString()));
            //修改，教師不存出畫筆及返回按鈕
            for (int i = 0; i < Buttons.Count; i++)
            {
                // saveInfo is still called on buttons that the filter below leaves out, so every
                // button in the list goes through it whatever the result.
                Buttons[i].saveInfo();

                // Example: with result No, a button whose Group is 5 or whose state is
                // "ToolBoxClose" falls into the empty branch and gets no element. With Yes, the
                // same button is written normally.
                if (result == MessageBoxResult.No && (Buttons[i].Group == 5 || Buttons[i].state == "ToolBoxClose"))
                {
                }
                else
                {
                    XElement btn = new XElement("Button");
                    btn.Add(new XAttribute("Name", Buttons[i].state));
                    btn.Add(new XAttribute("Row", Buttons[i].Row));
                    btn.Add(new XAttribute("Col", Buttons[i].Col));
                    btn.Add(new XAttribute("Group", Buttons[i].Group));
                    btn.Add(new XAttribute("ImageFilename", Buttons[i].ImageFileName));
                    setting.Add(btn);
                }
            }

            return setting;
        }
        /// <summary>
        /// Rebuilds the toolbar from a Toolbar element. The attributes Top, Bottom, Left, Right,
        /// ToolBox, ButtonAnimation, ButtonMoveable and AutoHide must be present: a missing one
        /// throws NullReferenceException on .Value, and a bad value throws FormatException from
        /// Parse. Every Button element needs a Name, and a Group when a right-side twin is made.
        /// ToolBarID is written by GetToolBarSetting but not read here.
        /// </summary>
        public void LoadToolBarSetting(XElement setting)
        {
            //第一次buttonMove為null
            if (buttonMove != null)
            {
                // Containers are either Grid or WrapPanel. The "as Grid" cast yields null for a
                // WrapPanel, so .Children throws NullReferenceException and the catch clears it as
                // a WrapPanel instead.
                for (int i = 0; i < buttonMove.ContainerList.Count; i++)
                {
                    try
                    {
                        (buttonMove.ContainerList[i] as Grid).Children.Clear();
                    }
                    catch (Exception e)
                    {
                        (buttonMove.ContainerList[i] as WrapPanel).Children.Clear();
                    }
                }
                //畫筆工具加入後的清空
                if (ToolBoxButton.toolBox != null)
                {
                    // Each pop-up box that exists is collapsed and its static reference set to
                    // null, so after the reload none of these statics point at a box from the
                    // previous layout.
                    ToolBoxButton.toolBox.Visibility = System.Windows.Visibility.Collapsed;
                    ToolBoxButton.toolBox = null;
                }
                if (PlayFunction.DrawBox != null)
                {
                    PlayFunction.DrawBox.Visibility = System.Windows.Visibility.Collapsed;
                    PlayFunction.DrawBox = null;
                }
                if (PlayFunction.textToolBox != null)
                {
                    PlayFunction.textToolBox.Visibility = System.Windows.Visibility.Collapsed;
                    PlayFunction.textToolBox = null;
                }
                // The container list is emptied after its children are cleared. The
                // addButtonContainer calls near the end of this method add containers again for
                // the edges and tool box enabled in the new setting.
                buttonMove.ContainerList.Clear();
                Buttons.Clear();
                // Resetting these caches makes the next LockButtonWhenExamFinishPage call search
                // the new Buttons list rather than keep references to buttons from the old layout.
                ctrlbtnNextPage = null;
                ctrlbtnThumb = null;
                // The loop below registers image-changeable buttons again through AddButton and
                // AddButton2, so the controller is emptied here before the new buttons arrive.
                ButtonController.Controller.Clear();    // important!!

                // Left and right grids lose their rows and top and bottom grids their columns,
                // matching the "Row" and "Col" layout strings given to addButtonContainer later.
                // Otherwise the old definitions would remain when new ones are added.
                CalvaVo.ToolBar.LeftToolBar.Children.Clear();
                CalvaVo.ToolBar.LeftToolBar.RowDefinitions.Clear();
                CalvaVo.ToolBar.RightToolBar.Children.Clear();
                CalvaVo.ToolBar.RightToolBar.RowDefinitions.Clear();
                CalvaVo.ToolBar.TopToolBar.Children.Clear();
                CalvaVo.ToolBar.TopToolBar.ColumnDefinitions.Clear();
                CalvaVo.ToolBar.bottomToolBar.Children.Clear();
                CalvaVo.ToolBar.bottomToolBar.ColumnDefinitions.Clear();
                Utilities.Log("Start Clear iPadToolsPanel and rightSideiPadToolBar");
                // Which panel's wpBox is emptied follows Config.ToolBarDefaultShow: true clears
                // iPadToolsPanel, false clears showiPadToolsPanel.
                if (Config.ToolBarDefaultShow)
                {
                    PlayFunction.CalvaVo.iPadToolsPanel.wpBox.Children.Clear();
                }
                else
                {
                    PlayFunction.CalvaVo.showiPadToolsPanel.wpBox.Children.Clear();
                }
                // The right-side panel is emptied and its return button is added back right away,
                // so that button precedes any twins placed during the loop.
                if (Config.rightSideiPadToolBar)
                {
                    PlayFunction.CalvaVo.iPadToolsPanelRightSide.wpBox.Children.Clear();
                    PlayFunction.CalvaVo.iPadToolsPanelRightSide.AddReturnButton();
                }
                Utilities.Log("Clear iPadToolsPanel and rightSideiPadToolBar Complete..");
            }
            else
            {
                // First load: the ToolBar is created only if none exists, sized to the host
                // content's current actual width and height, and set to span three rows of
                // LayoutRoot before being added.
                if (CalvaVo.ToolBar == null)
                {
                    CalvaVo.ToolBar = new eBook.Control.ToolBarV3();
                    CalvaVo.ToolBar.Width = Application.Current.Host.Content.ActualWidth;
                    CalvaVo.ToolBar.Height = Application.Current.Host.Content.ActualHeight;
                    Grid.SetRowSpan(CalvaVo.ToolBar, 3);
                    PlayFunction.CalvaVo.LayoutRoot.Children.Add(CalvaVo.ToolBar);
                }
                // From here on buttonMove is non-null, so later loads take the teardown branch. A
                // fresh ButtonImageControl is created at the same time for setImageControl to use.
                buttonMove = new ButtonMove();
                CalvaVo.buttonImageControl = new ButtonImageControl();
            }

            TopUseable = bool.Parse(setting.Attribute("Top").Value);
            BottomUseable = bool.Parse(setting.Attribute("Bottom").Value);
            LeftUseable = bool.Parse(setting.Attribute("Left").Value);
            RightUseable = bool.Parse(setting.Attribute("Right").Value);
            ToolBoxUseable = bool.Parse(setting.Attribute("ToolBox").Value);
            PlayFunction.ButtonAnimation = int.Parse(setting.Attribute("ButtonAnimation").Value);
            // ButtonMoveable is stored before the button loop because the brush cases read
            // PlayFunction.ButtonMoveable to set IsMoveable, and the check after the switch uses
            // it to force buttons fixed.
            PlayFunction.ButtonMoveable = bool.Parse(setting.Attribute("ButtonMoveable").Value);
            if (setting.Attribute("AutoHide").Value == "Hide")
                PlayFunction.toolHideMode = ToolHideMode.Hide;
            else
                PlayFunction.toolHideMode = ToolHideMode.Show;
            // Both queries are lazy and are run when added to a. Together they split the Button
            // elements into ToolBoxClose and everything else.
            var ctrlBtns = from i in setting.Elements("Button")
                           where i.Attribute("Name").Value == "ToolBoxClose"
                           select i;

            var settings = from i in setting.Elements("Button")
                           where i.Attribute("Name").Value != "ToolBoxClose"
                           select i;

            // Example: Button elements in the order Auto, ToolBoxClose, NextPage end up in a as
            // ToolBoxClose, Auto, NextPage, so any ToolBoxClose button is created first. If there
            // is no ToolBoxClose, a receives all Button elements in their original order. LINQ to
            // XML clones elements that already have a parent, so setting itself is left unchanged.
            XElement a = new XElement("Toolbar");
            if (ctrlBtns.Count() > 0)
            {
                a.Add(ctrlBtns);
                a.Add(settings);
            }
            else
            {
                a.Add(setting.Elements("Button"));
            }
            // The count covers every Button element in a, including names that the switch turns
            // into no button or skips for the user's role.
            CalvaVo.ToolBar.buttonCount = a.Elements("Button").Count();

            // Used only when Config.threeColorButton is on. Red, blue and black brush buttons all
            // go into one grid, which is attached to a panel when the RedBrush element is reached.
            Grid tmp_btnGrid1 = new Grid();//畫筆按鈕容器
            Grid tmp_btnGrid2 = new Grid();//右側畫筆按鈕容器
            ButtonBase btn;
            ButtonBase btn2 = null;
            Utilities.Log("Create ToolBar Button...ToolbarSetting Count"+ a.Elements("Button").Count());

            foreach (XElement e in a.Elements("Button"))
            {
                // btn2 is reset on every pass because many cases never assign it, and a leftover
                // twin from the previous element would otherwise be placed again.
                btn2 = null;
                //判斷是否是教師身分
                bool isTeacher = (GlobalSetting.UserRole == Enums.UserRole.Teacher);
                // Each known Name creates one button class with buttonMove. Unknown names reach
                // the default case and yield no button. Several cases also create a twin only when
                // the right-side toolbar is enabled, and some are gated by role or Config flags.
                switch (e.Attribute("Name").Value)
                {
                    //課件頁面---GroupA----1.自動播放鈕
                    case "Auto":
                        btn = new AutoButton(buttonMove);
                        break;
                    //課件頁面---GroupA----2.標記鈕
                    case "BookMark":
                        // continue applies to the foreach, so a teacher under IsTecherAlsoShow
                        // skips this element entirely, including the placement and twin code after
                        // the switch.
                        if (isTeacher && Config.IsTecherAlsoShow)
                            continue;
                        btn = new BookMarkButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new BookMarkButton(buttonMove);
                        break;
                    //課件頁面---GroupA----3.雙頁呈現鈕
                    case "Presentation2":
                        btn = new DoublePageButton(buttonMove);
                        break;
                    //課件頁面---GroupA----4.開啟工具集按鈕
                    case "DrawToolBox":
                        btn = new DrawToolBoxButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new DrawToolBoxButton(buttonMove);
                        break;
                    case "DrawBoxClose":
                        // Builds the same class as DrawToolBox but never creates a right-side
                        // twin.
                        btn = new DrawToolBoxButton(buttonMove);
                        break;
                    //課件頁面---GroupA----5.課件檢視鈕
                    case "Practice":

                        btn = new ExamButton(buttonMove);
                        break;
                    //課件頁面---GroupA----6.前往課件封面頁
                    case "GoBackCoverPage":
                        btn = new GoBackCoverPageButton(buttonMove);
                        break;
                    //課件頁面---GroupA----7.前往課件封底頁
                    case "GoCoverPage":
                        btn = new GoCoverPageButton(buttonMove);
                        break;
                    //課件頁面---GroupA----8.課件目錄
                    case "GoIndexPage":
                        btn = new GoIndexPageButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new GoIndexPageButton(buttonMove);
                        break;
                    //課件頁面---GroupA----9.隱藏再出現模式
                    case "Hide":
                        btn = new HideModeButton(buttonMove);
                        break;
                    //課件頁面---GroupA----10.輸入頁碼跳頁
                    case "JumpPage":
                        btn = new JumpPageButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new JumpPageButton(buttonMove);
                        break;
                    //課件頁面---GroupA----11.下一頁
                    case "NextPage":
                        btn = new NextPageButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new NextPageButton(buttonMove);
                        break;
                    //課件頁面---GroupA----12.播放鈕
                    case "Playing":
                        btn = new PlayButton(buttonMove);
                        break;
                    //課件頁面---GroupA----13.前一頁
                    case "PrevPage":
                        btn = new PrevPageButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new PrevPageButton(buttonMove);
                        break;
                    //課件頁面---GroupA----14.列印本課件當前內容（縮小列印本頁）
                    case "Printer":
                        btn = new PrinterButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new PrinterButton(buttonMove);
                        break;
                    //課件頁面---GroupA----15.選取檢視模式
                    case "ObjectSelecting":
                        btn = new SelectButton(buttonMove);
                        break;
                    //課件頁面---GroupA----16.單頁呈現鈕
                    case "Presentation":
                        btn = new SinglePageButton(buttonMove);
                        break;
                    //課件頁面---GroupA----17.區域檢視模式
                    case "PartialZoomIn":
                        btn = new SelectionZoomButton(buttonMove);
                        break;
                    //課件頁面---GroupA----18.暫停播放鈕
                    case "Stopped":
                        btn = new StopButton(buttonMove);
                        break;
                    //課件頁面---GroupA----19.收折工具集
                    case "ToolBoxClose":
                        btn = new ToolBoxButton(buttonMove);
                        break;
                    //課件頁面---GroupA----20.拖曳模式
                    case "Drag":
                        btn = new DargButton(buttonMove);
                        break;
                    //課件頁面---GroupA----21.插入圖片
                    case "InsertPicture":
                        btn = new InsertPictureButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new InsertPictureButton(buttonMove);
                        break;
                    //課件頁面---GroupA----22.插入物件
                    case "InsertObject":
                        btn = new InsertObjectButton(buttonMove);
                        break;
                    //課件頁面---GroupA----23.搜尋
                    case "SearchText":
                        btn = new SearchTextButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new SearchTextButton(buttonMove);
                        break;
                    //課件頁面---GroupB----1.雙螢幕
                    case "Connect":
                        // With Config.DefaultEnableSync off, both buttons are null, so a Connect
                        // element produces nothing in either toolbar.
                        if (Config.DefaultEnableSync)
                        {
                            btn = new Connect(buttonMove);
                            if (Config.rightSideiPadToolBar)
                                btn2 = new Connect(buttonMove);
                        }
                        else
                        {
                            btn = null;
                            btn2 = null;
                        }
                        break;
                    //課件頁面---GroupB----2.回書櫃按鈕
                    case "GoToBookCaseButton":
                        btn = new GoToBookCaseButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new GoToBookCaseButton(buttonMove);
                        break;
                    //課件頁面---GroupB----3.影片按鈕
                    case "ConnectVideo":
                        btn = new ConnectVideo(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new ConnectVideo(buttonMove);
                        break;
                    //課件頁面---GroupB----4.顯示伴隨線索按鈕
                    case "ShowClue":
                        btn = new ShowClueButton(buttonMove);
                        break;
                    //課件頁面---GroupB----5.橡皮擦
                    case "Erase":
                        btn = new EraseButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new EraseButton(buttonMove);
                        break;
                    //課件頁面---GroupB----6.清除所有檢驗單
                    case "DeleteAll":
                        btn = new DeleteAllButton(buttonMove);
                        break;
                    //課件頁面---GroupB----7.自動調整書面鈕
                    case "AdjustBookLayout":
                        btn = new AdjustBookLayoutButton(buttonMove);
                        break;
                    //課件頁面---GroupB----8.塗鴉版按鈕
                    case "DrawingBoard":
                        btn = new DrawingDoardButton(buttonMove);
                        break;
                    //課件頁面---局部縮放區域鈕
                    case "ZoomButtonGrid":
                        btn = new ZoomButtonGrid(buttonMove);
                        break;
                    //課件頁面---局部縮放----放大
                    case "ZoomIn":
                        btn = new ZoomInButton(buttonMove);
                        break;
                    //課件頁面---局部縮放----縮小
                    case "ZoomOut":
                        btn = new ZoomOutButton(buttonMove);
                        break;
                    //課件頁面---局部縮放----放大縮小合併鈕
                    case "ZoomIO":
                        btn = new ZoomButton(buttonMove);
                        break;
                    //課件頁面---局部縮放----放大縮小拉動式
                    case "ZoomIO1":
                        btn = new ClickZoom(buttonMove);
                        break;
                    //課件頁面---局部縮放----放大縮小按住式向上
                    case "ZoomUp":
                        btn = new ZoomUpButton(buttonMove);
                        break;
                    //課件頁面---局部縮放----放大縮小按住式向下
                    case "ZoomDown":
                        btn = new ZoomDownButton(buttonMove);
                        break;
                    //課件頁面---GroupC----1.聲音控制鈕
                    case "VolumeControl":
                        btn = new VolumeControlButton(buttonMove);
                        break;
                    //課件頁面---GroupC----2.前景聲音控制
                    case "ForegroundVolume":
                        btn = new ForegroundVolumeControlButton(buttonMove);
                        break;
                    //課件頁面---GroupC----3.背景聲音控制
                    case "BackgroundVolume":
                        btn = new BackgroundVolumeControlButton(buttonMove);
                        break;
                    //課件頁面---GroupD----1.目前的頁碼位置
                    case "PageNumber":
                        btn = new PageNumberButton(buttonMove);
                        break;
                    //課件頁面---GroupD----2.儲存即時通的資料
                    case "Save":
                        btn = new SaveButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new SaveButton(buttonMove);
                        break;
                    //課件頁面---GroupD----2.讀取老師上傳的學習記錄
                    case "LoadNotes":
                        btn = new LoadNotes(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new LoadNotes(buttonMove);
                        break;
                    //課件頁面---GroupD----3.讀取學生/教師的學習記錄
                    case "Load":
                        btn = new LoadButton(buttonMove);
                        break;
                    //課件頁面---GroupD----4.變更學習記錄新舊便條紙
                    case "Sticky":
                        btn = new StickyButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new StickyButton(buttonMove);
                        break;
                    //課件頁面---GroupD----5.螢幕擷取工具
                    case "Capture":
                        btn = new CaptureButton(buttonMove);
                        break;
                    //課件頁面---GroupD----6.產生亂數
                    case "RandomNumber":
                        btn = new RandomNumberButton(buttonMove);
                        break;
                    //課件頁面---GroupD----7.開啟教師文件
                    case "Explorer":
                        btn = new ExplorerButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new ExplorerButton(buttonMove);
                        break;
                    //課件頁面---GroupD----8.線索導覽
                    case "ShowIntro":
                        btn = new ShowIntroButton(buttonMove);
                        break;
                    //課件頁面---GroupD----9.個人收藏夾
                    case "MyFavorite":
                        btn = new MyFavoriteButton(buttonMove);
                        break;
                    //課件頁面---GroupD----10.活動清單
                    case "MediaList":
                        btn = new MediaListButton(buttonMove);
                        break;
                    //課件頁面---GroupD----11.手寫上色筆
                    case "LineNotes":
                    // Both spellings, "LineNotes" and "LineNote", map to LineNoteButton.
                    case "LineNote":
                        btn = new LineNoteButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new LineNoteButton(buttonMove);
                        break;
                    //課件頁面---GroupD----12.上傳教師版筆記

                    case "UploadNote":
                        btn = new UploadLineNoteButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new UploadLineNoteButton(buttonMove);
                        break;
                    //課件頁面---GroupD----13.整體頁面訊息更新後的刷新功能
                    case "Refresh":
                        btn = new RefreshButton(buttonMove);
                        break;
                    //課件頁面---GroupD----14.更換工具集界面
                    case "SwitchToolBarSetting":
                        btn = new SwitchToolBarSettingButton(buttonMove);
                        break;
                    //課件頁面---GroupD----15.更換按鈕大小
                    case "ButtonReSize":
                        btn = new ButtonReSizeButton(buttonMove);
                        break;
                    //課件頁面---工具集----16.打字功能
                    case "Text":
                        btn = new TextBoxButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new TextBoxButton(buttonMove);
                        break;
                    case "Text1":
                        btn = new TextBoxButton1(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new TextBoxButton1(buttonMove);
                        break;
                    case "RedBrush":
                        // Brush buttons use a parameterless constructor and are configured step by
                        // step: a click function carrying the colour and DrawingType, setMove,
                        // setCloseWindow(null), IsMoveable from PlayFunction.ButtonMoveable, and a
                        // localized tooltip. The state is set explicitly because the placement
                        // code after the switch branches on "RedBrush", "BlueBrush" and
                        // "BlackBrush".
                        btn = new BrushButton();
                        btn.buttonClick = new BrushFunction(new SolidColorBrush(Colors.Red), DrawingType.RedBrush, true);
                        btn.setMove(buttonMove);
                        btn.setCloseWindow(null);
                        if (PlayFunction.ButtonMoveable)
                            btn.IsMoveable = true;
                        btn.setToolTipService(GlobalSetting.GetLocalizationString("RedBrush"));
                        btn.state = "RedBrush";
                        if (Config.rightSideiPadToolBar)
                        {
                            // The twin repeats the same setup on a separate BrushButton with its
                            // own BrushFunction instance.
                            btn2 = new BrushButton();
                            btn2.buttonClick = new BrushFunction(new SolidColorBrush(Colors.Red), DrawingType.RedBrush, true);
                            btn2.setMove(buttonMove);
                            btn2.setCloseWindow(null);
                            if (PlayFunction.ButtonMoveable)
                                btn2.IsMoveable = true;
                            btn2.setToolTipService(GlobalSetting.GetLocalizationString("RedBrush"));
                            btn2.state = "RedBrush";
                        }
                        break;
                    case "BlackBrush":
                        btn = new BrushButton();
                        btn.buttonClick = new BrushFunction(new SolidColorBrush(Colors.Black), DrawingType.BlackBrush, true);
                        btn.setMove(buttonMove);
                        if (PlayFunction.ButtonMoveable)
                            btn.IsMoveable = true;
                        btn.setCloseWindow(null);
                        btn.setToolTipService(GlobalSetting.GetLocalizationString("BlackBrush"));
                        btn.state = "BlackBrush";
                        if (Config.rightSideiPadToolBar)
                        {
                            btn2 = new BrushButton();
                            btn2.buttonClick = new BrushFunction(new SolidColorBrush(Colors.Black), DrawingType.BlackBrush, true);
                            btn2.setMove(buttonMove);
                            if (PlayFunction.ButtonMoveable)
                                btn2.IsMoveable = true;
                            btn2.setCloseWindow(null);
                            btn2.setToolTipService(GlobalSetting.GetLocalizationString("BlackBrush"));
                            btn2.state = "BlackBrush";
                        }
                        break;
                    case "BlueBrush":
                        btn = new BrushButton();
                        btn.buttonClick = new BrushFunction(new SolidColorBrush(Colors.Blue), DrawingType.BlueBrush, true);
                        btn.setMove(buttonMove);
                        if (PlayFunction.ButtonMoveable)
                            btn.IsMoveable = true;
                        btn.setCloseWindow(null);
                        btn.setToolTipService(GlobalSetting.GetLocalizationString("BlueBrush"));
                        btn.state = "BlueBrush";
                        if (Config.rightSideiPadToolBar)
                        {
                            btn2 = new BrushButton();
                            btn2.buttonClick = new BrushFunction(new SolidColorBrush(Colors.Blue), DrawingType.BlueBrush, true);
                            btn2.setMove(buttonMove);
                            if (PlayFunction.ButtonMoveable)
                                btn2.IsMoveable = true;
                            btn2.setCloseWindow(null);
                            btn2.setToolTipService(GlobalSetting.GetLocalizationString("BlueBrush"));
                            btn2.state = "BlueBrush";
                        }
                        break;
                    case "ThreeColorBrush":
                        btn = new BrushButton();
                        // ThreeColorBrush uses ThreeColorBrushFunction but takes state "RedBrush"
                        // and the RedBrush tooltip, so the three-colour placement treats it like
                        // the red brush and attaches the brush grid. No twin is made.
                        btn.buttonClick = new ThreeColorBrushFunction(new SolidColorBrush(Colors.Red), DrawingType.RedBrush, true);
                        btn.setMove(buttonMove);
                        btn.setCloseWindow(null);
                        if (PlayFunction.ButtonMoveable)
                            btn.IsMoveable = true;
                        btn.setToolTipService(GlobalSetting.GetLocalizationString("RedBrush"));
                        btn.state = "RedBrush";
                        break;
                    // Both "playstop" and "PlayStop" create PlayStopButton.
                    case "playstop":
                    case "PlayStop":
                        btn = new PlayStopButton(buttonMove);
                        break;
                    case "OperactionRecord":
                        btn = new OperactionRecordButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new OperactionRecordButton(buttonMove);
                        break;
                    case "FullScreen":
                        btn = new FullScreenButton(buttonMove);
                        break;
                    case "WebBrowser":
                        btn = new WebBrowserButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new WebBrowserButton(buttonMove);
                        break;
                    case "FileExport":
                        btn = new FileExportButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new FileExportButton(buttonMove);
                        break;
                    case "ToolBarExitEbookButton":
                        btn = new ToolBarExitEbookButton(buttonMove);
                        break;
                    case "SyncExamMenu":
                        btn = new SyncExamMenuButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new SyncExamMenuButton(buttonMove);
                        break;
                    case "NoteSwitch":
                        btn = new NoteSwitchButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new NoteSwitchButton(buttonMove);
                        break;
                    case "ScreenShot":
                        btn = new ScreenShotButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new ScreenShotButton(buttonMove);
                        break;
                    case "MusicRecode":
                        btn = new MusicRecodeButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new MusicRecodeButton(buttonMove);
                        break;
                    case "TextCopy":
                        btn = new TextCopyButton(buttonMove);
                        break;
                    case "CreateExam":
                        // Only teachers get CreateExamButton, and the twin additionally needs the
                        // right-side toolbar. A student's CreateExam element produces nothing.
                        if (!isTeacher)
                            btn = null;
                        else
                            btn = new CreateExamButton(buttonMove);

                        if (Config.rightSideiPadToolBar && isTeacher)
                        {
                            btn2 = new CreateExamButton(buttonMove);
                        }
                        else 
                        {
                            btn2 = null;
                        }
                        break;
                    case "AnswerExam":
                        // AnswerExam is the student counterpart and also requires
                        // Config.EnableIRS. A teacher, or anyone with IRS off, gets neither
                        // button.
                        if (!isTeacher && Config.EnableIRS)
                            btn = new AnswerExamButton(buttonMove);
                        else
                        {
                            btn = null;
                        }
                        if (Config.rightSideiPadToolBar && !isTeacher && Config.EnableIRS)
                        {
                            btn2 = new AnswerExamButton(buttonMove);
                        }
                        else
                        {
                            btn2 = null;
                        }
                        break;
                    case "ExamResult":
                        btn = new ExamResultButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new ExamResultButton(buttonMove);
                        break;
                    case "NoteTool":
                        btn = new NoteToolButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new NoteToolButton(buttonMove);
                        break;
                    case "Discussion":
                        btn = new DiscussionButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new DiscussionButton(buttonMove);
                        break;
                    case "OpenOfficeDocument":
                        btn = new OpenOfficeDocumentButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new OpenOfficeDocumentButton(buttonMove);
                        break;
                    case "IssueNotes":
                        btn = new IssueNotesButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new IssueNotesButton(buttonMove);
                        break;
                    case "PhotoHelper":
                        btn = new PhotoHelperButton(buttonMove);
                        if (Config.rightSideiPadToolBar)
                            btn2 = new PhotoHelperButton(buttonMove);
                        break;
                    case "InstantExam":
                        // InstantExam needs both the teacher role and Config.EnableIRS. The twin
                        // also needs the right-side toolbar.
                        if (!isTeacher || !Config.EnableIRS)
                            btn = null;
                        else
                            btn = new InstantExamButton(buttonMove);
                        if (Config.rightSideiPadToolBar && isTeacher && Config.EnableIRS)
                            btn2 = new InstantExamButton(buttonMove);
                        else
                        {
                            btn2 = null;
                        }
                        break;
                    default:
                        btn = null;
                        btn2 = null;
                        break;
                }
                // When moving is off, IsMoveable is forced to false on whichever buttons exist,
                // overriding whatever the constructors or brush setup assigned.
                if (!PlayFunction.ButtonMoveable)
                {
                    if (btn != null)
                    {
                        btn.IsMoveable = false;
                    }
                    if (Config.rightSideiPadToolBar)
                    {
                        if (btn2 != null)
                            btn2.IsMoveable = false;
                    }
                }
                // Placement: with threeColorButton on, the three brush states all go into
                // tmp_btnGrid1, and only RedBrush attaches that grid to a panel. If BlueBrush
                // comes before RedBrush it still lands in the grid, which is attached once
                // RedBrush is reached. Other buttons, and every button when the flag is off, are
                // handed their element through btn.Add(e).
                if (btn != null)
                {
                    if (Config.threeColorButton)
                    {
                        if (btn.state == "RedBrush" || btn.state == "BlueBrush" || btn.state == "BlackBrush")
                        {
                            if (btn.state == "RedBrush")
                            {
                                // The grid goes to showiPadToolsPanel when ToolBarDefaultShow is
                                // true and to iPadToolsPanel otherwise, each only if that panel's
                                // wpBox is not null.
                                if (Config.ToolBarDefaultShow)
                                {
                                    if (PlayFunction.CalvaVo.showiPadToolsPanel.wpBox != null)
                                        PlayFunction.CalvaVo.showiPadToolsPanel.wpBox.Children.Add(tmp_btnGrid1);
                                }
                                else 
                                {
                                    if (PlayFunction.CalvaVo.iPadToolsPanel.wpBox != null)
                                        PlayFunction.CalvaVo.iPadToolsPanel.wpBox.Children.Add(tmp_btnGrid1);
                                }
                                

                            
                            }
                            tmp_btnGrid1.Children.Add(btn.Button);
                            if (btn.state == "BlueBrush" || btn.state == "BlackBrush")
                            {
                                // Blue and black brushes are collapsed, so the red brush is the
                                // only one of the three shown in the grid after loading.
                                btn.setCollapsed();
                            }
                        }
                        else
                        {
                            btn.Add(e);
                        }
                    }
                    else
                    {
                        btn.Add(e);
                    }

                    // An ImageFilename attribute replaces the button's image file name only when
                    // it is present and non-empty. An empty value keeps whatever the constructor
                    // set.
                    if (e.Attribute("ImageFilename") != null && !string.IsNullOrEmpty(e.Attribute("ImageFilename").Value))
                    {
                        btn.ImageFileName = e.Attribute("ImageFilename").Value;
                    }
                    // Only buttons that report IsImageChangeable are registered with the
                    // controller. Every created button still gets the shared image control, the
                    // status effect and an entry in Buttons, so GetToolBarSetting later writes
                    // exactly these buttons.
                    if (btn.IsImageChangeable)
                        ButtonController.Controller.AddButton(btn);
                    btn.setImageControl(CalvaVo.buttonImageControl);
                    ButtonEffect(btn);
                    this.Buttons.Add(btn);
                }
                //是否開啟右側工具列,若設定為true則輸入右側工具列的按鈕
                if (Config.rightSideiPadToolBar)
                {
                    // Twins follow the same placement rules, with tmp_btnGrid2 attached to the
                    // right-side panel. Other twins are placed by addTo2 using the element's Group
                    // value, so a Button without a Group attribute throws NullReferenceException
                    // here.
                    if (btn2 != null)
                    {
                        if (Config.threeColorButton)
                        {
                            if (btn2.state == "RedBrush" || btn2.state == "BlueBrush" || btn2.state == "BlackBrush")
                            {
                                if (btn2.state == "RedBrush")
                                {
                                    if (PlayFunction.CalvaVo.iPadToolsPanelRightSide.wpBox != null)
                                        PlayFunction.CalvaVo.iPadToolsPanelRightSide.wpBox.Children.Add(tmp_btnGrid2);
                                }
                                tmp_btnGrid2.Children.Add(btn2.Button);
                                if (btn2.state == "BlueBrush" || btn2.state == "BlackBrush")
                                {
                                    btn2.setCollapsed();
                                }
                            }
                            else
                            {
                                btn2.addTo2(e.Attribute("Group").Value);
                            }
                        }
                        else
                        {
                            btn2.addTo2(e.Attribute("Group").Value);
                        }
                        if (e.Attribute("ImageFilename") != null && !string.IsNullOrEmpty(e.Attribute("ImageFilename").Value))
                        {
                            btn2.ImageFileName = e.Attribute("ImageFilename").Value;
                        }
                        // Twins are registered through AddButton2 rather than AddButton, and they
                        // go to Buttons2, never to Buttons.
                        if (btn2.IsImageChangeable)
                            ButtonController.Controller.AddButton2(btn2);
                        btn2.setImageControl(CalvaVo.buttonImageControl);
                        ButtonEffect(btn2);
                        Buttons2.Add(btn2);
                    }
                }
            }
            Utilities.Log("Buttons Count:" + Buttons.Count + "/ Buttons2 Count:" + Buttons2.Count);
            Utilities.Log("Create ToolBar Buttons Complete.");
            // Items are redistributed only on panels that exist and are visible. The right-side
            // panel is redistributed only in the branch where ToolBarDefaultShow is false.
            if (Config.ToolBarDefaultShow)
            {
                if (PlayFunction.CalvaVo.showiPadToolsPanel != null)
                    if (PlayFunction.CalvaVo.showiPadToolsPanel.Visibility == System.Windows.Visibility.Visible)
                        PlayFunction.CalvaVo.showiPadToolsPanel.ItemDistributeAllocation();
            }
            else
            {
                if (PlayFunction.CalvaVo.iPadToolsPanel != null)
                    if (PlayFunction.CalvaVo.iPadToolsPanel.Visibility == System.Windows.Visibility.Visible)
                        PlayFunction.CalvaVo.iPadToolsPanel.ItemDistributeAllocation();

                if (Config.rightSideiPadToolBar)
                {
                    if (PlayFunction.CalvaVo.iPadToolsPanelRightSide != null)
                        if (PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility == System.Windows.Visibility.Visible)
                            PlayFunction.CalvaVo.iPadToolsPanelRightSide.ItemDistributeAllocation();
                }
            }
            
            // Each enabled edge gets a container from its optional *GridNum attribute, or else the
            // default string: "Col 19 19" for top and bottom, "Row 10 10" for left and right.
            // Disabled edges get no container, so buttons have nowhere on that edge to go.
            string gridNum;
            if (TopUseable)
            {
                gridNum = setting.Attribute("TopGridNum") != null ? setting.Attribute("TopGridNum").Value : "Col 19 19";
                buttonMove.addButtonContainer(CalvaVo.ToolBar.TopToolBar, gridNum);
            }

            if (BottomUseable)
            {
                gridNum = setting.Attribute("BottomGridNum") != null ? setting.Attribute("BottomGridNum").Value : "Col 19 19";
                buttonMove.addButtonContainer(CalvaVo.ToolBar.bottomToolBar, gridNum);
            }

            if (LeftUseable)
            {
                gridNum = setting.Attribute("LeftGridNum") != null ? setting.Attribute("LeftGridNum").Value : "Row 10 10";
                buttonMove.addButtonContainer(CalvaVo.ToolBar.LeftToolBar, gridNum);
            }

            if (RightUseable)
            {
                gridNum = setting.Attribute("RightGridNum") != null ? setting.Attribute("RightGridNum").Value : "Row 10 10";
                buttonMove.addButtonContainer(CalvaVo.ToolBar.RightToolBar, gridNum);
            }

            // Sizes are applied only when ToolSize is present and parses as true. Each edge then
            // uses its own *Size attribute if given, otherwise 55 for an enabled edge and 0 for a
            // disabled one.
            if (setting.Attribute("ToolSize") != null)
            {
                if (bool.Parse(setting.Attribute("ToolSize").Value))
                {
                    double top, bottom, left, right;
                    if (setting.Attribute("TopSize") != null)
                    {
                        // Explicit sizes are parsed with PlayFunction.CurrentCultureInfo, so the
                        // decimal separator in the XML must match that culture.
                        top = double.Parse(setting.Attribute("TopSize").Value, PlayFunction.CurrentCultureInfo);
                    }
                    else if (TopUseable)
                    {
                        top = 55;
                    }
                    else
                    {
                        top = 0;
                    }

                    if (setting.Attribute("BottomSize") != null)
                    {
                        bottom = double.Parse(setting.Attribute("BottomSize").Value, PlayFunction.CurrentCultureInfo);
                    }
                    else if (BottomUseable)
                    {
                        bottom = 55;
                    }
                    else
                    {
                        bottom = 0;
                    }

                    if (setting.Attribute("LeftSize") != null)
                    {
                        left = double.Parse(setting.Attribute("LeftSize").Value, PlayFunction.CurrentCultureInfo);
                    }
                    else if (LeftUseable)
                    {
                        // Side widths are scaled by the host's height-to-width ratio. Example: a
                        // 1024 by 768 host gives 55 * 768 / 1024 = 41.25 for an enabled left edge
                        // with no LeftSize.
                        left = 55 * (Application.Current.Host.Content.ActualHeight / Application.Current.Host.Content.ActualWidth);
                    }
                    else
                    {
                        left = 0;
                    }


                    if (setting.Attribute("RightSize") != null)
                    {
                        right = double.Parse(setting.Attribute("RightSize").Value, PlayFunction.CurrentCultureInfo);
                    }
                    else if (RightUseable)
                    {
                        right = 55 * (Application.Current.Host.Content.ActualHeight / Application.Current.Host.Content.ActualWidth);
                    }
                    else
                    {
                        right = 0;
                    }
                    // Arguments are passed in the order left, top, right, bottom, which differs
                    // from the order in which they are computed above.
                    CalvaVo.ToolBar.ChangeSize(left, top, right, bottom);
                }
            }

            // The tool box container is added after the edge containers.
            if (ToolBoxUseable)
                buttonMove.addButtonContainer(ToolBoxButton.Box, "ColRow 8 8 6 6");

            // ChangeImage runs once all buttons have received the image control. Connect buttons
            // then get setImage called again afterwards. The exact type comparison means
            // subclasses of Connect are not included.
            CalvaVo.buttonImageControl.ChangeImage();
            foreach (ButtonBase bb in Buttons)
            {
                btn = bb;
                if (btn.GetType() == typeof(Connect))
                {
                    btn.setImage();
                }
            }
            // Right-side Connect twins get the same setImage call, but only when the right-side
            // toolbar is enabled.
            if (Config.rightSideiPadToolBar)
            {
                foreach (ButtonBase b in Buttons2)
                {
                    btn = b;
                    if (btn.GetType() == typeof(Connect))
                    {
                        btn.setImage();
                    }
                }
            }

            // Both flags are set on iPadToolsPanel whichever panel ToolBarDefaultShow selected
            // above. A load that throws before this point leaves them unset.
            PlayFunction.CalvaVo.iPadToolsPanel.IsLoadCompleted = true;
            PlayFunction.CalvaVo.iPadToolsPanel.IsNeedReset = true;
        }
        /// <summary>
        /// Lazily filled caches for the next-page and jump-page buttons. LoadToolBarSetting resets
        /// them on a reload.
        /// </summary>
        NextPageButton ctrlbtnNextPage = null;
        JumpPageButton ctrlbtnThumb = null;
        /// <summary>
        /// Locks (s true) or unlocks (s false) page navigation. When either cache is null, the
        /// whole Buttons list is scanned by exact type, and the last matching button wins. Each
        /// found button gets its status, IsClickable and grey effect updated. A missing button is
        /// skipped. Both buttons are looked up on every call until both have been found.
        /// </summary>
        public void LockButtonWhenExamFinishPage(bool s)
        {
            if (ctrlbtnNextPage == null || ctrlbtnThumb == null)
            {
                foreach (var bb in Buttons)
                {
                    if (bb.GetType() == typeof(NextPageButton))
                    {
                        ctrlbtnNextPage = bb as NextPageButton;
                    }
                    if (bb.GetType() == typeof(JumpPageButton))
                    {
                        ctrlbtnThumb = bb as JumpPageButton;
                    }
                }
            }

            if (ctrlbtnNextPage != null)
            {
                // Example: s = true sets NextPage to Disable and not clickable, and ButtonEffect
                // then applies the grey tone. s = false restores Enable and clickable and removes
                // the effect.
                ctrlbtnNextPage.ButtonStatus = (s) ? ButtonBase.BtnStatus.Disable : ButtonBase.BtnStatus.Enable;
                ctrlbtnNextPage.IsClickable = !s;
                ButtonEffect(ctrlbtnNextPage);
            }
            if (ctrlbtnThumb != null)
            {
                if (s)
                {
                    // While the drawing type is Thumb, a new JumpPage's click runs before the
                    // jump-page button is disabled.
                    if (PlayFunction.DrawingType == DrawingType.Thumb)
                    {
                        var jp = new JumpPage();
                        jp.click();
                    }
                    ctrlbtnThumb.ButtonStatus = ButtonBase.BtnStatus.Disable;
                }
                else
                    ctrlbtnThumb.ButtonStatus = ButtonBase.BtnStatus.Enable;
                ctrlbtnThumb.IsClickable = !s;
                ButtonEffect(ctrlbtnThumb);
            }
        }

        /// <summary>
        /// Applies a new ColorToneEffect, with tone 0, desaturation 0.99, a white dark colour and a
        /// light colour parsed by DrawingTool.ToColor from "FFD8D8D8", to any button whose status
        /// is not Enable. An enabled button has its effect set to null, so calling this after every
        /// status change keeps the look in step.
        /// </summary>
        public void ButtonEffect(ButtonBase btn)
        {
            ColorToneEffect colorToneEffect = new ColorToneEffect();
            colorToneEffect.ToneAmount = 0;
            colorToneEffect.Desaturation = 0.99;

            colorToneEffect.DarkColor = Colors.White;
            string colorhex = "FFD8D8D8";
            colorToneEffect.LightColor = DrawingTool.ToColor(colorhex);
            if (btn.ButtonStatus != ButtonBase.BtnStatus.Enable)
                btn.Button.Effect = colorToneEffect;
            else
                btn.Button.Effect = null;
        }

    }
}
