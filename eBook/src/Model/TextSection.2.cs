/*
 * Loads a text or image panel from an XML element and lays it out as a Canvas inside a
 * motherboard. LoadXML copies the attributes into fields. DrawObject then builds either a
 * read-only RichTextBox from the stored markup or a fallback Image. ReScaling sizes and places the
 * panel and that child when the parent's size changes. There are two layout modes: with
 * Config.UsingTransform, the fixed bound2 rectangle is shifted by the parent's Offset; otherwise,
 * the stored boundary is rescaled against the stored target size and written back. The XElement
 * constructor runs LoadXML before DrawObject because DrawObject reads the loaded fields.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Xml.Linq;
using eBook.Utility;

namespace eBook.Model
{
    /// <summary>
    /// Implements ISection; its content child is either rtf or img, chosen in DrawObject by whether
    /// Rtf is empty.
    /// </summary>
    public class TextSection : Canvas, ISection
    {
        #region Properties

        private string _rtf;
        public string Rtf
        {
            get { return _rtf; }
            set { _rtf = value; }
        }

        /// <summary>
        /// Backing fields for TextSectionX and TextSectionY; the layout code in this class neither
        /// reads nor writes them.
        /// </summary>
        private double ey, ez;

        public double TextSectionX
        {
            get { return ey; }
            set { ey = value; }
        }

        public double TextSectionY
        {
            get { return ez; }
            set { ez = value; }
        }

        private MediaElement _ObjMedia;

        public MediaElement ObjMedia
        {
            get { return _ObjMedia; }
            set { _ObjMedia = value; }
        }

        private string _FormatterType;

        public string FormatterType
        {
            get { return _FormatterType; }
            set { _FormatterType = value; }
        }

        private string _Identifier;

        public string Identifier
        {
            get { return _Identifier; }
            set { _Identifier = value; }
        }

        private string _TargetType;

        public string TargetType
        {
            get { return _TargetType; }
            set { _TargetType = value; }
        }

        /// <summary>
        /// Source rectangle for non-transform scaling; ReScaling overwrites it with each computed
        /// placement alongside _InitialTargetSize, so the pair describes the latest layout.
        /// </summary>
        private Rect _InitialBoundaryPoint;

        public Rect InitialBoundaryPoint
        {
            get { return _InitialBoundaryPoint; }
            set { _InitialBoundaryPoint = value; }
        }

        /// <summary>
        /// Only Width and Height are set from XML; X and Y stay zero. They are the denominators of
        /// ReScaling's ratios, so a zero width or height yields infinite or NaN scale factors.
        /// </summary>
        private Rect _InitialTargetSize;

        public Rect InitialTargetSize
        {
            get { return _InitialTargetSize; }
            set { _InitialTargetSize = value; }
        }

        private Rect _Bounds;

        public Rect Bounds
        {
            get { return _Bounds; }
            set { _Bounds = value; }
        }

        private Point _Scale;

        public Point Scale
        {
            get { return _Scale; }
            set { _Scale = value; }
        }

        private string _BackgroundImage;

        public string BackgroundImage
        {
            get { return _BackgroundImage; }
            set { _BackgroundImage = value; }
        }


        private string _Comment;

        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; }
        }

        /// <summary>
        /// When true, ReScaling ends by shrinking the panel to zero size at the origin and
        /// collapsing rtf, overriding the layout it just computed.
        /// </summary>
        protected bool _isVariablePage = false;

        public bool IsVariablePage
        {
            get { return _isVariablePage; }
            set { _isVariablePage = value; }
        }

        #endregion

        /// <summary>
        /// Filled from the XML Name attribute; ISection.Name reads the framework Name instead of
        /// this field.
        /// </summary>
        private string _Name;

        /// <summary>
        /// Parent geometry captured by Initial; ReScaling's non-transform path also overwrites the
        /// width and height with its arguments.
        /// </summary>
        private double _ParentX;
        private double _ParentY;
        private double _ParentWidth;
        private double _ParentHeight;

        private RichTextBox rtf;

        /// <summary>
        /// Full type name of the owning slice, compared in ReScaling against three names that
        /// select the bottom-band layout. It is null unless the string constructor is used, and
        /// then that layout never applies.
        /// </summary>
        protected string _procedureSliceType;

        /// <summary>
        /// Copy of the XML's initial boundary; Rect is a struct, so it stays independent of
        /// _InitialBoundaryPoint. Transform mode lays out from it, and ReScaling never changes it.
        /// </summary>
        public Rect bound2 = new Rect( );

        protected Image img = null;

        public TextSection(){ }

        public TextSection(string _sliceType){
            _procedureSliceType = _sliceType;
        }

        /// <summary>
        /// Parent is still null here, so the transform-mode ReScaling at the end of DrawObject does
        /// not run from this constructor.
        /// </summary>
        public TextSection(XElement el)
        {
            LoadXML(el);
            DrawObject( );
        }


        /// <summary>
        /// In transform mode, width and height are ignored and the geometry comes from bound2 minus
        /// the parent's Offset; the parent must then be a DefaultMotherboard, or the cast yields
        /// null and the access throws. Otherwise, the stored boundary is scaled from the last
        /// target size to width by height, with offsetX and offsetY added to the stored position
        /// first.
        /// </summary>
        public virtual void ReScaling(double width, double height, bool hasTextSection, double offsetX, double offsetY)
        {
            //縮放比例

            double _ComputeWidth;
            double _ComputeHeight;
            double _ComputeX;
            double _ComputeY;

            double _ImageWidth;

            if ( Config.UsingTransform )
            {
                _ComputeWidth = bound2.Width;
                _ComputeHeight = bound2.Height;

                _ComputeX = bound2.X - ( this.Parent as DefaultMotherboard ).Offset.X;
                _ComputeY = bound2.Y - ( this.Parent as DefaultMotherboard ).Offset.Y;

                // For these three slice types, the text becomes a full-width band over the bottom
                // tenth of the parent; a 1000 by 600 parent gives 1000 by 60 at top 540. Without a
                // text section, the panel is collapsed but keeps its bound2 size.
                if ( _procedureSliceType == "eBook.Model.FrameProcedureSlice" ||
                    _procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice" ||
                    _procedureSliceType == "eBook.Model.InteractiveProcedureSlice" )
                {
                    if ( hasTextSection )
                    {
                        _ComputeWidth = ( this.Parent as DefaultMotherboard ).Width * 1.0;
                        _ComputeHeight = ( this.Parent as DefaultMotherboard ).Height * 0.1;

                        _ComputeX = 0.0;
                        _ComputeY = ( this.Parent as DefaultMotherboard ).Height * 0.9;
                    }
                    else
                    {
                        this.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }

                this.Width = _ComputeWidth;
                this.Height = _ComputeHeight;

                SetValue(Canvas.LeftProperty, _ComputeX);
                SetValue(Canvas.TopProperty, _ComputeY);

                if ( rtf != null )
                {
                    rtf.Width = _ComputeWidth;
                    rtf.Height = _ComputeHeight;

                    rtf.SetValue(Canvas.LeftProperty, 0.0);
                    rtf.SetValue(Canvas.TopProperty, 0.0);
                }

                if ( img != null )
                {
                    _ImageWidth = 0.0;

                    double _ImageHeight = 0.0;

                    double _ImageLeft = 0.0;

                    double _ImageTop = 0.0;

                    // The image is a square of 80% of the shorter side, centered: a 400 by 100
                    // panel gives an 80 by 80 image at left 160, top 10.
                    if ( _ComputeWidth > _ComputeHeight )
                    {
                        _ImageWidth = _ImageHeight = _ComputeHeight * 0.80;
                    }
                    else
                    {
                        _ImageWidth = _ImageHeight = _ComputeWidth * 0.80;
                    }

                    img.Width = _ImageWidth;
                    img.Height = _ImageHeight;

                    _ImageLeft = ( _ComputeWidth / 2 ) - ( _ImageWidth / 2 );
                    _ImageTop = ( _ComputeHeight - _ImageHeight ) / 2;

                    img.SetValue(Canvas.LeftProperty, _ImageLeft);
                    img.SetValue(Canvas.TopProperty, _ImageTop);
                }

                // Checked last, so it overrides both the band layout and the size just assigned.
                if ( _isVariablePage )
                {
                    this.Width = 0;
                    this.Height = 0;

                    SetValue(Canvas.LeftProperty, 0.0);
                    SetValue(Canvas.TopProperty, 0.0);

                    if ( rtf != null )
                        rtf.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            else
            {
                _ParentWidth = width;
                _ParentHeight = height;

                // A zero or negative size skips the layout and leaves the panel and stored
                // rectangles untouched.
                if ( ( _ParentWidth > 0 ) && ( _ParentHeight > 0 ) )
                {
                    // Ratios against the previous target size. Example: boundary X 100 and width
                    // 200 against target width 800, resized to 1600 with offsetX 0. The width
                    // ratio 0.25 gives 400, and the X ratio 0.125 gives 200.
                    double _ScaleWidth = _InitialBoundaryPoint.Width / _InitialTargetSize.Width;
                    double _ScaleHeight = _InitialBoundaryPoint.Height / _InitialTargetSize.Height;

                    double _ScaleX = ( _InitialBoundaryPoint.X + offsetX ) / _InitialTargetSize.Width;
                    double _ScaleY = ( _InitialBoundaryPoint.Y + offsetY ) / _InitialTargetSize.Height;

                    _ComputeWidth = _ParentWidth * _ScaleWidth;
                    _ComputeHeight = _ParentHeight * _ScaleHeight;

                    _ComputeX = _ParentWidth * _ScaleX;
                    _ComputeY = _ParentHeight * _ScaleY;

                    // Writing the result back makes the next call scale from this layout; any
                    // offset becomes part of the stored position, and a later call adds its own
                    // offset on top of it.
                    _InitialBoundaryPoint.X = _ComputeX;
                    _InitialBoundaryPoint.Y = _ComputeY;

                    _InitialBoundaryPoint.Width = _ComputeWidth;
                    _InitialBoundaryPoint.Height = _ComputeHeight;

                    _InitialTargetSize.Width = width;
                    _InitialTargetSize.Height = height;

                    // Same bottom-band rule as transform mode, but based on the new target size,
                    // and without a text section the panel gets zero size instead of being
                    // collapsed.
                    if ( _procedureSliceType == "eBook.Model.FrameProcedureSlice" ||
                        _procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice" ||
                        _procedureSliceType == "eBook.Model.InteractiveProcedureSlice" )
                    {
                        if ( hasTextSection )
                        {
                            _ComputeWidth = _InitialTargetSize.Width * 1.0;
                            _ComputeHeight = _InitialTargetSize.Height * 0.1;

                            _ComputeX *= 0.0;
                            _ComputeY = _InitialTargetSize.Height * 0.9;
                        }
                        else
                        {
                            _ComputeWidth = 0.0;
                            _ComputeHeight = 0.0;
                        }
                    }

                    this.Width = _ComputeWidth;
                    this.Height = _ComputeHeight;

                    SetValue(Canvas.LeftProperty, _ComputeX);
                    SetValue(Canvas.TopProperty, _ComputeY);

                    if ( rtf != null )
                    {
                        rtf.Width = _ComputeWidth;
                        rtf.Height = _ComputeHeight;

                        rtf.SetValue(Canvas.LeftProperty, 0.0);
                        rtf.SetValue(Canvas.TopProperty, 0.0);
                    }

                    if ( img != null )
                    {
                        _ImageWidth = 0.0;

                        double _ImageHeight = 0.0;

                        double _ImageLeft = 0.0;

                        double _ImageTop = 0.0;

                        if ( _ComputeWidth > _ComputeHeight )
                        {
                            _ImageWidth = _ImageHeight = _ComputeHeight * 0.80;
                        }
                        else
                        {
                            _ImageWidth = _ImageHeight = _ComputeWidth * 0.80;
                        }

                        img.Width = _ImageWidth;
                        img.Height = _ImageHeight;

                        _ImageLeft = ( _ComputeWidth / 2 ) - ( _ImageWidth / 2 );
                        _ImageTop = ( _ComputeHeight - _ImageHeight ) / 2;

                        img.SetValue(Canvas.LeftProperty, _ImageLeft);
                        img.SetValue(Canvas.TopProperty, _ImageTop);
                    }

                    // Same final override as in transform mode, applied after the scaled layout.
                    if ( _isVariablePage )
                    {
                        this.Width = 0;
                        this.Height = 0;

                        SetValue(Canvas.LeftProperty, 0.0);
                        SetValue(Canvas.TopProperty, 0.0);

                        if ( rtf != null )
                            rtf.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }
        }


        /// <summary>
        /// Every attribute read here must be present: a missing one makes Attribute return null and
        /// .Value throw. Numbers go through Double.Parse with the current culture, so a malformed
        /// value throws FormatException.
        /// </summary>
        public void LoadXML(XElement el)
        {
            this._FormatterType = el.Attribute("FormatterType").Value;
            this._Identifier = el.Attribute("Identifier").Value;
            this._TargetType = el.Attribute("TargetType").Value;

            Rect _TempRect;

            _TempRect = new Rect
            {
                X = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Location.X").Value),
                Y = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Location.Y").Value),
                Width = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Size.Width").Value),
                Height = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Size.Height").Value)
            };
            // Both fields start from the same rectangle and diverge once non-transform ReScaling
            // rewrites _InitialBoundaryPoint.
            this._InitialBoundaryPoint = _TempRect; bound2 = _TempRect;

            _TempRect = new Rect
            {
                Width = Double.Parse(el.Attribute("InitialTargetSize.Width").Value),
                Height = Double.Parse(el.Attribute("InitialTargetSize.Height").Value)
            };
            this._InitialTargetSize = _TempRect;

            _TempRect = new Rect
            {
                X = Double.Parse(el.Attribute("Bounds.Location.X").Value),
                Y = Double.Parse(el.Attribute("Bounds.Location.Y").Value),
                Width = Double.Parse(el.Attribute("Bounds.Size.Width").Value),
                Height = Double.Parse(el.Attribute("Bounds.Size.Height").Value)
            };
            this._Bounds = _TempRect;

            Point _TempPoint;

            _TempPoint = new Point
            {
                X = Double.Parse(el.Attribute("Scale.X").Value),
                Y = Double.Parse(el.Attribute("Scale.Y").Value)
            };
            this._Scale = _TempPoint;

            this._BackgroundImage = el.Attribute("BackgroundImage").Value;
            this._Name = el.Attribute("Name").Value;
            this._Comment = el.Attribute("Comment").Value;
            // The Rtf attribute holds XAML markup, which DrawObject passes through
            // StringExtensions.MarginFilter into RichTextBox.Xaml.
            this._rtf = el.Attribute("Rtf").Value;
        }

        /// <summary>
        /// Captures the parent's Canvas position and size or, with no parent, the origin and the
        /// motherboard size from PlayControlProperty. Unset Left, Top, Width or Height on the
        /// parent come back as NaN.
        /// </summary>
        public void Initial()
        {
            if ( this.Parent != null )
            {
                _ParentX = (double) this.Parent.GetValue(Canvas.LeftProperty);
                _ParentY = (double) this.Parent.GetValue(Canvas.TopProperty);
                _ParentWidth = (double) this.Parent.GetValue(FrameworkElement.WidthProperty);
                _ParentHeight = (double) this.Parent.GetValue(FrameworkElement.HeightProperty);
            }
            else
            {
                _ParentX = 0;
                _ParentY = 0;
                _ParentWidth = PlayFunction.PlayControlProperty.MotherboardWidth;
                _ParentHeight = PlayFunction.PlayControlProperty.MotherboardHeight;
            }
        }

        /// <summary>
        /// Builds the panel's content. An empty Rtf shows an image: the named project image, or the
        /// built-in TextBackgroundImage resource when none loads, stretched to the initial boundary
        /// size. Any other Rtf becomes a read-only, transparent RichTextBox.
        /// </summary>
        public virtual void DrawObject()
        {
            this.Background = new SolidColorBrush(Colors.LightGray);

            if ( _rtf == "" )
            {
                img = null;

                BitmapImage _BitmapImage = null;

                if ( _BackgroundImage != "" )
                {
                    _BitmapImage = PlayFunction.GetProjectImage(_BackgroundImage);
                }

                if ( _BitmapImage == null )
                {
                    _BitmapImage = PlayFunction.GetProjectImage(_BackgroundImage);
                }

                if ( _BitmapImage == null )
                {
                    img = new Image( );

                    string _ImagePath = "/eBook;component/Images/TextBackgroundImage.png";

                    _BitmapImage = new BitmapImage(new Uri(_ImagePath, UriKind.Relative));

                    img.Source = _BitmapImage;
                }

                if ( _BitmapImage != null )
                {
                    img = new Image( );
                    img.Source = _BitmapImage;
                    img.Stretch = Stretch.Fill;

                    img.Width = _InitialBoundaryPoint.Width;
                    img.Height = _InitialBoundaryPoint.Height;

                    this.Children.Add(img);
                }
            }
            else
            {
                rtf = new RichTextBox( );

                string s = _rtf;

                //為了解決TxtVar前面會出現多個"\"的問題，將"\\"全部取代成"\"
                s = s.Replace("\\\\", "\\");

                rtf.Background = new SolidColorBrush(Colors.Transparent);

                if ( s != "" )
                {
                    // Shrinks each FontSize value above 8 by 8 points after truncating it to an
                    // integer; 10 is the length of the FontSize=" prefix. For example, a value of
                    // 20 becomes 12, while 8.5 truncates to 8 and stays as written.
                    int iFind = 0;
                    string sFind = "FontSize=\"";

                    while ( iFind >= 0 )
                    {
                        // Each search starts one past the previous match, so the loop keeps moving
                        // forward even after a value is shortened.
                        iFind = s.IndexOf(sFind, iFind + 1);

                        if ( iFind == -1 )
                            break;

                        int iFindEnd = s.IndexOf("\"", iFind + 10);

                        string sFontSize = s.Substring(iFind + 10, iFindEnd - iFind - 10);

                        // A non-numeric value throws FormatException here and aborts DrawObject
                        // before the box is added.
                        double dSize = Double.Parse(sFontSize);
                        int iSize = (int) dSize;

                        if ( iSize > 8 )
                        {
                            s = s.Remove(iFind + 10, iFindEnd - iFind - 10);
                            s = s.Insert(iFind + 10, ( iSize - 8 ).ToString( ));
                        }
                    }

                    rtf.Xaml = StringExtensions.MarginFilter(s);
                }

                rtf.IsReadOnly = true;

                this.Children.Add(rtf);
            }

            // Transform mode applies its layout right away when the parent is already a
            // DefaultMotherboard, since the layout reads hasTextSection from the parent.
            if ( Config.UsingTransform && this.Parent is DefaultMotherboard )
                this.ReScaling(bound2.Width, bound2.Height, ( this.Parent as DefaultMotherboard ).hasTextSection, 0.0, 0.0);
        }

        /// <summary>
        /// Plays the MediaElement assigned through ObjMedia; nothing in this class sets it, so it
        /// must be assigned first or the call throws NullReferenceException.
        /// </summary>
        public void Play()
        {
            _ObjMedia.Play();
        }

        /// <summary>
        /// Explicit ISection.Name maps to the framework element Name, not to _Name loaded from XML.
        /// </summary>
        string ISection.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
    }
}
