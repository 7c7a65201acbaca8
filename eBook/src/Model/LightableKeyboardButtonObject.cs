/*
 * Builds one keyboard key on a whiteboard canvas from XML attributes and keeps it sized to its
 * parent. LoadXML must run before DrawObject, because drawing branches on the shape, border and
 * light fields that LoadXML fills. DrawObject then creates either a clickable Button (style
 * "Rectangle") or a passive Ellipse (style "Ellipse") and adds it to Children. ReScaling later
 * reads the same style to resize and reposition whichever element was created, and ShowColor
 * toggles a Button's border. A click on the Button is re-raised through OnButtonPressed with this
 * object as the sender.
 */
using System;
using System.Windows.Media;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Shapes;
using eBook.Utility;
using System.Windows.Media.Imaging;

namespace eBook.Model
{
    /// <summary>
    /// The lightable keyboard button object
    /// </summary>
    public class LightableKeyboardButtonObject : WhiteboardObjectBase
    {
        /// <summary>
        /// Text attributes copied verbatim from the XML element by LoadXML; none of them is parsed
        /// or validated here.
        /// </summary>
        private string _Description;
        private string _BackgroundImage;
        private string _ButtonShapeStyle;
        private string _KeyCode;
        private string _CorelationDrawObjectIdentifier;
        private string _LightImage;
        private string _DefaultLight;
        /// <summary>
        /// Compared as the strings "0" and "1" when an Ellipse is drawn; any other value leaves the
        /// ellipse without stroke or fill.
        /// </summary>
        private string _IsLight;
        /// <summary>
        /// Holds a Button for the Rectangle style or an Ellipse for the Ellipse style, hence the
        /// object type; it is null until DrawObject runs, and stays null when ShapeStyle matches
        /// neither.
        /// </summary>
        private object objButton = null;
        /// <summary>
        /// Background image placed as the Button content; it is set only when the project image
        /// lookup returns a bitmap.
        /// </summary>
        private Image img = null;
        private TextBox txt = null;

        /// <summary>
        /// A public delegate field rather than an event, so callers assign or combine handlers
        /// directly; ButtonClicked invokes it.
        /// </summary>
        public EventHandler OnButtonPressed = null;

        /// <summary>
        /// Border and shape settings read by LoadXML; _ShapeStyle, not ButtonShapeStyle, decides
        /// what DrawObject and ReScaling build.
        /// </summary>
        private string _BorderStyle;
        private string _ShapeStyle;
        private string _BorderColor;
        private double _BorderWidth;
        private int _RectangleOrderIndex;

        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }

        public string BackgroundImage
        {
            get
            {
                return _BackgroundImage;
            }
            set
            {
                _BackgroundImage = value;
            }
        }

        public string ButtonShapeStyle
        {
            get
            {
                return _ButtonShapeStyle;
            }
            set
            {
                _ButtonShapeStyle = value;
            }
        }

        public string KeyCode
        {
            get
            {
                return _KeyCode;
            }
            set
            {
                _KeyCode = value;
            }
        }

        public string CorelationDrawObjectIdentifier
        {
            get
            {
                return _CorelationDrawObjectIdentifier;
            }
            set
            {
                _CorelationDrawObjectIdentifier = value;
            }
        }

        public string LightImage
        {
            get
            {
                return _LightImage;
            }
            set
            {
                _LightImage = value;
            }
        }

        public string DefaultLight
        {
            get
            {
                return _DefaultLight;
            }
            set
            {
                _DefaultLight = value;
            }
        }

        public string IsLight
        {
            get
            {
                return _IsLight;
            }
            set
            {
                _IsLight = value;
            }
        }

        /// <summary>
        /// Casts the stored element to Button, so use it only with the Rectangle style; when an
        /// Ellipse is stored, the cast throws InvalidCastException.
        /// </summary>
        public Button ObjButton
        {
            get
            {
                return (Button)objButton;
            }

            set
            {
                objButton = value;
            }
        }

        /// <summary>
        /// These four position and size overrides only read and write _BoundaryPoint and leave the
        /// drawn element alone; ReScaling is what pushes the bounds to the Button or Ellipse.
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
            }
        }

        public TextBox Txt
        {
            get
            {
                return txt;
            }

            set
            {
                txt = value;
            }
        }

        public LightableKeyboardButtonObject()
        { }
        public LightableKeyboardButtonObject(XElement el)
        {
            DrawObject();
        }

        public override void Initial()
        {
            base.Initial();

        }
        /// <summary>
        /// The button object rescaling
        /// </summary>
        /// <param name="parentW">Set the parent change width</param>
        /// <param name="parentH">Set the parent change height</param>
        /// <param name="offsetX">Set the offset x move align left</param>
        /// <param name="offsetY">Set the offset y move align top</param>        
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            // Each bound is turned into a fraction of the previous target size and then multiplied
            // by the new parent size. Example: X=100 and Width=200 against an initial width of
            // 800, with the parent now 1200, give ratios 0.125 and 0.25, so X=150 and Width=300. A
            // zero initial size yields Infinity or NaN.
            _ParentWidth = parentW;
            _ParentHeight = parentH;
            Double tmpObjectWidthScaleRatio = _BoundaryPoint.Width / _InitialTargetSize.Width;
            Double tmpObjectHeightScaleRatio = _BoundaryPoint.Height / _InitialTargetSize.Height;
            Double tmpObjectXScaleRatio = _BoundaryPoint.X / _InitialTargetSize.Width;
            Double tmpObjectYScaleRatio = _BoundaryPoint.Y / _InitialTargetSize.Height;

            Double tmpObjectWidth = _ParentWidth * tmpObjectWidthScaleRatio;
            Double tmpObjectHeight = _ParentHeight * tmpObjectHeightScaleRatio;
            Double tmpObjectX = _ParentWidth * tmpObjectXScaleRatio;
            Double tmpObjectY = _ParentHeight * tmpObjectYScaleRatio;

            _BoundaryPoint.X = tmpObjectX;
            _BoundaryPoint.Y = tmpObjectY;
            _BoundaryPoint.Width = tmpObjectWidth;
            _BoundaryPoint.Height = tmpObjectHeight;

            // The new parent size becomes the reference, so the next call scales from the current
            // bounds rather than the original ones, and repeated calls compose correctly.
            _InitialTargetSize.Width = parentW;
            _InitialTargetSize.Height = parentH;


            // The image is resized only when a background image was found when drawing; without
            // one the button content is null and only the button is placed.
            switch (_ShapeStyle)
            {
                case "Rectangle":
                    Image tmpImg = ((Button)objButton).Content as Image;
                    if (tmpImg != null)
                    {
                        // The image takes 95% of the new button size with Fill stretch and no
                        // margin, which leaves a thin band for the border; for example, a 300x100
                        // button gets a 285x95 image.
                        tmpImg.Width = _BoundaryPoint.Width * 0.95;
                        tmpImg.Height = _BoundaryPoint.Height * 0.95;
                        tmpImg.Stretch = Stretch.Fill;

                        tmpImg.Margin = new Thickness(0, 0, 0, 0);
                    }
                    
                    ((Button)objButton).Width = tmpObjectWidth;
                    ((Button)objButton).Height = tmpObjectHeight;
                    ((Button)objButton).SetValue(Canvas.LeftProperty, tmpObjectX);
                    ((Button)objButton).SetValue(Canvas.TopProperty, tmpObjectY);
                    // Z-index 10 keeps the key above canvas siblings that have a lower z-index.
                    Canvas.SetZIndex(((Button)objButton), 10);
                    break;
                // The Ellipse gets the same bounds and z-index but has no content to resize; any
                // other _ShapeStyle leaves the element untouched.
                case "Ellipse":
                    ((Ellipse)this.objButton).Width = tmpObjectWidth;
                    ((Ellipse)this.objButton).Height = tmpObjectHeight;
                    ((Ellipse)this.objButton).SetValue(Canvas.LeftProperty, tmpObjectX);
                    ((Ellipse)this.objButton).SetValue(Canvas.TopProperty, tmpObjectY);
                    Canvas.SetZIndex(((Ellipse)this.objButton), 10);
                    break;
            }
        }

        public override void LoadXML(XElement el)
        {
            // The shared base attributes are read first. Every attribute below is read through
            // .Value, so a missing attribute throws NullReferenceException, and a non-numeric
            // BorderWidth makes double.Parse throw FormatException.
            baseLoadXML(el);
            //LightableKeyboardButton Style
            _Description = el.Attribute("Description").Value;
            _BackgroundImage = el.Attribute("BackgroundImage").Value;
            _ButtonShapeStyle = el.Attribute("ButtonShapeStyle").Value;
            _KeyCode = el.Attribute("KeyCode").Value;
            _CorelationDrawObjectIdentifier = el.Attribute("CorelationDrawObjectIdentifier").Value;
            _LightImage = el.Attribute("LightImage").Value;
            _DefaultLight = el.Attribute("DefaultLight").Value;
            _IsLight = el.Attribute("IsLight").Value;
            _BorderColor = el.Attribute("BorderColor").Value;
            _BorderStyle = el.Attribute("BorderStyle").Value;
            _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value);
            _ShapeStyle = el.Attribute("ShapeStyle").Value;

         }
        /// <summary>
        /// Draw the LightableKeyboardButton object for story board
        /// </summary>
        public override void DrawObject()
        {
            // Only "Rectangle" and "Ellipse" build an element; any other style, null included,
            // leaves objButton null and adds nothing to Children.
            switch (_ShapeStyle)
            {
                case "Rectangle":

                    objButton = new Button();

                    // The color string goes through DrawingTool.ColorParser; a red border is the
                    // fallback when no color has been loaded.
                    if (_BorderColor != null)
                        ((Button)objButton).BorderBrush = eBook.Utility.DrawingTool.ColorParser(_BorderColor);
                    else
                        ((Button)objButton).BorderBrush = new SolidColorBrush(Colors.Red);
                    ((Button)objButton).BorderThickness = new Thickness(_BorderWidth);

                    BitmapImage bimg = null;
                    // A null image leaves the Button without content, and ReScaling checks for
                    // that before sizing the image.
                    bimg = PlayFunction.GetProjectImage(_BackgroundImage);
                    if (bimg != null)
                    {
                        // Stretch alignment on both axes lets the image fill the button's content
                        // area instead of sitting centred at its natural size.
                        img = new Image();
                        img.Source = bimg;
                        ((Button)objButton).Content = img;
                        ((Button)objButton).HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
                        ((Button)objButton).VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch;
                    }

                    // The Button joins Children before its Click handler is wired; clicks are
                    // forwarded through ButtonClicked.
                    this.Children.Add((Button)objButton);
                    ((Button)objButton).Click+=new RoutedEventHandler(ButtonClicked);
                    CreateImageObject();
                    break;

                case "Ellipse":

                    objButton = new Ellipse();

                    // The Ellipse only indicates a light: "1" paints it solid yellow, "0" makes it
                    // transparent, and no click handler is attached.
                    switch (_IsLight)
                    {
                        case "0":
                            ((Ellipse)objButton).Stroke = new SolidColorBrush (Colors.Transparent );
                            ((Ellipse)objButton).Fill = new SolidColorBrush (Colors.Transparent );
                            break;
                        case "1":
                            ((Ellipse)objButton).Stroke = new SolidColorBrush(Colors.Yellow);
                            ((Ellipse)objButton).Fill = new SolidColorBrush(Colors.Yellow);
                            break;
                    }
                    this.Children.Add((Ellipse)objButton);
                    break;
            }
        }


        /// <summary>
        /// Shows or hides a Button's border and leaves an Ellipse as it is. Showing uses the parsed
        /// color at a fixed thickness of 2, or red at the current thickness if no color was loaded.
        /// Hiding makes the border transparent and restores the loaded BorderWidth.
        /// </summary>
        public void ShowColor(Boolean canShow)
        {
            if (canShow)
            {
                if (objButton is Button)
                {
                    if (_BorderColor != null)
                    {
                        ((Button)objButton).BorderBrush = eBook.Utility.DrawingTool.ColorParser(_BorderColor);
                        ((Button)objButton).BorderThickness = new Thickness(2);
                    }
                    else
                        ((Button)objButton).BorderBrush = new SolidColorBrush(Colors.Red);
                }
            }
            else
            {
                if (objButton is Button)
                {
                    ((Button)objButton).BorderBrush = new SolidColorBrush(Colors.Transparent);
                    ((Button)objButton).BorderThickness = new Thickness(_BorderWidth);

                }
            }
        }

        private void CreateImageObject()
        {
        }

        /// <summary>
        /// Replaces the click's sender and arguments with this object and EventArgs.Empty, so
        /// handlers reach KeyCode and the other fields through the sender.
        /// </summary>
        private void ButtonClicked(object sender, EventArgs e)
        {
            if (OnButtonPressed != null)
            {
                OnButtonPressed.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
