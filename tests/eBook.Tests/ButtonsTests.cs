using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using eBook.Buttons;
using eBook.Buttons.ClickFunction;
using eBook.Control;
using eBook.Model;
using eBook.Utility;
using eBook.Utility.Book;
using Xunit;

namespace eBook.Tests
{
    // The toolbar buttons' click functions and their click handling, as a button runs them.
    public class ButtonsTests : IDisposable
    {
        readonly BookKept _kept = new BookKept();

        public void Dispose()
        {
            _kept.Dispose();
        }

        /// <summary>What opening a book here changes for the tests after it: the reader's
        /// settings and book, the modes read from them, the play controller and the windows left
        /// open, put back.</summary>
        internal sealed class BookKept : IDisposable
        {
            readonly XDocument _settings = PlayFunction.DocConfig, _book = PlayFunction.DocIndex, _index = Config.indexXDocument;
            readonly string _initialMode = Config.InitialModeForNormal;
            readonly LaunchMode _launch = Config.SelectedLaunchMode;
            readonly OperationMode _mode = PlayFunction.OpMode;
            readonly ExamInfo _exam = BookInfoList.BookInfo.ExamInfo;

            public void Dispose()
            {
                PlayFunction.DocConfig = _settings;
                PlayFunction.DocIndex = _book;
                Config.indexXDocument = _index;
                Config.InitialModeForNormal = _initialMode;
                Config.SelectedLaunchMode = _launch;
                PlayFunction.OpMode = _mode;
                PlayFunction.PlayController = null;
                PlayFunction.playState = PlayState.None;
                BookUtility.ExamFinishObject = null;
                BookInfoList.BookInfo.ExamInfo = _exam;
                PlayFunction.OperactionState = PlayFunction.OperactionStates.None;
                DispatcherTimer.Running.Clear();
                FloatableWindow.Opened.Clear();
            }
        }

        [Fact]
        public void TheExplorerButtonsClickAsksThePageToOpenTheExplorer()
        {
            ButtonClick click = new ExecuteExplorer();
            int before = HtmlPage.Window.Invocations.Count;

            click.click();

            var call = HtmlPage.Window.Invocations.Skip(before).Single();
            Assert.Equal("OpenFileCMDexplorer", call.Key);
            Assert.Equal("explorer.exe", call.Value[0]);
        }

        // The full-screen button of the toolbar switches the plug-in to full screen and back, and
        // the screen follows each switch.
        [Fact]
        public void TheFullScreenButtonTogglesThePlugInBetweenFullScreenAndWindow()
        {
            OpenBook(2, "FullScreen");
            var content = Application.Current.Host.Content;

            Click("FullScreen");
            Assert.True(content.IsFullScreen);
            Click("FullScreen");
            Assert.False(content.IsFullScreen);
        }

        [Fact]
        public void ClickIsRaisedForTheSecondPressWithinTheTimeoutAndTheNextPressStartsAnew()
        {
            var manager = new MouseClickManager(null, 2000);
            int clicks = 0;
            manager.Click += (s, e) => clicks++;

            manager.HandleClick(null, new MouseButtonEventArgs());
            Assert.Equal(0, clicks);
            manager.HandleClick(null, new MouseButtonEventArgs());
            Assert.Equal(1, clicks);
            manager.HandleClick(null, new MouseButtonEventArgs());
            Assert.Equal(1, clicks);
        }

        // A toolbar as the reading screen holds it: the controller's buttons redrawn through one image control.
        static void NewToolbar()
        {
            ButtonController.Controller.Clear();
            CalvaVo.buttonImageControl = new ButtonImageControl();
            PlayFunction.PlayController = new PlayControlBase();
            PlayFunction.DrawingType = DrawingType.None;
        }

        static void Press(ButtonBase button)
        {
            button.MouseClick_Click(button.Button, new MouseButtonEventArgs());
        }

        [Fact]
        public void ThePenButtonsOfTheControllerTurnThePenOnShownPressedAndOffAgain()
        {
            NewToolbar();
            Config.threeColorButton = true;
            try
            {
                var red = ButtonController.Controller.CreateButton("RedBrush");
                var blue = ButtonController.Controller.CreateButton("BlueBrush", null);
                Assert.Same(red, ButtonController.Controller.CreateButton("RedBrush", "btnOther"));

                Press(red);
                Assert.Equal(DrawingType.RedBrush, PlayFunction.DrawingType);
                Assert.True(red.isPressed);
                Assert.Equal(Visibility.Collapsed, blue.Button.Visibility);

                // The three pens share one slot: the one chosen shows, pressed, in place of the others.
                Press(blue);
                Assert.Equal(DrawingType.BlueBrush, PlayFunction.DrawingType);
                Assert.True(blue.isPressed);
                Assert.Equal(Visibility.Visible, blue.Button.Visibility);
                Assert.Equal(Visibility.Collapsed, red.Button.Visibility);

                Press(blue);
                Assert.Equal(DrawingType.None, PlayFunction.DrawingType);
                Assert.False(blue.isPressed);
                Assert.Equal(Visibility.Visible, red.Button.Visibility);
            }
            finally
            {
                Config.threeColorButton = false;
            }
        }

        [Fact]
        public void WithoutTheThreeColourSlotAPenButtonClearsThePenBeforeItsClickSoItStaysOn()
        {
            NewToolbar();
            var red = ButtonController.Controller.CreateButton("RedBrush");

            Press(red);
            Press(red);

            Assert.Equal(DrawingType.RedBrush, PlayFunction.DrawingType);
            Assert.True(red.isPressed);
        }

        [Fact]
        public void ADisabledButtonIgnoresItsClickAndANameWithoutACaseMakesNoButton()
        {
            NewToolbar();
            var red = ButtonController.Controller.CreateButton("RedBrush");
            red.ButtonStatus = ButtonBase.BtnStatus.Disable;

            Press(red);

            Assert.Equal(DrawingType.None, PlayFunction.DrawingType);
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => ButtonController.Controller.CreateButton("NoSuchButton"));
        }

        // Leaving the book through the toolbar's exit saves the reader's profile (the page they
        // were on and the screen's scale) into the store, then closes the page.
        [Fact]
        public void LeavingTheBookSavesTheReadersProfileAndClosesThePage()
        {
            string notice = Config.NoticeLoadLastReadingIndex, autoLoad = Config.AutoLoadLastSetting;
            Config.NoticeLoadLastReadingIndex = Config.AutoLoadLastSetting = "1";
            string profile = PlayFunction.LoginUserName + ".xml";
            try
            {
                OpenBook(2, "ToolBarExitEbookButton");
                int before = HtmlPage.Window.Invocations.Count;

                Click("ToolBarExitEbookButton");

                XElement saved = XDocument.Parse(GlobalSetting.eBookIsolatedStorage.GetFileContent(profile)).Descendants("Profile").Single();
                Assert.Equal("0", saved.Attribute("LastReadingIndex").Value);
                Assert.Equal(PlayFunction.CalvaVo.EnvironmentSetting.ScaleX.ToString(), saved.Attribute("ScaleX").Value);
                Assert.Contains(HtmlPage.Window.Invocations.Skip(before), c => c.Key == "Windowclose");
            }
            finally
            {
                Config.NoticeLoadLastReadingIndex = notice;
                Config.AutoLoadLastSetting = autoLoad;
                GlobalSetting.eBookIsolatedStorage.DeleteFile(profile);
            }
        }

        // A book of even pages as App hands it to the reading screen (BookUtility.InitBookInfo,
        // then InitBookContent): the reader's toolbar (these buttons and the red pen the screen
        // keeps for the pen) from the settings, PlayFunction.DocConfig.
        internal static CalvaVo OpenBook(int pages, params string[] buttons)
        {
            return OpenBook(null, pages, buttons);
        }

        // An exam book: its first page holds the area that finishes the exam, with its test time
        // ("minutes:seconds").
        internal static CalvaVo OpenBook(string finishTestTime, int pages, params string[] buttons)
        {
            // A new plug-in: nothing of an earlier book listens to it.
            new Application();
            CalvaVo.ReleaseAllStatic();
            DispatcherTimer.Running.Clear();
            Config.SelectedLaunchMode = LaunchMode.Normal;
            Config.InitialModeForNormal = "1";
            Config.threeColorButton = false;
            PlayFunction.OpMode = OperationMode.Presentation;
            PlayFunction.PlayController = null;
            PlayFunction.DrawingType = DrawingType.None;
            BookUtility.ExamFinishObject = null;
            string page = File.ReadAllText("Book/index.xml");
            XDocument book = XDocument.Parse(page);
            XElement list = book.Root.Element("Project").Element("ProcedureSliceList");
            XElement first = list.Elements("ProcedureSlice").First();
            list.RemoveNodes();
            for (int i = 0; i < pages; i++)
            {
                XElement slice = new XElement(first);
                slice.SetAttributeValue("SliceIdentifier", "p" + i);
                slice.SetAttributeValue("Description", "<p>Page " + (i + 1) + "</p>");
                list.Add(slice);
            }
            if (finishTestTime != null)
                list.Element("ProcedureSlice").Descendants("WhiteboardObjectList").First().Add(new XElement("WhiteboardObject",
                    new XAttribute("FormatterType", "Dorsatro.AddIns.Whiteboard.ExamFinishRectangleObjectFormatter"), new XAttribute("Identifier", "finish"),
                    new XAttribute("BoundaryPoint.Bounds.Location.X", "10"), new XAttribute("BoundaryPoint.Bounds.Location.Y", "10"),
                    new XAttribute("BoundaryPoint.Bounds.Size.Width", "50"), new XAttribute("BoundaryPoint.Bounds.Size.Height", "50"),
                    new XAttribute("InitialTargetSize.Width", "800"), new XAttribute("InitialTargetSize.Height", "600"), new XAttribute("TestTime", finishTestTime)));
            if (finishTestTime != null)
                book.Root.Element("Project").Add(new XElement("BookInfoList", new XElement("ExamInfo", new XAttribute("Identifier", "e1"), new XAttribute("IsExam", "1"))));
            BookInfoList.BookInfo.ExamInfo = null;
            Config.indexXDocument = book;
            BookUtility.Instance.InitBookInfo(book);
            XElement toolbar = new XElement("Toolbar", new XAttribute("Name", Config.ToolbarLayout),
                new XAttribute("Top", "False"), new XAttribute("Bottom", "True"), new XAttribute("Left", "False"), new XAttribute("Right", "False"),
                new XAttribute("ToolBox", "False"), new XAttribute("ButtonAnimation", "0"), new XAttribute("ButtonMoveable", "False"), new XAttribute("AutoHide", "Show"));
            foreach (string name in buttons.Concat(new[] { "RedBrush" }))
                toolbar.Add(new XElement("Button", new XAttribute("Name", name), new XAttribute("Row", "0"),
                    new XAttribute("Col", toolbar.Elements().Count()), new XAttribute("Group", "1"), new XAttribute("ImageFilename", "")));
            PlayFunction.DocConfig = new XDocument(new XElement("GlobalSetting", new XElement("Setting"), toolbar));
            PlayFunction.CalvaVo = new CalvaVo();
            BookUtility.Instance.InitBookContent();
            return PlayFunction.CalvaVo;
        }

        internal static void Click(string state)
        {
            Press(PlayFunction.toolBarSetting.Buttons.Single(b => b.state == state));
        }

        // A page is shown where the single-page view puts it: on the page canvas, not put aside.
        static bool Shown(CalvaVo screen, int index)
        {
            Canvas page = (Canvas)screen.CurrentProject.ProcedureList.ProcedureSlice[index].Motherboard;
            return page.Parent == ((SinglePagePlayControlBase)PlayFunction.PlayController).CanvasLeft && page.Visibility == Visibility.Visible && Canvas.GetLeft(page) > -5000;
        }

        [Fact]
        public void TheSinglePageButtonsTurnOnePageAtATimeAndTheLastPageIsAnnounced()
        {
            CalvaVo screen = OpenBook(4, "Presentation", "PrevPage", "NextPage");

            Click("Presentation");
            Assert.IsType<PresentationPlayFunctionsControl1>(PlayFunction.PlayController);
            Click("NextPage");
            Click("NextPage");
            Assert.Equal(2, screen.CurrentProjectSliceIndex);
            Assert.True(Shown(screen, 2));
            Assert.False(Shown(screen, 1));

            Click("PrevPage");
            Assert.Equal(1, screen.CurrentProjectSliceIndex);
            Assert.True(Shown(screen, 1));

            Click("NextPage");
            Click("NextPage");
            Assert.Equal(Visibility.Collapsed, PlayFunction.AnimationMessageBox.Visibility);
            Click("NextPage");
            Assert.Equal(3, screen.CurrentProjectSliceIndex);
            Assert.Equal(Visibility.Visible, PlayFunction.AnimationMessageBox.Visibility);
        }

        [Fact]
        public void TheDoublePageButtonsTurnTheFlipBookASpreadAtATime()
        {
            CalvaVo screen = OpenBook(6, "Presentation", "Presentation2", "PrevPage", "NextPage");
            Click("Presentation");

            Click("Presentation2");
            var controller = Assert.IsType<DoublePagePlayControl>(PlayFunction.PlayController);
            Assert.Same(screen.flipContent, controller.Flip);
            Click("NextPage");
            Assert.Equal(new[] { 1, 2 }, new[] { screen.flipContent.LeftPageIndex, screen.flipContent.RightPageIndex });
            Assert.Equal(1, screen.CurrentProjectSliceIndex);
            Click("NextPage");
            Assert.Equal(new[] { 3, 4 }, new[] { screen.flipContent.LeftPageIndex, screen.flipContent.RightPageIndex });
            Assert.Equal(3, screen.CurrentProjectSliceIndex);

            Click("PrevPage");
            Assert.Equal(new[] { 1, 2 }, new[] { screen.flipContent.LeftPageIndex, screen.flipContent.RightPageIndex });
            Assert.Equal(1, screen.CurrentProjectSliceIndex);
        }

        // Played, the book turns a page at each tick of the page's clock until stopped, and stops
        // by itself on the last page.
        [Fact]
        public void ThePlayButtonTurnsAPageAtEachTickUntilStoppedOrAtTheEnd()
        {
            CalvaVo screen = OpenBook(4, "Presentation", "Playing", "Stopped");
            Click("Presentation");

            Click("Playing");
            DispatcherTimer.TickRunning();
            DispatcherTimer.TickRunning();
            Assert.Equal(2, screen.CurrentProjectSliceIndex);
            Assert.True(Shown(screen, 2));

            Click("Stopped");
            DispatcherTimer.TickRunning();
            Assert.Equal(2, screen.CurrentProjectSliceIndex);
            Assert.Equal(PlayState.Stopped, PlayFunction.playState);

            Click("Playing");
            for (int i = 0; i < 3; i++)
                DispatcherTimer.TickRunning();
            Assert.Equal(3, screen.CurrentProjectSliceIndex);
            Assert.Equal(PlayState.Stopped, PlayFunction.playState);
        }

        [Fact]
        public void TheCoverBackCoverAndIndexButtonsGoToTheirPagesAndTheThumbnailsOpenAndClose()
        {
            CalvaVo screen = OpenBook(6, "Presentation", "GoCoverPage", "GoBackCoverPage", "GoIndexPage", "JumpPage");
            Click("Presentation");
            Config.indexPage = 2;
            try
            {
                Click("GoBackCoverPage");
                Assert.Equal(5, screen.CurrentProjectSliceIndex);
                Click("GoIndexPage");
                Assert.Equal(2, screen.CurrentProjectSliceIndex);
                Click("GoCoverPage");
                Assert.Equal(0, screen.CurrentProjectSliceIndex);
                Assert.True(Shown(screen, 0));
            }
            finally
            {
                Config.indexPage = 0;
            }

            Click("JumpPage");
            Assert.Equal(DrawingType.Thumb, PlayFunction.DrawingType);
            Assert.Equal(Visibility.Visible, screen.switchJump.Visibility);
            Click("JumpPage");
            Assert.Equal(Visibility.Collapsed, screen.switchJump.Visibility);
        }

        // The toolbar saved (as the save-toolbar button keeps it) and read back makes the same
        // buttons anew, each with its click function, and the controller holds only the new ones.
        [Fact]
        public void ASavedToolbarIsReadBackAsTheSameButtons()
        {
            OpenBook(2, "NextPage", "FileExport", "WebBrowser", "SyncExamMenu", "ToolBarExitEbookButton", "ZoomIO1", "ZoomIO");
            ToolBarSetting setting = PlayFunction.toolBarSetting;
            ButtonBase[] before = setting.Buttons.ToArray();

            XElement saved = setting.GetToolBarSetting();
            setting.LoadToolBarSetting(saved);

            Assert.Equal(before.Select(b => b.state), setting.Buttons.Select(b => b.state));
            Assert.Equal(before.Select(b => b.GetType()), setting.Buttons.Select(b => b.GetType()));
            Assert.Equal(before.Select(b => b.buttonClick.GetType()), setting.Buttons.Select(b => b.buttonClick.GetType()));
            Assert.Empty(setting.Buttons.Intersect(before));
            Assert.Same(setting.Buttons.Last(), ButtonController.Controller.GetButton("RedBrush"));
            Assert.All(setting.Buttons, b => Assert.Equal("1", saved.Elements("Button").Single(e => e.Attribute("Name").Value == b.state).Attribute("Group").Value));

            // Saved for the teacher's "No", the tool box and the buttons in it are left out.
            XElement withoutToolBox = setting.GetToolBarSetting(MessageBoxResult.No);
            Assert.Equal("False", withoutToolBox.Attribute("ToolBox").Value);
        }
    }
}
