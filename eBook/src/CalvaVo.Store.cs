/*
 * Gives the CalvaVo control one static handle on the application's isolated storage, shared by
 * every instance.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Xml.Linq;
using System.IO.IsolatedStorage;
using System.Windows.Ink;
using eBook.Buttons;
using eBook.Control;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using ImageTools.IO.Gif;
using SLMitsuControls;
using System.Windows.Browser;
using eBook.Utility;

namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        /// <summary>
        /// This is obtained once, at class initialization, and GetUserStoreForApplication scopes it
        /// to the current user and application.
        /// </summary>
        static public IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
    }
}
