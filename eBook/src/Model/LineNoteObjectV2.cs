/*
 * Implements a freehand pen stroke on the whiteboard: a WPF Polyline inside this object, plus a
 * red dot at the stroke's middle point that shows or hides an attached TextObjectV3 note. A live
 * stroke is built by the Polyline constructor from the current PlayFunction pen settings, grown
 * through AddPoint, then finished by EndDraw. EndDraw shifts the points to local coordinates and
 * positions the object on the Canvas. A saved stroke is rebuilt by the XElement constructor:
 * base.LoadXML, then LoadXML fills linePath, then DrawObject builds the polyline, dot and note.
 * SaveObject writes back the attributes and points that LoadXML reads. Resizing scales from the
 * snapshot taken by SavePoint, so SavePoint must run before a resize drag.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Ink;
using System.Windows.Shapes;
using System.Windows.Input;
using eBook;
using eBook.Utility;
using eBook.Model.ObjectV2;
using Media = System.Windows.Media;

namespace eBook.Model
{
    //畫筆物件
    public class LineNoteObjectV2 : WhiteboardObjectBaseV2, ISaveable
    {
        /// <summary>
        /// The rendered stroke. It is null until the Polyline constructor or DrawObject assigns it,
        /// and almost every method dereferences it.
        /// </summary>
        private Polyline obj = null;
        /// <summary>
        /// Sentinel extremes. SetProperties resets all four before each scan so that real point
        /// coordinates replace them.
        /// </summary>
        private double leftLimit = 9999;    //畫筆物件路徑點座標x的最小值
        private double rightLimit = -9999;
        private double topLimit = 9999;     //畫筆物件路徑點座標y的最小值
        private double bottomLimit = -9999;
        /// <summary>
        /// Name of the dash style. It is passed to PlayFunction.BorderStyleDefinition to get the
        /// StrokeDashArray and saved as the DashStyle attribute.
        /// </summary>
        private string _LineDashStyle = "Solid";             //畫筆物件虛實線形態
        /// <summary>
        /// Plain colour of the stroke. SetBackgroundColor falls back to it when _ForeColor parses
        /// to the same colour as ColorParser(0).
        /// </summary>
        private Media.Color _LineColor = Media.Colors.Black;   //畫筆物件顏色
        /// <summary>
        /// Note content read from the Rtf attribute in LoadXML; DrawObject applies it to the note
        /// after MarginFilter.
        /// </summary>
        private string rtfXaml;
        /// <summary>
        /// The note shown and hidden by the red dot. EndDraw or DrawObject creates it, and
        /// SaveObject reads its Xaml.
        /// </summary>
        private TextObjectV3 tov3;

        /// <summary>
        /// Working copy of the points. LoadXML appends to it, and the LinePath getter, ReScaling
        /// and SetProperties rebuild it from obj.Points.
        /// </summary>
        protected List<System.Windows.Point> linePath = new List<System.Windows.Point>();
        /// <summary>
        /// Snapshot taken by SavePoint. Resizing always rescales from it, so a series of drag
        /// events does not compound.
        /// </summary>
        private List<System.Windows.Point> orgLinepath;

        /// <summary>
        /// Exposes _BoundaryPoint, which SetProperties fills with the bounding box of the current
        /// points.
        /// </summary>
        public Rect BoundaryPoint
        {
            get
            {
                return this._BoundaryPoint;
            }
            set
            {
                this._BoundaryPoint = value;
            }
        }
        //畫筆物件X軸座標(基準點為左上角)
        public override double ClickedX
        {
            // Stored in the base field Clicked_X.
            get { return Clicked_X; }
            set { Clicked_X = value; }
        }
        //畫筆物件Y軸座標(基準點為左上角)
        public override double ClickedY
        {
            get { return Clicked_Y; }
            set { Clicked_Y = value; }
        }

        
        //畫筆物件路徑點
        public List<System.Windows.Point> LinePath
        {
            get
            {
                // Each read rebuilds a new list from obj.Points, so callers get a copy that later
                // edits to the polyline do not touch. It also overwrites the linePath field and
                // needs obj to be set.
                linePath = new List<System.Windows.Point>();
                foreach (System.Windows.Point p in obj.Points)
	            {
		            linePath.Add(p);
	            }
                return linePath;
            }
            // The setter replaces only the field; the polyline changes only when DrawObject copies
            // linePath into it.
            set { linePath = value; } 
        }

        //建構線條
        public LineNoteObjectV2()
        {

        }

        /// <summary>
        /// 建構線條物件
        /// </summary>
        /// <param name="line"></param>
        public LineNoteObjectV2(Polyline line)
        {
            // Adopts the caller's polyline and styles it with the currently selected pen colour,
            // width and border style.
            obj = line;
            ((Shape)this.obj).Stroke = PlayFunction.SelectedBorderColor;
            this._PixelSize = PlayFunction.SelectedBorderWidth;
            ((Shape)this.obj).StrokeThickness = this._PixelSize;
            ((Shape)this.obj).StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle); //虛實線
            // The polyline becomes a child of this object, so it is drawn inside it.
            base.Children.Add(this.obj);

            // A pen stroke starts with moving, sizing and changing all disabled.
            this.IsMoveable = false;
            this.IsSizeable = false;
            this.IsChangeable = false;
            // Opacity is applied only while the global opacity option is on.
            if (PlayFunction.isOpacity)
                base.Opacity = PlayFunction.opacityRate;
            this._FormatterType = "LineNoteObject";
            // The identifier is an MD5 hash of the prefix plus a new GUID, so each new stroke gets
            // its own id.
            this._Identifier = MD5Core.GetHashString("LineNoteObject" + Guid.NewGuid().ToString());
            // The colour is kept as an ARGB string; DrawObject, SetBackgroundColor and
            // SwitchSelectedStyle parse it back with ColorParser.
            this._ForeColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();//線條顏色
            this._LineColor = PlayFunction.SelectedBorderColor.Color;
            this._LineDashStyle = "Solid";
            this._BackColor = DrawingTool.ToArgb(Media.Colors.Transparent).ToString();
            // The name carries the current time as text.
            this._Name = "LineNoteObject" + DateTime.Now.ToString();
            this._IsSelected = "0";                     //"true(1), false(0)"
            this._LayerIndex = 1;
            this._OrderIndex = 1;
            this._Visible = "true";                     //"true, false"
        }

        /// <summary>
        /// Order matters: the base load and LoadXML must supply linePath, _ForeColor, _PixelSize
        /// and the dash style before DrawObject builds the visuals.
        /// </summary>
        public LineNoteObjectV2(XElement el)
        {
            base.LoadXML(el);
            LoadXML(el);
            DrawObject();
        }

        /// <summary>
        /// Reapplies the current global pen selection to this existing stroke and updates the
        /// stored fields, so a later save matches. DirtyEvent is not raised here.
        /// </summary>
        public override void Paint()
        {
            ((Shape)this.obj).Stroke = PlayFunction.SelectedBorderColor;
            this._ForeColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();//設定線條顏色
            ((Shape)this.obj).StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle);//設定虛實線
            this._LineDashStyle = PlayFunction.SelectedBorderStyle;
            ((Shape)this.obj).StrokeThickness = PlayFunction.SelectedBorderWidth;
            this._PixelSize = PlayFunction.SelectedBorderWidth;
        }
     
        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// Maps each point proportionally from _InitialTargetSize to the new parent size. With an
        /// initial width of 800 and a new width of 1200, for example, X 200 has ratio 0.25 and
        /// becomes 300. If obj is null, only the parent size fields change.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            Initial();
            this._ParentWidth = parentW;
            this._ParentHeight = parentH;
            if (obj != null)
            {
                // Copy first, because obj.Points is cleared and then refilled from this copy.
                linePath = new List<System.Windows.Point>();
                foreach (System.Windows.Point p in obj.Points)
                {
                    linePath.Add(p);
                }
                ((PresentationFrameworkCollection<System.Windows.Point>)this.obj.Points).Clear();

                foreach (System.Windows.Point item in linePath)
                {
                    double oriWidthRatio = item.X / _InitialTargetSize.Width;
                    double oriHeightRaio = item.Y / _InitialTargetSize.Height;
                    double newX = _ParentWidth * oriWidthRatio;
                    double newY = _ParentHeight * oriHeightRaio;

                    System.Windows.Point newP = new System.Windows.Point();
                    newP.X = newX;
                    newP.Y = newY;
                    ((PresentationFrameworkCollection<System.Windows.Point>)this.obj.Points).Add(newP); //路徑點加到畫筆物件路徑點集合中
                }

                // Recomputes linePath and the bounding box from the rescaled points.
                this.SetProperties();
                // The new size becomes the reference, so the next call scales relative to this one
                // and not to the first size.
                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;
            }
        }

        /// <summary>
        /// Must be called before a resize drag. Because the LinePath getter returns a fresh list,
        /// later changes to obj.Points leave the snapshot intact.
        /// </summary>
        public override void SavePoint()
        {
            orgLinepath = this.LinePath;
        }
        /// <summary>
        /// p1 is the press point and p2 the current pointer position. The new size is the original
        /// size plus or minus the drag change, and each snapshot point is scaled by
        /// newSize/originSize on the axes the handle affects. For example, Right with originW 100
        /// and a drag from X 50 to X 80 gives newW 130, so a point at X 40 moves to 52.
        /// </summary>
        public override void Resizing(System.Windows.Point p1, System.Windows.Point p2, PositionCorner corner, double originW, double originH)
        {
            // Axes that the chosen handle does not affect keep the current OBJ_W or OBJ_H.
            double newW = OBJ_W;
            double newH = OBJ_H;
            double changesW = p2.X - p1.X;
            double changesH = p2.Y - p1.Y;

            switch (corner)
            {
                case PositionCorner.Bottom:
                    newH = originH + changesH;
                    // The method returns before clearing, so the points and size stay at the last
                    // accepted state.
                    if (newH <= 10)//最小不能小於10(無限制則物件會消失)
                        return;

                    // Rebuilt from orgLinepath rather than from the current points, so every event
                    // scales from the same snapshot.
                    this.obj.Points.Clear();
                    foreach (System.Windows.Point p in orgLinepath)
                    {
                        System.Windows.Point newP;
                        double tmpymid = p.Y / originH * newH;
                        newP = new System.Windows.Point(p.X, tmpymid);
                        this.obj.Points.Add(newP);
                    }

                    this.OBJ_H = newH;
                    break;
                case PositionCorner.Top:
                    // Dragging the top edge up gives a negative change and grows the height:
                    // originH 100 with changesH -20 gives 120.
                    newH = originH - changesH;
                    if (newH <= 10)//最小不能小於10(無限制則物件會消失)
                        return;
                    this.obj.Points.Clear();
                    foreach (System.Windows.Point p in orgLinepath)
                    {   
                        System.Windows.Point newP;
                        double tmpymid = p.Y / originH * newH;
                        newP = new System.Windows.Point(p.X, tmpymid);
                        this.obj.Points.Add(newP);
                    }

                    this.OBJ_H = newH;
                    // The top edge follows the pointer.
                    this.OBJ_Y = p2.Y;
                    break;
                case PositionCorner.Left:
                    // Dragging the left edge leftwards gives a negative change and grows the
                    // width.
                    newW = originW - changesW;
                    // Writes the computed width and the change to the debug output.
                    System.Diagnostics.Debug.WriteLine(newW + " " + changesW);
                    if (newW <= 10)//最小不能小於10(無限制則物件會消失)
                        return;
                    this.obj.Points.Clear();
                    foreach (System.Windows.Point p in orgLinepath)
                    {
                        System.Windows.Point newP;
                        double tmpxmid = p.X / originW * newW;
                        newP = new System.Windows.Point(tmpxmid, p.Y);
                        this.obj.Points.Add(newP);
                    }
                    this.OBJ_W = newW;

                    this.OBJ_X = p2.X;
                    break;
                case PositionCorner.Right:
                    newW = originW + changesW;
                    if (newW <= 10)//最小不能小於10(無限制則物件會消失)
                        return;
                    this.obj.Points.Clear();
                    foreach (System.Windows.Point p in orgLinepath)
                    {
                        double tmpxmid = p.X / originW * newW;
                        System.Windows.Point newP = new System.Windows.Point(tmpxmid, p.Y);
                        this.obj.Points.Add(newP);
                    }

                    this.OBJ_W = newW;
                    break;
                case PositionCorner.LeftTop:
                    // Both axes change; if either would fall to 10 or below, the whole event is
                    // ignored.
                    newW = originW - changesW;
                    newH = originH - changesH;
                    if (newW <= 10 || newH <= 10)//最小不能小於10(無限制則物件會消失)
                        return;

                    this.obj.Points.Clear();
                    foreach (System.Windows.Point p in orgLinepath)
                    {
                        System.Windows.Point newP;
                        double tmpxmid = p.X / originW * newW;
                        double tmpymid = p.Y / originH * newH;
                        newP = new System.Windows.Point(tmpxmid, tmpymid);
                        this.obj.Points.Add(newP);
                    }

                    this.OBJ_W = newW;
                    this.OBJ_H = newH;

                    // Both the left and top edges follow the pointer.
                    this.OBJ_X = p2.X;
                    this.OBJ_Y = p2.Y;
                    break;
                case PositionCorner.RightTop:
                    // Width grows to the right and height from the top, so only Y follows the
                    // pointer.
                    newW = originW + changesW;
                    newH = originH - changesH;
                    if (newW <= 10 || newH <= 10)//最小不能小於10(無限制則物件會消失)
                        return;

                    this.obj.Points.Clear();
                    foreach (System.Windows.Point p in orgLinepath)
                    {
                        System.Windows.Point newP;
                        double tmpxmid = p.X / originW * newW;
                        double tmpymid = p.Y / originH * newH;
                        newP = new System.Windows.Point(tmpxmid, tmpymid);
                        this.obj.Points.Add(newP);
                    }

                    this.OBJ_W = newW;
                    this.OBJ_H = newH;
                    this.OBJ_Y = p2.Y;
                    break;
                case PositionCorner.LeftDown:
                    // Width grows from the left and height downwards, so only X follows the
                    // pointer.
                    newW = originW - changesW;
                    newH = originH + changesH;
                    if (newW <= 10 || newH <= 10)//最小不能小於10(無限制則物件會消失)
                        return;

                    this.obj.Points.Clear();
                    foreach (System.Windows.Point p in orgLinepath)
                    {
                        System.Windows.Point newP;
                        double tmpxmid = p.X / originW * newW;
                        double tmpymid = p.Y / originH * newH;
                        newP = new System.Windows.Point(tmpxmid, tmpymid);
                        this.obj.Points.Add(newP);
                    }

                    this.OBJ_W = newW;
                    this.OBJ_H = newH;
                    this.OBJ_X = p2.X;
                    break;
                case PositionCorner.RightDown:
                    // Grows right and down, so the position does not change.
                    newW = originW + changesW;
                    newH = originH + changesH;
                    if (newW <= 10 || newH <= 10)//最小不能小於10(無限制則物件會消失)
                        return;

                    this.obj.Points.Clear();
                    foreach (System.Windows.Point p in orgLinepath)
                    {
                        System.Windows.Point newP;
                        double tmpxmid = p.X / originW * newW;
                        double tmpymid = p.Y / originH * newH;
                        newP = new System.Windows.Point(tmpxmid, tmpymid);
                        this.obj.Points.Add(newP);
                    }

                    this.OBJ_W = newW;
                    this.OBJ_H = newH;

                    break;
            }
        }

        

        /// <summary>
        /// 於OnMouseMove()方法中呼叫，新增移動時的路徑點
        /// </summary>
        /// <param name="p1">畫筆物件路徑點</param>
        public void AddPoint(System.Windows.Point p1)
        {
            // Points arrive in the coordinates the caller uses until EndDraw moves them to the
            // local origin.
            this.obj.Points.Add(p1);
        }

        /// <summary>
        /// 結束線條繪製
        /// </summary>
        public void EndDraw()
        {
            // Scans for the extremes, starting the minimums at int.MaxValue and the maximums at 0.
            double miny = 2147483647, maxy = 0, minx = 2147483647, maxx = 0;
            //計算線條路徑X及Y極值點
            for (int i = 0; i < this.obj.Points.Count; i++)
            {
                if (this.obj.Points[i].X < minx)
                    minx = this.obj.Points[i].X;
                if (this.obj.Points[i].X > maxx)
                    maxx = this.obj.Points[i].X;
                if (this.obj.Points[i].Y < miny)
                    miny = this.obj.Points[i].Y;
                if (this.obj.Points[i].Y > maxy)
                    maxy = this.obj.Points[i].Y;
            }

            //重新調整路徑點
            System.Windows.Media.PointCollection pnts = new System.Windows.Media.PointCollection();
            // Every point is shifted by (minx, miny), and the object's Canvas Left and Top take
            // that offset. For example, (120,50) and (180,90) become (0,0) and (60,40), with Left
            // 120, Top 50, Width 60 and Height 40.
            foreach (System.Windows.Point item in this.obj.Points)
            {
                System.Windows.Point p = item;
                p.X -= minx;
                p.Y -= miny;

                pnts.Add(p);
            }

            // A new collection is filled and assigned instead of editing obj.Points while
            // enumerating it.
            this.obj.Points = pnts;
            base.SetValue(Canvas.TopProperty, miny);//設定於Canvas中y座標
            base.SetValue(Canvas.LeftProperty, minx);//設定於Canvas中x座標
            base.Width = maxx - minx;
            base.Height = maxy - miny;

            //新增點以供移動
            Ellipse ell = new Ellipse();
            // The dot's top-left corner sits StrokeThickness+5 above and to the left of the middle
            // point, at index Count/2; with 5 points that is index 2.
            ell.Fill = new SolidColorBrush(Colors.Red);//設定圓點顏色為紅色
            //將圓點設定於線條中心
            ell.SetValue(Canvas.LeftProperty, (this.obj.Points[(this.obj.Points.Count / 2)].X - this.obj.StrokeThickness - 5));
            ell.SetValue(Canvas.TopProperty, (this.obj.Points[(this.obj.Points.Count / 2)].Y - this.obj.StrokeThickness - 5));
            ell.Width = this.obj.StrokeThickness + 10;
            ell.Height = this.obj.StrokeThickness + 10;
            this.Children.Add(ell);
            // Clicking the dot toggles the note.
            ell.MouseLeftButtonDown +=new MouseButtonEventHandler(ellipse_MouseLeftButtonDown);
            
            //加入文字物件
            tov3 = new TextObjectV3();
            tov3.SetSize(new System.Windows.Point(this.obj.Points[(this.obj.Points.Count / 2)].X - this.obj.StrokeThickness - 80,
                                                this.obj.Points[(this.obj.Points.Count / 2)].Y - this.obj.StrokeThickness + 37), 
                         new System.Windows.Point(this.obj.Points[(this.obj.Points.Count / 2)].X - this.obj.StrokeThickness + 80,
                                                  this.obj.Points[(this.obj.Points.Count / 2)].Y - this.obj.StrokeThickness + 157));
            tov3.IsMoveable = false;
            tov3.IsSizeable = false;
            tov3.IsChangeable = false;
            this.Children.Add(tov3);
        }

        /// <summary>
        /// A Collapsed note becomes Visible; any other state becomes Collapsed.
        /// </summary>
        void ellipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (tov3.Visibility == Visibility.Collapsed)
            {
                tov3.Visibility = Visibility.Visible;
            }
            else
            {
                tov3.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 取得線條功能屬性
        /// </summary>
        public void SetProperties()
        {
            // Resets linePath and the four limits, then scans the points. With no points, linePath
            // stays empty and _BoundaryPoint keeps its old value.
            linePath = new List<System.Windows.Point>();
            leftLimit = 9999;    //畫筆物件路徑點座標x的最小值
            rightLimit = -9999;
            topLimit = 9999;     //畫筆物件路徑點座標y的最小值
            bottomLimit = -9999;
            if (this.obj.Points.Count > 0)
            {
                foreach (System.Windows.Point p in obj.Points)
                {
                    // With points (3,7) and (10,2), the bounds are X 3, Y 2, width 7 and height 5.
                    if (p.X <= leftLimit)
                        leftLimit = p.X;
                    if (p.X >= rightLimit)
                        rightLimit = p.X;
                    if (p.Y <= topLimit)
                        topLimit = p.Y;
                    if (p.Y >= bottomLimit)
                        bottomLimit = p.Y;

                    linePath.Add(p);
                }

                _BoundaryPoint.X = leftLimit;
                _BoundaryPoint.Y = topLimit;
                _BoundaryPoint.Width = rightLimit - leftLimit;
                _BoundaryPoint.Height = bottomLimit - topLimit;
            }
        }


        /// <summary>
        /// 讀取線條XML檔
        /// </summary>
        /// <param name="el">XML位置</param>
        public override void LoadXML(XElement el)
        {
            // Reads the DashStyle and Rtf attributes and the X and Y of each Points/Point. If any
            // of these is missing, the access throws; double.Parse uses the current culture and
            // throws on malformed text.
            baseLoadXML(el);
            this._LineDashStyle = el.Attribute("DashStyle").Value;//虛實線
            this.rtfXaml = el.Attribute("Rtf").Value;
            var points = el.Element("Points").Elements("Point");
            foreach (var xml in points)
            {
                System.Windows.Point p = new System.Windows.Point();
                p.X = double.Parse(xml.Attribute("X").Value);
                p.Y = double.Parse(xml.Attribute("Y").Value);
                // Appends without clearing, so points already in linePath stay in front.
                linePath.Add(p); //取回繪製的路徑點
            }

            // Supplies a formatter type when the loaded data left it empty.
            if (string.IsNullOrEmpty(this._FormatterType))
            {
                this._FormatterType = "BrushObject";
            }
        }

        /// <summary>
        /// 繪製畫筆物件
        /// </summary>
        public override void DrawObject()
        {
            //建構新線條路徑
            obj = new Polyline();
           
            // During live drawing, the stored points are dropped and the polyline starts empty.
            if (IsUserDrawing)
                linePath = new List<System.Windows.Point>();

            //設定線條顏色
            if (_ForeColor != null)
            {
                ((Shape)this.obj).Stroke = DrawingTool.ColorParser(_ForeColor);//設定顏色
                // When there is no saved colour, the stroke falls back to red.
                _LineColor = DrawingTool.ColorParser(_ForeColor).Color;
            }
            else
            {
                ((Shape)this.obj).Stroke = new SolidColorBrush(Media.Colors.Red);
            }

            //設定筆大小
            if (_PixelSize == 0)                //畫筆物件尚未初始化(設為線條大小為1)
                _PixelSize = 1;
            ((Shape)this.obj).StrokeThickness = _PixelSize;

            //增加線條路徑
            if (this.linePath.Count > 0)
            {
                ((PresentationFrameworkCollection<System.Windows.Point>)this.obj.Points).Clear();
                // Copies the loaded points into the new polyline.
                foreach (System.Windows.Point item in linePath)
                {
                    ((PresentationFrameworkCollection<System.Windows.Point>)this.obj.Points).Add(item); //路徑點加到畫筆物件路徑點集合中
                }
            }
            base.Children.Add(this.obj);
            this.IsMoveable = false;
            this.IsSizeable = false;
            this.IsChangeable = false;
            ((Shape)this.obj).StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);//設定虛實線

            // With no points there is no middle point for the dot and the note.
            if (this.obj.Points.Count == 0)
                return;


            //新增點以供移動
            Ellipse ell = new Ellipse();
            // Dot placement and size follow the same rule as in EndDraw.
            ell.Fill = new SolidColorBrush(Colors.Red);//設定圓點顏色為紅色
            //將圓點設定於線條中心
            ell.SetValue(Canvas.LeftProperty, (this.obj.Points[(this.obj.Points.Count / 2)].X - this.obj.StrokeThickness - 5));
            ell.SetValue(Canvas.TopProperty, (this.obj.Points[(this.obj.Points.Count / 2)].Y - this.obj.StrokeThickness - 5));
            ell.Width = this.obj.StrokeThickness + 10;
            ell.Height = this.obj.StrokeThickness + 10;
            this.Children.Add(ell);
            ell.MouseLeftButtonDown += new MouseButtonEventHandler(ellipse_MouseLeftButtonDown);
            
            //加入文字物件
            tov3 = new TextObjectV3();
            tov3.SetSize(new System.Windows.Point(this.obj.Points[(this.obj.Points.Count / 2)].X - this.obj.StrokeThickness - 80,
                                                this.obj.Points[(this.obj.Points.Count / 2)].Y - this.obj.StrokeThickness + 37),
                         new System.Windows.Point(this.obj.Points[(this.obj.Points.Count / 2)].X - this.obj.StrokeThickness + 80,
                                                  this.obj.Points[(this.obj.Points.Count / 2)].Y - this.obj.StrokeThickness + 157));
            tov3.IsMoveable = false;
            tov3.IsSizeable = false;
            tov3.IsChangeable = false;
            // The note gets the saved content and starts collapsed, so a loaded note stays hidden
            // until its dot is clicked.
            tov3.rtf.Xaml = this.rtfXaml.MarginFilter();
            tov3.Visibility = System.Windows.Visibility.Collapsed;
            this.Children.Add(tov3);
            
        }

        /// <summary>
        /// 加入及移除滑鼠移入、離開事件
        /// </summary>
        /// <param name="isDo">設定開啟及關閉兩種事件，滑鼠移入及離開畫筆物件時顯示框之顏色</param>
        public void CombineEvents(bool isDo)
        {
            // Removing before adding keeps the handlers from being attached twice on repeated
            // calls.
            if (isDo)
            {
                this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
                this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
                this.MouseEnter += new MouseEventHandler(OnMouseEnter);
                this.MouseLeave += new MouseEventHandler(OnMouseLeave);
            }
            else
            {
                this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
                this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            }
        }

        /// <summary>
        /// Updates the width, reapplies the stored dash style, and raises DirtyEvent if anyone is
        /// listening.
        /// </summary>
        public override void SetBorderWidth(double w)
        {

            _PixelSize = w;
            ((Shape)this.obj).StrokeThickness = _PixelSize;
            ((Shape)this.obj).StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);//設定虛實線

            if (this.DirtyEvent != null)
            {
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 滑鼠移入事件
        /// </summary>
        /// <param name="sender">當前物件</param>
        /// <param name="e">EventArgs</param>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Reports this object as the one under the pointer; OnMouseLeave reports null.
            if (this.GetPriorityEvent != null)
            {
                GetPriorityEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 滑鼠離開事件
        /// </summary>
        /// <param name="sender">當前物件</param>
        /// <param name="e">EventArgs</param>
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (this.GetPriorityEvent != null)
            {
                GetPriorityEvent(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 設定畫筆物件背景是否顯示(圖層鎖定時滑鼠移入暫時會有顯示圖樣色紅色)
        /// </summary>
        /// <param name="isShow">圖層鎖定時顯示圖樣</param>
        public override void SetBackgroundColor(bool isShow)
        {
            // When shown and any edit flag is set, the stroke takes the hover colour. Otherwise it
            // goes back to _ForeColor, or to _LineColor when _ForeColor matches ColorParser(0). A
            // zero width becomes 3 here.
            if (isShow)//圖層鎖定時
            {
                if ((this._IsSizeable || this._IsMoveable || this._IsEraseable || this._IsChangeable))	//滑鼠移入時顏色變化
                {
                    ((Shape)this.obj).Stroke = new SolidColorBrush(this._BackupgroundColorWhenEnter);
                }
                
            }
            else//圖層解除時
            {
                ((Shape)this.obj).Stroke = DrawingTool.ColorParser(this._ForeColor);
                SolidColorBrush borderColor = DrawingTool.ColorParser(this._ForeColor);
                SolidColorBrush backupBorderColor = DrawingTool.ColorParser(0);
                if (borderColor.Color == backupBorderColor.Color)//透明色
                {
                    ((Shape)this.obj).Stroke = new SolidColorBrush(this._LineColor);
                }
            }
            if (this._PixelSize == 0)
                this._PixelSize = 3;
            ((Shape)this.obj).StrokeThickness = this._PixelSize;
        }

        /// <summary>
        /// 改變邊框樣式
        /// </summary>
        /// <param name="borderStyle">邊框樣式</param>
        public override void SetBorderStyle(string borderStyle)
        {
            ((Shape)this.obj).StrokeDashArray = PlayFunction.BorderStyleDefinition(borderStyle);
            // The style name is stored so that SaveObject and SetBorderWidth use it.
            this._LineDashStyle = borderStyle;

            if (this.DirtyEvent != null)
            {
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }

        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            ((Shape)this.obj).Stroke = borderColor;
            // Both colour fields are updated so that SetBackgroundColor and saving see the new
            // colour.
            this._LineColor = borderColor.Color;//畫筆顏色
            this._ForeColor = DrawingTool.ToArgb(borderColor.Color).ToString();
             
            if (this.DirtyEvent != null)
            {
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 儲存畫筆物件元件
        /// </summary>
        /// <returns></returns>
        public XElement SaveObject()
        {
                // Writes the base info, the note's Xaml as Rtf, ShapeStyle "Brush", DashStyle and
                // a Points child, which is what LoadXML reads back. It reads tov3, which only
                // EndDraw or DrawObject with points creates.
                XElement xe = new XElement("WhiteboardObject");
                SaveObjectBaseInfo(xe);

                xe.Add(new XAttribute("Rtf", tov3.rtf.Xaml));
                //新增畫筆物件特性
                xe.Add(new XAttribute("ShapeStyle", "Brush"));
                xe.Add(new XAttribute("DashStyle", this._LineDashStyle));
                
                //新增儲存畫筆物件路徑點方法
                xe.Add(SaveLinePath());

                return xe;
         }

        /// <summary>
        /// 儲存畫筆物件路徑點集合
        /// </summary>
        /// <returns></returns>
        public XElement SaveLinePath()
        {
            // Writes obj.Points, which are in local coordinates once EndDraw or loading has run.
            XElement xs = new XElement("Points");
            foreach (System.Windows.Point p in obj.Points)
            {
                XElement xp = new XElement("Point");
                xp.Add(new XAttribute("X", p.X));
                xp.Add(new XAttribute("Y", p.Y));
                xs.Add(xp);
            }
            return xs;
        }

        /// <summary>
        /// 由路徑點集合繪製畫筆物件
        /// </summary>
        /// <param name="linepathlist"></param>
        private void DrawObject(List<System.Windows.Point> linepathlist)
        {
            //建構新線條路徑
            obj = new Polyline();
            // linePath ends up referencing the caller's list itself.
            linePath = new List<System.Windows.Point>();
            linePath = linepathlist;

            //設定線條顏色
            if (_ForeColor != null)
            {
                ((Shape)this.obj).Stroke = DrawingTool.ColorParser(_ForeColor);//設定顏色
                _LineColor = DrawingTool.ColorParser(_ForeColor).Color;
            }
            else
            {
                ((Shape)this.obj).Stroke = new SolidColorBrush(Media.Colors.Red);
            }

            //設定筆大小
            if (_PixelSize == 0)                //畫筆物件尚未初始化(設為線條大小為1)
                _PixelSize = 1;
            ((Shape)this.obj).StrokeThickness = _PixelSize;

            if (this.linePath.Count > 0)
            {
                ((PresentationFrameworkCollection<System.Windows.Point>)this.obj.Points).Clear();
                // The foreach keeps enumerating the caller's list, even though SetProperties
                // replaces the linePath field on every pass.
                foreach (System.Windows.Point item in linePath)
                {
                    ((PresentationFrameworkCollection<System.Windows.Point>)this.obj.Points).Add(item); //路徑點加到畫筆物件路徑點集合中
                    SetProperties();
                }
            }
            this.Children.Add(this.obj);
            ((Shape)this.obj).StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);//設定虛實線

        }

        /// <summary>
        /// Only the base position values change; the points are not touched.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            OBJ_X = x;
            OBJ_Y = y;
        }

        /// <summary>
        /// 設定線條縮放時顏色
        /// true:物件啟動Selected項目，呈現橘色
        /// false:物件回復原本顏色
        /// </summary>
        /// <param name="isSelected"></param>
        public void SwitchSelectedStyle(bool isSelected)
        {
            // Orange while selected; otherwise the colour parsed from _ForeColor.
            if (isSelected)
            {
                ((Shape)this.obj).Stroke = new SolidColorBrush(Media.Colors.Orange);
            }
            else
            {
                ((Shape)this.obj).Stroke = DrawingTool.ColorParser(_ForeColor);
            }
        }
    }
}
