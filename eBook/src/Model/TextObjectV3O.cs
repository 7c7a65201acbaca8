/*
 * A whiteboard text object: a panel holding a RichTextBox with a drag bar laid over its top edge,
 * in either a transparent bordered "TextBlock" style or a yellow "Sticky" style. The default
 * constructor builds the editor, the default identity fields and the bar; the XElement constructor
 * then runs the loaders and DrawObject. _BoundaryPoint holds the full rectangle, bar included.
 * SetSize, Resizing and ReScaling each rewrite it and then size the editor to that width and to
 * that height less DragingBarHeight, placed DragingBarHeight from the top. Font choices pass both
 * ways through the static PlayFunction fields. SaveObject writes the editor's XAML, or the plain
 * Contents fields when Contents is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Shapes;
using System.Xml.Linq;

using eBook;
using eBook.Utility;
using eBook.Buttons;

namespace eBook.Model
{
    /// <summary>
    /// Saved with the formatter name "TextObjectV3O"; LoadXML falls back to "TextObject" only when
    /// that name comes back empty.
    /// </summary>
    public class TextObjectV3O : WhiteboardObjectBaseV2, ISaveable
    {
        protected string _Description = null;


        protected string _BackgroundImage = null;

        protected string _Comment;

        /// <summary>
        /// Serialized XAML of the editor's content, as read by LoadXML; DrawObject and DrawObject1
        /// load it into rtf, and DrawObject calls Replace on it, so it must be set first.
        /// </summary>
        protected string _rtf = null;

        /// <summary>
        /// The editing control itself, distinct from the _rtf string; every layout method keeps its
        /// top at DragingBarHeight and its height at the object height less the bar.
        /// </summary>
        public RichTextBox rtf = null;

        /// <summary>
        /// Reserved strip above the editor. SetSize adds it to the dragged height, and the resize
        /// limits require more than 10 plus this value.
        /// </summary>
        private double DragingBarHeight = 30;

        private Grid DragingBar;

        bool isMouseCaptured = false;

        double mouseVerticalPosition;

        double mouseHorizontalPosition;


        bool canvasMouseCapture = false;

        bool showDragingBar = false;

        bool mouseInCanvas = false;

        bool mouseInDragingBar = false;

        Point originPoint = new Point();

        Point newPoint = new Point();

        Size originSize = new Size();

        PositionCorner MousePosition = PositionCorner.LeftTop;

        ButtonBase TextBoxBorder;

        Grid ButtonGrid;

        private string _contents;

        private double _contentsSize;

        private string _contentsStyle;

        private string _contentsColor;

        /// <summary>
        /// Starts as "TextBlock", so the constructor and InitialDragingBar always take their
        /// TextBlock branches; a loaded value is applied later through the Type setter.
        /// </summary>
        private string type = "TextBlock";

        /// <summary>
        /// The setter restyles live controls, so DragingBar and rtf must already exist; the
        /// constructor creates both before LoadXML can reach this setter. Any value other than the
        /// two known names is only stored.
        /// </summary>
        public string Type
        {
            set
            {
                type = value;
                // TextBlock style: transparent editor with a black border, and a bar hidden until
                // the pointer enters the object.
                if (type == "TextBlock")
                {
                    DragingBar.Visibility = Visibility.Collapsed;
                    rtf.Background = new SolidColorBrush(Colors.Transparent);
                    rtf.BorderBrush = new SolidColorBrush(Colors.Black);

                    ImageBrush DragingBarImageBrush = new ImageBrush();
                    DragingBarImageBrush.ImageSource = new ImageSourceConverter().ConvertFromString(@"/eBook;component/Images/Standard/DragBarBg.png") as ImageSource;
                    DragingBarImageBrush.Stretch = Stretch.Fill;
                    DragingBar.Background = DragingBarImageBrush;

                    // Hover handlers show the bar on enter and hide it on leave; the Sticky branch
                    // unhooks them so its bar stays up.
                    this.MouseEnter += _canvasBase_MouseEnter;
                    this.MouseLeave += _canvasBase_MouseLeave;

                    // Only when a border button already exists is a fresh one built and placed in
                    // column 1 of the button grid.
                    if (TextBoxBorder != null)
                    {
                        TextBoxBorder = new TextBoxBorderButton();
                        (TextBoxBorder as TextBoxBorderButton).setTarget(this);
                        TextBoxBorder.addTo(ButtonGrid, new Point(1, 0));
                    }

                }
                else if (type == "Sticky")
                {
                    // Sticky style: the bar is always visible and shares the note's yellow tones,
                    // with the editor border matching its background so no frame shows.
                    DragingBar.Visibility = Visibility.Visible;
                    rtf.Background = new SolidColorBrush(eBook.Utility.DrawingTool.ToColor("#FFFDEB86"));
                    rtf.BorderBrush = new SolidColorBrush(eBook.Utility.DrawingTool.ToColor("#FFFDEB86"));
                    DragingBar.Background = new SolidColorBrush(eBook.Utility.DrawingTool.ToColor("#FFFDD786"));

                    this.MouseEnter -= _canvasBase_MouseEnter;
                    this.MouseLeave -= _canvasBase_MouseLeave;

                    // The border button is taken out of the grid, but the field keeps its
                    // reference, so a later switch back to TextBlock passes the null check above.
                    if (TextBoxBorder != null)
                    {
                        ButtonGrid.Children.Remove(TextBoxBorder.Button);
                    }
                }
            }
            get
            {
                return type;
            }
        }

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

        #region rtf

        public string Rtf
        {
            get
            {
                return _rtf;
            }
            set
            {
                _rtf = value;
            }
        }

        #endregion

        public string Contents
        {
            get
            {
                return _contents;
            }
            set
            {
                _contents = value;
            }
        }

        public double ContentsSize
        {
            get
            {
                return _contentsSize;
            }
            set
            {
                _contentsSize = value;
            }
        }

        public string ContentsStyle
        {
            get
            {
                return _contentsStyle;
            }
            set
            {
                _contentsStyle = value;
            }
        }

        public string ContentsColor
        {
            get
            {
                return _contentsColor;
            }
            set
            {
                _contentsColor = value;
            }
        }

        public override double ClickedX
        {
            get
            {
                return Clicked_X;
            }
            set
            {
                Clicked_X = value;
            }
        }

        public override double ClickedY
        {
            get
            {
                return Clicked_Y;
            }
            set
            {
                Clicked_Y = value;
            }
        }

        /// <summary>
        /// Border opacity read from the TextBorderOpacity attribute; it stays 1.0 when that
        /// attribute is absent, and DrawObject applies it to the border brush.
        /// </summary>
        private double borderopactiy = 1.0;

        /// <summary>
        /// Copies the selection's size, colour and family into the shared PlayFunction fields and
        /// refreshes the text tool box, so the toolbar shows what is selected.
        /// </summary>
        private void rtf_SelectionChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // The direct casts throw when the selection's property value is not of the cast
                // type, for example a mixed selection; the catch only logs, and fields set before
                // the failure keep their new values.
                PlayFunction.FontSize = (double)(rtf.Selection.GetPropertyValue(Inline.FontSizeProperty));
                PlayFunction.FontColor = (SolidColorBrush)(rtf.Selection.GetPropertyValue(Inline.ForegroundProperty));
                PlayFunction.FontFamily = (FontFamily)(rtf.Selection.GetPropertyValue(Inline.FontFamilyProperty));
                PlayFunction.textToolBox.upDateProperty();
            }
            catch (Exception er) { Utilities.Log(er.Message + er.StackTrace); }
        }

        /// <summary>
        /// Initialing dragingBar of notes
        /// </summary>
        private void InitialDragingBar( )
        {
            // Builds the bar and its button strip. It is called once, from the constructor, where
            // type is still "TextBlock".
            DragingBar = new Grid();
            DragingBar.Height = DragingBarHeight;

            // The bar sits at the object's top-left, which is the strip the layout methods leave
            // empty above the editor.
            DragingBar.SetValue(Canvas.TopProperty, -0.0);
            DragingBar.SetValue(Canvas.LeftProperty, 0.0);

            if (type == "TextBlock")
            {
                DragingBar.Visibility = Visibility.Collapsed;
                ImageBrush DragingBarImageBrush = new ImageBrush();
                DragingBarImageBrush.ImageSource = new ImageSourceConverter().ConvertFromString(@"/eBook;component/Images/Standard/DragBarBg.png") as ImageSource;
                DragingBarImageBrush.Stretch = Stretch.Fill;
                DragingBar.Background = DragingBarImageBrush;
            }

            #region ButtonGrid

            // Three equal columns, right-aligned: 0 opens the text tool box, 1 toggles the border
            // (TextBlock only) and 2 closes the object.
            ButtonGrid = new Grid();
            ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition());
            ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition());
            ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition());
            ButtonGrid.HorizontalAlignment = HorizontalAlignment.Right;

            ButtonBase textToolBoxButton = new TextToolBoxWindowButton();
            Point ButtonPosition = new Point();
            ButtonPosition.X = 0; ButtonPosition.Y = 0;

            textToolBoxButton.addTo(ButtonGrid, ButtonPosition);


            if (type == "TextBlock")
            {
                TextBoxBorder = new TextBoxBorderButton();
                (TextBoxBorder as TextBoxBorderButton).setTarget(this);
                ButtonPosition.X = 1; ButtonPosition.Y = 0;
                TextBoxBorder.addTo(ButtonGrid, ButtonPosition);
            }


            ButtonBase closeButton;
            // In LineNotes drawing mode the close button hides the text box; in any other mode it
            // deletes it. Either way it also closes the shared text tool box.
            if (PlayFunction.DrawingType == DrawingType.LineNotes)
                closeButton = new HideTextBoxButton(this);
            else 
                closeButton = new DeleteTextBoxButton(this);

            closeButton.setCloseWindow(PlayFunction.textToolBox);
            ButtonPosition.X = 2; ButtonPosition.Y = 0;
            closeButton.addTo(ButtonGrid, ButtonPosition);

            DragingBar.Children.Add(ButtonGrid);
            #endregion

            // Added after rtf, so the bar comes later in the child order and draws over the
            // editor's top strip.
            this.Children.Add(DragingBar);

            if (type == "TextBlock")
            {
                this.MouseEnter += _canvasBase_MouseEnter;
                this.MouseLeave += _canvasBase_MouseLeave;
            }

        }

        /// <summary>
        /// Pushes the toolbar's current font size, colour and family onto the editor selection,
        /// then returns focus to the editor.
        /// </summary>
        public void applyFontProperty()
        {
            rtf.Selection.ApplyPropertyValue(Inline.FontSizeProperty, PlayFunction.FontSize);
            rtf.Selection.ApplyPropertyValue(Inline.ForegroundProperty, PlayFunction.FontColor);
            rtf.Selection.ApplyPropertyValue(Inline.FontFamilyProperty, PlayFunction.FontFamily);
            rtf.Focus();
        }

        /// <summary>
        /// Focus makes this the selected object, so toolbar actions reach it, and the
        /// ContentChanged handler marks the project dirty on any later edit.
        /// </summary>
        private void rtf_GotFocus(object sender, RoutedEventArgs e)
        {
            PlayFunction.SelectedObject = this;

            rtf.ContentChanged += new ContentChangedEventHandler((aa, args) =>
            {
                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
            });
            // This applies the toolbar font to the selection each time the editor gets focus.
            applyFontProperty();  // apply font property to rtf selected area;
        }

        /// <summary>
        /// Before hiding the bar, focus returns to the editor recorded in
        /// PlayFunction.CalvaVo.FocusItemRTB, if one is set.
        /// </summary>
        private void _canvasBase_MouseLeave(object sender, MouseEventArgs e)
        {
            if (PlayFunction.CalvaVo.FocusItemRTB != null) PlayFunction.CalvaVo.FocusItemRTB.Focus();
            DragingBar.Visibility = Visibility.Collapsed;
        }

        private void _canvasBase_MouseEnter(object sender, MouseEventArgs e)
        {
            DragingBar.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The editor is added first and the bar last. The identity fields are seeded here so that
        /// a new object can be saved before any XML is loaded.
        /// </summary>
        public TextObjectV3O()
        {
            rtf = new RichTextBox();

            // With a right-to-left layout, text is right-aligned from the start.
            if(Config.LayoutDirection == "RightToLeft")
                rtf.TextAlignment = TextAlignment.Right;

            rtf.SelectionChanged += new RoutedEventHandler(rtf_SelectionChanged);
            IsMoveable = true;
            IsSizeable = true;

            rtf.BorderThickness = new Thickness(1, 1, 1, 1);
            // type still holds its initializer here, so this branch always runs and sets the
            // TextBlock look.
            if (type == "TextBlock")
            {
                rtf.Background = new SolidColorBrush(Colors.Transparent);
                rtf.BorderBrush = new SolidColorBrush(Colors.Black);
            }

            this.Children.Add(rtf);

            _FormatterType = "TextObjectV3O";
            // A fresh GUID is hashed, so each instance gets its own identifier, including those
            // built by the XML constructor until the base load replaces it.
            _Identifier = MD5Core.GetHashString("TextObject" + Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Black).ToString();
            _PixelSize = 1;
            _Name = "TextObject-" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";

            rtf.GotFocus += new RoutedEventHandler(rtf_GotFocus);

            // Must come after rtf exists and before any Type assignment, because the Type setter
            // writes to DragingBar.
            InitialDragingBar();
            
        }

        /// <summary>
        /// Chains to the default constructor first, so the controls exist when LoadXML calls the
        /// Type setter; DrawObject then builds the editor content from the loaded fields.
        /// </summary>
        public TextObjectV3O(XElement el)
            : this()
        {
            base.LoadXML(el);
            LoadXML(el);
            DrawObject();
        }

        public override void Initial()
        {
           base.Initial();
        }

        // Delete TextObject from whiteboard
        public bool Delete()
        {
            // Removal works only when the parent is a Canvas; a null or other parent returns false
            // and leaves the project's dirty flag alone.
            if (this.Parent is Canvas)
            {
                (this.Parent as Canvas).Children.Remove(this);
                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                return true;
            }
            return false;
        }


        /// <summary>
        /// Event handler of MouseLeftButtonDown dragbar event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            // Records the pointer in root coordinates (GetPosition(null)) and captures the mouse
            // on the sender, which must be a Grid; any other sender leaves widget null.
            Grid widget = sender as Grid;
            isMouseCaptured = true;
            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;
            widget.CaptureMouse();
        }

        /// <summary>
        /// Event handler of MouseMove dragbar event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid widget = sender as Grid;
            if (isMouseCaptured)
            {
                //get mouse position offPoint
                double offsetVertical = args.GetPosition(null).Y - mouseVerticalPosition;
                double offsetHorizontal = args.GetPosition(null).X - mouseHorizontalPosition;

                // Each move adds the step since the last event to Canvas.Top and Canvas.Left. For
                // example, a pointer going from (50,50) to (55,48) adds 5 to Left and -2 to Top.
                // _BoundaryPoint is not changed here.
                double newTop = offsetVertical + (double)this.GetValue(Canvas.TopProperty);
                double newLeft = offsetHorizontal + (double)this.GetValue(Canvas.LeftProperty);

                this.SetValue(Canvas.TopProperty, newTop);
                this.SetValue(Canvas.LeftProperty, newLeft);


                // The reference point is reset after each step, so the offsets stay incremental
                // and do not add up twice.
                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }

            
        }

        /// <summary>
        /// Event handler of MouseLeftButtonUp dragbar event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            // Ends the drag started by DargingBar_MouseLeftButtonDown; later moves are ignored
            // until the next press.
            Grid widget = sender as Grid;
            isMouseCaptured = false;

            widget.ReleaseMouseCapture();
        }

        /// <summary>
        /// Turns a rubber-band drag from p1 to p2 into a rectangle, whatever the drag direction,
        /// and adds the bar above the dragged area. So the text area, not the whole object, matches
        /// the dragged box.
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            double OBJ_WW = p2.X - p1.X;
            double OBJ_HH = p2.Y - p1.Y;

            #region Set Boundaray

            // The smaller x becomes Left, and the width is the absolute difference. Dragging from
            // x=300 to x=100 gives Left 100 and Width 200.
            if (OBJ_WW < 0)    // right to left
            {
                base.SetValue(Canvas.LeftProperty, p2.X);
                _BoundaryPoint.X = p2.X;
                base.Width = Math.Abs(p2.X - p1.X);
                _BoundaryPoint.Width = Math.Abs(p2.X - p1.X);

            }
            else         // left to right
            {
                base.SetValue(Canvas.LeftProperty, p1.X);
                _BoundaryPoint.X = p1.X;
                base.Width = Math.Abs(p2.X - p1.X);
                _BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }

            // The top is the smaller y less the bar height, and the height is the span plus the
            // bar. From y=200 to y=260, or back, Top is 170 and Height is 90.
            if (OBJ_HH < 0)  // down to up
            {
                base.SetValue(Canvas.TopProperty, p2.Y - DragingBarHeight);
                _BoundaryPoint.Y = p2.Y - DragingBarHeight;
                base.Height = Math.Abs(p2.Y - p1.Y) + DragingBarHeight;
                _BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y) + DragingBarHeight;
            }
            else   // up to down
            {
                base.SetValue(Canvas.TopProperty, p1.Y - DragingBarHeight);
                _BoundaryPoint.Y = p1.Y - DragingBarHeight;
                base.Height = Math.Abs(p2.Y - p1.Y + DragingBarHeight);
                _BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y + DragingBarHeight);
            }
            #endregion

            // The editor fills everything under the bar. In the example above, the editor is 200
            // by 60 at top 30.
            rtf.Width = _BoundaryPoint.Width;
            rtf.Height = _BoundaryPoint.Height - DragingBarHeight;
            rtf.SetValue(Canvas.LeftProperty, 0.0);
            rtf.SetValue(Canvas.TopProperty, DragingBarHeight);


            DragingBar.Width = _BoundaryPoint.Width;
        }

        /// <summary>
        /// Scales position and size by the ratio of the new parent size to _InitialTargetSize. The
        /// values are doubles, so a zero stored size gives infinity or NaN rather than an
        /// exception.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {

            _ParentWidth = parentW;
            _ParentHeight = parentH;
            try
            {
                // With a boundary of (100,170,200,90) in an initial 1000x500 parent, the ratios
                // are 0.2, 0.18, 0.1 and 0.34.
                double OriginToObjWidthRatio = _BoundaryPoint.Width / _InitialTargetSize.Width;
                double OriginToObjHeightRatio = _BoundaryPoint.Height / _InitialTargetSize.Height;
                double OriginToObjX = _BoundaryPoint.X / _InitialTargetSize.Width;
                double OriginToObjY = _BoundaryPoint.Y / _InitialTargetSize.Height;


                // For a new 2000x1000 parent, these give X 200, Y 340, W 400 and H 180. The bar
                // keeps its fixed 30, so the editor becomes 150 high.
                double canvasObj_W = _ParentWidth * OriginToObjWidthRatio;
                double canvasObj_H = _ParentHeight * OriginToObjHeightRatio;
                double canvasObj_X = _ParentWidth * OriginToObjX;
                double canvasObj_Y = _ParentHeight * OriginToObjY;

                rtf.Width = canvasObj_W;
                rtf.Height = canvasObj_H - DragingBarHeight;
                rtf.SetValue(Canvas.LeftProperty, 0.0);
                rtf.SetValue(Canvas.TopProperty, DragingBarHeight);




                this.Width = canvasObj_W;
                this.Height = canvasObj_H;
                this.SetValue(Canvas.LeftProperty, canvasObj_X);
                this.SetValue(Canvas.TopProperty, canvasObj_Y);

                // The new parent size becomes the reference, so the next call scales from this
                // result and not from the first size.
                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;
                _BoundaryPoint.X = canvasObj_X;
                _BoundaryPoint.Y = canvasObj_Y;
                _BoundaryPoint.Width = canvasObj_W;
                _BoundaryPoint.Height = canvasObj_H;

                DragingBar.Width = canvasObj_W;
                
            }
            catch (Exception)
            {
                throw;
            }
        
        }
        /// <param name="p1">The point where user start pressing mouse left button.</param>
        /// <param name="p2">Current mouse position</param>
        /// <param name="corner">The corner user is pressing</param>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            // p1 is where the press began and p2 the current pointer. originW and originH are the
            // object's size at the press, so each call rebuilds the size from the start of the
            // drag.
            double offX = p2.X - p1.X;
            double offY = p2.Y - p1.Y;
            double minSize = 10; /*Stop when the width or the text area's height less than 10*/
            double tempWidth;
            double tempHeight; 

            // Left and top edges move the object's origin to p2 and grow it by the opposite of the
            // offset. Right and bottom edges only change the size.
            switch (corner)
            {
                #region TopSide

                case PositionCorner.Top:    // shrink upward
                    tempHeight = originH - offY;
                    // When a drag would make the width or the text area's height (the height
                    // without the bar) 10 or less, the control is left unchanged and the
                    // boundary falls back to the current rtf size, with the bar's height.
                    if (tempHeight <= minSize + DragingBarHeight)
                    {
                        _BoundaryPoint.Height = rtf.Height + DragingBarHeight;
                    }
                    else
                    {
                        _BoundaryPoint.Height = tempHeight;
                        base.Height = _BoundaryPoint.Height;

                        base.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;

                // For example, with originW 200, originH 90, p1 (100,170) and p2 (120,180), the
                // result is width 180, height 80, Left 120 and Top 180. The height must stay above
                // 40.
                case PositionCorner.LeftTop:    // shrink upward
                    tempWidth = originW - offX;
                    tempHeight = originH - offY;
                    if (tempWidth <= minSize || tempHeight <= minSize + DragingBarHeight)
                    {
                        _BoundaryPoint.Width = rtf.Width;
                        _BoundaryPoint.Height = rtf.Height + DragingBarHeight;
                    }
                    else
                    {
                        _BoundaryPoint.Width = tempWidth;
                        _BoundaryPoint.Height = tempHeight;

                        base.Width = _BoundaryPoint.Width;
                        base.Height = _BoundaryPoint.Height;
                        base.SetValue(Canvas.LeftProperty, p2.X);
                        base.SetValue(Canvas.TopProperty, p2.Y);

                        _BoundaryPoint.X = p2.X;
                        _BoundaryPoint.Y = p2.Y;
                    }

                    break;

                // Only the width and Left change; the height and Top are left as they are.
                case PositionCorner.Left:       // shrink left
                    tempWidth = originW - offX;
                    if (tempWidth <= minSize)
                    {
                        _BoundaryPoint.Width = rtf.Width;
                    }
                    else
                    {
                        _BoundaryPoint.Width = tempWidth;
                        base.Width = _BoundaryPoint.Width;

                        base.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }
                    
                    break;

                // The left edge follows p2.X and the bottom edge follows the vertical offset, so
                // Top does not move.
                case PositionCorner.LeftDown:    // shrink
                    tempWidth = originW - offX;
                    tempHeight = originH + offY;
                    if (tempWidth <= minSize || tempHeight <= minSize + DragingBarHeight)
                    {
                        _BoundaryPoint.Width = rtf.Width;
                        _BoundaryPoint.Height = rtf.Height + DragingBarHeight;

                    }
                    else
                    {
                        _BoundaryPoint.Width = tempWidth;
                        _BoundaryPoint.Height = tempHeight;

                        base.Width = _BoundaryPoint.Width;
                        base.Height = _BoundaryPoint.Height;

                        base.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }
                    break;

                #endregion

                #region RightSide

                // Top follows p2.Y while Left stays; the width grows with the horizontal offset.
                case PositionCorner.RightTop:    // expand
                    tempWidth = originW + offX;
                    tempHeight = originH - offY;

                    if (tempWidth <= minSize || tempHeight <= minSize + DragingBarHeight)
                    {
                        _BoundaryPoint.Width = rtf.Width;
                        _BoundaryPoint.Height = rtf.Height + DragingBarHeight;
                    }
                    else
                    {
                        _BoundaryPoint.Width = tempWidth;
                        _BoundaryPoint.Height = tempHeight;


                        base.Width = _BoundaryPoint.Width;
                        base.Height = _BoundaryPoint.Height;

                        base.SetValue(Canvas.TopProperty, p2.Y);

                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;

                // Only the width changes. A drag that would leave 10 or less restores the boundary
                // width from the editor.
                case PositionCorner.Right:    // expand
                    tempWidth = originW + offX;
                    if (tempWidth <= minSize)
                    {
                        _BoundaryPoint.Width = rtf.Width;
                    }
                    else
                    {
                        _BoundaryPoint.Width = tempWidth;
                        base.Width = _BoundaryPoint.Width;
                    }
                    break;

                // Both sizes grow with the offset, and the origin stays fixed.
                case PositionCorner.RightDown:    // expand
                    tempWidth = originW + offX;
                    tempHeight = originH + offY;

                    if (tempWidth <= minSize || tempHeight <= minSize + DragingBarHeight)
                    {
                        _BoundaryPoint.Width = rtf.Width;
                        _BoundaryPoint.Height = rtf.Height + DragingBarHeight;
                    }
                    else
                    {
                        _BoundaryPoint.Width = tempWidth;
                        _BoundaryPoint.Height = tempHeight;


                        base.Width = _BoundaryPoint.Width;
                        base.Height = _BoundaryPoint.Height;
                    }
                    break;

                #endregion

                #region BottomSide

                // Only the height changes, and it must stay above 10 plus the bar height.
                case PositionCorner.Bottom:    // expand
                    tempHeight = originH + offY;
                    if (tempHeight <= minSize + DragingBarHeight)
                    {
                        _BoundaryPoint.Height = rtf.Height + DragingBarHeight;
                    }
                    else
                    {
                        _BoundaryPoint.Height = tempHeight;
                        base.Height = _BoundaryPoint.Height;
                    }
                    break;

                #endregion

                // Other corners change nothing, but the editor and the bar are still matched to
                // the boundary below.
                default:
                    break;
            }

            // Runs for every corner. Whether or not a limit was hit, the editor and the bar are
            // matched to _BoundaryPoint.
            rtf.Width = _BoundaryPoint.Width;
            rtf.Height = _BoundaryPoint.Height - DragingBarHeight;
            rtf.SetValue(Canvas.LeftProperty, 0.0);
            rtf.SetValue(Canvas.TopProperty, DragingBarHeight);

            DragingBar.Width = _BoundaryPoint.Width;
        }

       /// <summary>
       /// Reads the text-specific fields. The Type setter runs here, so it restyles the existing
       /// controls.
       /// </summary>
       public override void  LoadXML(XElement el)
        {
            baseLoadXML(el);
            // An empty Type is first stored as is; the fallback below then applies the TextBlock
            // style.
            Type = Data.GetSpecifiedXMLnodeValue(el, "Type");
            if (string.IsNullOrEmpty(Type))
            {
                Type = "TextBlock";
            }
            _Description = Data.GetSpecifiedXMLnodeValue(el, "Description");

           _rtf = Data.GetSpecifiedXMLnodeValue(el, "Rtf");

           if (string.IsNullOrEmpty(_FormatterType))
           {
               _FormatterType = "TextObject";
           }

           // The attribute is parsed with PlayFunction.CurrentCultureInfo; a value that does not
           // parse throws from here.
           if (el.Attribute("TextBorderOpacity") != null)
           {
               borderopactiy = Double.Parse(el.Attribute("TextBorderOpacity").Value, PlayFunction.CurrentCultureInfo);
           }

           _contents = Data.GetSpecifiedXMLnodeValue(el, "Contents");
           // A missing or unreadable ContentsSize leaves 0, because TryParse writes 0 on failure.
           Double.TryParse(Data.GetSpecifiedXMLnodeValue(el, "ContentsSize"), out _contentsSize);
           string contentsStyle = Data.GetSpecifiedXMLnodeValue(el, "ContentsStyle");
           // A "Default" font style is loaded as "Roboto"; any other value is kept as is.
           _contentsStyle = contentsStyle == "Default" ? "Roboto" : contentsStyle;
           _contentsColor = Data.GetSpecifiedXMLnodeValue(el, "ContentsColor");
        }

        /// <summary>
        /// Loads the saved XAML into the editor, applies the border and the layout, and in
        /// plain-contents mode adds the text as a read-only paragraph with no frame.
        /// </summary>
        public override void DrawObject()
        {
            string xaml = _rtf;
            // Doubled backslashes are cut to one before loading, so a stored a\\b becomes a\b. An
            // empty string is not assigned, and the editor keeps its content.
            xaml = xaml.Replace("\\\\", "\\");
            if (xaml != "")
            {
                rtf.Xaml = StringExtensions.MarginFilter(xaml);
            }

            rtf.BorderThickness = new Thickness(_PixelSize, _PixelSize, _PixelSize, _PixelSize);
            // The border colour and transparent fill come from _ForeColor only when Type is
            // "TextObject"; the TextBlock and Sticky looks come from the Type setter.
            if (Type == "TextObject")
            {
                rtf.BorderBrush = eBook.Utility.DrawingTool.ColorParser(_ForeColor);
                rtf.Background = new SolidColorBrush(Colors.Transparent);
            }
            // Changes the opacity of whatever border brush the editor has now, so it must run
            // after the brush is chosen above.
            rtf.BorderBrush.Opacity = borderopactiy;

            // OBJ_W and OBJ_H describe the whole object, so the editor gets everything below the
            // bar.
            rtf.Width = OBJ_W;
            rtf.Height = OBJ_H - DragingBarHeight;
            rtf.SetValue(Canvas.LeftProperty, 0.0);
            rtf.SetValue(Canvas.TopProperty, DragingBarHeight);

            // Plain-text mode: Contents is added as one paragraph, and "\n" is turned into
            // Environment.NewLine.
            if (!string.IsNullOrEmpty(Contents))
            {
                Utilities.Log("Set Rtf Content:" + Contents);
                Run contentsTextRun = new Run();
                contentsTextRun.Text = Contents.Replace("\n", Environment.NewLine);

                Paragraph contentsTextParagraph = new Paragraph();
                contentsTextParagraph.Inlines.Add(contentsTextRun);

                rtf.Blocks.Add(contentsTextParagraph);

                // The editor here takes the full OBJ_H with no bar space, and its border and
                // background become transparent.
                rtf.Width=OBJ_W;
                rtf.Height = OBJ_H ;
                rtf.Background = new SolidColorBrush(Colors.Transparent);
                rtf.BorderBrush = new SolidColorBrush(Colors.Transparent);
                rtf.Visibility = Visibility.Visible;

                // Plain contents are read-only, and the bar stays hidden, so the object cannot be
                // dragged from it.
                rtf.IsReadOnly = true;
                DragingBar.Visibility = Visibility.Collapsed;

                // Font setup is wrapped so that a bad family, size or colour is only logged, and
                // the text still shows with whatever was set before the failure.
                try
                {
                    Utilities.Log(String.Format("rtf.FontFamily:{0} rtf.FontSize:{1} rtf.Foreground{2}", ContentsStyle, ContentsSize, ContentsColor));
                    rtf.FontFamily = new FontFamily(ContentsStyle);
                    rtf.FontSize = ContentsSize;
                    rtf.Foreground = eBook.Utility.DrawingTool.ColorParser(ContentsColor);
                }
                catch (Exception ex) { Utilities.Log(ex.StackTrace); }
                Utilities.Log(String.Format("Rtf Width:{0} Height:{1}", rtf.Width, rtf.Height));
                Utilities.Log("Set Rtf Content Finish...Rtf xaml:" + rtf.Xaml);
            }

            // The bar always tracks the object width, even in plain-contents mode, where it is
            // hidden.
            DragingBar.Width = OBJ_W;
        }

        /// <summary>
        /// Only stores the width; the editor gets it on the next DrawObject or DrawObject1.
        /// </summary>
        public override void SetBorderWidth(double w)
        { 
            _PixelSize = w;
        }

        public override void SetBorderStyle(string borderStyle)
        { 
        }

        /// <summary>
        /// Stores the colour as an ARGB string; DrawObject uses it only when Type is "TextObject",
        /// and DrawObject1 uses it always.
        /// </summary>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            _ForeColor = eBook.Utility.DrawingTool.ToArgb(borderColor.Color).ToString();
        }

        /// <summary>
        /// This and the two setters below apply to the current selection only, then return focus to
        /// the editor.
        /// </summary>
        public void SetTextColor(SolidColorBrush textColor)
        {
            rtf.Selection.ApplyPropertyValue(Inline.ForegroundProperty, textColor);
            rtf.Focus();
        }


        public void SetFontSize(double fontsize)
        {
            rtf.Selection.ApplyPropertyValue(Inline.FontSizeProperty, fontsize);
            rtf.Focus();
        }

        public void SetFontFamily(FontFamily fontFamily)
        {
            rtf.Selection.ApplyPropertyValue(Inline.FontFamilyProperty, fontFamily);
            rtf.Focus();
        }
        private void Rtf_GotFocus(object sender, EventArgs e)
        {

        }

        private void Rtf_LostFocus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Writes the base fields plus the text fields as attributes of a "WhiteboardObject"
        /// element, in the shape LoadXML reads back.
        /// </summary>
        public XElement SaveObject()
        {
            XElement WhiteBoardObject = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(WhiteBoardObject);
            // XAttribute throws on a null value, so a missing description is saved as an empty
            // string.
            if (string.IsNullOrEmpty(_Description))
            {
                _Description = "";
            }

            WhiteBoardObject.Add(new XAttribute("ShapeStyle", "Rectangle"));
            WhiteBoardObject.Add(new XAttribute("Type", type));
            // The saved opacity comes from the live border brush, so it reflects any change made
            // after loading.
            Data.AddAttribute(WhiteBoardObject, "TextBorderOpacity", rtf.BorderBrush.Opacity.ToString(), true);

            string temp;

            // With no Contents, the editor's XAML is saved under "Rtf"; otherwise the four
            // Contents attributes are saved and the XAML is not.
            if (string.IsNullOrEmpty(Contents))
            {
                temp = rtf.Xaml.ToString().MarginFilter();
                WhiteBoardObject.Add(new XAttribute("Rtf", temp));
            }
            else
            {
                WhiteBoardObject.Add(new XAttribute("Contents", Contents));
                WhiteBoardObject.Add(new XAttribute("ContentsSize", _contentsSize));
                WhiteBoardObject.Add(new XAttribute("ContentsStyle", _contentsStyle));
                WhiteBoardObject.Add(new XAttribute("ContentsColor", _contentsColor));
            }

            WhiteBoardObject.Add(new XAttribute("Description", _Description));
            
            return WhiteBoardObject;
        }

        /// <summary>
        /// for Drawing textobject from save file
        /// </summary>
        public void DrawObject1()
        {
            // Same XAML and border loading as DrawObject, with the border colour always taken from
            // _ForeColor.
            string xaml = _rtf;
            xaml = xaml.Replace("\\\\", "\\");
            if (xaml != "")
            {
                rtf.Xaml = StringExtensions.MarginFilter(xaml);
            }
            rtf.BorderThickness = new Thickness(_PixelSize, _PixelSize, _PixelSize, _PixelSize);
            rtf.BorderBrush = eBook.Utility.DrawingTool.ColorParser(_ForeColor);

            // The editor is left at zero size; a later SetSize, Resizing or ReScaling gives it its
            // real size.
            rtf.Width = 0;
            rtf.Height = 0;
        }

        /// <summary>
        /// Only OBJ_X and OBJ_Y are stored; Canvas.Left and Canvas.Top and _BoundaryPoint are left
        /// unchanged.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            OBJ_X = x;
            OBJ_Y = y;
        }

       /// <summary>
       /// Has no body, so selection state does not change this object's look.
       /// </summary>
       public void SwitchSelectedStyle(bool isSelected)
       { 
       }

    }
}
