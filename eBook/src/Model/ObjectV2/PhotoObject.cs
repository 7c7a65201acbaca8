/*
 * Displays a picture on the whiteboard as an Image held inside this container, and lets it be
 * sized, resized, highlighted and saved. An object built from XML runs LoadXML first, which reads
 * the picture source and rotation. DrawObject then builds the Image from embedded base64, a
 * resource file name or a file path, in that order of preference. If that Image fails to load, it
 * falls back to bytes held by NoteSourceLoader under the same file name. The OBJ_X, OBJ_Y, OBJ_W
 * and OBJ_H values set by SetSize, Resizing and MoveTo are the coordinates that dirty-event
 * subscribers and SaveObject work from.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Xml.Linq;
using eBook.Utility;
using Microsoft.Expression.Drawing.Core;

namespace eBook.Model.ObjectV2
{
    public class PhotoObject : WhiteboardObjectBaseV2, ISaveable
    {
        /// <summary>
        /// The displayed picture. It is set by the Image constructor or replaced by DrawObject, and
        /// every sizing method writes its Width and Height.
        /// </summary>
        Image obj;

        private string _borderStyle;
        private string _shapeStyle;
        private string _borderColor;
        private double _borderWidth;
        private int _rectangleOrderIndex;
        protected string _xFileName;
        private string _xFileNameMapping;
        /// <summary>
        /// Embedded image data read from XML. When it is present it takes priority over every other
        /// source in DrawObject.
        /// </summary>
        private string _base64String=null;
        /// <summary>
        /// A rotation read from XML. DrawObject applies it only when its size is more than 1.
        /// </summary>
        private double RotationAngle = 0;
        private string imageFilePath;
        public string BorderStyle
        {
            get
            {
                return _borderStyle;
            }
            set
            {
                _borderStyle = value;
            }
        }
        public string ShapeStyle
        {
            get
            {
                return _shapeStyle;
            }
            set
            {
                _shapeStyle = value;
            }
        }
        public string BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
            }
        }
        public double BorderWidth
        {
            get
            {
                return _borderWidth;
            }
            set
            {
                _borderWidth = value;
            }
        }
        public int RectangleOrderIndex
        {
            get
            {
                return _rectangleOrderIndex;
            }
            set
            {
                _rectangleOrderIndex = value;
            }
        }

        /// <summary>
        /// The resource name of the picture. It is also the key used to fetch fallback bytes from
        /// NoteSourceLoader when loading fails.
        /// </summary>
        public string XFileName
        {
            get
            {
                return _xFileName;
            }
            set
            {
                _xFileName = value;
            }
        }

        public string XFileNameMapping
        {
            get
            {
                return _xFileNameMapping;
            }
            set
            {
                _xFileNameMapping = value;
            }
        }

        public string  ImageFilePath
        {
            get { return imageFilePath; }
            set { imageFilePath = value; }
        }

        public override double ClickedX
        {
            get
            {
                return this.Clicked_X;
            }
            set
            {
                this.Clicked_X = value;
            }
        }

        public override double ClickedY
        {
            get
            {
                return this.Clicked_Y;
            }
            set
            {
                this.Clicked_Y = value;
            }
        }

        public PhotoObject()
        {        
           
        }

        /// <summary>
        /// Wraps an existing Image and gives the object default identity, colours, layer and
        /// visibility. The identifier is a hash of a fresh GUID, so each instance gets a new one.
        /// </summary>
        public PhotoObject(Image img)
        {
            this.obj = img;
            this._FormatterType = "Dorsatro.AddIns.Whiteboard.PhotoObjectFormatter";
            this._Identifier = MD5Core.GetHashString("PictureObject" + System.Guid.NewGuid().ToString());
            this._BackColor = DrawingTool.ToArgb(System.Windows.Media.Colors.Transparent).ToString();
            this._ForeColor = DrawingTool.ToArgb(System.Windows.Media.Colors.Transparent).ToString();
            this._PixelSize = 3;
            this._Name = "PictureObject-" + System.DateTime.Now;
            this._IsSelected = "0";
            this._LayerIndex = 1;
            this._OrderIndex = 1;
            this._Visible = "true";
            this.Children.Add(obj);

            // Removing each handler before adding it keeps one subscription even if this code runs
            // again. Only this constructor hooks the mouse handlers; the XML constructor does not.
            this.MouseEnter -= OnMouseEnter;
            this.MouseEnter += OnMouseEnter;
            this.MouseLeave -= OnMouseLeave;
            this.MouseLeave += OnMouseLeave;

        }

        /// <summary>
        /// LoadXML must run before DrawObject, because drawing reads the source fields and the
        /// boundary that loading fills in.
        /// </summary>
        public PhotoObject(XElement el)
        {
            LoadXML(el);
            DrawObject();
        }
        public override void Initial()
        {
            base.Initial();
        }
        /// <summary>
        /// Works like the other objects' rescaling: position and size are stored as fractions of
        /// the last target size and multiplied by the new one. For example, a target of 800 by 600
        /// with a boundary X of 80 gives a rate of 0.1, so a new width of 1200 places the image at
        /// 120.
        /// </summary>
        public override void ReScaling(double w, double h, double offsetX, double offsetY)
        {
            Initial();
            
            double w_rate = this._BoundaryPoint.Width / this._InitialTargetSize.Width;
            double h_rate = this._BoundaryPoint.Height / this._InitialTargetSize.Height;
            double x_rate = this._BoundaryPoint.X / this._InitialTargetSize.Width;
            double y_rate = this._BoundaryPoint.Y / this._InitialTargetSize.Height;

            double obj_w = w * w_rate;
            double obj_h = h * h_rate;
            double obj_x = w * x_rate;
            double obj_y = h * y_rate;

            this.obj.Width = obj_w;
            this.obj.Height = obj_h;
            this.obj.SetValue(Canvas.LeftProperty, obj_x);
            this.obj.SetValue(Canvas.TopProperty, obj_y);

            this._BoundaryPoint.X = obj_x;
            this._BoundaryPoint.Y = obj_y;
            this._BoundaryPoint.Width = obj_w;
            this._BoundaryPoint.Height = obj_h;
            // The new target size is kept as the reference for the next call. The offset arguments
            // are not used.
            this._InitialTargetSize.Width = w;
            this._InitialTargetSize.Height = h;
            this.obj.Stretch = Stretch.Fill;
        }
        /// <summary>
        /// Turns a drag from p1 to p2 into a positive size, with its origin at whichever corner is
        /// smaller on each axis. For example, dragging from (100,50) to (40,80) gives a width of 60
        /// at X 40 and a height of 30 at Y 50. The image always sits at 0,0 inside the container.
        /// </summary>
        public override void SetSize(System.Windows.Point p1, System.Windows.Point p2)
        {
            double wChange = p2.X - p1.X;
            double hChange = p2.Y - p1.Y;

            if (wChange < 0)
            {
                this.obj.SetValue(Canvas.LeftProperty, 0.0);
                this.obj.Width = Math.Abs(p2.X - p1.X);
                this.OBJ_X = p2.X;
                OBJ_W = obj.Width;
            }
            else
            {
                this.obj.SetValue(Canvas.LeftProperty, 0.0);
                this.obj.Width = Math.Abs(p2.X - p1.X);
                this.OBJ_X = p1.X;
                OBJ_W = obj.Width;
            }

            if (hChange < 0)
            {
                this.obj.SetValue(Canvas.TopProperty, 0.0);
                this.obj.Height = (Math.Abs(p2.Y - p1.Y));
                this.OBJ_Y = p2.Y;
                OBJ_H = obj.Height;
            }
            else
            {
                this.obj.SetValue(Canvas.TopProperty, 0.0);
                this.obj.Height = (Math.Abs(p2.Y - p1.Y));
                this.OBJ_Y = p1.Y;
                OBJ_H = obj.Height;
            }

            if (this.DirtyEvent != null)
            {
                this.DirtyEvent(this, EventArgs.Empty);
            }

        }
        /// <summary>
        /// Resizes from the handle named by corner. Moving a top or left edge subtracts the drag
        /// and moves the origin to p2, while moving a bottom or right edge adds the drag. Any
        /// result of 10 or less is rejected, and the current image size is copied back instead.
        /// </summary>
        public override void Resizing(System.Windows.Point p1, System.Windows.Point p2, PositionCorner corner, double originW, double originH)
        {
            double wChange = p2.X - p1.X;
            double hChange = p2.Y - p1.Y;
            double minObjLength = 10;
            switch (corner)
            {
                case PositionCorner.Top:

                    // For example, with originH 100 and a drag from Y 50 to 70, hChange is 20,
                    // giving a new height of 80 with the top at 70. A drag of 95 would leave 5, so
                    // the change is refused.
                    double newH10 = originH - hChange;
                    if (newH10 <= minObjLength)
                    {
                        this.OBJ_H = obj.Height;
                    }
                    else
                    {
                        this.OBJ_H = newH10;
                        this.obj.Height=OBJ_H;
                        this.OBJ_Y = p2.Y;
                    }
                    break;

                case PositionCorner.LeftTop:

                    double newW20 = originW - wChange;
                    double newH20 = originH - hChange;

                    // On a corner handle, if either axis falls to the minimum, both keep their
                    // current values. Neither width nor height changes alone.
                    if (newW20 <= minObjLength || newH20 <= minObjLength)
                    {
                        this.OBJ_W = obj.Width;
                        this.OBJ_H = obj.Height;
                    }
                    else
                    {
                        this.OBJ_W = newW20;
                        this.OBJ_H = newH20;
                        this.obj.Width=OBJ_W;
                        this.obj.Height=OBJ_H;
                        this.OBJ_X = p2.X;
                        this.OBJ_Y = p2.Y;
                    }
                    break;

                case PositionCorner.Left:

                    double newW30 = originW - wChange;


                    if (newW30 <= minObjLength)
                    {
                        this.OBJ_W = obj.Width;
                    }
                    else
                    {
                        this.OBJ_W = newW30;
                        this.obj.Width=OBJ_W;
                        this.OBJ_X = p2.X;
                    }
                    break;

                case PositionCorner.LeftDown:

                    double newW40 = originW - wChange;
                    double newH40 = originH + hChange;

                    if (newW40 <= minObjLength || newH40 <= minObjLength)
                    {
                        this.OBJ_W = obj.Width;
                        this.OBJ_H = obj.Height;
                    }
                    else
                    {
                        this.OBJ_W = newW40;
                        this.OBJ_H = newH40;
                        this.obj.Width=OBJ_W;
                        this.obj.Height=OBJ_H;
                        this.OBJ_X = p2.X;
                    }
                    break;

                case PositionCorner.RightTop:
                    double newW50 = originW + wChange;
                    double newH50 = originH - hChange;

                    if (newW50 <= minObjLength || newH50 <= minObjLength)
                    {
                        this.OBJ_W = obj.Width;
                        this.OBJ_H = obj.Height;
                    }
                    else
                    {
                        this.OBJ_W = newW50;
                        this.OBJ_H = newH50;
                        this.obj.Width=OBJ_W;
                        this.obj.Height=OBJ_H;
                        this.OBJ_Y = p2.Y;
                    }
                    break;

                // A right-edge resize keeps the left edge fixed, so OBJ_X is not touched.
                case PositionCorner.Right:
                    double newW60 = originW + wChange;

                    if (newW60 <= minObjLength)
                    {
                        this.OBJ_W = obj.Width;
                    }
                    else
                    {
                        this.OBJ_W = newW60;
                        this.obj.Width=OBJ_W;
                    }
                    break;

                case PositionCorner.RightDown:

                    double newW70 = originW + wChange;
                    double newH70 = originH + hChange;

                    if (newW70 <= minObjLength || newH70 <= minObjLength)
                    {
                        this.OBJ_W = obj.Width;
                        this.OBJ_H = obj.Height;
                    }
                    else
                    {
                        this.OBJ_W = newW70;
                        this.OBJ_H = newH70;
                        this.obj.Width=OBJ_W;
                        this.obj.Height=OBJ_H;
                    }
                    break;

                case PositionCorner.Bottom:
                    double newH80 = originH + hChange;

                    if (newH80 <= minObjLength)
                    {
                        this.OBJ_H = obj.Height;
                    }
                    else
                    {
                        this.OBJ_H = newH80;
                        this.obj.Height=OBJ_H;
                    }
                    break;
            }

            // Fill stretches the picture to the new box without keeping its aspect ratio.
            obj.Stretch = Stretch.Fill;
            if (this.DirtyEvent != null)
            {
                this.DirtyEvent(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// XFileName must be present, or reading its Value fails. The base64, path and rotation
        /// attributes are optional. Rotate is parsed with the current culture's number format.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);            
            _xFileName = el.Attribute("XFileName").Value;
            if (el.Attribute("XFileNameBase64") != null)
            {
                _base64String = el.Attribute("XFileNameBase64").Value;
            }
            if (el.Attribute("ImageFilePath") != null)
            {
                ImageFilePath = el.Attribute("ImageFilePath").Value;
            }

            if (el.Attribute("Rotate") != null)
            {
                RotationAngle = double.Parse(el.Attribute("Rotate").Value);
            }
        }

        public override void DrawObject()
        {
            BitmapImage bmp=null;
            // A new Image is created on every call, and the load-failure handler is attached
            // before any Source is set so that a failure during loading is still caught.
            obj = new Image();
            
            obj.ImageFailed += ObjOnImageFailed;
            if (!string.IsNullOrEmpty(_base64String))
            {
                ProjectImage image = new ProjectImage();
                bmp = image.DeserializeImage(_base64String);
                obj.Source = bmp;
            }
            else
            {


                // Any non-empty name is resolved through the resource URI. A result that starts
                // with "/" becomes a relative Uri, and anything else is passed to the image source
                // converter.
                if(_xFileName!="")
                {
                    string strImgURI = Config.GetResourceURI(_xFileName).ToString();
                    if (strImgURI.Substring(0,1) == "/")
                    {
                        bmp = new BitmapImage(new Uri(strImgURI, UriKind.Relative));
                        obj.Source = bmp;
                    }
                    else
                    {
                        obj.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(strImgURI);
                    }
                   
                    
                }
                else
                {
                    // The file path is used only when there is neither base64 data nor a file
                    // name.
                    if (!string.IsNullOrEmpty(ImageFilePath))
                    {
                        String path = Utility.IO.TryToGetAbsluteUriString(ImageFilePath);
                        obj.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(path);
                    }
                }
            }

            // The container and the image both take the boundary loaded from XML. The container is
            // placed on the canvas, and the image fills it.
            obj.Stretch = Stretch.Fill;
            obj.Width = this._BoundaryPoint.Width;
            obj.Height = this._BoundaryPoint.Height;

            this.OBJ_W = this._BoundaryPoint.Width;
            this.OBJ_H = this._BoundaryPoint.Height;
            this.OBJ_X = this._BoundaryPoint.X;
            this.OBJ_Y = this._BoundaryPoint.Y;

            this.SetValue(Canvas.LeftProperty, OBJ_X);
            this.SetValue(Canvas.TopProperty, OBJ_Y);
            this.Width = OBJ_W;
            this.Height = OBJ_H;
            this.Children.Add(obj);

            // Angles between -1 and 1 are treated as no rotation, and no transform is set.
            if (RotationAngle > 1 || RotationAngle < -1)
            {
                var rt = new RotateTransform();
                rt.Angle = RotationAngle;

                //使用中心點旋轉
                rt.CenterX = OBJ_W / 2;
                rt.CenterY = OBJ_H / 2;

                this.RenderTransform = rt;
            }
        }

        
        /// <summary>
        /// When the image fails to load, the fallback bytes are looked up by file name.
        /// </summary>
        private void ObjOnImageFailed(object sender, ExceptionRoutedEventArgs exceptionRoutedEventArgs)
        {
            this.SetPhotoImage();
        }

        /// <summary>
        /// If no bytes are stored under the name, the Source is left as it was. The memory stream
        /// is disposed right after SetSource.
        /// </summary>
        private void SetPhotoImage()
        {
            byte[] PhotoByte = NoteSourceLoader.NoteLoader.GetSource(this._xFileName);
            if (PhotoByte != null)
            {
                using (MemoryStream MemoryStream = new MemoryStream(PhotoByte, 0, PhotoByte.Length))
                {
                    BitmapImage bm = new BitmapImage();
                    bm.SetSource(MemoryStream);
                    this.obj.Source = bm;
                }
            }
        }
        
        /// <summary>
        /// The highlight and the priority request happen only when something listens to
        /// GetPriorityEvent; otherwise entering has no visible effect.
        /// </summary>
        void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (this.GetPriorityEvent != null)
            {
                SetBackgroundColor(true);
                this.GetPriorityEvent(this, EventArgs.Empty);
            }
        }

        void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SetBackgroundColor(false);
        }

        /// <summary>
        /// Lowered opacity marks an object the user can size, move, erase or change. Restoring full
        /// opacity on leave applies to every object.
        /// </summary>
        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow)
            {
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable)
                {
                    this.obj.Opacity = 0.8;
                }
            }
            else
            {
                this.obj.Opacity = 1;
            }
        }
        /// <summary>
        /// Beyond the base information, XFileName is the only attribute this method adds. When the
        /// name is empty, the file name part of ImageFilePath is saved and also kept in the field.
        /// </summary>
        public XElement SaveObject()
        {
            XElement root = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(root);
            
            if (string.IsNullOrEmpty(_xFileName))
            {
                _xFileName = System.IO.Path.GetFileName(ImageFilePath);
            }
            
            root.Add(new XAttribute("XFileName", _xFileName));
            return root;
        }

        /// <summary>
        /// Only the stored coordinates change here. Nothing on screen is moved by this method.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }

        /// <summary>
        /// A selected object is drawn at half opacity. This is fainter than the 0.8 hover
        /// highlight.
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                this.obj.Opacity = 0.5;
            }
            else
            {
                this.obj.Opacity = 1;
            }
        }
    }
}
