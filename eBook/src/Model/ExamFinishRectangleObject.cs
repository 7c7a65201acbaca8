/*
 * Represents one exam-finish region on a whiteboard page, built from an XML element and drawn as a
 * rectangle, a text box or both, depending on the slice type and the current operation mode.
 * LoadXML fills the border, shape, answer, rule, grading and test-time fields and registers the
 * instance in BookUtility.ExamFinishObject. DrawObject then uses those fields to create the
 * visuals and always adds hidden tick and hand images. ReScaling maps the stored bounds onto a new
 * parent size and repositions everything. Key and focus events from the text box are passed on
 * through public delegate fields, with this object as sender.
 */
using eBook.Utility;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System;
using System.Globalization;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Microsoft.Xna.Framework.Audio;
using System.Windows.Interactivity;
using GifImageLib;

namespace eBook.Model
{
    /// <summary>
    /// Ordering among these objects comes from CompareTo, and the field it compares is chosen by
    /// _CompareField.
    /// </summary>
    public class ExamFinishRectangleObject : WhiteboardObjectBase, ISequencyRectangle
    {
        #region Params
        /// <summary>
        /// Only DrawRectangle creates this, so it stays null in Practice mode on an interactive
        /// slice; the methods that use it check for null first.
        /// </summary>
        private Rectangle obj = null;
        /// <summary>
        /// LoadXML sets this to null, not empty, when the Answer attribute is absent, and
        /// txtBox_GotFocus then takes the answer from the slice instead.
        /// </summary>
        private string _Answer = "";
        private TextBox txtBox = null;
        protected TextBlock txtSequency = null;
        /// <summary>
        /// Scratch block used only to measure text; DynamicFontSize replaces it on every call.
        /// </summary>
        private TextBlock txtTemp = new TextBlock();
        public bool IsFinishButton = false;//作答完成按鈕
        /// <summary>
        /// Built only when the element has a RuleList child; otherwise it keeps its previous value.
        /// </summary>
        public RulesAndActionClass Base = null;
        #endregion



        #region Property
        private int _JumpToProcedureSliceIndex;
        private string _BorderStyle;
        private string _ShapeStyle;
        private string _BorderColor;
        private double _BorderWidth;
        private int _RectangleOrderIndex;
        private bool isTyping = false;
        private string _Brush = string.Empty;
        private Image imgTick;
        private Image imgHand;
        private bool _CorrectMistake = false;
        private bool _UploadPlatform = false;
        /// <summary>
        /// Holds minutes and seconds read from the TestTime node; it stays zero if parsing fails.
        /// </summary>
        private TimeSpan _TestTime = new TimeSpan(0);

        public string Brush
        {
            get { return _Brush; }
            set { _Brush = value; }
        }

        public int JumpToProcedureSliceIndex
        {
            get
            {
                return _JumpToProcedureSliceIndex;
            }
            set
            {
                _JumpToProcedureSliceIndex = value;
            }
        }

        /// <summary>
        /// These four accessors read and write _BoundaryPoint only; the drawn elements do not move
        /// until ReScaling or AdjustTickAndHandPos runs.
        /// </summary>
        public override double OBJ_X
        {
            get { return this._BoundaryPoint.X; }
            set { this._BoundaryPoint.X = value; }
        }
        public override double OBJ_Y
        {
            get { return this._BoundaryPoint.Y; }
            set { this._BoundaryPoint.Y = value; }
        }
        public override double OBJ_W
        {
            get { return this._BoundaryPoint.Width; }
            set { this._BoundaryPoint.Width = value; }
        }
        public override double OBJ_H
        {
            get { return this._BoundaryPoint.Height; }
            set { this._BoundaryPoint.Height = value; }
        }
        public TextBox TxtBox
        {
            get
            {
                return txtBox;
            }
            set
            {
                txtBox = value;
            }
        }
        public Rectangle objRectangle
        {
            get
            {
                return obj;
            }
            set
            {
                obj = value;
            }
        }
        public int RectangleOrderIndex
        {
            get { return _RectangleOrderIndex; }
            set { _RectangleOrderIndex = value; }
        }
        /// <summary>
        /// 被寫入txtBox中的答案
        /// </summary>
        public string Answer
        {
            get { return _Answer; }
            set { _Answer = value; }
        }


        public bool IsTyping
        {
            get
            {
                return isTyping;
            }
            set
            {
                isTyping = value;
            }
       
        }
        /// <summary>
        /// 評分等第是否可訂正，0:不可訂正(default), 1:可訂正
        /// </summary>
        public bool CorrectMistake { get => _CorrectMistake; set => _CorrectMistake = value; }
        public bool UploadPlatform { get => _UploadPlatform; set => _UploadPlatform = value; }
        public TimeSpan TestTime { get => _TestTime; set => _TestTime = value; }

        #endregion

        //Constructor
        public ExamFinishRectangleObject()
            : base()
        {

        }

        /// <summary>
        /// Public delegate fields rather than events; the handlers below invoke them only when they
        /// are non-null.
        /// </summary>
        public System.EventHandler OnTextBoxKeyDownEvent;
        public KeyEventHandler OnTextBoxKeyDownWithEnterEvent;
        public System.EventHandler OnTextBoxLostFocusEvent;
        public System.EventHandler OnTextBoxGotFocusEvent;

        /// <summary>
        /// LoadXML must run before DrawObject, because drawing reads the border, shape and brush
        /// fields that LoadXML fills.
        /// </summary>
        public ExamFinishRectangleObject(XElement el)
        {
            LoadXML(el);
            DrawObject();
        }

        public override void Initial()
        {

            base.Initial();
        }

        /// <summary>
        /// 因應ParentSection的長寬大小所做的轉換
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {

            this.Initial();

            _ParentWidth = parentW;
            _ParentHeight = parentH;

            //僅適合在尺寸等比例增減時適用
            double scaleW = this._BoundaryPoint.Width / this._InitialTargetSize.Width;
            // Example: bounds X=100, W=50 drawn for an initial target width of 1000, rescaled to
            // parentW=2000, give scaleW=0.05 and atvWidth=100, then atvPx=0.1 and actualX=200.
            double scaleH = this._BoundaryPoint.Height / this._InitialTargetSize.Height;

            double atvPx = this._BoundaryPoint.X / this._InitialTargetSize.Width;
            double atvPy = this._BoundaryPoint.Y / this._InitialTargetSize.Height;

            double atvWidth = this._ParentWidth * scaleW;
            double atvHeight = this._ParentHeight * scaleH;

            double actualX = this._ParentWidth * atvPx;
            double actualY = this._ParentHeight * atvPy;

            this._BoundaryPoint.X = actualX;
            this._BoundaryPoint.Y = actualY;
            this._BoundaryPoint.Width = atvWidth;
            this._BoundaryPoint.Height = atvHeight;

            // Storing the new parent size makes the next call scale from these bounds instead of
            // the original ones.
            this._InitialTargetSize.Width = parentW;
            this._InitialTargetSize.Height = parentH;

            // Any slice type not listed here still gets its _BoundaryPoint updated, but no drawn
            // element is moved.
            switch (this._sliceType)
            {
                case "eBook.Model.GeneralProcedureSlice":
                    if (obj != null)
                    {
                        obj.Width = atvWidth;
                        obj.Height = atvHeight;
                        obj.SetValue(Canvas.LeftProperty, actualX);
                        obj.SetValue(Canvas.TopProperty, actualY);
                    }
                    break;
                case "eBook.Model.FrameProcedureSlice":
                    if (obj != null)
                    {
                        obj.Width = atvWidth;
                        obj.Height = atvHeight;
                        obj.SetValue(Canvas.LeftProperty, actualX);
                        obj.SetValue(Canvas.TopProperty, actualY);
                    }
                    break;
                case "eBook.Model.MouseDragDropProcedureSlice":
                    if (obj != null)
                    {
                        obj.Width = atvWidth;
                        obj.Height = atvHeight;
                        obj.SetValue(Canvas.LeftProperty, actualX);
                        obj.SetValue(Canvas.TopProperty, actualY);
                    }
                    break;
                case "eBook.Model.InteractiveProcedureSlice":
                    if (txtBox != null)
                    {
                        txtBox.Width = atvWidth;
                        txtBox.Height = atvHeight;
                        txtBox.SetValue(Canvas.LeftProperty, actualX);
                        txtBox.SetValue(Canvas.TopProperty, actualY);
                        // Runs after Width and Height are set, because DynamicFontSize measures
                        // against txtBox.Width and txtBox.Height.
                        DynamicFontSize();
                        txtBox.VerticalAlignment = VerticalAlignment.Top;         //0509
                        txtBox.Padding = new Thickness(0, 0, 0, 0);               //0509
                        txtBox.VerticalContentAlignment = VerticalAlignment.Top;  //0509
                    }

                    if (obj != null)
                    {
                        obj.Width = atvWidth;
                        obj.Height = atvHeight;
                        obj.SetValue(Canvas.LeftProperty, actualX);
                        obj.SetValue(Canvas.TopProperty, actualY);
                    }
                    break;
            }

            // Requires imgTick and imgHand to exist, so DrawObject must have run before any
            // rescale.
            AdjustTickAndHandPos();
        }

        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);

            if (el.Attribute("BorderColor") != null) this._BorderColor = el.Attribute("BorderColor").Value;
            if (el.Attribute("BorderStyle") != null) this._BorderStyle = el.Attribute("BorderStyle").Value;
            if (el.Attribute("BorderWidth") != null)
            {
                // Parsed with PlayFunction.CurrentCultureInfo; any width above 500 is replaced by
                // 3, so 800 becomes 3 while 500 is kept.
                this._BorderWidth = double.Parse(el.Attribute("BorderWidth").Value, PlayFunction.CurrentCultureInfo);
                if (_BorderWidth > 500) _BorderWidth = 3;
            }
            // int.Parse throws on a value that is not an integer, and that aborts the rest of the
            // load.
            if (el.Attribute("JumpToProcedureSliceIndex") != null) this._JumpToProcedureSliceIndex = int.Parse(el.Attribute("JumpToProcedureSliceIndex").Value);
            if (el.Attribute("RectangleOrderIndex") != null) this._RectangleOrderIndex = int.Parse(el.Attribute("RectangleOrderIndex").Value);
            else this._RectangleOrderIndex = 0;

            if (el.Attribute("Answer") != null)
            {
                this._Answer = el.Attribute("Answer").Value;
            }
            else _Answer = null;
            // Reset first so that a missing attribute, or one TryParse cannot read, leaves the
            // flag false.
            IsFinishButton = false;//作答完成按鈕
            if (el.Attribute("IsFinishButton") != null)//作答完成按鈕
                bool.TryParse( el.Attribute("IsFinishButton").Value,out IsFinishButton);

            if (el.Element("RuleList") != null)
            {
                Base = new RulesAndActionClass(el.Element("RuleList"));
            }


            // With no Brush attribute, the default is the ARGB string of Colors.Transparent.
            this._Brush = el.Attribute("Brush") != null ? (el.Attribute("Brush").Value) : (DrawingTool.ToArgb(Colors.Transparent)).ToString();
            this._ShapeStyle = el.Attribute("ShapeStyle") != null ? (el.Attribute("ShapeStyle").Value) : "Rectangle";

            // Only the exact text "1" turns either flag on; "true" or "01" leave it false.
            _CorrectMistake = "1".Equals(Utility.Data.GetSpecifiedXMLnodeValue(el, "CorrectMistake"));
            _UploadPlatform = "1".Equals(Utility.Data.GetSpecifiedXMLnodeValue(el, "UploadPlatform"));

            System.Globalization.DateTimeFormatInfo enUS = new System.Globalization.DateTimeFormatInfo();
            enUS.ShortTimePattern = "hh:mm:ss";

            // The node must hold two colon-separated integers read as minutes and seconds, so
            // "5:3" becomes "00:05:03", which is five minutes three seconds; a value with no colon
            // makes t[1] throw.
            string[] t = Utility.Data.GetSpecifiedXMLnodeValue(el, "TestTime").Split(':');
            string testTime = $"00:{int.Parse(t[0]).ToString("00")}:{int.Parse(t[1]).ToString("00")}";
            TimeSpan.TryParse(testTime, enUS, out _TestTime);

            // Every instance that loads overwrites this shared reference, so the most recently
            // loaded object is the one registered.
            BookUtility.ExamFinishObject = this;
        }

        //繪製物件
        public override void DrawObject()
        {

            switch (this._sliceType)
            {
                case "eBook.Model.GeneralProcedureSlice":
                    DrawRectangle();
                    break;
                case "eBook.Model.FrameProcedureSlice":
                    DrawRectangle();
                    break;
                case "eBook.Model.MouseDragDropProcedureSlice":
                    DrawRectangle();
                    break;
                case "eBook.Model.InteractiveProcedureSlice":

                    switch (PlayFunction.OpMode)
                    {
                        case OperationMode.Presentation2:
                            DrawTextBox();
                            //動畫黑片改成在這邊產生       0509-1
                            DrawRectangle();
                            break;
                        case OperationMode.Presentation:
                            DrawTextBox();
                            //動畫黑片改成在這邊產生       0509-2
                            DrawRectangle();
                            break;
                        // Practice mode creates only the text box, so obj and txtSequency stay
                        // null here.
                        case OperationMode.Practice:
                            DrawTextBox();
                            break;
                        case OperationMode.SinglePageTurn:
                            DrawTextBox();
                            //動畫黑片改成在這邊產生       0509-2
                            DrawRectangle();
                            break;
                    }
                    break;
            }


            // Added after the shapes, so the images come later in Children than the rectangle and
            // text box.
            CreateImageObject();   //0509 create 答案上面打勾符號及單步練習提示小手
        }

        /// <summary>
        /// 因應程序生成TextBox文字輸入方塊
        /// </summary>
        private void DrawTextBox()
        {
            // A new TextBox is created and added on every call, and the field is replaced with it.
            txtBox = new TextBox();

            if (Config.TransparentInteractiveTouchRectangle)
            {

                txtBox.Background = new SolidColorBrush(Colors.Transparent);
                txtBox.BorderThickness = new Thickness(0, 0, 0, 0);
            }
            txtBox.FontSize = 14;
            Children.Add(txtBox);

            // The forwarding handlers are attached before txtBox_GotFocus, so OnTextBoxGotFocus is
            // invoked first on focus.
            CombineTextBoxEventMethod();
            txtBox.GotFocus += txtBox_GotFocus;
        }

        private void txtBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // The box is filled in only when operating, answer hints are hidden, no drawing tool
            // is active and the mode is Presentation or Presentation2.
            if (Config.SelectedLaunchMode == LaunchMode.Operating &&
                PlayFunction.AnswerHintSwitch == AnswerHint.Hidden &&
                PlayFunction.DrawingType == DrawingType.None &&
                (PlayFunction.OpMode == OperationMode.Presentation || PlayFunction.OpMode == OperationMode.Presentation2))
            {
                try {
                    if (this.Answer != null)
                    {
                        this.txtBox.Text = this.Answer;
                    }
                    else
                    {
                        // The fallback requires Parent to be an ImageSection whose Parent is a
                        // DefaultMotherboard; if any cast or lookup fails, the exception is logged
                        // and the text is left unchanged.
                        this.txtBox.Text = (PlayFunction.PlayController.Project.ProcedureList.ProcedureSlice[((this.Parent as ImageSection).Parent as DefaultMotherboard).SliceIndex] as InteractiveProcedureSlice).Answer;
                    }
                }
                catch (Exception ex) { Utilities.Log(ex.Message + ex.StackTrace); }
                // Focus is moved to PlayFunction.CalvaVo.FocusItemRTB, so the text box does not
                // keep focus after being filled.
                PlayFunction.CalvaVo.FocusItemRTB.Focus();

            }


        }


        /// <summary>
        /// 繪製物件
        /// </summary>
        private void DrawRectangle()
        {
            obj = new Rectangle();
            if (_ShapeStyle == "FillRectangle") obj.Fill = DrawingTool.ColorParser(Brush);
            else obj.Fill = new SolidColorBrush(Colors.Transparent);
            // Style names map to BorderStyleDefinition indexes 0 to 4; any other or missing name
            // uses index 0, the same as Solid.
            switch (this._BorderStyle)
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

            // A rectangle with any BorderColor attribute gets a transparent stroke; one without it
            // gets a red stroke.
            if (_BorderColor != null) obj.Stroke = new SolidColorBrush(Colors.Transparent);
            else obj.Stroke = new SolidColorBrush(Colors.Red);

            obj.StrokeThickness = _BorderWidth;
            obj.Fill = new SolidColorBrush(DrawingTool.ToColor("01FFFFFF"));

            Children.Add(obj);

            // The label shows _OrderIndex, not RectangleOrderIndex, and stays collapsed until
            // ShowSequency(true).
            txtSequency = new TextBlock();
            txtSequency.Text = _OrderIndex.ToString();
            Children.Add(txtSequency);
            txtSequency.Visibility = System.Windows.Visibility.Collapsed;

            // Removing before adding keeps a single MouseEnter subscription if DrawRectangle runs
            // again on the same instance.
            MouseEnter -= OnMouseEnter;
            MouseEnter += OnMouseEnter;
            MouseLeave += JumpRectangleObject_MouseLeave;
        }
        /// <summary>
        /// 合併程序文字輸入方塊的各項事件處理流程
        /// </summary>
        private void CombineTextBoxEventMethod()
        {
            txtBox.KeyDown += OnTextBoxKeyDown;
            txtBox.GotFocus += OnTextBoxGotFocus;
        }

        /// <summary>
        /// 使框選的區域顯示線框顏色
        /// </summary>
        /// <param name="canShow">bool類，線框顯示與否</param>
        public void ShowColor(bool canShow)
        {
            // With true, the rectangle becomes visible and gets a red stroke only when
            // _BorderColor is null or empty; otherwise the stroke is transparent. With false, only
            // the stroke is cleared, and Visibility is left as it was.
            if (canShow)
            {
                if (this.obj != null)
                {
                    this.obj.Visibility = System.Windows.Visibility.Visible;
                    if (!String.IsNullOrEmpty(this._BorderColor))
                    {
                        SolidColorBrush _BorderCLR = DrawingTool.ColorParser(_BorderColor);
                        this.obj.Stroke = new SolidColorBrush(Colors.Transparent);
                    }
                    else
                    {
                        this.obj.Stroke = new SolidColorBrush(Colors.Red);
                    }
                }
            }
            else
            {
                if (this.obj != null)
                {
                    this.obj.Stroke = new SolidColorBrush(Colors.Transparent);
                }
            }
        }

        /// <summary>
        /// 依據文字輸入方塊的大小訂出最適宜的字體大小
        /// </summary>
        /// <param name="tbheight">TextBox的高度</param>
        private double worthyfontscale(double tbheight)
        {
            // Returns the coefficient of the first band whose lower bound the height exceeds; for
            // example, a height of 100 passes the 90 test, giving 0.92, and any height of 15 or
            // less gives 0.5 or 0.63.
            double coefficient = 0;
            if (tbheight > 500)
                coefficient = 0.98f;
            else if(tbheight > 250)
                coefficient = 0.97;
            else if(tbheight > 150)
                coefficient = 0.95;
            else if(tbheight > 110)
                coefficient = 0.93;
            else if(tbheight > 90)
                coefficient = 0.92;
            else if(tbheight > 80)
                coefficient = 0.9;
            else if(tbheight > 60)
                coefficient = 0.87;
            else if(tbheight > 40)
                coefficient = 0.815;
            else if(tbheight > 30)
                coefficient = 0.75;
            else if(tbheight > 25)
                coefficient = 0.735;
            else if(tbheight > 20)
                coefficient = 0.71;
            else if(tbheight > 15)
                coefficient = 0.63;
            else if(tbheight > 10)
                coefficient = 0.5;
            else
                coefficient = 0.5;

            return coefficient;
        }

        #region 建立打勾及提示小手圖示

        /// <summary>
        /// Both images use relative pack URIs into the eBook assembly and start collapsed; the tick
        /// is opaque and the hand is half transparent.
        /// </summary>
        private void CreateImageObject()
        {
            string imageURI = "/eBook;component/Images/AnswerHook.png";

            //加載hook標記
            imgTick = new Image();
            var uri = imageURI;
            var image = new BitmapImage(new Uri(uri, UriKind.Relative));
            imgTick.Source = image;
            imgTick.Opacity = 1;
            Children.Add(imgTick);
            imgTick.Visibility = System.Windows.Visibility.Collapsed;

            //hand hint為當小步練習開啟時
            imageURI = "/eBook;component/Images/handhints.png";

            imgHand = new Image();
            uri = imageURI;
            image = new BitmapImage(new Uri(uri, UriKind.Relative));
            imgHand.Source = image;
            imgHand.Opacity = 0.5;
            Children.Add(imgHand);
            imgHand.Visibility = System.Windows.Visibility.Collapsed;

        }

        /// <summary>
        /// The images are repositioned each time they are shown, so they follow any bounds change
        /// made since they were last placed.
        /// </summary>
        public override void ShowTick(bool canShow)
        {
            if (canShow)
            {
                this.imgTick.Visibility = System.Windows.Visibility.Visible;
                AdjustTickAndHandPos();
            }
            else
            {
                this.imgTick.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        public override void ShowHand(bool canShow)
        {
            if (canShow)
            {
                this.imgHand.Visibility = System.Windows.Visibility.Visible;
                AdjustTickAndHandPos();
            }
            else
            {
                this.imgHand.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// txtSequency is created only by DrawRectangle, so this needs a drawn rectangle.
        /// </summary>
        public override void ShowSequency(bool canShow)
        {
            if (canShow)
            {
                this.txtSequency.Visibility = System.Windows.Visibility.Visible;
                this.txtSequency.Foreground = new SolidColorBrush(Colors.Red);
                this.txtSequency.FontSize = 14;
                AdjustTickAndHandPos();
            }
            else
            {
                this.txtSequency.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void AdjustTickAndHandPos()
        {
            // The tick size is 30% of each side, clamped to 25–40, and then both sides take the
            // smaller value; for example, bounds of 200×60 give 60 and 18, clamp to 40 and 25, and
            // end as 25×25, centred at X + 100 − 12.5.
            double entryX = 0, entryY = 0;
            double scaleW = 30, scaleH = 30;

            scaleW = (_BoundaryPoint.Width * 0.3);
            scaleH = (_BoundaryPoint.Height * 0.3);
            if (scaleW < 25)
            {
                scaleW = 25;
            }
            if (scaleH < 25)
            {
                scaleH = 25;
            }
            if (scaleW > 40)
            {
                scaleW = 40;
            }
            if (scaleH > 40)
            {
                scaleH = 40;
            }
            if (scaleW < scaleH)
            {
                scaleH = scaleW;
            }
            if (scaleH < scaleW)
            {
                scaleW = scaleH;
            }
            entryX = _BoundaryPoint.X + (this._BoundaryPoint.Width / 2.0) - (scaleW / 2.0);
            entryY = _BoundaryPoint.Y + (this._BoundaryPoint.Height / 2.0) - (scaleH / 2.0);
            imgTick.SetValue(Canvas.LeftProperty, entryX);
            imgTick.SetValue(Canvas.TopProperty, entryY);
            imgTick.Width = scaleW;
            imgTick.Height = scaleH;

            //手勢hint
            scaleW = 50;
            scaleH = 50;

            // The hand keeps a fixed 50×50 size; its left edge sits 15 to the left of the centre
            // and its top at the centre line.
            entryX = _BoundaryPoint.X + (this._BoundaryPoint.Width / 2.0) - (scaleW * 0.3);     //中心點 - 寬度的0.3, object  x軸置中, y軸中心靠下
            entryY = _BoundaryPoint.Y + (this._BoundaryPoint.Height / 2.0);
            imgHand.SetValue(Canvas.LeftProperty, entryX);
            imgHand.SetValue(Canvas.TopProperty, entryY);
            imgHand.Width = scaleW;
            imgHand.Height = scaleH;

            // The sequence label is null when no rectangle was drawn, so it is placed only when
            // present, at the exact centre with a size of 20×20.
            if (this.txtSequency != null)
            {
                scaleW = 20;
                scaleH = 20;
                entryX = _BoundaryPoint.X + (this._BoundaryPoint.Width / 2.0);
                entryY = _BoundaryPoint.Y + (this._BoundaryPoint.Height / 2.0);
                txtSequency.SetValue(Canvas.LeftProperty, entryX);
                txtSequency.SetValue(Canvas.TopProperty, entryY);
                txtSequency.Width = scaleW;
                txtSequency.Height = scaleH;
            }

        }
        #endregion 建立打勾及提示小手圖示


        #region 建立起始物件並根據不同的CompareField做比較排序

        /// <summary>
        /// _CompareField 2 orders by RectangleOrderIndex, and 1 or any other value orders by
        /// _zIndex; when the other object is not an ExamFinishRectangleObject, the result is 999,
        /// which sorts this one after it.
        /// </summary>
        public override int CompareTo(object objt)
        {
            ExamFinishRectangleObject temp = objt as ExamFinishRectangleObject;
            if (temp != null)
            {
                switch (this._CompareField)
                {
                    case 1:
                        return _zIndex.CompareTo(temp._zIndex);
                    case 2:
                        return _RectangleOrderIndex.CompareTo(temp._RectangleOrderIndex);
                    default:
                        return _zIndex.CompareTo(temp._zIndex);
                }
            }
            else return 999;
        }





        #endregion 建立起始物件並根據不同的CompareField做比較排序

        #region 動態調整文字大小

        //動態調整文字大小
        public void DynamicFontSize()
        {

            // The size grows from 2 by steps of one, and each step measures the box's text in
            // Arial Unicode MS, until the measured width or height reaches the box's size.
            double i = 1;
            txtTemp = new TextBlock();
            FontFamily newfontfamliy = new FontFamily("Arial Unicode Ms");
            txtTemp.FontFamily = newfontfamliy;
            txtTemp.Text = this.txtBox.Text;
            txtTemp.FontSize = i;

            double w = txtTemp.ActualWidth;
            double h = txtTemp.ActualHeight;
            do
            {
                i++;
                txtTemp.FontSize = i;
                w = txtTemp.ActualWidth;
                h = txtTemp.ActualHeight;
            }
            while (w < txtBox.Width && h < txtBox.Height);
            // Steps back to the last size tried before the limit was reached; since the loop runs
            // at least once, i is at least 1 here.
            i--;
            if (i <= 0)
            {
                i = 1;
            }
            this.txtBox.FontSize = i;
            this.txtBox.FontFamily = newfontfamliy;
        }
        #endregion 動態調整文字大小

        #region TextBoxEvents
        /// <summary>
        /// Enter passes the original KeyEventArgs to the Enter delegate, while every other key
        /// raises OnTextBoxKeyDownEvent with EventArgs.Empty.
        /// </summary>
        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (OnTextBoxKeyDownWithEnterEvent != null) OnTextBoxKeyDownWithEnterEvent(this, e);
            }
            else
            {
                if (OnTextBoxKeyDownEvent != null)
                {
                    OnTextBoxKeyDownEvent(this, EventArgs.Empty);
                }
            }
        }

        private void OnTextBoxGotFocus(object sender, EventArgs e)
        {
            if (OnTextBoxGotFocusEvent != null)
            {
                OnTextBoxGotFocusEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Passes the event on to OnTextBoxLostFocusEvent with this object as sender.
        /// </summary>
        private void OnTextBoxLostFocus(object sender, EventArgs e)
        {
            if (OnTextBoxLostFocusEvent != null)
            {
                OnTextBoxLostFocusEvent(this, EventArgs.Empty);
            }
        }
        #endregion

        #region NearHide
        private void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {

            // && binds tighter than ||, so HandCursorOnAction alone is enough; otherwise the flag
            // is set only outside Operating mode while a drawing tool is active or the screen
            // state is not Normal.
            if (Config.SelectedLaunchMode != LaunchMode.Operating &&
                (PlayFunction.DrawingType != DrawingType.None || PlayFunction.ScreenOpState != ScreenOpState.Normal) ||Config.HandCursorOnAction)
            {
                PlayFunction.IsInActionAbleObject = true;
            }
        }
        private void JumpRectangleObject_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            PlayFunction.IsInActionAbleObject = false;
        }
        #endregion

        #region 語音辨識(Speech recognition)
        /// <summary>
        /// 等候語音辨識(SpeechRecognition)之答案輸入(後方接動作, 原為自動點選完成按鈕)
        /// </summary>
        /// <param name="input"></param>
        public void SpeechRecognitionInput(string input)
        {
            // txtBox must exist, which requires an interactive slice, and Parent must be a Canvas
            // whose Parent is a DefaultMotherboard; the recognised text is then submitted through
            // WhiteboardObjectActionEvent.
            this.txtBox.Text = input;
            var mb = ((this.Parent as Canvas).Parent as DefaultMotherboard);
            mb.WhiteboardObjectActionEvent(this, EventArgs.Empty);
        }
        #endregion
    }
}
