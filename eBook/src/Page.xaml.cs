/*
 * Zooms the page content onto a clicked rectangle object and keeps the Flash/whiteboard overlay
 * aligned with the current zoom. ModifyScaleValue takes the object's bounds and maps them through
 * downMotherBoard's render transform. It then works out a translation that centres the object at a
 * fixed scale of 3 and hands that translation to ScaleCommand. ScaleCommand stores the scale in
 * EnvironmentSetting and the offset in gridTranslateTransform. FlashRefreshMethod reads that
 * stored scale and the page's on-screen origin, passes both to the play controller for the current
 * operation mode, and then reloads the overlay; the two RefreshFlash handlers and the zoom slider
 * handler reach it.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml.Linq;
using eBook.Control;
using eBook.Model;
using eBook.Utility;

#endregion

namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        #region Function

        #region 訊息接收處理

        /// <summary>
        /// Modify scale value
        /// </summary>
        private void ModifyScaleValue(object sender, EventArgs e)
        {
            // Once either stored scale is above 1 the content is already zoomed, so further clicks
            // leave scale and translation unchanged until the scale returns to 1 or less.
            if (EnvironmentSetting.ScaleX > 1 || EnvironmentSetting.ScaleY > 1) return;
            //根據所選物件, 配合物件大小, 預計螢幕倍數, 反求公式得縮放參數
            dynamic tempObject = null;

            // Config.OverPage decides which rectangle type the sender is cast to; dynamic lets the
            // code below read BoundaryPoint from either type, and a sender of the other type casts
            // to null and returns below.
            if (Config.OverPage) tempObject = sender as RectangleObjectV2;
            else tempObject = sender as RectangleObject;




            #region 等於空指標

            if (tempObject == null)
            {
                return;
            }

            #endregion

            //因為透過調整scale/translate於whiteboardForAdvanceFunction, 會造成顯示未知錯誤, 故採用間接方法處理
            double tempLeft;
            double tempTop;
            double tempObjectWidth;
            double tempObjectHeigth;

            double Padding, realX, realY;
            double tempScale, tempScaleY, ScaleXTemp, ScaleYTemp;
            Transform t;


            // BoundaryPoint supplies the object's left/top corner and its width/height in board
            // coordinates.
            tempLeft = tempObject.BoundaryPoint.X;
            tempTop = tempObject.BoundaryPoint.Y;

            tempObjectWidth = tempObject.BoundaryPoint.Width;
            tempObjectHeigth = tempObject.BoundaryPoint.Height;
            // Padding is 0 and the zoom is fixed at 3 on both axes, so every Padding term in the
            // formulas below adds nothing.
            Padding = 0;
            tempScale = 3;


            // Starting at 0 means the "ScaleXTemp * -1 * tempScale" terms in the odd-page branch
            // also add nothing.
            ScaleXTemp = 0;
            ScaleYTemp = 0;

            tempScaleY = 3;

            // Keeps the toolbar slider showing the same fixed zoom of 3 that ScaleCommand stores.
            ToolBar.Slider.Value = 3;

            double p1x, p1y, p2x, p2y;

            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation2:
                    // Odd clicked pages are measured from PlayControlX directly; even pages sit
                    // one MotherboardWidth further right (see the else branch).
                    if ((CurrentProject as DefaultProject).ClickedPage % 2 == 1)
                    {
                        p1x = tempLeft;
                        p1y = tempTop;
                        p2x = tempObjectWidth;
                        p2y = tempObjectHeigth;
                        t = downMotherBoard.RenderTransform;

                        Point p1 = new Point(p1x, p1y);
                        Point p2 = new Point(p2x, p2y);
                        // The corner (p1) and the size (p2) both pass through the board's render
                        // transform before the centre is taken.
                        p1 = t.Transform(p1);
                        p2 = t.Transform(p2);



                        // Corner plus half the size gives the object's centre; adding the play
                        // control's position places it in window coordinates.
                        realX = PlayFunction.PlayControlProperty.PlayControlX + (p1.X + p2.X / 2);
                        realY = PlayFunction.PlayControlProperty.PlayControlY + (p1.Y + p2.Y / 2);

                        // Distance from the object centre to the window centre, negated: with
                        // WindowWidth 1000 and realX 300 this gives (300 - 500) * -1 = 200, and
                        // the multiply below turns it into 600 at scale 3.
                        ScaleXTemp = (realX - PlayFunction.PlayControlProperty.WindowWidth / 2) * -1 + ScaleXTemp * -1 * tempScale;
                        ScaleYTemp = (realY - PlayFunction.PlayControlProperty.WindowHeight / 2) * -1 + ScaleYTemp * -1 * tempScaleY;


                        // The offset is multiplied by the scale because the translation is applied
                        // to content that is drawn three times larger.
                        ScaleXTemp *= tempScale;
                        ScaleYTemp *= tempScaleY;
                        p1.Y += gridHeader.ActualHeight;
                        ScaleCommand(tempScale, tempScaleY, ScaleXTemp, ScaleYTemp);
                    }
                    else
                    {

                        p1x = tempLeft;
                        p1y = tempTop;
                        p2x = tempObjectWidth;
                        p2y = tempObjectHeigth;
                        t = downMotherBoard.RenderTransform;

                        Point p1 = new Point(p1x, p1y);
                        Point p2 = new Point(p2x, p2y);
                        p1 = t.Transform(p1);
                        p2 = t.Transform(p2);


                        // Even (right-hand) pages add MotherboardWidth so the centre is measured
                        // from the second page's left edge.
                        realX = PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.MotherboardWidth + (p1.X + p2.X / 2);
                        realY = PlayFunction.PlayControlProperty.PlayControlY + (p1.Y + p2.Y / 2);

                        ScaleXTemp = (realX - PlayFunction.PlayControlProperty.WindowWidth / 2 + Padding) * -1 + Padding * -1 * tempScale;
                        ScaleYTemp = (realY - PlayFunction.PlayControlProperty.WindowHeight / 2 + Padding) * -1 + Padding * -1 * tempScaleY;


                        ScaleXTemp *= tempScale;
                        ScaleYTemp *= tempScaleY;
                        p1.Y += gridHeader.ActualHeight;
                        ScaleCommand(tempScale, tempScaleY, ScaleXTemp, ScaleYTemp);
                    }
                    break;

                // Every mode other than Presentation2 uses the same single-page formula as the
                // odd-page branch.
                default:
                    p1x = tempLeft;
                    p1y = tempTop;
                    p2x = tempObjectWidth;
                    p2y = tempObjectHeigth;
                    t = downMotherBoard.RenderTransform;

                    Point p3 = new Point(p1x, p1y);
                    Point p4 = new Point(p2x, p2y);
                    p3 = t.Transform(p3);
                    p4 = t.Transform(p4);


                    realX = PlayFunction.PlayControlProperty.PlayControlX + (p3.X + p4.X / 2);
                    realY = PlayFunction.PlayControlProperty.PlayControlY + (p3.Y + p4.Y / 2);

                    ScaleXTemp = (realX - PlayFunction.PlayControlProperty.WindowWidth / 2 + Padding) * -1 + Padding * -1 * tempScale;
                    ScaleYTemp = (realY - PlayFunction.PlayControlProperty.WindowHeight / 2 + Padding) * -1 + Padding * -1 * tempScaleY;


                    ScaleXTemp *= tempScale;
                    ScaleYTemp *= tempScaleY;
                    p3.Y += gridHeader.ActualHeight;
                    ScaleCommand(tempScale, tempScaleY, ScaleXTemp, ScaleYTemp);
                    break;
            }
        }

        /// <summary>
        /// Stores the scale that ModifyScaleValue checks and FlashRefreshMethod reads, and moves
        /// the content grid by dx/dy; it does not refresh the overlay itself.
        /// </summary>
        private void ScaleCommand(double scaleX, double scaleY, double dx, double dy)
        {
            EnvironmentSetting.ScaleX = scaleX;
            EnvironmentSetting.ScaleY = scaleY;
            gridTranslateTransform.X = dx;
            gridTranslateTransform.Y = dy;
        }

        #endregion  // 訊息接收處理

        public void FlashRefreshMethod(bool isSourceChanged)
        {
            // Does nothing while isInitialing is set; otherwise only Presentation2, Presentation
            // and Practice trigger a reload, and any other mode falls through with no effect.
            if (isInitialing) return;
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation2:
                    // The left page's origin, mapped into ConatinerOfContentGrid, becomes the
                    // overlay offset. The offset and both scales are assigned before the reload so
                    // that the reload uses the current zoom.
                    GeneralTransform gt = flipContent.book.LPage.TransformToVisual(ConatinerOfContentGrid);
                    Point offset = gt.Transform(new Point(0, 0));

                    (PlayFunction.PlayController as DoublePagePlayControl).offset = offset;
                    (PlayFunction.PlayController as DoublePagePlayControl).scaleX = EnvironmentSetting.ScaleX;
                    (PlayFunction.PlayController as DoublePagePlayControl).scaleY = EnvironmentSetting.ScaleY;

                    (PlayFunction.PlayController as DoublePagePlayControl).ReloadFlashSectionOrObjectOnWhiteboard((CurrentProject as DefaultProject).CurrentProcedure, isSourceChanged);
                    break;

                // Single-page modes measure from BorderLeft instead and cast the controller to
                // SinglePagePlayControlBase.
                case OperationMode.Presentation:

                    GeneralTransform gts = BorderLeft.TransformToVisual(ConatinerOfContentGrid);
                    Point offsets = gts.Transform(new Point(0, 0));

                    (PlayFunction.PlayController as SinglePagePlayControlBase).offset = offsets;
                    (PlayFunction.PlayController as SinglePagePlayControlBase).scaleX = EnvironmentSetting.ScaleX;
                    (PlayFunction.PlayController as SinglePagePlayControlBase).scaleY = EnvironmentSetting.ScaleY;
                    (PlayFunction.PlayController as SinglePagePlayControlBase).ReloadFlashSectionOrObjectOnWhiteboard((CurrentProject as DefaultProject).CurrentProcedure, isSourceChanged);

                    break;
                // Practice runs the same steps as Presentation.
                case OperationMode.Practice:
                    GeneralTransform gtx = BorderLeft.TransformToVisual(ConatinerOfContentGrid);
                    Point offsetx = gtx.Transform(new Point(0, 0));

                    (PlayFunction.PlayController as SinglePagePlayControlBase).offset = offsetx;
                    (PlayFunction.PlayController as SinglePagePlayControlBase).scaleX = EnvironmentSetting.ScaleX;
                    (PlayFunction.PlayController as SinglePagePlayControlBase).scaleY = EnvironmentSetting.ScaleY;
                    (PlayFunction.PlayController as SinglePagePlayControlBase).ReloadFlashSectionOrObjectOnWhiteboard((CurrentProject as DefaultProject).CurrentProcedure, isSourceChanged);
                    break;
            }
        }
        /// <summary>
        /// Refreshes positions without marking the source as changed.
        /// </summary>
        public void RefreshFlash(object sender, EventArgs e)
        {
            FlashRefreshMethod(false);
        }

        /// <summary>
        /// Same refresh, but passes isSourceChanged = true to the controller's reload.
        /// </summary>
        public void RefreshFlash1(object sender, EventArgs e)
        {
            FlashRefreshMethod(true);
        }

        #region 滑桿設定縮放參數

        private void sliderZoomInOut_ValueChanged(object sender, EventArgs e)
        {
            // Drawing mode is cleared before zooming. ContentZoom receives the slider value, the
            // overlay is then refreshed at the new scale, and the screen state returns to Normal.
            var _value = (sender as Slider).Value;
            PlayFunction.DrawingType = DrawingType.None;
            EnvironmentSetting.ContentZoom(_value);
            FlashRefreshMethod(false);
            PlayFunction.ScreenOpState = ScreenOpState.Normal;
        }

        #endregion  // 滑桿設定縮放參數
        /// <summary>
        /// 依照選取項目, 以選取項目中心點做放大或縮小
        /// </summary>
        /// <param name="Button">物件(選取項目)</param>
        private void Create_And_Run_Animation(UIElement Button)
        {
            // Any existing RenderTransform on the element is replaced by a fresh identity
            // ScaleTransform, which the two animations then drive.
            ScaleTransform tempScale = new ScaleTransform();
            tempScale.ScaleX = 1;
            tempScale.ScaleY = 1;
            Button.RenderTransform = tempScale;
            Storyboard storyboard = new Storyboard();
            DoubleAnimationUsingKeyFrames gScaleXKeyFrames = new DoubleAnimationUsingKeyFrames();
            gScaleXKeyFrames.BeginTime = new TimeSpan(0);
            Storyboard.SetTarget(gScaleXKeyFrames, Button);

            Storyboard.SetTargetProperty(gScaleXKeyFrames, new PropertyPath("Canvas.RenderTransform.ScaleX"));
            SplineDoubleKeyFrame keyFrameForScaleX = new SplineDoubleKeyFrame();
            // A single spline key frame at 5 seconds with no KeySpline set animates linearly from
            // the current value to the target: ScaleX reaches 3 here and ScaleY reaches 4 below,
            // so the element stretches more vertically.
            keyFrameForScaleX.KeyTime = TimeSpan.FromSeconds(5);
            keyFrameForScaleX.Value = 3;
            gScaleXKeyFrames.KeyFrames.Add(keyFrameForScaleX);
            storyboard.Children.Add(gScaleXKeyFrames);

            DoubleAnimationUsingKeyFrames gScaleYKeyFrames = new DoubleAnimationUsingKeyFrames();
            gScaleYKeyFrames.BeginTime = new TimeSpan(0);
            Storyboard.SetTarget(gScaleYKeyFrames, Button);
            Storyboard.SetTargetProperty(gScaleYKeyFrames, new PropertyPath("Canvas.RenderTransform.ScaleY"));
            SplineDoubleKeyFrame keyFrameForScaleY = new SplineDoubleKeyFrame();
            keyFrameForScaleY.KeyTime = TimeSpan.FromSeconds(5);
            keyFrameForScaleY.Value = 4;
            gScaleYKeyFrames.KeyFrames.Add(keyFrameForScaleY);
            storyboard.Children.Add(gScaleYKeyFrames);

            // The storyboard is not kept in a field, so it starts at once and cannot be stopped or
            // reused from elsewhere.
            storyboard.Begin();
        }

        #endregion  // Function
    }
}
