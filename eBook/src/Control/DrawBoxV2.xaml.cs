/*
 * Pen settings panel. It builds a colour palette, marks the current pen width, and lets the user
 * pick a colour, a width and whether the highlighter is on; the panel can be dragged by its title.
 * Picks are held in selectedColor and borderWidth and are written to the shared PlayFunction
 * settings only when OK is pressed. Both OK and Cancel collapse the panel, mark the draw box
 * closed and refresh the toolbar button image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using eBook.Buttons;
using eBook.Model;
using eBook.Utility;


namespace eBook.Control
{
    public partial class DrawBoxV2 : UserControl
    {
        /// <summary>
        /// True between a mouse-down and a mouse-up on the title; MouseMove drags the panel only
        /// while it is set.
        /// </summary>
        public bool isMouseCaptured;

        /// <summary>
        /// Last pointer position relative to the root, used to turn each move into a delta; both
        /// are set to -1 on release.
        /// </summary>
        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;

        /// <summary>
        /// Palette swatch the user clicked last; its Background becomes the pen colour on OK, and
        /// null keeps the current colour.
        /// </summary>
        public Border selectedColor;
        /// <summary>
        /// Holds only the width of the clicked sample's ellipse; null keeps the current pen width
        /// on OK.
        /// </summary>
        public Border borderWidth;

        public DrawBoxV2()
        {
            this.InitializeComponent();
            this.initColorSeletor();

            // Marks the width sample whose own Width equals the current pen width, and hooks the
            // click handler on every sample.
            foreach (var child in this.BorderWidthGrid.Children)
            {
                if (child is Border)
                {
                    var border = child as Border;

                    if (border.Width == PlayFunction.SelectedBorderWidth)
                    {
                        border.BorderThickness = new Thickness(3);
                        border.BorderBrush = new SolidColorBrush(Colors.Red);
                    }

                    border.MouseLeftButtonUp += this.BorderOnMouseLeftButtonUp;
                }
            }

            // The two options mirror the current opacity flag.
            this.EnableHighlight.IsChecked = PlayFunction.isOpacity;
            this.DisableHighlight.IsChecked = !PlayFunction.isOpacity;

            TitleLabel.Content = GlobalSetting.GetLocalizationString("PenSetting");
            this.lbThickness.Content = GlobalSetting.GetLocalizationString("PenThickness") + ":";
            this.lbHighlighter.Content = GlobalSetting.GetLocalizationString("Highlighter") + ":";
            this.EnableHighlight.Content = GlobalSetting.GetLocalizationString("PenLightEnable");
            this.DisableHighlight.Content = GlobalSetting.GetLocalizationString("PenLightDisable");
            this.lbSelecteColor.Text = GlobalSetting.GetLocalizationString("PenSelectColor") + ":";
        }

        /// <summary>
        /// Resets every width sample to a thin white border, then marks the clicked one. A sample
        /// without an Ellipse child gets marked but leaves borderWidth unchanged.
        /// </summary>
        private void BorderOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            foreach (var child in this.BorderWidthGrid.Children)
            {
                if (child is Border)
                {
                    var border = child as Border;
                    border.BorderThickness = new Thickness(1);
                    border.BorderBrush = new SolidColorBrush(Colors.White);
                }
            }

            var selectedBorder = sender as Border;

            if (selectedBorder != null)
            {
                selectedBorder.BorderThickness = new Thickness(3);
                selectedBorder.BorderBrush = new SolidColorBrush(Colors.Red);
                var ellipse = selectedBorder.Child as System.Windows.Shapes.Ellipse;
                if (ellipse != null)
                {
                    borderWidth = new Border();
                    borderWidth.Width = ellipse.Width;
                }
            }
        }

        /// <summary>
        /// Places ten swatches in two rows of five, in columns 1 to 5; for example, index 7 goes to
        /// row 1, column 3.
        /// </summary>
        public void initColorSeletor()
        {
            string[] colors = new string[] { "#000000", "#ff0000", "#ff9c00", "#fcff00", "#66fe00", "#00a49a", "#1800ff", "#c000ff", "#b60d0d", "#e6e6e6" };
            int i = 0;

            foreach (var color in colors)
            {
                int row = i / 5;
                int column = i % 5 + 1;

                var colorBorder = new Border();
                colorBorder.CornerRadius = new CornerRadius(5);
                colorBorder.Margin = new Thickness(5);

                // Each hex pair is parsed in base 16, so "ff9c00" gives red 255, green 156 and
                // blue 0; alpha is fixed at 255.
                string col = color.Replace("#", string.Empty);
                byte red = (byte)System.Convert.ToUInt32(col.Substring(0, 2), 16);
                byte green = (byte)System.Convert.ToUInt32(col.Substring(2, 2), 16);
                byte blue = (byte)System.Convert.ToUInt32(col.Substring(4, 2), 16);

                SolidColorBrush brush = new SolidColorBrush(Color.FromArgb(255, red, green, blue));
                colorBorder.Background = brush;

                this.ColorGrid.Children.Add(colorBorder);
                Grid.SetRow(colorBorder, row);
                Grid.SetColumn(colorBorder, column);

                colorBorder.MouseLeftButtonUp+=new MouseButtonEventHandler(ColorBorderOnMouseLeftButtonUp);
                i++;
            }
        }

        /// <summary>
        /// Sets all swatches back to a thin white border, then gives the clicked one a thick gray
        /// border and remembers it.
        /// </summary>
        void ColorBorderOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            foreach (var child in this.ColorGrid.Children)
            {
                if (child is Border)
                {
                    var border = child as Border;
                    border.BorderBrush = new SolidColorBrush(Colors.White);
                    border.BorderThickness = new Thickness(1);
                }
            }

            this.selectedColor = sender as Border;

            if (this.selectedColor != null)
            {
                this.selectedColor.BorderBrush = new SolidColorBrush(Colors.Gray);
                this.selectedColor.BorderThickness = new Thickness(3);
            }
        }

        /// <summary>
        /// Starts a title drag: it records the pointer position relative to the root and captures
        /// the mouse, so move events keep arriving when the pointer leaves the title.
        /// </summary>
        public void TitleLabel_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            var parent = sender as UIElement;
            this.mouseVerticalPosition = args.GetPosition(null).Y;
            this.mouseHorizontalPosition = args.GetPosition(null).X;
            this.isMouseCaptured = true;
            parent.CaptureMouse();
        }

        /// <summary>
        /// Shifts Canvas.Left and Canvas.Top by the pointer movement since the last event, then
        /// stores the new position. For example, a move from (100,50) to (110,45) adds 10 to Left
        /// and -5 to Top.
        /// </summary>
        public void TitleLabel_MouseMove(object sender, MouseEventArgs args)
        {
            var parent = sender as UIElement;
            if (isMouseCaptured)
            {
                double deltaV = args.GetPosition(null).Y - this.mouseVerticalPosition;
                double deltaH = args.GetPosition(null).X - this.mouseHorizontalPosition;
                double newTop = deltaV + (double)this.GetValue(Canvas.TopProperty);
                double newLeft = deltaH + (double)this.GetValue(Canvas.LeftProperty);

                this.SetValue(Canvas.TopProperty, newTop);
                this.SetValue(Canvas.LeftProperty, newLeft);

                this.mouseVerticalPosition = args.GetPosition(null).Y;
                this.mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }

        /// <summary>
        /// Ends the drag and releases capture; the -1 values are overwritten on the next
        /// mouse-down.
        /// </summary>
        public void TitleLabel_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            var parent = sender as UIElement;
            isMouseCaptured = false;
            parent.ReleaseMouseCapture();
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
        }

        /// <summary>
        /// Writes no pen setting; picks already made stay in the fields and would apply on a later
        /// OK.
        /// </summary>
        private void CancelBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;
            CalvaVo.buttonImageControl.ChangeImage();
        }

        /// <summary>
        /// Colour and width are applied only if they were picked; the highlighter handler runs only
        /// when it is enabled.
        /// </summary>
        private void OkBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;

            if (this.selectedColor != null)
            {
                PlayFunction.SelectedBorderColor = this.selectedColor.Background as SolidColorBrush;
            }

            if (this.borderWidth != null)
            {
                PlayFunction.SelectedBorderWidth = this.borderWidth.Width;
            }
            // IsChecked is a nullable bool, so true.Equals treats null as unchecked.
            if (true.Equals(this.EnableHighlight.IsChecked))
            {
                eBook.Buttons.ClickFunction.Highlighter hgt = new eBook.Buttons.ClickFunction.Highlighter(this);
                hgt.click();
            }

            // Set after the highlighter handler runs, so Brush is the drawing type left in place.
            PlayFunction.DrawingType = DrawingType.Brush;
            if(CalvaVo.buttonImageControl!=null)CalvaVo.buttonImageControl.ChangeImage();
        }

    }

}
