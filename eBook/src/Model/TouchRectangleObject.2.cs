/*
 * Draws a touch target rectangle on the whiteboard from XML attributes, together with a tick image
 * and a hand hint image that stay hidden until requested. The XElement constructor runs LoadXML
 * and then DrawObject, because drawing reads the border fields that loading fills. ReScaling
 * scales the bounds to a new parent size and moves the rectangle and both images with them.
 * ShowColor, ShowTick and ShowHand toggle the outline and the images. CompareTo lets lists of
 * these rectangles be sorted by z-index or by order index.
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
    /// TouchRectangleObject class for the Rectangle attribute
    /// </summary>
    public class TouchRectangleObject : WhiteboardObjectBase, ISequencyRectangle
    {
        private string _BorderStyle;
        private string _ShapeStyle;
        private string _BorderColor;
        private double _BorderWidth;
        /// <summary>
        /// Order position taken from the optional RectangleOrderIndex attribute, 0 when it is
        /// absent; CompareTo sorts on it when _CompareField is 2.
        /// </summary>
        private int _RectangleOrderIndex;

        /// <summary>
        /// Created hidden by CreateImageObject and positioned over the rectangle by
        /// AdjustTickAndHandPos.
        /// </summary>
        private Image imgTick, imgHand;
        private Rectangle obj = null;

        /// <summary>
        /// These overrides only edit _BoundaryPoint; the drawn rectangle and the images move on the
        /// next ReScaling call.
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



        public int RectangleOrderIndex
        {
            get
            {
                return _RectangleOrderIndex;
            }
            set
            {
                _RectangleOrderIndex = value;
            }
        }


        public System.Windows.Shapes.Rectangle objRectangle
        {
            get { return this.obj; }
            set { this.obj = value; }


        }

        public TouchRectangleObject()
        { }
        public TouchRectangleObject(XElement el)
        {
            // Loading comes first because DrawRectangle reads _BorderStyle, _BorderColor and
            // _BorderWidth.
            LoadXML(el);
            DrawObject();
        }

        public override void Initial()
        {
            base.Initial();
        }
        /// <summary>
        /// The touch rectangle object rescaling
        /// </summary>
        /// <param name="parentW">Set the parent change width</param>
        /// <param name="parentH">Set the parent change height</param>
        /// <param name="offsetX">Set the offset x move align left</param>
        /// <param name="offsetY">Set the offset y move align top</param>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            // The base Initial runs first, so the parent size assigned right after it is the one
            // the scaling below uses.
            this.Initial();
            _ParentWidth = parentW;
            _ParentHeight = parentH;

            // Bounds become fractions of the previous target size and then multiples of the new
            // one. Example: Y=60 and Height=120 on an initial height of 600, with the parent now
            // 300, give ratios 0.1 and 0.2, so Y=30 and Height=60.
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

            // The new parent size becomes the reference for the next rescale.
            _InitialTargetSize.Width = parentW;
            _InitialTargetSize.Height = parentH;

            this.obj.Width = tmpObjectWidth;
            this.obj.Height = tmpObjectHeight;
            this.obj.SetValue(Canvas.LeftProperty, tmpObjectX);
            this.obj.SetValue(Canvas.TopProperty, tmpObjectY);

            // Tick and hand are repositioned even while hidden, so they are already aligned if
            // they are shown later.
            AdjustTickAndHandPos();
        }

        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            _BorderColor = el.Attribute("BorderColor").Value;
            _BorderStyle = el.Attribute("BorderStyle").Value;
            _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value);

            // RectangleOrderIndex is optional and defaults to 0. The border attributes above are
            // required and throw NullReferenceException when missing, and a non-numeric value
            // makes the Parse calls throw FormatException.
            if (el.Attribute("RectangleOrderIndex") != null)
                _RectangleOrderIndex = int.Parse(el.Attribute("RectangleOrderIndex").Value);
            else
                _RectangleOrderIndex = 0;
        }
        /// <summary>
        /// Draw the Rectangle Object
        /// </summary>
        public override void DrawObject()
        {
            this.DrawRectangle();
        }

        /// <summary>
        /// Draw the Rectangle Object
        /// </summary>
        private void DrawRectangle()
        {
            obj = new Rectangle();
            // A transparent fill, unlike no fill, keeps the interior hit-testable, so touches
            // inside the rectangle register while it stays see-through.
            obj.Fill = new SolidColorBrush(Colors.Transparent);
            // Any unrecognised or null border style falls back to the solid dash pattern.
            switch (_BorderStyle)
            {
                case "Solid":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(DrawingTool.BorderStyleCode.Solid);
                    break;
                case "Dot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(DrawingTool.BorderStyleCode.Dot);
                    break;
                case "Dash":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(DrawingTool.BorderStyleCode.Dash);
                    break;
                case "DashDot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(DrawingTool.BorderStyleCode.DashDot);
                    break;
                case "DashDotDot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(DrawingTool.BorderStyleCode.DashDotDot);
                    break;
                default:
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(DrawingTool.BorderStyleCode.Solid);
                    break;
            }

            // Red is the fallback stroke when no color has been loaded.
            if (_BorderColor != null)
                obj.Stroke = eBook.Utility.DrawingTool.ColorParser(_BorderColor);
            else
                obj.Stroke = new SolidColorBrush(Colors.Red);

            obj.StrokeThickness = _BorderWidth;

            // The rectangle is added before the images, so the tick and hand, added later, draw on
            // top of it.
            this.Children.Add(obj);
            CreateImageObject();
        }


        /// <summary>
        /// Showing picks the loaded border color, swapping a transparent one for red so the outline
        /// always appears, and forces the rectangle visible. Hiding only makes the stroke
        /// transparent, so the rectangle keeps its size and its interior hit area.
        /// </summary>
        public void ShowColor(bool canShow)
        {
            if (canShow)
            {
                if (obj != null)
                {
                    if (_BorderColor != null)
                    {
                        SolidColorBrush tmpCl = eBook.Utility.DrawingTool.ColorParser(_BorderColor);

                        if (tmpCl.Color == Colors.Transparent)
                        {
                            tmpCl = new SolidColorBrush(Colors.Red);
                        }

                        obj.Stroke = tmpCl;
                    }
                    else
                        obj.Stroke = new SolidColorBrush(Colors.Red);

                }


                obj.Visibility = Visibility.Visible;
            }
            else
            {
                if (obj != null)
                {
                    obj.Stroke = new SolidColorBrush(Colors.Transparent);
                }
            }
        }

        private void CreateImageObject()
        {
            // Both images load from resources in the eBook assembly through relative component
            // URIs. The tick is fully opaque and the hand half transparent, and both start
            // collapsed so they take no layout space.
            string imageUrl = "/eBook;component/Images/AnswerHook.png";
            imgTick = new Image();
            string uriToImage = imageUrl;
            BitmapImage imgSource = new BitmapImage(new Uri(uriToImage, UriKind.Relative));
            imgTick.Source = imgSource;
            imgTick.Opacity = 1.0;
            this.Children.Add(imgTick);
            imgTick.Visibility = Visibility.Collapsed;

            imageUrl = "/eBook;component/Images/handhints.png";
            imgHand = new Image();
            uriToImage = imageUrl;
            imgSource = new BitmapImage(new Uri(uriToImage, UriKind.Relative));
            imgHand.Source = imgSource;
            imgHand.Opacity = 0.5;
            this.Children.Add(imgHand);
            imgHand.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Show Button Pressed
        /// </summary>
        /// <param name="canShow">true:button pressed,show tick and hand</param>
        public override void ShowTick(Boolean canShow)
        {
            // The position is recomputed on each show, because the bounds may have changed through
            // the OBJ_ setters since the last rescale.
            if (canShow)
            {
                imgTick.Visibility = Visibility.Visible;
                AdjustTickAndHandPos();
            }
            else
            {
                imgTick.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Show Hand 
        /// </summary>
        /// <param name="canShow">true:button pressed,show tick and hand</param>
        public override void ShowHand(Boolean canShow)
        {
            // Like the tick, the hand is repositioned every time it is shown.
            if (canShow)
            {
                imgHand.Visibility = Visibility.Visible;
                AdjustTickAndHandPos();
            }
            else
            {
                imgHand.Visibility = Visibility.Collapsed;
            }
        }


        private void AdjustTickAndHandPos()
        {
            double x = 0, y = 0;
            double w1 = 0, h1 = 0;

            // Tick size is 30% of each side with a floor of 50, and the smaller value is then used
            // for both sides, which makes it square. Example: a 400x100 rectangle gives 120 and
            // 30, raised to 120 and 50, then 50x50.
            w1 = _BoundaryPoint.Width * 0.3;
            h1 = _BoundaryPoint.Height * 0.3;

            if (w1 < 50)
            {
                w1 = 50;
            }

            if (h1 < 50)
            {
                h1 = 50;
            }

            if (w1 < h1)
            {
                h1 = w1;
            }

            if (h1 < w1)
            {
                w1 = h1;
            }

            // The tick is centred horizontally, and its bottom edge sits on the rectangle's bottom
            // edge; for X=0, Y=0 and 400x100 it lands at (175, 50).
            x = _BoundaryPoint.X + _BoundaryPoint.Width / 2.0 - w1 / 2.0;
            y = _BoundaryPoint.Y + _BoundaryPoint.Height - h1;

            imgTick.SetValue(Canvas.LeftProperty, x);
            imgTick.SetValue(Canvas.TopProperty, y);
            imgTick.Width = w1;
            imgTick.Height = h1;

            // The hand is a fixed 50x50. Its left edge sits 15 units left of the rectangle's
            // horizontal centre and its top is at the vertical centre, so the same 400x100
            // rectangle places it at (185, 50).
            w1 = 50;
            h1 = 50;
            x = _BoundaryPoint.X + _BoundaryPoint.Width / 2.0 - 1.0 * w1 * 0.3;
            y = _BoundaryPoint.Y + _BoundaryPoint.Height / 2.0;



            imgHand.SetValue(Canvas.LeftProperty, x);
            imgHand.SetValue(Canvas.TopProperty, y);
            imgHand.Width = w1;
            imgHand.Height = h1;
        }

        /// <summary>
        /// Z-Index override compareTo method.
        /// </summary>
        /// <param name="objt">need to compare object</param>
        /// <returns>compareTo的传回值</returns>
        public override int CompareTo(Object objt)
        {
            // Anything that is not a TouchRectangleObject, null included, fails the 'as' cast and
            // throws ArgumentException.
            TouchRectangleObject objTouchRectangle = objt as TouchRectangleObject;


            if (objTouchRectangle != null)
            {
                // _CompareField 2 orders by RectangleOrderIndex; 1 and every other value order by
                // z-index.
                switch (_CompareField)
                {

                    case 1:
                        return _zIndex.CompareTo(objTouchRectangle._zIndex);

                    case 2:
                        return _RectangleOrderIndex.CompareTo(objTouchRectangle._RectangleOrderIndex);
                    default:
                        return _zIndex.CompareTo(objTouchRectangle._zIndex);
                }
            }
            else
                throw new ArgumentException("Object is not a WhiteboardObjectBase");
        }
    }
}
