/*
 * Recomputes the reader's layout when the content area changes size, as part of the CalvaVo
 * control. Content_Resized places the alicewatermark and watermark images on CanvasBase according
 * to the wall background, trial and watermark settings. It then copies the first slice's original
 * motherboard size into PlayFunction. Next it picks margins and factors from the operation mode,
 * page layout state, device, toolbar and launch mode and hands them to
 * PlayFunction.SetPlayControlProperty. Finally it refreshes the thumbnail list, the page ball and
 * the UI; the UpdateUI overload reads the window size back from PlayFunction.PlayControlProperty.
 * In its general watermark path Content_Resized positions both images but never makes the right
 * one visible, so ApplyCanvasVisibilityOnReady applies that visibility rule afterwards.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Resources;
using System.Windows.Browser;
using System.Windows.Controls.Primitives;
using eBook.Utility;
using System.IO.IsolatedStorage;
using GifImageLib;
using System.Net.NetworkInformation;
using System.Windows.Interop;
using System.Windows.Resources;

using eBook.Control;
using eBook.Model;


namespace eBook
{
    public partial class CalvaVo : UserControl
    {

        /// <summary>
        /// Has no early return, so each resize redoes every step in order: watermarks, motherboard
        /// size, play-control properties, then the UI refreshes. Image positions are written both
        /// as Canvas attached Left/Top and as a Margin with the same left and top values.
        /// </summary>
        public void Content_Resized()
        {



            // Left offset for alicewatermark; it is only computed when IsFurGallanex holds.
            double stackWidth = 0;


            if (Config.IsFurGallanex)
            {
                stackWidth = 0;
                alicewatermark.Visibility = Visibility.Visible;

                // With left alignment, the margin's left value counts from the parent's left edge.
                alicewatermark.HorizontalAlignment = HorizontalAlignment.Left;

                // Puts the image 285 px left of the LayoutRoot centre. For example, a width of
                // 1000 gives 500 - 285 = 215. On a LayoutRoot narrower than 570 px the value is
                // negative and is not clamped.
                stackWidth = LayoutRoot.ActualWidth / 2 - 285;

                Canvas.SetLeft(alicewatermark, stackWidth);
                // Same offset as the left margin, plus a 5 px bottom margin.
                alicewatermark.Margin = new Thickness(stackWidth, 0, 0, 5);
            }
            else
            {
                // Collapsed rather than hidden, so the image takes no layout space while the flag
                // is off.
                alicewatermark.Visibility = Visibility.Collapsed;
            }


            // Set once the Zallaria layout has handled the watermarks, so the general rules below
            // are skipped entirely, including the IsWatermarkEnable check.
            bool ZallariaCase = false;
            // The Zallaria wall background shows a single watermark next to the horizontal centre
            // of CanvasBase, on the side chosen by the page turn mode.
            if (!string.IsNullOrEmpty(Config.WallBackgroundSetting) &&
                Config.WallBackgroundSetting == "Zallaria"
                )
            {
                // Only the left image is pushed behind the other canvas children here; the right
                // image keeps whatever ZIndex it had.
                Canvas.SetZIndex(WaterMarkIMGLeft, -100);

                // Both sides use a 636 x 176.5 base scaled by 0.8, which gives 508.8 x 141.2.
                double scale = 0.8;
                // presentationProject, not CurrentProject, is cast to DefaultProject to read
                // PageTurnMode. "right" places the image on the right half; any other value places
                // it on the left.
                if ((presentationProject as DefaultProject).PageTurnMode == "right")
                {
                    // The image shows only in Presentation2 mode, and the other side's image is
                    // collapsed. Visibility is set through PlayFunction.CalvaVo, while size and
                    // position use this control's own fields.
                    if (PlayFunction.OpMode == OperationMode.Presentation2)
                        PlayFunction.CalvaVo.WaterMarkIMGRight.Visibility = Visibility.Visible;
                    else
                        PlayFunction.CalvaVo.WaterMarkIMGRight.Visibility = Visibility.Collapsed;
                    PlayFunction.CalvaVo.WaterMarkIMGLeft.Visibility = Visibility.Collapsed;

                    WaterMarkIMGRight.Width = 636 * scale;
                    WaterMarkIMGRight.Height = 176.5 * scale;

                    // Centred vertically, with the left edge 20 px right of the canvas centre.
                    // With CanvasBase at 1200 x 800: top = (800 - 141.2) / 2 = 329.4 and left =
                    // 620.
                    double _top = (CanvasBase.ActualHeight - WaterMarkIMGRight.Height) / 2;
                    double _left = CanvasBase.ActualWidth / 2 + 20;

                    Canvas.SetLeft(WaterMarkIMGRight, _left);
                    Canvas.SetTop(WaterMarkIMGRight, _top);

                    WaterMarkIMGRight.Margin = new Thickness(_left, _top, 0, 0);
                }
                else
                {
                    if (PlayFunction.OpMode == OperationMode.Presentation2)
                        PlayFunction.CalvaVo.WaterMarkIMGLeft.Visibility = Visibility.Visible;
                    else
                        PlayFunction.CalvaVo.WaterMarkIMGLeft.Visibility = Visibility.Collapsed;
                    PlayFunction.CalvaVo.WaterMarkIMGRight.Visibility = Visibility.Collapsed;

                    WaterMarkIMGLeft.Width = 636 * scale;
                    WaterMarkIMGLeft.Height = 176.5 * scale;

                    // Mirror of the right case: the image's right edge ends 20 px left of the
                    // centre. With CanvasBase 1200 wide: left = 600 - 508.8 - 20 = 71.2.
                    double _top = (CanvasBase.ActualHeight - WaterMarkIMGLeft.Height) / 2;
                    double _left = CanvasBase.ActualWidth / 2 - WaterMarkIMGLeft.Width - 20;
                    Canvas.SetLeft(WaterMarkIMGLeft, _left);
                    Canvas.SetTop(WaterMarkIMGLeft, _top);

                    WaterMarkIMGLeft.Margin = new Thickness(_left, _top, 0, 0);
                }

                ZallariaCase = true;
            }

            if (!ZallariaCase)
            {
                // With watermarks disabled, both images collapse whatever the trial or background
                // settings are.
                if (!Config.IsWatermarkEnable)
                {
                    WaterMarkIMGLeft.Visibility =
                    WaterMarkIMGRight.Visibility = Visibility.Collapsed;
                }
                else if ((CurrentProject as DefaultProject).CanCheckExpire == "1" ||
                    !string.IsNullOrEmpty(Config.WallBackgroundSetting)
                )
                {
                    // Reached when the project's CanCheckExpire is "1" or any wall background is
                    // set; both images go behind the other canvas children.
                    Canvas.SetZIndex(WaterMarkIMGLeft, -100);
                    Canvas.SetZIndex(WaterMarkIMGRight, -100);

                    // The ppc background shows only the left image and fixes its size at 375 x 48,
                    // while the right image is sized 397 x 150 and collapsed. Other backgrounds
                    // keep whatever Width and Height the images already had.
                    if (Config.WallBackgroundSetting == "ppc")
                    {
                        WaterMarkIMGRight.Visibility = Visibility.Collapsed;
                        WaterMarkIMGLeft.Visibility = Visibility.Visible;

                        WaterMarkIMGRight.Width = 397 * 1;
                        WaterMarkIMGRight.Height = 150 * 1;

                        WaterMarkIMGLeft.Width = 397 * 1;
                        WaterMarkIMGLeft.Height = 150 * 1;
                        WaterMarkIMGLeft.Width = 375;
                        WaterMarkIMGLeft.Height = 48;
                    }

                    // Default placement centres each image in its own half of the canvas. With
                    // CanvasBase 1200 x 800 and 300 x 100 images: the left image sits at (150,
                    // 350) and the right one at 600 + 150 = 750, top 350.
                    double _left = (CanvasBase.ActualWidth / 2 - WaterMarkIMGLeft.Width) / 2;
                    double _top = (CanvasBase.ActualHeight - WaterMarkIMGLeft.Height) / 2;
                    double _left2 = CanvasBase.ActualWidth / 2 + (CanvasBase.ActualWidth / 2 - WaterMarkIMGRight.Width) / 2;
                    double _top2 = (CanvasBase.ActualHeight - WaterMarkIMGRight.Height) / 2;

                    // For ppc, the left offset starts from a square of side (CanvasBase height -
                    // 50) centred horizontally. With 1200 x 800 that is (1200 - 750) / 2 = 225,
                    // and _left2 = 1200 - 225 - 397 = 578.
                    if (Config.WallBackgroundSetting == "ppc")
                    {
                        WaterMarkIMGRight.Visibility = Visibility.Collapsed;
                        _left = (CanvasBase.ActualWidth - (CanvasBase.ActualHeight - 50)) / 2;
                        _left2 = CanvasBase.ActualWidth - _left - WaterMarkIMGRight.Width;


                        // When BorderLeft has a real, positive width, the image starts half that
                        // width left of the centre instead; BorderLeft 500 gives 600 - 250 = 350.
                        // A NaN or zero width keeps the square-based value.
                        if (!double.IsNaN(BorderLeft.ActualWidth))
                        {
                            if (BorderLeft.ActualWidth > 0)
                                _left = CanvasBase.ActualWidth / 2 - BorderLeft.ActualWidth / 2;
                        }

                        // Keeps the left image inside the left half. For example, 350 + 375 = 725
                        // exceeds 600, so _left becomes 600 - 375 = 225.
                        if (_left + WaterMarkIMGLeft.Width > CanvasBase.ActualWidth / 2)
                            _left = CanvasBase.ActualWidth / 2 - WaterMarkIMGLeft.Width;

                        // Keeps the right image's offset at or past the centre, so 578 becomes
                        // 600. The image stays collapsed for ppc, so this only changes where it
                        // would sit.
                        if (_left2 < CanvasBase.ActualWidth / 2)
                            _left2 = CanvasBase.ActualWidth / 2;


                        // Bottom-aligned: 800 - 48 = 752.
                        _top = CanvasBase.ActualHeight - WaterMarkIMGLeft.Height;
                    }


                    // Negative offsets, which come from images wider or taller than their space,
                    // are clamped to 0 so no image starts past the top or left edge.
                    _left = _left < 0 ? 0 : _left;
                    _top = _top < 0 ? 0 : _top;
                    _left2 = _left2 < 0 ? 0 : _left2;
                    _top2 = _top2 < 0 ? 0 : _top2;


                    // Both images are placed only when the canvas is more than twice the left
                    // image's width, and visibility is not touched here. For example, 1200 > 2 x
                    // 375 passes, while 700 does not.
                    if (CanvasBase.ActualWidth > WaterMarkIMGLeft.Width * 2)
                    {
                        Canvas.SetLeft(WaterMarkIMGLeft, _left);
                        Canvas.SetTop(WaterMarkIMGLeft, _top);

                        Canvas.SetLeft(WaterMarkIMGRight, _left2);
                        Canvas.SetTop(WaterMarkIMGRight, _top2);

                        WaterMarkIMGLeft.Margin = new Thickness(_left, _top, 0, 0);
                        WaterMarkIMGRight.Margin = new Thickness(_left2, _top2, 0, 0);
                    }
                    else
                    {
                        // Too narrow for two images: only the left one shows, centred over the
                        // whole canvas, replacing the per-half and ppc offsets. With 700 x 800 and
                        // a 375 x 48 image it sits at (162.5, 376).
                        WaterMarkIMGLeft.Visibility = Visibility.Visible;
                        WaterMarkIMGRight.Visibility = Visibility.Collapsed;

                        _left = (CanvasBase.ActualWidth - WaterMarkIMGLeft.Width) / 2;
                        _top = (CanvasBase.ActualHeight - WaterMarkIMGLeft.Height) / 2;

                        Canvas.SetLeft(WaterMarkIMGLeft, _left);
                        Canvas.SetTop(WaterMarkIMGLeft, _top);

                        WaterMarkIMGLeft.Margin = new Thickness(_left, _top, 0, 0);

                    }
                }
                else
                {
                    // Watermarks are enabled but there is no trial check and no wall background,
                    // so both images are put behind the other content and collapsed.
                    Canvas.SetZIndex(WaterMarkIMGLeft, -100);
                    Canvas.SetZIndex(WaterMarkIMGRight, -100);

                    WaterMarkIMGLeft.Visibility = Visibility.Collapsed;
                    WaterMarkIMGRight.Visibility = Visibility.Collapsed;
                }
            }

            // Stays null without a CurrentProject; it is only used to reach the motherboard below.
            IProcedureSlice procedureSlice = null;

            if (CurrentProject!=null)
            {
                // Only the first slice is read, so the list must hold at least one; its original
                // motherboard size goes to PlayFunction. Without a project, the previous values
                // remain.
                procedureSlice = CurrentProject.ProcedureList.ProcedureSlice[0];
                IMotherboard motherBoard = procedureSlice.Motherboard;

                PlayFunction.motherBoardWidth = motherBoard.OriginMotherboardWidth;
                PlayFunction.motherboardHeight = motherBoard.OriginMotherboardHeight;
            }

      


            // Passed as the last numeric argument of the string overload of
            // SetPlayControlProperty: 50 in Normal launch mode, 0 otherwise.
            int StudentVisible;
            // Presentation2 reads DoublePageLayoutState and passes 2 (or "2"); Presentation and
            // Practice read SinglePageLayoutState and pass 1 (or "1"). Any other mode sets
            // nothing, leaving layoutSate and the play control as they were. As the rendered-size
            // calls show, the first four numbers receive the top, bottom, left and right toolbar
            // extents.
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation2:
                    // layoutSate is not a local, so the state chosen here stays set after the
                    // method returns.
                    layoutSate = PlayFunction.DoublePageLayoutState;
                    // WP7 ignores toolbars and layout state: all margins are 0 and both factors
                    // are 1.
                    if (Device == "WP7")
                    {
                        PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, true, true, true, 2, CurrentProject);
                    }
                    else
                    {
                        // Proportional layout with a visible toolbar reserves only the bottom
                        // bar's rendered height, or nothing in iPad style.
                        if (layoutSate == LayoutState.Proportional)
                        {
                            if (ToolBar != null && ToolBar.Visibility == System.Windows.Visibility.Visible)
                                if (Config.IsUsingiPadStyle)
                                {
                                    PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, true, true, true, 2, CurrentProject);
                                }
                                else
                                {
                                    PlayFunction.SetPlayControlProperty(0, ToolBar.bottomToolBar.RenderSize.Height, 0, 0, 0, 0, 1, 1, true, true, true, 2, CurrentProject);
                                }
                            else
                            {
                                // With the toolbar absent or hidden, the string overload takes
                                // 0.95 and 0.9 in Normal mode (0 in iPad style) and 1 and 1 in
                                // other launch modes.
                                if (Config.SelectedLaunchMode == LaunchMode.Normal)
                                    if (Config.IsUsingiPadStyle)
                                    {
                                        PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 0, 0, "2", CurrentProject);
                                    }
                                    else
                                        PlayFunction.SetPlayControlProperty(0.95, 0.9, 0, -10, 0, 50, 0, 50, "2", CurrentProject);
                                else

                                    PlayFunction.SetPlayControlProperty(1, 1, 0, -10, 0, 50, 0, 50, "2", CurrentProject);
                            }
                        }
                        else if (layoutSate == LayoutState.Distortion)
                        {
                            // Distortion with a toolbar in Normal launch mode reserves space on
                            // all four sides and passes false as the ninth argument. Without a
                            // toolbar, or outside Normal mode, the string overload is called with
                            // 0.884 and no project.
                            if (ToolBar != null && Config.SelectedLaunchMode == LaunchMode.Normal)
                            {
                                // When the bottom bar has no rendered height, sizes come from
                                // rowSize and colSize read as per-mille of the host content. For
                                // example, rowSize[0] = 60 on a 900 px high host gives 60 / 1000 x
                                // 900 = 54 px.
                                if (ToolBar.bottomToolBar.RenderSize.Height == 0)
                                {
                                    if (Config.IsUsingiPadStyle)
                                    {
                                        PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, false, true, true, 2, CurrentProject);
                                    }
                                    else
                                    {
                                        PlayFunction.SetPlayControlProperty(ToolBar.rowSize[0] / 1000 * Application.Current.Host.Content.ActualHeight,
                                        ToolBar.rowSize[1] / 1000 * Application.Current.Host.Content.ActualHeight,
                                        ToolBar.colSize[0] / 1000 * Application.Current.Host.Content.ActualWidth,
                                        ToolBar.colSize[1] / 1000 * Application.Current.Host.Content.ActualWidth,
                                        0, 0, 1, 1, false, true, true, 2, CurrentProject);
                                    }
                                }
                                else
                                {
                                    if (Config.IsUsingiPadStyle)
                                    {
                                        PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, false, true, true, 2, CurrentProject);
                                    }
                                    else
                                    {
                                        // Otherwise the four bars' rendered sizes are used
                                        // directly.
                                        PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height,
                                        ToolBar.bottomToolBar.RenderSize.Height, ToolBar.LeftToolBar.RenderSize.Width,
                                        ToolBar.RightToolBar.RenderSize.Width, 0, 0, 1, 1, false, true, true, 2, CurrentProject);
                                    }
                                }
                            }
                            else
                                PlayFunction.SetPlayControlProperty(0.884, 1, 0, -10, 0, 50, 0, 50, "2");
                        }
                        else if (layoutSate == LayoutState.FullScreen)
                        {
                            // FullScreen reserves nothing on any side.
                            PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, false, true, true, 2, CurrentProject);
                        }
                    }

                    break;
                case OperationMode.Presentation:
                    layoutSate = PlayFunction.SinglePageLayoutState;

                    StudentVisible = Config.SelectedLaunchMode == LaunchMode.Normal ? 50 : 0;

                    if (Device == "WP7")
                    {
                        PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, true, true, true, 1, CurrentProject);
                    }
                    else
                    {
                        if (layoutSate == LayoutState.Proportional)
                        {
                            if (ToolBar != null && ToolBar.Visibility == System.Windows.Visibility.Visible)
                                if (Config.IsUsingiPadStyle)
                                {
                                    PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, true, true, true, 1, CurrentProject);
                                }
                                else
                                    PlayFunction.SetPlayControlProperty(0, ToolBar.bottomToolBar.RenderSize.Height, 0, 0, 0, 0, 1, 1, true, true, true, 1, CurrentProject);
                            else
                                if (Config.SelectedLaunchMode == LaunchMode.Normal)
                                    if (Config.IsUsingiPadStyle)
                                    {
                                        // In iPad style, Normal launch mode still passes 50 as the
                                        // sixth and eighth numbers although every margin is 0.
                                        PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 50, 0, 50, "1", CurrentProject);
                                    }
                                    else
                                    {
                                        PlayFunction.SetPlayControlProperty(0.97, 0.97, 0, -5, 0, 50, 0, 50, "1", CurrentProject);
                                    }
                                else
                                {
                                    // This branch runs only outside Normal launch mode, so
                                    // StudentVisible is 0 here.
                                    PlayFunction.SetPlayControlProperty(1, 1, 0, -10, 0, 50, 0, StudentVisible, "1", CurrentProject);
                                }
                        }
                        else if (layoutSate == LayoutState.Distortion)
                        {
                            // The seventh argument is 1 on wide forms and 0.75 otherwise.
                            if (IsWideForm)
                            {
                                if (ToolBar != null && Config.SelectedLaunchMode == LaunchMode.Normal)
                                {
                                    if (ToolBar.bottomToolBar.RenderSize.Height == 0)
                                    {
                                        if (Config.IsUsingiPadStyle)
                                        {
                                            PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, false, true, true, 1, CurrentProject);
                                        }
                                        else
                                        {
                                            PlayFunction.SetPlayControlProperty(ToolBar.rowSize[0] / 1000 * Application.Current.Host.Content.ActualHeight,
                                             ToolBar.rowSize[1] / 1000 * Application.Current.Host.Content.ActualHeight,
                                             ToolBar.colSize[0] / 1000 * Application.Current.Host.Content.ActualWidth,
                                             ToolBar.colSize[1] / 1000 * Application.Current.Host.Content.ActualWidth,
                                             0, 0, 1, 1, false, true, true, 1, CurrentProject);
                                        }
                                    }
                                    else
                                    {
                                        if (Config.IsUsingiPadStyle)
                                        {
                                            PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, false, true, true, 1, CurrentProject);
                                        }
                                        else
                                            PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height,
                                       ToolBar.bottomToolBar.RenderSize.Height, ToolBar.LeftToolBar.RenderSize.Width,
                                       ToolBar.RightToolBar.RenderSize.Width, 0, 0, 1, 1, false, true, true, 1, CurrentProject);
                                    }
                                }
                                else if (ToolBar != null)
                                {
                                    // Outside Normal launch mode, only a top margin is reserved;
                                    // that margin plus 7 px is passed again as the sixth number,
                                    // and the eleventh argument is false. Taken from rowSize[0],
                                    // 54 px becomes 61. With no ToolBar at all, no call is made.
                                    if (ToolBar.TopToolBar.RenderSize.Height == 0)
                                    {
                                        PlayFunction.SetPlayControlProperty(ToolBar.rowSize[0] / 1000 * Application.Current.Host.Content.ActualHeight, 0, 0, 0, 0,
                                            ToolBar.rowSize[0] / 1000 * Application.Current.Host.Content.ActualHeight + 7, 1, 1, false, true, false, 1, CurrentProject); 
                                    }
                                    else
                                    {
                                        PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height, 0, 0, 0, 0,
                                            ToolBar.TopToolBar.RenderSize.Height + 7, 1, 1, false, true, false, 1, CurrentProject);
                                    }
                                }
                            }
                            else
                            {
                                // Non-wide forms pick the four-sided call by toolbar visibility
                                // rather than by launch mode, and pass 0.75 as the seventh
                                // argument.
                                if (ToolBar != null && ToolBar.Visibility == System.Windows.Visibility.Visible)
                                {
                                    if (ToolBar.bottomToolBar.RenderSize.Height == 0)
                                    {
                                        if (Config.IsUsingiPadStyle)
                                        {
                                            PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 0.75, 1, false, true, true, 1, CurrentProject);
                                        }
                                        else
                                        {
                                            PlayFunction.SetPlayControlProperty(ToolBar.rowSize[0] / 1000 * Application.Current.Host.Content.ActualHeight,
                                              ToolBar.rowSize[1] / 1000 * Application.Current.Host.Content.ActualHeight,
                                              ToolBar.colSize[0] / 1000 * Application.Current.Host.Content.ActualWidth,
                                              ToolBar.colSize[1] / 1000 * Application.Current.Host.Content.ActualWidth,
                                              0, 0, 0.75, 1, false, true, true, 1, CurrentProject);
                                        }
                                    }
                                    else
                                    {
                                        if (Config.IsUsingiPadStyle)
                                        {
                                            PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 0.75, 1, false, true, true, 1, CurrentProject);
                                        }
                                        else
                                            PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height,
                                       ToolBar.bottomToolBar.RenderSize.Height, ToolBar.LeftToolBar.RenderSize.Width,
                                       ToolBar.RightToolBar.RenderSize.Width, 0, 0, 0.75, 1, false, true, true, 1, CurrentProject);
                                    }
                                }
                                else if (ToolBar != null)
                                {
                                    // A toolbar that exists but is hidden gets the top-only
                                    // margin, as on wide forms, with 0.75.
                                    if (ToolBar.TopToolBar.RenderSize.Height == 0)
                                    {
                                        PlayFunction.SetPlayControlProperty(ToolBar.rowSize[0] / 1000 * Application.Current.Host.Content.ActualHeight, 0, 0, 0, 0,
                                            ToolBar.rowSize[0] / 1000 * Application.Current.Host.Content.ActualHeight + 7, 0.75, 1, false, true, false, 1, CurrentProject);
                                    }
                                    else
                                    {
                                        PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height, 0, 0, 0, 0,
                                            ToolBar.TopToolBar.RenderSize.Height + 7, 0.75, 1, false, true, false, 1, CurrentProject);
                                    }
                                }
                            }
                        }
                        else if (layoutSate == LayoutState.FullScreen)
                        {
                            PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, false, true, true, 1, CurrentProject);
                        }
                    }

                    break;
                case OperationMode.Practice:
                    // Practice shares the single-page state, but any launch mode other than Normal
                    // forces Proportional, and that forced value stays in layoutSate.
                    layoutSate = PlayFunction.SinglePageLayoutState;

                    if (!(Config.SelectedLaunchMode == LaunchMode.Normal))
                        layoutSate = LayoutState.Proportional;

                    StudentVisible = Config.SelectedLaunchMode == LaunchMode.Normal ? 50 : 0;

                    if (Device == "WP7")
                    {
                        PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, true, true, true, 1, CurrentProject);
                    }
                    else
                    {

                        // Unlike Presentation, Practice has no iPad-style special cases.
                        if (layoutSate == LayoutState.Proportional)
                        {

                            if (ToolBar != null && ToolBar.Visibility == System.Windows.Visibility.Visible)
                                PlayFunction.SetPlayControlProperty(0, ToolBar.bottomToolBar.RenderSize.Height, 0, 0, 0, 0, 1, 1, true, true, true, 1, CurrentProject);
                            else
                                if (Config.SelectedLaunchMode == LaunchMode.Normal)
                                    PlayFunction.SetPlayControlProperty(0.97, 0.97, 0, -5, 0, 50, 0, 50, "1", CurrentProject);
                                else
                                {
                                    // Outside Normal mode StudentVisible is 0, so the eighth
                                    // number is 0 here.
                                    PlayFunction.SetPlayControlProperty(1, 1, 0, -10, 0, 50, 0, StudentVisible, "1", CurrentProject);
                                }
                        }
                        else if (layoutSate == LayoutState.Distortion)
                        {
                            // With a toolbar in Normal launch mode, the rendered sizes of all four
                            // bars are used, and the seventh argument is 1 here versus 0.75 on
                            // non-wide forms.
                            if (IsWideForm)
                            {
                                if (ToolBar != null && Config.SelectedLaunchMode == LaunchMode.Normal)
                                    PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height,
                                       ToolBar.bottomToolBar.RenderSize.Height, ToolBar.LeftToolBar.RenderSize.Width,
                                       ToolBar.RightToolBar.RenderSize.Width, 0, 0, 1, 1, false, true, true, 1, CurrentProject);
                                else if (ToolBar != null)
                                {
                                    if (ToolBar.TopToolBar.RenderSize.Height == 0)
                                    {
                                        PlayFunction.SetPlayControlProperty(ToolBar.rowSize[0] / 1000 * Application.Current.Host.Content.ActualHeight, 0, 0, 0, 0,
                                            ToolBar.rowSize[0] / 1000 * Application.Current.Host.Content.ActualHeight + 7, 1, 1, false, true, false, 1, CurrentProject);
                                    }
                                    else
                                    {
                                        PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height, 0, 0, 0, 0,
                                            ToolBar.TopToolBar.RenderSize.Height + 7, 1, 1, false, true, false, 1, CurrentProject);
                                    }
                                }

                            }
                            else
                            {
                                if (ToolBar != null && Config.SelectedLaunchMode == LaunchMode.Normal)
                                    PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height,
                                       ToolBar.bottomToolBar.RenderSize.Height, ToolBar.LeftToolBar.RenderSize.Width,
                                       ToolBar.RightToolBar.RenderSize.Width, 0, 0, 0.75, 1, false, true, true, 1, CurrentProject);
                                else if (ToolBar != null)
                                {
                                    if (ToolBar.TopToolBar.RenderSize.Height == 0)
                                    {
                                        PlayFunction.SetPlayControlProperty(ToolBar.rowSize[0] / 1000 * Application.Current.Host.Content.ActualHeight, 0, 0, 0, 0,
                                            ToolBar.rowSize[0] / 1000 * Application.Current.Host.Content.ActualHeight + 7, 0.75, 1, false, true, false, 1, CurrentProject);
                                    }
                                    else
                                    {
                                        PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height, 0, 0, 0, 0,
                                            ToolBar.TopToolBar.RenderSize.Height + 7, 0.75, 1, false, true, false, 1, CurrentProject);
                                    }
                                }
                            }
                        }
                        else if (layoutSate == LayoutState.FullScreen)
                        {
                            PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, false, true, true, 1, CurrentProject);
                        }
                    }

                    break;
            }

            // These refreshes run after the play-control properties are set, because UpdateUI
            // reads the window size back from PlayFunction.PlayControlProperty.
            ResizeThumViewListbox();
            MovePageBall();

            UpdateUI();

            #region DummyPage Exetend width cover
            // With ExtendCoverInSinglePage, any dummy cover pages are removed from CanvasBase on
            // each resize and their fields are cleared, so a repeat call skips them through the
            // null checks.
            if (Config.ExtendCoverInSinglePage)
            {
                if (dummyPageLeft != null)
                {
                    (CanvasBase).Children.Remove(dummyPageLeft);
                    dummyPageLeft = null;
                }
                if (dummyPageRight != null)
                {
                    (CanvasBase).Children.Remove(dummyPageRight);
                    dummyPageRight = null;
                }
            }
            #endregion

        }

        /// <summary>
        /// Shows the watermark images once the canvas has its settled size: 200 ms after
        /// LoadContent, which leaves both collapsed, and after each full-screen change. The rule is
        /// Content_Resized's: with watermarks enabled and a trial or wall background, the left
        /// image shows, and the right one too when the canvas is more than twice the left image's
        /// width; "ppc" keeps the left image only. The Zallaria layout sets its one image by mode
        /// where it places it, so it is left as it is.
        /// </summary>
        private void ApplyCanvasVisibilityOnReady()
        {
            if (Config.WallBackgroundSetting == "Zallaria")
                return;

            if (Config.IsWatermarkEnable &&
                ((CurrentProject as DefaultProject).CanCheckExpire == "1" || !string.IsNullOrEmpty(Config.WallBackgroundSetting)))
            {
                WaterMarkIMGLeft.Visibility = Visibility.Visible;
                // For example, CanvasBase 700 wide with a 300 px left image passes (700 > 600) and
                // shows the right image, while a 375 px image fails (700 < 750).
                if (Config.WallBackgroundSetting != "ppc" && CanvasBase.ActualWidth > WaterMarkIMGLeft.Width * 2)
                    WaterMarkIMGRight.Visibility = Visibility.Visible;
                else
                    WaterMarkIMGRight.Visibility = Visibility.Collapsed;
            }
            else
            {
                WaterMarkIMGLeft.Visibility = Visibility.Collapsed;
                WaterMarkIMGRight.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Forwards the window size held by PlayFunction.PlayControlProperty to the two-argument
        /// UpdateUI; Content_Resized calls it only after its SetPlayControlProperty calls.
        /// </summary>
        private void UpdateUI()
        {
            UpdateUI(PlayFunction.PlayControlProperty.WindowWidth, PlayFunction.PlayControlProperty.WindowHeight);
        }






    }
}
