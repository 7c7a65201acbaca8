using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using eBook.Control;
using eBook.Model;
using eBook.Model.IRS;
using eBook.Resources;
using eBook.Utility;
using eBook.Utility.PathAnimation;
using Xunit;

namespace eBook.Tests
{
    // The player's own core classes as its screens use them: the Localization strings, the drag
    // of a scrolling picture (MouseInteria), the page actions sent to the host, the touch frames,
    // the web services' JSON answers and the vectors of the touch moves and knobs.
    public class CoreClassesTests
    {
        // The codes as the screens raise them (the flip's turns, a go-to, zoom and shift, the
        // notes, the Connect and video buttons, the teacher's exam start, the practice turn)
        // reach the other readers under the four-letter codes the controller maps them to.
        [Fact]
        public void ThePageActionsTheScreensRaiseReachTheHostUnderTheirCodes()
        {
            using ReadingScreen reading = new ReadingScreen();
            PlayControlBase controller = PlayFunction.PlayController;
            int before = HtmlPage.Window.Invocations.Count;
            var raised = new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(1, "nxpg"),
                new KeyValuePair<int, string>(-1, "prpg"),
                new KeyValuePair<int, string>(0, "goto"),
                new KeyValuePair<int, string>((int)DoPageAction.PageTurn, "goto"),
                new KeyValuePair<int, string>(PlayWorkFunction.BookCommandType.PageTurn, "goto"),
                new KeyValuePair<int, string>(1013, "scal"),
                new KeyValuePair<int, string>(InteractiveEvent.CLIENT_SCALE_VALUE, "shft"),
                new KeyValuePair<int, string>(XmlActionType.acPg_SyncScaleAndMove, "scsh"),
                new KeyValuePair<int, string>(100, "pgna"),
                new KeyValuePair<int, string>(101, "pgnt"),
                new KeyValuePair<int, string>((int)CommandType.UserAddSyncPlay, "sybt"),
                new KeyValuePair<int, string>((int)CommandType.UserQuitSyncPlay, "nosy"),
                new KeyValuePair<int, string>(-72, "nosy"),
                new KeyValuePair<int, string>(-73, "syvb"),
                new KeyValuePair<int, string>((int)Action201SubId.StartEXam, "stae"),
            };

            foreach (var code in raised)
                controller.ArisePageActionEvent(code.Key, "3");

            var sent = ReadingScreen.PageActionsSince(before);
            Assert.Equal(raised.Select(c => c.Value), sent.Select(a => a[0]));
            Assert.All(sent, a => Assert.Equal("3", a[1]));
        }

        // A code with no four-letter code (the student's start) sends nothing, and a screen
        // whose book is not loaded yet has no line to the host, so nothing is sent either.
        [Fact]
        public void ACodeWithoutAFourLetterCodeOrALineToTheHostSendsNothing()
        {
            using ReadingScreen reading = new ReadingScreen();
            int before = HtmlPage.Window.Invocations.Count;

            PlayFunction.PlayController.ArisePageActionEvent(XmlActionType.acTe_StudentStartEdit, "3");
            PlayFunction.SetPcCalvaVo(new CalvaVo());
            PlayFunction.PlayController.ArisePageActionEvent(1, "3");

            Assert.Empty(ReadingScreen.PageActionsSince(before));
        }

        // The reading screen pans and zooms with the fingers it captures: a finger put down over
        // anything inside it raises its TouchDown, and each later frame reports the fingers it
        // holds that are still down, the last lift reporting none.
        [Fact]
        public void TouchesReachTheElementThatCapturedThemUntilLifted()
        {
            Canvas screen = new Canvas();
            Border page = new Border();
            screen.Children.Add(page);
            var reported = new List<int>();
            TouchHelper.AddHandlers(screen, new TouchHandlers
            {
                TouchDown = (s, e) => TouchHelper.Capture(e.TouchPoint.TouchDevice, screen),
                CapturedTouchReported = (s, e) => reported.Add(e.TouchPoints.Count())
            });
            TouchHelper.EnableInput(true);
            try
            {
                TouchDevice finger = new TouchDevice { Id = 1, DirectlyOver = page };
                TouchDevice elsewhere = new TouchDevice { Id = 2, DirectlyOver = new Border() };

                Touch.ReportFrame(new TouchFrameEventArgs(new TouchPoint(finger, new Point(10, 10), TouchAction.Down),
                                                          new TouchPoint(elsewhere, new Point(90, 90), TouchAction.Down)));
                Touch.ReportFrame(new TouchFrameEventArgs(new TouchPoint(finger, new Point(20, 10), TouchAction.Move)));
                Assert.False(TouchHelper.Capture(finger, new Canvas()));
                Touch.ReportFrame(new TouchFrameEventArgs(new TouchPoint(finger, new Point(20, 10), TouchAction.Up)));
                Touch.ReportFrame(new TouchFrameEventArgs(new TouchPoint(finger, new Point(30, 10), TouchAction.Move)));

                Assert.Equal(new List<int> { 1, 1, 0 }, reported);
            }
            finally
            {
                TouchHelper.EnableInput(false);
            }
        }

        // The teaching services answer in JSON: a result code, and the session's photos as a list.
        [Fact]
        public void TheServicesJsonAnswersAreReadIntoTheirContracts()
        {
            WebserviceResult result = JsonUtility.DeSerialize<WebserviceResult>("{\"ExamsID\":7,\"ReturnCode\":0,\"ReturnMsg\":\"ok\"}");
            List<SessionImage> images = JsonUtility.DeSerialize<List<SessionImage>>("[{\"ImageNumber\":2,\"ImageData\":\"iVBO\"}]");

            Assert.Equal(7, result.ExamsID);
            Assert.Equal(0, result.ReturnCode);
            Assert.Equal(2, images.Single().ImageNumber);
            Assert.Equal("iVBO", images.Single().ImageData);
        }

        // A path animation's step is the point difference and lands back on the point; a knob
        // turned clockwise on the screen (Y down) gives a positive cross product, and a touch
        // move rotated by a quarter turn keeps its length.
        [Fact]
        public void PointDifferencesTurnDirectionsAndRotationsFollowTheScreen()
        {
            Vector step = new PointHelper(new Point(5, 3)) - new PointHelper(new Point(2, 1));
            Assert.Equal(new Point(5, 3), (new PointHelper(new Point(2, 1)) + step).Value);

            Point top = new Point(50, 0), right = new Point(100, 50), bottom = new Point(50, 100);
            Assert.True(new Vector(top, right).GetProductZ(new Vector(right, bottom)) > 0);
            Assert.True(new Vector(bottom, right).GetProductZ(new Vector(right, top)) < 0);

            Vector move = new Vector(3, 4);
            Vector turned = move;
            turned.Rotate(System.Math.PI / 2);
            Assert.Equal(3, move.X);
            Assert.Equal(-4, turned.X, 9);
            Assert.Equal(3, turned.Y, 9);
            Assert.Equal(25, turned.LengthSquared, 9);
        }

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

        // The drag of a scrolling picture's frame (PictureScrollObject's MouseInteria): the
        // mouse over the frame reports each move from the press as the drag so far, then its
        // end and the release; moves without the button down are no drag.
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

            frame.ReportMouseMove(new MouseEventArgs(new Point(90, 10)));
            frame.ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point(10, 10)));
            frame.ReportMouseMove(new MouseEventArgs(new Point(25, 10)));
            frame.ReportMouseMove(new MouseEventArgs(new Point(40, 12)));
            frame.ReportMouseLeftButtonUp(new MouseButtonEventArgs(new Point(40, 12)));
            frame.ReportMouseMove(new MouseEventArgs(new Point(80, 12)));

            Assert.Equal(new List<float> { 15, 30 }, cumulative);
            Assert.Equal(new List<string> { "move", "move", "complete", "up" }, order);
        }
    }
}
