/*
 * Declares the handler signature for color-change events that carry ColorChangedEventArgs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace ColorPickerControl
{
    public delegate void ColorChangedEventHandler(System.Object sender, ColorChangedEventArgs e);
}
