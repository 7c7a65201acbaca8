using System;

namespace ColorPickerControl
{
    /// <summary>
    /// Arguments of a colour change notification from the picker (ColorChangedEventHandler).
    /// </summary>
    public class ColorChangedEventArgs : EventArgs
    {
    }
}
