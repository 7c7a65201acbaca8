// Stand-in for Silverlight's System.Net.Browser: both of its HTTP stacks (the browser's and the
// client's) are .NET's own HTTP web requests here.
namespace System.Net.Browser
{
    public static class WebRequestCreator
    {
        static readonly IWebRequestCreate _http = new HttpCreator();

        public static IWebRequestCreate BrowserHttp
        {
            get { return _http; }
        }

        public static IWebRequestCreate ClientHttp
        {
            get { return _http; }
        }

        sealed class HttpCreator : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
#pragma warning disable SYSLIB0014
                return WebRequest.CreateHttp(uri);
#pragma warning restore SYSLIB0014
            }
        }
    }
}
