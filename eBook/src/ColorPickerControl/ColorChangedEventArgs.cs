using System;
using System.Windows.Media;

namespace ColorPickerControl
{
    /// <summary>
    /// Arguments of a colour change notification from the picker (ColorChangedEventHandler):
    /// the colour chosen.
    /// </summary>
    public class ColorChangedEventArgs : EventArgs
    {
        public ColorChangedEventArgs(Color newColor)
        {
            NewColor = newColor;
        }

        public Color NewColor { get; private set; }
    }
}
