/*
 * Handles saving and restoring the reader's profile and notes, the exit flow, and touch gestures
 * for zooming, panning and fling page turns. Profiles are written to isolated storage under a
 * per-user file name; they can be copied to or replaced from a user-chosen XML file, and notes can
 * be handed to the hosting page through a JavaScript call. Two dirty flags, _isDirty and the
 * project's IsDirty, are cleared by saving or loading and decide whether exiting prompts the user.
 * Captured touch reports go through manipulationProcessor into the Started, Delta and Completed
 * handlers, which drive the zoom slider and gridTranslateTransform. At the end of a gesture,
 * AnimateZoomBack decides between syncing the zoom, snapping back, or turning the page, and it
 * also decides whether inertiaProcessor is started on its timer.
 */
#region "========== Using =========="

using System;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Threading;
using System.Windows.Browser;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input.Manipulations;
using System.Windows.Threading;
using System.Collections.Generic;
using System.IO;
using eBook.Model;
using System.Diagnostics;
using System.Security.Cryptography;
using eBook.Buttons;
using eBook.Control;
using eBook.Resources;
using System.Windows.Resources;
using eBook.Buttons.ClickFunction;
using System.Globalization;
using eBook.Utility;
using System.Text;
using eBook.Utility.Book;

#endregion

namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        #region "========== Click ... =========="

        /// <summary>
        /// Shows every Image child of the hovered InkPresenter and leaves other children alone; the
        /// sender must be an InkPresenter.
        /// </summary>
        private void InkPresenter_MouseEnter(object sender, MouseEventArgs e)
        {
            foreach (UIElement temp in ((sender as InkPresenter).Children))
            {
                if (temp is Image)
                    temp.Visibility = Visibility.Visible;
            }
        }

        #endregion "Click, Page CalvaVo .."

        #region "========== FilaIO =========="

        /// <summary>
        /// Reads the thread culture name and shortens "en-US" to "en" for the message only. It then
        /// switches the LanguageResource to "en" whatever the current culture is, so the message
        /// reports the culture that was active before the switch.
        /// </summary>
        private void btnExitEbook_Click(object sender, RoutedEventArgs e)
        {
            CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            string current_lang = ci.ToString();
            if (current_lang == "en-US")
                current_lang = "en";

            (this.Resources["Resource"] as LanguageResource).ChangeCulture("en");

            MessageBox.Show("Language: " + current_lang);
        }

        /// <summary>
        /// Picks one of three exits. When both profile settings are "1", it saves silently and
        /// closes. When there are unsaved changes and RightTopButton is not 3, it asks first.
        /// Otherwise it closes without saving. Choosing Cancel at the prompt leaves the window open
        /// and the dirty flags set.
        /// </summary>
        public void SaveAndExit()
        {
            bool isDirty = false;
            // Folds the project's flag into _isDirty, so a change flagged only on the project
            // still counts. _isDirty then stays true until SaveProfile or a load clears it.
            if ((CurrentProject as DefaultProject).IsDirty || _isDirty)
            {
                _isDirty = true;
            }
            if (_isDirty)
            {
                isDirty = true;
            }
            // In this mode the profile is saved on every exit, even when nothing changed.
            if (Config.NoticeLoadLastReadingIndex == "1" && Config.AutoLoadLastSetting == "1")
            {
                    SaveProfile();
                HtmlPage.Window.Invoke("Windowclose");
            }
            else if (isDirty && Config.RightTopButton != 3)
            {
                // Subscribers to OnBookSave run before SaveProfile writes the settings file.
                // OnBookSaveFinish is not raised on this path.
                if (MessageBox.Show(Localization.SaveAndExit, "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    if (PlayFunction.OnBookSave != null)
                        PlayFunction.OnBookSave(this, EventArgs.Empty);

                    SaveProfile();
                    MessageBox.Show(Localization.ExitAfterSave);
                    HtmlPage.Window.Invoke("Windowclose");
                }
            }
            else
            {
                HtmlPage.Window.Invoke("Windowclose");
            }
        }

        /// <summary>
        /// Serializes the added notes to an XML string and passes it to the page's SaveNoteXML
        /// script function. Nothing is stored locally.
        /// </summary>
        private void SaveNoteToExternal()
        {
            XElement noteData = NoteUtility.Instance.GetAddedNoteXML();

            HtmlPage.Window.Invoke("SaveNoteXML", new object[] { noteData.ToString() });
        }

        /// <summary>
        /// The file name is RoomID, an underscore, the book name and "a.xml"; for example, room
        /// "12" and book "Intro" give "12_Introa.xml". The document holds one LastPage element
        /// containing the current slice index.
        /// </summary>
        public void SaveLastReadingIndex()
        {
            string path = Config.RoomID + "_" + Config.currentBookName + "a.xml";

            XElement root = XElement.Parse("<LastPage>" + (PlayFunction.PlayController.Project as DefaultProject).CurrentSliceIndex + "</LastPage>");

            XDocument xmldoc = new XDocument(root);

            IsolatedStorageFileIO.SaveTxtToFile(GlobalSetting.eBookIsolatedStorage, path, xmldoc.ToString());

        }

        /// <summary>
        /// Builds the per-user file name and saves the bookmarks through the project's SaveSetting.
        /// For example, user "user1" gives "user1.xml", or "M1user1.xml" with MaterialID "M1" when
        /// BaseUrlBase64 is set. SaveFunction and LoadFunction repeat this same rule, so all three
        /// must change together.
        /// </summary>
        public void SaveProfile()
        {
            string path = PlayFunction.LoginUserName + ".xml";
            if (!string.IsNullOrEmpty(Config.BaseUrlBase64))//JSON
            {
                path = PlayFunction.MaterialID + PlayFunction.LoginUserName + ".xml";
            }

            // Only BookMarkObject children of BookMarkPanel are kept. The query is lazy, so the
            // panel is read while SaveSetting enumerates it.
            IEnumerable<BookMarkObject> list = BookMarkPanel.Children.Where(item => { return item is BookMarkObject; }).Select(item => { return item as BookMarkObject; });

            (PlayFunction.PlayController.Project as DefaultProject).SaveSetting(path, list);
            // Clearing both flags here is what stops SaveAndExit from prompting again after a
            // save.
            _isDirty = false;
            (CurrentProject as DefaultProject).IsDirty = false;
        }
        #region "Good programming"
        /// <summary>
        /// Forwards to SaveFunction, which chooses between the note, file-export and local-save
        /// paths.
        /// </summary>
        private void btnSaveToExternal_Click(object sender, EventArgs e)
        {
            SaveFunction();
        }

        /// <summary>
        /// Follows the same event order as SaveFunction's note branch but never shows a message.
        /// silentSaveNote is true only while SaveNoteToExternal runs. When saveNoteToExternal is
        /// off, only the two events fire and no profile is written.
        /// </summary>
        public void SilentSaveNote()
        {
            if (PlayFunction.OnBookSave != null)
                PlayFunction.OnBookSave(this, EventArgs.Empty);

            if (Config.saveNoteToExternal)
            {
                silentSaveNote = true;
                SaveNoteToExternal();
                silentSaveNote = false;
            }

            if (PlayFunction.OnBookSaveFinish != null)
                PlayFunction.OnBookSaveFinish(this, EventArgs.Empty);
        }
        #endregion
        /// <summary>
        /// Raises OnBookSave, then saves by one of three routes: notes to the host page, a profile
        /// copied to a user-chosen file, or a profile written to isolated storage only.
        /// OnBookSaveFinish follows on every route.
        /// </summary>
        public void SaveFunction()
        {
            if (PlayFunction.OnBookSave != null)
                PlayFunction.OnBookSave(this, EventArgs.Empty);

            if (Config.saveNoteToExternal)
            {
                SaveNoteToExternal();
                // The "ey" button group saves notes without the confirmation message.
                if (Config.ButtonGroup != "ey")
                    MessageBox.Show(Localization.notesaved);

                if (PlayFunction.OnBookSaveFinish != null)
                    PlayFunction.OnBookSaveFinish(this, EventArgs.Empty);
            }
            else
            {
                // SaveProfile first writes the profile to isolated storage. That file's text is
                // then copied into the chosen file, so the exported content matches the stored
                // profile.
                if (Config.SaveToExternal == "1")
                {
                    SaveFileDialog sfd = new SaveFileDialog();
                    sfd.DefaultExt = ".xml";
                    sfd.Filter = "XML File|*.xml";
                    // If the dialog is cancelled, nothing is saved and _isDirty keeps its value,
                    // but OnBookSaveFinish below still fires.
                    if (sfd.ShowDialog() == true)
                    {
                        SaveProfile();
                        string path = PlayFunction.LoginUserName + ".xml";

                        // Same file-name rule as SaveProfile, so this reads the file that call
                        // just wrote.
                        if (!string.IsNullOrEmpty(Config.BaseUrlBase64))
                        {
                            path = PlayFunction.MaterialID + PlayFunction.LoginUserName + ".xml";
                        }


                        // If no stored file exists, nothing is copied, yet "Saved" is still shown.
                        if (GlobalSetting.eBookIsolatedStorage.FileExists(path))
                        {
                            // 讀Isolate Storage上檔案內容
                            string fileString = IsolatedStorageFileIO.GetFileContent(GlobalSetting.eBookIsolatedStorage, path);

                            // 另存一份檔案
                            using (Stream stream = sfd.OpenFile())
                            {
                                using (StreamWriter streamWriter = new StreamWriter(stream, Encoding.UTF8))
                                {
                                    streamWriter.Write(fileString);
                                    streamWriter.Close();
                                }
                                stream.Close();
                            }
                        }

                        MessageBox.Show(Localization.Saved);
                        // SaveProfile has already cleared both flags; this repeats the clear for
                        // _isDirty only.
                        _isDirty = false;
                    }
                }
                else
                {
                    // Default route: the profile goes to isolated storage only. The message is
                    // suppressed in silent save-and-exit mode.
                    SaveProfile();
                    if (!PlayFunction.SilentSaveAndExitMode)
                        MessageBox.Show(Localization.notesaved);
                    _isDirty = false;
                }
                if (PlayFunction.OnBookSaveFinish != null)
                    PlayFunction.OnBookSaveFinish(this, EventArgs.Empty);
            }
        }

        private void btnLoadFromExternal_Click(object sender, EventArgs e)
        {
            LoadFunction();
        }

        /// <summary>
        /// With LoadFromExternal set to "1", the user's XML file is checked against the current
        /// project's name, stored as the profile, and restored, and then the view may jump to the
        /// saved page. Otherwise the profile already in storage is restored.
        /// </summary>
        public void LoadFunction()
        {
            // -1 means no reading index was found, and it blocks the page jump at the end.
            int lastReadingIndex = -1;
            if (Config.LoadFromExternal == "1")
            {
                OpenFileDialog opfd = new OpenFileDialog();
                opfd.Filter = "XML File|*.xml";
                if (opfd.ShowDialog() == true)
                {
                    using (Stream stream = opfd.File.OpenRead())
                    {
                        using (StreamReader streamWriter = new StreamReader(stream, Encoding.UTF8))
                        {
                            #region CheckFileHeader
                            string projectName = string.Empty;
                            string strfileContent = streamWriter.ReadToEnd().ToString();
                            // XDocument.Parse throws on text that is not well-formed XML, and
                            // nothing here catches it.
                            XDocument xd = XDocument.Parse(strfileContent);
                            // The file must have Dorsatro.EzSTEP/Project/ProjectMetadata.
                            // Otherwise projectName stays empty, the name check below fails, and
                            // storage is left untouched.
                            if (xd.Element("Dorsatro.EzSTEP") != null)
                                if (xd.Element("Dorsatro.EzSTEP").Element("Project") != null)
                                    if (xd.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata") != null)
                                    {
                                        XElement ProjectMetadata = xd.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata");
                                        projectName = ProjectMetadata.Attribute("Name").Value;

                                        // Profile lives under User inside ProjectMetadata;
                                        // LastReadingIndex is read only when both the element and
                                        // the attribute are present.
                                        XElement ProfileElement = ProjectMetadata.Element("User").Element("Profile");
                                        if (ProfileElement != null)
                                        {
                                            if (ProfileElement.Attribute("LastReadingIndex") != null)
                                            {
                                                // When the value is not a number, TryParse sets
                                                // lastReadingIndex to 0, not -1. A later jump would
                                                // then target index 0.
                                                int.TryParse(ProfileElement.Attribute("LastReadingIndex").Value, out lastReadingIndex);
                                            }
                                        }
                                    }
                            // A wrong or missing project name returns before anything is stored or
                            // restored. It also skips Content_Resized and the page jump.
                            if (projectName != CurrentProject.ProjectMetaData.Name)
                            {
                                MessageBox.Show(Localization.ErrorFileTypeWhenSave);
                                return;
                            }
                            #endregion
                            string path = PlayFunction.LoginUserName + ".xml";
                            if (!string.IsNullOrEmpty(Config.BaseUrlBase64))
                            {
                                path = PlayFunction.MaterialID + PlayFunction.LoginUserName + ".xml";
                            }

                            // The whole file text is stored verbatim and replaces any existing
                            // profile of the same name.
                            IsolatedStorageFileIO.SaveTxtToFile(GlobalSetting.eBookIsolatedStorage, path, strfileContent.ToString());
                        }
                        stream.Close();
                    }
                    // The restore runs only in Normal launch mode. The message and the dirty
                    // resets happen in every mode.
                    if (Config.SelectedLaunchMode == LaunchMode.Normal)
                        PlayFunction.RestoreProjectContent(CurrentProject, null);

                    MessageBox.Show(Localization.LoadComplete);
                    _isDirty = false;
                    (CurrentProject as DefaultProject).IsDirty = false;
                }

                // This also runs when the dialog is cancelled. In that case lastReadingIndex is
                // still -1, so no jump follows.
                Content_Resized();
                if (PlayFunction.PlayController != null)
                {
                    // The jump needs a double-page controller with a Flip, a current slice index
                    // other than 1, and a parsed index.
                    DoublePagePlayControl dppc = PlayFunction.PlayController as DoublePagePlayControl;
                    if (dppc != null)
                        if (dppc.Flip != null)
                            if (CurrentProjectSliceIndex != 1)
                                if (lastReadingIndex != -1)
                                {
                                    PlayFunction.CalvaVo.GoToPage(lastReadingIndex);
                                }
                }
            }
            else
            {
                // Without an external file, the restore uses whatever profile is already stored.
                if (Config.SelectedLaunchMode == LaunchMode.Normal)
                    PlayFunction.RestoreProjectContent(CurrentProject, null);

                MessageBox.Show(Localization.LoadComplete);
                _isDirty = false;
                (CurrentProject as DefaultProject).IsDirty = false;
            }
        }
        #endregion Fi,alIO"

        #region "Boot..."

        /// <summary>
        /// Stops only MediaElement3, and does nothing when it is null.
        /// </summary>
        public void StopMediaElements()
        {
            if (MediaElement3 != null)
            {
                MediaElement3.Stop();
            }
        }

        #endregion Boot

        #region "Open ContextMenu1"

        private void contextMenu1_Opened(object sender, RoutedEventArgs e)
        {
        }

        #endregion "Open ContextMenu"

        #region "Operations"

        /// <summary>
        /// Center and Radius provide the inertia origin and initial radius in
        /// OnManipulationCompleted.
        /// </summary>
        private System.Windows.Point Center { get; set; }
        private double Orientation { get; set; }
        private double Radius { get; set; }
        /// <summary>
        /// UTC ticks (100 ns units) give the manipulation and inertia processors one clock, so
        /// their velocities share the same time base.
        /// </summary>
        private static long Timestamp { get { return DateTime.UtcNow.Ticks; } }

        /// <summary>
        /// When capture succeeds, converts the touch point into the current slice's motherboard
        /// coordinates and hit-tests it there. It records the touched element and whether a fling
        /// may turn the page.
        /// </summary>
        private void OnTouchDown(object sender, TouchEventArgs e)
        {
            if (TouchHelper.Capture(e.TouchPoint.TouchDevice, this))
            {
                GeneralProcedureSlice currentProcedureSlice = CurrentProject.ProcedureList.ProcedureSlice[CurrentProject.CurrentSliceIndex] as GeneralProcedureSlice;
                DefaultMotherboard motherboard = currentProcedureSlice.Motherboard as DefaultMotherboard;

                Rect motherboardRect = GetRectOfUIElement(motherboard, this);
                // Both default to 1 without a ScaleTransform. If the group holds several, the last
                // one wins.
                double Zx = 1;
                double Zy = 1;
                TransformGroup Tgroup = motherboard.RenderTransform as TransformGroup;
                if (Tgroup != null)
                {
                    foreach (Transform tr in Tgroup.Children)
                    {
                        if (tr is ScaleTransform)
                        {
                            ScaleTransform tempScale = tr as ScaleTransform;
                            Zx = tempScale.ScaleX;
                            Zy = tempScale.ScaleY;
                        }
                    }
                }
                TouchPadSelectedUIELEMENT = null;
                // The offset from the motherboard's corner is divided by the motherboard scale
                // times the environment scale. For example, X 500, Left 100, ScaleX 2 and
                // EnvironmentSetting.ScaleX 1 give (500-100)/2 = 200.
                TouchPadSelectedUIELEMENT = PlayFunction.GetSelectedItem(motherboard, (e.TouchPoint.Position.X - motherboardRect.Left) / (Zx * EnvironmentSetting.ScaleX), (e.TouchPoint.Position.Y - motherboardRect.Top) / (Zy * EnvironmentSetting.ScaleY));
                IsEnableToPageTurn = true;
                Point GBBook = new Point((e.TouchPoint.Position.X - motherboardRect.Left) / Zx, (e.TouchPoint.Position.Y - motherboardRect.Top) / Zy);
                string message = e.TouchPoint.Position.ToString() + " - " + GBBook.ToString();
                message = EnvironmentSetting.ScaleX.ToString() + " : " + EnvironmentSetting.ScaleY.ToString() + " | " + message;
                if (TouchPadSelectedUIELEMENT != null)
                {
                    message = TouchPadSelectedUIELEMENT.GetType().ToString() + " - " + message;
                    // These three object types keep the touch for themselves. Page turning is
                    // disabled, the select tool is activated, and the state becomes
                    // ObjectSelecting.
                    if (TouchPadSelectedUIELEMENT is PictureScrollObject || TouchPadSelectedUIELEMENT is IntroductionObject || TouchPadSelectedUIELEMENT is RotationImageObject)
                    {
                        IsEnableToPageTurn = false;
                        SelectFunction temp = new SelectFunction();
                        temp.click();
                        buttonImageControl.ChangeImage();//设置按钮状态

                        PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                    }
                }
                // Drag-and-drop slices also block fling page turns, whatever was touched.
                MouseDragDropProcedureSlice temp2 = CurrentProject.ProcedureList.ProcedureSlice[CurrentProject.CurrentSliceIndex] as MouseDragDropProcedureSlice;
                if (temp2 != null)
                    IsEnableToPageTurn = false;
            }
        }


        /// <summary>
        /// Turns each reported touch point into a Manipulator2D keyed by its device id and passes
        /// them all to manipulationProcessor in one call. That processor drives the Started, Delta
        /// and Completed handlers below.
        /// </summary>
        void OnCapturedTouchReported(object sender, TouchReportedEventArgs e)
        {
            UIElement parent = Parent as UIElement;
            if (parent == null)
            {
                // Since this path within the UIElement's visual tree is independent of
                // the Silverlight application's UIElement hierarchy, then use the
                // Application.RootVisual as the coordinate space with which to project into.
            }

            UIElement rootVisual = Application.Current.RootVisual;
            if (rootVisual == null)
            {
                // In a component, like a control library, won't have a RootVisual, then do nothing.
                return;
            }

            GeneralTransform transform = null;
            List<Manipulator2D> manipulators = null;

            // OnManipulationDelta reads this count to tell one-finger swipes from multi-finger
            // pinches.
            TouchPoints = e.TouchPoints.Count();

            // Create a manipulator for each touch point to send to ManipulationProcessor2D.
            foreach (TouchPoint tp in e.TouchPoints)
            {
                Point position = tp.Position;
                position = transform != null ? transform.Transform(position) : position;
                Manipulator2D manipulator = new Manipulator2D(tp.TouchDevice.Id, (float)position.X, (float)position.Y);
                // Lazy initialize list.
                if (manipulators == null)
                {
                    manipulators = new List<Manipulator2D>();
                }

                // Add manipulator to list.
                manipulators.Add(manipulator);
            }

            // Add touch point manipulator to ManipulationProcessor2D instance.
            manipulationProcessor.ProcessManipulators(Timestamp, manipulators);
        }
        /// <summary>
        /// Settles the view when a gesture or its inertia ends. Above scale 1 it keeps the zoom and
        /// syncs it. At exactly 1 it snaps back and may fling-turn a page. Below 1 it selects the
        /// select tool and returns false, which stops OnManipulationCompleted from starting
        /// inertia.
        /// </summary>
        public bool AnimateZoomBack()
        {
            bool isZoomBack = true;
            if (ToolBar.Slider.Value > 1)
            {
                // From version 1.6 the change is sent with SendScaleAndScrollMotherBoard; older
                // versions raise action 1013 and correct the shift instead. On either path nothing
                // is sent when scale and scroll still equal the values captured in
                // OnManipulationStarted.
                if (Config.scrrenSyncVersion >= 1.6)
                {
                    if (startScale == ToolBar.Slider.Value && startScroll == GetCurrentShiftValue())
                    {

                    }
                    else
                        SendScaleAndScrollMotherBoard(string.Empty, string.Empty);
                }
                else
                {
                    if (startScale == ToolBar.Slider.Value && startScroll == GetCurrentShiftValue())
                    {

                    }
                    else
                    {
                        PlayFunction.PlayController.ArisePageActionEvent(1013, ToolBar.Slider.Value.ToString()); //1013 OnMaterialDisplayScaleChanged scale
                        CheckAndCorrectCurrentShifValue();
                    }
                }

                return isZoomBack;
            }
            else if (ToolBar.Slider.Value == 1)
            {
                if (startScale == ToolBar.Slider.Value && startScroll == GetCurrentShiftValue())
                {

                }
                else
                {
                    // Something moved at scale 1, so the zoom animates back to range 1 and the
                    // state returns to ObjectSelecting with dragging off.
                    isFlingTurningPage = false;
                    PlayFunction.ZoomAnimationController.SetZoomRange(1);
                    PlayFunction.ZoomAnimationController.Play();
                    PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                    GlobalSetting.IsDraging = false;
                }
                // FlingPageProcess
                long endFingerTime = DateTime.Now.Ticks;
                // A fling counts only within 5000 ms of the gesture start. A multi-finger touch
                // sets startFingerTime to 0, which makes the elapsed time the whole tick count and
                // rules out a fling. Zeroing it here stops a second call, from OnInertiaCompleted,
                // from flinging again.
                TimeSpan workTime = new TimeSpan(endFingerTime - startFingerTime);
                if (workTime.TotalMilliseconds < 5000)
                {
                    startFingerTime = 0;
                    // maxVelocity is the extreme X velocity of a one-finger swipe. For example,
                    // 3.0 turns to the previous page, -2.5 turns to the next page, and 1.0 falls
                    // through to the zoom sync below.
                    if (System.Math.Abs(maxVelocity) > 2.3)
                    {
                        // Set even when page turning is disabled. This still stops
                        // OnInertiaCompleted from calling AnimateZoomBack again.
                        isFlingTurningPage = true;
                        if (maxVelocity > 0)
                        // Do prev
                        {
                            if (IsEnableToPageTurn)
                            {
                                PrevPage pp = new PrevPage();
                                pp.click();
                            }
                        }
                        else
                        // Do next
                        {
                            if (IsEnableToPageTurn)
                            {
                                NextPage np = new NextPage();
                                np.click();
                            }
                        }
                    }
                    else
                    {
                        if (Config.scrrenSyncVersion >= 1.6)
                        {
                            if (startScale == ToolBar.Slider.Value && startScroll == GetCurrentShiftValue())
                            {

                            }
                            else
                                SendScaleAndScrollMotherBoard(string.Empty, string.Empty);
                        }
                        else
                        {
                            if (startScale == ToolBar.Slider.Value && startScroll == GetCurrentShiftValue())
                            {

                            }
                            else
                            {
                                PlayFunction.PlayController.ArisePageActionEvent(1013, ToolBar.Slider.Value.ToString()); //1013 OnMaterialDisplayScaleChanged scale
                                CheckAndCorrectCurrentShifValue();
                            }
                        }
                    }
                }
                else
                {
                    if (Config.scrrenSyncVersion >= 1.6)
                    {
                        if (startScale == ToolBar.Slider.Value && startScroll == GetCurrentShiftValue())
                        {

                        }
                        else
                            SendScaleAndScrollMotherBoard(string.Empty, string.Empty);
                    }
                    else
                    {
                        if (startScale == ToolBar.Slider.Value && startScroll == GetCurrentShiftValue())
                        {

                        }
                        else
                        {
                            PlayFunction.PlayController.ArisePageActionEvent(1013, ToolBar.Slider.Value.ToString()); //1013 OnMaterialDisplayScaleChanged scale
                            CheckAndCorrectCurrentShifValue();
                        }
                    }
                }
                return isZoomBack;
            }
            else
            {
                // Below scale 1 nothing is synced. The select tool is clicked and its button image
                // refreshed.
                isZoomBack = false;
                SelectFunction temp = new SelectFunction();
                temp.click();
                buttonImageControl.ChangeImage();//设置按钮状态
                return isZoomBack;
            }
        }

        /// <summary>
        /// Completes running inertia at the current time and then stops the timer, so Process is
        /// not called again.
        /// </summary>
        private void StopInertia()
        {
            if (inertiaProcessor.IsRunning)
            {
                inertiaProcessor.Complete(Timestamp);
            }

            inertiaTimer.Stop();
        }

        /// <summary>
        /// Resets all per-gesture state. startScale and startScroll are the baselines for
        /// AnimateZoomBack's unchanged check, and fractionProduct 1 restores full pinch response
        /// after inertia set it to 0.
        /// </summary>
        void OnManipulationStarted(object sender, Manipulation2DStartedEventArgs e)
        {
            CanTouchReactionForTranslate = false;
            StopInertia();
            CanInteriaWork = false;
            isPossiblePurposeToTurnPage = false;
            maxVelocity = 0f;
            fractionProduct = 1;
            IsIntertiaing = false;
            isFlingTurningPage = false;
            startFingerTime = DateTime.Now.Ticks;
            startScale = ToolBar.Slider.Value;
            startScroll = GetCurrentShiftValue();
        }

        void OnManipulationDelta(object sender, Manipulation2DDeltaEventArgs e)
        {
            // A second finger rules out a fling for the rest of this gesture (see
            // AnimateZoomBack).
            if (TouchPoints > 1)
            {
                startFingerTime = 0;
            }
            // Drawing and partial zoom take no pan, zoom or fling input.
            if (PlayFunction.DrawingType != DrawingType.None)
                return;
            if (PlayFunction.ScreenOpState == ScreenOpState.PartialZoomIn)
                return;

            // The first nonzero X velocity fixes the direction: a positive value can only grow
            // after that, and a negative one can only fall. For example, samples 0.5, 1.8, 1.2
            // leave 1.8, while -0.4 then 0.9 leave -0.4.
            if (ToolBar.Slider.Value <= 1 && TouchPoints == 1)
            {
                isPossiblePurposeToTurnPage = true;
                if (maxVelocity > 0)
                    maxVelocity = System.Math.Max(maxVelocity, e.Velocities.LinearVelocityX);
                else if (maxVelocity < 0)
                    maxVelocity = System.Math.Min(maxVelocity, e.Velocities.LinearVelocityX);
                else if (maxVelocity == 0)
                    maxVelocity = e.Velocities.LinearVelocityX;
                System.Diagnostics.Debug.WriteLine("maxVelocity=" + maxVelocity);
            }

            // Pans and zooms with two or more fingers, in drag mode, or once CanInteriaWork is
            // set. Because it is set inside, a gesture that enters this branch stays in it until
            // OnManipulationStarted or OnInertiaCompleted clears it.
            if ((!GlobalSetting.IsDraging && TouchPoints > 1) || GlobalSetting.IsDraging || CanInteriaWork)
            {
                CanInteriaWork = true;
                bool Zoomable = true;
                if (TouchPadSelectedUIELEMENT != null)
                    if (TouchPadSelectedUIELEMENT is PictureScrollObject || TouchPadSelectedUIELEMENT is IntroductionObject || TouchPadSelectedUIELEMENT is RotationImageObject)
                    {
                        Zoomable = false;
                    }

                // Each pinch step adds (the larger of ScaleX and ScaleY minus 1) times
                // fractionProduct to the slider. For example, 1.05 adds 0.05, but during inertia
                // fractionProduct is 0, so inertia expansion leaves the zoom alone. Pinching also
                // switches to the drag tool.
                if ((e.Delta.ScaleX != 1 || e.Delta.ScaleY != 1) && Zoomable)
                {
                    if (PlayFunction.ScreenOpState != ScreenOpState.Drag)
                    {
                        DargBook temp = new DargBook();
                        temp.click();
                        buttonImageControl.ChangeImage();//设置按钮状态
                        PlayFunction.ScreenOpState = ScreenOpState.Drag;
                    }
                    double incXamount = System.Math.Max(e.Delta.ScaleX, e.Delta.ScaleY) - 1;
                    ToolBar.Slider.Value += (System.Math.Max(e.Delta.ScaleX, e.Delta.ScaleY) - 1) * fractionProduct;
                }

                // Deltas are buffered in tmpX and tmpY until the cumulative |X|+|Y| passes 20,
                // then flushed once. For example, X steps of 8, 8 and 8 buffer 16, then the third
                // flushes 16 and adds its own 8, for 24 in total.
                if ((System.Math.Abs(e.Cumulative.TranslationX) + System.Math.Abs(e.Cumulative.TranslationY)) > 20)
                {
                    // 開使拖拉邊動
                    CanTouchReactionForTranslate = true;
                }
                else
                {
                    // 小於20以下一律不動
                    tmpX += e.Delta.TranslationX;
                    tmpY += e.Delta.TranslationY;
                }

                if (CanTouchReactionForTranslate)
                {
                    if (tmpX != 0)
                    {
                        gridTranslateTransform.X += tmpX;
                        tmpX = 0;
                    }
                    if (tmpY != 0)
                    {
                        gridTranslateTransform.Y += tmpY;
                        tmpY = 0;
                    }

                    UIElement rootVisual = Application.Current.RootVisual;
                    // The limits are the layout size less 260 and 120. They apply only during
                    // inertia and are checked before the step is added, so one step can pass them;
                    // finger movement itself is not limited.
                    double maxWidthBounds = this.LayoutRoot.ActualWidth - 260;
                    double maxHeightBounds = this.LayoutRoot.ActualHeight - 120;

                    if (((gridTranslateTransform.X > 0 - maxWidthBounds) && gridTranslateTransform.X < maxWidthBounds && IsIntertiaing) || !IsIntertiaing)
                        gridTranslateTransform.X += e.Delta.TranslationX;
                    if (((gridTranslateTransform.Y > 0 - maxHeightBounds) && gridTranslateTransform.Y < maxHeightBounds && IsIntertiaing) || !IsIntertiaing)
                        gridTranslateTransform.Y += e.Delta.TranslationY;
                }
            }
        }
        /// <summary>
        /// Sets inertia's starting velocities from the release velocities, with each kind filtered
        /// by a minimum and clamped to a maximum. It then calls AnimateZoomBack, and starts the
        /// inertia timer only if some velocity qualified and that call returned true.
        /// </summary>
        void OnManipulationCompleted(object sender, Manipulation2DCompletedEventArgs e)
        {
            Vector velocity = new Vector(e.Velocities.LinearVelocityX, e.Velocities.LinearVelocityY);
            float angularVelocity = e.Velocities.AngularVelocity;
            float expansionVelocity = e.Velocities.ExpansionVelocityX;
            bool needStartInertiaTimer = false;

            inertiaProcessor.InitialOriginX = (float)Center.X;
            inertiaProcessor.InitialOriginY = (float)Center.Y;

            double lengthSquared = velocity.LengthSquared;
            // Squared lengths are compared to avoid a square root. Above the upper limit, the
            // vector is scaled so its squared length equals 0.55296 and its direction is kept; for
            // example, 2.21184 gives the factor sqrt(0.25) = 0.5.
            if (CanTranslate && lengthSquared > 0.036864)
            {
                if (lengthSquared > 0.55296)
                {
                    velocity = Math.Sqrt(0.55296 / lengthSquared) * velocity;
                }

                needStartInertiaTimer = true;
                inertiaProcessor.TranslationBehavior.InitialVelocityX = (float)velocity.X;
                inertiaProcessor.TranslationBehavior.InitialVelocityY = (float)velocity.Y;
            }
            else
            {
                inertiaProcessor.TranslationBehavior.InitialVelocityX = 0;
                inertiaProcessor.TranslationBehavior.InitialVelocityY = 0;
            }

            if (CanRotate && Math.Abs(angularVelocity) >= MinimumAngularFlickVelocity)
            {
                // Angular velocity is clamped to ±0.011780973 with its sign kept.
                if (Math.Abs(angularVelocity) > 0.011780973f)
                {
                    angularVelocity = angularVelocity > 0 ? 0.011780973f : -0.011780973f;
                }

                needStartInertiaTimer = true;
                inertiaProcessor.RotationBehavior.InitialVelocity = angularVelocity;
            }
            else
            {
                inertiaProcessor.RotationBehavior.InitialVelocity = 0;
            }

            // The X expansion velocity is used for both axes and clamped to ±2.88. The initial
            // radius is never below 1.
            if (CanScale && Math.Abs(expansionVelocity) >= 0.192f)
            {
                if (Math.Abs(expansionVelocity) >= 2.88f)
                {
                    expansionVelocity = expansionVelocity > 0 ? 2.88f : -2.88f;
                }

                needStartInertiaTimer = true;
                inertiaProcessor.ExpansionBehavior.InitialVelocityX = expansionVelocity;
                inertiaProcessor.ExpansionBehavior.InitialVelocityY = expansionVelocity;
                inertiaProcessor.ExpansionBehavior.InitialRadius = (float)Radius < 1 ? 1 : (float)Radius;
            }
            else
            {
                inertiaProcessor.ExpansionBehavior.InitialVelocityX = 0;
                inertiaProcessor.ExpansionBehavior.InitialVelocityY = 0;
                inertiaProcessor.ExpansionBehavior.InitialRadius = 1;
            }

            bool isZoomBack = AnimateZoomBack();

            if (needStartInertiaTimer && isZoomBack)
            {
                IsIntertiaing = true;
                // With fractionProduct at 0, inertia deltas can still pan but cannot change the
                // zoom slider (see OnManipulationDelta).
                fractionProduct = 0;
                inertiaTimer.Start();
            }
        }


        /// <summary>
        /// Ends the inertia phase. AnimateZoomBack runs a second time unless a fling already turned
        /// the page. fractionProduct and IsIntertiaing are reset so the next gesture can zoom and
        /// pan unbounded.
        /// </summary>
        void OnInertiaCompleted(object sender, Manipulation2DCompletedEventArgs e)
        {
            inertiaTimer.Stop();
            CanInteriaWork = false;
            if (!isFlingTurningPage)
                AnimateZoomBack();
            fractionProduct = 1;


            IsIntertiaing = false;
        }

        /// <summary>
        /// Each tick advances inertiaProcessor to the current time. The timer runs until
        /// StopInertia or OnInertiaCompleted stops it.
        /// </summary>
        void OnTimerTick(object sender, EventArgs e)
        {
            inertiaProcessor.Process(Timestamp);
        }
        #endregion
    }
}
