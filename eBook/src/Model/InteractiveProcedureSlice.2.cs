/*
 * Runs one practice step in which the learner types answers into interactive boxes on the board or
 * into an input dialog. The constructor reads the step's question and expected answer from its XML
 * element and fills the step record that is logged. ActionCondition checks each answer
 * case-insensitively, logs Y or N, locks a correct box and unhooks its keyboard handlers, and
 * after three wrong tries fills in the answer through ErrorMessageWindowClosed. That method and
 * SetTextBoxFocusMethod decide where focus goes next, while ShowHints and ShowColor set each box's
 * text, visibility and color from the slice's hint flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Printing;
using System.Xml.Linq;
using System.Windows.Controls.Primitives;
using System.ServiceModel;
using System.Xml.Serialization;

using System.Windows.Browser;
using eBook.Utility;

using eBook.CYServiceReference;
using eBook.Control;

namespace eBook.Model
{
    public class InteractiveProcedureSlice: GeneralProcedureSlice, IProcedureSlice
    {
        # region
        /// <summary>
        /// 抽出的問題指令
        /// </summary>
        private String _Question;
        /// <summary>
        /// 抽出的問題指令
        /// </summary>
        public String Question
        {
            get { return _Question; }
            set { _Question = value; }
        }

        /// <summary>
        /// 抽出的答案
        /// </summary>
        private String _Answer;
        /// <summary>
        /// 抽出的答案
        /// </summary>
        public String Answer
        {
            get { return _Answer; }
            set { _Answer = value; }
        }
        #endregion

        //用來儲存提醒消失後的目的地
        InteractiveTouchRectangleObject nowNoticeTarget=null;


        /// <summary>
        /// 初始化此Slice
        /// </summary>
        /// <param name="el"></param>
        /// <param name="type"></param>
        public InteractiveProcedureSlice(XElement el, String type)
            : base(el, type) 
        {
            #region 屬性設定
            //設定下一步移動位置判斷類別
            _procedureSliceType = this.GetType().ToString();

            // Both attributes must exist on the element: Attribute returns null for a missing one,
            // and reading Value then throws. Question is the dialog prompt; Answer is the fallback
            // for boxes without their own answer and the only answer checked for the input dialog.
            _Question = el.Attribute("Question").Value.ToString();
            _Answer = el.Attribute("Answer").Value.ToString();
            #endregion
            // Default step record before any attempt: answer "Y", empty input and "--" as key;
            // ActionCondition overwrites keyName, inputAns and answer before each log call.
            StepInfoOfThisSlice.stepName = Description.ExtractPlainTextFromRTBXAML();
            StepInfoOfThisSlice.keyName = "--";
            StepInfoOfThisSlice.answer = "Y";
            StepInfoOfThisSlice.inputAns = "";
            StepInfoOfThisSlice.hasCorelationItem = CorelationItems.Count > 0;

        }

        /// <summary>
        /// 複製物件至List
        /// </summary>
        protected override void CopyObjectsToList()
        {
            // Assign the _Source's objects to this instance.
            CopyObjectsToList(GetType(), typeof(InteractiveTouchRectangleObject));
        }

        /// <summary>
        /// 各圖件檢查完成後，所指向的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void ActionCondition(object sender, EventArgs e)

        {
            // Nothing reacts while the controller blocks user reaction. An attached file is opened
            // through the page's OpenFileCMD script function with its resolved path in any play
            // state; answers are checked only while playing.
            if (!PlayFunction.PlayController.CanUserReaction) return;

            if (sender is AdditionalFileObject)
            {
                //用系統預設方式開啟指定附加檔案
                AdditionalFileObject cOnlinePath = (AdditionalFileObject)sender;
                HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(cOnlinePath.PathFileName));
            }
            else
            {
                if (PlayFunction.playState == PlayState.Playing)
                {
                    // Cleared on each check so a notice target from an earlier box never carries
                    // over; it is set again only on the third wrong answer.
                    nowNoticeTarget = null;
                    if (sender is WhiteboardObjectBase)
                    {
                        WhiteboardObjectBase tempWOB = sender as WhiteboardObjectBase;

                        // Board objects are handled only when ActionComplete has a listener;
                        // keyName records which object was used, for the log.
                        if (ActionComplete != null)
                        {
                            StepInfoOfThisSlice.keyName = tempWOB.Name;
                            
                            #region 跳轉圖件
                            if (tempWOB is JumpRectangleObject)
                            {
                                // A jump area completes the step only in the "NoMsg" correct mode;
                                // in any other mode the click does nothing here.
                                if (_CorrectMode == "NoMsg")
                                {
                                    ActionComplete(tempWOB, EventArgs.Empty);
                                }
                            }
                            #endregion

                            #region 互動圖件
                            if (tempWOB is InteractiveTouchRectangleObject)
                            {
                                StepInfoOfThisSlice.inputAns = (tempWOB as InteractiveTouchRectangleObject).TxtBox.Text;

                                #region 互動圖件的答案

                                //互動圖件屬性未設定答案時，用節的答案
                                InteractiveTouchRectangleObject cbRight = tempWOB as InteractiveTouchRectangleObject;
                                // A box's own answer takes precedence over the slice answer; both
                                // sides are lowercased, so "ABC" matches "abc".
                                string cCheckAns = cbRight.Answer == null ? Answer : cbRight.Answer;

                                //去除大小寫
                                if (cbRight.TxtBox.Text.ToLower() == cCheckAns.ToLower())
                                {
                                    StepInfoOfThisSlice.answer = "Y";
                                    Utility.OperationActionLog.StepEvent(StepInfoOfThisSlice);

                                    //答對把游標移到最後
                                    int pos = cbRight.TxtBox.Text.Length - 1;
                                    // The caret goes to index Length - 1, e.g. "abc" gives 2, just
                                    // before the last character; empty text would give -1, which
                                    // is clamped to 0.
                                    if (pos < 0)
                                    {
                                        pos = 0;
                                    }
                                    cbRight.TxtBox.Select(pos, 0);                          
                                    cbRight.TxtBox.IsReadOnly = true;

                                    //答對則取消鍵盤事件
                                    cbRight.OnTextBoxLostFocusEvent -= ((PracticeMotherboard)_Target).OnTextBoxLostFocus;
                                    // With the board's lost-focus and Enter handlers removed, the
                                    // locked box no longer drives input; IsTyping is cleared below
                                    // so SetTextBoxFocusMethod will not hold focus on this box.
                                    cbRight.OnTextBoxKeyDownWithEnterEvent -= ((PracticeMotherboard)_Target).InteractiveTouchRectangleObject_KeyDownWithEnter;
                                    //使用外部鍵盤時，按enter用(讓系統輸入元件失焦，可以回到快捷鍵監聽)
                                    PlayFunction.CalvaVo.FocusItem.Focus();
                                    cbRight.IsTyping = false;
                                    // Only the first entry with this box's identifier is removed,
                                    // and the correct-answer message appears only when such an
                                    // entry was found.
                                    for (int i = 0; i < corelationItemsDuplication.Count; i++)
                                    {
                                        if (corelationItemsDuplication[i].Identifier == tempWOB.Identifier)
                                        {
                                            corelationItemsDuplication.RemoveAt(i);
                                            ShowCorrectMessageWindow(tempWOB);
                                            break;
                                        }
                                    }
                                }

                                else
                                {
                                    StepInfoOfThisSlice.answer = "N";
                                    Utility.OperationActionLog.StepEvent(StepInfoOfThisSlice);

                                    ShowErrorMessageWindow();
                                    (((InteractiveTouchRectangleObject)tempWOB).TxtBox as TextBox).Focus();
                                    // The wrong-answer count lives on the slice, not the box, and
                                    // is reset only on reaching 3, so a correct answer in between
                                    // does not clear it. Example: two wrong tries only show the
                                    // error window; the third also resets the count to 0 and calls
                                    // ErrorMessageWindowClosed directly, which writes the right
                                    // answer into this box.
                                    _errorTimeCount++;
                                    
                                    //答錯必須再跳提醒，才會呈現答案 - 3次輸入錯誤提醒
                                    if (_errorTimeCount >= 3)//達成條件
                                    {
                                        nowNoticeTarget = (InteractiveTouchRectangleObject)tempWOB;//記下目前要提醒的對象
                                        _errorTimeCount = 0; //歸零目前輸錯次數
                                        ErrorMessageWindowClosed(null, EventArgs.Empty);//直接呼叫關閉提醒的功能

                                    }
                                    //選取目前答案當輸入錯誤
                                    (tempWOB as InteractiveTouchRectangleObject).TxtBox.SelectAll();

                                }
                            #endregion
                            }
                            #endregion
                        }
                    }

                    #region 輸入方塊
                    // Dialog answers are compared only with the slice answer, lowercased on both
                    // sides; a correct one reports completion with the dialog as sender, a wrong
                    // one reopens the dialog with the same question, with no limit on tries.
                    if (sender is ChildWindowUserInput)
                    {
                        ChildWindowUserInput tempCIW = sender as ChildWindowUserInput;
                        StepInfoOfThisSlice.inputAns = tempCIW.GetAnswer();
                        if (tempCIW.GetAnswer().ToLower() == _Answer.ToLower())
                        {
                            StepInfoOfThisSlice.answer = "Y";
                            Utility.OperationActionLog.StepEvent(StepInfoOfThisSlice);

                            //答對，則輸入方塊
                            if (ActionComplete != null)
                            {
                                ActionComplete((ChildWindowUserInput)sender, EventArgs.Empty);
                            }
                        }
                        else
                        {
                            StepInfoOfThisSlice.answer = "N";
                            Utility.OperationActionLog.StepEvent(StepInfoOfThisSlice);

                            //答錯，重新出現識別視窗
                            ((DefaultMotherboard)_Target).ShowInputDialog(_Question); 
                        }
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// 錯誤提示視窗被關閉
        /// </summary>
        /// <param name="value"></param>
        protected override void ErrorMessageWindowClosed(object sender, EventArgs e)
        {
            // OnErrorGoto runs first. With InteractiveProcedureSliceEventTrigger set to "0" the
            // toolbar takes focus, and a following branch may then move focus to a text box.
            OnErrorGoto();
            
            if(Utility.Config.InteractiveProcedureSliceEventTrigger == "0")
            {
                CalvaVo.ToolBar.Focus();
            }
            //提示後，若還是答錯直接給答案且跳轉焦點
            if (nowNoticeTarget != null)
            {
                // Reached after the third wrong answer: the box gets its own answer or the slice
                // answer, is focused with all text selected, and the target is cleared so the next
                // close goes through SetTextBoxFocusMethod.
                nowNoticeTarget.TxtBox.Text = nowNoticeTarget.Answer == null ? Answer : nowNoticeTarget.Answer;
                nowNoticeTarget.TxtBox.Focus();
                nowNoticeTarget.TxtBox.SelectAll();
                nowNoticeTarget = null;
            }
            else
            {
                //本slice是練習模式，故執行有焦點轉移的動作
                SetTextBoxFocusMethod();
            }
        }

        /// <summary>
        /// 開始練習(有焦點轉移)
        /// </summary>
        public override void SetTextBoxFocusMethod()
        {
            //讀取關聯的互動圖件集
            IList<InteractiveTouchRectangleObject> objFocusList = new List<InteractiveTouchRectangleObject>();

            //設定所有目標的屬性與事件
            foreach (UIElement canI in ((PracticeMotherboard)_Target).Children)
            {
                // For each ImageSection on the board, every interactive box is re-subscribed to
                // the board's lost-focus and Enter handlers, removing an earlier subscription
                // first so repeated calls do not stack handlers.
                ImageSection canvasImg = canI as ImageSection;
                if (canvasImg != null)
                {
                    foreach (UIElement c in canvasImg.Children)
                    {
                        if (c is InteractiveTouchRectangleObject)
                        {
                            InteractiveTouchRectangleObject cbInput = c as InteractiveTouchRectangleObject;
                            if (cbInput != null)
                            {
                                if (cbInput.OnTextBoxLostFocusEvent != null) cbInput.OnTextBoxLostFocusEvent -= ((PracticeMotherboard)_Target).OnTextBoxLostFocus;
                                cbInput.OnTextBoxLostFocusEvent += ((PracticeMotherboard)_Target).OnTextBoxLostFocus;

                                if (cbInput.OnTextBoxKeyDownWithEnterEvent != null) cbInput.OnTextBoxKeyDownWithEnterEvent -= ((PracticeMotherboard)_Target).InteractiveTouchRectangleObject_KeyDownWithEnter;
                                cbInput.OnTextBoxKeyDownWithEnterEvent += ((PracticeMotherboard)_Target).InteractiveTouchRectangleObject_KeyDownWithEnter;

                                if (cbInput.TxtBox != null)
                                {
                                    // A box already marked IsTyping keeps focus, and the whole
                                    // method returns at once, skipping every later box and
                                    // section.
                                    if (cbInput.IsTyping)
                                    {
                                        //若已在正確輸入目標的情況下，保持焦點
                                        (cbInput.TxtBox as TextBox).Focus();
                                        return;
                                    }
                                    else
                                    {
                                        // The list spans all sections scanned so far, so boxes
                                        // from an earlier section also enable the second pass for
                                        // a later one.
                                        objFocusList.Add((InteractiveTouchRectangleObject)c);
                                    }
                                }
                            }
                        }
                    }

                    //有遠端修正反應
                    if (objFocusList.Count > 0)
                    {
                        foreach (UIElement c in canvasImg.Children)
                        {
                            if (c is InteractiveTouchRectangleObject)
                            {
                                InteractiveTouchRectangleObject cbInput = c as InteractiveTouchRectangleObject;
                                if (cbInput != null)
                                {
                                    if (cbInput.TxtBox != null)
                                    {
                                        //判斷是否為遠端修正的交集問題

                                        if (this.corelationItemsDuplication.Count > 0)
                                        {
                                            // The second pass focuses the box whose Identifier
                                            // equals the first entry of corelationItemsDuplication
                                            // and marks it IsTyping, so the next call keeps focus
                                            // there; with that list empty, no box is focused.
                                            if (cbInput.Identifier == this.corelationItemsDuplication[0].Identifier)//因corelationItemsDuplication若為遠端修正問題，該list只會存在一個物件， 故採Count=0即可
                                            {
                                                cbInput.IsTyping = true;
                                                (cbInput.TxtBox as TextBox).Focus();
                                                // Leaves only this section's loop; the outer loop
                                                // goes on to further sections.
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
        /// 顯示Hints(課程播放時鎖定呈現資訊)
        /// </summary>
        public override void ShowHints()
        {
            //非播放狀態、且非課程播放時，進行hints鎖定
            if (Config.SelectedLaunchMode == LaunchMode.Operating && PlayFunction.OpMode == OperationMode.Practice && PlayFunction.playState != PlayState.Playing)
            {
                // In operating launch mode during practice while not playing, every hint flag
                // except _cankeyInText and _canShowColor is turned off, so no answer text or frame
                // appears.
                _canShowHandImage = false;
                _canShowRectangle = false;
                _canShowTextBox = false;
                _canShowConnector = false;
                _canShowTextHint = false;
                _canShowAnswerHook = false;
            }

            foreach (UIElement cCanvas in ((Canvas)_Target).Children)
            {
                if (cCanvas is ImageSection)
                {
                    foreach (UIElement c in ((Canvas)cCanvas).Children)
                    {
                        if (c is InteractiveTouchRectangleObject)
                        {
                            InteractiveTouchRectangleObject interactiveTouchRectangle = c as InteractiveTouchRectangleObject;
                            if (interactiveTouchRectangle.TxtBox != null)
                            {
                                // With the text box shown, its text is the answer (box first, then
                                // slice) when text hints are on, else empty, and the frame is
                                // hidden; with it hidden, the text is cleared and the frame
                                // follows _canShowRectangle. Boxes without a text box are left
                                // alone.
                                if (_canShowTextBox)
                                {
                                    interactiveTouchRectangle.TxtBox.Visibility = Visibility.Visible;

                                    //入口是答案提示
                                    if (_canShowTextHint)
                                    {
                                        interactiveTouchRectangle.TxtBox.Text = interactiveTouchRectangle.Answer == null ? Answer : interactiveTouchRectangle.Answer;
                                        interactiveTouchRectangle.DynamicFontSize();
                                    }
                                    else
                                    {
                                        interactiveTouchRectangle.TxtBox.Text = "";
                                    }

                                    //是否為可編輯文字框
                                    if (_cankeyInText)
                                    {
                                        // Editable when key-in is allowed; otherwise read-only
                                        // unless the transparent-box setting is on, which keeps it
                                        // editable.
                                        interactiveTouchRectangle.TxtBox.IsReadOnly = false;
                                    }
                                    else
                                    {
                                        //Utility.Config.TransparentInteractiveTouchRectangle:1：可編輯透明文字框
                                        if (!Utility.Config.TransparentInteractiveTouchRectangle)
                                            interactiveTouchRectangle.TxtBox.IsReadOnly = true;
                                        else
                                            interactiveTouchRectangle.TxtBox.IsReadOnly = false;
                                    }

                                    if (interactiveTouchRectangle.objRectangle != null)
                                    {
                                        interactiveTouchRectangle.objRectangle.Visibility = Visibility.Collapsed;
                                    }
                                }
                                else
                                {
                                    interactiveTouchRectangle.TxtBox.Visibility = Visibility.Collapsed;
                                    interactiveTouchRectangle.TxtBox.Text = "";

                                    //進入為答案外框
                                    if (_canShowRectangle)
                                    {
                                        if (interactiveTouchRectangle.objRectangle != null)
                                        {
                                            interactiveTouchRectangle.objRectangle.Visibility = Visibility.Visible;
                                        }
                                    }
                                    else
                                    {
                                        if (interactiveTouchRectangle.objRectangle != null)
                                        {
                                            interactiveTouchRectangle.objRectangle.Visibility = Visibility.Collapsed;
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
        /// 顯示物件的顏色
        /// </summary>
        public override void ShowColor()
        {
            // Passes _canShowColor to every interactive box inside each ImageSection; other
            // children are skipped.
            foreach (UIElement cCanvas in ((Canvas)_Target).Children)
            {
                if (cCanvas is ImageSection)
                {
                    foreach (UIElement c in ((Canvas)cCanvas).Children)
                    {
                        if (c is InteractiveTouchRectangleObject)
                        {
                            ((InteractiveTouchRectangleObject)c).ShowColor(_canShowColor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 顯示輸入對話框
        /// </summary>
        public override void ShowInputDialog()
        {
            ((DefaultMotherboard)_Target).ShowInputDialog(_Question);
        }
    }
}
