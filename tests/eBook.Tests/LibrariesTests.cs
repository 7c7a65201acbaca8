using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace eBook.Tests
{
    // The web-service clients as the program drives them, against a SOAP service on this machine,
    // and the outside libraries' replacements where a job rests on their work.
    public class LibrariesTests
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Tempuri = "http://tempuri.org/";

        /// <summary>Answers one SOAP call with the given body element and keeps what it was sent.</summary>
        sealed class SoapService : IDisposable
        {
            readonly HttpListener _listener = new HttpListener();

            public SoapService(XElement replyBody)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://localhost:" + port + "/webservice/service.asmx";
                _listener.Prefixes.Add("http://localhost:" + port + "/");
                _listener.Start();
                Served = Task.Run(async () =>
                {
                    HttpListenerContext context = await _listener.GetContextAsync();
                    Action = context.Request.Headers["SOAPAction"];
                    Request = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().Single();
                    byte[] reply = Encoding.UTF8.GetBytes(new XElement(Soap + "Envelope", new XElement(Soap + "Body", replyBody)).ToString());
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                });
            }

            public string Url { get; private set; }

            public Task Served { get; private set; }

            public string Action { get; private set; }

            public XElement Request { get; private set; }

            public void Dispose()
            {
                _listener.Close();
            }
        }

        static T Wait<T>(TaskCompletionSource<T> completed)
        {
            Assert.True(completed.Task.Wait(TimeSpan.FromSeconds(30)), "the service call did not complete");
            return completed.Task.Result;
        }

        [Fact]
        public void TheMeetingNoteListIsAskedForWithTheQueryAndComesBackAsXml()
        {
            XElement list = new XElement("NoteList", new XElement("Note", new XAttribute("ID", "7")));
            using (var service = new SoapService(new XElement(Tempuri + "GetEbookNotesResponse",
                new XElement(Tempuri + "GetEbookNotesResult", list))))
            {
                var client = new ServiceGetMeetingNoteList.eBookNoteServiceSoapClient(
                    new BasicHttpBinding(BasicHttpSecurityMode.None), new EndpointAddress(service.Url));
                var completed = new TaskCompletionSource<ServiceGetMeetingNoteList.GetEbookNotesCompletedEventArgs>();
                client.GetEbookNotesCompleted += (s, e) => completed.SetResult(e);

                client.GetEbookNotesAsync(new XElement("Query", new XElement("UserID", "u1")));

                var result = Wait(completed);
                Assert.Null(result.Error);
                Assert.Equal("7", (string)result.Result.Element("Note").Attribute("ID"));
                Assert.Equal("\"http://tempuri.org/GetEbookNotes\"", service.Action);
                Assert.Equal(Tempuri + "GetEbookNotes", service.Request.Name);
                Assert.Equal("u1", (string)service.Request.Element(Tempuri + "doc").Element("Query").Element("UserID"));
            }
        }

        [Fact]
        public void AnExamRecordIsUploadedAsXmlAndTheServiceAnswerIsTheResult()
        {
            using (var service = new SoapService(new XElement(Tempuri + "InsertExamRecordXMLResponse",
                new XElement(Tempuri + "InsertExamRecordXMLResult", "true"))))
            {
                var client = new ServiceReference_NORRIVO.SimServiceSoapClient(
                    new BasicHttpBinding(BasicHttpSecurityMode.None), new EndpointAddress(service.Url));
                var completed = new TaskCompletionSource<ServiceReference_NORRIVO.InsertExamRecordXMLCompletedEventArgs>();
                client.InsertExamRecordXMLCompleted += (s, e) => completed.SetResult(e);

                client.InsertExamRecordXMLAsync(new XElement("Record_B", new XElement("Score", 90)));

                var result = Wait(completed);
                Assert.Null(result.Error);
                Assert.True(result.Result);
                Assert.Equal("\"http://tempuri.org/InsertExamRecordXML\"", service.Action);
                Assert.Equal("90", (string)service.Request.Element(Tempuri + "doc").Element("Record_B").Element("Score"));
            }
        }

        [Fact]
        public void ACapturedPageEncodedAsJpegDecodesToThePage()
        {
            // The page as the capture code hands it over: R, G and B planes indexed [x, y]; red on
            // the left half, blue on the right.
            byte[][,] raster = { new byte[40, 30], new byte[40, 30], new byte[40, 30] };
            for (int x = 0; x < 40; x++)
                for (int y = 0; y < 30; y++)
                    raster[x < 20 ? 0 : 2][x, y] = 220;
            var jpeg = new MemoryStream();

            new FluxJpeg.Core.Encoder.JpegEncoder(new FluxJpeg.Core.Image(
                new FluxJpeg.Core.ColorModel { colorspace = FluxJpeg.Core.ColorSpace.RGB }, raster), 95, jpeg).Encode();

            Assert.Equal(jpeg.Length, jpeg.Position);
            jpeg.Position = 0;
            using (var page = SixLabors.ImageSharp.Image.Load<Rgb24>(jpeg))
            {
                Assert.Equal(40, page.Width);
                Assert.Equal(30, page.Height);
                Assert.InRange(page[5, 15].R, 200, 240);
                Assert.InRange(page[5, 15].B, 0, 30);
                Assert.InRange(page[35, 15].B, 200, 240);
                Assert.InRange(page[35, 15].R, 0, 30);
            }
        }

        [Fact]
        public void AnAnimatedGifIsShownAtItsOwnSizeFromItsFrames()
        {
            var gif = new MemoryStream();
            using (var animation = new Image<Rgba32>(16, 8, new Rgba32(255, 0, 0)))
            using (var second = new Image<Rgba32>(16, 8, new Rgba32(0, 0, 255)))
            {
                animation.Frames.AddFrame(second.Frames.RootFrame);
                animation.SaveAsGif(gif);
            }
            gif.Position = 0;
            var image = new GifImageLib.GifImage();

            image.SetSoruce(gif);

            Assert.Equal(16, image.BasedImage.Width);
            Assert.Equal(8, image.BasedImage.Height);
            Assert.IsType<System.Windows.Media.Imaging.BitmapImage>(image.BasedImage.Source);
            Assert.Throws<NotSupportedException>(() => image.SetSoruce(new MemoryStream(new byte[] { 1, 2, 3, 4, 5, 6, 7 })));
        }
    }
}
