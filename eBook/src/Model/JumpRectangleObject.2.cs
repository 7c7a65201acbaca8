/*
 * A transparent rectangle with a styled border, used as a jump region on a page. Its state comes
 * from a saved element through LoadXML. DrawObject then builds the rectangle and hooks the mouse
 * handlers, and it must run before ReScaling or ShowColor, because both use the rectangle it
 * creates. ReScaling keeps the bounds proportional to the parent size. The mouse handlers set and
 * clear the shared PlayFunction.IsInJumpRectangleObject flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Shapes;
using eBook.Utility;
using System.Xml.Linq;
using System.Windows.Input;

namespace eBook.Model
{
    public class JumpRectangleObject : WhiteboardObjectBase
    {
        #region Properties
        /// <summary>
        /// Stays null until DrawObject runs, so ReScaling and ShowColor must not be called before
        /// it.
        /// </summary>
        private Rectangle obj = null;
        /// <summary>
        /// Stays -1 unless LoadXML reads the required JumpToProcedureSliceIndex attribute.
        /// </summary>
        private int _JumpToProcedureSliceIndex = -1;
        private string _ShapeStyle = "";
        private double _BorderWidth = 0;
        private int _RectangleOrderIndex = 1;
        private string _BorderStyle;
        private string _BorderColor;
        /// <summary>
        /// Keeps "Default" when the loaded element has no InteractiveType attribute.
        /// </summary>
        private string _InteractiveType = "Default";
        private string _PathFileName;
        private string _PathUrl;
        private string _SimMAGICCoursePathFileName;

        /// <summary>
        /// The four OBJ_ properties read and write _BoundaryPoint directly, so they report the
        /// values that ReScaling last stored.
        /// </summary>
        public override double OBJ_X
        {
            set { this._BoundaryPoint.X = value; }
            get { return this._BoundaryPoint.X; }
        }
        public override double OBJ_Y
        {
            set { this._BoundaryPoint.Y = value; }
            get { return this._BoundaryPoint.Y; }
        }
        public override double OBJ_W
        {
            set { this._BoundaryPoint.Width = value; }
            get { return this._BoundaryPoint.Width; }
        }
        public override double OBJ_H
        {
            set { this._BoundaryPoint.Height = value; }
            get { return this._BoundaryPoint.Height; }
        }
        public int JumpToProcedureSliceIndex
        {
            get { return this._JumpToProcedureSliceIndex; }
            set { this._JumpToProcedureSliceIndex = value; }
        }
        public string InteractiveType
        {
            get
            {
                return this._InteractiveType;
            }
            set
            {
                this._InteractiveType = value;
            }
        }
        public string PathFileName
        {
            get { return this._PathFileName; }
            set { this._PathFileName = value; }
        }
        public string PathUrl
        {
            get { return this._PathUrl; }
            set { this._PathUrl = value; }
        }

        public string SimMAGICCoursePathFileName
        {
            get => _SimMAGICCoursePathFileName;
            set => _SimMAGICCoursePathFileName = value;
        }
        #endregion

        public JumpRectangleObject()
        {
        }

        public override void Initial()
        {
            base.Initial();
        }

        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            // The ratios below are relative to _InitialTargetSize. That field is overwritten at
            // the end of this method, so each call scales from the previous parent size rather
            // than from the first one.
            this.Initial();
            this._ParentWidth = parentW;
            this._ParentHeight = parentH;

            double scaleW2obj_w = this._BoundaryPoint.Width / this._InitialTargetSize.Width;
            double scaleH2obj_h = this._BoundaryPoint.Height / this._InitialTargetSize.Height;
            // For example, with X = 100, W = 200 and an initial width of 800, a parent width of
            // 1600 gives positionX = 0.125. The new X is then 200 and the new width is 400.
            double positionX = this._BoundaryPoint.X / this._InitialTargetSize.Width;
            double positionY = this._BoundaryPoint.Y / this._InitialTargetSize.Height;

            double newParentW = this._ParentWidth * scaleW2obj_w;
            double newParentH = this._ParentHeight * scaleH2obj_h;
            double newPositionX = this._ParentWidth * positionX;
            double newPositionY = this._ParentHeight * positionY;

            this.obj.Width = newParentW;
            this.obj.Height = newParentH;
            this.obj.SetValue(Canvas.LeftProperty, newPositionX);
            this.obj.SetValue(Canvas.TopProperty, newPositionY);

            this._BoundaryPoint.X = newPositionX;
            this._BoundaryPoint.Y = newPositionY;
            this._BoundaryPoint.Width = newParentW;
            this._BoundaryPoint.Height = newParentH;

            // Recording the new parent size makes a repeated call with the same size a no-op.
            this._InitialTargetSize.Width = parentW;
            this._InitialTargetSize.Height = parentH;
        }

        public override void LoadXML(XElement el)
        {
            // Reading .Value on BorderColor, BorderStyle, BorderWidth and
            // JumpToProcedureSliceIndex throws when any of them is missing. The two numbers also
            // throw when they do not parse. The remaining attributes are optional and otherwise
            // keep their defaults.
            baseLoadXML(el);
            this._BorderColor = el.Attribute("BorderColor").Value;
            this._BorderStyle = el.Attribute("BorderStyle").Value;
            this._BorderWidth = double.Parse(el.Attribute("BorderWidth").Value);
            this._JumpToProcedureSliceIndex = int.Parse(el.Attribute("JumpToProcedureSliceIndex").Value);
            if (el.Attribute("InteractiveType") != null)
            {
                this._InteractiveType = el.Attribute("InteractiveType").Value;
            }
            if (el.Attribute("PathFileName") != null)
            {
                this.PathFileName = el.Attribute("PathFileName").Value;
            }
            if (el.Attribute("PathUrl") != null)
            {
                this.PathUrl = el.Attribute("PathUrl").Value;
            }
            if (el.Attribute("SimMAGICCoursePathFileName") != null) {
                this.SimMAGICCoursePathFileName = el.Attribute("SimMAGICCoursePathFileName").Value;
            }
        }

        public override void DrawObject()
        {
            // Each call creates a new rectangle and adds it to Children. The fill is transparent,
            // so only the border shows.
            obj = new Rectangle();

            obj.Fill = new System.Windows.Media.SolidColorBrush(Colors.Transparent);
            switch (this._BorderStyle)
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
                // Any unrecognised style, including null, falls back to the same dash definition
                // as "Solid".
                default:
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(0);
                    break;
            }
            // Red is the fallback when no border color was loaded.
            if (this._BorderColor != null)
                obj.Stroke = DrawingTool.ColorParser(this._BorderColor);
            else
                obj.Stroke = new System.Windows.Media.SolidColorBrush(Colors.Red);
            obj.StrokeThickness = this._BorderWidth;

            this.Children.Add(obj);

            // Removing the handler before adding it keeps MouseEnter subscribed once even when
            // DrawObject runs again.
            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave += new MouseEventHandler(JumpRectangleObject_MouseLeave);
        }

        private void JumpRectangleObject_MouseLeave(object sender, MouseEventArgs e)
        {
            // The flag is cleared on every leave, whatever the drawing or screen state was on
            // entry.
            PlayFunction.IsInJumpRectangleObject = false;
        }
        /// <summary>
        /// Hides the border by making the stroke transparent, or restores the loaded color (or red
        /// when there is none). The thickness is left unchanged either way.
        /// </summary>
        public void ShowColor(bool canShow)
        {
            if (canShow)
            {
                if (this._BorderColor != null)
                {
                    System.Windows.Media.SolidColorBrush scb = DrawingTool.ColorParser(this._BorderColor);
                    obj.Stroke = scb;
                }
                else
                    obj.Stroke = new System.Windows.Media.SolidColorBrush(Colors.Red);
            }
            else
            {
                obj.Stroke = new System.Windows.Media.SolidColorBrush(Colors.Transparent);
            }
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // The flag is only raised while a drawing tool is active or the screen is not in its
            // normal state. Otherwise entering leaves it unchanged.
            if (PlayFunction.DrawingType != DrawType.None ||
                PlayFunction.ScreenOpState != ScreenOpState.Normal)
            {
                PlayFunction.IsInJumpRectangleObject = true;
            }
        }
    }
}
