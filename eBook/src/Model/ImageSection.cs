/*
 * Shows one page's picture as this canvas's background, or as an animated GIF child, and hosts the
 * whiteboard objects described by the page XML. LoadXML reads the geometry, file names,
 * TextPositionList and animation groups. loadimage then waits briefly on a worker thread and hands
 * LoadImageA to the UI thread, which picks a thumbnail or the full picture by file extension. The
 * ThumbBrush handlers swap in the full picture and tell the parent DefaultMotherboard the image is
 * ready. LoadWhiteboard builds the objects, and ReScaling resizes the section, its GIF and every
 * whiteboard child. The remaining methods reset, stop, sync, watermark and animate those children.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using GifImageLib;
using eBook.Utility;
using static eBook.Model.PlayFunction;
using System.Windows.Resources;
using System.Linq;
using eBook.Model.Object.Animation;
using eBook.Model.Interface;

namespace eBook.Model
{
    /// <summary>
    /// Many members cast Parent to DefaultMotherboard and use it without a check: both ThumbBrush
    /// handlers, ReleaseImage, transform-mode ReScaling and the final rescale in
    /// LoadWhiteboardObject. The section must be placed inside a DefaultMotherboard before any of
    /// them runs.
    /// </summary>
    public class ImageSection : Canvas
    {
        #region Variables Definition Zone
        /// <summary>
        /// Raised by WhiteboardObjectAction, always with the most recently built whiteboard object
        /// as sender.
        /// </summary>
        public EventHandler WhiteboardObjectActionEvent;
        /// <summary>
        /// Holds the object currently being built by LoadWhiteboardObject. After loading, it refers
        /// to the last one built; the catch blocks and WhiteboardObjectAction read it.
        /// </summary>
        private WhiteboardObjectBase wbobj;

        /// <summary>
        /// Chooses between the two GIF-sizing branches of non-transform ReScaling. When true, the
        /// GIF's recorded size is the scaled size rather than the GIF's own picture size.
        /// </summary>
        protected bool IsUseDefaultBackgroundImage = false;

        /// <summary>
        /// One entry per WhiteboardObject element, rebuilt on each LoadWhiteboardObject call.
        /// Connector objects take their end points from the centres stored here.
        /// </summary>
        protected List<StructCenterPoint> _CenterPointList;

        protected string _FormatterType;
        protected string _Identifier;

        protected string _TargetType;
        /// <summary>
        /// Position and size of the section, measured in the units of _InitialTargetSize.
        /// Non-transform ReScaling writes the scaled result back here, so each call scales from the
        /// previous call's result rather than from the XML values.
        /// </summary>
        protected Rect _InitialBoundaryPoint;
        /// <summary>
        /// Only Width and Height are read; X and Y stay 0 from LoadXML. Non-transform ReScaling
        /// replaces both with the new size, which becomes the divisor on the next call.
        /// </summary>
        protected Rect _InitialTargetSize;
        private Rect _Bounds;
        protected Point _Scale;
        protected string _BackgroundImage;
        protected string _Name;
        protected string _Comment;
        protected string _AudioFileName;
        protected string _AudioData;
        protected string _ImageFileName;
        protected string _Image;
        protected string _ImageFileNameMapping;
        protected string _AudioFileNameMapping;
        /// <summary>
        /// Parent geometry set by Initial and overwritten by ReScaling. LoadImageA sizes a new GIF
        /// from _ParentWidth and _ParentHeight, so Initial has to run before a GIF page loads, or
        /// the GIF starts at 0 by 0.
        /// </summary>
        protected double _ParentWidth;
        protected double _ParentHeight;
        protected double _ParentX;
        protected double _ParentY;
        /// <summary>
        /// Raised with a null sender once a GIF has finished loading, and relayed by
        /// ImageLoadedEvent.
        /// </summary>
        public EventHandler ImageLoaded;
        protected string _procedureSliceType;
        #endregion

        #region Properties Define Zone
        /// <summary>
        /// Formatter的完整名稱
        /// </summary>
        public string FormatterType
        {
            get { return _FormatterType; }
            set { _FormatterType = value; }
        }
        public string Identifier
        {
            get { return _Identifier; }
            set { _Identifier = value; }
        }
        public string TargetType
        {
            get { return _TargetType; }
            set { _TargetType = value; }
        }
        public Rect InitialBoundaryPoint
        {
            get { return _InitialBoundaryPoint; }
            set { _InitialBoundaryPoint = value; }
        }
        public Rect InitialTargetSize
        {
            get { return _InitialTargetSize; }
            set { _InitialTargetSize = value; }
        }
        public Rect Bounds
        {
            get { return _Bounds; }
            set { _Bounds = value; }
        }
        public Point Scale
        {
            get { return _Scale; }
            set { _Scale = value; }
        }
        public string BackgroundImage
        {
            get { return _BackgroundImage; }
            set { _BackgroundImage = value; }
        }
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; }
        }
        public string AudioFileName
        {
            get { return _AudioFileName; }
            set { _AudioFileName = value; }
        }
        public string AudioData
        {
            get { return _AudioData; }
            set { _AudioData = value; }
        }
        public string ImageFileName
        {
            get { return _ImageFileName; }
            set { _ImageFileName = value; }
        }
        public string Image
        {
            get { return _Image; }
            set { _Image = value; }
        }
        public string ImageFileNameMapping
        {
            get { return _ImageFileNameMapping; }
            set { _ImageFileNameMapping = value; }
        }
        public string AudioFileNameMapping
        {
            get { return _AudioFileNameMapping; }
            set { _AudioFileNameMapping = value; }
        }
        protected bool _isVariablePage = false;
        /// <summary>
        /// ReScaling compares this value with three full slice type names. LoadWhiteboardObject
        /// also copies it into every whiteboard object it builds.
        /// </summary>
        public string ProcedureSliceType
        {
            get { return _procedureSliceType; }
            set { _procedureSliceType = value; }
        }
        /// <summary>
        /// Exposes the list filled by LoadWhiteboardObject. Assigning a list here is undone by the
        /// next load, which starts a fresh list.
        /// </summary>
        public List<StructCenterPoint> CenterPointList
        {
            get { return _CenterPointList; }
            set { _CenterPointList = value; }
        }
        /// <summary>
        /// When true, ReScaling stretches the section over the whole parent at (0,0), after any
        /// other placement has been applied.
        /// </summary>
        public bool IsVariablePage
        {
            get { return _isVariablePage; }
            set { _isVariablePage = value; }
        }

        /// <summary>
        /// Stays (0,0) until a GIF is sized. LoadImageA sets it to the parent size, and ReScaling
        /// to either the scaled size or the GIF's own picture size.
        /// </summary>
        public Size GifOriginalScaledSize = new Size(0, 0);

        protected bool IsDrawing = false;
        protected double Clicked_X = 0;
        protected double Clicked_Y = 0;

        //存放Delegate傳過來的Canvas，方便判斷是否需要對Canvas做一些操作
        protected Canvas objDrawObject = null;

        protected bool CanDrowOnImageSection = false;
        #endregion

        /// <summary>
        /// Thumb and Original are reused across loads: the jpg path and the fallback path give them
        /// a new UriSource rather than a new object. ThumbBrush shows whichever picture LoadImageA
        /// loads, and OriginalBrush takes over once the full picture has opened.
        /// </summary>
        public BitmapImage Thumb = new BitmapImage();
        public ImageBrush ThumbBrush = new ImageBrush();
        public BitmapImage Original = new BitmapImage();
        public ImageBrush OriginalBrush = new ImageBrush();

        #region Constructor Zone
        /// <summary>
        /// Only this constructor and the one that chains to it subscribe ThumbBrush. That
        /// subscription is what drives the switch from thumbnail to full picture and signals the
        /// motherboard.
        /// </summary>
        public ImageSection()
        {
            // Removing before adding keeps each handler attached exactly once, even if this runs
            // again for the same brush.
            ThumbBrush.ImageOpened -= Thumb_ImageOpened;
            ThumbBrush.ImageOpened += Thumb_ImageOpened;
            ThumbBrush.ImageFailed -= ThumbBrush_ImageFailed;
            ThumbBrush.ImageFailed += ThumbBrush_ImageFailed;
        }

        /// <summary>
        /// Runs when the hidden loader image has the full picture. The background moves to
        /// OriginalBrush, and the loader is unsubscribed and taken out of Children. Clearing
        /// ThumbBrush then drops its hold on the thumbnail, which is no longer shown.
        /// </summary>
        void Original_ImageOpened(object sender, RoutedEventArgs e)
        {

            OriginalBrush.ImageSource = Original;
            this.Background = OriginalBrush;
            temp.ImageOpened -= Original_ImageOpened;
            this.Children.Remove(temp);
            ThumbBrush.ImageSource = null;
        }

        /// <summary>
        /// A failed thumbnail still ends in a picture when thumbnails come first: the full picture
        /// is loaded the same way as after a successful thumbnail. ImageReady and ImageLoadedEvent
        /// are raised in both cases, so the motherboard learns the picture step is over even when
        /// the thumbnail did not arrive.
        /// </summary>
        private void ThumbBrush_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            //如果是第一次載入，而且圖片未成功顯示的話，就載Original
            if (Config.IsLoadThumbFirst)
            {
                string s = eBook.Utility.Config.GetResourceURI(_ImageFileName).ToString();
                // A string starting with "/" becomes a relative Uri; anything else, such as a
                // scheme-prefixed address, becomes absolute. The string must not be empty, since
                // Substring(0, 1) needs at least one character.
                Original.UriSource = s.Substring(0, 1) == "/" ? new Uri(s, UriKind.Relative) : new Uri(s, UriKind.Absolute);
                // A zero-size Image in the tree gives the Original bitmap a live element. Its
                // ImageOpened event is what swaps the background, and Original_ImageOpened removes
                // it again.
                temp = new Image();
                temp.Width = 0;
                temp.Height = 0;
                temp.Source = Original;
                temp.ImageOpened += Original_ImageOpened;
                this.Children.Add(temp);
                // Config is shared, so clearing these two settings makes every later LoadImageA,
                // on any page, load full pictures directly instead of thumbnails.
                Config.MakeThumbDynamicallyURL = "";
                Config.IsLoadThumbFirst = false;
            }
            (this.Parent as DefaultMotherboard).ImageReady = true;

            if ((this.Parent as DefaultMotherboard).ImageLoadedEvent != null)
            {
                (this.Parent as DefaultMotherboard).ImageLoadedEvent(this.Parent, new EventArgs());
            }
        }

        /// <summary>
        /// Fires for whatever bitmap ThumbBrush holds. With thumbnails first it is the thumbnail,
        /// and the full picture is then fetched through the hidden loader. Otherwise LoadImageA has
        /// put Original itself into ThumbBrush, so only ImageReady and ImageLoadedEvent remain to
        /// be done.
        /// </summary>
        void Thumb_ImageOpened(object sender, RoutedEventArgs e)
        {
            if (Config.IsLoadThumbFirst)
            {
                string s = Utility.Config.GetResourceURI(_ImageFileName).ToString();
                Original.UriSource = s.Substring(0, 1) == "/" ? new Uri(s, UriKind.Relative) : new Uri(s, UriKind.Absolute);
                temp = new Image();
                temp.Width = 0;
                temp.Height = 0;
                temp.Source = Original;
                temp.ImageOpened += Original_ImageOpened;
                this.Children.Add(temp);
            }
            (this.Parent as DefaultMotherboard).ImageReady = true;

            if ((this.Parent as DefaultMotherboard).ImageLoadedEvent != null)
            {
                (this.Parent as DefaultMotherboard).ImageLoadedEvent(this.Parent, new EventArgs());
            }
        }
        /// <summary>
        /// The hidden loader image for the full picture. A new one is made on each thumbnail open
        /// or failure and is removed by Original_ImageOpened.
        /// </summary>
        Image temp;

        /// <summary>
        /// Chains to the parameterless constructor so the ThumbBrush handlers are attached, then
        /// records the slice type that ReScaling and the whiteboard objects use.
        /// </summary>
        public ImageSection(string _sliceType)
            : this()
        {
            _procedureSliceType = _sliceType;
        }
        /// <summary>
        /// Does not chain to this(), so ThumbBrush has no handlers and ProcedureSliceType stays
        /// null. The element argument is not read.
        /// </summary>
        public ImageSection(XElement el)
        {

        }
        #endregion

        /// <summary>
        /// Copies the parent DefaultMotherboard's Canvas position and its Width and Height. With
        /// any other parent, or none, the section assumes the origin and the PlayControlProperty
        /// motherboard size.
        /// </summary>
        public void Initial()
        {
            if (this.Parent as DefaultMotherboard != null)
            {
                // GetValue returns object, so the cast to double needs the property to hold a
                // double. The Canvas.Left/Top and Width/Height dependency properties do.
                _ParentX = (double)this.Parent.GetValue(Canvas.LeftProperty);
                _ParentY = (double)this.Parent.GetValue(Canvas.TopProperty);

                _ParentWidth = (double)this.Parent.GetValue(FrameworkElement.WidthProperty);
                _ParentHeight = (double)this.Parent.GetValue(FrameworkElement.HeightProperty);

                CanDrowOnImageSection = false;
            }
            else
            {
                _ParentX = 0;
                _ParentY = 0;
                _ParentWidth = PlayControlProperty.MotherboardWidth;
                _ParentHeight = PlayControlProperty.MotherboardHeight;
            }
        }

        /// <summary>
        /// Two modes chosen by Config.UsingTransform. With it, the size comes from bound2 (the
        /// boundary read from XML) and the position is made relative to the parent's Offset; width
        /// and height are only stored. Without it, the section is scaled in proportion to the new
        /// size. In both modes the GIF and every whiteboard child are then given the resulting
        /// size.
        /// </summary>
        public void ReScaling(double width, double height, bool hasTextSection, double offsetX, double offsetY)
        {
            #region UsingTransform
            if (Config.UsingTransform)
            {
                _ParentWidth = width;
                _ParentHeight = height;

                double gainedWidth = this.bound2.Width;
                double gainedHeight = this.bound2.Height;
                // bound2 holds absolute coordinates. Subtracting the motherboard's Offset turns
                // them into coordinates inside the motherboard, e.g. bound2.X 150 with Offset.X 50
                // gives posX 100.
                double posX = bound2.X - (this.Parent as DefaultMotherboard).Offset.X;
                double posY = bound2.Y - (this.Parent as DefaultMotherboard).Offset.Y;
                //R210
                if (_isVariablePage)
                {
                    this.Width = _ParentWidth;
                    this.Height = _ParentHeight;
                    this.SetValue(Canvas.LeftProperty, 0.0d);
                    this.SetValue(Canvas.TopProperty, 0.0d);

                    // gifObj starts as an empty GifImage, so this block runs on pages without a
                    // GIF too.
                    if (gifObj != null)
                    {
                        gifObj.Width = gainedWidth;
                        gifObj.Height = gainedHeight;
                        gifObj.SetValue(Canvas.LeftProperty, 0.0d);
                        gifObj.SetValue(Canvas.TopProperty, 0.0d);

                        GifOriginalScaledSize = new Size(gainedWidth, gainedHeight);
                        gifObj.SetSize(posX, posY, gainedWidth, gainedHeight);
                    }

                    foreach (var item in this.Children)
                    {
                        if (item is WhiteboardObjectBase)
                        {
                            (item as WhiteboardObjectBase).ReScaling(gainedWidth, gainedHeight, offsetX, offsetY);
                        }
                    }
                }
                else
                {
                    // Frame, drag-and-drop and interactive slices fill the whole target at (0,0).
                    // With a text section they keep only 90% of the height, e.g. a target of 800
                    // by 600 gives 800 by 540.
                    if ((_procedureSliceType == "eBook.Model.FrameProcedureSlice") ||
                         (_procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice") ||
                         (_procedureSliceType == "eBook.Model.InteractiveProcedureSlice"))
                    {
                        if (hasTextSection)
                        {
                            gainedWidth = this._InitialTargetSize.Width;
                            gainedHeight = this._InitialTargetSize.Height * 90.0 / 100.0;
                            posX = 0;
                            posY = 0;
                            this.SetValue(Canvas.LeftProperty, posX);
                            this.SetValue(Canvas.TopProperty, posY);
                        }
                        else
                        {
                            gainedWidth = this._InitialTargetSize.Width;
                            gainedHeight = this._InitialTargetSize.Height;
                            posX = 0;
                            posY = 0;
                        }

                    }

                    // Runs for every slice type. For the three slice types above, posX and posY
                    // are 0 here, so the section ends up at the motherboard's top left.
                    this.SetValue(Canvas.TopProperty, posY);
                    this.SetValue(Canvas.LeftProperty, posX);
                    this.Width = gainedWidth;
                    this.Height = gainedHeight;
                    if (gifObj != null)
                    {
                        gifObj.Width = gainedWidth;
                        gifObj.Height = gainedHeight;
                        gifObj.SetValue(Canvas.LeftProperty, 0.0d);
                        gifObj.SetValue(Canvas.TopProperty, 0.0d);

                        GifOriginalScaledSize = new Size(gainedWidth, gainedHeight);
                        gifObj.SetSize(posX, posY, gainedWidth, gainedHeight);
                    }
                }
                // Every whiteboard child is told the final size. For a variable page this follows
                // the loop just above, so each child is rescaled twice with the same arguments.
                foreach (var item in this.Children)
                {
                    if (item is WhiteboardObjectBase)
                    {
                        (item as WhiteboardObjectBase).ReScaling(gainedWidth, gainedHeight, offsetX, offsetY);
                    }
                }
            }
            else
            {
                _ParentWidth = width;
                _ParentHeight = height;
                // The new size becomes the next call's _InitialTargetSize, which is then the
                // divisor. Skipping non-positive sizes therefore keeps a zero from being stored as
                // that divisor.
                if (_ParentWidth > 0 && _ParentHeight > 0)
                {
                    // Example: a boundary of (100, 50, 400, 300) in an 800 by 600 target, offsets
                    // 0, rescaled to 1600 by 1200. The scales are 0.5 and 0.5, the positions 0.125
                    // and 0.0833, and the result is 800 by 600 at (200, 100).
                    double scalingX = _InitialBoundaryPoint.Width / _InitialTargetSize.Width;
                    double scalingY = _InitialBoundaryPoint.Height / _InitialTargetSize.Height;
                    // The offset is added in the old target's units before dividing. It is
                    // therefore scaled with the position and becomes part of the X and Y stored
                    // below.
                    double posX = (_InitialBoundaryPoint.X + offsetX) / _InitialTargetSize.Width;
                    double posY = (_InitialBoundaryPoint.Y + offsetY) / _InitialTargetSize.Height;

                    double gainedWidth = width * scalingX;
                    double gainedHeight = height * scalingY;
                    double gainedX = width * posX;
                    double gainedY = height * posY;
                    // Storing the scaled boundary and the new target size keeps the ratios
                    // unchanged. Another call with the same size gives the same result.
                    _InitialBoundaryPoint.Width = gainedWidth;
                    _InitialBoundaryPoint.Height = gainedHeight;
                    _InitialBoundaryPoint.X = gainedX;
                    _InitialBoundaryPoint.Y = gainedY;

                    _InitialTargetSize.Width = width;
                    _InitialTargetSize.Height = height;

                    this.Width = gainedWidth;
                    this.Height = gainedHeight;
                    this.SetValue(Canvas.LeftProperty, gainedX);
                    this.SetValue(Canvas.TopProperty, gainedY);


                    // Only the local sizes change here, plus Left and Top when there is a text
                    // section. The section keeps the Width and Height set just above, while the
                    // GIF and the whiteboard children are sized to the full target width.
                    if ((_procedureSliceType == "eBook.Model.FrameProcedureSlice") ||
                         (_procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice") ||
                         (_procedureSliceType == "eBook.Model.InteractiveProcedureSlice"))
                    {
                        if (hasTextSection)
                        {
                            gainedWidth = this._InitialTargetSize.Width;
                            gainedHeight = this._InitialTargetSize.Height * 90.0 / 100.0;
                            // Multiplying by 0.0 sets the position to zero, so the GIF's SetSize
                            // and the whiteboard children see the section at the origin.
                            gainedX *= 0.0;
                            gainedY *= 0.0;
                            this.SetValue(Canvas.LeftProperty, gainedX);
                            this.SetValue(Canvas.TopProperty, gainedY);
                        }
                        else
                        {
                            gainedWidth = this._InitialTargetSize.Width;
                            gainedHeight = this._InitialTargetSize.Height;
                            gainedX *= 0.0;
                            gainedY *= 0.0;
                        }

                    }
                    //有放背景圖吧
                    if (IsUseDefaultBackgroundImage)
                    {
                        double imageW = 0;
                        double imageH = 0;
                        double posX2 = 0;
                        double posY2 = 0;

                        // imageW and imageH are 60% of the shorter side, e.g. 800 by 540 gives 324
                        // for both.
                        if (gainedWidth > gainedHeight)
                        {
                            imageW = imageH = gainedHeight * 0.6;
                        }
                        else
                        {
                            imageW = imageH = gainedWidth * 0.6;
                        }
                        if (gifObj != null)
                        {
                            gifObj.Width = gainedWidth;
                            gifObj.Height = gainedHeight;
                            gifObj.SetValue(Canvas.LeftProperty, posX2);
                            gifObj.SetValue(Canvas.TopProperty, posY2);

                            GifOriginalScaledSize = new Size(gainedWidth, gainedHeight);
                            gifObj.SetSize(gainedX, gainedY, gainedWidth, gainedHeight);
                        }
                    }
                    else //沒有放左上角的小標
                    {
                        if (gifObj != null)
                        {
                            gifObj.Width = gainedWidth;
                            gifObj.Height = gainedHeight;
                            gifObj.SetValue(Canvas.LeftProperty, 0.0d);
                            gifObj.SetValue(Canvas.TopProperty, 0.0d);

                            // Here the recorded size is the GIF's own picture size, not the scaled
                            // size given to the GIF element.
                            GifOriginalScaledSize = new Size(gifObj.BasedImage.Width, gifObj.BasedImage.Height);
                            gifObj.SetSize(gainedX, gainedY, gainedWidth, gainedHeight);
                        }
                    }

                    //R210
                    if (_isVariablePage)
                    {
                        this.Width = _ParentWidth;
                        this.Height = _ParentHeight;
                        this.SetValue(Canvas.LeftProperty, 0.0d);
                        this.SetValue(Canvas.TopProperty, 0.0d);

                        if (gifObj != null)
                        {
                            gifObj.Width = gainedWidth;
                            gifObj.Height = gainedHeight;
                            gifObj.SetValue(Canvas.LeftProperty, 0.0d);
                            gifObj.SetValue(Canvas.TopProperty, 0.0d);

                            GifOriginalScaledSize = new Size(gainedWidth, gainedHeight);
                            gifObj.SetSize(gainedX, gainedY, gainedWidth, gainedHeight);
                        }
                    }

                    // The children receive the gained size and the caller's offsets as they came
                    // in, not the scaled offsets.
                    foreach (var item in this.Children)
                    {
                        if (item is WhiteboardObjectBase)
                        {
                            (item as WhiteboardObjectBase).ReScaling(gainedWidth, gainedHeight, offsetX, offsetY);
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Every attribute is read through .Value, so a missing attribute throws
        /// NullReferenceException and stops the load. double.Parse uses the current culture's
        /// number format.
        /// </summary>
        public void LoadXML(XElement el)
        {
            this._FormatterType = el.Attribute("FormatterType").Value;
            this._Identifier = el.Attribute("Identifier").Value;

            this._TargetType = el.Attribute("TargetType").Value;
            Rect rect_InitialBoundaryPoint = new Rect();
            rect_InitialBoundaryPoint.X = double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Location.X").Value);
            rect_InitialBoundaryPoint.Y = double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Location.Y").Value);
            rect_InitialBoundaryPoint.Width = double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Size.Width").Value);
            rect_InitialBoundaryPoint.Height = double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Size.Height").Value);
            _InitialBoundaryPoint = rect_InitialBoundaryPoint;
            // bound2 keeps the boundary exactly as read, for transform-mode ReScaling, which does
            // not write it back. _InitialBoundaryPoint is the copy that non-transform ReScaling
            // rewrites.
            bound2 = rect_InitialBoundaryPoint;

            Rect rect_InitialTargetSize = new Rect();
            rect_InitialTargetSize.Width = double.Parse(el.Attribute("InitialTargetSize.Width").Value);
            rect_InitialTargetSize.Height = double.Parse(el.Attribute("InitialTargetSize.Height").Value);
            _InitialTargetSize = rect_InitialTargetSize;

            Rect rect_Bounds = new Rect();
            rect_Bounds.X = double.Parse(el.Attribute("Bounds.Location.X").Value);
            rect_Bounds.Y = double.Parse(el.Attribute("Bounds.Location.Y").Value);
            rect_Bounds.Width = double.Parse(el.Attribute("Bounds.Size.Width").Value);
            rect_Bounds.Height = double.Parse(el.Attribute("Bounds.Size.Height").Value);
            _Bounds = rect_Bounds;
            Point point_scale = new Point();
            point_scale.X = double.Parse(el.Attribute("Scale.X").Value);
            point_scale.Y = double.Parse(el.Attribute("Scale.Y").Value);
            _Scale = point_scale;
            _BackgroundImage = el.Attribute("BackgroundImage").Value;
            _Name = el.Attribute("Name").Value;
            _Comment = el.Attribute("Comment").Value;
            _AudioFileName = el.Attribute("AudioFileName").Value;
            _AudioData = el.Attribute("AudioData").Value;
            _ImageFileName = el.Attribute("ImageFileName").Value;
            _Image = el.Attribute("Image").Value;
            _AudioFileNameMapping = el.Attribute("AudioFileNameMapping").Value;
            _ImageFileNameMapping = el.Attribute("ImageFileNameMapping").Value;
            // Null when the page has no TextPositionList element. Descendants searches at any
            // depth below the section element.
            TextPositionList = el.Descendants("TextPositionList").FirstOrDefault();
            // Replaces any animation groups from an earlier LoadXML.
            LoadAnimationGroups(el);

        }



        public void DrawObject()
        {

        }


        /// <summary>
        /// Each call starts its own thread, so calling twice loads the picture twice.
        /// </summary>
        public void loadimage()
        {
            System.Threading.Thread OpenFileThread = new System.Threading.Thread(new System.Threading.ThreadStart(thread));
            OpenFileThread.Start();
        }

        public void thread()
        {
            // The 250 ms pause runs off the UI thread. BeginInvoke then queues LoadImageA on the
            // dispatcher, since it creates bitmaps and changes Children and Background, which only
            // the UI thread may touch.
            System.Threading.Thread.Sleep(250);
            this.Dispatcher.BeginInvoke(new LoadImage(LoadImageA));

        }

        private delegate void LoadImage();

        /// <summary>
        /// An empty _ImageFileName loads nothing. Otherwise the lower-cased extension picks the
        /// path: jpg, jpeg, png and bmp become the background through ThumbBrush, and gif becomes a
        /// GifImage child. The background paths finish in the ThumbBrush handlers; the GIF path
        /// reports through ImageLoaded instead and does not set ImageReady.
        /// </summary>
        public virtual void LoadImageA()
        {
            if (_ImageFileName != "")//影像
            {
                // The extension from the last dot, e.g. ".jpeg". A name with no extension, or one
                // not listed below, falls to default, which loads nothing.
                string sImageType = System.IO.Path.GetExtension(_ImageFileName).ToLower();
                string strURIThumb = "";
                string strURIOriginal = "";
                // The thumbnail URI is only built when thumbnails come first; otherwise
                // strURIThumb stays empty and is not used.
                if (Config.IsLoadThumbFirst)
                {
                    strURIThumb = eBook.Utility.Config.GetThumbURI(_ImageFileName).ToString();
                }
                strURIOriginal = eBook.Utility.Config.GetResourceURI(_ImageFileName).ToString();
                switch (sImageType)
                {
                    case ".jpg":
                    case ".jpeg":
                            if (Config.IsLoadThumbFirst)
                            {
                                // bii is the existing Thumb object, so setting its UriSource
                                // replaces the previous thumbnail in place. The png and bmp paths
                                // create a new BitmapImage for Thumb instead.
                                BitmapImage bii = Thumb;
                                bii.UriSource = strURIThumb.Substring(0, 1) == "/" ? new Uri(strURIThumb, UriKind.Relative) : new Uri(strURIThumb, UriKind.Absolute);

                                if (Thumb != null)
                                {
                                    ThumbBrush.ImageSource = Thumb;
                                    this.Background = ThumbBrush;
                                    
                                }
                            }
                            else
                            {
                                // Without thumbnails, the full picture goes straight into
                                // ThumbBrush. That brush's ImageOpened then runs
                                // Thumb_ImageOpened, which only marks the image ready.
                                Original.UriSource = strURIOriginal.Substring(0, 1) == "/" ? new Uri(strURIOriginal, UriKind.Relative) : new Uri(strURIOriginal, UriKind.Absolute);
                                if (Original != null)
                                {
                                    ThumbBrush.ImageSource = Original;
                                    this.Background = ThumbBrush;
                                    
                                }
                            }
                        break;
                    case ".png":
                        if (Config.IsLoadThumbFirst)
                        {
                            ImageSection objImageSection_2 = this;
                            objImageSection_2.Thumb = new BitmapImage(
                                strURIThumb.Substring(0, 1) == "/" ? new Uri(strURIThumb, UriKind.Relative) : new Uri(strURIThumb, UriKind.Absolute));



                            if (Thumb != null)
                            {
                                ThumbBrush.ImageSource = Thumb;
                                this.Background = ThumbBrush;
                                
                            }
                        }
                        else
                        {
                            {
                                Original.UriSource = strURIOriginal.Substring(0, 1) == "/" ? new Uri(strURIOriginal, UriKind.Relative) : new Uri(strURIOriginal, UriKind.Absolute);
                                if (Original != null)
                                {
                                    ThumbBrush.ImageSource = Original;
                                    this.Background = ThumbBrush;
                                    
                                }
                            }
                        }
                        break;
                    case ".bmp":
                        if (Config.IsLoadThumbFirst)
                        {
                            ImageSection objImageSection_4 = this;
                            objImageSection_4.Thumb = new BitmapImage(
                                strURIThumb.Substring(0, 1) == "/" ? new Uri(strURIThumb, UriKind.Relative) : new Uri(strURIThumb, UriKind.Absolute));

                            if (Thumb != null)
                            {
                                ThumbBrush.ImageSource = Thumb;
                                this.Background = ThumbBrush;
                                
                            }
                        }
                        else
                        {
                            Original.UriSource = strURIOriginal.Substring(0, 1) == "/" ? new Uri(strURIOriginal, UriKind.Relative) : new Uri(strURIOriginal, UriKind.Absolute);
                            if (Original != null)
                            {
                                ThumbBrush.ImageSource = Original;
                                this.Background = ThumbBrush;
                                
                            }
                        }
                        break;
                    case ".gif":
                        {
                            // The old GIF's frames are cleared before it is replaced. The old
                            // GifImage is not removed from Children here.
                            if (gifObj != null)
                                gifObj.ClearImage();
                            gifObj = new GifImage();

                            if (_ImageFileName == "Base64String")
                            {
                                {
                                    ProjectImage projectImage = new ProjectImage();
                                }
                            }
                            else
                            {
                                if (_ImageFileName != "")
                                {
                                    // The GIF is read as an application resource through a
                                    // relative Uri built from BookResourcePath and the file name.
                                    string strGifPath = eBook.Utility.Config.BookResourcePath + _ImageFileName;
                                    StreamResourceInfo sr = Application.GetResourceStream(new Uri(strGifPath, UriKind.Relative));
                                    // The handler is attached before LoadCompletely, so it is in
                                    // place however soon Loaded fires. It then closes the resource
                                    // stream and forces a collection, which frees the stream once
                                    // the frames are decoded.
                                    gifObj.Loaded += (ss, ee) =>
                                        {
                                            if (this.ImageLoaded != null)
                                            {
                                                this.ImageLoaded(null, new EventArgs());
                                            }
                                            //release the resource stream once the GIF has been loaded
                                            if (sr != null)
                                                if (sr.Stream != null)
                                                {
                                                    sr.Stream.Close();
                                                    sr.Stream.Dispose();
                                                }
                                            sr = null;
                                            System.GC.Collect();

                                        };
                                    gifObj.LoadCompletely(sr.Stream);
                                }
                            }
                            // The GIF first covers the parent size at the origin; ReScaling gives
                            // it its real size later.
                            GifOriginalScaledSize = new Size(_ParentWidth, _ParentHeight);
                            gifObj.SetSize(0.0d, 0.0d, _ParentWidth, _ParentHeight);
                            this.Children.Add(gifObj);
                        }

                        break;
                    default:
                        break;
                }
            }
            else //沒影像
            {
                //do nothing here!
            }
        }

        public bool CanLoadGifCompletely = false;

        /// <summary>
        /// Clears the GIF frames and drops both bitmap sources so their pictures can be collected,
        /// then forces a collection and marks the motherboard's image as not ready. The next
        /// LoadImageA sets new sources. The GifImage stays in Children.
        /// </summary>
        public virtual void ReleaseImage()
        {
            if (gifObj != null)
            {
                gifObj.ClearImage();
                System.Diagnostics.Debug.WriteLine("釋放GIF");
            }

            if (Thumb != null)
            {
                // Writes the motherboard's SliceIndex followed by this section's Tag to the debug
                // output.
                System.Diagnostics.Debug.WriteLine("rem" + (this.Parent as DefaultMotherboard).SliceIndex + this.Tag);
                Thumb.UriSource = null;
            }
            if (Original != null)
            {
                Original.UriSource = null;
            }

            System.GC.Collect();
            (this.Parent as DefaultMotherboard).ImageReady = false;
        }
       
        /// <summary>
        /// Starts as an empty GifImage that is not in Children, so the gifObj checks in ReScaling
        /// pass on every page. LoadImageA replaces it for .gif pages.
        /// </summary>
        private GifImage gifObj = new GifImage();
        /// <summary>
        /// Public copy of the XML boundary, used as the size and position source in transform-mode
        /// ReScaling and in the rescale at the end of LoadWhiteboardObject.
        /// </summary>
        public Rect bound2 = new Rect();
        #region XML Loading
        /// <summary>
        /// Expects a Whiteboard child holding a WhiteboardObjectList. If either is missing, Element
        /// returns null and the next call throws.
        /// </summary>
        public void LoadWhiteboard(XElement xElement)
        {
            // Whiteboard
            XElement whiteboardEle = xElement.Element("Whiteboard");

            // WhiteboardObjectList
            XElement whiteboardObjectListEle = whiteboardEle.Element("WhiteboardObjectList");
            // Elements is lazy. LoadWhiteboardObject walks it twice, and each walk reads the XML
            // afresh.
            IEnumerable<XElement> whiteboardObjectEles = whiteboardObjectListEle.Elements("WhiteboardObject");
            LoadWhiteboardObject(whiteboardObjectEles);
        }

        /// <summary>
        /// Two passes over the same elements. The first records every object's box and centre, so a
        /// connector can point at an object that comes later in the list. The second builds the
        /// objects. Objects are added to Children, not replaced; ReleaseWhiteBoardObject is what
        /// removes earlier ones.
        /// </summary>
        public void LoadWhiteboardObject(IEnumerable<XElement> eles)
        {
            _CenterPointList = new List<StructCenterPoint>();
            // This pass has no try, so a missing attribute or an unparsable number in any element
            // throws before any object is built.
            foreach (XElement el in eles)
            {
                StructCenterPoint sp = new StructCenterPoint();
                sp.FormatterType = el.Attribute("FormatterType").Value;
                sp.Identifier = el.Attribute("Identifier").Value;

                sp.X = double.Parse(el.Attribute("BoundaryPoint.Bounds.Location.X").Value);
                sp.Y = double.Parse(el.Attribute("BoundaryPoint.Bounds.Location.Y").Value);
                sp.W = double.Parse(el.Attribute("BoundaryPoint.Bounds.Size.Width").Value);
                sp.H = double.Parse(el.Attribute("BoundaryPoint.Bounds.Size.Height").Value);
                // The centre is the box's middle, e.g. X 10, Y 20, W 100, H 40 gives (60, 40).
                sp.CenterX = sp.X + (sp.W / 2.0);
                sp.CenterY = sp.Y + (sp.H / 2.0);

                _CenterPointList.Add(sp);
            }
            try
            {
                foreach (XElement el in eles)
                {
                    #region Unhandled Exception

                    try
                    {
                        // An unknown FormatterType matches no case, so wbobj still refers to the
                        // previous element's object, or is null for the first element. The lines
                        // after the switch then apply to that earlier object, or throw into the
                        // catch below.
                        switch (el.Attribute("FormatterType").Value)
                        {
                            case "Dorsatro.AddIns.Whiteboard.InteractiveTouchRectangleObjectFormatter":
                                wbobj = new InteractiveTouchRectangleObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                // Each object is added to Children before Initial, LoadXML and
                                // DrawObject run, so those calls run with it already in the tree.
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.TouchRectangleObjectFormatter":
                                wbobj = new TouchRectangleObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.JumpRectangleObjectFormatter":
                                wbobj = new JumpRectangleObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.ExamFinishRectangleObjectFormatter":
                                wbobj = new ExamFinishRectangleObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.AdditionalFileObjectFormatter":
                                wbobj = new AdditionalFileObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.EllipseObjectFormatter":
                                wbobj = new EllipseObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.TextObjectFormatter":
                                wbobj = new TextObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            // The masking type is the only one that is not given Initial before
                            // LoadXML.
                            case "Dorsatro.AddIns.Whiteboard.MaskingRectangleObjectFormatter":
                                wbobj = new ShadowStickresObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.LineObjectFormatter":
                                wbobj = new LineObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.RectangleObjectFormatter":
                                wbobj = new RectangleObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.ArrowLineObjectFormatter":
                                wbobj = new ArrowLineObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.BrushObjectFormatter":
                                wbobj = new BrushObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.PictureObjectFormatter":
                                wbobj = new PictureObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.FlashObjectFormatter":
                                wbobj = new FlashObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.AnimationPictureObjectFormatter":
                                wbobj = new AnimationPictureObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.VideoObjectFormatter":
                                wbobj = new VideoObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            // Flv and Video formatters both build a VideoObject.
                            case "Dorsatro.AddIns.Whiteboard.FlvObjectFormatter":
                                wbobj = new VideoObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.LimitedRangeObjectFormatter":
                                wbobj = new LimitedRangeObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                // The page's wrong taps count only on its error-limit areas.
                                HasErrorLimitArea = true;
                                break;
                            case "Dorsatro.AddIns.Whiteboard.PictureScrollObjectFormatter":
                                wbobj = new PictureScrollObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.RotationImageObjectFormatter":
                                wbobj = new RotationImageObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.HyperLinkObjectFormatter":
                                wbobj = new Object.HyperlinkObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.IntroductionObjectFormatter":
                                wbobj = new IntroductionObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);
                                wbobj.DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.ConnectorObjectFormatter":
                                wbobj = new ConnectorObject();
                                wbobj.ProcedureSliceType = _procedureSliceType;
                                this.Children.Add(wbobj);
                                wbobj.Initial();
                                wbobj.LoadXML(el);

                                // An identifier with no matching entry leaves that end at (0,0).
                                // When several entries share an identifier, the last match wins.
                                Point FromPoint = new Point();
                                Point ToPoint = new Point();
                                foreach (StructCenterPoint item in _CenterPointList)
                                {
                                    if (item.Identifier == (wbobj as ConnectorObject).From)
                                    {
                                        FromPoint.X = item.CenterX;
                                        FromPoint.Y = item.CenterY;
                                    }
                                    if (item.Identifier == (wbobj as ConnectorObject).To)
                                    {
                                        ToPoint.X = item.CenterX;
                                        ToPoint.Y = item.CenterY;
                                    }
                                }

                                (wbobj as ConnectorObject).LinePath.Add(FromPoint);
                                (wbobj as ConnectorObject).LinePath.Add(ToPoint);

                                wbobj.DrawObject();
                                break;
                        }
                        // Loaded objects are fixed on the page: the reader cannot resize, edit,
                        // move or draw them.
                        wbobj.IsSizeable = false;
                        wbobj.IsChangeable = false;
                        wbobj.IsMoveable = false;
                        wbobj.IsUserDrawing = false;



                    }
                    catch (Exception)
                    {
                        // A failed object is taken off the page, but wbobj still refers to it. The
                        // subscription and Z index below are therefore applied to the removed
                        // object as well.
                        if (wbobj != null)
                        {
                            this.Children.Remove(wbobj);
                        }
                    }
                    if (wbobj != null)
                    {
                        // Removing before adding keeps a single subscription, even when wbobj is
                        // the same object as in the previous pass.
                        wbobj.GetPriorityEvent -= ChangeObjectPriority;
                        wbobj.GetPriorityEvent += ChangeObjectPriority;
                        // Z index 2 puts loaded objects above the background and below the 10 and
                        // 11 that ChangeObjectPriority uses and the watermark's 10000.
                        Canvas.SetZIndex(wbobj, 2);
                    }
                    #endregion
                }
            }
            catch
            {
                // The inner catch takes every exception from building an object, so this one is
                // reached only by failures outside it, such as in the subscription lines. The
                // message shows the current object's Name.
                MessageBox.Show(string.Format(eBook.Resources.Localization.errwhenloading, wbobj.Name));
                this.Children.Remove(wbobj);
                wbobj = null;
            }

            // In transform mode the newly built objects are sized at once from bound2 and the
            // motherboard's Offset and text-section flag.
            if (Config.UsingTransform)
                ReScaling(bound2.Width, bound2.Height, (this.Parent as DefaultMotherboard).hasTextSection, (this.Parent as DefaultMotherboard).Offset.X, (this.Parent as DefaultMotherboard).Offset.Y);
        }
        #endregion

        /// <summary>
        /// Brings the sender to the front: every whiteboard child drops to 10 and the sender goes
        /// to 11. A sender that is not a whiteboard object leaves them all at 10; a null sender
        /// changes nothing.
        /// </summary>
        protected void ChangeObjectPriority(object sender, EventArgs e)
        {
            if (sender != null)
            {
                foreach (var item in this.Children)
                {
                    if (item is WhiteboardObjectBase)
                    {
                        WhiteboardObjectBase wbitem = item as WhiteboardObjectBase;
                        wbitem.Z_Index = 10;
                        Canvas.SetZIndex(wbitem, 10);
                    }
                }

                WhiteboardObjectBase objbase = sender as WhiteboardObjectBase;
                if (objbase != null)
                {
                    objbase.Z_Index = 11;
                    Canvas.SetZIndex(objbase, 11);
                }
            }
        }

        private void MouseLeftButton_Down(object sender, MouseEventArgs e)
        {

        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {

        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Forwards to WhiteboardObjectActionEvent with wbobj as sender, whatever sender came in.
        /// </summary>
        private void WhiteboardObjectAction(object sender, EventArgs e)
        {
            WhiteboardObjectActionEvent(wbobj, EventArgs.Empty);
        }

        /// <summary>
        /// Relays to ImageLoaded with a null sender, the same way the GIF path does.
        /// </summary>
        private void ImageLoadedEvent(object sender, EventArgs e)
        {
            if (this.ImageLoaded != null)
            {
                this.ImageLoaded(null, EventArgs.Empty);
            }
        }
        public System.EventArgs printevent;

        #region Page state
        /// <summary>
        /// Slice of the page, set by the motherboard that loads this section.
        /// </summary>
        public int SliceIndex { get; set; }

        /// <summary>
        /// The section element holding the Whiteboard. The motherboards keep it here when the
        /// whiteboard objects are loaded and released with the page (loadReleaseWhiteBoardObjectV2).
        /// </summary>
        public XElement thisWBxElement;

        /// <summary>
        /// The page's TextPositionList from its XML, read by the text search; null when it has none.
        /// </summary>
        public XElement TextPositionList;

        /// <summary>
        /// Set to true when a LimitedRangeObject is loaded. ReleaseWhiteBoardObject does not set it
        /// back.
        /// </summary>
        public bool HasErrorLimitArea { get; set; }

        /// <summary>
        /// Loads the whiteboard objects again from the kept section element; nothing without one.
        /// </summary>
        public void LoadWhiteboard()
        {
            // thisWBxElement must be the element that contains the Whiteboard child, as
            // LoadWhiteboard(XElement) expects.
            if (thisWBxElement != null)
                LoadWhiteboard(thisWBxElement);
        }

        /// <summary>
        /// Releases and removes every whiteboard object; the page picture stays.
        /// </summary>
        public void ReleaseWhiteBoardObject()
        {
            // ToList takes a snapshot first; removing from Children while enumerating it directly
            // would throw. Each object is released before it leaves the tree.
            foreach (WhiteboardObjectBase wbitem in this.Children.OfType<WhiteboardObjectBase>().ToList())
            {
                wbitem.Release();
                this.Children.Remove(wbitem);
            }
        }

        /// <summary>
        /// Zoomed pictures and moved windows go back to their place and size on the page.
        /// </summary>
        public void RestoreWhiteboardObjects()
        {
            // Only these three types take part; other children keep their current state.
            foreach (UIElement child in this.Children)
            {
                if (child is RotationImageObject) (child as RotationImageObject).RestoreZoom();
                else if (child is PictureScrollObject) (child as PictureScrollObject).RestoreZoom();
                else if (child is IntroductionObject) (child as IntroductionObject).RestoreState();
            }
        }

        /// <summary>
        /// Puts the page's answers and effects back to their first state: ticks and hands off,
        /// stickers and scratch pictures back, animations stopped and their groups rewound.
        /// </summary>
        public void restoreAllObject()
        {
            // The else-if chain resets at most one kind per child. The animation check is a
            // separate if, so every animatable object is stopped whatever its kind.
            foreach (UIElement child in this.Children)
            {
                if (child is InteractiveTouchRectangleObject) (child as InteractiveTouchRectangleObject).reset();
                else if (child is ShadowStickresObject) (child as ShadowStickresObject).Reset();
                else if (child is ErasingPictureObject) (child as ErasingPictureObject).ResetWriteableBitImage();
                if (child is WhiteboardObjectBase && (child as WhiteboardObjectBase).animationable())
                    (child as WhiteboardObjectBase).stopAnimation();
            }
            // Every animation group is reset as well, after the objects.
            foreach (AnimationGroup group in animationGroups)
                group.reset();
        }

        /// <summary>
        /// An exam starts on a page in its first state.
        /// </summary>
        public void startExam()
        {
            // An exam starts from the same state that restoreAllObject produces.
            restoreAllObject();
        }

        /// <summary>
        /// The page is being left: its media stop.
        /// </summary>
        public void onPageIndexChangeStart()
        {
            // Leaving a page stops its media exactly as hiding it does.
            SectionDidHide();
        }

        /// <summary>
        /// The page went out of sight: videos, attachment sounds, window media and scrolling stop.
        /// </summary>
        public void SectionDidHide()
        {
            // Each child matches at most one branch. SectionDidShow only restarts scrolling, so
            // videos, sounds and window media stay stopped when the page comes back.
            foreach (UIElement child in this.Children)
            {
                if (child is VideoObject) (child as VideoObject).Stop();
                else if (child is AdditionalFileObject) (child as AdditionalFileObject).stopAudio();
                else if (child is IntroductionObject) (child as IntroductionObject).StopMedia();
                else if (child is PictureScrollObject) (child as PictureScrollObject).StopScroll();
            }
        }

        /// <summary>
        /// The page came into sight: scrolling pictures move again.
        /// </summary>
        public void SectionDidShow()
        {
            foreach (UIElement child in this.Children)
            {
                if (child is PictureScrollObject) (child as PictureScrollObject).StartScroll();
            }
        }

        /// <summary>
        /// A sync message for one object of this page: the object whose identifier is
        /// objectIdentifier gets the content.
        /// </summary>
        public void syncWhiteBoradObject(string objectIdentifier, string content)
        {
            // Every child with that identifier gets the content, so duplicated identifiers all
            // sync.
            foreach (UIElement child in this.Children)
            {
                ISyncAbleObject syncAble = child as ISyncAbleObject;
                if (syncAble != null && syncAble.getIdentifier() == objectIdentifier)
                    syncAble.startSync(content);
            }
        }
        #endregion

        #region Attachments on the page
        /// <summary>
        /// A single-select attachment opened: the other single-select attachments close.
        /// </summary>
        internal void CallOnePictureShown(UIElement caller)
        {
            // Nothing closes unless the caller is itself a single-select attachment. Then every
            // other single-select attachment hides, and attachments without SingleSelect stay
            // open.
            AdditionalFileObject callerAddFile = caller as AdditionalFileObject;
            foreach (AdditionalFileObject ao in this.Children.OfType<AdditionalFileObject>())
            {
                if (ao != caller && ao.SingleSelect && callerAddFile != null && callerAddFile.SingleSelect)
                    ao.Hidden();
            }
        }

        /// <summary>
        /// An open attachment was clicked again: it and every other attachment of the page close.
        /// </summary>
        internal void RequestAllRelatedBack(UIElement caller)
        {
            // caller is not read: every attachment on the page, the caller included, is hidden.
            foreach (AdditionalFileObject ao in this.Children.OfType<AdditionalFileObject>())
                ao.Hidden();
        }

        /// <summary>
        /// One attachment starts its sound: the sounds of the others stop.
        /// </summary>
        internal void stopAllAdditionalMusic(AdditionalFileObject caller)
        {
            // The caller keeps playing; every other attachment on the page stops its audio.
            foreach (AdditionalFileObject ao in this.Children.OfType<AdditionalFileObject>())
            {
                if (ao != caller) ao.stopAudio();
            }
        }
        #endregion

        #region Watermarks
        /// <summary>
        /// Each watermark TextBlock is created once and kept, so later init calls update the same
        /// one instead of adding another to Children.
        /// </summary>
        private TextBlock onlineWatermark;
        private TextBlock printWatermark;

        /// <summary>
        /// A null watermark is created, added to Children and set to Z index 10000, above every
        /// whiteboard object. It is not hit-test visible, so clicks reach the objects below. Each
        /// call refreshes the text and opacity from Config and centres the text, e.g. a section of
        /// 800 by 600 with text of 300 by 64 puts it at (250, 268).
        /// </summary>
        private TextBlock CreateWatermark(TextBlock watermark)
        {
            if (watermark == null)
            {
                watermark = new TextBlock();
                watermark.IsHitTestVisible = false;
                watermark.FontSize = 48;
                watermark.Foreground = new SolidColorBrush(Colors.Gray);
                this.Children.Add(watermark);
                Canvas.SetZIndex(watermark, 10000);
            }
            watermark.Text = Config.watermarkString;
            watermark.Opacity = Config.WatermarkOpacity;
            Canvas.SetLeft(watermark, (this.Width - watermark.ActualWidth) / 2);
            Canvas.SetTop(watermark, (this.Height - watermark.ActualHeight) / 2);
            return watermark;
        }

        /// <summary>
        /// Shows the watermark text given by the page or the platform (Config.watermarkString) over
        /// the page; nothing while there is none.
        /// </summary>
        public void initailOnlineWatermark()
        {
            // Calling again after the text or opacity in Config changes updates the existing
            // watermark.
            if (!string.IsNullOrEmpty(Config.watermarkString))
                onlineWatermark = CreateWatermark(onlineWatermark);
        }

        /// <summary>
        /// Prepares the watermark that printing shows (Config.PrintWatermark); hidden until then.
        /// </summary>
        public void initailPrintWatermark()
        {
            // Needs both PrintWatermark and a non-empty text. It is collapsed right after
            // creation, so only showPrintWatermark makes it visible.
            if (Config.PrintWatermark && !string.IsNullOrEmpty(Config.watermarkString))
            {
                printWatermark = CreateWatermark(printWatermark);
                printWatermark.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Does nothing when initailPrintWatermark did not create the print watermark.
        /// </summary>
        public void showPrintWatermark()
        {
            if (printWatermark != null) printWatermark.Visibility = Visibility.Visible;
        }

        public void hidePrintWatermark()
        {
            if (printWatermark != null) printWatermark.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region Animations
        /// <summary>
        /// Replaced by each LoadXML and rewound by restoreAllObject.
        /// </summary>
        private List<AnimationGroup> animationGroups = new List<AnimationGroup>();

        /// <summary>
        /// Attribute local names mapped to their string values. When two attributes share a local
        /// name in different namespaces, the indexer keeps the later one.
        /// </summary>
        private static Dictionary<string, object> AnimationAttributes(XElement el)
        {
            Dictionary<string, object> attributes = new Dictionary<string, object>();
            foreach (XAttribute attribute in el.Attributes())
                attributes[attribute.Name.LocalName] = attribute.Value;
            return attributes;
        }

        /// <summary>
        /// Reads the page's AnimationGroup elements: their AnimationSets, each set's AnimationLists
        /// (one per whiteboard object) and each list's Animations with their paths.
        /// </summary>
        private void LoadAnimationGroups(XElement el)
        {
            // AnimationGroup elements are found at any depth, but sets, lists and animations are
            // taken only as direct children of the level above.
            animationGroups = new List<AnimationGroup>();
            foreach (XElement xGroup in el.Descendants("AnimationGroup"))
            {
                AnimationGroup group = new AnimationGroup();
                group.attributes = AnimationAttributes(xGroup);
                group.animationSetArray = new List<AnimationSet>();
                foreach (XElement xSet in xGroup.Elements("AnimationSet"))
                {
                    AnimationSet set = new AnimationSet();
                    set.setAttribute(AnimationAttributes(xSet));
                    set.animationListArray = new List<AnimationList>();
                    foreach (XElement xList in xSet.Elements("AnimationList"))
                    {
                        AnimationList list = new AnimationList();
                        list.attributes = AnimationAttributes(xList);
                        list.animationArray = new List<object>();
                        foreach (XElement xAnimation in xList.Elements("Animation"))
                        {
                            Object.Animation.Animation animation = new Object.Animation.Animation();
                            animation.attributes = AnimationAttributes(xAnimation);
                            animation.initialAnimationPaths(xAnimation);
                            list.animationArray.Add(animation);
                        }
                        set.animationListArray.Add(list);
                    }
                    group.animationSetArray.Add(set);
                }
                // maxSequence runs only once all sets are in the group;
                // playGroupPlayerObjectAnimation reads its result as the last step.
                group.maxSequence();
                animationGroups.Add(group);
            }
        }

        /// <summary>
        /// Each list of the set moves the whiteboard object it names; toFinal puts it at once where
        /// the last step ends.
        /// </summary>
        private void PlayAnimationSet(AnimationSet set, bool toFinal)
        {
            // Each list's target is the first whiteboard child with the list's identifier. Lists
            // whose object is not on the page, for example because it failed to load, are skipped.
            foreach (AnimationList list in set.animationListArray)
            {
                WhiteboardObjectBase target = this.Children.OfType<WhiteboardObjectBase>().FirstOrDefault(o => o.Identifier == list.getWhiteboardObjectIdentifier());
                if (target == null) continue;
                if (toFinal)
                    target.playAnimationWithAnimationListImmediateToFinal(list);
                else
                    target.playAnimationWithAnimationList(list);
            }
        }

        /// <summary>
        /// Sets without an Identifier attribute are passed over before getIdentifier is called.
        /// Every matching set, in any group, plays.
        /// </summary>
        private void PlayAnimationSets(string identifier, bool toFinal)
        {
            foreach (AnimationGroup group in animationGroups)
                foreach (AnimationSet set in group.animationSetArray)
                    if (set.attributes.ContainsKey("Identifier") && set.getIdentifier() == identifier)
                        PlayAnimationSet(set, toFinal);
        }

        /// <summary>
        /// Plays the matching sets step by step.
        /// </summary>
        public void playAnimationByIdentifier(string identifier)
        {
            PlayAnimationSets(identifier, false);
        }

        /// <summary>
        /// Puts the matching sets' objects straight at the end of their last step.
        /// </summary>
        public void skipAnimationByIdentifier(string identifier)
        {
            PlayAnimationSets(identifier, true);
        }

        /// <summary>
        /// Plays the next sequence step of the first group that has one left and returns true;
        /// false when every step has played, so the caller turns the page.
        /// </summary>
        public bool playGroupPlayerObjectAnimation()
        {
            // Example: group A has played 2 of 2 and is skipped; group B has played 0 of 3, so its
            // sets with sequence 1 play together, B is marked as played to 1, and true is
            // returned. A step with no matching set still counts as played.
            foreach (AnimationGroup group in animationGroups)
            {
                int next = group._animationPlayedSequence + 1;
                if (next > group._maxSequence) continue;
                foreach (AnimationSet set in group.animationSetArray)
                    if (set.getSequence() == next)
                        PlayAnimationSet(set, false);
                group.setAnimationPlayedSequence(next);
                return true;
            }
            return false;
        }
        #endregion
    }
}
