/*
 * Draws notes, shapes and eraser or selection rectangles on a mouse-captured InkPresenter overlay
 * placed over the page canvas. startDraw places the overlay, records the press point and creates a
 * drawing object chosen by the zoom state or PlayFunction.DrawingType. The MouseMove handler
 * resizes or extends that object while the pointer stays inside Boundry, and endDraw detaches it
 * and hands it back to the caller. In erase mode each move marks objects hit by the rectangle on
 * the left board, the right board and the over-page canvas, and a pass with erase true deletes
 * them. DrawObject and mouseDown are shared by all three steps, so startDraw has to run before
 * moves and endDraw.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using eBook.Model.ObjectV2;
using eBook.Utility;
using Microsoft.Expression.Controls;
using eBook.Resources;
using SilverlightLearningRecord;
using static SilverlightLearningRecord.Utility.Enums;

namespace eBook.Model
{
    public class WhiteboardDrawingV2
    {
        #region 顯示物件屬性

        /// <summary>
        /// Object for the drag in progress, set by startDraw and read by the move handler, endDraw
        /// and EraseingChangeOpacity; CleanDrawObject only nulls this reference.
        /// </summary>
        public WhiteboardObjectBaseV2 DrawObject;
        public Rectangle DrawObjectRectangle;
        /// <summary>
        /// Press point in InkPresenter coordinates; SetSize uses it as the fixed corner while the
        /// other corner follows the mouse.
        /// </summary>
        private Point mouseDown;
        /// <summary>
        /// Overlay that hosts the in-progress object and holds mouse capture during a drag.
        /// </summary>
        private InkPresenter InkPresenter;
        /// <summary>
        /// The move handler compares X against Width and Y against Height, so Width and Height act
        /// as right and bottom limits, not sizes.
        /// </summary>
        private Rect Boundry = new Rect();
        private Stroke Stroke;
        private StylusPointCollection StylusPointCollection;
        /// <summary>
        /// Board the drag started on; EraseingChangeOpacity uses its width to spot a drag that
        /// crosses onto the next board and compares it with the left board to pick a side. The
        /// caller must set it before erasing outside the drawing board.
        /// </summary>
        public Canvas MouseDownMotherBoard;
        /// <summary>
        /// Hits from the latest erase pass; a text object with content counts twice, and startDraw
        /// resets it to 0 for each Erase drag.
        /// </summary>
        public int EraseCount = 0;

        #endregion

        #region public function

        /// <summary>
        /// Each instance adds its own overlay to CanvasBase, so building a second instance stacks a
        /// second presenter.
        /// </summary>
        public WhiteboardDrawingV2()
        {
            InkPresenter = new InkPresenter();
            // Z index 1000 keeps the overlay above CanvasBase children with lower Z indexes, so it
            // is drawn and hit-tested on top of them.
            Canvas.SetZIndex(InkPresenter, 1000);
            PlayFunction.CalvaVo.CanvasBase.Children.Add(InkPresenter);
            // Only MouseMove is hooked here; press and release reach this class through the
            // caller's startDraw and endDraw calls.
            InkPresenter.MouseMove += new MouseEventHandler(DrawCanvas_MouseMove);
        }

        /// <summary>
        /// 將接收畫圖的區域大小設定為傳入值（傳入值為圖片的大小）
        /// </summary>
        public void setBoundry(double x, double y, double w, double h)
        {
            // Example: setBoundry(10, 20, 300, 200) accepts a move at (100, 50), because 100 lies
            // between 10 and 300 and 50 between 20 and 200.
            Boundry.X = x;
            Boundry.Y = y;
            Boundry.Width = w;
            Boundry.Height = h;
        }

        /// <summary>
        /// Every branch repeats one sequence: move the overlay to RelPoint, apply the caller's
        /// transform, capture the mouse so moves keep coming while the pointer leaves the overlay,
        /// record mouseDown, then add a new object to the overlay. The default case does none of
        /// this and leaves DrawObject as it was.
        /// </summary>
        public void startDraw(MouseButtonEventArgs e, System.Windows.Media.Transform transform, Point RelPoint)
        {
            // Partial zoom takes precedence over DrawingType and always drags a rectangle.
            if (PlayFunction.ScreenOpState == ScreenOpState.PartialZoomIn)
            {
                InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                InkPresenter.RenderTransform = transform;
                InkPresenter.CaptureMouse();
                // The press point is read after the transform is applied, so mouseDown lives in
                // the same space as later move positions.
                mouseDown = e.GetPosition(InkPresenter);
                Rectangle rectangle = new Rectangle();
                DrawObject = new RectangleObjectV2(rectangle);
                InkPresenter.Children.Add(DrawObject);
            }
            else
            {
                switch (PlayFunction.DrawingType)
                {
                    case DrawingType.Text:
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;
                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        // The text object is built with no inner shape; its area comes only from
                        // SetSize during the drag.
                        DrawObject = new TextObjectV3O();
                        InkPresenter.Children.Add(DrawObject);
                        break;
                    case DrawingType.LineNotes:
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;
                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        Polyline polyline = new Polyline();
                        DrawObject = new LineNoteObjectV2(polyline);
                        InkPresenter.Children.Add(DrawObject);
                        break;
                    // The plain brush and the three colour brushes build the same BrushObjectV2
                    // over a fresh Polyline, and no colour is passed here.
                    case DrawingType.Brush:
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;
                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        Polyline polyline1 = new Polyline();
                        DrawObject = new BrushObjectV2(polyline1);
                        InkPresenter.Children.Add(DrawObject);
                        break;
                    case DrawingType.RedBrush:
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;
                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        Polyline polyline2 = new Polyline();
                        DrawObject = new BrushObjectV2(polyline2);
                        InkPresenter.Children.Add(DrawObject);
                        break;
                    case DrawingType.BlueBrush:
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;
                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        Polyline polyline3 = new Polyline();
                        DrawObject = new BrushObjectV2(polyline3);
                        InkPresenter.Children.Add(DrawObject);
                        break;
                    case DrawingType.BlackBrush:
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;
                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        Polyline polyline4 = new Polyline();
                        DrawObject = new BrushObjectV2(polyline4);
                        InkPresenter.Children.Add(DrawObject);
                        break;
                    case DrawingType.Ellipse:
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;
                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        Ellipse ellipse = new Ellipse();
                        DrawObject = new EllipseObjectV2(ellipse);
                        InkPresenter.Children.Add(DrawObject);
                        break;
                    // The rectangle dragged here is the eraser area; EraseingChangeOpacity reads
                    // its OBJ_X, OBJ_Y, OBJ_W and OBJ_H.
                    case DrawingType.Erase:
                        EraseCount = 0;
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;
                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        Rectangle rectangle = new Rectangle();
                        DrawObject = new RectangleObjectV2(rectangle);
                        InkPresenter.Children.Add(DrawObject);
                        break;
                    // Capture and TextCopy drag a plain rectangle like Rectangle; what the area is
                    // used for is up to the caller of endDraw.
                    case DrawingType.Capture:
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;
                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        Rectangle rectangle1 = new Rectangle();
                        DrawObject = new RectangleObjectV2(rectangle1);
                        InkPresenter.Children.Add(DrawObject);
                        break;
                    case DrawingType.Rectangle:
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;
                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        Rectangle rectangle2 = new Rectangle();
                        DrawObject = new RectangleObjectV2(rectangle2);
                        InkPresenter.Children.Add(DrawObject);
                        break;
                    // The arrow wraps a LineArrow from Microsoft.Expression.Controls.
                    case DrawingType.Arrow:
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;
                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        LineArrow arrow = new LineArrow();
                        DrawObject = new ArrowLineObjectV2(arrow);
                        InkPresenter.Children.Add(DrawObject);
                        break;
                    case DrawingType.Line:
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;
                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        Line line = new Line();
                        DrawObject = new LineObjectV2(line);
                        InkPresenter.Children.Add(DrawObject);
                        break;
                    case DrawingType.TextCopy:
                        InkPresenter.SetValue(Canvas.LeftProperty, RelPoint.X);
                        InkPresenter.SetValue(Canvas.TopProperty, RelPoint.Y);
                        InkPresenter.RenderTransform = transform;
                        InkPresenter.CaptureMouse();
                        mouseDown = e.GetPosition(InkPresenter);
                        Rectangle rectangle3 = new Rectangle();
                        DrawObject = new RectangleObjectV2(rectangle3);
                        InkPresenter.Children.Add(DrawObject);
                        break;
                    // Unlisted drawing types take no capture and create no object.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the finished object after detaching it from the overlay, so the caller can place
        /// it on a board. In partial zoom the object is returned even when it is null.
        /// </summary>
        public WhiteboardObjectBaseV2 endDraw()
        {
            if (PlayFunction.ScreenOpState == ScreenOpState.PartialZoomIn)
            {
                if (DrawObject != null)
                {
                    // The object was added to InkPresenter.Children in startDraw, so its parent is
                    // read back and cast as a Canvas.
                    Canvas c = DrawObject.Parent as Canvas;
                    c.Children.Remove(DrawObject);
                }
                InkPresenter.ReleaseMouseCapture();
                return DrawObject;
            }
            // With no object the method returns null here and does nothing else, including the
            // capture release.
            if (DrawObject == null)
                return null;

            // An element can have only one parent, so the parent is read once here and the object
            // is removed from it before it is returned.
            Panel panel = DrawObject.Parent as Panel;
            // Cast once for all brush cases; only brush and line-note objects get an EndDraw call
            // to finish their point lists.
            BrushObjectV2 obj = DrawObject as BrushObjectV2;
            switch (PlayFunction.DrawingType)
            {
                case DrawingType.LineNotes:                    
                    LineNoteObjectV2 OBJ2 = DrawObject as LineNoteObjectV2;
                    if (OBJ2 != null)
                        OBJ2.EndDraw();

                    if(panel != null)
                        panel.Children.Remove(DrawObject);
                    InkPresenter.ReleaseMouseCapture();
                    return DrawObject;
                case DrawingType.Brush:
                    if (obj != null)
                        obj.EndDraw();

                    if(panel != null)
                        panel.Children.Remove(DrawObject);
                    InkPresenter.ReleaseMouseCapture();
                    return DrawObject;
                case DrawingType.RedBrush:
                    if (obj != null)
                        obj.EndDraw();

                    if (panel != null)
                        panel.Children.Remove(DrawObject);
                    InkPresenter.ReleaseMouseCapture();
                    return DrawObject;
                case DrawingType.BlackBrush:
                    if (obj != null)
                        obj.EndDraw();

                    if (panel != null)
                        panel.Children.Remove(DrawObject);
                    InkPresenter.ReleaseMouseCapture();
                    return DrawObject;
                case DrawingType.BlueBrush:
                    if (obj != null)
                        obj.EndDraw();

                    if (panel != null)
                        panel.Children.Remove(DrawObject);
                    InkPresenter.ReleaseMouseCapture();
                    return DrawObject;
                // Shape, text, erase, capture and copy objects were sized during the drag and need
                // only to be detached.
                case DrawingType.Ellipse:
                    if (panel != null)
                        panel.Children.Remove(DrawObject);
                    InkPresenter.ReleaseMouseCapture();
                    return DrawObject;
                case DrawingType.Rectangle:
                    if(panel != null)
                        panel.Children.Remove(DrawObject);
                    InkPresenter.ReleaseMouseCapture();
                    return DrawObject;
                case DrawingType.Arrow:
                    if(panel != null)
                        panel.Children.Remove(DrawObject);
                    InkPresenter.ReleaseMouseCapture();
                    return DrawObject;
                case DrawingType.Line:
                    if(panel != null)
                        panel.Children.Remove(DrawObject);
                    InkPresenter.ReleaseMouseCapture();
                    return DrawObject;
                case DrawingType.Text:
                    if(panel != null)
                        panel.Children.Remove(DrawObject);
                    InkPresenter.ReleaseMouseCapture();
                    return DrawObject;
                case DrawingType.Erase:
                    if (panel != null)
                        panel.Children.Remove(DrawObject);
                    InkPresenter.ReleaseMouseCapture();
                    return DrawObject;
                case DrawingType.Capture:
                    if(panel != null)
                        panel.Children.Remove(DrawObject);
                    InkPresenter.ReleaseMouseCapture();
                    return DrawObject;
                case DrawingType.TextCopy:
                    if(panel != null)
                        panel.Children.Remove(DrawObject);
                    InkPresenter.ReleaseMouseCapture();
                    return DrawObject;
                // A drawing type not listed returns null and leaves the overlay and its capture
                // unchanged.
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Only drops the reference; the object stays wherever the caller placed it.
        /// </summary>
        public void CleanDrawObject()
        {
            DrawObject = null;
        }

        public void DeleteAll()
        {
            //訊息確認
            if (MessageBox.Show(Localization.ConfirmDeleteAll, Localization.ConfirmBeforeDelete, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // Presentation2 shows two boards plus an over-page canvas, so all three are
                // cleared; other modes clear only the current slice's motherboard.
                if (PlayFunction.OpMode == OperationMode.Presentation2)
                {
                    if (CalvaVo.LeftMotherBoard != null)
                        ((DefaultMotherboard)CalvaVo.LeftMotherBoard).DeleteAll();

                    if (CalvaVo.RightMotherBoard != null)
                        ((DefaultMotherboard)CalvaVo.RightMotherBoard).DeleteAll();

                    // The loop runs backwards because matching children are removed as it goes;
                    // with 3 children it removes index 2, then 1, then 0, and none is skipped.
                    for (int index = PlayFunction.CalvaVo.OverPageCanvas.Children.Count - 1; index >= 0; index--)
                    {
                        WhiteboardObjectBaseV2 drawingObject = PlayFunction.CalvaVo.OverPageCanvas.Children[index] as WhiteboardObjectBaseV2;
                        if (drawingObject != null)
                        {
                            // Delete runs on the object before it is taken off its parent canvas.
                            drawingObject.Delete();
                            (drawingObject.Parent as Canvas).Children.Remove(drawingObject);
                        }
                    }
                }
                else
                {
                    ((DefaultMotherboard)PlayFunction.PlayController.Project.ProcedureList.ProcedureSlice[PlayFunction.PlayController.Project.CurrentSliceIndex].Motherboard).DeleteAll();
                }

                // Runs in both modes, but only after the user chose OK.
                PlayFunction.PlayController.PageNoteObjectsUpdate();
            }
        }

        /// <summary>
        /// The TextObjectV3 and TextObjectV3O checks are separate; if the selected object is
        /// neither, nothing changes and the project is not marked dirty.
        /// </summary>
        public void ChangeTextColor(System.Windows.Media.SolidColorBrush colorBrush)
        {
            if (PlayFunction.SelectedObject as TextObjectV3 != null)
            {
                (PlayFunction.SelectedObject as TextObjectV3).SetTextColor(colorBrush);
                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
            }
            if (PlayFunction.SelectedObject as TextObjectV3O != null)
            {
                (PlayFunction.SelectedObject as TextObjectV3O).SetTextColor(colorBrush);
                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
            }
        }

        /// <summary>
        /// Same pattern as ChangeTextColor: size is applied only to a selected object of either
        /// text type, and only then is the project marked dirty.
        /// </summary>
        public void ChangeFontSize(double fontsize)
        {
            if (PlayFunction.SelectedObject as TextObjectV3 != null)
            {
                (PlayFunction.SelectedObject as TextObjectV3).SetFontSize(fontsize);
                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
            }
            if (PlayFunction.SelectedObject as TextObjectV3O != null)
            {
                (PlayFunction.SelectedObject as TextObjectV3O).SetFontSize(fontsize);
                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
            }
        }
        

        /// <summary>
        /// Same pattern again for the font family; any other selection is ignored.
        /// </summary>
        public void ChangeFontFamily(System.Windows.Media.FontFamily fontFamily)
        {
            if (PlayFunction.SelectedObject as TextObjectV3 != null)
            {
                (PlayFunction.SelectedObject as TextObjectV3).SetFontFamily(fontFamily);
                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
            }
            if (PlayFunction.SelectedObject as TextObjectV3O != null)
            {
                (PlayFunction.SelectedObject as TextObjectV3O).SetFontFamily(fontFamily);
                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
            }
        }

        /// <summary>
        /// Calls Eraseing(false) on every whiteboard object of the left board, the right board and
        /// the over-page canvas, clearing marks left by an erase drag; nothing is deleted, and a
        /// null board is skipped.
        /// </summary>
        public void EraseingCancle()
        {
            //主版上the visible objects
            if (CalvaVo.LeftMotherBoard != null)
            {
                for (int index = CalvaVo.LeftMotherBoard.Children.Count - 1; index > -1; index--)
                {
                    WhiteboardObjectBaseV2 drawingObject = CalvaVo.LeftMotherBoard.Children[index] as WhiteboardObjectBaseV2;
                    if (drawingObject != null)
                    {
                        drawingObject.Eraseing(false);
                    }
                }
            }
            if (CalvaVo.RightMotherBoard != null)
            {
                for (int index = CalvaVo.RightMotherBoard.Children.Count - 1; index > -1; index--)
                {
                    WhiteboardObjectBaseV2 drawingObject = CalvaVo.RightMotherBoard.Children[index] as WhiteboardObjectBaseV2;
                    if (drawingObject != null)
                    {
                        drawingObject.Eraseing(false);
                    }
                }
            }
            if (PlayFunction.CalvaVo.OverPageCanvas != null)
            {
                for (int index = PlayFunction.CalvaVo.OverPageCanvas.Children.Count - 1; index > -1; index--)
                {
                    WhiteboardObjectBaseV2 drawingObject = PlayFunction.CalvaVo.OverPageCanvas.Children[index] as WhiteboardObjectBaseV2;
                    if (drawingObject != null)
                    {
                        drawingObject.Eraseing(false);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the children backwards because hits may be removed inside the loop. An object is
        /// hit when GetUnion(rect) is not null: it is marked and counted once, plus once more for a
        /// TextObjectV3 with content. Misses are unmarked, so a rectangle that shrinks drops its
        /// earlier marks. Example: a rect over one brush stroke and one filled text box returns 3.
        /// Children that are not whiteboard objects are ignored.
        /// </summary>
        public int CanvasErasing(Canvas target, Rect rect, bool erase)
        {
            int count = 0;

            for (int index = (target).Children.Count - 1; index >= 0; index--)
            {
                WhiteboardObjectBaseV2 drawingObject = (target).Children[index] as WhiteboardObjectBaseV2;
                if (drawingObject != null)
                {
                    if (drawingObject.GetUnion(rect) != null)//橡皮擦
                    {
                        drawingObject.Eraseing(true);
                        count++;
                        TextObjectV3 text = drawingObject as TextObjectV3;
                        if (text != null)
                        {
                            if (text.HasContent())
                            {
                                count++;
                            }
                        }
                        // With erase false the pass only marks; with erase true every hit is
                        // deleted and removed at once.
                        if (erase)
                        {
                            drawingObject.Delete();
                            (target).Children.Remove(drawingObject);
                            // Each deletion is logged only when recording goes through the
                            // external recorder.
                            if (Config.IsRecordByExternal)
                            {
                                LearningRecord(drawingObject);
                            }
                        }
                    }
                    else
                        drawingObject.Eraseing(false);
                }
            }

            return count;
        }

        /// <summary>
        /// 將可擦掉的部分改變透明度
        /// </summary>
        /// <param name="erase">是否在變更透明度後，將可擦掉的部分擦掉</param>
        public void EraseingChangeOpacity(bool erase)
        {
            Canvas currentLeftBoard = CalvaVo.LeftMotherBoard;
            Canvas currentRightBoard = CalvaVo.RightMotherBoard;
            Rect boundry;
            //黑板資訊
            if (PlayFunction.CalvaVo.onDrawingBoard
                    && PlayFunction.DrawingBoardState == DrawingBoardState.DrawingBoardOpen)
            {
                // With the drawing board open, the blackboard's first child is the only canvas
                // tested, with the rectangle as it stands.
                Canvas motherBoard = ((Canvas)(PlayFunction.DrawingBoard.blackboard.Children[0]));
                boundry = new Rect(DrawObject.OBJ_X, DrawObject.OBJ_Y, DrawObject.OBJ_W, DrawObject.OBJ_H);
                EraseCount = CanvasErasing(motherBoard, boundry, erase);
            }
            else //教學資訊
            {
                double startPoint = DrawObject.OBJ_X;
                Canvas overPageBoard = PlayFunction.CalvaVo.OverPageCanvas;

                // A negative X means the drag began left of the pressed board's origin, so adding
                // the left board's width moves it into left-board coordinates; for example OBJ_X
                // -50 with width 800 gives 750.
                if (DrawObject.OBJ_X < 0) //筆的起始位置如果落於左傾主黑板之外
                {
                    startPoint = DrawObject.OBJ_X + currentLeftBoard.Width; //筆的起始位置加上左傾主黑板的寬度
                }
                // Span case: the rectangle runs past the right edge of the pressed board. Example:
                // startPoint 750, OBJ_W 100 and left width 800 give a left part at x 750 of width
                // 50 and a right part at x 0 of width 100 - 50 = 50; the over-page pass gets the
                // full rectangle from 750. The split uses the left board's width, while this test
                // uses MouseDownMotherBoard's width.
                if ((startPoint + DrawObject.OBJ_W) > MouseDownMotherBoard.Width) //筆的起始位置+物件寬度如果大於起始投影片主黑板的寬度
                {
                    Rect boundryLeft = new Rect(startPoint, DrawObject.OBJ_Y, currentLeftBoard.Width - startPoint, DrawObject.OBJ_H);
                    int leftCount = CanvasErasing(currentLeftBoard, boundryLeft, erase);

                    Rect boundryRight = new Rect(0, DrawObject.OBJ_Y, DrawObject.OBJ_W - (currentLeftBoard.Width - startPoint), DrawObject.OBJ_H);
                    int rightCount = CanvasErasing(currentRightBoard, boundryRight, erase);

                    boundry = new Rect(startPoint, DrawObject.OBJ_Y, DrawObject.OBJ_W, DrawObject.OBJ_H);
                    int overPageCount = CanvasErasing(overPageBoard, boundry, erase);
                    EraseCount = leftCount + rightCount + overPageCount;
                }
                else
                {
                    // No span: the rectangle lies on one board, and the over-page canvas is tested
                    // beside it.
                    boundry = new Rect(startPoint, DrawObject.OBJ_Y, DrawObject.OBJ_W, DrawObject.OBJ_H);
                    if (MouseDownMotherBoard.Equals(currentLeftBoard) == true)
                    {
                        int leftCount = CanvasErasing(currentLeftBoard, boundry, erase);
                        int overPageCount = CanvasErasing(overPageBoard, boundry, erase);

                        EraseCount = leftCount + overPageCount;
                    }
                    else
                    {
                        // For the right board the over-page pass shifts X by the right board's
                        // width; for example startPoint 100 with width 800 tests x 900 on the
                        // over-page canvas.
                        int rightCount = CanvasErasing(currentRightBoard, boundry, erase);
                        Rect overPageRightBoundry = new Rect(currentRightBoard.Width + startPoint, DrawObject.OBJ_Y, DrawObject.OBJ_W, DrawObject.OBJ_H);
                        int overPageCount = CanvasErasing(overPageBoard, overPageRightBoundry, erase);

                        EraseCount = rightCount + overPageCount;
                    }
                }
            }
        }
      #endregion

        /// <summary>
        /// 紀錄繪圖過程的事件註冊
        /// </summary>
        void DrawCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            // Positions are read in overlay coordinates, the same space as mouseDown and Boundry.
            Point MousePoint = e.GetPosition(InkPresenter);

            // The test is strict, so points on the edges are dropped; a stroke that leaves the
            // area gets no points and a shape keeps its last size until the pointer comes back.
            if (MousePoint.X > Boundry.X && MousePoint.Y > Boundry.Y
                && MousePoint.X < Boundry.Width && MousePoint.Y < Boundry.Height)
            {
                if (PlayFunction.ScreenOpState == ScreenOpState.PartialZoomIn)
                {
                    // In partial zoom the selection rectangle is resized whatever DrawingType is.
                    DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                }
                else
                {
                    switch (PlayFunction.DrawingType)
                    {
                        case DrawingType.Erase:
                            // The eraser is resized first so the marking pass that follows reads
                            // the current rectangle; erase false only marks, and deletion is left
                            // to a later call with erase true.
                            DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                            EraseingChangeOpacity(false);
                            break;
                        case DrawingType.Capture:
                            DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                            break;
                        case DrawingType.LineNotes:
                            (DrawObject as LineNoteObjectV2).AddPoint(e.GetPosition(InkPresenter));
                            break;
                        case DrawingType.Brush:
                            (DrawObject as BrushObjectV2).AddPoint(e.GetPosition(InkPresenter));
                            break;
                        case DrawingType.RedBrush:
                            (DrawObject as BrushObjectV2).AddPoint(e.GetPosition(InkPresenter));
                            break;
                        case DrawingType.BlueBrush:
                            (DrawObject as BrushObjectV2).AddPoint(e.GetPosition(InkPresenter));
                            break;
                        case DrawingType.BlackBrush:
                            (DrawObject as BrushObjectV2).AddPoint(e.GetPosition(InkPresenter));
                            break;
                        case DrawingType.Ellipse:
                            // Shapes, text, capture and copy areas are resized from the press
                            // point to the current point.
                            DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                            break;
                        case DrawingType.Rectangle:
                            DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                            break;
                        case DrawingType.Arrow:
                            DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                            break;
                        case DrawingType.Line:
                            DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                            break;
                        case DrawingType.Text:
                            DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                            break;
                        case DrawingType.TextCopy:
                            DrawObject.SetSize(mouseDown, e.GetPosition(InkPresenter));
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the deleted object to a note type: TextObjectV3 by its DrawingMode, BrushObjectV2
        /// as Mark and PictureObjectV2 as Picture.
        /// </summary>
        private void LearningRecord(WhiteboardObjectBaseV2 obj)
        {
            // Starts at the enum's zero value and stays there for types not matched below.
            NoteType noteType = default(NoteType);
            if (obj is TextObjectV3)
            {
                TextObjectV3 txtObj = obj as TextObjectV3;
                switch (txtObj.DrawingMode)
                {
                    case TextObjectV3.DrawingModes.draw:
                        noteType = NoteType.Draw;
                        break;

                    case TextObjectV3.DrawingModes.text:
                        noteType = NoteType.Text;
                        break;
                }
            }
            else if (obj is BrushObjectV2)
            {
                noteType = NoteType.Mark;
            }
            else if (obj is PictureObjectV2)
            {
                noteType = NoteType.Picture;
            }
            // The recorder runs only when the type differs from NoteType.None, and it gets the
            // 1-based page number (slice index + 1). BeginInvoke queues it, so it runs after the
            // erase loop has moved on.
            if (noteType != NoteType.None)
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() => LearningRecoder.Instance.NoteDelete(noteType, PlayFunction.CalvaVo.CurrentProjectSliceIndex + 1));
        }
    }
}
