using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using eBook.Control;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using Xunit;

namespace eBook.Tests
{
    // The windows and controls of Control/ as the program drives them.
    public class ControlTests : IDisposable
    {
        // The windows a test leaves open are closed.
        public void Dispose()
        {
            FloatableWindow.Opened.Clear();
        }

        // The XAML joins a button's Click to its handler; here the handler is called as that join would.
        static void Click(object window, string handler, object sender)
        {
            window.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(window, new object[] { sender, new RoutedEventArgs() });
        }

        // A button of a window's XAML clicked: its Click, to which the XAML joined the handler.
        internal static void Press(object window, string button)
        {
            ((ButtonBase)((FrameworkElement)window).FindName(button)).ReportClick();
        }

        // A button of a window's XAML that has no name, found by its text, clicked.
        static void PressLabelled(DependencyObject element, string text)
        {
            if (element is ButtonBase button && Equals(button.Content, text))
                button.ReportClick();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
                PressLabelled(VisualTreeHelper.GetChild(element, i), text);
        }

        // The account window opened as the note list window opens it.
        static void Launch(ChildWindowLoginAccount window)
        {
            typeof(ChildWindowLoginAccount).GetMethod("Launch", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, null);
        }

        // The mouse let go over an element.
        static void MouseUp(UIElement element)
        {
            element.ReportMouseLeftButtonUp(new MouseButtonEventArgs());
        }

        // A book whose author locked it with a password: the book's identifier encrypted with the
        // password's MD5 (its first 32 characters the key, 16 of them from the 9th the IV).
        static void LockedBook(string identifier, string password)
        {
            XElement project = new XElement("Project", new XAttribute("Identifier", identifier), new XAttribute("Version", "2.0"));
            if (password != null)
                using (var aes = System.Security.Cryptography.Aes.Create())
                {
                    string key = MD5Core.GetHashString(password);
                    aes.Key = Encoding.UTF8.GetBytes(key);
                    aes.IV = Encoding.UTF8.GetBytes(key.Substring(8, 16));
                    byte[] plain = Encoding.UTF8.GetBytes(identifier);
                    project.Add(new XAttribute("eBookDoorLock", Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length))));
                }
            Config.indexXDocument = new XDocument(new XElement("Dorsatro.EzSTEP", project));
        }

        // The password window that App puts over a book: a book with no lock lets the reader in
        // at once; a locked one asks, refuses a wrong password and lets the right one in on Enter.
        [Fact]
        public void ALockedBookOpensOnlyWithItsPassword()
        {
            XDocument before = Config.indexXDocument;
            int shown = MessageBox.Shown.Count;
            try
            {
                LockedBook("plain-book", null);
                var open = new eBookPassword();
                int passed = 0;
                open.OnPass += (s, e) => passed++;
                open.Initial();
                Assert.Equal(1, passed);
                Assert.Equal(Visibility.Collapsed, open.Visibility);

                LockedBook("locked-book", "s3same");
                var locked = new eBookPassword();
                locked.OnPass += (s, e) => passed++;
                locked.Initial();
                Assert.Equal(Visibility.Visible, locked.Visibility);
                var password = (PasswordBox)locked.FindName("tbPw");

                password.Password = "sesame";
                PressLabelled(locked, "OK");
                Assert.Equal(1, passed);
                Assert.Equal("密碼錯誤，請重新輸入！", MessageBox.Shown.Skip(shown).Single().Key);
                Assert.Equal("", password.Password);
                Assert.Equal(Visibility.Visible, locked.Visibility);

                // The reader types the password in its box and presses Enter there.
                password.ReportTextInput(new TextCompositionEventArgs("s3same"));
                password.ReportKeyDown(new KeyEventArgs(Key.Enter));
                Assert.Equal(2, passed);
                Assert.Equal("s3same", locked.Password);
                Assert.Equal(Visibility.Collapsed, locked.Visibility);
                Assert.False(password.IsEnabled);
            }
            finally
            {
                Config.indexXDocument = before;
            }
        }

        // A book of version 1.6 or older is locked with its identifier encrypted through the
        // password as the program's Security encrypts it: a wrong password is refused and the
        // right one lets the reader in.
        [Fact]
        public void AnOlderLockedBookOpensWithItsPassword()
        {
            XDocument before = Config.indexXDocument;
            int shown = MessageBox.Shown.Count;
            try
            {
                Config.indexXDocument = new XDocument(new XElement("Dorsatro.EzSTEP", new XElement("Project", new XAttribute("Identifier", "old-book"),
                    new XAttribute("Version", "1.6"), new XAttribute("eBookDoorLock", new Security().Encrypt("old-book", "s3same")))));
                var locked = new eBookPassword();
                int passed = 0;
                locked.OnPass += (s, e) => passed++;
                locked.Initial();
                var password = (PasswordBox)locked.FindName("tbPw");

                password.Password = "sesame";
                PressLabelled(locked, "OK");
                Assert.Equal(0, passed);
                Assert.Equal("密碼錯誤，請重新輸入！", MessageBox.Shown.Skip(shown).Single().Key);

                password.Password = "s3same";
                PressLabelled(locked, "OK");
                Assert.Equal(1, passed);
                Assert.Equal(Visibility.Collapsed, locked.Visibility);
            }
            finally
            {
                Config.indexXDocument = before;
            }
        }

        // The account window (before the note list): a reader already logged in with a password
        // passes at once; otherwise the window asks, and with no checking service the account
        // given is taken as it is.
        [Fact]
        public void TheAccountWindowAsksOnlyWhenNoPasswordIsKnownAndKeepsTheAccountGiven()
        {
            string service = Config.AccountCheckingService;
            Config.AccountCheckingService = null;
            try
            {
                PlayFunction.PracticingUserID = "s01";
                PlayFunction.PracticingUserPw = "pw1";
                var known = new ChildWindowLoginAccount();
                int passed = 0;
                known.Pass += (s, e) => passed++;
                Launch(known);
                Assert.Equal(1, passed);
                Assert.False(known.IsOpen);

                PlayFunction.PracticingUserPw = null;
                var ask = new ChildWindowLoginAccount();
                ask.Pass += (s, e) => passed++;
                Launch(ask);
                Assert.True(ask.IsOpen);
                Assert.Equal("s01", ask.strLoginNumber);
                ask.strLoginNumber = "s02";
                ask.strLoginPw = "pw2";
                Press(ask, "btnCheck");

                Assert.Equal(2, passed);
                Assert.False(ask.IsOpen);
                Assert.Equal(new[] { "s02", "pw2" }, new[] { PlayFunction.PracticingUserID, PlayFunction.PracticingUserPw });
            }
            finally
            {
                Config.AccountCheckingService = service;
                PlayFunction.PracticingUserID = null;
                PlayFunction.PracticingUserPw = null;
            }
        }

        // The teacher's exam board, opened from the sync-exam menu on the sending screen: its first
        // button starts the exam on the students' screens (the page action "stae" with a new exam
        // identifier and the page), its last one closes the board.
        [Fact]
        public void TheTeachersExamBoardStartsTheExamOnTheStudentsScreens()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(2, "SyncExamMenu");
            CalvaVo screen = reading.Screen;
            var state = PlayFunction.SocketConnectState;
            PlayFunction.SocketConnectState = PlayFunction.SocketConnectStates.Sender;
            try
            {
                // Closed at the start (the menu's grids that CalvaVo makes start shown; see the report).
                screen.hideSyncExamMenu();
                reading.Click("SyncExamMenu");
                var board = (TeacherExamBoard)typeof(CalvaVo).GetField("TeacherExamBoardControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);
                Assert.Equal(Visibility.Visible, board.Visibility);
                int before = HtmlPage.Window.Invocations.Count;

                MouseUp((UIElement)board.FindName("button1"));

                Assert.Equal(new[] { "stae", Config.examUID + ";0" }, Assert.Single(ReadingScreen.PageActionsSince(before)));
                Assert.NotEmpty(Config.examUID);

                MouseUp((UIElement)board.FindName("button4"));
                Assert.Equal(Visibility.Collapsed, board.Visibility);
            }
            finally
            {
                PlayFunction.SocketConnectState = state;
            }
        }

        // An exam with a test time shows its clock over the page, counts down a second at each
        // tick and turns red under a minute; when the time is up the exam is handed in (its result
        // shown, as the record button does) and the clock goes.
        [Fact]
        public void TheExamClockCountsDownAndHandsTheExamInWhenTimeIsUp()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook("1:01", 2);
            ExamTimer clock = BookUtility.examTimer;
            var time = (ContentControl)clock.FindName("lbTime");
            Assert.NotNull(clock.Parent);
            Assert.Equal("00:01:01", time.Content);
            Assert.Equal(PlayFunction.OperactionStates.Operacting, PlayFunction.OperactionState);

            System.Windows.Threading.DispatcherTimer.TickRunning();
            Assert.Equal("00:01:00", time.Content);
            Assert.Equal(Colors.Black, ((SolidColorBrush)time.Foreground).Color);
            System.Windows.Threading.DispatcherTimer.TickRunning();
            Assert.Equal(Colors.Red, ((SolidColorBrush)time.Foreground).Color);
            Assert.Empty(FloatableWindow.Opened.OfType<DialogBox>());

            for (int i = 0; i < 60; i++)
                System.Windows.Threading.DispatcherTimer.TickRunning();

            Assert.Null(clock.Parent);
            Assert.Single(FloatableWindow.Opened.OfType<DialogBox>());
        }

        // The teacher's countdown, started on the page with two seconds, stops at zero.
        [Fact]
        public void TheTeachersCountdownStopsAtZero()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(2);
            var xap = (MyScriptableManagedType)HtmlPage.ScriptableObjects["xap"];
            xap.SendCountdownCommand("TimeStart:" + Config.RoomID + ",1,2");
            var canvas = (Canvas)typeof(CalvaVo).GetField("CanvasBase", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(reading.Screen);
            var clock = canvas.Children.OfType<CountdownClock>().Single();

            for (int i = 0; i < 4; i++)
                System.Windows.Threading.DispatcherTimer.TickRunning();

            Assert.Equal("00:00:00", ((TextBlock)clock.FindName("tbTime")).Text);
        }

        // With safe transfer, the record of the exam, finalized as the record button does it,
        // keeps the fields the platform reads, encrypted (the run's login among them).
        [Fact]
        public void WithSafeTransferTheFinalizedRecordKeepsItsFieldsEncrypted()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook("5:00", 2);
            Config.SaftyTransfer = true;
            PlayFunction.PracticingUserID = "s01";
            var login = new ChildWindowLoginWindow();

            login.FinalizeOperactionRecord();

            XElement run = login.Record.Element("Record_A").Element("DocumentElement").Element("SimMAGIC");
            Assert.Equal(new[] { "LoginID", "MaterialID", "StartTime", "EndTime", "Status" }, run.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("s01", new Security().Decrypt(run.Element("LoginID").Value));
        }

        // With the login asked before an operation, the login window the record button opens
        // closes on OK and the run is recorded under the account typed in it.
        [Fact]
        public void TheLoginAskedBeforeAnOperationClosesOnOkAndTheRunIsRecordedUnderIt()
        {
            XDocument settings = ReadingScreen.Settings("OperactionRecord");
            settings.Root.Element("Setting").SetAttributeValue("AskLoginBeforeOperation", "1");
            using ReadingScreen reading = new ReadingScreen(ReadingScreen.Book("p0", "p1"), settings);
            PlayFunction.PracticingUserID = "";
            PlayFunction.OperactionState = PlayFunction.OperactionStates.Initial;
            reading.Click("OperactionRecord");
            var login = FloatableWindow.Opened.OfType<ChildWindowLoginWindow>().Single();

            ((TextBox)login.FindName("tbLoginNumber")).Text = "s01";
            Press(login, "OKButton");

            Assert.Empty(FloatableWindow.Opened);
            Assert.True(SingletonOperationRecorder.Instance.IsRecording);
            Assert.Equal("s01", SingletonOperationRecorder.Instance.SingleOperationRecord.LoginID);
            SingletonOperationRecorder.Instance.IsRecording = false;
        }

        // The toolbar's size button steps the bars through their four sizes and back.
        [Fact]
        public void TheButtonSizeButtonStepsTheToolbarThroughItsSizes()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(2, "ButtonReSize");
            var layout = (Grid)CalvaVo.ToolBar.FindName("LayoutRoot");
            var sizes = new System.Collections.Generic.List<double>();
            for (int i = 0; i < 4; i++)
            {
                reading.Click("ButtonReSize");
                sizes.Add(layout.RowDefinitions[0].Height.Value);
                Assert.Equal(1000 - 2 * sizes[i], layout.RowDefinitions[1].Height.Value, 6);
            }

            Assert.Equal(new[] { 55 * 1.35, 55 * 1.5, 55.0, 55 * 1.25 }, sizes.ToArray());
        }

        // A search from the toolbar's search window lists each place in the book's text (its text
        // locations in the package: page 2 reads "The cat sat.") that holds the words, under the
        // grid's two columns; a press on a result's row goes to its page and marks the place there.
        [Fact]
        public void ASearchListsThePlacesThatHoldTheWordsAndAResultPressedGoesToItsPage()
        {
            string textFile = System.IO.Path.Combine(AppContext.BaseDirectory, "Book", "textlocation.xml");
            System.IO.File.WriteAllText(textFile, "<EzSTEP><Project><ProcedureSliceList><ProcedureSlice SliceIdentifier='p1'><TextPositionList width='800' height='600'>" +
                "<TextPosition left='10' top='40'>The </TextPosition><TextPosition left='40' top='40'>cat</TextPosition><TextPosition left='64' top='40'> sat.</TextPosition>" +
                "</TextPositionList></ProcedureSlice></ProcedureSliceList></Project></EzSTEP>");
            try
            {
                using ReadingScreen reading = ReadingScreen.OpenBook(2, "SearchText");
                reading.Click("SearchText");
                SearchTextWindow window = reading.Screen.searchTextWindow;
                var results = (DataGrid)window.FindName("datagrid1");

                ((TextBox)window.FindName("textBox1")).Text = "cat";
                Press(window, "button1");

                Assert.True(SpinWait.SpinUntil(() => results.Columns.Count == 2 && results.Columns[1].Header != null, TimeSpan.FromSeconds(30)), "no results came");
                Assert.Equal(new[] { "2 The cat sat." }, results.ItemsSource.Cast<SearchResultData>().Select(r => r.PageNumber + " " + r.Content));
                Assert.Equal(new object[] { Localization.PageNumberButton, Localization.Content }, results.Columns.Select(c => c.Header));

                Assert.Equal(0, reading.Screen.CurrentProjectSliceIndex);
                MouseUp(results.Rows.Single());
                Assert.Equal(1, reading.Screen.CurrentProjectSliceIndex);
                Assert.Same(reading.Project.ProcedureList.ProcedureSlice[1].Motherboard, window.Anchor.Parent);
                Assert.Equal(Visibility.Visible, window.Anchor.Visibility);
            }
            finally
            {
                System.IO.File.Delete(textFile);
            }
        }

        // The favourites window keeps a link as the reader typed it (http:// put before it), and a
        // favourite ticked and deleted stays gone when the window opens again.
        [Fact]
        public void AFavouriteKeepsItsLinkAsTypedAndADeletedOneStaysGone()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(2, "MyFavorite");
            reading.Click("MyFavorite");
            MyFavoriteList window = reading.Screen.myFavorite;
            var list = (ListBox)window.FindName("lstFavorite");
            foreach (string name in new[] { "Guide", "Notes" })
            {
                ((TextBox)window.FindName("txtComment")).Text = name;
                ((TextBox)window.FindName("txtLink")).Text = "www.Example.com/" + name + "?Id=A1";
                Press(window, "btnAddNew");
            }
            Func<string[]> shown = () => list.Items.Cast<ListBoxItem>().Select(i => (TextBlock)((CheckBox)((StackPanel)i.Content).Children[0]).Content)
                .Select(t => t.Text + " " + ToolTipService.GetToolTip(t)).ToArray();
            Assert.Equal(new[] { "Guide http://www.Example.com/Guide?Id=A1", "Notes http://www.Example.com/Notes?Id=A1" }, shown());

            ((CheckBox)((StackPanel)((ListBoxItem)list.Items[0]).Content).Children[0]).ReportClick();
            Press(window, "btnDeleteSelected");
            Assert.Equal(new[] { "Notes http://www.Example.com/Notes?Id=A1" }, shown());
            reading.Click("MyFavorite");
            Assert.Equal(new[] { "Notes http://www.Example.com/Notes?Id=A1" }, shown());
        }

        // The toolbar's random number window draws in each row a number from the row's start to its
        // end, and refuses an end below the start.
        [Fact]
        public void TheRandomNumberWindowDrawsInItsRangeAndRefusesAnEndBelowTheStart()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(2, "RandomNumber");
            reading.Click("RandomNumber");
            FetchRandomNumberControl window = reading.Screen.fetchNumber;
            Assert.Equal(Visibility.Visible, window.Visibility);
            ((TextBox)window.FindName("txtBegin2")).Text = "3";
            ((TextBox)window.FindName("txtEnd2")).Text = "5";
            var drawn = new System.Collections.Generic.HashSet<string>();
            for (int i = 0; i < 40; i++)
            {
                Press(window, "btnFetch2");
                drawn.Add(((TextBlock)window.FindName("txtResult2")).Text);
            }
            Assert.Equal(new[] { "3", "4", "5" }, drawn.OrderBy(n => n));

            int shown = MessageBox.Shown.Count;
            ((TextBox)window.FindName("txtEnd2")).Text = "1";
            Press(window, "btnFetch2");
            Assert.Equal(Localization.ErrNumEndmustBigger, MessageBox.Shown.Skip(shown).Single().Key);
        }

        [Fact]
        public void APopupWindowGrowsFromItsMiddleThroughAScaleFirstInItsTransforms()
        {
            var window = new Canvas();
            window.RenderTransform = new TranslateTransform();

            new PopupWindowAnimation(window).Popup();

            var group = Assert.IsType<TransformGroup>(window.RenderTransform);
            Assert.IsType<ScaleTransform>(group.Children[0]);
            Assert.Equal(new Point(0.5, 0.5), window.RenderTransformOrigin);
        }

        [Fact]
        public void WithoutAnimationAPopupWindowOnlyShowsAndHides()
        {
            var window = new Canvas { Visibility = Visibility.Collapsed };
            var animation = new PopupWindowAnimation(window) { Enable = false };

            animation.Popup();
            Assert.Equal(Visibility.Visible, window.Visibility);
            animation.Hide();
            Assert.Equal(Visibility.Collapsed, window.Visibility);

            var none = new PopupWindowAnimation(null);
            none.Popup();
            none.Hide();
            Assert.Null(none.TargetUI);
        }

        [Fact]
        public void TheQuestionWindowClosesWithTheAnswerAndRemembersItOnlyWhenTicked()
        {
            var ask = new ChildWindowQA();
            bool closed = false;
            ask.Closed += (s, e) => closed = true;
            ask.Show();

            Click(ask, "chkRemember_Click", new CheckBox { IsChecked = true });
            Click(ask, "OKButton_Click", null);

            Assert.True(ask.DialogResult);
            Assert.True(closed);
            Assert.True(ask.RememberAnswer);

            var again = new ChildWindowQA();
            Click(again, "chkRemember_Click", new CheckBox { IsChecked = true });
            Click(again, "chkRemember_Click", new CheckBox { IsChecked = null });
            Click(again, "CancelButton_Click", null);

            Assert.False(again.DialogResult);
            Assert.False(again.RememberAnswer);
        }

        // With ButtonAnimation 1 in the reader's toolbar settings, the pointer entering a toolbar
        // button grows it to 1.5 about its centre once time passes (ToolBarV3's ButtonScale,
        // which ButtonBase targets at the button), and leaving it puts it back. While ButtonScale
        // was empty, entering the button threw ArgumentOutOfRangeException.
        [Fact]
        public void AToolbarButtonGrowsWhileThePointerIsOnItWithButtonAnimation1()
        {
            XDocument settings = ReadingScreen.Settings("NextPage");
            settings.Root.Element("Toolbar").SetAttributeValue("ButtonAnimation", "1");
            using ReadingScreen reading = new ReadingScreen(ReadingScreen.Book("p1", "p2"), settings);
            FrameworkElement button = PlayFunction.toolBarSetting.Buttons.Single(b => b.state == "NextPage").Button;

            button.ReportMouseEnter(new MouseEventArgs(new Point(5, 5)));
            System.Windows.Threading.DispatcherTimer.TickRunning();
            var grown = (CompositeTransform)button.RenderTransform;
            Assert.Equal(new[] { 1.5, 1.5, 0, 0 }, new[] { grown.ScaleX, grown.ScaleY, grown.TranslateX, grown.TranslateY });

            button.ReportMouseLeave(new MouseEventArgs(new Point(5, 5)));
            Assert.Null(button.RenderTransform);
        }

        // A clip the reader's profile holds on page 1, as the program saves an inserted one (no
        // file name, its file's path), comes back at the start as shipped as a v1 VideoObject
        // whose media shows that file (it had none) and never opens; time then passes with no
        // error, and the page saved again still holds the path. Its toolbar's poll read
        // NaturalDuration.TimeSpan, which has none before the media opens, and threw
        // InvalidOperationException on the first tick (which the plug-in hands to App's
        // UnhandledException, which logs it to the page).
        [Fact]
        public void TimePassesOnAPageHoldingAClipThatHasNotOpened()
        {
            string profile = PlayFunction.LoginUserName + ".xml";
            try
            {
                using (new ReadingScreen())
                    PlayFunction.CalvaVo.SaveProfile();
                XDocument saved = XDocument.Parse(GlobalSetting.eBookIsolatedStorage.GetFileContent(profile));
                saved.Descendants("ProcedureSlice").First().Element("WhiteboardObjectList").Add(XElement.Parse("<WhiteboardObject FormatterType='VideoObject' " +
                    "Name='clip' Identifier='c1' BackColor='0' ForeColor='0' BorderColor='0' BorderStyle='Solid' ShapeStyle='Rectangle' BorderWidth='3' PixelSize='3' " +
                    "BoundaryPoint.Bounds.Location.X='100' BoundaryPoint.Bounds.Location.Y='100' BoundaryPoint.Bounds.Size.Width='150' BoundaryPoint.Bounds.Size.Height='150' " +
                    "InitialTargetSize.Width='800' InitialTargetSize.Height='600' Scale.X='1' Scale.Y='1' IsSelected='0' LayerIndex='1' OrderIndex='1' Visible='true' " +
                    "VideoFileName='' AttachedVideoFilePath='clip.wmv' Description='' />"));
                GlobalSetting.eBookIsolatedStorage.SaveTxtToFile(profile, saved.ToString());

                using ReadingScreen reading = new ReadingScreen();
                VideoObject clip = Assert.Single(((Canvas)reading.Project.ProcedureList.ProcedureSlice[0].Motherboard).Children.OfType<VideoObject>());
                Assert.Equal(new Uri(HtmlPage.Document.DocumentUri, "clip.wmv"), clip.MediaObject.Source);
                int before = HtmlPage.Window.Invocations.Count;
                System.Windows.Threading.DispatcherTimer.TickRunning();
                Assert.DoesNotContain(HtmlPage.Window.Invocations.Skip(before), c => c.Key == "Log" && c.Value[0].ToString().StartsWith("Unhandled Error"));
                PlayFunction.CalvaVo.SaveProfile();
                Assert.Equal("clip.wmv", (string)XDocument.Parse(GlobalSetting.eBookIsolatedStorage.GetFileContent(profile)).Descendants("WhiteboardObject").Single().Attribute("AttachedVideoFilePath"));
            }
            finally
            {
                GlobalSetting.eBookIsolatedStorage.DeleteFile(profile);
            }
        }
    }
}
