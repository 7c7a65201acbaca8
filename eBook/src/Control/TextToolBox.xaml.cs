/*
 * Floating text-formatting panel that the user drags by its bar to pick the colour, size and
 * family applied to text. Each choice is written to the shared Model.PlayFunction and, when a
 * WhiteboardDrawing exists, forwarded to it; choices take effect only while Config.OverPage is
 * true. upDateProperty works the other way: it pulls the model's current size and family back into
 * the combo boxes, while rtfUpdate stops the selection handlers from echoing those values back.
 * The constructor fills a 40-colour palette grid and the two font lists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Ink;
using System.Windows.Input;
using System.Collections.Generic;
using eBook.Utility;
using eBook.Resources;
using System.Resources;

namespace eBook.Control
{
    public partial class TextToolBox : UserControl
    {
        public bool isDragger;
        private Canvas CanvasBase;
        /// <summary>
        /// True from a left press on the drag bar until its release. DargingBar_MouseMove moves the
        /// box only while this is set.
        /// </summary>
        public bool isMouseCaptured;

        /// <summary>
        /// Last pointer position relative to the root during a drag; both values are reset to -1 on
        /// release.
        /// </summary>
        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;
        /// <summary>
        /// Palette colours in display order. Entry i goes to the ColorSelecter cell at row i /
        /// columns and column i % columns.
        /// </summary>
        public List<System.Windows.Media.Color> Colorses;


        /// <summary>
        /// These properties expose the XAML-named LayoutRoot and DargingBar elements to code
        /// outside this control.
        /// </summary>
        public Grid layoutRoot
        {
            get { return LayoutRoot; }
            set { LayoutRoot = value;}
        }

        public Grid dargingBar
        {
            get {  return DargingBar; }
            set { DargingBar = value;}
        }

        /// <summary>
        /// Set by upDateProperty while it assigns combo box values, so the SelectionChanged
        /// handlers ignore those programmatic changes.
        /// </summary>
        public Boolean rtfUpdate = false;

        public TextToolBox()
        {
            InitializeComponent();
            isDragger = false;

            // Forty opaque #AARRGGBB entries are added in five runs of eight.
            Colorses = new List<System.Windows.Media.Color>();
            string ColorStr = "#FFFFFFFF";
            Colorses.Add(DrawingTool.ToColor(ColorStr));

            ColorStr = "#FFFCEEFC";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFfceeee";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFf8e6d4";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFfbfbd6";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFe6f8d4";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFd4f8f8";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFa2a1ef";
            Colorses.Add(DrawingTool.ToColor(ColorStr));

            ColorStr = "#FFCCCCCC";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFf4baf3";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFf4bbba";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFffcc99";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFffff66";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFb8eb87";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFa0eff8";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFa2a1ef";
            Colorses.Add(DrawingTool.ToColor(ColorStr));

            ColorStr = "#FF999999";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFe76de6";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFeb8887";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFff9933";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFffe84c";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FF8adf39";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FF6dcaff";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FF6e6de7";
            Colorses.Add(DrawingTool.ToColor(ColorStr));

            ColorStr = "#FF666666";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFd723d5";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFdf3b39";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFff6600";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFffcc00";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FF7bd723";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FF32a5fe";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FF2523d7";
            Colorses.Add(DrawingTool.ToColor(ColorStr));

            ColorStr = "#FF000000";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FF891788";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFbd211f";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFea5e00";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FFf2a500";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FF5fc300";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FF0090ff";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            ColorStr = "#FF1d1ba3";
            Colorses.Add(DrawingTool.ToColor(ColorStr));
            // Must run after the list is filled, because it creates one swatch for each entry
            // present at that moment.
            initialColorSelecter();

            // Sizes are added as int values, and upDateProperty relies on this when it assigns an
            // int to SelectedValue.
            cmbFontSize.Items.Clear();
            cmbFontSize.Items.Add(8);
            cmbFontSize.Items.Add(9);
            cmbFontSize.Items.Add(10);
            cmbFontSize.Items.Add(11);
            cmbFontSize.Items.Add(12);
            cmbFontSize.Items.Add(14);
            cmbFontSize.Items.Add(16);
            cmbFontSize.Items.Add(18);
            cmbFontSize.Items.Add(20);
            cmbFontSize.Items.Add(22);
            cmbFontSize.Items.Add(24);
            cmbFontSize.Items.Add(26);
            cmbFontSize.Items.Add(28);
            cmbFontSize.Items.Add(36);
            cmbFontSize.Items.Add(48);
            cmbFontSize.Items.Add(72);
            
            // Index 7 is 18 in the list above, which is the starting size.
            cmbFontSize.SelectedIndex = 7;

            cmbFontFamily.Items.Clear();
            cmbFontFamily.Items.Add("Arial");
            cmbFontFamily.Items.Add("Cambria");
            cmbFontFamily.Items.Add("Candara");
            cmbFontFamily.Items.Add("Courier New");
            cmbFontFamily.Items.Add("Times New Roman");
            cmbFontFamily.Items.Add("Verdana");
            cmbFontFamily.Items.Add("Batang");
            cmbFontFamily.Items.Add("Meiryo");
            cmbFontFamily.Items.Add("MS Gothic");
            cmbFontFamily.Items.Add("MS Mincho");
            cmbFontFamily.Items.Add("MS PGothic");
            cmbFontFamily.Items.Add("MS PMincho");
            cmbFontFamily.Items.Add("PMingLiU");
            cmbFontFamily.Items.Add("SimSun");

            // Index 1 selects Cambria as the starting family.
            cmbFontFamily.SelectedIndex = 1;

            initialButtons();
        }

        /// <summary>
        /// Each colour gets two rectangles in one cell: a 32x32 black one added first, then the
        /// 30x30 colour swatch on top, so a thin black edge shows around every swatch. Only the
        /// swatch gets the click handler, which is why rect_MouseLeftButtonUp can read the chosen
        /// colour from the sender's Fill. With 8 columns, index 10 lands in row 1, column 2.
        /// </summary>
        public void initialColorSelecter()
        {
            int ColorsetRow, ColorsetCollumn;
            for (int i = 0; i < Colorses.Count; i++)
            {
                Rectangle rect = new Rectangle();
                rect.Width = 32;
                rect.Height = 32;
                rect.Fill = new SolidColorBrush(Colors.Black);

                ColorsetRow = i / ColorSelecter.ColumnDefinitions.Count;
                ColorsetCollumn = i % ColorSelecter.ColumnDefinitions.Count;

                Grid.SetRow(rect, ColorsetRow);
                Grid.SetColumn(rect, ColorsetCollumn);

                ColorSelecter.Children.Add(rect);


                rect = new Rectangle();
                rect.Width = 30;
                rect.Height = 30;
                rect.Fill = new SolidColorBrush(Colorses[i]);

                ColorsetRow = i / ColorSelecter.ColumnDefinitions.Count;
                ColorsetCollumn = i % ColorSelecter.ColumnDefinitions.Count;

                Grid.SetRow(rect, ColorsetRow);
                Grid.SetColumn(rect, ColorsetCollumn);

                ColorSelecter.Children.Add(rect);

                rect.MouseLeftButtonUp += new MouseButtonEventHandler(rect_MouseLeftButtonUp);

            }
        }

        /// <summary>
        /// Hides the box with Collapsed rather than removing it, so the same instance and its
        /// palette remain ready to show again. It records the closed state in the model before
        /// asking the button images to change.
        /// </summary>
        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
            Model.PlayFunction.textToolBoxState = TextToolBoxState.TextToolBoxClose;
            CalvaVo.buttonImageControl.ChangeImage();
        }

        #region "Draging"
        /// <summary>
        /// Records the pointer position relative to the root with GetPosition(null), then captures
        /// the mouse so move and up events keep reaching the bar even after the pointer leaves it.
        /// </summary>
        public void DargingBar_MouseLeftButtonDown(Object sender, MouseEventArgs args)
        {
            Grid grid = sender as Grid;
            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;
            isMouseCaptured = true;
            grid.CaptureMouse();
        }

        /// <summary>
        /// Moves the box by the pointer's change since the last event, adjusting its Canvas.Top and
        /// Canvas.Left, then stores the new position so each step is incremental. Example: a stored
        /// Y of 100, a pointer now at 110 and a Top of 50 give a Top of 60 and a stored Y of 110.
        /// </summary>
        public void DargingBar_MouseMove(Object sender, MouseEventArgs args)
        {
            Grid grid = sender as Grid;
            if (isMouseCaptured)
            {
                double deltaV = args.GetPosition(null).Y - mouseVerticalPosition;

                double deltaH = args.GetPosition(null).X - mouseHorizontalPosition;
                double newTop = deltaV + (double)GetValue(Canvas.TopProperty);
                double newLeft = deltaH + (double)GetValue(Canvas.LeftProperty);
                SetValue(Canvas.TopProperty, newTop);
                SetValue(Canvas.LeftProperty, newLeft);

                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }

        /// <summary>
        /// Ends the drag by clearing the flag, releasing capture and setting the stored position to
        /// -1.
        /// </summary>
        public void DargingBar_MouseLeftButtonUp(Object sender, MouseEventArgs args)
        {
            Grid grid = sender as Grid;
            isMouseCaptured = false;

            grid.ReleaseMouseCapture();
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
        }
        #endregion

        /// <summary>
        /// Acts only while Config.OverPage is true. The sender is a swatch from
        /// initialColorSelecter, so its Fill is the brush of the chosen colour. That brush becomes
        /// the model's FontColor and is passed to the whiteboard text when one exists.
        /// </summary>
        private void rect_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Config.OverPage)
            {
                Model.PlayFunction.FontColor=((((Rectangle)sender).Fill) as System.Windows.Media.SolidColorBrush);

                if (Model.PlayFunction.CalvaVo.WhiteboardDrawing != null)
                    Model.PlayFunction.CalvaVo.WhiteboardDrawing.ChangeTextColor(Model.PlayFunction.FontColor);
            }
        }

        public void initialButtons()
        {
        
        }

        /// <summary>
        /// Skips null selections and changes made by upDateProperty. The selected item's text is
        /// parsed as a double, so item 18 becomes 18.0 for FontSize, which is then pushed to the
        /// whiteboard text if one exists.
        /// </summary>
        private void cmbFontSize_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (((System.Windows.Controls.ComboBox)sender).SelectedValue != null && !rtfUpdate)
            {
                string item_value = ((System.Windows.Controls.ComboBox)sender).SelectedValue.ToString();

                if (Config.OverPage)
                {
                    Model.PlayFunction.FontSize = Double.Parse(item_value);
                    if (Model.PlayFunction.CalvaVo.WhiteboardDrawing != null)
                        Model.PlayFunction.CalvaVo.WhiteboardDrawing.ChangeFontSize(Model.PlayFunction.FontSize);
                }
            }
        }

        /// <summary>
        /// Uses the same guards as the size handler. The selected name becomes a new FontFamily,
        /// which is stored in the model and forwarded to the whiteboard text if one exists.
        /// </summary>
        private void cmbFontFamily_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (((System.Windows.Controls.ComboBox)sender).SelectedValue != null && !rtfUpdate)
            {
                string item_value = ((System.Windows.Controls.ComboBox)sender).SelectedValue.ToString();

                if (Config.OverPage)
                {
                    Model.PlayFunction.FontFamily = new FontFamily(item_value);
                    if (Model.PlayFunction.CalvaVo.WhiteboardDrawing != null)
                        Model.PlayFunction.CalvaVo.WhiteboardDrawing.ChangeFontFamily(Model.PlayFunction.FontFamily);
                }
            }
        }

        /// <summary>
        /// Syncs the combo boxes with the model without writing back to it. FontSize is cast to
        /// int, which drops any fraction (18.7 becomes 18), so it can equal one of the int items.
        /// The family name is selected only if it equals one of the listed strings. rtfUpdate is
        /// cleared afterwards so later user choices are handled again.
        /// </summary>
        public void upDateProperty()
        {
            rtfUpdate = true;
            cmbFontSize.SelectedValue = (int)(Model.PlayFunction.FontSize);
            cmbFontFamily.SelectedValue = Model.PlayFunction.FontFamily.ToString();
            rtfUpdate = false;
        }
    }
}
