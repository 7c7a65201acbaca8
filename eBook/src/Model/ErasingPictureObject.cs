/*
 * Wraps a single Image in a whiteboard object whose pixels can be rubbed out with the mouse. It
 * also keeps the picture's position and size in step with the board and saves it to XML and loads
 * it back. An object is built either from an existing Image or from XML; the XML path runs LoadXML
 * and then DrawObject, which rebuilds the Image from embedded base64 data or from a resource file
 * name. Only images loaded by file name get the press, move and release handlers, which share
 * isMousePressed and a lazily created WriteableBitmap that each drag erases into. SaveObject
 * writes the current Source back out as base64, so erasures persist.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Expression.Interactivity.Layout;
using System.Windows.Interactivity;

using System.Diagnostics;
using Microsoft.Expression.Interactivity.Core;
using eBook.Utility;
using System.Xml.Linq;
using System.Windows.Media.Effects;


namespace eBook.Model
{
    /// <summary>
    /// A picture element whose bounds live in _BoundaryPoint and are mirrored onto the child
    /// Image's Canvas.Left, Canvas.Top, Width and Height.
    /// </summary>
    public class ErasingPictureObject : WhiteboardObjectBase, ISaveable, IDeleteable
    {
        protected Behavior<FrameworkElement> behavior;                             //物件移動的行為
        /// <summary>
        /// The displayed child image; DrawObject replaces it with a new instance, and the OBJ_*
        /// setters, resizing and erase code all dereference it, so it must be set before any of
        /// them run.
        /// </summary>
        public Image obj;

        private String _borderStyle;
        private String _shapeStyle;
        private String _borderColor;
        private Double _borderWidth;
        private Int32 _rectangleOrderIndex;

        protected String _xFileName;
        private string _xFileNameMapping;

        /// <summary>
        /// Pixel buffer that erasing draws into; created from the rendered image on the first erase
        /// move and set back to null by LoadImage so the next stroke starts from the freshly loaded
        /// picture.
        /// </summary>
        private WriteableBitmap writableBitImageSource = null;

        /// <summary>
        /// Embedded image data: read by LoadXML from the optional "Image" attribute, decoded by
        /// DrawObject when the file name is "Base64String", and rewritten by SaveObject.
        /// </summary>
        private string _base64String = null;

        /// <summary>
        /// Translation captured by FastSavePosition and reapplied by FastLoadPosition.
        /// </summary>
        private Point tPostion;

        /// <summary>
        /// Keeps HookMouseDragBehavior from attaching the same behavior twice and lets
        /// ReleaseMouseDragBehavior detach only what was attached.
        /// </summary>
        private bool isMouseDragBehaviorAttached = false;

        public string BorderStyle
        {
            get { return _borderStyle; }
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
            set { _borderColor = value; }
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
        /// 圖片地址
        /// </summary>
        public string XFileName
        {
            get { return _xFileName; }
            set { _xFileName = value; }
        }

        public string XFileNameMapping
        {
            get { return _xFileNameMapping; }
            set { _xFileNameMapping = value; }
        }

        /// <summary>
        /// Takes the offset from a TranslateTransform inside a TransformGroup, or from the offsets
        /// of a MatrixTransform; if several translations are in the group the last one wins. Scale
        /// and rotation are not recorded, and any other transform type leaves tPostion at its
        /// previous value.
        /// </summary>
        public void FastSavePosition()
        {
            TransformGroup transformGroup = RenderTransform as TransformGroup;
            if (transformGroup != null)
            {
                foreach (var transform in transformGroup.Children)
                {
                    if (transform is TranslateTransform)
                    {
                        TranslateTransform translateTransform = transform as TranslateTransform;
                        tPostion = new Point() { X = translateTransform.X, Y = translateTransform.Y };
                    }
                }
            }
            MatrixTransform matrixTransform = RenderTransform as MatrixTransform;
            if (matrixTransform != null)
            {
                tPostion = new Point() { X = matrixTransform.Matrix.OffsetX, Y = matrixTransform.Matrix.OffsetY };
            }
        }

        /// <summary>
        /// Replaces RenderTransform with a pure translation, so any scale or rotation is dropped; a
        /// saved offset of (40, 25) becomes Matrix(1, 0, 0, 1, 40, 25).
        /// </summary>
        public void FastLoadPosition()
        {
            MatrixTransform transform = new MatrixTransform();
            transform.Matrix = new Matrix(1, 0, 0, 1, tPostion.X, tPostion.Y);
            RenderTransform = transform;
        }

        #region Draw Object Position & Size

        /// <summary>
        /// The setter moves the child image, not this container, and raises DirtyEvent on every
        /// assignment; OBJ_Y, OBJ_W and OBJ_H behave the same way for their own values.
        /// </summary>
        public override double OBJ_X
        {
            get { return _BoundaryPoint.X; }
            set
            {
                _BoundaryPoint.X = value;
                obj.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        public override double OBJ_Y
        {
            get { return _BoundaryPoint.Y; }
            set
            {
                _BoundaryPoint.Y = value;
                obj.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        public override double OBJ_W
        {
            get { return _BoundaryPoint.Width; }
            set
            {
                _BoundaryPoint.Width = value;
                obj.Width = _BoundaryPoint.Width;

                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        public override double OBJ_H
        {
            get { return _BoundaryPoint.Height; }
            set
            {
                _BoundaryPoint.Height = value;
                obj.Height = _BoundaryPoint.Height;

                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        public override double ClickedX
        {
            get { return Clicked_X; }
            set { Clicked_X = value; }
        }

        public override double ClickedY
        {
            get { return Clicked_Y; }
            set { Clicked_Y = value; }
        }

        #endregion //Draw Object Position & Size

        /// <summary>
        /// Initailize the object
        /// </summary>
        public ErasingPictureObject()
        {
            // Leaves obj null, so DrawObject or an assignment to obj must come before any sizing
            // or erasing call.
            behavior = new MouseDragElementBehavior();
        }

        /// <summary>
        /// Initailize the object
        /// </summary>
        public ErasingPictureObject(Image img)
        {
            obj = img;
            _FormatterType = "PictureObject";
            // Hashing a fresh GUID gives each instance its own identifier even when two are
            // created in the same instant.
            _Identifier = MD5Core.GetHashString("PictureObject" + Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _PixelSize = 3;
            // The name carries the creation time only as a readable label; uniqueness comes from
            // the identifier.
            _Name = "PictureObject-" + DateTime.Now.ToString();
            _IsSelected = "0";

            _LayerIndex = 1;
            _OrderIndex = 1;

            _Visible = "true";

            // The supplied image becomes the visible child; this path hooks the hover highlight
            // but not the erase handlers.
            this.Children.Add(obj);

            #region Hilight event
            // Removing before adding keeps a handler from being attached twice.
            this.MouseEnter -= OnMouseEnter;
            this.MouseEnter += OnMouseEnter;
            this.MouseLeave -= OnMouseLeave;
            this.MouseLeave += OnMouseLeave;
            #endregion

            behavior = new MouseDragElementBehavior();
        }

        /// <summary>
        /// Load the file from XML
        /// </summary>
        public ErasingPictureObject(XElement el)
        {
            // LoadXML must run first because DrawObject reads the _xFileName and _base64String it
            // fills in.
            LoadXML(el);
            DrawObject();

            behavior = new MouseDragElementBehavior();
        }

        #region Move, Size and Erase behavior

        /// <summary>
        /// Safe to call repeatedly: the flag means the behavior is attached at most once.
        /// </summary>
        public void HookMouseDragBehavior()
        {
            if (!isMouseDragBehaviorAttached)
            {
                behavior.Attach(this);
                System.Diagnostics.Debug.WriteLine("[eBSLW24T01]: PicObj " + Identifier + " moveable now.");
            }
            isMouseDragBehaviorAttached = true;
        }

        public void ReleaseMouseDragBehavior()
        {
            // Detaching is skipped unless the flag says the behavior is attached, so calling this
            // without a prior hook does nothing.
            if (isMouseDragBehaviorAttached == true && behavior != null)
                behavior.Detach();
            isMouseDragBehaviorAttached = false;
        }

        #endregion //Move, Size and Erase behavior

        /// <summary>
        /// Clears RenderTransform, which discards any drag offset applied through it, ends any
        /// press in progress, and re-registers the button handlers using remove-then-add so they
        /// are never doubled.
        /// </summary>
        public void ResotrePictureObjectPosition()
        {
            RenderTransform = null;
            isMousePressed = false;
            if (obj != null)
            {
                obj.MouseLeftButtonDown -= obj_MouseLeftButtonDown;
                obj.MouseLeftButtonUp -= obj_MouseLeftButtonUp;

                obj.MouseLeftButtonDown += obj_MouseLeftButtonDown;
                obj.MouseLeftButtonUp += obj_MouseLeftButtonUp;
            }
        }

        /// <summary>
        /// Tell object to adjest the position and size by current state
        /// </summary>
        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// Tell the rectangle to rescaling command by the size
        /// </summary>
        public override void ReScaling(double w, double h, double offsetX, double offsetY)
        {
            // Keeps the picture at the same relative place and size when the board changes size.
            // With X = 100 and Width = 200 on an initial width of 800, a new width of 400 gives a
            // ratio of 0.25 and a start of 0.125, so the new width is 100 and the new X is 50. The
            // initial target size must be nonzero.
            Initial();

            double ratioWidth = _BoundaryPoint.Width / _InitialTargetSize.Width;
            double ratioHeight = _BoundaryPoint.Height / _InitialTargetSize.Height;
            double startX = _BoundaryPoint.X / _InitialTargetSize.Width;
            double startY = _BoundaryPoint.Y / _InitialTargetSize.Height;

            double newWidth = w * ratioWidth;
            double newHeight = h * ratioHeight;
            double newX = w * startX;
            double newY = h * startY;

            obj.Width = newWidth;
            obj.Height = newHeight;
            obj.SetValue(Canvas.LeftProperty, newX);
            obj.SetValue(Canvas.TopProperty, newY);

            _BoundaryPoint.X = newX;
            _BoundaryPoint.Y = newY;
            _BoundaryPoint.Width = newWidth;
            _BoundaryPoint.Height = newHeight;

            // Recording the new board size makes the next rescale relative to it rather than to
            // the first size.
            _InitialTargetSize.Width = w;
            _InitialTargetSize.Height = h;

            obj.Stretch = System.Windows.Media.Stretch.Fill;


        }

        /// <summary>
        /// Tell the objct that update the positin and size
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            // Accepts a drag in any direction. For p1 = (50, 80) and p2 = (10, 100), w is -40, so
            // left becomes 10 with width 40, and h is 20, so top stays 80 with height 20. The four
            // OBJ_* assignments each raise DirtyEvent, followed by one more at the end.
            double w = p2.X - p1.X;
            double h = p2.Y - p1.Y;

            if (w < 0)
            {
                obj.SetValue(Canvas.LeftProperty, p2.X);
                obj.Width = Math.Abs(p2.X - p1.X);
                OBJ_X = p2.X;
                OBJ_W = obj.Width;
            }
            else
            {
                obj.SetValue(Canvas.LeftProperty, p1.X);
                obj.Width = Math.Abs(p2.X - p1.X);
                OBJ_X = p1.X;
                OBJ_W = obj.Width;
            }

            if (h < 0)
            {
                obj.SetValue(Canvas.TopProperty, p2.Y);
                obj.Height = Math.Abs(p2.Y - p1.Y);
                OBJ_Y = p2.Y;
                OBJ_H = obj.Height;
            }
            else
            {
                obj.SetValue(Canvas.TopProperty, p1.Y);
                obj.Height = Math.Abs(p2.Y - p1.Y);
                OBJ_Y = p1.Y;
                OBJ_H = obj.Height;
            }
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Resize the image
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            // w and h are the drag delta from p1 to p2. Edges on the top or left subtract it,
            // because dragging them inward shrinks the box, and those edges also move to p2. Right
            // and bottom edges add it and keep their origin. For Top with originH = 120 and a drag
            // from y 50 to 70, h = 20, so the height becomes 100 and the top moves to 70.
            double w = p2.X - p1.X;
            double h = p2.Y - p1.Y;

            // Minimum size in both directions; a drag that would leave 10 or less returns before
            // anything changes.
            double conditionParameter = 10;

            switch (corner)
            {
                case PositionCorner.Top:
                    // This early return also skips the Stretch reset and DirtyEvent.
                    if (originH - h <= conditionParameter) return;

                    _BoundaryPoint.Height = originH - h;
                    if (_BoundaryPoint.Height <= conditionParameter) _BoundaryPoint.Height = obj.Height;
                    else
                    {
                        obj.Height = _BoundaryPoint.Height;
                        obj.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case PositionCorner.LeftTop:
                    if (originW - w <= conditionParameter || originH - h <= conditionParameter) return;

                    _BoundaryPoint.Width = originW - w;
                    _BoundaryPoint.Height = originH - h;
                    if (_BoundaryPoint.Width <= conditionParameter || _BoundaryPoint.Height <= conditionParameter)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                        obj.Height = _BoundaryPoint.Height;
                        obj.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                        obj.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case PositionCorner.Left:
                    if (originW - w <= conditionParameter) return;

                    _BoundaryPoint.Width = originW - w;
                    if (_BoundaryPoint.Width <= conditionParameter) _BoundaryPoint.Width = obj.Width;
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                        obj.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }
                    break;
                case PositionCorner.LeftDown:
                    if (originW - w <= conditionParameter || originH + h <= conditionParameter) return;

                    _BoundaryPoint.Width = originW - w;
                    _BoundaryPoint.Height = originH + h;
                    if (_BoundaryPoint.Width <= conditionParameter || _BoundaryPoint.Height <= conditionParameter)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                        obj.Height = _BoundaryPoint.Height;
                        obj.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }
                    break;
                case PositionCorner.RightTop:
                    if (originW + w <= conditionParameter || originH - h <= conditionParameter) return;

                    _BoundaryPoint.Width = originW + w;
                    _BoundaryPoint.Height = originH - h;
                    if (_BoundaryPoint.Width <= conditionParameter || _BoundaryPoint.Height <= conditionParameter)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                        obj.Height = _BoundaryPoint.Height;
                        obj.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case PositionCorner.Right:
                    if (originW + w <= conditionParameter) return;

                    _BoundaryPoint.Width = originW + w;
                    if (_BoundaryPoint.Width <= conditionParameter) _BoundaryPoint.Width = obj.Width;
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                    }
                    break;
                case PositionCorner.RightDown:
                    if (originW + w <= conditionParameter || originH + h <= conditionParameter) return;

                    _BoundaryPoint.Width = originW + w;
                    _BoundaryPoint.Height = originH + h;
                    if (_BoundaryPoint.Width <= conditionParameter || _BoundaryPoint.Height <= conditionParameter)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                        obj.Height = _BoundaryPoint.Height;
                    }
                    break;
                case PositionCorner.Bottom:
                    if (originH + h <= conditionParameter) return;

                    _BoundaryPoint.Height = originH + h;
                    if (_BoundaryPoint.Height <= conditionParameter) _BoundaryPoint.Height = obj.Height;
                    else
                    {
                        obj.Height = _BoundaryPoint.Height;
                    }
                    break;
            }


            // Fill makes the bitmap stretch to the new box instead of keeping its own aspect
            // ratio.
            obj.Stretch = System.Windows.Media.Stretch.Fill;

            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Load data from a XML element
        /// </summary>
        /// <param name="el">XML element</param>
        public override void LoadXML(XElement el)
        {
            // XFileName is required and reading it throws if the attribute is absent; Image is
            // optional and leaves _base64String unchanged when missing.
            base.baseLoadXML(el);
            _xFileName = el.Attribute("XFileName").Value;
            if (el.Attribute("Image") != null)
            {
                _base64String = el.Attribute("Image").Value;
            }
        }

        /// <summary>
        /// Draw this object
        /// </summary>
        public override void DrawObject()
        {
            #region Reset Erasing Rectangle Env

            // Unhooks the old image and removes it so the rebuild leaves neither a stale child nor
            // doubled handlers.
            if (obj != null)
            {
                obj.MouseLeftButtonDown -= obj_MouseLeftButtonDown;
                obj.MouseLeftButtonUp -= obj_MouseLeftButtonUp;
                obj.MouseMove -= obj_MouseMove;
                this.Children.Remove(obj);
            }

            #endregion //Reset Erasing Rectangle Env


            obj = new Image();

            // The "Base64String" marker means the picture comes from the embedded data; this
            // branch does not hook the erase handlers. An empty file name leaves an Image with no
            // source.
            if (_xFileName == "Base64String")
            {
                ProjectImage image = new ProjectImage();
                myBitmap = image.DeserializeImage(_base64String);
                obj.Source = myBitmap;
            }
            else
            {
                if (_xFileName != "")
                {
                    LoadImage();
                    obj.Stretch = System.Windows.Media.Stretch.Fill;


                    #region Hook Eraze Event

                    // Erasing is wired only for pictures loaded from a file name.
                    obj.MouseLeftButtonDown += obj_MouseLeftButtonDown;
                    obj.MouseLeftButtonUp += obj_MouseLeftButtonUp;
                    obj.MouseMove += obj_MouseMove;

                    #endregion
                }
            }

            this.Children.Add(obj);
        }

        /// <summary>
        /// Set by a left-button press and cleared on release, reset or restore; moves erase only
        /// while it is true.
        /// </summary>
        bool isMousePressed = false;
        BitmapImage myBitmap = null;
        /// <summary>
        /// Position is taken relative to the image, and the first move snapshots the rendered image
        /// into a WriteableBitmap. Each move clears a 40-pixel box-bounded ellipse: a point of
        /// (35.7, 60.2) truncates to (35, 60) and clears from (15, 40) to (55, 80). Assigning the
        /// buffer as Source means later moves keep editing the same pixels.
        /// </summary>
        void obj_MouseMove(object sender, MouseEventArgs e)
        {
            if (isMousePressed)
            {
                var pt = e.GetPosition(sender as UIElement);


                if (writableBitImageSource == null)
                {
                    writableBitImageSource = new WriteableBitmap(obj, null);
                }

                if (writableBitImageSource != null)
                {
                    int x = (int)pt.X;
                    int y = (int)pt.Y;
                    int eraseArea = 20;

                    writableBitImageSource.FillEllipse(x - eraseArea, y - eraseArea, x + eraseArea, y + eraseArea, Colors.Transparent);

                    obj.Source = writableBitImageSource;
                }
            }
        }

        /// <summary>
        /// Ends the stroke and releases capture; marking the event handled keeps the release from
        /// reaching the containing elements.
        /// </summary>
        void obj_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isMousePressed = false;
            e.Handled = true;
            obj.ReleaseMouseCapture();
        }

        /// <summary>
        /// Capturing the mouse keeps move and release events coming to the image while the pointer
        /// is dragged outside it.
        /// </summary>
        void obj_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isMousePressed = true;
            e.Handled = true;
            obj.CaptureMouse();
        }

        /// <summary>
        /// Reloads the picture from its file name, which throws away all erasures, because
        /// LoadImage also drops the erase buffer.
        /// </summary>
        public void ResetWriteableBitImage()
        {
            LoadImage();
            isMousePressed = false;
        }

        /// <summary>
        /// Resolves the file name through Config. A URI starting with "/" is loaded as a relative
        /// BitmapImage and kept in myBitmap; any other URI is parsed by ImageSourceConverter. The
        /// resolved string must not be empty, or Substring throws.
        /// </summary>
        private void LoadImage()
        {
            string imgUri = (Config.GetResourceURI(_xFileName)).ToString();
            if (imgUri.Substring(0, 1) == "/")
            {
                myBitmap = new BitmapImage(new Uri(imgUri, UriKind.Relative));
                obj.Source = myBitmap;
            }
            else
            {
                obj.Source = new System.Windows.Media.ImageSourceConverter().ConvertFromString(imgUri) as ImageSource;
            }
            // Forces the next erase move to snapshot the newly loaded image.
            writableBitImageSource = null;
        }

        /// <summary>
        /// Highlights only when something subscribes to GetPriorityEvent, and raises that event
        /// after the highlight is applied.
        /// </summary>
        void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (GetPriorityEvent != null)
            {
                SetBackgroundColor(true);
                GetPriorityEvent(this, EventArgs.Empty);
            }
        }

        void OnMouseLeave(object sender, MouseEventArgs e)
        {
            SetBackgroundColor(false);
        }

        //Highlight event
        public override void SetBackgroundColor(bool isShow)
        {
            // The hover dim to 0.8 applies only if the object can be sized, moved, erased or
            // changed; leaving always restores full opacity.
            if (isShow)
            {
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable)
                {
                    obj.Opacity = 0.8;
                }
            }
            else
            {
                obj.Opacity = 1;
            }
        }

        /// <summary>
        /// Transfore the object data to a XML element
        /// </summary>
        /// <returns>XML element</returns>
        public XElement SaveObject()
        {
            // The base attributes are written first, then this type's own attributes.
            XElement el = new XElement("WhiteboardObject");
            base.SaveObjectBaseInfo(el);

            // An image with no file name is stored under the "Base64String" marker. The field
            // itself is changed, so a later DrawObject takes the base64 path.
            if (String.IsNullOrEmpty(_xFileName))
            {
                _xFileName = "Base64String";
            }
            el.Add(new XAttribute("ShapeStyle", "Rectangle"));
            el.Add(new XAttribute("XFileName", _xFileName));

            // Encodes the current Source, erasures included; Source must be a BitmapSource for
            // this conversion.
            WriteableBitmap writeableBimg = new WriteableBitmap(obj.Source as BitmapSource);
            _base64String = PlayFunction.GetBase64Image(writeableBimg);
            el.Add(new XAttribute("Image", _base64String));

            return el;
        }

        /// <summary>
        /// Moveto the point
        /// </summary>
        /// <param name="x">X positon</param>
        /// <param name="y">Y positon</param>
        public override void MoveTo(double x, double y)
        {
            // Each setter raises DirtyEvent, so a move raises it twice.
            OBJ_X = x;
            OBJ_Y = y;
        }

        /// <summary>
        /// Get the union with the rect
        /// </summary>
        /// <param name="r">The rect</param>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            // Returns this object when its bounds overlap r and null when the intersection is
            // empty; no union rectangle is built.
            Rect nr = new Rect();
            nr.Width = _BoundaryPoint.Width;
            nr.Height = _BoundaryPoint.Height;
            nr.X = _BoundaryPoint.X;
            nr.Y = _BoundaryPoint.Y;

            nr.Intersect(r);
            if (nr.IsEmpty == false)
            {
                return this;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Selection dims the picture to 0.5; deselecting sets full opacity, which also replaces
        /// any 0.8 hover highlight.
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected == true)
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
