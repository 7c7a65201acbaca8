/*
 * Three roles for screen-shot sync: Sender is 0, Receiver 1 and None 2.
 */
using System.Windows;
using System.Xml.Serialization;
using System.IO.IsolatedStorage;
using eBook;
using System.Net.Sockets;
using System.Windows.Threading;
using System.Windows.Controls;

namespace eBook.Utility
{
    public enum ScreenShotSyncState
    {
        Sender,
        Receiver,
        None
    }
}
