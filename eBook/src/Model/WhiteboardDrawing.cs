/*
 * Turns left-button press, move and release on one drawing canvas into whiteboard editing. It
 * picks, moves and resizes objects, draws new shapes with the current tool, erases by rectangle,
 * handles zoom and capture rectangles, places queued media inserts and turns pages from taps at
 * the page edges. The press handler records the press point and sets the mode flags. The move
 * handler reads those flags to move, reshape or resize, and its hover detection arms CanResizing
 * for the next press. The release handler commits, clamps and deletes, then clears the flags, and
 * every edit marks the project dirty. Tool, screen state and queued inserts live on static
 * PlayFunction members that the handlers both read and reset, and the static CreateObject and
 * DrawObject build and reshape the shape for the active tool.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using eBook.Control;
using eBook.Utility;


namespace eBook.Model
{
    /// <summary>
    /// Each instance keeps the gesture state of one drawing surface in its fields. The handlers
    /// expect calls in press, move, release order, since move and release read the press point and
    /// flags that the press set.
    /// </summary>
    public class WhiteboardDrawing
    {
        /// <summary>
        /// 繪圖板用
        /// </summary>
        private UIElement objDrawTarget = null;
        /// <summary>
        /// The shape created by the current press: CreateObject sets it on mouse down and
        /// DrawObject reshapes it on each move. The erase, zoom and capture branches of mouse up
        /// remove it from the canvas and clear it. The insert handlers also reuse it for the object
        /// they just added.
        /// </summary>
        private WhiteboardObjectBase objDrawObject = null;
        private UIElement objThisObject = null;   //上次點選的可選取物件
        /// <summary>
        /// Backing field for selectedItem; assigning the property rather than this field is what
        /// also updates the selection background.
        /// </summary>
        private UIElement _selectedItem = null;    //這次點選的可選取物件

        //選取用
        private double Clicked_X;       //點選的X座標
        /// <summary>
        /// Clicked_X and Clicked_Y hold the press point in board coordinates. Every move and
        /// release measures its displacement from this fixed point, so moveX and moveY are totals
        /// since the press, not per-event steps.
        /// </summary>
        private double Clicked_Y;       //點選的Y座標
        /// <summary>
        /// originObjX/Y/W/H snapshot the selected object's box when a resize begins on mouse down.
        /// Every Resizing call on later moves receives this original width and height, not the
        /// current ones. Mouse up sets W and H back to 0, which the GIF aspect step reads as "no
        /// resize happened".
        /// </summary>
        private double originObjX;      //選取物件未改變前，在繪圖板上的位置
        private double originObjY;
        private double originObjW;
        private double originObjH;
        /// <summary>
        /// originLineP1 and originLineP2 are captured at resize start: from ObjLine.Points for a
        /// LineObject and from LinePath for an ArrowLineObject.
        /// </summary>
        private Point originLineP1;     //線型物件的原始(點選生成時)起始座標
        private Point originLineP2;     //線型物件的原始(點選生成時)結束座標
        /// <summary>
        /// (0,0) means "no end chosen yet". The first resize move of a line picks the fixed end and
        /// keeps it until mouse up resets the point to (0,0).
        /// </summary>
        private Point originLinePoint;  //線形縮放時用來比較兩端點與點選的哪個端點靠近的Point
        /// <summary>
        /// Holds "p1" or "p2": the arrow end nearer the press point, chosen on mouse down and
        /// passed to ArrowLineObject.Resizing on every move.
        /// </summary>
        private string P1orP2ofArrow;

        /// <summary>
        /// True from the press that starts a shape until release. While it is set, moves reshape
        /// objDrawObject and the selectedItem setter does not paint the selection background.
        /// </summary>
        private bool IsDrawing = false;
        private bool IsMoving = false;
        /// <summary>
        /// Hover sets this while the button is up, so the next press starts a resize instead of a
        /// move.
        /// </summary>
        private bool CanResizing = false;         // 物件邊緣抓到，應為可放大縮小
        private bool IsResizing = false;
        /// <summary>
        /// The edge or corner chosen by hover and passed to every Resizing call. Hover only updates
        /// it while no resize is running, so it stays fixed during a drag.
        /// </summary>
        private PositionCorner posCorner = PositionCorner.None;
        /// <summary>
        /// Set when a press hits an object. The property-change handlers act only when this and a
        /// non-null selectedItem are both present.
        /// </summary>
        public bool IsObjectSelected = false;

        /// <summary>
        /// The brush path taken on the first resize move of a drag; it is reset to null on release,
        /// so the next drag takes it again.
        /// </summary>
        private List<Point> orgLinePath = null;

        private UIElement jumpRectangle = null;

        /// <summary>
        /// 滑鼑異常離開
        /// </summary>
        private bool isMouseLeave = false;
        /// <summary>
        /// The last margin side computed by the move handler. A change writes a debug line, and the
        /// value is copied to PlayFunction.MarginSide, which the press handler reads for page
        /// turns.
        /// </summary>
        private SLMitsuControls.MarginOrigin MarginSituation = SLMitsuControls.MarginOrigin.None;

        /// <summary>
        /// 目前選取的物件，切換時更新物件的選取背景
        /// </summary>
        public UIElement selectedItem
        {
            get
            {
                return _selectedItem;
            }
            // The setter turns off the old item's selection background, stores the new value, and
            // highlights it only when these all hold: not in OverPage mode, no shape being drawn,
            // the object changeable, no drag under way. Within this class it only receives null or
            // a result of GetSelectedItem, so both casts see WhiteboardObjectBase objects.
            // Assigning the current value to itself, as mouse up does, re-runs this off-then-on
            // cycle.
            set
            {
                if (_selectedItem != null)
                {
                    (_selectedItem as WhiteboardObjectBase).SetBackgroundColor(false);
                }
                _selectedItem = value;
                if (!Config.OverPage && value != null)
                {
                    if (!IsDrawing && ((WhiteboardObjectBase)value).IsChangeable)
                    {
                        // Returns before highlighting while GlobalSetting.IsDraging is set. The
                        // old background is already cleared and the new value stored, so the item
                        // is selected but not highlighted until the next assignment.
                        if (GlobalSetting.IsDraging) return;
                        ((WhiteboardObjectBase)value).SetBackgroundColor(true);
                    }
                }
            }
        }

        /// <summary>
        /// Builds an instance with no board and no handlers attached.
        /// </summary>
        public WhiteboardDrawing()
        {
        }

        /// <summary>
        /// 初始化物件，傳入繪圖板，並設定各物件
        /// </summary>
        /// <param name="target">繪圖板</param>
        public WhiteboardDrawing(UIElement target)
        {
            /// 如果是測驗 則不允許白版功能
            if (PlayFunction.OpMode == OperationMode.Practice)
                return;
            
            // In Practice mode the constructor returns before this point, so objDrawTarget stays
            // null and no mouse handler is attached.
            objDrawTarget = target;
            objDrawTarget.MouseLeftButtonDown -= DrawTargetMouseLeftButtonDown;
            objDrawTarget.MouseMove -= DrawTargetMouseMove;
            objDrawTarget.MouseLeftButtonUp -= DrawTargetMouseUp;
            
            // These three handlers form the whole gesture pipeline: the press sets up state, each
            // move acts on it, and the release commits and resets it.
            objDrawTarget.MouseLeftButtonDown += DrawTargetMouseLeftButtonDown;
            objDrawTarget.MouseMove += DrawTargetMouseMove;
            objDrawTarget.MouseLeftButtonUp += DrawTargetMouseUp;
        }

        #region 操控物件
        /// <summary>
        /// 插入物件時，標記專案已修改
        /// </summary>
        /// <param name="sender">繪圖板</param>
        /// <param name="e">event類別</param>
        public void btnInsertObject(object sender, RoutedEventArgs e)
        {
            (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
        }

        /// <summary>
        /// 滑鼠離開白板範圍。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DrawTargetMouseLeave(object sender, MouseEventArgs e)
        {
            // While set, DrawTargetMouseMove ignores every move; only objDrawTarget_MouseEnter
            // clears it.
            isMouseLeave = true;
        }

        /// <summary>
        /// 滑鼠回到白板範圍。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void objDrawTarget_MouseEnter(object sender, MouseEventArgs e)
        {
            // Clearing the flag lets mouse-move handling resume once the pointer is back over the
            // board.
            isMouseLeave = false;
        }

        #region 選取物件
        /// <summary>
        /// 依點選座標，找出是否有物件被點選。否則傳回null。
        /// </summary>
        /// <param name="clickX">滑鼠X座標</param>
        /// <param name="clickY">滑鼠Y座標</param>
        /// <returns>被點選到的UIElement類型物件。(各物件類型)：ArrowLine,Attachment,Video,GIF,Gallery,EllipseObject,Line,Rectangle</returns>
        private UIElement GetSelectedItem(double clickX, double clickY)
        {
            // Hit-tests the click against each WhiteboardObjectBase that is a direct child of the
            // board, and against those one level inside an ImageSection child; deeper nesting is
            // not searched. Each hit gets SetCompareField(1) and joins a list. The list is sorted
            // with the objects' own comparison and the last element after sorting is returned.
            // With no hits the result is null, which the press handler treats as a click on empty
            // space.
            double objX = 0;
            double objXs = 0;
            double objY = 0;
            double objYs = 0;
            double objW = 0;
            double objH = 0;

            System.Collections.Generic.List<WhiteboardObjectBase> SelectedList = new System.Collections.Generic.List<WhiteboardObjectBase>();

            foreach (UIElement objItem in (objDrawTarget as Canvas).Children)
            {
                if (objItem is WhiteboardObjectBase)
                {
                    objX = (objItem as WhiteboardObjectBase).OBJ_X;
                    objY = (objItem as WhiteboardObjectBase).OBJ_Y;
                    objW = (objItem as WhiteboardObjectBase).OBJ_W;
                    objH = (objItem as WhiteboardObjectBase).OBJ_H;

                    objXs = objX + objW;
                    objYs = objY + objH;

                    // Arrow lines can be mirrored through pScaleX/pScaleY, so on a flipped axis
                    // the stored box is shifted back by its width or height. For example OBJ_X
                    // 100, OBJ_W 50 and pScaleX -1 give a hit range on X from 50 to 100 instead of
                    // 100 to 150. Scale values other than exactly 1 or -1 match none of the four
                    // branches, so such an arrow is never hit.
                    if (objItem is ArrowLineObject)
                    {
                        double scaleX = (objItem as ArrowLineObject).pScaleX;
                        double scaleY = (objItem as ArrowLineObject).pScaleY;
                        if (scaleX == 1 && scaleY == 1)
                        {
                            if ((clickX >= objX && clickX <= objXs) &&   //點到物件第一個點
                                (clickY >= objY && clickY <= objYs))
                            {
                                (objItem as WhiteboardObjectBase).SetCompareField(1);
                                SelectedList.Add(objItem as WhiteboardObjectBase);
                            }
                        }
                        if (scaleX == 1 && scaleY == -1)
                        {
                            if ((clickX >= objX && clickX <= objXs) &&   //點到物件
                                (clickY >= objY - objH && clickY <= objYs - objH))
                            {
                                (objItem as WhiteboardObjectBase).SetCompareField(1);
                                SelectedList.Add(objItem as WhiteboardObjectBase);
                            }
                        }
                        if (scaleX == -1 && scaleY == 1)
                        {
                            if ((clickX >= objX - objW && clickX <= objXs - objW) &&   //點到物件
                                (clickY >= objY && clickY <= objYs))
                            {
                                (objItem as WhiteboardObjectBase).SetCompareField(1);
                                SelectedList.Add(objItem as WhiteboardObjectBase);
                            }
                        }
                        if (scaleX == -1 && scaleY == -1)
                        {
                            if ((clickX >= objX - objW && clickX <= objXs - objW) &&   //點到物件
                                (clickY >= objY - objH && clickY <= objYs - objH))
                            {
                                (objItem as WhiteboardObjectBase).SetCompareField(1);
                                SelectedList.Add(objItem as WhiteboardObjectBase);
                            }
                        }
                    }
                    else
                    {
                        // Every other type uses its plain box from (OBJ_X, OBJ_Y) to (OBJ_X+OBJ_W,
                        // OBJ_Y+OBJ_H), edges included.
                        if ((clickX >= objX && clickX <= objXs) &&   //點到物件
                            (clickY >= objY && clickY <= objYs))
                        {
                            (objItem as WhiteboardObjectBase).SetCompareField(1);
                            SelectedList.Add(objItem as WhiteboardObjectBase);
                        }
                    }


                }
                // Children of an ImageSection are compared with the click using their own OBJ
                // values directly, with the same board coordinates as top-level objects.
                if (objItem is ImageSection)
                {
                    foreach (UIElement objImageItem in (objItem as Canvas).Children)
                    {
                        if (objImageItem is WhiteboardObjectBase)
                        {
                            objX = (objImageItem as WhiteboardObjectBase).OBJ_X;
                            objY = (objImageItem as WhiteboardObjectBase).OBJ_Y;
                            objW = (objImageItem as WhiteboardObjectBase).OBJ_W;
                            objH = (objImageItem as WhiteboardObjectBase).OBJ_H;

                            objXs = objX + objW;
                            objYs = objY + objH;

                            if (objImageItem is ArrowLineObject)
                            {
                                double scaleX = (objImageItem as ArrowLineObject).pScaleX;
                                double scaleY = (objImageItem as ArrowLineObject).pScaleY;
                                if (scaleX == 1 && scaleY == 1)
                                {
                                    if ((clickX >= objX && clickX <= objXs) &&   //點到物件第一個點
                                        (clickY >= objY && clickY <= objYs))
                                    {
                                        (objImageItem as WhiteboardObjectBase).SetCompareField(1);
                                        SelectedList.Add(objImageItem as WhiteboardObjectBase);
                                    }
                                }
                                if (scaleX == 1 && scaleY == -1)
                                {
                                    if ((clickX >= objX && clickX <= objXs) &&   //點到物件
                                        (clickY >= objY - objH && clickY <= objYs - objH))
                                    {
                                        (objImageItem as WhiteboardObjectBase).SetCompareField(1);
                                        SelectedList.Add(objImageItem as WhiteboardObjectBase);
                                    }
                                }
                                if (scaleX == -1 && scaleY == 1)
                                {
                                    if ((clickX >= objX - objW && clickX <= objXs - objW) &&   //點到物件
                                        (clickY >= objY && clickY <= objYs))
                                    {
                                        (objImageItem as WhiteboardObjectBase).SetCompareField(1);
                                        SelectedList.Add(objImageItem as WhiteboardObjectBase);
                                    }
                                }
                                if (scaleX == -1 && scaleY == -1)
                                {
                                    if ((clickX >= objX - objW && clickX <= objXs - objW) &&   //點到物件
                                        (clickY >= objY - objH && clickY <= objYs - objH))
                                    {
                                        (objImageItem as WhiteboardObjectBase).SetCompareField(1);
                                        SelectedList.Add(objImageItem as WhiteboardObjectBase);
                                    }
                                }
                            }
                            else if (objImageItem is TextObject)
                            {
                                // Text objects inside a section get a 10-unit margin on every
                                // side: a text box at X 100 with width 50 accepts clicks from X 90
                                // to 160. Top-level text objects have no such margin.
                                if ((clickX >= objX-10 && clickX <= objXs+10) &&   //點到物件
                                    (clickY >= objY-10 && clickY <= objYs+10))
                                {
                                    (objImageItem as WhiteboardObjectBase).SetCompareField(1);
                                    SelectedList.Add(objImageItem as WhiteboardObjectBase);
                                }
                            }
                            else
                            {
                                if ((clickX >= objX && clickX <= objXs) &&   //點到物件
                                    (clickY >= objY && clickY <= objYs))
                                {
                                    (objImageItem as WhiteboardObjectBase).SetCompareField(1);
                                    SelectedList.Add(objImageItem as WhiteboardObjectBase);
                                }
                            }
                        }
                        
                    }
                }
            }

            // When several objects overlap the click, all are listed, and the one that sorts last
            // wins. Which object counts as "on top" for picking therefore depends on the
            // comparison defined by WhiteboardObjectBase.
            if (SelectedList.Count > 0)
            {
                SelectedList.Sort();
                return SelectedList[SelectedList.Count - 1];
            }
            else
            {
                return null;
            }
        }
        #endregion
        #endregion

        #region 繪圖板物件操作

        /// <summary>
        /// 滑鼠在繪圖板上點擊時的事件
        /// </summary>
        /// <param name="sender">繪圖板</param>
        /// <param name="e">mouse相關事件</param>
        private void DrawTargetMouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            #region (敘述)預判：預設物件不會因為滑鼠點擊而移動、縮放，根據操作模式判斷是否點到物件。若點到物件，初始化各旗標。
            // Every press is ignored in OverPage mode. In the two presentation modes a press first
            // acts as a page turn when PlayFunction.MarginSide is Left or Right; the move handler
            // writes that value in single-page mode. After a turn the handler returns without
            // capturing the mouse or selecting. In "left" page-turn mode the left margin goes back
            // a page and the right margin forward; "right" mode swaps them. Any other mode string,
            // a None margin or a controller of another type falls through to normal editing.
            if (Config.OverPage) return;
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation:
                    SinglePagePlayControlBase ctlSP = PlayFunction.PlayController as SinglePagePlayControlBase;
                    if (ctlSP != null)
                    {
                        string Mode = (PlayFunction.PlayController.Project as DefaultProject).PageTurnMode;
                        switch (Mode)
                        {
                            case "left":
                                if (PlayFunction.MarginSide == SLMitsuControls.MarginOrigin.Left)
                                {
                                    ctlSP.prevPage();
                                    return;
                                }
                                else if (PlayFunction.MarginSide == SLMitsuControls.MarginOrigin.Right)
                                {
                                    ctlSP.nextPage();
                                    return;
                                }
                                break;
                            case "right":
                                if (PlayFunction.MarginSide == SLMitsuControls.MarginOrigin.Left)
                                {
                                    ctlSP.nextPage();
                                    return;
                                }
                                else if (PlayFunction.MarginSide == SLMitsuControls.MarginOrigin.Right)
                                {
                                    ctlSP.prevPage();
                                    return;
                                }
                                break;
                        }
                    }
                    break;
                // Same margin-to-direction mapping as the single-page case, applied to the
                // double-page controller.
                case OperationMode.Presentation2:
                    DoublePagePlayControl ctlDP = PlayFunction.PlayController as DoublePagePlayControl;
                    if (ctlDP != null)
                    {
                        string Mode = (PlayFunction.PlayController.Project as DefaultProject).PageTurnMode;
                        switch (Mode)
                        {
                            case "left":
                                if (PlayFunction.MarginSide == SLMitsuControls.MarginOrigin.Left)
                                {
                                    ctlDP.prevPage();
                                    return;
                                }
                                else if (PlayFunction.MarginSide == SLMitsuControls.MarginOrigin.Right)
                                {
                                    ctlDP.nextPage();
                                    return;
                                }
                                break;
                            case "right":
                                if (PlayFunction.MarginSide == SLMitsuControls.MarginOrigin.Left)
                                {
                                    ctlDP.nextPage();
                                    return;
                                }
                                else if (PlayFunction.MarginSide == SLMitsuControls.MarginOrigin.Right)
                                {
                                    ctlDP.prevPage();
                                    return;
                                }
                                break;
                        }
                    }
                    break;
            }

            ((sender as Canvas) as UIElement).CaptureMouse();

            // The mouse is already captured when this check returns, so capture is held until
            // release. The press point is not updated in that case, and move and release keep the
            // previous one.
            if (GlobalSetting.IsDraging)
                return;

            // The press point is taken once per press; the move handler's displacement and the
            // release handler's final move are both measured from it.
            Clicked_X = e.GetPosition(objDrawTarget).X;
            Clicked_Y = e.GetPosition(objDrawTarget).Y;

            #region 偵測物件是否被點選
            // Picking only runs in the ObjectSelecting state. A hit sets IsObjectSelected. If
            // hover had not armed CanResizing and the tool is not Paint, the press starts a move
            // and stores the object's current position in ClickedX/ClickedY. A miss clears both
            // flags, and in any other screen state the previous selection is kept.
            if (PlayFunction.ScreenOpState == ScreenOpState.ObjectSelecting)
            {
                selectedItem = GetSelectedItem(e.GetPosition(objDrawTarget).X, e.GetPosition(objDrawTarget).Y);
                if (selectedItem != null)
                {
                    IsObjectSelected = true;

                    // 是否點到框框，判斷為可縮放
                    if (!CanResizing)
                    {
                        if (PlayFunction.DrawingType != DrawingType.Paint)
                        {
                            IsMoving = true;

                            (selectedItem as WhiteboardObjectBase).ClickedX = (selectedItem as WhiteboardObjectBase).OBJ_X;
                            (selectedItem as WhiteboardObjectBase).ClickedY = (selectedItem as WhiteboardObjectBase).OBJ_Y;
                        }
                    }
                }
                else
                {
                    IsObjectSelected = false;
                    IsMoving = false;
                }
            }
            #endregion
            #endregion

            #region 執行緒：剛插入多媒體，傳回具備UIElement特性的多媒體物件，並加入畫布。
            // The Picture, Video, GIF and Sticky blocks place an object that a toolbar action
            // queued in PlayFunction. The object goes onto the board at the press point, and its
            // reference size comes from the motherboard bounds or from the current slice's page
            // size. The insert state is then reset. These blocks run after picking, so the same
            // click may also have selected an existing object.
            if (PlayFunction.objectInsertType == ObjectInsertType.Picture)
            {
                #region 依照插入的物件型態，反序列化為UIElement、設定基本寬高
                WhiteboardObjectBase ImageObj = PlayFunction.InsertedPictureObject;
                if (ImageObj != null)
                {
                    // 加入物件至繪圖板
                    (objDrawTarget as Canvas).Children.Add(ImageObj);

                    // 設定插入點座標，如果是一般畫布則維持在C點擊處
                    ImageObj.OBJ_X = Clicked_X;
                    ImageObj.OBJ_Y = Clicked_Y;

                    // 設定長寬實際大小
                    if (objDrawTarget is DefaultMotherboard)
                    {
                        ImageObj.InitialTargetSize = (objDrawTarget as DefaultMotherboard).Bounds;
                    }
                    else
                    {
                        // For a board that is not a DefaultMotherboard, the reference size is the
                        // stored size of the current slice's drawing board; only Width and Height
                        // are set, so X and Y stay 0.
                        Size ss = PlayFunction.DrawingBoardCollection.getSize(PlayFunction.PlayController.Project.CurrentSliceIndex);
                        Rect wtf = new Rect();
                        wtf.Width = ss.Width;
                        wtf.Height = ss.Height;
                        ImageObj.InitialTargetSize = wtf;
                    }
                }
                #endregion
                #region 恢復預設插入方式,系統狀態
                // Clearing the queued object and switching back to ObjectSelecting makes the
                // insert one-shot: the next press selects instead of inserting again.
                PlayFunction.InsertedPictureObject = null;
                PlayFunction.objectInsertType = ObjectInsertType.None;
                PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                PlayFunction.DrawingType = DrawingType.None;
                #endregion
            }

            // Same sequence for a queued video. As with pictures, a null queued object still
            // resets the insert state, so the pending insert is dropped without adding anything.
            if (PlayFunction.objectInsertType == ObjectInsertType.Video)
            {
                #region 依照插入的物件型態，反序列化為UIElement、設定基本寬高
                WhiteboardObjectBase VideoObj = PlayFunction.InsertedVideoObject;
                if (VideoObj != null)
                {
                    // 加入物件至繪圖板
                    (objDrawTarget as Canvas).Children.Add(VideoObj);

                    // 設定插入點座標
                    VideoObj.OBJ_X = Clicked_X;
                    VideoObj.OBJ_Y = Clicked_Y;

                    // 設定長寬實際大小
                    if (objDrawTarget is DefaultMotherboard)
                    {
                        VideoObj.InitialTargetSize = (objDrawTarget as DefaultMotherboard).Bounds;
                    }
                    else
                    {
                        Size ss = PlayFunction.DrawingBoardCollection.getSize(PlayFunction.PlayController.Project.CurrentSliceIndex);
                        Rect wtf = new Rect();
                        wtf.Width = ss.Width;
                        wtf.Height = ss.Height;
                        VideoObj.InitialTargetSize = wtf;
                    }


                }
                #endregion
                #region 恢復預設插入方式,系統狀態
                PlayFunction.InsertedVideoObject = null;
                PlayFunction.objectInsertType = ObjectInsertType.None;
                PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                PlayFunction.DrawingType = DrawingType.None;

                #endregion
            }

            // Same sequence for a queued animated GIF.
            if (PlayFunction.objectInsertType == ObjectInsertType.Gif)
            {
                #region 依照插入的物件型態，反序列化為UIElement、設定基本寬高
                WhiteboardObjectBase GifObj = PlayFunction.InsertedGifObject;
                if (GifObj != null)
                {
                    // 加入物件至繪圖板
                    (objDrawTarget as Canvas).Children.Add(GifObj);

                    // 設定插入點座標
                    GifObj.OBJ_X = Clicked_X;
                    GifObj.OBJ_Y = Clicked_Y;

                    // 設定長寬實際大小
                    if (objDrawTarget is DefaultMotherboard)
                    {
                        GifObj.InitialTargetSize = (objDrawTarget as DefaultMotherboard).Bounds;
                    }
                    else
                    {
                        Size ss = PlayFunction.DrawingBoardCollection.getSize(PlayFunction.PlayController.Project.CurrentSliceIndex);
                        Rect wtf = new Rect();
                        wtf.Width = ss.Width;
                        wtf.Height = ss.Height;
                        GifObj.InitialTargetSize = wtf;
                    }

                }
                #endregion
                #region 恢復預設插入方式,系統狀態
                PlayFunction.InsertedGifObject = null;
                PlayFunction.objectInsertType = ObjectInsertType.None;
                PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                PlayFunction.DrawingType = DrawingType.None;
                #endregion
            }
            // A sticky note is built here rather than taken from a queue. It is a movable,
            // changeable, erasable, sizeable TextObjectV2 of 200 by 150 whose BoundaryPoint starts
            // at the press point. Unlike the other inserts, this block also marks the project
            // dirty.
            if (PlayFunction.objectInsertType == ObjectInsertType.Sticky)
            {
                #region 依照插入的物件型態，反序列化為UIElement、設定基本寬高
                TextObjectV2 GifObj = new TextObjectV2();
                if (GifObj != null)
                {
                    GifObj.Type = "Sticky";
                    GifObj.IsMoveable = true;
                    GifObj.IsChangeable = true;
                    GifObj.IsEraseable = true;
                    GifObj.IsSizeable = true;
                    GifObj.SetSize(new Point(0,0), new Point(200, 150));
                    Rect bounderPoint = new Rect();
                    bounderPoint.X = Clicked_X;
                    bounderPoint.Y = Clicked_Y;
                    bounderPoint.Width = 200;
                    bounderPoint.Height = 150;
                    GifObj.BoundaryPoint = bounderPoint;
                    // 加入物件至繪圖板
                    (objDrawTarget as Canvas).Children.Add(GifObj);

                    // 設定插入點座標
                    GifObj.OBJ_X = Clicked_X;
                    GifObj.OBJ_Y = Clicked_Y;

                    // 設定長寬實際大小
                    if (objDrawTarget is DefaultMotherboard)
                    {
                        GifObj.InitialTargetSize = (objDrawTarget as DefaultMotherboard).Bounds;
                    }
                    else
                    {
                        Size ss = PlayFunction.DrawingBoardCollection.getSize(PlayFunction.PlayController.Project.CurrentSliceIndex);
                        Rect wtf = new Rect();
                        wtf.Width = ss.Width;
                        wtf.Height = ss.Height;
                        GifObj.InitialTargetSize = wtf;
                    }

                }
                #endregion
                #region 恢復預設插入方式,系統狀態
                PlayFunction.InsertedGifObject = null;
                PlayFunction.objectInsertType = ObjectInsertType.None;
                PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                PlayFunction.DrawingType = DrawingType.None;
                #endregion

                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
            }
            #endregion

            #region (敘述)確認點擊到物件後，介面變化(左下角)
            // A press that picked nothing ends text editing. Every top-level TextObject, and every
            // TextObject one level inside an ImageSection, is switched to read-only and keyboard
            // focus moves to the toolbar; for top-level TextObjectV2 only the focus moves. The
            // page-number input box, if open, is swapped back to its display label.
            if (selectedItem == null && !IsObjectSelected)
            {
                // 取消縮放狀態
                CanResizing = false;
                IsMoving = false;
                IsResizing = false;
                foreach (UIElement item in (objDrawTarget as Canvas).Children)
                {
                    if (item is WhiteboardObjectBase)
                    {
                        TextObject txtobj = item as TextObject;
                        if (txtobj != null)
                        {
                            txtobj.ChangeToReadOnlyMode();
                            CalvaVo.ToolBar.Focus();
                        }
                        TextObjectV2 txtobjtwo = item as TextObjectV2;
                        if (item as TextObjectV2 != null)
                        {
                            CalvaVo.ToolBar.Focus();
                        }
                    }
                    if (item is ImageSection)
                    {
                        foreach (UIElement txtitem in (item as Canvas).Children)
                        {
                            TextObject txtobj = txtitem  as TextObject;
                            if (txtobj != null)
                            {
                                txtobj.ChangeToReadOnlyMode();
                                CalvaVo.ToolBar.Focus();
                            }
                        }
                    }

                }

                if (eBook.Buttons.ClickFunction.PageNumber.Input.Visibility == Visibility.Visible)
                {
                    eBook.Buttons.ClickFunction.PageNumber.Input.Visibility = Visibility.Collapsed;
                    eBook.Buttons.ClickFunction.PageNumber.Show.Visibility = Visibility.Visible;
                }
            }
            #endregion

            #region (敘述)如果選中物件 進行是否調整(放大&搬移)
            // A resize starts only when the press hit an object and hover had armed CanResizing.
            // The object's box is saved so every later Resizing call scales from it. Attachments
            // also save their origin, and line-type objects save both endpoints.
            if (selectedItem != null && IsObjectSelected)
            {
                //如果在範圍內 調整開啟
                if (CanResizing)
                {
                    IsResizing = true;

                    originObjX = (selectedItem as WhiteboardObjectBase).OBJ_X;
                    originObjY = (selectedItem as WhiteboardObjectBase).OBJ_Y;
                    originObjW = (selectedItem as WhiteboardObjectBase).OBJ_W;
                    originObjH = (selectedItem as WhiteboardObjectBase).OBJ_H;

                    if (selectedItem is AttachmentObject)
                    {
                        (selectedItem as AttachmentObject).SaveOriginSize(originObjX, originObjY);
                    }
                    if (selectedItem is LineObject)
                    {
                        originLineP1 = (selectedItem as LineObject).ObjLine.Points[0];
                        originLineP2 = (selectedItem as LineObject).ObjLine.Points[1];
                    }
                    else if (selectedItem is ArrowLineObject)
                    {
                        Point p1 = new Point();
                        Point p2 = new Point();
                        p1 = (selectedItem as ArrowLineObject).LinePath[0];
                        p2 = (selectedItem as ArrowLineObject).LinePath[1];
                        originLineP1 = p1;
                        originLineP2 = p2;
                        // Picks the arrow end nearer the press by Manhattan distance, with ties
                        // going to p1. Example: ends (0,0) and (100,50), press at (90,45): the p1
                        // sum is 135 and the p2 sum is 15, so "p2" is stored and resizing moves
                        // that end.
                        double p1xdistance = Math.Abs(Clicked_X - originLineP1.X);
                        double p1ydistance = Math.Abs(Clicked_Y - originLineP1.Y);
                        double p2xdistance = Math.Abs(Clicked_X - originLineP2.X);
                        double p2ydistance = Math.Abs(Clicked_Y - originLineP2.Y);
                        if ((p1xdistance + p1ydistance) <= (p2xdistance + p2ydistance))
                        {
                            P1orP2ofArrow = "p1";
                        }
                        else
                        {
                            P1orP2ofArrow = "p2";
                        }
                    }
                }
            }
            #endregion

            #region (敘述)開始依照工具繪圖、搬移外框圖
            // A new shape starts whenever any tool other than None is active, the eraser included,
            // or the zoom selector is on. The later checks cover Erase, which the first test
            // excludes, and zoom, which is a screen state rather than a tool. IsObjectSelected is
            // cleared, so such a press ends with no selection at release. A tool with no case in
            // CreateObject leaves objDrawObject null, and then only IsDrawing stays set.
            bool forClick = false;
            if (PlayFunction.DrawingType != DrawingType.None && PlayFunction.DrawingType != DrawingType.Erase)
                forClick = true;
            if (PlayFunction.ScreenOpState == ScreenOpState.PartialZoomIn) forClick = true;
            if (PlayFunction.DrawingType == DrawingType.Erase) forClick = true;
            if (forClick)
            {
                IsDrawing = true;
                IsObjectSelected = false;
                // 依照繪圖工具生成繪圖板的物件
                CreateObject(this, objDrawTarget, ref objDrawObject, Clicked_X, Clicked_Y, ref IsObjectSelected);
                if (objDrawObject != null)
                {
                    objDrawObject.CaptureMouse();

                    // Eraser and zoom rectangles are temporary and removed on release, so only
                    // real shapes mark the project dirty.
                    if (PlayFunction.DrawingType != DrawingType.Erase && PlayFunction.ScreenOpState != ScreenOpState.PartialZoomIn)
                        (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                }
            }
            #endregion

            // The custom cursor image is refreshed after each press; move and release refresh it
            // the same way.
            PlayFunction.ChangeCursorImage("Q", PlayFunction.ImgCursor, 25, 25, objDrawTarget as Canvas);
        }

        /// <summary>
        /// 滑鼠在繪圖板上移動時的事件
        /// </summary>
        /// <param name="sender">繪圖板</param>
        /// <param name="e">mouse相關事件</param>
        private void DrawTargetMouseMove(object sender, MouseEventArgs e)
        {
            #region (敘述)預判操作模式、滑鼠資訊，依畫板：滑鼠移出、按筆刷工具去處理該次的滑鼠移動動作以外的情況。
            // Moves are ignored in OverPage mode, after the pointer left the board, with the Paint
            // tool, during a drag, and for any point outside the canvas Width/Height. No move,
            // draw or resize step therefore uses an off-board position. Displacement is measured
            // from the press point: moving 30 right from a press at X 100 gives moveX 30 whether
            // it took one event or ten.
            if (Config.OverPage)
                return;
            if (isMouseLeave == true || PlayFunction.DrawingType == DrawingType.Paint) return;
            if (GlobalSetting.IsDraging)
            {
                return;
            }
            PlayFunction.ChangeCursorImage("Q", PlayFunction.ImgCursor, 25, 25, objDrawTarget as Canvas);
            //當前滑鼠位置
            double nowX = e.GetPosition(objDrawTarget).X;
            double nowY = e.GetPosition(objDrawTarget).Y;

            if (nowX > (objDrawTarget as Canvas).Width || nowX < 0 ||
                nowY > (objDrawTarget as Canvas).Height || nowY < 0)
            {
                return;
            }
            double moveX = 0;
            double moveY = 0;

            moveX = nowX - Clicked_X;   //x 移動距離
            moveY = nowY - Clicked_Y;   //y 移動距離
            #endregion

            // 根據轉頁模式不同
            if (Config.SinglePageTurn == "1") //"0" == Double,"1" == Single
            {
                #region 單頁轉頁模式
                // 單一頁面轉頁模式
                if (PlayFunction.PlayController is PresentationPlayFunctionsControl1)
                {
                    if (objDrawTarget is DefaultMotherboard)
                    {
                        double touchedLeftMargin = nowX;
                        double touchedRightMargin = Math.Abs((objDrawTarget as DefaultMotherboard).Bounds.Width - nowX); //physical-touch X - right boundary
                        double touchedUpMargin = nowY;
                        double touchedDownMargin = Math.Abs((objDrawTarget as DefaultMotherboard).Bounds.Height - nowY); //physical-touch Y - bottom boundary
                        double ToleranceGross = 30;
                        //轉頁判斷區域
                        if (touchedLeftMargin <= ToleranceGross && touchedUpMargin <= ToleranceGross || touchedLeftMargin <= ToleranceGross && touchedDownMargin <= ToleranceGross)
                        {
                            //顯示轉前頁圖示與功能
                            if (PlayFunction.PlayController.Project.CurrentSliceIndex > 0)
                            {
                                (PlayFunction.PlayController as SinglePagePlayControlBase).ChangeElement((PlayFunction.PlayController as SinglePagePlayControlBase).Project.CurrentSliceIndex);
                                (PlayFunction.PlayController as SinglePagePlayControlBase).ShowPageTurnEffect(true);
                            }
                        }
                        else if (touchedRightMargin <= ToleranceGross && touchedUpMargin <= ToleranceGross || touchedRightMargin <= ToleranceGross && touchedDownMargin <= ToleranceGross)
                        {
                            //顯示轉後頁圖示與功能
                            if (PlayFunction.PlayController.Project.CurrentSliceIndex < PlayFunction.PlayController.Project.LastSliceIndex)
                            {
                                (PlayFunction.PlayController as SinglePagePlayControlBase).ChangeElement((PlayFunction.PlayController as SinglePagePlayControlBase).Project.CurrentSliceIndex);
                                (PlayFunction.PlayController as SinglePagePlayControlBase).ShowPageTurnEffect(true);
                            }
                        }
                        else
                        {
                            //隱藏轉頁圖示與功能
                            (PlayFunction.PlayController as SinglePagePlayControlBase).ShowPageTurnEffect(false);
                        }

                        // Side strips are tested in distance space: each point holds distances
                        // from the two nearest edges. The same rectangle (0, 30, 30, height − 60)
                        // then means "within 30 of that side and at least 30 from top and bottom".
                        // With height 800, a pointer at (10, 400) is on the left strip and (995,
                        // 400) on the right; corners are excluded. If both match, Right wins
                        // because it is tested last.
                        Point margin_left_point = new Point(touchedLeftMargin, touchedUpMargin);
                        Point margin_right_point = new Point(touchedRightMargin, touchedDownMargin);
                        Rect margin_left_boundary = new Rect(0, ToleranceGross, ToleranceGross, (objDrawTarget as DefaultMotherboard).Bounds.Height - ToleranceGross * 2);
                        Rect margin_right_boundary = new Rect(0, ToleranceGross, ToleranceGross, (objDrawTarget as DefaultMotherboard).Bounds.Height - ToleranceGross * 2);
                        SLMitsuControls.MarginOrigin thisTimeMarginSide = SLMitsuControls.MarginOrigin.None;
                        if (margin_left_boundary.Contains(margin_left_point))
                            thisTimeMarginSide = SLMitsuControls.MarginOrigin.Left;
                        if (margin_right_boundary.Contains(margin_right_point))
                            thisTimeMarginSide = SLMitsuControls.MarginOrigin.Right;

                        if (MarginSituation != thisTimeMarginSide)
                        {
                            // Pre 紀錄觸控邊緣
                            System.Diagnostics.Debug.WriteLine("[WB][MarginSide] " + thisTimeMarginSide.ToString());

                        }
                        // The side is copied to PlayFunction.MarginSide on every move, None
                        // included, so a page turn on the next press reflects only the latest
                        // position.
                        MarginSituation = thisTimeMarginSide;
                        PlayFunction.MarginSide = MarginSituation;
                    }
                }
                #endregion
            }

            //移出去後滑鼠再回來，編輯物體移動用
            if (selectedItem == null)
            {
                CanResizing = false;
                IsResizing = false;
                IsMoving = false;
                IsObjectSelected = false;
            }

            #region (敘述)編輯物件：移動物體
            // Each move passes the total displacement since the press to PlayFunction.MoveObject;
            // the object's position at press time was stored in ClickedX/ClickedY when the move
            // began. Non-movable objects can be picked but stay put.
            if (IsMoving)
            {
                if (selectedItem != null)  //有選物件
                {
                    //繪圖板畫筆時 可移動物件
                    if ((selectedItem as WhiteboardObjectBase).IsMoveable)
                    {
                        //呼叫MoveObject來進行移動
                        PlayFunction.MoveObject(selectedItem as WhiteboardObjectBase, moveX, moveY);
                        IsResizing = false;
                        (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                    }
                }
            }
            #endregion

            #region (敘述)編寫物件：繪圖板產生物件
            // While drawing, DrawObject stretches the new shape from the press point to the
            // pointer. GetDeleteableObjectList is called for its side effect: with the eraser, it
            // switches the selected style on for each erasable object the eraser rectangle
            // overlaps and off for the rest, giving live feedback. Its returned list is not used
            // here.
            if (IsDrawing)
            {
                //鋼筆 刪除 生成
                try
                {
                    if (objDrawObject != null)
                    {
                        DrawObject(objDrawObject, Clicked_X, Clicked_Y, nowX, nowY);

                        List<IDeleteable> deleteMaterialList = GetDeleteableObjectList();
                    }
                }
                catch (Exception)
                {
                    throw;
                }

            }
            #endregion

            #region (敘述)編輯物件：滑鼠坐落在物件邊緣，縮放只可在此動作進行
            // Hover detection runs only while no resize is in progress, so the edge chosen at the
            // start of a drag stays fixed. It compares the pointer with the selected sizeable
            // object's four corners and four edge midpoints within 10 units. A match sets
            // posCorner, the resize cursor and CanResizing, which the next press reads.
            if (!IsResizing)            // 與選取物件距離近，更改Mouse Cursor icon
            {
                if (selectedItem != null)
                {
                    // 物件為白板物件
                    WhiteboardObjectBase wbObj = selectedItem as WhiteboardObjectBase;

                    // 物件為可縮放物件
                    if (wbObj != null && wbObj.IsSizeable)
                    {
                        double objX = wbObj.OBJ_X;
                        double objY = wbObj.OBJ_Y;
                        double objW = wbObj.OBJ_W;
                        double objH = wbObj.OBJ_H;

                        // 計算滑鼠距離四個角落與四邊中央的X、Y距離
                        double distanceLeftTopX = Math.Abs(nowX - objX);
                        double distanceLeftTopY = Math.Abs(nowY - objY);

                        double distanceLeftBottomX = Math.Abs(nowX - objX);
                        double distanceLeftBottomY = Math.Abs(objY + objH - nowY);

                        double distanceRightTopX = Math.Abs(objX + objW - nowX);
                        double distanceRightTopY = Math.Abs(nowY - objY);

                        double distanceRightBottomX = Math.Abs(objX + objW - nowX);
                        double distanceRightBottomY = Math.Abs(objY + objH - nowY);

                        double distanceLeftX = distanceLeftTopX;
                        double distanceLeftY = Math.Abs(nowY - (objY + objH / 2));

                        double distanceRightX = distanceRightTopX;
                        double distanceRightY = Math.Abs(nowY - (objY + objH / 2));

                        double distanceTopX = Math.Abs(nowX - (objX + objW / 2));
                        double distanceTopY = Math.Abs(nowY - objY);

                        double distanceBottomX = Math.Abs(nowX - (objX + objW / 2));
                        double distanceBottomY = Math.Abs(nowY - (objY + objH));

                        // 感應區域
                        double senseArea = 10;

                        // 距離小則標記_可縮放
                        // 左上：大小與系統圖示
                        if (distanceLeftTopX >= 0 && distanceLeftTopX <= senseArea &&
                                distanceLeftTopY >= 0 && distanceLeftTopY <= senseArea &&
                                    nowX >= objX && nowY >= objY)
                        {
                            // Corners are tested before edge midpoints and the first match wins;
                            // the extra nowX/nowY tests keep each zone inside the box. For an
                            // object at (100, 100) sized 200 by 100, a pointer at (105, 195) is 5
                            // from the left and 5 from the bottom, giving LeftDown. At (105, 150)
                            // no corner matches and Left is chosen.
                            posCorner = PositionCorner.LeftTop;
                            PlayFunction.resizeCursor = ResizeCursor.SizeNWSE;
                            CanResizing = true;
                        }

                        // 左下：大小與系統圖示
                        else if (distanceLeftBottomX >= 0 && distanceLeftBottomX <= senseArea &&
                                distanceLeftBottomY >= 0 && distanceLeftBottomY <= senseArea &&
                                    nowX >= objX && nowY <= objY + objH)
                        {
                            posCorner = PositionCorner.LeftDown;
                            PlayFunction.resizeCursor = ResizeCursor.SizeNESW;
                            CanResizing = true;
                        }

                        // 右上：大小與系統圖示
                        else if (distanceRightTopX >= 0 && distanceRightTopX <= senseArea &&
                                distanceRightTopY >= 0 && distanceRightTopY <= senseArea &&
                                    nowX <= objX + objW && nowY >= objY)
                        {
                            posCorner = PositionCorner.RightTop;
                            PlayFunction.resizeCursor = ResizeCursor.SizeNESW;
                            CanResizing = true;
                        }
                        // 右下：大小與系統圖示
                        else if (distanceRightBottomX >= 0 && distanceRightBottomX <= senseArea &&
                            distanceRightBottomY >= 0 && distanceRightBottomY <= senseArea &&
                                    nowX <= objX + objW && nowY <= objY + objH)
                        {
                            posCorner = PositionCorner.RightDown;
                            PlayFunction.resizeCursor = ResizeCursor.SizeNWSE;
                            CanResizing = true;
                        }
                        //左邊中間
                        else if (distanceLeftX >= 0 && distanceLeftX <= senseArea && distanceLeftY >= 0 && distanceLeftY <= senseArea &&
                                    nowX >= objX)
                        {
                            posCorner = PositionCorner.Left;
                            PlayFunction.resizeCursor = ResizeCursor.SizeWE;
                            CanResizing = true;
                        }

                        //右邊中間
                        else if (distanceRightX >= 0 && distanceRightX <= senseArea && distanceRightY >= 0 && distanceRightY <= senseArea
                                    && nowX <= objX + objW)
                        {

                            posCorner = PositionCorner.Right;
                            PlayFunction.resizeCursor = ResizeCursor.SizeWE;
                            CanResizing = true;
                        }

                        //上邊中間
                        else if (distanceTopX >= 0 && distanceTopX <= senseArea
                                     && distanceTopY >= 0 && distanceTopY <= senseArea
                                     && nowY >= objY)
                        {
                            posCorner = PositionCorner.Top;
                            PlayFunction.resizeCursor = ResizeCursor.SizeNS;
                            CanResizing = true;
                        }
                        //下邊中間
                        else if (distanceBottomX >= 0 && distanceBottomX <= senseArea
                                    && distanceBottomY >= 0 && distanceBottomY <= senseArea
                                    && nowY <= objY + objH)
                        {
                            posCorner = PositionCorner.Bottom;
                            PlayFunction.resizeCursor = ResizeCursor.SizeNS;
                            CanResizing = true;

                        }
                        else
                        {
                            // Outside every zone the corner and cursor are cleared, so a press
                            // there moves the object instead of resizing it.
                            posCorner = PositionCorner.None;
                            PlayFunction.resizeCursor = ResizeCursor.None;
                            CanResizing = false;
                        }
                    }
                    else
                    {
                        // Objects that are not sizeable never arm a resize.
                        CanResizing = false;
                    }
                }
            }

            //呼叫Resizing來進行縮放
            //Resizing會依物件類型執行縮放動作
            //舉例：若為圖片(RectangleObject)，會依滑鼠起迄點，執行圖像縮放
            if (IsResizing)
            {
                // Resizing and moving exclude each other: a resize clears IsMoving, so a drag that
                // began as a resize never moves the object as a whole.
                IsMoving = false;

                try
                {
                    if (selectedItem != null)
                    {
                        WhiteboardObjectBase wbObj = selectedItem as WhiteboardObjectBase;
                        if (wbObj != null && wbObj.IsSizeable)
                        {
                            // The selection background is off while resizing; the release handler
                            // assigns selectedItem to itself, which turns it back on.
                            wbObj.SetBackgroundColor(false);
                            // Dispatch is on the exact runtime type name, so a type whose name
                            // matches no case is not resized, though the project is still marked
                            // dirty below. Every shape except lines, brushes and arrows gets the
                            // press point, the pointer, the corner and the original size.
                            switch (wbObj.GetType().ToString())
                            {
                                // The end nearer the pointer on the first resize move is the one
                                // dragged; the other end is stored in originLinePoint as the
                                // anchor and kept for the rest of the drag.
                                case "eBook.Model.LineObject":
                                    //線較為特別，須計算出縮放的是哪一端點
                                    if (originLinePoint == new Point(0, 0))    // 初始值為(0,0)，第一次進來時給予判斷完後固定此值來使用。
                                    {
                                        double c1ToPoint1X = nowX - originLineP1.X;
                                        double c1ToPoint1Y = nowY - originLineP1.Y;
                                        double c1ToPoint2X = nowX - originLineP2.X;
                                        double c1ToPoint2Y = nowY - originLineP2.Y;
                                        // The test compares the sum of the absolute X and Y offsets,
                                        // a Manhattan distance. With P1=(0,0), P2=(100,100) and the
                                        // cursor at (95,98), the P1 sum is 193 and the P2 sum is
                                        // 7, so P1 becomes the anchor.
                                        if ((Math.Abs(c1ToPoint1X) + Math.Abs(c1ToPoint1Y)) < (Math.Abs(c1ToPoint2X) + Math.Abs(c1ToPoint2Y)))
                                        {
                                            originLinePoint = originLineP2;
                                        }
                                        else
                                        {
                                            originLinePoint = originLineP1;
                                        }
                                    }
                                    (wbObj as LineObject).Resizing(originLinePoint, originLineP2,
                                                                            new Point(nowX, nowY), posCorner, originObjW, originObjH);
                                    break;

                                case "eBook.Model.BrushObject":
                                    // The path and SetProperties are taken only on the first
                                    // resize move of a drag, while orgLinePath is null. That same
                                    // path is passed on every later move together with the press
                                    // point, and the release handler resets it to null.
                                    if (orgLinePath == null)
                                    {
                                        orgLinePath = (wbObj as BrushObject).LinePath;
                                        (wbObj as BrushObject).SetProperties();
                                    }
                                    (wbObj as BrushObject).Resizing(new Point(Clicked_X, Clicked_Y),
                                                                       new Point(nowX, nowY), posCorner, originObjW, originObjH, orgLinePath);
                                    break;
                                case "eBook.Model.RectangleObject":
                                    (wbObj as RectangleObject).Resizing(new Point(Clicked_X, Clicked_Y),
                                                                        new Point(nowX, nowY), posCorner, originObjW, originObjH);
                                    break;

                                case "eBook.Model.PictureObject":
                                    wbObj.Resizing(new Point(Clicked_X, Clicked_Y),
                                                                        new Point(nowX, nowY), posCorner, originObjW, originObjH);
                                    break;

                                case "eBook.Model.AnimationPictureObject":
                                    wbObj.Resizing(new Point(Clicked_X, Clicked_Y),
                                                                        new Point(nowX, nowY), posCorner, originObjW, originObjH);
                                    break;

                                case "eBook.Model.VideoObject":
                                    wbObj.Resizing(new Point(Clicked_X, Clicked_Y),
                                                                        new Point(nowX, nowY), posCorner, originObjW, originObjH);
                                    break;

                                case "eBook.Model.EllipseObject":
                                    (wbObj as EllipseObject).Resizing(new Point(Clicked_X, Clicked_Y),
                                                                        new Point(nowX, nowY), posCorner, originObjW, originObjH);
                                    break;

                                case "eBook.Model.AttachmentObject":
                                    (wbObj as AttachmentObject).Resizing(new Point(Clicked_X, Clicked_Y),
                                                                        new Point(nowX, nowY), posCorner, originObjW, originObjH);
                                    break;

                                case "eBook.Model.TextObject":
                                    (wbObj as TextObject).Resizing(new Point(Clicked_X, Clicked_Y),
                                                                        new Point(nowX, nowY), posCorner, originObjW, originObjH);
                                    break;

                                case "eBook.Model.TextObjectV2":
                                    (wbObj as TextObjectV2).Resizing(new Point(Clicked_X, Clicked_Y),
                                                                        new Point(nowX, nowY), posCorner, originObjW, originObjH);
                                    break;
                               

                                // The arrow end that moves comes from P1orP2ofArrow, chosen at
                                // press. Resizing receives both original endpoints, the pointer,
                                // the corner and that choice.
                                case "eBook.Model.ArrowLineObject":
                                    //線較為特別，須計算出縮放的是哪一端點
                                    if (originLinePoint == new Point(0, 0))    // 初始值為(0,0)，第一次進來時給予判斷完後固定此值來使用。
                                    {
                                        double c1ToPoint1X = nowX - originLineP1.X;
                                        double c1ToPoint1Y = nowY - originLineP1.Y;
                                        double c1ToPoint2X = nowX - originLineP2.X;
                                        double c1ToPoint2Y = nowY - originLineP2.Y;
                                        if (Math.Abs(c1ToPoint1X + c1ToPoint1Y) < Math.Abs(c1ToPoint2X + c1ToPoint2Y))
                                        {
                                            originLinePoint = originLineP2;
                                        }
                                        else
                                        {
                                            originLinePoint = originLineP1;
                                        }
                                    }
                                    (wbObj as ArrowLineObject).Resizing(originLineP1, originLineP2,
                                                                            new Point(nowX, nowY), posCorner, P1orP2ofArrow);
                                    break;
                            }

                            (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;

                        }    //╔ 判斷是否具有IsSizeable。
                    }    //╔以判斷是否有選取物件。
                }
                catch (Exception)
                {
                    throw;
                }
            }
            #endregion
        }

        /// <summary>
        /// 滑鼠在繪圖板上放開時的事件
        /// </summary>
        /// <param name="sender">繪圖板</param>
        /// <param name="e">mouse相關事件</param>
        private void DrawTargetMouseUp(object sender, MouseEventArgs e)
        {
            // Release work runs in a fixed order: eraser deletion, clamping of a moved object,
            // restoring motherboard mouse handling, clearing the gesture flags, zoom, capture, GIF
            // aspect correction, text tool reset, brush finishing, restoring the selection, and
            // releasing capture. The release position gives the total displacement since the
            // press.
            if (Config.OverPage)
                return;
            //當前滑鼠位置
            double nowX = e.GetPosition(objDrawTarget).X;
            double nowY = e.GetPosition(objDrawTarget).Y;

            //x 移動距離
            double moveX = 0;
            //y 移動距離
            double moveY = 0;

            moveX = nowX - Clicked_X;
            moveY = nowY - Clicked_Y;

            #region 橡皮擦工具利用矩形陣容將所選到的物件刪除
            // The objects overlapped by the eraser rectangle are collected. Two or more need
            // confirmation, a single one is removed without asking, and none leaves the board
            // unchanged. Within this branch the eraser rectangle itself is always removed and the
            // selection cleared, even after Cancel.
            if (PlayFunction.DrawingType == DrawingType.Erase)
            {
                if (objDrawObject is RectangleObject)
                {
                    List<IDeleteable> deleteMaterialList = new List<IDeleteable>();
                    deleteMaterialList = GetDeleteableObjectList();
                    if (deleteMaterialList != null)
                    {
                        bool cpermission = true;
                        // Example: three overlapped objects bring up an OK/Cancel box; Cancel sets
                        // cpermission to false and all three stay on the board.
                        if (deleteMaterialList.Count >= 2)
                        {

                            MessageBoxResult result = MessageBox.Show(Resources.Localization.ConfirmToDeleteSelectedObjs, Resources.Localization.ConfirmBeforeDelete, MessageBoxButton.OKCancel);
                            if (result == MessageBoxResult.OK)
                            {
                                cpermission = true;
                            }
                            else
                            {
                                cpermission = false;
                            }
                        }
                        if (deleteMaterialList.Count > 0 && cpermission)
                        {
                            foreach (UIElement objDelete in deleteMaterialList)
                            {
                                (objDrawTarget as Canvas).Children.Remove(objDelete);
                            }
                            (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                        }

                    }

                }

                (objDrawTarget as Canvas).Children.Remove(objDrawObject);
                selectedItem = null;
                IsObjectSelected = false;
                IsMoving = false;
                objDrawObject = null;
            }
            #endregion

            #region 【敘述】移動物體離開範圍
            // Only user-drawn objects are clamped at release. If the moved box sticks out of the
            // board (motherboard bounds or Canvas size), it is put back 2 units inside that edge;
            // otherwise a final MoveObject applies the release displacement. Example: board width
            // 1000, object X 950 and width 100 gives 1000 − 100 − 2 = 898.
            if (IsMoving && (selectedItem as WhiteboardObjectBase).IsUserDrawing)
            {
                bool moveTest = false;
                double testSelectedObjX = (selectedItem as WhiteboardObjectBase).OBJ_X;
                double testSelectedObjY = (selectedItem as WhiteboardObjectBase).OBJ_Y;
                double testSelectedObjW = (selectedItem as WhiteboardObjectBase).OBJ_W;
                double testSelectedObjH = (selectedItem as WhiteboardObjectBase).OBJ_H;

                //繪圖板長寬度
                double drawTargetWidth = 0;
                double drawTargetHeight = 0;

                if (objDrawTarget is DefaultMotherboard)
                {

                    drawTargetWidth = (objDrawTarget as DefaultMotherboard).Bounds.Width;
                    drawTargetHeight = (objDrawTarget as DefaultMotherboard).Bounds.Height;
                }
                else
                {
                    drawTargetWidth = (objDrawTarget as Canvas).Width;
                    drawTargetHeight = (objDrawTarget as Canvas).Height;
                }

                if (testSelectedObjX < 0 || testSelectedObjY < 0 ||
                testSelectedObjX + testSelectedObjW > drawTargetWidth ||
                    testSelectedObjY + testSelectedObjH > drawTargetHeight)
                {

                    //超出繪圖板範圍，將物件移回邊界內
                    if (testSelectedObjX < 0)
                    {
                        (selectedItem as WhiteboardObjectBase).MoveTo(2, testSelectedObjY);
                        moveTest = true;
                    }
                    if (testSelectedObjY < 0)
                    {
                        (selectedItem as WhiteboardObjectBase).MoveTo(testSelectedObjX, 2);
                        moveTest = true;
                    }
                    if (testSelectedObjX + testSelectedObjW > drawTargetWidth)
                    {
                        (selectedItem as WhiteboardObjectBase).MoveTo(drawTargetWidth - testSelectedObjW - 2, testSelectedObjY);
                        moveTest = true;
                    }
                    if (testSelectedObjY + testSelectedObjH > drawTargetHeight)
                    {
                        moveY = drawTargetHeight - testSelectedObjH - Clicked_Y;
                        (selectedItem as WhiteboardObjectBase).MoveTo(testSelectedObjX, drawTargetHeight - testSelectedObjH - 2);
                        moveTest = true;

                    }
                }
                else
                {
                    //在繪圖板裡 移動物件
                    PlayFunction.MoveObject(selectedItem as WhiteboardObjectBase, moveX, moveY);
                }
                // After a clamp IsMoving is cleared here; the flag reset below clears it in every
                // case as well.
                if (moveTest)
                {
                    IsMoving = false;
                }
            }
            #endregion

            // Switches back on the motherboard's combined mouse handling that CreateObject
            // switched off when it added a shape.
            if (objDrawTarget is DefaultMotherboard) (objDrawTarget as DefaultMotherboard).CombineMouseEvent(true);

            #region 更新狀態旗標
            // flag set -> false
            IsDrawing = false;
            // IsDrawing is cleared before the selection is reassigned further down, which lets the
            // setter highlight the object again.
            IsMoving = false;
            IsResizing = false;
            #endregion

            #region 放大鏡只留視覺效果
            // The finished zoom rectangle is handed to PlayFunction.ChangeScale as the sender and
            // then removed. Only its effect remains, and the screen returns to ObjectSelecting.
            if (PlayFunction.ScreenOpState == ScreenOpState.PartialZoomIn)
            {
                PlayFunction.ChangeScale(objDrawObject, EventArgs.Empty);
                (objDrawTarget as Canvas).Children.Remove(objDrawObject);
                PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                objDrawObject = null;
            }
            #endregion

            #region 相機截圖功能
            // The board and the drawn rectangle go to the capture control, which is then shown.
            // The rectangle is removed, the tool reset to None, and a sound file from the
            // application's resources is played through MediaElement2.
            if (PlayFunction.DrawingType == DrawingType.Capture)
            {
                PlayFunction.CalvaVo.cb.SetCapturePicture(objDrawTarget, objDrawObject);
                PlayFunction.CalvaVo.cb.Visibility = Visibility.Visible;

                (objDrawTarget as Canvas).Children.Remove(objDrawObject);
                objDrawObject = null;
                PlayFunction.DrawingType = DrawingType.None;
                string source = "/eBook;component/Images/CAMERA.mp3";
                PlayFunction.CalvaVo.MediaElement2.Source = new Uri(source, UriKind.Relative);
                PlayFunction.CalvaVo.MediaElement2.Play();
            }
            #endregion

            if (selectedItem is AnimationPictureObject )
            {
                AnimationPictureObject selectGif = selectedItem as AnimationPictureObject;
                Size originSize = new Size(originObjW, originObjH);
                // originObjW/H are (0,0) unless this press began a resize; in that state no aspect
                // correction is done.
                if(!Size.Equals(originSize,new Size(0,0)))
                {
                    // After a GIF resize, the dragged box is replaced by the size
                    // DrawingTool.KeepScaleAndZoomOutToFit derives from the original and dragged
                    // sizes, centred in the dragged box. Example: dragged box (100, 100) to (400,
                    // 400) with a result of 300 by 150. The width is unchanged, and the top moves
                    // down by (300 − 150) / 2 = 75, giving (100, 175) to (400, 325).
                    Size mirrorSize = new Size(selectGif.OBJ_W, selectGif.OBJ_H);
                    Size calculatedSize =  Utility.DrawingTool.KeepScaleAndZoomOutToFit(originSize, mirrorSize);

                    System.Diagnostics.Debug.WriteLine("APO: " + mirrorSize);
                    System.Diagnostics.Debug.WriteLine("OriginalSize：" + originSize);
                    System.Diagnostics.Debug.WriteLine("SizeLayouEnding：" + calculatedSize);

                    
                    Point pointCalculateOriginalLeftTopCoordinate = new Point(selectGif.OBJ_X, selectGif.OBJ_Y);
                    Point pointCalculateOriginalRightDowndCoordinate = new Point(selectGif.OBJ_X + selectGif.OBJ_W, selectGif.OBJ_Y + selectGif.OBJ_H);
                    System.Diagnostics.Debug.WriteLine("OriginalCoordinate ：" + pointCalculateOriginalLeftTopCoordinate + " / " + pointCalculateOriginalRightDowndCoordinate);
                    
                    if (calculatedSize.Width != mirrorSize.Width)
                    {
                        // The new right edge is computed from the shifted left edge. The height
                        // step below does the same for the bottom, so both axes can be adjusted in
                        // one pass.
                        pointCalculateOriginalLeftTopCoordinate = new Point(pointCalculateOriginalLeftTopCoordinate.X + (mirrorSize.Width - calculatedSize.Width) / 2, pointCalculateOriginalLeftTopCoordinate.Y);
                        pointCalculateOriginalRightDowndCoordinate = new Point (pointCalculateOriginalLeftTopCoordinate.X+calculatedSize.Width,pointCalculateOriginalRightDowndCoordinate.Y);
                    }

                    if (calculatedSize.Height != mirrorSize.Height)
                    {
                        pointCalculateOriginalLeftTopCoordinate = new Point(pointCalculateOriginalLeftTopCoordinate.X, pointCalculateOriginalLeftTopCoordinate.Y + (mirrorSize.Height - calculatedSize.Height) / 2);
                        pointCalculateOriginalRightDowndCoordinate = new Point(pointCalculateOriginalRightDowndCoordinate.X, pointCalculateOriginalLeftTopCoordinate.Y + calculatedSize.Height);
                    }

                    System.Diagnostics.Debug.WriteLine("Coordinate in Result：" + pointCalculateOriginalLeftTopCoordinate + " / " + pointCalculateOriginalRightDowndCoordinate);
                    (selectedItem as WhiteboardObjectBase).SetSize(pointCalculateOriginalLeftTopCoordinate, pointCalculateOriginalRightDowndCoordinate);   
                    
                }
            }

            #region 文字工具結束後，恢復工具列外觀
            // The text tool is single-use: once a text box is drawn, the tool and screen state
            // return to selecting, the cursor image is hidden and the toolbar button images
            // refresh.
            if (PlayFunction.DrawingType == DrawingType.Text)
            {
                PlayFunction.DrawingType = DrawingType.None;
                PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                PlayFunction.ImgCursor.Visibility = Visibility.Collapsed;
                CalvaVo.buttonImageControl.ChangeImage();
            }
            #endregion

            // Brushes finish their stroke data with SetProperties, both a selected brush that was
            // resized and a newly drawn one.
            if (selectedItem is BrushObject)
            {
                (selectedItem as BrushObject).SetProperties();
            }

            if (objDrawObject is BrushObject)
            {
                BrushObject bra = objDrawObject as BrushObject;
                bra.SetProperties();
            }

            // A press that did not pick an object ends with no selection. Otherwise the
            // self-assignment re-runs the setter, which switches the background off and, since
            // IsDrawing is now false, on again, restoring the highlight turned off during a
            // resize.
            if (!IsObjectSelected)
            {
                selectedItem = null;
            }
            else
            {
                selectedItem = selectedItem;
            }

            // Resets the line anchor, the stored brush path and the saved size so the next resize
            // picks them again.
            originLinePoint = new Point(0, 0);
            // Together with the anchor reset above, this makes the next resize choose its line
            // end, brush path and original size afresh.
            orgLinePath = null;
            originObjW = 0;
            originObjH = 0;

            //釋放滑鼠左鍵
            if (objDrawTarget != null)
            {
                // Frees the capture taken at press.
                objDrawTarget.ReleaseMouseCapture();
            }

            PlayFunction.ChangeCursorImage("Q", PlayFunction.ImgCursor, 25, 25, objDrawTarget as Canvas);
        }
        #endregion

        #region 繪圖板物件相關功能操作

        /// <summary>
        /// 插入圖片
        /// </summary>
        /// <param name="sender">事件來源</param>
        /// <param name="e">事件</param>
        private void btnInsertPicture(object sender, EventArgs e)
        {
            // Inserts a picture from a BitmapImage passed as sender: a 100 by 100 Image at (50,
            // 50), wrapped in a PictureObject and fully editable, with the motherboard bounds as
            // its reference size. A sender of any other type fails the cast and throws.
            BitmapImage bItemSource = (BitmapImage)sender;
            Image imItemTarget = new Image();
            imItemTarget.Source = bItemSource;
            imItemTarget.SetValue(Canvas.LeftProperty, (double)50);
            imItemTarget.SetValue(Canvas.TopProperty, (double)50);
            imItemTarget.Width = 100;
            imItemTarget.Height = 100;
            objDrawObject = new PictureObject(imItemTarget);
            if (objDrawObject != null)
            {
                (objDrawTarget as Canvas).Children.Add(objDrawObject);

                (objDrawObject as PictureObject).OBJ_X = 50;
                (objDrawObject as PictureObject).OBJ_Y = 50;
                (objDrawObject as PictureObject).OBJ_W = imItemTarget.Width;
                (objDrawObject as PictureObject).OBJ_H = imItemTarget.Height;

                objDrawObject.InitialTargetSize = (objDrawTarget as DefaultMotherboard).Bounds;

                (objDrawObject as PictureObject).IsChangeable = true;
                (objDrawObject as PictureObject).IsSizeable = true;
                (objDrawObject as PictureObject).IsEraseable = true;
                (objDrawObject as PictureObject).IsMoveable = true;

                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
            }
        }

        /// <summary>
        /// 插入影片
        /// </summary>
        /// <param name="sender">事件來源,若為檔案類type為FileStream、影片類type為VideoObject、上傳檔案類type為OpenFileDialog</param>
        /// <param name="e">事件</param>
        private void btnInsertVideo(object sender, EventArgs e)
        {
            // Takes three kinds of sender. A FileStream gives a 250 by 250 video at (50, 50); an
            // OpenFileDialog gives 100 by 100 at z-index 10; a ready VideoObject is added as it
            // is. A stream or dialog whose VideoFileName comes back empty adds nothing. Only the
            // FileStream path marks the project dirty.
            if (sender is System.IO.FileStream)
            {
                System.IO.FileStream fsItemTarget = sender as System.IO.FileStream;
                if (fsItemTarget != null)
                {
                    objDrawObject = new VideoObject(fsItemTarget);
                    if ((objDrawObject as VideoObject).VideoFileName != "")
                    {
                        (objDrawObject as VideoObject).OBJ_X = 50;
                        (objDrawObject as VideoObject).OBJ_Y = 50;
                        (objDrawObject as VideoObject).OBJ_W = 250;
                        (objDrawObject as VideoObject).OBJ_H = 250;
                        objDrawObject.InitialTargetSize = (objDrawTarget as DefaultMotherboard).Bounds;

                        (objDrawObject as VideoObject).IsChangeable = true;
                        (objDrawObject as VideoObject).IsSizeable = true;
                        (objDrawObject as VideoObject).IsEraseable = true;
                        (objDrawObject as VideoObject).IsMoveable = true;

                        (objDrawTarget as Canvas).Children.Add(objDrawObject);
                        (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                    }
                }
            }

            else if (sender is VideoObject)
            {
                objDrawObject = (VideoObject)sender;
                objDrawObject.InitialTargetSize = (objDrawTarget as DefaultMotherboard).Bounds;
                (objDrawTarget as Canvas).Children.Add(objDrawObject);

            }

            else
            {
                OpenFileDialog ofd = sender as OpenFileDialog;
                if (ofd != null)
                {
                    objDrawObject = new VideoObject(ofd);
                    if ((objDrawObject as VideoObject).VideoFileName != "")
                    {
                        (objDrawObject as VideoObject).OBJ_X = 50;
                        (objDrawObject as VideoObject).OBJ_Y = 50;
                        (objDrawObject as VideoObject).OBJ_W = 100;
                        (objDrawObject as VideoObject).OBJ_H = 100;
                        objDrawObject.InitialTargetSize = (objDrawTarget as DefaultMotherboard).Bounds;

                        (objDrawObject as VideoObject).IsChangeable = true;
                        (objDrawObject as VideoObject).IsSizeable = true;
                        (objDrawObject as VideoObject).IsEraseable = true;
                        (objDrawObject as VideoObject).IsMoveable = true;

                        (objDrawTarget as Canvas).Children.Add(objDrawObject);
                        Canvas.SetZIndex(objDrawObject, 10);
                        objDrawObject.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// 插入GIF
        /// </summary>
        /// <param name="sender">事件來源，此為OpenFileDialog類別</param>
        /// <param name="e">事件</param>
        private void btnInsertGif(object sender, EventArgs e)
        {
            // Builds a GIF from an OpenFileDialog and places it at (50, 50). Width over 320 and
            // height over 240 are halved independently, so a 640 by 200 GIF is shown at 320 by 200
            // and its proportions change. It gets z-index 10 and every edit permission.
            OpenFileDialog ofd = sender as OpenFileDialog;

            if (ofd != null)
            {
                objDrawObject = new AnimationPictureObject(ofd);

                (objDrawObject as AnimationPictureObject).OBJ_X = 50;
                (objDrawObject as AnimationPictureObject).OBJ_Y = 50;
                if ((objDrawObject as AnimationPictureObject).GifOriginalScaledSize.Width > 320)
                    (objDrawObject as AnimationPictureObject).OBJ_W = (objDrawObject as AnimationPictureObject).GifOriginalScaledSize.Width / 2;
                else
                    (objDrawObject as AnimationPictureObject).OBJ_W = (objDrawObject as AnimationPictureObject).GifOriginalScaledSize.Width;

                if ((objDrawObject as AnimationPictureObject).GifOriginalScaledSize.Height > 240)
                    (objDrawObject as AnimationPictureObject).OBJ_H = (objDrawObject as AnimationPictureObject).GifOriginalScaledSize.Height / 2;
                else
                    (objDrawObject as AnimationPictureObject).OBJ_H = (objDrawObject as AnimationPictureObject).GifOriginalScaledSize.Height;
                objDrawObject.InitialTargetSize = (objDrawTarget as DefaultMotherboard).Bounds;

                (objDrawObject as AnimationPictureObject).IsChangeable = true;
                (objDrawObject as AnimationPictureObject).IsSizeable = true;
                (objDrawObject as AnimationPictureObject).IsEraseable = true;
                (objDrawObject as AnimationPictureObject).IsMoveable = true;

                (objDrawTarget as Canvas).Children.Add(objDrawObject);
                Canvas.SetZIndex(objDrawObject, 10);
                objDrawObject.Visibility = Visibility.Visible;
                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
            }
        }

        /// <summary>
        /// 刪除物件
        /// </summary>
        /// <param name="sender">事件來源</param>
        /// <param name="e">事件</param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Deletes the current selection and returns to plain selecting.
            // PlayFunction.DeleteSelectedObject receives selectedItem even when it is null, and
            // the project is marked dirty either way.
            PlayFunction.DeleteSelectedObject(selectedItem, objDrawTarget);
            PlayFunction.DrawingType = DrawingType.None;
            PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
            (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
        }

        /// <summary>
        /// 當圖框粗細改變時
        /// </summary>
        /// <param name="sender">事件來源，此為double類別</param>
        /// <param name="e">事件</param>
        public void OnBorderWidthChanged(object sender, EventArgs e)
        {
            // The width arrives as the sender's string form and is parsed as a double. It applies
            // only to a selected, changeable object; otherwise nothing changes.
            WhiteboardObjectBase wbObj = selectedItem as WhiteboardObjectBase;
            if (wbObj != null && IsObjectSelected)
            {
                //先確認物件是否可變更
                if (wbObj.IsChangeable)
                {
                    if (!string.IsNullOrEmpty(sender.ToString()))
                    {
                        double dBorderWidth = double.Parse(sender.ToString());
                        wbObj.SetBorderWidth(dBorderWidth);
                        (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                    }
                }
            }
        }

        /// <summary>
        /// 當圖框格式(虛線、實線...)改變時
        /// </summary>
        /// <param name="sender">事件來源，此為string類別</param>
        /// <param name="e">事件</param>
        public void OnBorderStyleChanged(object sender, EventArgs e)
        {
            // The style is applied by its name string, and only to a selected, changeable object.
            WhiteboardObjectBase wbObj = selectedItem as WhiteboardObjectBase;
            if (wbObj != null && IsObjectSelected)
            {
                //先確認物件是否可變更
                if (wbObj.IsChangeable)
                {
                    if (!string.IsNullOrEmpty(sender.ToString()))
                    {
                        DoubleCollection DBorderStyle = PlayFunction.BorderStyleDefinition(sender.ToString());
                        wbObj.SetBorderStyle(sender.ToString());
                        (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                    }
                }
            }
        }


        /// <summary>
        /// 當物件邊框顏色改變時
        /// </summary>
        /// <param name="sender">事件來源，此為SolidColorBrush類別</param>
        /// <param name="e">事件</param>
        public void BorderColorChanged(object sender, EventArgs e)
        {
            // The color is stored in PlayFunction.SelectedBorderColor before any selection check,
            // so CreateObject uses it as the stroke of the next shape even when nothing is
            // selected. A selected, changeable object is also recolored at once.
            SolidColorBrush colorBrush = (SolidColorBrush)sender;
            PlayFunction.SelectedBorderColor = colorBrush;

            WhiteboardObjectBase wbObj = selectedItem as WhiteboardObjectBase;
            if (wbObj != null && IsObjectSelected)
            {
                if (wbObj.IsChangeable)
                {
                    if (!string.IsNullOrEmpty(sender.ToString()))
                    {
                        wbObj.SetBorderColor(colorBrush);
                        (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                    }
                }
            }
        }

        /// <summary>
        /// 當文字顏色改變時
        /// </summary>
        /// <param name="sender">事件來源，此為SolidColorBrush類別</param>
        /// <param name="e">事件</param>
        private void OnTextColorChanged(object sender, EventArgs e)
        {
            // With a selected, changeable TextObject, only that object changes. Without one, the
            // color goes to each top-level TextObject that is editable and user-drawn, and to each
            // user-drawn TextObject with focus inside an ImageSection. These fallback changes do
            // not mark the project dirty, and the fallback casts the board to DefaultMotherboard.
            SolidColorBrush textColor = (SolidColorBrush)sender;
            TextObject textObj = selectedItem as TextObject;
            //有選取物件
            if (textObj != null && IsObjectSelected)
            {
                if (textObj.IsChangeable)
                {
                    if (!string.IsNullOrEmpty(sender.ToString()))
                    {
                        textObj.SetTextColor(textColor);
                        (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                    }
                }
            }
            //沒有選取物件
            else
            {
                foreach (UIElement item in (objDrawTarget as DefaultMotherboard).Children)
                {
                    if (item is TextObject)
                    {
                        TextObject tObj = item as TextObject;
                        if (tObj.CanEdit && tObj.IsUserDrawing)
                        {
                            tObj.SetTextColor(textColor);
                        }
                    }
                    if (item is ImageSection)
                    {
                        foreach (UIElement items in (item as Canvas).Children)
                        {
                            if (items is TextObject)
                            {
                                TextObject tObj = items as TextObject;
                                if (tObj.IsFocus && tObj.IsUserDrawing)
                                {
                                    tObj.SetTextColor(textColor);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart for TextObjectV2: only a selected, changeable TextObjectV2 changes, and with
        /// nothing selected the call does nothing.
        /// </summary>
        public void ChangeTextColor(SolidColorBrush colorBrush)
        {
            TextObjectV2 textObj = selectedItem as TextObjectV2;
            //有選取物件
            if (textObj != null && IsObjectSelected)
            {
                if (textObj.IsChangeable)
                {
                    textObj.SetTextColor(colorBrush);
                    (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 當文字大小改變時
        /// </summary>
        /// <param name="sender">事件來源，此為double類別</param>
        /// <param name="e">事件</param>
        private void FontSizeChanged(object sender, EventArgs e)
        {
            // Follows the same selection rule as the text color handler, but here each fallback
            // size change marks the project dirty.
            double fontSize = double.Parse(sender.ToString());
            TextObject textObj = selectedItem as TextObject;
            //有選取物件
            if (textObj != null && IsObjectSelected)
            {
                if (textObj.IsChangeable)
                {
                    if (!string.IsNullOrEmpty(sender.ToString()))
                    {
                        textObj.SetFontSize(fontSize);
                        (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                    }
                }
            }
            //沒有選取物件
            else
            {
                foreach (UIElement item in (objDrawTarget as DefaultMotherboard).Children)
                {
                    if (item is TextObject)
                    {
                        TextObject tObj = item as TextObject;
                        if (tObj.CanEdit && tObj.IsUserDrawing)
                        {
                            tObj.SetFontSize(fontSize);
                            (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                        }
                    }
                    if (item is ImageSection)
                    {
                        foreach (UIElement items in (item as Canvas).Children)
                        {
                            if (items is TextObject)
                            {
                                TextObject tObj = items as TextObject;
                                if (tObj.IsFocus && tObj.IsUserDrawing)
                                {
                                    tObj.SetFontSize(fontSize);
                                    (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same rule for font size: only a selected, changeable TextObjectV2 is affected.
        /// </summary>
        public void ChangeFontSize(double fontsize)
        {
            TextObjectV2 textObj = selectedItem as TextObjectV2;
            if (textObj != null && IsObjectSelected)
            {
                if (textObj.IsChangeable)
                {
                    textObj.SetFontSize(fontsize);
                    (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Same rule for font family: only a selected, changeable TextObjectV2 is affected.
        /// </summary>
        public void ChangeFontFamily(FontFamily fontFamily)
        {
            TextObjectV2 textObj = selectedItem as TextObjectV2;
            if (textObj != null && IsObjectSelected)
            {
                if (textObj.IsChangeable)
                {
                    textObj.SetFontFamily(fontFamily);
                    (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 刪除繪圖板物件
        /// </summary>
        /// <param name="sender">事件來源</param>
        /// <param name="e">事件</param>
        private void btnDeleteAll_Click(object sender, EventArgs e)
        {
            // Outside Presentation2 it asks before clearing the board and the selection. In
            // Presentation2 the && short-circuits, so no dialog appears and nothing is deleted.
            if (PlayFunction.OpMode != OperationMode.Presentation2 &&
                MessageBox.Show(Resources.Localization.ConfirmDeleteAll, Resources.Localization.ConfirmBeforeDelete, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                PlayFunction.DeleteAllWhiteboardObjects(objDrawTarget);
                IsObjectSelected = false;
                selectedItem = null;

                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
            }
        }

        /// <summary>
        /// 刪除繪圖板物件
        /// </summary>
        public void btnDeleteAll_Click()
        {

            // Unlike the private handler, in Presentation2 this deletes through the double-page
            // controller without asking. Elsewhere it asks, then clears the board and the
            // selection. Neither branch marks the project dirty.
            if (PlayFunction.OpMode == OperationMode.Presentation2)
            {
                (PlayFunction.PlayController as DoublePagePlayControl).DeleteAllWhiteboardObjects();
            }
            else
            {
                if (MessageBox.Show(Resources.Localization.ConfirmDeleteAll, Resources.Localization.ConfirmBeforeDelete, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PlayFunction.DeleteAllWhiteboardObjects(objDrawTarget);
                    IsObjectSelected = false;
                    selectedItem = null;
                }
            }
        }
        #endregion

        #region 自訂功能(敘述)(靜態)建構物件/生成畫布
        /// <summary>
        /// Builds the shape for the active tool at the press point, adds it to the board and
        /// applies the current pen settings. All state arrives through parameters and PlayFunction,
        /// and results go back through the ref parameters.
        /// </summary>
        public static void CreateObject(object sender, UIElement objDrawTarget, ref WhiteboardObjectBase objDrawObject, double Clicked_X, double Clicked_Y, ref bool IsObjectSelected)
        {
            // A line starts with a second point 5 units right and down, so a fresh line already
            // has a length before the first move.
            double mouseX = Clicked_X + 5;
            double mouseY = Clicked_Y + 5;
            //------白板----
            if (PlayFunction.DrawingType != DrawingType.None)
            {
                switch (PlayFunction.DrawingType)
                {
                    case DrawingType.Line:
                        Polyline objLine = new Polyline();
                        objLine.Points.Add(new Point(Clicked_X, Clicked_Y));
                        objLine.Points.Add(new Point(mouseX, mouseY));
                        objDrawObject = new LineObject(objLine);
                        break;
                    // Every brush color case builds the same single-point Polyline; DrawObject
                    // appends a point on each move.
                    case DrawingType.Brush:
                        Polyline objBrushLine = new Polyline();

                        objBrushLine.Points.Add(new Point(Clicked_X, Clicked_Y));
                        objDrawObject = new BrushObject(objBrushLine);
                        break;
                    case DrawingType.RedBrush :
                        Polyline RedBrushLine = new Polyline();
                        RedBrushLine.Points.Add(new Point(Clicked_X, Clicked_Y));
                        objDrawObject = new BrushObject(RedBrushLine);
                        break;
                    case DrawingType.BlackBrush:
                        Polyline BlackBrushLine = new Polyline();
                        BlackBrushLine.Points.Add(new Point(Clicked_X, Clicked_Y));
                        objDrawObject = new BrushObject(BlackBrushLine);
                        break;
                    case DrawingType.BlueBrush:
                        Polyline BlueBrushLine = new Polyline();
                        BlueBrushLine.Points.Add(new Point(Clicked_X, Clicked_Y));
                        objDrawObject = new BrushObject(BlueBrushLine);
                        break;
                    // Rectangle, capture, ellipse and text start as 5 by 5 boxes at the press
                    // point, and arrows as 1 by 1. Rectangles, capture and text also get a
                    // matching BoundaryPoint, which the eraser reads when collecting overlapped
                    // objects.
                    case DrawingType.Rectangle:
                        Rectangle objrectangle = new Rectangle();
                        objrectangle.SetValue(Canvas.LeftProperty, Clicked_X);
                        objrectangle.SetValue(Canvas.TopProperty, Clicked_Y);
                        objrectangle.Width = 5;
                        objrectangle.Height = 5;
                        objDrawObject = new RectangleObject(objrectangle);
                        Rect bbourderPoint = new Rect();
                        bbourderPoint.X = Clicked_X;
                        bbourderPoint.Y = Clicked_Y;
                        bbourderPoint.Width = 5;
                        bbourderPoint.Height = 5;
                        objDrawObject.BoundaryPoint = bbourderPoint;
                        break;

                    case DrawingType.Capture:
                        Rectangle Captureobjrectangle = new Rectangle();
                        Captureobjrectangle.SetValue(Canvas.LeftProperty, Clicked_X);
                        Captureobjrectangle.SetValue(Canvas.TopProperty, Clicked_Y);
                        Captureobjrectangle.Width = 5;
                        Captureobjrectangle.Height = 5;

                        // The capture rectangle is a faint blue fill with a transparent stroke, so
                        // the area beneath stays visible while dragging.
                        Captureobjrectangle.Opacity = 0.1;
                        Captureobjrectangle.Fill = new SolidColorBrush(Colors.Blue);
                        Captureobjrectangle.Stroke = new SolidColorBrush(Colors.Transparent);
                        objDrawObject = new RectangleObject(Captureobjrectangle);
                        Rect rectangleBoundary = new Rect();
                        rectangleBoundary.X = Clicked_X;
                        rectangleBoundary.Y = Clicked_Y;
                        rectangleBoundary.Width = 5;
                        rectangleBoundary.Height = 5;
                        objDrawObject.BoundaryPoint = rectangleBoundary;
                        break;

                    case DrawingType.Ellipse:
                        Ellipse objellipse = new Ellipse();
                        objellipse.SetValue(Canvas.LeftProperty, Clicked_X);
                        objellipse.SetValue(Canvas.TopProperty, Clicked_Y);
                        objellipse.Width = 5;
                        objellipse.Height = 5;
                        objDrawObject = new EllipseObject(objellipse);
                        break;
                    case DrawingType.Arrow:
                        Microsoft.Expression.Controls.LineArrow objarrow = new Microsoft.Expression.Controls.LineArrow();
                        objarrow.SetValue(Canvas.LeftProperty, Clicked_X);
                        objarrow.SetValue(Canvas.TopProperty, Clicked_Y);
                        objarrow.Width = 1;
                        objarrow.Height = 1;
                        objDrawObject = new ArrowLineObject(objarrow);
                        break;
                    case DrawingType.Text:
                        Canvas objtextarea = new Canvas();
                        objtextarea.SetValue(Canvas.LeftProperty, Clicked_X);
                        objtextarea.SetValue(Canvas.TopProperty, Clicked_Y);
                        objtextarea.Width = 5;
                        objtextarea.Height = 5;
                        //工具列隱藏時使用TextObject，否則使用TextObjectV2
                            if(CalvaVo.ToolBar.Visibility==Visibility.Collapsed)
                                objDrawObject = new TextObject(objtextarea);
                            else
                                objDrawObject = new TextObjectV2();
                        Rect textBoundary = new Rect();
                        textBoundary.X = Clicked_X;
                        textBoundary.Y = Clicked_Y;
                        textBoundary.Width = 5;
                        textBoundary.Height = 5;
                        objDrawObject.BoundaryPoint = textBoundary;
                        break;

                    // Tools without a case, Erase included, end here, clearing the object and the
                    // selection flag. The zoom and eraser blocks below then create their own
                    // rectangle.
                    default:
                        objDrawObject = null;
                        IsObjectSelected = false;
                        break;
                }
            }

            //放大鏡
            if (PlayFunction.ScreenOpState == ScreenOpState.PartialZoomIn)
            {
                // Zoom and eraser rectangles are built after the switch and replace whatever it
                // produced. Both use the SelectMode border style with width 5, gray for zoom and
                // yellow for the eraser, and BoundaryPoint is set last.
                Rectangle objrectangle = new Rectangle();
                objrectangle.SetValue(Canvas.LeftProperty, Clicked_X);
                objrectangle.SetValue(Canvas.TopProperty, Clicked_Y);
                objrectangle.Width = 5;
                objrectangle.Height = 5;
                objDrawObject = new RectangleObject(objrectangle);
                Rect bbourderPoint = new Rect();
                bbourderPoint.X = Clicked_X;
                bbourderPoint.Y = Clicked_Y;
                bbourderPoint.Width = 5;
                bbourderPoint.Height = 5;
                objDrawObject.SetBorderStyle("SelectMode");
                objDrawObject.SetBorderColor(new SolidColorBrush(Colors.Gray));
                objDrawObject.SetBorderWidth(5);

                objDrawObject.BoundaryPoint = bbourderPoint;
            }

            //橡皮擦
            if (PlayFunction.DrawingType == DrawingType.Erase)
            {
                Rectangle objrectangle = new Rectangle();
                objrectangle.SetValue(Canvas.LeftProperty, Clicked_X);
                objrectangle.SetValue(Canvas.TopProperty, Clicked_Y);
                objrectangle.Width = 5;
                objrectangle.Height = 5;
                objDrawObject = new RectangleObject(objrectangle);
                Rect bbourderPoint = new Rect();
                bbourderPoint.X = Clicked_X;
                bbourderPoint.Y = Clicked_Y;
                bbourderPoint.Width = 5;
                bbourderPoint.Height = 5;
                objDrawObject.SetBorderStyle("SelectMode");
                objDrawObject.SetBorderColor(new SolidColorBrush(Colors.Yellow));
                objDrawObject.SetBorderWidth(5);

                objDrawObject.BoundaryPoint = bbourderPoint;
            }

            // Each created object is added to the board and flagged as user-drawn, the flag that
            // the release handler's clamping checks.
            if (objDrawObject != null)
            {

                (objDrawTarget as Canvas).Children.Add(objDrawObject);
                WhiteboardObjectBase hdraw = objDrawObject as WhiteboardObjectBase;

                if (hdraw != null)
                {
                    hdraw.IsUserDrawing = true;
                    Rect scope = new Rect();
                    if (objDrawTarget is DefaultMotherboard)
                    {
                        scope.Width = (objDrawTarget as DefaultMotherboard).Bounds.Width;
                        scope.Height = (objDrawTarget as DefaultMotherboard).Bounds.Height;
                        scope.X = (objDrawTarget as DefaultMotherboard).Bounds.X;
                        scope.Y = (objDrawTarget as DefaultMotherboard).Bounds.Y;
                    }
                    // An ImageSection takes its reference scope from InitialBoundaryPoint; any
                    // other target takes the Canvas Width, Height and Canvas.Left/Top.
                    if (objDrawTarget is ImageSection)
                    {
                        scope.Width = (objDrawTarget as ImageSection).InitialBoundaryPoint.Width;
                        scope.Height = (objDrawTarget as ImageSection).InitialBoundaryPoint.Height;
                        scope.X = (objDrawTarget as ImageSection).InitialBoundaryPoint.X;
                        scope.Y = (objDrawTarget as ImageSection).InitialBoundaryPoint.Y;
                    }
                    else
                    {
                        scope.Width = (objDrawTarget as Canvas).Width;
                        scope.Height = (objDrawTarget as Canvas).Height;
                        scope.X = (double)(objDrawTarget as Canvas).GetValue(Canvas.LeftProperty);
                        scope.Y = (double)(objDrawTarget as Canvas).GetValue(Canvas.TopProperty);

                    }
                    hdraw.InitialTargetSize = scope;

                    hdraw.GetParentSize();


                    if (objDrawTarget is DefaultMotherboard)
                    {
                        // Removing the priority handler before adding it keeps one subscription on
                        // this object. CombineMouseEvent(false) is undone by the release handler.
                        hdraw.GetPriorityEvent -= (objDrawTarget as DefaultMotherboard).ChangeObjectPriority;
                        hdraw.GetPriorityEvent += (objDrawTarget as DefaultMotherboard).ChangeObjectPriority;
                        (objDrawTarget as DefaultMotherboard).CombineMouseEvent(false);
                    }

                    //白板功能
                    if (PlayFunction.ScreenOpState != ScreenOpState.PartialZoomIn && PlayFunction.DrawingType != DrawingType.Erase)
                    {
                        hdraw.SetBorderColor(PlayFunction.SelectedBorderColor);
                        hdraw.SetBorderStyle(PlayFunction.SelectedBorderStyle);
                        hdraw.SetBorderWidth(PlayFunction.SelectedBorderWidth);
                        if (PlayFunction.isOpacity)
                            hdraw.SetOpacity(PlayFunction.opacityRate);
                    }
                }
            }
        }

        #endregion

        #region 自訂功能(敘述)(靜態)現有物件作圖(畫布)
        /// <summary>
        /// Reshapes the shape being drawn on each move. Brushes append the pointer position; lines,
        /// rectangles, capture, ellipses, arrows and text are stretched between the press point and
        /// the pointer. Zoom and eraser rectangles are stretched the same way. The text case
        /// chooses TextObject or TextObjectV2 from toolbar visibility, the same test CreateObject
        /// used.
        /// </summary>
        public static void DrawObject(WhiteboardObjectBase objDrawObject, double Clicked_X, double Clicked_Y, double nowX, double nowY)
        {
            //------白板--------
            if (PlayFunction.DrawingType != DrawingType.None)
            {

                switch (PlayFunction.DrawingType)
                {
                    case DrawingType.Line:
                        (objDrawObject as LineObject).SetSize(new Point(Clicked_X, Clicked_Y), new Point(nowX, nowY));
                        break;
                    case DrawingType.Brush:
                        (objDrawObject as BrushObject).AddPoint(new Point(nowX, nowY));
                        break;
                    case DrawingType.RedBrush:
                        (objDrawObject as BrushObject).AddPoint(new Point(nowX, nowY));
                        break;
                    case DrawingType.BlackBrush:
                        (objDrawObject as BrushObject).AddPoint(new Point(nowX, nowY));
                        break;
                    case DrawingType.BlueBrush:
                        (objDrawObject as BrushObject).AddPoint(new Point(nowX, nowY));
                        break;
                    case DrawingType.Rectangle:
                        (objDrawObject as RectangleObject).SetSize(new Point(Clicked_X, Clicked_Y), new Point(nowX, nowY));
                        break;

                    case DrawingType.Capture:
                        (objDrawObject as RectangleObject).SetSize(new Point(Clicked_X, Clicked_Y), new Point(nowX, nowY));
                        break;
                    case DrawingType.Ellipse:
                        (objDrawObject as EllipseObject).SetSize(new Point(Clicked_X, Clicked_Y), new Point(nowX, nowY));
                        break;
                    case DrawingType.Arrow:
                        (objDrawObject as ArrowLineObject).SetSize(new Point(Clicked_X, Clicked_Y), new Point(nowX, nowY));
                        break;
                    case DrawingType.Text:
                        if (CalvaVo.ToolBar.Visibility == Visibility.Collapsed)
                            (objDrawObject as TextObject).SetSize(new Point(Clicked_X, Clicked_Y), new Point(nowX, nowY));
                        else
                            (objDrawObject as TextObjectV2).SetSize(new Point(Clicked_X, Clicked_Y), new Point(nowX, nowY));
                        break;
                }
            }

            //放大鏡
            if (PlayFunction.ScreenOpState == ScreenOpState.PartialZoomIn)
            {
                (objDrawObject as RectangleObject).SetSize(new Point(Clicked_X, Clicked_Y), new Point(nowX, nowY));
            }

            //橡皮擦
            if (PlayFunction.DrawingType == DrawingType.Erase)
            {
                (objDrawObject as RectangleObject).SetSize(new Point(Clicked_X, Clicked_Y), new Point(nowX, nowY));
            }
        }
        #endregion

        /// <summary>
        /// 取得繪圖板上最近一次由橡皮擦工具產生的範圍內的可刪除物件。
        /// </summary>
        private List<IDeleteable> GetDeleteableObjectList()
        {
            // Returns the erasable objects whose areas overlap the eraser rectangle's
            // BoundaryPoint, switching the selected style on for them and off for the others as a
            // side effect. Only direct children of the board are checked and the eraser itself is
            // skipped. Null comes back when the tool is not Erase, the drawn object is not a
            // RectangleObject, or nothing overlaps, and callers check for null.
            if (PlayFunction.DrawingType == DrawingType.Erase)
            {
                if (objDrawObject is RectangleObject)
                {
                    Rect deleteMaterial = new Rect();
                    deleteMaterial.Width = objDrawObject.BoundaryPoint.Width;
                    deleteMaterial.Height = objDrawObject.BoundaryPoint.Height;
                    deleteMaterial.X = objDrawObject.BoundaryPoint.X;
                    deleteMaterial.Y = objDrawObject.BoundaryPoint.Y;
                    List<IDeleteable> deleteMaterialList = new List<IDeleteable>();

                    IDeleteable intersectionObject = null;
                    foreach (UIElement item in (objDrawTarget as Canvas).Children)
                    {
                        IDeleteable objDelete = item as IDeleteable;
                        if (objDelete != null && objDelete != objDrawObject && (objDelete as WhiteboardObjectBase).IsEraseable)
                        {

                            // A non-null GetUnion result counts as an overlap. The returned
                            // object, rather than item, is the one highlighted and listed for
                            // removal.
                            intersectionObject = objDelete.GetUnion(deleteMaterial) as IDeleteable;

                            if (intersectionObject != null)
                            {
                                intersectionObject.SwitchSelectedStyle(true);
                                deleteMaterialList.Add(intersectionObject);
                            }
                            else
                            {
                                (item as IDeleteable).SwitchSelectedStyle(false);
                            }
                        }
                    }
                    if (deleteMaterialList.Count > 0)
                    {
                        return deleteMaterialList;
                    }
                }
            }
            return null;
        }
    }
}
