/*
 * Shows a video clip with a media toolbar as a whiteboard object. The clip sits inside a Canvas
 * whose position and size follow the _BoundaryPoint rectangle. The constructors build the object
 * from a stream, an existing MediaElement, a chosen file (copied into isolated storage first) or
 * saved XML. On the XML path the clip is opened only when the Loaded event fires: isolated storage
 * is tried first, then the book's resource URI. Moves, resizes and rescales all update
 * _BoundaryPoint and then call SyncSize, which lays out the container, toolbar and media together.
 * LoadXML and SaveObject carry the attributes to and from XML, and the region at the end adds
 * autoplay, fade-out and events for videos shown inside attachments and introduction windows.
 */
using System.Windows.Controls;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System;
using System.IO;
using eBook.Utility;
namespace eBook.Model
{
    /// <summary>
    /// This panel's own child is a Canvas (_container) holding the MediaElement and the
    /// MediaToolbar. _BoundaryPoint is the model rectangle, and the container is kept in step with
    /// it by SyncSize.
    /// </summary>
    public class VideoObject : WhiteboardObjectBase, ISaveable, IDeleteable
    {
        private bool IsMouseDown = false;
        /// <summary>
        /// The video element. It may be built by a constructor, passed in, or created lazily by
        /// DrawObject or LoadVideo when it is still null.
        /// </summary>
        private MediaElement _media;
        /// <summary>
        /// Toolbar drawn along the bottom of the container; SyncSizeAnotBoundary sizes it and its
        /// three buttons from the container height.
        /// </summary>
        private eBook.Control.MediaToolbar _toolbar;
        /// <summary>
        /// Canvas added to this object's Children. Its Left, Top, Width and Height mirror
        /// _BoundaryPoint, and it is the element that actually moves on screen.
        /// </summary>
        private Canvas _container;

        #region Attributes
        private string _BorderStyle;
        public string BorderStyle
        {
            get { return _BorderStyle; }
            set { _BorderStyle = value; }
        }

        private string _ShapeStyle;
        public string ShapeStyle
        {
            get { return _ShapeStyle; }
            set { _ShapeStyle = value; }
        }

        private string _BorderColor;
        public string BorderColor
        {
            get { return _BorderColor; }
            set { _BorderColor = value; }
        }

        private double _BorderWidth;
        public double BorderWidth
        {
            get { return _BorderWidth; }
            set { _BorderWidth = value; }
        }

        private int _RectangleOrderIndex;
        public int RectangleOrderIndex
        {
            get { return _RectangleOrderIndex; }
            set { _RectangleOrderIndex = value; }
        }
        /// <summary>
        /// Each of the four position and size setters writes _BoundaryPoint, pushes the value to
        /// the container, re-runs the layout through SyncSize and raises DirtyEvent. They need
        /// _container to exist already, so they cannot be used before a constructor or DrawObject
        /// has built it.
        /// </summary>
        public override double OBJ_X
        {
            get
            {
                return _BoundaryPoint.X;
            }
            set
            {
                _BoundaryPoint.X = value;
                _container.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
                SyncSize();
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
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
                _container.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
                SyncSize();
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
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
                _container.Width = _BoundaryPoint.Width;
                SyncSize();
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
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
                _container.Height = _BoundaryPoint.Height;
                SyncSize();
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        public override double ClickedX
        {
            get
            {
                return Clicked_X;
            }
            set
            {
                Clicked_X = value;
            }
        }
        public override double ClickedY
        {
            get
            {
                return Clicked_Y;
            }
            set
            {
                Clicked_Y = value;
            }
        }

        /// <summary>
        /// Assigning here only swaps the _media reference. The new element is not put into the
        /// container, and the toolbar's play control stays bound to the old one.
        /// </summary>
        public MediaElement MediaObject
        {
            get { return _media; }
            set { _media = value; }
        }
        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        private string _VideoFileName;
        public string VideoFileName
        {
            get { return _VideoFileName; }
            set { _VideoFileName = value; }
        }
        /// <summary>
        /// LoadVideo uses this path only when VideoFileName is empty. SaveObject writes it only
        /// when it is non-empty, which matches the null check in LoadXML.
        /// </summary>
        public string AttachedVideoFilePath { get; set; }
        #endregion

        /// <summary>
        /// Builds no container or media and only hooks the mouse-button handlers. The OBJ_* setters
        /// and SyncSize then need a container made later, for example by DrawObject.
        /// </summary>
        public VideoObject()
        {
            // Each handler is removed before it is added, so it ends up subscribed exactly once
            // even if the same hookup runs again.
            base.MouseLeftButtonDown -= new MouseButtonEventHandler(VideoObject_MouseLeftButtonDown);
            base.MouseLeftButtonDown += new MouseButtonEventHandler(VideoObject_MouseLeftButtonDown);
            base.MouseLeftButtonUp -= new MouseButtonEventHandler(VideoObject_MouseLeftButtonUp);
            base.MouseLeftButtonUp += new MouseButtonEventHandler(VideoObject_MouseLeftButtonUp);
        }
        /// <summary>
        /// Read stream on the isolated-storage copy of the clip. It stays open and is reused by
        /// ReScaling and LoadVideo. After an "iso" load, a null value here is what tells the
        /// callers to fall back to the resource URI.
        /// </summary>
        private FileStream _filestream;

        /// <summary>
        /// Binds the toolbar buttons to the media element.
        /// </summary>
        private ClassPlayMedia _medoaPlayControl = null;

        /// <summary>
        /// Copies the given stream into isolated storage and plays from that copy. If the copy
        /// returns an empty name, nothing was stored: only the empty container exists, with no
        /// media, toolbar, play control or hover handlers.
        /// </summary>
        public VideoObject(FileStream filestream)
        {
            _container = new Canvas();
            _VideoFileName = Utility.IsolatedStorageFileIO.SaveFileToIsolatedstorage(GlobalSetting.eBookIsolatedStorage, filestream);
            if (_VideoFileName != "")
            {
                _filestream = GlobalSetting.eBookIsolatedStorage.OpenFile(_VideoFileName, FileMode.Open, FileAccess.Read);
                _media = new MediaElement();
                _media.SetSource(_filestream);
                _container.Children.Add(_media);
                _toolbar = new eBook.Control.MediaToolbar();
                _container.Children.Add(_toolbar);
                base.Children.Add(_container);

                if (_medoaPlayControl != null)
                {
                    _medoaPlayControl.Dispose();
                    _medoaPlayControl = null;
                }
                _medoaPlayControl = new ClassPlayMedia(_toolbar, _media);

                // Initial1 writes _media.AutoPlay and Stretch, so it can only run after the
                // element has been created above.
                Initial1();
                base.MouseLeftButtonDown -= new MouseButtonEventHandler(VideoObject_MouseLeftButtonDown);
                base.MouseLeftButtonDown += new MouseButtonEventHandler(VideoObject_MouseLeftButtonDown);
                base.MouseLeftButtonUp -= new MouseButtonEventHandler(VideoObject_MouseLeftButtonUp);
                base.MouseLeftButtonUp += new MouseButtonEventHandler(VideoObject_MouseLeftButtonUp);
                base.MouseEnter -= new System.Windows.Input.MouseEventHandler(OnMouseEnter);
                base.MouseEnter += new System.Windows.Input.MouseEventHandler(OnMouseEnter);
                base.MouseLeave -= new System.Windows.Input.MouseEventHandler(OnMouseLeave);
                base.MouseLeave += new System.Windows.Input.MouseEventHandler(OnMouseLeave);
            }
        }
        /// <summary>
        /// Wraps an element the caller already has and does not touch isolated storage.
        /// _VideoFileName stays empty, and Initial1 turns a null name into "", so LoadVideo later
        /// relies on _filestream or AttachedVideoFilePath.
        /// </summary>
        public VideoObject(MediaElement mediaelement)
        {
            _media = mediaelement;
            _toolbar = new eBook.Control.MediaToolbar();
            _container = new Canvas();
            _container.Children.Add(_media);
            _container.Children.Add(_toolbar);
            base.Children.Add(_container);

            if (_medoaPlayControl != null)
            {
                _medoaPlayControl.Dispose();
                _medoaPlayControl = null;
            }
            _medoaPlayControl = new ClassPlayMedia(_toolbar, _media);

            Initial1();
            base.MouseLeftButtonDown -= new MouseButtonEventHandler(VideoObject_MouseLeftButtonDown);
            base.MouseLeftButtonDown += new MouseButtonEventHandler(VideoObject_MouseLeftButtonDown);
            base.MouseLeftButtonUp -= new MouseButtonEventHandler(VideoObject_MouseLeftButtonUp);
            base.MouseLeftButtonUp += new MouseButtonEventHandler(VideoObject_MouseLeftButtonUp);
            base.MouseEnter -= new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            base.MouseEnter += new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            base.MouseLeave -= new System.Windows.Input.MouseEventHandler(OnMouseLeave);
            base.MouseLeave += new System.Windows.Input.MouseEventHandler(OnMouseLeave);
        }
        private OpenFileDialog openFileDialog1;


        /// <summary>
        /// Copies the chosen file into isolated storage. On success it starts with a 150 by 150
        /// container that has not yet been laid out. SetSize, the OBJ setters or ReScaling then
        /// size it and place the toolbar.
        /// </summary>
        public VideoObject(OpenFileDialog openFileDialog)
        {
            openFileDialog1 = openFileDialog;
            FileInfo finfo = openFileDialog1.File;
            _VideoFileName = Utility.IsolatedStorageFileIO.SaveFileToIsolatedstorage(GlobalSetting.eBookIsolatedStorage, finfo);
            
            if (_VideoFileName != "")
            {
                _container = new Canvas();
                _container.Width = 150d;
                _container.Height = 150d;
                _media = new MediaElement();
                _filestream = GlobalSetting.eBookIsolatedStorage.OpenFile(_VideoFileName, FileMode.Open, FileAccess.Read);
                _media.SetSource(_filestream);
                _toolbar = new eBook.Control.MediaToolbar();
                _container.Children.Add(_media);
                _container.Children.Add(_toolbar);
                base.Children.Add(_container);

                if (_medoaPlayControl != null)
                {
                    _medoaPlayControl.Dispose();
                    _medoaPlayControl = null;
                }
                _medoaPlayControl = new ClassPlayMedia(_toolbar, _media);

                Initial1();
                base.MouseLeftButtonDown -= new MouseButtonEventHandler(VideoObject_MouseLeftButtonDown);
                base.MouseLeftButtonDown += new MouseButtonEventHandler(VideoObject_MouseLeftButtonDown);
                base.MouseLeftButtonUp -= new MouseButtonEventHandler(VideoObject_MouseLeftButtonUp);
                base.MouseLeftButtonUp += new MouseButtonEventHandler(VideoObject_MouseLeftButtonUp);
                base.MouseEnter -= new System.Windows.Input.MouseEventHandler(OnMouseEnter);
                base.MouseEnter += new System.Windows.Input.MouseEventHandler(OnMouseEnter);
                base.MouseLeave -= new System.Windows.Input.MouseEventHandler(OnMouseLeave);
                base.MouseLeave += new System.Windows.Input.MouseEventHandler(OnMouseLeave);
            }
        }


        /// <summary>
        /// Restores from saved XML. LoadXML fills the fields, DrawObject builds the visual tree,
        /// and the clip is opened only when Loaded fires. Initial1 is not run on this path, so the
        /// identifier, name and other base values come from the XML, and no new identifier is made.
        /// </summary>
        public VideoObject(XElement el)
        {
            LoadXML(el);
            DrawObject();
#region mouse event
            base.MouseLeftButtonDown -= new MouseButtonEventHandler(VideoObject_MouseLeftButtonDown);
            base.MouseLeftButtonDown += new MouseButtonEventHandler(VideoObject_MouseLeftButtonDown);
            base.MouseLeftButtonUp -= new MouseButtonEventHandler(VideoObject_MouseLeftButtonUp);
            base.MouseLeftButtonUp += new MouseButtonEventHandler(VideoObject_MouseLeftButtonUp);
#endregion
        }

        /// <summary>
        /// Normalises two drag points into a rectangle, whatever direction the drag went. For
        /// p1=(100,50) and p2=(40,80): vx=-60, so X=40 and W=60; vy=30, so Y=50 and H=30. Unlike
        /// the OBJ setters, this raises no DirtyEvent.
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {

            double vx = p2.X - p1.X;
            double vy = p2.Y - p1.Y;

            double x, y, w, h;
            if (vx < 0)
            {
                _container.SetValue(Canvas.LeftProperty, p2.X);
                x = p2.X;
                _container.Width = Math.Abs(p2.X - p1.X);
                w = Math.Abs(p2.X - p1.X);
            }
            else
            {
                _container.SetValue(Canvas.LeftProperty, p1.X);
                x = p1.X;
                _container.Width = Math.Abs(p2.X - p1.X);
                w = Math.Abs(p2.X - p1.X);
            }
            if (vy < 0)
            {
                _container.SetValue(Canvas.TopProperty, p2.Y);
                y = p2.Y;
                _container.Height = Math.Abs(p2.Y - p1.Y);
                h = Math.Abs(p2.Y - p1.Y);
            }
            else
            {
                _container.SetValue(Canvas.TopProperty, p1.Y);
                y = p1.Y;
                _container.Height = Math.Abs(p2.Y - p1.Y);
                h = Math.Abs(p2.Y - p1.Y);
            }
            _BoundaryPoint.X = x;
            _BoundaryPoint.Y = y;
            _BoundaryPoint.Width = w;
            _BoundaryPoint.Height = h;
            SyncSize();
        }


        /// <summary>
        /// p1 is where the drag started and p2 is the current pointer. The new size is the size at
        /// drag start (originW, originH) adjusted by the drag vector: it grows when a right or
        /// bottom edge moves outward and shrinks when a left or top edge moves inward. Handles on
        /// the left or top also move that edge to p2. A result of 10 pixels or less on either
        /// affected side returns at once and changes nothing.
        /// </summary>
        public override void Resizing(Point p1, Point p2, Utility.PositionCorner corner, double originW, double originH)
        {
            double vx = p2.X - p1.X;
            double vy = p2.Y - p1.Y;

            // Minimum edge length in pixels, not a coordinate.
            double left = 10;
            switch (corner)
            {
                // Example: originH=100 and the top edge is dragged from y=50 to y=70, so vy=20.
                // The height becomes 80, and Y and Top become 70 while the bottom edge stays put.
                case Utility.PositionCorner.Top:
                    if ((originH - vy) <= left)
                    {
                        return;
                    }
                    this._BoundaryPoint.Height = originH - vy;
                    if (_BoundaryPoint.Height <= left)//check const value
                    {
                        _BoundaryPoint.Height = _container.Height;
                    }
                    else
                    {
                        _container.Height = _BoundaryPoint.Height;
                        _container.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case Utility.PositionCorner.LeftTop:
                    if (((originW - vx) <= left) || ((originH - vy) <= left))
                    {
                        return;
                    }
                    _BoundaryPoint.Width = originW - vx;
                    _BoundaryPoint.Height = originH - vy;
                    if (_BoundaryPoint.Width <= left || _BoundaryPoint.Height <= left)//check const value
                    {
                        _BoundaryPoint.Width = _container.Width;
                        _BoundaryPoint.Height = _container.Height;
                    }
                    else
                    {
                        _container.Width = _BoundaryPoint.Width;
                        _container.Height = _BoundaryPoint.Height;
                        _container.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                        _container.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;
                // Example: originW=100 and the left edge is dragged from x=200 to x=180, so
                // vx=-20. The width becomes 120, and X becomes 180.
                case Utility.PositionCorner.Left:
                    if ((originW - vx) <= left)
                    {
                        return;
                    }

                    _BoundaryPoint.Width = originW - vx;
                    if (_BoundaryPoint.Width <= left)//check const value
                    {
                        _BoundaryPoint.Width = _container.Width;

                    }
                    else
                    {
                        _container.Width = _BoundaryPoint.Width;
                        _container.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }
                    break;
                // Combines the Left rule for the width with the Bottom rule for the height. Only X
                // moves; Y stays anchored.
                case Utility.PositionCorner.LeftDown:
                    if ((originW - vx) <= left || (originH + vy) <= left)
                    {
                        return;
                    }
                    _BoundaryPoint.Width = originW - vx;
                    _BoundaryPoint.Height = originH + vy;
                    if (_BoundaryPoint.Width <= left || _BoundaryPoint.Height <= left)//check const value
                    {
                        _BoundaryPoint.Width = _container.Width;
                        _BoundaryPoint.Height = _container.Height;
                    }
                    else
                    {
                        _container.Width = _BoundaryPoint.Width;
                        _container.Height = _BoundaryPoint.Height;
                        _container.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }
                    break;
                // Combines the Right rule for the width with the Top rule for the height. Only Y
                // moves; the left edge stays anchored.
                case Utility.PositionCorner.RightTop:
                    if (((originW + vx) <= left) || ((originH - vy) <= left))
                    {
                        return;
                    }
                    _BoundaryPoint.Width = originW + vx;
                    _BoundaryPoint.Height = originH - vy;
                    if (_BoundaryPoint.Width <= left || _BoundaryPoint.Height <= left)//check const value
                    {
                        _BoundaryPoint.Width = _container.Width;
                        _BoundaryPoint.Height = _container.Height;
                    }
                    else
                    {
                        _container.Width = _BoundaryPoint.Width;
                        _container.Height = _BoundaryPoint.Height;
                        _container.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;
                // Only the width changes and X is untouched, so the left edge stays where it was.
                case Utility.PositionCorner.Right:
                    if ((originW + vx) <= left)
                    {
                        return;
                    }
                    _BoundaryPoint.Width = originW + vx;
                    if (_BoundaryPoint.Width <= left)//check const value
                    {
                        _BoundaryPoint.Width = _container.Width;
                    }
                    else
                    {
                        _container.Width = _BoundaryPoint.Width;
                    }

                    break;
                // Example: originW=100, originH=80 and a drag of vx=20, vy=-30 gives 120 by 50.
                // The top-left corner stays fixed.
                case Utility.PositionCorner.RightDown:
                    if (((originW + vx) <= left) || ((originH + vy) <= left))
                    {
                        return;
                    }
                    _BoundaryPoint.Width = originW + vx;
                    _BoundaryPoint.Height = originH + vy;
                    if (_BoundaryPoint.Width <= left || _BoundaryPoint.Height <= left)//check const value
                    {
                        _BoundaryPoint.Width = _container.Width;
                        _BoundaryPoint.Height = _container.Height;
                    }
                    else
                    {
                        _container.Width = _BoundaryPoint.Width;
                        _container.Height = _BoundaryPoint.Height;
                    }
                    break;
                case Utility.PositionCorner.Bottom:
                    if ((originH + vy) <= left)
                    {
                        return;
                    }
                    _BoundaryPoint.Height = originH + vy;
                    if (_BoundaryPoint.Height <= left)//check const value
                    {
                        _BoundaryPoint.Height = _container.Height;
                    }
                    else
                    {
                        _container.Height = _BoundaryPoint.Height;
                    }
                    break;
            }
            // Reached only when no case returned early, so a rejected drag leaves both the model
            // and the layout as they were.
            SyncSize();
        }

        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// Fills the default values for a newly created clip. It requires _media to be non-null.
        /// </summary>
        public void Initial1()
        {
            _media.AutoPlay = false;
            _media.Stretch = Stretch.Fill;

            //object base
            _FormatterType = "VideoObject";
            // The identifier is the MD5 hash string of the type name joined with a fresh GUID, so
            // each new object gets a different one.
            _Identifier = MD5Core.GetHashString(_FormatterType + Guid.NewGuid().ToString());
            _BackColor = Utility.DrawingTool.ToArgb(Colors.Transparent).ToString();
            _BorderColor = Utility.DrawingTool.ToArgb(Colors.Transparent).ToString();
            _BorderStyle = "Solid";
            _ForeColor = Utility.DrawingTool.ToArgb(Colors.Transparent).ToString();
            _PixelSize = 3;
            _Name = "VideoObject-" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";
            //object base

            if (string.IsNullOrEmpty(this._VideoFileName))
            {
                _VideoFileName = "";
            }
            _Description = "";
            this.Background = new SolidColorBrush(Colors.Blue);

            #region event assign
            // The hover handlers are hooked here as well as in the constructors; the
            // remove-then-add pattern keeps a single subscription.
            base.MouseEnter -= new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            base.MouseEnter += new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            base.MouseLeave -= new System.Windows.Input.MouseEventHandler(OnMouseLeave);
            base.MouseLeave += new System.Windows.Input.MouseEventHandler(OnMouseLeave);
            #endregion

        }

        private void VideoObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void VideoObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Clearing Source makes IsReleased true, so StartPlayVideo reloads the clip before
        /// playing. The open _filestream is left untouched.
        /// </summary>
        public void Release()
        {
            _media.Source = null;
        }

        /// <summary>
        /// Keeps the same relative place and size when the parent area changes. The ratios are
        /// taken against _InitialTargetSize. For example, with an initial size of 800 by 600, X=80
        /// and W=200, a new parent of 1600 by 1200 gives X=160 and W=400.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            _ParentWidth = parentW;
            _ParentHeight = parentH;
            try
            {
                double width_ratio = this._BoundaryPoint.Width / this._InitialTargetSize.Width;
                double height_ratio = this._BoundaryPoint.Height / this._InitialTargetSize.Height;
                double x_ratio = this._BoundaryPoint.X / this._InitialTargetSize.Width;
                double y_ratio = this._BoundaryPoint.Y / this._InitialTargetSize.Height;

                double newW = _ParentWidth * width_ratio;
                double newH = _ParentHeight * height_ratio;
                double newX = _ParentWidth * x_ratio;
                double newY = _ParentHeight * y_ratio;

                if (_container != null)
                {
                    _container.Width = newW;
                    _container.Height = newH;
                    _container.SetValue(Canvas.LeftProperty, newX);
                    _container.SetValue(Canvas.TopProperty, newY);
                    // Any hidden state of the container is cleared here, so every rescale shows
                    // the video.
                    _container.Visibility = Visibility.Visible;
                }

                _BoundaryPoint.X = newX;
                _BoundaryPoint.Y = newY;
                _BoundaryPoint.Width = newW;
                _BoundaryPoint.Height = newH;


                // Storing the new parent size makes the next call scale from this layout instead
                // of from the first one.
                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;
                
                // Re-attaches the open stream to the element. An exception from that call is
                // swallowed, so the layout below still updates.
                if (this._filestream != null)
                {
                    if (_media != null)
                    {
                        try
                        {
                            _media.SetSource(this._filestream);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                SyncSize();

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Lays the video out at the model rectangle; every move, resize and rescale path ends
        /// here.
        /// </summary>
        public void SyncSize()
        {
            SyncSizeAnotBoundary(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);
        }

        /// <summary>
        /// Lays the video out in the given box, which the boundary does not take over: an
        /// attachment places its inner video this way.
        /// </summary>
        public void SyncSizeAnotBoundary(double x, double y, double width, double height)
        {
            // A zero or negative width or height skips the whole layout and leaves the previous
            // sizes in place.
            if (width > 0 && height > 0)
            {
                this._container.Width = width;
                this._container.Height = height;
                _container.SetValue(Canvas.LeftProperty, x);
                _container.SetValue(Canvas.TopProperty, y);
                // The toolbar is a tenth of the container height, capped at 30. A 200-high
                // container gives a 20-high toolbar; a 500-high one gives 50, which is cut to 30.
                _toolbar.Height = _container.Height / 10;
                if (_toolbar.Height >= 30d)
                {
                    _toolbar.Height = 30d;
                }
                _toolbar.Width = _container.Width;
                _toolbar.SetValue(Canvas.LeftProperty, 0d);
                // Pins the toolbar to the bottom edge: with a 200-high container and a 20-high
                // toolbar, its Top is 180.
                _toolbar.SetValue(Canvas.TopProperty, (_container.Height - _toolbar.Height));
                // Each button is a square whose side is 90% of the toolbar height, so a 20-high
                // toolbar gets 18 by 18 buttons.
                _toolbar.BtnMute.Height = _toolbar.Height * 0.9;
                _toolbar.BtnMute.Width = _toolbar.BtnMute.Height;
                _toolbar.BtnPlay.Height = _toolbar.Height * 0.9;
                _toolbar.BtnPlay.Width = _toolbar.BtnPlay.Height;
                _toolbar.BtnStop.Height = _toolbar.Height * 0.9;
                _toolbar.BtnStop.Width = _toolbar.BtnStop.Height;

                if (_media != null)
                {
                    // The media fills the space above the toolbar, so the two never overlap: 200
                    // minus 20 leaves 180 for the video.
                    _media.Height = _container.Height - _toolbar.Height;
                    _media.Width = _container.Width;
                    _media.SetValue(Canvas.LeftProperty, 0d);
                    _media.SetValue(Canvas.TopProperty, 0d);
                    _media.Stretch = Stretch.Fill;
                }
            }
        }

        /// <summary>
        /// The attributes BorderStyle, ShapeStyle, BorderColor, BorderWidth, Description and
        /// VideoFileName must be present, because .Value is read on them directly.
        /// RectangleOrderIndex, AttachedVideoFilePath, AutoPlay and Fadeout are optional.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            _BorderStyle = el.Attribute("BorderStyle").Value;
            _ShapeStyle = el.Attribute("ShapeStyle").Value;
            _BorderColor = el.Attribute("BorderColor").Value;
            // Double.Parse and int.Parse use the current culture and throw on text that is not a
            // number.
            _BorderWidth = Double.Parse(el.Attribute("BorderWidth").Value);
            if (el.Attribute("RectangleOrderIndex") != null)
                _RectangleOrderIndex = int.Parse(el.Attribute("RectangleOrderIndex").Value);
            else
                _RectangleOrderIndex = 0;
            _Description = el.Attribute("Description").Value;
            _VideoFileName = el.Attribute("VideoFileName").Value;
            if (el.Attribute("AttachedVideoFilePath") != null)
                AttachedVideoFilePath = el.Attribute("AttachedVideoFilePath").Value;
            // Videos inside attachments and introduction windows carry these two; "1" (or "true"
            // for Fadeout) turns them on.
            AutoPlay = el.Attribute("AutoPlay") != null && el.Attribute("AutoPlay").Value == "1";
            fadeOut = el.Attribute("Fadeout") != null && (el.Attribute("Fadeout").Value == "1" || el.Attribute("Fadeout").Value.ToLower() == "true");


            //boarder 처리
            bound2.X += BorderWidth;
            bound2.Y += BorderWidth;
            bound2.Width -= BorderWidth * 2;
            bound2.Height -= BorderWidth * 2;
            // As with bound2 above, the boundary is shrunk inward by the border on every side.
            // BorderWidth 2 turns X=10, W=100 into X=12, W=96.
            _BoundaryPoint.X += BorderWidth;
            _BoundaryPoint.Y += BorderWidth;
            _BoundaryPoint.Width -= BorderWidth * 2;
            _BoundaryPoint.Height -= BorderWidth * 2;
        }

        /// <summary>
        /// Always makes a new container, toolbar and play control, but keeps an existing media
        /// element. The toolbar is added before the media; since SyncSize puts the toolbar below
        /// the media area, they do not overlap. The clip itself is opened later in
        /// VideoObject_Loaded, which is hooked here.
        /// </summary>
        public override void DrawObject()
        {
            _container = new Canvas();
            if (_media == null)
            {
                _media = new MediaElement();
            }
            // Both Tags get the current time, and VideoObject_Loaded writes them to debug output.
            this.Tag = DateTime.Now;
            _media.Tag = DateTime.Now;

            _toolbar = new eBook.Control.MediaToolbar();
            _container.Children.Add(_toolbar);
            _container.Children.Add(_media);
            base.Children.Add(_container);
            this.Loaded += new RoutedEventHandler(VideoObject_Loaded);
            _medoaPlayControl = new ClassPlayMedia(_toolbar, _media);
            #region event
            base.MouseEnter -= new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            base.MouseEnter += new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            base.MouseLeave -= new System.Windows.Input.MouseEventHandler(OnMouseLeave);
            base.MouseLeave += new System.Windows.Input.MouseEventHandler(OnMouseLeave);
            #endregion
        }

        /// <summary>
        /// Marks the click as handled so it does not bubble to the parent, then toggles playback.
        /// </summary>
        void _container_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            this.playvideo();
        }

        /// <summary>
        /// Toggles playback. Pause when playing. Otherwise clear the source, because LoadVideo only
        /// assigns one when Source is null, and then reload it as the Loaded path does, playing.
        /// </summary>
        public void playvideo()
        {
            if (_media != null && _media.CurrentState == System.Windows.Media.MediaElementState.Playing)
            {
                _media.Pause();
            }
            else
            {
                if (_media != null && _media.Source != null)
                    _media.Source = null;
                // Tries isolated storage first. A _filestream that is still null afterwards means
                // no stream was opened, so the resource URI is tried instead, both times with
                // autoplay on.
                this.LoadVideo(true, "iso");
                if (this._filestream == null)
                {
                    this.LoadVideo(true, "uri");
                }
            }
        }

        /// <summary>
        /// Runs the same two-step load as VideoObject_Loaded, without autoplay.
        /// </summary>
        private void VideoObject_LayoutUpdated(object sender, EventArgs e)
        {
            this.LoadVideo(false, "iso");
            if (this._filestream == null)
            {
                this.LoadVideo(false, "uri");
            }
        }

        /// <summary>
        /// Opens the clip without autoplay once the object is in the visual tree: isolated storage
        /// first, then the resource URI if no stream came of it. Reload calls this with null
        /// arguments, which the body never reads.
        /// </summary>
        private void VideoObject_Loaded(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Debug.WriteLine("D" + this.Tag);
            System.Diagnostics.Debug.WriteLine("M" + _media.Tag);
            this.LoadVideo(false, "iso");
            if (this._filestream == null)
            {
                this.LoadVideo(false, "uri");
            }
        }

        /// <summary>
        /// Loads the clip into the element from the place named by fromSource ("uri", "iso" or
        /// "stream") and then rewires the element through ReAddinCanvas. It creates the element if
        /// it is null. When VideoFileName is set it does nothing while a Source is already present,
        /// so a second call leaves the current clip alone. When VideoFileName is empty it falls
        /// back to an open stream or the attached file path.
        /// </summary>
        public void LoadVideo(bool autoPlay, string fromSource)
        {
            if (_media != null)
            {
                // ReAddinCanvas adds the state handler back unconditionally, so it is taken off
                // here first; without this, each load would add one more subscription.
                _media.CurrentStateChanged -= new RoutedEventHandler(MediaElement_StateChanged);

            }
            else
            {
                _media = new MediaElement();

            }

            if (!string.IsNullOrEmpty(this._VideoFileName))
            {
                String filename = this._VideoFileName;
                // A Source that is already set counts as a loaded clip. playvideo clears it first
                // to force a fresh load.
                if (_media.Source == null)
                {
                    switch (fromSource)
                    {
                        // The path comes from Config.GetResourceURI. A result beginning with "/"
                        // is made a relative URI; anything else is made an absolute one.
                        case "uri":
                            String savefilename1 = "/" + Utility.Config.BookResourcePath + this._VideoFileName;
                            string Path = Utility.Config.GetResourceURI(this._VideoFileName).ToString();
                            _media.Source = (Path.Substring(0, 1) == "/")
                                                ? new Uri(Path, UriKind.Relative)
                                                : new Uri(Path, UriKind.Absolute);

                            // Plays muted and stops straight away, leaving the element stopped,
                            // unmuted and at the start of the clip.
                            _media.IsMuted = true;
                            _media.Play();
                            _media.Stop();
                            _media.IsMuted = false;

                            break;
                        // Opens a new read stream each time the file exists, replacing the
                        // _filestream reference. If the file is missing, a stream left from an
                        // earlier load is still used, so _filestream is null afterwards only when
                        // no stream was ever opened.
                        case "iso":

                            if (GlobalSetting.eBookIsolatedStorage.FileExists(filename))
                            {
                                _filestream = GlobalSetting.eBookIsolatedStorage.OpenFile(filename, FileMode.Open, FileAccess.Read);
                            }
                            if (_filestream != null)
                            {
                                _media.SetSource(_filestream);
                            }
                            break;
                        // Unlike "iso", this reuses an open stream and opens the file only when
                        // there is none.
                        case "stream":

                            if (this._filestream == null)
                            {
                                if (GlobalSetting.eBookIsolatedStorage.FileExists(filename))
                                {
                                    _filestream = GlobalSetting.eBookIsolatedStorage.OpenFile(filename, FileMode.Open, FileAccess.Read);
                                }
                                if (_filestream != null)
                                {
                                    _media.SetSource(_filestream);
                                }
                            }
                            else
                            {
                                _media.SetSource(_filestream);
                            }
                            break;
                        // An unknown source name loads nothing, yet ReAddinCanvas still runs
                        // below.
                        default:
                            break;
                    }

                    ReAddinCanvas(autoPlay);
                }
            }
            else 
            {
                // With no file name, an already open stream is shown, else the attached file of
                // a clip the reader put on the page (VideoObjectV2 saves it so).
                if (this._filestream != null)
                {
                    _media.SetSource(_filestream);
                    ReAddinCanvas(autoPlay);
                }
                else if (!string.IsNullOrEmpty(AttachedVideoFilePath) && _media.Source == null)
                {
                    _media.Source = IO.TryToGetAbsluteUri(AttachedVideoFilePath);
                    ReAddinCanvas(autoPlay);
                }
            }
        }

        public void Stop()
        {
            _media.Stop();
        }

        /// <summary>
        /// Wires the element for playback and makes sure its helpers exist, then lays everything
        /// out. The toolbar, container and play control are each created only if missing.
        /// </summary>
        private void ReAddinCanvas(bool autoPlay)
        {
            // Paired with the removal at the top of LoadVideo; the open and end handlers use
            // remove-then-add to stay single.
            _media.CurrentStateChanged += new RoutedEventHandler(MediaElement_StateChanged);
            _media.MediaOpened -= Media_Opened;
            _media.MediaOpened += Media_Opened;
            _media.MediaEnded -= Media_Ended;
            _media.MediaEnded += Media_Ended;
            _media.Stretch = Stretch.Fill;
            // AutoPlay follows the caller: false from Loaded, LayoutUpdated and Reload, and true
            // from playvideo.
            _media.AutoPlay = autoPlay;
            _media.Volume = 1.0;

            if (_toolbar == null)
            {
                _toolbar = new eBook.Control.MediaToolbar();
            }
            if (_container == null)
            {
                _container = new Canvas();
                _container.Children.Add(_media);
                _container.Children.Add(_toolbar);
            }
            if (_medoaPlayControl == null)
            {
                _medoaPlayControl = new ClassPlayMedia(_toolbar, _media);
            }
            SyncSize();
        }

        private void MediaElement_StateChanged(object sender, EventArgs e)
        {
        }

        #region Playing inside attachments and introduction windows
        public IntroductionObject introductionObject = null;

        /// <summary>
        /// The close button an attachment shows over this video; it leaves with the video when the
        /// video fades out.
        /// </summary>
        public System.Windows.Controls.Image outterCloseBtn = null;

        /// <summary>
        /// Set from the XML attribute "AutoPlay" by LoadXML. SaveObject does not write it back.
        /// </summary>
        public bool AutoPlay = false;
        /// <summary>
        /// When true, Media_Ended fades the whole object out at the end of the clip. Like AutoPlay,
        /// it comes only from the XML.
        /// </summary>
        private bool fadeOut = false;

        /// <summary>
        /// Raised when a clip has opened, so its natural size is known.
        /// </summary>
        public event EventHandler MediaOpen;

        /// <summary>
        /// Raised when a video with Fadeout has played to its end and faded out.
        /// </summary>
        public event EventHandler FadeOutCompleted;

        public bool isPlaying
        {
            get { return _media != null && _media.CurrentState == MediaElementState.Playing; }
        }

        /// <summary>
        /// True once Release has taken the clip away (or before any was loaded).
        /// </summary>
        public bool IsReleased
        {
            get { return _media == null || _media.Source == null; }
        }

        /// <summary>
        /// Re-runs the Loaded path: isolated storage, then the resource URI, without autoplay.
        /// </summary>
        public void Reload()
        {
            VideoObject_Loaded(null, null);
        }

        /// <summary>
        /// Reload passes autoPlay as false, so Play is called explicitly here. A clip that is still
        /// loaded is resumed without reloading.
        /// </summary>
        public void StartPlayVideo()
        {
            if (IsReleased) Reload();
            _media.Play();
        }

        private void Media_Opened(object sender, RoutedEventArgs e)
        {
            if (MediaOpen != null) MediaOpen(this, EventArgs.Empty);
        }

        /// <summary>
        /// Does nothing unless fadeOut is set. Otherwise it animates this object's Opacity to 0
        /// over one second.
        /// </summary>
        private void Media_Ended(object sender, RoutedEventArgs e)
        {
            if (!fadeOut) return;
            DoubleAnimation fade = new DoubleAnimation();
            fade.To = 0;
            fade.Duration = new Duration(TimeSpan.FromSeconds(1));
            Storyboard.SetTarget(fade, this);
            Storyboard.SetTargetProperty(fade, new PropertyPath("Opacity"));
            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(fade);
            // On completion the object is collapsed, not just left transparent, so it takes no
            // more room or input. The outer close button is hidden with it, and FadeOutCompleted
            // is raised last.
            storyboard.Completed += (s, ee) =>
            {
                this.Visibility = Visibility.Collapsed;
                if (outterCloseBtn != null) outterCloseBtn.Visibility = Visibility.Collapsed;
                if (FadeOutCompleted != null) FadeOutCompleted(this, EventArgs.Empty);
            };
            storyboard.Begin();
        }
        #endregion

        /// <summary>
        /// Writes the clip as a "WhiteboardObject" element with the base fields from
        /// SaveObjectBaseInfo plus the attributes LoadXML reads back.
        /// </summary>
        public XElement SaveObject()
        {
            XElement rtn = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(rtn);
            string base64 = "";
            rtn.Add(new XAttribute("BorderStyle", _BorderStyle));
            // ShapeStyle is always written as "Rectangle", whatever the property holds.
            rtn.Add(new XAttribute("ShapeStyle", "Rectangle"));
            rtn.Add(new XAttribute("BorderColor", _BorderColor));
            rtn.Add(new XAttribute("BorderWidth", _PixelSize.ToString()));
            rtn.Add(new XAttribute("RectangleOrderIndex", _RectangleOrderIndex));
            rtn.Add(new XAttribute("VideoFileName", _VideoFileName));
            // The Stream attribute is always an empty string; the clip itself stays in isolated
            // storage under VideoFileName.
            rtn.Add(new XAttribute("Stream", base64));
            rtn.Add(new XAttribute("Description", _Description));
            if (!string.IsNullOrEmpty(AttachedVideoFilePath))
                rtn.Add(new XAttribute("AttachedVideoFilePath", AttachedVideoFilePath));
            return rtn;
        }

        /// <summary>
        /// Sends this object as the sender of GetPriorityEvent while the pointer is over it;
        /// OnMouseLeave sends null to clear that.
        /// </summary>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (GetPriorityEvent != null)
            {
                GetPriorityEvent(this, EventArgs.Empty);
            }
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (GetPriorityEvent != null)
            {
                GetPriorityEvent(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// When shown, the media is dimmed to 0.8 only if at least one of the sizeable, moveable,
        /// eraseable or changeable flags is set. Hiding always restores full opacity. It needs
        /// _media to be non-null.
        /// </summary>
        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow)
            {
                if (_IsSizeable == true || _IsMoveable == true || _IsEraseable == true || _IsChangeable == true)
                {
                    _media.Opacity = 0.8;
                }
            }
            else
            {
                _media.Opacity = 1d;
            }
        }

        /// <summary>
        /// Goes through the OBJ_X and OBJ_Y setters, so each move runs SyncSize twice and raises
        /// DirtyEvent twice.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }

        /// <summary>
        /// Returns this object when its boundary overlaps r, otherwise null. Rect.Intersect turns
        /// the copy into Rect.Empty when there is no overlap. Rectangles that only share an edge
        /// give a zero-area rectangle that is not Empty, so they count as overlapping.
        /// </summary>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            //if you want calcurate for region use this method.
            Rect rectFirst = new Rect();
            rectFirst.Width = _BoundaryPoint.Width;
            rectFirst.Height = _BoundaryPoint.Height;
            rectFirst.X = _BoundaryPoint.X;
            rectFirst.Y = _BoundaryPoint.Y;
            rectFirst.Intersect(r);
            if (rectFirst.IsEmpty == false)
            {
                return this;
            }
            return null;
        }

        /// <summary>
        /// Dims the whole container, toolbar included, to half opacity while selected;
        /// SetBackgroundColor dims only the media.
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                _container.Opacity = 0.5d;
            }
            else
            {
                _container.Opacity = 1d;
            }
        }
    }
}
