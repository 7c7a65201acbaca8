/*
 * Builds a whiteboard element that is a bordered rectangle, an answer text box, or both, chosen by
 * the slice type string and the current operation mode, and lays it out from attributes read from
 * XML. LoadXML must run before DrawObject, because drawing reads the border, shape and brush
 * fields that loading fills in; the XElement constructor calls them in that order. DrawObject adds
 * the shapes as children, then adds a tick image, a hand image and an answer-error image.
 * ReScaling later converts the stored boundary from the previous target size to the new parent
 * size, moves the shapes, and calls AdjustTickAndHandPos to place the images and the sequence
 * label. Key and focus events from the text box go out through public delegate fields, and the
 * speech and sync methods act through the DefaultMotherboard ancestor.
 */
using System;
using System.Xml.Linq;
using eBook;
using eBook.Utility;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.ServiceModel;
using eBook.Model.Interface;


namespace eBook.Model
{
    /// <summary>
    /// CompareTo can order instances by z-index or by RectangleOrderIndex, which is also the number
    /// shown in the sequence label.
    /// </summary>
    public class InteractiveTouchRectangleObject : WhiteboardObjectBase, ISequencyRectangle, ISyncAbleObject
    {
        /// <summary>
        /// These are plain public delegate fields, not events, so any holder can reassign or invoke
        /// them. They are raised only after CombineTextBoxEventMethod has wired the text box, which
        /// DrawTextBox does only when Parent is a PracticeImageSection.
        /// </summary>
        public EventHandler OnTextBoxKeyDownEvent;
        /// <summary>
        /// Enter gets its own KeyEventHandler so the receiver sees the original KeyEventArgs. Every
        /// other key goes through OnTextBoxKeyDownEvent with EventArgs.Empty.
        /// </summary>
        public KeyEventHandler OnTextBoxKeyDownWithEnterEvent;
        public EventHandler OnTextBoxLostFocusEvent;
        public EventHandler OnTextBoxGotFocusEvent;

        /// <summary>
        /// Stays null until DrawRectangle runs. In Practice mode on an interactive slice only the
        /// text box is drawn, which is why ReScaling and ShowColor null-check this field.
        /// </summary>
        private Rectangle obj = null;
        /// <summary>
        /// Set only by DrawTextBox, which runs for interactive slices in the Presentation,
        /// Presentation2, SinglePageTurn and Practice modes. SpeechRecognitionInput and
        /// DynamicFontSize use it without a null check.
        /// </summary>
        private TextBox txtBox = null;
        /// <summary>
        /// LoadXML sets this to null when the Answer attribute is absent. txtBox_GotFocus treats
        /// null as the signal to use the slice's answer instead.
        /// </summary>
        private String _Answer = "";

        //顯示Rooms的題目題序
        protected TextBlock txtSequency = null;
        /// <summary>
        /// A scratch block that DynamicFontSize uses to measure text; that method replaces it with
        /// a new TextBlock on each call.
        /// </summary>
        private TextBlock txtTemp = new TextBlock();

        private int _JumpToProcedureSliceIndex;
        private string _BorderStyle;
        /// <summary>
        /// Only stored and returned through IsTyping.
        /// </summary>
        private bool isTyping = false;

        private string _ShapeStyle;
        private string _BorderColor;
        private double _BorderWidth;
        private int _RectangleOrderIndex;

        /// <summary>
        /// Holds a colour string. DrawRectangle parses it only when ShapeStyle is "FillRectangle".
        /// When the XML has no Brush attribute, LoadXML fills it with the ARGB string for
        /// transparent.
        /// </summary>
        private string _Brush = string.Empty;
        public string Brush
        {
            get { return _Brush; }
            set { _Brush = value; }
        }
        /// <summary>
        /// LoadXML sets this to true only when the IsCaseSensitive node value is exactly "1".
        /// </summary>
        private bool _IsCaseSensitive = false;


        /// <summary>
        /// Read from the required JumpToProcedureSliceIndex attribute. Nothing in this class acts
        /// on it.
        /// </summary>
        public int JumpToProcedureSliceIndex
        {
            get { return _JumpToProcedureSliceIndex; }
            set { _JumpToProcedureSliceIndex = value; }
        }

        /// <summary>
        /// These four accessors read and write _BoundaryPoint directly and do not relayout
        /// anything. A new value reaches the shapes only on the next ReScaling, and reaches the
        /// images only on the next AdjustTickAndHandPos.
        /// </summary>
        public override double OBJ_X
        {
            get
            {
                return this._BoundaryPoint.X;
            }
            set
            {
                this._BoundaryPoint.X = value;
            }
        }

        public override double OBJ_Y
        {
            get
            {
                return this._BoundaryPoint.Y;
            }
            set
            {
                this._BoundaryPoint.Y = value;
            }
        }

        public override double OBJ_W
        {
            get
            {
                return this._BoundaryPoint.Width;
            }
            set
            {
                this._BoundaryPoint.Width = value;
            }
        }

        public override double OBJ_H
        {
            get
            {
                return this._BoundaryPoint.Height;
            }
            set
            {
                this._BoundaryPoint.Height = value;
            }
        }

        public TextBox TxtBox
        {
            get
            {
                return this.txtBox;
            }
            set
            {
                this.txtBox = value;
            }
        }

        public Rectangle objRectangle
        {
            get { return this.obj; }
            set { this.obj = value; }
        }

        /// <summary>
        /// This value is the number shown in the sequence label and the key CompareTo uses when the
        /// compare field is 2.
        /// </summary>
        public int RectangleOrderIndex
        {
            get { return this._RectangleOrderIndex; }
            set { this._RectangleOrderIndex = value; }
        }

        public String Answer
        {
            get { return this._Answer; }
            set { this._Answer = value; }
        }


        public bool IsTyping
        {
            get { return this.isTyping; }
            set { this.isTyping = value; }
        }

        /// <summary>
        /// DrawRectangle reads this to set the sequence label's first visibility. ShowCorrectBorder
        /// sets it to true before it redraws.
        /// </summary>
        public bool Visible { get; set; }



        public string ShapeStyle
        {
            get
            {
                return this._ShapeStyle;
            }
            set { this._ShapeStyle = value; }
        }

        public bool IsCaseSensitive
        {
            get { return _IsCaseSensitive; }
            set { _IsCaseSensitive = value; }
        }


        /// <summary>
        /// Leaves every field at its default and draws nothing. The caller must call LoadXML and
        /// then DrawObject before using the layout or the Show methods.
        /// </summary>
        public InteractiveTouchRectangleObject()
        {

        }

        /// <summary>
        /// Loading comes first because DrawObject relies on the slice type and border fields that
        /// LoadXML sets.
        /// </summary>
        public InteractiveTouchRectangleObject(XElement el)
        {
            LoadXML(el);
            DrawObject();
        }
        /// <summary>
        /// LoadXML resets this to false and then sets it only from a parseable IsFinishButton
        /// attribute.
        /// </summary>
        public bool IsFinishButton = false;
        /// <summary>
        /// Assigned only when a RuleList child element exists. Otherwise it keeps its earlier
        /// value, which is null on a new instance.
        /// </summary>
        public RulesAndActionClass Base = null;
        public override void Initial()
        {
            base.Initial();
        }
        /// <summary>
        /// Each bound is turned into a fraction of the previous target size and then multiplied by
        /// the new parent size. Example: X=100 and W=200 with an initial width of 800 give 0.125
        /// and 0.25; with parentW=1200 they become X=150 and W=300. The target size is then set to
        /// the parent size, so a second call with the same size leaves the bounds unchanged.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            this.Initial();
            this._ParentWidth = parentW;
            this._ParentHeight = parentH;
            double widthScale = (this._BoundaryPoint.Width / this._InitialTargetSize.Width);
            double heightScale = (this._BoundaryPoint.Height / this._InitialTargetSize.Height);
            double x2WidthScale = (this._BoundaryPoint.X / this._InitialTargetSize.Width);
            double y2HeightScale = (this._BoundaryPoint.Y / this._InitialTargetSize.Height);
            double w2ParentScreenWidth = this._ParentWidth * widthScale;
            double h2ParentScreenHeight = this._ParentHeight * heightScale;
            double x2ParentScreenX = this._ParentWidth * (x2WidthScale);
            double y2ParentScreenY = this._ParentHeight * (y2HeightScale);
            this._BoundaryPoint.X = x2ParentScreenX;
            this._BoundaryPoint.Y = y2ParentScreenY;
            this._BoundaryPoint.Width = w2ParentScreenWidth;
            this._BoundaryPoint.Height = h2ParentScreenHeight;
            this._InitialTargetSize.Width = parentW;
            this._InitialTargetSize.Height = parentH;

            // The three non-interactive slice types only move and size the rectangle. The
            // interactive type also sizes the text box and refits its font. For any other type
            // only _BoundaryPoint and the images move.
            switch (this._sliceType)
            {
                case "eBook.Model.GeneralProcedureSlice":
                    {
                        if (this.obj != null)
                        {
                            //调整到长宽
                            this.obj.Width = w2ParentScreenWidth;
                            this.obj.Height = h2ParentScreenHeight;
                            this.obj.SetValue(Canvas.LeftProperty, x2ParentScreenX);
                            this.obj.SetValue(Canvas.TopProperty, y2ParentScreenY);
                        }
                        break;
                    }
                case "eBook.Model.FrameProcedureSlice":
                    {
                        if (this.obj != null)
                        {
                            //调整到长宽
                            this.obj.Width = w2ParentScreenWidth;
                            this.obj.Height = h2ParentScreenHeight;
                            this.obj.SetValue(Canvas.LeftProperty, x2ParentScreenX);
                            this.obj.SetValue(Canvas.TopProperty, y2ParentScreenY);
                        }
                        break;
                    }
                case "eBook.Model.MouseDragDropProcedureSlice":
                    {
                        if (this.obj != null)
                        {
                            //调整到长宽
                            this.obj.Width = w2ParentScreenWidth;
                            this.obj.Height = h2ParentScreenHeight;
                            this.obj.SetValue(Canvas.LeftProperty, x2ParentScreenX);
                            this.obj.SetValue(Canvas.TopProperty, y2ParentScreenY);
                        }
                        break;
                    }


                case "eBook.Model.InteractiveProcedureSlice":
                    {
                        //调整到长宽
                        if (this.txtBox != null)
                        {
                            this.txtBox.Width = w2ParentScreenWidth;
                            this.txtBox.Height = h2ParentScreenHeight;
                            this.txtBox.SetValue(Canvas.LeftProperty, x2ParentScreenX);
                            this.txtBox.SetValue(Canvas.TopProperty, y2ParentScreenY);

                            // This must follow the Width and Height assignments above, because
                            // DynamicFontSize grows the font until the text reaches txtBox.Width
                            // or txtBox.Height.
                            this.DynamicFontSize();

                            //add vertical alignment
                            this.txtBox.VerticalAlignment = VerticalAlignment.Top;
                            this.txtBox.Padding = new Thickness(0, 0, 0, 0);
                            this.txtBox.VerticalContentAlignment = VerticalAlignment.Top;
                            // Right alignment is applied only for a right-to-left layout;
                            // otherwise the alignment is left as it was.
                            if (Config.LayoutDirection=="RightToLeft")
                                this.txtBox.TextAlignment = TextAlignment.Right;
                        }
                        if (this.obj != null)
                        {
                            //调整到长宽
                            this.obj.Width = w2ParentScreenWidth;
                            this.obj.Height = h2ParentScreenHeight;
                            this.obj.SetValue(Canvas.LeftProperty, x2ParentScreenX);
                            this.obj.SetValue(Canvas.TopProperty, y2ParentScreenY);
                        }
                        break;
                    }
            }

            // This uses the three images created by CreateImageObject, so ReScaling must come
            // after DrawObject.
            this.AdjustTickAndHandPos();
        }

        /// <summary>
        /// BorderColor, BorderStyle, BorderWidth and JumpToProcedureSliceIndex are read through
        /// .Value with no null check, so they must be present. Every other attribute has a default
        /// or a guard.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);

            this._BorderColor = el.Attribute("BorderColor").Value;
            this._BorderStyle = el.Attribute("BorderStyle").Value;
            // Both numbers are parsed with PlayFunction.CurrentCultureInfo, so separators must
            // match that culture rather than the invariant one.
            this._BorderWidth = double.Parse(el.Attribute("BorderWidth").Value, PlayFunction.CurrentCultureInfo);
            this._JumpToProcedureSliceIndex = int.Parse(el.Attribute("JumpToProcedureSliceIndex").Value, PlayFunction.CurrentCultureInfo);
            if (el.Attribute("RectangleOrderIndex") != null)
                this._RectangleOrderIndex = int.Parse(el.Attribute("RectangleOrderIndex").Value, PlayFunction.CurrentCultureInfo);
            else
                this._RectangleOrderIndex = 0;
            if (el.Attribute("Answer") != null)
            {
                this._Answer = el.Attribute("Answer").Value;
            }
            else this._Answer = null;

            // 若是Finish_Button
            IsFinishButton = false;
            // If the attribute value cannot be parsed, TryParse writes false, so any value that is
            // not a boolean counts as not a finish button.
            if (el.Attribute("IsFinishButton") != null) bool.TryParse(el.Attribute("IsFinishButton").Value, out IsFinishButton);
            if (el.Element("RuleList") != null)
            {
                Base = new RulesAndActionClass(el.Element("RuleList"));
            }

            // The default style "Rectangle" makes DrawRectangle use a transparent fill and ignore
            // Brush.
            _ShapeStyle = (el.Attribute("ShapeStyle") != null) ? el.Attribute("ShapeStyle").Value : "Rectangle";
            _Brush = (el.Attribute("Brush") != null) ? el.Attribute("Brush").Value : DrawingTool.ToArgb(Colors.Transparent).ToString();
            _IsCaseSensitive = "1".Equals(Data.GetSpecifiedXMLnodeValue(el, "IsCaseSensitive"));
        }

        /// <summary>
        /// General, Frame and MouseDragDrop slices draw only the rectangle. An interactive slice
        /// draws the text box and then the rectangle in the two Presentation modes and in
        /// SinglePageTurn, the text box alone in Practice, and nothing in any other mode. An
        /// unknown slice type draws nothing.
        /// </summary>
        public override void DrawObject()
        {
            switch (this._sliceType)
            {
                case "eBook.Model.GeneralProcedureSlice":
                    {
                        this.DrawRectangle();
                        break;
                    }
                case "eBook.Model.FrameProcedureSlice":
                    {
                        this.DrawRectangle();
                        break;
                    }
                case "eBook.Model.InteractiveProcedureSlice":
                    {
                        switch (PlayFunction.OpMode)
                        {
                            case OperationMode.Presentation2:
                                {
                                    this.DrawTextBox();
                                    this.DrawRectangle();
                                    break;
                                }
                            case OperationMode.Presentation:
                                {
                                    this.DrawTextBox();
                                    this.DrawRectangle();
                                    break;
                                }
                            case OperationMode.SinglePageTurn:
                                {
                                    this.DrawTextBox();
                                    this.DrawRectangle();
                                    break;
                                }
                            case OperationMode.Practice:
                                {
                                    this.DrawTextBox();
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
                case "eBook.Model.MouseDragDropProcedureSlice":
                    {
                        this.DrawRectangle();
                        break;
                    }
            }
            
            // The images are created whichever branch ran, so the Show methods and
            // AdjustTickAndHandPos have images to work on even when no shape was drawn.
            this.CreateImageObject();
        }

        private void DrawTextBox()
        {
            txtBox = new TextBox();
            if (Config.TransparentInteractiveTouchRectangle)
            {
                txtBox.Background = new SolidColorBrush(Colors.Transparent);
                txtBox.BorderThickness = new Thickness(0, 0, 0, 0);
            }

            // This is a starting size only. On interactive slices ReScaling replaces it through
            // DynamicFontSize.
            this.txtBox.FontSize = 14;

            // The parent check below reads Parent when drawing happens. The forwarding delegates
            // are therefore wired only if the object already sits inside a PracticeImageSection
            // when DrawObject runs.
            this.Children.Add(this.txtBox);

            // Combine event Method to Rectangle
            if (this.Parent is PracticeImageSection)
                CombineTextBoxEventMethod();

            // The answer-fill handler is attached in every case, whether or not the forwarding
            // delegates were wired.
            this.txtBox.GotFocus += new RoutedEventHandler(txtBox_GotFocus);
        }
        /// <summary>
        /// Acts only in author mode, with hints hidden, no drawing tool active, and a Presentation
        /// mode. It writes this object's Answer, or if that is null the answer of the slice found
        /// through the ImageSection parent's DefaultMotherboard SliceIndex. A failed cast or lookup
        /// is logged and swallowed. Focus then moves to FocusItemRTB, so the box never keeps focus
        /// in that state.
        /// </summary>
        private void txtBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (Config.SelectedLaunchMode == LaunchMode.AuthorMode && PlayFunction.AnswerHintSwitch == AnswerHint.Hidden &&
                PlayFunction.DrawingType == DrawingType.None && (PlayFunction.OpMode == OperationMode.Presentation || PlayFunction.OpMode == OperationMode.Presentation2))
            {
                try
                {
                    if (this.Answer != null)
                    {
                        this.txtBox.Text = this.Answer;
                    }
                    else
                    {
                        this.txtBox.Text = (PlayFunction.PlayController.Project.ProcedureList.ProcedureSlice[((this.Parent as ImageSection).Parent as DefaultMotherboard).SliceIndex] as InteractiveProcedureSlice).Answer;
                    }
                }
                catch (Exception ex) { Utilities.Log(ex.Message + ex.StackTrace); }
                PlayFunction.CalvaVo.FocusItemRTB.Focus();
            }
        }
        /// <summary>
        /// Each call creates and adds a new Rectangle and a new sequence TextBlock, and obj and
        /// txtSequency then refer to the newest ones. Fill is the parsed Brush only for
        /// "FillRectangle"; every other style is transparent.
        /// </summary>
        private void DrawRectangle()
        {
            obj = new Rectangle();
            if (this._ShapeStyle == "FillRectangle")
                obj.Fill = DrawingTool.ColorParser(this.Brush);
            else
                obj.Fill = new SolidColorBrush(Colors.Transparent);
            // The five named styles map to indices 0 to 4. Any other name, including null, gets
            // index 0, the same as "Solid".
            switch (this._BorderStyle)
            {
                case "Solid":
                    {
                        obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(0);
                        break;
                    }
                case "Dot":
                    {
                        obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(1);
                        break;
                    }
                case "Dash":
                    {
                        obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(2);
                        break;
                    }
                case "DashDot":
                    {
                        obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(3);
                        break;
                    }
                case "DashDotDot":
                    {
                        obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(4);
                        break;
                    }
                default:
                    {
                        obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(0);
                        break;
                    }
            }
            // Only a null colour string falls back to red here. ShowColor also treats an empty
            // string as missing.
            if (_BorderColor != null)
                obj.Stroke = DrawingTool.ColorParser(this._BorderColor);
            else
                obj.Stroke = new SolidColorBrush(Colors.Red);
            obj.StrokeThickness = this._BorderWidth;

            this.Children.Add(this.obj);

            
            // The label shows the order index, which is 0 when the XML has no RectangleOrderIndex.
            txtSequency = new TextBlock();
            txtSequency.Text = _RectangleOrderIndex.ToString();
            Children.Add(txtSequency);
            txtSequency.Visibility = this.Visible ? Visibility.Visible : Visibility.Collapsed;


            //  滑鼠進入區域事件
            MouseEnter -= OnMouseEnter;
            // Removing the handler before adding it keeps a single OnMouseEnter subscription
            // across repeated draws. MouseLeave is added again on each draw, and each of those
            // handlers sets the same false flag.
            MouseEnter += OnMouseEnter;
            MouseLeave += JumpRectangleObject_MouseLeave;
        }

        /// <summary>
        /// Connects the text box to the private forwarders, which raise the public delegate fields
        /// with this object as the sender.
        /// </summary>
        private void CombineTextBoxEventMethod()
        {
            this.txtBox.KeyDown += new KeyEventHandler(OnTextBoxKeyDown);
            this.txtBox.GotFocus += new RoutedEventHandler(OnTextBoxGotFocus);
            this.txtBox.LostFocus += new RoutedEventHandler(OnTextBoxLostFocus);
        }

        /// <summary>
        /// Showing makes the rectangle visible and restores its border colour, using red when the
        /// colour string is null or empty. Hiding only makes the stroke transparent; the rectangle
        /// stays visible and keeps its fill. Both branches do nothing when no rectangle was drawn.
        /// </summary>
        public void ShowColor(bool canShow)
        {
            if (canShow)
            {
                if (this.obj != null)
                {
                    this.obj.Visibility = Visibility.Visible;
                    if (!string.IsNullOrEmpty(this._BorderColor))
                    {
                        SolidColorBrush color = DrawingTool.ColorParser(this._BorderColor);
                        obj.Stroke = color;
                    }
                    else
                    {
                        obj.Stroke = new SolidColorBrush(Colors.Red);
                    }
                }
            }
            else
            {
                if (this.obj != null)
                {
                    obj.Stroke = new SolidColorBrush(Colors.Transparent);
                }
            }
        }

        /// <summary>
        /// Returns a step factor that grows with the height. Example: 100 is above 90 but not above
        /// 110, so the result is 0.92. Any height of 15 or less, including zero or a negative
        /// value, gives 0.5.
        /// </summary>
        private double worthyfontscale(double tbheight)
        {
            double theScale = 0;

            if (tbheight > 500)
                theScale = 0.98f;
            else if (tbheight > 250)
                theScale = 0.97d;
            else if (tbheight > 150)
                theScale = 0.95d;
            else if (tbheight > 110)
                theScale = 0.93d;
            else if (tbheight > 90)
                theScale = 0.92d;
            else if (tbheight > 80)
                theScale = 0.9d;
            else if (tbheight > 60)
                theScale = 0.87;
            else if (tbheight > 40)
                theScale = 0.815;
            else if (tbheight > 30)
                theScale = 0.75;
            else if (tbheight > 25)
                theScale = 0.735;
            else if (tbheight > 20)
                theScale = 0.71;
            else if (tbheight > 15)
                theScale = 0.63;
            else if (tbheight > 10)
                theScale = 0.5;
            else theScale = 0.5;

            return theScale;
        }

        private Image imgTick;
        private Image imgHand;
        private Image imgAnswerError;
        /// <summary>
        /// Loads three images from pack-relative resource paths in this assembly and adds them as
        /// children. The tick is fully opaque and the hand is half transparent. All three start
        /// collapsed and get their size and position later from AdjustTickAndHandPos.
        /// </summary>
        private void CreateImageObject()
        {
            string pathCode = @"/eBook;component/Images/AnswerHook.png";
            imgTick = new Image();
            var path = pathCode;
            BitmapImage bitmapimage = new BitmapImage(new Uri(path, UriKind.Relative));
            imgTick.Source = bitmapimage;
            imgTick.Opacity = 1;
            this.Children.Add(imgTick);
            imgTick.Visibility = System.Windows.Visibility.Collapsed;

            pathCode = @"/eBook;component/Images/handhints.png";
            imgHand = new Image();
            path = pathCode;
            bitmapimage = new BitmapImage(new Uri(path, UriKind.Relative));
            imgHand.Source = bitmapimage;
            imgHand.Opacity = 0.5;
            this.Children.Add(imgHand);
            imgHand.Visibility = System.Windows.Visibility.Collapsed;

            pathCode = @"/eBook;component/Images/AnswerError.png";
            imgAnswerError = new Image();
            path = pathCode;
            bitmapimage = new BitmapImage(new Uri(path, UriKind.Relative));
            imgAnswerError.Source = bitmapimage;
            imgAnswerError.HorizontalAlignment = HorizontalAlignment.Left;
            imgAnswerError.VerticalAlignment = VerticalAlignment.Top;
            this.Children.Add(imgAnswerError);
            imgAnswerError.Visibility = System.Windows.Visibility.Collapsed;

        }

        /// <summary>
        /// Hides only the tick and the hand; the answer-error image and the sequence label keep
        /// their state. This needs CreateImageObject to have run, because it does not null-check
        /// the images.
        /// </summary>
        public void reset()
        {
           imgTick.Visibility = System.Windows.Visibility.Collapsed;
           imgHand.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Repositions on show, so the tick follows the current boundary even if ReScaling happened
        /// while it was hidden.
        /// </summary>
        public override void ShowTick(bool canShow)
        {
            if (imgTick == null)
            {
                return;
            }
            if (canShow)
            {
                imgTick.Visibility = System.Windows.Visibility.Visible;
                this.AdjustTickAndHandPos();
            }
            else
            {
                imgTick.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        public override void ShowHand(bool canShow)
        {
            if (imgHand == null)
            {
                return;
            }
            if (canShow)
            {
                imgHand.Visibility = System.Windows.Visibility.Visible;
                this.AdjustTickAndHandPos();
            }
            else
            {
                imgHand.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Unlike ShowTick, this has no null guard, so it needs a prior DrawRectangle. Each show
        /// also resets the label's colour to yellow and its size to 14.
        /// </summary>
        public override void ShowSequency(bool canShow)
        {
            if (canShow)
            {
                txtSequency.Visibility = System.Windows.Visibility.Visible;
                txtSequency.Foreground = new SolidColorBrush(Colors.Yellow);
                txtSequency.FontSize = 14;
                this.AdjustTickAndHandPos();
            }
            else
            {
                txtSequency.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Does not reposition, so the error image stays where the last AdjustTickAndHandPos put
        /// it.
        /// </summary>
        public override void ShowAnswerError(bool canShow)
        {
            if (canShow)
            {
                imgAnswerError.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                imgAnswerError.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The tick side is 30% of each boundary side, clamped to 25 through 40 and then squared to
        /// the smaller value. Example: 200x60 gives 60 and 18, then 40 and 25, so the tick is
        /// 25x25, centred at X+100-12.5.
        /// </summary>
        private void AdjustTickAndHandPos()
        {
            double left = 0;
            double top = 0;
            double widthHint = 0;
            double heightHint = 0;
            widthHint = this._BoundaryPoint.Width * 0.30;
            heightHint = this._BoundaryPoint.Height * 0.30;
            if (widthHint < 25)
            {
                widthHint = 25;
            }
            if (heightHint < 25)
            {
                heightHint = 25;
            }
            if (widthHint > 40)
            {
                widthHint = 40;
            }
            if (heightHint > 40)
            {
                heightHint = 40;
            }
            if (widthHint < heightHint)
            {
                heightHint = widthHint;
            }
            else if (heightHint < widthHint)
            {
                widthHint = heightHint;
            }
            left = this._BoundaryPoint.X + this._BoundaryPoint.Width / 2 - widthHint / 2;
            top = this._BoundaryPoint.Y + this._BoundaryPoint.Height / 2 - heightHint / 2;
            this.imgTick.SetValue(Canvas.LeftProperty, left);
            this.imgTick.SetValue(Canvas.TopProperty, top);
            this.imgTick.Width = widthHint;
            this.imgTick.Height = heightHint;


            // The hand and the error image are fixed at 50x50. Their left edge is 15 left of the
            // centre and their top edge is at the centre, so they hang below and to the right of
            // the middle.
            widthHint = 50;
            heightHint = 50;
            left = this._BoundaryPoint.X + this._BoundaryPoint.Width / 2 - widthHint * 0.30;
            top = this._BoundaryPoint.Y + this._BoundaryPoint.Height / 2;
            this.imgHand.SetValue(Canvas.LeftProperty, left);
            this.imgHand.SetValue(Canvas.TopProperty, top);
            this.imgHand.Width = widthHint;
            this.imgHand.Height = heightHint;

            this.imgAnswerError.Width = widthHint;
            this.imgAnswerError.Height = heightHint;
            this.imgAnswerError.SetValue(Canvas.LeftProperty, left);
            this.imgAnswerError.SetValue(Canvas.TopProperty, top);


            // A non-null label implies obj exists, because DrawRectangle creates both together.
            // The label is placed at the rectangle's top-right corner using obj's Canvas position
            // and ActualWidth, and ActualWidth stays 0 until WPF has laid the rectangle out.
            if (txtSequency != null)
            {
                widthHint = 20;
                heightHint = 20;
                left = this._BoundaryPoint.X + this._BoundaryPoint.Width / 2;
                top = this._BoundaryPoint.Y + this._BoundaryPoint.Height / 2;
                txtSequency.SetValue(Canvas.LeftProperty, Canvas.GetLeft(obj) + obj.ActualWidth - widthHint);
                txtSequency.SetValue(Canvas.TopProperty, Canvas.GetTop(obj));
                txtSequency.Width = widthHint;
                txtSequency.Height = heightHint;
            }
        }

        /// <summary>
        /// Compare field 2 orders by RectangleOrderIndex; 1 and every other value order by z-index.
        /// An argument that is not this type returns 999, so this object sorts after it.
        /// </summary>
        public override int CompareTo(object objt)
        {
            InteractiveTouchRectangleObject comparedObject = objt as InteractiveTouchRectangleObject;
            if (comparedObject != null)
            {
                switch (this._CompareField)
                {
                    case 1:
                        {
                            return this._zIndex.CompareTo(comparedObject.Z_Index);
                        }
                    case 2:
                        {
                            return this._RectangleOrderIndex.CompareTo(comparedObject._RectangleOrderIndex);
                        }
                    default:
                        {
                            return this._zIndex.CompareTo(comparedObject.Z_Index);
                        }
                }
            }
            else
                return 999;
        }

        /// <summary>
        /// Starts at size 1 and raises the size by 1 before each measurement, until the measured
        /// text is no longer smaller than the box in width or height. It then steps back once. The
        /// loop runs at least once, so if the first measurement at size 2 already fills the box the
        /// result is 1. The final size and the Arial Unicode MS family are both applied to the box.
        /// </summary>
        public void DynamicFontSize()
        {
            txtTemp = new TextBlock();

            FontFamily tempFF = new FontFamily("Arial Unicode Ms");
            txtTemp.FontFamily = tempFF;

            txtTemp.Text = txtBox.Text;

            double dynamicFS = 1;
            txtTemp.FontSize = dynamicFS;

            double w_txtTemp = txtTemp.ActualWidth;
            double h_txtTemp = txtTemp.ActualHeight;

            do
            {
                dynamicFS++;
                txtTemp.FontSize = dynamicFS;

                w_txtTemp = txtTemp.ActualWidth;
                h_txtTemp = txtTemp.ActualHeight;
            }
            while ((w_txtTemp < txtBox.Width) && (h_txtTemp < txtBox.Height));

            dynamicFS--;
            if (dynamicFS <= 0)
            {
                dynamicFS = 1;
            }
            txtBox.FontSize = dynamicFS;
            txtBox.FontFamily = tempFF;
        }

        /// <summary>
        /// Marking Enter as handled stops the event from being routed further. Other keys are left
        /// unhandled and reach the subscriber without the key details.
        /// </summary>
        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                if (OnTextBoxKeyDownWithEnterEvent != null)
                    OnTextBoxKeyDownWithEnterEvent(this, e);

                e.Handled = true;
            }
            else
            {
                if (this.OnTextBoxKeyDownEvent != null)
                {
                    this.OnTextBoxKeyDownEvent(this, EventArgs.Empty);
                }
            }
        }


        private void OnTextBoxGotFocus(object sender, EventArgs e)
        {
            if (this.OnTextBoxGotFocusEvent != null)
            {
                this.OnTextBoxGotFocusEvent(this, EventArgs.Empty);
            }
        }

        private void OnTextBoxLostFocus(object sender, EventArgs e)
        {
            if (this.OnTextBoxLostFocusEvent != null)
            {
                this.OnTextBoxLostFocusEvent(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Sets the action flag when the mode is not Operating and either a drawing tool is active
        /// or the screen state is not Normal, or whenever HandCursorOnAction is on. Leaving the
        /// element always clears the flag.
        /// </summary>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if ((Config.SelectedLaunchMode != LaunchMode.Operating && (PlayFunction.DrawingType != DrawingType.None
                || PlayFunction.ScreenOpState != ScreenOpState.Normal)) || Config.HandCursorOnAction)
                PlayFunction.IsInActionAbleObject = true;
        }

        private void JumpRectangleObject_MouseLeave(object sender, MouseEventArgs e)
        {
            PlayFunction.IsInActionAbleObject = false;
        }

        #region - SpeechMetadata -
        /// <summary>
        /// Writes the recognised text and then fires the same action event a tap would. It needs a
        /// drawn text box and a parent Canvas whose parent is a DefaultMotherboard.
        /// </summary>
        public void SpeechRecognitionInput(String input)
        {
            this.txtBox.Text = input;
            ((this.Parent as Canvas).Parent as DefaultMotherboard).WhiteboardObjectActionEvent(this, EventArgs.Empty);
        }
        #endregion - SpeechMetadata -


        #region - VariationMedia - 
        /// <summary>
        /// The message is the page, the identifier and params3 joined by commas, so the receiver
        /// can find the matching object.
        /// </summary>
        public void sendBookSyncMessage(String params3)
        {
            // 傳送檢查在目標端是否有物件可對應
            PlayFunction.PlayController.AriseBookSyncMessage(this.Page + ","
                              + this.Identifier + "," + params3);
        }
        /// <summary>
        /// "TAP" adds this object to the selection and fires its action as if it had been touched
        /// locally. A "VERIFY:" prefix is recognised but does nothing, and any other value is
        /// ignored.
        /// </summary>
        public void startSync(String params3)
        {
            if (params3 == "TAP")
            {
                // 假執行本物件動作            
                PlayFunction.SelectedItemList.Add(this);
                ((this.Parent as Canvas).Parent as DefaultMotherboard).WhiteboardObjectActionEvent(this, EventArgs.Empty);
            }
            else if (params3.IndexOf("VERIFY:") == 0)
            {
            }
        }
        public String getIdentifier()
        {
            return this.Identifier;
        }
        #endregion

        /// <summary>
        /// Overwrites the loaded border with a solid style, width 1 and a fixed colour value, marks
        /// the label visible, and draws a new rectangle and label with those settings.
        /// </summary>
        public override void ShowCorrectBorder()
        {
            this._BorderStyle = "Solid";
            this._BorderWidth = 1;
            this._BorderColor = "16777215";
            this.Visible = true;
            DrawRectangle();
        }

        /// <summary>
        /// Needs CreateImageObject to have run, because imgTick is not null-checked here.
        /// </summary>
        public bool IsTickVisible()
        {
            return imgTick.Visibility == Visibility.Visible;
        }
    }
}
