/*
 * Loads, once per instance, where each text block sits on each page of a DefaultProject. The
 * layout comes from a textlocation.xml packaged with the application or, when no such resource
 * exists, from the same file downloaded under Config.BaseUrl. For every procedure slice, the
 * ProcedureSlice element with the same SliceIdentifier supplies a boundary rectangle and a list of
 * TextPositionInfo entries, each pairing a text with its rectangle. HasTextInfo turns true only
 * after a document has been applied; on the download path that happens later, when the async
 * request completes.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Xml.Linq;
using eBook.Model;
using eBook.Utility;

namespace eBook.TextEngine
{
    /// <summary>
    /// The controller for text operations
    /// </summary>
    public class TextController
    {
        /// <summary>
        /// Null when the constructor got a null or non-DefaultProject project; then loading applies
        /// nothing and HasTextInfo stays false.
        /// </summary>
        DefaultProject _project = null;
        public DefaultProject Project
        {
            get { return _project; }
            private set { _project = value; }
        }

        bool _hasTextInfo = false;
        public bool HasTextInfo
        {
            get { return _hasTextInfo; }
            private set { _hasTextInfo = value; }
        }

        /// <summary>
        /// Indicates whether the text info is loaded.
        /// </summary>
        private bool _isTextInfoLoaded = false;

        /// <summary>
        /// Indicates whether the text info is loaded.
        /// </summary>
        public bool IsTextInfoLoaded
        {
            get { return _isTextInfoLoaded; }
            private set { _isTextInfoLoaded = value; }
        }


        public TextController(IProject prj)
        {
            if (prj != null)
            {
                if (prj is DefaultProject)
                {
                    this.Project = prj as DefaultProject;
                }
            }
        }

        #region Load Text Info

        public void LoadTextInfo()
        {
            if (!IsTextInfoLoaded)
            {
                // The flag is set before the load is attempted, so later calls do not retry, even
                // when no resource was found and the download failed.
                IsTextInfoLoaded = true;
                // GetResourceStream returns null when the application package has no such
                // resource, which sends loading to the website instead.
                var resourceStream = Application.GetResourceStream(new Uri("Book/textlocation.xml", UriKind.Relative));
                if (resourceStream != null)
                {
                    var reader = new StreamReader(resourceStream.Stream);
                    var innerMainXDocument = XElement.Parse(reader.ReadToEnd());
                    this.LoadTextInfo(innerMainXDocument);
                }
                else
                {
                    this.LoadTextInfoFromWebsite();
                }
            }
        }

        /// <summary>
        /// Loads the text info.
        /// </summary>
        /// <param name="textInfoElement">The text info element.</param>
        private void LoadTextInfo(XElement textInfoElement)
        {
            if (this.Project == null) return;

            //load all texts
            var psList = textInfoElement.Element("Project").Element("ProcedureSliceList");
            // Every slice must be a GeneralProcedureSlice, since gps is used without a null check.
            for (int i = 0; i < Project.ProcedureList.ProcedureSlice.Count; i++)
            {
                var gps = Project.ProcedureList.ProcedureSlice[i] as GeneralProcedureSlice;
                // Each load creates a fresh list, so a slice with no matching entry ends with an
                // empty list.
                gps.TextPositionInfo = new System.Collections.Generic.List<TextPositionInfo>();

                // Every ProcedureSlice needs a SliceIdentifier attribute. A matching one must
                // contain a TextPositionList, because First throws on an empty sequence. With
                // several matching slices, the first is used.
                var query = from element in psList.Elements("ProcedureSlice")
                            where element.Attribute("SliceIdentifier").Value == gps.SliceIdentifier
                            select element.Descendants("TextPositionList").First();

                var textPositionList = query.FirstOrDefault();

                if (textPositionList != null)
                {
                    gps.TextInfoBoundary = GetBoundary(textPositionList);
                    foreach (var textPosition in textPositionList.Elements("TextPosition"))
                    {
                        // Entries with empty text are skipped.
                        if (!String.IsNullOrEmpty(textPosition.Value))
                        {
                            gps.TextPositionInfo.Add(new TextPositionInfo(textPosition.Value, GetRect(textPosition)));
                        }
                    }
                }
            }

            HasTextInfo = true;
        }

        /// <summary>
        /// Missing attributes default to 0; lleftX gives the left edge and lleftY the top. Numbers
        /// parse with PlayFunction.CurrentCultureInfo, so the decimal separator follows that
        /// culture. Width "120.5" and height "40" with no lleftX or lleftY give Rect(0, 0, 120.5,
        /// 40).
        /// </summary>
        private Rect GetBoundary(XElement xElement)
        {
            var _width = 0.0;
            var _height = 0.0;
            var _top = 0.0;
            var _left = 0.0;

            if (xElement.Attribute("width") != null)
                _width = Double.Parse(xElement.Attribute("width").Value, PlayFunction.CurrentCultureInfo);
            if (xElement.Attribute("height") != null)
                _height = Double.Parse(xElement.Attribute("height").Value, PlayFunction.CurrentCultureInfo);
            if (xElement.Attribute("lleftX") != null)
                _left = Double.Parse(xElement.Attribute("lleftX").Value, PlayFunction.CurrentCultureInfo);
            if (xElement.Attribute("lleftY") != null)
                _top = Double.Parse(xElement.Attribute("lleftY").Value, PlayFunction.CurrentCultureInfo);

            return new Rect(_left, _top, _width, _height);
        }

        /// <summary>
        /// Works like GetBoundary but reads the left and top attributes of each TextPosition.
        /// </summary>
        private Rect GetRect(XElement xElement)
        {
            var _width = 0.0;
            var _height = 0.0;
            var _top = 0.0;
            var _left = 0.0;

            if (xElement.Attribute("width") != null)
                _width = Double.Parse(xElement.Attribute("width").Value, PlayFunction.CurrentCultureInfo);
            if (xElement.Attribute("height") != null)
                _height = Double.Parse(xElement.Attribute("height").Value, PlayFunction.CurrentCultureInfo);
            if (xElement.Attribute("left") != null)
                _left = Double.Parse(xElement.Attribute("left").Value, PlayFunction.CurrentCultureInfo);
            if (xElement.Attribute("top") != null)
                _top = Double.Parse(xElement.Attribute("top").Value, PlayFunction.CurrentCultureInfo);

            return new Rect(_left, _top, _width, _height);
        }

        private void LoadTextInfoFromWebsite()
        {
            // With no BaseUrl, nothing is requested and HasTextInfo stays false.
            if (!String.IsNullOrEmpty(Config.BaseUrl))
            {
                WebClient webClient = new WebClient();
                webClient.DownloadStringCompleted += (sender, e) =>
                {
                    // Errors, cancellation and empty responses are dropped without notice.
                    if (e.Error == null && !e.Cancelled && e.Result != null)
                    {
                        if (!String.IsNullOrEmpty(e.Result))
                        {
                            var innerMainXDocument = XElement.Parse(e.Result);
                            this.LoadTextInfo(innerMainXDocument);
                        }
                    }
                };
                // The file name is appended directly, so BaseUrl must end with a path separator
                // for the address to name the file inside that folder.
                webClient.DownloadStringAsync(new Uri(Config.BaseUrl + "textlocation.xml", UriKind.Absolute));
            }
        }
        #endregion
    }
}
