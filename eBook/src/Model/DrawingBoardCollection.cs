/*
 * Keeps one whiteboard canvas per page pair and shows whichever one is open inside the single
 * shared drawing-board window, which it reaches through PlayFunction. Each board records its
 * window position and size as fractions of the play area, so ReSizeWindow can rebuild pixel
 * geometry when the window changes. The window's move and resize events write the new fractions
 * back into the open board. OpenedIndex marks the open board, with -1 meaning none, and every open
 * canvas uses the one shared scale transform. SaveUserSettings writes all boards and their
 * saveable children to XML, and LoadObjectsFromXML rebuilds the boards from that XML.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Xml.Linq;
using eBook.Model;
using System.Windows.Media;
using eBook.Model.ObjectV2;

 namespace eBook.Model
{
    /// <summary>
    /// 電子白板
    /// </summary>
    public class DrawingBoardCollection
    {
        #region 成員變數

        /// <summary>
        /// Declared but never assigned or read in the code shown; the canvases actually hosted live
        /// in PlayFunction.DrawingBoard.blackboard.
        /// </summary>
        public Canvas CanvasBase;
        /// <summary>
        /// Position in DrawingBoardList of the board currently attached to the window, or -1 when
        /// none is open; every handler that indexes the list with it depends on this rule.
        /// </summary>
        int OpenedIndex;
        /// <summary>
        /// Single transform group handed to whichever canvas is opened, so the scale set in
        /// onSizeChanged follows the open board without being reassigned per board.
        /// </summary>
        public TransformGroup tg = new TransformGroup();
        /// <summary>
        /// Holds the content scale; onSizeChanged sets it to the current inner area divided by the
        /// board's originLayoutW/H.
        /// </summary>
        public ScaleTransform st = new ScaleTransform();

        #region 起始大小

        /// <summary>
        /// 起始寬度
        /// </summary>
        public double originW;
        /// <summary>
        /// 起始高度
        /// </summary>
        public double originH;
        /// <summary>
        /// 起始X座標
        /// </summary>
        public double originX;
        /// <summary>
        /// 起始Y座標
        /// </summary>
        public double originY;

        #endregion
        #region 白板區塊大小

        /// <summary>
        /// 白板區域與白板視窗間 「距離上方的間隔大小」
        /// </summary>
        public int top;

        /// <summary>
        /// 白板區域與白板視窗間 「距離下方的間隔大小」
        /// </summary>
        public int down;

        /// <summary>
        /// 白板區域與白板視窗間 「距離右方的間隔大小」
        /// </summary>
        public int right;

        /// <summary>
        /// 白板區域與白板視窗間 「距離左方的間隔大小」
        /// </summary>
        public int left;

        #endregion

        /// <summary>
        /// 白板物件，紀錄白板資訊
        /// </summary>
        public IList<DrawingBoardData> DrawingBoardList;

        /// <summary>
        /// A struct, so list entries are copies: changing a scalar field means reading the entry,
        /// editing the copy and storing it back, while edits through the canvas reference reach the
        /// stored board directly.
        /// </summary>
        public struct DrawingBoardData
        {
            /// <summary>
            /// 白板畫布
            /// </summary>
            public Canvas canvas;

            /// <summary>
            /// 隸屬哪一份小黑板，意即剛開時點到的index
            /// </summary>
            public int SliceOwner;

            /// <summary>
            /// 寬度資訊，紀錄面板擁有的寬度佔視窗的比例
            /// </summary>
            public double WScale;

            /// <summary>
            /// 高度資訊，紀錄面板擁有的高度佔視窗的比例
            /// </summary>
            public double HScale;

            /// <summary>
            /// X座標，紀錄面板在螢幕上的位置
            /// </summary>
            public double XScale;

            /// <summary>
            /// Y座標，紀錄面板在螢幕上的位置
            /// </summary>
            public double YScale;

            /// <summary>
            /// 初始寬度，為控制rendertransform轉換座標起始寬度所需紀錄的
            /// </summary>
            public double originLayoutW;

            /// <summary>
            /// 初始高度，為控制rendertransform轉換座標起始高度所需紀錄的
            /// </summary>
            public double originLayoutH;
        }

        #endregion

        #region 成員方法

        /// <summary>
        /// Subscribes this instance to the shared window's close, move and resize events, then sets
        /// the default window geometry and inner margins and links st into tg.
        /// </summary>
        public DrawingBoardCollection()
        {
            PlayFunction.DrawingBoard.OnDrawingboardClosed -= new EventHandler(OnDrawingboardClosed);
            PlayFunction.DrawingBoard.OnWindowMoved -= new EventHandler(OnWindowMoved);
            PlayFunction.DrawingBoard.SizeChanged -= new SizeChangedEventHandler(onSizeChanged);
            
            // From here on, closing, moving or resizing the shared window updates this
            // collection's open board.
            PlayFunction.DrawingBoard.OnDrawingboardClosed += new EventHandler(OnDrawingboardClosed);
            PlayFunction.DrawingBoard.OnWindowMoved += new EventHandler(OnWindowMoved);
            PlayFunction.DrawingBoard.SizeChanged += new SizeChangedEventHandler(onSizeChanged);
            // No board is open until openIndex succeeds.
            OpenedIndex = -1;
            DrawingBoardList = new List<DrawingBoardData>();
            // Default 410 by 310 window size used by initial() each time a board is created.
            originW = 410;
            originH = 310;
            originX = 100;
            originY = 100;
            // Margins between the window edge and the drawing area; for a 410-wide window the
            // canvas area is 410 - 25 - 25 = 360.
            top = 31;           
            down = 23;
            right = 25;
            left = 25;  
            // Without this step, changes to st would not reach the canvases, because canvases get
            // tg as their RenderTransform.
            tg.Children.Add(st);
        }

        /// <summary>
        /// Does nothing when no board is open; otherwise hides the window and detaches the canvas,
        /// and the canvas stays in DrawingBoardList with its drawings.
        /// </summary>
        public void closeOpenedBoard()
        {
            if (OpenedIndex != -1)
            {
                PlayFunction.DrawingBoard.Visibility = Visibility.Collapsed;
                // Detaching is required before another canvas is attached, so the window only ever
                // hosts the open board's canvas.
                PlayFunction.DrawingBoard.blackboard.Children.Remove(DrawingBoardList[OpenedIndex].canvas);
                PlayFunction.DrawingBoardState = Utility.DrawingBoardState.DrawingBoardClose;
                // Reset after the removal above, because the removal uses OpenedIndex to find the
                // canvas.
                OpenedIndex = -1;
                PlayFunction.resizeCursor = Utility.ResizeCursor.None;

                // Refreshes UI elsewhere on the page after the board closes.
                CalvaVo.buttonImageControl.ChangeImage();
                PlayFunction.CalvaVo.ShowWhiteBoardLink();
            }
            
        }

        //處理白板關閉事件
        private void OnDrawingboardClosed(object sender, EventArgs e)
        {
            // The window's own close action takes the same path as toggling from openIndex, so
            // state stays in sync either way.
            closeOpenedBoard();
           
        }
        //處理白板移動
        private void OnWindowMoved(object sender, EventArgs e)
        {
            // Unlike onSizeChanged, this has no OpenedIndex check, so it relies on a board being
            // open whenever the window can be dragged.
            DrawingBoardData temp = new DrawingBoardData();
            temp = DrawingBoardList[OpenedIndex];

            // Stores position as a fraction, the inverse of ReSizeWindow: Left 200 in a 1000-wide
            // window gives XScale 0.2, which maps back to 200.
            temp.XScale = (double)PlayFunction.DrawingBoard.GetValue(Canvas.LeftProperty) / PlayFunction.PlayControlProperty.WindowWidth; ;
            // Height uses WindowHeight - 100, the same base openIndex passes to ReSizeWindow as H,
            // so the fraction maps back to the same pixel value.
            temp.YScale = (double)PlayFunction.DrawingBoard.GetValue(Canvas.TopProperty) / (PlayFunction.PlayControlProperty.WindowHeight - 100);
            // Writing the copy back is needed because DrawingBoardData is a value type.
            DrawingBoardList[OpenedIndex] = temp;
        }
        //處理白板大小改變
        private void onSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Resize events can fire while the window is hidden or reset by initial(), when there
            // is no open board to record into.
            if (OpenedIndex != -1)
            {
                DrawingBoardData temp = new DrawingBoardData();
                temp = DrawingBoardList[OpenedIndex];
                temp.XScale = (double)PlayFunction.DrawingBoard.GetValue(Canvas.LeftProperty) / PlayFunction.PlayControlProperty.WindowWidth; ;
                temp.YScale = (double)PlayFunction.DrawingBoard.GetValue(Canvas.TopProperty) / (PlayFunction.PlayControlProperty.WindowHeight - 100);
                // Size fractions use the same bases as the position: a LayoutRoot 600 wide in a
                // 1000-wide window gives WScale 0.6.
                temp.WScale = PlayFunction.DrawingBoard.LayoutRoot.Width / PlayFunction.PlayControlProperty.WindowWidth;
                temp.HScale = PlayFunction.DrawingBoard.LayoutRoot.Height / (PlayFunction.PlayControlProperty.WindowHeight - 100);  
                DrawingBoardList[OpenedIndex] = temp;
                // Scales the content so drawings follow the window: if originLayoutW is 550 and
                // LayoutRoot grows to 660, ScaleX = (660 - 25 - 25) / 550, about 1.109.
                st.ScaleX = ((PlayFunction.DrawingBoard.LayoutRoot.Width - right - left)) / temp.originLayoutW;
                // Vertical scale uses the top and bottom margins in the same way; a zero
                // originLayoutH here would divide by zero.
                st.ScaleY = ((PlayFunction.DrawingBoard.LayoutRoot.Height - top - down)) / temp.originLayoutH;
            }
        }

        //初始化lyaoutroot的外型大小
        public void initial()
        {
            // Called from newDrawingBoard, so creating a board, including each board rebuilt
            // during loading, resets the shared window's geometry.
            PlayFunction.DrawingBoard.LayoutRoot.Width = originW;
            PlayFunction.DrawingBoard.LayoutRoot.Height = originH;
            PlayFunction.DrawingBoard.SetValue(Canvas.TopProperty, originX);
            PlayFunction.DrawingBoard.SetValue(Canvas.LeftProperty, originY);
        }

        //新增白板資料
        public void newDrawingBoard(int Slice)
        {
            initial();
            DrawingBoardData temp = new DrawingBoardData();
            temp.canvas = new Canvas();

            // Default fractions: in a 1000 by 700 area the board becomes 600 by 448 at (200, 119),
            // as ReSizeWindow computes.
            temp.WScale = 0.6;
            temp.HScale = 0.64;
            // Pages are grouped in pairs sharing one board: Slice 0 keeps owner 0, odd slices own
            // themselves, and an even slice such as 4 maps to 3, the same rule isWhiteboardExist
            // uses.
            if(Slice==0)
                temp.SliceOwner = 0;
            else
            {
                if (Slice % 2 == 1)
                    temp.SliceOwner = Slice;
                else
                    temp.SliceOwner = Slice - 1;                
            }       

            temp.XScale = 0.2;
            temp.YScale = 0.17;

            // A placeholder size; openIndex overwrites it from the window's inner area, and
            // LoadObjectsFromXML overwrites it from the saved originLayoutW/H.
            temp.canvas.Height = 275;
            temp.canvas.Width = 400;
            temp.canvas.Background = new SolidColorBrush(Colors.White);
            // Pins the canvas to the top-left of its parent so the scale transform grows it from
            // that corner.
            temp.canvas.SetValue(Canvas.TopProperty, 0.0);
            temp.canvas.SetValue(Canvas.LeftProperty, 0.0);           
            DrawingBoardList.Add(temp);
                  
        }
        //判斷白板是否有資料
        public bool isDrawed(int Slice)
        {
            int tIndex = isWhiteboardExist(Slice);
            if (tIndex < 0)
            {
                return false;
            }
            else
            {
                if (DrawingBoardList[tIndex].canvas.Children.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        //打開白板
        public bool openIndex(int Slice)
        {
            int tIndex = isWhiteboardExist(Slice);
            if (tIndex < 0)
            {
                // The open canvas must be detached first, or the window would host two canvases at
                // once.
                if (OpenedIndex != -1)
                    PlayFunction.DrawingBoard.blackboard.Children.Remove(DrawingBoardList[OpenedIndex].canvas);
                newDrawingBoard(Slice);
                // newDrawingBoard appends, so the new board is always the last entry.
                OpenedIndex = DrawingBoardList.Count - 1;
                PlayFunction.DrawingBoard.blackboard.Children.Add(DrawingBoardList[OpenedIndex].canvas);
                // Assigns the shared transform; st still holds the previous board's scale until
                // the next size change recomputes it.
                DrawingBoardList[OpenedIndex].canvas.RenderTransform = tg;
                // Turns the default fractions into pixels; the 100 subtracted from the height
                // matches the base the move and resize handlers divide by.
                ReSizeWindow(PlayFunction.PlayControlProperty.WindowWidth, PlayFunction.PlayControlProperty.WindowHeight - 100);
                // Canvas is a reference type, so sizing it here affects the stored board without
                // writing the struct back.
                DrawingBoardList[OpenedIndex].canvas.Width = PlayFunction.DrawingBoard.LayoutRoot.Width - right - left;
                DrawingBoardList[OpenedIndex].canvas.Height = PlayFunction.DrawingBoard.LayoutRoot.Height - top - down;

                #region 收集到temp.originLayout
                // originLayoutW/H record the inner area at creation as the reference size
                // onSizeChanged divides by, so later resizes scale from this size.
                DrawingBoardData temp = new DrawingBoardData();
                temp = DrawingBoardList[OpenedIndex];
                temp.originLayoutW = PlayFunction.DrawingBoard.LayoutRoot.Width - right - left;
                temp.originLayoutH = PlayFunction.DrawingBoard.LayoutRoot.Height - top - down;               
                DrawingBoardList[OpenedIndex] = temp;
                #endregion


                PlayFunction.DrawingBoard.Visibility = Visibility.Visible;
                
                // Places the window just above the book border in z-order so it draws over the
                // page.
                Canvas.SetZIndex(PlayFunction.DrawingBoard, Canvas.GetZIndex(PlayFunction.CalvaVo.BorderBook) + 1);
                
                return true;
            }
            //如果白板存在，而且視窗是關閉的
            else if (PlayFunction.DrawingBoard.Visibility == Visibility.Collapsed)
            {
                OpenedIndex = tIndex;
                // The canvas keeps its saved size; the shared scale transform adjusts it to the
                // window.
                PlayFunction.DrawingBoard.blackboard.Children.Add(DrawingBoardList[OpenedIndex].canvas);                
                DrawingBoardList[OpenedIndex].canvas.RenderTransform = tg;
                ReSizeWindow(PlayFunction.PlayControlProperty.WindowWidth, PlayFunction.PlayControlProperty.WindowHeight - 100);                
                PlayFunction.DrawingBoard.Visibility = Visibility.Visible;
                return true;
            }
            else//視窗是開啟的，把它關閉
            {
                closeOpenedBoard();
                return false;
            }
                        
        }

        /// <summary>
        /// Returns the canvas's set Width and Height, not its scaled rendered size; a page without
        /// a board gets a 0 by 0 Size.
        /// </summary>
        public Size getSize(int Slice)
        {
            int tIndex = isWhiteboardExist(Slice);
            Size tem = new Size();
            if (tIndex >= 0)
            {
                tem.Width = DrawingBoardList[tIndex].canvas.Width;
                tem.Height = DrawingBoardList[tIndex].canvas.Height;
                return tem;
            }
            else
                return tem;
        }

        /// <summary>
        /// Finds a board by page and returns its list index, or -1 when there is none.
        /// </summary>
        public int isWhiteboardExist(int Slice)
        {
            int i = 0;
            //此處是雙面的解決方案，會有相同的白板

            if (Slice != 0 && Slice % 2 == 0)
                Slice--;


            // Linear scan returning the first match, so if two entries ever share an owner only
            // the earlier one is reachable.
            for (i = 0; i < DrawingBoardList.Count; i++)
            {
                if (Slice == DrawingBoardList[i].SliceOwner)                
                    return i;            
            }
            return -1;


            
        }
        /// <summary>
        /// 改變視窗大小時需要重畫白板
        /// </summary>
        /// <param name="W">父視窗寬度</param>
        /// <param name="H">父視窗高度</param>
        public void ReSizeWindow(double W, double H)
        {
            if (OpenedIndex != -1)
            {
                // Example: W 1000, H 700 with WScale 0.6, HScale 0.64 and XScale 0.2, YScale 0.17
                // gives a 600 by 448 window at (200, 119).
                double tW = DrawingBoardList[OpenedIndex].WScale * W;
                double tH = DrawingBoardList[OpenedIndex].HScale * H;
                double tX = DrawingBoardList[OpenedIndex].XScale * W;
                double tY = DrawingBoardList[OpenedIndex].YScale * H;
                // Minimum size of 120 by 90 keeps the window usable in a small play area even when
                // the fractions would give less.
                if (tW < 120)
                    tW = 120;
                if (tH < 90)
                    tH = 90;
                // Negative positions are clamped to 0 so the window's top-left corner stays inside
                // the play area.
                if (tX < 0)
                    tX = 0;
                if (tY < 0)
                    tY = 0;

                if (tW > 0 && tH > 0)
                {
                    // The window and its LayoutRoot get the same size and position.
                    PlayFunction.DrawingBoard.Width = tW;
                    PlayFunction.DrawingBoard.Height = tH;                    
                    PlayFunction.DrawingBoard.SetValue(Canvas.TopProperty, tY);
                    PlayFunction.DrawingBoard.SetValue(Canvas.LeftProperty, tX);
                    PlayFunction.DrawingBoard.LayoutRoot.Width = tW;
                    PlayFunction.DrawingBoard.LayoutRoot.Height = tH;
                    PlayFunction.DrawingBoard.LayoutRoot.SetValue(Canvas.TopProperty, tY);
                    PlayFunction.DrawingBoard.LayoutRoot.SetValue(Canvas.LeftProperty, tX);
                     
                }
            }
        }

        /// <summary>
        /// Writes one DrawingBoard element per board, carrying the owner and the six geometry
        /// fractions and sizes as attributes, plus a WhiteboardObjectList of child data.
        /// </summary>
        public XElement SaveUserSettings()
        {
            XElement drawingBoardList = new XElement("DrawingBoardList");

            for (int i = 0; i < DrawingBoardList.Count; i++)
            {
                XElement drawboard = new XElement("DrawingBoard");
                drawboard.Add(new XAttribute("SliceOwner", DrawingBoardList[i].SliceOwner));
                drawboard.Add(new XAttribute("XScale", DrawingBoardList[i].XScale));
                drawboard.Add(new XAttribute("YScale", DrawingBoardList[i].YScale));
                drawboard.Add(new XAttribute("WScale", DrawingBoardList[i].WScale));
                drawboard.Add(new XAttribute("HScale", DrawingBoardList[i].HScale));
                // The canvas's own width and height are not written; loading rebuilds them from
                // originLayoutW/H.
                drawboard.Add(new XAttribute("originLayoutW", DrawingBoardList[i].originLayoutW));
                drawboard.Add(new XAttribute("originLayoutH", DrawingBoardList[i].originLayoutH));

                XElement objectList = new XElement("WhiteboardObjectList");
                foreach (UIElement element in DrawingBoardList[i].canvas.Children)
                {
                    // Only children that implement ISaveable are written; any other child is
                    // skipped and is gone after a reload.
                    ISaveable drawingObject = element as ISaveable;
                    if (drawingObject != null)
                    {
                        XElement drawingObjectRelatedData = drawingObject.SaveObject();
                        objectList.Add(drawingObjectRelatedData);
                    }
                }
                drawboard.Add(objectList);
                drawingBoardList.Add(drawboard);

            }
            return drawingBoardList;
        }

        /// <summary>
        /// Replaces all boards with those in the XML: the open board is closed and the list cleared
        /// before rebuilding, so nothing from the prior state survives.
        /// </summary>
        public virtual void LoadObjectsFromXML(IEnumerable<XElement> drawingBoard)
        {
            try
            {
                // Closing first is needed because clearing the list would leave OpenedIndex
                // pointing at an entry that no longer exists.
                closeOpenedBoard();
                DrawingBoardList.Clear();

                foreach (XElement drawboard in drawingBoard)
                {
                    // Saved owners are already 0 or odd, so the pairing rule in newDrawingBoard
                    // leaves them unchanged; this also resets the window through initial().
                    newDrawingBoard(int.Parse(drawboard.Attribute("SliceOwner").Value));

                    DrawingBoardData temp = new DrawingBoardData();
                    // The board just created is the last entry; its default fractions are
                    // overwritten with the saved ones.
                    temp = DrawingBoardList[ DrawingBoardList.Count-1];
                    temp.WScale = double.Parse(drawboard.Attribute("WScale").Value);
                    temp.HScale = double.Parse(drawboard.Attribute("HScale").Value);
                    temp.XScale = double.Parse(drawboard.Attribute("XScale").Value);
                    temp.YScale = double.Parse(drawboard.Attribute("YScale").Value);
                    temp.originLayoutW = double.Parse(drawboard.Attribute("originLayoutW").Value);
                    temp.originLayoutH = double.Parse(drawboard.Attribute("originLayoutH").Value);
                    DrawingBoardList[DrawingBoardList.Count - 1] = temp;
                    // temp still holds the canvas reference, so sizing through it after the
                    // write-back changes the stored board.
                    temp.canvas.Width = temp.originLayoutW;
                    temp.canvas.Height = temp.originLayoutH;
                    

                    // Objects are rebuilt in document order, which becomes their order in the
                    // canvas's Children.
                    IEnumerable<XElement> whiteboardObjects = drawboard.Element("WhiteboardObjectList").Elements("WhiteboardObject");
                    foreach (XElement whiteboardObject in whiteboardObjects)//WhiteboardObject
                    {
                        WhiteboardObjectBase drawingElement = null;
                        // The saved FormatterType picks the class to rebuild; with
                        // Utility.Config.OverPage set, most types load as V2 classes and
                        // TextObjectV2 loads as TextObjectV3, and an unknown type is skipped.
                        switch (whiteboardObject.Attribute("FormatterType").Value)
                        {
                            case "EllipseObject":
                                if (Utility.Config.OverPage)
                                {
                                    WhiteboardObjectBaseV2 drawingElementV2 = new EllipseObjectV2();
                                    // Each element is added to the canvas before Initial and
                                    // LoadXML run, so those calls see it already parented.
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElementV2);
                                    drawingElementV2.Initial();
                                    drawingElementV2.LoadXML(whiteboardObject);
                                    drawingElementV2.DrawObject();
                                }
                                else
                                {
                                    drawingElement = new EllipseObject();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElement);
                                    drawingElement.Initial();
                                    drawingElement.LoadXML(whiteboardObject);
                                    drawingElement.DrawObject();
                                }
                                break;
                            // TextObject has no OverPage branch, so it always loads as the same
                            // class.
                            case "TextObject":
                                drawingElement = new TextObject();
                                DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElement);
                                drawingElement.Initial();
                                drawingElement.LoadXML(whiteboardObject);
                                drawingElement.DrawObject();
                                break;
                            case "TextObjectV2":
                                if (Utility.Config.OverPage)
                                {
                                    #region  textV2 -> textV3
                                    TextObjectV3 drawingElementV3 = new TextObjectV3();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElementV3);
                                    drawingElementV3.Initial();
                                    drawingElementV3.LoadXML(whiteboardObject);
                                    drawingElementV3.DrawObject();
                                    #endregion

                                }
                                else
                                {
                                    drawingElement = new TextObjectV2();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElement);
                                    drawingElement.Initial();
                                    drawingElement.LoadXML(whiteboardObject);
                                    drawingElement.DrawObject();
                                }
                                break;
                            case "LineObject":
                                if (Utility.Config.OverPage)
                                {
                                    WhiteboardObjectBaseV2 drawingElementV2 = new LineObjectV2();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElementV2);
                                    drawingElementV2.Initial();
                                    drawingElementV2.LoadXML(whiteboardObject);
                                    drawingElementV2.DrawObject();
                                }
                                else
                                {
                                    drawingElement = new LineObject();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElement);
                                    drawingElement.Initial();
                                    drawingElement.LoadXML(whiteboardObject);
                                    drawingElement.DrawObject();
                                }
                                break;
                            case "RectangleObject":
                                if (Utility.Config.OverPage)
                                {
                                    WhiteboardObjectBaseV2 drawingElementV2 = new RectangleObjectV2();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElementV2);
                                    drawingElementV2.Initial();
                                    drawingElementV2.LoadXML(whiteboardObject);
                                    drawingElementV2.DrawObject();
                                }
                                else
                                {
                                    drawingElement = new RectangleObject();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElement);
                                    drawingElement.Initial();
                                    drawingElement.LoadXML(whiteboardObject);
                                    drawingElement.DrawObject();
                                }
                                break;
                            case "ArrowLineObject":
                                if (Utility.Config.OverPage)
                                {
                                    WhiteboardObjectBaseV2 drawingElementV2 = new ArrowLineObjectV2();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElementV2);
                                    drawingElementV2.Initial();
                                    drawingElementV2.LoadXML(whiteboardObject);
                                    drawingElementV2.DrawObject();
                                }
                                else
                                {
                                    drawingElement = new ArrowLineObject();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElement);
                                    drawingElement.Initial();
                                    drawingElement.LoadXML(whiteboardObject);
                                    drawingElement.DrawObject();
                                }
                                break;
                            case "BrushObject":
                                if (Utility.Config.OverPage)
                                {
                                    WhiteboardObjectBaseV2 drawingElementV2 = new BrushObjectV2();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElementV2);
                                    drawingElementV2.Initial();
                                    drawingElementV2.LoadXML(whiteboardObject);
                                    drawingElementV2.DrawObject();
                                }
                                else
                                {
                                    drawingElement = new BrushObject();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElement);
                                    drawingElement.Initial();
                                    drawingElement.LoadXML(whiteboardObject);
                                    drawingElement.DrawObject();
                                }
                                break;
                            case "PictureObject":
                                if (Utility.Config.OverPage)
                                {
                                    WhiteboardObjectBaseV2 drawingElementV2 = new PictureObjectV2();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElementV2);
                                    drawingElementV2.Initial();
                                    drawingElementV2.LoadXML(whiteboardObject);
                                    drawingElementV2.DrawObject();
                                }
                                else
                                {
                                    drawingElement = new PictureObject();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElement);
                                    drawingElement.Initial();
                                    drawingElement.LoadXML(whiteboardObject);
                                    drawingElement.DrawObject();
                                }
                                break;
                            case "VideoObject":
                                if (Utility.Config.OverPage)
                                {
                                    WhiteboardObjectBaseV2 drawingElementV2 = new VideoObjectV2();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElementV2);
                                    drawingElementV2.Initial();
                                    drawingElementV2.LoadXML(whiteboardObject);
                                    drawingElementV2.DrawObject();
                                }
                                else
                                {
                                    drawingElement = new VideoObject();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElement);
                                    drawingElement.Initial();
                                    drawingElement.LoadXML(whiteboardObject);
                                    drawingElement.DrawObject();
                                }
                                break;

                            case "AttachmentObject":
                                if (Utility.Config.OverPage)
                                {
                                    WhiteboardObjectBaseV2 drawingElementV2 = new AttachmentObjectV2();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElementV2);
                                    // Attachments run LoadXML before Initial, the reverse of the
                                    // other types, in both branches.
                                    drawingElementV2.LoadXML(whiteboardObject);
                                    drawingElementV2.Initial();
                                    drawingElementV2.DrawObject();
                                }
                                else
                                {
                                    // The non-V2 attachment path calls no DrawObject.
                                    drawingElement = new AttachmentObject();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElement);
                                    drawingElement.LoadXML(whiteboardObject);
                                    drawingElement.Initial();
                                }
                                break;
                            case "AnimationPictureObject":
                                if (Utility.Config.OverPage)
                                {
                                    WhiteboardObjectBaseV2 drawingElementV2 = new AnimationPictureObjectV2();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElementV2);
                                    drawingElementV2.Initial();
                                    drawingElementV2.LoadXML(whiteboardObject);
                                    drawingElementV2.DrawObject();
                                }
                                else
                                {
                                    drawingElement = new AnimationPictureObject();
                                    DrawingBoardList[DrawingBoardList.Count - 1].canvas.Children.Add(drawingElement);
                                    drawingElement.Initial();
                                    drawingElement.LoadXML(whiteboardObject);
                                    drawingElement.DrawObject();
                                }
                                break;
                            default:
                                break;
                        }
                        // Only the non-V2 branches assign drawingElement, so these flags and the
                        // rescale apply to them only; V2 and V3 objects keep what their own load
                        // produced.
                        if (drawingElement != null)
                        {
                            // All such objects share z-index 2000 within the canvas.
                            Canvas.SetZIndex(drawingElement, 2000);
                            
                            drawingElement.IsChangeable = true;
                            drawingElement.IsEraseable = true;
                            drawingElement.IsMoveable = true;
                            drawingElement.IsSizeable = true;
                            drawingElement.IsUserDrawing = true;

                            // Each object is rescaled to its InitialTargetSize with zero offsets.
                            double tWidth = drawingElement.InitialTargetSize.Width;
                            double tHeight = drawingElement.InitialTargetSize.Height;
                            drawingElement.ReScaling(tWidth, tHeight, 0, 0);
                        }
                    }

                }
            }
            catch
            {
                // A missing attribute or element, or a number that fails to parse, lands here and
                // shows the localized error; boards loaded before the failure stay in the list.
                MessageBox.Show(eBook.Resources.Localization.ErrorLoadingFileErr);
            }


        }
        #endregion
    }

}
