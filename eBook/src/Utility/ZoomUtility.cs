/*
 * Zooms and pans the book view, and converts between the grid's pixel translation and a shift
 * measured in book widths and heights, which is the form sent to sync peers. ScaleCommand plays
 * the zoom and shift animations, then runs CheckAndCorrectCurrentShifValue. That method clamps a
 * translation that has left the allowed range, animates back through MakeBookFlipShift and
 * broadcasts the resulting "{x,y}" shift. GetCurrentShiftValue and MakeBookFlipShift are inverse
 * formulas, both built on the current book size and the toolbar slider value, and each stops early
 * when the book size is 0x0. FlashRefreshMethod separately pushes the content offset and global
 * scale to the play controller and reloads Flash content on the whiteboard.
 */
namespace eBook.Utility
{
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization.Json;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using eBook.Control;
    using eBook.Model;

    public class ZoomUtility
    {
        /// <summary>
        /// Last shift handed to MakeBookFlipShift, kept so the parameterless overload can replay
        /// it; a fresh instance starts at 0,0, the top-left shift.
        /// </summary>
        private double tx = 0, ty = 0;
       
        public void ScaleCommand(TranslateTransform gridTranslateTransform, ToolBarV3 ToolBar,
            double scaleX, double scaleY, double dx, double dy)
        {      
            // The zoom range uses the larger factor, so scaleX 1.5 and scaleY 2 zoom to 2.
            PlayFunction.ZoomAnimationController.SetZoomRange(Math.Max(scaleX, scaleY));
            PlayFunction.ZoomAnimationController.Play();

            // dx and dy go to the shift animation exactly as given; they are checked only
            // afterwards.
            PlayFunction.ShiftAnimationController.SetShiftAction(new Point(dx, dy));            
            PlayFunction.ShiftAnimationController.Play();

            //上面的scaleX, scaleY參數可能不合理，
            //故在此作檢查及校正
            CheckAndCorrectCurrentShifValue(gridTranslateTransform, ToolBar);
        }

        /// <summary>
        /// Static, so every instance shares it; only its ScaleX and ScaleY are read, here in
        /// FlashRefreshMethod.
        /// </summary>
        private static readonly GlobalSetting EnvironmentSetting = new GlobalSetting();
        public void FlashRefreshMethod(bool isSourceChanged, FlipContent flipContent, Grid ConatinerOfContentGrid)
        {
            // Nothing happens while PlayFunction.IsInitialing is set, and the switch handles just
            // three modes; any other mode does nothing.
            if (!PlayFunction.IsInitialing)
            {
                // The as-cast yields null for a project that is not a DefaultProject; offset and
                // scale are then still stored, but no reload happens.
                DefaultProject defaultProject = PlayFunction.CalvaVo.CurrentProject as DefaultProject;
                switch (PlayFunction.OpMode)
                {
                    case OperationMode.Presentation2:
                        // Two-page mode measures where the left page's top-left lands inside the
                        // container and casts the controller to DoublePagePlayControl.
                        GeneralTransform generalTransformLaboratory= flipContent.book.LPage.TransformToVisual(ConatinerOfContentGrid);
                        Point offset= generalTransformLaboratory.Transform(new Point(0, 0));
                        (PlayFunction.PlayController as DoublePagePlayControl).offset = offset;
                        (PlayFunction.PlayController as DoublePagePlayControl).scaleX =EnvironmentSetting.ScaleX;
                        (PlayFunction.PlayController as DoublePagePlayControl).scaleY =EnvironmentSetting.ScaleY;
                        // In Chrome or Safari mode the reload always passes true, whatever
                        // isSourceChanged says; elsewhere the caller's flag is used.
                        if (Config.ApplicationExecutingMode == SilverlightExecutingMode.Chrome ||
                            Config.ApplicationExecutingMode == SilverlightExecutingMode.Safari)
                        {
                            if(defaultProject != null)(PlayFunction.PlayController as DoublePagePlayControl).ReloadFlashSectionOrObjectOnWhiteboard(defaultProject.CurrentProcedure, true);
                        }
                        else
                        {
                            if(defaultProject != null)(PlayFunction.PlayController as DoublePagePlayControl).ReloadFlashSectionOrObjectOnWhiteboard(defaultProject.CurrentProcedure, isSourceChanged);
                        }
                        break;
                    case OperationMode.Presentation:
                        // Single-page modes measure from CalvaVo.BorderLeft and use
                        // SinglePagePlayControlBase.
                        GeneralTransform generalTransformForEdit= PlayFunction.CalvaVo.BorderLeft.TransformToVisual(ConatinerOfContentGrid);
                        Point offsetEdit= generalTransformForEdit.Transform(new Point(0, 0));
                        (PlayFunction.PlayController as SinglePagePlayControlBase).offset = offsetEdit;
                        (PlayFunction.PlayController as SinglePagePlayControlBase).scaleX = EnvironmentSetting.ScaleX;
                        (PlayFunction.PlayController as SinglePagePlayControlBase).scaleY = EnvironmentSetting.ScaleY;
                        if (Config.ApplicationExecutingMode == SilverlightExecutingMode.Chrome ||
                            Config.ApplicationExecutingMode == SilverlightExecutingMode.Safari)
                        {
                            if(defaultProject != null)(PlayFunction.PlayController as SinglePagePlayControlBase).ReloadFlashSectionOrObjectOnWhiteboard(defaultProject.CurrentProcedure, true);
                        }
                        else
                        {
                            if(defaultProject != null)(PlayFunction.PlayController as SinglePagePlayControlBase).ReloadFlashSectionOrObjectOnWhiteboard(defaultProject.CurrentProcedure, isSourceChanged);
                        }
                        break;

                    // Same steps as Presentation, with its own local names.
                    case OperationMode.Practice:
                        GeneralTransform generalTransformForPractice = PlayFunction.CalvaVo.BorderLeft.TransformToVisual(ConatinerOfContentGrid);
                        Point offsetPractice = generalTransformForPractice.Transform(new Point(0, 0));
                        (PlayFunction.PlayController as SinglePagePlayControlBase).offset = offsetPractice;
                        (PlayFunction.PlayController as SinglePagePlayControlBase).scaleX = EnvironmentSetting.ScaleX;
                        (PlayFunction.PlayController as SinglePagePlayControlBase).scaleY = EnvironmentSetting.ScaleY;
                        if (Config.ApplicationExecutingMode == SilverlightExecutingMode.Chrome ||
                            Config.ApplicationExecutingMode == SilverlightExecutingMode.Safari)
                        {
                            if(defaultProject != null)(PlayFunction.PlayController as SinglePagePlayControlBase).ReloadFlashSectionOrObjectOnWhiteboard(defaultProject.CurrentProcedure, true);
                        }
                        else
                        {
                            if(defaultProject != null)(PlayFunction.PlayController as SinglePagePlayControlBase).ReloadFlashSectionOrObjectOnWhiteboard(defaultProject.CurrentProcedure, isSourceChanged);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 用於記錄目前的位移量
        /// </summary>
        /// <param name="gridTranslateTransform"></param>
        /// <param name="ToolBar"></param>
        /// <returns>若整個Composite Object(eBook前端顯示出來的book區塊)位於顯示範圍之內
        /// 則傳回0,0，表示無任何位移量。否則，則以左上為座標原點，分別表示x,y方向的位移量</returns>
        public Point GetCurrentShiftValue(TranslateTransform gridTranslateTransform, ToolBarV3 ToolBar)
        {
            // Stays (-1,-1) when no book size is available, unlike the "{0,0}" returned by the
            // string overload.
            Point Target = new Point(-1,-1);
            BookUtility bookUtility = new BookUtility(PlayFunction.CalvaVo);
            Size bookSize = bookUtility.GetCurrentBookSize();

            // A 0x0 size means there is no book to measure against.
            if (bookSize.Equals(new Size(0, 0))) return Target;

            // Logs the raw inputs for each axis before the shift is derived.
            Utilities.Log(string.Format("bookSize.Width:{0}, ToolBar.Slider.Value:{1}, gridTranslateTransform.X:{2}",
                bookSize.Width, ToolBar.Slider.Value, gridTranslateTransform.X));
            Utilities.Log(string.Format("bookSize.Height:{0}, ToolBar.Slider.Value:{1}, gridTranslateTransform.Y:{2}",
                bookSize.Height, ToolBar.Slider.Value, gridTranslateTransform.Y));

            //取出目前toolbar的slider的bar
            //當前的位置是位於1/2倍的bar的向下n階層，通過
            //n/(最上階層-當前階層)得到目前的xpercentage
            //由於雙面書檢視時左邊與右邊各有一半的位移
            //故X= ((long*2.0 * bar) / 2- long/2) -xpercentage*long
            //   Y=((height * 2.0 * bar) / 2 - height/2)-xpercentage*height

            Double xShift = ((bookSize.Width * ToolBar.Slider.Value/2-bookSize.Width/2) 
                - gridTranslateTransform.X) / bookSize.Width; //相對於原始大小的x位移量            
            
            
            Double yShift = ((bookSize.Height * ToolBar.Slider.Value/2-bookSize.Height/2) 
                - gridTranslateTransform.Y) / bookSize.Height; //相對於原始大小的y位移量

            // Width 800, slider 2 and translate X 400 give ((800-400)-400)/800 = 0, the left
            // limit; X 0 gives 0.5, centred; X -400 gives 1, so X runs from 0 to slider-1.
            Target = new Point(xShift, yShift);

            return Target;
        }


        /// <summary>
        /// 取得當前的xy位移量，供remote client使用
        /// </summary>
        /// <returns>{x,y}</returns>
        public string GetCurrentShiftValue()
        {
            // String form of the shift for remote clients, with the same clamp and corrective
            // animation as CheckAndCorrectCurrentShifValue, but returned instead of broadcast.
            BookUtility bookUtility = new BookUtility(PlayFunction.CalvaVo);
            Size bookSize = bookUtility.GetCurrentBookSize();

            // With no book size, "{0,0}" is returned and no animation runs.
            if (bookSize.Equals(new Size(0, 0))) return "{0,0}";

            // Reads the live transform and slider rather than taking them as arguments.
            double currentX = PlayFunction.CalvaVo.gridTranslateTransform.X;
            double leftX = bookSize.Width * CalvaVo.ToolBar.Slider.Value / 2 - bookSize.Width / 2;
            // leftX is the largest translate X that keeps the book's left edge in place; the
            // 1-pixel tolerance absorbs rounding, so with width 800 and slider 2 any X up to 401
            // passes.
            bool checkLeftBound=currentX - leftX <= 1 ? true : false;
            
            double currentY = PlayFunction.CalvaVo.gridTranslateTransform.Y;
            double topY = bookSize.Height * CalvaVo.ToolBar.Slider.Value / 2 - bookSize.Height / 2;
            bool checkTopBound = currentY - topY <= 1 ? true : false;

            // rightX mirrors leftX and is -400 in the same example; Y uses the same pair of tests
            // with the height.
            double rightX = bookSize.Width / 2 - bookSize.Width * CalvaVo.ToolBar.Slider.Value / 2;
            bool checkRightBound= currentX - rightX >= -1 ? true : false;
            double bottomY = bookSize.Height / 2 - bookSize.Height * CalvaVo.ToolBar.Slider.Value / 2;
            bool checkBottomBound= currentY - bottomY >= -1 ? true : false;

            Point currentShiftValue = GetCurrentShiftValue(PlayFunction.CalvaVo.gridTranslateTransform, CalvaVo.ToolBar);
            
            Point targetPoint = currentShiftValue;
            // Failing the left test pins X to 0 and failing the right test pins it to slider-1.
            // When both fail, which needs a slider below 1, the left test wins.
            if (!checkLeftBound)
                targetPoint.X = 0;
            else if (!checkRightBound)
                targetPoint.X = CalvaVo.ToolBar.Slider.Value-1;

            if (!checkTopBound)
                targetPoint.Y = 0;
            else if (!checkBottomBound)
                targetPoint.Y = CalvaVo.ToolBar.Slider.Value-1;


            // Only an out-of-range translation starts the corrective animation; an in-range one is
            // reported unchanged.
            if (!checkLeftBound || !checkTopBound || !checkRightBound || !checkBottomBound)
            {
                MakeBookFlipShift(targetPoint.X, targetPoint.Y, CalvaVo.ToolBar);
            }

            // Without a play controller "{0,0}" is returned, even if a correction was already
            // animated.
            if (PlayFunction.PlayController != null)
            {
                try
                {
                    // Doubled braces are literal braces, so X 0.5 and Y 0 give "{0.5,0}".
                    string scroll= string.Format("{{{0},{1}}}", targetPoint.X.ToString(), targetPoint.Y.ToString());
                    return scroll;
                }
                catch (Exception ex)
                {
                    Utilities.Log(ex.Message + ex.StackTrace);
                }
            }
            return "{0,0}";
        }

        /// <summary>
        /// Uses the same bound test as the string GetCurrentShiftValue, applied to the given
        /// transform and slider, and then broadcasts the clamped shift instead of returning it.
        /// </summary>
        public void CheckAndCorrectCurrentShifValue(TranslateTransform gridTranslateTransform, ToolBarV3 ToolBar)
        {
            BookUtility bookUtility = new BookUtility(PlayFunction.CalvaVo);
            Size bookSize = bookUtility.GetCurrentBookSize();

            if (bookSize.Equals(new Size(0, 0))) return;


            //取出目前toolbar的slider的bar
            //當前的位置是位於1/2倍的bar的向下n階層，通過
            //n/(最上階層-當前階層)得到目前的xpercentage
            //由於雙面書檢視時左邊與右邊各有一半的位移
            //故X= ((long*2.0 * bar) / 2- long/2) -xpercentage*long
            //   Y=((height * 2.0 * bar) / 2 - height/2)-xpercentage*height
            double currentX = gridTranslateTransform.X;
            double leftX = bookSize.Width * ToolBar.Slider.Value / 2 - bookSize.Width / 2;
            bool checkLeftBound = currentX - leftX <= 1 ? true : false;

            double currentY = gridTranslateTransform.Y;
            double topY = bookSize.Height * ToolBar.Slider.Value / 2 - bookSize.Height / 2;
            bool checkTopBound = currentY - topY <= 1 ? true : false;

            double rightX = bookSize.Width / 2 - bookSize.Width * ToolBar.Slider.Value / 2;
            bool checkRightBound = currentX - rightX >= -1 ? true : false;
            double bottomY = bookSize.Height / 2 - bookSize.Height * ToolBar.Slider.Value / 2;
            bool checkBottomBound = currentY - bottomY >= -1 ? true : false;

            Point currentShiftValue = GetCurrentShiftValue(PlayFunction.CalvaVo.gridTranslateTransform, CalvaVo.ToolBar);
            
            Point targetPoint = currentShiftValue;
            // Clamping works as in the string overload: 0 past the left or top limit, slider-1
            // past the right or bottom.
            if (!checkLeftBound)
                targetPoint.X = 0;
            else if (!checkRightBound)
                targetPoint.X = ToolBar.Slider.Value-1;

            if (!checkTopBound)
                targetPoint.Y = 0;
            else if (!checkBottomBound)
                targetPoint.Y = ToolBar.Slider.Value-1;


            // The animation to the clamped shift runs before the shift is broadcast.
            if (!checkLeftBound || !checkTopBound || !checkRightBound || !checkBottomBound)
            {
                MakeBookFlipShift(targetPoint.X, targetPoint.Y, CalvaVo.ToolBar);
            }

            if (PlayFunction.PlayController != null)
            {
                try
                {
                    string scroll = string.Format("{{{0},{1}}}", targetPoint.X.ToString(), targetPoint.Y.ToString());

                    // From sync version 1.6 on, the shift goes through SyncUtility; with an empty
                    // scale it is paired with the slider value as one "scale;shift" action. Older
                    // versions get only the shift, as a CLIENT_SCALE_VALUE event.
                    if(Config.scrrenSyncVersion>=1.6){
                        SyncUtility syncUtility=new SyncUtility();
                        syncUtility.SendScaleAndScrollMotherBoard(string.Empty, scroll);
                    }
                    else{
                    PlayFunction.PlayController.ArisePageActionEvent(InteractiveEvent.CLIENT_SCALE_VALUE,scroll);
                    }
                }
                catch (Exception ex)
                {
                    // Failures while sending are logged and not rethrown.
                    Utilities.Log(ex.Message + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Recomputes pixels for the last stored shift from the current slider value and book size.
        /// </summary>
        public void MakeBookFlipShift()
        {
            MakeBookFlipShift(tx, ty, CalvaVo.ToolBar);
        }
        public void MakeBookFlipShift(double x, double y, ToolBarV3 ToolBar)
        {
            try
            {
                // Stored before the size check, so a shift requested while no book is measured is
                // kept for a later parameterless call.
                tx = x;
                ty = y;
                // The zoom animation is skipped to its end before the slider value is read below.
                PlayFunction.ZoomAnimationController.SkipToEnd();

                BookUtility bookUtility = new BookUtility(PlayFunction.CalvaVo);
                Size bookSize = bookUtility.GetCurrentBookSize();
                Debug.WriteLine("booksize: " + bookSize.ToString());
                if (bookSize.Equals(new Size(0, 0))) return;

                // Inverse of GetCurrentShiftValue: width 800, slider 2 and x 0 give 400, while x 1
                // gives -400, matching leftX and rightX in the bound checks.
                double shiftX = (ToolBar.Slider.Value * bookSize.Width / 2 -
                                bookSize.Width / 2)
                                - bookSize.Width * x;
                                

                double shiftY = (ToolBar.Slider.Value * bookSize.Height / 2 -
                    bookSize.Height / 2)
                    - bookSize.Height * y;

                // The shift animation receives the pixel translation computed for both axes.
                PlayFunction.ShiftAnimationController.SetShiftAction(new Point(shiftX, shiftY));
                PlayFunction.ShiftAnimationController.Play();
            }
            catch (Exception ex)
            {
                // Any exception here, including one from the animation controllers, is logged and
                // not rethrown.
                Utilities.Log(ex.Message+ex.StackTrace);
            }
        }
    }
}
