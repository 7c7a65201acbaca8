/*
 * Procedure step in which the learner must press keys on an on-screen keyboard. ActionCondition
 * receives clicks on whiteboard objects and opens attached files directly. Otherwise it checks the
 * pressed LightableKeyboardButtonObject against the expected keys in corelationItemsDuplication
 * and logs a Y or N step through OperationActionLog. A single-key step counts wrong presses and
 * highlights the expected key on the third; a multi-key step removes each matched key from the
 * list and hands the key to AfterCorrect. ShowHints and ShowColor walk the keyboard sections of
 * the target canvas and light either every key or only the key named by _answerID.
 */
using System;
using System.Xml.Linq;
using eBook.Model;
using eBook.Utility;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Browser;
using eBook.Resources;

namespace eBook.Model
{
    public class KeyboardProcedureSlice : GeneralProcedureSlice, IProcedureSlice
    {     
        private WhiteboardObjectBase _targetAnswerObject = null;
        /// <summary>
        /// Seeds the step report with the plain text of the step description, a placeholder key
        /// name and a Y answer. keyName and answer are overwritten on each judged click in
        /// ActionCondition.
        /// </summary>
        public KeyboardProcedureSlice(XElement el, string type)
            :base(el, type)
        {
            //初始化报告类:
            _procedureSliceType = this.GetType().ToString();
            StepInfoOfThisSlice.stepName = this.Description.ExtractPlainTextFromRTBXAML();
            StepInfoOfThisSlice.keyName = "--";
            StepInfoOfThisSlice.answer = "Y";
            StepInfoOfThisSlice.inputAns = "";
            StepInfoOfThisSlice.hasCorelationItem = this.CorelationItems.Count > 0;
  
        }
        /// <summary>
        /// The body is empty and does not call the base method, so nothing is copied for this step
        /// type.
        /// </summary>
        public override void CopyObjectsToList()
        {
   
        }
        #region 操作事件处理
        protected override void ActionCondition(object sender, EventArgs e)
        {
            // Clicks are ignored while the play controller disallows user reaction. This check
            // runs before the attachment case, so attachments cannot be opened then either.
            if (!PlayFunction.PlayController.CanUserReaction) return;
            if (sender is AdditionalFileObject)
            {
                AdditionalFileObject attach = (AdditionalFileObject)sender;
                // Attached files open through the page's OpenFileCMD script function with their
                // resource path, whatever the play state, and they never count as an answer.
                HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(attach.PathFileName));
                return;
            }
            else
            {
                // Answers are only judged while playing.
                if (PlayFunction.playState != PlayState.Playing) return;
                // The cast throws for any non-null sender that is not a WhiteboardObjectBase. A
                // null sender passes and reaches the null branch below.
                UIElement temp = (WhiteboardObjectBase)sender;
                // Without an ActionComplete subscriber the click is ignored entirely, including
                // error counting and logging.
                if (ActionComplete != null)
                {
                    if (sender != null)
                    {                     
                        //报告日志:
                        this.StepInfoOfThisSlice.keyName = ((WhiteboardObjectBase)sender).Name;

                        // Other whiteboard objects only update keyName; no answer is logged for
                        // them.
                        if (temp is LightableKeyboardButtonObject)
                        {                                                                          
                            //如果只有一个键的正确答案则直接传回，然后显示提示框，点击完毕后移除到下一页。
                            if (corelationItems.Count == 1)
                            {
                                // With one expected key, the pressed key's Identifier is compared
                                // with the only entry of the duplicate list.
                                if (corelationItemsDuplication[0].Identifier == ((LightableKeyboardButtonObject)temp).Identifier)
                                {  
                                    //报告日志:
                                    StepInfoOfThisSlice.answer = "Y";
                                    OperationActionLog.StepEvent(StepInfoOfThisSlice);
                                    // Completion is raised here only in NoMsg mode; in any other
                                    // correct mode this method just logs Y.
                                    if (_CorrectMode == "NoMsg")
                                    {
                                        ActionComplete(temp, EventArgs.Empty);
                                    }
                                }
                                else//如果点击错误，计数器+1
                                {
                                    //报告日志:
                                    StepInfoOfThisSlice.answer = "N";
                                    OperationActionLog.StepEvent(StepInfoOfThisSlice);

                                    ShowErrorMessageWindow();
                                    // _errorTimeCount persists across clicks. The third wrong
                                    // press (count 3) resets it to 0 and lights the expected key.
                                    // Wrong presses 1 and 2 instead call ShowColor with
                                    // _canShowColor false, limited to that same key through
                                    // _answerID.
                                    _errorTimeCount++;                               
                                    if (_errorTimeCount >= 3)
                                    {
                                        _errorTimeCount = 0;
                                        _answerID = corelationItemsDuplication[0].Identifier;
                                        _canShowColor = true;
                                        ShowColor();
                                       
                                    }
                                    else
                                    {
                                        _answerID = corelationItemsDuplication[0].Identifier;
                                        _canShowColor = false;
                                        ShowColor();
                                    }
                                }


                            }
                            else
                            {
                                // With several expected keys, a match removes the key from the
                                // duplicate list so it cannot match again, and shows the tick and
                                // the correct-answer window.
                                bool matched = false;
                                for (int i = 0; i < corelationItemsDuplication.Count; i++)
                                {
                                    //如果多个键中的某一个点击正确,移除此对象，显示钩子，判断是否点击完成。
                                    if (corelationItemsDuplication[i].Identifier == ((LightableKeyboardButtonObject)temp).Identifier)
                                    {
                                       
                                        
                                        matched = true;
                                        corelationItemsDuplication.RemoveAt(i);
                                        ShowHook(temp);
                                        ShowCorrectMessageWindow(temp as WhiteboardObjectBase);
                                    }
                                }

                                // A miss logs N and counts an error but, unlike the single-key
                                // case, never lights a key.
                                if (!matched)
                                {
                                    //报告日志:
                                    StepInfoOfThisSlice.answer = "N";
                                    OperationActionLog.StepEvent(StepInfoOfThisSlice);
                                    ShowErrorMessageWindow();
                                    _errorTimeCount++;
                                    return;
                                }
                                //报告日志:
                                StepInfoOfThisSlice.answer = "Y";
                                OperationActionLog.StepEvent(StepInfoOfThisSlice);

                                // AfterCorrect receives the pressed key after every matched press.
                                AfterCorrect(temp as WhiteboardObjectBase);

                            }

                         
                        }
                      
                    }
                    else
                    {
                        //报告日志:
                        StepInfoOfThisSlice.answer = "N";
                        // A null sender counts as a wrong answer. On the third error a single-key
                        // step lights its expected key, while a multi-key step passes a null
                        // identifier to the two-argument ShowColor.
                        OperationActionLog.StepEvent(StepInfoOfThisSlice);

                        ShowErrorMessageWindow();
                        _errorTimeCount++;
                        if (_errorTimeCount >= 3)
                        {
                            if (corelationItems.Count == 1)
                            {
                                ShowColor(corelationItemsDuplication[0].Identifier , true);
                            }
                            else
                            {
                                ShowColor(null, true);
                            }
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

                }

               
            }

        }
       
        private void ShowHook(UIElement objectBase)
        {
            // _Target must be a Canvas. Only its LightableKeyboardSection children, themselves
            // cast to Canvas, are searched for a TickImageObject whose Identifier equals the
            // pressed key's. objectBase must be a LightableKeyboardButtonObject, or that
            // comparison's cast throws.
            foreach (UIElement panel in ((Canvas)_Target).Children)
            {

                if (panel is LightableKeyboardSection)
                {
                    foreach (UIElement block in ((Canvas)panel).Children)
                    {
                        if (block is TickImageObject)
                        {
                            if (((TickImageObject)block).Identifier == ((LightableKeyboardButtonObject)objectBase).Identifier)
                            {
                            }
                        }
                    }
                }
            }
        }
    
        #endregion
        #region 重载
        public override void ShowHints()
        {
            // In Operating launch mode, in Practice, while not playing, all hint flags are forced
            // off, so the loop below hides every hint instead of showing it. The flags are fields,
            // so they stay off after this call.
            if (Config.SelectedLaunchMode == LaunchMode.Operating && PlayFunction.OpMode == eBook.Utility.OperationMode.Practice && PlayFunction.playState != PlayState.Playing)
            {
                this._canShowHandImage = false;
                this._canShowRectangle = false;
                this._canShowTextBox = false;
                this._canShowConnector = false;
                this._cankeyInText = false;
                this._canShowTextHint = false;
                this._canShowAnswerHook = false;
            }
            foreach (UIElement panel in ((Canvas)_Target).Children)
            {

                if (panel is LightableKeyboardSection)
                {
                    foreach (UIElement keyboard in ((Canvas)panel).Children)
                    {
                        var temp = panel as LightableKeyboardSection;
                        if (keyboard is LightableKeyboardButtonObject)
                        {
                            var keyTemp = keyboard as LightableKeyboardButtonObject;
                            // A null or empty _answerID applies the hint flags to every key.
                            // Otherwise only the key with that Identifier changes, and the other
                            // keys keep their current look.
                            if (_answerID == null || _answerID == "")
                            {
                                ((LightableKeyboardButtonObject)keyboard).ShowColor(this._canShowRectangle);
                                ((LightableKeyboardButtonObject)keyboard).ShowTick(this._canShowAnswerHook);
                                // The hand is drawn by the keyboard section that owns the key.
                                temp.ShowHand(keyTemp,this._canShowHandImage);
                               
                               
                            }
                            else
                            {
                                if (_answerID == ((LightableKeyboardButtonObject)keyboard).Identifier)
                                {
                                    ((LightableKeyboardButtonObject)keyboard).ShowColor(this._canShowRectangle);
                                    ((LightableKeyboardButtonObject)keyboard).ShowTick(this._canShowAnswerHook);
                                    temp.ShowHand(keyTemp, this._canShowHandImage);
                                }
                            }
                            // Every key, matched or not, is raised to Z-index 10.
                            Canvas.SetZIndex(keyboard, 10);
                        }

                    }

                    
                }
            }
        }
       
       
        public override void ShowColor()
        {
            // Same walk as ShowHints but driven only by _canShowColor. ActionCondition sets
            // _answerID and _canShowColor before calling this, so after a third wrong press only
            // the expected key is lit.
            foreach (UIElement panel in ((Canvas)_Target).Children)
            {

                if (panel is LightableKeyboardSection)
                {
                    foreach (UIElement keyboard in ((Canvas)panel).Children)
                    {
                        if (keyboard is LightableKeyboardButtonObject)
                        {
                            if (_answerID == null||_answerID=="")
                            {
                                ((LightableKeyboardButtonObject)keyboard).ShowColor(this._canShowColor);

                            }
                            else
                            {
                                if (_answerID == ((LightableKeyboardButtonObject)keyboard).Identifier)
                                {
                                    ((LightableKeyboardButtonObject)keyboard).ShowColor(this._canShowColor);
                                }
                            }
                            
                        }

                    }
                }
            }

        }
        #endregion
        #region 补充方法
        
        #endregion

       

       
    }
}
