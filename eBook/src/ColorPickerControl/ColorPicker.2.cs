#region Imports

using System;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace ColorPickerControl
{
    /// <summary>
    /// Delegate used to create a color changed event handler
    /// </summary>
    public delegate void ColorChangedEventHandler(object sender, ColorChangedEventArgs e);
}
