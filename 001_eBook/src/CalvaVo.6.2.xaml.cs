using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Xml.Linq;
using System.IO.IsolatedStorage;
using System.Windows.Ink;
using eBook.Buttons;
using eBook.Control;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using ImageTools.IO.Gif;
using SLMitsuControls;
using System.Windows.Browser;
using WAVMss;
using eBook.Utility;

namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        //新增投影片的project
        static public IProject presentationProject = null;
        static public IProject practiceProject = null;
        static public IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();

        /// <summary>
        /// Finishes the press-drag-release on a page canvas. Only acts when the press landed on a
        /// page board and the tool is not paint, fill or thumb; each branch clears downMotherBoard
        /// so a later release does nothing until the next press.
        /// </summary>
        private void CanvasBase_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (downMotherBoard != null && PlayFunction.DrawingType != DrawingType.Paint && PlayFunction.DrawingType != DrawingType.Fill && PlayFunction.DrawingType != DrawingType.Thumb)//再按住mainboard移動出來的情況
            {
                // Picture, video and GIF placement share one pattern: add the pending object at
                // the release point, tie it to the current sheet unless on the drawing board, mark
                // the project dirty, then reset the insert state.
                if (PlayFunction.objectInsertType == ObjectInsertType.Picture)
                {
                    WhiteboardObjectBaseV2 picObj = PlayFunction.InsertedPictureObjectV2;
                    if (picObj != null)
                    {
                        downMotherBoard.Children.Add(picObj);
                        picObj.OBJ_X = e.GetPosition(downMotherBoard).X;
                        picObj.OBJ_Y = e.GetPosition(downMotherBoard).Y;
                        // On the drawing board the object keeps no page or sheet link, so it is
                        // not moved when pages turn.
                        if (!onDrawingBoard)
                        {
                            picObj.LPage = LeftMotherBoard;
                            picObj.RPage = RightMotherBoard;
                            picObj.SheetOwner = getSheetindex();
                            picObj.setLocation();
                        }
                        
                        //newePub儲存用
                        (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                    }

                    // The video branch also clears InsertedPictureObject rather than a video
                    // field, so the pending video object is left set after placement.
                    PlayFunction.InsertedPictureObject = null;
                    PlayFunction.objectInsertType = ObjectInsertType.None;
                    PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                    PlayFunction.DrawingType = DrawingType.None;
                    downMotherBoard = null;
                }

                else if (PlayFunction.objectInsertType == ObjectInsertType.Video)
                {
                    WhiteboardObjectBaseV2 picObj = PlayFunction.InsertedVideoObjectV2;
                    if (picObj != null)
                    {
                        downMotherBoard.Children.Add(picObj);
                        picObj.OBJ_X = e.GetPosition(downMotherBoard).X;
                        picObj.OBJ_Y = e.GetPosition(downMotherBoard).Y;
                        if (!onDrawingBoard)
                        {
                            picObj.LPage = LeftMotherBoard;
                            picObj.RPage = RightMotherBoard;
                            picObj.SheetOwner = getSheetindex();
                            picObj.setLocation();
                        }
                        
                        //newePub儲存用
                        (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                    }

                    PlayFunction.InsertedPictureObject = null;
                    PlayFunction.objectInsertType = ObjectInsertType.None;
                    PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                    PlayFunction.DrawingType = DrawingType.None;
                    downMotherBoard = null;
                }
                else if (PlayFunction.objectInsertType == ObjectInsertType.Gif)
                {
                    WhiteboardObjectBaseV2 picObj = PlayFunction.InsertedGifObjectV2;
                    if (picObj != null)
                    {
                        downMotherBoard.Children.Add(picObj);
                        picObj.OBJ_X = e.GetPosition(downMotherBoard).X;
                        picObj.OBJ_Y = e.GetPosition(downMotherBoard).Y;
                        if (!onDrawingBoard)
                        {
                            picObj.LPage = LeftMotherBoard;
                            picObj.RPage = RightMotherBoard;
                            picObj.SheetOwner = getSheetindex();
                            picObj.setLocation();
                        }
                       
                        //newePub儲存用
                        (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                    }

                    // The GIF branch likewise clears InsertedPictureObject, leaving
                    // InsertedGifObjectV2 set.
                    PlayFunction.InsertedPictureObject = null;
                    PlayFunction.objectInsertType = ObjectInsertType.None;
                    PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                    PlayFunction.DrawingType = DrawingType.None;
                    downMotherBoard = null;
                }
                else
                    if (PlayFunction.objectInsertType == ObjectInsertType.Sticky)
                    {
                        // A new sticky note is always 200 by 150 with its top-left corner at the
                        // release point; the size and the boundary rectangle must agree.
                        TextObjectV3 textObj = new TextObjectV3();
                        textObj.Type = "Sticky";
                        textObj.IsMoveable = true;
                        textObj.IsChangeable = true;
                        textObj.IsEraseable = true;
                        textObj.IsSizeable =  true;//可改大小
                        textObj.SetSize(new Point(0, 0), new Point(200, 150));
                        Rect rect = new Rect();
                        rect.X = e.GetPosition(downMotherBoard).X;
                        rect.Y = e.GetPosition(downMotherBoard).Y;
                        rect.Width = 200;
                        rect.Height = 150;
                        textObj.BoundaryPoint = rect;
                        downMotherBoard.Children.Add(textObj);
                        textObj.OBJ_X = e.GetPosition(downMotherBoard).X;
                        textObj.OBJ_Y = e.GetPosition(downMotherBoard).Y;
                        //設定每個物件所在的頁面
                        if (!onDrawingBoard)  
                        {
                            textObj.LPage = LeftMotherBoard;
                            textObj.RPage = RightMotherBoard;
                            textObj.SheetOwner = getSheetindex();
                            textObj.setLocation();
                        }
                        // Here InsertedGifObject is cleared and downMotherBoard is not, unlike the
                        // other insert branches.
                        PlayFunction.InsertedGifObject = null;
                        PlayFunction.objectInsertType = ObjectInsertType.None;
                        PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                        PlayFunction.DrawingType = DrawingType.None;

                        //newePub儲存用
                        (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                    }
                    else if (PlayFunction.objectInsertType == ObjectInsertType.Attachment)
                    {
                        // Attachments are always tied to the current sheet, even on the drawing
                        // board, and this branch neither marks the project dirty nor resets the
                        // screen state.
                        downMotherBoard.Children.Add(PlayFunction.InsertedObjectV2);
                        PlayFunction.InsertedObjectV2.LPage = LeftMotherBoard;
                        PlayFunction.InsertedObjectV2.RPage = RightMotherBoard;
                        PlayFunction.InsertedObjectV2.OBJ_X = e.GetPosition(downMotherBoard).X;
                        PlayFunction.InsertedObjectV2.OBJ_Y = e.GetPosition(downMotherBoard).Y;
                        PlayFunction.InsertedObjectV2.SheetOwner = getSheetindex();
                        PlayFunction.InsertedObjectV2.setLocation();
                        PlayFunction.InsertedObjectV2 = null;
                        PlayFunction.objectInsertType = ObjectInsertType.None;
                    }
                
                    else if (PlayFunction.ScreenOpState == ScreenOpState.PartialZoomIn)
                    {
                        
                        // The zoom rectangle drawn by the drag becomes the new scale, then the
                        // drag tool is reselected so the next press pans the book.
                        WhiteboardObjectBaseV2 newZoomInObj = WhiteboardDrawing.endDraw();
                        PlayFunction.ChangeScale(newZoomInObj, EventArgs.Empty);

                        PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;

                        DargBook dargBook = new DargBook();
                        dargBook.click();

                        //將來源按鈕的buttonState 設回drag狀態
                        buttonImageControl.ChangeImage();
                    }
                    else
                        if (PlayFunction.DrawingType != DrawingType.None)
                        {
                            switch (PlayFunction.DrawingType)
                            {
                                case DrawingType.Erase:
                                    // The erase rectangle is only a selector; it is deleted before
                                    // the objects it covered are removed.
                                    WhiteboardObjectBaseV2 newSelectObj = WhiteboardDrawing.endDraw();

                                    newSelectObj.Delete();
                                    bool isdelete = true;
                                    // With two or more objects under the rectangle the user must
                                    // confirm; cancelling restores them, while a single object is
                                    // removed without asking.
                                    if (WhiteboardDrawing.EraseCount >= 2)
                                    {
                                        MessageBoxResult result = MessageBox.Show(Localization.ConfirmToDeleteSelectedObjs, Localization.ConfirmBeforeDelete, MessageBoxButton.OKCancel);
                                        if (result == MessageBoxResult.OK)
                                        {
                                            isdelete = true;
                                        }
                                        else
                                        {
                                            isdelete = false;
                                            WhiteboardDrawing.EraseingCancle();
                                        }
                                    }
                                    if (isdelete)
                                    {
                                        WhiteboardDrawing.EraseingChangeOpacity(true);
                                    }
                                    break;
                                case DrawingType.Capture:
                                    //抓圖完要執行
                                    WhiteboardObjectBaseV2 newCaptureObj = WhiteboardDrawing.endDraw();
                                    // The capture frame is removed first so its outline does not
                                    // appear in the captured picture.
                                    newCaptureObj.Delete();

                                    // The capture rectangle uses the frame's position and size in
                                    // downMotherBoard coordinates.
                                    PlayFunction.CalvaVo.cb.SetCapturePicture(downMotherBoard, new System.Windows.Rect(newCaptureObj.OBJ_X, newCaptureObj.OBJ_Y, newCaptureObj.OBJ_W, newCaptureObj.OBJ_H));

                                    PlayFunction.CalvaVo.cb.Visibility = System.Windows.Visibility.Visible;
                                    PlayFunction.DrawingType = DrawingType.None;
                                    string curPath = "/eBook;component/Images/CAMERA.mp3";
                                    PlayFunction.CalvaVo.MediaElement2.Source = new Uri(curPath, UriKind.Relative);
                                    PlayFunction.CalvaVo.MediaElement2.Play();
                                    PlayFunction.DrawingType = DrawingType.None;
                                    PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;

                                    //將來源按鈕的buttonState 設回drag狀態
                                    buttonImageControl.ChangeImage();
                                    break;
                                default:
                                    WhiteboardObjectBaseV2 newObj = WhiteboardDrawing.endDraw();
                                    // Tiny strokes from a click are dropped: a shape is kept when
                                    // its height or width exceeds 10 units, so a 5 by 5 drag is
                                    // discarded.
                                    if (((newObj is TextObjectV3) && (newObj.OBJ_H > 40)) || (newObj.OBJ_H > 10) || (newObj.OBJ_W > 10))
                                    {
                                        if (onDrawingBoard)
                                        {
                                            newObj.SheetOwner = -1;
                                            downMotherBoard.Children.Add(newObj);
                                        }
                                        else
                                        {
                                            newObj.SheetOwner = getSheetindex();
                                            newObj.LPage = LeftMotherBoard;
                                            newObj.RPage = RightMotherBoard;
                                            double objLeft;
                                            // A negative ScaleX means the shape was drawn right to
                                            // left, so its left edge is OBJ_X minus OBJ_W; for
                                            // OBJ_X 300 and OBJ_W 120 the left edge is 180.
                                            if (newObj.st.ScaleX < 0)
                                                objLeft = newObj.OBJ_X - newObj.OBJ_W;
                                            else
                                                objLeft = newObj.OBJ_X;

                                            // A shape starting left of the board, or in
                                            // presentation mode running past its right edge, goes
                                            // on the overlay canvas spanning both pages.
                                            if ((PlayFunction.OpMode == OperationMode.Presentation && objLeft + newObj.OBJ_W > downMotherBoard.Width) || objLeft  < 0)
                                            {
                                                if (objLeft < 0)
                                                {
                                                    // The overlay canvas starts at the left page, so a
                                                    // shape drawn on the right page is shifted by the
                                                    // left page width; for a 500-wide left page, X of
                                                    // -40 becomes 460.
                                                    newObj.OBJ_X += LeftMotherBoard.Width;
                                                }
                                                OverPageCanvas.Children.Add(newObj);
                                                newObj.isOverPage = true;
                                            }
                                            else
                                            {
                                                downMotherBoard.Children.Add(newObj);
                                            }
                                            newObj.setLocation();
                                        }

                                        //操作完成後回到物件選取狀態
                                        if (PlayFunction.DrawingType == DrawingType.Text|| PlayFunction.DrawingType==DrawingType.LineNotes )
                                        {
                                            PlayFunction.DrawingType = DrawingType.None;
                                            PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                                            buttonImageControl.ChangeImage();
                                        }
                                    }
                                    break;
                            }
                            // The page is marked dirty even when a stroke was too small to keep.
                            _isDirty = true;
                            downMotherBoard = null;
                        }
            }
        }

        private void InkPresenter_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Images inside the ink area, such as its buttons, are shown only while the pointer is
            // over it.
            foreach (UIElement ue in (sender as InkPresenter).Children)
            {
                if (ue is Image)
                {
                    ((ue) as Image).Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        private void InkPresenter_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            foreach (UIElement ue in (sender as InkPresenter).Children)
            {
                if (ue is Image)
                {
                    ((ue) as Image).Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        private void btnExitEbook_Click(object sender, RoutedEventArgs e)
        {
            // The shown region name is en for en-US, but the culture is always switched to English
            // regardless of region.
            CultureInfo zone = Thread.CurrentThread.CurrentCulture;
            string region = zone.ToString();
            if (region == "en-US")
            {
                region = "en";
            }
            LanguageResource lr = base.Resources["Resource"] as LanguageResource;
            lr.ChangeCulture("en");
            MessageBox.Show("Language: " + region);
        }


        /// <summary>
        /// Asks before closing only when the project or this page has unsaved changes; cancelling
        /// keeps the window open, and with nothing to save it closes at once.
        /// </summary>
        public void SaveAndExit()
        {
            bool _isDirty2 = false;
            //判斷是否有要另存的內容
            if ((CurrentProject as DefaultProject).IsDirty || this._isDirty)
            {
                this._isDirty = true;
            }
            if (this._isDirty)
            {
                _isDirty2 = true;
            }
            if (_isDirty2)
            {
                if (MessageBox.Show(Localization.SaveAndExit, "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // OnBookSave runs before the profile is written so media objects can store
                    // their state first.
                    if (PlayFunction.OnBookSave != null) PlayFunction.OnBookSave(this, EventArgs.Empty);
                    this.SaveProfile();
                    MessageBox.Show(Localization.ExitAfterSave);
                    HtmlPage.Window.Invoke("Windowclose");
                }
            }
            else
            { HtmlPage.Window.Invoke("Windowclose"); }
        }
        /// <summary>
        /// Writes the user's annotations and the bookmarks on the base canvas to isolated storage
        /// as the login name plus .xml, then clears both dirty flags.
        /// </summary>
        private void SaveProfile()
        {
            string fileName = PlayFunction.LoginUserName + ".xml";

            var overPageObjects = from e in CanvasBase.Children
                                  where e is BookMarkObject
                                  select e as BookMarkObject;

            (PlayFunction.PlayController.Project as DefaultProject).SaveSetting(fileName, overPageObjects);
            this._isDirty = false;
            (CurrentProject as DefaultProject).IsDirty = false;
        }

        private void btnSaveToExternal_Click(object sender, EventArgs e)
        {
            SaveFunction();
        }
        public void SaveFunction()
        {
            //要先處理特殊的mediaElement
            if (PlayFunction.OnBookSave != null) PlayFunction.OnBookSave(this, EventArgs.Empty);
            // With external saving on, the profile is first saved to isolated storage and then
            // copied as UTF-8 into the chosen file; cancelling the dialog saves nothing.
            if (Config.SaveToExternal == "1")
            {
                SaveFileDialog sd = new SaveFileDialog();
                sd.DefaultExt = ".xml";
                sd.Filter = "XML File|*.xml";
                if (sd.ShowDialog() == true)
                {
                    SaveProfile();

                    string fileName = PlayFunction.LoginUserName + ".xml";
                    // 先判斷是否有此檔案
                    if (GlobalSetting.eBookIsolatedStorage.FileExists(fileName))
                    {
                        // 將資料拉出來
                        string content = IsolatedStorageFileIO.GetFileContent(GlobalSetting.eBookIsolatedStorage, fileName);

                        // 寫入到指定的目錄底下
                        using (Stream strmWriter = sd.OpenFile())
                        {
                            using (StreamWriter sw = new StreamWriter(strmWriter, Encoding.UTF8))
                            {
                                sw.Write(content);
                                sw.Close();
                            }
                            strmWriter.Close();
                        }
                    }
                    MessageBox.Show(Localization.Saved);
                    this._isDirty = false;
                }
            }
            else
            {
                SaveProfile();
                MessageBox.Show(Localization.Saved);
                this._isDirty = false;
            }
        }

        private void btnLoadFromExternal_Click(object sender, EventArgs e)
        {
            LoadFunction();
        }

        public void LoadFunction()
        {
            // With external loading on, the chosen XML replaces the user's stored profile only if
            // its project name matches the open project.
            if (Config.LoadFromExternal == "1")
            {
                OpenFileDialog od = new OpenFileDialog();
                od.Filter = "XML File|*.xml";


                //用來判斷是否為正確的Xml來源
                string strGetProjectName = string.Empty;
                if (od.ShowDialog() == true)
                {
                    using (Stream strmRdr = od.File.OpenRead())
                    {
                        using (StreamReader sr = new StreamReader(strmRdr, Encoding.UTF8))
                        {
                            string strXml = ((string)(sr.ReadToEnd()));
                            // Malformed XML makes Parse throw here; a file lacking the expected
                            // elements keeps the empty name and is rejected below.
                            XDocument xdoc = XDocument.Parse(strXml);

                            //判斷是否為正確的Xml來源
                            if (xdoc.Element("Dorsatro.EzSTEP") != null)
                            {
                                if (xdoc.Element("Dorsatro.EzSTEP").Element("Project") != null)
                                {
                                    if (xdoc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata") != null)
                                    {
                                        XElement xeProjectMetaData = xdoc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata");
                                        //用來判斷是否為正確的Xml來源
                                        strGetProjectName = xeProjectMetaData.Attribute("Name").Value;

                                    }
                                }
                            }

                            if (strGetProjectName != CurrentProject.ProjectMetaData.Name)
                            {
                                MessageBox.Show(Localization.ErrorFileTypeWhenSave);
                                return;
                            }
                            else
                            {
                                string fileName = PlayFunction.LoginUserName + ".xml";
                                // 將此選定的Xml檔儲存在Xml檔專用的資料夾底下(合併presentation以便restore)
                                IsolatedStorageFileIO.SaveTxtToFile(GlobalSetting.eBookIsolatedStorage, fileName, strXml);
                            }

                        }
                        strmRdr.Close();
                    }
                    //解決reload時並不會自動再次把檔案裡的東西讀出來的問題
                    if (Config.SelectedLaunchMode == LaunchMode.Normal)
                        PlayFunction.RestoreProjectContent(CurrentProject, null); //重新照Xml描一次
                    MessageBox.Show(Localization.LoadComplete);
                    this._isDirty = false;
                    (CurrentProject as DefaultProject).IsDirty = false;
                }

                Content_Resized();//配合新上下兩個快速瀏覽功能的缺陷，需要這個函數把左右頎分開來，否則下次登入自動進去雙頁書也會是正常的單頁書寬度
                //新增文字物件GotFocus動作時要
                if (PlayFunction.PlayController != null)
                {
                    DoublePagePlayControl s = PlayFunction.PlayController as DoublePagePlayControl;
                    if (s != null)
                    {
                        if (s.Flip != null)
                        {
                            // Jumping to page 1 then 0 forces the double-page flip view to redraw;
                            // it is skipped when the slice index is already 1.
                            if (CurrentProjectSliceIndex != 1)
                            {
                                s.Flip.JumpTo_SelectedPage(1);
                                s.Flip.JumpTo_SelectedPage(0);
                            }
                        }
                    }
                }
            }
            else
            {
                 // Without external loading, content is restored from the profile already in
                 // isolated storage.
                 if (Config.SelectedLaunchMode == LaunchMode.Normal)
                     PlayFunction.RestoreProjectContent(CurrentProject, null); //重新照Xml描一次
                 MessageBox.Show(Localization.LoadComplete); 
                 this._isDirty = false;
                 (CurrentProject as DefaultProject).IsDirty = false;
            }
         }

        public void StopMediaElements()
        {
            if (MediaElement3 != null)
            {
                MediaElement3.Stop();
            }
        }

        private void contextMenu1_Opened(object sender, RoutedEventArgs e)
        {
        }
    }
}
