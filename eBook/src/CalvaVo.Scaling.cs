/*
 * Keeps the reader's layout, zoom and Flash content in step with the control's size and zoom
 * level. UpdateUI handles a resize: it recenters EnvironmentSetting, resizes the play controller
 * and drawing boards, rescales every slice's motherboard through Rescaling, aligns OverPageCanvas
 * with the current slice, and ends with FlashRefreshMethod. The zoom buttons step the toolbar
 * slider within its range, and the slider handler applies EnvironmentSetting.ContentZoom.
 * ModifyScaleValue zooms onto a clicked rectangle by working out a shift and handing it to
 * ScaleCommand, which drives the zoom and shift animation controllers. State is shared through the
 * static-style PlayFunction and EnvironmentSetting objects, and FlashRefreshMethod passes the new
 * offset and scale on to the active play controller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interactivity;
using System.Windows.Threading;
using eBook;
using eBook.Control;
using eBook.Model;
using System.Diagnostics;
using ImageTools;
using Microsoft.Windows;
namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        private void UpdateUI(double actWidth, double actHeight)
        {
            Debug.WriteLine("UPDATEUI");
            // The center is half the new size, so a 1200 by 800 control gives a center of (600,
            // 400).
            EnvironmentSetting.CenterX = actWidth / 2;
            EnvironmentSetting.CenterY = actHeight / 2;
            var w = actWidth;
            var h = actHeight;
            var oriW = actWidth * 1.0;
            var oriH = actHeight * 1.0;
            var newScaleX = 1d;
            var newScaleY = 1d;
            // oriW and w both come from actWidth, and oriH and h both come from actHeight. Any
            // positive size therefore gives a ratio of exactly 1. A zero or negative size skips
            // the division and leaves the default of 1, so LayoutRootScale ends at 1 in every
            // case.
            if (h > 0 && w > 0)
            {
                newScaleX = oriW / w;
                newScaleY = oriH / h;
            }
            if (newScaleX != 0)
                LayoutRootScale.ScaleX = newScaleX;
            if (newScaleY != 0)
                LayoutRootScale.ScaleY = newScaleY;
            // The controller is resized only for a real, positive size, and only if one exists
            // yet.
            if (w > 0 && h > 0)
            {
                if (PlayFunction.PlayController != null)
                    PlayFunction.PlayController.SetSize();
            }

            PlayFunction.DrawingBoardCollection.ReSizeWindow(PlayFunction.PlayControlProperty.WindowWidth, PlayFunction.PlayControlProperty.WindowHeight - 100);

            Debug.WriteLine("UPDATEUI-END");

            // When hasMakeThumb holds "0", thumbnails are built here and procedurelist is cleared
            // after InitThumb has used it.
            if (hasMakeThumb == "0")
            {
                InitThumb();
                procedurelist = null;
            }
            // Every slice must be rescaled before the mode-specific controller adjusts page
            // positions, because those positions depend on the motherboard size.
            Rescaling();
            switch (PlayFunction.OpMode)
            {
                case Utility.OperationMode.Presentation2:
                    (PlayFunction.PlayController as DoublePagePlayControl).SetSize();
                    break;
                case Utility.OperationMode.Presentation:
                    if (Utility.Config.SelectedLaunchMode == Utility.LaunchMode.Normal)
                        (PlayFunction.PlayController as PresentationPlayFunctionsControl1).AdjustPagePos();
                    break;
            }
            // The overlay canvas is pinned to the play control's top-left corner so it sits over
            // the page.
            OverPageCanvas.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY);
            OverPageCanvas.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX);
            DefaultProject project = CurrentProject as DefaultProject;
            IProcedureSlice slice = null;
            // With no current procedure, the slice at CurrentSliceIndex is used. The overlay then
            // copies that slice motherboard's RenderTransform so it scales and moves together with
            // the page.
            if (project.CurrentProcedure == null)
                slice = project.ProcedureList.ProcedureSlice[project.CurrentSliceIndex];
            else
                slice = project.CurrentProcedure;
            OverPageCanvas.RenderTransform = (slice.Motherboard as Canvas).RenderTransform;
            FlashRefreshMethod(false);
            // In Chrome mode, paused Flash content is restarted half a second after the resize.
            if (Utility.Config.ApplicationExecutingMode == Utility.SilverlightExecutingMode.Chrome)
            {
                DispatcherTimer timer = new DispatcherTimer();
                timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
                timer.Tick += (ssender, ee) =>
                {
                    // The timer stops itself on its first tick, so TempStoppedFlashGo runs once
                    // per resize. A new timer is created on every UpdateUI call.
                    DispatcherTimer tickTimer = ssender as DispatcherTimer;
                    tickTimer.Stop();
                    Utility.FlashSolution.TempStoppedFlashGo(1);
                };
                timer.Start();
            }
            if (mediaListControl != null)
                mediaListControl.MoveToCenter();
        }

        private void Rescaling()
        {
            // Each slice's motherboard is reshaped to the current MotherboardWidth and
            // MotherboardHeight from PlayControlProperty.
            foreach (IProcedureSlice slice in (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice)
            {
                slice.Motherboard.ReScaling(PlayFunction.PlayControlProperty.MotherboardWidth, PlayFunction.PlayControlProperty.MotherboardHeight, 0);
            }
        }

        private void btnZoomIn_Click(object sender, RoutedEventArgs e)
        {
        }

        public void btnZoomIn_Click()
        {
            // Zooming is ignored while the ratio and layout are locked.
            if (!PlayFunction.CanChangeRaioAndLayoutState) return;
            // The slider moves up by one ZoomInterval and is capped at its Maximum. With a value
            // of 1.8, an interval of 0.5 and a maximum of 2, the result is 2. This method only
            // moves the slider.
            ToolBar.Slider.Value = Math.Min(ToolBar.Slider.Maximum, ToolBar.Slider.Value + EnvironmentSetting.ZoomInterval);
        }

        private void btnZoomOut_Click(object sender, RoutedEventArgs e)
        {
        }

        public void btnZoomOut_Click()
        {
            if (!PlayFunction.CanChangeRaioAndLayoutState) return;
            // The slider moves down by one ZoomInterval and is floored at its Minimum. With a
            // value of 0.3, an interval of 0.5 and a minimum of 0.1, the result is 0.1.
            ToolBar.Slider.Value = Math.Max(ToolBar.Slider.Minimum, ToolBar.Slider.Value - EnvironmentSetting.ZoomInterval);
        }

        private void InitContextMenu()
        {

        }

        private void MenuItemSave_Click(object sender, RoutedEventArgs e)
        {
            SaveProfile();
        }

        private void MenuItemLoad_Click(object sender, RoutedEventArgs e)
        {
            PlayFunction.RestoreProjectContent(CurrentProject, null);
        }

        private void MenuItemInsert_Click(object sender, RoutedEventArgs e)
        {
            ChildWindowInsertLink cw = new ChildWindowInsertLink();
            cw.Show();
        }

        private void ModifyScaleValue(object sender, EventArgs e)
        {
            // Focus-zoom only starts from an unzoomed view. If either scale is already above 1,
            // the click does nothing.
            if (EnvironmentSetting.ScaleX > 1.0 || EnvironmentSetting.ScaleY > 1.0)
                return;
            // dynamic lets the two rectangle types share the BoundaryPoint code below, with
            // members resolved at run time. A sender of the wrong type leaves ro null and skips
            // everything.
            dynamic ro = null;
            if (Utility.Config.OverPage)
                ro = sender as RectangleObjectV2;
            else
                ro = sender as RectangleObject;

            if (ro != null)
            {
                //Origin
                double originX = ro.BoundaryPoint.X;
                double originY = ro.BoundaryPoint.Y;
                //Zoom
                double w_Aftor = ro.BoundaryPoint.Width;
                double h_Aftor = ro.BoundaryPoint.Height;
                //Diff
                double dX = 0;
                double dY = 0;
                double dW = 0;
                double dH = 0;
                // The focus zoom always doubles the view, and dW and dH stay 0, so every term that
                // uses them adds nothing.
                var scaleX = 2.0;
                var scaleY = 2.0;
                if (PlayFunction.OpMode == Utility.OperationMode.Presentation2)
                {
                    // In double-page mode an odd ClickedPage is on the left page, so its center is
                    // measured from PlayControlX alone.
                    if ((CurrentProject as DefaultProject).ClickedPage % 2 == 1)
                    { //單數

                        // BoundaryPoint is in motherboard coordinates. It is passed through the
                        // motherboard's current RenderTransform before the play control offset is
                        // added.
                        var tt = downMotherBoard.RenderTransform;
                        var originPoint = new Point(originX, originY);
                        originPoint = tt.Transform(originPoint);
                        var wHPoint = new Point(w_Aftor, h_Aftor);
                        wHPoint = tt.Transform(wHPoint);

                        var X_ = PlayFunction.PlayControlProperty.PlayControlX + (originPoint.X + wHPoint.X / 2);
                        var Y_ = PlayFunction.PlayControlProperty.PlayControlY + (originPoint.Y + wHPoint.Y / 2);
                        // The shift is the negated distance from the rectangle's center to the
                        // window center. It is doubled to match the zoom. With WindowWidth 1000
                        // and X_ 600, dX = -(600 - 500) = -100, and after scaling it becomes -200.
                        dX = (X_ - PlayFunction.PlayControlProperty.WindowWidth / 2.0) * -1 + dW * -1 * scaleX;
                        dY = (Y_ - PlayFunction.PlayControlProperty.WindowHeight / 2.0) * -1 + dH * -1 * scaleY;

                        dX *= scaleX;
                        dY *= scaleY;

                        ScaleCommand(scaleX, scaleY, dX, dY);

                    }
                    else
                    {//雙數

                        var tt = downMotherBoard.RenderTransform;
                        
                        var originPoint = new Point(originX, originY);
                        originPoint = tt.Transform(originPoint);
                        var wHPoint = new Point(w_Aftor, h_Aftor);
                        wHPoint = tt.Transform(wHPoint);

                        // An even page is the right-hand page, so MotherboardWidth is added to
                        // reach its left edge before the center is computed.
                        var X_ = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.MotherboardWidth + (originPoint.X + wHPoint.X / 2);
                        var Y_ = PlayFunction.PlayControlProperty.PlayControlY + (originPoint.Y + wHPoint.Y / 2);
                        dX = (X_ - PlayFunction.PlayControlProperty.WindowWidth / 2.0 + dW) * -1 + dW * -1 * scaleX;
                        dY = (Y_ - PlayFunction.PlayControlProperty.WindowHeight / 2.0 + dH) * -1 + dH * -1 * scaleY;
                        
                        dX *= scaleX;
                        dY *= scaleY;
                        originPoint.Y += gridHeader.ActualHeight;
                        ScaleCommand(scaleX, scaleY, dX, dY);
                    }
                }
                else
                {

                    // Single-page modes use the same center-to-window-center shift as a left page.
                    var tt = downMotherBoard.RenderTransform;
                    var originPoint = new Point(originX, originY);
                    originPoint = tt.Transform(originPoint);
                    var wHPoint = new Point(w_Aftor, h_Aftor);
                    wHPoint = tt.Transform(wHPoint);
                    var X_ = PlayFunction.PlayControlProperty.PlayControlX + (originPoint.X + wHPoint.X / 2);
                    var Y_ = PlayFunction.PlayControlProperty.PlayControlY + (originPoint.Y + wHPoint.Y / 2);
                    dX = (X_ - PlayFunction.PlayControlProperty.WindowWidth / 2.0 + dW) * -1 + dW * -1 * scaleX;
                    dY = (Y_ - PlayFunction.PlayControlProperty.WindowHeight / 2.0 + dH) * -1 + dH * -1 * scaleY;

                    dX *= scaleX;
                    dY *= scaleY;
                    originPoint.Y += gridHeader.ActualHeight;
                    ScaleCommand(scaleX, scaleY, dX, dY);
                }
            }
        }
        private void ScaleCommand(double scaleX, double scaleY, double dx, double dy)
        {
            // The zoom controller takes a single factor, so the larger of the two scales is used.
            PlayFunction.ZoomAnimationController.SetZoomRange(Math.Max(scaleX, scaleY));
            PlayFunction.ZoomAnimationController.Play();
            PlayFunction.ShiftAnimationController.SetShiftAction(new System.Windows.Point(dx, dy));
            PlayFunction.ShiftAnimationController.Play();
            // The shift is checked and corrected after both animations have been started with the
            // new values.
            CheckAndCorrectCurrentShifValue();
        }

        public void FlashRefreshMethod(bool isSourceChanged = false)
        {
            // Nothing is refreshed while PlayFunction is still initialising.
            if (!PlayFunction.IsInitialing)
            {
                switch (PlayFunction.OpMode)
                {
                    case Utility.OperationMode.Presentation2:
                        // The left page's top-left corner is mapped into ConatinerOfContentGrid
                        // coordinates. This gives the offset at which Flash content is placed over
                        // the page.
                        GeneralTransform gt = flipContent.book.LPage.TransformToVisual(ConatinerOfContentGrid);
                        Point offset = gt.Transform(new Point(0, 0));
                        (PlayFunction.PlayController as DoublePagePlayControl).offset = offset;
                        (PlayFunction.PlayController as DoublePagePlayControl).scaleX = EnvironmentSetting.ScaleX;
                        (PlayFunction.PlayController as DoublePagePlayControl).scaleY = EnvironmentSetting.ScaleY;
                        // Chrome and Safari always reload the Flash content, whatever
                        // isSourceChanged says. Other hosts reload only as the caller asks.
                        if (Utility.Config.ApplicationExecutingMode == Utility.SilverlightExecutingMode.Chrome || Utility.Config.ApplicationExecutingMode == Utility.SilverlightExecutingMode.Safari)
                            (PlayFunction.PlayController as DoublePagePlayControl).ReloadFlashSectionOrObjectOnWhiteboard((CurrentProject as DefaultProject).CurrentProcedure, true);
                        else
                            (PlayFunction.PlayController as DoublePagePlayControl).ReloadFlashSectionOrObjectOnWhiteboard((CurrentProject as DefaultProject).CurrentProcedure, isSourceChanged);
                        break;
                    case Utility.OperationMode.Presentation:
                        // Single-page presentation measures its offset from BorderLeft instead of
                        // a flip-book page.
                        GeneralTransform gt1 = BorderLeft.TransformToVisual(ConatinerOfContentGrid);
                        Point offset1 = gt1.Transform(new Point(0, 0));
                        (PlayFunction.PlayController as SinglePagePlayControlBase).offset = offset1;
                        (PlayFunction.PlayController as SinglePagePlayControlBase).scaleX = EnvironmentSetting.ScaleX;
                        (PlayFunction.PlayController as SinglePagePlayControlBase).scaleY = EnvironmentSetting.ScaleY;
                        if (Utility.Config.ApplicationExecutingMode == Utility.SilverlightExecutingMode.Chrome || Utility.Config.ApplicationExecutingMode == Utility.SilverlightExecutingMode.Safari)
                            (PlayFunction.PlayController as SinglePagePlayControlBase).ReloadFlashSectionOrObjectOnWhiteboard((CurrentProject as DefaultProject).CurrentProcedure, true);
                        else
                            (PlayFunction.PlayController as SinglePagePlayControlBase).ReloadFlashSectionOrObjectOnWhiteboard((CurrentProject as DefaultProject).CurrentProcedure, isSourceChanged);
                        break;
                    // Practice mode uses the same single-page logic as Presentation. Any other
                    // mode leaves the Flash content untouched.
                    case Utility.OperationMode.Practice:
                        GeneralTransform gt2 = BorderLeft.TransformToVisual(ConatinerOfContentGrid);
                        Point offset2 = gt2.Transform(new Point(0, 0));
                        (PlayFunction.PlayController as SinglePagePlayControlBase).offset = offset2;
                        (PlayFunction.PlayController as SinglePagePlayControlBase).scaleX = EnvironmentSetting.ScaleX;
                        (PlayFunction.PlayController as SinglePagePlayControlBase).scaleY = EnvironmentSetting.ScaleY;
                        if (Utility.Config.ApplicationExecutingMode == Utility.SilverlightExecutingMode.Chrome || Utility.Config.ApplicationExecutingMode == Utility.SilverlightExecutingMode.Safari)
                            (PlayFunction.PlayController as SinglePagePlayControlBase).ReloadFlashSectionOrObjectOnWhiteboard((CurrentProject as DefaultProject).CurrentProcedure, true);
                        else
                            (PlayFunction.PlayController as SinglePagePlayControlBase).ReloadFlashSectionOrObjectOnWhiteboard((CurrentProject as DefaultProject).CurrentProcedure, isSourceChanged);
                        break;
                }
            }
        }

        public void RefreshFlash(object sender, EventArgs e)
        {
            // This event handler refreshes the Flash content without marking its source as
            // changed.
            FlashRefreshMethod(false);
        }

        public void RefreshFlash1(object sender, EventArgs e)
        {
            // This event handler refreshes the Flash content and marks its source as changed.
            FlashRefreshMethod(true);
        }

        private void sliderZoomInOut_ValueChanged(object sender, EventArgs e)
        {
            double value = (sender as Slider).Value;
            // Any active drawing tool is turned off before zooming, and the screen state returns
            // to Normal afterwards.
            PlayFunction.DrawingType = Utility.DrawingType.None;
            // The zoom is applied first, so FlashRefreshMethod reads the updated
            // EnvironmentSetting scales.
            EnvironmentSetting.ContentZoom(value);
            FlashRefreshMethod(false);
            PlayFunction.ScreenOpState = Utility.ScreenOpState.Normal;
        }
    }
}
