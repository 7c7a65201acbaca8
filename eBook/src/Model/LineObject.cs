/*
 * Whiteboard line shape drawn as a Polyline. linePath mirrors the polyline's points and is what
 * SaveObject writes and ReScaling scales. _BoundaryPoint holds the bounding box, which
 * SetProperties recomputes from the points. Moving shifts every point by the change in the box
 * origin, and edits raise DirtyEvent. Loading from XML runs the base loader, reads points and dash
 * style into linePath, then builds an empty Polyline that ReScaling fills from linePath.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Xml.Linq;
using System.IO.IsolatedStorage;


namespace eBook.Model
{
    public class LineObject : WhiteboardObjectBase, ISaveable, ICloneable, IDeleteable
    {

        #region - Class variables - 
        /// <summary>
        /// The drawn line; stays null after the parameterless constructor until DrawObject or Clone
        /// assigns one.
        /// </summary>
        protected Polyline obj = null;
        /// <summary>
        /// Points in current display coordinates; replaced as a whole by moves, rescaling and
        /// SetSize, and appended to by LoadXML.
        /// </summary>
        public List<Point> linePath = new List<Point>();
        private string _LineDashStyle = "Solid";
        private Color _LineColor = Colors.Black;
        #endregion

        #region - Constructors - 
        public LineObject()
        {
        }
        /// <summary>
        /// Wraps an existing polyline with black, solid, 3-pixel styling; linePath is not filled
        /// from the line's points here.
        /// </summary>
        public LineObject(Polyline line)
        {
            this.obj = line;
            this.obj.Stroke = new SolidColorBrush(_LineColor);
            this._PixelSize = 3;
            this.obj.StrokeThickness = this._PixelSize;
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);

            this.Children.Add(this.obj);
            this._FormatterType = "LineObject";
            // The identifier is a hash of a fixed prefix and a new Guid.
            this._Identifier = MD5Core.GetHashString("LineObject" + Guid.NewGuid().ToString());
            this._ForeColor = Utility.DrawingTool.ToArgb(Colors.Black).ToString();
            this._LineDashStyle = "Solid";
            this._BackColor = Utility.DrawingTool.ToArgb(Colors.Transparent).ToString();
            this._Name = "LineObject" + DateTime.Now.ToString();
            this._IsSelected = "0";
            this._LayerIndex = 1;
            this._OrderIndex = 1;
            this._Visible = "true";

            // Removing each handler before adding it keeps a single subscription if this runs more
            // than once.
            this.MouseEnter -= new MouseEventHandler(this.OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(this.OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(this.OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(this.OnMouseLeave);
        }

        /// <summary>
        /// Base fields are loaded first, then points and dash style, then the polyline is created
        /// from the loaded colour and width.
        /// </summary>
        public LineObject(XElement el)
        {
            base.LoadXML(el);
            this.LoadXML(el);
            this.DrawObject();
        }
        #endregion

        #region - Properties - 
        public override double OBJ_X
        {
            set
            {
                // Example: box X 10 set to 25 gives offset 15, so point (12,40) becomes (27,40);
                // the box width is not touched.
                double offset = value - this._BoundaryPoint.X;
                List<Point> tempLinePath = new List<Point>();

                // A foreach variable cannot be assigned, so shifted copies are collected first and
                // the point collection is then refilled from them.
                foreach (Point newpoint in this.obj.Points)
                {
                    tempLinePath.Add(new Point(newpoint.X + offset, newpoint.Y));
                }
                this.obj.Points.Clear();
                foreach (Point newpoint in tempLinePath)
                {
                    this.obj.Points.Add(newpoint);
                }

                // linePath takes the same shifted list, keeping it in step with the polyline for
                // saving and rescaling.
                this.linePath = tempLinePath;
                this._BoundaryPoint.X = value;
                if (this.DirtyEvent != null)
                {
                    this.DirtyEvent(this, EventArgs.Empty);
                }
            }
            get
            {
                return _BoundaryPoint.X;
            }
        }
        public override double OBJ_Y
        {
            set
            {
                // Same shift as OBJ_X, applied to Y only.
                double offset = value - this._BoundaryPoint.Y;
                List<Point> tempLinePath = new List<Point>();

                foreach (Point newpoint in this.obj.Points)
                {
                    tempLinePath.Add(new Point(newpoint.X, newpoint.Y + offset));
                }
                this.obj.Points.Clear();
                foreach (Point newpoint in tempLinePath)
                {
                    this.obj.Points.Add(newpoint);
                }
                this.linePath = tempLinePath;
                this._BoundaryPoint.Y = value;
                if (this.DirtyEvent != null)
                {
                    this.DirtyEvent(this, EventArgs.Empty);
                }
            }
            get
            {
                return this._BoundaryPoint.Y;
            }
        }
        public override double OBJ_W
        {
            set
            {
                // Only the box and the polyline's Width change; the points themselves stay where
                // they are.
                this._BoundaryPoint.Width = value;
                this.obj.Width = this._BoundaryPoint.Width;
                if (this.DirtyEvent != null)
                {
                    this.DirtyEvent(this, EventArgs.Empty);
                }
            }
            get
            {
                return this._BoundaryPoint.Width;
            }

        }
        public override double OBJ_H
        {
            set
            {
                this._BoundaryPoint.Height = value;
                this.obj.Height = this._BoundaryPoint.Height;
                if (this.DirtyEvent != null)
                {
                    this.DirtyEvent(this, EventArgs.Empty);
                }
            }
            get
            {
                return this._BoundaryPoint.Height;
            }

        }
        public override double ClickedX
        {
            set { Clicked_X = value; }
            get { return Clicked_X; }
        }
        public override double ClickedY
        {
            set { Clicked_Y = value; }
            get { return Clicked_Y; }
        }
        /// <summary>
        /// Replacing the polyline here does not update linePath or the bounding box.
        /// </summary>
        public Polyline ObjLine
        {
            set { this.obj = value; }
            get { return this.obj; }
        }

        #endregion

        #region - Public methods - 
        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// Each stored point is turned into a fraction of the previous target size and then
        /// multiplied by the new parent size. Example: target 800x600, parent 400x300, point
        /// (200,150) gives fractions 0.25 and 0.25, so (100,75). A zero target width or height
        /// yields Infinity or NaN coordinates.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            Initial();
            this._ParentWidth = parentW;
            this._ParentHeight = parentH;
            if (this.obj != null)
            {
                this.obj.Points.Clear();

                foreach (Point p in this.linePath)
                {
                    double temp_x = p.X / this._InitialTargetSize.Width;
                    double temp_y = p.Y / this._InitialTargetSize.Height;

                    double new_x = this._ParentWidth * temp_x;
                    double new_y = this._ParentHeight * temp_y;

                    Point point = new Point();
                    point.X = new_x;
                    point.Y = new_y;
                    this.obj.Points.Add(point);

                }

                // linePath is rebuilt from the scaled points so later saves and rescales start
                // from them.
                this.linePath = new List<Point>();
                foreach (Point p in obj.Points)
                {
                   this.linePath.Add(p);
                }
                // The bounding box follows the new points.
                this.SetProperties();                      
            }     
            // The new size becomes the reference for the next call even when no polyline exists,
            // so repeated calls scale relative to the last size.
            this._InitialTargetSize.Width = parentW;
            this._InitialTargetSize.Height = parentH;       
        }

        public override void SetSize(Point p1, Point p2)
        {
            // Needs at least two points on the polyline; linePath is reset to just p1 and p2,
            // whatever other points the polyline holds.
            this.obj.Points[0] = p1;
            this.obj.Points[1] = p2;   
            this.linePath = new List<Point>();
            this.linePath.Add(p1);
            this.linePath.Add(p2);
            this.SetProperties();
            if (this.DirtyEvent != null)
            {
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }

        public void Resizing(Point originP1, Point originP2, Point mouseP, Utility.PositionCorner corner, double originW, double originH)
        {

            // Only the first origin point and the mouse point are used; SetSize already raises
            // DirtyEvent, so it fires again below.
            this.SetSize(originP1, mouseP);
            
            if (this.DirtyEvent != null)
            {
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Despite their names, maximum_x tracks the smallest X, maximum_y the largest X, minimum_x
        /// the smallest Y and minimum_y the largest Y. Example: points (10,50) and (110,20) give
        /// box X 10, Y 20, width 100, height 30.
        /// </summary>
        private void SetProperties()
        {

            double maximum_x = 9999;
            double maximum_y = -9999;

            double minimum_x = 9999;
            double minimum_y = -9999;
            foreach (Point t in this.obj.Points)
            {
                if (t.X <= maximum_x)
                    maximum_x = t.X;
                if (t.X >= maximum_y)
                    maximum_y = t.X;
                if (t.Y <= minimum_x)
                    minimum_x = t.Y;
                if (t.Y >= minimum_y)
                    minimum_y = t.Y;

            }   
            this._BoundaryPoint.X = maximum_x;
            this._BoundaryPoint.Y = minimum_x;
            this._BoundaryPoint.Width = maximum_y - maximum_x;
            this._BoundaryPoint.Height = minimum_y - minimum_x;
        }
        public override void LoadXML(XElement el)
        {
            base.baseLoadXML(el);
            // A missing Points element, or a missing X, Y or DashStyle attribute, throws
            // NullReferenceException. Numbers are parsed with PlayFunction.CurrentCultureInfo, and
            // points are appended to whatever linePath already holds.
            IEnumerable<XElement> points = el.Element("Points").Elements("Point");
            foreach (XElement each in points)
            {
                Point p = new Point();
                p.X = double.Parse(each.Attribute("X").Value, PlayFunction.CurrentCultureInfo);
                p.Y = double.Parse(each.Attribute("Y").Value, PlayFunction.CurrentCultureInfo);
                this.linePath.Add(p);
            }

            if (string.IsNullOrEmpty(this._FormatterType)) { this._FormatterType = "LineObject"; }
            this._LineDashStyle = el.Attribute("DashStyle").Value;
        }

        public override void DrawObject()
        {
            // Each call creates a fresh polyline and adds it to Children; its points start empty.
            this.obj = new Polyline();
            if (this._ForeColor != null)
            {
                this.obj.Stroke = Utility.DrawingTool.ColorParser(this._ForeColor);
                this._LineColor = Utility.DrawingTool.ColorParser(this._ForeColor).Color;
            }
            else
            {
                // A null foreground colour falls back to a red stroke.
                this.obj.Stroke = new SolidColorBrush(Colors.Red);

            }
            this.obj.StrokeThickness = this._PixelSize;
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
            this.Children.Add(this.obj);

            this.MouseEnter -= new MouseEventHandler(this.OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(this.OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(this.OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(this.OnMouseLeave);
        }

        /// <summary>
        /// The sender is this line on enter and null on leave.
        /// </summary>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (this.GetPriorityEvent != null)
                this.GetPriorityEvent(this, EventArgs.Empty);
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (this.GetPriorityEvent != null)
                this.GetPriorityEvent(null, EventArgs.Empty);
        }

        /// <summary>
        /// Showing highlights only objects that can be sized, moved, erased or changed. Hiding
        /// restores the foreground colour, or _LineColor when the foreground parses to the same
        /// colour as ColorParser(0).
        /// </summary>
        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow == true)
            {
                if (this._IsSizeable == true || this._IsMoveable == true || this._IsEraseable == true || this._IsChangeable == true)
                {
                    this.obj.Stroke = new SolidColorBrush(this._BackupgroundColorWhenEnter);
                }

            }
            else
            {
                this.obj.Stroke = Utility.DrawingTool.ColorParser(this._ForeColor);
                SolidColorBrush c = Utility.DrawingTool.ColorParser(this._ForeColor);
                SolidColorBrush transparentBrush = Utility.DrawingTool.ColorParser(0);
                if (c.Color == transparentBrush.Color)
                {
                    this.obj.Stroke = new SolidColorBrush(this._LineColor);
                }
            }
            this.obj.StrokeThickness = this._PixelSize;

        }

        public override void SetBorderWidth(double w)
        {
            this._PixelSize = w;
            this.obj.StrokeThickness = this._PixelSize;
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(_LineDashStyle);
            if (this.DirtyEvent != null)
            {
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }

        public override void SetBorderStyle(string borderStyle)
        {
            this.obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(borderStyle);
            // The style is kept so SaveObject writes it and SetBorderWidth reapplies it.
            this._LineDashStyle = borderStyle;
            if (this.DirtyEvent != null)
            {
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }

        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            this.obj.Stroke = borderColor;
            // _LineColor and the ARGB string in _ForeColor are updated with the brush, since
            // DrawObject, SetBackgroundColor and SwitchSelectedStyle read them back.
            this._LineColor = borderColor.Color;
            this._ForeColor = Utility.DrawingTool.ToArgb(borderColor.Color).ToString();
            if (this.DirtyEvent != null)
            {
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }

        public XElement SaveObject()
        {

            // Produces a WhiteboardObject element with the base attributes, ShapeStyle Line,
            // DashStyle and a Points child that LoadXML reads back.
            XElement w = new XElement("WhiteboardObject");

            base.SaveObjectBaseInfo(w);

            w.Add(new XAttribute("ShapeStyle", "Line"));
            w.Add(new XAttribute("DashStyle", this._LineDashStyle));
            w.Add(this.SaveLinePath());
            return w;
        }

        public XElement SaveLinePath()
        {

            XElement el = new XElement("Points");

            // An empty linePath still writes an empty Points element, which loads back as no
            // points.
            if (this.linePath.Count > 0)
            {
                foreach (Point p in this.linePath)
                {
                    XElement pointe = new XElement("Point");
                    pointe.Add(new XAttribute("X", p.X));
                    pointe.Add(new XAttribute("Y", p.Y));
                    el.Add(pointe);
                }

            }
            return el;
        }

        public WhiteboardObjectBase Clone()
        {
            // The parameterless constructor leaves obj null; Clone(newObj) assigns one and
            // DrawObject then replaces it with a styled polyline.
            LineObject newObj = new LineObject();
            this.Clone(newObj);
            newObj.DrawObject();
            return newObj;
        }
        public void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {

            LineObject line = whiteboardObjectBase as LineObject;
            if (line != null)
            {
                line.obj = new Polyline();
                this.CloneProperties(line);
                line.linePath = new List<Point>();
                // The clone shares this line's linePath list rather than a copy; the new list on
                // the line above is discarded.
                line.linePath = this.linePath;
                line._LineDashStyle = this._LineDashStyle;
                line._LineColor = this._LineColor;
            }

        }

        public override void MoveTo(double x, double y)
        {
            // X is set before Y, and each shifts all points and raises DirtyEvent, so one move
            // raises two events.
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            Rect rdest = new Rect();
            rdest.Width = this._BoundaryPoint.Width;
            rdest.Height = this._BoundaryPoint.Height;
            rdest.X = this._BoundaryPoint.X;
            rdest.Y = this._BoundaryPoint.Y;

            // Rect.Intersect leaves rdest empty when the bounding boxes do not overlap, so only
            // overlapping lines are returned.
            rdest.Intersect(r);

            if (!rdest.IsEmpty)
            {

                return this;
            }
            return null;
        }
        public void SwitchSelectedStyle(bool isSelected)
        {

            if (isSelected)
            {
                // Selection shows an orange stroke; deselection restores the foreground colour.
                this.obj.Stroke = new SolidColorBrush(Colors.Orange);
            }
            else
            {
                this.obj.Stroke = Utility.DrawingTool.ColorParser(this._ForeColor);
            }
        }
        #endregion
    }
}
