// Stand-in for Silverlight's System.Windows.Browser (the bridge to the hosting web page). Nothing
// hosts the program here: a call into the page's script is kept in Invocations, and answers null.
using System.Collections.Generic;

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        static HtmlWindow _window = new HtmlWindow();

        public static HtmlWindow Window
        {
            get { return _window; }
        }
    }

    public class ScriptObject
    {
        /// <summary>Each script call handed to the host: the function's name and its arguments.</summary>
        public readonly List<KeyValuePair<string, object[]>> Invocations = new List<KeyValuePair<string, object[]>>();

        public virtual object Invoke(string name, params object[] args)
        {
            Invocations.Add(new KeyValuePair<string, object[]>(name, args));
            return null;
        }
    }

    public class HtmlObject : ScriptObject
    {
    }

    public class HtmlWindow : HtmlObject
    {
    }
}
