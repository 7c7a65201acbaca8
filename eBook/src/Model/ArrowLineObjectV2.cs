/*
 * Wraps a LineArrow shape as a savable whiteboard arrow whose two endpoints live in linePath and
 * whose bounds live in OBJ_X/OBJ_Y/OBJ_W/OBJ_H and _BoundaryPoint. The shape is always drawn with
 * a positive width and height, and a scale of -1 on an axis mirrors it when the end lies left of
 * or above the start. SetSize mirrors the whole object through st, while SetProperties mirrors
 * only the inner shape and also updates the boundary. Moves, rescaling and endpoint drags all pass
 * through one of these two methods, and most setters raise DirtyEvent. SaveObject writes the
 * attributes that LoadXML later reads back.
 */
using GifImageLib;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using eBook.Utility;
using Microsoft.Expression.Controls;

namespace eBook.Model
{
    public class ArrowLineObjectV2 : WhiteboardObjectBaseV2, ISaveable
    {
        public override double ClickedX { get { return Clicked_X; } set { Clicked_X = value; } }
        public override double ClickedY { get { return Clicked_Y; } set { Clicked_Y = value; } }

        /// <summary>
        /// The drawn arrow; most methods dereference it, so it must be set by the LineArrow
        /// constructor or by DrawObject before they run.
        /// </summary>
        protected LineArrow obj = null;
        /// <summary>
        /// Index 0 is the start and index 1 is the arrow end; the move setters and ReScaling read
        /// both indexes.
        /// </summary>
        protected List<Point> linePath = new List<Point>();
        private string _LineDashStyle = "Solid";
        private Color _LineColor = Colors.Black;
        public List<Point> LinePath { get { return linePath; } set { linePath = value; } }
        public LineArrow ObjArrow { get { return obj; } set { obj = value; } }

        /// <summary>
        /// Moves both endpoints by the gap between the new value and the current boundary X, e.g.
        /// boundary 100 and value 130 shift each X by 30; SetProperties then recomputes the
        /// boundary, so a second call with 130 moves nothing.
        /// </summary>
        public double ShiftOBJ_X { get { return _BoundaryPoint.X; } set { double offsetX = value - _BoundaryPoint.X; var p1 = linePath[0]; var p2 = linePath[1]; p1.X += offsetX; p2.X += offsetX; linePath[0] = p1; linePath[1] = p2; obj.SetValue(Canvas.LeftProperty, _BoundaryPoint.X); SetProperties(p1, p2); } }
        public double ShiftOBJ_Y { get { return _BoundaryPoint.Y; } set { double offsetY = value - _BoundaryPoint.Y; var p1 = linePath[0]; var p2 = linePath[1]; p1.Y += offsetY; p2.Y += offsetY; linePath[0] = p1; linePath[1] = p2; obj.SetValue(Canvas.TopProperty, _BoundaryPoint.Y); SetProperties(p1, p2); } }

        /// <summary>
        /// Holds the mirror sign set by SetProperties (1 or -1); SaveObject stores st.ScaleX
        /// instead.
        /// </summary>
        double _ScaleX;
        public double pScaleX { get { return _ScaleX; } set { _ScaleX = value; } }
        double _ScaleY;
        public double pScaleY { get { return _ScaleY; } set { _ScaleY = value; } }

        public ArrowLineObjectV2()
        {
        }

        /// <summary>
        /// Applies the pen settings currently selected in PlayFunction and gives the object a fresh
        /// identifier hashed from a new GUID.
        /// </summary>
        public ArrowLineObjectV2(LineArrow line)
        {
            obj = line;
            obj.Stroke = PlayFunction.SelectedBorderColor;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle);
            obj.StrokeThickness = PlayFunction.SelectedBorderWidth;

            _PixelSize = PlayFunction.SelectedBorderWidth;
            obj.BendAmount = 0; //弧線彎度
            obj.ArrowSize = 10;
            this.Children.Add(obj);
            // 儲存需要的物件
            _FormatterType = "ArrowLineObject";
            _Identifier = MD5Core.GetHashString("ArrowLineObject" + Guid.NewGuid().ToString());
            _ForeColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            _LineDashStyle = PlayFunction.SelectedBorderStyle;
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _Name = "LineObject" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";
            // st is added to tg once here, or once in LoadXML on the XML path, and tg becomes the
            // transform used for whole-object mirroring.
            tg.Children.Add(st);
            st.ScaleX = 1;
            st.ScaleY = 1;
            this.RenderTransform = tg;
        }

        /// <summary>
        /// Runs the base loader and this class's loader, then DrawObject builds the shape, because
        /// obj is still null at this point.
        /// </summary>
        public ArrowLineObjectV2(XElement el)
        {
            base.LoadXML(el);
            LoadXML(el);
            DrawObject();
        }

        /// <summary>
        /// Restyles the arrow with the current PlayFunction selections and copies them into the
        /// saved fields, so the next save matches what is shown.
        /// </summary>
        public override void Paint()
        {
            obj.Stroke = PlayFunction.SelectedBorderColor;
            _ForeColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle);
            _LineDashStyle = PlayFunction.SelectedBorderStyle;
            obj.StrokeThickness = PlayFunction.SelectedBorderWidth;
            _PixelSize = PlayFunction.SelectedBorderWidth;
        }

        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// 因為父視窗改變大小，因此重新定位與縮放判定區域(Rectangle)
        /// </summary>
        /// <param name="parentW"></param>
        /// <param name="parentH"></param>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            // Each endpoint is scaled by the ratio of the new parent size to _InitialTargetSize,
            // e.g. X 200 with a stored width of 800 and parentW 1000 becomes 250.
            Initial();
            _ParentWidth = parentW;
            _ParentHeight = parentH;

            if (obj != null)
            {
                if (linePath.Count > 0)
                {
                    double Ratio_X, Ratio_Y, Dist_X, Dist_Y;
                    // Index 1 is read as well, so a non-empty path must hold both endpoints.
                    Point P1 = linePath[0]; Point P2 = linePath[1];
                    Ratio_X = P1.X / _InitialTargetSize.Width;
                    Ratio_Y = P1.Y / _InitialTargetSize.Height;
                    Dist_X = _ParentWidth * Ratio_X;
                    Dist_Y = _ParentHeight * Ratio_Y;
                    P1 = new Point(Dist_X, Dist_Y);
                    Ratio_X = P2.X / _InitialTargetSize.Width;
                    Ratio_Y = P2.Y / _InitialTargetSize.Height;
                    Dist_X = _ParentWidth * Ratio_X;
                    Dist_Y = _ParentHeight * Ratio_Y;
                    P2 = new Point(Dist_X, Dist_Y);

                    linePath[0] = P1;
                    linePath[1] = P2;
                    SetProperties(P1, P2);
                    obj.EndArrow = Microsoft.Expression.Media.ArrowType.Arrow;
                    obj.StartArrow = Microsoft.Expression.Media.ArrowType.NoArrow;
                    obj.ArrowSize = 10;
                    obj.BorderThickness = new Thickness(3);
                    obj.BendAmount = 0;
                }
                // Storing the new size makes the next rescale relative to this one rather than to
                // the first size.
                _InitialTargetSize.Width = parentW; _InitialTargetSize.Height = parentH;
            }
        }

        /// <summary>
        /// 設定直線起點與末端位置與寬高，比較省去計算座標值所造成的誤差
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        public override void SetSize(Point p1, Point p2)
        {
            // Example: p1 (100,50) and p2 (40,80) give dx -60 and dy 30, so st.ScaleX becomes -1,
            // ScaleY stays 1, and the size is 60 by 30.
            double distanceX1 = p2.X - p1.X;
            double distanceY1 = p2.Y - p1.Y;
            if (distanceX1 < 0)
            {
                if (st.ScaleX != -1) st.ScaleX = -1;
            }
            else
            {
                if (st.ScaleX != 1) st.ScaleX = 1;
            }
            if (distanceY1 < 0)
            {
                if (st.ScaleY != -1) st.ScaleY = -1;
            }
            else
            {
                if (st.ScaleY != 1) st.ScaleY = 1;
            }

            obj.Width = Math.Abs(distanceX1);
            obj.Height = Math.Abs(distanceY1);
            // The shape sits at the object's own origin, and the object's position is carried by
            // OBJ_X/OBJ_Y instead.
            obj.SetValue(Canvas.LeftProperty, Convert.ToDouble(0));
            obj.SetValue(Canvas.TopProperty, Convert.ToDouble(0));
            this.OBJ_X = p1.X;
            this.OBJ_Y = p1.Y;
            this.OBJ_W = Math.Abs(distanceX1);
            this.OBJ_H = Math.Abs(distanceY1);
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 移動直線到指定位置，並設定寬高與鏡射。
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        private void SetProperties(Point p1, Point p2)
        {
            // Unlike SetSize, this mirrors the inner shape with a new transform, places it at p1
            // on the canvas, and updates _BoundaryPoint, which ShiftOBJ_X/ShiftOBJ_Y read.
            double distanceX1 = p2.X - p1.X;
            double distanceY1 = p2.Y - p1.Y;
            TransformGroup t = new TransformGroup();
            ScaleTransform s = new ScaleTransform();
            t.Children.Add(s);
            if (distanceX1 < 0) /// 往回拖就鏡射
            {
                s.ScaleX = -1;
                this._ScaleX = -1;
            }
            else
            {
                s.ScaleX = 1;
                this._ScaleX = 1;
            }

            if (distanceY1 < 0)
            {
                s.ScaleY = -1;
                this._ScaleY = -1;
            }
            else
            {
                s.ScaleY = 1;
                this._ScaleY = 1;
            }
            try
            {
                // Returns after the scale fields are set but before any size or position change
                // when p1.X or p2.Y is 9999 or more, or when either X is 0 or less.
                if (p1.X >= 9999 || p2.Y >= 9999 || p1.X <= 0 || p2.X <= 0)
                {
                    return;
                }
                obj.Width = Math.Abs(distanceX1);
                obj.Height = Math.Abs(distanceY1);
                obj.SetValue(Canvas.LeftProperty, p1.X);
                obj.SetValue(Canvas.TopProperty, p1.Y);

                obj.RenderTransform = t;
                obj.RenderTransformOrigin = new Point(0, 0);
                this.OBJ_X = p1.X;
                this.OBJ_Y = p1.Y;
                this.OBJ_W = obj.Width;
                this.OBJ_H = obj.Height;

                this._BoundaryPoint.X = OBJ_X;
                this._BoundaryPoint.Y = OBJ_Y;
                this._BoundaryPoint.Width = OBJ_W;
                this._BoundaryPoint.Height = OBJ_H;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 縮放直線物件時，重新計算物件的寬高與比例
        /// </summary>
        /// <param name="origin">移動縮放時按下滑鼠時的座標</param>
        /// <param name="mousePoint">當下的滑鼠座標</param>
        /// <param name="corner"></param>
        /// <param name="originW"></param>
        /// <param name="originH"></param>
        public override void Resizing(Point origin, Point mousePoint, PositionCorner corner, double originW, double originH)
        {
            // RightDown keeps the current start and puts the end at the mouse; LeftTop makes the
            // mouse the start and the press point the end; any other corner only raises
            // DirtyEvent.
            if (corner == PositionCorner.RightDown)
            {
                SetSize(new Point(OBJ_X, OBJ_Y), mousePoint);
            }
            else if (corner == PositionCorner.LeftTop)
            {
                SetSize(mousePoint, origin);
            }
            // SetSize has already raised DirtyEvent, so listeners get two notifications per resize
            // step.
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 拖移直線物件的端點做長度與方向改變。
        /// </summary>
        /// <param name="originP1">直線起點座標</param>
        /// <param name="originP2">直線終點座標</param>
        /// <param name="mouseP">滑鼠座標</param>
        /// <param name="corner"></param>
        /// <param name="p1Orp2">判斷p1或p2何者是移動點。</param>
        public void Resizing(Point originP1, Point originP2, Point mouseP, PositionCorner corner, string p1Orp2)
        {
            // Because newP = origin + (mouse − origin), the moved endpoint lands exactly on the
            // mouse, e.g. originP1 (10,10) and mouse (40,25) give newP1 (40,25).
            double differenceX = mouseP.X - originP1.X;
            double differenceY = mouseP.Y - originP1.Y;
            double differenceX1 = mouseP.X - originP2.X;
            double differenceY1 = mouseP.Y - originP2.Y;
            Point newP1 = new Point();
            Point newP2 = new Point();

            // Only the exact string "p1" moves the start; any other value, including null, moves
            // the end.
            if (p1Orp2 == "p1")
            {
                newP1.X = originP1.X + differenceX;
                newP1.Y = originP1.Y + differenceY;
                newP2 = originP2;
            }
            else
            {
                newP1 = originP1;
                newP2.X = originP2.X + differenceX1;
                newP2.Y = originP2.Y + differenceY1;
            }
            SetSize(newP1, newP2);
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            // DashStyle, ScaleX and ScaleY must all exist, because .Value is read without a null
            // check on each attribute.
            _LineDashStyle = el.Attribute("DashStyle").Value;
            tg.Children.Add(st);
            // The scale values are parsed with PlayFunction.CurrentCultureInfo, so the saved text
            // must use that culture's number format.
            st.ScaleX = Double.Parse(el.Attribute("ScaleX").Value, PlayFunction.CurrentCultureInfo);
            st.ScaleY = Double.Parse(el.Attribute("ScaleY").Value, PlayFunction.CurrentCultureInfo);
            this.RenderTransform = tg;

            // Elements saved without a formatter type fall back to "ArrowLineObject".
            if (string.IsNullOrEmpty(this._FormatterType))
            {
                _FormatterType = "ArrowLineObject";
            }
        }

        /// <summary>
        /// Rebuilds the shape from loaded fields; with no stored color the stroke is red, and
        /// _LineColor keeps its default.
        /// </summary>
        public override void DrawObject()
        {
            obj = new LineArrow();
            if(_ForeColor != null)
            {
                // _LineColor caches the parsed color so SetBackgroundColor can restore it later.
                obj.Stroke = DrawingTool.ColorParser(_ForeColor);
                _LineColor = DrawingTool.ColorParser(_ForeColor).Color;
            }
            else
            {
                obj.Stroke = new SolidColorBrush(System.Windows.Media.Colors.Red);
            }
            obj.StrokeThickness = _PixelSize;
            obj.BendAmount = 0;
            this.Children.Add(obj);
            // Only the size is applied here, so position and mirroring come from the object's own
            // fields and transform.
            obj.Width = OBJ_W;
            obj.Height = OBJ_H;
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
        }

        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow)
            {
                // The hover highlight appears only when at least one of the size, move, erase or
                // change flags is set.
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable)
                {
                    obj.Stroke = new SolidColorBrush(_BackupgroundColorWhenEnter);
                }
            }
            else
            {
                // When _ForeColor parses to the same color as ColorParser(0), the cached
                // _LineColor is used instead.
                obj.Stroke = DrawingTool.ColorParser(_ForeColor);
                SolidColorBrush test2 = DrawingTool.ColorParser(_ForeColor);
                SolidColorBrush test1 = DrawingTool.ColorParser(0);
                if (test2.Color == test1.Color)
                {
                    obj.Stroke = new SolidColorBrush(this._LineColor);
                }
            }
            // A zero width is raised to 3, so the restored line stays visible.
            if (_PixelSize == 0)
            {
                _PixelSize = 3;
            }
            obj.StrokeThickness = _PixelSize;
        }

        public override void SetBorderWidth(double w)
        {
            _PixelSize = w;
            obj.StrokeThickness = _PixelSize;
            // The dash pattern is set again from the stored style after the width changes.
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        public override void SetBorderStyle(string borderStyle)
        {
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(borderStyle);
            _LineDashStyle = borderStyle;
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Updates the drawn stroke, the cached _LineColor and the ARGB text that SaveObject
        /// writes, all from one brush.
        /// </summary>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            obj.Stroke = borderColor;
            _LineColor = borderColor.Color;
            _ForeColor = DrawingTool.ToArgb(borderColor.Color).ToString();
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Base attributes come first; DashStyle, ScaleX and ScaleY added here are the ones LoadXML
        /// requires.
        /// </summary>
        public XElement SaveObject()
        {
            XElement xObject = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(xObject);
            xObject.Add(new XAttribute("ShapeStyle", "ArrowLine"));
            xObject.Add(new XAttribute("DashStyle", _LineDashStyle));
            xObject.Add(new XAttribute("ScaleX", st.ScaleX));
            xObject.Add(new XAttribute("ScaleY", st.ScaleY));
            return xObject;
        }

        /// <summary>
        /// X is set before Y, and each setter recomputes the boundary through SetProperties before
        /// the other runs.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            ShiftOBJ_X = x;
            ShiftOBJ_Y = y;
        }

        /// <summary>
        /// The orange selection color changes only the drawn stroke; _ForeColor is left as it was,
        /// so deselecting restores it.
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                obj.Stroke = new SolidColorBrush(Colors.Orange);
            }
            else
            {
                obj.Stroke = DrawingTool.ColorParser(_ForeColor);
            }
        }
    }
}
