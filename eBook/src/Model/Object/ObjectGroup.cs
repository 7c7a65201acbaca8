/*
 * Holds one scored answer group of a procedure step together with the learner's state for it. The
 * constructor reads the group's settings and member identifiers from XML.
 * AddWhiteboardObjectsToList then wraps matching whiteboard objects as AnswerItemState entries in
 * RelatedWhiteboardObjects, and Select and Delete change those entries as the learner acts. The
 * selection, scoring and display methods branch on SliceType, matched case-insensitively to the
 * full name of GeneralProcedureSlice, MouseDragDropProcedureSlice or InteractiveProcedureSlice, so
 * SliceType must be set before they are called. GetCurrentAnswerState judges the group,
 * CaculateCurrentGrade turns that into all-or-nothing points, RestoreItemsState and
 * ShowCorrectBorder redraw the objects, and ToXElement writes the group and its answers back to
 * XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

using eBook;
using eBook.Utility;

namespace eBook.Model.Object
{
    /// <summary>
    /// Two lists track the group. Items holds the identifiers named in the XML and is filled only
    /// by the constructor. RelatedWhiteboardObjects holds the live AnswerItemState entries that the
    /// learner's actions change.
    /// </summary>
    public class ObjectGroup : IFormattable
    {
        /// <summary>
        /// 用於跟.net framework產生相關掛勾
        /// </summary>
        public string ProcedureSliceType;
        /// <summary>
        /// 用於辨別這個記錄是屬於那一步驟
        /// </summary>
        public int StepID;
        /// <summary>
        /// 用於跟local端產生相關掛勾
        /// </summary>
        public string SliceType;
        public string Name  {  get { return name; } }
        public string Identifier { get { return identifier; } }
        public float Point { get { return point; } }
        /// <summary>
        /// 控制是否需要記錄
        /// </summary>
        public bool Record { get { return record; } }
        public string GroupType { get { return groupType; } }
        public List<string> Items { get { return items; } }
        /// <summary>
        /// An identifier may appear here more than once. AddWhiteboardObjectsToList and the
        /// drag-drop branch of Select add entries without checking for an existing one, which is
        /// why the removal code deletes every match.
        /// </summary>
        public List<AnswerItemState> RelatedWhiteboardObjects = new List<AnswerItemState>();
        public List<string> ItemState = new List<string>();
        public string GroupOperationResult = "undone";            // 為例行追蹤記錄使用

        private string name = string.Empty;
        private string identifier=string.Empty;
        private float point = 0;
        private bool record = false;
        private string groupType = string.Empty;

        /// <summary>
        /// Identifiers from GroupObject and WhiteboardObject children, in document order with all
        /// GroupObject ones first; duplicates are kept.
        /// </summary>
        private List<string> items = new List<string>();

        private string inputAnswer = string.Empty;  // 只在選取時使用

        /// <summary>
        /// 建構函式
        /// </summary>
        /// <param name="xmldata"></param>
        public ObjectGroup(XElement xmldata)
        {
            RelatedWhiteboardObjects = new List<AnswerItemState>();
            ItemState = new List<string>();

            // A null element, or one without child elements, leaves every field at its default, so
            // the attributes of a childless Group are ignored.
            if (xmldata != null)
            {
                if (xmldata.HasElements)
                {
                    if (xmldata.Attribute("Name") != null)
                    {
                        name = xmldata.Attribute("Name").Value;
                    }

                    if (xmldata.Attribute("Identifier") != null)
                    {
                        identifier = xmldata.Attribute("Identifier").Value;
                    }

                    if (xmldata.Attribute("Point") != null)
                    {
                        try
                        {
                            // A missing Point keeps 0, and an unparsable one also falls back to 0
                            // instead of failing construction.
                            point = float.Parse(xmldata.Attribute("Point").Value,PlayFunction.CurrentCultureInfo);
                        }
                        catch (Exception)
                        {
                            point = 0;
                        }
                    }
                    if (xmldata.Attribute("Record") != null)
                    {
                        // Record is on for "1" or for any casing of "true"; any other value, such
                        // as "0" or "yes", leaves it off.
                        record = (xmldata.Attribute("Record").Value=="1");

                        string isRecord = xmldata.Attribute("Record").Value.ToLower();
                        if (isRecord == "true") record = true;
                    }

                    if (xmldata.Attribute("GroupType") != null)
                    {
                        groupType = xmldata.Attribute("GroupType").Value;
                    }

                    // Children without an Identifier attribute are skipped.
                    foreach (XElement parameterNode in xmldata.Elements("GroupObject"))
                    {
                        if (parameterNode.Attribute("Identifier") != null) items.Add(parameterNode.Attribute("Identifier").Value);
                    }

                    foreach (XElement parameterNode in xmldata.Elements("WhiteboardObject"))
                    {
                        if (parameterNode.Attribute("Identifier") != null) items.Add(parameterNode.Attribute("Identifier").Value);
                    }
                }
            }
        }

        public bool IsContain(string id)
        {
            // Checks the XML member list rather than RelatedWhiteboardObjects, so an object
            // created at run time counts as a member only if its identifier was listed.
            return Items.Contains(id);
        }
        public void AddWhiteboardObjectsToList(WhiteboardObjectBase wb)
        {
            // Only listed members get an entry, and calling this twice for the same object adds a
            // second entry.
            if (Items.Contains(wb.Identifier))
            {
                AnswerItemState aw = new AnswerItemState(wb);
                RelatedWhiteboardObjects.Add(aw);
            }
        }
        /// <summary>
        /// Redraws the whiteboard objects from the saved entry states. Because SliceType is lowered
        /// before comparison, a null SliceType throws; a value that matches none of the three slice
        /// names does nothing.
        /// </summary>
        public void RestoreItemsState()
        {
            if (SliceType.ToLower() == typeof(GeneralProcedureSlice).FullName.ToLower())
            {
                foreach (AnswerItemState state in RelatedWhiteboardObjects)
                {
                    AnswerItemState b = state as AnswerItemState;
                    // A selected item gets a tick. A range object also shows its error mark, but
                    // only while the error list window is open and the current slice allows answer
                    // errors. A wrongly selected item shows its error and sequence marks exactly
                    // when that window is visible, and every other state is unticked.
                    if (b.State == AnswerItemStateOption.selected)
                    {
                        b.WBobject.ShowTick(true);
                        if (b.WBobject is LimitedRangeObject && PlayFunction.CalvaVo.errorListWindow.Visibility == System.Windows.Visibility.Visible)
                        {
                            b.WBobject.ShowAnswerError(eBook.Utility.ViewUtility.CurrentProcedureSlice.CanShowAnswerError);
                        }
                    }
                    else if (b.State == AnswerItemStateOption.wrongSelected)
                    {
                        b.WBobject.ShowTick(true);
                        bool isVisible = PlayFunction.CalvaVo.errorListWindow.Visibility == System.Windows.Visibility.Visible;
                        b.WBobject.ShowAnswerError(isVisible);
                        b.WBobject.ShowSequency(isVisible);
                    }
                    else
                    {
                        b.WBobject.ShowTick(false);
                    }
                }
            }
            else if (SliceType.ToLower() == typeof(MouseDragDropProcedureSlice).FullName.ToLower())
            {
                // The first related object whose parent is an ImageSection fixes the canvas that
                // restored connectors and ghost pictures go onto; if none is found, nothing is
                // added to a canvas.
                ImageSection imgSection = null;
                foreach (AnswerItemState state in RelatedWhiteboardObjects)
                {
                    AnswerItemState b = state as AnswerItemState;
                    if (b.WBobject.Parent != null)
                    {
                        if (b.WBobject.Parent is ImageSection)
                        {
                            imgSection = b.WBobject.Parent as ImageSection;
                            break;
                        }
                    }
                }

                int i = 0;

                foreach (AnswerItemState state in RelatedWhiteboardObjects)
                {
                    AnswerItemState b = state as AnswerItemState;
                    // Only connector entries in a connected or wrongConnected state are redrawn;
                    // all other entries are left as they are.
                    if (b.State == AnswerItemStateOption.connected ||
                        b.State == AnswerItemStateOption.wrongConnected)
                    {
                        if (b.WBobject is ConnectorObject)
                        {
                            ConnectorObject cnt = b.WBobject as ConnectorObject;
                            MouseDragDropProcedureSlice slice = eBook.Utility.ViewUtility.CurrentProcedureSlice as MouseDragDropProcedureSlice;
                            if (imgSection != null)
                            {
                                // The Contains check keeps a connector from being added twice when
                                // the state is restored repeatedly.
                                if (!imgSection.Children.Contains(cnt))
                                {
                                    imgSection.Children.Add(cnt);
                                }
                            }

                            // isWrong is true for a connected entry and false for a wrongConnected
                            // one, so the !isWrong branches below run only for wrong connections.
                            bool isWrong = b.State != AnswerItemStateOption.wrongConnected;

                            if (b.State == AnswerItemStateOption.wrongConnected)
                            {
                                if (slice != null)
                                {
                                    // For a wrong connection, the slice's _objFrom and _objTo are
                                    // looked up from the connector's From and To identifiers, and
                                    // both ends show their error mark. This happens only when the
                                    // current slice is a drag-drop slice that can show answer
                                    // errors.
                                    if (slice.CanShowAnswerError)
                                    {
                                        slice._objFrom = slice.getWhiteboardObjectBaseByIdentifer(cnt.From);
                                        slice._objTo = slice.getWhiteboardObjectBaseByIdentifer(cnt.To);
                                        if (!isWrong)
                                        {
                                            slice._objFrom.ShowAnswerError(true);
                                            slice._objTo.ShowAnswerError(true);
                                        }
                                    }
                                }
                            }

                            // A picture-slide connector moves the picture named by its From back
                            // to its stored position instead of colouring a line; every other
                            // connector is coloured.
                            if (cnt.IsPictureSlide)
                            {
                                PictureObject obj = new PictureObject();
                                foreach (AnswerItemState state1 in RelatedWhiteboardObjects)
                                {
                                    if (state1.WBobject.Identifier == cnt.From)
                                    {
                                        obj = state1.WBobject as PictureObject;
                                        obj.FastLoadPosition();

                                        if (!isWrong)
                                        {
                                            MouseDragDropProcedureSlice ss = eBook.Utility.ViewUtility.CurrentProcedureSlice as MouseDragDropProcedureSlice;
                                            if (ss != null)
                                            {
                                                if (ss.CanShowAnswerError)
                                                {
                                                    PictureObject oriPicObj = state1.WBobject as PictureObject;
                                                    if (oriPicObj != null)
                                                    {
                                                        // The ghost is a new PictureObject built from the
                                                        // original's Element. It is drawn at 30% opacity,
                                                        // stretched, and placed at the copy's own OBJ_X and
                                                        // OBJ_Y.
                                                        PictureObject copyPictureObject = new PictureObject(oriPicObj.Element);
                                                        copyPictureObject.obj.Opacity = 0.3;
                                                        copyPictureObject.obj.Stretch = Stretch.Fill;
                                                        Canvas.SetLeft(copyPictureObject, copyPictureObject.OBJ_X);
                                                        Canvas.SetTop(copyPictureObject, copyPictureObject.OBJ_Y);
                                                        if (imgSection != null)
                                                        {
                                                            copyPictureObject.Width = oriPicObj.OBJ_W;
                                                            copyPictureObject.Height = oriPicObj.OBJ_H;
                                                            // The copy is sized to the original and added only
                                                            // when a canvas was found, and only while at most
                                                            // one picture with that identifier is on it. With
                                                            // just the original present, the count is 1 and the
                                                            // ghost is added; on the next restore the count is 2
                                                            // and nothing more is added.
                                                            if (imgSection.Children.Count(ele =>
                                                                {
                                                                    return ele is PictureObject &&
                                                                        (ele as PictureObject).Identifier == copyPictureObject.Identifier;
                                                                }) <= 1)
                                                            {
                                                                imgSection.Children.Add(copyPictureObject);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else cnt.ShowColor(true);
                        }
                    }
                    i++;
                }
            }
            else if (SliceType.ToLower() == typeof(InteractiveProcedureSlice).FullName.ToLower())
            {
                foreach (AnswerItemState state in RelatedWhiteboardObjects)
                {
                    AnswerItemState b = state as AnswerItemState;

                    InteractiveTouchRectangleObject intoucrect = b.WBobject as InteractiveTouchRectangleObject;

                    if (intoucrect != null)
                    {
                        // A correct entry shows the learner's text. A wrong one shows both texts
                        // while an interactive slice is current and the error list window is
                        // visible; for example, UserAnswer "cat" and Answer "dog" give
                        // "InputAns:cat Ans:dog".
                        if (b.State == AnswerItemStateOption.rightAnsInput)
                        {
                            intoucrect.TxtBox.Text = b.UserAnswer;
                        }
                        else
                        {
                            InteractiveProcedureSlice slice = eBook.Utility.ViewUtility.CurrentProcedureSlice as InteractiveProcedureSlice;
                            if (slice != null && PlayFunction.CalvaVo.errorListWindow.Visibility == System.Windows.Visibility.Visible)
                            {
                                intoucrect.TxtBox.Text = string.Format("InputAns:{0} Ans:{1}", b.UserAnswer, intoucrect.Answer);
                            }
                            else
                            {
                                intoucrect.TxtBox.Text = b.UserAnswer;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Keeps inputs in inputAnswer for the duration of the inner Select call and resets it to
        /// empty afterwards.
        /// </summary>
        public void Select(WhiteboardObjectBase wb, string inputs)
        {
            inputAnswer = inputs;
            Select(wb);
            inputAnswer = string.Empty;
        }
        /// <summary>
        /// Applies one learner action on wb to the entries, then reports it to
        /// SingletonOperationRecorder under AnswerAndGrades. Only the general branch builds an
        /// Action element; the other branches, and a general click on an item in any other state,
        /// report a null element.
        /// </summary>
        public void Select(WhiteboardObjectBase wb)
        {
            XElement element = null;

            string nameSpace = typeof(GeneralProcedureSlice).Namespace;
            if (SliceType.ToLower() == typeof(GeneralProcedureSlice).FullName.ToLower())
            {
                foreach (AnswerItemState state in RelatedWhiteboardObjects)
                {
                    AnswerItemState a = state as AnswerItemState;
                    // canSelected holds the touch rectangles in the group. Exactly one rectangle
                    // means single-choice mode, in which clicking clears every other entry.
                    System.Collections.Generic.IEnumerable<AnswerItemState> canSelected = RelatedWhiteboardObjects.Where(i => i.WBobject is InteractiveTouchRectangleObject);
                    if (a.WBobject.Identifier == wb.Identifier)
                    {
                        //  如果已經選擇了按下取消，否則選擇。
                        if (a.State == AnswerItemStateOption.selected || 
                            a.State == AnswerItemStateOption.wrongSelected)
                        {
                            a.WBobject.ShowTick(false);
                            a.State = AnswerItemStateOption.none;
                            element = new XElement("Action",
                                                        new XAttribute("target", a.WBobject.Identifier),
                                                        new XAttribute("type", "UnChooseAnswer"),
                                                        new XAttribute("time", DateTime.Now.ToLongTimeString()));
                        }
                        else if (a.State == AnswerItemStateOption.none)
                        {
                            // 沒有選擇，現在點下去了。
                            a.WBobject.ShowTick(true);
                            // The new state is selected only when the current slice is a
                            // GeneralProcedureSlice whose IsCorrect is true; otherwise, including
                            // when no such slice is current, it is wrongSelected.
                            GeneralProcedureSlice gsls = eBook.Utility.ViewUtility.CurrentProcedureSlice as GeneralProcedureSlice;
                            bool isCorrect = gsls != null && gsls.IsCorrect;
                            a.State = isCorrect ? AnswerItemStateOption.selected : AnswerItemStateOption.wrongSelected;
                            element = new XElement("Action",
                                                        new XAttribute("target", a.WBobject.Identifier),
                                                        new XAttribute("type", "ChooseAnswer"),
                                                        new XAttribute("time", DateTime.Now.ToLongTimeString()));
                        }
                    }
                    else
                    {
                        // In single-choice mode every other entry, whatever its type, is unticked,
                        // reset to none and passed to StepRemove on the recorder. This happens
                        // even when the clicked item is being unticked, so at most the clicked
                        // item stays chosen.
                        if (canSelected.Count() == 1)
                        {
                            a.WBobject.ShowTick(false);
                            a.State = AnswerItemStateOption.none;

                            SingletonOperationRecorder.Instance.StepRemove(a.WBobject.Identifier);
                        }
                    }
                }
            }
            else if (SliceType.ToLower() == typeof(MouseDragDropProcedureSlice).FullName.ToLower())
            {
                // Clicking an identifier listed in the XML removes all of its entries. An unlisted
                // object is added as a new entry instead: connected if the current slice's IsMatch
                // is true, wrongConnected otherwise. The current slice must be a
                // MouseDragDropProcedureSlice here.
                if (IsContain(wb.Identifier))
                {
                    System.Collections.Generic.IEnumerable<AnswerItemState> tmp = RelatedWhiteboardObjects.Where(i => i.WBobject.Identifier == wb.Identifier);
                    if (tmp.Count() > 0)
                    {
                        // Removal runs from the last index down because tmp is filtered again on
                        // each ToList. With matches [A, B], j = 1 removes B, then j = 0 sees [A]
                        // and removes A; counting upward would index past the shrinking list.
                        for (int j = tmp.Count() - 1; j >= 0; j--)
                        {
                            RelatedWhiteboardObjects.Remove(tmp.ToList()[j]);
                        }
                    }
                }
                else
                {
                    AnswerItemState aitem = new AnswerItemState(wb);

                    MouseDragDropProcedureSlice slice = eBook.Utility.ViewUtility.CurrentProcedureSlice as MouseDragDropProcedureSlice;
                    aitem.State = (slice.IsMatch) ? AnswerItemStateOption.connected : AnswerItemStateOption.wrongConnected;
                    RelatedWhiteboardObjects.Add(aitem);
                }
            }
            else if (SliceType.ToLower() == typeof(InteractiveProcedureSlice).FullName.ToLower())
            {
                // Only the entry whose identifier matches wb is graded, using the box's current
                // text.
                foreach (AnswerItemState state in RelatedWhiteboardObjects)
                {
                    AnswerItemState a = state as AnswerItemState;
                    if (a.WBobject.Identifier == wb.Identifier)
                    {
                        InteractiveTouchRectangleObject rect = a.WBobject as InteractiveTouchRectangleObject;
                        // An entry with the matching identifier that is not a touch rectangle is
                        // left unchanged. Case-insensitive mode compares the ToLower forms of both
                        // texts, so "Cat" matches "cat".
                        if (rect != null)
                        {
                            //比對正確性
                            if (rect.IsCaseSensitive ? rect.Answer == rect.TxtBox.Text : rect.Answer.ToLower() == rect.TxtBox.Text.ToLower())
                            {
                                a.State = AnswerItemStateOption.rightAnsInput;
                            }
                            else
                                a.State = AnswerItemStateOption.wrongAnsInput;

                            // The typed text is stored whether it is right or wrong, so
                            // RestoreItemsState and ShowCorrectBorder can put it back into the
                            // box.
                            a.UserAnswer = rect.TxtBox.Text;
                        }
                    }
                }
            }

            // Runs for every branch; element stays null unless a general-slice toggle happened.
            SingletonOperationRecorder.Instance.GALLANEXActionHappen(SingletonOperationRecorder.GALLANEXActionTpyes.AnswerAndGrades, element);
        }
        /// <summary>
        /// Only drag-drop groups remove entries here. Every entry with wb's identifier goes,
        /// removed back to front as in Select, and other slice types ignore the call.
        /// </summary>
        public void Delete(WhiteboardObjectBase wb)
        {
            if (SliceType.ToLower() == typeof(MouseDragDropProcedureSlice).FullName.ToLower())
            {
                System.Collections.Generic.IEnumerable<AnswerItemState> tmp = RelatedWhiteboardObjects.Where(i => i.WBobject.Identifier == wb.Identifier);
                if (tmp.Count() > 0)
                {
                    for (int j = tmp.Count() - 1; j >= 0; j--)
                    {
                        RelatedWhiteboardObjects.Remove(tmp.ToList()[j]);
                    }
                }
            }
        }
        /// <summary>
        /// All or nothing: a group with Point 2.5 scores 2.5 when GetCurrentAnswerState is true and
        /// 0 otherwise. The local point shadows the field, which is read through this.point.
        /// Because the check may copy typed text into entries, calling this has that effect as
        /// well.
        /// </summary>
        public float CaculateCurrentGrade()
        {
            float point = 0;

            bool isTrue = GetCurrentAnswerState();

            if (isTrue) point += this.point;

            return point;
        }
        /// <summary>
        /// 查詢指定操作物件狀態。
        /// </summary>
        /// <param name="WBid"></param>
        /// <returns></returns>
        public AnswerItemStateOption GetAnswerStateOfWB(string WBid)
        {
            // Returns the state of the first entry with that identifier, or none when no entry
            // matches.
            AnswerItemStateOption state = AnswerItemStateOption.none;
            foreach (AnswerItemState itemstate in RelatedWhiteboardObjects)
            {
                if (itemstate.WBobject.Identifier == WBid)
                {
                    state = itemstate.State;
                    break;
                }
            }
            return state;
        }
        /// <summary>
        /// Judges whether the whole group is answered correctly, with no partial result. It returns
        /// false when SliceType matches none of the three slice types.
        /// </summary>
        public bool GetCurrentAnswerState()
        {
            bool flag = false;
            if (SliceType.ToLower() == typeof(GeneralProcedureSlice).FullName.ToLower())
            {
                System.Collections.Generic.IEnumerable<AnswerItemState> canSelected = RelatedWhiteboardObjects.Where(i => i.WBobject is InteractiveTouchRectangleObject);
                System.Collections.Generic.IEnumerable<AnswerItemState> canUnSelected = RelatedWhiteboardObjects.Where(i => i.WBobject is LimitedRangeObject);

                bool nonRange = true;
                // With exactly one touch rectangle, the flag starts false and becomes true once
                // that rectangle is selected (an OR). With any other count it starts true, and
                // every rectangle must be selected (an AND). A wrongSelected rectangle counts as
                // not selected, so rectangles A selected and B wrongSelected give false.
                bool isSingle = canSelected.Count() == 1;
                if (isSingle) flag  = false;
                else flag = true;

                foreach (AnswerItemState state in RelatedWhiteboardObjects)
                {
                    AnswerItemState a = state as AnswerItemState;
                    if (a.WBobject is InteractiveTouchRectangleObject)
                    {
                        bool result = a.State == AnswerItemStateOption.selected;
                        if (isSingle) flag = flag ? true : result;
                        else
                            flag = flag ? result : false;
                    }

                    // Any selected range object sets nonRange to false, and the final step then
                    // fails the group even if all rectangles are right. With no rectangles and no
                    // selected range object, the result is true.
                    if (a.WBobject is LimitedRangeObject)
                    {
                        if (a.State == AnswerItemStateOption.selected) nonRange = false;
                    }

                }
                flag = flag ? nonRange : false;
            }
            else if (SliceType.ToLower() == typeof(MouseDragDropProcedureSlice).FullName.ToLower())
            {
                flag = true;
                System.Collections.Generic.IEnumerable<ConnectorObject> matches = RelatedWhiteboardObjects.Where(i => i.WBobject is ConnectorObject)
                                                                                 .Select(i => i.WBobject as ConnectorObject);
                
                // Connectors marked IsExamAnswer are the expected answers; the rest are the
                // learner's connections.
                System.Collections.Generic.IEnumerable<ConnectorObject> matchInCurrentSlice = matches.Where(j => !j.IsExamAnswer);
                System.Collections.Generic.IEnumerable<ConnectorObject> matchInsExamAnswerList = matches.Where(j => j.IsExamAnswer);
                
                var matchInCurrentSliceList = matchInCurrentSlice.ToList();
                // matchInsExamAnswerListd is a separate list that is used up as matches are found,
                // so RelatedWhiteboardObjects is not changed.
                var matchInsExamAnswerListd = matchInsExamAnswerList.ToList();

                // A count mismatch, or having no learner connection at all, fails the group, but
                // the loop below still runs.
                if (matchInCurrentSlice.Count() != matchInsExamAnswerList.Count() || matchInCurrentSlice.Count() == 0)
                    flag = false;


                foreach (ConnectorObject connectorObject in matchInCurrentSliceList)
                {
                    // A learner connector must match an expected one on both From and To, so a
                    // reversed link does not count, and Direction is not compared. Each match
                    // removes all equal expected connectors. Example: with expected A-B and C-D
                    // and learner A-B and D-C, A-B removes its partner, D-C finds none, and the
                    // result is false.
                    System.Collections.Generic.IEnumerable<ConnectorObject> tmp = matchInsExamAnswerListd.Where(i => i.From == connectorObject.From && i.To == connectorObject.To);
                    var tmpList = tmp.ToList();
                    if (tmpList.Count > 0)
                    {
                        for (int j = 0; j < tmpList.Count; j++)
                        {
                            ConnectorObject item = tmpList[j];
                            matchInsExamAnswerListd.Remove(item);
                        }
                    }
                    else
                    {
                        flag = false;
                    }
                }
               
                // Any expected connector left unmatched also fails the group.
                if (matchInsExamAnswerListd.Count > 0)
                {
                    flag = false;
                }
                

            }
            else if (SliceType.ToLower() == typeof(InteractiveProcedureSlice).FullName.ToLower())
            {
                flag = true;
                System.Collections.Generic.IEnumerable<AnswerItemState> interactiveTouchRectangleList = RelatedWhiteboardObjects.Where(i => i.WBobject is InteractiveTouchRectangleObject);
                foreach (AnswerItemState state in interactiveTouchRectangleList)
                {
                    if (state.WBobject is InteractiveTouchRectangleObject)
                    {
                        InteractiveTouchRectangleObject it = state.WBobject as InteractiveTouchRectangleObject;
                        // While the learner is still typing, the box text is taken as the answer
                        // and IsTyping is cleared, so this check changes both the entry and the
                        // box.
                        if (it.IsTyping)
                        {
                            state.UserAnswer = it.TxtBox.Text;
                            it.IsTyping = false;
                        }
                        // Letter case counts only for a case-sensitive box, as when marking. With no
                        // InteractiveTouchRectangleObject in the group, the result stays true.
                        bool result = it.IsCaseSensitive ? state.UserAnswer == it.Answer : string.Equals(state.UserAnswer, it.Answer, StringComparison.CurrentCultureIgnoreCase);

                        flag = flag ? result : false;
                    }
                }
            }
            return flag;
        }
        /// <summary>
        /// In general slices every touch rectangle, whatever its state, is redrawn as FillRectangle
        /// and shows the hand mark.
        /// </summary>
        public void ShowCorrectBorder()
        {
            if (SliceType.ToLower() == typeof(GeneralProcedureSlice).FullName.ToLower())
            {
                foreach (AnswerItemState state in RelatedWhiteboardObjects)
                {
                    AnswerItemState a = state as AnswerItemState;
                    if (a.WBobject is InteractiveTouchRectangleObject)
                    {
                        InteractiveTouchRectangleObject rect = a.WBobject as InteractiveTouchRectangleObject;
                        rect.ShapeStyle = "FillRectangle";
                        rect.DrawObject();
                        a.WBobject.ShowHand(true);
                    }
                }
            }
            else if (SliceType.ToLower() == typeof(MouseDragDropProcedureSlice).FullName.ToLower())
            {
                // Works like the drag-drop part of RestoreItemsState but for connected entries
                // only: wrongConnected ones are not drawn, no error marks are shown and no ghost
                // pictures are made.
                ImageSection imgSection = null;
                foreach (AnswerItemState state in RelatedWhiteboardObjects)
                {
                    AnswerItemState b = state as AnswerItemState;
                    if (b.WBobject.Parent != null)
                    {
                        if (b.WBobject.Parent is ImageSection)
                        {
                            imgSection = b.WBobject.Parent as ImageSection;
                            break;
                        }
                    }
                }

                foreach (AnswerItemState state in RelatedWhiteboardObjects)
                {
                    AnswerItemState b = state as AnswerItemState;
                    if (b.State == AnswerItemStateOption.connected)
                    {
                        if (b.WBobject is ConnectorObject)
                        {
                            ConnectorObject cnt = b.WBobject as ConnectorObject;
                            if (imgSection != null)
                            {
                                if (!imgSection.Children.Contains(cnt))
                                {
                                    imgSection.Children.Add(cnt);
                                }
                            }

                            if (cnt.IsPictureSlide)
                            {
                                PictureObject obj = new PictureObject();
                                foreach (AnswerItemState state1 in RelatedWhiteboardObjects)
                                {
                                    if (state1.WBobject.Identifier == cnt.From)
                                    {
                                        obj = state1.WBobject as PictureObject;
                                        obj.FastLoadPosition();
                                    }
                                }
                            }
                            else cnt.ShowColor(true);
                        }
                    }
                }
            }
            else if (SliceType.ToLower() == typeof(InteractiveProcedureSlice).FullName.ToLower())
            {
                foreach (AnswerItemState state in RelatedWhiteboardObjects)
                {
                    AnswerItemState b = state as AnswerItemState;

                    InteractiveTouchRectangleObject intoucrect = b.WBobject as InteractiveTouchRectangleObject;

                    if (intoucrect != null)
                    {
                        // Puts the stored answer back into each box, without the InputAns/Ans
                        // error text.
                        intoucrect.TxtBox.Text = b.UserAnswer;
                    }
                }
            }
        }

        #region 標準化Function
        /// <summary>
        /// Returns the group's XML text from ToXElement. It is declared without override, so it is
        /// reached only through a reference typed as ObjectGroup.
        /// </summary>
        public string ToString()
        {
            return ToXElement().ToString();
        }
        /// <summary>
        /// Both arguments are ignored, and the result is the same XML text.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return ToString();
        }
        #endregion

        /// <summary>
        /// Record is written as "1" or "0", and Point uses format "00.0", so 2.5 becomes "02.5" and
        /// 12 becomes "12.0" under the current culture. GroupType is not written. FormatterType
        /// comes from ProcedureSliceType, and XAttribute rejects a null value, so that field must
        /// be set first.
        /// </summary>
        internal XElement ToXElement()
        {
            XElement xmldata = new XElement("Group",
                                        new XAttribute("StepID", StepID),
                                        new XAttribute("Record", (record) ? "1" : "0"),
                                        new XAttribute("Point", point.ToString("00.0")),
                                        new XAttribute("Identifier", identifier),
                                        new XAttribute("Name", name),
                                        new XAttribute("FormatterType", ProcedureSliceType)
                                    );

            // 加入Item子節點
            foreach (AnswerItemState state in RelatedWhiteboardObjects)
            {
                // Every entry becomes a GroupObject child except expected-answer connectors, so a
                // group rebuilt from this XML lists the learner's objects in Items.
                if (state.WBobject is ConnectorObject)
                {
                    if (!((ConnectorObject)state.WBobject).IsExamAnswer)
                    {
                        xmldata.Add(new XElement("GroupObject",
                                                 new XAttribute("Identifier", state.WBobject.Identifier)));
                    }
                }
                else
                {
                    xmldata.Add(new XElement("GroupObject",
                                                 new XAttribute("Identifier", state.WBobject.Identifier)));
                }
            }

            XElement resultNode;

            resultNode = new XElement("GroupAnswer");

            System.Collections.Generic.IEnumerable<AnswerItemState> relation = RelatedWhiteboardObjects
                .Where(i => i.WBobject is ConnectorObject)
                .Where(j => !((ConnectorObject)j.WBobject).IsExamAnswer);

            // Learner connectors, if there are any, are written as Answer elements with their
            // identifier, endpoints and direction; Config.classRoomXML only changes the endpoint
            // attribute names. Otherwise each touch rectangle is written by identifier alone,
            // without its typed text or state.
            if (relation.Count() > 0)
            {
                if (Config.classRoomXML)
                {
                    foreach (AnswerItemState state in relation)
                    {
                        resultNode.Add(new XElement("Answer",
                                                    new XAttribute("Identifier", state.WBobject.Identifier),
                                                    new XAttribute("ToIdentifier", (state.WBobject as ConnectorObject).To),
                                                    new XAttribute("FromIdentifier", (state.WBobject as ConnectorObject).From),
                                                    new XAttribute("Direction", (state.WBobject as ConnectorObject).Interactivedirec)));
                    }
                }
                else
                {
                    foreach (AnswerItemState state in relation)
                    {
                        resultNode.Add(new XElement("Answer",
                                                    new XAttribute("Identifier", state.WBobject.Identifier),
                                                    new XAttribute("To", (state.WBobject as ConnectorObject).To),
                                                    new XAttribute("From", (state.WBobject as ConnectorObject).From),
                                                    new XAttribute("Direction", (state.WBobject as ConnectorObject).Interactivedirec)));
                    }
                }
            }
            else
            {
                System.Collections.Generic.IEnumerable<AnswerItemState> interactiveTouchRectangleList = RelatedWhiteboardObjects.Where(i => i.WBobject is InteractiveTouchRectangleObject);
                if (interactiveTouchRectangleList.Count() > 0)
                {
                    foreach (AnswerItemState state in interactiveTouchRectangleList)
                    {
                        resultNode.Add(new XElement("Answer",
                                                     new XAttribute("Identifier", state.WBobject.Identifier)));
                    }
                }
            }

            // GroupAnswer is always added, even when empty, so the element has children and passes
            // the constructor's HasElements check when read back.
            xmldata.Add(resultNode);

            return xmldata;
        }
    }
}
