// Plain stand-in for the Flash player host: the control that carries the ActiveX Shockwave Flash
// player (AxTSFlashLib's AxShockwaveFlash) on a page. No Flash player runs here; the host holds
// what it is given as its Content, and the player's Stop does nothing.
using System.Windows.Controls;

namespace eBook.Controls
{
    public class FlashPlayer : ContentControl
    {
    }
}

namespace AxTSFlashLib
{
    public class AxShockwaveFlash
    {
        public void Stop()
        {
        }
    }
}
