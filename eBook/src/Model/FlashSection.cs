/*
 * Represents a Flash area on a page as a Canvas whose position and size follow its parent. LoadXML
 * reads the area's identity, its starting rectangle, the reference size that rectangle was
 * measured against, the scale and the file names from the attributes of one XML element. ReScaling
 * turns the starting rectangle into ratios of the reference size, applies them to a new parent
 * width and height, and stores the result as the new baseline. LoadImage fills the canvas
 * background with either a first-frame picture or a built-in icon. ReleaseImage clears the icon's
 * source and tells the parent DefaultMotherboard that its image is no longer ready.
 */
using System;
using System.Diagnostics;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using eBook.Utility;

namespace eBook.Model
{
    /// <summary>
    /// LoadXML fills the fields, and the matching properties read them; ReScaling also rewrites the
    /// geometry fields.
    /// </summary>
    public class FlashSection : Canvas
    {
        protected string _AudioData;
        /// <summary>
        /// 音頻檔名
        /// </summary>
        protected string _AudioFileName;
        /// <summary>
        /// 背景圖片
        /// </summary>
        protected string _BackgroundImage;
        /// <summary>
        /// 區塊物件
        /// </summary>
        protected Rect _Bounds;
        /// <summary>
        /// 備註文字
        /// </summary>
        protected string _Comment;
        protected string _FormatterType;
        protected string _Identifier;
        /// <summary>
        /// Position and size of the area, measured in the space given by _InitialTargetSize;
        /// LoadXML sets it from the file, and every ReScaling call replaces it with the scaled
        /// values.
        /// </summary>
        protected Rect _InitialBoundaryPoint;
        /// <summary>
        /// Reference width and height for _InitialBoundaryPoint; only Width and Height are read,
        /// and ReScaling sets them to the last parent size it was given.
        /// </summary>
        protected Rect _InitialTargetSize;
        /// <summary>
        /// 播放中
        /// </summary>
        protected bool _IsPlaying;
        /// <summary>
        /// 控制項名稱
        /// </summary>
        protected string _Name;
        /// <summary>
        /// 父物件的高度
        /// </summary>
        protected double _ParentHeight;
        /// <summary>
        /// 父物件的寬度
        /// </summary>
        protected double _ParentWidth;
        /// <summary>
        /// 父物件的X軸
        /// </summary>
        protected double _ParentX;
        /// <summary>
        /// 父物件的Y軸
        /// </summary>
        protected double _ParentY;
        /// <summary>
        /// 縮放大小
        /// </summary>
        protected Point _Scale;
        /// <summary>
        /// 物件類型
        /// </summary>
        protected string _TargetType;
        protected string _SwfData;
        protected string _SwfFileName;
        protected string _SwfFileNameMapping;
        protected string _BackgroundImageFilename;
        protected string _FlashFileNameMapping;

        public string FormatterType
        {
            set { _FormatterType = value; }
            get { return _FormatterType; }
        }
        public string Identifier
        {
            set { _Identifier = value; }
            get { return _Identifier; }
        }
        public string TargetType
        {
            set { _TargetType = value; }
            get { return _TargetType; }
        }
        public Rect InitialBoundaryPoint
        {
            set { _InitialBoundaryPoint = value; }
            get { return _InitialBoundaryPoint; }
        }
        public Rect InitialTargetSize
        {
            set { _InitialTargetSize = value; }
            get { return _InitialTargetSize; }
        }
        public Point Scale
        {
            set { _Scale = value; }
            get { return _Scale; }
        }
        public string BackgroundImage
        {
            set { _BackgroundImage = value; }
            get { return _BackgroundImage; }
        }
        public string Name
        {
            set { _Name = value; }
            get { return _Name; }
        }
        public string Comment
        {
            set { _Comment = value; }
            get { return _Comment; }
        }
        public string SwfFileName
        {
            set { _SwfFileName = value; }
            get { return _SwfFileName; }
        }
        public string SwfData
        {
            set { _SwfData = value; }
            get { return _SwfData; }
        }
        public string SwfFileNameMapping
        {
            set { _SwfFileNameMapping = value; }
            get { return _SwfFileNameMapping; }
        }

        public string BackgroundImageFilename
        {
            set { _BackgroundImageFilename = value; }
            get { return _BackgroundImageFilename; }
        }

        protected BitmapImage pic = null;
        /// <summary>
        /// Picture shown in place of the Flash content; nothing here resets it to null, so a value
        /// set by an earlier LoadImage call stays.
        /// </summary>
        protected BitmapImage fisrtFrameImage = null;
        protected ImageBrush imageBrush = null;






        public FlashSection()
            : base()
        {
        }
        /// <summary>
        /// Works in ratios so the area keeps its share of the parent. Example: a boundary X of 100
        /// and width of 200 against a target width of 800 give rateX 0.125 and rateWidth 0.25; with
        /// a new width of 400 and offsetX 10, Width becomes 100 and X becomes 60.
        /// </summary>
        public virtual void ReScaling(double width, double height, bool hasTextSection, double offsetX, double offsetY)
        {
            _ParentWidth = width;
            _ParentHeight = height;
            // A zero width or height in _InitialTargetSize makes these ratios infinite or NaN,
            // because this is double division.
            double rateWidth = _InitialBoundaryPoint.Width / _InitialTargetSize.Width;
            double rateHeight = _InitialBoundaryPoint.Height / _InitialTargetSize.Height;
            double rateX = _InitialBoundaryPoint.X / _InitialTargetSize.Width;
            double rateY = _InitialBoundaryPoint.Y / _InitialTargetSize.Height;
            double scaleWidth = _ParentWidth * rateWidth;
            double scaleHeight = _ParentHeight * rateHeight;
            this.Width = scaleWidth;
            this.Height = scaleHeight;
            double scaleX = (_ParentWidth * rateX) + offsetX;
            double scaleY = (_ParentHeight * rateY) + offsetY;
            // Writing the scaled rectangle and the new parent size back keeps the ratios the same
            // for the next call. The stored X and Y include offsetX and offsetY, so a later call
            // measures its ratio from that shifted position.
            _InitialBoundaryPoint.X = scaleX;
            _InitialBoundaryPoint.Y = scaleY;
            _InitialBoundaryPoint.Width = scaleWidth;
            _InitialBoundaryPoint.Height = scaleHeight;
            _InitialTargetSize.Width = width;
            _InitialTargetSize.Height = height;
            // If either coordinate is negative, the position is not changed and the area keeps
            // its previous Canvas.Left and Canvas.Top. The size above is still applied.
            if (scaleX >= 0 && scaleY >= 0)
            {
                this.SetValue(Canvas.LeftProperty, scaleX);
                this.SetValue(Canvas.TopProperty, scaleY);
            }

        }
        /// <summary>
        /// Every attribute read with .Value, except FlashFirstFrameimage, must exist, or a
        /// NullReferenceException is thrown. Numbers are parsed with
        /// PlayFunction.CurrentCultureInfo, so their decimal separator must match that culture, or
        /// Double.Parse throws a FormatException.
        /// </summary>
        public void LoadXML(XElement el)
        {
            _FormatterType = el.Attribute("FormatterType").Value;
            _Identifier = el.Attribute("Identifier").Value;
            _TargetType = el.Attribute("TargetType").Value;

            Rect r = new Rect();
            r.X = Double.Parse(
                el.Attribute("InitialBoundaryPoint.Bounds.Location.X").Value, PlayFunction.CurrentCultureInfo);

            r.Y = Double.Parse(
                el.Attribute("InitialBoundaryPoint.Bounds.Location.Y").Value, PlayFunction.CurrentCultureInfo);

            r.Width = Double.Parse(
                el.Attribute("InitialBoundaryPoint.Bounds.Size.Width").Value, PlayFunction.CurrentCultureInfo);

            r.Height = Double.Parse(
                el.Attribute("InitialBoundaryPoint.Bounds.Size.Height").Value, PlayFunction.CurrentCultureInfo);

            _InitialBoundaryPoint = r;

            // Only Width and Height are read for the target size; its X and Y stay 0.
            r = new Rect();

            r.Width = Double.Parse(
                el.Attribute("InitialTargetSize.Width").Value, PlayFunction.CurrentCultureInfo);

            r.Height = Double.Parse(
                el.Attribute("InitialTargetSize.Height").Value, PlayFunction.CurrentCultureInfo);

            _InitialTargetSize = r;
            // _Bounds is read separately from _InitialBoundaryPoint, and ReScaling does not change
            // it.
            r = new Rect();
            r.X = Double.Parse(
                el.Attribute("Bounds.Location.X").Value, PlayFunction.CurrentCultureInfo);

            r.Y = Double.Parse(
                el.Attribute("Bounds.Location.Y").Value, PlayFunction.CurrentCultureInfo);

            r.Width = Double.Parse(
                el.Attribute("Bounds.Size.Width").Value, PlayFunction.CurrentCultureInfo);

            r.Height = Double.Parse(
                el.Attribute("Bounds.Size.Height").Value, PlayFunction.CurrentCultureInfo);

            _Bounds = r;
            Point p = new Point();
            p.X = Double.Parse(
                el.Attribute("Scale.X").Value, PlayFunction.CurrentCultureInfo);

            p.Y = Double.Parse(
                el.Attribute("Scale.Y").Value, PlayFunction.CurrentCultureInfo);

            _Scale = p;

            // String attributes are stored as given, so an empty attribute becomes an empty string
            // rather than null.
            _BackgroundImage = el.Attribute("BackgroundImage").Value;
            _Name = el.Attribute("Name").Value;
            _Comment = el.Attribute("Comment").Value;
            _SwfFileName = el.Attribute("SwfFileName").Value;
            _SwfData = el.Attribute("SwfData").Value;
            _SwfFileNameMapping = el.Attribute("SwfFileNameMapping").Value;
            // This attribute is optional; when it is missing, the empty name makes LoadImage skip
            // loading a first-frame picture.
            if (el.Attribute("FlashFirstFrameimage") != null)
            {
                _BackgroundImageFilename = el.Attribute("FlashFirstFrameimage").Value;
            }
            else
                _BackgroundImageFilename = string.Empty;
        }
        public void DrawObject()
        {
        }

        /// <summary>
        /// Call after LoadXML, because the size comes from _InitialBoundaryPoint. It puts the area
        /// at 0,0; ReScaling is the method here that sets the scaled position.
        /// </summary>
        public void LoadImage()
        { 
            this.Children.Clear();

            String imageUrl = "/eBook;component/Images/EBOOK_FLASHICON1.png";
            pic = new BitmapImage(new Uri(imageUrl, UriKind.Relative));

            string firstFrameImagName = string.Empty;
            if (!string.IsNullOrEmpty(BackgroundImageFilename))
            {
                firstFrameImagName = Config.GetResourceURI(BackgroundImageFilename).ToString();
                fisrtFrameImage = new BitmapImage();
                // A URI string that starts with "/" is treated as relative to the application, and
                // any other string as absolute.
                fisrtFrameImage.UriSource = firstFrameImagName.Substring(0, 1) == "/" ? new Uri(firstFrameImagName, UriKind.Relative) : new Uri(firstFrameImagName, UriKind.Absolute);
            }

            this.SetValue(Canvas.LeftProperty, 0.0);
            this.SetValue(Canvas.TopProperty, 0.0);
            this.Height = _InitialBoundaryPoint.Height;
            this.Width = _InitialBoundaryPoint.Width;
            // Gray is only a fallback. It is replaced right below when pic or fisrtFrameImage is
            // set, and pic was just assigned, so in this method the icon or the first frame always
            // becomes the background.
            this.Background = new SolidColorBrush(Colors.LightGray);
            // The first-frame picture takes priority over the icon. Stretch.Fill stretches either
            // image to the area's exact width and height, even if that changes its proportions.
            if (fisrtFrameImage == null)
            { 
                if (pic != null)
                {
                    imageBrush = new ImageBrush { ImageSource = pic };
                    imageBrush.Stretch = Stretch.Fill;
                    this.Background = imageBrush;
                }
            }
            else 
            {
                imageBrush = new ImageBrush { ImageSource = fisrtFrameImage };
                imageBrush.Stretch = Stretch.Fill;
                this.Background = imageBrush;
            }
        }

        /// <summary>
        /// Expects Parent to be a DefaultMotherboard. Only pic has its UriSource cleared;
        /// fisrtFrameImage and the background brush stay as they are.
        /// </summary>
        public void ReleaseImage()
        {
            //資源釋放RELEASE
            if (pic != null)
            {
                // Logs the parent's SliceIndex and this area's Tag, to trace which slice released
                // its image.
                Debug.WriteLine("rem"+((Parent as DefaultMotherboard).SliceIndex)+Tag);
                pic.UriSource = null;
            }
            (Parent as DefaultMotherboard).ImageReady = false;
        }
    }
}
