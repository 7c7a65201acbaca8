using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using eBook.Control;
using eBook.Model;
using eBook.Utility;
using eBook.WebService;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace eBook.Tests
{
    // The web-service jobs as the program makes them, against a service on this machine that the
    // program's settings point at, and the outside libraries' replacements under the jobs that
    // rest on them.
    public class LibrariesTests : IDisposable
    {
        readonly Action _restore;

        public LibrariesTests()
        {
            string host = Config.externalHostURL, login = Config.LoginID, password = Config.Password, book = Config.currentBookName;
            string readRecords = Config.ReadRecWebserviceURL, records = Config.WebserviceURL;
            string notes = Config.NoteListSourceService, accounts = Config.AccountCheckingService;
            var noteType = Config.NoteType;
            var external = GlobalSetting.ExternalInformation;
            CalvaVo screen = PlayFunction.CalvaVo;
            PlayControlBase controller = PlayFunction.PlayController;
            _restore = () =>
            {
                Config.externalHostURL = host; Config.LoginID = login; Config.Password = password; Config.currentBookName = book;
                Config.ReadRecWebserviceURL = readRecords; Config.WebserviceURL = records;
                Config.NoteListSourceService = notes; Config.AccountCheckingService = accounts; Config.NoteType = noteType;
                PlayFunction.PracticingUserID = null; PlayFunction.PracticingUserPw = null; PlayFunction.MaterialID = null;
                System.Windows.Controls.FloatableWindow.Opened.Clear();
                GlobalSetting.ExternalInformation = external;
                PlayFunction.CalvaVo = screen;
                PlayFunction.PlayController = controller;
                foreach (string name in new[] { "Log", "ReadRecSended", "exitOK", "Windowclose" })
                    HtmlPage.Window.Functions.Remove(name);
            };
        }

        public void Dispose()
        {
            _restore();
        }

        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Tempuri = "http://tempuri.org/";

        /// <summary>A service on 127.0.0.1 at a free port: answers every call with the reply given
        /// (a SOAP body element, or a fault status) and keeps what each call sent.</summary>
        sealed class LocalService : IDisposable
        {
            readonly HttpListener _listener = new HttpListener();
            readonly List<KeyValuePair<string, XElement>> _calls = new List<KeyValuePair<string, XElement>>();

            public LocalService(XElement replyBody)
                : this(new[] { (200, replyBody) })
            {
            }

            /// <summary>Call n gets reply n (the last one for every later call).</summary>
            public LocalService((int Status, XElement Body)[] replies)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                _listener.Prefixes.Add(Url);
                _listener.Start();
                Task.Run(async () =>
                {
                    while (true)
                    {
                        HttpListenerContext context;
                        try { context = await _listener.GetContextAsync(); }
                        catch (Exception) { return; }
                        XElement body = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().Single();
                        var (status, replyBody) = replies[Math.Min(Count, replies.Length - 1)];
                        lock (_calls)
                            _calls.Add(new KeyValuePair<string, XElement>(context.Request.Url.AbsolutePath, body));
                        byte[] reply = Encoding.UTF8.GetBytes(new XElement(Soap + "Envelope", new XElement(Soap + "Body", replyBody)).ToString());
                        context.Response.StatusCode = status;
                        context.Response.ContentType = "text/xml; charset=utf-8";
                        context.Response.OutputStream.Write(reply, 0, reply.Length);
                        context.Response.Close();
                    }
                });
            }

            /// <summary>The service's root, ending with '/'.</summary>
            public string Url { get; private set; }

            public KeyValuePair<string, XElement> Call(int index)
            {
                lock (_calls)
                    return _calls[index];
            }

            public int Count
            {
                get { lock (_calls) return _calls.Count; }
            }

            public void Dispose()
            {
                _listener.Close();
            }
        }

        static XElement Reply(string operation, object result)
        {
            return new XElement(Tempuri + (operation + "Response"), new XElement(Tempuri + (operation + "Result"), result));
        }

        static void Wait(Task done)
        {
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "the service call did not complete");
        }

        /// <summary>Completes when the page's script function of that name is called.</summary>
        static Task PageFunctionCalled(string name)
        {
            var called = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            HtmlPage.Window.Functions[name] = a => { called.TrySetResult(true); return null; };
            return called.Task;
        }

        static Task Completed(WebService.WebService service)
        {
            var completed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            service.ServiceDidComplete += (s, e) => completed.TrySetResult(true);
            return completed.Task;
        }

        /// <summary>The plug-in's UI thread, where a service client raises its Completed event: the
        /// first completion posted to it runs on the test's thread when RunPosted is called.</summary>
        sealed class UiThread : SynchronizationContext
        {
            readonly TaskCompletionSource<Action> _posted = new TaskCompletionSource<Action>();

            public override void Post(SendOrPostCallback d, object state)
            {
                _posted.TrySetResult(() => d(state));
            }

            public void RunPosted()
            {
                LibrariesTests.Wait(_posted.Task);
                _posted.Task.Result();
            }
        }

        /// <summary>A captured page as the screens hold it: red on the left half, blue on the right.</summary>
        static System.Windows.Controls.Image CapturedPage()
        {
            var bitmap = new WriteableBitmap(40, 30);
            for (int i = 0; i < bitmap.Pixels.Length; i++)
                bitmap.Pixels[i] = i % 40 < 20 ? unchecked((int)0xFFDC0000) : unchecked((int)0xFF0000DC);
            return new System.Windows.Controls.Image { Source = bitmap };
        }

        static void LoginToClass(string url)
        {
            Config.externalHostURL = url;
            Config.LoginID = "t01";
            Config.Password = "pw";
            Config.currentBookName = "Math";
            GlobalSetting.ExternalInformation = new Dictionary<string, object> { { "ClassID", "C7" } };
        }

        // The teacher's question picture goes to the class's QA service as the page's JPEG with
        // the login, book and class; the service's answer is the call's result.
        [Fact]
        public void ATeachersQuestionPictureReachesTheQAServiceAsJpegOfThePage()
        {
            using (var service = new LocalService(Reply("UploadTeacherQuestion", "12")))
            {
                LoginToClass(service.Url);
                GlobalSetting.CurrentQuizType = Enums.QuizType.SingleChoice;
                var qa = new QAService();
                Task done = Completed(qa.Service);

                qa.UploadTeacherQuestion(CapturedPage(), 5);

                Wait(done);
                Assert.Equal("12", qa.Service.ResultString);
                var call = service.Call(0);
                Assert.Equal("/webservice/QAService.asmx", call.Key);
                Assert.Equal(Tempuri + "UploadTeacherQuestion", call.Value.Name);
                Assert.Equal(new[] { "UID", "PWD", "FileName", "ClassID", "QuestionID", "QATypeID", "Pic" },
                    call.Value.Elements().Select(e => e.Name.LocalName));
                Assert.Equal(new[] { "t01", "pw", "Math.zip", "C7", "5", "SingleChoice" },
                    call.Value.Elements().Take(6).Select(e => e.Value));
                using (var page = SixLabors.ImageSharp.Image.Load<Rgb24>(Convert.FromBase64String(call.Value.Element(Tempuri + "Pic").Value)))
                {
                    Assert.Equal(new[] { 40, 30 }, new[] { page.Width, page.Height });
                    Assert.InRange(page[5, 15].R, 200, 240);
                    Assert.InRange(page[5, 15].B, 0, 30);
                    Assert.InRange(page[35, 15].B, 200, 240);
                    Assert.InRange(page[35, 15].R, 0, 30);
                }
            }
        }

        // The instant question: the teacher's exam button, then its instant question and upload
        // buttons, open the choice of answer type over the page; the type picked goes to the QA
        // service with the page's picture.
        [Fact]
        public void TheInstantQuestionGoesOutWithTheTypeTheTeacherChose()
        {
            using (var service = new LocalService(Reply("UploadTeacherQuestion", "0")))
            using (ReadingScreen reading = ReadingScreen.OpenBook(2, "CreateExam"))
            {
                LoginToClass(service.Url);
                reading.Click("CreateExam");
                ReadingScreen.Press(Buttons.ButtonController.Controller.Buttons["InstantExam"]);
                ReadingScreen.Press(Buttons.ButtonController.Controller.Buttons["UploadExam"]);
                var selector = ViewUtility.DefaultCanvas.Children.OfType<QuizTypeSelector>().Single();

                ((UIElement)selector.FindName("gridShortAnswer")).ReportMouseLeftButtonDown(new System.Windows.Input.MouseButtonEventArgs());

                Assert.True(SpinWait.SpinUntil(() => service.Count > 0, TimeSpan.FromSeconds(30)), "no question reached the service");
                Assert.Equal("ShortAnswer", service.Call(0).Value.Element(Tempuri + "QATypeID").Value);
                Assert.Equal(Visibility.Collapsed, selector.Visibility);
            }
        }

        // The single-class cloud takes its question as one JSON text; the picture is the page's
        // PNG, pixel for pixel, and the quiz type its number.
        [Fact]
        public void TheSingleClassCloudGetsTheQuestionAsJsonWithThePageAsPng()
        {
            using (var service = new LocalService(Reply("UploadQuestionPicQAType", "ok")))
            {
                LoginToClass(service.Url);
                GlobalSetting.CurrentQuizType = Enums.QuizType.OX;
                var cloud = new TeachingCloud_single();
                Task done = Completed(cloud.Service);

                cloud.UploadQuestionPicQAType(CapturedPage());

                Wait(done);
                var call = service.Call(0);
                Assert.Equal("/webservice/TeachingCloud_single.asmx", call.Key);
                var json = System.Text.Json.JsonDocument.Parse(call.Value.Element(Tempuri + "json").Value).RootElement;
                Assert.Equal("C7", json.GetProperty("ClassNumber").GetString());
                Assert.Equal("1", json.GetProperty("ExamType").GetString());
                using (var page = SixLabors.ImageSharp.Image.Load<Rgba32>(Convert.FromBase64String(json.GetProperty("ExamImage").GetString())))
                {
                    Assert.Equal(new Rgba32(0xDC, 0, 0, 0xFF), page[19, 29]);
                    Assert.Equal(new Rgba32(0, 0, 0xDC, 0xFF), page[20, 0]);
                }
            }
        }

        // A call the service refuses still completes: its fault is logged to the page and the
        // last answer stays.
        [Fact]
        public void ARefusedCallCompletesLogsTheFaultAndKeepsTheLastAnswer()
        {
            PlayFunction.CalvaVo = (CalvaVo)RuntimeHelpers.GetUninitializedObject(typeof(CalvaVo));
            var logged = new List<string>();
            HtmlPage.Window.Functions["Log"] = a => { lock (logged) logged.Add((string)a[0]); return null; };
            using (var service = new LocalService(new[] { (200, Reply("GetCurrentExamID", "31")),
                (500, new XElement(Soap + "Fault", new XElement("faultstring", "no exam"))) }))
            {
                LoginToClass(service.Url);
                var qa = new QAService();
                Task answered = Completed(qa.Service);
                qa.GetCurrentExamID();
                Wait(answered);
                Task refused = Completed(qa.Service);

                qa.GetCurrentExamID();

                Wait(refused);
                Assert.Equal("31", qa.Service.ResultString);
            }
            lock (logged)
                Assert.Contains(logged, m => m.StartsWith("Invoke Webservice occur error:") && m.Contains("no exam"));
        }

        // With no class chosen the discussion picture is not sent: the reader is told to choose one.
        [Fact]
        public void WithoutAClassTheDiscussionPictureIsNotSent()
        {
            LoginToClass("");
            GlobalSetting.ExternalInformation["ClassID"] = "-1";
            var discussion = new GroupDiscussionService();
            bool completed = false;
            discussion.Service.ServiceDidComplete += (s, e) => completed = true;
            int shown = MessageBox.Shown.Count;

            discussion.TeacherUploadDiscussionPic(CapturedPage());

            Assert.False(completed);
            Assert.Contains("班級代碼錯誤", MessageBox.Shown.Skip(shown).Single().Key);
        }

        // The reading time goes to the reading-record service with the reader's login and the
        // session's password hash; the page is told when it has been recorded, and at once when
        // no record service is set.
        [Fact]
        public void TheReadingRecordIsSentAndThePageToldWhenItIsRecorded()
        {
            CalvaVo screen = (CalvaVo)RuntimeHelpers.GetUninitializedObject(typeof(CalvaVo));
            PlayFunction.PracticingUserID = "s01";
            PlayFunction.PracticingUserPwMD5 = "9f1c";
            PlayFunction.MaterialID = "M3";
            using (var service = new LocalService(Reply("InsertReadtime", "true")))
            {
                Config.ReadRecWebserviceURL = service.Url + "webservice/ReadRecord.asmx";
                Task recorded = PageFunctionCalled("ReadRecSended");

                screen.SendReadingRecord();

                Wait(recorded);
                var call = service.Call(0);
                Assert.Equal("/webservice/ReadRecord.asmx", call.Key);
                XElement record = call.Value.Elements().Single().Element("Record");
                Assert.Equal("s01", (string)record.Element("UserData").Element("LoginID"));
                Assert.Equal("9f1c", (string)record.Element("UserData").Element("PassWord"));
                Assert.Equal("M3", (string)record.Element("Books").Element("Book").Attribute("MaterialID"));
            }
            Config.ReadRecWebserviceURL = null;
            Task told = PageFunctionCalled("ReadRecSended");
            screen.SendReadingRecord();
            Assert.True(told.IsCompleted);
        }

        // The upload-note button: the reader logs in and names the note in the login window, and
        // the notes of every page go to the note-upload service as XML with the login, the
        // password's MD5 and the name; the reader is told once the service has taken them.
        [Fact]
        public void TheUploadNoteButtonSendsTheNamedNotesOnceTheReaderLogsIn()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(2, "UploadNote");
            PlayFunction.MaterialID = "M3";
            string upload = Config.NoteUploadWebserviceURL;
            using (var service = new LocalService(Reply("SaveNoteForSilverlight", "true")))
            {
                Config.NoteUploadWebserviceURL = service.Url + "webservice/NoteUpload.asmx";
                try
                {
                    reading.Click("UploadNote");
                    var login = System.Windows.Controls.FloatableWindow.Opened.OfType<LoginWindowsForUploadNote>().Single();
                    login.strLoginNumber = "s01";
                    login.strLoginPw = "pw1";
                    ((System.Windows.Controls.TextBox)login.FindName("tbNoteName")).Text = "Lesson 3";
                    int shown = MessageBox.Shown.Count;

                    OnUiThread(() => ControlTests.Press(login, "btnCheck"));

                    Assert.Equal("上傳成功", MessageBox.Shown.Skip(shown).Single().Key);
                    Assert.False(login.IsOpen);
                    var call = service.Call(0);
                    Assert.Equal(Tempuri + "SaveNoteForSilverlight", call.Value.Name);
                    XElement note = call.Value.Descendants("Note").Single();
                    Assert.Equal(new[] { "s01", MD5Core.GetHashString("pw1") }, note.Element("UserData").Elements().Select(e => e.Value));
                    Assert.Equal("Lesson 3", (string)note.Element("Book").Element("FileName"));
                    Assert.Equal(new[] { "0", "1" }, note.Element("ProcedureSliceList").Elements().Select(e => (string)e.Attribute("page")));
                }
                finally
                {
                    Config.NoteUploadWebserviceURL = upload;
                }
            }
        }

        [Fact]
        public void ClosingTheBookUploadsTheOperationRecordBeforeExit()
        {
            var page = new MyScriptableManagedType();
            PlayFunction.PlayController = new PlayControlBase();
            PlayFunction.PracticingUserID = "s01";
            Config.SaftyTransfer = false;
            using (var service = new LocalService(Reply("InsertExamRecordXML", "true")))
            {
                Config.WebserviceURL = service.Url + "WebService/SimService.asmx";
                Task exited = PageFunctionCalled("exitOK");

                page.callbk();

                Wait(exited);
                var call = service.Call(0);
                Assert.Equal("/WebService/SimService.asmx", call.Key);
                Assert.Equal(Tempuri + "InsertExamRecordXML", call.Value.Name);
                Assert.NotNull(call.Value.Element(Tempuri + "doc").Element("AllRecord").Element("Record_B"));
            }
            Config.WebserviceURL = null;
            Task exitedAtOnce = PageFunctionCalled("exitOK");
            page.callbk();
            Assert.True(exitedAtOnce.IsCompleted);
        }

        /// <summary>Runs the action on the plug-in's UI thread, where the service call it starts
        /// completes, and then that completion.</summary>
        static void OnUiThread(Action action)
        {
            var ui = new UiThread();
            SynchronizationContext before = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(ui);
            try
            {
                action();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(before);
            }
            ui.RunPosted();
        }

        // The note-list button, for a reader logged in with a password: the book's notes are asked
        // of the note service with the account, the password's MD5 and the material, and listed in
        // the window by title (the part between the first two underscores); the meeting's note
        // service is asked the same way. Without a material the list is not asked for at all.
        [Fact]
        public void TheNoteListButtonListsTheNotesTheServiceHasForTheReader()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook(2, "LoadNotes");
            CalvaVo screen = reading.Screen;
            int shown = MessageBox.Shown.Count;
            reading.Click("LoadNotes");
            Assert.Equal("無法使用平台相關功能。", MessageBox.Shown.Skip(shown).Single().Key);

            PlayFunction.MaterialID = "M3";
            PlayFunction.PracticingUserID = "s01";
            PlayFunction.PracticingUserPw = "pw1";
            XElement list = new XElement("NoteList",
                new XElement("Note", new XAttribute("title", "s01_Fractions_1"), new XAttribute("path", "http://notes/1.xml"), new XAttribute("author", "s01")),
                new XElement("Note", new XAttribute("title", "Review"), new XAttribute("path", "http://notes/2.xml")));
            using (var service = new LocalService(new[] { (200, Reply("GetNoteList", list)), (200, Reply("GetEbookNotes", list)) }))
            {
                Config.NoteListSourceService = service.Url + "webservice/eBookNoteService.asmx";
                Config.NoteType = LoadNotesListWindow.noteListType.ebook;

                OnUiThread(() => reading.Click("LoadNotes"));

                Assert.Equal(Visibility.Visible, screen.NotesListWindow.Visibility);
                Assert.Equal(new[] { "Fractions", "Review" }, LoadNotesListWindow.NoteLists.Select(n => n.title));
                Assert.Equal(new[] { "s01", "<*>" }, LoadNotesListWindow.NoteLists.Select(n => n.author));
                var call = service.Call(0);
                Assert.Equal(Tempuri + "GetNoteList", call.Value.Name);
                XElement book = call.Value.Element(Tempuri + "doc").Element("Book");
                Assert.Equal(new[] { "s01", MD5Core.GetHashString("pw1"), "pc", "M3", "M3" }, book.Elements().Select(e => e.Value));

                Config.NoteType = LoadNotesListWindow.noteListType.meeting;
                var meeting = new LoadNotesListWindow();
                OnUiThread(meeting.StartNoteList);

                Assert.Equal(Tempuri + "GetEbookNotes", service.Call(1).Value.Name);
                Assert.Equal("可用的註記清單：", ((System.Windows.Controls.TextBlock)meeting.FindName("textBlock")).Text);
            }
        }

        // The account window with an account service: a refused account is told so and asked
        // again; an accepted one is kept and lets the reader on.
        [Fact]
        public void TheAccountServiceDecidesWhetherTheReaderPasses()
        {
            using (var service = new LocalService(new[] { (200, Reply("MobileLoginByString", "0")), (200, Reply("MobileLoginByString", "1")) }))
            {
                Config.AccountCheckingService = service.Url + "webservice/AccountService.asmx";
                if (Application.Current == null)
                    new Application();
                var window = new ChildWindowLoginAccount();
                int passed = 0;
                window.Pass += (s, e) => passed++;
                window.ShowDialog();
                window.strLoginNumber = "s01";
                window.strLoginPw = "wrong";
                int shown = MessageBox.Shown.Count;

                OnUiThread(() => ControlTests.Press(window, "btnCheck"));

                Assert.Equal("帳號或密碼錯誤，請再次輸入", MessageBox.Shown.Skip(shown).Single().Key);
                Assert.True(window.IsOpen);
                Assert.Equal(0, passed);
                XElement user = XElement.Parse(service.Call(0).Value.Elements().Single().Value);
                Assert.Equal(new[] { "s01", MD5Core.GetHashString("wrong") }, user.Elements().Select(e => e.Value));

                window.strLoginPw = "right";
                OnUiThread(() => ControlTests.Press(window, "btnCheck"));

                Assert.Equal(1, passed);
                Assert.False(window.IsOpen);
                Assert.Equal(new[] { "s01", "right" }, new[] { PlayFunction.PracticingUserID, PlayFunction.PracticingUserPw });
            }
        }

        // An exam finished with the record button: its result is shown, and once the reader
        // confirms, the record goes to the platform's service (ChildWindowLoginWindow) and the
        // reader is told it was taken; then the page is asked to close the book.
        [Fact]
        public void AFinishedExamIsUploadedOnceTheReaderConfirmsItsResult()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook("5:00", 2, "OperactionRecord");
            PlayFunction.PracticingUserID = "s01";
            Config.SaftyTransfer = false;
            using (var service = new LocalService(Reply("InsertExamRecordXML", "true")))
            {
                Config.WebserviceURL = service.Url + "WebService/SimService.asmx";
                // An exam book opens in the exam, recording.
                Assert.Equal(PlayFunction.OperactionStates.Operacting, PlayFunction.OperactionState);
                reading.Click("OperactionRecord");
                DialogBox result = System.Windows.Controls.FloatableWindow.Opened.OfType<DialogBox>().Single();
                Assert.Equal("上傳測驗記錄", result.Title);
                int shown = MessageBox.Shown.Count;
                Task closed = PageFunctionCalled("Windowclose");

                OnUiThread(() => ControlTests.Press(result, "OKButton"));

                Assert.True(closed.IsCompleted);
                Assert.Equal(PlayFunction.OperactionStates.Initial, PlayFunction.OperactionState);
                Assert.Equal(eBook.Resources.Localization.UploadRecordIsSuccessed, MessageBox.Shown.Skip(shown).Single().Key);
                var call = service.Call(0);
                Assert.Equal(Tempuri + "InsertExamRecordXML", call.Value.Name);
                XElement record = call.Value.Element(Tempuri + "doc").Element("AllRecord");
                Assert.Equal("s01", (string)record.Descendants("LoginID").First());
                Assert.Empty(System.Windows.Controls.FloatableWindow.Opened);
            }
        }

        // A group exam's record that the exam service refused is sent again on the next upload.
        [Fact]
        public void AGroupExamRecordTheServiceRefusedIsSentAgain()
        {
            using ReadingScreen reading = ReadingScreen.OpenBook("5:00", 2);
            BookInfoList.BookInfo.ExamInfo.GroupCount = 1;
            using (var service = new LocalService(new[] { (200, Reply("InsertEbookExam", "false")), (200, Reply("InsertEbookExam", "true")) }))
            {
                Config.ExamWebserviceURL = service.Url + "WebService/EbookExamService.asmx";
                var login = new ChildWindowLoginWindow();
                login.FinalizeOperactionRecord();

                OnUiThread(login.UploadRecordViaWebSrv);
                OnUiThread(login.UploadRecordViaWebSrv);

                Assert.Equal(2, service.Count);
                Assert.Equal(eBook.Resources.Localization.UploadRecordIsSuccessed, MessageBox.Shown.Last().Key);
            }
        }

        // At the start, the reading record is kept only when the session service beside the
        // application package gives the reader's password hash (App.CheckIfNeedLoginFirst, once
        // the password window lets the reader in); without one it is turned off.
        [Fact]
        public void TheSessionServiceBesideThePackageDecidesWhetherReadingIsRecorded()
        {
            var sent = new List<string>();
            HtmlPage.Window.Functions["NeedToSendReadRec"] = a => { lock (sent) sent.Add((string)a[0]); return null; };
            try
            {
                using (var service = new LocalService(new[] { (200, Reply("GetPwd", "9f1c")), (200, Reply("GetPwd", "")) }))
                {
                    string query = "?recURL=" + Convert.ToBase64String(Encoding.UTF8.GetBytes(service.Url + "webservice/ReadRecord.asmx"));

                    ReadingScreen reading = null;
                    OnUiThread(() => reading = new ReadingScreen(query: query, package: service.Url + "ClientBin/eBook.xap"));
                    reading.Dispose();

                    Assert.Equal(1, service.Count);
                    // Told first when the record's address is read, then again once the session answers.
                    Assert.Equal(new[] { "1", "1" }, sent);
                    Assert.Equal("9f1c", PlayFunction.PracticingUserPwMD5);
                    Assert.Equal(service.Url + "webservice/ReadRecord.asmx", Config.ReadRecWebserviceURL);
                    Assert.Equal("/webservice/SessionService.asmx", service.Call(0).Key);
                    Assert.Equal(Tempuri + "GetPwd", service.Call(0).Value.Name);

                    OnUiThread(() => reading = new ReadingScreen(query: query, package: service.Url + "ClientBin/eBook.xap"));
                    reading.Dispose();

                    Assert.Equal(new[] { "1", "1", "1", "0" }, sent);
                    Assert.Equal("", Config.ReadRecWebserviceURL);
                    Assert.IsType<CalvaVo>(reading.Screen);
                }
            }
            finally
            {
                HtmlPage.Window.Functions.Remove("NeedToSendReadRec");
            }
        }

        // An animated GIF picked by the reader is made ready to place at its own size from its
        // decoded frames, and the book keeps the whole animation in what it saves, from which it
        // is read back at its place.
        [Fact]
        public void AnInsertedGifIsShownAtItsOwnSizeAndSavedWhole()
        {
            string path = Path.Combine(Path.GetTempPath(), "eBookTests-" + Guid.NewGuid() + ".gif");
            using (var animation = new Image<Rgba32>(16, 8, new Rgba32(255, 0, 0)))
            using (var second = new Image<Rgba32>(16, 8, new Rgba32(0, 0, 255)))
            {
                animation.Frames.AddFrame(second.Frames.RootFrame);
                animation.SaveAsGif(path);
            }
            using ReadingScreen reading = new ReadingScreen();
            try
            {
                using (FileStream file = File.OpenRead(path))
                    PlayFunction.btnInsertGif(file);
            }
            finally
            {
                File.Delete(path);
            }

            var gif = Assert.IsType<AnimationPictureObjectV2>(PlayFunction.InsertedGifObjectV2);
            Assert.Equal(new System.Windows.Size(16, 8), gif.GifOriginalScaledSize);
            var shown = gif.Children.OfType<GifImageLib.GifImage>().Single();
            Assert.IsType<BitmapImage>(shown.BasedImage.Source);
            gif.OBJ_X = 30;
            gif.OBJ_Y = 20;
            XElement saved = gif.SaveObject();
            using (var frames = SixLabors.ImageSharp.Image.Load<Rgba32>(Convert.FromBase64String(saved.Value)))
                Assert.Equal(2, frames.Frames.Count);

            // Read back as the page loads it with its drawing layer on: at its place, the GIF
            // at the object's corner.
            var again = new AnimationPictureObjectV2();
            again.LoadXML(saved);
            again.DrawObject();
            var read = again.Children.OfType<GifImageLib.GifImage>().Single();
            Assert.Equal(new System.Windows.Rect(30, 20, 160, 120), new System.Windows.Rect(System.Windows.Controls.Canvas.GetLeft(again) + System.Windows.Controls.Canvas.GetLeft(read), System.Windows.Controls.Canvas.GetTop(again) + System.Windows.Controls.Canvas.GetTop(read), read.Width, read.Height));
        }
    }
}
