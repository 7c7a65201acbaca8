// A plain stand-in for the web page that carries the Silverlight plug-in with the player, and for
// the plug-in itself. It does the host's part and no more: the page's address in the book's folder
// (file:///<folder>/<page>, the folder holding Book/index.xml as a web folder would; the plug-in's
// package is ClientBin/eBook.xap beside it, the book's pictures in ClientBin/Resource), the page's
// script functions App calls at the start (getQueryString, BrowserTypeValue, BrowserType), the
// plug-in area's size as a browser window gives it (1024x768), App created and its Startup raised
// with the page's InitParams (ExtMode=2). Then it reads the reader's actions from standard input,
// one a line: a toolbar button's name clicks it with the mouse as the plug-in reports a click (the
// left button down and up on the button's element); "tap X Y" presses and lets go the left button
// at (X, Y) on the page shown; "resize W H" gives the plug-in area a new size as the browser
// window does; "tick" lets time pass (each running timer ticks once); the end of the input ends
// it. After the start and after each action it prints what the reader would see and what the page
// got since: the page shown (its number and the count), the message boxes shown, the
// windows opened with their texts and the script calls the page received.
//
// Usage: PlugInPage <book folder> [launch page, default eBook-plus.html] [query string]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using eBook;
using eBook.Model;

namespace PlugInPage
{
    static class Program
    {
        static int messages, calls;
        static readonly HashSet<ContentControl> windows = new HashSet<ContentControl>();

        static int Main(string[] args)
        {
            if (args.Length == 0 || !File.Exists(Path.Combine(args[0], "Book", "index.xml")))
            {
                Console.Error.WriteLine("usage: PlugInPage <book folder, holding Book/index.xml> [launch page] [query string]");
                return 2;
            }
            string folder = Path.GetFullPath(args[0]);
            string page = args.Length > 1 ? args[1] : "eBook-plus.html";
            string query = args.Length > 2 ? args[2] : "";

            // The page, in the book's folder, which the player reads as the folder it was served from.
            Directory.SetCurrentDirectory(folder);
            HtmlPage.Document.DocumentUri = new Uri(Path.Combine(folder, page));
            HtmlPage.Window.Functions["getQueryString"] = a => query;
            HtmlPage.Window.Functions["BrowserTypeValue"] = a => "mozilla/5.0 (windows nt 10.0)";
            HtmlPage.Window.Functions["BrowserType"] = a => "CHROME";

            // The plug-in: its area on the page, the application created and started.
            App app = new App();
            app.Host.Content.ActualWidth = 1024;
            app.Host.Content.ActualHeight = 768;
            app.RaiseStartup(new Dictionary<string, string> { { "ExtMode", "2" } });
            Print("start");

            string action;
            while ((action = Console.ReadLine()) != null)
            {
                action = action.Trim();
                if (action.Length == 0)
                    continue;
                string[] words = action.Split(' ');
                if (action == "tick")
                    DispatcherTimer.TickRunning();
                else if (words[0] == "resize" && words.Length == 3)
                    app.Host.Content.ReportResize(double.Parse(words[1]), double.Parse(words[2]));
                else if (words[0] == "tap" && words.Length == 3 && PageShown().StartsWith("page"))
                {
                    UIElement board = (UIElement)PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.CurrentProjectSliceIndex].Motherboard;
                    Point at = new Point(double.Parse(words[1]), double.Parse(words[2]));
                    board.ReportMouseLeftButtonDown(new MouseButtonEventArgs(at));
                    board.ReportMouseLeftButtonUp(new MouseButtonEventArgs(at));
                }
                else
                {
                    eBook.Buttons.ButtonBase button = PlayFunction.toolBarSetting == null ? null
                        : PlayFunction.toolBarSetting.Buttons.FirstOrDefault(b => b.state == action);
                    if (button == null)
                    {
                        Console.WriteLine(action + ": no such button on the toolbar");
                        continue;
                    }
                    button.Button.ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point()));
                    button.Button.ReportMouseLeftButtonUp(new MouseButtonEventArgs(new Point()));
                }
                Print(action);
            }
            return 0;
        }

        static void Print(string after)
        {
            Console.WriteLine(after + ": " + PageShown());
            foreach (KeyValuePair<string, string> message in MessageBox.Shown.Skip(messages))
                Console.WriteLine("  message: " + message.Key + (message.Value == "" ? "" : " (" + message.Value + ")"));
            messages = MessageBox.Shown.Count;
            foreach (FloatableWindow window in FloatableWindow.Opened)
                if (windows.Add(window))
                    Console.WriteLine("  window: " + window.GetType().Name + (window.Title == null ? "" : " (" + window.Title + ")") + Texts(window));
            foreach (ChildWindow window in ChildWindow.Opened)
                if (windows.Add(window))
                    Console.WriteLine("  window: " + window.GetType().Name + (window.Title == null ? "" : " (" + window.Title + ")") + Texts(window));
            foreach (KeyValuePair<string, object[]> call in HtmlPage.Window.Invocations.Skip(calls))
                Console.WriteLine("  script: " + call.Key + "(" + string.Join(", ", call.Value.Select((v, i) => Read(call.Key, i, v))) + ")");
            calls = HtmlPage.Window.Invocations.Count;
        }

        /// <summary>The texts shown in an element's tree, each after a colon, on one line.</summary>
        static string Texts(DependencyObject element)
        {
            TextBlock text = element as TextBlock;
            string own = text != null && !string.IsNullOrEmpty(text.Text) ? ": " + text.Text.Replace("\r", "").Replace("\n", " ").Trim() : "";
            for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(element); i++)
                own += Texts(System.Windows.Media.VisualTreeHelper.GetChild(element, i));
            return own;
        }

        /// <summary>An argument as the page reads it, on one line. CommandToWPF's data is a data
        /// contract in Base64 (Utilities.Serialize): the page reads the values in it.</summary>
        static string Read(string function, int index, object value)
        {
            string text = value == null ? "null" : value.ToString();
            if (function == "CommandToWPF" && index == 1 && text != "")
            {
                XElement data = XElement.Load(new MemoryStream(Convert.FromBase64String(text)));
                text = "[" + string.Join(", ", data.DescendantsAndSelf().Where(e => !e.HasElements).Select(e => e.Value)) + "]";
            }
            return text.Replace("\r", "").Replace("\n", " ");
        }

        /// <summary>The reading screen's page, if it is on the screen with all it is in visible.</summary>
        static string PageShown()
        {
            UIElement root = Application.Current.RootVisual;
            CalvaVo screen = PlayFunction.CalvaVo;
            if (root == null || screen == null || screen.CurrentProject == null)
                return "no screen";
            int index = screen.CurrentProjectSliceIndex, count = screen.CurrentProject.ProcedureList.ProcedureSlice.Count;
            FrameworkElement on = screen.CurrentProject.ProcedureList.ProcedureSlice[index].Motherboard as FrameworkElement;
            while (on != null && on.Visibility == Visibility.Visible && on != root)
                on = on.Parent as FrameworkElement;
            return on == root && on.Visibility == Visibility.Visible ? "page " + (index + 1) + " of " + count : "no page shown";
        }
    }
}
