/*
 * Routes display requests from this control to the current project's motherboard, turns keys into
 * page, zoom and animation actions, and keeps the zoomed book's pan offset within bounds. Picture,
 * video and rotation-image popups are opened and closed through the motherboard that
 * GetCurrentProject selects from PlayFunction.OpMode. The close requests then return keyboard
 * focus to FocusItemRTB, whose KeyDown handler drives navigation. GetCurrentBookSize supplies the
 * book size that the shift methods use, together with ToolBar.Slider.Value, to convert between
 * gridTranslateTransform pixels and a shift relative to book size. Reading records are built as
 * XML and sent through a SOAP client, and the hosting page is told through its ReadRecSended
 * script function.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Xml.Linq;
using System.Xml;
using System.Windows.Browser;
using System.ComponentModel;
using eBook.Control;
using eBook.Utility;
using System.Windows.Threading;
using eBook.Buttons;
using eBook.Model;
using System.Windows.Controls.Primitives;
using System.IO;
using eBook.Buttons.ClickFunction;
using File = System.IO.File;
namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        /// <summary>
        /// Marking the right-button events handled stops them bubbling to parent elements. In
        /// Silverlight, handling MouseRightButtonDown also suppresses the plug-in's built-in
        /// context menu.
        /// </summary>
        private void CalvaVo_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void CalvaVo_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void inPrintingGrid_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void inPrintingGrid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void inPrintingGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void inPrintingGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Defers the start by one 200 ms DispatcherTimer tick, so the work runs later on the UI
        /// thread and not inside the caller.
        /// </summary>
        public void GoLaunchOperaction()
        {
            DispatcherTimer StartOperactionRecTimer = new DispatcherTimer();
            StartOperactionRecTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            StartOperactionRecTimer.Tick += delegate(object s, EventArgs args)
            {
                // When TestSpringGift.Display is set, it is played instead of starting the
                // operation record. Otherwise this.Content must be an OperationStateRecordDisplay
                // at tick time, or the cast throws.
                if (TestSpringGift.Display != null)
                {
                    TestSpringGift.Display.Play();
                }
                else
                {
                    OperationStateRecord.Display = (OperationStateRecordDisplay)this.Content;
                    OperationStateRecord.Display.StartOperation();
                }
                // Stopping inside the handler makes the timer fire once. Without it, the branch
                // above would repeat every 200 ms.
                StartOperactionRecTimer.Stop();
            };

            StartOperactionRecTimer.Start();
        }

        /// <summary>
        /// Does nothing unless the current project is a DefaultProject and its current procedure's
        /// motherboard is a DefaultMotherboard.
        /// </summary>
        public void RequestShowPicture(PictureScrollObject picscrolobj,String imagefilename,MouseButtonEventHandler closeEvent)
        {
            DefaultProject proj = GetCurrentProject() as DefaultProject;
            if (proj != null)
            {
                DefaultMotherboard motherboard = proj.CurrentProcedure.Motherboard as DefaultMotherboard;
            
                if (motherboard != null)
                {
                    // The close handler is stored on the motherboard before the popup opens, so
                    // the popup can use it.
                    motherboard.closeEvent = closeEvent;
                    motherboard.ModalPopupWindow(picscrolobj, imagefilename);
                }
            }
        }
        /// <summary>
        /// Unlike the overload above, this one leaves motherboard.closeEvent as it was, so a
        /// handler stored by an earlier call stays in place.
        /// </summary>
        public void RequestShowPicture(PictureScrollObject picscrolobj, String imagefilename)
        {
            DefaultProject proj = GetCurrentProject() as DefaultProject;
            if (proj != null)
            {
                DefaultMotherboard motherboard = proj.CurrentProcedure.Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    motherboard.ModalPopupWindow(picscrolobj, imagefilename);
                }
            }
        }

        public void RequestShowFullScreenVideo(VideoObject videoObject)
        {
            DefaultProject proj = GetCurrentProject() as DefaultProject;
            if (proj != null)
            {
                DefaultMotherboard motherboard = proj.CurrentProcedure.Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    motherboard.ModalPopupWindowVideo();
                }
            }
        }

        public void RequestShowRotationImage()
        {
            DefaultProject proj = GetCurrentProject() as DefaultProject;
            if (proj != null)
            {
                DefaultMotherboard motherboard = proj.CurrentProcedure.Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    motherboard.ModalPopupWindowRotationImage();
                }
            }
        }
        /// <summary>
        /// Focus goes back to FocusItemRTB even when no motherboard was found, so arrow and page
        /// keys reach FocusItemRTB_KeyDown again.
        /// </summary>
        public void RequestCloseTapZoomDisplayWindow()
        {
            DefaultProject proj = GetCurrentProject() as DefaultProject;
            if (proj != null)
            {
                DefaultMotherboard motherboard = proj.CurrentProcedure.Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    motherboard.RequestCloseDisplayImageWindow();
                }
            }
            this.FocusItemRTB.Focus();
        }

        public void RequestCloseVideoDisplayWindow()
        {
            DefaultProject proj = GetCurrentProject() as DefaultProject;
            if (proj != null)
            {
                DefaultMotherboard motherboard = proj.CurrentProcedure.Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    motherboard.RequestCloseDisplayVideoWindow();
                }
            }
            this.FocusItemRTB.Focus();
        }

        public void RequestCloseRotationImageDisplayWindow()
        {
            DefaultProject proj = GetCurrentProject() as DefaultProject;
            if (proj != null)
            {
                DefaultMotherboard motherboard = proj.CurrentProcedure.Motherboard as DefaultMotherboard;
                if (motherboard != null)
                {
                    motherboard.RequestCloseDisplayRoatationImageWindow();
                }
            }
            this.FocusItemRTB.Focus();
        }
        /// <summary>
        /// Forward keys (PageDown, Down, Right) and back keys (PageUp, Up, Left) turn pages. On a
        /// portrait motherboard with the zoom hot key enabled, Down and Up zoom instead. Every key,
        /// matched or not, is marked handled at the end.
        /// </summary>
        public void FocusItemRTB_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.PageDown || e.Key == Key.Down || e.Key == Key.Right)
            {
                // The motherboard is taken from the slice at CurrentSliceIndex of CurrentProject,
                // not from GetCurrentProject.
                DefaultMotherboard motherboard = CurrentProject.ProcedureList.ProcedureSlice[CurrentProject.CurrentSliceIndex].Motherboard as DefaultMotherboard;
                // Example: a motherboard 768 wide and 1024 tall with ZoomUpDownHotKeyEnable set
                // runs ZoomDown on Down. Right or PageDown on the same board still goes to the
                // next page.
                if (Config.ZoomUpDownHotKeyEnable &&
                 motherboard.Height > motherboard.Width && e.Key == Key.Down)
                {
                    Buttons.ClickFunction.ZoomDown zd = new Buttons.ClickFunction.ZoomDown();
                    zd.click();
                }
                else
                {
                    // With nextButtonPlayAnimation set, a forward key first tries to play a
                    // pending group animation on the presentation project's motherboard. The page
                    // turns only when none was played, so one key press either advances an
                    // animation or the page.
                    if (Config.nextButtonPlayAnimation)
                    {

                        DefaultProject proj = null;
                        bool isAnimationPlayed = false;
                        proj = presentationProject as DefaultProject;
                        if (proj != null && proj.CurrentProcedure != null)
                        {
                            DefaultMotherboard procedureslice = proj.CurrentProcedure.Motherboard as DefaultMotherboard;
                            if (procedureslice != null)
                            {
                                isAnimationPlayed = procedureslice.playGroupPlayerObjectAnimation();
                            }
                        }
                        if (!isAnimationPlayed)
                        {
                            NextPage np = new NextPage();
                            np.click();
                        }
                    }
                    else
                    {
                        NextPage np = new NextPage();
                        np.click();
                    }
                }
            }
            else if (e.Key == Key.PageUp || e.Key == Key.Up || e.Key == Key.Left)
            {
                DefaultMotherboard motherboard = CurrentProject.ProcedureList.ProcedureSlice[CurrentProject.CurrentSliceIndex].Motherboard as DefaultMotherboard;
                if (Config.ZoomUpDownHotKeyEnable &&
                 motherboard.Height > motherboard.Width && e.Key == Key.Up)
                {

                    eBook.Buttons.ClickFunction.ZoomUp zup = new eBook.Buttons.ClickFunction.ZoomUp();
                    zup.click();
                }
                else
                {
                    PrevPage pp = new PrevPage();
                    pp.click();
                }
            }
            else if (e.Key == Key.Escape)
            {
                // Escape swaps the button image when one exists, then recomputes the content
                // layout through Content_Resized.
                if (buttonImageControl != null) buttonImageControl.ChangeImage();
                Content_Resized();
            }
            else if (e.Key == Key.Tab)
            {
               MyScriptableManagedType obj = new MyScriptableManagedType();
               obj.callbk();

            }
            e.Handled = true;
        }
        /// <summary>
        /// Writes a tagged time stamp line and then the message to the debug output only.
        /// </summary>
        public void Log(string logtype, string msg)
        {
            Debug.WriteLine("[" + logtype + "] - " + DateTime.Now.ToLongTimeString());
            Debug.WriteLine(msg);
        }

        /// <summary>
        /// Returns the displayed book size for the current operation mode. Practice,
        /// SinglePageTurn, any other mode and a missing play controller all give (0,0), which every
        /// caller treats as "no book" and returns early.
        /// </summary>
        public Size GetCurrentBookSize()
        {
            Size res = new Size(0, 0);
            FlipContent flip = null;
            double imageScrollIndexHeight = 0;
            double width = BorderBook.ActualWidth;
            double height = BorderBook.ActualHeight;
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation2:
                    {
                        // In double-page mode the flip's RenderSize overrides the ActualWidth and
                        // ActualHeight read just before. The PageBall height is added to the
                        // height.
                        DoublePagePlayControl ctrl = PlayFunction.PlayController
                            as DoublePagePlayControl;
                        if (ctrl != null && ctrl.Flip != null)
                        {
                            flip = ctrl.Flip;
                            imageScrollIndexHeight = PageBall.ActualHeight;
                            width = flip.ActualWidth;
                            height = flip.ActualHeight;
                            width = flip.RenderSize.Width;
                            height = flip.RenderSize.Height;
                            res = new Size(width, height + imageScrollIndexHeight);
                        }
                        break;
                    }
                case OperationMode.Presentation:
                    {
                        SinglePagePlayControlBase ctrl = PlayFunction.PlayController as SinglePagePlayControlBase;
                        if (ctrl != null)
                        {   width = ctrl.canvasLeft.ActualWidth;
                            height = ctrl.canvasLeft.ActualHeight;
                            imageScrollIndexHeight = 0;
                            if (_currentIndex == 0)
                                width *= 2;
                            if (!Config.IsUsingiPadStyle)
                                if (width < height)
                                    width *= 2;
                            res = new Size(width, height);
                        }
                        // iPad style always halves the width. Otherwise the width is halved only
                        // when half of it is still wider than the height. Example: canvasLeft
                        // 400x600 at index 3 doubles to 800x600, and 400 > 600 is false, so the
                        // result stays 800x600.
                        if (Config.IsUsingiPadStyle)
                        {
                            res = new Size(res.Width / 2, res.Height);
                        }
                        else
                        {
                            if (res.Width / 2 > res.Height)
                                 res = new Size(res.Width / 2, res.Height);
                            else  res = new Size(res.Width, res.Height);
                        }
                        break;
                    }
                case OperationMode.Practice:
                    break;
                case OperationMode.SinglePageTurn:
                    break;
            }
            return res;
        }

        /// <summary>
        /// Clamps the current pan to the zoomed book's bounds and reports the resulting shift. With
        /// book width W and slider zoom s, translate X may range from -W(s-1)/2 to +W(s-1)/2, with
        /// a tolerance of 1 pixel on each side.
        /// </summary>
        public void CheckAndCorrectCurrentShifValue()
        {
            Size bookSize = GetCurrentBookSize();
            if (bookSize.Equals(new Size(0, 0))) return;
            double ctranslateX = gridTranslateTransform.X;
            double boundX1 = bookSize.Width * ToolBar.Slider.Value / 2 - bookSize.Width / 2;
            bool enableMove = ctranslateX - boundX1 <= 1;
            double ctranslateY = gridTranslateTransform.Y;
            double boundY1 = bookSize.Height * ToolBar.Slider.Value / 2 - bookSize.Height / 2;
            bool enableMoveY = ctranslateY - boundY1 <= 1;
            double boundX2 = bookSize.Width / 2 - bookSize.Width * ToolBar.Slider.Value / 2;
            bool enablePositiveMove = ctranslateX - boundX2 >= -1;
            double boundY2 = bookSize.Height / 2 - bookSize.Height * ToolBar.Slider.Value / 2;
            bool enablePositiveMoveY = ctranslateY - boundY2 >= -1;

            // The shift is X' = (W(s-1)/2 - X)/W, which is 0 at the +bound and s-1 at the -bound.
            // Setting it to 0 or s-1 therefore snaps an overshooting axis to the nearest edge.
            // Example: W=1000, s=2, X=600 gives bound 500, so X becomes 0 and the translate goes
            // back to 500.
            Point currentShiftValue = GetCurrentShiftValue();
            Point needMove = currentShiftValue;
            if (!enableMove)  needMove.X = 0;
            else if (!enablePositiveMove)
                needMove.X = ToolBar.Slider.Value - 1;
            if (!enableMoveY)
                needMove.Y = 0;
            else if (!enablePositiveMoveY)
                needMove.Y = ToolBar.Slider.Value - 1;
            // The shift animation runs only when some axis was out of bounds. The report below is
            // sent either way.
            if (!enableMove || !enableMoveY || !enablePositiveMove || !enablePositiveMoveY)
            {
                MakeBookFlipShift(needMove.X, needMove.Y);
            }
            //send the current zoom and shift floting value to the page history
            if (PlayFunction.PlayController != null)   
            {
                try
                {
                    // Doubled braces escape literal braces, so the string looks like {0.5,0.25}.
                    string str = String.Format("{{{0},{1}}}", needMove.X.ToString(), needMove.Y.ToString());
                    // Screen-sync version 1.6 and above sends the shift through
                    // SendScaleAndScrollMotherBoard. Older versions raise a CLIENT_SCALE_VALUE
                    // page action event on the play controller.
                    if (Config.scrrenSyncVersion >= 1.6)
                    {
                        SendScaleAndScrollMotherBoard(String.Empty, str);
                    }
                    else  PlayFunction.PlayController.ArisePageActionEvent(InteractiveEvent.CLIENT_SCALE_VALUE, str);
                }
              catch (Exception ex) { Utilities.Log(ex.Message + ex.StackTrace); }               
            }
        }


        /// <summary>
        /// Performs the same clamp as CheckAndCorrectCurrentShifValue, including starting the shift
        /// animation when out of bounds, but returns the shift string instead of sending it. It
        /// returns "{0,0}" when there is no book size or no play controller.
        /// </summary>
        public String getCurrentShifValue()
        {
            Size bookSize = GetCurrentBookSize();
            if (bookSize.Equals(new Size(0, 0))) return "{0,0}";
            double ctranslateX = gridTranslateTransform.X;
            double boundX1 = bookSize.Width * ToolBar.Slider.Value / 2 - bookSize.Width / 2;
            bool enableMove = ctranslateX - boundX1 <= 1;
            double ctranslateY = gridTranslateTransform.Y;
            double boundY1 = bookSize.Height * ToolBar.Slider.Value / 2 - bookSize.Height / 2;
            bool enableMoveY = ctranslateY - boundY1 <= 1;
            double boundX2 = bookSize.Width / 2 - bookSize.Width * ToolBar.Slider.Value / 2;
            bool enablePositiveMove = ctranslateX - boundX2 >= -1;
            double boundY2 = bookSize.Height / 2 - bookSize.Height * ToolBar.Slider.Value / 2;
            bool enablePositiveMoveY = ctranslateY - boundY2 >= -1;

            Point currentShiftValue = GetCurrentShiftValue();
            Point needMove = currentShiftValue;
            if (!enableMove) needMove.X = 0;
            else if (!enablePositiveMove) needMove.X = ToolBar.Slider.Value - 1;
            if (!enableMoveY)needMove.Y = 0;
            else if (!enablePositiveMoveY)
                needMove.Y = ToolBar.Slider.Value - 1;
            if (!enableMove || !enableMoveY || !enablePositiveMove || !enablePositiveMoveY)
            {
                MakeBookFlipShift(needMove.X, needMove.Y);
            }

            if (PlayFunction.PlayController != null)
            {
                try
                {
                    string str = String.Format("{{{0},{1}}}", needMove.X.ToString(), needMove.Y.ToString());
                    return str;
                }
                catch (Exception ex) { Utilities.Log(ex.Message + ex.StackTrace); } return "{0,0}";
            }
            return "{0,0}";
        }

        /// <summary>
        /// Converts gridTranslateTransform into a shift relative to book size. Within bounds each
        /// axis lies in 0..s-1. Example: W=1000, s=2, X=0 gives (500-0)/1000 = 0.5, the centred
        /// position. It returns (-1,-1) when the book size is (0,0).
        /// </summary>
        public Point GetCurrentShiftValue()
        {
            Point res = new Point(-1, -1);
            Size bookSize = GetCurrentBookSize();
            if (bookSize.Equals(new Size(0, 0))) return res;
                Utilities.Log(String.Format("bookSize.Width:{0}, ToolBar.Slider.Value:{1}, gridTranslateTransform.X:{2}",
                    bookSize.Width, ToolBar.Slider.Value, gridTranslateTransform.X));
                Utilities.Log(String.Format("bookSize.Height:{0}, ToolBar.Slider.Value:{1}, gridTranslateTransform.Y:{2}",
                    bookSize.Height, ToolBar.Slider.Value, gridTranslateTransform.Y));

                double x11 = (bookSize.Width * ToolBar.Slider.Value / 2 - bookSize.Width / 2 - gridTranslateTransform.X) / bookSize.Width;
                double y11 = (bookSize.Height * ToolBar.Slider.Value / 2 - bookSize.Height / 2 - gridTranslateTransform.Y) / bookSize.Height;
                res = new Point(x11, y11);
                return res;
        }

        /// <summary>
        /// Re-applies the last shift stored in tx and ty, for example after the book size or zoom
        /// changed.
        /// </summary>
        public void MakeBookFlipShift()
        {
            MakeBookFlipShift(tx, ty);
        }
        public void MakeBookFlipShift(double x, double y)
        {
            try
            {
                // tx and ty are stored before any early return, so a later parameterless call can
                // re-apply this shift even if the book had no size now.
                tx = x;                 ty = y;
                // Any running zoom animation is skipped to its end before the book size and slider
                // value are read for the target.
                if (PlayFunction.ZoomAnimationController != null)
                    PlayFunction.ZoomAnimationController.SkipToEnd();
                Size bookSize = GetCurrentBookSize();
                System.Diagnostics.Debug.WriteLine("booksize: " + bookSize.ToString());
                if (bookSize.Equals(new Size(0, 0))) return;
                if (ToolBar != null)
                {
                    // This is the inverse of GetCurrentShiftValue: X = W(s-1)/2 - W*x. Example:
                    // W=1000, s=2, x=0.5 gives 500 - 500 = 0. If ToolBar or the shift animation
                    // controller is null, nothing moves, although tx and ty are already updated.
                    double translateX = ToolBar.Slider.Value * bookSize.Width / 2 - bookSize.Width / 2 - bookSize.Width * x;
                    double translateY = ToolBar.Slider.Value * bookSize.Height / 2 - bookSize.Height / 2 - bookSize.Height * y;
                    if (PlayFunction.ShiftAnimationController != null)
                    {
                        PlayFunction.ShiftAnimationController.SetShiftAction(new Point(translateX, translateY));
                        PlayFunction.ShiftAnimationController.Play();
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
        }

        public void ContinuneWhenBookIndexPrepared()
        {
            if (contorllerapp != null)
                contorllerapp.Release();
        }
        /// <summary>
        /// Builds a Record element holding user credentials and one Book entry with an empty ID,
        /// ReadCount 1, the reading time from PlayFunction and the material ID, then passes it to
        /// the overload below.
        /// </summary>
        public void SendReadingRecord()
        {
            try
            {
                int readTime = PlayFunction.GetReadingTime();

                XElement InsertReadRe = new XElement("Record",
                     new XElement("UserData",
                          new XElement("LoginID", PlayFunction.PracticingUserID),
                          new XElement("PassWord", PlayFunction.PracticingUserPwMD5)),
                     new XElement("Books", new XElement("Book", new XAttribute("ID", ""), new XAttribute("ReadCount", "1"),
                          new XAttribute("ReadTime", readTime.ToString()),
                          new XAttribute("MaterialID", PlayFunction.MaterialID))));
                this.SendReadingRecord(InsertReadRe);

            }
            catch (Exception ex)
            {
                // If building or sending throws here, the page still receives the ReadRecSended
                // call it gets after a completed send.
                HtmlPage.Window.Invoke("ReadRecSended");
                Utilities.Log(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// With no service URL configured, the page is notified at once and nothing is sent.
        /// Otherwise the send is asynchronous, and the notification comes from
        /// m_InsertReadtimeCompleted.
        /// </summary>
        public void SendReadingRecord(System.Xml.Linq.XElement readingRecordXML)
        {
            if (string.IsNullOrEmpty(Config.ReadRecWebserviceURL))
            {
                HtmlPage.Window.Invoke("ReadRecSended");
            }
            else
            {
                try
                {
                    EndpointAddress endpoint = new EndpointAddress(@Config.ReadRecWebserviceURL);
                    // The binding's security mode follows the URL scheme: Transport for https,
                    // None for anything else. A binding that does not match the scheme would fail
                    // on the call.
                    System.ServiceModel.BasicHttpBinding m_basic = new BasicHttpBinding(string.Equals(endpoint.Uri.Scheme, "https", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
                    eBook.ReadRecService.ReadRecordSoapClient ReadRecord_Client = new eBook.ReadRecService.ReadRecordSoapClient(m_basic, endpoint);
                    // A new client is created for each send. The completion handler is attached
                    // before InsertReadtimeAsync starts, so the result cannot arrive unobserved.
                    ReadRecord_Client.InsertReadtimeCompleted += new EventHandler<eBook.ReadRecService.InsertReadtimeCompletedEventArgs>(m_InsertReadtimeCompleted);
                    ReadRecord_Client.InsertReadtimeAsync(readingRecordXML);
                }
                catch (Exception ex)
                {
                    // On this path the error is shown in message boxes, and ReadRecSended is not
                    // invoked.
                    MessageBox.Show(ex.Message);
                    MessageBox.Show("wrong");
                }
            }
        }

        void m_InsertReadtimeCompleted(object sender, eBook.ReadRecService.InsertReadtimeCompletedEventArgs e)
        {
            // e.Result is read only after confirming there is no error and no cancellation,
            // because reading Result on a failed asynchronous call throws.
            string rec = (e.Error == null && !e.Cancelled) ? e.Result.ToString() : (e.Error != null ? e.Error.Message : "cancelled");
            Debug.WriteLine("BookReading Rec: " + rec);
            // The page is notified whether the call succeeded, failed or was cancelled. Any
            // exception from the script call is ignored.
            try
            {
                HtmlPage.Window.Invoke("ReadRecSended");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Static, so it clears the shared document configuration and index on PlayFunction for
        /// every instance.
        /// </summary>
        public static void ReleaseDoc()
        {
            PlayFunction.DocConfig = null;
            PlayFunction.DocIndex = null;
        }

        /// <summary>
        /// Acts only when InteractiveProcedureSliceEventTrigger is the string "0". It requires the
        /// current project to be a DefaultProject and the slice's Motherboard to be a Canvas.
        /// </summary>
        private void Motherboard_KeyDown(object sender, KeyEventArgs e)
        {
            IProject project = GetCurrentProject();
            if (Config.InteractiveProcedureSliceEventTrigger == "0")
            {
                IProcedureSlice slice = (project as DefaultProject).CurrentProcedure;
                // In Practice mode, each empty text box on an interactive touch rectangle inside
                // an ImageSection is focused in turn. The last empty one in child order ends up
                // holding focus.
                if (slice is InteractiveProcedureSlice)
                {
                    foreach (UIElement section in ((Canvas)slice.Motherboard).Children)
                    {
                        if (section is ImageSection)
                        {
                            foreach (UIElement element in ((Panel)section).Children)
                            {
                                if (element is InteractiveTouchRectangleObject)
                                {
                                    InteractiveTouchRectangleObject itr = element as InteractiveTouchRectangleObject;
                                    if (itr.TxtBox != null &&itr.TxtBox.Text.Length == 0  && PlayFunction.OpMode == OperationMode.Practice)
                                    { itr.TxtBox.Focus(); }
                                }
                            }
                        }
                    }
                }
                // A keyboard slice compares each lit button's KeyCode with the Key enum name, such
                // as "A" or "D1". Every match fires WhiteboardObjectActionEvent with that button
                // as sender.
                if (slice is KeyboardProcedureSlice)
                {
                    Boolean isClickWhiteboard = false;
                    foreach (UIElement section in ((Canvas)slice.Motherboard).Children)
                    {
                        if (section is LightableKeyboardSection)
                        {
                            foreach (UIElement element in ((Panel)section).Children)
                            {
                                if (element is LightableKeyboardButtonObject)
                                {
                                    LightableKeyboardButtonObject itr = element as LightableKeyboardButtonObject;
                                    if (itr.KeyCode == e.Key.ToString())
                                    {
                                        isClickWhiteboard = true;
                                        (slice.Motherboard as DefaultMotherboard).WhiteboardObjectActionEvent.Invoke(itr, new EventArgs());
                                    }
                                }
                            }
                        }
                    }
                    // When no button matched the key, the event is still fired once with a null
                    // sender.
                    if (!isClickWhiteboard)
                    {
                        (slice.Motherboard as DefaultMotherboard).WhiteboardObjectActionEvent.Invoke(null, new EventArgs());
                    }
                } 
            }
        }

        /// <summary>
        /// Presentation and Practice map to their own projects. Every other mode, including
        /// Presentation2 and SinglePageTurn, falls back to presentationProject.
        /// </summary>
        public IProject GetCurrentProject()
        {
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation:
                    return presentationProject;
                case OperationMode.Practice:
                    return practiceProject;
                default:
                    break;
            }
            return presentationProject;
        }

        /// <summary>
        /// Applies the same mapping as GetCurrentProject to PlayFunction.PreviousOpMode, with the
        /// same fallback to presentationProject.
        /// </summary>
        public IProject GetPreviousProject()
        {
            switch (PlayFunction.PreviousOpMode)
            {
                case OperationMode.Presentation:
                    return presentationProject;
                case OperationMode.Practice:
                    return practiceProject;
                default:
                    break;
            }
            return presentationProject;
        }
    }
}
