// Stand-in for Silverlight's application object and its host (System.Windows): Application,
// the plug-in's SilverlightHost and Content, Deployment, Window, MessageBox and Clipboard. Nothing
// hosts the program here: a message box answers OK and keeps its text in Shown; the package's
// files (GetResourceStream) are read from the program's base directory. No clock runs: a started
// DispatcherTimer ticks only when the host calls DispatcherTimer.TickRunning() (the tree is laid
// out, then each running timer ticks once, as if its interval had passed, begun storyboards run to
// their end and a frame is rendered); the dispatcher runs a delegate at once. A layout pass (after
// Startup, the plug-in's first frame, and each time time passes) raises SizeChanged on each element
// whose size differs from the one it last reported. An exception a program's handler throws in an
// event the host delivers goes first to UnhandledException (Application.Deliver).
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        static Application _current;
        readonly ResourceDictionary _resources = new ResourceDictionary();
        readonly SilverlightHost _host = new SilverlightHost();
        readonly Window _mainWindow = new Window();

        /// <summary>A new plug-in: no storyboard or picture of an earlier one runs or reports, and nothing listens for its frames.</summary>
        public Application()
        {
            _current = this;
            System.Windows.Media.Animation.Storyboard.Reset();
            System.Windows.Media.CompositionTarget.Reset();
            System.Windows.Media.Imaging.BitmapImage.Reset();
        }

        public static Application Current
        {
            get { return _current; }
        }

        public SilverlightHost Host
        {
            get { return _host; }
        }

        UIElement _rootVisual;

        /// <summary>Setting it puts the element's tree on the page: Loaded is raised through it.</summary>
        public UIElement RootVisual
        {
            get { return _rootVisual; }
            set
            {
                _rootVisual = value;
                FrameworkElement root = value as FrameworkElement;
                if (root != null)
                    root.SetLoaded(true);
            }
        }

        public ResourceDictionary Resources
        {
            get { return _resources; }
        }

        public bool IsRunningOutOfBrowser
        {
            get { return false; }
        }

        public bool HasElevatedPermissions
        {
            get { return false; }
        }

        public Window MainWindow
        {
            get { return _mainWindow; }
        }

        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// What the Silverlight plug-in does when the page has loaded the application: raises
        /// Startup with the page's InitParams. No Silverlight API has it; it stands for the plug-in.
        /// </summary>
        public void RaiseStartup(IDictionary<string, string> initParams)
        {
            Deliver(() => { if (Startup != null) Startup(this, new StartupEventArgs(initParams)); });
            Deliver(LayOut);
        }

        /// <summary>A layout pass of the plug-in's tree (the root visual's and the open child
        /// windows'): each element whose size differs from the one it last reported raises SizeChanged.</summary>
        internal static void LayOut()
        {
            if (_current == null)
                return;
            LayOut(_current._rootVisual);
            foreach (ChildWindow window in ChildWindow.Opened.ToArray())
                LayOut(window);
        }

        /// <summary>The plug-in delivering an event to the program's handlers: an exception one
        /// throws goes to the application's UnhandledException, and once a handler sets Handled
        /// that delivery ends there; not handled (or no application), it goes on to the host.</summary>
        internal static void Deliver(Action raise)
        {
            try
            {
                raise();
            }
            catch (Exception ex)
            {
                ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs(ex, false);
                if (_current != null && _current.UnhandledException != null)
                    _current.UnhandledException(_current, e);
                if (!e.Handled)
                    throw;
            }
        }

        static void LayOut(DependencyObject reference)
        {
            FrameworkElement element = reference as FrameworkElement;
            if (element != null)
                element.ReportSize();
            foreach (DependencyObject child in new List<DependencyObject>(VisualTreeHelper.Children(reference)))
                LayOut(child);
        }

        /// <summary>
        /// Builds the component's elements from the XAML at the Uri (/Assembly;component/Path.xaml), which
        /// the markup compile packs into the assembly under its path, as Silverlight's loader does.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            int at = path.IndexOf(";component/", StringComparison.Ordinal);
            Assembly assembly = Assembly.Load(path.Substring(1, at - 1));
            using (Stream xaml = assembly.GetManifestResourceStream(path.Substring(at + ";component/".Length)))
            {
                if (xaml == null)
                    throw new XamlParseException("No XAML at " + path + ".");
                XamlLoader.Load(XElement.Load(xaml), component);
            }
        }

        /// <summary>A file of the application's package, read from the program's base directory; null when missing.</summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string path = uriResource.IsAbsoluteUri ? uriResource.LocalPath : uriResource.OriginalString;
            int component = path.IndexOf(";component/", StringComparison.Ordinal);
            if (component >= 0)
                path = path.Substring(component + ";component/".Length);
            path = Path.Combine(AppContext.BaseDirectory, path.TrimStart('/'));
            if (!File.Exists(path))
                return null;
            return new StreamResourceInfo(File.OpenRead(path), null);
        }
    }

    public sealed class StartupEventArgs : EventArgs
    {
        public StartupEventArgs(IDictionary<string, string> initParams)
        {
            InitParams = initParams;
        }

        public IDictionary<string, string> InitParams { get; private set; }
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }

    /// <summary>The plug-in that hosts the application in the web page.</summary>
    public class SilverlightHost
    {
        readonly Content _content = new Content();

        public Content Content
        {
            get { return _content; }
        }

        public SilverlightHost()
        {
            // The page's object tag names the package beside the page.
            Source = new Uri(Browser.HtmlPage.Document.DocumentUri, "ClientBin/eBook.xap");
        }

        /// <summary>The application package's address, beside the page (HtmlDocument.DocumentUri).</summary>
        public Uri Source { get; set; }
    }

    /// <summary>The plug-in's content area: its size and full-screen state.</summary>
    public class Content
    {
        bool _isFullScreen;

        public double ActualWidth { get; set; }

        public double ActualHeight { get; set; }

        public bool IsFullScreen
        {
            get { return _isFullScreen; }
            set
            {
                if (_isFullScreen == value)
                    return;
                _isFullScreen = value;
                if (FullScreenChanged != null)
                    FullScreenChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler FullScreenChanged;
        public event EventHandler Resized;

        /// <summary>
        /// What the plug-in does when the browser window resizes its area: the area takes the new
        /// size, then Resized is raised. No Silverlight API has it; it stands for the plug-in.
        /// </summary>
        public void ReportResize(double width, double height)
        {
            ActualWidth = width;
            ActualHeight = height;
            Application.Deliver(() => { if (Resized != null) Resized(this, EventArgs.Empty); });
        }
    }

    /// <summary>The out-of-browser window; nothing runs out of the browser here.</summary>
    public sealed class Window : DependencyObject
    {
        public event EventHandler<ClosingEventArgs> Closing;
    }

    public sealed class ClosingEventArgs : CancelEventArgs
    {
    }

    public class Deployment : DependencyObject
    {
        static readonly Deployment _current = new Deployment();

        public static Deployment Current
        {
            get { return _current; }
        }
    }

    public enum MessageBoxButton
    {
        OK = 0,
        OKCancel = 1
    }

    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7
    }

    public static class MessageBox
    {
        /// <summary>Each message shown to the user, with its caption (empty when none).</summary>
        public static readonly List<KeyValuePair<string, string>> Shown = new List<KeyValuePair<string, string>>();

        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        /// <summary>Nobody answers here: the message is kept in Shown and answered OK.</summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Shown.Add(new KeyValuePair<string, string>(messageBoxText, caption));
            return MessageBoxResult.OK;
        }
    }

    /// <summary>The text last put on the clipboard is kept in Text.</summary>
    public static class Clipboard
    {
        public static string Text { get; private set; }

        public static void SetText(string text)
        {
            Text = text;
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream, string contentType)
        {
            Stream = stream;
            ContentType = contentType;
        }

        public Stream Stream { get; private set; }

        public string ContentType { get; private set; }
    }
}

namespace System.Windows.Threading
{
    /// <summary>There is one thread here: a delegate handed to the dispatcher runs at once.</summary>
    public class Dispatcher
    {
        static readonly Dispatcher _current = new Dispatcher();

        internal static Dispatcher Current
        {
            get { return _current; }
        }

        public void BeginInvoke(Action a)
        {
            a();
        }

        public void BeginInvoke(Delegate d, params object[] args)
        {
            d.DynamicInvoke(args);
        }
    }

    /// <summary>
    /// No clock runs here: Start and Stop only set IsEnabled and keep the running timers in Running.
    /// The host makes time pass with TickRunning (no Silverlight API has it; it stands for the clock).
    /// </summary>
    public class DispatcherTimer
    {
        /// <summary>The timers started and not stopped since, in the order they were started.</summary>
        public static readonly List<DispatcherTimer> Running = new List<DispatcherTimer>();

        public TimeSpan Interval { get; set; }

        public bool IsEnabled { get; private set; }

        public event EventHandler Tick;

        public void Start()
        {
            IsEnabled = true;
            if (!Running.Contains(this))
                Running.Add(this);
        }

        public void Stop()
        {
            IsEnabled = false;
            Running.Remove(this);
        }

        /// <summary>Time passes: the tree is laid out, as the frames before any interval ends lay
        /// it out (Application.LayOut); each timer running now ticks once, as its interval had
        /// elapsed; then each storyboard begun runs to its end, each picture given is reported
        /// opened or failed, and a frame is rendered (CompositionTarget.Rendering).</summary>
        public static void TickRunning()
        {
            Application.Deliver(Application.LayOut);
            foreach (DispatcherTimer timer in Running.ToArray())
                if (timer.IsEnabled && timer.Tick != null)
                    Application.Deliver(() => timer.Tick(timer, EventArgs.Empty));
            System.Windows.Media.Animation.Storyboard.RunBegun();
            System.Windows.Media.Imaging.BitmapImage.ReportGiven();
            System.Windows.Media.CompositionTarget.RaiseRendering();
        }
    }
}
