/*
 * A canvas that shows one text area of a page, either as rich text or as an image, and fits it to
 * its parent. LoadXML reads the saved geometry, names and Rtf markup from attributes. DrawObject
 * then builds a RichTextBox when Rtf is non-empty, or an Image otherwise. ReScaling later sets the
 * sizes and positions of the canvas and its child, in one of two modes chosen by
 * Config.UsingTransform. In one mode it lays out from bound2 relative to a DefaultMotherboard
 * parent. In the other it rescales the stored initial bounds to a new parent size and keeps the
 * result for the next call.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using eBook.Utility;

namespace eBook.Model
{
    public class TextSection : Canvas, ISection
    {
        private string _BackgroundImage;
        private Rect _Bounds;
        private string _Comment;
        private string _FormatterType;
        private string _Identifier;
        /// <summary>
        /// This holds the position and size as saved, measured against _InitialTargetSize. The
        /// non-transform ReScaling overwrites both fields, so each call scales from the previous
        /// result.
        /// </summary>
        private Rect _InitialBoundaryPoint;
        private Rect _InitialTargetSize;
        private string _Name;
        private double _ParentHeight;
        private double _ParentWidth;
        private double _ParentX;
        private double _ParentY;
        private Point _Scale;
        private string _TargetType;
        private MediaElement _ObjMedia;
        private string _rtf;
        /// <summary>
        /// DrawObject creates this only when Rtf text is present and leaves it null otherwise,
        /// which is why ReScaling checks it.
        /// </summary>
        private RichTextBox rtf;
        /// <summary>
        /// When true, ReScaling shrinks the section to zero size at the origin and hides the rich
        /// text.
        /// </summary>
        protected bool _isVariablePage = false;
        /// <summary>
        /// This is the layout rectangle for the transform mode of ReScaling. LoadXML sets it to a
        /// copy of the initial bounds. Because Rect is a struct, later changes to
        /// _InitialBoundaryPoint do not reach it.
        /// </summary>
        public Rect bound2 = new Rect();

        /// <summary>
        /// This is the full type name of the owning procedure slice. ReScaling compares it against
        /// three names to choose the bottom-strip layout.
        /// </summary>
        protected string _procedureSliceType;
        /// <summary>
        /// DrawObject sets this only on the image path; it stays null when rich text is shown.
        /// </summary>
        protected Image img = null;

        public TextSection() {
        }

        public TextSection(string _sliceType) {
            this._procedureSliceType = _sliceType;
        }

        /// <summary>
        /// A new element has no parent yet, so the ReScaling call at the end of DrawObject does not
        /// run here. This constructor also leaves _procedureSliceType unset.
        /// </summary>
        public TextSection(XElement el) {
            LoadXML(el);
            DrawObject();
        }

        public string Rtf {
            get { return _rtf; }
            set { _rtf = value; }
        }

        private double fy = 0.0;
        public double TextSectionX {
            get { return fy; }
            set { fy = value; }
        }

        private double fz = 0.0;
        public double TextSectionY {
            get { return fz; }
            set { fz = value; }
        }

        public MediaElement ObjMedia {
            get { return _ObjMedia; }
            set { _ObjMedia = value; }
        }

        public string FormatterType {
            get { return _FormatterType; }
            set { _FormatterType = value; }
        }

        public string Identifier {
            get { return _Identifier; }
            set { _Identifier = value; }
        }

        public string TargetType {
            get { return _TargetType; }
            set { _TargetType = value; }
        }

        public Rect InitialBoundaryPoint {
            get { return _InitialBoundaryPoint; }
            set { _InitialBoundaryPoint = value; }
        }

        public Rect InitialTargetSize {
            get { return _InitialTargetSize; }
            set { _InitialTargetSize = value; }
        }

        public Rect Bounds {
            get { return _Bounds; }
            set { _Bounds = value; }
        }

        public Point Scale {
            get { return _Scale; }
            set { _Scale = value; }
        }

        public string BackgroundImage {
            get { return _BackgroundImage; }
            set { _BackgroundImage = value; }
        }

        public string Comment {
            get { return _Comment; }
            set { _Comment = value; }
        }

        public bool IsVariablePage {
            get { return _isVariablePage; }
            set { _isVariablePage = value; }
        }

        #region ISection 成員

        /// <summary>
        /// Under Config.UsingTransform the rectangle comes from bound2, shifted by the Offset of
        /// the parent DefaultMotherboard. Otherwise it is derived from the width and height
        /// arguments. In both modes the image child becomes a centred square whose side is 80% of
        /// the shorter side.
        /// </summary>
        public virtual void ReScaling(double width, double height, bool hasTextSection, double offsetX, double offsetY) {
            if (Config.UsingTransform) {
                double w = bound2.Width;
                double h = bound2.Height;
                // Here the parent must be a DefaultMotherboard; with any other parent the as-cast
                // gives null.
                double x = bound2.X - ((base.Parent as DefaultMotherboard).Offset.X);
                double y = bound2.Y - ((base.Parent as DefaultMotherboard).Offset.Y);

                // These three slice types get a strip along the bottom: full parent width, a tenth
                // of its height, placed 90% of the way down. Example: an 800x600 parent gives an
                // 800x60 strip at (0, 540). Without a text section the canvas is collapsed
                // instead, though its size is still set below.
                if (_procedureSliceType == "eBook.Model.FrameProcedureSlice" || _procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice" || _procedureSliceType == "eBook.Model.InteractiveProcedureSlice") {
                    if (hasTextSection) {
                        w = ((base.Parent as DefaultMotherboard as FrameworkElement).Width);
                        h = ((base.Parent as DefaultMotherboard as FrameworkElement).Height) * 0.1;
                        x = 0;
                        y = ((base.Parent as DefaultMotherboard as FrameworkElement).Height) * 0.9;
                    } else {
                        base.Visibility = System.Windows.Visibility.Collapsed;
                    }

                }
                this.Width = w;
                this.Height = h;
                this.SetValue(Canvas.LeftProperty, x);
                this.SetValue(Canvas.TopProperty, y);

                if (rtf != null) {
                    rtf.Width = w;
                    rtf.Height = h;
                    // The rich text fills the whole canvas, so it sits at the canvas origin.
                    rtf.SetValue(Canvas.LeftProperty, 0.0);
                    rtf.SetValue(Canvas.TopProperty, 0.0);
                }

                if (img != null) {
                    double w2 = 0;
                    double h2 = 0;
                    double x2 = 0;
                    double y2 = 0;

                    // Example: w=800 and h=60 give a side of 48, a left of (400 - 24) = 376 and a
                    // top of (60 - 48) / 2 = 6.
                    if (w > h) {
                        w2 = h2 = h * 0.8;
                    } else {
                        w2 = h2 = w * 0.8;
                    }
                    img.Width = w2;
                    img.Height = h2;

                    x2 = (w / 2) - (w2 / 2);
                    y2 = ((h) - (h2)) / 2;

                    img.SetValue(Canvas.LeftProperty, x2);
                    img.SetValue(Canvas.TopProperty, y2);
                }


                // This check comes after all other layout, so it overrides every size set above.
                if (_isVariablePage == true) {
                    this.Width = 0;
                    this.Height = 0;
                    this.SetValue(Canvas.LeftProperty, (double)0.0);
                    this.SetValue(Canvas.TopProperty, (double)0.0);
                    if (rtf != null) {
                        rtf.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
                } else {
                // The layout only changes when both parent dimensions are positive.
                _ParentWidth = width;
                _ParentHeight = height;
                if (_ParentWidth > 0 && _ParentHeight > 0) {
                    // Bounds become fractions of the old target size. Example: bounds (100, 50,
                    // 200, 100) in an 800x600 target, rescaled to 400x300 with zero offsets, give
                    // IW 0.25, IH 1/6, X 0.125 and Y 1/12. The result is 100x50 at (50, 25).
                    double IW = _InitialBoundaryPoint.Width / _InitialTargetSize.Width;
                    double IH = _InitialBoundaryPoint.Height / _InitialTargetSize.Height;
                    // The offsets are added in the old target's units before conversion to a
                    // fraction.
                    double X = (_InitialBoundaryPoint.X + offsetX) / _InitialTargetSize.Width;
                    double Y = (_InitialBoundaryPoint.Y + offsetY) / _InitialTargetSize.Height;
                    double ParentItemW = _ParentWidth * IW;
                    double ParentItemH = _ParentHeight * IH;
                    double ParentItemX = _ParentWidth * X;
                    double ParentItemY = _ParentHeight * Y;
                    // Storing the result and the new target size makes the next call scale from
                    // this state rather than from the loaded one.
                    _InitialBoundaryPoint.X = ParentItemX;
                    _InitialBoundaryPoint.Y = ParentItemY;
                    _InitialBoundaryPoint.Width = ParentItemW;
                    _InitialBoundaryPoint.Height = ParentItemH;
                    _InitialTargetSize.Width = width;
                    _InitialTargetSize.Height = height;
                    // This is the same bottom-strip rule as in the transform mode. Without a text
                    // section, however, the size becomes zero instead of the canvas being
                    // collapsed.
                    if (_procedureSliceType == "eBook.Model.FrameProcedureSlice" || _procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice" || _procedureSliceType == "eBook.Model.InteractiveProcedureSlice") {
                        if (hasTextSection) {
                            ParentItemW = _InitialTargetSize.Width * 1;
                            ParentItemH = _InitialTargetSize.Height * 0.1;
                            ParentItemX = ParentItemX * 0;
                            ParentItemY = _InitialTargetSize.Height * 0.9;
                        } else {
                            ParentItemW = 0;
                            ParentItemH = 0;
                        }
                    }
                    this.Width = ParentItemW;
                    this.Height = ParentItemH;
                    this.SetValue(Canvas.LeftProperty, ParentItemX);
                    this.SetValue(Canvas.TopProperty, ParentItemY);

                    if (rtf != null) {
                        rtf.Width = ParentItemW;
                        rtf.Height = ParentItemH;
                        rtf.SetValue(Canvas.LeftProperty, 0.0);
                        rtf.SetValue(Canvas.TopProperty, 0.0);
                    }

                    if (img != null) {
                        double w2 = 0;
                        double h2 = 0;
                        double x2 = 0;
                        double y2 = 0;

                        // The image gets the same centred 80% square as in the transform mode,
                        // based on the computed size.
                        if (ParentItemW > ParentItemH) {
                            w2 = h2 = ParentItemH * 0.8;
                        } else {
                            w2 = h2 = ParentItemW * 0.8;
                        }
                        img.Width = w2;
                        img.Height = h2;

                        x2 = ParentItemW / 2 - w2 / 2;
                        y2 = (ParentItemH - h2) / 2;

                        img.SetValue(Canvas.LeftProperty, x2);
                        img.SetValue(Canvas.TopProperty, y2);
                    }

                    if (_isVariablePage == true) {
                        this.Width = 0;
                        this.Height = 0;
                        this.SetValue(Canvas.LeftProperty, (double)0.0);
                        this.SetValue(Canvas.TopProperty, (double)0.0);
                        if (rtf != null) {
                            rtf.Visibility = System.Windows.Visibility.Collapsed;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// A missing attribute makes Attribute return null and .Value throw, so every attribute
        /// read here must be present. Numbers are parsed with PlayFunction.CurrentCultureInfo, so
        /// their decimal separator must match that culture.
        /// </summary>
        public void LoadXML(XElement el) {
            _FormatterType = el.Attribute("FormatterType").Value;
            _Identifier = el.Attribute("Identifier").Value;
            _TargetType = el.Attribute("TargetType").Value;    
            
            Rect _InitialBoundaryPoint = new Rect() {
                X = double.Parse((el.Attribute("InitialBoundaryPoint.Bounds.Location.X").Value), PlayFunction.CurrentCultureInfo),
                Y = double.Parse((el.Attribute("InitialBoundaryPoint.Bounds.Location.Y").Value), PlayFunction.CurrentCultureInfo),
                Width = double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Size.Width").Value, PlayFunction.CurrentCultureInfo),
                Height = double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Size.Height").Value, PlayFunction.CurrentCultureInfo)
            };
            this._InitialBoundaryPoint = _InitialBoundaryPoint;
            bound2 = _InitialBoundaryPoint;

            Rect _InitialTargetSize = new Rect() {
                Width = double.Parse(el.Attribute("InitialTargetSize.Width").Value, PlayFunction.CurrentCultureInfo),
                Height = double.Parse(el.Attribute("InitialTargetSize.Height").Value, PlayFunction.CurrentCultureInfo)
            };
            this._InitialTargetSize = _InitialTargetSize;

            Rect _Bounds = new Rect() {
                X = double.Parse(el.Attribute("Bounds.Location.X").Value, PlayFunction.CurrentCultureInfo),
                Y = double.Parse(el.Attribute("Bounds.Location.Y").Value, PlayFunction.CurrentCultureInfo),
                Width = double.Parse(el.Attribute("Bounds.Size.Width").Value, PlayFunction.CurrentCultureInfo),
                Height = double.Parse(el.Attribute("Bounds.Size.Height").Value, PlayFunction.CurrentCultureInfo)
            };
            this._Bounds = _Bounds;

            Point _Scale = new Point() {
                X = double.Parse(el.Attribute("Scale.X").Value, PlayFunction.CurrentCultureInfo),
                Y = double.Parse(el.Attribute("Scale.Y").Value, PlayFunction.CurrentCultureInfo)
            };
            this._Scale = _Scale;

            _BackgroundImage = el.Attribute("BackgroundImage").Value;
            // The name is stored in _Name only; ISection.Name reads the element's own Name
            // instead.
            _Name = el.Attribute("Name").Value;
            _Comment = el.Attribute("Comment").Value;

            // DrawObject assigns this markup to RichTextBox.Xaml. An empty value selects the image
            // display instead.
            _rtf = el.Attribute("Rtf").Value;
        }

        /// <summary>
        /// With no parent, the motherboard size from PlayControlProperty is used. Only the _Parent
        /// fields are written, and the non-transform ReScaling later overwrites width and height
        /// from its own arguments.
        /// </summary>
        public void Initial() {
            if (base.Parent != null) {
                _ParentX = (double)base.Parent.GetValue(Canvas.LeftProperty);
                _ParentY = (double)base.Parent.GetValue(Canvas.TopProperty);
                _ParentWidth = (double)base.Parent.GetValue(Canvas.WidthProperty);
                _ParentHeight = (double)base.Parent.GetValue(Canvas.HeightProperty);
            } else {
                _ParentX = 0;
                _ParentY = 0;
                _ParentWidth = PlayFunction.PlayControlProperty.MotherboardWidth;
                _ParentHeight = PlayFunction.PlayControlProperty.MotherboardHeight;
            }
        }

        /// <summary>
        /// This builds the child control from the loaded fields, so LoadXML or the properties must
        /// be set first.
        /// </summary>
        public virtual void DrawObject() {

            this.Background = new SolidColorBrush(Colors.LightGray);
            // An empty Rtf means the section shows a picture: the BackgroundImage lookup, or the
            // bundled TextBackgroundImage.png when the lookup gives null.
            if (_rtf == "") {
                

                img = null;
                BitmapImage objBitmapImage = null;

                if (_BackgroundImage != "") {
                    objBitmapImage = PlayFunction.GetProjectImage(_BackgroundImage);
                }
                if (objBitmapImage == null) {
                    objBitmapImage = PlayFunction.GetProjectImage(_BackgroundImage);
                }
                if (objBitmapImage == null) {
                    // The Image made here is replaced by the one created just below, which reuses
                    // this bitmap.
                    img = new Image();
                    string uri = "/eBook;component/Images/TextBackgroundImage.png";
                    objBitmapImage = new BitmapImage(new Uri(uri, UriKind.Relative));
                    img.Source = objBitmapImage;
                }
                if (objBitmapImage != null) {
                    img = new Image();
                    img.Source = objBitmapImage;
                    // The image is stretched to the initial bounds until ReScaling resizes it to
                    // the centred square.
                    img.Stretch = System.Windows.Media.Stretch.Fill;
                    img.Width = _InitialBoundaryPoint.Width;
                    img.Height = _InitialBoundaryPoint.Height;
                    this.Children.Add(img);
                }

            } else {
                
                rtf = new System.Windows.Controls.RichTextBox();
                if (Config.LayoutDirection =="RightToLeft") {
                    rtf.TextAlignment = System.Windows.TextAlignment.Right;
                }
                string p1 = _rtf;
                // Doubled backslashes in the stored markup are collapsed into single ones before
                // it is read as XAML.
                p1 = p1.Replace(@"\\", @"\");
                rtf.Background = new SolidColorBrush(Colors.Transparent);
                if (p1 != "") {
                    // Each FontSize value above 8 is rewritten as its whole-number part; smaller
                    // sizes stay as they are. Example: FontSize="12.5" becomes FontSize="12",
                    // while "7.5" is left unchanged.
                    int index = 0;
                    string p2 = @"FontSize=""";

                    while (true) {
                        index = p1.IndexOf(p2, index + 1);
                        if (index == -1) { break; }

                        // 10 is the length of FontSize=" so index + 10 points at the first
                        // character of the value, and lastIndex points at its closing quote.
                        int lastIndex = p1.IndexOf(@"""", index + 10);
                        string p4 = p1.Substring(index + 10, lastIndex - index - 10);
                        // A value that is not a number throws a FormatException here and stops the
                        // drawing.
                        double i = double.Parse(p4, PlayFunction.CurrentCultureInfo);
                        int i2 = (int)i;
                        if(i2>8)
                        {
                            p1 = p1.Remove(index + 10, lastIndex - index - 10);
                            p1 = p1.Insert(index + 10, i2.ToString());
                        }
                    }
                    // MarginFilter from eBook.Utility processes the markup before the RichTextBox
                    // parses it.
                    rtf.Xaml = p1.MarginFilter();
                }
                rtf.IsReadOnly = true;
                this.Children.Add(rtf);
            }

            // Under transforms the layout is applied at once when the parent is already a
            // DefaultMotherboard.
            if (Config.UsingTransform && base.Parent is DefaultMotherboard) this.ReScaling(bound2.Width, bound2.Height, (base.Parent as DefaultMotherboard).hasTextSection,0.0, 0.0);
        }

        /// <summary>
        /// The media element set through ObjMedia is played. DrawObject never assigns it, so it
        /// must be set before this call.
        /// </summary>
        public void Play() {
            _ObjMedia.Play();
        }

        /// <summary>
        /// The interface name maps onto the element's own Name property, not onto the _Name read
        /// from XML.
        /// </summary>
        string ISection.Name
        {
            get {
                return base.Name;
            }
            set {
                base.Name = value;
            }
        }


        #endregion
    }
}
