/*
 * Shows a black rectangle on the whiteboard that, on a left-button release, calls the hosting HTML
 * page's OpenWindow script function with the object's URL, script type and size. LoadXML reads
 * border, shape, brush, HTML text and URL attributes and builds the black Grid that serves as the
 * whole visual. ReScaling then repositions and resizes the object in proportion to a new player
 * size. DrawObject and ShowColor do nothing. The mouse handlers set or clear PlayFunction's action
 * and jump flags.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using eBook.Utility;
using System.Windows.Browser;
using eBook.Model.Object;
using SilverlightLearningRecord;

namespace eBook.Model.Object
{
    /// <summary>
    /// Whiteboard object that hands a URL to the host page instead of drawing content itself.
    /// </summary>
    public class HtmlScriptObject : WhiteboardObjectBase
    {
        /// <summary>
        /// Defaults to -1 and is only stored and exposed here.
        /// </summary>
        private int _JumpToProcedureSliceIndex = -1;
        private string _ShapeStyle = "";
        private double _BorderWidth = 0;
        private string _InteractiveType = "Default";
        /// <summary>
        /// Created in LoadXML; ReScaling dereferences it, so LoadXML must run before any rescale.
        /// </summary>
        private Grid grid_container;
        private string _BorderStyle;
        private string _BorderColor;
        private string _PathFileName;
        private string _PathUrl;
        private string _Brush = string.Empty;
        private string _ScriptType = string.Empty;

        public bool isMediaPlaying = false;

        public string Brush
        {
            get { return _Brush; }
            set { _Brush = value; }
        }

        /// <summary>
        /// Position and size are read from and written to _BoundaryPoint directly, the same values
        /// ReScaling rewrites.
        /// </summary>
        public override double OBJ_X
        {
            get { return _BoundaryPoint.X; }
            set { _BoundaryPoint.X = value; }
        }

        public override double OBJ_Y
        {
            get
            {
                return _BoundaryPoint.Y;
            }
            set
            {
                _BoundaryPoint.Y = value;
            }
        }

        public override double OBJ_W
        {
            get
            {
                return _BoundaryPoint.Width;
            }
            set
            {
                _BoundaryPoint.Width = value;
            }
        }

        public override double OBJ_H
        {
            get
            {
                return _BoundaryPoint.Height;
            }
            set
            {
                _BoundaryPoint.Height = value;
            }
        }

        public int JumpToProcedureSliceIndex
        {
            get { return _JumpToProcedureSliceIndex; }
            set { _JumpToProcedureSliceIndex = value; }
        }

        public string InteractiveType
        {
            get { return _InteractiveType; }
            set { _InteractiveType = value; }
        }

        public string PathFileName
        {
            get { return _PathFileName; }
            set { _PathFileName = value; }
        }

        public string PathUrl
        {
            get { return _PathUrl; }
            set { _PathUrl = value; }
        }
       
        /// <summary>
        /// Raw text of the optional htmlDocument attribute; it is only stored here.
        /// </summary>
        string _htmlDocument;

        public string htmlDocument
        {
          get { return _htmlDocument; }
          set { _htmlDocument = value; }
        }

        public string ScriptType
        {
            get { return _ScriptType; }
            set { _ScriptType = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HtmlScriptObject()
        {
        }


        /// <summary>
        /// 因應不同大小的播放器(設計時和播放時大小不同)，重新定位其物件
        /// </summary>
        /// <param name="parentW"></param>
        /// <param name="parentH"></param>
        /// <param name="offsetX"></param>
        /// <param name="offsetY"></param>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {

            // Example: with _InitialTargetSize 800x600 and bounds X=200, Y=150, W=400, H=300, a
            // new parent of 1000x500 gives ratios 0.5 and 0.25. That results in W=500, H=250,
            // X=250, Y=125. A zero _InitialTargetSize dimension makes these divisions infinite or
            // NaN.
            Initial();

            _ParentWidth = parentW;
            _ParentHeight = parentH;
            double scaleW = _BoundaryPoint.Width / _InitialTargetSize.Width;
            double scaleH = _BoundaryPoint.Height / _InitialTargetSize.Height;
            double beginX = _BoundaryPoint.X / _InitialTargetSize.Width;
            double beginY = _BoundaryPoint.Y / _InitialTargetSize.Height;
            double newW = _ParentWidth * scaleW;
            double newH = _ParentHeight * scaleH;
            double newX = _ParentWidth * beginX;
            double newY = _ParentHeight * beginY;
            _BoundaryPoint.X = newX;
            _BoundaryPoint.Y = newY;
            _BoundaryPoint.Width = newW;
            _BoundaryPoint.Height = newH;
            // Storing the new parent size makes the next call scale relative to this one, not to
            // the design-time size.
            _InitialTargetSize.Width = parentW;
            _InitialTargetSize.Height = parentH;
            grid_container.Width = newW;
            grid_container.Height = newH;
            this.Width = newW;
            this.Height = newH;
            // Placement uses Canvas attached properties, so it only takes effect when the parent
            // is a Canvas.
            this.SetValue(Canvas.LeftProperty, newX);
            this.SetValue(Canvas.TopProperty, newY);
        }
        /// <summary>
        /// 頁面讀取
        /// </summary>
        /// <param name="el"></param>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            // BorderColor, BorderStyle and BorderWidth are required. ShapeStyle defaults to
            // "Rectangle" and Brush to transparent ARGB text, while htmlDocument and URLPath keep
            // their previous values when absent.
            _BorderColor = el.Attribute("BorderColor").Value;
            _BorderStyle = el.Attribute("BorderStyle").Value;
            _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value, PlayFunction.CurrentCultureInfo);
            _ShapeStyle = el.Attribute("ShapeStyle") != null ? el.Attribute("ShapeStyle").Value : "Rectangle";
            _Brush = el.Attribute("Brush") != null ? el.Attribute("Brush").Value : DrawingTool.ToArgb(Colors.Transparent).ToString();

            if (el.Attribute("htmlDocument") != null)
            {
                htmlDocument = el.Attribute("htmlDocument").Value;
            }
            if (el.Attribute("URLPath") != null)
            {
                _PathUrl = el.Attribute("URLPath").Value;
            }

            // Each load builds a new black Grid with its own click handler, and that Grid is the
            // object's only visual.
            grid_container = new Grid();
            grid_container.Background = new SolidColorBrush(Colors.Black);
            grid_container.MouseLeftButtonUp += GridContainerOnMouseLeftButtonUp;
            Children.Add(grid_container);
        }

        private void GridContainerOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // Passes the URL, script type, current width and height, and the text "yes" to the
            // page's global OpenWindow function.
            HtmlPage.Window.Invoke("OpenWindow", PathUrl, ScriptType, OBJ_W, OBJ_H, "yes");
        }

        /// <summary>
        /// 繪製物件
        /// </summary>
        public override void DrawObject()
        {
            // Nothing to draw, because the Grid added in LoadXML is the entire visual.
            return;
        }


        public void ShowColor(bool canShow)
        {
            return;
        }


        //滑鼠進入和離開熱區範圍.
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Sets the flags unless the brush is active on a normal screen;
            // Config.HandCursorOnAction forces them on even then.
            if (PlayFunction.DrawingType != DrawingType.Brush || PlayFunction.ScreenOpState != ScreenOpState.Normal || Config.HandCursorOnAction)
            {
                PlayFunction.IsInActionAbleObject = true;
                PlayFunction.IsInJumpObject = true;
            }
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            OnMouseLeave();
        }

        public void OnMouseLeave()
        {
            // Clears the flags under the same test as entry, minus the Config.HandCursorOnAction
            // term.
            if (PlayFunction.DrawingType != DrawingType.Brush || PlayFunction.ScreenOpState != ScreenOpState.Normal)
            {
                PlayFunction.IsInActionAbleObject = false;
                PlayFunction.IsInJumpObject = false;
            }
        }
    }
}
