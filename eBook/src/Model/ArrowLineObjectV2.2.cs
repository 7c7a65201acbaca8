using System;
using System.Collections.Generic;
using System.Xml.Linq;


using System.Windows;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Media;

using System.Windows.Resources;

using System.Windows.Ink;

using eBook.Utility;


// binding
using System.Windows.Controls.Primitives;
using eBook.SinkingList;
using Microsoft.Expression.Controls;

namespace eBook.Model
{
    /// <summary>
    /// 21 箭頭線物件. 傳送 2011.11.09想法一(已testing-->沒問題).
    /// </summary>
    public class ArrowLineObjectV2 : WhiteboardObjectBaseV2, ISaveable
    {
        /// <summary>
        /// 存箭頭線物件. 之前是存Path. 
        /// </summary>
        /// <remarks>
        /// 使用 Microsoft.Expression.Controls;
        /// </remarks>
        protected LineArrow obj = null;

        /// <summary>
        /// Maps to the Clicked_X field and adds no logic of its own.
        /// </summary>
        public override double ClickedX
        {
            get
            {
                return Clicked_X;
            }
            set
            {
                Clicked_X = value;
            }
        }

        public override double ClickedY
        {
            get
            {
                return Clicked_Y;
            }
            set
            {
                Clicked_Y = value;
            }
        }

        /// <summary>
        /// 存箭頭線的起始點與終點. [0,0], [1,1] (start & end)
        /// </summary>
        protected List<Point> linePath = new List<Point>();

        public List<Point> LinePath
        {
            get { return linePath; }
            set { linePath = value; }
        }

        public LineArrow ObjArrow
        {
            get { return obj; }
            set { obj = value; }
        }

        // Record current dash style
        private String _LineDashStyle = "Solid";

        // Record current line color
        private Color _LineColor = Colors.Black;

        /// <summary>
        /// null! Don't remove it! 2015/02/12夜.
        /// </summary>
        public ArrowLineObjectV2()
        {
        }

        /// <summary>
        /// constructor. 完整建構箭頭物件.
        /// </summary>
        public ArrowLineObjectV2(LineArrow line)
        {
            // The caller keeps its reference to this LineArrow, and every later styling call here
            // changes that same shape.
            obj = line;

            //線
            obj.Stroke = PlayFunction.SelectedBorderColor;
            //物件樣式的初始化.  線寬、顏色
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle);
            obj.StrokeThickness = PlayFunction.SelectedBorderWidth;
            // _PixelSize is the stored line width, and SetBackgroundColor reapplies it, so it must
            // match StrokeThickness.
            this._PixelSize = PlayFunction.SelectedBorderWidth;

            //--------------------------------------------

            //箭頭值
            obj.BendAmount = 0;
            // ReScaling sets ArrowSize back to 10 whenever it runs, so changing it here alone will
            // not last past a resize.
            obj.ArrowSize = 10;

            // The arrow must be a child of this panel before SetSize or SetProperties can lay it
            // out.
            this.Children.Add(obj);


            //------------------------
            // Set values
            //------------------------
            this._FormatterType = "ArrowLineObject";
            // The identifier is a hash of the type name plus a new Guid, so each arrow gets its own
            // value.
            this._Identifier = MD5Core.GetHashString(_FormatterType + Guid.NewGuid().ToString());
            this._ForeColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            this._LineDashStyle = PlayFunction.SelectedBorderStyle;
            this._BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            this._Name = "LineObject" + DateTime.Now.ToString();
            this._IsSelected = "0";
            this._LayerIndex = 1;
            this._OrderIndex = 1;
            this._Visible = "true";

            //------------------------
            // Setting the transform
            //------------------------
            this.tg.Children.Add(this.st);
            this.st.ScaleX = 1;
            this.st.ScaleY = 1;
            this.RenderTransform = this.tg;
        }

        /// <summary>
        /// constructor. 初始化箭頭物件. 2012.11.29感覺有用過.
        /// </summary>
        /// <param name="el"></param>
        public ArrowLineObjectV2(XElement el)
        {
            // Super has been called here
            base.LoadXML(el);

            // Custom
            this.LoadXML(el);

            // Draw itself
            this.DrawObject();
        }

        //Paint() 現還沒使用到> 暫不改名.
        public override void Paint()
        {
            // Paint copies the current global toolbar style onto this arrow and also stores it in
            // the fields that SaveObject writes, so the saved file matches what is shown.
            obj.Stroke = PlayFunction.SelectedBorderColor;
            _ForeColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle);
            _LineDashStyle = PlayFunction.SelectedBorderStyle;
            obj.StrokeThickness = PlayFunction.SelectedBorderWidth;
            this._PixelSize = PlayFunction.SelectedBorderWidth;
        }


        public override void Initial()
        {
            base.Initial();
        }




        #region *** Event handlers ***

        /// <summary>
        /// 20120308已改過. PageLoad用的，重新依MyBook.Width, MyBook.Height進行計算之後加進_BoundaryPoint.
        /// </summary>
        /// <param name="parentW">新的頁大小.Width</param>
        /// <param name="parentH">新的頁大小.Height</param>
        /// <param name="offsetX"></param>
        /// <param name="offsetY"></param>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            //Page Resize時，取得一些值才使用這個函式. 
            this.Initial();

            this._ParentWidth = parentW;
            this._ParentHeight = parentH;

            if (obj != null)
            {
                // This reads both linePath[0] and linePath[1], so the list must hold a start point
                // and an end point.
                if (this.linePath.Count > 0)
                {
                    //********* 更改Line的兩端點 *********//
                    double pertX, pertY, x, y;
                    Point p1 = this.linePath[0];
                    Point p2 = this.linePath[1];

                    //先獲得百分比再用新的作點的座標.

                    // 1&2 - 2015.08.06. 1起點 - 指線的起始點. arrow的類型. Set its new location
                    pertX = p1.X / this._InitialTargetSize.Width;
                    pertY = p1.Y / this._InitialTargetSize.Height;
                    x = this._ParentWidth * pertX;
                    y = this._ParentHeight * pertY;
                    // The share is taken against _InitialTargetSize, so that size must still be
                    // the old page size until the end of this method.
                    p1 = new Point(x, y);

                    // 3&4 - 2015.08.06. 2终点 - 指线的终点. arrow的类型. Set its new sie
                    pertX = p2.X / this._InitialTargetSize.Width;
                    pertY = p2.Y / this._InitialTargetSize.Height;
                    x = this._ParentWidth * pertX;
                    y = this._ParentHeight * pertY;
                    p2 = new Point(x, y);

                    // Update path
                    this.linePath[0] = p1;
                    this.linePath[1] = p2;

                    //---------------------------------------------
                    // 使用到箭頭物件設定時. 20120119覺得還是 要使用到 SetProperties(p1, p2)這樣不會跑掉. thanks.
                    this.SetProperties(p1, p2);
                    //---------------------------------------------                   

                    // 5~8.原本「箭頭」設定 - LineArrow's properties 20120119.
                    obj.EndArrow = Microsoft.Expression.Media.ArrowType.Arrow;
                    obj.StartArrow = Microsoft.Expression.Media.ArrowType.NoArrow;
                    obj.ArrowSize = 10;
                    obj.BorderThickness = new Thickness(3);
                    obj.BendAmount = 0;
                }

                // The new size becomes the base for the next rescale. If this ran before the loop
                // above, the shares would come out as 1.
                this._InitialTargetSize.Width = parentW;
                this._InitialTargetSize.Height = parentH;
            }
        }

        /// <summary>
        /// 設定箭頭物件的大小. (繪圖時用. by SetSize, SetProperties兩函式生成箭頭位置與大小後填入相關屬性及save()需要的屬性進去An Array)
        /// </summary>
        /// <param name="p1">座標1 - ViewBox上的相對座標</param>
        /// <param name="p2">座標2 - ViewBox上的相對座標</param>
        public override void SetSize(Point p1, Point p2)
        {
            double w = p2.X - p1.X;
            double h = p2.Y - p1.Y;
            if (w < 0)
            {
                if (st.ScaleX != -1)
                    st.ScaleX = -1;
            }
            else
            {
                if (st.ScaleX != 1)
                    st.ScaleX = 1;
            }
            if (h < 0)
            {
                if (st.ScaleY != -1)
                    st.ScaleY = -1;
            }
            else
            {
                if (st.ScaleY != 1)
                    st.ScaleY = 1;
            }

            obj.Width = Math.Abs(w);                          //設定視圖的寬度.
            obj.Height = Math.Abs(h);                        //設定視圖的高度.

            // The arrow sits at 0,0 inside this panel. Its on-page position is held in OBJ_X and
            // OBJ_Y.
            obj.SetValue(Canvas.LeftProperty, 0d);    //設箭頭矢量圖的座標:X軸(radius)
            obj.SetValue(Canvas.TopProperty, 0d);     //設箭頭矢量圖的座標:Y軸(radius)
            
            //-------------------------------
            // Restore values for saving
            //-------------------------------

            OBJ_X = p1.X;                //設定視圖的座標: X軸
            OBJ_Y = p1.Y;                //設定視圖的座標: Y軸
            OBJ_W = Math.Abs(w);       //設定視圖的寬度.
            OBJ_H = Math.Abs(h);      //設定視圖的高度.

            // DirtyEvent is raised on every call, so callers that redraw on each mouse move raise
            // it once per move.
            if (DirtyEvent != null)
            {
                //Raise event
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }




        /// <summary>
        /// 設定箭頭物件的大小與位置. 找到P1、P2該設定矢量圖(變形後：w,h變長、座標(x,y)位置改變.
        /// </summary>
        /// <param name="p1">座標1</param>
        /// <param name="p2">座標2</param>
        private void SetProperties(Point p1, Point p2)
        {
            double w = p2.X - p1.X;
            double h = p2.Y - p1.Y;

            TransformGroup tg = new TransformGroup();
            ScaleTransform st = new ScaleTransform();
            tg.Children.Add(st);

            if (w < 0)
            {
                st.ScaleX = -1;
                _ScaleX = -1;
            }
            else
            {
                st.ScaleX = 1;
                _ScaleX = 1;
            }
            if (h < 0)
            {
                st.ScaleY = -1;
                _ScaleY = -1;
            }
            else
            {
                st.ScaleY = 1;
                _ScaleY = 1;
            }

            try
            {
                // Layout and the saved values change only when this condition holds. For any other
                // input only _ScaleX and _ScaleY are updated.
                if (p1.X < 9999 && p2.Y < 9999 && p1.X > 0 && p2.X > 0)
                {
                    obj.Width = Math.Abs(w);                          //設定視圖的寬度: 調大
                    obj.Height = Math.Abs(h);                        //設定視圖的高度: 

                    obj.SetValue(Canvas.LeftProperty, p1.X);    //設定視圖的座標: X軸
                    obj.SetValue(Canvas.TopProperty, p1.Y);     //設定視圖的座標: Y軸

                    //視圖的變形：改變左右或上下顛倒的狀況
                    obj.RenderTransform = tg;
                    // Origin (0,0) makes the flip turn around p1, so the mirrored arrow still
                    // starts at p1.
                    obj.RenderTransformOrigin = new Point(0, 0);


                    //-------------------------------
                    // Restore values for saving
                    //-------------------------------
                    this.OBJ_X = p1.X;                //設定視圖的座標: X軸
                    this.OBJ_Y = p1.Y;                //設定視圖的座標: Y軸
                    this.OBJ_W = obj.Width;       //設定視圖的寬度.
                    this.OBJ_H = obj.Height;      //設定視圖的高度.

                    // 20120102 놓친 것 같은 느낌의 Boundary. 記得要更新唷~
                    this._BoundaryPoint.X = this.OBJ_X;
                    this._BoundaryPoint.Y = this.OBJ_Y;
                    this._BoundaryPoint.Width = this.OBJ_W;
                    this._BoundaryPoint.Height = this.OBJ_H;
                }
            }
            catch (Exception)
            {
                //未處理的例外
                throw;
            }
        }




        /// <summary>
        /// Resizing
        /// </summary>
        /// <param name="origin">圖形繪製的起點座標.</param>
        /// <param name="mousePoint">移動時的滑鼠座標. 現用LeftBottom, RightTop傳值進來，而不使用LeftTop, RightDown</param>
        /// <param name="corner">哪個角落</param>
        /// <param name="originW">原始 Boundary.Width，用來計算等比率使用來著.</param>
        /// <param name="originH">原始 Boundary.Height</param>
        public override void Resizing(Point origin, Point mousePoint, PositionCorner corner, double originW, double originH)
        {
            // Only the RightDown and LeftTop corners do anything. Any other corner value changes
            // nothing, but DirtyEvent is still raised.
            if (corner == PositionCorner.RightDown)
            {
                // RightDown keeps the stored start point and moves the end point to the mouse.
                SetSize(new Point(this.OBJ_X, this.OBJ_Y), mousePoint);
            }
            else if (corner == PositionCorner.LeftTop)
            {
                // LeftTop passes the mouse as p1, so the grabbed corner becomes the new origin and
                // origin becomes the end point.
                SetSize(mousePoint, origin);
            }

            if (DirtyEvent != null)
            {
                //Raise event
                this.DirtyEvent(this, EventArgs.Empty);
            }

        }




        /// <summary>
        /// Resizing
        /// </summary>
        /// <param name="originP1">圖形繪製的起點座標. 其實放P1.X, P1.Y就好了. 不必使用到旋轉.</param>
        /// <param name="originP2">圖形繪製的終點座標. </param>
        /// <param name="mouseP">移動時的滑鼠座標.</param>
        /// <param name="corner">哪個角落</param>
        /// <param name="p1Orp2">p1 作基準點移動. 或 p2 作基準點移動.</param>
        public void Resizing(Point originP1, Point originP2, Point mouseP, PositionCorner corner, string p1Orp2)
        {
            //調整上下. mouseP.Y是往下是正，往上是負。
            double subP1_Y = mouseP.Y - originP1.Y;
            double subP2_Y = mouseP.Y - originP2.Y;

            //調整左右. mouseP.X是往右是正，往左是負。
            double subP1_X = mouseP.X - originP1.X;
            double subP2_X = mouseP.X - originP2.X;

            Point newP1 = new Point();
            Point newP2 = new Point();

            //以p1作為endpoint, 相對於p2
            if (p1Orp2 == "p1")
            {
                // 左
                newP1.X = originP1.X + subP1_X;
                newP1.Y = originP1.Y + subP1_Y;

                newP2 = originP2;

            }
            else
            {
                newP1 = originP1;

                // 右
                newP2.X = originP2.X + subP2_X;
                newP2.Y = originP2.Y + subP2_Y;
            }

            //改正投影片上的WhiteboardObject的OBJ_X，OBJ_Y，OBJ_W，OBJ_H. 
            SetSize(newP1, newP2);

            // SetSize has already raised DirtyEvent, so listeners receive it twice for each call.
            if (DirtyEvent != null)
            {
                //Raise event
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }

        #endregion




        #region *** ISaveable ***

        /// <summary>
        /// Load from XML version 2012. (load field 時，重新初始化值在 img tag. 不知道 2008 多媒體講義編輯器有無沿用這個 init . )
        /// 20120403已確認起始化(初始化)的flow去向為何.
        /// </summary>
        /// <param name="el"></param>
        public override void LoadXML(System.Xml.Linq.XElement el)
        {
            // The attributes DashStyle, ScaleX and ScaleY must be present. A missing one throws on
            // .Value, and a value that is not a number makes double.Parse throw.
            base.baseLoadXML(el);

            //Custom方塊.
            this._LineDashStyle = el.Attribute("DashStyle").Value;

            //旋轉.
            this.tg.Children.Add(this.st);
            this.st.ScaleX = double.Parse(el.Attribute("ScaleX").Value);
            this.st.ScaleY = double.Parse(el.Attribute("ScaleY").Value);
            this.RenderTransform = this.tg;

            //---------------------
            // 舊檔案資訊補完 - 為了載入翻新舊檔(FormatterType)
            //---------------------
            if (string.IsNullOrEmpty(this._FormatterType))
            {
                _FormatterType = "ArrowLineObject";
            }
        }

        /// <summary>
        /// Draw XML object onto canvas.
        /// </summary>
        public override void DrawObject()
        {
            // A fresh LineArrow replaces any previous one. The old shape is not removed from
            // Children.
            obj = new LineArrow();

            //文字的顏色
            if (this._ForeColor != null)
            {
                obj.Stroke = DrawingTool.ColorParser(this._ForeColor);
                _LineColor = DrawingTool.ColorParser(this._ForeColor).Color;
            }
            else
            {
                // When there is no stored color the arrow is drawn red, and _LineColor keeps its
                // default of black.
                obj.Stroke = new SolidColorBrush(Colors.Red);
            }

            // Line thickness
            obj.StrokeThickness = _PixelSize;
            // Arrow degree
            obj.BendAmount = 0;

            //將箭頭線物件加入.
            this.Children.Add(obj);
            // Only the size comes from the file here. The position and flip are set on this panel
            // by the base loader and the st transform.
            obj.Width = OBJ_W;
            obj.Height = OBJ_H;

            //線樣式
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);

        }



        #endregion




        #region **

        #region UIAttributeProcessor

        public override void SetBackgroundColor(bool isShow)
        {
            //1019. 畫框.

            if (isShow)
            {
                // The hover highlight shows only when the object allows at least one edit action.
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable)
                {
                    //高亮
                    obj.Stroke = new SolidColorBrush(_BackupgroundColorWhenEnter);
                }
            }
            else
            {
                //MouseOut.
                this.obj.Stroke = DrawingTool.ColorParser(this._ForeColor);

                SolidColorBrush tmp = DrawingTool.ColorParser(this._ForeColor);
                // If the stored color equals ColorParser(0), the stroke falls back to _LineColor,
                // the last color set directly.
                SolidColorBrush tmp2 = DrawingTool.ColorParser(0);

                //檢查畫筆顏色是否為透明
                if (tmp.Color == tmp2.Color)
                    this.obj.Stroke = new SolidColorBrush(_LineColor);
            }

            // A width of 0 would make the arrow invisible, so 3 is used and also kept for later
            // saves.
            if (this._PixelSize == 0)
            {
                //20120204線寬預設值要另讀一份，不然變成我得設定3pt才對得起自己XD
                this._PixelSize = 3;
            }
            this.obj.StrokeThickness = this._PixelSize;
        }



        /// <summary>
        /// 設定物件的寬度為w.
        /// </summary>
        /// <param name="w"></param>
        public override void SetBorderWidth(double w)
        {
            // This action must be recorded
            this._PixelSize = w;
            // 寬度. PixelSize 現只有 width 他處都未引用到
            this.obj.StrokeThickness = this._PixelSize;
            // 20120111target: dash fit with line width. 試w先用line width定線寬的作法沒有不適. #g0700
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(this._LineDashStyle);

            if (DirtyEvent != null)
            {
                //Raise event
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Set border style ex: "dash", "dot", "dashdot", ...
        /// </summary>
        /// <param name="borderStyle"></param>
        public override void SetBorderStyle(string borderStyle)
        {
            // Equal to Click()
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(borderStyle);
            // This action must be recorded
            this._LineDashStyle = borderStyle;

            if (DirtyEvent != null)
            {
                //Raise event
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 設定線條顏色 - 透過 UI memu 使用者操者行為觸發
        /// </summary>
        /// <param name="borderColor"></param>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            //============================================
            // Equal to Click()
            //============================================

            //設定箭頭顏色 SolidColorBrush
            obj.Stroke = borderColor;

            // This action must be recorded
            _LineColor = borderColor.Color;
            // _ForeColor is the ARGB text that gets saved. _LineColor is the fallback used when
            // the saved color is transparent.
            this._ForeColor = DrawingTool.ToArgb(borderColor.Color).ToString();

            if (DirtyEvent != null)
            {
                //Raise event
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }

        #endregion


        /// <summary> 
        /// (***檢查OBJ_W,OBJ_H是什麼座標系統***)
        /// </summary>
        public XElement SaveObject()
        {
            XElement el = new XElement("WhiteboardObject");
            // The base writes the shared fields first. This class adds only the shape tag, the
            // dash style and the flip signs.
            this.SaveObjectBaseInfo(el);

            //-----------
            // 存舊 - start
            //-----------

            //形狀
            el.Add(new XAttribute("ShapeStyle", "ArrowLine"));
            //虛線樣式
            el.Add(new XAttribute("DashStyle", this._LineDashStyle));

            //-----------
            // 存舊 - end
            //-----------

            //旋轉方向紀錄
            el.Add(new XAttribute("ScaleX", this.st.ScaleX));
            el.Add(new XAttribute("ScaleY", this.st.ScaleY));

            return el;
        }

        /// <summary>
        /// 20111204還在模擬找尋之中. 有Point跟Line.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public override void MoveTo(double x, double y)
        {
            // The X setter runs first, then the Y setter. Each calls SetProperties, which
            // refreshes _BoundaryPoint before the next offset is worked out.
            this.ShiftOBJ_X = x;
            this.ShiftOBJ_Y = y;
        }

        /// <summary>
        /// 線條物件被選取的視覺效果
        /// (20120416-若需引入kontra, 則必須改正: 改加「由個別物件實作的 SetSelectedVisual() 函式」)
        /// </summary>
        /// <param name="isSelected">被選/被改變</param>
        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                // Orange only marks the arrow as selected. It is not written to _ForeColor, so
                // deselecting restores the saved color.
                this.obj.Stroke = new SolidColorBrush(Colors.Orange);
            }
            else
            {
                this.obj.Stroke = DrawingTool.ColorParser(this._ForeColor);
            }
        }

        #endregion


        #region E.機率小.不在作用中.

        /// <summary>
        /// Move位置 X
        /// Equal to ObjectBase.OBJ_X
        /// </summary>
        public double ShiftOBJ_X
        {
            get
            {
                return this._BoundaryPoint.X;
            }
            set
            {
                // 取得位移量
                double shift = value - this._BoundaryPoint.X;

                //p1可能離p2更近了，p2可能會改變. 換句話說x值改變一下子，會改到p2. (p2也是個Point)
                Point p1 = this.linePath[0];
                Point p2 = this.linePath[1];

                p1.X = p1.X + shift;
                p2.X = p2.X + shift;

                this.linePath[0] = p1;
                this.linePath[1] = p2;

                //----------------------
                // 執行 Move
                //----------------------
                this.obj.SetValue(Canvas.LeftProperty, this._BoundaryPoint.X);

                // 滑鼠放開時會更新一下line的line_1 line_2兩個座標
                this.SetProperties(p1, p2);
            }
        }
        /// <summary>
        /// Move位置 Y
        /// Equal to ObjectBase.OBJ_Y
        /// </summary>
        public double ShiftOBJ_Y
        {
            get
            {
                return this._BoundaryPoint.Y;
            }
            set
            {
                // 取得位移量
                double shift = value - this._BoundaryPoint.Y;

                //p1可能離p2更近了，p2可能會改變. 換句話說x值改變一下子，會改到p2. (p2也是個Point)
                Point p1 = this.linePath[0];
                Point p2 = this.linePath[1];

                p1.Y = p1.Y + shift;
                p2.Y = p2.Y + shift;

                this.linePath[0] = p1;
                this.linePath[1] = p2;

                //----------------------
                // 執行 Move
                //----------------------
                this.obj.SetValue(Canvas.TopProperty, this._BoundaryPoint.Y);
                //滑鼠放開時會更新一下line的line_1 line_2兩個座標
                this.SetProperties(p1, p2);
            }
        }



        //======================== 1108討論 ========================
        // 準備一個給繪畫用的ZoomRatio>>要用來轉換成1:1座標的值
        // 因為我們const用的是ZoomRatio=0.8
        // 所以
        // (W) 原寬X1.25= 「與 施工畫面內的寬同倍率的 dimension」 - 這樣剛好跟白板功能歸化起來. thanks.
        //      X1.25 是用於目前定義的aj播放「執行層」
        // (H) 原高X1.25= 「與 施工畫面內的高同倍率的 dimension」
        //=================== 寬高值表示法 -- testing success ======================= 

        /// <summary>
        /// (為了表示2011.11.04的寬高值表示法) 不知還要不要用~~~~
        /// </summary>
        public double pScaleX
        {
            // This returns the flip sign (-1 or 1) that SetProperties recorded most recently.
            get { return _ScaleX; }
            set { _ScaleX = value; }
        }
        /// <summary>
        /// (為了表示2011.11.04的寬高值表示法) 不知還要不要用~~~~
        /// </summary>
        public double pScaleY
        {
            get { return _ScaleY; }
            set { _ScaleY = value; }
        }

        /// <summary>
        /// 20111121 // 呼叫這個method, 因為維持1115之前的原樣. pScaleX<--->_ScaleX在這個class沒有其他引用方式，故這樣解決問題避開使用到pSclaeX.
        /// </summary> 
        private double _ScaleX;
        /// <summary>
        /// 呼叫這個method, 因為維持1115之前的原樣
        /// </summary>
        private double _ScaleY;

        #endregion


    }
}
