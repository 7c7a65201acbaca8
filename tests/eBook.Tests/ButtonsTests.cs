using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Input;
using eBook.Buttons;
using eBook.Buttons.ClickFunction;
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

        [Fact]
        public void TheFullScreenButtonsClickTogglesThePlugInBetweenFullScreenAndWindow()
        {
            var content = (Application.Current ?? new Application()).Host.Content;
            bool start = content.IsFullScreen;
            ButtonClick click = new FullScreen();

            click.click();
            Assert.Equal(!start, content.IsFullScreen);
            click.click();
            Assert.Equal(start, content.IsFullScreen);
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

        [Fact]
        public void APressAfterTheTimeoutOnlyArmsAgainWithoutAClick()
        {
            var manager = new MouseClickManager(null, 50);
            int clicks = 0;
            manager.Click += (s, e) => clicks++;

            manager.HandleClick(null, new MouseButtonEventArgs());
            Thread.Sleep(500);
            manager.HandleClick(null, new MouseButtonEventArgs());

            Assert.Equal(0, clicks);
        }
    }
}
