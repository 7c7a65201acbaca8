/*
 * Drives the preview layer for drawing whiteboard annotations with the mouse, and applies erasing,
 * deletion and text-style changes to the boards. A single InkPresenter is placed on the base
 * canvas at construction and hosts the preview objects. startDraw positions and transforms it,
 * captures the mouse, records the press point and adds a preview object chosen by the drawing
 * type. The mouse-move handler grows that object with SetSize or AddPoint, and endDraw detaches it
 * and returns it. DrawObject, the press point, the boundary and the global PlayFunction screen
 * state and drawing type are shared by these steps, so that state must read the same at start,
 * move and end for the casts to match the object created. In erase mode each move highlights the
 * objects under the preview rectangle on the left, right and over-page canvases and stores how
 * many there are in EraseCount.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using eBook.Utility;

namespace eBook.Model
{
    public class WhiteboardDrawingV2
    {
        /// <summary>
        /// 繪圖中的物件
        /// </summary>
        public WhiteboardObjectBaseV2 DrawObject = null;
        
        public Rectangle DrawObjectRectangle = null;
        /// <summary>
        /// Press point in the InkPresenter's own coordinates. It is read after the transform is set
        /// in startDraw, so it and later move positions share one space. Every SetSize call
        /// measures from it.
        /// </summary>
        private Point mouseDown = new Point();
        /// <summary>
        /// Preview objects are added to its Children in startDraw and removed from there in
        /// endDraw.
        /// </summary>
        private InkPresenter InkPresenter;
        private Stroke Stroke;
        private StylusPointCollection StylusPointCollection;

        /// <summary>
        /// Limits for mouse-move drawing, in InkPresenter coordinates. The move handler uses Width
        /// and Height as the largest allowed X and Y themselves, not as sizes added to X and Y.
        /// </summary>
        private Rect Boundry = new Rect();

        /// <summary>
        /// Board on which the current drag began. It is assigned from outside this class.
        /// EraseingChangeOpacity reads its Width and compares it with the left board to decide
        /// which boards an eraser rectangle covers, so it must be set before erasing outside the
        /// drawing board.
        /// </summary>
        public Canvas MouseDownMotherBoard = null;

        //擦除計數器（計數擦除繪圖物件個數），for應用程式紀錄功能
        public int EraseCount = 0;

        /// <summary>
        /// The presenter is added to the base canvas as soon as an instance is built, and the move
        /// handler is attached once here. Moves over the presenter are handled for the instance's
        /// whole life, not only between startDraw and endDraw.
        /// </summary>
        public WhiteboardDrawingV2()
        {
            InkPresenter = new InkPresenter();
            Canvas.SetZIndex(InkPresenter, 1000);
            PlayFunction.CalvaVo.CanvasBase.Children.Add(InkPresenter);
            //滑鼠移動Event
            InkPresenter.MouseMove += new MouseEventHandler(DrawCanvas_MouseMove);
        }

        #region boundry
        /// <summary>
        /// set move boundry
        /// </summary>
        public void setBoundry(double x, double y, double w, double h)
        {
            // Values are stored as given, with no checks. A width not above x, or a height not
            // above y, leaves no point that passes the move test, so nothing is drawn.
            Boundry.X = x;
            Boundry.Y = y;
            Boundry.Width = w;
            Boundry.Height = h;
        }
        #endregion

        #region start Draw
        /// <summary>
        /// 依照繪圖類別進行繪圖功能
        /// </summary>
        public void startDraw(MouseButtonEventArgs e, Transform transform, Point RelPoint)
        {
            // Zoom-selection state overrides the drawing type and always uses a plain rectangle
            // preview. endDraw and the move handler test this state first too, so it must not
            // change in the middle of a drag.
            if (PlayFunction.ScreenOpState == ScreenOpState.PartialZoomIn)
            {
                //restore transform before zoom
                InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                InkPresenter.RenderTransform = transform;
                // While captured, MouseMove keeps reaching the presenter even when the pointer
                // leaves it, until endDraw releases the capture.
                InkPresenter.CaptureMouse();

                // Taken after the placement and transform above, so the press point lies in the
                // same local space as the positions the move handler reads.
                mouseDown = e.GetPosition(InkPresenter);
                //Rectangle
                Rectangle drawObject = new Rectangle();
                DrawObject = new RectangleObjectV2(drawObject);
                InkPresenter.Children.Add(DrawObject);
            }
            else
            {
                //[手寫板類別選擇]
                switch (PlayFunction.DrawingType) //[手寫板類別選擇]
                {
                    // Every case repeats the same placement, transform, capture and press-point
                    // steps and differs only in the preview object. A drawing type with no case
                    // leaves DrawObject as it was and captures nothing.
                    case DrawingType.Text:

                        //restore transform before zoom
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;

                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        //手寫板提示用元件
                        DrawObject = new TextObjectV3();
                        InkPresenter.Children.Add(DrawObject);
                        break;
                    case DrawingType.LineNotes:

                        //restore transform before zoom
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;
                        
                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        //手寫板提示用元件
                        Polyline pl = new Polyline();
                        DrawObject = new LineNoteObjectV2(pl);
                        InkPresenter.Children.Add(DrawObject);
                        break;

                    case DrawingType.Brush:
                        //restore transform before zoom
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;

                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        //手寫板提示用元件
                        Polyline plb = new Polyline();
                        DrawObject = new BrushObjectV2(plb);
                        InkPresenter.Children.Add(DrawObject);
                        break;

                    // The red, blue and black brush cases build the same BrushObjectV2 as the
                    // plain brush; nothing in this method passes a colour to it.
                    case DrawingType.RedBrush:
                        //restore transform before zoom
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;

                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        //手寫板提示用元件
                        Polyline plr = new Polyline();
                        DrawObject = new BrushObjectV2(plr);
                        InkPresenter.Children.Add(DrawObject);
                        break;

                    case DrawingType.BlueBrush:
                        //restore transform before zoom
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;

                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        //手寫板提示用元件
                        Polyline plbu = new Polyline();
                        DrawObject = new BrushObjectV2(plbu);
                        InkPresenter.Children.Add(DrawObject);
                        break;
                    case DrawingType.BlackBrush:
                        //restore transform before zoom
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;

                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        //手寫板提示用元件
                        Polyline plbl = new Polyline();
                        DrawObject = new BrushObjectV2(plbl);
                        InkPresenter.Children.Add(DrawObject);
                        break;

                    case DrawingType.Ellipse:
                        //restore transform before zoom
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;

                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        //橢圓 (提示用元件)
                        Ellipse ellipse = new Ellipse();
                        DrawObject = new EllipseObjectV2(ellipse);
                        InkPresenter.Children.Add(DrawObject);
                        break;
                    case DrawingType.Erase:
                        // Each erase drag starts its count from zero. The rectangle preview
                        // created below is the eraser area that EraseingChangeOpacity reads
                        // through OBJ_X, OBJ_Y, OBJ_W and OBJ_H.
                        EraseCount = 0;
                        //reset transform before zoom
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;

                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        //矩形(提示用元件)
                        Rectangle drawObject = new Rectangle();
                        DrawObject = new RectangleObjectV2(drawObject);
                        InkPresenter.Children.Add(DrawObject);
                        break;
                  
                    // Capture shares the rectangle preview with erase and rectangle. In the move
                    // handler it is only resized, and nothing is highlighted or erased.
                    case DrawingType.Capture:
                        //restore transform before zoom
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;

                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        //矩形(提示用元件)
                        Rectangle rectangle = new Rectangle();
                        DrawObject = new RectangleObjectV2(rectangle);
                        InkPresenter.Children.Add(DrawObject);
                        break;

                    case DrawingType.Rectangle:
                        //restore transform before zoom
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;

                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        //矩形(提示用元件)
                        Rectangle drawObject1 = new Rectangle();
                        DrawObject = new RectangleObjectV2(drawObject1);
                        InkPresenter.Children.Add(DrawObject);
                        break;

                    case DrawingType.Arrow:
                        //restore transform before zoom
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;

                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        //箭頭(提示用元件)
                        Microsoft.Expression.Controls.LineArrow lineArrow = new Microsoft.Expression.Controls.LineArrow();
                        DrawObject = new ArrowLineObjectV2(lineArrow);
                        InkPresenter.Children.Add(DrawObject);
                        break;

                    case DrawingType.Line:
                        //restore transform before zoom
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;

                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        //線(提示用元件)
                        Line line = new Line();
                        DrawObject = new LineObjectV2(line);
                        InkPresenter.Children.Add(DrawObject);
                        break;
                }
            }
        }
        #endregion

        #region end Draw
        /// <summary>
        /// Ends the drag begun in startDraw and returns the preview object after detaching it from
        /// the presenter, so the caller gets an object with no parent. For a drawing type with no
        /// case, null is returned and no capture is released.
        /// </summary>
        public WhiteboardObjectBaseV2 endDraw()
        {
            // Tested before the drawing type, as in startDraw, so a zoom-selection drag ends here
            // whatever drawing type is selected.
            if (PlayFunction.ScreenOpState == ScreenOpState.PartialZoomIn)
            {
                ((Canvas)DrawObject.Parent).Children.Remove(DrawObject);
                InkPresenter.ReleaseMouseCapture();
                return DrawObject;
            }
            else
            {
                switch (PlayFunction.DrawingType) //[手寫板類別選擇]
                {
                    // Line-note and brush objects are finished with EndDraw while they are still
                    // inside the presenter, and only then detached. The parent is the presenter
                    // they were added to in startDraw, and the cast treats it as a Canvas.
                    case DrawingType.LineNotes:
                        ((LineNoteObjectV2)DrawObject).EndDraw();
                        ((Canvas)DrawObject.Parent).Children.Remove(DrawObject);
                        InkPresenter.ReleaseMouseCapture();
                        return DrawObject;

                    case DrawingType.Brush:
                        ((BrushObjectV2)DrawObject).EndDraw();
                        ((Canvas)DrawObject.Parent).Children.Remove(DrawObject);
                        InkPresenter.ReleaseMouseCapture();
                        return DrawObject;

                    case DrawingType.RedBrush:
                        ((BrushObjectV2)DrawObject).EndDraw();
                        ((Canvas)DrawObject.Parent).Children.Remove(DrawObject);
                        InkPresenter.ReleaseMouseCapture();
                        return DrawObject;

                    case DrawingType.BlackBrush:
                        ((BrushObjectV2)DrawObject).EndDraw();
                        ((Canvas)DrawObject.Parent).Children.Remove(DrawObject);
                        InkPresenter.ReleaseMouseCapture();
                        return DrawObject;

                    case DrawingType.BlueBrush:
                        ((BrushObjectV2)DrawObject).EndDraw();
                        ((Canvas)DrawObject.Parent).Children.Remove(DrawObject);
                        InkPresenter.ReleaseMouseCapture();
                        return DrawObject;

                    // Shape, text, erase and capture previews need no finishing step. Their size
                    // is whatever the last SetSize call in the move handler left.
                    case DrawingType.Ellipse:
                        ((Canvas)DrawObject.Parent).Children.Remove(DrawObject);
                        InkPresenter.ReleaseMouseCapture();
                        return DrawObject;

                    case DrawingType.Rectangle:
                        ((Canvas)DrawObject.Parent).Children.Remove(DrawObject);
                        InkPresenter.ReleaseMouseCapture();
                        return DrawObject;

                    case DrawingType.Arrow:
                        ((Canvas)DrawObject.Parent).Children.Remove(DrawObject);
                        InkPresenter.ReleaseMouseCapture();
                        return DrawObject;

                    case DrawingType.Line:
                        ((Canvas)DrawObject.Parent).Children.Remove(DrawObject);
                        InkPresenter.ReleaseMouseCapture();
                        return DrawObject;

                    case DrawingType.Text:
                        ((Canvas)DrawObject.Parent).Children.Remove(DrawObject);
                        InkPresenter.ReleaseMouseCapture();
                        return DrawObject;

                    case DrawingType.Erase:
                        ((Canvas)DrawObject.Parent).Children.Remove(DrawObject);
                        InkPresenter.ReleaseMouseCapture();
                        return DrawObject;
                    case DrawingType.Capture:
                        ((Canvas)DrawObject.Parent).Children.Remove(DrawObject);
                        InkPresenter.ReleaseMouseCapture();
                        return DrawObject;
                }
                // Reached only for drawing types without a case above. This path releases no
                // capture.
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Asks for confirmation and does nothing on Cancel. In Presentation2 mode it clears the
        /// left and right boards, skipping either one when it is null, and then the over-page
        /// canvas. In every other mode only the motherboard of the current procedure slice is
        /// cleared.
        /// </summary>
        public void DeleteAll()
        {
            if (MessageBox.Show(Resources.Localization.ConfirmDeleteAll, Resources.Localization.ConfirmBeforeDelete, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                if(PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    if (CalvaVo.LeftMotherBoard != null)
                    {
                        ((DefaultMotherboard)CalvaVo.LeftMotherBoard).DeleteAll();
                    }
                    if (CalvaVo.RightMotherBoard != null)
                    {
                        ((DefaultMotherboard)CalvaVo.RightMotherBoard).DeleteAll();
                    }
                    // Walks from the last child down, so removing an item never shifts the indexes
                    // still to be visited. Each whiteboard object gets Delete before it leaves the
                    // canvas, and children of other types stay.
                    for (int i = PlayFunction.CalvaVo.OverPageCanvas.Children.Count - 1; i > -1; i--)
                    {
                        WhiteboardObjectBaseV2 obj = PlayFunction.CalvaVo.OverPageCanvas.Children[i] as WhiteboardObjectBaseV2;
                        if (obj != null)
                        {
                            obj.Delete();
                            Canvas parent = obj.Parent as Canvas;
                            parent.Children.Remove(obj);
                        }
                    }
                }
                else
                {
                    ((DefaultMotherboard)PlayFunction.PlayController.Project.ProcedureList.ProcedureSlice[PlayFunction.PlayController.Project.CurrentSliceIndex].Motherboard).DeleteAll();
                }
            }
        }
        /// <summary>
        /// The colour, size and font changes all work the same way. The change is applied only when
        /// the selected object is a text object, and the project is then marked dirty. With any
        /// other selection, or none, nothing changes and the dirty flag is left alone.
        /// </summary>
        public void ChangeTextColor(SolidColorBrush colorBrush)
        {
            if (PlayFunction.SelectedObject as TextObjectV3 != null)
            {
                ((TextObjectV3)PlayFunction.SelectedObject).SetTextColor(colorBrush);
                ((DefaultProject)PlayFunction.PlayController.Project).IsDirty = true;
            }
        }
        /// <summary>
        /// Same rule as ChangeTextColor: there is no effect unless the selection is a text object.
        /// </summary>
        public void ChangeFontSize(double fontsize)
        {
            if (PlayFunction.SelectedObject as TextObjectV3 != null)
            {
                ((TextObjectV3)PlayFunction.SelectedObject).SetFontSize(fontsize);
                ((DefaultProject)PlayFunction.PlayController.Project).IsDirty = true;
            }
        }

        public void ChangeFontFamily(FontFamily fontFamily)
        {
            if (PlayFunction.SelectedObject as TextObjectV3 != null)
            {
                ((TextObjectV3)PlayFunction.SelectedObject).SetFontFamily(fontFamily);
                ((DefaultProject)PlayFunction.PlayController.Project).IsDirty = true;
            }
        }


        /// <summary>
        /// Clears the erase highlight on both boards and the over-page canvas without deleting
        /// anything. Both CalvaVo.LeftMotherBoard and CalvaVo.RightMotherBoard are dereferenced
        /// without a null test.
        /// </summary>
        public void EraseingCancle()
        {
            // Each canvas is walked from its last child down. Every whiteboard object has its
            // erase highlight turned off, the same reset that CanvasErasing gives to objects
            // outside the eraser.
            int index = CalvaVo.LeftMotherBoard.Children.Count - 1;
            WhiteboardObjectBaseV2 obj;
            for (; index > -1; index--)
            {
                obj = CalvaVo.LeftMotherBoard.Children[index] as WhiteboardObjectBaseV2;
                if (obj != null)
                {
                    obj.Eraseing(false);
                }
            }
            index = CalvaVo.RightMotherBoard.Children.Count - 1;
            for (; index > -1; index--)
            {
                obj = CalvaVo.RightMotherBoard.Children[index] as WhiteboardObjectBaseV2;
                if (obj != null)
                {
                    obj.Eraseing(false);
                }
            }
            index = PlayFunction.CalvaVo.OverPageCanvas.Children.Count - 1;
            for (; index > -1; index--)
            {
                obj = PlayFunction.CalvaVo.OverPageCanvas.Children[index] as WhiteboardObjectBaseV2;
                if (obj != null)
                {
                    obj.Eraseing(false);
                }
            }
        }

        /// <summary>
        /// Tests every whiteboard object on target against rect, back to front, and returns how
        /// many it hits. A hit is highlighted with Eraseing(true); only when erase is true is it
        /// also deleted and removed. A miss has its highlight turned off, so repeated calls during
        /// a drag keep the highlights in step with the current rectangle. The count is the same
        /// whether erase is false or true. Example: with three objects of which two cross rect, the
        /// result is 2, and with erase true those two leave the canvas and one remains.
        /// </summary>
        public int CanvasErasing(Canvas target, Rect rect, bool erase)
        {
            int eraseCount = 0;
            // Counting downward keeps a removal from making the loop skip the next child.
            for (int index = target.Children.Count - 1; index > -1; index--)
            {
                WhiteboardObjectBaseV2 obj = target.Children[index] as WhiteboardObjectBaseV2;
                if (obj != null)
                {
                    // Any non-null result from GetUnion counts as a hit.
                    if (obj.GetUnion(rect) != null)
                    {
                        obj.Eraseing(true);
                        eraseCount++;
                        if (erase)
                        {
                            obj.Delete();
                            target.Children.Remove(obj);
                        }
                    }
                    else
                        obj.Eraseing(false);
                }
            }
            return eraseCount;
        }

        /// <summary>
        /// Maps the eraser rectangle, DrawObject's OBJ values, onto the canvases it covers and
        /// stores the total number of hits in EraseCount, replacing the earlier value. With erase
        /// false it only updates highlights; with erase true the hit objects are also deleted.
        /// </summary>
        public void EraseingChangeOpacity(bool erase)
        {
            Canvas tempLeftBoard1 = CalvaVo.LeftMotherBoard;
            Canvas tempRightBoard1 = CalvaVo.RightMotherBoard;
            // While the drawing board is open, only the canvas that is the blackboard's first
            // child is tested, with the rectangle unchanged.
            if (PlayFunction.CalvaVo.onDrawingBoard && PlayFunction.DrawingBoardState == DrawingBoardState.DrawingBoardOpen)
            {
                Canvas c = PlayFunction.DrawingBoard.blackboard.Children[0] as Canvas;
                Rect rect = new Rect(DrawObject.OBJ_X, DrawObject.OBJ_Y, DrawObject.OBJ_W, DrawObject.OBJ_H);
                EraseCount = CanvasErasing(c, rect, erase);
            }
            else
            {
                //左或右sidescreen擦除
                double tempdrawobjtx = DrawObject.OBJ_X;
                Canvas tempOverCanvas = PlayFunction.CalvaVo.OverPageCanvas;

                // 處理x座標<0 出現在左邊表示 x+左寬
                if (DrawObject.OBJ_X < 0)
                    tempdrawobjtx = DrawObject.OBJ_X + tempLeftBoard1.Width;

                // The rectangle crosses into the right board when its right edge passes the width
                // of the board where the drag began. It is then split. The left part runs from
                // tempdrawobjtx to the left board's right edge, the right part starts at 0 with
                // the remaining width, and the over-page canvas gets the whole rectangle. Example
                // with both widths 500: OBJ_X -80 and OBJ_W 120 give tempdrawobjtx 420, and since
                // 540 > 500, the left part covers 420 to 500 and the right part covers 0 to 40.
                if ((tempdrawobjtx + DrawObject.OBJ_W) > MouseDownMotherBoard.Width)
                {
                    Rect leftrect = new Rect(tempdrawobjtx, DrawObject.OBJ_Y, tempLeftBoard1.Width - tempdrawobjtx, DrawObject.OBJ_H);
                    int leftCount = CanvasErasing(tempLeftBoard1, leftrect, erase);
                    Rect rightrect = new Rect(0, DrawObject.OBJ_Y, (DrawObject.OBJ_W - (tempLeftBoard1.Width - tempdrawobjtx)), DrawObject.OBJ_H);
                    int rightCount = CanvasErasing(tempRightBoard1, rightrect, erase);
                    Rect overrect = new Rect(tempdrawobjtx, DrawObject.OBJ_Y, DrawObject.OBJ_W, DrawObject.OBJ_H);
                    int overCount = CanvasErasing(tempOverCanvas, overrect, erase);
                    EraseCount = leftCount + rightCount + overCount;
                }
                else
                {
                    Rect rect = new Rect(tempdrawobjtx,DrawObject.OBJ_Y, DrawObject.OBJ_W, DrawObject.OBJ_H);
                    // Otherwise the rectangle stays on one board. When the drag began on the left
                    // board, the same rectangle is used for that board and for the over-page
                    // canvas.
                    if (MouseDownMotherBoard.Equals(tempLeftBoard1))
                    {
                        int leftCount = CanvasErasing(tempLeftBoard1, rect, erase);
                        int overCount = CanvasErasing(tempOverCanvas, rect, erase);
                        EraseCount = leftCount + overCount;
                    }
                    else
                    {
                        int rightCount = CanvasErasing(tempRightBoard1, rect, erase);
                        // For the over-page canvas the X is moved right by the right board's
                        // width. For example, a width of 500 and a tempdrawobjtx of 100 give an
                        // over-page X of 600.
                        Rect overrect = new Rect(tempRightBoard1.Width + tempdrawobjtx, DrawObject.OBJ_Y, DrawObject.OBJ_W, DrawObject.OBJ_H);
                        int overCount = CanvasErasing(tempOverCanvas, overrect, erase);
                        EraseCount = rightCount + overCount;
                    }
                }
            }
        }

        #region 手寫式繪圖
        /// <summary>
        /// Updates the preview object as the mouse moves. Positions outside the boundary are
        /// dropped, so the preview keeps its last in-bounds shape. As in startDraw and endDraw, the
        /// zoom-selection state is tested before the drawing type, and the casts below hold only
        /// when the type matches the object startDraw created.
        /// </summary>
        void DrawCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(InkPresenter);
            // Comparisons are strict. With setBoundry(0, 0, 800, 600), (400, 300) passes, while
            // (0, 300) and (800, 300) are ignored.
            if (p.X > Boundry.X && p.Y > Boundry.Y && p.X < Boundry.Width && p.Y < Boundry.Height)
            {
                if (PlayFunction.ScreenOpState == ScreenOpState.PartialZoomIn)
                {
                    DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                }
                else
                {
                    switch (PlayFunction.DrawingType)
                    {
                        case DrawingType.Erase:

                            // The eraser is resized first so the highlight pass below uses this
                            // position's rectangle. Passing false only highlights objects and
                            // deletes nothing.
                            DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                            EraseingChangeOpacity(false);
                            break;

                        case DrawingType.Capture:

                            DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                            break;

                        // Freehand types append each accepted position to their trail instead of
                        // stretching from the press point.
                        case DrawingType.LineNotes://線段軌跡註解
                            ((LineNoteObjectV2)DrawObject).AddPoint(e.GetPosition(InkPresenter));
                            break;

                        case DrawingType.Brush://筆刷軌跡註解
                            ((BrushObjectV2)DrawObject).AddPoint(e.GetPosition(InkPresenter));
                            break;

                        case DrawingType.RedBrush://紅色筆刷軌跡註解
                            ((BrushObjectV2)DrawObject).AddPoint(e.GetPosition(InkPresenter));
                            break;

                        case DrawingType.BlueBrush://藍色筆刷軌跡註解
                            ((BrushObjectV2)DrawObject).AddPoint(e.GetPosition(InkPresenter));
                            break;

                        case DrawingType.BlackBrush://黑色筆刷軌跡註解
                            ((BrushObjectV2)DrawObject).AddPoint(e.GetPosition(InkPresenter));
                            break;

                        // Shapes and text stretch between the press point and the current
                        // position, both in presenter coordinates.
                        case DrawingType.Ellipse://橢圓註解
                            DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                            break;

                        case DrawingType.Rectangle://矩形註解
                            DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                            break;

                        case DrawingType.Arrow://箭頭註解
                            DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                            break;

                        case DrawingType.Line://直線註解
                            DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                            break;

                        case DrawingType.Text://文字註解
                            DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                            break;
                    }
                }
            }
        }

        #endregion

    }
}
