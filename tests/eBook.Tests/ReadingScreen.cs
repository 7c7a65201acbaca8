using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Browser;
using System.Windows.Threading;
using System.Xml.Linq;
using eBook.Control;
using eBook.Model;
using eBook.Model.Animation;
using eBook.Utility;

namespace eBook.Tests
{
    /// <summary>The program started as the plug-in starts it (as StartTests does: the test is the
    /// page, App is created and its Startup raised) on a local launch page, with a book of the
    /// test's own as Book/index.xml in the working folder; Dispose puts back what that changes.</summary>
    internal sealed class ReadingScreen : IDisposable
    {
        static readonly string[] PageFunctions = { "getQueryString", "BrowserTypeValue", "BrowserType" };

        readonly string _folder = Directory.GetCurrentDirectory();
        readonly string _bookFolder = Path.Combine(Path.GetTempPath(), "ebook-tests-" + Guid.NewGuid().ToString("N"));
        readonly Uri _page = HtmlPage.Document.DocumentUri;
        readonly Dictionary<string, Func<object[], object>> _functions = new Dictionary<string, Func<object[], object>>();
        readonly XDocument _book = PlayFunction.DocIndex, _index = Config.indexXDocument;
        readonly CalvaVo _screen = PlayFunction.CalvaVo;
        readonly IProject _presentation = CalvaVo.presentationProject, _practice = CalvaVo.practiceProject;
        readonly ToolBarV3 _toolBar = CalvaVo.ToolBar;
        readonly PlayControlBase _controller = PlayFunction.PlayController;
        readonly OperationMode _mode = PlayFunction.OpMode;
        readonly LaunchMode _launch = Config.SelectedLaunchMode;
        readonly string _turn = Config.SinglePageTurn, _version = Config.IndexXMLVersion;
        readonly ZoomAnimation _zoom = PlayFunction.ZoomAnimationController;
        readonly ShiftAnimation _shift = PlayFunction.ShiftAnimationController;

        public readonly CalvaVo Screen;

        /// <summary>The book given (else the test book) opened from the page given with its query
        /// string, e.g. SPlayer.html with ?lchm=ezo for the operating mode.</summary>
        public ReadingScreen(XDocument book = null, string page = "eBook-plus.html", string query = "")
        {
            foreach (string name in PageFunctions)
                if (HtmlPage.Window.Functions.ContainsKey(name))
                    _functions[name] = HtmlPage.Window.Functions[name];
            Directory.CreateDirectory(Path.Combine(_bookFolder, "Book"));
            File.Copy("GlobalSetting.xml", Path.Combine(_bookFolder, "GlobalSetting.xml"));
            (book ?? XDocument.Load("Book/index.xml")).Save(Path.Combine(_bookFolder, "Book", "index.xml"));
            Directory.SetCurrentDirectory(_bookFolder);

            // A new plug-in: nothing of an earlier start stays.
            CalvaVo.ReleaseAllStatic();
            DispatcherTimer.Running.Clear();
            PlayFunction.PlayController = null;
            PlayFunction.OpMode = OperationMode.Presentation;
            PlayFunction.playState = PlayState.None;
            PlayFunction.OperactionState = PlayFunction.OperactionStates.None;
            HtmlPage.Document.DocumentUri = new Uri("file:///C:/Books/Plain/" + page);
            HtmlPage.Window.Functions["getQueryString"] = a => query;
            HtmlPage.Window.Functions["BrowserTypeValue"] = a => "mozilla/5.0 (windows nt 10.0)";
            HtmlPage.Window.Functions["BrowserType"] = a => "CHROME";
            try
            {
                new App().RaiseStartup(new Dictionary<string, string> { { "ExtMode", "2" } });
            }
            catch
            {
                Dispose();
                throw;
            }
            Screen = PlayFunction.CalvaVo;
        }

        public DefaultProject Project
        {
            get { return (DefaultProject)Screen.CurrentProject; }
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
        }
    }
}
