using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using eBook.Buttons;
using eBook.Control;
using eBook.Model;
using eBook.Model.Animation;
using eBook.Utility;

namespace eBook.Tests
{
    /// <summary>The program started as the plug-in starts it: the test is the web page (its
    /// address, query string and script functions), App is created and its Startup raised; on a
    /// local launch page App reads the book Book/index.xml from the working folder, here a folder
    /// holding the test's book. Dispose puts back what the start changes.</summary>
    internal sealed class ReadingScreen : IDisposable
    {
        static readonly string[] PageFunctions = { "getQueryString", "BrowserTypeValue", "BrowserType", "CommandToWPF", "RequestBookmarkXMLContent" };
        static readonly FieldInfo[] Options = typeof(Config).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral).ToArray();

        readonly string _folder = Directory.GetCurrentDirectory();
        readonly string _bookFolder = Path.Combine(Path.GetTempPath(), "ebook-tests-" + Guid.NewGuid().ToString("N"));
        readonly Uri _page = HtmlPage.Document.DocumentUri;
        readonly Dictionary<string, Func<object[], object>> _functions = new Dictionary<string, Func<object[], object>>();
        readonly XDocument _settings = PlayFunction.DocConfig, _book = PlayFunction.DocIndex, _index = Config.indexXDocument;
        readonly CalvaVo _screen = PlayFunction.CalvaVo;
        readonly IProject _presentation = CalvaVo.presentationProject, _practice = CalvaVo.practiceProject;
        readonly ToolBarV3 _toolBar = CalvaVo.ToolBar;
        readonly PlayControlBase _controller = PlayFunction.PlayController;
        readonly OperationMode _mode = PlayFunction.OpMode;
        readonly LaunchMode _launch = Config.SelectedLaunchMode;
        readonly string _turn = Config.SinglePageTurn, _version = Config.IndexXMLVersion;
        readonly ZoomAnimation _zoom = PlayFunction.ZoomAnimationController;
        readonly ShiftAnimation _shift = PlayFunction.ShiftAnimationController;
        readonly ExamInfo _exam = BookInfoList.BookInfo.ExamInfo;
        readonly object[] _options;

        public readonly App App;
        public readonly CalvaVo Screen;

        /// <summary>The book given (else the test book) opened from the page given with its query
        /// string, e.g. SPlayer.html with ?lchm=ezo for the operating mode; with the reader's
        /// settings given (else those shipped with the player), and the application package served
        /// from the address given (else beside the page, in the book's folder).</summary>
        public ReadingScreen(XDocument book = null, XDocument settings = null, string page = "eBook-plus.html", string query = "", string package = null)
        {
            foreach (string name in PageFunctions)
                if (HtmlPage.Window.Functions.ContainsKey(name))
                    _functions[name] = HtmlPage.Window.Functions[name];
            Directory.CreateDirectory(Path.Combine(_bookFolder, "Book"));
            (book ?? XDocument.Load("Book/index.xml")).Save(Path.Combine(_bookFolder, "Book", "index.xml"));
            Directory.SetCurrentDirectory(_bookFolder);
            if (settings != null)
            {
                // A new plug-in's Config reads them on its first use; Dispose puts Config back whole.
                _options = Options.Select(f => f.GetValue(null)).ToArray();
                PlayFunction.DocConfig = settings;
                typeof(Config).GetMethod("LoadDefaultValue", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }

            // A new plug-in: nothing of an earlier start stays.
            CalvaVo.ReleaseAllStatic();
            DispatcherTimer.Running.Clear();
            FloatableWindow.Opened.Clear();
            ChildWindow.Opened.Clear();
            PlayFunction.PlayController = null;
            PlayFunction.toolBarSetting = null;
            PlayFunction.OnBookSheetIndexChanged = PlayFunction.OnBookPagesTurnStart = PlayFunction.OnBookPagesTurnEnd = PlayFunction.OnBookDropNoPageTurn = null;
            PlayFunction.OnBookSave = PlayFunction.OnBookSaveFinish = PlayFunction.JumpPage = PlayFunction.ChangeScale = null;
            PlayFunction.OpMode = OperationMode.Presentation;
            PlayFunction.playState = PlayState.None;
            PlayFunction.OperactionState = PlayFunction.OperactionStates.None;
            PlayFunction.DrawingType = DrawingType.None;
            PlayFunction.objectInsertType = ObjectInsertType.None;
            BookUtility.ExamFinishObject = null;
            BookInfoList.BookInfo.ExamInfo = null;
            HtmlPage.Document.DocumentUri = new Uri(Path.Combine(_bookFolder, page));
            HtmlPage.Window.Functions["getQueryString"] = a => query;
            HtmlPage.Window.Functions["BrowserTypeValue"] = a => "mozilla/5.0 (windows nt 10.0)";
            HtmlPage.Window.Functions["BrowserType"] = a => "CHROME";
            try
            {
                App = new App();
                // The plug-in's area on the page.
                App.Host.Content.ActualWidth = 1024;
                App.Host.Content.ActualHeight = 1000;
                Uri local = App.Host.Source;
                if (package != null)
                    App.Host.Source = new Uri(package);
                App.RaiseStartup(new Dictionary<string, string> { { "ExtMode", "2" } });
                App.Host.Source = local;
            }
            catch
            {
                Dispose();
                throw;
            }
            Screen = PlayFunction.CalvaVo;
        }

        /// <summary>The test book with a page for each identifier, each like its first page.</summary>
        public static XDocument Book(params string[] pages)
        {
            XDocument book = XDocument.Load("Book/index.xml");
            XElement list = book.Root.Element("Project").Element("ProcedureSliceList");
            XElement first = list.Elements("ProcedureSlice").First();
            list.RemoveNodes();
            foreach (string identifier in pages)
            {
                XElement slice = new XElement(first);
                slice.SetAttributeValue("SliceIdentifier", identifier);
                list.Add(slice);
            }
            return book;
        }

        /// <summary>A book of even pages opened with the reader's toolbar holding these buttons and
        /// the red pen the screen keeps for the pen.</summary>
        public static ReadingScreen OpenBook(int pages, params string[] buttons)
        {
            return OpenBook(null, pages, buttons);
        }

        /// <summary>An exam book: its first page holds the area that finishes the exam, with its
        /// test time ("minutes:seconds").</summary>
        public static ReadingScreen OpenBook(string finishTestTime, int pages, params string[] buttons)
        {
            XDocument book = Book(Enumerable.Range(0, pages).Select(i => "p" + i).ToArray());
            if (finishTestTime != null)
            {
                book.Descendants("WhiteboardObjectList").First().Add(new XElement("WhiteboardObject",
                    new XAttribute("FormatterType", "Dorsatro.AddIns.Whiteboard.ExamFinishRectangleObjectFormatter"), new XAttribute("Identifier", "finish"),
                    new XAttribute("BoundaryPoint.Bounds.Location.X", "10"), new XAttribute("BoundaryPoint.Bounds.Location.Y", "10"),
                    new XAttribute("BoundaryPoint.Bounds.Size.Width", "50"), new XAttribute("BoundaryPoint.Bounds.Size.Height", "50"),
                    new XAttribute("InitialTargetSize.Width", "800"), new XAttribute("InitialTargetSize.Height", "600"), new XAttribute("TestTime", finishTestTime)));
                book.Root.Element("Project").Add(new XElement("BookInfoList", new XElement("ExamInfo", new XAttribute("Identifier", "e1"), new XAttribute("IsExam", "1"))));
            }
            return new ReadingScreen(book, Settings(buttons));
        }

        /// <summary>The reader's settings: no option set (the Setting element) and the toolbar
        /// holding these buttons and the red pen the screen keeps for the pen.</summary>
        public static XDocument Settings(params string[] buttons)
        {
            XElement toolbar = new XElement("Toolbar", new XAttribute("Name", Config.ToolbarLayout),
                new XAttribute("Top", "False"), new XAttribute("Bottom", "True"), new XAttribute("Left", "False"), new XAttribute("Right", "False"),
                new XAttribute("ToolBox", "False"), new XAttribute("ButtonAnimation", "0"), new XAttribute("ButtonMoveable", "False"), new XAttribute("AutoHide", "Show"));
            foreach (string name in buttons.Concat(new[] { "RedBrush" }))
                toolbar.Add(new XElement("Button", new XAttribute("Name", name), new XAttribute("Row", "0"),
                    new XAttribute("Col", toolbar.Elements().Count()), new XAttribute("Group", "1"), new XAttribute("ImageFilename", "")));
            return new XDocument(new XElement("GlobalSetting", new XElement("Setting"), toolbar));
        }

        public DefaultProject Project
        {
            get { return (DefaultProject)Screen.CurrentProject; }
        }

        /// <summary>A toolbar button clicked as the reader clicks it.</summary>
        public static void Press(ButtonBase button)
        {
            button.MouseClick_Click(button.Button, new MouseButtonEventArgs());
        }

        /// <summary>The toolbar's button of that state clicked.</summary>
        public void Click(string state)
        {
            Press(PlayFunction.toolBarSetting.Buttons.Single(b => b.state == state));
        }

        /// <summary>The four-letter code and data of each PageAction command the host was handed
        /// since `before`.</summary>
        public static List<string[]> PageActionsSince(int before)
        {
            return HtmlPage.Window.Invocations.Skip(before)
                .Where(c => c.Key == "CommandToWPF" && (string)c.Value[0] == "PageAction")
                .Select(c => (string[])Utilities.Deserialize((string)c.Value[1], typeof(string[])))
                .ToList();
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(_folder);
            Directory.Delete(_bookFolder, true);
            HtmlPage.Document.DocumentUri = _page;
            foreach (string name in PageFunctions)
            {
                HtmlPage.Window.Functions.Remove(name);
                if (_functions.ContainsKey(name))
                    HtmlPage.Window.Functions[name] = _functions[name];
            }
            TouchHelper.EnableInput(false);
            DispatcherTimer.Running.Clear();
            FloatableWindow.Opened.Clear();
            ChildWindow.Opened.Clear();
            PlayFunction.DocConfig = _settings;
            PlayFunction.DocIndex = _book;
            Config.indexXDocument = _index;
            PlayFunction.CalvaVo = _screen;
            CalvaVo.presentationProject = _presentation;
            CalvaVo.practiceProject = _practice;
            CalvaVo.ToolBar = _toolBar;
            PlayFunction.PlayController = _controller;
            PlayFunction.OpMode = _mode;
            Config.SelectedLaunchMode = _launch;
            Config.SinglePageTurn = _turn;
            Config.IndexXMLVersion = _version;
            PlayFunction.ZoomAnimationController = _zoom;
            PlayFunction.ShiftAnimationController = _shift;
            PlayFunction.playState = PlayState.None;
            PlayFunction.OperactionState = PlayFunction.OperactionStates.None;
            PlayFunction.DrawingType = DrawingType.None;
            BookUtility.ExamFinishObject = null;
            BookInfoList.BookInfo.ExamInfo = _exam;
            for (int i = 0; _options != null && i < Options.Length; i++)
                Options[i].SetValue(null, _options[i]);
        }
    }
}
