/*
 * Builds a combo box whose items are stroke-thickness choices, each item drawing a short black
 * sample line at that thickness beside a right-aligned point label. The constructor wraps a
 * DargableComboBox, keeps the given ButtonMove, marks the control as not clickable, wires mouse
 * events and then fills the list through initial. Calling initial again clears and rebuilds the
 * same eleven choices and reselects the first one, so it also works as a reset.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace eBook.Buttons
{
    public class BorderWidthCombobox : ButtonBase
    {
        public BorderWidthCombobox(ButtonMove bm)
        {
            this.Button = new Buttons.DargableComboBox();
            this.buttonMove = bm;

            this.IsClickable = false;

            addMouseEvent();
            initial();
        }
        /// <summary>
        /// Items are added in ascending order from 1 to 15 points; SelectedIndex 0 therefore
        /// selects the 1 pt item after every rebuild.
        /// </summary>
        public void initial() 
        {
            (((DargableComboBox)Button).ComboBox).Items.Clear();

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
        /// <summary>
        /// Builds one item: a canvas holds a line from (45,10) to (65,10) and a 45-wide text block
        /// that, with no Canvas.Left set, sits at x 0, so the label fills the space left of the
        /// sample line. Only StrokeThickness changes with pt, so every item has the same layout.
        /// </summary>
        public ComboBoxItem MakeBorderWidthItem(double pt)
        {
            Point p1 = new Point(45, 10);
            Point p2 = new Point(65, 10);

            StackPanel sp = new StackPanel();
            sp.Orientation = Orientation.Horizontal;
            sp.HorizontalAlignment = HorizontalAlignment.Center;
            sp.VerticalAlignment = VerticalAlignment.Top;
            sp.Margin = new Thickness(5, 0, 11, 0);

            ComboBoxItem cmb = new ComboBoxItem();

            Line l = new Line();
            l = new Line();
            l.Stroke = new SolidColorBrush(Colors.Black);
            l.StrokeThickness = pt;
            l.X1 = p1.X;
            l.Y1 = p1.Y;
            l.X2 = p2.X;
            l.Y2 = p2.Y;

            Canvas canvs = new Canvas();
            canvs.Children.Add(l);

            TextBlock r = new TextBlock();
            // The {0, 4} format right-pads the number string to four characters, for example 1.5
            // gives " 1.5 pt " and 10 gives "  10 pt ", which keeps the labels lined up.
            r.Text = string.Format("{0, 4}", pt.ToString()) + " pt ";
            r.Width = 45;
            r.Height = 20;
            r.Foreground = new SolidColorBrush(Colors.Black);
            r.TextAlignment = TextAlignment.Right;
            r.Margin = new Thickness(0, 3, 0, 0);
           

            canvs.Children.Add(r);
           

            sp.Children.Add(canvs);
            cmb.Content = sp;
            cmb.Width = 80;
            cmb.Height = 30;
            cmb.VerticalContentAlignment = VerticalAlignment.Top;

            return cmb;
        }
    }
}
