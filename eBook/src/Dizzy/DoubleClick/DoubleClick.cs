/*
 * Declares a delegate type for handlers taking a sender and mouse-button event data.
 */
#region Package

using System.Windows.Controls;
using System.Windows.Input;

#endregion

namespace Dizzy.DoubleClick
{
    public delegate void MyEventHandler(object sender, MouseButtonEventArgs e);
}
