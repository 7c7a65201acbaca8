/*
 * Handles numbered sync commands that arrive as a type code plus a byte payload, and applies each
 * one to the book view: page moves, zoom and scroll, notes, animations, connection state and exam
 * start or stop. The same command path serves both remote peers and local calls; ChangeScaleRation
 * applies a scale by handing ExecuteSingleCommand code 1013 before broadcasting it. A pending
 * target slice is kept in onCliceIndexChangedGoto, which OnSliceIndexChanged reads and clears. The
 * exam members start recording through the recorder singleton, then end the page by adding
 * "NoRecord" rows for untouched interactive objects and, when classroom XML is enabled, uploading
 * the record to a SOAP exam service. Exit members save state in a fixed order before calling
 * script functions on the host page.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using System.Windows.Controls.Primitives;
using System.Xml.Linq;
using SilverlightLearningRecord;
using System.IO.IsolatedStorage;
using System.Windows.Threading;
using System.ServiceModel;
using System.Text;
using System.Windows.Browser;
using ImageTools;
using ImageTools.IO;
using ImageTools.IO.Gif;
using System.Windows.Interactivity;
using System.Xml.Serialization;
using System.ServiceModel.Description;
using System.Net;
using System.Windows.Resources;

using System.Windows.Media.Effects;
using eBook.Model;
using eBook.Model.ObjectV2;

using GifImageLib;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using eBook.Buttons;
using eBook.Buttons.ClickFunction;
using eBook.Control;
using eBook.Utility;
using eBook.Utility.Book;

namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        #region private & internal method

        /// <summary>
        /// Payloads are mostly UTF-8 text whose layout depends on the code. Several codes share a
        /// handler; for example, 201/1012, 202/1100, 203/1013 and 204/1014 are pairs. Codes -10 and
        /// -1099 match no case, so they pass through the switch and are handled by the checks after
        /// it. Code -8 and any unknown code do nothing.
        /// </summary>
        public void ExecuteSingleCommand(int type, byte[] data)
        {
            // The cast gives null when the current project is not a DefaultProject. Only the note
            // cases use this local.
            DefaultProject currentProject = GetCurrentProject() as DefaultProject;
            switch (type)
            {
                case -8:
                    break;
                // The payload is an icon path. The tests run from the most specific name to the
                // least: "icon5" is a substring of both "icon5_1" and "icon5_2", so testing it
                // first would always reset the state to None.
                case -7: //対象のステートを送る要求
                    string temp1 = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                    if (temp1.Contains("icon5_1"))
                        PlayFunction.SocketConnectState = PlayFunction.SocketConnectStates.Sender;
                    else if (temp1.Contains("icon5_2"))
                        PlayFunction.SocketConnectState = PlayFunction.SocketConnectStates.Receiver;
                    else if (temp1.Contains("icon5"))
                        PlayFunction.SocketConnectState = PlayFunction.SocketConnectStates.None;

                    // This strips the directory and then the extension. For example,
                    // "img/icon5_1.png" becomes "icon5_1.png" and then "icon5_1". With ButtonGroup
                    // "ey" it becomes "eyicon5_1".
                    if (temp1.Contains("/"))
                    {
                        temp1 = temp1.Substring(temp1.LastIndexOf("/") + 1);
                    }
                    if (temp1.Contains("."))
                    {
                        temp1 = temp1.Substring(0, temp1.LastIndexOf("."));
                    }
                    if (Config.ButtonGroup == "ey")
                    {
                        temp1 = "ey" + temp1;
                    }
                    string fName1 = temp1;
                    // The same image name goes to the main Connect button and, when the right-side
                    // toolbar is on, to its second copy from GetButton2.
                    eBook.Buttons.ButtonBase tButton1 = ButtonController.Controller.GetButton("Connect");
                    if (tButton1 != null)
                    {
                        tButton1.setImageFileName(fName1);
                        tButton1.setImage();
                    }
                    if (Config.rightSideiPadToolBar)
                    {
                        tButton1 = ButtonController.Controller.GetButton2("Connect");
                        if (tButton1 != null)
                        {
                            tButton1.setImageFileName(fName1);
                            tButton1.setImage();
                        }
                    }
                    break;
                case 0:
                    string text = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                    break;

                case 112: //送信側へ接続
                    // The integer arrives in network byte order and is converted to host order
                    // before it is compared with the connectStatus values. A value matching none
                    // of them leaves the state unchanged.
                    int command = IPAddress.NetworkToHostOrder(Text.GetIntegerValue(data,0, data.Length));
                    if (command == (int)NileSocketListener.connectStatus.Master)
                        PlayFunction.SocketConnectState = PlayFunction.SocketConnectStates.Sender;
                    else if (command == (int)NileSocketListener.connectStatus.Receiver)
                        PlayFunction.SocketConnectState = PlayFunction.SocketConnectStates.Receiver;
                    else if (command == (int)NileSocketListener.connectStatus.None)
                        PlayFunction.SocketConnectState = PlayFunction.SocketConnectStates.None;

                    if (buttonImageControl != null)
                       buttonImageControl.ChangeImage();
                    // Whatever the status, the syncing indicator is hidden once a status reply
                    // arrives.
                    PlayFunction.CalvaVo.SyncingSign.Visibility = Visibility.Collapsed;
                    break;
                case 1010: //先に前のスライスに戻る命令を出す
                    // Any open video window is closed before the page move is applied.
                    PlayFunction.CalvaVo.RequestCloseVideoDisplayWindow();
                    
                    int prevpage_16 = -1;
                    // int.TryParse writes 0 when parsing fails, so only the literal text "-1"
                    // reaches the early return. Unparsable text continues with page 0.
                    int.TryParse(System.Text.Encoding.UTF8.GetString(data, 0, data.Length), out prevpage_16);
                    if (prevpage_16 == -1)
                        return;
                    // The target is stored before the click handler runs. If the slice then lands
                    // somewhere else, OnSliceIndexChanged can still jump to it.
                    onCliceIndexChangedGoto = prevpage_16;
                    PrevPage prevPageClick = new PrevPage();
                    prevPageClick.check(onCliceIndexChangedGoto);
                    
                    break;
                case 1011: //先に次のスライスに移行する制御命令を通知
                    PlayFunction.CalvaVo.RequestCloseVideoDisplayWindow();
                    
                    int nextpage_16 = -1;
                    int.TryParse(System.Text.Encoding.UTF8.GetString(data, 0, data.Length), out nextpage_16);
                    if (nextpage_16 == -1)
                        return;
                    onCliceIndexChangedGoto = nextpage_16;
                    NextPage nextPageClick = new NextPage();
                    nextPageClick.check(onCliceIndexChangedGoto);
                    
                    break;
                case 201:
                case 1012:
                    PlayFunction.CalvaVo.RequestCloseVideoDisplayWindow();
                    int gotopage_16 = -1;
                    // On failed parsing this goes to "gotopage" with "0".
                    int.TryParse(System.Text.Encoding.UTF8.GetString(data, 0, data.Length), out gotopage_16);
                    ConsoleCommand("gotopage", new string[] {gotopage_16.ToString() });

                    break;
                // The whole payload is handed over as the full note text. Code 1101 instead
                // inserts one slice note.
                case 202:
                case 1100:
                    string str1 = Text.ConvertToString(data);
                    currentProject.UpdateAllNote(str1);
                    break;
                case 1101:
                    string sliceNote = Text.ConvertToString(data);
                    currentProject.InsertSliceNote(sliceNote);
                    break;
                case 203:
                case 1013:
                    string scaleandscrollstr = Text.ConvertToString(data);

                    try
                    {
                        // With page sync on, the payload is "scale;sliceIndex". For example,
                        // "1.5;3" while on slice 2 first calls GoToPage(3) and then zooms to 1.5.
                        if (Config.syncVersion15withPage)
                        {
                            string sendstr = Text.ConvertToString(data);
                            string[] scaleandscrollstrs = sendstr.Split(';');
                            // The scale part is assigned before index [1] is read. A payload with
                            // no ';' throws inside this try, is logged, and the scale is still
                            // applied below.
                            scaleandscrollstr = scaleandscrollstrs[0];
                            string CurrentSliceCount = scaleandscrollstrs[1];
                            if (PlayFunction.CalvaVo.CurrentProjectSliceIndex.ToString() != CurrentSliceCount)
                            {
                                GoToPage(int.Parse(CurrentSliceCount));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Utilities.Log(ex.Message + ex.StackTrace);
                    }
                    float scaleandscrollstr_f = -1;
                    // Unlike plain TryParse, this forces -1 on failure, so an unparsable scale
                    // skips zooming entirely.
                    if (!float.TryParse(scaleandscrollstr,out scaleandscrollstr_f)) scaleandscrollstr_f = -1;
                    if (scaleandscrollstr_f != -1)
                    {
                        try
                        {
                            PlayFunction.ZoomAnimationController.SetZoomRangeDirectly(scaleandscrollstr_f);
                        }
                        catch (Exception ex)
                        {
                            Utilities.Log(ex.Message + ex.StackTrace);

                        }
                        // A target scale of 1, or a view already at 1×1, resets the page shift to
                        // the origin.
                        if (scaleandscrollstr_f == 1 || (PlayFunction.CalvaVo.EnvironmentSetting.ScaleX == 1 && PlayFunction.CalvaVo.EnvironmentSetting.ScaleY == 1))
                            MakeBookFlipShift(0, 0);
                    }
                    // Drag state is cleared after any scale change so that a drag already under
                    // way does not carry over.
                    PlayFunction.resetDragingValue();
                    break;
                // The payload is a scroll offset "{x,y}", with ";sliceIndex" appended when page
                // sync is on. The slice part is handled exactly as in the scale case.
                case 204:
                case 1014:
                    string scaleandscrollstr2 = Text.ConvertToString(data);

                    try
                    {
                        if (Config.syncVersion15withPage)
                        {
                            string sendstr = Text.ConvertToString(data);
                            string[] scaleandscrollstrs = sendstr.Split(';');
                            scaleandscrollstr2 = scaleandscrollstrs[0];
                            string CurrentSliceCount = scaleandscrollstrs[1];
                            if (PlayFunction.CalvaVo.CurrentProjectSliceIndex.ToString() != CurrentSliceCount)
                            {
                                GoToPage(int.Parse(CurrentSliceCount));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Utilities.Log(ex.Message + ex.StackTrace);
                    }
                    // Scrolling has no meaning at 1×1, so the offset is ignored unless the view is
                    // zoomed.
                    if (PlayFunction.CalvaVo.EnvironmentSetting.ScaleX == 1 && PlayFunction.CalvaVo.EnvironmentSetting.ScaleY == 1)
                        break;
                    String scaleandscrollstr2tmp = scaleandscrollstr2;
                    // For example, "{12.5,-40}" becomes "12.5,-40", which splits into x = 12.5 and
                    // y = -40 and is passed to MakeBookFlipShift.
                    scaleandscrollstr2tmp = scaleandscrollstr2tmp.Replace("{", "").Replace("}", "");
                    string[] scrollStrs = scaleandscrollstr2tmp.Split(',');
                    if (scrollStrs.Length == 2)
                    {
                        try
                        {
                            float x = -1, y = -1;
                            // A failed float.TryParse writes 0 rather than -1. Only an exact -1 on
                            // either axis suppresses the shift.
                            float.TryParse(scrollStrs[0], out x);
                            float.TryParse(scrollStrs[1], out y);
                            if (x != -1 && y != -1)
                            {
                                MakeBookFlipShift(x, y);
                            }
                        }
                        catch (Exception ex)
                        {
                            Utilities.Log(ex.Message + ex.StackTrace);
                        }
                    }
                    
                    break;
                // This is the combined form "scale;{x,y}". It applies the zoom first and then,
                // only when zoomed, the scroll, so a single message restores both.
                case 205:
                    string temp = Text.ConvertToString(data);
                    string[] scaleandscrollstrs16 = temp.Split(';');
                    string scaleandscrollstr2_16 = scaleandscrollstrs16[0];
                    float scaleandscrollstr2_16_f = -1;
                    if (!float.TryParse(scaleandscrollstr2_16, out scaleandscrollstr2_16_f)) scaleandscrollstr2_16_f = -1;
                    if (scaleandscrollstr2_16_f != -1)
                    {
                        PlayFunction.ZoomAnimationController.SetZoomRangeDirectly(scaleandscrollstr2_16_f);
                        if (scaleandscrollstr2_16_f == 1 || (PlayFunction.CalvaVo.EnvironmentSetting.ScaleX == 1 && PlayFunction.CalvaVo.EnvironmentSetting.ScaleY == 1))
                            MakeBookFlipShift(0, 0);
                    }
                    if (PlayFunction.CalvaVo.EnvironmentSetting.ScaleX == 1 && PlayFunction.CalvaVo.EnvironmentSetting.ScaleY == 1)
                        break;
                    // The second part is read outside any try block. The payload must contain ';'
                    // whenever the view is zoomed after the scale step.
                    string scaleandscrollstr22 = scaleandscrollstrs16[1];
                    scaleandscrollstr22 = scaleandscrollstr22.Replace("{", "").Replace("}", "");
                    string[] scrollStrs22 = scaleandscrollstr22.Split(',');
                    if (scrollStrs22.Length == 2)
                    {
                        try
                        {
                            float x = -1, y = -1;
                            float.TryParse(scrollStrs22[0], out x);
                            float.TryParse(scrollStrs22[1], out y);
                            if (x != -1 && y != -1)
                            {
                                MakeBookFlipShift(x, y);
                            }
                        }
                        catch (Exception ex)
                        {
                            Utilities.Log(ex.Message + ex.StackTrace);
                        }
                    }   
                    PlayFunction.resetDragingValue();
                    break;

                // This has the same "scale;{x,y}" layout and handling as code 205.
                case 1015: //GALLANEX 1.6 Scale Sync
                    
                    string scaleandscrollstr_16 = Text.ConvertToString(data);
                    string[] scaleandscrollstrs_16 = scaleandscrollstr_16.Split(';');
                    string scale_16 = scaleandscrollstrs_16[0];
                    float scale_16_f = -1;
                    if (!float.TryParse(scale_16, out scale_16_f)) scale_16_f = -1;
                    if (scale_16_f != -1)
                    {
                        PlayFunction.ZoomAnimationController.SetZoomRangeDirectly(scale_16_f);
                        if (scale_16_f == 1 || (PlayFunction.CalvaVo.EnvironmentSetting.ScaleX == 1 && PlayFunction.CalvaVo.EnvironmentSetting.ScaleY == 1))
                            MakeBookFlipShift(0, 0);
                    }
                    if (PlayFunction.CalvaVo.EnvironmentSetting.ScaleX == 1 && PlayFunction.CalvaVo.EnvironmentSetting.ScaleY == 1)
                        break;
                    // As in code 205, index [1] is read outside a try block, so a zoomed view
                    // requires both parts to be present.
                    string scaleandscrollstr22_16 = scaleandscrollstrs_16[1];
                    scaleandscrollstr22_16 = scaleandscrollstr22_16.Replace("{", "").Replace("}", "");
                    string[] scrollStrs22_16 = scaleandscrollstr22_16.Split(',');
                    if (scrollStrs22_16.Length == 2)
                    {
                        try
                        {
                            float x = -1, y = -1;
                            float.TryParse(scrollStrs22_16[0], out x);
                            float.TryParse(scrollStrs22_16[1], out y);
                            if (x != -1 && y != -1)
                            {
                                MakeBookFlipShift(x, y);
                            }
                        }
                        catch (Exception ex)
                        {
                            Utilities.Log(ex.Message + ex.StackTrace);
                        }
                    }
                    PlayFunction.resetDragingValue();
                    break;

                // The payload is a ';'-separated list of animation identifiers. Each identifier is
                // passed to every ImageSection on the current slice's motherboard.
                case 206://skip all image animation
                    
                    string animationskipstr_16 = Text.ConvertToString(data);
                    string[] animationskipstr16s = animationskipstr_16.Split(';');
                    // This uses the CurrentProject property, not the local from GetCurrentProject.
                    // Slices other than GeneralProcedureSlice are ignored.
                    IProcedureSlice presentPresentation = CurrentProject.ProcedureList.ProcedureSlice[CurrentProject.CurrentSliceIndex];
                    if (presentPresentation is GeneralProcedureSlice)
                    {
                        GeneralProcedureSlice procedureSlice = presentPresentation as GeneralProcedureSlice;
                        DefaultMotherboard motherboard = procedureSlice.Motherboard as DefaultMotherboard;
                        foreach (UIElement ws in motherboard.Children)
                        {
                            if (ws is ImageSection)
                            {
                                ImageSection imgSection = ws as ImageSection;
                                foreach (string animationstr in animationskipstr16s)
                                {
                                    imgSection.skipAnimationByIdentifier(animationstr);
                                }
                            }
                        }
                    }
                  
                    break;
                // This takes one identifier, with no splitting, and starts that animation in every
                // ImageSection on the current slice.
                case 1016:
                    string animationstr_16 = Text.ConvertToString(data);
                    IProcedureSlice presentPresentation2 = CurrentProject.ProcedureList.ProcedureSlice[CurrentProject.CurrentSliceIndex];
                    if (presentPresentation2 is GeneralProcedureSlice)
                    {
                        GeneralProcedureSlice procedureSlice = presentPresentation2 as GeneralProcedureSlice;
                        DefaultMotherboard motherboard = procedureSlice.Motherboard as DefaultMotherboard;
                        foreach (UIElement ws in motherboard.Children)
                        {
                            if (ws is ImageSection)
                            {
                                ImageSection imgSection = ws as ImageSection;
                                imgSection.playAnimationByIdentifier(animationstr_16);
                            }
                        }
                    }
                    break;
                // The payload is "examUID;page". The UID is stored before the page is parsed.
                case 1300:
                    string examStartStr = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                    string[] examStartStrs = examStartStr.Split(';');
                    Config.examUID = examStartStrs[0];
                    try
                    {
                        // A missing or non-numeric page is logged, and the exam then starts on the
                        // current page.
                        int examPage = int.Parse(examStartStrs[1]);
                        PlayFunction.CalvaVo.GoToPage(examPage);
                    }
                    catch (Exception ex)
                    {
                        Utilities.Log(ex.Message + ex.StackTrace);
                    }
                    // The exam button grid is shown and the student exam board started whether or
                    // not the page move succeeded. Code 1301 hides the grid again.
                    SyncExamButtonGrid2.Visibility = Visibility.Visible;
                    StudentExamBoardControl.startExam();
                    break;
                case 1301:
                    SyncExamButtonGrid2.Visibility = Visibility.Collapsed;
                    break;
            }
            // These two codes are handled outside the switch, and they answer a peer's request for
            // the current state.
            if (type == -10)
            { 
                PlayFunction.CalvaVo.RequestedToSendWholeNote();
            }
            if (type == -1099)
            {
                PlayFunction.CalvaVo.RequestedToSendWholeBookInformation();
            }
            
        }
        /// <summary>
        /// This sends the peer the full current state in order: all notes, a GoTo for the current
        /// slice, and then the scale. Version 1.6 and later send scale and scroll together through
        /// SendScaleAndScrollMotherBoard. Older versions send the toolbar slider value as code 1013
        /// and then check and correct the shift value.
        /// </summary>
        void RequestedToSendWholeBookInformation()
        {
            PlayFunction.CalvaVo.RequestedToSendWholeNote();
            PlayFunction.PlayController.ArisePageActionEvent((int)PageAction.GoTo, PlayFunction.CalvaVo.CurrentProjectSliceIndex.ToString());
            if (Config.scrrenSyncVersion >= 1.6)
            {
                SendScaleAndScrollMotherBoard(string.Empty, string.Empty);
            }
            else
            {
                PlayFunction.PlayController.ArisePageActionEvent(
                    1013, ToolBar.Slider.Value.ToString());
                CheckAndCorrectCurrentShifValue();
            }
               
        }
        /// <summary>
        /// These are connection events that arrive as plain strings. A lost connection drops the
        /// state to None and refreshes the button image; a new connection logs in.
        /// </summary>
        private void ExecuteSingleCommand(String msg)
        {
            if (msg == "LostConnection")
            {
                PlayFunction.SocketConnectState = PlayFunction.SocketConnectStates.None;
                if (buttonImageControl != null)
                    buttonImageControl.ChangeImage();
            }
            else if (msg == "Connected")
            {
                eBookCommunication.Login();

            }
        }

        /// <summary>
        /// onCliceIndexChangedGoto holds a pending target slice, with -1 meaning none. Arriving on
        /// the target clears it. Arriving anywhere else jumps to the target and then clears it, so
        /// at most one extra GoToPage is made. For example, a pending 7 with a landing on 6 calls
        /// GoToPage(7).
        /// </summary>
        public void OnSliceIndexChanged()
        {
            if (this.CurrentProject.CurrentSliceIndex == this.onCliceIndexChangedGoto)
            {
                this.onCliceIndexChangedGoto = -1;
            }
            else if (this.onCliceIndexChangedGoto == -1)
            {
            }
            else
            {
                GoToPage(this.onCliceIndexChangedGoto);
                this.onCliceIndexChangedGoto = -1;
            }

        }

        #endregion

        #region public method
        /// <summary>
        /// This clicks the back cover and then the cover, so it ends on the cover page after
        /// passing through the back cover.
        /// </summary>
        internal void RefreshPageBug()
        {
            BackCoverPage jumpBackCoverPage = new BackCoverPage();
            jumpBackCoverPage.click();

            CoverPage jumpCoverPage = new CoverPage();
            jumpCoverPage.click();
        }

        internal void SetController(App app)
        {
            this.contorllerapp = app;
        }

        #endregion

        #region create XML and PNG for note new

        /// <summary>
        /// This sends the added notes as one XML document under page action code 100. The -10 and
        /// -1099 requests both reach this method.
        /// </summary>
        internal void RequestedToSendWholeNote()
        {
            XElement xml = NoteUtility.Instance.GetAddedNoteXML();
            PlayFunction.PlayController.ArisePageActionEvent(100, xml.ToString());
        }

        #endregion

        /// <summary>
        /// The host page is notified first, when an external app is present, and SaveAndExit runs
        /// after that in every case.
        /// </summary>
        internal void PrepareToExit()
        {
            if (PlayFunction.IsexistExternalApp == true)
                HtmlPage.Window.Invoke("CallExToExit");

            SaveAndExit();
        }

        /// <summary>
        /// Saving comes before the host page is notified: first the last reading index, then the
        /// notes, each under its own Config switch. The debug message boxes appear only when
        /// DebugMessageBoxEnable is set.
        /// </summary>
        public void CallToExit()
        {
            if(Config.DebugMessageBoxEnable)
                MessageBox.Show("CallToExit");
            if (Config.meetingHubSaveFinalState)
                SaveLastReadingIndex();
            if (Config.IsSaveNoteWhenCloseBook)
            {
                PlayFunction.CalvaVo.SaveFunction();
            }
            if (Config.DebugMessageBoxEnable)
                MessageBox.Show(PlayFunction.IsexistExternalApp.ToString());
            if (PlayFunction.IsexistExternalApp == true)
            {
                HtmlPage.Window.Invoke("CallExToExit");
                if (Config.DebugMessageBoxEnable)
                    MessageBox.Show("CallToExit");
            }
        }
        /// <summary>
        /// This saves the reading position like CallToExit but does not save notes, and it calls a
        /// different host script function.
        /// </summary>
        public void CallToExitAndToBookCase()
        {
            if (Config.meetingHubSaveFinalState)
                SaveLastReadingIndex();
            if (PlayFunction.IsexistExternalApp == true)
                HtmlPage.Window.Invoke("CallToExitAndToBookCase");
        }

        /// <summary>
        /// This toggles the zoom between 1× and 2×. The current ScaleX first resets scalestr when
        /// it is clearly at one end: below 1.1 gives "1" and above 1.9 gives "2". Between these
        /// limits the previous scalestr is kept. For example, ScaleX 1.0 zooms to 2 and turns on
        /// drag mode, while ScaleX 2.0 recovers back to 1.
        /// </summary>
        public void ChangeScaleRario()
        {

            double s = EnvironmentSetting.ScaleX;
            if (s < 1.1)
                scalestr = "1";
            if (s > 1.9)
                scalestr = "2";
            if (scalestr == "1")
            {
                scalestr = "2";
                ChangeScaleRation(scalestr);
                new DargBook().click();
            }
            else
            {
                scalestr = "1";
                RecoveryBack();
            }     
        }

        /// <summary>
        /// NaN is ignored; any other value is forwarded in its string form.
        /// </summary>
        public void ChangeScaleRation(double s)
        {
            if (double.IsNaN(s))
                return;
            ChangeScaleRation(s.ToString());
        }

        /// <summary>
        /// The scale is applied locally through the same handler that remote 1013 commands use,
        /// then broadcast. If page sync is on, the missing ";slice" part throws, is caught and
        /// logged in that handler, and the scale is still applied.
        /// </summary>
        public void ChangeScaleRation(string s)
        {
            if (string.IsNullOrEmpty(s))
                return;
            ExecuteSingleCommand(1013, Text.ToByteArray(s));
            //send scale data
            try
            {
                // Version 1.6 and later send scale and scroll together; older versions send only
                // the scale as code 1013.
                if (Config.scrrenSyncVersion >= 1.6)
                {
                    SendScaleAndScrollMotherBoard(s, string.Empty);
                }
                else
                    PlayFunction.PlayController.ArisePageActionEvent(1013, s);
            }
            catch (Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
        }

        public Model.ObjectV2.TextObjectV3 SelectedTextObjectV3
        {
            get { return activeTextObject; }
            set { activeTextObject = value; }
        }

        public void resumeScreenShot()
        {
            if (screenShotGridView != null)
                screenShotGridView.resumeImage();
        }

        /// <summary>
        /// This works on the practice project only. It resets the slice's copy list, chosen by
        /// slice type, and then restores the motherboard's objects. Any exception is logged instead
        /// of thrown.
        /// </summary>
        public void restoreAllObject()
        {
            try
            {
                DefaultProject currentProject = null;

                currentProject = practiceProject as DefaultProject;
                if (currentProject != null && currentProject.CurrentProcedure!=null)
                {
                    if (currentProject.CurrentProcedure is MouseDragDropProcedureSlice)
                    {
                        (currentProject.CurrentProcedure as MouseDragDropProcedureSlice).ResetCopyObjectList();
                    }
                    else if (currentProject.CurrentProcedure is GeneralProcedureSlice)
                        (currentProject.CurrentProcedure as GeneralProcedureSlice).ResetCopyObjectList();

                    DefaultMotherboard motherboard = currentProject.CurrentProcedure.Motherboard as DefaultMotherboard;
                    if (motherboard != null)
                    {
                        motherboard.restoreAllObject();
                    }
                }

            }
            catch (Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// This starts exam recording on the current slice. Answered slices are cleared, the
        /// motherboard's exam mode starts, the state becomes Operacting, playback starts if it is
        /// not running, and the recorder is started. Group exams also clear the recorder's action
        /// log.
        /// </summary>
        public void startExam()
        {
            PlayFunction.AnsweredSliceIndexList = new List<int>();

            DefaultProject currentProject = null;

            // This falls back to the presentation project when the practice project has no current
            // procedure. If practiceProject is not a DefaultProject, the local stays null and no
            // motherboard exam starts.
            currentProject = practiceProject as DefaultProject;
            if (currentProject != null && currentProject.CurrentProcedure == null)
            {
                currentProject = presentationProject as DefaultProject;
            }
            if (currentProject != null)
            {
                DefaultMotherboard motherboard = currentProject.CurrentProcedure.Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    motherboard.startExam();
                }
            }

            // State change to Operacting when exam start.
            PlayFunction.OperactionState = PlayFunction.OperactionStates.Operacting;

            if (PlayFunction.playState != PlayState.Playing)
            {
                Play playcontroller = new Play();
                playcontroller.clickaction();
            }
            // The recorder is started after playback and the Operacting state are set. The forced
            // "complete step" record is added last.
            SingletonOperationRecorder.Instance.enso();
            if ((PlayFunction.CalvaVo.CurrentProject as DefaultProject).IsGroupExam)
                SingletonOperationRecorder.Instance.GALLANEXClearActionLog();

            if (PlayFunction.PlayController != null)
            {
                SinglePagePlayControlBase single = PlayFunction.PlayController as SinglePagePlayControlBase;
                single.ForcingAddRecordOfCompleteStep();
            }
        }

        /// <summary>
        /// This only runs while Operacting, and anything else shows a message. It finalizes the
        /// recorded steps to XML, adds "NoRecord" rows for untouched objects on the current slice,
        /// and stamps ExamUID and RoomID into Record_A. It then uploads the record when classroom
        /// XML is enabled.
        /// </summary>
        public void endThisPageExam()
        {
            if (PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
            {
                DefaultProject currentProject = null;
                currentProject = practiceProject as DefaultProject;
                PlayFunction.CalvaVo.FocusItemRTB.Focus();
                ChildWindowLoginWindow cw = new ChildWindowLoginWindow();
                XElement newxml = cw.FinalizeOperactionRecordAndReturnXML();
                XElement recordPageXML = getPageRecord(newxml, currentProject.CurrentSliceIndex);
                recordPageXML = addRestToPageRecord(newxml,currentProject.CurrentSliceIndex);
                // The header row is Record_A/DocumentElement inside the record XML.
                XElement headerRow = recordPageXML.Element("Record_A").Element("DocumentElement");
                headerRow.SetElementValue("ExamUID", Config.examUID);
                headerRow.SetElementValue("RoomID", Config.RoomID);
                // The state is reset before the classRoomXML check, so the exam ends even when
                // nothing is uploaded.
                PlayFunction.OperactionState = PlayFunction.OperactionStates.None;

                if (Config.classRoomXML == false)
                    return;

                // The service URL is built from the external host URL. An https scheme selects
                // Transport security for the binding; any other scheme uses none.
                EndpointAddress address = new EndpointAddress(Config.externalHostURL + "webservice/DCExamService.asmx");

                // Bind the network address to the service contract.
                BasicHttpBinding binding = new BasicHttpBinding(string.Equals(address.Uri.Scheme, "https", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);

                // The page record becomes the root of a new UTF-8 document, and that root is what
                // the service receives.
                XDocument recordDocuemnt = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));

                recordDocuemnt.Add(recordPageXML);

                try
                {
                    DCExamService.DCExamServiceSoapClient service = new DCExamService.DCExamServiceSoapClient(binding, address);
                    // The upload is asynchronous and its outcome is seen only in the completion
                    // handler. Errors thrown while setting up the call are shown in a message box.
                    service.InsertDCExamCompleted += new EventHandler<DCExamService.InsertDCExamCompletedEventArgs>(mm_InsertDCExamCompleted);
                    service.InsertDCExamAsync(recordDocuemnt.Root);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
            else
                MessageBox.Show("Not in Operacting");
        }

        /// <summary>
        /// Error is checked before Cancelled and before Result, because reading Result on generated
        /// async event args throws when the call failed.
        /// </summary>
        void mm_InsertDCExamCompleted(object sender, DCExamService.InsertDCExamCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Utilities.Log(e.Error.Message + e.Error.StackTrace);
                return;
            }
            if (e.Cancelled)
                return;
            string result = e.Result.ToString();
        }

        private bool isInRecordB(XElement Record_B, String identifier)
        {
            foreach (XElement el in Record_B.Element("DocumentElement").Elements("SimMAGIC"))
            {
            }
            return false;
        }

        /// <summary>
        /// This adds a SimMAGIC row with InputAns "NoRecord" and StepID set to page to
        /// Record_B/DocumentElement for each interactive object that has no recorded step. It
        /// changes the given xml and returns that same instance. The objects come from the current
        /// slice, not from page.
        /// </summary>
        private XElement addRestToPageRecord(XElement xml, int page)
        {
            XElement recordB = xml.Element("Record_B");
            XElement recordB_DocElement = recordB.Element("DocumentElement");
            XElement interactionObject = xml.Element("InteractionObjectGroupList");
            XElement group = interactionObject.Element("Group");

            DefaultProject currentProject = null;

            currentProject = practiceProject as DefaultProject;
            if (currentProject != null && currentProject.CurrentProcedure == null)
            {
                currentProject = presentationProject as DefaultProject;
            }
            if (currentProject != null)
            {
                DefaultMotherboard motherboard = currentProject.CurrentProcedure.Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    // Drag-drop slices are recognized by comparing the stored type name with the
                    // full name of MouseDragDropProcedureSlice. Their rows cover ConnectorObjects,
                    // and every other slice type covers InteractiveTouchRectangleObjects.
                    if (motherboard._procedureSliceType == typeof(MouseDragDropProcedureSlice).ToString())
                    {
                        foreach (UIElement ec in motherboard.Children)
                        {
                            if (ec is ImageSection)
                            {
                                foreach (UIElement el in (ec as ImageSection).Children)
                                {
                                    if (el is ConnectorObject)
                                    {
                                        ConnectorObject connector = el as ConnectorObject;
                                        bool containInRecordA = SingletonOperationRecorder.Instance.isStepsRecordContainIdentifer(connector.Identifier);
                                        if (!containInRecordA)
                                        {
                                            bool containInGroupList = false;
                                            // A connector gets a row only if its Identifier is
                                            // also listed as a GroupObject in the first Group of
                                            // InteractionObjectGroupList. Touch rectangles have no
                                            // such filter.
                                            foreach (XElement candEle in group.Elements("GroupObject"))
                                            {
                                                if (candEle.Attribute("Identifier").Value == connector.Identifier)
                                                {
                                                    containInGroupList = true;
                                                    break;
                                                }
                                            }
                                            if (containInGroupList)
                                            {
                                                // For example, an unrecorded connector "C1" on page
                                                // 4 with no name gives Identifier C1, InputAns
                                                // NoRecord, StepID 4 and an empty KeyName.
                                                XElement simMagic = new XElement("SimMAGIC",
                                                new XElement("Identifier", connector.Identifier),
                                                new XElement("InputAns", "NoRecord"),
                                                new XElement("StepID", page),
                                                new XElement("KeyName", (connector._Name == null ? "" : connector._Name))
                                                );
                                                recordB_DocElement.Add(simMagic);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (UIElement ec in motherboard.Children)
                        {
                            if (ec is ImageSection)
                            {
                                foreach (UIElement el in (ec as ImageSection).Children)
                                {
                                    if (el is InteractiveTouchRectangleObject)
                                    {
                                        InteractiveTouchRectangleObject touch = el as InteractiveTouchRectangleObject;
                                        bool containInRecordA = SingletonOperationRecorder.Instance.isStepsRecordContainIdentifer(touch.Identifier);
                                        if (!containInRecordA)
                                        {
                                            XElement simMagic = new XElement("SimMAGIC",
                                            new XElement("Identifier", touch.Identifier),
                                            new XElement("InputAns", "NoRecord"),
                                            new XElement("StepID", page),
                                            new XElement("KeyName", (touch._Name == null ? "" : touch._Name))
                                            );
                                            recordB_DocElement.Add(simMagic);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return xml;
        }
        
    }
}
