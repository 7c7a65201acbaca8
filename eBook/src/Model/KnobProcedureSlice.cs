/*
 * Checks a learner's knob turn against one procedure step, then responds with logging, feedback
 * windows and knob hints. The constructor reads the target angle from the step's XML and presets
 * the step record that OperationActionLog receives. ActionCondition handles input: it opens
 * additional files directly, and while playing it compares the knob's direction and angle with the
 * target. It then either completes the step, or marks the answer "N", shows the error window and
 * counts the error. The ShowHints and ShowColor overloads walk the knobs inside each
 * LightableKeyboardSection of _Target, giving the matching knob the target angle and the others 0.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Linq;
using eBook.Utility;
using eBook.Resources;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Ink;
using eBook.Control;
using System.Windows.Browser;

namespace eBook.Model
{
    public class KnobProcedureSlice : GeneralProcedureSlice, IProcedureSlice
    {
        public KnobProcedureSlice(XElement el, string type)
            : base(el, type)
        {
            // This records the runtime type name, such as "eBook.Model.KnobProcedureSlice", so a
            // subclass would store its own name.
            _procedureSliceType = this.GetType().ToString();
            // The Degree attribute must be present, because Value on a missing attribute throws.
            // Text that does not parse as a double gives a target of 0.
            string tmpDegree = el.Attribute("Degree").Value;
            if (!Double.TryParse(tmpDegree, out _Degree))
                _Degree = 0d;

            // The step starts as a correct answer with no key pressed ("--"). ActionCondition
            // overwrites keyName with the touched object's name, and overwrites answer with "N" on
            // a wrong attempt.
            StepInfoOfThisSlice.stepName = Description.ExtractPlainTextFromRTBXAML();
            StepInfoOfThisSlice.keyName = "--";
            StepInfoOfThisSlice.answer = "Y";
            StepInfoOfThisSlice.inputAns = "";
            // This records whether the XML named any related items. The check and hint code below
            // indexes corelationItems[0] and corelationItemsDuplication[0].
            if (CorelationItems.Count > 0)
                StepInfoOfThisSlice.hasCorelationItem = true;
            else
                StepInfoOfThisSlice.hasCorelationItem = false;
        }

        #region Fields
        /// <summary>
        /// This is the target angle from the Degree attribute. It is used both to check answers and
        /// to give the hinted knob its angle.
        /// </summary>
        private double _Degree;
        #endregion

        WhiteboardObjectBase _targetAnswerObject = null;

        public override void CopyObjectsToList()
        {

        }

        #region new interact model

        /// <summary>
        /// The outcome reaches the player only through ActionComplete, the message windows, the
        /// step log and knob colouring.
        /// </summary>
        protected override void ActionCondition(object sender, EventArgs e)
        {
            //Disable user reactions
            if (!PlayFunction.PlayController.CanUserReaction) return;

            // Additional files open through the host page even when not playing, and they never
            // count as an answer.
            if (sender is AdditionalFileObject)
            {
                AdditionalFileObject tmpAdditionalFileObj = (AdditionalFileObject)sender;

                HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(tmpAdditionalFileObj.PathFileName));

                return;
            }

            // Outside the Playing state, any other sender is ignored.
            if (PlayFunction.playState == PlayState.Playing)
            {
                // This cast throws for a non-null sender that is not a WhiteboardObjectBase. A
                // null sender passes through to the wrong-answer branch at the end.
                UIElement keyPressed = (WhiteboardObjectBase)sender;

                // With no ActionComplete subscriber, nothing is checked or logged.
                if (ActionComplete != null)
                {
                    if (sender != null)
                    {
                        // The name of the touched object goes into the log record for this
                        // attempt, whether right or wrong.
                        StepInfoOfThisSlice.keyName = (sender as WhiteboardObjectBase).Name;
                        // Only knobs are judged. Any other whiteboard object falls through with no
                        // log entry and no error count.
                        if (keyPressed is KnobObject2)//here we must use KnobObject2
                        {
                            KnobObject2 tempKnobObj = (sender as KnobObject2);
                            // A None last direction is replaced by the current direction, so the
                            // first turn after that always passes the direction test below.
                            if (tempKnobObj.LastMouseDirection == DrawingTool.KnobDirection.None)//如果前面刚刚经过了Knob忙乱地的闪烁状态
                            {
                                tempKnobObj.LastMouseDirection = tempKnobObj.Direction;//记录上一次经过的方向
                            }
                            if (tempKnobObj.Direction == DrawingTool.KnobDirection.None ||
                               tempKnobObj.Direction == tempKnobObj.LastMouseDirection)//当前转档处于停止状态或者当前转档方向和前一次的转档方向一致时，才会作答题目的判断。
                            {
                                // The target is the slice's Degree passed through the knob's
                                // quantify method, taken as an absolute value, and widened by the
                                // knob's Threshold on both sides; the knob's Degree1 must fall
                                // inside that window. For example, a quantified -90 becomes 90,
                                // and with Threshold 5 the window is 85 to 95, so a Degree1 of 88
                                // passes and 96 fails. All values go through ToString and
                                // decimal.Parse, which use the current culture.
                                decimal currentDegreeValue = Math.Abs(decimal.Parse(tempKnobObj.QuantifyDegreeAsString(_Degree).ToString()));
                                decimal suppDegree = decimal.Parse(tempKnobObj.Degree1.ToString());
                                decimal minDegree = currentDegreeValue - decimal.Parse(tempKnobObj.Threshold.ToString());
                                decimal maxDegree = currentDegreeValue + decimal.Parse(tempKnobObj.Threshold.ToString());

                                if (suppDegree >= minDegree && suppDegree <= maxDegree)//if the degree is correct
                                {
                                    // With one related item, the knob must be that exact item.
                                    // With several, each matching press removes one item from the
                                    // working copy.
                                    if (corelationItems.Count == 1)
                                    {
                                        // When the identifiers match, the correct step is logged.
                                        // ActionComplete fires here only in "NoMsg" mode; in other
                                        // modes this method does nothing further.
                                        if (corelationItemsDuplication[0].Identifier == tempKnobObj.Identifier)//判断这道按顺序的键盘的所有按键是否都已经被按到
                                        {
                                            //超过3次答题亮起窗口
                                            OperationActionLog.StepEvent(StepInfoOfThisSlice);

                                            if (_CorrectMode == "NoMsg")
                                            {
                                                //不启用回应窗口
                                                ActionComplete(keyPressed, EventArgs.Empty);
                                            }
                                        }
                                        else
                                        {
                                            //超过3次答题亮起窗口
                                            StepInfoOfThisSlice.answer = "N";
                                            // This is the wrong-answer handling repeated in each
                                            // failure branch below: log "N", show the error
                                            // window, and count the error. Every third error
                                            // resets the count and calls ShowColor with true for
                                            // the target knob, while earlier errors pass false.
                                            // For example, counts 1 and 2 give false, and the
                                            // third gives true and restarts the count at 0.
                                            OperationActionLog.StepEvent(StepInfoOfThisSlice);
                                            ShowErrorMessageWindow();
                                            _errorTimeCount += 1;
                                            if (_errorTimeCount >= 3)
                                            {
                                                //错误次数超过最大数
                                                _errorTimeCount = 0;
                                                ShowColor(corelationItemsDuplication[0].Identifier, true);
                                            }
                                            else
                                            {
                                                ShowColor(corelationItemsDuplication[0].Identifier, false);
                                            } 
                                        }
                                    }
                                    else
                                    {
                                        for (int i = 0; i < corelationItemsDuplication.Count; i++)
                                        {
                                            // This cast relies on the knob being usable as a
                                            // LightableKeyboardButtonObject. Removing the matched
                                            // item marks it answered and triggers the tick and
                                            // correct-message feedback.
                                            if (corelationItemsDuplication[i].Identifier == ((LightableKeyboardButtonObject)keyPressed).Identifier)//这个按键对了
                                            {
                                                corelationItemsDuplication.RemoveAt(i);
                                                ShowHook(keyPressed);
                                                ShowCorrectMessageWindow((keyPressed as WhiteboardObjectBase));
                                            }
                                        }

                                        // The step is logged once per press after the scan,
                                        // whether or not an item matched. AfterCorrect receives
                                        // null if the knob is not a LightableKeyboardButtonObject.
                                        OperationActionLog.StepEvent(StepInfoOfThisSlice);
                                        AfterCorrect(keyPressed as LightableKeyboardButtonObject);
                                    }
                                }
                                else
                                {
                                    //超过3次答题亮起窗口
                                    StepInfoOfThisSlice.answer = "N";
                                    // An angle outside the threshold window gets the same error
                                    // handling as a wrong knob.
                                    OperationActionLog.StepEvent(StepInfoOfThisSlice);
                                    ShowErrorMessageWindow();
                                    _errorTimeCount += 1;
                                    if (_errorTimeCount >= 3)
                                    {
                                        //错误次数超过最大数
                                        _errorTimeCount = 0;
                                        ShowColor(corelationItemsDuplication[0].Identifier, true);
                                    }
                                    else
                                    {
                                        ShowColor(corelationItemsDuplication[0].Identifier, false);
                                    } 
                                }
                            }
                            else//转档的方向没有处于停止状态，并且和上次的转档方向不同
                            {
                                //超过3次答题亮起窗口
                                StepInfoOfThisSlice.answer = "N";
                                // A moving knob whose direction differs from its last direction
                                // counts as an error without the angle being examined.
                                OperationActionLog.StepEvent(StepInfoOfThisSlice);
                                ShowErrorMessageWindow();
                                _errorTimeCount += 1;
                                if (_errorTimeCount >= 3)
                                {
                                    //错误次数超过最大数
                                    _errorTimeCount = 0;
                                    ShowColor(corelationItemsDuplication[0].Identifier, true);
                                }
                                else
                                {
                                    ShowColor(corelationItemsDuplication[0].Identifier, false);
                                } 
                            }
                        }
                    }
                    else
                    {
                        //超过3次答题亮起窗口
                        StepInfoOfThisSlice.answer = "N";
                        // A null sender gets the same error counting. At the third error, the hint
                        // targets the related item if there is exactly one, otherwise every knob
                        // through a null id. Earlier errors also pass null, which addresses every
                        // knob.
                        OperationActionLog.StepEvent(StepInfoOfThisSlice);
                        ShowErrorMessageWindow();
                        _errorTimeCount += 1;
                        if (_errorTimeCount >= 3)
                        {
                            //错误次数超过最大数
                            if (corelationItems.Count == 1)
                            {
                                ShowColor(corelationItemsDuplication[0].Identifier, true);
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

        /// <summary>
        /// Show system pressed feedback
        /// </summary>
        /// <param name="objectBase"></param>
        private void ShowHook(UIElement objectBase)
        {
            //find System pressed feedback from objectBase
            foreach (UIElement item in _Target.Children)
            {
                if (item is LightableKeyboardSection)
                {
                    foreach (UIElement ele in (item as Canvas).Children)
                    {
                        if (ele is TickImageObject)
                        {
                            if ((ele as TickImageObject).Identifier == (objectBase as LightableKeyboardSection).Identifier)
                            {
                            }
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// The first related item's knob gets the target angle when canShowAngle holds, and every
        /// other knob gets false and 0. Knobs that are not direct children of a
        /// LightableKeyboardSection are not touched.
        /// </summary>
        public void ShowHints(bool canShowAngle)
        {
            #region 操作模式下，如果不是播放状态，则不需要显示旋钮的当前角度

            // Only the combination of Operating launch mode, Practice mode and a non-playing state
            // forces the flag off. In any other combination, the caller's value is kept.
            if (Config.SelectedLaunchMode == LaunchMode.Operating &&
                    PlayFunction.OpMode == OperationMode.Practice &&
                        PlayFunction.playState != PlayState.Playing)
            {
                canShowAngle = false;
            }

            #endregion

            //here we must simulate the KnobObject to rotate to certain angle
            foreach (UIElement item in _Target.Children)
            {
                if (item is LightableKeyboardSection)
                {
                    foreach (UIElement ele in (item as Canvas).Children)
                    {
                        if (ele is KnobObject2)//here we must use KnobObject2
                        {
                            KnobObject2 knobobj = (ele as KnobObject2);

                            // corelationItems must hold at least one item once any knob is found,
                            // or this index throws.
                            if (knobobj.Identifier == corelationItems[0].Identifier)
                            {
                                knobobj.ShowColor(canShowAngle, _Degree);
                            }
                            else
                            {
                                knobobj.ShowColor(false, 0);
                            }

                            // This raises each knob above its siblings inside the section so the
                            // hint stays visible.
                            Canvas.SetZIndex(ele, 10);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The flags are cleared only in the practice-without-playback case, but the ShowColor call
        /// below runs every time, using the text-hint flag as the colour switch.
        /// </summary>
        public override void ShowHints()
        {
            #region 操作模式下，如果不是播放状态，则鼠标指针不显示可能的愿意或者目标指向对象。

            if (Config.SelectedLaunchMode == LaunchMode.Operating
                    && PlayFunction.OpMode == OperationMode.Practice
                        && PlayFunction.playState != PlayState.Playing)
            {
                _canShowHandImage = false;
                _canShowRectangle = false;
                _canShowTextBox = false;
                _canShowConnector = false;
                _cankeyInText = false;
                _canShowTextHint = false;
                _canShowAnswerHook = false;
            }
            // For example, with _answerID "K1" and _canShowTextHint true, knob K1 is given the
            // target angle and the other knobs are given 0, all with colour on.
            ShowColor(_answerID, _canShowTextHint);

            #endregion

        }

        /// <summary>
        /// This overload uses the stored _answerID and _canShowColor. An empty id gives every knob
        /// the target angle; otherwise only the matching knob gets it, and the others get 0.
        /// </summary>
        public override void ShowColor()
        {
            //here we must simulate the KnobObject to rotate to certain angle
            foreach (UIElement item in _Target.Children)
            {
                if (item is LightableKeyboardSection)
                {
                    foreach (UIElement ele in (item as Canvas).Children)
                    {
                        if (ele is KnobObject2)//here we must use KnobObject2
                        {
                            if (string.IsNullOrEmpty(_answerID))
                            {
                                (ele as KnobObject2).ShowColor(_canShowColor, _Degree);
                            }
                            else
                            {
                                if (_answerID == (ele as KnobObject2).Identifier)
                                {
                                    (ele as KnobObject2).ShowColor(_canShowColor, _Degree);
                                }
                                else
                                {
                                    (ele as KnobObject2).ShowColor(_canShowColor, 0);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This overload does the same walk, driven by its parameters. ActionCondition passes null
        /// to address every knob, or a related item's identifier to single one out.
        /// </summary>
        public override void ShowColor(string id, bool showColor)
        {
            //here we must simulate the KnobObject to rotate to certain angle
            foreach (UIElement item in _Target.Children)
            {
                if (item is LightableKeyboardSection)
                {
                    foreach (UIElement ele in (item as Canvas).Children)
                    {
                        if (ele is KnobObject2)//here we must use KnobObject2
                        {
                            if (string.IsNullOrEmpty(id))
                            {
                                (ele as KnobObject2).ShowColor(showColor, _Degree);
                            }
                            else
                            {
                                if (id == (ele as KnobObject2).Identifier)
                                {
                                    (ele as KnobObject2).ShowColor(showColor, _Degree);
                                }
                                else
                                {
                                    (ele as KnobObject2).ShowColor(showColor, 0);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
