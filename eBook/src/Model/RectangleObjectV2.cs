/*
 * A whiteboard rectangle that wraps one Rectangle shape and keeps its look and geometry in fields
 * that are saved to, and loaded from, a WhiteboardObject XML element. Built from a shape, it takes
 * its stroke from PlayFunction's selected border settings. Built from an XElement, it calls
 * LoadXML and then DrawObject to rebuild the shape from stored values. Geometry lives both in the
 * shape's Width/Height and in OBJ_X, OBJ_Y, OBJ_W and OBJ_H; SetSize and Resizing update both.
 * Mouse enter and leave raise GetPriorityEvent, with this object or null as the sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media;
using eBook.Resources;
using eBook.Utility;
using System.Xml.Linq;
using SLMitsuControls;

namespace eBook.Model
{
    public class RectangleObjectV2 : WhiteboardObjectBaseV2, ISaveable
    {
        #region Properties

        /// <summary>
        /// The drawn shape, set by the Rectangle constructor or by DrawObject. Every border, fill
        /// and size call acts on it, so it must exist before those calls.
        /// </summary>
        private Rectangle obj;


        /// <summary>
        /// Dash style name, turned into a dash array by PlayFunction.BorderStyleDefinition and
        /// written as the BorderStyle attribute.
        /// </summary>
        private string _BorderStyle;
        /// <summary>
        /// The property to set border style of object
        /// </summary>
        public string BorderStyle
        {
            set
            {
                this._BorderStyle = value;
            }
            get
            {
                return this._BorderStyle;
            }
        }

        private string _ShapeStyle;
        /// <summary>
        /// The property to get or set shape style of the object.
        /// </summary>
        public string ShapeStyle
        {
            set { this._ShapeStyle = value; }
            get { return this._ShapeStyle; }
        }

        /// <summary>
        /// ARGB string of the border color; DrawObject and SwitchSelectedStyle parse it back into a
        /// brush with DrawingTool.ColorParser.
        /// </summary>
        private string _BorderColor;
        /// <summary>
        /// The propert to set border color of the object
        /// </summary>
        public string BorderColor
        {
            set
            {
                this._BorderColor = value;
            }
            get
            {
                return this._BorderColor;
            }
        }

        /// <summary>
        /// LoadXML reads the BorderWidth attribute into this field. The stroke thickness and the
        /// saved BorderWidth both come from _PixelSize instead.
        /// </summary>
        private double _BorderWidth;
        /// <summary>
        /// The propert to set border width of the object
        /// </summary>
        public double BorderWidth
        {
            set
            {
                this._BorderWidth = value;
            }
            get
            {
                return this._BorderWidth;
            }
        }

        /// <summary>
        /// Saved as the RectangleOrderIndex attribute; XML without that attribute loads as 0.
        /// </summary>
        private int _RectangleOrderIndex;
        public int RectangleOrderIndex
        {
            set {
                this._RectangleOrderIndex = value;
            }
            get {
                return this._RectangleOrderIndex;
            }
        }


        // This value is to record the mouse is down..
        bool IsMouseDown = false;


        /// <summary>
        /// The click coordinates are kept in the base class's Clicked_X and Clicked_Y storage.
        /// </summary>
        public override double ClickedX
        {
            set { this.Clicked_X = value; }
            get { return this.Clicked_X; }
        }

        public override double ClickedY
        {
            set { this.Clicked_Y = value; }
            get { return this.Clicked_Y; }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// obj stays null here, so shape calls such as SetBorderWidth need DrawObject to run first.
        /// </summary>
        public RectangleObjectV2()
        {
        }

        /// <summary>
        /// Constructor of the rectangle object
        /// </summary>
        /// <param name="rectangle">Rectangle object</param>
        public RectangleObjectV2(Rectangle rectangle)
        {
            this.obj = rectangle;
            // In erasing and partial zoom, the outline is black, 5 pixels wide and dotted, instead
            // of using the selected border settings.
            if (PlayFunction.DrawingType == DrawingType.Erase)
            {
                this.obj.Stroke = new SolidColorBrush(Colors.Black);
                this.obj.StrokeThickness = 5;
                this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition("Dot");
            }
            else if (PlayFunction.ScreenOpState == ScreenOpState.PartialZoomIn)
            {
                this.obj.Stroke = new SolidColorBrush(Colors.Black);
                this.obj.StrokeThickness = 5;
                this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition("Dot");
            }
            else
            {
                //Decorate the border 1.)Border Color                
                this.obj.Stroke = PlayFunction.SelectedBorderColor;
                this.obj.StrokeThickness = PlayFunction.SelectedBorderWidth;
                this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle);
            }
            // _PixelSize takes the selected border width in every branch, including erase and
            // zoom, so a saved rectangle records that width and not the 5 shown.
            this._PixelSize = PlayFunction.SelectedBorderWidth;            
            this.Children.Add(obj);                        
                      
            //Initial the XML-based info.
            this._FormatterType = "RectangleObject";
            // The identifier hashes the type name with a new Guid, so each rectangle gets its own
            // identifier.
            this._Identifier = MD5Core.GetHashString(_FormatterType + Guid.NewGuid().ToString());                                                   
            // Colors are stored as ARGB strings from DrawingTool.ToArgb; the fore and border
            // colors both follow the selected border color.
            this._BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            this._ForeColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            this._BorderColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            this._BorderStyle = PlayFunction.SelectedBorderStyle;            
            // The name embeds DateTime.Now.ToString(), so its text depends on the current culture.
            this._Name = "RetangleObject-" + DateTime.Now.ToString();
            this._IsSelected = "0";
            this._LayerIndex = 1;
            this._OrderIndex = 1;         
            this._Visible = "true";


            //Add mouse enter event handler
            MouseEnter -= OnMouseEnter;
            // Removing the handler before adding it keeps one subscription even if the handler was
            // attached before.
            MouseEnter += OnMouseEnter;

            //Add mouse leave event handler
            MouseLeave -= OnMouseLeave;
            MouseLeave += OnMouseLeave;


        }
        /// <summary>
        /// Reconstructor
        /// </summary>
        /// <param name="el">The element of the XML2.0 for reconstructing.</param>
        public RectangleObjectV2(XElement el)
        {
            // LoadXML must run first because DrawObject builds the shape from the loaded style,
            // color, pixel size and OBJ_W/OBJ_H.
            LoadXML(el);
            DrawObject();
            
        }
        #endregion Constructors
        #region Member Function Override
        public override void Fill()
        {
            // Fills with the selected border color brush; _BackColor is not updated, so the fill
            // is not part of the saved state.
            obj.Fill = PlayFunction.SelectedBorderColor;
        }

        public override void Paint()
        {
            // Applies the current selection to the shape and copies each value into the saved
            // fields, so that what SaveObject writes matches what is shown.
            obj.Stroke = PlayFunction.SelectedBorderColor;
            this._ForeColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();
            this._BorderColor = DrawingTool.ToArgb(PlayFunction.SelectedBorderColor.Color).ToString();

            //Decorate the border 1.)Border Color            
            obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(PlayFunction.SelectedBorderStyle);
            this._BorderStyle = PlayFunction.SelectedBorderStyle;
            //2.) Border size                        
            obj.StrokeThickness = PlayFunction.SelectedBorderWidth;
            this._PixelSize = PlayFunction.SelectedBorderWidth;
        }
        /// <summary>
        /// Sizes the shape from two drag points given in either order, so dragging up or left still
        /// gives a positive size.
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            //Calculate relative position of p1 and p2.
            double xRelativePositon = p2.X - p1.X;
            double yRelativePosition = p2.Y - p1.Y;

            // On each axis the shape sits at offset 0 inside this container, the smaller
            // coordinate becomes the origin, and the size is the absolute difference. Example:
            // p1=(100,50) and p2=(40,80) give xRelative -60, so OBJ_X=40 and width 60; yRelative
            // is 30, so OBJ_Y=50 and height 30.
            if (xRelativePositon < 0)
            {
                obj.SetValue(Canvas.LeftProperty, (double)(0));
                this.OBJ_X = p2.X;
                obj.Width = Math.Abs(p2.X - p1.X);
                this.OBJ_W = Math.Abs(p2.X - p1.X);
            }
            else
            {
                obj.SetValue(Canvas.LeftProperty, (double)(0));
                this.OBJ_X = p1.X;
                obj.Width = Math.Abs(p2.X - p1.X);
                this.OBJ_W = Math.Abs(p2.X - p1.X);
            }

            if (yRelativePosition < 0)
            {
                obj.SetValue(Canvas.TopProperty, (double)(0));
                this.OBJ_Y = p2.Y;
                obj.Height = Math.Abs(p2.Y - p1.Y);
                this.OBJ_H = Math.Abs(p2.Y - p1.Y);
            }
            else
            {
                obj.SetValue(Canvas.TopProperty, (double)(0));
                this.OBJ_Y = p1.Y;
                obj.Height = Math.Abs(p2.Y - p1.Y);
                this.OBJ_H = Math.Abs(p2.Y - p1.Y);
            }
        }
        /// <summary>
        /// Each case adds or subtracts the drag deltas from originW and originH. Handles on the
        /// left or top edge also move OBJ_X or OBJ_Y to p2. If a new size would be 10 or less, the
        /// shape keeps its current size and OBJ_W/OBJ_H are reset to it.
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {            
            // The deltas run from p1, the drag start, to p2, the current pointer.
            double deltaX = p2.X - p1.X;
            double deltaY = p2.Y - p1.Y;               
            double minimumShapeSize = 10;

            switch (corner)
            {
                //Case "PositionCorner.Top"
                case PositionCorner.Top:
                    // Example: originH 60 and deltaY 20 give 40, so the height becomes 40 and
                    // OBJ_Y moves to p2.Y. deltaY 55 gives 5, which is at most 10, so nothing
                    // changes.
                    double newH5 = originH - deltaY;
                    if (newH5 <= minimumShapeSize)
                    {
                        //Prevent from backward behavior
                        this.OBJ_H = obj.Height;                        
                    }
                    else
                    {
                        this.OBJ_H = newH5;
                        obj.Height = this.OBJ_H;
                        this.OBJ_Y = p2.Y;
                    }                    
                    break;

                //Case "PositionCorner.LeftTop"
                case PositionCorner.LeftTop:                                        
                    double newW1 = originW - deltaX;
                    double newH1 = originH - deltaY;

                    // If either new dimension reaches the minimum, the whole step is rejected, so
                    // width and height never change separately at this corner.
                    if (newW1 <= minimumShapeSize || newH1 <= minimumShapeSize)
                    {
                        //Prevent from backward behavior
                        this.OBJ_W = obj.Width;
                        this.OBJ_H = obj.Height;
                    }
                    else
                    {
                        this.OBJ_W = newW1;
                        this.OBJ_H = newH1;
                        obj.Width = this.OBJ_W;
                        obj.Height = this.OBJ_H;
                        this.OBJ_X = p2.X;
                        this.OBJ_Y = p2.Y;
                    }
                    break;

                //Case "PositionCorner.Left"
                case PositionCorner.Left:
                    double newW2 = originW - deltaX;
                    if (newW2 <= minimumShapeSize)
                    {
                        //Prevent from backward behavior
                        this.OBJ_W = obj.Width;
                    }
                    else
                    {
                        this.OBJ_W = newW2;
                        obj.Width = this.OBJ_W;
                        this.OBJ_X = p2.X;
                    }
                    break;

                //Case "PositionCorner.LeftDown"
                case PositionCorner.LeftDown:
                    double newW3 = originW - deltaX;
                    double newH3 = originH + deltaY;

                    // Width shrinks as the pointer moves right and height grows as it moves down;
                    // only the left edge moves, so only OBJ_X follows p2.
                    if (newW3 <= minimumShapeSize || newH3 <= minimumShapeSize)
                    {
                        //Prevent from backward behavior
                        this.OBJ_W = obj.Width;
                        this.OBJ_H = obj.Height;
                    }
                    else
                    {
                        this.OBJ_W = newW3;
                        this.OBJ_H = newH3;
                        obj.Width = this.OBJ_W;
                        obj.Height = this.OBJ_H;

                        this.OBJ_X = p2.X;
                    }
                    break;

                //Case "PositionCorner.RightTop"
                case PositionCorner.RightTop:                    
                    // The reverse of LeftDown: width grows with deltaX, height shrinks with
                    // deltaY, and only OBJ_Y follows p2.
                    double newW4 = originW + deltaX;
                    double newH4 = originH - deltaY;

                    if (newW4 <= minimumShapeSize || newH4 <= minimumShapeSize)
                    {
                        //Prevent from backward behavior
                        this.OBJ_W = obj.Width;
                        this.OBJ_H = obj.Height;
                    }
                    else
                    {
                        this.OBJ_W = newW4;
                        this.OBJ_H = newH4;
                        obj.Width = this.OBJ_W;
                        obj.Height = this.OBJ_H;
                        this.OBJ_Y = p2.Y;                        
                    }
                    break;

                //Case "PositionCorner.Right"
                case PositionCorner.Right:
                    double newW5 = originW + deltaX;
                    if (newW5 <= minimumShapeSize)
                    {
                        //Prevent from backward behavior
                        this.OBJ_W = obj.Width;
                    }
                    else
                    {
                        this.OBJ_W = newW5;
                        obj.Width = this.OBJ_W;                        
                    }
                    break;

                //Case "PositionCorner.RightDown"
                case PositionCorner.RightDown:
                    // Example: originW 100, originH 50, p1=(200,150), p2=(230,140) give deltaX 30
                    // and deltaY -10, so the size becomes 130 by 40. The origin stays put because
                    // only the right and bottom edges move.
                    double newW6 = originW + deltaX;
                    double newH6 = originH + deltaY;

                    if (newW6 <= minimumShapeSize || newH6 <= minimumShapeSize)
                    {
                        //Prevent from backward behavior
                        this.OBJ_W = obj.Width;
                        this.OBJ_H = obj.Height;
                    }
                    else
                    {
                        this.OBJ_W = newW6;
                        this.OBJ_H = newH6;
                        obj.Width = this.OBJ_W;
                        obj.Height = this.OBJ_H;                        
                    }                    

                    break;
                
                // Bottom changes only the height; a corner value with no case here leaves the
                // object unchanged.
                case PositionCorner.Bottom:
                    double newH7 = originH + deltaY;

                    if ( newH7 <= minimumShapeSize)
                    {
                        //Prevent from backward behavior
                        this.OBJ_H = obj.Height;                        
                    }
                    else
                    {
                        this.OBJ_H = newH7;                        
                        obj.Height = this.OBJ_H;                        
                    }                    
                    break;
            }
        }

        public override void Initial()
        {
            base.Initial();
        }
        /// <summary>
        /// Recomputes position and size from the ratios of the stored boundary to the stored target
        /// size. It then stores the new parent size and the result as the next reference, so
        /// repeated calls scale from the last result. Example: boundary X 50 and width 100 with a
        /// target width of 400 give ratios 0.125 and 0.25. A parentW of 800 then gives left 100 and
        /// width 200, and the target width becomes 800.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            this._ParentWidth = parentW;
            this._ParentHeight = parentH;
            double boundaryWidthRatio = this._BoundaryPoint.Width / this._InitialTargetSize.Width;
            double boundaryHeightRatio = this._BoundaryPoint.Height / this._InitialTargetSize.Height;

            double boundaryLeftRatio = this._BoundaryPoint.X / this._InitialTargetSize.Width;
            double boundaryTopRatio = this._BoundaryPoint.Y / this._InitialTargetSize.Height;

            double width = this._ParentWidth * boundaryWidthRatio;
            double height = this._ParentHeight * boundaryHeightRatio;

            double left = this._ParentWidth * boundaryLeftRatio;
            double top = this._ParentHeight * boundaryTopRatio;

            this.obj.Width = width;
            this.obj.Height = height;
            // Unlike SetSize and MoveTo, this sets the shape's own Canvas offsets and leaves
            // OBJ_X/OBJ_Y alone.
            this.obj.SetValue(Canvas.LeftProperty, left);
            this.obj.SetValue(Canvas.TopProperty, top);

            //this is the information in XML file.
            this._InitialTargetSize.Width = (double)parentW;
            this._InitialTargetSize.Height = (double)parentH;
            _BoundaryPoint.X = left;
            _BoundaryPoint.Y = top;
            _BoundaryPoint.Width = width;
            _BoundaryPoint.Height = height;
        }
        #endregion Member Function Override
        //Mouse action

        private void Mouse_Leave(object sender, MouseEventArgs e)
        {
        }
        private void Mouse_Enter(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// baseLoadXML reads the shared attributes first. The four border and shape attributes are
        /// required: .Value on a missing attribute throws NullReferenceException, and Double.Parse
        /// throws on text that does not parse as a number.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            this._BorderStyle = el.Attribute("BorderStyle").Value;
            this._ShapeStyle = el.Attribute("ShapeStyle").Value;
            this._BorderColor = el.Attribute("BorderColor").Value;
            this._BorderWidth = Double.Parse(el.Attribute("BorderWidth").Value);

            //For Upword compatibily
            if (el.Attribute("RectangleOrderIndex") != null)
                this._RectangleOrderIndex = Int32.Parse(el.Attribute("RectangleOrderIndex").Value);
            else
                this._RectangleOrderIndex = 0;


            // Falls back to "RectangleObject" when the base loader left the formatter type empty.
            if (String.IsNullOrEmpty(this._FormatterType))
            {
                this._FormatterType = "RectangleObject";
            }
        }

        /// <summary>
        /// Creates a new transparent-filled Rectangle from the stored style, color and _PixelSize
        /// and sizes it to OBJ_W by OBJ_H. A null _BorderColor gives a red stroke. Each call adds
        /// its new shape to Children.
        /// </summary>
        public override void DrawObject()
        {
            //set the rectangle                       
            this.obj = new Rectangle();

            //Decorate the border
            this.obj.Fill = new SolidColorBrush(Colors.Transparent);
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_BorderStyle);

            //if our color is null then set it to red
            //Set the border color and thickness
            if (_BorderColor != null)
                this.obj.Stroke = DrawingTool.ColorParser(_BorderColor);
            else
                this.obj.Stroke = new SolidColorBrush(Colors.Red);

            this.obj.StrokeThickness = this._PixelSize;
            //And add to child window
            this.Children.Add(obj);

            this.obj.Width = OBJ_W;
            this.obj.Height = OBJ_H;

            //Add mouse enter event handler
            MouseEnter -= OnMouseEnter;
            MouseEnter += OnMouseEnter;

            //Add mouse leave event handler
            MouseLeave -= OnMouseLeave;
            MouseLeave += OnMouseLeave;
        }

        /// <summary>
        /// Raises GetPriorityEvent with this rectangle as the sender; the null check skips it when
        /// nothing is subscribed.
        /// </summary>
        void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (this.GetPriorityEvent != null)
            {
                GetPriorityEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the same event as on enter, but with a null sender instead of this rectangle.
        /// </summary>
        void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (this.GetPriorityEvent != null)
            {
                GetPriorityEvent(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// change the border width
        /// </summary>
        /// <param name="w">the border width</param>
        public override void SetBorderWidth(double w)
        {
            // _PixelSize is what SaveObject writes as BorderWidth, so the new width is saved.
            this._PixelSize = w; 
            this.obj.StrokeThickness = this._PixelSize;
        }

        public override void SetBorderStyle(String borderStyle)
        {
            // The BorderStyle property only stores the value; the dash array is then rebuilt from
            // it.
            this.BorderStyle = borderStyle;
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(this.BorderStyle);
        }

        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            this.obj.Stroke = borderColor;
            // Storing the ARGB string lets SaveObject and SwitchSelectedStyle use the new color.
            this.BorderColor = DrawingTool.ToArgb(borderColor.Color).ToString();
        }

        /// <summary>
        /// The highlight is shown only if at least one of the sizeable, moveable, eraseable or
        /// changeable flags is set. It fills with the enter color at 0.20 opacity, which dims the
        /// whole shape, stroke included. Hiding always restores a transparent fill and full
        /// opacity.
        /// </summary>
        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow)
            {
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable)
                {
                    this.obj.Fill = new SolidColorBrush(this._BackupgroundColorWhenEnter);
                    this.obj.Opacity = 0.20;
                }
            }
            else
            {
                this.obj.Fill = new SolidColorBrush(Colors.Transparent);
                this.obj.Opacity = 1;
            }
        }


        /// <summary>
        /// ShapeStyle is always written as "Rectangle", whatever _ShapeStyle holds, and BorderWidth
        /// comes from _PixelSize. A null _BorderStyle or _BorderColor makes the XAttribute
        /// constructor throw ArgumentNullException.
        /// </summary>
        public System.Xml.Linq.XElement SaveObject()
        {
            XElement wbo1 = new XElement("WhiteboardObject");

            SaveObjectBaseInfo(wbo1);
            wbo1.Add(new XAttribute("BorderStyle", this._BorderStyle));

            wbo1.Add(new XAttribute("ShapeStyle", "Rectangle"));            
            wbo1.Add(new XAttribute("BorderColor", this._BorderColor));
            wbo1.Add(new XAttribute("BorderWidth", this._PixelSize.ToString()));

            wbo1.Add(new XAttribute("RectangleOrderIndex", this._RectangleOrderIndex));
            return wbo1;
        }


        /// <summary>
        /// Move the Rectangle Object for the moving.
        /// </summary>
        /// <param name="x">x-coodinate</param>
        /// <param name="y">y-coodinate</param>

        public override void MoveTo(double x, double y)
        {
            // Only the stored coordinates change; the inner shape's Canvas offsets are not
            // touched.
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }

        /// <summary>
        /// Selection shows an orange stroke. Deselecting rebuilds the stroke from _BorderColor, so
        /// it shows the last color stored there.
        /// </summary>
        public void SwitchSelectedStyle(Boolean isSelected)
        {
            if (isSelected)
            {
                this.obj.Stroke = new SolidColorBrush(Colors.Orange);
            }
            else
            {
                this.obj.Stroke = eBook.Utility.DrawingTool.ColorParser(_BorderColor);
            }            
        }
    }
}
