/*
 * Handles a left mouse press on the book canvas. A double click returns to the select tool, while
 * a single click works out which surface was pressed and starts a stroke there through
 * WhiteboardDrawing. When the whiteboard holds children, only the whiteboard is tested. Otherwise
 * the operation mode decides: Presentation2 picks the left or right page, and Presentation or
 * Practice use the current slice's page; in both cases a TextObjectV3 under the pointer can take
 * over as the target. The target ends in downMotherBoard, while downBaseMotherBoard keeps the page
 * so its RenderTransform drives the stroke even over a text object. SetBrushColor sets
 * PlayFunction.SelectedBorderColor from the pen state before a page stroke begins.
 */
using eBook.Buttons;
using eBook.Buttons.ClickFunction;
using eBook.Control;
using eBook.Model;
using eBook.Model.ObjectV2;
using eBook.Utility;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;


namespace eBook
{
    public partial class CalvaVo : UserControl 
    {
        /// <summary>
        /// Every press runs through here, so the fields it sets (downMotherBoard,
        /// downBaseMotherBoard, onDrawingBoard, wbobjMotherBoardSelected, previousclick) describe
        /// the latest press for whatever code reads them later.
        /// </summary>
        private void CanvasBase_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A single click moves keyboard focus to FocusItemRTB first; the double-click branch
            // below sets focus again after switching tools.
            if (e.ClickCount == 1)
            {
                FocusItemRTB.Focus();
            }
            
            if (e.ClickCount > 1)  
            {
                new SelectFunction().click();   // A double click switches back to the select tool
                FocusItemRTB.Focus();
                // Refreshes the toolbar image so it matches the select tool that was just
                // activated.
                buttonImageControl.ChangeImage();
                // Clears any drag state PlayFunction kept from the first click of the pair.
                PlayFunction.resetDragingValue();
            }
            else
            {
                // A fresh single press always clears the fling page-turn flag.
                this.isFlingTurningPage = false;

                // The book is refreshed only when both a drawing type and an insert type are
                // active, and not for the Text1 drawing type.
                if (PlayFunction.DrawingType != DrawingType.None && PlayFunction.objectInsertType != ObjectInsertType.None)  // If the user has any of the drawing tools activated
                {
                    if (!(PlayFunction.DrawingType == DrawingType.Text1))
                    {
                        PlayFunction.BookRefreshMethod();
                    }
                }
                // Cleared on every single click; only the TextObjectV3 branches below set it back
                // to true.
                this.wbobjMotherBoardSelected = false;

                if (PlayFunction.DrawingType == DrawingType.None && PlayFunction.objectInsertType == ObjectInsertType.None)
                {
                    var screenOpState = PlayFunction.ScreenOpState;
                }

                /** Determine where the user has clicked/tapped on the screen: We want to figure out which MotherBoard the user is clicking on **/
                onDrawingBoard = false; // If this variable is true, it means that the user has clicked on the whiteboard

                // Page hit-testing below runs only when the whiteboard has no children. If it has
                // children but the click misses it or it is not open, downMotherBoard is cleared
                // and null is handed to WhiteboardDrawing further down.
                if (PlayFunction.DrawingBoard.blackboard.Children.Count > 0)  // Does the whiteboard area/region have any objects on it?
                {
                    UIElement element = PlayFunction.DrawingBoard.blackboard.Children[0];
                    Canvas canvas = element as Canvas;
                    // The hit test is strict on all four edges. For example, with a canvas width
                    // of 800, a click at X = 800 or X = 0 counts as a miss.
                    if (canvas != null && PlayFunction.DrawingBoardState == DrawingBoardState.DrawingBoardOpen && e.GetPosition(element).X > 0.0 && e.GetPosition(element).Y > 0.0 && e.GetPosition(element).X < canvas.Width && e.GetPosition(element).Y < canvas.Height)
                    {   // The click lies inside the open whiteboard
                        this.onDrawingBoard = true;
                        // The whiteboard canvas becomes the target, and its Canvas.Left/Top, Width
                        // and Height bound the stroke.
                        this.downMotherBoard = element as Canvas;
                        this.WhiteboardDrawing.setBoundry((double)this.downMotherBoard.GetValue(Canvas.LeftProperty), (double)this.downMotherBoard.GetValue(Canvas.TopProperty), this.downMotherBoard.Width, this.downMotherBoard.Height);  // Limit drawing to the bounds of the whiteboard
                        this.WhiteboardDrawing.startDraw(e, this.downMotherBoard.RenderTransform, PlayFunction.UILocation(this.CanvasBase, this.downMotherBoard));
                    }
                    else
                    {
                        downMotherBoard = null;    // The click missed the whiteboard
                    }
                }
                else  // Determine which page(s) the user has clicked on
                {
                    // This is null when CurrentProject is not a DefaultProject, and each later use
                    // checks for that.
                    DefaultProject defaultProject = CurrentProject as DefaultProject;

                    #region presentation, interactive materials
                    if (PlayFunction.OpMode == OperationMode.Presentation2)
                    {
                        Point pLeftSlicePosition  = new Point();
                        Point pRightSlicePosition = new Point();
                        // These two page positions feed no later step in this method.
                        if (LeftMotherBoard != null)
                        {
                            pLeftSlicePosition = PlayFunction.UILocation(this, LeftMotherBoard);
                            // A computed X of 32768 or more is replaced by the board's own
                            // Canvas.Left and Canvas.Top attached values.
                            if (pLeftSlicePosition.X >= 32768.0)
                            {
                                pLeftSlicePosition = new Point(Canvas.GetLeft(LeftMotherBoard), Canvas.GetTop(LeftMotherBoard));
                            }
                        }
                        if (RightMotherBoard != null)
                        {
                            pRightSlicePosition = PlayFunction.UILocation(this, RightMotherBoard);
                            if (pRightSlicePosition.X >= 32768.0)
                            {
                                pRightSlicePosition = new Point(Canvas.GetLeft(RightMotherBoard), Canvas.GetTop(RightMotherBoard));
                            }
                        }
                        
                        Point point = e.GetPosition(CanvasBase);                            // Where the user has clicked on the page
                        Point leftBoardPosition = e.GetPosition(LeftMotherBoard);
                        Point rightBoardPosition = e.GetPosition(RightMotherBoard);
                        string positionText = leftBoardPosition.ToString() + rightBoardPosition.ToString();
                       
                        /** Determine what page (Left or Right) the user has clicked on **/
                        if (LeftMotherBoard != null && leftBoardPosition.X >= 0.0 && rightBoardPosition.X < 0.0)
                        {
                            this.downMotherBoard = LeftMotherBoard;   // Clicked on left page
                        }
                        else if (RightMotherBoard != null && rightBoardPosition.X >= 0.0)
                        {
                            this.downMotherBoard = RightMotherBoard;  // Clicked on right page
                        }
                        else
                        {
                            downMotherBoard = null;    // Tell the program that the user did not click on a page object
                        }
                        /** Fall back to the only page that is present **/
                        if (this.downMotherBoard == null)
                        {
                            // These fallbacks apply only when neither page claimed the press, and
                            // each one assigns the single page that exists.
                            if (LeftMotherBoard == null && RightMotherBoard != null)
                            {
                                downMotherBoard = RightMotherBoard;
                            }
                            if (LeftMotherBoard != null && RightMotherBoard == null)
                            {
                                downMotherBoard = LeftMotherBoard;
                            }
                            //cover page
                            if (LeftMotherBoard == null && RightMotherBoard != null)
                            {
                                if (e.GetPosition(this).X > BorderBook.ActualWidth / 2.0)
                                {
                                    downMotherBoard = RightMotherBoard;
                                }
                                else
                                {
                                    downMotherBoard = LeftMotherBoard;
                                }
                            }
                        }
                        if (downMotherBoard != null)
                        {
                            /** User has clicked/tapped on a page **/
                            this.downBaseMotherBoard = this.downMotherBoard;
                            // These defaults describe the whole page. They change only when a text
                            // object is hit.
                            double boundaryLeft  = 0.0;
                            double boundaryTop = 0.0;
                            double boundaryWidth = this.downMotherBoard.Width;     // Width of the left or right canvas being clicked
                            double boundaryHeight = this.downMotherBoard.Height;    // Height of the left or right canvas being clicked
                            // Lookup order: first the page, then the OverPageCanvas overlay, and
                            // finally the text object already selected, so a press that misses
                            // everything still reaches that selected object.
                            UIElement selectedItem = PlayFunction.GetSelectedItem(this.downMotherBoard, e.GetPosition(this.downMotherBoard).X, e.GetPosition(this.downMotherBoard).Y);
                            if (selectedItem == null)
                            {
                                selectedItem = PlayFunction.GetSelectedItem(this.OverPageCanvas, e.GetPosition(OverPageCanvas).X, e.GetPosition(OverPageCanvas).Y);
                            }


                            if (selectedItem == null)
                                if (SelectedTextObjectV3 != null) selectedItem = SelectedTextObjectV3;

                            if (selectedItem != null)
                            {
                                /** Determine if the user has clicked on a text object **/
                                if(selectedItem is TextObjectV3)
                                {   
                                    TextObjectV3 wbobject = selectedItem as TextObjectV3;

                                    if (!wbobject.ISminimize)
                                    {
                                        // When the toolbar has a SetAllMarksColorButtonV3, the
                                        // current border colour is saved in temp before being
                                        // forced to black.
                                        var buttons = from button in PlayFunction.toolBarSetting.Buttons.Where(p => p is SetAllMarksColorButtonV3)
                                                      select button;
                                        if (buttons.Any())
                                        {
                                            temp = PlayFunction.SelectedBorderColor;
                                            PlayFunction.SelectedBorderColor = new SolidColorBrush(Colors.Black);
                                        }

                                        // The text object itself becomes the target. Its
                                        // BoundaryPoint size, not the page size, then limits the
                                        // stroke.
                                        this.downMotherBoard = selectedItem as Canvas;
                                        boundaryLeft = 0.0;
                                        boundaryTop = 0.0;
                                        boundaryWidth = wbobject.BoundaryPoint.Width;
                                        boundaryHeight = wbobject.BoundaryPoint.Height;
                                        wbobjMotherBoardSelected = true;
                                    }
                                    else
                                    {
                                        // A minimized text object gets a fixed 50 by 50 boundary,
                                        // and downMotherBoard stays on the page.
                                        boundaryLeft = 0.0;
                                        boundaryTop = 0.0;
                                        boundaryWidth = 50;
                                        boundaryHeight = 50;
                                        wbobjMotherBoardSelected = true;
                                    }


                                }

                                else 
                                {
                                    /** The user has clicked on any ordinary object **/
                                    if (previousclick != null)
                                    {
                                        // A press on a non-text object clears the pen marks held
                                        // for the previous click.
                                        PlayFunction.CalvaVo.ClearPen();
                                        previousclick = null;
                                    }
                                }
                            }
                            else
                            {
                                // A press on empty page space clears those marks only while the
                                // black brush is active, but it always forgets previousclick.
                                if (previousclick != null)
                                {
                                    if (PlayFunction.DrawingType == DrawingType.BlackBrush) { PlayFunction.CalvaVo.ClearPen(); }  // 屏幕上的地方不是对象内的, 所以就取消掉前面存储的对象marker
                                    previousclick = null;
                                }

                                // With no target, no stroke starts in this branch, and
                                // WhiteboardDrawing.MouseDownMotherBoard receives null.
                                downMotherBoard = null;     // The user has not clicked on an object
                            }

                            if (this.downMotherBoard != null)
                            {
                                // The first and last slices use the plain boundary. Other slices
                                // form a two-page spread, so the boundary is widened to cover both
                                // pages.
                                if (defaultProject != null && (defaultProject.CurrentSliceIndex == 0 || defaultProject.CurrentSliceIndex == defaultProject.LastSliceIndex))
                                {
                                    WhiteboardDrawing.setBoundry(boundaryLeft, boundaryTop, boundaryWidth, boundaryHeight);
                                }
                                else
                                {
                                    if (this.downMotherBoard.Equals(LeftMotherBoard))
                                    {
                                        // Left page: the boundary starts at 0 and is twice as
                                        // wide. For example, a 500-wide page gives a span of 0 to
                                        // 1000.
                                        WhiteboardDrawing.setBoundry(0.0, boundaryTop, boundaryWidth * 2, boundaryHeight);
                                    }
                                    else
                                    {
                                        // This is an exact type comparison, so a subclass of
                                        // TextObjectV3 falls through to the right-page boundary.
                                        if (this.downMotherBoard.GetType() == typeof(TextObjectV3))
                                        {
                                            WhiteboardDrawing.setBoundry(boundaryLeft, boundaryTop, boundaryWidth, boundaryHeight);
                                        }
                                        else
                                            WhiteboardDrawing.setBoundry(-boundaryWidth, boundaryTop, boundaryWidth, boundaryHeight);
                                    }
                                }
                                if (this.downMotherBoard.GetType() == typeof(TextObjectV3))
                                {
                                    TextObjectV3 _obj = this.downMotherBoard as TextObjectV3;
                                    // The start position comes from the text object's cover,
                                    // measured in CanvasBase coordinates, while the transform
                                    // comes from the base page.
                                    Point position = PlayFunction.UILocation(CanvasBase, _obj.cover);
                                    WhiteboardDrawing.startDraw(e, downBaseMotherBoard.RenderTransform, position);
                                    // When no drawing tool is active, the toolbar image is
                                    // refreshed after the press on a text object.
                                    if (PlayFunction.DrawingType == DrawingType.None)
                                    {
                                        buttonImageControl.ChangeImage();
                                    }
                                }
                                else
                                {
                                    // The border colour is set to match the current pen before the
                                    // stroke begins on a page.
                                    SetBrushColor();
                                    WhiteboardDrawing.startDraw(e, this.downBaseMotherBoard.RenderTransform, PlayFunction.UILocation(CanvasBase, this.downMotherBoard));
                                }
                            }
                        }
                    }
                    #endregion
                    #region video, material, practice
                    else if (PlayFunction.OpMode == OperationMode.Presentation || PlayFunction.OpMode == OperationMode.Practice)
                    {
                        // Picks which slice's page is current, based on the page-turn direction
                        // and on whether single-page turning is on.
                        int sliceIndex = 0;
                        if (defaultProject != null && defaultProject.PageTurnMode == "left")
                        {
                            sliceIndex = (Config.SinglePageTurn == "1") ? flipContent.book.CurrentSheetIndex : CurrentProject.CurrentSliceIndex;
                        }
                        else
                        {
                            if (Config.SinglePageTurn == "1")
                            {
                                // For any direction other than "left", the index is counted from
                                // the end. For example, with LastSliceIndex 9 and a current index
                                // of 2, sliceIndex becomes 7.
                                if (defaultProject != null) sliceIndex = defaultProject.LastSliceIndex - flipContent.book.CurrentSheetIndex;
                            }
                            else
                            {
                                if (defaultProject != null) sliceIndex = defaultProject.LastSliceIndex - CurrentProject.CurrentSliceIndex;
                            }
                        }
                        if (defaultProject != null)
                        {
                            // Page and base page start as the same canvas. If the slice's
                            // Motherboard is not a Canvas, both become null and the press starts
                            // no stroke.
                            downMotherBoard = this.downBaseMotherBoard = defaultProject.ProcedureList.ProcedureSlice[sliceIndex].Motherboard as Canvas;  // The page currently shown
                            if (this.downMotherBoard != null)
                            {
                                double boundaryLeft  = 0.0;   // Used for setting the boundary of the whiteboard drawing (setBoundry)
                                double boundaryTop  = 0.0;   // Used for setting the boundary of the whiteboard drawing (setBoundry)
                                double boundaryWidth  = this.downMotherBoard.Width;
                                double boundaryHeight  = this.downMotherBoard.Height;
                                UIElement selectedItem = PlayFunction.GetSelectedItem(this.downMotherBoard, e.GetPosition(this.downMotherBoard).X, e.GetPosition(this.downMotherBoard).Y);
                                if (selectedItem != null)   // Check to see if an object exists
                                {
                                    if (selectedItem is TextObjectV3)
                                    {
                                        // The event is left unhandled here, and it is only marked
                                        // handled at the end if the target stays a text object.
                                        e.Handled = false;
                                        TextObjectV3 wbobject = selectedItem as TextObjectV3;
                                        if (!wbobject.ISminimize)
                                        {
                                            var buttons = from button in PlayFunction.toolBarSetting.Buttons.Where(p => p is SetAllMarksColorButtonV3)
                                                          select button;
                                            // Unlike Presentation2, this branch always forces the
                                            // border colour to black and saves no previous colour.
                                            PlayFunction.SelectedBorderColor = new SolidColorBrush(Colors.Black);
                                            this.downMotherBoard = selectedItem as Canvas;
                                            boundaryLeft = 0.0;
                                            boundaryTop = 0.0;
                                            // Here the boundary is the text object's cover size,
                                            // not its BoundaryPoint.
                                            boundaryWidth = wbobject.cover.Width;   
                                            boundaryHeight = wbobject.cover.Height;
                                        }
                                        else
                                        {
                                            boundaryLeft = 0.0;
                                            boundaryTop = 0.0;
                                            boundaryWidth = 50;
                                            boundaryHeight = 50;
                                            // In this mode only a minimized text object sets
                                            // wbobjMotherBoardSelected; it keeps a fixed 50 by 50
                                            // boundary and the page stays the target.
                                            wbobjMotherBoardSelected = true;
                                        }
                                    }
                                    else
                                    {
                                        /** The user has clicked on any ordinary object **/
                                        if (previousclick != null)
                                        {
                                            // Same rule as Presentation2: a press on a non-text
                                            // object clears the stored pen marks.
                                            PlayFunction.CalvaVo.ClearPen();
                                            previousclick = null;
                                        }
                                    }
                                }
                                else
                                {
                                    if (previousclick != null)
                                    {
                                        // Empty space clears the marks only while the black brush
                                        // is active.
                                        if (PlayFunction.DrawingType == DrawingType.BlackBrush) { PlayFunction.CalvaVo.ClearPen(); }
                                        previousclick = null;
                                    }
                                    downMotherBoard = null; // The user has not clicked on an object
                                }
                                // The boundary is applied even when downMotherBoard was just set
                                // to null; in that case no stroke starts below.
                                WhiteboardDrawing.setBoundry(boundaryLeft, boundaryTop, boundaryWidth, boundaryHeight);
                            }
                            /** Start drawing on the object or on the page that was clicked **/
                            if (downMotherBoard != null)
                            {
                                // A text object target is drawn on with the page's transform and
                                // the cover's position. Any other target uses the slice page's
                                // transform.
                                TextObjectV3 wbtext = downMotherBoard as TextObjectV3;
                                if (wbtext != null)
                                {
                                    Point position = PlayFunction.UILocation(CanvasBase, wbtext.cover);

                                    // The stroke needs the base page's transform, so it is skipped
                                    // if no base page exists.
                                    if (downBaseMotherBoard != null)
                                    {
                                        WhiteboardDrawing.startDraw(e, downBaseMotherBoard.RenderTransform, position);
                                    }
                                }
                                else
                                {
                                    SetBrushColor();
                                    // The slice page is read again so its transform is used even
                                    // after downMotherBoard was changed.
                                    Canvas motherboard = defaultProject.ProcedureList.ProcedureSlice[sliceIndex].Motherboard as Canvas;
                                    if(motherboard != null)
                                        WhiteboardDrawing.startDraw(e, motherboard.RenderTransform, PlayFunction.UILocation(CanvasBase, downMotherBoard));
                                }
                            }
                        }
                    }
                    #endregion
                }
                // This is set on every single click, including null when nothing was hit.
                WhiteboardDrawing.MouseDownMotherBoard = downMotherBoard;   // Keep a pointer of which MotherBoard (page) the user just clicked on
                // Pressing a text object marks the routed event as handled, so later handlers that
                // skip handled events do not act on it.
                if (downMotherBoard is TextObjectV3)
                {
                    e.Handled = true;
                }
            }
        }

        // setting drawing border and textbox border color based on the color of the brush
        private static void SetBrushColor()
        {
            // Without the three-colour button, only the red, black and blue brush states change
            // the border colour; any other state keeps the current colour.
            if (!Config.threeColorButton)
            {
                if (PlayFunction.currnetPanState == DrawingType.RedBrush)
                {
                    PlayFunction.SelectedBorderColor = new SolidColorBrush(Colors.Red);
                }
                else if (PlayFunction.currnetPanState == DrawingType.BlackBrush)
                {
                    PlayFunction.SelectedBorderColor = new SolidColorBrush(Colors.Black);
                }
                else if (PlayFunction.currnetPanState == DrawingType.BlueBrush)
                {
                    PlayFunction.SelectedBorderColor = new SolidColorBrush(Colors.Blue);
                }
            }
            else
            {
                // With the three-colour button, the colour changes only in iPad style. Outside
                // iPad style, this method leaves the colour unchanged.
                if (Config.IsUsingiPadStyle)
                {
                    if (PlayFunction.currnetPanState == DrawingType.RedBrush)
                    {
                        PlayFunction.SelectedBorderColor = new SolidColorBrush(Colors.Red);
                    }
                    else if (PlayFunction.currnetPanState == DrawingType.BlackBrush)
                    {
                        PlayFunction.SelectedBorderColor = new SolidColorBrush(Colors.Black);
                    }
                    else if (PlayFunction.currnetPanState == DrawingType.BlueBrush)
                    {
                        PlayFunction.SelectedBorderColor = new SolidColorBrush(Colors.Blue);
                    }
                    else
                    {
                        // In iPad style, any pen state other than the three brushes falls back to
                        // red.
                        PlayFunction.SelectedBorderColor = new SolidColorBrush(Colors.Red);
                    }
                }
            }
        }
    }
}
