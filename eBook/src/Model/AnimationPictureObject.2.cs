/*
 * Shows an animated GIF as a whiteboard element by hosting a GifImage (obj) among this object's
 * children, while _BoundaryPoint holds the element's position and size on the board. An object is
 * built from an Image, from the file chosen in an OpenFileDialog, from a FileStream copied into
 * isolated storage, or from XML through LoadXML followed by DrawObject, which must run in that
 * order because DrawObject rebuilds obj from the fields LoadXML fills. Moves and resizes write to
 * _BoundaryPoint, to this element's Canvas position and to obj, and most of them raise DirtyEvent.
 * SaveObject writes either a stored file name or the marker "Base64String" with the encoded bytes,
 * which is the form LoadXML reads back.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Shapes;
using System.Xml.Linq;
using eBook.Utility;
using System.Windows.Automation.Provider;
using WAVMss;
using ImageTools;
using ImageTools.IO.Gif;
using GifImageLib;


namespace eBook.Model
{
    /// <summary>
    /// Whiteboard element for an animated GIF; the container carries the Canvas position, and the
    /// child GifImage in obj carries the picture and its size.
    /// </summary>
    public class AnimationPictureObject : WhiteboardObjectBase, ISaveable, IDeleteable
    {
        private string _borderStyle;
        private string _shapeStyle;
        private string _borderColor;
        private double _borderWidth;
        private int _rectangleOrderIndex;
        /// <summary>
        /// Stream feeding the current obj; it is opened by the dialog and FileStream constructors,
        /// by DrawObject's isolated-storage branch and by Clone.
        /// </summary>
        private FileStream _filestream;
        /// <summary>
        /// Kept so that SaveObject can read the chosen file's bytes for base64 and Clone can open
        /// the same file again for its own GifImage.
        /// </summary>
        private OpenFileDialog openFileDialog1;

        public string BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                _borderStyle = value;
            }
        }

        public string ShapeStyle
        {
            get { return _shapeStyle; }
            set
            {
                _shapeStyle = value;
            }
        }

        public string BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
            }
        }

        public double BorderWidth
        {
            get { return _borderWidth; }
            set
            {
                _borderWidth = value;
            }
        }

        public int RectangleOrderIndex
        {
            get { return _rectangleOrderIndex; }
            set
            {
                _rectangleOrderIndex = value;
            }
        }
        /// <summary>
        /// Holds one of three things: an isolated-storage or resource file name, the marker
        /// "Base64String" meaning the bytes are in _base64String, or null/empty before anything is
        /// stored.
        /// </summary>
        protected string _xFileName;

        public string XFileName
        {
            get { return _xFileName; }
            set { _xFileName = value; }
        }

        /// <summary>
        /// Only copied by Clone in this code.
        /// </summary>
        private string _xFileNameMapping;

        public string XFileNameMapping
        {
            get { return _xFileNameMapping; }
            set { _xFileNameMapping = value; }
        }

        /// <summary>
        /// Width and height of obj.BasedImage, taken right after a source is given to a GifImage;
        /// Clone copies it when it reuses the dialog file.
        /// </summary>
        public Size GifOriginalScaledSize = new Size();
        /// <summary>
        /// The displayed GIF. The constructors, DrawObject and Clone replace it; the Image
        /// constructor uses this initial instance.
        /// </summary>
        private GifImage obj = new GifImage();
        /// <summary>
        /// Base64 form of the image bytes; null until LoadXML finds an Image attribute or
        /// SaveObject reads them from the dialog file.
        /// </summary>
        private string _base64String = null;

        /// <summary>
        /// Moves the whole container on the Canvas; obj's Left is pinned to 0 so the GIF stays at
        /// the container's own origin.
        /// </summary>
        public override double OBJ_X
        {
            get { return _BoundaryPoint.X; }
            set
            {
                _BoundaryPoint.X = value;
                SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
                obj.SetValue(Canvas.LeftProperty, 0.0);
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Same as OBJ_X for the vertical axis: the container takes the Top value and obj stays at
        /// 0.
        /// </summary>
        public override double OBJ_Y
        {
            get { return _BoundaryPoint.Y; }
            set
            {
                _BoundaryPoint.Y = value;
                SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
                obj.SetValue(Canvas.TopProperty, 0.0);
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Width goes to _BoundaryPoint, obj and the container, then obj.SetSize receives the full
        /// bounds so it sees the new width together with the current X, Y and height.
        /// </summary>
        public override double OBJ_W
        {
            get { return _BoundaryPoint.Width; }
            set
            {
                _BoundaryPoint.Width = value;
                obj.Width = _BoundaryPoint.Width;
                Width = _BoundaryPoint.Width;
                obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Mirrors OBJ_W for height: _BoundaryPoint, obj and the container are updated before
        /// obj.SetSize gets the full bounds.
        /// </summary>
        public override double OBJ_H
        {
            get { return _BoundaryPoint.Height; }
            set
            {
                _BoundaryPoint.Height = value;
                obj.Height = _BoundaryPoint.Height;
                Height = _BoundaryPoint.Height;
                obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        public override double ClickedX
        {
            get { return Clicked_X; }
            set
            {
                Clicked_X = value;
            }
        }

        public override double ClickedY
        {
            get { return Clicked_Y; }
            set
            {
                Clicked_Y = value;
            }
        }

        /// <summary>
        /// Sets only the type tag and a fresh identifier; Clone uses this and fills in everything
        /// else.
        /// </summary>
        public AnimationPictureObject()
        {
            _FormatterType = "AnimationPictureObject";
            // The identifier is hashed from the type name and a new Guid, so each object gets its
            // own identifier.
            _Identifier = MD5Core.GetHashString("AnimationPictureObject" + Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Only this constructor subscribes to MouseEnter and MouseLeave, so hover dimming happens
        /// only on objects built from an Image. The picture goes into the initial obj instance by
        /// sharing img.Source.
        /// </summary>
        public AnimationPictureObject(Image img)
        {
            _FormatterType = "AnimationPictureObject";
            _Identifier = MD5Core.GetHashString("AnimationPictureObject" + Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _OrderIndex = 1;
            _LayerIndex = 1;
            _PixelSize = 3;
            _IsSelected = "0";
            _Name = "PictureObject-" + DateTime.Now.ToString();
            _Visible = "true";

            obj.BasedImage.Source = img.Source;
            this.Children.Add(obj);

            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
        }

        public AnimationPictureObject(XElement el)
        {
            LoadXML(el);
            DrawObject();
        }

        /// <summary>
        /// The dialog's file is opened and decoded into a new GifImage that replaces obj.
        /// _xFileName stays unset, so a later SaveObject turns it into "Base64String" and reads the
        /// bytes from this same dialog.
        /// </summary>
        public AnimationPictureObject(OpenFileDialog openFileDialog)
        {
            _FormatterType = "AnimationPictureObject";
            _Identifier = MD5Core.GetHashString("AnimationPictureObject" + Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _OrderIndex = 1;
            _LayerIndex = 1;
            _PixelSize = 3;
            _IsSelected = "0";
            _Name = "AnimationPictureObject-" + DateTime.Now.ToString();
            _Visible = "true";
            this.openFileDialog1 = openFileDialog;
            _filestream = openFileDialog1.File.OpenRead();
            GifImage g1 = new GifImage();
            g1.SetSoruce(_filestream);
            GifOriginalScaledSize = new Size(g1.BasedImage.Width, g1.BasedImage.Height);
            
            // The GifImage is added to the children before it becomes obj, so obj always refers to
            // the displayed child.
            this.Children.Add(g1); 
            obj = g1;
        }

        /// <summary>
        /// The stream is first copied into isolated storage, and the returned name is kept in
        /// _xFileName so that DrawObject can find the file again after a reload. The GIF is then
        /// decoded from the stored copy, not from the stream passed in.
        /// </summary>
        public AnimationPictureObject(FileStream filestream)
        {
            _FormatterType = "AnimationPictureObject";
            _Identifier = MD5Core.GetHashString("AnimationPictureObject" + Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _OrderIndex = 1;
            _LayerIndex = 1;
            _PixelSize = 3;
            _IsSelected = "0";
            _Name = "AnimationPictureObject-" + DateTime.Now.ToString();
            _Visible = "true";

            this._xFileName = IsolatedStorageFileIO.SaveFileToIsolatedstorage(GlobalSetting.eBookIsolatedStorage, filestream);
            // An empty name means nothing was stored; then no GifImage is added and obj stays the
            // initial, empty instance.
            if (_xFileName != "")
            {
                _filestream = GlobalSetting.eBookIsolatedStorage.OpenFile(_xFileName, System.IO.FileMode.Open, FileAccess.Read);
                GifImage g1 = new GifImage();
                g1.SetSoruce(_filestream);
                GifOriginalScaledSize = new Size(g1.BasedImage.Width, g1.BasedImage.Height);
 
                this.Children.Add(g1);
                obj = g1;
            }
        }

        /// <summary>
        /// Calls the base setup first and then registers the GIF decoder with ImageTools, which the
        /// GIF loading relies on.
        /// </summary>
        public override void Initial()
        {
            base.Initial();
            Initial1();
        }
        private void Initial1()
        {
            ImageTools.IO.Decoders.AddDecoder<ImageTools.IO.Gif.GifDecoder>();
        }

        /// <summary>
        /// Scales position and size by the same ratio as the board. Each bound is divided by the
        /// previous target size and multiplied by the new one. Example: target 800x600, bounds
        /// X=200 Y=150 W=100 H=60; new size 1600x1200 gives rates 0.25, 0.25, 0.125, 0.1 and new
        /// bounds X=400 Y=300 W=200 H=120.
        /// </summary>
        public override void ReScaling(double w, double h, double offsetX, double offsetY)
        {
            double oldRateW = this._BoundaryPoint.Width / this._InitialTargetSize.Width;
            double oldRateH = this._BoundaryPoint.Height / this._InitialTargetSize.Height;
            double oldRateX = this._BoundaryPoint.X / this._InitialTargetSize.Width;
            double oldRateY = this._BoundaryPoint.Y / this._InitialTargetSize.Height;

            double newW = w * oldRateW;
            double newH = h * oldRateH;
            double newX = w * oldRateX;
            double newY = h * oldRateY;

            this.Width = newW;
            this.Height = newH;

            SetValue(Canvas.LeftProperty, newX);
            SetValue(Canvas.TopProperty, newY);

            obj.Width = newW;
            obj.Height = newH;


            // obj is placed back at the container's origin because the container alone carries the
            // Canvas offset.
            obj.SetValue(Canvas.LeftProperty, 0.0);
            obj.SetValue(Canvas.TopProperty, 0.0);
            obj.SetSize(newX, newY, newW, newH);


            _BoundaryPoint.X = newX;
            _BoundaryPoint.Y = newY;
            _BoundaryPoint.Width = newW;
            _BoundaryPoint.Height = newH;

            // Storing the new target size makes the next ReScaling measure its ratios against this
            // size. This method does not raise DirtyEvent.
            _InitialTargetSize.Width = w;
            _InitialTargetSize.Height = h;
        }

        /// <summary>
        /// Builds the bounds from two drag points in any order: the smaller coordinate becomes the
        /// origin and the absolute difference the size. Example: p1=(50,80), p2=(20,100) gives
        /// width -30, so left 20 and width 30, and height 20, so top 80 and height 20.
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            double width = p2.X - p1.X;
            double height = p2.Y - p1.Y;

            if (width < 0)
            {
                // The OBJ_X setter called below sets obj's Left back to 0, so only the container
                // keeps this left value.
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
            // Each OBJ_ setter here raises DirtyEvent, and the method raises it once more at the
            // end, so listeners can get up to five calls per SetSize.
            if (height < 0)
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
        /// Drag-resize from a handle: p1 is where the drag started, p2 the current point, and
        /// originW/originH the size at drag start. Left and top handles subtract the offset and
        /// move the edge to p2, while right and bottom handles add it. Example: RightDown with
        /// originW=100, originH=80, p1=(200,200), p2=(230,190) gives width 130 and height 70.
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            double offset_x = p2.X - p1.X;
            double offset_y = p2.Y - p1.Y;
            // Smallest size a handle may produce; a drag that would make a side 10 or less returns
            // before anything changes.
            double Delta = 10.0;
            switch (corner)
            {
                // Top handle: dragging up gives a negative offset_y, which makes the element
                // taller. Example: originH 80 and offset_y -20 give height 100, with the top moved
                // to p2.Y.
                case PositionCorner.Top:
                    if (originH - offset_y <= Delta)
                        return;
                    _BoundaryPoint.Height = originH - offset_y;
                    // This repeats the guard above with the same value, so the fallback to
                    // obj.Height only matters if the two ever differ.
                    if (_BoundaryPoint.Height <= Delta)
                    {
                        _BoundaryPoint.Height = obj.Height;
                        break;
                    }
                    obj.Height = _BoundaryPoint.Height;
                    // Only the Top and LeftTop cases also resize the container itself; the other
                    // handles change only obj and _BoundaryPoint.
                    Height = _BoundaryPoint.Height;
                    SetValue(Canvas.TopProperty, p2.Y);
                    _BoundaryPoint.Y = p2.Y;
                    obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);
                    break;

                case PositionCorner.LeftTop:
                    if (originW - offset_x <= Delta || originH - offset_y <= Delta)
                        return;
                    _BoundaryPoint.Width = originW - offset_x;
                    _BoundaryPoint.Height = originH - offset_y;
                    if (_BoundaryPoint.Width <= Delta || _BoundaryPoint.Height <= Delta)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                        break;
                    }
                    obj.Width = _BoundaryPoint.Width;
                    obj.Height = _BoundaryPoint.Height;
                    Width = _BoundaryPoint.Width;
                    Height = _BoundaryPoint.Height;
                    SetValue(Canvas.LeftProperty, p2.X);
                    _BoundaryPoint.X = p2.X;
                    SetValue(Canvas.TopProperty, p2.Y);
                     _BoundaryPoint.Y = p2.Y;
                    obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);
                    break;
                // Left handle: the width grows as the pointer moves left, and the container's left
                // edge follows p2.X.
                case PositionCorner.Left:
                    if (originW - offset_x <= Delta)
                        return;
                    _BoundaryPoint.Width = originW - offset_x;
                    if (_BoundaryPoint.Width <= Delta)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        break;
                    }
                    obj.Width = _BoundaryPoint.Width;
                    SetValue(Canvas.LeftProperty, p2.X);
                    _BoundaryPoint.X = p2.X;
                    obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);
                    break;
                // Left-bottom handle: the width shrinks as X increases and the height grows as Y
                // increases; only the left edge moves.
                case PositionCorner.LeftDown:
                    if (originW - offset_x <= Delta || originH + offset_y <= Delta)
                        return;
                    _BoundaryPoint.Width = originW - offset_x;
                    _BoundaryPoint.Height = originH + offset_y;
                    if (_BoundaryPoint.Width <= Delta || _BoundaryPoint.Height <= Delta)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                        break;
                    }
                    obj.Width = _BoundaryPoint.Width;
                    obj.Height = _BoundaryPoint.Height;
                    SetValue(Canvas.LeftProperty, p2.X);
                    _BoundaryPoint.X = p2.X;
                    obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);
                    break;
                // Right-top handle: the width grows with X, and the top edge moves to p2.Y.
                case PositionCorner.RightTop:
                    if (originW + offset_x <= Delta || originH - offset_y <= Delta)
                        return;
                    _BoundaryPoint.Width = originW + offset_x;
                    _BoundaryPoint.Height = originH - offset_y;
                    if (_BoundaryPoint.Width <= Delta || _BoundaryPoint.Height <= Delta)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                        break;
                    }
                    obj.Width = _BoundaryPoint.Width;
                    obj.Height = _BoundaryPoint.Height;
                    SetValue(Canvas.TopProperty, p2.Y);
                    _BoundaryPoint.Y = p2.Y;
                    obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);
                    break;
                case PositionCorner.Right:
                    if (originW + offset_x <= Delta)
                        return;
                    _BoundaryPoint.Width = originW + offset_x;
                    if (_BoundaryPoint.Width <= Delta)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        break;
                    }
                    obj.Width = _BoundaryPoint.Width;
                    obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);
                    break;
                case PositionCorner.RightDown:
                    if (originW + offset_x <= Delta || originH + offset_y <= Delta)
                        return;
                    _BoundaryPoint.Width = originW + offset_x;
                    _BoundaryPoint.Height = originH + offset_y;
                    if (_BoundaryPoint.Width <= Delta || _BoundaryPoint.Height <= Delta)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                        break;
                    }
                    obj.Width = _BoundaryPoint.Width;
                    obj.Height = _BoundaryPoint.Height;
                    obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);
                    break;
                // Bottom handle: only the height changes; the position stays the same.
                case PositionCorner.Bottom:
                    if (originH + offset_y <= Delta)
                        return;
                    _BoundaryPoint.Height = originH + offset_y;
                    if (_BoundaryPoint.Height <= Delta)
                    {
                        _BoundaryPoint.Height = obj.Height;
                        break;
                    }
                    obj.Height = _BoundaryPoint.Height;
                    obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);
                    break;
            }

            // A corner value without a case here changes nothing, but it still reaches this event.
            // The early returns above skip it.
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// baseLoadXML fills the shared fields first. The XFileName attribute must be present,
        /// because .Value is read directly from it. Image is optional and only matters when
        /// XFileName is the base64 marker.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            _xFileName = el.Attribute("XFileName").Value;
            if (el.Attribute("Image") != null)
                _base64String = el.Attribute("Image").Value;
        }

        /// <summary>
        /// Rebuilds obj from _xFileName: the marker decodes _base64String, and any other non-empty
        /// name is looked up first as an application resource under Config.BookResourcePath and
        /// then as a file in isolated storage. With an empty name, a GifImage without a source is
        /// added.
        /// </summary>
        public override void DrawObject()
        {
            this.obj = new GifImage();
            if (_xFileName == "Base64String")
            {
                ProjectImage pj = new ProjectImage();
                obj.SetSoruce(new MemoryStream(Convert.FromBase64String(_base64String)));
            }
            else if (_xFileName != "")
            {
                string fullFileName = Config.BookResourcePath + _xFileName;
                StreamResourceInfo sri = Application.GetResourceStream(new Uri(fullFileName, UriKind.Relative));
                // GetResourceStream returns null when the packaged resource does not exist, which
                // sends the lookup to isolated storage, where files from the FileStream
                // constructor are stored.
                if (sri != null)
                {
                    obj.SetSoruce(sri.Stream);
                }
                else
                {
                    _filestream = GlobalSetting.eBookIsolatedStorage.OpenFile(_xFileName, System.IO.FileMode.Open, FileAccess.Read);
                    obj.SetSoruce(_filestream);
                }
            }
            // The size is read after SetSoruce, so it reflects the loaded picture.
            GifOriginalScaledSize = new Size(obj.BasedImage.Width, obj.BasedImage.Height);
            this.Children.Add(obj);
        }



        /// <summary>
        /// Dims the GIF and raises GetPriorityEvent only when someone has subscribed to that event;
        /// without a subscriber, hovering has no effect.
        /// </summary>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (this.GetPriorityEvent != null)
            {
                SetBackgroundColor(true);
                this.GetPriorityEvent(this, EventArgs.Empty);
            }
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            this.SetBackgroundColor(false);
        }

        /// <summary>
        /// Hover dimming to 0.8 applies only when the object can be sized, moved, erased or
        /// changed. Turning it off always restores full opacity.
        /// </summary>
        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow)
            {
                if ((this._IsSizeable) || (this._IsMoveable) || (this._IsEraseable) || (this._IsChangeable))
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
        /// Produces the XML that LoadXML and DrawObject read back. Note that it changes state: an
        /// empty _xFileName is permanently set to "Base64String", and the dialog bytes are read
        /// once and cached in _base64String.
        /// </summary>
        public XElement SaveObject()
        {
            XElement xe;
            xe = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(xe);
            if (string.IsNullOrEmpty(_xFileName))
                _xFileName = "Base64String";
            // Objects from the FileStream constructor keep their isolated-storage name here, so
            // only the name is written and no Image attribute is added.
            if (_xFileName == "Base64String" && _base64String == null && openFileDialog1 != null)
                _base64String = ReadBase64(openFileDialog1);
            // ShapeStyle is always written as "Rectangle", whatever _shapeStyle holds.
            xe.Add(new XAttribute("ShapeStyle", "Rectangle"));
            xe.Add(new XAttribute("XFileName", _xFileName));
            if (_xFileName == "Base64String" && _base64String != null)
                xe.Add(new XAttribute("Image", _base64String));
            return xe;
        }

        /// <summary>
        /// Read calls may return fewer bytes than asked for, so the loop continues until the buffer
        /// is full or Read returns 0. Only the bytes actually read are encoded.
        /// </summary>
        private static string ReadBase64(OpenFileDialog dialog)
        {
            using (Stream s = dialog.File.OpenRead())
            {
                byte[] bytes = new byte[s.Length];
                int read = 0;
                while (read < bytes.Length)
                {
                    int n = s.Read(bytes, read, bytes.Length - read);
                    if (n <= 0)
                        break;
                    read += n;
                }
                return Convert.ToBase64String(bytes, 0, read);
            }
        }

        /// <summary>
        /// Clone and the original share the same dialog; the clone gets its own GifImage.
        /// </summary>
        public WhiteboardObjectBase Clone()
        {
            // A bare object is made first because the overload below does all the copying,
            // including rebuilding the GIF.
            AnimationPictureObject Shape;
            Shape = new AnimationPictureObject();
            Clone(Shape);
            return Shape;
        }

        /// <summary>
        /// Does nothing unless the target is an AnimationPictureObject. Fields are copied first,
        /// then the GIF is rebuilt, and the bounds are applied last through the OBJ_ setters so
        /// they reach the new GifImage; each of those setters raises DirtyEvent on the target.
        /// </summary>
        public void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {
            AnimationPictureObject whiteboardObject = whiteboardObjectBase as AnimationPictureObject;
            if (whiteboardObject != null)
            {
                CloneProperties(whiteboardObject);
                whiteboardObject.obj = new GifImage();
                whiteboardObject._borderStyle = this._borderStyle;
                whiteboardObject._shapeStyle = this._shapeStyle;
                whiteboardObject._borderColor = this._borderColor;
                whiteboardObject._borderWidth = this._borderWidth;
                whiteboardObject._rectangleOrderIndex = this._rectangleOrderIndex;
                whiteboardObject._xFileName = this._xFileName;
                whiteboardObject._xFileNameMapping = this._xFileNameMapping;
                whiteboardObject._base64String = this._base64String;
                whiteboardObject._filestream = this._filestream;
                whiteboardObject.openFileDialog1 = this.openFileDialog1;
                // The dialog file takes priority and is opened again so the clone gets its own
                // stream. Without a dialog, a stored name is loaded through DrawObject, which
                // replaces the GifImage created above. With neither, that blank GifImage is never
                // added to the children.
                if (this.openFileDialog1 != null)
                {
                    whiteboardObject._filestream = this.openFileDialog1.File.OpenRead();
                    whiteboardObject.obj.SetSoruce(whiteboardObject._filestream);
                    whiteboardObject.GifOriginalScaledSize = this.GifOriginalScaledSize;
                    whiteboardObject.Children.Add(whiteboardObject.obj);
                }
                else if (!string.IsNullOrEmpty(this._xFileName))
                {
                    whiteboardObject.DrawObject();
                }
                whiteboardObject.OBJ_X = this._BoundaryPoint.X;
                whiteboardObject.OBJ_Y = this._BoundaryPoint.Y;
                whiteboardObject.OBJ_W = this._BoundaryPoint.Width;
                whiteboardObject.OBJ_H = this._BoundaryPoint.Height;
            }
        }

        /// <summary>
        /// Hit test: returns this object when its bounds overlap r, and null when the intersection
        /// is empty.
        /// </summary>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            Rect union;
            union = new Rect();
            union.Width = _BoundaryPoint.Width;
            union.Height = _BoundaryPoint.Height;
            union.X = _BoundaryPoint.X;
            union.Y = _BoundaryPoint.Y;
            union.Intersect(r);
            if (!union.IsEmpty)
                return this;
            else
                return null;
        }

        /// <summary>
        /// Selection and hover both write obj.Opacity, so whichever runs last wins; a MouseLeave
        /// resets it to 1 even while the object is selected.
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
                obj.Opacity = 0.5;
            else
                obj.Opacity = 1;
        }
    
    }
}
