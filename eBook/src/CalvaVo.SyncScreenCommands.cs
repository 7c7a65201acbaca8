/*
 * ExecuteSingleCommand applies one received sync package to the local reader. It first brings the
 * page in line with the package's BookPage in the two presentation modes. It then applies any
 * animation, scale-and-scroll, note and book-message strings the package carries. Last, it
 * switches on the numeric SyncScreenCommandType. Page commands that arrive while the play
 * controller reports a page turn are stored in finalDelayToPerformPackage instead of being
 * applied. ChangeConnectButtonImage redraws the Connect button icons from
 * PlayFunction.SocketConnectState and PlayFunction.IsHost, and command 112 calls it right after
 * changing those static values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using SLMitsuControls;
using eBook.Control;
using System.Net.Sockets;
using System.Net;
using System.Windows.Threading;

using eBook.Utility;
using eBook.Sync;
using Text = eBook.Utility.Text;
using System.Windows.Controls.Primitives;

using eBook.Model;

namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        /// <summary>
        /// Applies one package in a fixed order: page alignment, animations, scale and scroll, page
        /// note, book note, book message, then the per-type switch. The separate string fields are
        /// handled whenever they are non-empty, whatever the command type, so one package can carry
        /// several effects at once.
        /// </summary>
        public void ExecuteSingleCommand(DataPackageFormat pac)
        {	          
            // The note sections and the note cases in the switch call methods on p; the as-cast
            // leaves p null when the current project is not a DefaultProject.
            DefaultProject p = GetCurrentProject() as DefaultProject;

            #region BookPage

            // pageidx is shared by the page-command cases, and each of them resets it to -1 before
            // parsing.
            int pageidx = -1;
            // Raw command payload; most cases decode it as text, and case 112 decodes it as an
            // integer.
            byte[] data = pac.SyncScreenCommandData;
            // Stays false unless a page-command case reads isPageTurning for the current OpMode.
            bool ispageturning = false;

            if (!string.IsNullOrEmpty(pac.BookPage))
            {
                int t = -1;
                // int.TryParse sets t to 0 when it fails, so a non-numeric BookPage makes the
                // alignment below aim at page 0.
                int.TryParse(pac.BookPage, out t);

                // The previous, next and jump page commands skip this alignment because their own
                // cases in the switch below move the page.
                if (pac.SyncScreenCommandType == 1010 || pac.SyncScreenCommandType == 1011 || pac.SyncScreenCommandType == 201 || pac.SyncScreenCommandType == 1012) { }
                else
                {
                    // In double-page mode a sheet shows two pages, so t is compared with both
                    // SheetLeftPageIndex and SheetRightPageIndex of the sheet being probed.
                    if (PlayFunction.OpMode == OperationMode.Presentation2)
                    {
                        var curpageindex = PlayFunction.CalvaVo.getSheetindex();
                        var isCurrentSheet = false;
                        // sheetToIndex is called before SheetLeftPageIndex and SheetRightPageIndex
                        // are read, and each later probe calls it again with a different sheet
                        // index.
                        PlayFunction.CalvaVo.sheetToIndex(curpageindex);
                        if (PlayFunction.CalvaVo.SheetLeftPageIndex == t || PlayFunction.CalvaVo.SheetRightPageIndex == t) isCurrentSheet = true;

                        if (!isCurrentSheet)
                        {//go to next sheet
                            // Any open video window is closed before the page changes.
                            PlayFunction.CalvaVo.RequestCloseVideoDisplayWindow();
                            // Probes the previous sheet first. For example, if sheet 3 shows pages
                            // 6 and 7 and t is 5, a match on sheet 2 turns back one page with the
                            // PrevPage button action.
                            PlayFunction.CalvaVo.sheetToIndex(curpageindex - 1);

                            if (PlayFunction.CalvaVo.SheetLeftPageIndex == t || PlayFunction.CalvaVo.SheetRightPageIndex == t)
                            {//prev sheet
                                if (PlayFunction.CalvaVo.WhiteboardDrawing != null)
                                    PlayFunction.CalvaVo.WhiteboardDrawing.endDraw();
                                Buttons.ClickFunction.PrevPage act2 = new Buttons.ClickFunction.PrevPage();
                                act2.click();
                            }
                            else
                            {
                                // Probes the sheet after the current one, so a target one sheet
                                // ahead turns forward with the NextPage action.
                                PlayFunction.CalvaVo.sheetToIndex(curpageindex + 1);
                                if (PlayFunction.CalvaVo.SheetLeftPageIndex == t || PlayFunction.CalvaVo.SheetRightPageIndex == t)
                                {//next sheet

                                    if (PlayFunction.CalvaVo.WhiteboardDrawing != null)
                                        PlayFunction.CalvaVo.WhiteboardDrawing.endDraw();
                                    Buttons.ClickFunction.NextPage act2 = new Buttons.ClickFunction.NextPage();
                                    act2.click();
                                }
                                else
                                {//Not consider lost page 

                                    if (PlayFunction.CalvaVo.WhiteboardDrawing != null)
                                        PlayFunction.CalvaVo.WhiteboardDrawing.endDraw();
                                    // When neither neighbouring sheet holds t, it jumps straight
                                    // to page t.
                                    PlayFunction.CalvaVo.GoToPage(t);
                                }
                            }
                        }
                    }
                    else if (PlayFunction.OpMode == OperationMode.Presentation)
                    {
                        // Single-slide mode compares slice indices directly: if the current slice
                        // is 4, t of 3 gives PrevPage, t of 5 gives NextPage, and any other t
                        // other than 4 goes to GoToPage.
                        var curpageindex = PlayFunction.CalvaVo.GetCurrentProject().CurrentSliceIndex;
                        var isCurrentsIdeI = false;

                        if (curpageindex == t) isCurrentsIdeI = true;

                        if (!isCurrentsIdeI)
                        {
                            PlayFunction.CalvaVo.RequestCloseVideoDisplayWindow(); 
                            curpageindex--;
                            // Only the upper bound is clamped to LastSliceIndex; a decremented
                            // index below zero is left as it is.
                            if (curpageindex > PlayFunction.CalvaVo.GetCurrentProject().LastSliceIndex)
                                curpageindex = PlayFunction.CalvaVo.GetCurrentProject().LastSliceIndex;

                            if (curpageindex == t)
                            {//prev sheet
                                if (PlayFunction.CalvaVo.WhiteboardDrawing != null)
                                    PlayFunction.CalvaVo.WhiteboardDrawing.endDraw();
                                Buttons.ClickFunction.PrevPage act2 = new Buttons.ClickFunction.PrevPage();
                                act2.click();
                            }
                            else
                            {
                                // curpageindex was decremented above, so the forward probe starts
                                // again from CurrentSliceIndex.
                                curpageindex = PlayFunction.CalvaVo.GetCurrentProject().CurrentSliceIndex;
                                curpageindex++;
                                // On the last slice, say 10, the forward probe 11 clamps back to
                                // 10, which cannot equal t here, so control falls through to
                                // GoToPage(t).
                                if (curpageindex > PlayFunction.CalvaVo.GetCurrentProject().LastSliceIndex)
                                    curpageindex = PlayFunction.CalvaVo.GetCurrentProject().LastSliceIndex;
                                
                                if (curpageindex == t)
                                {//next sheet

                                    if (PlayFunction.CalvaVo.WhiteboardDrawing != null)
                                        PlayFunction.CalvaVo.WhiteboardDrawing.endDraw();
                                    Buttons.ClickFunction.NextPage act2 = new Buttons.ClickFunction.NextPage();
                                    act2.click();
                                }
                                else
                                {//Not consider lost page, currently , only prev page and next page 

                                    if (PlayFunction.CalvaVo.WhiteboardDrawing != null)
                                        PlayFunction.CalvaVo.WhiteboardDrawing.endDraw();
                                    PlayFunction.CalvaVo.GoToPage(t);
                                }
                            }
                        }
                    }
                }
            }

            #endregion

            #region Animation
            if (!string.IsNullOrEmpty(pac.AnimationsString))
            {
                handleAnimationsString(pac.AnimationsString);
            }
            #endregion

            #region 執行ScaleAndScrollMotherBoard
            if (!string.IsNullOrEmpty(pac.ScalAndScrollMotherBoardString))
            {
                handleScaleAndScrollString(pac.ScalAndScrollMotherBoardString);
            }
            else
            {
                // With button group "ey", a package that names a page but carries no scale string
                // resets the view with "0;{0,0}". Commands 205 and 1015 are left out because their
                // case applies their own scale-and-scroll string.
                if (!string.IsNullOrEmpty(pac.BookPage) && Config.ButtonGroup == "ey" && pac.SyncScreenCommandType != 205 && pac.SyncScreenCommandType != 1015)
                {
                    handleScaleAndScrollString("0;{0,0}");
                }
            }
            #endregion

            #region PageNote
            // Page note text is inserted into the current project through p.
            if (!string.IsNullOrEmpty(pac.PageNoteString))
            {
                p.InsertSliceNote(pac.PageNoteString);
            }
            #endregion

            #region BookNote
            // Book-wide note text replaces all notes through p.
            if (!string.IsNullOrEmpty(pac.BookNoteString))
            {
                p.UpdateAllNote(pac.BookNoteString);
            }
            #endregion

            #region 書本小訊息
            // Book message text is passed to ExecuteSingleCommandBookSyncMessage.
            if (!string.IsNullOrEmpty(pac.BookSyncMessageStr))
            {
                ExecuteSingleCommandBookSyncMessage(pac.BookSyncMessageStr);
            }
            #endregion


            switch (pac.SyncScreenCommandType)
            {
                #region GoTo
                case 112:
                    // The payload integer is converted from network (big-endian) byte order to
                    // host order before it is compared.
                    Int32 intData = System.Net.IPAddress.NetworkToHostOrder(Text.GetIntegerValue(data, 0, data.Length));

                    // Values 0, 1 and 2 set the connection role, 3 and 4 set IsHost, and any other
                    // value changes neither; the icons are refreshed and the syncing sign is
                    // hidden in every case.
                    if (intData == 1)
                        PlayFunction.SocketConnectState = PlayFunction.SocketConnectStates.Sender;
                    else if (intData == 2)
                        PlayFunction.SocketConnectState = PlayFunction.SocketConnectStates.Receiver;
                    else if (intData == 0)
                        PlayFunction.SocketConnectState = PlayFunction.SocketConnectStates.None;
                    else if(intData == 3)
                        PlayFunction.IsHost = false;
                    else if (intData == 4)
                        PlayFunction.IsHost = true;
                    ChangeConnectButtonImage();
                    PlayFunction.CalvaVo.SyncingSign.Visibility = Visibility.Collapsed;
                    break;
                #endregion

                #region ExecuteCommand_PreSheet                
                case 1010:
                    // Reads isPageTurning by casting PlayController to the control type of the
                    // current mode; in other modes ispageturning stays false.
                    switch (PlayFunction.OpMode)
                    { 
                        case OperationMode.Presentation:
                            ispageturning = (((Control.PresentationPlayFunctionsControl1)PlayFunction.PlayController).isPageTurning);
                            break;
                        case OperationMode.Presentation2:
                            ispageturning = (((Control.DoublePagePlayControl)PlayFunction.PlayController).isPageTurning);
                            break;
                        case OperationMode.Practice:
                            ispageturning = (((Control.PracticePlayFunctionsControl1)PlayFunction.PlayController).isPageTurning);
                            break;
                    }
                  

                    if (ispageturning)
                    {
                        // While a turn is running, this package is kept in
                        // finalDelayToPerformPackage instead of being applied, and a later package
                        // stored here replaces it.
                        finalDelayToPerformPackage = (DataPackageFormat)pac;
                        silverlightWirteLog("正在翻頁 把pre page(1010)封包暫存 此封包BookPage" + pac.BookPage);
                    }
                    else
                    {
                        pageidx = -1;
                        // The return below is taken only when the payload text parses to -1, since
                        // a failed parse leaves pageidx at 0. When the method continues, BookPage
                        // overwrites pageidx.
                        int.TryParse(System.Text.Encoding.UTF8.GetString(data, 0, data.Length), out pageidx);

                        if (pageidx == -1) return;
                        int.TryParse(pac.BookPage, out pageidx);

                        // The target index is kept in onCliceIndexChangedGoto and passed to
                        // PrevPage.check.
                        onCliceIndexChangedGoto = pageidx;

                        if (PlayFunction.CalvaVo.WhiteboardDrawing != null)
                            PlayFunction.CalvaVo.WhiteboardDrawing.endDraw();
                        Buttons.ClickFunction.PrevPage act = new Buttons.ClickFunction.PrevPage();
                        // Any whiteboard drawing is ended first, and check is given the target
                        // slice instead of doing a plain click.
                        act.check(onCliceIndexChangedGoto);
                    }
                    break;
                #endregion

                #region ExecuteCommand_NextSheet                
                // Mirrors case 1010 but hands the target page to NextPage.check.
                case 1011:
                    switch (PlayFunction.OpMode)
                    {
                        case OperationMode.Presentation:
                            ispageturning = (((Control.PresentationPlayFunctionsControl1)PlayFunction.PlayController).isPageTurning);
                            break;
                        case OperationMode.Presentation2:
                            ispageturning = (((Control.DoublePagePlayControl)PlayFunction.PlayController).isPageTurning);
                            break;
                        case OperationMode.Practice:
                            ispageturning = (((Control.PracticePlayFunctionsControl1)PlayFunction.PlayController).isPageTurning);
                            break;
                    }
                    if (ispageturning)
                    {
                        finalDelayToPerformPackage = (DataPackageFormat)pac;
                        silverlightWirteLog("正在翻頁 把next page(1011)封包暫存 此封包BookPage" + pac.BookPage);
                    }
                    else
                    {
                        pageidx = -1;
                        int.TryParse(System.Text.Encoding.UTF8.GetString(data, 0, data.Length), out pageidx);

                        // As in 1010, only a payload parsed as -1 stops here, and BookPage then
                        // supplies the target page.
                        if (pageidx == -1) return;
                        int.TryParse(pac.BookPage, out pageidx);

                        onCliceIndexChangedGoto = pageidx;
                        if (PlayFunction.CalvaVo.WhiteboardDrawing != null)
                            PlayFunction.CalvaVo.WhiteboardDrawing.endDraw();
                        Buttons.ClickFunction.NextPage act = new Buttons.ClickFunction.NextPage();
                        act.check(onCliceIndexChangedGoto);
                    }
                    break;
                #endregion

                #region ExecuteCommand_SyncPage                
                // Jump commands take the target page from the payload text alone. A failed parse
                // passes "0" to the gotopage console command.
                case 201:
                case 1012:
                    switch (PlayFunction.OpMode)
                    {
                        case OperationMode.Presentation:
                            ispageturning = (((Control.PresentationPlayFunctionsControl1)PlayFunction.PlayController).isPageTurning);
                            break;
                        case OperationMode.Presentation2:
                            ispageturning = (((Control.DoublePagePlayControl)PlayFunction.PlayController).isPageTurning);
                            break;
                        case OperationMode.Practice:
                            ispageturning = (((Control.PracticePlayFunctionsControl1)PlayFunction.PlayController).isPageTurning);
                            break;
                    }

                    if (ispageturning)
                    {
                        finalDelayToPerformPackage = (DataPackageFormat)pac;
                        silverlightWirteLog("正在翻頁 把jump page(201or1012)封包暫存 此封包BookPage" + pac.BookPage);
                    }
                    else
                    {
                        pageidx = -1;
                        int.TryParse(System.Text.Encoding.UTF8.GetString(data, 0, data.Length), out pageidx);

                        if (PlayFunction.CalvaVo.WhiteboardDrawing != null)
                            PlayFunction.CalvaVo.WhiteboardDrawing.endDraw();                      

                        ConsoleCommand("gotopage", new string[] { pageidx.ToString() });
                    }
                    break;
                #endregion

                #region ExecuteCommand_UpdateAllNote                
                // The whole payload is decoded as the book-wide note text.
                case 202:
                case 1100:
                    string note = Text.ConvertToString(data);
                    p.UpdateAllNote(note);
                    break;
                #endregion

                #region ExecuteCommand_UpdatePageNote                
                // The whole payload is decoded as note text for the current page.
                case 1101:
                    string pagenote = Text.ConvertToString(data);
                    p.InsertSliceNote(pagenote);
                    break;
                #endregion

                #region ExecuteCommand_SetMasterBoardScale_2                
                case 203:
                case 1013:
                    string scaleinfo = Text.ConvertToString(data);
                    try
                    {
                        // With syncVersion15withPage, the payload is "scale;page". For example,
                        // "1.5;12" sets scale 1.5 and first goes to page 12 when the current slice
                        // index is not 12. A payload without ';' throws inside the try and is
                        // logged, leaving scaleinfo as the full text.
                        if (Config.syncVersion15withPage)
                        {
                            string[] scaleandpage = Text.ConvertToString(data).Split(';');
                            scaleinfo = scaleandpage[0];
                            string pageinfo = scaleandpage[1];
                            int curPageIndex = PlayFunction.CalvaVo.CurrentProjectSliceIndex;
                            if (curPageIndex.ToString() != pageinfo)
                            {
                                GoToPage(int.Parse(pageinfo));
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        Utility.Utilities.Log(ex.Message+ex.StackTrace);
                    }
                  
                    float r = -1;
                    // A failed float parse sets r to -1, and a scale of -1 is then ignored, apart
                    // from the drag reset below.
                    if (!float.TryParse(scaleinfo, out r)) r = -1;
                    if (r != -1)
                    {                        
                        if (PlayFunction.CalvaVo.WhiteboardDrawing != null)
                            PlayFunction.CalvaVo.WhiteboardDrawing.endDraw();
                        PlayFunction.ZoomAnimationController.SetZoomRangeDirectly(r);
                        // When the new scale is 1, or the environment already reports scale 1 on
                        // both axes, the book shift is reset to the origin.
                        if (r == 1 ||  (PlayFunction.CalvaVo.EnvironmentSetting.ScaleX == 1 && PlayFunction.CalvaVo.EnvironmentSetting.ScaleY == 1))
                            MakeBookFlipShift(0, 0);
                    }
                    // The drag values are reset whatever the scale outcome was.
                    PlayFunction.resetDragingValue();
                    break;
                #endregion

                #region ExecuteCommand_ScrollMasterScroll                
                case 204:
                case 1014:
                    string comd = Text.ConvertToString(data);
                    try
                    {
                        // Uses the same "value;page" layout and page catch-up as the scale case.
                        if (Config.syncVersion15withPage)
                        {
                            string[] scaleandpage = Text.ConvertToString(data).Split(';');
                            comd = scaleandpage[0];
                            string pageinfo = scaleandpage[1];
                            int curPageIndex = PlayFunction.CalvaVo.CurrentProjectSliceIndex;
                            if (curPageIndex.ToString() != pageinfo)
                            {
                                GoToPage(int.Parse(pageinfo));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Utility.Utilities.Log(ex.Message + ex.StackTrace);
                    }

                    // At unscaled size on both axes there is nothing to scroll, so the method
                    // returns without shifting.
                    if (PlayFunction.CalvaVo.EnvironmentSetting.ScaleX == 1 &&
                        PlayFunction.CalvaVo.EnvironmentSetting.ScaleY == 1)
                        return;

                    var nsrt = comd;


                    // A scroll text such as "{12.5,40}" becomes "12.5,40" and splits into x 12.5
                    // and y 40; any other number of parts is ignored.
                    nsrt = nsrt.Replace("{", "");
                    nsrt = nsrt.Replace("}", "");

                    string[] sp2 = nsrt.Split(',');
                    if (sp2.Length == 2)
                    {
                        try
                        {
                            float targetx = -1;
                            float targety = -1;
                            float.TryParse(sp2[0], out targetx);
                            float.TryParse(sp2[1], out targety);

                            // A failed float parse leaves 0, so only a value parsed as -1 blocks
                            // the shift.
                            if(targetx != -1 && targety != -1)
                            {
                                MakeBookFlipShift(targetx, targety);
                            }

                        }
                        catch (Exception ex)
                        {
                            Utility.Utilities.Log(ex.Message + ex.StackTrace);
                        }
                    }

                    break;
                #endregion

                #region ExecuteCommand_ApplyPlayAnimation                
                case 206:
                    string animationparameters = Text.ConvertToString(data);
                    // The payload is decoded and handled exactly like a package's
                    // AnimationsString.
                    handleAnimationsString(animationparameters);
                    break;
                #endregion

                #region ExecuteCommand_RuleOutOptionAnimation
 
                case 205:
                case 1015:
                    // The payload is applied through the same scale-and-scroll handler as
                    // ScalAndScrollMotherBoardString.
                    handleScaleAndScrollString(Text.ConvertToString(data));
                    break;
                #endregion

                #region ExecuteCommand_PlayMovieModule
                case 1016:


                    string movieModuleData = Text.ConvertToString(data);

                    // Only a GeneralProcedureSlice at the current slice index is searched for
                    // image sections.
                    IProcedureSlice ps = CurrentProject.ProcedureList.ProcedureSlice[CurrentProject.CurrentSliceIndex];
                    if (ps is GeneralProcedureSlice)
                    {
                        GeneralProcedureSlice gps = ps as GeneralProcedureSlice;
                        DefaultMotherboard board = gps.Motherboard as DefaultMotherboard;                        
                        foreach (UIElement ele in board.Children)
                        {
                            if (ele is eBook.Model.ImageSection)
                            {
                                eBook.Model.ImageSection imsection = ele as eBook.Model.ImageSection;
                               
                                 
                                // The payload identifier is sent to every ImageSection child of
                                // the slice's motherboard.
                                imsection.playAnimationByIdentifier(movieModuleData);
                            }
                        }

                    }
                    break;
                #endregion

                #region ExecuteCommand_ResponceScreenShot
                case 1018:
                    Int32 screenShotPageId = -1;
                    int.TryParse(pac.BookPage, out screenShotPageId);
                    // Clears the stored screenshot for the BookPage index, hides the grid and sets
                    // the screenshot state back to None.
                    screenShotGridView.setImage(screenShotPageId, null);


                    screenShotGridView.Visibility = System.Windows.Visibility.Collapsed;
                    PlayFunction.screenShotSyncState = ScreenShotSyncState.None;
                    PlayFunction.CalvaVo.ScreenShotButtonBoardControl.reset();


                    break;
                #endregion

                #region ExecuteCommand_ResponceScreenShotFinalImage
                case 207:
                case 1017:
                    // Packages without image bytes are ignored; otherwise the image is stored for
                    // the page and this client becomes the screenshot Receiver.
                    if (pac.ScreenshotImageStringByte != null)
                    {
                        byte[] imageByte = pac.ScreenshotImageStringByte;
                        Int32 screenShotPageId3 = -1;
                        int.TryParse(pac.BookPage, out screenShotPageId3);
                        screenShotGridView.setImage(screenShotPageId3, imageByte);

                        PlayFunction.screenShotSyncState = ScreenShotSyncState.Receiver;
                        PlayFunction.CalvaVo.ScreenShotButtonBoardControl.reset();
                    }

                    break;
                #endregion

                #region ExecuteCommand_StartExam
                case 1300:
                    // Exam payload is "examUID;page" in UTF-8.
                    string d = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                    d ="" + d;

                    string[] result = d.Split(
                      new char[] { ';' });

                    // The exam UID is stored even if the page part is missing or not a number. In
                    // that case the error is logged, no page change is made, and the exam still
                    // starts.
                    Config.examUID = result[0];
                    try{
                        int page = int.Parse(result[1]);
                        PlayFunction.CalvaVo.GoToPage(page);
                   }catch(Exception e){
                        Utility.Utilities.Log(e.Message + e.StackTrace);
                   }

                    SyncExamButtonGrid2.Visibility = System.Windows.Visibility.Visible;
                    StudentExamBoardControl.startExam();									  					  
                    break;
                #endregion

                #region ExecuteCommand_EndExam                
                case 1301:
                    // Ending an exam only hides the student exam button grid.
                    SyncExamButtonGrid2.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                #endregion
            }
        }
        /// <summary>
        /// Picks an icon name for the Connect button from the connection role and IsHost, then
        /// calls setImage. The same is done for the second toolbar when rightSideiPadToolBar is
        /// set, where the None state uses a different icon name than the first toolbar. A button
        /// that is not a Buttons.Connect is skipped.
        /// </summary>
        public void ChangeConnectButtonImage()
        {
            Buttons.Connect btn = Buttons.ButtonController.Controller.Buttons["Connect"] as Buttons.Connect;
            if (btn != null)
            {
                switch (PlayFunction.SocketConnectState)
                {
                    case PlayFunction.SocketConnectStates.None:
                        btn.ImageFileName = "socketConnect";
                        break;
                    case PlayFunction.SocketConnectStates.Receiver:
                        if (PlayFunction.IsHost)
                            btn.ImageFileName = "icon5_2host";
                        else
                            btn.ImageFileName = "icon5_2";
                        break;
                    case PlayFunction.SocketConnectStates.Sender:
                        if (PlayFunction.IsHost)
                            btn.ImageFileName = "icon5_1host";
                        else
                            btn.ImageFileName = "icon5_1";
                        break;
                }
                btn.setImage();
            }


            if (Config.rightSideiPadToolBar)
            {
                Buttons.Connect btn2 = Buttons.ButtonController.Controller.Buttons2["Connect"] as Buttons.Connect;
                if (btn2 != null)
                {
                    switch (PlayFunction.SocketConnectState)
                    {
                        case PlayFunction.SocketConnectStates.None:
                            btn2.ImageFileName = "icon5";
                            break;
                        case PlayFunction.SocketConnectStates.Receiver:
                            if (PlayFunction.IsHost)
                                btn2.ImageFileName = "icon5_2host";
                            else
                                btn2.ImageFileName = "icon5_2";
                            break;
                        case PlayFunction.SocketConnectStates.Sender:
                            if (PlayFunction.IsHost)
                                btn2.ImageFileName = "icon5_1host";
                            else
                                btn2.ImageFileName = "icon5_1";
                            break;
                    }
                    btn2.setImage();
                }
            }

        }
    }   
}
