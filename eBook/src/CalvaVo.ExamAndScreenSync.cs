/*
 * Trims a saved record XML down to one page, wires the exam and sync buttons, decides when slice
 * audio and background music play, and captures and sends screen snapshots to the other end. The
 * screen-sync path starts at setScreenShotTimer, which after 0.6 s calls
 * sendScreenSyncMessageShowScreenshot. That method asks checkNeedScreenShot, which in
 * Presentation2 mode calls sheetToIndex to find the visible left and right pages. It then renders
 * BorderLeft, encodes it with EncodeJpeg, reads the bytes back with ReadFully and sends them
 * base64-encoded through eBookCommunication. Other outward messages go through PlayController
 * events or browser script calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Windows.Media.Imaging;
using SilverlightLearningRecord;
using System.IO;
using System.Text;
using eBook.Model;
using eBook.Utility;
using eBook.Buttons;
using System.Windows.Browser;
using eBook.Control;
using System.Diagnostics;
using static eBook.Sync.EnumData;
using eBook.Sync;
using System.Windows.Media.Effects;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using FluxJpeg.Core;
namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        /// <summary>
        /// Static, so shared by every CalvaVo instance.
        /// </summary>
        public static IProject presentationProject = null;
        /// <summary>
        /// Static, so one value is shared by every CalvaVo instance.
        /// </summary>
        public static bool usepracticeProject = false;

        /// <summary>
        /// Static and shared like presentationProject; btnStudentStartExam_Click reads it and acts
        /// only when it holds a DefaultProject.
        /// </summary>
        public static IProject practiceProject = null;//自我演練
        #region 恢復root畫面
        /// <summary>
        /// Edits the given element in place and returns that same element. Record_C is dropped
        /// entirely. Under Record_B/DocumentElement, only SimMAGIC entries whose StepID equals page
        /// are kept, and the same filter is applied to the Group children of
        /// InteractionObjectGroupList. For example, with page 3 and SimMAGIC StepIDs 1, 3, 3 and 5,
        /// the two entries with StepID 3 remain.
        /// </summary>
        private XElement getPageRecord(XElement xml, int page)
        {
            int stepId = page;

            // Record_C
            XElement recordC = xml.Element("Record_C");
            if (recordC != null)
                recordC.Remove();

            // Record_B
            XElement recordB = xml.Element("Record_B");
            // Matches are gathered first and removed in a second loop, because removing nodes
            // while Elements() is being enumerated would disturb the enumeration.
            List<XElement> willRemoveAList = new List<XElement>();
            // A missing Record_B or DocumentElement, or a StepID that is not an integer, throws
            // here. The exception is only logged, and the group filtering below still runs.
            try
            {
                XElement docElem = recordB.Element("DocumentElement");
                XElement simMagic;
                string stepIDX;

                foreach(XElement n in docElem.Elements("SimMAGIC"))
                {
                    simMagic = n;
                    stepIDX = simMagic.Element("StepID").Value;
                    if(int.Parse(stepIDX) != stepId)
                    {
                        willRemoveAList.Add(simMagic);
                    }
                }

                foreach(XElement n in willRemoveAList)
                {
                    simMagic = n;
                    simMagic.Remove();
                }
            }
            catch (Exception e)
            {
                eBook.Utility.Utilities.Log(e.Message + e.StackTrace);
            }

            // InteractionObjectGroupList
            XElement igl = xml.Element("InteractionObjectGroupList");
            // This part is outside any try, so a missing InteractionObjectGroupList, a Group
            // without a StepID attribute, or a non-numeric StepID throws to the caller.
            List<XElement> willRemoveBList = new List<XElement>();

            foreach (XElement n in igl.Elements("Group"))
            {
                XElement group;
                group = n;
                string stepIDX = group.Attribute("StepID").Value;
                if (int.Parse(stepIDX) != stepId)
                {
                    willRemoveBList.Add(group);
                }
            }

            foreach (XElement n in willRemoveBList)
            {
                XElement group;
                group = n;
                group.Remove();
            }

            return xml;
        }
        #endregion
        #region - New add function for show exam  -

        /// <summary>
        /// Sends the student start-edit page action carrying the practice project's current slice
        /// index as text, for example "4". Nothing is sent when practiceProject is null or not a
        /// DefaultProject.
        /// </summary>
        private void btnStudentStartExam_Click(object sender, RoutedEventArgs e)
        {
            DefaultProject project = null;
            project = practiceProject as DefaultProject;
            if (project != null)
                eBook.Model.PlayFunction.PlayController.ArisePageActionEvent(XmlActionType.acTe_StudentStartEdit, project.CurrentSliceIndex + "");
        }

        private void btnShowResult_Click(object sender, RoutedEventArgs e)
        {
            // Unlike btnShareResult_Click, this sends the WITHOUTSEND variant of the open-browser
            // sync message.
            eBook.Model.PlayFunction.PlayController.AriseApplicationSyncMessage("WEB_OPENBROWSER_WITHOUTSEND:"); 
        }

        private void btnShareResult_Click(object sender, RoutedEventArgs e)
        {
            eBook.Model.PlayFunction.PlayController.AriseApplicationSyncMessage("WEB_OPENBROWSER");
        }


        /// <summary>
        /// Shows the exam button grid and the teacher exam board together; hideSyncExamMenu
        /// collapses the same pair.
        /// </summary>
        public void showSyncExamMenu()
        {
            this.SyncExamButtonGrid1.Visibility = Visibility.Visible;
            this.TeacherExamBoardControl.Visibility = Visibility.Visible;
        }

        public void hideSyncExamMenu()
        {
            this.SyncExamButtonGrid1.Visibility = Visibility.Collapsed;
            this.TeacherExamBoardControl.Visibility = Visibility.Collapsed;
        }

        #endregion

        /// <summary>
        /// 檢查並撥放背景音樂
        /// </summary>
        public void checkPlayBGMusicBySlice()
        {
            
            // Audio is managed only while playing or when the project autoplays background music.
            // Otherwise the shared slice MediaElement1 is paused and background music is turned
            // off. When the current procedure is not a GeneralProcedureSlice, nothing is changed.
            if (eBook.Model.PlayFunction.playState == PlayState.Playing || ((DefaultProject)(this.CurrentProject)).AutoplayBackgroundMusic)
            {

                if ( ((DefaultProject)(this.CurrentProject)).CurrentProcedure is GeneralProcedureSlice)
                {
                    GeneralProcedureSlice gps = ((DefaultProject)(this.CurrentProject)).CurrentProcedure as GeneralProcedureSlice;

                    //有解說音訊或影片,暫停背景音樂
                    bool isPauseBackground = false;

                    // Searches the ImageSections on the current motherboard for a playing video, a
                    // playing introduction video, or a playing dialogue or post audio. The first
                    // hit sets isPauseBackground and stops both loops.
                    DefaultMotherboard dmb = ((DefaultProject)(this.CurrentProject)).CurrentProcedure.Motherboard as DefaultMotherboard;
                    if (dmb != null)
                    {
                        foreach (UIElement ui in dmb.Children)
                        {
                            if (isPauseBackground) break;
                            if (ui is ImageSection)
                            {
                                ImageSection sec = ui as ImageSection;
                                foreach (UIElement ui2 in sec.Children)
                                {
                                    if (ui2 is VideoObject)
                                    {
                                        //有影片在撥放
                                        if ((ui2 as VideoObject).isPlaying)
                                        {
                                            isPauseBackground = true;
                                            break;
                                        }

                                    }
                                    else if (ui2 is IntroductionObject)
                                    {
                                        //有解說音訊或影片
                                        if ((ui2 as IntroductionObject).hasVideoAndPlaying())
                                        {
                                            isPauseBackground = true;
                                            break;
                                        }
                                    }
                                    else if (ui2 is AdditionalFileObject)
                                    {
                                        //對白 或推文
                                        AdditionalFileObject file = ui2 as AdditionalFileObject;
                                        if (file.audioElementPlaying)
                                        {
                                            isPauseBackground = true;
                                            break;
                                        }
                                    }
                                }//foreach (UIElement ui2 in sec.Children)
                            }//if (ui is ImageSection)
                        }//foreach (UIElement ui in dmb.Children)


                        //遍利所有section ,進行 slice的音訊撥放
                        foreach (UIElement ui in ((DefaultMotherboard)gps.Motherboard).Children)
                        {
                            ImageSection sec = ui as ImageSection;
                            //檢查並撥放Slice 音樂
                            if (sec != null)
                            {
                                if (sec.AudioFileName != "")
                                {     
                                    //撥放slice自己的音樂                         
                                    if (!isPauseBackground)                                    
                                    {
                                        eBook.Model.PlayFunction.PlayController.MediaElement1.AutoPlay = true;    
                                        eBook.Model.PlayFunction.PlayController.MediaElement1.Play(); 
                                    }
                                    else
                                    {
                                        eBook.Model.PlayFunction.PlayController.MediaElement1.Pause(); 
                                    }
                                        
                                }
                            }
                            
                        }
                    }//if (dmb != null)

                    // Background music plays only when the slice sets PlayBackgroundMusic to "1"
                    // and no other media is playing; any other case turns it off.
                    if (gps.PlayBackgroundMusic == "1" && !isPauseBackground)
                    {
                        eBook.Model.PlayFunction.PlayController.PlayBackgroundMusic(true);
                    }
                    else
                    {
                        eBook.Model.PlayFunction.PlayController.PlayBackgroundMusic(false);
                    }
                }//if ( ((DefaultProject)(this.CurrentProject)).CurrentProcedure is GeneralProcedureSlice)
            }//if (eBook.Model.PlayFunction.playState == PlayState.Playing || ((DefaultProject)(this.CurrentProject)).AutoplayBackgroundMusic)
            else
            {
                eBook.Model.PlayFunction.PlayController.MediaElement1.Pause();
                eBook.Model.PlayFunction.PlayController.PlayBackgroundMusic(false);
            }
        }

        public void setSliceAudioState(bool  canPlay )
        { 
        }
 
       

        /// <summary>
        /// Throttles the browser notification to at most one call per 10 seconds, using the preTime
        /// tick stamp. For example, a move 4 s after the last call returns early, while a move 12 s
        /// after it invokes ebookMouseMove and resets preTime. Script errors are logged, not
        /// thrown.
        /// </summary>
        private void LayoutRoot_MouseMove(object sender, MouseEventArgs e)
        {
            TimeSpan ts = new TimeSpan(DateTime.Now.Ticks - preTime);
            if (ts.TotalSeconds < 10)
            {
                return;
            }
            preTime = DateTime.Now.Ticks;

            try
            {
                System.Windows.Browser.HtmlPage.Window.Invoke("ebookMouseMove");

            }
            catch (Exception ee)
            {
                eBook.Utility.Utilities.Log(ee.Message + ee.StackTrace);
            }
        }

        



        /// <summary>
        /// 將目前ToolBar中的縮放比例與螢幕中心與其他端同步
        /// </summary>
        public void SendScaleAndScrollMotherBoard(string sc, string sh)
        {
            string scaleStr;

            if (!string.IsNullOrEmpty(sc))
                scaleStr = sc;
            else
                scaleStr = ToolBar.Slider.Value.ToString();


            string shiftStr;
            if (!string.IsNullOrEmpty(sh))
                shiftStr = sh;
            else
                shiftStr = getCurrentShifValue();
  

              eBook.Model.PlayFunction.PlayController.ArisePageActionEvent(XmlActionType.acPg_SyncScaleAndMove, scaleStr + ";" + shiftStr);

        }

        #region 新模式連動
        /// <summary>
        /// 將Sheet編號轉為Index
        /// </summary>
        /// <param name="sheet"></param>
        public void sheetToIndex(int sheet)
        {
            if (eBook.Model.PlayFunction.OpMode == OperationMode.Presentation2)
            {
                string pageTurnMode = (CurrentProject as DefaultProject).PageTurnMode;
                switch (pageTurnMode)
                {
                    case "left":
                        {
                            if (sheet == 0)
                            {
                                SheetLeftPageIndex = -1; //-1 為空白頁
                                SheetRightPageIndex = 0;
                            }
                            else
                            {
                                if (sheet * 2 - 1 < CurrentProject.ProcedureList.ProcedureSlice.Count) //左頁
                                    SheetLeftPageIndex = sheet * 2 - 1;
                                else
                                    SheetLeftPageIndex = -1;

                                if (sheet * 2 < CurrentProject.ProcedureList.ProcedureSlice.Count)//右頁
                                    SheetRightPageIndex = sheet * 2;
                                else
                                    SheetRightPageIndex = -1;
                            }
                        }//left
                        break;


                    case "right":
                        {
                            if (sheet == 0)
                            {
                                SheetLeftPageIndex = 0; //0為封面
                                SheetRightPageIndex = -1;//-1 為空白頁
                            }
                            else
                            {
                                if (sheet * 2 - 1 < CurrentProject.ProcedureList.ProcedureSlice.Count)
                                    SheetRightPageIndex = sheet * 2 - 1;
                                else
                                    SheetRightPageIndex = -1;

                                if (sheet * 2 < CurrentProject.ProcedureList.ProcedureSlice.Count)
                                    SheetLeftPageIndex = sheet * 2;
                                else
                                    SheetLeftPageIndex = -1;
                            }
                        }//right
                        break;

                }
            }

        }
        #endregion


       


        #region FloatableWindowDialog 功能
        /// <summary>
        /// 從JS端傳入筆記列表
        /// </summary>
        /// <param name="xmlstr"></param>
        public void FeedNoteList(string xmlstr)
        {
            try
            {
              
                NoteSwitchSelector = new View.NoteListeSelectorView();
               NoteSwitchSelector.SetNoteList(xmlstr);

                NoteSwitchSelector.Show();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Error:\n" + ex.Message);
            }

        }
        #endregion


        

        /// <summary>
        /// 設定下次快照截圖時間
        /// </summary>
        public void setScreenShotTimer()
        {
            if (ButtonController.Controller.GetButton("ScreenShot") == null)
                return;
            if (PlayFunction.screenShotType == DrawingType.None)
                return;
            if (screenShotTimer != null)
            {
                screenShotTimer.Stop();
                screenShotTimer = null;
            }
            screenShotTimer= new DispatcherTimer();

            //截圖時間設定為0.6秒
            screenShotTimer.Interval = new TimeSpan(0, 0, 0, 0, 600);
            screenShotTimer.Tick += (ss, ee) =>
            {
                sendScreenSyncMessageShowScreenshot();
                screenShotTimer.Stop();
            };
            screenShotTimer.Start();
        }
        /// <summary>
        /// 檢查是否需要快照截圖
        /// </summary>
        /// <returns></returns>
        public bool checkNeedScreenShot()
        {
            bool isNeedScreenShot = false;
            DefaultProject pro = null;
            pro = presentationProject as DefaultProject;

            if (eBook.Model.PlayFunction.OpMode == OperationMode.Presentation2)
            {

                int sheet = PlayFunction.CalvaVo.getSheetindex();
                sheetToIndex(sheet);

                if (SheetLeftPageIndex >= 0)
                {
                    //左頁為一般頁面
                    isNeedScreenShot = pro.ProcedureList.ProcedureSlice[SheetLeftPageIndex].Motherboard.checkNeedScreenShot();

                }
                if (!isNeedScreenShot)
                {
                    //右頁有一般頁面
                    if(SheetRightPageIndex >= 0 && SheetRightPageIndex < pro.ProcedureList.ProcedureSlice.Count)
                        isNeedScreenShot = pro.ProcedureList.ProcedureSlice[SheetRightPageIndex].Motherboard.checkNeedScreenShot();

                }


            }
            else
            {
                //一般的情況
                //生成縮圖影像            
                if (pro != null)
                {
                    isNeedScreenShot = pro.CurrentProcedure.Motherboard.checkNeedScreenShot();
                }
            }
            return isNeedScreenShot;
        }
        
        public void sendScreenSyncMessageShowScreenshot()
        {
            // Only the sender side captures snapshots; on other sides this method does nothing.
            if (PlayFunction.screenShotSyncState == ScreenShotSyncState.Sender)
            {
                //檢查目前客戶端畫面是否需要撅取螢幕快照
                if (!checkNeedScreenShot()) return;


                // Renders the BorderLeft element with no transform into a bitmap of its current
                // pixels.
                WriteableBitmap wb = new WriteableBitmap(BorderLeft, null);
                MemoryStream ms = new System.IO.MemoryStream();
                EncodeJpeg(wb, ms);
                // EncodeJpeg leaves the stream position at the end, and ReadFully rewinds it
                // before copying the bytes out.
                byte[] imgB = ReadFully(ms);


                ms.Flush();
                ms.Close();

                string base64String = Convert.ToBase64String(imgB, 0, imgB.Length);
                DataPackageFormat data = new DataPackageFormat(MessageDataType.messageDataTypeScreenSyncMessage, XmlActionType.acSc_ScreenShot, null);
                data.ScreenshotImageString = base64String;
                // The package carries the base64 text both as a string and as UTF-8 bytes of that
                // same text. It is sent only when eBookCommunication exists.
                data.ScreenshotImageStringByte = (new UTF8Encoding()).GetBytes(base64String);
                if (eBook.Model.PlayFunction.CalvaVo.eBookCommunication != null)
                    eBook.Model.PlayFunction.CalvaVo.eBookCommunication.CommandToWPFWithPackage(data);


            }
        }

        /// <summary>
        /// 通知Server隱藏快照截圖
        /// </summary>
        public void sendScreenSyncMessageHideScreenshot()
        {
            // Sends an empty-payload screen-sync package; nothing is sent when eBookCommunication
            // is null.
            DataPackageFormat data = new DataPackageFormat(MessageDataType.messageDataTypeScreenSyncMessage, XmlActionType.acSc_HideScreenShot, null);

            if (eBook.Model.PlayFunction.CalvaVo.eBookCommunication != null)
                eBook.Model.PlayFunction.CalvaVo.eBookCommunication.CommandToWPFWithPackage(data);

        }


        /// <summary>
        /// 通知Server請求快照截圖
        /// </summary>
        public void sendScreenSyncMessageRequestScreenshot()
        {
            DataPackageFormat data = new DataPackageFormat(MessageDataType.messageDataTypeScreenSyncMessage, XmlActionType.acSc_RequestScreenShot, null);

            if (eBook.Model.PlayFunction.CalvaVo.eBookCommunication != null)
                eBook.Model.PlayFunction.CalvaVo.eBookCommunication.CommandToWPFWithPackage(data);

        }


        /// <summary>
        /// Unpacks each premultiplied ARGB int into four bytes in A, R, G, B order. For example,
        /// 0xFF102030 becomes FF, 10, 20, 30. The output length is 4 × width × height.
        /// </summary>
        public byte[] ToByteArray(WriteableBitmap bmp)
        {
            int width = bmp.PixelWidth;
            int height = bmp.PixelHeight;
            // From the sample we found in "WritableBitmapEx" we can get the pixel data in an array so we fill an array with the pixel data :
            int[] p = bmp.Pixels;
            int len = p.Length;
            var result = new byte[4 * width * height];
            for (int i = 0, j = 0; i < len; i++, j += 4)
            {
                int color = p[i];
                result[j + 0] = (byte)(color >> 24); // A
                result[j + 1] = (byte)(color >> 16); // R
                result[j + 2] = (byte)(color >> 8);  // G
                result[j + 3] = (byte)(color);       // B
            }
            return result; // return the byte array
        }


        /// <summary>
        /// Splits the row-major pixel ints into three byte planes indexed [x, y] and drops alpha.
        /// For example, with W = 4, pixel (1, 2) is read from index 4·2+1 = 9. The planes are then
        /// encoded as RGB at quality 100 into destinationStream, leaving the stream positioned
        /// after the written data.
        /// </summary>
        public  void EncodeJpeg(WriteableBitmap bmp, Stream destinationStream)
        {
            int W = bmp.PixelWidth;
            int H = bmp.PixelHeight;
            int channels = 3; // RGB
            byte[][,] raster = new byte[channels][,];
            for (int channel = 0; channel < channels; channel++)
            {
                raster[channel] = new byte[W, H];
            }
            for (int y = 0; y < H; y++)
            {
                for (int x = 0; x < W; x++)
                {
                    int pixel = bmp.Pixels[W * y + x];
                    // Red
                    raster[0][x, y] = (byte)(pixel >> 16);
                    // Green
                    raster[1][x, y] = (byte)(pixel >> 8);
                    // Blue
                    raster[2][x, y] = (byte)(pixel);
                }
            }


            // The bitmap is cleared once its pixels have been copied into the raster, so the
            // caller's bitmap is blank after encoding.
            bmp.Clear();
            bmp = null;
            ColorModel model = new ColorModel { colorspace = ColorSpace.RGB };

            FluxJpeg.Core.Image img = new FluxJpeg.Core.Image(model, raster);

            FluxJpeg.Core.Encoder.JpegEncoder encoder = new FluxJpeg.Core.Encoder.JpegEncoder(img, 100, destinationStream);
            encoder.Encode();
        }


        /// <summary>
        /// Rewinds the stream to its start and copies it in 16 KB chunks until Read returns 0, so
        /// the input must be seekable. It returns the whole content, regardless of where the stream
        /// position was before the call.
        /// </summary>
        public static byte[] ReadFully(Stream input)
        {
            // Rewind back to start
            input.Seek(0, SeekOrigin.Begin);
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

     

        /// <summary>
        /// 從SL端將log寫入文字檔
        /// </summary>
        /// <param name="logStr">要寫入的log字串</param>
        public void silverlightWirteLog(string logStr)
        {
            // Hands the text to the page's silverlightWirteLog script function. Any exception from
            // the script call is caught and ignored, so logging does not interrupt the caller.
            try
            {
                System.Windows.Browser.HtmlPage.Window.Invoke("silverlightWirteLog", new string[]{logStr});
            }
            catch (Exception ex)
            {
                
            }
        }

        #region AnimationMessageBox Call Function 
        /// <summary>
        /// Passes the text to the shared AnimationMessageBox held by PlayFunction.
        /// </summary>
        public void showAnimationMessageBox(string str)
        {
            PlayFunction.AnimationMessageBox.CallShow(str);              
        }  
        #endregion
    }
}
