/*
 * Runs a drag-and-drop connection exercise. The learner drags from one whiteboard object to
 * another, and the slice checks the pair against author-defined ConnectorObjects, draws a learner
 * connector, logs the step and gives feedback. ActionCondition stores the drag source in _objFrom
 * and OnMouseLeftButtonUpEvent stores the drop target in _objTo. JudgeAction then compares the
 * pair through IsCorrect and IsConnectCorrect, updates colours, hooks and picture transforms,
 * broadcasts a VERIFY message, and on its normal path clears both fields. Each matched connector
 * is removed from corelationItemsDuplication and added to PassedConnector, and CopyObjectsToList
 * refills the list once it is empty. On other clients, syncWhiteBoradObject parses the broadcast
 * VERIFY message back into _objFrom and _objTo and runs the same judgement.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using SilverlightLearningRecord;
using static SilverlightLearningRecord.Utility.Enums;
using System.Diagnostics;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using eBook.Model;
using eBook.Model.Object;
using eBook.Utility;

namespace eBook.Model
{
    public class MouseDragDropProcedureSlice : GeneralProcedureSlice, IProcedureSlice
    {
        /// <summary>
        /// Set by JudgeAction on each picture drop. It is true when the source is wider or taller
        /// than the target, and only then is the picture translated so that its centre lands on the
        /// target's centre.
        /// </summary>
        private bool isMoveToCenterAfterCorrectDrag = false;

        /// <summary>
        /// Filled from the slice XML's ContinueScreenOption node in both constructors. This class
        /// only exposes it through the property below.
        /// </summary>
        private string _ContinueScreenOption;
        /// <summary>
        /// Backing store for _objFrom. It holds the drag source picked in ActionCondition,
        /// setObject or syncWhiteBoradObject, and JudgeAction consumes it.
        /// </summary>
        public WhiteboardObjectBase _objFrom2;
        /// <summary>
        /// Drop target. It is chosen in OnMouseLeftButtonUpEvent, setObject or
        /// syncWhiteBoradObject, and JudgeAction reads it and resets it to null at the end of its
        /// normal path.
        /// </summary>
        public WhiteboardObjectBase _objTo;

        /// <summary>
        /// Reads and writes the same storage as the public field _objFrom2, so both names always
        /// see the same value.
        /// </summary>
        public WhiteboardObjectBase _objFrom
        {
            get { return _objFrom2; }
            set { _objFrom2 = value; }
        }
        public string ContinueScreenOption { get { return _ContinueScreenOption; } set { _ContinueScreenOption = value; } }

        public bool ShowCrossOnMouseDragging = true;
        public bool ShowLineOnMouseDragging = true;

        /// <summary>
        /// Identifiers of matched connectors whose source was a PictureObject.
        /// ShowHookforAllPassedConnector skips these, so picture drags never get an orange hook. An
        /// entry is added only if it is not already present.
        /// </summary>
        private List<string> PictureSlideConnector = new List<string>();
        /// <summary>
        /// Identifiers of connectors matched so far. ClearAllActed resets it, and so does
        /// AfterCorrect once no correlation items remain. Additions are not checked for duplicates.
        /// </summary>
        public List<string> PassedConnector = new List<string>();
        /// <summary>
        /// Snapshot taken in ActionCondition at drag start: the identifiers of the ConnectorObjects
        /// in PlayFunction.SelectedItemList. JudgeAction uses it to find a learner connector that
        /// was already selected when the drag began.
        /// </summary>
        private List<string> selectedConnectors = new List<string>();
        /// <summary>
        /// Result of the latest IsCorrect/IsConnectCorrect check. JudgeAction resets it to false at
        /// its normal end, and setObject on the Kinect path also clears it.
        /// </summary>
        public bool IsMatch = false;
        /// <summary>
        /// Raised only around the hint-mode ShowColor call in JudgeAction, so that ShowColor leaves
        /// LimitedRangeObjects as they are.
        /// </summary>
        private bool IsInHintMode = false;

        /// <summary>
        /// Builds the slice from its XML element and seeds the step record with defaults: the step
        /// name comes from the description's plain text, keyName is "--", answer is "Y", input is
        /// empty, and hasCorelationItem is true when at least one correlation item exists.
        /// SelectInGroup and JudgeAction overwrite these fields before each log entry.
        /// </summary>
        public MouseDragDropProcedureSlice(XElement el, string type)
            : base(el, type)
        {
            PassedConnector = new List<string>();
            this._procedureSliceType = this.GetType().ToString();

            //要使用額外資訊就修改這裡
            this._ContinueScreenOption = Data.GetSpecifiedXMLnodeValue(el, "ContinueScreenOption");
            //要使用額外資訊就修改這裡

            this.StepInfoOfThisSlice.stepName = this.Description.ExtractPlainTextFromRTBXAML();
            this.StepInfoOfThisSlice.keyName = "--";
            this.StepInfoOfThisSlice.answer = "Y";
            this.StepInfoOfThisSlice.inputAns = "";
            this.StepInfoOfThisSlice.hasCorelationItem = this.CorelationItems.Count > 0;
        }

        /// <summary>
        /// Same as the two-argument constructor but also stores the slice's position.
        /// ActionCondition reports SliceIndex + 1 to the external learning recorder, and
        /// JudgeAction appends SliceIndex to the answered list.
        /// </summary>
        public MouseDragDropProcedureSlice(XElement el, string type, int sliceIndex)
            : base(el, type, sliceIndex)
        {
            PassedConnector = new List<string>();
            this.SliceIndex = sliceIndex;
            this._procedureSliceType = this.GetType().ToString();

            //要使用額外資訊就修改這裡
            this._ContinueScreenOption = Data.GetSpecifiedXMLnodeValue(el, "ContinueScreenOption");
            //要使用額外資訊就修改這裡

            this.StepInfoOfThisSlice.stepName = this.Description.ExtractPlainTextFromRTBXAML();
            this.StepInfoOfThisSlice.keyName = "--";
            this.StepInfoOfThisSlice.answer = "Y";
            this.StepInfoOfThisSlice.inputAns = "";
            this.StepInfoOfThisSlice.hasCorelationItem = this.CorelationItems.Count > 0;
        }


        /// <summary>
        /// 將有 connect 到指定 object 的圖片拖回原位
        /// </summary>
        /// <param name="connectorObjectId"></param>
        public void ResotreConnectedMvPictureObjectPosition(string connectorObjectId)
        {
            // The list is shared by every PracticeImageSection visited, so an id collected in one
            // section also resets a matching picture in a later section. The connector is matched
            // by its own Identifier, and its From end gives the picture id.
            List<string> linkedIDList = new List<string>();
            foreach (UIElement TempChild in Motherboard.Children)
            {
                if (TempChild is PracticeImageSection)
                {
                    foreach (UIElement child in (TempChild as PracticeImageSection).Children)
                    {
                        ConnectorObject tempConnectorObject = child as ConnectorObject;
                        if (tempConnectorObject != null)
                        {
                            if (tempConnectorObject.Identifier == connectorObjectId)
                                linkedIDList.Add(tempConnectorObject.From);
                        }
                    }
                    // This second pass runs only after the first has collected all ids. Each
                    // picture whose Identifier is the From of the given connector gets a fresh
                    // identity translation (X = 0, Y = 0), which replaces any drag offset or
                    // scaling it had.
                    foreach (UIElement child in (TempChild as PracticeImageSection).Children)
                    {
                        PictureObject tempConnectorObject = child as PictureObject;
                        if (tempConnectorObject != null)
                        {
                            if (linkedIDList.Contains(tempConnectorObject.Identifier))
                            {
                                TransformGroup tf_Group = new TransformGroup();
                                TranslateTransform tran1 = new TranslateTransform() { X = 0, Y = 0 };
                                tf_Group.Children.Add(tran1);
                                tempConnectorObject.RenderTransform = tf_Group;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records one learner-drawn connector in the interaction groups and logs the step; items
        /// that are not ConnectorObjects are ignored. Each group receives Select(item) and is then
        /// searched for an author connector (not IsExamAnswer) whose IsCorrect accepts the same
        /// From and To. resultIsCorrect is reassigned for every group, so the last group in
        /// InteractionObjectGroupList decides whether "Y" or "N" is logged. ansConnector keeps the
        /// match from the latest group that had one.
        /// </summary>
        public override void SelectInGroup(WhiteboardObjectBase item)
        {
            bool resultIsCorrect = false;
            ConnectorObject ansConnector = null;
            ConnectorObject tempConnector = item as ConnectorObject;
            if (tempConnector != null)
            {
                //判斷是否在同一 group 中
                foreach (ObjectGroup group in this.InteractionObjectGroupList)
                {
                    group.Select(item);
                    // The query is lazy. Count() and FirstOrDefault() each enumerate it against
                    // the group state left by the Select call just above.
                    IEnumerable<AnswerItemState> fromToConnector = group.RelatedWhiteboardObjects.Where(i => i.WBobject is ConnectorObject).Where(j => !(j.WBobject as ConnectorObject).IsExamAnswer)
                            .Where(k => (k.WBobject as ConnectorObject).IsCorrect(tempConnector.From, tempConnector.To));

                    resultIsCorrect = fromToConnector.Count() > 0;

                    if (resultIsCorrect)
                    {
                        // Count() was positive on the line above, so FirstOrDefault returns an
                        // element here and not the default.
                        ansConnector = fromToConnector.FirstOrDefault().WBobject as ConnectorObject;
                    }
                }
                //為了要取得全部的字以防沒有選到
                string fromText = string.Empty, toText = string.Empty;
                IEnumerable<WhiteboardObjectBase> fromObject, toObject;
                // Display names are taken from any group that holds the end objects, and a later
                // group holding the same identifier overwrites an earlier one's name. If no group
                // holds an end, its text stays empty; a missing source then gives an input answer
                // such as ":B".
                foreach (ObjectGroup group in this.InteractionObjectGroupList)
                {
                    fromObject = group.RelatedWhiteboardObjects.Where(i => i.WBobject.Identifier == tempConnector.From).Select(i => i.WBobject);
                    if (fromObject.Count() > 0) fromText = fromObject.FirstOrDefault().Name;
                    toObject = group.RelatedWhiteboardObjects.Where(i => i.WBobject.Identifier == tempConnector.To).Select(i => i.WBobject);
                    if (toObject.Count() > 0) toText = toObject.FirstOrDefault().Name;
                }

                // For a correct answer, inputAns is "sourceName:targetName", and the extra fields
                // carry the author connector's ends, identifier and direction, with keyName set to
                // its Name. For a wrong answer the learner's own ends are logged, and "*" stands
                // in for connector, direction and keyName.
                if (resultIsCorrect)
                {
                    StepInfoOfThisSlice.inputAns = fromText + ":" + toText;
                    StepInfoOfThisSlice.OtherField.Add(new XElement("FromIdentifier", ansConnector.From));
                    StepInfoOfThisSlice.OtherField.Add(new XElement("ToIdentifier", ansConnector.To));
                    StepInfoOfThisSlice.OtherField.Add(new XElement("ConnectorIdentifier", ansConnector.Identifier));
                    StepInfoOfThisSlice.OtherField.Add(new XElement("Direction", ansConnector.Interactivedirec));
                    StepInfoOfThisSlice.keyName = ansConnector.Name;
                    StepInfoOfThisSlice.answer = "Y";
                    OperationActionLog.StepEvent(StepInfoOfThisSlice);
                }
                else
                {
                    StepInfoOfThisSlice.inputAns = fromText + ":" + toText;
                    StepInfoOfThisSlice.OtherField.Add(new XElement("FromIdentifier", tempConnector.From));
                    StepInfoOfThisSlice.OtherField.Add(new XElement("ToIdentifier", tempConnector.To));
                    StepInfoOfThisSlice.OtherField.Add(new XElement("ConnectorIdentifier", "*"));
                    StepInfoOfThisSlice.OtherField.Add(new XElement("Direction", "*"));
                    StepInfoOfThisSlice.answer = "N";
                    StepInfoOfThisSlice.keyName = "*";
                    OperationActionLog.StepEvent(StepInfoOfThisSlice);
                }

                //留記錄後要立刻清掉，不然之後留的答案會有重複
                StepInfoOfThisSlice.OtherField = new XElement("ExtraFields");
            }
        }

        /// <summary>
        /// Counterpart of SelectInGroup: removes the item from every interaction group. JudgeAction
        /// and verifyToCancelConnector call it right after taking a learner connector off the
        /// canvas, so the groups and the canvas stay in step.
        /// </summary>
        public void DeleteInGroup(WhiteboardObjectBase item)
        {
            foreach (ObjectGroup group in this.InteractionObjectGroupList)
            {
                group.Delete(item);
            }
        }


        /// <summary>
        /// Adds up each group's current grade and returns 0 when there are no groups. Example:
        /// groups scoring 0.5 and 1 give 1.5.
        /// </summary>
        public float GetGrades()
        {
            float finalGrade = 0;
            foreach (ObjectGroup group in this.InteractionObjectGroupList)
            {
                float grade = group.CaculateCurrentGrade();
                finalGrade += grade;
            }

            return finalGrade;
        }


        /// <summary>
        /// Asks each group to restore its items' state. ShowHintsFromErrorListWindows calls this
        /// after repainting hints.
        /// </summary>
        public override void RestoreItemsStateInGroup()
        {
            foreach (ObjectGroup group in this.InteractionObjectGroupList)
            {
                group.RestoreItemsState();
            }
        }



        /// <summary>
        /// Turns connector display on, then runs ShowHints and ShowColor in that order. In
        /// Operating launch mode during practice while not playing, ShowHints clears
        /// _canShowConnector again, so ShowColor then paints the remaining connectors with display
        /// off.
        /// </summary>
        public virtual void ShowAnswer()
        {
            _canShowConnector = true;
            ShowHints();
            ShowColor();
        }

        /// <summary>
        /// Forgets all matched connectors, then hands control to the base class's practice jump
        /// handler.
        /// </summary>
        public void ClearAllActed()
        {
            PassedConnector = new List<string>();
            ActionToJumpToOtherSliceWhenPractice();
        }

        /// <summary>
        /// Unlike ResotreConnectedMvPictureObjectPosition, this covers every picture that is the
        /// From of any connector in the section. Its RenderTransform is removed entirely (set to
        /// null) instead of being replaced with an identity translation.
        /// </summary>
        public void ResotreAllSlidablePicture()
        {
            // As in the other picture helpers, the id list accumulates across all sections
            // visited.
            List<string> piceixx = new List<string>();
            foreach (UIElement TempChild in Motherboard.Children)
            {
                if (TempChild is PracticeImageSection)
                {
                    //先將所有connect的關係都收集起來
                    foreach (UIElement child in (TempChild as PracticeImageSection).Children)
                    {
                        ConnectorObject tempConnectorObject = child as ConnectorObject;
                        if (tempConnectorObject != null)
                        {
                            piceixx.Add(tempConnectorObject.From);
                        }
                    }

                    //因為現在先把connect的關係收集好了，所以藉此去判斷pieceObject做設定
                    foreach (UIElement child in (TempChild as PracticeImageSection).Children)
                    {
                        PictureObject tempConnectorObject = child as PictureObject;
                        if (tempConnectorObject != null)
                        {
                            if (piceixx.Contains(tempConnectorObject.Identifier))
                            {
                                tempConnectorObject.RenderTransform = null;
                            }
                        }
                    }
                    
                }
            }
        }

        //為了在練習中快速回復的時候避免誤碰：讓所有拼圖暫時失效
        public void MakePictureSlidDisable()
        {
            // Collects sources the same way as ResotreAllSlidablePicture. Pictures found as a
            // connector source have their drag behaviour released, which undoes
            // MakePictureSlidable.
            List<string> piceixx = new List<string>();
            foreach (UIElement TempChild in Motherboard.Children)
            {
                if (TempChild is PracticeImageSection)
                {
                    //先將所有connect的關係都收集起來
                    foreach (UIElement child in (TempChild as PracticeImageSection).Children)
                    {
                        ConnectorObject tempConnectorObject = child as ConnectorObject;
                        if (tempConnectorObject != null)
                        {
                            piceixx.Add(tempConnectorObject.From);
                        }
                    }

                    //因為現在先把connect的關係收集好了，所以藉此去判斷pieceObject做設定
                    foreach (UIElement child in (TempChild as PracticeImageSection).Children)
                    {
                        PictureObject tempConnectorObject = child as PictureObject;
                        if (tempConnectorObject != null)
                        {
                            if (piceixx.Contains(tempConnectorObject.Identifier))
                            {
                                tempConnectorObject.ReleaseMouseDragBehavior();
                            }
                        }
                    }
                }
            }
        }




        /// <summary>
        /// Hooks drag behaviour on every picture that is a connector source or is flagged
        /// isPictureDragObject. Returns true if at least one picture was hooked, and false when no
        /// section or no such picture exists.
        /// </summary>
        public bool MakePictureSlidable()
        {
            bool needToSlide = false;
            List<string> piceixx = new List<string>();
            foreach (UIElement TempChild in Motherboard.Children)
            {
                if (TempChild is PracticeImageSection)
                {
                    //先將所有connect的關係都收集起來
                    foreach (UIElement child in (TempChild as PracticeImageSection).Children)
                    {
                        ConnectorObject tempConnectorObject = child as ConnectorObject;
                        if (tempConnectorObject != null)
                        {
                            piceixx.Add(tempConnectorObject.From);
                        }
                    }

                    //因為現在先把connect的關係收集好了，所以藉此去判斷pieceObject做設定
                    foreach (UIElement child in (TempChild as PracticeImageSection).Children)
                    {
                        PictureObject tempConnectorObject = child as PictureObject;
                        if (tempConnectorObject != null)
                        {
                            // Both branches do the same work. The isPictureDragObject check lets a
                            // picture with no connector still be dragged.
                            if (piceixx.Contains(tempConnectorObject.Identifier))
                            {
                                needToSlide = true;
                                tempConnectorObject.HookMouseDragBehavior();
                            }
                            else if (tempConnectorObject.isPictureDragObject)
                            {
                                needToSlide = true;
                                tempConnectorObject.HookMouseDragBehavior();
                            }
                        }
                    }
                }
            }

            return needToSlide;
        }

        /// <summary>
        /// Runs at the start of an interaction, with guards in this order: clear the in-drag flag,
        /// stop if the controller forbids user reaction, launch an AdditionalFileObject sender and
        /// stop, and stop unless playing. Only in practice mode or while operating does it reset
        /// the selected-connector snapshot and pick the drag source. In every other case, _objFrom
        /// keeps whatever it held before.
        /// </summary>
        protected override void ActionCondition(object sender, EventArgs e)
        {
            Debug.WriteLine("ActionCondition");
            //如果是在練習模式下，先將其設為非拖動中
            PlayFunction.IsInActionAbleObject = false;

            //判斷是否本slice須進行判斷
            if (!PlayFunction.PlayController.CanUserReaction)
            {
                Debug.WriteLine("CanUserReaction = false");
                return;
            }
            Debug.WriteLine("CanUserReaction = true");

            //排除延伸檔案
            if (sender != null)
            {
                if (sender is AdditionalFileObject)
                {
                    AdditionalFileObject afo = (AdditionalFileObject)sender;
                    afo.Launch();
                    return;
                }
            }

            //判斷是否須進行練習互動或是播放內容
            if (PlayFunction.playState != PlayState.Playing)
            {
                Debug.WriteLine("PlayFunction.playState != PlayState.Playing");
                return;
            }
            Debug.WriteLine("PlayFunction.playState == PlayState.Playing");

            if (PlayFunction.OpMode == OperationMode.Practice || PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
            {
                Debug.WriteLine("PlayFunction.OpMode == OperationMode.Practice");
                // With external recording, the attempt start is queued on the dispatcher of
                // PlayFunction.CalvaVo instead of running inline. It reports a one-based question
                // number, so SliceIndex 0 is sent as 1.
                if (Config.IsRecordByExternal)
                {
                    PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                    {
                        LearningRecoder.Instance.QuizAttemptStart(this.SliceIdentifier, this.Description, this.SliceIndex + 1, InteractionType.DragDrop);
                    });
                }
                // Replaced rather than cleared, so JudgeAction sees only the connectors selected
                // when this drag began. A null or connector-free SelectedItemList leaves it empty.
                selectedConnectors = new List<string>();
                if (PlayFunction.SelectedItemList != null)
                {
                    // The GetType() equality keeps only exact ConnectorObject instances, not
                    // subclasses. The query is then turned into an array once, so it is enumerated
                    // a single time.
                    var selectedItemList = PlayFunction.SelectedItemList.Where(i => i.GetType() == typeof(ConnectorObject));
                    var uiElements = selectedItemList as UIElement[] ?? selectedItemList.ToArray();
                    if (uiElements.Count() > 0)
                    {
                        foreach (var uiElement in uiElements)
                        {
                            if (uiElement is ConnectorObject)
                                selectedConnectors.Add((uiElement as ConnectorObject).Identifier);
                        }
                    }
                }
                //練習題不需要如一般題目一般，用 ObjectGroup 來判斷，因為只有錯過才會記錄下來實際的內容，而正確作答時不會有記錄。
                StepInfoOfThisSlice.keyName = "--";

                // The type checks run in sequence and do not exclude one another, so for a sender
                // matching more than one type the last matching assignment wins. A sender matching
                // none of them leaves _objFrom unchanged from the previous drag.
                if (sender != null)
                {
                    Debug.WriteLine("sender != null");
                    if (sender is LimitedRangeObject)
                    {
                        _objFrom = (LimitedRangeObject)sender;
                    }
                    if (sender is InteractiveTouchRectangleObject)
                    {
                        _objFrom = (InteractiveTouchRectangleObject)sender;
                    }
                    if (sender is TouchRectangleObject)
                    {
                        _objFrom = (TouchRectangleObject)sender;
                    }
                    if (sender is LimitedRangeObject)
                    {
                        _objFrom = (LimitedRangeObject)sender;
                    }

                    #region 拖拉多媒體物件

                    // This check comes last, so a PictureObject sender always ends up as the
                    // source, whatever matched above.
                    if (sender as PictureObject != null)
                    {
                        Debug.WriteLine("aaaaaaaaaa sender is PictureObject");
                        _objFrom = (PictureObject)sender;
                    }

                    #endregion

                }
                else
                {
                    Debug.WriteLine("sender == null");
                }

            }
            else
            {
                Debug.WriteLine("PlayFunction.OpMode != OperationMode.Practice");
            }

            // Only a debug trace. A null source is not rejected here, because JudgeAction checks
            // _objFrom itself before using it.
            if (_objFrom == null)
            {
                Debug.WriteLine("_objFrom == null");
            }

        }

        /// <summary>
        /// Ends a drag. Unless the recording version is above 1.3 and the state is operating, a
        /// picture source whose drag has already finished is dropped first so it is not judged
        /// again. In practice mode the sender becomes the target. An exam-finish rectangle instead
        /// records the grade analysis and submits, and in that case JudgeAction is skipped.
        /// </summary>
        protected override void OnMouseLeftButtonUpEvent(object sender, Utility.EventArgsTypes.DoubleArrayEventArgs e)
        {
            if (!(Config.OperationRecordVersion > 1.3 && PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting))
            {
                if (_objFrom is PictureObject)
                {
                    if ((_objFrom as PictureObject).alreadyDragFinish)
                    {
                        _objFrom = null;
                    }
                }
            }

            bool sendFinalTestAction = false;

            //如果是在練習模式下
            if (PlayFunction.OpMode == OperationMode.Practice)
            {

                if (sender != null)
                {
                    // _objTo is reset only when there is a sender. With a null sender it keeps its
                    // previous value into JudgeAction.
                    _objTo = null;
                    if (sender is InteractiveTouchRectangleObject)
                    {
                        _objTo = (InteractiveTouchRectangleObject)sender;
                    }
                    if (sender is TouchRectangleObject)
                    {
                        _objTo = (TouchRectangleObject)sender;
                    }
                    if (sender is LimitedRangeObject)
                    {
                        _objTo = (LimitedRangeObject)sender;
                    }

                    // Once the exam-finish rectangle is hit, sendFinalTestAction stays true for
                    // the rest of the method, so the same release is not also judged as a
                    // connection.
                    if (sender is ExamFinishRectangleObject)
                    {
                        //先記錄(跳過 FinalTestButtonClick 裡的記錄)
                        List<XElement> xmls = GetGradesAnalyzeXml();
                        SingletonOperationRecorder.Instance.GALLANEXAddPageAnalyze(xmls);

                        ExamFinishRectangleObject obj = (ExamFinishRectangleObject)sender;
                        sendFinalTestAction = true;
                        FinalTestButtonClick(obj);
                    }
                }

                //判斷答案正確與否，並塗色
                if (!sendFinalTestAction)
                {
                    // Rechecks that playback is running in practice mode. JudgeAction is asked to
                    // move the picture and receives the pointer coordinates in e.
                    if (PlayFunction.playState == PlayState.Playing && PlayFunction.OpMode == OperationMode.Practice)
                    {
                        JudgeAction(true, e);
                    }
                }
            }
        }


        /// <summary>
        /// Judges one drag. It locates the practice section and the next expected sequenced
        /// connector, and toggles learner connectors in the operating state. It builds a new
        /// learner connector when the pair has none yet, and decides correctness through IsCorrect.
        /// It then updates logs, colours, hooks and picture transforms and broadcasts VERIFY.
        /// needMovePictureObject controls whether a correctly dropped picture is moved and scaled.
        /// Several early returns leave _objFrom and _objTo set; only the normal end clears them
        /// together with IsMatch.
        /// </summary>
        public void JudgeAction(bool needMovePictureObject, Utility.EventArgsTypes.DoubleArrayEventArgs e)
        {
            ConnectorObject HitObject = null;
            InteractiveTouchRectangleObject HitObjectTo = null;
            InteractiveTouchRectangleObject HitObjectFrom = null;
            ConnectorObject ansObject = null;
            PracticeImageSection HitPracticeImageSection = null;
            // HitPracticeImageSection ends up as the last PracticeImageSection among _Target's
            // children. The break below leaves only the inner loop.
            foreach (UIElement TempChild in _Target.Children)
            {
                if (TempChild is PracticeImageSection)
                {
                    HitPracticeImageSection = (TempChild as PracticeImageSection);


                    foreach (UIElement objChildElement in HitPracticeImageSection.Children)
                    {
                        //2012.02.01以前OrderIndex原本是1開始，後來改成0開始
                        if (objChildElement is ConnectorObject)
                        {
                            // After sorting, element 0 is the same head element that
                            // CopyObjectsToList compares with order index 1. HitObject becomes the
                            // connector sharing its RectangleOrderIndex, and the hint code later
                            // flashes it.
                            objectsDuplication.Sort();
                            if (objectsDuplication.Count > 0 && objectsDuplication[0].RectangleOrderIndex == (objChildElement as ConnectorObject).RectangleOrderIndex)
                            {
                                HitObject = objChildElement as ConnectorObject;

                                break;
                            }
                        }
                    }
                }
            }

            bool IsHitObjectContainsConnector = false;

            bool areaIntersectionCheckResult = false;
            //檢查是否有碰到連接線

            ConnectorObject tempConnectorObject = null;
            // tempConnectorObject is the first learner-drawn connector (IsExamAnswer) that was
            // selected both at drag start and now. It stays null when nothing was selected.
            if (selectedConnectors.Count > 0)
            {
                if (PlayFunction.SelectedItemList.Count > 0)
                {
                    IEnumerable<ConnectorObject> connectors = PlayFunction.SelectedItemList.Where(i => i.GetType() == typeof(ConnectorObject))
                        .Select(j => j as ConnectorObject).Where(i => selectedConnectors.Contains(i.Identifier) && i.IsExamAnswer);
                    if (connectors.Any())
                    {
                        tempConnectorObject = connectors.FirstOrDefault();
                    }
                }
            }

            //判斷是否存在類似的 Connector 在目標 Object 上
            ConnectorObject tempSamePracticeImageSectionConnector = null;


            // For a picture drag outside the operating state, the picture is raised to Z index
            // 100. The learner connector already starting at it is found, so that a repeated drop
            // of the same picture can be recognised.
            if (_objFrom is PictureObject && PlayFunction.OperactionState != PlayFunction.OperactionStates.Operacting)
            {
                Canvas.SetZIndex(_objFrom, 100);

                if (HitPracticeImageSection != null)
                {
                    foreach (UIElement child in HitPracticeImageSection.Children)
                    {
                        ConnectorObject objectElement = child as ConnectorObject;
                        if (objectElement != null)
                        {
                            if (objectElement.From == _objFrom.Identifier)
                            {
                                if (objectElement.IsExamAnswer)
                                {
                                    tempSamePracticeImageSectionConnector = objectElement;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // When a selected learner connector exists, the search is repeated and its result
            // overrides the one above. A picture drag outside the operating state takes the first
            // connector of any kind starting at the picture; otherwise the section's copy of the
            // selected connector is taken.
            if (tempConnectorObject != null)
            {

                if (HitPracticeImageSection != null)
                {
                    foreach (UIElement child in HitPracticeImageSection.Children)
                    {
                        if (_objFrom is PictureObject && PlayFunction.OperactionState != PlayFunction.OperactionStates.Operacting)
                        {
                            ConnectorObject objectElement = child as ConnectorObject;
                            if (objectElement != null)
                            {
                                if (objectElement.From == _objFrom.Identifier)
                                {
                                    tempSamePracticeImageSectionConnector = objectElement;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            ConnectorObject objectElement = child as ConnectorObject;
                            if (objectElement != null)
                                if (objectElement.Identifier == tempConnectorObject.Identifier)
                                {
                                    tempSamePracticeImageSectionConnector = objectElement;
                                    break;
                                }
                        }
                    }
                }
            }

            // In the operating state with recording above 1.3 and no target, the release counts as
            // a click near a line. verifyToCancelConnector removes a nearby learner connector
            // using the pointer position in e.Data[0] and e.Data[1], and nothing further is
            // judged.
            if (_objTo == null && Config.OperationRecordVersion > 1.3 && PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
            {
                if (e != null)
                    verifyToCancelConnector(e.Data[0], e.Data[1]);
                return;
            }

            // In that same operating state, finding a matching connector toggles it off: it is
            // removed from the section and from the groups, and the method returns.
            if (tempSamePracticeImageSectionConnector != null)
            {
                if (Config.OperationRecordVersion > 1.3 && PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
                {
                    if (HitPracticeImageSection.Children.Contains(tempSamePracticeImageSectionConnector))
                    {
                        HitPracticeImageSection.Children.Remove(tempSamePracticeImageSectionConnector);
                        DeleteInGroup(tempSamePracticeImageSectionConnector);
                    }


                    areaIntersectionCheckResult = true;
                    return;
                }


                Debug.WriteLine("removed");


                Debug.WriteLine("****");
            }

            Debug.WriteLine("****");
            // Debug listing of the learner connectors in the section; no state changes.
            if (HitPracticeImageSection != null)
            {
                IEnumerable<ConnectorObject> connectors = HitPracticeImageSection.Children.Where(i => i is ConnectorObject).Select(i => i as ConnectorObject)
                    .Where(j => j.IsExamAnswer);
                foreach (ConnectorObject connector in connectors)
                {
                    Debug.WriteLine(">><< " + connector.GetType().ToString() + " : " + connector.Identifier);
                }
            }
            Debug.WriteLine("****");

            //判斷目標點是否在同一 Group 中
            if (_objFrom != null)
                if (IsInGroup(_objFrom.Identifier))
                    IsHitObjectContainsConnector = true;
            // IsHitObjectContainsConnector becomes true when either end belongs to an interaction
            // group. A later match with this flag set returns before the correct-message window
            // appears.
            if (_objTo != null)
                if (IsInGroup(_objTo.Identifier))
                    IsHitObjectContainsConnector = true;

            // With recording above 1.3 and not operating, the flag is forced off, so a correct
            // drop in that mode always reaches the correct-message window.
            if (Config.OperationRecordVersion > 1.3 && PlayFunction.OperactionState != PlayFunction.OperactionStates.Operacting)
            {
                IsHitObjectContainsConnector = false;
            }


            // For a sequenced match, IsCorrect also removes the head of objectsDuplication, so it
            // must run exactly once per drag. ansObject receives the matched author connector.
            IsMatch = IsCorrect(ref ansObject);

            //如果拖曳完成是在同一連接線群組
            if (_objFrom != null && _objTo != null)
            {
                //是練習，且是互動物件之間的連線 //原本的功能
                if ((IsInGroup(_objFrom.Identifier) && IsInGroup(_objTo.Identifier)) || BookInfoList.BookInfo.ExamInfo.IsExam)
                {
                    //檢查是否有存在類似線段
                    if (!areaIntersectionCheckResult)
                    {
                        // Dropping an object on itself creates no connector.
                        if (_objFrom.Identifier != _objTo.Identifier)
                        {
                            if (HitPracticeImageSection != null)
                            {
                                // connectorsQQ holds the learner connectors that already link this
                                // pair under IsCorrect's direction rules. Finding one means this
                                // drag removes it (else branch) instead of drawing another.
                                IEnumerable<UIElement> connectorsQQ = HitPracticeImageSection.Children.Where(i => i.GetType() == typeof(ConnectorObject))
                                    .Where(j => (j as ConnectorObject).IsExamAnswer && (j as ConnectorObject).IsCorrect(_objFrom.Identifier, _objTo.Identifier));
                                if (connectorsQQ.Count() == 0)
                                {
                                    // If an author connector for this pair starts from a picture
                                    // in the section, only a picture drag may draw the line. A
                                    // non-picture drag returns here with no log, no sync and no
                                    // reset of _objFrom and _objTo.
                                    foreach (UIElement child in HitPracticeImageSection.Children)
                                    {
                                        if (child is ConnectorObject && (child as ConnectorObject).IsCorrect(_objFrom.Identifier, _objTo.Identifier))
                                        {
                                            var cool = HitPracticeImageSection.Children.Where(i => i is PictureObject &&
                                                (i as PictureObject).Identifier == (child as ConnectorObject).From);
                                            if (cool.Count() > 0)
                                            {
                                                //如果拖動的物件也是一個多媒體物件，就准許連線存在
                                                //讓連線過了之後不是馬上就被刪掉，而是保留的
                                                if (_objFrom is PictureObject == false)  //重點是只有在拖曳不是多媒體物件的時候_objFrom是不會有Identifier的(會是null)
                                                    return;
                                            }
                                        }
                                    }

                                    //計算出理想線段左上角在白板上的座標
                                    Point startPoint = new Point();
                                    Point endPoint = new Point();
                                    // Centre points are looked up by identifier. An end with no
                                    // entry in CenterPointList stays at (0, 0).
                                    foreach (StructCenterPoint centerPoint in HitPracticeImageSection.CenterPointList)
                                    {
                                        if (centerPoint.Identifier == _objFrom.Identifier)
                                        {
                                            startPoint.X = centerPoint.CenterX;
                                            startPoint.Y = centerPoint.CenterY;
                                        }
                                        if (centerPoint.Identifier == _objTo.Identifier)
                                        {
                                            endPoint.X = centerPoint.CenterX;
                                            endPoint.Y = centerPoint.CenterY;
                                        }
                                    }

                                    // Computes the top-left corner and size of the box spanning
                                    // both centres. Example: start (300, 80) and end (100, 200)
                                    // give cx 100, cy 80, width 200 and height 120.
                                    Double cx = startPoint.X;
                                    Double cy = startPoint.Y;
                                    if (endPoint.X < cx) cx = endPoint.X;
                                    if (endPoint.Y < cy) cy = endPoint.Y;
                                    double width = Math.Abs(startPoint.X - endPoint.X);
                                    double height = Math.Abs(startPoint.Y - endPoint.Y);

                                    //產生標準答案線端 (採用錯誤答案線端的名稱及風格)
                                    XElement _standardForm = new XElement("WhiteboardObject");
                                    // The element carries the attribute set that LoadXML reads for
                                    // a connector. A fresh GUID keeps its identifier apart from
                                    // the author connectors, and From and To carry the dragged
                                    // pair.
                                    _standardForm.Add(new XAttribute("FormatterType", "Dorsatro.AddIns.Whiteboard.ConnectorObjectFormatter"));
                                    _standardForm.Add(new XAttribute("Identifier", Guid.NewGuid().ToString()));
                                    _standardForm.Add(new XAttribute("BackColor", "-16776961"));
                                    _standardForm.Add(new XAttribute("BoundaryPoint.Bounds.Location.X", cx.ToString()));
                                    _standardForm.Add(new XAttribute("BoundaryPoint.Bounds.Location.Y", cy.ToString()));
                                    _standardForm.Add(new XAttribute("BoundaryPoint.Bounds.Size.Width", width.ToString()));
                                    _standardForm.Add(new XAttribute("BoundaryPoint.Bounds.Size.Height", height.ToString()));
                                    _standardForm.Add(new XAttribute("ForeColor", "-256"));
                                    _standardForm.Add(new XAttribute("InitialTargetSize.Width", "521"));
                                    _standardForm.Add(new XAttribute("InitialTargetSize.Height", "736"));
                                    _standardForm.Add(new XAttribute("Name", "連接器5"));
                                    _standardForm.Add(new XAttribute("PixelSize", "3.0000"));
                                    _standardForm.Add(new XAttribute("Scale.X", _objFrom.Scale.X));
                                    _standardForm.Add(new XAttribute("Scale.Y", _objFrom.Scale.Y));
                                    _standardForm.Add(new XAttribute("_CustomerCusor", "radioButtonDefault"));
                                    _standardForm.Add(new XAttribute("IsSelected", "0"));
                                    _standardForm.Add(new XAttribute("LayerIndex", "4"));
                                    _standardForm.Add(new XAttribute("OrderIndex", "1"));
                                    _standardForm.Add(new XAttribute("Visible", "1"));
                                    _standardForm.Add(new XAttribute("From", _objFrom.Identifier));
                                    _standardForm.Add(new XAttribute("To", _objTo.Identifier));
                                    _standardForm.Add(new XAttribute("ConnectOrderIndex", "0"));
                                    _standardForm.Add(new XAttribute("Interactivedirec", "Unidirectional"));
                                    _standardForm.Add(new XAttribute("BorderWidth", "3.0000"));
                                    _standardForm.Add(new XAttribute("BorderColor", "-256"));
                                    
                                    // IsExamAnswer marks the connector as learner-drawn. The
                                    // filters above, SelectInGroup and verifyToCancelConnector all
                                    // rely on it to tell learner lines from author ones.
                                    ConnectorObject standardAnswerObject = new ConnectorObject();
                                    standardAnswerObject.IsExamAnswer = true;
                                    standardAnswerObject.ProcedureSliceType = "Dorsatro.AddIns.Whiteboard.ConnectorObjectFormatter";
                                    // Operator precedence groups this as (non-picture source &&
                                    // InteractiveTouchRectangleObject target && recording above
                                    // 1.3) || operating. In other cases the connector is built and
                                    // logged but never added to the section.
                                    if (!(_objFrom is PictureObject) && _objTo is InteractiveTouchRectangleObject && Config.OperationRecordVersion > 1.3 || PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
                                    {
                                        HitPracticeImageSection.Children.Add(standardAnswerObject);
                                    }
                                    // Initial runs before LoadXML, and the two-point LinePath is
                                    // set before drawing. The orange ForeColor assigned after
                                    // LoadXML replaces the colour that came from the XML.
                                    standardAnswerObject.Initial();
                                    standardAnswerObject.LoadXML(_standardForm);

                                    standardAnswerObject.LinePath.Add(startPoint);
                                    standardAnswerObject.LinePath.Add(endPoint);
                                    standardAnswerObject.ForeColor = DrawingTool.ToArgb(Colors.Orange).ToString();
                                    standardAnswerObject.DrawObject();
                                    standardAnswerObject.DrawSomething();

                                    #region 拖拉多媒體物件

                                    // A non-picture drag shows the coloured line with its arrow
                                    // above nearby elements (Z index 50). A picture drag hides
                                    // line and arrow and saves the picture's position instead, so
                                    // the moved picture itself shows the answer.
                                    if ((_objFrom is PictureObject) == false)
                                    {
                                        standardAnswerObject.IsPictureSlide = false;
                                        standardAnswerObject.ShowColor(true);
                                        standardAnswerObject.ObjArrow.Visibility = Visibility.Visible;
                                        Canvas.SetZIndex(standardAnswerObject.ObjArrow, 50);
                                    }
                                    else
                                    {
                                        standardAnswerObject.IsPictureSlide = true;
                                        standardAnswerObject.ShowColor(false);
                                        standardAnswerObject.ObjArrow.Visibility = Visibility.Collapsed;
                                        (_objFrom as PictureObject).FastSavePosition();
                                    }

                                    #endregion

                                    standardAnswerObject.IsAnswerItem = true;

                                    // SelectInGroup logs the attempt and resets the step's extra
                                    // fields afterwards, so nothing is logged a second time here.
                                    SelectInGroup(standardAnswerObject);
                                }
                                else
                                {
                                    // connectorsQQ was non-empty, so First succeeds. Redrawing an
                                    // existing pair removes that learner line from both the
                                    // section and the groups.
                                    ConnectorObject tempItem = connectorsQQ.First() as ConnectorObject;
                                    if (HitPracticeImageSection != null)
                                    {
                                        if (tempItem != null && HitPracticeImageSection.Children.Contains(tempItem))
                                        {
                                            HitPracticeImageSection.Children.Remove(tempItem);
                                            DeleteInGroup(tempItem);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Cleared before judging, so a key name left over from an earlier step is not logged
            // with a wrong answer.
            StepInfoOfThisSlice.keyName = "";

            #region Answer Judge Section
            // Appended on every call that reaches this point, so the same slice index can be added
            // more than once.
            PlayFunction.AnsweredSliceIndexList.Add(this.SliceIndex);

            //只是為了拋出訊息，讓其他客戶端收到訊息
            if (_objFrom == null && _objTo == null)
            {
                // With no source object the method stops here, skipping the VERIFY broadcast, the
                // feedback and the final reset.
                return;
            }
            else if (_objFrom == null && _objTo != null)
            {
                return;
            }
            else if (_objFrom != null && _objTo != null)
            {                        
                // Other clients parse this in syncWhiteBoradObject. Source "A" with target "B"
                // sends "VERIFY:A;B", and a source with no target sends "VERIFY:A;".
                sendBookSyncMessage("VERIFY:" + _objFrom.Identifier + ";" + _objTo.Identifier);
            }
            else if (_objFrom == null && _objTo != null)
            {                        
                sendBookSyncMessage("VERIFY:;" + _objTo.Identifier);
            }
            else if (_objFrom != null && _objTo == null)
            {
                sendBookSyncMessage("VERIFY:" + _objFrom.Identifier + ";");
            }
            else
            {                        
                sendBookSyncMessage("VERIFY:;");
            }

            if (IsMatch)
            {
                // In the operating state with recording above 1.3, a match is not logged here.
                // Otherwise the step is logged as "Y" under the matched connector's name.
                if (Config.OperationRecordVersion > 1.3 && PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
                {

                }
                else
                {
                    StepInfoOfThisSlice.answer = "Y";
                    StepInfoOfThisSlice.keyName = ansObject.Name;

                    OperationActionLog.StepEvent(StepInfoOfThisSlice);
                }

                #region 拖拉多媒體物件
                //拖拉正確時的多媒體拖拉後放置狀況
                if (_objFrom is PictureObject)
                {
                    // Raises the matched picture above the Z index 100 it received when the drag
                    // was evaluated.
                    Canvas.SetZIndex(_objFrom, 200);

                    //設置一個 matrix 矩陣，來計算在第一次拖拉過後物件應該要"有"的位置。
                    //mm 為第一次拖拉為了移動座標而記錄的事前矩陣，後設為一個空矩陣。
                    MatrixTransform mt = new MatrixTransform();
                    //為了加上縮放功能所創立的 TransformGroup，用以合併拖拉移動與縮放功能。
                    TransformGroup tg = new TransformGroup();
                    //設置一個 ScaleTransform 矩陣，以備後續作拉伸用。
                    ScaleTransform mS = null;

                    //取出兩個矩陣
                    if (needMovePictureObject)
                    {
                        // Picks up the picture's current transform. A bare MatrixTransform is
                        // reused as the translation and placed in the group. An existing
                        // TransformGroup is reused: its last ScaleTransform is found, and a new
                        // translation matrix is appended after its children.
                        if ((_objFrom as PictureObject).RenderTransform is MatrixTransform)
                        {
                            mt = (_objFrom as PictureObject).RenderTransform as MatrixTransform;
                            (_objFrom as PictureObject).RenderTransform = null;

                            tg.Children.Add(mt);

                        }
                        else if ((_objFrom as PictureObject).RenderTransform is TransformGroup)
                        {
                            tg = (_objFrom as PictureObject).RenderTransform as TransformGroup;
                            (_objFrom as PictureObject).RenderTransform = null;


                            foreach (Transform t in tg.Children)
                            {
                                if (t is ScaleTransform)
                                    mS = t as ScaleTransform;
                            }


                            tg.Children.Add(mt);
                        }

                        //如果沒有轉換為拉伸，就新增一個空白轉換，用以後續新增
                        if (mS == null)
                        {
                            // From here on the group contains a ScaleTransform, so the fitting
                            // step below always has one to set.
                            mS = new ScaleTransform();
                            tg.Children.Add(mS);
                        }


                        //如果從起始物件所占面積比終止物件所占面積大
                        if (_objFrom.OBJ_W > _objTo.OBJ_W || _objFrom.OBJ_H > _objTo.OBJ_H)
                        {
                            isMoveToCenterAfterCorrectDrag = true;
                        }
                        else
                        {
                            isMoveToCenterAfterCorrectDrag = false;
                        }

                        //計算兩物件座標差值，給予矩陣並移動
                        Point pointFrom = new Point(_objFrom.OBJ_X + _objFrom.OBJ_W / 2, _objFrom.OBJ_Y + _objFrom.OBJ_H / 2);
                        Point pointTo = new Point(_objTo.OBJ_X + _objTo.OBJ_W / 2, _objTo.OBJ_Y + _objTo.OBJ_H / 2);
                        // The translation is the difference between the two centres. Example:
                        // source at (0, 0) sized 100×100 has centre (50, 50); target at (200, 100)
                        // sized 60×60 has centre (230, 130). Since 100 > 60, the matrix moves the
                        // picture by (180, 80).
                        if (isMoveToCenterAfterCorrectDrag)
                            mt.Matrix = new Matrix(1, 0, 0, 1,
                                                    pointTo.X - pointFrom.X,
                                                    pointTo.Y - pointFrom.Y
                                                   );

                        //再次判斷矩陣拉伸不讓自己發生超過物件的情況發生
                        Size KeepScale = DrawingTool.KeepScaleAndZoomOutToFit(
                                        new Size(_objFrom.OBJ_W, _objFrom.OBJ_H),
                                        new Size(_objTo.OBJ_W, _objTo.OBJ_H));

                        // Scaling happens only when the fitted size KeepScale is narrower than the
                        // source. The scale is centred on the target's centre, so the picture
                        // shrinks around the spot it was just moved to.
                        if (KeepScale.Width < _objFrom.OBJ_W)
                        {
                            //判斷拉伸比例，如果拉伸比例超過1.0，這意味者
                            //拖曳目標實際上是比被放置目標還要小的，為避免物件
                            //拉伸而重疊至其他區域，所以在這裡須予以判斷並限制拉伸比例
                            var ratio = DrawingTool.GetImageScaleRatio(new Size(_objFrom.OBJ_W, _objFrom.OBJ_H), KeepScale);
                            //拉伸時以終止物件的中心點為基準點而拉伸(CenterX, CenterY)
                            mS.CenterX = _objTo.OBJ_X + _objTo.OBJ_W / 2;
                            mS.CenterY = _objTo.OBJ_Y + _objTo.OBJ_H / 2;

                            mS.ScaleX = ratio.Width;
                            mS.ScaleY = ratio.Height;

                        }
                    }
                    //將矩陣與拉伸物件 (TransfromGroup) 載入多媒體物件參數以取出實際座標宣告到多媒體物件的參數裡方使於取用。
                    if (Config.OperationRecordVersion > 1.3 && PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
                    {

                    }
                    else if ((_objFrom as PictureObject) != null)
                    {
                        (_objFrom as PictureObject).ReleaseMouseDragBehavior();
                    }

                    (_objFrom as PictureObject).RenderTransform = tg;
                }

                #endregion

                // ansObject is the author connector that IsCorrect matched.
                if (ansObject != null)
                {

                    // The matched item is removed from corelationItemsDuplication, its line and
                    // both ends are uncoloured, and its sequence mark is hidden. Non-picture drags
                    // get an orange hook unless operating with recording above 1.3, while picture
                    // drags are remembered so that later hook passes skip them.
                    for (int i = 0; i < corelationItemsDuplication.Count; i++)
                    {
                        if (corelationItemsDuplication[i].Identifier == ansObject.Identifier)
                        {
                            corelationItemsDuplication.RemoveAt(i);

                            ShowColor(ansObject.Identifier, false);
                            ShowColor(ansObject.From, false);
                            ShowColor(ansObject.To, false);
                            ansObject.ShowSequency(false);
                            if (!(_objFrom is PictureObject))
                            {
                                if (Config.OperationRecordVersion > 1.3 && PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
                                {

                                }
                                else
                                    ShowHook(ansObject);
                            }
                            else
                            {
                                if (!PictureSlideConnector.Contains(ansObject.Identifier))
                                    PictureSlideConnector.Add(ansObject.Identifier);
                            }
                            // Recorded before the early return below, so the connector counts as
                            // passed even when the correct window is skipped.
                            PassedConnector.Add(ansObject.Identifier);

                            // When either end belongs to an interaction group, the method returns
                            // here. There is no correct window, no refill of the correlation list,
                            // and no reset of _objFrom, _objTo or IsMatch.
                            if (IsHitObjectContainsConnector == true)
                            {
                                return;
                            }
                            ShowCorrectMessageWindow(_objTo);

                            break;
                        }
                    }

                    // The last item has been answered: CopyObjectsToList refills the list and the
                    // pair is cleared, so the exercise can be run again.
                    if (corelationItemsDuplication.Count == 0)
                    {
                        CopyObjectsToList();
                        _objFrom = null;
                        _objTo = null;
                    }
                    // Clears every colour, then redraws orange hooks on passed non-picture
                    // connectors, so only completed lines stay marked.
                    ShowColor(null, false);
                    ShowHookforAllPassedConnector();

                }
                else
                {
                    // Reached when IsMatch is set but no connector came back. Example with
                    // ErrorCount 3: the third such drop logs "N", springs a picture back, shows
                    // the error window with colours, and resets the count to 0.
                    _errorTimeCount++;
                    //判斷錯誤時要存取的資料
                    if (_errorTimeCount >= ErrorCount)
                    {
                        StepInfoOfThisSlice.answer = "N";
                        OperationActionLog.StepEvent(StepInfoOfThisSlice);


                        PictureObject tmpPo = _objFrom as PictureObject;
                        if (tmpPo != null)
                            tmpPo.ResotrePictureObjectPosition();

                        //顯示錯誤訊息視窗(提示文字、MP3、MP4)
                        ShowErrorMessageWindow();
                        ShowColor(null, true);
                        _errorTimeCount = 0;
                    }
                    else
                    {
                        ShowColor(null, false);
                    }
                }
            }
            else
            {
                // In the operating state with recording above 1.3, a picture dropped on a target
                // is still placed and scaled as in a correct drop. Unlike that branch, its drag
                // behaviour is not released.
                if (Config.OperationRecordVersion > 1.3 && PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting && _objFrom is PictureObject && _objTo != null)
                {
                    Canvas.SetZIndex(_objFrom, 200);

                    //設置一個 matrix 矩陣，來計算在第一次拖拉過後物件應該要"有"的位置。
                    //mm 為第一次拖拉為了移動座標而記錄的事前矩陣，後設為一個空矩陣。
                    MatrixTransform mt = new MatrixTransform();
                    //為了加上縮放功能所創立的 TransformGroup，用以合併拖拉移動與縮放功能。
                    TransformGroup tg = new TransformGroup();
                    //設置一個 ScaleTransform 矩陣，以備後續作拉伸用。
                    ScaleTransform mS = null;

                    //取出兩個矩陣
                    if (needMovePictureObject)
                    {
                        if ((_objFrom as PictureObject).RenderTransform is MatrixTransform)
                        {
                            mt = (_objFrom as PictureObject).RenderTransform as MatrixTransform;
                            (_objFrom as PictureObject).RenderTransform = null;

                            tg.Children.Add(mt);

                        }
                        else if ((_objFrom as PictureObject).RenderTransform is TransformGroup)
                        {
                            tg = (_objFrom as PictureObject).RenderTransform as TransformGroup;
                            (_objFrom as PictureObject).RenderTransform = null;


                            foreach (Transform t in tg.Children)
                            {
                                if (t is ScaleTransform)
                                    mS = t as ScaleTransform;
                            }


                            tg.Children.Add(mt);
                        }

                        //如果沒有轉換為拉伸，就新增一個空白轉換，用以後續新增
                        if (mS == null)
                        {
                            mS = new ScaleTransform();
                            tg.Children.Add(mS);
                        }


                        //如果從起始物件所占面積比終止物件所占面積大
                        if (_objFrom.OBJ_W > _objTo.OBJ_W || _objFrom.OBJ_H > _objTo.OBJ_H)
                        {
                            isMoveToCenterAfterCorrectDrag = true;
                        }
                        else
                        {
                            isMoveToCenterAfterCorrectDrag = false;
                        }

                        //計算兩物件座標差值，給予矩陣並移動
                        Point pointFrom = new Point(_objFrom.OBJ_X + _objFrom.OBJ_W / 2, _objFrom.OBJ_Y + _objFrom.OBJ_H / 2);
                        Point pointTo = new Point(_objTo.OBJ_X + _objTo.OBJ_W / 2, _objTo.OBJ_Y + _objTo.OBJ_H / 2);
                        if (isMoveToCenterAfterCorrectDrag)
                            mt.Matrix = new Matrix(1, 0, 0, 1,
                                                    pointTo.X - pointFrom.X,
                                                    pointTo.Y - pointFrom.Y
                                                   );

                        //再次判斷矩陣拉伸不讓自己發生超過物件的情況發生
                        Size KeepScale = DrawingTool.KeepScaleAndZoomOutToFit(
                                        new Size(_objFrom.OBJ_W, _objFrom.OBJ_H),
                                        new Size(_objTo.OBJ_W, _objTo.OBJ_H));

                        if (KeepScale.Width < _objFrom.OBJ_W)
                        {
                            //判斷拉伸比例，如果拉伸比例超過1.0，這意味者
                            //拖曳目標實際上是比被放置目標還要小的，為避免物件
                            //拉伸而重疊至其他區域，所以在這裡須予以判斷並限制拉伸比例
                            var ratio = DrawingTool.GetImageScaleRatio(new Size(_objFrom.OBJ_W, _objFrom.OBJ_H), KeepScale);
                            //拉伸時以終止物件的中心點為基準點而拉伸(CenterX, CenterY)
                            mS.CenterX = _objTo.OBJ_X + _objTo.OBJ_W / 2;
                            mS.CenterY = _objTo.OBJ_Y + _objTo.OBJ_H / 2;

                            mS.ScaleX = ratio.Width;
                            mS.ScaleY = ratio.Height;

                        }
                    }
                    //將矩陣與拉伸物件 (TransfromGroup) 載入多媒體物件參數以取出實際座標宣告到多媒體物件的參數裡方使於取用。
                    (_objFrom as PictureObject).RenderTransform = tg;
                }

                #region 移動彈回原來的位置

                // The picture broadcasts a bare VERIFY, and it springs back here only when there
                // was no target.
                if (_objFrom is PictureObject)
                {
                    PictureObject tx = _objFrom as PictureObject;
                    tx.sendBookSyncMessage("VERIFY:");
                    //拉到的終止目標不存在才彈回去
                    if (_objTo == null)
                    {
                        tx.ResotrePictureObjectPosition();
                    }
                }

                #endregion

                // In the operating state with recording above 1.3 the method stops here, so no
                // error is counted and no tip is shown.
                if (Config.OperationRecordVersion > 1.3 && PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
                    return;

                //檢查是否在錯誤限制區中拖動到
                if (IsUsingErrorLimitArea == false)
                {
                    // Without error-limit areas every wrong drop counts as an error and logs "N".
                    // With them, only drops whose source or target is a LimitedRangeObject count.
                    _errorTimeCount++;

                    StepInfoOfThisSlice.answer = "N";
                    OperationActionLog.StepEvent(StepInfoOfThisSlice);

                }
                else
                {
                    if (_objFrom is LimitedRangeObject || _objTo is LimitedRangeObject)
                    {

                        _errorTimeCount++;

                        StepInfoOfThisSlice.answer = "N";
                        OperationActionLog.StepEvent(StepInfoOfThisSlice);

                    }

                }

                // Outside exams, a wrong picture drop springs back even when it had a target, in
                // addition to the no-target restore above.
                PictureObject tmpPO = _objFrom as PictureObject;
                if (tmpPO != null)
                {
                    //如果該單位是考試物件，則不能彈回
                    if (!BookInfoList.BookInfo.ExamInfo.IsExam)
                        tmpPO.ResotrePictureObjectPosition();
                }

                //如果錯誤次數大於錯誤提示所需次數，就將答案做出提示
                if (_errorTimeCount >= ErrorCount && !BookInfoList.BookInfo.ExamInfo.IsExam)
                {
                    // After ErrorCount errors outside exams, a hint is shown. With a sequence,
                    // only the next expected connector and its two ends are flashed. Without one,
                    // ShowColor runs in hint mode with connectors on and rectangle colours off,
                    // leaving LimitedRangeObjects untouched.
                    if (hasSequency)
                    {
                        if (HitObject != null)
                        {
                            ShowColor(HitObject.Identifier, true);
                            ShowColor(HitObject.From, true);
                            ShowColor(HitObject.To, true);
                            HitObject.ShowSequency(true);
                        }
                    }
                    else
                    {
                        _canShowColor = false;
                        _canShowConnector = true;
                        IsInHintMode = true;
                        ShowColor();
                        IsInHintMode = false;
                        _canShowColor = false;
                    }
                    ShowHookforAllPassedConnector();
                    // The counter restarts at 0 after a hint, so the next hint needs another
                    // ErrorCount wrong drops.
                    _errorTimeCount = 0;

                    //如果沒有使用允許錯誤範圍區，由於物件是被置於白板上，其位置為相對於白板座標，
                    //因此點擊範圍不須特別處理；當使用錯誤限制範圍區時，則須換算為相對於限制範圍區
                    //的座標。
                    bool showTip = true;
                    // With error-limit areas, the tip appears only when a limited area was
                    // involved or both ends were present. A drop on empty space then shows
                    // nothing.
                    if (IsUsingErrorLimitArea == true)
                    {
                        if (_objFrom is LimitedRangeObject || _objTo is LimitedRangeObject)
                            showTip = true;
                        else if (_objFrom != null && _objTo != null)
                            showTip = true;
                        else
                            showTip = false;
                    }

                    if (Config.OperationRecordVersion > 1.3 && PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
                        showTip = false;

                    if (showTip)
                        ShowErrorMessageWindow();

                }
                else
                {
                    // Below the threshold, colours are cleared, passed hooks redrawn and the
                    // sequence mark hidden. The same rule then decides whether the error tip
                    // appears.
                    ShowColor(null, false);
                    ShowHookforAllPassedConnector();
                    if (HitObject != null)
                        HitObject.ShowSequency(false);

                    bool showTip = true;

                    if (IsUsingErrorLimitArea == true)
                    {
                        if (_objFrom is LimitedRangeObject || _objTo is LimitedRangeObject)
                            showTip = true;
                        else if (_objFrom != null && _objTo != null)
                            showTip = true;
                        else
                            showTip = false;
                    }

                    if (Config.OperationRecordVersion > 1.3 && PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
                        showTip = false;

                    if (showTip)
                        ShowErrorMessageWindow();
                }
            }

            #endregion

            // Normal end: the drag is consumed and IsMatch is reset, so the next drag starts
            // fresh.
            _objFrom = null;
            _objTo = null;

            IsMatch = false;
        }



        /// <summary>
        /// Walks every connector in every PracticeImageSection and returns true at the first one
        /// IsConnectCorrect accepts, provided no more than corelationItems.Count connectors have
        /// been visited. The ref then holds that connector. With either end missing, it returns the
        /// current IsMatch without touching the ref. With no match, the ref holds the last
        /// connector examined. Example: with two correlation items, a match on the third connector
        /// visited is rejected.
        /// </summary>
        public bool IsCorrect(ref ConnectorObject connectorObject)
        {
            if (_objFrom == null || _objTo == null) return IsMatch;

            int connecterCount = 0;
            foreach (UIElement TempChild in _Target.Children)
            {
                if (TempChild is PracticeImageSection)
                {
                    foreach (UIElement child in (TempChild as PracticeImageSection).Children)
                    {
                        {
                            if (child is ConnectorObject)
                            {
                                connectorObject = (ConnectorObject)child;
                                connecterCount++;
                                // The count check runs after IsConnectCorrect, which may already
                                // have removed the head of objectsDuplication even when the count
                                // then rejects the match.
                                if (IsConnectCorrect(connectorObject) && connecterCount <= corelationItems.Count)
                                {
                                    return true;
                                }
                                //未連線判斷錯誤
                                else
                                    IsMatch = false;
                            }
                        }
                    }
                }
            }
            return IsMatch;
        }

        //多對一線段判斷
        public bool IsConnectCorrect(ConnectorObject connectorObject)
        {
            // Unidirectional requires source and target to equal From and To in that order.
            // Bilateral accepts either order, as long as both objects lie on the connector and are
            // different objects. Any other direction string never matches.
            string direction = connectorObject.Interactivedirec;
            bool pattern = false;
            if (direction == "Unidirectional")
            {
                if (_objFrom.Identifier == connectorObject.From && _objTo.Identifier == connectorObject.To)
                {
                    pattern = true;
                }
            }
            else if (direction == "Bilateral")
            {
                //File Identifier is not same
                if ((_objFrom.Identifier == connectorObject.From || _objFrom.Identifier == connectorObject.To) &&
                    (_objTo.Identifier == connectorObject.From || _objTo.Identifier == connectorObject.To))
                {
                    if (_objFrom != _objTo)
                    {
                        pattern = true;
                    }
                }
            }
            // With a sequence, a pattern match counts only when the connector's
            // RectangleOrderIndex equals the head of objectsDuplication, which is then removed;
            // heads 1, 2, 3 force that drawing order. An out-of-order pattern match leaves IsMatch
            // unchanged.
            if (pattern)
            {
                if (hasSequency)
                {
                    //檢查線段起終連接物件是否一致
                    if (objectsDuplication.Count > 0 && objectsDuplication[0].RectangleOrderIndex == connectorObject.RectangleOrderIndex)
                    {
                        IsMatch = true;
                        objectsDuplication.RemoveAt(0);
                        return IsMatch;
                    }
                }
                else
                {
                    IsMatch = true;
                    return IsMatch;
                }
            }
            else
            {
                IsMatch = false;
            }
            return IsMatch;
        }

        //直接取得 WhiteboardObjectBase 物件
        public WhiteboardObjectBase getWhiteboardObjectBaseByIdentifer(string identifer)
        {
            // The local Motherboard hides the inherited member of the same name. Returns the first
            // WhiteboardObjectBase with the given identifier in any PracticeImageSection of
            // _Target, or null when none has it.
            PracticeImageSection Motherboard = null;

            foreach (UIElement TempChild in _Target.Children)
            {
                if (TempChild is PracticeImageSection)
                {
                    Motherboard = TempChild as PracticeImageSection;

                    foreach (UIElement child in Motherboard.Children)
                    {

                        if (child is WhiteboardObjectBase)
                        {

                            if ((child as WhiteboardObjectBase).Identifier == identifer)
                                return child as WhiteboardObjectBase;
                        }
                    }
                }
            }

            return null;
        }




        /// <summary>
        /// Removes at most one learner-drawn connector: the first one that does not start at a PictureObject and
        /// whose line through both end centres passes within 20 px of (x, y). The distance is taken
        /// to the whole straight line, so a point on its extension past either end also qualifies.
        /// </summary>
        private void verifyToCancelConnector(double x, double y)
        {
            // Endpoints are recomputed from each end object's current bounds, not taken from the
            // section's CenterPointList.
            PracticeImageSection Motherboard = null;

            WhiteboardObjectBase whiteboardFrom, whiteboardTo;
            foreach (UIElement TempChild in _Target.Children)
            {
                if (TempChild is PracticeImageSection)
                {
                    Motherboard = TempChild as PracticeImageSection;

                    foreach (UIElement child in Motherboard.Children)
                    {

                        if (child is ConnectorObject)
                        {
                            ConnectorObject connectorObject = child as ConnectorObject;
                            // Each connector triggers two full scans of _Target to resolve its end
                            // objects, so the cost grows with the number of connectors times the
                            // number of objects.
                            whiteboardFrom = getWhiteboardObjectBaseByIdentifer(connectorObject.From);
                            whiteboardTo = getWhiteboardObjectBaseByIdentifer(connectorObject.To);



                            if (connectorObject.IsExamAnswer && !(whiteboardFrom is PictureObject))
                            {
                                Point startPoint = new Point();
                                startPoint.X = whiteboardFrom.OBJ_X + whiteboardFrom.OBJ_W / 2;
                                startPoint.Y = whiteboardFrom.OBJ_Y + whiteboardFrom.OBJ_H / 2;
                                Point endPoint = new Point();
                                endPoint.X = whiteboardTo.OBJ_X + whiteboardTo.OBJ_W / 2;
                                endPoint.Y = whiteboardTo.OBJ_Y + whiteboardTo.OBJ_H / 2;


                                double distinate = getDistanceOfPoint(new Point(x, y), startPoint, endPoint);


                                // getDistanceOfPoint returns a truncated whole number, so 19.9 px
                                // becomes 19 and is accepted. The first connector under the
                                // threshold is removed and the scan ends.
                                if (distinate < 20)
                                {
                                    if (Motherboard.Children.Contains(connectorObject))
                                    {
                                        Motherboard.Children.Remove(connectorObject);
                                        DeleteInGroup(connectorObject);
                                    }
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Returns the perpendicular distance from point to the infinite line through p1 and p2,
        /// written as a·x + b·y + c = 0 with a = y1 − y2 and b = x2 − x1. Example: p1 (0, 0), p2
        /// (10, 0) and point (5, 7.5) give a 0, b 10, c 0, so 75 / 10 = 7.5, which the int cast
        /// truncates to 7.
        /// </summary>
        public double getDistanceOfPoint(Point point, Point p1, Point p2)
        {
            double a = p1.Y - p2.Y;
            double b = p2.X - p1.X;
            double c = p1.Y * (p1.X - p2.X) - p1.X * (p1.Y - p2.Y);
            double d = (int)(Math.Abs(a * point.X + b * point.Y + c) / Math.Sqrt(a * a + b * b));
            return d;
        }

        /// <summary>
        /// Returns true as soon as a correlation connector not yet answered has the object at
        /// either end. Returns false when none do, or when no items remain.
        /// </summary>
        public bool IsRelatedWithConnector(string ObjectID)
        {
            bool result = false;
            foreach (CorelationItemStructure item in corelationItemsDuplication)
            {
                ConnectorObject connector = GetConnetcorObject(item.Identifier);
                if (connector != null)
                {
                    if (connector.From == ObjectID || connector.To == ObjectID)
                    {
                        result = true;
                        return result;
                    }
                }
            }

            return result;
        }



        /// <summary>
        /// Counts the connectors in all sections that end at _objTo: Unidirectional ones match by
        /// To, Bilateral ones by either end. _objTo must be set before calling.
        /// </summary>
        private int CheckMultiToOne()
        {
            int count = 0;
            /*
             * the span of check items
            */
            foreach (UIElement TempChild in _Target.Children)
            {
                if (TempChild is PracticeImageSection)
                {
                    foreach (UIElement child in (TempChild as PracticeImageSection).Children)
                    {

                        if (child is ConnectorObject)
                        {
                            ConnectorObject tConnectorObject = child as ConnectorObject;
                            string direction = tConnectorObject.Interactivedirec;
                            bool pattern = false;
                            if (direction == "Unidirectional")
                            {
                                if (_objTo.Identifier == tConnectorObject.To)
                                {
                                    pattern = true;
                                }
                            }
                            else if (direction == "Bilateral")
                            {
                                if (_objTo.Identifier == tConnectorObject.From || _objTo.Identifier == tConnectorObject.To)
                                {
                                    pattern = true;
                                }
                            }
                            if (pattern)
                            {
                                count++;
                            }
                        }
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Show connect is correct answer
        /// </summary>
        private void ShowHookforAllPassedConnector()
        {
            // Scans ImageSection children and hooks each passed connector unless its source was a
            // dragged picture.
            foreach (UIElement TempChild in _Target.Children)
            {
                if (TempChild is ImageSection)
                {
                    foreach (UIElement child in (TempChild as ImageSection).Children)
                    {
                        if (child is ConnectorObject)
                        {
                            ConnectorObject tConnectorObject = child as ConnectorObject;

                            if (PassedConnector.Contains(tConnectorObject.Identifier) && !PictureSlideConnector.Contains(tConnectorObject.Identifier))
                                ShowHook(tConnectorObject);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Connectors are coloured orange. Any other object shows a tick instead.
        /// </summary>
        private void ShowHook(WhiteboardObjectBase objectBase)
        {
            ConnectorObject co_Temp = objectBase as ConnectorObject;
            if (co_Temp != null)
            {
                co_Temp.ShowColor(true, Colors.Orange);
            }
            else
                objectBase.ShowTick(true);
        }

        //In any question, as far as slices list that only show hints.
        public override void ShowHintsFromErrorListWindows()
        {
            // In Operating launch mode during practice while not playing, every hint flag is
            // cleared first. Unlike ShowHints, objects that belong to an interaction group are
            // always coloured, so the learner's own answers stay visible while other items follow
            // the flags. The method ends by setting CanShowAnswerError and restoring the groups'
            // item state.
            if (Config.SelectedLaunchMode == LaunchMode.Operating && PlayFunction.OpMode == OperationMode.Practice && PlayFunction.playState != PlayState.Playing)
            {
                _canShowHandImage = false;
                _canShowRectangle = false;
                _canShowTextBox = false;
                _canShowConnector = false;
                _canShowTextHint = false;
                _canShowAnswerHook = false;
            }


            foreach (UIElement TempChild in _Target.Children)
            {
                if (TempChild is ImageSection)
                {
                    foreach (UIElement child in (TempChild as ImageSection).Children)
                    {

                        if (child is InteractiveTouchRectangleObject)
                        {
                            InteractiveTouchRectangleObject itro_Temp;
                            itro_Temp = child as InteractiveTouchRectangleObject;


                            if (IsInGroup(itro_Temp.Identifier))
                            {
                                itro_Temp.ShowTick(_canShowAnswerHook);
                                itro_Temp.ShowColor(true);
                            }
                            else
                            {
                                itro_Temp.ShowTick(_canShowAnswerHook);
                                itro_Temp.ShowColor(_canShowRectangle);

                            }
                            //考慮理由：需要讓提示能夠顯示
                            itro_Temp.ShowHand(_canShowHandImage);
                        }
                        if (child is TouchRectangleObject)
                        {
                            if (_canShowRectangle)
                            {
                                (child as TouchRectangleObject).ShowColor(true);
                                (child as TouchRectangleObject).objRectangle.Visibility = Visibility.Visible;
                                Canvas.SetZIndex((child as TouchRectangleObject).objRectangle, 10);
                            }
                            else
                            {
                                (child as TouchRectangleObject).ShowColor(false);
                                (child as TouchRectangleObject).objRectangle.Visibility = Visibility.Collapsed;
                            }
                        }
                        if (child is ConnectorObject)
                        {

                            // A connector is shown when connector hints are allowed or when it
                            // belongs to an interaction group, its arrow placed above neighbours
                            // at Z index 10.
                            if (_canShowConnector || IsInGroup((child as ConnectorObject).Identifier))
                            {
                                (child as ConnectorObject).ShowColor(true);
                                (child as ConnectorObject).ObjArrow.Visibility = Visibility.Visible;
                                Canvas.SetZIndex((child as ConnectorObject).ObjArrow, 10);
                            }
                            else
                            {
                                (child as ConnectorObject).ShowColor(false);
                                (child as ConnectorObject).ObjArrow.Visibility = Visibility.Collapsed;
                            }
                        }

                    }
                }
            }


            CanShowAnswerError = true;
            RestoreItemsStateInGroup();

        }


        public override void ShowHints()
        {
            // Same flag-clearing rule as ShowHintsFromErrorListWindows, but the flags are then
            // applied to every object alike, with no group exception.
            if (Config.SelectedLaunchMode == LaunchMode.Operating && PlayFunction.OpMode == OperationMode.Practice && PlayFunction.playState != PlayState.Playing)
            {
                _canShowHandImage = false;
                _canShowRectangle = false;
                _canShowTextBox = false;
                _canShowConnector = false;
                _canShowTextHint = false;
                _canShowAnswerHook = false;
            }


            foreach (UIElement TempChild in _Target.Children)
            {
                if (TempChild is ImageSection)
                {
                    foreach (UIElement child in (TempChild as ImageSection).Children)
                    {

                        if (child is InteractiveTouchRectangleObject)
                        {
                            InteractiveTouchRectangleObject itro_Temp;
                            itro_Temp = child as InteractiveTouchRectangleObject;
                            itro_Temp.ShowTick(_canShowAnswerHook);
                            itro_Temp.ShowColor(_canShowRectangle);

                            //考慮理由：需要讓提示能夠顯示
                            itro_Temp.ShowHand(_canShowHandImage);
                        }
                        if (child is TouchRectangleObject)
                        {
                            if (_canShowRectangle)
                            {
                                (child as TouchRectangleObject).ShowColor(true);
                                (child as TouchRectangleObject).objRectangle.Visibility = Visibility.Visible;
                                Canvas.SetZIndex((child as TouchRectangleObject).objRectangle, 10);
                            }
                            else
                            {
                                (child as TouchRectangleObject).ShowColor(false);
                                (child as TouchRectangleObject).objRectangle.Visibility = Visibility.Collapsed;
                            }
                        }
                        if (child is ConnectorObject)
                        {
                            (child as ConnectorObject).ShowColor(_canShowConnector);
                            (child as ConnectorObject).ObjArrow.Visibility = _canShowConnector ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                        }


                    }
                }
            }


        }

        public override void ShowColor()
        {
            // Builds the id set of every remaining correlation connector and its two ends, then
            // colours only objects in that set: connectors by _canShowConnector and rectangles by
            // _canShowColor.
            List<string> ids = new List<string>();
            foreach (CorelationItemStructure item in corelationItemsDuplication)
            {
                ConnectorObject connector = GetConnetcorObject(item.Identifier);
                if (connector != null)
                {
                    ids.Add(connector.Identifier);
                    ids.Add(connector.From);
                    ids.Add(connector.To);
                }
            }

            foreach (UIElement TempChild in _Target.Children)
            {
                if (TempChild is ImageSection)
                {
                    foreach (UIElement child in (TempChild as ImageSection).Children)
                    {
                        UIElement tempWhiteboardObjectBse = null;

                        //包含要閃相對應的物件
                        if (_answerID != null)
                        {
                            if (child as WhiteboardObjectBase != null)
                                if ((child as WhiteboardObjectBase).Identifier == _answerID)
                                    tempWhiteboardObjectBse = child;
                        }
                        else
                            tempWhiteboardObjectBse = child;


                        if (tempWhiteboardObjectBse != null)
                        {
                            if (tempWhiteboardObjectBse as WhiteboardObjectBase != null)
                            {
                                //因為只顯示 CorelationItemsDuplication 裡的物件
                                if (ids.Contains((tempWhiteboardObjectBse as WhiteboardObjectBase).Identifier))
                                {
                                    if (tempWhiteboardObjectBse is ConnectorObject)
                                    {
                                        (tempWhiteboardObjectBse as ConnectorObject).ShowColor(_canShowConnector);
                                    }
                                    if (tempWhiteboardObjectBse is InteractiveTouchRectangleObject)
                                    {
                                        (tempWhiteboardObjectBse as InteractiveTouchRectangleObject).ShowColor(_canShowColor);
                                    }
                                    if (tempWhiteboardObjectBse is TouchRectangleObject)
                                    {
                                        (tempWhiteboardObjectBse as TouchRectangleObject).ShowColor(_canShowColor);
                                    }
                                }
                                //限制區比較特別，全閃
                                if (tempWhiteboardObjectBse is LimitedRangeObject && !IsInHintMode)
                                {
                                    (tempWhiteboardObjectBse as LimitedRangeObject).ShowColor(_canShowColor);
                                }
                            }
                        }
                    }
                }
            }
        }

        public override void ShowColor(string id, bool showColor)
        {
            // A null or empty id applies showColor to every rectangle, connector and limited-range
            // object. Any other id applies it only to objects with that identifier. JudgeAction
            // passes null to reset everything at once.
            foreach (UIElement TempChild in _Target.Children)
            {
                if (TempChild is ImageSection)
                {
                    foreach (UIElement child in (TempChild as ImageSection).Children)
                    {
                        if (child is InteractiveTouchRectangleObject)
                        {
                            if (string.IsNullOrEmpty(id))
                            {
                                (child as InteractiveTouchRectangleObject).ShowColor(showColor);
                            }
                            else
                            {
                                if (id == (child as InteractiveTouchRectangleObject).Identifier)
                                {
                                    (child as InteractiveTouchRectangleObject).ShowColor(showColor);
                                }
                            }
                        }
                        if (child is TouchRectangleObject)
                        {
                            if (string.IsNullOrEmpty(id))
                            {
                                (child as TouchRectangleObject).ShowColor(showColor);
                            }
                            else
                            {
                                if (id == (child as TouchRectangleObject).Identifier)
                                {
                                    (child as TouchRectangleObject).ShowColor(showColor);
                                }
                            }
                        }
                        if (child is ConnectorObject)
                        {
                            if (string.IsNullOrEmpty(id))
                            {
                                (child as ConnectorObject).ShowColor(showColor);
                            }
                            else
                            {
                                if (id == (child as ConnectorObject).Identifier)
                                {
                                    (child as ConnectorObject).ShowColor(showColor);
                                }
                            }
                        }
                        if (child is LimitedRangeObject)
                        {
                            if (string.IsNullOrEmpty(id))
                            {
                                (child as LimitedRangeObject).ShowColor(showColor);
                            }
                            else
                            {
                                if (id == (child as LimitedRangeObject).Identifier)
                                {
                                    (child as LimitedRangeObject).ShowColor(showColor);
                                }
                            }
                        }

                    }
                }
            }
        }

        public override void CopyObjectsToList()
        {
            // After the base copy, hasSequency is true only when the sorted order indexes are
            // exactly 1, 2, …, n. Example: 1, 2, 3 gives true; 1, 3 fails at i = 1; a single item
            // gives false.
            CopyObjectsToList(this.GetType(), typeof(ConnectorObject));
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

        private ConnectorObject GetConnetcorObject(string connectorID)
        {
            // Finds a connector by identifier across ImageSections. A match in a later section
            // replaces an earlier one, and null is returned when none exists.
            ConnectorObject co = null;
            foreach (UIElement TempChild in _Target.Children)
            {
                if (TempChild is ImageSection)
                {
                    foreach (UIElement child in (TempChild as ImageSection).Children)
                    {
                        if ((child as WhiteboardObjectBase) != null)
                        {
                            WhiteboardObjectBase wo = child as WhiteboardObjectBase;
                            if (wo is ConnectorObject && wo.Identifier == connectorID)
                            {
                                co = wo as ConnectorObject;
                                break;
                            }
                        }
                    }
                }
            }
            if (co != null)
                return co;
            return null;
        }

        public void setObject(UIElement from, UIElement to)
        {
            // Sets both ends directly. With Kinect, a call arriving while IsMatch is already set
            // only clears the flag. Otherwise the pair is judged at once, with picture movement on
            // and no pointer data.
            _objFrom = from as WhiteboardObjectBase;
            _objTo = to as WhiteboardObjectBase;

            if (Config.IsUsingKinect)
            {
                if (IsMatch)
                {
                    IsMatch = false;
                }
                else
                {
                    JudgeAction(true, null);
                }
            }
        }

        /// <summary>
        /// 處理剩餘物件
        /// </summary>
        /// <param name="objectBase"></param>
        protected override void AfterCorrect(WhiteboardObjectBase objectBase)
        {
            // When no correlation items remain, PassedConnector is emptied before the base class
            // handles the correct answer.
            if(corelationItemsDuplication.Count == 0)
                PassedConnector = new List<string>();

            base.AfterCorrect(objectBase);

        }


        /// <summary>
        /// Declared new, so it runs only when called through this type. The base class processes
        /// the message first.
        /// </summary>
        public new void syncWhiteBoradObject(string params3)
        {
            base.syncWhiteBoradObject(params3);

            // A message containing VERIFY anywhere passes this test, but the prefix below is
            // stripped by position.
            if (params3.IndexOf("VERIFY") == -1) return;

            // Drops the seven-character "VERIFY:" prefix. "VERIFY:A;B" yields source "A" and
            // target "B", "VERIFY:A;" yields "A" and "", and "VERIFY:" yields an empty source.
            string other = params3.Substring(7, params3.Length - 7);

            string[] otherSplit = other.Split(';');

            string _objFrom_Id = otherSplit[0];
            string _objTo_Id = string.Empty;

            if (otherSplit.Length == 2)
                _objTo_Id = otherSplit[1];

            DefaultMotherboard defaultMotherboard = Motherboard as DefaultMotherboard;

            if (defaultMotherboard != null)
            {
                foreach (UIElement TempChild in defaultMotherboard.Children)
                {
                    if (TempChild is ImageSection)
                    {
                        ImageSection imageSection = TempChild as ImageSection;
                        foreach (UIElement child in imageSection.Children)
                        {
                            //如果同步到的資料是上個操作結束後所要拉回來的物件
                            if (child is WhiteboardObjectBase)
                            {
                                string id = (child as WhiteboardObjectBase).Identifier;
                                // Because of the else-if, when both ids are equal only _objFrom is
                                // set. Ids with no matching object leave the fields as they were
                                // before JudgeAction runs.
                                if (id == _objFrom_Id)
                                {
                                    _objFrom = child as WhiteboardObjectBase;
                                }
                                else if (id == _objTo_Id)
                                {
                                    _objTo = child as WhiteboardObjectBase;
                                }
                            }
                        }
                    }
                }
            }

            // Replays the judgement with picture movement on and no pointer data, so the no-target
            // cancel step in JudgeAction is skipped.
            JudgeAction(true, null);
        }
    }
}
