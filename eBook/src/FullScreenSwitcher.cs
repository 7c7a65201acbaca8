/*
 * Switches the host between full-screen and embedded display and resizes one root control to
 * match. The first ToFullScreenMode call saves that control and its actual size and subscribes
 * once to FullScreenChanged; the handler then applies the motherboard size on entering full screen
 * and the saved size on leaving it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

public class FullScreenSwitcher
{
    private static UserControl _RootUserControl;
    private static Double _Height;
    private static Double _Width;
    private static Boolean InFullScreenMode = false;

    public static void ToFullScreenMode(UserControl RootUserControl)
    {
        // The flag is never cleared, so the size saved on the first call is restored every time
        // and the handler is subscribed only once.
        if (!InFullScreenMode)
        {
            _RootUserControl = RootUserControl;
            Application.Current.Host.Content.FullScreenChanged += Content_FullScreenChanged;
            _Height = RootUserControl.ActualHeight;
            _Width = RootUserControl.ActualWidth;                
            
            InFullScreenMode = true;
        }
        Application.Current.Host.Content.IsFullScreen = true;
    }

    public static void ToEmbeddedMode()
    {
        Application.Current.Host.Content.IsFullScreen = false;
    }

    private static void Content_FullScreenChanged(object sender, EventArgs e)
    {
        if (Application.Current.Host.Content.IsFullScreen)
        {
            _RootUserControl.Width = eBook.Model.PlayFunction.PlayControlProperty.MotherboardWidth;
            _RootUserControl.Height = eBook.Model.PlayFunction.PlayControlProperty.MotherboardHeight;
        }
        else
        {
            _RootUserControl.Width = _Width;
            _RootUserControl.Height = _Height;
        }
    }
}
