/*
 * Builds one interactive book page from its XML element and checks the student's answers on it.
 * LoadXML reads the page attributes, creates the motherboard that draws the page, wires its load,
 * action and mouse-up events, and fills working lists of expected rectangles and correlation
 * items. Each action arrives in ActionCondition, which passes answer taps to SequenceProcess,
 * where they are matched against the head of the expected list and the outstanding correlation
 * items, or to the group logic that logs per-group answer states. A right answer goes through
 * ShowCorrectMessageWindow to AfterCorrect, which raises ActionComplete when no correlation item
 * is left or the tapped object ends the page. A wrong answer opens the error window and counts
 * toward ErrorCount, the hint threshold. Window openings and closings are broadcast through
 * sendBookSyncMessage, and syncWhiteBoradObject acts on the same keywords.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Controls;
using eBook.Utility;
using System.Windows.Media;
using eBook.Control;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Input;
using System.Windows.Browser;
using eBook.Buttons.ClickFunction;
using eBook.Model.Object;
using System.Text;

namespace eBook.Model
{
    /// <summary>
    /// Base for the page kinds. _procedureSliceType holds the runtime type name, so the subclass
    /// checks in LoadXML and CopyObjectsToList compare against the actual subclass, not this class.
    /// </summary>
    public class GeneralProcedureSlice : IProcedureSlice
    {
        /// <summary>
        /// Raised by AfterCorrect when the page is finished. ActionCondition drops every answer tap
        /// while nothing subscribes to it.
        /// </summary>
        public EventHandler ActionComplete;
        public EventHandler CompleteThisStepEvent;
        public bool IsAnswered=false;
        /// <summary>
        /// One record object reused for every logged step. Callers overwrite answer, identifier,
        /// keyName and inputAns before each StepEvent, so a step logged without setting one of them
        /// carries the value from the previous tap.
        /// </summary>
        protected StepArgsOfEachSlice StepInfoOfThisSlice = new StepArgsOfEachSlice() { answer = "Y" };
        /// <summary>
        /// Step log sink. StepEvent receives StepInfoOfThisSlice with answer Y or N from
        /// SelectInGroup, SequenceProcess and the background-miss path in ActionCondition.
        /// </summary>
        public OperationActionEvent OperationActionLog = new OperationActionEvent();
        protected string _procedureSliceType;//決定程序段落的類別
        /// <summary>
        /// Raised after the motherboard reports that its image or video has loaded, with this slice
        /// as the sender.
        /// </summary>
        public EventHandler ImageLoaded, VideoLoaded;
        /// <summary>
        /// After LoadXML this holds the error-limit-area flag of the first ImageSection only.
        /// </summary>
        public bool IsUsingErrorLimitArea = false;
        //以下資料統一來自於BookProjectCombine.xml
        protected string _FormatterType;//若所有互動句柄都執行完畢, 須自動跳到的下一段落類別
        protected int _IntervalSeconds;//此散文的語音段落更新時間
        protected int _TotalSeconds;//此散文的語音自動撥放總時間
        protected string _CustomNextProcedureSliceIndex;//自行 paste的程序段落名稱中的 Variable欄位名稱值
        protected string _Description;//此散文的文字內容
        protected string _ErrorMode;//此散文的錯誤訊息提醒方式
        protected string _CorrectMode;//此散文的正解訊息提醒方式
        protected string _BackgroundImage;//此散文的背景圖名稱
        protected string _SliceIdentifier;//此散文的唯一編號
        protected string _OnErrorNextProcedureSliceindex;//當 _ErrorMode設定為"跳到指定段落編號"時，欲跳至的程序段落編號
        protected string _SliceCanShowOnErrorPromptAnswerDialog;//說明此程序段落的錯誤是否要顯示提示答案對話窗;若是，則填入"True";若否，則填入"False"
        protected string _EnableAutoExplainVoice;//此散文成語音模式時,是否每當此散文載入之後即自動撥放語音(此功能須搭配novospeech的語音才可以)
        protected string _ExplainText;//此散文分段後的會被novospeech撥放的字串
        protected string _ErrorMessageBySelf;//當 _ErrorMode設定為"自行輸入專屬的錯誤訊息"時，自行輸入的錯誤訊息
        protected string _CorrectMessageBySelf;//自行輸入的正解訊息
        protected string _SliceThumbnail;//當此段落被加入目錄時,需指定以該段落的哪個背景圖顯示為縮圖(該背景圖要先註冊成檔案連結)
        //2012.06.21;EVERY SLICE shows correct&wrong hints
        protected string _AdditionalObjectOrderEnable;
        /// <summary>
        /// Full type name of the owning project. LoadXML switches on it to choose the motherboard
        /// class, so it must be set before LoadXML runs.
        /// </summary>
        private string _parentType;

        //2012.06.21;hint variables
        protected bool hasErrorLimitArea = false;
        protected bool _canShowHandImage = false;//若學生按下預設提示鍵,是否要在物件左方出現手指提示圖
        protected bool _canShowRectangle = false;
        protected bool _canShowTextBox = false;
        protected bool _canShowConnector = false;
        protected bool _cankeyInText = false;
        protected bool _canShowTextHint = false;//若使用者請求提示若答案為文字格式,是否可以用底線的方式呈現	
        /// <summary>
        /// 若使用者請求提示若學生作答為固定選項題-選擇題,是否可以把正確答案打勾顯示出來	
        /// </summary>
        protected bool _canShowAnswerHook = false;
        /// <summary>
        /// When null or empty, ShowColor() colours every answerable rectangle; otherwise it colours
        /// only the one whose Identifier equals this value.
        /// </summary>
        protected string _answerID = null;
        protected bool _canShowColor = false;
        private bool enable = true;
        public bool Enable
        {
            get { return enable; }
            set {
                enable = value; }
        }
        /// <summary>
        /// Set from the IsCorrectAllToFeedback attribute, where only "1" turns it on. When on, the
        /// correct window and correct sound wait until every correlation item has been answered.
        /// </summary>
        public bool IsCorrectAllToFeedback = false;

        //2012.06.30 add for correct message window
        private string _correctMusicFileName;
        /// <summary>
        /// 此段落的正解音效檔(Mp3)
        /// </summary>
        public string CorrectMusicFileName
        {
            get { return _correctMusicFileName; }
            set {
                _correctMusicFileName = value; }
        }
        private string _errorMusicFileName;
        /// <summary>
        /// 此段落的錯誤音效檔(Mp3).注意:此程序段落回自動播放錯誤音效檔
        /// </summary>
        public string ErrorMusicFileName
        {
            get { return _errorMusicFileName; }
            set {
                _errorMusicFileName = value; }
        }

        //點選關卡完成的按鈕需要把選取題目的群組和自動撥放的語音先播報完
        public List<ObjectGroup> InteractionObjectGroupList = new List<ObjectGroup>();

        /// <summary>
        /// Set at the end of every loadInteractionObjectGroupList call, including one that threw,
        /// so the XML groups are read at most once.
        /// </summary>
        public bool alreadyReadInteractionObjectGroupList = false;

        /// <summary>
        /// Section grade written by FinishTest and FinalTestButtonClick and compared against rule
        /// targets in RuleCheck. It stays 0 until one of them runs.
        /// </summary>
        private float PartGrade = 0f;


        /// <summary>
        /// Cache flag for IsContainExamFinishButton. Once it is set, the public field
        /// IsContainExamFinishBtn is returned without searching the motherboard again.
        /// </summary>
        private bool isCheckedFinishButton = false; 
        public bool IsContainExamFinishBtn = false;
        /// <summary>
        /// Set by LoadXML when the first ImageSection holds an exam finish button.
        /// </summary>
        public bool IsSectionFinish = false;
        /// <summary>
        /// Rule chosen by the last FinalTestButtonClick, or null when no rule matched.
        /// </summary>
        public Rule AppliedActions = null;
        /// <summary>
        /// Looks for an ExamFinishRectangleObject in the first ImageSection of the motherboard
        /// only. Returns false at once when the motherboard is not a DefaultMotherboard or has no
        /// ImageSection.
        /// </summary>
        public bool IsContainExamFinishButton()
        {
            if (isCheckedFinishButton)
                return IsContainExamFinishBtn;
            bool containExamFinishButton = false;
            if (this != null)
            {
                var motherboard = Motherboard as DefaultMotherboard;
                if (motherboard == null) return false;
                var imagesection = motherboard.Children.Where(i => i is ImageSection).FirstOrDefault();
                if (imagesection == null) return false;
                var imagesections = imagesection as ImageSection;
                if (imagesections == null) return false;
                var files = imagesections.Children.Where(i => i is ExamFinishRectangleObject);
                if (files.Count() > 0) containExamFinishButton = true;
            }
            isCheckedFinishButton = true;
            IsContainExamFinishBtn = containExamFinishButton;
            return IsContainExamFinishBtn;
        }

        /// <summary>
        /// Builds one ObjectGroup for each Group element under InteractionObjectGroupList in the
        /// stored page XML. Each group is offered every WhiteboardObjectBase from every
        /// ImageSection through AddWhiteboardObjectsToList, and only groups whose Record is true
        /// are kept. An exception is shown in a message box, and any groups added before it remain
        /// in the list.
        /// </summary>
        public void loadInteractionObjectGroupList()
        {
            if (alreadyReadInteractionObjectGroupList)
            {
                return;
            }
            try
            {

                if (this._XmlElement.Element("InteractionObjectGroupList") != null)
                {
                    if (this._XmlElement.Element("InteractionObjectGroupList").Element("Group") != null)
                    {
                        foreach (var wbNode in this._XmlElement.Element("InteractionObjectGroupList").Elements("Group"))
                        {
                            // Each group is built from its own XML node and tagged with this
                            // page's runtime type name and its FormatterType.
                            var tmpObjectGroup = new ObjectGroup(wbNode);
                            tmpObjectGroup.SliceType = this.GetType().ToString();
                            tmpObjectGroup.ProcedureSliceType = this.FormatterType;
                            var motherboard = Motherboard as DefaultMotherboard;
                            if (motherboard != null)
                                foreach (UIElement container in motherboard.Children)
                                    if (container is ImageSection)
                                    {
                                        var imageSection = container as ImageSection;
                                        foreach (UIElement wo in imageSection.Children)
                                            if (wo is WhiteboardObjectBase)
                                            {
                                                var wb = wo as WhiteboardObjectBase;
                                                tmpObjectGroup.AddWhiteboardObjectsToList(wb);
                                            }
                                    }
                            // StepID takes the motherboard's SliceIndex, which ties every group to
                            // this page's position.
                            tmpObjectGroup.StepID = (this.Motherboard as DefaultMotherboard).SliceIndex;
                            // Groups with Record false are dropped, so IsUsingGroup and IsInGroup
                            // never see them.
                            if (tmpObjectGroup.Record) InteractionObjectGroupList.Add(tmpObjectGroup);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("loadInteractionObjectGroupList Error " + e.ToString());
            }
            alreadyReadInteractionObjectGroupList = true;
        }
        /// <summary>
        /// Uses the same group construction as loadInteractionObjectGroupList, for one XML node,
        /// and is called by LoadXML. The record argument forces the group into the list even when
        /// its own Record is false. It reads _Target as a DefaultMotherboard, so LoadXML must have
        /// created the motherboard first.
        /// </summary>
        private void SetGroup(XElement WhiteboardObject, bool record)
        {
            var tmpObjectGroup = new ObjectGroup(WhiteboardObject);
            tmpObjectGroup.SliceType = this.GetType().ToString();
            tmpObjectGroup.ProcedureSliceType = this.FormatterType;
            foreach (UIElement container in (_Target as DefaultMotherboard).Children)
                if (container is ImageSection)
                {
                    var imageSection = container as ImageSection;
                    foreach (UIElement wo in imageSection.Children)
                        if (wo is WhiteboardObjectBase)
                        {
                            var wb = wo as WhiteboardObjectBase;
                            tmpObjectGroup.AddWhiteboardObjectsToList(wb);
                        }
                }
            tmpObjectGroup.StepID = (this.Motherboard as DefaultMotherboard).SliceIndex;
            // Ex. the fallback group LoadXML builds from the whole object list is added even with
            // its own Record false, because LoadXML passes true.
            if (tmpObjectGroup.Record||record) InteractionObjectGroupList.Add(tmpObjectGroup);
        }

        /// <summary>
        /// True when at least one group has Record set; an empty list gives false. Ex. groups with
        /// Record false and true give true.
        /// </summary>
        public bool IsUsingGroup()
        {
            bool result = false;
            if (InteractionObjectGroupList.Count > 0)
            {
                foreach (var item in InteractionObjectGroupList)
                {
                    result = result || item.Record;

                }
            }
            return result;
        }

        public bool isContainOperationItem = false;
        private bool ischeckedoperation=false;
        /// <summary>
        /// An exact InteractiveProcedureSlice always counts. Its subclasses fail the exact type
        /// test and are searched like any other page, for an InteractiveTouchRectangleObject in the
        /// first ImageSection only.
        /// </summary>
        public bool IsContainOperationItem()
        {
            if (ischeckedoperation)
                return isContainOperationItem;
            bool containOperationItem = false;
            if (this != null)
            {
                if (this.GetType()== typeof(InteractiveProcedureSlice))
                    containOperationItem = true;
                else
                {
                    var motherboard = Motherboard as DefaultMotherboard;
                    if (motherboard == null) return false;
                    var imagesection = motherboard.Children.Where(i => i is ImageSection).FirstOrDefault();
                    if (imagesection == null) return false;
                    var imagesections = imagesection as ImageSection;
                    if (imagesections == null) return false;
                    var files = imagesections.Children.Where(i => i is InteractiveTouchRectangleObject);
                    if (files.Count() > 0) containOperationItem = true;
                }
            }
            ischeckedoperation = true;
            isContainOperationItem = containOperationItem;
            return isContainOperationItem;
        }

        /// <summary>
        /// An item counts only if a group that contains it also records. Membership only in groups
        /// with Record false gives false.
        /// </summary>
        public virtual bool IsInGroup(string itemID)
        {
            var b = false;
            foreach (var group in InteractionObjectGroupList)
            {
                if (group.IsContain(itemID))
                {
                    if (group.Record)
                    {
                        b = true;
                        break;
                    }
                }
            }
            return b;
        }

        /// <summary>
        /// Every group that contains the item selects it and then reports the item's answer state,
        /// which decides the log entry. For touch rectangles, selected logs Y, none removes the
        /// item's earlier step from the recorder, and any other state logs N. For limited-range
        /// objects, none removes the step and any other state logs N. Items of other types are
        /// selected but not logged.
        /// </summary>
        public virtual void SelectInGroup(WhiteboardObjectBase item)
        {
            foreach (var group in InteractionObjectGroupList)
            {
                if (group.IsContain(item.Identifier))
                {
                    group.Select(item);
                    // The state is read after Select, so it reflects this tap.
                    var x = group.GetAnswerStateOfWB(item.Identifier);
                    if (this != null)
                    {
                        // These extra fields belong to this record only: OtherField is replaced by
                        // a fresh ExtraFields element after each matching group, whether or not a
                        // step was logged.
                        StepInfoOfThisSlice.OtherField.Add(new XElement("Identifier", item.Identifier));
                        StepInfoOfThisSlice.OtherField.Add(new XElement("LoginID", string.Empty));
                        if (item is InteractiveTouchRectangleObject || item is TouchRectangleObject)
                        {
                            if (x == AnswerItemStateOption.selected)
                            {
                                StepInfoOfThisSlice.identifier = item.Identifier;
                                StepInfoOfThisSlice.answer = "Y";
                                OperationActionLog.StepEvent(StepInfoOfThisSlice);
                            }
                            else if (x == AnswerItemStateOption.none)
                                SingletonOperationRecorder.Instance.StepRemove(item.Identifier);
                            else
                            {
                                StepInfoOfThisSlice.identifier = item.Identifier;
                                StepInfoOfThisSlice.answer = "N";
                                OperationActionLog.StepEvent(StepInfoOfThisSlice);
                            }
                        }
                        else if (item is LimitedRangeObject)
                        {
                            if (x == AnswerItemStateOption.none)
                                SingletonOperationRecorder.Instance.StepRemove(item.Identifier);
                            else
                            {
                                StepInfoOfThisSlice.identifier = item.Identifier;
                                StepInfoOfThisSlice.answer = "N";
                                OperationActionLog.StepEvent(StepInfoOfThisSlice);
                            }
                        }
                    }
                    StepInfoOfThisSlice.OtherField = new XElement("ExtraFields");
                }
            }
        }

        /// <summary>
        /// Asks each group to put its items back to their saved state.
        /// ShowHintsFromErrorListWindows calls it after changing item visuals.
        /// </summary>
        public virtual void RestoreItemsStateInGroup()
        {
            foreach (var group in InteractionObjectGroupList)
            {
                group.RestoreItemsState();
            }
        }

        /// <summary>
        /// Marks the correct answers of each group through ShowCorrectBorder. Objects outside all
        /// groups are left unchanged.
        /// </summary>
        public virtual void ShowAnswer()
        {
            foreach (var group in InteractionObjectGroupList)
            {
                group.ShowCorrectBorder();
            }
        }

        #region constructor

        /// <summary>
        /// Leaves the page unloaded: no motherboard, and the correlation and object lists stay null
        /// until LoadXML runs, so members that use them need LoadXML first.
        /// </summary>
        public GeneralProcedureSlice() { }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="el">よみこみ XML</param>
        /// <param name="type">型式</param>
        public GeneralProcedureSlice(XElement el, string type)
        {
            // _parentType is stored before LoadXML because LoadXML picks the motherboard class
            // from it. The step record is filled afterwards because it reads Description and
            // CorelationItems, which LoadXML sets. Without the index argument, SliceIndex stays 0
            // during LoadXML.
            this._parentType = type;
            this._procedureSliceType = this.GetType().ToString();
            LoadXML(el);
            StepInfoOfThisSlice.stepName = this.Description.ExtractPlainTextFromRTBXAML();
            StepInfoOfThisSlice.keyName = "--";
            StepInfoOfThisSlice.answer = "Y";
            StepInfoOfThisSlice.inputAns = "";
            // Ex. two CorelationItem elements give true; an absent CorelationItems element gives
            // false, because LoadCorelationItems then leaves an empty list.
            StepInfoOfThisSlice.hasCorelationItem = this.CorelationItems.Count > 0;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="el">よみこみ XML</param>
        /// <param name="type">型式</param>
        /// <param name="sliceIndex">program序号</param>
        public GeneralProcedureSlice(XElement el, string type, int sliceIndex)
        {
            // Same as the two-argument constructor, but SliceIndex is set before LoadXML, which
            // passes it to LoadMotherboardSectionObjects.
            this._parentType = type;
            SliceIndex = sliceIndex;
            this._procedureSliceType = this.GetType().ToString();
            LoadXML(el);
            StepInfoOfThisSlice.stepName = this.Description.ExtractPlainTextFromRTBXAML();
            StepInfoOfThisSlice.keyName = "--";
            StepInfoOfThisSlice.answer = "Y";
            StepInfoOfThisSlice.inputAns = "";
            StepInfoOfThisSlice.hasCorelationItem = this.CorelationItems.Count > 0;
        }

        /// <summary>
        /// XML よみこみ
        /// </summary>
        /// <param name="el">よみこみ XML</param>
        protected virtual void LoadXML(XElement el)
        {
            // Attributes read with .Value and no null check are required: FormatterType,
            // IntervalSeconds, TotalSeconds, Description, BackgroundImage, SliceIdentifier,
            // SliceCanShowOnErrorPromptAnswerDialog and ErrorMessageBySelf. A missing one throws
            // NullReferenceException. The method then builds the motherboard, scans its first
            // ImageSection, wires events, fills the working lists and, when the V2 loader is off,
            // builds the groups. The element is kept so that loadInteractionObjectGroupList can
            // read its groups later.
            _XmlElement = el;

            // FormatterType is also copied onto every group as ProcedureSliceType.
            _FormatterType = el.Attribute("FormatterType").Value;
            // Both second counts must be integers. Ex. "5" parses, but "5.0" makes int.Parse throw
            // FormatException.
            _IntervalSeconds = int.Parse(el.Attribute("IntervalSeconds").Value);
            _TotalSeconds = int.Parse(el.Attribute("TotalSeconds").Value);
            if (el.Attribute("CustomNextProcedureSliceIndex") != null)
                _CustomNextProcedureSliceIndex = el.Attribute("CustomNextProcedureSliceIndex").Value;
            _Description = el.Attribute("Description").Value;

            // A missing ErrorMode or CorrectMode becomes "NoMsg". ShowErrorMessageWindow sends
            // every mode except NoErrorMsg, Default and ErrorMessageBySelf, this one included, to
            // its file-link branch.
            _ErrorMode = el.Attribute("ErrorMode") != null ? el.Attribute("ErrorMode").Value : "NoMsg";
            _CorrectMode = el.Attribute("CorrectMode") != null ? el.Attribute("CorrectMode").Value : "NoMsg";
            _SliceThumbnail = el.Attribute("SliceThumbnail") != null ? el.Attribute("SliceThumbnail").Value : "";
            _BackgroundImage = el.Attribute("BackgroundImage").Value;
            _SliceIdentifier = el.Attribute("SliceIdentifier").Value;
            if (el.Attribute("OnErrorNextProcedureSliceindex") != null)
                _OnErrorNextProcedureSliceindex = el.Attribute("OnErrorNextProcedureSliceindex").Value;
            _SliceCanShowOnErrorPromptAnswerDialog = el.Attribute("SliceCanShowOnErrorPromptAnswerDialog").Value;

            _ErrorMessageBySelf = el.Attribute("ErrorMessageBySelf").Value;
            _CorrectMessageBySelf = el.Attribute("CorrectMessageBySelf") != null ? el.Attribute("CorrectMessageBySelf").Value : "";
            // A missing attribute gives an empty value, which ActionCondition treats as off
            // because it accepts only the exact text "true".
            AdditionalObjectOrderEnable = el.Attribute("AdditionalObjectOrderEnable") != null ? el.Attribute("AdditionalObjectOrderEnable").Value : "";

            // Swipe is enabled when the attribute is absent or exactly "1". Ex. "0" or "true"
            // disables it.
            _swipetoprevslice = el.Attribute("SwipeToPrevSliceEnable") == null || el.Attribute("SwipeToPrevSliceEnable").Value.Equals("1");
            _swipetonextslice = el.Attribute("SwipeToNextSliceEnable") == null || el.Attribute("SwipeToNextSliceEnable").Value.Equals("1");

            //FlowDirection=\"RightToLeft\"
            #region
            string replaceStr1 = "FlowDirection=\"RightToLeft\"";
            // Right-to-left custom messages are converted in two steps. First the flow attribute
            // becomes an alignment: if the text already has a TextAlignment, both FlowDirection
            // attributes are dropped and Left alignment becomes Right. Otherwise RightToLeft
            // becomes TextAlignment="Right" and LeftToRight is dropped. Then the Span runs are
            // reversed, while the markup before the first Span and after the last one stays in
            // place.
            string replaceStr2 = "FlowDirection=\"LeftToRight\"";
            string TextAlignment;
            if (_CorrectMessageBySelf.Contains(replaceStr1))
            {
                TextAlignment = "TextAlignment";
                if (_CorrectMessageBySelf.Contains(TextAlignment))
                {
                    _CorrectMessageBySelf = _CorrectMessageBySelf.Replace(replaceStr1, "");
                    _CorrectMessageBySelf = _CorrectMessageBySelf.Replace(replaceStr2, "");
                    if (_CorrectMessageBySelf.Contains("TextAlignment=\"Left\""))
                    {
                        _CorrectMessageBySelf = _CorrectMessageBySelf.Replace("TextAlignment=\"Left\"", "TextAlignment=\"Right\"");
                    }
                }
                else
                {
                    // Ex. with no TextAlignment in the text, FlowDirection="RightToLeft" becomes
                    // TextAlignment="Right".
                    _CorrectMessageBySelf = _CorrectMessageBySelf.Replace(replaceStr1, "TextAlignment=\"Right\"");
                    _CorrectMessageBySelf = _CorrectMessageBySelf.Replace(replaceStr2, "");

                }

                List<string> spanList = new List<string>();
                string oriXaml = _CorrectMessageBySelf;
                oriXaml = oriXaml.Replace("<Span>", "<Span>");
                oriXaml = oriXaml.Replace("<Span >", "<Span>");
                // head is everything before the first "<Span", and tail is everything after the
                // last "</Span>"; 7 is the length of "</Span>". Ex.
                // "<P><Span>A</Span><Span>B</Span></P>" gives head "<P>" and tail "</P>".
                string head = oriXaml.Substring(0, oriXaml.IndexOf("<Span"));
                string tail = oriXaml.Substring(oriXaml.LastIndexOf("</Span>") + 7, oriXaml.Length - (oriXaml.LastIndexOf("</Span>") + 7));
                // Cuts spans off the front one at a time, each running from the first "<Span" to
                // the first "</Span>" in what remains. The end > begin test stops the loop when a
                // closing tag comes before the next opening one.
                while (oriXaml.IndexOf("<Span") != -1)
                {
                    var begin = oriXaml.IndexOf("<Span");
                    var end = oriXaml.IndexOf("</Span>") + 7;
                    if (end > begin)
                    {
                        var span = oriXaml.Substring(begin, end - begin);
                        spanList.Add(span);
                        oriXaml = oriXaml.Substring(end, oriXaml.Length - end);
                    }
                    else
                    {
                        break;
                    }

                }
                var spanString = string.Empty;

                // Joins the spans from last to first, so the example becomes
                // "<P><Span>B</Span><Span>A</Span></P>".
                for (var i = spanList.Count - 1 ; i > -1 ; i--)
                {
                    spanString = spanString + spanList[i];
                }
                var result = head + spanString + tail;
                _CorrectMessageBySelf = result;
            }

            // Applies the same alignment rewrite and span reversal to the custom error message.
            if (_ErrorMessageBySelf.Contains(replaceStr1))
            {
                TextAlignment = "TextAlignment";
                if (_ErrorMessageBySelf.Contains(TextAlignment))
                {
                    _ErrorMessageBySelf = _ErrorMessageBySelf.Replace(replaceStr1, "");
                    _ErrorMessageBySelf = _ErrorMessageBySelf.Replace(replaceStr2, "");
                    if (_ErrorMessageBySelf.Contains("TextAlignment=\"Left\""))
                    {
                        _ErrorMessageBySelf = _ErrorMessageBySelf.Replace("TextAlignment=\"Left\"", "TextAlignment=\"Right\"");
                    }
                }
                else
                {
                    _ErrorMessageBySelf = _ErrorMessageBySelf.Replace(replaceStr1, "TextAlignment=\"Right\"");
                    _ErrorMessageBySelf = _ErrorMessageBySelf.Replace(replaceStr2, "");
                }

                List<string> spanList = new List<string>();
                string oriXaml = _ErrorMessageBySelf;
                // Here the bare "<Span>" and "<Span >" tags are removed before the search, so only
                // Span tags that carry attributes are cut out and reversed.
                oriXaml = oriXaml.Replace("<Span>", "");
                oriXaml = oriXaml.Replace("<Span >", "");
                string head = oriXaml.Substring(0, oriXaml.IndexOf("<Span"));
                string tail = oriXaml.Substring(oriXaml.LastIndexOf("</Span>") + 7, oriXaml.Length - (oriXaml.LastIndexOf("</Span>") + 7));
                while (oriXaml.IndexOf("<Span") != -1)
                {
                    var begin = oriXaml.IndexOf("<Span");
                    var end = oriXaml.IndexOf("</Span>") + 7;
                    var span = oriXaml.Substring(begin, end - begin);
                    spanList.Add(span);
                    oriXaml = oriXaml.Substring(end, oriXaml.Length - end);
                }
                var spanString = string.Empty;

                for (var i = spanList.Count - 1 ; i > -1 ; i--)
                {
                    spanString = spanString + spanList[i];
                }
                var result = head + spanString + tail;
                _ErrorMessageBySelf = result;
            }
            #endregion


            //2012.08.24撥放背景音樂
            if (el.Attribute("PlayBackgroundMusic") != null)
            {
                _PlayBackgroundMusic = el.Attribute("PlayBackgroundMusic").Value;
            }
            //2012.10.05調整背景音樂音量
            if (el.Attribute("BackgroundMusicVolume") != null)
            {
                // Parsed with PlayFunction.CurrentCultureInfo, so the decimal separator follows
                // that culture. The value is stored as given, and the property getter applies any
                // boost.
                BackgroundMusicVolume =
                    double.Parse(
                        el.Attribute("BackgroundMusicVolume").Value,
                        PlayFunction.CurrentCultureInfo);
            }
            //2012.11.07 add for correct message window
            if (el.Attribute("IsCorrectAllToFeedback") != null)
            {
                // Only "1" enables it; any other value, or no attribute, leaves it off.
                IsCorrectAllToFeedback = el.Attribute("IsCorrectAllToFeedback").Value == "1";
            }
            else
                IsCorrectAllToFeedback = false;

            // Called even when the CorelationItems element is absent, so the three correlation
            // lists always exist after loading.
            LoadCorelationItems(el.Element("CorelationItems"));
            if (el.Element("FileLinks") != null)
                LoadFileLinks(el.Element("FileLinks"));
            if (el.Element("CorrectFileLinks") != null)
            {
                LoadCorrectFileLinks(el.Element("CorrectFileLinks"));
            }

            // May be null. The fallback group below reads through it only when it is not null.
            var xMotherboard = el.Element("Motherboard");

            #region generate motherboard
            // Only these three project type names create a motherboard, and every later step in
            // this method uses _Target.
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

            // Drag-and-drop pages read their two drag options and push them to the motherboard
            // before it loads its content. "0" turns an option off, any other value turns it on,
            // and an absent attribute keeps the page's current setting. CanDrawTenLine sets
            // ShowCrossOnMouseDragging and CanDrawCrossLine sets ShowLineOnMouseDragging.
            if (_procedureSliceType == typeof(MouseDragDropProcedureSlice).ToString())
            {
                var mdpSlice = (MouseDragDropProcedureSlice)this;
                if (el.Attribute("CanDrawTenLine") != null) mdpSlice.ShowCrossOnMouseDragging = el.Attribute("CanDrawTenLine").Value=="0"?false:true;
                if (el.Attribute("CanDrawCrossLine") != null) mdpSlice.ShowLineOnMouseDragging = el.Attribute("CanDrawCrossLine").Value == "0" ? false : true;
                (this._Target as DefaultMotherboard).ShowCrossAtMouseDragging = mdpSlice.ShowCrossOnMouseDragging;
                (this._Target as DefaultMotherboard).ShowLineAtMouseDragging = mdpSlice.ShowLineOnMouseDragging;
            }

            _Target.LoadXML(xMotherboard);//生成
            _Target.DrawObject();//繪製

            // Section objects are loaded after drawing and receive SliceIndex, which only the
            // three-argument constructor has set by this point.
            _Target.LoadMotherboardSectionObjects(xMotherboard, SliceIndex);
            // Only the first ImageSection is examined. The break at the end leaves any later
            // sections out of IsUsingErrorLimitArea and IsSectionFinish.
            foreach (UIElement container in (_Target as DefaultMotherboard).Children)
            {
                if (container is ImageSection)
                {

                    // With the V2 loader, the section's whiteboard XML is scanned for a
                    // limited-range object, matched by its FormatterType string, and the section
                    // is flagged as having an error limit area. A failure during this scan is
                    // logged, and the section keeps its previous flag.
                    if (Config.loadReleaseWhiteBoardObjectV2)
                    {
                        var motherboardSectionObject=null as XElement;
                        try
                        {
                            if ((container as ImageSection).thisWBxElement != null)
                            {
                                motherboardSectionObject = (container as ImageSection).thisWBxElement.Element("Whiteboard");
                                if (motherboardSectionObject.Element("WhiteboardObjectList").Elements("WhiteboardObject") != null)
                                {
                                    var WBOx = motherboardSectionObject.Element("WhiteboardObjectList").Elements("WhiteboardObject");
                                    foreach (var singleWBxelement in WBOx)
                                    {
                                        // The loop stops at the first limited-range object,
                                        // because one is enough to flag the section.
                                        if (singleWBxelement.Attribute("FormatterType").Value == "Dorsatro.AddIns.Whiteboard.LimitedRangeObjectFormatter")
                                        {
                                            (container as ImageSection).HasErrorLimitArea = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Utilities.Log(ex.Message + ex.StackTrace);
                        }
                    }

                    // IsUsingErrorLimitArea makes SequenceProcess ignore wrong taps on most
                    // non-limited objects, and makes ActionCondition skip its miss handling for
                    // taps on empty space.
                    IsUsingErrorLimitArea = (container as ImageSection).HasErrorLimitArea;
                    foreach (UIElement imagesection in (container as ImageSection).Children)
                    {
                        if (imagesection is ExamFinishRectangleObject)
                            IsSectionFinish = true;
                    }
                    break;
                }
            }
            #endregion
            //there is a image loaded event in motherboard
            //the class that extends from generalProcedureSlice also need to
            //listen this event
            //when it receives this event it starts to do its own event
            //ex: InteractiveProcedureSlice has to launch small popup window
            //that can open the pdf when motherboard's image is loaded
            var hasVideo = (this._Target as DefaultMotherboard).hasVideo;
            // Only one load event is relayed: video pages relay VideoLoaded and all other pages
            // relay ImageLoaded.
            if (!hasVideo)
            {
                (this._Target as DefaultMotherboard).ImageLoaded += ImageLoadedEvent;
            }
            else
            {
                (this._Target as DefaultMotherboard).VideoLoaded += VideoLoadedEvent;
            }
            (this._Target as DefaultMotherboard).WhiteboardObjectActionEvent -= ActionCondition;
            (this._Target as DefaultMotherboard).WhiteboardObjectActionEvent += ActionCondition;
            (this._Target as DefaultMotherboard).MouseUpEvent += OnMouseLeftButtonUpEvent;
            // Must run after the section objects are loaded, because it collects rectangles from
            // the motherboard's children.
            CopyObjectsToList();
            // ErrorCount, the number of wrong answers before a hint appears, is copied from the
            // current project once, at load.
            if (PlayFunction.CalvaVo.CurrentProject != null)
            {
                var currentProject = PlayFunction.CalvaVo.CurrentProject as DefaultProject;
                if (currentProject!=null)
                    this.ErrorCount = currentProject.ErrorCount;
            }


            // Without the V2 loader, groups are built here, one per Group element, each added only
            // if it records. If the page has no groups, a single group is built from the first
            // section's whole object list and always added.
            if (!Config.loadReleaseWhiteBoardObjectV2)
            {
                if (el.Element("InteractionObjectGroupList") != null && el.Element("InteractionObjectGroupList").Element("Group") != null)
                {
                    foreach (var wbNode in el.Element("InteractionObjectGroupList").Elements("Group"))
                    {
                        SetGroup(wbNode,false);
                    }
                }
                else
                {
                    if (xMotherboard != null)
                    {
                        // The fallback reads the first MotherboardSectionObject's whiteboard
                        // object list.
                        var wbNode = xMotherboard
                                    .Element("MotherboardSectionObjectList")
                                    .Element("MotherboardSectionObject")
                                    .Element("Whiteboard")
                                    .Element("WhiteboardObjectList");
                        SetGroup(wbNode,true);
                    }

                }
            }
            // The correct and error sound file names come from child nodes, read through
            // Data.GetSpecifiedXMLnodeValue.
            _correctMusicFileName = Data.GetSpecifiedXMLnodeValue(el, "CorrectMusicFileName");
            _errorMusicFileName = Data.GetSpecifiedXMLnodeValue(el, "ErrorMusicFileName");
        }

        /// <summary>
        /// Re-raises the motherboard's event with this slice as the sender, so subscribers receive
        /// the page rather than the motherboard.
        /// </summary>
        private void ImageLoadedEvent(object sender, EventArgs e)
        {
            if (ImageLoaded != null)
            {
                ImageLoaded(this, EventArgs.Empty);
            }
        }

        private void VideoLoadedEvent(object sender, EventArgs e)
        {
            if (VideoLoaded != null)
            {
                VideoLoaded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Recreates the master list, its working copy and the backup on each call, so reloading
        /// drops earlier answers. Each CorelationItem element adds one entry with state Idle to all
        /// three lists. An item without an Identifier attribute throws.
        /// </summary>
        protected void LoadCorelationItems(XElement element)
        {
            corelationItems = new List<CorelationItemStructure>();
            corelationItemsDuplication = new List<CorelationItemStructure>();
            corelationItemsDuplicationBackUp = new List<CorelationItemStructure>();
            if (element == null) return;
            var items = element.Elements("CorelationItem");

            foreach (var item in items)
            {
                var s = new CorelationItemStructure();
                s.Identifier = item.Attribute("Identifier").Value;
                s.Ans = AnswerState.Idle;
                corelationItems.Add(s);
                corelationItemsDuplication.Add(s);
                corelationItemsDuplicationBackUp.Add(s);
            }
        }

        /// <summary>
        /// Collects all System.String entries first and then all file-link entries, keeping
        /// document order within each kind. Ex. String, link, String yields String, String, link.
        /// ShowErrorMessageWindow hands this list to SetFileLink.
        /// </summary>
        protected void LoadFileLinks(XElement element)
        {
            _FileLinks = new List<XElement>();
            if (element.Elements("System.String") != null)
            {
                IEnumerable<XElement> items = element.Elements("System.String");
                foreach (var item in items)
                {
                    _FileLinks.Add(item);
                }
            }
            if (element.Elements("Dorsatro.Project.Filelink") != null)
            {
                IEnumerable<XElement> items = element.Elements("Dorsatro.Project.Filelink");
                foreach (var item in items)
                {
                    _FileLinks.Add(item);
                }
            }
        }

        /// <summary>
        /// Same collection for the correct-answer links. ShowCorrectMessageWindow uses them only
        /// when CorrectMode is "FileLink" and the list is not empty.
        /// </summary>
        protected void LoadCorrectFileLinks(XElement element)
        {
            _CorrectFileLinks = new List<XElement>();
            if (element.Elements("System.String") != null)
            {
                IEnumerable<XElement> items = element.Elements("System.String");
                foreach (var item in items)
                {
                    _CorrectFileLinks.Add(item);
                }
            }
            if (element.Elements("Dorsatro.Project.Filelink") != null)
            {
                IEnumerable<XElement> items = element.Elements("Dorsatro.Project.Filelink");
                foreach (var item in items)
                {
                    _CorrectFileLinks.Add(item);
                }
            }
        }

        /// <summary>
        /// Restores both working lists from their backups, making every expected rectangle and
        /// correlation item outstanding again. The lists are cleared in place, so any code holding
        /// a reference to them sees the restore.
        /// </summary>
        public void ResetCopyObjectList()
        {
            objectsDuplication.Clear();
            foreach (var item in objectsDuplicationBackUp)
            {
                objectsDuplication.Add(item);
            }
            corelationItemsDuplication.Clear();
            foreach (var item in corelationItemsDuplicationBackUp)
            {
                corelationItemsDuplication.Add(item);
            }
        }

        /// <summary>
        /// The protected overload replaces objectsDuplication, its backup and hasSequency on each
        /// call. So the two passes are collected in temp and their sequence flags are OR-ed.
        /// Example: interactive rectangles ordered 1,2,3 and no touch rectangles still gives
        /// hasSequency true. After both passes the backup holds both passes, as the list does.
        /// </summary>
        public virtual void CopyObjectsToList()
        {
            // Touch rectangles are gathered after interactive ones, so the combined list keeps
            // interactive rectangles first until SequenceProcess sorts it.
            List<ISequencyRectangle> temp = new List<ISequencyRectangle>();
            // Both passes pass this page's own type, so the type test inside passes unless
            // ProcedureSliceType was changed through its setter.
            CopyObjectsToList(this.GetType(), typeof(InteractiveTouchRectangleObject));
            if (objectsDuplication.Count > 0)
            {
                foreach (var item in objectsDuplication)
                {
                    ISequencyRectangle s = item;
                    temp.Add(s);
                }
            }
            // hasSequency is saved here because the second pass overwrites it.
            bool isSeqency = this.hasSequency;
            CopyObjectsToList(this.GetType(), typeof(TouchRectangleObject));
            if (objectsDuplication.Count > 0)
            {
                foreach (var item in objectsDuplication)
                {
                    ISequencyRectangle s = item;
                    temp.Add(s);
                }
            }
            objectsDuplication = temp;
            objectsDuplicationBackUp = new List<ISequencyRectangle>(temp);
            bool isSeqency2= this.hasSequency;
            this.hasSequency = isSeqency || isSeqency2;
        }

        /// <summary>
        /// Rebuilds the working list and its backup from every ImageSection. It keeps only
        /// ISequencyRectangle children whose runtime type equals targetWhiteboardObjectType
        /// exactly, so subclasses are not collected. Nothing is collected unless ProcedureSliceType
        /// still equals the name of procedureType. SetCompareField(2) is applied to each kept
        /// object before the sort.
        /// </summary>
        protected void CopyObjectsToList(Type procedureType, Type targetWhiteboardObjectType)
        {
            if (null == objectsDuplication)
            {
                objectsDuplication = new List<ISequencyRectangle>();
            }
            else
                objectsDuplication = new List<ISequencyRectangle>();
            objectsDuplicationBackUp = new List<ISequencyRectangle>();

            foreach (UIElement container in (_Target as Canvas).Children)
            {
                if (container is ImageSection)
                {
                    var imageSection = container as ImageSection;
                    foreach (UIElement wo in imageSection.Children)
                    {
                        if (wo is ISequencyRectangle)
                        {
                            if (_procedureSliceType == procedureType.ToString())
                            {
                                if (wo.GetType() == targetWhiteboardObjectType)
                                {
                                    ISequencyRectangle s = (ISequencyRectangle)wo;
                                    ((WhiteboardObjectBase)s).SetCompareField(2);
                                    objectsDuplication.Add(s);
                                    objectsDuplicationBackUp.Add(s);
                                }
                            }
                        }
                    }
                }
            }
            // hasSequency is true only when there are at least two objects and, after sorting,
            // position i holds RectangleOrderIndex i+1. Ex. order numbers 3,1,2 sort to 1,2,3 and
            // pass; 1,3,4 fails at position 1; a single object gives false.
            if (objectsDuplication.Count > 1)
            {
                objectsDuplication.Sort();
                for (int i = 0; i < objectsDuplication.Count; i++)
                {
                    if (objectsDuplication[i].RectangleOrderIndex == i + 1)
                    {
                        hasSequency = true;
                    }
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

        #endregion



        protected List<XElement> _FileLinks = null;
        protected List<XElement> _CorrectFileLinks = null;
        public string ContentText;
        public Rect TextInfoBoundary;
        /// <summary>
        /// Word layout read by GetTextInHeightRange, which needs it set before the call.
        /// </summary>
        public List<TextEngine.TextPositionInfo> TextPositionInfo;

        /// <summary>
        /// 當此次作答為錯誤時「是否累計錯誤次數」已超過頂限值且須提示正解區以提醒學生此為正確答案
        /// </summary>
        protected int _errorTimeCount = 0;
        /// <summary>
        /// True when the expected rectangles form a numbered order. SequenceProcess then accepts
        /// only the next number, and the hints show sequence numbers.
        /// </summary>
        protected bool hasSequency = false;
        public int orderCorrectCount = 1;

        /// <summary>
        /// 此程序段落的類別
        /// </summary>
        public string FormatterType
        {
            get { return _FormatterType; }
            set { _FormatterType = value; }
        }

        /// <summary>
        /// 此程序段落的作答提示間隔
        /// </summary>
        public int IntervalSeconds
        {
            get { return _IntervalSeconds; }
            set { _IntervalSeconds = value; }
        }

        /// <summary>
        /// 此程序段落的總撥放語音時間(自動作答提示機能使用)
        /// </summary>
        public int TotalSeconds
        {
            get { return _TotalSeconds; }
        }

        /// <summary>
        /// 此程序段落的自訂指定程序段落索引
        /// </summary>
        public string CustomNextProcedureSliceIndex
        {
            get { return _CustomNextProcedureSliceIndex; }
            set { _CustomNextProcedureSliceIndex = value; }
        }

        /// <summary>
        /// 此程序段落的說明
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }


        /// <summary>
        /// 此程序段落的錯誤訊息提示模式id值
        /// </summary>
        public string ErrorMode
        {
            get { return _ErrorMode; }
            set { _ErrorMode = value; }
        }


        /// <summary>
        /// 此程序段落的背景图片名
        /// </summary>
        public string BackgroundImage
        {
            get { return _BackgroundImage; }
            set { _BackgroundImage = value; }
        }

        /// <summary>
        /// 此程序段落的唯一编号
        /// </summary>
        public string SliceIdentifier
        {
            get { return _SliceIdentifier; }
            set { _SliceIdentifier = value; }
        }

        /// <summary>
        /// 當 ErrorMode欄位=="跳到指定段落編號"時，跳到的段落編號
        /// </summary>
        public string OnErrorNextProcedureSliceindex
        {
            get { return _OnErrorNextProcedureSliceindex; }
            set { _OnErrorNextProcedureSliceindex = value; }
        }


        /// <summary>
        /// 此程序段落的錯誤提示是否可以顯示提示答案對話窗
        /// </summary>
        public string SliceCanShowOnErrorPromptAnswerDialog
        {
            get { return _SliceCanShowOnErrorPromptAnswerDialog; }
            set { _SliceCanShowOnErrorPromptAnswerDialog = value; }
        }


        /// <summary>
        /// 當此散文成語音模式時,是否每當此散文載入之後即自動撥放語音(此功能須搭配novospeech的語音才可以)
        /// </summary>
        public string EnableAutoExplainVoice
        {
            get { return _EnableAutoExplainVoice; }
            set { _EnableAutoExplainVoice = value; }
        }


        /// <summary>
        /// 此散文分段後的會被novospeech撥放的字串
        /// </summary>
        public string ExplainText
        {
            get { return _ExplainText; }
            set { _ExplainText = value; }
        }

        /// <summary>
        /// 此散文的錯誤訊息提醒內建內容
        /// </summary>
        public string ErrorMessageBySelf
        {
            get { return _ErrorMessageBySelf; }
            set { _ErrorMessageBySelf = value; }
        }
        //2012.06.21,add for every slice prev and next page function
        protected bool _swipetoprevslice = true;
        protected bool _swipetonextslice = true;
        public bool EnablePrevPage
        {
            get { return _swipetoprevslice; }
            set { _swipetoprevslice = value; }
        }
        public bool EnableNextPage
        {
            get { return _swipetonextslice; }
            set { _swipetonextslice = value; }
        }
        //2012.06.21,add for every motherboards that can launch addition
        public string AdditionalObjectOrderEnable
        {
            get { return _AdditionalObjectOrderEnable; }
            set { _AdditionalObjectOrderEnable = value; }
        }

        #region IProcedureSlice implements

        /// <summary>
        /// Same object as _Target. Replacing it does not move the event handlers that LoadXML
        /// attached to the previous motherboard.
        /// </summary>
        public IMotherboard Motherboard
        {
            get { return _Target; }
            set { _Target = value; }
        }

        /// <summary>
        /// Master list. Only LoadCorelationItems and this setter replace it; answers consume the
        /// working copy instead.
        /// </summary>
        public List<CorelationItemStructure> CorelationItems
        {
            get
            {
                return corelationItems;
            }
            set
            {
                corelationItems = value;
            }
        }

        public string ProcedureSliceType
        {
            get
            {
                return _procedureSliceType;
            }
            set
            {
                _procedureSliceType = value;
            }
        }

        /// <summary>
        /// Wrong answers counted since the last hint, the last correct answer or the end of the
        /// page.
        /// </summary>
        public int ErrorTimeCount
        {
            get
            {
                return _errorTimeCount;
            }
            set
            {
                _errorTimeCount = value;
            }
        }

        #endregion

        #region protected var
        /// <summary>
        /// The page's motherboard. Most methods cast it to DefaultMotherboard or Canvas and rely on
        /// the cast succeeding.
        /// </summary>
        protected IMotherboard _Target;
        protected List<CorelationItemStructure> corelationItems;
        /// <summary>
        /// Working copy of the correlation items. It shrinks by one on each right answer and is
        /// refilled by AfterCorrect, ResetCopyObjectList and ActionToJumpToOtherSliceWhenPractice.
        /// </summary>
        protected List<CorelationItemStructure> corelationItemsDuplication;
        protected List<CorelationItemStructure> corelationItemsDuplicationBackUp;
        /// <summary>
        /// Expected rectangles in answer order. Index 0 is the one SequenceProcess expects next.
        /// </summary>
        protected List<ISequencyRectangle> objectsDuplication;

        /// <summary>
        /// 複製一份副本是為了避免在循環撥放狀況下,其中做的答錯時成為正解及正解時移除自身顯示作用, 讓下一次循環可能會缺少正解時所補上的格子, 不再能出現正解(因為相關連線數量)
        /// </summary>
        protected List<ISequencyRectangle> objectsDuplicationBackUp;

        /// <summary>
        /// Page position, used for the step id of groups, sync messages, the answered-page list and
        /// the external page number.
        /// </summary>
        public int SliceIndex
        {
            get { return _SliceIndex; }
            set { _SliceIndex = value; }
        }

        #endregion

        #region IProcedureSlice implements

        public bool CanShowHandImage
        {
            get
            {
                return _canShowHandImage;
            }
            set { _canShowHandImage = value; }
        }

        public bool CanShowRectangle
        {
            get
            {
                return _canShowRectangle;
            }
            set { _canShowRectangle = value; }
        }

        public bool CanShowTextBox
        {
            get
            {
                return _canShowTextBox;
            }
            set { _canShowTextBox = value; }
        }

        public bool CanShowConnector
        {
            get
            {
                return _canShowConnector;
            }
            set { _canShowConnector = value; }
        }

        public bool CankeyInText
        {
            get
            {
                return _cankeyInText;
            }
            set { _cankeyInText = value; }
        }

        public bool CanShowTextHint
        {
            get
            {
                return _canShowTextHint;
            }
            set { _canShowTextHint = value; }
        }

        public bool CanShowAnswerHook
        {
            get
            {
                return _canShowAnswerHook;
            }
            set { _canShowAnswerHook = value; }
        }
        public string AnswerId
        {
            get
            {
                return _answerID;
            }
            set { 
                _answerID = value; }
        }

        public bool CanShowColor
        {
            get
            {
                return _canShowColor;
            }
            set { _canShowColor = value; }
        }

        /// <summary>
        /// Wrong answers allowed before a hint appears. A value of 0 or less makes every wrong
        /// answer trigger the hint, because the test is _errorTimeCount &gt;= ErrorCount.
        /// </summary>
        public int ErrorCount { get; set; }

        private bool isCorrect;
        public bool CanShowAnswerError {get;set;}
        /// <summary>
        /// Result of the last answer judged by SequenceProcess. A tap that SequenceProcess ignores
        /// leaves it unchanged.
        /// </summary>
        public bool IsCorrect
        {
            get { return isCorrect; }
            set
            {
                isCorrect = value;
            }
        }

        #endregion

        /// <summary>
        /// Gives feedback for paired file objects. When one object of group "1" and one of group
        /// "2" are both open, the pair is judged by comparing their ComparedGroupId values. Equal
        /// ids launch the introduction marked "correct" and hide the other one; different ids
        /// launch the one marked "error". If several open objects share a group, the last one found
        /// is used, and likewise the last introduction assigned to show or hide.
        /// </summary>
        public void callResponseMessage()
        {
            bool firstGroupOpened = false;
            bool secondGroupOpened = false;
            AdditionalFileObject firstGroupObject = null;
            AdditionalFileObject secondGroupObject = null;
            // Only direct children of the ImageSections are searched.
            var motherboard = Motherboard as DefaultMotherboard;
            if (motherboard != null)
            {
                foreach (UIElement container in motherboard.Children)
                {
                    if (container is ImageSection)
                    {
                        foreach (UIElement wo in (container as ImageSection).Children)
                        {
                            if (wo is AdditionalFileObject)
                            {
                                var additional = (AdditionalFileObject)wo;
                                if (additional.AdditionalGroup == "1")
                                {
                                    if (additional.IsOpen)
                                    {
                                        firstGroupOpened = true;
                                        firstGroupObject = additional;
                                    }
                                }
                                else if (additional.AdditionalGroup == "2")
                                {
                                    if (additional.IsOpen)
                                    {
                                        secondGroupOpened = true;
                                        secondGroupObject = additional;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            IntroductionObject messageToShow = null;
            IntroductionObject messageToHide = null;
            if (firstGroupOpened && secondGroupOpened)
            {
                foreach (UIElement container in (Motherboard as DefaultMotherboard).Children)
                {
                    if (container is ImageSection)
                    {
                        var imageSection = container as ImageSection;
                        if (imageSection != null)
                        {
                            foreach (UIElement wo in imageSection.Children)
                            {
                                if (wo is IntroductionObject)
                                {
                                    var introduction = wo as IntroductionObject;
                                    // Ex. open objects with ComparedGroupId A and A: the
                                    // introduction marked "correct" is shown and the one marked
                                    // "error" is hidden. With A and B, the roles swap.
                                    if (firstGroupObject.ComparedGroupId == secondGroupObject.ComparedGroupId)
                                    {
                                        if (introduction.isResponseMessage == "correct")
                                            messageToShow = introduction;
                                        else
                                            messageToHide = introduction;
                                    }
                                    else
                                    {
                                        if (introduction.isResponseMessage == "error")
                                            messageToShow = introduction;
                                        else
                                            messageToHide = introduction;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Nothing is shown or hidden unless both groups have an open object.
            if (messageToShow != null)
            {
                (Motherboard as DefaultMotherboard).LaunchIntroductionObjectMethod(messageToShow);
            }
            if (messageToHide != null)
            {
                messageToHide.HideWindow();
            }
        }

        /// <summary>
        /// Handles every whiteboard object action and every tap on empty space. Paired file objects
        /// toggle open and closed regardless of play state. Every other action needs the Playing
        /// state and an ActionComplete subscriber. An answer tap then goes to FinalTestButtonClick
        /// for the exam finish button, or to SequenceProcess, with group logging in operating mode.
        /// A sender that is not a whiteboard object counts as a miss when the page uses neither
        /// recording groups nor an error limit area.
        /// </summary>
        protected virtual void ActionCondition(object sender, EventArgs e)
        {
            PlayFunction.CalvaVo.silverlightWirteLog(string.Format("{0} Process ActionCondition...", this.GetType()));
            PlayFunction.IsInActionAbleObject = false;
            // Nothing happens while the play controller disallows user reactions, not even
            // toggling file objects.
            if (!PlayFunction.PlayController.CanUserReaction) return;
            var wbObject = sender as WhiteboardObjectBase;

            if (wbObject is AdditionalFileObject)
            {
                var additional = (AdditionalFileObject)wbObject;
                // Only the exact value "true" turns on paired feedback when a file object opens;
                // closing never triggers it.
                if (!string.IsNullOrEmpty(AdditionalObjectOrderEnable) && AdditionalObjectOrderEnable == "true")
                {
                    if (additional.IsOpen)
                        additional.Hidden();
                    else
                    {
                        additional.Launch();
                        callResponseMessage();
                    }
                }
                else
                {
                    if (additional.IsOpen)
                        additional.Hidden();
                    else
                        additional.Launch();
                }
                return;
            }

            // From here on only the Playing state counts. Taps in any other state are written to
            // the log and dropped.
            if (PlayFunction.playState != PlayState.Playing)
            {
                PlayFunction.CalvaVo.silverlightWirteLog("目前不是撥放狀態");
                return;
            }

            // inputAns is cleared first, so a tap on empty space records an empty input.
            StepInfoOfThisSlice.inputAns = "";
            if (ActionComplete == null)
            {
                PlayFunction.CalvaVo.silverlightWirteLog("ActionComplete is Null");
                return;
            }

            // The index is appended on every accepted tap, so a page tapped three times appears
            // three times.
            PlayFunction.AnsweredSliceIndexList.Add(SliceIndex);
            if (wbObject != null)
            {
                // keyName takes the object's Name, for this record and for later ones until it is
                // overwritten.
                StepInfoOfThisSlice.inputAns = "Selected";
                StepInfoOfThisSlice.keyName = wbObject.Name;
                // Only these four types are answers. Any other object is logged and otherwise
                // ignored.
                if (wbObject is InteractiveTouchRectangleObject || wbObject is TouchRectangleObject || wbObject is LimitedRangeObject || wbObject is ExamFinishRectangleObject)
                {
                    // The exam finish button bypasses SequenceProcess: the page analysis from
                    // GetGradesAnalyzeXml goes to the recorder first, then scoring runs.
                    var examFinishObject = wbObject as ExamFinishRectangleObject;
                    if (examFinishObject != null)
                    {
                        SingletonOperationRecorder.Instance.GALLANEXAddPageAnalyze(GetGradesAnalyzeXml());
                        FinalTestButtonClick(examFinishObject);
                    }
                    else if ((IsInGroup(wbObject.Identifier) && Config.OperationRecordVersion > 1.3 || BookInfoList.BookInfo.ExamInfo.IsExam)
                             && PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
                    {
                        // The step of a tap on a group's object is recorded by its group alone.
                        IsCorrect = SequenceProcess(wbObject, !InteractionObjectGroupList.Any(g => g.IsContain(wbObject.Identifier)));
                        // Operator precedence reads the test as (a grouped item with record
                        // version above 1.3, or any exam) and the operating state. Ex. in an exam,
                        // a tap on an object outside every group takes this path with recordStep
                        // true, so SequenceProcess logs the step and SelectInGroup then finds no
                        // group.
                        SelectInGroup(wbObject);
                    }
                    else
                    {
                        // Outside group handling, each answer tap is first recorded as an
                        // ObjectSelect action with the object's identifier, type and local time.
                        var action = new XElement("Action",
                                     new XAttribute("target", wbObject.Identifier),
                                     new XAttribute("type", wbObject.GetType().ToString()),
                                     new XAttribute("time", DateTime.Now.ToLongTimeString()));
                        SingletonOperationRecorder.Instance.GALLANEXActionHappen(SingletonOperationRecorder.GALLANEXActionTpyes.ObjectSelect, action);
                        IsCorrect = SequenceProcess(wbObject);
                    }
                }
                else
                {
                    PlayFunction.CalvaVo.silverlightWirteLog("開始非互動元件處理...");
                }
            }
            else
            {
                // A tap on empty space counts as a miss only when no recording group and no error
                // limit area exist; otherwise this method ignores it.
                if (!IsUsingGroup() && !IsUsingErrorLimitArea)
                {
                    StepInfoOfThisSlice.answer = "N";
                    OperationActionLog.StepEvent(StepInfoOfThisSlice);
                    errorlimitobject = null;
                    sendBookSyncMessage("INTERACTIVE_PROCEDURESLICE_ERROR");
                    ShowErrorMessageWindow();
                    _errorTimeCount++;
                    // Ex. ErrorCount 3: the first and second misses take the else branch, and the
                    // third resets the count to 0 and highlights. It highlights the next numbered
                    // rectangle with its number or, without a sequence, every rectangle. Exams
                    // never highlight.
                    if (_errorTimeCount >= ErrorCount && !BookInfoList.BookInfo.ExamInfo.IsExam)
                    {
                        _errorTimeCount = 0;
                        if (hasSequency)
                        {
                            ((WhiteboardObjectBase)objectsDuplication[0]).ShowSequency(true);
                            ShowColor(((WhiteboardObjectBase)objectsDuplication[0]).Identifier, true);
                        }
                        else
                        {
                            // Without a sequence, every rectangle is coloured, because no single
                            // one is next.
                            ShowColor(null, true);
                        }
                    }
                    else
                    {
                        // objectsDuplication may be empty here. The index exception that results
                        // is logged, and by then the colours have already been hidden.
                        try
                        {
                            ShowColor(null, false);
                            ((WhiteboardObjectBase)objectsDuplication[0]).ShowSequency(false);
                        }
                        catch (Exception ex)
                        {
                            Utilities.Log(ex.Message + ex.StackTrace);
                        }
                    }
                }
            }
            // Each action that gets this far starts an external quiz attempt, posted to the
            // dispatcher. SliceIndex + 1 makes the page number one-based.
            if (Config.IsRecordByExternal)
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(new Action(() =>
                    SilverlightLearningRecord.LearningRecoder.Instance.QuizAttemptStart(SliceIdentifier, Description, SliceIndex + 1,
                        SilverlightLearningRecord.Utility.Enums.InteractionType.Choice)));
            }
        }

        public bool SequenceProcess(WhiteboardObjectBase objectBase, bool recordStep = true)
        {
            // Sorting first restores the order after CopyObjectsToList has appended touch
            // rectangles behind interactive ones. An empty list is rebuilt before index 0 is read.
            objectsDuplication.Sort();
            if (objectsDuplication.Count == 0)
            {
                CopyObjectsToList();
            }
            // The head of the list is the rectangle whose order number is expected next.
            var objectDuplication = objectsDuplication[0];
            IEnumerable<CorelationItemStructure> matchedItems;
            if (hasSequency)
            {
                // Matches come from PlayFunction.SelectedItemList, not from objectBase alone. Ex.
                // with a head of order 2, a selected interactive rectangle of order 2 whose
                // Identifier is still outstanding matches. Touch rectangles are tried only when no
                // interactive rectangle matches.
                matchedItems = PlayFunction.SelectedItemList
                    .Where(i => i is InteractiveTouchRectangleObject)
                    .Where(i => ((InteractiveTouchRectangleObject)i).RectangleOrderIndex == objectDuplication.RectangleOrderIndex)
                    .Join(corelationItemsDuplication, i => ((InteractiveTouchRectangleObject)i).Identifier, c => c.Identifier, (i, c) => c);
                if (matchedItems.Count() == 0)
                {
                    matchedItems = PlayFunction.SelectedItemList
                        .Where(i => i is TouchRectangleObject)
                        .Where(i => ((TouchRectangleObject)i).RectangleOrderIndex == objectDuplication.RectangleOrderIndex)
                        .Join(corelationItemsDuplication, i => ((TouchRectangleObject)i).Identifier, c => c.Identifier, (i, c) => c);
                }
                // The query is lazy, so Count() and First() each rerun the join over the current
                // lists. The first match is removed before the lists change.
                if (matchedItems.Count() > 0)
                {
                    StepInfoOfThisSlice.answer = "Y";
                    if (recordStep) OperationActionLog.StepEvent(StepInfoOfThisSlice);
                    corelationItemsDuplication.Remove(matchedItems.First());
                    objectsDuplication.RemoveAt(0);
                    // The tapped object, not the matched one, gets the tick and loses its hints.
                    ShowHook(objectBase);
                    objectBase.ShowSequency(false);
                    ShowColor(objectBase.Identifier, false);
                    if (!BookInfoList.BookInfo.ExamInfo.IsExam)
                    {
                        ShowCorrectMessageWindow(objectBase);
                    }
                    // When either working list runs out, the expected objects are rebuilt. The
                    // correlation list is refilled later, by AfterCorrect.
                    if (corelationItemsDuplication.Count == 0 || objectsDuplication.Count == 0)
                    {
                        CopyObjectsToList();
                    }
                    IsCorrect = true;
                }
                else
                {
                    // With an error limit area, wrong taps count only on limited-range objects
                    // and, on a numbered page, on interactive rectangles. Ex. a wrong touch
                    // rectangle on such a page is ignored and IsCorrect keeps its last value.
                    bool ignoreError = IsUsingErrorLimitArea
                                       && !(objectBase is LimitedRangeObject)
                                       && !(hasSequency && objectBase is InteractiveTouchRectangleObject);
                    if (!ignoreError)
                    {
                        StepInfoOfThisSlice.answer = "N";
                        if (recordStep) OperationActionLog.StepEvent(StepInfoOfThisSlice);
                        errorlimitobject = objectBase as LimitedRangeObject;
                        // The error is broadcast before the error window opens.
                        sendBookSyncMessage("INTERACTIVE_PROCEDURESLICE_ERROR");
                        if (!BookInfoList.BookInfo.ExamInfo.IsExam)
                        {
                            ShowErrorMessageWindow();
                        }
                        // The hint targets the head of the expected list, which is the object the
                        // student should have tapped.
                        var firstObject = objectsDuplication[0] as WhiteboardObjectBase;
                        _errorTimeCount++;
                        // Ex. ErrorCount 2: the first wrong tap only clears hints; the second
                        // resets the count and colours the expected rectangle, adding its number
                        // on a numbered page.
                        if (_errorTimeCount >= ErrorCount && !BookInfoList.BookInfo.ExamInfo.IsExam)
                        {
                            _errorTimeCount = 0;
                            if (firstObject != null)
                            {
                                ShowColor(firstObject.Identifier, true);
                                if (hasSequency)
                                {
                                    firstObject.ShowSequency(true);
                                }
                            }
                        }
                        else
                        {
                            ShowColor(null, false);
                            if (firstObject != null) firstObject.ShowSequency(false);
                        }
                        IsCorrect = false;
                    }
                }
            }
            else
            {
                // Without a sequence, any outstanding item may come next. The tapped object is
                // tried first, by its Identifier.
                matchedItems = corelationItemsDuplication.Where(k => k.Identifier == objectBase.Identifier);
                if (matchedItems.Count() > 0)
                {
                    StepInfoOfThisSlice.answer = "Y";
                    if (recordStep) OperationActionLog.StepEvent(StepInfoOfThisSlice);
                    corelationItemsDuplication.Remove(matchedItems.First());
                    // Removing the head shrinks the list by one. In this branch the list is read
                    // only for its count and its head.
                    objectsDuplication.RemoveAt(0);
                    ShowHook(objectBase);
                    ShowColor(null, false);
                    objectBase.ShowSequency(false);
                    ShowColor(objectBase.Identifier, false);
                    ShowCorrectMessageWindow(objectBase);
                    IsCorrect = true;
                }
                else
                {
                    // Fallback: any selected object whose Identifier is still outstanding counts,
                    // even when the tap itself was on a different object.
                    var selectedItems = PlayFunction.SelectedItemList
                        .Where(k => k is WhiteboardObjectBase)
                        .Join(corelationItemsDuplication, s => ((WhiteboardObjectBase)s).Identifier, c => c.Identifier, (s, c) => c);
                    if (selectedItems.Count() > 0)
                    {
                        StepInfoOfThisSlice.answer = "Y";
                        if (recordStep) OperationActionLog.StepEvent(StepInfoOfThisSlice);
                        corelationItemsDuplication.Remove(selectedItems.First());
                        objectsDuplication.RemoveAt(0);
                        ShowHook(objectBase);
                        objectBase.ShowSequency(false);
                        ShowColor(objectBase.Identifier, false);
                        ShowCorrectMessageWindow(objectBase);
                        IsCorrect = true;
                    }
                    else if (objectBase is LimitedRangeObject)
                    {
                        // Only a limited-range tap counts as wrong here. Other unmatched taps log
                        // nothing and leave IsCorrect unchanged.
                        StepInfoOfThisSlice.answer = "N";
                        if (recordStep) OperationActionLog.StepEvent(StepInfoOfThisSlice);
                        errorlimitobject = objectBase as LimitedRangeObject;
                        sendBookSyncMessage("INTERACTIVE_PROCEDURESLICE_ERROR");
                        ShowErrorMessageWindow();
                        _errorTimeCount++;
                        if (_errorTimeCount >= ErrorCount && !BookInfoList.BookInfo.ExamInfo.IsExam)
                        {
                            _errorTimeCount = 0;
                            ShowColor(null, true);
                        }
                        else
                        {
                            ShowColor(null, false);
                            ((WhiteboardObjectBase)objectsDuplication[0]).ShowSequency(false);
                        }
                        IsCorrect = false;
                    }
                }
                // Runs after either outcome. Ex. answering the last outstanding item empties the
                // correlation list, and the expected objects are rebuilt.
                if (corelationItemsDuplication.Count == 0 || objectsDuplication.Count == 0)
                {
                    CopyObjectsToList();
                }
            }
            return IsCorrect;
        }

        /// <summary>
        /// Sum of every group's CaculateCurrentGrade; with no groups the result is 0.
        /// </summary>
        public float GetGrades()
        {
            float total = 0f;
            foreach (var group in InteractionObjectGroupList)
            {
                total += group.CaculateCurrentGrade();
            }
            return total;
        }

        /// <summary>
        /// One PageResult per group: iscorrect comes from the group's current answer state, and
        /// score is the group's Point when correct, else "0". Ex. groups worth 5 and 3 with only
        /// the first right give scores 5 and 0.
        /// </summary>
        public List<XElement> GetGradesAnalyzeXml()
        {
            var results = new List<XElement>();
            foreach (var group in InteractionObjectGroupList)
            {
                var pageResult = new XElement("PageResult");
                bool answerCorrect = group.GetCurrentAnswerState();
                Data.AddAttribute(pageResult, "iscorrect", answerCorrect.ToString(), true);
                Data.AddAttribute(pageResult, "score", answerCorrect ? group.Point.ToString() : "0", true);
                results.Add(pageResult);
            }
            return results;
        }

        /// <summary>
        /// Before OnErrorGoto leaves the page, the correlation copy is rebuilt from the master list
        /// and the expected rectangles are collected again, so a later return finds the page
        /// unanswered.
        /// </summary>
        protected virtual void ActionToJumpToOtherSliceWhenPractice()
        {
            corelationItemsDuplication = new List<CorelationItemStructure>();
            foreach (var item in corelationItems)
            {
                corelationItemsDuplication.Add(item);
            }
            CopyObjectsToList();
        }

        /// <summary>
        /// Runs after the correct feedback closes or is skipped, and after the score window closes.
        /// The page finishes when no correlation item remains, when an interactive rectangle has a
        /// jump target other than -1, or for the exam finish button. Finishing refills the
        /// correlation copy and then raises ActionComplete; otherwise SetTextBoxFocusMethod lets a
        /// subclass prepare the next input. The error count resets at the end in both cases.
        /// </summary>
        protected virtual void AfterCorrect(WhiteboardObjectBase objectBase)
        {
            // A fresh step record that carries only this page's plain step name replaces the
            // recorder's current one.
            SingletonOperationRecorder.Instance.SingleStepRecordInRecodring.stepArgsInSlice = new StepArgsOfEachSlice() { stepName = Description.ExtractPlainTextFromRTBXAML() };
            bool finishThisSlice = false;
            // -1 means no jump. Any other index ends the page at once, even with items still
            // outstanding.
            var interactiveObject = objectBase as InteractiveTouchRectangleObject;
            if (interactiveObject != null && interactiveObject.JumpToProcedureSliceIndex != -1)
                finishThisSlice = true;
            if (objectBase is ExamFinishRectangleObject)
                finishThisSlice = true;
            if (corelationItemsDuplication.Count == 0 || finishThisSlice)
            {
                corelationItemsDuplication = new List<CorelationItemStructure>();
                foreach (var item in corelationItems)
                {
                    corelationItemsDuplication.Add(item);
                }
                ActionComplete(objectBase, EventArgs.Empty);
            }
            else
            {
                SetTextBoxFocusMethod();
            }
            if (Config.IsRecordByExternal)
            {
                // The count is captured before the reset below, because the posted call runs later
                // and would otherwise read 0.
                int errorTimeCount = _errorTimeCount;
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(new Action(() =>
                    SilverlightLearningRecord.LearningRecoder.Instance.QuizAttemptEnd(errorTimeCount)));
            }
            _errorTimeCount = 0;
        }

        /// <summary>
        /// Shows the tick on the answered object and broadcasts TAP for it. Only the three
        /// rectangle kinds react; other objects are left as they are.
        /// </summary>
        private void ShowHook(WhiteboardObjectBase objectBase)
        {
            var interactiveObject = objectBase as InteractiveTouchRectangleObject;
            if (interactiveObject != null)
            {
                interactiveObject.ShowTick(true);
                interactiveObject.sendBookSyncMessage("TAP");
            }
            var touchObject = objectBase as TouchRectangleObject;
            if (touchObject != null)
            {
                touchObject.sendBookSyncMessage("TAP");
                touchObject.ShowTick(true);
            }
            var limitedObject = objectBase as LimitedRangeObject;
            if (limitedObject != null)
            {
                limitedObject.sendBookSyncMessage("TAP");
                limitedObject.ShowTick(true);
            }
        }

        /// <summary>
        /// Mouse hooks for subclasses; the base class does nothing in them. LoadXML wires only the
        /// mouse-up hook.
        /// </summary>
        protected virtual void OnMouseLeftButtonDownEvent(object sender, eBook.Utility.EventArgsTypes.DoubleArrayEventArgs e) { }

        protected virtual void OnMouseLeftButtonUpEvent(object sender, eBook.Utility.EventArgsTypes.DoubleArrayEventArgs e) { }

        /// <summary>
        /// In practice operation outside playback, the hint flags are cleared first, so objects
        /// outside groups lose their hints. Grouped interactive rectangles not yet ticked get
        /// colour and hand, plus their number on a numbered page. Limited-range objects always lose
        /// tick, colour and hand.
        /// </summary>
        public virtual void ShowHintsFromErrorListWindows()
        {
            if (Config.SelectedLaunchMode == LaunchMode.Operating && PlayFunction.OpMode == OperationMode.Practice
                   && PlayFunction.playState != PlayState.Playing)
            {
                _canShowHandImage = false;//若學生按下預設提示鍵,是否要在物件左方出現手指提示圖
                _canShowRectangle = false;
                _canShowTextBox = false;
                _canShowConnector = false;
                _cankeyInText = false;
                _canShowTextHint = false;//若使用者請求提示若答案為文字格式,是否可以用底線的方式呈現	
                //若使用者請求提示若學生作答為固定選項題-選擇題,是否可以把正確答案打勾顯示出來	
                _canShowAnswerHook = false;
            }
            this.CanShowAnswerError = true;
            foreach (UIElement container in (_Target as Canvas).Children)
            {
                if (container is ImageSection)
                {
                    foreach (UIElement wo in (container as Canvas).Children)
                    {
                        if (wo is InteractiveTouchRectangleObject)
                        {
                            var action = wo as InteractiveTouchRectangleObject;
                            if (IsInGroup(action.Identifier))
                            {
                                if (!action.IsTickVisible())
                                {
                                    action.ShowColor(true);
                                    action.ShowHand(true);
                                    // The sequence number shows only when the page has a numbered
                                    // order.
                                    action.ShowSequency(this.hasSequency);
                                }
                            }
                            else
                            {
                                // Rectangles outside groups follow the hint flags, which may have
                                // been cleared above.
                                action.ShowTick(_canShowAnswerHook);
                                action.ShowColor(_canShowRectangle);
                                action.ShowHand(_canShowHandImage);
                            }
                        }
                        if (wo is LimitedRangeObject)
                        {
                            var action = wo as LimitedRangeObject;
                            action.ShowTick(false);
                            action.ShowColor(false);
                            action.ShowHand(false);
                        }
                        // Group item states are restored once for each child of the section, after
                        // that child's visuals are set.
                        RestoreItemsStateInGroup();
                    }
                }
            }
        }

        /// <summary>
        /// 顯示此program內容的提示
        /// </summary>
        public virtual void ShowHints()
        {
            // Applies the current hint flags to interactive rectangles and limited-range objects.
            // In practice operation outside playback every flag is cleared first, so the call then
            // hides the hints instead of showing them.
            if (Config.SelectedLaunchMode == LaunchMode.Operating && PlayFunction.OpMode == OperationMode.Practice
                    && PlayFunction.playState != PlayState.Playing)
            {
                _canShowHandImage = false;//若學生按下預設提示鍵,是否要在物件左方出現手指提示圖
                _canShowRectangle = false;
                _canShowTextBox = false;
                _canShowConnector = false;
                _cankeyInText = false;
                _canShowTextHint = false;//若使用者請求提示若答案為文字格式,是否可以用底線的方式呈現	
                //若使用者請求提示若學生作答為固定選項題-選擇題,是否可以把正確答案打勾顯示出來	
                _canShowAnswerHook = false;
            }
            foreach (UIElement container in (_Target as Canvas).Children)
            {
                if (container is ImageSection)
                {
                    foreach (UIElement wo in (container as Canvas).Children)
                    {
                        if (wo is InteractiveTouchRectangleObject)
                        {
                            var action = wo as InteractiveTouchRectangleObject;
                            action.ShowTick(_canShowAnswerHook);
                            action.ShowColor(_canShowRectangle);
                            action.ShowHand(_canShowHandImage);
                        }
                        if (wo is LimitedRangeObject)
                        {
                            var action = wo as LimitedRangeObject;
                            action.ShowTick(_canShowAnswerHook);
                            action.ShowColor(_canShowRectangle);
                            action.ShowHand(_canShowHandImage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 隱藏此program內容的提示
        /// </summary>
        public virtual void HideHints()
        {
            // Clearing the flags before applying them means a later ShowHints shows nothing until
            // the flags are set again.
            _canShowHandImage = false;//若學生按下預設提示鍵,是否要在物件左方出現手指提示圖
            _canShowRectangle = false;
            _canShowTextBox = false;
            _canShowConnector = false;
            _cankeyInText = false;
            _canShowTextHint = false;//若使用者請求提示若答案為文字格式,是否可以用底線的方式呈現	
            //若使用者請求提示若學生作答為固定選項題-選擇題,是否可以把正確答案打勾顯示出來	
            _canShowAnswerHook = false;
            foreach (UIElement container in (_Target as Canvas).Children)
            {
                if (container is ImageSection)
                {
                    foreach (UIElement wo in (container as Canvas).Children)
                    {
                        if (wo is InteractiveTouchRectangleObject)
                        {
                            var action = wo as InteractiveTouchRectangleObject;
                            action.ShowTick(_canShowAnswerHook);
                            action.ShowColor(_canShowRectangle);
                            action.ShowHand(_canShowHandImage);
                        }
                        if (wo is LimitedRangeObject)
                        {
                            var action = wo as LimitedRangeObject;
                            action.ShowTick(_canShowAnswerHook);
                            action.ShowColor(_canShowRectangle);
                            action.ShowHand(_canShowHandImage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies CanShowColor to all four answerable kinds or, when AnswerId is set, only to the
        /// object with that Identifier. Ex. AnswerId "b2" with CanShowColor true colours only b2.
        /// </summary>
        public virtual void ShowColor()
        {
            foreach (UIElement container in (_Target as Canvas).Children)
            {
                if (container is ImageSection)
                {
                    foreach (UIElement wo in (container as Canvas).Children)
                    {
                        if (wo is InteractiveTouchRectangleObject)
                        {
                            if (string.IsNullOrEmpty(_answerID))
                            {
                                ((InteractiveTouchRectangleObject)wo).ShowColor(_canShowColor);
                            }
                            else
                            {
                                if (_answerID == ((InteractiveTouchRectangleObject)wo).Identifier)
                                {
                                    ((InteractiveTouchRectangleObject)wo).ShowColor(_canShowColor);
                                }
                            }
                        }
                        if (wo is TouchRectangleObject)
                        {
                            if (string.IsNullOrEmpty(_answerID))
                            {
                                ((TouchRectangleObject)wo).ShowColor(_canShowColor);
                            }
                            else
                            {
                                if (_answerID == ((TouchRectangleObject)wo).Identifier)
                                {
                                    ((TouchRectangleObject)wo).ShowColor(_canShowColor);
                                }
                            }
                        }
                        if (wo is LimitedRangeObject)
                        {
                            if (string.IsNullOrEmpty(_answerID))
                            {
                                ((LimitedRangeObject)wo).ShowColor(_canShowColor);
                            }
                            else
                            {
                                if (_answerID == ((LimitedRangeObject)wo).Identifier)
                                {
                                    ((LimitedRangeObject)wo).ShowColor(_canShowColor);
                                }
                            }
                        }
                        if (wo is JumpRectangleObject)
                        {
                            if (string.IsNullOrEmpty(_answerID))
                            {
                                ((JumpRectangleObject)wo).ShowColor(_canShowColor);
                            }
                            else
                            {
                                if (_answerID == ((JumpRectangleObject)wo).Identifier)
                                {
                                    ((JumpRectangleObject)wo).ShowColor(_canShowColor);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null or empty id targets every interactive, touch and jump rectangle; otherwise only
        /// those whose Identifier equals id. SequenceProcess and ActionCondition call it with null
        /// to clear all colours and with one identifier to mark that object.
        /// </summary>
        public virtual void ShowColor(string id, bool showColor)
        {
            foreach (UIElement container in (_Target as Canvas).Children)
            {
                if (container is ImageSection)
                {
                    foreach (UIElement wo in (container as Canvas).Children)
                    {
                        if (wo is InteractiveTouchRectangleObject)
                        {
                            if (string.IsNullOrEmpty(id))
                            {
                                ((InteractiveTouchRectangleObject)wo).ShowColor(showColor);
                            }
                            else
                            {
                                if (id == ((InteractiveTouchRectangleObject)wo).Identifier)
                                {
                                    ((InteractiveTouchRectangleObject)wo).ShowColor(showColor);
                                }
                            }
                        }
                        if (wo is TouchRectangleObject)
                        {
                            if (string.IsNullOrEmpty(id))
                            {
                                ((TouchRectangleObject)wo).ShowColor(showColor);
                            }
                            else
                            {
                                if (id == ((TouchRectangleObject)wo).Identifier)
                                {
                                    ((TouchRectangleObject)wo).ShowColor(showColor);
                                }
                            }
                        }
                        if (wo is JumpRectangleObject)
                        {
                            if (string.IsNullOrEmpty(id))
                            {
                                ((JumpRectangleObject)wo).ShowColor(showColor);
                            }
                            else
                            {
                                if (id == ((JumpRectangleObject)wo).Identifier)
                                {
                                    ((JumpRectangleObject)wo).ShowColor(showColor);
                                }
                            }
                        }
                    }
                }
            }
        }

        private LimitedRangeObject errorlimitobject = null;
        /// <summary>
        /// True while an error window is up. syncWhiteBoradObject checks it before opening another
        /// window, and the close handlers reset it.
        /// </summary>
        public bool errorMessageIsShowing = false;
        /// <summary>
        /// Replaced by a new element each time a sound plays, so the field holds the most recent
        /// one.
        /// </summary>
        private MediaElement audioElement = new MediaElement();
        /// <summary>
        /// The two image windows are created once per page and reused. Their handlers are removed
        /// before being added, so repeated errors do not stack them.
        /// </summary>
        private ChildWindow_ShowImage ChildWindowToShowErrorMsgImage = new ChildWindow_ShowImage();
        private ChildWindow_ShowImage ChildWindowToShowCorrectMsgImage = new ChildWindow_ShowImage();
        /// <summary>
        /// 秀出錯誤訊息視窗
        /// </summary>
        public virtual void ShowErrorMessageWindow()
        {

            // Exams show no error feedback and play no error sound.
            if (BookInfoList.BookInfo != null && BookInfoList.BookInfo.ExamInfo.IsExam)
                return;

            // With Config.IsUsingKinect set, a second error window is refused while one is
            // showing. In every other case a new window is built on each call.
            if (Config.IsUsingKinect && errorMessageIsShowing)
            {
                return;
            }
            errorMessageIsShowing = true;
            string errorMode = _ErrorMode;
            string errorMessage = _ErrorMessageBySelf;
            List<XElement> list = _FileLinks;
            errMsgWindow = new ErrorMsgWindow();
            errMsgWindow.SliceIndex = SliceIndex;
            errMsgWindow.SliceIdentifier = SliceIdentifier;

            var workingProject = PlayFunction.CalvaVo.CurrentProject as DefaultProject;
            // The localized wrong-step text is set first. The project's DefaultErrorMessage is
            // passed as well, when it is not empty.
            errMsgWindow.SetErrorMsg(Resources.Localization.ThisStepWrongMsg);
            if (workingProject != null && !string.IsNullOrEmpty(workingProject.DefaultErrorMessage))
            {
                errMsgWindow.SetDefaultErrorMessage(workingProject.DefaultErrorMessage);
            }
            // The closed handler resets the showing flag, broadcasts the close and may jump to the
            // error target page.
            errMsgWindow.Closed += ErrorMessageWindowClosed;
            // Modes: NoErrorMsg shows nothing, Default shows the standard window,
            // ErrorMessageBySelf shows the custom XAML only when it is not empty, and any other
            // value opens the page's file links.
            if (errorMode == "NoErrorMsg")
            {
            }
            else if (errorMode == "Default")
            {
                errMsgWindow.Show();
            }
            else if (errorMode == "ErrorMessageBySelf")
            {
                if (errorMessage != "")
                {
                    errMsgWindow.SetErrorMsg("");

                    var oriXaml = errorMessage.MarginFilter();

                    errMsgWindow.ErrorMessageContent.Xaml = oriXaml;
                    errMsgWindow.Show();
                }
            }
            else
            {
                errMsgWindow.SetFileLink(list);
                // The file is chosen by SetFileLink, and nothing opens unless its name has a dot
                // after its first character. The lower-cased extension decides what happens. Ex.
                // "Hint.PNG" gives ".png" and opens the image window.
                if (errMsgWindow.FiletoOpenAutomatically.LastIndexOf(".") > 0)
                {
                    string fileEXT = errMsgWindow.FiletoOpenAutomatically.Substring(errMsgWindow.FiletoOpenAutomatically.LastIndexOf(".")).ToLower();
                    switch (fileEXT)
                    {
                        case ".jpg":
                        case ".png":
                            var link = Config.GetResourceURI(errMsgWindow.FiletoOpenAutomatically).ToString();
                            var temp = new ImageBrush();
                            var bitimg = new BitmapImage();
                            bitimg.ImageOpened += (ss, ee) =>
                                                      {
                                                          Size oriSize = new Size(bitimg.PixelWidth, bitimg.PixelHeight);
                                                          // The image is fitted to half the canvas. Ex. on a
                                                          // 1200×800 canvas the target box is 600×400.
                                                          Size winSize = new Size(PlayFunction.CalvaVo.ActualWidth / 2, PlayFunction.CalvaVo.ActualHeight / 2);
                                                          Size actSize = DrawingTool.KeepScaleAndZoomOutToFitA(oriSize, winSize);
                                                          ChildWindowToShowErrorMsgImage.Width = actSize.Width;
                                                          ChildWindowToShowErrorMsgImage.Height = actSize.Height;
                                                      };
                            // A link starting with "/" is treated as relative; anything else is
                            // treated as absolute.
                            bitimg.UriSource = (link.Substring(0, 1) == "/") ? new Uri(link, UriKind.Relative) : new Uri(link, UriKind.Absolute);
                            temp.ImageSource = bitimg;
                            ChildWindowToShowErrorMsgImage.Background = temp;
                            ChildWindowToShowErrorMsgImage.MouseLeftButtonDown -= s_MouseLeftButtonDown;
                            ChildWindowToShowErrorMsgImage.MouseLeftButtonDown += s_MouseLeftButtonDown;


                            // OverlayOpacity 0 keeps the page visible behind the image. Clicking
                            // the image closes it and runs OnErrorGoto.
                            ChildWindowToShowErrorMsgImage.OverlayOpacity = 0;
                            ChildWindowToShowErrorMsgImage.Closed -= s_Closed;
                            ChildWindowToShowErrorMsgImage.Closed += s_Closed;
                            Debug.WriteLine("open");
                            ChildWindowToShowErrorMsgImage.Show();
                            break;
                        case ".mp4":
                            errMsgWindow.OpenVideo();
                            break;
                        default:
                            errMsgWindow.OpenFileDirectly();
                            break;
                    }
                }
            }
            // The error sound plays in every mode, NoErrorMsg included, whenever a sound file is
            // set.
            if (!string.IsNullOrEmpty(ErrorMusicFileName))
            {
                var link = Config.GetResourceURI(ErrorMusicFileName).ToString();
                audioElement = new MediaElement();
                // The new element is added to the canvas so it can play, and
                // audioElement_MediaEnded removes it again.
                PlayFunction.CalvaVo.CanvasBase.Children.Add(audioElement);
                audioElement.Source = (link.Substring(0, 1) == "/" ? new Uri(link, UriKind.Relative) : new Uri(link, UriKind.Absolute));

                audioElement.Play();

                audioElement.MediaEnded += audioElement_MediaEnded;
            }
        }

        /// <summary>
        /// Removes the element held in the field once playback ends, and unsubscribes this handler.
        /// </summary>
        void audioElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            audioElement.MediaEnded -= audioElement_MediaEnded;
            PlayFunction.CalvaVo.CanvasBase.Children.Remove(audioElement);
        }

        /// <summary>
        /// Closing the image window resets the showing flag, re-enables the root visual and
        /// broadcasts the close.
        /// </summary>
        void s_Closed(object sender, EventArgs e)
        {
            Debug.WriteLine("closed");
            this.errorMessageIsShowing = false;
            Application.Current.RootVisual.SetValue(System.Windows.Controls.Control.IsEnabledProperty, true);
            sendBookSyncMessage("CLOSE_ERROR_MESSAGE_WINDOW");
        }

        /// <summary>
        /// A click closes the image window and then runs OnErrorGoto; the handler unsubscribes
        /// itself first.
        /// </summary>
        void s_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var cw = sender as ChildWindow_ShowImage;
            cw.MouseLeftButtonDown -= s_MouseLeftButtonDown;
            cw.Close();
            OnErrorGoto();
        }

        /// <summary>
        /// 秀出正解訊息視窗
        /// </summary>
        public virtual void ShowCorrectMessageWindow(WhiteboardObjectBase objectBase)
        {
            // Exams skip all correct feedback and sound and go straight to AfterCorrect.
            if (BookInfoList.BookInfo != null && BookInfoList.BookInfo.ExamInfo.IsExam)
            {
                AfterCorrect(objectBase);
                return;
            }
            // A new correct window is built for each answer. The field keeps the latest one, so
            // syncWhiteBoradObject can close it.
            CorrectMsgWindow = new CorrectMsgWindow();
            CorrectMsgWindow.SliceIndex = SliceIndex;
            CorrectMsgWindow.SliceIdentifier = SliceIdentifier;
            CorrectMsgWindow.SetCorrectMsg(Resources.Localization.ThisStepCorrectMsg);
            // Correct file links are used only in FileLink mode with at least one link.
            if (null != _CorrectFileLinks)
                if (_CorrectMode == "FileLink")
                    if (_CorrectFileLinks.Count > 0)
                    {
                        CorrectMsgWindow.SetFileLink(_CorrectFileLinks);
                    }
            // For the standard window, AfterCorrect runs from this handler, so in modes that show
            // the window the page moves on only after it closes.
            CorrectMsgWindow.Closed += (sender, args) =>
                                       {
                                           if (Config.InteractiveProcedureSliceEventTrigger == "0")
                                           {
                                               CalvaVo.ToolBar.Focus();
                                           }
                                           sendBookSyncMessage("CLOSE_CORRECT_MESSAGE_WINDOW");
                                           AfterCorrect(objectBase);
                                       };
            // Custom correct XAML is loaded whenever present, whatever the mode.
            if (_CorrectMessageBySelf != "")
            {
                CorrectMsgWindow.ErrorMessageContent.Xaml = _CorrectMessageBySelf.MarginFilter();
            }


            var workingProject = PlayFunction.CalvaVo.CurrentProject as DefaultProject;


            // Default mode shows the window only when the current project is a DefaultProject and,
            // with IsCorrectAllToFeedback on, only after the last correlation item is answered.
            // Ex. with three items, the first two right answers open nothing.
            if (_CorrectMode == "Default")
            {
                string defaultCorrectMessage = "";
                if (workingProject!=null) {
                    workingProject.DefaultCorrectMessage = string.IsNullOrEmpty(workingProject.DefaultCorrectMessage) ? defaultCorrectMessage : workingProject.DefaultCorrectMessage;
                    if (IsCorrectAllToFeedback)//已經打勾
                    {
                        if (corelationItemsDuplication.Count == 0) {
                            CorrectMsgWindow.SetDefaultErrorMessage(workingProject.DefaultCorrectMessage);
                            CorrectMsgWindow.Show();
                        } 
                    } else {
                        CorrectMsgWindow.SetDefaultErrorMessage(workingProject.DefaultCorrectMessage);
                        CorrectMsgWindow.Show();
                    } 
                }
            }
            else if (_CorrectMode != "NoMsg" && ((IsCorrectAllToFeedback && corelationItemsDuplication.Count == 0) || (!IsCorrectAllToFeedback)))
            {
                // Modes other than NoMsg follow the same all-answered rule. With no file to open,
                // the standard window shows; otherwise the file's extension picks an image window,
                // a video or opening the file directly.
                if (string.IsNullOrEmpty(CorrectMsgWindow.FiletoOpenAutomatically)) {
                    CorrectMsgWindow.Show();
                } else if (CorrectMsgWindow.FiletoOpenAutomatically.LastIndexOf(".") > 0)
                {
                    string fileEXT =
                        CorrectMsgWindow.FiletoOpenAutomatically.Substring(
                            CorrectMsgWindow.FiletoOpenAutomatically.LastIndexOf(".")).ToLower();
                    switch (fileEXT)
                    {
                        case ".jpg":
                        case ".png":
                            var link = Config.GetResourceURI(CorrectMsgWindow.FiletoOpenAutomatically).ToString();
                            var temp = new ImageBrush();
                            var bitimg = new BitmapImage();
                            bitimg.ImageOpened += (ss, ee) =>
                                                      {
                                                          Size oriSize = new Size(bitimg.PixelWidth, bitimg.PixelHeight);
                                                          // Uses the same half-canvas sizing as the error
                                                          // image.
                                                          Size winSize = new Size(PlayFunction.CalvaVo.ActualWidth / 2, PlayFunction.CalvaVo.ActualHeight / 2);
                                                          Size actSize = DrawingTool.KeepScaleAndZoomOutToFitA(oriSize, winSize);
                                                          ChildWindowToShowCorrectMsgImage.Width = actSize.Width;
                                                          ChildWindowToShowCorrectMsgImage.Height = actSize.Height;
                                                      };
                            bitimg.UriSource = (link.Substring(0, 1) == "/") ? new Uri(link, UriKind.Relative) : new Uri(link, UriKind.Absolute);
                            temp.ImageSource = bitimg;
                            ChildWindowToShowCorrectMsgImage.Background = temp;
                            // The handler is declared before it is assigned, so the lambda can
                            // remove itself from the event after the first click.
                            MouseButtonEventHandler LeftMouseDown = null;
                            LeftMouseDown = new MouseButtonEventHandler((ss, ee) =>
                                                         {
                                                             ChildWindowToShowCorrectMsgImage.MouseLeftButtonDown -= 
                                                                 LeftMouseDown;
                                                             if (Config.InteractiveProcedureSliceEventTrigger == "0")
                                                             {
                                                                 CalvaVo.ToolBar.Focus();
                                                             }
                                                             // The click closes the image, runs AfterCorrect and
                                                             // then broadcasts the close.
                                                             ChildWindowToShowCorrectMsgImage.Close();

                                                             AfterCorrect(objectBase);
                                                             sendBookSyncMessage("CLOSE_CORRECT_MESSAGE_WINDOW");
                                                         });
                            ChildWindowToShowCorrectMsgImage.MouseLeftButtonDown += LeftMouseDown;

                            ChildWindowToShowCorrectMsgImage.OverlayOpacity = 0;
                            ChildWindowToShowCorrectMsgImage.Closed -= ChildWindowToShowCorrectMsgImage_Closed;
                            ChildWindowToShowCorrectMsgImage.Closed += ChildWindowToShowCorrectMsgImage_Closed;

                            Debug.WriteLine("open");
                            ChildWindowToShowCorrectMsgImage.Show();
                            break;
                        case ".mp4":
                            CorrectMsgWindow.OpenVideo();
                            break;
                        default:
                            CorrectMsgWindow.OpenFileDirectly();
                            break;
                    }
                }
            }
            else
            {
                // NoMsg, or feedback held back until every item is answered, goes straight to
                // AfterCorrect with no window.
                AfterCorrect(objectBase);
            }
            //2012.12.29 正解音效播放
            if (!string.IsNullOrEmpty(CorrectMusicFileName))
            {
                // The correct sound follows the same all-answered rule as the window.
                if ((IsCorrectAllToFeedback && corelationItemsDuplication.Count == 0) || (!IsCorrectAllToFeedback))
                {
                    var link = Config.GetResourceURI(CorrectMusicFileName).ToString();
                    audioElement = new MediaElement();
                    PlayFunction.CalvaVo.CanvasBase.Children.Add(audioElement);
                    audioElement.MediaEnded += audioElement_MediaEnded;
                    audioElement.Source = (link.Substring(0, 1) == "/" ? new Uri(link, UriKind.Relative) : new Uri(link, UriKind.Absolute));
                    audioElement.Play();
                }
            }
        }

        /// <summary>
        /// Re-enables the root visual when the correct image window closes.
        /// </summary>
        private void ChildWindowToShowCorrectMsgImage_Closed(object sender, EventArgs e)
        {
            Application.Current.RootVisual.SetValue(System.Windows.Controls.Control.IsEnabledProperty, true);
        }


        /// <summary>
        /// 當主檔Click「下一智慧本段落」時的處理, 給需要動態難度調整的設定某個句柄自動出現文字編輯輸入框
        /// </summary>
        public virtual void SetTextBoxFocusMethod() { }

        /// <summary>
        /// 當主檔Click「下一智慧本段落」時的處理, 給需要動態難度調整的設定某個句柄自動出現文字編輯輸入框
        /// </summary>
        public virtual void ShowInputDialog() { }

        /// <summary>
        /// Serializes the direct children of the motherboard that implement ISaveable into one
        /// WhiteboardObjectList under a ProcedureSlice element.
        /// </summary>
        public virtual XElement SaveUserSettings()
        {
            var procedureSlice = new XElement("ProcedureSlice");
            var whiteboardObjectList = new XElement("WhiteboardObjectList");
            foreach (UIElement item in (_Target as Canvas).Children)
            {
                var saveable = item as ISaveable;
                if (saveable != null)
                {
                    whiteboardObjectList.Add(saveable.SaveObject());
                }
            }
            procedureSlice.Add(whiteboardObjectList);
            return procedureSlice;
        }

        /// <summary>
        /// Toolbar focus is restored only when the event trigger setting is "0". The close is
        /// broadcast before OnErrorGoto may change the page.
        /// </summary>
        protected virtual void ErrorMessageWindowClosed(object sender, EventArgs e)
        {
            if (Config.InteractiveProcedureSliceEventTrigger == "0")
            {
                CalvaVo.ToolBar.Focus();
            }
            errorMessageIsShowing = false;
            sendBookSyncMessage("CLOSE_ERROR_MESSAGE_WINDOW");
            OnErrorGoto();
        }

        /// <summary>
        /// The target is matched against each slice's SliceIdentifier, not its index. When a match
        /// is found, this page's working lists are reset before CurrentSliceIndex changes. An
        /// unknown identifier leaves the page as it is.
        /// </summary>
        protected virtual void OnErrorGoto()
        {
            if (string.IsNullOrEmpty(_OnErrorNextProcedureSliceindex))
                return;
            var nextSlice = PlayFunction.PlayController.Project.ProcedureList.ProcedureSlice
                .FirstOrDefault(slice => slice.SliceIdentifier == _OnErrorNextProcedureSliceindex);
            if (nextSlice != null)
            {
                ActionToJumpToOtherSliceWhenPractice();
                var generalSlice = nextSlice as GeneralProcedureSlice;
                if (generalSlice != null)
                {
                    // Only a GeneralProcedureSlice target sets CurrentSliceIndex. Another kind of
                    // slice is found but not navigated to, even though the reset above has already
                    // run.
                    PlayFunction.PlayController.Project.CurrentSliceIndex = generalSlice.SliceIndex;
                }
            }
        }


        #region Private Variable

        /// <summary>
        /// XML
        /// </summary>
        public XElement _XmlElement;

        /// <summary>
        /// 錯誤訊息視窗
        /// </summary>
        private ErrorMsgWindow errMsgWindow;

        /// <summary>
        /// 正解訊息視窗
        /// </summary>
        private CorrectMsgWindow CorrectMsgWindow;

        protected int _SliceIndex = 0;
        protected string _PlayBackgroundMusic = "1";


        /// <summary>
        /// Stored as given; the BackgroundMusicVolume getter applies the boost.
        /// </summary>
        protected double _BackgroundMusicVolume = 100;
        #endregion

        #region IngredientProcedureSlice 使用的 property

        /// <summary>
        /// 此程序段落的錯誤訊息提示_SliceThumbnail模式
        /// </summary>
        public virtual string SliceThumbnail
        {
            get { return _SliceThumbnail; }
            set { _SliceThumbnail = value; }
        }

        #endregion

        #region ThumbImage

        /// <summary>
        /// Get 此程序段落的縮圖
        /// </summary>
        /// <returns></returns>
        public virtual WriteableBitmap SliceThumbImage()
        {
            // The thumbnail is a render of the whole motherboard.
            return CopyMotherboard();
        }

        #endregion

        #region GramophoneProcedureSlice 使用的 property

        /// <summary>
        /// 此程序段落的語音播放模式(首次執行或暫停後重新繼續執行後是否是從頭開始播放提示語音)
        /// </summary>
        public string PlayBackgroundMusic
        {
            get { return _PlayBackgroundMusic; }
            set
            {
                _PlayBackgroundMusic = value;
            }
        }

        /// <summary>
        /// upon loading of the slice, assign the adjusted value to this variable
        /// </summary>
        public double BackgroundMusicVolume
        {
            // With backgroundVolumnPlusTen set, the stored volume is multiplied by 1.7 and capped
            // at 100. Ex. 50 gives 85, and 70 gives 100 instead of 119.
            get { return Config.backgroundVolumnPlusTen ? Math.Min(_BackgroundMusicVolume * 1.7, 100) : _BackgroundMusicVolume; }
            set
            {
                _BackgroundMusicVolume = value;
            }
        }
        #endregion

        private bool isFake = false;
        public virtual bool IsFake
        {
            get
            {
                return isFake;
            }
            set
            {
                isFake = value;
            }
        } 

        /// <summary>
        /// Renders the motherboard with its own RenderTransform. Returns null when there is no
        /// target, when the target is not a Canvas, or when rendering throws.
        /// </summary>
        public virtual WriteableBitmap CopyMotherboard()
        {
            try
            {
                if (_Target != null)
                {
                    var tmpCanvas = _Target as Canvas;
                    if (tmpCanvas != null)
                    {
                        Transform transform = tmpCanvas.RenderTransform;
                        var wb = new WriteableBitmap(_Target as Canvas, transform);
                        return wb;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (System.Exception e)
            {
                Utilities.Log(e.Message + e.StackTrace);
                return null;
            }
            return null;
        }

        /// <summary>
        /// Renders the left or right half of the motherboard. The motherboard is placed in a canvas
        /// half its width, at Left 0 for "left" or shifted left by half its width for "right". Ex.
        /// a width of 1600 gives an 800-wide canvas and Left -800 for the right half.
        /// </summary>
        public virtual WriteableBitmap CopyMotherboard(string pos)
        {
            var _canvasBase = new Canvas();
            if (_Target is DefaultMotherboard)
            {
                _canvasBase.Width = (_Target as DefaultMotherboard).Bounds.Width / 2 - 0;
                _canvasBase.Height = (_Target as DefaultMotherboard).Bounds.Height;
            }
            var targetCanvas = new Canvas();
            targetCanvas = _Target as Canvas;
            _canvasBase.Children.Add(targetCanvas);
            switch (pos)
            {
                case "left":
                    targetCanvas.SetValue(Canvas.LeftProperty, 0e0);
                    targetCanvas.SetValue(Canvas.TopProperty, 0e0);
                    break;
                case "right":
                    if (targetCanvas != null)
                    {
                        var defaultMotherboard = targetCanvas as DefaultMotherboard;
                        if (defaultMotherboard != null) targetCanvas.SetValue(Canvas.LeftProperty,defaultMotherboard.Bounds.Width/2*-1+0);
                        targetCanvas.SetValue(Canvas.TopProperty, 0e0);
                    }

                    break;
                // "null", or any other text, leaves the current Canvas.Left and Top unchanged.
                case "null":
                    break;
            }
            if (targetCanvas != null)
            {
                try
                {

                    Transform transform = _canvasBase.RenderTransform;
                    var wb = new WriteableBitmap(_canvasBase, transform);
                    // The motherboard is removed from the temporary canvas after rendering so it
                    // can be placed elsewhere again.
                    _canvasBase.Children.Remove(targetCanvas);
                    return wb;
                }
                catch (System.Exception e)
                {
                    Utilities.Log(e.Message + e.StackTrace);
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        public virtual void ReloadVideo() { }

        /// <summary>
        /// The message text is "SliceIndex,SliceIdentifier,keyword". Ex. page 4 with identifier p7
        /// sending TAP gives "4,p7,TAP".
        /// </summary>
        public void sendBookSyncMessage(string params3)
        {
            PlayFunction.PlayController.AriseBookSyncMessage(new string(String.Concat(SliceIndex, ",", SliceIdentifier, ",", params3).ToCharArray()));
        }

        /// <summary>
        /// Acts on the keywords that sendBookSyncMessage sends. An error keyword opens the error
        /// window unless one is showing. CLOSE_ERROR_MESSAGE_WINDOW closes the error window, its
        /// image window and any full-screen video, and clears the flag.
        /// CLOSE_CORRECT_MESSAGE_WINDOW closes the correct windows, re-enabling the root visual
        /// before closing the image one. Other keywords are ignored.
        /// </summary>
        internal void syncWhiteBoradObject(string params3)
        {
            if (params3 == "INTERACTIVE_PROCEDURESLICE_ERROR")
            {
                if (!errorMessageIsShowing) ShowErrorMessageWindow();
            }
            else if (params3 == "CLOSE_ERROR_MESSAGE_WINDOW")
            {
                if (null != errMsgWindow)
                    errMsgWindow.Close();
                if (null != ChildWindowToShowErrorMsgImage)
                {
                    ChildWindowToShowErrorMsgImage.Close();
                }
                if (PlayFunction.CalvaVo.fullScreenVideoControl != null)
                    PlayFunction.CalvaVo.fullScreenVideoControl.close();
                errorMessageIsShowing = false;
            }
            else if (params3 == "CLOSE_CORRECT_MESSAGE_WINDOW")
            {
                if (null != CorrectMsgWindow)
                {
                    if (Config.InteractiveProcedureSliceEventTrigger == "0")
                    {
                        CalvaVo.ToolBar.Focus();
                    }
                    CorrectMsgWindow.Close();
                }
                if (null != ChildWindowToShowCorrectMsgImage)
                {
                    Application.Current.RootVisual.SetValue(System.Windows.Controls.Control.IsEnabledProperty, true);
                    ChildWindowToShowCorrectMsgImage.Close();
                }
            }
        }

        /// <summary>
        /// Concatenates, in list order, the text of the words that lie within the band between top
        /// and bottom, after shrinking each word's box by half its width at both ends. Ex. a word
        /// at Y 100 with bottom 130 and width 20 counts when 110 &gt; top and 120 &lt; bottom, so
        /// top 105 and bottom 125 include it.
        /// </summary>
        public string GetTextInHeightRange(double top,double bottom)
        {
            StringBuilder innerText = new StringBuilder();
            foreach (var item in TextPositionInfo)
            {
                //if control box is overlapped with the word
                //add it to the collection
                if (item.Position.Y + item.Position.Width / 2 > top && item.Position.Bottom - item.Position.Width / 2 < bottom)
                {
                    innerText.Append(item.Text);
                }
            }
            return innerText.ToString();
        }

        /// <summary>
        /// Stores the current project's section grade for RuleCheck. The current project must be a
        /// DefaultProject.
        /// </summary>
        public void FinishTest()
        {
            PartGrade = (PlayFunction.CalvaVo.CurrentProject as DefaultProject).GetSectionGrade();
        }
        /// <summary>
        /// 點擊完成關卡按鈕
        /// </summary>
        /// <param name="examfinishobject"></param>
        public void FinalTestButtonClick(WhiteboardObjectBase examfinishobject)
        {
            // The finish action records the button's identifier, the type FinishExam and the local
            // time, followed by the section grade XML and TotalScore.
            var temp = new XElement("Action",
                       new XAttribute("target", examfinishobject.Identifier),
                       new XAttribute("type", "FinishExam"),
                       new XAttribute("time", DateTime.Now.ToLongTimeString()));
            var wbProject = PlayFunction.CalvaVo.CurrentProject as DefaultProject;
            if (wbProject != null)
            {
                var x = wbProject.GetSectionGradeXML();
                temp.Add(x);
                PartGrade = wbProject.GetSectionGrade();
            }

            // Without a DefaultProject, TotalScore uses whatever PartGrade already holds.
            temp.Add(new XElement("TotalScore", PartGrade.ToString()));
            // Only when a rule applies is the action recorded, the section finish reported and the
            // score window shown. AfterCorrect runs when that window closes.
            AppliedActions = RuleCheck(examfinishobject); if (AppliedActions != null)
            {
                temp.Add(new XElement("AppliedRule", AppliedActions.GetRule()));

                SingletonOperationRecorder.Instance.GALLANEXActionHappen(SingletonOperationRecorder.GALLANEXActionTpyes.ObjectSelect, temp);
                var window = new ScoreCaculateWindow();
                window.SetScore(this.PartGrade);
                window.SetAppliedAction(AppliedActions);

                window.Closed += (ss, ee) =>
                {
                    AfterCorrect(examfinishobject);
                };
                SingletonOperationRecorder.Instance.GALLANEXActionHappen(SingletonOperationRecorder.GALLANEXActionTpyes.SectionFinish, null);
                window.Show();
            }
        }

        /// <summary>
        /// Among the button's PartGrade rules that match the current PartGrade, picks the one whose
        /// TargetValue is nearest, and ties keep the earlier rule. TotalGrade rules are skipped,
        /// and any other operand throws ArgumentOutOfRangeException. Ex. PartGrade 72 with matching
        /// targets 60 and 80 gives distances 12 and 8, so the rule with target 80 is chosen.
        /// </summary>
        private Rule RuleCheck(WhiteboardObjectBase wbobj)
        {
            Rule result = null;
            if (wbobj is ExamFinishRectangleObject)
            {
                var finalbutton = wbobj as ExamFinishRectangleObject;
                if (finalbutton.Base != null)
                {
                    // float.MaxValue makes the first matching rule always win the initial
                    // comparison.
                    float temp = float.MaxValue;
                    for (int i = 0; i < finalbutton.Base.Rules.Count; i++)
                    {
                        Rule rule = finalbutton.Base.Rules[i].Clone();
                        switch (rule.Operand)
                        {
                            case Rule.RuleTarget.TotalGrade:
                                // TotalGrade rules are never chosen.
                                break;
                            case Rule.RuleTarget.PartGrade:
                                if (rule.Matched(PartGrade))
                                {
                                    float tem1 = Math.Abs(PartGrade - rule.TargetValue);
                                    if (tem1 < temp)
                                    {
                                        result = rule;
                                        temp = tem1;
                                    }
                                }
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }

                }
                // The upload runs whenever the button has UploadPlatform set, whether or not a
                // rule matched.
                if (finalbutton.UploadPlatform)
                {
                    var operactionRecord = new OperactionRecord();
                    operactionRecord.click();
 
                }
            }
            return result;
        }
    }
}
