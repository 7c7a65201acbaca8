/*
 * Sends a SOAP 1.1 request by HTTP POST and extracts the text of the matching <functionName>Result
 * element from the reply. DefaultWebService builds the envelope and request. RequestCallBack
 * writes the body once the request stream is ready, and ResponseCallBack reads the reply into
 * ResultString. The fields buffer, functionName and webRequest carry state between these steps, so
 * an instance handles one call at a time. A failing stage logs the error and still raises
 * ServiceDidComplete, so subscribers get the event on success and failure alike and have to
 * inspect ResultString.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Linq;
using System.Xml.Linq;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Windows;
using System.Security.Cryptography.X509Certificates;

using eBook.Model;
using eBook.Utility;
using System.Collections.Generic;
using System.Windows.Controls;


namespace eBook.WebService
{
    /// <summary>
    /// web service基本类
    /// </summary>
    public class WebService
    {
        private byte[] buffer;

        private string functionName;

        public string ResultString { get; private set; }

        /// <summary>
        /// Raised from whichever stage finishes or fails, on that callback's thread rather than
        /// through the dispatcher.
        /// </summary>
        public EventHandler ServiceDidComplete;

        private HttpWebRequest webRequest;

        private static X509Certificate Cert = null;
        // 共用方法
        public void DefaultWebService(string domain, string url, string functionName, Dictionary<string, object> parameter)
        {
            XmlSerializer serializer = null;
            MemoryStream ms = null;
            StreamReader sr = null;

            XDocument doc = null;
            try
            {

                this.functionName = functionName;

                webRequest = (HttpWebRequest)WebRequest.Create(url);
                webRequest.Method = "POST";
                webRequest.ContentType = "text/xml; charset=\"utf-8\"";

                // One child element is built per dictionary entry inside the function element.
                doc = GetSoapDocument(functionName, domain, parameter, url.StartsWith("https://"));

                serializer = new XmlSerializer(typeof(XElement));
                ms = new MemoryStream();
                // XmlSerializer writes the root element into memory, which is read back as a
                // string and then encoded as UTF-8.
                serializer.Serialize(ms, doc.Root);
                ms.Position = 0;
                sr = new StreamReader(ms);

                buffer = Encoding.UTF8.GetBytes(sr.ReadToEnd());
                // ContentLength is the byte count after UTF-8 encoding, which is larger than the
                // string length whenever non-ASCII characters are present.
                webRequest.ContentLength = buffer.Length;
                // Control continues in RequestCallBack, which writes this same buffer, so buffer
                // has to stay unchanged until then.
                webRequest.BeginGetRequestStream(new AsyncCallback(RequestCallBack), webRequest);
            }
            catch(Exception e)
            {
                Debug.WriteLine(string.Format("{0}{1}\n{2}", DateTime.Now, e.Message, e.StackTrace));
                // Logging goes through the dispatcher of PlayFunction.CalvaVo, while
                // ServiceDidComplete below is raised directly on the current thread.
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                    {
                        Utilities.Log(string.Format("Request Webservice {0} functionName {1} doc:{2} occur error:{3} \n {4}", url, functionName, doc, e.Message, e.StackTrace));
                    });
                if (ServiceDidComplete != null)
                    ServiceDidComplete(this, EventArgs.Empty);
            }
        }
    
        // 异部提交Web服务的请求
        void RequestCallBack(IAsyncResult asynchronousResult)
        {
            try
            {

                HttpWebRequest request = (HttpWebRequest)asynchronousResult.AsyncState;

                // The body is written from the shared buffer, and the response is requested only
                // after the request stream is closed.
                using (Stream postStream = request.EndGetRequestStream(asynchronousResult))
                {
                    postStream.Write(buffer, 0, buffer.Length);
                    postStream.Flush();
                    postStream.Close();
                    postStream.Dispose();

                }
                // Uses the webRequest field, which refers to the same request as the callback's
                // state while one call is in flight.
                webRequest.BeginGetResponse(new AsyncCallback(ResponseCallBack), webRequest);

            }
            catch(Exception e)
            {
                Debug.WriteLine(string.Format("{0}{1}\n{2}", DateTime.Now, e.Message, e.StackTrace));
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                    {
                        Utilities.Log("Get Webservice Response occur error:" + e.Message + "\n" + e.StackTrace);
                    });
                if (ServiceDidComplete != null)
                    ServiceDidComplete(this, EventArgs.Empty);
            }
        }

        // 异部接受Web服务发回的应答
        void ResponseCallBack(IAsyncResult asynchronousResult)
        {
            try
            {
                HttpWebRequest request = asynchronousResult.AsyncState as HttpWebRequest;
                var webresponse = request.EndGetResponse(asynchronousResult) as HttpWebResponse;

                Stream result = webresponse.GetResponseStream();
                StreamReader streamRead = new StreamReader(result);
                string stringResult = streamRead.ReadToEnd();

                if (stringResult != null && stringResult.Length > 0)
                {
                    // Example: for functionName GetBook and a reply containing
                    // <GetBookResult>abc</GetBookResult>, the start tag is 15 characters long, pos
                    // lands just after it, and ResultString becomes abc.
                    string findString = string.Format("<{0}Result>", functionName);

                    int pos = stringResult.IndexOf(findString);
                    pos += findString.Length;
                    int endPos = stringResult.IndexOf(string.Format("</{0}Result>", functionName));


                    // The result is the raw text between the tags, so XML entities such as &lt;
                    // stay encoded. A missing end tag makes endPos -1, Substring throws, and the
                    // catch below logs it without changing ResultString.
                    ResultString = stringResult.Substring(pos, endPos - pos);
                }
                else
                {
                    //调用服务,返回为空的情况
                    ResultString = null;
                }
                if (ServiceDidComplete != null)
                    ServiceDidComplete(this, EventArgs.Empty);
            }
            catch (Exception e)
            {
                Debug.WriteLine(string.Format("{0}{1}\n{2}", DateTime.Now, e.Message, e.StackTrace));
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                    {
                        // For HTTP error statuses the server's error body is logged before the
                        // general message.
                        if (e is WebException && ((WebException)e).Status == WebExceptionStatus.ProtocolError)
                        {
                            var response = ((WebException)e).Response;
                            using (Stream stream = response.GetResponseStream())
                            {
                                StreamReader reader = new StreamReader(stream);
                                Utilities.Log("Invoke Webservice occur error:" + reader.ReadToEnd());
                            }
                        }

                        Utilities.Log(string.Format("Process {0} webservice response occur exception: {1} \n {2}", functionName, e.Message, e.StackTrace));

                    });
                if (ServiceDidComplete != null)
                    ServiceDidComplete(this, EventArgs.Empty);

            }
        }
    



        //调用提交方法
        public void DefaultWebService(string domain, string url, string functionName, string parameter)
        {
            // Sends one string placed inside a json element instead of a parameter dictionary;
            // failures here go only to Debug output before ServiceDidComplete is raised.
            try
            {
                this.functionName = functionName;
                webRequest = (HttpWebRequest)WebRequest.Create(url);
                webRequest.Method = "POST";
                webRequest.ContentType = "text/xml; charset=\"utf-8\"";

                XDocument doc = GetSoapDocument(functionName, domain, parameter);
                XmlSerializer serializer = new XmlSerializer(typeof(XElement));
                MemoryStream ms = new MemoryStream();
                serializer.Serialize(ms, doc.Root);
                ms.Position = 0;
                StreamReader sr = new StreamReader(ms);

                buffer = Encoding.UTF8.GetBytes(sr.ReadToEnd());

                webRequest.ContentLength = buffer.Length;
                webRequest.BeginGetRequestStream(new AsyncCallback(RequestCallBack), webRequest);
            }
            catch (Exception e)
            {
                Debug.WriteLine(string.Format("{0}{1}\n{2}", DateTime.Now, e.Message, e.StackTrace));
                if (ServiceDidComplete != null)
                    ServiceDidComplete(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Each dictionary entry becomes a child element named by its key in the domain namespace,
        /// holding the value's ToString() text. A null dictionary gives an empty function element,
        /// and a null value throws while the envelope is built.
        /// </summary>
        private XDocument GetSoapDocument(string functionName, string domain, Dictionary<string, object> parameter, bool isSSL)
        {
            // These strings are only XML namespace names, so they stay http whatever scheme the
            // request URL uses.
            string scheme = "http";
            XNamespace xsi = scheme + "://www.w3.org/2001/XMLSchema-instance";
            XNamespace xsd = scheme + "://www.w3.org/2001/XMLSchema";
            XNamespace env = scheme + "://schemas.xmlsoap.org/soap/envelope/";
            // A null domain falls back to the tempuri.org namespace.
            if (domain == null)
            { domain = scheme + "://tempuri.org/"; }
            XNamespace ns = domain;
            XElement soapEnvelopeXml =
             new XElement(env + "Envelope",
                 new XAttribute(XNamespace.Xmlns + "xsi", xsi),
                 new XAttribute(XNamespace.Xmlns + "xsd", xsd),
                 new XAttribute(XNamespace.Xmlns + "soap", env),

                 new XElement(env + "Body",
                     new XElement(ns + functionName,
                         parameter == null ? null : from entry in parameter select
                         new XElement(ns + entry.Key, entry.Value.ToString())
                         )
                     )
              );
            XDocument soapEnvelopeDocument =
            new XDocument(
             soapEnvelopeXml
             );
            return soapEnvelopeDocument;

        }
        /// <summary>
        /// Builds the same envelope, but the function element holds a single json child with the
        /// parameter string as text, which XElement escapes as needed.
        /// </summary>
        private XDocument GetSoapDocument(string functionName, string domain, string parameter)
        {
            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            XNamespace xsd = "http://www.w3.org/2001/XMLSchema";
            XNamespace env = "http://schemas.xmlsoap.org/soap/envelope/";
            if (domain == null)
            { domain = "http://tempuri.org/"; }
            XNamespace ns = domain;
            XElement soapEnvelopeXml =
             new XElement(env + "Envelope",
                 new XAttribute(XNamespace.Xmlns + "xsi", xsi),
                 new XAttribute(XNamespace.Xmlns + "xsd", xsd),
                 new XAttribute(XNamespace.Xmlns + "soap", env),

                 new XElement(env + "Body",
                     new XElement(ns + functionName,

                            new XElement(ns + "json", parameter)
                         )
                     )
              );
            XDocument soapEnvelopeDocument =
            new XDocument(
             soapEnvelopeXml
             );
            return soapEnvelopeDocument;

        }

    }
}
