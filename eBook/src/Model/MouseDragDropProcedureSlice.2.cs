/*
 * Runs a practice step in which the learner drags from a picture or touch rectangle and releases
 * on a touch rectangle, and the pair is checked against the ConnectorObject items in the practice
 * image sections. ActionCondition records the drag source, and OnMouseLeftButtonUpEvent records
 * the drop target and calls JudgeAction. JudgeAction either consumes the matching pending
 * correlation item and marks the connector, or counts a wrong attempt, logs it and reveals the
 * expected answer on the third. The drag endpoints, the pending lists corelationItemsDuplication
 * and objectsDuplication, the error counter and PassedConnector are shared across these calls. The
 * picture helpers turn dragging on or off for pictures at a connector's From end, and reset their
 * offsets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using eBook.AdditionalFileImport;
using eBook.Utility;

namespace eBook.Model {
    public class MouseDragDropProcedureSlice : GeneralProcedureSlice, IProcedureSlice {
        private string _ContinueScreenOption;

        public string ContinueScreenOption {
            get { return _ContinueScreenOption; }
            set { _ContinueScreenOption = value; }
        }

        public bool ShowCrossOnMouseDragging = true;
        public bool ShowLineOnMouseDragging = true;
        /// <summary>
        /// Drag source and drop target of the attempt in progress; JudgeAction clears both at the
        /// end of every judgement.
        /// </summary>
        private WhiteboardObjectBase _objFrom, _objTo;
        /// <summary>
        /// Identifiers of connectors answered correctly, used to mark them again after other calls
        /// recolour the board.
        /// </summary>
        private List<string> PassedConnector = new List<string>();

        /// <summary>
        /// The element must carry a ContinueScreenOption attribute, because .Value is read without
        /// a null check. The step record starts with key "--" and answer "Y"; a wrong attempt later
        /// rewrites the answer to "N" before logging.
        /// </summary>
        public MouseDragDropProcedureSlice(XElement el, string type) : base(el, type) {
            PassedConnector = new List<string>();
            _procedureSliceType = GetType().ToString();
            _ContinueScreenOption = el.Attribute("ContinueScreenOption").Value;
            StepInfoOfThisSlice.stepName = Description.ExtractPlainTextFromRTBXAML();
            StepInfoOfThisSlice.keyName = "--";
            StepInfoOfThisSlice.answer = "Y";
            StepInfoOfThisSlice.inputAns = "";
            // True only when at least one correlation item was loaded for this slice.
            StepInfoOfThisSlice.hasCorelationItem = CorelationItems.Count > 0;
        }

        /// <summary>
        /// Makes two passes over each PracticeImageSection: the first collects the From ends of
        /// connectors with the given identifier, and the second gives matching pictures a zero
        /// TranslateTransform, undoing any drag offset. IDs collected in earlier sections stay in
        /// the list, so pictures in a later section can match them too.
        /// </summary>
        public void ResotreConnectedMvPictureObjectPosition(string connectorObjectId) {
            var PictureOfConnectorID = new List<string>();

            foreach (UIElement UI in Motherboard.Children) {
                if (UI is PracticeImageSection) {
                    foreach (UIElement UIChild in ((Panel)UI).Children) {
                        var conObj = UIChild as ConnectorObject;
                        if (conObj != null) {
                            if (conObj.Identifier == connectorObjectId) {
                                PictureOfConnectorID.Add(conObj.From);
                            }
                        }
                    }
                    foreach (UIElement UIChild in ((Panel)UI).Children) {
                        var conObj = UIChild as PictureObject;
                        if (conObj != null) {
                            if (PictureOfConnectorID.Contains(conObj.Identifier)) {
                                TransformGroup tg = new TransformGroup();
                                TranslateTransform tt = new TranslateTransform { X = 0, Y = 0 };
                                tg.Children.Add(tt);
                                conObj.RenderTransform = tg;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same two-pass scan as MakePictureSlidable, but releases the drag behaviour of
        /// each picture that is the From end of any connector.
        /// </summary>
        public void MakePictureSlidDisable() {
            var PictureOfConnectorID = new List<string>();
            foreach (UIElement UI in Motherboard.Children) {
                if (UI is PracticeImageSection) {
                    foreach (UIElement UIChild in ((Panel)UI).Children) {
                        var conObj = UIChild as ConnectorObject;
                        if (conObj != null) {
                            PictureOfConnectorID.Add(conObj.From);
                        }
                    }
                    foreach (UIElement UIChild in ((Panel)UI).Children) {
                        var conObj = UIChild as PictureObject;
                        if (conObj != null) {
                            if (PictureOfConnectorID.Contains(conObj.Identifier)) {
                                conObj.ReleaseMouseDragBehavior();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Hooks drag behaviour on every picture that is the From end of any connector in the
        /// practice sections. Returns true when at least one picture was hooked, and false when
        /// none was, for instance when no section holds a connector.
        /// </summary>
        public bool MakePictureSlidable() {
            bool result = false;
            var PictureOfConnectorID = new List<string>();
            foreach(UIElement UI in Motherboard.Children) {
                if (UI is PracticeImageSection) {
                    foreach (UIElement UIChild in ((Panel)UI).Children) {
                        var conObj = UIChild as ConnectorObject;
                        if (conObj != null) {
                            PictureOfConnectorID.Add(conObj.From);
                        }
                    }
                    foreach (UIElement UIChild in ((Panel)UI).Children) {
                        var conObj = UIChild as PictureObject;
                        if (conObj != null) {
                            if (PictureOfConnectorID.Contains(conObj.Identifier)) {
                                result = true;
                                conObj.HookMouseDragBehavior();
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Nothing happens unless the controller allows user reaction. An AdditionalFileObject then
        /// opens its resource file through the page's OpenFileCMD script function, whatever the
        /// play state; every other sender needs play to be Playing.
        /// </summary>
        protected override void ActionCondition(object sender, EventArgs e) {
            if (!PlayFunction.PlayController.CanUserReaction) return;
            if (sender != null) {
                if (sender is AdditionalFileObject) {
                    var obj = (AdditionalFileObject)sender;
                    HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(obj.PathFileName));
                    return;
                }
            }
            if (PlayFunction.playState != PlayState.Playing) return;

            Debug.WriteLine("ActionCondition");
            Debug.WriteLine(corelationItemsDuplication.Count + " <> ");

            // In practice mode the key name is reset, and the sender becomes the drag source when
            // it is a picture or either kind of touch rectangle; any other sender leaves the
            // previous source in place.
            if (PlayFunction.OpMode == OperationMode.Practice) {
                StepInfoOfThisSlice.keyName = "--";
                if (sender != null) {
                    if (sender is InteractiveTouchRectangleObject) _objFrom = (InteractiveTouchRectangleObject)sender;
                    if (sender is TouchRectangleObject) _objFrom = (TouchRectangleObject)sender;
                    if (sender is PictureObject) _objFrom = (PictureObject)sender;
                }
            }
        }

        /// <summary>
        /// Only touch rectangles become drop targets; a release over anything else keeps the
        /// earlier _objTo, which is null after any judgement, so JudgeAction then counts a wrong
        /// attempt.
        /// </summary>
        protected override void OnMouseLeftButtonUpEvent(object sender, EventArgs e) {
            if (PlayFunction.OpMode == OperationMode.Practice) {
                if (sender != null) {
                    if (sender is InteractiveTouchRectangleObject) _objTo = (InteractiveTouchRectangleObject)sender;
                    if (sender is TouchRectangleObject) _objTo = (TouchRectangleObject)sender;
                }
                if (PlayFunction.playState == PlayState.Playing && PlayFunction.OpMode == OperationMode.Practice) {
                    if ((_objFrom != null) && (_objFrom is PictureObject)) {

                    }
                    // Judgement runs on every release in practice while playing, whether or not a
                    // drag source was recorded.
                    JudgeAction();
                }

            }
        }

        /// <summary>
        /// Decides whether the last drag joined the two ends of a connector, and updates the
        /// pending lists, the error count, the colours and the log accordingly. Both endpoints are
        /// cleared at the end, whatever the outcome.
        /// </summary>
        private void JudgeAction() {
            ConnectorObject CorrectObj = null;
            ConnectorObject connectorObject = null;
            var Has1TO1 = false;

            #region 尋找對的Connector

            // After Sort(), element 0 of objectsDuplication is taken as the next expected
            // connector; the connector sharing its RectangleOrderIndex becomes CorrectObj and
            // supplies the step's key name. objectsDuplication must hold an entry here, because
            // index 0 is read for every connector.
            foreach (UIElement UI in _Target.Children) {
                if (UI is PracticeImageSection) {
                    foreach (UIElement WBO in ((Canvas)UI).Children) {
                        if (WBO is ConnectorObject) {
                            objectsDuplication.Sort();
                            if (objectsDuplication[0].RectangleOrderIndex == ((ConnectorObject)WBO).RectangleOrderIndex) {
                                StepInfoOfThisSlice.keyName = ((ConnectorObject)WBO).Name;
                                CorrectObj = (WBO as ConnectorObject);
                                break;
                            }
                        }
                    }
                }
            }

            #endregion

            #region 判斷路線對不對

            // With either endpoint missing, no connector is tested, Has1TO1 stays false and the
            // attempt counts as wrong.
            if ((_objFrom == null) || (_objTo == null)) {
            }
            else {
                foreach (UIElement UI in _Target.Children) {
                    if (UI is PracticeImageSection) {
                        foreach (UIElement WBO in ((Canvas)UI).Children) {
                            if (WBO is ConnectorObject) {
                                connectorObject = (ConnectorObject)WBO;
                                var interDirec = connectorObject.Interactivedirec;
                                var hasConnectError = false;

                                #region Box判斷

                                // A Unidirectional connector matches only a drag from its From end
                                // to its To end, while a Bilateral one matches when each endpoint
                                // is either end. Example: for a connector From A To B, dragging B
                                // onto A matches only if it is Bilateral.
                                if (interDirec == "Unidirectional") {
                                    if (_objFrom.Identifier == connectorObject.From && _objTo.Identifier == connectorObject.To) {
                                        hasConnectError = true;
                                    }
                                }
                                else if (interDirec == "Bilateral") {
                                    if ((_objFrom.Identifier == connectorObject.From || _objFrom.Identifier == connectorObject.To) &&
                                        (_objTo.Identifier == connectorObject.From || _objTo.Identifier == connectorObject.To)) {
                                        hasConnectError = true;
                                    }
                                }

                                #endregion

                                if (hasConnectError) {
                                    // With a sequence, a matching connector counts only if it is
                                    // the expected one, which is then removed from
                                    // objectsDuplication; an out-of-order match is skipped and the
                                    // scan goes on. Without a sequence, the first match counts.
                                    // The break stops that section's scan with connectorObject on
                                    // the matched connector.
                                    if (hasSequency) {
                                        if (objectsDuplication[0].RectangleOrderIndex == connectorObject.RectangleOrderIndex) {
                                            Has1TO1 = true;
                                            objectsDuplication.RemoveAt(0);
                                            break;
                                        }
                                    }
                                    else {
                                        Has1TO1 = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            #endregion

            if (Has1TO1) {
                if (connectorObject != null) {
                    // Removes the correlation item whose Identifier equals the matched
                    // connector's. It then clears colouring on the connector and both its ends,
                    // hides its sequence number, marks it orange, records it as passed and shows
                    // the correct-answer window.
                    for (var i = 0; i < corelationItemsDuplication.Count; i++) {
                        if (corelationItemsDuplication[i].Identifier == connectorObject.Identifier) {
                            corelationItemsDuplication.RemoveAt(i);

                            ShowColor(connectorObject.Identifier, false);
                            ShowColor(connectorObject.From, false);
                            ShowColor(connectorObject.To, false);
                            connectorObject.ShowSequency(false);
                            ShowHook(connectorObject); //顯示勾勾
                            PassedConnector.Add(connectorObject.Identifier);
                            ShowCorrectMessageWindow(connectorObject);
                            break;
                        }
                    }

                    // When the last pending correlation item is consumed, CopyObjectsToList is
                    // called and the endpoints are cleared.
                    if (corelationItemsDuplication.Count == 0) {
                        CopyObjectsToList();
                        _objFrom = null;
                        _objTo = null;
                    }
                }
                else {
                    _errorTimeCount++;
                    if (_errorTimeCount >= 3) {
                        StepInfoOfThisSlice.answer = "N";
                        OperationActionLog.StepEvent(StepInfoOfThisSlice);
                        if (_objFrom != null) {
                            if (_objFrom is PictureObject) ((PictureObject)_objFrom).ResotrePictureObjectPosition();
                        }

                        ShowErrorMessageWindow();
                        ShowColor(null, true);
                        _errorTimeCount = 0;
                    }
                    else {
                        ShowColor(null, false);
                    }
                }
            }
            else {
                // Every wrong attempt logs the step with answer "N" and, when the drag started on
                // a picture, returns that picture to its position.
                _errorTimeCount++;
                StepInfoOfThisSlice.answer = "N";
                OperationActionLog.StepEvent(StepInfoOfThisSlice);
                if (_objFrom != null) {
                    if (_objFrom is PictureObject) ((PictureObject)_objFrom).ResotrePictureObjectPosition();
                }
                // On the third wrong attempt the answer is revealed and the counter restarts. With
                // a sequence, only the expected connector, its ends and its sequence number are
                // highlighted; without one, ShowColor() colours every pending connector and its
                // ends, with _canShowColor raised just for that call. Example: errors 1 and 2 show
                // the error window, and error 3 reveals the answer and resets the count to 0.
                if (_errorTimeCount >= 3) {
                    if (hasSequency) {
                        if (CorrectObj != null) {
                            ShowColor(CorrectObj.Identifier, true);
                            ShowColor(CorrectObj.From, true);
                            ShowColor(CorrectObj.To, true);
                            CorrectObj.ShowSequency(true);
                        }

                    }
                    else {
                        _canShowColor = true;
                        ShowColor();
                        _canShowColor = false;
                    }

                    // Marks every passed connector again after the colour changes above.
                    ShowHookforAllPassedConnector();

                    _errorTimeCount = 0;
                }
                else {
                    // Below three errors, all colouring is cleared, passed connectors are marked
                    // again, the expected connector's sequence number is hidden and the error
                    // window is shown.
                    ShowColor(null, false);
                    ShowHookforAllPassedConnector();
                    if (CorrectObj != null) CorrectObj.ShowSequency(false);
                    ShowErrorMessageWindow();
                }

            }
            _objFrom = null;
            _objTo = null;
        }

        /// <summary>
        /// Returns true as soon as the object is the From or To end of a connector whose
        /// correlation item is still pending; answered connectors no longer count, and an
        /// identifier with no connector is skipped.
        /// </summary>
        public bool IsRelatedWithConnector(string ObjectID) {
            var result = false;
            foreach (CorelationItemStructure CorelationItem in corelationItemsDuplication) {
                var ConnectorObj = GetConnetcorObject(CorelationItem.Identifier);
                if (ConnectorObj != null) {
                    if ((ConnectorObj.From == ObjectID) || (ConnectorObj.To == ObjectID)) {
                        result = true;
                        return result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Counts connectors whose target side is _objTo: the To end for Unidirectional, either end
        /// for Bilateral. _objTo must be set, since its Identifier is read for every connector.
        /// </summary>
        private int CheckMultiToOne() {
            var Num1TO1 = 0;
            foreach (UIElement UI in _Target.Children) {
                if (UI is PracticeImageSection) {
                    foreach (UIElement WBO in ((Canvas)UI).Children) {
                        if (WBO is ConnectorObject) {
                            ConnectorObject connectorObject = (ConnectorObject)WBO;
                            var interDirec = connectorObject.Interactivedirec;
                            var hasConnectError = false;

                            #region Box判斷

                            if (interDirec == "Unidirectional") {
                                if (_objTo.Identifier == connectorObject.To) {
                                    hasConnectError = true;
                                }
                            }
                            else if (interDirec == "Bilateral") {
                                if (_objTo.Identifier == connectorObject.From || _objTo.Identifier == connectorObject.To) {
                                    hasConnectError = true;
                                }
                            }

                            #endregion

                            if (hasConnectError) {
                                Num1TO1++;
                            }
                        }
                    }
                }
            }
            return Num1TO1;
        }

        /// <summary>
        /// Scans ImageSection children and gives each connector listed in PassedConnector the
        /// answered marking through ShowHook.
        /// </summary>
        private void ShowHookforAllPassedConnector() {
            foreach (UIElement UI in _Target.Children) {
                if (UI is ImageSection) {
                    foreach (UIElement WBO in ((Canvas)UI).Children) {
                        if (WBO is ConnectorObject) {
                            ConnectorObject connectorObject = WBO as ConnectorObject;
                            if (PassedConnector.Contains(connectorObject.Identifier)) ShowHook(connectorObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Connectors are marked by orange colouring; any other object shows a tick.
        /// </summary>
        private void ShowHook(WhiteboardObjectBase objectBase) {
            var ConnectorObj = objectBase as ConnectorObject;
            if (ConnectorObj != null) {
                ConnectorObj.ShowColor(true, Colors.Orange);
            }
            else objectBase.ShowTick(true);
        }

        /// <summary>
        /// In Operating launch mode, in practice, with play not running, every hint flag is
        /// switched off before the loop. The loop then applies the flags: rectangles and connectors
        /// are coloured and shown at Z-index 10 when their flag is on, and collapsed otherwise.
        /// Interactive rectangles also show or hide their tick from _canShowAnswerHook.
        /// </summary>
        public override void ShowHints() {
            if ((Config.SelectedLaunchMode == LaunchMode.Operating) && (PlayFunction.OpMode == OperationMode.Practice) && (PlayFunction.playState != PlayState.Playing)) {
                _canShowHandImage = false;
                _canShowRectangle = false;
                _canShowTextBox = false;
                _canShowConnector = false;
                _canShowTextHint = false;
                _canShowAnswerHook = false;
            }

            foreach (UIElement UI in _Target.Children) {
                if (UI is ImageSection) {
                    foreach (UIElement WBO in ((Canvas)UI).Children) {
                        if (WBO is InteractiveTouchRectangleObject) {
                            ((InteractiveTouchRectangleObject)WBO).ShowColor(_canShowRectangle);
                            ((InteractiveTouchRectangleObject)WBO).ShowTick(_canShowAnswerHook);
                            if (_canShowRectangle) {
                                ((InteractiveTouchRectangleObject)WBO).objRectangle.Visibility = Visibility.Visible;
                                Canvas.SetZIndex(((InteractiveTouchRectangleObject)WBO).objRectangle, 10);
                            }
                            else {
                                ((InteractiveTouchRectangleObject)WBO).objRectangle.Visibility = Visibility.Collapsed;
                            }
                        }
                        if (WBO is TouchRectangleObject) {
                            if (_canShowRectangle) {
                                ((TouchRectangleObject)WBO).ShowColor(true);
                                ((TouchRectangleObject)WBO).objRectangle.Visibility = Visibility.Visible;
                                Canvas.SetZIndex(((TouchRectangleObject)WBO).objRectangle, 10);
                            }
                            else {
                                ((TouchRectangleObject)WBO).ShowColor(false);
                                ((TouchRectangleObject)WBO).objRectangle.Visibility = Visibility.Collapsed;
                            }
                        }
                        if (WBO is ConnectorObject) {
                            if (_canShowConnector) {
                                ((ConnectorObject)WBO).ShowColor(true);
                                ((ConnectorObject)WBO).ObjArrow.Visibility = Visibility.Visible;
                                Canvas.SetZIndex(((ConnectorObject)WBO).ObjArrow, 10);
                            }
                            else {
                                ((ConnectorObject)WBO).ShowColor(false);
                                ((ConnectorObject)WBO).ObjArrow.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Colours only what is still pending: the identifiers of each pending connector and of its
        /// From and To ends are gathered first, then each matching connector or rectangle gets
        /// ShowColor(_canShowColor). When _answerID is set, only the object with that identifier is
        /// considered. Callers set _canShowColor first, as JudgeAction does.
        /// </summary>
        public override void ShowColor() {
            var CorrectObjIDs = new List<string>();
            foreach (CorelationItemStructure CorelationItem in corelationItemsDuplication) {
                var ConnectorObj = GetConnetcorObject(CorelationItem.Identifier);
                if (ConnectorObj != null) {
                    CorrectObjIDs.Add(ConnectorObj.Identifier);
                    CorrectObjIDs.Add(ConnectorObj.From);
                    CorrectObjIDs.Add(ConnectorObj.To);
                }
            }
            foreach (UIElement UI in _Target.Children) {
                if (UI is ImageSection) {
                    foreach (UIElement WBO in ((Canvas)UI).Children) {
                        UIElement fWBO = null;
                        if (_answerID != null) {
                            if (WBO as WhiteboardObjectBase != null)
                                if ((WBO as WhiteboardObjectBase).Identifier == _answerID)
                                    fWBO = WBO;
                        }
                        else
                            fWBO = WBO;

                        if (fWBO != null) {
                            if (fWBO as WhiteboardObjectBase != null) {
                                if (CorrectObjIDs.Contains((fWBO as WhiteboardObjectBase).Identifier)) {
                                    if (fWBO is ConnectorObject) {
                                        ((ConnectorObject)fWBO).ShowColor(_canShowColor);
                                    }
                                    if (fWBO is InteractiveTouchRectangleObject) {
                                        ((InteractiveTouchRectangleObject)fWBO).ShowColor(_canShowColor);
                                    }
                                    if (fWBO is TouchRectangleObject) {
                                        ((TouchRectangleObject)fWBO).ShowColor(_canShowColor);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null or empty id applies showColor to every rectangle and connector in the image
        /// sections; otherwise only objects whose Identifier equals id change, which may be none.
        /// </summary>
        public override void ShowColor(string id, bool showColor) {
            foreach (UIElement UI in _Target.Children) {
                if (UI is ImageSection) {
                    foreach (UIElement WBO in ((Canvas)UI).Children) {
                        if (WBO is InteractiveTouchRectangleObject) {
                            if (string.IsNullOrEmpty(id)) {
                                ((InteractiveTouchRectangleObject)WBO).ShowColor(showColor);
                            }
                            else {
                                if (id == ((InteractiveTouchRectangleObject)WBO).Identifier) ((InteractiveTouchRectangleObject)WBO).ShowColor(showColor);
                            }
                        }
                        if (WBO is TouchRectangleObject) {
                            if (string.IsNullOrEmpty(id)) {
                                ((TouchRectangleObject)WBO).ShowColor(showColor);
                            }
                            else {
                                if (id == ((TouchRectangleObject)WBO).Identifier) ((TouchRectangleObject)WBO).ShowColor(showColor);
                            }
                        }
                        if (WBO is ConnectorObject) {
                            if (string.IsNullOrEmpty(id)) {
                                ((ConnectorObject)WBO).ShowColor(showColor);
                            }
                            else {
                                if (id == ((ConnectorObject)WBO).Identifier) ((ConnectorObject)WBO).ShowColor(showColor);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes this slice's runtime type and ConnectorObject to the two-argument overload.
        /// </summary>
        protected override void CopyObjectsToList() {
            CopyObjectsToList(GetType(), typeof(ConnectorObject));
        }

        /// <summary>
        /// Returns a ConnectorObject with the given identifier from the image sections, or null
        /// when none has it.
        /// </summary>
        private ConnectorObject GetConnetcorObject(string connectorID) {
            ConnectorObject connector = null;
            foreach (UIElement UI in _Target.Children) {
                if (UI is ImageSection) {
                    foreach (UIElement UIChild in ((Canvas)UI).Children) {
                        if (UIChild as WhiteboardObjectBase != null) {
                            WhiteboardObjectBase fWBO = UIChild as WhiteboardObjectBase;
                            if (fWBO is ConnectorObject && fWBO.Identifier == connectorID) {
                                connector = fWBO as ConnectorObject;
                                break;
                            }
                        }
                    }
                }
            }
            return connector != null ? connector : null;
        }
    }
}
