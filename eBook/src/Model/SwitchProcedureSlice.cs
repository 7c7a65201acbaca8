/*
 * Implements a procedure step whose clickable jump rectangles either check an answer or open
 * media, files and links. Both constructors scan the image sections on the motherboard canvas and
 * add a correlation item for each jump-rectangle identifier not yet listed. When that list grew,
 * they copy it into corelationItemsDuplication, and they fill the step record. ActionCondition
 * handles clicks: it gates on controller and play state, branches on the rectangle's interactive
 * type, and starts a 500 ms timer that re-enables the slice. ShowColor and ShowHints walk the same
 * canvas tree to highlight rectangles.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Browser;
using System.Windows.Documents;
using System.Runtime.Serialization.Json;
using System.IO;
using eBook.Utility;

namespace eBook.Model
{
    public class SwitchProcedureSlice : GeneralProcedureSlice, IProcedureSlice
    {
        public SwitchProcedureSlice(XElement el, string type)
            : base(el, type)
        {
            // Requires Motherboard to be a Canvas. Otherwise the as cast yields null and
            // enumerating Children throws.
            Canvas motherboardCanvas = Motherboard as Canvas;
            // Counted before the scan, so the copy below is rebuilt only when the scan actually
            // added entries.
            int initialCorelationItemsCount = CorelationItems.Count;
            foreach (UIElement control in motherboardCanvas.Children)
            {
                // Only direct children of the motherboard that are image sections are searched,
                // and only their direct children.
                if (control is PresentationImageSection)
                {
                    Canvas cs = control as Canvas;

                    foreach (UIElement child in cs.Children)
                    {
                        if (child is JumpRectangleObject)
                        {
                            JumpRectangleObject j = child as JumpRectangleObject;

                            IEnumerable<CorelationItemStructure> q =
                                           from t in CorelationItems
                                           where t.Identifier == j.Identifier
                                           select t;

                            // Skips identifiers already listed, so two rectangles sharing
                            // identifier A produce a single item.
                            if (q.Count() == 0)
                            {
                                CorelationItems.Add(new CorelationItemStructure()
                                {
                                    Identifier = j.Identifier
                                });
                            }
                        }
                    }
                }
            }

            // When the scan added nothing, corelationItemsDuplication is left as it was.
            if (CorelationItems.Count != initialCorelationItemsCount)
            {
                // A separate list, so later additions to or removals from CorelationItems do not
                // change the set that ActionCondition checks answers against.
                corelationItemsDuplication = new List<CorelationItemStructure>();
                foreach (CorelationItemStructure cis in this.CorelationItems)
                {
                    corelationItemsDuplication.Add(cis);
                }
            }

            // Replaces the type string from the constructor argument with the runtime type's full
            // name, e.g. eBook.Model.SwitchProcedureSlice, or a subclass's name.
            _procedureSliceType = this.GetType().ToString();

            // Step record: stepName is the description's plain text, and keyName is a placeholder
            // until a click stores the clicked object's name. answer is fixed at Y, and
            // hasCorelationItem is true when at least one item exists, counting those the scan
            // added.
            StepInfoOfThisSlice.stepName = this.Description.ExtractPlainTextFromRTBXAML();
            StepInfoOfThisSlice.keyName = "--";
            StepInfoOfThisSlice.answer = "Y";
            StepInfoOfThisSlice.inputAns = "";
            StepInfoOfThisSlice.hasCorelationItem = (CorelationItems.Count > 0);

        }




        /// <summary>
        /// Performs the same scan and step setup as the first constructor, and also stores the
        /// slice index after the base constructor runs.
        /// </summary>
        public SwitchProcedureSlice(XElement el, string type, int sliceIndex)
            :base(el, type, sliceIndex)
        {
            SliceIndex = sliceIndex;

            Canvas motherboardCanvas = Motherboard as Canvas;
            int initialCorelationItemsCount = CorelationItems.Count;
            foreach (UIElement control in motherboardCanvas.Children)
            {
                if (control is PresentationImageSection)
                {
                    Canvas cs = control as Canvas;

                    foreach (UIElement child in cs.Children)
                    {
                        if (child is JumpRectangleObject)
                        {
                            JumpRectangleObject j = child as JumpRectangleObject;

                            IEnumerable<CorelationItemStructure> q =
                                           from t in CorelationItems
                                           where t.Identifier == j.Identifier
                                           select t;

                            if (q.Count() == 0)
                            {
                                CorelationItems.Add(new CorelationItemStructure()
                                {
                                    Identifier = j.Identifier
                                });
                            }
                        }
                    }
                }
            }

            // Same rule as the first constructor: the copy is rebuilt only when the scan grew the
            // list.
            if (CorelationItems.Count != initialCorelationItemsCount)
            {
                corelationItemsDuplication = new List<CorelationItemStructure>();
                foreach (CorelationItemStructure cis in this.CorelationItems)
                {
                    corelationItemsDuplication.Add(cis);
                }
            }

            _procedureSliceType = this.GetType().ToString();

            StepInfoOfThisSlice.stepName = this.Description.ExtractPlainTextFromRTBXAML();
            StepInfoOfThisSlice.keyName = "--";
            StepInfoOfThisSlice.answer = "Y";
            StepInfoOfThisSlice.inputAns = "";
            StepInfoOfThisSlice.hasCorelationItem = (CorelationItems.Count > 0);
        }

        /// <summary>
        /// Has an empty body, so this slice type copies no objects.
        /// </summary>
        public override void CopyObjectsToList()
        {
        }

        /// <summary>
        /// Click handler for slice objects. The order of checks decides which clicks are ignored,
        /// which launch files, and which are scored as right or wrong.
        /// </summary>
        protected override void ActionCondition(object sender, EventArgs e)
        {
            // Ends the rectangle's mouse-over handling first, so it happens even when one of the
            // early returns below ignores the click.
            if (sender is JumpRectangleObject)
            {
                (sender as JumpRectangleObject).OnMouseLeave();
            }

            PlayFunction.IsInActionAbleObject = (false);
            // Nothing further happens while the controller blocks user reaction.
            if (!PlayFunction.PlayController.CanUserReaction) return;
            // Additional files launch before the practice and playing check, so they open even
            // when practice play is not running.
            if (sender is AdditionalFileObject)
            {
                AdditionalFileObject addFile = (AdditionalFileObject)sender;
                addFile.Launch();
                return;
            }

            // In practice mode, clicks count only while playing. Other operation modes continue
            // regardless of play state.
            if (PlayFunction.playState != PlayState.Playing && PlayFunction.OpMode == OperationMode.Practice) return;

            WhiteboardObjectBase obj;

            bool isCorrect = false;
            // Without an ActionComplete subscriber the click is ignored entirely, including error
            // counting.
            if (ActionComplete != null)
            {
                if (sender != null)
                {
                    // The cast throws if a non-null sender does not derive from
                    // WhiteboardObjectBase.
                    obj = (WhiteboardObjectBase)sender;

                    // Replaces the "--" placeholder with the clicked object's name. Objects other
                    // than jump rectangles stop after this.
                    StepInfoOfThisSlice.keyName = obj.Name;

                    if (sender is JumpRectangleObject)
                    {
                        // Debounce: the slice is disabled at once and the timer below re-enables
                        // it 500 ms later, so a second click inside that window is ignored.
                        if (this.Enable)
                        {
                            this.Enable = false;

                            var jro = sender as JumpRectangleObject;
                            // Matched case-insensitively through ToUpper. An unmatched value does
                            // nothing except start the re-enable timer.
                            switch (jro.InteractiveType.ToUpper())
                            {
                                case "DEFAULT":
                                    // The click is correct when the clicked identifier appears in
                                    // the copied correlation list.
                                    for (int i = 0; i < corelationItemsDuplication.Count; i++)
                                    {
                                        if (corelationItemsDuplication[i].Identifier == obj.Identifier)
                                        {
                                            isCorrect = true;
                                            break;
                                        }
                                    }
                                    if (isCorrect)
                                    {
                                        ActionComplete(obj, EventArgs.Empty);
                                    }
                                    else
                                    {
                                        ShowErrorMessageWindow();
                                        _errorTimeCount++;
                                        // Example with ErrorCount 3: the first two wrong clicks
                                        // call ShowColor(null, false). The third brings the count
                                        // to 3, resets it to 0 and calls ShowColor(null, true).
                                        if (_errorTimeCount >= this.ErrorCount)
                                        {
                                            _errorTimeCount = 0;
                                            ShowColor(null, true);
                                        }
                                        else
                                        {
                                            ShowColor(null, false);
                                        }
                                    }
                                    break;
                                case "PATHFILENAME":

                                    // The extension is upper-cased, so a.mp3 and a.MP3 both take
                                    // the media branch.
                                    var exten = System.IO.Path.GetExtension(jro.PathFileName).ToUpper();
                                    if (exten == ".MP3")
                                    {
                                        // A URL starting with / becomes a relative Uri and
                                        // anything else an absolute one; e.g. /res/a.mp3 is
                                        // relative.
                                        var url = Config.GetResourceURI(jro.PathFileName).ToString();
                                        
                                        // Toggles on the rectangle's own isMediaPlaying flag: the
                                        // first click plays on the shared MediaElement3 and the
                                        // next click stops it.
                                        if (!jro.isMediaPlaying)
                                        {
                                            PlayFunction.CalvaVo.MediaElement3.Source = url.Substring(0, 1) == "/"
                                           ? new Uri(url, UriKind.Relative)
                                           : new Uri(url, UriKind.Absolute);

                                            PlayFunction.CalvaVo.MediaElement3.Play();
                                            jro.isMediaPlaying = true;
                                        }
                                        else
                                        {
                                            PlayFunction.CalvaVo.MediaElement3.Stop();
                                            jro.isMediaPlaying = false;
                                        }
                                    }
                                    else
                                    {
                                        // Other file types are passed, as a resolved file path, to
                                        // the hosting page's OpenFileCMD script function.
                                        HtmlPage.Window.Invoke("OpenFileCMD", new object[] { Config.GetResourceFilePathByName(jro.PathFileName) });
                                    }
                                    break;
                                case "SIMMAGICCOURSEPATHNAME":
                                    // Same split as PATHFILENAME, but using the course path field.
                                    var exten1 = System.IO.Path.GetExtension(jro.SimMAGICCoursePathFileName).ToUpper();
                                    if (exten1 == ".MP3")
                                    {
                                        var url = Config.GetResourceURI(jro.SimMAGICCoursePathFileName).ToString();
                                        var myMedia = PlayFunction.CalvaVo.MediaElement3;
                                        myMedia.Source = url.Substring(0, 1) == "/"
                                        ? new Uri(url, UriKind.Relative)
                                        : new Uri(url, UriKind.Absolute);
                                        // This branch toggles on the media element's current state
                                        // rather than a per-rectangle flag, and it checks that
                                        // state after the source has already been assigned.
                                        if (PlayFunction.CalvaVo.MediaElement3.CurrentState == MediaElementState.Playing)
                                            PlayFunction.CalvaVo.MediaElement3.Stop();
                                        else
                                            PlayFunction.CalvaVo.MediaElement3.Play();
                                    }
                                    else
                                    {
                                        HtmlPage.Window.Invoke("OpenFileCMD", new object[] { Config.GetResourceFilePathByName(jro.SimMAGICCoursePathFileName) });
                                    }
                                    break;
                                case "PATHURL":
                                    string strURL = jro.PathUrl;
                                    // callto links go to the call window when one exists.
                                    // Otherwise the click does nothing.
                                    if (strURL.ToLower().Contains("callto://"))
                                    {
                                        if (PlayFunction.CalvaVo.SkypeCallWindow != null)
                                        {
                                            PlayFunction.CalvaVo.SkypeCallWindow.SetCall(strURL);
                                            PlayFunction.CalvaVo.SkypeCallWindow.Open();
                                        }
                                    }
                                    else
                                    {
                                        // Each IndexOf returns -1 when the scheme is absent and 0
                                        // when the upper-cased URL starts with it.
                                        int QuoPos = strURL.ToUpper().IndexOf("HTTP://");
                                        int Qup = strURL.ToUpper().IndexOf("FTP://");
                                        int Qumt = strURL.ToUpper().IndexOf("MAILTO:");
                                        int Qups = strURL.ToUpper().IndexOf("HTTPS://");
                                        int Quf = strURL.ToUpper().IndexOf("FILE://");
                                        int schemePositions = QuoPos & Qup & Qumt & Qups & Quf;
                                        if (schemePositions != 0)
                                        {
                                            strURL.Replace("http://", "");
                                            strURL = "http://" + strURL;
                                        }
                                        else if (Quf == 0)
                                        {
                                            MessageBox.Show(Resources.Localization.ErrOpenURL);
                                            return;
                                        }
                                        // The string must parse as an absolute URI, or the Uri
                                        // constructor throws.
                                        Uri url = new Uri(strURL, UriKind.Absolute);
                                        var win = HtmlPage.Window;
                                        // Opens the address in a new browser window with the given
                                        // window features.
                                        win.Navigate(url, "__blank", "menubar=1,resizable=1,scrollbars=1,status=1,toolbar=1,width=200,height=200");

                                    }
                                    break;

                            }
                            // The tick handler captures the timer itself and stops it, so it fires
                            // once and only restores Enable.
                            System.Windows.Threading.DispatcherTimer myDispatcherTimer1 = new System.Windows.Threading.DispatcherTimer();
                            myDispatcherTimer1.Interval = new TimeSpan(0, 0, 0, 0, 500);
                            myDispatcherTimer1.Tick += new EventHandler(
                            delegate(object ss, EventArgs ee)
                            {
                                this.Enable = true;
                                myDispatcherTimer1.Stop();
                            });
                            myDispatcherTimer1.Start();
                        }
                    }

                }
                else
                {
                    // A null sender counts as a wrong click with a fixed threshold of 3 rather
                    // than ErrorCount; the third such click resets the count and calls
                    // ShowColor(null, true).
                    ShowErrorMessageWindow();
                    _errorTimeCount++;
                    if (_errorTimeCount >= 3)
                    {
                        _errorTimeCount = 0;
                        ShowColor(null, true);
                    }
                    else
                    {
                        ShowColor(null, false);
                    }
                }
            }
        }

        /// <summary>
        /// Highlights interactive objects inside image sections on _Target. With an empty _answerID
        /// every such child is colored; otherwise only the one whose Identifier matches. Touch,
        /// interactive-touch and limited-range objects receive _canShowColor, while jump rectangles
        /// are always passed true.
        /// </summary>
        public virtual void ShowColor()
        {
            foreach (UIElement Control in ((Canvas)_Target).Children)
            {
                if (Control is ImageSection)
                {
                    foreach (UIElement child in ((Canvas)Control).Children)
                    {
                        if (child is InteractiveTouchRectangleObject)
                        {
                            if (string.IsNullOrEmpty(_answerID))
                            {
                                ((InteractiveTouchRectangleObject)child).ShowColor(_canShowColor);
                            }
                            else
                            {
                                if (_answerID == ((InteractiveTouchRectangleObject)child).Identifier)
                                {
                                    ((InteractiveTouchRectangleObject)child).ShowColor(_canShowColor);
                                }
                            }
                        }

                        if (child is TouchRectangleObject)
                        {
                            if (string.IsNullOrEmpty(_answerID))
                            {
                                ((TouchRectangleObject)child).ShowColor(_canShowColor);
                            }
                            else
                            {
                                if (_answerID == ((TouchRectangleObject)child).Identifier)
                                {
                                    ((TouchRectangleObject)child).ShowColor(_canShowColor);
                                }
                            }
                        }

                        if (child is LimitedRangeObject)
                        {
                            if (string.IsNullOrEmpty(_answerID))
                            {
                                ((LimitedRangeObject)child).ShowColor(_canShowColor);
                            }
                            else
                            {
                                if (_answerID == ((LimitedRangeObject)child).Identifier)
                                {
                                    ((LimitedRangeObject)child).ShowColor(_canShowColor);
                                }
                            }
                        }

                        if (child is JumpRectangleObject)
                        {
                            if (string.IsNullOrEmpty(_answerID))
                            {
                                ((JumpRectangleObject)child).ShowColor(true);
                            }
                            else
                            {
                                if (_answerID == ((JumpRectangleObject)child).Identifier)
                                {
                                    ((JumpRectangleObject)child).ShowColor(true);
                                }

                            }
                        }
                    }
                }
            }


        }

        /// <summary>
        /// In operating launch mode, during practice while playback is not running, every hint flag
        /// is cleared. Nothing here sets them again, so they stay cleared for later calls.
        /// </summary>
        public override void ShowHints()
        {
            if (Config.SelectedLaunchMode == LaunchMode.Operating
                    && PlayFunction.OpMode == OperationMode.Practice
                    && PlayFunction.playState != PlayState.Playing)
            {
                _canShowHandImage = false;
                _canShowRectangle = false;
                _canShowTextBox = false;
                _canShowConnector = false;
                _canShowTextHint = false;
                _canShowAnswerHook = false;
            }
            // Only jump rectangles are changed here: they are colored when _canShowRectangle is
            // set and uncolored otherwise.
            foreach (UIElement Control in ((Canvas)_Target).Children)
            {
                if (Control is ImageSection)
                {
                    foreach (UIElement child in ((Canvas)Control).Children)
                    {
                        if (child is JumpRectangleObject)
                        {
                            if (_canShowRectangle)
                            {
                                ((JumpRectangleObject)child).ShowColor(true);
                            }
                            else
                            {
                                ((JumpRectangleObject)child).ShowColor(false);
                            }
                        }

                    }
                }
            }

        }
    }
}
