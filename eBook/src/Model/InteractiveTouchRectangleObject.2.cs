/*
 * Shows one rectangular region on a procedure slice, loaded from an XML element, as a bordered
 * rectangle, a text box or both, depending on the slice type and the play mode. LoadXML fills the
 * fields, DrawObject builds the child controls, and ReScaling maps the stored bounds onto a new
 * parent size before repositioning the children. The tick, hand and sequence-number overlays are
 * positioned from the same _BoundaryPoint by AdjustTickAndHandPos. Key presses and focus in the
 * text box are re-raised through public delegate fields with this object as sender. Mouse enter
 * and leave set a flag on PlayFunction.
 */
using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using eBook.Utility;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace eBook.Model
{
    public class InteractiveTouchRectangleObject : WhiteboardObjectBase, ISequencyRectangle
    {
        #region "Attribute"
        /// <summary>
        /// Read from the required JumpToProcedureSliceIndex XML attribute. This class only stores
        /// and exposes it.
        /// </summary>
        private int _JumpToProcedureSliceIndex;
        private string _BorderStyle;                                //Rectangle Border Style
        private string _ShapeStyle;                                 //Rectangle Shape Style
        private string _BorderColor;                                //Rectangle Border Color
        private double _BorderWidth;                                //Rectangle Border Width
        private int _RectangleOrderIndex;                           //Rectangle Order
        /// <summary>
        /// Null until DrawRectangle runs. In Practice mode on an interactive slice it stays null,
        /// so every use checks it first.
        /// </summary>
        private Rectangle obj = null;
        /// <summary>
        /// Null until DrawTextBox runs, which happens only for interactive slices.
        /// </summary>
        private TextBox txtBox = null;
        /// <summary>
        /// Starts empty but LoadXML sets it to null when the XML has no Answer attribute. Null is
        /// what makes the got-focus handler fall back to the slice's answer.
        /// </summary>
        private string _Answer = "";
        /// <summary>
        /// Created together with the rectangle, so it is null wherever obj is null.
        /// </summary>
        protected TextBlock txtSequency = null;
        private System.Windows.Controls.Image imgTick;
        private System.Windows.Controls.Image imgHand;
        #endregion
        #region "Property"
        public int JumpToProcedureSliceIndex
        {
            get { return _JumpToProcedureSliceIndex; }
            set { this._JumpToProcedureSliceIndex = value; }
        }
        /// <summary>
        /// The OBJ_ properties read and write _BoundaryPoint directly. Setting them moves no visual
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
            get { return txtBox; }
            set { this.txtBox = value; }
        }
        public Rectangle objRectangle
        {
            get { return obj; }
            set { this.obj = value; }
        }
        public int RectangleOrderIndex
        {
            get { return _RectangleOrderIndex; }
            set { this._RectangleOrderIndex = value; }
        }
        public string Answer
        {
            get { return _Answer; }
            set { this._Answer = value; }
        }
        public bool IsTyping
        {
            get { return isTyping; }
            set { this.isTyping = value; }
        }
        #endregion

        #region "Event Attribute"
        /// <summary>
        /// Public delegate fields rather than events. Each is invoked only when not null, and the
        /// sender is this object, not the text box.
        /// </summary>
        public EventHandler OnTextBoxKeyDownEvent;
        public KeyEventHandler OnTextBoxKeyDownWithEnterEvent;
        public EventHandler OnTextBoxLostFocusEvent;
        public EventHandler OnTextBoxGotFocusEvent;
        #endregion
        
        /// <summary>
        /// Scratch block used only to measure text in DynamicFontSize. Each call replaces it.
        /// </summary>
        TextBlock txtTemp = new TextBlock();
        private bool isTyping = false;


        #region "Constructor"
        /// <summary>
        /// Leaves every visual null. The caller must run LoadXML and then DrawObject before
        /// ShowTick, ShowHand or ReScaling, since those use the images that DrawObject creates.
        /// </summary>
        public InteractiveTouchRectangleObject()
        {

        }
        public InteractiveTouchRectangleObject(XElement el)
        {
            // DrawObject branches on _sliceType and the border fields, so loading must come first.
            this.LoadXML(el);
            this.DrawObject();
        }
        #endregion

        #region "Overridable Method"
        //Re-Initial For This Object
        public override void Initial()
        {
            base.Initial();
        }
        //Re-Scaling to fit current media area
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            // ReScaling runs Initial first on every call.
            this.Initial();
            this._ParentWidth = parentW;
            this._ParentHeight = parentH;

            // The bounds are turned into fractions of the size they were last laid out for.
            // Example: X 100 and width 200 against an initial width of 800 give ratios 0.125 and
            // 0.25. With parentW 1600 that yields x 200 and w 400.
            double wRatio = this._BoundaryPoint.Width / this._InitialTargetSize.Width;
            double hRatio = this._BoundaryPoint.Height / this._InitialTargetSize.Height;
            double xRatio = this._BoundaryPoint.X / this._InitialTargetSize.Width;
            double yRatio = this._BoundaryPoint.Y / this._InitialTargetSize.Height;

            double w = this._ParentWidth * wRatio;
            double h = this._ParentHeight * hRatio;
            double x = this._ParentWidth * xRatio;
            double y = this._ParentHeight * yRatio;

            //Adjust internal slice loaction
            this._BoundaryPoint.X = x;
            this._BoundaryPoint.Y = y;
            this._BoundaryPoint.Width = w;
            this._BoundaryPoint.Height = h;
            // The new parent size becomes the reference for the next call. Without this, a later
            // call would divide by the old size and compound the scaling.
            this._InitialTargetSize.Width = parentW;
            this._InitialTargetSize.Height = parentH;

            //Adjust internal object visual location
            switch (this._sliceType)
            {
                case "eBook.Model.GeneralProcedureSlice":
                    if (obj != null)
                    {
                        obj.Width = w;
                        obj.Height = h;
                        obj.SetValue(Canvas.LeftProperty, x);
                        obj.SetValue(Canvas.TopProperty, y);
                    }
                    break;
                case "eBook.Model.FrameProcedureSlice":
                    if (obj != null)
                    {
                        obj.Width = w;
                        obj.Height = h;
                        obj.SetValue(Canvas.LeftProperty, x);
                        obj.SetValue(Canvas.TopProperty, y);
                    }
                    break;
                case "eBook.Model.MouseDragDropProcedureSlice":
                    if (obj != null)
                    {
                        obj.Width = w;
                        obj.Height = h;
                        obj.SetValue(Canvas.LeftProperty, x);
                        obj.SetValue(Canvas.TopProperty, y);
                    }
                    break;
                // Interactive slices can own both a text box and a rectangle, so each is checked
                // for null on its own.
                case "eBook.Model.InteractiveProcedureSlice":
                    if (txtBox != null)
                    {
                        txtBox.Width = w;
                        txtBox.Height = h;
                        txtBox.SetValue(Canvas.LeftProperty, x);
                        txtBox.SetValue(Canvas.TopProperty, y);
                        // Must follow the Width and Height assignments, because DynamicFontSize
                        // fits the text to txtBox.Width and txtBox.Height.
                        this.DynamicFontSize();
                        txtBox.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        txtBox.Padding = new Thickness(0, 0, 0, 0);
                        txtBox.VerticalContentAlignment = System.Windows.VerticalAlignment.Top;
                    }

                    if (obj != null)
                    {
                        obj.Width = w;
                        obj.Height = h;
                        obj.SetValue(Canvas.LeftProperty, x);
                        obj.SetValue(Canvas.TopProperty, y);
                    }
                    break;
            }

            // The overlays follow the newly scaled _BoundaryPoint. This needs the images from
            // CreateImageObject to exist.
            AdjustTickAndHandPos();
        }
        #endregion

        #region "Load XML File"
        //Load from XML Definition
        public override void LoadXML(XElement el)
        {
            //Here is public attribute:
            //_sliceType, _X, _Y, _Width, _Height, FillColor, _zIndex
            this.baseLoadXML(el);
            //Here is private attribute:
            //_BorderStyle, _ShapeStyle_, BorderColor, _BorderWidth
            _BorderColor = el.Attribute("BorderColor").Value;                       //Get BorderColor from XML
            // BorderColor, BorderStyle, BorderWidth and JumpToProcedureSliceIndex are read without
            // a null check, so an element missing any of them throws here. The numbers are parsed
            // with the current culture.
            _BorderStyle = el.Attribute("BorderStyle").Value;
            _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value);
            _JumpToProcedureSliceIndex = int.Parse(el.Attribute("JumpToProcedureSliceIndex").Value);
            
            // RectangleOrderIndex is optional and defaults to 0, which is also what CompareTo
            // sorts on when _CompareField is 2.
            if (el.Attribute("RectangleOrderIndex") != null)
                _RectangleOrderIndex = int.Parse(el.Attribute("RectangleOrderIndex").Value); //Get RectangleOrderIndex from XML
            else
                _RectangleOrderIndex = 0;

            if (el.Attribute("Answer") != null)
            {
                _Answer = el.Attribute("Answer").Value;
            }
            else
                _Answer = null;
        }
        #endregion

        #region "Draw Rectangle"
        /// <summary>
        /// The controls are added to Children in order: text box, rectangle, sequence text, tick,
        /// hand. Later children draw over earlier ones, so the rectangle border sits above the text
        /// box.
        /// </summary>
        public override void DrawObject()//_BorderStyle,_BorderColor,_ShapeStyle,_BorderWidth
        {
            switch (this._sliceType)
            {
                case "eBook.Model.GeneralProcedureSlice":
                    this.DrawRectangle();
                    break;
                case "eBook.Model.FrameProcedureSlice":
                    this.DrawRectangle();
                    break;
                case "eBook.Model.InteractiveProcedureSlice":
                    switch (PlayFunction.OpMode)
                    {
                        case OperationMode.Presentation2:
                            this.DrawTextBox();
                            this.DrawRectangle();
                            break;

                        case OperationMode.Presentation:
                            this.DrawTextBox();
                            this.DrawRectangle();
                            break;

                        // Practice mode draws only the text box, so obj and txtSequency stay null
                        // for this object.
                        case OperationMode.Practice:

                            this.DrawTextBox();

                            break;
                        case OperationMode.SinglePageTurn:
                            this.DrawTextBox();
                            this.DrawRectangle();
                            break;
                    }
                    break;
                case "eBook.Model.MouseDragDropProcedureSlice":
                    this.DrawRectangle();
                    break;
            }

            // Runs for every slice type, including ones the switch does not match, so imgTick and
            // imgHand always exist after DrawObject.
            this.CreateImageObject();
        }

        private void DrawTextBox()
        {
            txtBox = new TextBox();
            // With the transparent option the box shows only its text over the slice image.
            if (Config.TransparentInteractiveTouchRectangle)
            {
                txtBox.Background = new SolidColorBrush { Color = Colors.Transparent };
                txtBox.BorderThickness = new Thickness(0, 0, 0, 0);
            }
            txtBox.FontSize =14;

            this.Children.Add(txtBox);

            // The wrapper handlers are attached before txtBox_GotFocus, so OnTextBoxGotFocusEvent
            // is raised before any answer text is pasted.
            this.CombineTextBoxEventMethod();
            txtBox.GotFocus += new RoutedEventHandler(txtBox_GotFocus);

        }

        void txtBox_GotFocus(object sender, RoutedEventArgs e)
        {

            // Fills in the answer only in the Professional launch mode, with hints hidden, no
            // drawing shape selected, and a Presentation or Presentation2 mode.
            if (Config.SelectedLaunchMode == LaunchMode.eBook_Professional
                && PlayFunction.AnswerHintSwitch == AnswerHint.Hidden
                && PlayFunction.DrawingType == DrawingShape.None
                && (PlayFunction.OpMode == OperationMode.Presentation || PlayFunction.OpMode == OperationMode.Presentation2)) //Click to paste the answer text
            {
                // Any exception in the lookup is swallowed, which leaves the text unchanged.
                try
                {                    
                    // The object's own Answer wins. Only when it is null is the answer taken from
                    // the InteractiveProcedureSlice found through the ImageSection parent, its
                    // DefaultMotherboard parent and that board's SliceIndex.
                    if (this.Answer != null)
                    {
                        txtBox.Text = this.Answer;
                    }
                    else
                    {
                        txtBox.Text = (PlayFunction.PlayController.Project.ProcedureList.ProcedureSlice[((((this.Parent as ImageSection).Parent) as DefaultMotherboard).SliceIndex)] as InteractiveProcedureSlice).Answer;
                    }
                }
                catch (Exception)
                {

                }

                // Focus is moved to FocusItemRTB even when the lookup failed, so the box does not
                // keep keyboard focus after the paste.
                this.PlayFunction.CalvaVo.FocusItemRTB.Focus();

            }
        }


        private void DrawRectangle()
        {
            obj = new Rectangle();
            // Maps the style name to a dash pattern index from 0 to 4. Any other name, including
            // null, gets the pattern for index 0, the same as Solid.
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

            // A missing border colour gives a red stroke.
            if (_BorderColor != null)
                obj.Stroke = DrawingTool.ColorParser(_BorderColor);
            else
                obj.Stroke = new SolidColorBrush(Colors.Red);

            // _BorderWidth comes straight from the XML, so a width of 0 draws no visible border.
            obj.StrokeThickness = _BorderWidth;

            this.Children.Add(obj);

            txtSequency = new TextBlock();
            // Shows _OrderIndex, not _RectangleOrderIndex. It stays collapsed until
            // ShowSequency(true).
            txtSequency.Text = _OrderIndex.ToString();
            this.Children.Add(txtSequency);
            txtSequency.Visibility = Visibility.Collapsed;

            // Removing before adding keeps a single OnMouseEnter subscription if DrawRectangle
            // runs again on the same object.
            this.MouseEnter -= new System.Windows.Input.MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new System.Windows.Input.MouseEventHandler(OnMouseEnter);

            this.MouseLeave += new System.Windows.Input.MouseEventHandler(JumpRectangleObject_MouseLeave);
           
        }

        private void CombineTextBoxEventMethod()
        {
            txtBox.KeyDown += new KeyEventHandler(OnTextBoxKeyDown);
            txtBox.GotFocus += new RoutedEventHandler(OnTextBoxGotFocus);
        }

        /// <summary>
        /// Hiding leaves Visibility alone and only makes the stroke transparent, so the rectangle
        /// keeps its place in layout. Showing restores the stroke from _BorderColor.
        /// </summary>
        public void ShowColor(bool canShow)
        {
            if (canShow == true)
            {
                if (obj != null)
                {
                    
                    obj.Visibility = Visibility.Visible;
                    // Unlike DrawRectangle, an empty colour string also falls back to red here.
                    if (!string.IsNullOrEmpty(_BorderColor))
                    {
                        SolidColorBrush sb = DrawingTool.ColorParser(_BorderColor);
                        obj.Stroke = sb;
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

        /// <summary>
        /// Maps a text box height to a scale factor through thresholds checked from largest to
        /// smallest. Each comparison is strict: a height of 100 gives 0.92 because it is over 90
        /// but not over 110, and 500 gives 0.97. Heights of 15 and below give 0.50 through either
        /// of the last two branches.
        /// </summary>
        private double worthyfontscale(double tbheight)
        {
            double fScale = 0; 

            if (tbheight > 500)
                fScale = 0.98f;
            else if (tbheight > 250)
                fScale = 0.97;
            else if (tbheight > 150)
                fScale = 0.95;
            else if (tbheight > 110)
                fScale = 0.93;
            else if (tbheight > 90)
                fScale = 0.92;
            else if (tbheight > 80)
                fScale = 0.9;
            else if (tbheight > 60)
                fScale = 0.87;
            else if (tbheight > 40)
                fScale = 0.815;
            else if (tbheight > 30)
                fScale = 0.75;
            else if (tbheight > 25)
                fScale = 0.735;
            else if (tbheight > 20)
                fScale = 0.71;
            else if (tbheight > 15)
                fScale = 0.63;
            else if (tbheight > 10)
                fScale = 0.50;
            else
                fScale = 0.50;

            return fScale;
        }
        #endregion

        #region "CreateImageObject"
        /// <summary>
        /// The images start collapsed and are sized and placed only by AdjustTickAndHandPos, which
        /// the Show methods call when making them visible.
        /// </summary>
        private void CreateImageObject()
        {
            //Insert image for showing the action is process or done
            string uriSource = @"/eBook;component/Images/AnswerHook.png";
            imgTick = new System.Windows.Controls.Image();
            
            Uri uriA = new Uri(uriSource, UriKind.Relative);
            BitmapImage bmpImgA = new BitmapImage(uriA);
            imgTick.Source = bmpImgA;
            imgTick.Opacity = 1;
            this.Children.Add(imgTick);

            imgTick.Visibility = Visibility.Collapsed;

            uriSource = @"/eBook;component/Images/handhints.png";
            imgHand = new System.Windows.Controls.Image();
            Uri uriB = new Uri(uriSource, UriKind.Relative);
            BitmapImage bmpImgB = new BitmapImage(uriB);
            imgHand.Source = bmpImgB;
            imgHand.Opacity = 0.5;
            this.Children.Add(imgHand);
            imgHand.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Only showing repositions the tick. Hiding just collapses it.
        /// </summary>
        public override void ShowTick(bool canShow)
        {
            
            if (canShow == true)
            {
                imgTick.Visibility = System.Windows.Visibility.Visible;
                AdjustTickAndHandPos();
            }
            else
            {
                imgTick.Visibility = Visibility.Collapsed;
            }
        }

        public override void ShowHand(bool canShow)
        {
            
            if (canShow == true)
            {
                imgHand.Visibility = System.Windows.Visibility.Visible;
                AdjustTickAndHandPos();
            }
            else
            {
                imgHand.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// txtSequency is used without a null check, so this needs DrawRectangle to have run.
        /// </summary>
        public override void ShowSequency(bool canShow)
        {
            
            if (canShow == true)
            {
                txtSequency.Visibility = System.Windows.Visibility.Visible;
                txtSequency.Foreground = new SolidColorBrush(Colors.Red);
                txtSequency.FontSize = 14;
                AdjustTickAndHandPos();
            }
            else
            {
                txtSequency.Visibility = Visibility.Collapsed;
            }

        }

        private void AdjustTickAndHandPos()
        {
            double x = 0;
            double y = 0;
            double w = 0, h = 0;

            //Tick position
            w = _BoundaryPoint.Width * 0.3;
            h = _BoundaryPoint.Height * 0.3;
            if (w < 25)
            {
                w = 25;
            }
            if (h < 25)
            {
                h = 25;
            }

            if (w > 40)
            {
                w = 40;
            }
            if (h > 40)
            {
                h = 40;
            }

            if (w < h)
            {
                h = w;
            }
            if (h < w)
            {
                w = h;
            }

            // The tick is centred horizontally, with its bottom edge on the rectangle's bottom
            // edge.
            x = _BoundaryPoint.X + (_BoundaryPoint.Width / 2) - (w / 2);
            y = _BoundaryPoint.Y + (_BoundaryPoint.Height) - (h);
            imgTick.SetValue(Canvas.LeftProperty, x);
            imgTick.SetValue(Canvas.TopProperty, y);
            imgTick.Width = w;
            imgTick.Height = h;

            //Hand position
            w = 50;
            h = 50;
            x = _BoundaryPoint.X + (_BoundaryPoint.Width / 2) - (w * 0.3);
            y = _BoundaryPoint.Y + (_BoundaryPoint.Height / 2);
            imgHand.SetValue(Canvas.LeftProperty, x);
            imgHand.SetValue(Canvas.TopProperty, y);
            imgHand.Width = w;
            imgHand.Height = h;

            // Skipped when no rectangle was drawn, as in Practice mode.
            if (txtSequency != null)
            {
                //Sequency position
                w = 20;
                h = 20;
                // The sequence number's top-left corner sits on the rectangle's centre, in a fixed
                // 20 by 20 box.
                x = _BoundaryPoint.X + (_BoundaryPoint.Width / 2);
                y = _BoundaryPoint.Y + (_BoundaryPoint.Height / 2);
                txtSequency.SetValue(Canvas.LeftProperty, x);
                txtSequency.SetValue(Canvas.TopProperty, y);
                txtSequency.Width = w;
                txtSequency.Height = h;
            }
        }
        #endregion

        #region"滑鼠點選動作的輔助方法CompareTo"
        /// <summary>
        /// _CompareField 2 orders by RectangleOrderIndex, and 1 or any other value orders by
        /// _zIndex. An argument of another type returns 999, which reads as greater than.
        /// </summary>
        public override int CompareTo(object objt)
        {
            InteractiveTouchRectangleObject temp = objt as InteractiveTouchRectangleObject;
            if (temp != null)
            {
                switch (_CompareField)
                {
                    case 1:
                        return _zIndex.CompareTo(temp._zIndex);
                    case 2:
                        return this._RectangleOrderIndex.CompareTo(temp._RectangleOrderIndex);
                    default:
                        return _zIndex.CompareTo(temp._zIndex);

                }
            }
            return 999;
        }
        #endregion

        #region"調整TextBox的字體大小"
        /// <summary>
        /// Measures the text in a detached TextBlock starting at size 1, adding 1 each pass until
        /// the measured width or height reaches the box size, then steps back one. Example: if size
        /// 13 first reaches the box width, the box gets size 12. The result is kept at least 1, and
        /// the box also switches to the measuring font.
        /// </summary>
        public void DynamicFontSize()
        {
            txtTemp = new TextBlock();
            FontFamily ff = new FontFamily("Arial Unicode Ms");
            txtTemp.FontFamily = ff;
            txtTemp.Text = txtBox.Text;

            double _size = 1;
            txtTemp.FontSize = _size;

            // These first readings are replaced inside the loop before they are compared.
            double actualwidth = txtTemp.ActualWidth;
            double actualheight = txtTemp.ActualHeight;


            do
            {
                _size = _size + 1;
                txtTemp.FontSize = _size;
                actualwidth = txtTemp.ActualWidth;
                actualheight = txtTemp.ActualHeight;
            }
            while (actualwidth < txtBox.Width && actualheight < txtBox.Height);

            _size = _size - 1;

            if (_size <= 0)
            {
                _size = 1;
            }
            txtBox.FontSize = _size;
            txtBox.FontFamily = ff;


        }

        #endregion

        #region"大量的控件公用方法"

        #region"文字框的公用方法"
        /// <summary>
        /// 文字框公用方法，一进入文字框就会将一些方法指向这个的方法
        /// </summary>
        /// <param name="sender">调用方法</param>
        /// <param name="e">参数E</param>
        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Enter forwards the original KeyEventArgs to the Enter handler. Every other key
            // raises OnTextBoxKeyDownEvent with EventArgs.Empty, so that listener gets no key
            // information.
            if (e.Key == Key.Enter)
            {
                if (this.OnTextBoxKeyDownWithEnterEvent != null)
                    this.OnTextBoxKeyDownWithEnterEvent(this, e);
            }
            else
            {
                if (OnTextBoxKeyDownEvent != null)
                {
                    this.OnTextBoxKeyDownEvent(this, System.EventArgs.Empty);
                }
            }
            
        }
        /// <summary>
        /// 文字框得到焦点并触发
        /// </summary>
        /// <param name="sender">出发方法</param>
        /// <param name="e">参数E</param>
        private void OnTextBoxGotFocus(object sender, EventArgs e)
        {
            
                // Raised on every focus gain, before txtBox_GotFocus runs.
                if (this.OnTextBoxGotFocusEvent != null)
                {
                    this.OnTextBoxGotFocusEvent(this, System.EventArgs.Empty);
                }
                
            
        }
        /// <summary>
        /// 文字框失去焦点并触发
        /// </summary>
        /// <param name="sender">调用方法</param>
        /// <param name="e">参数E</param>
        private void OnTextBoxLostFocus(object sender, EventArgs e)
        {
            // Re-raises with this object as sender and EventArgs.Empty.
            if (this.OnTextBoxLostFocusEvent != null)
            {
                this.OnTextBoxLostFocusEvent(this, System.EventArgs.Empty);
            }

        }
        /// <summary>
        /// 鼠标进入方法
        /// </summary>
        /// <param name="sender">调用方法</param>
        /// <param name="e">参数E</param>
        private void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The flag is set when HandCursorOnAction is on, whatever the mode. Otherwise it is
            // set only outside the Operating launch mode while a drawing shape is selected or the
            // screen state is not Normal.
            if ((Config.SelectedLaunchMode != LaunchMode.Operating
                && (PlayFunction.DrawingType != DrawingShape.None ||
                PlayFunction.ScreenOpState != ScreenOpState.Normal))||Config.HandCursorOnAction)
            {
                this.PlayFunction.IsInJumpRectangleObject = true;
            }
        }
        private void JumpRectangleObject_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Cleared on every leave, regardless of the conditions that set it.
            this.PlayFunction.IsInJumpRectangleObject = false;
        }
        #endregion
        #endregion
    }
}
