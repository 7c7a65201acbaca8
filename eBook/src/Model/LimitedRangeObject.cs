/*
 * Represents a rectangular answer region on a whiteboard page, whose visuals depend on the slice
 * type it belongs to and, for interactive slices, on the operation mode. Building it from XML runs
 * LoadXML to read the border, shape, brush and order attributes, then DrawObject, which creates a
 * bordered Rectangle, a TextBox or both, and finally the hidden tick, hand and error images.
 * ReScaling turns the stored boundary into fractions of the previous target size, applies them to
 * the new parent size and moves the overlay images. Text box key and focus events go out through
 * public delegate fields, and sync messages carry the page and identifier.
 */
using System;
using eBook.Model.Interface;
using System.Xml.Linq;
using System.Windows.Media;
using eBook.Utility;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Ink;
using System.Windows;
using System.Windows.Resources;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GifImageLib;
namespace eBook.Model
{
    /// <summary>
    /// 文字輸入區元件
    /// </summary>
    public class LimitedRangeObject : WhiteboardObjectBase, ISequencyRectangle, ISyncAbleObject
    {
        /// <summary>
        /// Colour string used as the rectangle fill only when the shape style is FillRectangle;
        /// LoadXML defaults it to the ARGB string of transparent.
        /// </summary>
        public string Brush
        {
            get { return _Brush; }
            set { _Brush = value; }
        }

        public int JumpToProcedureSliceIndex
        {
            get { return _JumpToProcedureSliceIndex; }
            set { _JumpToProcedureSliceIndex = value; }
        }

        /// <summary>
        /// The four OBJ_ properties read and write _BoundaryPoint directly, so ReScaling and
        /// AdjustTickAndHandPos see any change made through them.
        /// </summary>
        public override double OBJ_X
        {
            get { return _BoundaryPoint.X; }
            set { _BoundaryPoint.X = value; }
        }

        public override double OBJ_Y
        {
            get { return _BoundaryPoint.Y; }
            set { _BoundaryPoint.Y = value; }
        }

        public override double OBJ_W
        {
            get { return _BoundaryPoint.Width; }
            set { _BoundaryPoint.Width = value; }
        }

        public override double OBJ_H
        {
            get { return _BoundaryPoint.Height; }
            set { _BoundaryPoint.Height = value; }
        }

        /// <summary>
        /// Stays null unless DrawTextBox ran, which happens only for interactive slices.
        /// </summary>
        public TextBox TxtBox
        {
            get { return txtBox; }
            set { txtBox = value; }
        }

        /// <summary>
        /// Stays null unless DrawRectangle ran; an interactive slice in Practice mode never gets a
        /// rectangle.
        /// </summary>
        public Rectangle objRectangle
        {
            get { return obj; }
            set { obj = value; }
        }

        /// <summary>
        /// Sort key that CompareTo uses when _CompareField is 2.
        /// </summary>
        public int RectangleOrderIndex
        {
            get { return _RectangleOrderIndex; }
            set { _RectangleOrderIndex = value; }
        }

        /// <summary>
        /// Copied into the text box by txtBox_GotFocus; it starts as an empty string, so the
        /// slice-answer fallback there runs only after null is assigned.
        /// </summary>
        public string Answer
        {
            get { return _Answer; }
            set { _Answer = value; }
        }

        public bool IsTyping
        {
            get { return isTyping; }
            set { isTyping = value; }
        }

        public string ErrorMessageBySelf
        {
            get { return errorMessageBySelf; }
            set { errorMessageBySelf = value; }
        }

        Rectangle obj = null;
        TextBox txtBox = null;
        string _Answer = "";
        string _Brush = string.Empty;
        protected TextBlock txtSequency = null;
        /// <summary>
        /// Measuring block for DynamicFontSize, which replaces it on each call.
        /// </summary>
        TextBlock txtTemp = new TextBlock();
        bool isTyping = false;
        /// <summary>
        /// Public delegate fields the owner assigns; they are raised with this object as sender,
        /// and the Enter handler also passes the original KeyEventArgs.
        /// </summary>
        public EventHandler OnTextBoxKeyDownEvent;
        public KeyEventHandler OnTextBoxKeyDownWithEnterEvent;
        public EventHandler OnTextBoxLostFocusEvent;
        public EventHandler OnTextBoxGotFocusEvent;

        int _JumpToProcedureSliceIndex;
        string _BorderStyle;
        string _ShapeStyle;
        string _BorderColor;
        double _BorderWidth;
        int _RectangleOrderIndex;
        string errorMessageBySelf = string.Empty;

        /// <summary>
        /// Created by CreateImageObject and collapsed at first; the Show methods and
        /// AdjustTickAndHandPos dereference them, so DrawObject must run before any of those.
        /// </summary>
        Image imgTick;
        Image imgHand;
        Image imgAnswerError;
        /// <summary>
        /// Builds no visuals; callers must call LoadXML and then DrawObject before ReScaling or any
        /// Show method, because those use the images.
        /// </summary>
        public LimitedRangeObject()
        {

        }

        /// <summary>
        /// LoadXML must come first because DrawObject branches on _sliceType and reads the shape,
        /// border and brush fields that it sets.
        /// </summary>
        public LimitedRangeObject(XElement el)
        {
            LoadXML(el);
            DrawObject();
        }
        
        #region Override functions
        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// Each coordinate becomes a fraction of _InitialTargetSize and is multiplied by the new
        /// parent size; for example, X = 100 with an initial width of 800 and parentW = 1600 gives
        /// ox = 0.125 and scalX = 200.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {

            Initial();            
            _ParentWidth = parentW;
            _ParentHeight = parentH;         

            //計算OBJ屬性
            double ow = _BoundaryPoint.Width / _InitialTargetSize.Width;
            double oh = _BoundaryPoint.Height / _InitialTargetSize.Height;
            double ox = _BoundaryPoint.X / _InitialTargetSize.Width;
            double oy = _BoundaryPoint.Y / _InitialTargetSize.Height;
            double scalW = _ParentWidth * ow;                           //w
            double scalH = _ParentHeight * oh;                          //h
            double scalX = _ParentWidth * ox;                           //X
            double scalY = _ParentHeight * oy;                          //Y

            _BoundaryPoint.X = scalX;
            _BoundaryPoint.Y = scalY;
            _BoundaryPoint.Width = scalW;
            _BoundaryPoint.Height = scalH;



            // The new parent size becomes the reference for the next call, so scaling does not
            // compound; calling again with the same size leaves the boundary unchanged.
            _InitialTargetSize.Width = parentW;
            _InitialTargetSize.Height = parentH;

            // The three non-interactive slice types resize only the rectangle, the interactive
            // type resizes the text box and the rectangle, and any other slice type updates only
            // _BoundaryPoint.
            switch (_sliceType)
            {
                case "eBook.Model.GeneralProcedureSlice":

                    if (obj != null)
                    {
                        obj.Width = scalW;
                        obj.Height = scalH;
                        obj.SetValue(Canvas.LeftProperty, (double)scalX);
                        obj.SetValue(Canvas.TopProperty, (double)scalY);
                    }
                    break;
                    
                case "eBook.Model.FrameProcedureSlice":

                    if (obj != null)
                    {
                        obj.Width = scalW;
                        obj.Height = scalH;
                        obj.SetValue(Canvas.LeftProperty, (double)scalX);
                        obj.SetValue(Canvas.TopProperty, (double)scalY);
                    }
                    break;
                case "eBook.Model.MouseDragDropProcedureSlice":

                    if (obj != null)
                    {
                        obj.Width = scalW;
                        obj.Height = scalH;
                        obj.SetValue(Canvas.LeftProperty, (double)scalX);
                        obj.SetValue(Canvas.TopProperty, (double)scalY);
                    }

                    break;
                case "eBook.Model.InteractiveProcedureSlice":

                    if (txtBox != null)
                    {
                        txtBox.Width = scalW;
                        txtBox.Height = scalH;
                        txtBox.SetValue(Canvas.LeftProperty, (double)scalX);
                        txtBox.SetValue(Canvas.TopProperty, (double)scalY);

                        // Has to follow the Width and Height assignments, because the font search
                        // measures against the new box size.
                        DynamicFontSize();
                        // Top alignment and zero padding make the text start at the box's top
                        // edge, which matches the height the font was fitted to.
                        txtBox.VerticalAlignment = VerticalAlignment.Top;
                        txtBox.Padding = new Thickness(0, 0, 0, 0);
                        txtBox.VerticalContentAlignment = VerticalAlignment.Top;
                    }

                    if (obj != null)
                    {
                        obj.Width = scalW;
                        obj.Height = scalH;
                        obj.SetValue(Canvas.LeftProperty, (double)scalX);
                        obj.SetValue(Canvas.TopProperty, (double)scalY);
                    }

                    break;
                default:
                    break;
            }

            // Runs after _BoundaryPoint holds the scaled values, so the overlays follow the new
            // position.
            AdjustTickAndHandPos();
        }

        /// <summary>
        /// BorderColor, BorderStyle and BorderWidth must be present, because their Value is read
        /// without a null check. RectangleOrderIndex defaults to 0, ErrorMessageBySelf keeps its
        /// previous value when absent, ShapeStyle defaults to Rectangle and Brush to transparent.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            _BorderColor = el.Attribute("BorderColor").Value;
            _BorderStyle = el.Attribute("BorderStyle").Value;
            _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value, PlayFunction.CurrentCultureInfo);
            if (el.Attribute("RectangleOrderIndex") != null) _RectangleOrderIndex = int.Parse(el.Attribute("RectangleOrderIndex").Value, PlayFunction.CurrentCultureInfo); else _RectangleOrderIndex = 0;
            if (el.Attribute("ErrorMessageBySelf") != null) errorMessageBySelf = el.Attribute("ErrorMessageBySelf").Value;
            
            _ShapeStyle = el.Attribute("ShapeStyle") != null ? el.Attribute("ShapeStyle").Value : "Rectangle";
            _Brush = el.Attribute("Brush") != null ? el.Attribute("Brush").Value : DrawingTool.ToArgb(Colors.Transparent).ToString();
        }

        /// <summary>
        /// For an interactive slice, Practice mode draws only the text box, three modes draw both,
        /// and any other mode draws neither. Unknown slice types also draw nothing, but the images
        /// are still created.
        /// </summary>
        public override void DrawObject()
        {
            switch (_sliceType)
            {
                case "eBook.Model.GeneralProcedureSlice":
                    DrawRectangle();
                    break;
                case "eBook.Model.FrameProcedureSlice":
                    DrawRectangle();
                    break;
                case "eBook.Model.InteractiveProcedureSlice":                    
                    switch (PlayFunction.OpMode)
                    {
                        case OperationMode.Presentation2:
                            DrawTextBox();
                            DrawRectangle();
                            break;
                        case OperationMode.Presentation:
                            DrawTextBox();
                            DrawRectangle();
                            break;
                        case OperationMode.Practice:
                            DrawTextBox();                           
                            break;
                        case OperationMode.SinglePageTurn:
                            DrawTextBox();
                            DrawRectangle();
                            break;
                    }
                    break;
                case "eBook.Model.MouseDragDropProcedureSlice":
                    DrawRectangle();
                    break;
            }
            // The images are added to Children last, so within this panel they draw above the
            // rectangle and text box.
            CreateImageObject();
        }

        /// <summary>
        /// The starting font size of 14 is replaced by DynamicFontSize during ReScaling. GotFocus
        /// gets two handlers, the forwarding one and txtBox_GotFocus, and both run on each focus.
        /// </summary>
        void DrawTextBox()
        {

            txtBox = new TextBox();
            if (Config.TransparentInteractiveTouchRectangle)
            {
                txtBox.Background = new SolidColorBrush(Colors.Transparent);
                txtBox.BorderThickness = new Thickness(0, 0, 0, 0);
            }
            txtBox.FontSize = 14;
            Children.Add(txtBox);
            CombineTextBoxEventMethod();
            txtBox.GotFocus += new RoutedEventHandler(txtBox_GotFocus);
        }

        //雲端同步的系統提示
        void txtBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Acts only in cloud launch mode with answer hints hidden, no drawing tool active and
            // a presentation mode; otherwise the focus event has no effect here.
            if ((Config.SelectedLaunchMode == Utility.LaunchMode.Cloud)
                && (PlayFunction.AnswerHintSwitch == AnswerHint.Hidden)
                && (PlayFunction.DrawingType == DrawingType.None)
                && (PlayFunction.OpMode == OperationMode.Presentation || PlayFunction.OpMode == OperationMode.Presentation2))
            {
                try
                {
                    // When Answer is null, the slice answer is taken by walking Parent to
                    // ImageSection to DefaultMotherboard and indexing the procedure list with its
                    // SliceIndex; any failed cast or lookup is logged and ignored.
                    if (Answer!=null) 
                    {
                    txtBox.Text = Answer;                        
                    }
                    else    //Answer等於NULL時，撈取此題組答案
                    {
                        txtBox.Text = (PlayFunction.PlayController.Project.ProcedureList.ProcedureSlice[((this.Parent as ImageSection).Parent as DefaultMotherboard).SliceIndex] as InteractiveProcedureSlice).Answer;  
                    }
                    
                }
                catch (Exception ex)
                {
                    Utilities.Log(ex.Message + ex.StackTrace);
                }
                // Runs whether or not the answer lookup succeeded, so focus always leaves the text
                // box once the conditions match.
                PlayFunction.CalvaVo.FocusItemRTB.Focus();
            }
        }

        /// <summary>
        /// Any shape style other than FillRectangle gets a transparent fill. An unrecognised border
        /// style falls back to definition 0, the same as Solid, and a null border colour gives a
        /// red stroke.
        /// </summary>
        void DrawRectangle()
        {
            obj = new Rectangle();

            if (_ShapeStyle == "FillRectangle")
                obj.Fill = DrawingTool.ColorParser(Brush);
            else
                obj.Fill = new SolidColorBrush(Colors.Transparent);
            switch (_BorderStyle)
            {
                case "Solid":
                    obj.StrokeDashArray =PlayFunction.BorderStyleDefinition(0);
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
                default :
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(0);
                    break;
            }
            if (_BorderColor != null)
                obj.Stroke = DrawingTool.ColorParser(_BorderColor);
            else
                obj.Stroke = new SolidColorBrush(Colors.Red);
            obj.StrokeThickness = _BorderWidth;
            Children.Add(obj);

            // The sequence label shows _OrderIndex and stays collapsed until ShowSequency(true).
            txtSequency = new TextBlock();
            txtSequency.Text = _OrderIndex.ToString();
            Children.Add(txtSequency);
            txtSequency.Visibility = Visibility.Collapsed;

            // Removing before adding keeps exactly one MouseEnter handler if DrawRectangle runs
            // again; MouseLeave is added without removal, and its handler only clears a flag.
            MouseEnter -= new MouseEventHandler(OnMouseEnter);
            MouseEnter += new MouseEventHandler(OnMouseEnter);
            MouseLeave += new MouseEventHandler(JumpRectangleObject_MouseLeave);
        }

        #region Method of Methods
        void CombineTextBoxEventMethod()
        {
            txtBox.KeyDown += new KeyEventHandler(OnTextBoxKeyDown);
            txtBox.GotFocus += new RoutedEventHandler(OnTextBoxGotFocus);
        }

        /// <summary>
        /// Hiding makes only the stroke transparent and leaves the rectangle visible. Showing
        /// restores visibility and the border colour, with an empty or null colour shown as red.
        /// </summary>
        public void ShowColor(bool canShow)
        {
            if (canShow)
            {
                if (obj != null)
                {
                    obj.Visibility = Visibility.Visible;
                    if (!string.IsNullOrEmpty(_BorderColor))
                    {
                        SolidColorBrush newBrush = DrawingTool.ColorParser(_BorderColor);
                        obj.Stroke = newBrush as Brush;
                    }
                    else
                    {
                        obj.Stroke = new SolidColorBrush(Colors.Red);
                    }
                }
            }
            else
            {
                if (obj != null)
                {
                    obj.Stroke = new SolidColorBrush(Colors.Transparent);
                }
            }
        }

        

        //依照手寫答案框的高度修改字體參數
        double worthyfontscale(double tbheight)
        {
            // Thresholds are strict greater-than checks taken from the top down; for example, a
            // height of 100 gives 0.92, and any height of 10 or less gives 0.5.
            double scale = 0;

            if (tbheight > 500) { scale = 0.98f; }
            else if (tbheight > 250) { scale = 0.97d; }
            else if (tbheight > 150) { scale = 0.95d; }
            else if (tbheight > 110) { scale = 0.93d; }
            else if (tbheight > 90 ) { scale = 0.92d; }
            else if (tbheight > 80 ) { scale = 0.9d; }
            else if (tbheight > 60 ) { scale = 0.87d; }
            else if (tbheight > 40) { scale = 0.815d; }
            else if (tbheight > 30) { scale = 0.75d; }
            else if (tbheight > 25 ) { scale = 0.735d;}
            else if (tbheight > 20 ) { scale = 0.71d; }
            else if (tbheight > 15 ) { scale = 0.63d; }
            else if (tbheight > 10 ) { scale = 0.5d; }
            else { scale = 0.5d; }

            return scale;
        }

        /// <summary>
        /// Each image loads from a relative component resource URI, is added to Children and starts
        /// collapsed; the tick is fully opaque and the hand half transparent.
        /// </summary>
        void CreateImageObject()
        {

            #region Tick
            string FilePath = "/eBook;component/Images/AnswerHook.png";
            imgTick = new Image();
            string uriToImage = FilePath;
            var imageUri = new Uri(uriToImage, UriKind.Relative);
            var imageSource = new BitmapImage(imageUri);
            imgTick.Source = imageSource;
            imgTick.Opacity = 1;
            Children.Add(imgTick);
            imgTick.Visibility = Visibility.Collapsed;
            #endregion

            #region Hand
            FilePath = "/eBook;component/Images/handhints.png";
            imgHand = new Image();
            uriToImage = FilePath;
             imageUri = new Uri(uriToImage, UriKind.Relative);
             imageSource = new BitmapImage(imageUri);
            imgHand.Source = imageSource;
            imgHand.Opacity = 0.5;
            Children.Add(imgHand);
            imgHand.Visibility = Visibility.Collapsed;


            #endregion

            #region AnswerError
            FilePath = "/eBook;component/Images/AnswerError.png";
            imgAnswerError = new Image();
            uriToImage = FilePath;
            imageUri = new Uri(uriToImage, UriKind.Relative);
            imageSource = new BitmapImage(imageUri);
            imgAnswerError.Source = imageSource;
            imgAnswerError.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            imgAnswerError.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            Children.Add(imgAnswerError);
            imgAnswerError.Visibility = Visibility.Collapsed;

            #endregion
        }

        /// <summary>
        /// Repositions on show, so the tick follows the latest boundary even if the object was
        /// rescaled while hidden.
        /// </summary>
        public override void ShowTick(bool canShow)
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
        /// The null guard is needed because txtSequency exists only when DrawRectangle ran; the
        /// image methods have no guard, since CreateImageObject always runs in DrawObject.
        /// </summary>
        public override void ShowSequency(bool canShow)
        {
            if (txtSequency == null) return;
            if (canShow)
            {
                txtSequency.Visibility = Visibility.Visible;
                txtSequency.Foreground = new SolidColorBrush(Colors.Red);
                txtSequency.FontSize = 14;
                AdjustTickAndHandPos();
            }
            else
            {
                txtSequency.Visibility = Visibility.Collapsed;
            }
        }

        public override void ShowAnswerError(bool canShow)
        {
            if (canShow)
            {
                imgAnswerError.Visibility = Visibility.Visible;
            }
            else
            {
                imgAnswerError.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Worked example for the tick: a 200 by 60 boundary gives 60 by 18, the 25 to 40 clamp
        /// makes that 40 by 25, and the squaring steps reduce both to 25. The icon is then centred
        /// at X + 100 − 12.5 and Y + 30 − 12.5.
        /// </summary>
        void AdjustTickAndHandPos()
        {
            double cavX = 0;
            double cavY = 0;
            double cavW = 0;
            double cavH = 0;


            #region tick & wrong
            cavW = _BoundaryPoint.Width * 0.3;                          //Tick的寬度為題組框寬度的0.3倍
            cavH = _BoundaryPoint.Height * 0.3;                         //Tick的高度為題組框高度的0.3倍

            //限制打勾圖示大小
            if (cavW < 25) { cavW = 25; }
            if (cavH < 25) { cavH = 25; }
            if (cavW > 40) { cavW = 40; }
            if (cavH > 40) { cavH = 40; }

            //等比例縮放
            if (cavW < cavH) { cavH = cavW; } //由於長寬比例會隨著操作縮放，這邊再判斷一次
            // After this line and the one above, both sides equal the smaller one, so the tick and
            // error icons stay square whatever the boundary's aspect ratio.
            if (cavH < cavW) { cavW = cavH; } //由於長寬比例會隨著操作縮放，這邊再判斷一次

            cavX = _BoundaryPoint.X + (_BoundaryPoint.Width / 2) - (cavW / 2);
            cavY = _BoundaryPoint.Y + (_BoundaryPoint.Height / 2) - (cavH / 2);

            imgTick.SetValue(Canvas.LeftProperty, (double)cavX);
            imgTick.SetValue(Canvas.TopProperty, (double)cavY);
            imgTick.Width = cavW;
            imgTick.Height = cavH;

            // The error icon shares the tick's size and position, so the two overlap exactly.
            imgAnswerError.SetValue(Canvas.LeftProperty, (double)cavX);
            imgAnswerError.SetValue(Canvas.TopProperty, (double)cavY);
            imgAnswerError.Width = cavW;
            imgAnswerError.Height = cavH;

            #endregion

            #region Hand
            cavW = 50;
            cavH = 50;

            // The 50 by 50 hand starts 15 pixels left of the horizontal centre (0.3 × 50), and its
            // top edge sits on the vertical centre.
            cavX = _BoundaryPoint.X + (_BoundaryPoint.Width / 2) - (cavW * 0.3);
            cavY = _BoundaryPoint.Y + (_BoundaryPoint.Height / 2);

            imgHand.SetValue(Canvas.LeftProperty, (double)cavX);
            imgHand.SetValue(Canvas.TopProperty, (double)cavY);
            imgHand.Width = cavW;
            imgHand.Height = cavH;


            #endregion

            #region Sequency

            // The 20 by 20 label's top-left corner sits on the boundary centre.
            if (txtSequency != null)
            {
                cavW = 20;
                cavH = 20;

                cavX = _BoundaryPoint.X + (_BoundaryPoint.Width / 2);
                cavY = _BoundaryPoint.Y + (_BoundaryPoint.Height / 2);

                txtSequency.SetValue(Canvas.LeftProperty, (double)cavX);
                txtSequency.SetValue(Canvas.TopProperty, (double)cavY);
                txtSequency.Width = cavW;
                txtSequency.Height = cavH;
            }

            #endregion
        }
        #endregion


        #endregion

        /// <summary>
        /// Field 2 compares RectangleOrderIndex; field 1 and any other value compare _zIndex. An
        /// object that is not a LimitedRangeObject gets 999, which sorts this instance after it.
        /// </summary>
        public override int CompareTo(object objt)
        {         
            LimitedRangeObject ww = objt as LimitedRangeObject;
            if (ww != null)
            {
                switch (_CompareField)
                {
                    case 1:
                        return _zIndex.CompareTo(ww._zIndex);                   
                    case 2:
                        return _RectangleOrderIndex.CompareTo(ww._RectangleOrderIndex);                    
                    default:
                        return _zIndex.CompareTo(ww._zIndex);
                }
            }
            return 999;
        }

        #region Events handlers
        /// <summary>
        /// Grows the font from 2 by one point until the measured width or height reaches the box
        /// size, then steps back one and keeps a minimum of 1; if size 19 first reaches the width,
        /// 18 is used. It measures the text present at call time, so later typing is refitted only
        /// on the next ReScaling.
        /// </summary>
        public void DynamicFontSize()
        {
            txtTemp = new TextBlock();
            FontFamily MingLiu = new FontFamily("Arial Unicode Ms");
            txtTemp.FontFamily = MingLiu;
            txtTemp.Text = txtBox.Text;
            double font = (double)1;   //初始字型大小
            txtTemp.FontSize = font;
            double w = txtTemp.ActualWidth;
            double h = txtTemp.ActualHeight;
            do
            {
                font = font + 1;
                txtTemp.FontSize = font;
                w = txtTemp.ActualWidth;
                h = txtTemp.ActualHeight;
            }
            while (w < txtBox.Width && h < txtBox.Height);
            font = font - 1;
            if (font <= 0)
            {
                font = 1;
            }
            txtBox.FontSize = font;
            txtBox.FontFamily = MingLiu;
        }

        /// <summary>
        /// Enter goes to OnTextBoxKeyDownWithEnterEvent with the original arguments; every other
        /// key goes to OnTextBoxKeyDownEvent with EventArgs.Empty.
        /// </summary>
        void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (OnTextBoxKeyDownWithEnterEvent != null)
                    OnTextBoxKeyDownWithEnterEvent.Invoke(this, e);
            }
            else
            {
                if (OnTextBoxKeyDownEvent != null)
                {
                    OnTextBoxKeyDownEvent(this, EventArgs.Empty);
                }
            }
        }

        void OnTextBoxGotFocus(object sender, EventArgs e)
        {
            if (OnTextBoxGotFocusEvent != null)
            {
                OnTextBoxGotFocusEvent(this, EventArgs.Empty);
            }
        }

        void OnTextBoxLostFocus(object sender, EventArgs e)
        {
            if (OnTextBoxLostFocusEvent != null)
            {
                OnTextBoxLostFocusEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets the flag when HandCursorOnAction is true, or when the launch mode is not Operating
        /// and either a drawing tool is active or the screen state is not Normal.
        /// </summary>
        void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (((LaunchMode.Operating != Config.SelectedLaunchMode) && ((DrawingType.None != PlayFunction.DrawingType) || (ScreenOpState.Normal != PlayFunction.ScreenOpState))) || (true == Config.HandCursorOnAction))
            {
                PlayFunction.IsInActionAbleObject = true;
            }
        }

        /// <summary>
        /// Clears the flag on every leave, whether or not enter set it.
        /// </summary>
        void JumpRectangleObject_MouseLeave(object sender, MouseEventArgs e)
        {
            PlayFunction.IsInActionAbleObject = false;
        }

        /// <summary>
        /// Requires an existing text box and a parent Canvas inside a DefaultMotherboard; the
        /// action event must follow the text assignment so the page object gets the recognised
        /// text.
        /// </summary>
        public void SpeechRecognitionInput(string input)
        {
            txtBox.Text = input;
            //+ 語音辨識結束後必須將文字加入pageobject                                                                              
            ((this.Parent  as Canvas).Parent as DefaultMotherboard).WhiteboardObjectActionEvent(this, EventArgs.Empty);
        }
        #endregion

        #region ISyncAbleObject Members

        /// <summary>
        /// The message is the page, the identifier and params3, joined by commas.
        /// </summary>
        public void sendBookSyncMessage(string params3)
        {
            PlayFunction.PlayController.AriseBookSyncMessage(this.Page + "," + this.Identifier + "," + params3);
        }

        /// <summary>
        /// Only TAP is handled: the object is added to the selected list before the action event is
        /// raised, and any other value is ignored.
        /// </summary>
        public void startSync(string params3)
        {

            if (params3 == "TAP")
            {
                PlayFunction.SelectedItemList.Add(this);
                ((this.Parent as Canvas).Parent as DefaultMotherboard).WhiteboardObjectActionEvent(this, EventArgs.Empty);
            }
            
        }

        public string getIdentifier()
        {
            return this.Identifier;
        }

        #endregion
    }
}
