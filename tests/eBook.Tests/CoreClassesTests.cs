using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using eBook.Resources;
using eBook.Utility;
using Xunit;

namespace eBook.Tests
{
    // The player's own core classes as its screens use them: the Localization strings, the drag
    // of a scrolling picture (MouseInteria).
    public class CoreClassesTests
    {
        // Buttons read their text by property or by their type name through the ResourceManager;
        // App switches the UI culture to zh-TW, which has no strings of its own, so the neutral
        // ones must answer then too.
        [Fact]
        public void ScreensReadTheirTextsByPropertyAndByNameInAnyCulture()
        {
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-TW");

                Assert.Equal("Auto play", Localization.AutoButton);
                Assert.Equal("Web browser", Localization.ResourceManager.GetString("WebBrowserButton"));
                Assert.Equal("An error occurred while loading p1.", string.Format(Localization.errwhenloading, "p1"));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = before;
            }
        }

        // PictureScrollObject forwards the press, moves and release to its MouseInteria and
        // shifts its strip by the deltas; the strip is clamped when the drag completes.
        [Fact]
        public void ADragReportsEachMoveFromThePressAndThenItsEnd()
        {
            Canvas frame = new Canvas();
            MouseInteria drag = new MouseInteria(frame, frame);
            List<float> cumulative = new List<float>();
            List<string> order = new List<string>();
            drag.MouseActionEvent += (s, e) => { cumulative.Add(e.Cumulative.TranslationX); order.Add("move"); };
            drag.ManipulateActionComplete += (s, e) => order.Add("complete");
            drag.OnMouseButtonUp += (s, e) => order.Add("up");

            drag.targetElement_MouseMove(frame, new MouseEventArgs(new Point(90, 10)));
            drag.targetElement_MouseLeftButtonDown(frame, new MouseButtonEventArgs(new Point(10, 10)));
            drag.targetElement_MouseMove(frame, new MouseEventArgs(new Point(25, 10)));
            drag.targetElement_MouseMove(frame, new MouseEventArgs(new Point(40, 12)));
            drag.targetElement_MouseLeftButtonUp(frame, new MouseButtonEventArgs(new Point(40, 12)));
            drag.targetElement_MouseMove(frame, new MouseEventArgs(new Point(80, 12)));

            Assert.Equal(new List<float> { 15, 30 }, cumulative);
            Assert.Equal(new List<string> { "move", "move", "complete", "up" }, order);
        }
    }
}
