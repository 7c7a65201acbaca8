/*
 * Shows a sequence of images as a rotatable object on a whiteboard page, picking the visible frame
 * from a horizontal drag, from the click position, or from a per-frame autoplay timer. LoadXML
 * must run before DrawObject: it fills the filename list, the ImageList element and the looping,
 * autoplay and pinch-zoom flags that DrawObject and the handlers read. GetImage lazily builds and
 * caches one bitmap per filename and records the current filename, which sendBookSyncMessage
 * broadcasts and startSync applies on the receiving side. A double-click toggles a fullscreen view
 * through PlayFunction, and ZoomToFill and RestoreZoom save and restore the layout for it.
 * SaveObject writes back the same attributes that LoadXML reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Input.Manipulations;
using System.Windows.Threading;
using eBook.Utility;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;


namespace eBook.Model
{
    public class RotationImageObject : WhiteboardObjectBase, ISaveable, IDeleteable, eBook.Model.Interface.ISyncAbleObject
    {

        ManipulationProcessor2D manipulationProcessor;
        InertiaProcessor2D inertiaProcessor;
        private DispatcherTimer inertiaTimer;


        /// <summary>
        /// Image that displays the current frame; the obj property reads and writes this same
        /// field.
        /// </summary>
        public Image _obj;
        /// <summary>
        /// Second image added beneath obj at the same bounds; it receives obj's source when an
        /// image opens and is hidden in fullscreen.
        /// </summary>
        public Image _tempImage;
        private string _borderStyle;
        private string _shapeStyle;
        private string _borderColor;
        private double _borderWidth;
        private int _rectangleOrderIndex;
        protected string _xFileName;
        private string _xFileNameMapping;
        /// <summary>
        /// Copy of the saved ImageList element; DrawObject and LoadImages return early when it has
        /// no children, and SaveObject writes it back.
        /// </summary>
        private XElement rotateImagesList;
        /// <summary>
        /// Filename of the frame GetImage last resolved; it is the payload of "XFileName:" sync
        /// messages.
        /// </summary>
        private string currentXFileName;
        public Canvas Frame;



        #region Property

        public Image obj
        {
            get { return _obj; }
            set { _obj = value; }
        }

        public Image tempImage
        {
            get { return _tempImage; }
            set { _tempImage = value; }
        }

        /// <summary>
        /// Set only by LoadXML. When true a drag wraps around the frames; when false the absolute x
        /// position selects a frame.
        /// </summary>
        public bool Looping
        {

            get { return looping; }
        }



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

		#endregion       

        /// <summary>
        /// Keeps _BoundaryPoint, obj and tempImage in step and raises DirtyEvent; both images must
        /// already exist, and tempImage is created only in DrawObject.
        /// </summary>
        public override double OBJ_X
        {
            get { return _BoundaryPoint.X; }
            set
            {
                _BoundaryPoint.X = value;
                obj.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
                tempImage.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
                if (DirtyEvent != null)
                    DirtyEvent(this, EventArgs.Empty);
            }
        }

        public override double OBJ_Y
        {
            get { return _BoundaryPoint.Y; }
            set
            {
                _BoundaryPoint.Y = value;
                obj.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
                tempImage.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
                if (DirtyEvent != null)
                    DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Writes the full width to both images, whereas the ImageOpened handler in DrawObject
        /// subtracts twice DBorderSize.
        /// </summary>
        public override double OBJ_W
        {
            get { return _BoundaryPoint.Width; }
            set
            {
                _BoundaryPoint.Width = value;
                obj.Width = _BoundaryPoint.Width;
                tempImage.Width = _BoundaryPoint.Width; ;

                if (DirtyEvent != null)
                    DirtyEvent(this, EventArgs.Empty);
            }
        }

        public override double OBJ_H
        {
            get { return _BoundaryPoint.Height; }
            set
            {
                _BoundaryPoint.Height = value;
                obj.Height = _BoundaryPoint.Height;
                tempImage.Height = _BoundaryPoint.Height; ;
                if (DirtyEvent != null)
                    DirtyEvent(this, EventArgs.Empty);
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
        /// <summary>
        /// Milliseconds between autoplay frame changes; LoadXML replaces the default of 1000 with
        /// the AutoplayInterval attribute.
        /// </summary>
        private int AutoplayInterval = 1000;
        /// <summary>
        /// LoadXML treats a missing Looping attribute as true, so this false default applies only
        /// before loading.
        /// </summary>
        private bool looping = false;
        private bool autoplay = false;

        /// <summary>
        /// Gates the double-click fullscreen toggle; LoadXML sets it from the PinchZoom attribute.
        /// </summary>
        private bool pinchZoomEnable = true;

        /// <summary>
        /// Filled by SaveObject with a base64 snapshot of the current frame.
        /// </summary>
        private string _base64String = null;
        /// <summary>
        /// Filenames in XML order; index i here matches imagesCache[i], and an empty name gives a
        /// null cache slot.
        /// </summary>
        private List<string> rotateImagesFilenameList = new List<string>();
        private List<BitmapImage> imagesCache = new List<BitmapImage>();
        /// <summary>
        /// Frame index where the current looping drag began; it is updated when a manipulation or
        /// its inertia completes.
        /// </summary>
        private int rotatePoint = 0;
        /// <summary>
        /// Index of the frame on screen; autoplay shows this index and then advances it.
        /// </summary>
        private int currentPosition = 0;
        /// <summary>
        /// DateTime ticks of the last autoplay change.
        /// </summary>
        private long preTime = 0;
        /// <summary>
        /// Frame chosen by the latest looping drag delta.
        /// </summary>
        private int imagePointonMove = 0;
        /// <summary>
        /// Horizontal pixels per frame step; DrawObject sets it from the boundary width and again,
        /// at least 1, from the image's actual width once it opens.
        /// </summary>
        private int changeImageLength = 0;

        /// <summary>
        /// Border thickness subtracted on each side when the ImageOpened handler sizes the images.
        /// </summary>
        public int DBorderSize = 0;
        #region Constructor

        public RotationImageObject()
        {
        }

        /// <summary>
        /// Runs on every rendered frame while autoplay is subscribed but acts only after more than
        /// AutoplayInterval ms since preTime. It shows frame currentPosition and then advances the
        /// index, so with 5 images the index runs 0,1,2,3,4,0.
        /// </summary>
        void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            // Ticks are 100 ns units, so a difference of 12,000,000 ticks is 1200 ms, which passes
            // a 1000 ms interval.
            TimeSpan test = new TimeSpan(DateTime.Now.Ticks - preTime);
            if (test.TotalMilliseconds > AutoplayInterval)
            {
                preTime = DateTime.Now.Ticks;
                // This method is called once before every frame is rendered.
                if (obj != null)
                    obj.Source = this.GetImage(currentPosition);
                     

                // The modulo wraps to frame 0; the guard avoids division by zero when the cache is
                // empty or has been set to null by Release.
                if (this.imagesCache != null && this.imagesCache.Count > 0)
                {
                    currentPosition = (currentPosition + 1) % this.imagesCache.Count;
                }
            }
        }


        /// <summary>
        /// Handles drag deltas from MouseInteria. In looping mode the frame is rotatePoint plus the
        /// cumulative x translation divided by the pixels-per-frame step, wrapped into range.
        /// Example with 36 images, step 10, rotatePoint 3 and a translation of -47: -4.7 rounds to
        /// -5, then (3 - 5) % 36 = -2, shifted to 34. In non-looping mode the absolute pointer x
        /// picks the frame.
        /// </summary>
        private void onMouseActionEvent(
                  object sender,
                 Manipulation2DDeltaEventArgs ee)
        {
            if (Looping)
            {
                int last = this.imagePointonMove;

                // Convert.ToInt32 rounds to the nearest integer with ties to even rather than
                // truncating, so the frame switches halfway between steps.
                int calcImageReduction = Convert.ToInt32(ee.Cumulative.TranslationX / changeImageLength % rotateImagesFilenameList.Count);
                imagePointonMove = (this.rotatePoint + calcImageReduction) % rotateImagesFilenameList.Count;

                // C# % keeps the sign of the dividend, so a leftward drag can give a negative
                // index that must be shifted into range.
                if (imagePointonMove < 0) imagePointonMove += rotateImagesFilenameList.Count;

                // The image is swapped and the sync message sent only when the frame actually
                // changes, not on every delta.
                if (last != imagePointonMove)
                {
                    // Once the frame changes, tempImage drops the source it copied from obj, so
                    // from then on only obj shows frames.
                    if (tempImage != null)
                        if (tempImage.Source != null)
                            tempImage.Source = null;

                    this.obj.Source = this.GetImage(imagePointonMove);
                    this.currentPosition = imagePointonMove;
                    // Sends the filename that GetImage recorded for the new frame so mirrored
                    // copies show the same frame.
                    sendBookSyncMessage("XFileName:" + currentXFileName);
                }

            }
            else
            {
                // The absolute position is the press point plus the cumulative drag, clamped at 0
                // so the frame index cannot go negative.
                double ClickXvalue = ee.Cumulative.TranslationX + mouseDownPosition.X;

                if (ClickXvalue <= 0)
                    ClickXvalue = 0;

                Debug.WriteLine("360 move to: " + ClickXvalue);

                ChangeLoopingFalseImage(ClickXvalue);
                sendBookSyncMessage("XFileName:" + currentXFileName);
            }

        }

        /// <summary>
        /// Fixes the drag's last frame as the base for the next drag; otherwise the next drag's
        /// offsets would restart from the old frame.
        /// </summary>
        private void onMouseActionComplete(object sender, EventArgs e)
        {
            this.rotatePoint = this.imagePointonMove;
            Debug.WriteLine("r= " + this.rotatePoint);
        }

        /// <summary>
        /// Inertia is enabled only in looping mode, and its frames come from the same delta
        /// handler, so the resting frame becomes the new base.
        /// </summary>
        private void onMouseInertiaActionComplete(object sender, EventArgs e)
        {
            this.rotatePoint = this.imagePointonMove;
            Debug.WriteLine("r= " + this.rotatePoint);
        }

        /// <summary>
        /// Wraps an existing image with default base-class settings; the identifier is an MD5 hash
        /// of the type name plus a new GUID, so each instance gets its own. tempImage and
        /// rotateImagesList are not set here.
        /// </summary>
        public RotationImageObject(Image img)
        {
            obj = img;
            this._FormatterType = "RotationImageObject";
            this._Identifier = MD5Core.GetHashString("RotationImageObject" + Guid.NewGuid().ToString());
            this._BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            this._ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            this._PixelSize = 3;
            this._Name = "RotationImageObject-" + DateTime.Now.ToString();
            this._IsSelected = "0";
            this._LayerIndex = 1;
            this._OrderIndex = 1;
            this._Visible = "true";
            this.Children.Add(obj);

            // Removing a handler before adding it keeps it from being attached twice.
            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter +=new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave +=new MouseEventHandler(OnMouseLeave);


        }

        /// <summary>
        /// Rebuilds a saved object; LoadXML must come first because DrawObject reads the image list
        /// and flags that LoadXML fills.
        /// </summary>
        public RotationImageObject(XElement el)
        {
            this.LoadXML(el);
            this.DrawObject();
        }

        /// <summary>
        /// Its only effect is to clear this object's RenderTransform; the TransformGroup it builds
        /// is not attached to anything.
        /// </summary>
        public void ResotrePictureObjectPosition()
        {
            TransformGroup transGrp = new TransformGroup();
            transGrp.Children.Add(new TranslateTransform() { X = 0, Y = 0 });
            this.RenderTransform = null;
        }

        #endregion

        #region override function

        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// Scales position and size proportionally when the target area changes from
        /// _InitialTargetSize to w by h. Example: initial width 1000, boundary X 100 and width 200,
        /// new w 1500 gives scaleX 0.1, so X becomes 150, and scaleW 0.2, so width becomes 300. The
        /// new w and h are then stored, so the next call scales from this size. _InitialTargetSize
        /// must be non-zero.
        /// </summary>
        public override void ReScaling(double w, double h, double offsetX, double offsetY)
        {
            this.Initial();
            double scaleW = _BoundaryPoint.Width / _InitialTargetSize.Width;
            double scaleH = _BoundaryPoint.Height / _InitialTargetSize.Height;

            double scaleX = _BoundaryPoint.X / _InitialTargetSize.Width;
            double scaleY = _BoundaryPoint.Y / _InitialTargetSize.Height;
            double finX = w * scaleX;
            double finY = h * scaleY;
            double finW = w * scaleW;
            double finH = h * scaleH;

            obj.Width = finW;
            obj.Height = finH;
            obj.SetValue(Canvas.LeftProperty, finX);
            obj.SetValue(Canvas.TopProperty, finY);


            tempImage.Width = finW;
            tempImage.Height = finH;
            tempImage.SetValue(Canvas.LeftProperty, finX);
            tempImage.SetValue(Canvas.TopProperty, finY);

            _BoundaryPoint.X = finX;
            _BoundaryPoint.Y = finY;
            _BoundaryPoint.Width = finW;
            _BoundaryPoint.Height = finH;

            _InitialTargetSize.Width = w;
            _InitialTargetSize.Height = h;

            obj.Stretch = Stretch.Fill;
            tempImage.Stretch = Stretch.Fill;
        }

        /// <summary>
        /// Accepts drag points in any direction: the smaller coordinate becomes left or top and the
        /// absolute difference becomes the size. Example: p1 (100,50) and p2 (40,80) give left 40,
        /// width 60, top 50, height 30. Each OBJ_ setter also raises DirtyEvent, so the event fires
        /// several times per call.
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            double moveX = p2.X - p1.X;
            double moveY = p2.Y - p1.Y;
            if (moveX < 0)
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

            if (moveY < 0)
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
                DirtyEvent(this, EventArgs.Empty);
        }


        /// <summary>
        /// Resizes from a handle drag, where p1 is the drag start, p2 the current point and
        /// originW/originH the size at drag start. Top and left handles subtract the movement and
        /// move that edge to p2; right and bottom handles add it. Example: Left handle, originW
        /// 200, p1.X 100, p2.X 130 gives width 170 and left 130. Any result of 10 px or less
        /// returns at once with no change and no DirtyEvent. Only obj is resized; tempImage keeps
        /// its bounds.
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            double moveX = p2.X - p1.X;
            double moveY = p2.Y - p1.Y;
            double cPixelConsideration = 10;

            switch (corner)
            {
                case PositionCorner.Top:
                    if (originH - moveY <= cPixelConsideration)
                        return;

                    _BoundaryPoint.Height = originH - moveY;
                    if (_BoundaryPoint.Height <= cPixelConsideration)
                    {
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Height = _BoundaryPoint.Height;
                        obj.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case PositionCorner.LeftTop:
                    if (originW - moveX <= cPixelConsideration || originH - moveY <= cPixelConsideration)
                        return;

                    _BoundaryPoint.Width = originW - moveX;
                    _BoundaryPoint.Height = originH - moveY;
                    if (_BoundaryPoint.Width <= cPixelConsideration || _BoundaryPoint.Height <= cPixelConsideration)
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
                    if (originW - moveX <= cPixelConsideration)
                        return;

                    _BoundaryPoint.Width = originW - moveX;
                    if (_BoundaryPoint.Width <= cPixelConsideration)
                    {
                        _BoundaryPoint.Width = obj.Width;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                        obj.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }
                    break;
                case PositionCorner.LeftDown:
                    if (originW - moveX <= cPixelConsideration || originH + moveY <= cPixelConsideration)
                        return;

                    _BoundaryPoint.Width = originW - moveX;
                    _BoundaryPoint.Height = originH + moveY;
                    if (_BoundaryPoint.Width <= cPixelConsideration || _BoundaryPoint.Height <= cPixelConsideration)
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
                    if (originW + moveX <= cPixelConsideration || originH - moveY <= cPixelConsideration)
                        return;

                    _BoundaryPoint.Width = originW + moveX;
                    _BoundaryPoint.Height = originH - moveY;
                    if (_BoundaryPoint.Width <= cPixelConsideration || _BoundaryPoint.Height <= cPixelConsideration)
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
                    if (originW + moveX <= cPixelConsideration)
                        return;

                    _BoundaryPoint.Width = originW + moveX;
                    if (_BoundaryPoint.Width <= cPixelConsideration)
                    {
                        _BoundaryPoint.Width = obj.Width;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                    }
                    break;
                case PositionCorner.RightDown:
                    if (originW + moveX <= cPixelConsideration || originH + moveY <= cPixelConsideration)
                        return;

                    _BoundaryPoint.Width = originW + moveX;
                    _BoundaryPoint.Height = originH + moveY;
                    if (_BoundaryPoint.Width <= cPixelConsideration || _BoundaryPoint.Height <= cPixelConsideration)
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
                    if (originH + moveY <= cPixelConsideration)
                        return;

                    _BoundaryPoint.Height = originH + moveY;
                    if (_BoundaryPoint.Height <= cPixelConsideration)
                    {
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Height = _BoundaryPoint.Height;
                    }
                    break;
            }
            // Fill stretch makes the frame follow the new size without keeping its aspect ratio.
            obj.Stretch = Stretch.Fill;
            if (DirtyEvent != null)
                DirtyEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Requires an ImageList child whose elements each carry an XFileName attribute; a missing
        /// one makes the Element or Attribute call return null and the dereference throw. Filenames
        /// are appended, not replaced, so a second call extends the list.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            base.baseLoadXML(el);

            this.rotateImagesList = new XElement("ImageList");
            foreach (XElement e in el.Element("ImageList").Elements())
            {
                this.rotateImagesList.Add(e);
                rotateImagesFilenameList.Add(e.Attribute("XFileName").Value);
            }

            this.rotatePoint = 0;

            // A missing attribute or any value other than "0" turns looping on.
            this.looping = el.Attribute("Looping") != null ? el.Attribute("Looping").Value == "0" ? false : true : true;



            // Autoplay starts only when Autoplay is "1" and AutoplayInterval is present;
            // Int32.Parse throws on a non-integer interval. The handler is removed before it is
            // added so it is subscribed once.
            if (el.Attribute("Autoplay") != null && el.Attribute("Autoplay").Value == "1")
            {
                if (el.Attribute("AutoplayInterval") != null)
                {
                    AutoplayInterval = Int32.Parse(el.Attribute("AutoplayInterval").Value);
                    CompositionTarget.Rendering -= new EventHandler(CompositionTarget_Rendering);
                    CompositionTarget.Rendering += new EventHandler(CompositionTarget_Rendering);
                    autoplay = true;
                    preTime = DateTime.Now.Ticks;
                }
            }

            // Any value other than "1" disables the double-click zoom; when the attribute is
            // absent the default true stays.
            if (el.Attribute("PinchZoom") != null)
            {
                pinchZoomEnable = el.Attribute("PinchZoom").Value == "1" ? true : false;
            }
        }

        /// <summary>
        /// Appends one bitmap per filename, or null for an empty name, so indices line up with the
        /// filename list only when the cache starts empty. Paths starting with "/" become relative
        /// URIs and all others absolute. It also leaves _xFileName set to the last filename, which
        /// SaveObject later writes.
        /// </summary>
        private void LoadImages()
        {
            if (!this.rotateImagesList.HasElements) return;

            if (imagesCache == null)
            {
                this.imagesCache = new List<BitmapImage>();
            }
            for (int i = 0; i < this.rotateImagesFilenameList.Count; i++)
            {
                BitmapImage image = null;
                _xFileName = this.rotateImagesFilenameList[i];
                if (_xFileName != "")
                {
                    String finURL = Config.GetResourceURI(_xFileName).ToString();
                    if (finURL.Substring(0, 1) == "/")
                    {
                        image = new BitmapImage(new Uri(finURL, UriKind.Relative));
                    }
                    else
                    {
                        image = new BitmapImage(new Uri(finURL, UriKind.Absolute));
                    }
                    imagesCache.Add(image);
                }
                else imagesCache.Add(null);
            }
        }

        /// <summary>
        /// Returns frame i from the cache, creating and storing the bitmap on first use, and
        /// records its filename in currentXFileName. When the cache is null, as after Release,
        /// LoadImages rebuilds it and slot i gets a freshly created bitmap. An empty filename gives
        /// null, and i must be a valid index or the list indexer throws.
        /// </summary>
        private BitmapImage GetImage(int i)
        {
            BitmapImage image = null;
            String fileName, finURL;
            if (imagesCache != null)
            {
                image = imagesCache[i];

                if (image == null)
                {
                    fileName = this.rotateImagesFilenameList[i];
                    if (fileName != "")
                    {
                        currentXFileName = fileName;
                        finURL = Config.GetResourceURI(fileName).ToString();
                        if (finURL.Substring(0, 1) == "/")
                        {
                            image = new BitmapImage(new Uri(finURL, UriKind.Relative));
                        }
                        else
                        {
                            image = new BitmapImage(new Uri(finURL, UriKind.Absolute));
                        }
                        imagesCache[i] = image;
                    }
                }
                else
                {
                    currentXFileName = this.rotateImagesFilenameList[i];
                }
            }
            else
            {
                LoadImages();
                currentXFileName = this.rotateImagesFilenameList[i];
                fileName = this.rotateImagesFilenameList[i];
                if (fileName != "")
                {
                    currentXFileName = fileName;
                    finURL = Config.GetResourceURI(fileName).ToString();
                    if (finURL.Substring(0, 1) == "/")
                    {
                        image = new BitmapImage(new Uri(finURL, UriKind.Relative));
                    }
                    else
                    {
                        image = new BitmapImage(new Uri(finURL, UriKind.Absolute));
                    }
                    imagesCache[i] = image;
                }
            }
            return image;
        }

        /// <summary>
        /// Set to false once DrawObject runs, even if it then returns early.
        /// </summary>
        public bool IsNull = true;
        /// <summary>
        /// Returns before building images when the ImageList is empty. Otherwise it fills the
        /// cache, removes any previous obj from its panel, creates new obj and tempImage, and
        /// connects drag events through MouseInteria. Button-down jumping is attached only in
        /// non-looping mode, and inertia only in looping mode. Each image load resizes both images
        /// unless the view is fullscreen and recomputes the step, e.g. width 360 over 36 images
        /// gives 10 px per frame.
        /// </summary>
        public override void DrawObject()
        {
            IsNull = false;
            if (!this.rotateImagesList.HasElements) return;

            LoadImages();
            // With more images than pixels of width this rounds to 0; the ImageOpened handler
            // later raises it to at least 1.
            changeImageLength = Convert.ToInt32(_BoundaryPoint.Width / rotateImagesFilenameList.Count);
            if (obj != null)
            {
                obj.Source = null;
                if (obj.Parent != null)
                {
                    Panel p = obj.Parent as Panel;
                    if (p != null)
                    {
                        p.Children.Remove(obj);
                    }
                }
            }
            obj = null;
            obj = new Image();
            tempImage = new Image();



            MouseInteria mouseDrag = new MouseInteria(obj, this);
            mouseDrag.EnableInertia = looping;
            if (!looping)
                mouseDrag.OnMouseButtonDown += OnMouseButtonDown;

            mouseDrag.OnMouseButtonUp += this.TakeMouseUp;
            mouseDrag.MouseActionEvent += onMouseActionEvent;
            mouseDrag.ManipulateActionComplete += onMouseActionComplete;
            mouseDrag.InertiaActionComplete += onMouseInertiaActionComplete;
            obj.ImageOpened += delegate(object Ss, RoutedEventArgs ee)
            {
                if (!isFullScreen)
                {
                    Canvas.SetLeft(obj, this.OBJ_X);
                    Canvas.SetTop(obj, this.OBJ_Y);
                    obj.Width = this.OBJ_W-DBorderSize*2;
                    obj.Height = this.OBJ_H-DBorderSize*2;
                    obj.Stretch = Stretch.Fill;
                    tempImage.Stretch = Stretch.Fill;


                    Canvas.SetLeft(tempImage, this.OBJ_X);
                    Canvas.SetTop(tempImage, this.OBJ_Y);
                    tempImage.Width = this.OBJ_W-DBorderSize*2;
                    tempImage.Height = this.OBJ_H-DBorderSize*2;
                    // Shares obj's frame so the lower layer shows the same picture.
                    tempImage.Source = obj.Source;

                }
                changeImageLength = Math.Max(1, Convert.ToInt32(obj.ActualWidth/ rotateImagesFilenameList.Count));
            };
            // Shows the first frame; the ImageOpened handler above then sizes both images.
            obj.Source = GetImage(0);
            this.currentPosition = 0;
            if (autoplay)
            {
                CompositionTarget.Rendering -= new EventHandler(CompositionTarget_Rendering);
                CompositionTarget.Rendering += new EventHandler(CompositionTarget_Rendering);
            }
            // tempImage is added before obj, so obj is drawn on top of it.
            this.Children.Add(tempImage);
            this.Children.Add(obj);
        }

        /// <summary>
        /// Separates single from double clicks: the first mouse-up opens a 300 ms window and later
        /// mouse-ups inside it only increase clickcount.
        /// </summary>
        DispatcherTimer DBclickDetectorTimer = new DispatcherTimer();
        int clickcount = 0;
        MouseButtonEventArgs tempmousevar = null;
        private void TakeMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!DBclickDetectorTimer.IsEnabled)
            {
                DBclickDetectorTimer.Interval = new TimeSpan(0, 0, 0, 0, 300);
                // The Tick handler is attached for each new window and detached in the handler
                // itself, so it runs once per window.
                DBclickDetectorTimer.Tick += new EventHandler(DBclickDetectorTimer_Tick);

                clickcount = 1;
                tempmousevar = e;

                DBclickDetectorTimer.Start();
            }
            else
                clickcount++;
        }

        public bool isFullScreen = false;
        /// <summary>
        /// At the end of the click window, exactly two clicks with pinch zoom enabled toggle
        /// fullscreen; one or three clicks do nothing. If the mirrored object is already fullscreen
        /// it asks for the fullscreen window to close, otherwise it registers itself and asks for
        /// it to open. The matching mode message lets other copies follow through startSync.
        /// </summary>
        void DBclickDetectorTimer_Tick(object sender, EventArgs e)
        {
            DBclickDetectorTimer.Tick -= new EventHandler(DBclickDetectorTimer_Tick);
            DBclickDetectorTimer.Stop();
            if (clickcount == 2 && this.pinchZoomEnable)
            {
                if (PlayFunction.MirrorRotationImageObject != null && PlayFunction.MirrorRotationImageObject.isFullScreen)
                {
                    PlayFunction.CalvaVo.RequestCloseRotationImageDisplayWindow();
                    this.sendBookSyncMessage("NORMAL_MODE");
                }
                else
                {
                    PlayFunction.MirrorRotationImageObject = this;
                    PlayFunction.CalvaVo.RequestShowRotationImage();
                    this.sendBookSyncMessage("FULLSCREEN_MODE");
                }
            }

            clickcount = 0;
            tempmousevar = null;
        }

        /// <summary>
        /// Press point relative to the pressed element; the non-looping drag adds its cumulative
        /// translation to this point.
        /// </summary>
        private Point mouseDownPosition=new Point();

        /// <summary>
        /// Layout saved by ZoomToFill and read back by RestoreZoom.
        /// </summary>
        private double preWidth;
        private double preHeight;
        private double preThisLeft;
        private double preThisTop;
        private double preObjLeft;
        private double preObjTop;
        private double pretempImageLeft;
        private double pretempImageTop;

        /// <summary>
        /// Saves the current layout, then scales obj to the size returned by
        /// KeepScaleAndZoomOutToFit and centers it in the canvas. Example: if that helper returns
        /// 1200x600 for a 400x200 image in a 1200x800 canvas, both ratios are 3 and obj is placed
        /// at (0,100). This object is stretched to the canvas and moved to its origin, and
        /// tempImage is hidden.
        /// </summary>
        public void ZoomToFill()
        {
            preThisLeft = Canvas.GetLeft(this);
            preThisTop = Canvas.GetTop(this);
            preObjLeft = Canvas.GetLeft(obj);
            preObjTop = Canvas.GetTop(obj);
            pretempImageLeft = Canvas.GetLeft(tempImage);
            pretempImageTop = Canvas.GetTop(tempImage);

            preWidth = OBJ_W;
            preHeight = OBJ_H;

            isFullScreen = true;

            Size targetSize = new Size(PlayFunction.CalvaVo.ActualWidth, PlayFunction.CalvaVo.ActualHeight);
            Size imageSize = new Size(OBJ_W, OBJ_H);
            Size rectAfterZoom = eBook.Utility.DrawingTool.KeepScaleAndZoomOutToFit(imageSize, targetSize);

            this.RenderTransformOrigin = new Point(0.5, 0.5);
            ScaleTransform st = new ScaleTransform();

            double x_ratio = rectAfterZoom.Width / imageSize.Width;
            double y_ratio = rectAfterZoom.Height / imageSize.Height;


            st.ScaleX = x_ratio;
            st.ScaleY = y_ratio;

            TransformGroup group = new TransformGroup();
            group.Children.Add(st);

            obj.RenderTransform = group;

            obj.SetValue(Canvas.LeftProperty, (targetSize.Width - rectAfterZoom.Width) / 2);
            obj.SetValue(Canvas.TopProperty, (targetSize.Height - rectAfterZoom.Height) / 2);
            Width = targetSize.Width;
            Height = targetSize.Height;
            Canvas.SetLeft(this, 0);
            Canvas.SetTop(this, 0);
            if (tempImage != null)
                tempImage.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Puts back the layout saved by ZoomToFill and removes the scale; it relies on ZoomToFill
        /// having run first, or the saved fields are still zero.
        /// </summary>
        public void RestoreZoom()
        {
            isFullScreen = false;

            Canvas.SetLeft(this, preThisLeft);
            Canvas.SetTop(this, preThisTop);
            obj.SetValue(Canvas.LeftProperty, preObjLeft);
            obj.SetValue(Canvas.TopProperty, preObjTop);
            Width = preWidth;
            Height = preHeight;
            obj.RenderTransform = null;
            if (tempImage != null)
            {
                tempImage.Visibility = Visibility.Visible;
                Canvas.SetLeft(tempImage, pretempImageLeft);
                Canvas.SetTop(tempImage, pretempImageTop);
            }
        }

        /// <summary>
        /// Subscribed only in non-looping mode; it records the press point that later drag deltas
        /// are added to and jumps straight to the frame under it.
        /// </summary>
        private void OnMouseButtonDown(object sender, EventArgs eventArgs)
        {
            MouseEventArgs e = eventArgs as MouseEventArgs;
            UIElement element = sender as UIElement;
            if (e != null)
            {
                mouseDownPosition = new Point(e.GetPosition(element).X, e.GetPosition(element).Y);
                Debug.WriteLine("360down at :" + mouseDownPosition.ToString());
                ChangeLoopingFalseImage(mouseDownPosition.X);
            }

        }

        /// <summary>
        /// Maps an x position to floor(x / step), clamped to the last frame. Example with 36 images
        /// and a 10 px step: x 123 gives frame 12, and x 500 gives 50, clamped to 35.
        /// </summary>
        private void ChangeLoopingFalseImage(double ClickXvalue)
        {
            if (!Looping)
            {
                int last = Convert.ToInt16(Math.Floor(ClickXvalue / changeImageLength));
                if (!(last < rotateImagesFilenameList.Count))
                    last = rotateImagesFilenameList.Count - 1;
                this.obj.Source = GetImage(last);
                this.currentPosition = last;
            }
        }

        /// <summary>
        /// The hover highlight and the priority request happen only when something subscribes to
        /// GetPriorityEvent.
        /// </summary>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (GetPriorityEvent != null)
            {
                SetBackgroundColor(true);
                GetPriorityEvent(this, EventArgs.Empty);
            }
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            SetBackgroundColor(false);
        }

        /// <summary>
        /// The hover highlight dims obj only when at least one editing permission is set; clearing
        /// always restores full opacity.
        /// </summary>
        public override void SetBackgroundColor(bool isShow)
        {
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
        /// Writes the same attributes LoadXML reads, so a saved object loads back with the same
        /// looping, pinch-zoom and autoplay settings; Looping and PinchZoom are always written as
        /// "1" or "0", autoplay attributes only when autoplay is on. XFileName is the last name
        /// LoadImages visited, or "Base64String" if empty. The ImageList is written as a copy of
        /// the stored element. The current frame is then snapshotted to _base64String, which needs
        /// obj.Source to be a BitmapSource.
        /// </summary>
        public XElement SaveObject()
        {
            XElement el = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(el);
            if (String.IsNullOrEmpty(_xFileName))
            {
                _xFileName = "Base64String";
            }

            el.Add(new XAttribute("ShapeStyle", "Rectangle"));
            el.Add(new XAttribute("XFileName", _xFileName));
            if (this.rotateImagesList != null)
                el.Add(new XElement(this.rotateImagesList));
            el.Add(new XAttribute("Looping", looping ? "1" : "0"));
            el.Add(new XAttribute("PinchZoom", pinchZoomEnable ? "1" : "0"));
            if (autoplay)
            {
                el.Add(new XAttribute("Autoplay", "1"));
                el.Add(new XAttribute("AutoplayInterval", AutoplayInterval));
            }


            WriteableBitmap bitmap = new WriteableBitmap(obj.Source as BitmapSource);

            _base64String = PlayFunction.GetBase64Image(bitmap);

            return el;
        }

        /// <summary>
        /// Goes through the OBJ_X and OBJ_Y setters, so both images move and DirtyEvent fires
        /// twice.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            OBJ_X = x;
            OBJ_Y = y;
        }

        /// <summary>
        /// Returns this object when its bounding rectangle overlaps r, and null otherwise;
        /// Rect.Intersect turns vRect into Rect.Empty when there is no overlap.
        /// </summary>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            Rect vRect;
            vRect = new Rect();
            vRect.Width = _BoundaryPoint.Width;
            vRect.Height = _BoundaryPoint.Height;
            vRect.X = _BoundaryPoint.X;
            vRect.Y = _BoundaryPoint.Y;

            vRect.Intersect(r);

            if (!vRect.IsEmpty)
            {
                return this;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// A selected object is drawn at half opacity.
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

        /// <summary>
        /// Stops autoplay, clears each cached bitmap's UriSource, drops the cache and removes obj;
        /// tempImage stays in Children. A later GetImage call rebuilds the cache through
        /// LoadImages.
        /// </summary>
        public override void Release()
        {
            CompositionTarget.Rendering -= new EventHandler(CompositionTarget_Rendering);
            if (this.imagesCache != null)
            {
                for (int i = 0; i < this.imagesCache.Count; i++)
                {
                    if (this.imagesCache[i] != null)
                    {
                        this.imagesCache[i].UriSource = null;
                    }
                }
                this.imagesCache = null;
            }

            if (obj != null)
                this.Children.Remove(obj);
        }

        /// <summary>
        /// Prefixes the payload with this object's Identifier and sends it through
        /// introductionObject when one is set; otherwise it sends "Page,Identifier,payload" through
        /// the play controller.
        /// </summary>
        public void sendBookSyncMessage(string params3)
        {
            if (introductionObject != null)
                introductionObject.sendBookSyncMessage(Identifier + ":" + params3);
            else
                PlayFunction.PlayController.AriseBookSyncMessage(Page + "," + Identifier + "," + params3);

        }
        /// <summary>
        /// Applies a payload received from another copy. For "XFileName:" it takes the text after
        /// the 10-character marker and shows the first frame with that filename; an unknown name
        /// changes nothing. It sends no message back, and the mode messages act only when the
        /// fullscreen state differs.
        /// </summary>
        public void startSync(string params3)
        {
            if (params3.IndexOf("XFileName:") != -1)
            {
                params3 = params3.Substring(params3.IndexOf("XFileName:") + 10);
                for (int i = 0; i < this.rotateImagesFilenameList.Count; i++)
                {
                    if (this.rotateImagesFilenameList[i] == params3)
                    {
                        this.obj.Source = this.GetImage(i);
                        this.currentPosition = i;
                        break;

                    }
                }
            }
            else
            {
                if (params3 == "FULLSCREEN_MODE")
                {
                    if (!isFullScreen)
                    {
                        PlayFunction.MirrorRotationImageObject = this;
                        PlayFunction.CalvaVo.RequestShowRotationImage();
                    }
                }
                else if (params3 == "NORMAL_MODE")
                {
                    if (isFullScreen)
                        PlayFunction.CalvaVo.RequestCloseRotationImageDisplayWindow();
                }
            }
        }

        public string getIdentifier()
        {
            return this.Identifier;
        }

     
        /// <summary>
        /// When set, sync messages go through this object instead of the play controller.
        /// </summary>
        public IntroductionObject introductionObject = null;
        #endregion

    }
}
