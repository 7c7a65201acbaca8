/*
 * Holds the constructor part of the partial PlayControlBase class and the page-flip duration
 * field; the constructor does no setup of its own.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Windows.Browser;

using eBook.Model;
using eBook.Utility;

using System.Windows.Threading;

namespace eBook.Control
{
    public partial class PlayControlBase
    {
        /// <summary>
        /// Protected, so other parts of the class and subclasses can read or change it.
        /// </summary>
        protected int flipPageInterval = 500;//換頁中的時間()非計時器部分

        public PlayControlBase()
        {
        }
    }
}
