/*
 * A Canvas that stands in for one embedded Flash clip on a page and shows it as a still picture.
 * LoadXML fills the fields from one page element. LoadImage then sizes the canvas from the stored
 * boundary rectangle and paints either the first-frame picture named in the element or a built-in
 * icon as a stretched background. ReScaling resizes and moves the canvas in proportion to a new
 * parent size, then rewrites the stored rectangles so the next call scales from the current size.
 * ReleaseImage clears the icon's source and the ready flag on the parent board.
 */
using System;
using System.Xml.Linq;
using System.Globalization;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using eBook.Utility;
using System.Diagnostics;

namespace eBook.Model
{
    /// <summary>
    /// Holds both the placement read from XML and the WPF image objects built from it; the three
    /// image fields below are filled by LoadImage.
    /// </summary>
    public class FlashSection:Canvas
    {

        protected string _AudioData;
        protected string _AudioFileName;
        protected string _BackgroundImage;
        protected Rect _Bounds;
        protected string _Comment;
        protected string _FormatterType;
        protected string _Identifier;
        /// <summary>
        /// Clip rectangle measured in the space of _InitialTargetSize. LoadXML sets it, and after
        /// each ReScaling it holds the scaled position and size instead.
        /// </summary>
        protected Rect _InitialBoundaryPoint;
        /// <summary>
        /// Page size that _InitialBoundaryPoint is measured against; only Width and Height are
        /// used, and ReScaling replaces them with the latest parent size.
        /// </summary>
        protected Rect _InitialTargetSize;
        protected bool _IsPlaying;
        protected string _Name;
        protected double _ParentHeight;
        protected double _ParentWidth;
        protected double _ParentX;
        protected double _ParentY;

        protected Point _Scale;
        protected string _TargetType;        
        protected string _SwfData;
        protected string _SwfFileName;
        protected string _SwfFileNameMapping;

        protected string _BackgroundImageFilename;
        protected string _FlashFileNameMapping;


        public string FormatterType
        {
            get { return _FormatterType; }
            set { _FormatterType= value; }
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

        public string SwfFileName
        {
            get { return _SwfFileName; }
            set { _SwfFileName = value; }

        }

        public string SwfData
        {
            get { return _SwfData; }
            set { _SwfData = value; }
        }

        public string SwfFileNameMapping
        {
            get { return _SwfFileNameMapping; }
            set { _SwfFileNameMapping = value; }
        }
        public string BackgroundImageFilename
        {
            get { return _BackgroundImageFilename; }
            set { _BackgroundImageFilename = value; }

        }

        /// <summary>
        /// Built-in icon, created on every LoadImage call and used as the background only when no
        /// first-frame image was built.
        /// </summary>
        protected BitmapImage pic = null;
        protected BitmapImage fisrtFrameImage = null;
        protected ImageBrush imageBrush = null;

        public FlashSection()
        {
        }


		/// <summary>
		/// Keeps the clip's position and size as the same fractions of a new parent of width by
		/// height. Example: a boundary with X 100 and Width 200 on a stored target width of 800
		/// gives fractions 0.125 and 0.25; for a new width of 1600 and offsetX 10 the canvas
		/// becomes 400 wide with its left edge at 210.
		/// </summary>
		public virtual void ReScaling(double width, double height, bool hasTextSection, double offsetX, double offsetY)
		{

            _ParentWidth = width;
            _ParentHeight = height;            
           
            // The fractions must be taken before the stored rectangles are overwritten below, or
            // they would be measured against the new size.
            double tempscaleX =_InitialBoundaryPoint.Width / _InitialTargetSize.Width;
            double tempscaleY =_InitialBoundaryPoint.Height / _InitialTargetSize.Height;
            double tempScaleLeft = _InitialBoundaryPoint.X / _InitialTargetSize.Width;
            double tempScaleTop = _InitialBoundaryPoint.Y / _InitialTargetSize.Height;

            double tempWidth = _ParentWidth * tempscaleX ;
            double tempHeight = _ParentHeight * tempscaleY ;

            this.Width = tempWidth;
            this.Height = tempHeight;
             
            // The offset is added after scaling, so it is not scaled by the new parent size.
            double templeft = _ParentWidth * tempScaleLeft + offsetX;
            double temptop = _ParentHeight * tempScaleTop + offsetY;
            // The stored position includes the offset, so on the next call it becomes part of the
            // fraction and is scaled along with the rest.
            _InitialBoundaryPoint.X = templeft;
            _InitialBoundaryPoint.Y = temptop;

            _InitialBoundaryPoint.Width = tempWidth;
            _InitialBoundaryPoint.Height = tempHeight;

            // Storing the new parent size makes the next call scale relative to this one; X and Y
            // of this rectangle are left as they were.
            _InitialTargetSize.Width = width;
            _InitialTargetSize.Height = height;

            // The position is applied only when both coordinates are not negative, so a clip
            // at a negative place keeps its previous Canvas position while its size still
            // changes.
            if (templeft >= 0 && temptop >= 0)
            {
                this.SetValue(Canvas.LeftProperty, templeft);
                this.SetValue(Canvas.TopProperty, temptop);
            
            }


			
		}

        /// <summary>
        /// Reads placement, scale and file details from one page element. Every attribute except
        /// FlashFirstFrameimage is required, and a missing one fails here before later fields are
        /// set. Numbers are parsed with the invariant culture.
        /// </summary>
        public void LoadXML(XElement el)
        {
            // Each lookup is done before its field is assigned, so fields read earlier keep their
            // new values if a later attribute is missing.
            _FormatterType = el.Attribute("FormatterType").Value;
            _Identifier = el.Attribute("Identifier").Value; 
           
            _TargetType = el.Attribute("TargetType").Value;


            Rect tempRect = new Rect{
                X = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Location.X").Value, CultureInfo.InvariantCulture),
                Y = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Location.Y").Value, CultureInfo.InvariantCulture),
                    Width=Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Size.Width").Value, CultureInfo.InvariantCulture),
                    Height=Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Size.Height").Value, CultureInfo.InvariantCulture)
                };
            _InitialBoundaryPoint = tempRect;


            // Only the target's size is read; its X and Y stay zero.
            tempRect = 
                new Rect {        
                    Width = Double.Parse(el.Attribute("InitialTargetSize.Width").Value, CultureInfo.InvariantCulture),
                    Height = Double.Parse(el.Attribute("InitialTargetSize.Height").Value, CultureInfo.InvariantCulture)
                    };
               
            _InitialTargetSize = tempRect;
            
            
            
            // The current bounds are stored in _Bounds, separately from the initial boundary
            // rectangle that ReScaling works from.
            tempRect = 
                new Rect { 
                X=Double.Parse(el.Attribute("Bounds.Location.X").Value, CultureInfo.InvariantCulture),
                Y = Double.Parse(el.Attribute("Bounds.Location.Y").Value, CultureInfo.InvariantCulture),
                Width = Double.Parse(el.Attribute("Bounds.Size.Width").Value, CultureInfo.InvariantCulture),
                Height = Double.Parse(el.Attribute("Bounds.Size.Height").Value, CultureInfo.InvariantCulture)
                    };


            _Bounds = tempRect;

            Point tempPt = new Point
                {
                    X=Double.Parse(el.Attribute("Scale.X").Value, CultureInfo.InvariantCulture),
                    Y = Double.Parse(el.Attribute("Scale.Y").Value, CultureInfo.InvariantCulture)                    
                    };
            _Scale = tempPt;
            
            _BackgroundImage = el.Attribute("BackgroundImage").Value;
            _Name = el.Attribute("Name").Value;
            _Comment = el.Attribute("Comment").Value;

            _SwfFileName = el.Attribute("SwfFileName").Value;
            _SwfData = el.Attribute("SwfData").Value;
            _SwfFileNameMapping = el.Attribute("SwfFileNameMapping").Value;

            // This attribute is optional. The empty string it falls back to makes LoadImage skip
            // building the first-frame image.
            if (el.Attribute("FlashFirstFrameimage") != null)
                _BackgroundImageFilename = el.Attribute("FlashFirstFrameimage").Value;
            else
                _BackgroundImageFilename = String.Empty;


        }

        public void DrawObject()
        {
        }

        /// <summary>
        /// Resets the canvas to the parent's top-left corner at the loaded boundary size and paints
        /// its background. It should run after LoadXML has filled the rectangle, and ReScaling is
        /// needed afterwards to move the canvas into place.
        /// </summary>
        public void LoadImage()
        {

            // Any child elements are removed, so only the background brush shows.
            this.Children.Clear();

               // Pack URI relative to the application's own component resources.
               string path = "/eBook;component/Images/EBOOK_FLASHICON1.png";
                pic = new BitmapImage(new Uri(path, UriKind.Relative));

             
           

            string fullpath = string.Empty;

            // The first-frame picture is built only when LoadXML found a file name.
            if (!string.IsNullOrEmpty(BackgroundImageFilename))
            {
                fullpath = Config.GetResourceURI(BackgroundImageFilename).ToString();

                fisrtFrameImage = new BitmapImage();
               
                    // The resolved address is treated as a relative URI when it starts with a
                    // slash, and as an absolute one otherwise.
                    fisrtFrameImage.UriSource =
                   (fullpath.Substring(0, 1) == "/" ?
                   new Uri(fullpath, UriKind.Relative) :
                   new Uri(fullpath, UriKind.Absolute));
            
            }


            // Position is reset to zero here; ReScaling is what applies the real Left and Top.
            this.SetValue(Canvas.LeftProperty, 0.0);
            this.SetValue(Canvas.TopProperty, 0.0);


            this.Height = _InitialBoundaryPoint.Height;
            this.Width= _InitialBoundaryPoint.Width;
            // Plain fill set first, then replaced below when an image brush is made.
            this.Background = new SolidColorBrush(Colors.LightGray);

            // The first-frame picture takes priority over the icon. Stretch.Fill ignores aspect
            // ratio, so either image fills the clip rectangle exactly.
            if (fisrtFrameImage == null)
            {
                if (pic != null)
                {
                    imageBrush = new ImageBrush() { ImageSource = pic };
                    imageBrush.Stretch = Stretch.Fill;
                    this.Background = imageBrush;
                }
            }
            else
            {
                imageBrush = new ImageBrush() { ImageSource = fisrtFrameImage };
                imageBrush.Stretch = Stretch.Fill;
                this.Background = imageBrush;
            
            }
        }

        /// <summary>
        /// Drops the icon's source and sets ImageReady to false on the parent board, so the parent
        /// must be a DefaultMotherboard.
        /// </summary>
        public void ReleaseImage() {

            if (pic != null)
            {
                // Debug output combining the parent's SliceIndex and this canvas's Tag, written
                // only when an icon exists.
                System.Diagnostics.Debug.WriteLine("rem"+(this.Parent as DefaultMotherboard).SliceIndex + this.Tag);
                pic.UriSource = null;
            }

            (this.Parent as DefaultMotherboard).ImageReady = false;

                 
        }
    }
}
