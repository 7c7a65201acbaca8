/*
 * Builds one interactive step of a lesson from an XML element and then judges the user's clicks on
 * it during playback. LoadXML copies the element's attributes into fields and loads the
 * correlation items and file links. It then creates a motherboard whose kind depends on the parent
 * project type, loads and draws it, and subscribes to its events. CopyObjectsToList then gathers
 * its touch rectangles into an ordered working list and decides whether they form a numbered
 * sequence. At play time ActionCondition checks each action against the correlation items not yet
 * answered, logs a Y or N step, and shows a correct or error window; the correct path ends in
 * AfterCorrect, which raises ActionComplete once every item is answered, and the error path ends
 * in OnErrorGoto, which may jump to another slice. The remaining members colour or hint rectangles
 * nested in ImageSection canvases, save ISaveable children as XML, and render the motherboard, or
 * half of it, to a bitmap.
 */
#pragma warning disable 162, 14

using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.Windows.Browser;
using eBook.Control;
using eBook.Utility;
using eBook.Resources;

namespace eBook.Model
{
    public class GeneralProcedureSlice : IProcedureSlice
    {

        #region Param


        #region Private

        /// <summary>
        /// Step record handed to OperationActionLog.StepEvent on every judged action;
        /// ActionCondition sets answer to "Y" or "N" and keyName to the acting object's name before
        /// logging it.
        /// </summary>
        protected StepArgsOfEachSlice StepInfoOfThisSlice = new StepArgsOfEachSlice { answer = "Y" };
        public OperationActionEvent OperationActionLog = new OperationActionEvent();
        private bool isFake = false;
        /// <summary>
        /// Counts wrong actions; when it reaches 3, ActionCondition resets it to 0 and reveals the
        /// rectangle that was expected. A correct action does not reset it.
        /// </summary>
        protected int _errorTimeCount = 0;

        #endregion Private




        #region Protected

        protected string _procedureSliceType;
        protected string _FormatterType;
        protected int _IntervalSeconds;
        protected int _TotalSeconds;
        protected string _CustomNextProcedureSliceIndex;
        protected string _Description;
        protected string _ErrorMode;
        protected string _CorrectMode;
        protected string _BackgroundImage;
        protected string _SliceIdentifier;
        protected string _OnErrorNextProcedureSliceindex;
        protected string _SliceCanShowOnErrorPromptAnswerDialog;
        protected string _EnableAutoExplainVoice;
        protected string _ExplainText;
        protected string _ErrorMessageBySelf;
        protected string _CorrectMessageBySelf;
        protected string _SliceThumbnail;
        /// <summary>
        /// True only when objectsDuplication holds at least two rectangles and, after sorting,
        /// their RectangleOrderIndex values read exactly 1, 2, ..., n.
        /// </summary>
        protected bool hasSequency = false;
        protected int _SliceIndex = 0;
        protected string _PlayBackgroundMusic = "1";
        protected double _BackgroundMusicVolume = 100;
        protected IMotherboard _Target;
        /// <summary>
        /// Master list of correlation items as loaded from XML; it is only read after loading and
        /// is used to refill corelationItemsDuplication.
        /// </summary>
        protected List<CorelationItemStructure> corelationItems;
        /// <summary>
        /// Working copy of the correlation items; an item is removed each time it is answered
        /// correctly, and the list is refilled from corelationItems when it runs out.
        /// </summary>
        protected List<CorelationItemStructure> corelationItemsDuplication;
        /// <summary>
        /// Touch rectangles still to be answered, sorted so that the front entry is the one
        /// expected next; a correct answer removes the front entry.
        /// </summary>
        protected List<ISequencyRectangle> objectsDuplication;
        /// <summary>
        /// Stays null until LoadFileLinks runs; passed to the error window as its file links.
        /// </summary>
        protected List<XElement> _FileLinks = null;
        /// <summary>
        /// Stays null unless the XML has a CorrectFileLinks element; the correct window receives it
        /// only when it has entries.
        /// </summary>
        protected List<XElement> _CorrectFileLinks = null;
        protected XElement _XmlElement;
        /// <summary>
        /// Full type name of the owning project, used by LoadXML to choose the motherboard class.
        /// </summary>
        private string _parentType;

        /// <summary>
        /// Hint flags applied by ShowHints and ShowColor; ShowHints clears most of them in practice
        /// mode when playback is not running.
        /// </summary>
        protected bool _canShowHandImage = false;
        protected bool _canShowRectangle = false;
        protected bool _canShowTextBox = false;
        protected bool _canShowConnector = false;
        protected bool _cankeyInText = false;
        protected bool _canShowTextHint = false;
        protected bool _canShowAnswerHook = false;
        /// <summary>
        /// When set, ShowColor() recolours only the rectangle whose Identifier matches; when null
        /// or empty it recolours every rectangle.
        /// </summary>
        protected string _answerID = null;
        protected bool _canShowColor = false;

        #endregion Protected


        #region Public

        /// <summary>
        /// Raised by AfterCorrect, with the last answered object as sender, once every correlation
        /// item has been answered; ActionCondition judges nothing while it has no subscriber.
        /// </summary>
        public EventHandler ActionComplete;
        public EventHandler CompleteThisStepEvent;
        /// <summary>
        /// Re-raised from the motherboard with this slice as sender; LoadXML subscribes to only one
        /// of the motherboard's image or video load events, depending on hasVideo.
        /// </summary>
        public EventHandler ImageLoaded;
        public EventHandler VideoLoaded;

        public string FormatterType
        {
            set
            {
                _FormatterType = value;
            }
            get
            {
                return _FormatterType;
            }
        }

        public int IntervalSeconds
        {
            set
            {
                _IntervalSeconds = value;
            }
            get
            {
                return _IntervalSeconds;
            }
        }

        /// <summary>
        /// Read-only here; its value comes only from the TotalSeconds attribute in LoadXML.
        /// </summary>
        public int TotalSeconds
        {
            get
            {
                return _TotalSeconds;
            }
        }

        public string CustomNextProcedureSliceIndex
        {
            set
            {
                _CustomNextProcedureSliceIndex = value;
            }
            get
            {
                return _CustomNextProcedureSliceIndex;
            }
        }

        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }

        public string ErrorMode
        {
            set
            {
                _ErrorMode = value;
            }
            get
            {
                return _ErrorMode;
            }
        }

        public string BackgroundImage
        {
            set
            {
                _BackgroundImage = value;
            }
            get
            {
                return _BackgroundImage;
            }
        }

        public string SliceIdentifier
        {
            set
            {
                _SliceIdentifier = value;
            }
            get
            {
                return _SliceIdentifier;
            }
        }

        public string OnErrorNextProcedureSliceindex
        {
            set
            {
                _OnErrorNextProcedureSliceindex = value;
            }
            get
            {
                return _OnErrorNextProcedureSliceindex;
            }
        }

        public string SliceCanShowOnErrorPromptAnswerDialog
        {
            set
            {
                _SliceCanShowOnErrorPromptAnswerDialog = value;
            }
            get
            {
                return _SliceCanShowOnErrorPromptAnswerDialog;
            }
        }

        public string EnableAutoExplainVoice
        {
            set
            {
                _EnableAutoExplainVoice = value;
            }
            get
            {
                return _EnableAutoExplainVoice;
            }
        }

        public string ExplainText
        {
            set
            {
                _ExplainText = value;
            }
            get
            {
                return _ExplainText;
            }
        }

        public string ErrorMessageBySelf
        {
            set
            {
                _ErrorMessageBySelf = value;
            }
            get
            {
                return _ErrorMessageBySelf;
            }
        }

        public IMotherboard Motherboard
        {
            set
            {
                _Target = value;
            }
            get
            {
                return _Target;
            }
        }

        /// <summary>
        /// The setter replaces only the master list; the working copy keeps its old items until it
        /// is next refilled.
        /// </summary>
        public List<CorelationItemStructure> CorelationItems
        {
            set
            {
                corelationItems = value;
            }
            get
            {
                return corelationItems;
            }
        }

        public string ProcedureSliceType
        {
            get { return _procedureSliceType; }
            set { _procedureSliceType = value; }
        }

        public int ErrorTimeCount
        {
            get { return _errorTimeCount; }
            set { _errorTimeCount = value; }
        }

        public int SliceIndex
        {
            get { return _SliceIndex; }
            set { _SliceIndex = value; }
        }

        public string PlayBackgroundMusic
        {
            get { return _PlayBackgroundMusic; }

            set { _PlayBackgroundMusic = value; }
        }

        public double BackgroundMusicVolume
        {
            get { return _BackgroundMusicVolume; }

            set { _BackgroundMusicVolume = value; }
        }

        public virtual bool IsFake
        {
            get { return isFake; }
            set { isFake = value; }
        }

        public virtual string SliceThumbnail
        {
            get { return _SliceThumbnail; }
            set { _SliceThumbnail = value; }
        }


        public bool CanShowHandImage
        {
            get { return _canShowHandImage; }
            set { _canShowHandImage = value; }
        }

        public bool CanShowRectangle
        {
            get { return _canShowRectangle; }
            set { _canShowRectangle = value; }
        }

        public bool CanShowTextBox
        {
            get { return _canShowTextBox; }
            set { _canShowTextBox = value; }
        }

        public bool CanShowConnector
        {
            get { return _canShowConnector; }
            set { _canShowConnector = value; }
        }

        public bool CankeyInText
        {
            get { return _cankeyInText; }
            set { _cankeyInText = value; }
        }

        public bool CanShowTextHint
        {
            get { return _canShowTextHint; }
            set { _canShowTextHint = value; }
        }

        public bool CanShowAnswerHook
        {
            get { return _canShowAnswerHook; }
            set { _canShowAnswerHook = value; }
        }

        public string AnswerId
        {
            get { return _answerID; }
            set { _answerID = value; }
        }

        public bool CanShowColor
        {
            get { return _canShowColor; }
            set { _canShowColor = value; }
        }
        #endregion Public

        #endregion Param



        /// <summary>
        /// Loads nothing, so _Target and the lists stay at their defaults until something assigns
        /// them.
        /// </summary>
        public GeneralProcedureSlice() { }

        /// <summary>
        /// Loads the slice from its XML element, then fills in the step record's initial values;
        /// type is the owning project's full type name and chooses the motherboard class.
        /// </summary>
        public GeneralProcedureSlice(XElement el, string type)
        {
            _parentType = type;
            // The runtime type's full name, for example "eBook.Model.MouseDragDropProcedureSlice"
            // for that subclass; LoadXML and CopyObjectsToList compare against this string.
            _procedureSliceType = this.GetType().ToString();

            LoadXML(el);

            // Description holds rich-text XAML, so only its plain text becomes the step name.
            StepInfoOfThisSlice.stepName = Description.ExtractPlainTextFromRTBXAML();
            StepInfoOfThisSlice.keyName = "--";
            StepInfoOfThisSlice.answer = "Y";
            StepInfoOfThisSlice.inputAns = "";
            // Safe to read here because LoadCorelationItems always assigns a new list during
            // LoadXML.
            StepInfoOfThisSlice.hasCorelationItem = CorelationItems.Count > 0;
        }

        /// <summary>
        /// Reads the slice attributes, then builds the motherboard and wires its events, and
        /// finally collects the touch rectangles. Attributes read through .Value directly must be
        /// present, because XElement.Attribute returns null for a missing attribute; the optional
        /// ones are null-checked and get defaults.
        /// </summary>
        protected void LoadXML(XElement el)
        {
            _XmlElement = el;

            _FormatterType = el.Attribute("FormatterType").Value;
            // int.Parse throws on a missing or non-numeric value, so both timing attributes must
            // hold integers.
            _IntervalSeconds = int.Parse(el.Attribute("IntervalSeconds").Value);
            _TotalSeconds = int.Parse(el.Attribute("TotalSeconds").Value);
            _CustomNextProcedureSliceIndex = el.Attribute("CustomNextProcedureSliceIndex").Value;
            _Description = el.Attribute("Description").Value;
            _ErrorMode = el.Attribute("ErrorMode").Value;
            // Defaults to "NoMsg", which ShowCorrectMessageWindow treats as "skip the window and
            // go straight to AfterCorrect".
            _CorrectMode = el.Attribute("CorrectMode") != null ? el.Attribute("CorrectMode").Value : "NoMsg";
            _SliceThumbnail = el.Attribute("SliceThumbnail") != null ? el.Attribute("SliceThumbnail").Value : "";
            _BackgroundImage = el.Attribute("BackgroundImage").Value;
            _SliceIdentifier = el.Attribute("SliceIdentifier").Value;
            _OnErrorNextProcedureSliceindex = el.Attribute("OnErrorNextProcedureSliceindex").Value;
            _SliceCanShowOnErrorPromptAnswerDialog = el.Attribute("SliceCanShowOnErrorPromptAnswerDialog").Value;
            _ErrorMessageBySelf = el.Attribute("ErrorMessageBySelf").Value;
            _CorrectMessageBySelf = el.Attribute("CorrectMessageBySelf") != null ? el.Attribute("CorrectMessageBySelf").Value : "";

            // When absent, the field keeps its initial "1" and BackgroundMusicVolume keeps 100.
            if (el.Attribute("PlayBackgroundMusic") != null)
            {
                _PlayBackgroundMusic = el.Attribute("PlayBackgroundMusic").Value;
            }

            if (el.Attribute("BackgroundMusicVolume") != null)
            {
                _BackgroundMusicVolume = double.Parse(el.Attribute("BackgroundMusicVolume").Value);
            }

            // The CorelationItems and FileLinks child elements are expected to exist, since their
            // loaders call Elements on them; CorrectFileLinks is optional.
            LoadCorelationItems(el.Element("CorelationItems"));

            LoadFileLinks(el.Element("FileLinks"));
            if (el.Element("CorrectFileLinks") != null)
            {
                LoadCorrectFileLinks(el.Element("CorrectFileLinks"));
            }

            var MotherboardElement = el.Element("Motherboard");

            // Any parent type other than these three leaves _Target unassigned, and every call
            // that follows needs it set.
            switch (_parentType)
            {
                case "eBook.Model.PreviewProject":
                
                    _Target = new PreviewMotherboard(_procedureSliceType);
                    break;
                case "eBook.Model.PresentationProject":
                    _Target = new PresentationMotherboard(_procedureSliceType);
                    break;
                case "eBook.Model.PracticeProject":
                    _Target = new PracticeMotherboard(_procedureSliceType);
                    break;
            }

            // Only the drag-and-drop subclass gets these flags: CanDrawTenLine feeds
            // ShowCrossOnMouseDragging and CanDrawCrossLine feeds ShowLineOnMouseDragging. Any
            // value other than "0" means true, and an absent attribute keeps the subclass's
            // current value; both flags are then copied onto the motherboard.
            if (_procedureSliceType == typeof(MouseDragDropProcedureSlice).ToString())
            {
                MouseDragDropProcedureSlice m = (MouseDragDropProcedureSlice)this;
                if (el.Attribute("CanDrawTenLine") != null) m.ShowCrossOnMouseDragging = el.Attribute("CanDrawTenLine").Value == "0" ? false : true;
                if (el.Attribute("CanDrawCrossLine") != null) m.ShowLineOnMouseDragging = el.Attribute("CanDrawCrossLine").Value == "0" ? false : true;

                ((DefaultMotherboard)_Target).ShowCrossAtMouseDragging = m.ShowCrossOnMouseDragging;
                ((DefaultMotherboard)_Target).ShowLineAtMouseDragging = m.ShowLineOnMouseDragging;
            }

            // These three calls run in this order on the same Motherboard element, which is read
            // with Element and may be null when the child is absent.
            _Target.LoadXML(MotherboardElement);
            _Target.DrawObject();
            _Target.LoadMotherboardSectionObjects(MotherboardElement);

            // hasVideo is read after the motherboard has loaded, and it decides whether this slice
            // forwards the image-loaded event or the video-loaded event, never both.
            if (!((DefaultMotherboard)_Target).hasVideo)
            {
                ((DefaultMotherboard)_Target).ImageLoaded += new EventHandler(ImageLoadedEvent);
            }
            else
            {
                ((DefaultMotherboard)_Target).VideoLoaded += new EventHandler(VideoLoadedEvent);
            }


            ((DefaultMotherboard)_Target).WhiteboardObjectActionEvent += new EventHandler(ActionCondition);
            ((DefaultMotherboard)_Target).MouseUpEvent += new EventHandler(OnMouseLeftButtonUpEvent);

            // Runs after the motherboard is loaded so that its children include the rectangles to
            // collect.
            CopyObjectsToList();

        }



        /// <summary>
        /// Forwards the motherboard's image-loaded event with this slice as the sender.
        /// </summary>
        void ImageLoadedEvent(object sender, EventArgs e)
        {
            if (ImageLoaded != null)
            {
                ImageLoaded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Forwards the motherboard's video-loaded event with this slice as the sender.
        /// </summary>
        void VideoLoadedEvent(object sender, EventArgs e)
        {
            if (VideoLoaded != null)
            {
                VideoLoaded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Rebuilds both correlation lists from scratch; each CorelationItem child becomes one
        /// entry with its Identifier and an Idle answer, added to the master list and to the
        /// working list.
        /// </summary>
        protected void LoadCorelationItems(XElement element)
        {
            corelationItems = new List<CorelationItemStructure>();
            corelationItemsDuplication = new List<CorelationItemStructure>();
            var corelationItemElements = element.Elements("CorelationItem");
            foreach (var e in corelationItemElements)
            {
                CorelationItemStructure item = new CorelationItemStructure();
                item.Identifier = e.Attribute("Identifier").Value;
                item.Ans = AnswerState.Idle;
                corelationItems.Add(item);
                corelationItemsDuplication.Add(item);
            }
        }

        /// <summary>
        /// Keeps each System.String child as a raw XElement; a FileLinks element with no such
        /// children yields an empty list rather than null.
        /// </summary>
        protected void LoadFileLinks(XElement element)
        {
            if (element.Elements("System.String") != null)
            {
                var fileLinkElements = element.Elements("System.String");
                _FileLinks = new List<XElement>();
                foreach (var e in fileLinkElements)
                {
                    _FileLinks.Add(e);
                }
            }
        }

        /// <summary>
        /// Same as LoadFileLinks but fills the list shown after a correct answer.
        /// </summary>
        protected void LoadCorrectFileLinks(XElement element)
        {
            if (element.Elements("System.String") != null)
            {
                var CorrectfileLinkElements = element.Elements("System.String");
                _CorrectFileLinks = new List<XElement>();
                foreach (var e in CorrectfileLinkElements)
                {
                    _CorrectFileLinks.Add(e);
                }
            }
        }

        /// <summary>
        /// Makes two passes that append to the same list, first interactive touch rectangles and
        /// then plain ones; each pass re-sorts and recomputes hasSequency, so the final value
        /// reflects both kinds together.
        /// </summary>
        protected virtual void CopyObjectsToList()
        {
            CopyObjectsToList(this.GetType(), typeof(InteractiveTouchRectangleObject));
            CopyObjectsToList(this.GetType(), typeof(TouchRectangleObject));
        }

        /// <summary>
        /// Appends matching rectangles to objectsDuplication without clearing it; a caller that
        /// wants a fresh set assigns a new list first, as ActionToJumpToOtherSliceWhenPractice
        /// does. Only objects sitting directly inside an ImageSection on the motherboard are
        /// examined.
        /// </summary>
        protected void CopyObjectsToList(Type procedureType, Type targetWhiteboardObjectType)
        {
            if (objectsDuplication == null)
            {
                objectsDuplication = new List<ISequencyRectangle>();
            }

            foreach (var child in ((Canvas)_Target).Children)
            {
                if (child is ImageSection)
                {

                    ImageSection imgSection = (ImageSection)child;
                    foreach (var childOneImgSection in imgSection.Children)
                    {

                        if (childOneImgSection is ISequencyRectangle)
                        {
                            // The runtime type must equal the target type exactly, so subclasses
                            // are not collected, and nothing is collected when procedureType is
                            // not this slice's own type.
                            if (_procedureSliceType == procedureType.ToString() && childOneImgSection.GetType() == targetWhiteboardObjectType)
                            {
                                var target=(ISequencyRectangle)childOneImgSection;

                                ((WhiteboardObjectBase)target).SetCompareField(2);
                                    
                                objectsDuplication.Add(target);
                            }
                        }
                    }
                }
            }

            // Sort uses the elements' default comparison. Example: indexes 1, 2, 3 give
            // hasSequency true; indexes 1, 3, 4 fail at the second entry and give false; a single
            // rectangle or none also gives false.
            if (objectsDuplication.Count > 1)
            {
                objectsDuplication.Sort();
                for (int j = 0; j < objectsDuplication.Count; j++)
                {
                    if (objectsDuplication[j].RectangleOrderIndex == (j + 1))
                        hasSequency = true;
                    else
                    {
                        hasSequency = false;
                        break;
                    }
                }
                    

            }
            else
            {
                hasSequency = false;
            }

        }

        /// <summary>
        /// Judges one action raised by a whiteboard object. It does nothing while the user may not
        /// react; it opens attached files even when playback is stopped; and it judges answers only
        /// while playing and while ActionComplete has a subscriber.
        /// </summary>
        protected virtual void ActionCondition(object sender, EventArgs e)
        {
            if (!PlayFunction.PlayController.CanUserReaction)
                return;

            WhiteboardObjectBase objectBase = sender as WhiteboardObjectBase;

            if (objectBase != null)
            {

                if (objectBase is AdditionalFileObject)
                {
                    AdditionalFileObject additionalObject = (AdditionalFileObject)objectBase;
                    // Calls the host page's OpenFileCMD JavaScript function with the resolved
                    // resource path, then stops, so a file object is never judged as an answer.
                    HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(additionalObject.PathFileName));
                    return;
                }
            }

            if (PlayFunction.playState != PlayState.Playing)
            {
                return;
            }
            else
            {
                // Action answers carry no typed input, so the input answer is cleared before
                // logging.
                StepInfoOfThisSlice.inputAns = "";
                if (ActionComplete != null)
                {
                    // A sender that is not a whiteboard object counts as a wrong answer and goes
                    // to the outer else branch.
                    if (objectBase != null)
                    {
                        StepInfoOfThisSlice.keyName = objectBase.Name;

                        // Only touch rectangles are judged here; any other whiteboard object logs
                        // nothing and changes no state.
                        if (objectBase is InteractiveTouchRectangleObject || objectBase is TouchRectangleObject)
                        {
                            // The list is refilled if it is empty, and its front entry is the
                            // rectangle expected next.
                            objectsDuplication.Sort();
                            if (objectsDuplication.Count == 0)
                                CopyObjectsToList();
                            ISequencyRectangle objectDuplication = objectsDuplication[0];
                            // In sequence mode the test does not check which object raised the
                            // event. It looks in PlayFunction.SelectedItemList for a rectangle
                            // whose order index equals the expected one's and whose Identifier is
                            // still unanswered. Example: if the front rectangle has order 2 and
                            // the selected list holds the order-2 rectangle with an unanswered id,
                            // the answer is correct.
                            if (hasSequency)
                            {
                                var count = -1;
                                var itemTarget = objectBase as InteractiveTouchRectangleObject;
                                if (itemTarget != null) { count = itemTarget.RectangleOrderIndex; }

                                var itemTarget2 = objectBase as TouchRectangleObject;
                                if (itemTarget2 != null) { count = itemTarget2.RectangleOrderIndex; }

                                var target = from s in PlayFunction.SelectedItemList
                                             where s is InteractiveTouchRectangleObject
                                             where (((InteractiveTouchRectangleObject)s).RectangleOrderIndex == objectDuplication.RectangleOrderIndex)
                                             select s;

                                var source = from i in target
                                             join c in corelationItemsDuplication on ((InteractiveTouchRectangleObject)i).Identifier equals c.Identifier
                                             select c;

                                // Falls back to plain touch rectangles when no interactive one
                                // matched.
                                if(source.Count() == 0)
                                {
                                    var target1 = from s in PlayFunction.SelectedItemList
                                                 where s is TouchRectangleObject
                                                 where (((TouchRectangleObject)s).RectangleOrderIndex == objectDuplication.RectangleOrderIndex)
                                                 select s;

                                    source = from i in target1
                                                 join c in corelationItemsDuplication on ((TouchRectangleObject)i).Identifier equals c.Identifier
                                                 select c;
                                }

                                if (source.Count() > 0)
                                {
                                    StepInfoOfThisSlice.answer = "Y";

                                    OperationActionLog.StepEvent(StepInfoOfThisSlice);

                                    // Consumes the answer: removes the matched correlation item
                                    // and the front rectangle, ticks the object, hides its
                                    // sequence number and its colour, and then shows the correct
                                    // window, whose path ends in AfterCorrect.
                                    CorelationItemStructure item = source.First();
                                    corelationItemsDuplication.Remove(item);
                                    objectsDuplication.RemoveAt(0);
                                    ShowHook(objectBase);
                                    objectBase.ShowSequency(false);
                                    ShowColor(objectBase.Identifier, false);
                                    ShowCorrectMessageWindow(objectBase);

                                    // Refills the rectangle list once either working list runs
                                    // out, so that objectsDuplication[0] stays usable for the next
                                    // action.
                                    if (corelationItemsDuplication.Count == 0 || objectsDuplication.Count == 0)
                                        CopyObjectsToList();
                                }
                                else
                                {
                                    // Wrong answer: logs N, shows the error window, and counts the
                                    // miss; on the third miss the counter resets to 0 and the
                                    // expected rectangle is coloured, with its number shown as
                                    // well in sequence mode. Earlier misses clear every colour (a
                                    // null id means all) and hide that number.
                                    StepInfoOfThisSlice.answer = "N";

                                    OperationActionLog.StepEvent(StepInfoOfThisSlice);

                                    ShowErrorMessageWindow();
                                    var objectBaseDuplicate = objectsDuplication[0] as WhiteboardObjectBase;
                                    _errorTimeCount = _errorTimeCount + 1;
                                    if (_errorTimeCount >= 3)
                                    {
                                        _errorTimeCount = 0;
                                        ShowColor(objectBaseDuplicate.Identifier, true);
                                        if (hasSequency)
                                        {
                                            objectBaseDuplicate.ShowSequency(true);
                                        }

                                    }
                                    else
                                    {
                                        ShowColor(null, false);
                                        objectBaseDuplicate.ShowSequency(false);
                                    }

                                }

                            }
                            else
                            {

                                // In unordered mode the acting object's own Identifier is checked
                                // first; if it is still unanswered the action is correct, and the
                                // front rectangle is dropped whichever rectangle was touched.
                                var source = corelationItemsDuplication.Where(k => k.Identifier == objectBase.Identifier);
                                if (source.Count() > 0)
                                {
                                    StepInfoOfThisSlice.answer = "Y";

                                    OperationActionLog.StepEvent(StepInfoOfThisSlice);

                                    CorelationItemStructure item = source.First();
                                    corelationItemsDuplication.Remove(item);
                                    objectsDuplication.RemoveAt(0);
                                    ShowHook(objectBase);
                                    objectBase.ShowSequency(false);
                                    ShowColor(objectBase.Identifier, false);
                                    ShowCorrectMessageWindow(objectBase);

                                }
                                else
                                {

                                    // Otherwise any selected whiteboard object with an unanswered
                                    // Identifier counts as correct; if none matches, nothing is
                                    // logged and no error window is shown.
                                    var target = from k in PlayFunction.SelectedItemList
                                                 where k is WhiteboardObjectBase
                                                 select k;

                                    var source2 = from s in target
                                                  join c in corelationItemsDuplication on ((WhiteboardObjectBase)s).Identifier equals c.Identifier
                                                  select c;

                                    if (source2.Count() > 0)
                                    {
                                        StepInfoOfThisSlice.answer = "Y";

                                        OperationActionLog.StepEvent(StepInfoOfThisSlice);

                                        CorelationItemStructure item = source2.First();
                                        corelationItemsDuplication.Remove(item);
                                        objectsDuplication.RemoveAt(0);
                                        ShowHook(objectBase);
                                        objectBase.ShowSequency(false);
                                        ShowColor(objectBase.Identifier, false);
                                        ShowCorrectMessageWindow(objectBase);

                                    }
                                }

                                if (corelationItemsDuplication.Count == 0 || objectsDuplication.Count == 0)
                                    CopyObjectsToList();


                            }


                        }
                    }
                    else
                    {
                        // Wrong answer from a sender that is not a whiteboard object. On the third
                        // miss the counter resets; in sequence mode the front rectangle's number
                        // and colour are revealed, and otherwise every rectangle is coloured.
                        // Below three, all colours are cleared and the front number is hidden.
                        StepInfoOfThisSlice.answer = "N";

                        OperationActionLog.StepEvent(StepInfoOfThisSlice);

                        ShowErrorMessageWindow();
                        _errorTimeCount = _errorTimeCount + 1;
                        if (_errorTimeCount >= 3)
                        {
                            _errorTimeCount = 0;
                            if (hasSequency)
                            {
                                ((WhiteboardObjectBase)objectsDuplication[0]).ShowSequency(true);
                                ShowColor(((WhiteboardObjectBase)objectsDuplication[0]).Identifier, true);
                            }
                            else
                            {
                                ShowColor(null, true);
                            }
                        }
                        else
                        {
                            ShowColor(null, false);
                            ((WhiteboardObjectBase)objectsDuplication[0]).ShowSequency(false);
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Restores the working state from the master list and rebuilds the rectangle list from the
        /// motherboard, so that a later visit to this slice starts with nothing answered;
        /// OnErrorGoto calls it before switching slices.
        /// </summary>
        protected virtual void ActionToJumpToOtherSliceWhenPractice()
        {
            corelationItemsDuplication = new List<CorelationItemStructure>();
            foreach (CorelationItemStructure item in corelationItems)
            {
                corelationItemsDuplication.Add(item);
            }
            objectsDuplication = new List<ISequencyRectangle>();
            CopyObjectsToList();
        }

        /// <summary>
        /// Runs after each correct answer. When no correlation items remain, it refills the working
        /// list from the master list and raises ActionComplete; otherwise it calls
        /// SetTextBoxFocusMethod for the next input.
        /// </summary>
        protected virtual void AfterCorrect(WhiteboardObjectBase objectBase)
        {
            if (corelationItemsDuplication.Count == 0)
            {
                corelationItemsDuplication = new List<CorelationItemStructure>();
                foreach (CorelationItemStructure item in corelationItems)
                {
                    corelationItemsDuplication.Add(item);
                }
                ActionComplete(objectBase, new EventArgs());
                objectBase = null;
            }
            else
            {
                SetTextBoxFocusMethod();
            }
        }

        /// <summary>
        /// Shows the tick on either kind of touch rectangle; other object types are left unchanged.
        /// </summary>
        private void ShowHook(WhiteboardObjectBase objectBase)
        {
            if (objectBase is InteractiveTouchRectangleObject)
            {
                InteractiveTouchRectangleObject imagePicture = objectBase as InteractiveTouchRectangleObject;
                imagePicture.ShowTick(true);
            }

            if (objectBase is TouchRectangleObject)
            {
                TouchRectangleObject imagePicture = objectBase as TouchRectangleObject;
                imagePicture.ShowTick(true);
            }
        }

        /// <summary>
        /// Hook for the motherboard's mouse-up event; the base slice does nothing.
        /// </summary>
        protected virtual void OnMouseLeftButtonUpEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// In practice mode under the operating launch mode, when playback is not running, all hint
        /// flags except _canShowColor are cleared first. The tick, colour and hand flags are then
        /// applied to every interactive touch rectangle inside an ImageSection; plain touch
        /// rectangles are not affected.
        /// </summary>
        public virtual void ShowHints()
        {
            if (Config.SelectedLaunchMode == LaunchMode.Operating)
            {
                if (PlayFunction.OpMode == OperationMode.Practice)
                {
                    if (PlayFunction.playState != PlayState.Playing)
                    {
                        _canShowHandImage = false;
                        _canShowRectangle = false;
                        _canShowTextBox = false;
                        _canShowConnector = false;
                        _cankeyInText = false;
                        _canShowTextHint = false;
                        _canShowAnswerHook = false;
                    }
                }
            }

            foreach (var firstChild in ((Canvas)_Target).Children)
            {
                if (firstChild is ImageSection)
                {
                    foreach (var secondChild in ((Canvas)firstChild).Children)
                    {
                        if (secondChild is InteractiveTouchRectangleObject)
                        {
                            ((InteractiveTouchRectangleObject)secondChild).ShowTick(_canShowAnswerHook);
                            ((InteractiveTouchRectangleObject)secondChild).ShowColor(_canShowRectangle);
                            ((InteractiveTouchRectangleObject)secondChild).ShowHand(_canShowHandImage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies _canShowColor to interactive, plain and jump rectangles alike. Example: with
        /// _answerID "A", only rectangles whose Identifier is "A" change, and with no _answerID,
        /// all of them change.
        /// </summary>
        public virtual void ShowColor()
        {
            foreach (var firstChild in ((Canvas)_Target).Children)
            {
                if (firstChild is ImageSection)
                {
                    foreach (var secondChild in ((Canvas)firstChild).Children)
                    {

                        if (secondChild is InteractiveTouchRectangleObject)
                        {
                            if (string.IsNullOrEmpty(_answerID))
                                ((InteractiveTouchRectangleObject)secondChild).ShowColor(_canShowColor);
                            else
                            {
                                if (_answerID == ((InteractiveTouchRectangleObject)secondChild).Identifier)
                                    ((InteractiveTouchRectangleObject)secondChild).ShowColor(_canShowColor);
                            }
                        }

                        if (secondChild is TouchRectangleObject)
                        {
                            if (string.IsNullOrEmpty(_answerID))
                                ((TouchRectangleObject)secondChild).ShowColor(_canShowColor);
                            else
                            {
                                if (_answerID == ((TouchRectangleObject)secondChild).Identifier)
                                    ((TouchRectangleObject)secondChild).ShowColor(_canShowColor);
                            }
                        }

                        if (secondChild is JumpRectangleObject)
                        {
                            if (string.IsNullOrEmpty(_answerID))
                                ((JumpRectangleObject)secondChild).ShowColor(_canShowColor);
                            else
                            {
                                if (_answerID == ((JumpRectangleObject)secondChild).Identifier)
                                    ((JumpRectangleObject)secondChild).ShowColor(_canShowColor);
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Same walk as ShowColor() but with explicit arguments; ActionCondition passes a null id
        /// to mean every rectangle.
        /// </summary>
        public virtual void ShowColor(string id, bool showColor)
        {
            foreach (var firstChild in ((Canvas)_Target).Children)
            {
                if (firstChild is ImageSection)
                {
                    foreach (var secondChild in ((Canvas)firstChild).Children)
                    {

                        if (secondChild is InteractiveTouchRectangleObject)
                        {
                            if (string.IsNullOrEmpty(id))
                                ((InteractiveTouchRectangleObject)secondChild).ShowColor(showColor);
                            else
                            {
                                if (id == ((InteractiveTouchRectangleObject)secondChild).Identifier)
                                    ((InteractiveTouchRectangleObject)secondChild).ShowColor(showColor);
                            }
                        }

                        if (secondChild is TouchRectangleObject)
                        {
                            if (string.IsNullOrEmpty(id))
                                ((TouchRectangleObject)secondChild).ShowColor(showColor);
                            else
                            {
                                if (id == ((TouchRectangleObject)secondChild).Identifier)
                                    ((TouchRectangleObject)secondChild).ShowColor(showColor);
                            }
                        }

                        if (secondChild is JumpRectangleObject)
                        {
                            if (string.IsNullOrEmpty(id))
                                ((JumpRectangleObject)secondChild).ShowColor(showColor);
                            else
                            {
                                if (id == ((JumpRectangleObject)secondChild).Identifier)
                                    ((JumpRectangleObject)secondChild).ShowColor(showColor);
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Builds the error window from the localized message and the file links, and replaces its
        /// content with the custom XAML when one is set. With ErrorMode "NoErrorMsg" the window is
        /// never shown, so the OnErrorGoto jump that normally follows its closing does not happen.
        /// </summary>
        public virtual void ShowErrorMessageWindow()
        {
            ErrorMsgWindow window = new ErrorMsgWindow();
            window.SetErrorMsg(Localization.ThisStepWrongMsg);
            window.SetFileLink(_FileLinks);
            // Closing the window leads through ErrorMessageWindowClosed to OnErrorGoto.
            window.Closed += ErrorMessageWindowClosed;
            if (_ErrorMessageBySelf != "")
            {
                window.ErrorMessageContent.Xaml = _ErrorMessageBySelf.MarginFilter();
            }

            if (this._ErrorMode != "NoErrorMsg")
            {

                // When the window has a file to open automatically, it opens that file without
                // showing itself and calls OnErrorGoto directly instead of waiting for Closed.
                if (string.IsNullOrEmpty(window.FiletoOpenAutomatically)) //no file autoplay, this usually used when we show message window for user interaction
                {
                    window.Show();
                    
                }
                else
                {
                    window.OpenFileDirectly();
                    OnErrorGoto();
                }
            }

        }

        /// <summary>
        /// Mirrors the error window for a correct answer; every route except the automatic file
        /// opening reaches AfterCorrect, either when the window closes or at once when CorrectMode
        /// is "NoMsg".
        /// </summary>
        public virtual void ShowCorrectMessageWindow(WhiteboardObjectBase objectBase)
        {
            var window = new CorrectMsgWindow();
            window.SetErrorMsg(Localization.ThisStepCorrectMsg);

            if (_CorrectFileLinks != null)
            {
                if (_CorrectFileLinks.Count > 0)
                {
                    window.SetFileLink(_CorrectFileLinks);
                }
            }

            window.Closed += (sender, args) =>
            {
                // Trigger setting "0" returns keyboard focus to the toolbar before the correct
                // answer is processed further.
                if (Config.InteractiveProcedureSliceEventTrigger == "0")
                {
                    CalvaVo.ToolBar.Focus();
                }

                AfterCorrect(objectBase);
            };

            if (_CorrectMessageBySelf != "")
            {
                window.ErrorMessageContent.Xaml = _CorrectMessageBySelf.MarginFilter();
            }

            if (this._CorrectMode != "NoMsg")
            {
                if (string.IsNullOrEmpty(window.FiletoOpenAutomatically)) window.Show(); //no file autoplay, this usually used when we show message window for user interaction
                else
                {
                    window.OpenFileDirectly();
                }
            }
            else
            {
                AfterCorrect(objectBase);
            }
        }

        /// <summary>
        /// Hook called by AfterCorrect while correlation items remain; empty in the base slice.
        /// </summary>
        public virtual void SetTextBoxFocusMethod()
        {
        }

        /// <summary>
        /// Hook for slices that collect typed input; empty in the base slice.
        /// </summary>
        public virtual void ShowInputDialog()
        {
        }

        /// <summary>
        /// Saves every direct child of the motherboard that implements ISaveable under a
        /// ProcedureSlice/WhiteboardObjectList element; other children are skipped.
        /// </summary>
        public virtual XElement SaveUserSettings()
        {
            XElement element = new XElement("ProcedureSlice");
            XElement whiteboardObjectListElement = new XElement("WhiteboardObjectList");
            foreach (var child in ((Canvas)_Target).Children)
            {
                var x = child as ISaveable;
                if (x != null)
                {
                    var objectElement = x.SaveObject();
                    whiteboardObjectListElement.Add(objectElement);
                }
            }
            element.Add(whiteboardObjectListElement);
            return element;
        }

        /// <summary>
        /// Returns focus to the toolbar when the trigger setting is "0", then applies any
        /// configured error jump.
        /// </summary>
        protected virtual void ErrorMessageWindowClosed(object sender, EventArgs e)
        {
            if (Config.InteractiveProcedureSliceEventTrigger == "0")
            {
                CalvaVo.ToolBar.Focus();
            }
            OnErrorGoto();
        }

        /// <summary>
        /// Looks up the project's slice whose SliceIdentifier equals the configured error target.
        /// If one is found, this slice's working state is reset and the project moves to that
        /// slice's SliceIndex; an empty target or no match does nothing.
        /// </summary>
        protected virtual void OnErrorGoto()
        {
            if (!string.IsNullOrEmpty(_OnErrorNextProcedureSliceindex))
            {
                var procedureSlice = PlayFunction.PlayController.Project.ProcedureList.ProcedureSlice.FirstOrDefault(e => e.SliceIdentifier == this._OnErrorNextProcedureSliceindex);
                if (procedureSlice != null)
                {
                    ActionToJumpToOtherSliceWhenPractice();
                    int tempSliceIndex = ((GeneralProcedureSlice)procedureSlice).SliceIndex;
                    PlayFunction.PlayController.Project.CurrentSliceIndex = tempSliceIndex;
                }
            }
        }

        /// <summary>
        /// Renders the motherboard with its own render transform into a bitmap; returns null when
        /// there is no motherboard or when rendering throws.
        /// </summary>
        public virtual WriteableBitmap CopyMotherboard()
        {
            try
            {
                if (_Target != null)
                {
                    Transform trans = ((Canvas)_Target).RenderTransform;
                    WriteableBitmap wt = new WriteableBitmap((Canvas)_Target, trans);
                    return wt;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Renders half of the motherboard: a temporary container half as wide and just as tall
        /// holds the motherboard, and "left" or "right" moves it so the chosen half lies inside the
        /// container. Any other pos leaves its position unchanged.
        /// </summary>
        public virtual WriteableBitmap CopyMotherboard(string pos)
        {
            Canvas ContainerCanvas = new Canvas();
            ContainerCanvas.Width = (((DefaultMotherboard)_Target).Bounds.Width / 2) - 0;
            ContainerCanvas.Height = ((DefaultMotherboard)_Target).Bounds.Height;

            Canvas ChildCanvas = new Canvas();
            ChildCanvas = _Target as Canvas;

            ContainerCanvas.Children.Add(ChildCanvas);

            switch (pos)
            {
                case "left":
                    ChildCanvas.SetValue(Canvas.LeftProperty, (double)0);
                    ChildCanvas.SetValue(Canvas.TopProperty, (double)0);
                    break;
                case "right":
                    // Shifts left by half the width. Example: a width of 1024 gives a 512-wide
                    // container and Left = -512, so the right half is the part that fills the
                    // container.
                    ChildCanvas.SetValue(Canvas.LeftProperty, (double)((((DefaultMotherboard)ChildCanvas).Bounds.Width / 2) * -1) + 0);
                    ChildCanvas.SetValue(Canvas.TopProperty, (double)0);
                    break;
                default:
                    break;
            }

            if (ChildCanvas != null)
            {
                try
                {
                    Transform trans = ContainerCanvas.RenderTransform;
                    WriteableBitmap wt = new WriteableBitmap(ContainerCanvas, trans);
                    // Detaches the motherboard from the temporary container after rendering; the
                    // Left and Top values set above stay on it.
                    ContainerCanvas.Children.Remove(ChildCanvas);
                    return wt;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Hook for slices that play video; empty in the base slice.
        /// </summary>
        public virtual void ReloadVideo()
        {
        }
    }
}
