/*
 * Collects the per-page TextPosition XML of a DefaultProject and searches its text for a keyword,
 * producing SearchResultData with a one-based page number, the page size and an anchor point.
 * Initial picks the text source: a remote textlocation.xml under Config.BaseUrl, then an embedded
 * Book/textlocation.xml, and otherwise the TextPositionList of each ImageSection. Only that last
 * branch fills pagescontent itself; with the other two sources, LoadAllTextPositionList or
 * LoadAllTextPositionListIn must run before SearchText, or searches return an empty list.
 * SearchText relies on SearchPDFWords to cut the page text into WordGroup elements, then on the
 * rectangle helpers and GetLayoutFormat. TextSearchThreadWithState runs one search and hands the
 * results to a callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Resources;
using System.Windows.Controls;
using eBook.Model;
using System.Windows.Media.Effects;
using eBook.Utility;
using eBook.Buttons;
using System.Windows;
using System.Net;

namespace eBook.Control
{
    /// <summary>
    /// Holds the page text lists and the search availability flag shared by the loaders and
    /// SearchText; an instance is tied to the project passed to its constructor.
    /// </summary>
    public class SearchTextEngine
    {
        #region attribute
        public EventHandler OnLoaded;
        public EventHandler OnSearchProgressUpdate;
        /// <summary>
        /// Raised once with a null sender and EventArgs.Empty after SearchText has scanned every
        /// page; the early returns for missing pages or an empty keyword do not raise it.
        /// </summary>
        public EventHandler OnSearchComplete;
        /// <summary>
        /// Request for the remote textlocation.xml, created by Initial; done completes the response
        /// through this field.
        /// </summary>
        HttpWebRequest req;

        #endregion

        #region variable
        /// <summary>
        /// When Initialing the data, SearchEngine will disable the search button from toolbar until it find data in this project.
        /// </summary>
        public bool IsAbleToSearch = false;
        /// <summary>
        /// One TextPositionList element per ImageSection, each carrying an "index" attribute with
        /// the zero-based procedure slice position; stays null until Initial's local branch or a
        /// Load method runs.
        /// </summary>
        private List<XElement> pagescontent = null;
        /// <summary>
        /// Stays null unless the constructor received a DefaultProject, in which case Initial
        /// returns at once.
        /// </summary>
        private DefaultProject project = null;
        /// <summary>
        /// Toolbar button being enabled by done; the dispatched lambda reads it and then sets it
        /// back to null.
        /// </summary>
        ButtonBase UsingButton = null;
        #endregion

        /// <summary>
        /// Initial the Search Core Device.
        /// </summary>
        /// <param name="prj"></param>
        public SearchTextEngine(IProject prj)
        {

            // A null project or any IProject that is not a DefaultProject leaves project null.
            if (prj != null)
            {
                if (prj is DefaultProject)
                {
                    project = prj as DefaultProject;
                }
            }
        }
        /// <summary>
        /// Callback for the remote textlocation.xml request: on HTTP 200 it marks search as
        /// available and enables the toolbar button whose state is "SearchText". A failed request
        /// throws from EndGetResponse, the exception is logged, and the flag stays false.
        /// </summary>
        private void done(IAsyncResult a)
        {
            try
            {
                HttpWebRequest finishedReq = (HttpWebRequest)a.AsyncState;
                HttpWebResponse response = (HttpWebResponse)req.EndGetResponse(a);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    IsAbleToSearch = true;
                    // Each button whose state is "SearchText" is enabled here; its visual Effect
                    // is cleared later through the CalvaVo dispatcher, which runs the lambda on
                    // that element's thread.
                    foreach (ButtonBase bt in PlayFunction.toolBarSetting.Buttons)
                    {
                        if (bt.state == "SearchText")
                        {
                            UsingButton = bt;
                            UsingButton.ButtonStatus = ButtonBase.BtnStatus.Enable;
                            PlayFunction.CalvaVo.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                UsingButton.Button.Effect = null;
                                UsingButton = null;
                            }));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Initialing the Search Engine data.
        /// Load all XML paths in combining each ImageSection TextPositionList.
        /// </summary>
        public void Initial()
        {
            if (project == null) return;
            // A null stream is read as "no embedded textlocation.xml".
            StreamResourceInfo streamResourceInfo = App.GetResourceStream(new Uri("Book/textlocation.xml", UriKind.Relative));
            // Order of precedence: a non-empty BaseUrl wins over the embedded file, and the
            // embedded file over the lists already held in the project.
            if (!string.IsNullOrEmpty(Config.BaseUrl))
            {
                req = (HttpWebRequest)WebRequest.Create(Config.BaseUrl + "textlocation.xml");
                // Returns at once; IsAbleToSearch changes only when done runs on a 200 response.
                req.BeginGetResponse(new AsyncCallback(done), req);
            }
            else if (streamResourceInfo != null)
            {
                // The embedded file is only detected here; LoadAllTextPositionListIn parses it
                // into pagescontent.
                IsAbleToSearch = true;
            }
            else
            {


                // Local branch: gathers the TextPositionList of every ImageSection straight from
                // the project's motherboards.
                pagescontent = new List<XElement>();
                // i is the slice position written into "index"; SearchText adds one, so the third
                // slice (i = 2) reports PageNumber 3.
                for (int i = 0; i < project.ProcedureList.ProcedureSlice.Count; i++)
                {
                    // Every slice is read as a GeneralProcedureSlice, and only a
                    // DefaultMotherboard has its children scanned.
                    GeneralProcedureSlice gslice = project.ProcedureList.ProcedureSlice[i] as GeneralProcedureSlice;
                    DefaultMotherboard defaultMotherboard = gslice.Motherboard as DefaultMotherboard;
                    if (defaultMotherboard != null)
                    {
                        foreach (var item in defaultMotherboard.Children)
                        {
                            ImageSection imageSection = item as ImageSection;
                            if (imageSection != null)
                            {
                                if (imageSection.TextPositionList != null)
                                {
                                    //Input the Page Index for searching the Image Resource in PDFTextPopup.
                                    if (imageSection.TextPositionList.Attribute("index") != null)
                                        imageSection.TextPositionList.Attribute("index").Value = i.ToString();
                                    else
                                        imageSection.TextPositionList.Add(new XAttribute("index", i.ToString()));

                                    // The project's own element is added, so the "index" attribute
                                    // written above stays on the project's XML.
                                    pagescontent.Add(imageSection.TextPositionList);
                                }
                            }
                        }
                    }
                }
                // Search is enabled when at least one collected list has child elements; empty
                // lists alone leave it false.
                foreach (XElement item in pagescontent)
                {
                    if (item.HasElements) IsAbleToSearch = true;
                }
            }
        }
        /// <summary>
        /// Load Text Position elements of all collection pages for TextSearching operation
        /// </summary>
        /// <param name="pdftextinfo"></param>
        public void LoadAllTextPositionList(XElement pdftextinfo)
        {
            // Expects a root whose Project child holds a ProcedureSliceList; a null argument
            // returns and leaves pagescontent unchanged.
            if (pdftextinfo == null) return;
            XElement fullpdftextinfo = pdftextinfo.Element("Project").Element("ProcedureSliceList");
            // Replaces any list built earlier, so the last loader to run decides what SearchText
            // sees.
            pagescontent = new List<XElement>();
            for (int i = 0; i < project.ProcedureList.ProcedureSlice.Count; i++)
            {
                GeneralProcedureSlice gslice = project.ProcedureList.ProcedureSlice[i] as GeneralProcedureSlice;
                DefaultMotherboard defaultMotherboard = gslice.Motherboard as DefaultMotherboard;
                if (defaultMotherboard != null)
                {
                    foreach (var item in defaultMotherboard.Children)
                    {
                        ImageSection imageSection = item as ImageSection;
                        if (imageSection != null)
                        {
                            // Lazy query: picks the first TextPositionList under each
                            // ProcedureSlice whose SliceIdentifier equals this slice's identifier;
                            // Count and ToList below each run it again.
                            IEnumerable<XElement> refresultQuery = from ps in fullpdftextinfo.Elements("ProcedureSlice")
                                                                   where ps.Attribute("SliceIdentifier").Value == gslice.SliceIdentifier
                                                                   select ps.Descendants("TextPositionList").FirstOrDefault();
                            if (refresultQuery != null)
                            {
                                // At least one ProcedureSlice matched; only the first match's list
                                // is used and tagged with the slice position.
                                if (refresultQuery.Count() > 0)
                                {
                                    List<XElement> refList = new List<XElement>();
                                    refList = refresultQuery.ToList();
                                        //Input the Page Index for searching the Image Resource in PDFTextPopup.
                                        if (refList[0].Attribute("index") != null)
                                            refList[0].Attribute("index").Value = i.ToString();
                                        else
                                            refList[0].Add(new XAttribute("index", i.ToString()));

                                        // The query does not depend on the ImageSection, so a
                                        // slice with two ImageSections adds the same element
                                        // twice.
                                        pagescontent.Add(refList[0]);

                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same matching as LoadAllTextPositionList, but the XML comes from the embedded
        /// Book/textlocation.xml; if that resource is missing it returns and leaves pagescontent
        /// unchanged.
        /// </summary>
        public void LoadAllTextPositionListIn()
        {

            StreamResourceInfo streamResourceInfo = App.GetResourceStream(new Uri("Book/textlocation.xml", UriKind.Relative));
            if (streamResourceInfo == null) return;
            StreamReader readProject = new StreamReader(streamResourceInfo.Stream);
            // The whole file is read into one string and parsed; the parsed root must contain a
            // Project element holding ProcedureSliceList.
            XElement Project = XElement.Parse(readProject.ReadToEnd());
            XElement fullpdftextinfo = Project.Element("Project").Element("ProcedureSliceList");
            pagescontent = new List<XElement>();
            for (int i = 0; i < project.ProcedureList.ProcedureSlice.Count; i++)
            {
                GeneralProcedureSlice gslice = project.ProcedureList.ProcedureSlice[i] as GeneralProcedureSlice;
                DefaultMotherboard defaultMotherboard = gslice.Motherboard as DefaultMotherboard;
                if (defaultMotherboard != null)
                {
                    foreach (var item in defaultMotherboard.Children)
                    {
                        ImageSection imageSection = item as ImageSection;
                        if (imageSection != null)
                        {
                            IEnumerable<XElement> refresultQuery = from ps in fullpdftextinfo.Elements("ProcedureSlice")
                                                                   where ps.Attribute("SliceIdentifier").Value == gslice.SliceIdentifier
                                                                   select ps.Descendants("TextPositionList").FirstOrDefault();
                            if (refresultQuery != null)
                            {
                                // Only the first matching slice's TextPositionList is used, and it
                                // gets the same zero-based "index" tag as in the other loaders.
                                if (refresultQuery.Count() > 0)
                                {
                                    List<XElement> refList = new List<XElement>();
                                    refList = refresultQuery.ToList();
                                    {
                                        //Input the Page Index for searching the Image Resource in PDFTextPopup.
                                        if (refList[0].Attribute("index") != null)
                                            refList[0].Attribute("index").Value = i.ToString();
                                        else
                                            refList[0].Add(new XAttribute("index", i.ToString()));

                                        pagescontent.Add(refList[0]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Run direction of the text around a match: Horizontal when neighbouring positions share a
        /// top, Vertical when they share a left, NoSet when it cannot be told.
        /// </summary>
        enum PDFTextLayoutFormat
        {
            Horizontal,
            Vertical,
            NoSet
        }

        /// <summary>
        /// Finds where the match's first and last elements sit among the page's children and reads
        /// the run direction from their positions and one neighbour on each side.
        /// </summary>
        private PDFTextLayoutFormat GetLayoutFormat(XElement XMLinThisPage, IEnumerable<XElement> target)
        {
            PDFTextLayoutFormat layoutformat = PDFTextLayoutFormat.NoSet;
            XElement TargetFirst = target.FirstOrDefault();
            XElement TargetLast = target.LastOrDefault();
            int startindex = -1;
            int endindex = -1;
            // Elements are compared by their serialized XML, not by reference, because the
            // WordGroup children passed in are copies of the page elements; the loop does not stop
            // early, so identical duplicates resolve to the last position.
            for (int i = 0; i < XMLinThisPage.Elements().Count(); i++)
            {
                IEnumerable<XElement> ee = XMLinThisPage.Elements();
                XElement item = XMLinThisPage.Elements().ElementAt(i);
                if (XMLinThisPage.Elements().ElementAt(i).ToString() == TargetFirst.ToString())
                    startindex = i;
                if (XMLinThisPage.Elements().ElementAt(i).ToString() == TargetLast.ToString())
                    endindex = i;
            }
            // NoSet when either end of the match is not found on the page.
            if (startindex == -1 || endindex == -1) return PDFTextLayoutFormat.NoSet;
            int maxi = XMLinThisPage.Elements().Count();
            int mini = 0;
            int end = XMLinThisPage.Elements().Count() - 1;
            // The range grows by one element on each side and is clamped to the page: with 10
            // children, a match from 4 to 6 is read over 3 to 7, and one ending at 8 or 9 is read
            // up to 9.
            if (startindex - 1 > 0)
                mini = startindex - 1;
            if (endindex + 1 < XMLinThisPage.Elements().Count() - 1)
                end = endindex + 1;
            // x and y start at zero, so the first element in the range is compared with the
            // origin.
            double x = 0;
            double y = 0;
            for (int i = mini; i <= end; i++)
            {
                XElement item = XMLinThisPage.Elements().ElementAt(i);
                double xx = 0;
                double yy = 0;
                xx = item.Attribute("left") == null ? 0 : double.Parse(item.Attribute("left").Value, PlayFunction.CurrentCultureInfo);
                yy = item.Attribute("top") == null ? 0 : double.Parse(item.Attribute("top").Value, PlayFunction.CurrentCultureInfo);
                // Each step compares an element with the previous one, and the last step that
                // finds a shared coordinate decides: (10,50) after (20,50) gives Horizontal, an
                // equal pair gives NoSet, and a pair with no shared coordinate keeps the earlier
                // value.
                if (xx == x) layoutformat = PDFTextLayoutFormat.Vertical;
                if (yy == y) layoutformat = PDFTextLayoutFormat.Horizontal;
                if (xx == x && yy == y) layoutformat = PDFTextLayoutFormat.NoSet;
                x = xx;
                y = yy;
            }
            return layoutformat;
        }
        /// <summary>
        /// Searching the content to getting all information including TextPosition, intex and the Page Size.
        /// </summary>
        /// <param name="keyword">The content of Whant you want to search.</param>
        /// <returns>results</returns>
        public List<SearchResultData> SearchText(string keyword)
        {
            List<SearchResultData> searchResults = new List<SearchResultData>();
            // An unloaded or empty page list and a null or empty keyword each return an empty
            // list; the empty check also keeps the Substring(0, 1) call below valid.
            if (pagescontent == null) return searchResults;
            if (pagescontent.Count() == 0) return searchResults;
            string content = keyword;
            if (string.IsNullOrEmpty(content)) return searchResults;
            int count = pagescontent.Count();

            foreach (XElement XMLinThisPage in pagescontent)
            {
                //Page Size
                double width = 0, height = 0, lleftx = 0, llefty = 0;
                // Size attributes are parsed with PlayFunction.CurrentCultureInfo; a missing one
                // stays zero.
                if (XMLinThisPage.Attribute("width") != null) width = double.Parse(XMLinThisPage.Attribute("width").Value, PlayFunction.CurrentCultureInfo);
                if (XMLinThisPage.Attribute("height") != null) height = double.Parse(XMLinThisPage.Attribute("height").Value, PlayFunction.CurrentCultureInfo);
                if (XMLinThisPage.Attribute("lleftX") != null) lleftx = double.Parse(XMLinThisPage.Attribute("lleftX").Value, PlayFunction.CurrentCultureInfo);
                if (XMLinThisPage.Attribute("lleftY") != null) llefty = double.Parse(XMLinThisPage.Attribute("lleftY").Value, PlayFunction.CurrentCultureInfo);

                Size pagesize = new Size(width, height);
                int index = 0;
                // "index" holds the zero-based slice position written by the loaders; adding one
                // gives the page number, and a missing or unparsable index gives page 1.
                if (XMLinThisPage.Attribute("index") != null) int.TryParse(XMLinThisPage.Attribute("index").Value, out index);
                index++;

                #region KeyWord Search Rawdata

                // One WordGroup element per occurrence found in this page's text.
                List<XElement> refresult = SearchPDFWords(XMLinThisPage, content);

                //Remove the different matrix search result
                try
                {
                    #region Remove duplicate XML
                    // Overlap filter: the bounding box of the first group is the reference, and
                    // each later group whose own box meets it is removed; later groups are only
                    // compared with the first, not with each other.
                    if (refresult.Count > 1)
                    {
                        IEnumerable<XElement> SearchWords = refresult[0].Elements();
                        Rect unionrect = GetUnionMatrix(SearchWords);
                        int i;
                        for (i = 1; i < refresult.Count; )
                        {
                            Rect intersectRect = GetUnionMatrix(refresult[i].Elements());
                            intersectRect.Intersect(unionrect);
                            // Rect.Intersect turns the copy into Rect.Empty when the two boxes do
                            // not meet; only then is the group kept and i advanced.
                            if (intersectRect == Rect.Empty)
                            {
                                i++;
                                continue;
                            }
                            else
                            {
                                // After RemoveAt the next group has moved into slot i, so i is not
                                // incremented.
                                refresult.RemoveAt(i);
                                continue;
                            }
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // A parse error while building the boxes is logged, and the groups not yet
                    // checked stay in the list.
                    Utilities.Log(ex.Message + ex.StackTrace);
                }
                #endregion

                #region caculate the searchdata's Anchor position and search content and pagesize, then add to SearchResultData.
                if (refresult.Count > 0)
                {
                    foreach (XElement xitem in refresult)
                    {
                        string searched = string.Empty;
                        // The result text joins the values of every descendant in the group, so a
                        // match inside a single element also brings in the neighbouring words
                        // SearchPDFWords added around it.
                        foreach (var child in xitem.Descendants())
                        {
                            searched += child.Value;
                        }
                        double fontsize = 1;
                        double xscale = 1;
                        double yscale = 1;
                        double fontsizeinPt = 1;
                        double x = 0;
                        double y = 0;
                        // Placeholder without attributes; if no element contains the keyword's
                        // first character, the anchor stays at (0, 0).
                        XElement chose = new XElement("a");
                        string first = keyword.Substring(0, 1);
                        // The last element whose text holds the keyword's first character wins:
                        // for "cat" over "a", "cat", "scale", the "scale" element supplies the
                        // position.
                        foreach (var thechip in xitem.Descendants())
                        {
                            if (thechip.Value.Contains(first))
                                chose = thechip;
                        }
                        if (chose.Attribute("left") != null) x = double.Parse(chose.Attribute("left").Value, PlayFunction.CurrentCultureInfo);
                        if (chose.Attribute("top") != null) y = double.Parse(chose.Attribute("top").Value, PlayFunction.CurrentCultureInfo);
                        if (chose.Attribute("fontsize") != null) fontsize = double.Parse(chose.Attribute("fontsize").Value, PlayFunction.CurrentCultureInfo);
                        if (chose.Attribute("fontsizeinPt") != null) fontsizeinPt = double.Parse(chose.Attribute("fontsizeinPt").Value, PlayFunction.CurrentCultureInfo);
                        if (chose.Attribute("xscale") != null) xscale = double.Parse(chose.Attribute("xscale").Value, PlayFunction.CurrentCultureInfo);
                        if (chose.Attribute("yscale") != null) yscale = double.Parse(chose.Attribute("yscale").Value, PlayFunction.CurrentCultureInfo);
                        // A parsed zero is replaced by 1 for the font size and both scales.
                        if (fontsize == 0) fontsize = 1;
                        if (xscale == 0) xscale = 1;
                        if (yscale == 0) yscale = 1;

                        double ox = 0;
                        double oy = 0;
                        // The layout direction decides whether half of the point font size goes to
                        // ox (horizontal) or oy (vertical).
                        PDFTextLayoutFormat layoutformat = GetLayoutFormat(XMLinThisPage, xitem.Descendants());
                        if (layoutformat == PDFTextLayoutFormat.Horizontal)
                            ox = fontsizeinPt / 2;
                        else if (layoutformat == PDFTextLayoutFormat.Vertical)
                            oy = fontsizeinPt / 2;
                        System.Diagnostics.Debug.WriteLine(layoutformat.ToString() +" "+ ox+" : "+oy);
                        SearchResultData sr = new SearchResultData() { Content = searched, PageNumber = index, PageSize = pagesize, Anchor = new Point(x, y) };
                        // The anchor must lie inside the page box, edges included: on a 600 by 800
                        // page, (620, 100) is dropped, and when width or height is missing only
                        // (0, 0) can pass.
                        if (sr.Anchor.X >= 0 && sr.Anchor.Y >= 0 && sr.Anchor.X <= sr.PageSize.Width && sr.Anchor.Y <= sr.PageSize.Height)
                        {
                            searchResults.Add(sr);
                        }
                    }
                    #endregion
                }
            }

            if (OnSearchComplete != null) OnSearchComplete(null, EventArgs.Empty);
            return searchResults;
        }
        /// <summary>
        /// Bounding box of a set of TextPosition elements, built from their left, top, width and
        /// height attributes.
        /// </summary>
        private Rect GetUnionMatrix(IEnumerable<XElement> itemlist)
        {
            List<Rect> Contours = GetRects(itemlist);
            Rect unionResult = GetUnionMatrix(Contours);
            return unionResult;
        }
        /// <summary>
        /// Unions every rectangle, starting from the first; an empty list returns the default
        /// zero-size Rect at the origin.
        /// </summary>
        private Rect GetUnionMatrix(List<Rect> rects)
        {
            Rect both = new Rect();
            if (rects.Count > 0)
            {
                both = rects[0];
                foreach (Rect item in rects)
                {
                    both.Union(item);
                }
            }
            return both;
        }
        /// <summary>
        /// Missing position or size attributes count as zero; values are parsed with
        /// PlayFunction.CurrentCultureInfo.
        /// </summary>
        private List<Rect> GetRects(IEnumerable<XElement> itemlist)
        {
            List<Rect> result = new List<Rect>();
            foreach (XElement item in itemlist)
            {

                double top = 0;
                double left = 0;
                double width = 0;
                double height = 0;

                top = item.Attribute("top") == null ? 0 : double.Parse(item.Attribute("top").Value, PlayFunction.CurrentCultureInfo);
                left = item.Attribute("left") == null ? 0 : double.Parse(item.Attribute("left").Value, PlayFunction.CurrentCultureInfo);
                width = item.Attribute("width") == null ? 0 : double.Parse(item.Attribute("width").Value, PlayFunction.CurrentCultureInfo);
                height = item.Attribute("height") == null ? 0 : double.Parse(item.Attribute("height").Value, PlayFunction.CurrentCultureInfo);

                Rect subResult = new Rect(left, top, width, height);
                result.Add(subResult);
            }
            return result;
        }

        /// <summary>
        /// Maps each occurrence of targetWord in the page text to the TextPosition elements that
        /// hold it, returning one WordGroup per occurrence with a running "index" attribute.
        /// </summary>
        public List<XElement> SearchPDFWords(XElement targetPageXML, string targetWord)
        {
            // A match inside a single element gets keepwords / 2 = 2 neighbours on each side,
            // clamped to the list.
            int keepwords = 5;
            List<XElement> result = new List<XElement>();
            // The page's whole text value is searched, and the character offsets found in it are
            // mapped onto checklist by adding up element lengths in order.
            string content = targetPageXML.Value;
            int a = 0;
            IEnumerable<XElement> itemlist = targetPageXML.Elements().Where(element => element.Name == "TextPosition");
            List<XElement> checklist = itemlist.ToList<XElement>();
            // Each pass handles the first occurrence left in content and then cuts content and
            // checklist past the element where it ends.
            while (content.Contains(targetWord))
            {
                XElement TargetElement = new XElement("WordGroup", new XAttribute("index", a.ToString()));
                int index = content.IndexOf(targetWord);
                int CollectionStart = -1;
                int CollectionEnd = -1;
                // Without TextPosition elements there is nothing to map onto, so the groups found
                // so far are returned.
                if (checklist.Count() == 0) return result;

                int c = 0;
                // Running lengths find the element holding the first matched character: for "He",
                // "llo", " wor", "ld" and "lo w", index 3 is passed when the total reaches 5, so
                // the start is element 1.
                for (int i = 0; i < checklist.Count(); i++)
                {
                    XElement item = checklist[i];
                    c += item.Value.Length;
                    if (c > index)
                    {
                        CollectionStart = i;
                        break;
                    }
                }
                string contentfirst = string.Empty;
                // Elements are joined from the start until the joined text contains the word; in
                // the example "llo" is not enough and "llo wor" is, so the end is element 2.
                for (int i = CollectionStart; i < checklist.Count; i++)
                {
                    contentfirst += checklist[i].Value;
                    if (contentfirst.Contains(targetWord))
                    {
                        CollectionEnd = i;
                        break;
                    }
                }
                // A match spanning several elements takes just those elements; Add copies them,
                // since they already belong to the page.
                if (CollectionStart != CollectionEnd)
                {
                    for (int i = CollectionStart; i <= CollectionEnd; i++)
                    {
                        TargetElement.Add(checklist[i]);
                    }
                }
                else
                {
                    // Single-element window: with 10 elements and a match in element 1, the start
                    // clamps to 0 and the end moves to 3.
                    int start = CollectionStart;
                    int end = CollectionEnd;
                    int Xhw = keepwords / 2;
                    if (start > Xhw)
                    {
                        start = start - Xhw;
                    }
                    else
                    {
                        start = 0;
                    }
                    if (end < checklist.Count - Xhw)
                    {
                        end = end + Xhw;
                    }
                    else
                    {
                        end = checklist.Count - 1;
                    }
                    for (int i = start; i <= end; i++)
                    {
                        TargetElement.Add(checklist[i]);
                    }
                }
                result.Add(TargetElement);
                // The cut runs to the end of the matched element, so another occurrence starting
                // later in that same element is not found; in the example 2 + 3 + 4 = 9 characters
                // go, leaving "ld" and one element.
                int CutLength = 0;
                for (int i = 0; i <= CollectionEnd; i++)
                {
                    CutLength += checklist[i].Value.Length;
                }
                content = content.Substring(CutLength); checklist.RemoveRange(0, CollectionEnd + 1); a++;

            }
            return result;
        }
    }/*SearchTextEngine*/

    /// <summary>
    /// Search Engine Thread.
    /// </summary>
    public class TextSearchThreadWithState
    {
        /// <summary>
        /// Receives the results when ThreadProc finishes; when null, the results are only kept in
        /// SearchResult.
        /// </summary>
        private Action<List<SearchResultData>> callbackdata;
        private IProject project = null;
        private List<SearchResultData> SearchResult = null;
        private SearchTextEngine se = null;
        private string SearchKeyword = string.Empty;

        /// <summary>
        /// Initial the Thread using the Engine, Start Searching the infomation by this keyword.
        /// </summary>
        /// <param name="core"></param>
        /// <param name="searchKeyword"></param>
        /// <param name="callback">For sending out the result and do the task.</param>
        public TextSearchThreadWithState(SearchTextEngine core, string searchKeyword, Action<List<SearchResultData>> callback)
        {
            SearchKeyword = searchKeyword;
            se = core;
            callbackdata = callback;
        }

        /// <summary>
        /// Runs the search synchronously on the calling thread and calls the callback on that same
        /// thread, so any UI work in the callback has to go through a dispatcher when this runs off
        /// the UI thread.
        /// </summary>
        public void ThreadProc()
        {
            SearchResult = new List<SearchResultData>();
            SearchResult = se.SearchText(SearchKeyword);
            if (callbackdata != null)
            {
                callbackdata(SearchResult);
            }
        }

    }/*TextSearchThreadWithState*/
}
