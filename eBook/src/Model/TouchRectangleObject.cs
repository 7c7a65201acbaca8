/*
 * Draws a marked rectangle on a whiteboard canvas from XML attributes, with a tick image and a
 * hand image placed over it that can be shown or hidden. LoadXML reads the border color, style,
 * width and order index, and DrawObject then builds a transparent-filled Rectangle and both images
 * as children; the XML constructor calls them in that order. Position and size live in
 * _BoundaryPoint, which the OBJ_ properties, ReScaling, AdjustTickAndHandPos and ShowCorrectBorder
 * all read or write, so the images are placed again from it after every resize or redraw. Sync
 * messages carry the page and identifier, and an incoming "TAP" shows the tick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Xml.Linq;
using eBook.Utility;
using eBook.Model.Interface;
using System.Runtime.Serialization.Json;

namespace eBook.Model
{
    // 標記矩形
    public class TouchRectangleObject : WhiteboardObjectBase, ISequencyRectangle, Interface.ISyncAbleObject
    {
        /// <summary>
        /// The OBJ_ properties read and write _BoundaryPoint directly, so setting them changes the
        /// stored boundary but does not move the drawn Rectangle until ReScaling or
        /// ShowCorrectBorder runs.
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
                return (_BoundaryPoint.Width);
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
                return (_BoundaryPoint.Height);
            }
            set
            {
                _BoundaryPoint.Height = value;
            }
        }

        private string _BorderStyle;
        private string _ShapeStyle;
        private string _BorderColor;
        private double _BorderWidth;
        /// <summary>
        /// Sort key used by CompareTo when _CompareField is 2; LoadXML sets it to 0 when the XML
        /// has no such attribute.
        /// </summary>
        private int _RectangleOrderIndex;

        /// <summary>
        /// Created in CreateImageObject and collapsed until ShowTick or ShowHand; those methods and
        /// AdjustTickAndHandPos dereference them, so DrawObject must have run first.
        /// </summary>
        private System.Windows.Controls.Image imgTick;
        private System.Windows.Controls.Image imgHand;
        public int RectangleOrderIndex
        {
            get { return _RectangleOrderIndex; }
            set { _RectangleOrderIndex = value; }
        }
        /// <summary>
        /// Set by DrawRectangle and replaced on every redraw; null before the first draw.
        /// </summary>
        private Rectangle obj = null;
        public Rectangle objRectangle
        {
            get { return obj; }
            set { obj = value; }
        }

        public TouchRectangleObject()
        {

        }
        /// <summary>
        /// Loading must come before drawing, because DrawRectangle uses the border values that
        /// LoadXML sets.
        /// </summary>
        public TouchRectangleObject(XElement el)
        {
            this.LoadXML(el);
            this.DrawObject();
        }

        public override void Initial()
        {
            base.Initial();
        }



        /// <summary>
        /// Turns the current boundary into fractions of the previous reference size and multiplies
        /// them by the new parent size. For example, X=100 and W=200 on a reference width of 800
        /// give posX 0.125 and scaleW 0.25; with parentW 1200 the result is X=150 and W=300.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            Initial();
            _ParentWidth = parentW;
            _ParentHeight = parentH;

            double scaleW, scaleH;
            double posX, posY;
            double targetW, targetH;
            double targetX, targetY;
            scaleW = _BoundaryPoint.Width / _InitialTargetSize.Width;
            scaleH = _BoundaryPoint.Height / _InitialTargetSize.Height;
            posX = _BoundaryPoint.X / _InitialTargetSize.Width;
            posY = _BoundaryPoint.Y / _InitialTargetSize.Height;
            targetW = _ParentWidth * scaleW;
            targetH = _ParentHeight * scaleH;
            targetX = _ParentWidth * posX;
            targetY = _ParentHeight * posY;

            _BoundaryPoint.X = targetX;
            _BoundaryPoint.Y = targetY;
            _BoundaryPoint.Width = targetW;
            _BoundaryPoint.Height = targetH;
            // The new parent size becomes the reference, so the next call scales from the present
            // layout instead of compounding on the old one.
            this._InitialTargetSize.Width = parentW;
            this._InitialTargetSize.Height = parentH;

            // The drawn rectangle and both images follow the new boundary; obj must already exist
            // here.
            obj.Width = targetW;
            obj.Height = targetH;
            obj.SetValue(Canvas.LeftProperty, targetX);
            obj.SetValue(Canvas.TopProperty, targetY);
            AdjustTickAndHandPos();
        }



        public override void LoadXML(XElement el)
        {
            // Load Base Attribute
            baseLoadXML(el);

            // BorderColor, BorderStyle and BorderWidth are required: Attribute returns null when
            // one is missing, and reading .Value on it throws.
            _BorderColor = el.Attribute("BorderColor").Value;
            _BorderStyle = el.Attribute("BorderStyle").Value;
            _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value, PlayFunction.CurrentCultureInfo);
            // The order index is optional and falls back to 0.
            if (el.Attribute("RectangleOrderIndex") != null)
                _RectangleOrderIndex = int.Parse(el.Attribute("RectangleOrderIndex").Value, PlayFunction.CurrentCultureInfo);
            else
                _RectangleOrderIndex = 0;
        }

        public override void DrawObject()
        {
            DrawRectangle();
        }

        /// <summary>
        /// Every call creates a new Rectangle and new images and adds them to Children, so any
        /// earlier ones have to be removed first, as ShowCorrectBorder does.
        /// </summary>
        private void DrawRectangle()
        {
            this.obj = new Rectangle();
            obj.Fill = new SolidColorBrush(Colors.Transparent);

            // A null or unknown style string gets the same dash definition as "Solid" (index 0).
            switch (_BorderStyle)
            {
                case "Solid":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(0);
                    break;
                case "Dot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(1);
                    break;
                case "Dash":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(2);
                    break;
                case "DashDot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(3);
                    break;
                case "DashDotDot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(4);
                    break;
                default:
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(0);
                    break;
            }
            // With no color loaded, the stroke defaults to red.
            if (_BorderColor != null)
                obj.Stroke = DrawingTool.ColorParser(_BorderColor); // 轉換顏色的部份
            else
                obj.Stroke = new SolidColorBrush(Colors.Red);
            obj.StrokeThickness = _BorderWidth;
            this.Children.Add(obj);

            CreateImageObject();
        }

        /// <summary>
        /// Showing restores the loaded border color. Hiding only makes the stroke transparent, so
        /// the rectangle keeps its place and size.
        /// </summary>
        public void ShowColor(bool canShow)
        {
            // 設定顯示顏色
            if (canShow)
            {
                if (obj != null)
                {

                    if (_BorderColor != null)
                    {
                        SolidColorBrush brush = DrawingTool.ColorParser(_BorderColor);

                        // A color that parses to transparent would leave nothing visible when
                        // shown, so red is used instead.
                        if (brush.Color == Colors.Transparent)
                        {
                            brush = new SolidColorBrush(Colors.Red);
                            
                        }
                        
                        obj.Stroke = brush;                        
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

        /// <summary>
        /// Both images load as relative resources from the eBook assembly. The tick is fully opaque
        /// and the hand is half transparent. They are added after the rectangle, so they draw above
        /// it unless a ZIndex says otherwise.
        /// </summary>
        private void CreateImageObject()
        {
            // create Tick object
            string specificUri = "/eBook;component/Images/AnswerHook.png";            
            imgTick = new System.Windows.Controls.Image();
            string uriString = specificUri;
            BitmapImage BitmapImageSrcTick = new BitmapImage(new Uri(uriString, UriKind.Relative));
                        
            imgTick.Source = BitmapImageSrcTick;
            imgTick.Opacity = 1.0;
            this.Children.Add(imgTick);
            imgTick.Visibility = Visibility.Collapsed;



            //create hand object
            specificUri = "/eBook;component/Images/handhints.png";
            imgHand = new System.Windows.Controls.Image();
            uriString = specificUri;
            BitmapImage BitmapImageSrcHand = new BitmapImage(new Uri(uriString, UriKind.Relative));

            imgHand.Source = BitmapImageSrcHand;
            imgHand.Opacity = 0.5;
            this.Children.Add(imgHand);
            imgHand.Visibility = Visibility.Collapsed;
            
        }

        /// <summary>
        /// The position is recalculated each time the tick is shown, so it follows the latest
        /// boundary.
        /// </summary>
        public override void ShowTick(bool canShow) // TouchRectangleObject
        {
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

        public override void ShowHand(bool canShow)
        {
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

        /// <summary>
        /// The tick is a square of 30% of the boundary's smaller side, but never less than 50. It
        /// is centred horizontally with its bottom on the rectangle's bottom edge. The hand is
        /// always 50x50 and is placed near the centre.
        /// </summary>
        private void AdjustTickAndHandPos()
        {
            double targetX = 0, targetY = 0;
            double targetW = 0, targetH = 0;

            targetW = _BoundaryPoint.Width * 0.3;
            targetH = _BoundaryPoint.Height * 0.3;

            // Each side is raised to 50 separately. For example, a 400x100 boundary gives 120 and
            // 30, which become 120 and 50.
            if (targetW <50)
            {
                targetW = 50;
            }
            if (targetH <50)
            {
                targetH = 50;
            }

            // The two comparisons make a square from the smaller side, so 120x50 becomes 50x50.
            if (targetW < targetH)
            {
                targetH = targetW;
            }

            if (targetH < targetW)
            {
                targetW = targetH;
            }


            // Example: with X=100, Y=20, W=400, H=100 and a 50-wide tick, left is 100+200-25=275
            // and top is 20+100-50=70.
            targetX = this._BoundaryPoint.X + this._BoundaryPoint.Width / 2 - targetW / 2;
            targetY = this._BoundaryPoint.Y + this._BoundaryPoint.Height - targetH;
            this.imgTick.SetValue(Canvas.LeftProperty, targetX);
            this.imgTick.SetValue(Canvas.TopProperty, targetY);
            this.imgTick.Width = targetW;
            this.imgTick.Height = targetH;

            // With the same boundary, the hand's left is 100+200-15=285 and its top is 20+50=70,
            // its upper edge at the rectangle's vertical middle.
            targetW = 50;
            targetH = 50;
            targetX = this._BoundaryPoint.X + this._BoundaryPoint.Width / 2 - targetW*0.3;
            targetY = this._BoundaryPoint.Y + this._BoundaryPoint.Height / 2;
            this.imgHand.SetValue(Canvas.LeftProperty, targetX);
            this.imgHand.SetValue(Canvas.TopProperty, targetY);

            this.imgHand.Width = targetW;
            this.imgHand.Height = targetH;   
        }

        /// <summary>
        /// A compare field of 2 orders by RectangleOrderIndex; 1 or any other value orders by
        /// _zIndex. An argument that is not a TouchRectangleObject, including null, throws
        /// ArgumentException.
        /// </summary>
        public override int CompareTo(object objt)
        {
            TouchRectangleObject obj = objt as TouchRectangleObject;
            if (obj != null)
            {
                switch (_CompareField)
                {
                    case 1: return this._zIndex.CompareTo(obj._zIndex);
                    case 2: return this._RectangleOrderIndex.CompareTo(obj._RectangleOrderIndex);
                    default: return this._zIndex.CompareTo(obj._zIndex);
                }
            }
            else
                throw new ArgumentException("Object is not a WhiteboardObjectBase");
        }

        public override void SetBorderStyle(string borderStyle)
        {
            this._BorderStyle = borderStyle;
        }

        public void SetBorderColor(string borderColor)
        {
            this._BorderColor = borderColor;
        }


        //以下做Sync用
        public void sendBookSyncMessage(string params3)
        {
            // The message is the page, identifier and params3 joined by commas, for example
            // "3,R1,TAP".
            PlayFunction.PlayController.AriseBookSyncMessage(this.Page + "," + this.Identifier + "," + params3);
        }
        public void startSync(string params3)
        {
            //收到協同端的TAP訊號, 這個系統會準備好
            if (params3=="TAP")
            {
                //只有show tick
                ShowTick(true);
            }
            else if (params3.IndexOf("VERIFY:")==0)
            {
                //不interact
                return;
            }
        }

        public string getIdentifier()
        {
           return this.Identifier;
        }



        // 設定現實正解時的邊框
        public override void ShowCorrectBorder()
        {
            // Only width and style are forced; the loaded color stays. The old rectangle and
            // images are removed first, because DrawRectangle adds fresh ones and would otherwise
            // leave duplicates behind.
            _BorderWidth = 1.0;
            _BorderStyle = "Solid";
            if (obj != null)
                this.Children.Remove(obj);
            if (imgTick != null)
                this.Children.Remove(imgTick);
            if (imgHand != null)
                this.Children.Remove(imgHand);
            DrawRectangle();
            // The new rectangle, tick and hand take the place and size the old ones had.
            obj.Width = _BoundaryPoint.Width;
            obj.Height = _BoundaryPoint.Height;
            obj.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
            obj.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
            AdjustTickAndHandPos();
        }
    }
}
