using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml.Linq;
using eBook.Control;
using eBook.Model;
using eBook.Model.Object.Animation;
using eBook.Utility;
using eBook.Utility.Book;
using Xunit;

namespace eBook.Tests
{
    // The models of a book as the program joins them: a book's pages loaded from its XML, an
    // exam's taps graded by their groups and recorded as steps, the reader's drawings saved and
    // loaded back, notes put on their pages, a page's animations played in sequence; then the
    // operation recorder's step records, the animation sets and paths, and the exam settings.
    public class ModelTests : IDisposable
    {
        // The plainest book the loader reads: the pages {0} of Book; each Page an image section
        // holding the whiteboard objects {0} and the animations {1}, with the page's answers {2}.
        const string Book = "<Dorsatro.EzSTEP><Project Identifier='b1' ErrorCount='2'>" +
            "<ProjectMetadata Name='Book' Author='' Purpose='' Introduction='' Scope='' Target='' LastModifyTime=''/>" +
            "<ProcedureSliceList FormatterType='L'>{0}</ProcedureSliceList></Project></Dorsatro.EzSTEP>";
        const string Page = "<ProcedureSlice FormatterType='Dorsatro.Project.GeneralProcedureSliceFormatter' IntervalSeconds='0' TotalSeconds='0' " +
            "Description='' BackgroundImage='' SliceIdentifier='s' SliceCanShowOnErrorPromptAnswerDialog='0' ErrorMessageBySelf=''>" +
            "<Motherboard FormatterType='M' Type='' BackgroundImage='' Name='' Comment='' Bounds.Location.X='0' Bounds.Location.Y='0' Bounds.Size.Width='1024' Bounds.Size.Height='768'>" +
            "<MotherboardSectionObjectList><MotherboardSectionObject FormatterType='Dorsatro.AddIns.Motherboard.ImageSectionObjectFormatter' Identifier='i' TargetType='' " +
            "InitialBoundaryPoint.Bounds.Location.X='0' InitialBoundaryPoint.Bounds.Location.Y='0' InitialBoundaryPoint.Bounds.Size.Width='1024' InitialBoundaryPoint.Bounds.Size.Height='768' " +
            "InitialTargetSize.Width='1024' InitialTargetSize.Height='768' Bounds.Location.X='0' Bounds.Location.Y='0' Bounds.Size.Width='1024' Bounds.Size.Height='768' Scale.X='1' Scale.Y='1' " +
            "BackgroundImage='' Name='' Comment='' AudioFileName='' AudioData='' ImageFileName='' Image='' AudioFileNameMapping='' ImageFileNameMapping=''>" +
            "<Whiteboard><WhiteboardObjectList>{0}</WhiteboardObjectList></Whiteboard>{1}</MotherboardSectionObject></MotherboardSectionObjectList></Motherboard>{2}</ProcedureSlice>";
        // A whiteboard object of the kind {0} with the identifier {1}, with what each kind reads.
        const string Thing = "<WhiteboardObject FormatterType='Dorsatro.AddIns.Whiteboard.{0}Formatter' Identifier='{1}' " +
            "BoundaryPoint.Bounds.Location.X='10' BoundaryPoint.Bounds.Location.Y='10' BoundaryPoint.Bounds.Size.Width='50' BoundaryPoint.Bounds.Size.Height='50' " +
            "InitialTargetSize.Width='1024' InitialTargetSize.Height='768' BorderColor='255' BorderStyle='Solid' BorderWidth='1' JumpToProcedureSliceIndex='-1' " +
            "Brush='0' ShapeStyle='Rectangle' ErrorMessageBySelf='' XFileName='' InteractiveType='' PathFileName='' PathUrl='' SimMAGICCoursePathFileName=''><ImageList/></WhiteboardObject>";
        static readonly string Touch = string.Format(Thing, "InteractiveTouchRectangleObject", "{0}");
        const string Answers = "<CorelationItems><CorelationItem Identifier='r1'/></CorelationItems>" +
            "<InteractionObjectGroupList><Group Name='G1' Identifier='g1' Point='10' Record='1'><GroupObject Identifier='r1'/></Group></InteractionObjectGroupList>";

        ReadingScreen reading;
        readonly bool overPageBefore = Config.OverPage;
        readonly bool trackingBefore = Config.IsFurGallanex;
        readonly bool coverBefore = Config.ExtendCoverInSinglePage;

        public void Dispose()
        {
            if (reading != null)
                reading.Dispose();
            Config.OverPage = overPageBefore;
            Config.IsFurGallanex = trackingBefore;
            Config.ExtendCoverInSinglePage = coverBefore;
            SingletonOperationRecorder.Instance.IsRecording = false;
        }

        // A book of three like pages (of the given version) opened as the start opens it.
        DefaultProject LoadBook(string objects, string animations = "", string answers = "", string version = "")
        {
            string page = string.Format(Page, objects, animations, answers);
            XDocument book = XDocument.Parse(string.Format(Book, page + page + page));
            book.Root.Element("Project").SetAttributeValue("Version", version);
            reading = new ReadingScreen(book);
            return reading.Project;
        }

        // The same book opened in the operating mode (SPlayer.html, lchm=ezo), as a practice the
        // reader answers, once its auto-play timer has started it.
        DefaultProject OperateBook(string objects, string answers, string exam = null, params string[] buttons)
        {
            string page = string.Format(Page, objects, "", answers);
            XDocument book = XDocument.Parse(string.Format(Book, page + page + page));
            if (exam != null)
                book.Root.Element("Project").Add(new XElement("BookInfoList", XElement.Parse(exam)));
            XDocument settings = null;
            if (buttons.Length > 0)
            {
                // The operating mode's toolbar holding these buttons.
                settings = ReadingScreen.Settings(buttons);
                settings.Root.Element("Toolbar").SetAttributeValue("Name", "SO");
            }
            reading = new ReadingScreen(book, settings, "SPlayer.html", "?lchm=ezo");
            DispatcherTimer.TickRunning();
            return reading.Project;
        }

        static DefaultMotherboard Board(DefaultProject project, int page)
        {
            return (DefaultMotherboard)project.ProcedureList.ProcedureSlice[page].Motherboard;
        }

        static WhiteboardObjectBase Item(DefaultProject project, int page, string identifier)
        {
            return Board(project, page).ImageSection.Children.OfType<WhiteboardObjectBase>().Single(o => o.Identifier == identifier);
        }

        // A whiteboard object moved to (x, x) on its page.
        static string At(string thing, int x)
        {
            return thing.Replace("Location.X='10' BoundaryPoint.Bounds.Location.Y='10'", "Location.X='" + x + "' BoundaryPoint.Bounds.Location.Y='" + x + "'");
        }

        // A keyboard page holding the whiteboard objects, its background naming no picture.
        static string KeyboardPage(string objects)
        {
            return string.Format(Page, objects, "", "").Replace("ImageSectionObjectFormatter", "LightableKeyboardSectionObjectFormatter")
                .Replace("<Whiteboard>", "<Whiteboard FormatterType='W' BackgroundImage=''>");
        }

        // A tap on a page as the reader makes it: the left button pressed and let go at (x, y).
        static void Tap(DefaultProject project, int page, double x, double y)
        {
            Board(project, page).ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point(x, y)));
            Board(project, page).ReportMouseLeftButtonUp(new MouseButtonEventArgs(new Point(x, y)));
        }

        // A brush stroke as the drawing board makes it, put on a page as the reader's own object.
        static BrushObjectV2 Draw(DefaultProject project, int page, params double[] xy)
        {
            BrushObjectV2 brush = new BrushObjectV2(new Polyline());
            for (int i = 0; i < xy.Length; i += 2)
                brush.AddPoint(new Point(xy[i], xy[i + 1]));
            brush.EndDraw();
            brush.IsUserDrawing = true;
            Board(project, page).Children.Add(brush);
            return brush;
        }

        [Fact]
        public void ABookLoadsItsPagesWithTheirSectionsObjectsAndAnswerGroups()
        {
            string[] kinds = { "LimitedRangeObject", "PictureScrollObject", "RotationImageObject", "HyperLinkObject" };
            // A turning picture has its frames (one here).
            string things = string.Concat(kinds.Select(k => k != "RotationImageObject" ? string.Format(Thing, k, k)
                : string.Format(Thing, k, k).Replace("<ImageList/>", "<ImageList><Image XFileName='turn.png'/></ImageList>")));
            DefaultProject project = LoadBook(string.Format(Touch, "r1") + string.Format(Touch, "r2") + things, "", Answers);

            Assert.Equal("Book", project.ProjectMetaData.Name);
            Assert.Equal(2, project.ErrorCount);
            Assert.Equal("left", project.PageTurnMode);
            Assert.Equal(new[] { 0, 1, 2 }, project.ProcedureList.ProcedureSlice.Cast<GeneralProcedureSlice>().Select(s => s.SliceIndex));
            DefaultMotherboard board = Board(project, 1);
            Assert.IsType<PresentationMotherboard>(board);
            Assert.Equal(new[] { "r1", "r2" }, board.ImageSection.Children.OfType<InteractiveTouchRectangleObject>().Select(o => o.Identifier));
            Assert.Equal(new[] { typeof(LimitedRangeObject), typeof(PictureScrollObject), typeof(RotationImageObject), typeof(eBook.Model.Object.HyperlinkObject) },
                kinds.Select(k => Item(project, 1, k).GetType()));
            var group = ((GeneralProcedureSlice)project.ProcedureList.ProcedureSlice[1]).InteractionObjectGroupList.Single();
            Assert.Same(Item(project, 1, "r1"), group.RelatedWhiteboardObjects.Single().WBobject);

            // A page asked for outside the book is its nearest end.
            int changes = 0;
            project.SliceIndexChanged += (s, e) => changes++;
            project.CurrentSliceIndex = 7;
            Assert.Same(project.ProcedureList.ProcedureSlice[2], project.CurrentProcedure);
            project.CurrentSliceIndex = -3;
            Assert.Equal(0, project.CurrentSliceIndex);
            Assert.Equal(2, changes);
        }

        // A link to a mail address ("mailto:" with no slashes) opens that address when tapped,
        // not a web address made of it.
        [Fact]
        public void ATappedLinkToAMailAddressOpensTheMailAddress()
        {
            string link = string.Format(Thing, "HyperLinkObject", "m1").Replace("InteractiveType=''", "InteractiveType='PathUrl'")
                .Replace("PathUrl=''", "PathUrl='mailto:reader@example.com'");
            DefaultProject project = LoadBook(link);
            HtmlPage.Window.Invocations.Clear();

            Item(project, 1, "m1").ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point(5, 5)));
            var opened = HtmlPage.Window.Invocations.Single(i => i.Key == "navigate");
            Assert.Equal(new Uri("mailto:reader@example.com"), opened.Value[0]);
        }

        // Two intro objects on a page are shown on it; a tap on each opens its window, the other
        // one's window closing.
        [Fact]
        public void IntroObjectsOnAPageAreShownAndATapOpensEach()
        {
            string intro = string.Format(Thing, "IntroductionObject", "{0}").Replace("<ImageList/>", "");
            DefaultProject project = LoadBook(string.Format(intro, "i1") + At(string.Format(intro, "i2"), 200));
            IntroductionObject[] intros = Board(project, 0).ImageSection.Children.OfType<IntroductionObject>().ToArray();
            Assert.Equal(new[] { "i1", "i2" }, intros.Select(i => i.Identifier));

            Tap(project, 0, intros[0].OBJ_X + 5, intros[0].OBJ_Y + 5);
            Assert.True(intros[0].isOpening);
            Tap(project, 0, intros[1].OBJ_X + 5, intros[1].OBJ_Y + 5);
            Assert.Equal(new[] { false, true }, intros.Select(i => i.isOpening));
            Assert.Same(Board(project, 0).ImageSection, intros[1].LayerCanvas.Parent);
        }

        // A picture attachment shown on the page with no place and size of its own stored opens,
        // once its picture has been read, at the picture's size.
        [Fact]
        public void APictureAttachmentWithNoStoredSizeOpensAtThePicturesSize()
        {
            bool insideBefore = Config.ShowAttachmentInside;
            Config.ShowAttachmentInside = true;
            try
            {
                DefaultProject project = LoadBook(string.Format(Thing, "AdditionalFileObject", "a1").Replace(" PathFileName=''", " PathFileName='a.png' IsSetLocation='1'"));
                string picture = new Uri(HtmlPage.Document.DocumentUri, "ClientBin/Resource/a.png").LocalPath;
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(picture));
                using (var image = new SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32>(120, 80))
                    SixLabors.ImageSharp.ImageExtensions.SaveAsPng(image, picture);
                var attachment = (AdditionalFileObject)Item(project, 0, "a1");

                Tap(project, 0, attachment.OBJ_X + 5, attachment.OBJ_Y + 5);
                DispatcherTimer.TickRunning();
                Assert.True(attachment.IsOpen);
                Assert.Equal((120, 80), (attachment.DisplayWindow.Width, attachment.DisplayWindow.Height));
                Image shown = attachment.DisplayWindow.Children.OfType<Image>().Single();
                Assert.Equal((120, 80), (shown.ActualWidth, shown.ActualHeight));
            }
            finally
            {
                Config.ShowAttachmentInside = insideBefore;
            }
        }

        // The lines, arrows, ellipses and rectangles a book stores are drawn on their page at
        // their size, in proportion to the page as it is shown.
        [Fact]
        public void AStoredShapeIsDrawnAtItsSizeOnThePage()
        {
            string[] kinds = { "LineObject", "ArrowLineObject", "EllipseObject", "RectangleObject" };
            DefaultProject project = LoadBook(string.Concat(kinds.Select(k => string.Format(Thing, k, k)
                .Replace("ShapeStyle='Rectangle'", "ShapeStyle='Rectangle' DashStyle='Solid'")
                .Replace("<ImageList/>", "<Points><Point X='10' Y='10'/><Point X='60' Y='60'/></Points>"))));

            DefaultMotherboard page = Board(project, 1);
            Assert.All(kinds.Select(k => Item(project, 1, k)), shape =>
            {
                Assert.Equal(page.Width * 50 / 1024, shape.OBJ_W, 9);
                Assert.Equal(page.Height * 50 / 768, shape.OBJ_H, 9);
            });
        }

        // A looping picture scroll moves its picture along by itself, a step each frame, as time
        // passes.
        [Fact]
        public void ALoopingPictureScrollMovesByItselfAsTimePasses()
        {
            string picture = System.IO.Path.Combine(AppContext.BaseDirectory, "Book", "Resource", "scroll.png");
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(picture));
            using (var image = new SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32>(600, 50))
                SixLabors.ImageSharp.ImageExtensions.SaveAsPng(image, picture);
            try
            {
                DefaultProject project = LoadBook(string.Format(Thing, "PictureScrollObject", "s")
                    .Replace("XFileName=''", "XFileName='scroll.png' Looping='1' MoveDirection='left'"));
                var scroll = (PictureScrollObject)Item(project, 1, "s");

                Thread.Sleep(20);
                DispatcherTimer.TickRunning();
                double first = Canvas.GetLeft(scroll.ScrollContent);
                Thread.Sleep(20);
                DispatcherTimer.TickRunning();

                Assert.True(first < 0);
                Assert.True(Canvas.GetLeft(scroll.ScrollContent) < first);
            }
            finally
            {
                File.Delete(picture);
            }
        }

        // A looping picture scroll told by a sync message where another reader's scroll stands
        // shows its three copies of the picture end to end, with no gap between them.
        [Fact]
        public void ALoopingPictureScrollMovedByASyncMessageKeepsItsCopiesEndToEnd()
        {
            string picture = System.IO.Path.Combine(AppContext.BaseDirectory, "Book", "Resource", "scroll.png");
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(picture));
            using (var image = new SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32>(600, 50))
                SixLabors.ImageSharp.ImageExtensions.SaveAsPng(image, picture);
            try
            {
                DefaultProject project = LoadBook(string.Format(Thing, "PictureScrollObject", "s")
                    .Replace("XFileName=''", "XFileName='scroll.png' Looping='1' MoveDirection='left'"));
                var scroll = (PictureScrollObject)Item(project, 1, "s");
                DispatcherTimer.TickRunning();

                Board(project, 1).ImageSection.syncWhiteBoradObject("s", "SCROLLTO:" + 0.4 + ";0");

                double[] left = new[] { scroll.tile1, scroll.tile2, scroll.tile3 }.Select(t => t.TransformToVisual(scroll.Frame).Transform(new Point(0, 0)).X).ToArray();
                Assert.True(scroll.imageWidth > 0);
                Assert.Equal(scroll.imageWidth, left[1] - left[0], 6);
                Assert.Equal(scroll.imageWidth, left[2] - left[1], 6);
            }
            finally
            {
                File.Delete(picture);
            }
        }

        // A tap on a picture of a scroll that does not loop zooms that picture: the scroll's second
        // tile is kept out of the page, so the tap is read on the tile shown.
        [Fact]
        public void ATapOnAPictureScrollThatDoesNotLoopZoomsThePictureTapped()
        {
            string folder = System.IO.Path.Combine(AppContext.BaseDirectory, "Book", "Resource");
            Directory.CreateDirectory(folder);
            foreach (string name in new[] { "strip", "f0", "f1", "f2" })
                using (var image = new SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32>(name == "strip" ? 600 : 200, 200))
                    SixLabors.ImageSharp.ImageExtensions.SaveAsPng(image, System.IO.Path.Combine(folder, name + ".png"));
            try
            {
                DefaultProject project = LoadBook(string.Format(Thing, "PictureScrollObject", "s")
                    .Replace("XFileName=''", "XFileName='strip.png' Looping='0' TapZoom='1'")
                    .Replace("<ImageList/>", "<ImageList><Images XFileName='f0.png'/><Images XFileName='f1.png'/><Images XFileName='f2.png'/></ImageList>"));
                var scroll = (PictureScrollObject)Item(project, 0, "s");
                int before = HtmlPage.Window.Invocations.Count;

                scroll.Frame.ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point(5, 5)));
                scroll.Frame.ReportMouseLeftButtonUp(new MouseButtonEventArgs(new Point(5, 5)));
                DispatcherTimer.TickRunning();

                Assert.Contains(HtmlPage.Window.Invocations.Skip(before), c => (string)c.Value[0] == "SyncPackage"
                    && System.Text.Encoding.UTF8.GetString((byte[])Utilities.Deserialize((string)c.Value[1], typeof(byte[]))).EndsWith(",s,TAP_ZOOM:f0.png"));
            }
            finally
            {
                foreach (string name in new[] { "strip", "f0", "f1", "f2" })
                    File.Delete(System.IO.Path.Combine(folder, name + ".png"));
            }
        }

        // A reader's own book keeps its pictures beside its page, in the package's folder
        // (ClientBin/Resource); a page turned to reads its picture (PNG or JPEG) from there at
        // its size.
        [Theory]
        [InlineData("p.png")]
        [InlineData("p.jpeg")]
        public void APagesPictureBesideThePageIsReadAtItsSize(string name)
        {
            string page = string.Format(Page, "", "", "").Replace("ImageFileName=''", "ImageFileName='" + name + "'");
            reading = new ReadingScreen(XDocument.Parse(string.Format(Book, page + page + page)));
            string picture = new Uri(HtmlPage.Document.DocumentUri, "ClientBin/Resource/" + name).LocalPath;
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(picture));
            using (var image = new SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32>(300, 200))
                SixLabors.ImageSharp.ImageExtensions.Save(image, picture);

            reading.Click("NextPage");

            var shown = Board(reading.Project, 1).ImageSection.Original;
            Assert.Equal((300, 200), (shown.PixelWidth, shown.PixelHeight));
        }

        // A keyboard page whose background names no picture of the book opens and turns, its
        // section laid out without a background picture.
        [Fact]
        public void AKeyboardPageWithNoBackgroundPictureOpensAndTurns()
        {
            string page = KeyboardPage("");
            reading = new ReadingScreen(XDocument.Parse(string.Format(Book, page + page + page)));

            reading.Click("NextPage");

            Assert.Equal(1, reading.Project.CurrentSliceIndex);
            Assert.Equal(Board(reading.Project, 1).Width, Board(reading.Project, 1).Children.OfType<LightableKeyboardSection>().Single().Width);
        }

        // A short turn of a knob on a keyboard page, six points from press to release, is judged
        // by the bend through its quarter, middle and three-quarter points: turned clockwise.
        [Fact]
        public void AShortTurnOfAKnobIsJudgedByItsBend()
        {
            string knob = string.Format(Thing, "KnobObject2", "k1").Replace("<ImageList/>", "").Replace("Brush='0'",
                "Description='' BackgroundImage='' Degree='0' Circle.Center.X='25' Circle.Center.Y='25' Circle.Radius='25' " +
                "MaxDegree='100' MinDegree='0' Direction='Clockwise' Threshold='5' CanShowDegree='True'");
            string page = KeyboardPage(knob);
            reading = new ReadingScreen(XDocument.Parse(string.Format(Book, page + page + page)));
            KnobObject2 turned = Board(reading.Project, 0).Children.OfType<LightableKeyboardSection>().Single().Children.OfType<KnobObject2>().Single();

            turned.ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point(25, 5)));
            foreach (Point p in new[] { new Point(35, 8), new Point(42, 15), new Point(45, 25), new Point(42, 35) })
                turned.ReportMouseMove(new MouseEventArgs(p));
            turned.ReportMouseLeftButtonUp(new MouseButtonEventArgs(new Point(35, 42)));

            Assert.Equal(DrawingTool.KnobDirection.Clockwise, turned.LastMouseDirection);
        }

        // A video's play button plays it, and pressed again pauses it.
        [Fact]
        public void AVideosPlayButtonPlaysItAndPausesIt()
        {
            DefaultProject project = LoadBook(string.Format(Thing, "VideoObject", "v").Replace("XFileName=''", "XFileName='' Description='' VideoFileName='clip.wmv'"));
            Canvas video = Item(project, 1, "v").Children.OfType<Canvas>().Single();
            ToggleButton play = video.Children.OfType<MediaToolbar>().Single().BtnPlay;
            MediaElement media = video.Children.OfType<MediaElement>().Single();

            play.ReportClick();
            Assert.Equal(MediaElementState.Playing, media.CurrentState);
            play.ReportClick();
            Assert.Equal(MediaElementState.Paused, media.CurrentState);
        }

        // A page's own messages written right to left are shown right-aligned with their runs
        // in reverse order, the correct message as the error message.
        [Fact]
        public void RightToLeftMessagesOfAPageAreRightAlignedWithTheirRunsReversed()
        {
            LoadBook("");
            const string Message = "<Paragraph FlowDirection=\"RightToLeft\"><Span FontSize=\"9\">a</Span><Span FontSize=\"9\">b</Span></Paragraph>";
            XElement page = XElement.Parse(string.Format(Page, "", "", ""));
            page.SetAttributeValue("ErrorMessageBySelf", Message);
            page.SetAttributeValue("CorrectMessageBySelf", Message);

            MessagesOfAPage slice = new MessagesOfAPage(page);
            const string Shown = "<Paragraph TextAlignment=\"Right\"><Span FontSize=\"9\">b</Span><Span FontSize=\"9\">a</Span></Paragraph>";
            Assert.Equal(Shown, slice.ErrorMessageBySelf);
            Assert.Equal(Shown, slice.CorrectMessage);
        }

        class MessagesOfAPage : GeneralProcedureSlice
        {
            public MessagesOfAPage(XElement page) : base(page, typeof(PresentationProject).ToString()) { }
            public string CorrectMessage { get { return _CorrectMessageBySelf; } }
        }

        // On a practice page (the operating mode) with an error-limit area a wrong tap counts
        // only on the area itself, not on the rest of the page.
        [Fact]
        public void OnAPageWithAnErrorLimitAreaOnlyTapsOnTheAreaCountAsWrong()
        {
            DefaultProject project = OperateBook(string.Format(Touch, "r1") + At(string.Format(Thing, "LimitedRangeObject", "area"), 200),
                "<CorelationItems><CorelationItem Identifier='r1'/></CorelationItems>");
            GeneralProcedureSlice slice = (GeneralProcedureSlice)project.ProcedureList.ProcedureSlice[0];
            List<string> answers = new List<string>();
            slice.OperationActionLog.operationRecordEvent += (s, e) => answers.Add(e.SingleSingleStepRecordInformation.answer);

            Tap(project, 0, 500, 500);
            Assert.Empty(answers);
            Tap(project, 0, 220, 220);
            Assert.Equal(new[] { "N" }, answers);
        }

        // On a practice page answered in order (the operating mode), as many wrong taps as the
        // book allows end in the hint: the number of the object expected next shown.
        [Fact]
        public void OnAPageAnsweredInOrderWrongTapsHintTheObjectExpectedNext()
        {
            string ordered = string.Format(Touch, "r1").Replace("Brush=", "RectangleOrderIndex='1' Brush=") +
                At(string.Format(Touch, "r2").Replace("Brush=", "RectangleOrderIndex='2' Brush="), 200);
            DefaultProject project = OperateBook(ordered, "<CorelationItems><CorelationItem Identifier='r1'/><CorelationItem Identifier='r2'/></CorelationItems>");

            Tap(project, 0, 500, 500);
            Tap(project, 0, 500, 500);
            Assert.Equal(Visibility.Visible, Item(project, 0, "r1").Children.OfType<TextBlock>().Single().Visibility);

            // A tap on r1 is right, so two more wrong taps hint r2.
            Tap(project, 0, 30, 30);
            Tap(project, 0, 500, 500);
            Tap(project, 0, 500, 500);
            Assert.Equal(Visibility.Visible, Item(project, 0, "r2").Children.OfType<TextBlock>().Single().Visibility);
        }

        // An exam book in the operating mode starts the exam itself: a tap on the first page
        // answers its group; the pages left unanswered are the errors, and each judged tap is
        // recorded as a step of the page being read.
        [Fact]
        public void AnExamTapGradesItsGroupAndTheUnansweredPagesAreTheErrors()
        {
            DefaultProject project = OperateBook(string.Format(Touch, "r1") + At(string.Format(Touch, "r2"), 200), Answers, "<ExamInfo IsExam='1' GroupCount='3' TotalScore='30'/>");
            Tap(project, 0, 30, 30);
            project.CurrentSliceIndex = 1;

            Assert.True(project.IsGroupExam);
            Assert.Equal(10f, project.GetTotalGrades());
            Assert.Equal(new Dictionary<int, string> { { 1, "G1" }, { 2, "G1" } }, project.GetAllErrorGroupItem());
            Assert.False(project.IsAllPracticeSlideOperated());
            // The section runs from the first page to the one being read.
            Assert.Equal(new[] { "10", "0" }, project.GetSectionGradeXML().Elements("PageResult").Select(r => r.Attribute("score").Value));
            List<SingleStepRecord> steps = SingletonOperationRecorder.Instance.SingleOperationRecord.StepsRecord;
            Assert.Contains(steps, st => st.stepArgsInSlice.identifier == "r1" && st.stepArgsInSlice.answer == "Y" && st.stepID == 0);
            Assert.Equal(Enumerable.Range(0, steps.Count), steps.Select(st => st.StepSequenceNumber));
        }

        // In an exam each tap is one step: a right tap on its group's object (recorded by the
        // group alone) and a wrong tap on the page's error-limit area; the record button then
        // scores one right and one wrong tap 50%.
        [Fact]
        public void InAnExamOneRightAndOneWrongTapScoreHalf()
        {
            DefaultProject project = OperateBook(string.Format(Touch, "r1") + At(string.Format(Thing, "LimitedRangeObject", "area"), 200), Answers, "<ExamInfo IsExam='1'/>", "OperactionRecord");
            List<SingleStepRecord> steps = SingletonOperationRecorder.Instance.SingleOperationRecord.StepsRecord;
            int before = steps.Count;

            Tap(project, 0, 30, 30);
            Tap(project, 0, 220, 220);
            reading.Click("OperactionRecord");

            Assert.Equal(new[] { "Y", "N" }, steps.Skip(before).Select(st => st.stepArgsInSlice.answer));
            DialogBox result = System.Windows.Controls.FloatableWindow.Opened.OfType<DialogBox>().Single();
            Assert.StartsWith("答對率: 50.00%", ((TextBlock)result.FindName("lbMessageContent")).Text);
        }

        // With the login asked before an operation and the reader logged in already (in an
        // earlier run), the record button starts recording the run under that login at once.
        [Fact]
        public void WithTheLoginAskedFirstAndAReaderLoggedInTheRecordButtonStartsRecording()
        {
            OperateBook(string.Format(Touch, "r1"), Answers, null, "OperactionRecord");
            bool askBefore = Config.AskLoginBeforeOperation;
            string userBefore = PlayFunction.PracticingUserID;
            try
            {
                Config.AskLoginBeforeOperation = true;
                PlayFunction.PracticingUserID = "u1";
                PlayFunction.OperactionState = PlayFunction.OperactionStates.Initial;
                SingletonOperationRecorder.Instance.IsRecording = false;

                reading.Click("OperactionRecord");

                Assert.True(SingletonOperationRecorder.Instance.IsRecording);
                Assert.Equal("u1", SingletonOperationRecorder.Instance.SingleOperationRecord.LoginID);
            }
            finally
            {
                Config.AskLoginBeforeOperation = askBefore;
                PlayFunction.PracticingUserID = userBefore;
            }
        }

        // An exam's finish area: a tap on it shows the score window with the section's score and
        // the message of the rule the score meets, until the reader closes it.
        [Fact]
        public void TheFinishAreaShowsTheSectionsScoreWithItsRulesMessageUntilClosed()
        {
            string finish = At(string.Format(Thing, "ExamFinishRectangleObject", "end"), 200).Replace("><ImageList/>",
                " TestTime='5:00'><ImageList/><RuleList><Rule Operand='PartGrade' Operator='greater' Target='5' message='Well done'/></RuleList>");
            DefaultProject project = OperateBook(string.Format(Touch, "r1") + finish, Answers, "<ExamInfo IsExam='1' GroupCount='3' TotalScore='30'/>");
            Tap(project, 0, 30, 30);
            Tap(project, 0, 220, 220);

            ScoreCaculateWindow score = ChildWindow.Opened.OfType<ScoreCaculateWindow>().Single();
            Assert.Equal(new[] { "Hai raggiunto 10 punti", "Well done" }, new[] { "tbScore", "tbMessage" }.Select(n => ((TextBlock)score.FindName(n)).Text));
            ControlTests.Press(score, "OKButton");
            Assert.Empty(ChildWindow.Opened);
        }

        // The tracking log the page asks for holds a slide per page read, with its actions, and
        // the answers of the page being read.
        [Fact]
        public void TheTrackingLogKeepsEachPageReadWithItsActionsAndTheResultOfThePageRead()
        {
            DefaultProject project = LoadBook(string.Format(Touch, "r1"), "", Answers);
            Config.IsFurGallanex = true;
            SingletonOperationRecorder recorder = SingletonOperationRecorder.Instance;
            recorder.GALLANEXClearActionLog();
            for (int page = 0; page < 2; page++)
            {
                project.CurrentSliceIndex = page;
                recorder.GALLANEXActionHappen(SingletonOperationRecorder.GALLANEXActionTpyes.PageLoaded,
                    new XElement("Slide", new XAttribute("type", "test"), new XAttribute("id", "s"), new XAttribute("pagenumber", page)));
                if (page == 0)
                    ((GeneralProcedureSlice)project.CurrentProcedure).InteractionObjectGroupList[0].Select(Item(project, 0, "r1"));
            }

            new MyScriptableManagedType().AskTrackingLog();
            XElement log = XElement.Parse((string)HtmlPage.Window.Invocations.Last(c => c.Key == "SetTrackingLog").Value[0]);
            XElement[] slides = log.Element("Section").Elements("Slide").ToArray();
            Assert.Equal(new[] { "0", "1" }, slides.Select(s => s.Attribute("pagenumber").Value));
            Assert.All(slides, s => Assert.NotNull(s.Attribute("leave")));
            Assert.Equal("ChooseAnswer", slides[0].Element("UserAction").Element("Action").Attribute("type").Value);
            Assert.Equal("False", slides[1].Element("PageResult").Attribute("iscorrect").Value);
        }

        // Each run's steps, recorded from the page being read (first the page shown, then what
        // was done on it), are saved after those of the runs before it and load back with them,
        // until the records are cleared. Pages with nothing to operate (a link) keep no run from
        // being done.
        [Fact]
        public void EachRunsStepsAreSavedAfterThoseOfEarlierRunsUntilTheRecordsAreCleared()
        {
            DefaultProject project = LoadBook(string.Format(Thing, "HyperLinkObject", "link"));
            PlayFunction.OperactionState = PlayFunction.OperactionStates.Operacting;
            SingletonOperationRecorder recorder = SingletonOperationRecorder.Instance;
            recorder.XEOperationRecord = recorder.XEStepsRecord = recorder.XEStepsRecordwithAction = null;
            for (int run = 0; run < 2; run++)
            {
                recorder.IsRecording = false;
                recorder.StartRecording();
                project.CurrentSliceIndex = run;
                for (int step = 0; step <= run; step++)
                    ((GeneralProcedureSlice)project.ProcedureList.ProcedureSlice[0]).OperationActionLog.StepEvent(new StepArgsOfEachSlice { answer = "Y", hasCorelationItem = true });
                recorder.SaveRecord();
            }

            recorder.XEOperationRecord = recorder.XEStepsRecord = null;
            recorder.LoadRecord();
            Assert.Equal(new[] { "Y", "Y" }, recorder.XEOperationRecord.Elements("SimMAGIC").Select(e => e.Element("Status").Value));
            Assert.Equal(new[] { "0", "1", "0", "1", "2" }, recorder.XEStepsRecord.Elements().Select(e => e.Attribute("StepSequenceNumber").Value));
            Assert.Equal(new[] { "0", "0", "1", "1", "1" }, recorder.XEStepsRecord.Elements().Select(e => e.Element("StepID").Value));
            Assert.Equal(new[] { "", "Y", "", "Y", "Y" }, recorder.XEStepsRecord.Elements().Select(e => e.Element("Answer").Value));
            recorder.ClearOperationRecords();
            recorder.LoadRecord();
            Assert.Null(recorder.XEStepsRecord);
        }

        // A run whose steps act on nothing on the page is saved with the others; the steps that
        // act on something, of a later run, are kept apart as well.
        [Fact]
        public void ARunWhoseStepsActOnNothingIsSavedAndLaterStepsThatDoAreKeptApart()
        {
            DefaultProject project = LoadBook(string.Format(Thing, "HyperLinkObject", "link"));
            PlayFunction.OperactionState = PlayFunction.OperactionStates.Operacting;
            SingletonOperationRecorder recorder = SingletonOperationRecorder.Instance;
            recorder.XEOperationRecord = recorder.XEStepsRecord = recorder.XEStepsRecordwithAction = null;
            foreach (string answer in new[] { "N", "Y" })
            {
                recorder.IsRecording = false;
                recorder.StartRecording();
                ((GeneralProcedureSlice)project.ProcedureList.ProcedureSlice[0]).OperationActionLog.StepEvent(new StepArgsOfEachSlice { answer = answer, hasCorelationItem = answer == "Y" });
                recorder.SaveRecord();
            }

            recorder.LoadRecord();
            Assert.Equal(new[] { "N", "Y" }, recorder.XEStepsRecord.Elements().Select(e => e.Element("Answer").Value));
            Assert.Equal(new[] { "Y" }, recorder.XEStepsRecordwithAction.Elements().Select(e => e.Element("Answer").Value));
            recorder.ClearOperationRecords();
        }

        // A stroke the reader drew is saved with its page and loads back from that XML as the same
        // object, which saves the same again.
        [Fact]
        public void ADrawnStrokeSavedWithItsPageLoadsBackAsTheSameObject()
        {
            Config.OverPage = true;
            Config.ExtendCoverInSinglePage = true;
            DefaultProject project = LoadBook("");
            Draw(project, 1, 50, 80, 150, 120);

            XElement saved = ((GeneralProcedureSlice)project.ProcedureList.ProcedureSlice[1]).SaveUserSettings();
            XElement stroke = saved.Element("WhiteboardObjectList").Element("WhiteboardObject");
            Assert.Equal("BrushObject", stroke.Attribute("FormatterType").Value);
            Assert.Equal(new[] { "50", "80", "100", "40" }, new[] { "Location.X", "Location.Y", "Size.Width", "Size.Height" }.Select(a => stroke.Attribute("BoundaryPoint.Bounds." + a).Value));
            Assert.Equal(new[] { "0", "0", "100", "40" }, stroke.Descendants("Point").SelectMany(p => new[] { p.Attribute("X").Value, p.Attribute("Y").Value }));

            Board(project, 2).LoadObjectsFromXML(saved.Element("WhiteboardObjectList").Elements());
            BrushObjectV2 loaded = Board(project, 2).Children.OfType<BrushObjectV2>().Single();
            Assert.True(loaded.IsUserDrawing);
            Assert.Equal(saved.ToString(), ((GeneralProcedureSlice)project.ProcedureList.ProcedureSlice[2]).SaveUserSettings().ToString());
        }

        // A note the reader put on the drawing board is saved with the board and loads back as it
        // was left: an open note open, a minimized one minimized.
        [Fact]
        public void ANoteOnTheDrawingBoardLoadsBackOpenOrMinimizedAsSaved()
        {
            Config.OverPage = true;
            LoadBook("");
            DrawingBoardCollection boards = PlayFunction.DrawingBoardCollection;
            foreach (bool minimized in new[] { false, true })
            {
                // The note as the note tool makes it, in text mode.
                boards.newDrawingBoard(1);
                var note = new eBook.Model.ObjectV2.TextObjectV3() { Type = "Sticky", DrawingMode = eBook.Model.ObjectV2.TextObjectV3.DrawingModes.text, IsUserDrawing = true };
                note.SetSize(new Point(0, 0), new Point(400, 286));
                note.PressentMode = eBook.Model.ObjectV2.TextObjectV3.PressentModes.Draw;
                boards.DrawingBoardList.Last().canvas.Children.Add(note);
                note.ISminimize = minimized;

                boards.LoadObjectsFromXML(boards.SaveUserSettings().Elements());
                var loaded = boards.DrawingBoardList.Single().canvas.Children.OfType<eBook.Model.ObjectV2.TextObjectV3>().Single();
                Assert.Equal(minimized, loaded.ISminimize);
                Assert.Equal(minimized ? Visibility.Collapsed : Visibility.Visible, loaded.rtf.Visibility);
                boards.LoadObjectsFromXML(new XElement[0]);
            }
        }

        // Where strokes may be moved (brushObjectMoveable), a stroke the reader paints with the
        // paint tool takes the width chosen, and is saved and loads back with that width.
        [Fact]
        public void AStrokePaintedWithAnotherWidthIsSavedAndLoadsBackWithThatWidth()
        {
            double widthBefore = PlayFunction.SelectedBorderWidth;
            bool moveableBefore = Config.brushObjectMoveable;
            try
            {
                Config.OverPage = true;
                Config.brushObjectMoveable = true;
                DefaultProject project = LoadBook("");
                BrushObjectV2 brush = Draw(project, 1, 50, 80, 150, 120);
                PlayFunction.SelectedBorderWidth = 6;
                PlayFunction.DrawingType = DrawingType.Paint;
                brush.ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point(60, 90)));

                XElement saved = ((GeneralProcedureSlice)project.ProcedureList.ProcedureSlice[1]).SaveUserSettings();
                Board(project, 2).LoadObjectsFromXML(saved.Element("WhiteboardObjectList").Elements());
                Polyline loaded = Board(project, 2).Children.OfType<BrushObjectV2>().Single().Children.OfType<Polyline>().Single();
                Assert.Equal(6, loaded.StrokeThickness);
            }
            finally
            {
                PlayFunction.SelectedBorderWidth = widthBefore;
                Config.brushObjectMoveable = moveableBefore;
            }
        }

        // A picture the host captured (ScreenCaptureViaWPF's, which has no file) is saved with its
        // page, and read back from what is saved at its place, showing the captured picture.
        [Fact]
        public void ACapturedPictureSavedWithItsPageLoadsBackWithItsPicture()
        {
            Config.OverPage = true;
            DefaultProject project = LoadBook("");
            var capture = new PictureObjectV2(Base64.ByteArrayToImage(((MemoryStream)new EditableImage(40, 30).GetStream()).ToArray()));
            Board(project, 1).Children.Add(capture);
            capture.MoveTo(120, 140);

            XElement saved = ((GeneralProcedureSlice)project.ProcedureList.ProcedureSlice[1]).SaveUserSettings();
            Board(project, 2).LoadObjectsFromXML(saved.Element("WhiteboardObjectList").Elements());
            PictureObjectV2 loaded = Board(project, 2).Children.OfType<PictureObjectV2>().Single();
            Assert.Equal(new Point(120, 140), new Point(loaded.OBJ_X, loaded.OBJ_Y));
            Assert.Equal(40, ((BitmapSource)loaded.Children.OfType<Image>().Single().Source).PixelWidth);
        }

        // An attachment the reader put on a page (as InsertObject makes it) keeps its icon, which
        // a double click opens, when it is cloned.
        [Fact]
        public void AClonedAttachmentKeepsItsIcon()
        {
            DefaultProject project = LoadBook("");
            var attachment = new AttachmentObject("Document", null, "report", "docs/report.pdf", ".pdf", false);
            attachment.InitialTargetSize = Board(project, 1).Bounds;
            Board(project, 1).Children.Add(attachment);

            attachment.Clone();
            Assert.Single(attachment.Children.OfType<Canvas>().Single().Children.OfType<Image>());
        }

        // A note (the pages' objects as NoteUtility writes them) of the whole book replaces the
        // reader's objects on every page; a page's note replaces those of its page only; an
        // inserted note adds to them.
        [Fact]
        public void NotesPutTheirObjectsBackOnTheirPages()
        {
            Config.OverPage = true;
            DefaultProject project = LoadBook("");
            Draw(project, 1, 0, 0, 100, 40);
            string note = NoteUtility.Instance.GetSpecifiedAddedNoteXML(new List<int> { 1 }).ToString();
            Draw(project, 0, 5, 5, 10, 10);

            project.UpdateAllNote(note);
            Assert.Empty(Board(project, 0).Children.OfType<BrushObjectV2>());
            Assert.Equal(new Point(100, 40), Board(project, 1).Children.OfType<BrushObjectV2>().Single().LinePath.Last());

            Draw(project, 0, 5, 5, 10, 10);
            project.InsertSliceNote(note);
            Assert.Single(Board(project, 0).Children.OfType<BrushObjectV2>());
            Assert.Single(Board(project, 1).Children.OfType<BrushObjectV2>());
            project.InsertNote(note);
            Assert.Equal(2, Board(project, 1).Children.OfType<BrushObjectV2>().Count());
        }

        // A page's animation group plays its sets one sequence step at a time, each set moving
        // the objects its lists name; once every step has played the page may turn.
        [Fact]
        public void APageAnimationGroupPlaysItsSetsInSequenceThenLetsThePageTurn()
        {
            const string Set = "<AnimationSet Sequence='{0}' Repeat='0' Identifier='a{0}'><AnimationList WhiteboardObjectIdentifier='{1}'>" +
                "<Animation BoundaryPoint.Location.X='100' BoundaryPoint.Location.Y='10' BoundaryPoint.Size.Width='50' BoundaryPoint.Size.Height='50' " +
                "Duration='1' Delay='0' Alpha='1' ScaleX='1' ScaleY='1' Rotate='0'/></AnimationList></AnimationSet>";
            DefaultProject project = LoadBook(string.Format(Touch, "r1") + string.Format(Touch, "r2"),
                "<AnimationGroup>" + string.Format(Set, 1, "r1") + string.Format(Set, 2, "r2") + "</AnimationGroup>", "", "1.6");
            DefaultMotherboard board = Board(project, 0);

            Assert.True(board.playGroupPlayerObjectAnimation());
            Assert.True(Item(project, 0, "r1").isAnimating());
            Assert.False(Item(project, 0, "r2").isAnimating());
            Assert.True(board.playGroupPlayerObjectAnimation());
            Assert.True(Item(project, 0, "r2").isAnimating());
            Assert.False(board.playGroupPlayerObjectAnimation());

            // Put back in its first state, the page plays from the first step again; a set asked
            // for by its identifier plays alone.
            board.restoreAllObject();
            Assert.False(Item(project, 0, "r1").isAnimating());
            board.ImageSection.playAnimationByIdentifier("a2");
            Assert.False(Item(project, 0, "r1").isAnimating());
            Assert.True(Item(project, 0, "r2").isAnimating());
            Assert.True(board.playGroupPlayerObjectAnimation());
            Assert.True(Item(project, 0, "r1").isAnimating());
        }

        // With the option to play a page's animations before it turns, a click at the right edge
        // of the page plays the next step of its animation group and keeps the page; once every
        // step has played, the click turns the page.
        [Fact]
        public void ARightEdgeClickPlaysThePagesNextAnimationStepBeforeTheTurn()
        {
            const string Set = "<AnimationSet Sequence='1' Repeat='0' Identifier='a1'><AnimationList WhiteboardObjectIdentifier='r1'>" +
                "<Animation BoundaryPoint.Location.X='100' BoundaryPoint.Location.Y='10' BoundaryPoint.Size.Width='50' BoundaryPoint.Size.Height='50' " +
                "Duration='1' Delay='0' Alpha='1' ScaleX='1' ScaleY='1' Rotate='0'/></AnimationList></AnimationSet>";
            bool playBefore = Config.nextButtonPlayAnimation;
            Config.nextButtonPlayAnimation = true;
            try
            {
                DefaultProject project = LoadBook(string.Format(Touch, "r1"), "<AnimationGroup>" + Set + "</AnimationGroup>", "", "1.6");
                DefaultMotherboard board = Board(project, 0);

                Tap(project, 0, board.Width - 10, 100);
                Assert.True(Item(project, 0, "r1").isAnimating());
                Assert.Equal(0, reading.Screen.CurrentProjectSliceIndex);
                DispatcherTimer.TickRunning();
                Tap(project, 0, board.Width - 10, 100);
                Assert.NotEqual(0, reading.Screen.CurrentProjectSliceIndex);
            }
            finally
            {
                Config.nextButtonPlayAnimation = playBefore;
            }
        }

        [Fact]
        public void StepRecordIsWrittenAsOneSimMagicElementWithItsExtraFields()
        {
            var step = new SingleStepRecord { OperationID = "op1", StepSequenceNumber = 3, stepID = 7, loginID = "u1" };
            step.stepArgsInSlice.stepName = "Drag";
            step.stepArgsInSlice.answer = "A";
            step.stepArgsInSlice.hasCorelationItem = true;
            step.stepArgsInSlice.OtherField.Add(new XElement("FromIdentifier", "p1"));

            XElement sim = step.ToXMLElement().Element("SimMAGIC");

            Assert.Equal("op1", sim.Attribute("OperationID").Value);
            Assert.Equal("3", sim.Attribute("StepSequenceNumber").Value);
            Assert.Equal("Drag", sim.Element("StepName").Value);
            Assert.Equal("A", sim.Element("Answer").Value);
            Assert.Equal("true", sim.Element("HasActionItem").Value);
            // The extra fields follow HasActionItem without their wrapper.
            Assert.Equal("FromIdentifier", sim.Elements().Last().Name.LocalName);
            Assert.Null(sim.Element("ExtraFileds"));
        }

        [Fact]
        public void ClonedStepKeepsItsOwnExtraFields()
        {
            var step = new SingleStepRecord { OperationID = "op1" };
            step.stepArgsInSlice.OtherField.Add(new XElement("ToIdentifier", "p2"));

            SingleStepRecord copy = step.Clone();
            copy.stepArgsInSlice.OtherField.Add(new XElement("Direction", "*"));
            copy.stepArgsInSlice.stepName = "Other";

            Assert.Single(step.stepArgsInSlice.OtherField.Elements());
            Assert.Equal(string.Empty, step.stepArgsInSlice.stepName);
            Assert.Equal(2, copy.ToXMLElement().Element("SimMAGIC").Elements().Count() - 9);
        }

        [Fact]
        public void AnimationSetWaitsUnlessWaitAllCompleteIsOtherThanOne()
        {
            var set = new AnimationSet();
            set.setAttribute(new Dictionary<string, object> { { "Repeat", "2" }, { "Identifier", null } });
            Assert.True(set.waitAllComplete());
            Assert.Equal(string.Empty, set.getIdentifier());

            set.attributes["WaitAllComplete"] = "1";
            Assert.True(set.waitAllComplete());
            set.attributes["WaitAllComplete"] = "0";
            Assert.False(set.waitAllComplete());

            set.repeat = 0;
            set.reset();
            Assert.Equal(2, set.repeat);
        }

        [Fact]
        public void AnimationReadsItsPathsInOrderAndOnlyBezierPathsKeepControlPoints()
        {
            var animation = new eBook.Model.Object.Animation.Animation();
            animation.initialAnimationPaths(XElement.Parse(
                "<Animation><AnimationPath Type='Line' X='10' Y='20'/>" +
                "<AnimationPath Type='Beizer' X='30' Y='40'><ControlPoint X='1' Y='2'/><ControlPoint X='3' Y='4'/></AnimationPath></Animation>"));

            Assert.Equal(2, animation.AnimationPaths.Count);
            Assert.Null(animation.AnimationPaths[0].ControlPointList);
            Assert.Equal(20, animation.AnimationPaths[0].Y);
            Assert.Equal(new[] { 1.0, 3.0 }, animation.AnimationPaths[1].ControlPointList.Select(p => p.X));
            Assert.Equal(30, animation.AnimationPaths[1].X);
        }

        [Fact]
        public void ExamInfoReadsTheBookSettingsWithChildElementsBeforeAttributes()
        {
            var info = new ExamInfo(XElement.Parse(
                "<ExamInfo IsExam='1' GroupCount='2' TotalScore='0'><TotalScore>80</TotalScore><RandomQuizRange>3,,5</RandomQuizRange></ExamInfo>"));

            Assert.True(info.IsExam);
            Assert.Equal(2, info.GroupCount);
            Assert.Equal(80, info.TotalScore);
            // One-based quiz numbers are kept zero-based; an empty entry becomes -1.
            Assert.Equal(new List<int> { 2, -1, 4 }, info.RandomQuizRange);
            Assert.False(new ExamInfo(XElement.Parse("<ExamInfo IsExam='true'/>")).IsExam);
            Assert.Empty(new ExamInfo(XElement.Parse("<ExamInfo/>")).RandomQuizRange);
        }
    }
}
