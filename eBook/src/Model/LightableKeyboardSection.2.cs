/*
 * Provides a WPF canvas section that reads its layout and media settings from XML attributes,
 * builds knob and lightable-keyboard-button children from a Whiteboard element, and draws a
 * background image plus a hidden hand hint image. The XElement constructor runs LoadXML,
 * LoadWhiteboard hands the object list to LoadWhiteboardObject, and DrawObject must run before
 * ShowHand or ReScaling can place the hand, because it creates imgHand. ReScaling either uses the
 * fixed bound2 rect minus the parent's offset (Config.UsingTransform) or scales the stored initial
 * rect to the new parent size. ShowHand records the selected button so that each later rescale
 * puts the hand back over it.
 */
using System;
using System.Collections.Generic;
using eBook.Interface;
using eBook.Resources;
using eBook.Utility;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Xml.Linq;
using eBook.SubClass;
using System.Windows.Threading;

namespace eBook.Model
{
    public class LightableKeyboardSection : Canvas
    {
        protected string _FormatterType;
        protected string _Identifier;
        protected string _TargetType;
        protected Rect _InitialBoundaryPoint;
        protected Rect _InitialTargetSize;
        protected Rect _Bounds;
        protected Point _Scale;
        protected string _BackgroundImage;
        protected string _Name;
        protected string _Comment;
        protected string _AudioFileName;
        protected string _AudioData;
        protected string _ImageFileName;
        protected string _Image;
        protected string _ThumbnailImage;
        protected MediaElement _ObjMedia;

        protected Image img = null;
        protected Image imgHand = null;
        protected Boolean _isVariablePage = false;
        /// <summary>
        /// LoadXML sets this to the same rect as _InitialBoundaryPoint; transform-mode ReScaling
        /// reads its size and position, and unlike _InitialBoundaryPoint it is not rewritten by
        /// ReScaling.
        /// </summary>
        public Rect bound2 = new Rect();

        /// <summary>
        /// Stored by the non-transform branch of ReScaling and used to make a variable page fill
        /// its parent.
        /// </summary>
        protected double _ParentWidth;
        protected double _ParentHeight;
        protected double _ParentX;
        protected double _ParentY;

        public string FormatterType { get { return _FormatterType; } set { _FormatterType = value; } }
        public string Identifier { get { return _Identifier; } set { _Identifier = value; } }
        public string TargetType { get { return _TargetType; } set { _TargetType = value; } }
        public Rect InitialBoundaryPoint { get { return _InitialBoundaryPoint; } set { _InitialBoundaryPoint = value; } }
        public Rect InitialTargetSize { get { return _InitialTargetSize; } set { _InitialTargetSize = value; } }
        public Rect Bounds { get { return _Bounds; } set { _Bounds = value; } }
        public Point Scale { get { return _Scale; } set { _Scale = value; } }
        public string BackgroundImage { get { return _BackgroundImage; } set { _BackgroundImage = value; } }
        /// <summary>
        /// This declaration hides the inherited FrameworkElement.Name, so setting it does not
        /// change the element's WPF name.
        /// </summary>
        public string Name { get { return _Name; } set { _Name = value; } }
        public string Comment { get { return _Comment; } set { _Comment = value; } }
        public string AudioFileName { get { return _AudioFileName; } set { _AudioFileName = value; } }
        public string AudioData { get { return _AudioData; } set { _AudioData = value; } }
        public string ImageFileName { get { return _ImageFileName; } set { _ImageFileName = value; } }
        public string Image { get { return _Image; } set { _Image = value; } }
        public string ThumbnailImage { get { return _ThumbnailImage; } set { _ThumbnailImage = value; } }
        public MediaElement ObjMedia { get { return _ObjMedia; } set { _ObjMedia = value; } }
        public Image ImgHand { get { return imgHand; } set { imgHand = value; } }
        public bool IsVariablePage { get { return _isVariablePage; } set { _isVariablePage = value; } }

        /// <summary>
        /// Only the string constructor sets this; with the other constructors it stays null, so
        /// none of the three special slice-type branches below match.
        /// </summary>
        protected string _procedureSliceType;

        /// <summary>
        /// Set by ShowHand; ReScaling reuses it to re-place the hand over the same button after a
        /// resize.
        /// </summary>
        protected LightableKeyboardButtonObject _selectedButton;

        public LightableKeyboardSection()
        {
        }

        public LightableKeyboardSection(string _sliceType)
        {
            _procedureSliceType = _sliceType;
        }
        /// <summary>
        /// Every attribute read by LoadXML must exist: Attribute returns null for a missing name,
        /// and reading its Value then throws.
        /// </summary>
        public LightableKeyboardSection(XElement el)
        {
            LoadXML(el);
        }

        /// <summary>
        /// The hasTextSection argument is not read here; in transform mode the width and height
        /// arguments are ignored too, because the size comes from bound2.
        /// </summary>
        public virtual void ReScaling(double width, double height, bool hasTextSection, double offsetX, double offsetY)
        {
            if (Config.UsingTransform)
            {
                double _width = bound2.Width;
                double _height = bound2.Height;

                // Parent must be a DefaultMotherboard; otherwise the as-cast yields null and
                // reading Offset throws.
                double X = bound2.X - ((Parent as DefaultMotherboard).Offset.X);
                double Y = bound2.Y - ((Parent as DefaultMotherboard).Offset.Y);

                // For these three slice types the section, its background and its children are all
                // given zero size in transform mode.
                if ((_procedureSliceType == "eBook.Model.FrameProcedureSlice") ||
                  (_procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice") ||
                (_procedureSliceType == "eBook.Model.InteractiveProcedureSlice"))
                {
                    _width = 0;
                    _height = 0;
                }


                // img is only set when DrawObject found a matching project image. Without one,
                // there is no background image to size.
                if (img != null)
                {
                    img.Width = _width;
                    img.Height = _height;
                    img.SetValue(Canvas.LeftProperty, (double)0);
                    img.SetValue(Canvas.TopProperty, (double)0);
                }
                this.Width = _width;
                this.Height = _height;
                this.SetValue(Canvas.LeftProperty, X);
                this.SetValue(Canvas.TopProperty, Y);
                if (_selectedButton != null)
                {
                    // The hand is 50 by 50, its left edge 15 (0.3 of 50) left of the button's
                    // centre and its top at the centre; a button at X=100, Width=40 gives
                    // x=100+20-15=105.
                    double xx = 0, yy = 0, x, y;
                    xx = 50;
                    yy = 50;
                    x = _selectedButton.BoundaryPoint.X + _selectedButton.BoundaryPoint.Width / 2 - xx * 0.3;
                    y = _selectedButton.BoundaryPoint.Y + _selectedButton.BoundaryPoint.Height / 2;
                    SetHandImageProperty(x, y, xx, yy);
                }
                // The transform branch never assigns _ParentWidth or _ParentHeight, so this uses
                // whatever values they already hold, which is 0 on a new instance. Children are
                // still rescaled with _width and _height, not with the parent size.
                if(_isVariablePage)
                {
                    this.Width = _ParentWidth;
                    this.Height = _ParentHeight;
                    this.SetValue(Canvas.LeftProperty, (double)0);
                    this.SetValue(Canvas.TopProperty, (double)0);
                }
                foreach (UIElement ui in this.Children)
                {
                    if (ui is WhiteboardObjectBase)
                    {
                        (ui as WhiteboardObjectBase).ReScaling(_width, _height, offsetX, offsetY);
                    }
                }
            }
            else
            {

                _ParentWidth = width;
                _ParentHeight = height;

                // A zero or negative parent size skips the whole rescale and leaves the previous
                // layout in place.
                if (_ParentWidth > 0 && _ParentHeight > 0)
                {
                    // Size and position are kept as fractions of the last target size. Example: a
                    // 200x100 rect at (50,20) in an 800x600 target, rescaled to 1600x1200 with
                    // zero offsets, gives ratio_width 0.25, so width 400 and height 200, and
                    // ratioX 0.0625, so X 100 and Y 40.
                    double ratio_width = _InitialBoundaryPoint.Width / _InitialTargetSize.Width;
                    double ratio_height = _InitialBoundaryPoint.Height / _InitialTargetSize.Height;
                    // The stored X and Y below already include the offset. DefaultMotherboard
                    // passes its offset only on its first rescale and then moves its bounds to
                    // 0,0, so later calls pass 0 and the section stays relative to the page.
                    double ratioX = (_InitialBoundaryPoint.X + (double)offsetX) / _InitialTargetSize.Width;
                    double ratioY = (_InitialBoundaryPoint.Y + (double)offsetY) / _InitialTargetSize.Height;
                    double targetWidth = 0;
                    double targetHeight = 0;


                    double targetX;
                    double targetY;

                    targetWidth = width * ratio_width;
                    targetHeight = height * ratio_height;
                    this.Width = targetWidth;
                    this.Height = targetHeight;

                    targetX = _ParentWidth * ratioX;
                    targetY = _ParentHeight * ratioY;


                    this.SetValue(Canvas.LeftProperty, targetX);
                    this.SetValue(Canvas.TopProperty, targetY);

                    // The scaled rect and the new size become the new baseline, so the ratios stay
                    // the same on the next call, and calling again with the same size and zero
                    // offsets changes nothing.
                    _InitialBoundaryPoint.Width = targetWidth;
                    _InitialBoundaryPoint.Height = targetHeight;
                    _InitialBoundaryPoint.X = targetX;
                    _InitialBoundaryPoint.Y = targetY;

                    _InitialTargetSize.Width = width;
                    _InitialTargetSize.Height = height;

                    // Unlike the transform branch, only the background image and the children get
                    // zero size here; the section itself keeps the scaled width and height set
                    // above.
                    if (_procedureSliceType == "eBook.Model.FrameProcedureSlice" ||
                        _procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice" ||
                     (_procedureSliceType == "eBook.Model.InteractiveProcedureSlice"))
                    {
                        targetWidth = 0;
                        targetHeight = 0;
                    }


                    if (img != null)
                    {
                        img.Width = targetWidth;
                        img.Height = targetHeight;
                        img.SetValue(Canvas.LeftProperty, (double)0);
                        img.SetValue(Canvas.TopProperty, (double)0);
                    }

                    // Children are rescaled before the hand is placed, and the hand formula then
                    // reads the selected button's BoundaryPoint.
                    foreach (UIElement ui in this.Children)
                    {
                        if (ui is WhiteboardObjectBase)
                        {
                            (ui as WhiteboardObjectBase).ReScaling(targetWidth, targetHeight, offsetX, offsetY);
                        }
                    }
                    if (_selectedButton != null)
                    {
                        double xx = 0, yy = 0, x, y;
                        xx = 50;
                        yy = 50;
                        x = _selectedButton.BoundaryPoint.X + _selectedButton.BoundaryPoint.Width / 2 - xx * 0.3;
                        y = _selectedButton.BoundaryPoint.Y + _selectedButton.BoundaryPoint.Height / 2;
                        SetHandImageProperty(x, y, xx, yy);
                    }
                    // A variable page then fills the whole parent at 0,0, overriding the scaled
                    // size and position; children keep the scaled target size.
                    if (_isVariablePage)
                    {
                        this.Width = _ParentWidth;
                        this.Height = _ParentHeight;
                        this.SetValue(Canvas.LeftProperty, (double)0);
                        this.SetValue(Canvas.TopProperty, (double)0);
                    }

                }
            }
        }

        /// <summary>
        /// InitialTargetSize carries only width and height, so its X and Y stay 0. ThumbnailImage
        /// and ObjMedia are not read from the XML.
        /// </summary>
        public void LoadXML(System.Xml.Linq.XElement el)
        {

            _FormatterType = el.Attribute("FormatterType").Value;
            _Identifier = el.Attribute("Identifier").Value;
            _TargetType = el.Attribute("TargetType").Value;
            Rect rect;

            rect = new Rect();
            rect.X = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Location.X").Value);
            rect.Y = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Location.Y").Value);
            rect.Width = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Size.Width").Value);
            rect.Height = Double.Parse(el.Attribute("InitialBoundaryPoint.Bounds.Size.Height").Value);
            _InitialBoundaryPoint = rect;

            // Rect is a value type, so bound2 holds its own copy and later changes to
            // _InitialBoundaryPoint in ReScaling do not reach it.
            bound2 = rect;

            rect = new Rect();
            rect.Width = Double.Parse(el.Attribute("InitialTargetSize.Width").Value);
            rect.Height = Double.Parse(el.Attribute("InitialTargetSize.Height").Value);
            _InitialTargetSize = rect;

            rect = new Rect();
            rect.X = Double.Parse(el.Attribute("Bounds.Location.X").Value);
            rect.Y = Double.Parse(el.Attribute("Bounds.Location.Y").Value);
            rect.Width = Double.Parse(el.Attribute("Bounds.Size.Width").Value);
            rect.Height = Double.Parse(el.Attribute("Bounds.Size.Height").Value);
            _Bounds = rect;

            Point pt;
            pt = new Point();
            pt.X = Double.Parse(el.Attribute("Scale.X").Value);
            pt.Y = Double.Parse(el.Attribute("Scale.Y").Value);
            _Scale = pt;


            _BackgroundImage = el.Attribute("BackgroundImage").Value;
            _Name = el.Attribute("Name").Value;
            _Comment = el.Attribute("Comment").Value;
            _AudioFileName = el.Attribute("AudioFileName").Value;
            _AudioData = el.Attribute("AudioData").Value;
            _ImageFileName = el.Attribute("ImageFileName").Value;
            _Image = el.Attribute("Image").Value;
        }

        /// <summary>
        /// Expects a Whiteboard child holding a WhiteboardObjectList of WhiteboardObject elements;
        /// a missing element throws here, outside any try. FormatterType and BackgroundImage
        /// replace the values from LoadXML, and DrawObject reads _BackgroundImage, so whichever of
        /// the two ran last decides the background.
        /// </summary>
        public void LoadWhiteboard(XElement xElement)
        {
            XElement whiteboardEle = xElement.Element("Whiteboard");
            this.FormatterType = whiteboardEle.Attribute("FormatterType").Value;

            this.BackgroundImage = whiteboardEle.Attribute("BackgroundImage").Value;
            IEnumerable<XElement> whiteboardObjectList = whiteboardEle.Element("WhiteboardObjectList").Elements("WhiteboardObject");   //设置WhiteboardObject
            this.LoadWhiteboardObject(whiteboardObjectList);
        }

        /// <summary>
        /// For the three special slice types nothing is loaded and no rescale is triggered.
        /// </summary>
        public virtual void LoadWhiteboardObject(IEnumerable<XElement> eles)
        {
            if ((_procedureSliceType == "eBook.Model.FrameProcedureSlice") ||
                (_procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice") ||
                (_procedureSliceType == "eBook.Model.InteractiveProcedureSlice"))
            {
            }
            else
            {
                WhiteboardObjectBase whiteboardObject = null;
                try
                {
                    foreach (XElement ele in eles)
                    {

                        string FormatterType = ele.Attribute("FormatterType").Value;
                        // Formatter types other than the two listed are skipped silently. Each
                        // child is added to Children first and then gets Initial, LoadXML and
                        // DrawObject, in that order.
                        switch (FormatterType)
                        {
                            case "Dorsatro.AddIns.Whiteboard.KnobObject2Formatter":
                                whiteboardObject = new KnobObject2();
                                this.Children.Add(whiteboardObject);
                                (whiteboardObject as KnobObject2).Initial();
                                (whiteboardObject as KnobObject2).LoadXML(ele);
                                (whiteboardObject as KnobObject2).DrawObject();
                                break;
                            case "Dorsatro.AddIns.Whiteboard.LightableKeyboardButtonObjectFormatter":
                                whiteboardObject = new LightableKeyboardButtonObject();
                                this.Children.Add(whiteboardObject);
                                (whiteboardObject as LightableKeyboardButtonObject).Initial();
                                (whiteboardObject as LightableKeyboardButtonObject).LoadXML(ele);
                                (whiteboardObject as LightableKeyboardButtonObject).DrawObject();
                                break;

                        }

                    }
                }
                catch
                {
                    // An exception stops the loop at the failing element; children added before it
                    // stay on the canvas, and the rescale below still runs.
                    MessageBox.Show(Localization.ErrorLoadingFileErr);
                }
                // This needs the section to already be attached to a DefaultMotherboard parent,
                // since hasTextSection is read through the cast.
                if (Config.UsingTransform) this.ReScaling(bound2.Width, bound2.Height, (Parent as DefaultMotherboard).hasTextSection, 0, 0);
            }
        }

        public virtual void DrawObject()
        {
            // Replace removes every occurrence of the prefix, not only a leading one; the result
            // is compared with each project image's Identifier.
            string imageName = _BackgroundImage.ToString().Replace("#Ref-", "");
            foreach (ProjectImage iImage in PlayFunction.ProjectImages)
            {
                // Each match adds another Image child and img ends up pointing at the last one;
                // with no match img stays as it was, null on a fresh section.
                if (iImage.Identifier == imageName)
                {
                    img = new Image();
                    img.Source = iImage.BitmapImage;
                    img.Stretch = System.Windows.Media.Stretch.Fill;//通过调整这个属性可以使Image完全铺开不留白
                    this.Children.Add(img);
                }
            }

            // Each call creates and adds a new hand image and repoints imgHand at it.
            imgHand = new Image();
            // A relative pack-style URI resolved against the application's own component
            // resources.
            var uri = "/eBook;component/Images/handhints.png";
            string path = uri;
            BitmapImage bi = new BitmapImage(new Uri(path, UriKind.Relative));
            imgHand.Source = bi;

            imgHand.Opacity = 0.5;

            imgHand.Visibility = Visibility.Collapsed;
            this.Children.Add(imgHand);
            // Starts at z-index 2000, hidden and half transparent; ShowHand later lowers it to 11.
            LightableKeyboardSection.SetZIndex(imgHand, 2000);
        }

        /// <summary>
        /// Coordinates are in this section's own canvas space, and imgHand must already exist from
        /// DrawObject.
        /// </summary>
        public virtual void SetHandImageProperty(double x, double y, double w, double h)
        {
            imgHand.SetValue(Canvas.LeftProperty, x);
            imgHand.SetValue(Canvas.TopProperty, y);
            imgHand.Width = w;
            imgHand.Height = h;
        }

        /// <summary>
        /// btn must not be null. The position is set even when the hand stays hidden, so a later
        /// call that shows it needs no extra placement.
        /// </summary>
        public virtual void ShowHand(LightableKeyboardButtonObject btn, bool canShowHandImage)
        {
            _selectedButton = btn;
            // Every button child is set to z-index 10 and the hand to 11, so the hand draws above
            // all buttons; other children keep their z-index.
            foreach (UIElement ui in this.Children)
            {
                LightableKeyboardButtonObject uio = ui as LightableKeyboardButtonObject;
                if (uio != null)
                {
                    LightableKeyboardSection.SetZIndex(uio, 10);
                }
            }
            LightableKeyboardSection.SetZIndex(imgHand, 11);

            double xx = 0, yy = 0, x, y;
            xx = 50;
            yy = 50;
            x = btn.BoundaryPoint.X + btn.BoundaryPoint.Width / 2 - xx * 0.3;
            y = btn.BoundaryPoint.Y + btn.BoundaryPoint.Height / 2;
            SetHandImageProperty(x, y, xx, yy);
            if (canShowHandImage)
            {
                imgHand.Visibility = Visibility.Visible;
            }
            else
            {
                imgHand.Visibility = Visibility.Collapsed;
            }
        }
    }
}
