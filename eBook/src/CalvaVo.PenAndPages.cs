/*
 * Handles the pointer, the pen and the page spreads for the book control. Each mouse move on
 * CanvasBase picks a system cursor or shows the ImgCursor image, based on shared PlayFunction
 * state: resize cursor, drawing type, drag state, insert type and hover flags. It then places that
 * image at the pointer while undoing the environment scale. ClearPen resets that state to
 * selection when the brush allows it. The book's CurrentSheetIndex is mapped to a spread number
 * and to the left and right motherboard canvases, reversed when PageTurnMode is "right", and
 * background-only half pages are built once from the first and last slices' image sections.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Interactivity;
using eBook.Model;
using eBook.Utility;
using eBook.Buttons;
using eBook.Buttons.ClickFunction;
using System.Linq;

namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        /// <summary>
        /// Sets a new 1:1 ScaleTransform on the element, replacing any RenderTransform it had, then
        /// animates ScaleX to 3 and ScaleY to 4 over five seconds. The key frames carry no
        /// KeySpline, so both axes grow linearly. The storyboard keeps its default fill behaviour,
        /// so the element stays stretched at 3 by 4 after it ends.
        /// </summary>
        private void Create_And_Run_Animation(UIElement Button)
        {
            ScaleTransform s_form = new ScaleTransform();
            s_form.ScaleX = 1;
            s_form.ScaleY = 1;
            Button.RenderTransform = s_form;
            Storyboard s_board = new Storyboard();
            DoubleAnimationUsingKeyFrames X_axis_frames = new DoubleAnimationUsingKeyFrames();
            X_axis_frames.BeginTime = TimeSpan.FromSeconds(0);
            Storyboard.SetTarget(X_axis_frames, Button);
            // This property path goes through RenderTransform, so it resolves only because the
            // ScaleTransform was assigned above, before Begin runs.
            Storyboard.SetTargetProperty(X_axis_frames, new PropertyPath("(UIElement.RenderTransform).(ScaleTransform.ScaleX)"));
            SplineDoubleKeyFrame splinedouble_value = new SplineDoubleKeyFrame();
            splinedouble_value.KeyTime = TimeSpan.FromSeconds(5);
            splinedouble_value.Value = 3;
            X_axis_frames.KeyFrames.Add(splinedouble_value);
            s_board.Children.Add(X_axis_frames);
            DoubleAnimationUsingKeyFrames Y_axis_frames = new DoubleAnimationUsingKeyFrames();
            Y_axis_frames.BeginTime = TimeSpan.FromSeconds(0);
            Storyboard.SetTarget(Y_axis_frames, Button);
            Storyboard.SetTargetProperty(Y_axis_frames, new PropertyPath("(UIElement.RenderTransform).(ScaleTransform.ScaleY)"));
            SplineDoubleKeyFrame splinedouble_value1 = new SplineDoubleKeyFrame();
            splinedouble_value1.KeyTime = TimeSpan.FromSeconds(5);
            splinedouble_value1.Value = 4;
            Y_axis_frames.KeyFrames.Add(splinedouble_value1);
            s_board.Children.Add(Y_axis_frames);
            s_board.Begin();
        }

        /// <summary>
        /// Leaves pen mode only when the brush's CanCancelBrush allows it; otherwise the current
        /// drawing state is left untouched.
        /// </summary>
        public void ClearPen()
        {
            // The red brush button is fetched on the first call and cached in redbrbtn for later
            // calls.
            if (redbrbtn == null)
                redbrbtn = GetPen();

            BrushFunction brushfun = redbrbtn.buttonClick as BrushFunction;
            if (brushfun.CanCancelBrush)
            {
                // Runs the select action, then clears the drawing type, resize cursor and custom
                // cursor kind, so the next mouse move no longer takes the pen or eraser branch.
                new SelectFunction().click();
                PlayFunction.DrawingType = DrawingType.None;
                PlayFunction.resizeCursor = ResizeCursor.None;
                CanvasBase.Cursor = Cursors.Arrow;
                ImgCursor.Visibility = Visibility.Collapsed;
                PlayFunction.customizeCursor = CustomizeCursor.Default;
            }
        }

        /// <summary>
        /// Runs on every pointer move. The if/else chain is a priority order: a pending resize
        /// cursor wins over any drawing tool, drawing tools win over capture and drag, and drag
        /// wins over object insertion and hover states. Each branch sets the system cursor, whether
        /// the ImgCursor image shows, and which custom image kind it should carry. The image is
        /// then loaded and moved to the pointer.
        /// </summary>
        public void CanvasBase_MouseMove(object sender, MouseEventArgs e)
        {
            // Reset on every move so the cursor image stays 1000 levels above the book border even
            // if the border's z-index changes.
            Canvas.SetZIndex(ImgCursor, Canvas.GetZIndex(BorderBook) + 1000);

            // In iPad style nothing below runs, so neither the cursor kind nor the position of
            // ImgCursor is updated.
            if (Config.IsUsingiPadStyle)
                return;

            // Resize states use the system arrow shapes and hide the image cursor.
            if (PlayFunction.resizeCursor == ResizeCursor.SizeNESW)
            {
                ImgCursor.Visibility = Visibility.Collapsed;
                CanvasBase.Cursor = Cursors.SizeNESW;
            }
            else if (PlayFunction.resizeCursor == ResizeCursor.SizeNWSE)
            {
                ImgCursor.Visibility = Visibility.Collapsed;
                CanvasBase.Cursor = Cursors.SizeNWSE;
            }
            else if (PlayFunction.resizeCursor == ResizeCursor.SizeNS)
            {
                ImgCursor.Visibility = Visibility.Collapsed;
                CanvasBase.Cursor = Cursors.SizeNS;
            }
            else if (PlayFunction.resizeCursor == ResizeCursor.SizeWE)
            {
                ImgCursor.Visibility = Visibility.Collapsed;
                CanvasBase.Cursor = Cursors.SizeWE;
            }
            else if (PlayFunction.DrawingType == DrawingType.Brush
                    || PlayFunction.DrawingType == DrawingType.RedBrush
                    || PlayFunction.DrawingType == DrawingType.BlackBrush
                    || PlayFunction.DrawingType == DrawingType.BlueBrush
                    || PlayFunction.DrawingType == DrawingType.Highlighter)
            {
                // All brush variants and the highlighter share the pen image; the system cursor is
                // hidden so only the image shows.
                CanvasBase.Cursor = Cursors.None;
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Pen;
            }
            else if (PlayFunction.DrawingType == DrawingType.Erase)
            {
                CanvasBase.Cursor = Cursors.None;
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Eraser;
            }
            else if (PlayFunction.DrawingType == DrawingType.Capture)
            {
                // Capture switches to the arrow but leaves ImgCursor's visibility as the previous
                // move set it.
                CanvasBase.Cursor = Cursors.Arrow;
                PlayFunction.customizeCursor = CustomizeCursor.Default;
            }
            else if (PlayFunction.screenOpState == ScreenOpState.Drag)
            {
                CanvasBase.Cursor = Cursors.None;
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Hand;
            }
            else if (PlayFunction.objectInsertType == ObjectInsertType.Picture)
            {
                CanvasBase.Cursor = Cursors.None;
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Gif;
            }
            else if (PlayFunction.objectInsertType == ObjectInsertType.Video)
            {
                CanvasBase.Cursor = Cursors.None;
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Video;
            }
            else if (PlayFunction.objectInsertType == ObjectInsertType.Gif)
            {
                CanvasBase.Cursor = Cursors.None;
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Gif;
            }
            else if (PlayFunction.IsInJumpObject)
            {
                // The else pairs with the inner if. When the config flag is off, the system cursor
                // is left unchanged. When it is on, the hand shows only if the current slice is a
                // SwitchProcedureSlice.
                if (Config.HandCursorOnActionInSwitchprocedureslice)
                    if (CurrentProject.ProcedureList.ProcedureSlice[CurrentProjectSliceIndex] is SwitchProcedureSlice)
                        CanvasBase.Cursor = Cursors.Hand;
                    else
                        CanvasBase.Cursor = Cursors.Arrow;
                // The image cursor is made visible here even though its kind is Default.
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Default;
            }
            else if (PlayFunction.IsInActionAbleObject)
            {
                // Hovering an actionable object shows the hand or the arrow depending on the
                // config flag.
                if (Config.HandCursorOnAction)
                    CanvasBase.Cursor = Cursors.Hand;
                else
                    CanvasBase.Cursor = Cursors.Arrow;
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Default;
            }
            else if (PlayFunction.objectInsertType == ObjectInsertType.Attachment)
            {
                CanvasBase.Cursor = Cursors.None;
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Gif;
            }
            else
            {
                // Fallback when no tool, drag, insertion or hover state applies: plain arrow and
                // no image cursor.
                if (!Config.IsUsingiPadStyle)
                {
                    CanvasBase.Cursor = Cursors.Arrow;
                    ImgCursor.Visibility = Visibility.Collapsed;
                    PlayFunction.customizeCursor = CustomizeCursor.Default;
                }
            }

            // Runs after the branch chain so it sees the customizeCursor value just chosen, with a
            // requested size of 25 by 25.
            PlayFunction.ChangeCursorImage("Q", ImgCursor, 25, 25, CanvasBase);

            System.Windows.Media.TransformGroup t_group = new System.Windows.Media.TransformGroup();

            System.Windows.Media.TranslateTransform translate = new System.Windows.Media.TranslateTransform();

            System.Windows.Media.ScaleTransform scale = new System.Windows.Media.ScaleTransform();
            // Shrinks the image by the environment scale factor; with ScaleX 2 the image is drawn
            // at half size.
            scale.ScaleX = 1 / this.EnvironmentSetting.ScaleX;
            scale.ScaleY = 1 / this.EnvironmentSetting.ScaleY;

            // The inverse scale multiplies the pointer position by the environment scale. The
            // group applies the translate first and the scale second, so the scale divides that
            // offset back out. Example: ScaleX 2 and pointer x 100 give pt.X 200, which the scale
            // returns to 100. The image's origin therefore sits at the pointer while its size is
            // halved.
            Point pt = scale.Inverse.Transform(e.GetPosition(CanvasBase));
            translate.X = pt.X;
            translate.Y = pt.Y;

            // Order matters. With the scale first, the offset would not be divided, and at scale 2
            // the image would land at twice the pointer position.
            t_group.Children.Add(translate);
            t_group.Children.Add(scale);

            ImgCursor.RenderTransform = t_group;
        }

        /// <summary>
        /// Takes the first toolbar button whose state is "BlackBrush" (the name ButtonController
        /// creates the black brush under). If there is none, blackpenbutton keeps
        /// its value. If that button is not a BrushButton, the field becomes null.
        /// </summary>
        private void GetBlackPen()
        {
            // Matching is an exact, case-sensitive comparison on state; ToList()[0] keeps the
            // first match in toolbar order.
            var temp = PlayFunction.toolBarSetting.Buttons.
                Where(x => x.state == "BlackBrush");
            if (temp != null) {
                if (temp.Count() > 0) {
                    blackpenbutton = temp.ToList()[0] as BrushButton;
                }
            }
        }

        /// <summary>
        /// Returns the current spread number. In Presentation2 the book index is already the
        /// answer. Otherwise sheets are counted in pairs: from the front in "left" mode, and from
        /// the back in any other mode.
        /// </summary>
        public int getSheetindex()
        {
            if (PlayFunction.OpMode == OperationMode.Presentation2)
            {
                return PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex;
            }
            else
            {
                // Integer division pairs the sheets: indexes 0, 1, 2, 3, 4 give 0, 1, 1, 2, 2. In
                // the other mode, SliceCount 10 and index 3 give 10/2 - 4/2 = 3. The page turn
                // mode is read from CurrentProject, but SliceCount comes from the PlayController
                // project.
                if ((CurrentProject as DefaultProject).PageTurnMode == "left")
                    return (PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex + 1) / 2;
                else
                    return PlayFunction.PlayController.Project.SliceCount / 2 - (PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex + 1) / 2;
            }
        }

        /// <summary>
        /// Points LeftMotherBoard and RightMotherBoard at the slice canvases of the visible spread,
        /// with null marking an empty side. In "right" mode, slice positions are counted back from
        /// LastSliceIndex, mirroring the "left" mapping. Any other PageTurnMode leaves both fields
        /// as they were. A motherboard that is not a Canvas also gives null.
        /// </summary>
        private void setCurrentMothorBoard(object sender, EventArgs e)
        {

            if ((CurrentProject as DefaultProject).PageTurnMode == "left")
            {
                if (PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    // Sheet 0 shows slice 0 alone on the right, like a cover.
                    if (this.flipContent.book.CurrentSheetIndex == 0)
                    {
                        LeftMotherBoard = null;
                        RightMotherBoard = (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[0].Motherboard as Canvas;
                    }
                    else
                    {
                        // In Presentation2 each sheet index is a spread: sheet n shows slices 2n-1
                        // and 2n, so sheet 1 gives slices 1 and 2.
                        LeftMotherBoard = (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[this.flipContent.book.CurrentSheetIndex * 2 - 1].Motherboard as Canvas;
                        // When 2n equals SliceCount, the left slice 2n-1 is the last one and the
                        // right side stays empty; with 4 slices, sheet 2 shows slice 3 alone.
                        if (this.flipContent.book.CurrentSheetIndex * 2 == (CurrentProject as DefaultProject).SliceCount)
                        {
                            RightMotherBoard = null;
                        }
                        else
                        {
                            RightMotherBoard = (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[this.flipContent.book.CurrentSheetIndex * 2].Motherboard as Canvas;
                        }
                    }

                }
                else
                {
                    // Outside Presentation2, flipContent is checked for null first, and the sheet
                    // index counts single pages instead of spreads.
                    if (this.flipContent != null)
                    {
                        if (this.flipContent.book.CurrentSheetIndex == 0)
                        {
                            LeftMotherBoard = null;
                            RightMotherBoard = (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[0].Motherboard as Canvas;
                        }
                        else
                        {
                            // An odd index k and the even index k+1 both map to the same pair,
                            // with k on the left and k+1 on the right; indexes 3 and 4 both show
                            // slices 3 and 4.
                            if (this.flipContent.book.CurrentSheetIndex % 2 == 1)
                            {
                                LeftMotherBoard = (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[this.flipContent.book.CurrentSheetIndex].Motherboard as Canvas;
                                // The right side is empty when k+1 passes the last slice index of
                                // the PlayController project.
                                if ((this.flipContent.book.CurrentSheetIndex + 1 > PlayFunction.PlayController.Project.LastSliceIndex))
                                {
                                    RightMotherBoard = null;
                                }
                                else
                                {
                                    RightMotherBoard = (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[this.flipContent.book.CurrentSheetIndex + 1].Motherboard as Canvas;
                                }
                            }
                            else
                            {
                                LeftMotherBoard = (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[this.flipContent.book.CurrentSheetIndex - 1].Motherboard as Canvas;
                                RightMotherBoard = (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[this.flipContent.book.CurrentSheetIndex].Motherboard as Canvas;
                            }
                        }
                    }
                }
            }
            else if ((CurrentProject as DefaultProject).PageTurnMode == "right")
            {
                // Read once so each mirrored index below is LastSliceIndex minus the position the
                // "left" branch would use.
                int LastSliceIndex = (CurrentProject as DefaultProject).LastSliceIndex;
                if (PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    if (this.flipContent.book.CurrentSheetIndex == 0)
                    {
                        LeftMotherBoard = null;
                        // Here the cover on the right is the last slice.
                        RightMotherBoard = (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[LastSliceIndex].Motherboard as Canvas;
                    }
                    else
                    {
                        // Example: with 6 slices (LastSliceIndex 5), sheet 1 shows slice 4 on the
                        // left and slice 3 on the right.
                        LeftMotherBoard = (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[LastSliceIndex - (this.flipContent.book.CurrentSheetIndex * 2 - 1)].Motherboard as Canvas;
                        if (this.flipContent.book.CurrentSheetIndex * 2 == (CurrentProject as DefaultProject).SliceCount)
                        {
                            RightMotherBoard = null;
                        }
                        else
                        {
                            RightMotherBoard = (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[LastSliceIndex - this.flipContent.book.CurrentSheetIndex * 2].Motherboard as Canvas;
                        }
                    }

                }
                else
                {
                    if (this.flipContent != null)
                    {
                        if (this.flipContent.book.CurrentSheetIndex == 0)
                        {
                            LeftMotherBoard = null;
                            RightMotherBoard = (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[LastSliceIndex].Motherboard as Canvas;
                        }
                        else
                        {
                            if (this.flipContent.book.CurrentSheetIndex % 2 == 1)
                            {
                                // Same odd and even pairing as the "left" branch, mirrored: with
                                // LastSliceIndex 5, indexes 1 and 2 both give slice 4 on the left
                                // and slice 3 on the right.
                                LeftMotherBoard = (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[LastSliceIndex - this.flipContent.book.CurrentSheetIndex].Motherboard as Canvas;
                                // The bound test uses the unmirrored k+1, as in "left" mode.
                                if ((this.flipContent.book.CurrentSheetIndex + 1 > PlayFunction.PlayController.Project.LastSliceIndex))
                                {
                                    RightMotherBoard = null;
                                }
                                else
                                {
                                    RightMotherBoard = (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[LastSliceIndex - (this.flipContent.book.CurrentSheetIndex + 1)].Motherboard as Canvas;
                                }
                            }
                            else
                            {
                                LeftMotherBoard = (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[LastSliceIndex - (this.flipContent.book.CurrentSheetIndex - 1)].Motherboard as Canvas;
                                RightMotherBoard = (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice[LastSliceIndex - this.flipContent.book.CurrentSheetIndex].Motherboard as Canvas;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a background-only left half page from slice 0, whatever the PageTurnMode. The
        /// canvas is created only while dummyPageLeft is null, so only the first ImageSection's
        /// background is used and later calls add nothing.
        /// </summary>
        private void FillLeftPage()
        {
            DefaultMotherboard motherboard = (GetCurrentProject() as DefaultProject).ProcedureList.ProcedureSlice[0].Motherboard as DefaultMotherboard;
            foreach (UIElement children in motherboard.Children)
            {
                if (children is ImageSection)
                {
                    ImageSection template = children as ImageSection;
                    double height = PlayFunction.PlayControlProperty.MotherboardHeight;
                    double width = PlayFunction.PlayControlProperty.MotherboardWidth;
                    if (dummyPageLeft == null)
                    {
                        dummyPageLeft = new Canvas();
                        dummyPageLeft.Width = width;
                        dummyPageLeft.Height = height;
                        dummyPageLeft.Background = template.Background;
                        // The clip keeps only x from 0 to width/2, so the full-size canvas shows
                        // just the left half of the page background.
                        dummyPageLeft.Clip = new RectangleGeometry() { Rect = new Rect(0, 0, width / 2, height) };
                        Canvas.SetLeft(dummyPageLeft, PlayFunction.PlayControlProperty.PlayControlX);
                        Canvas.SetTop(dummyPageLeft, PlayFunction.PlayControlProperty.PlayControlY);
                        // Placed at the play control's origin so it lines up with the motherboard,
                        // and given z-index -10000 so it stays under the book content on
                        // CanvasBase.
                        Canvas.SetZIndex(dummyPageLeft, -10000);
                        this.CanvasBase.Children.Add(dummyPageLeft);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of FillLeftPage, using the last slice's motherboard and the dummyPageRight field,
        /// with the same create-once rule.
        /// </summary>
        private void FillRightPage()
        {
            DefaultMotherboard motherboard = (GetCurrentProject() as DefaultProject).ProcedureList.ProcedureSlice[CurrentProject.LastSliceIndex].Motherboard as DefaultMotherboard;
            foreach (UIElement children in motherboard.Children)
            {
                if (children is ImageSection)
                {
                    ImageSection template = children as ImageSection;
                    double height = PlayFunction.PlayControlProperty.MotherboardHeight;
                    double width = PlayFunction.PlayControlProperty.MotherboardWidth;
                    if (dummyPageRight == null)
                    {
                        dummyPageRight = new Canvas();
                        dummyPageRight.Width = width;
                        dummyPageRight.Height = height;
                        dummyPageRight.Background = template.Background;
                        // Rect takes x, y, width and height. The clip starts at the midpoint and,
                        // being a full page wide, runs past the right edge, so only the right half
                        // of the background shows.
                        dummyPageRight.Clip = new RectangleGeometry() { Rect = new Rect(width / 2, 0, width, height) };
                        Canvas.SetLeft(dummyPageRight, PlayFunction.PlayControlProperty.PlayControlX);
                        Canvas.SetTop(dummyPageRight, PlayFunction.PlayControlProperty.PlayControlY);
                        Canvas.SetZIndex(dummyPageRight, -10000);
                        this.CanvasBase.Children.Add(dummyPageRight);
                    }
                }
            }
        }
    }
}
