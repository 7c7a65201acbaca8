/*
 * Shows an animated GIF as a whiteboard object that can be moved and resized. This panel holds one
 * GifImageLib.GifImage child, obj, and keeps its box in _BoundaryPoint. Constructors take the
 * picture from an Image, an opened file, a stream copied into isolated storage, or saved XML. The
 * XML path runs LoadXML, then DrawObject, which downloads the GIF when the app is served from a
 * website and otherwise reads it from the package or isolated storage. The OBJ_ setters, SetSize,
 * Resizing and ReScaling keep _BoundaryPoint, the panel and obj in step and raise DirtyEvent;
 * Release nulls obj, so it must come last.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Resources;

using System.Xml.Linq;
using eBook.Utility;
using System.IO;

namespace eBook.Model
{
    /// <summary>
    /// The panel itself carries the position on its parent canvas, and the GIF element inside it is
    /// sized to match.
    /// </summary>
    public class AnimationPictureObject : WhiteboardObjectBase, ISaveable, IDeleteable
    {
        #region Fields (8) 

        private string _borderStyle;
        private string _shapeStyle;
        private string _borderColor;
        private double _borderWidth;
        private int _rectangleOrderIndex;
        /// <summary>
        /// Name of the GIF file, either returned when a stream is copied into isolated storage or
        /// read from the XFileName attribute; SaveObject writes "Base64String" here when it is
        /// empty, and DrawObject draws nothing for an empty name.
        /// </summary>
        protected string _xFileName;
        private string _xFileNameMapping;
        #endregion Fields 

        #region Properties (16) 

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
        /// Only the panel is offset on the canvas; the GIF child is pinned at 0 inside it, so the
        /// picture lands exactly at _BoundaryPoint.X rather than at twice that.
        /// </summary>
        public override double OBJ_X
        {
            get { return _BoundaryPoint.X; }
            set
            {
                _BoundaryPoint.X = value;
                // X axis should be base point of rectangle
                this.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
                obj.SetValue(Canvas.LeftProperty, 0.0);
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
                // Y axis should be base point of rectangle
                this.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
                obj.SetValue(Canvas.TopProperty, 0.0);
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The new width goes to three places (the GIF element, this panel, and obj.SetSize with
        /// the whole box) so that all of them stay the same size.
        /// </summary>
        public override double OBJ_W
        {
            get { return _BoundaryPoint.Width; }
            set
            {
                _BoundaryPoint.Width = value;
                obj.Width = _BoundaryPoint.Width;
                this.Width = _BoundaryPoint.Width;
                obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y,
                    _BoundaryPoint.Width, _BoundaryPoint.Height);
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
                this.Height = _BoundaryPoint.Height;
                obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y,
                        _BoundaryPoint.Width, _BoundaryPoint.Height);

                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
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
        #endregion Properties 
        #region Variables

        
        /// <summary>
        /// Size of the GIF's BasedImage, taken right after a source is assigned; stays 0 by 0 until
        /// a constructor, DrawObject or Clone sets it.
        /// </summary>
        public Size GifOriginalScaledSize = new Size(0,0);
        /// <summary>
        /// The single visual child, replaced by a new element in several constructors, in
        /// DrawObject and in Clone, and set to null by Release.
        /// </summary>
        private GifImageLib.GifImage obj = new GifImageLib.GifImage();
        /// <summary>
        /// Raised with a null sender after a downloaded GIF has been handed to obj; the local
        /// loading path does not raise it.
        /// </summary>
        public EventHandler OnLoadingFinish;
        private string _base64String = null;
        /// <summary>
        /// Stream the GIF element was last given, opened from the dialog's file or from isolated
        /// storage.
        /// </summary>
        private FileStream _filestream;

        /// <summary>
        /// Kept so that Clone can open the same file again and give the copy its own stream.
        /// </summary>
        private OpenFileDialog openFileDialog1;
        #endregion
        #region Constructor (5) 
       
        /// <summary>
        /// Sets only the type name and a fresh identifier; Clone starts from this and copies the
        /// rest in.
        /// </summary>
        public AnimationPictureObject()
        {
            _FormatterType = "AnimationPictureObject";
            // Hashing the type name together with a new GUID gives every instance its own
            // identifier.
            _Identifier = MD5Core.GetHashString("AnimationPictureObject" + System.Guid.NewGuid().ToString());
        }
        /// <summary>
        /// Takes the picture straight from an existing Image's source, with transparent colours and
        /// default layer and order values.
        /// </summary>
        public AnimationPictureObject(Image img)
        {
            _FormatterType = "AnimationPictureObject";
            _Identifier = MD5Core.GetHashString("AnimationPictureObject" + System.Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _PixelSize = 3;
            _Name = "PictureObject-" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";

            obj.BasedImage.Source = img.Source;
            this.Children.Add(obj);
            // Removing each handler before adding it keeps exactly one subscription even if the
            // same handler was attached before.
            this.MouseEnter -= OnMouseEnter;
            this.MouseEnter += OnMouseEnter;
            this.MouseLeave -= OnMouseLeave;
            this.MouseLeave += OnMouseLeave;
        }

        /// <summary>
        /// LoadXML must run first, since DrawObject chooses its source from the _xFileName that
        /// LoadXML reads.
        /// </summary>
        public AnimationPictureObject(XElement el)
        {
            LoadXML(el);
            DrawObject();
        }

        /// <summary>
        /// Loads the GIF from the file chosen in an open-file dialog and keeps the dialog for later
        /// cloning.
        /// </summary>
        public AnimationPictureObject(OpenFileDialog openFileDialog)
        {
            _FormatterType = "AnimationPictureObject";
            _Identifier = MD5Core.GetHashString("AnimationPictureObject" + System.Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _PixelSize = 3;
            _Name = "AnimationPictureObject-" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";

            openFileDialog1 = openFileDialog;
            _filestream = openFileDialog1.File.OpenRead();

            obj = new GifImageLib.GifImage();

            obj.SetSoruce(_filestream);

            // Measured after SetSoruce, so the size reflects the image just assigned.
            GifOriginalScaledSize = new Size(obj.BasedImage.Width, obj.BasedImage.Height);

            this.Children.Add(obj);
        }
        /// <summary>
        /// Copies the given stream into the eBook's isolated storage and then loads the GIF back
        /// from the stored copy.
        /// </summary>
        public AnimationPictureObject(FileStream filestream)
        {
            _FormatterType = "AnimationPictureObject";
            _Identifier = MD5Core.GetHashString("AnimationPictureObject" + System.Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _PixelSize = 3;
            _Name = "AnimationPictureObject-" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";

            // The stored name is kept in _xFileName, so saving and DrawObject can find the same
            // file again later.
            _xFileName = IsolatedStorageFileIO.SaveFileToIsolatedstorage(GlobalSetting.eBookIsolatedStorage, filestream);
            // With an empty name no GIF element is added to the panel, so the object shows
            // nothing.
            if (_xFileName != "")
            {
                _filestream = GlobalSetting.eBookIsolatedStorage.OpenFile(_xFileName,
                FileMode.Open, FileAccess.Read);

                obj = new GifImageLib.GifImage();

                obj.SetSoruce(_filestream);

                GifOriginalScaledSize = new Size(obj.BasedImage.Width, obj.BasedImage.Height);

                this.Children.Add(obj);
            }
        }
        #endregion Constructor 

        #region Methods (20) 

        // Public Methods (14) 
        public override void Initial()
        {
            // The base setup runs first, then the GIF decoder is registered.
            base.Initial();
            Initial1();
        }
        /// <summary>
        /// Registers the GIF decoder with ImageTools so that GIF data can be decoded.
        /// </summary>
        private void Initial1()
        {
            // Intial Gif Decoder
            ImageTools.IO.Decoders.AddDecoder<ImageTools.IO.Gif.GifDecoder>();
        }
        /* override from WhiteboardObjectBase.
        * Calculate current size and location. */
        public override void ReScaling(double w, double h, double offsetX, double offsetY)
        {
            /* 0.6 = 3/5 = 300/500 ,width ratio.*/
            double ratioW = _BoundaryPoint.Width / _InitialTargetSize.Width;
            /* 0.75 = 6/8 = 600/800 ,height ratio.*/
            double ratioH = _BoundaryPoint.Height / _InitialTargetSize.Height;

            // Position scales like size: with X = 100 on a 500 target the ratio is 0.2, so
            // rescaling to w = 1000 puts newX at 200 while the 0.6 width ratio gives newW 600.
            double ratioX = _BoundaryPoint.X / _InitialTargetSize.Width;
            double ratioY = _BoundaryPoint.Y / _InitialTargetSize.Height;

            // Calculate scaled width & height.
            double newW = w * ratioW;
            double newH = h * ratioH;

            double newX = w * ratioX;
            double newY = h * ratioY;

            this.Width = newW;
            this.Height = newH;

            // Let the location of rectangle has been calculated. 
            this.SetValue(Canvas.LeftProperty, newX);
            this.SetValue(Canvas.TopProperty, newY);

            // The GIF element stays at 0 inside the panel; only the panel moves to newX, newY.
            obj.SetValue(Canvas.LeftProperty, 0.0);
            obj.SetValue(Canvas.TopProperty, 0.0);

            obj.Width = newW;
            obj.Height = newH;
            obj.SetSize(newX, newY, newW, newH);

            // The box is overwritten with the scaled values, so later moves and resizes start from
            // the new scale.
            _BoundaryPoint.X = newX;
            _BoundaryPoint.Y = newY;
            _BoundaryPoint.Width = newW;
            _BoundaryPoint.Height = newH;

            // Storing the new target makes the next call scale relative to this size; it is the
            // divisor of every ratio above, so it must be nonzero before the first call.
            _InitialTargetSize.Width = w;
            _InitialTargetSize.Height = h;
        }

        /// <summary>
        /// p1 and p2 are opposite corners given in any order; the box is normalised so that X and Y
        /// are the smaller coordinates and W and H are positive.
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            // Let the scaling direction become positive.
            double width = p2.X - p1.X;
            double height = p2.Y - p1.Y;
            // Example: p1 = (100, 50), p2 = (40, 80) gives width -60, so X = 40 and W = 60; height
            // is 30, so Y = 50 and H = 30.
            if (width < 0)
            {
                
                obj.SetValue(Canvas.LeftProperty, p2.X);
                obj.Width = Math.Abs(p2.X - p1.X);
                // The OBJ_X setter moves the panel and resets the GIF element's Left back to 0, so
                // the position set on obj just above does not remain.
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
                obj.Height =  Math.Abs(p2.Y - p1.Y);
                OBJ_Y = p1.Y;
                OBJ_H = obj.Height;
            }
            // Each OBJ_ setter already raised DirtyEvent, so listeners receive it several times
            // for one call.
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        /* Resizing(). When a target has been selected, and then
         * 1. Mouse is down on the target. 
         * 2. Mouse moving to resize the target and give feed back to system.
         * 3. When mouse up, finish resizing and do some tasks. */
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            // width and height are p2 minus p1; for left and top handles p2 also becomes the new
            // edge, while right and bottom handles keep the origin fixed.
            double width = p2.X - p1.X;
            double height = p2.Y - p1.Y;
            // Minimum size in either direction: a result of 10 or less returns early and leaves
            // the object and DirtyEvent untouched.
            double constant = 10;
            switch (corner)
            {
                case PositionCorner.Top:
                    // Example: originH = 100, p1.Y = 20, p2.Y = 50 gives height 30, so the new
                    // height is 70 and the top moves to 50; with p2.Y = 115 the result would be 5
                    // and nothing changes.
                    if (originH - height <= constant)
                        return;
                    _BoundaryPoint.Height = originH - height;
                    if (_BoundaryPoint.Height <= constant)
                    {
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Height = _BoundaryPoint.Height;

                        this.Height = _BoundaryPoint.Height;
                        this.SetValue(Canvas.TopProperty, p2.Y);

                        _BoundaryPoint.Y = p2.Y;
                        obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);

                    }
                    break;
                case PositionCorner.LeftTop:
                    // Dragging the top-left corner changes both sizes and moves the panel to p2 on
                    // both axes.
                    if (originW - width <= constant || originH - height <= constant)
                        return;
                    _BoundaryPoint.Width = originW - width;
                    _BoundaryPoint.Height = originH - height;
                    if (_BoundaryPoint.Width <= constant || _BoundaryPoint.Height <= constant)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {

                        obj.Width = _BoundaryPoint.Width;
                        obj.Height = _BoundaryPoint.Height;

                        this.Width = _BoundaryPoint.Width;
                        this.Height = _BoundaryPoint.Height;

                        this.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;

                        this.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;

                        obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);

                    }
                    break;
                // The left handle moves the panel's Left to p2.X and widens by the amount dragged
                // leftward, e.g. originW 100 dragged from 50 to 30 gives 120.
                case PositionCorner.Left:
                    if (originW - width <= constant)
                        return;
                    _BoundaryPoint.Width = originW - width;
                    if (_BoundaryPoint.Width <= constant)
                    {
                        _BoundaryPoint.Width = obj.Width;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;

                        this.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;

                        obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);

                    }
                    break;
                case PositionCorner.LeftDown:
                    // Bottom-left changes width with the left edge and height with the bottom
                    // edge, so only the X position moves.
                    if (originW - width <= constant || originH + height <= constant)
                        return;
                    _BoundaryPoint.Width = originW - width;
                    _BoundaryPoint.Height = originH + height;

                    if (_BoundaryPoint.Width <= constant || _BoundaryPoint.Height <= constant)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                        obj.Height = _BoundaryPoint.Height;

                        this.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;

                        obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);


                    }
                    break;
                case PositionCorner.RightTop:
                    // Top-right moves only the top edge; width grows with the rightward drag.
                    if (originW + width <= constant || originH - height <= constant)
                        return;
                    _BoundaryPoint.Width = originW + width;
                    _BoundaryPoint.Height = originH - height;

                    if (_BoundaryPoint.Width <= constant || _BoundaryPoint.Height <= constant)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                        obj.Height = _BoundaryPoint.Height;

                        this.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;

                        obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);
                    }
                    break;
                case PositionCorner.Right:
                    // Example: originW = 100 dragged 20 to the left gives width 80 with the left
                    // edge unchanged.
                    if (originW + width <= constant)
                        return;

                    _BoundaryPoint.Width = originW + width;
                    if (_BoundaryPoint.Width <= constant)
                    {
                        _BoundaryPoint.Width = obj.Width;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                        obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);
                    }
                    break;
                case PositionCorner.RightDown:
                    if (originW + width <= constant || originH + height <= constant)
                        return;
                    _BoundaryPoint.Width = originW + width;
                    _BoundaryPoint.Height = originH + height;

                    if (_BoundaryPoint.Width <= constant || _BoundaryPoint.Height <= constant)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                        obj.Height = _BoundaryPoint.Height;
                        obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);

                    }
                    break;
                case PositionCorner.Bottom:
                    // The bottom handle only changes height; the position stays where it was.
                    if (originH + height <= constant)
                        return;
                    _BoundaryPoint.Height = originH + height;
                    if (_BoundaryPoint.Height <= constant)
                    {
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Height = _BoundaryPoint.Height;
                        obj.SetSize(_BoundaryPoint.X, _BoundaryPoint.Y, _BoundaryPoint.Width, _BoundaryPoint.Height);
                    }
                    break;
            }
            // Reached after any handle that did not hit the minimum size, and also when the corner
            // matches none of the cases.
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        /* Based on information in the XElement to create the rectangle. */
        public override void LoadXML(XElement el)
        {
            // The element must carry an XFileName attribute; the Image attribute is optional and,
            // when present, is kept in _base64String.
            baseLoadXML(el);  // About the properties except rectangle.
            _xFileName = el.Attribute("XFileName").Value;
            if (el.Attribute("Image") != null)
            {
                _base64String = el.Attribute("Image").Value;
            }
        }
        /* Draw rectangle object. */
        public override void DrawObject()
        {
            // Each call builds a new GIF element, replacing the previous one rather than reusing
            // it.
            obj = new GifImageLib.GifImage();
            
            {
                
                if (_xFileName == "Base64String")
                {

                    ProjectImage image = new ProjectImage();
                }
                else if (_xFileName != "")
                {
                    // The application package's source address tells whether the app was served by
                    // a web host or runs locally.
                    Uri currentXAP = Application.Current.Host.Source;

                    System.IO.Stream gifStreamOnWeb = null;
                    // A non-empty host means the GIF is downloaded from the site's resources;
                    // otherwise it is read locally.
                    if (!string.IsNullOrEmpty(currentXAP.Host))
                    {
                        // Got it from website 
                        string xfileName = Config.GetResourceURI(_xFileName).AbsoluteUri;
                        System.Net.WebClient webClient = new System.Net.WebClient();
                        webClient.OpenReadCompleted += delegate(object ss, System.Net.OpenReadCompletedEventArgs ee)
                        {
                            try
                            {
                                gifStreamOnWeb = ee.Result;
                                // The Loaded handler is attached before LoadCompletely, so the
                                // downloaded stream is closed and disposed once the element has
                                // loaded.
                                obj.Loaded += delegate(object sss, RoutedEventArgs eee)
                                {
                                    if (ee != null)
                                        if (ee.Result != null)
                                        {
                                            ee.Result.Close();
                                            ee.Result.Dispose();
                                        }
                                    ee = null;
                                    System.GC.Collect();
                                };
                                obj.LoadCompletely(gifStreamOnWeb);


                                if (OnLoadingFinish != null)
                                    OnLoadingFinish(null, EventArgs.Empty);

                            }
                            catch (Exception exp)
                            {
                                // If the download or the loading fails, the error is logged and
                                // the GIF is read from the package or isolated storage.
                                Utilities.Log(exp.Message + exp.StackTrace);
                                DrawObject(_xFileName);
                            }
                        };
                        // The download is asynchronous: the lines below run before the callback,
                        // so the element is added empty and filled when the data arrives.
                        webClient.OpenReadAsync(new Uri(xfileName, UriKind.Absolute));
                    }
                    else
                    {
                        // Got it from local
                        DrawObject(_xFileName);
                    }


                    // For a download this size is taken before the GIF arrives; for the local path
                    // it follows DrawObject(string).
                    GifOriginalScaledSize = new Size(obj.BasedImage.Width, obj.BasedImage.Height);
                    this.Children.Add(obj);
                }
            }
        }

        /// <summary>
        /// Tries three sources in turn: a resource in the application package, then the
        /// isolated-storage file, then the resource address from Config.
        /// </summary>
        private void DrawObject(string xfilename)
        {
            // Got it from local
            string ImageFilePath = Config.BookResourcePath + xfilename;
            Utilities.Log("ImageFilePath:" + ImageFilePath);
            // Application.GetResourceStream returns null when the package has no such resource,
            // which sends control to the isolated-storage branch.
            StreamResourceInfo sr = Application.GetResourceStream(new Uri(ImageFilePath, UriKind.Relative));
            if (sr != null)
            {
                // The package stream is closed and disposed only once the element has finished
                // loading.
                obj.Loaded += delegate(object ss, RoutedEventArgs ee)
                {
                    if (sr != null)
                        if (sr.Stream != null)
                        {
                            sr.Stream.Close();
                            sr.Stream.Dispose();
                        }
                    sr = null;
                    System.GC.Collect();
                };
                obj.LoadCompletely(sr.Stream);
            }
            else
            {
                try
                {
                    // Both callers pass _xFileName, so this lookup uses the same name as the
                    // parameter.
                    _filestream = GlobalSetting.eBookIsolatedStorage.OpenFile(_xFileName,
                        FileMode.Open, FileAccess.Read);
                }
                catch (Exception exp)
                {
                    Utilities.Log(exp.Message + exp.StackTrace);
                    _filestream = null;
                }
                Utilities.Log("_filestream:" + _filestream);
                if (_filestream != null)
                {
                    obj.SetSoruce(_filestream);
                }
                else
                {
                    // When the file cannot be opened, the element loads the GIF itself from the
                    // resource address.
                    obj.UriSource = Config.GetResourceURI(_xFileName);
                }

                // Only on this path is the image sized to the saved box.
                obj.BasedImage.Width = OBJ_W;
                obj.BasedImage.Height = OBJ_H;
            }
            GifOriginalScaledSize = new Size(obj.BasedImage.Width, obj.BasedImage.Height);
        }
        /* Mouse Enter event. */
        private void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The hover highlight and priority request happen only while something listens to
            // GetPriorityEvent.
            if (GetPriorityEvent != null)
            {
                SetBackgroundColor(true);
                GetPriorityEvent(this, EventArgs.Empty);
            }
        }
        /* Mouse leave event. */
        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SetBackgroundColor(false);
        }
        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow)
            {
                // The object is dimmed only if the user may size, move, erase or change it.
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable)
                {
                    {
                        obj.Opacity = 0.8;
                    }
                }
            }
            else
            {
                    // Leaving the object always restores full opacity, regardless of permissions.
                    obj.Opacity = 1;
            }

        }

        /* Save the information in XElement for saving rectangle. */
        public XElement SaveObject()
        {
            // Writes the common attributes, then the shape style and file name.
            XElement ele = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(ele);
            // This changes the field itself, not just the saved value, so a later DrawObject sees
            // "Base64String" too.
            if (string.IsNullOrEmpty(_xFileName))
            {
                _xFileName = "Base64String";
            }
           
            // The shape style is always saved as "Rectangle", whatever _shapeStyle holds.
            ele.Add(new XAttribute("ShapeStyle", "Rectangle"));
            ele.Add(new XAttribute("XFileName", _xFileName));

            return ele;
        }

        /// <summary>
        /// Returns a new object built from the parameterless constructor and filled in by
        /// Clone(target).
        /// </summary>
        public WhiteboardObjectBase Clone()
        {
            AnimationPictureObject pictureObject = new AnimationPictureObject();
            Clone(pictureObject);
            return pictureObject;
        }

        public void Clone(WhiteboardObjectBase whiteboardObjectBase)
        {
            // A target that is not an AnimationPictureObject is left as it is, without an error.
            AnimationPictureObject pictureObject = whiteboardObjectBase as AnimationPictureObject;
            if (pictureObject != null)
            {
                CloneProperties(pictureObject);
                // The copy gets its own GIF element, so it shows the picture and moving or
                // releasing one leaves the other's image.
                pictureObject.obj = new GifImageLib.GifImage();

                pictureObject._borderStyle = _borderStyle;
                pictureObject._shapeStyle = _shapeStyle;
                pictureObject._borderColor = _borderColor;
                pictureObject._borderWidth = _borderWidth;
                pictureObject._rectangleOrderIndex = _rectangleOrderIndex;
                pictureObject._xFileName = _xFileName;
                pictureObject._xFileNameMapping = _xFileNameMapping;
                pictureObject._base64String = _base64String;
                // The stream reference is shared with the source unless the dialog branch below
                // replaces it with a fresh one.
                pictureObject._filestream = _filestream;
                pictureObject.openFileDialog1 = openFileDialog1;
                // A dialog-loaded picture is read again from its file; a named picture is redrawn
                // through DrawObject; with neither, the copy's GIF element is never added to it.
                if (openFileDialog1 != null)
                {
                    pictureObject._filestream = openFileDialog1.File.OpenRead();
                    pictureObject.obj.SetSoruce(pictureObject._filestream);
                    pictureObject.GifOriginalScaledSize = GifOriginalScaledSize;
                    pictureObject.Children.Add(pictureObject.obj);
                }
                else if (!string.IsNullOrEmpty(_xFileName))
                {
                    pictureObject.DrawObject();
                }
                // The setters place and size the copy's panel and GIF element and raise the copy's
                // DirtyEvent.
                pictureObject.OBJ_X = _BoundaryPoint.X;
                pictureObject.OBJ_Y = _BoundaryPoint.Y;
                pictureObject.OBJ_W = _BoundaryPoint.Width;
                pictureObject.OBJ_H = _BoundaryPoint.Height;
            }
        }
        /* Get Union of r and window rectangle. */
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            // Despite the name, returns this object when its box overlaps r and null when it does
            // not; Rect.Intersect leaves the copy Empty when there is no overlap.
            Rect copy = default(Rect);
            copy.Width = _BoundaryPoint.Width;
            copy.Height = _BoundaryPoint.Height;
            copy.X = _BoundaryPoint.X;
            copy.Y = _BoundaryPoint.Y;
            copy.Intersect(r);
            if (!copy.IsEmpty)
            {
                return this;
            }
            return null;
        }
        /* Change the opacity of object. */
        public void SwitchSelectedStyle(bool isSelected)
        {
            // Writes the same Opacity as the hover highlight, so whichever runs last wins; leaving
            // the object with the mouse resets it to 1 even while selected.
            if (isSelected)
            {
                obj.Opacity = 0.5;
            }
            else
            {
                obj.Opacity = 1;
            }
        }

        public override void Release()
        {
            // After this obj is null, and any member that uses obj would then throw, so Release
            // must be the last call on the object.
            obj.ClearImage();
            obj = null;
        }
        #endregion Methods 
    }
}
