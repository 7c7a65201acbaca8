/*
 * Runs an interactive fill-in step: ActionCondition takes clicks and submitted answers from
 * whiteboard objects or an input window. It checks the text against the accepted answers and logs
 * a learning-record step as Y or N. On success it locks the box; on failure it shows an error
 * message. Fields set in ActionCondition (isUsingInputWindow, nowNoticeTarget, canShowAnswer) are
 * read later by ErrorMessageWindowClosed, so the two must run in that order. Typing order follows
 * corelationItemsDuplication: its first entry is the box to focus next, and each correct answer
 * removes that box's entry. The hint and colour methods walk each ImageSection on the target
 * canvas and set the state of every InteractiveTouchRectangleObject inside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using eBook.Utility;
using eBook.Model.Object;
using eBook.Control;
using SilverlightLearningRecord;
using static SilverlightLearningRecord.Utility.Enums;
using System.Windows.Threading;

namespace eBook.Model
{
    /// <summary>
    /// A procedure slice whose steps are answered by typing text, either into a touch rectangle's
    /// own text box or into an input child window.
    /// </summary>
    public class InteractiveProcedureSlice : GeneralProcedureSlice, IProcedureSlice
    {
        /// <summary>
        /// Slice-level expected answer. It is the fallback when a touch rectangle has no Answer of
        /// its own, and the only answer checked for input-window submissions.
        /// </summary>
        private string _Question;
        private string _Answer;
        public string Question
        {
            get { return _Question; }
            set { _Question = value; }
        }

        public string Answer
        {
            get { return _Answer; }
            set { _Answer = value; }
        }

        /// <summary>
        /// True only while the current attempt came from a ChildWindowUserInput.
        /// ErrorMessageWindowClosed uses it to choose between reopening the dialog and the inline
        /// text-box path.
        /// </summary>
        private bool isUsingInputWindow = false;
        /// <summary>
        /// Becomes true once input-window errors reach ErrorCount. After that, the reopened dialog
        /// receives the real answer instead of an empty string.
        /// </summary>
        private bool canShowAnswer = false;
        /// <summary>
        /// The touch rectangle whose error count hit the limit. It is filled with the answer in
        /// ErrorMessageWindowClosed and then cleared, and ShowAnswer also writes into it.
        /// </summary>
        private InteractiveTouchRectangleObject nowNoticeTarget = null;
        /// <summary>
        /// Holds the typed text only while the two-argument SelectInGroup runs, and is emptied
        /// right after.
        /// </summary>
        private string inputAnswer = String.Empty;
        #region life cycle
        /// <summary>
        /// Reads Question and Answer from attributes. Both attributes must exist, because calling
        /// .Value on a missing attribute throws.
        /// </summary>
        public InteractiveProcedureSlice(XElement el, String type)
            : base(el, type)
        {
            _procedureSliceType = GetType().ToString();
            _Question = el.Attribute("Question").Value;
            _Answer = el.Attribute("Answer").Value;

            //learning record
            StepInfoOfThisSlice.stepName = Description.ExtractPlainTextFromRTBXAML();
            // Learning-record defaults: keyName stays "--" until a clicked object's Name replaces
            // it, and answer starts as "Y".
            StepInfoOfThisSlice.keyName = "--";
            StepInfoOfThisSlice.answer = "Y";
            StepInfoOfThisSlice.inputAns = "";
            // Marks the record as correlated when the base slice loaded any CorelationItems.
            StepInfoOfThisSlice.hasCorelationItem = CorelationItems.Count > 0 ? true : false;
        }

        /// <summary>
        /// Same as the other constructor, but reads Question and Answer from child node values
        /// through Data.GetSpecifiedXMLnodeValue and stores the given slice index.
        /// </summary>
        public InteractiveProcedureSlice(XElement el, String type, Int32 sliceIndex)
            : base(el, type, sliceIndex)
        {
            _procedureSliceType = GetType().ToString();
            SliceIndex = sliceIndex;
            _Question = Data.GetSpecifiedXMLnodeValue(el, "Question");
            _Answer = Data.GetSpecifiedXMLnodeValue(el, "Answer");

            //learning record
            StepInfoOfThisSlice.stepName = Description.ExtractPlainTextFromRTBXAML();
            StepInfoOfThisSlice.keyName = "--";
            StepInfoOfThisSlice.answer = "Y";
            StepInfoOfThisSlice.inputAns = "";
            StepInfoOfThisSlice.hasCorelationItem = CorelationItems.Count > 0 ? true : false;
        }

        /// <summary>
        /// Adds nothing to the base loading; the Question and Answer fields are read in the
        /// constructors instead.
        /// </summary>
        protected override void LoadXML(XElement el)
        {
            base.LoadXML(el);
        }
        #endregion

        #region override method
        /// <summary>
        /// Collects this slice's objects of type InteractiveTouchRectangleObject through the base
        /// overload.
        /// </summary>
        public override void CopyObjectsToList()
        {
            CopyObjectsToList(this.GetType(), typeof(InteractiveTouchRectangleObject));
        }
        #endregion

        #region event method
        /// <summary>
        /// Central reaction handler. Additional files launch whenever the user may react. Every
        /// other sender also needs the player to be Playing or Operacting, and is then sorted by
        /// type.
        /// </summary>
        protected override void ActionCondition(object sender, EventArgs e)
        {
            if (!PlayFunction.PlayController.CanUserReaction) return;

            // This branch skips the play-state check below, so additional files open even when the
            // player is not playing.
            if (sender is AdditionalFileObject)
            {
                var obj = (AdditionalFileObject)sender;
                obj.Launch();
            }
            else
            {
                if (PlayFunction.playState != PlayState.Playing && PlayFunction.OperactionState != PlayFunction.OperactionStates.Operacting) return;
                // Clears per-attempt state so a stale target or dialog mode from an earlier
                // reaction cannot leak into this one.
                isUsingInputWindow=false;
                nowNoticeTarget = null;
                if (sender is WhiteboardObjectBase)
                {                   
                    // Records that this slice received an answer, once per whiteboard-object
                    // reaction, whether right or wrong.
                    PlayFunction.AnsweredSliceIndexList.Add(SliceIndex);
                    var obj = sender as WhiteboardObjectBase;

                    // The checks below run only when something listens to ActionComplete; without
                    // a subscriber, whiteboard objects are only recorded above.
                    if (ActionComplete != null)
                    {
                        StepInfoOfThisSlice.keyName = obj.Name;


                        // A jump rectangle completes the step at once only in "NoMsg" correct
                        // mode. In other modes it just falls through the remaining type checks.
                        if (obj is JumpRectangleObject)
                        {
                            if (_CorrectMode == "NoMsg")
                                ActionComplete(obj, EventArgs.Empty);
                        }
                        // Finishing the exam first hands the per-group grade analysis to the
                        // operation recorder, then returns early. This skips the external learning
                        // record at the end of this method.
                        if(obj as ExamFinishRectangleObject != null)
                        {
                            List<XElement> gradesAnalyzeXml = GetGradesAnalyzeXml();
                            SingletonOperationRecorder.Instance.GALLANEXAddPageAnalyze(gradesAnalyzeXml);

                            var exitRectangle = (ExamFinishRectangleObject)obj;
                            FinalTestButtonClick(exitRectangle); 
                            return;

                        }
                        // For a touch rectangle, the text in its box is the answer being judged,
                        // and it is logged as inputAns before comparing.
                        if (obj is InteractiveTouchRectangleObject)
                        {
                            //learning record
                            StepInfoOfThisSlice.inputAns = ((InteractiveTouchRectangleObject)obj).TxtBox.Text;

                            var interactive = obj as InteractiveTouchRectangleObject;

                            if (IsInGroup(obj.Identifier))
                            {
                                SelectInGroup(obj);
                            }


                            // The object's own answer wins over the slice answer, and semicolons
                            // separate alternatives. For example, "12;twelve" compared
                            // case-insensitively accepts "Twelve" but rejects "1 2".
                            var ans = interactive.Answer ?? Answer;
                            var ansarr = ans.Split(new char[] { ';' });
                            if (ansarr.Any(delegate(string r) { return interactive.IsCaseSensitive ? r == interactive.TxtBox.Text : r.Equals(interactive.TxtBox.Text, StringComparison.CurrentCultureIgnoreCase); }))
                            {
                                //learing record
                                StepInfoOfThisSlice.answer = "Y";

                                OperationActionLog.StepEvent(StepInfoOfThisSlice);

                                // Puts the caret before the last character: "abc" gives index 2.
                                // An empty box would give -1, so it is clamped to 0 to keep Select
                                // in range.
                                var index = interactive.TxtBox.Text.Length - 1;
                                if (index < 0)
                                {
                                    index = 0;
                                }
                                interactive.TxtBox.Select(index, 0);
                                // A correct box becomes read-only and stops raising lost-focus and
                                // Enter events to the motherboard, so it cannot be answered again.
                                interactive.TxtBox.IsReadOnly = true;
                                interactive.OnTextBoxLostFocusEvent -= ((PracticeMotherboard)_Target).OnTextBoxLostFocus;
                                interactive.OnTextBoxKeyDownWithEnterEvent -= ((PracticeMotherboard)_Target).InteractiveTouchRectangleObject_KeyDownWithEnter;

                                // Moves focus off the locked box so the next typing does not land
                                // in it.
                                PlayFunction.CalvaVo.FocusItem.Focus();
                                // Clearing IsTyping lets SetTextBoxFocusMethod move on to the next
                                // box in the correlation list.
                                interactive.IsTyping = false;
                                // Removes only the first matching entry and shows the correct
                                // message for it. A box with no entry still gets locked, but no
                                // correct message appears.
                                for (int i = 0; i < corelationItemsDuplication.Count; i++)
                                {
                                    if (corelationItemsDuplication[i].Identifier == obj.Identifier)
                                    {
                                        corelationItemsDuplication.RemoveAt(i);
                                        ShowCorrectMessageWindow(obj);
                                        break;
                                    }
                                }

                            }
                            else
                            {
                                //learing record
                                StepInfoOfThisSlice.answer = "N";

                                OperationActionLog.StepEvent(StepInfoOfThisSlice);

                                // A wrong answer shows the error window, puts focus back in the
                                // box and counts one more error toward ErrorCount.
                                ShowErrorMessageWindow();
                                ((InteractiveTouchRectangleObject)obj).TxtBox.Focus();
                                _errorTimeCount++;

                                // When the limit is reached, the target is remembered and the
                                // count reset. ErrorMessageWindowClosed is then called directly,
                                // so the answer is filled in without waiting for the user to close
                                // the error window.
                                if (_errorTimeCount >= ErrorCount)
                                {
                                    this.nowNoticeTarget = (InteractiveTouchRectangleObject)obj;
                                    _errorTimeCount = 0;
                                    ErrorMessageWindowClosed(null, EventArgs.Empty);

                                }
                                ((InteractiveTouchRectangleObject)obj).TxtBox.SelectAll();

                            }

                        }
                        else if (obj is EssayQuestionObject)
                        {
                            // An essay answer is logged only when the essay belongs to an
                            // interaction group; otherwise nothing is recorded.
                            if (IsInGroup(obj.Identifier))
                            {
                                var essay = obj as EssayQuestionObject;

                                SelectInGroup(obj);

                                //learning record
                                StepInfoOfThisSlice.inputAns = essay.InuptAnswer;

                                OperationActionLog.StepEvent(StepInfoOfThisSlice);
                            }
                        }



                    }

                }

                // An input-window submission is checked against the slice Answer only. The check
                // ignores case, and semicolons are not split, so "Yes" matches "yes" but "a;b"
                // must be typed literally.
                if (sender is ChildWindowUserInput)
                {
                    isUsingInputWindow = true;
                    var window = sender as ChildWindowUserInput;

                    //learning record
                    StepInfoOfThisSlice.inputAns = window.GetAnswer();

                    if (window.GetAnswer().ToLower() == _Answer.ToLower())
                    {
                        //learning record
                        StepInfoOfThisSlice.answer = "Y";


                        OperationActionLog.StepEvent(StepInfoOfThisSlice);

                        if (ActionComplete != null)
                        {
                            ActionComplete(sender, EventArgs.Empty);
                        }
                    }
                    else
                    {
                        //learning record
                        StepInfoOfThisSlice.answer = "N";

                        OperationActionLog.StepEvent(StepInfoOfThisSlice);

                        _errorTimeCount++;
                        // Here the limit only sets canShowAnswer. Because ShowErrorMessageWindow
                        // runs afterwards, closing that window reopens the dialog with the answer
                        // shown.
                        if (_errorTimeCount >= ErrorCount)
                        {
                            _errorTimeCount = 0;
                            canShowAnswer = true;
                        }
                        ShowErrorMessageWindow();
                    }
                }

                //learing record
                if (eBook.Utility.Config.IsRecordByExternal)
                {
                    Dispatcher d = PlayFunction.CalvaVo.Dispatcher;
                    d.BeginInvoke(
                        () =>
                        LearningRecoder.Instance.QuizAttemptStart(SliceIdentifier, this.Description, this.SliceIndex + 1, InteractionType.Sequencing));
                }


            }



        }

        /// <summary>
        /// Wraps group selection so the typed text is available in inputAnswer only while the
        /// selection runs.
        /// </summary>
        private void SelectInGroup(WhiteboardObjectBase item, string inputans)
        {
            this.inputAnswer = inputans;

            this.SelectInGroup(item);

            this.inputAnswer = string.Empty;
        }

        /// <summary>
        /// Selects the item in every group that contains it, so an item shared by two groups is
        /// selected in both.
        /// </summary>
        public override void SelectInGroup(WhiteboardObjectBase item)
        {
            foreach (var group in InteractionObjectGroupList)
            {
                if (group.IsContain(item.Identifier))
                {
                    group.Select(item);
                }
            }
        }

        /// <summary>
        /// Runs OnErrorGoto first, then either reopens the question dialog or goes back to the
        /// inline boxes, depending on the source of the last attempt.
        /// </summary>
        protected override void ErrorMessageWindowClosed(object sender, EventArgs e)
        {
            OnErrorGoto();
            if (isUsingInputWindow)
            {
                //Dialog
                if (canShowAnswer)
                    ((DefaultMotherboard)_Target).ShowInputDialog(this._Question, this.Answer);
                else
                    ((DefaultMotherboard)_Target).ShowInputDialog(this._Question, "");


            }
            else
            {
                //Straight
                if(Config.InteractiveProcedureSliceEventTrigger == "0")
                    CalvaVo.ToolBar.Focus();
                // After too many errors, the box receives its own answer (or the slice answer),
                // and is focused and selected so the user can confirm it. The target is then
                // cleared so the next close does not refill it.
                if (nowNoticeTarget != null)
                {
                    nowNoticeTarget.TxtBox.Text = nowNoticeTarget.Answer ?? Answer;
                    nowNoticeTarget.TxtBox.Focus();
                    nowNoticeTarget.TxtBox.SelectAll();
                    nowNoticeTarget = null;

                }
                else
                {
                    // Without a pending target, focus goes back to whichever box should be typed
                    // next.
                    SetTextBoxFocusMethod();
                }
            }
        }

        /// <summary>
        /// When a touch rectangle loses focus, its current text is passed into group selection, but
        /// only if the box belongs to a group.
        /// </summary>
        public void OnTextBoxLostFocus(object sender, EventArgs e)
        {
            var interactive = sender as InteractiveTouchRectangleObject;
            if (interactive != null)
            {
                if (this.IsInGroup(interactive.Identifier))
                {
                    this.SelectInGroup(interactive, interactive.TxtBox.Text);
                }
            }
        }

        /// <summary>
        /// Forwards Enter presses to the practice motherboard, which handles submitting the box.
        /// </summary>
        public void OnTextBoxKeyDownWithEnter(object sender, KeyEventArgs e)
        {
            ((PracticeMotherboard)_Target).InteractiveTouchRectangleObject_KeyDownWithEnter(sender, e);
        }

        #endregion

        #region private or protected
        /// <summary>
        /// Picks the text box that should have focus. A box already marked IsTyping wins and ends
        /// the method at once. Otherwise the box matching the first correlation entry is marked as
        /// typing and focused.
        /// </summary>
        public override void SetTextBoxFocusMethod()
        {
            IList<InteractiveTouchRectangleObject> searchFocusObjectList = new List<InteractiveTouchRectangleObject>();

            // The candidate list is created once, outside this loop, so boxes collected in an
            // earlier ImageSection still count when a later section is checked.
            foreach (var objUi in ((PracticeMotherboard)_Target).Children)
            {
                var imgSection = objUi as ImageSection;
                if (imgSection != null)
                {
                    foreach (UIElement imgSectionObject in imgSection.Children)
                    {
                        if (imgSectionObject is InteractiveTouchRectangleObject)
                        {
                            var interactive = imgSectionObject as InteractiveTouchRectangleObject;
                            if (interactive != null)
                            {
                                // Removing the handler before adding it keeps exactly one
                                // lost-focus subscription, however often this method runs.
                                interactive.OnTextBoxLostFocusEvent -= this.OnTextBoxLostFocus;
                                interactive.OnTextBoxLostFocusEvent += this.OnTextBoxLostFocus;

                                if (interactive.TxtBox != null)
                                {
                                    //judge user whether is typing now !!
                                    //IsTyping property for handing multiple corelation focus typing issue;
                                    //1. if the user is typing, infact he/she is typing that one in texbox which had IsTyping property is true; 
                                    //2  actually those who had IsTyping property is false are the one which should have been typed;
                                    if (interactive.IsTyping)
                                    {
                                        interactive.TxtBox.Focus();
                                        return;
                                    }
                                    //didn't type yet
                                    else
                                    {
                                        searchFocusObjectList.Add((InteractiveTouchRectangleObject)imgSectionObject);
                                    }

                                }
                            }
                        }
                    }

                    if (searchFocusObjectList.Count > 0)
                    {
                        foreach (UIElement imgSectionObject in imgSection.Children)
                        {
                            if (imgSectionObject is InteractiveTouchRectangleObject)
                            {
                                var interactive = imgSectionObject as InteractiveTouchRectangleObject;
                                if (interactive != null)
                                {
                                    if (interactive.TxtBox != null)
                                    {
                                        // With an empty correlation list, no box is focused by
                                        // this pass.
                                        if (corelationItemsDuplication.Count > 0)
                                        {
                                            //system will set the specified box focused which should be typed currently
                                            if (interactive.Identifier == corelationItemsDuplication[0].Identifier)
                                            {
                                                interactive.IsTyping = true;
                                                interactive.TxtBox.Focus();
                                                break;
                                            }
                                        }

                                    }

                                }
                            }
                        }

                    }


                }


            }
        }

        /// <summary>
        /// Adds up each group's current grade. With no groups the result is 0.
        /// </summary>
        public float GetGrades()
        {
            float grades = 0;
            foreach (var group in InteractionObjectGroupList)
            {
                float currentGrade = group.CaculateCurrentGrade();
                grades += currentGrade;
            }
            return grades;
        }

        /// <summary>
        /// In practice operating mode while not playing, every hint flag is switched off first.
        /// Boxes in a group then show their own answer with tick, colour and hand hidden, and all
        /// other boxes follow the flags.
        /// </summary>
        public override void ShowHintsFromErrorListWindows()
        {
            if (Config.SelectedLaunchMode == LaunchMode.Operating && PlayFunction.OpMode == OperationMode.Practice && PlayFunction.playState != PlayState.Playing)
            {
                this._canShowHandImage = false;
                this._canShowRectangle = false;
                this._canShowTextBox = false;
                this._canShowConnector = false;
                this._canShowTextHint = false;
                this._canShowAnswerHook = false;
            }


            foreach (var objUi in ((Canvas)_Target).Children)
            {
                if (objUi is ImageSection)
                {
                    foreach (UIElement imgSectionObject in ((Canvas)objUi).Children)
                    {
                        if (imgSectionObject is InteractiveTouchRectangleObject)
                        {
                            var interactive = imgSectionObject as InteractiveTouchRectangleObject;
                            if (interactive.TxtBox == null) continue;
                            if (IsInGroup(interactive.Identifier))
                            {                             
                                interactive.ShowTick(false);
                                interactive.ShowColor(false);
                                interactive.ShowHand(false);
                                // Uses only the object's own Answer here, with no fall-back to the
                                // slice answer.
                                interactive.TxtBox.Text = interactive.Answer;
                            }
                            else
                            {
                                interactive.ShowTick(this._canShowAnswerHook);
                                interactive.ShowColor(this._canShowRectangle);
                                interactive.ShowHand(this._canShowHandImage);
                            }    
                            // Group state is restored once for each touch rectangle with a text
                            // box, not once per call.
                            RestoreItemsStateInGroup();

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets each touch rectangle's text box and outline from the hint flags, after the same
        /// practice-mode switch-off as ShowHintsFromErrorListWindows.
        /// </summary>
        public override void ShowHints()
        {
            if (Config.SelectedLaunchMode == LaunchMode.Operating && PlayFunction.OpMode == OperationMode.Practice && PlayFunction.playState != PlayState.Playing)
            {
                this._canShowHandImage = false;
                this._canShowRectangle = false;
                this._canShowTextBox = false;
                this._canShowConnector = false;
                this._canShowTextHint = false;
                this._canShowAnswerHook = false;
            }


            foreach (var objUi in ((Canvas)_Target).Children)
            {
                if (objUi is ImageSection)
                {
                    foreach (UIElement imgSectionObject in ((Canvas)objUi).Children)
                    {
                        if (imgSectionObject is InteractiveTouchRectangleObject)
                        {
                            var interactive = imgSectionObject as InteractiveTouchRectangleObject;
                            if (interactive.TxtBox != null)
                            {
                                // A visible text box hides the rectangle outline. It shows the
                                // answer only when text hints are on; otherwise it is cleared.
                                if (this._canShowTextBox == true)
                                {
                                    interactive.TxtBox.Visibility = Visibility.Visible;
                                    if (this._canShowTextHint == true)
                                    {
                                        interactive.TxtBox.Text = interactive.Answer ?? Answer;
                                        interactive.DynamicFontSize();
                                    }
                                    else
                                    {
                                        interactive.TxtBox.Text = "";
                                    }

                                    // Typing is allowed when key-in is enabled. Otherwise the box
                                    // is read-only, unless transparent touch rectangles are
                                    // configured, in which case it stays editable.
                                    if (this._cankeyInText)
                                    {
                                        interactive.TxtBox.IsReadOnly = false;
                                    }
                                    else
                                    {
                                        if (!Config.TransparentInteractiveTouchRectangle)
                                            interactive.TxtBox.IsReadOnly = true;
                                        else
                                            interactive.TxtBox.IsReadOnly = false;
                                    }


                                    if (interactive.objRectangle != null)
                                    {
                                        interactive.objRectangle.Visibility = Visibility.Collapsed;
                                    }

                                }
                                else
                                {
                                    // With text boxes hidden, the box is emptied and the outline
                                    // shows or hides according to the rectangle flag.
                                    interactive.TxtBox.Visibility = Visibility.Collapsed;
                                    interactive.TxtBox.Text = "";
                                    if (this._canShowRectangle)
                                    {
                                        if (interactive.objRectangle != null)
                                        {
                                            interactive.objRectangle.Visibility = Visibility.Visible;
                                        }
                                    }
                                    else
                                    {
                                        if (interactive.objRectangle != null)
                                        {
                                            interactive.objRectangle.Visibility = Visibility.Collapsed;
                                        }
                                    }
                                }

                            }





                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the slice's colour flag to every touch rectangle inside each image section.
        /// </summary>
        public override void ShowColor()
        {
            foreach (var objUi in ((Canvas)_Target).Children)
            {
                if (objUi is ImageSection)
                {
                    foreach (UIElement imgSectionObject in ((Canvas)objUi).Children)
                    {
                        if (imgSectionObject is InteractiveTouchRectangleObject)
                        {
                            ((InteractiveTouchRectangleObject)imgSectionObject).ShowColor(this._canShowColor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the question dialog with an empty answer field.
        /// </summary>
        public override void ShowInputDialog()
        {
            ((DefaultMotherboard)_Target).ShowInputDialog(_Question, "");
        }

        /// <summary>
        /// Restores item state in every interaction group, in list order.
        /// </summary>
        public override void RestoreItemsStateInGroup()
        {
            foreach (ObjectGroup group in InteractionObjectGroupList)
            {
                group.RestoreItemsState();
            }
        }

        /// <summary>
        /// Writes the typed and expected answers into the pending target. For example, input "7"
        /// with Answer "12" shows "InputAns:7 Ans:12". Nothing happens when no target is pending.
        /// </summary>
        public virtual void ShowAnswer(string inputAns)
        {
            if (nowNoticeTarget != null)
            {
                nowNoticeTarget.TxtBox.Text = String.Format("InputAns:{0} Ans:{1}", inputAns,this.Answer);
            }
        }
        #endregion
    }
}
