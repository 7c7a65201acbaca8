/*
 * Shows one picture inside a clipped Canvas and scrolls it along one axis, either a few pixels on
 * every render frame or by mouse drag with inertia, optionally looping over three copies or
 * snapping to pages. LoadXML reads the settings, image list and hotspot rectangles; DrawObject or
 * ReloadPicture then build the visual tree Frame, ScrollContent, one or three ShiftFrame canvases,
 * each holding a tile Image with the same picture. When tile2's picture opens, tile1_ImageOpened
 * sizes the tiles and frames, sets the start position and adds the hotspots. Mouse-ups are
 * gathered in a 300 ms window to tell a single tap, which launches a linked object or a zoom view,
 * from a double tap, which toggles full screen. Scroll positions and these actions go out through
 * sendBookSyncMessage, and startSync applies the same messages when they arrive.
 */
namespace eBook.Model
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Input.Manipulations;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Xml.Linq;
    using System.Windows.Threading;
    using eBook.Model.Interface;
    using eBook.Utility;

    using System.Diagnostics;
    using System.Linq;
    using System.Windows.Browser;
    using System.Windows.Media.Animation;
    #endregion Using directives

    /// <summary>
    /// Whiteboard object that owns its visual tree as children of itself. The render-loop handler,
    /// the MouseInteria instance and the click timer all act on the shared fields ScrollContent,
    /// tile1 to tile3, _direction and the image caches, so LoadXML must run before DrawObject and
    /// Release ends the usable life of an instance.
    /// </summary>
    public class PictureScrollObject : WhiteboardObjectBase, ISaveable, IDeleteable,ISyncAbleObject
    {


        private ManipulationProcessor2D manipulationProcessor;
        private InertiaProcessor2D inertiaProcessor;
        private DispatcherTimer inertiaTimer;

        /// <summary>
        /// Becomes true only in tile1_ImageOpened, after the tiles and frames have been given their
        /// fitted size.
        /// </summary>
        public bool isReady = false;
        /// <summary>
        /// Stays true until DrawObject runs; TakeMouseUpAction and startSync read it on
        /// PlayFunction.MirrorPictureScrollObject to tell whether a full-screen mirror is showing.
        /// </summary>
        public bool IsNull = true;
        /// <summary>
        /// Left and Up lower Canvas.Left or Canvas.Top of ScrollContent, Right and Down raise it,
        /// and Paused makes the step do nothing.
        /// </summary>
        private enum Directions
        {
            Left,
            Right,
            Paused,
            Up,
            Down
        }
        /// <summary>
        /// Filled from the XML Orientation attribute with Enum.TryParse without ignoring case, so
        /// the attribute must read exactly horizontal or vertical; anything else turns into
        /// horizontal, the zero value.
        /// </summary>
        public enum RotationOrientation
        {
            horizontal,
            vertical,

        }


        /// <summary>
        /// Outer Canvas whose Clip is the object's rectangle; it is the only child this object adds
        /// besides the hidden preload images.
        /// </summary>
        public Canvas Frame;
        /// <summary>
        /// The moving strip: scrolling changes its Canvas.Left or Canvas.Top, and its StackPanel
        /// orientation matches Orientation so the copies sit end to end.
        /// </summary>
        public StackPanel ScrollContent;

        /// <summary>
        /// In looping mode all three frames are created and stacked in order 1, 2, 3; otherwise
        /// only ShiftFrame2 is built and the other two stay as they were.
        /// </summary>
        public Canvas ShiftFrame1;
        public Canvas ShiftFrame2;
        public Canvas ShiftFrame3;
        /// <summary>
        /// All three tiles show the same picture with Stretch.Fill; only tile2 carries the
        /// ImageOpened handler, so its opening drives the sizing.
        /// </summary>
        public Image tile1;
        public Image tile2;
        public Image tile3;


        /// <summary>
        /// Holds "1" when scrolling should begin with the far end of the picture in view; set from
        /// XML and forced for Right or Down movement.
        /// </summary>
        private string StartFromEnd;

        #region Properties

        private string _borderStyle;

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

        private string _shapeStyle;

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

        private string _borderColor;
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

        private double _borderWidth;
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

        private int _rectangleOrderIndex;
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
        /// Resource name of the single scrolled picture; an empty string leaves the tiles without a
        /// source.
        /// </summary>
        protected string _xFileName;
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

        private string _xFileNameMapping;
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

        /// <summary>
        /// Each position or size setter writes the stored boundary, copies it to Frame and raises
        /// DirtyEvent when someone listens.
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
                Frame.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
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
                Frame.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Sets Frame.Width only; the Clip rectangle and the ShiftFrame sizes are set in
        /// DrawObject, ReloadPicture and tile1_ImageOpened.
        /// </summary>
        public override double OBJ_W
        {
            get
            {
                return _BoundaryPoint.Width;
            }
            set
            {
                _BoundaryPoint.Width = value;
                Frame.Width = _BoundaryPoint.Width;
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
                Frame.Height = _BoundaryPoint.Height;
                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Pass-through to the base field, so a click point stored here is the same one the base
        /// class sees.
        /// </summary>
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
        /// Paging snaps the strip to whole pages when a drag ends; Looping shows three copies that
        /// wrap around; size is how many pages one picture is cut into and is used as a divisor;
        /// FrameInterval is the length of one page.
        /// </summary>
        public RotationOrientation Orientation = RotationOrientation.horizontal;
        public bool Paging = false;
        public bool Looping = false;
        public double size = 0;
        public double FrameInterval = 0;

        /// <summary>
        /// DrawObject reads the MoveDirection attribute from here in looping mode, so LoadXML has
        /// to have stored the element first.
        /// </summary>
        XElement el = null;
        private string _base64String = null;
        List<string> rotateImagesFilenameList = new List<string>();
        /// <summary>
        /// GetImage reads and writes it by index, so it must already hold an entry, null or not,
        /// for every index asked for.
        /// </summary>
        List<BitmapImage> imagesCache = new List<BitmapImage>();
        /// <summary>
        /// One entry per ImagesItemsCollection index, in key order, with null for an empty file
        /// name, so index i here always belongs to item i there.
        /// </summary>
        List<BitmapImage> AllimagesCache = new List<BitmapImage>();

        private int rotatePoint = 0;
        /// <summary>
        /// 存放全部path，包括null的
        /// </summary>
        public Dictionary<int, ImagesItem> ImagesItemsCollection = new Dictionary<int, ImagesItem>();



        /// <summary>
        /// 這裡存儲每一個的熱區
        /// </summary>
        public List<Rects> RectsList = new List<Rects>();

        

        #endregion Properties


        #region Fliping

        /// <summary>
        /// Reset to zero each time a drag or inertia run ends.
        /// </summary>
        private double offsetBuffer = 0;
        private bool CanMovePage = true;
        /// <summary>
        /// One reusable animation and storyboard for the paging snap; the animation is retargeted
        /// and restarted on every snap.
        /// </summary>
        DoubleAnimation dan = new DoubleAnimation();
        Storyboard Tile2Moving = new Storyboard();
        #region Mouse Control

        /// <summary>
        /// Sends the drag delta along the scrolling axis to the offset overload of
        /// SurroundViewShiftAction, which moves the strip and records the direction; looping and
        /// non-looping take the same call.
        /// </summary>
        void onMouseActionEvent(object sender, Manipulation2DDeltaEventArgs ee)
        {
            if (Orientation == RotationOrientation.horizontal)
            {
                if (Looping)
                    this.SurroundViewShiftAction(ee.Delta.TranslationX);
                else
                {
                    this.SurroundViewShiftAction(ee.Delta.TranslationX);
                }
            }
            else
            {
                if (Looping)
                    this.SurroundViewShiftAction(ee.Delta.TranslationY);
                else
                {
                    this.SurroundViewShiftAction(ee.Delta.TranslationY);
                }
            }
        }

        int imagePointonMove = 0;
        int changeImageLength = 0;
        /// <summary>
        /// Runs when a drag ends: in non-looping mode it clamps the strip inside the frame, snaps
        /// to a page when Paging is on, then broadcasts the resulting offset.
        /// </summary>
        void onMouseActionComplete(object sender, EventArgs e)
        {
            UIElement content;
            if (RectsList.Count > 0)
            {
                content = this.ShiftFrame2;
            }
            else
                content = this.tile2;
            // Whatever the branch above picked, the clamping, snapping and sync below all act on
            // ScrollContent.
            content = this.ScrollContent;
            if (Orientation == RotationOrientation.horizontal)
            {
                offsetBuffer = 0;
                this.tile2.Opacity = 1;
                if (!Looping)
                {
                    // Clamp so the strip never shows a gap: its left edge stays at or before 0 and
                    // its right edge at or after OBJ_W. With OBJ_W 400, tile width 1000 and Left
                    // -700, the strip is set to -600.
                    if (Canvas.GetLeft(content) > 0)
                    {
                        Canvas.SetLeft(content, 0);
                    }
                    if (Canvas.GetLeft(content) + this.tile2.ActualWidth < this.OBJ_W)
                    {
                        Canvas.SetLeft(content, this.OBJ_W - this.tile2.ActualWidth);
                    }
                    // Stops any automatic stepping once the user has placed the picture by hand.
                    this._direction = Directions.Paused;


                    //start---add paging feature
                    if (Paging)
                    {
                        // gap is the page length. With a tile width 1200 and size 3, gap is 400;
                        // at Left -520, Convert.ToInt32(-1.3) gives -1 and m is -120, so the snap
                        // goes to -400; at Left -700, ToInt32(-1.75) gives -2 and the snap goes to
                        // -800. After the clamp the position is at most 0, so m is never positive
                        // and the rounding of ToInt32 picks the page.
                        double LeftW = this.tile2.ActualWidth;
                        double gap = LeftW / size;
                        double nowImg = Canvas.GetLeft(content);
                        int imgCount = Convert.ToInt32(nowImg / gap);
                        double m = nowImg % gap;
                        double nowOffset = 0;
                        if (m >= gap / 2)
                            nowOffset = (imgCount + 1) * gap;
                        else
                            nowOffset = imgCount * gap;
                        if (nowOffset != nowImg)
                        {
                            // The shared storyboard is stopped before its animation is changed, so
                            // a snap still running is replaced and not mixed with the new one.
                            if (Tile2Moving.Children.Count > 0)
                                Tile2Moving.Stop();
                            dan.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 200));
                            dan.From = nowImg;
                            dan.To = nowOffset;
                            Storyboard.SetTarget(dan, content);
                            System.Windows.Media.Animation.Storyboard.SetTargetProperty(dan,
                                    new System.Windows.PropertyPath(System.Windows.Controls.Canvas.LeftProperty));
                            // The same animation object is reused, so it is added only the first
                            // time.
                            if (!Tile2Moving.Children.Contains(dan))
                                Tile2Moving.Children.Add(dan);
                            Tile2Moving.Begin();

                        }
                        // The local value equals the animation's To, so the strip ends on the page
                        // whether the held animation value or the local value is in effect.
                        Canvas.SetLeft(content, nowOffset);
                    }
                    //end-add paging feature

                    CanMovePage = true;
                }
                // Sync offset as a fraction of the picture, read from ScrollContent's Canvas.Left
                // plus tile2's own. With imageWidth 1000 and the strip at -250 this sends 0.25. When
                // looping, the three copies count as one strip: (250 + 1000) / 3000 ≈ 0.4167.
                double sendoffsetX_Base = -(Canvas.GetLeft(content) + Canvas.GetLeft(tile2)) / imageWidth;
                if (Looping)
                    sendoffsetX_Base = (-(Canvas.GetLeft(content) + Canvas.GetLeft(tile2)) + imageWidth) / (imageWidth * 3);
                // Sends "SCROLLTO:x;0"; the number is written with the current culture and
                // startSync parses it the same way.
                sendBookSyncMessage("SCROLLTO:" + sendoffsetX_Base + ";" + "0");
            }
            else if (Orientation == RotationOrientation.vertical)
            {
                // Same steps as the horizontal branch, on Canvas.Top and heights.
                if (!Looping)
                    this._direction = Directions.Paused;

                offsetBuffer = 0;
                this.tile2.Opacity = 1;
                if (!Looping)
                {
                    if (Canvas.GetTop(content) > 0)
                    {
                        Canvas.SetTop(content, 0);
                    }
                    if (Canvas.GetTop(content) + this.tile2.ActualHeight < this.OBJ_H)
                    {
                        Canvas.SetTop(content, this.OBJ_H - this.tile2.ActualHeight);
                    }


                    //start---add paging feature
                    if (Paging)
                    {
                        // Vertical paging: with a tile height of 900 and size 3, gap is 300; Top
                        // -400 gives ToInt32(-1.33) = -1 and a snap to -300.
                        double LeftW = this.tile2.ActualHeight;
                        double gap = LeftW / size;
                        double nowImg = Canvas.GetTop(content);
                        int imgCount = Convert.ToInt32(nowImg / gap);
                        double m = nowImg % gap;
                        double nowOffset = 0;
                        if (m >= gap / 2)
                            nowOffset = (imgCount + 1) * gap;
                        else
                            nowOffset = imgCount * gap;
                        if (nowOffset != nowImg)
                        {
                            if (Tile2Moving.Children.Count > 0)
                                Tile2Moving.Stop();
                            dan.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 200));
                            dan.From = nowImg;
                            dan.To = nowOffset;
                            Storyboard.SetTarget(dan, content);
                            System.Windows.Media.Animation.Storyboard.SetTargetProperty(dan,
                                    new System.Windows.PropertyPath(System.Windows.Controls.Canvas.TopProperty));
                            if (!Tile2Moving.Children.Contains(dan))
                                Tile2Moving.Children.Add(dan);
                            Tile2Moving.Begin();

                        }
                        Canvas.SetTop(content, nowOffset);
                    }
                    //end-add paging feature

                    CanMovePage = true;
                }
                // Same offset fraction as the horizontal case, on heights; the X part of the
                // message is fixed to 0.
                double sendoffsetY_Base = -(Canvas.GetTop(content) + Canvas.GetTop(tile2)) / imageHeight;
                if (Looping)
                    sendoffsetY_Base = (-(Canvas.GetTop(content) + Canvas.GetTop(tile2)) + imageHeight) / (imageHeight * 3);
                sendBookSyncMessage("SCROLLTO:0" + ";" + sendoffsetY_Base);
            }
        }

        /// <summary>
        /// Runs when inertia ends. Non-looping: clamp and pause. Looping: automatic scrolling
        /// resumes in the fling direction, keeping Right (or Down) if that was the last move and
        /// switching any other value to Left (or Up). No page snap or sync message is sent here.
        /// </summary>
        void onMouseInertiaActionComplete(object sender, EventArgs e)
        {
            StackPanel content = this.ScrollContent;
            if (Orientation == RotationOrientation.horizontal)
            {
                if (!Looping)
                    this._direction = Directions.Paused;
                else if (this._direction != Directions.Right)
                    this._direction = Directions.Left;
                offsetBuffer = 0;
                this.tile2.Opacity = 1;
                if (!Looping)
                {
                    if (Canvas.GetLeft(content) > 0)
                    {
                        Canvas.SetLeft(content, 0);
                    }
                    if (Canvas.GetLeft(content) + this.tile2.ActualWidth < this.OBJ_W)
                    {
                        Canvas.SetLeft(content, this.OBJ_W - this.tile2.ActualWidth);
                    }
                    CanMovePage = true;
                }
                else if (this._direction != Directions.Right)
                    this._direction = Directions.Left;
            }
            else if (Orientation == RotationOrientation.vertical)
            {
                if (!Looping)
                    this._direction = Directions.Paused;
                else if (this._direction != Directions.Down)
                    this._direction = Directions.Up;

                offsetBuffer = 0;
                this.tile2.Opacity = 1;
                if (!Looping)
                {
                    if (Canvas.GetTop(content) > 0)
                    {
                        Canvas.SetTop(content, 0);
                    }
                    if (Canvas.GetTop(content) + this.tile2.ActualHeight < this.OBJ_H)
                    {
                        Canvas.SetTop(content, this.OBJ_H - this.tile2.ActualHeight);
                    }
                    CanMovePage = true;
                }
                else if (this._direction != Directions.Down)
                    this._direction = Directions.Up;
            }
        }

        /// <summary>
        /// Forwards to the MouseInteria made in ReHangMouseEvent; any exception, including one from
        /// mi not yet being set, is logged and not rethrown.
        /// </summary>
        public void OnMouseDown(MouseButtonEventArgs pe)
        {
            try
            {
                mi.targetElement_MouseLeftButtonDown(this, pe);
            }
            catch (Exception e)
            {
                Utilities.Log(e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Before ReHangMouseEvent has run, mi is null and moves and button-ups are dropped.
        /// </summary>
        public void OnMouseMove(MouseEventArgs pe)
        {
            if (mi != null)
                mi.targetElement_MouseMove(this, pe);
        }

        public void OnMouseUp(MouseButtonEventArgs pe)
        {
            if (mi != null)
                mi.targetElement_MouseLeftButtonUp(this, pe);
        }

        #endregion

        #endregion

        /// <summary>
        /// Creates only Frame and ShiftFrame2; tiles, ScrollContent and el stay unset until LoadXML
        /// and DrawObject or ReloadPicture run.
        /// </summary>
        public PictureScrollObject()
        {
            Frame = new Canvas();
            ShiftFrame2 = new Canvas();
        }

        /// <summary>
        /// Sets the base defaults for a new object; the identifier hashes the type name with a new
        /// GUID, so each instance gets a different one.
        /// </summary>
        public PictureScrollObject(Image img)
        {
            _FormatterType = "PictureScrollObject";
            _Identifier = MD5Core.GetHashString("PictureScrollObject" + Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _PixelSize = 3;
            _Name = "PictureScrollObject-" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";

            // Removing before adding keeps exactly one subscription per handler.
            this.MouseEnter -= this.OnMouseEnter;
            this.MouseEnter += this.OnMouseEnter;
            this.MouseLeave -= this.OnMouseLeave;
            this.MouseLeave += this.OnMouseLeave;
        }

        /// <summary>
        /// LoadXML must come first: DrawObject reads Looping, Orientation, _xFileName and el, which
        /// it sets.
        /// </summary>
        public PictureScrollObject(XElement el)
        {
            this.LoadXML(el);
            DrawObject();
        }

        /// <summary>
        /// Resets the object's placement by clearing its RenderTransform; the TransformGroup built
        /// first is not assigned to anything.
        /// </summary>
        public void ResotrePictureObjectPosition()
        {
            TransformGroup tg;
            tg = new TransformGroup();
            tg.Children.Add(new TranslateTransform
            {
                X = 0,
                Y = 0
            });
            this.RenderTransform = null;
        }

        public override void Initial()
        {
            base.Initial();
            // Removes the handler before adding it, as StartScroll and ReloadPicture do, since
            // ReScaling calls this method on every rescale.
            CompositionTarget.Rendering -= new EventHandler(CompositionTarget_Rendering);
            CompositionTarget.Rendering += new EventHandler(CompositionTarget_Rendering);
        }

        /// <summary>
        /// Starts Paused; LoadXML may set it from MoveDirection, DrawObject defaults it to Left or
        /// Up for looping, and drags overwrite it.
        /// </summary>
        private Directions _direction = Directions.Paused;
        private DateTime lastone = System.DateTime.Now;
        /// <summary>
        /// Tick count of the last automatic step; starting at zero means the first render frame
        /// always steps.
        /// </summary>
        private long preTime = 0;
        private int rateCounting = 0;

        /// <summary>
        /// Throttled per-frame step. When more than _PlayingInterval ms have passed since the last
        /// step, the strip moves _speed pixels in _direction. With the default 16 ms and about 16.7
        /// ms between frames, almost every frame steps; with 100 ms, about every sixth frame does.
        /// </summary>
        void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            try
            {
                TimeSpan preTimeSpan = new TimeSpan(DateTime.Now.Ticks - preTime);
                if (preTimeSpan.TotalMilliseconds > _PlayingInterval)
                {
                    preTime = DateTime.Now.Ticks;
                    this.SurroundViewShiftAction(_direction, _speed);
                }
            }
            catch (Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
        }

        #region 圖片循環的相關function
        /// <summary>
        /// Replaced from the XML PlayingInterval attribute, where int.Parse throws on text that is
        /// not a whole number.
        /// </summary>
        int _PlayingInterval = 16;
        /// <summary>
        /// DrawObject drops it to 1 in looping mode.
        /// </summary>
        int _speed = 2;
        /// <summary>
        /// 改變圖片位置
        /// </summary>
        /// <param name="direction"></param>
        private void SurroundViewShiftAction(Directions direction, double speed)
        {
            // A missing strip ends the step at once.
            UIElement content = this.ScrollContent;
            if (this.ScrollContent == null)
            {
                return;
            }
            if (Orientation == RotationOrientation.horizontal)
            {
                // Non-looping steps move at most once and then set Paused, so the render loop
                // stops after a single step and sustained motion comes only from drag deltas.
                if (!Looping)
                {
                    if (direction == Directions.Left)
                    {
                        if (!Paging)
                        {
                            // Moves left only while some of the picture stays right of the frame's
                            // left edge. With width 1000, Left -990 and speed 2, the test is 8 > 0
                            // and Left becomes -992.
                            if (Canvas.GetLeft(content) + this.tile2.ActualWidth - speed > 0)
                            {
                                Canvas.SetLeft(content, Canvas.GetLeft(content) - speed);
                            }
                        }
                        else
                        {
                            if (Canvas.GetLeft(content) + this.tile2.ActualWidth - speed > 0)
                            {
                                Canvas.SetLeft(content, Canvas.GetLeft(content) - speed);
                            }
                        }
                        this._direction = Directions.Paused;
                    }
                    else if (direction == Directions.Right)
                    {
                        // Allows dragging up to 100 pixels past the start; onMouseActionComplete
                        // clamps back to 0 when the drag ends.
                        if (Canvas.GetLeft(content) + speed < 100)
                            Canvas.SetLeft(content, Canvas.GetLeft(content) + speed);
                        this._direction = Directions.Paused;
                    }
                }
                else
                {
                    switch (direction)
                    {
                        // Looping left: once Left passes -tileWidth the strip jumps one picture
                        // width right, so a copy is always under the frame. With width 1000, Left
                        // -1001 becomes -1 and then -3 at speed 2.
                        case Directions.Left:
                            //當left 的數量少於零時，+imagewidth到position 2
                            if (tile2 == null || (int)this.tile2.ActualWidth == 0)
                            {
                                return;
                            }
                            if (Canvas.GetLeft(content) < -this.tile2.ActualWidth)
                            {
                                Canvas.SetLeft(content, Canvas.GetLeft(content) + this.tile2.ActualWidth);
                            }
                            Canvas.SetLeft(content, Canvas.GetLeft(content) - speed);
                            break;
                        // Looping right: once Left goes above 0 it jumps one width back, e.g. 1
                        // becomes -999 and then -997 at speed 2.
                        case Directions.Right:
                            if (tile2 == null || (int)this.tile2.ActualWidth == 0)
                            {
                                return;
                            }
                            if (Canvas.GetLeft(content) > 0)
                            {
                                Canvas.SetLeft(content, Canvas.GetLeft(content) - this.tile2.ActualWidth);
                            }
                            Canvas.SetLeft(content, Canvas.GetLeft(content) + speed);
                            break;
                        case Directions.Paused:
                            break;
                        // Up and Down in the horizontal layout still act on Canvas.Top, wrapping
                        // by one picture height.
                        case Directions.Up:
                            if (Canvas.GetTop(content) + this.tile2.ActualHeight < 0)
                            {
                                Canvas.SetTop(content, Canvas.GetTop(content) + this.tile2.ActualHeight);
                            }
                            Canvas.SetTop(content, Canvas.GetTop(content) - speed);
                            break;
                        case Directions.Down:
                            if (Canvas.GetTop(content) > this.tile2.ActualHeight)
                            {
                                Canvas.SetTop(content, Canvas.GetTop(content) - this.tile2.ActualHeight);
                            }
                            Canvas.SetTop(content, Canvas.GetTop(content) + speed);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("direction");
                    }
                }
            }
            else if (Orientation == RotationOrientation.vertical)
            {
                if (!Looping)
                {
                    if (direction == Directions.Up)
                    {
                        if (!Paging)
                        {
                            if (Canvas.GetTop(content) + this.tile2.ActualHeight - speed > 0)
                            {
                                Canvas.SetTop(content, Canvas.GetTop(content) - speed);
                            }
                        }
                        else
                        {
                            // With Paging the strip stops once its bottom edge reaches the frame
                            // bottom. With height 900, OBJ_H 300 and speed 2, Top -596 moves to
                            // -598, and then the test gives 0 and it stops.
                            if (Canvas.GetTop(content) + this.tile2.ActualHeight - OBJ_H - speed > 0)
                            {
                                Canvas.SetTop(content, Canvas.GetTop(content) - speed);
                            }
                        }
                        this._direction = Directions.Paused;
                    }
                    else if (direction == Directions.Down)
                    {
                        // Same 100 pixel overshoot as the horizontal right step, cleared by the
                        // clamp when the drag ends.
                        if (Canvas.GetTop(content) + speed < 100)
                            Canvas.SetTop(content, Canvas.GetTop(content) + speed);
                        this._direction = Directions.Paused;
                    }
                }
                else
                {

                    switch (direction)
                    {
                        // Left and Right in the vertical layout wrap on Canvas.Left with their own
                        // thresholds: Left wraps once Left plus one and a half widths is below 0,
                        // Right once Left plus three widths exceeds the Frame's width.
                        case Directions.Left:
                            if (Canvas.GetLeft(content) + this.tile2.ActualWidth * 3 / 2 < 0)
                            {
                                Canvas.SetLeft(content, Canvas.GetLeft(content) + this.tile2.ActualWidth);
                            }
                            Canvas.SetLeft(content, Canvas.GetLeft(content) - speed);
                            break;
                        case Directions.Right:
                            if (Canvas.GetLeft(content) + this.tile2.ActualWidth * 3 > this.Frame.ActualWidth)
                            {
                                Canvas.SetLeft(content, Canvas.GetLeft(content) - this.tile2.ActualWidth);
                            }
                            Canvas.SetLeft(content, Canvas.GetLeft(content) + speed);
                            break;
                        case Directions.Paused:
                            break;
                        case Directions.Up:
                            // A zero height means the picture has not opened; the step is skipped,
                            // which here is the same as returning.
                            if (tile2 == null || (int)this.tile2.ActualHeight == 0)
                            {
                                break;
                            }
                            if (Canvas.GetTop(content) + this.tile2.ActualHeight < 0)
                            {
                                Canvas.SetTop(content, Canvas.GetTop(content) + this.tile2.ActualHeight);
                            }
                            Canvas.SetTop(content, Canvas.GetTop(content) - speed);
                            break;
                        case Directions.Down:
                            if (tile2 == null || (int)this.tile2.ActualHeight == 0)
                            {
                                break;
                            }
                            // Looping down: once Top goes above 0 it jumps back one height,
                            // mirroring the horizontal Right case.
                            if (Canvas.GetTop(content) > 0)
                            {
                                Canvas.SetTop(content, Canvas.GetTop(content) - this.tile2.ActualHeight);
                            }
                            Canvas.SetTop(content, Canvas.GetTop(content) + speed);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("direction");
                    }
                }
            }
        }

        /// <summary>
        /// The sign of the delta picks the direction and its absolute value is the step; a delta of
        /// exactly 0 moves nothing and leaves _direction unchanged.
        /// </summary>
        private void SurroundViewShiftAction(Double offset)
        {
            if (Orientation == RotationOrientation.horizontal)
            {
                if (offset > 0.0)
                {
                    try
                    {
                        SurroundViewShiftAction(Directions.Right, offset);
                    }
                    catch (Exception e)
                    {
                        Utilities.Log(e.Message + e.StackTrace);
                    }
                    // Set after the move, so it overrides the Paused the step writes in
                    // non-looping mode; the end-of-drag handlers set Paused again, while in
                    // looping mode it tells onMouseInertiaActionComplete which way to keep going.
                    this._direction = Directions.Right;
                }
                else if (offset < 0.0)
                {
                    try
                    {
                        SurroundViewShiftAction(Directions.Left, Math.Abs(offset));
                    }
                    catch (Exception e)
                    {
                        Utilities.Log(e.Message + e.StackTrace);
                    }
                    this._direction = Directions.Left;
                }
            }
            else if (Orientation == RotationOrientation.vertical)
            {
                if (offset > 0.0)
                {
                    try
                    {
                        SurroundViewShiftAction(Directions.Down, offset);
                    }
                    catch (Exception e)
                    {
                        Utilities.Log(e.Message + e.StackTrace);
                    }
                    this._direction = Directions.Down;
                }
                else if (offset < 0.0)
                {
                    try
                    {
                        SurroundViewShiftAction(Directions.Up, Math.Abs(offset));
                    }
                    catch (Exception e)
                    {
                        Utilities.Log(e.Message + e.StackTrace);
                    }
                    this._direction = Directions.Up;
                }
            }
        }
        #endregion

        /// <summary>
        /// Keeps the object's size and position as the same fractions of the target area. With X
        /// 100, Width 200 and a previous target width 1000, a new w of 1500 gives Width 300 and X
        /// 150. Initial runs first and rehooks the render loop.
        /// </summary>
        public override void ReScaling(double w, double h, double offsetX, double offsetY)
        {
            this.Initial();
            double _ScaleX = _BoundaryPoint.Width / _InitialTargetSize.Width;
            double _ScaleY = _BoundaryPoint.Height / _InitialTargetSize.Height;
            double _PosX = _BoundaryPoint.X / _InitialTargetSize.Width;
            double _PosY = _BoundaryPoint.Y / _InitialTargetSize.Height;
            double wNew = w * _ScaleX;
            double hNew = h * _ScaleY;
            double xNew = w * _PosX;
            double yNew = h * _PosY;

            // Position changes only when the stored fraction is above zero; an object at the
            // origin stays there.
            if (_PosX > 0.0)
            {
                _BoundaryPoint.X = xNew;
                this.Frame.SetValue(Canvas.LeftProperty, xNew);
            }
            if (_PosY > 0.0)
            {
                _BoundaryPoint.Y = yNew;
                this.Frame.SetValue(Canvas.TopProperty, yNew);
            }

            Frame.Width = wNew;
            Frame.Height = hNew;

            _BoundaryPoint.Width = wNew;
            _BoundaryPoint.Height = hNew;
            // The new target size becomes the base for the next rescale.
            _InitialTargetSize.Width = w;
            _InitialTargetSize.Height = h;
        }

        /// <summary>
        /// Has no body, so size and resize requests leave the object unchanged.
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
        }

        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
        }

        /// <summary>
        /// Reads all settings from the element. XFileName is required: a missing attribute makes
        /// Value throw. Parsing is lenient apart from PlayingInterval and Size, which throw on bad
        /// text.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            this.baseLoadXML(el);
            this.el = el;

            _xFileName = el.Attribute("XFileName").Value;

            if (el.Attribute("Orientation") != null)
            {
                Enum.TryParse(el.Attribute("Orientation").Value, out Orientation);
            }

            if (el.Attribute("MoveDirection") != null)
            {
                // Only the exact lowercase words are recognised; any other value leaves _direction
                // as it was.
                if ((el.Attribute("MoveDirection").Value == "left"))
                    _direction = Directions.Left;
                else if ((el.Attribute("MoveDirection").Value == "right"))
                    _direction = Directions.Right;
                else if ((el.Attribute("MoveDirection").Value == "up"))
                    _direction = Directions.Up;
                else if ((el.Attribute("MoveDirection").Value == "down"))
                    _direction = Directions.Down;
            }

            if (el.Attribute("PlayingInterval") != null)
            {
                _PlayingInterval = int.Parse(el.Attribute("PlayingInterval").Value);
            }

            // bool.TryParse accepts true or false in any case and "1" is accepted as well;
            // anything else leaves the flag false, since TryParse writes false when it fails.
            Paging = false;
            if (el.Attribute("Paging") != null)
            {
                bool.TryParse(el.Attribute("Paging").Value, out Paging);
                if (el.Attribute("Paging").Value == "1")
                    Paging = true;
            }
            Looping = false;
            if (el.Attribute("Looping") != null)
            {
                bool.TryParse(el.Attribute("Looping").Value, out Looping);
                if (el.Attribute("Looping").Value == "1")
                    Looping = true;
            }

            size = 1;
            // Size is parsed with the player's culture and defaults to 1 when absent.
            size = el.Attribute("Size") == null ? 1 : double.Parse(el.Attribute("Size").Value, PlayFunction.CurrentCultureInfo);


            rotatePoint = 0;
            #region 圖片陣列
            // Replaced on every load, while RectsList below is added to, so a second LoadXML keeps
            // the earlier hotspots as well.
            ImagesItemsCollection = new Dictionary<int, ImagesItem>();

            if (el.Element("ImageList") != null)
            {
                if (el.Element("ImageList").Elements("Images") != null)
                {
                    var ddd = el.Element("ImageList").Elements("Images");
                    var result = ddd.Select(i => i).ToList();
                    // Keys run 0 to n-1 in document order, which LoadImages1 and TakeMouseUpAction
                    // rely on when they index by position.
                    for (int i = 0; i < result.Count(); i++)
                    {
                        var e = result[i];
                        ImagesItem tempItem = new ImagesItem(Data.GetSpecifiedXMLnodeValue(e, "XFileName"),
                                                             Data.GetSpecifiedXMLnodeValue(e, "AdditionalFileObjectID"),
                                                             Data.GetSpecifiedXMLnodeValue(e, "IntroductionObjectID"),
                                                             Data.GetSpecifiedXMLnodeValue(e, "SetLocationObjectID"));
                        ImagesItemsCollection.Add(i, tempItem);
                    }
                }
            }
            #endregion

            if (el.Attribute("PinchZoom") != null)
            {
                isEnablePinchZoom = (el.Attribute("PinchZoom").Value == "1");
            }
            if (el.Attribute("TapZoom") != null)
            {
                isEnableTapZoom = (el.Attribute("TapZoom").Value == "1");
            }
            if (el.Attribute("StartFromEnd") != null)
            {
                StartFromEnd = el.Attribute("StartFromEnd").Value;
            }

            // Moving right or down starts from the far end even if StartFromEnd was absent or not
            // "1".
            if (_direction == Directions.Right || _direction == Directions.Down)
            {
                StartFromEnd = "1";
            }

            if (el.Element("RectList") != null)
            {

                string IntroductionObjectID;

                int rectsX;
                int rectsY;
                int rectsW;
                int rectsH;

                var elements = el.Element("RectList").Elements("Rects");
                foreach (var itt in elements)
                {
                    // A missing IntroductionObjectID becomes an empty string; missing or
                    // non-integer coordinates become 0.
                    IntroductionObjectID = (itt.Attribute("IntroductionObjectID") != null) ? itt.Attribute("IntroductionObjectID").Value : "";

                    rectsX = SetValue(itt.Attribute("X"));
                    rectsY = SetValue(itt.Attribute("Y"));
                    rectsW = SetValue(itt.Attribute("W"));
                    rectsH = SetValue(itt.Attribute("H"));

                    Rects tempRects = new Rects();
                    tempRects.IntroductionObjectID = IntroductionObjectID;
                    tempRects.X = rectsX;
                    tempRects.Y = rectsY;
                    tempRects.W = rectsW;
                    tempRects.H = rectsH;

                    RectsList.Add(tempRects);
                }
            }

        }

        /// <summary>
        /// Returns 0 for a missing attribute or any text int.TryParse rejects, so "12.5" also gives
        /// 0.
        /// </summary>
        private int SetValue(XAttribute rectsAttribute)
        {
            int rectsValue = 0;
            if (rectsAttribute != null)
            {
                int.TryParse(rectsAttribute.Value, out rectsValue);
            }
            return rectsValue;
        }

        /// <summary>
        /// PinchZoom gates the double-tap full-screen toggle and TapZoom gates the single-tap zoom
        /// view in TakeMouseUpAction.
        /// </summary>
        bool isEnablePinchZoom = false;
        public bool IsEnablePinchZoom { get { return isEnablePinchZoom; } }
        bool isEnableTapZoom = false;
        public bool IsEnableTapZoom { get { return isEnableTapZoom; } }


        /// <summary>
        /// Fills AllimagesCache in key order 0 to Count-1. A path starting with "/" is relative and
        /// anything else absolute. Each bitmap is also put in a 1x1, fully transparent Image behind
        /// everything else, which places it in the visual tree without being visible. Each call
        /// adds to the cache without clearing it.
        /// </summary>
        private void LoadImages1()
        {
            for (int i = 0; i < ImagesItemsCollection.Count; i++)
            {
                BitmapImage img = null;
                string fName = ImagesItemsCollection[i].Filename;
                if (fName != "")
                {
                    string path = Config.GetResourceURI(fName).ToString();
                    if (path.Substring(0, 1) == "/")
                        img = new BitmapImage(new Uri(path, UriKind.Relative));
                    else
                        img = new BitmapImage(new Uri(path, UriKind.Absolute));
                    AllimagesCache.Add(img);

                    Image obj = new Image();
                    obj.Width = 1;
                    obj.Height = 1;
                    obj.Opacity = 0;
                    obj.Source = img;
                    Canvas.SetZIndex(obj, -10000);
                    this.Children.Add(obj);
                }
                else
                    AllimagesCache.Add(null);
            }

        }

        /// <summary>
        /// Rebuilds the visual tree like DrawObject, but clears all children first, which also
        /// removes the hidden preload images, does not refill AllimagesCache and does not set
        /// Frame's size. Errors are logged, and the render loop is rehooked afterwards in every
        /// case.
        /// </summary>
        public void ReloadPicture()
        {
            try
            {
                this.Children.Clear();
                this.Frame.Children.Clear();
                tile1 = new Image
                {
                    Stretch = Stretch.Fill
                };
                tile2 = new Image
                {
                    Stretch = Stretch.Fill
                };
                tile2.ImageOpened += tile1_ImageOpened;
                tile2.ImageFailed += tile1_ImageFailed;
                tile3 = new Image
                {
                    Stretch = Stretch.Fill
                };
                BitmapImage xFileNameBitmap = null;
                if (!Looping)
                    tile1.Visibility = Visibility.Collapsed;
                // A relative path gives one BitmapImage shared by all three tiles; otherwise each
                // tile gets its own source converted from the path string.
                if (_xFileName != "")
                {
                    string path = Config.GetResourceURI(_xFileName).ToString();
                    if (path.Substring(0, 1) == "/")
                    {
                        xFileNameBitmap = new BitmapImage(new System.Uri(path, UriKind.Relative));
                        tile1.Source = xFileNameBitmap;
                        tile2.Source = xFileNameBitmap;
                        tile3.Source = xFileNameBitmap;
                    }
                    else
                    {
                        tile1.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(path);
                        tile2.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(path);
                        tile3.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(path);
                    }
                }

                Frame.Clip = new RectangleGeometry
                {
                    RadiusX = 0,
                    RadiusY = 0,
                    Rect = new Rect(0, 0, OBJ_W, OBJ_H)
                };

                this.ScrollContent = new StackPanel();
                if (Orientation == RotationOrientation.horizontal)
                {
                    this.ScrollContent.Orientation = System.Windows.Controls.Orientation.Horizontal;

                }
                else if (Orientation == RotationOrientation.vertical)
                {
                    this.ScrollContent.Orientation = System.Windows.Controls.Orientation.Vertical;
                }
                if (Looping)
                {
                    ShiftFrame1 = new Canvas();
                    ShiftFrame1.Children.Add(tile1);
                    ShiftFrame2 = new Canvas();
                    ShiftFrame2.Children.Add(tile2);
                    ShiftFrame3 = new Canvas();
                    ShiftFrame3.Children.Add(tile3);
                    ShiftFrame1.Width = OBJ_W;
                    ShiftFrame1.Height = OBJ_H;
                    ShiftFrame2.Width = OBJ_W;
                    ShiftFrame2.Height = OBJ_H;
                    ShiftFrame3.Width = OBJ_W;
                    ShiftFrame3.Height = OBJ_H;
                    this.ScrollContent.Children.Add(ShiftFrame1);
                    this.ScrollContent.Children.Add(ShiftFrame2);
                    this.ScrollContent.Children.Add(ShiftFrame3);
                }
                else
                {
                    ShiftFrame2 = new Canvas();
                    ShiftFrame2.Children.Add(tile2);
                    ShiftFrame2.Width = OBJ_W;
                    ShiftFrame2.Height = OBJ_H;
                    this.ScrollContent.Children.Add(ShiftFrame2);
                }
                Frame.Children.Add(this.ScrollContent);


                this.Children.Add(Frame);
                this.ReHangMouseEvent();
                // tile2 is new here, so its actual size may not match the picture yet;
                // tile1_ImageOpened calls setStartFromEnd again once the picture has opened.
                setStartFromEnd(tile2.ActualWidth, tile2.ActualHeight);
            }
            catch (Exception e)
            {
                Utilities.Log("ReloadPicture occour error:" + e);
            }
            //載入圖片完成
            CompositionTarget.Rendering -= new EventHandler(CompositionTarget_Rendering);
            CompositionTarget.Rendering += new EventHandler(CompositionTarget_Rendering);
        }

        /// <summary>
        /// Builds the bitmap for an index on first use and keeps it in imagesCache; an empty file
        /// name returns null and caches nothing.
        /// </summary>
        private BitmapImage GetImage(int i)
        {
            BitmapImage img = null;
            img = imagesCache[i];
            if (img == null)
            {
                string fName = ImagesItemsCollection[i].Filename;
                if (fName != "")
                {
                    string path = Config.GetResourceURI(fName).ToString();
                    if (path.Substring(0, 1) == "/")
                        img = new BitmapImage(new Uri(path, UriKind.Relative));
                    else
                        img = new BitmapImage(new Uri(path, UriKind.Absolute));
                    imagesCache[i] = img;
                }
            }
            return img;
        }

        /// <summary>
        /// Swaps the picture on the tiles that already exist, so DrawObject or ReloadPicture must
        /// have created them. The bitmap is a local, so the xFileNameBitmap field keeps its old
        /// value.
        /// </summary>
        public void ReLoadPics()
        {
            BitmapImage xFileNameBitmap = null;
            if (_xFileName != "")
            {
                string path = Config.GetResourceURI(_xFileName).ToString();
                if (path.Substring(0, 1) == "/")
                {
                    xFileNameBitmap = new BitmapImage(new System.Uri(path, UriKind.Relative));
                    tile1.Source = xFileNameBitmap;
                    tile2.Source = xFileNameBitmap;
                    tile3.Source = xFileNameBitmap;
                }
                else
                {
                    tile1.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(path);
                    tile2.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(path);
                    tile3.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(path);
                }
            }
        }

        /// <summary>
        /// Copies the stream into memory first and decodes the bitmap from that copy.
        /// </summary>
        private BitmapImage OpenImage(Stream stream)
        {
            byte[] bets = ReadFully(stream);


            MemoryStream ms = new MemoryStream(bets);

            BitmapImage bitmap = new BitmapImage();
            bitmap.SetSource(ms);

            return bitmap;
        }


        /// <summary>
        /// The buffer is sized from input.Length, so the stream must report its length; reading
        /// goes on until Read returns 0.
        /// </summary>
        private byte[] ReadFully(Stream input)
        {
            byte[] buffer = new byte[input.Length];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }


        /// <summary>
        /// The file stream is closed once SetSource returns.
        /// </summary>
        private BitmapImage LoadImage(string myImageFile)
        {
            BitmapImage myBitmapImage = new BitmapImage();
            using (FileStream fileStream = File.OpenRead(myImageFile))
            {
                myBitmapImage.SetSource(fileStream);
            }
            return myBitmapImage;
        }





        /// <summary>
        /// Set only by DrawObject; TakeMouseUpAction uses its pixel size when the image list has no
        /// loaded bitmaps, and Release clears it.
        /// </summary>
        private BitmapImage xFileNameBitmap;

        /// <summary>
        /// Builds everything from the loaded settings in this order: preload the list images,
        /// create the tiles and their source, the clipped Frame, the strip with one or three
        /// frames, attach Frame, hook the mouse, then apply the looping defaults. The tiles get
        /// their final size later, in tile1_ImageOpened.
        /// </summary>
        public override void DrawObject()
        {
            IsNull = false;

            LoadImages1();



            tile1 = new Image
            {
                Stretch = Stretch.Fill
            };
            tile2 = new Image
            {
                Stretch = Stretch.Fill
            };
            tile3 = new Image
            {
                Stretch = Stretch.Fill
            };
            // Only tile2 is hooked, so the sizing runs once per picture opening and not once per
            // tile.
            tile2.ImageOpened += new EventHandler<RoutedEventArgs>(tile1_ImageOpened);
            tile2.ImageFailed += new EventHandler<ExceptionRoutedEventArgs>(tile1_ImageFailed);

            if (_xFileName != "")
            {
                string path = Config.GetResourceURI(_xFileName).ToString();
                if (path.Substring(0, 1) == "/")
                {
                    xFileNameBitmap = new BitmapImage(new System.Uri(path, UriKind.Relative));
                    tile1.Source = xFileNameBitmap;
                    tile2.Source = xFileNameBitmap;
                    tile3.Source = xFileNameBitmap;
                }
                else
                {
                    tile1.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(path);
                    tile2.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(path);
                    tile3.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(path);
                    // For an absolute path, a separate bitmap with background creation is kept
                    // only so its pixel size can serve TakeMouseUpAction.
                    xFileNameBitmap = new BitmapImage(new System.Uri(path, UriKind.Absolute));
                    xFileNameBitmap.CreateOptions = BitmapCreateOptions.BackgroundCreation;
                }
            }

            // The XElement constructor does not create Frame, so it is made here on that path.
            if (Frame == null)
                Frame = new Canvas();
            Frame.Clip = new RectangleGeometry
            {
                RadiusX = 0,
                RadiusY = 0,
                Rect = new Rect(0, 0, OBJ_W, OBJ_H)
            };

            this.ScrollContent = new StackPanel();
            if (Orientation == RotationOrientation.horizontal)
            {
                this.ScrollContent.Orientation = System.Windows.Controls.Orientation.Horizontal;

            }
            else if (Orientation == RotationOrientation.vertical)
            {
                this.ScrollContent.Orientation = System.Windows.Controls.Orientation.Vertical;
            }
            if (Looping)
            {
                ShiftFrame1 = new Canvas();
                ShiftFrame1.Children.Add(tile1);
                ShiftFrame2 = new Canvas();
                ShiftFrame2.Children.Add(tile2);
                ShiftFrame3 = new Canvas();
                ShiftFrame3.Children.Add(tile3);
                ShiftFrame1.Width = OBJ_W;
                ShiftFrame1.Height = OBJ_H;
                ShiftFrame2.Width = OBJ_W;
                ShiftFrame2.Height = OBJ_H;
                ShiftFrame3.Width = OBJ_W;
                ShiftFrame3.Height = OBJ_H;
                this.ScrollContent.Children.Add(ShiftFrame1);
                this.ScrollContent.Children.Add(ShiftFrame2);
                this.ScrollContent.Children.Add(ShiftFrame3);
            }
            else
            {
                ShiftFrame2 = new Canvas();
                ShiftFrame2.Width = OBJ_W;
                ShiftFrame2.Height = OBJ_H;
                ShiftFrame2.Children.Add(tile2);
                this.ScrollContent.Children.Add(ShiftFrame2);
            }

            Frame.Children.Add(this.ScrollContent);
            Frame.Width = OBJ_W;
            Frame.Height = OBJ_H;
            // Adding an element that is already a child throws, so Frame is taken out first when
            // DrawObject runs again.
            if (this.Children.Contains(Frame))
                this.Children.Remove(Frame);
            this.Children.Add(Frame);
            this.ReHangMouseEvent();
            // Looping objects scroll on their own by default: left or up unless the XML named a
            // direction, at one pixel per step.
            if (Looping)
            {
                if (Orientation == RotationOrientation.horizontal)
                {
                    if (el.Attribute("MoveDirection") == null)
                        _direction = Directions.Left;
                }
                else
                {
                    if (el.Attribute("MoveDirection") == null)
                        _direction = Directions.Up;
                }
                _speed = 1;
            }
        }

        /// <summary>
        /// Adds a clickable area for every hotspot to ShiftFrame2, and in looping mode also to the
        /// first and third copies at the same place, so each copy reacts the same way.
        /// </summary>
        private void DrawRects()
        {
            foreach (Rects tempRects in RectsList)
            {
                //組裝一個Rects成為一個grid物件
                if (Looping)
                {
                    this.SetRects(tempRects, 0, ShiftFrame1);
                    this.SetRects(tempRects, 0, ShiftFrame3);
                }
                this.SetRects(tempRects, 0, ShiftFrame2);
            }
        }

        /// <summary>
        /// Maps hotspot coordinates to the frame size. With ShiftFrame2.Width 1500 and
        /// tile2.ActualWidth 1000, timesW is 1.5, so a rect at X 100 with W 50 lands at 150 with
        /// width 75. Before the picture has laid out, both factors are 1.
        /// </summary>
        private void SetRects(Rects rects, Double offset, Canvas targetCanvas)
        {
            Double timesW = 0;
            Double timesH = 0;
            if (tile2.ActualWidth == 0)
            {
                timesW = 1;
                timesH = 1;
            }
            else
            {
                timesW = this.ShiftFrame2.Width / tile2.ActualWidth;
                timesH = this.ShiftFrame2.Height / tile2.ActualHeight;
            }


            Grid jsonlist = new Grid();
            jsonlist.Width = rects.W * timesW;
            jsonlist.Height = rects.H * timesH;
            jsonlist.Background = new SolidColorBrush(Colors.Transparent);
            jsonlist.Tag = rects;

            Canvas.SetLeft(jsonlist, (rects.X + offset) * timesW);
            Canvas.SetTop(jsonlist, rects.Y * timesH);
            // The transparent Grid sits above the tile so it gets the click instead of the
            // picture.
            Canvas.SetZIndex(jsonlist, 9999);

            jsonlist.MouseLeftButtonDown += new MouseButtonEventHandler(GridOnMouseLeftButtonUp);

            if (!targetCanvas.Children.Contains(jsonlist))
            {
                targetCanvas.Children.Add(jsonlist);
            }
        }

        /// <summary>
        /// Hooked to the button-down event despite its name; launches the IntroductionObjectID of
        /// the Rects kept in the Grid's Tag.
        /// </summary>
        private void GridOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (sender is Grid)
            {
                Grid currentGrid = sender as Grid;
                if (currentGrid.Tag != null)
                {
                    Rects rects = currentGrid.Tag as Rects;
                    if (rects != null)
                    {
                        PlayFunction.LaunchObject(rects.IntroductionObjectID);
                    }
                }
            }
        }

        /// <summary>
        /// Places the strip at its start. From the end, non-looping aligns the picture's far edge
        /// with the frame: OBJ_W 400 and width 1000 give Left -600. Looping uses two widths, giving
        /// -1600, so the middle copy's far edge is at the frame edge. Otherwise the strip starts at
        /// 0. A NaN size leaves the position as it is.
        /// </summary>
        public void setStartFromEnd(double imageWidth, double imageHeight)
        {
            if (StartFromEnd == "1")
            {
                if (Orientation == RotationOrientation.horizontal)
                {
                    if (!Double.IsNaN(imageWidth))
                    {
                        if (Looping)
                        {
                            Canvas.SetLeft(this.ScrollContent, OBJ_W - imageWidth * 2);
                        }
                        else
                        {
                            Canvas.SetLeft(this.ScrollContent, OBJ_W - imageWidth);
                        }
                    }
                }
                else
                {
                    if (!Double.IsNaN(imageHeight))
                    {
                        if (Looping)
                        {
                            Canvas.SetTop(this.ScrollContent, OBJ_H - imageHeight * 2);
                        }
                        else
                        {
                            Canvas.SetTop(this.ScrollContent, OBJ_H - imageHeight);
                        }
                    }
                }
            }
            else
            {
                if (Orientation == RotationOrientation.horizontal)
                {
                    if (!Looping)
                    {
                        Canvas.SetLeft(this.ScrollContent, 0);
                    }
                    else
                    {
                        Canvas.SetLeft(this.ScrollContent, 0);
                    }
                }
                else
                {
                    if (!Looping)
                    {
                        Canvas.SetTop(this.ScrollContent, 0);
                    }
                    else
                    {
                        Canvas.SetTop(this.ScrollContent, 0);
                    }
                }
            }
        }

        /// <summary>
        /// A failed load leaves isReady false and the tiles unsized.
        /// </summary>
        private void tile1_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Fitted size of one copy of the picture; the sync offsets in onMouseActionComplete and
        /// startSync are fractions of these.
        /// </summary>
        public double imageWidth = 0;
        public double imageHeight = 0;

        /// <summary>
        /// Fits the picture to the frame and sizes everything from it, using the size tile2 reports
        /// when its picture opens. Horizontal keeps the aspect ratio at the frame height: 2000x500
        /// with OBJ_H 300 becomes 1200x300. With Paging and no looping the width is instead OBJ_W
        /// times size, e.g. 400 x 3 = 1200, with FrameInterval 400.
        /// </summary>
        private void tile1_ImageOpened(object sender, RoutedEventArgs e)
        {
            imageWidth = (double)((Image)sender).GetValue(Image.ActualWidthProperty);
            imageHeight = (double)((Image)sender).GetValue(Image.ActualHeightProperty);
            imageWidth = (!Double.IsNaN(imageWidth)) ? imageWidth : 0;
            imageHeight = (!Double.IsNaN(imageHeight)) ? imageHeight : 0;
            double temp1, temp2;
            if (Orientation == RotationOrientation.horizontal)
            {
                imageWidth = OBJ_H * imageWidth / imageHeight;
                imageHeight = OBJ_H;

                //start---加上paging的計算
                if (!Looping && Paging)
                {
                    if (size == 0)
                        size = 1;
                    FrameInterval = OBJ_W / size;
                    temp1 = OBJ_W * size;
                    temp2 = (temp1 / imageWidth) * imageHeight;
                    imageWidth = temp1;
                    imageHeight = OBJ_H;
                }
                //end--加上paging的計算



                tile3.Width = imageWidth;
                tile3.Height = imageHeight;
                tile2.Width = imageWidth;
                tile2.Height = imageHeight;
                tile1.Width = imageWidth;
                tile1.Height = imageHeight;
                setStartFromEnd(imageWidth, imageHeight);
            }
            else if (Orientation == RotationOrientation.vertical)
            {
                // Vertical fits to the frame width: 500x2000 with OBJ_W 300 becomes 300x1200; with
                // Paging the height becomes OBJ_H times size.
                imageHeight = OBJ_W * imageHeight / imageWidth;
                imageWidth = OBJ_W;

                //start---加上paging的計算
                if (!Looping && Paging)
                {
                    if (size == 0)
                        size = 1;
                    FrameInterval = OBJ_H / size;
                    temp2 = OBJ_H * size;
                    imageWidth = OBJ_W;
                    imageHeight = temp2;
                }
                //end--加上paging的計算
                tile3.Width = imageWidth;
                tile3.Height = imageHeight;
                tile2.Width = imageWidth;
                tile2.Height = imageHeight;
                tile1.Width = imageWidth;
                tile1.Height = imageHeight;
                setStartFromEnd(imageWidth, imageHeight);
            }
            if (!Looping)
                tile1.Visibility = Visibility.Collapsed;
            isReady = true;
            // Frames take the picture's size, so the StackPanel puts the copies exactly one
            // picture apart, which the looping wrap and sync math assume.
            if (Looping)
            {
                ShiftFrame3.Width = imageWidth;
                ShiftFrame3.Height = imageHeight;
                ShiftFrame2.Width = imageWidth;
                ShiftFrame2.Height = imageHeight;
                ShiftFrame1.Width = imageWidth;
                ShiftFrame1.Height = imageHeight;
            }
            else
            {
                ShiftFrame2.Width = imageWidth;
                ShiftFrame2.Height = imageHeight;
            }
            DrawRects();
            Debug.WriteLine(imageWidth.ToString(), imageHeight.ToString());
        }
        //利用此mouse來掛綁定事件
        public void ReHangMouseEvent()
        {

            // Each call replaces mi with a new MouseInteria on Frame; the removals before each
            // addition keep one subscription per handler. Paging turns inertia off, so a drag
            // always ends in onMouseActionComplete and its page snap.
            if (Frame == null)
                return;
            mi = new MouseInteria(Frame, this);
            mi.OnMouseButtonUp += TakeMouseUp;
            mi.EnableInertia = true;
            mi.MouseActionEvent -= this.onMouseActionEvent;
            mi.MouseActionEvent += this.onMouseActionEvent;
            mi.ManipulateActionComplete -= this.onMouseActionComplete;
            mi.ManipulateActionComplete += this.onMouseActionComplete;
            mi.InertiaActionComplete -= onMouseInertiaActionComplete;
            mi.InertiaActionComplete += onMouseInertiaActionComplete;
            if (Paging)
                mi.EnableInertia = false;
        }

        MouseInteria mi = null;
        /// <summary>
        /// One timer, count and saved event make up the click window; tempmousevar keeps the first
        /// mouse-up of the window, and its position decides which image was hit.
        /// </summary>
        DispatcherTimer DBclickDetectorTimer = new DispatcherTimer();
        int clickcount = 0;
        MouseButtonEventArgs tempmousevar = null;
        /// <summary>
        /// The first mouse-up opens a 300 ms window and hooks Tick; every further mouse-up inside
        /// it only raises the count. Two mouse-ups 200 ms apart give a count of 2.
        /// </summary>
        private void TakeMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!DBclickDetectorTimer.IsEnabled)
                {
                    DBclickDetectorTimer.Interval = new TimeSpan(0, 0, 0, 0, 300);
                    DBclickDetectorTimer.Tick += DBclickDetectorTimer_Tick;
                    clickcount = 1;
                    tempmousevar = e;
                    DBclickDetectorTimer.Start();
                }
                else
                    clickcount = clickcount + 1;
            }
            catch (Exception mbe)
            {
                Utilities.Log(mbe.Message + mbe.StackTrace);
            }

        }

        /// <summary>
        /// Unhooking and stopping the timer lets the next click open a new window; the count and
        /// saved event are reset only after TakeMouseUpAction has read them.
        /// </summary>
        void DBclickDetectorTimer_Tick(object sender, EventArgs e)
        {

            try
            {
                DBclickDetectorTimer.Tick -= DBclickDetectorTimer_Tick;
                DBclickDetectorTimer.Stop();

                Debug.WriteLine("Finally: " + clickcount);
                TakeMouseUpAction();
                clickcount = 0;
                tempmousevar = null;
            }
            catch (Exception mbe)
            {
                Utilities.Log(mbe.Message + mbe.StackTrace);
            }
        }

        /// <summary>
        /// Works out which list image was hit by treating the picture as the list images laid end
        /// to end in proportion to their pixel sizes. With widths 400, 400 and 200 (total 1000) and
        /// tile2 2000 wide, the boundaries are 800, 1600 and 2000, so a click at 1700 picks index
        /// 2. If no boundary passes the click, index 0 is used.
        /// </summary>
        private void TakeMouseUpAction()
        {
            double partW = 0;
            double partH = 0;
            double picW = 0;
            int reImgChosen = 0;
            double imgDistance = 0;
            if (Orientation == RotationOrientation.horizontal)
            {
                partW = AllimagesCache.Where(t => t != null).Aggregate(partW, (current, t) => current + t.PixelWidth);
                picW = tile2.ActualWidth;
                // With no loaded list bitmaps, the picture's own pixel size is used, so every
                // click maps to index 0.
                if (partW == 0)
                {
                    if (xFileNameBitmap != null)
                        partW = xFileNameBitmap.PixelWidth;
                }
                //拿image移動距離
                imgDistance = Math.Max(tempmousevar.GetSafePosition(tile1).X, tempmousevar.GetSafePosition(tile2).X);
                // Folds the click into one copy of the picture by subtracting whole widths; a zero
                // width inside the loop ends the handling.
                while (imgDistance > picW)
                {
                    imgDistance = imgDistance - picW;
                    if ((int)picW == 0)
                        return;
                }
                for (int i = 0; i < AllimagesCache.Count; i++)
                {
                    if (AllimagesCache[i] != null)
                    {
                        partH = partH + (AllimagesCache[i].PixelWidth * (picW / partW));
                        if (partH > imgDistance)
                        {
                            reImgChosen = i;
                            break;
                        }
                    }
                }
            }
            else
            {
                partW = AllimagesCache.Where(t => t != null).Aggregate(partW, (current, t) => current + t.PixelHeight);
                picW = tile2.ActualHeight;
                if (partW == 0)
                {
                    if (xFileNameBitmap != null)
                        partW = xFileNameBitmap.PixelHeight;
                }
                //拿image移動距離
                imgDistance = Math.Max(tempmousevar.GetSafePosition(tile1).Y, tempmousevar.GetSafePosition(tile2).Y);
                while (imgDistance > picW)
                {
                    imgDistance = imgDistance - picW;
                    if ((int)picW == 0)
                        return;
                }
                for (int i = 0; i < AllimagesCache.Count; i++)
                {
                    if (AllimagesCache[i] != null)
                    {
                        partH = partH + (AllimagesCache[i].PixelHeight * (picW / partW));
                        if (partH > imgDistance)
                        {
                            reImgChosen = i;
                            break;
                        }
                    }
                }
            }
            // Only a count of exactly 2 is a double tap; 1, 3 or more take the single-tap path. A
            // double tap closes the full-screen mirror when one is showing and otherwise makes
            // this object the mirror and shows it.
            if (clickcount == 2)
            {
                if (!isEnablePinchZoom)
                {
                    return;
                }
                if (PlayFunction.MirrorPictureScrollObject != null && !PlayFunction.MirrorPictureScrollObject.IsNull)
                {
                    PlayFunction.CalvaVo.RequestCloseTapZoomDisplayWindow();
                    sendBookSyncMessage("NORMAL_MODE");
                }
                else
                {
                    PlayFunction.MirrorPictureScrollObject = this;
                    PlayFunction.CalvaVo.RequestShowPicture(this, "");
                    sendBookSyncMessage("FULLSCREEN_MODE");
                }
            }
            else
            {
                // Of the hit image's links, the first non-empty one wins: additional file, then
                // introduction, then set location. Each is mirrored by a TAP_ sync message.
                if (reImgChosen < ImagesItemsCollection.Count)
                {
                    bool isActionTaken = false;
                    if (!String.IsNullOrEmpty(ImagesItemsCollection[reImgChosen].AdditionalFileObjectID))
                    {
                        isActionTaken = true;
                        PlayFunction.LaunchObject(ImagesItemsCollection[reImgChosen].AdditionalFileObjectID);
                        sendBookSyncMessage("TAP_AdditionalFileObject" + ":" + ImagesItemsCollection[reImgChosen].AdditionalFileObjectID);
                    }
                    else if (!String.IsNullOrEmpty(ImagesItemsCollection[reImgChosen].IntroductionObjectID))
                    {
                        isActionTaken = true;
                        PlayFunction.LaunchObject(ImagesItemsCollection[reImgChosen].IntroductionObjectID);
                        sendBookSyncMessage("TAP_IntroductionObject" + ":" + ImagesItemsCollection[reImgChosen].IntroductionObjectID);

                        // Opening one image's introduction hides those of all other images in the
                        // list.
                        for (int i = 0; i < ImagesItemsCollection.Count; i++)
                        {
                            if (i != reImgChosen)
                            {
                                if (!String.IsNullOrEmpty(ImagesItemsCollection[i].IntroductionObjectID))
                                {
                                    PlayFunction.HideObject(ImagesItemsCollection[i].IntroductionObjectID);
                                }
                            }
                        }

                    }
                    else if (!String.IsNullOrEmpty(ImagesItemsCollection[reImgChosen].SetLocationObjectID))
                    {
                        isActionTaken = true;
                        PlayFunction.LaunchObject(ImagesItemsCollection[reImgChosen].SetLocationObjectID);
                        sendBookSyncMessage("TAP_SetLocationObject" + ":" + ImagesItemsCollection[reImgChosen].SetLocationObjectID);
                    }
                    // A tap that triggered no link shows the image in the zoom view when TapZoom
                    // is on; closing that view sends TAP_ZOOM_CLOSE.
                    if (!isActionTaken)
                    {
                        if (isEnableTapZoom)
                        {
                            closeEvent = (ss, ee) =>
                            {
                                Debug.WriteLine("MouseLeftButtonDownEvent=>Close " + DateTime.Now.Millisecond);
                                sendBookSyncMessage("TAP_ZOOM_CLOSE");
                            };
                            PlayFunction.CalvaVo.RequestShowPicture(this, ImagesItemsCollection[reImgChosen].Filename, closeEvent);
                            sendBookSyncMessage("TAP_ZOOM" + ":" + ImagesItemsCollection[reImgChosen].Filename);
                        }
                    }
                }
            }
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Hover highlighting happens only when something listens to GetPriorityEvent.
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

        // close tap object sync
        MouseButtonEventHandler closeEvent = null;
        /// <summary>
        /// Dims the frame on hover only when the object can be sized, moved, erased or changed.
        /// </summary>
        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow)
            {
                if (this._IsSizeable || this._IsMoveable || this._IsEraseable ||
                    this._IsChangeable)
                {
                    this.Frame.Opacity = 0.8;
                }
            }
            else
            {
                this.Frame.Opacity = 1;
            }
        }

        /// <summary>
        /// Returns an empty WhiteboardObject element; none of the object's settings are written.
        /// </summary>
        public System.Xml.Linq.XElement SaveObject()
        {
            XElement graphics = new XElement("WhiteboardObject");
            return graphics;

        }

        /// <summary>
        /// Goes through the property setters, so Frame moves and DirtyEvent is raised once per
        /// axis.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }

        /// <summary>
        /// Returns this object when its boundary overlaps r, and null otherwise.
        /// </summary>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            Rect myRect = new Rect();

            myRect.Width = this._BoundaryPoint.Width;
            myRect.Height = this._BoundaryPoint.Height;
            myRect.X = this._BoundaryPoint.X;
            myRect.Y = this._BoundaryPoint.Y;

            myRect.Intersect(r);
            if (!myRect.IsEmpty)
            {
                return this;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// If the object is selected, using this method to switch its style.
        /// </summary>
        /// <param name="isSelected">true: set the selected style.</param>
        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                this.Frame.Opacity = 0.5;
            }
            else
            {
                this.Frame.Opacity = 1;
            }
        }

        internal void SetMotherBoard(DefaultMotherboard defaultMotherboard)
        {
            mb = defaultMotherboard;
        }
        DefaultMotherboard mb = null;

        /// <summary>
        /// XElement.Parse throws on text that is not well-formed XML.
        /// </summary>
        internal void SetImageList(String str)
        {
            XElement XMLs = XElement.Parse(str);

            SetImageList(XMLs);
        }
        /// <summary>
        /// Keys start at 0 on every call and Dictionary.Add throws on an existing key, so the
        /// collection must not already hold those indexes.
        /// </summary>
        internal void SetImageList(XElement XMLs)
        {
            var ddd = XMLs.Elements("Images");
            var result = ddd.Select(i => i).ToList();

            for (int i = 0; i < result.Count(); i++)
            {
                var e = result[i];
                ImagesItem tempItem = new ImagesItem(Data.GetSpecifiedXMLnodeValue(e, "XFileName"),
                                                     Data.GetSpecifiedXMLnodeValue(e, "AdditionalFileObjectID"),
                                                     Data.GetSpecifiedXMLnodeValue(e, "IntroductionObjectID"),
                                                     Data.GetSpecifiedXMLnodeValue(e, "SetLocationObjectID"));
                ImagesItemsCollection.Add(i, tempItem);
            }
        }

        /// <summary>
        /// A new delegate for the same method and target equals the hooked one, so this unhooks it.
        /// </summary>
        internal void StopScroll()
        {
            CompositionTarget.Rendering -= new EventHandler(CompositionTarget_Rendering);
        }
        internal void StartScroll()
        {
            // Removing first keeps a single subscription; two would step the strip twice per
            // frame.
            CompositionTarget.Rendering -= new EventHandler(CompositionTarget_Rendering);
            CompositionTarget.Rendering += new EventHandler(CompositionTarget_Rendering);
        }

        /// <summary>
        /// release mem
        /// </summary>
        public override void Release()
        {
            // Unhooks the drag handlers and clears UriSource on every cached bitmap and tile. The
            // caches end up null, so DrawObject, LoadImages1 and TakeMouseUpAction must not run on
            // this instance afterwards.
            if (mi != null)
            {
                mi.ManipulateActionComplete -= this.onMouseActionComplete;
                mi.InertiaActionComplete -= onMouseInertiaActionComplete;
            }
            if (AllimagesCache != null)
            {
                for (int i = 0; i < AllimagesCache.Count; i++)
                {
                    if (AllimagesCache[i] != null)
                    {
                        AllimagesCache[i].UriSource = null;
                    }
                }
                AllimagesCache = null;
            }
            if (imagesCache != null)
            {
                for (int i = 0; i < imagesCache.Count; i++)
                {
                    if (imagesCache[i] != null)
                    {
                        imagesCache[i].UriSource = null;
                    }
                }
                imagesCache = null;
            }
            if (xFileNameBitmap != null)
            {
                xFileNameBitmap.UriSource = null;
                xFileNameBitmap = null;
            }
            if (tile1 != null)
            {
                Frame.Children.Remove(tile1);
                tile1.Source = null;
                tile1.ImageOpened -= new EventHandler<RoutedEventArgs>(tile1_ImageOpened);
                tile1.ImageFailed -= new EventHandler<ExceptionRoutedEventArgs>(tile1_ImageFailed);
                tile1 = null;
            }
            if (tile2 != null)
            {
                Frame.Children.Remove(tile2);
                tile2.Source = null;
                tile2.ImageOpened -= new EventHandler<RoutedEventArgs>(tile1_ImageOpened);
                tile2.ImageFailed -= new EventHandler<ExceptionRoutedEventArgs>(tile1_ImageFailed);
                tile2 = null;
            }
            if (tile3 != null)
            {
                Frame.Children.Remove(tile3);
                tile3.Source = null;
                tile3 = null;
            }
            // Covers direct Image children, such as the hidden preload images, and Images sitting
            // directly inside Canvas children.
            foreach (var V1 in Children)
            {
                if (V1 is Canvas)
                {
                    var cvsLF = V1 as Canvas;
                    foreach (var v2 in cvsLF.Children)
                    {
                        if (v2 is Image)
                        {
                            var imgV2 = v2 as Image;
                            var bmpV2 = imgV2.Source as BitmapImage;
                            if (bmpV2 != null)
                                bmpV2.UriSource = null;
                            imgV2.Source = null;
                        }
                    }
                }
                else if (V1 is Image)
                {
                    var img = V1 as Image;
                    var bmp = img.Source as BitmapImage;
                    if (bmp != null)
                        bmp.UriSource = null;
                    img.Source = null;
                }
            }
            Children.Clear();
        }

        double preWidth = 0;
        double preHeight = 0;
        /// <summary>
        /// Scales Frame up to the player page and centres it, saving this object's size for
        /// RestoreZoom. With a page of 1000x800 and a fitted size of 1000x500, Frame is placed at
        /// 0, 150.
        /// </summary>
        public void ZoomToFill()
        {
            Size pageSize = new Size(PlayFunction.CalvaVo.ActualWidth, PlayFunction.CalvaVo.ActualHeight);
            Size objSize = new Size(this.OBJ_W, this.OBJ_H);


            Size newsSize = DrawingTool.KeepScaleAndZoomOutToFit(objSize, pageSize);
            this.RenderTransformOrigin = new Point(0.5, 0.5);

            var scal = new ScaleTransform();
            double x = newsSize.Width / objSize.Width;
            double y = newsSize.Height / objSize.Height;
            scal.ScaleX = x;
            scal.ScaleY = y;
            TransformGroup tsg = new TransformGroup();
            tsg.Children.Add(scal);
            Frame.RenderTransform = tsg;
            Frame.SetValue(Canvas.LeftProperty, (pageSize.Width - newsSize.Width) / 2);
            Frame.SetValue(Canvas.TopProperty, (pageSize.Height - newsSize.Height) / 2);
            preWidth = this.Width;
            this.Width = pageSize.Width;
            preHeight = this.Height;
            this.Height = pageSize.Height;
        }

        /// <summary>
        /// Undoes ZoomToFill; it must follow it, because the saved sizes start at 0.
        /// </summary>
        public void RestoreZoom()
        {
            Canvas.SetLeft(this, _BoundaryPoint.X);
            Canvas.SetTop(this, _BoundaryPoint.Y);

            Frame.SetValue(Canvas.LeftProperty, 0.0);
            Frame.SetValue(Canvas.TopProperty, 0.0);
            this.Width = preWidth;
            this.Height = preHeight;
            Frame.RenderTransform = null;
        }



        #region linking


        /// <summary>
        /// A linked introduction object receives "identifier:message"; otherwise the play
        /// controller gets "page,identifier,message".
        /// </summary>
        public void sendBookSyncMessage(String params3)
        {
            if (introductionObject != null)
                introductionObject.sendBookSyncMessage(Identifier + ":" + params3);
            else
                PlayFunction.PlayController.AriseBookSyncMessage(this.Page + "," + Identifier + "," + params3);
        }

        /// <summary>
        /// Applies a message from a synced peer. SCROLLTO moves the tile Images inside their
        /// frames, not ScrollContent; without looping, offsetX 0.25 and imageWidth 1000 put each
        /// tile at -250. Numbers are parsed with the current culture, as they were written. TAP_
        /// messages for linked objects match no branch and are ignored.
        /// </summary>
        public void startSync(String params3)
        {
            if (params3.IndexOf("SCROLLTO:") == 0)
            {
                String[] temp3 = params3.Substring("SCROLLTO:".Length, params3.Length - "SCROLLTO:".Length).Split(new char[] { ';' });
                double offsetX = double.Parse(temp3[0]);
                double offsetY = double.Parse(temp3[1]);

                if (Orientation == RotationOrientation.horizontal)
                {
                    if (Looping)
                    {
                        // Gives each copy the same offset inside its own frame; the frames already
                        // sit one imageWidth apart. With imageWidth 1000 and offsetX 0.4167, every
                        // tile goes to -250.
                        Canvas.SetLeft(tile3, -offsetX * imageWidth * 3 + imageWidth);
                        Canvas.SetLeft(tile2, -offsetX * imageWidth * 3 + imageWidth);
                        Canvas.SetLeft(tile1, -offsetX * imageWidth * 3 + imageWidth);
                    }
                    else
                    {
                        Canvas.SetLeft(tile2, -offsetX * imageWidth);
                        Canvas.SetLeft(tile1, -offsetX * imageWidth);
                    }
                }
                else
                {
                    if (Looping)
                    {
                        Canvas.SetTop(tile3, -offsetY * imageHeight * 3 + imageHeight);
                        Canvas.SetTop(tile2, -offsetY * imageHeight * 3 + imageHeight);
                        Canvas.SetTop(tile1, -offsetY * imageHeight * 3 + imageHeight);
                    }
                    else
                    {
                        Canvas.SetTop(tile2, -offsetY * imageHeight);
                        Canvas.SetTop(tile1, -offsetY * imageHeight);
                    }
                }
            }
            else if (params3 == "FULLSCREEN_MODE")
            {
                // Reads IsNull on PlayFunction.MirrorPictureScrollObject, so that reference must
                // be set before full-screen messages arrive.
                if (PlayFunction.MirrorPictureScrollObject.IsNull)
                {
                    PlayFunction.MirrorPictureScrollObject = this;
                    PlayFunction.CalvaVo.RequestShowPicture(this, "");
                }
            }
            else if (params3 == "NORMAL_MODE")
            {
                if (!PlayFunction.MirrorPictureScrollObject.IsNull)
                {
                    PlayFunction.CalvaVo.RequestCloseTapZoomDisplayWindow();
                }
            }
            else if (params3.IndexOf("TAP_ZOOM") == 0)
            {
                // The exact close message closes the zoom view; any other TAP_ZOOM message carries
                // the file name after "TAP_ZOOM:".
                if (params3 == "TAP_ZOOM_CLOSE")
                {
                    PlayFunction.CalvaVo.RequestCloseTapZoomDisplayWindow();
                }
                else
                {
                    String filename = params3.Substring("TAP_ZOOM:".Length, params3.Length - "TAP_ZOOM:".Length);
                    PlayFunction.CalvaVo.RequestShowPicture(this, filename);
                }
            }
        }

        //接收被連結的物件
        IntroductionObject ob;
        /// <summary>
        /// When set, sendBookSyncMessage routes through this object instead of the play controller.
        /// </summary>
        public IntroductionObject introductionObject
        {
            get { return ob; }
            set { ob = value; }
        }
        public string getIdentifier()
        {
            return Identifier;
        }

        #endregion

    }
}
