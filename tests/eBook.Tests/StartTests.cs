using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using eBook.Control;
using eBook.Model;
using eBook.Utility;
using Xunit;

namespace eBook.Tests
{
    // The player's start as the plug-in runs it: the test stands in for the web page (its address,
    // query string and script functions) and raises Startup; the book is the two-page Book/index.xml
    // and the reader's settings are those shipped with the player (eBook/GlobalSetting.xml).
    public class StartTests
    {
        static Canvas PageOf(CalvaVo screen, int index)
        {
            return (Canvas)screen.CurrentProject.ProcedureList.ProcedureSlice[index].Motherboard;
        }

        // A page is shown on the screen where the book puts it, all it is in visible; a page put
        // aside waits off the screen or beneath the shown one.
        static bool Shown(Canvas page)
        {
            DependencyObject on = page;
            while (on is FrameworkElement && !(on is CalvaVo) && ((FrameworkElement)on).Visibility == Visibility.Visible)
                on = ((FrameworkElement)on).Parent;
            return on == PlayFunction.CalvaVo && Canvas.GetLeft(page) > -5000 && Canvas.GetZIndex(page) >= 0 && page.Visibility == Visibility.Visible;
        }

        [Fact]
        public void ThePageOpensTheBookOnItsFirstPageInTheContainer()
        {
            using ReadingScreen reading = new ReadingScreen(query: "?lchm=normal");
            App app = reading.App;

            UserControlContainer container = Assert.IsType<UserControlContainer>(app.RootVisual);
            CalvaVo screen = Assert.IsType<CalvaVo>(container.Content);
            Assert.Same(screen, PlayFunction.CalvaVo);
            Assert.Equal(2, GlobalSetting.VersionControl);
            Assert.Equal("2", app.Resources["ExtMode"]);
            Assert.Equal(OperationMode.Presentation, PlayFunction.OpMode);
            Assert.Equal(0, screen.CurrentProjectSliceIndex);
            Assert.True(Shown(PageOf(screen, 0)));
            Assert.False(Shown(PageOf(screen, 1)));
            // The shipped toolbar's buttons sit on the bar it shows, the bottom one.
            Assert.All(PlayFunction.toolBarSetting.Buttons, b => Assert.Equal("bottomToolBar", ((FrameworkElement)((FrameworkElement)b.Button).Parent).Name));
        }

        // With the first pages' pictures read ahead (PreloadImages), the book opens once time
        // passes, also when a picture cannot be read (the test book's pages name none).
        [Fact]
        public void WithPicturesReadAheadTheBookOpensThoughAPictureCannotBeRead()
        {
            XDocument settings = ReadingScreen.Settings("NextPage");
            settings.Root.Element("Setting").Add(new XAttribute("PreloadImages", "2"));
            using ReadingScreen reading = new ReadingScreen(settings: settings);
            Assert.Null(reading.Screen.CurrentProject);

            DispatcherTimer.TickRunning();

            Assert.NotNull(reading.Screen.CurrentProject);
            Assert.Equal(0, reading.Screen.CurrentProjectSliceIndex);
            Assert.True(Shown(PageOf(reading.Screen, 0)));
        }

        // The toolbar's next-page button turns the shown page and tells the other readers (nxpg).
        [Fact]
        public void TheNextPageButtonTurnsToTheSecondPage()
        {
            using ReadingScreen reading = new ReadingScreen();
            CalvaVo screen = reading.Screen;
            int before = HtmlPage.Window.Invocations.Count;

            reading.Click("NextPage");

            Assert.Equal(1, screen.CurrentProjectSliceIndex);
            Assert.True(Shown(PageOf(screen, 1)));
            Assert.False(Shown(PageOf(screen, 0)));
            Assert.Equal(new[] { "nxpg", "1" }, Assert.Single(ReadingScreen.PageActionsSince(before)));
        }

        // The browser window resized: the reading screen lays the 800 by 600 pages out again in the
        // new area at its full height above the bottom toolbar (68.75 high, as at the start).
        [Fact]
        public void AResizeLaysThePageOutAgainInTheNewArea()
        {
            using ReadingScreen reading = new ReadingScreen();

            reading.App.Host.Content.ReportResize(1400, 700);

            PlayContolProperties layout = PlayFunction.PlayControlProperty;
            Assert.Equal(841.67, layout.PlayControlWidth, 2);
            Assert.Equal(631.25, layout.PlayControlHeight, 2);
            Assert.Equal(631.25, PageOf(reading.Screen, 0).ActualHeight, 2);
        }

        // Hide pressed, the hidden bottom bar comes back when the pointer (reported on the screen's
        // grid, whose MouseMove the toolbar hooks) reaches the bottom edge; after the window is
        // resized and time passes, the bars' rectangles are taken again (ToolBarV3's SizeChanged)
        // and it comes back at the new edge.
        [Fact]
        public void AHiddenBottomBarComesBackAtTheBottomEdgeBeforeAndAfterAResize()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(2, "Hide");
            Grid screen = (Grid)reading.Screen.Content;
            Grid bottom = (Grid)CalvaVo.ToolBar.FindName("bottomToolBar");
            reading.App.Host.Content.ReportResize(1000, 700);
            reading.Click("Hide");
            DispatcherTimer.TickRunning();
            Assert.Equal(0, bottom.Opacity);

            screen.ReportMouseMove(new MouseEventArgs(new Point(500, 695)));
            DispatcherTimer.TickRunning();
            Assert.Equal(1, bottom.Opacity);

            screen.ReportMouseMove(new MouseEventArgs(new Point(500, 300)));
            reading.App.Host.Content.ReportResize(1400, 1000);
            DispatcherTimer.TickRunning();
            Assert.Equal(0, bottom.Opacity);
            screen.ReportMouseMove(new MouseEventArgs(new Point(700, 995)));
            DispatcherTimer.TickRunning();
            Assert.Equal(1, bottom.Opacity);
        }

        // A handler of an event the plug-in delivers throws: the error goes to the application's
        // UnhandledException, which App reports to the page's Log, and the next click still works.
        [Fact]
        public void AnErrorInAHandlerOfADeliveredEventGoesToThePagesLogAndTheReaderGoesOn()
        {
            using ReadingScreen reading = new ReadingScreen();
            reading.Screen.MouseLeftButtonDown += (s, e) => throw new InvalidOperationException("broken handler");
            int before = HtmlPage.Window.Invocations.Count;

            reading.Screen.ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point(10, 10)));
            reading.Click("NextPage");

            Assert.Contains(HtmlPage.Window.Invocations.Skip(before), c => c.Key == "Log" && ((string)c.Value[0]).StartsWith("Unhandled Error in Silverlight Application broken handler"));
            Assert.Equal(1, reading.Screen.CurrentProjectSliceIndex);
        }

        // From SPlayer.html in the learning mode (ezl) the book opens unsplit and hidden until the
        // auto-play timer fires; then its first page shows and plays.
        [Fact]
        public void InTheLearningModeTheFirstPageShowsAndPlaysWhenTheAutoPlayTimerFires()
        {
            using ReadingScreen reading = new ReadingScreen(page: "SPlayer.html", query: "?lchm=ezl");
            CalvaVo screen = reading.Screen;
            Assert.Equal(LaunchMode.Learning, Config.SelectedLaunchMode);
            Assert.Equal("0", Config.SinglePageTurn);
            Assert.False(Shown(PageOf(screen, 0)));

            DispatcherTimer.TickRunning();

            Assert.True(Shown(PageOf(screen, 0)));
            Assert.False(Shown(PageOf(screen, 1)));
            Assert.Equal(PlayState.Playing, PlayFunction.playState);
        }

        // In the operating mode (ezo) the page's service for the records (wsURL) turns the
        // recorder on, unless the page is opened in the norecord mode.
        [Fact]
        public void InTheOperatingModeTheNorecordModeKeepsTheRecorderOffThoughAServiceIsGiven()
        {
            string service = "&wsURL=" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("http://host/WebService/SimService.asmx"));
            foreach (string mode in new[] { "", "&mode=norecord" })
            {
                SingletonOperationRecorder.Instance.enable = false;
                using ReadingScreen reading = new ReadingScreen(page: "SPlayer.html", query: "?lchm=ezo" + service + mode);
                Assert.Equal(mode == "", SingletonOperationRecorder.Instance.enable);
            }
        }

        // The integrating start: UseExternalInformation in the reader's settings (with the iPad
        // panel and its return button); the page, once the plug-in has loaded, calls StartLoadXML,
        // answers the request for the reader's information at once and hands over the book it was
        // asked for once fetched (no bookmarks).
        static ReadingScreen StartIntegrating(Dictionary<string, object> information, params string[] buttons)
        {
            XDocument settings = ReadingScreen.Settings(buttons);
            settings.Root.Element("Setting").Add(new XAttribute("UseExternalInformation", "True"),
                new XAttribute("IsUsingiPadStyle", "True"), new XAttribute("IsShowReturnButton", "True"));
            ReadingScreen reading = new ReadingScreen(settings: settings);
            MyScriptableManagedType xap = (MyScriptableManagedType)HtmlPage.ScriptableObjects["xap"];
            HtmlPage.Window.Functions["CommandToWPF"] = a =>
            {
                if ((string)a[0] == "RequestExternalInformation")
                    xap.CommandFromWPF("RequestExternalInformationResult", Utilities.Serialize(information));
                return null;
            };
            HtmlPage.Window.Functions["RequestBookmarkXMLContent"] = a => { xap.SetBookmarkXMLContent("-1", "", ""); return null; };
            xap.StartLoadXML();
            XDocument book = ReadingScreen.Book("p1", "p2");
            foreach (XElement page in book.Descendants("ProcedureSlice"))
                page.SetAttributeValue("Description", "<p>" + page.Attribute("SliceIdentifier").Value + "</p>");
            xap.SetXMLContent(book.ToString(), "", "");
            return reading;
        }

        // Once the page has answered with the login, the host and that it records the reading,
        // the book's opening, each page turned and the leaving reach the page as records.
        [Fact]
        public void TheIntegratingStartAsksThePageAndRecordsTheReadingOnIt()
        {
            int before = HtmlPage.Window.Invocations.Count;
            using ReadingScreen reading = StartIntegrating(new Dictionary<string, object> {
                { "LoginID", "ann" }, { "HostURL", "http://school.example/" }, { "BookName", "bk42" }, { "IsRecordByExternal", "True" } }, "NextPage");
            Assert.Contains(HtmlPage.Window.Invocations.Skip(before), c => c.Key == "RequestXMLContent");
            Assert.Contains(HtmlPage.Window.Invocations.Skip(before), c => c.Key == "CommandToWPF" && (string)c.Value[0] == "RequestExternalInformation");

            reading.Click("NextPage");
            var returnPanel = ((Panel)PlayFunction.CalvaVo.Content).Children.OfType<iPadToolbarPanel>().Single();
            UIElement returnButton = ((Panel)returnPanel.FindName("wpBox")).Children.Single();
            returnButton.ReportMouseLeftButtonDown(new MouseButtonEventArgs());
            returnButton.ReportMouseLeftButtonUp(new MouseButtonEventArgs());

            string[] routes = { "books/open", "books/read", "books/close" };
            var records = HtmlPage.Window.Invocations.Skip(before).Where(c => c.Key == "SendLearningRecordByWPF" && routes.Contains((string)c.Value[1]))
                .Select(c => (Route: (string)c.Value[1], Json: JsonDocument.Parse((string)c.Value[0]).RootElement)).ToList();
            Assert.Equal(routes, records.Select(r => r.Route));
            Assert.All(records, r => Assert.Equal("bk42", r.Json.GetProperty("book_ID").GetString()));
            Assert.All(records, r => Assert.Equal("ann@school.example", r.Json.GetProperty("actor_idValue").GetString()));
            Assert.Equal(new[] { 0, 2, 2 }, records.Select(r => r.Json.GetProperty("book_page").GetInt32()));
        }

        // The toolbar's Connect entry makes its button only when the page's answer enables sync.
        [Fact]
        public void TheConnectButtonIsMadeWhenThePageEnablesSync()
        {
            foreach (bool sync in new[] { true, false })
            {
                using ReadingScreen reading = StartIntegrating(new Dictionary<string, object> { { "DefaultEnableSync", sync } }, "Connect");
                Assert.Equal(sync, PlayFunction.toolBarSetting.Buttons.Any(b => b.state == "Connect"));
            }
        }

        // Only the player's own launch pages may start it: eBook-plus.html always, SPlayer.html
        // only in the learning (ezl) or operating (ezo) mode; any other page is told so and gets
        // no screen.
        [Theory]
        [InlineData("index.html", "")]
        [InlineData("SPlayer.html", "?lchm=normal")]
        public void APageThatIsNoLaunchPageIsRefused(string page, string query)
        {
            int shown = MessageBox.Shown.Count;

            using ReadingScreen reading = new ReadingScreen(page: page, query: query);

            Assert.Null(reading.App.RootVisual);
            Assert.StartsWith("IsLeaglEntrance error", Assert.Single(MessageBox.Shown.Skip(shown)).Key);
        }

        // The query string's names are matched whatever their case; a name without a value, or
        // one not given, reads as empty; the launch mode is normal unless lchm names another.
        [Fact]
        public void TheQueryStringIsReadByNameWhateverItsCase()
        {
            HtmlPage.Window.Functions["getQueryString"] = a => "?LoginID=u1&LCHM=ezl&mode=&MaterialID=m=2";
            App app = new App();

            Assert.Equal("u1", app.GetParameterFromURL("loginid"));
            Assert.Equal("ezl", app.GetLaunchMode());
            Assert.Equal("m=2", app.GetParameterFromURL("MaterialID"));
            Assert.Equal("", app.GetParameterFromURL("mode"));
            Assert.Equal("", app.GetParameterFromURL("wsURL"));

            HtmlPage.Window.Functions["getQueryString"] = a => "";
            Assert.Equal("normal", new App().GetLaunchMode());
        }

        // A book past its trial end (checked only when CanCheckExpire is 1) or its reading due
        // day (checked whenever it is set) is expired; one within both is not.
        [Theory]
        [InlineData("1", -1, null, true)]
        [InlineData("0", -1, null, false)]
        [InlineData("1", 1, null, false)]
        [InlineData("0", 1, -1, true)]
        [InlineData("1", 1, 0, false)]
        public void ABookIsExpiredPastItsTrialEndOrReadingDueDay(string canCheck, int endInDays, int? dueInDays, bool expired)
        {
            XElement project = new XElement("Project",
                new XAttribute("CanCheckExpire", canCheck),
                new XAttribute("EndTrail", DateTime.Now.AddDays(endInDays).Ticks));
            if (dueInDays != null)
                project.Add(new XAttribute("ReadingDueDay", dueInDays == 0 ? 0 : DateTime.Now.AddDays(dueInDays.Value).Ticks));
            XDocument before = Config.indexXDocument;
            Config.indexXDocument = new XDocument(new XElement("Dorsatro.EzSTEP", project));
            try
            {
                Assert.Equal(expired, new App().IsEBookExpired());
            }
            finally
            {
                Config.indexXDocument = before;
            }
        }
    }
}
