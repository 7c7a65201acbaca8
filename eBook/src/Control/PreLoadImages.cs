/*
 * Holds a completion event and two lists, one of bitmap images and one of file names. The
 * constructor and Clear both replace the lists with new empty ones.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using eBook.Utility;
using System.Windows.Browser;
using System.Windows.Resources;
namespace eBook.Control
{
    public class PreLoadImages
    {
        public EventHandler LoadingComplete;
        public List<BitmapImage> PreLoadedImages = new List<BitmapImage>();
        public List<string> PreLoadFileList = new List<string>();

        public PreLoadImages()
        {
            // The field initializers already created these lists, so the constructor creates a
            // second pair.
            this.PreLoadedImages = new List<BitmapImage>();
            this.PreLoadFileList = new List<string>();
        }

        /// <summary>
        /// Assigns new lists instead of emptying the current ones, so any caller still holding the
        /// old lists keeps their items.
        /// </summary>
        public void Clear()
        {
            this.PreLoadedImages = new List<BitmapImage>();
            this.PreLoadFileList = new List<string>();
        }

        
    }
}
