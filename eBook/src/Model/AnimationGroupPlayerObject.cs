/*
 * Draws a rectangular hotspot on a page; when it is clicked and no drawing tool is active, it asks
 * its parent ImageSection to play the next step of the animation group that shares its identifier.
 * LoadXML reads the border, shape and fill settings. DrawObject builds the Rectangle from those
 * settings and hooks the mouse handlers. ReScaling then sizes and places the Rectangle relative to
 * the parent, so DrawObject has to run before ReScaling or ShowColor. The boundary and
 * reference-size fields come from WhiteboardObjectBase and are rescaled proportionally on each
 * ReScaling call.
 */
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using eBook.Utility;
using eBook.Model;
using System;
using System.Xml.Linq;
using System.Windows.Media.Animation;

//for group animation
namespace eBook.Model
{
    public class AnimationGroupPlayerObject : WhiteboardObjectBase
    {

        #region variable
        //畫線
        private Rectangle obj = null;
        /// <summary>
        /// Only touched when Config.TranslucentBackgroundOnAction is on and this is non-null; it
        /// then tracks the rectangle's width and sits along its bottom edge.
        /// </summary>
        private System.Windows.Shapes.Path UnderLine = null;           //only for 畫線的底線

        #region 互動
        /// <summary>
        /// Stays -1 until a caller sets it through JumpToProcedureSliceIndex.
        /// </summary>
        private int _JumpToProcedureSliceIndex = -1; //跳轉到指定流程起始點
        #endregion

        #region 幾何圖形
        /// <summary>
        /// DrawObject fills the shape only when this is "FillRectangle". LoadXML falls back to
        /// "Rectangle" when the attribute is missing, which gives a transparent fill.
        /// </summary>
        private string _ShapeStyle = ""; //橢圓或矩形
        #endregion

        #region 邊框屬性
        /// <summary>
        /// DrawObject matches this against Solid, Dot, Dash, DashDot and DashDotDot; any other
        /// value, including null, gets the solid dash pattern.
        /// </summary>
        private string _BorderStyle; //實線 虛線 邊框粗細 邊框顏色
        private double _BorderWidth = 0; //邊框粗細
        /// <summary>
        /// A null value means a red stroke in both DrawObject and ShowColor.
        /// </summary>
        private string _BorderColor; //邊框顏色
        #endregion

        //新增圖層之變數
        private int _RectangleOrderIndex = 1;
        private string _InteractiveType = "Default";
        private string _Brush = string.Empty;
        /// <summary>
        /// Key the parent ImageSection uses to find this hotspot's animation group; it is empty
        /// when the XML has no such attribute.
        /// </summary>
        private string _animationGroupIdentifier = string.Empty;
        public bool isMediaPlaying = false;
        public Storyboard FadeIn = null;
        public Storyboard FadeOut = null;

        #endregion

        #region public property

        public string AnimationGroupIdentifier { 
            get { 
                return _animationGroupIdentifier; 
            } 
            set { 
                _animationGroupIdentifier = value; 
            } 
        }

        public string Brush
        {
            get
            {
                return _Brush;
            }
            set
            {
                _Brush = value;
            }
        }
        #endregion

        #region 定義邊界
        /// <summary>
        /// These four accessors read and write _BoundaryPoint directly, so after ReScaling they
        /// report parent-scaled pixels.
        /// </summary>
        public override double OBJ_X
        {
            set { _BoundaryPoint.X = value; }
            get { return _BoundaryPoint.X; }
        }
        public override double OBJ_Y
        {
            set { _BoundaryPoint.Y = value; }
            get { return _BoundaryPoint.Y; }
        }
        public override double OBJ_W
        {
            set { _BoundaryPoint.Width = value; }
            get { return _BoundaryPoint.Width; }
        }
        public override double OBJ_H
        {
            set { _BoundaryPoint.Height = value; }
            get { return _BoundaryPoint.Height; }
        }
        #endregion

        #region 跳轉到指定頁
        public int JumpToProcedureSliceIndex
        {
            get
            {
                return _JumpToProcedureSliceIndex;
            }
            set
            {
                _JumpToProcedureSliceIndex = value;
            }
        }

        public string InteractiveType { 
            get { 
                return _InteractiveType; 
            } 
            set { 
                _InteractiveType = value; 
            } 
        }

        private string _PathFileName; //PathFileName to record the filePath of this flv

        public string PathFileName {
            get { return _PathFileName; } 
            set { _PathFileName = value; }
        }

        private string _PathUrl; //to record the url of this flv

        public string PathUrl {
            get { return _PathUrl; } 
            set { _PathUrl = value; }
        }

        private string _SimMAGICCoursePathFileName; // 用作SIMMAGIC课件的特殊仿真播放的Path

        public string SimMAGICCoursePathFileName
        {
            get { return _SimMAGICCoursePathFileName; }
            set { _SimMAGICCoursePathFileName = value; }
        }
        #endregion
        
        #region <建構與解構>

        public AnimationGroupPlayerObject()
        {
        }

        #region 初始矩形大小及位置
        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// 重新縮放大小
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            // Runs base.Initial before any geometry is recalculated.
            Initial();
            _ParentWidth = parentW;
            _ParentHeight = parentH;

            #region 輪廓原設定區
            // Position and size are stored as fractions of the last reference size and then
            // applied to the new parent. For example, X=100 and W=200 against a reference width of
            // 800 give ratios 0.125 and 0.25; with a parent width of 400 this yields X=50 and
            // W=100. A zero reference size makes these double divisions produce infinity or NaN.
            double W_ratio = _BoundaryPoint.Width / _InitialTargetSize.Width;
            double H_ratio = _BoundaryPoint.Height / _InitialTargetSize.Height;
            double X_ratio = _BoundaryPoint.X / _InitialTargetSize.Width;
            double Y_ratio = _BoundaryPoint.Y / _InitialTargetSize.Height;
            double W = _ParentWidth * W_ratio;
            double H = _ParentHeight * H_ratio;
            double X = _ParentWidth * X_ratio;
            double Y = _ParentHeight * Y_ratio;
            #endregion

            obj.Width = W;
            obj.Height = H;
            obj.SetValue(Canvas.LeftProperty, X);
            obj.SetValue(Canvas.TopProperty, Y);
            if (Config.TranslucentBackgroundOnAction && UnderLine != null)
            {
                UnderLine.Height = H;
                UnderLine.Width = W;
            }

            #region 畫線狀待辦底線
            // Builds a horizontal segment from (0,0) to (W,0). Once placed at Y+H, it draws a line
            // under the rectangle's bottom edge.
            PathFigure pFigure = new PathFigure();
            pFigure.StartPoint = new Point(0, 0);
            LineSegment ls1 = new LineSegment();
            ls1.Point = new Point(W, 0);
            pFigure.Segments.Add(ls1);
            PathGeometry geoPath = new PathGeometry();
            geoPath.Figures = new PathFigureCollection();
            geoPath.Figures.Add(pFigure);
            if (Config.TranslucentBackgroundOnAction && UnderLine != null)
            {
                UnderLine.Data = geoPath;
                UnderLine.SetValue(Canvas.LeftProperty, X);
                UnderLine.SetValue(Canvas.TopProperty, Y + H);
            }
            #endregion
            #region 縮放設定區
            // Storing the scaled values together with the new parent size as the reference means
            // the next call computes its ratios from the current state. Calling again with the
            // same parent size therefore changes nothing.
            _BoundaryPoint.X = X;
            _BoundaryPoint.Y = Y;
            _BoundaryPoint.Width = W;
            _BoundaryPoint.Height = H;

            _InitialTargetSize.Width = parentW;
            _InitialTargetSize.Height = parentH;
            #endregion

        }

        #endregion

        #endregion

        #region <改寫From BaseClass>

        /// <summary>
        /// 讀取XML
        /// </summary>
        public override void LoadXML(System.Xml.Linq.XElement el)
        {
            // Reads the base attributes first. BorderColor, BorderStyle and BorderWidth are read
            // through .Value without a null check, so the element must carry them.
            baseLoadXML(el);
            _BorderColor = el.Attribute("BorderColor").Value;
            _BorderStyle = el.Attribute("BorderStyle").Value;
            // Parsed with PlayFunction.CurrentCultureInfo, so the decimal separator in the XML has
            // to match that culture.
            _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value, PlayFunction.CurrentCultureInfo);
            _ShapeStyle = (el.Attribute("ShapeStyle") != null ? el.Attribute("ShapeStyle").Value : "Rectangle");

            // Without a Brush attribute, the fill string falls back to the ARGB text of
            // transparent.
            _Brush = (el.Attribute("Brush") != null ? el.Attribute("Brush").Value : DrawingTool.ToArgb(Colors.Transparent).ToString());
            AnimationGroupIdentifier = (el.Attribute("AnimationGroupIdentifier") != null ? el.Attribute("AnimationGroupIdentifier").Value : "");
        }

        /// <summary>
        /// 物件產生
        /// </summary>
        public override void DrawObject()
        {
            // Each call creates and adds a new Rectangle, and obj points only to the newest one.
            obj = new Rectangle();
            #region 填滿顏色設定
            if (_ShapeStyle == "FillRectangle")
            {
                obj.Fill = DrawingTool.ColorParser(Brush);
            }
            else
                obj.Fill = new SolidColorBrush(Colors.Transparent);
            #endregion
            #region 邊框顏色與邊框樣式設定

            switch (_BorderStyle)
            {
                case "Solid":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(0);
                    break;
                case "Dot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(1);
                    break;
                case "Dash":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(2);
                    break;
                case "DashDot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(3);
                    break;
                case "DashDotDot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(4);
                    break;
                default:
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(0);
                    break;
            }

            if (_BorderColor != null)
                obj.Stroke = DrawingTool.ColorParser(_BorderColor);

            else
                obj.Stroke = new SolidColorBrush(Colors.Red);

            #endregion

            this.Children.Add(obj);

            #region 滑鼠hover效果
            // Removing each handler before adding it keeps repeated DrawObject calls from
            // subscribing the same handler twice.
            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
            this.MouseLeftButtonDown -= AnimationGroupPlayerObject_MouseLeftButtonDown;
            this.MouseLeftButtonDown += AnimationGroupPlayerObject_MouseLeftButtonDown;
            #endregion
        }

        private void AnimationGroupPlayerObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // In sticky-note insert modes the click is left unhandled so it routes on to whatever
            // places the note.
            if (PlayFunction.objectInsertType == ObjectInsertType.Sticky || PlayFunction.objectInsertType == ObjectInsertType.TextSticky)
            {
                e.Handled = false;
                return;
            }
            // Clicks are acted on only when no drawing tool is selected; otherwise Handled is left
            // as it arrived.
            if (PlayFunction.DrawingType == DrawingType.None)
            {
                if (Parent is ImageSection)
                {
                    ImageSection section = Parent as ImageSection;
                    // Marks the click handled only when the section reports another step for this
                    // group. When the group is exhausted, the event keeps routing.
                    if (section.hasNextGroupAnimation(this.AnimationGroupIdentifier))
                    {
                        section.groupPlayAnimation(this.AnimationGroupIdentifier);
                        e.Handled = true;
                    }
                    else
                    {
                        e.Handled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Has no effect unless the parent is an ImageSection; otherwise the section plays the
        /// group and then moves to the next page.
        /// </summary>
        public void playGroupAnimationAndNextPage()
        {
            if (Parent is ImageSection)
            {
                ImageSection section = Parent as ImageSection;
                section.groupPlayAnimationAndNextPage(this.AnimationGroupIdentifier);
            }
        }

        /// <summary>
        /// Passing false makes the stroke transparent, which hides the border but keeps its dash
        /// pattern. Passing true restores the configured colour, or red when none was loaded.
        /// </summary>
        public void ShowColor(bool canShow)
        {
            if (canShow)
            {
                if (_BorderColor != null)
                {
                    SolidColorBrush br = DrawingTool.ColorParser(_BorderColor);
                    obj.Stroke = br;
                }
                else
                    obj.Stroke = new SolidColorBrush(Colors.Red);

            }
            else
            {
                obj.Stroke =new SolidColorBrush(Colors.Transparent);
            }
        }

        #region MouseEnter and MouseLeave
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// Forwards to the public parameterless overload so code outside the event path can trigger
        /// the same leave behaviour.
        /// </summary>
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            OnMouseLeave();
        }

        public void OnMouseLeave()
        {

        }
        #endregion
        #endregion
    }
}
