/*
 * Recomputes the reader's page layout when the hosted content is resized. Content_Resized copies
 * the first procedure slice's motherboard size into PlayFunction. It then picks margins, scale
 * factors and a page-set kind for PlayFunction.SetPlayControlProperty, based on the operation
 * mode, the page layout state, the launch mode, the device and the toolbar state. Next it
 * refreshes the thumbnail list and the page ball and calls UpdateUI. UpdateUI reads window,
 * play-control and motherboard sizes from PlayFunction.PlayControlProperty to size the controller,
 * the drawing boards, the overlay canvas and every motherboard, and the menu handlers route clicks
 * to saving, restoring or the insert-link window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Threading;
using FJ.Studio.Controls;
using Microsoft.Expression.Media.Effects;

using eBook.Control.EventArgs;
using eBook.Utility;

using eBook.Zip;
using eBook.Control;
using eBook.Utility.Effect;
using eBook.Model;

using eBook.SerializableClass;
using System.Diagnostics;
using FJ.Studio.Controls.EventArgs;
using System.Xml.Serialization;
namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        /// <summary>
        /// Entry point for a size change. The switch chooses one SetPlayControlProperty call per
        /// combination of mode and layout state, and the three calls at the end then push the new
        /// geometry into the rest of the screen.
        /// </summary>
        public void Content_Resized()
        {
            IProcedureSlice procedure = null;

            // With no project loaded, the motherboard size in PlayFunction keeps its previous
            // value and only the layout arguments are recomputed.
            if (CurrentProject != null)
            {
                // Takes the size from slice 0 alone, so this presumes the procedure list holds at
                // least one slice.
                procedure = CurrentProject.ProcedureList.ProcedureSlice[0];
                IMotherboard Motherboard = procedure.Motherboard;
                PlayFunction.motherBoardWidth = Motherboard.Bounds.Width;
                PlayFunction.motherboardHeight = Motherboard.Bounds.Height;
            }
            // An operation mode that matches no case sets no layout and goes straight to the
            // refresh calls below.
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation2:
                    // Double-page presentation reads its own layout state, separate from the
                    // single-page state used by the other two modes.
                    layoutSate = PlayFunction.DoublePageLayoutState;
                    if (layoutSate == LayoutState.Proportional)
                    {
                        // With the toolbar visible, only the bottom toolbar's rendered height is
                        // reserved. The other branches use the shorter overload, with fractional
                        // values and the page-count string "2".
                        if (ToolBar != null && ToolBar.Visibility == Visibility.Visible)
                            PlayFunction.SetPlayControlProperty(0, ToolBar.bottomToolBar.RenderSize.Height, 0, 0, 0, 0, 1, 1, true, true, true, DoublePageLayoutKind.PageSetWithBasePartInFixPosition, CurrentProject);
                        else if (Config.SelectedLaunchMode == LaunchMode.Normal)
                            PlayFunction.SetPlayControlProperty(0.95, 0.9, 0, -10, 0, 50, 0, 50, "2", CurrentProject);
                        else
                            PlayFunction.SetPlayControlProperty(1, 1, 0, -10, 0, 50, 0, 50, "2", CurrentProject);
                    }
                    else if (layoutSate == LayoutState.Distortion)
                    {
                        // In Normal launch mode the margins come from the four toolbars; any other
                        // launch mode, or a missing toolbar, takes the fixed fractional call
                        // below.
                        if (ToolBar != null && Config.SelectedLaunchMode == LaunchMode.Normal)
                        {
                            // A rendered height of 0 means the bottom toolbar has no measured size
                            // yet. In that case the margins fall back to the rowSize and colSize
                            // values.
                            if (ToolBar.bottomToolBar.RenderSize.Height == 0)
                            {
                                // rowSize and colSize hold parts per thousand of the host content
                                // size. For example, rowSize[0] = 60 with an ActualHeight of 800
                                // gives 60 / 1000 × 800 = 48 pixels for the top margin.
                                PlayFunction.SetPlayControlProperty(ToolBar.rowSize[0] / 1000f * Application.Current.Host.Content.ActualHeight, ToolBar.rowSize[1] / 1000f * Application.Current.Host.Content.ActualHeight, ToolBar.colSize[0] / 1000f * Application.Current.Host.Content.ActualWidth, ToolBar.colSize[1] / 1000f * Application.Current.Host.Content.ActualWidth, 0, 0, 1, 1, false, true, true, DoublePageLayoutKind.PageSetWithBasePartInFixPosition, CurrentProject);
                            }
                            else
                            {
                                // Uses the toolbars' rendered sizes directly, in the order top,
                                // bottom, left, right.
                                PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height, ToolBar.bottomToolBar.RenderSize.Height, ToolBar.LeftToolBar.RenderSize.Width, ToolBar.RightToolBar.RenderSize.Width, 0, 0, 1, 1, false, true, true, DoublePageLayoutKind.PageSetWithBasePartInFixPosition, CurrentProject);
                            }
                        }
                        else
                            PlayFunction.SetPlayControlProperty(0.884, 1, 0, -10, 0, 50, 0, 50, "2");
                    }
                    else if (layoutSate == LayoutState.FullScreen)
                    {
                        // Full screen reserves no margin on any side and keeps both scale factors
                        // at 1.
                        PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, false, true, true, DoublePageLayoutKind.PageSetWithBasePartInFixPosition, CurrentProject);
                    }
                    break;
                case OperationMode.Presentation:
                    layoutSate = PlayFunction.SinglePageLayoutState;
                    // Offset of 50 in Enrolled launch mode and 0 otherwise. It is used only as the
                    // eighth argument of the last Proportional fallback. Because all switch
                    // sections share one scope, the Practice case below reassigns this same
                    // variable.
                    var single = Config.SelectedLaunchMode == LaunchMode.Enrolled ? 50 : 0;
                    // On the WP7 device every margin is 0, whatever the layout state, and the
                    // first boolean is true as in the Proportional toolbar branch.
                    if (Device == "WP7")
                    {
                        PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, true, true, true, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                    }
                    else
                    {
                        if (layoutSate == LayoutState.Proportional)
                        {
                            if (ToolBar != null && ToolBar.Visibility == Visibility.Visible)
                                PlayFunction.SetPlayControlProperty(0, ToolBar.bottomToolBar.RenderSize.Height, 0, 0, 0, 0, 1, 1, true, true, true, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                            else if (Config.SelectedLaunchMode == LaunchMode.Normal)
                                PlayFunction.SetPlayControlProperty(0.97, 0.97, 0, -5, 0, 50, 0, 50, "1", CurrentProject);
                            else
                            {
                                PlayFunction.SetPlayControlProperty(1, 1, 0, -10, 0, 50, 0, single, "1", CurrentProject);
                            }
                        }
                        else if (layoutSate == LayoutState.Distortion)
                        {
                            // Wide and narrow forms use the same margin logic. The difference is
                            // the seventh argument: 1 on wide forms and 0.75 on narrow ones.
                            if (IsWideForm)
                            {
                                // Normal launch mode reserves space on all four sides. Otherwise
                                // only the top toolbar is taken into account, in the branch after
                                // this one.
                                if (ToolBar != null && Config.SelectedLaunchMode == LaunchMode.Normal)
                                {
                                    if (ToolBar.bottomToolBar.RenderSize.Height == 0)
                                    {
                                        PlayFunction.SetPlayControlProperty(ToolBar.rowSize[0] / 1000f * Application.Current.Host.Content.ActualHeight, ToolBar.rowSize[1] / 1000f * Application.Current.Host.Content.ActualHeight, ToolBar.colSize[0] / 1000f * Application.Current.Host.Content.ActualWidth, ToolBar.colSize[1] / 1000f * Application.Current.Host.Content.ActualWidth, 0, 0, 1, 1, false, true, true, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                                    }
                                    else
                                        PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height, ToolBar.bottomToolBar.RenderSize.Height, ToolBar.LeftToolBar.RenderSize.Width, ToolBar.RightToolBar.RenderSize.Width, 0, 0, 1, 1, false, true, true, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);

                                }
                                else if (ToolBar != null)
                                {
                                    // Only the top margin is set here. The sixth argument is that
                                    // height plus 7 and the third boolean is false. For example, a
                                    // top toolbar of 40 pixels gives 40 and 47.
                                    if (ToolBar.TopToolBar.RenderSize.Height == 0)
                                    {
                                        // Same per-thousand fallback as above, applied to the top
                                        // row only: rowSize[0] = 50 at an ActualHeight of 600
                                        // gives 30, and 37 for the sixth argument.
                                        PlayFunction.SetPlayControlProperty(ToolBar.rowSize[0] / 1000f * Application.Current.Host.Content.ActualHeight, 0, 0, 0, 0, ToolBar.rowSize[0] / 1000f * Application.Current.Host.Content.ActualHeight + 7f, 1, 1, false, true, false, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                                    }
                                    else
                                        PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height, 0, 0, 0, 0, ToolBar.TopToolBar.RenderSize.Height + 7, 1, 1, false, true, false, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                                }
                            }
                            else
                            {
                                // On narrow forms the branch is chosen by toolbar visibility
                                // rather than launch mode, so a hidden toolbar falls into the
                                // top-only branch below.
                                if (ToolBar != null && ToolBar.Visibility == Visibility.Visible)
                                {
                                    if (ToolBar.bottomToolBar.RenderSize.Height == 0)
                                    {
                                        // Same four-sided fallback as the wide form, but with 0.75
                                        // as the seventh argument.
                                        PlayFunction.SetPlayControlProperty(ToolBar.rowSize[0] / 1000f * Application.Current.Host.Content.ActualHeight, ToolBar.rowSize[1] / 1000f * Application.Current.Host.Content.ActualHeight, ToolBar.colSize[0] / 1000f * Application.Current.Host.Content.ActualWidth, ToolBar.colSize[1] / 1000f * Application.Current.Host.Content.ActualWidth, 0, 0, 0.75, 1, false, true, true, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                                    }
                                    else
                                        PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height, ToolBar.bottomToolBar.RenderSize.Height, ToolBar.LeftToolBar.RenderSize.Width, ToolBar.RightToolBar.RenderSize.Width, 0, 0, 0.75, 1, false, true, true, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                                }
                                else if (ToolBar != null)
                                {
                                    if (ToolBar.TopToolBar.RenderSize.Height == 0)
                                    {
                                        PlayFunction.SetPlayControlProperty(ToolBar.rowSize[0] / 1000f * Application.Current.Host.Content.ActualHeight, 0, 0, 0, 0, ToolBar.rowSize[0] / 1000f * Application.Current.Host.Content.ActualHeight + 7, 0.75, 1, false, true, false, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                                    }
                                    else
                                        PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height, 0, 0, 0, 0, ToolBar.TopToolBar.RenderSize.Height + 7, 0.75, 1, false, true, false, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                                }
                            }
                        }
                        else if (layoutSate == LayoutState.FullScreen)
                        {
                            PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, false, true, true, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                        }
                    }
                    break;
                // Mirrors the Presentation case with one difference: in Normal launch mode under
                // Distortion it uses the rendered toolbar sizes directly, with no rowSize/colSize
                // fallback when a height reads 0.
                case OperationMode.Practice:
                    layoutSate = PlayFunction.SinglePageLayoutState;
                    // Reassigns the variable declared in the Presentation case, giving 50 for
                    // Enrolled and 0 otherwise.
                    single = Config.SelectedLaunchMode == LaunchMode.Enrolled ? 50 : 0;
                    if (Device == "WP7")
                    {
                        PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, true, true, true, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                    }
                    else
                    {
                        if (layoutSate == LayoutState.Proportional)
                        {
                            if (ToolBar != null && ToolBar.Visibility == Visibility.Visible)
                                PlayFunction.SetPlayControlProperty(0, ToolBar.bottomToolBar.RenderSize.Height, 0, 0, 0, 0, 1, 1, true, true, true, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                            else if (Config.SelectedLaunchMode == LaunchMode.Normal)
                                PlayFunction.SetPlayControlProperty(0.97, 0.97, 0, -5, 0, 50, 0, 50, "1", CurrentProject);
                            else
                                PlayFunction.SetPlayControlProperty(1, 1, 0, -10, 0, 0, 0, single, "1", CurrentProject);
                        }
                        else if (layoutSate == LayoutState.Distortion)
                        {
                            if (IsWideForm)
                            {
                                // Rendered sizes are used even if the bottom toolbar has not been
                                // measured yet.
                                if (ToolBar != null && Config.SelectedLaunchMode == LaunchMode.Normal)
                                    PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height, ToolBar.bottomToolBar.RenderSize.Height, ToolBar.LeftToolBar.RenderSize.Width, ToolBar.RightToolBar.RenderSize.Width, 0, 0, 1, 1, false, true, true, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                                else if (ToolBar != null)
                                {
                                    if (ToolBar.TopToolBar.RenderSize.Height == 0)
                                    {
                                        PlayFunction.SetPlayControlProperty(ToolBar.rowSize[0] / 1000f * Application.Current.Host.Content.ActualHeight, 0, 0, 0, 0, ToolBar.rowSize[0] / 1000f * Application.Current.Host.Content.ActualHeight + 7f, 1, 1, false, true, false, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                                    }
                                    else
                                        PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height, 0, 0, 0, 0, ToolBar.TopToolBar.RenderSize.Height + 7, 1, 1, false, true, false, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                                }
                            }
                            else
                            {
                                // The narrow form here tests launch mode, as the wide form does,
                                // not toolbar visibility as in Presentation.
                                if (ToolBar != null && Config.SelectedLaunchMode == LaunchMode.Normal)
                                    PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height, ToolBar.bottomToolBar.RenderSize.Height, ToolBar.LeftToolBar.RenderSize.Width, ToolBar.RightToolBar.RenderSize.Width, 0, 0, 0.75, 1, false, true, true, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                                else if (ToolBar != null)
                                {
                                    if (ToolBar.TopToolBar.RenderSize.Height == 0)
                                    {
                                        PlayFunction.SetPlayControlProperty(ToolBar.rowSize[0] / 1000f * Application.Current.Host.Content.ActualHeight, 0, 0, 0, 0, ToolBar.rowSize[0] / 1000f * Application.Current.Host.Content.ActualHeight + 7f, 0.75, 1, false, true, false, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                                    }
                                    else
                                        PlayFunction.SetPlayControlProperty(ToolBar.TopToolBar.RenderSize.Height, 0, 0, 0, 0, ToolBar.TopToolBar.RenderSize.Height + 7, 0.75, 1, false, true, false, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                                }
                            }
                        }
                        else if (layoutSate == LayoutState.FullScreen)
                        {
                            PlayFunction.SetPlayControlProperty(0, 0, 0, 0, 0, 0, 1, 1, false, true, true, DoublePageLayoutKind.PageSetWithPageInFixPosition, CurrentProject);
                        }
                    }
                    break;
            }
            // These steps run after the layout arguments have been passed on. UpdateUI takes its
            // window size from PlayFunction.PlayControlProperty.
            ResizeThumViewListbox();
            MovePageBall();
            UpdateUI();
        }








        /// <summary>
        /// Shorthand that resizes using the window width and height currently stored in
        /// PlayFunction.PlayControlProperty.
        /// </summary>
        private void UpdateUI()
        {
            UpdateUI(
                PlayFunction.PlayControlProperty.WindowWidth,
                PlayFunction.PlayControlProperty.WindowHeight);
        }










        /// <summary>
        /// Applies the current geometry to every dependent element: root scale, play controller,
        /// drawing boards, thumbnails, motherboards, overlay canvas and media list.
        /// </summary>
        private void UpdateUI(double actWidth, double actHeight)
        {
            Debug.WriteLine("UPDATEUI");
            // The width argument is replaced by 1280 before any use, so CenterX is always 640 and
            // only the height comes from the caller.
            actWidth = 1280;

            EnvironmentSetting.CenterX = actWidth / 2.0;
            EnvironmentSetting.CenterY = actHeight / 2.0;
            var cw = actWidth;
            var ch = actHeight;
            // w and h equal cw and ch, so each ratio works out to 1 when both sizes are positive.
            // Otherwise the ratios keep their default of 1.
            var w = actWidth * 1.0d;
            var h = actHeight * 1.0d;
            double conversionRatioW = 1;
            double conversionRatioH = 1;
            if (ch > 0 && cw > 0)
            {
                conversionRatioW = w / cw;
                conversionRatioH = h / ch;
            }
            if (conversionRatioW != 0)
            {
                LayoutRootScale.ScaleX = conversionRatioW;
            }
            if (conversionRatioH != 0)
            {
                LayoutRootScale.ScaleY = conversionRatioH;
            }

            // The controller is resized only when both dimensions are positive, so a zero-height
            // window skips this call.
            if (cw > 0 && ch > 0)
            {
                if (PlayFunction.PlayController != null)
                {
                    PlayFunction.PlayController.SetSize();
                }
            }
            // The drawing boards get the stored window height minus 100. For example, a window
            // height of 768 gives 668.
            PlayFunction.DrawingBoardCollection.ReSizeWindow(PlayFunction.PlayControlProperty.WindowWidth, PlayFunction.PlayControlProperty.WindowHeight - 100);

            Debug.WriteLine("UPDATEUI-END");







            // Builds the thumbnails only while the hasMakeThumb flag holds "0", then clears
            // procedurelist.
            if (hasMakeThumb == "0")
            {
                InitThumb();
                procedurelist = null;
            }
            // Motherboards are rescaled before the mode-specific controller adjustments below.
            Rescaling();

                switch (PlayFunction.OpMode)
                {
                    // In this mode the controller must be a DoublePagePlayControl, because the
                    // as-cast is dereferenced without a null check.
                    case OperationMode.Presentation2:
                        (PlayFunction.PlayController as DoublePagePlayControl).SetSize();
                        break;
                    case OperationMode.Presentation:
                        // Single-page presentation repositions pages only in Normal launch mode.
                        // Practice mode and other modes get no extra adjustment here.
                        if (Config.SelectedLaunchMode == LaunchMode.Normal)
                            (PlayFunction.PlayController as PresentationPlayFunctionsControl1).AdjustPagePos();
                        break;
                }
         

            // The overlay canvas sits at the play control's stored position. It copies the current
            // procedure's motherboard transform so that overlay content lines up with the board.
            OverPageCanvas.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY);
            OverPageCanvas.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX);
            // Needs CurrentProject to be a DefaultProject whose current procedure's motherboard is
            // a Canvas.
            if (CurrentProject != null)
                OverPageCanvas.RenderTransform = ((CurrentProject as DefaultProject).CurrentProcedure.Motherboard as Canvas).RenderTransform;


            FlashRefreshMethod(false);


            // The media list is recentred only if it has been created.
            if (mediaListControl != null)
            {
                mediaListControl.MoveToCenter();
            }
        }






        /// <summary>
        /// Scales every procedure slice's motherboard, not only the current one, to the motherboard
        /// size stored in PlayControlProperty. It does nothing when no project is loaded.
        /// </summary>
        private void Rescaling()
        {
            if (CurrentProject == null)
                return;
            foreach (IProcedureSlice p in (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice)
            {
                p.Motherboard.ReScaling(PlayFunction.PlayControlProperty.MotherboardWidth, PlayFunction.PlayControlProperty.MotherboardHeight, 0);
            }
        }



        private void btnZoomIn_Click(object sender, RoutedEventArgs e)
        {
        }
        public void btnZoomIn_Click()
        {
        }



        private void btnZoomOut_Click(object sender, RoutedEventArgs e)
        {
        }
        public void btnZoomOut_Click()
        {
        }



        private void InitContextMenu()
        {

        }



        private void MenuItemSave_Click(object sender, RoutedEventArgs e)
        {
            // Persists the profile through SaveProfile.
            SaveProfile();
        }



        private void MenuItemLoad_Click(object sender, RoutedEventArgs e)
        {
            // Restores the current project's content, passing null as the second argument.
            PlayFunction.RestoreProjectContent(CurrentProject, null);
        }



        private void MenuItemInsert_Click(object sender, RoutedEventArgs e)
        {
            // Each click creates and shows a new insert-link window.
            ChildWindowInsertLink childWindow4 = new ChildWindowInsertLink();
            childWindow4.Show();
        }






    }//EndClass
}//EndNameSpace
