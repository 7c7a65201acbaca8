using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Utility;
using eBook.Control;
using eBook.Model;

namespace eBook
{
    /// <summary>
    /// Represents the Flip Viewer control
    /// </summary>
    public partial class CalvaVo : UserControl
    {
        #region 自訂滑鼠樣式相關
        public void CanvasBase_MouseMove(object sender, MouseEventArgs e)
        {
            // Keeps the custom cursor image drawn above the book, so page content never hides it.
            Canvas.SetZIndex(ImgCursor, Canvas.GetZIndex(BorderBook) + 1000);

            // Resize cursors take priority over every tool state and use the system cursor, so the
            // custom image is hidden.
            if (PlayFunction.resizeCursor == ResizeCursor.SizeNESW)
            {
                ImgCursor.Visibility = Visibility.Collapsed;
                this.CanvasBase.Cursor = Cursors.SizeNESW;
            }
            else if (PlayFunction.resizeCursor == ResizeCursor.SizeNWSE)
            {
                ImgCursor.Visibility = Visibility.Collapsed;
                this.CanvasBase.Cursor = Cursors.SizeNWSE;
            }
            else if (PlayFunction.resizeCursor == ResizeCursor.SizeNS)
            {
                ImgCursor.Visibility = Visibility.Collapsed;
                this.CanvasBase.Cursor = Cursors.SizeNS;
            }
            else if (PlayFunction.resizeCursor == ResizeCursor.SizeWE)
            {
                ImgCursor.Visibility = Visibility.Collapsed;
                this.CanvasBase.Cursor = Cursors.SizeWE;
            }
            else if (PlayFunction.DrawingType == DrawingType.Brush ||
                PlayFunction.DrawingType == DrawingType.RedBrush ||
                PlayFunction.DrawingType == DrawingType.BlackBrush ||
                PlayFunction.DrawingType == DrawingType.BlueBrush ||
                PlayFunction.DrawingType == DrawingType.Highlighter)
            {
                this.CanvasBase.Cursor = Cursors.None;
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Pen;
            }
            else if (PlayFunction.DrawingType == DrawingType.Erase)
            {
                this.CanvasBase.Cursor = Cursors.None;
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Eraser;
            }
            else if (PlayFunction.DrawingType == DrawingType.Capture)
            {
                this.CanvasBase.Cursor = Cursors.Arrow;
                PlayFunction.customizeCursor = CustomizeCursor.Default;
            }
            else if (PlayFunction.screenOpState == ScreenOpState.Drag)
            {
                this.CanvasBase.Cursor = Cursors.None;
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Hand;
            }
            else if (PlayFunction.objectInsertType == ObjectInsertType.Picture)
            {
                this.CanvasBase.Cursor = Cursors.None;
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Gif;
            }
            else if (PlayFunction.objectInsertType == ObjectInsertType.Video)
            {
                this.CanvasBase.Cursor = Cursors.None;
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Video;
            }
            else if (PlayFunction.objectInsertType == ObjectInsertType.Gif)
            {
                this.CanvasBase.Cursor = Cursors.None;
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Gif;
            }
            else if (PlayFunction.IsInJumpRectangleObject)
            {
                // The config chooses whether jump areas show a hand or an arrow, while the custom
                // image stays visible and set to Default.
                if (Utility.Config.HandCursorOnAction)
                    this.CanvasBase.Cursor = Cursors.Hand;
                else
                    this.CanvasBase.Cursor = Cursors.Arrow;
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Default;
            }
            else if (PlayFunction.objectInsertType == ObjectInsertType.Attachment)
            {
                this.CanvasBase.Cursor = Cursors.None;
                ImgCursor.Visibility = Visibility.Visible;
                PlayFunction.customizeCursor = CustomizeCursor.Gif;
            }
            else
            {
                this.CanvasBase.Cursor = Cursors.Arrow;
                ImgCursor.Visibility = Visibility.Collapsed;

                PlayFunction.customizeCursor = CustomizeCursor.Default;
            }
            // Must run after customizeCursor has been set above, so the image matches the current
            // tool.
            PlayFunction.ChangeCursorImage("Q", ImgCursor, 25, 25, this.CanvasBase);

            TransformGroup group = new TransformGroup();

            TranslateTransform TT = new TranslateTransform();

            ScaleTransform SC = new ScaleTransform();
            // The cursor image is counter-scaled by the environment scale so it keeps the same
            // on-screen size at any zoom.
            SC.ScaleX = 1 / EnvironmentSetting.ScaleX;
            SC.ScaleY = 1 / EnvironmentSetting.ScaleY;

            // The mouse position is mapped through the inverse of the counter-scale. Inside the
            // group, the translation is applied first and the scale second, so the two cancel and
            // the image lands exactly under the pointer.
            Point point = SC.Inverse.Transform(e.GetPosition(this.CanvasBase));
            TT.X = point.X;
            TT.Y = point.Y;

            group.Children.Add(TT);
            group.Children.Add(SC);

            ImgCursor.RenderTransform = group;
        }
        /// <summary>
        /// Hides the custom cursor image when the pointer leaves, so it does not stay frozen at the
        /// last position.
        /// </summary>
        private void CanvasBase_MouseLeave(object sender, MouseEventArgs e)
        {
            ImgCursor.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region Callback Functions
        public int getSheetindex()
        {
            if (PlayFunction.OpMode == OperationMode.Presentation2)
            {
                // Presentation2 shows two slices per sheet, so the sheet index is returned as is.
                return PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex;
            }
            else
            {
                // In left-turning books the sheet index counts single pages; (index + 1) / 2 maps
                // pages 1 and 2 to spread 1, pages 3 and 4 to spread 2, and page 0 to spread 0.
                if (((DefaultProject)CurrentProject).PageTurnMode == "left")
                    return (PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex + 1) / 2;
                else
                    return PlayFunction.PlayController.Project.SliceCount / 2 - (PlayFunction.CalvaVo.flipContent.book.CurrentSheetIndex + 1) / 2;
            }
        }

        private void setCurrentMothorBoard(object sender, EventArgs e)
        {
            // Works out which slice canvases sit on the left and right of the open spread. A side
            // with no page showing is set to null, and the mouse-down handler tests for that null
            // before it hit-tests a side.
            if (((DefaultProject)CurrentProject).PageTurnMode == "left")
            {
                if (PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    // Sheet 0 is the front cover, so only the first slice shows, on the right.
                    if (flipContent.book.CurrentSheetIndex == 0)
                    {
                        LeftMotherBoard = null;
                        RightMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[0].Motherboard as Canvas;
                    }
                    else
                    {
                        // In Presentation2 sheet n shows slices 2n-1 and 2n. For sheet 2 that is
                        // slices 3 and 4.
                        LeftMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[flipContent.book.CurrentSheetIndex * 2 - 1].Motherboard as Canvas;
                        // When 2n equals SliceCount, slice 2n is one past the end, so the last
                        // spread has no right page.
                        if (flipContent.book.CurrentSheetIndex * 2 == ((DefaultProject)CurrentProject).SliceCount)
                        {
                            RightMotherBoard = null;
                        }
                        else
                        {
                            RightMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[flipContent.book.CurrentSheetIndex * 2].Motherboard as Canvas;
                        }
                    }
                }
                else
                {
                    if (flipContent != null)
                    {
                        if (flipContent.book.CurrentSheetIndex == 0)
                        {
                            LeftMotherBoard = null;
                            RightMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[0].Motherboard as Canvas;
                        }
                        else
                        {
                            // Outside Presentation2 the sheet index counts pages. An odd index is
                            // the left page of its spread, and an even index is the right page, so
                            // the partner slice is one below it.
                            if (flipContent.book.CurrentSheetIndex % 2 == 1)
                            {
                                LeftMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[flipContent.book.CurrentSheetIndex].Motherboard as Canvas;
                                // The partner slice past LastSliceIndex does not exist, so the
                                // right side stays empty instead of indexing out of range.
                                if (flipContent.book.CurrentSheetIndex + 1 > PlayFunction.PlayController.Project.LastSliceIndex)
                                    RightMotherBoard = null;
                                else RightMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[flipContent.book.CurrentSheetIndex + 1].Motherboard as Canvas;
                            }
                            else
                            {
                                LeftMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[flipContent.book.CurrentSheetIndex - 1].Motherboard as Canvas;
                                RightMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[flipContent.book.CurrentSheetIndex].Motherboard as Canvas;
                            }
                        }
                    }
                }
            }
            else if (((DefaultProject)CurrentProject).PageTurnMode == "right")
            {
                // Right-turning books read from the end of the slice list, so every index below is
                // mirrored as count - i. With count 9, sheet 0 shows slice 9 and sheet 1 shows
                // slices 8 and 7.
                int count = ((DefaultProject)CurrentProject).LastSliceIndex;
                if (PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    if (flipContent.book.CurrentSheetIndex == 0)
                    {
                        LeftMotherBoard = null;
                        RightMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[count].Motherboard as Canvas;
                    }
                    else
                    {
                        // This is the mirror of the left-turn Presentation2 case: slices
                        // count-(2n-1) and count-2n.
                        LeftMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[(count - (flipContent.book.CurrentSheetIndex * 2 - 1))].Motherboard as Canvas;
                        if (flipContent.book.CurrentSheetIndex * 2 == ((DefaultProject)CurrentProject).SliceCount)
                        {
                            RightMotherBoard = null;
                        }
                        else
                        {
                            RightMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[count - flipContent.book.CurrentSheetIndex * 2].Motherboard as Canvas;
                        }
                    }
                }
                else
                {
                    if (flipContent != null)
                    {
                        if (flipContent.book.CurrentSheetIndex == 0)
                        {
                            LeftMotherBoard = null;
                            RightMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[count].Motherboard as Canvas;
                        }
                        else
                        {
                            if (flipContent.book.CurrentSheetIndex % 2 == 1)
                            {
                                LeftMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[count - flipContent.book.CurrentSheetIndex].Motherboard as Canvas;
                                // This test reuses the unmirrored index and compares it against
                                // LastSliceIndex, the same way as the left-turn branch.
                                if (flipContent.book.CurrentSheetIndex + 1 > PlayFunction.PlayController.Project.LastSliceIndex)
                                    RightMotherBoard = null;
                                else RightMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[count - (flipContent.book.CurrentSheetIndex + 1)].Motherboard as Canvas;
                            }
                            else
                            {
                                LeftMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[count - (flipContent.book.CurrentSheetIndex - 1)].Motherboard as Canvas;
                                RightMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[count - flipContent.book.CurrentSheetIndex].Motherboard as Canvas;
                            }
                        }
                    }
                }
            }
        }
        #endregion
        //決定哪裡開始生成圖素
        private void CanvasBase_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Drawing only starts when a tool is active, an object is being inserted, or partial
            // zoom is on. Plain clicks fall through untouched.
            if (PlayFunction.DrawingType != DrawingType.None
                || PlayFunction.objectInsertType != ObjectInsertType.None
                || PlayFunction.ScreenOpState == ScreenOpState.PartialZoomIn)
            {
                // Reset on every press so an earlier whiteboard hit does not carry over.
                onDrawingBoard = false;

                #region Determine Drawing Mode (Deciding where to draw)
                // The whiteboard overlay takes precedence over the book pages. The hit test uses
                // its first child's own coordinates, with strict bounds, so the edges are
                // excluded.
                if (PlayFunction.DrawingBoardState == Edit.Enabled &&
                    e.GetPosition(PlayFunction.DrawingBoard.blackboard.Children[0]).X > 0 &&
                    e.GetPosition(PlayFunction.DrawingBoard.blackboard.Children[0]).Y > 0 &&
                    e.GetPosition(PlayFunction.DrawingBoard.blackboard.Children[0]).X < (PlayFunction.DrawingBoard.blackboard.Children[0] as Canvas).Width &&
                    e.GetPosition(PlayFunction.DrawingBoard.blackboard.Children[0]).Y < (PlayFunction.DrawingBoard.blackboard.Children[0] as Canvas).Height)
                {
                    onDrawingBoard = true;

                    downMotherBoard = PlayFunction.DrawingBoard.blackboard.Children[0] as Canvas;
                    // Whiteboard strokes are clipped to the board's own position and size on the
                    // canvas.
                    WhiteboardDrawing.setBoundry((double)downMotherBoard.GetValue(Canvas.LeftProperty), (double)downMotherBoard.GetValue(Canvas.TopProperty),
                                                 downMotherBoard.Width, downMotherBoard.Height);

                    WhiteboardDrawing.startDraw(e, downMotherBoard.RenderTransform,
                                                PlayFunction.UILocation(CanvasBase, downMotherBoard));
                }
                else if (PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    Point pointLeftMotherBoard = new Point();
                    Point pointRightMotherBoard = new Point();
                    // A null side keeps a default point at (0,0), but the null checks below stop
                    // it from ever being hit-tested.
                    if (LeftMotherBoard != null)
                        pointLeftMotherBoard = PlayFunction.UILocation(CanvasBase, LeftMotherBoard);
                    if (RightMotherBoard != null)
                        pointRightMotherBoard = PlayFunction.UILocation(CanvasBase, RightMotherBoard);

                    Point pointMouseDown = e.GetPosition(this.CanvasBase);
                    //兩頁籤的情況
                    if (LeftMotherBoard != null
                        && pointMouseDown.X > pointLeftMotherBoard.X &&
                        pointMouseDown.Y > pointLeftMotherBoard.Y &&
                        pointMouseDown.X < pointLeftMotherBoard.X + PlayFunction.PlayControlProperty.MotherboardWidth &&
                        pointMouseDown.Y < pointLeftMotherBoard.Y + PlayFunction.PlayControlProperty.WindowHeight)
                    {
                        downMotherBoard = LeftMotherBoard;
                    }
                    else if (RightMotherBoard != null &&
                        pointMouseDown.X > pointRightMotherBoard.X &&
                        pointMouseDown.Y > pointRightMotherBoard.Y &&
                        pointMouseDown.X < pointRightMotherBoard.X + PlayFunction.PlayControlProperty.MotherboardWidth &&
                        pointMouseDown.Y < pointRightMotherBoard.Y + PlayFunction.PlayControlProperty.WindowHeight)
                    {
                        downMotherBoard = RightMotherBoard;
                    }
                    else
                    {
                        // A click outside both pages sets downMotherBoard to null, so no stroke
                        // starts and MouseDownMotherBoard is cleared.
                        downMotherBoard = null;
                    }

                    //CurrentSliceIndex為0或最後一張表示是起始或結尾白板，故邊界為單頁的寬
                    if (downMotherBoard != null)
                    {
                        if (((DefaultProject)CurrentProject).CurrentSliceIndex == 0 || ((DefaultProject)CurrentProject).CurrentSliceIndex == ((DefaultProject)CurrentProject).LastSliceIndex)
                            WhiteboardDrawing.setBoundry(0, 0, downMotherBoard.Width, downMotherBoard.Height);
                        else
                            if (downMotherBoard.Equals(LeftMotherBoard))
                                WhiteboardDrawing.setBoundry(0, 0, downMotherBoard.Width * 2, downMotherBoard.Height);
                            else
                                WhiteboardDrawing.setBoundry(-downMotherBoard.Width, 0, downMotherBoard.Width, downMotherBoard.Height);

                        WhiteboardDrawing.startDraw(e, downMotherBoard.RenderTransform,
                                                    PlayFunction.UILocation(CanvasBase, downMotherBoard));
                    }
                }
                else if (PlayFunction.OpMode == OperationMode.Presentation)
                {
                    int index;
                    // Presentation shows one slice per sheet; right-turning books mirror the index
                    // from LastSliceIndex.
                    if (((DefaultProject)CurrentProject).PageTurnMode == "left")
                    {
                        index = flipContent.book.CurrentSheetIndex;
                    }
                    else
                    {
                        index = ((DefaultProject)CurrentProject).LastSliceIndex - flipContent.book.CurrentSheetIndex;
                    }
                    downMotherBoard = ((DefaultProject)CurrentProject).ProcedureList.ProcedureSlice[index].Motherboard as Canvas;

                    WhiteboardDrawing.setBoundry(0, 0, downMotherBoard.Width, downMotherBoard.Height);

                    WhiteboardDrawing.startDraw(e, downMotherBoard.RenderTransform,
                                                PlayFunction.UILocation(CanvasBase, downMotherBoard));
                }
                #endregion

                // This is stored even when null, so later mouse handlers know whether a stroke
                // began and on which canvas.
                WhiteboardDrawing.MouseDownMotherBoard = downMotherBoard;
            }
        }
    }
}
