using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Linq;
using eBook.Buttons;
using eBook.Buttons.ClickFunction;
using eBook.Control;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using Xunit;

namespace eBook.Tests
{
    // The toolbar buttons' click functions and their click handling, as a button runs them.
    public class ButtonsTests
    {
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
            using ReadingScreen reading = ReadingScreen.OpenBook(2, "FullScreen");
            var content = Application.Current.Host.Content;

            reading.Click("FullScreen");
            Assert.True(content.IsFullScreen);
            reading.Click("FullScreen");
            Assert.False(content.IsFullScreen);
        }

        // ZoomIn and ZoomOut move the zoom slider a step of the zoom interval, which zooms the
        // screen as the slider does, and stop at the slider's ends.
        [Fact]
        public void ZoomInAndZoomOutStepTheZoomSliderWithinItsRange()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(2, "ZoomIn", "ZoomOut");
            Slider slider = (Slider)CalvaVo.ToolBar.FindName("Slider");
            GlobalSetting zoom = reading.Screen.EnvironmentSetting;

            reading.Click("ZoomIn");
            Assert.Equal(1 + zoom.ZoomInterval, zoom.ScaleX, 9);
            reading.Click("ZoomOut");
            reading.Click("ZoomOut");
            Assert.Equal(1 - zoom.ZoomInterval, zoom.ScaleY, 9);
            Assert.Equal(slider.Value, zoom.ScaleX);

            slider.Value = slider.Maximum - zoom.ZoomInterval / 2;
            reading.Click("ZoomIn");
            reading.Click("ZoomIn");
            Assert.Equal(slider.Maximum, zoom.ScaleX);
            slider.Value = slider.Minimum + zoom.ZoomInterval / 2;
            reading.Click("ZoomOut");
            Assert.Equal(slider.Minimum, zoom.ScaleX);
        }

        // The layout button cycles proportional, stretched and full screen; each time round the
        // proportional layout fits the 800 by 600 pages into the area above the toolbar (wider
        // than 4:3) at its full height.
        [Fact]
        public void TheLayoutButtonFitsThePagesProportionallyAtTheSameSizeEveryTimeRound()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(2, "AdjustBookLayout");
            Application.Current.Host.Content.ActualWidth = 1000;
            Application.Current.Host.Content.ActualHeight = 700;

            for (int round = 0; round < 2; round++)
            {
                for (int click = 0; click < 3; click++)
                    reading.Click("AdjustBookLayout");
                PlayContolProperties layout = PlayFunction.PlayControlProperty;
                Assert.Equal(LayoutState.Proportional, PlayFunction.SinglePageLayoutState);
                Assert.Equal(new[] { layout.HeightLimit * 800 / 600, layout.HeightLimit }, new[] { layout.PlayControlWidth, layout.PlayControlHeight });
            }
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

        // Two quick clicks on NextPage, the second pressed within the click time (200 ms) of the
        // first press and let go after it, turn two pages.
        [Fact]
        public void TwoQuickClicksOnNextPageTurnTwoPages()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(4, "Presentation", "NextPage");
            reading.Click("Presentation");
            UIElement next = PlayFunction.toolBarSetting.Buttons.Single(b => b.state == "NextPage").Button;
            next.ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point()));
            next.ReportMouseLeftButtonUp(new MouseButtonEventArgs(new Point()));
            System.Threading.Thread.Sleep(300);

            var time = System.Diagnostics.Stopwatch.StartNew();
            next.ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point()));
            next.ReportMouseLeftButtonUp(new MouseButtonEventArgs(new Point()));
            System.Threading.Thread.Sleep(Math.Max(0, 150 - (int)time.ElapsedMilliseconds));
            next.ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point()));
            System.Threading.Thread.Sleep(Math.Max(0, 260 - (int)time.ElapsedMilliseconds));
            next.ReportMouseLeftButtonUp(new MouseButtonEventArgs(new Point()));

            Assert.Equal(3, reading.Screen.CurrentProjectSliceIndex);
        }

        // A toolbar as the reading screen holds it: the controller's buttons redrawn through one image control.
        static void NewToolbar()
        {
            ButtonController.Controller.Clear();
            CalvaVo.buttonImageControl = new ButtonImageControl();
            PlayFunction.PlayController = new PlayControlBase();
            PlayFunction.DrawingType = DrawingType.None;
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

                ReadingScreen.Press(red);
                Assert.Equal(DrawingType.RedBrush, PlayFunction.DrawingType);
                Assert.True(red.isPressed);
                Assert.Equal(Visibility.Collapsed, blue.Button.Visibility);

                // The three pens share one slot: the one chosen shows, pressed, in place of the others.
                ReadingScreen.Press(blue);
                Assert.Equal(DrawingType.BlueBrush, PlayFunction.DrawingType);
                Assert.True(blue.isPressed);
                Assert.Equal(Visibility.Visible, blue.Button.Visibility);
                Assert.Equal(Visibility.Collapsed, red.Button.Visibility);

                ReadingScreen.Press(blue);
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

            ReadingScreen.Press(red);
            ReadingScreen.Press(red);

            Assert.Equal(DrawingType.RedBrush, PlayFunction.DrawingType);
            Assert.True(red.isPressed);
        }

        // The text copy button turns its mode on and, clicked again, off, whatever the eraser shows.
        [Fact]
        public void TheTextCopyButtonTurnsTextCopyOnAndTheNextClickTurnsItOff()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(2, "TextCopy", "Erase");

            reading.Click("TextCopy");
            Assert.Equal(DrawingType.TextCopy, PlayFunction.DrawingType);
            reading.Click("TextCopy");
            Assert.Equal(DrawingType.None, PlayFunction.DrawingType);
        }

        // The element of the reading screen that takes the reader's presses on the pages.
        static Canvas PageArea(CalvaVo screen)
        {
            Grid content = ((Panel)screen.Content).Children.OfType<Grid>().First().Children.OfType<Grid>().Single().Children.OfType<Grid>().Single();
            return content.Children.OfType<Canvas>().First();
        }

        // On a flip book (OverPage) the text button makes a text box where the reader drags on the
        // page (over a picture on it), then goes back to selecting; what is typed into the box is
        // saved with the page.
        [Fact]
        public void TheTextButtonMakesATextBoxWhereThePageIsDraggedAndItKeepsWhatIsTyped()
        {
            XDocument book = ReadingScreen.Book("p0", "p1");
            book.Descendants("WhiteboardObjectList").First().Add(XElement.Parse("<WhiteboardObject FormatterType='Dorsatro.AddIns.Whiteboard.RectangleObjectFormatter' Identifier='picture' " +
                "BoundaryPoint.Bounds.Location.X='0' BoundaryPoint.Bounds.Location.Y='0' BoundaryPoint.Bounds.Size.Width='800' BoundaryPoint.Bounds.Size.Height='600' " +
                "InitialTargetSize.Width='800' InitialTargetSize.Height='600' BorderColor='255' BorderStyle='Solid' BorderWidth='1' Brush='0' ShapeStyle='Rectangle'/>"));
            XDocument settings = ReadingScreen.Settings("Text");
            settings.Root.Element("Setting").SetAttributeValue("OverPage", "True");
            using ReadingScreen reading = new ReadingScreen(book, settings);

            reading.Click("Text");
            Canvas page = PageArea(reading.Screen);
            page.ReportMouseLeftButtonDown(new MouseButtonEventArgs(FromPage(reading.Screen, page, 100, 100)));
            // The drawing layer over the page takes the drag.
            UIElement layer = page.Children.OfType<InkPresenter>().Single();
            layer.ReportMouseMove(new MouseEventArgs(FromPage(reading.Screen, layer, 300, 150)));
            page.ReportMouseLeftButtonUp(new MouseButtonEventArgs(FromPage(reading.Screen, page, 300, 150)));
            TextObjectV3O textBox = reading.Project.ProcedureList.ProcedureSlice[0].Motherboard.Children.OfType<TextObjectV3O>().Single();
            Assert.Equal(DrawingType.None, PlayFunction.DrawingType);
            textBox.rtf.ReportTextInput(new TextCompositionEventArgs("Hello"));

            XElement saved = ((GeneralProcedureSlice)reading.Project.ProcedureList.ProcedureSlice[0]).SaveUserSettings().Descendants("WhiteboardObject").Single();
            Assert.Equal("200", saved.Attribute("BoundaryPoint.Bounds.Size.Width").Value);
            Assert.Contains("Hello", saved.Attribute("Rtf").Value);
        }

        // The text tool box, opened from the tool-box button of a text box the reader made with the
        // text tool, follows the pointer when its bar is dragged: pressed, moved twice and let go,
        // each reported on the bar (which holds the mouse) in its coordinates as it lies then.
        [Fact]
        public void TheTextToolBoxFollowsThePointerWhenItsBarIsDragged()
        {
            // A new plug-in has no text tool box yet; one an earlier test's text box made would stay.
            PlayFunction.textToolBox = null;
            using ReadingScreen reading = OpenCoveredBook(false, "Text");
            reading.Click("Text");
            Drag(reading.Screen, 100, 100, 300, 200);
            TextObjectV3O textBox = reading.Project.ProcedureList.ProcedureSlice[0].Motherboard.Children.OfType<TextObjectV3O>().Single();
            // The pointer over the text box shows its bar, whose first button opens the tool box.
            textBox.ReportMouseEnter(new MouseEventArgs(new Point(10, 10)));
            var button = ((Grid)typeof(TextObjectV3O).GetField("ButtonGrid", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(textBox)).Children[0];
            button.ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point()));
            button.ReportMouseLeftButtonUp(new MouseButtonEventArgs(new Point()));
            TextToolBox toolBox = PlayFunction.textToolBox;
            Assert.Equal(Visibility.Visible, toolBox.Visibility);

            Grid bar = toolBox.dargingBar;
            bar.ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point(60, 12)));
            bar.ReportMouseMove(new MouseEventArgs(new Point(100, 42)));
            bar.ReportMouseMove(new MouseEventArgs(new Point(100, 42)));
            bar.ReportMouseLeftButtonUp(new MouseButtonEventArgs(new Point(60, 12)));

            // It was put at 150,100 of the toolbar's canvas and moved by the pointer's (80,60).
            Assert.Equal(new Point(230, 160), new Point(Canvas.GetLeft(toolBox), Canvas.GetTop(toolBox)));
        }

        // A text box the reader made with the text tool keeps its size while its bottom edge is
        // dragged past the smallest size (y 5), or up to leave it 20 high, less than its bar (y 15).
        [Theory]
        [InlineData(5)]
        [InlineData(15)]
        public void ATextBoxKeepsItsSizeWhileItsBottomEdgeIsDraggedPastTheSmallest(double y)
        {
            using ReadingScreen reading = OpenCoveredBook(false, "Text");
            reading.Click("Text");
            Drag(reading.Screen, 100, 100, 300, 200);
            TextObjectV3O textBox = reading.Project.ProcedureList.ProcedureSlice[0].Motherboard.Children.OfType<TextObjectV3O>().Single();
            textBox.ReportMouseMove(new MouseEventArgs(new Point(100, 125)));
            textBox.ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point(100, 125)));
            textBox.ReportMouseMove(new MouseEventArgs(new Point(100, y)));
            textBox.ReportMouseLeftButtonUp(new MouseButtonEventArgs(new Point(100, y)));

            Assert.Equal(100, textBox.rtf.Height);
        }

        [Fact]
        public void ADisabledButtonIgnoresItsClickAndANameWithoutACaseMakesNoButton()
        {
            NewToolbar();
            var red = ButtonController.Controller.CreateButton("RedBrush");
            red.ButtonStatus = ButtonBase.BtnStatus.Disable;

            ReadingScreen.Press(red);

            Assert.Equal(DrawingType.None, PlayFunction.DrawingType);
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => ButtonController.Controller.CreateButton("NoSuchButton"));
        }

        // The bookmarks on the reading screen's bookmark panel.
        static BookMarkObject[] Bookmarks(CalvaVo screen)
        {
            return ((Panel)screen.Content).Children.OfType<StackPanel>().SelectMany(p => p.Children.OfType<BookMarkObject>()).ToArray();
        }

        // Leaving the book through the toolbar's exit saves the reader's profile (the page they
        // were on, the screen's scale, the bookmarks and the toolbar, whatever its buttons) into
        // the store, then closes the page; the next start puts the bookmarks back.
        [Fact]
        public void LeavingTheBookSavesTheReadersProfileAndClosesThePage()
        {
            string autoLoad = Config.AutoLoadLastSetting;
            Config.AutoLoadLastSetting = "1";
            string profile = PlayFunction.LoginUserName + ".xml";
            XDocument settings = ReadingScreen.Settings("BookMark", "ToolBarExitEbookButton", "JumpPage", "Erase", "DeleteAll", "AdjustBookLayout", "DrawingBoard", "InsertObject", "Drag", "PartialZoomIn");
            settings.Root.Element("Setting").SetAttributeValue("NoticeLoadLastReadingIndex", "1");
            try
            {
                using (ReadingScreen reading = new ReadingScreen(ReadingScreen.Book("p0", "p1"), settings))
                {
                    int before = HtmlPage.Window.Invocations.Count;
                    reading.Click("BookMark");

                    reading.Click("ToolBarExitEbookButton");

                    XElement saved = XDocument.Parse(GlobalSetting.eBookIsolatedStorage.GetFileContent(profile)).Descendants("Profile").Single();
                    Assert.Equal("0", saved.Attribute("LastReadingIndex").Value);
                    Assert.Equal(PlayFunction.CalvaVo.EnvironmentSetting.ScaleX.ToString(), saved.Attribute("ScaleX").Value);
                    Assert.Contains(HtmlPage.Window.Invocations.Skip(before), c => c.Key == "Windowclose");
                }

                using (ReadingScreen reading = new ReadingScreen(ReadingScreen.Book("p0", "p1"), settings))
                    Assert.Equal(0, Bookmarks(reading.Screen).Single().JumpToIndex);
            }
            finally
            {
                Config.AutoLoadLastSetting = autoLoad;
                GlobalSetting.eBookIsolatedStorage.DeleteFile(profile);
            }
        }

        // The grid of the reading screen that holds a board.
        static Grid Board<T>(CalvaVo screen)
        {
            return ((Panel)screen.Content).Children.OfType<Grid>().Single(g => g.Children.OfType<T>().Any());
        }

        // The teacher's and student's exam boards, the recording board and the screenshot board
        // start hidden; the first press of each board's button opens it.
        [Fact]
        public void TheBoardsStartHiddenAndTheFirstPressOfTheirButtonsOpensThem()
        {
            PlayFunction.SocketConnectStates connection = PlayFunction.SocketConnectState;
            PlayFunction.SocketConnectState = PlayFunction.SocketConnectStates.Sender;
            try
            {
                using ReadingScreen reading = ReadingScreen.OpenBook(2, "SyncExamMenu", "MusicRecode", "ScreenShot");
                CalvaVo screen = reading.Screen;
                Assert.All(new[] { Board<TeacherExamBoard>(screen), Board<StudentExamBoard>(screen), Board<MusicRecodeBoard>(screen), Board<ScreenShotButtonBoard>(screen) },
                    b => Assert.Equal(Visibility.Collapsed, b.Visibility));

                reading.Click("SyncExamMenu");
                reading.Click("MusicRecode");
                Assert.Equal(Visibility.Visible, Board<TeacherExamBoard>(screen).Visibility);
                Assert.Equal(Visibility.Visible, Board<MusicRecodeBoard>(screen).Visibility);
                reading.Click("ScreenShot");
                Assert.Equal(Visibility.Visible, Board<ScreenShotButtonBoard>(screen).Visibility);
                Assert.Equal(Visibility.Collapsed, Board<MusicRecodeBoard>(screen).Visibility);
            }
            finally
            {
                PlayFunction.SocketConnectState = connection;
            }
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
            using ReadingScreen reading = ReadingScreen.OpenBook(4, "Presentation", "PrevPage", "NextPage");
            CalvaVo screen = reading.Screen;

            reading.Click("Presentation");
            Assert.IsType<PresentationPlayFunctionsControl1>(PlayFunction.PlayController);
            reading.Click("NextPage");
            reading.Click("NextPage");
            Assert.Equal(2, screen.CurrentProjectSliceIndex);
            Assert.True(Shown(screen, 2));
            Assert.False(Shown(screen, 1));

            reading.Click("PrevPage");
            Assert.Equal(1, screen.CurrentProjectSliceIndex);
            Assert.True(Shown(screen, 1));

            reading.Click("NextPage");
            reading.Click("NextPage");
            Assert.Equal(Visibility.Collapsed, PlayFunction.AnimationMessageBox.Visibility);
            reading.Click("NextPage");
            Assert.Equal(3, screen.CurrentProjectSliceIndex);
            Assert.Equal(Visibility.Visible, PlayFunction.AnimationMessageBox.Visibility);
            Assert.Equal(" " + Localization.LastPageAlert + " ", ((TextBlock)PlayFunction.AnimationMessageBox.FindName("tbMessage")).Text);
        }

        // The zoom and volume sliders start hidden (as the toolbar's XAML has them): each button's
        // first click shows its slider, the second hides it.
        [Fact]
        public void TheZoomAndVolumeButtonsShowTheirSlidersOnTheFirstClick()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(2, "ZoomIO", "ForegroundVolume", "BackgroundVolume");
            foreach (var (button, name) in new[] { ("ZoomIO", "Slider"), ("ForegroundVolume", "ForegroundVolumeSlider"), ("BackgroundVolume", "BackgroundVolumeSlider") })
            {
                var slider = (Slider)CalvaVo.ToolBar.FindName(name);
                Assert.Equal(Visibility.Collapsed, slider.Visibility);
                reading.Click(button);
                Assert.Equal(Visibility.Visible, slider.Visibility);
                reading.Click(button);
                Assert.Equal(Visibility.Collapsed, slider.Visibility);
            }
        }

        // A page holding a Flash object turns, and the page's script is handed the object's movie
        // to show over it.
        [Fact]
        public void APageWithAFlashObjectTurnsAndItsMovieIsShownOverIt()
        {
            XDocument book = ReadingScreen.Book("p1", "p2");
            book.Descendants("WhiteboardObjectList").Last().Add(XElement.Parse("<WhiteboardObject FormatterType='Dorsatro.AddIns.Whiteboard.FlashObjectFormatter' Identifier='f' " +
                "BoundaryPoint.Bounds.Location.X='100' BoundaryPoint.Bounds.Location.Y='100' BoundaryPoint.Bounds.Size.Width='400' BoundaryPoint.Bounds.Size.Height='300' " +
                "InitialTargetSize.Width='800' InitialTargetSize.Height='600' BorderColor='255' BorderStyle='Solid' BorderWidth='0' ShapeStyle='Rectangle' Description='' FlashFileName='intro.swf' FlashFileNameMapping=''/>"));
            using ReadingScreen reading = new ReadingScreen(book);
            int before = HtmlPage.Window.Invocations.Count;

            reading.Click("NextPage");

            Assert.Equal(1, reading.Screen.CurrentProjectSliceIndex);
            var calls = HtmlPage.Window.Invocations.Skip(before).Select(c => c.Key + "(" + string.Join(",", c.Value) + ")").ToList();
            Assert.Contains("changeFlash(Resource\\intro.swf,1)", calls);
            Assert.Contains("showflash(1)", calls);
        }

        // The page-number box: a click on the page number opens the box; the number the reader
        // types there (over the number shown) turns to that page.
        [Fact]
        public void ANumberTypedInThePageNumberBoxTurnsToThatPage()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(4, "Presentation", "PageNumber");
            reading.Click("Presentation");
            reading.Click("PageNumber");
            Assert.Equal(Visibility.Visible, PageNumber.Input.Visibility);

            PageNumber.Input.ReportKeyDown(new KeyEventArgs(Key.Back));
            PageNumber.Input.ReportTextInput(new TextCompositionEventArgs("3"));

            Assert.Equal(2, reading.Screen.CurrentProjectSliceIndex);
            Assert.True(Shown(reading.Screen, 2));
            Assert.Equal("3", PageNumber.Show.Text);
            Assert.Equal(Visibility.Collapsed, PageNumber.Input.Visibility);
        }

        [Fact]
        public void TheDoublePageButtonsTurnTheFlipBookASpreadAtATimeAndPresentationReturnsToSinglePages()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(6, "Presentation", "Presentation2", "PrevPage", "NextPage");
            CalvaVo screen = reading.Screen;
            reading.Click("Presentation");

            reading.Click("Presentation2");
            var controller = Assert.IsType<DoublePagePlayControl>(PlayFunction.PlayController);
            Assert.Same(screen.flipContent, controller.Flip);
            reading.Click("NextPage");
            Assert.Equal(new[] { 1, 2 }, new[] { screen.flipContent.LeftPageIndex, screen.flipContent.RightPageIndex });
            Assert.Equal(1, screen.CurrentProjectSliceIndex);
            reading.Click("NextPage");
            Assert.Equal(new[] { 3, 4 }, new[] { screen.flipContent.LeftPageIndex, screen.flipContent.RightPageIndex });
            Assert.Equal(3, screen.CurrentProjectSliceIndex);

            reading.Click("PrevPage");
            Assert.Equal(new[] { 1, 2 }, new[] { screen.flipContent.LeftPageIndex, screen.flipContent.RightPageIndex });
            Assert.Equal(1, screen.CurrentProjectSliceIndex);

            reading.Click("Presentation");
            Assert.IsType<PresentationPlayFunctionsControl1>(PlayFunction.PlayController);
            Assert.True(Shown(screen, screen.CurrentProjectSliceIndex));
        }

        // A spread holding a Flash area shows the book stretched; turning from it straight to
        // another such spread and then to one without gives back the reader's layout.
        [Fact]
        public void AfterTwoFlashSpreadsInARowTheDoublePagesGetTheReadersLayoutBack()
        {
            XDocument book = ReadingScreen.Book(Enumerable.Range(0, 8).Select(i => "p" + i).ToArray());
            var slices = book.Descendants("ProcedureSlice").ToList();
            foreach (int i in new[] { 1, 3 })
            {
                XElement section = new XElement(slices[i].Descendants("MotherboardSectionObject").First());
                section.SetAttributeValue("FormatterType", "Dorsatro.AddIns.Motherboard.FlashSectionObjectFormatter");
                section.SetAttributeValue("SwfFileName", "a.swf");
                section.SetAttributeValue("SwfData", "");
                section.SetAttributeValue("SwfFileNameMapping", "");
                section.RemoveNodes();
                slices[i].Descendants("MotherboardSectionObjectList").Single().Add(section);
            }
            XDocument settings = ReadingScreen.Settings("Presentation", "Presentation2", "NextPage");
            settings.Root.Element("Setting").SetAttributeValue("DoublePageLayoutState", "1");
            using ReadingScreen reading = new ReadingScreen(book, settings);
            reading.Click("Presentation");
            reading.Click("Presentation2");
            Assert.Equal(LayoutState.Proportional, PlayFunction.DoublePageLayoutState);

            reading.Click("NextPage");
            Assert.Equal(LayoutState.Distortion, PlayFunction.DoublePageLayoutState);
            reading.Click("NextPage");
            Assert.Equal(3, reading.Screen.CurrentProjectSliceIndex);
            reading.Click("NextPage");

            Assert.Equal(5, reading.Screen.CurrentProjectSliceIndex);
            Assert.Equal(LayoutState.Proportional, PlayFunction.DoublePageLayoutState);
        }

        // Played, the book turns a page at each tick of the page's clock until stopped, and stops
        // by itself on the last page.
        [Fact]
        public void ThePlayButtonTurnsAPageAtEachTickUntilStoppedOrAtTheEnd()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(4, "Presentation", "Playing", "Stopped");
            CalvaVo screen = reading.Screen;
            reading.Click("Presentation");

            reading.Click("Playing");
            DispatcherTimer.TickRunning();
            DispatcherTimer.TickRunning();
            Assert.Equal(2, screen.CurrentProjectSliceIndex);
            Assert.True(Shown(screen, 2));

            reading.Click("Stopped");
            DispatcherTimer.TickRunning();
            Assert.Equal(2, screen.CurrentProjectSliceIndex);
            Assert.Equal(PlayState.Stopped, PlayFunction.playState);

            reading.Click("Playing");
            for (int i = 0; i < 3; i++)
                DispatcherTimer.TickRunning();
            Assert.Equal(3, screen.CurrentProjectSliceIndex);
            Assert.Equal(PlayState.Stopped, PlayFunction.playState);
        }

        // A book of the first version (ProjectVersion 1), played without the page-turn book, goes
        // from its last page back to its first and plays on, with no error.
        [Fact]
        public void AFirstVersionBookPlayedPastItsLastPageStartsAgainAtTheFirst()
        {
            XDocument settings = ReadingScreen.Settings("Presentation", "Playing");
            settings.Root.Element("Setting").SetAttributeValue("ProjectVersion", "1");
            settings.Root.Element("Setting").SetAttributeValue("SinglePageTurn", "0");
            using ReadingScreen reading = new ReadingScreen(ReadingScreen.Book("p0", "p1"), settings);
            CalvaVo screen = reading.Screen;
            reading.Click("Presentation");

            reading.Click("Playing");
            int before = HtmlPage.Window.Invocations.Count;
            DispatcherTimer.TickRunning();
            Assert.Equal(1, screen.CurrentProjectSliceIndex);
            DispatcherTimer.TickRunning();
            Assert.Equal(0, screen.CurrentProjectSliceIndex);
            Assert.True(Shown(screen, 0));
            DispatcherTimer.TickRunning();
            Assert.Equal(1, screen.CurrentProjectSliceIndex);
            Assert.DoesNotContain(HtmlPage.Window.Invocations.Skip(before), c => c.Key == "Log" && c.Value[0].ToString().StartsWith("Unhandled Error"));
        }

        // While the book plays, the page's player pausing and then stopping starts the page's clock
        // again each time, and the book still turns one page at each tick.
        [Fact]
        public void ThePlayersPauseAndStopWhilePlayingStillTurnOnePageAtEachTick()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(6, "Presentation", "Playing");
            CalvaVo screen = reading.Screen;
            reading.Click("Presentation");

            reading.Click("Playing");
            PlayFunction.PlayController.MediaElement1.Pause();
            PlayFunction.PlayController.MediaElement1.Stop();
            DispatcherTimer.TickRunning();
            Assert.Equal(1, screen.CurrentProjectSliceIndex);
            DispatcherTimer.TickRunning();
            Assert.Equal(2, screen.CurrentProjectSliceIndex);
        }

        // The index page is the one the reader's settings name (indexPage, here the third).
        [Fact]
        public void TheCoverBackCoverAndIndexButtonsGoToTheirPagesAndTheThumbnailsOpenAndClose()
        {
            XDocument settings = ReadingScreen.Settings("Presentation", "GoCoverPage", "GoBackCoverPage", "GoIndexPage", "JumpPage");
            settings.Root.Element("Setting").SetAttributeValue("indexPage", "2");
            using ReadingScreen reading = new ReadingScreen(ReadingScreen.Book("p0", "p1", "p2", "p3", "p4", "p5"), settings);
            CalvaVo screen = reading.Screen;
            reading.Click("Presentation");
            reading.Click("GoBackCoverPage");
            Assert.Equal(5, screen.CurrentProjectSliceIndex);
            reading.Click("GoIndexPage");
            Assert.Equal(2, screen.CurrentProjectSliceIndex);
            reading.Click("GoCoverPage");
            Assert.Equal(0, screen.CurrentProjectSliceIndex);
            Assert.True(Shown(screen, 0));

            reading.Click("JumpPage");
            Assert.Equal(DrawingType.Thumb, PlayFunction.DrawingType);
            Assert.Equal(Visibility.Visible, screen.switchJump.Visibility);
            reading.Click("JumpPage");
            Assert.Equal(Visibility.Collapsed, screen.switchJump.Visibility);
        }

        // The zoom slider of the toolbar, which the zooms play to their value.
        static Slider Zoom()
        {
            return (Slider)CalvaVo.ToolBar.FindName("Slider");
        }

        // Narrow pages (100 by 600) zoom in twice, the most the zoom goes: from ZoomUp, ZoomDown
        // and each corner of the corner-zoom button, once time passes.
        [Theory]
        [InlineData("ZoomUp", -1)]
        [InlineData("ZoomDown", -1)]
        [InlineData("ZoomButtonGrid", 0)]
        [InlineData("ZoomButtonGrid", 1)]
        [InlineData("ZoomButtonGrid", 2)]
        [InlineData("ZoomButtonGrid", 3)]
        public void TheZoomButtonsZoomThePageOnceTimePasses(string button, int corner)
        {
            XDocument book = ReadingScreen.Book("p1", "p2");
            foreach (XElement page in book.Descendants("Motherboard"))
                page.SetAttributeValue("Bounds.Size.Width", "100");
            using ReadingScreen reading = new ReadingScreen(book, ReadingScreen.Settings(button));

            if (corner < 0)
                reading.Click(button);
            else
            {
                var cell = (UIElement)((Grid)PlayFunction.toolBarSetting.Buttons.Single(b => b.state == button).Button).Children[corner];
                cell.ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point(1, 1)));
                cell.ReportMouseLeftButtonUp(new MouseButtonEventArgs(new Point(1, 1)));
            }
            DispatcherTimer.TickRunning();

            Assert.Equal(2, Zoom().Value);
        }

        // The book with its first page covered by a rectangle of its own, where the page's tools
        // start a drag, read with or without the page's drawing layer (OverPage) and these buttons.
        static ReadingScreen OpenCoveredBook(bool overPage, params string[] buttons)
        {
            XDocument book = ReadingScreen.Book("p1", "p2");
            book.Descendants("WhiteboardObjectList").First().Add(XElement.Parse("<WhiteboardObject FormatterType='Dorsatro.AddIns.Whiteboard.RectangleObjectFormatter' Identifier='r' " +
                "BoundaryPoint.Bounds.Location.X='0' BoundaryPoint.Bounds.Location.Y='0' BoundaryPoint.Bounds.Size.Width='800' BoundaryPoint.Bounds.Size.Height='600' " +
                "InitialTargetSize.Width='800' InitialTargetSize.Height='600' BorderColor='255' BorderStyle='Solid' BorderWidth='1' JumpToProcedureSliceIndex='-1' Brush='0' ShapeStyle='Rectangle' " +
                "ErrorMessageBySelf='' XFileName='' InteractiveType='' PathFileName='' PathUrl='' SimMAGICCoursePathFileName=''><ImageList/></WhiteboardObject>"));
            XDocument settings = ReadingScreen.Settings(buttons);
            settings.Root.Element("Setting").SetAttributeValue("OverPage", overPage.ToString());
            return new ReadingScreen(book, settings);
        }

        // A drag of the reader's over the page, as the plug-in reports it: pressed on the screen's
        // canvas, moved over the drawing layer that captured the mouse (through the middle), let go
        // on the canvas; the points are pixels from the page's corner.
        static void Drag(CalvaVo screen, double fromX, double fromY, double toX, double toY)
        {
            var canvas = (Canvas)typeof(CalvaVo).GetField("CanvasBase", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);
            UIElement layer = canvas.Children.OfType<InkPresenter>().Single();
            canvas.ReportMouseLeftButtonDown(new MouseButtonEventArgs(FromPage(screen, canvas, fromX, fromY)));
            layer.ReportMouseMove(new MouseEventArgs(FromPage(screen, layer, (fromX + toX) / 2, (fromY + toY) / 2)));
            layer.ReportMouseMove(new MouseEventArgs(FromPage(screen, layer, toX, toY)));
            canvas.ReportMouseLeftButtonUp(new MouseButtonEventArgs(FromPage(screen, canvas, toX, toY)));
        }

        // The point on an element that lies (x, y) pixels from the corner of the page shown.
        static Point FromPage(CalvaVo screen, UIElement on, double x, double y)
        {
            Point corner = ((UIElement)screen.CurrentProject.ProcedureList.ProcedureSlice[screen.CurrentProjectSliceIndex].Motherboard).TransformToVisual(on).Transform(new Point());
            return new Point(corner.X + x, corner.Y + y);
        }

        // The pen draws a stroke on the page where the reader drags, the page's drawing layer off
        // as the shipped settings have it.
        [Fact]
        public void ThePenDrawsAStrokeWhereTheReaderDragsOnThePage()
        {
            using ReadingScreen reading = OpenCoveredBook(false);
            reading.Click("RedBrush");

            Drag(reading.Screen, 50, 50, 120, 90);

            Assert.Single(((Canvas)reading.Project.ProcedureList.ProcedureSlice[0].Motherboard).Children.OfType<BrushObjectV2>());
        }

        // In the double-page view the pen's stroke is kept on the page of the spread it is drawn
        // over: the left page in the book's left half, the right page in its right half.
        [Fact]
        public void APenStrokeOverEitherPageOfASpreadIsKeptOnThatPage()
        {
            XDocument book = ReadingScreen.Book("p1", "p2", "p3", "p4");
            foreach (XElement list in book.Descendants("WhiteboardObjectList"))
                list.Add(XElement.Parse("<WhiteboardObject FormatterType='Dorsatro.AddIns.Whiteboard.RectangleObjectFormatter' Identifier='r' " +
                    "BoundaryPoint.Bounds.Location.X='0' BoundaryPoint.Bounds.Location.Y='0' BoundaryPoint.Bounds.Size.Width='800' BoundaryPoint.Bounds.Size.Height='600' " +
                    "InitialTargetSize.Width='800' InitialTargetSize.Height='600' BorderColor='255' BorderStyle='Solid' BorderWidth='1' JumpToProcedureSliceIndex='-1' Brush='0' ShapeStyle='Rectangle' " +
                    "ErrorMessageBySelf='' XFileName='' InteractiveType='' PathFileName='' PathUrl='' SimMAGICCoursePathFileName=''><ImageList/></WhiteboardObject>"));
            XDocument settings = ReadingScreen.Settings("Presentation", "Presentation2", "NextPage");
            settings.Root.Element("Setting").SetAttributeValue("OverPage", "True");
            using ReadingScreen reading = new ReadingScreen(book, settings);
            reading.Click("Presentation");
            reading.Click("Presentation2");
            reading.Click("NextPage");
            reading.Click("RedBrush");
            var slices = reading.Project.ProcedureList.ProcedureSlice;
            double width = ((Canvas)slices[1].Motherboard).Width;

            // From the left page's corner: over its middle, then a page's width on, over the right page's.
            Drag(reading.Screen, width / 2, 300, width / 2 + 40, 330);
            Drag(reading.Screen, width * 1.5, 300, width * 1.5 + 40, 330);

            Assert.Single(((Canvas)slices[1].Motherboard).Children.OfType<BrushObjectV2>());
            Assert.Single(((Canvas)slices[2].Motherboard).Children.OfType<BrushObjectV2>());
        }

        // A book of four pages in a 1000x700 area, the drawing layer over the pages and the pages
        // shown scaled (OverPage, UsingTransform), the toolbar holding these buttons.
        static ReadingScreen OpenScaledBook(params string[] buttons)
        {
            XDocument settings = ReadingScreen.Settings(buttons);
            settings.Root.Element("Setting").SetAttributeValue("OverPage", "True");
            settings.Root.Element("Setting").SetAttributeValue("UsingTransform", "True");
            ReadingScreen reading = new ReadingScreen(ReadingScreen.Book("p1", "p2", "p3", "p4"), settings);
            reading.App.Host.Content.ReportResize(1000, 700);
            return reading;
        }

        // The reader's rectangle r1 at 100,100 (120x80) of the page, loaded on it as the reader's
        // profile loads it (on a spread, bound to both pages), then the select tool taken.
        static RectangleObjectV2 SelectReadersRectangle(ReadingScreen reading, int page, bool spread)
        {
            var board = (DefaultMotherboard)reading.Project.ProcedureList.ProcedureSlice[page].Motherboard;
            board.LoadObjectsFromXML(new[] { XElement.Parse("<WhiteboardObject FormatterType='RectangleObject' Identifier='r1' SheetOwner='" + (page + 1) / 2 + "' " +
                "BoundaryPoint.Bounds.Location.X='100' BoundaryPoint.Bounds.Location.Y='100' BoundaryPoint.Bounds.Size.Width='120' BoundaryPoint.Bounds.Size.Height='80' " +
                "InitialTargetSize.Width='800' InitialTargetSize.Height='600' PixelSize='1' BorderColor='255' BorderStyle='Solid' BorderWidth='1' ShapeStyle='Rectangle'/>") });
            RectangleObjectV2 r1 = board.Children.OfType<RectangleObjectV2>().Single();
            if (spread)
                r1.InitialLeftRightMotherBoard();
            reading.Click("RedBrush");
            reading.Click("ObjectSelecting");
            return r1;
        }

        // Where the reader's rectangle is saved on its page.
        static Point Saved(ReadingScreen reading, int page)
        {
            XElement saved = ((GeneralProcedureSlice)reading.Project.ProcedureList.ProcedureSlice[page]).SaveUserSettings().Descendants("WhiteboardObject").Single(o => (string)o.Attribute("Identifier") == "r1");
            return new Point((double)saved.Attribute("BoundaryPoint.Bounds.Location.X"), (double)saved.Attribute("BoundaryPoint.Bounds.Location.Y"));
        }

        // With the select tool, a rectangle of the reader's dragged on the page follows the
        // pointer and is saved where it is let go. The plug-in reports the press, the moves and
        // the release on the rectangle (under the pointer, then holding the mouse), each point in
        // its coordinates as it lies then.
        [Fact]
        public void AReadersRectangleDraggedWithTheSelectToolFollowsThePointerAndIsSavedThere()
        {
            using ReadingScreen reading = OpenScaledBook("ObjectSelecting");
            RectangleObjectV2 r1 = SelectReadersRectangle(reading, 0, false);

            r1.ReportMouseLeftButtonDown(new MouseButtonEventArgs(FromPage(reading.Screen, r1, 150, 130)));
            r1.ReportMouseMove(new MouseEventArgs(FromPage(reading.Screen, r1, 190, 160)));
            r1.ReportMouseMove(new MouseEventArgs(FromPage(reading.Screen, r1, 230, 200)));
            r1.ReportMouseLeftButtonUp(new MouseButtonEventArgs(FromPage(reading.Screen, r1, 230, 200)));

            // The page is shown scaled, so the place is exact to a few digits.
            Assert.Equal(180, Canvas.GetLeft(r1), 6);
            Assert.Equal(170, Canvas.GetTop(r1), 6);
            Assert.Equal(180, Saved(reading, 0).X, 6);
            Assert.Equal(170, Saved(reading, 0).Y, 6);
        }

        // In the double-page view a rectangle of the reader's pressed with the select tool is
        // carried over both pages on the screen's moving layer: the point grabbed stays under the
        // pointer and it keeps its drawn size. Let go across the middle of the spread, it goes onto
        // the layer over both pages, which lies on the left page in its units, and is saved where
        // it was let go.
        [Fact]
        public void AReadersRectangleDraggedOverASpreadStaysUnderThePointerAndIsSavedWhereItIsLetGo()
        {
            using ReadingScreen reading = OpenScaledBook("Presentation", "Presentation2", "NextPage", "ObjectSelecting");
            reading.Click("Presentation");
            reading.Click("Presentation2");
            reading.Click("NextPage");
            RectangleObjectV2 r1 = SelectReadersRectangle(reading, 1, true);
            var page = (UIElement)reading.Project.ProcedureList.ProcedureSlice[1].Motherboard;
            Func<Point, Point> onArea = p => r1.TransformToVisual(null).Transform(p);
            Func<Point> size = () => new Point(onArea(new Point(r1.Width, r1.Height)).X - onArea(new Point()).X, onArea(new Point(r1.Width, r1.Height)).Y - onArea(new Point()).Y);
            Point before = size();

            r1.ReportMouseLeftButtonDown(new MouseButtonEventArgs(FromPage(reading.Screen, r1, 150, 130)));
            r1.ReportMouseMove(new MouseEventArgs(FromPage(reading.Screen, r1, 190, 160)));

            Point pointer = page.TransformToVisual(null).Transform(new Point(190, 160)), grabbed = onArea(new Point(50, 30));
            Assert.Equal(pointer.X, grabbed.X, 6);
            Assert.Equal(pointer.Y, grabbed.Y, 6);
            Assert.Equal(before.X, size().X, 6);
            Assert.Equal(before.Y, size().Y, 6);

            r1.ReportMouseMove(new MouseEventArgs(FromPage(reading.Screen, r1, 790, 200)));
            r1.ReportMouseLeftButtonUp(new MouseButtonEventArgs(FromPage(reading.Screen, r1, 790, 200)));
            r1.AddToLeftPage();

            Assert.Equal(740, Saved(reading, 1).X, 6);
            Assert.Equal(170, Saved(reading, 1).Y, 6);
        }

        // PartialZoomIn zooms to the region the reader drags, once time passes.
        [Fact]
        public void PartialZoomInZoomsToTheDraggedRegionOnceTimePasses()
        {
            using ReadingScreen reading = OpenCoveredBook(true, "PartialZoomIn");
            reading.Click("PartialZoomIn");

            Drag(reading.Screen, 4, 4, 24, 20);
            DispatcherTimer.TickRunning();

            Assert.Equal(2, Zoom().Value);
        }

        // Capture shows the region the reader drags, at its size; its Save writes it as a PNG
        // picture to the file the reader names.
        [Fact]
        public void CaptureShowsTheDraggedRegionAndSavesItToTheNamedFile()
        {
            using ReadingScreen reading = OpenCoveredBook(true, "Capture");
            reading.Click("Capture");

            Drag(reading.Screen, 4, 4, 24, 20);

            SnapShotControl shot = reading.Screen.cb;
            Assert.Equal(Visibility.Visible, shot.Visibility);
            Image picture = ((Canvas)shot.FindName("PictureBox")).Children.OfType<Image>().Single();
            Assert.Equal(new[] { 20.0, 16.0 }, new[] { picture.ActualWidth, picture.ActualHeight });

            string file = Path.GetFullPath("capture.png");
            SaveFileDialog.Picked.Enqueue(file);
            ControlTests.Press(shot, "OKButton");
            var saved = SixLabors.ImageSharp.Image.Identify(file);
            Assert.Equal(new[] { 20, 16 }, new[] { saved.Width, saved.Height });
            Assert.Equal(Visibility.Collapsed, shot.Visibility);
        }

        // FileExport sends the page the reader marked to the page's script as a JPEG picture of
        // the page, once the reader has given an address.
        [Fact]
        public void FileExportSendsTheMarkedPageAsAJpegPicture()
        {
            using ReadingScreen reading = OpenCoveredBook(true, "FileExport");
            reading.Click("RedBrush");
            Drag(reading.Screen, 4, 4, 24, 20);
            string sent = null;
            HtmlPage.Window.Functions["fileExportImageStr"] = a =>
            {
                sent = (string)a[1];
                new MyScriptableManagedType().WPFgetExportImageStrSuccess((string)a[0]);
                return null;
            };
            try
            {
                reading.Click("FileExport");
                ((TextBox)reading.Screen.fileExportBoard.FindName("EmailTextBlock")).Text = "reader@example.org";
                ((UIElement)reading.Screen.fileExportBoard.FindName("BtnExport")).ReportMouseLeftButtonDown(new MouseButtonEventArgs());
                DispatcherTimer.TickRunning();
            }
            finally
            {
                HtmlPage.Window.Functions.Remove("fileExportImageStr");
            }

            var page = (FrameworkElement)reading.Project.ProcedureList.ProcedureSlice[0].Motherboard;
            var jpeg = SixLabors.ImageSharp.Image.Identify(Convert.FromBase64String(sent));
            Assert.Equal(page.ActualWidth / page.ActualHeight, (double)jpeg.Width / jpeg.Height);
        }

        // The print button opens the print preview with a box for each page; once the reader
        // ticks a page and prints, it goes to the page's printing (the JPEG mode sends it there).
        [Fact]
        public void ThePrintPreviewSendsTheTickedPageToBePrintedWhenTheReaderPrints()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(3, "Printer");
            string mode = Config.PrinterMode;
            Config.PrinterMode = "ToWPF";
            try
            {
                reading.Click("Printer");
                PrintPreview preview = ChildWindow.Opened.OfType<PrintPreview>().Single();
                var pages = ((ListBox)preview.FindName("PageListBox")).Items.Cast<ListBoxItem>().Select(i => (CheckBox)((FrameworkElement)i.Content).FindName("printed")).ToList();
                Assert.Equal(3, pages.Count);
                pages[0].ReportClick();
                int before = HtmlPage.Window.Invocations.Count;

                ControlTests.Press(preview, "OKButton");

                Assert.Empty(ChildWindow.Opened);
                Assert.Equal(new object[] { 0 }, HtmlPage.Window.Invocations.Skip(before).Where(c => c.Key == "silverlightSendBitmapByteToWPF").Select(c => c.Value[0]));
            }
            finally
            {
                Config.PrinterMode = mode;
            }
        }

        // With the print transform on, each page printed (as a picture, or sent as a JPEG) fills
        // the paper: a portrait page ticked after a landscape one is scaled by its own size, not
        // the landscape page's.
        [Theory]
        [InlineData("")]
        [InlineData("ToWPF")]
        public void TheLastTickedPageIsPrintedScaledToThePaperByItsOwnSize(string printerMode)
        {
            XDocument book = ReadingScreen.Book("p1", "p2");
            foreach (XElement section in book.Descendants("MotherboardSectionObject"))
                section.SetAttributeValue("ImageFileName", "p.png");
            foreach (XElement sized in book.Descendants("Motherboard").Last().DescendantsAndSelf())
                foreach (string side in new[] { "Bounds.Size.", "InitialTargetSize.", "InitialBoundaryPoint.Bounds.Size." })
                    if (sized.Attribute(side + "Width") != null)
                    {
                        sized.SetAttributeValue(side + "Width", "600");
                        sized.SetAttributeValue(side + "Height", "800");
                    }
            XDocument settings = ReadingScreen.Settings("Printer");
            settings.Root.Element("Setting").SetAttributeValue("PrinterMode", printerMode);
            settings.Root.Element("Setting").SetAttributeValue("UsingTransform", "True");
            bool transform = Config.PrintUsingTransform;
            Config.PrintUsingTransform = true;
            try
            {
                using ReadingScreen reading = new ReadingScreen(book, settings);
                string picture = new Uri(HtmlPage.Document.DocumentUri, "ClientBin/Resource/p.png").LocalPath;
                Directory.CreateDirectory(Path.GetDirectoryName(picture));
                using (var image = new SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32>(8, 6))
                    SixLabors.ImageSharp.ImageExtensions.SaveAsPng(image, picture);
                reading.Click("Printer");
                PrintPreview preview = ChildWindow.Opened.OfType<PrintPreview>().Single();
                foreach (ListBoxItem item in ((ListBox)preview.FindName("PageListBox")).Items)
                    ((CheckBox)((FrameworkElement)item.Content).FindName("printed")).ReportClick();
                int before = HtmlPage.Window.Invocations.Count;

                ControlTests.Press(preview, "OKButton");
                DispatcherTimer.TickRunning();

                int[] size;
                if (printerMode == "ToWPF")
                {
                    var jpeg = SixLabors.ImageSharp.Image.Identify(Convert.FromBase64String((string)HtmlPage.Window.Invocations.Skip(before).Last(c => c.Key == "silverlightSendBitmapByteToWPF").Value[1]));
                    size = new[] { jpeg.Width, jpeg.Height };
                }
                else
                {
                    var bitmap = (WriteableBitmap)((Image)((DefaultMotherboard)reading.Project.ProcedureList.ProcedureSlice[1].Motherboard).printEvent.PageVisual).Source;
                    size = new[] { bitmap.PixelWidth, bitmap.PixelHeight };
                }
                // 793 x 1122, the width rounded up.
                Assert.Equal(1122, size[1]);
                Assert.InRange(size[0], 793, 794);
            }
            finally
            {
                Config.PrintUsingTransform = transform;
            }
        }

        // A ticked page not yet loaded is sent to the page's printing once its picture (beside the
        // page) is read as time passes, or once it is found that it can't be read, the page
        // answering each, and then the printing starts.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ATickedPageNotYetLoadedIsSentOnceItsPictureIsReadOrFails(bool pictureThere)
        {
            XDocument book = ReadingScreen.Book("p1", "p2", "p3");
            foreach (XElement section in book.Descendants("MotherboardSectionObject"))
                section.SetAttributeValue("ImageFileName", "p.png");
            XDocument settings = ReadingScreen.Settings("Printer");
            settings.Root.Element("Setting").SetAttributeValue("PrinterMode", "ToWPF");
            HtmlPage.Window.Functions["silverlightSendBitmapByteToWPF"] = a => { new MyScriptableManagedType().WPFgetBitmapByteSuccess(a[0].ToString()); return null; };
            try
            {
                using ReadingScreen reading = new ReadingScreen(book, settings);
                string picture = new Uri(HtmlPage.Document.DocumentUri, "ClientBin/Resource/p.png").LocalPath;
                Directory.CreateDirectory(Path.GetDirectoryName(picture));
                using (var image = new SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32>(8, 6))
                    if (pictureThere)
                        SixLabors.ImageSharp.ImageExtensions.SaveAsPng(image, picture);
                reading.Click("Printer");
                PrintPreview preview = ChildWindow.Opened.OfType<PrintPreview>().Single();
                var pages = ((ListBox)preview.FindName("PageListBox")).Items.Cast<ListBoxItem>().Select(i => (CheckBox)((FrameworkElement)i.Content).FindName("printed")).ToList();
                pages[0].ReportClick();
                pages[2].ReportClick();
                int before = HtmlPage.Window.Invocations.Count;

                ControlTests.Press(preview, "OKButton");
                DispatcherTimer.TickRunning();

                Assert.Equal(new[] { "silverlightSendBitmapByteToWPF 0", "silverlightSendBitmapByteToWPF 2", "startPrint " },
                    HtmlPage.Window.Invocations.Skip(before).Where(c => c.Key == "silverlightSendBitmapByteToWPF" || c.Key == "startPrint").Select(c => c.Key + " " + c.Value.FirstOrDefault()));
            }
            finally
            {
                HtmlPage.Window.Functions.Remove("silverlightSendBitmapByteToWPF");
            }
        }

        // With the page's drawing layer off, as the shipped settings have it, the picture the
        // reader picks is put on the page where the reader presses next, at the size it is shown
        // at (its pixels); Save keeps the page with the picture's path, and the next start of the
        // book reads it back there at that size, showing the picture.
        [Fact]
        public void WithoutTheDrawingLayerTheInsertedPictureIsPutOnThePageAndSavedWithItsPath()
        {
            // Beside the tests, which outlive each start's book folder.
            string picture = Path.GetFullPath("picked.png");
            using (Stream file = File.Create(picture))
                new EditableImage(4, 3).GetStream().CopyTo(file);
            string profile = PlayFunction.LoginUserName + ".xml", saved = Path.GetFullPath("notes.xml");
            try
            {
                using (ReadingScreen reading = OpenCoveredBook(false, "InsertPicture", "Save"))
                {
                    OpenFileDialog.Picked.Enqueue(picture);
                    reading.Click("InsertPicture");
                    var screen = (Canvas)typeof(CalvaVo).GetField("CanvasBase", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(reading.Screen);
                    screen.ReportMouseLeftButtonDown(new MouseButtonEventArgs(FromPage(reading.Screen, screen, 100, 120)));
                    screen.ReportMouseLeftButtonUp(new MouseButtonEventArgs(FromPage(reading.Screen, screen, 100, 120)));
                    SaveFileDialog.Picked.Enqueue(saved);
                    reading.Click("Save");
                }

                using (ReadingScreen reading = OpenCoveredBook(false))
                {
                    Image shown = ((Canvas)reading.Project.ProcedureList.ProcedureSlice[0].Motherboard).Children.OfType<PictureObject>().Single().Children.OfType<Image>().Single();
                    Assert.Equal(new Rect(100, 120, 4, 3), new Rect(Canvas.GetLeft(shown), Canvas.GetTop(shown), shown.Width, shown.Height));
                    BitmapImage read = (BitmapImage)shown.Source;
                    Assert.Equal(picture, read.UriSource.LocalPath);
                    Assert.Equal(4, read.PixelWidth);
                }
            }
            finally
            {
                GlobalSetting.eBookIsolatedStorage.DeleteFile(profile);
                File.Delete(picture);
                File.Delete(saved);
            }
        }

        // While the drawing board is open, a press beside it places nothing: the picture to insert
        // does not go to the page pressed before the board was opened.
        [Fact]
        public void APressBesideTheOpenDrawingBoardPutsNoPictureOnThePagePressedBefore()
        {
            string picture = Path.GetFullPath("picked-beside.png");
            using (Stream file = File.Create(picture))
                new EditableImage(4, 3).GetStream().CopyTo(file);
            try
            {
                using ReadingScreen reading = OpenCoveredBook(false, "DrawingBoard", "InsertPicture");
                var screen = (Canvas)typeof(CalvaVo).GetField("CanvasBase", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(reading.Screen);
                screen.ReportMouseLeftButtonDown(new MouseButtonEventArgs(FromPage(reading.Screen, screen, 100, 120)));
                screen.ReportMouseLeftButtonUp(new MouseButtonEventArgs(FromPage(reading.Screen, screen, 100, 120)));
                reading.Click("DrawingBoard");
                OpenFileDialog.Picked.Enqueue(picture);
                reading.Click("InsertPicture");

                screen.ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point(1, 1)));
                screen.ReportMouseLeftButtonUp(new MouseButtonEventArgs(new Point(1, 1)));

                Assert.Empty(((Canvas)reading.Project.ProcedureList.ProcedureSlice[0].Motherboard).Children.OfType<PictureObjectV2>());
            }
            finally
            {
                File.Delete(picture);
            }
        }

        // The insert-object window's Browse takes the file the reader picks as the attachment's
        // path; OK puts the attachment on the page, served from a folder of this machine (its path
        // written with slashes), and closes the window.
        [Fact]
        public void AnObjectIsInsertedFromTheFilePickedInTheInsertObjectWindow()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(2, "InsertObject");
            HtmlPage.Document.DocumentUri = new Uri("file:///home/reader/books/eBook-plus.html");
            reading.Click("InsertObject");
            InsertObject window = ((Grid)FloatableWindow.Opened.Single().Content).Children.OfType<InsertObject>().Single();
            OpenFileDialog.Picked.Enqueue(@"C:\Users\reader\notes.pdf");

            ControlTests.Press(window, "btnFileOpen");
            Assert.Equal(@"C:\Users\reader\notes.pdf", ((TextBox)window.FindName("FilePath")).Text);
            ControlTests.Press(window, "btnEnter");

            AttachmentObject inserted = ((Canvas)reading.Project.ProcedureList.ProcedureSlice[0].Motherboard).Children.OfType<AttachmentObject>().Single();
            Assert.EndsWith("/reader/notes.pdf", inserted.FilePath);
            Assert.Empty(FloatableWindow.Opened);
        }

        // The toolbar saved (as the save-toolbar button keeps it) and read back makes the same
        // buttons anew, each with its click function, and the controller holds only the new ones.
        [Fact]
        public void ASavedToolbarIsReadBackAsTheSameButtons()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(2, "NextPage", "FileExport", "WebBrowser", "SyncExamMenu", "ToolBarExitEbookButton", "ZoomIO1", "ZoomIO");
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

        // An exam's finish page locks the next-page and thumbnail buttons; once the reader has
        // switched the toolbar, it is the new bar's that are locked when the finish page comes again.
        [Fact]
        public void TheFinishPageLocksTheButtonsOfTheToolbarSwitchedTo()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook("5:00", 2, "NextPage", "PrevPage", "JumpPage", "SwitchToolBarSetting");
            reading.Click("SwitchToolBarSetting");
            ButtonBase next = PlayFunction.toolBarSetting.Buttons.Single(b => b.state == "NextPage");
            ButtonBase thumbnails = PlayFunction.toolBarSetting.Buttons.Single(b => b.state == "JumpPage");

            reading.Click("NextPage");
            Assert.Equal(1, reading.Screen.CurrentProjectSliceIndex);
            reading.Click("PrevPage");

            Assert.Equal(0, reading.Screen.CurrentProjectSliceIndex);
            Assert.False(next.IsClickable);
            Assert.Equal(ButtonBase.BtnStatus.Disable, next.ButtonStatus);
            Assert.False(thumbnails.IsClickable);
        }

        // With movable buttons, a button pressed on the bottom bar and let go over the right bar
        // moves to the right bar, and the toolbar's settings save it there. Its drag behaviour
        // captures the mouse, so the plug-in reports the release on the button too.
        [Fact]
        public void AButtonDraggedFromTheBottomBarToTheRightBarIsSavedInTheRightBar()
        {
            XDocument settings = ReadingScreen.Settings("NextPage");
            XElement toolbar = settings.Root.Element("Toolbar");
            toolbar.SetAttributeValue("Right", "True");
            toolbar.SetAttributeValue("ButtonMoveable", "True");
            foreach (XElement entry in toolbar.Elements())
                entry.SetAttributeValue("Group", "4");
            using ReadingScreen reading = new ReadingScreen(ReadingScreen.Book("p1", "p2"), settings);
            FrameworkElement button = PlayFunction.toolBarSetting.Buttons.Single(b => b.state == "NextPage").Button;
            var right = (UIElement)CalvaVo.ToolBar.FindName("RightToolBar");

            button.ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point(5, 5)));
            // A drag, not a click.
            System.Threading.Thread.Sleep(250);
            button.ReportMouseLeftButtonUp(new MouseButtonEventArgs(right.TransformToVisual(button).Transform(new Point(10, 10))));

            Assert.Same(right, button.Parent);
            Assert.Equal("3", PlayFunction.toolBarSetting.GetToolBarSetting().Elements("Button").Single(e => e.Attribute("Name").Value == "NextPage").Attribute("Group").Value);
        }
    }
}
