/*
 * Declares a handler signature taking a sender and mouse button event arguments.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Dizzy.DoubleClick
{
    public delegate void MyEventHandler(object sender, MouseButtonEventArgs e);
}
