// Stand-in for Silverlight's System.Windows.Browser (the bridge to the hosting web page). Nothing
// hosts the program here: the page is a plain object. Each script call, evaluation and navigation
// handed to it is kept in the window's Invocations; a script call answers what the page's function
// of that name (in Functions, set by whoever stands in for the page) returns, else null.
using System.Collections.Generic;
using System.Net;

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        static readonly HtmlWindow _window = new HtmlWindow();
        static readonly HtmlDocument _document = new HtmlDocument();
        static readonly HtmlElement _plugin = new HtmlElement();

        /// <summary>The objects handed to the page's script, by their script name.</summary>
        public static readonly Dictionary<string, object> ScriptableObjects = new Dictionary<string, object>();

        public static HtmlWindow Window
        {
            get { return _window; }
        }

        public static HtmlDocument Document
        {
            get { return _document; }
        }

        public static HtmlElement Plugin
        {
            get { return _plugin; }
        }

        public static void RegisterScriptableObject(string scriptKey, object instance)
        {
            ScriptableObjects[scriptKey] = instance;
        }
    }

    public class ScriptObject
    {
        readonly Dictionary<string, object> _properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Each script call handed to the host: the function's name and its arguments.</summary>
        public readonly List<KeyValuePair<string, object[]>> Invocations = new List<KeyValuePair<string, object[]>>();

        /// <summary>The page's script functions, by name, as the host defines them.</summary>
        public readonly Dictionary<string, Func<object[], object>> Functions = new Dictionary<string, Func<object[], object>>();

        /// <summary>The managed value this script object stands for, if any.</summary>
        public object ManagedObject { get; set; }

        public virtual object Invoke(string name, params object[] args)
        {
            Invocations.Add(new KeyValuePair<string, object[]>(name, args));
            Func<object[], object> function;
            return Functions.TryGetValue(name, out function) ? function(args) : null;
        }

        public virtual object GetProperty(string name)
        {
            object value;
            return _properties.TryGetValue(name, out value) ? value : null;
        }

        public virtual void SetProperty(string name, object value)
        {
            _properties[name] = value;
        }

        public T ConvertTo<T>()
        {
            return (T)ManagedObject;
        }
    }

    public class HtmlObject : ScriptObject
    {
    }

    public class HtmlElement : HtmlObject
    {
        public void Focus()
        {
        }
    }

    public sealed class HtmlDocument : HtmlObject
    {
        public HtmlDocument()
        {
            DocumentUri = new Uri("file:///index.html");
        }

        /// <summary>The page's address; the host sets it.</summary>
        public Uri DocumentUri { get; set; }
    }

    public sealed class HtmlWindow : HtmlObject
    {
        /// <summary>The window's location object carries the page's address as its href.</summary>
        public override object GetProperty(string name)
        {
            if (string.Equals(name, "location", StringComparison.OrdinalIgnoreCase))
            {
                ScriptObject location = new ScriptObject();
                location.SetProperty("href", HtmlPage.Document.DocumentUri.AbsoluteUri);
                return location;
            }
            return base.GetProperty(name);
        }

        public object Eval(string code)
        {
            Invocations.Add(new KeyValuePair<string, object[]>("eval", new object[] { code }));
            return null;
        }

        public HtmlWindow Navigate(Uri navigateToUri, string target, string targetFeatures)
        {
            Invocations.Add(new KeyValuePair<string, object[]>("navigate", new object[] { navigateToUri, target, targetFeatures }));
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event)]
    public sealed class ScriptableMemberAttribute : Attribute
    {
    }

    public static class HttpUtility
    {
        public static string UrlDecode(string url)
        {
            return WebUtility.UrlDecode(url);
        }

        public static string HtmlEncode(string html)
        {
            return WebUtility.HtmlEncode(html);
        }
    }
}
