/*
 * Procedure step driven by clickable JumpRectangleObject areas, where a click either answers the
 * step or opens linked content. ActionCondition opens attached files directly, then dispatches on
 * each rectangle's InteractiveType. DEFAULT checks the rectangle against the expected items and
 * either raises ActionComplete or counts an error. PATHFILENAME and GARRAVIACOURSEPATHNAME play an
 * MP3 in the shared MediaElement3 or open the file through the page script, and PATHURL opens a
 * web address. ShowHints shows or hides every JumpRectangleObject inside the image sections of the
 * target canvas.
 */
using System;
using System.IO;
using System.Xml.Linq;
using eBook.Interface;
using eBook.Model;
using eBook.Utility;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Browser;
using eBook.Resources;
using eBook.WhiteBoard;
namespace eBook.Model
{
    public class SwitchProcedureSlice : GeneralProcedureSlice, IProcedureSlice
    {
        /// <summary>
        /// Prepares the step report in the same way as the keyboard step; keyName is replaced on
        /// each click on a whiteboard object.
        /// </summary>
        public SwitchProcedureSlice(XElement el, string type)
            : base(el, type)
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
        protected override void CopyObjectsToList()
        {
                      
        }
        #region 操作事件处理
        protected override void ActionCondition(object sender, EventArgs e)
        {
            // Clicks are ignored while the play controller disallows user reaction, and that
            // includes opening attachments.
            if (!PlayFunction.PlayController.CanUserReaction) return;
            if (sender is AdditionalFileObject)
            {
                AdditionalFileObject attach = (AdditionalFileObject)sender;
                // Attached files open through the page's OpenFileCMD script function and never
                // count as an answer.
                HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName( attach.PathFileName));
                return;
            }
            else
            {
                // Unlike the keyboard step, clicks are also handled while not playing, except in
                // Practice mode.
                if (PlayFunction.playState != PlayState.Playing && PlayFunction.OpMode == OperationMode.Practice) return;
                bool temp = false;
                // Nothing else happens, not even opening links, unless ActionComplete has a
                // subscriber.
                if (ActionComplete != null)
                {
                    if (sender != null)                      
                    {
                        // The cast throws if a non-null sender is not a WhiteboardObjectBase.
                        WhiteboardObjectBase wb = (WhiteboardObjectBase)sender;
                        //报告日志:
                        this.StepInfoOfThisSlice.keyName = wb.Name;

                        // Only JumpRectangleObject clicks act; other objects just set keyName.
                        if (wb is JumpRectangleObject)
                        {
                            JumpRectangleObject graph = wb as JumpRectangleObject;
                            // InteractiveType is upper-cased, so matching ignores case. An unknown
                            // type does nothing, and a null type throws on ToUpper.
                            switch (graph.InteractiveType.ToUpper())
                            {
                                case "DEFAULT":
                                    // The rectangle counts as correct if its Identifier equals any
                                    // entry in corelationItemsDuplication. The list is not
                                    // changed, so the same rectangle stays correct on later
                                    // clicks.
                                    for (int i = 0; i < corelationItemsDuplication.Count; i++)
                                    {
                                        if (corelationItemsDuplication[i].Identifier == wb.Identifier)
                                        {
                                            temp = true;
                                            break;
                                        }
                                    }
                                    if (temp)
                                    {

                                        OperationActionLog.StepEvent(StepInfoOfThisSlice);
                                        ActionComplete(wb, EventArgs.Empty);

                                    }
                                    else
                                    {

                                        OperationActionLog.StepEvent(StepInfoOfThisSlice);
                                        ShowErrorMessageWindow();
                                        _errorTimeCount++;
                                        // The counter is reset only when it reaches 3. Every third
                                        // counted error calls ShowColor(null, true); the errors
                                        // before it call ShowColor(null, false).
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
                                    break;
                                case "PATHFILENAME":

                                   
                                    // The extension check ignores case. GetExtension returns an
                                    // empty string for names without an extension, and such names
                                    // go to OpenFileCMD.
                                    string extension = System.IO.Path.GetExtension(graph.PathFileName).ToUpper();                                           
                                    if (extension == ".MP3")                              
                                    {
                                        string str1 = Config.GetResourceURI(graph.PathFileName).ToString();
                                        MediaElement me = PlayFunction.CalvaVo.MediaElement3;
                                        // A resource URI string starting with '/' becomes a
                                        // relative Uri and anything else an absolute one;
                                        // Substring(0, 1) throws on an empty string.
                                        me.Source = (str1.Substring(0, 1) == "/" ? new Uri(str1, UriKind.Relative) : new Uri(str1, UriKind.Absolute));
                                       
                                        // Playback uses the one shared MediaElement3, so its
                                        // previous source is replaced.
                                        PlayFunction.CalvaVo.MediaElement3.Play();
                                    }
                                    else
                                        HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(graph.PathFileName));

                                    break;
                                case "GARRAVIACOURSEPATHNAME":
                                    // Same handling as PATHFILENAME, but for
                                    // GarraViaCoursePathFileName.
                                    string extension1 = System.IO.Path.GetExtension(graph.GarraViaCoursePathFileName).ToUpper();

                                    if (extension1 == ".MP3")
                                    {
                                        string str1 = Config.GetResourceURI(graph.GarraViaCoursePathFileName).ToString();
                                        MediaElement me = PlayFunction.CalvaVo.MediaElement3;
                                        me.Source = (str1.Substring(0, 1) == "/" ? new Uri(str1, UriKind.Relative) : new Uri(str1, UriKind.Absolute));

                                        PlayFunction.CalvaVo.MediaElement3.Play();
                                    }
                                    else
                                        HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(graph.GarraViaCoursePathFileName));

                                    break;
                                case "PATHURL":
                                    string _path = graph.PathUrl;
                                    int indexs = _path.ToUpper().IndexOf("HTTP://");
                                    int indexf = _path.ToUpper().IndexOf("FTP://");
                                    int indexm = _path.ToUpper().IndexOf("MAILTO:");
                                    int indexh = _path.ToUpper().IndexOf("HTTPS://");
                                    int indexfi = _path.ToUpper().IndexOf("FILE://");
                                    int indexbool = indexs & indexf & indexm & indexh & indexfi;
                                    if (indexbool != 0)
                                    {
                                        _path.Replace("http://", "");
                                        _path = "http://" + _path;
                                    }
                                    else
                                    {
                                        if (indexfi == 0)
                                        {
                                            MessageBox.Show(Localization.ErrOpenURL);
                                            return;
                                        }
                                    }

                                    // The Uri constructor throws UriFormatException if the text is
                                    // still not a valid absolute URI.
                                    Uri uri = new Uri(_path, UriKind.Absolute);
                                    // Opens the address through HtmlPage.Window.Navigate with the
                                    // menu bar, toolbar, status bar, scroll bars and resizing
                                    // enabled, at 200x200.
                                    HtmlPage.Window.Navigate(uri, "__blank", "menubar=1,resizable=1,scrollbars=1,status=1,toolbar=1,width=200,height=200");
                                    break;
                            }

                        }
                    }
                    else
                    {
                        // A null sender counts as a wrong answer; the counter and highlighting
                        // follow the same three-error rule as the DEFAULT case.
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
                else
                {

                }
            }


        }
        #endregion
        #region 重载

        public override void ShowHints()
        {
            // Under the same condition as the keyboard step (Operating, Practice, not playing) the
            // hint flags are forced off, so every rectangle below is hidden.
            if (Config.SelectedLaunchMode == LaunchMode.Operating&&  PlayFunction.OpMode == eBook.Utility.OperationMode.Practice && PlayFunction.playState != PlayState.Playing)
            {
                this._canShowHandImage = false;
                this._canShowRectangle = false;
                this._canShowTextBox = false;
                this._canShowConnector = false;
                this._canShowTextHint = false;
                this._canShowAnswerHook = false;
            }
            foreach (UIElement u1 in ((Canvas)this._Target).Children)
            {
                if (u1 is ImageSection)
                {
                    foreach (UIElement u2 in ((Canvas)u1).Children)
                    {
                        if (u2 is JumpRectangleObject)
                        {
                                // Rectangles follow only _canShowRectangle; the other hint flags
                                // are not used by this step.
                                if (this._canShowRectangle)
                                {
                                    ((JumpRectangleObject)u2).ShowColor(true);
                                }
                                else
                                {
                                    ((JumpRectangleObject)u2).ShowColor(false);
                                }

                        }
                    }
                }
            }
        }
        #endregion  
     
    }
}
