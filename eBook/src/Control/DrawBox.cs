/*
 * Builds a floating drawing-settings panel: a colour palette, a border-style combo box, a
 * border-width slider with a preview, and a block of eight drawing-tool buttons. Choices are not
 * kept in the panel but written into static PlayFunction fields (SelectedBorderColor,
 * SelectedBorderStyle, SelectedBorderWidth) that other code reads. The constructor's steps depend
 * on order: the colour list is filled before initialColorSelecter lays it out, and
 * CalvaVo.buttonImageControl must exist before initialButtons runs. Dragging the bar shifts the
 * panel's Canvas.Top and Canvas.Left.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using System.Windows.Media;
using System.Windows.Browser;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Data;
using eBook.Buttons;
using eBook.Buttons.ClickFunction;
using System.Collections.Generic;
using System.Windows.Shapes;
using eBook.Utility;
using eBook.Model;
using eBook;


namespace eBook.Control
{
    public partial class DrawBox : UserControl
    {
        /// <summary>
        /// Exposes the XAML-named LayoutRoot grid for reading or replacing from other classes.
        /// </summary>
        public Grid layoutRoot
        {
            set { this.LayoutRoot = value; }
            get { return this.LayoutRoot; }
        }

        /// <summary>
        /// Exposes the XAML-named DargingBar grid.
        /// </summary>
        public Grid dargingBar
        {
            set { this.DargingBar = value; }
            get { return this.DargingBar; }
        }

        public Boolean isDragger;
        /// <summary>
        /// True only between a left-button press and its release on the drag bar; MouseMove ignores
        /// motion while it is false.
        /// </summary>
        public Boolean isMouseCaptured;
        /// <summary>
        /// Large preview swatch; its fill is replaced by the fill of each clicked palette swatch.
        /// </summary>
        public Rectangle selectedColor;
        /// <summary>
        /// Preview line whose fill follows the chosen colour and whose height follows the chosen
        /// border width.
        /// </summary>
        public Rectangle borderWidth;

        /// <summary>
        /// Palette in display order; each colour's index decides its cell in ColorSelecter.
        /// </summary>
        public List<Color> Colorses;

        // Mouse position
        public double mouseVerticalPosition; //Y
        /// <summary>
        /// Last pointer position in root coordinates; set to -1 on release and only read while
        /// isMouseCaptured is true.
        /// </summary>
        public double mouseHorizontalPosition; //X


        public DrawBox()
        {
            // Must come first, because cmbBorderStyle, ColorSelecter, Preview and DrawToolBox are
            // created from the XAML here.
            InitializeComponent();
            this.isDragger = false;

            // Subscribed before initialBorderStyle sets SelectedIndex to 0, so that first
            // selection already runs the handler and writes Solid into
            // PlayFunction.SelectedBorderStyle.
            this.cmbBorderStyle.SelectionChanged += new SelectionChangedEventHandler(cmbBorderStyle_SelectionChanged);
            
            initialBorderStyle();
            

            //0xFFFFFFFF:白色
            //0xFFFCEEFC:粉紅色
            //0xFFFCEEEE
            //0xFFF8E6D4:膚色
            //0xFFFBFBD6:淺黃色
            //0xFFE6F8D4:淺綠色
            //0xFFD4F8F8:淺青色
            //0xFFA2A1EF:藍紫色
            //0xFFCCCCCC:灰色
            //0xFFF4BAF3:深粉紅色
            //0xFFF4BBBA:深粉紅色
            //0xFFFFCC99:深橘色
            //0xFFFFFF66:亮黃色
            //0xFFB8EB87:嫩綠色
            //0xFFA0EFF8:天藍色
            //0xFFA2A1EF:深藍色
            //0xFF999999:灰色

            //0xFFE76DE6:茄色
            //0xFFEB8887:肉紅色
            //0xFFFF9933:深橘色
            //0xFFFFE84C:亮黃色
            //0xFF8ADF39:亮綠色
            //0xFF6DCAFF:亮藍色
            //0xFF6E6DE7:紫藍色
            //0xFF666666:灰色

            //0xFFD723D5:深粉紅色
            //0xFFDF3B39:紅色
            //0xFFFF6600:橘色
            //0xFFFFCC00:黃色
            //0xFF7BD723:緑色
            //0xFF32A5FE:藍色
            //0xFF2523D7:深紫色
            //0xFF000000:黑色

            //0xFF891788:深紫色
            //0xFFBD211F:深紅色
            //0xFFEA5E00:深橘色
            //0xFFF2A500:芥末色
            //0xFF5FC300:深綠色
            //0xFF0090FF:深藍色
            //0xFF1D1BA3:深紫藍色

            //here is the Color data

            Colorses = new List<Color>();
            // Forty colours are added in a fixed order; changing the order moves swatches to other
            // cells of the palette grid.
            String aColorHexString;
            
            aColorHexString = "#FFFFFFFF";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
            
            aColorHexString = "#FFFCEEFC";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
            aColorHexString = "#FFfceeee";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
            aColorHexString = "#FFf8e6d4";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
           
            aColorHexString = "#FFfbfbd6";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
           
            aColorHexString = "#FFe6f8d4";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
            
            aColorHexString = "#FFd4f8f8";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
            
            aColorHexString = "#FFa2a1ef";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
            
            aColorHexString = "#FFCCCCCC";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
            
            aColorHexString = "#FFf4baf3";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
            
            aColorHexString = "#FFf4bbba";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
            
            aColorHexString = "#FFffcc99";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
           
            aColorHexString = "#FFffff66";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
           
            aColorHexString = "#FFb8eb87";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
            
            aColorHexString = "#FFa0eff8";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
            
            aColorHexString = "#FFa2a1ef";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
           
            aColorHexString = "#FF999999";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
           
            aColorHexString = "#FFe76de6";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
           
            aColorHexString = "#FFeb8887";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
           
            aColorHexString = "#FFff9933";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
           
            aColorHexString = "#FFffe84c";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
            
            aColorHexString = "#FF8adf39";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
          
            aColorHexString = "#FF6dcaff";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
          
            aColorHexString = "#FF6e6de7";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
           
            aColorHexString = "#FF666666";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
            
            aColorHexString = "#FFd723d5";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
            
            aColorHexString = "#FFdf3b39";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
            
            aColorHexString = "#FFff6600";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
           
            aColorHexString = "#FFffcc00";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
           
            aColorHexString = "#FF7bd723";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
            
            aColorHexString = "#FF32a5fe";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
          
            aColorHexString = "#FF2523d7";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
          
            aColorHexString = "#FF000000";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
          
            aColorHexString = "#FF891788";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
          
            aColorHexString = "#FFbd211f";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
          
            aColorHexString = "#FFea5e00";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
          
            aColorHexString = "#FFf2a500";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
          
            aColorHexString = "#FF5fc300";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
          
            aColorHexString = "#FF0090ff";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));
          
            aColorHexString = "#FF1d1ba3";
            Colorses.Add(DrawingTool.ToColor(aColorHexString));


          // Runs only after the list is full, because it creates one swatch per entry;
          // selectedColor and borderWidth, used by the click and width handlers, exist only after
          // this call.
          initialColorSelecter();
          initialButtons();
            
        }


        //關閉畫幅
        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            // Closing only collapses the panel; its controls, palette and selections stay in
            // place.
            this.Visibility = Visibility.Collapsed;
            //上層狀態也要跟著改變
            PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;
            

            // Runs after drawBoxState is set to closed, so the shared button image control
            // refreshes with the new state already in place.
            CalvaVo.buttonImageControl.ChangeImage();
        }

        #region "拖曳時觸發的事件"
        //按下時
        public void DargingBar_MouseLeftButtonDown(Object sender, MouseEventArgs args)
        {
            // The handler expects the drag bar grid as sender; capturing the mouse on it keeps
            // move and release events coming even if the pointer leaves the bar during a fast
            // drag.
            Grid refGrid = sender as Grid;

            // Store current mouse coordinate
            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;

            // Capture mouse
            isMouseCaptured = true;
            refGrid.CaptureMouse();
        }

        //拖曳中
        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid refGrid = sender as Grid;

            // Each move adds only the change since the previous event, for example from (100, 50)
            // to (110, 45) gives deltaH 10 and deltaV -5, so Left grows by 10 and Top shrinks by
            // 5.
            if (isMouseCaptured)
            {
                double deltaV = args.GetPosition(null).Y - mouseVerticalPosition;
                double deltaH = args.GetPosition(null).X - mouseHorizontalPosition;

                // Canvas.Top and Canvas.Left only move the panel when its parent is a Canvas;
                // elsewhere these values are stored but have no effect.
                double newTop = deltaV + (double)this.GetValue(Canvas.TopProperty);
                double newLeft = deltaH + (double)this.GetValue(Canvas.LeftProperty);

                this.SetValue(Canvas.TopProperty, newTop);
                this.SetValue(Canvas.LeftProperty, newLeft);

                // Store new mouse Position, in case user wants to drag
                // some more
                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }

        //放開時
        public void DargingBar_MouseLeftButtonUp(Object sender, MouseEventArgs args)
        {
            Grid refGrid = sender as Grid;

            // Release mouse
            isMouseCaptured = false;
            // Releasing capture lets other elements get mouse input again; the -1 values below are
            // not read, since isMouseCaptured stays false until the next press stores fresh ones.
            refGrid.ReleaseMouseCapture();

            // Reset mouse position
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
        }

        /// <summary>
        /// Adds five sample lines, one per style level 0 to 4, whose order must match the index
        /// switch in cmbBorderStyle_SelectionChanged.
        /// </summary>
        public void initialBorderStyle()
        {
            //開放5種線風格
            cmbBorderStyle.Items.Add(MakeBorderStyleItem(0));
            cmbBorderStyle.Items.Add(MakeBorderStyleItem(1));
            cmbBorderStyle.Items.Add(MakeBorderStyleItem(2));
            cmbBorderStyle.Items.Add(MakeBorderStyleItem(3));
            cmbBorderStyle.Items.Add(MakeBorderStyleItem(4));

            // Setting index 0 raises SelectionChanged, so the default Solid style is pushed to
            // PlayFunction at start-up.
            cmbBorderStyle.SelectedIndex = 0;
            cmbBorderStyle.SelectionChanged += new SelectionChangedEventHandler(cmbBorderStyle_SelectionChanged);
        }

        /// <summary>
        /// Turns the selected index into a style name and stores it in
        /// PlayFunction.SelectedBorderStyle, so index 0 gives Solid and 3 gives DashDot. An index
        /// outside 0 to 4, such as -1 when nothing is selected, keeps the initial Solid. Nothing is
        /// stored when the sender is not a ComboBox.
        /// </summary>
        public void cmbBorderStyle_SelectionChanged(object sender, EventArgs e)
        {
            String selectedBorderStyle = "Solid";
            ComboBox comboBoxBorderState = sender as ComboBox;

            if (comboBoxBorderState != null)
            {
                switch (comboBoxBorderState.SelectedIndex)
                {
                    case 0:
                        selectedBorderStyle = "Solid";
                        break;
                    case 1:
                        selectedBorderStyle = "Dash";
                        break;
                    case 2:
                        selectedBorderStyle = "Dot";
                        break;
                    case 3:
                        selectedBorderStyle = "DashDot";
                        break;
                    case 4:
                        selectedBorderStyle = "DashDotDot";
                        break;

                    default:
                        break;
                }

                PlayFunction.SelectedBorderStyle = selectedBorderStyle;
            }
        }

        #endregion

        /// <summary>
        /// Each colour gets two rectangles in the same cell of ColorSelecter: a 32 by 32 grey one
        /// added first and a 30 by 30 coloured one on top, leaving a 1-unit grey frame on every
        /// side. It then builds the same framed swatch plus a width line in Preview.
        /// </summary>
        public void initialColorSelecter()
        {


            int row;
            int column;
            Rectangle rect1;

            for (int i = 0; i < Colorses.Count; i++)
            {
                rect1 = new Rectangle();
                rect1.Width = 32;
                rect1.Height = 32;
                rect1.Fill = new SolidColorBrush(DrawingTool.ToColor("#FF9e9e9e"));
                //這個值的來源是總數/寬度
                row = i / ColorSelecter.ColumnDefinitions.Count;
                // Cells fill row by row, so with 8 columns index 10 lands in row 1, column 2;
                // ColorSelecter must define at least one column or the division throws.
                column = i % ColorSelecter.ColumnDefinitions.Count;
                Grid.SetRow(rect1, row);
                Grid.SetColumn(rect1, column);

                ColorSelecter.Children.Add(rect1);

                rect1 = new Rectangle();
                rect1.Width = 30;
                rect1.Height = 30;
                rect1.Fill = new SolidColorBrush(Colorses[i]);
                //這個值的來源是總數/寬度
                row = i / ColorSelecter.ColumnDefinitions.Count;
                column = i % ColorSelecter.ColumnDefinitions.Count;
                Grid.SetRow(rect1, row);
                Grid.SetColumn(rect1, column);

                ColorSelecter.Children.Add(rect1);
                // Only the coloured rectangle gets the click handler, which copies its Fill, so
                // the grey frame beneath is never picked up as a colour.
                rect1.MouseLeftButtonUp += new MouseButtonEventHandler(rect_MouseLeftButtonUp);
            }



            //Preview

            rect1 = new Rectangle();
            // Preview swatch uses the same frame pattern, placed in row 2, column 0 of Preview.
            rect1.Width = 32;
            rect1.Height = 32;
            rect1.Fill = new SolidColorBrush(DrawingTool.ToColor("#FF9e9e9e"));

            Grid.SetRow(rect1, 2);
            Grid.SetColumn(rect1, 0);

            Preview.Children.Add(rect1);

            selectedColor = new Rectangle();
            selectedColor.Width = 30;
            selectedColor.Height = 30;
            // Starts from the colour PlayFunction already holds, so a newly built panel shows the
            // current choice rather than a palette default.
            selectedColor.Fill = PlayFunction.SelectedBorderColor;
            Grid.SetRow(selectedColor, 2);
            Grid.SetColumn(selectedColor, 0);

            Preview.Children.Add(selectedColor);



            // A 30-wide line in row 1 whose height stands for the border width; it starts at 1 and
            // is resized by the slider handler and setBorderWidth.
            borderWidth = new Rectangle();
            borderWidth.Width = 30;
            borderWidth.Height = 1;
            borderWidth.Fill = PlayFunction.SelectedBorderColor;
            // Row 1
            Grid.SetRow(borderWidth, 1);
            Grid.SetColumn(borderWidth, 0);

            Preview.Children.Add(borderWidth);
            

        }

        /// <summary>
        /// Both previews get the clicked swatch's brush, and that brush is stored as the current
        /// colour; the cast succeeds because every palette swatch is filled with a SolidColorBrush.
        /// </summary>
        void rect_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            selectedColor.Fill = (sender as Rectangle).Fill;
            borderWidth.Fill = (sender as Rectangle).Fill;

            PlayFunction.SelectedBorderColor = selectedColor.Fill as SolidColorBrush;
        }

        public ComboBoxItem MakeBorderStyleItem(int level)
        {
            ComboBoxItem cboItem;
            DoubleCollection lineStyle;

            StackPanel itemPanel = new StackPanel();

            Line border = new Line();
            Point p1 = new Point(15, 10);
            Point p2 = new Point(65, 10);

            itemPanel.Orientation = Orientation.Vertical;
            itemPanel.HorizontalAlignment = HorizontalAlignment.Left;
            itemPanel.VerticalAlignment = VerticalAlignment.Top;



            border.Stroke = new SolidColorBrush(Colors.Black);
            border.StrokeThickness = 3;

            border.X1 = p1.X;
            border.Y1 = p1.Y;
            border.X2 = p2.X;
            border.Y2 = p2.Y;

            lineStyle = PlayFunction.BorderStyleDefinition(level);

            border.StrokeDashArray = lineStyle;
            border.Stroke = new SolidColorBrush(Colors.Black);
            border.StrokeThickness = 3;
            itemPanel.Children.Add(border);

            cboItem = new ComboBoxItem();
            cboItem.Content = itemPanel;
            return cboItem;
        }

        /// <summary>
        /// Every slider change is stored in PlayFunction.SelectedBorderWidth; the preview line is
        /// resized only once initialColorSelecter has created it, since this handler can run before
        /// that.
        /// </summary>
        private void sliderBorderWidth_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            PlayFunction.SelectedBorderWidth = e.NewValue;
            if (borderWidth != null)
                borderWidth.Height = e.NewValue;
        }

        /// <summary>
        /// Sets the width from code without a null check on borderWidth, so it needs the
        /// constructor to have finished; the slider's own value is not changed here.
        /// </summary>
        public void setBorderWidth(double value)
        {
            PlayFunction.SelectedBorderWidth = value;
            borderWidth.Height = value;
        }

        /// <summary>
        /// Creates the eight drawing-tool buttons, registers each with the shared
        /// CalvaVo.buttonImageControl and hands that control back to the button, then places them
        /// in DrawToolBox. Some buttons receive this panel in their constructor, the others through
        /// setCloseWindow.
        /// </summary>
        public void initialButtons()
        {
            Point aTopPoint = new Point();

            ButtonBase brushBase = new BrushButton();
            brushBase.setCloseWindow(this);
            // Only the brush button is marked not moveable here; the others keep whatever their
            // own constructors set.
            brushBase.IsMoveable = false;
            CalvaVo.buttonImageControl.addButtons(brushBase);
            brushBase.setImageControl(CalvaVo.buttonImageControl);


            ButtonBase hightlightBase = new HightlighButton(this);
            CalvaVo.buttonImageControl.addButtons(hightlightBase);
            hightlightBase.setImageControl(CalvaVo.buttonImageControl);

            ButtonBase paintBase = new PaintButton();
            paintBase.setCloseWindow(this);
            CalvaVo.buttonImageControl.addButtons(paintBase);
            paintBase.setImageControl(CalvaVo.buttonImageControl);

            ButtonBase fillBase = new FillButton();
            fillBase.setCloseWindow(this);
            CalvaVo.buttonImageControl.addButtons(fillBase);
            fillBase.setImageControl(CalvaVo.buttonImageControl);

            ButtonBase lineBase = new LineButton(this);
            CalvaVo.buttonImageControl.addButtons(lineBase);
            lineBase.setImageControl(CalvaVo.buttonImageControl);

            ButtonBase arrowBase = new ArrowButton(this);
            CalvaVo.buttonImageControl.addButtons(arrowBase);
            arrowBase.setImageControl(CalvaVo.buttonImageControl);

            ButtonBase rectangleBase = new RectangleButton(this);
            CalvaVo.buttonImageControl.addButtons(rectangleBase);
            rectangleBase.setImageControl(CalvaVo.buttonImageControl);

            ButtonBase ellipseBase = new EllipseButton(this);
            CalvaVo.buttonImageControl.addButtons(ellipseBase);
            ellipseBase.setImageControl(CalvaVo.buttonImageControl);

            // The one point is reused, so each field must be set before its addTo call: X goes
            // from 0 to 3 with Y 0 for brush, highlight, paint and fill, then again from 0 to 3
            // with Y 1 for line, arrow, rectangle and ellipse.
            aTopPoint.X = 0;
            aTopPoint.Y = 0;

            brushBase.addTo(DrawToolBox, aTopPoint);

            aTopPoint.X = 1;

            hightlightBase.addTo(DrawToolBox, aTopPoint);

            aTopPoint.X = 2;

            paintBase.addTo(DrawToolBox, aTopPoint);

            aTopPoint.X = 3;

            fillBase.addTo(DrawToolBox, aTopPoint);

            aTopPoint.X = 0;
            aTopPoint.Y = 1;

            lineBase.addTo(DrawToolBox, aTopPoint);

            aTopPoint.X = 1;

            arrowBase.addTo(DrawToolBox, aTopPoint);

            aTopPoint.X = 2;

            rectangleBase.addTo(DrawToolBox, aTopPoint);

            aTopPoint.X = 3;

            ellipseBase.addTo(DrawToolBox, aTopPoint);



            //鼠標懸浮提示信息

            Binding tbindCmbBorderStyle = new Binding();
            // Tooltips are one-way bindings to localized resources, so they show whatever text
            // those resources hold rather than a fixed string.
            tbindCmbBorderStyle.Source = eBook.Resources.Localization.cmbBorderStyle;
            tbindCmbBorderStyle.Mode = BindingMode.OneWay;
            cmbBorderStyle.SetBinding(ToolTipService.ToolTipProperty, tbindCmbBorderStyle);


            Binding tbindsliderBorderWidth = new Binding();
            tbindsliderBorderWidth.Source = eBook.Resources.Localization.sliderBorderWidth;
            tbindsliderBorderWidth.Mode = BindingMode.OneWay;
            sliderBorderWidth.SetBinding(ToolTipService.ToolTipProperty, tbindsliderBorderWidth);


        }

  
    }
}
