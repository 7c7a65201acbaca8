/*
 * Builds a toolbar combo box that previews stroke thicknesses. The constructor wraps a
 * DargableComboBox, marks it not clickable, attaches mouse events, then calls initial. initial
 * fills the list with eleven preset widths from 1 to 15 pt, each built by MakeBorderWidthItem as a
 * black sample line beside a text label.
 */
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows;
using eBook.Model;

namespace eBook.Buttons
{
    public class BorderWidthCombobox : ButtonBase
    {
        public BorderWidthCombobox(ButtonMove bm) 
        {
            Button = new DargableComboBox();
            this.buttonMove = bm;
            this.IsClickable = false;
            addMouseEvent();
            initial();
         }

        /// <summary>
        /// Items are cleared first, so a second call rebuilds the same eleven entries rather than
        /// adding duplicates. SelectedIndex 0 leaves 1 pt chosen.
        /// </summary>
        public void initial()
        {
            ((DargableComboBox)Button).ComboBox.Items.Clear();
            ((DargableComboBox)Button).ComboBox.Items.Add(MakeBorderWidthItem(1));
            ((DargableComboBox)Button).ComboBox.Items.Add(MakeBorderWidthItem(1.5));
            ((DargableComboBox)Button).ComboBox.Items.Add(MakeBorderWidthItem(2));
            ((DargableComboBox)Button).ComboBox.Items.Add(MakeBorderWidthItem(2.5));
            ((DargableComboBox)Button).ComboBox.Items.Add(MakeBorderWidthItem(3));
            ((DargableComboBox)Button).ComboBox.Items.Add(MakeBorderWidthItem(4.5));
            ((DargableComboBox)Button).ComboBox.Items.Add(MakeBorderWidthItem(6));
            ((DargableComboBox)Button).ComboBox.Items.Add(MakeBorderWidthItem(7.5));
            ((DargableComboBox)Button).ComboBox.Items.Add(MakeBorderWidthItem(10));
            ((DargableComboBox)Button).ComboBox.Items.Add(MakeBorderWidthItem(12.5));
            ((DargableComboBox)Button).ComboBox.Items.Add(MakeBorderWidthItem(15));
            ((DargableComboBox)Button).ComboBox.SelectedIndex = 0;
        }


        public ComboBoxItem MakeBorderWidthItem(double pt)
        {
            // The line runs across the canvas from x 45 to x 65 at y 10, just right of the 45-wide
            // label. A 15 pt stroke centred there spans y 2.5 to 17.5, which is inside the 30-high
            // item.
            Point startPoint = new Point(45, 10);
            Point endPoint = new Point(65, 10);
            StackPanel Panel = new StackPanel();
            Panel.Orientation = Orientation.Horizontal;
            Panel.HorizontalAlignment = HorizontalAlignment.Right;
            Panel.VerticalAlignment = VerticalAlignment.Top;
            Panel.Margin = new Thickness(5, 0, 11, 0);
         
            ComboBoxItem item = new ComboBoxItem();

            Line ColorLine = new Line();


            ColorLine = new Line();
            ColorLine.Stroke = new SolidColorBrush(Colors.Black);
            ColorLine.StrokeThickness = pt;
            ColorLine.X1 = startPoint.X;
            ColorLine.Y1 = startPoint.Y;
            ColorLine.X2 = endPoint.X;
            ColorLine.Y2 = endPoint.Y;


            var Canvas = new Canvas();
            //設定線條
            Canvas.Children.Add(ColorLine);

            TextBlock MyTextBlock = new TextBlock();
            // The width is right-aligned in four characters with the current culture's number
            // format and followed by " pt ". For example, 1.5 gives " 1.5 pt " and 12.5 gives
            // "12.5 pt ".
            MyTextBlock.Text = string.Format("{0, 4}", pt.ToString()) + " pt ";
            MyTextBlock.Width = 45;
            MyTextBlock.Height = 20;
            MyTextBlock.Foreground = new SolidColorBrush(Colors.Black);
            MyTextBlock.TextAlignment = TextAlignment.Left;
            MyTextBlock.Margin = new Thickness(0, 3, 0, 0);
            Canvas.Children.Add(MyTextBlock);

            // Label and line share one Canvas and sit at their own coordinates, so the horizontal
            // StackPanel holds only that single canvas.
            Panel.Children.Add(Canvas);
            item.Content = Panel;
            item.Width = 80;
            item.Height = 30;
            item.VerticalContentAlignment = VerticalAlignment.Top;
           
            return item;
        }
    }
}
