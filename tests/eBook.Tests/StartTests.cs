using System;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using eBook.Model;
using eBook.Utility;
using Xunit;

namespace eBook.Tests
{
    // The player's start as the plug-in runs it: the test stands in for the web page (its address,
    // query string and script functions) and raises Startup; the book is the two-page Book/index.xml
    // and the reader's settings are those shipped with the player (001_eBook/GlobalSetting.xml).
    public class StartTests
    {
        static Canvas PageOf(CalvaVo screen, int index)
        {
            return (Canvas)screen.CurrentProject.ProcedureList.ProcedureSlice[index].Motherboard;
        }

        // A page is shown on the screen where the book puts it, all it is in visible; a page put
        // aside waits off the screen.
        static bool Shown(Canvas page)
        {
            DependencyObject on = page;
            while (on is FrameworkElement && !(on is CalvaVo) && ((FrameworkElement)on).Visibility == Visibility.Visible)
                on = ((FrameworkElement)on).Parent;
            return on == PlayFunction.CalvaVo && Canvas.GetLeft(page) > -5000 && page.Visibility == Visibility.Visible;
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
