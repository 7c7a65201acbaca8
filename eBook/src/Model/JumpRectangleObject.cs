/*
 * Represents a rectangular jump region on a whiteboard page. LoadXML reads its border, fill,
 * target slice index and link attributes from an XML element. DrawObject builds the WPF Rectangle,
 * plus an optional translucent underline Path, and adds them to the object's children; ReScaling
 * later repositions them in proportion to a new parent size. DrawObject must run before ReScaling,
 * ShowColor or the mouse handlers, because each of them uses the rectangle it creates. Mouse enter
 * and leave set the shared PlayFunction flags IsInActionAbleObject and IsInJumpObject and, when
 * Config.TranslucentBackgroundOnAction is on, switch between showing the underline and showing a
 * tinted, rounded fill.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;
using eBook.Utility;
using System.Windows.Media.Animation;
using System.Windows.Markup;

namespace eBook.Model
{
    public class JumpRectangleObject : WhiteboardObjectBase
    {
        /// <summary>
        /// The drawn rectangle; it stays null until DrawObject creates it, and each DrawObject call
        /// replaces it with a new instance.
        /// </summary>
        private Rectangle obj = null;
        #region
        /// <summary>
        /// Underline along the rectangle's bottom edge; it is only created when
        /// Config.TranslucentBackgroundOnAction is on, so every use of it is guarded by that same
        /// flag.
        /// </summary>
        private Path UnderLine = null;
        #endregion

        #region Attributes

        /// <summary>
        /// Stays -1 until LoadXML reads the required JumpToProcedureSliceIndex attribute.
        /// </summary>
        private int _JumpToProcedureSliceIndex = -1;
        private string _BorderStyle;
        private string _BorderColor;
        private double _BorderWidth = 0;
        private int _RectangleOrderIndex = 1;

        /// <summary>
        /// Only the value "FillRectangle" makes DrawObject paint the Brush color inside the
        /// rectangle; LoadXML turns a missing attribute into "Rectangle".
        /// </summary>
        private string _ShapeStyle = "";
        #endregion

        #region Public Properties

        public string Brush
        {
            get { return _Brush; }
            set { _Brush = value; }

        }

        #region
        /// <summary>
        /// The four OBJ_ properties read and write the base-class _BoundaryPoint directly, so they
        /// report whatever bounds ReScaling last stored.
        /// </summary>
        public override double OBJ_X
        {
            get { return _BoundaryPoint.X; }
            set { _BoundaryPoint.X = value; }
        }
        #endregion
        #region
        public override double OBJ_Y
        {
            get { return _BoundaryPoint.Y; }
            set { _BoundaryPoint.Y = value; }
        }
        #endregion
        #region
        public override double OBJ_W
        {
            get { return _BoundaryPoint.Width; }
            set { _BoundaryPoint.Width = value; }
        }
        #endregion
        #region
        public override double OBJ_H
        {
            get { return _BoundaryPoint.Height; }
            set { _BoundaryPoint.Height = value; }
        }
        #endregion

        #region
        public int JumpToProcedureSliceIndex
        {
            get { return _JumpToProcedureSliceIndex; }
            set { _JumpToProcedureSliceIndex = value; }
        }
        #endregion

        #region
        private string _InteractiveType = "Default";
        /// <summary>
        /// Keeps "Default" when the XML element has no InteractiveType attribute.
        /// </summary>
        public string InteractiveType
        {
            get { return _InteractiveType; }
            set { _InteractiveType = value; }
        }
        #endregion

        #region
        private string _Brush = string.Empty;
        #endregion
        public string PathFileName
        {
            get { return _PathFileName; }
            set
            {
                _PathFileName = value;
            }
        }
        public string PathUrl
        {
            get { return _PathUrl; }
            set
            {
                _PathUrl = value;
            }
        }
        private string _PathFileName;
        private string _PathUrl;
        public bool isMediaPlaying = false;
        public Storyboard FadeIn = null;
        public Storyboard FadeOut = null;
        private string _SimMAGICCoursePathFileName;
        public string SimMAGICCoursePathFileName { get => _SimMAGICCoursePathFileName; set => _SimMAGICCoursePathFileName = value; }
        #endregion

        #region Constructor
        /// <summary>
        /// 建構子
        /// </summary>
        public JumpRectangleObject()
        {

        }
        #endregion

        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// Keeps each coordinate's fraction of the previous reference size (_InitialTargetSize) and
        /// applies it to the new parent size, then makes the new size the reference, so repeated
        /// calls build on each other. Example: X 100 and width 200 against a reference width of 800
        /// give ratios 0.125 and 0.25; with parentW 1200 they become X 150 and width 300. A
        /// reference width or height of zero makes the ratios infinite or NaN.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            Initial();

            _ParentWidth = parentW;
            _ParentHeight = parentH;


            #region ReScaling
            double ratio_W = _BoundaryPoint.Width / _InitialTargetSize.Width;
            double ratio_H = _BoundaryPoint.Height / _InitialTargetSize.Height;
            double ratio_X = _BoundaryPoint.X / _InitialTargetSize.Width;
            double ratio_Y = _BoundaryPoint.Y / _InitialTargetSize.Height;

            double target_W = _ParentWidth * ratio_W;
            double target_H = _ParentHeight * ratio_H;
            double target_X = _ParentWidth * ratio_X;
            double target_Y = _ParentHeight * ratio_Y;

            // obj is null until DrawObject has run, so this call order is required.
            obj.Width = target_W;
            obj.Height = target_H;
            obj.SetValue(Canvas.LeftProperty, target_X);
            obj.SetValue(Canvas.TopProperty, target_Y);

            if (Utility.Config.TranslucentBackgroundOnAction)
            {
                UnderLine.Height = target_H;
                UnderLine.Width = target_W;
            }

            // The underline geometry is one horizontal line from the left edge to target_W;
            // placing it at target_Y + target_H puts it on the rectangle's bottom edge.
            PathFigure figure = new PathFigure();
            figure.StartPoint = new Point(0, 0);
            LineSegment segment = new LineSegment();
            segment.Point = new Point(target_W, 0);
            figure.Segments.Add(segment);
            PathGeometry geometry = new PathGeometry();
            geometry.Figures = new PathFigureCollection();
            geometry.Figures.Add(figure);
            if (Utility.Config.TranslucentBackgroundOnAction)
            {
                UnderLine.Data = geometry;
                UnderLine.SetValue(Canvas.LeftProperty, target_X);
                UnderLine.SetValue(Canvas.TopProperty, target_Y + target_H);
            }

            // Storing the scaled bounds together with the new reference size keeps the ratios at
            // the top of the next call equal to the current ones.
            _BoundaryPoint.X = target_X;
            _BoundaryPoint.Y = target_Y;
            _BoundaryPoint.Width = target_W;
            _BoundaryPoint.Height = target_H;

            _InitialTargetSize.Width = parentW;
            _InitialTargetSize.Height = parentH;

            #endregion
        }
        /// <summary>
        /// xml 讀取
        /// </summary>
        /// <param name="el"></param>
        public override void LoadXML(System.Xml.Linq.XElement el)
        {
            // The base call reads the shared attributes first. The four attributes below are read
            // without a null check, so an element that lacks any of them throws a
            // NullReferenceException. Numbers are parsed with PlayFunction.CurrentCultureInfo.
            baseLoadXML(el);

            _BorderColor = el.Attribute("BorderColor").Value;
            _BorderStyle = el.Attribute("BorderStyle").Value;
            _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value, PlayFunction.CurrentCultureInfo);
            _JumpToProcedureSliceIndex = int.Parse(el.Attribute("JumpToProcedureSliceIndex").Value, PlayFunction.CurrentCultureInfo);


            #region 

            // The attributes from here on are optional; when one is absent, the current value
            // stays as it is.
            if (el.Attribute("InteractiveType") != null)
            {
                _InteractiveType = el.Attribute("InteractiveType").Value;
            }

            #endregion
            if (el.Attribute("PathFileName") !=null)
            {
                PathFileName = el.Attribute("PathFileName").Value;
            }
            if (el.Attribute("PathUrl") != null)
            {
                PathUrl = el.Attribute("PathUrl").Value;
            }

            if (el.Attribute("SimMAGICCoursePathFileName") != null)
            {
                SimMAGICCoursePathFileName = el.Attribute("SimMAGICCoursePathFileName").Value;
            }

            #region
            _ShapeStyle = el.Attribute("ShapeStyle") != null ? el.Attribute("ShapeStyle").Value : "Rectangle";
            #endregion

            #region
            // A missing Brush falls back to the ARGB string of transparent.
            _Brush = el.Attribute("Brush") != null ? el.Attribute("Brush").Value : DrawingTool.ToArgb(System.Windows.Media.Colors.Transparent).ToString();
            #endregion
        }

        public override void DrawObject()
        {
            obj = new Rectangle();

            // Any shape style other than FillRectangle leaves the inside transparent, so only the
            // border shows.
            if (_ShapeStyle == "FillRectangle")
                obj.Fill = DrawingTool.ColorParser(Brush);
            else
                obj.Fill = new SolidColorBrush(Colors.Transparent);

            #region
            // Border style names map to dash-pattern indices 0 to 4. An unknown or null name
            // reaches the default branch and gets index 0, the same as Solid.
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
            #endregion

            // _BorderColor is null only when LoadXML has not set it; the border is then drawn red.
            if (_BorderColor != null)
                obj.Stroke = DrawingTool.ColorParser(_BorderColor);
            else
                obj.Stroke = new SolidColorBrush(Colors.Red);

            // A BorderWidth of 0 draws no visible border.
            obj.StrokeThickness = _BorderWidth;
            base.Children.Add(obj);

            //draw underline
            if (Utility.Config.TranslucentBackgroundOnAction)
            {
                UnderLine = new Path();
                string path = "M0,0L100,1";
                UnderLine.Stretch = Stretch.Fill;
                // The Path is built from a XAML string; ReScaling later replaces its Data with the
                // scaled horizontal line.
                UnderLine = (Path)XamlReader.Load("<Path xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" Data=\"" + path + "\"/>");
                // Replacing the first two characters of the configured ARGB color with FF makes
                // the underline color opaque before the 0.70 opacity is applied to both brushes.
                // The configured color needs at least two characters, or Substring throws.
                string standardColor = "FF" +  Config.DefaultTranslucentBackgroundColor.Substring(2);
                UnderLine.Fill = !string.IsNullOrEmpty(standardColor) ? new SolidColorBrush(DrawingTool.ToColor(standardColor)) : DrawingTool.ColorParser(_BorderColor);
                UnderLine.Fill.Opacity = 0.70;

                // The configured underline height is used, or the border width when that setting
                // is 0.
                UnderLine.Height = Config.DefaultTranslucentUnderlineHeight == 0 ? _BorderWidth : Config.DefaultTranslucentUnderlineHeight;

                UnderLine.Stroke = !string.IsNullOrEmpty(standardColor) ? new SolidColorBrush(DrawingTool.ToColor(standardColor)) : DrawingTool.ColorParser(_BorderColor);
                UnderLine.Stroke.Opacity = 0.70;
                UnderLine.StrokeThickness = Config.DefaultTranslucentUnderlineHeight;
                UnderLine.VerticalAlignment = VerticalAlignment.Bottom;
                UnderLine.HorizontalAlignment = HorizontalAlignment.Stretch;
                UnderLine.UseLayoutRounding = false;
                base.Children.Add(UnderLine);
            }

            //binding event
            MouseEnter -= new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            // Removing each handler before adding it keeps a single subscription even when
            // DrawObject runs more than once.
            MouseEnter += new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            MouseLeave -= new System.Windows.Input.MouseEventHandler(OnMouseLeave);
            MouseLeave += new System.Windows.Input.MouseEventHandler(OnMouseLeave);
        }

        /// <summary>
        /// 顯示顏色或隱藏顏色
        /// </summary>
        /// <param name="canShow"></param>
        public void ShowColor(bool canShow)
        {
            // Shows the border in its configured color (red when none is set), or hides it by
            // making it transparent; the fill is not changed.
            if (canShow)
            {
                if (_BorderColor != null)
                {
                    SolidColorBrush brush = DrawingTool.ColorParser(_BorderColor);
                    obj.Stroke = brush;
                }
                else
                    obj.Stroke = new SolidColorBrush(Colors.Red);
            }
            else
            {
                obj.Stroke = new SolidColorBrush(Colors.Transparent);
            }
        }

        #region MouseLeave MouseEnter event

        /// <summary>
        /// MouseEnter event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Nothing happens while no drawing tool is active, the screen is in its normal state
            // and Config.HandCursorOnAction is off; in every other case the shared flags are set.
            if ((PlayFunction.DrawingType == DrawingType.None && PlayFunction.ScreenOpState == ScreenOpState.Normal) && Config.HandCursorOnAction == false)
            {
                return;
            }

            PlayFunction.IsInActionAbleObject = true;
            PlayFunction.IsInJumpObject = true;

            if (Utility.Config.TranslucentBackgroundOnAction)
            {
                UnderLine.Visibility = Visibility.Collapsed;
                // The hover fill uses the configured color with its own alpha, unlike the
                // underline, which forces the alpha to FF. The corners are rounded by the
                // configured radius.
                string standardColor = Config.DefaultTranslucentBackgroundColor;
                obj.Fill = !string.IsNullOrEmpty(standardColor) ? new SolidColorBrush(DrawingTool.ToColor(standardColor)) : DrawingTool.ColorParser(_BorderColor);
                obj.RadiusX = Config.DefaultTranslucentBackgroundRadius;
                obj.RadiusY = Config.DefaultTranslucentBackgroundRadius;
            }
        }
        /// <summary>
        /// MouseLeave event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Passes the event to the public overload, so other code can reset the hover state
            // without raising an event.
            OnMouseLeave();
        }

        public void OnMouseLeave()
        {
            // Returns without clearing the flags when no drawing tool is active and the screen is
            // in its normal state; Config.HandCursorOnAction is not part of this test.
            if ((PlayFunction.DrawingType == DrawingType.None && PlayFunction.ScreenOpState == ScreenOpState.Normal))
            {
                return;
            }

            PlayFunction.IsInActionAbleObject = false;
            PlayFunction.IsInJumpObject = false;

            if (Utility.Config.TranslucentBackgroundOnAction)
            {
                UnderLine.Visibility = Visibility.Visible;
                // Replacing the alpha with 00 keeps the configured RGB but makes the fill fully
                // transparent. Together with the square corners and the visible underline, this
                // restores the resting look.
                string standardColor = "00" + Config.DefaultTranslucentBackgroundColor.Substring(2);
                obj.Fill = !string.IsNullOrEmpty(standardColor) ? new SolidColorBrush(DrawingTool.ToColor(standardColor)) : DrawingTool.ColorParser(_BorderColor);
                obj.RadiusX = 0;
                obj.RadiusY = 0;
            }

        }
        #endregion
    }
}
