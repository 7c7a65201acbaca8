/*
 * Represents a picture placed on a whiteboard: a container holding one Image element, plus the
 * base object's position, size and identity fields. A new picture wraps an existing Image. A saved
 * one is rebuilt by LoadXML, which reads the attributes, and DrawObject, which creates the Image
 * from embedded Base64 data, a resource name or a file path. SetSize, Resizing and ReScaling keep
 * the OBJ_ fields and the Image's size in step, and the first two raise DirtyEvent afterwards.
 * SaveObject writes the picture back as XML and picks file path or embedded data by whether
 * ImageFilePath is null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using eBook.Utility;
using System.Xml.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
namespace eBook.Model
{
    public class PictureObjectV2 : WhiteboardObjectBaseV2, ISaveable
    {
        public string BorderStyle
        {
            get { return _borderStyle;}
            set { _borderStyle = value; }
        }

        public string ShapeStyle
        {
            get { return _shapeStyle; }
            set { _shapeStyle = value; }
        }

        public string BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value;  }
        }

        public double BorderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = value; }
        }

        public int RectangleOrderIndex
        {
            get { return _rectangleOrderIndex; }
            set { _rectangleOrderIndex = value; }
        }

        /// <summary>
        /// The displayed image. The Image constructor supplies it and DrawObject replaces it with a
        /// new one, so after the parameterless constructor it stays null until DrawObject runs.
        /// </summary>
        private System.Windows.Controls.Image obj;
        private String _borderStyle;
        private String _shapeStyle;
        private String _borderColor;
        private double _borderWidth;
        private int _rectangleOrderIndex;

        /// <summary>
        /// 
        /// <Image XFileName="Image01"></Image>
        /// StartX, StartY, EndX, EndY, ShapeStyle, BorderColor, BorderWith, BorderStyle
        /// x-like file name parameter
        /// XFileName: allow customized image store in local storage
        /// If XFileName = Image01 then it will read each image resource (ie. an image in the picture library)
        /// </summary>
        protected String _xFileName;
        private String _xFileNameMapping;
        public String XFileName
        {
            get { return _xFileName; }
            set { _xFileName = value; }
        }

        public String XFileNameMapping
        {
            get { return _xFileNameMapping; }
            set { _xFileNameMapping = value; }
        }

        /// <summary>
        /// Backing field of ImageFilePath. In SaveObject, whether it is null decides if the picture
        /// is stored as a file path or as embedded image data.
        /// </summary>
        string fq;

        public string ImageFilePath
        {
            get { return fq; }
            set { fq = value; }
        }

        /// <summary>
        /// Leaves obj null, so any member that uses obj needs DrawObject to have created it first.
        /// </summary>
        public PictureObjectV2()
        {
            
        }

        /// <summary>
        /// Constructor for Image of the Whiteboard Canvas
        /// </summary>
        /// <param name="img"></param>
        public PictureObjectV2(System.Windows.Controls.Image img)
        {
            obj = img;

            _FormatterType = "PictureObject";
            // The identifier hashes the type name together with a new Guid, so each picture gets
            // its own identifier.
            _Identifier = MD5Core.GetHashString("PictureObject" + System.Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _PixelSize = 3;
            // The display name embeds the current time formatted by DateTime.ToString, so its text
            // follows the current culture.
            _Name = "PictureObject-" + System.DateTime.Now.ToString();
            _IsSelected = "0";

            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";

            // The wrapped Image is added as a child of this container so that it is displayed.
            this.Children.Add(obj);
            // Removing each handler before adding it keeps it attached once, even if it already
            // was.
            this.MouseEnter -= this.OnMouseEnter;
            this.MouseEnter += this.OnMouseEnter;

            this.MouseLeave -= this.OnMouseLeave;
            this.MouseLeave += this.OnMouseLeave;
        }

        public override double ClickedX
        {
            get { return this.Clicked_X; }
            set { this.Clicked_X = value; }
        }

        public override double ClickedY
        {
            get { return this.Clicked_Y; }
            set { this.Clicked_Y = value; }
        }

        /// <summary>
        /// The order matters: DrawObject reads the file name, embedded data and image path that
        /// LoadXML stores. Unlike the Image constructor, this one does not subscribe the mouse
        /// enter and leave handlers.
        /// </summary>
        public PictureObjectV2( XElement el )
        {
            LoadXML(el);
            DrawObject();
        }

        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// Scales the picture from the target size it was last laid out for to a new target size of
        /// w by h. Its position and size stay the same fractions of that area. For example, take
        /// _BoundaryPoint X 100 and width 200 against an initial width of 800. A new w of 400 gives
        /// ratioX 0.125 and ratioW 0.25, so the image moves to X 50 with width 100.
        /// </summary>
        public override void ReScaling(double w, double h, double offsetX, double offsetY)
        {
            Initial();

            double ratioW = this._BoundaryPoint.Width / this._InitialTargetSize.Width;
            double ratioH = this._BoundaryPoint.Height / this._InitialTargetSize.Height;

            double ratioX = this._BoundaryPoint.X / this._InitialTargetSize.Width;
            double ratioY = this._BoundaryPoint.Y / this._InitialTargetSize.Height;

            double targetW = w * ratioW;
            double targetH = h * ratioH;
            double targetX = w * ratioX;
            double targetY = h * ratioY;

            this.obj.Width = targetW;
            this.obj.Height = targetH;
            this.obj.SetValue(Canvas.LeftProperty, targetX);
            this.obj.SetValue(Canvas.TopProperty, targetY);

            // The new bounds and the new target size are stored, so the next call scales from this
            // layout rather than the earlier one.
            this._BoundaryPoint.X = targetX;
            this._BoundaryPoint.Y = targetY;
            this._BoundaryPoint.Width = targetW;
            this._BoundaryPoint.Height = targetH;
            this._InitialTargetSize.Width = w;
            this._InitialTargetSize.Height = h;
            this.obj.Stretch = Stretch.Fill;
            
        }

        
        /// <summary>
        /// Sizes the picture to the rectangle spanned by two points, in either drag direction. The
        /// smaller coordinate becomes the position and the distance becomes the size. For p1 (50,
        /// 40) and p2 (20, 90), width is -30, so OBJ_X is 20 and OBJ_W is 30. Height is 50, so
        /// OBJ_Y is 40 and OBJ_H is 50.
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            double width = p2.X - p1.X;
            double height = p2.Y - p1.Y;



            if (width < 0)
            {
                // In every branch the Image sits at 0,0 inside this container. The object's own
                // position is carried by OBJ_X and OBJ_Y.
                this.obj.SetValue(Canvas.LeftProperty, 0.0);
                this.obj.Width = System.Math.Abs(p2.X - p1.X);
                this.OBJ_X = p2.X;
                this.OBJ_W = this.obj.Width;
            }
            else
            {
                this.obj.SetValue(Canvas.LeftProperty, 0.0);
                this.obj.Width = System.Math.Abs(p2.X - p1.X);
                this.OBJ_X = p1.X;
                this.OBJ_W = this.obj.Width;
            }

            if (height < 0)
            {
                this.obj.SetValue(Canvas.TopProperty, 0.0);
                this.obj.Height = System.Math.Abs(p2.Y - p1.Y);
                this.OBJ_Y = p2.Y;
                this.OBJ_H = this.obj.Height;
            }
            else
            {
                this.obj.SetValue(Canvas.TopProperty, 0.0);
                this.obj.Height = System.Math.Abs(p2.Y - p1.Y); 
                this.OBJ_Y = p1.Y;
                this.OBJ_H = this.obj.Height;
            }

            // Listeners are told of the change only after both dimensions are set.
            if (DirtyEvent != null)
            {
                DirtyEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Resizes from one handle during a drag. Here p1 is the drag start, p2 the current point,
        /// and originW and originH the size at the start. Top and left handles subtract the offset
        /// and move that edge to p2, while right and bottom handles add it and keep the position.
        /// For LeftTop with originW 100, p1.X 50 and p2.X 70, newWidth is 80 and OBJ_X becomes 70.
        /// With p2.X 145, newWidth is 5 and the change is refused.
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            double offsetX = p2.X - p1.X;
            double offsetY = p2.Y - p1.Y;
            // A result at or below 10 in any changed dimension is rejected. The OBJ_ size is reset
            // to the Image's current size and nothing moves, so the picture cannot be shrunk below
            // this or turned inside out.
            double minSize = 10;

            if (corner == PositionCorner.Top)
            {
                //keep others.
                double newHeight = originH - offsetY;

                if (newHeight <= minSize)
                {
                    this.OBJ_H = this.obj.Height;
                }
                else
                {
                    this.OBJ_H = newHeight;

                    this.obj.Height = this.OBJ_H;

                    this.OBJ_Y = p2.Y;
                }

            }
            else if (corner == PositionCorner.LeftTop)
            {
                double newWidth = originW - offsetX;
                double newHeight = originH - offsetY;


                if (newWidth <= minSize || newHeight <= minSize)
                {
                    this.OBJ_W = this.obj.Width;
                    this.OBJ_H = this.obj.Height;
                }
                else
                {
                    this.OBJ_W = newWidth;
                    this.OBJ_H = newHeight;

                    this.obj.Width = this.OBJ_W;
                    this.obj.Height = this.OBJ_H;

                    this.OBJ_X = p2.X;
                    this.OBJ_Y = p2.Y;
                }
            }
            else if (corner == PositionCorner.Left)
            {
                double newWidth = originW - offsetX;

                if (newWidth <= minSize)
                {
                    this.OBJ_W = this.obj.Width;
                }
                else
                {
                    this.OBJ_W = newWidth;

                    this.obj.Width = this.OBJ_W;

                    this.OBJ_X = p2.X;
                }

            }
            else if (corner == PositionCorner.LeftDown)
            {
                // LeftDown moves only the left edge, so X follows p2 while Y stays put. RightTop
                // below is the mirror case and moves only Y.
                double newWidth = originW - offsetX;
                double newHeight = originH + offsetY;

                if (newWidth <= minSize || newHeight <= minSize)
                {
                    this.OBJ_W = this.obj.Width;
                    this.OBJ_H = this.obj.Height;
                }
                else
                {
                    this.OBJ_W = newWidth;
                    this.OBJ_H = newHeight;

                    this.obj.Width = this.OBJ_W;
                    this.obj.Height = this.OBJ_H;

                    this.OBJ_X = p2.X;
                }
            }

            else if (corner == PositionCorner.RightTop)
            {
                double newWidth = originW + offsetX;
                double newHeight = originH - offsetY;

                if (newWidth <= minSize || newHeight <= minSize)
                {
                    this.OBJ_W = this.obj.Width;
                    this.OBJ_H = this.obj.Height;
                }
                else
                {
                    this.OBJ_W = newWidth;
                    this.OBJ_H = newHeight;

                    this.obj.Width = this.OBJ_W;
                    this.obj.Height = this.OBJ_H;

                    this.OBJ_Y = p2.Y;
                }
            }
            else if (corner == PositionCorner.Right)
            {
                double newWidth = originW + offsetX;

                if (newWidth <= minSize)
                {
                    this.OBJ_W = this.obj.Width;
                }
                else
                {
                    this.OBJ_W = newWidth;

                    this.obj.Width = this.OBJ_W;
                }

            }
            else if (corner == PositionCorner.RightDown)
            {
                //keep others.
                double newWidth = originW + offsetX;
                double newHeight = originH + offsetY;

                if (newWidth <= minSize || newHeight <= minSize)
                {
                    this.OBJ_W = this.obj.Width;
                    this.OBJ_H = this.obj.Height;
                }
                else
                {
                    this.OBJ_W = newWidth;
                    this.OBJ_H = newHeight;

                    this.obj.Width = this.OBJ_W;
                    this.obj.Height = this.OBJ_H;
                }
                
            }
            else if (corner == PositionCorner.Bottom)
            {
                //keep others.
                double newHeight = originH + offsetY;

                if (newHeight <= minSize)
                {
                    this.OBJ_H = this.obj.Height;
                }
                else
                {
                    this.OBJ_H = newHeight;

                    this.obj.Height = this.OBJ_H;
                }
            }

            // This runs for every corner value, including any not handled above, so DirtyEvent is
            // raised even when no size changed.
            this.obj.Stretch = Stretch.Fill;
            

            if (DirtyEvent != null)
            {
                DirtyEvent(this, new EventArgs());
            }

        }
        /// <summary>
        /// Embedded image data read from the Image attribute. DrawObject decodes it only when
        /// XFileName is the Base64String marker.
        /// </summary>
        private string _base64String = null;

        public override void LoadXML(XElement el)
        {
            base.baseLoadXML(el);
            // XFileName is required: if the attribute is missing, reading Value throws
            // NullReferenceException. The Image and ImageFilePath attributes are optional, and
            // their fields stay unchanged when they are absent.
            _xFileName = el.Attribute("XFileName").Value;

            if (el.Attribute("Image") != null)
            {
                _base64String = el.Attribute("Image").Value;
            }

            if (el.Attribute("ImageFilePath") != null)
            {
                this.ImageFilePath = el.Attribute("ImageFilePath").Value;
            }



            
        }

        /// <summary>
        /// Builds the Image from the loaded fields, trying in order the Base64String marker, a
        /// resource name and the image file path. Each call creates a new Image and adds it to
        /// Children without removing the previous one.
        /// </summary>
        public override void DrawObject()
        {
            this.obj = new System.Windows.Controls.Image();

            BitmapImage base64Image = null;

            if (_xFileName == "Base64String")
            {
                ProjectImage pj = new ProjectImage();
                base64Image = pj.DeserializeImage(_base64String);
                this.obj.Source = base64Image;
            }
            else if (_xFileName != "")
            {
                // A resource URI starting with a slash is loaded as a relative URI, and any other
                // form goes through ImageSourceConverter. An empty URI string would make Substring
                // throw ArgumentOutOfRangeException.
                string imgsource = Config.GetResourceURI(_xFileName).ToString();

                if (imgsource.Substring(0, 1) == "/")
                {
                    base64Image = new BitmapImage(new Uri(imgsource, UriKind.Relative));
                    this.obj.Source = base64Image;
                }
                else
                {
                    this.obj.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(imgsource);
                }
            }
            else
            {
                // With an empty XFileName the picture comes from ImageFilePath. If that is also
                // empty, the Image is added with no source.
                if (!String.IsNullOrEmpty(this.ImageFilePath))
                {
                    string resultW = eBook.Utility.IO.TryToGetAbsluteUriString(this.ImageFilePath);
                    this.obj.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(resultW);
                }
            }



            // Size comes from OBJ_W and OBJ_H as loaded, and Fill stretches the picture to exactly
            // that box regardless of its aspect ratio.
            this.obj.Stretch = Stretch.Fill;
            this.obj.Width = this.OBJ_W;
            this.obj.Height = this.OBJ_H;

            this.Children.Add(this.obj);
        }


        /// <summary>
        /// The highlight is shown only when something listens to GetPriorityEvent, and it is set
        /// before that event is raised.
        /// </summary>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (this.GetPriorityEvent != null)
            {
                this.SetBackgroundColor(true);
                this.GetPriorityEvent(this, new EventArgs());
            }
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            this.SetBackgroundColor(false);
        }

        /// <summary>
        /// Mouse-over dims the picture to 0.8 only if it can be sized, moved, erased or changed,
        /// and leaving restores full opacity. SwitchSelectedStyle also writes obj.Opacity, so
        /// whichever of the two runs last decides the value.
        /// </summary>
        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow)
            {
                if (this._IsSizeable || this._IsMoveable || this._IsEraseable || this._IsChangeable)
                {
                    this.obj.Opacity = 0.8;
                }
            }
            else
            {
                this.obj.Opacity = 1;
            }
        }

        public System.Xml.Linq.XElement SaveObject()
        {
            XElement el = new XElement("WhiteboardObject");

            this.SaveObjectBaseInfo(el);

            // A picture with a file is saved with an empty XFileName and its ImageFilePath, so
            // reloading reads the file; one with no file (a captured picture) is saved with its
            // data, as PictureObject saves it. This also sets the field on the live object.
            _xFileName = this.ImageFilePath == null ? "Base64String" : "";
            // ShapeStyle is always written as Rectangle, whatever the ShapeStyle property holds.
            el.Add(new XAttribute("ShapeStyle", "Rectangle"));
            el.Add(new XAttribute("XFileName", _xFileName));
            // Embedded data is taken from the Image's current source through a WriteableBitmap.
            if (this.ImageFilePath == null)
                el.Add(new XAttribute("Image", PlayFunction.GetBase64Image(new WriteableBitmap(this.obj.Source as BitmapSource))));
            else
                el.Add(new XAttribute("ImageFilePath", this.ImageFilePath));



            return el;
        }

        /// <summary>
        /// Only the OBJ_X and OBJ_Y fields change; the Image is not touched and DirtyEvent is not
        /// raised.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }

        /// <summary>
        /// Selection dims the image more strongly, to 0.5, and deselection restores full opacity.
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                obj.Opacity = 0.5;
            }
            else
            {
                obj.Opacity = 1;
            }
        }
    }

}
