using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ColorPickerControl
{
    /// <summary>
    /// The colour picker the reading screen shows in its floating colour windows (line colour and
    /// text colour): a palette of swatches. A click on a swatch raises ColorChanged with its
    /// colour.
    /// </summary>
    public class ColorPicker : UserControl
    {
        private const double SwatchSize = 24;

        private static readonly Color[] Palette =
        {
            Colors.Black, Colors.Gray, Colors.LightGray, Colors.White,
            Colors.Red, Colors.Orange, Colors.Yellow, Color.FromArgb(255, 0, 128, 0),
            Colors.Blue, Color.FromArgb(255, 0, 255, 255), Colors.Purple, Colors.Magenta
        };

        public event ColorChangedEventHandler ColorChanged;

        public ColorPicker()
        {
            WrapPanel swatches = new WrapPanel();
            swatches.Width = SwatchSize * 4;
            foreach (Color color in Palette)
            {
                Rectangle swatch = new Rectangle();
                swatch.Width = SwatchSize;
                swatch.Height = SwatchSize;
                swatch.Fill = new SolidColorBrush(color);
                swatch.Stroke = new SolidColorBrush(Colors.Gray);
                Color chosen = color;
                swatch.MouseLeftButtonUp += (sender, e) => OnColorChanged(chosen);
                swatches.Children.Add(swatch);
            }
            Content = swatches;
        }

        private void OnColorChanged(Color color)
        {
            if (ColorChanged != null)
                ColorChanged(this, new ColorChangedEventArgs(color));
        }
    }
}
